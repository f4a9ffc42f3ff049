using Snake.GameData;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ActiveData : GameDataBase
{
    private List<PictureNoticeTemple> temples;
    private bool _imageNotiveDownLoaded;
    public bool imageNoticeDownLoaded
    {
        get { return _imageNotiveDownLoaded; }
        private set { _imageNotiveDownLoaded = value; }
    }
    public bool imageNoticeHasShow;
    private int currentIndex;

    private static readonly string folderPath = Application.persistentDataPath + "/ImageNotice/";
    private static readonly string suffixName = ".png";
    private static readonly string HEADPATH = @"file:///";

    private Dictionary<string, MyWndJumpTemple> myWndJumpConfig;

    public ActiveData()
    {
        temples = new List<PictureNoticeTemple>();
        var temple = new Dictionary<string, MyWndJumpTemple>();
        temple.Add("7", new MyWndJumpTemple((int)MyWndID.FriendUI, null));
        temple.Add("8", new MyWndJumpTemple(-1, 0));
        temple.Add("9", new MyWndJumpTemple(-1, 1));
        temple.Add("10", new MyWndJumpTemple(-1, 2));

        myWndJumpConfig = temple;
    }

    public bool GetWndJumpTemple(string key, out MyWndJumpTemple temple)
    {
        var result = myWndJumpConfig.TryGetValue(key, out temple);
        return result;
    }

    public override void Init()
    {

    }

    public override void RegisterEvents()
    {
        EventManager.Instance.RegisteEvent(EventType.RedeemCodeUse, OnReceiveRedeemCodeUse);
        EventManager.Instance.RegisteEvent(EventType.ReceivePictureNotices, OnReceivePictureNotices);
        EventManager.Instance.RegisteEvent(EventType.CloseImageNoticeUI, CloseImageNoticeUI);
    }

    public override void RemoveEvents()
    {
        EventManager.Instance.RemoveEventHandel(EventType.RedeemCodeUse, OnReceiveRedeemCodeUse);
        EventManager.Instance.RemoveEventHandel(EventType.ReceivePictureNotices, OnReceivePictureNotices);
        EventManager.Instance.RemoveEventHandel(EventType.CloseImageNoticeUI, CloseImageNoticeUI);
    }

    private void OnReceiveRedeemCodeUse(object mess)
    {
        var receive = mess as RedeemCodeUse_STC;
        var text = LanguageTextManager.GetString("IDS_REDEEM_RESULT" + receive.ret.ToString());
        var ui = MyWndManager.Instance.Get<TipsUI>(MyWndID.TipsUI);
        ui.ShowText(text);

#if UNITY_ANDROID || UNITY_IPHONE || UNITY_IOS
        // 兑换失败，埋点上报
        if (receive.ret != 0)
        {
            MySkyNet.OnDlogCustomEvent("redeemcode-redeem-fail", string.Empty, string.Empty, string.Empty);
        }
#endif
    }

    // 获取公告消息
    private void OnReceivePictureNotices(object mess)
    {
        var receive = mess as PictureNotices_SHTC;
        currentIndex = 0;
        imageNoticeDownLoaded = false;
        temples.Clear();
        for (int i = 0; i < receive.items.Count; i++)
        {
            var temple = new PictureNoticeTemple();
            temple.item = receive.items[i];
            temple.item.gotoPage = receive.items[i].gotoPage;
            temple.fileName = temple.item.id.ToString() + suffixName;
            temple.localPath = folderPath + temple.fileName;
            temples.Add(temple);
        }
        temples.Sort(Compare);
        LoadAllTexture();
    }

    /// <summary>
    /// 优先级从小到大
    /// </summary>
    private int Compare(PictureNoticeTemple p1, PictureNoticeTemple p2)
    {
        return p1.item.id.CompareTo(p2.item.id);
    }

    public bool TryOpenImageNoticeUI()
    {
        return HasNextTemple() && this.imageNoticeDownLoaded;
    }

    public PictureNoticeTemple TryGetOneImageNoticeTemple()
    {
        if (currentIndex < temples.Count)
        {
            return temples[currentIndex];
        }
        return null;
    }

    public bool HasNextTemple()
    {
        return currentIndex < temples.Count;
    }

    public void MoveNextTemple()
    {
        currentIndex++;
    }

    public void LoadAllTexture()
    {
        for (int i = 0; i < temples.Count; i++)
        {
            LoadOneTexture(temples[i]);
        }
    }

    public void LoadAllTextureFinish()
    {
        imageNoticeDownLoaded = true;
        EventManager.Instance.TriggerEvent(EventType.RefreshImageNoticeUI, null);
    }

    public void LoadOneTexture(PictureNoticeTemple temple)
    {
        var file = temple.item.id.ToString() + suffixName;
        var fullPath = HEADPATH + temple.localPath;
        if (TraceUtil.IsExistsFile(folderPath, file))
        {
            DynamicIconMgr.Instance.DownImage(fullPath, LoadNoticeTextureFinish);
        }
        else
        {
            DynamicIconMgr.Instance.DownImage(temple.item.imgUrl, LoadNoticeTextureFinish);
        }
    }

    public void LoadNoticeTextureFinish(UnityEngine.Object obj)
    {
        var url = DynamicIconMgr.Instance.GetDownUrl(obj);
        var finish = true;
        for (int i = 0; i < temples.Count; i++)
        {
            var temple = temples[i];
            if (url == temple.item.imgUrl || url.Contains(temple.localPath))
            {
                temple.texture = (Texture2D)obj;
                if (!TraceUtil.IsExistsFile(folderPath, temple.fileName) && temple.texture != null)
                {
                    TraceUtil.SaveLocalFile(folderPath, temple.fileName, temple.texture.EncodeToPNG());
                }
            }

            if (temple.texture == null)
            {
                finish = false;
            }
        }

        if (finish)
        {
            LoadAllTextureFinish();
        }
    }

    private void CloseImageNoticeUI(object mess)
    {
        RemoveImage();
        DeleteLocalFile();
        temples.Clear();
    }

    private void RemoveImage()
    {
        for (int i = 0; i < temples.Count; i++)
        {
            DynamicIconMgr.Instance.RemoveImage(temples[i].texture);
        }
    }
    
    private void DeleteLocalFile()
    {
        string[] files = Directory.GetFiles(folderPath, "*.png");
        for (int i = 0; i < files.Length; i++)
        {
            bool isExist = false;
            for (int j = 0; j < temples.Count; j++)
            {
                if (temples[j].localPath == files[i])
                {
                    isExist = true;
                }
            }
            if (!isExist)
            {
                File.Delete(files[i]);
            }
        }
    }

    public class PictureNoticeTemple
    {
        public PictureNoticeItem item;
        public Texture2D texture;
        public string localPath;
        public string fileName;
    }
}
