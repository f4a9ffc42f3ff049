using UnityEngine;
/// <summary>
/// 音效片断
/// </summary>
[System.Serializable]
public class SoundClip
{
	/// <summary>
	/// 名字
	/// </summary>
	public string _name;
	public AudioClip _clip;
	/// <summary>
	/// 重复,-1永久
	/// </summary>
	public int _repeate = 0;
	/// <summary>
	/// 速率，100为正常
	/// </summary>
	public int _rate = 100;
	/// <summary>
	/// 优先度
	/// </summary>
	public int _priority = 128;

	public AudioClip Clip
	{
		get 
		{
			return _clip;
		}
	}
}
