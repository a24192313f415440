/*
 * Builds a fixed set of unit normals on latitude rings and quantizes a normal in two ways:
 * snapping its spherical angles to a step grid, or finding up to three nearest precomputed
 * normals. The static constructor fills _steps, _cumulative and _normals once. GetClosest3 relies
 * on ring i starting at index _cumulative[i-1] of _normals. IndexTriangleList presents an int,
 * ushort or byte triangle list as a read-only list of int-indexed triangles.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Obtevia.SystemNumericsExtensions;

namespace Obtevia.MeshModel;

internal static class DiscoBall
{
    // *******************************
    // * Knot Order on Unit Sphere   *
    // *******************************
    private const int _n = 56;
    /// <summary>
    /// Points on ring i, for i in 0.._n: max(1, floor(112 sin(iπ/56))), so each pole ring gets one
    /// point through the Max and ring 28, the equator, gets 112.
    /// </summary>
    private static readonly int[] _steps;
    /// <summary>
    /// Running total of ring sizes. Ring i occupies _normals from _cumulative[i-1] to
    /// _cumulative[i]-1, and the last entry is the array length.
    /// </summary>
    private static readonly int[] _cumulative;
    private static readonly System.Numerics.Vector3[] _normals;
    static DiscoBall()
    {
        _steps = new int[_n + 1];
        _cumulative = new int[_n + 1];

        for (var i = 0; i <= _n; i++)
        {
            _steps[i] = Math.Max(1, (int)Math.Floor(2 * _n * MathF.Sin(i * MathF.PI / _n)));
            _cumulative[i] = (i == 0 ? 0 : _cumulative[i - 1]) + _steps[i];
        }

        // generate the points
        _normals = new System.Numerics.Vector3[_cumulative[^1]];
        var counter = 0;
        for (var i = 0; i <= _n; i++)
        {
            // iterate over the sphere's vertical slices
            var x0 = MathF.PI * i / _n;
            var y0 = MathF.Sin(x0);
            var z0 = MathF.Cos(x0);

            for (int j = _steps[i], jj = 0; jj < j; jj++, counter++)
            {
                // iterate over each of the slices's horizontal ring
                var x1 = 2 * MathF.PI * jj / j;

                var x = MathF.Sin(x1);
                var y = MathF.Cos(x1);

                // Ring i sits at polar angle iπ/56 from +Z, and its points are spaced evenly in
                // azimuth starting at +X.
                _normals[counter] = new(y * y0, x * y0, z0);
            }
        }
    }

    public static System.Numerics.Vector3 Discretize(System.Numerics.Vector3 normal, int stepsPerDegree)
    {
        const double PI = Math.PI;
        const float PI2 = 2 * MathF.PI;

        // invStepsPerDegree converts radians to steps and stepMul converts back. With
        // stepsPerDegree 1, a theta of 0.5 rad is 28.6° and snaps to 29°. normal.Z must lie in
        // [-1, 1], or Math.Acos returns NaN.
        var invStepsPerDegree = (float)(stepsPerDegree * 180 / PI);
        var stepMul = (float)(PI / (stepsPerDegree * 180));

        var theta = (float)Math.Acos(normal.Z);
        var phi = MathF.Atan2(normal.Y, normal.X);
        if (phi < 0) phi += PI2;

        theta = stepMul * MathF.Round(invStepsPerDegree * theta); // angle between (0,0,1) and normal
        phi = stepMul * MathF.Round(invStepsPerDegree * phi); // angle between (1,0,0) and normal

        // Only the two angles are kept, so the rebuilt vector has unit length whatever the input's
        // length.
        var sint = MathF.Sin(theta);
        var cost = MathF.Cos(theta);
        var sinp = MathF.Sin(phi);
        var cosp = MathF.Cos(phi);
        var x = cosp * sint;
        var y = sinp * sint;
        var z = cost;
        return new(x, y, z);
    }

    public static HashSet<System.Numerics.Vector3> GetClosest3(System.Numerics.Vector3 normal)
    {
        const float PI = MathF.PI;
        const float PI2 = 2 * MathF.PI;
        const float PIInv = 1 / MathF.PI;

        var theta = (float)Math.Acos(normal.Z);
        var phi = MathF.Atan2(normal.Y, normal.X);
        if (phi < 0) phi += PI2;

        var pq = new Top3PQ();
        // Candidates come from the ring nearest theta and its two neighbours. Pole rings add their
        // single point and other rings add the three points around the azimuth's nearest index, so
        // at most nine distances are compared.
        var firstRing = (int)MathF.Round(_n * theta / PI);
        for (var i = firstRing - 1; i <= firstRing + 1; i++)
        {
            if (i < 0 || i > _n) continue;
            if (i == 0)
            {
                var p = _normals[0];
                pq.Add(p, System.Numerics.Vector3.DistanceSquared(p, normal));
            }
            else if (i == _n)
            {
                var p = _normals[^1];
                pq.Add(p, System.Numerics.Vector3.DistanceSquared(p, normal));
            }
            else
            {
                var ringCount = _steps[i];
                // Nearest index within the ring: phi 6.27 with ringCount 112 gives first 112, and
                // j from 111 to 113 wraps to indices 111, 0 and 1.
                var first = (int)MathF.Round(PIInv / 2 * ringCount * phi);
                for (var j = first - 1; j <= first + 1; j++)
                {
                    var p = _normals[_cumulative[i - 1] + ((j + ringCount) % ringCount)];
                    pq.Add(p, System.Numerics.Vector3.DistanceSquared(p, normal));
                }
            }
        }

        return pq.GetTop3();
    }

    /// <summary>
    /// PriorityQueue helper class which handles only inserting 3 elements
    /// </summary>
    private class Top3PQ
    {
        /// <summary>
        /// Distances are stored negated, so the queue's minimum, which Dequeue and TryPeek return,
        /// is the farthest of the kept points.
        /// </summary>
        private readonly PriorityQueue<System.Numerics.Vector3, float> _pq;

        public Top3PQ()
        {
            _pq = new(3);
        }

        public void Add(System.Numerics.Vector3 vec, float dist)
        {
            // Once three are held, a new point replaces the farthest only if it is strictly
            // closer; on a tie the earlier point stays.
            if (_pq.Count > 2)
            {
                if (_pq.TryPeek(out var _, out var res) && dist < -res)
                {
                    _pq.Dequeue();
                    _pq.Enqueue(vec, -dist);
                }
            }
            else
            {
                _pq.Enqueue(vec, -dist);
            }
        }

        public HashSet<System.Numerics.Vector3> GetTop3()
        {
            // Dequeues into the set, so the queue is empty afterwards and a second call returns an
            // empty set.
            var remaining = Math.Min(_pq.Count, 3);
            var hashSet = new HashSet<System.Numerics.Vector3>();
            for (int i = 0; i < remaining; i++)
            {
                hashSet.Add(_pq.Dequeue());
            }
            return hashSet;
        }
    }

}

/// <summary>
/// Exactly one of the three lists is set, by whichever constructor was used. Each reader checks
/// IntList, then UshortList, then falls back to ByteList.
/// </summary>
internal class IndexTriangleList : IList<IndexTriangle<int>>
{
    public readonly IList<IndexTriangle<int>> IntList;
    public readonly IList<IndexTriangle<ushort>> UshortList;
    public readonly IList<IndexTriangle<byte>> ByteList;
    public IndexTriangleList(IList<IndexTriangle<int>> list) => IntList = list;
    public IndexTriangleList(IList<IndexTriangle<ushort>> list) => UshortList = list;
    public IndexTriangleList(IList<IndexTriangle<byte>> list) => ByteList = list;

    public IndexTriangle<int> this[int index]
    {
        get
        {
            if (IntList != null) return IntList[index];
            if (UshortList != null)
            {
                var t = UshortList[index];
                // Narrow indices are widened into a new int triangle that carries the same Normals
                // and Switches.
                return new(t.I1, t.I2, t.I3, t.Normals, t.Switches);
            }
            else
            {
                var t = ByteList[index];
                return new(t.I1, t.I2, t.I3, t.Normals, t.Switches);
            }
        }
        set => throw new NotImplementedException();
    }

    public int Count
    {
        get
        {
            if (IntList != null) return IntList.Count;
            else if (UshortList != null) return UshortList.Count;
            else return ByteList.Count;
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        if (IntList != null)
        {
            foreach (var t in IntList) yield return t;
        }
        else if (UshortList != null)
        {
            foreach (var t in UshortList) yield return t;
        }
        else
        {
            foreach (var t in ByteList) yield return t;
        }
    }

    public IEnumerator<IndexTriangle<int>> GetEnumerator()
    {
        if (IntList != null)
        {
            foreach (var t in IntList) yield return t;
        }
        else if (UshortList != null)
        {
            foreach (var t in UshortList) yield return new(t.I1, t.I2, t.I3, t.Normals, t.Switches);
        }
        else
        {
            foreach (var t in ByteList) yield return new(t.I1, t.I2, t.I3, t.Normals, t.Switches);
        }
    }
    /// <summary>
    /// These members all throw NotImplementedException; only the indexer's get, Count and
    /// enumeration are usable.
    /// </summary>
    public bool Contains(IndexTriangle<int> item) => throw new NotImplementedException();
    public bool IsReadOnly => throw new NotImplementedException();
    public void Add(IndexTriangle<int> item) => throw new NotImplementedException();
    public void Clear() => throw new NotImplementedException();
    public void CopyTo(IndexTriangle<int>[] array, int arrayIndex) => throw new NotImplementedException();
    public int IndexOf(IndexTriangle<int> item) => throw new NotImplementedException();
    public void Insert(int index, IndexTriangle<int> item) => throw new NotImplementedException();
    public bool Remove(IndexTriangle<int> item) => throw new NotImplementedException();
    public void RemoveAt(int index) => throw new NotImplementedException();
}
