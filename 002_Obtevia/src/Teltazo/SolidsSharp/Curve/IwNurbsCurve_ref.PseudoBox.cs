using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
	public partial struct IwNurbsCurve_ref
	{
		/// <summary>
		/// A box around the span's control polygon (which holds the span), oriented along its
		/// chord when the chord is not degenerate.
		/// </summary>
		public readonly IwPseudoBox? CalculatePseudoBox(IwExtent1d interval)
		{
			IwVector3d start = m_nurb.GetEuclidianCtrlPt(m_startIndex);
			IwVector3d end = m_nurb.GetEuclidianCtrlPt(m_endIndex);
			IwVector3d chord = end - start;
			IwBasis basis;
			if (chord.IsZeroVector(1e-12))
				basis = IwBasis.ForAABB();
			else
			{
				// The second axis points at the control point farthest off the chord.
				IwVector3d? reference = null;
				double best = 0.0;
				for (int i = m_startIndex + 1; i < m_endIndex; i++)
				{
					IwVector3d off = (m_nurb.GetEuclidianCtrlPt(i) - start).ProjectToPlane(chord);
					if (off.Length() > best)
					{
						best = off.Length();
						reference = off;
					}
				}
				chord.MakeUnitOrthoVectors(reference, out IwVector3d x, out IwVector3d y, out IwVector3d z);
				basis = new IwBasis(x, y, z);
			}
			var builder = new IwPseudoBoxBuilder(in basis);
			for (int i = m_startIndex; i <= m_endIndex; i++)
				builder.AddPoint(m_nurb.GetEuclidianCtrlPt(i));
			return builder.ToPseudoBox();
		}
	}
}
