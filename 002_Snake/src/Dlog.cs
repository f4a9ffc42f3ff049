/*
 * Holds the string tags used to name analytics events, pages and values, and tracks which page is
 * open. EnterPage closes any open page through ExitPage, then records the new page and its start
 * time in shared static fields; ExitPage reports the seconds spent as a StayTime event. GetHashInt
 * turns the current page plus MF_R_AnotherMsg into an int from MD5, then folds aliases through
 * GetSameRootReason. IsKnownReason, IsInitReason and IsIngoreReason compare such ints against
 * fixed values. All state is static, so every caller shares one current page.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;

public class Dlog
{
    public Dlog()
    {
    }

    #region Event_

    /// <summary>
    /// Unlike the static fields below, these two are compile-time constants and cannot be
    /// reassigned at run time.
    /// </summary>
    public const string E_GameOver = "GameOver";
    public const string E_GameStart = "GameStart";
    public static string E_Click = "Click";
    public static string E_Death = "Death";
    public static string E_StayTime = "StayTime";
    public static string E_ExitGame = "ExitGame";
    public static string E_Achievement = "Achievement";
    public static string E_Buy = "Buy";
    public static string E_LevelUp = "LevelUp";
    public static string E_LoadingOver = "LoadingOver";

    #endregion

    #region Propert

    public static string P_MainMenu = "MainMenu";
    public static string P_InGame = "InGame";
    public static string P_DrawBoxs = "DrawBox";
    public static string P_Summary = "Summary";
    public static string P_SettingPage = "SettingPage";
    public static string P_FriendPage = "FriendPage";
    public static string P_RankPage = "RankPage";
    public static string P_GliderPage = "GliderPage";
    public static string P_RiderPage = "RiderPage";
    public static string P_ShopPage = "ShopPage";
    public static string P_PausePage = "PausePage";
    public static string P_SaveMePage = "SaveMePage";
    public static string P_AchievementPage = "AchievementPage";
    public static string P_Rider = "Rider";
    public static string P_Glider = "Glider";
    public static string P_DailyMissionPage = "DailyMissionPage";
    public const string P_UseBullet="UseBullet";
    public const string P_BuyBullet = "BuyBullet";
    public const string P_HitItemPrefix = "HitItem_";

    public static string P_Time = "Time";
    public static string P_Level = "Level";
    #endregion

    #region Value

    public static string V_Setting = "Setting";
    public static string V_Glider = "Glider";
    public static string V_Rider = "Rider";
    public static string V_Store = "Store";
    public static string V_Attack = "Attack";
    public static string V_Boost = "Boost";
    public static string V_Pause = "Pause";
    public static string V_OnceDrawButton = "OnceDrawButton";
    public static string V_TenDrawButton = "TenDrawButton";
    public static string V_RankButton = "RankButton";
    public static string V_Strengthen = "Strengthen";
    public static string V_Replay = "Replay";
    public static string V_Back = "Back";
    public static string V_Nick = "Nick";
    public static string V_Signin = "Signin";
    public static string V_Gift = "Gift";
    public static string V_NewPlayerReward = "NewPlayerReward";
    public static string V_Achievement = "Achievement";

    /// <summary>
    /// Takes E_GameStart's text when the type is initialized; since that is a const, the value is
    /// fixed.
    /// </summary>
    public static string V_GameStart = E_GameStart;
    public static string V_ActivityButton = "ActivityButton";
    public static string V_PlayCount = "PlayCount";
    public static string V_HotPoint = "HotPoint";
    public static string V_Upsell = "Upsell";

    public static string V_SaveMe = "SaveMe";
    public static string V_SuperRevive = "SuperRevive";
    public static string V_FreeSaveMe = "FreeRevive";
    public static string V_DailyMission = "DailyMission";

    public static string V_ActivityCenter = "ActivityCenter";

    public static string V_ExpInfo = "ExpInfo";
    #endregion


    public static double LoadingTime = 0;

    public static int MF_Type_Coin = 1;
    public static int MF_Type_Crystal = 2;
    /// <summary>
    /// Extra text that GetHashInt appends to, or uses in place of, the page name before hashing.
    /// </summary>
    public static string MF_R_AnotherMsg = string.Empty;
    /// <summary>
    /// When true, GetHashInt prefixes CE_CurPage, so the same message yields different hashes on
    /// different pages.
    /// </summary>
    public static bool MF_R_AddPageMsg = true;
    //已知原因的哈希列表
    public static int MF_R_InitReason1 = -1273949779;
    public static int MF_R_InitReason2 = -645128748;
    /// <summary>
    /// IsKnownReason accepts any int in this array; entries are compared directly with hashes of
    /// the form GetHashInt returns.
    /// </summary>
    public static int[] MF_KnownReasonsMD5 = new int[] { 
        MF_R_InitReason1, MF_R_InitReason2,
        -1366494722,-328896769,69960917,-568721152,1651624232,1895342079,-973814549,
        -1961971529, -226651127, 1669061268, 1737811694, -994874352, 469489681, 968402961, -1667558694,
        -1604841308, -590776635, 1418724262, -671907877, -504772377, 1837839753,
        -1238583937, 1475887782, -1332444987, 328585085, -924028495, -1505514109, -1183042269
    };


    /// <summary>
    /// Each string here is hashed on every IsKnownReason call; empty as declared, so only the int
    /// array matches unless it is filled at run time.
    /// </summary>
    public static string[] MF_KnownReasonsString = new string[] { };
    //需要指向在一起的字符原因
    public static Dictionary<int, int> MF_SameReasons = new Dictionary<int, int>
    {
        { -1618020989,-671907877},
        { 226783020, -328896769 },
        {-1169564768 ,-504772377 }
    };

    /// <summary>
    /// 获取相同的根原因
    /// </summary>
    /// <returns>The same root reason.</returns>
    /// <param name="reason">Reason.</param>
    public static int GetSameRootReason(int reason)
    {
        // Returns the mapped root for a key in MF_SameReasons, else the input unchanged; one step
        // only, e.g. -1618020989 gives -671907877 while 5 gives 5.
        foreach (int key in MF_SameReasons.Keys)
        {
            if (reason == key)
            {
                return MF_SameReasons[key];
            }
        }
        return reason; // 返回自己
    }

    public static bool IsInitReason(int reason)
    {
        // True only for the two init values.
        if (reason == MF_R_InitReason1 || reason == MF_R_InitReason2)
        {
            return true;
        }
        return false;
    }
    public static bool IsIngoreReason(int reason)
    {
        // The single value checked here is also listed in MF_KnownReasonsMD5, so it is known as
        // well as ignored.
        if (reason == -1604841308)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 是否在已知原因中
    /// </summary>
    /// <returns><c>true</c>, if is known reason was ined, <c>false</c> otherwise.</returns>
    /// <param name="reason">Reason.</param>
    public static bool IsKnownReason(int reason)
    {
        // The loops do not stop on a match; the result is true if the reason appears in either
        // list.
        bool isIn = false;

        foreach (string msg in MF_KnownReasonsString)
        {
            // Same derivation as GetHashInt: MD5 of the UTF-8 bytes, first four bytes read as an
            // int in platform byte order.
            MD5 md5Hasher = MD5.Create();
            byte[] data = md5Hasher.ComputeHash(System.Text.Encoding.UTF8.GetBytes(msg));
            int radomCode = BitConverter.ToInt32(data, 0);
            if (radomCode == reason)
            {
                isIn = true;
            }
        }

        foreach (int key in MF_KnownReasonsMD5)
        {
            if (key == reason)
            {
                isIn = true;
            }
        }
        return isIn;
    }

    /// <summary>
    /// 获取信息hash值
    /// </summary>
    /// <returns>The at hash.</returns>
    public static int GetHashInt()
    {
        string str = string.Empty;
        // Example: page "InGame" and message "X" hash the string "InGameX"; after ExitPage the
        // page part is empty.
        if (MF_R_AddPageMsg)
        {
            str = CE_CurPage + MF_R_AnotherMsg;
        }
        else
        {
            str = MF_R_AnotherMsg;
        }

        MD5 md5Hasher = MD5.Create();
        byte[] data = md5Hasher.ComputeHash(System.Text.Encoding.UTF8.GetBytes(str));
        int iRadomCode = BitConverter.ToInt32(data, 0);
        // Aliased hashes collapse onto one root so they compare equal with the known lists.
        iRadomCode = GetSameRootReason(iRadomCode);
        return iRadomCode;
    }

    /// <summary>
    /// Empty means no page is open; EnterPage and ExitPage keep it current.
    /// </summary>
    public static string CE_CurPage = string.Empty;
    public static string CE_PrevPage = string.Empty;
    /// <summary>
    /// Seconds since midnight at the last EnterPage, read by ExitPage to compute stay time.
    /// </summary>
    public static double CE_PrevPageTime = 0.0f;
    /// <summary>
    /// 进入页面的埋点
    /// </summary>
    /// <param name="str">Page.</param>
    public static void EnterPage(string  str)
    {
        // Closing the old page first reports its stay before CE_PrevPageTime is overwritten;
        // re-entering the same page also reports and restarts its timer.
        if (CE_CurPage != string.Empty)
        {
            ExitPage(CE_CurPage);
        }
        CE_CurPage = str;

        MySkyNet.SetGamePageString(str, string.Empty);
        CE_PrevPageTime = DateTime.Now.TimeOfDay.TotalSeconds;
    }

    public static string RF_ExtStr1 = string.Empty;
    /// <summary>
    /// 退出页面埋点
    /// </summary>
    /// <param name="str">Page.</param>
    public static void ExitPage(string str)
    {
        // Nothing open, so no StayTime event is sent.
        if (str == string.Empty)
        {
            return;
        }

        CE_PrevPage = str;
        // Clearing the current page keeps a later EnterPage from reporting this page twice.
        CE_CurPage = string.Empty;

        // Stay is now minus start, truncated to whole seconds and sent as text, e.g. 3725.7 -
        // 3600.0 sends "125".
        MySkyNet.OnDlogCustomEvent(E_StayTime, CE_PrevPage, string.Empty + (int)(DateTime.Now.TimeOfDay.TotalSeconds - CE_PrevPageTime), string.Empty);
    }
}
