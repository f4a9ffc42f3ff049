/*
 * Stand-in for enums of the Tencent MSDK platform SDK (its Unity plug-in) that the plug-in files
 * in 002_Snake/src/Msdk and the game use.
 */
namespace Msdk
{
    /// <summary>
    /// The flag of a callback result.
    /// </summary>
    public enum eFlag
    {
        eFlag_Succ = 0,
        /// <summary>
        /// No login record to sign in with, or no player signed in for the query.
        /// </summary>
        eFlag_Error = -1
    }

    public enum eTokenType
    {
        eToken_QQ_Access = 1,
        eToken_WX_Access,
        eToken_Guest_Access
    }

    /// <summary>
    /// Why a real-name check failed (RealNameAuthRet.errorCode).
    /// </summary>
    public enum eEXCEPTION
    {
        eExceptionIDInvalidity,
        eExceptionIDIdentityExpire,
        eExceptionIDinfoIncomplete
    }

    public enum eUpdateStatus
    {
        eUpdateStatusSuccess
    }

    public enum eUpdateMethod
    {
        eUpdateMethodNone,
        eUpdateMethodFullDownload,
        eUpdateMethodPatchDownload
    }
}
