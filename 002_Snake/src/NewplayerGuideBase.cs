using UnityEngine;
using System.Collections.Generic;
using System;
/// <summary>
/// One integer grid cell on the preview path; local X and Z are found by multiplying x and y by
/// unit.
/// </summary>
[Serializable]
public class PreviewPoint
{
    public int x;
    public int y;
    public float distance;
    public PreviewPoint(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}
/// <summary>
/// Moves a preview snake along a path of grid points every frame and leaves footprints behind it.
/// Start loads colour and player data, expands the corner points into single cells, picks a colour,
/// tints the body regions and puts the character on the first cell. Update moves it at speed units
/// per second. Each time it passes a cell, it spawns or reshows a footprint at the previous cell,
/// then turns to face the next cell. At the end the footprints are hidden, the position resets and
/// MoveOver runs, so the path loops while m_allowMove is true.
/// </summary>
public class NewplayerGuideBase : MonoBehaviour
{
    /// <summary>
    /// These are inspector corner points; consecutive points must share either x or y, or the gap
    /// between them is not filled in.
    /// </summary>
    public PreviewPoint[] m_point;
    protected List<PreviewPoint> m_pointList;
    /// <summary>
    /// Footprints are keyed by the path index where they first appeared and are reactivated on
    /// later loops instead of being recreated.
    /// </summary>
    public Dictionary<int, PlayerBodyController> m_dicFoot = new Dictionary<int, PlayerBodyController>();
    protected Dictionary<int, ColorEntry> m_dicColorEntry;
    public MeshUV_Anim[] m_regions;
    public GameObject m_characterRoot;
    public GameObject m_lightRoot;
    [SerializeField]
    protected int index = -1;
    protected PlayerData m_playerData;
    public int m_colorId;
    protected int randomColorId;
    public GameObject m_footProfab;
    public GameObject m_neckRoot;
    public GameObject m_headProfab;
    /// <summary>
    /// At the default values one frame of 0.02 s moves 0.10825 × 0.02 × 2 ≈ 0.00433.
    /// </summary>
    public float speed = 2;//2个unit/s
    public float unit = 0.10825f;
    public bool m_allowMove;
    public bool m_allowCreatFoot;

    protected int m_laseFootID = -1;
    protected int m_laseHeadID = -1;
    /// <summary>
    /// moveDistance is the distance travelled since Reset; distance is the cumulative distance at
    /// which the next cell is reached.
    /// </summary>
    float moveDistance = 0;
    float distance = 0;
    Vector3 direction;
    bool m_skillActive = false;
    protected bool m_hadInit = false;
    // Use this for initialization
    void Start()
    {
        m_allowCreatFoot = true;
        m_allowMove = true;
        m_skillActive = false;
        // The order matters: the colour table and player data are needed by the colour pickers,
        // and Reset returns early unless FillPreviewPoint has built m_pointList.
        m_dicColorEntry = ConfigContainer.Instance.GetScriptableObject<ColorDataBase>(eConfigType.color).Get();
        m_playerData = GameDataMgr.Instance.GetGameData<PlayerData>(eGameDataType.player);
        FillPreviewPoint();
        InitRandomColorID();
        InitRegion();
        Init();
        Reset();
        m_hadInit = true;
    }

    public virtual void Init()
    {

    }

    public virtual void MoveOver()
    {

    }

    public virtual void MoveUpdate()
    {

    }

    public GameObject ResetHead(int headID)
    {
        CharacterItemEntry itemEntry = ConfigContainer.Instance.GetCharacterItemEntry(headID, eConfigType.characterHead);
        // The old head is destroyed before the lookup, so a failed lookup leaves no head and
        // returns null.
        if (m_headProfab != null)
        {
            Destroy(m_headProfab);
        }
        if (itemEntry == null || itemEntry.model == null)
        {
            TraceUtil.LogError(SystemModel.UI, "can`t get head model headid = " + headID, this);
            return null;
        }
        m_laseHeadID = headID;
        m_headProfab = Instantiate(itemEntry.model);
        m_headProfab.transform.SetParent(m_characterRoot.transform, false);
        // The head model must carry a PlayerHeadController.
        m_headProfab.GetComponent<PlayerHeadController>().Init(headID);
        TraceUtil.SetLayer(m_headProfab.transform, LayerMask.NameToLayer("Preview"));
        return m_headProfab;
    }

