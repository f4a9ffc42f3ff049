/*
 * Integer codes for how a notice is shown; the last one combines the first two.
 */
namespace Msdk
{
	public class eMSG_NOTICETYPE
	{
		public const int eMSG_NOTICETYPE_ALERT = 0;        // 弹出式
		public const int eMSG_NOTICETYPE_SCROLL = 1;       // 滚动
		public const int eMSG_NOTICETYPE_ALL = 2;          // 弹出式+滚动
	}
}
