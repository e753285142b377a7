using UnityEngine;
using System;

/// <summary>
/// classe che contiene tutti i frame dell'animazione
/// </summary>
[Serializable]
public class AnimationFrames
{
    public string name;
    public Sprite[] frames;
    public Sprite[] GetFrames()
    {
        return frames;
    }
}
