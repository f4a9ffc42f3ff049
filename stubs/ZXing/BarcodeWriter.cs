// Stand-in for the Unity build of ZXing.Net: its non-generic BarcodeWriter, which renders to
// UnityEngine.Color32[]. The encoding is done by the ZXing.Net package; Color32Renderer turns the
// encoded matrix into pixels, row by row from the matrix's first row.
using UnityEngine;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
    public class BarcodeWriter : BarcodeWriter<Color32[]>
    {
        public BarcodeWriter()
        {
            Renderer = new Color32Renderer();
        }
    }

    public class Color32Renderer : IBarcodeRenderer<Color32[]>
    {
        public Color32 Foreground = new Color32(0, 0, 0, 255);
        public Color32 Background = new Color32(255, 255, 255, 255);

        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content)
        {
            return Render(matrix, format, content, null);
        }

        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            Color32[] result = new Color32[matrix.Width * matrix.Height];
            int offset = 0;
            for (int y = 0; y < matrix.Height; y++)
            {
                for (int x = 0; x < matrix.Width; x++)
                {
                    result[offset++] = matrix[x, y] ? Foreground : Background;
                }
            }
            return result;
        }
    }
}
