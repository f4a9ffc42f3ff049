/*
 * Skill button for a speed-up or an invisibility skill, driven by a small state machine. Speed-up
 * sends begin and end commands on press and release, and invisibility sends a begin command on
 * click, both only while the state is Enable. For invisibility, the state then follows the server.
 * A confirmation for the local user starts the action timer and the skill cooldown. Update
 * animates the action ring, then the cooldown mask, until the cooldown system's callback enables
 * the button again.
 */
using Snake.GameLogic;
using UnityEngine;
using UnityEngine.UI;

public class SkillButtonController : MonoBehaviour 
{
    /// <summary>
    /// 持续技能按键状态
    /// </summary>
    public enum SkillButtonState
    {
        None = 0,
        Enable,
        Disable,
        InCD,
        InAction
    }

    [SerializeField]
    private Button m_skillButton;

    [SerializeField]
    private Image m_cdMask;
    [SerializeField]
    private Image m_inActionCircle;
    [SerializeField]
    private GameObject m_activeEffect;

    private int m_skillId;
    private SkillButtonState m_state;
    /// <summary>
    /// Timing defaults in seconds: the action ring runs 10 s, and the invisibility cooldown
    /// registered with the cooldown system is 40 s. The cooldown starts together with the action,
    /// so the mask shows only what is left of the 40 s once the ring runs out.
    /// </summary>
    private float m_skillLastTotalTime = 10;
    private float m_currentSKillLfetTime = 10;
    private float m_skillCdTime = 40;

    void Start()
    {
        MyUIEventListener.AddEventLister(m_skillButton.gameObject, my_UiEventType.down, OnButtonDown, true);
        MyUIEventListener.AddEventLister(m_skillButton.gameObject, my_UiEventType.up, OnButtonUp, true);
        // Click is used for invisibility and down/up for speed-up, so one button can serve either
        // skill.
        MyUIEventListener.AddEventLister(m_skillButton.gameObject, my_UiEventType.click, OnButtonClick, false);
    }

    /// <summary>
    /// 初始化技能按钮
    /// </summary>
    public void Init(int skillId)
    {
        m_skillId = skillId;
        RegEvent();
        SetState(SkillButtonState.Enable);
    }

    /// <summary>
    /// Only the server event matching the skill is subscribed. UnRegEvent picks the handler by the
    /// same id, so m_skillId must not change between Init and destroy.
    /// </summary>
    private void RegEvent()
    {
        if (m_skillId == (int)SkillIDConfig.SPEED_UP)
        {
            EventManager.Instance.RegisteEvent(EventType.SpeedChangeSTC, OnReceiveSpeedChangeSTC);
        }
        else if (m_skillId == (int)SkillIDConfig.INVISIBLE)
        {
            EventManager.Instance.RegisteEvent(EventType.InvisibleSTC, OnReceiveInvisibleSTC);
        }
    }

    private void UnRegEvent()
    {
        if (m_skillId == (int)SkillIDConfig.SPEED_UP)
        {
            EventManager.Instance.RemoveEventHandel(EventType.SpeedChangeSTC, OnReceiveSpeedChangeSTC);
        }
        else if (m_skillId == (int)SkillIDConfig.INVISIBLE)
        {
            EventManager.Instance.RemoveEventHandel(EventType.InvisibleSTC, OnReceiveInvisibleSTC);
        }
    }

    private void OnReceiveSpeedChangeSTC(object obj)
    {

    }

    private void OnReceiveInvisibleSTC(object obj)
    {
        if (m_skillId == (int)SkillIDConfig.INVISIBLE)
        {
            Invisible_STC what = (Invisible_STC)obj;
            if (what.invisible == true)
            {
                // Server events for other users are ignored; only the local user's state changes
                // the button.
                if (what.userId == NetWorkManager.onlyUserName)
                {
                    SetState(SkillButtonState.InAction);
                    // The cooldown starts as soon as the action is confirmed, and CdEndCB enables
                    // the button when it ends.
                    GamePlayManager.Instance.SkillCdSys.AddCDForSkill((int)SkillIDConfig.INVISIBLE, m_skillCdTime, CdEndCB);
                }
            }
            else
            {
                if (what.userId == NetWorkManager.onlyUserName)
                {
                    // When invisibility ends while the cooldown still runs, the button goes to
                    // InCD; otherwise it goes straight to Enable.
                    if (GamePlayManager.Instance.SkillCdSys.isCdExist((int)SkillIDConfig.INVISIBLE) == false)
                    {
                        SetState(SkillButtonState.Enable);
                    }
                    else
                    {
                        SetState(SkillButtonState.InCD);
                    }
                }
            }

        }
    }

