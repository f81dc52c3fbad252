/*
 * Keeps a process-wide map from event name to integer state in a static SerializableDictionary,
 * where a name's state may stay or rise but not fall. One scene object acts as the singleton and
 * later ones destroy their game object. getSerialized and loadSerialized move the map to and from
 * JSON with JsonUtility.
 */
using UnityEngine;


public class event_recorder : MonoBehaviour
{
    public static SerializableDictionary<string,int> event_data=new SerializableDictionary<string,int>();
    // static dictionary is excluded in serialization of json
 
    private static event_recorder _instance=null;

    /// <summary>
    /// Lazily finds the scene instance; if none exists, Initialize is called on null and throws.
    /// </summary>
    public static event_recorder instance_script { get {
        if(_instance==null){
            _instance=GameObject.FindObjectOfType<event_recorder>();
            _instance.Initialize();           
        }
        return _instance;
        }
    }

    void Awake()
    {
        // The first Awake adopts the object FindObjectOfType returns; later instances that differ
        // from it destroy their own game object.
        if (_instance== null) 
        { 
            _instance=GameObject.FindObjectOfType<event_recorder>();
            _instance.Initialize(); 
        } 
        else if (_instance!= this) 
        { 
            Destroy(gameObject);
        } 


    }

    void Initialize(){
        Debug.LogFormat("event_recorder checking {0}" ,GameManager.instance );
    }
 
 
    /// <summary>
    /// New names are stored at any state; for known names a lower state is logged and ignored, e.g.
    /// stored 2: adding 1 leaves 2, adding 3 stores 3. Being static, this needs no scene instance.
    /// </summary>
    public static void addEvent(string event_name,int new_state) {
        if(!event_data.ContainsKey(event_name)){
            event_data.Add(event_name,new_state);
        }
        else{
            if(new_state < event_data[event_name]){
                
                Debug.Log("this event can't go back");
                return;
            }
            event_data[event_name]= new_state;
        }
    }

    public static int getEventStatus(string event_name){
        //ensure awake
        if(_instance==null){
            _instance=GameObject.FindObjectOfType<event_recorder>();
            _instance.Initialize();            
        }
        if(!event_data.ContainsKey(event_name)){
            // Unknown names report -1.
            return -1;
        }
        return event_data[event_name];
    }

    public string getSerialized(){
        return JsonUtility.ToJson(event_data);

    }
    public void loadSerialized(string data)
    {
        // Empty input leaves the current data untouched.
        if(data.Length==0){ //for new file creation
            return;
        }
        // Replaces the whole static dictionary; the new object is rebuilt from its key and value
        // lists by OnAfterDeserialize.
        event_data= JsonUtility.FromJson<SerializableDictionary<string,int>>(data);
    }
}
