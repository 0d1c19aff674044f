using System.Collections.Generic;
using UnityEngine;

// The "GamePlay" scene, built in code: the objects, their components and the fields the
// inspector would set, with blank placeholder art and sound. The world (GameController, the
// player, the camera, the prefabs) is in GamePlayScene.World.cs, the screens (HUD and menus) in
// GamePlayScene.Ui.cs. Awake and OnEnable run after Build returns, as in a scene load, so each
// part first makes its objects and then links to the other's.
public partial class GamePlayScene
{
    public static GamePlayScene Current;

    public static void Build()
    {
        GamePlayScene scene = new GamePlayScene();
        Current = scene;
        scene.BuildWorld();
        scene.BuildUi();
        scene.LinkWorld();
        scene.LinkUi();
    }
}
