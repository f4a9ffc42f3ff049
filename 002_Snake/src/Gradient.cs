/*
 * Tints a UI graphic with a vertical gradient each time its mesh is rebuilt. ModifyMesh copies the
 * triangle vertex stream out of the VertexHelper, ModifyVertices finds the lowest and highest
 * vertex y and blends each vertex from bottomColor to topColor by its height, and the stream then
 * replaces the old geometry. SetColor and SetAlpha only change the stored colors, which take
 * effect when the mesh is next rebuilt.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.EventSystems;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    [SerializeField]
    private Color32 topColor = Color.white;
    [SerializeField]
    private Color32 bottomColor = Color.black;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }
        List<UIVertex> vertices = new List<UIVertex>();
        vh.GetUIVertexStream(vertices);

        ModifyVertices(vertices);

        // Clear comes first so the recolored triangles replace the old geometry rather than being
        // added to it.
        vh.Clear();
        vh.AddUIVertexTriangleStream(vertices);
    }

    public void SetColor(Color tc, Color bc)
    {
        topColor = tc;
        bottomColor = bc;
    }

    public void SetAlpha(float _alpha)
    {

        Color32 color = topColor;
        // Example: an alpha of 0.5 gives 127.5, which the byte cast truncates to 127.
        color.a = (byte)(_alpha * 255);
        topColor = color;
        color = bottomColor;
        color.a = (byte)(_alpha * 255);
        bottomColor = color;
    }

    public void ModifyVertices(List<UIVertex> vertexList)
    {
        if (!IsActive())
        {
            return;
        }

        int count = vertexList.Count;
        if (count > 0)
        {
            float bottomY, topY;
            UIVertex vertex = vertexList[0];
            bottomY = vertex.position.y;
            vertex = vertexList[0];
            topY = vertex.position.y;
            for (int i = 1; i < count; i++)
            {
                vertex = vertexList[i];
                float y = vertex.position.y;
                if (y > topY)
                {
                    topY = y;
                }
                else if (y < bottomY)
                {
                    bottomY = y;
                }
            }

            float uiElementHeight = topY - bottomY;

            for (int i = 0; i < count; i++)
            {
                vertex = vertexList[i];
                // Example: with bottomY 0 and topY 40, a vertex at y 10 gets a color 25% of the
                // way from bottomColor to topColor.
                vertex.color = Color32.Lerp(bottomColor, topColor, (vertex.position.y - bottomY) / uiElementHeight);
                vertexList[i] = vertex;
            }
        }
    }
}
