/*
 * Turns each PlayerDieCommand_STC into a kill broadcast: a multi-kill banner (multiKill 1 or 2)
 * with an optional shutdown line, or a standalone shutdown banner (multiKill 0 with a nonzero
 * shutdown). Kills by the local player pass, while other players' kills must reach the thresholds
 * below. Kill-count tables come from ConfigContainer on the first Show and text from
 * LanguageTextManager. Each banner sets a showing flag that an Invoke timer clears, and Show uses
 * it to keep a banner about the local player's own kill on screen.
 */
using System.Collections.Generic;
using UnityEngine;
using Snake.GameLogic;
using UnityEngine.UI;

public class MultiKilAndShutdownlTipController : MonoBehaviour
{
    /// <summary>
    /// Another player's multi-kill is broadcast only when multiKillValue is at least this.
    /// </summary>
    private const int MULTI_KILL_BROADCAST_LIMIT = 3;

    /// <summary>
    /// Same kind of threshold for the multiKill 2 branch.
    /// </summary>
    private const int CONSTANTLY_KILL_BROADCAST_LIMIT = 4;

    /// <summary>
    /// Another player's type 3 shutdown is broadcast only when shutdownValue is at most this.
    /// </summary>
    private const int SHUTDOWN_RANK_LIMIT = 1;

    /// <summary>
    /// Another player's type 2 shutdown is broadcast only when shutdownValue is at least this.
    /// </summary>
    private const int SHUTDOWN_CONSTANTLY_KILL_LIMIT = 8;

    /// <summary>
    /// Seconds each showing flag stays set; both ShowMultiKill and ShowOnlyShutDown use it.
    /// </summary>
    private const float MULTIKILL_ANI_LENGTH = 2.1f;

    private const float SHUTDOWN_ANI_LENGTH = 1.1f;

    [SerializeField]
    private GameObject m_multiKillObj;

    [SerializeField]
    private GameObject m_shutdownObj;

    [SerializeField]
    private GameObject m_onlyShutdownObj;

    [SerializeField]
    private Animator m_multiKillAnimator;

    [SerializeField]
    private Animator m_onlyShutDownAnimator;

    [SerializeField]
    private Text m_multiKillText;

    [SerializeField]
    private Text m_murderText;

    [SerializeField]
    private Text m_deadText;

    [SerializeField]
    private Text m_shutdownText;

    [SerializeField]
    private Text m_onlyShutdownText;

    private bool isMultiKillShowing;

    private bool isOnlyShutDownSHowing;


    /// <summary>
    /// Murderer id of the banner last shown, compared with NetWorkManager.onlyUserName in Show.
    /// </summary>
    private ulong  showingUserName;


    /// <summary>
    /// Loaded once on the first Show and keyed by kill count; the type 2 shutdown text is also
    /// looked up in the multi-kill table.
    /// </summary>
    private Dictionary<int, MultiKillData> m_multiKillDic;

    private Dictionary<int, ConstantlykillData> m_constantlyKillDic;

    public bool IsShowing()
    {
        return isMultiKillShowing || isOnlyShutDownSHowing;
    }


