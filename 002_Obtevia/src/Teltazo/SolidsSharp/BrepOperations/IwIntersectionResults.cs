using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.BrepOperations
{
	/// <summary>
	/// Owns the curves it holds; Dispose unlinks every 3D and UV curve and drops all the lists.
	/// </summary>
	public class IwIntersectionResults : IDisposable
    {
		/// <summary>
		/// Results from intersection operations.
		/// </summary>
		public bool m_bAreCoincident;
		public List<IwCurve>? m_p3DCurves;
		public List<IwCurve>? m_pUVCurves1;        // The curves in the U, V space of this
		public List<IwCurve>? m_pUVCurves2;        // The curves in the U, V space of crOther
		public List<IwTsectCurveType>? m_pCurveTypes; // The types of each curve segment.
		public List<double>? m_pDeviations;       // The 3D evaluation deviations.

		public IwIntersectionResults()
		{
			m_bAreCoincident = false;                   // The curves are not coincident.
			m_p3DCurves = null;                 // No 3D curves
			m_pUVCurves1 = null;                // No 2D curves on this
			m_pUVCurves2 = null;                // No 2D curves on crSrvOther
			m_pCurveTypes = null;                 // No curve types.
			m_pDeviations = null;                 // No deviations.
		}
		#region Methods
		public bool IsDisposed { get; private set; }

		public void Dispose() 
		{
			// The guard makes repeated Dispose calls do nothing.
			if (!IsDisposed) 
			{
				if(m_p3DCurves != null)
				{
					foreach(var pCurve in m_p3DCurves)
					{
						// Null entries in the lists are skipped.
						pCurve?.Unlink();
					}
					m_p3DCurves = null;
				}

				if (m_pUVCurves1 != null)
				{
					foreach (var pCurve in m_pUVCurves1)
					{
						pCurve?.Unlink();
					}
					m_pUVCurves1 = null;
				}

				if (m_pUVCurves2 != null)
				{
					foreach (var pCurve in m_pUVCurves2)
					{
						pCurve?.Unlink();
					}
					m_pUVCurves2 = null;
				}

				// Curve types and deviations hold no curves, so they are only dropped.
				m_pCurveTypes = null;
				m_pDeviations = null;

				IsDisposed = true;
			}
		}

		#endregion
	}
}
