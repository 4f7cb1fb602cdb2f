// Stand-in for the Audio Toolkit's AudioController and AudioObject: sound is a device here, so the scene's controller only remembers what plays and the volumes set.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A sound that was started: a sound effect plays for its clip's length (1 s: no clip is loaded), music until it is stopped.</summary>
public class AudioObject
{
    internal string audioID;
    internal bool isMusic;
    internal bool stopped;
    internal float startTime;

    public float clipLength { get { return 1f; } }
    public float volume { get; set; } = 1f;

    internal bool playing { get { return !stopped && (isMusic || Time.time < startTime + clipLength); } }
}

/// <summary>The static calls act on the controller in the scene; with none there, nothing plays and Play returns null.</summary>
public class AudioController : SingletonMonoBehaviour<AudioController>
{
    /// <summary>Every audio ID started, sounds and music, in order, for the host to read.</summary>
    public readonly List<string> played = new List<string>();

    readonly List<AudioObject> objects = new List<AudioObject>();
    readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();
    float globalVolume = 1f;
    AudioObject music;
    bool musicPaused;

    AudioObject Begin(string audioID, bool isMusic)
    {
        played.Add(audioID);
        var o = new AudioObject { audioID = audioID, isMusic = isMusic, startTime = Time.time };
        objects.RemoveAll(x => !x.playing);
        objects.Add(o);
        return o;
    }

    public static AudioObject Play(string audioID)
    {
        return Instance == null ? null : Instance.Begin(audioID, false);
    }

    /// <summary>Stops the current music and starts this one.</summary>
    public static AudioObject PlayMusic(string audioID)
    {
        if (Instance == null) return null;
        StopMusic(0f);
        Instance.musicPaused = false;
        return Instance.music = Instance.Begin(audioID, true);
    }

    public static bool Stop(string audioID) { return Stop(audioID, 0f); }

    public static bool Stop(string audioID, float fadeOutLength)
    {
        bool any = false;
        if (Instance != null)
        {
            foreach (var o in Instance.objects)
                if (o.audioID == audioID && o.playing) { o.stopped = true; any = true; }
        }
        return any;
    }

    public static bool StopMusic(float fadeOut)
    {
        var current = GetCurrentMusic();
        if (current == null) return false;
        current.stopped = true;
        return true;
    }

    public static bool PauseMusic(float fadeOut)
    {
        if (GetCurrentMusic() == null) return false;
        Instance.musicPaused = true;
        return true;
    }

    public static bool UnpauseMusic(float fadeIn)
    {
        if (Instance == null || !Instance.musicPaused) return false;
        Instance.musicPaused = false;
        return true;
    }

    /// <summary>Whether a sound with this ID is playing now (paused music counts as not playing).</summary>
    public static bool IsPlaying(string audioID)
    {
        if (Instance == null) return false;
        foreach (var o in Instance.objects)
            if (o.audioID == audioID && o.playing && !(o.isMusic && Instance.musicPaused)) return true;
        return false;
    }

    public static AudioObject GetCurrentMusic()
    {
        return Instance != null && Instance.music != null && Instance.music.playing ? Instance.music : null;
    }

    public static void SetGlobalVolume(float volume) { if (Instance != null) Instance.globalVolume = volume; }

    public static float GetGlobalVolume() { return Instance != null ? Instance.globalVolume : 1f; }

    public static void SetCategoryVolume(string name, float volume) { if (Instance != null) Instance.categoryVolumes[name] = volume; }

    public static float GetCategoryVolume(string name)
    {
        float volume;
        return Instance != null && Instance.categoryVolumes.TryGetValue(name, out volume) ? volume : 1f;
    }
}
