/*
 * Runs its children as a sequence, one at a time in hierarchy order, and can repeat it.
 * start_coroutine_at_idx starts the child at the current index. A blocking coroutine_component
 * continues through MoveNext when it calls back, a non-blocking one is started and passed over at
 * once, and a plain command is executed and passed over. At the end, MoveNext either schedules
 * another pass a frame later or, when this container blocks, calls the stored final callback.
 * reset sets end_idx and last_blocking_idx, which the rest of the container reads.
 */
using UnityEngine;

public class coroutine_container : coroutine_component
{
    /// <summary>
    /// loop_times counts the extra passes after the first; for example, 2 gives three passes.
    /// forever_looping repeats without end.
    /// </summary>
    public bool forever_looping = false;
    public int loop_times = 0;
    int cur_loop_time = 0;

    public int cur_executing_idx;
    public int end_idx;
    System.Action final_callback;

    /// <summary>
    /// Index of the last child that blocks, or -1 when none does. It is set by reset and compared
    /// in isLastBlockingChild.
    /// </summary>
    [SerializeField]  int last_blocking_idx;

    /// <summary>
    /// Rewinds to child 0, takes end_idx from the current child count, and resets every child step,
    /// so nested containers recompute too.
    /// </summary>
    public override void reset(){

        cur_executing_idx = 0;
        end_idx = transform.childCount;

        foreach (Transform child in transform){
            coroutine_component child_cor = child.GetComponent<coroutine_component>();
            if (child_cor != null){
                child_cor.reset();
            }     
        }

        // calculate the last object to end then return. 
        if (isBlocking()){
            // A blocking container with no blocking child becomes non-blocking, so MoveNext at the
            // end never calls final_callback. No later reset sets the flag back.
            last_blocking_idx= find_last_blocking_child();
            if (last_blocking_idx == -1){
                blocking = false;
            }
        }
    }

    public int find_last_blocking_child(){
        // Scans from the end; for example, children [block, cmd, block, cmd] give 2.
        for (int i = end_idx - 1; i >= 0; i--){
            coroutine_component child_cor = transform.GetChild(i).GetComponent<coroutine_component>();
            if (child_cor != null && child_cor.isBlocking()){
                return i;
            }
        }
        return -1;
    }

    public override void start_coroutine(System.Action callback)
    {
        StopAllCoroutines();            // a loop still waiting to go round again gives way to this start
        final_callback = callback;
        cur_loop_time = 0;
        start_coroutine_at_idx(0);
    }

    public void start_coroutine_at_idx(int idx = -1){
        Debug.LogFormat("container executing {0} / {1} at {2}", cur_executing_idx, end_idx, Time.time);
        // An out-of-range idx, such as the default -1, reruns the child at cur_executing_idx.
        if (idx >= 0 && idx < end_idx){
            cur_executing_idx = idx;
        }
        else{
            idx = cur_executing_idx;
        }
        // default behavior for container class
        // loop through them one by one
        GameObject current = transform.GetChild(cur_executing_idx).gameObject;
        coroutine_component child = current.GetComponent<coroutine_component>();
        if (child != null){
            if (child.isBlocking()){
                if (isLastBlockingChild()){
                    child.start_coroutine(() => MoveNext());
                }else{
                    child.start_coroutine(() => MoveNext());
                }
            }
            else{
                // A non-blocking child gets an empty callback, and the sequence moves on in the
                // same frame, so its work overlaps the steps that follow.
                child.start_coroutine(() => {});
                MoveNext();

            }
            
        }
        else{
            // A child with neither a step nor a command is simply passed over.
            command cur_comp = current.GetComponent<command>();
            if (cur_comp != null){
                cur_comp.execute();
            }
            MoveNext();
        }
    }

    /// <summary>
    /// Called either directly from start_coroutine_at_idx or later from a child's callback. A run
    /// of non-blocking children is walked through by nested calls within one frame.
    /// </summary>
    public void MoveNext(){ 
        cur_executing_idx += 1;
        if (cur_executing_idx < end_idx) {
            start_coroutine_at_idx(cur_executing_idx);
        }
        else{
            // For example, with loop_times 1, the end of the first pass moves cur_loop_time from 0
            // to 1 and starts a second pass. After that pass, 1 < 1 fails and the sequence ends.
            if (cur_loop_time < loop_times || forever_looping){
                cur_loop_time += 1;
                StartCoroutine(start_next_loop());     // a frame later, so a loop without a blocking child does not call itself without end
            }
            else{
                Debug.LogFormat("I suppose for container we have reached the end.");
                if (isBlocking()){
                    final_callback();
                }
            }
            
        }

    }

    /// <summary>
    /// True at last_blocking_idx when no repeats are set, or when the final repeat is running,
    /// during which cur_loop_time equals loop_times.
    /// </summary>
    public bool isLastBlockingChild(){
        if (cur_executing_idx == last_blocking_idx){
            if (loop_times == 0){
                return true;
            }
            else if (loop_times == cur_loop_time){
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Stops this container's pending loop restarts, then stops every child step, so a running
    /// nested sequence halts too.
    /// </summary>
    public override void stop(){
        StopAllCoroutines();
        foreach (Transform child in transform){
            coroutine_component child_cor = child.GetComponent<coroutine_component>();
            if (child_cor != null){
                child_cor.stop();
            }     
        }
    }

    /// <summary>
    /// Restarts at child 0 one frame later. reset is not called here, so end_idx and the children
    /// keep their current state.
    /// </summary>
    System.Collections.IEnumerator start_next_loop(){
        yield return null;
        start_coroutine_at_idx(0);
    }

}
