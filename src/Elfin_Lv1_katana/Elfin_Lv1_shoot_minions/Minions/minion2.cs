using UnityEngine;

 

/// <summary>
/// Does nothing per frame and carries only idx.
/// </summary>
public class minion2 : MonoBehaviour
{
    public int idx;

   
    // Start is called before the first frame update
    void Start()
    {
        
    }
         
     void move(){
        
    }
    

    // Update is called once per frame
    void Update()
    {
        
    }
}
