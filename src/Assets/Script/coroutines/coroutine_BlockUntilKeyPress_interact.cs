using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// c++ struct 的道理
public class coroutine_BlockUntilKeyPress_interact : coroutine_component
{
    // you should place the action to the bottom so that we can continue right away.
    // 立刻開始執行的關鍵coroutine_component， 代表者負責啟動， 本物件會在等待輸入CD()過後 要求system.next()
    // also CD() when other coroutine component used TextAnimation or Animation. Usually this would be the last step.
    public bool ignore_first_frame;

    // you don't have to insert this coroutine block for multiple time because of the interruptable property of coroutine_move, coroutine_textAnimation. 
    // since the interruptable property exist, please call CD() when the other coroutine component is done, usually following move or textAnimation
    // and interruptable property is not required for command
    void Start(){
        // Blocking by default, so the root waits for the key press before moving on.
        blocking = true;
    }

    public override IEnumerator action(Action callback){
        // Skipping one frame keeps the press that started this step from ending it at once.
        if(ignore_first_frame)
            yield return null;

        // Ends only on a fresh press of C or the left mouse button, not on a key that is held
        // down.
        while(
            !Input.GetKeyDown(KeyCode.C) &&
            !Input.GetMouseButtonDown(0)
            ){
            yield return null;
        }

        // Only a blocking step hands control back to the root.
        if(blocking) //  if coroutine_component_step.isBlocking(), we need to call it. otherwise not call.
            callback();
    }
}