    public virtual void SetColor(PlayerBodyController pbc)
    {
        int colorid;
        // A non-zero m_colorId wins. Otherwise the player's current colour is used, or the random
        // colour when that is -1. An id missing from the table leaves pbc untouched.
        if (m_colorId != 0)
        {
            colorid = m_colorId;
        }
        else
        {
            colorid = m_playerData.mCurrentColorID == -1 ? randomColorId : m_playerData.mCurrentColorID;
        }
        ColorEntry colorEntry;
        if (m_dicColorEntry.TryGetValue(colorid, out colorEntry))
        {
            pbc.SetColor(colorEntry.hsvData);
        }
    }

    void InitRegion()
    {
        int colorid;
        if (m_colorId != 0)
        {
            colorid = m_colorId;
        }
        else
        {
            colorid = m_playerData.mCurrentColorID == -1 ? randomColorId : m_playerData.mCurrentColorID;
        }
        ColorEntry colorEntry = null;
        m_dicColorEntry.TryGetValue(colorid, out colorEntry);
        // Every region gets the same colour choice as SetColor and starts its idle animation at
        // frame 0.
        for (int i = 0; i < m_regions.Length; i++)
        {
            if (colorEntry != null)
            {
                m_regions[i].SetHSV(colorEntry.hsvData.hue, colorEntry.hsvData.saturation, colorEntry.hsvData.value);
            }
            m_regions[i].Play("Body_idle", null, 0, false);
        }
    }

    void InitRandomColorID()
    {
        List<ColorEntry> l_list = new List<ColorEntry>(m_dicColorEntry.Values);
        // Random.Range with integers excludes the upper bound, so the index always falls within
        // the list.
        int index = UnityEngine.Random.Range(0, l_list.Count);
        randomColorId = l_list[index].id;
    }

    void FillPreviewPoint()
    {
        m_pointList = new List<PreviewPoint>();
        // For each segment the start point and the cells between are added, but not the end point.
        // For example, (0,0)→(3,0) adds (0,0),(1,0),(2,0), and the next segment or the final line
        // adds (3,0).
        for (int i = 0; i < m_point.Length - 1; i++)
        {
            m_pointList.Add(m_point[i]);
            if (m_point[i + 1].y - m_point[i].y == 0)
            {
                int d = m_point[i + 1].x > m_point[i].x ? 1 : -1;
                int max = m_point[i + 1].x;
                int min = m_point[i].x + d;
                while (d * (max - min) > 0)
                {
                    m_pointList.Add(new PreviewPoint(min, m_point[i].y));
                    min += d;
                }
            }
            if (m_point[i + 1].x - m_point[i].x == 0)
            {
                int d = m_point[i + 1].y > m_point[i].y ? 1 : -1;
                int max = m_point[i + 1].y;
                int min = m_point[i].y + d;
                while (d * (max - min) > 0)
                {
                    m_pointList.Add(new PreviewPoint(m_point[i].x, min));
                    min += d;
                }
            }
        }
        // The last corner is added here, because the loop never adds a segment's end point.
        m_pointList.Add(m_point[m_point.Length - 1]);
    }

    void Update()
    {
        if (!m_allowMove)
        {
            return;
        }
        Move();
    }

    void Move(float distance)
    {
        m_characterRoot.transform.localPosition += direction * distance;
        moveDistance += distance;
    }

    void Move()
    {
        Vector3 v = direction * GetDistance();
        float magnitude = v.magnitude;
        // When this frame's step would pass the next cell, it is split into distance1, which
        // reaches the cell exactly, and distance2, which is applied after turning. For example,
        // 0.214 travelled toward 0.2165 with a 0.00433 step gives 0.0025 then 0.00183.
        if (moveDistance + magnitude > distance)
        {
            float distance1 = distance - moveDistance;
            float distance2 = moveDistance + magnitude - distance;
            Move(distance1);
            index++;
            // UpdateDirection reads index + 1, so the loop must stop at the last cell; the
            // leftover distance2 is dropped when the path restarts.
            if (index >= m_pointList.Count - 1)
            {
                HideFoot();
                Reset();
                MoveOver();
                return;
            }
            // The footprint is placed before the direction changes, at the cell just left behind.
            SetFoot();
            MoveUpdate();
            UpdateDirection();
            Move(distance2);
        }
        else
        {
            Move(magnitude);
        }
    }

