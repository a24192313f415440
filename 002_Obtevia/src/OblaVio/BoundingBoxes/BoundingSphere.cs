using System;

using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace OblaVio.BoundingBoxes;

/// <summary>
/// The fields are never set here, so Get returns null unless _isValid has been set elsewhere.
/// </summary>
public partial struct BoundingSphereBuilder
{
	private IwVector3d _center;
	private double     _radius;
	private bool       _isValid;

	public readonly BoundingSphere? Get()
	{
		if (!_isValid)
			return null;

		return new BoundingSphere(in _center, _radius);
	}
}

public readonly struct BoundingSphere
{
	public readonly IwVector3d Center;
	public readonly double     Radius;

	// Get the minimum and maximum extent of the x, y, and z axis
	public IwExtent3d Extents => new(in Center, Radius);

	public BoundingSphere(in IwVector3d center, double radius)
	{
		Center = center;
		Radius = radius;
	}

	/// <summary>
	/// With inside set to false the radius is half the box diagonal. For a 2x2x2 box that is
	/// sqrt(12)/2 ≈ 1.732, so every corner lies on the sphere.
	/// </summary>
	public BoundingSphere(in IwExtent3d extents, bool inside = false)
	{
		Center = extents.Mid;

		// Minimum radius if sphere should be inside extents
		if (inside)
			Radius = 0.5 * extents.GetMinDimension();

		// Minimum radius if sphere should contain extents
		else
			Radius = 0.5 * extents.DiagonalVector.Length();
	}

	// Indicate if two bounding spheres interact
	public bool Intersects(in BoundingSphere other)
	{
		// Get distance between centers
		var distance = Center.DistanceBetweenSquared(in other.Center);

		// Check squared distance against squared sum of radii
		// Add small offset to consider corner cases
		var t = Radius + other.Radius + 1e-10;

		// Both sides are squared to avoid a square root. For radii 1 and 2 with centers 3 apart,
		// t*t is just above 9, so spheres that only touch still count as intersecting.
		return t * t > distance;
	}

	// Indicate if bounding sphere contain a 3D point
	public bool ContainsPoint(in IwVector3d point, double tol = 1e-10)
		=> Center.DistanceBetweenSquared(in point) < (Radius + tol) * (Radius + tol);

	// Visualize bounding sphere with a default UV domain
	public void Draw()
	{
		// Angles are in degrees. U spans a full 360° period and V runs from pole to pole.
		var dU     = new IwPeriodicExtent1d(0, 360.0, 360.0);
		var dV     = new IwPeriodicExtent1d(-90, 90);
		var domain = new IwPeriodicUVDomain(in dU, in dV);

		var sphere = new IwSphere(Center, IwVector3d.UnitX, IwVector3d.UnitY, domain, Radius, false, false);

		// Draws the sphere surface as its UV grid.
		sphere.DrawUV(4, 2);
	}

	// Convert bounding sphere to string
	public override string ToString()
		=> $"{nameof(BoundingSphere)}{{Center=({Center.x}, {Center.y}, {Center.z}) Radius={Radius}}}";
}
