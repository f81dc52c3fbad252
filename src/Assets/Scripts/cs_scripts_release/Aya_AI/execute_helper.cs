using UnityEngine;

//root of an execution: holds the enemy that alice executes
public class execute_helper : MonoBehaviour
{
    public GameObject enemy;

    public Transform getEnemy()
    {
        return enemy.transform;
    }
}
