using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The share picture of a match: SetData and SetKillData fill its two cards (rank and score; a kill
/// record with area and kills), and OpenScreenShot / OpenKillScreenShot show one card, render the
/// picture camera into a texture a frame later, hide the card again and hand the texture on.
/// </summary>
public class ScreenShot : MonoBehaviour
{
    private static ScreenShot m_instance;

    public static ScreenShot Instance
    {
        get
        {
            return m_instance;
        }
    }

    private const int WIDTH = 1280;
    private const int HEIGHT = 720;

    public Camera m_camera;
    public GameObject m_normalContent;
    public Text m_rankText;
    public Text m_scoreText;
    public ScreenShotKillContent m_killContent;

    private RenderTexture m_renderTexture;

    void Awake()
    {
        m_instance = this;
    }

    /// <summary>
    /// rank counts from 0, as the row index of the game-over list.
    /// </summary>
    public void SetData(int rank, int score)
    {
        m_rankText.text = (rank + 1).ToString();
        m_scoreText.text = score.ToString();
    }

    public void SetKillData(uint area, uint killNum)
    {
        m_killContent.Refresh(area, killNum);
    }

    public void OpenScreenShot(Action<Texture2D> callback)
    {
        m_normalContent.SetActive(true);
        StartCoroutine(Shoot(() => m_normalContent.SetActive(false), callback));
    }

    public void OpenKillScreenShot(GameOverShareUIController.eKill kill, Action<Texture2D> callback)
    {
        m_killContent.Open(kill);
        StartCoroutine(Shoot(m_killContent.Close, callback));
    }

    IEnumerator Shoot(Action closeContent, Action<Texture2D> callback)
    {
        // Waits one frame so the card is laid out before the camera renders it.
        yield return null;

        if (m_renderTexture == null)
        {
            m_renderTexture = new RenderTexture(WIDTH, HEIGHT, 0);
        }
        m_camera.targetTexture = m_renderTexture;
        m_camera.Render();
        // ReadPixels reads from RenderTexture.active.
        RenderTexture.active = m_renderTexture;
        Texture2D tex = new Texture2D(WIDTH, HEIGHT, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, WIDTH, HEIGHT), 0, 0);
        tex.Apply();
        m_camera.targetTexture = null;
        RenderTexture.active = null;

        closeContent();
        callback(tex);
    }
}
