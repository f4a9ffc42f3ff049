using UnityEngine;
/// <summary>
/// 音效列表
/// </summary>
public class SoundClipList : ScriptableObject
{
    /// <summary>
    /// Filled in the inspector as a ScriptableObject asset.
    /// </summary>
    public SoundClip[] _soundList;
}
