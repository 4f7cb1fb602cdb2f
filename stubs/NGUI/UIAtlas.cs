// Stand-in for NGUI's UIAtlas and its sprite data: the names and pixel sizes of the sprites the atlas holds.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UISpriteData
{
    public string name;
    public int width;
    public int height;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name)
    {
        foreach (var sprite in spriteList) if (sprite.name == name) return sprite;
        return null;
    }
}
