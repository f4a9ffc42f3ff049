/*
 * Sizes a single text banner to fit its text and slides it to the left with a position tween. When
 * the tween ends the object is destroyed, so each instance runs only once. Setup must come before
 * StartMove, which uses the width that Setup computes.
 */
using uTools;
using UnityEngine;
using UnityEngine.UI;


public class BSTextController : MonoBehaviour
{
    private const float SIDE_BARGIN = 5;

    private const float MOVE_DURATION = 15;

    [SerializeField]
    private Image m_bg;

    [SerializeField]
    private Text m_text;

    [SerializeField]
    private uTweenPosition m_tweenPosition;

    [SerializeField]
    private ContentSizeFitter m_fitter;

    private float m_width;

    private Vector3 m_startPoint;

    public float Width
    {
        get
        {
            return m_width;
        }
    }

    private void Awake()
    {
        m_tweenPosition.onFinished.AddListener(OnFinish);
    }

    public void Setup(string str)
    {
        m_text.text = str;
        m_fitter.SetLayoutHorizontal();
        // The fitter is applied first so that the text's width is current. For example, a text 100
        // wide gives a width of 110, with 5 on each side.
        m_width = m_text.rectTransform.sizeDelta.x + (SIDE_BARGIN * 2);
        m_bg.rectTransform.sizeDelta = new Vector2(m_width, m_bg.rectTransform.sizeDelta.y);
    }

    public void StartMove(Vector3 startPoint)
    {
        m_startPoint = startPoint;
        m_tweenPosition.from = m_startPoint;
        Vector3 endPoint = new Vector3(-640 - m_width / 2, m_startPoint.y, 0);
        m_tweenPosition.to = endPoint;
        m_tweenPosition.duration = MOVE_DURATION;
        m_tweenPosition.PlayForward();
    }

    private void OnFinish()
    {
        Destroy(gameObject);
    }
}
