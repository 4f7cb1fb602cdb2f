using System;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;

/// <summary>
/// The active scene's name and stage number. Stage scenes are named "Stage" and two digits.
/// </summary>
public static class SceneMerge
{
    /// <summary>
    /// The stage scenes in the build.
    /// </summary>
    private static readonly string[] stages =
    {
        "Stage01", "Stage02", "Stage03", "Stage04", "Stage05", "Stage06", "Stage07", "Stage08",
    };

    public static string GetActiveSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }

    /// <summary>
    /// The number the active scene's name ends with, e.g. 5 in "Stage05"; 0 when it has none.
    /// </summary>
    public static int GetActiveSceneID()
    {
        int id;
        return int.TryParse(SceneNumber(), out id) ? id : 0;
    }

    /// <summary>
    /// prefix followed by the active scene's number as written, e.g. "stage_05" in "Stage05".
    /// </summary>
    public static string GetActiveSceneID(string prefix)
    {
        return PublicMethod.StringBuild(prefix, SceneNumber());
    }

    public static bool IsStage(string scenename)
    {
        return Array.IndexOf(stages, scenename) >= 0;
    }

    private static string SceneNumber()
    {
        return Regex.Match(GetActiveSceneName(), @"\d+$").Value;
    }
}
