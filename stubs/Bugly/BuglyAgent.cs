/*
 * Stand-in for BuglyAgent of the Bugly crash-reporting SDK (its Unity plug-in): the settings the
 * game makes, and crash reports that are only logged.
 */
using System;
using UnityEngine;

public enum LogSeverity
{
    LogException
}

public static class BuglyAgent
{
    private static bool m_isDebugMode = false;
    private static LogSeverity m_autoReportLogLevel = LogSeverity.LogException;
    private static bool m_isExceptionHandlerEnabled = false;

    public static void ConfigDebugMode(bool enable)
    {
        m_isDebugMode = enable;
    }

    public static void ConfigAutoReportLogLevel(LogSeverity level)
    {
        m_autoReportLogLevel = level;
    }

    /// <summary>
    /// Reports (logs) each exception that nothing catches.
    /// </summary>
    public static void EnableExceptionHandler()
    {
        if (m_isExceptionHandlerEnabled)
        {
            return;
        }
        m_isExceptionHandlerEnabled = true;
        AppDomain.CurrentDomain.UnhandledException += (object sender, UnhandledExceptionEventArgs e) =>
        {
            Debug.LogError("[Bugly " + m_autoReportLogLevel + "] " + e.ExceptionObject);
        };
        if (m_isDebugMode)
        {
            Debug.Log("Bugly exception handler enabled");
        }
    }
}
