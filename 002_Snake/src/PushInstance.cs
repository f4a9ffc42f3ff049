/*
 * Schedules local notifications from push config entries when the application pause event arrives
 * with true, and clears them all when it arrives with false. Init subscribes OnPauseStatus to that
 * event, so nothing happens until Init has been called. The handler reads the config records keyed
 * 1 to 3. For each one it asks the treasure chest client data whether that kind applies and how
 * long to wait, then queues at most one notification per key.
 */
using System.Collections.Generic;
using UnityEngine;

public class PushInstance
{
    private static PushInstance instance;
    public PushInstance() { }

    /// <summary>
    /// Created on first read and reused afterwards.
    /// </summary>
    public static PushInstance Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PushInstance();
            }
            return instance;
        }
    }

    public void Init()
    {
        EventManager.Instance.RegisteEvent(EventType.ApplicationPause, OnPauseStatus);
    }

    private void OnPauseStatus(object obj)
    {
        // The event payload must be a boxed bool; any other type throws InvalidCastException here.
        bool value = (bool)obj;
        if (value)
        {
            Dictionary<int, PushDataEntry> record = ConfigContainer.Instance.GetScriptableObject<PushDataBase>(eConfigType.push).Get();
            float nextPushTime = 0;
            string title = string.Empty;
            string message = string.Empty;
            TreasureChestsClientData treasureChestsClientData = GameDataMgr.Instance.GetGameData<TreasureChestsClientData>(eGameDataType.treasureChests);
            // Only keys 1, 2 and 3 are tried, and a key absent from the record is skipped without
            // error.
            for (int i = 1; i < 4; ++i)
            {
                PushDataEntry pushDataEntry = null;
                if (record.TryGetValue(i, out pushDataEntry))
                {
                    // Reset for each entry so a wait written by an earlier key's check never
                    // carries into a later key.
                    nextPushTime = 0;
                    // Random.Range with int arguments excludes the upper bound, so any index of
                    // the array can be picked; each entry needs at least one title and one
                    // message.
                    title = LanguageTextManager.GetString(pushDataEntry.titles[Random.Range(0, pushDataEntry.titles.Length)]);
                    message = LanguageTextManager.GetString(pushDataEntry.msgs[Random.Range(0, pushDataEntry.msgs.Length)]);
                    switch ((ePushType)i)
                    {
                        case ePushType.treasureUnlock:
                            // This continue advances the for loop rather than leaving only the
                            // switch, so a refused check schedules nothing for this key; the check
                            // also writes its wait into nextPushTime by ref.
                            if (!treasureChestsClientData.IsCanPushTeasureUnlock(ref nextPushTime)) continue;
                            break;
                        case ePushType.treasureOpen:
                            if (!treasureChestsClientData.IsCanPushTeasureOpen(ref nextPushTime)) continue;
                            break;
                        case ePushType.treasureWaitUnlock:
                            if (!treasureChestsClientData.IsCanPushTeasureWaitUnlock(ref nextPushTime)) continue;
                            break;
                    }
                    // The float wait is truncated before the configured delay is added: a wait of
                    // 125.7 with delay 60 gives 185. A key whose ePushType matches none of the
                    // cases keeps a wait of 0, so only its delay applies.
                    MySkyNet.AddALocalNitify(title, message, (int)nextPushTime + pushDataEntry.delay);
                }
            }
        }
        else
        {
            MySkyNet.ClearAllLocalNotify();
        }
    }
}
