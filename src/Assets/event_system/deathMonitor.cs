using UnityEngine;

//a region where alice can die; her deaths there are kept by deathRecorder under the region's name
public class deathMonitor : MonoBehaviour
{
    public void addNewDeath()
    {
        deathRecorder.addDeath(gameObject.name);
    }
}
