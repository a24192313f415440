/*
 * Models a cylinder as a cone whose bottom and top radii are equal. It adds construction from a
 * placement and radius, rotation about its own axis, mirroring, serialization and tessellation
 * grid sizing. ComputeGridKnots turns angle, chord-height, 3D side-length and UV-ratio tolerances
 * into one knot count for the angular parameter and one for the axial parameter. It then samples
 * the natural UV domain uniformly with those counts, swapping them first when SwapUVFlag is set.
 */
namespace Teltazo.SolidsSharp.Surface
{
    using Core;
    using Obtevia.Utils;
    using System;
    using System.Collections.Generic;

    public class IwCylinder : IwCone
    {
        /// <summary>
        /// Passes dRadius as both cone radii, which is what makes the cone a cylinder.
        /// </summary>
        public IwCylinder(IwVector3d crOrigin, IwVector3d crXAxis, IwVector3d crYAxis,
                   double dRadius,
                   double dStartAngle, double dEndAngle, double dHeight,
                   bool bSwapUV = false, bool insideOutFlag = false)
            : base(crOrigin, crXAxis, crYAxis, dRadius, dRadius,
                   dStartAngle, dEndAngle, dHeight, bSwapUV, insideOutFlag)
        { }

        public IwCylinder(IwVector3d crOrigin, IwVector3d crXAxis, IwVector3d crYAxis,
                   double dRadius,
                   IwPeriodicUVDomain domain, bool bSwapUV = false, bool insideOutFlag = false)
            : base(crOrigin, crXAxis, crYAxis, dRadius, dRadius,
                   domain, bSwapUV, insideOutFlag)
        { }

        public IwCylinder(IwVector3d crOrigin, IwVector3d crXAxis, IwVector3d crYAxis,
                   double dRadius,
                   bool bSwapUV = false, bool insideOutFlag = false)
            : base(crOrigin, crXAxis, crYAxis, dRadius, 0.0,
                   bSwapUV, insideOutFlag)
        { }

        public IwCylinder(IwCylinder crCylinder)
            : base(crCylinder)
        { }

        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null) => new IwCylinder(this);

        /// <summary>
        /// Only the placement's origin, X axis and Y axis are used, and the SwapUV and inside-out
        /// flags are left false.
        /// </summary>
        public static IwCylinder CreateCanonical(in IwAxis2Placement placement,
                                                 double radius)
        {
            var crOrigin = placement;
            return new IwCylinder(crOrigin.Origin, placement.XAxis, placement.YAxis,
                                  radius, false, false);
        }

        public void GetCanonical(ref IwAxis2Placement rOrigin, out double rdRadius)
        {
            rOrigin = m_vPosition;
            rdRadius = Radius;
        }

        /// <summary>
        /// Reads the bottom radius; the first two constructors set both radii to the same value.
        /// </summary>
        public double Radius => BottomRadius;

        public override bool IsCylinder() => true;

        /// <summary>
        /// Returns a new cylinder and leaves this one unchanged. The frame is rotated by dAngleDeg
        /// about its own Z axis through its origin, and a canonical cylinder is built on it. This
        /// cylinder's STEP UV domain is then applied, since CreateCanonical takes only a placement
        /// and a radius.
        /// </summary>
        public void RotationAboutAxisZ(double dAngleDeg, out IwCylinder newCylinder)
        {
            var rotationAboutZAxisMat = new IwAxis2Placement(false);

            rotationAboutZAxisMat.RotateAboutAxisAtPointDegrees(dAngleDeg, m_vPosition.Origin, m_vPosition.ZAxis);

            var rotatedPlacement = new IwAxis2Placement(false);
            m_vPosition.TransformAxis2Placement(rotationAboutZAxisMat, ref rotatedPlacement);
            newCylinder = CreateCanonical(in rotatedPlacement, Radius);
            ((IwSurface)newCylinder).AdjustSTEPUVDomain(STEPUVDomain);
        }

