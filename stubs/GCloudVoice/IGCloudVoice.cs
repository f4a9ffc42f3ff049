// Stand-in for the GCloudVoice SDK (a real-time voice chat service): the voice engine's interface
// with the members the game calls. Methods return a GCloudVoiceErr code as int.
namespace gcloud_voice
{
    public interface IGCloudVoice
    {
        enum GCloudVoiceCompleteCode
        {
            GV_ON_JOINROOM_SUCC = 1,
            GV_ON_JOINROOM_TIMEOUT,
            GV_ON_JOINROOM_SVR_ERR
        }

        delegate void JoinRoomCompleteHandler(GCloudVoiceCompleteCode code, string roomName, int memberID);

        event JoinRoomCompleteHandler OnJoinRoomComplete;

        int SetAppInfo(string appID, string appKey, string openID);
        int Init();
        int Poll();
        int Pause();
        int Resume();
        int SetMode(GCloudVoiceMode mode);
        int SetMaxMessageLength(int msTime);
        int SetSpeakerVolume(int vol);
        int JoinNationalRoom(string roomName, GCloudVoiceRole role, int msTimeout);
        int QuitRoom(string roomName, int msTimeout);
        int OpenMic();
        int CloseMic();
        int OpenSpeaker();
        int CloseSpeaker();
        int GetMicLevel();
    }
}
