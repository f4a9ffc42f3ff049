/*
 * Draws one fixed-rank row of the in-game leaderboard: Init parents it and sets the rank label,
 * badge and colors once, while Refresh updates name and score and recolors only when the row
 * switches between the local player and someone else.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameRankContent : MonoBehaviour
{
    [SerializeField]
    private GameObject[] mRankGround;
    [SerializeField]
    private Text mName;
    [SerializeField]
    private Text mScore;
    [SerializeField]
    private Text mRank;
    [SerializeField]
    private Outline mRankOutline;

    /// <summary>
    /// Starts false, so a Refresh with the default flag does not recolor.
    /// </summary>
    private bool mIsMyData = false;//是否是自己

    private int mRankIndex=0;

    public void Init(int rank, Transform parent)
    {
        mRank.text = rank.ToString();
        this.transform.SetParent(parent, false);

        mRankIndex = rank;
        SetInfo(rank);
        this.transform.name = rank.ToString();
    }

    public void Refresh(string name, int score,bool isMyData =false)
    {
        mName.text = name;
        mScore.text = score.ToString();

        bool changed = mIsMyData != isMyData;

        if (changed)
        {
            mIsMyData = isMyData;
            Color color =isMyData? ColorConfig.INGAMEUI_CONTENT_GREEN: GetRankColor();

            mName.color = color;
            // Ranks 1 to 3 keep the rank label color and outline set in SetInfo; only lower rows
            // recolor it.
            if (mRankIndex  > 3)
            {
                mRank.color = color;
            }
        }

    }

    private Color GetRankColor()
    {
        // Any rank outside 1 to 7, including 0, falls to the default color.
        switch (mRankIndex)
        {
            case 1:
                return ColorConfig.INGAMEUI_RANK1;
            case 2:
                return ColorConfig.INGAMEUI_RANK2;
                case 3:
                return ColorConfig.INGAMEUI_RANK3;
                case 4:
                case 5:
                return ColorConfig.INGAMEUI_RANK4TO5;
                case 6:
                case 7:
                return ColorConfig.INGAMEUI_RANK6TO7;
            default:
                return ColorConfig.INGAMEUI_RANK8TO10;
        }

    }

    private void SetInfo(int rank)
    {
        for (int i = 0; i < mRankGround.Length; i++)
        {
            // Shows only the badge at index rank-1; a rank beyond the array shows none.
            mRankGround[i].SetActive(i == rank-1);
        }

        Color color = GetRankColor();
            if (rank <= 3)
            {
                mRankOutline.enabled = true;
                mRank.color = ColorConfig.INGAMEUI_RANK1;
                mName.color = color;
            }
           else
            {
                mRankOutline.enabled = false;
                mRank.color = color;
                mName.color = color;
            }
    }

    public void Active()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
