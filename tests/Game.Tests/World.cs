using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the engine stand-in with a fixed step, so simulated time is repeatable.</summary>
public static class World
{
    public const float Step = 0.02f;

    /// <summary>A fresh engine with the game's scenes, the first one loaded, and the sound
    /// manager's static state as a new process has it.</summary>
    public static void Start(string scene)
    {
        Engine.Reset();
        AudioManager.audioSfxMuted = false;
        AudioManager.audioMusicMuted = false;
        Scenes.RegisterAll();
        Load(scene);
    }

    /// <summary>Loads the scene at the end of one frame; its scripts Start in the next.</summary>
    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame(Step);
        Engine.Frame(Step);
    }

    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds - Step / 2; t += Step)
            Engine.Frame(Step);
    }
}
