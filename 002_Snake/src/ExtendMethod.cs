using UnityEngine;

public static class ExtendMethod
{
    /// <summary>
    /// Puts the object and everything under it on the given layer.
    /// </summary>
    public static void ChangeLayerRecursively(this Transform trans, int layer)
    {
        trans.gameObject.layer = layer;
        for (int i = 0; i < trans.childCount; i++)
        {
            trans.GetChild(i).ChangeLayerRecursively(layer);
        }
    }
}
