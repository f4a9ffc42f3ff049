using UnityEngine;
using UnityEngine.UI;

public class PlayerScoreController : MonoBehaviour {
    [SerializeField]
    private RectTransform m_rectTrans;
    [SerializeField]
    private Text m_scoreText;
    [SerializeField]
    private Animator m_animator;

    public void PlayScore(string text)
    {
        m_scoreText.text = text;
        // The animator is optional, so without it only the text changes.
        if (null != m_animator)
        {
            // Plays from the start so that a new score restarts the pop-up even while the previous one is
            // still playing.
            m_animator.Play("UI_ani_Score", -1, 0f);
        }
    }

    public void SetPos(Vector2 pos)
    {
        m_rectTrans.anchoredPosition = pos;
    }
}
