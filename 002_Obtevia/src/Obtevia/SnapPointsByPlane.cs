/*
 * Groups snap targets under a range of distance values and describes the planes those distances
 * are measured from. A SnapCluster widens its one-dimensional extent with each added distance and
 * keeps every target paired with its base plane. A SnapBasePlane takes its normal and plane point
 * from the first face it is given and collects the transformed vertices of all its faces. Each
 * async Create overload builds TemporaryFace values and passes them to the private Create.
 * ScoredSnapCluster pairs a cluster with an optional score.
 */
using Teltazo.SolidsSharp.Core;
using Obtevia.MicroIfc;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Obtevia.GeometryTable;

namespace Obtevia
{
	public class SnapCluster
	{
		public IwExtent1d Extent { get; private set; }
		/// <summary>
		/// Distance is the midpoint of the extent, so if distances 2.0 and 2.4 were added it reads
		/// 2.2 even though no target sits there.
		/// </summary>
		public double Distance => Extent.Mid;
		public List<(ISnapTarget target, SnapBasePlane plane)> SnapTargets { get; private set; }
		/// <summary>
		/// True whenever the extent covers 0, so a cluster spanning -0.1 to 0.3 counts as zero
		/// although its Distance is 0.1.
		/// </summary>
		public bool IsZero => Extent.ContainsValue(0);
		/// <summary>
		/// A new instance with an empty target list is built on every access, so callers adding
		/// targets to it never share state.
		/// </summary>
		public static SnapCluster ZeroCluster => new SnapCluster() { Extent = new IwExtent1d(0), SnapTargets = new List<(ISnapTarget target, SnapBasePlane plane)>() };

		public SnapCluster(double distance, ISnapTarget snapTarget, SnapBasePlane plane)
		{
			Extent = new IwExtent1d(distance);
			SnapTargets = new List<(ISnapTarget target, SnapBasePlane plane)>() { (snapTarget, plane) };
		}

		/// <summary>
		/// The extent is replaced by a widened copy rather than changed in place; neither distances
		/// nor targets are checked for duplicates.
		/// </summary>
		public void AddTarget(double distance, ISnapTarget snapTarget, SnapBasePlane plane)
		{
			Extent = Extent.GetWithAddedValue(distance);
			SnapTargets.Add((snapTarget, plane));
		}

		/// <summary>
		/// Used only by ZeroCluster, which needs a cluster with no initial target.
		/// </summary>
		private SnapCluster() { }
	}

	public class SnapBasePlane
	{
		public IwVector3d Normal { get; private set; }
		public IwVector3d PointOnPlane { get; private set; }
		public IwVector3d PointOnPlaneGlobal { get; private set; }
		public bool IsMiddle { get; private set; }
		public List<IwVector3d> FacePoints { get; private set; }
		public List<FullSubentPath> Faces { get; private set; }
		public GeometryTable GeometryTable { get; private set; }
		public LabeledBrep? MidSurfaceBrep = null;

		private SnapBasePlane()
		{
		}

		/// <summary>
		/// Enumerates faces twice: once to read the first face and once in the loop, so a lazy
		/// Select from the public overloads runs its projection again. Empty input or a non-planar
		/// first face throws ArgumentException; later faces are not tested for planarity. It has no
		/// awaits and completes synchronously.
		/// </summary>
		private static async Task<SnapBasePlane> Create(IEnumerable<TemporaryFace> faces, GeometryTable geometryTable)
		{
			using (var enumerator = faces.GetEnumerator())
			{
				if (!enumerator.MoveNext())
				{
					throw new ArgumentException($"{nameof(SnapBasePlane)} must contain at least one face.");
				}
				(var planeInLocalCoordinates, var normal) = TopologyAnalysis.GetPlanarFace(enumerator.Current.Face, enumerator.Current.Transformation) ?? throw new ArgumentException("Face is not planar.");
				var result = new SnapBasePlane();
				result.Normal = normal;
				result.PointOnPlane = planeInLocalCoordinates;
				result.PointOnPlaneGlobal = geometryTable.PointFromModelToGlobal(result.PointOnPlane);
				result.IsMiddle = false;
				result.GeometryTable = geometryTable;
				result.FacePoints = new List<IwVector3d>();
				result.Faces = new List<FullSubentPath>();


				foreach (var f in faces)
				{
					foreach (var v in f.Face.EnumerateVertices())
					{
						result.FacePoints.Add(f.Transformation.TransformPoint(v.GetPoint()));
					}
					
					// Only faces with a subentity path are recorded here, so planes built from a
					// mid-surface brep have an empty Faces list but a filled FacePoints list.
					if (f.Fsp != null)
					{
						result.Faces.Add(f.Fsp.Value);
					}
				}


				return result;
			}
		}

