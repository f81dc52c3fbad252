/*
 * Base step for coroutine sequences: start_coroutine runs action as a coroutine and keeps its
 * handle, and subclasses override action, reset, stop or start_coroutine. The default action waits
 * one second, logs, and calls callback only when blocking. Disabling the component stops all its
 * coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class coroutine_component : MonoBehaviour
{
    public bool initialized = false;
    public bool blocking = true;
    public bool finished = false;
    protected Coroutine cur_coroutine;

    public virtual void reset(){
    }
    public virtual void start_coroutine(System.Action callback)
    {
        cur_coroutine = StartCoroutine(action(callback));
    }

    public virtual IEnumerator action(System.Action callback)
    {
		yield return new WaitForSeconds(1);
		Debug.LogFormat("{0} Coroutine finished", this.gameObject.name);
        if (blocking){
            callback();
        }
    }

    public virtual void stop(){
        StopAllCoroutines();
    }

    public virtual bool isBlocking(){
        return blocking;
    }

    void OnDisable(){
        StopAllCoroutines();
    }

}
