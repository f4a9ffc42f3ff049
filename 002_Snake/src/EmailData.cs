/*
 * Holds the client's mail list and the cached bodies of opened mails, kept current by email
 * events. List messages upsert entries by emailId. Read results cache the body, open the popup
 * with or without rewards, and mark a mail without rewards as read. Reward and delete results
 * prune the list and raise EmailUpdateEmailUI. One-key reward results are queued and shown one
 * window per close event, and a LoadingFinish with true empties both stores.
 */
using System.Collections.Generic;
using UnityEngine;
using Snake.Email;

/// <summary>
/// 封装一些网络通信的方法
/// 比如各种待处理事项
/// </summary>
public class EmailData : GameDataBase
{
    /// <summary>
    /// key emailId, value邮件内容
    /// </summary>
    Dictionary<uint, EmailReadResult_STC> emailContent = new Dictionary<uint, EmailReadResult_STC>();
    /// <summary>
    /// 邮件列表
    /// </summary>
    public List<Snake.Email.EmailData> emailData = new List<Snake.Email.EmailData>();
    /// <summary>
    /// 一键领奖结果
    /// </summary>
    List<OneEmailItems> oneKeyAttachList = null;

    public EmailData()
    {
    }
    public override void Init()
    {
    }
    
    public override void RegisterEvents()
    {
        EventManager.Instance.RegisteEvent(EventType.EmailReadResult, OnReceiveEmailReadResult);
        EventManager.Instance.RegisteEvent(EventType.EmailGetEmailSum, OnReceiveEmailGetSum);
        EventManager.Instance.RegisteEvent(EventType.EmailAttachGetResult, OnReceiveEmailAttachGetResult);
        EventManager.Instance.RegisteEvent(EventType.EmailOneKeyAttachGet, OnReceiveEmailOneKeyAttachGet);
        EventManager.Instance.RegisteEvent(EventType.EmailDeleteReaded, OnReceiveEmailEmailDeleteReaded);
        EventManager.Instance.RegisteEvent(EventType.EmailCloseGetAwardResultUI, EmailCloseGetAwardResultUI);
        EventManager.Instance.RegisteEvent(EventType.LoadingFinish, LoadingFinish);
    }

    public override void RemoveEvents()
    {
        EventManager.Instance.RemoveEventHandel(EventType.EmailReadResult, OnReceiveEmailReadResult);
        EventManager.Instance.RemoveEventHandel(EventType.EmailGetEmailSum, OnReceiveEmailGetSum);
        EventManager.Instance.RemoveEventHandel(EventType.EmailAttachGetResult, OnReceiveEmailAttachGetResult);
        EventManager.Instance.RemoveEventHandel(EventType.EmailOneKeyAttachGet, OnReceiveEmailOneKeyAttachGet);
        EventManager.Instance.RemoveEventHandel(EventType.EmailDeleteReaded, OnReceiveEmailEmailDeleteReaded);
        EventManager.Instance.RemoveEventHandel(EventType.EmailCloseGetAwardResultUI, EmailCloseGetAwardResultUI);
        EventManager.Instance.RemoveEventHandel(EventType.LoadingFinish, LoadingFinish);
    }

    // 拿到邮件列表
    private void OnReceiveEmailGetSum(object mess)
    {
        EmailSum_STC data =  (EmailSum_STC)mess;
        for (int i = 0; i < data.emailData.Count; i ++)
        {
            // A mail with an existing emailId is replaced in its current position, and a new one
            // is appended. The list stays unsorted until SortData is called.
            TryAddEmail(data.emailData[i]);
        }

        // 刷新领取界面
        EventManager.Instance.TriggerEvent(EventType.TipCircle, null);
    }

    private void TryAddEmail(Snake.Email.EmailData data)
    {
        for (int i = 0; i < emailData.Count; i++)
        {
            if (emailData[i].emailId == data.emailId)
            {
                emailData[i] = data;
                return;
            }
        }
        emailData.Add(data);
    }

    // 邮件详情
    private void OnReceiveEmailReadResult(object mess) {
        EmailReadResult_STC data = (EmailReadResult_STC)mess;
        if (emailContent.ContainsKey(data.emailId))
        {
            emailContent[data.emailId] = data;
        }
        else {
            emailContent.Add(data.emailId, data);
        }
        //打开弹窗
        if (data.attachment != null && data.attachment.Count != 0)
        {
            // A non-null, non-empty attachment list chooses the popup with rewards; any other
            // value chooses the plain popup.
            MyWndManager.Instance.Open<EmailPopupWithAwardUI>(MyWndID.EmailPopupWithAwardUI, data);
        }
        else
        {
            MyWndManager.Instance.Open<EmailPopupWithoutAwardUI>(MyWndID.EmailPopupWithoutAwardUI, data);
        }

        for (int i = 0; i < emailData.Count; i++)
        {
            // Only mails with isAttach 0 become read (emailState 1) here. A mail with rewards
            // keeps its state until it is removed after its reward is taken.
            if (emailData[i].isAttach == 0 && emailData[i].emailId == data.emailId)
            {
                emailData[i].emailState = 1;
            }
        }

    }

