/*
 * Integer codes for the kind of content a notice holds: text, an image or a web page.
 */
namespace Msdk
{
	public class eMSG_CONTENTTYPE
	{
		public const int eMSG_CONTENTTYPE_TEXT = 0;       // 文本
		public const int eMSG_CONTENTTYPE_IMAGE = 1;      // 图片
		public const int eMSG_CONTENTTYPE_WEB = 2;        // 打开web
	}
}
