/*
 * Plays sprite-sheet animations on a quad that the component builds itself. Awake writes a
 * four-vertex mesh into mf, indexes the serialized animDatas by animNam, and resets the vertex
 * colors. Play picks a clip, assigns its atlas material and scale, and sets the start frame, end
 * frame and frame interval. Update then shows the current frame and steps it forward or backward
 * once per interval, firing a one-shot end callback and either looping or stopping. SetHSV and
 * SetAlpha store their values in the vertex color channels.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// One named clip holds a frame range on an atlas, the total play time in seconds for that range,
/// and the local scale applied when it starts. startFrame may exceed endFrame to play backwards.
/// </summary>
[Serializable]
public class UV_Anim_Data
{
    public UV_Atlas_Data atlasData;
    public string animNam;
    public int startFrame=1;
    public int endFrame = 1;
    public float time =0.5f;
    public Vector3 scale = Vector3.one;
}

[Serializable]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class MeshUV_Anim : MonoBehaviour
{

    public MeshFilter mf;
    [NonSerialized]
    Renderer render;
    public int animIndex;
    public editroState state;
    public List<UV_Anim_Data> animDatas = new List<UV_Anim_Data>();


    [System.NonSerialized]
    UV_Atlas_Data currentAtlasData;

    [System.NonSerialized]
    public string[] animNames;
    [System.NonSerialized]
    public UV_Anim_Data currentAnimData;//当前动画数据

    /// <summary>
    /// Quad corners in the order lower-left, upper-right, lower-right, upper-left. mUV and the
    /// triangles 0,1,2 and 1,0,3 follow the same order.
    /// </summary>
    [System.NonSerialized]
    Vector3[] mVertices = new Vector3[]
    {
        new  Vector3(-0.1f,-0.1f,0),
        new  Vector3(0.1f,0.1f,0),
        new  Vector3(0.1f,-0.1f,0),
        new  Vector3(-0.1f,0.1f,0),
    };
    [System.NonSerialized]
    Vector2[] mUV = new Vector2[]
    {
        new Vector2(0,0),
        new Vector2(1,1),
        new Vector2(1,0),
        new Vector2(0,1),
    };
    [System.NonSerialized]
    int[] mTriangles = new int[]
    {
        0,1,2,
        1,0,3,
    };
    [System.NonSerialized]
    Color[] mColor = new Color[]
    {
        new Color(0.5f,0.3333f,0.3333f),
        new Color(0.5f,0.3333f,0.3333f),
        new Color(0.5f,0.3333f,0.3333f),
        new Color(0.5f,0.3333f,0.3333f),
    };


    [System.NonSerialized]
    Dictionary<string, UV_Anim_Data> dicAnimDatas = new Dictionary<string,UV_Anim_Data>();


    [System.NonSerialized]
    float runTime;//动画运行时间
    [System.NonSerialized]
    float intervalTime;//帧间隔时间

    [System.NonSerialized]
    int currentFrame;//当前帧数
    [System.NonSerialized]
    int startFrame;
    [System.NonSerialized]
    int endFrame;

    [System.NonSerialized]
    bool isPlay;
    [System.NonSerialized]
    int playDir;
    [System.NonSerialized]
    bool isLoop;


    [System.NonSerialized]
    System.Action<string> playEndCallBack;

    Transform mTrans;

    void Awake()
    {
        Init();

        for (int i = 0; i < animDatas.Count; i++)
        {
            // Dictionary.Add throws on a repeated key, so every animNam in animDatas must be
            // unique.
            dicAnimDatas.Add(animDatas[i].animNam,animDatas[i]);
        }
        SetHSV(1, 1, 1);

        mTrans = transform;
    }

    void Start()
    {
    }


    /// <summary>
    /// mf must be assigned in the inspector, because it is used here without being looked up. Init
    /// also fills render, which Play needs, so it has to run first, as Awake does.
    /// </summary>
    public void Init()
    {
        mf.mesh.vertices = mVertices;
        mf.mesh.uv = mUV;
        mf.mesh.triangles = mTriangles;
        mf.mesh.colors = mColor;

        render = mf.GetComponent<Renderer>();
    }


    

    /// <summary>
    /// Puts h, s and v into the red, green and blue channels of every vertex color, keeps alpha,
    /// and reassigns the array so the mesh takes the change.
    /// </summary>
    public void SetHSV(float h, float s, float v) {
        if (mf == null || mf.mesh == null) {
            return;
        }
        for (int i = 0; i < mColor.Length; i++)
        {
            mColor[i].r = h;
            mColor[i].g = s;
            mColor[i].b = v;
        }
        mf.mesh.colors = mColor;
    }

    public void SetAlpha(float alpha)
    {
        if (mf == null || mf.mesh == null)
        {
            return;
        }
        for (int i = 0; i < mColor.Length; i++)
        {
            mColor[i].a = alpha;
        }
        mf.mesh.colors = mColor;
    }


    void PlayFrameAnim(int frame) 
    {
        if (currentAnimData == null)
        {
            return;
        }

        float cell = currentAnimData.atlasData.preCellLength;
        float row = currentAnimData.atlasData.preRowLength;

        // frame is 1-based. The cell found through localFrame is split by totalCell into a row,
        // hIdx, and a column, wIdx, whose rectangle becomes the quad's UVs.
        int index = currentAnimData.atlasData.localFrame[frame-1];
        int hIdx = index / currentAnimData.atlasData.totalCell;
        int wIdx = index % currentAnimData.atlasData.totalCell;

        mUV[3].y = (hIdx + 1) * row;
        mUV[3].x = wIdx * cell;

        mUV[2].y = hIdx * row;
        mUV[2].x = (wIdx + 1) * cell;

        mUV[1].y = (hIdx + 1) * row;
        mUV[1].x = (wIdx + 1) * cell;

        mUV[0].y = hIdx * row;
        mUV[0].x = wIdx * cell;

        mf.mesh.uv = mUV;

        

    }


    UV_Anim_Data GetAnimData(string animName) {
        UV_Anim_Data data = null;
        if (!dicAnimDatas.TryGetValue(animName, out data)) {
            Debug.LogError("not find anim name = "+animName);
            
        }
        return data;
        
    }

    public int GetAnimLength(string animName) {
        UV_Anim_Data data = GetAnimData(animName);
        if (data != null) {
            // Example: startFrame 3 and endFrame 7 give 5 frames.
            return Mathf.Abs(data.endFrame - data.startFrame) + 1;
        }
        return 0;
    }

    /// <summary>
    /// 播放动画 totalTime为总时间
    /// </summary>
    void SetPlayData(int sFrame,int eFrame,float totalTime,bool loop) {
        isPlay = true;
        startFrame = sFrame;
        currentFrame = sFrame;
        endFrame = eFrame;
        isLoop = loop;
        
        playDir = (eFrame - sFrame) >=0 ? 1 : -1;

        float frameLength = Mathf.Abs(eFrame -sFrame) + 1;
        // Example: frames 1 to 10 with totalTime 0.5 give an intervalTime of 0.05 seconds per
        // frame.
        intervalTime = totalTime / frameLength;
        runTime = 0;

    }


    /// <summary>
    /// This overload leaves playEndCallBack as it was, so a callback from an earlier named Play
    /// stays armed.
    /// </summary>
    public void Play(UV_Anim_Data data,bool loop = false) {
        if (data == null) {
            return;
        }
        currentAnimData = data;
        render.sharedMaterial  = currentAnimData.atlasData.mat;
        SetPlayData(data.startFrame, data.endFrame, data.time, loop);

        mTrans.localScale = data.scale;

        PlayFrameAnim(currentFrame);
    }

    public void Play(string animName, Action<string> playEndCall, int startIndex = 0, bool loop = false) {
        UV_Anim_Data data = GetAnimData(animName);
        if (data == null) {
            return;
        }
        currentAnimData = data;
        render.sharedMaterial = currentAnimData.atlasData.mat;
        playEndCallBack = playEndCall;

        int dir =  ((data.endFrame - data.startFrame) >=0 ? 1 : -1);

        
        
        // startIndex is an offset in frames along the play direction. Example: start 1, end 10 and
        // startIndex 2 begin at frame 3. The 8 remaining frames then share data.time, and looping
        // restarts at frame 3, not frame 1.
        SetPlayData(data.startFrame + startIndex * dir, data.endFrame, data.time, loop);

        mTrans.localScale = data.scale;

        PlayFrameAnim(currentFrame);
    }


    /// <summary>
    /// Returns to the start frame that SetPlayData recorded, which for the named Play includes the
    /// startIndex offset.
    /// </summary>
    private void Reset() {
        currentFrame = startFrame;
    }

    void Update()
    {
        // Each frame is redrawn on every Update, but at most one step happens per Update.
        // Subtracting intervalTime carries leftover time into the next interval.
        if (isPlay) {
            PlayFrameAnim(currentFrame);
            runTime += Time.deltaTime;
            if (runTime > intervalTime) {
                runTime -= intervalTime;
                currentFrame += playDir;

                if (playDir > 0 && currentFrame > endFrame) {
                    // The callback is cleared after firing, so a looping clip reports its end only
                    // once. When play stops, the frame one past the end is never drawn, so the end
                    // frame stays on screen.
                    if (playEndCallBack != null) {
                        playEndCallBack(currentAnimData.animNam);
                        playEndCallBack = null;
                    }
                    if (isLoop) {
                        Reset();
                    } else {
                        isPlay = false;
                    }
                } else if(playDir<0 && currentFrame<endFrame) {
                    if(playEndCallBack != null){
                        playEndCallBack(currentAnimData.animNam);
                        playEndCallBack = null;
                    }
                    if(isLoop){
                        Reset();
                    }else{
                        isPlay = false;
                    }
                }
            }
        }


    }

}
