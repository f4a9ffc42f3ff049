/*
 * Integer codes for an install check: zero means already installed, one means not installed, and
 * two means a lower version is installed.
 */
namespace Msdk
{
	public class TMYYBInstallState
	{
		/// <summary>
		/// 如果腾讯移动分析SDK检查发现安装了应用宝，则返回对应的签名的应用宝版本
		/// </summary>
		public const int LOWWER_VERSION_INSTALLED = 2 ;

		/// <summary>
		/// 如果腾讯移动分析SDK检查发现未安装了应用宝，则返回TMSDK_YYB_UN_INSTALLED
		/// </summary>
		public const int UN_INSTALLED = 1;
		/// <summary>
		/// 如果腾讯移动分析SDK检查发现安装了应用宝，则返回TMSDK_YYB_ALREADY_INSTALLED
		/// </summary>
		public const int ALREADY_INSTALLED = 0;
	}
}