    public void Show(PlayerDieCommand_STC pdcstc, string deadPlayerNickName)
    {
        ulong murderer = pdcstc.murderer;

        // While a banner about the local player's own kill is up, kills by others are dropped; the
        // local player's next kill still replaces it.
        if (IsShowing() && showingUserName == NetWorkManager.onlyUserName && murderer != NetWorkManager.onlyUserName)
        {
            return;
        }

        if (m_multiKillDic == null)
        {
            m_multiKillDic = ConfigContainer.Instance.GetScriptableObject<MultiKillDataBase>(eConfigType.multikill).Get();
        }

        if (m_constantlyKillDic == null)
        {
            m_constantlyKillDic = ConfigContainer.Instance.GetScriptableObject<ConstantlykillDataBase>(eConfigType.constantlykill).Get();
        }



        if (pdcstc.multiKill == 1)//多杀
        {
            // Example: another player's double kill (value 2) is dropped, while the local player's
            // is shown at any value.
            if (murderer != NetWorkManager.onlyUserName && pdcstc.multiKillValue < MULTI_KILL_BROADCAST_LIMIT)
            {
                return;
            }

            MultiKillData data = null;
            // A missing entry leaves data null: no sound plays, the error is logged and the banner
            // shows a null kill text.
            m_multiKillDic.TryGetValue((int)pdcstc.multiKillValue,out data);

            string multiKillText = null;
            if (data != null)
            {
                SoundManager.Instance.PlaySoundEffect(data.sfxId);
                multiKillText = LanguageTextManager.GetString( data.text);
            }
            else
            {
                Debug.LogError("多杀"+ pdcstc.multiKillValue);
            }



            string murderText = pdcstc.murdererTempNickName;
            string deadText = deadPlayerNickName;
            string shutdownText = string.Empty;
            // Shutdown line: type 3 formats shutdownValue into IDS_SHUTDOWN4, type 2 names the
            // streak from the multi-kill table with IDS_LEGENDARY as fallback, type 1 uses the
            // revenge text, and any other type leaves it empty so ShowMultiKill hides that line.
            if (pdcstc.shutdown == 3)//大杀四方
            {
                shutdownText = string.Format(LanguageTextManager.GetString("IDS_SHUTDOWN4"), (int)pdcstc.shutdownValue);
            }
            else if (pdcstc.shutdown == 2)//连续击杀
            {
                   int constantlyKill = pdcstc.shutdownValue;
                   MultiKillData constnatlyData = null;
                   m_multiKillDic.TryGetValue(constantlyKill, out constnatlyData);
                   shutdownText = string.Format(LanguageTextManager.GetString("IDS_SHUTDOWN1"), constnatlyData != null ? LanguageTextManager.GetString(constnatlyData.text) : LanguageTextManager.GetString("IDS_LEGENDARY"));
            }
            else if (pdcstc.shutdown == 1)//复仇
            {
                shutdownText = LanguageTextManager.GetString("IDS_REVENGE1");
            }

            ShowMultiKill(multiKillText, murderText, deadText, shutdownText, murderer);
        }
        else if (pdcstc.multiKill == 2)//超神
        {
            if (murderer != NetWorkManager.onlyUserName && pdcstc.multiKillValue < CONSTANTLY_KILL_BROADCAST_LIMIT)
            {
                return;
            }

            ConstantlykillData data = null;
            // Unlike the multiKill 1 branch, a missing entry falls back to the LEGENDARY sound and
            // IDS_LEGENDARY text.
            m_constantlyKillDic.TryGetValue((int)pdcstc.multiKillValue, out data);
            string multiKillText =null;
            if (data != null)
            {
                SoundManager.Instance.PlaySoundEffect(data.sfxId);
                multiKillText = LanguageTextManager.GetString(data.text);
            }
            else
            {
                SoundManager.Instance.PlaySoundEffect("LEGENDARY");
                multiKillText = LanguageTextManager.GetString("IDS_LEGENDARY");
            }
                
          



            string murderText = pdcstc.murdererTempNickName;
            string deadText = deadPlayerNickName;
            string shutdownText = string.Empty;
            if (pdcstc.shutdown == 3)//大杀四方
            {
                shutdownText = string.Format(LanguageTextManager.GetString("IDS_SHUTDOWN4"), (int)pdcstc.shutdownValue);
            }
            else if (pdcstc.shutdown == 2)//连续击杀
            {
                int constantlyKill = pdcstc.shutdownValue;
                MultiKillData constnatlyData = null;
                m_multiKillDic.TryGetValue(constantlyKill, out constnatlyData);
                shutdownText = string.Format(LanguageTextManager.GetString("IDS_SHUTDOWN1"), constnatlyData != null ? LanguageTextManager.GetString(constnatlyData.text) : LanguageTextManager.GetString("IDS_LEGENDARY"));
            }
            else if (pdcstc.shutdown == 1)//复仇
            {
                shutdownText = LanguageTextManager.GetString("IDS_REVENGE1");
            }

            ShowMultiKill(multiKillText, murderText, deadText, shutdownText, murderer);
        }
        else if (pdcstc.multiKill == 0 && pdcstc.shutdown != 0)
        {
            string onlyShutDownText = string.Empty;

            if (pdcstc.shutdown == 3)//大杀四方
            {
                // Example: another player's type 3 shutdown with value 2 is dropped; value 1, or
                // any value for the local player's kill, is shown.
                if (murderer != NetWorkManager.onlyUserName && pdcstc.shutdownValue > SHUTDOWN_RANK_LIMIT)
                {
                    return;
                }
                SoundManager.Instance.PlaySoundEffect("Shutdown");
                onlyShutDownText = string.Format(LanguageTextManager.GetString("IDS_SHUTDOWN2"), pdcstc.murdererTempNickName, (int)pdcstc.shutdownValue, deadPlayerNickName);
            }
            else if (pdcstc.shutdown == 2)//连续击杀
            {
                // Example: another player's type 2 shutdown with value 7 is dropped; value 8 or
                // more is shown.
                if (murderer != NetWorkManager.onlyUserName && pdcstc.shutdownValue < SHUTDOWN_CONSTANTLY_KILL_LIMIT)
                {
                    return;
                }


                int constantlyKill =  pdcstc.shutdownValue;
                MultiKillData constnatlyData = null;
                m_multiKillDic.TryGetValue(constantlyKill,out constnatlyData);


                string constnatlyText = string.Empty;
                if (constnatlyData != null)
                {
                    constnatlyText = LanguageTextManager.GetString(constnatlyData.text);
                }
                else
                {
                    constnatlyText = LanguageTextManager.GetString("IDS_LEGENDARY");
                }
                SoundManager.Instance.PlaySoundEffect("Shutdown");
                onlyShutDownText = string.Format(LanguageTextManager.GetString("IDS_SHUTDOWN3"), pdcstc.murdererTempNickName, deadPlayerNickName, constnatlyText);
            }
            else if (pdcstc.shutdown == 1)//复仇
            {
                // The type 1 revenge banner only shows for the local player's kills.
                if (murderer != NetWorkManager.onlyUserName)
                {
                    return;
                }
                SoundManager.Instance.PlaySoundEffect("Revenge");
                onlyShutDownText = string.Format(LanguageTextManager.GetString("IDS_REVENGE2"), pdcstc.murdererTempNickName, deadPlayerNickName);           
            }
            else if (pdcstc.shutdown == 5)//掠夺土地
            {
                // Type 5 text depends on the team of the player with pdcstc.userId; if that player
                // is not found or is on another team, the text stays empty.
                var player = GamePlayManager.Instance.PlayerManager.GetPlayerByUserId(pdcstc.userId);
                if (null != player)
                {
                    TeamID teamID = player.SelfTeamID;
                    SoundManager.Instance.PlaySoundEffect("Shutdown");
                    if (teamID == TeamID.team_none)
                    {
                        onlyShutDownText = string.Format(LanguageTextManager.GetString("IDS_TEAMMATCH_KILLHVTPUSH01"), pdcstc.murdererTempNickName, deadPlayerNickName);  // "%s 中立玩家 抢夺 %s 的快报"
                    }
                    else if (teamID == TeamID.team_blue)
                    {
                        onlyShutDownText = string.Format(LanguageTextManager.GetString("IDS_TEAMMATCH_KILLHVTPUSH02"), pdcstc.murdererTempNickName, deadPlayerNickName);  // "%s 蓝色方 抢夺 %s 的快报"
                    }
                    else if (teamID == TeamID.team_yellow)
                    {
                        onlyShutDownText = string.Format(LanguageTextManager.GetString("IDS_TEAMMATCH_KILLHVTPUSH03"), pdcstc.murdererTempNickName, deadPlayerNickName);  // "%s 黄色方 抢夺 %s 的快报"
                    }
                }
            }
            // Reached for every nonzero shutdown type that passed its filter, including types not
            // matched above, which show an empty text.
            ShowOnlyShutDown(onlyShutDownText, murderer);
        }
    }


