/*
 * When C is pressed, box-casts at center with interact_boxSize and calls interact on every
 * interactable it finds, passing this object. The zero cast direction means only colliders
 * overlapping the box at its start are returned.
 */
using UnityEngine;

public class interact : MonoBehaviour
{
    public Transform center;
    public Vector2 interact_boxSize = new Vector2(0.1f, 0.2f);

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            CheckInteraction();
        }
    }

    public void OpenInteractableIcon()
    {
    }

    public void CloseInteractableIcom()
    {
    }

    private void CheckInteraction()
	{
        // check surrounding
        RaycastHit2D[] hitInfos = Physics2D.BoxCastAll(center.transform.position, 
            interact_boxSize, 0f, Vector2.zero);

        if (hitInfos.Length == 0) return;
        
        foreach (RaycastHit2D hitInfo in hitInfos)
		{
			// Colliders without an interactable component are skipped.
			if (hitInfo.collider.transform.GetComponent<interactable>())
			{
				Debug.Log(hitInfo.transform.name);
				hitInfo.collider.transform.GetComponent<interactable>().interact(this.gameObject);
			}
		}
	}
}
