/*
 * Runs a restart as a fade through black. Enabling the object starts Fade, which raises the
 * sprite's alpha to 1. With the screen covered, it resets the menu state, power-ups, HUD pause,
 * grid and stats, one step per frame. It then switches to gameplay, fades back out and deactivates
 * itself. Start must have cached the controllers before the coroutine reaches them.
 */
using UnityEngine;
using System.Collections;

public class FadeToBlack : MonoBehaviour {

    public GameObject player;
    public GameObject mainCamera;
    public GameObject HUD;
    public GameObject MainMenu;
    private SpriteRenderer spriterenderer;
    private float alpha;
    private State state;
    private GridController gridController;
    private ShipController shipController;
    private PowerUpController powerUpController;
    private HUD hud;
    private Stats stats;

    void Start()
    {
		// All three controllers are looked up on the object named GameController, so that object
		// must exist in the scene.
		gridController = GameObject.Find ("GameController").GetComponent<GridController> ();
        stats = GameObject.Find("GameController").GetComponent<Stats>();
		powerUpController = GameObject.Find ("GameController").GetComponent<PowerUpController>();
        shipController = player.GetComponent<ShipController>();
        hud = HUD.GetComponent<HUD>();
        spriterenderer = gameObject.GetComponent<SpriteRenderer>();
        spriterenderer.SetAlpha(0);
	
    }

    private enum State
    {
        fadein,
        beBlack,
        fadeout
    }

    void OnEnable () {
        StartCoroutine("Fade");
    }

    IEnumerator Fade()
    {
        alpha = 0;
        yield return null;
        // At 5 alpha per second, each fade takes about 0.2 seconds.
        while (spriterenderer.color.a < 1f)
        {
            alpha += Time.deltaTime * 5f;
            spriterenderer.SetAlpha(alpha);
            yield return null;
        }

        alpha = 1;
        spriterenderer.SetAlpha(1);

        // These yields give each reset step its own frame while the screen is black.
        yield return null;

        MenuController.instance.ChangeState(MenuController.MenuState.Reset);

        yield return null;

		powerUpController.Restart();

        yield return null;

        hud.UnPauseSkipAnimation();

        yield return null;

    	gridController.Start();

        yield return null;
        yield return null;

        stats.Start();
        
        yield return null;

        MenuController.instance.ChangeState(MenuController.MenuState.GamePlay);

        yield return null;
        

        while (spriterenderer.color.a > 0f)
        {
            alpha -= Time.deltaTime * 5f;
            spriterenderer.SetAlpha(alpha);
            yield return null;
        }

        this.gameObject.SetActive(false);

    }
}
