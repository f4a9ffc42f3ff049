/*
 * Lays out one TeamInfoItem per seat under this object, up to the team's maximum member count. The
 * title shows the captain's name and the current and maximum member counts. Items are pooled and
 * reused by index.
 */
using System.Collections.Generic;
using Snake.Team;
using UnityEngine;
using UnityEngine.UI;

public class TeamInfoPlane : MonoBehaviour
{
    public GameObject mTeamInfoPrefab;
    public Text mTitle_text;
    private List<TeamInfoItem> mTeamInfoList = new List<TeamInfoItem>();
    public void Refresh()
    {
        // The template is hidden so that it does not appear as a seat. Copies are activated
        // explicitly below.
        mTeamInfoPrefab.SetActive(false);
        TeamData teamData = GameDataMgr.Instance.GetGameData<TeamData>(eGameDataType.team);
        TeamMemberInfo captionInfo = teamData.GetCaptainInfo();
        int maxNum = teamData.GetMaxMemberNum();
        bool isCaptain = captionInfo.playerId == GlobalData.playerData.mAwardPlayerID;
        mTitle_text.text = string.Format(LanguageTextManager.GetString("IDS_TEAMUI_TEAMINFO"), captionInfo.nickName, teamData.GetCurrentMemberNum(), maxNum);
        List<TeamMemberInfo> infoList = teamData.GetTeamMenberInfos();
        // Seats beyond the member count get null and show the waiting text. Slots above a smaller
        // maxNum are hidden.
        for (int i = 0; i < maxNum; i++)
        {
            TeamInfoItem item;
            if (mTeamInfoList.Count <= i)
            {
                GameObject go = Instantiate(mTeamInfoPrefab) as GameObject;
                go.transform.SetParent(transform, false);
                go.SetActive(true);
                item = go.GetComponent<TeamInfoItem>();
                mTeamInfoList.Add(item);

            }
            else
            {
                item = mTeamInfoList[i];
                item.gameObject.SetActive(true);
            }
            // The captain's id goes to every seat so each item can mark the captain and decide
            // whether to show the delete button. For example, maxNum 4 with 2 members passes null
            // to seats 2 and 3.
            item.Refresh(infoList.Count > i ? infoList[i] : null, captionInfo.playerId);
        }
        for (int i = maxNum; i < mTeamInfoList.Count; i++)
        {
            mTeamInfoList[i].gameObject.SetActive(false);
        }
    }
}
