/*
 * Turns pointer presses and drags on an on-screen control into four-way movement commands, raised
 * as CmdControl events. SetMode picks one of three visual groups (direction pad, floating stick,
 * fixed stick), and every direction object array is indexed by that mode. Every press and drag
 * goes through TrySendCmdForPoint. It classifies the offset from m_selfCenter, moves the knob in
 * the stick modes, and sends a command only when it differs from the last one sent. Releasing or
 * disabling the control clears the highlight, recenters the knob and resets the last command, so
 * the same direction can be sent again on the next press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FourDirectionJoyStick : MonoBehaviour,
  IDragHandler, IEventSystemHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler {
    /// <summary>
    /// Values are cast to int to index m_ModeGroup and the direction arrays; TotalCount is the
    /// count of modes, not a mode.
    /// </summary>
    public enum JoyStickMode
    {
        DPad,   //上下左右
        AnologStick,//模拟
        FixedAnologStick,//方块里面移动
        TotalCount,
    }

    private Camera m_uiCamera;

    /// <summary>
    /// Must hold at least TotalCount entries, because SetMode deactivates each of them.
    /// </summary>
    public GameObject[] m_ModeGroup;

    /// <summary>
    /// Each direction has a normal object and an active object per mode, and SetObjectStateByCmd
    /// shows exactly one of each pair.
    /// </summary>
    [SerializeField]
    private GameObject[] m_upDirection;
    [SerializeField]
    private GameObject[] m_upDirectionActive;

    [SerializeField]
    private GameObject[] m_downDirection;
    [SerializeField]
    private GameObject[] m_downDirectionActive;

    [SerializeField]
    private GameObject[] m_leftDirection;
    [SerializeField]
    private GameObject[] m_leftDirectionActive;

    [SerializeField]
    private GameObject[] m_rightDirection;
    [SerializeField]
    private GameObject[] m_rightDirectionActive;

    [SerializeField]
    private RectTransform m_analogRectTrans;
    [SerializeField]
    private RectTransform m_analogRoot;

    private JoyStickMode m_currentMode;

    private bool m_active;
    /// <summary>
    /// Screen-space point that touch offsets are measured from. It is set from this transform in
    /// SetCenter, and moved to the press point in AnologStick mode.
    /// </summary>
    private Vector2 m_selfCenter = Vector2.zero;
    /// <summary>
    /// Minimum ratio of the larger axis offset to the smaller one for a direction to count, so 1.7
    /// keeps a touch within about 30 degrees of an axis. An offset of (30,10) gives 3 and Right,
    /// while (30,20) gives 1.5 and no command.
    /// </summary>
    public float m_directionTolerance= 1.7f;

    private CmdControl m_currentCmd;
    private CmdControl m_lastCmd;

    private Vector3 m_initPos;

    /// <summary>
    /// The knob is clamped to this screen-space distance, and offsets inside m_deadZoneSize send
    /// nothing in the stick modes.
    /// </summary>
    public float m_analogRadius = 60;
    public float m_deadZoneSize = 20;
    void Awake()
    {
        m_uiCamera = MyWndManager.Instance.m_camera;
        SetCenter();

        Debug.Log("self center = " + m_selfCenter);
    
        SetObjectStateByCmd(CmdControl.None);
       
    }

	// Use this for initialization
	void Start () {
	    

    }

    public void SetCenter()
    {
        m_selfCenter = MyWndManager.Instance.m_camera.WorldToScreenPoint(this.transform.position);
        m_initPos = m_ModeGroup[(int)m_currentMode].transform.position;
    }

    public void SetMode(JoyStickMode mode) {
        this.m_currentMode = mode;
        // Hides every mode group, then shows only the selected one.
        for (int i = 0; i < (int)JoyStickMode.TotalCount; i++) {
            m_ModeGroup[i].SetActive(false);
        }
        m_ModeGroup[(int)m_currentMode].SetActive(true);
        SetObjectStateByCmd(CmdControl.None);
    }

	// Update is called once per frame
	void Update () {
       
	}

    void SetObjectStateByCmd(CmdControl cmd)
    {
        // None shows all four normal objects. A direction shows its own active object and the
        // normal objects of the other three.
        switch(cmd)
        {
            case CmdControl.Up:
                m_upDirection[(int)m_currentMode].SetActive(false);
                m_upDirectionActive[(int)m_currentMode].SetActive(true);

                m_downDirection[(int)m_currentMode].SetActive(true);
                m_downDirectionActive[(int)m_currentMode].SetActive(false);

                m_leftDirection[(int)m_currentMode].SetActive(true);
                m_leftDirectionActive[(int)m_currentMode].SetActive(false);

                m_rightDirection[(int)m_currentMode].SetActive(true);
                m_rightDirectionActive[(int)m_currentMode].SetActive(false);
                break;
            case CmdControl.Down:
                m_upDirection[(int)m_currentMode].SetActive(true);
                m_upDirectionActive[(int)m_currentMode].SetActive(false);

                m_downDirection[(int)m_currentMode].SetActive(false);
                m_downDirectionActive[(int)m_currentMode].SetActive(true);

                m_leftDirection[(int)m_currentMode].SetActive(true);
                m_leftDirectionActive[(int)m_currentMode].SetActive(false);

                m_rightDirection[(int)m_currentMode].SetActive(true);
                m_rightDirectionActive[(int)m_currentMode].SetActive(false);
                break;
            case CmdControl.Left:
                m_upDirection[(int)m_currentMode].SetActive(true);
                m_upDirectionActive[(int)m_currentMode].SetActive(false);

                m_downDirection[(int)m_currentMode].SetActive(true);
                m_downDirectionActive[(int)m_currentMode].SetActive(false);

                m_leftDirection[(int)m_currentMode].SetActive(false);
                m_leftDirectionActive[(int)m_currentMode].SetActive(true);

                m_rightDirection[(int)m_currentMode].SetActive(true);
                m_rightDirectionActive[(int)m_currentMode].SetActive(false);
                break;
            case CmdControl.Right:
                m_upDirection[(int)m_currentMode].SetActive(true);
                m_upDirectionActive[(int)m_currentMode].SetActive(false);

                m_downDirection[(int)m_currentMode].SetActive(true);
                m_downDirectionActive[(int)m_currentMode].SetActive(false);

                m_leftDirection[(int)m_currentMode].SetActive(true);
                m_leftDirectionActive[(int)m_currentMode].SetActive(false);

                m_rightDirection[(int)m_currentMode].SetActive(false);
                m_rightDirectionActive[(int)m_currentMode].SetActive(true);
                break;
            case CmdControl.None:
                m_upDirection[(int)m_currentMode].SetActive(true);
                m_upDirectionActive[(int)m_currentMode].SetActive(false);

                m_downDirection[(int)m_currentMode].SetActive(true);
                m_downDirectionActive[(int)m_currentMode].SetActive(false);

                m_leftDirection[(int)m_currentMode].SetActive(true);
                m_leftDirectionActive[(int)m_currentMode].SetActive(false);

                m_rightDirection[(int)m_currentMode].SetActive(true);
                m_rightDirectionActive[(int)m_currentMode].SetActive(false);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// 根据触摸点计算方向并发送指令
    /// </summary>
    /// <param name="touchPos">触摸屏幕点坐标</param>
    void TrySendCmdForPoint(Vector2 touchPos) {
        Vector2 diff = touchPos - m_selfCenter;
        m_currentCmd = CmdControl.None;
        float absX = Mathf.Abs(diff.x);
        float absY = Mathf.Abs(diff.y);
        // Offsets are float, so a zero minor axis gives an infinite ratio, and a pure horizontal
        // or vertical offset always qualifies. When both axes are 0 the ratio is NaN, the
        // comparison fails, and the result is None. A tie with absX equal to absY goes to the
        // vertical branch, where the ratio of 1 fails.
        if (absX > absY) {
            if ((absX / absY) >= m_directionTolerance) {
                if (diff.x >= 0) {
                    m_currentCmd = CmdControl.Right;
                } else {
                    m_currentCmd = CmdControl.Left;
                }
            }
        } else {
            if ((absY / absX) >= m_directionTolerance) {
                if (diff.y >= 0) {
                    m_currentCmd = CmdControl.Up;
                } else {
                    m_currentCmd = CmdControl.Down;
                }
            }
        }

        if(m_currentMode == JoyStickMode.AnologStick || m_currentMode == JoyStickMode.FixedAnologStick) {
            //限制触摸点长度
            if (diff.sqrMagnitude <= m_deadZoneSize * m_deadZoneSize)//If we are inside the dead zone then we must signal no movement!
            {
                m_currentCmd = CmdControl.None;
            }


            Vector2 dir = diff.normalized;
            Vector2 pos2;
            // Beyond the radius the knob sits on the rim along the drag direction, so (120,0) with
            // a radius of 60 gives (60,0). Inside the radius, the touch is converted into
            // m_analogRoot's local coordinates.
            if (diff.magnitude > m_analogRadius) {
                pos2 = dir * m_analogRadius;
            } else {
                RectTransformUtility.ScreenPointToLocalPointInRectangle(m_analogRoot, touchPos, MyWndManager.Instance.m_camera, out pos2);
            }
            
            m_analogRectTrans.anchoredPosition = pos2;
            
        }

        // None is never sent. Moving back to the center or into a diagonal keeps the previous
        // command in effect and its highlight shown.
        if (m_currentCmd != CmdControl.None && m_currentCmd != m_lastCmd) {
            EventManager.Instance.TriggerEvent(EventType.CmdControl, m_currentCmd);
            SetObjectStateByCmd(m_currentCmd);
            m_lastCmd = m_currentCmd;
            TraceUtil.Log(SystemModel.GamePlay, "Send Cmd  = " + m_currentCmd);
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        // Only the first press while inactive is handled; release clears m_active.
        if (!m_active) {
            m_active = true;
            m_lastCmd = CmdControl.None;

            // The floating stick jumps to the press point, keeping its z, and the center moves
            // there too. The press itself therefore gives a zero offset and sends nothing; drags
            // do.
            if(m_currentMode == JoyStickMode.AnologStick) {
                m_selfCenter = eventData.position;
                Vector3 pos = m_ModeGroup[(int)m_currentMode].transform.position;
                Vector3 newPos = m_uiCamera.ScreenToWorldPoint(eventData.position);
                m_ModeGroup[(int)m_currentMode].transform.position = new Vector3(newPos.x,newPos.y,pos.z);
            } else if(m_currentMode == JoyStickMode.FixedAnologStick) {
                TrySendCmdForPoint(eventData.position);
            } else if(m_currentMode == JoyStickMode.DPad) {
                TrySendCmdForPoint(eventData.position);
            }
           
        }
    }

    public void OnPointerUp(PointerEventData eventData) {
        if (m_active) {
            this.OnJoyStickInputFinish();
        }
    }

	public void OnJoyStickInputFinish() {
        m_active = false;
        m_lastCmd = CmdControl.None;
        SetObjectStateByCmd(m_lastCmd);


        // The floating stick's group returns to its local origin, while the fixed stick only
        // recenters its knob.
        if (m_currentMode == JoyStickMode.AnologStick) {
            m_ModeGroup[(int)m_currentMode].transform.localPosition = Vector3.zero;
            m_analogRectTrans.anchoredPosition = Vector2.zero;
        } else if(m_currentMode == JoyStickMode.FixedAnologStick) {
            m_analogRectTrans.anchoredPosition = Vector2.zero;
        }
    }

    public void OnDrag(PointerEventData eventData) {
        TrySendCmdForPoint(eventData.position);
    }

    public void OnEndDrag(PointerEventData eventData) {
    }

    /// <summary>
    /// Mirrors a release, but leaves the floating stick's group wherever it last moved.
    /// </summary>
    void OnDisable() {
        m_active = false;
        m_lastCmd = CmdControl.None;
        SetObjectStateByCmd(CmdControl.None);

        if(m_currentMode == JoyStickMode.AnologStick || m_currentMode == JoyStickMode.FixedAnologStick) {
            m_analogRectTrans.anchoredPosition = Vector2.zero;
        }
    }
}
