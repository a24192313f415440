using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using OblaVio.BrepAnalysis;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.LocalOperations
{
	public static partial class FaceBoundCalculation
	{
		/// <summary>
		/// Calculates an UnchangedArea for a single face.<br />
		/// For every edge of the face, we find every adjacent face with a different ReferenceNumber and determine the surface side.<br />
		/// Adjacent faces with the same ReferenceNumber will be ignored.
		/// </summary>
		/// <param name="face">The Face to calculate UnchangedAreas for.</param>
		/// <param name="includeUnkownSides">Wheter to include sides that we could not determine with an UnknownSide.</param>
		/// <param name="allowStepOffForTangent">
		/// Wheter we should allow step off calculation,
		/// in case we couldn't determine the surface side simply from point/surface normals because they are tangent.
		/// </param>
		/// <param name="optFaceFilter">Optional Function for quickly filtering out adjacent faces without querying a wasm method.</param>
		/// <returns></returns>
		public static List<(FaceBound, List<IwEdge>)> GetFaceBounds(
			this IwFace face,
			Func<IwFace, IEnumerable<int>> faceToIds,
			bool includeUnkownSides = false,
			bool allowStepOffForTangent = false,
			Func<IwFace, bool> optFaceFilter = null)
		{
			// Ids of this face; an adjacent face sharing any of them is never given a side and
			// counts as Unknown.
			var faceIds = faceToIds(face).ToHashSet();

			// The pooled dictionary is only used inside this block; the result list below is built
			// before the block exits so nothing refers to pooled storage afterwards.
			using (ObjectPool.CheckoutDictionary<IwFace, (SurfaceSide, List<IwEdge>)>(0, out var foundSides))
			{
				foreach (var edgeUse in face.UpwardFaceuse.EnumerateEdgeuses())
					foreach (var adjFace in edgeUse.Edge.EnumerateFaces())
					{
						// An edge can list this same face, e.g. along a seam where it meets
						// itself, so skip it.
						if (face == adjFace)
							continue;

						if (optFaceFilter is not null)
							if (!optFaceFilter(adjFace))
								continue;

						bool wasFound = foundSides.TryGetValue(adjFace, out (SurfaceSide side, List<IwEdge> edgeList) currentFoundSide);
						// Once a face has conflicting sides it stays Unknown; later edges cannot
						// bring it back.
						if (wasFound && currentFoundSide.side == SurfaceSide.Unknown)
							continue;

						SurfaceSide adjSide = SurfaceSide.Unknown;

						if (!faceToIds(adjFace).Any(id => faceIds.Contains(id)))
						{
							adjSide = CalculateSurfaceSide(edgeUse, adjFace, allowStepOffForTangent);
						}

						// Unknown sides are only kept when asked for; a face reached from several
						// edges keeps one entry listing every shared edge.
						if (includeUnkownSides || adjSide != SurfaceSide.Unknown)
							{
								var edge = edgeUse.Edge;

								if (wasFound)
								{
									// Two edges giving opposite sides for the same neighbour mean
									// no single side holds, so the entry becomes Unknown but still
									// keeps its edges.
									if (currentFoundSide.side != SurfaceSide.Unknown && adjSide != currentFoundSide.side)
									{
										// Seems to be helper vent as it's an edge that touchs multiple faces

										if(!currentFoundSide.edgeList.Contains(edge))
											currentFoundSide.edgeList.Add(edge);

										// The tuple holds the list by reference, so the edge added
										// above is already in it; only the side changes.
										foundSides[adjFace] = ((SurfaceSide.Unknown, currentFoundSide.edgeList));
									}
									else
									{
										if (!foundSides[adjFace].Item2.Contains(edge))
											foundSides[adjFace].Item2.Add(edge);
									}
								}
								else
								{
									foundSides.Add(adjFace, (adjSide, new List<IwEdge> { edge }));
								}
							}
					}

				IEnumerable<KeyValuePair<IwFace, (SurfaceSide, List<IwEdge>)>> result;
				
				// Conflicting neighbours are stored as Unknown, so this filter drops them together
				// with faces whose side could not be found.
				if (!includeUnkownSides)
					result = foundSides.Where(kv => kv.Value.Item1 != SurfaceSide.Unknown);
				else
					result = foundSides;

				// IMPORTAND: Returning all these (List<>, Dictionary<>, faceIds) collections into the static pools would result in
				//	hard to debug crashes (IndexOutOfRangeException in  https://github.com/dotnet/coreclr/blob/master/src/System.Private.CoreLib/shared/System/Collections/Generic/HashSet.cs
				// 	after some time (~1min on Dev, ~3min on designer release)). Exiting the using gets rid of this.
				//	The IndexOutOfRangeExceptions happened in HashSetCount after some time and were quite hard to debug!!

				return result.Select(
				kv => (new FaceBound(kv.Key, kv.Value.Item1), kv.Value.Item2)).ToList();
			}
		}

		public static List<(FaceBoundById, List<IwEdge>)> GetHelperVentBounds(
			this IwFace face, SurfaceRelationsCache helperVents)
		{
			// Helper-vent surfaces are looked up by the pair of local op ids of this face and each
			// neighbour.
			var localOpId = face.LocalOpIdFromAttribute();

			if (!helperVents.HasHelperVentSurfaceFor(localOpId))
				return new List<(FaceBoundById, List<IwEdge>)>();

			Dictionary<int, (SurfaceSide, List<IwEdge>)> foundSides = new Dictionary<int, (SurfaceSide, List<IwEdge>)>();

			foreach (var edgeUse in face.UpwardFaceuse.EnumerateEdgeuses())
				foreach (var adjFace in edgeUse.Edge.EnumerateFaces())
				{
					if (face == adjFace)
						continue;

					foreach(var (currHv, id) in helperVents.GetHelperVentSurfaces(localOpId, adjFace.LocalOpIdFromAttribute()))
					{
						// The edge midpoint must lie on the helper-vent surface within edge
						// tolerance; otherwise that surface does not bound this edge.
						edgeUse.Edge.EvaluatePoint(0.5, out var midPoint);

						var dist = SurfaceAnalysis.SurfaceAnalysis.DistanceToPoint(currHv, midPoint);

						if (!DoubleCompare.Zero(dist, edgeUse.Edge.Tolerance))
							continue;

						// Entries are keyed by helper-vent id, not by face, so one vent reached
						// through several neighbours collects all its edges.
						bool wasFound = foundSides.TryGetValue(id, out (SurfaceSide side, List<IwEdge> edgeList) currentFoundSide);

						if (wasFound && currentFoundSide.side == SurfaceSide.Unknown)
							continue;

						var adjSide = CalculateSurfaceSide(edgeUse, currHv);

						if (adjSide == SurfaceSide.Unknown)
							continue;

						var edge = edgeUse.Edge;

						if (wasFound)
						{
							if (currentFoundSide.side != SurfaceSide.Unknown && adjSide != currentFoundSide.side)
							{
								// Seems to be helper vent as it's an edge that touchs multiple faces
								if (!currentFoundSide.edgeList.Contains(edge))
									currentFoundSide.edgeList.Add(edge);

								foundSides[id] = (SurfaceSide.Unknown, currentFoundSide.edgeList);
							}
							else
							{
								if (!foundSides[id].Item2.Contains(edge))
									foundSides[id].Item2.Add(edge);
							}
						}
						else
						{
							foundSides.Add(id, (adjSide, new List<IwEdge> { edge }));
						}
					}
				}


			// Unknown entries are always dropped here; there is no option to keep them.
			var result = foundSides
						.Where(kv => kv.Value.Item1 != SurfaceSide.Unknown)
						.Select(kv => (new FaceBoundById(kv.Key, kv.Value.Item1), kv.Value.Item2));

			return result.ToList();
		}

		//	HV faces are alway hard edges. No step off required
		public static SurfaceSide CalculateSurfaceSide(this IwEdgeuse edgeUse, IwSurface surface)
		{
			// Samples the start, the end and points between them, so one bad sample cannot decide
			// the side alone.
			var edgeBinormals = BrepSampling.SampleBinormals(edgeUse, includeStart: true, includeEnd: true, 4);

			SurfaceSide foundSurfaceSide = SurfaceSide.Unknown;

			foreach (var (point, binormal) in edgeBinormals)
			{
				var normalOpt = SurfaceAnalysis.SurfaceAnalysis.GetNormalInPoint(surface, point, edgeUse.Edge.Tolerance);

				if (normalOpt == null)
				{
					IwAssert.Fails("Not able to evaluate normal of adjacent face in CalculateSurfaceSide");
					continue;
				}

				// A tangent sample has no sign to read and is skipped; if every sample is tangent
				// the result stays Unknown.
				if (binormal.IsPerpendicularTo(normalOpt.Value))
					continue;

				// Binormal along the neighbour normal means PositiveNormal, otherwise NegativeNormal; a dot
				// product within tolerance of zero counts as NegativeNormal.
				var adjSide = DoubleCompare.Positive(binormal.Dot(normalOpt.Value)) ? SurfaceSide.PositiveNormal : SurfaceSide.NegativeNormal;

				if (foundSurfaceSide == SurfaceSide.Unknown)
					foundSurfaceSide = adjSide;
				else if (foundSurfaceSide != adjSide)
				{
					// Samples that disagree make the side ambiguous, so it is Unknown and further
					// samples are not read.
					foundSurfaceSide = SurfaceSide.Unknown;
					break;
				}
			}

			return foundSurfaceSide;
		}

		static SurfaceSide CalculateSurfaceSide(
			this IwEdgeuse edgeUse,
			IwFace otherFace,
			bool allowStepOffForTangent = false)
		{
			if (!allowStepOffForTangent)
				return CalculateSurfaceSide(edgeUse, otherFace.Surface);
			else
				return CalculateSurfaceSideWithStepOff(edgeUse, otherFace, allowStepOffForTangent);
		}

		static SurfaceSide CalculateSurfaceSideWithStepOff(
			this IwEdgeuse edgeUse,
			IwFace otherFace,
			bool allowStepOffForTangent)
		{
			var edgeBinormals = BrepSampling.SampleEdgeUseParams(edgeUse, includeStart: true, includeEnd: true, 4);

			var foundSurfaceSide = SurfaceSide.Unknown;
			IwEdgeuse otherEdgeUse = null;

			IwEdgeuse GetOtherEdgeUse()
			{
				if (otherEdgeUse is not null)
					return otherEdgeUse;

				// Found lazily and cached, because the neighbour's edgeuse is needed only when its
				// normal has to be stepped off.
				otherEdgeUse = edgeUse.Edge.GetEdgeusesOfFaceuse(otherFace.UpwardFaceuse).First();

				return otherEdgeUse;
			}

			foreach (var param in edgeBinormals)
			{
				edgeUse.EvaluateBinormal(param, false, out var point, out var binormal);

				var normalOpt = SurfaceAnalysis.SurfaceAnalysis.GetNormalInPoint(otherFace.Surface, point, edgeUse.Edge.Tolerance);

				if (normalOpt == null)
				{
					IwAssert.Fails("Not able to evaluate normal of adjacent face in CalculateSurfaceSide");
					continue;
				}

				// When tangent, step off the curved surface: this face's binormal first, otherwise
				// the neighbour's normal; if both are planes nothing changes and the check below
				// skips the sample.
				if (binormal.IsPerpendicularTo(normalOpt.Value))
				{
					if (!allowStepOffForTangent)
						continue;
					else if (!SurfaceAnalysis.SurfaceAnalysis.IsPlane(edgeUse.Face.Surface))
					{
						var opt1 = GetStepOffBinormal(edgeUse, param, edgeUse.Face.UVDomain);
						if (opt1 is null)
							continue;
						else
							binormal = opt1.Value;
					}
					else if (!SurfaceAnalysis.SurfaceAnalysis.IsPlane(otherFace.Surface))
					{
						var opt = GetStepOffNormal(GetOtherEdgeUse(), param, otherFace.UVDomain);
						if (opt is null)
							continue;
						else
							normalOpt = opt.Value;
					}

					// check for edgecase that front and back is stepping off
					if (binormal.IsPerpendicularTo(normalOpt.Value))
						continue;
				}

				var adjSide = DoubleCompare.Positive(binormal.Dot(normalOpt.Value)) ? SurfaceSide.PositiveNormal : SurfaceSide.NegativeNormal;

				if (foundSurfaceSide == SurfaceSide.Unknown)
					foundSurfaceSide = adjSide;
				else if (foundSurfaceSide != adjSide)
				{
					foundSurfaceSide = SurfaceSide.Unknown;
					break;
				}
			}

			return foundSurfaceSide;
		}

		private static IwVector3d? GetStepOffNormal(
			IwEdgeuse edgeUse,
			double param,
			IwExtent2d domain)
		{
			IwVector3d? stepOffNormal = null;

			EvaluateStepOffValue(
				edgeUse,
				param,
				domain,
				(IwVector2d testUV, IwVector3d stepOffPoint) =>
				{
					// Only the last value the callback sets is returned; if it never runs, the
					// result is null.
					edgeUse.Face.Surface.EvaluateNormal(testUV, true, true, out var normal);
					stepOffNormal = normal;
				});

			return stepOffNormal;
		}

		private static IwVector3d? GetStepOffBinormal(
			IwEdgeuse edgeUse,
			double param,
			IwExtent2d domain)
		{
			IwVector3d? stepOffBinormal = null;

			EvaluateStepOffValue(
				edgeUse,
				param,
				domain,
				(IwVector2d testUV, IwVector3d stepOffPoint) =>
				{
					edgeUse.ReverseCalculateBinormal(stepOffPoint, out var binormal);
					stepOffBinormal = binormal;
				});

			return stepOffBinormal;
		}

		private static double GetUVStepSize(IwVector2d uvDir, IwExtent2d domain)
		{
			const double stepSizeFactor = 0.01;

			// The step is 1% of the domain span along the dominant direction, e.g. x = 3, y = 1
			// over u in [0, 10] gives 0.1. On a tie it uses v.
			if (!(Math.Abs(uvDir.x) > Math.Abs(uvDir.y)))
				return stepSizeFactor * (domain.Max.y - domain.Min.y);
			else
				return stepSizeFactor * (domain.Max.x - domain.Min.x);
		}
	}
}
