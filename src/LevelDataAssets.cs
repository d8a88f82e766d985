/*
 * Asset listing each level as one string, indexed by level number minus one.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelData", menuName = "ScriptableObjects/Create LevelDataAsset", order = 1)]
public class LevelDataAssets : ScriptableObject
{
    public List<string> levels;
}
