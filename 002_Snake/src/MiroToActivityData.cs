/*
 * Tracks which activity buttons are enabled for the running app version, keyed by position id.
 * Init creates an entry for each buttonSwitch config row and marks it open or closed.
 * OnGetDataSuccess then lays server-sent activities whose version_mix matches the current version
 * over those entries, and raises UpdateMiroToActivityData. Both lookups require the stored version
 * to equal the current version name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class MiroToActivityData : GameDataBase
{
    private MiroToActivityList xfaList;
    private Dictionary<string, MiroToActivity> mDicXFA = new Dictionary<string, MiroToActivity>();

    public MiroToActivityData() { }

    public override void Init()
    {
        ButtonSwitchDataEntry[] datas = ConfigContainer.Instance.GetScriptableObject<ButtonSwitchDataBase>(eConfigType.buttonSwitch).dataTable;
        string realVersion = MySkyNet.GetVersionName();
        for (int i = 0; i < datas.Length; ++i)
        {
            MiroToActivity xfaData = null;
            string pos = datas[i].id.ToString();
            if (!mDicXFA.TryGetValue(pos, out xfaData))
            {
                xfaData = new MiroToActivity();
                mDicXFA.Add(pos, xfaData);
            }
            // A closed row also gets event_ext "false", so isActivityAvaible returns false for it
            // whatever the version check gives.
            xfaData.version_mix = datas[i].isOpen ? realVersion : string.Empty;
            xfaData.event_ext = datas[i].isOpen ? "true" : "false";
        }
    }

    public override void RegisterEvents()
    {
        EventManager.Instance.RegisteEvent(EventType.GetMiroToActivityData, OnGetDataSuccess);
    }

    public override void RemoveEvents()
    {
        EventManager.Instance.RemoveEventHandel(EventType.GetMiroToActivityData, OnGetDataSuccess);
    }

    private void OnGetDataSuccess(object obj)
    {
        if (obj == null)
        {
            return;
        }
        string jsonData = obj as string;
        // obj is expected to be the JSON text of a MiroToActivityList.
        xfaList = JsonMapper.ToObject<MiroToActivityList>(jsonData);

        string realVersion = MySkyNet.GetVersionName();
        for (int i = 0; i < xfaList.activityList.Count; ++i)
        {
            string pos = xfaList.activityList[i].event_position;
            // Entries for any other version are skipped, so they neither add nor replace a
            // configured button.
            if (realVersion == xfaList.activityList[i].version_mix)
            {
                // 如果有相同的event_position，则以新的数据为准
                MiroToActivity temp = xfaList.activityList[i];
                if (!mDicXFA.ContainsKey(pos))
                {
                    mDicXFA.Add(pos, temp);
                }
                else
                {
                    mDicXFA[pos] = temp;
                }
            }
        }
        // 通知界面更新相关的按钮
        EventManager.Instance.TriggerEvent(EventType.UpdateMiroToActivityData, null);
    }

    public bool isActivityAvaible(string id)
    {
        MiroToActivity hasActiveData = null;
        bool ret = mDicXFA.TryGetValue(id, out hasActiveData);
        if (!ret)
        {
            return false;
        }
        // 版本验证通过
        if (hasActiveData.version_mix.Equals(MySkyNet.GetVersionName()))
        {
            // Needs both a version match and event_ext exactly "true"; e.g. a matching version
            // with event_ext "false" returns false.
            return hasActiveData.event_ext.Equals("true");
        }
        return false;
    }

    public bool TryGetActivityData(string id, out MiroToActivity data)
    {
        if (!mDicXFA.TryGetValue(id, out data))
        {
            return false;
        }
        // 版本验证通过
        if (data.version_mix.Equals(MySkyNet.GetVersionName()))
        {
            return true;
        }
        return false;
    }
}
