using System;
using System.Collections.Generic;

using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Polygon;

using OblaVio.BrepVariants;

using NetBrep = OblaVio.BrepVariants.Brep;
using NetFace = OblaVio.BrepVariants.Face;

using OblaVio.Transformations;

namespace OblaVio.BoundingBoxes;

// Add an extension method to IwExtent3d, IwExtent2d, IwBrep, and IwPolyBrep
public static class BoundingBoxUtilities
{
	// Method to retrieve all 8 vertex points from an axis-aligned bounding box
	public static List<IwVector3d> GetVertexPoints(this IwExtent3d bbox)
	{
		// Corners are ordered with the bottom face (min z) first, counter-clockwise from Min, then
		// the top face in the same order, so index i and i+4 share x and y.
		return new List<IwVector3d>(8)
		{
			bbox.Min,
			new IwVector3d(bbox.Max.x, bbox.Min.y, bbox.Min.z),
			new IwVector3d(bbox.Max.x, bbox.Max.y, bbox.Min.z),
			new IwVector3d(bbox.Min.x, bbox.Max.y, bbox.Min.z),
			new IwVector3d(bbox.Min.x, bbox.Min.y, bbox.Max.z),
			new IwVector3d(bbox.Max.x, bbox.Min.y, bbox.Max.z),
			bbox.Max,
			new IwVector3d(bbox.Min.x, bbox.Max.y, bbox.Max.z),
		};
	}

	// Method to return the shortest dimension of an axis-aligned bounding box
	public static double GetMinDimension(this IwExtent3d bbox)
	{
		// Abs keeps the result non-negative even if Min and Max are reversed on an axis.
		var diagonal = bbox.DiagonalVector;
		return Math.Min(Math.Abs(diagonal.x), Math.Min(Math.Abs(diagonal.y), Math.Abs(diagonal.z)));
	}

	// Method to return the longest dimension of an axis-aligned bounding box
	public static double GetMaxDimension(this IwExtent3d bbox)
	{
		var diagonal = bbox.DiagonalVector;
		return Math.Max(Math.Abs(diagonal.x), Math.Max(Math.Abs(diagonal.y), Math.Abs(diagonal.z)));
	}

	// Method to return the shortest dimension of a 2D axis-aligned bounding box
	public static double GetMinDimension(this IwExtent2d bbox2D)
	{
		var diagonal = bbox2D.DiagonalVector;
		return Math.Min(Math.Abs(diagonal.x), Math.Abs(diagonal.y));
	}

	// Method to return the longest dimension of a 2D axis-aligned bounding box
	public static double GetMaxDimension(this IwExtent2d bbox2D)
	{
		var diagonal = bbox2D.DiagonalVector;
		return Math.Max(Math.Abs(diagonal.x), Math.Abs(diagonal.y));
	}

	// Wrapper for CwBrepExtents
	// Computes the axis-aligned bounding box of IwBrep with the option to compute the tightest fit
	public static IwExtent3d? GetAabb(this IwBrep brep, bool bTight)
		=> brep.CalculateBoundingBox(bTight, false, false);

	// Wrapper for CwBrepPseudoBox
	// Computes the object-oriented bounding box of IwBrep with the option to compute the tightest fit
	public static IwPseudoBox? GetObb(this IwBrep brep, bool bTight)
		=> brep.CalculatePseudoBox(bTight, false, false);

	// Wrapper for CwPolyBrepExtents
	// Computes the axis-aligned bounding box of IwPolyBrep
	public static IwExtent3d? GetAabb(this IwPolyBrep polyBrep)
		=> polyBrep.CalculateBoundingBox(true);

	// Wrapper for CwPolyBrepPseudoBox
	// Computes the object-oriented bounding box of IwPolyBrep
	// Does not necessarily compute the tightest bounding box, like CwBrepPseudoBox
	public static IwPseudoBox? GetObb(this IwPolyBrep polyBrep)
		=> polyBrep.CalculatePseudoBox(false);

	// Computes the axis-aligned bounding box of Brep with the option to compute the tightest fit
	public static IwExtent3d? GetAabb(this NetBrep brep, bool bTight)
		=> brep.Get() switch
		{
			IwBrep iwBrep       => iwBrep.GetAabb(bTight),
			IwPolyBrep polyBrep => polyBrep.GetAabb(),
			_                   => null
		};

