using UnityEngine;

/// <summary>
/// Runs the children of coroutines_mounting_point in order. Blocking steps advance through their
/// callback, and all other steps advance at once.
/// </summary>
public class coroutine_root : MonoBehaviour, command, talk_event
{
    public bool looping = false;
    public bool finished = false;
    public bool start_when_awake = false; // 並不是聊天室的事件或指令 所以不用發出subject

    public int cur_executing_idx = 0;       // 將要執行的idx
    public int end_idx = 0;                 // childCount
    [SerializeField] bool occupied = false;     // 確保下一次執行要等到上一次結束
    bool initialized = false;
    public Transform coroutines_mounting_point;     // 低於此父物件

    void reset(){
        occupied = false;

        if(coroutines_mounting_point == null){
            // With no mounting point set, at least one child is required.
            coroutines_mounting_point = transform.GetChild(0);                  // default is first child
        }

        cur_executing_idx = 0;                                                  // 第1個
        // Fixed at reset. Children added later run only after the next reset.
        end_idx = coroutines_mounting_point.childCount;

        // reset all coroutine_components
        foreach( Transform i in coroutines_mounting_point){
            coroutine_component cur = i.GetComponent<coroutine_component>();
            if(cur != null)
                cur.reset();
        }
    }

    // this is for command: run this game object
    public void execute(){start_coroutine();}

    // this is for call event: run this game object for sure!
    public void call_event(string not_important){start_coroutine();}

    void Awake()
    {
        if(start_when_awake){
            start_coroutine();
        }
    }

    /*
        start current coroutine from start.
        prevent start twice before end.
    */
    public void start_coroutine(){
        // The first start resets lazily. Awake can trigger this when start_when_awake is set.
        if(!initialized){
            initialized = true;         // 1
            reset();                    // 第1次呼叫本物件initialize
        }

        // Starts while a run is in progress are ignored. occupied is cleared only by reset, stop
        // and OnDisable.
        if(!occupied){
            occupied = true;            // 2
            start_coroutine_from_0();
        }
    }

    /*
        start current coroutine from 0.
    */
    public void start_coroutine_from_0(){
        cur_executing_idx = 0;
        start_coroutine_at_idx();
    }

    /// <summary>
    /// A negative or out-of-range idx reruns cur_executing_idx. For example, idx 5 with end_idx 3
    /// repeats the current step.
    /// </summary>
    public void start_coroutine_at_idx(int idx = -1){
        if(0 <= idx && idx < end_idx){
            cur_executing_idx = idx;        // also means continue or start coroutine at certain idx
        }else{
            idx = cur_executing_idx;        // start_coroutine_at_idx(-1)
        }

        // the component in that gameObject determine which function to operate
        GameObject target_step = coroutines_mounting_point.GetChild(cur_executing_idx).gameObject;

        coroutine_component coroutine_component_step = target_step.GetComponent<coroutine_component>();
        // it is a coroutine
        if(coroutine_component_step != null){
            // incooperate blocking coroutine with nonblocking coroutine
            if(coroutine_component_step.isBlocking()){          // b_n
                // The next step starts only when this step calls its callback.
                coroutine_component_step.start_coroutine(MoveNext);
            }
            else{
                // Runs in parallel, and the root advances in the same frame.
                coroutine_component_step.start_coroutine(() => {}); // b_b
                MoveNext();
            }
            return;
        }
        // it is a command. It is always nonblocking
        command command_step = target_step.GetComponent<command>();
        if(command_step != null){
            command_step.execute();
            MoveNext();
            return;
        }

        // A child with neither a coroutine_component nor a command is skipped.
        Debug.Log("None is done");
        MoveNext();
    }

    public void MoveNext(){
        cur_executing_idx ++;           // 換下一個位置
        if(cur_executing_idx < end_idx){    // 確保到底了
            // Consecutive non-blocking steps all start within one call chain.
            start_coroutine_at_idx(cur_executing_idx);  // 繼續執行coroutine_at ith component.
        }
        else{
            if(looping){
                StartCoroutine(start_next_loop());     // a frame later, so a loop without a blocking step does not call itself without end
            }
            else{
                // Clears occupied so a later start can run. A looping root stays occupied until
                // stop or OnDisable.
                reset();
            }
        }
    }

    void OnDisable()
    {
        StopAllCoroutines();            // just being safe. This also stop the blocking one.
        occupied = false;
    }
    /// <summary>
    /// Stops the children's own coroutines too. cur_executing_idx is left as it was.
    /// </summary>
    public void stop(){
        // some blocking coroutine need to be end by clicking
        StopAllCoroutines();                // just being safe.

        // loop the children to do stop() action.
        foreach( Transform i in coroutines_mounting_point){
            coroutine_component cur = i.GetComponent<coroutine_component>();
            if(cur != null)
                cur.stop();
        }
        occupied = false;
    }

    public bool getOccupied(){     return occupied; }

    System.Collections.IEnumerator start_next_loop(){
        yield return null;
        start_coroutine_from_0();
    }
    

}
