/*
 * Holds the latest sign-in record for each SignInType, taken from server messages. A full
 * ReceiveSignInInfo message inserts or replaces each record it lists. The IsOpen and SignInfo
 * change messages only patch a record that is already stored and otherwise change nothing. Every
 * handler still raises TipCircle and its own refresh event. IsSignToday treats a missing record as
 * already signed.
 */
using Snake.SignIn;
using System.Collections.Generic;

/// <summary>
/// 签到数据
/// </summary>
public class SignInData : GameDataBase
{
    /// <summary>
    /// One record per type; a later message for the same type replaces the earlier record.
    /// </summary>
    private Dictionary<SignInType, SignInfo> m_signInDict = new Dictionary<SignInType, SignInfo>();

    public SignInData() { }

    public override void RegisterEvents()
    {
        EventManager.Instance.RegisteEvent(EventType.ReceiveSignInInfo, OnReceiveSignInInfo);
        EventManager.Instance.RegisteEvent(EventType.ReceiveIsOpenChanged, OnReceiveIsOpenChanged);
        EventManager.Instance.RegisteEvent(EventType.ReceiveSignInfoChanged, OnReceiveSignInfoChanged);
    }

    public override void RemoveEvents()
    {
        EventManager.Instance.RemoveEventHandel(EventType.ReceiveSignInInfo, OnReceiveSignInInfo);
        EventManager.Instance.RemoveEventHandel(EventType.ReceiveIsOpenChanged, OnReceiveIsOpenChanged);
        EventManager.Instance.RemoveEventHandel(EventType.ReceiveSignInfoChanged, OnReceiveSignInfoChanged);
    }

    /// <summary>
    /// 获得数据
    /// </summary>
    /// <param name="obj"></param>
    private void OnReceiveSignInInfo(object obj)
    {
        // The cast throws if the message is not a SignInfo_STC; types absent from this list keep
        // their previous records.
        SignInfo_STC signInInfo_STC = (SignInfo_STC)obj;
        List<SignInfo> list = signInInfo_STC.signDatas;
        for (int i = 0; i < list.Count; i++)
        {
            // signType becomes the enum key, so two entries with the same signType leave only the
            // later one.
            SignInType type = (SignInType)list[i].signType;
            if (m_signInDict.ContainsKey(type))
            {
                m_signInDict[type] = list[i];
            }
            else
            {
                m_signInDict.Add(type, list[i]);
            }
        }

        EventManager.Instance.TriggerEvent(EventType.TipCircle, null);
        EventManager.Instance.TriggerEvent(EventType.RefreshSignInUI, signInInfo_STC);
    }

    /// <summary>
    /// 修改显示状态
    /// </summary>
    /// <param name="obj"></param>
    private void OnReceiveIsOpenChanged(object obj)
    {
        UpdateIsOpen_STC updateIsOpen_STC=(UpdateIsOpen_STC)obj;
        // Goes through the byte overload; a change for a type never received in a full message
        // updates nothing, but both events still fire.
        SignInfo signInfo = GetSignInfo(updateIsOpen_STC.signType);
        if (null != signInfo)
        {
            signInfo.isOpen = updateIsOpen_STC.isOpen;
        }

        EventManager.Instance.TriggerEvent(EventType.TipCircle, null);
        EventManager.Instance.TriggerEvent(EventType.RefreshSignInIsOpen, updateIsOpen_STC);
    }

    /// <summary>
    /// 修改签到信息
    /// </summary>
    /// <param name="obj"></param>
    private void OnReceiveSignInfoChanged(object obj)
    {
        UpdateSignInfo_STC updateSignInfo_STC=(UpdateSignInfo_STC)obj;
        SignInfo signInfo = GetSignInfo(updateSignInfo_STC.signType);
        if (null != signInfo)
        {
            signInfo.signDay = updateSignInfo_STC.signDay;
            // Only day and flag are patched; the record's other fields stay as the last full
            // message set them.
            signInfo.signFlag = updateSignInfo_STC.signFlag;
        }

        EventManager.Instance.TriggerEvent(EventType.TipCircle, null);
        EventManager.Instance.TriggerEvent(EventType.RefreshSignInToday, updateSignInfo_STC);
    }

    /// <summary>
    /// 获取签到信息
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public SignInfo GetSignInfo(SignInType type)
    {
        SignInfo signInfo = null;
        m_signInDict.TryGetValue(type,out signInfo);
        return signInfo;
    }

    public SignInfo GetSignInfo(byte type)
    {
        // The raw byte is cast to SignInType with no range check; an undefined value simply finds
        // no record.
        return GetSignInfo((SignInType)type);
    }

    /// <summary>
    /// 查看今日是否已签到
    /// </summary>
    /// <returns></returns>
    public bool IsSignToday(SignInType type)
    {
        SignInfo signInfo = GetSignInfo(type);
        if (null != signInfo)
        {
            // signFlag true means today's sign-in is already done.
            return signInfo.signFlag;
        }
        return true;//没有拿到数据，返回true
    }
}
