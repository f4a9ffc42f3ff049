/*
 * Content variants for a social-share message. Each subclass writes its own name into the shared
 * type string, so the kind can be told apart from that field alone.
 */
namespace Msdk
{
	public class WXMessageTypeInfo
	{
		public WXMessageTypeInfo ()
		{
			type = string.Empty;
		}

		public string type{ get; set; }
	}

	public class TypeInfoImage : WXMessageTypeInfo
	{
		public TypeInfoImage ()
		{
			type = "TypeInfoImage";
			// String fields start empty rather than null, while width and height stay zero until
			// set.
			pictureUrl = string.Empty;
		}

		public string pictureUrl{ get; set; }

		public int height{ get; set; }

		public int width{ get; set; }
	}

	public class TypeInfoLink : WXMessageTypeInfo
	{
		public TypeInfoLink ()
		{
			type = "TypeInfoLink";
			pictureUrl = string.Empty;
			targetUrl = string.Empty;
		}

		public string pictureUrl{ get; set; }

		public string targetUrl{ get; set; }
	}

	public class TypeInfoText : WXMessageTypeInfo
	{
		public TypeInfoText ()
		{
			type = "TypeInfoText";
		}
	}
}
