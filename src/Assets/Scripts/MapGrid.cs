/*
 * Wraps a 2D tile array indexed by x and y. It answers position lookups, broadcasts force
 * activation and deactivation to every tile, and derives camera framing from the grid size. Every
 * cell must hold a Tile, or the broadcasts throw.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class MapGrid
{
    Tile[,] tiles;

    public MapGrid(Tile[,] tiles)
    {
        this.tiles = tiles;
    }

    public IEnumerable<Tile> Tiles
    {
        get
        {
            return from Tile t in tiles
                   select t;
        }
    }

    public Tile GetTile(Vector2 position)
    {
        // Positions snap to the nearest cell, so (2.4, 0.6) gives tiles[2,1], and (-0.6, 0) rounds
        // to -1 and returns null.
        int roundedX = Mathf.RoundToInt(position.x);
        int roundedY = Mathf.RoundToInt(position.y);

        if (roundedX >= tiles.GetLength(0) || roundedX < 0 || roundedY >= tiles.GetLength(1) || roundedY < 0)
        {
            return null;
        }

        return tiles[roundedX, roundedY];
    }


    public void ForceDeactivated(ForceType force)
    {
        foreach (var tile in from Tile t in tiles select t)
        {
            
                tile.ForceDeactivated(force);
            
        }
    }
    public void ForceActivated(ForceType force)
    {
        foreach (var tile in from Tile t in tiles select t)
        {
            
                tile.ForceActivated(force);
            
        }
    }



    public Vector3 CameraPosition
    {
        // Grid y maps to world z: a 10x6 grid gives (5, 0, 3).
        get { return new Vector3(tiles.GetLength(0)/2f, 0, tiles.GetLength(1)/2f); }
    }

    public float CameraDistance
    {
        get
        {
            // Scales with the larger side: a 10x6 grid gives a distance of 15.
            return Mathf.Max(tiles.GetLength(0), tiles.GetLength(1)) *1.5f;
        }
    }
}
