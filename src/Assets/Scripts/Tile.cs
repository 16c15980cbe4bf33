/*
 * Holds one map cell's type, position and on/off state, and mirrors state changes into its
 * TileScript. MapGrid broadcasts each force here, and the tile asks its type whether the force
 * applies and which state to take.
 */
using System;
using UnityEngine;

public class Tile
{
    Vector2 position;
    TileType tileType;
    public TileScript script;

    bool _isOn;

    public Tile(TileType type, Vector2 position, bool startOn)
    {
        this.position = position;
        tileType = type;
        _isOn = startOn;
    }

    public TileType Type
    {
        get { return tileType; }
    }
    public Vector2 Position
    {
        get { return position; }
    }

    public bool IsOn
    {
        get
        {
            return _isOn;
        }
        set
        {
            _isOn = value;
            // script must be assigned before IsOn is set, even through ForceActivated; the
            // constructor's startOn skips the script.
            script.SetEnabled(value);

        }
    }

    public void ForceActivated(ForceType force)
    {
        if (Type.DoesForceAffect(force))
        {
            IsOn = Type.GetForceEffect(force);
        }

    }
    public void ForceDeactivated(ForceType force)
    {
    }
}
