/*
 * Moves the object along the path of the Bezier built from p1 to p4. It waits delay seconds,
 * spends duration seconds on the path with its progress reshaped by curve, and then calls Stop,
 * which fires onStop. Init must be called before Play, because it caches the transform and builds
 * myBezier from the points' positions at that moment.
 */
using UnityEngine;
using System;

public class MyBezierMove : MonoBehaviour
{

    public Action onStop;


    public AnimationCurve curve;
    public Transform p1;
    public Transform p2;
    public Transform p3;
    public Transform p4;

    public Bezier myBezier;

    Transform myTransform;

    public float delay;
    public float duration;

    public bool ignoreTimeScale;

    private bool isPlay;
    private float onPlayTime;

    public void Init()
    {
        if (p1 != null && p2 != null && p3 != null && p4 != null)
        {
            myTransform = transform;
            myBezier = new Bezier(p1.position, p2.position, p3.position, p4.position);
        }


    }



    [ContextMenu("Play")]
    public void Play()
    {
        isPlay = true;
        onPlayTime = GetTime();


        Vector3 v1 = myBezier.GetPointAtTime(0);
        myTransform.position = v1;

    }

    public void Stop()
    {
        isPlay = false;
        if (onStop != null)
        {
            onStop();
        }
    }



    void Update()
    {
        if (!isPlay)
        {
            return;

        }
        // Example: with delay 1 and duration 2, two seconds after Play gives a lerpTime of 0.5.
        // Negative values mean the delay is still running.
        float lerpTime = (GetTime() - onPlayTime - delay) / duration;
       
        if (lerpTime < 0)
        {
            return;
        }
        if (lerpTime > 1.0f)
        {
            Stop();
            return;
        }
        // curve maps the elapsed fraction to the path parameter, so its shape sets the easing.
        float xx = curve.Evaluate(lerpTime);

        Vector3 currentPos = myBezier.GetPointAtTime(xx);

        myTransform.position = currentPos;
    }


    float GetTime()
    {
        if (ignoreTimeScale)
        {
            // realtimeSinceStartup keeps advancing when Time.timeScale is 0, so the move continues
            // while the game is paused.
            return Time.realtimeSinceStartup;
        }

        return Time.time;
    }

}
