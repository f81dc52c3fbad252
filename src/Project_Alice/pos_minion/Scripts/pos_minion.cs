using UnityEngine;

public class pos_minion : MonoBehaviour
{
    public int idx;
    public GameObject player_alice;
    
    public bool spawn_or_retreive;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
