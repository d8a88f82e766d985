/*
 * Asset holding the ordered stage list; stage numbers are 1-based, so stage n is entry n - 1.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "StageData", menuName = "ScriptableObjects/Create StageDataAsset", order = 2)]
public class StageDataAssets : ScriptableObject
{
    // 캔버스 그림 이미지, 격자 타입
    public List<StageInfo> listStages;
}