        internal override void ComputeGridKnots(TessellationTolerances pTolerances,
                                                List<double> uGridKnots, List<double> vGridKnots)
        {
            const double DEG_TO_RAD = Math.PI / 180.0;
            const double DBL_MAX = 1.7976931348623158e+307;

            // A zero tolerance gives a step of DBL_MAX degrees, so the Math.Min below lets the
            // other tolerance decide.
            var dAngleTolDeg = (pTolerances.AngleInRadians == 0.0)
            ? DBL_MAX
            : pTolerances.AngleInRadians * 180.0 / Math.PI;

            var dChordHeight = pTolerances.ChordHeight;
            var dRadius = Math.Abs(Radius);
            // No arc can meet a chord height larger than the radius, so it is treated as zero,
            // which below means no chord-height limit.
            if (dChordHeight > dRadius)
                dChordHeight = 0.0;

            // Angle of the arc whose sagitta equals the chord height, 2·acos((r−h)/r); for r = 2
            // and h = 1 this is 2·acos(0.5) = 120 degrees.
            var dAngleOfArcForChordHeight = 2.0 * Math.Acos((dRadius - dChordHeight) / dRadius);
            var dArcHeightTolDeg = (dChordHeight == 0.0)
            ? DBL_MAX
            : dAngleOfArcForChordHeight * 180.0 / Math.PI;

            var U = NaturalUVDomain.DiagonalVector.x;
            var V = NaturalUVDomain.DiagonalVector.y;
            if (SwapUVFlag) (V, U) = (U, V);

            // The tighter of the two angle limits sets the angular segment count; for U = 360, a
            // 30 degree angle tolerance and the 120 degree chord limit, ceil(360/30) = 12.
            var lNumDiff = (int)Math.Ceiling(U / Math.Min(dAngleTolDeg, dArcHeightTolDeg));
            var lNumArcs = 1;

            var max3DDim = pTolerances.MaximumSideLength3D;
            var min3DDim = pTolerances.MinimumSideLength3D;
            var minDominantRatio = pTolerances.MinimumSideLengthRatioUV;
            // With no 3D size or ratio limits, the angle-based count and a single axial span are
            // used directly.
            if (max3DDim == 0 && min3DDim == 0 && minDominantRatio == 0)
            {
                // Counts are swapped so each one lands on the domain axis that holds its
                // parameter.
                if (SwapUVFlag)
                    (lNumArcs, lNumDiff) = (lNumDiff, lNumArcs);

                NaturalUVDomain.GetXInterval().SampleIntervalUniformly(lNumDiff, uGridKnots);
                NaturalUVDomain.GetYInterval().SampleIntervalUniformly(lNumArcs, vGridKnots);
                return;
            }

            var dUStep = V / lNumArcs;
            var dVStep = U / lNumDiff;

            // Arc length of one angular step; 30 degrees at radius 2 gives about 1.047.
            var dCircleTolLength = dVStep * DEG_TO_RAD * Math.Abs(m_dBotRadius);
            if (max3DDim == 0)
                max3DDim = dCircleTolLength;

            // Clamps that arc length into [min3D, max3D]; a zero max3D was replaced by the arc
            // length itself, so only min3D can change it then.
            var dTransDim = Math.Max(min3DDim, Math.Min(max3DDim, dCircleTolLength));

            double dDim1, dDim2, dDim3;

            // The step is scaled by the clamp ratio and the count recomputed; with max3D = 0.5 the
            // 30 degree step becomes about 14.32 degrees, giving ceil(360/14.32) = 26 segments.
            if (dTransDim != dCircleTolLength)
            {
                var dNewStep = dVStep * dTransDim / dCircleTolLength;
                lNumDiff = (int)Math.Ceiling(U / dNewStep);
            }

            // The axial span length is clamped into [min3D, max3D] the same way, with a zero
            // maximum meaning no cap.
            dDim1 = dUStep;
            dDim2 = pTolerances.MaximumSideLength3D;
            var dDim3_1 = pTolerances.MinimumSideLength3D;
            if (dDim2 == 0)
                dDim2 = dDim1;

            dDim3 = Math.Max(dDim3_1, Math.Min(dDim2, dDim1));

            // scale down grid knot counts in one direction if needed
            if (dDim3 != dDim1)
            {
                // lNumArcs is still 1 here, so dDim1 equals V and the new step is dDim3; a height
                // of 10 with max3D = 3 gives ceil(10/3) = 4 spans.
                var dNewStep = V * dDim3 / dDim1;
                lNumArcs = (int)Math.Ceiling(V / dNewStep);
            }

            if (minDominantRatio != 0)
            {
                // minDominantRatio is in [0,1], reciprocal ratio is in [1,Inf]
                var lManyKnots = (int)(1 / minDominantRatio);
                // Both counts are capped at the reciprocal, so a ratio of 0.1 allows at most 10
                // segments in each direction.
                lNumDiff = Math.Min(lNumDiff, lManyKnots);
                lNumArcs = Math.Min(lNumArcs, lManyKnots);
            }

            if (SwapUVFlag)
                (lNumArcs, lNumDiff) = (lNumDiff, lNumArcs);

            NaturalUVDomain.GetXInterval().SampleIntervalUniformly(lNumDiff, uGridKnots);
            NaturalUVDomain.GetYInterval().SampleIntervalUniformly(lNumArcs, vGridKnots);
        }

        public override IwSurface CreateMirrorSurface(in IwAxis2Placement mirrorPlane)
        {
            var newOrigin = mirrorPlane.MirrorPoint(m_vPosition.Origin);
            var newXDir = mirrorPlane.MirrorVector(m_vPosition.XAxis);
            var newYDir = mirrorPlane.MirrorVector(-m_vPosition.YAxis);

            // Y is negated before mirroring, as for IwPlane, so the frame stays right-handed with
            // the mirrored axis as Z. The angle then runs the other way, so the angular interval is
            // negated and reversed, for example [0,90] becomes [-90,0]. Which interval is angular
            // depends on SwapUVFlag.
            IwPeriodicUVDomain periodicUVDomain = SwapUVFlag
            ? new IwPeriodicUVDomain(new IwPeriodicExtent1d(-PeriodicUVDomain.VInterval.Max, -PeriodicUVDomain.VInterval.Min), PeriodicUVDomain.UInterval)
            : new IwPeriodicUVDomain(new IwPeriodicExtent1d(-PeriodicUVDomain.UInterval.Max, -PeriodicUVDomain.UInterval.Min), PeriodicUVDomain.VInterval);

            // Radius, SwapUVFlag and InsideOutFlag carry over unchanged; only the frame and the
            // angular interval differ.
            return new IwCylinder(newOrigin, newXDir, newYDir, Radius, periodicUVDomain, SwapUVFlag, InsideOutFlag);
        }

        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            WriteFieldsAsCylinder(writer, in opts);
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            ReadFieldsAsCylinder(reader, in opts);
        }

        public override SerializationType ObjectType()
        {
            return SerializationType.eCylinder;
        }

        private IwCylinder() : base() { }

        /// <summary>
        /// Creates an empty instance with the private constructor, which Init then fills from the
        /// reader and returns.
        /// </summary>
        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            var pCylinder = new IwCylinder();
            return pCylinder.Init(reader, in opts);
        }
    }
}