    private void UpdateDirection()
    {
        // If both axes differ, the y direction wins because it is assigned last; with no
        // difference the old direction is kept.
        int x = m_pointList[index + 1].x - m_pointList[index].x;
        if (x > 0)
        {
            direction = Vector3.right;
        }
        if (x < 0)
        {
            direction = Vector3.left;
        }
        int y = m_pointList[index + 1].y - m_pointList[index].y;
        if (y > 0)
        {
            direction = Vector3.forward;
        }
        if (y < 0)
        {
            direction = Vector3.back;
        }
        // Every step is assumed to be exactly one unit long, so cell index + 1 is reached after
        // unit × (index + 1) of total travel.
        distance = unit * (index + 1);
        m_characterRoot.transform.localRotation = Quaternion.Euler(0, GetAngle(), 0);
    }

    private float GetAngle()
    {
        // Right (x=1) gives -90, left gives 90, back gives -90 × 0 = 0, and forward gives -180.
        if (direction != Vector3.forward)
        {
            return -90 * direction.x;
        }
        else
        {
            return -180 * direction.z;
        }
    }

    float GetDistance()
    {
        return unit * Time.deltaTime * speed;
    }

    public virtual void Reset()
    {
        if (m_pointList == null)
        {
            return;
        }
        index = 0;
        moveDistance = 0;
        distance = 0;
        // The character snaps to the first cell and faces the second, so the next Update starts a
        // fresh loop.
        m_characterRoot.transform.localPosition = new Vector3(unit * m_pointList[0].x, 0, unit * m_pointList[0].y);
        UpdateDirection();
    }

    void SetFoot()
    {
        // No footprint is placed for the starting cell. A footprint always marks cell index - 1,
        // trailing one cell behind the head.
        if (index < 1)
        {
            return;
        }
        if (!m_allowCreatFoot)
        {
            return;
        }
        PlayerBodyController pbc;
        if (!m_dicFoot.TryGetValue(index, out pbc))
        {
            GameObject footPrint = Instantiate(m_footProfab) as GameObject;
            TraceUtil.SetLayer(footPrint.transform, LayerMask.NameToLayer("Preview"));
            footPrint.transform.name = index.ToString();
            footPrint.transform.SetParent(m_neckRoot.transform, false);
            footPrint.transform.localPosition = new Vector3(unit * m_pointList[index - 1].x, 0, unit * m_pointList[index - 1].y);
            // Footprints are scaled to 0.8 of the prefab size.
            footPrint.transform.localScale = Vector3.one * 0.8f;
            pbc = footPrint.GetComponent<PlayerBodyController>();
            footPrint.SetActive(true);
            m_dicFoot.Add(index, pbc);
            // The colour is applied after the footprint is registered in m_dicFoot.
            SetColor(pbc);
        }
        else
        {
            pbc.gameObject.SetActive(true);
        }
        if (m_skillActive)
        {
            // A new or reshown footprint matches the transparency that ApplySkill gives existing
            // ones.
            pbc.m_meshAnim.SetAlpha(0.3f);
        }
        pbc.PlayBirthAnim();
    }

    void HideFoot()
    {
        // Footprints are only deactivated and stay in m_dicFoot, so SetFoot reuses them on the
        // next loop.
        foreach (var item in m_dicFoot)
        {
            item.Value.gameObject.SetActive(false);
        }
    }

    public void ApplySkill(bool isActive)
    {
        // The flag is kept so that footprints shown later also get alpha 0.3, while the existing
        // ones are updated here.
        m_skillActive = isActive;
        if (isActive)
        {
            SetFootAlpha(0.3f);
        }
        else
        {
            SetFootAlpha(1);
        }
    }

    private void SetFootAlpha(float v)
    {
        foreach (var item in m_dicFoot)
        {
            item.Value.m_meshAnim.SetAlpha(v);
        }
    }
}
