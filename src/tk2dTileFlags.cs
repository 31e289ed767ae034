using System;
using UnityEngine;

/// <summary>
/// TK2D TileMap
/// </summary>
[Flags]
public enum tk2dTileFlags
{
    /// <summary>
    /// The flags occupy bits 24 to 26, so they never overlap values below 1 &lt;&lt; 24. None is 0.
    /// </summary>
    None = 0x00 << 24,
    FlipX = 0x01 << 24,
    FlipY = 0x02 << 24,
    Rot90 = 0x04 << 24
}
