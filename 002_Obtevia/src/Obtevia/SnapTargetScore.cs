/*
 * Scores snap clusters by summing each accepted target's area, converted to square meters through
 * the geometry table's OneMeter and multiplied by a per-target weight, then scaling that sum by
 * the cluster's spatial size. CalculateClusterScore builds a 3D extent from target outline points
 * and measures its diagonal projected onto the first plane's normal. Scores orders results by
 * FullScore, then WeightedScore, then GeometricalSize, and FullScore stays 0 until ClusterWeight
 * is assigned. GetTasksToUpdateScoresOfClusters returns deferred work that appends scored clusters
 * to a caller's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using OblaVio.BrepAnalysis;
using static Obtevia.GeometryTable;
using static Obtevia.SnapTargetScore;

namespace Obtevia
{
	public partial class SnapTargetScore
	{
		/// <summary>
		/// The supremum is stored as given; nothing here checks that the function stays at or below
		/// it.
		/// </summary>
		public readonly struct WeightFunction
		{
			public readonly double Supremum;
			public readonly Func<double, double> Function;

			public WeightFunction(Func<double, double> function, double supremum)
			{
				this.Function = function;
				this.Supremum = supremum;
			}
		}

		public delegate bool SnapTargetsFilterDelegate(ISnapTarget target);

		public struct Scores : IComparable<Scores>
		{
			public readonly double GeometricalSize;
			public readonly double WeightedScore;

			public double FullScore { get; private set; }
			/// <summary>
			/// Write-only: assigning a weight recomputes FullScore, e.g. WeightedScore 3.0 with
			/// weight 0.5 gives 1.5. Scores is a struct, so assigning on a copy leaves the original
			/// unchanged.
			/// </summary>
			public double ClusterWeight
			{
				set
				{
					FullScore = WeightedScore * value;
				}
			}

			public Scores(double geometricalSize, double weightedScore)
			{
				GeometricalSize = geometricalSize;
				WeightedScore = weightedScore;
				FullScore = 0;
			}

			/// <summary>
			/// FullScore decides first, with ties broken by WeightedScore and then by raw area.
			/// </summary>
			public int CompareTo(Scores other)
			{
				int result = FullScore.CompareTo(other.FullScore);
				if(result != 0)
				{
					return result;
				}

				result = WeightedScore.CompareTo(other.WeightedScore);
				if(result != 0)
				{
					return result;
				}

				return GeometricalSize.CompareTo(other.GeometricalSize);
			}

			/// <summary>
			/// Skips FullScore, so it orders scores before any cluster weight has been applied.
			/// </summary>
			public int CompareByWeightedScore(Scores other)
			{
				int resultByWeightedScore = WeightedScore.CompareTo(other.WeightedScore);
				if(resultByWeightedScore != 0)
				{
					return resultByWeightedScore;
				}

				return GeometricalSize.CompareTo(other.GeometricalSize);
			}

			public override string ToString()
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("[Full: ");
				sb.Append(FullScore);
				sb.Append(" Weighted: ");
				sb.Append(WeightedScore);
				sb.Append(" Geometry: ");
				sb.Append(GeometricalSize);
				sb.Append("]");
				return sb.ToString();
			}
		}

		public struct CameraParameters
		{
			public readonly IwVector3d EyeGlobal;
			public readonly IwVector3d DirectionGlobal;
			public readonly double NearPlaneDistanceGlobal;

			public CameraParameters(IwVector3d eyeGlobal, IwVector3d directionGlobal, double nearPlaneDistanceGlobal)
			{
				EyeGlobal = eyeGlobal;
				DirectionGlobal = directionGlobal;
				NearPlaneDistanceGlobal = nearPlaneDistanceGlobal;
			}
		}

		public CameraParameters? Camera = null;
		/// <summary>
		/// The default filter accepts every target.
		/// </summary>
		public SnapTargetsFilterDelegate SnapTargetsFilter { get; set; } = (target) => true;


		/// <summary>
		/// Returns null for an empty cluster, and also when the extent builder has no points, as
		/// when the filter rejects every target.
		/// </summary>
		public Scores? CalculateClusterScore(SnapCluster cluster)
		{
			if (cluster.SnapTargets.Count == 0) { return null; }

			// The projection normal comes from the first pair's plane even if that target is
			// filtered out below.
			var weightVector = cluster.SnapTargets.First().plane.Normal;
			IwExtent3dBuilder extentBuilder = new IwExtent3dBuilder();

			double weightedScore = 0;
			double geometricalSize = 0;
			double minArea = double.PositiveInfinity;

			// One eight-slot stack buffer is reused for every target; GetOutlines fills it and
			// returns the points for the extent.
			Span<IwVector3d> outlinePoints = stackalloc IwVector3d[8];

			foreach(var pair in cluster.SnapTargets)
			{
				var (snapTarget, plane) = pair;

				if (!SnapTargetsFilter(snapTarget)) continue;

				double unit = snapTarget.FSP.InstancePath.GeometryTable.OneMeter;
				double weight = GetSnapTargetWeight(snapTarget);
				// Converts model area to square meters, e.g. OneMeter 1000 and area 2,000,000 give
				// 2.0.
				double area = snapTarget.Area / (unit * unit);
				
				extentBuilder.AddPoints(snapTarget.GetOutlines(outlinePoints));
				weightedScore += weight * area;
				geometricalSize += area;
				minArea = Math.Min(minArea, area);
			}

			var extent = extentBuilder.ToExtent();
			if (extent == null) return null;

			var diagonal = extent.Value.DiagonalVector.ProjectToPlane(weightVector);
			// Example: a projected diagonal of 3 and a smallest area of 4 give 3 + 2 = 5, so a
			// weighted sum of 2 scores 10.
			double calculatedGeometricalSize = diagonal.Length() + Math.Sqrt(minArea);

			return new Scores(geometricalSize, weightedScore * calculatedGeometricalSize);
		}

		/// <summary>
		/// No score is computed here; each returned function appends to workspace only when
		/// invoked, so workspace order follows invocation order, not the order of snapClusters.
		/// </summary>
		public IEnumerable<Func<Task>> GetTasksToUpdateScoresOfClusters(List<SnapCluster> snapClusters, List<ScoredSnapCluster> workspace)
		{
			return snapClusters.Select((snapCluster) => new Func<Task>(async () =>
			{
				workspace.Add(new ScoredSnapCluster(CalculateClusterScore(snapCluster), snapCluster));
			}));
		}
	}
}
