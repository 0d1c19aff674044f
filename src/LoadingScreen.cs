/*
 * A loading overlay that outlives the scene change. On its first Update it loads the GamePlay
 * scene. Meanwhile it cycles animated dots and swaps in a random line from funnyLoadingText every
 * 2.5 seconds. Once DoneSpawning sets fade, the logo, text and background fade out together, and
 * then the component removes itself. funnyLoadingText needs at least one entry because Awake reads
 * the first.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
    private bool runOnce;

    public Camera mainCamera;
    public GameObject logo;
    public GameObject funnyText;
    public string[] funnyLoadingText;

    private SpriteRenderer spriteRenderer;
    private SpriteRenderer logoRenderer;
    private TextMesh funnyTextMesh;

    private bool fade;
    private bool splash;

    private float time;
    private float changeTextTime;

    private string selectedText;
    private string dots = "...";

    void Awake ()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        logoRenderer = logo.GetComponent<SpriteRenderer>();
        funnyTextMesh = funnyText.GetComponent<TextMesh>();
        // Centres the text horizontally, 5% of the screen height above the bottom edge, keeping
        // its own z.
        Vector3 position = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.05f));
        funnyText.transform.position = new Vector3(position.x, position.y, funnyText.transform.position.z);

        runOnce = false;
        fade = false;
        splash = false;

        // Keeping the object across scene loads lets the overlay stay up while GamePlay loads
        // below.
        DontDestroyOnLoad(this);

        funnyText.GetComponent<Renderer>().sortingLayerName = "Loading";


        selectedText = funnyLoadingText[0];
    }

    void Update()
    {
        time += Time.deltaTime;
        if(time > 0.5f)
        {
            time = 0;
            dots += ".";
            // The dots step empty, one, two, three and back to empty every 0.5 seconds, a 2-second
            // cycle.
            if(dots.Contains("...."))
            {
                dots = string.Empty;
            }
        }

        changeTextTime += Time.deltaTime;
        if (changeTextTime > 2.5f)
        {
            changeTextTime = 0;
            selectedText = funnyLoadingText[Random.Range(0, funnyLoadingText.Length)];
        }

        funnyTextMesh.text = selectedText + dots;

        // runOnce starts the level load only once while Update keeps running.
        if (!runOnce)
        {
            Application.LoadLevel("GamePlay");
            runOnce = true;
        }

        if (fade)
        {
            logoRenderer.SetAlpha(logoRenderer.color.a - (Time.deltaTime * 2));
            funnyText.GetComponent<Renderer>().material.color = new Color(funnyText.GetComponent<Renderer>().material.color.r, funnyText.GetComponent<Renderer>().material.color.g, funnyText.GetComponent<Renderer>().material.color.b, funnyText.GetComponent<Renderer>().material.color.a - (Time.deltaTime * 2));
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, spriteRenderer.color.a - (Time.deltaTime * 2));
            // At 2 alpha per second, fading from full opacity takes about half a second; only the
            // background's alpha decides when it ends.
            if (spriteRenderer.color.a <= 0)
            {
                Destroy(this);
            }
        }
    }

    public void SplashDone()
    {
        splash = true;
    }


    private void DoneSpawning()
    {
        fade = true;
        
    }


}
