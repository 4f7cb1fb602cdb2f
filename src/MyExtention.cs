using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Extension methods used across the game.
/// </summary>
public static class MyExtention
{
    /// <summary>
    /// True when both lists hold the same values in the same order.
    /// </summary>
    public static bool ListEqual<T>(this List<T> self, List<T> other)
    {
        return self.SequenceEqual(other);
    }

    /// <summary>
    /// Shows and plays the effect, or stops and hides it; withchildren passes on to Play/Stop.
    /// </summary>
    public static void SetActive(this ParticleSystem self, bool isactive, bool withchildren)
    {
        if (isactive)
        {
            self.gameObject.SetActive(true);
            self.Play(withchildren);
        }
        else
        {
            self.Stop(withchildren);
            self.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows or hides the sprite's object; with iscolor it is also tinted white when active and
    /// grey when not.
    /// </summary>
    public static void SetActive(this UIBasicSprite self, bool iscolor, bool isactive)
    {
        if (iscolor)
        {
            self.color = isactive ? Color.white : Color.gray;
        }
        self.gameObject.SetActive(isactive);
    }

    /// <summary>
    /// The T components below self, inactive ones too when includeInactive; self's own are left out.
    /// </summary>
    public static List<T> GetAllChildren<T>(this Transform self, bool includeInactive) where T : Component
    {
        return self.GetComponentsInChildren<T>(includeInactive).Where(child => child.transform != self).ToList();
    }

    /// <summary>
    /// Sets only the alpha of the sprite's colour.
    /// </summary>
    public static void SetColor(this SpriteRenderer self, float alpha)
    {
        Color color = self.color;
        color.a = alpha;
        self.color = color;
    }

    /// <summary>
    /// Shows or hides the sprite's object.
    /// </summary>
    public static void SetActive(this SpriteRenderer self, bool isactive)
    {
        self.gameObject.SetActive(isactive);
    }

    /// <summary>
    /// A copy of self with y replaced.
    /// </summary>
    public static Vector3 SetY(this Vector3 self, float y)
    {
        self.y = y;
        return self;
    }

    /// <summary>
    /// The strings joined with no separator.
    /// </summary>
    public static string Join(this List<string> self)
    {
        return string.Concat(self);
    }
}
