/*
 * Stand-in for MsdkEvent of the Tencent MSDK platform SDK (its Unity plug-in): the events through
 * which the SDK's answers reach the game. WGPlatform raises them through the On... methods, on the
 * main thread, from MessageCenter's Update.
 */
namespace Msdk
{
    /// <summary>
    /// One instance, made on first use of Instance, holds the events. Of them, only LoginEvent,
    /// RelationEvent and ShareEvent are raised, through the three On...Notify methods, each of
    /// which does nothing when no handler is attached.
    /// </summary>
    public class MsdkEvent
    {
        private static MsdkEvent m_instance;

        public static MsdkEvent Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new MsdkEvent();
                }
                return m_instance;
            }
        }

        public event LoginDelegate LoginEvent;
        public event WakeupDelegate WakeupEvent;
        public event ShareDelegate ShareEvent;
        public event RelationDelegate RelationEvent;
        public event NearbyDelegate NearbyEvent;
        public event LocateDelegate LocateEvent;
        public event FeedbackDelegate FeedbackEvent;
        public event RealNameAuthDelegate RealNameAuthEvent;
        public event CrashReportMessageDelegate CrashReportMessageEvent;
        public event CrashReportDataDelegate CrashReportDataEvent;
        public event CreateWXGroupDelegate CreateWXGroupEvent;
        public event QueryGroupDelegate QueryGroupEvent;
        public event JoinWXGroupDelegate JoinWXGroupEvent;
        public event AddWXCardDelegate AddWXCardEvent;
        public event BindGroupDelegate BindGroupEvent;
        public event UnbindGroupDelegate UnbindGroupEvent;
        public event QueryQQGroupKeyDelegate QueryQQGroupKeyEvent;
        public event CheckUpdateDelegate CheckUpdateEvent;
        public event DownloadAppProgressDelegate DownloadAppProgressEvent;
        public event DownloadAppStateDelegate DownloadAppStateEvent;
        public event DownloadYYBProgressDelegate DownloadYYBProgressEvent;
        public event DownloadYYBStateDelegate DownloadYYBStateEvent;

        internal void OnLoginNotify(LoginRet ret)
        {
            if (LoginEvent != null)
            {
                LoginEvent(ret);
            }
        }

        internal void OnRelationNotify(RelationRet ret)
        {
            if (RelationEvent != null)
            {
                RelationEvent(ret);
            }
        }

        internal void OnShareNotify(ShareRet ret)
        {
            if (ShareEvent != null)
            {
                ShareEvent(ret);
            }
        }
    }
}
