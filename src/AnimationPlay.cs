/*
 * Plays the assigned Animation component. A null or empty name plays its default clip, and any
 * other name plays that clip. Nothing happens when no Animation is assigned.
 */
using UnityEngine;

public class AnimationPlay : MonoBehaviour
{
    [SerializeField]
    private Animation self;

    public void Play()
    {
        this.Play(null);
    }

    public void Play(string animaname)
    {
        if (this.self != null)
        {
            if (string.IsNullOrEmpty(animaname))
            {
                this.self.Play();
            }
            else
            {
                this.self.Play(animaname);
            }
        }
    }
}
