/*
 * Drives one or more Animator components from an immediate-mode button panel, so that every
 * animator listed in transforms gets the same transition bools when a button is pressed. Awake
 * builds four button groups and caches one Animator per transform. Each OnGUI call then does three
 * things: it draws the panel, arms or clears the standing transition bools for the current group,
 * and applies the pressed button. Two fields carry state between calls: currentGroup persists,
 * while currentState holds a single pending press and is emptied once it has been applied.
 * closeAnimation must run before setAnimation, because it samples the animator state that
 * setAnimation then tests.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayGUI_Rifle_1 : MonoBehaviour {

    /// <summary>
    /// Objects whose Animators are driven together. Each entry needs an Animator, and at least one
    /// entry is required, since the animator state is read from the first one only.
    /// </summary>
    public Transform[] transforms;

    /// <summary>
    /// Groups in display order. setAnimation rewrites statuses by the fixed indices 0 to 3, so the
    /// order built in initButtonInfo must match those indices.
    /// </summary>
    private List<AnimationButtonGroup> animationButtonGroupList = new List<AnimationButtonGroup>();
    /// <summary>
    /// Holds one Animator per transforms entry, at the same index, and every SetBool below loops
    /// over all of them.
    /// </summary>
    private Animator[] animator;
    /// <summary>
    /// currentGroup selects the branch closeAnimation runs on every GUI call, and it changes only
    /// when a group title is pressed. currentState is a one-shot command: empty when no press is
    /// waiting, otherwise either an item name or a group name.
    /// </summary>
    private string currentGroup = string.Empty, currentState = string.Empty;
    /// <summary>
    /// Scratch flags reused for each group inside refreshGUI, deciding whether the title button and
    /// the item buttons are drawn.
    /// </summary>
    private bool title, content;
    /// <summary>
    /// State of animator 0 on layer 0. It is sampled in closeAnimation and reused by setAnimation
    /// in the same OnGUI call.
    /// </summary>
    private AnimatorStateInfo stateInfo;

    #region Public Class

    /// <summary>
    /// One block of the panel: a title button carrying the group name and a list of item buttons,
    /// with status deciding which of the two are drawn.
    /// </summary>
    public class AnimationButtonGroup
    {
        /// <summary>
        /// TITLE draws only the group-name button, CONTENT only the item buttons, BOTH draws both,
        /// and NONE leaves an empty box.
        /// </summary>
        public enum Status
        {
            TITLE,
            CONTENT,
            BOTH,
            NONE
        }

        public string groupName;
        public Status status = Status.NONE;
        /// <summary>
        /// Item labels double as the strings matched in setAnimation's switch, so a new item needs
        /// a matching case there to set any bool.
        /// </summary>
        public List<string> itemName = new List<string>();
    }

    #endregion

    #region Build Unity

    /// <summary>
    /// Runs once before any OnGUI call, so the button list and animator array are ready when
    /// drawing starts.
    /// </summary>
    void Awake()
    {
        initButtonInfo();
        getAnimator();
    }

    /// <summary>
    /// The initial statuses equal what a STAND_IDLE title press sets in setAnimation: idle items
    /// shown, the war and crawl-idle titles shown, and crawl-war hidden.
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
        group.itemName.Add("roll_front");
        group.itemName.Add("roll_left");
        group.itemName.Add("roll_right");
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

        group = new AnimationButtonGroup();
        group.groupName = "CRAWL_IDLE";
        group.status = AnimationButtonGroup.Status.TITLE;
        group.itemName.Add("crawl_idle0");
        group.itemName.Add("crawl_idle1");
        group.itemName.Add("crawl");
        animationButtonGroupList.Add(group);

        group = new AnimationButtonGroup();
        group.groupName = "CRAWL_WAR";
        group.status = AnimationButtonGroup.Status.NONE;
        group.itemName.Add("crawl_prepareWar");
        group.itemName.Add("crawl_attack0");
        group.itemName.Add("crawl_wound");
        group.itemName.Add("crawl_death");
        animationButtonGroupList.Add(group);

        // The first group is the starting one, so closeAnimation runs its STAND_IDLE branch until
        // a title is pressed.
        currentGroup = animationButtonGroupList[0].groupName;
    }

    /// <summary>
    /// Keeps animator[i] paired with transforms[i]. A transform without an Animator leaves a null
    /// entry that fails at the first SetBool.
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
    /// Unity can call OnGUI several times per frame, once per GUI event, but a button reports its
    /// click on only one of them. Because currentState is cleared at the end of setAnimation, each
    /// click is applied once. The order matters: refreshGUI records the press, closeAnimation
    /// samples the state and adjusts bools for the group (possibly the one just pressed), and
    /// setAnimation applies the press.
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
        // The outer box holds every group. Each group still opens its own box when its status is
        // NONE, so a hidden group shows as an empty box.
        GUILayout.BeginVertical("box");
        for (int i = 0; i < animationButtonGroupList.Count; i++)
        {
            GUILayout.BeginVertical("box");
            // Reset per group; otherwise a TITLE group would inherit content = true from the group
            // drawn before it.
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
                // A title press switches the group and also queues the group name as the command,
                // so setAnimation can arm the entry transition and reshuffle which groups are
                // visible.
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
                    // An item press only queues its label. currentGroup stays as it is, so the
                    // item is applied under the current group's rules in closeAnimation.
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
        // Only the first animator is sampled; the others receive identical bools and are treated
        // as being in the same state. Layer 0 matches the Base Layer prefix used with IsName.
        stateInfo = animator[0].GetCurrentAnimatorStateInfo(0);

        // Each branch first sets true the bools leading from other groups' states toward this
        // group. It then clears bools depending on whether animator 0 is in the group's base state
        // (idle0, prepareWar, crawl_idle0 or crawl_prepareWar). Animator bools keep their value
        // until set again, so without these resets a finished action would start again when its
        // source state is re-entered.
        switch (currentGroup)
        {
            case "STAND_IDLE":
                for (int i = 0; i < animator.Length; i++)
                {
                    // Set on every call while STAND_IDLE is current, so an animator still in a war
                    // or crawl state keeps being sent back toward idle0.
                    animator[i].SetBool("prepareWarToIdle0", true);
                    animator[i].SetBool("crawl_idle0ToCrawl_end", true);
                    animator[i].SetBool("deathToPrepareWar", true);
                    animator[i].SetBool("crawlToCrawl_idle0", true);
                }
                // Example: in idle0 the user presses walk. This branch clears walkToIdle0 and
                // runToIdle0, and setAnimation sets idle0ToWalk. Once animator 0 is in walk, the
                // else branch clears idle0ToWalk, and walk continues until another press re-arms
                // walkToIdle0.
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
                    // Outside idle0, every idle0-outgoing bool is cleared, including those toward
                    // prepareWar and crawl_start, so only a new press arms them again.
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("idle0ToIdle1", false);
                        animator[i].SetBool("idle0ToWalk", false);
                        animator[i].SetBool("idle0ToRun", false);
                        animator[i].SetBool("idle0ToPickUp", false);
                        animator[i].SetBool("idle0ToRoll_front", false);
                        animator[i].SetBool("idle0ToRoll_left", false);
                        animator[i].SetBool("idle0ToRoll_right", false);
                        animator[i].SetBool("idle0ToPrepareWar", false);
                        animator[i].SetBool("idle0ToCrawl_start", false);
                    }
                }
                break;
            // Keeps the transitions from idle0, walk and run toward the war states armed for as
            // long as this group is current.
            case "STAND_WAR":
                for (int i = 0; i < animator.Length; i++)
                {
                    animator[i].SetBool("idle0ToPrepareWar", true);
                    animator[i].SetBool("walkToIdle0", true);
                    animator[i].SetBool("runToIdle0", true);
                }
                // In prepareWar the death exit is disarmed, so after a death press death is left
                // only when setAnimation re-arms deathToPrepareWar on a different press.
                // Elsewhere, every prepareWar-outgoing bool is cleared, including
                // prepareWarToIdle0, which the STAND_IDLE branch arms.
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
            // Arms the exits from idle0, walk, run and the crawl-war states toward the crawl idle
            // branch.
            case "CRAWL_IDLE":
                for (int i = 0; i < animator.Length; i++)
                {
                    animator[i].SetBool("idle0ToCrawl_start", true);
                    animator[i].SetBool("crawl_prepareWarToCrawl_idle0", true);
                    animator[i].SetBool("walkToIdle0", true);
                    animator[i].SetBool("runToIdle0", true);
                    animator[i].SetBool("crawl_deathToCrawl_prepareWar", true);
                }
                // In crawl_idle0 the crawl exit is disarmed, so crawl keeps going after a press
                // until setAnimation re-arms it. Elsewhere, the crawl_idle0-outgoing bools are
                // cleared, including crawl_idle0ToCrawl_end, which the STAND_IDLE branch arms.
                if (stateInfo.IsName("Base Layer.crawl_idle0"))
                {
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("crawlToCrawl_idle0", false);
                    }
                }
                else
                {
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("crawl_idle0ToCrawl_idle1", false);
                        animator[i].SetBool("crawl_idle0ToCrawl", false);
                        animator[i].SetBool("crawl_idle0ToCrawl_end", false);
                        animator[i].SetBool("crawl_idle0ToCrawl_prepareWar", false);
                    }
                }
                break;
            // Arms the entry from crawl_idle0 into crawl_prepareWar and the way from crawl back to
            // crawl_idle0.
            case "CRAWL_WAR":
                for (int i = 0; i < animator.Length; i++)
                {
                    animator[i].SetBool("crawl_idle0ToCrawl_prepareWar", true);
                    animator[i].SetBool("crawlToCrawl_idle0", true);
                }
                // Mirrors STAND_WAR: the crawl_death exit is disarmed once in crawl_prepareWar,
                // and elsewhere the four crawl_prepareWar-outgoing bools are cleared.
                if (stateInfo.IsName("Base Layer.crawl_prepareWar"))
                {
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("crawl_deathToCrawl_prepareWar", false);
                    }
                }
                else
                {
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("crawl_prepareWarToCrawl_attack0", false);
                        animator[i].SetBool("crawl_prepareWarToCrawl_wound", false);
                        animator[i].SetBool("crawl_prepareWarToCrawl_death", false);
                        animator[i].SetBool("crawl_prepareWarToCrawl_idle0", false);
                    }
                }
                break;
        }

    }

    // 执行对应动画
    void setAnimation()
    {
        // Does nothing unless a press is waiting. currentState is emptied at the end, so each
        // press is applied once.
        if (currentState != string.Empty)
        {
            // The five checks below re-arm an exit bool that closeAnimation clears. This happens
            // only when animator 0 is in that state and the press names something else; pressing
            // the same state again leaves the bool untouched.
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
            if (stateInfo.IsName("Base Layer.crawl") && currentState != "crawl")
            {
                for (int i = 0; i < animator.Length; i++)
                {
                    animator[i].SetBool("crawlToCrawl_idle0", true);
                }
            }
            if(stateInfo.IsName("Base Layer.crawl_death") && currentState != "crawl_death")
            {
                for (int i = 0; i < animator.Length; i++)
                {
                    animator[i].SetBool("crawl_deathToCrawl_prepareWar", true);
                }
            }
            // Each item name sets one transition bool out of its group's base state.
            // closeAnimation for the matching group clears it once animator 0 is outside that base
            // state.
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
                case "crawl_idle1":
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("crawl_idle0ToCrawl_idle1", true);
                    }
                    break;
                case "crawl":
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("crawl_idle0ToCrawl", true);
                    }
                    break;
                case "crawl_attack0":
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("crawl_prepareWarToCrawl_attack0", true);
                    }
                    break;
                case "crawl_wound":
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("crawl_prepareWarToCrawl_wound", true);
                    }
                    break;
                case "crawl_death":
                    for (int i = 0; i < animator.Length; i++)
                    {
                        animator[i].SetBool("crawl_prepareWarToCrawl_death", true);
                    }
                    break;
                // A title press: arm the way into idle0 from whichever base state animator 0 is
                // in, then rewrite the statuses.
                case "STAND_IDLE":
                    if (stateInfo.IsName("Base Layer.prepareWar"))
                    {
                        for (int i = 0; i < animator.Length; i++)
                        {
                            animator[i].SetBool("prepareWarToIdle0", true);
                        }
                    }
                    else if (stateInfo.IsName("Base Layer.crawl_idle0"))
                    {
                        for (int i = 0; i < animator.Length; i++)
                        {
                            animator[i].SetBool("crawl_idle0ToCrawl_end", true);
                        }
                    }
                    // Indices follow the order of initButtonInfo: 0 STAND_IDLE, 1 STAND_WAR, 2
                    // CRAWL_IDLE, 3 CRAWL_WAR.
                    animationButtonGroupList[0].status = AnimationButtonGroup.Status.CONTENT;
                    animationButtonGroupList[1].status = AnimationButtonGroup.Status.TITLE;
                    animationButtonGroupList[2].status = AnimationButtonGroup.Status.TITLE;
                    animationButtonGroupList[3].status = AnimationButtonGroup.Status.NONE;
                    break;
                // Entry to war is armed here only from idle0. CRAWL_IDLE is hidden while in war,
                // so the crawl branch is reached through STAND_IDLE.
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
                    animationButtonGroupList[2].status = AnimationButtonGroup.Status.NONE;
                    animationButtonGroupList[3].status = AnimationButtonGroup.Status.NONE;
                    break;
                // Enters crawl from idle0, or returns to crawl_idle0 from crawl_prepareWar. The
                // STAND_IDLE title stays visible as the way back, and STAND_WAR is hidden.
                case "CRAWL_IDLE":
                    if (stateInfo.IsName("Base Layer.idle0"))
                    {
                        for (int i = 0; i < animator.Length; i++)
                        {
                            animator[i].SetBool("idle0ToCrawl_start", true);
                        }
                    }
                    else if (stateInfo.IsName("Base Layer.crawl_prepareWar"))
                    {
                        for (int i = 0; i < animator.Length; i++)
                        {
                            animator[i].SetBool("crawl_prepareWarToCrawl_idle0", true);
                        }
                    }
                    animationButtonGroupList[0].status = AnimationButtonGroup.Status.TITLE;
                    animationButtonGroupList[1].status = AnimationButtonGroup.Status.NONE;
                    animationButtonGroupList[2].status = AnimationButtonGroup.Status.CONTENT;
                    animationButtonGroupList[3].status = AnimationButtonGroup.Status.TITLE;
                    break;
                // Armed here only from crawl_idle0. Both standing groups are hidden, so the way
                // back leads through CRAWL_IDLE.
                case "CRAWL_WAR":
                    if (stateInfo.IsName("Base Layer.crawl_idle0"))
                    {
                        for (int i = 0; i < animator.Length; i++)
                        {
                            animator[i].SetBool("crawl_idle0ToCrawl_prepareWar", true);
                        }
                    }
                    animationButtonGroupList[0].status = AnimationButtonGroup.Status.NONE;
                    animationButtonGroupList[1].status = AnimationButtonGroup.Status.NONE;
                    animationButtonGroupList[2].status = AnimationButtonGroup.Status.TITLE;
                    animationButtonGroupList[3].status = AnimationButtonGroup.Status.CONTENT;
                    break;
                default:
                    break;
            }
            // Clearing makes the press one-shot, while the bools it set stay set in the animators.
            currentState = string.Empty;
        }
    }
}
