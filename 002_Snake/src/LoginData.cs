/*
 * Holds one login session's identity: open ID, session and game IDs, sex, nickname and avatar URL.
 */
using UnityEngine;

public class LoginData
{

	public string openID;

	public string sessionId;

	public string gameId;

    public int sex;
    /// <summary>
    /// 微信昵称
    /// </summary>
	public string nickName;

    public string headimgurl;

    public LoginData(string _openID, string _sessionId, string _gameId, int _sex, string _nickName, string _headimgurl)
	{
		openID = _openID;
		sessionId = _sessionId;
        gameId = _gameId;
        sex = _sex;

        nickName = _nickName;

        headimgurl = _headimgurl;
	}

    /// <summary>
    /// Leaves every field at its default.
    /// </summary>
    public LoginData()
    {
    }
}
