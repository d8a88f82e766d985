/*
 * On Start, builds one tile object per texture pixel, places it at that pixel's x and y in local
 * units and tints it with the pixel's color.
 */
using UnityEngine;

public class ImageLoader : MonoBehaviour
{
    public GameObject prefabImageTile;
    public Texture2D texture;
    
    private void Start()
    {
        MakeImageTiles();
    }

    private void MakeImageTiles()
    {
        // A missing texture is logged and nothing is built.
        if (texture == null)
        {
            Debug.Log("Texture is null");
            return;
        }

        Color color = new Color();

        // One property block is reused for every tile: each renderer copies its current values
        // into it, the color is overwritten and the block is applied, so no material copy is made
        // per tile.
        MaterialPropertyBlock block = new MaterialPropertyBlock();

        // A 16 by 16 texture yields 256 tiles; y grows upward because GetPixel counts rows from
        // the bottom.
        for (int x = 0; x < texture.width; x++)
        {
            for (int y = 0; y < texture.height; y++)
            {
                color = texture.GetPixel(x, y);
                
                GameObject tile = Instantiate(prefabImageTile, transform);
                tile.transform.localPosition = new Vector3(x, y, 0.0f);
                MeshRenderer renderer = tile.GetComponent<MeshRenderer>();
                renderer.GetPropertyBlock(block);
                block.SetColor("_Color", color);
                renderer.SetPropertyBlock(block);
            }
        }
    }

    void UsingTilting()
    {
        
    }
}
