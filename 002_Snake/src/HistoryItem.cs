/*
 * Fills one row of a player's match history from PlayerHistoryStandingsData: the mode label,
 * ranking, area, kill and final-area numbers, and how long ago the match was.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Snake.Friend;

public class HistoryItem : MonoBehaviour
{
    public Text mGameModeText;

    public Text mTimeText;

    public Text mRankText;

    public Text mSingleAreaText;

    public Text mKillNumText;

    public Text mFinalAreaText;

    public void Open(PlayerHistoryStandingsData info)
    {
        gameObject.SetActive(true);
        // Only mode 0 and mode 1 set a label; any other value leaves the previous text in place.
        if (info.gameModleSate == 0)
        {
            mGameModeText.text = LanguageTextManager.GetString("IDS_FRIEND_HISTORY_FREEMODE");
        }
        else if (info.gameModleSate == 1)
        {
            mGameModeText.text = LanguageTextManager.GetString("IDS_FRIEND_HISTORY_TEAM");
        }
        mRankText.text = "" + info.ranking;
        mSingleAreaText.text = "" + info.areaNum;
        mKillNumText.text = "" + info.killNum;
        mFinalAreaText.text = "" + info.finalAreaNum;
        mTimeText.text = GetFightingTimeDes((int)info.time);
    }

    private string GetFightingTimeDes(int timeSpan)
    {
        // The value is read as seconds, and only the largest unit is shown. Example: 90000 s is 1
        // day 1 hour and gives the day text with 1, 3700 s gives 1 hour, 59 s gives "just now",
        // and 30 days or more gives a fixed text.
        TimeSpan span = new TimeSpan(0, 0, timeSpan);

        if(span.Days > 0)
        {
            if(span.Days >= 30)
            {
                return LanguageTextManager.GetString("IDS_FRIEND_HISTORY_30D");
            }
            return string.Format(LanguageTextManager.GetString("IDS_FRIEND_HISTORY_D"), span.Days);
        }
        else if(span.Hours > 0)
        {
            return string.Format(LanguageTextManager.GetString("IDS_FRIEND_HISTORY_H"), span.Hours);
        }
        else if (span.Minutes > 0)
        {
            return string.Format(LanguageTextManager.GetString("IDS_FRIEND_HISTORY_M"), span.Minutes);
        }
        return LanguageTextManager.GetString("IDS_FRIEND_HISTORY_JUSTNOW");
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
