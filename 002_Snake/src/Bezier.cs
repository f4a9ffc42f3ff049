/*
 * Holds four points of a cubic curve and samples positions along it by t.
 */
using UnityEngine;

/// <summary>
/// 三次贝塞尔曲线：p0起点，p1、p2控制点，p3终点
/// </summary>
[System.Serializable]
public class Bezier
{
    public Vector3 p0;
    public Vector3 p1;
    public Vector3 p2;
    public Vector3 p3;

    public Bezier(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3)
    {
        p0 = v0;
        p1 = v1;
        p2 = v2;
        p3 = v3;
    }

    /// <summary>
    /// t从0到1，返回曲线上的点
    /// </summary>
    public Vector3 GetPointAtTime(float t)
    {
        float u = 1 - t;
        // The four Bernstein weights always sum to 1: t=0.5 gives 1/8, 3/8, 3/8, 1/8.
        return p0 * (u * u * u) + p1 * (3 * u * u * t) + p2 * (3 * u * t * t) + p3 * (t * t * t);
    }
}
