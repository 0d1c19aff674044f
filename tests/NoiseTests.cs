/*
 * Builds a NoiseTest on a 16×8 texture, runs one engine step and checks the texture it assigned.
 * Every pixel is grey, with red equal to blue and within 0 to 1. The values also spread by more
 * than 0.1, so the noise is not flat.
 */
using UnityEngine;
using Xunit;

// NoiseTest fills its texture with Perlin noise.
public class NoiseTests
{
    [Fact]
    public void NoiseTestFillsItsTextureWithVaryingPerlinNoise()
    {
        Engine.Reset();
        GameObject noise = null;
        Engine.Build(() =>
        {
            noise = new GameObject("Noise");
            noise.AddComponent<SpriteRenderer>();
            NoiseTest test = noise.AddComponent<NoiseTest>();
            test.pixWidth = 16;
            test.pixHeight = 8;
            test.scale = 4f;
        });
        // One step is all the test allows for the texture to be generated and assigned.
        Engine.Step();

        Texture2D texture = (Texture2D)noise.GetComponent<Renderer>().material.mainTexture;
        Assert.Equal(16, texture.width);
        // min and max start at opposite ends of the range, so the first pixel sets both.
        float min = 1, max = 0;
        for (int y = 0; y < texture.height; y++)
        {
            for (int x = 0; x < texture.width; x++)
            {
                Color pixel = texture.GetPixel(x, y);
                Assert.InRange(pixel.r, 0f, 1f);
                Assert.Equal(pixel.r, pixel.b);
                min = Mathf.Min(min, pixel.r);
                max = Mathf.Max(max, pixel.r);
            }
        }
        Assert.True(max - min > 0.1f);
    }
}
