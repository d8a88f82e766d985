/*
 * Puts the ball on a tile and slides it to another tile with a growing per-frame step. Move starts
 * the AccelerationMovement coroutine, which sets IsMoving, steps toward the destination each
 * frame, snaps onto the destination, waits briefly and then calls the caller's callback. The ball
 * takes its color from the shared global data when it wakes.
 */
using System.Collections;
using UnityEngine;

public class Ball : MonoBehaviour
{
    /// <summary>
    /// This is the step length in local units per frame, not per second; acceleration is added to
    /// it every frame.
    /// </summary>
    public float initialSpeed = 1f;

    public float maxSpeed = 30f; 
    
    public float accelerationRate = 10f; 

    /// <summary>
    /// The tile the ball rests on. Distance and direction are measured from it, so SetTileOnIt must
    /// run before Move.
    /// </summary>
    private TileScript currentTile;

    public MeshRenderer renderer;
    
    bool isMoving = false;

    /// <summary>
    /// DataManager.Instance.globalData must be set before any ball wakes.
    /// </summary>
    void Awake()
    {
        GameUtils.ChangeMaterialColor(ref this.renderer, DataManager.Instance.globalData.colorBall);
    }
    
    public void SetActive(bool bActive)
    {
        this.gameObject.SetActive(bActive);
    }

    public bool IsMoving 
    { 
        get => isMoving; 
    }
    
    public void SetTileOnIt(TileScript tile)
    {
        currentTile = tile;
        this.transform.localPosition = new Vector3(tile.transform.localPosition.x,
            tile.transform.localPosition.y, -5f);
    }
    
    public void Move(TileScript destinationTile, TileManager.DIRECTION direction, System.Action OnMoveFinished)
    {
        StartCoroutine(AccelerationMovement(destinationTile, direction, OnMoveFinished));
    }

    /// <summary>
    /// The per-frame step grows by accelerationRate each second, up to maxSpeed.
    /// </summary>
    IEnumerator AccelerationMovement(TileScript destination, TileManager.DIRECTION direction, System.Action OnMoveFinished)
    {
        isMoving = true;
        
        float remainDistance = Vector2.Distance(currentTile.transform.localPosition,
            destination.transform.localPosition);

        // 이동해야하는 방향
        Vector3 v3Direction = destination.transform.localPosition - currentTile.transform.localPosition;
        v3Direction.z = 0;
        v3Direction.Normalize();

        // direction is only logged; the path comes from the two tile positions.
        Debug.LogFormat("{0} : {1}", direction, v3Direction);
        
        float currentSpeed = initialSpeed;

        while (remainDistance > 0)
        {
            yield return null;
            // From 1 with a 0.016 s frame it goes 1.16, 1.32, 1.48, and so on.
            currentSpeed += accelerationRate * Time.deltaTime;

            if (currentSpeed > maxSpeed)
            {
                currentSpeed = maxSpeed;
            }

            // Clamping to the remaining distance makes the last step land exactly: with 0.52 left
            // and a speed of 1.48, the step becomes 0.52, remainDistance reaches 0 and the loop
            // ends.
            if (currentSpeed > remainDistance)
            {
                currentSpeed = remainDistance;
            }

            transform.localPosition += v3Direction * currentSpeed;
            remainDistance -= currentSpeed;
        }

        // Snapping removes any float drift and updates currentTile for the next move.
        SetTileOnIt(destination);
        
        yield return new WaitForSeconds(0.1f);
        
        OnMoveFinished?.Invoke();
        
        // isMoving is cleared only after the callback, so IsMoving still reads true while
        // OnMoveFinished runs.
        isMoving = false;
    }
}
