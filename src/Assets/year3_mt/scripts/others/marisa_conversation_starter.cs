/*
 * Starts conversations from a long press of Left Shift. Update watches for the press, and
 * waitForShiftLongPress pauses the player's state machine and fills a progress bar. Once
 * min_press_t seconds have passed and checkIfCanTalk allows it, conversationEvent picks a jump
 * direction from two raycasts, moves the camera, plays the jump out and executes
 * conversation_root. in_use is set here and is cleared only through set_in_use_to_false. A
 * separate counter of overlapping topic triggers opens the popup on the first overlap and closes
 * it when the last one leaves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class marisa_conversation_starter : MonoBehaviour
{
    public GameObject marisa;
    public GameObject UI;
    public GameObject mounting_point;
    public MarisaConversationData_Root conversation_root;
    public ConversationData first_conversationData;
    public command_use_cam_control cam_control;//摄像机锁定角色，但是角色的位置会被允许修改？

    public UI_moveable popup_window_UI_script;
    private float last_shift_pressed_t;
    public bool in_use = false;

    /// <summary>
    /// The singleton is used by the topic triggers, the external command and the ending event;
    /// Awake destroys the GameObject of any later duplicate.
    /// </summary>
    public static marisa_conversation_starter instance;

    public Image press_progressBar;

    public Transform center;
    public LayerMask marisa_check_layermasks;
    public MarisaJumpingOut marisa_jump_script;
    /// <summary>
    /// The number of topic triggers the player overlaps right now; the popup is shown while it is
    /// above zero.
    /// </summary>
    private int collided_topic = 0;    
    public int mountable_idx = 5;
    public string original_string = "inbuild-skip-None";
    //这个不再重要了，原先的目的是为了让不能白给的skip转换成可用的skip
    public float min_press_t = 1f;

    public List<Transform> mounted_converstation = new List<Transform>();

    public Vector2 interact_boxSize = new Vector2(0.66f,1.59f);

    public float jump_dis = 2f;
    public float jump_dis_ray_check = 3f;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

    }

    // Update is called once per frame
    void Update()
    {
        checkForConversationStart();
    }

    private void checkForConversationStart()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            // The state is set to pause before the coroutine starts, because the coroutine's loop
            // only continues while the FSM stays in pause.
            if (world_reference.availableForInteract())
            {
                //暂时的将状态转换进入pause状态
                alice_reference.instance.GetComponent<alice.FSM>().TransitionState(alice.StateType.pause);
                StartCoroutine(waitForShiftLongPress());
            }
        }
    }

    public IEnumerator waitForShiftLongPress()
    {
        // The interact lock is held for the whole press and is removed on both exits.
        world_reference.addInteractLock();
        last_shift_pressed_t = Time.time;
        //第一重应该添加是判断shift是否被一直按住
        //判断时间，如果时间大于指定时间，如果此时可以交谈，就触发交谈的事件，
        while (Input.GetKey(KeyCode.LeftShift) && alice_reference.instance.GetComponent<alice.FSM>().check_in_state(alice.StateType.pause))
        {
            // Progress ratio: with a min_press_t of 1, holding for 0.4 seconds makes the bar 0.4
            // full.
            press_progressBar.fillAmount = (Time.time - last_shift_pressed_t) / (min_press_t);
            if (last_shift_pressed_t + min_press_t <= Time.time)
                //如果按下足够长的时间，检查可以对话即可开始对话
                //（1）可以对话的条件是此时没有对话。
            {
                // If talking is refused, the loop keeps running until Shift is released, so the
                // player stays paused in the meantime.
                if (checkIfCanTalk())
                {
                    in_use = true;
                    world_reference.removeInteractLock();

                    // Nearby topics are added to conversation_root before it executes. This exit
                    // returns without clearing the bar or changing the FSM state.
                    searchInSceneForNewTopic();
                    StartCoroutine(conversationEvent());
                    hidePopupWindow();
                    yield break;
                }
            }
            yield return null;
        }
        //理清楚player的行动逻辑，临时更新行动状态
        press_progressBar.fillAmount = 0f;
        // Reached on an early release, or when something moves the FSM out of pause.
        alice_reference.instance.GetComponent<alice.FSM>().TransitionState_strong(alice.StateType.intermediate);
        world_reference.removeInteractLock();
    }

    public void set_in_use_to_false()
    {
        in_use = false;
        //将bool写于回调之中。
    }

    /// <summary>
    /// Talking needs both this starter and ConversationManager.instance to be idle.
    /// </summary>
    public bool checkIfCanTalk()
    {
        //这在其他几个代码中都需要被修正，
        return (in_use == false) && (ConversationManager.instance.in_use == false);
    }

    public void searchInSceneForNewTopic()
    {
        // The box is cast with a zero direction, so it is not swept; each hit that carries
        // MarisaExternalConversation adds its content to conversation_root.
        RaycastHit2D[] hit = Physics2D.BoxCastAll(center.transform.position, interact_boxSize, 0f, Vector2.zero);
        if (hit.Length != 0)
        {
            foreach (RaycastHit2D h in hit)
            {
                if (h.transform.GetComponent<MarisaExternalConversation>() != null)
                {
                    //更近一个场景内的自定义talk txt资源
                    h.transform.GetComponent<MarisaExternalConversation>().addInConversationBox(conversation_root);
                }
            }
        }
    }

    //一下都是track alice和专用召唤函数

    private int checkMarisaJump()
    {
        // Rays start at the player's first child. The method returns 1 when nothing on
        // marisa_check_layermasks lies within jump_dis_ray_check to the right, -1 when nothing
        // lies to the left, and 0 otherwise. Right is checked first, so open space on both sides
        // gives 1.
        Vector3 Alice_pos = alice_reference.instance.transform.GetChild(0).position;
        //查看marisa是否可以跳过去
        //search for the ground, marisa can only jump through ground
        RaycastHit2D hit_right = Physics2D.Raycast(Alice_pos, Vector2.right, jump_dis_ray_check, marisa_check_layermasks);
        //if there is no ground, marisa is blocked, then dirrectly return 1
        if (hit_right.transform == null)
        {
            return 1;
        }

        RaycastHit2D hit_left = Physics2D.Raycast(Alice_pos, Vector2.left, jump_dis_ray_check, marisa_check_layermasks);
        //反之亦然
        if (hit_left.transform == null)
        {
            return -1;
        }
        //用于随意传送marisa
        return 0;
    }
    public IEnumerator conversationEvent()
    {
        int dir = checkMarisaJump();
        Vector3 Alice_pos = alice_reference.instance.transform.GetChild(0).position;

        // The camera target is placed 2.1 units sideways per step of dir and 0.5 below the player;
        // dir 1 puts it 2.1 to the right, and dir 0 leaves it directly below.
        cam_control.transform.position = Alice_pos + new Vector3(dir * 2.1f, -0.5f, 0f);
        cam_control.execute();

        marisa_jump_script.jumpOut(dir);
        //尝试启动一段对话事件
        conversation_root.gameObject.SetActive(true);
        conversation_root.execute();
        //暂时不改alice的状态捏

        yield return null;
    }
    /// <summary>
    /// Does the same jump out and execute as conversationEvent, but with the caller's root, no
    /// camera move, no activation, and without setting in_use.
    /// </summary>
    public IEnumerator conversationEvent_butExternalConverstaion(ConversationData_Root conversation_root)
    {
        //的确，这部分没有布置专门的摄像机控制功能，记得写在animator里，并放进prefab留着。
        int dir = checkMarisaJump();
        marisa_jump_script.jumpOut(dir);
        //尝试启动一段对话事件
        conversation_root.execute();
        //暂时不改alice的状态捏

        yield return null;
    }

    public void showPopupWindow()
    {
        popup_window_UI_script.openUI();
    }
    public void hidePopupWindow()
    {
        popup_window_UI_script.closeUI();
    }
    public void addCollidedTopic()
    {
        // The popup opens only on the step from 0 to 1. For example, entering triggers A and B and
        // then leaving A keeps it open until B is left.
        if (collided_topic == 0)
        {
            showPopupWindow();
        }
        collided_topic += 1;
    }
    public void removeColliderTopic()
    {
        collided_topic -= 1;
        if (collided_topic == 0)
        {
            hidePopupWindow();
        }
    }

    //视角转换函数
    public void flipMarisa(bool to_left)
    {
        // The flip_helper must sit on the marisa GameObject itself.
        marisa.GetComponent<flip_helper>().flip(to_left);
    }
}
