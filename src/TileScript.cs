using System.Collections.Generic;
using UnityEngine;

public class TileScript : MonoBehaviour
{
    /// <summary>
    /// Null until SetNeighbors runs. A value is null on a side at the map edge.
    /// </summary>
    public Dictionary<TileManager.DIRECTION, TileScript> Neighbors { get; private set; }
    
    public bool IsOpen;
    public bool IsPainted;

    [SerializeField]
    SpriteRenderer sprite;

    /// <summary> 타일 스크립트 초기화 함수 </summary>
    /// <param name="isOpen">이동 가능한 타일인지?</param>
    public void Init(bool isOpen)
    {
        // The painted flag is reset and the sprite shown again after colouring, so re-initialising
        // a tile makes it paintable again.
        ToggleOpen(isOpen);
        sprite.enabled = true;
        IsPainted = false;
    }

    /// <summary> 이 타일의 상하좌우 타일을 지정하는 함수 </summary>
    public void SetNeighbors(TileScript top, TileScript right, TileScript down, TileScript left)
    {
        // A fresh dictionary on each call, so linking again replaces the old entries instead of
        // failing on duplicate keys.
        Neighbors = new Dictionary<TileManager.DIRECTION, TileScript>();
        Neighbors.Add(TileManager.DIRECTION.TOP, top);
        Neighbors.Add(TileManager.DIRECTION.RIGHT, right);
        Neighbors.Add(TileManager.DIRECTION.DOWN, down);
        Neighbors.Add(TileManager.DIRECTION.LEFT, left);
    }

    /// <summary> 타일 색상 설정 함수 </summary>
    public void ToggleOpen(bool isOpen)
    {
        IsOpen = isOpen;
        if (isOpen)
        {
            sprite.color = DataManager.Instance.globalData.colorTile;
        }
        else
        {
            sprite.color = DataManager.Instance.globalData.colorObstacle;
        }
    }

    /// <summary> 공과 부딪히면서 칠해졌는지 토글 </summary>
    /// <param name="isPainted"></param>
    public void TogglePainted(bool isPainted)
    {
        if (isPainted)
        {
            // Painting hides the sprite rather than recolouring it.
            sprite.enabled = false;
            IsPainted = true;
        }
        else
        {
            sprite.color = DataManager.Instance.globalData.colorTile;
            sprite.enabled = true;
            IsPainted = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Paints once: only an open, unpainted tile reacts to an object tagged "Ball".
        if (other.tag == "Ball" && IsOpen && !IsPainted)
        {
            TogglePainted(true);
        }
    }
}
