/*
 * Provides the shared base for analytic surfaces that are placed in space by an axis placement and
 * may have their U and V parameters swapped. Subclasses supply the shape-specific parts through
 * the abstract members. This class handles rigid transforms with uniform scaling, knots taken from
 * the natural UV domain, per-span cache boxes, and point solving that tries an analytic global
 * solve before the base one. The placement and swap flag are set by the constructor or PooledInit,
 * copied by the copy constructor and serialized in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Obtevia;

namespace Teltazo.SolidsSharp.Surface
{
	public abstract class IwAnalyticSurface : IwSurface
	{
		public abstract IwExtent2d GetUnboundDomain();

		protected abstract void TransformImpl(IwAxis2Placement rotateNMove, IwVector3d? optScale);

		internal abstract void ComputeGridKnots(TessellationTolerances pTolerances, List<double> uGridKnots, List<double> vGridKnots);

		public abstract void AdjustSTEPUVDomain(IwPeriodicUVDomain crNewSTEPUVDomain);

		public abstract void CreateGeneratorFromAngle(double dAngleDegArg, out IwCurve rpGeneratorCurveArg);

		public abstract bool InsideOutFlag
		{
			get;
			set;
		}

		public abstract void STEPInversion(IwPeriodicUVDomain crAnalUVDomain, IwVector3d crPointOnSurf, double d3DTolerance, out IwVector2d rdAnalUVParameter, out IwLocationType reLocation);
		/// <summary>
		/// Placement that maps the surface's local frame into space; Transform replaces it and
		/// serialization writes and reads it.
		/// </summary>
		protected IwAxis2Placement m_vPosition = new IwAxis2Placement(false);

		public IwAnalyticSurface(IwVector3d crOrigin, IwVector3d crXAxis, IwVector3d crYAxis, bool bSwapUV)
		{
			SwapUVFlag = bSwapUV;
			m_vPosition.SetCanonical(in crOrigin, in crXAxis, in crYAxis);
		}

		/// <summary>
		/// For internal and deserialization use only.
		/// </summary>
		public IwAnalyticSurface() {}

		public IwAnalyticSurface(IwAnalyticSurface other) :
			base(other)
		{

			m_vPosition = other.m_vPosition;
			SwapUVFlag = other.SwapUVFlag;
		}

		/// <summary>
		/// Returns true if this surface is a <see cref="Plane"/>, <see cref="Cone"/> or <see cref="Cylinder"/>
		/// but it's UV parameterization has been swapped.  For a given 3D point P, ( U, V ) = SwapAnalyticUV ?
		/// ( V, U ) : ( U, V ) where ( U, V ) is the intrinsic parameterization.
		/// </summary>
		public bool SwapUVFlag
		{
			get;
			protected set;
		}

		public IwAxis2Placement Position
		{ 
			get
			{
				return m_vPosition;
			}
		}

		/// <summary>
		/// The reference frame the surface is evaluated in (its placement): points are built in
		/// this frame's coordinates and mapped to space by it.
		/// </summary>
		public IwAxis2Placement RefPosition => m_vPosition;

		/// <summary>
		/// Order matters: a uniform scale is first applied to the origin in the current frame, then
		/// the rigid transform moves the whole placement, and only then does TransformImpl update
		/// the subclass data. For a scale of (2,2,2), the origin (1,0,3) becomes (2,0,6) before the
		/// move. A non-uniform scale trips an assertion.
		/// </summary>
		public sealed override void Transform(IwAxis2Placement rotateNMove, IwVector3d? optScale)
		{
			using var editScoper = new EditScoper(this);

			if (optScale.HasValue)
			{
				if ((!IwMath.AreSame(optScale.Value.x, optScale.Value.y) ||
					(!IwMath.AreSame(optScale.Value.x, optScale.Value.z))))
				{
					IwAssert.Fails();
				}
				var origin = m_vPosition.Origin;
				origin.x *= optScale.Value.x;
				origin.y *= optScale.Value.y;
				origin.z *= optScale.Value.z;

				m_vPosition.SetCanonical(origin, m_vPosition.XAxis, m_vPosition.YAxis);
			}

			m_vPosition = m_vPosition.TransformAxis2Placement(rotateNMove);
			
			TransformImpl(rotateNMove, optScale);
		}

		public override void GetKnots(IwSrfParamType surfParam, List<double> knots, List<int>? knotMultiplicities)
		{
			// When the parameterization is swapped, a request for U reads the Y extent of the
			// natural domain and a request for V reads the X extent, so callers get knots in their
			// own UV order.
			var eSurfParam = surfParam;
			if (SwapUVFlag)
			{
				IwSrfParamTypeUtils.Swap(ref eSurfParam);
			}

			knots.Clear();
			knotMultiplicities?.Clear();

			IwExtent2d domain = NaturalUVDomain;

			// Each direction has a single span, so the knots are just the domain's two ends, each
			// with multiplicity one.
			if (eSurfParam == IwSrfParamType.UDirection)
			{
				knots.Add(domain.Min.x);
				knots.Add(domain.Max.x);
				if (knotMultiplicities != null)
				{
					knotMultiplicities.Add(1);
					knotMultiplicities.Add(1);
				}
			}
			else
			{
				knots.Add(domain.Min.y);
				knots.Add(domain.Max.y);
				if (knotMultiplicities != null)
				{
					knotMultiplicities.Add(1);
					knotMultiplicities.Add(1);
				}
			}
		}

		public override IwBasis GetPseudoBoxBasis(in IwExtent2d domain)
		{
			return IwBasis.FromTransf(in m_vPosition);
		}

		public override IwPolarBox? CalculatePolarBox(in IwExtent2d domain)
		{
			IwPolarBoxBuilder polarBoxBuilder = new IwPolarBoxBuilder();

			// The polar box is built from the normals at the domain's corners only, without any
			// interior samples.
			foreach (IwVector2d uv in domain.EnumerateCorners())
			{
				EvaluateNormal(uv, false, false, out IwVector3d normal);

				polarBoxBuilder.AddVector(normal);
			}

			return polarBoxBuilder.ToPolarBox();
		}

		internal void CalculateCacheBoundingBoxes(IwSurfaceCacheRef surfaceCache,
			bool bDoNormalBox,
			bool bDoPseudoBox,
			bool bDoPolarBox)
		{
			int nUSpans = surfaceCache.NumberUSpans;
			int nVSpans = surfaceCache.NumberVSpans;

			for (int nVSpan = 0; nVSpan < nVSpans; ++nVSpan)
			{
				for (int nUSpan = 0; nUSpan < nUSpans; ++nUSpan)
				{
					// Cache nodes are indexed U-major: with 3 V spans, U span 1 and V span 2 map
					// to index 5. A box is stored only when its calculation returns a value;
					// otherwise the node keeps the box it had.
					int nCacheIndex = nUSpan * nVSpans + nVSpan;

					IwTreeNodeRef<int> pTreeNode = surfaceCache.Tree.GetTreeNode(nCacheIndex);
					var auxUVDomain = surfaceCache.GetAuxUVDomain(pTreeNode.m_pData);

					if(bDoNormalBox)
					{
						var normalBox = CalculateBoundingBox(auxUVDomain, false);
						if (normalBox.HasValue)
						{
							surfaceCache.Tree.SetNodeBBox(nCacheIndex, normalBox.Value);
						}
					}
					if (bDoPseudoBox)
					{
						var pseudoBox = CalculatePseudoBox(auxUVDomain, false);
						if (pseudoBox.HasValue)
						{
							surfaceCache.SetNodePseudoBox(nCacheIndex, pseudoBox.Value);
						}
					}
					if (bDoPolarBox)
					{
						var polarBox = CalculatePolarBox(auxUVDomain);
						if(polarBox.HasValue)
						{
							surfaceCache.SetNodePolarBox(nCacheIndex, polarBox.Value);
						}
						
					}
				}
			}
		}

		public sealed override void GlobalSurfaceIntersect(
			IwExtent2d crUVDomain,
			IwSurface crOtherSurface,
			IwExtent2d crOtherUVDomain,
			Span<bool> bUseSurfaceEdges,
			double? pdOpt3DApproximationTol,
			double? pdOptAngleTolRadians,
			List<IwCurve>? pOpt3DCurves,
			List<IwCurve>? pOptSurface1UVCurves = null,
			List<IwCurve>? pOptSurface2UVCurves = null,
			List<IwTsectCurveType>? curveTypes = null,
			List<double>? deviations = null)
		{
			IwGlobalSurfaceIntersector.Intersect(
				this,
				crUVDomain,
				crOtherSurface,
				crOtherUVDomain,
				bUseSurfaceEdges,
				pdOpt3DApproximationTol,
				pdOptAngleTolRadians,
				pOpt3DCurves,
				pOptSurface1UVCurves,
				pOptSurface2UVCurves,
				curveTypes,
				deviations);
		}
		
		public override void LocalPointSolve(
			IwExtent2d uvDomain,
			IwSolverOperationType solverOperation,
			IwVector3d testPoint,
			IwVector2d uvGuess,
			double? optTargetDistance,
			IwVector3d? optVector,
			out bool foundAnswer,
			ref IwSolution solution)
		{
			foundAnswer = false;

			// The base class LocalPointSolve might use too small a distance tolerance for this particular surface.
			// (Really this is a design flaw in the base class.)  So I use an analytic method.

			using var slnPool = ObjectPool.CheckoutList<IwSolution>(4, out var localSolutions, null);
			// Zero-length tolerance for the analytic solve: 1e-10 by default, or the owning face's
			// tolerance when the surface belongs to a face.
			double zeroLenTol = 1.0e-10;
			if (IsLinked)
			{
				zeroLenTol = OwningFace.Tolerance;
			}

			if (GlobalPointSolveImpl(
				uvDomain,
				solverOperation,
				testPoint,
				zeroLenTol,
				optTargetDistance,
				IwSolutionRequestedType.All,
				localSolutions))
			{
				// A successful solve that finds nothing ends here with foundAnswer false; the base
				// solver runs only when the analytic solve itself returns false.
				foundAnswer = localSolutions.Count > 0;
				if (!foundAnswer)
				{
					return;
				}

				double dMinDist = double.MaxValue;

				// Among all analytic solutions, the one nearest the UV guess in parameter space
				// becomes the result.
				foreach (IwSolution localSolution in localSolutions)
				{
					double d = uvGuess.DistanceBetween(new IwVector2d(localSolution.m_vStart[0], localSolution.m_vStart[1]));
					if (d < dMinDist)
					{
						dMinDist = d;
						solution = localSolution;
					}
				}

				// At a singularity, the parameter in the singular direction takes the guess's
				// value, so the answer stays next to where the caller started.
				if (IsSingularity(new IwVector2d(solution.m_vStart[0], solution.m_vStart[1]), zeroLenTol,
					out IwSrfParamType eSingSurfParam))
				{
					if (eSingSurfParam == IwSrfParamType.UDirection)
					{
						// The singular direction is given in the same (swapped) order as the
						// solution and the guess, so the matching slot takes the guess's value.
						solution.m_vStart[0] = uvGuess.x;
					}
					else
					{
						solution.m_vStart[1] = uvGuess.y;
					}
				}

				return;
			}

			base.LocalPointSolve(uvDomain, solverOperation, testPoint, uvGuess,
				optTargetDistance, optVector, out foundAnswer, ref solution);
		}

		/// <summary>
		/// Converts the angle to degrees. When it lies within 10 degrees of zero, it fills
		/// adAnglesDeg with up to two angles near the start and end of the range and returns true.
		/// Otherwise it returns false and leaves rlNumAngles untouched. For example, -0.1 rad
		/// (about -5.73 degrees) with start 2 and end 355 gives the angles 2 and 354.27.
		/// </summary>
		private bool RearrangeAngleApproxStartEnd(double dAngleRad,
			double startAngleInDegrees,
			double endAngleInDegrees,
			Span<double> adAnglesDeg,
			ref int rlNumAngles)
		{
			double dAngleDeg = dAngleRad * 180.0 / Math.PI;
			double dAbsAngDeg = Math.Abs(dAngleDeg);

			if (dAngleDeg > -10.0 &&
				dAngleDeg < 0.0)
			{
				rlNumAngles = 0;

				if (startAngleInDegrees + dAbsAngDeg < 10.0)
				{
                    adAnglesDeg[rlNumAngles] = startAngleInDegrees;
					++rlNumAngles;
				}
				if ((360.0 - dAbsAngDeg - endAngleInDegrees) < 10.0)
				{
					adAnglesDeg[rlNumAngles] = Math.Min((180.0 * (2.0 * Math.PI + dAngleRad)) / Math.PI,
						endAngleInDegrees);
					++rlNumAngles;
				}
				return true;
			}

			// For non-negative angles below 10 degrees, the angle itself is used when the start
			// lies before it, or the start is used when it lies within 10 degrees after it. The
			// end is added when it falls within 10 degrees below the angle plus a full turn.
			if (dAngleDeg >= 0.0
				&& dAbsAngDeg < 10.0)
			{
				rlNumAngles = 0;

				if (startAngleInDegrees < dAngleDeg)
				{
					rlNumAngles = 1;
					adAnglesDeg[0] = dAngleDeg;
				}
				else if (startAngleInDegrees - dAngleDeg < 10.0)
				{
					rlNumAngles = 1;
					adAnglesDeg[0] = startAngleInDegrees;
				}

				if (endAngleInDegrees > dAngleDeg + 270.0 &&
					360.0 - endAngleInDegrees + dAngleDeg < 10.0)
				{
					adAnglesDeg[rlNumAngles] = endAngleInDegrees;
					++rlNumAngles;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Fields are written as the base fields, then the placement, then the swap flag;
		/// ReadFields must read them in this same order with the same argument 3.
		/// </summary>
		public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
		{
			base.WriteFields(writer, in opts);
			SerializationUtilities.Write(writer, m_vPosition, 3);
			writer.Write(SwapUVFlag);
		}

		public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
		{
			base.ReadFields(reader, in opts);
			m_vPosition = SerializationUtilities.ReadAxis2Placement(reader, 3);
			SwapUVFlag = reader.ReadBoolean();
		}

		/// <summary>
		/// Reinitializes a pooled instance with the same placement and swap setup as the
		/// constructor, then calls the parameterless PooledInit.
		/// </summary>
		protected void PooledInit(IwVector3d crOrigin, IwVector3d crXAxis, IwVector3d crYAxis, bool bSwapUV)
		{
			SwapUVFlag = bSwapUV;
			m_vPosition.SetCanonical(crOrigin, crXAxis, crYAxis);

			PooledInit();
		}
	}
}
