/*
 * Calls SetActive(false) on the SpriteRenderer it is given.
 */
using UnityEngine;

public class GameObjInActive : MonoBehaviour
{
    public void Execute(SpriteRenderer sprite)
    {
        sprite.SetActive(false);
    }
}
