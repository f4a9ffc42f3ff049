/*
 * Wraps an id-keyed dictionary. Add overwrites on a repeated id, so the last entry wins, and Get
 * hands back the live dictionary rather than a copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfigContainerGeneral<T> where T : ConfigBase
{
    Dictionary<int, T> dicConfigs = new Dictionary<int, T>();

    public void Add(int id, T configBase)
    {
        dicConfigs[id] = configBase;
    }

    public Dictionary<int, T> Get()
    {
        return dicConfigs;
    }
}
