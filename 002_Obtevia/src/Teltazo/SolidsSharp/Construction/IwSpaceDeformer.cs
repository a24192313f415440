/*
 * Maps points through spatial deformations. The abstract base deforms one point at a time and can
 * track the largest displacement on each axis. To get that bound, call ResetMaxDeform, pass points
 * through DeformPointAndSetMaxDeform, then read GetMaxDeform. The taper deformer projects each
 * point onto its center axis to get a parameter. It reads a curved and a linear scale factor from
 * two law curves at that parameter, and multiplies the selected local coordinates by both in the
 * gizmo frame. Bend and twist deformers share the same base.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    [Serializable]
    public abstract class IwSpaceDeformer
    {
        /// <summary>
        /// Running maximum of the absolute displacement, kept separately for x, y and z, so the
        /// three components may come from different points.
        /// </summary>
        protected IwVector3d m_sMaxDeform; //stores the deformation

        public abstract IwVector3d DeformPoint(IwVector3d originalPoint);

        /// <summary>
        /// Example: mapping (1, 2, 3) to (1.5, 2, 2) raises the stored bound to at least (0.5, 0,
        /// 1).
        /// </summary>
        public IwVector3d DeformPointAndSetMaxDeform(IwVector3d originalPoint)
        {
            IwVector3d temp = DeformPoint(originalPoint);

            m_sMaxDeform.x = Math.Max(m_sMaxDeform.x, Math.Abs(temp.x - originalPoint.x));
            m_sMaxDeform.y = Math.Max(m_sMaxDeform.y, Math.Abs(temp.y - originalPoint.y));
            m_sMaxDeform.z = Math.Max(m_sMaxDeform.z, Math.Abs(temp.z - originalPoint.z));

            return temp;
        }

        /// <summary>
        /// Without this reset, points from earlier measurements keep contributing to the bound.
        /// </summary>
        public void ResetMaxDeform()
        {
            m_sMaxDeform = new IwVector3d(0, 0, 0);
        }

        public IwVector3d GetMaxDeform()
        {
            return m_sMaxDeform;
        }
    }

    [Serializable]
    public class IwTaperDeformer : IwSpaceDeformer
    {
        #region Center Point
        public IwVector3d m_centerAxis { get; set; }
        public IwAxis2Placement m_objectOrigin { get; set; }
        public IwAxis2Placement m_gizmoPlacement { get; set; }
        /// <summary>
        /// The linear law's end value is 1 + amount.
        /// </summary>
        public double m_amount { get; set; }
        /// <summary>
        /// The curved law's middle value is 1 + curveAmount.
        /// </summary>
        public double m_curveAmount { get; set; }
        public IwVector3d m_midPoint { get; set; }
        public IwBSplineLawCurve m_lawCurve { get; set; }
        public IwLinearLawCurve m_linearLawCurve { get; set; }
        public IwTaperAxisToggle m_axisToggle { get; set; }
        public IwTaperCurveType m_curveType { get; set; }
        #endregion

        public IwTaperDeformer() { }
        public IwTaperDeformer(IwAxis2Placement origin, IwVector3d axis, IwAxis2Placement placement, IwVector3d midPoint,
        double amount, double curveAmount, IwTaperAxisToggle axisToggle, IwTaperCurveType curveType)
        {
            m_curveType = curveType;
            m_axisToggle = axisToggle;
            // An S-curve passes 1 as the law curve's integer setting; any other curve type passes
            // 0.
            int curveTypeInt = 0;

            if (curveType == IwTaperCurveType.SCurve)
                curveTypeInt = 1;

            // The first list holds 0, 0.5, 1 and the second 1, 1 + curveAmount, 1. For example,
            // curveAmount 0.2 makes the middle entry 1.2, and the law curve is set up on [0, 1].
            var controlPoints = new List<double>() { 0, 0.5, 1 };
            var knots = new List<double>() { 1, 1 + curveAmount, 1 };

            m_lawCurve = new IwBSplineLawCurve(controlPoints, knots, curveTypeInt, new IwExtent1d(0, 1), out var _);
            // The linear law runs from 1 at parameter 0 to 1 + amount at 1. For example, an amount
            // of -0.5 scales from 1 down to 0.5.
            m_linearLawCurve = new IwLinearLawCurve(1, 1 + amount, new IwExtent1d(0, 1));
            m_objectOrigin = origin;
            m_centerAxis = axis;
            m_gizmoPlacement = placement;
            m_amount = amount;
            m_curveAmount = curveAmount;
            m_midPoint = midPoint;
        }

        /// <summary>
        /// The parameter is the point's position along the center axis, measured from the gizmo
        /// origin. Both laws are evaluated on [0, 1], and the first entry of each span is used as
        /// the scale factor.
        /// </summary>
        public override IwVector3d DeformPoint(IwVector3d originalPoint)
        {
            Span<double> linearScale = stackalloc double[5];
            Span<double> taperScale = stackalloc double[5];

            double parameter = 0f;
            IwGeometryUtilities.LineClosestPoint(m_gizmoPlacement.Origin, m_centerAxis, originalPoint, out parameter);
            m_lawCurve.Evaluate(parameter, new IwExtent1d(0, 1), false, taperScale);
            var taperValue = taperScale[0];

            m_linearLawCurve.Evaluate(parameter, new IwExtent1d(0, 1), false, linearScale);
            var linearTaper = linearScale[0];

            IwVector3d invertedPoint = new IwVector3d() { };
            // Scaling happens in the gizmo's local frame. The point is mapped into that frame here
            // and mapped back out at the end.
            invertedPoint = m_gizmoPlacement.InvertPoint3d(originalPoint);

            #region taper scaling
            // The toggle names the kept axis and the local coordinates to scale. Each branch
            // multiplies only those coordinates; for example, XAxisYZTaper scales y and z and
            // leaves x alone.
            if (m_axisToggle == IwTaperAxisToggle.XAxisYZTaper)
            {
                invertedPoint.y *= taperValue;
                invertedPoint.z *= taperValue;
            }
            if (m_axisToggle == IwTaperAxisToggle.XAxisYTaper)
                invertedPoint.y *= taperValue;

            if (m_axisToggle == IwTaperAxisToggle.XAxisZTaper)
                invertedPoint.z *= taperValue;

            if (m_axisToggle == IwTaperAxisToggle.YAxisXZTaper)
            {
                invertedPoint.x *= taperValue;
                invertedPoint.z *= taperValue;
            }
            if (m_axisToggle == IwTaperAxisToggle.YAxisXTaper)
                invertedPoint.x *= taperValue;

            if (m_axisToggle == IwTaperAxisToggle.YAxisZTaper)
                invertedPoint.z *= taperValue;

            if (m_axisToggle == IwTaperAxisToggle.ZAxisXYTaper)
            {
                invertedPoint.x *= taperValue;
                invertedPoint.y *= taperValue;
            }
            if (m_axisToggle == IwTaperAxisToggle.ZAxisXTaper)
                invertedPoint.x *= taperValue;

            if (m_axisToggle == IwTaperAxisToggle.ZAxisYTaper)
                invertedPoint.y *= taperValue;
            #endregion

            #region linear scaling
            // The linear factor multiplies the same coordinates again, so the total factor is the
            // product of the two. For example, a taper of 1.2 and a linear factor of 0.5 give 0.6.
            if (m_axisToggle == IwTaperAxisToggle.XAxisYZTaper)
            {
                invertedPoint.y *= linearTaper;
                invertedPoint.z *= linearTaper;
            }
            if (m_axisToggle == IwTaperAxisToggle.XAxisYTaper)
                invertedPoint.y *= linearTaper;

            if (m_axisToggle == IwTaperAxisToggle.XAxisZTaper)
                invertedPoint.z *= linearTaper;

            if (m_axisToggle == IwTaperAxisToggle.YAxisXZTaper)
            {
                invertedPoint.x *= linearTaper;
                invertedPoint.z *= linearTaper;
            }
            if (m_axisToggle == IwTaperAxisToggle.YAxisXTaper)
                invertedPoint.x *= linearTaper;

            if (m_axisToggle == IwTaperAxisToggle.YAxisZTaper)
                invertedPoint.z *= linearTaper;

            if (m_axisToggle == IwTaperAxisToggle.ZAxisXYTaper)
            {
                invertedPoint.x *= linearTaper;
                invertedPoint.y *= linearTaper;
            }
            if (m_axisToggle == IwTaperAxisToggle.ZAxisXTaper)
                invertedPoint.x *= linearTaper;

            if (m_axisToggle == IwTaperAxisToggle.ZAxisYTaper)
                invertedPoint.y *= linearTaper;
            #endregion
            return m_gizmoPlacement.TransformPoint(invertedPoint);
        }
    }

    [Serializable]
    public partial class IwBendDeformer : IwSpaceDeformer
    {
        public IwVector3d m_basePoint { get; set; }
        public IwVector3d m_tangentPoint { get; set; }
        public IwVector3d m_arcPoint { get; set; }
        public IwVector3d m_refLineVector { get; set; }
        public IwCircle m_arc { get; set; }
        public double m_arcLength { get; set; }
        public IwVector3d m_extendedLinePt { get; set; }
        public IwVector3d m_extendedLineVector { get; set; }
        public double m_radius { get; set; }
        public IwAxis2Placement m_circlePlace { get; set; }
        public double m_angleDeg { get; set; }
        public double m_angleDiff { get; set; }

        public IwBendDeformer()
        {
            m_angleDeg = 0;
        }
    }

    [Serializable]
    public partial class IwTwistDeformer : IwSpaceDeformer
    {
        public IwVector3d m_vOrigin;
        public IwVector3d m_vTwistZAxis;
        public IwExtent1d m_vTwistZLimits;
        public double m_dTwistAngleDeg;
        public IwExtent1d m_vTwistBoundary;

        /// <summary>
        /// The parameterless constructor starts with a twist angle of zero degrees.
        /// </summary>
        public IwTwistDeformer() { m_dTwistAngleDeg = 0; }
        public IwTwistDeformer(IwVector3d twistOrigin, IwVector3d twistZAxis, IwExtent1d twistZLimits, double twistAngleDeg, IwExtent1d twistBoundary)
        {
            m_vOrigin = twistOrigin;
            m_vTwistZAxis = twistZAxis;
            m_vTwistZLimits = twistZLimits;
            m_dTwistAngleDeg = twistAngleDeg;
            m_vTwistBoundary = twistBoundary;
        }

        public double GetAngle()
        {
            return m_dTwistAngleDeg;
        }
    }
}
