/*
 * Lets callers write go.IsActive(flag), which only calls SetActive with that flag.
 */
using UnityEngine;

public static class GameObjectExtention
{
    public static void IsActive(this GameObject self, bool isactive)
    {
        self.SetActive(isactive);
    }
}
