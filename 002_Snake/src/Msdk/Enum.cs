/*
 * Defines Msdk enumerations for platforms, share scenes, QQ versions, API names, ID types, ad
 * types, log levels and screen direction; most count up from zero in declaration order.
 */
using UnityEngine;

namespace Msdk
{
    public enum ePlatform
    {
        ePlatform_None,
        ePlatform_Weixin,
        ePlatform_QQ,
        ePlatform_WTLogin,
        ePlatform_QQHall,
        /// <summary>
        /// The explicit 5 equals the value it would get anyway, and ePlatform_PengyouQuan follows
        /// as 6.
        /// </summary>
        ePlatform_Guest = 5,
        ePlatform_PengyouQuan
    }

    public enum eWechatScene
    {
        WechatScene_Session,
        WechatScene_Timeline
    }

    public enum eQQScene
    {
        QQScene_None,
        QQScene_QZone,
        QQScene_Session
    }

    public enum QQVersion
    {
        /// <summary>
        /// kQQUninstall is 0, and each later member's value rises with the version in its name.
        /// </summary>
        kQQUninstall,
        kQQVersion3_0,
        kQQVersion4_0,
        kQQVersion4_2_1,
        kQQVersion4_5,
        kQQVersion4_6,
        kQQVersion4_7
    }

    public enum eApiName
    {
        eApiName_WGSendToQQWithPhoto,
        eApiName_WGJoinQQGroup,
        eApiName_WGAddGameFriendToQQ,
        eApiName_WGBindQQGroup
    }

    public enum eIDType
    {
        eIDType_IDCards,
        eIDType_HKMacaoPass,
        eIDType_HKMacaoTaiwanID,
        eIDType_Passport,
        eIDType_PoliceCertificate
    }

    public enum eADType
    {
        /// <summary>
        /// No member is zero, so default(eADType) names no member; Type_Stop is 2.
        /// </summary>
        Type_Pause = 1,
        Type_Stop
    }

    public enum eBuglyLogLevel
    {
        eBuglyLogLevel_S,
        eBuglyLogLevel_E,
        eBuglyLogLevel_W,
        eBuglyLogLevel_I,
        eBuglyLogLevel_D,
        eBuglyLogLevel_V
    }

    public enum eMSDK_SCREENDIR
    {
        eMSDK_SCREENDIR_SENSOR,
        eMSDK_SCREENDIR_PORTRAIT,
        eMSDK_SCREENDIR_LANDSCAPE
    }
}
