/*
 * A grid cell compared by its x and y, usable as a dictionary key.
 */
using System;

/// <summary>
/// 地图格子坐标（值类型：按x、y比较，作Dictionary的键）。
/// 与协议里的Snake.BasicTypes.Vector2逐字段互拷
/// </summary>
public struct Coordinate : IEquatable<Coordinate>
{
    public ushort x;
    public ushort y;

    public bool Equals(Coordinate other)
    {
        return x == other.x && y == other.y;
    }

    public override bool Equals(object obj)
    {
        return obj is Coordinate && Equals((Coordinate)obj);
    }

    public override int GetHashCode()
    {
        // x fills the high 16 bits and y the low 16, so distinct cells never share a hash: (1,2)
        // gives 65538.
        return (x << 16) | y;
    }

    public override string ToString()
    {
        return "(" + x + "," + y + ")";
    }
}
