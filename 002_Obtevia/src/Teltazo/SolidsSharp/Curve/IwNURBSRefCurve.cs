using Teltazo.SolidsSharp.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Diagnostics.Tracing;

namespace Teltazo.SolidsSharp.Curve
{
	/// <summary>
	/// A reference to a subregion of an IwNurbsCurve.
	/// THE CURVE IS NOT A REFERENCE TO A CURVE.....
	/// </summary>
	public partial class IwNURBSRefCurve : IwCurve
	{
		/// <summary>
		/// The NURB reference
		/// </summary>
		public IwNurbsCurve_ref m_nurbRef;

		/// <summary>
		/// Create a IwNURBSRefCurve from a reference curve.
		/// </summary>
		/// <param name="lDimension"> Dimension of the geometry that the curve lies in	</param>
		/// <param name="pNURBRef"> The input curve </param>
		public IwNURBSRefCurve(byte lDimension, IwNurbsCurve_ref pNURBRef) : base(lDimension)
		{
			m_nurbRef = pNURBRef;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="IwNURBSRefCurve"/> class.
		/// </summary>
		public IwNURBSRefCurve() : base(3)
		{

		}
		/// <summary>
		/// Initializes the specified l dimension.
		/// </summary>
		/// <param name="lDimension">Dimension of the l.</param>
		/// <param name="pNURBRef">The p nurb reference.</param>
		public void Init(byte lDimension, IwNurbsCurve_ref pNURBRef)
		{
			// Reinitialises an existing instance in place, so a caller can reuse it instead of
			// allocating a new one.
			Dimension = lDimension;
			m_nurbRef = pNURBRef;
		}
		/// <summary>
		/// Returns the natural interval of this curve.
		/// </summary>
		/// <returns></returns>
		/// <value>
		/// The natural interval.
		/// </value>
		public override IwExtent1d NaturalInterval => m_nurbRef.m_interval;
		/// <summary>
		/// Gets the ends reference.
		/// </summary>
		/// <param name="rStartPoint">The r start point.</param>
		/// <param name="rEndPoint">The r end point.</param>
		public void GetEndsRef(ref IwVector3d rStartPoint, ref IwVector3d rEndPoint)
		{
			m_nurbRef.GetEnds(ref rStartPoint, ref rEndPoint);
		}
		/// <summary>
		/// Evaluates the specified d parameter.
		/// </summary>
		/// <param name="dParameter">The d parameter.</param>
		/// <param name="lNumDerivatives">The l num derivatives.</param>
		/// <param name="bFromLeft">if set to <c>true</c> [b from left].</param>
		/// <param name="aPointAndDerivatives">The point and derivates as well.</param>
		public override void Evaluate(double dParameter, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> aPointAndDerivatives)
		{
			// bFromLeft is passed through, but the struct's evaluation does not use it. Left and
			// right limits are therefore the same here.
			m_nurbRef.Evaluate(dParameter, lNumDerivatives, bFromLeft, aPointAndDerivatives);
		}
		/// <summary>
		/// Evaluates the 2nd deriv order the is within the limit.
		/// </summary>
		/// <param name="dParameter">The d parameter.</param>
		/// <param name="bFromLeft">if set to <c>true</c> [b from left].</param>
		/// <param name="point">The point.</param>
		/// <param name="firstDerivative">The first derivative.</param>
		/// <param name="secondDerivative">The second derivative.</param>
		/// Returns the zeroth, first, and second derivatives of this curve. 
		public override void Evaluate2nd(double dParameter, bool bFromLeft, out IwVector3d point, out IwVector3d firstDerivative, out IwVector3d secondDerivative)
		{
			// The side flag is dropped because evaluation is confined to a single span's interval.
			m_nurbRef.Evaluate2nd(dParameter, out point, out firstDerivative, out secondDerivative);
		}
		/// <summary>
		/// Evaluates the 1st deriv order that is within the limit.
		/// </summary>
		/// <param name="dParameter">The d parameter.</param>
		/// <param name="bFromLeft">if set to <c>true</c> [b from left].</param>
		/// <param name="point">The point.</param>
		/// <param name="firstDerivative">The first derivative.</param>
		/// Returns the zeroth and first derivatives of this curve. 
		public override void Evaluate1st(double dParameter, bool bFromLeft, out IwVector3d point, out IwVector3d firstDerivative)
		{
			m_nurbRef.Evaluate1st(dParameter, out point, out firstDerivative);
		}
		/// <summary>
		/// Evaluates the point.
		/// </summary>
		/// <param name="dParameter">The d parameter.</param>
		/// <param name="rPoint">The r point.</param>
		/// Returns the point on this curve at the specified parameter..
		public override void EvaluatePoint(double dParameter, out IwVector3d rPoint)
		{
			m_nurbRef.EvaluatePoint(dParameter, out rPoint); //return the point
		}
		/// <summary>
		/// Gets the knots.
		/// </summary>
		/// <param name="rKnots">The r knots.</param>
		/// <param name="pKnotMultiplicities">The p knot multiplicities.</param>
		public override void GetKnots(List<double> rKnots, List<int> pKnotMultiplicities)
		{
			// The span is reported as one Bezier segment: each end knot has multiplicity degree +
			// 1 over the span's own interval. For example, degree 3 gives knots [min, max] with
			// multiplicities [4, 4].
			int lDegree = m_nurbRef.m_nurb.Degree;
			rKnots.Clear();
			pKnotMultiplicities.Clear();

			pKnotMultiplicities.Add(lDegree + 1);

			pKnotMultiplicities.Add(lDegree + 1);

			rKnots.Add(m_nurbRef.m_interval.Min);
			rKnots.Add(m_nurbRef.m_interval.Max);
		}

		/// <summary>
		/// Pooleds the create.
		/// </summary>
		/// <param name="lDimension">Dimension of the l.</param>
		/// <param name="nurbsRef">The nurbs reference.</param>
		/// <param name="curve">The curve.</param>
		/// <returns>Obtevia.ManagedObjectPool.Checkout.</returns>
		public static Obtevia.ManagedObjectPool.Checkout PooledCreate(byte lDimension, in IwNurbsCurve_ref nurbsRef, out IwNURBSRefCurve curve)
		{
			Obtevia.ManagedObjectPool.Checkout checkout = Obtevia.ObjectPool.CheckoutObject<IwNURBSRefCurve>();
			// An empty checkout means the pool had no spare instance, so a fresh one is built and
			// stored in the checkout.
			if (checkout.Object == null)
			{
				checkout.Object = curve = new IwNURBSRefCurve(lDimension, nurbsRef);
			}
			else
			{
				curve = checkout.Get<IwNURBSRefCurve>();
				// On reuse, the reference is set before PooledInit runs, which resets the base
				// state for the new dimension.
				curve.m_nurbRef = nurbsRef;
				curve.PooledInit(lDimension);
			}

			return checkout;
		}
	}
}