    private void ShowPopupScore(ulong userName,string text)
    {
        GamePlayManager.Instance.PlayerManager.TryShowPlayerGetScore(userName,text);
    }

    private void ShowOnlyShutDown(string text, ulong userName)
    {
        showingUserName = userName;
        isOnlyShutDownSHowing = true;
        // Cancelling first restarts the timer, so an older Invoke cannot clear the flag while a
        // newer banner is up.
        CancelInvoke("ResetShutdownShowing");
        Invoke("ResetShutdownShowing", MULTIKILL_ANI_LENGTH);

        // Only one banner is visible at a time, so the multi-kill one is hidden here.
        if (m_multiKillObj.activeSelf)
        {
            m_multiKillObj.SetActive(false);
        }
        m_onlyShutdownObj.SetActive(true);
        m_onlyShutdownText.text = text;
        if (null != m_onlyShutDownAnimator)
        {
            // Layer -1 plays the first state with that name in any layer, and time 0 starts it
            // from the beginning even if it is already playing.
            m_onlyShutDownAnimator.Play("UI_ani_ShutdownTip", -1, 0f);
        }
    }

    private void ShowMultiKill(string multikillText, string murderText, string deadText, string shutdownText, ulong userName)
    {
        showingUserName = userName;
        isMultiKillShowing = true;
        CancelInvoke("ResetMultiShowing");
        Invoke("ResetMultiShowing", MULTIKILL_ANI_LENGTH);
        m_onlyShutdownObj.SetActive(false);
        m_multiKillObj.SetActive(true);
        m_multiKillText.text = multikillText;
        m_murderText.text = murderText;
        m_deadText.text = deadText;
        m_shutdownText.text = shutdownText;
        // The shutdown line is visible only when a shutdown text was built.
        if (string.IsNullOrEmpty(shutdownText))
        {
            m_shutdownObj.SetActive(false);
        }
        else
        {
            m_shutdownObj.SetActive(true);
        }
        if (null != m_multiKillAnimator)
        {
            m_multiKillAnimator.Play("UI_ani_KillTip", -1, 0f);
        }
    }

    public void DisableAll()
    {
        // Without arguments this cancels every pending Invoke on this component, both reset timers
        // included.
        this.CancelInvoke();
        isMultiKillShowing = false;
        isOnlyShutDownSHowing = false;
        m_multiKillAnimator.SetTime(0);
        m_onlyShutDownAnimator.SetTime(0);
        m_multiKillObj.SetActive(false);
        m_onlyShutdownObj.SetActive(false);
    }

    [ContextMenu("TestMulti")]
    void TestMulti()
    {
    }

    [ContextMenu("TestOnlyShutdown")]
    void TestOnlyShutdown()
    {
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it breaks the string passed there.
    /// </summary>
    private void ResetMultiShowing()
    {
        isMultiKillShowing = false;
    }

    /// <summary>
    /// Also called by name through Invoke.
    /// </summary>
    private void ResetShutdownShowing()
    {
        isOnlyShutDownSHowing = false;
    }






}
