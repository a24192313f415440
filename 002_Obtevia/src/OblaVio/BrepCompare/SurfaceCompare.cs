/*
 * Compares two surfaces by dispatching on the runtime type of the first one. It checks the natural
 * UV domain first, then compares the type-specific defining values such as radii, offset distances
 * or generating curves. Each method handles same-reference and null inputs first and reports the
 * first difference it finds through Reporter before returning false. Analytic surfaces go through
 * a second dispatch on their concrete kind. Surfaces of revolution hand their generating curve to
 * a CurveCompare built from this instance, and offset surfaces recurse back into Compare for their
 * base surfaces.
 */
using System;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using OblaVio.MathUtilities;

namespace OblaVio.BrepCompare
{
    public partial class SurfaceCompare : CompareBase
    {
        #region Public members
        public const int maxNumberOfSteps = 100;
        #endregion

        #region Constructors
        public SurfaceCompare()
        {
        }

        public SurfaceCompare(CompareBase other)
            : base(other)
        {
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Compares surfaces
        /// </summary>
        public bool Compare(IwSurface surface, IwSurface otherSurface)
        {
            // Identical references, including two nulls, are equal without further checks.
            if (ReferenceEquals(surface, otherSurface))
                return true;

            if (surface is null || otherSurface is null)
            {
                Reporter?.Report("IwSurface: Null reference!");
                return false;
            }

            // The UV domain is skipped when IsAnalyticTolerant() returns true. Otherwise both
            // domain corners must agree within Tolerance.Linear through the IwExtent2d extension.
            if (!IsAnalyticTolerant() && !surface.NaturalUVDomain.Equal(otherSurface.NaturalUVDomain, Tolerance))
            {
                Reporter?.Report($"IwSurface: NaturalUVDomain actual={surface.NaturalUVDomain}, " +
                    $"expected={otherSurface.NaturalUVDomain}, tolerance={Tolerance}");
                return false;
            }

            // Dispatch is on the first surface only, and the second is cast with as. For example,
            // a sphere against a plane passes this switch as analytic, but in the inner switch
            // CompareSpheres receives null and reports a null reference.
            switch (surface)
            {
                case IwAnalyticSurface analyticSurface:
                    if (!CompareAnalyticSurfaces(analyticSurface, otherSurface as IwAnalyticSurface))
                    {
                        Reporter?.Report("IwSurface: Analytic surfaces are different!");
                        return false;
                    }
                    break;

                case IwBSplineSurface bsplineSurface:
                    if (!CompareBSplineSurfaces(bsplineSurface, otherSurface as IwBSplineSurface))
                    {
                        Reporter?.Report("IwSurface: BSpline surfaces are different!");
                        return false;
                    }
                    break;

                case IwHermiteSurface hermiteSurface:
                    if (!CompareHermiteSurfaces(hermiteSurface, otherSurface as IwHermiteSurface))
                    {
                        Reporter?.Report("IwSurface: Hermite surfaces are different!");
                        return false;
                    }
                    break;

                case IwOffsetSurface offsetSurface:
                    if (!CompareOffsetSurface(offsetSurface, otherSurface as IwOffsetSurface))
                    {
                        Reporter?.Report("IwSurface: Offset surfaces are different!");
                        return false;
                    }
                    break;

                default:
                    // Only types deriving directly from IwSurface throw here. A deeper subclass
                    // not matched above falls through, and the method returns true.
                    if (surface.GetType().BaseType == typeof(IwSurface))
                        throw new NotImplementedException($"Comparison for {surface.GetType().Name} is not implemented");
                    break;
            }

            return true;
        }

        /// <summary>
        /// Compares analytic surfaces.
        /// </summary>
        protected bool CompareAnalyticSurfaces(IwAnalyticSurface surface, IwAnalyticSurface otherSurface)
        {
            if (ReferenceEquals(surface, otherSurface))
                return true;

            // Compare passes otherSurface as IwAnalyticSurface, which is null when the reference
            // is not analytic, so this check is where that mismatch is reported.
            if (surface is null || otherSurface is null)
            {
                Reporter?.Report("IwAnalyticSurface: Null reference!");
                return false;
            }

            // SwapUVFlag, like the UV domain, is ignored when IsAnalyticTolerant() returns true.
            if (!IsAnalyticTolerant() && surface.SwapUVFlag != otherSurface.SwapUVFlag)
            {
                Reporter?.Report($"IwAnalyticSurface: SwapUVFlag actual={surface.SwapUVFlag}," +
                    $" expected={otherSurface.SwapUVFlag}");
                return false;
            }

            switch (surface)
            {
                case IwPlane plane:
                    if (!ComparePlanes(plane, otherSurface as IwPlane))
                    {
                        Reporter?.Report("IwAnalyticSurface: planes are different!");
                        return false;
                    }
                    break;

                case IwCone cone:
                    if (!CompareCones(cone, otherSurface as IwCone))
                    {
                        Reporter?.Report("IwAnalyticSurface: Cones are different!");
                        return false;
                    }
                    break;

                case IwSphere sphere:
                    if (!CompareSpheres(sphere, otherSurface as IwSphere))
                    {
                        Reporter?.Report("IwAnalyticSurface: Spheres are different!");
                        return false;
                    }
                    break;

                case IwSurfOfRevolution revolution:
                    if (!CompareRevolution(revolution, otherSurface as IwSurfOfRevolution))
                    {
                        Reporter?.Report("IwAnalyticSurface: revolution surfaces are different!");
                        return false;
                    }
                    break;

                case IwTorus torus:
                    if (!CompareTorus(torus, otherSurface as IwTorus))
                    {
                        Reporter?.Report("IwAnalyticSurface: torus is different!");
                        return false;
                    }
                    break;

                case IwSurfOfExtrusion extrusion:
                    if (!CompareExtrusion(extrusion, otherSurface as IwSurfOfExtrusion))
                    {
                        Reporter?.Report("IwAnalyticSurface: extrusion surfaces are different!");
                        return false;
                    }
                    break;

                default:
                    // As in Compare, only direct subclasses of IwAnalyticSurface throw, and
                    // anything deeper that is not matched is accepted.
                    if (surface.GetType().BaseType == typeof(IwAnalyticSurface))
                        throw new NotImplementedException($"Comparison for {surface.GetType().Name} is not implemented");
                    break;
            }

            return true;
        }

        /// <summary>
        /// Compares spheres.
        /// </summary>
        protected bool CompareSpheres(IwSphere sphere, IwSphere otherSphere)
        {
            if (ReferenceEquals(sphere, otherSphere))
                return true;

            if (sphere is null || otherSphere is null)
            {
                Reporter?.Report("IwSphere: Null reference!");
                return false;
            }

            // Only the radius is compared here; no other property of either sphere is read.
            if (!DoubleCompare.Equal(sphere.Radius, otherSphere.Radius, Tolerance.Linear))
            {
                Reporter?.Report($"IwSphere: Radius actual={sphere.Radius}, expected={otherSphere.Radius}, " +
                    $"tolerance={Tolerance.Linear}, difference={System.Math.Abs(sphere.Radius - otherSphere.Radius)}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares surfaces of revolution.
        /// </summary>
        protected bool CompareRevolution(IwSurfOfRevolution surface, IwSurfOfRevolution otherSurface)
        {
            if (ReferenceEquals(surface, otherSurface))
                return true;

            if (surface is null || otherSurface is null)
            {
                Reporter?.Report("IwSurfOfRevolution: Null reference!");
                return false;
            }

            // The generating curve is compared by a CurveCompare constructed from this instance,
            // so its verdict decides the whole result.
            var compare = new CurveCompare(this);
            if (!compare.Compare(surface.GetGenCurve(), otherSurface.GetGenCurve()))
            {
                Reporter?.Report("IwSurfOfRevolution: GenCurve is different!");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares torus surfaces.
        /// </summary>
        protected bool CompareTorus(IwTorus torus, IwTorus otherTorus)
        {
            if (ReferenceEquals(torus, otherTorus))
                return true;

            if (torus is null || otherTorus is null)
            {
                Reporter?.Report("IwTorus: Null reference!");
                return false;
            }

            // Minor radius is checked before major radius, so when both differ only the minor one
            // is reported.
            if (!DoubleCompare.Equal(torus.MinorRadius, otherTorus.MinorRadius, Tolerance.Linear))
            {
                Reporter?.Report($"IwTorus: MinorRadius actual={torus.MinorRadius}, expected={otherTorus.MinorRadius}, " +
                    $"tolerance={Tolerance.Linear}, difference={System.Math.Abs(torus.MinorRadius - otherTorus.MinorRadius)}");
                return false;
            }

            if (!DoubleCompare.Equal(torus.MajorRadius, otherTorus.MajorRadius, Tolerance.Linear))
            {
                Reporter?.Report($"IwTorus: MajorRadius actual={torus.MajorRadius}, expected={otherTorus.MajorRadius}, " +
                    $"tolerance={Tolerance.Linear}, difference={System.Math.Abs(torus.MajorRadius - otherTorus.MajorRadius)}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compaeres hermite surfaces.
        /// </summary>
        protected bool CompareHermiteSurfaces(IwHermiteSurface surface, IwHermiteSurface otherSurface)
        {
            if (ReferenceEquals(surface, otherSurface))
                return true;

            if (surface is null || otherSurface is null)
            {
                Reporter?.Report("IwHermiteSurface: Null reference!");
                return false;
            }

            // Once both are non-null, Hermite surfaces are accepted without reading any further
            // data.
            return true;
        }

        /// <summary>
        /// Compares offset surfaces.
        /// </summary>
        protected bool CompareOffsetSurface(IwOffsetSurface surface, IwOffsetSurface otherSurface)
        {
            if (ReferenceEquals(surface, otherSurface))
                return true;

            if (surface is null || otherSurface is null)
            {
                Reporter?.Report("IwOffsetSurface: Null reference!");
                return false;
            }

            // The distance is checked before the base surfaces, so a distance mismatch is reported
            // without descending into them.
            if (!DoubleCompare.Equal(surface.OffsetDistance, otherSurface.OffsetDistance, Tolerance.Linear))
            {
                Reporter?.Report($"IwOffsetSurface: OffsetDistance actual={surface.OffsetDistance}, expected={otherSurface.OffsetDistance}, " +
                    $"tolerance={Tolerance.Linear}, difference={System.Math.Abs(surface.OffsetDistance - otherSurface.OffsetDistance)}");
                return false;
            }

            // Base surfaces go back through Compare, so they get the UV domain check and full type
            // dispatch. An offset of an offset recurses again.
            if (!this.Compare(surface.BaseSurface, otherSurface.BaseSurface))
            {
                Reporter?.Report($"IwOffsetSurface: BaseSurface is different!");
                return false;
            }

            // The extended base surface is compared separately and must also match for the offset
            // surfaces to be equal.
            if (!this.Compare(surface.GetExtendedBaseSurface(), otherSurface.GetExtendedBaseSurface()))
            {
                Reporter?.Report($"IwOffsetSurface: ExtendedBaseSurface is different!");
                return false;
            }

            return true;
        }
        #endregion
    }
}
