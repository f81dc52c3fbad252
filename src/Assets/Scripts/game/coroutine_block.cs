/*
 * A blocking step that waits for an outside trigger. action stores the continuation and ends, and
 * execute later calls it once and clears it, so repeated executes move the sequence on only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class coroutine_block : coroutine_component, command{
    System.Action moveNext;

    void Start(){
        blocking = true;
    }

    public override IEnumerator action(System.Action callback)
    {
        moveNext = callback;
        yield return null;
    }

    public void execute()
    {
        if (moveNext != null){
            moveNext();
            moveNext = null;
        }
    }

}
