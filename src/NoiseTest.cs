/*
 * Fills a grayscale texture with Perlin noise sampled around this object's position and shows it
 * on the renderer's material. Start builds the texture and pixel buffer once, then CalcNoise
 * samples every pixel and uploads the result.
 */
using UnityEngine;

public class NoiseTest : MonoBehaviour {

    public int pixWidth;
    public int pixHeight;
    public float xOrg;
    public float yOrg;
    public float scale = 1f;

    private Texture2D noiseTex;
    private Color[] pix;
    private Vector2 offset;

    // Use this for initialization
	void Start () {
        // A random offset of up to 100 units shifts the sampled area, so each run shows a
        // different pattern.
        offset = Random.insideUnitCircle * 100;
        noiseTex = new Texture2D(pixWidth, pixHeight);
        pix = new Color[noiseTex.width * noiseTex.height];
        GetComponent<Renderer>().material.mainTexture = noiseTex;
        CalcNoise();
    }

    void CalcNoise() {
        xOrg = this.transform.position.x;
        yOrg = this.transform.position.y;
        for (float y = 0.0F;y < noiseTex.height;y++) {
            for (float x = 0.0F;x < noiseTex.width;x++) {
                // The texture spans scale noise units starting at the object's position: with
                // scale 1 and a width of 256, pixel 128 samples at xOrg + 0.5.
                float xCoord = xOrg + x / noiseTex.width * scale;
                float yCoord = yOrg + y / noiseTex.height * scale;
                float sample = getFractalNoise(xCoord, yCoord);

                // Rows are stored one after another, so pixel (x, y) sits at y * width + x.
                pix[(int)(y * noiseTex.width + x)] = new Color(sample, sample, sample);
            }
        }
        noiseTex.SetPixels(pix);
        noiseTex.Apply();
    }

    float getFractalNoise(float xCoord, float yCoord) {
        
        return Mathf.PerlinNoise(xCoord + offset.x, yCoord + offset.y);
    }
}
