/*
 * Runs the kit's startup steps in order: it logs the version to the Android logger and the crash
 * log, registers for asynchronous callbacks, queries permissions, then sets up crash reporting.
 */
using System;
using System.Timers;
using UnityEngine;
using Msdk;

namespace Msdk
{
	public class WGPlatformUnity
	{
		public void Init()
		{
			string  logMsg = "MSDK Unity Version : ";
			logMsg = logMsg + WGPlatform.Version;
			MsdkUtil.Log(logMsg);
			WGPlatform.Instance.WGBuglyLog(eBuglyLogLevel.eBuglyLogLevel_D, logMsg);

			//向messagecenter 注册， 主要用于java 异步回调
			MessageCenter.Instance.Init();
			//每次启动游戏都需要调用权限查询是否曾经拒绝授权
			WGPlatform.Instance.WGSetPermission(0xFFFFFF);
            //bugly
            BuglyAgent.ConfigDebugMode(false);
            // Only exception-level logs are reported automatically.
            BuglyAgent.ConfigAutoReportLogLevel(LogSeverity.LogException);
            BuglyAgent.EnableExceptionHandler();
		}

    }
}
