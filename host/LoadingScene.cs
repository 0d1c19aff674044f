using UnityEngine;

// "LoadingScene": the loading screen with its logo, spinner and funny text. It stays while the
// "GamePlay" scene loads and fades when the pools are full.
public static class LoadingScene
{
    public static readonly string[] FunnyTexts =
    {
        "Polishing the asteroids",
        "Counting the junk",
        "Warming up the turret",
        "Untangling the sectors",
    };

    public static void Build()
    {
        GameObject cameraObject = Make.Object("Loading Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 0, -10);
        Camera camera = cameraObject.AddComponent<Camera>();

        GameObject loading = Make.SpriteObject("LoadingScreen");
        LoadingScreen screen = loading.AddComponent<LoadingScreen>();
        screen.mainCamera = camera;
        // The logo spins while the game loads and fades with the screen.
        screen.logo = Make.SpriteObject("LoadingSpinner", loading, 0, 1);
        screen.logo.AddComponent<LoadingSpinner>().spinningSpeed = 180f;
        screen.funnyText = Make.Text("FunnyText", loading, 0, -4).gameObject;
        screen.funnyLoadingText = FunnyTexts;
    }
}
