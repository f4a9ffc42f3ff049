/*
 * Steps a quad through the cells of a sprite sheet with totleRow rows and totleCell columns. Start
 * builds localIndex, which maps frame order counted from the top row onto UV cell order counted
 * from the bottom. Update then advances currentIndex from startIndex to endIndex, wrapping back,
 * and rewrites the four UVs on each step.
 */
using UnityEngine;

public class MeshUV : MonoBehaviour
{

    public int startIndex;
    public int endIndex;
    private int currentIndex;

    public int totleRow;
    public int totleCell;

    public int fbs = 10;
    private int currentFbs;

    MeshFilter mf;

    float preCellLength;
    float preRowLength;
    Vector2[] uv;

    int[] localIndex;

    int totleNum;




    // Use this for initialization
    void Start()
    {
        mf = GetComponent<MeshFilter>();

        preCellLength = 1.0f / totleCell;
        preRowLength = 1.0f / totleRow;
        uv = mf.mesh.uv;

        totleNum = totleCell * totleRow;
        localIndex = new int[totleNum];
        for (int i = 0; i < totleNum; i++)
        {
            //有多少行
            int row = i / totleCell;
            //当前处于多少列
            int index = i % totleCell;

            // Example: with 4 rows and 3 columns, frame i = 0 is in row 0, so (4 - 0 - 1) * 3 + 0
            // = 9, the leftmost cell of the top UV row.
            localIndex[i] = (totleRow - row - 1 )* totleCell + index;
        }

        currentIndex = startIndex;
        UpdateMeshUV();

        for (int i = 0; i < mf.mesh.triangles.Length; i++)
        {
            Debug.LogError(mf.mesh.triangles[i]);
        }
        
    }

    void UpdateMeshUV()
    {
        //找到位置
        int index = localIndex[currentIndex - 1];
        //有多少行
        int row = index / totleCell;
        //当前处于多少列
        int cell = index % totleCell;

        // Corner order is 0 lower-left, 1 upper-right, 2 lower-right and 3 upper-left of the
        // chosen cell.
        uv[3].y = (row + 1) * preRowLength;
        uv[3].x = cell * preCellLength;

        uv[2].y = row * preRowLength;
        uv[2].x = (cell + 1) * preCellLength;

        uv[1].y = (row + 1) * preRowLength;
        uv[1].x = (cell + 1) * preCellLength;

        uv[0].y = row * preRowLength;
        uv[0].x = cell * preCellLength;

        mf.mesh.uv = uv;
    }


    bool UpdateFbs()
    {
        // The counter runs from 0 to fbs + 1 before the advance fires, so a new cell appears every
        // fbs + 2 rendered frames, for example every 12 frames with fbs 10.
        if (currentFbs > fbs)
        {
            currentFbs = 0;
            currentIndex = currentIndex + 1 > endIndex ? startIndex : currentIndex + 1;
            return true;
        }
        currentFbs++;
        return false;
    }


    // Update is called once per frame
    void Update()
    {
        if (UpdateFbs())
        {
            UpdateMeshUV();
        }


    }

}
