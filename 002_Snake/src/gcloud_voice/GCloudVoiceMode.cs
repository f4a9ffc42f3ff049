/*
 * Lists three voice modes: RealTime (0), Messages (1) and Translation (2).
 */
using UnityEngine;

namespace gcloud_voice
{
    public enum GCloudVoiceMode
    {
        RealTime,
        Messages,
        Translation
    }
}
