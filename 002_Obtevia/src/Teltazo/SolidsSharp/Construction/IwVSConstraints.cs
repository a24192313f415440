using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    /// <summary>
    /// A constraint of IwVariationalSurface at one uv point of the solving surface: either the
    /// surface passes through a 3D point there, or one of its derivatives (or its normal) takes
    /// a given vector, with the weight of its penalty term.
    /// </summary>
    public class IwVSPointConstraint
    {
        public IwVector2d pointUV;
        /// <summary>True for a position constraint (point3D); false for a vector constraint of pointConstraintType.</summary>
        public bool isPositionConstraint;
        public IwPointConstraintType pointConstraintType;
        public IwVector3d point3D;
        public IwVector3d vector;
        public double weight;

        /// <summary>The surface passes through point at uv.</summary>
        public IwVSPointConstraint(IwVector2d uv, IwVector3d point, double constraintWeight)
        {
            pointUV = uv;
            isPositionConstraint = true;
            point3D = point;
            weight = constraintWeight;
        }

        /// <summary>The surface's derivative or normal of the given type takes vectorValue at uv.</summary>
        public IwVSPointConstraint(IwVector2d uv, IwPointConstraintType type, IwVector3d vectorValue, double constraintWeight)
        {
            pointUV = uv;
            isPositionConstraint = false;
            pointConstraintType = type;
            vector = vectorValue;
            weight = constraintWeight;
        }
    }

    /// <summary>
    /// A constraint of IwVariationalSurface along a uv curve of the solving surface: the surface
    /// follows the 3D curve there (positionWeight) and, by the continuity asked, matches the
    /// normals or the tangent field (and curvature) of a neighbour surface or blend section
    /// along it (vectorFieldWeight), optionally only on VectorFieldInterval of the uv curve.
    /// </summary>
    public class IwVSCurveConstraint
    {
        public IwCurve uvCurve;
        public IwCurve curve3D;
        public double positionWeight;
        public double vectorFieldWeight;
        public IwCurveConstraintType constraintType;
        public IwContinuityType continuity;
        public IwBlendSection blendSection;
        public IwSurface vectorFieldSurface;
        public IwCurve vectorFieldUVCurve;
        public IwSrfParamType vectorFieldSurfParam;
        public bool surfaceIsNormalSection;
        public IwExtent1d? VectorFieldInterval;

        /// <summary>Position and the tangent field (with curvature for C2) of a blend section.</summary>
        public IwVSCurveConstraint(IwBlendSection section, IwCurve uvCurveOnSolvingSurface, double weightCurve, IwContinuityType eContinuity, double weightVectorField)
            : this(uvCurveOnSolvingSurface, section.Curve3D, weightCurve, section.Surface, section.GetUVAsCurve(), section.m_eSurfParam,
                eContinuity, section.m_bSurfaceIsNormalSection, weightVectorField)
        {
            blendSection = section;
        }

        public IwVSCurveConstraint(IwCurve uvCurveOnSolvingSurface, IwCurve curve3d, double weightCurve, IwSurface vectorField,
            IwCurve vectorFieldUV, IwSrfParamType eSurfParam, IwContinuityType eContinuity, bool bSurfaceIsNormalSection, double weightVectorField)
        {
            uvCurve = uvCurveOnSolvingSurface;
            curve3D = curve3d;
            positionWeight = weightCurve;
            vectorFieldWeight = weightVectorField;
            continuity = eContinuity;
            vectorFieldSurface = vectorField;
            vectorFieldUVCurve = vectorFieldUV;
            vectorFieldSurfParam = eSurfParam;
            surfaceIsNormalSection = bSurfaceIsNormalSection;
            constraintType = ConstraintTypeOf(eContinuity, curve3d != null && weightCurve > 0.0, vectorField != null && weightVectorField > 0.0);
        }

        /// <summary>
        /// The terms a continuity asks for: the position when there is a curve to follow; with a
        /// vector field, the normals for normal continuity, the tangent field for first order,
        /// tangents and curvature for second order.
        /// </summary>
        public static IwCurveConstraintType ConstraintTypeOf(IwContinuityType eContinuity, bool bPosition, bool bVectorField)
        {
            IwCurveConstraintType type = 0;
            if (bPosition)
                type |= IwCurveConstraintType.CurvePosition;
            if (!bVectorField)
                return type;
            switch (eContinuity)
            {
                case IwContinuityType.NormalVectorContinuity:
                    type |= IwCurveConstraintType.SurfaceNormal;
                    break;
                case IwContinuityType.GeometricContinuity1:
                case IwContinuityType.GeometricContinuity1Ruled:
                case IwContinuityType.MathContinuity1:
                    type |= IwCurveConstraintType.SurfaceTangencyField;
                    break;
                case IwContinuityType.GeometricContinuity1And2:
                case IwContinuityType.PositionTangentCurvature:
                case IwContinuityType.MathContinuity1AndGeometricContinuity2:
                case IwContinuityType.MathContinuity1And2:
                case IwContinuityType.MathContinuity3:
                case IwContinuityType.MathContinuityInfinity:
                    type |= IwCurveConstraintType.SurfaceTangencyAndCurvatureField;
                    break;
            }
            return type;
        }
    }
}
