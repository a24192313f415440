using Teltazo.SolidsSharp.Core;

namespace OblaVio.BoundingBoxes;

public partial struct BoundingSphereBuilder
{
	/// <summary>
	/// Grows the sphere just enough to enclose the ball of the given radius around the point.
	/// </summary>
	public void Add(in IwVector3d point, double radius)
	{
		if (!_isValid)
		{
			_center = point;
			_radius = radius;
			_isValid = true;
			return;
		}

		var distance = _center.DistanceBetween(point);
		// The ball is already inside the sphere.
		if (distance + radius <= _radius)
			return;
		// The sphere is inside the ball.
		if (distance + _radius <= radius)
		{
			_center = point;
			_radius = radius;
			return;
		}

		var newRadius = 0.5 * (distance + _radius + radius);
		_center = _center + (newRadius - _radius) / distance * (point - _center);
		_radius = newRadius;
	}
}
