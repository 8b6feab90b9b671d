// Resources/Audio/<name>: an object with an AudioSource holding a blank clip; the background music loops at half volume.
using UnityEngine;

public static partial class Prefabs
{
    static void RegisterAudio()
    {
        Player.RegisterPrefab("Audio/*", () => Sound(false));
        foreach (string music in new[] { "Music_Menu", "Music_Game", "Music_matching" })
            Player.RegisterPrefab("Audio/" + music, () => Sound(true));
    }

    static GameObject Sound(bool loop)
    {
        AudioSource source = new GameObject("Audio").AddComponent<AudioSource>();
        source.clip = new AudioClip();
        source.loop = loop;
        if (loop) source.volume = 0.5f;
        return source.gameObject;
    }
}
