using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// gridType is also read as the image count for the stage.
/// </summary>
[System.Serializable]
public class StageInfo
{
    // 이미지
    public Texture2D texture;
    // 이미지 픽셀 카운트
    public PixelCount pixelCount;
    // 그리드 타입
    public GridType gridType;
    // 레벨 id
    public List<int> levelIDs;
}
