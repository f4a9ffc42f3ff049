/*
 * Tracks the player's grading rank (group, level, stars, score) from server events and answers
 * star and level questions from the rankDetail config table. Each change handler copies the
 * current values into the old* fields before overwriting them, so a view can animate from old to
 * new. The rank-change handler also queues one localized tip for each nonzero bonus score. After
 * each update it raises RefreshGradingDataChange. The lookup methods scan the table for an entry
 * whose group matches; when several match, the last one wins.
 */
using Snake.GameData;
using System.Collections.Generic;
using UnityEngine;

public class GradingData : GameDataBase
{
    public int group = 1;
    public int level = 3;
    public int oldGroup = 0;
    public int oldLevel = 0;
    public int oldStar = 0;
    public int oldScore = 0;
    public int star = 0;
    public int score = 0;
    public int rankId = 0;
    private const int lockGroup = 1;

    /// <summary>
    /// 获取的等级数据是否完成
    /// </summary>
    public bool hasGotData = false;

    /// <summary>
    /// Rebuilt on every rank change, holding one entry per nonzero bonus in this order: first kill,
    /// continuous kill, revenge, multi kill, win streak.
    /// </summary>
    public Queue<GradingScoreTemple> scoreQueue = new Queue<GradingScoreTemple>();

    /// <summary>
    /// GetStarToNextLevel returns int.MaxValue for this group.
    /// </summary>
    public readonly int kingGroup = 11;

    public struct GradingScoreTemple
    {
        public int count;

        public string tips;

        public GradingScoreTemple(int count, string tips)
        {
            this.count = count;
            this.tips = tips;
        }
    }

    public override void Init()
    {
        
    }

    /// <summary>
    /// RemoveEvents must detach these same four event and handler pairs, or handlers stay attached
    /// after removal.
    /// </summary>
    public override void RegisterEvents()
    {
        EventManager.Instance.RegisteEvent(EventType.UserDataReceiveEvent, UserDataReceive);
        EventManager.Instance.RegisteEvent(EventType.ReceiveGradingDataChange, OnReceiveRankDataChange);
        EventManager.Instance.RegisteEvent(EventType.GameOverInvalid, OnReceiveGameOverInvalid);
        EventManager.Instance.RegisteEvent(EventType.LeaveBattle, LeaveBattle);

    }

    public override void RemoveEvents()
    {
        EventManager.Instance.RemoveEventHandel(EventType.UserDataReceiveEvent, UserDataReceive);
        EventManager.Instance.RemoveEventHandel(EventType.ReceiveGradingDataChange, OnReceiveRankDataChange);
        EventManager.Instance.RemoveEventHandel(EventType.GameOverInvalid, OnReceiveGameOverInvalid);
        EventManager.Instance.RemoveEventHandel(EventType.LeaveBattle, LeaveBattle);

    }

    private void UserDataReceive(object mess)
    {
        var userData = mess as UserData_STC;

        // The current values are set first and then copied into the old* fields, so old and new
        // match and nothing shows as changed.
        group = (int)userData.rankSection;
        level = (int)userData.rankNumber;
        star = (int)userData.rankStar;
        score = (int)userData.rankScore;
        ResetRankOldData();
    }

    private void OnReceiveGameOverInvalid(object mess)
    {
        // Copying current into old before any change leaves no difference for the view to animate,
        // and the bonus queue is emptied.
        ResetRankOldData();
        rankId = 0;
        scoreQueue.Clear();
        hasGotData = true;
        EventManager.Instance.TriggerEvent(EventType.RefreshGradingDataChange, null);
    }

