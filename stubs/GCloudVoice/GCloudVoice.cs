// Stand-in for the GCloudVoice SDK (a real-time voice chat service): GetEngine hands out the one
// engine. No audio is carried: the engine keeps its settings and room state, and a join completes
// through OnJoinRoomComplete on the next Poll.
namespace gcloud_voice
{
    public class GCloudVoice
    {
        static IGCloudVoice s_engine;

        public static IGCloudVoice GetEngine()
        {
            if (s_engine == null)
            {
                s_engine = new GCloudVoiceEngine();
            }
            return s_engine;
        }
    }

    class GCloudVoiceEngine : IGCloudVoice
    {
        public event IGCloudVoice.JoinRoomCompleteHandler OnJoinRoomComplete;

        string m_appID;
        string m_appKey;
        string m_openID;
        bool m_inited;
        bool m_paused;
        GCloudVoiceMode m_mode = GCloudVoiceMode.RealTime;
        int m_maxMessageLength;
        int m_speakerVolume;

        string m_roomName;
        GCloudVoiceRole m_role;
        int m_memberID;
        int m_nextMemberID;
        string m_joiningRoomName;
        bool m_micOpen;
        bool m_speakerOpen;

        public int SetAppInfo(string appID, string appKey, string openID)
        {
            if (string.IsNullOrEmpty(appID) || string.IsNullOrEmpty(appKey) || string.IsNullOrEmpty(openID))
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_PARAM_NULL;
            }
            m_appID = appID;
            m_appKey = appKey;
            m_openID = openID;
            return (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC;
        }

        public int Init()
        {
            if (m_appID == null)
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_NEED_SETAPPINFO;
            }
            m_inited = true;
            return (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC;
        }

        /// <summary>
        /// Delivers the completion of a pending join, unless the engine is paused.
        /// </summary>
        public int Poll()
        {
            if (!m_inited)
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_NEED_INIT;
            }
            if (m_paused || m_joiningRoomName == null)
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_POLL_MSG_NO;
            }
            m_roomName = m_joiningRoomName;
            m_joiningRoomName = null;
            m_memberID = m_nextMemberID++;
            if (OnJoinRoomComplete != null)
            {
                OnJoinRoomComplete(IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_JOINROOM_SUCC, m_roomName, m_memberID);
            }
            return (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC;
        }

        public int Pause()
        {
            m_paused = true;
            return (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC;
        }

        public int Resume()
        {
            m_paused = false;
            return (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC;
        }

        public int SetMode(GCloudVoiceMode mode)
        {
            m_mode = mode;
            return (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC;
        }

        public int SetMaxMessageLength(int msTime)
        {
            m_maxMessageLength = msTime;
            return (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC;
        }

        public int SetSpeakerVolume(int vol)
        {
            m_speakerVolume = vol;
            return (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC;
        }

        /// <summary>
        /// msTimeout is ignored here, and a join always ends in GV_ON_JOINROOM_SUCC on the next
        /// Poll that is not paused. The SDK's join can instead end in GV_ON_JOINROOM_TIMEOUT or
        /// GV_ON_JOINROOM_SVR_ERR.
        /// </summary>
        public int JoinNationalRoom(string roomName, GCloudVoiceRole role, int msTimeout)
        {
            if (!m_inited)
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_NEED_INIT;
            }
            if (string.IsNullOrEmpty(roomName))
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_PARAM_NULL;
            }
            if (m_mode != GCloudVoiceMode.RealTime)
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_MODE_STATE_ERR;
            }
            m_roomName = null;
            m_role = role;
            m_joiningRoomName = roomName;
            return (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC;
        }

        public int QuitRoom(string roomName, int msTimeout)
        {
            if (roomName != m_roomName && roomName != m_joiningRoomName)
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_QUIT_ROOMNAME_ERR;
            }
            m_roomName = null;
            m_joiningRoomName = null;
            m_micOpen = false;
            m_speakerOpen = false;
            return (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC;
        }

        public int OpenMic()
        {
            if (m_roomName == null)
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_REALTIME_STATE_ERR;
            }
            if (m_role != GCloudVoiceRole.ANCHOR)
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_OPENMIC_NOTANCHOR_ERR;
            }
            m_micOpen = true;
            return (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC;
        }

        public int CloseMic()
        {
            m_micOpen = false;
            return (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC;
        }

        public int OpenSpeaker()
        {
            if (m_roomName == null)
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_REALTIME_STATE_ERR;
            }
            m_speakerOpen = true;
            return (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC;
        }

        public int CloseSpeaker()
        {
            m_speakerOpen = false;
            return (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC;
        }

        /// <summary>
        /// No microphone is recorded, so an open mic hears silence: level 0.
        /// </summary>
        public int GetMicLevel()
        {
            return 0;
        }
    }
}
