using Teltazo.SolidsSharp.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Teltazo.SolidsSharp.Core;

public struct IwPseudoBoxBuilder
{
    private readonly IwBasis _basis;
    private IwExtent3dBuilder _bboxBuilder;

    /// <summary>
    /// Constructor
    /// </summary>
    public IwPseudoBoxBuilder(in IwBasis basis)
    {
        _basis = basis;
        _bboxBuilder = new IwExtent3dBuilder();
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public IwPseudoBoxBuilder(in IwVector3d xAxis, in IwVector3d yAxis, in IwVector3d zAxis)
    {
        _basis = new IwBasis(xAxis, yAxis, zAxis);
        _bboxBuilder = new IwExtent3dBuilder();
    }

    /// <summary>
    /// Add point to an ortho bounding box along this basis.
    /// </summary>
    public void AddPoint(in IwVector3d point)
    {
        // Points are stored in local coordinates of this basis, so a non-orthonormal basis scales
        // the extents.
        var vec = _basis.ToOrthoBasis(point);
        _bboxBuilder.AddPoint(vec);
    }

    /// <summary>
    /// Add points
    /// </summary>
    public void AddPoints(IList<IwVector3d> points)
    {
        foreach (var p in points)
        {
            AddPoint(p);
        }
    }

    /// <summary>
    /// Add specified bounding box to the ortho bbox,
    /// an AABB of a result can be extrated.
    /// </summary>
    public void AddAlignedBox(in IwPseudoBox? pseudoBox)
    {
        if (pseudoBox.HasValue)
        {
            AddAlignedBox(pseudoBox.Value);
        }
    }

    /// <summary>
    /// Add specified bounding box to the ortho bbox,
    /// an AABB of a result can be extrated.
    /// </summary>
    public void AddAlignedBox(in IwPseudoBox pseudoBox)
    {
        // Only the min and max corners are added. This is exact only when the other box shares
        // this basis; otherwise AddBox with all eight corners is needed.
        AddPoint(pseudoBox.Min);
        AddPoint(pseudoBox.Max);
    }

    /// <summary>
    /// Add entire pseudo-box to an ortho boundibg box, will increase the size by maximum possible amount.
    /// </summary>
    public void AddBox(in IwPseudoBox? pseudoBox)
    {
        if (pseudoBox.HasValue)
        {
            AddBox(pseudoBox.Value);
        }            
    }

    /// <summary>
    /// Add entire pseudo-box to an ortho boundibg box, will increase the size by maximum possible amount.
    /// </summary>
    public void AddBox(in IwPseudoBox pseudoBox)
    {
        Span<IwVector3d> sCorners = stackalloc IwVector3d[8];

        pseudoBox.CalcCorners(sCorners);

        for (var i = 0; i < 8; i++)
        {
            var vec = _basis.ToOrthoBasis(sCorners[i]);
            _bboxBuilder.AddPoint(vec);
        }
    }

    /// <summary>
    /// Constructs an ortho pseudo box given the current min and max points
    /// with an optional tolerance to expand the current.
    /// </summary>
    public readonly IwPseudoBox? ToPseudoBox(double tol = 0.0)
    {
        // The extent is null when no point was added. The tolerance is applied afterwards in local
        // units, which are not divided by axis length as GetAbsoluteExpanded on the box does.
        var bbox = _bboxBuilder.ToExtent(0.0);
        if (!bbox.HasValue)
        {
            return null;
        }

        return tol != 0.0 ? new IwPseudoBox(_basis, bbox.Value.GetAbsoluteExpanded(tol)) : new IwPseudoBox(_basis, bbox.Value);
    }
}
