/*
 * Holds the current team message and answers queries on it. InitData stores the message and sorts
 * its member list by joinTime, oldest first. Later additions go to the end with no re-sort. Every
 * getter except IsHavaData reads mBaseData directly, so callers need IsHavaData to be true first;
 * Clear sets the data back to null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Snake.Team;

/// <summary>
/// 队伍数据
/// </summary>
public class TeamData : GameDataBase
{
    private TeamInfo_STC mBaseData;


    public TeamData() { }

    public override void RegisterEvents()
    {
    }

    public override void RemoveEvents()
    {
    }



    public bool IsHavaData()
    {
        return mBaseData != null;
    }

    public ulong GetTeamId()
    {
        return mBaseData.teamId;

    }
    public List<TeamMemberInfo> GetTeamMenberInfos()
    {
        return mBaseData.memberList;

    }

    public int GetCurrentMemberNum()
    {
        return mBaseData.memberList.Count;

    }


    public byte GetMaxMemberNum()
    {
        return mBaseData.maxMemberNum;

    }

    public TeamMemberInfo GetCaptainInfo()
    {
        // The captain is looked up in the member list, so this returns null if the captain's id is
        // not among the members.
        return GetMemberInfo(mBaseData.captainPlayerId);

    }

    public TeamMemberInfo GetMemberInfo(ulong memberId)
    {
        TeamMemberInfo info = mBaseData.memberList.Find((TeamMemberInfo t) => { return t.playerId == memberId; });
        return info;

    }

    private int sort(TeamMemberInfo src,TeamMemberInfo dest)
    {
        // Ascending joinTime; e.g. members who joined at 20 and 10 end up ordered 10, 20.
        return src.joinTime.CompareTo(dest.joinTime);
    }

    public void InitData(TeamInfo_STC message)
    {
        mBaseData = message;
        // Sorts the message's own list in place, so the caller's message object sees the same
        // order.
        mBaseData.memberList.Sort(sort);

    }

    public void ChangeTeamMemberName(ulong playerId, string tempNickName)
    {
        TeamMemberInfo info = mBaseData.memberList.Find((TeamMemberInfo t) => { return t.playerId == playerId; });
        if(null!= info)
        {
            info.tempNickName = tempNickName;

        }
    }


    public void AddTeamMember(TeamMemberInfo info)
    {        
        // Appended at the end with no duplicate check and no re-sort.
        mBaseData.memberList.Add(info);
    }


    public override void Clear()
    {
        base.Clear();
        mBaseData = null;
    }

    public void DeleteTeamMember(ulong playerId)
    {
        TeamMemberInfo info = mBaseData.memberList.Find((TeamMemberInfo t) => { return t.playerId == playerId; });
        if (null != info)
        {
            // Only the first member found with that id is removed.
            mBaseData.memberList.Remove(info);
        }
    }
}
