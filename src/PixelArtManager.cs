/*
 * Turns the stage texture into one instantiated pixel object per texel and tags each with the
 * index of the 2x2 or 3x3 block it falls in. Blocks can then be hidden or revealed by index.
 * Initialize must run first, because every other method reads currentStageInfo or listPixels.
 * ShowImageByIndex and the AccelerationMovement coroutine zoom to a block and pan between blocks,
 * and ShowClearImage tweens the whole image back to the centre.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PixelArtManager : MonoBehaviour
{
    public GameObject prefabPixel;
    
    private List<Pixel> listPixels = new List<Pixel>();
    public float initialSpeed = 1f;
    public float maxSpeed = 2f;
    public float accelerationRate = 0.5f;

    private StageInfo currentStageInfo;
    private float pixelImageSize = 2.5f;//픽셀이미지 마다의 픽셀 사이즈.
    /// <summary>
    /// Block-centre offsets in units of pixelImageSize * pixelCount, listed in the same order as
    /// the block indices from Initialize. For example, in a 2x2 grid with pixelCount 25, block 0
    /// (top-left) is centred at local x = -12.5. Scaled by 5, that becomes -62.5, and the offset (1
    /// * 2.5 * 25 = 62.5) cancels it. This holds when the texture side equals blocksPerSide *
    /// pixelCount.
    /// </summary>
    private static List<Vector3> listPos2X2 = new List<Vector3>
        { new Vector3(1,-1,0), new Vector3(-1,-1,0), new Vector3(1,1,0), new Vector3(-1,1,0)};
    private static List<Vector3> listPos3X3 = new List<Vector3>
        { new Vector3(2,-2,0), new Vector3(0,-2,0), new Vector3(-2,-2,0),
            new Vector3(2,0,0), new Vector3(0,0,0), new Vector3(-2,0,0),
            new Vector3(2,2,0),new Vector3(0,2,0), new Vector3(-2,2,0)};
    
    private Vector3 GetPositionByIndex(int index)
    {
        Debug.Log("PixelArtManager::GetPositionByIndex" + index);
        if (currentStageInfo.gridType == GridType.GRID_2X2)
        {
            return listPos2X2[index] * pixelImageSize * (int)currentStageInfo.pixelCount;
        }
        return listPos3X3[index] * pixelImageSize * (int)currentStageInfo.pixelCount;
    }
    
    
    public void Initialize(ref StageInfo stageInfo)
    {
        Clear();
        currentStageInfo = stageInfo;

        Color color = new Color();
        // One block is reused for every renderer. GetPropertyBlock refills it from each renderer
        // before the colour is set, which gives per-pixel colours without new materials.
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        // Centres the texels on the object: a width of 4 gives -1.5, so x values 0 to 3 land at
        // -1.5 to 1.5.
        float xOrigin = 0.5f + currentStageInfo.texture.width * -0.5f;
        float yOrigin = 0.5f + currentStageInfo.texture.height * -0.5f;
        Debug.Log("xOrigin : " + xOrigin);

        int pixelsPerBlock = (int)currentStageInfo.pixelCount;//한줄에 나누어 질수.

        int blocksPerSide = currentStageInfo.gridType == GridType.GRID_2X2 ? 2 : 3;//가로세로 이미지 갯수
        
        int blockColumn = 0;
        int blockRow = 0;
        for (int y = 0; y < currentStageInfo.texture.height; ++y)
        {
            for (int x = 0; x < currentStageInfo.texture.width; ++x)
            {
                //한줄씩 읽어서.
                color = currentStageInfo.texture.GetPixel(x,y);
                Transform pixel = Instantiate(prefabPixel,transform).transform;
                pixel.localPosition = new Vector3(xOrigin + x,yOrigin + y,0);
                
                MeshRenderer rend = pixel.GetComponent<MeshRenderer>();
                rend.GetPropertyBlock(block);
                block.SetColor("_Color", color);
                rend.SetPropertyBlock(block);
                
                
                //읽은 픽셀은 순서대로 보여준다.  2 x 2 -> 50 / 2 = 25, 3 x 3 -> { 50 / 3 = 16, 2 / 3 = 0.0, X -> 50 - 3 * 16(2) }
                //위아래를 바꿔서.
                blockColumn = x / pixelsPerBlock;
                // The row is counted from the top because texture y grows upward. For example,
                // with height 50 and pixelCount 25, y = 49 gives row 0 and y = 0 gives row 1. Then
                // x = 30 gives column 1, so the 2x2 index is 1 + 1 * 2 = 3.
                blockRow = (currentStageInfo.texture.height - 1 - y) / pixelsPerBlock;
                pixel.GetComponent<Pixel>().Init(blockColumn + blockRow * blocksPerSide);
                listPixels.Add(pixel.GetComponent<Pixel>());
            }
        }
    }

    public void ShowImageByIndex(int index)
    {
        Debug.Log("ShowImageByIndex : " + index);
        // The scale of 5 is what makes the offsets in GetPositionByIndex (pixelImageSize 2.5 per
        // half block) line up with the block centres.
        transform.localScale = Vector3.one * 5;
        // Only the z offset differs from the target used by AccelerationMovement, and that
        // coroutine moves in x and y only, so this depth is kept.
        transform.localPosition = GetPositionByIndex(index) + new Vector3(0,0,0.1f);
        
        HidePixelGreaterThanIndex(index);
    }

    //넘어온 인덱스보다 큰 인덱스는 큐브 숨기기.
    public void HidePixelGreaterThanIndex(int index)
    {
        for (var i = 0; i < listPixels.Count; i++)
        {
            // Passes true for pixels whose block index is above index and false for the rest,
            // while ShowPixelByIndex passes false for a single block.
            listPixels[i].SetActiveTile(listPixels[i].Index > index);
        }
    }

    public void ShowPixelByIndex(int index)
    {
        for (var i = 0; i < listPixels.Count; i++)
        {
            if (listPixels[i].Index == index)
            {
                listPixels[i].SetActiveTile(false);
            }
        }
    }
    
    
    
    private void Clear()
    {
        if (listPixels.Count > 0)
        {
            for (int i = 0; i < listPixels.Count; i++)
            {
                // DestroyImmediate removes the old pixels at once, before Initialize instantiates
                // the new set under the same parent.
                DestroyImmediate(listPixels[i].gameObject);
            }
            listPixels.Clear();
        }
    }

    public void MoveImageByIndex(int index, Action OnFinished)
    {
        StartCoroutine(AccelerationMovement(index, OnFinished));
    }
    
    private IEnumerator AccelerationMovement(int index, Action OnFinished)
    {
        Vector3 goalPos = GetPositionByIndex(index);
        // Vector2.Distance ignores z, matching the zeroed z of the direction, so the 0.1 depth
        // from ShowImageByIndex is left untouched.
        float remainDistance = Vector2.Distance(transform.localPosition, goalPos);
        Vector3 v3Direction = goalPos - transform.localPosition;
        v3Direction.z = 0;
        v3Direction.Normalize();

        float currentSpeed = initialSpeed;
        
        while (remainDistance > 0)
        {
            yield return null;

            //gather speed
            currentSpeed += accelerationRate * Time.deltaTime;
            if (currentSpeed > maxSpeed)
            {
                currentSpeed = maxSpeed;
            }
            if (currentSpeed > remainDistance)
            {
                currentSpeed = remainDistance;
            }

            transform.localPosition += v3Direction * currentSpeed;
            remainDistance -= currentSpeed;
            
        }
        
        
        // A short pause after arriving, before the caller is told the move is done.
        yield return new WaitForSeconds(0.1f);
        OnFinished?.Invoke();
    }

    public void ShowClearImage(Action OnFinished)
    {
        // Shrinks the image so that all blocks together fill the size one block had at scale 5: 5
        // / 2 = 2.5 for 2x2, and roughly 5 / 3 = 1.67 for 3x3.
        float clearScale = 2.5f;
        //지워진 걸 처리하는 거. 
        if (currentStageInfo.gridType == GridType.GRID_3X3)
        {
            clearScale = 1.67f;
        }

        float duration = 0.7f;
        
        Sequence s = DOTween.Sequence();
        // DOMove targets the world origin, while the other methods here set localPosition.
        s.Append(transform.DOMove(Vector3.zero,duration));
        s.Join(transform.DOScale(new Vector3(clearScale, clearScale,1f), duration));
        s.AppendInterval(0.5f);
        s.AppendCallback(() =>
        {
            OnFinished?.Invoke();
        });
    }
}
