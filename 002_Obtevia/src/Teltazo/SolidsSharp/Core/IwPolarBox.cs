using OblaVio.Transformations;
using System;

namespace Teltazo.SolidsSharp.Core;

/// <summary>
/// Represent ring/circular sector on a parametric domain.
///  Example: angle/radius/height interval that defines a circular sector of a cone or a cylinder.
/// </summary>
public readonly partial struct IwPolarBox
{
    private readonly IwVector3d m_aBasis0;
    private readonly IwVector3d m_aBasis1;
    private readonly IwVector3d m_aBasis2;
    private readonly IwExtent2d m_vDomain;
    private readonly IwPolarBoxState m_ePolarBoxState;

    /// <summary>
    /// Constructor for sphere
    /// </summary>
    public static IwPolarBox Unbounded()
    {
        return new IwPolarBox(IwVector3d.UnitX, IwVector3d.UnitY, IwVector3d.UnitZ, new IwExtent2d(), IwPolarBoxState.Unbounded);
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public IwPolarBox(in IwVector3d basis0, in IwVector3d basis1, in IwVector3d basis2, in IwExtent2d domain, IwPolarBoxState state)
    {
        m_aBasis0 = basis0;
        m_aBasis1 = basis1;
        m_aBasis2 = basis2;
        m_vDomain = domain;
        m_ePolarBoxState = state;
    }

    /// <summary>
    /// Calculates polar coordinate of vector in this coordinate system.
    /// </summary>
    public IwVector2d ComputePolarCoord(in IwVector3d crVector)
    {
        return ComputePolarCoord(crVector, m_ePolarBoxState, m_aBasis0, m_aBasis1, m_aBasis2);
    }

    /// <summary>
    /// Gets all cone vectors.
    /// </summary>
    public void GetVectors(out int rlNumVectors, Span<IwVector3d> sVectors)
    {
        if (m_ePolarBoxState == IwPolarBoxState.Unbounded)
        {
            // Unbounded has no finite corner vectors, so callers must test for it before calling
            // this.
            IwAssert.Fails();
        }

        if (m_ePolarBoxState == IwPolarBoxState.Point)
        {
            rlNumVectors = 1;
            sVectors[0] = m_aBasis0;
        }
        else if (m_ePolarBoxState == IwPolarBoxState.CircularArc)
        {
            rlNumVectors = 2;
            // Arc ends are the domain corners (0,0) and (1,1); the caller's span needs at least
            // two elements.
            sVectors[0] = this.EvaluateNormalized(0.0, 0.0);
            sVectors[1] = this.EvaluateNormalized(1.0, 1.0);
        }
        else // Angular!!!!!
        {
            rlNumVectors = 4;
            // The corners are listed in perimeter order, so the caller's span needs at least four
            // elements.
            sVectors[0] = this.EvaluateNormalized(0.0, 0.0);
            sVectors[1] = this.EvaluateNormalized(1.0, 0.0);
            sVectors[2] = this.EvaluateNormalized(1.0, 1.0);
            sVectors[3] = this.EvaluateNormalized(0.0, 1.0);
        }
    }

    /// <summary>
    /// Checks if there are any vectors on this cone which are perpendicular to the given vector.
    /// NOTE: it does solid angle test for cones/cycl. cones, and for spheres it considers them unbounded.
    /// </summary>
    public bool HasPerpendicularToVector(in IwVector3d crVectorToTest)
    {
        // Sized for the largest case that GetVectors writes, which is four corner vectors for an
        // angular domain.
        Span<IwVector3d> sVectors = stackalloc IwVector3d[4];

        if (m_ePolarBoxState == IwPolarBoxState.Unbounded)
        {
            // An unbounded domain (a sphere) has a direction perpendicular to every vector, so no
            // test is needed.
            return true;
        }

        GetVectors(out int lNumVectors, sVectors);

        //we don't calculate if a planar cone is perpendicular to a given vector if the cone has only one vector!
        //planar cone with only one vector - a constant radius is always parallel to the given vector (so they can be ignored)
        int lAval = 0; //this will becomes 1 if some vector has product>0     //or -1 if some vector has product <0
        // A single direction counts only when it is itself within 0.001 of perpendicular;
        // otherwise the loop below returns false for it.
        if ((lNumVectors == 1) && Math.Abs(sVectors[0].Dot(crVectorToTest)) < 0.001)
        {
            return true;
        }

        for (int l = 0; l < lNumVectors; l++)
        {
            if (Math.Abs(sVectors[l].Dot(crVectorToTest)) < 0.001)
            {
                return true;
            }

            // A sign change between two corner directions means the sector crosses the
            // perpendicular plane. For example, dot products of 0.5 and -0.2 return true.
            if (sVectors[l].Dot(crVectorToTest) > 0.001)
            {
                if (lAval < 0)
                {
                    return true;
                }
                if (lAval == 0)
                {
                    lAval = 1;
                }
            }

            if (sVectors[l].Dot(crVectorToTest) < -0.001)
            {
                if (lAval > 0)
                {
                    return true;
                }
                if (lAval == 0)
                {
                    lAval = -1;
                }
            }
        }

        return false;
    }
}
