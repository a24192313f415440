/*
 * Edits a NURBS surface's knot vectors, degrees and control net, one parametric direction at a
 * time. Most of the knot and degree edits work row by row. Each control-point row along the chosen
 * direction is turned into a curve with MakeCurve, the curve is edited, and its homogeneous points
 * are gathered back. U rows are transposed so the net stays indexed [u][v], then written with
 * SetUsingHControlPoints together with the knot vector of the last edited curve. The bulk removers
 * instead work on the whole homogeneous net and compact the knot vector in place, while clamping
 * and splitting copy slices of the control point and weight arrays directly.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia;
using OblaVio;
using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Surface
{
  public partial class IwNurbsSurface : IwObject
  {
    #region KnotRemoval

    /// <summary>
    /// Removes one copy of knot in dir only if every row curve can lose it within tol; returns 1 on
    /// success and 0 otherwise. For U there is one curve per V index (NumVCtrlPts of them), each
    /// running along U. The first curve whose RemoveOneKnot does not return 1 ends the call with 0
    /// before KnotVectorU or the control net is replaced.
    /// </summary>
    internal int KnotRemoval(IwSrfParamType dir, double knot, double tol)
    {
      if (dir == IwSrfParamType.UDirection)
      {
        int numVCtrlPts = NumVCtrlPts;
        IwVector4d[][] controlPoints = new IwVector4d[numVCtrlPts][];
        IwNurbsCurve curve = null;
        for (int index = 0; index < numVCtrlPts; ++index)
        {
          curve = MakeCurve(dir, index);
          if (curve.RemoveOneKnot(knot, 1, tol) != 1)
            return 0;
          // The pooled list only stages the curve's homogeneous points; ToArray gives the row its
          // own array that outlives the using block.
          using (ObjectPool.CheckoutList<IwVector4d>(curve.NumberControlPoints, out List<IwVector4d> hControlPoints, (IList<IwVector4d>) null))
          {
            curve.MakeCopyOfHControlPoints(hControlPoints);
            controlPoints[index] = hControlPoints.ToArray();
          }
        }
        // Every row started from the same U knots and lost the same knot, so the last curve's knot
        // vector is used for the whole direction; Clear and AddRange refill the existing list
        // object.
        KnotVectorU.Clear();
        KnotVectorU.AddRange((IEnumerable<double>) curve.KnotVector);
        // Rows were collected per V index, so Transpose turns them into the [u][v] layout the
        // surface stores.
        SetUsingHControlPoints(IwNurbsMath.Transpose(controlPoints), true);
        return 1;
      }
      // V direction: one curve per U index, whose points already form the [u][v] layout, so no
      // Transpose is applied before writing.
      int numUctrlPts = NumUCtrlPts;
      IwVector4d[][] vControlPoints = new IwVector4d[numUctrlPts][];
      IwNurbsCurve vCurve = null;
      for (int index = 0; index < numUctrlPts; ++index)
      {
        vCurve = MakeCurve(dir, index);
        if (vCurve.RemoveOneKnot(knot, 1, tol) != 1)
          return 0;
        using (ObjectPool.CheckoutList<IwVector4d>(vCurve.NumberControlPoints, out List<IwVector4d> hControlPoints, (IList<IwVector4d>) null))
        {
          vCurve.MakeCopyOfHControlPoints(hControlPoints);
          vControlPoints[index] = hControlPoints.ToArray();
        }
      }
      KnotVectorV.Clear();
      KnotVectorV.AddRange((IEnumerable<double>)vCurve.KnotVector);
      SetUsingHControlPoints(vControlPoints, true);
      return 1;
    }

    /// <summary>
    /// Removes one copy of knot in dir without a tolerance check; RemoveKnot's result is not
    /// inspected, so every row is rebuilt and written back whatever it returned. Otherwise it
    /// follows the tolerance variant: U rows are gathered per V index and transposed, V rows are
    /// used as they are, and the knot vector comes from the last row curve.
    /// </summary>
    internal void KnotRemoval(IwSrfParamType dir, double knot)
    {
      if (dir == IwSrfParamType.UDirection)
      {
        int numVCtrlPts = NumVCtrlPts;
        IwVector4d[][] controlPoints = new IwVector4d[numVCtrlPts][];
        IwNurbsCurve curve = new IwNurbsCurve();
        for (int index = 0; index < numVCtrlPts; ++index)
        {
          curve = MakeCurve(dir, index);
          curve.RemoveKnot(knot, 1);
          using (ObjectPool.CheckoutList<IwVector4d>(curve.NumberControlPoints, out List<IwVector4d> hControlPoints, (IList<IwVector4d>) null))
          {
            curve.MakeCopyOfHControlPoints(hControlPoints);
            controlPoints[index] = hControlPoints.ToArray();
          }
        }
        KnotVectorU.Clear();
        KnotVectorU.AddRange((IEnumerable<double>) curve.KnotVector);
        SetUsingHControlPoints(IwNurbsMath.Transpose(controlPoints), true);
      }
      else
      {
        int numUctrlPts = NumUCtrlPts;
        IwVector4d[][] controlPoints = new IwVector4d[numUctrlPts][];
        IwNurbsCurve curve = new IwNurbsCurve();
        for (int index = 0; index < numUctrlPts; ++index)
        {
          curve = MakeCurve(dir, index);
          curve.RemoveKnot(knot, 1);
          using (ObjectPool.CheckoutList<IwVector4d>(curve.NumberControlPoints, out List<IwVector4d> hControlPoints, (IList<IwVector4d>) null))
          {
            curve.MakeCopyOfHControlPoints(hControlPoints);
            controlPoints[index] = hControlPoints.ToArray();
          }
        }
        KnotVectorV.Clear();
        KnotVectorV.AddRange((IEnumerable<double>) curve.KnotVector);
        SetUsingHControlPoints(controlPoints, true);
      }
    }
    #endregion

    #region KnotRemoval (All)

    /// <summary>
    /// Tries to remove every interior U knot, each as many times as its multiplicity allows while
    /// every point of every V row stays within tol in 4D homogeneous distance, and returns the
    /// count removed. It walks the distinct interior knots left to right, with cursors into the
    /// net: lastKept (end of rows already final), nextRead (next untouched original row) and the
    /// first..last window being rebuilt. Knots are compacted in place in the list KnotVectorU
    /// returns, then copied into a new list of the shortened length.
    /// </summary>
    internal int RemoveAllUKnots(double tol)
    {
      int degreeU = DegreeU;
      double[] alphas = new double[2 * degreeU + 1];
      int lastU = NumUCtrlPts - 1;
      int lastV = NumVCtrlPts - 1;
      IwVector4d[][] temp = new IwVector4d[lastV + 1][];
      // result is the same jagged array as points, so rows rewritten by an accepted removal are
      // what the next attempt reads.
      IwVector4d[][] points = MakeCopyOfHControlPoints();
      IwVector4d[][] result = points;
      for (int index = 0; index < lastV + 1; ++index)
        temp[index] = new IwVector4d[2 * degreeU + 1];
      int order = degreeU + 1;
      List<double> knotVectorU = KnotVectorU;
      // Index of the last interior knot: with degree 3 and knots [0,0,0,0,1,2,3,4,4,4,4], order is
      // 4, so lastIndex is 10-4 = 6 (knot 3) and the walk starts at index 4 (knot 1). With no
      // interior knots, e.g. 8 knots of degree 3, lastIndex 3 < 4 and nothing is changed.
      int lastIndex = NumUKnots - 1 - order;
      if (lastIndex < order)
        return 0;
      double lastKnot = knotVectorU[lastIndex];
      int removed = 0;
      double knot = knotVectorU[order];
      int knotIndex = order;
      // Advance to the end of the first knot's run; since the run starts at index order =
      // degree+1, mult is its multiplicity. In the example knotIndex stays 4 and mult is 1.
      while (knot == knotVectorU[knotIndex + 1])
        ++knotIndex;
      int mult = knotIndex - degreeU;
      // outIndex marks the middle of the rows a removal affects; first and last bound the rows
      // rebuilt. With knotIndex 4, mult 1, degree 3: outIndex (8-1-3)/2 = 2, last 3, first 1,
      // which equals knotIndex-degree for this first run.
      int outIndex = (2 * knotIndex - mult - degreeU) / 2;
      int last = knotIndex - mult;
      int first = mult;
      // lastKept is the last row already in its final slot in result; nextRead is the next
      // original row not yet moved down.
      int lastKept = knotIndex;
      int nextRead = lastKept + 1;
      while (true)
      {
        int count = 0;
        // Up to mult removals of the current knot; count ends at the number that succeeded,
        // stopping at the first that would move some point more than tol.
        for (; count < mult; ++count)
        {
          int removable = 1;
          // off is the index of the right-hand fixed point in temp; for first 1 and last 3 it is
          // 4, so slots 0..4 are used.
          int off = last - first + 2;
          int i = first;
          int j = last;
          // Blending factors are filled from both ends of the window toward the middle. Knot
          // lookups right of the current run add removed, because that part of the list has not
          // yet been shifted left by earlier removals.
          while (j - i > count)
          {
            alphas[i - first + 1] = (knot - knotVectorU[i]) / (knotVectorU[i + order + removed + count] - knotVectorU[i]);
            alphas[j - first + 1] = (knot - knotVectorU[j - count]) / (knotVectorU[j + order + removed] - knotVectorU[j - count]);
            ++i;
            --j;
          }
          // With an odd gap one middle factor remains, computed with the left-hand formula.
          if (j - i == count)
            alphas[i - first + 1] = (knot - knotVectorU[i]) / (knotVectorU[i + order + removed + count] - knotVectorU[i]);
          for (int row = 0; row <= lastV; ++row)
          {
            int readLow = first - 1;
            int readHigh = last + 1;
            // The rows just outside the window stay fixed and seed two sweeps: new points are
            // solved from the left at ti and from the right at tj until the sweeps meet.
            temp[row][0] = points[readLow++][row];
            temp[row][off] = points[readHigh--][row];
            int ti = 1;
            int tj = off - 1;
            while (tj - ti > count)
            {
              double alphaI = alphas[ti];
              double alphaJ = alphas[tj];
              temp[row][ti] = (points[readLow++][row] - (1.0 - alphaI) * temp[row][ti - 1]) / alphaI;
              temp[row][tj] = (points[readHigh--][row] - alphaJ * temp[row][tj + 1]) / (1.0 - alphaJ);
              ++ti;
              --tj;
            }
            // Sweeps crossed: the two estimates of the same point must agree within tol for this
            // row to pass.
            if (tj - ti < count)
            {
              if (IwNurbsMath.Distance4d(temp[row][ti - 1], temp[row][tj + 1]) > tol)
              {
                removable = 0;
                break;
              }
              continue;
            }
            // Sweeps met on one slot: the original point there must equal the blend of its new
            // neighbours within tol.
            double alpha = alphas[ti];
            if (IwNurbsMath.Distance4d(points[readLow][row], (alpha * temp[row][ti + count + 1] + (1.0 - alpha) * temp[row][ti - 1])) > tol)
            {
              removable = 0;
              break;
            }
          }
          // One failing row rejects the removal for the whole surface, so all V rows keep one
          // common U knot vector.
          if (removable == 0)
            break;
          // Accepted: the solved points are written back into the window for every row, from both
          // ends inward.
          for (int row = 0; row <= lastV; ++row)
          {
            int writeLow = first;
            int writeHigh = last;
            int ti = 1;
            int tj = off - 1;
            for (; tj - ti > count; ++ti)
            {
              result[writeLow++][row] = temp[row][ti];
              result[writeHigh--][row] = temp[row][tj--];
            }
          }
          // Each further removal of the same knot affects one more row on each side.
          --first;
          ++last;
        }
        // Close the gap left by count removals by sliding rows srcStart..lastKept down to dest.
        // src and dest move apart one step at a time, alternating: count 2 gives dest = outIndex
        // and srcStart = outIndex+2; count 3 gives dest = outIndex-1 and srcStart = outIndex+2, so
        // exactly count rows drop out.
        if (count > 0)
        {
          int dest = outIndex;
          int src = dest;
          for (int step = 1; step < count; ++step)
          {
            if (step % 2 == 1)
            {
              ++src;
            }
            else
            {
              --dest;
            }
          }
          int srcStart = src + 1;
          for (int row = 0; row <= lastV; ++row)
          {
            int toIndex = dest;
            int fromIndex = srcStart;
            for (; fromIndex <= lastKept; ++fromIndex)
              result[toIndex++][row] = result[fromIndex][row];
          }
          lastKept -= count;
        }
        // The last interior run is done; its removals are recorded and the walk ends.
        if (knot == lastKnot)
        {
          removed += count;
          break;
        }
        int newStart;
        // The next run of knots moves down to sit right after the shortened current run. read is
        // that run's original index: the compacted index of the current run's end plus the
        // removals before this run, as count is added only afterwards.
        int write = newStart = knotIndex - count + 1;
        int read = knotIndex + removed + 1;
        knot = knotVectorU[read];
        while (knot == knotVectorU[read])
          knotVectorU[write++] = knotVectorU[read++];
        // The copied run's length is its multiplicity, and knotIndex now points at its last copy
        // in the compacted list.
        mult = write - newStart;
        knotIndex = write - 1;
        removed += count;
        // The new run's mult original rows move from nextRead to just after lastKept, so the next
        // window has its rows in place.
        int destStart = lastKept + 1;
        int rowIndex = 0;
        for (; rowIndex <= lastV; ++rowIndex)
        {
          int toIndex = destStart;
          int step = 0;
          for (; step < mult; ++step)
            result[toIndex++][rowIndex] = result[nextRead + step][rowIndex];
        }
        lastKept += mult;
        nextRead += mult;
        // Window for the new run, computed as for the first run but with first = knotIndex -
        // degree.
        outIndex = (2 * knotIndex - degreeU - mult) / 2;
        last = knotIndex - mult;
        first = knotIndex - degreeU;
      }
      // The order end knots slide left by removed to follow the last interior knot.
      if (removed > 0)
      {
        int read = lastIndex + 1;
        int write = read - removed;
        int step = 1;
        for (; step <= order; ++step)
          knotVectorU[write++] = knotVectorU[read++];
      }
      // Only the first numUKnots - removed entries of the compacted list are kept; entries past
      // them are leftovers of the shift.
      int numUKnots = NumUKnots;
      KnotVectorU = ArrayListUtils.CreateListWithSize(numUKnots - removed, 0.0);
      for (int index = 0; index < numUKnots - removed; ++index)
        KnotVectorU[index] = knotVectorU[index];
      // The net loses removed U rows; rows 0..lastU-removed of result hold the compacted points
      // and are copied into fresh arrays.
      IwVector4d[][] controlPoints = new IwVector4d[lastU - removed + 1][];
      for (int uIndex = 0; uIndex <= lastU - removed; ++uIndex)
      {
        controlPoints[uIndex] = new IwVector4d[lastV + 1];
        for (int vIndex = 0; vIndex <= lastV; ++vIndex)
          controlPoints[uIndex][vIndex] = result[uIndex][vIndex];
      }
      SetUsingHControlPoints(controlPoints, true);
      return removed;
    }

    /// <summary>
    /// Removes U knots first, then V knots of the surface that results, and returns the combined
    /// count.
    /// </summary>
    internal int RemoveAllKnots(double tol)
    {
      return RemoveAllUKnots(tol) + RemoveAllVKnots(tol);
    }

    /// <summary>
    /// Combined count of multiple-knot reductions, U first, then V.
    /// </summary>
    internal int RemoveAllMultipleKnots()
    {
      return RemoveAllMulitpleUKnots() + RemoveAllMultipleVKnots();
    }

    /// <summary>
    /// Lowers every interior U knot of multiplicity above one as far as the surface allows
    /// without changing its shape (each removal checked to a size-relative 1e-10); returns the
    /// number of knots removed.
    /// </summary>
    internal int RemoveAllMulitpleUKnots() => my_remove_multiple_knots(IwSrfParamType.UDirection);

    /// <summary>As RemoveAllMulitpleUKnots for the V knots.</summary>
    internal int RemoveAllMultipleVKnots() => my_remove_multiple_knots(IwSrfParamType.VDirection);

    /// <summary>
    /// Worker for both directions. The largest absolute x, y or z among the homogeneous control
    /// points sets the scale, so size 1000 gives tol 1e-10*1001, about 1.0e-7. For each distinct
    /// interior knot it calls the tolerance KnotRemoval repeatedly until the knot is down to one
    /// copy or a removal fails, then moves on; each success counts one.
    /// </summary>
    private int my_remove_multiple_knots(IwSrfParamType dir)
    {
      IwVector4d[][] points = MakeCopyOfHControlPoints();
      double size = 0.0;
      foreach (IwVector4d[] row in points)
        foreach (IwVector4d p in row)
          size = Math.Max(size, Math.Max(Math.Abs(p.x), Math.Max(Math.Abs(p.y), Math.Abs(p.z))));
      double tol = 1e-10 * (1.0 + size);
      int degree = dir == IwSrfParamType.UDirection ? DegreeU : DegreeV;
      int removed = 0;
      // The scan works on a copy taken before any removal, as KnotRemoval refills the live knot
      // list.
      var knots = new List<double>(dir == IwSrfParamType.UDirection ? KnotVectorU : KnotVectorV);
      var distinct = new List<double>();
      // Indices degree+1 to Count-degree-2 are the interior knots: degree 3 with 11 knots gives 4,
      // 5 and 6. As knots are nondecreasing, runs of equal values are kept once.
      for (int i = degree + 1; i < knots.Count - degree - 1; i++)
        if (distinct.Count == 0 || knots[i] != distinct[^1])
          distinct.Add(knots[i]);
      foreach (double knot in distinct)
      {
        while (true)
        {
          // Multiplicity is recounted by exact equality on the current knot vector after every
          // removal.
          List<double> current = dir == IwSrfParamType.UDirection ? KnotVectorU : KnotVectorV;
          int multiplicity = 0;
          foreach (double k in current)
            if (k == knot)
              multiplicity++;
          // Stops at a single copy or at the first failed removal.
          if (multiplicity <= 1 || KnotRemoval(dir, knot, tol) != 1)
            break;
          removed++;
        }
      }
      return removed;
    }

    /// <summary>
    /// Mirror of RemoveAllUKnots with the index roles swapped: here row is a U index and the window
    /// runs along V, temp has one buffer per U row, and the final net keeps all U rows but drops
    /// removed V columns. Return value, tolerance test and knot compaction work the same way.
    /// </summary>
    internal int RemoveAllVKnots(double tol)
    {
      IwVector4d[][] points = MakeCopyOfHControlPoints();
      int degreeV = DegreeV;
      double[] alphas = new double[2 * degreeV + 1];
      int lastU = NumUCtrlPts - 1;
      int lastV = NumVCtrlPts - 1;
      IwVector4d[][] temp = new IwVector4d[lastU + 1][];
      IwVector4d[][] result = points;
      for (int index = 0; index < lastU + 1; ++index)
        temp[index] = new IwVector4d[2 * degreeV + 1];
      int order = degreeV + 1;
      List<double> knotVectorV = KnotVectorV;
      int lastIndex = NumVKnots - 1 - order;
      if (lastIndex < order)
        return 0;
      double lastKnot = knotVectorV[lastIndex];
      int removed = 0;
      double knot = knotVectorV[order];
      int knotIndex = order;
      while (knot == knotVectorV[knotIndex + 1])
        ++knotIndex;
      int mult = knotIndex - degreeV;
      int outIndex = (2 * knotIndex - mult - degreeV) / 2;
      int last = knotIndex - mult;
      int first = mult;
      int lastKept = knotIndex;
      int nextRead = lastKept + 1;
      while (true)
      {
        int count = 0;
        for (; count < mult; ++count)
        {
          int removable = 1;
          int off = last - first + 2;
          int i = first;
          int j = last;
          while (j - i > count)
          {
            alphas[i - first + 1] = (knot - knotVectorV[i]) / (knotVectorV[i + order + removed + count] - knotVectorV[i]);
            alphas[j - first + 1] = (knot - knotVectorV[j - count]) / (knotVectorV[j + order + removed] - knotVectorV[j - count]);
            ++i;
            --j;
          }
          if (j - i == count)
            alphas[i - first + 1] = (knot - knotVectorV[i]) / (knotVectorV[i + order + removed + count] - knotVectorV[i]);
          for (int row = 0; row <= lastU; ++row)
          {
            int readLow = first - 1;
            int readHigh = last + 1;
            // Points are read as points[row][v], the transpose of the U version's access.
            temp[row][0] = points[row][readLow++];
            temp[row][off] = points[row][readHigh--];
            int ti = 1;
            int tj = off - 1;
            while (tj - ti > count)
            {
              double alphaI = alphas[ti];
              double alphaJ = alphas[tj];
              temp[row][ti] = (points[row][readLow++] - (1.0 - alphaI) * temp[row][ti - 1]) / alphaI;
              temp[row][tj] = (points[row][readHigh--] - alphaJ * temp[row][tj + 1]) / (1.0 - alphaJ);
              ++ti;
              --tj;
            }
            if (tj - ti < count)
            {
              if (IwNurbsMath.Distance4d(temp[row][ti - 1], temp[row][tj + 1]) > tol)
              {
                removable = 0;
                break;
              }
              continue;
            }
            double alpha = alphas[ti];
            // As in U: the one middle point must match the blend of its new neighbours within tol.
            if (IwNurbsMath.Distance4d(points[row][readLow], (alpha * temp[row][ti + count + 1] + (1.0 - alpha) * temp[row][ti - 1])) > tol)
            {
              removable = 0;
              break;
            }
          }
          if (removable == 0)
            break;
          for (int row = 0; row <= lastU; ++row)
          {
            int writeLow = first;
            int writeHigh = last;
            int ti = 1;
            int tj = off - 1;
            for (; tj - ti > count; ++ti)
            {
              result[row][writeLow++] = temp[row][ti];
              result[row][writeHigh--] = temp[row][tj--];
            }
          }
          --first;
          ++last;
        }
        if (count > 0)
        {
          int dest = outIndex;
          int src = dest;
          for (int step = 1; step < count; ++step)
          {
            if (step % 2 == 1)
            {
              ++src;
            }
            else
            {
              --dest;
            }
          }
          int srcStart = src + 1;
          for (int row = 0; row <= lastU; ++row)
          {
            int toIndex = dest;
            int fromIndex = srcStart;
            for (; fromIndex <= lastKept; ++fromIndex)
              result[row][toIndex++] = result[row][fromIndex];
          }
          lastKept -= count;
        }
        if (knot == lastKnot)
        {
          removed += count;
          break;
        }
        int newStart;
        int write = newStart = knotIndex - count + 1;
        // Original index of the knot after the current run, before this run's count is added to
        // removed.
        int read = knotIndex + removed + 1;
        knot = knotVectorV[read];
        while (knot == knotVectorV[read])
          knotVectorV[write++] = knotVectorV[read++];
        mult = write - newStart;
        knotIndex = write - 1;
        removed += count;
        int destStart = lastKept + 1;
        int rowIndex = 0;
        for (; rowIndex <= lastU; ++rowIndex)
        {
          int toIndex = destStart;
          int step = 0;
          for (; step < mult; ++step)
            result[rowIndex][toIndex++] = result[rowIndex][nextRead + step];
        }
        lastKept += mult;
        nextRead += mult;
        outIndex = (2 * knotIndex - degreeV - mult) / 2;
        last = knotIndex - mult;
        first = knotIndex - degreeV;
      }
      if (removed > 0)
      {
        int read = lastIndex + 1;
        int write = read - removed;
        int step = 1;
        for (; step <= order; ++step)
          knotVectorV[write++] = knotVectorV[read++];
      }
      int numVKnots = NumVKnots;
      KnotVectorV = ArrayListUtils.CreateListWithSize(numVKnots - removed, 0.0);
      for (int index = 0; index < numVKnots - removed; ++index)
        KnotVectorV[index] = knotVectorV[index];
      IwVector4d[][] controlPoints = new IwVector4d[lastU + 1][];
      for (int uIndex = 0; uIndex <= lastU; ++uIndex)
      {
        // Every U row is cut to lastV - removed + 1 entries.
        controlPoints[uIndex] = new IwVector4d[lastV - removed + 1];
        for (int vIndex = 0; vIndex <= lastV - removed; ++vIndex)
          controlPoints[uIndex][vIndex] = result[uIndex][vIndex];
      }
      SetUsingHControlPoints(controlPoints, true);
      return removed;
    }
    #endregion

    #region Various Edits
    /// <summary>
    /// Makes this surface and other share degree, domain and knots in surfDir. The lower degree is
    /// elevated to the higher, other is reparameterized onto this surface's domain, and each
    /// surface then receives the knots whose multiplicity, compared within 1e-05, is higher in the
    /// other one.
    /// </summary>
    internal void SynchronizeSurfaceKnots(IwNurbsSurface other, IwSrfParamType surfDir)
    {
      CopyKnotVectorAndDegree(surfDir, out List<double> knts, out int deg);
      other.CopyKnotVectorAndDegree(surfDir, out List<double> tarKnts, out int tarDeg);
      if (tarDeg > deg)
      {
        DegreeElevateSurface(surfDir, tarDeg - deg);
        // Knots and degree are read again after elevation, since both change.
        CopyKnotVectorAndDegree(surfDir, out knts, out deg);
      }
      else if (deg > tarDeg)
      {
        other.DegreeElevateSurface(surfDir, deg - tarDeg);
        other.CopyKnotVectorAndDegree(surfDir, out tarKnts, out tarDeg);
      }
      // The domain comes from the first and last entries of this surface's knot vector.
      IwExtent1d surfDomain = new IwExtent1d(knts[0], knts[knts.Count - 1], false);
      other.EditParameterization(surfDir, surfDomain);
      // Other's knots are read again after reparameterization, so both bases below describe the
      // same domain.
      other.CopyKnotVectorAndDegree(surfDir, out tarKnts, out tarDeg);
      IwNurbsBasis basis = new IwNurbsBasis(deg, knts);
      IwNurbsBasis tarBasis = new IwNurbsBasis(tarDeg, tarKnts);

      List<double> friendInserts = new List<double>();
      List<double> selfInserts = new List<double>();

      // For each own knot whose multiplicity exceeds other's, the difference is queued for
      // insertion into other, and i jumps past the rest of that run. Example: 0.5 twice here and
      // once in other adds one 0.5 to selfInserts.
      for (int i = deg; i < knts.Count - deg; i++)
      {
        double knot = knts[i];
        int mult = basis.FindKnotMultWithTolerance(knot, 1e-05, out double key);
        int tarMult = tarBasis.FindKnotMultWithTolerance(knot, 1e-05, out key);
        if (mult > tarMult)
        {
          int numAdded = mult - tarMult;
          for (int j = 0; j < numAdded; j++)
            selfInserts.Add(knts[i]);
          i += mult - 1;
        }
      }

      // Same pass from other's side, collecting knots to insert into this surface.
      for (int i = tarDeg; i < tarKnts.Count - tarDeg; i++)
      {
        double knot = tarKnts[i];
        int mult = basis.FindKnotMultWithTolerance(knot, 1e-05, out double key);
        int tarMult = tarBasis.FindKnotMultWithTolerance(knot, 1e-05, out key);
        if (tarMult > mult)
        {
          int numAdded = tarMult - mult;
          for (int j = 0; j < numAdded; j++)
            friendInserts.Add(tarKnts[i]);
          i += tarMult - 1;
        }
      }
      // Refinement runs only after both lists are built, so the multiplicities compared above are
      // those before any insertion.
      RefineKnotVector(friendInserts, surfDir);
      other.RefineKnotVector(selfInserts, surfDir);
    }

    /// <summary>
    /// Clamps the knot vector in dir at the basis start and end parameters: each end is inserted
    /// until it has degree+1 copies, then knots and control rows outside those copies are dropped,
    /// with weights trimmed alongside. For degree 2, knots [0,1,2,3,4,5,6], start 2 and end 4, each
    /// end is inserted twice, giving [0,1,2,2,2,3,4,4,4,5,6] and 8 rows. startSkip and endSkip are
    /// then 2, leaving [2,2,2,3,4,4,4] and 4 rows.
    /// </summary>
    internal void ClampEnds(IwSrfParamType dir)
    {
      IwExtent2d domain = NaturalUVDomain;
      if (dir == IwSrfParamType.UDirection)
        domain.GetXInterval();
      else
        domain.GetYInterval();
      double startParam = dir == IwSrfParamType.UDirection ? this.m_uBasis.StartParam : this.m_vBasis.StartParam;
      double endParam = dir == IwSrfParamType.UDirection ? this.m_uBasis.EndParam : this.m_vBasis.EndParam;
      int degree = GetDegree(dir);
      List<double> knotVector = GetKnotVector(dir);
      int count = knotVector.Count;
      Span<double> ends = stackalloc double[2];
      ends[0] = startParam;
      ends[1] = endParam;
      ReadOnlySpan<double> endParams = ends;
      for (int index = 0; index < endParams.Length; ++index)
      {
        double knot = endParams[index];
        // degree + 1 - mult inserts bring the end to full multiplicity; an end already full gets a
        // count of zero.
        int mult = FindKnotMult(dir, knot);
        InsertKnot(dir, knot, degree + 1 - mult);
      }
      // A length equal to the one before the inserts means nothing was added, so both ends were
      // already full and nothing is trimmed.
      if (count == knotVector.Count)
        return;
      // startSkip counts knots before the first one equal to startParam within 1e-10, and endSkip
      // counts those after the last one equal to endParam; these are also the control rows dropped
      // at each end.
      int startSkip = 0;
      while (startSkip < knotVector.Count)
      {
        if (OblaVio.MathUtilities.DoubleCompare.Equal(knotVector[startSkip], startParam, 1e-10))
          break;
        ++startSkip;
      }
      int endSkip;
      for (endSkip = 0; endSkip < knotVector.Count && !OblaVio.MathUtilities.DoubleCompare.Equal(knotVector[knotVector.Count - endSkip - 1], endParam, 1e-10); ++endSkip)
        ;
      List<double> clampedKnots = ArrayListUtils.CreateListWithSize(GetNumKnots(dir) - startSkip - endSkip, 0.0);
      for (int index = startSkip; index < knotVector.Count - endSkip; ++index)
        clampedKnots[index - startSkip] = knotVector[index];
      int numUctrlPts = NumUCtrlPts;
      int numVctrlPts = NumVCtrlPts;
      if (dir == IwSrfParamType.UDirection)
      {
        // The U net keeps rows startSkip to numUctrlPts-endSkip-1 with every V column; the basis
        // is rebuilt from the trimmed knots at the same degree.
        IwVector3d[,] controlPoints = new IwVector3d[numUctrlPts - startSkip - endSkip, numVctrlPts];
        double[,] weights = (double[,]) null;
        if (this.m_weights != null)
          weights = new double[numUctrlPts - startSkip - endSkip, numVctrlPts];
        for (int u = startSkip; u < numUctrlPts - endSkip; ++u)
        {
          for (int v = 0; v < numVctrlPts; ++v)
          {
            controlPoints[u - startSkip, v] = this.m_controlPoints[u, v];
            if (this.m_weights != null)
              weights[u - startSkip, v] = this.m_weights[u, v];
          }
        }
        this.m_uBasis = new IwNurbsBasis(DegreeU, clampedKnots);
        this.m_controlPoints = controlPoints;
        this.m_weights = weights;
      }
      else
      {
        // The V net keeps every U row and only columns startSkip to numVctrlPts-endSkip-1.
        IwVector3d[,] controlPoints = new IwVector3d[numUctrlPts, numVctrlPts - startSkip - endSkip];
        double[,] weights = (double[,]) null;
        if (this.m_weights != null)
          weights = new double[numUctrlPts, numVctrlPts - startSkip - endSkip];
        for (int u = 0; u < numUctrlPts; ++u)
        {
          for (int v = startSkip; v < numVctrlPts - endSkip; ++v)
          {
            controlPoints[u, v - startSkip] = this.m_controlPoints[u, v];
            if (this.m_weights != null)
              weights[u, v - startSkip] = this.m_weights[u, v];
          }
        }
        this.m_vBasis = new IwNurbsBasis(DegreeV, clampedKnots);
        this.m_controlPoints = controlPoints;
        this.m_weights = weights;
      }
    }

    #endregion

    #region Specific Edits
    /// <summary>
    /// Splits the surface at param in dir into two surfaces that share the row at the split. param
    /// is first inserted until it has degree copies; offset = span - degree is the shared row. Each
    /// half copies its rows, weights and knot slice, then repeats its inner end knot to reach
    /// degree+1 copies. For degree 2, knots [0,0,0,1,1,1] and param 0.5, two inserts give
    /// [0,0,0,.5,.5,1,1,1]; with span 4, offset is 2, left gets [0,0,0,.5,.5,.5] and rows 0-2,
    /// right [.5,.5,.5,1,1,1] and rows 2-4.
    /// </summary>
    internal void Subdivision(
      IwSrfParamType dir,
      double param,
      out IwNurbsSurface surf1,
      out IwNurbsSurface surf2)
    {
      int degree = GetDegree(dir);
      int mult = FindKnotMult(dir, param);
      // This surface itself keeps the inserted knots after the split.
      InsertKnot(dir, param, degree - mult);
      int span = FindSpan(dir, param, true);
      int offset = span - degree;
      int leftKnotCount = span + 2;
      int numberOfKnots = GetNumKnots(dir) - offset;
      List<double> leftKnots = ArrayListUtils.CreateListWithSize(leftKnotCount, 0.0);
      List<double> knotVector = GetKnotVector(dir);
      for (int index = 0; index < leftKnotCount - 1; ++index)
        leftKnots[index] = knotVector[index];
      leftKnots[0] = leftKnots[1];
      // The last slot was not copied from the knot vector; it repeats the split knot so the left
      // half ends with degree+1 copies.
      leftKnots[leftKnotCount - 1] = leftKnots[leftKnotCount - 2];
      List<double> rightKnots = ArrayListUtils.CreateListWithSize(numberOfKnots, 0.0);
      int count = knotVector.Count;
      for (int index = offset; index < count; ++index)
        rightKnots[index - offset] = knotVector[index];
      // The right half starts at knot offset; its first entry takes the next value so the split
      // knot opens with degree+1 copies.
      rightKnots[0] = rightKnots[1];
      rightKnots[numberOfKnots - 1] = rightKnots[numberOfKnots - 2];
      int numUctrlPts = NumUCtrlPts;
      int numVctrlPts = NumVCtrlPts;
      if (dir == IwSrfParamType.UDirection)
      {
        IwVector3d[,] controlPoints = new IwVector3d[offset + 1, numVctrlPts];
        double[,] weights1 = (double[,]) null;
        if (this.m_weights != null)
          weights1 = new double[offset + 1, numVctrlPts];
        for (int u = 0; u <= offset; ++u)
        {
          for (int v = 0; v < numVctrlPts; ++v)
          {
            controlPoints[u, v] = this.m_controlPoints[u, v];
            if (this.m_weights != null)
              weights1[u, v] = this.m_weights[u, v];
          }
        }
        IwVector3d[,] controlPoints2 = new IwVector3d[numUctrlPts - offset, numVctrlPts];
        double[,] weights2 = (double[,]) null;
        if (this.m_weights != null)
          weights2 = new double[numUctrlPts - offset, numVctrlPts];
        for (int u = offset; u < numUctrlPts; ++u)
        {
          for (int v = 0; v < numVctrlPts; ++v)
          {
            controlPoints2[u - offset, v] = this.m_controlPoints[u, v];
            if (this.m_weights != null)
              weights2[u - offset, v] = this.m_weights[u, v];
          }
        }
        // Both halves get their own copy of the knot vector in the other direction.
        surf1 = new IwNurbsSurface(leftKnots, new List<double>((IEnumerable<double>) this.KnotVectorV), DegreeU, DegreeV, controlPoints, weights1);
        surf2 = new IwNurbsSurface(rightKnots, new List<double>((IEnumerable<double>) this.KnotVectorV), DegreeU, DegreeV, controlPoints2, weights2);
      }
      else
      {
        IwVector3d[,] controlPoints = new IwVector3d[numUctrlPts, offset + 1];
        double[,] weights3 = (double[,]) null;
        if (this.m_weights != null)
          weights3 = new double[numUctrlPts, offset + 1];
        for (int u = 0; u < numUctrlPts; ++u)
        {
          for (int v = 0; v <= offset; ++v)
          {
            controlPoints[u, v] = this.m_controlPoints[u, v];
            if (this.m_weights != null)
              weights3[u, v] = this.m_weights[u, v];
          }
        }
        IwVector3d[,] controlPoints2 = new IwVector3d[numUctrlPts, numVctrlPts - offset];
        double[,] weights4 = (double[,]) null;
        if (this.m_weights != null)
          weights4 = new double[numUctrlPts, numVctrlPts - offset];
        for (int u = 0; u < numUctrlPts; ++u)
        {
          for (int v = offset; v < numVctrlPts; ++v)
          {
            controlPoints2[u, v - offset] = this.m_controlPoints[u, v];
            if (this.m_weights != null)
              weights4[u, v - offset] = this.m_weights[u, v];
          }
        }
        surf1 = new IwNurbsSurface(new List<double>((IEnumerable<double>) this.KnotVectorU), leftKnots, DegreeU, DegreeV, controlPoints, weights3);
        surf2 = new IwNurbsSurface(new List<double>((IEnumerable<double>) this.KnotVectorU), rightKnots, DegreeU, DegreeV, controlPoints2, weights4);
      }
    }

    /// <summary>
    /// Raises the degree in dir by degreeAddOn through each row curve's DegreeElevate; zero or
    /// negative add-ons change nothing. Every row curve starts from the same knots and is elevated
    /// by the same amount, so the last curve's knot vector serves for the direction. U rows are
    /// transposed back to [u][v] before writing, and the stored degree is raised afterwards.
    /// </summary>
    internal void DegreeElevateSurface(IwSrfParamType dir, int degreeAddOn)
    {
      if (degreeAddOn <= 0)
        return;
      int curveCount;
      if (dir == IwSrfParamType.UDirection)
        curveCount = NumVCtrlPts;
      else
        curveCount = NumUCtrlPts;
      IwVector4d[][] controlPoints = new IwVector4d[curveCount][];
      IwNurbsCurve curve = new IwNurbsCurve();
      for (int index = 0; index < curveCount; ++index)
      {
        curve = MakeCurve(dir, index);
        curve.DegreeElevate(degreeAddOn);
        using (ObjectPool.CheckoutList<IwVector4d>(curve.NumberControlPoints, out List<IwVector4d> hControlPoints, (IList<IwVector4d>) null))
        {
          curve.MakeCopyOfHControlPoints(hControlPoints);
          controlPoints[index] = hControlPoints.ToArray();
        }
      }
      if (dir == IwSrfParamType.UDirection)
      {
        KnotVectorU.Clear();
        KnotVectorU.AddRange((IEnumerable<double>) curve.KnotVector);
        SetUsingHControlPoints(IwNurbsMath.Transpose(controlPoints), true);
        DegreeU += degreeAddOn;
      }
      else
      {
        if (dir != IwSrfParamType.VDirection)
          return;
        KnotVectorV.Clear();
        KnotVectorV.AddRange((IEnumerable<double>) curve.KnotVector);
        SetUsingHControlPoints(controlPoints, true);
        DegreeV += degreeAddOn;
      }
    }

    /// <summary>
    /// Lowers the degree in dir by one if every row curve can be reduced within
    /// maximumMovementTolerance; returns 0 on success and 1 on failure, and the default of 1E+20
    /// sets no practical bound. The first curve whose DegreeReduce returns 1 ends the call before
    /// the surface's knots, points or degree are replaced.
    /// </summary>
    internal int DegreeReduceSurface(
      IwSrfParamType dir,
      double maximumMovementTolerance = 1E+20)
    {
      if (dir == IwSrfParamType.UDirection)
      {
        int numVctrlPts = NumVCtrlPts;
        IwVector4d[][] controlPoints = new IwVector4d[numVctrlPts][];
        IwNurbsCurve curve = null;
        using (ObjectPool.CheckoutList<double>(this.NumUKnots, out List<double> knots, (IList<double>) null))
        {
          for (int index = 0; index < numVctrlPts; ++index)
          {
            curve = MakeCurve(dir, index);
            if (curve.DegreeReduce(maximumMovementTolerance) == 1)
              return 1;
            using (ObjectPool.CheckoutList<IwVector4d>(curve.NumberControlPoints, out List<IwVector4d> hControlPoints, (IList<IwVector4d>) null))
            {
              curve.MakeCopyOfHControlPoints(hControlPoints);
              controlPoints[index] = hControlPoints.ToArray();
              // Knots are taken from row 0 only, as every row starts from the same knots and is
              // reduced the same way.
              if (index == 0)
                knots.AddRange((IEnumerable<double>) curve.KnotVector);
            }
          }
          // The pooled knot values are copied into the live list while still inside the using
          // block.
          KnotVectorU.Clear();
          KnotVectorU.AddRange((IEnumerable<double>) knots);
          SetUsingHControlPoints(IwNurbsMath.Transpose(controlPoints), true);
          --DegreeU;
          return 0;
        }
      }
      else
      {
        int numUctrlPts = NumUCtrlPts;
        IwVector4d[][] controlPoints = new IwVector4d[numUctrlPts][];
        IwNurbsCurve curve = null;
        using (ObjectPool.CheckoutList<double>(this.NumVKnots, out List<double> knots, (IList<double>) null))
        {
          for (int index = 0; index < numUctrlPts; ++index)
          {
            curve = MakeCurve(dir, index);
            if (curve.DegreeReduce(maximumMovementTolerance) == 1)
              return 1;
            using (ObjectPool.CheckoutList<IwVector4d>(curve.NumberControlPoints, out List<IwVector4d> hControlPoints, (IList<IwVector4d>) null))
            {
              curve.MakeCopyOfHControlPoints(hControlPoints);
              controlPoints[index] = hControlPoints.ToArray();
              if (index == 0)
                knots.AddRange((IEnumerable<double>) curve.KnotVector);
            }
          }
          KnotVectorV.Clear();
          KnotVectorV.AddRange((IEnumerable<double>) knots);
          SetUsingHControlPoints(controlPoints, true);
          --DegreeV;
          return 0;
        }
      }
    }
    #endregion
  }
}
