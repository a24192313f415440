using Teltazo.SolidsSharp.Core;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Text;

namespace Teltazo.SolidsSharp.Curve
{
	/// <summary>
	/// A reference to an interval of a IwNurbsCurve object.
	/// </summary>
	public partial struct IwNurbsCurve_ref
	{
		/// <summary>
		/// The interval over which this curve runs.
		/// </summary>
		public IwExtent1d m_interval;
		/// <summary>
		/// The index of the span this curve represents in the 
		/// IwNurbsCurve class
		/// </summary>
		public int m_span;
		/// <summary>
		/// The first control point index of this curve in the IwNurbsCurve class
		/// </summary>
		public int m_startIndex;
		/// <summary>
		/// The last control point index of the curve
		/// </summary>
		public int m_endIndex;
		/// <summary>
		/// The guts of the curve, stored in a IwNurbs
		/// </summary>
		public IwNurbsCurve m_nurb;
		/// <summary>
		/// Initializes a new instance of the IwNurbsCurve_ref struct.
		/// </summary>
		/// <param name="degree">The degree.</param>
		/// <param name="startCpts">The start CPTS.</param>
		/// <param name="numCPts">The number c pts.</param>
		/// <param name="subdividedNurb">The subdivided nurb.</param>
		/// <param name="interval">The interval.</param>
		/// <param name="span">The span.</param>
		public IwNurbsCurve_ref(int degree, int startCpts, int numCPts, IwNurbsCurve subdividedNurb, IwExtent1d interval, int span)
		{
			m_interval = interval;
			m_startIndex = startCpts;
			// Both indices are inclusive, so a span of numCPts points ends at startCpts + numCPts
			// - 1. For example, startCpts 4 with 4 points gives indices 4 through 7.
			m_endIndex = m_startIndex + numCPts - 1;
			m_nurb = subdividedNurb;
			m_span = span;
		}
		/// <summary>
		/// Evaluates the point.
		/// </summary>
		/// <param name="dT">The d t.</param>
		/// <param name="rPoint">The r point.</param>
		public void EvaluatePoint(double dT, out IwVector3d rPoint)
		{
			// A derivative count of 0 asks only for the position, so the three derivative outputs
			// are discarded.
			m_nurb.EvaluateBezier(dT, 0, m_interval, m_startIndex, m_endIndex, out rPoint, out _, out _, out _);
		}
		/// <summary>
		/// Gets the number control points.
		/// </summary>
		/// <value>
		/// The number control points.
		/// </value>
		public int NumberControlPoints => m_endIndex - m_startIndex + 1;

