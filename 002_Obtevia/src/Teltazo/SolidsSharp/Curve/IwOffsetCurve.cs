using Teltazo.SolidsSharp.Core;
using System.Collections.Generic;
using System.Diagnostics.Contracts;

namespace Teltazo.SolidsSharp.Curve
{
	/// <summary>
	/// Defines a curve that is an offset of another curve
	/// along a specified plane normal.
	/// </summary>
	public partial class IwOffsetCurve : IwCurve
	{
		/// <summary>
		/// The the curve to offset.
		/// </summary>
		IwCurve m_crCurve;
		/// <summary>
		/// Vector along which to position offset points.
		/// </summary>
		IwVector3d m_vOffsetPlaneNorm;
		/// <summary>
		/// Distance Between the this curve and the offset point
		/// </summary>
		double m_dOffsetDistance;
		/// <summary>
		/// The curve interval
		/// </summary>
		IwExtent1d m_vCurveInterval;
		/// <summary>
		/// Initializes a new instance of the <see cref="IwOffsetCurve"/> class.
		/// </summary>
		/// <param name="lDimension">Dimension of the l.</param>
		/// <param name="crCurve">The cr curve.</param>
		/// <param name="crCurveInterval">The cr curve interval.</param>
		/// <param name="crOffsetPlaneNorm">The cr offset plane norm.</param>
		/// <param name="dOffsetDistance">The d offset distance.</param>
		public IwOffsetCurve(byte lDimension,
			IwCurve crCurve,
			IwExtent1d crCurveInterval,
			IwVector3d crOffsetPlaneNorm,
			double dOffsetDistance) : base(lDimension)
		{
			m_crCurve = crCurve;
			m_vCurveInterval = crCurveInterval;
			m_vOffsetPlaneNorm = crOffsetPlaneNorm;
			m_dOffsetDistance = dOffsetDistance;
			// The normal is unitized after it is stored, so callers may pass a vector of any
			// nonzero length.
			m_vOffsetPlaneNorm.Unitize();
		}

		// Public Methods:	


		/// <summary>
		/// The natural interval of this curve.
		/// </summary>
		public override IwExtent1d NaturalInterval => m_paramMap.Interval(m_vCurveInterval);

		/// <summary>
		/// Returns the knots of this curve.
		/// </summary>
		/// <param name="rKnots">A reference to the knots.</param>
		/// <param name="pKnotMultiplicities">Multiplicites of the knots, whereby the nth
		/// entries in the rKnots array and the pKnotMultiplicities correspond knot and multiplicity.</param>
		public override void GetKnots(List<double> rKnots, List<int> pKnotMultiplicities)
		{
			// Knots come straight from the curve being offset, so this curve's breaks match the
			// base curve's. The interval kept here does not filter them.
			m_crCurve.GetKnots(rKnots, pKnotMultiplicities);
			m_paramMap.MapKnots(m_vCurveInterval, rKnots, pKnotMultiplicities);
		}
	}
}
