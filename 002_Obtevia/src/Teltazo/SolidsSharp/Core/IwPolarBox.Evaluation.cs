using System;

namespace Teltazo.SolidsSharp.Core;

/// <summary>
/// The polar coordinates of IwPolarBox. A direction is given by its longitude (the angle from
/// basis 0 towards basis 1, in -pi..pi) and its latitude (the angle towards basis 2, in
/// -pi/2..pi/2); the domain is the range of both over the directions the box holds.
/// </summary>
public readonly partial struct IwPolarBox
{
    public IwPolarBoxState State => m_ePolarBoxState;

    public IwExtent2d Domain => m_vDomain;

    /// <summary>
    /// The polar coordinates (longitude, latitude) of the direction of crVector in the basis. An
    /// unbounded box has no coordinates and gives (0, 0).
    /// </summary>
    public static IwVector2d ComputePolarCoord(in IwVector3d crVector, IwPolarBoxState state,
        in IwVector3d basis0, in IwVector3d basis1, in IwVector3d basis2)
    {
        if (state == IwPolarBoxState.Unbounded)
            return new IwVector2d(0.0, 0.0);
        IwVector3d v = crVector;
        if (v.Unitize() != IwStatus.Success)
            return new IwVector2d(0.0, 0.0);
        double longitude = Math.Atan2(v.Dot(basis1), v.Dot(basis0));
        double latitude = Math.Asin(Math.Clamp(v.Dot(basis2), -1.0, 1.0));
        return new IwVector2d(longitude, latitude);
    }

    /// <summary>
    /// The unit direction with the given polar coordinates.
    /// </summary>
    public IwVector3d Evaluate(in IwVector2d polarCoord)
    {
        double cosLat = Math.Cos(polarCoord.y);
        return m_aBasis0 * (cosLat * Math.Cos(polarCoord.x)) +
               m_aBasis1 * (cosLat * Math.Sin(polarCoord.x)) +
               m_aBasis2 * Math.Sin(polarCoord.y);
    }

    /// <summary>
    /// The unit direction at the normalized position (0..1, 0..1) of the domain.
    /// </summary>
    public IwVector3d EvaluateNormalized(double normalizedU, double normalizedV)
    {
        return Evaluate(m_vDomain.Evaluate(normalizedU, normalizedV));
    }

    /// <summary>
    /// A box holding the directions of both boxes: this box's basis, grown by the corner
    /// directions of the other. Unbounded if either is.
    /// </summary>
    public IwPolarBox Union(in IwPolarBox other)
    {
        if (m_ePolarBoxState == IwPolarBoxState.Unbounded || other.m_ePolarBoxState == IwPolarBoxState.Unbounded)
            return Unbounded();

        var builder = new IwPolarBoxBuilder(this);
        Span<IwVector3d> vectors = stackalloc IwVector3d[4];
        other.GetVectors(out int count, vectors);
        for (int i = 0; i < count; i++)
            builder.AddVector(vectors[i]);
        return builder.ToPolarBox() ?? this;
    }
}