		/// <summary>
		/// The shared builder sets IsMiddle to false, so this overload must override it after the
		/// await.
		/// </summary>
		public static async Task<SnapBasePlane> Create(LabeledBrep midSurfaceBrep, GeometryTable geometryTable)
		{
			var result = await Create(midSurfaceBrep.Brep.EnumerateFaces().Select(face => new TemporaryFace(face, midSurfaceBrep.Transformation, null)), geometryTable);
			result.MidSurfaceBrep = midSurfaceBrep;
			result.IsMiddle = true;
			return result;
		}

		public static async Task<SnapBasePlane> Create(FullSubentPath faceFsp)
		{
			var labeledBrep = await faceFsp.GetBrep();
			var face = labeledBrep.Brep.GetFace(faceFsp.SubentId.Id);

			return await Create(new[] { new TemporaryFace(face, labeledBrep.Transformation, faceFsp) }, faceFsp.InstancePath.GeometryTable);
		}

		/// <summary>
		/// Each index becomes both the face read from the brep and a face subentity path on the
		/// same instance.
		/// </summary>
		public static async Task<SnapBasePlane> Create(InstancePath instancePath, List<int> facesIndices)
		{
			var labeledBrep = await instancePath.GetBrep();
			return await Create(facesIndices.Select((faceId) => new TemporaryFace(labeledBrep.Brep.GetFace(faceId), labeledBrep.Transformation, new FullSubentPath(instancePath, new SubentId(faceId, SubentId.EType.Face)))), instancePath.GeometryTable);
		}

		/// <summary>
		/// Unlike the Create overloads, this leaves GeometryTable, PointOnPlaneGlobal, Faces and
		/// MidSurfaceBrep unset; an empty faces sequence makes First throw
		/// InvalidOperationException.
		/// </summary>
		public SnapBasePlane(IEnumerable<Face> faces, TransformSRT globalTransformation, bool isMiddle)
		{
			(IwVector3d? planeInLocalCoordinates, IwVector3d? normal) = TopologyAnalysis.GetPlanarFace(faces.First(), globalTransformation) ?? throw new ArgumentException("Face is not planar.");
			Normal = normal.Value;
			PointOnPlane = planeInLocalCoordinates.Value;
			IsMiddle = isMiddle;

			FacePoints = new List<IwVector3d>();

			foreach (var face in faces)
			{
				FacePoints.AddRange(face.EnumerateVertices().Select((vertex) => globalTransformation.TransformPoint(vertex.GetPoint())));
			}
		}

		/// <summary>
		/// Carries one face together with its transformation and, when known, its subentity path,
		/// which becomes an entry of Faces.
		/// </summary>
		private readonly struct TemporaryFace
		{
			public readonly Face Face;
			public readonly TransformSRT Transformation;
			public readonly FullSubentPath? Fsp;
			public TemporaryFace(Face face, TransformSRT transformation, FullSubentPath? fsp)
			{
				Face = face;
				Transformation = transformation;
				Fsp = fsp;
			}
		}
	}

	/// <summary>
	/// Score is null when the cluster had no targets or no accepted target produced an extent.
	/// </summary>
	public readonly struct ScoredSnapCluster
	{
		public readonly SnapTargetScore.Scores? Score;
		public readonly SnapCluster SnapCluster;

		public ScoredSnapCluster(SnapTargetScore.Scores? score, SnapCluster snapCluster)
		{
			Score = score;
			SnapCluster = snapCluster;
		}
	}
}
