using Teltazo.SolidsSharp.Core;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;

namespace Teltazo.SolidsSharp.Curve
{
	/// <summary>
	/// Base class for guided offset curves
	/// </summary>
	public partial class IwOffsetCurveWithGuide : IwCurve
	{
		/// <summary>
		/// The the curve to offset
		/// </summary>
		IwCurve m_crCurve;

		/// <summary>
		/// The curve containing the offset points from the base curve
		/// </summary>
		IwCurve m_crGuideCurve;

		/// <summary>
		/// Distance between the guide curve and the offset point
		/// </summary>
		double m_dOffsetDistance;

		/// <summary>
		/// The curve interval
		/// </summary>
		IwExtent1d m_vCurveInterval;

		/// <summary>
		/// Initializes a new instance of the <see cref="IwOffsetCurveWithGuide"/> class.
		/// </summary>
		/// <param name="lDimension">Dimension of the l.</param>
		/// <param name="crCurve">The cr curve.</param>
		/// <param name="crCurveInterval">The cr curve interval.</param>
		/// <param name="crGuideCurve">The cr guide curve.</param>
		/// <param name="dOffsetDistance">The d offset distance.</param>
		/// This curve is an offset of another curve in a guided direction. 
		/// This overloaded constructor creates a IwOffsetCurveWithGuide 
		/// with the specified dimension from another curve. 
		public IwOffsetCurveWithGuide(byte lDimension,
			IwCurve crCurve,
			IwExtent1d crCurveInterval,
			IwCurve crGuideCurve,
			double dOffsetDistance) : base(lDimension)
		{
			m_crCurve = crCurve;
			m_vCurveInterval = crCurveInterval;
			m_crGuideCurve = crGuideCurve;
			m_dOffsetDistance = dOffsetDistance;
		}

		/// <summary>
		/// Gets the natural interval.
		/// </summary>
		/// <value>
		/// The natural interval.
		/// </value>
		public override IwExtent1d NaturalInterval => m_paramMap.Interval(m_vCurveInterval);

		/// <summary>
		/// IwOffsetCurveWithGuide evaluatePoint
		/// </summary>
		/// <param name="dParameter">The d parameter.</param>
		/// <param name="rPoint">The r point.</param>
		public override void EvaluatePoint(double dParameter, out IwVector3d rPoint)
		{
			// Room for two entries is made even though only the position is requested.
			Span<IwVector3d> pts = stackalloc IwVector3d[2];
			// Zero derivatives asks for the point alone.
			Evaluate(dParameter, 0, pts);
			rPoint = pts[0]; //0th deriv
		}
		/// <summary>
		/// Gets the knots.
		/// </summary>
		/// <param name="rKnots">The r knots.</param>
		/// <param name="pKnotMultiplicities">The p knot multiplicities.</param>
		public override void GetKnots(List<double> rKnots, List<int> pKnotMultiplicities)
		{
			// Knots follow the base curve only; breaks in the guide curve are not reported.
			m_crCurve.GetKnots(rKnots, pKnotMultiplicities);
			m_paramMap.MapKnots(m_vCurveInterval, rKnots, pKnotMultiplicities);
		}
	}
}