		/// <summary>
		/// Evaluates the 2nd.
		/// </summary>
		/// <param name="dParameter">The d parameter.</param>
		/// <param name="point">The point.</param>
		/// <param name="first">The first.</param>
		/// <param name="second">The second.</param>
		public void Evaluate2nd(double dParameter, out IwVector3d point, out IwVector3d first, out IwVector3d second)
		{
			m_nurb.EvaluateBezier(dParameter, 2 /* Derivatives*/, m_interval, m_startIndex, m_endIndex,
									out point, out first, out second, out _);
		}
		/// <summary>
		/// Evaluates the 1st.
		/// </summary>
		/// <param name="dParameter">The d parameter.</param>
		/// <param name="point">The point.</param>
		/// <param name="first">The first.</param>
		public void Evaluate1st(double dParameter, out IwVector3d point, out IwVector3d first)
		{
			m_nurb.EvaluateBezier(dParameter, 1 /* Derivatives*/, m_interval, m_startIndex, m_endIndex,
																	out point, out first, out _, out _);
		}
		/// <summary>
		/// Evaluates the specified d parameter.
		/// </summary>
		/// <param name="dParameter">The d parameter.</param>
		/// <param name="lNumDerivatives">The l num derivatives.</param>
		/// <param name="bFromLeft">if set to <c>true</c> [b from left].</param>
		/// <param name="aPointAndDerivatives">The point and derivates as well.</param>
		public void Evaluate(double dParameter, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> aPointAndDerivatives)
		{
			// All four outputs are produced whatever the derivative count, but only the requested
			// ones are copied, so the span needs room for lNumDerivatives + 1 entries.
			m_nurb.EvaluateBezier(dParameter, lNumDerivatives /* Derivatives*/, m_interval, m_startIndex, m_endIndex,
													out IwVector3d point, out IwVector3d first,
																out IwVector3d second, out IwVector3d third);
			aPointAndDerivatives[0] = point;
			if (lNumDerivatives > 0)
			{
				aPointAndDerivatives[1] = first;
			}
			if (lNumDerivatives > 1)
			{
				aPointAndDerivatives[2] = second;
			}
			// Only up to the third derivative is copied, so a request above 3 fills only four
			// entries.
			if (lNumDerivatives > 2)
			{
				aPointAndDerivatives[3] = third;
			}
		}
		/// <summary>
		/// Gets the natural interval.
		/// </summary>
		/// <value>
		/// The natural interval.
		/// </value>
		public IwExtent1d NaturalInterval => m_interval;
		/// <summary>
		/// Gets the ends.
		/// </summary>
		/// <param name="startPoint">The start point.</param>
		/// <param name="endPoint">The end point.</param>
		public void GetEnds(ref IwVector3d startPoint, ref IwVector3d endPoint)
		{
			// This reads the first and last control points directly rather than evaluating the
			// curve, so the result depends on those points lying on the span's ends.
			startPoint = m_nurb.GetEuclidianCtrlPt(m_startIndex);
			endPoint = m_nurb.GetEuclidianCtrlPt(m_endIndex);
		}
		/// <summary>
		/// Calculates the bounding box.
		/// </summary>
		/// <returns>IwExtent3d?.</returns>
		public readonly IwExtent3d? CalculateBoundingBox()
		{
			// The box encloses the span's control polygon, not just the curve, so it can be larger
			// than the curve itself.
			var builder = new IwExtent3dBuilder();
			for (int i = m_startIndex; i <= m_endIndex; ++i)
			{
				var v = m_nurb.GetEuclidianCtrlPt(i);
				builder.AddPoint(v);
			}
			return builder.ToExtent();

		}
		/// <summary>
		/// Draws the specified number points.
		/// </summary>
		/// <param name="numPoints">The number points.</param>
		public void Draw(int numPoints)
		{
			DrawInterval(numPoints, m_interval);
		}
		/// <summary>
		/// Draws the interval.
		/// </summary>
		/// <param name="numPoints">The number points.</param>
		/// <param name="sIvl">The s ivl.</param>
		public void DrawInterval(int numPoints, IwExtent1d sIvl)
		{
			List<IwVector3d> tmp = new List<IwVector3d>(numPoints + 5);
			IwVector3d pt = new();
			// The loop runs over numPoints + 1 samples so that both ends of the interval are
			// drawn. A numPoints of zero divides zero by zero and gives a NaN parameter.
			for (int i = 0; i <= numPoints; i++)
			{
				double dParam = sIvl.Evaluate((double)i / numPoints);
				EvaluatePoint(dParam, out pt);
				tmp.Add(pt);
			}

			Gfx.DrawPolyLine(tmp);
		}
		/// <summary>
		/// Draws the with knots.
		/// </summary>
		/// <param name="numPoints">The number points.</param>
		public void DrawWithKnots(int numPoints)
		{
			Draw(numPoints);
		}
		/// <summary>
		/// Draws the polygon.
		/// </summary>
		public void DrawPolygon()
		{
			// Each pass draws the segment ending at point i and marks only its start, so the last
			// control point is never marked.
			for (int i = m_startIndex + 1; i <= m_endIndex; i++)
			{
				var v = m_nurb.GetEuclidianCtrlPt(i - 1);
				var ov = m_nurb.GetEuclidianCtrlPt(i);
				Gfx.DrawLine(v, ov);
				Gfx.DrawPoint(v);
			}

		}
		/// <summary>
		/// Returns a string that represents this instance.
		/// </summary>
		/// <returns>
		/// A string that represents this instance.
		/// </returns>
		public override string ToString()
		{
			StringBuilder sb = new ();
			sb.AppendFormat("{0}", nameof(IwNurbsCurve_ref));
			sb.AppendFormat(" Deg={0}, Start Index={1}, End Index={2}", m_nurb.Degree, m_startIndex, m_endIndex);
			// No separator precedes this part, so it runs straight on from the end index in the
			// output.
			sb.AppendFormat("Knots={0},{1}; Polygon {2},{3}", m_interval.Min, m_interval.Max,
				m_nurb.GetEuclidianCtrlPt(m_startIndex), m_nurb.GetEuclidianCtrlPt(m_endIndex));
			sb.Append('\n');
			return sb.ToString();
		}
	}
}
