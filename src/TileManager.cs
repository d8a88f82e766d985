/*
 * Builds a tile grid from a text map split by GameConstant.DIVIDER. In the map, '0' is open, '1'
 * is a closed tile with an obstacle cube, and '2' is the open start tile. After building, it links
 * each tile to its four neighbours and tracks the ball's tile. GetTileInDirection slides the ball
 * until it is blocked, and IsAllTilePainted checks whether every open tile has been painted. Row i
 * is placed at a higher y as i grows, so the first line of the string is the bottom row.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileManager : MonoBehaviour
{
    public enum DIRECTION
    {
        TOP,
        RIGHT,
        DOWN,
        LEFT,
    }
    
    public GameObject tilePrefab;
    public float tileLength = 1f;
    public float cubeHeight = 1;

    private TileScript[] allTiles;

    private TileScript ballPosTile;
    private List<GameObject> listObstacles = new List<GameObject>();

    public GameObject prefabCube;
    
    public TileScript MakeMap(string mapString)
    {
        var convertLines = mapString.Split(GameConstant.DIVIDER); //줄로 나뉜다, 한줄씩 읽는다

        var height = convertLines.Length; //줄 갯수 
        // Every line must be at least as long as the first; a shorter line makes the indexing
        // below throw.
        var width = convertLines[0].Length; //첫 줄의 글자 수
        // For example, width 5 with tileLength 1 gives -2, so the columns sit at -2 to 2. The same
        // value is used for y, so rows are centred only when height equals width.
        var originPos = tileLength * (width - 1) * -0.5f; //origin Pos에 원하는 위치는 배경사이즈 * (정해진 가로 개수 - 1) * -0.5f

        allTiles = new TileScript[height * width];

        TileScript tile;
        char currentChar;

        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                tile = Instantiate(tilePrefab, new Vector2(originPos + j * tileLength, originPos + i * tileLength), Quaternion.identity, transform).GetComponent<TileScript>();
                tile.name = $"[{j},{i}]";
                // Row-major storage: tile (j, i) is at j + width * i, which the neighbour lookups
                // below rely on.
                allTiles[j + (width * i)] = tile;

                currentChar = convertLines[i][j];

                // Any character other than '0', '1' or '2' leaves the tile without an Init call.
                if (currentChar == '0')
                {
                    tile.Init(true);
                }    
                else if (currentChar == '1')
                {
                    tile.Init(false);
                    CreateObstacle(tile.transform.localPosition);
                }
                else if (currentChar == '2') //start Point
                {
                    tile.Init(true);
                    // If several '2' cells appear, the last one read wins. If there are none, the
                    // method returns whatever ballPosTile held before.
                    ballPosTile = tile;
                }
            }
        }

        TileScript topTile, rightTile, downTile, leftTile;

        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                // Top is row i + 1 because a higher row index is placed at a higher y.
                topTile = i >= height - 1 ? null : allTiles[j + ((i + 1) * width)];
                rightTile = j >= width - 1 ? null : allTiles[j + 1 + (i * width)];
                downTile = i == 0 ? null : allTiles[j + ((i - 1) * width)];
                leftTile = j == 0 ? null : allTiles[j - 1 + (i * width)];
                
                allTiles[j + (width * i)].SetNeighbors(topTile, rightTile, downTile, leftTile);
            }
        }

        return ballPosTile;
    }

    private void CreateObstacle(Vector2 position)
    {
        var trObstacle = Instantiate(prefabCube, transform).transform;
        listObstacles.Add(trObstacle.gameObject);
        // The cube is placed at the tile's position and shifted by half of cubeHeight along
        // negative z.
        trObstacle.localPosition = new Vector3(position.x, position.y, -cubeHeight * 0.5f);
    }



    public TileScript GetTileInDirection(DIRECTION direction)
    {
        TileScript from = null;
        TileScript to = ballPosTile;

        // Walks from the ball's tile while the next neighbour exists and is open. For example, on
        // the row "2001" moving RIGHT, it passes columns 1 and 2, stops before closed column 3,
        // and returns column 2 as the new ball tile.
        do
        {
            from = to;
            to = from.Neighbors[direction];
        }
        while (to != null && to.IsOpen);
        
        // Returning null means the very first neighbour was blocked, so the ball does not move and
        // ballPosTile is unchanged.
        if (from == ballPosTile)
        {
            return null;
        }
        
        ballPosTile = from;
        
        return from;
    }

    public bool IsAllTilePainted()
    {
        if (allTiles == null || allTiles.Length == 0)
        {
            Debug.Log("타일이 없어 ");
            return false;
        }

        for (int i = 0; i < allTiles.Length; ++i)
        {
            // Closed tiles are skipped, so only open tiles have to be painted.
            if (allTiles[i].IsOpen && !allTiles[i].IsPainted)
            {
                return false;
            }
        }


        return true;
        //모든 타일 검사.
        //칠해져 있지 않은 타일 -> return false
           
        //하나라도 칠해지지 않았으면 return false
        //하나도 없으면 return true
    }

    public void ClearMap()
    {
        //1. 타일 셋 리셋.
        for (int i = 0; i < listObstacles.Count; i++)
        {
            DestroyImmediate(listObstacles[i].gameObject);
        }
        listObstacles.Clear();

        if (allTiles != null)
        {
            for (int i = 0; i < allTiles.Length; i++)
            {
                DestroyImmediate(allTiles[i].gameObject);
            }

            // Reset to null so that IsAllTilePainted returns false until MakeMap builds a new
            // grid.
            allTiles = null;
        }
    }
}
