/*
 * Shows a splash object for m_splashTime seconds after startup, then loads the scene named by
 * m_JumpSceneName. Both this component and the splash object survive that scene load until
 * DestroySplashAndSelf removes them. Instance returns the last BootManager to run Awake.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BootManager : MonoBehaviour
{
    /// <summary>
    /// 游戏要跳转到的场景名
    /// </summary>
    public string m_JumpSceneName = "11";
    public float m_splashTime = 2;
    public GameObject m_splashObject;

    /// <summary>
    /// this singoton of bootManeer ,it Root of Apllication from boot manager
    /// </summary>
    private static BootManager m_instance; 
    public static BootManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void Start()
    {
        // Keeping these two alive lets the splash stay visible over the scene that loads next.
        DontDestroyOnLoad(this);
        DontDestroyOnLoad(m_splashObject);
        StartCoroutine(JumpToGameInSecods(m_splashTime));
    }

    IEnumerator JumpToGameInSecods(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        SceneManager.LoadScene(m_JumpSceneName);

    }

    public void DestroySplashAndSelf()
    {
        Destroy(m_splashObject);
        Destroy(this.gameObject);
    }
}