    private void CdEndCB(int skillId)
    {
        SetState(SkillButtonState.Enable);

        // On cooldown end, a highlight effect is shown for one second, and DisableEffect hides it.
        if (m_activeEffect)
        {
            m_activeEffect.SetActive(true);
            Invoke("DisableEffect", 1f);
        }
    }

    private void OnButtonDown(GameObject obj)
    {
        // Presses outside Enable are ignored, so an active or cooling skill cannot be restarted
        // from the button.
        if (m_state != SkillButtonState.Enable)
        {
            return;
        }
        if (m_skillId == (int)SkillIDConfig.SPEED_UP)
        {
            EventManager.Instance.TriggerEvent(EventType.CmdControl, CmdControl.SpeedUpBegin);
        }

    }

    private void OnButtonUp(GameObject obj)
    {
        if (m_state != SkillButtonState.Enable)
        {
            return;
        }
        if (m_skillId == (int)SkillIDConfig.SPEED_UP)
        {
            EventManager.Instance.TriggerEvent(EventType.CmdControl, CmdControl.SpeedUpEnd);
        }

    }

    private void OnButtonClick(GameObject obj)
    {
        if (m_state != SkillButtonState.Enable)
        {
            return;
        }

        if (m_skillId == (int)SkillIDConfig.INVISIBLE)
        {           
            EventManager.Instance.TriggerEvent(EventType.CmdControl, CmdControl.InvisibleBegin);
        }

    }

    void Update()
    {
        float deltaTime = Time.deltaTime;
        switch (m_state)
        {
            case SkillButtonState.InAction:
                {
                    if (m_inActionCircle != null)
                    {
                        // The ring fill is left time over total time; with the 10 s default, 4 s
                        // left gives 0.4. The countdown runs only when the ring exists. Once the
                        // time drops below zero, it is clamped and the state moves to InCD.
                        m_currentSKillLfetTime -= deltaTime;
                        if (m_currentSKillLfetTime < 0)
                        {
                            m_currentSKillLfetTime = 0;
                            SetState(SkillButtonState.InCD);
                        }
                        m_inActionCircle.fillAmount = m_currentSKillLfetTime / m_skillLastTotalTime;
                    }

                }
                break;
            case SkillButtonState.InCD:
                {
                    if (m_cdMask != null)
                    {
                        // The cooldown mask is read every frame from the shared cooldown system
                        // rather than counted locally.
                        m_cdMask.fillAmount = GamePlayManager.Instance.SkillCdSys.GetLeftTimePercent(m_skillId);
                    }
                }
                break;

        }
    }

    public void SetState(SkillButtonState state)
    {
        m_state = state;
        switch (m_state)
        {
            case SkillButtonState.Enable:
                {
                    if (m_cdMask != null)
                    {
                        m_cdMask.fillAmount = 0;
                    }
                    if (m_inActionCircle != null)
                    {
                        m_inActionCircle.fillAmount = 0;
                    }
                }
                break;
            case SkillButtonState.InAction:
                {
                    // Entering InAction restarts the local countdown at the full action time.
                    m_currentSKillLfetTime = m_skillLastTotalTime;
                    if (m_cdMask != null)
                    {
                        m_cdMask.fillAmount = 0;
                    }
                    if (m_inActionCircle != null)
                    {
                        m_inActionCircle.fillAmount = 1;
                    }
                }
                break;
            case SkillButtonState.InCD:
                {
                    if (m_cdMask != null)
                    {
                        m_cdMask.fillAmount = GamePlayManager.Instance.SkillCdSys.GetLeftTimePercent(m_skillId);
                    }
                    if (m_inActionCircle != null)
                    {
                        m_inActionCircle.fillAmount = 0;
                    }
                }
                break;
        }
    }

    public void DisableEffect()
    {
        // CancelInvoke without a name cancels every pending Invoke on this component, not only
        // this one.
        CancelInvoke();
        m_activeEffect.SetActive(false);
    }

    private void OnDestroy()
    {
        // Unsubscribes the server event that RegEvent chose for this skill id.
        UnRegEvent();
    }
}
