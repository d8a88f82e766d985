/*
 * Builds two ImageLoader objects by hand and runs one engine frame so that their start-up code
 * runs. It then checks the tiles made under each: one per pixel of a 3 by 2 texture, placed at
 * that pixel's coordinates and tinted with its colour, and none under the loader without a
 * texture. The class shares the "In process" xUnit collection with TileTests, so the two never run
 * in parallel over the same in-process objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>ImageLoader as a scene would hold it, run for one frame in this process.</summary>
[Collection("In process")]
public class ImageLoaderTests
{
    [Fact]
    public void StartMakesOneTileTintedWithItsPixelAtEachPixelAndNoneWithoutTexture()
    {
        var prefabs = new GameObject("prefabs");
        prefabs.SetActive(false);
        var tile = new GameObject("tile");
        tile.transform.parent = prefabs.transform;
        tile.AddComponent<MeshRenderer>();
        var texture = new Texture2D(3, 2);
        var withTexture = new GameObject("image").AddComponent<ImageLoader>();
        withTexture.prefabImageTile = tile;
        withTexture.texture = texture;
        var withoutTexture = new GameObject("no image").AddComponent<ImageLoader>();
        withoutTexture.prefabImageTile = tile;

        EngineLoop.RunFrame();

        var made = Object.FindObjectsOfType<MeshRenderer>().Where(r => r.transform.parent == withTexture.transform).ToList();
        Assert.Equal(6, made.Count);
        // Tuples sort by x, then by y, so the six places line up with the expected list: one tile
        // for every x from 0 to 2 and y from 0 to 1.
        var places = made.Select(r => (r.transform.localPosition.x, r.transform.localPosition.y)).OrderBy(p => p).ToList();
        Assert.Equal(new[] { (0f, 0f), (0f, 1f), (1f, 0f), (1f, 1f), (2f, 0f), (2f, 1f) }, places);
        foreach (MeshRenderer renderer in made)
        {
            var block = new MaterialPropertyBlock();
            renderer.GetPropertyBlock(block);
            Vector3 at = renderer.transform.localPosition;
            // A default Color would also match an untinted block, so this rules out both sides
            // being empty.
            Assert.NotEqual(new Color(), block.GetColor("_Color"));
            Assert.Equal(texture.GetPixel((int)at.x, (int)at.y), block.GetColor("_Color"));
        }
        Assert.DoesNotContain(Object.FindObjectsOfType<MeshRenderer>(), r => r.transform.parent == withoutTexture.transform);
    }
}
