// The scenes of the game: which objects and scripts each holds. The engine's scene files are not
// in the sources; the engine stand-in gives every reference left null a blank placeholder, so a
// scene only makes the objects that carry a script and points at them the fields the code reads.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public static void RegisterAll()
    {
        SceneManager.Register("Loading", Loading);
    }

    /// <summary>The client's first scene: one object with the sound manager and its five sources
    /// (sfx, menu music, game music, stoppable sfx, thunder/bomb, in that order).</summary>
    static void Loading()
    {
        GameObject loading = new GameObject("Loading");
        for (int i = 0; i < 5; i++)
            loading.AddComponent<AudioSource>();
        loading.AddComponent<AudioManager>();
    }
}
