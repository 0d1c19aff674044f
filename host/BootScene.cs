using UnityEngine;

// The objects the game starts with: the save managers, the music and the ad and analytics
// services. They stay across scene loads; GameSaveManager moves on to "LoadingScene" once the
// save is loaded.
public static class BootScene
{
    public static void Build()
    {
        GameObject boot = Make.Object("GameSaveManager");
        boot.AddComponent<GameSaveManager>();
        boot.AddComponent<Test>();
        boot.AddComponent<DebugIt>();
        boot.AddComponent<NewGameSaveManager>();

        GameObject music = Make.Object("MusicController", boot);
        MusicController musicController = music.AddComponent<MusicController>();
        musicController.menuLoop = Make.Clip("menuLoop", 60f);
        musicController.gameWhole = Make.Clip("gameWhole", 180f);
        AudioSource source = music.AddComponent<AudioSource>();
        source.clip = musicController.menuLoop;
        source.loop = true;

        boot.AddComponent<ChartBoost>();
        boot.AddComponent<GoogleAnalyticsV4>();
    }
}
