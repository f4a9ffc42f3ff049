/*
 * Declares delegate types that fix the signatures of SDK callbacks, with no logic or state. Most
 * return void and receive a result object or progress, state and error values.
 * CrashReportDataDelegate and CrashReportMessageDelegate take no arguments and return bytes or a
 * string, so a handler supplies data instead of receiving it.
 */
namespace Msdk
{
    public delegate void ADBackPressedDelegate(ADRet ret);
    public delegate void AddWXCardDelegate(CardRet ret);
    public delegate void BindGroupDelegate(GroupRet ret);
    public delegate void CheckUpdateDelegate(long newApkSize, string newFeature, long patchSize, int status, string updateDownloadUrl, int updateMethod);
    public delegate byte[] CrashReportDataDelegate();
    public delegate string CrashReportMessageDelegate();
    public delegate void CreateWXGroupDelegate(GroupRet ret);
    public delegate void DownloadAppProgressDelegate(long receiveDataLen, long totalDataLen);
    public delegate void DownloadAppStateDelegate(int state, int errorCode, string errorMsg);
    public delegate void DownloadYYBProgressDelegate(string url, long receiveDataLen, long totalDataLen);
    public delegate void DownloadYYBStateDelegate(string url, int state, int errorCode, string errorMsg);
    public delegate void FeedbackDelegate(int flag, string desc);
}
