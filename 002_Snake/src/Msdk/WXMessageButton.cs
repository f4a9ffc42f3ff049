/*
 * Button variants for a share message, built the same way as the content types: each subclass
 * writes its class name into the inherited type string.
 */
namespace Msdk
{
	public class WXMessageButton
	{
		public WXMessageButton ()
		{
			type = string.Empty;
		}

		public string type{ get; set; }
	}

	public class ButtonApp : WXMessageButton
	{
		public ButtonApp ()
		{
			type = "ButtonApp";
			// Text fields start empty, not null.
			name = string.Empty;
			messageExt = string.Empty;
		}

		public string name{ get; set; }

		public string messageExt{ get; set; }
	}

	public class ButtonWebview : WXMessageButton
	{
		public ButtonWebview ()
		{
			type = "ButtonWebview";
			name = string.Empty;
			webViewUrl = string.Empty;
		}

		public string name{ get; set; }

		public string webViewUrl{ get; set; }
	}
}
