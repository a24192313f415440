using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.BrepOperations
{
	public partial class IwTopologyIntersector
	{
		/// <summary>
		/// Records the intersection of the ordered surface pair (brep surface, other surface) so
		/// that CheckIfHaveExistingSSI finds it instead of intersecting again: coincident surfaces,
		/// the intersection curves (3D, UV on each surface, curve types, deviations; the table
		/// keeps copies, so the caller's curves stay the caller's), or no intersection (null or
		/// empty curves). An entry already holding curves or a coincidence is replaced by an
		/// empty one only with bSureNoSSI, so a later search that found nothing does not erase a
		/// known result; any other new result replaces the old entry.
		/// </summary>
		public void RegisterExistingSSI(IwSurface pBrepSurface, IwSurface pOtherSurface, bool bAreCoincident,
			List<IwCurve> cp3DCurves, List<IwCurve> cpUVCurves1, List<IwCurve> cpUVCurves2,
			List<IwTsectCurveType> cpCurveTypes, List<double> cpDeviations, bool bSureNoSSI)
		{
			m_newIntersectionTable ??= new Dictionary<Tuple<IwSurface, IwSurface>, IwIntersectionResults>();
			var key = new Tuple<IwSurface, IwSurface>(pBrepSurface, pOtherSurface);
			bool bHasCurves = cp3DCurves != null && cp3DCurves.Count > 0;
			if (m_newIntersectionTable.TryGetValue(key, out IwIntersectionResults existing))
			{
				bool bExistingKnown = existing.m_bAreCoincident || (existing.m_p3DCurves != null && existing.m_p3DCurves.Count > 0);
				if (!bHasCurves && !bAreCoincident && !bSureNoSSI && bExistingKnown)
				{
					return;
				}
				existing.Dispose();
				m_newIntersectionTable.Remove(key);
			}

			var results = new IwIntersectionResults { m_bAreCoincident = bAreCoincident };
			if (bHasCurves)
			{
				int count = cp3DCurves.Count;
				results.m_p3DCurves = CopyCurves(cp3DCurves, count);
				results.m_pUVCurves1 = CopyCurves(cpUVCurves1, count);
				results.m_pUVCurves2 = CopyCurves(cpUVCurves2, count);
				results.m_pCurveTypes = new List<IwTsectCurveType>(count);
				results.m_pDeviations = new List<double>(count);
				for (int i = 0; i < count; i++)
				{
					results.m_pCurveTypes.Add(cpCurveTypes != null && i < cpCurveTypes.Count ? cpCurveTypes[i] : default);
					results.m_pDeviations.Add(cpDeviations != null && i < cpDeviations.Count ? cpDeviations[i] : 0.0);
				}
			}
			m_newIntersectionTable[key] = results;
		}

		/// <summary>
		/// Copies of the first count curves (null where the list has no curve, or no list).
		/// </summary>
		private static List<IwCurve> CopyCurves(List<IwCurve> curves, int count)
		{
			var copies = new List<IwCurve>(count);
			for (int i = 0; i < count; i++)
			{
				IwCurve curve = curves != null && i < curves.Count ? curves[i] : null;
				IwCurve copy = null;
				curve?.Copy(out copy);
				copies.Add(copy);
			}
			return copies;
		}
	}
}
