/*
 * When it wakes, colors its mesh with the shared obstacle color through a property block.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public MeshRenderer renderer;
    
    void Awake()
    {
        GameUtils.ChangeMaterialColor(ref this.renderer, DataManager.Instance.globalData.colorObstacle);
    }
}
