/*
 * Defines the per-id color record, which stores a Unity Color next to an HSVData triple, and
 * HSVData itself.
 */
using UnityEngine;
using System;

[System.Serializable]
public class HSVData 
{
    public float hue;
    public float saturation;
    public float value;

    public HSVData(float h,float s,float v)
    {
        this.hue = h;
        this.saturation = s;
        this.value = v;
    }

    /// <summary>
    /// Joins the values in hue, saturation, value order with "|", using the current culture's
    /// number format. For example, 0.5, 1 and 0.25 give "0.5|1|0.25".
    /// </summary>
    public override string ToString()
    {
        return hue + "|" + saturation + "|" + value;
    }
}
[System.Serializable]
/// <summary>
/// ColorDataBase的单条数据
/// </summary>
public class ColorEntry : ConfigBase
{
    public string showName;
    public string name;
    public Color color;
    public HSVData hsvData;
}
