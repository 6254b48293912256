/*
 * Drives a set of Animator components from a two-group button panel, setting the same transition
 * bools on every animator at once. Awake builds a standing group and a war group and caches one
 * Animator per transform. Each OnGUI call then draws the buttons, resets or arms bools for
 * currentGroup, and applies the pending press held in currentState. currentGroup lasts until a
 * title is pressed, while currentState is cleared after one use. closeAnimation has to precede
 * setAnimation because it samples the animator state that setAnimation tests.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayGUI_Submachine_1 : MonoBehaviour {

    /// <summary>
    /// Every entry needs an Animator, and the state of the first one stands for all of them.
    /// </summary>
    public Transform[] transforms;

    /// <summary>
    /// Holds only two groups. setAnimation sets statuses at indices 0 and 1, so this order is
    /// fixed.
    /// </summary>
    private List<AnimationButtonGroup> animationButtonGroupList = new List<AnimationButtonGroup>();
    private Animator[] animator;
    /// <summary>
    /// currentGroup picks closeAnimation's branch on every call; currentState is a pending press,
    /// empty when there is none.
    /// </summary>
    private string currentGroup = string.Empty, currentState = string.Empty;
    private bool title, content;
    /// <summary>
    /// Sampled from animator 0, layer 0, in closeAnimation and read again by setAnimation within
    /// the same OnGUI call.
    /// </summary>
    private AnimatorStateInfo stateInfo;

    #region Public Class

    /// <summary>
    /// A title button plus item buttons. status chooses which are drawn, and NONE leaves an empty
    /// box.
    /// </summary>
    public class AnimationButtonGroup
    {
        public enum Status
        {
            TITLE,
            CONTENT,
            BOTH,
            NONE
        }

        public string groupName;
        public Status status = Status.NONE;
        public List<string> itemName = new List<string>();
    }

    #endregion

    #region Build Unity

    void Awake()
    {
        initButtonInfo();
        getAnimator();
    }

    /// <summary>
    /// The start-up statuses equal what a STAND_IDLE title press sets: idle items visible and war
    /// shown only as a title.
    /// </summary>
    void initButtonInfo()
    {
        AnimationButtonGroup group = new AnimationButtonGroup();
        group.groupName = "STAND_IDLE";
        group.status = AnimationButtonGroup.Status.CONTENT;
        group.itemName.Add("idle0");
        group.itemName.Add("idle1");
        group.itemName.Add("walk");
        group.itemName.Add("run");
        group.itemName.Add("pickUp");
        animationButtonGroupList.Add(group);

        group = new AnimationButtonGroup();
        group.groupName = "STAND_WAR";
        group.status = AnimationButtonGroup.Status.TITLE;
        group.itemName.Add("prepareWar");
        group.itemName.Add("attack0");
        group.itemName.Add("attack1");
        group.itemName.Add("skill0");
        group.itemName.Add("skill1");
        group.itemName.Add("defense");
        group.itemName.Add("wound");
        group.itemName.Add("death");
        group.itemName.Add("reloadBullet");
        animationButtonGroupList.Add(group);

        currentGroup = animationButtonGroupList[0].groupName;
    }

    /// <summary>
    /// Keeps animator[i] paired with transforms[i]. A transform without an Animator gives a null
    /// entry that fails on the first SetBool.
    /// </summary>
    void getAnimator()
    {
        animator = new Animator[transforms.Length];
        for (int i = 0; i < transforms.Length; i++)
        {
            animator[i] = transforms[i].GetComponent<Animator>();
        }
    }

    /// <summary>
    /// OnGUI can run several times per frame, but a button reports its click on only one event, and
    /// the press is cleared once applied, so each click acts once.
    /// </summary>
    void OnGUI()
    {
        refreshGUI();
        closeAnimation();
        setAnimation();
    }

    #endregion

    // GUI
    void refreshGUI()
    {
        GUILayout.BeginVertical("box");
        for (int i = 0; i < animationButtonGroupList.Count; i++)
        {
            GUILayout.BeginVertical("box");
            // Reset per group so the previous group's flags do not carry into this one.
            title = false;
            content = false;
            if (animationButtonGroupList[i].status == AnimationButtonGroup.Status.TITLE)
            {
                title = true;
            }
            else if (animationButtonGroupList[i].status == AnimationButtonGroup.Status.CONTENT)
            {
                content = true;
            }
            else if (animationButtonGroupList[i].status == AnimationButtonGroup.Status.BOTH)
            {
                title = true;
                content = true;
            }
            if (title)
            {
                // A title press switches the group and queues the group name, so setAnimation arms
                // the entry transition and swaps which group shows its items.
                if (GUILayout.Button(animationButtonGroupList[i].groupName))
                {
                    currentGroup = animationButtonGroupList[i].groupName;
                    currentState = animationButtonGroupList[i].groupName;
                }
            }
            if (content)
            {
                GUILayout.BeginVertical("box");
                for (int j = 0; j < animationButtonGroupList[i].itemName.Count; j++)
                {
                    // An item press only queues the label; the current group is kept.
                    if (GUILayout.Button(animationButtonGroupList[i].itemName[j]))
                    {
                        currentState = animationButtonGroupList[i].itemName[j];
                    }
                }
                GUILayout.EndVertical();
            }
            GUILayout.EndVertical();
        }
        GUILayout.EndVertical();
    }

    // 关闭前一动画
    void closeAnimation()
    {
        // All animators get identical bools, so only the first is sampled. IsName below uses full
        // Base Layer paths, which match layer 0.
        stateInfo = animator[0].GetCurrentAnimatorStateInfo(0);

        // Bools keep their value until set again, so each branch arms the exits from the other
        // group and clears the bools that would replay an action. Example: in idle0 the user
        // presses run. STAND_IDLE clears runToIdle0 and setAnimation sets idle0ToRun. Once
        // animator 0 is in run, the else branch clears idle0ToRun, and run continues until another
        // press re-arms runToIdle0.
        switch (currentGroup)
        {
            case "STAND_IDLE":
                for (int i = 0; i < animator.Length; i++)
                {
                    // Sends an animator still in prepareWar or death back toward idle0 while the
                    // standing group is current.
                    animator[i].SetBool("prepareWarToIdle0", true);
                    animator[i].SetBool("deathToPrepareWar", true);
                }
                if (stateInfo.IsName("Base Layer.idle0"))
                {
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("walkToIdle0", false);
                        animator[i].SetBool("runToIdle0", false);
                    }
                }
                else
                {
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("idle0ToIdle1", false);
                        animator[i].SetBool("idle0ToWalk", false);
                        animator[i].SetBool("idle0ToRun", false);
                        animator[i].SetBool("idle0ToPickUp", false);
                        animator[i].SetBool("idle0ToPrepareWar", false);
                    }
                }
                break;
            case "STAND_WAR":
                // Keeps the way from idle0, walk and run toward prepareWar armed for as long as
                // the war group is current.
                for (int i = 0; i < animator.Length; i++)
                {
                    animator[i].SetBool("idle0ToPrepareWar", true);
                    animator[i].SetBool("walkToIdle0", true);
                    animator[i].SetBool("runToIdle0", true);
                }
                // Inside prepareWar only the death exit is disarmed. Elsewhere, every
                // prepareWar-outgoing bool is cleared, including the one back to idle0.
                if (stateInfo.IsName("Base Layer.prepareWar"))
                {
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("deathToPrepareWar", false);
                    }
                }
                else
                {
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("prepareWarToAttack0", false);
                        animator[i].SetBool("prepareWarToAttack1", false);
                        animator[i].SetBool("prepareWarToSkill0", false);
                        animator[i].SetBool("prepareWarToSkill1", false);
                        animator[i].SetBool("prepareWarToDefense", false);
                        animator[i].SetBool("prepareWarToWound", false);
                        animator[i].SetBool("prepareWarToDeath", false);
                        animator[i].SetBool("prepareWarToReloadBullet", false);
                        animator[i].SetBool("prepareWarToIdle0", false);
                    }
                }
                break;
        }

    }

    // 执行对应动画
    void setAnimation()
    {
        // Runs only when a press is pending.
        if (currentState != string.Empty)
        {
            // Re-arms the exit of walk, run or death, which closeAnimation clears, when animator 0
            // is in that state and the press names something else.
            if (stateInfo.IsName("Base Layer.walk") && currentState != "walk")
            {
                for (int i = 0; i < animator.Length; i++)
                {
                    animator[i].SetBool("walkToIdle0", true);
                }
            }
            if (stateInfo.IsName("Base Layer.run") && currentState != "run")
            {
                for (int i = 0; i < animator.Length; i++)
                {
                    animator[i].SetBool("runToIdle0", true);
                }
            }
            if (stateInfo.IsName("Base Layer.death") && currentState != "death")
            {
                for (int i = 0; i < animator.Length; i++)
                {
                    animator[i].SetBool("deathToPrepareWar", true);
                }
            }
            // Each item name sets one transition bool out of idle0 or prepareWar. closeAnimation
            // for that group clears it once animator 0 has left the base state.
            switch (currentState)
            {
                case "idle1":
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("idle0ToIdle1", true);
                    }
                    break;
                case "walk":
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("idle0ToWalk", true);
                    }
                    break;
                case "run":
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("idle0ToRun", true);
                    }
                    break;
                case "pickUp":
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("idle0ToPickUp", true);
                    }
                    break;
                case "roll_front":
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("idle0ToRoll_front", true);
                    }
                    break;
                case "roll_left":
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("idle0ToRoll_left", true);
                    }
                    break;
                case "roll_right":
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("idle0ToRoll_right", true);
                    }
                    break;
                case "attack0":
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("prepareWarToAttack0", true);
                    }
                    break;
                case "attack1":
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("prepareWarToAttack1", true);
                    }
                    break;
                case "skill0":
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("prepareWarToSkill0", true);
                    }
                    break;
                case "skill1":
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("prepareWarToSkill1", true);
                    }
                    break;
                case "defense":
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("prepareWarToDefense", true);
                    }
                    break;
                case "wound":
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("prepareWarToWound", true);
                    }
                    break;
                case "death":
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("prepareWarToDeath", true);
                    }
                    break;
                case "reloadBullet":
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("prepareWarToReloadBullet", true);
                    }
                    break;
                // A title press back to standing: leave prepareWar if animator 0 is there, then
                // show the idle items and the war title.
                case "STAND_IDLE":
                    if (stateInfo.IsName("Base Layer.prepareWar"))
                    {
                        for (int i = 0; i < animator.Length; i++)
                        {
                            animator[i].SetBool("prepareWarToIdle0", true);
                        }
                    }
                    animationButtonGroupList[0].status = AnimationButtonGroup.Status.CONTENT;
                    animationButtonGroupList[1].status = AnimationButtonGroup.Status.TITLE;
                    break;
                // Entry to prepareWar is armed here only from idle0. The statuses swap so the war
                // items show and idle becomes a title.
                case "STAND_WAR":
                    if (stateInfo.IsName("Base Layer.idle0"))
                    {
                        for (int i = 0; i < animator.Length; i++)
                        {
                            animator[i].SetBool("idle0ToPrepareWar", true);
                        }
                    }
                    animationButtonGroupList[0].status = AnimationButtonGroup.Status.TITLE;
                    animationButtonGroupList[1].status = AnimationButtonGroup.Status.CONTENT;
                    break;
            }
            // One-shot: the command is dropped, while the bools it set stay set.
            currentState = string.Empty;
        }
    }
}
