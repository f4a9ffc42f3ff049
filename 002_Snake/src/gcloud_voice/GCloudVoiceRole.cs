/*
 * ANCHOR is 1 and AUDIENCE is 2; the zero default of GCloudVoiceRole names neither.
 */
using UnityEngine;

namespace gcloud_voice
{
    public enum GCloudVoiceRole
    {
        ANCHOR = 1,
        AUDIENCE
    }
}
