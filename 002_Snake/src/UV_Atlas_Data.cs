/*
 * Asset describing a material's sprite-sheet grid. Fill maps each frame index to a cell index
 * counted from the bottom row, so frame order starts at the top row, and it stores the fractional
 * size of one row and one column.
 */
using UnityEngine;

public class UV_Atlas_Data : ScriptableObject
{
    public Material mat;

    public int totalRow; //总行数（y轴）

    public int totalCell; // 总列数（x轴）

    public float preRowLength; //每行的长度（百分比）

    public float preCellLength; //(0~1)每列的宽除于总列数的长度(百分比)

    public int[] localFrame;  //每个帧位的 顺序标志


    public bool Fill()
    {
        // Returns false without a material or with a non-positive grid size, leaving existing
        // values unchanged.
        if (mat == null || this.totalCell <= 0 || this.totalRow <= 0)
        {
            return false;
        }
        int totalCount = totalRow * totalCell;
        localFrame = new int[totalCount];
        for (int i = 0; i < totalCount; i++)
        {
            int row = (int)(i / totalCell);
            int column = i % totalCell;
            // For example, with 2 rows and 3 columns, frames 0 to 2 map to cells 3 to 5 and frames
            // 3 to 5 map to cells 0 to 2.
            localFrame[i] = ((totalRow - row - 1) * totalCell) + column;
        }

        this.preRowLength = 1f / totalRow;
        this.preCellLength = 1f / totalCell;
        return true;
    }
}
