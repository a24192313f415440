using System;
using System.Collections.Generic;
using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
	public partial class IwSurfaceSweeper
	{
		/// <summary>
		/// The profile carried along the rails to each rail parameter: the profile sits at the
		/// rails where its forward interval starts (its own station); at a station t the chord
		/// from the left rail's point to the right rail's is the profile's new base. The
		/// profile's control points are taken in the frame of its own chord (x along the chord,
		/// z the left rail's tangent made normal to it) and placed in the frame at t, the chord
		/// component scaled by the chord's length ratio (all components with uniform scaling).
		/// With one rail the frame is the rail's tangent with the rotation axis (or a
		/// rotation-minimizing reference) and there is no scaling. rSweptProfiles gets one curve
		/// per parameter.
		/// </summary>
		public void SweepProfileCurve(IwBSplineCurve pProfile, IwSweepRail pLeftRail, IwSweepRail? pRightRail, IwExtent1d crMaxIvl,
			IwExtent1d crMinIvl, List<double> crParameters, bool bForwardDirection, List<IwBSplineCurve> rSweptProfiles)
		{
			rSweptProfiles.Clear();
			double t0 = crMaxIvl.Min;
			RailFrame(pLeftRail, pRightRail, t0, out IwVector3d o0, out IwVector3d x0, out IwVector3d y0, out IwVector3d z0, out double dLength0);
			int n = pProfile.NumberControlPoints;
			var local = new IwVector3d[n];
			var weights = new double[n];
			for (int i = 0; i < n; i++)
			{
				IwVector3d p = default;
				pProfile.GetControlPoint(IwControlPointFormType.EuclidianRational, i, ref p, out weights[i]);
				IwVector3d d = p - o0;
				local[i] = new IwVector3d(d.Dot(x0), d.Dot(y0), d.Dot(z0));
			}
			foreach (double t in crParameters)
			{
				RailFrame(pLeftRail, pRightRail, t, out IwVector3d o, out IwVector3d x, out IwVector3d y, out IwVector3d z, out double dLength);
				double dRatio = dLength0 > 0.0 && pRightRail != null ? dLength / dLength0 : 1.0;
				double dOther = m_bUniformScaling ? dRatio : 1.0;
				var pSwept = new IwBSplineCurve(pProfile);
				for (int i = 0; i < n; i++)
				{
					IwVector3d q = o + x * (local[i].x * dRatio) + y * (local[i].y * dOther) + z * (local[i].z * dOther);
					pSwept.SetControlPoint(IwControlPointFormType.EuclidianRational, i, q, weights[i]);
				}
				rSweptProfiles.Add(pSwept);
			}
		}

		/// <summary>
		/// The frame at rail parameter t: origin the left rail's point, x along the chord to the
		/// right rail (the rotation axis, or any normal of the tangent, with one rail), z the left
		/// rail's tangent made normal to x, y = z x x; the chord's length.
		/// </summary>
		private void RailFrame(IwSweepRail pLeftRail, IwSweepRail? pRightRail, double t, out IwVector3d o, out IwVector3d x,
			out IwVector3d y, out IwVector3d z, out double dLength)
		{
			Span<IwVector3d> aDerivs = stackalloc IwVector3d[2];
			IwBSplineCurve pLeft = pLeftRail.Curve3D;
			pLeft.Evaluate(pLeft.NaturalInterval.ClampValue(t), 1, true, aDerivs);
			o = aDerivs[0];
			IwVector3d vTangent = aDerivs[1].IsZeroVector() ? IwVector3d.UnitZ : aDerivs[1].Unit();
			IwVector3d vChord;
			if (pRightRail?.Curve3D != null)
			{
				IwBSplineCurve pRight = pRightRail.Curve3D;
				double s = pRight.NaturalInterval.Evaluate(pLeft.NaturalInterval.GetNormalizedParameter(t));
				pRight.EvaluatePoint(s, out IwVector3d r);
				vChord = r - o;
			}
			else
			{
				vChord = !m_vRotationAxis.IsZeroVector() ? m_vRotationAxis.CrossProduct(vTangent) : IwVector3d.Zero;
				if (vChord.IsZeroVector())
				{
					vTangent.MakeUnitOrthoVectors(null, out _, out vChord, out _);
				}
			}
			dLength = vChord.Length();
			x = dLength > 0.0 ? vChord * (1.0 / dLength) : IwVector3d.UnitX;
			z = vTangent - x * vTangent.Dot(x);
			if (z.IsZeroVector())
			{
				x.MakeUnitOrthoVectors(null, out _, out z, out _);
			}
			z = z.Unit();
			y = z.CrossProduct(x);
		}

		/// <summary>
		/// Turns every profile so that it starts at the rail: a profile whose end lies nearer the
		/// rail's point at its parameter than its start is reversed.
		/// </summary>
		public void ReorientCurves(List<IwBSplineCurve> rProfiles, IwBSplineCurve pRail, List<double> crRailParameters)
		{
			for (int i = 0; i < rProfiles.Count && i < crRailParameters.Count; i++)
			{
				IwBSplineCurve pProfile = rProfiles[i];
				if (pProfile == null)
				{
					continue;
				}
				pRail.EvaluatePoint(crRailParameters[i], out IwVector3d r);
				IwExtent1d vInterval = pProfile.NaturalInterval;
				pProfile.EvaluatePoint(vInterval.Min, out IwVector3d a);
				pProfile.EvaluatePoint(vInterval.Max, out IwVector3d b);
				if (b.DistanceBetween(r) < a.DistanceBetween(r))
				{
					IwExtent1d vReversed = new IwExtent1d();
					pProfile.ReverseParameterization(vInterval, ref vReversed);
				}
			}
		}

		/// <summary>
		/// Whether the surface is tangent-continuous along the curve lying on it: at samples of
		/// the curve its tangent must lie in the surface's tangent plane within the G1 angle
		/// tolerance.
		/// </summary>
		public void CheckContinuity(IwBSplineCurve pCurve, IwBSplineSurface pSurface, out bool rbContinuous)
		{
			rbContinuous = true;
			IwExtent1d vInterval = pCurve.NaturalInterval;
			Span<IwVector3d> aDerivs = stackalloc IwVector3d[2];
			double dSine = Math.Sin(IwMath.DegreesToRadians(m_dG1AngleToleranceDeg));
			for (int k = 0; k <= 10; k++)
			{
				pCurve.Evaluate(vInterval.Evaluate(k / 10.0), 1, true, aDerivs);
				IwVector2d? uv = pSurface.DropPoint(aDerivs[0], m_d3DTolerance);
				if (!uv.HasValue || aDerivs[1].IsZeroVector())
				{
					continue;
				}
				pSurface.EvaluateNormal(uv.Value, true, true, out IwVector3d vNormal);
				if (vNormal.IsZeroVector())
				{
					continue;
				}
				if (Math.Abs(vNormal.Unit().Dot(aDerivs[1].Unit())) > dSine)
				{
					rbContinuous = false;
					return;
				}
			}
		}
	}
}
