using System;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia.RecognitionUtils;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.Transformations;

namespace Obtevia.Procedures
{
	public partial class WindowDoorMover
	{
		/// <summary>
		/// How far a planar subtractor face has to move along the direction to reach the farthest
		/// face of the examined products parallel to it: a ray from a point inside the face is
		/// cast along the direction (up to sizeOfModel) against the faces in the tree, and of the
		/// hit faces facing the same or the opposite way the farthest wins. Returns its distance
		/// and its surface placed in the world; (null, null) when nothing is hit.
		/// </summary>
		private static (double? distance, IwSurface? surface) FindDistance(Face face, IwVector3d direction,
				IwTree<(Face face, IwSurface surface, TransformSRT t)> spatialTree, double sizeOfModel)
		{
			if (!face.IsPlanar() || direction.LengthSquared() == 0)
				return (null, null);
			var start = face.GetPointInFace();
			if (start == null)
				return (null, null);

			var dir = direction.Normalize();
			var normal = face.GetFaceNormal().Normalize();
			var end = start.Value + dir * sizeOfModel;
			var searchBox = new IwExtent3d(start.Value, end, true);

			double? farthest = null;
			IwSurface? farthestSurface = null;
			foreach (var (candidate, surface, transform) in spatialTree.EnumerateObjectsInBox(searchBox))
			{
				if (!candidate.IsPlanar())
					continue;
				var candidateNormal = transform.TransformVector(candidate.GetFaceNormal()).Normalize();
				if (!VectorCompare.IsBiparallel(candidateNormal, normal))
					continue;
				var candidatePoint = candidate.GetPointInFace();
				if (candidatePoint == null)
					continue;

				// Where the ray meets the candidate's plane.
				double denominator = dir.Dot(candidateNormal);
				if (Math.Abs(denominator) < 1e-12)
					continue;
				double t = (transform.TransformPoint(candidatePoint.Value) - start.Value).Dot(candidateNormal) / denominator;
				if (t <= 0 || t > sizeOfModel)
					continue;

				// The hit must lie on the face itself, tested in the face's own frame.
				var hitLocal = transform.Invert().TransformPoint(start.Value + dir * t);
				if (!RecognitionUtilities.IsSurfacePointInFace(candidate, hitLocal, true, candidate.GetTolerance()))
					continue;

				if (farthest == null || t > farthest.Value)
				{
					farthest = t;
					farthestSurface = surface.GetTransformed(transform);
				}
			}
			return (farthest, farthestSurface);
		}
	}
}