    /// <summary>
    /// 收到等级变化数据
    /// </summary>
    /// <param name="mess"></param>
    private void OnReceiveRankDataChange(object mess)
    {
        // This has to run before the overwrite below so the old* fields keep the pre-change rank
        // for the animation.
        ResetRankOldData();

        var rankChange = mess as RankDataChange_STC;

        group = rankChange.rank;
        level = rankChange.duan;
        star = (int)rankChange.star;
        score = rankChange.score;
        rankId = rankChange.rankId;
        scoreQueue.Clear();

        // A zero bonus adds no tip. Each tip is the localized template formatted with the score.
        if (rankChange.firstKillScore != 0)
        {
            string s = string.Format(LanguageTextManager.GetString("IDS_GRADING_SCORE_FIRSTWIN"), rankChange.firstKillScore);
            GradingScoreTemple g = new GradingScoreTemple();
            g.tips = s;
            g.count = rankChange.firstKillScore;
            scoreQueue.Enqueue(g);
        }
        if (rankChange.contiKillScore != 0)
        {
            string s = string.Format(LanguageTextManager.GetString("IDS_GRADING_SCORE_CONTINUOUSKILL"), rankChange.contiKillScore);
            GradingScoreTemple g = new GradingScoreTemple();
            g.tips = s;
            g.count = rankChange.contiKillScore;
            scoreQueue.Enqueue(g);
        }
        if (rankChange.revengeScore != 0)
        {
            string s = string.Format(LanguageTextManager.GetString("IDS_GRADING_SCORE_REVENGEKILL"), rankChange.revengeScore);
            GradingScoreTemple g = new GradingScoreTemple();
            g.tips = s;
            g.count = rankChange.revengeScore;
            scoreQueue.Enqueue(g);
        }
        if (rankChange.multiKillScore != 0)
        {
            string s = string.Format(LanguageTextManager.GetString("IDS_GRADING_SCORE_MULTIKILL"), rankChange.multiKillScore);
            GradingScoreTemple g = new GradingScoreTemple();
            g.tips = s;
            g.count = rankChange.multiKillScore;
            scoreQueue.Enqueue(g);
        }
        if(rankChange.contiWinScore != 0)
        {
            string s = string.Format(LanguageTextManager.GetString("IDS_GRADING_SCORE_WINNINGSTREAK"), rankChange.contiWinScore);
            GradingScoreTemple g = new GradingScoreTemple();
            g.tips = s;
            g.count = rankChange.contiWinScore;
            scoreQueue.Enqueue(g);
        }

        // This is set before the refresh event so listeners can see that the data has arrived.
        hasGotData = true;
        EventManager.Instance.TriggerEvent(EventType.RefreshGradingDataChange, null);
        // The highest section ever reached only grows. When it rises, the team-battle button is
        // refreshed, because IsUnLockTeamGame reads this value.
        if (GlobalData.playerData.mHistoryMaxRankSection < group)
        {
            GlobalData.playerData.mHistoryMaxRankSection = (uint)group;
            EventManager.Instance.TriggerEvent(EventType.RefreshTeamGameBattleBtn, null);
        }
    }

    private void LeaveBattle(object mess)
    {
        var rankChange = mess as LeaveBattle_STC;

        // Only group, level and star are updated. Score and the old* fields stay as they were.
        group = rankChange.rank;
        level = rankChange.duan;
        star = (int)rankChange.star;

        EventManager.Instance.TriggerEvent(EventType.RefreshGradingDataChange, null);

    }

    /// <summary>
    /// 重置等级旧数据，供显示动画使用
    /// </summary>
    public void ResetRankOldData()
    {
        oldGroup = group;
        oldLevel = level;
        oldStar = star;
        oldScore = score;
    }

    /// <summary>
    /// Stars in the current level, plus the capacities of the levels below it in the same group
    /// (level 1 adds twoLevel and threeLevel, level 2 adds threeLevel, level 3 adds none), plus all
    /// three capacities of every entry before the match. Example: entries [3,3,3] and then [4,4,4];
    /// for the second group, level 1, 2 stars the result is 2+4+4+9=19. An unknown group returns 0.
    /// </summary>
    public int GetTotleStar(int group, int level, int star)
    {
        int a = 0;
        int entriesPos = 0;
        RankDetailEntry entry = null;
        RankDetailEntry[] entries = null;
        if (entry == null)
        {
            entries = ConfigContainer.Instance.GetScriptableObject<RankDetailDataBase>(eConfigType.rankDetail).dataTable;
            for (int i = 0; i < entries.Length; i++)
            {
                if (group == entries[i].group)
                {
                    entry = entries[i];
                    entriesPos = i;
                }
            }
        }

        if (entry != null)
        {
            a += star;
            if (level == 1)
            {
                a += entry.twoLevel;
                a += entry.threeLevel;
            }
            if (level == 2)
            {
                a += entry.threeLevel;
            }
            for (int i = 0; i < entriesPos; i++)
            {
                a += entries[i].oneLevel;
                a += entries[i].twoLevel;
                a += entries[i].threeLevel;
            }
        }
        return a;
    }

