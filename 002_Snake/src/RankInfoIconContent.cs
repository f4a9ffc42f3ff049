/*
 * Holds one instantiated rank icon. It loads the level sprite at its native size and, when given
 * an effect prefab, replaces any previous effect instance with a new one under the effect root.
 * The canvas's sort override is on only while an effect is requested. group is written by
 * RankInfoContent and read back to decide whether this instance can be reused.
 */
using UnityEngine;
using UnityEngine.UI;
using Snake.GameData;

public class RankInfoIconContent : MonoBehaviour {

    [SerializeField]
    private Canvas m_canvas;
    [SerializeField]
    private Image m_rankLevelImage;
    [SerializeField]
    private GameObject m_effectRoot;

    [SerializeField]
    private int m_group;
    public int group
    {
        get
        {
            return m_group;
        }
        set
        {
            m_group = value;
        }
    }

    private GameObject m_effect;

    public void SetRankIconImage(string levelPath, GameObject effectPrefab = null)
    {
        if (m_rankLevelImage != null)
        {
            m_rankLevelImage.sprite = ResourceManager.Instance.LoadSprite(levelPath);
            m_rankLevelImage.SetNativeSize();
        }

        if (effectPrefab != null)
        {
            if (m_effect != null)
            {
                Destroy(m_effect);
            }

            // Override sorting makes this canvas use its own sorting order rather than the parent
            // canvas's while the effect is attached.
            m_canvas.overrideSorting = true;

            m_effect = Instantiate(effectPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            m_effect.transform.SetParent(m_effectRoot.transform, false);
        }
        else
        {
            m_canvas.overrideSorting = false;
        }
    }
}
