// The scenes' sound object: `_AudioManager`, found by AudioManager.Instance; its Awake picks the scene's music.
using UnityEngine;

public static partial class Scenes
{
    static void SoundManager()
    {
        Kit.Add<AudioManager>(Kit.Root("_AudioManager"));
    }
}
