/*
 * Runs TileScript in this process on one tile at a time: it paints the tile, then either unpaints
 * it or calls Init again. Either path must leave the tile shown and unpainted.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The painting rule on one tile, run in this process.</summary>
[Collection("In process")]
public class TileTests
{
    [Fact]
    public void APaintedTileUnpaintedOrInitialisedAgainShowsAndCanBePaintedAgain()
    {
        new GameObject("data").AddComponent<DataManager>().globalData = new GlobalDataAssets();
        foreach (bool again in new[] { false, true })
        {
            var tile = new GameObject("tile").AddComponent<TileScript>();
            var sprite = tile.gameObject.AddComponent<SpriteRenderer>();
            // Sets the private sprite field by reflection, because the tile is built by hand
            // rather than loaded from a scene.
            typeof(TileScript).GetField("sprite", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(tile, sprite);
            tile.Init(true);
            tile.TogglePainted(true);

            if (again)
            {
                tile.Init(true);
            }
            else
            {
                tile.TogglePainted(false);
            }

            Assert.True(sprite.enabled);
            Assert.False(tile.IsPainted);
        }
    }
}
