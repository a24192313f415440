/*
 * Groups snap targets into clusters by their signed distance along a direction from a base point,
 * repeated once per base plane, and later ranks those clusters by score. The constructor sets up
 * the base planes first, then Clusterize sorts the per-plane distances and merges neighbours that
 * lie within a tolerance. GetTasksToUpdateScores yields the scoring tasks followed by one more
 * task. That task keeps the scored clusters, sorts them by weighted score and publishes the list
 * through a lock-guarded shared reference to a pooled list. GetValuableClusters reads the
 * published list and picks the best clusters by full score, using a heap and a binary search to
 * limit how many clusters it fully scores.
 */
using OblaVio.MathUtilities;
using Teltazo.SolidsSharp.Core;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia
{
    /// <summary>
    /// We cluster all snap targets to reduce computational overhead down the line.
    /// </summary>
    public partial class SnapTargetsSet
    {
        /// <summary>
        /// Sorted by ascending distance, as Clusterize builds it, so GetRange can read the extremes
        /// from the first and last entries.
        /// </summary>
        private readonly List<SnapCluster> _snapClusters;
        /// <summary>
        /// Set once in the constructor and added to GetValuableClusters results on request.
        /// </summary>
        private readonly SnapCluster _zeroCluster;

        private object _scoreFilteredClustersLock = new object();
        /// <summary>
        /// The latest published sorted list; it is only read or replaced under
        /// _scoreFilteredClustersLock, through the property below.
        /// </summary>
        private SharedDisposable<Pool.Checkout>.Reference _scoreFilteredClusters;
        private SharedDisposable<Pool.Checkout>.Reference ScoreFilteredClustersReference
        {
            // Returns a duplicate, or null before the first publication, so the caller holds its
            // own reference and must dispose it, as GetValuableClusters does with using.
            get { lock (_scoreFilteredClustersLock) { return _scoreFilteredClusters?.Duplicate(); } }
            // Releases the previously held reference before holding a duplicate of the new one, so
            // the setter's caller still owns and disposes the reference it passed in.
            set { lock (_scoreFilteredClustersLock) { _scoreFilteredClusters?.Dispose(); _scoreFilteredClusters = value.Duplicate(); } }
        }

        public readonly IwVector3d BasePoint;
        public readonly IwVector3d Normal;

        /// <summary>
        /// To support BIM content usage in e.g. detail sections, we seamlessly snap to new base planes as well.
        /// Each of such base planes must have a snap target set associated.
        /// </summary>
        private double _angularTolDegrees = 0.01;
        /// <summary>
        /// Each entry pairs a plane with an offset that is subtracted from every target distance;
        /// entry 0 is treated as the primary plane.
        /// </summary>
        private readonly List<(SnapBasePlane basePlane, double distanceOffset)> _basePlanes = new List<(SnapBasePlane, double)>();
        public SnapBasePlane PrimaryPlane { get => _basePlanes.Count > 0 ? _basePlanes[0].basePlane : null; }
        public IEnumerable<SnapBasePlane> EnumerateBasePlanes() => _basePlanes.Select(el => el.basePlane);

        /// <summary>
        /// Null when there is no base plane; Clusterize requires every target's geometry table to
        /// match this one.
        /// </summary>
        public GeometryTable GeometryTable => PrimaryPlane?.GeometryTable;

        readonly Pool _pool = new Pool();
        /// <summary>
        /// Recycles result lists across scoring passes; the ConcurrentBag lets tasks take and
        /// return lists from different threads.
        /// </summary>
        class Pool
        {
            ConcurrentBag<List<ScoredSnapCluster>> _pool = new ConcurrentBag<List<ScoredSnapCluster>>();

            /// <summary>
            /// Reuses any pooled list whatever its capacity; the capacity argument only sizes a
            /// newly created list.
            /// </summary>
            public Checkout Take(int capacity) =>
                new Checkout(this, _pool.TryTake(out var list) ? list : new List<ScoredSnapCluster>(capacity));

            void Return(List<ScoredSnapCluster> list)
            {
                // Cleared before pooling so that the next Take gets an empty list.
                list.Clear();
                _pool.Add(list);
            }

            public class Checkout : IDisposable
            {
                public List<ScoredSnapCluster> List { get; private set; }

                public Checkout(Pool pool, List<ScoredSnapCluster> list)
                {
                    List = list;
                    _pool = pool;
                }

                private bool _hasReturned;
                private Pool _pool;

                public void Dispose()
                {
                    // Prevents a second disposal from adding the same list to the pool twice.
                    if (_hasReturned)
                        return;
                    _hasReturned = true;

                    _pool.Return(List);
                    // Nulling List and _pool means a disposed checkout no longer hands out the
                    // pooled list.
                    List = null;
                    _pool = null;
                }
            }
        }

        public SnapTargetsSet(
            SnapBasePlane primaryPlane, IEnumerable<SnapBasePlane> additionalPlanes, IwVector3d basePoint, IwVector3d normal,
            IEnumerable<ISnapTarget> snapTargets, double? clusterDistinctionTolerance = null)
        {
            // A null tolerance lets Clusterize derive one from the spread of the distances.
            if (clusterDistinctionTolerance != null && clusterDistinctionTolerance <= 0.0f)
                throw new ArgumentException("Cluster distinction tolerance must be positive.");

            BasePoint = basePoint;
            Normal = normal;

            // Must run before clustering, because Clusterize reads _basePlanes and PrimaryPlane.
            InitializeBasePlanes(primaryPlane, additionalPlanes);
            _snapClusters = Clusterize(snapTargets, basePoint, normal, clusterDistinctionTolerance);
            _zeroCluster = _snapClusters.Find(cluster => cluster.IsZero) ?? SnapCluster.ZeroCluster;
        }

        public IwExtent1d GetRange()
        {
            var beforeFirstCluster = _snapClusters.First().Extent;
            var afterLastCluster = _snapClusters.Last().Extent;
            return beforeFirstCluster.Union(afterLastCluster);
        }

        public IEnumerable<Func<Task>> GetTasksToUpdateScores(
            SnapTargetScore scoreCalculator, List<ScoredSnapCluster> workspace)
        {
            // The same workspace list is passed to the calculator's tasks and read by the
            // filtering task below, which links the two.
            var scoringTasks = scoreCalculator.GetTasksToUpdateScoresOfClusters(_snapClusters, workspace);
            Func<Task> scoreFilteringTask = async () => {
                // Wrapped in a shared reference so the published copy outlives this using block;
                // disposing here drops only this block's hold.
                using (var checkout = SharedDisposable<Pool.Checkout>.GetReference(_pool.Take(_snapClusters.Count)))
                {
                    var scoreFilteredClusters = checkout.Value.List;
                    foreach (var scoredCluster in workspace)
                    {
                        if (scoredCluster.Score != null)
                            scoreFilteredClusters.Add(scoredCluster);
                    }
                    // The arguments are swapped, so the order is descending by weighted score;
                    // GetRightIndexByWeightedScore depends on this order.
                    scoreFilteredClusters.Sort((one, other) => other.Score.Value.CompareByWeightedScore(one.Score.Value));
                    ScoreFilteredClustersReference = checkout;
                }
            };
            // Appended last, so it comes after every scoring task in the sequence.
            return scoringTasks.Append(scoreFilteringTask);
        }

        public ReadOnlyCollection<SnapCluster> GetAllClusters() => _snapClusters.AsReadOnly();

        public HashSet<SnapCluster> GetValuableClusters(
            int count, SnapTargetScore.WeightFunction manipulatorDistanceWeightFunction, bool keepZeroDistanceCluster = true)
        {
            using (var checkout = ScoreFilteredClustersReference)
            {
                var checkoutList = checkout?.Value?.List;
                HashSet<SnapCluster> valuableClusters;
                // Nothing has been published yet, so the result starts empty.
                if (checkoutList == null)
                {
                    valuableClusters = new HashSet<SnapCluster>();
                }
                else if (checkoutList.Count <= count)
                {
                    valuableClusters = new HashSet<SnapCluster>(checkoutList.Select(scoredCluster => scoredCluster.SnapCluster));
                }
                else
                {
                    // The top count entries by weighted score seed the heap, each given its
                    // distance-based cluster weight.
                    var scoreFilteredClusters = new List<ScoredSnapCluster>(checkoutList.Take(count));
                    for (int i = 0; i < scoreFilteredClusters.Count; ++i)
                        scoreFilteredClusters[i] = GetFullScoredCluster(scoreFilteredClusters[i], manipulatorDistanceWeightFunction);

                    // With the arguments swapped, comparison(a, b) is negative when a's full score
                    // exceeds b's; heap.Max is the element that candidates are tested against and
                    // that gets replaced.
                    Comparison<ScoredSnapCluster> comparison = (one, other) => other.Score.Value.CompareTo(one.Score.Value);
                    var heap = new BinaryHeap<ScoredSnapCluster>(scoreFilteredClusters, comparison);
                    var maxHeapElement = heap.Max;
                    // A candidate whose weighted score is below this threshold is not examined.
                    // Example: heap.Max with full score 6 and a supremum of 2 gives a threshold of
                    // 3.
                    var heapThreshold = maxHeapElement.Score.Value.FullScore / manipulatorDistanceWeightFunction.Supremum;
                    var scoreFilteredClustersLength = checkoutList.Count;
                    // Only candidates from index count up to the first index whose weighted score
                    // drops below the threshold are fully scored.
                    var weigthedScoresRightIndex = GetRightIndexByWeightedScore(checkoutList, heapThreshold, count, scoreFilteredClustersLength);
                    for (int i = count; i < weigthedScoresRightIndex; ++i)
                    {
                        var scoredCluster = GetFullScoredCluster(checkoutList[i], manipulatorDistanceWeightFunction);
                        // The candidate beats the current heap top, so it replaces it, and the
                        // threshold and right bound are recomputed, searching from i + 1.
                        if (comparison(scoredCluster, heap.Max) < 0)
                        {
                            heap.ReplaceMaxElement(scoredCluster);
                            maxHeapElement = heap.Max;
                            heapThreshold = maxHeapElement.Score.Value.FullScore / manipulatorDistanceWeightFunction.Supremum;
                            weigthedScoresRightIndex = GetRightIndexByWeightedScore(checkoutList, heapThreshold, 
                                i + 1, weigthedScoresRightIndex);
                        }
                    }
                    valuableClusters =  new HashSet<SnapCluster>(scoreFilteredClusters.Select(
                        scoredCluster => scoredCluster.SnapCluster));
                }

                // Added after the count limit, so the set can hold count + 1 clusters.
                if (keepZeroDistanceCluster)
                    valuableClusters.Add(_zeroCluster);

                return valuableClusters;
            }
        }

        /// <summary>
        /// Binary search over [rangeLeft, rangeRight) of a list sorted by descending weighted
        /// score. It returns the first index whose weighted score is below threshold, or rangeLeft
        /// if the first entry already is. Example: scores 9,7,5,3,1 with threshold 4 and range
        /// 0..5: middle 2 scores 5, so left becomes 2; middle 3 scores 3, so right becomes 3; it
        /// returns 3.
        /// </summary>
        private static int GetRightIndexByWeightedScore(
            List<ScoredSnapCluster> scoreFilteredClusters, double threshold, int rangeLeft, int rangeRight)
        {
            // Returns rangeRight if all the scores reach the threshold.
            var lastWeightedScore = scoreFilteredClusters[rangeRight - 1];
            if (lastWeightedScore.Score.Value.WeightedScore >= threshold)
                return rangeRight;

            var firstWeightedScore = scoreFilteredClusters[rangeLeft];
            if (firstWeightedScore.Score.Value.WeightedScore < threshold)
                return rangeLeft;

            var leftBorder = rangeLeft;
            var rightBorder = rangeRight;
            // Invariant: the entry at leftBorder reaches the threshold, and rightBorder is either
            // below it or equal to rangeRight.
            for (; leftBorder + 1 < rightBorder;)
            {
                var middle = (leftBorder + rightBorder) / 2;
                var middleWeightedScore = scoreFilteredClusters[middle];
                if (middleWeightedScore.Score.Value.WeightedScore >= threshold)
                    leftBorder = middle;
                else
                    rightBorder = middle;
            }

            return rightBorder;
        }

        private static ScoredSnapCluster GetFullScoredCluster(ScoredSnapCluster cluster, SnapTargetScore.WeightFunction manipulatorDistanceWeightFunction)
        {
            // Score is nullable, so Value is a copy; setting its weight leaves the input cluster's
            // score untouched.
            var scores = cluster.Score.Value;
            scores.ClusterWeight = manipulatorDistanceWeightFunction.Function(cluster.SnapCluster.Distance);
            return new ScoredSnapCluster(scores, cluster.SnapCluster);
        }

        private List<SnapCluster> Clusterize(
            IEnumerable<ISnapTarget> snapTargets, IwVector3d basePoint, IwVector3d direction,
            double? distinctionTolerance = null)
        {
            if (!direction.IsUnitizedVector())
                throw new ArgumentException("Direction must be specified with normalized vector.");

            // distances[i] corresponds to distanceTargetsAndPlanes[i], they are kept in sync after sort.
            var batchSize = snapTargets.Count() * _basePlanes.Count;
            var distanceTargetsAndPlanes = new List<(ISnapTarget target, SnapBasePlane plane)>(batchSize);
            var distances = new List<double>(batchSize);

            foreach (var target in snapTargets)
            {
                if (target.FSP.InstancePath.GeometryTable != GeometryTable)
                    throw new NotImplementedException("Snapping for multi-model context is not yet supported.");

                // Targets that have no snap distance along the direction are skipped.
                var distance = target.GetSnapDistance(basePoint, direction, _angularTolDegrees);
                if (distance != null)
                {
                    foreach (var basePlane in _basePlanes)
                    {
                        distanceTargetsAndPlanes.Add((target, basePlane.basePlane));
                        // Each distance is shifted by the plane's offset, so one target yields one
                        // entry per base plane.
                        distances.Add(distance.Value - basePlane.distanceOffset);
                    }
                }
            }

            if (distanceTargetsAndPlanes.Count == 0)
                return new List<SnapCluster> { SnapCluster.ZeroCluster };

            var arrayTargetsAndPlanes = distanceTargetsAndPlanes.ToArray();
            var arrayDistances = distances.ToArray();
            // Sorts the distances in ascending order and reorders the pairs in step with them.
            Array.Sort(arrayDistances, arrayTargetsAndPlanes);

            // The default tolerance scales with the spread and is floored at 1e-10. Example:
            // distances from -2 to 8 span 10, which gives 1e-4.
            var tolerance = distinctionTolerance ?? Math.Max(1e-10, (arrayDistances.Last() - arrayDistances.First()) * 1e-5);

            var clusters = new List<SnapCluster>();
            void AddClusterIfValuable(SnapCluster cluster)
            {
                // Do not let clusters without any target in this plane into snap sets.
                if (cluster.SnapTargets.Any(target => target.plane == PrimaryPlane))
                    clusters.Add(cluster);
            }

            var currentCluster = new SnapCluster(arrayDistances[0], arrayTargetsAndPlanes[0].target, arrayTargetsAndPlanes[0].plane);
            for (int i = 1; i < arrayTargetsAndPlanes.Length; ++i)
            {
                var distance = arrayDistances[i];
                var target = arrayTargetsAndPlanes[i].target;
                var plane = arrayTargetsAndPlanes[i].plane;
                // Compares with the cluster's current maximum, so a run of points each within
                // tolerance of the previous one merges even if its total spread is larger.
                if (DoubleCompare.Equal(currentCluster.Extent.Max, distance, tolerance))
                {
                    currentCluster.AddTarget(distance, target, plane);
                }
                else
                {
                    AddClusterIfValuable(currentCluster);
                    currentCluster = new SnapCluster(distance, target, plane);
                }
            }
            // Flushes the last open cluster.
            AddClusterIfValuable(currentCluster);

            return clusters;
        }
    }
}
