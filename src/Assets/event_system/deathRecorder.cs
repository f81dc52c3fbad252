/*
 * Counts Alice's deaths per region name in a static dictionary. addDeath fills it, and
 * getSerialized and loadSerialized turn it into and out of JSON. The component itself is kept as a
 * single instance.
 */
using UnityEngine;


public class deathRecorder : MonoBehaviour
{
    public static SerializableDictionary<string,int> death_data=new SerializableDictionary<string,int>();
    // deaths of alice in each region, by the name of the region's deathMonitor

    private static deathRecorder _instance=null;

    public static deathRecorder instance_script { get {
        if(_instance==null){
            _instance=GameObject.FindObjectOfType<deathRecorder>();
        }
        return _instance;
        }
    }

    void Awake()
    {
        if (_instance== null)
        {
            _instance=this;
        }
        else if (_instance!= this)
        {
            Destroy(gameObject);
        }
    }

    public static void addDeath(string region_name) {
        if(!death_data.ContainsKey(region_name)){
            death_data.Add(region_name,0);
        }
        // A region's first death adds it at 0 and then raises it to 1.
        death_data[region_name]+=1;
    }

    public string getSerialized(){
        return JsonUtility.ToJson(death_data);
    }
    public void loadSerialized(string data)
    {
        // An empty string keeps the counts already held.
        if(data.Length==0){ //for new file creation
            return;
        }
        death_data= JsonUtility.FromJson<SerializableDictionary<string,int>>(data);
    }
}
