/*
 * Loads sprites by Resources path through a SpriteRenderer asset and caches them under the
 * requested name in one shared instance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>  
/// 资源管理器  
/// </summary>  
public class ResourceManager
{
    private readonly string DEFAULT_SPRITE = "Sprites/CharacterBody/characterHead20001";
    private Dictionary<string, Sprite> dicSprite = new Dictionary<string, Sprite>();

    private static ResourceManager _instance = null;
    /// <summary>  
    /// 获取单例  
    /// </summary>  
    public static ResourceManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new ResourceManager();
            return _instance;
        }
    }

    /// <summary>
    /// A path that fails to load falls back to the default sprite and caches it under the requested
    /// name, so later calls skip Resources. If the default is also absent, render stays null and
    /// reading its sprite throws NullReferenceException.
    /// </summary>
    public Sprite LoadSprite(string name)
    {
        Sprite spr = null;
        if (!dicSprite.TryGetValue(name, out spr))
        {
            SpriteRenderer render = Resources.Load<SpriteRenderer>(name);
            if (render == null)
            {
                render = Resources.Load<SpriteRenderer>(DEFAULT_SPRITE);
            }
            spr = render.sprite;
            dicSprite.Add(name, spr);
        }
        return spr;
    }

}
