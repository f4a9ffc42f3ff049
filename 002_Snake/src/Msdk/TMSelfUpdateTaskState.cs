/*
 * Integer codes for the state of a self-update download: success, in progress or failure.
 */
namespace Msdk
{
	public class TMSelfUpdateTaskState
	{
		public const int SelfUpdateSDKTaskState_SUCCESS = 0;   // 0，下载成功

		public const int SelfUpdateSDKTaskState_DOWNLOADING = 1;  // 1，正在下载中

		public const int SelfUpdateSDKTaskState_FAILURE = 2;       // 2, 下载失败
	}
}
