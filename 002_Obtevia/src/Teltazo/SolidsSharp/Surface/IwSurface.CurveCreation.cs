using System;
using System.Collections.Generic;
using OblaVio.MathUtilities;
using Obtevia;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Surface
{
	public abstract partial class IwSurface : IwAObject
	{
		public void CreateIsoBoundaries(IwSrfParamType eSurfParam, double d3DTolerance, out IwCurve rpMinIsoCurve, out IwCurve rpMaxIsoCurve)
		{
			rpMinIsoCurve = null;
			rpMaxIsoCurve = null;

			IwExtent2d uvDomain = this.NaturalUVDomain;
			if (eSurfParam == IwSrfParamType.UDirection)
			{
				this.CreateIsoParametricCurve(IwSrfParamType.UDirection, uvDomain.Min.x, d3DTolerance, out rpMinIsoCurve);
				this.CreateIsoParametricCurve(IwSrfParamType.UDirection, uvDomain.Max.x, d3DTolerance, out rpMaxIsoCurve);
				return;
			}

			if (eSurfParam == IwSrfParamType.VDirection)
			{
				this.CreateIsoParametricCurve(IwSrfParamType.VDirection, uvDomain.Min.y, d3DTolerance, out rpMinIsoCurve);
				this.CreateIsoParametricCurve(IwSrfParamType.VDirection, uvDomain.Max.y, d3DTolerance, out rpMaxIsoCurve);
				return;
			}
		}

		public virtual void CreateIsoParametricCurve(IwSrfParamType eSurfParam, double dIsoParameter, double d3DTolerance, out IwCurve rpNewIsoCurve, IwExtent2d? pOptDomain=null)
		{
			rpNewIsoCurve = null;
			IwVector2d avUV = this.NaturalUVDomain.Mid;

			if (eSurfParam == IwSrfParamType.UDirection)
			{
				avUV.x = dIsoParameter;
			}
			else
			{
				avUV.y = dIsoParameter;
			}

			IwSrfParamType eSingularSrfParam;
			// At a singular parameter the whole iso line maps to one 3D point, so a point curve is
			// returned instead of an approximation.
			if (IsSingularity(avUV, d3DTolerance, out eSingularSrfParam))
			{
				IwVector3d vPoint = new ();
				this.EvaluatePoint(avUV, out vPoint);
				rpNewIsoCurve = IwBSplineCurve.CreatePointCurve(vPoint);
				return;
			}

			using ManagedObjectPool.Checkout checkout = IwIsoCurve.PooledCreate(this, eSurfParam, dIsoParameter, true, out var isoSurfCurve);
			// When no tolerance is given, the approximation tolerance is one thousandth of the iso
			// curve's approximate length (1e-5 * 100 = 1e-3). For example, a length of 200 gives
			// 0.2.
			double dNaturalLength = isoSurfCurve.ApproximateLength(isoSurfCurve.NaturalInterval, 5) * 1e-5 * 100;
			double dFinalTol = d3DTolerance;
			// A non-zero caller tolerance always replaces the length-based value.
			if (dFinalTol != 0)
			{
				dNaturalLength = dFinalTol;
			}

			List<double> rParameters = new ();
			// A U iso curve runs along v, so its break parameters are the surface knots in the
			// other direction, and the same holds the other way round.
			if (eSurfParam == IwSrfParamType.UDirection)
			{
				this.GetKnots(IwSrfParamType.VDirection, rParameters);
			}
			else
			{
				this.GetKnots(IwSrfParamType.UDirection, rParameters);
			}

			// The returned knots of the iso curve could be outside the bounds of the optional domain. This could cause Evaluate
			// and EvaluatePoint to fail. To remedy this, dump all knots outside the domain and make sure they include the ends of the domain
			if (pOptDomain != null)
			{
				var uvDomain = pOptDomain.Value;
				double dInterval1 = uvDomain.Min.x;
				double dInterval2 = uvDomain.Max.x;
				// For a U iso curve the curve parameter is v, so the domain is clipped with its y
				// range. For a V iso curve it is clipped with its x range.
				if (eSurfParam == IwSrfParamType.UDirection)
				{
					dInterval1 = uvDomain.Min.y;
					dInterval2 = uvDomain.Max.y;
				}
				// Remove out of range knots
				while(rParameters.Count > 1 && rParameters[0] <= dInterval1 + 1e-10)
				{
					rParameters.RemoveAt(0);
				}
				// Ensure that the start is in rParameters
				if (rParameters.Count < 2 || Math.Abs(rParameters[0] - dInterval1) > 1e-10)
					rParameters.Insert(0, dInterval1);

				// This drops trailing knots at or past the domain end, again keeping at least one
				// entry.
				while(rParameters.Count > 1 && rParameters[rParameters.Count - 1] >= dInterval2)
				{
					ArrayListUtils.RemoveLast(rParameters);
				}
				if (rParameters.Count < 2 || Math.Abs(rParameters[rParameters.Count - 1] - dInterval2) > 1e-10)
					rParameters.Add(dInterval2);
				// If the clipped range is shorter than 1e-10, no span is left to approximate. A
				// point curve at the mid-domain UV is returned instead.
				if (rParameters[rParameters.Count-1] - rParameters[0] < 1e-10)
				{
					// It can happen that the only value in rParameters is outside the domain. In that case we cannot construct an approximation 
					IwVector3d vPoint = new ();
					this.EvaluatePoint(avUV, out vPoint);
					rpNewIsoCurve = IwBSplineCurve.CreatePointCurve(vPoint);
					return;
				}
			}

			// The clipped knots (or the full knot list when there is no domain) become the Hermite
			// break points, so each knot span is fitted separately.
			isoSurfCurve.ApproximateCurve(IwApproxAlgorithmType.Hermite, rParameters, dNaturalLength, out _, out IwBSplineCurve pApproxCurve, false);
			rpNewIsoCurve = pApproxCurve;
		}

		public void CreateNaturalTrimCurves(
				IwExtent2d crUVDomain,
				IwSrfParamType eStartMinParamArg,
				bool bRemoveDegenerateCurves,
				List<IwCurve> r3DTrimmingCurvesArg,
				List<IwCurve> rUVTrimmingCurvesArg,
				List<IwOrientationType> rOrientsArg,
				bool useOneCurveForSeam = false)
		{
			// Zero means CreateIsoParametricCurve derives its tolerance from the iso curve length.
			double d3DTolerance = 0.0;

			IwCurve u_minus;
			CreateIsoParametricCurve(IwSrfParamType.UDirection, crUVDomain.Min.x, d3DTolerance, out u_minus,crUVDomain);
			// The loop is u-min, v-min, u-max, v-max. When the start is V, u-min is added last
			// instead of first, which keeps the same cyclic order with a different start.
			if (eStartMinParamArg == IwSrfParamType.UDirection)
			{
				if (!(bRemoveDegenerateCurves && u_minus.IsDegenerate()))
				{
					r3DTrimmingCurvesArg.Add(u_minus);
					rUVTrimmingCurvesArg.Add(IwCurve.CreateLineSegment(2, true, crUVDomain.Evaluate(0, 0), crUVDomain.Evaluate(0, 1), u_minus.NaturalInterval));
					// The UV segment for u-min runs from (0,0) to (0,1), which is upward. Opposite
					// orientation lets the loop travel down that side.
					rOrientsArg.Add(IwOrientationType.OppositeOrientation);
				}
			}

			IwCurve v_minus;
			this.CreateIsoParametricCurve(IwSrfParamType.VDirection, crUVDomain.Min.y, d3DTolerance, out v_minus, crUVDomain);

			if (!(bRemoveDegenerateCurves && v_minus.IsDegenerate()))
			{
				r3DTrimmingCurvesArg.Add(v_minus);
				rUVTrimmingCurvesArg.Add(IwCurve.CreateLineSegment(2, true, crUVDomain.Evaluate(0, 0), crUVDomain.Evaluate(1, 0), v_minus.NaturalInterval));
				rOrientsArg.Add(IwOrientationType.SameOrientation);
			}

			IwCurve u_plus;
			// On a closed direction the seam edge reuses the same curve instance as u-min instead
			// of a separate copy, so both loop entries refer to one object.
			if (useOneCurveForSeam && IsClosed(crUVDomain, IwSrfParamType.UDirection))
			{
				u_plus = u_minus;
			}
			else
			{
				this.CreateIsoParametricCurve(IwSrfParamType.UDirection, crUVDomain.Max.x, d3DTolerance, out u_plus, crUVDomain);
			}
			if (!(bRemoveDegenerateCurves && u_plus.IsDegenerate()))
			{
				r3DTrimmingCurvesArg.Add(u_plus);
				// Each UV segment is given the interval of its 3D curve, so both share one
				// parameterisation.
				rUVTrimmingCurvesArg.Add(IwCurve.CreateLineSegment(2, true, crUVDomain.Evaluate(1, 0), crUVDomain.Evaluate(1, 1), u_plus.NaturalInterval));
				rOrientsArg.Add(IwOrientationType.SameOrientation);
			}

			IwCurve v_plus;
			// The v seam is shared in the same way as the u seam.
			if (useOneCurveForSeam && IsClosed(crUVDomain, IwSrfParamType.VDirection))
			{
				v_plus = v_minus;
			}
			else
			{
				this.CreateIsoParametricCurve(IwSrfParamType.VDirection, crUVDomain.Max.y, d3DTolerance, out v_plus, crUVDomain);
			}
			if (!(bRemoveDegenerateCurves && v_plus.IsDegenerate()))
			{
				r3DTrimmingCurvesArg.Add(v_plus);
				rUVTrimmingCurvesArg.Add(IwCurve.CreateLineSegment(2, true, crUVDomain.Evaluate(0, 1), crUVDomain.Evaluate(1, 1), v_plus.NaturalInterval));
				// The v-max segment runs from (0,1) to (1,1), and opposite orientation makes the
				// loop traverse it from right to left.
				rOrientsArg.Add(IwOrientationType.OppositeOrientation);
			}

			if (eStartMinParamArg == IwSrfParamType.VDirection)
			{
				if (!(bRemoveDegenerateCurves && u_minus.IsDegenerate()))
				{
					r3DTrimmingCurvesArg.Add(u_minus);
					rUVTrimmingCurvesArg.Add(IwCurve.CreateLineSegment(2, true, crUVDomain.Evaluate(0, 0), crUVDomain.Evaluate(0, 1), u_minus.NaturalInterval));

					rOrientsArg.Add(IwOrientationType.OppositeOrientation);
				}
			}
		}

		/// <summary>
		/// Constructs the surface that offsets from current surface. If the "Signed-offset-distance" = 0 then there is no offset done.
		/// No tolerance at this time.
		/// </summary>
		/// <param name="dSignedOffsetDistance"><b>Input</b>: distance the surface must be offset from current surface</param>
		/// <param name="dApproximationTolerance">(not supported) <b>Input</b>: offsets will approximate to this tolerance</param>
		/// <param name="rOffsetSurfaces"><b>Output</b>: new surface(s) that represent(s) the offset of this surface</param>
		public virtual void CreateOffsetSurface(double dSignedOffsetDistance,
												double dApproximationTolerance,
												List<IwSurface> rOffsetSurfaces)
		{
			// The list is cleared first, so it only ever holds this call's result.
			rOffsetSurfaces.Clear();
			// The offset surface is built over a copy, so later changes to this surface do not
			// reach the result.
			this.Copy(out IwSurface pIwSurfaceOut);
			IwOffsetSurface pIwOffsetSurface = new IwOffsetSurface(dSignedOffsetDistance, pIwSurfaceOut, true);
			rOffsetSurfaces.Add(pIwOffsetSurface);
		}

		/// <summary>
		/// This function calculates planar section curves by intersecting the surface with the section plane.
		/// The planar intersection curves are returned via the arrays provided.
		/// </summary>
		/// <param name="crUVDomain"><b>Input</b>: Subdomain within which to find section curves.</param>
		/// <param name="crPlanePoint"><b>Input</b>: Origin of the section plane.</param>
		/// <param name="crPlaneNormal"><b>Input</b>: Section plane normal.</param>
		/// <param name="cpdOpt3DApproximationTol"><b>Input</b>: If a 3D curve is requested, this tolerance is used to approximate the 3D section.</param>
		/// <param name="cpdOptAngleTolRadians"><b>Input</b>: Angle tolerance in radians used for the approximation.</param>
		/// <param name="pOpt3DSectionCurves"><b>Input-Output</b>: The new 3D section curves are returned here.
		/// This parameter is optional.
		/// </param>
		/// <param name="pOptUVSectionCurves"><b>Input-Output</b>: The new UV section curves are returned here.
		/// This parameter is optional.
		/// </param>

		public virtual unsafe void CreatePlanarSectionCurves(
				IwExtent2d crUVDomain,
				IwVector3d crPlanePoint,
				IwVector3d crPlaneNormal,
				double cpdOpt3DApproximationTol,
				double cpdOptAngleTolRadians,
				List<IwCurve> pOpt3DSectionCurves,
				List<IwCurve> pOptUVSectionCurves)
		{
			// Either 3d or UV curves must be requested
			IwAssert.IsTrue(pOpt3DSectionCurves != null || pOptUVSectionCurves != null);

			// Each list that was given is cleared, so results never mix with earlier contents.
			pOpt3DSectionCurves?.Clear();
			pOptUVSectionCurves?.Clear();

			IwExtent3d? pBBox = CalculateBoundingBox(crUVDomain, false);
			if (pBBox == null)
				// Error: Could not calculate bounding box
				return;

			// The section plane is sized from this surface's bounding box over the subdomain, so
			// it covers the whole region being cut.
			IwSurface pPlane = IwPrimitiveCreation.CreatePlaneFromBBox(pBBox.Value, crPlanePoint, crPlaneNormal);
			if (pPlane == null)
				// Error: Expected to have created plane
				return;

			IwSurfaceCacheRef pSrf2Cache = GetCache(true);
			IwAssert.NotNull(pSrf2Cache);
			pSrf2Cache.GetSurfaceContinuity(crUVDomain);

			// These two flags are passed by span to the intersector. The stackalloc memory lives
			// only for this call, which is why the intersection runs before the method returns.
			bool* bOnlyFeature = stackalloc bool[2]{ false, true };

			// The plane is the first surface, so this surface's UV curves come back in the slot
			// after the plane's.
			pPlane.GlobalSurfaceIntersect(pPlane.NaturalUVDomain, this, crUVDomain, new Span<bool>(bOnlyFeature, 2),
				cpdOpt3DApproximationTol,
				cpdOptAngleTolRadians,
				pOpt3DSectionCurves,
				null,
				pOptUVSectionCurves,
				null,
				null);
		}

		/// <summary>
		/// Creates silhouette curves of the surface.
		/// </summary>
		/// <param name="crUVDomain"><b>Input</b>: Subdomain within which to find the silhouette curves.</param>
		/// <param name="crEyePointOrViewVector"><b>Input</b>: Eye point in the case of perspective, view vector otherwise.</param>
		/// <param name="bPerspective"><b>Input</b>: Flag for perspective.</param>
		/// <param name="cpdOpt3DApproximationTol"><b>Input</b>: If a 3D curve is requested, this tolerance is used to approximate the 3D silhouette.</param>
		/// <param name="cpdOptAngleTolRadians"><b>Input</b>: Angle tolerance in radians used when tracing.</param>
		/// <param name="pOpt3DSilhouetteCurves"><b>Input-Output</b>: The new silhouette 3D curves are returned here.
		/// This parameter is optional.
		/// </param>
		/// <param name="pOptUVSilhouetteCurves"><b>Input-Output</b>: The new silhouette UV curves are returned here.
		/// This parameter is optional.
		/// </param>
		public virtual void CreateSilhouetteCurves(
				IwExtent2d crUVDomain,
				IwVector3d crEyePointOrViewVector,
				bool bPerspective,
				double? cpdOpt3DApproximationTol,
				double? cpdOptAngleTolRadians,
				List<IwCurve> pOpt3DSilhouetteCurves,
				List<IwCurve> pOptUVSilhouetteCurves)
		{
			IwAssert.IsTrue(pOpt3DSilhouetteCurves != null || pOptUVSilhouetteCurves != null);

			pOpt3DSilhouetteCurves?.Clear();
			pOptUVSilhouetteCurves?.Clear();

			IwSurfaceCacheRef pSrfCache = GetCache(true);
			IwAssert.NotNull(pSrfCache);

			IwSrfContinuityType eContinuity = pSrfCache.GetSurfaceContinuity(crUVDomain);

			// Silhouettes need a normal that varies continuously, so surfaces that are only C0
			// over the domain are rejected.
			if (eContinuity <= IwSrfContinuityType.C0)
			{
				// NEED SURFACE TO BE GREATER THAN C0 TO CREATE SILHOUETTE
				IwAssert.Fails();
			}

			// Trace silhouettes
			IwSurfaceSilhouette pSilhouettes = new IwSurfaceSilhouette(this, crUVDomain, bPerspective, crEyePointOrViewVector);

			// Both tolerances are read with .Value, so a null for either throws
			// InvalidOperationException.
			pSilhouettes.DoTrace(cpdOpt3DApproximationTol.Value, cpdOptAngleTolRadians.Value, pOpt3DSilhouetteCurves, pOptUVSilhouetteCurves, null);

			// Cut the silhouette curves where nodes are detected
			if (!bPerspective && pOpt3DSilhouetteCurves != null)
			{
				List<IwCurve> newSil3dCurves = new (64);
				List<IwCurve> newSil2dCurves = new (64);
				// One pooled solution list is reused for every curve.
				using var pSolutions = ObjectPool.CheckoutList<IwSolution>(4, out var solutions);
				for (int i = 0; i < pOpt3DSilhouetteCurves.Count; i++)
				{
					var s3dCurve = pOpt3DSilhouetteCurves[i] as IwBSplineCurve;
					IwAssert.NotNull(s3dCurve);
					IwExtent1d originalInterval = s3dCurve.NaturalInterval;
					s3dCurve.GlobalPropertyAnalysis(originalInterval, IwCurvePropertyType.ParallelToVector, 0, crEyePointOrViewVector, 1e-3, solutions);
					for (int j = 0; j < solutions.Count; j++)
					{
						IwSolution pNodeSolution = solutions[j];
						double dNodeParam = pNodeSolution.m_vStart[0];
						// A node within 1e-5 of the remaining interval's ends is ignored, so no
						// split leaves a sliver-length piece.
						if (dNodeParam >= originalInterval.Min + 1e-5 && dNodeParam <= originalInterval.Max - 1e-5)
						{
							// The leading part is a copy trimmed to [start, node] and goes to a
							// side list. The original is trimmed to [node, end], so it keeps its
							// index and stays paired with the UV curve at the same index.
							IwBSplineCurve p2ndPartCurve = new (s3dCurve);
							IwExtent1d interval2 = new (dNodeParam, originalInterval.Max);

							IwExtent1d interval1 = new (originalInterval.Min, dNodeParam);
							p2ndPartCurve.Trim(ref interval1);
							newSil3dCurves.Add(p2ndPartCurve);
							s3dCurve.Trim(ref interval2);

							if (pOptUVSilhouetteCurves != null)
							{
								// The UV curve is split at the same parameter, which relies on the
								// 3D and UV silhouette curves sharing one parameterisation.
								IwBSplineCurve sUVCurve2 = pOptUVSilhouetteCurves[i] as IwBSplineCurve;
								IwAssert.NotNull(sUVCurve2);
								IwBSplineCurve p2ndPartUVCurve = new (sUVCurve2);
								p2ndPartUVCurve.Trim(ref interval1);
								newSil2dCurves.Add(p2ndPartUVCurve);
								sUVCurve2.Trim(ref interval2);
							}
							// Later nodes are tested against the remaining interval only. A node
							// before the current start fails the range test and is skipped.
							originalInterval = interval2;
						}
					}
				}

				// The split-off parts are appended only after the loop, so the index i still pairs
				// the 3D and UV lists while splitting.
				pOpt3DSilhouetteCurves.AddRange(newSil3dCurves);
				if (pOptUVSilhouetteCurves != null)
				{
					pOptUVSilhouetteCurves.AddRange(newSil2dCurves);
				}
			}

		}

		public virtual void CreateSurfaceRay(
				IwExtent2d crUVDomain,
				IwVector2d crStartPoint,
				bool bCurveInParameterSpace,
				bool bTowardUpperBoundaryOfDomain,
				IwSrfParamType eSurfParam,
				double d3DTolerance,
				out IwCurve rpRayCurve)
		{
			rpRayCurve = null;

			if (bCurveInParameterSpace == false)
			{

				IwCurve pIsoCurve;
				double dIsoParameter = 0;
				double dDomainLengthInIsoDirection = 0;

				IwExtent1dBuilder extNullBuilder = new ();
				// The start point is clamped into the domain first, so the ray never begins
				// outside it.
				IwVector2d vClampedStartPoint = crUVDomain.ClampPoint2d(crStartPoint);

				// A V iso ray runs along u at the start point's v, so its extent lies in x. A U
				// ray runs along v, so its extent lies in y.
				if (eSurfParam == IwSrfParamType.VDirection)
				{
					dIsoParameter = vClampedStartPoint.y;
					extNullBuilder.AddValue(vClampedStartPoint.x);

					if (bTowardUpperBoundaryOfDomain == true)
					{
						extNullBuilder.AddValue(crUVDomain.Max.x);
					}
					else
					{
						extNullBuilder.AddValue(crUVDomain.Min.x);
					}
					dDomainLengthInIsoDirection = crUVDomain.Max.x - crUVDomain.Min.x;
				}
				else
				{
					dIsoParameter = vClampedStartPoint.x;
					extNullBuilder.AddValue(vClampedStartPoint.y);

					if (bTowardUpperBoundaryOfDomain == true)
					{
						extNullBuilder.AddValue(crUVDomain.Max.y);
					}
					else
					{
						extNullBuilder.AddValue(crUVDomain.Min.y);
					}
					dDomainLengthInIsoDirection = crUVDomain.Max.y - crUVDomain.Min.y;
				}

				this.CreateIsoParametricCurve(eSurfParam, dIsoParameter, d3DTolerance, out pIsoCurve, crUVDomain);
				IwAssert.NotNull(pIsoCurve);

				IwExtent1d? ext = extNullBuilder.ToExtent();
				IwExtent1d extNull;

				// If the ray extent is shorter than 1e-5 of the domain length in that direction,
				// the whole iso curve is used. For example, with a domain of 0..10 anything
				// shorter than 1e-4 counts as empty.
				if (ext == null || (extNull = ext.Value).Length < 0.00001 * dDomainLengthInIsoDirection)
				{
					ext = pIsoCurve.NaturalInterval;
				}

				IwExtent1d interiorExt = ext.Value;

				pIsoCurve.Trim(ref interiorExt);

				// After trimming, the curve runs from low to high parameter. Reversing it makes
				// the ray start at the start point when heading toward the lower boundary.
				if (!bTowardUpperBoundaryOfDomain)
				{
					pIsoCurve.ReverseParameterization(interiorExt, ref interiorExt);
				}

				rpRayCurve = pIsoCurve;
				return;
			}

			IwVector2d startpt = new (crStartPoint);
			IwVector2d endpt = new (crStartPoint);

			// In parameter space a U-direction ray moves in v (y), and a V-direction ray moves in
			// u (x).
			if (eSurfParam == IwSrfParamType.UDirection)
			{
				if (bTowardUpperBoundaryOfDomain == true)
					endpt.y = crUVDomain.Max.y;
				else
					endpt.y = crUVDomain.Min.y;
			}
			else
			{
				if (bTowardUpperBoundaryOfDomain == true)
					endpt.x = crUVDomain.Max.x;
				else
					endpt.x = crUVDomain.Min.x;
			}

			IwCurve pRayCurve = IwCurve.CreateLineSegment(2, true, new IwVector3d(startpt), new IwVector3d(endpt));
			IwAssert.NotNull(pRayCurve);
			rpRayCurve = pRayCurve;
		}


		/// <summary>Builds a cubic UV curve from the given control points and knots, subdivides it to the surface domain
		/// and adds the result to the given list. The control points and knots are cleared afterwards.
		/// </summary>
		/// <param name="rCntrlPoly">	Relevant control points</param>
		/// <param name="rKnots">	Relevant knots</param>
		/// <param name="dTolerance">	Closed-ness tolerance</param>
		/// <param name="sUVCurves">	Generated uv curves</param>
		private void my_flush_curve(List<IwVector3d> rCntrlPoly, List<double> rKnots, double dTolerance, List<IwCurve> sUVCurves)
		{
			// With no knots there is nothing to build and the inputs are left untouched.
			if (rKnots.Count == 0)
			{
				return;
			}

			using var smultChk = ObjectPool.CheckoutList<int>(rKnots.Count, out var rMults);

			ArrayListUtils.SetSize(rMults, rKnots.Count);
			// End multiplicity 4 (degree 3 + 1) clamps the cubic to its end control points.
			// Interior multiplicity 3 makes each knot a C0 joint, so the curve is a chain of
			// Bezier pieces. The control polygon must then hold 3*(knots-1)+1 points. For example,
			// 3 knots need 7 points, which is 11 total multiplicity minus order 4.
			rMults[0] = 4;
			for (int i = 1; i < rMults.Count - 1; i++)
				rMults[i] = 3;
			rMults[rMults.Count - 1] = 4;

			IwBSplineCurve.CreateCanonical(2, 3, rCntrlPoly,
			   IwBSplineCurveForm.Unspecified, rMults, rKnots, IwKnotType.UnspecifiedKnots, null, null, out IwBSplineCurve pCrv, true);

			IwCurve pSubUVCrv = null;
			SubdivideUVCurveToDomain(pCrv, IwOrientationType.SameOrientation, dTolerance, out pSubUVCrv);
			IwAssert.IsTrue(pSubUVCrv == null || !(pSubUVCrv is IwUVCompositeCurve) ||
					(pSubUVCrv as IwUVCompositeCurve).NumComponents > 0);

			// The inputs are cleared so the caller can refill them for the next curve.
			rKnots.Clear();
			rCntrlPoly.Clear();
			sUVCurves.Add(pSubUVCrv);
		}

		/// <summary>
		/// Creates a B-spline surface approximating this surface by sampling a grid of points over its natural domain.
		/// </summary>
		/// <param name="lNumUPoints">	<b>Input</b>:  number of control points in u direction</param>
		/// <param name="lUDegree">	<b>Input</b>:  degree in u direction</param>
		/// <param name="lNumVPoints">	<b>Input</b>:  number of control points in v direction</param>
		/// <param name="lVDegree">	<b>Input</b>:  degree in v direction</param>
		/// <param name="rpNewSurface">	<b>Output</b>:  the approximating surface</param>
		public void CreateReapproximatingSurface(bool bLockBorder, bool bLockTangents, int lNumUPoints, int lUDegree, int lNumVPoints, int lVDegree, out IwBSplineSurface rpNewSurface)
		{
			List<IwVector3d> pPoints = new ();
			List<IwVector3d> pTangents = new ();

			IwExtent2d extrange = NaturalUVDomain;

			// Each row is sampled four times more densely than the requested control count, so the
			// fit has more data than unknowns.
			int numSamplesInU = lNumUPoints * 4;
			int numSamplesInV = lNumVPoints * 4;
			List<IwBSplineCurve> e_curves = new ();
			List<IwBSplineCurve> n_curves;
			// The bound uses <=, so both domain ends are sampled, which gives numSamplesInV+1 rows
			// of numSamplesInU+1 points.
			for (int index = 0; index <= numSamplesInV; index++)
			{
				// These parameters are fractions in 0..1 that Evaluate maps into the natural
				// domain.
				double parameterV = index * 1.0 / (numSamplesInV * 1.0);
				pPoints.Clear();
				for (int indexInner = 0; indexInner <= numSamplesInU; indexInner++)
				{
					double parameterU = indexInner * 1.0 / (numSamplesInU * 1.0);
					IwVector2d uv = extrange.Evaluate(parameterU, parameterV);
					IwVector3d point = new ();

					EvaluatePoint(uv, out point);
					pPoints.Add(point);
				}
				IwBSplineCurve apxCrvU;
				IwBSplineCurve.CreateApproximatingCurve(
				  lNumUPoints,
				  IwCurveParameterizationType.Uniform,
				  3,
				  lUDegree,
				  pPoints,
				  null,
				  pTangents,
				  null,
				  out apxCrvU);
				e_curves.Add(apxCrvU);
			}

			n_curves = new List<IwBSplineCurve>();
			// This transposes the fit: for lNumUPoints+1 evenly spaced fractions, one point is
			// taken from every row curve, and a curve across the rows is fitted.
			for (int index = 0; index <= lNumUPoints; index++)
			{
				double parameterU = index * 1.0 / (lNumUPoints * 1.0);
				pPoints.Clear();
				for (int indexInner = 0; indexInner < e_curves.Count; indexInner++)
				{
					IwBSplineCurve crv = e_curves[indexInner];
					IwExtent1d curveExt = crv.NaturalInterval;
					IwVector3d point = new ();
					double paramV = curveExt.Evaluate(parameterU);

					crv.EvaluatePoint(paramV, out point);
					pPoints.Add(point);
				}
				IwBSplineCurve fin_crv;
				IwBSplineCurve.CreateApproximatingCurve(
					lNumVPoints,
					IwCurveParameterizationType.Uniform,
					3,
					lVDegree,
					pPoints,
					null,
					pTangents,
					null,
					out fin_crv);
				n_curves.Add(fin_crv);
			}

			IwBSplineSurface[] ppEndSurfaces = new IwBSplineSurface[2];

			// The cross curves are skinned along u to form the result surface.
			IwBSplineSurface.CreateSkinnedSurface(n_curves, true, IwSrfParamType.UDirection, 0.0, null, null, false, null, ppEndSurfaces, out rpNewSurface);

		}

		private bool FixUVCoordsNearSingularity(in IwExtent2d crUVDomain, IwOffsetSurface offsetSurf,
				IwCurve curve, double curPrm, double deltaPrm, Span<IwVector2d> curUVandDeriv,
				Span<IwVector2d> prevUVandDeriv, double tol3d)
		{
			// This steps back from curPrm in hundredths of deltaPrm, at most ten times, looking
			// for a curve point whose surface foot is not singular.
			double stepSize = deltaPrm / 100;
			for (int numBackStepAttempts = 1; numBackStepAttempts <= 10;
					numBackStepAttempts++)
			{
				double prm = curPrm - (numBackStepAttempts * stepSize);

				IwVector3d point3d, deriv;
				curve.Evaluate1st(prm, true, out point3d, out deriv);
				bool found;
				IwSolution sol = new ();
				this.LocalPointSolve(crUVDomain,
						IwSolverOperationType.Minimize, point3d, curUVandDeriv[0],
						null, null, out found, ref sol);
				if (found)
				{
					IwVector2d uvSol = new (sol.m_vStart[0], sol.m_vStart[1]);
					var isSingularity = IsSingularity(uvSol, tol3d, out var srfParam);
					if (!isSingularity)
					{
						// A second foot, one step further back, gives a UV direction. Extending
						// that direction to the periodic domain boundary gives the coordinate at
						// the singular point.
						IwVector3d nextOffsPnt = curve.EvaluatePoint(curPrm - (numBackStepAttempts + 1) * stepSize);
						this.LocalPointSolve(crUVDomain,
								IwSolverOperationType.Minimize, nextOffsPnt, curUVandDeriv[0],
								null, null, out found, ref sol);
						if (found)
						{
							offsetSurf.DropVector(uvSol, true, true, deriv, out curUVandDeriv[1]);
							IwVector2d uv2 = new (sol.m_vStart[0], sol.m_vStart[1]);
							IwVector2d diff = uvSol - uv2;
							// If both feet coincide there is no direction, so the non-singular
							// coordinate is copied directly.
							if (diff.IsZeroVector())
							{
								if (srfParam == IwSrfParamType.UDirection)
								{
									curUVandDeriv[0] = new IwVector2d(uvSol.x, curUVandDeriv[0].y);
								}
								else
								{
									curUVandDeriv[0] = new IwVector2d(curUVandDeriv[0].x, uvSol.y);
								}
								return true;
							}

							diff.Unitize();
							PeriodicUVDomainUnbounded.IntersectLine(uv2, diff, out int numIntersects, out var params1, out var params2);
							// If the line misses the domain, curUVandDeriv[0] is left as it is and
							// the result still counts as handled.
							if (numIntersects == 0)
							{
								return true;
							}

							if (srfParam == IwSrfParamType.UDirection)
							{
								// With two crossings, the one ahead in the previous derivative's
								// direction is taken: the larger if it was increasing, otherwise
								// the smaller.
								double u = numIntersects == 1 ? (uv2 + params1 * diff).x :
										prevUVandDeriv[1].x > 0 ? Math.Max((uv2 + params1 * diff).x, (uv2 + params2 * diff).x) :
										Math.Min((uv2 + params1 * diff).x, (uv2 + params2 * diff).x);
								curUVandDeriv[0] = new IwVector2d(u, curUVandDeriv[0].y);
							}
							else
							{
								double v = numIntersects == 1 ? (uv2 + params1 * diff).y :
										prevUVandDeriv[1].y > 0 ? Math.Max((uv2 + params1 * diff).y, (uv2 + params2 * diff).y) :
										Math.Min((uv2 + params1 * diff).y, (uv2 + params2 * diff).y);
								curUVandDeriv[0] = new IwVector2d(curUVandDeriv[0].x, v);
							}
							return true;

						}
					}
				}
			}

			// False means no usable non-singular point was found within ten back steps.
			return false;
		}

		#region Help functions
		/// <summary>
		/// The intersection curve (crossCurve or surface) is fitted to be within the range of prevUV (taking periodicity
		/// of the surface into consideration)
		/// </summary>
		/// <param name="curUorV">Current UV coordinate to be fitted</param>
		/// <param name="curUorV1stDeriv">First derivative of the current UV coordinate</param>
		/// <param name="prevUorV">Previous UV coordinate</param>
		/// <param name="prevUorV1stDeriv">First derivative of the previous UV coordinate</param>
		/// <param name="tol">Tolerance to points on the surface (double)</param>
		/// <param name="period">Period of the surface in this direction</param>
		/// <returns>The fitted coordinate</returns>
		private double FitPointToValidPeriod(double curUorV, double curUorV1stDeriv, double prevUorV,
				double prevUorV1stDeriv, double tol, double period)
		{
			// This moves the coordinate by whole periods so it lies on the side of prevUorV that
			// the motion direction implies, and within one period of it. For example, with period
			// 2π, prev 6.2 and cur 0.1 while increasing, the result is 0.1+2π ≈ 6.38. Derivatives
			// within 1e-10 of zero count as zero for these sign tests.
			if (DoubleCompare.Negative(prevUorV1stDeriv, 1e-10) &&
					DoubleCompare.NonPositive(curUorV1stDeriv, 1e-10))
			{
				while (curUorV > prevUorV + tol)
				{
					curUorV -= period;
				}
				while (Math.Abs(curUorV - prevUorV) > period + tol)
				{
					curUorV += period;
				}
			}
			else
				if (DoubleCompare.NonPositive(prevUorV1stDeriv, 1e-10) &&
					  DoubleCompare.Negative(curUorV1stDeriv, 1e-10))
			{
				while (curUorV > prevUorV + tol)
				{
					curUorV -= period;
				}
				while (Math.Abs(curUorV - prevUorV) > period + tol)
				{
					curUorV += period;
				}
			}
			else
					  if (DoubleCompare.Positive(prevUorV1stDeriv, 1e-10) &&
					DoubleCompare.NonNegative(curUorV1stDeriv, 1e-10))
			{
				while (curUorV < prevUorV - tol)
				{
					curUorV += period;
				}
				while (Math.Abs(curUorV - prevUorV) > period + tol)
				{
					curUorV -= period;
				}
			}
			else
				if (DoubleCompare.NonNegative(prevUorV1stDeriv, 1e-10) &&
						  DoubleCompare.Positive(curUorV1stDeriv, 1e-10))
			{
				while (curUorV < prevUorV - tol)
				{
					curUorV += period;
				}
				while (Math.Abs(curUorV - prevUorV) > period + tol)
				{
					curUorV -= period;
				}
			}
			// If both derivatives are near zero, or they have opposite signs, the coordinate is
			// returned unchanged.
			return curUorV;
		}
		#endregion
	}
}
