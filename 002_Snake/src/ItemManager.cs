/*
 * Keeps the item catalog grouped by service type and drives the buy, use and fragment-exchange
 * flows behind shop popups. Init must run after Awake has set the singleton and after config and
 * player data exist. It loads six config tables into m_itemDict and indexes fragment-event items
 * by the fragmentID they grant. TryBuyItem and ReedemFragment store the chosen item in
 * currentBuyItemID and currentBuyItemType and open a confirm popup; the popup callback later reads
 * those fields to send the request through GameDaraService. A separate list of time-limited item
 * ids is filled from activity data by GetTimeLimitConfig.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    /// <summary>
    /// Holds whichever instance ran Awake last; it is null before any has.
    /// </summary>
    private static ItemManager m_instance;
    public static ItemManager Instance
    {
        get { return m_instance; }
    }

    private void Awake()
    {
        m_instance = this;
    }

    private PlayerData m_playerData;
    /// <summary>
    /// The outer key is the service type and the inner key is the item id. Init fills it with Add,
    /// so calling Init a second time throws on the first repeated type.
    /// </summary>
    private Dictionary<eSeviceItemType, Dictionary<int, CharacterItemEntry>> m_itemDict = new Dictionary<eSeviceItemType, Dictionary<int, CharacterItemEntry>>();//可以购买

    /// <summary>
    /// Holds item ids parsed from activity data; IsTimeLimitItem checks membership with a linear
    /// List.Contains.
    /// </summary>
    private List<int> timeLimitItem = new List<int>();
    /// <summary>
    /// 用于记录兑换换取的碎片数量
    /// </summary>
    private Dictionary<int, CharacterItemEntry> m_FragmentItemDict = new Dictionary<int, CharacterItemEntry>();
    public void Init()
    {
        m_playerData = GameDataMgr.Instance.GetGameData<PlayerData>(eGameDataType.player);
        //把不同类型的道具放入各自的容器中。做不同的处理
        m_itemDict.Add(eSeviceItemType.body, ConfigContainer.Instance.GetScriptableObject<CharacterItemDataBase>(eConfigType.characterBody).Get());
        m_itemDict.Add(eSeviceItemType.foot, ConfigContainer.Instance.GetScriptableObject<CharacterItemDataBase>(eConfigType.characterFoot).Get());
        m_itemDict.Add(eSeviceItemType.head, ConfigContainer.Instance.GetScriptableObject<CharacterItemDataBase>(eConfigType.characterHead).Get());
        m_itemDict.Add(eSeviceItemType.light, ConfigContainer.Instance.GetScriptableObject<CharacterItemDataBase>(eConfigType.characterLight).Get());
        m_itemDict.Add(eSeviceItemType.currency, ConfigContainer.Instance.GetScriptableObject<CharacterItemDataBase>(eConfigType.currency).Get());
        m_itemDict.Add(eSeviceItemType.fragment, ConfigContainer.Instance.GetScriptableObject<CharacterItemDataBase>(eConfigType.fragment).Get());
        InitFragmentItemDict();
    }

    /// <summary>
    /// Walks every item of every loaded type and registers only those whose eventType is fragment.
    /// </summary>
    private void InitFragmentItemDict()
    {
        foreach (KeyValuePair<eSeviceItemType, Dictionary<int, CharacterItemEntry>> currenttypepair in m_itemDict)
        {
            foreach (KeyValuePair<int, CharacterItemEntry> kp in currenttypepair.Value)
            {
                if (kp.Value.eventType == eItemEnevtType.fragment)
                {
                    SetFragmentItem(kp.Value);
                }                
            }
        }
    }
    /// <summary>
    /// 获取兑换换取的碎片MIAO数
    /// </summary>
    /// <param name="fragmentID"></param>
    /// <returns></returns>
    public CharacterItemEntry GetFragmentItem(int fragmentID)
    {
       // An unknown id gets a null placeholder stored under it, so this call does not throw and a
       // later SetFragmentItem can overwrite the slot.
       if (!m_FragmentItemDict.ContainsKey(fragmentID))
       {
           m_FragmentItemDict.Add(fragmentID, null);
       }
       return m_FragmentItemDict[fragmentID];
    }
    /// <summary>
    /// GetFragmentItem first makes sure the key exists, then the entry is written over it. If two
    /// entries share a fragmentID, the one seen later in iteration replaces the earlier.
    /// </summary>
    private void SetFragmentItem(CharacterItemEntry itemEntry)
    {
        GetFragmentItem(itemEntry.fragmentID);
        m_FragmentItemDict[itemEntry.fragmentID] =  itemEntry;
    }

    /// <summary>
    /// Returns the live dictionary itself, so callers see, and can change, the same data
    /// ItemManager reads.
    /// </summary>
    public Dictionary<eSeviceItemType, Dictionary<int, CharacterItemEntry>> GetItemConfig()
    {
        return m_itemDict;
    }

    //判断药水是否满足弹出提示款条件
    public bool TryBuyItem(int itemId, eSeviceItemType itemType) //buy 物品后需要在请求查询
    {
        // The item is stored as pending before anything else, because OnBuyPopupClick reads these
        // fields when the user confirms. With enough currency of the item's price type, it logs a
        // click event, opens the buy confirmation and returns true. Otherwise it opens the
        // not-enough-currency popup and returns false. Example: with price 50 and currency 50, the
        // buy path is taken, since the check is >=.
        currentBuyItemID = itemId;
        currentBuyItemType = itemType;

        var eEntry = GetItemEntry(itemId, itemType);
        var priceText = GetPriceTypeText(eEntry);
        string itemName = LanguageTextManager.GetString(eEntry.nameKey);
        int currency = m_playerData.GetCurrency(eEntry.priceType);
        if (currency >= eEntry.price)
        {
            //go 购买弹窗确认
            MySkyNet.OnDlogCustomEvent("everydress-buy-click", itemId.ToString(), string.Empty, string.Empty);
            ShowBuyPopup(eEntry);
            return true;
        }
        ShowNoEnoughCoinPopup(eEntry);

        return false;
    }

    //buy物品请求
    public void BuyItem(int itemId, eSeviceItemType itemType)
    {
        // Only sends the request with the type cast to int; nothing in this method changes local
        // item or currency data.
        GameDaraService gameDataService = NetWorkManager.Instance.GetServiceData<GameDaraService>(eNetWorkType.gameDataService);
        gameDataService.OnRequestBuyItem(itemId, (int)itemType);
    }

    //use物品请求
    public void UseItem(int itemId, eSeviceItemType itemType)
    {
        // Like BuyItem, this forwards the id and the int-cast type to the service and returns at
        // once.
        GameDaraService gameDataService = NetWorkManager.Instance.GetServiceData<GameDaraService>(eNetWorkType.gameDataService);
        gameDataService.OnRequestUseItem(itemId, (int)itemType);
    }

    /// <summary>
    /// Fills the localized buy template with price, currency name and item name in that order. It
    /// then routes the confirm result to OnBuyPopupClick.
    /// </summary>
    void ShowBuyPopup(CharacterItemEntry entry)
    {
        var priceText = GetPriceTypeText(entry);
        string itemName = LanguageTextManager.GetString(entry.nameKey);
        string temp = LanguageTextManager.GetString("IDS_POPUP_BUYTEXT");
        string text = string.Format(temp, entry.price, priceText, itemName);//"{0}#即可购买#{1}"
        string title = LanguageTextManager.GetString("IDS_POPUP_BUYTITLE");
        string okBtnlabel = LanguageTextManager.GetString("IDS_LOGINTIPS_CONFIRM");
        string cannelBtnlabel = LanguageTextManager.GetString("IDS_REPLAYKIT_CANCEL");
        var popup = MyWndManager.Instance.Open<ComonTipUI>(MyWndID.commonTip, new object[] { text, okBtnlabel, cannelBtnlabel, title });
        popup.mEndCallBack = OnBuyPopupClick;
    }

    void ShowNoEnoughCoinPopup(CharacterItemEntry entry)
    {
        var priceText = GetPriceTypeText(entry);
        string temp1 = LanguageTextManager.GetString("IDS_POPUP_LACKMONEYTITLE");
        var text = string.Format(temp1, priceText);
        string text1;
        string okBtn = LanguageTextManager.GetString("IDS_LOGINTIPS_CONFIRM");
        string cannelBtn = LanguageTextManager.GetString("IDS_REPLAYKIT_CANCEL");

        MiroToActivityData mirotoActivityData = GameDataMgr.Instance.GetGameData<MiroToActivityData>(eGameDataType.mirotoActivity);
        // When activity 10015 is available, the popup offers sharing and sends the answer to
        // OnSharePopupClick. Otherwise a one-button tip shows the entry's own moneyText.
        bool isShare = mirotoActivityData.isActivityAvaible(10015.ToString());
        if (isShare)
        {
            text1 = LanguageTextManager.GetString("IDS_REVIEW_LACKCOIN");//"去分享得到更多#名片背景#次数！"          
            // In this branch the not-enough-currency text goes in the title slot and the share
            // prompt is the body.
            var popup = MyWndManager.Instance.Open<ComonTipUI>(MyWndID.commonTip, new object[] { text1, okBtn, cannelBtn, text });
            popup.mEndCallBack = OnSharePopupClick;
            MySkyNet.OnDlogCustomEvent("coindress-show", entry.id.ToString(), string.Empty, string.Empty);
        }
        else
        {
            text1 = LanguageTextManager.GetString(entry.moneyText);//”#名片背景#次数已经用完，请您邀请好友登录#后才能#再次免费领取优惠#名片背景#次数，送完为止，请下次早点来领取哦！”  
            var popup = MyWndManager.Instance.Open<ComonOneTipUI>(MyWndID.commonOneTip, new object[] { text1, okBtn, text });
        }
    }
    
    /// <summary>
    /// Shows an info popup built from the entry's moneyText. It neither buys anything nor touches
    /// the pending purchase fields.
    /// </summary>
    public void BuyActiveItem(int itemId, eSeviceItemType itemType)
    {
        var eEntry = GetItemEntry(itemId, itemType);

        string title = LanguageTextManager.GetString("IDS_POPUP_EVENTTITLE");
        string name = LanguageTextManager.GetString(eEntry.moneyText);
        string okBtn = LanguageTextManager.GetString("IDS_LOGINTIPS_CONFIRM");
        MyWndManager.Instance.Open(MyWndID.commonOneTip, new object[]{name, okBtn, title});
    }
    /// <summary>
    /// Confirming buys whatever item is currently pending; cancelling closes the commonTip window.
    /// </summary>
    private void OnBuyPopupClick(bool isBuy)
    {
        if (isBuy)
        {
            BuyItem(currentBuyItemID, currentBuyItemType);
        }
        else
        {
            MyWndManager.Instance.Close(MyWndID.commonTip);
        }
    }

    /// <summary>
    /// Confirming logs a share click and opens the share window. It hooks BackToItemUI to that
    /// window's close, so the player returns to the item screen.
    /// </summary>
    public void OnSharePopupClick(bool isBuy)
    {
        if (isBuy)
        {
            MySkyNet.OnDlogCustomEvent("coindress-shareclick", currentBuyItemID.ToString(), string.Empty, string.Empty);

            ShareAwardUI shareAward = MyWndManager.Instance.Open<ShareAwardUI>(MyWndID.ShareAwardUI, new object[0]);
            shareAward.OnCloseAction += BackToItemUI;
        }
        else
        {
            MyWndManager.Instance.Close(MyWndID.commonTip);
        }
    }
    /// <summary>
    /// Unhooks itself first so handlers do not pile up over repeated shares. It then reopens
    /// ItemBaseUI without reset and with a null jump target.
    /// </summary>
    private void BackToItemUI()
    {
        ShareAwardUI shareAward = MyWndManager.Instance.Get<ShareAwardUI>(MyWndID.ShareAwardUI);
        shareAward.OnCloseAction -= BackToItemUI;
        ItemBaseUI itembase = MyWndManager.Instance.Open<ItemBaseUI>(MyWndID.ItemBaseUI,new object[]{false});
        itembase.SetIsReset(false);
        itembase.JumpTab((MyWndJumpTemple)null);
    }

    /// <summary>
    /// A price type other than diamond or coin falls back to a diagnostic string instead of a
    /// localized name, so the popup still shows some text.
    /// </summary>
    private string GetPriceTypeText(CharacterItemEntry entry)
    {
        switch (entry.priceType)
        {
            case ePriceType.diamond:
                return LanguageTextManager.GetString("IDS_CURRENCY_GEM");
            case ePriceType.coin:
                return LanguageTextManager.GetString("IDS_CURRENCY_COIN");
        }
        return "ItemManager noKown priceType: " + entry.priceType;
    }

    /// <summary>
    /// Searches the types in dictionary order and returns the first match, so an id present under
    /// two types resolves to whichever comes first. It logs an error and yields null when no type
    /// has the id.
    /// </summary>
    public bool TryGetItemEntry(int itemId, out CharacterItemEntry entry)
    {
        foreach (KeyValuePair<eSeviceItemType, Dictionary<int, CharacterItemEntry>> firstpair in m_itemDict)
        {
            if(firstpair.Value.TryGetValue(itemId, out entry))
            {
                return true;
            }
        }// 查询ID值时判空
        TraceUtil.LogError(SystemModel.UI, "ItemManager: noKnow itemID!!!itemID = " + itemId);
        entry = null;
        return false;
    }
    /// <summary>
    /// Maps coin to item 19002 and diamond to item 19001. Any other price type logs an error and
    /// returns false with a null entry.
    /// </summary>
    public bool TryCurrencyItemEntry(ePriceType priceType, out CharacterItemEntry entry)
    {
        switch (priceType)
        {
            case ePriceType.coin:
                return TryGetItemEntry(19002, out entry);
            case ePriceType.diamond:
                return TryGetItemEntry(19001, out entry);
            default:
                {
                    TraceUtil.LogError(SystemModel.Item,"ItemManager.TryCurrencyItemEntry error:noKnow eCurrencyConfigType = " + priceType.ToString());
                }break;
        }
        entry = null;
        return false;
    }
    /// <summary>
    /// Returns enumEnd as the not-found value; passing that on to GetItemEntry would fail, because
    /// no table is stored under it.
    /// </summary>
    public eSeviceItemType GetItemType(int itemId)
    {
        foreach(KeyValuePair<eSeviceItemType, Dictionary<int, CharacterItemEntry>> firstpair in m_itemDict)
        {
            if(firstpair.Value.ContainsKey(itemId))
            {
                return firstpair.Key;
            }
        }
        return eSeviceItemType.enumEnd;
    }



    /// <summary>
    /// Throws KeyNotFoundException if itemType was never loaded, for example enumEnd. An unknown id
    /// within a loaded type returns null instead.
    /// </summary>
    public CharacterItemEntry GetItemEntry(int itemId, eSeviceItemType itemType)
    {
        CharacterItemEntry entry;
        m_itemDict[itemType].TryGetValue(itemId, out entry);
        return entry;
    }
    public float GetItemPrice(int itemId, eSeviceItemType itemType)
    {
        var eEntry = GetItemEntry(itemId, itemType);
        return eEntry.price;
    }

    /// <summary>
    /// Reads the extra field of activity 10012, splits it on '+' and keeps each part that parses as
    /// an int. Example: "301+abc+302" yields [301, 302]. The list is cleared only when the activity
    /// exists, so a missing activity leaves the previous ids in place.
    /// </summary>
    public void GetTimeLimitConfig()
    {// 读配置重复调用
        MiroToActivityData mirotoActivityData = GameDataMgr.Instance.GetGameData<MiroToActivityData>(eGameDataType.mirotoActivity);
        MiroToActivity tempData;
        bool isHave = mirotoActivityData.TryGetActivityData(10012.ToString(), out tempData);
        if (isHave)
        {
            timeLimitItem.Clear();
            string[] temp = tempData.event_ext.Split('+');
            for (int i = 0; i < temp.Length; i++)
            {
                int eventId;
                if (int.TryParse(temp[i],out eventId))
                {
                    timeLimitItem.Add(eventId);
                }
            }
        }
    }

    public bool IsTimeLimitItem(int itemId)
    {
        return timeLimitItem.Contains(itemId);
    }
    //兑换碎片 兑换埋个点
    private int currentBuyItemID;
    /// <summary>
    /// The pending item is shared by the buy and fragment popups. Both flows overwrite these
    /// fields, so whichever popup opened last owns them.
    /// </summary>
    private eSeviceItemType currentBuyItemType;
    /// <summary>
    /// Records the pending item, looks up the entry at its fragmentID and the currency entry for
    /// its priceType, and fills the compose text with price, currency name and that entry's name.
    /// The confirm result goes to ReedemFragmentWithCurrency.
    /// </summary>
    public void ReedemFragment(int itemId, eSeviceItemType itemType)
    {//打开 是否兑换界面 text

        currentBuyItemID = itemId;
        currentBuyItemType = itemType;

        CharacterItemEntry entry; //onSubmit 判空
        TryGetItemEntry(currentBuyItemID, out entry);
        CharacterItemEntry nomerlItemEntry;
        TryGetItemEntry(entry.fragmentID, out nomerlItemEntry);
        CharacterItemEntry currencyItemEntry;
        TryCurrencyItemEntry(entry.priceType, out currencyItemEntry);
        string nomerlItemName = LanguageTextManager.GetString(nomerlItemEntry.nameKey);
        string currencyItemName = LanguageTextManager.GetString(currencyItemEntry.nameKey);
        string title = LanguageTextManager.GetString("IDS_FRAGMENT_TITLE_NOT_ENOUGH_GOLD");
        string temp = LanguageTextManager.GetString("IDS_FRAGMENT_DES_COMPOSE");
        string text = string.Format(temp, entry.price.ToString(), currencyItemName, nomerlItemName);//"兑换此特殊效果需要消耗{0}【{1}】，是否确认兑换。已获得{2}【{1}】"
        string okBtnlabel = LanguageTextManager.GetString("IDS_FRAGMENT_SUBMIT");
        string cannelBtnlabel = LanguageTextManager.GetString("IDS_FRAGMENT_CANCEL");
        var popup = MyWndManager.Instance.Open<ComonTipUI>(MyWndID.commonTip, new object[] { text, okBtnlabel, cannelBtnlabel, title });
        popup.mEndCallBack = ReedemFragmentWithCurrency;

    }
    /// <summary>
    /// On confirm, it re-reads the pending item and checks currency again at that moment, since the
    /// amount can change while the popup is open. Enough currency sends the exchange request; too
    /// little shows a one-button notice. Cancel does nothing here.
    /// </summary>
    public void ReedemFragmentWithCurrency(bool isBuy)
    {
        if (isBuy)
        {
            CharacterItemEntry entry; //onSubmit 判空
            TryGetItemEntry(currentBuyItemID, out entry);
            if (entry == null)
            {
                TraceUtil.LogError(SystemModel.UI, "Fragment noKnow itemID!!!itemID = " + currentBuyItemID);
                return;
            }
            if (m_playerData.GetCurrency(entry.priceType) >= entry.price)
            {
                GameDaraService gameDataService = NetWorkManager.Instance.GetServiceData<GameDaraService>(eNetWorkType.gameDataService);
                gameDataService.OnRequestExchangeFrangment(currentBuyItemID,(int)currentBuyItemType);
            }
            else
            {
                string title = LanguageTextManager.GetString("IDS_FRAGMENT_TITLE_NOT_ENOUGH_GOLD");
                string text = LanguageTextManager.GetString("IDS_FRAGMENT_DES_NOT_ENOUGH_GOLD");//金币不足
                string okBtn = LanguageTextManager.GetString("IDS_FRAGMENT_SUBMIT");

                var popup1 = MyWndManager.Instance.Open<ComonOneTipUI>(MyWndID.commonOneTip, new object[] { text, okBtn, title });
            }
        }
    }

    //为解锁该装扮，您需要拥有#20个特殊效果碎片#。可参与#智选比对答题#活动和#万人团#免费获取碎片，该装扮也会在兑换库可以兑换到！”
    public void ShowFragment(int itemId, eSeviceItemType itemType)
    {
        // Shows a fixed localized not-enough-fragments notice whose text does not depend on the
        // item passed in.
        string title = LanguageTextManager.GetString("IDS_FRAGMENT_TITLE_NOT_ENOUGH_FRAG");
        string temp = LanguageTextManager.GetString("IDS_FRAGMENT_DES_NOT_ENOUGH_FRAG");
        string okBtn = LanguageTextManager.GetString("IDS_FRAGMENT_SUBMIT");
        
        var popup = MyWndManager.Instance.Open<ComonOneTipUI>(MyWndID.commonOneTip, new object[] { temp, okBtn, title });
    }
}
