using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 2 pTwenn是一个轻量级的渐变类，使用线性插值，它是一个IEnumerator，需要使用协同程序或者直接用StartCoroutine
/// 调用。重载函数可以分别处理float与Vector3类型的转变
/// eg:StartCoroutine(pTween.to(0.5f, startValue, toValue, (value =>{"managet value with callback"}))); 
/// </summary>
public class pTween{
	
	/// <summary>
	/// 这个函数是为float形式的，比如用于更改obj的alpha等
	/// </summary>
	/// <returns>The t.</returns>
	/// <param name="duration">Duration.</param>
	/// <param name="startValue">Start value.</param>
	/// <param name="endValue">End value.</param>
	/// <param name="callback">Callback.</param>
	/// <param name="endCallback">End callback.</param>
	public static IEnumerator To (float duration, float startValue, float endValue, Action<float> callback , Action endCallback = null,bool IgnoreTimeScale = false)
	{
		float start = IgnoreTimeScale ?  Time.unscaledDeltaTime : Time.time;
		float end = start + duration;
        float t = start;
        while (t < end)
        {
			float rate = (t - start) / duration;
            if (callback != null)
            {
                callback(Mathf.Lerp(startValue, endValue, rate));
            }
            yield return null;
			t += IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        }
        if (callback != null)
        {
	        callback(endValue);
        }
        if (endCallback != null)
        {
	        endCallback();
        }
	}

    /// <summary>
	/// 这个函数是为Vector3形式的，比如用于更改位置等
    /// </summary>
    /// <returns>The t.</returns>
    /// <param name="duration">Duration.</param>
    /// <param name="startValue">Start value.</param>
    /// <param name="endValue">End value.</param>
    /// <param name="callback">Callback.</param>
    /// <param name="endCallback">End callback.</param>
    public static IEnumerator To (float duration, Vector3 startValue, Vector3 endValue, Action<Vector3> callback , Action endCallback = null, bool IgnoreTimeScale = false)
	{
        float start = Time.time;
        float end = start + duration;
        float t = start;
        while (t < end)
        {
            float rate = (t - start) / duration;
            if (callback != null)
            {
				callback(Vector3.Lerp(startValue, endValue, rate));
            }
            yield return null;
			t += IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        }
        if (callback != null)
        {
	        callback(endValue);
        }
        if (endCallback != null)
        {
	        endCallback();
        }
	}

	/// <summary>
	/// 这个函数是转换0-1的
	/// </summary>
	/// <returns>The t.</returns>
	/// <param name="duration">Duration.</param>
	/// <param name="callback">Callback.</param>
	/// <param name="endCallback">End callback.</param>
	public static IEnumerator To (float duration, Action<float> callback, Action endCallback = null,bool IgnoreTimeScale = false)
	{
		return To(duration, 0f, 1f, callback, endCallback , IgnoreTimeScale);
    }

    public static float Bell(float x)
    {
        return Mathf.SmoothStep(0.0f, 1.0f, 1.0f - Mathf.Abs(x - 0.5f) / 0.5f);
    }
}
