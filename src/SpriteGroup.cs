/*
 * Each LateUpdate pushes the serialized color or alpha onto every renderer in groups, then raises
 * the matching event with that value, so animating this one field drives the whole group. With
 * ExecuteInEditMode this also runs in the editor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[ExecuteInEditMode]
public class SpriteGroup : MonoBehaviour
{
    [SerializeField]
    private Type animatype;

    [SerializeField]
    private StageExtension.ChangeAlpha OnChangeAlpha;

    [SerializeField]
    private StageExtension.ChangeColor OnChangeColor;

    [SerializeField]
    private Color color = Color.white;

    [SerializeField]
    private float alpha = 1f;

    [SerializeField]
    private List<SpriteRenderer> groups = new List<SpriteRenderer>();

    /// <summary>
    /// LateUpdate runs after Animator evaluation, so the value applied is this frame's animated
    /// one.
    /// </summary>
    private void LateUpdate()
    {
        if (animatype == Type.Alpha)
        {
            SetSpriteGroupAlpha(alpha);
            // GetPersistentEventCount counts only listeners set in the inspector, so listeners
            // added at runtime with AddListener do not by themselves make the event fire.
            if (OnChangeAlpha != null && OnChangeAlpha.GetPersistentEventCount() > 0)
            {
                OnChangeAlpha.Invoke(alpha);
            }
        }
        else if (animatype == Type.Color)
        {
            SetSpriteGroupColor(color);
            if (OnChangeColor != null && OnChangeColor.GetPersistentEventCount() > 0)
            {
                OnChangeColor.Invoke(color);
            }
        }
    }

    private void SetSpriteGroupColor(Color value)
    {
        for (int i = 0; i < groups.Count; i++)
        {
            // Destroyed or empty slots are skipped.
            if (groups[i] != null)
            {
                groups[i].color = value;
            }
        }
    }

    private void SetSpriteGroupAlpha(float value)
    {
        for (int i = 0; i < groups.Count; i++)
        {
            if (groups[i] != null)
            {
                groups[i].SetColor(value);
            }
        }
    }

    public enum Type
    {
        Color,
        Alpha,
    }
}