    /// <summary>
    /// 考虑星数时具体等级数
    /// </summary>
    /// <returns></returns>
    public int GetTotleLevel(int group, int level)
    {
        int a = 0;
        int entriesPos = 0;
        RankDetailEntry entry = null;
        RankDetailEntry[] entries = null;
        if (entry == null)
        {
            entries = ConfigContainer.Instance.GetScriptableObject<RankDetailDataBase>(eConfigType.rankDetail).dataTable;
            for (int i = 0; i < entries.Length; i++)
            {
                if (group == entries[i].group)
                {
                    entry = entries[i];
                    entriesPos = i;
                }
            }
        }

        if (entry != null)
        {
            // Each level slot counts as one only if its star capacity is nonzero. Example: second
            // entry, level 2, all capacities nonzero gives 1+1+3=5.
            a = entry.oneLevel == 0 ? a : (a + 1);
            if (level == 1)
            {
                a = entry.twoLevel == 0 ? a : (a + 1);
                a = entry.threeLevel == 0 ? a : (a + 1);
            }
            if (level == 2)
            {
                a = entry.threeLevel == 0 ? a : (a + 1);
            }
            for (int i = 0; i < entriesPos; i++)
            {
                a = entries[i].oneLevel == 0 ? a : (a + 1);
                a = entries[i].twoLevel == 0 ? a : (a + 1);
                a = entries[i].threeLevel == 0 ? a : (a + 1);
            }
        }
        return a;
    }

    public int GetStarToNextLevel(int group, int level, int star)
    {
        // The king group has no next level.
        if (group == kingGroup)
        {
            return int.MaxValue;
        }
        int a = 0;
        RankDetailEntry entry = null;
        RankDetailEntry[] entries = null;
        if (entry == null)
        {
            entries = ConfigContainer.Instance.GetScriptableObject<RankDetailDataBase>(eConfigType.rankDetail).dataTable;

            for (int i = 0; i < entries.Length; i++)
            {
                if (group == entries[i].group)
                {
                    entry = entries[i];
                }
            }
        }

        if (entry != null)
        {
            // Example: threeLevel 5, level 3, star 2 gives 3. A level outside 1 to 3 leaves a at
            // 0, so the result is -star.
            a = level == 1 ? entry.oneLevel : a;
            a = level == 2 ? entry.twoLevel : a;
            a = level == 3 ? entry.threeLevel : a;
            return a - star;
        }
        return 0;
    }

    /// <summary>
    /// Returns the star capacity of the given level in the group, or 0 for an unknown group or a
    /// level outside 1 to 3.
    /// </summary>
    public int GetLevelMaxStar(int group, int level)
    {
        RankDetailEntry entry = null;
        RankDetailEntry[] entries = null;
        if (entry == null)
        {
            entries = ConfigContainer.Instance.GetScriptableObject<RankDetailDataBase>(eConfigType.rankDetail).dataTable;
            for (int i = 0; i < entries.Length; i++)
            {
                if (group == entries[i].group)
                {
                    entry = entries[i];
                }
            }
        }
        if (entry != null)
        {
            if (level == 1)
            {
                return entry.oneLevel;
            }
            else if (level == 2)
            {
                return entry.twoLevel;
            }
            else if (level == 3)
            {
                return entry.threeLevel;
            }
        }
        return 0;
    }

    public bool IsMaxRanklevel(int group, int level)
    {
        RankDetailEntry entry = null;
        RankDetailEntry[] entries = null;
        if (entry == null)
        {
            entries = ConfigContainer.Instance.GetScriptableObject<RankDetailDataBase>(eConfigType.rankDetail).dataTable;
            for (int i = 0; i < entries.Length; i++)
            {
                if (group == entries[i].group)
                {
                    entry = entries[i];
                }
            }
        }
        if(entry != null)
        {
            // Level 1 is the last level only when the group has no capacity in levels 2 and 3.
            // Level 2 is the last only when level 3 has none. Level 3 always returns true.
            if (level == 1)
            {
                if (entry.twoLevel == 0 && entry.threeLevel == 0)
                {
                    //再等级1就到顶了
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (level == 2)
            {
                if (entry.threeLevel == 0)
                {
                    //再等级2就到顶了
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (level == 3)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the last entry whose group matches, or null if none does.
    /// </summary>
    public RankDetailEntry TryGetEntry(int group)
    {
        RankDetailEntry entry = null;
        RankDetailEntry[] entries = ConfigContainer.Instance.GetScriptableObject<RankDetailDataBase>(eConfigType.rankDetail).dataTable;
        for (int i = 0; i < entries.Length; i++)
        {
            if (group == entries[i].group)
            {
                entry = entries[i];
            }
        }
        return entry;
    }

    /// <summary>
    /// 是否显示退出提示
    /// </summary>
    /// <returns></returns>
    public bool IsShowQuitGameTips()
    {
        var entry = TryGetEntry(group);
        if(entry != null)
        {
            // The config stores the flag as a string, and only the exact text "1" turns the tip
            // on.
            return entry.QuitPunishment == "1";
        }
        return false;
    }

    public bool IsUnLockTeamGame()
    {
        // Unlocks once the highest section ever reached is above 1.
        return GlobalData.playerData.mHistoryMaxRankSection > 1;
    }
}
