using OblaVio.MathUtilities;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Core;

/// <summary>
/// 3d triple of vectors. Defines any basis, right or left handed, orthogonal or non-orthogonal.
/// </summary>
public readonly partial struct IwBasis
{
    private readonly IwVector3d _xAxis;
    private readonly IwVector3d _yAxis;
    private readonly IwVector3d _zAxis;

    /// <summary>
    /// Default basis for AABB
    /// </summary>
    public static IwBasis ForAABB()
    {
        return new IwBasis(IwVector3d.UnitX, IwVector3d.UnitY, IwVector3d.UnitZ);
    }

    /// <summary>
    /// Constructs orthogonal basis from normal vector
    /// </summary>
    public static IwBasis FromNormal(in IwVector3d normal, in IwVector3d? yReference = null)
    {
        normal.MakeUnitOrthoVectors(yReference, out var xAxis, out var yAxis, out var zAxis);
        return new IwBasis(xAxis, yAxis, zAxis);
    }

    /// <summary>
    /// Creates basis out of transformation
    /// </summary>
    public static IwBasis FromTransf(in IwAxis2Placement transf)
    {
        return new IwBasis(transf.XAxis, transf.YAxis, transf.ZAxis);
    }

    /// <summary>
    /// Creates basis out of transformation
    /// </summary>
    public static IwBasis FromTransf(in TransformSRT transf)
    {
        return new IwBasis(transf.XAxis, transf.YAxis, transf.ZAxis);
    }

    /// <summary>
    /// X Axis
    /// </summary>
    public IwVector3d XAxis => _xAxis;

    /// <summary>
    /// Y Axis
    /// </summary>
    public IwVector3d YAxis => _yAxis;

    /// <summary>
    /// Z Axis
    /// </summary>
    public IwVector3d ZAxis => _zAxis;

    /// <summary>
    /// Consturctor given x, y, z axes.
    /// </summary>
    public IwBasis(in IwVector3d xAxis, in IwVector3d yAxis, in IwVector3d zAxis)
    {
        _xAxis = xAxis;
        _yAxis = yAxis;
        _zAxis = zAxis;
    }

    /// <summary>
    /// Indexer to access vectors by index
    /// </summary>
    public IwVector3d this[int index]
    {
        get
        {
            // Only indices 0 to 2 are valid. Index 1 is Y, 0 is X and 2 is Z.
            if (index < 0 || index > 2)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            else
            {
                if (index == 1)
                {
                    return _yAxis;
                }
                else
                {
                    return index == 0 ? _xAxis : _zAxis;
                }
            }
        }
    }

    /// <summary>
    /// Returns Normalized Basis
    /// </summary>
    public IwBasis GetNormalized()
    {
        var xAxis = _xAxis;
        // A zero-length axis is passed straight to Normalize; the result for it depends on
        // IwVector3d.
        xAxis = xAxis.Normalize();

        var yAxis = _yAxis;
        yAxis = yAxis.Normalize();

        var zAxis = _zAxis;
        zAxis = zAxis.Normalize();

        return new IwBasis(xAxis, yAxis, zAxis);
    }

    /// <summary>
    /// Return vector in that basis
    /// </summary>
    public IwVector3d ToOrthoBasis(in IwVector3d point)
    {
        // This projects the point onto each axis. It gives true local coordinates only for an
        // orthonormal basis; with longer axes the coordinates are scaled by the axis lengths.
        return new IwVector3d(point.Dot(_xAxis), point.Dot(_yAxis), point.Dot(_zAxis));
    }

    /// <summary>
    /// Checks if basis is orthogonal or not
    /// </summary>
    public bool IsOrthogonal()
    {
        // Perpendicularity uses a 1e-05 tolerance, which is looser than the 1e-10 used for unit
        // length.
        return _xAxis.IsPerpendicular(_yAxis, 1e-05) && _xAxis.IsPerpendicular(_zAxis, 1e-05) &&
            _yAxis.IsPerpendicular(_zAxis, 1e-05);
    }

    /// <summary>
    /// Checks if basis is orthonormal or not
    /// </summary>
    public bool IsOrthonormal()
    {
        return _xAxis.Length().Equal(1.0, 1e-10) && _yAxis.Length().Equal(1.0, 1e-10) &&
            _zAxis.Length().Equal(1.0, 1e-10) && IsOrthogonal();
    }

    public IEnumerable<IwVector3d> Enumerate()
    {
        yield return _xAxis;
        yield return _yAxis;
        yield return _zAxis;
    }
}
