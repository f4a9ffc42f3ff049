/*
 * Shows one team-command effect and hides it again after m_duration seconds of real time, checked
 * each frame. The effect is chosen by casting the order type to an index into m_effects.
 */
using UnityEngine;

public class TeamCmdEffectController : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_effects;

    public float m_duration = 3;
    bool effectOn = false;
    float lanchTime = 0;

    void Start()
    {
        DisableAll();
    }

    void Update()
    {
        if (effectOn)
        {
            // Time.realtimeSinceStartup is not scaled by Time.timeScale, so the timeout still runs
            // out when the game is slowed or paused.
            float curTime = Time.realtimeSinceStartup;
            if (curTime - lanchTime >= m_duration)
            {
                DisableAll();
                effectOn = false;
            }
        }
    }

    public void ShowWithType(TeamOrderButton.TeamOrderType type)
    {
        effectOn = true;
        lanchTime = Time.realtimeSinceStartup;

        DisableAll();
        m_effects[(int)type].SetActive(true);
    }

    private void DisableAll()
    {
        for(int i = 0;i < m_effects.Length;++i)
        {
            m_effects[i].SetActive(false);
        }
    }

    public void Reset()
    {
        DisableAll();
    }
}