	// Computes the object-oriented bounding box of Brep with the option to compute the tightest fit
	public static IwPseudoBox? GetObb(this NetBrep brep, bool bTight = false)
		=> brep.Get() switch
		{
			IwBrep iwBrep       => iwBrep.GetObb(bTight),
			IwPolyBrep polyBrep => polyBrep.GetObb(),
			_                   => null
		};

	// Calculate a world aligned bounding box by applying a transformation toWorld to the basis vectors
	public static IwExtent3d? CalculateExtents(in NetBrep brep, in TransformSRT toWorld)
	{
		// An identity transform needs no basis change, so the plain box of the body is returned
		// directly.
		if (toWorld.IsIdentity)
			return brep.CalculateBoundingBox();

		// The rows of the rotation become the pseudo-box basis, so the box is measured along the
		// world axes as seen from the body's local frame.
		var basis = InitializePseudoBox(in toWorld);

		if (brep.CalculatePseudoBox(false, false, false, in basis) is not { } pseudoBox)
			return null;

		// The box is then scaled and shifted into world space.
		return FinalizeBox(in pseudoBox, in toWorld);
	}

	// Calculate a world aligned bounding box by applying a transformation toWorld to the basis vectors
	public static IwExtent3d? CalculateExtents(in NetFace face, in TransformSRT toWorld)
	{
		if (toWorld.IsIdentity)
			return face.CalculateBoundingBox();

		var basis = InitializePseudoBox(in toWorld);

		// This call passes true as the second flag, where the body overload passes false.
		if (face.CalculatePseudoBox(false, true, false, in basis) is not { } pseudoBox)
			return null;

		return FinalizeBox(in pseudoBox, in toWorld);
	}

	// Calculate the combined extent of a list of bodies
	public static IwExtent3d? CalculateExtents(this IList<LabeledBrep> labeledBreps)
	{
		var builder = new IwExtent3dBuilder();

		foreach (var labeledBrep in labeledBreps)
		{
			var brep = labeledBrep.Brep;

			// Empty bodies are skipped so they add no degenerate extent to the union.
			if (brep.IsEmpty())
				continue;

			// Each body is boxed in world space with its own transformation before the boxes are
			// merged.
			var extents = CalculateExtents(in brep, in labeledBrep.Transformation);

			builder.AddExtent(in extents);
		}

		// A null result is possible when nothing was added or every body was skipped.
		return builder.ToExtent();
	}

	// Calculate the combined extent of a list of edges
	public static IwExtent3d? CalculateExtents(this IList<Edge> edges)
	{
		var builder = new IwExtent3dBuilder();

		foreach (var edge in edges)
		{
			var extents = edge.CalculateBoundingBox();
			builder.AddExtent(in extents);
		}

		return builder.ToExtent();
	}

	// Get the intervals of the x, y and z axis of the obb as 1D extents
	public static IwExtent1d[] GetOBBIntervals(this IwPseudoBox obb)
	{
		// The intervals are the box's min and max along each of its own axes, not world
		// coordinates.
		var intervals = obb.GetIntervals();

		return
		[
			new IwExtent1d(intervals.Min.x, intervals.Max.x),
			new IwExtent1d(intervals.Min.y, intervals.Max.y),
			new IwExtent1d(intervals.Min.z, intervals.Max.z),
		];
	}

	/// <summary>
	/// The result is the transpose of the 3x3 built from XAxis, YAxis and ZAxis. For a pure
	/// rotation that equals the inverse rotation.
	/// </summary>
	public static IwBasis InitializePseudoBox(in TransformSRT toWorld)
	{
		var x = new IwVector3d(toWorld.XAxis.x, toWorld.YAxis.x, toWorld.ZAxis.x);
		var y = new IwVector3d(toWorld.XAxis.y, toWorld.YAxis.y, toWorld.ZAxis.y);
		var z = new IwVector3d(toWorld.XAxis.z, toWorld.YAxis.z, toWorld.ZAxis.z);

		return new IwBasis(in x, in y, in z);
	}

	/// <summary>
	/// The scale is applied to the interval bounds before the translation. Reversing the order
	/// would scale the translation as well.
	/// </summary>
	public static IwExtent3d FinalizeBox(in IwPseudoBox pseudoBox, in TransformSRT toWorld)
	{
		var extent = pseudoBox.GetIntervals();

		extent = extent.Scale(toWorld.Scale);

		return extent.Translate(in toWorld.Translation);
	}
}