    // 邮件奖励获取
    private void OnReceiveEmailAttachGetResult(object mess) {
        AttachGetResult_STC data = (AttachGetResult_STC)mess;
        EmailReadResult_STC content;
        // Uses the body cached by an earlier read, and the result window is given that body's
        // attachment list.
        TryGetEmailReadResult(data.emailId, out content);

        MyWndManager.Instance.Open<EmailGetAwardResultUI>(MyWndID.EmailGetAwardResultUI, content.attachment);
        DeleteOneEmail(data.emailId);
        EventManager.Instance.TriggerEvent(EventType.EmailUpdateEmailUI, null);
    }
    // 邮件列表排序
    public void SortData()
    {
        // Sorts by emailState ascending so unread (0) mails come first, then by newer emailTime,
        // then by larger emailId. For example, two unread mails with the same time and ids 7 and 9
        // sort as 9, then 7.
        emailData.Sort(delegate(Snake.Email.EmailData c1, Snake.Email.EmailData c2) {
            int result = c1.emailState.CompareTo(c2.emailState);
            if (result != 0)
                return result;
            result = c2.emailTime.CompareTo(c1.emailTime);
            if (result != 0)
                return result;
            result = c2.emailId.CompareTo(c1.emailId);
            return result;
        });
    }

    // 删除本地数据，所有已读邮件
    public void DeleteAllReadedEmail()
    {
        // Keeps only unread mails and swaps in the new list. Code that still holds the old
        // emailData reference keeps seeing the old contents.
        List<Snake.Email.EmailData> temp = new List<Snake.Email.EmailData>();
        for (int i = 0; i < emailData.Count; i++)
        {
            if (emailData[i].emailState == 0)
            {
                temp.Add(emailData[i]);
            }
        }
        emailData = temp;
    }

    public void DeleteOneEmail(uint emailId)
    {
        // Removes the matching mail from the list only; its cached body stays in emailContent.
        for (int i = 0; i < emailData.Count; i++)
        {
            if (emailData[i].emailId == emailId)
            {
                emailData.RemoveAt(i);
            }
        }
    }

    // 删除本地数据，有附件的邮件
    public void DeleteEmailWithAward()
    {
        List<Snake.Email.EmailData> temp = new List<Snake.Email.EmailData>();
        for (int i = 0; i < emailData.Count; i++)
        {
            if (emailData[i].isAttach == 0)
            {
                temp.Add(emailData[i]);
            }
        }
        emailData = temp;
    }

    /// <summary>
    /// 只获取有附件的邮件list
    /// </summary>
    /// <returns></returns>
    public List<Snake.Email.EmailData> GetAllEmailWithAward()
    {
        // Returns a new list, so callers can reorder it without changing emailData. The mail
        // objects themselves are shared.
        List<Snake.Email.EmailData> temp = new List<Snake.Email.EmailData>();
        for (int i = 0; i < emailData.Count; i++)
        {
            if (emailData[i].isAttach == 1)
            {
                temp.Add(emailData[i]);
            }
        }
        return temp;
    }

    public bool TryGetEmailReadResult(uint emailId, out EmailReadResult_STC stc)
    {
        if (emailContent.TryGetValue(emailId, out stc))
        {
            return true;
        }
        else
        {
            stc = null;
            return false;
        }
    }

    public void OnRequestEmailAttachGet(uint emailId)
    {
        EmailReadResult_STC content =  null;
        // A cached body is replayed through the EmailReadResult event, which reopens the popup
        // with no request. Without a cached body, a read request is sent through EmailService.
        if (TryGetEmailReadResult(emailId, out content))
        {
            EventManager.Instance.TriggerEvent(EventType.EmailReadResult, content);
        }
        else
        {
            EmailService service = NetWorkManager.Instance.GetServiceData<EmailService>(eNetWorkType.EmailService);
            service.OnRequestEmailRead_CTS(emailId); 
        }
    }

    private void OnReceiveEmailOneKeyAttachGet(object mess)
    {
        OneKeyAttachGet_STC receive = (OneKeyAttachGet_STC)mess;
        // Keeps the whole reward list. The call below shows the first item and removes it, and
        // each later close event shows the next one.
        oneKeyAttachList = receive.items;
        EmailCloseGetAwardResultUI(null);
        DeleteEmailWithAward();
        EventManager.Instance.TriggerEvent(EventType.EmailUpdateEmailUI, null);
    }

    private void OnReceiveEmailEmailDeleteReaded(object mess)
    {
        DeleteAllReadedEmail();
        EventManager.Instance.TriggerEvent(EventType.EmailUpdateEmailUI, null);
    }

    public bool IsReaded(uint emailId)
    {
        for (int i = 0; i < emailData.Count; i++)
        {
            if (emailId == emailData[i].emailId)
            {
                return emailData[i].emailState == 1;
            }
        }
        return false;
    }

    private void EmailCloseGetAwardResultUI(object mess)
    {
        if (oneKeyAttachList != null && oneKeyAttachList.Count > 0)
        {
            // With {A, B} queued, the first call shows A and leaves {B}, the next shows B, and the
            // third finds the list empty and resets it to null.
            MyWndManager.Instance.Open<EmailGetAwardResultUI>(MyWndID.EmailGetAwardResultUI, oneKeyAttachList[0].emailItem);
            oneKeyAttachList.RemoveAt(0);
        }
        else 
        {
            oneKeyAttachList = null;
        }
        
    }

    #region 提示圈接口

    /// <summary>
    /// Returns true at the first mail with emailState 0; an empty list gives false.
    /// </summary>
    public bool IsAnyEmailUnread()
    {
        for (int i = 0; i < emailData.Count; i++)
        {
            if (emailData[i].emailState == 0)
            {
                return true;
            }
        }
        
        return false;
    }
    #endregion

    private void LoadingFinish(object mess) 
    {
        // The payload has to be a boxed bool; only true clears the data.
        bool present = (bool)mess;
        if (present)
        {
            ClearEmailData();
        }
    }

    private void  ClearEmailData()
    {
        // The list and the cached bodies are emptied together, and then the mail UI is told to
        // redraw.
        emailData.Clear();
        emailContent.Clear();
        EventManager.Instance.TriggerEvent(EventType.EmailUpdateEmailUI, null);
    }
}
