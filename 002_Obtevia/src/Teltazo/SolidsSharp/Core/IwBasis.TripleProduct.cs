namespace Teltazo.SolidsSharp.Core;

public readonly partial struct IwBasis
{
    /// <summary>
    /// The triple product X . (Y x Z): the signed volume of the unit cell of the basis.
    /// </summary>
    public double TripleProdict()
    {
        return _xAxis.Dot(_yAxis.CrossProduct(_zAxis));
    }

    /// <summary>
    /// The inverse of ToOrthoBasis for an orthogonal basis: the world vector whose projections
    /// onto the axes are the given coordinates.
    /// </summary>
    public IwVector3d FromOrthoBasis(in IwVector3d coordinates)
    {
        return _xAxis * (coordinates.x / _xAxis.LengthSquared()) +
               _yAxis * (coordinates.y / _yAxis.LengthSquared()) +
               _zAxis * (coordinates.z / _zAxis.LengthSquared());
    }
}
