/*
 * Wraps a friend record from the server with two client-side red-dot flags. The constructor copies
 * each listed field from a FriendBaseData, and Clond later overwrites the same fields from a newer
 * record. Neither of them sets isNewFans or isAcceptInvite.
 */
using Snake.Friend;

public class ClientFriendBaseData : FriendBaseData
{
    // 标记客户端(红点)
    public bool isNewFans;
    /// <summary>
    /// Set only on the client, so refreshing through Clond keeps its value.
    /// </summary>
    public bool isAcceptInvite;

    public ClientFriendBaseData(FriendBaseData data)
    {
        avatarType = data.avatarType;
        avatarUrl = data.avatarUrl;
        beatNum = data.beatNum;
        careNum = data.careNum;
        fansNum = data.fansNum;
        friendType = data.friendType;
        grade = data.grade;
        gradeLevel = data.gradeLevel;
        gradeStart = data.gradeStart;
        historyStandings = data.historyStandings;
        historyStandingsTime = data.historyStandingsTime;
        msdkFriendType = data.msdkFriendType;
        name = data.name;
        openId = data.openId;
        playerId = data.playerId;
        sex = data.sex;
        subscriptionFlags = data.subscriptionFlags;
        type = data.type;
    }

    /// <summary>
    /// Assigns the same fields as the constructor; a field added to FriendBaseData has to be added
    /// to both places.
    /// </summary>
    public void Clond(FriendBaseData data)
    {
        avatarType = data.avatarType;
        avatarUrl = data.avatarUrl;
        beatNum = data.beatNum;
        careNum = data.careNum;
        fansNum = data.fansNum;
        friendType = data.friendType;
        grade = data.grade;
        gradeLevel = data.gradeLevel;
        gradeStart = data.gradeStart;
        historyStandings = data.historyStandings;
        historyStandingsTime = data.historyStandingsTime;
        msdkFriendType = data.msdkFriendType;
        name = data.name;
        openId = data.openId;
        playerId = data.playerId;
        sex = data.sex;
        subscriptionFlags = data.subscriptionFlags;
        type = data.type;
    }
}
