/*
 * Sends debug log lines to a Java logger class under one fixed tag, and sends any failure to the
 * Unity console instead.
 */
using System;
using System.Resources;
using UnityEngine;


namespace Msdk
{
	class MsdkUtil
	{
		public MsdkUtil()
		{
		}

		public static readonly string UnityTag = "MSDK Unity";
		public static AndroidJavaClass androidLog = new AndroidJavaClass("com.tencent.msdk.tools.Logger");

		public static void Log(String msg)
		{
			try
			{
				if (androidLog != null)
				{
					androidLog.CallStatic("d", UnityTag, msg);
				}
				else
				{
					Debug.LogError("Android Logger is null!");
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e.Message);
			}
		}
    }
}
