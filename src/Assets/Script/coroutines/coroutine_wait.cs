using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// c++ struct 的道理!
public class coroutine_wait : coroutine_component
{
    public float time;
    // make it as simple as possible
    public override IEnumerator action(Action callback){
        yield return new WaitForSeconds(time);
        // A non-blocking step was already passed over, so the callback runs only when blocking.
        if(blocking)
            callback();
    }

}
