/*
 * Classifies curves against trimmed faces. Face or surface trims become loops of BoundaryCurve
 * records, and a curve is intersected with each loop. Each hit is labelled with what lies just
 * before and after it (ParamClass), and the curve's natural interval is cut into IntervalClass
 * pieces marked on or off the face. The multi-face ClassifyCurve merges per-face results in
 * Synchronize, which keeps a piece on face only where every face agrees, and JoinIntervals then
 * fuses neighbours with equal flags. Crossings are judged by tangent angles about the surface
 * normal, by sectors around shared points, or by point tests on iso-parametric curves; a face with
 * an empty first loop and holes is handled as the complement of its negated holes.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using OblaVio.Booleans.IntersectionGraph;
using OblaVio.Geometry;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Linq;

using IwBrepFace = OblaVio.BrepVariants.Face;
using IwBrepLoop = OblaVio.BrepVariants.Loop;

namespace OblaVio.Booleans.IntersectionGraph {

  public static partial class IGTopologyAnalysis
  {
    /// <summary>
    /// Builds a single loop from the natural trim curves of an untrimmed surface. A curve object
    /// returned more than once, such as a seam shared by two sides of a closed surface, is
    /// collapsed by the HashSet into one BoundaryCurve. The loop over all entries then adds each
    /// recorded orientation to it, so a seam seen once in each direction ends up as Both.
    /// </summary>
    public static List<List<BoundaryCurve>> GetLoops(IwSurface surface)
    {
      List<IwCurve> trimCurves1 = new List<IwCurve>();
      List<IwCurve> crTrimCurves2 = new List<IwCurve>();
      List<IwOrientationType> reversed = new List<IwOrientationType>();
      // trimCurves1 and reversed are parallel lists: reversed[i] is the orientation of
      // trimCurves1[i], which the loop below relies on.
      surface.CreateNaturalTrimCurves(surface.NaturalUVDomain, IwSrfParamType.UDirection, true, trimCurves1, crTrimCurves2, reversed, true);
      // Each BoundaryCurve spans the curve's whole natural interval with a fixed 1E-10 tolerance
      // and starts with Direction Unknown until orientations are added below.
      Dictionary<IwCurve, BoundaryCurve> dictionary = trimCurves1.ToHashSet().ToDictionary((IwCurve c) => c, (IwCurve c) => new BoundaryCurve(c, c.NaturalInterval, 1E-10));
      for (int index = 0; index < trimCurves1.Count; ++index)
        dictionary[trimCurves1[index]].AddDirection(reversed[index]);
      List<BoundaryCurve> boundaryCurveList = dictionary.Values.ToList();
      return new List<List<BoundaryCurve>>()
      {
        boundaryCurveList
      };
    }

    /// <summary>
    /// Returns one BoundaryCurve list per face loop, in the order EnumerateLoops yields them;
    /// ClassifyCurve treats index 0 as the outer loop, and an empty first list as a face with no
    /// outer bound.
    /// </summary>
    public static List<List<BoundaryCurve>> GetLoops(IwBrepFace face)
    {
      List<List<BoundaryCurve>> loops = new List<List<BoundaryCurve>>(face.LoopsCount());
      foreach (IwBrepLoop loop in face.EnumerateLoops())
        loops.Add(IGTopologyAnalysis.GetLoop(loop));
      return loops;
    }

    public static List<BoundaryCurve> GetLoop(IwBrepLoop loop)
    {
      // Dispatches on the concrete loop object: a topological IwLoop is read through its upward
      // loopuse, a polygonal loop through the IwPolyLoop overload, and any other type raises
      // ArgumentException.
      switch (loop.Get())
      {
        case IwLoop iwLoop:
          return IGTopologyAnalysis.GetLoop(iwLoop.UpwardLoopuse);
        case IwPolyLoop polyLoop:
          return IGTopologyAnalysis.GetLoop(polyLoop);
        default:
          throw new ArgumentException("Wrong type of loop");
      }
    }

    /// <summary>
    /// Makes one BoundaryCurve per edge of the loopuse, keeping the edge's own curve, interval and
    /// tolerance.
    /// </summary>
    public static List<BoundaryCurve> GetLoop(IwLoopuse loopuse)
    {
      List<BoundaryCurve> loop = new List<BoundaryCurve>(loopuse.EdgeusesCount());
      foreach (IwEdge iwEdge in loopuse.EnumerateEdges())
      {
        BoundaryCurve boundaryCurve = new BoundaryCurve(iwEdge.Curve, iwEdge.Interval, iwEdge.Tolerance);
        // Only edgeuses owned by this loopuse, checked by reference, set the direction. An edge
        // used once each way by the same loopuse, as at a seam, becomes Both, while uses from
        // other loopuses are ignored.
        foreach (IwEdgeuse edgeuse in iwEdge.EnumerateEdgeuses())
        {
          if ((object) edgeuse.Loopuse == (object) loopuse)
            boundaryCurve.AddDirection(edgeuse.Orientation);
        }
        loop.Add(boundaryCurve);
      }
      return loop;
    }

    /// <summary>
    /// Classifies a curve against several faces at once and returns the pieces that lie on all of
    /// them. Each face is classified separately, then the lists are aligned on common break points
    /// and combined with a logical AND.
    /// </summary>
    public static List<IGTopologyAnalysis.IntervalClass> ClassifyCurve(
      IwCurve curve,
      List<(IwSurface, List<List<BoundaryCurve>>)> faces,
      double tol3d,
      bool doPointTesting = true,
      bool allowBoundary = true)
    {
      // A degenerate curve yields one off-face interval covering its natural range with zero
      // tolerances, without looking at the faces.
      if (curve.IsDegenerate())
        return new List<IGTopologyAnalysis.IntervalClass>()
        {
          new IGTopologyAnalysis.IntervalClass(curve.NaturalInterval, 0.0, 0.0, false)
        };
      List<List<IGTopologyAnalysis.IntervalClass>> classifications = new List<List<IGTopologyAnalysis.IntervalClass>>(faces.Count);
      classifications.AddRange(faces.Select<(IwSurface, List<List<BoundaryCurve>>), List<IGTopologyAnalysis.IntervalClass>>(((IwSurface Surface, List<List<BoundaryCurve>> BoundaryLoops) f) => IGTopologyAnalysis.ClassifyCurve(curve, f.Surface, f.BoundaryLoops, tol3d, doPointTesting, allowBoundary)));
      // An empty list from any face means that face produced no spans; the whole curve is then
      // reported off face. This also keeps Synchronize from reading the first element of an empty
      // list.
      if (classifications.Any<List<IGTopologyAnalysis.IntervalClass>>((Func<List<IGTopologyAnalysis.IntervalClass>, bool>) (c => c.Count == 0)))
        return new List<IGTopologyAnalysis.IntervalClass>()
        {
          new IGTopologyAnalysis.IntervalClass(curve.NaturalInterval, 0.0, 0.0, false)
        };
      return IGTopologyAnalysis.JoinIntervals(IGTopologyAnalysis.Synchronize(classifications));
    }

    /// <summary>
    /// Classifies one curve against one face. Break points are the curve's two ends plus every hit
    /// with each loop; neighbouring break points are merged, and every span between two consecutive
    /// points becomes an IntervalClass whose flag comes from the facing sides of its end points.
    /// ClassifyPointOnIsoCurve calls this with doPointTesting false, so the recursion through
    /// IsPointOnFace stops after one level.
    /// </summary>
    public static List<IGTopologyAnalysis.IntervalClass> ClassifyCurve(
      IwCurve curve,
      IwSurface surface,
      List<List<BoundaryCurve>> faceLoops,
      double tol3d,
      bool doPointTesting = true,
      bool allowBoundary = true)
    {
      bool flag = false;
      List<List<BoundaryCurve>> negatedHoles;
      // With an empty outer loop the face is the region outside its holes. The holes are reversed
      // so they enclose the complement, boundary inclusion is inverted, and flag makes every
      // result flip at the end, turning the complement back into the face.
      if (IGTopologyAnalysis.IsInfiniteOuterLoop(faceLoops, out negatedHoles))
      {
        faceLoops = negatedHoles;
        allowBoundary = !allowBoundary;
        flag = true;
      }
      // The two end points start with Unknown sides and a 1E-10 tolerance, so the spans cover the
      // full natural interval even when no loop is hit.
      List<IGTopologyAnalysis.ParamClass> source = new List<IGTopologyAnalysis.ParamClass>(2)
      {
        new IGTopologyAnalysis.ParamClass(curve.NaturalInterval.Min, 1E-10, IGTopologyAnalysis.ParamClassType.Unknown, IGTopologyAnalysis.ParamClassType.Unknown),
        new IGTopologyAnalysis.ParamClass(curve.NaturalInterval.Max, 1E-10, IGTopologyAnalysis.ParamClassType.Unknown, IGTopologyAnalysis.ParamClassType.Unknown)
      };
      for (int index = 0; index < faceLoops.Count; ++index)
      {
        foreach (IGTopologyAnalysis.ParamClass paramClass in IGTopologyAnalysis.IntersectWithLoop(curve, surface, faceLoops[index], tol3d))
        {
          // Marks whether the hit came from loop 0; Combine uses this to choose between the
          // outer-loop and the hole merging rule.
          paramClass.IsOuterLoop = new bool?(index == 0);
          source.Add(paramClass);
        }
      }
      // Sorting by parameter comes first because the merge below only compares nodes that sit next
      // to each other.
      source.Sort((Comparison<IGTopologyAnalysis.ParamClass>) ((cl1, cl2) => cl1.Param.CompareTo(cl2.Param)));
      LinkedList<IGTopologyAnalysis.ParamClass> linkedList = new LinkedList<IGTopologyAnalysis.ParamClass>((IEnumerable<IGTopologyAnalysis.ParamClass>) source);
      // Each node absorbs the following nodes that lie within the larger of the two tolerances; a
      // node that cannot combine stops the inner loop and becomes the next anchor. Example: the
      // start point at 0 and a crossing at 1E-12 classified Outside/Inside merge into one node at
      // 1E-12 with right side Inside, since Combine moves to the parameter of a class with a known
      // side.
      for (LinkedListNode<IGTopologyAnalysis.ParamClass> first = linkedList.First; first != null && first.Next != null; first = first.Next)
      {
        while (first.Next != null && first.Value.Combine(first.Next.Value))
          linkedList.Remove(first.Next);
      }
      List<IGTopologyAnalysis.IntervalClass> intervalClassList = new List<IGTopologyAnalysis.IntervalClass>();
      // Each consecutive pair of nodes bounds one span; the span reads the right side of its start
      // node and the left side of its end node.
      for (LinkedListNode<IGTopologyAnalysis.ParamClass> node = linkedList.First; node != null && node.Next != null; node = node.Next)
      {
        IGTopologyAnalysis.ParamClass paramClass1 = node.Value;
        IGTopologyAnalysis.ParamClass paramClass2 = node.Next.Value;
        IwExtent1d interval = new IwExtent1d(paramClass1.Param, paramClass2.Param, false);
        bool flag1 = false;
        // Rules in order: a span lying along the boundary at both ends counts only when
        // allowBoundary is set; a span is on face if either end reports Inside, even if the other
        // says Outside; a span with Unknown at both ends is decided by testing its midpoint when
        // point testing is allowed; anything else is off face.
        if (allowBoundary && paramClass1.Right == IGTopologyAnalysis.ParamClassType.OnBoundary && paramClass2.Left == IGTopologyAnalysis.ParamClassType.OnBoundary)
          flag1 = true;
        else if (paramClass1.Right == IGTopologyAnalysis.ParamClassType.Inside || paramClass2.Left == IGTopologyAnalysis.ParamClassType.Inside)
          flag1 = true;
        else if (doPointTesting && paramClass1.Right == IGTopologyAnalysis.ParamClassType.Unknown && paramClass2.Left == IGTopologyAnalysis.ParamClassType.Unknown)
          flag1 = IGTopologyAnalysis.IsPointOnFace(curve.EvaluatePoint(interval.Mid), surface, faceLoops, tol3d, allowBoundary);
        // The bounding nodes' tolerances become the span's start and end tolerances, which
        // Synchronize and JoinIntervals carry forward.
        intervalClassList.Add(new IGTopologyAnalysis.IntervalClass(interval, paramClass1.ParamTol, paramClass2.ParamTol, flag1));
      }
      // Undoes the complement taken above: spans outside the reversed holes are the ones on the
      // face.
      if (flag)
      {
        foreach (IGTopologyAnalysis.IntervalClass intervalClass in intervalClassList)
          intervalClass.OnFace = !intervalClass.OnFace;
      }
      return intervalClassList;
    }

    /// <summary>
    /// Decides whether a 3D point lies on the trimmed face. The point must project onto the surface
    /// within tol3d, and the surface point at that uv must match it. An iso-parametric curve
    /// through uv is then classified against the loops, and the point counts if it falls in an
    /// on-face span of that curve.
    /// </summary>
    public static bool IsPointOnFace(
      IwVector3d testPoint,
      IwSurface surface,
      List<List<BoundaryCurve>> faceLoops,
      double tol3d,
      bool allowBoundary = true)
    {
      IwVector2d uv;
      double distance;
      // A failed projection, or one farther than tol3d, means the point is off the surface and so
      // off the face.
      if (!surface.DropPoint(testPoint, out uv, out distance, new double?(tol3d)))
        return false;
      if (distance > tol3d)
        return false;
      // The point rebuilt from uv must match the test point within tol3d; evaluatedPt is also the
      // point located on the iso curves below.
      IwVector3d evaluatedPt = surface.EvaluatePoint(uv);
      if (!VectorCompare.Equal(evaluatedPt, testPoint, tol3d))
        return false;
      bool flip = false;
      List<List<BoundaryCurve>> negatedHoles;
      // Same complement handling as in ClassifyCurve. The local function reads faceLoops and
      // allowBoundary after this replacement because it captures the variables, not their earlier
      // values.
      if (IGTopologyAnalysis.IsInfiniteOuterLoop(faceLoops, out negatedHoles))
      {
        faceLoops = negatedHoles;
        allowBoundary = !allowBoundary;
        flip = true;
      }
      bool onFace = ClassifyOnIsoCurves();
      if (flip)
        onFace = !onFace;
      return onFace;

      // Tries the curve of constant v at uv.y first and falls back to constant u at uv.x when the
      // first curve is null or GetParam finds no parameter; returns false if neither locates the
      // point. Each pooled curve is returned through its checkout in a finally block, so the pool
      // is restored even if classification throws, the inner checkout before the outer one.
      bool ClassifyOnIsoCurves()
      {
        IwCurve isoCurve;
        ManagedObjectPool.Checkout vCheckout = surface.PooledCreateIsoParametricCurve(IwSrfParamType.VDirection, uv.y, tol3d, out isoCurve);
        try
        {
          double? isoParam = isoCurve?.GetParam(in evaluatedPt, tol3d);
          if (isoParam.HasValue)
            return IGTopologyAnalysis.ClassifyPointOnIsoCurve(isoCurve, isoParam.Value, surface, faceLoops, tol3d, allowBoundary);
          ManagedObjectPool.Checkout uCheckout = surface.PooledCreateIsoParametricCurve(IwSrfParamType.UDirection, uv.x, tol3d, out isoCurve);
          try
          {
            isoParam = isoCurve?.GetParam(in evaluatedPt, tol3d);
            if (isoParam.HasValue)
              return IGTopologyAnalysis.ClassifyPointOnIsoCurve(isoCurve, isoParam.Value, surface, faceLoops, tol3d, allowBoundary);
            return false;
          }
          finally
          {
            uCheckout.Dispose();
          }
        }
        finally
        {
          vCheckout.Dispose();
        }
      }
    }

    /// <summary>
    /// Recognises a face with no outer bound: at least two loops and a null or empty first loop. On
    /// success negatedHoles holds copies of loops 1 to n with Same and Opposite swapped, and
    /// faceLoops itself is unchanged; otherwise negatedHoles stays null. A single empty loop or an
    /// empty list does not qualify.
    /// </summary>
    private static bool IsInfiniteOuterLoop(
      List<List<BoundaryCurve>> faceLoops,
      out List<List<BoundaryCurve>> negatedHoles)
    {
      negatedHoles = (List<List<BoundaryCurve>>) null;
      if (faceLoops.Count < 2 || faceLoops[0] != null && faceLoops[0].Count != 0)
        return false;
      negatedHoles = new List<List<BoundaryCurve>>(faceLoops.Count - 1);
      for (int index = 1; index < faceLoops.Count; ++index)
      {
        List<BoundaryCurve> faceLoop = faceLoops[index];
        List<BoundaryCurve> boundaryCurveList = new List<BoundaryCurve>(faceLoop.Count);
        foreach (BoundaryCurve boundaryCurve in faceLoop)
        {
          // Each BoundaryCurve is copied before negating so the caller's loop objects keep their
          // directions; the curve and interval are shared with the original.
          BoundaryCurve boundaryCurve1 = new BoundaryCurve(boundaryCurve);
          boundaryCurve1.NegateDirection();
          boundaryCurveList.Add(boundaryCurve1);
        }
        negatedHoles.Add(boundaryCurveList);
      }
      return true;
    }

    /// <summary>
    /// Classifies the whole iso curve without point testing, then reports whether param falls in
    /// any on-face span. With allowBoundary a hit on a span end counts; without it the parameter
    /// must lie strictly inside a span, both within 1E-10.
    /// </summary>
    private static bool ClassifyPointOnIsoCurve(
      IwCurve isoCurve,
      double param,
      IwSurface surface,
      List<List<BoundaryCurve>> faceLoops,
      double tol3d,
      bool allowBoundary)
    {
      List<IGTopologyAnalysis.IntervalClass> intervalClassList = IGTopologyAnalysis.ClassifyCurve(isoCurve, surface, faceLoops, tol3d, false, allowBoundary);
      if (allowBoundary)
        return intervalClassList.Any<IGTopologyAnalysis.IntervalClass>((Func<IGTopologyAnalysis.IntervalClass, bool>) (cl => cl.Interval.ContainsValue(param, 1E-10) && cl.OnFace));
      return intervalClassList.Any<IGTopologyAnalysis.IntervalClass>((Func<IGTopologyAnalysis.IntervalClass, bool>) (cl => cl.Interval.ContainsValueNotOnBoundary(param, 1E-10) && cl.OnFace));
    }

    /// <summary>
    /// Aligns per-face interval lists over the same parameter range into one list cut at every
    /// break point of any face, each piece on face only if all faces' current pieces are. Example:
    /// face A gives [0,2] on and [2,5] off, face B gives [0,3] on and [3,5] on. The steps yield
    /// [0,2] on, [2,3] off and [3,5] off, then stop as the lists run out; JoinIntervals later fuses
    /// the last two into [2,5] off.
    /// </summary>
    private static List<IGTopologyAnalysis.IntervalClass> Synchronize(
      List<List<IGTopologyAnalysis.IntervalClass>> classifications)
    {
      List<IGTopologyAnalysis.IntervalClass> intervalClassList1 = new List<IGTopologyAnalysis.IntervalClass>(classifications.Sum<List<IGTopologyAnalysis.IntervalClass>>((Func<List<IGTopologyAnalysis.IntervalClass>, int>) (c => c.Count)));
      // Output starts at the first face's first start; the start tolerance is the largest
      // first-interval start tolerance over all faces.
      double min = classifications[0][0].Interval.Min;
      double startTolerance = classifications.Select<List<IGTopologyAnalysis.IntervalClass>, double>((Func<List<IGTopologyAnalysis.IntervalClass>, double>) (c => c[0].StartTolerance)).Max();
      // currentIndices[i] is the position reached in face i's list; stackalloc keeps this per-call
      // cursor off the heap.
      Span<int> currentIndices = stackalloc int[classifications.Count];
      while (!IGTopologyAnalysis.AtLeastOneClassIsFinished(classifications, currentIndices))
      {
        bool flag = true;
        // max begins above any interval end so the first comparison replaces it; the loop leaves
        // it at the smallest current end, and endTolerance only grows while that smallest end is
        // being lowered.
        double max = 1.7976931348623158E+307;
        double endTolerance = 1E-10;
        for (int index = 0; index < currentIndices.Length; ++index)
        {
          IGTopologyAnalysis.IntervalClass intervalClass = classifications[index][currentIndices[index]];
          flag &= intervalClass.OnFace;
          if (max > intervalClass.Interval.Max)
          {
            max = intervalClass.Interval.Max;
            if (endTolerance < intervalClass.EndTolerance)
              endTolerance = intervalClass.EndTolerance;
          }
        }
        IwExtent1d extent1d = new IwExtent1d(min, max, false);
        IGTopologyAnalysis.IntervalClass intervalClass1 = new IGTopologyAnalysis.IntervalClass(extent1d, startTolerance, endTolerance, flag);
        intervalClassList1.Add(intervalClass1);
        min = max;
        // The end of this piece becomes the start of the next. Every face whose current interval
        // ends at or before it, within that tolerance, moves to its next interval, so several
        // faces can advance in one step.
        startTolerance = endTolerance;
        for (int index = 0; index < currentIndices.Length; ++index)
        {
          if (DoubleCompare.LessOrEqual(classifications[index][currentIndices[index]].Interval.Max, min, startTolerance))
            ++currentIndices[index];
        }
      }
      return intervalClassList1;
    }

    /// <summary>
    /// Ends Synchronize as soon as any one face has no intervals left, so output never runs past
    /// the shortest list.
    /// </summary>
    private static bool AtLeastOneClassIsFinished(
      List<List<IGTopologyAnalysis.IntervalClass>> allClassifications,
      Span<int> currentIndices)
    {
      for (int index = 0; index < allClassifications.Count; ++index)
      {
        if (currentIndices[index] >= allClassifications[index].Count)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Fuses runs of neighbouring intervals with the same OnFace flag into one, keeping the first
    /// one's start tolerance and the last one's end tolerance. Example: on [0,1], on [1,2], off
    /// [2,4] becomes on [0,2], off [2,4]. An empty input gives an empty list.
    /// </summary>
    private static List<IGTopologyAnalysis.IntervalClass> JoinIntervals(
      List<IGTopologyAnalysis.IntervalClass> intervals)
    {
      List<IGTopologyAnalysis.IntervalClass> intervalClassList = new List<IGTopologyAnalysis.IntervalClass>(intervals.Count);
      int index2;
      for (int index1 = 0; index1 < intervals.Count; index1 = index2 + 1)
      {
        // A lone last interval has nothing to merge with and is copied as it is.
        if (index1 + 1 == intervals.Count)
        {
          intervalClassList.Add(intervals[index1]);
          break;
        }
        // index2 advances to the end of the current run; the outer loop then resumes right after
        // it.
        for (index2 = index1; index2 < intervals.Count - 1 && intervals[index1].OnFace == intervals[index2 + 1].OnFace; ++index2)
        {
        }
        intervalClassList.Add(new IGTopologyAnalysis.IntervalClass(new IwExtent1d(intervals[index1].Interval.Min, intervals[index2].Interval.Max, false), intervals[index1].StartTolerance, intervals[index2].EndTolerance, intervals[index1].OnFace));
      }
      return intervalClassList;
    }

    /// <summary>
    /// Lazily yields one ParamClass per distinct hit between the curve and one loop, so the work
    /// happens while ClassifyCurve enumerates it. Hits are sorted, and those whose parameters match
    /// the first of a group within its tolerance are handled together, because several boundary
    /// curves meeting at one point need sector analysis instead of a single tangent test.
    /// </summary>
    private static IEnumerable<IGTopologyAnalysis.ParamClass> IntersectWithLoop(
      IwCurve curve,
      IwSurface surface,
      List<BoundaryCurve> boundary,
      double tol3d)
    {
      List<IGTopologyAnalysis.BoundaryIntersection> intersections1 = IGTopologyAnalysis.FindIntersections(curve, boundary, tol3d);
      if (intersections1.Count != 0)
      {
        // On a closed curve a hit at one end is the same point as the other end, so a copy is
        // added at the opposite end parameter; both the first and the last span then see the
        // boundary.
        if (curve.IsClosed(curve.NaturalInterval, tol3d))
        {
          List<IGTopologyAnalysis.BoundaryIntersection> boundaryIntersectionList = new List<IGTopologyAnalysis.BoundaryIntersection>();
          foreach (IGTopologyAnalysis.BoundaryIntersection intersection in intersections1)
          {
            if (DoubleCompare.Equal(intersection.Param, curve.NaturalInterval.Min, intersection.ParamTol))
              boundaryIntersectionList.Add(new IGTopologyAnalysis.BoundaryIntersection(curve.NaturalInterval.Max, intersection));
            else if (DoubleCompare.Equal(intersection.Param, curve.NaturalInterval.Max, intersection.ParamTol))
              boundaryIntersectionList.Add(new IGTopologyAnalysis.BoundaryIntersection(curve.NaturalInterval.Min, intersection));
          }
          if (boundaryIntersectionList.Count > 0)
            intersections1.AddRange((IEnumerable<IGTopologyAnalysis.BoundaryIntersection>) boundaryIntersectionList);
        }
        intersections1.Sort((Comparison<IGTopologyAnalysis.BoundaryIntersection>) ((i1, i2) => i1.Param.CompareTo(i2.Param)));
        int i = 0;
        while (i < intersections1.Count)
        {
          double param = intersections1[i].Param;
          double paramTol = intersections1[i].ParamTol;
          List<IGTopologyAnalysis.BoundaryIntersection> intersections2 = new List<IGTopologyAnalysis.BoundaryIntersection>() { intersections1[i] };
          // The group compares against its first member's parameter, not a chain of neighbours; i
          // is left on the last member so the increment below moves past the whole group.
          for (int index = i + 1; index < intersections1.Count && DoubleCompare.Equal(intersections1[index].Param, param, paramTol); ++index)
          {
            intersections2.Add(intersections1[index]);
            i = index;
          }
          if (intersections2.Count == 1)
          {
            // A lone hit is tested with the boundary curve's own tolerance added to tol3d; a range
            // entry is classified as the start or end of an overlap.
            double tol3d1 = tol3d + intersections2[0].BoundaryCurve.Tolerance;
            if (intersections2[0].Type == IGTopologyAnalysis.BoundaryIntersection.SolutionType.SingleValue)
              yield return IGTopologyAnalysis.ClassifySingleParam(curve, intersections2[0].Param, intersections2[0].ParamTol, intersections2[0].BoundaryCurve, intersections2[0].BoundaryParam, surface, tol3d1);
            else
              yield return IGTopologyAnalysis.ClassifyParamRangeEnd(curve, intersections2[0].Param, intersections2[0].ParamTol, intersections2[0].BoundaryCurve, intersections2[0].BoundaryParam, intersections2[0].Type == IGTopologyAnalysis.BoundaryIntersection.SolutionType.RangeStart, surface, tol3d1);
          }
          else
          {
            IGTopologyAnalysis.ParamClass paramClass = IGTopologyAnalysis.ClassifyGroupOfIntersections(curve, param, paramTol, surface, intersections2, tol3d);
            if (paramClass != null)
              yield return paramClass;
          }
          int num = i;
          i = num + 1;
        }
      }
    }

    /// <summary>
    /// Intersects the curve with every curve of the loop within tol3d plus that curve's tolerance,
    /// clamps both parameters into their intervals, and records them with parameter tolerances
    /// derived from tol3d. A pooled solution list is borrowed for the calls and returned in the
    /// finally block.
    /// </summary>
    private static List<IGTopologyAnalysis.BoundaryIntersection> FindIntersections(
      IwCurve curve,
      List<BoundaryCurve> boundary,
      double tol3d)
    {
      List<IwSolution> borrowed;
      CollectionPool<IwSolution, List<IwSolution>>.Checkout checkout = ObjectPool.CheckoutList<IwSolution>(4, out borrowed, null);
      try
      {
        List<IGTopologyAnalysis.BoundaryIntersection> intersectionList = new List<IGTopologyAnalysis.BoundaryIntersection>(boundary.Count);
        for (int index = 0; index < boundary.Count; ++index)
        {
          BoundaryCurve iwCurve = boundary[index];
          curve.GlobalCurveIntersect(curve.NaturalInterval, iwCurve.Curve, iwCurve.Interval, tol3d + iwCurve.Tolerance, borrowed);
          foreach (IwSolution iwSolution in borrowed)
          {
            double clampedParam1 = curve.NaturalInterval.ClampValue(iwSolution.m_vStart[0]);
            double paramTol1 = curve.CalculateParamTolerance(clampedParam1, tol3d);
            double clampedParam2 = iwCurve.Interval.ClampValue(iwSolution.m_vStart[1]);
            double paramTol2 = iwCurve.Curve.CalculateParamTolerance(clampedParam2, tol3d);
            if (iwSolution.m_eSolutionType == IwSolutionType.SingleValue)
              intersectionList.Add(new IGTopologyAnalysis.BoundaryIntersection(clampedParam1, paramTol1, iwCurve, clampedParam2, paramTol2, IGTopologyAnalysis.BoundaryIntersection.SolutionType.SingleValue));
            else if (iwSolution.m_eSolutionType == IwSolutionType.RangeOfValues && (iwSolution.m_vStart[0] <= iwSolution.m_vEnd[0] || curve.IsPeriodic()))
            {
              double clampedParam3 = curve.NaturalInterval.ClampValue(iwSolution.m_vEnd[0]);
              double num1 = iwCurve.Interval.ClampValue(iwSolution.m_vEnd[1]);
              // When the solution pairs the ends crosswise, the boundary parameters are exchanged
              // so each curve end sits with its matching boundary end.
              if (SolutionUtils.HasSwappedEnds(iwSolution))
              {
                double num2 = num1;
                num1 = clampedParam2;
                clampedParam2 = num2;
              }
              // An overlap shorter than the curve's parameter tolerance is recorded as a single
              // touching point; otherwise it becomes a RangeStart and a RangeEnd entry, which sort
              // to the two ends of the shared stretch.
              if (DoubleCompare.Equal(clampedParam1, clampedParam3, paramTol1))
              {
                intersectionList.Add(new IGTopologyAnalysis.BoundaryIntersection(clampedParam1, paramTol1, iwCurve, clampedParam2, paramTol2, IGTopologyAnalysis.BoundaryIntersection.SolutionType.SingleValue));
              }
              else
              {
                intersectionList.Add(new IGTopologyAnalysis.BoundaryIntersection(clampedParam1, paramTol1, iwCurve, clampedParam2, paramTol2, IGTopologyAnalysis.BoundaryIntersection.SolutionType.RangeStart));
                double paramTol3 = curve.CalculateParamTolerance(clampedParam3, tol3d);
                double paramTol4 = iwCurve.Curve.CalculateParamTolerance(num1, tol3d);
                intersectionList.Add(new IGTopologyAnalysis.BoundaryIntersection(clampedParam3, paramTol3, iwCurve, num1, paramTol4, IGTopologyAnalysis.BoundaryIntersection.SolutionType.RangeEnd));
              }
            }
          }
        }
        return intersectionList;
      }
      finally
      {
        checkout.Dispose();
      }
    }

    /// <summary>
    /// Returns the arc length from param to the end of interval in the chosen direction, toward Max
    /// when sameDirection and toward Min otherwise, or 0 when param is already at or past that end.
    /// </summary>
    private static double MaxStepOff(
      IwCurve curve,
      in IwExtent1d interval,
      double param,
      bool sameDirection,
      double tol3d)
    {
      return !sameDirection ? (param > interval.Min ? curve.Length(new IwExtent1d(interval.Min, param, false), tol3d) : 0.0) : (param < interval.Max ? curve.Length(new IwExtent1d(param, interval.Max, false), tol3d) : 0.0);
    }

    /// <summary>
    /// Finds the parameter reached by walking stepLength along the curve from param in the chosen
    /// direction. If the step is longer than maxStepOff, such as the length MaxStepOff returns, the
    /// interval end itself is returned instead of walking.
    /// </summary>
    private static double FindStepOff(
      IwCurve curve,
      in IwExtent1d interval,
      double param,
      double stepLength,
      double maxStepOff,
      bool sameDirection)
    {
      double param1;
      if (Math.Abs(stepLength) > Math.Abs(maxStepOff))
      {
        param1 = sameDirection ? interval.Max : interval.Min;
      }
      else
      {
        double length = sameDirection ? stepLength : -stepLength;
        curve.FindEndParameterByLength(param, length, out param1);
        interval.ClampValue(param1);
      }
      return param1;
    }

    /// <summary>
    /// Classifies a point where the curve meets several boundary curves at once, such as a loop
    /// vertex. Boundary arms leaving the point are collected as sectors and sorted around the
    /// surface normal, and each side of the curve is then found Inside or Outside by locating its
    /// own direction among them.
    /// </summary>
    private static IGTopologyAnalysis.ParamClass ClassifyGroupOfIntersections(
      IwCurve curve,
      double param,
      double paramTol,
      IwSurface surface,
      List<IGTopologyAnalysis.BoundaryIntersection> intersections,
      double tol3d)
    {
      List<IGTopologyAnalysis.SectorCurve> sectors;
      IwVector3d normal;
      // A side is OnBoundary if some member ends an overlap, where the curve arrives along the
      // boundary, or starts one, where it leaves along it; such sides skip the sector test.
      IGTopologyAnalysis.ParamClassType paramClassType1 = !intersections.Any<IGTopologyAnalysis.BoundaryIntersection>((Func<IGTopologyAnalysis.BoundaryIntersection, bool>) (i => i.Type == IGTopologyAnalysis.BoundaryIntersection.SolutionType.RangeEnd)) ? IGTopologyAnalysis.ParamClassType.Unknown : IGTopologyAnalysis.ParamClassType.OnBoundary;
      IGTopologyAnalysis.ParamClassType paramClassType2 = !intersections.Any<IGTopologyAnalysis.BoundaryIntersection>((Func<IGTopologyAnalysis.BoundaryIntersection, bool>) (i => i.Type == IGTopologyAnalysis.BoundaryIntersection.SolutionType.RangeStart)) ? IGTopologyAnalysis.ParamClassType.Unknown : IGTopologyAnalysis.ParamClassType.OnBoundary;

      // Builds the sector along the curve in the wanted direction and checks it against each
      // Material sector and the sector after it, wrapping to the first. With the comparer seeded
      // at the material sector, the test is inside when it does not come after the next sector; it
      // is also inside when, seeded at the next sector, it compares equal to the material one.
      bool IsInside(bool positiveGo)
      {
        IGTopologyAnalysis.SectorCurve testSector = new IGTopologyAnalysis.SectorCurve(curve, param, paramTol, positiveGo ? IwOrientationType.SameOrientation : IwOrientationType.OppositeOrientation, IGTopologyAnalysis.SectorCurve.SectorType.Void);
        for (int index = 0; index < sectors.Count; ++index)
        {
          IGTopologyAnalysis.SectorCurve sector = sectors[index];
          if (sector.Type == IGTopologyAnalysis.SectorCurve.SectorType.Material)
          {
            IGTopologyAnalysis.SectorCurve nextSector = sectors[(index + 1) % sectors.Count];
            IGTopologyAnalysis.SectorComparer comparer1 = new IGTopologyAnalysis.SectorComparer(sector, normal, tol3d);
            if (comparer1.Compare(testSector, nextSector) <= 0)
              return true;
            IGTopologyAnalysis.SectorComparer comparer2 = new IGTopologyAnalysis.SectorComparer(nextSector, normal, tol3d);
            if (comparer2.Compare(testSector, sector) == 0)
              return true;
          }
        }
        return false;
      }

      // At a surface singularity one normal cannot order the arms, so each intersection is
      // classified on its own and the results are folded, with Combine's rules, into a class that
      // starts with Unknown sides.
      IGTopologyAnalysis.ParamClass ClassifySingulity()
      {
        List<IGTopologyAnalysis.ParamClass> classes = new List<IGTopologyAnalysis.ParamClass>(intersections.Count);
        foreach (IGTopologyAnalysis.BoundaryIntersection intersection in intersections)
        {
          if (intersection.Type == IGTopologyAnalysis.BoundaryIntersection.SolutionType.SingleValue)
            classes.Add(IGTopologyAnalysis.ClassifySingleParam(curve, intersection.Param, intersection.ParamTol, intersection.BoundaryCurve, intersection.BoundaryParam, surface, tol3d));
          else
            classes.Add(IGTopologyAnalysis.ClassifyParamRangeEnd(curve, intersection.Param, intersection.ParamTol, intersection.BoundaryCurve, intersection.BoundaryParam, intersection.Type == IGTopologyAnalysis.BoundaryIntersection.SolutionType.RangeStart, surface, tol3d));
        }
        IGTopologyAnalysis.ParamClass result = new IGTopologyAnalysis.ParamClass(param, 1E-10, IGTopologyAnalysis.ParamClassType.Unknown, IGTopologyAnalysis.ParamClassType.Unknown);
        classes.ForEach(cl => result.Combine(cl));
        return result;
      }

      // The normal is taken at the first member's boundary point. sectors and normal are only
      // assigned below, after the singular and missing-normal exits, so IsInside never runs
      // without them.
      bool isSingularity;
      IwVector3d? surfaceNormal1 = IGTopologyAnalysis.GetSurfaceNormal(surface, intersections[0].BoundaryCurve, intersections[0].BoundaryParam, tol3d, out isSingularity);
      if (!surfaceNormal1.HasValue)
        return new IGTopologyAnalysis.ParamClass(param, 1E-10, IGTopologyAnalysis.ParamClassType.Unknown, IGTopologyAnalysis.ParamClassType.Unknown);
      if (isSingularity)
        return ClassifySingulity();
      normal = surfaceNormal1.Value;
      sectors = new List<IGTopologyAnalysis.SectorCurve>();
      // Each boundary curve gives up to two arms, one running backward from the point and one
      // forward. At an end of an open curve the arm beyond that end is skipped; on a closed curve
      // the backward arm at Min starts from Max and the forward arm at Max starts from Min.
      foreach (IGTopologyAnalysis.BoundaryIntersection intersection in intersections)
      {
        double paramTolerance1 = intersection.BoundaryCurve.Curve.CalculateParamTolerance(intersection.BoundaryParam, intersection.BoundaryCurve.Tolerance);
        bool isClosed = intersection.BoundaryCurve.Curve.IsClosed(intersection.BoundaryCurve.Interval, intersection.BoundaryCurve.Tolerance);
        bool atMin = DoubleCompare.Equal(intersection.BoundaryParam, intersection.BoundaryCurve.Interval.Min, paramTolerance1);
        if (!atMin | isClosed)
        {
          // Arm types follow the loop direction: a curve traversed Same has Void behind and
          // Material ahead, Opposite is the reverse, and Unknown or Both makes both arms Material.
          IGTopologyAnalysis.SectorCurve sectorCurve1 = new IGTopologyAnalysis.SectorCurve(intersection.BoundaryCurve.Curve, atMin & isClosed ? intersection.BoundaryCurve.Interval.Max : intersection.BoundaryParam, paramTolerance1, IwOrientationType.OppositeOrientation, intersection.BoundaryCurve.Direction == IGTopologyAnalysis.DirectionAlongCurve.Same ? IGTopologyAnalysis.SectorCurve.SectorType.Void : IGTopologyAnalysis.SectorCurve.SectorType.Material);
          ArrayListUtils.AddUnique<IGTopologyAnalysis.SectorCurve>(sectors, sectorCurve1);
        }
        bool atMax = DoubleCompare.Equal(intersection.BoundaryParam, intersection.BoundaryCurve.Interval.Max, paramTolerance1);
        if (!atMax | isClosed)
        {
          IGTopologyAnalysis.SectorCurve sectorCurve2 = new IGTopologyAnalysis.SectorCurve(intersection.BoundaryCurve.Curve, atMax & isClosed ? intersection.BoundaryCurve.Interval.Min : intersection.BoundaryParam, paramTolerance1, IwOrientationType.SameOrientation, intersection.BoundaryCurve.Direction == IGTopologyAnalysis.DirectionAlongCurve.Opposite ? IGTopologyAnalysis.SectorCurve.SectorType.Void : IGTopologyAnalysis.SectorCurve.SectorType.Material);
          ArrayListUtils.AddUnique<IGTopologyAnalysis.SectorCurve>(sectors, sectorCurve2);
        }
      }
      // The first sector is the reference; the rest are sorted with the comparer seeded at it.
      // With two or fewer sectors nothing needs ordering.
      if (sectors.Count > 2)
        sectors.Sort(1, sectors.Count - 1, (IComparer<IGTopologyAnalysis.SectorCurve>) new IGTopologyAnalysis.SectorComparer(sectors[0], normal, tol3d));
      // A side is only tested when still Unknown and the point is not the curve's own end on that
      // side, since nothing of the curve lies before its start or after its end.
      if (paramClassType1 == IGTopologyAnalysis.ParamClassType.Unknown && !DoubleCompare.Equal(param, curve.NaturalInterval.Min, paramTol))
        paramClassType1 = !IsInside(false) ? IGTopologyAnalysis.ParamClassType.Outside : IGTopologyAnalysis.ParamClassType.Inside;
      if (paramClassType2 == IGTopologyAnalysis.ParamClassType.Unknown && !DoubleCompare.Equal(param, curve.NaturalInterval.Max, paramTol))
        paramClassType2 = !IsInside(true) ? IGTopologyAnalysis.ParamClassType.Outside : IGTopologyAnalysis.ParamClassType.Inside;
      // The whole group takes the first member's parameter tolerance.
      return new IGTopologyAnalysis.ParamClass(param, intersections[0].ParamTol, paramClassType1, paramClassType2);
    }

    /// <summary>
    /// Classifies a single transversal or tangent hit. Parameters are cleaned of noise first; a
    /// boundary used in both directions has material on both sides, so crossing it stays Inside.
    /// Otherwise the curve tangent is compared with the boundary tangent taken in loop direction,
    /// turning about the surface normal.
    /// </summary>
    private static IGTopologyAnalysis.ParamClass ClassifySingleParam(
      IwCurve curve,
      double param,
      double paramTol,
      IGTopologyAnalysis.BoundaryCurve boundaryCurve,
      double boundaryParam,
      IwSurface surface,
      double tol3d)
    {
      param = IwMath.CleanUpNoise(param);
      boundaryParam = IwMath.CleanUpNoise(boundaryParam);
      if (boundaryCurve.Direction == IGTopologyAnalysis.DirectionAlongCurve.Both)
        return new IGTopologyAnalysis.ParamClass(param, paramTol, IGTopologyAnalysis.ParamClassType.Inside, IGTopologyAnalysis.ParamClassType.Inside);
      IwVector3d point;
      IwVector3d tangent1;
      curve.Evaluate1st(param, true, out point, out tangent1);
      IwVector3d boundaryPoint;
      IwVector3d tangent2;
      boundaryCurve.Curve.Evaluate1st(boundaryParam, true, out boundaryPoint, out tangent2);
      if (boundaryCurve.Direction == IGTopologyAnalysis.DirectionAlongCurve.Opposite)
        tangent2 = -tangent2;
      bool isSingularity;
      IwVector3d? surfaceNormal = IGTopologyAnalysis.GetSurfaceNormal(surface, boundaryCurve, boundaryParam, tol3d, out isSingularity);
      if (!surfaceNormal.HasValue)
        return new IGTopologyAnalysis.ParamClass(param, paramTol, IGTopologyAnalysis.ParamClassType.Unknown, IGTopologyAnalysis.ParamClassType.Unknown);
      IwVector3d axis = surfaceNormal.Value;
      // Angles within 0.01 degrees of 0 or 180 mean tangency and fall through to step-off tests.
      // Otherwise a positive angle gives Outside before and Inside after, a negative one the
      // reverse. Example: a curve at +90 degrees from the boundary tangent enters the face there;
      // at -90 it leaves.
      double signedAngleDegreesTo = VectorAngleUtils.GetSignedAngleDegreesTo(tangent2, tangent1, axis);
      if (!DoubleCompare.Equal(signedAngleDegreesTo, 0.0, 0.01) && !DoubleCompare.Equal(Math.Abs(signedAngleDegreesTo), 180.0, 0.01))
        return DoubleCompare.Positive(signedAngleDegreesTo, 1E-10) ? new IGTopologyAnalysis.ParamClass(param, paramTol, IGTopologyAnalysis.ParamClassType.Outside, IGTopologyAnalysis.ParamClassType.Inside) : new IGTopologyAnalysis.ParamClass(param, paramTol, IGTopologyAnalysis.ParamClassType.Inside, IGTopologyAnalysis.ParamClassType.Outside);
      // When tangent, each side is judged by stepping off along the curve, except at a curve end
      // where that side is OnBoundary. If the point is both start and end the curve closes through
      // it, so the left side steps backward from Max and the right forward from Min.
      bool flag1 = VectorCompare.Equal(point, curve.StartPoint, tol3d);
      bool flag2 = VectorCompare.Equal(point, curve.EndPoint, tol3d);
      IGTopologyAnalysis.ParamClassType paramClassType1;
      IGTopologyAnalysis.ParamClassType paramClassType2;
      if (flag1 & flag2)
      {
        paramClassType1 = IGTopologyAnalysis.ClassifyParamStepOff(curve, curve.NaturalInterval.Max, false, boundaryCurve, boundaryParam, axis, tol3d);
        paramClassType2 = IGTopologyAnalysis.ClassifyParamStepOff(curve, curve.NaturalInterval.Min, true, boundaryCurve, boundaryParam, axis, tol3d);
      }
      else
      {
        paramClassType1 = !flag1 ? IGTopologyAnalysis.ClassifyParamStepOff(curve, param, false, boundaryCurve, boundaryParam, axis, tol3d) : IGTopologyAnalysis.ParamClassType.OnBoundary;
        paramClassType2 = !flag2 ? IGTopologyAnalysis.ClassifyParamStepOff(curve, param, true, boundaryCurve, boundaryParam, axis, tol3d) : IGTopologyAnalysis.ParamClassType.OnBoundary;
      }
      return new IGTopologyAnalysis.ParamClass(param, paramTol, paramClassType1, paramClassType2);
    }

    /// <summary>
    /// Classifies one end of an overlap with the boundary. For a start the side after the hit lies
    /// along the boundary and is OnBoundary while the side before is found; for an end the roles
    /// swap. With a Both boundary the free side is Inside; without a normal the left side is
    /// Unknown and the right OnBoundary, whatever isStart is.
    /// </summary>
    private static IGTopologyAnalysis.ParamClass ClassifyParamRangeEnd(
      IwCurve curve,
      double param,
      double paramTol,
      IGTopologyAnalysis.BoundaryCurve boundaryCurve,
      double boundaryParam,
      bool isStart,
      IwSurface surface,
      double tol3d)
    {
      param = IwMath.CleanUpNoise(param);
      if (boundaryCurve.Direction == IGTopologyAnalysis.DirectionAlongCurve.Both)
        return new IGTopologyAnalysis.ParamClass(param, paramTol, isStart ? IGTopologyAnalysis.ParamClassType.Inside : IGTopologyAnalysis.ParamClassType.OnBoundary, isStart ? IGTopologyAnalysis.ParamClassType.OnBoundary : IGTopologyAnalysis.ParamClassType.Inside);
      bool isSingularity;
      IwVector3d? surfaceNormal1 = IGTopologyAnalysis.GetSurfaceNormal(surface, boundaryCurve, boundaryParam, tol3d, out isSingularity);
      if (!surfaceNormal1.HasValue)
        return new IGTopologyAnalysis.ParamClass(param, paramTol, IGTopologyAnalysis.ParamClassType.Unknown, IGTopologyAnalysis.ParamClassType.OnBoundary);
      IwVector3d surfaceNormal2 = surfaceNormal1.Value;
      IwVector3d point = curve.EvaluatePoint(param);
      bool flag1 = VectorCompare.Equal(point, curve.StartPoint, tol3d);
      bool flag2 = VectorCompare.Equal(point, curve.EndPoint, tol3d);
      IGTopologyAnalysis.ParamClassType paramClassType1 = IGTopologyAnalysis.ParamClassType.OnBoundary;
      IGTopologyAnalysis.ParamClassType paramClassType2 = IGTopologyAnalysis.ParamClassType.OnBoundary;
      IGTopologyAnalysis.ParamClassType paramClassType3 = IGTopologyAnalysis.ParamClassType.OnBoundary;
      // As in ClassifySingleParam, a closed curve through the point steps off from the opposite
      // end of its interval; an open curve whose free side lies beyond its end reports OnBoundary.
      if (flag1 & flag2)
      {
        paramClassType3 = IGTopologyAnalysis.ClassifyParamStepOff(curve, isStart ? curve.NaturalInterval.Max : curve.NaturalInterval.Min, !isStart, boundaryCurve, boundaryParam, surfaceNormal2, tol3d);
      }
      else
      {
        paramClassType3 = !(isStart ? flag1 : flag2) ? IGTopologyAnalysis.ClassifyParamStepOff(curve, param, !isStart, boundaryCurve, boundaryParam, surfaceNormal2, tol3d) : IGTopologyAnalysis.ParamClassType.OnBoundary;
      }
      if (isStart)
        paramClassType1 = paramClassType3;
      else
        paramClassType2 = paramClassType3;
      return new IGTopologyAnalysis.ParamClass(param, paramTol, paramClassType1, paramClassType2);
    }

    /// <summary>
    /// Returns the surface normal at the boundary point for boundaryParam, or null when that point
    /// does not project onto the surface within tol3d. isSingularity reports that the projected uv
    /// is a surface singularity.
    /// </summary>
    private static IwVector3d? GetSurfaceNormal(
      IwSurface surface,
      IGTopologyAnalysis.BoundaryCurve boundaryCurve,
      double boundaryParam,
      double tol3d,
      out bool isSingularity)
    {
      isSingularity = false;
      IwVector3d point;
      IwVector3d tangent;
      boundaryCurve.Curve.Evaluate1st(boundaryParam, true, out point, out tangent);
      IwVector2d? nullable1 = surface.DropPoint(point, new double?(tol3d));
      if (!nullable1.HasValue)
        return new IwVector3d?();
      IwVector2d iwVector2d = nullable1.Value;
      IwSrfParamType clippingEdge;
      if (surface.IsSingularity(iwVector2d, tol3d, out clippingEdge))
      {
        isSingularity = true;
        // On a cone the singular uv is replaced by one taken a little along the boundary curve:
        // ten steps of tol3d divided by the tangent length, forward from the interval start and
        // backward otherwise. Example: tol3d 1E-6 and tangent length 2 move the parameter by 5E-6.
        // Other singular surfaces keep the singular uv.
        if (surface is IwCone)
        {
          double num = tol3d / tangent.Length();
          double param = IwMath.AreSame(boundaryParam, boundaryCurve.Interval.Min) ? boundaryParam + 10.0 * num : boundaryParam - 10.0 * num;
          IwVector3d point1 = boundaryCurve.Curve.EvaluatePoint(param);
          IwVector2d? nullable2 = surface.DropPoint(point1, new double?(tol3d));
          if (!nullable2.HasValue)
            return new IwVector3d?();
          iwVector2d = nullable2.Value;
        }
      }
      return new IwVector3d?(surface.EvaluateNormal(in iwVector2d, true, true));
    }

    /// <summary>
    /// How the owning loop runs along a boundary curve; Both means the curve is used once in each
    /// direction, so the face lies on both sides of it.
    /// </summary>
    public enum DirectionAlongCurve
    {
      Unknown,
      Same,
      Opposite,
      Both,
    }

    /// <summary>
    /// Classes for one side of a parameter. The declared order matters because Combine compares
    /// these values: Unknown &lt; OnBoundary &lt; Inside &lt; Outside.
    /// </summary>
    public enum ParamClassType
    {
      Unknown,
      OnBoundary,
      Inside,
      Outside,
    }

    /// <summary>
    /// One trim curve of a loop: the curve, the part of it in use, an edge tolerance added to tol3d
    /// in intersection tests, and the loop direction collected through AddDirection.
    /// </summary>
    public class BoundaryCurve
    {
      public IwCurve Curve { get; private set; }

      public IwExtent1d Interval { get; private set; }

      public double Tolerance { get; private set; }

      public IGTopologyAnalysis.DirectionAlongCurve Direction { get; private set; }

      public BoundaryCurve(IwCurve curve, IwExtent1d interval, double tolerance)
      {
        this.Curve = curve;
        this.Interval = interval;
        this.Direction = IGTopologyAnalysis.DirectionAlongCurve.Unknown;
        this.Tolerance = tolerance;
      }

      /// <summary>
      /// Copy constructor that shares the curve object; it is used before NegateDirection so the
      /// original keeps its direction.
      /// </summary>
      public BoundaryCurve(IGTopologyAnalysis.BoundaryCurve other)
      {
        this.Curve = other.Curve;
        this.Interval = other.Interval;
        this.Direction = other.Direction;
        this.Tolerance = other.Tolerance;
      }

      /// <summary>
      /// Accumulates orientations: the first sets Same or Opposite, a repeat of the same one
      /// changes nothing, and the other one turns the result into Both. Both stays Both, and other
      /// orientation values are ignored.
      /// </summary>
      public void AddDirection(IwOrientationType orientation)
      {
        switch (orientation)
        {
          case IwOrientationType.SameOrientation:
            if (this.Direction == IGTopologyAnalysis.DirectionAlongCurve.Unknown)
            {
              this.Direction = IGTopologyAnalysis.DirectionAlongCurve.Same;
              break;
            }
            if (this.Direction != IGTopologyAnalysis.DirectionAlongCurve.Opposite)
              break;
            this.Direction = IGTopologyAnalysis.DirectionAlongCurve.Both;
            break;
          case IwOrientationType.OppositeOrientation:
            if (this.Direction == IGTopologyAnalysis.DirectionAlongCurve.Unknown)
            {
              this.Direction = IGTopologyAnalysis.DirectionAlongCurve.Opposite;
              break;
            }
            if (this.Direction != IGTopologyAnalysis.DirectionAlongCurve.Same)
              break;
            this.Direction = IGTopologyAnalysis.DirectionAlongCurve.Both;
            break;
        }
      }

      /// <summary>
      /// Swaps Same and Opposite; Unknown and Both are left as they are.
      /// </summary>
      public void NegateDirection()
      {
        if (this.Direction == IGTopologyAnalysis.DirectionAlongCurve.Same)
        {
          this.Direction = IGTopologyAnalysis.DirectionAlongCurve.Opposite;
        }
        else
        {
          if (this.Direction != IGTopologyAnalysis.DirectionAlongCurve.Opposite)
            return;
          this.Direction = IGTopologyAnalysis.DirectionAlongCurve.Same;
        }
      }
    }

    /// <summary>
    /// A span of the classified curve with its end tolerances and whether it lies on the face.
    /// </summary>
    public class IntervalClass
    {
      public IwExtent1d Interval { get; set; }

      public double StartTolerance;
      public double EndTolerance;

      public bool OnFace { get; set; }

      public IntervalClass(IwExtent1d interval, double startTol, double endTol, bool onFace)
      {
        this.Interval = interval;
        this.StartTolerance = startTol;
        this.EndTolerance = endTol;
        this.OnFace = onFace;
      }

      /// <summary>
      /// Cuts the interval at param when it lies strictly inside within 1E-10: this object keeps
      /// [Min, param] with paramTol as its new end tolerance, and a new [param, Max] with the same
      /// OnFace flag is returned. Otherwise returns null and changes nothing.
      /// </summary>
      public IGTopologyAnalysis.IntervalClass Split(double param, double paramTol)
      {
        if (!this.Interval.ContainsValueNotOnBoundary(param, 1E-10))
          return (IGTopologyAnalysis.IntervalClass) null;
        IGTopologyAnalysis.IntervalClass intervalClass = new IGTopologyAnalysis.IntervalClass(new IwExtent1d(param, this.Interval.Max, false), paramTol, this.EndTolerance, this.OnFace);
        this.Interval = new IwExtent1d(this.Interval.Min, param, false);
        this.EndTolerance = paramTol;
        return intervalClass;
      }
    }

    /// <summary>
    /// A hit between the classified curve and one boundary curve: parameters and tolerances on both
    /// curves, plus whether it is an isolated point or one end of an overlap.
    /// </summary>
    private struct BoundaryIntersection
    {
      public readonly double Param;
      public readonly double ParamTol;
      public readonly IGTopologyAnalysis.BoundaryCurve BoundaryCurve;
      public readonly double BoundaryParam;
      public readonly double BoundaryParamTol;
      public readonly IGTopologyAnalysis.BoundaryIntersection.SolutionType Type;

      public BoundaryIntersection(
        double param,
        double paramTol,
        IGTopologyAnalysis.BoundaryCurve boundaryCurve,
        double boundaryParam,
        double boundaryParamTol,
        IGTopologyAnalysis.BoundaryIntersection.SolutionType type)
      {
        this.Param = param;
        this.ParamTol = paramTol;
        this.BoundaryCurve = boundaryCurve;
        this.BoundaryParam = boundaryParam;
        this.BoundaryParamTol = boundaryParamTol;
        this.Type = type;
      }

      /// <summary>
      /// Copies another hit but moves it to a new parameter on the classified curve;
      /// IntersectWithLoop uses it to mirror hits from one end of a closed curve to the other.
      /// </summary>
      public BoundaryIntersection(
        double param,
        in IGTopologyAnalysis.BoundaryIntersection other)
      {
        this.Param = param;
        this.ParamTol = other.ParamTol;
        this.BoundaryCurve = other.BoundaryCurve;
        this.BoundaryParam = other.BoundaryParam;
        this.BoundaryParamTol = other.BoundaryParamTol;
        this.Type = other.Type;
      }

      public enum SolutionType
      {
        SingleValue,
        RangeStart,
        RangeEnd,
      }
    }

    /// <summary>
    /// A break point on the classified curve with what lies just before it (Left) and just after it
    /// (Right). IsOuterLoop stays null for curve ends and is set for loop hits.
    /// </summary>
    public class ParamClass
    {
      public double Param { get; private set; }

      public double ParamTol { get; private set; }

      public IGTopologyAnalysis.ParamClassType Left { get; private set; }

      public IGTopologyAnalysis.ParamClassType Right { get; private set; }

      public bool? IsOuterLoop { get; set; }

      public ParamClass(
        double param,
        double paramTol,
        IGTopologyAnalysis.ParamClassType left,
        IGTopologyAnalysis.ParamClassType right)
      {
        this.Param = param;
        this.ParamTol = paramTol;
        this.Left = left;
        this.Right = right;
      }

      /// <summary>
      /// Merges other into this when their parameters agree within the larger tolerance and returns
      /// true; otherwise returns false with no change. For outer-loop or unflagged points the
      /// larger type wins on each side, so Outside overrides Inside, which overrides OnBoundary;
      /// for hole points the smallest known type wins and Unknown never overrides. IsOuterLoop
      /// becomes false once either side is false.
      /// </summary>
      public bool Combine(IGTopologyAnalysis.ParamClass other)
      {
        double max = Math.Max(this.ParamTol, other.ParamTol);
        if (!DoubleCompare.Equal(this.Param, other.Param, max))
          return false;
        if (other.Left != IGTopologyAnalysis.ParamClassType.Unknown || other.Right != IGTopologyAnalysis.ParamClassType.Unknown)
          this.Param = other.Param;
        this.ParamTol = max;
        if (!this.IsOuterLoop.HasValue)
          this.IsOuterLoop = other.IsOuterLoop;
        else if (other.IsOuterLoop.HasValue)
          this.IsOuterLoop = new bool?(this.IsOuterLoop.Value && other.IsOuterLoop.Value);
        // GetValueOrDefault(true) sends curve-end points, which carry no loop flag, through the
        // outer-loop rule.
        if (this.IsOuterLoop.GetValueOrDefault(true))
        {
          if (this.Left < other.Left)
            this.Left = other.Left;
          if (this.Right < other.Right)
            this.Right = other.Right;
        }
        else
        {
          if ((this.Left == IGTopologyAnalysis.ParamClassType.Unknown || this.Left > other.Left) && other.Left != IGTopologyAnalysis.ParamClassType.Unknown)
            this.Left = other.Left;
          if ((this.Right == IGTopologyAnalysis.ParamClassType.Unknown || this.Right > other.Right) && other.Right != IGTopologyAnalysis.ParamClassType.Unknown)
            this.Right = other.Right;
        }
        return true;
      }

      /// <summary>
      /// Renders as Left =&gt; Param =&gt; Right, for example Outside =&gt; 0.5 =&gt; Inside.
      /// </summary>
      public override string ToString()
      {
        return $"{(object) this.Left} => {(object) this.Param} => {(object) this.Right}";
      }
    }

    /// <summary>
    /// One arm leaving a junction point: a curve, the parameter at the point, the direction of
    /// travel from it, and whether face material or void lies along it.
    /// </summary>
    private struct SectorCurve : IEquatable<IGTopologyAnalysis.SectorCurve>
    {
      public IwCurve Curve;
      public double Param;
      public double ParamTol;
      public IwOrientationType Direction;
      public IGTopologyAnalysis.SectorCurve.SectorType Type;

      public SectorCurve(
        IwCurve curve,
        double param,
        double paramTol,
        IwOrientationType direction,
        IGTopologyAnalysis.SectorCurve.SectorType type)
      {
        this.Curve = curve;
        this.Param = param;
        this.ParamTol = paramTol;
        this.Direction = direction;
        this.Type = type;
      }

      /// <summary>
      /// Arms are equal when they share the same curve object, direction and type, with parameters
      /// within this arm's tolerance.
      /// </summary>
      public bool Equals(IGTopologyAnalysis.SectorCurve other)
      {
        if ((object) this.Curve != (object) other.Curve || this.Direction != other.Direction || (this.Type != other.Type || !DoubleCompare.Equal(this.Param, other.Param, this.ParamTol)))
          return false;
        return true;
      }

      /// <summary>
      /// Returns the point nbParamTolerances parameter tolerances along the arm's direction,
      /// clamped to the curve's natural interval. Example: Param 1, ParamTol 0.001, SameOrientation
      /// and 10 steps evaluate the curve at 1.01.
      /// </summary>
      public IwVector3d GetPoint(int nbParamTolerances)
      {
        double param = this.Param;
        param = this.Direction == IwOrientationType.SameOrientation ? param + (double) nbParamTolerances * this.ParamTol : param - (double) nbParamTolerances * this.ParamTol;
        double clampedParam = this.Curve.NaturalInterval.ClampValue(param);
        return this.Curve.EvaluatePoint(clampedParam);
      }

      public enum SectorType
      {
        Material,
        Void,
      }
    }

    private partial class SectorComparer : IComparer<IGTopologyAnalysis.SectorCurve>
    {
      /// <summary>
      /// Comparison state: the seed sector the ordering starts from, the surface normal it turns
      /// about, and the 3D tolerance.
      /// </summary>
      private IwVector3d _normal;
      private IGTopologyAnalysis.SectorCurve _seed;
      private double _tol3d;

      public SectorComparer(IGTopologyAnalysis.SectorCurve seed, IwVector3d normal, double tol3d)
      {
        this._seed = seed;
        this._normal = normal;
        this._tol3d = tol3d;
      }
    }
  }
}
