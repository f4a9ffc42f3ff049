/*
 * Animates one star on a settlement screen with uTools tweens. The born animation scales it in and
 * plays the alpha tween in reverse, while the die animation scales it away and plays the alpha
 * forward. Move tweens start from the star's current anchored position. Enabling the object
 * rewinds the tweens and hides the effect, so each showing starts from the same state.
 */
using UnityEngine;
using uTools;
using UnityEngine.UI;

public class RankSettltmentStarContent : MonoBehaviour {
    public GameObject m_starBg;
    public GameObject m_star;
    public GameObject m_starFX;

    [SerializeField]
    private Text m_kingStarCountText;

    [SerializeField]
    private uTweener m_bornScaleTween;
    [SerializeField]
    private uTweener m_bornAlphaTween;
    [SerializeField]
    private uTweener m_dieScaleTween;
    [SerializeField]
    private uTweener m_dieAlphaTween;

    [SerializeField]
    private uTweenPosition m_bornMoveTween;
    [SerializeField]
    private uTweenPosition m_dieMoveTween;

    [SerializeField]
    private uTweener m_bornAlphaMoveTween;

    private int m_index;
	
    public void OnEnable()
    {
        Reset();
    }

    public void Reset()
    {
        m_starFX.SetActive(false);
        m_bornAlphaMoveTween.ResetToReverse();
        m_dieScaleTween.ResetToBeginning();
        m_bornAlphaTween.ResetToBeginning();
    }

    public void PlayBornStarAnim()
    {
        gameObject.SetActive(true);
        m_star.SetActive(true);
        m_bornScaleTween.ResetToBeginning();
        m_bornScaleTween.PlayForward();
        m_bornAlphaTween.PlayReverse();

        // Turning the effect off before turning it on re-enables it even if it was already active,
        // so anything it starts on enable runs again.
        m_starFX.SetActive(false);
        m_starFX.SetActive(true);
    }

    public void PlayDieStarAnim()
    {
        m_dieScaleTween.PlayForward();
        m_bornAlphaTween.PlayForward();

        m_starFX.SetActive(true);
    }
    public void PlayBornMove()
    {
        // The move starts from wherever the star currently sits rather than a fixed point, so it
        // follows any earlier layout or tween.
        m_bornMoveTween.from = (transform as RectTransform).anchoredPosition3D;
        m_bornMoveTween.PlayForward();
        m_bornAlphaMoveTween.PlayForward();
    }
    public void PlayDieMove()
    {
        m_star.SetActive(false);
        m_dieMoveTween.from = (transform as RectTransform).anchoredPosition3D;
        m_dieMoveTween.PlayForward();
        m_bornAlphaMoveTween.PlayReverse();
    }

    public void SetKingText(int count)
    {
        // A count of 0 leaves both the star and the text unchanged, as does a missing text
        // reference.
        if (m_kingStarCountText != null && count != 0)
        {
            m_star.SetActive(count != 0);
            m_kingStarCountText.text = count.ToString();
        }
    }

}
