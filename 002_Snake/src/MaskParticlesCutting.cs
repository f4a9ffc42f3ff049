/*
 * Writes this RectTransform's world-space bounds into every child particle system's material as
 * _MinX, _MinY, _MaxX and _MaxY, first swapping in shader if one is set. SetParticlesCutting must
 * be called again after the panel moves or resizes.
 */
using UnityEngine;

public class MaskParticlesCutting : MonoBehaviour
{
    public Shader shader = null;
    public void SetParticlesCutting()
    {
        Vector3[] points = new Vector3[4];
        RectTransform rectTrans = transform as RectTransform;
        rectTrans.GetWorldCorners(points);
        float min_x = points[0].x;
        float min_y = points[0].y;
        float max_x = points[2].x;
        float max_y = points[2].y;

        ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>();
        foreach(ParticleSystem ps in pss)
        {
            // Because sharedMaterial is edited, the values reach every renderer that shares this
            // material.
            Material psM = ps.GetComponent<Renderer>().sharedMaterial;
            if (shader != null)
            {
                psM.shader = shader;
            }
            psM.SetFloat("_MinX", min_x);
            psM.SetFloat("_MinY", min_y);
            psM.SetFloat("_MaxX", max_x);
            psM.SetFloat("_MaxY", max_y);
        }

        
    }
}
