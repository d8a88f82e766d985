/*
 * Asset holding the ball, tile and obstacle colors, which are read through DataManager.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GlobalData", menuName = "ScriptableObjects/Create GlobalDataAsset", order = 1)]
public class GlobalDataAssets : ScriptableObject
{
    public Color colorBall;
    public Color colorTile;
    public Color colorObstacle;
}
