/*
 * Static gate over screen recording and live broadcast calls that lets work through only on the
 * iPhone player. As written, every query returns false on any platform, and every action returns
 * after its checks without doing anything further. Callers therefore see recording and
 * broadcasting as unsupported and inactive.
 */
using UnityEngine;
public class ReplayKitManager {

    /// <summary>
    /// True only when running as the iOS player; every other method in this class checks it first.
    /// </summary>
    public static bool IsEnabled()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            return true;
        return false;
    }

    public static bool isSupportReplay()
    {
        if (!IsEnabled())
            return false;
        return false;
    }

    public static void startRecording()
    {
        if (!IsEnabled())
            return;
    }

    public static void stopRecording(bool showContent)
    {
        if (!IsEnabled())
            return;
    }

    public static void discardRecording()
    {
        if (!IsEnabled())
            return;
    }

    public static void displayRecordingContent()
    {
        if (!IsEnabled())
            return;
    }

    public static bool isRedording()
    {
        if (!IsEnabled())
            return false;
        return false;
    }

    public static bool isSupportReplayBroadcast()
    {
        if (!IsEnabled())
            return false;
        return false;
    }

    /// <summary>
    /// The guards run in order: platform, broadcast support, then not already broadcasting. Because
    /// isSupportReplayBroadcast returns false, the third check is never reached.
    /// </summary>
    public static void startLive()
    {
        if (!IsEnabled())
            return;
        if (!isSupportReplayBroadcast())
            return;
        if (isBroadcasting())
            return;
    }

    public static bool isBroadcasting()
    {
        if (!IsEnabled())
            return false;
        return false;
    }

    public static bool isBroadcastPaused()
    {
        if (!IsEnabled())
            return false;
        return false;
    }

    public static void pauseBroadcast()
    {
        if (!IsEnabled())
            return;
    }

    public static void resumeBroadcast()
    {
        if (!IsEnabled())
            return;
    }

    public static void finishBroadcast()
    {
        if (!IsEnabled())
            return;
    }

    public static void enableMicrophone(bool enable)
    {
        if (!IsEnabled())
            return;
    }

    public static void enableCamera(bool enable)
    {
        if (!IsEnabled())
            return;
    }
}
