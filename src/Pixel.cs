/*
 * One cell of a pixel image that remembers its index and shows or hides a colored sprite.
 */
using UnityEngine;
public class Pixel : MonoBehaviour
{
    public SpriteRenderer renderer;

    int index;

    public int Index
    {
        get { return index; }
    }

    /// <summary>
    /// Sets the tile color from the global data and starts hidden, so the cell appears only after
    /// SetActiveTile(true) is called.
    /// </summary>
    public void Init(int idx)
    {
        index = idx;
        renderer.color = DataManager.Instance.globalData.colorTile;
        SetActiveTile(false);
    }

    public void SetActiveTile(bool bActive)
    {
        renderer.gameObject.SetActive(bActive);
    }
}
