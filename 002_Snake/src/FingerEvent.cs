/*
 * Turns a swipe over this area into a direction command: on release it compares the press and
 * release positions and raises CmdControl for the dominant axis.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 划屏操作：在挂载的区域上按下、滑动、松开，按滑动的主方向发出EventType.CmdControl。
/// 使用摇杆时由InGameUI关闭（enabled = false）
/// </summary>
public class FingerEvent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// 最短滑动距离（屏幕像素），短于它不算一次滑动
    /// </summary>
    [SerializeField]
    private float m_minDistance = 30f;

    /// <summary>
    /// 接收按下，松开才会送到本物体
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!enabled)
        {
            return;
        }
        Vector2 move = eventData.position - eventData.pressPosition;
        float absX = Mathf.Abs(move.x);
        float absY = Mathf.Abs(move.y);
        // The swipe is ignored only when both axes fall under the minimum; with the default 30, a
        // move of (10, 40) still counts.
        if (absX < m_minDistance && absY < m_minDistance)
        {
            return;
        }
        CmdControl cmd;
        // Ties go to the vertical axis, so a move of (50, 50) becomes Up.
        if (absX > absY)
        {
            cmd = move.x > 0 ? CmdControl.Right : CmdControl.Left;
        }
        else
        {
            cmd = move.y > 0 ? CmdControl.Up : CmdControl.Down;
        }
        EventManager.Instance.TriggerEvent(EventType.CmdControl, (int)cmd);
    }
}
