/*
 * Holds swipe thresholds and per-direction input switches, and maps keyboard keys or swipes onto
 * CmdControl events. mAllowInput, indexed by casting SwipeDir, lets a direction be switched off;
 * the debug keys and AnalyzeSwipe both skip disabled directions, and Reset turns them all back on.
 * AnalyzeSwipe checks a Swipe's length in world units, then picks the allowed axis that the
 * screen-space movement points most along.
 */
using UnityEngine;

[System.Serializable]
public class SwipeInfo
{
    /// <summary>
    /// Minimum swipe length in world units. Start replaces this default with 0.04.
    /// </summary>
    public float distanceMin = 0.1f;
    public float clickdistanceMin = 0.05f;
    public float doubleTapDuration = 0.3f;
}
	
public class InputController : MonoBehaviour {
    private Swipe currentSwipe = new Swipe();
    private SwipeInfo swipe;

    /// <summary>
    /// Indexed by casting SwipeDir, so any SwipeDir used as an index must be below 6.
    /// </summary>
    public  bool[] mAllowInput ={true,true,true,true,true,true};

	// Use this for initialization
	void Start () 
    {
        swipe = new SwipeInfo();
        swipe.distanceMin = 0.04f;
        swipe.doubleTapDuration = 0.3f;
        swipe.clickdistanceMin = 0.05f;

        currentSwipe.isStart = false;
	}

    void Update()
    {
        HandleControls();
    }

    public void Reset()
    {
        for(int i=0;i<mAllowInput.Length;i++)
        {
            mAllowInput[i] = true;
        }
    }

    private CmdControl PraseSwipeToCmd(SwipeDir dir)
    {
        // Any SwipeDir other than the four directions, None included, maps to CmdControl.None.
        CmdControl cmd = CmdControl.None;
        if(dir == SwipeDir.Left)
        {
            cmd = CmdControl.Left;
        }
        else if(dir ==SwipeDir.Right)
        {
            cmd = CmdControl.Right;
        }
        else if(dir == SwipeDir.Up)
        {
            cmd = CmdControl.Up;
        }
        else if(dir == SwipeDir.Down)
        {
            cmd = CmdControl.Down;
        }
        return cmd;
    }
 
    public void HandleControls()
    {
        HandleDebugControls();
    }


    private void HandleDebugControls()
    {
        //up
        if(mAllowInput[(int)SwipeDir.Up])
        {
            if (UnityEngine.Input.GetKeyDown(KeyCode.UpArrow) || UnityEngine.Input.GetKeyDown(KeyCode.W))
            {
                EventManager.Instance.TriggerEvent(EventType.CmdControl,CmdControl.Up);
            }
        }
        if(mAllowInput[(int)SwipeDir.Down])
        {
            if (UnityEngine.Input.GetKeyDown(KeyCode.DownArrow) || UnityEngine.Input.GetKeyDown(KeyCode.S))
            {
                EventManager.Instance.TriggerEvent(EventType.CmdControl, CmdControl.Down);
            }
        }
        if (mAllowInput[(int)SwipeDir.Left])
        {
            if (UnityEngine.Input.GetKeyDown(KeyCode.LeftArrow) || UnityEngine.Input.GetKeyDown(KeyCode.A))
            {
                EventManager.Instance.TriggerEvent(EventType.CmdControl, CmdControl.Left);
            }
        }
        if(mAllowInput[(int)SwipeDir.Right])
        {
            if (UnityEngine.Input.GetKeyDown(KeyCode.RightArrow) || UnityEngine.Input.GetKeyDown(KeyCode.D))
            {
                EventManager.Instance.TriggerEvent(EventType.CmdControl, CmdControl.Right);
            }
        }
        //自定义事件
        //无敌
        if (UnityEngine.Input.GetKeyDown(KeyCode.J))
        {
            EventManager.Instance.TriggerEvent(EventType.CmdControl, CmdControl.InvisibleBegin);
        }
        //加速
        if (UnityEngine.Input.GetKeyDown(KeyCode.K))
        {
            EventManager.Instance.TriggerEvent(EventType.CmdControl, CmdControl.SpeedUpBegin);
        }
        //加速取消
        if(UnityEngine.Input.GetKeyUp(KeyCode.K))
        {
            EventManager.Instance.TriggerEvent(EventType.CmdControl, CmdControl.SpeedUpEnd);
        }

    }


    /// <summary>
    /// 检测滑动手势
    /// </summary>
    /// <param name="swipe"></param>
    /// <returns></returns>
    private SwipeDir AnalyzeSwipe(Swipe swipe)
    {
        // Both points are unprojected at depth 2 from Camera.main, so distanceMin is measured in
        // world units at that depth. The direction below uses the raw screen coordinates.
        Vector3 start = Camera.main.ScreenToWorldPoint(new Vector3(swipe.start.x, swipe.start.y, 2));
        Vector3 end = Camera.main.ScreenToWorldPoint(new Vector3(swipe.end.x, swipe.end.y, 2));
        
        float distance = Vector3.Distance(end,start);
        float ratio = swipe.endTime - swipe.startTime;

        //两个点的距离超过了设定值才有效
        if(distance < this.swipe.distanceMin)
        {
            return SwipeDir.None;
        }

        Vector3 direction = swipe.end - swipe.start;
        SwipeDir recognizedDir = SwipeDir.None;
        // Starting at 0 means only positive dot products can win, so a zero-length move, or one
        // that points only along disabled directions, gives None. The strict comparison lets ties
        // go to the earlier check (Up, Down, Left, Right): (4,4) gives Up, and (3,-5) gives Down
        // with a score of 5.
        float similarity = 0;
        float tempSimilarity;

        tempSimilarity = Vector3.Dot(direction,Vector3.up);
        
        if (mAllowInput[(int)SwipeDir.Up] && tempSimilarity > similarity)
        {
            similarity = tempSimilarity;
            recognizedDir = SwipeDir.Up;
        }

        tempSimilarity = Vector3.Dot(direction,Vector3.down);

        if (mAllowInput[(int)SwipeDir.Down] && tempSimilarity > similarity)
        {
            similarity = tempSimilarity;
            recognizedDir = SwipeDir.Down;
        }

        tempSimilarity = Vector3.Dot(direction, Vector3.left);

        if (mAllowInput[(int)SwipeDir.Left] && tempSimilarity > similarity)
        {
            similarity = tempSimilarity;
            recognizedDir = SwipeDir.Left;
        }

        tempSimilarity = Vector3.Dot(direction, Vector3.right);

        if (mAllowInput[(int)SwipeDir.Right] && tempSimilarity > similarity)
        {
            similarity = tempSimilarity;
            recognizedDir = SwipeDir.Right;
        }

        return recognizedDir;
    }


}

/// <summary>
/// One gesture's screen-space start and end points with their times; AnalyzeSwipe reads only start
/// and end.
/// </summary>
public class Swipe
{
    public Vector3 start;
    public Vector3 end;
    public float startTime;
    public float endTime;
    public bool isStart;

    public bool isDetectionBaseHandle;
}
