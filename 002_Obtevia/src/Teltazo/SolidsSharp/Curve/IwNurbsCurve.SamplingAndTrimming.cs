using System;
using System.Collections.Generic;
using OblaVio.MathUtilities;
using Newtonsoft.Json;
using Teltazo.SolidsSharp.Core;
using Obtevia;

namespace Teltazo.SolidsSharp.Curve
{
  public partial class IwNurbsCurve : IwObject
  {
    #region Internal

    #region Points Evaluation

    /// <summary>
    /// Samples [t0,t1] so that consecutive points are about equally far apart along the chords,
    /// refining equally spaced parameters until neighbouring chord lengths agree within dTol.
    /// Either output list may be null, and each list that is not null is cleared first.
    /// </summary>
    internal virtual void EquallySpacedPoints(double t0, double t1, int numSegments, double dTol, List<IwVector3d> pOptPoints, List<double> pOptParams)
    {
      if (pOptPoints != null)
      {
        pOptPoints.Clear();
      }

      if (pOptParams != null)
      {
        pOptParams.Clear();
      }

      // Zero, one or a negative segment count gives just the two end parameters and their points,
      // with no balancing.
      if (numSegments <= 1)
      {
        if (pOptParams != null)
        {
          pOptParams.Add(t0);
          pOptParams.Add(t1);
        }

        if (pOptPoints != null)
        {
          IwVector3d pt = default(IwVector3d);
          EvaluatePoint(t0, out pt);
          pOptPoints.Add(pt);

          EvaluatePoint(t1, out pt);
          pOptPoints.Add(pt);
        }

        return;
      }

      List<double> pDistances = new List<double>();
      List<double> paramArray = new List<double>();
      List<double> paramArrayIn = new List<double>();
      List<IwVector3d> curvePointArray = new List<IwVector3d>();

      // dt may be negative when t1 < t0, and the samples then run backwards.
      double dt = (t1 - t0) / (numSegments);
      //Create array of equally spaced params.  Each param 
      //corresponds to a point at the end of a segment.
      for (int i = 0; i < numSegments; i++)
      {
        double param = t0 + ((double)i * dt);
        paramArrayIn.Add(param);
      }

      // t1 is added explicitly instead of as t0+numSegments*dt, so the last parameter is exactly
      // t1 with no rounding drift.
      paramArrayIn.Add(t1);

      // At most 100 relaxation passes are made. If none balances, the method returns with both
      // output lists left empty, because they were cleared on entry.
      int maxIter = 100;
      for (int iter = 0; iter < maxIter; iter++)
      {
        curvePointArray.Clear();
        pDistances.Clear();
        for (int i = 0; i < paramArrayIn.Count; i++)
        {
          IwVector3d pt;
          EvaluatePoint(paramArrayIn[i], out pt);

          if (curvePointArray.Count > 0)
          {
            var d = pt.DistanceBetween(curvePointArray[curvePointArray.Count - 1]);
            pDistances.Add(d);
          }

          curvePointArray.Add(pt);
        }

        //Now create new params proportional to the distance.
        paramArray.Clear();
        // The end parameters are kept fixed. Only interior parameters are moved.
        paramArray.Add(paramArrayIn[0]); //Parameter at first control point.
        bool isBalanced = true;
        for (int i = 1; i < pDistances.Count; i++)
        {
          var dist1 = pDistances[i - 1];
          var dist2 = pDistances[i];

          // A single pair of neighbouring chords differing by more than dTol forces another pass.
          // The outputs are filled only when a pass finds every pair within dTol.
          if (Math.Abs(dist1 - dist2) > dTol)
            isBalanced = false;

          var t_a = paramArrayIn[i - 1];
          var t_b = paramArrayIn[i];
          var t_d = paramArrayIn[i + 1];
          // Moves interior parameters toward equal chord lengths. With dist1=3 and dist2=1 the
          // factor is 3/4-0.5=0.25, so the new parameter moves toward the longer neighbouring
          // chord. Equal chords give 0 and leave a point balanced.
          var factor = dist1 / (dist1 + dist2) - 0.5;
          var deltaParam = t_d - t_a;

          //The amount to add to the equally space parameter
          //Closer points yield a larger value added.
          var t_c = t_a + 0.5 * deltaParam - factor * deltaParam;

          //tNew is the param at curvePointArray[i]
          var tNew = (t_b + t_c) / 2.0;
          paramArray.Add(tNew);
        }
        paramArray.Add(paramArrayIn[paramArrayIn.Count - 1]); //Parameter at last control point.

        // paramArrayIn is replaced after the balance check, so the parameters passed out are the
        // ones at which the passed out points were evaluated.
        if (isBalanced)
        {
          if(pOptPoints!=null)
            pOptPoints.AddRange(curvePointArray); //Pass out curve points
          if (pOptParams != null)
            pOptParams.AddRange(paramArrayIn);   //Pass out params
          return;
        }
        paramArrayIn.Clear();
        paramArrayIn.AddRange(paramArray);
      }
    }

    /// <summary>
    /// Adaptive tessellation over the clamped domain [KnotVector[Degree],
    /// KnotVector[Count-Degree]]. The result always holds at least the start point. A degenerate
    /// curve yields only that one point.
    /// </summary>
    internal List<IwVector3d> Tesselate(double chordHeightTol, double angleTolDeg)
    {
      IwVector3d pt = default(IwVector3d);
      double t0 = KnotVector[Degree]; //first actual end (kv sample)
      EvaluatePoint(t0, out pt); //first position

      var pPoints = new List<IwVector3d>();
      pPoints.Add(pt); // first point


      // Check whether curve has zero length if it has zero length than we appear to have one point and 
      // we're done...
      if (IsDegenerate(1.0E-10))
      {
        return pPoints;
      }

      var pPoints_param = new List<double>();
      pPoints_param.Add(t0);

      // Vertex points to test
      // The points pPoints are the good points, and pPointsTmp are the ones
      // that we have not yet decided whether or not are good..
      var t3 = pt;
      var t4 = KnotVector[KnotVector.Count - Degree];
      IwVector3d pt2 = default(IwVector3d);
      EvaluatePoint(t4, out pt2);
      // pPointsTmp is a stack of pending end points. Its last element is always the nearest
      // untested point after the last accepted point, so spans are accepted in parameter order
      // from start to end.
      var pPointsTmp = new List<IwVector3d>();
      pPointsTmp.Add(pt2);

      var pPointsTmp_param = new List<double>();
      pPointsTmp_param.Add(t4);


      // Ok now loop until we don't have any more points waiting to be tested.
      while (pPointsTmp.Count > 0)
      {
        // out values of test function...
        IwVector3d newMidPoint;
        double newMidParam, chordHt, angleDeg;

        // A span that passes is accepted and its end becomes the new start (t3,t0). A span that
        // fails pushes its midpoint and retries the shorter half first.
        if (PassesToleranceTests(chordHeightTol, angleTolDeg, t3, t0,
          pPointsTmp[pPointsTmp.Count - 1], pPointsTmp_param[pPointsTmp_param.Count - 1],
          out newMidPoint, out newMidParam, out chordHt, out angleDeg))
        {
          pPoints.Add(pPointsTmp[pPointsTmp.Count - 1]);
          pPoints_param.Add(pPointsTmp_param[pPointsTmp_param.Count - 1]);
          ArrayListUtils.RemoveLast(pPointsTmp);
          ArrayListUtils.RemoveLast(pPointsTmp_param);
          t3 = pPoints[pPoints.Count - 1];
          t0 = pPoints_param[pPoints_param.Count - 1];
        }
        else
        {
          // Here we add to pPointsTmp, we do not modify pPoints!
          pPointsTmp.Add(newMidPoint);
          pPointsTmp_param.Add(newMidParam);
        }
      }

      return pPoints;
    }

    /// <summary>
    /// Same subdivision as Tesselate, but it writes into caller lists, either of which may be null
    /// and is cleared first. It also stops subdividing once a span is shorter than 1/10000 of the
    /// natural interval.
    /// </summary>
    internal void Tesselate2(double chordHeightTol, double angleTolDeg, List<double> arrayParameters, List<IwVector3d> arrayPoints)
    {
      if (arrayParameters != null)
      {
        arrayParameters.Clear();
      }
      if (arrayPoints != null)
      {
        arrayPoints.Clear();
      }
      //This method handles extended trimming lines as well
      //For these, we don't want to tessellate past the end of the curve
      //We assume the domain of the extended line will be much larger than the tolerances we are using here.
      IwVector3d pt = default(IwVector3d);
      double t0 = KnotVector[Degree]; //first actual end (knot vector sample)
      EvaluatePoint(t0, out pt); //first position

      if (arrayPoints != null)
      {
        arrayPoints.Add(pt);
      }
      if (arrayParameters != null)
      {
        arrayParameters.Add(t0);
      }

      // Check whether curve has zero length if it has zero length than we appear to have one point and 
      // we're done...
      if (IsDegenerate(1.0E-10))
      {
        return;
      }

      var t3 = pt;
      var t4 = KnotVector[KnotVector.Count - Degree];
      IwVector3d pt2 = default(IwVector3d);
      EvaluatePoint(t4, out pt2);
      var pPointsTmp = new List<IwVector3d>();
      pPointsTmp.Add(pt2);

      var pPointsTmp_param = new List<double>();
      pPointsTmp_param.Add(t4);

      IwExtent1d curveInterval = this.NaturalInterval;
      // For example, a natural interval of length 10 gives smallParamTol = 0.001. A pending span
      // shorter than this is accepted without any tolerance test.
      var smallParamTol = curveInterval.Length / 10000.0;

      // Ok now loop until we don't have any more points waiting to be tested.
      while (pPointsTmp.Count > 0)
      {
        // out values of test function...
        IwVector3d newMidPoint;
        double newMidParam, chordHt, angleDeg;
        //Close to the end of the interval the chord height will be nearly zero
        //and changes in parameter values will be very small.  We need to 
        //break out here to avoid an infinite loop that would result if we allow the
        //subdivision to proceed.  We could also test for zero length chords.
        if (Math.Abs(t0 - pPointsTmp_param[pPointsTmp_param.Count - 1]) < smallParamTol ||
          PassesToleranceTests(chordHeightTol, angleTolDeg, t3, t0,
          pPointsTmp[pPointsTmp.Count - 1], pPointsTmp_param[pPointsTmp_param.Count - 1],
          out newMidPoint, out newMidParam, out chordHt, out angleDeg))
        {
          t3 = pPointsTmp[pPointsTmp.Count - 1];
          t0 = pPointsTmp_param[pPointsTmp_param.Count - 1];

          if (arrayPoints != null)
          {
            arrayPoints.Add(t3);
          }
          if (arrayParameters != null)
          {
            arrayParameters.Add(t0);
          }
          ArrayListUtils.RemoveLast(pPointsTmp);
          ArrayListUtils.RemoveLast(pPointsTmp_param);
        }
        else
        {
          // Here we add to pPointsTmp, we do not modify pPoints!
          pPointsTmp.Add(newMidPoint);
          pPointsTmp_param.Add(newMidParam);
        }
      }
    }

    /// <summary>
    /// A span passes only when both the chord height of its midpoint is below chordHeightTolerance
    /// and the tangent turning is below angleToleranceDeg. The turning is measured as start-to-mid
    /// angle plus mid-to-end angle, which is never less than the direct start-to-end angle.
    /// </summary>
    bool PassesToleranceTests(double chordHeightTolerance, double angleToleranceDeg,
      IwVector3d point1, double param1,
      IwVector3d point2, double param2,
      out IwVector3d midPoint, out double midPointParameter, out double chordHeight, out double angleSpanedInDegrees)
    {
      IwVector3d _pt0, _tan0, _pt1, _tan1, _tan2;
      Evaluate1st(param1, false, out _pt0, out _tan0);
      // This evaluation is used only for its tangent. _pt0 is overwritten and not read afterwards.
      Evaluate1st((param1 + param2) / 2.0, true, out _pt0, out _tan1);
      Evaluate1st(param2, true, out _pt1, out _tan2);

      // Check angle bearing
      angleSpanedInDegrees = _tan0.AngleBetweenInDegrees(_tan1);
      angleSpanedInDegrees = angleSpanedInDegrees + _tan1.AngleBetweenInDegrees(_tan2);

      // Refine point tolerance checks...
      midPointParameter = param1 + ((param2 - param1) / 2.0);
      EvaluatePoint(midPointParameter, out midPoint);

      //Check height
      double chordHt;
      // Chord height is the distance of the curve midpoint from the segment point1-point2.
      Distance(midPoint, point1, point2, out chordHt);

      chordHeight = chordHt;
      if (chordHeight < chordHeightTolerance && angleSpanedInDegrees < angleToleranceDeg)
        return true;
      else
        return false;
    }

    /// <summary>
    /// Sets the start or end control point to newEndPt and, for a rational curve, its weight.
    /// </summary>
    /// <param name="newEndPt"></param>
    /// <param name="isStartPoint"></param>
    /// <param name="weight"></param>
    internal void EditEndPoint(IwVector3d newEndPt, bool isStartPoint, double weight)
    {
      // Edit the Rational curve based on the weight for weighted end point
      if (isStartPoint)
      {
        ControlPoints[0] = newEndPt;
        if (Weights.Count > 0)
          m_weights[0] = weight;
      }
      else
      {
        ControlPoints[NumberControlPoints - 1] = newEndPt;
        if (Weights.Count > 0)
          m_weights[NumberControlPoints - 1] = weight;
      }
    }

    /// <summary>
    /// Sets the start or end control point to the homogeneous point newEndPt and, for a rational curve,
    /// its weight to newEndPt.w.
    /// </summary>
    /// <param name="newEndPt"></param>
    /// <param name="isStartPoint"></param>
    internal void EditEndPoint(IwVector4d newEndPt, bool isStartPoint)
    {
      // Add the Rational curve based on the weight for homogenious end point
      if (isStartPoint)
      {
        // The point part is taken as it stands from newEndPt, and only w is stored as the weight
        // when weights exist.
        ControlPoints[0] = (IwVector3d)newEndPt;
        if (Weights.Count > 0)
          m_weights[0] = newEndPt.w;
      }
      else
      {
        ControlPoints[NumberControlPoints - 1] = (IwVector3d) newEndPt;
        if (Weights.Count > 0)
          m_weights[NumberControlPoints - 1] = newEndPt.w;
      }
    }

    /// <summary>
    /// Moves the control point next to the start or end point onto the line through the end point
    /// along endDerivative. Curves with fewer than four control points are left unchanged.
    /// </summary>
    /// <param name="endDerivative"></param>
    /// <param name="isStartPoint"></param>
    /// <returns></returns>
    internal IwStatus EditEndDerivatice(IwVector3d endDerivative, bool isStartPoint)
    {
      // _degree holds the control point count, not the curve degree. Curves with fewer than four
      // control points return Success with no change.
      int _degree = NumberControlPoints;
      if (_degree < 4)
        return IwStatus.Success;
      IwVector3d pt1 = default(IwVector3d), pt2 = default(IwVector3d);
      
      if (isStartPoint)
      {
        pt1 = ControlPoints[1];
        pt2 = ControlPoints[0];
      }
      else
      {
        pt1 = ControlPoints[_degree - 2];
        pt2 = ControlPoints[_degree - 1];
      }

      // The neighbour of the end control point is projected onto the line through the end point
      // along endDerivative. This keeps its position along the line and makes the end tangent
      // parallel to endDerivative, though its length is not set.
      IwVector3d newPt = IwGeometryUtilities.LineClosestPoint(pt2, endDerivative, pt1);

      if (isStartPoint)
        ControlPoints[1] = newPt;
      else
        ControlPoints[_degree - 2] = newPt;

      return IwStatus.Success;
    }

    #endregion

    #region Curve Evaluate


    /// <summary>
    /// Trims this curve to crTrimInterval through homogeneous control points. The curve is modified
    /// only if the static Trim succeeds, and it is never periodic afterwards.
    /// </summary>
    internal IwStatus Trim(IwExtent1d crTrimInterval)
    {
      using (CollectionPool<IwVector4d, List<IwVector4d>>.Checkout hControlPoints = ObjectPool.CheckoutList<IwVector4d>(NumberControlPoints, out var temp, null))
      {
        MakeCopyOfHControlPoints(temp);
        IwStatus result = Trim(KnotVector, temp, crTrimInterval);

        if (result != IwStatus.Success)
          return result;

        SetUsingHControlPoints(temp);

        // The curve can no longer be periodic
        IsPeriodic = false;

        return IwStatus.Success;
      }
    }

    /// <summary>
    /// Trims knots and hControlPoints in place. The degree is inferred as knots.Count -
    /// hControlPoints.Count - 1, so the lists must belong to one clamped curve. Only a trim
    /// interval that lies strictly inside at one end cuts anything. Disjoint intervals give Error.
    /// </summary>
    internal static IwStatus Trim(List<double> knots, List<IwVector4d> hControlPoints, IwExtent1d crTrimInterval)
    {
      int pDegreePlusOne = knots.Count - hControlPoints.Count;
      int pDegree = pDegreePlusOne - 1;

      // remmeber some stuff
      double oldKnotMin = knots[pDegree];
      var oldKnots = knots;

      // Check if we need to do anything for this early out.
      var curveExtent = new IwExtent1d(oldKnotMin, oldKnots[oldKnots.Count - pDegree - 1], false);

      if (curveExtent.AreDisjoint(crTrimInterval))
      {
        // Trim functions assume that there is some overlap.  It is up to the caller
        // to determine if this is a special case and handle it.
        return IwStatus.Error;
      }

      // When the curve lies inside the trim interval, no work is needed only if both curve ends
      // lie on the trim interval's ends and the midpoint does not. Any other containment is an
      // Error.
      if (curveExtent.IsContainedBy(crTrimInterval))
      {
        // We're in the special case of two matching end points.  
        // Otherwise we've encountered an error.
        var endPointTol = curveExtent.Length * 1.0E-5;
        if (crTrimInterval.IsValueOnBoundary(curveExtent.Min, endPointTol)
          && crTrimInterval.IsValueOnBoundary(curveExtent.Max, endPointTol)
          && !crTrimInterval.IsValueOnBoundary(curveExtent.Evaluate(0.50), endPointTol))
        {
          return IwStatus.Success;
        }
        else
        {
          return IwStatus.Error;
        }
      }

      // Copy to nurbs basis since we will need this functionality.
      IwNurbsBasis nurbsBasis = new IwNurbsBasis(pDegree, knots);
      
      // Get trim parameters by getting max of original and request, and clipping to the range expressed in the original curve.      
      double pTrimMin = crTrimInterval.Min;
      double pTrimMax = crTrimInterval.Max;

      // Since we know that we are not in the case of complete containment of the request interval within the curve interval,
      // we know that we will be effectively clipping at least one of the trim parameters, and perhaps both.
      if (pTrimMin < knots[pDegree])
        pTrimMin = knots[pDegree];

      if (pTrimMax > knots[knots.Count - pDegree - 1])
        pTrimMax = knots[knots.Count - pDegree - 1];

      // So far all trimmings are window trimmings.                 
      double pTol = Math.Min(1.0E-5, Math.Min(curveExtent.Length * 1.0E-5, 0.50 * crTrimInterval.Length));

      double pMaxPos;
      double pMinPos;
      // Each trim parameter needs full multiplicity Degree so that the curve breaks there and the
      // kept control points describe the trimmed piece exactly.
      int reqMinKnotMult = pDegree - nurbsBasis.FindKnotMultWithTolerance(pTrimMin, pTol, out pMinPos);
      int reqMaxKnotMult = pDegree - nurbsBasis.FindKnotMultWithTolerance(pTrimMax, pTol, out pMaxPos);

      // Sanity check that our positions given back by FindKnotMultWithTolerance are valid
      if (pMinPos != 1.7976931348623158E+307)
        pTrimMin = pMinPos;

      if (pMaxPos != 1.7976931348623158E+307)
        pTrimMax = pMaxPos;

      // ... more insurance against the user asking us to trim to nearly identical  
      // parameters.                             
      if (pTrimMax == pTrimMin)
        return IwStatus.Error;

      // An existing multiplicity above Degree would give a negative count, which is clamped to
      // zero insertions.
      if (reqMinKnotMult < 0)
        reqMinKnotMult = 0;

      if (reqMaxKnotMult < 0)
        reqMaxKnotMult = 0;


      // Now we can insert the knots making sure that inserting knots at the min, does not change the position of the max, and vice versa.
      nurbsBasis.InsertKnot(pTrimMin, reqMinKnotMult, hControlPoints);
      nurbsBasis.InsertKnot(pTrimMax, reqMaxKnotMult, hControlPoints);

      // Determine new range of control points' indexes...
      int minCPIndex = nurbsBasis.FindSpan(pTrimMin, true);
      int startCopyIndex = minCPIndex - pDegree;
      int maxCPIndex = nurbsBasis.FindSpan(pTrimMax, true);

      // Now we can set the knots
      bool snapToEnd = Math.Abs(pTrimMax - knots[knots.Count-1]) < 1.0E-10;
      int endCopyIndex;
      if (snapToEnd)
      {
        endCopyIndex = (knots.Count - 1);
        snapToEnd = true;
      }
      else
      {
        endCopyIndex = (maxCPIndex + 1);
      }

      int pNewKnotSize = (endCopyIndex - startCopyIndex) + 1;      
      using (CollectionPool<double, List<double>>.Checkout tempPKnots = ObjectPool.CheckoutList<double>(pNewKnotSize, out var pKnots, null))
      {

        // Copy the current knot values into the new curve
        ArrayListUtils.SetSize(pKnots, pNewKnotSize);

        int knotCopyIndex;
        for (knotCopyIndex = startCopyIndex; knotCopyIndex <= endCopyIndex; knotCopyIndex++)
          pKnots[knotCopyIndex - startCopyIndex] = knots[knotCopyIndex];

        // The outer knots are duplicated inward so that the new vector starts and ends with
        // repeated knots.
        pKnots[0] = pKnots[1];
        pKnots[pNewKnotSize - 1] = pKnots[pNewKnotSize - 2];

        if (snapToEnd)
        {
          // remember our indexing to make this runnin in O(n).
          int extraRepeats = pKnots.Count - pDegree - 1;
          for (int repeatKnot = 0; repeatKnot < pDegree + 1; repeatKnot++)
          {
            pKnots[extraRepeats + repeatKnot] = pTrimMax;
          }
        }

        //Copy points
        int controlPointsStartIndex = minCPIndex - pDegree;
        // The control point range ends as far from the end of the list as endCopyIndex is from the
        // end of the knot vector, which keeps knots = points + Degree + 1.
        int controlPointsEndIndex = hControlPoints.Count - (knots.Count - endCopyIndex);
        int pNewControlPointSize = (controlPointsEndIndex - controlPointsStartIndex) + 1;

        using (CollectionPool<IwVector4d, List<IwVector4d>>.Checkout tempNewPControlPoints = ObjectPool.CheckoutList<IwVector4d>(pNewControlPointSize, out var newPControlPoints, null))
        {
          ArrayListUtils.SetSize(newPControlPoints, pNewControlPointSize);
          for (int i = controlPointsStartIndex; i <= controlPointsEndIndex; i++)
          {
            newPControlPoints[i - controlPointsStartIndex] = hControlPoints[i];
          }

          // Replace our caller's (KnotVector, HControlPoints) with the temporary (pKnots, pNewControlPoints) we just computed.
          knots.Clear();
          knots.AddRange(pKnots);
          hControlPoints.Clear();
          hControlPoints.AddRange(newPControlPoints);

          return IwStatus.Success;
        }
      }
    }

    /// <summary>
    /// Null and empty lists count as all ones, that is, non-rational. Otherwise every weight must
    /// be within 1e-10 of 1.
    /// </summary>
    public static bool AllWeightsOne(List<double> weights)
    {
      if (weights == null)
        return true;
      if (weights.Count == 0)
        return true;

      var tol = 1.0E-10;
      for (int i = 0; i < weights.Count; i++)
      {
        if (!DoubleCompare.Equal(weights[i], 1.0d, tol))
          return false;
      }

      return true;
    }

    private void SetControlPointsAndWeights(List<IwVector3d> controlPoints, List<double> weights)
    {
      m_controlPoints.Clear();
      m_controlPoints.AddRange(controlPoints);
      m_weights.Clear();

      // Clear or reset the weights based on the content of pWtPts
      if (!AllWeightsOne(weights))
      {
        m_weights.AddRange(weights);
      }
    }

    /// <summary>
    /// Params in one wrap are converted to a valid param in 
    /// the natural domain of the periodic curve 
    /// </summary>
    /// <param name="param"></param>
    /// <param name="ivl"></param>
    /// <returns></returns>
    internal static double PeriodicParamConversion(double param, IwExtent1d ivl)
    {
      var newParam = 0.0d;
      var len = ivl.Length;

      //Param inside a wrap
      if (ivl.ContainsValue(param, 1.0E-10))
      {
        // Values within 1e-10 of the interval are kept as they are, so ivl.Max is not wrapped to
        // ivl.Min.
        newParam = param;
      }
      //Param bigger than ivl.Max.
      else if ((param > ivl.Max) && (Math.Abs(param - ivl.Max) > 1.0E-10))
      {
        //Move the param down a wrap or two and call new val param2. 
        //Like doing param = param - len etc until we get a value inside the wrap
        var param2 = Math.Abs(param - ivl.Max) % len;

        //Add the remainder from ivl.Min
        param2 = param2 + ivl.Min;
        newParam = param2;
      }
      //Param smaller than ivl.Min
      else if ((param < ivl.Min) && (Math.Abs(param - ivl.Min) > 1.0E-10))
      {
        //Move the param down a wrap or two and call new val param2. 
        //Like doing param = param + len etc until we get a value inside the wrap
        var param2 = Math.Abs(ivl.Min - param);
        param2 = -1.0 * (param2 % len);

        //Add the remainder from ivl.Max
        param2 = param2 + ivl.Max;
        newParam = param2;
      }

      return newParam;
    }

    /// <summary>
    /// This function will trim a periodic curve between trimIvl.min
    /// and trimIvl.max and will clamp the resulting open curve (i.e.,
    /// it will no longer be periodic). The function assumes that that
    /// the given curve has range of the form [a,b], and that the given
    /// trim interval has the form [t1,t2], such that
    /// a<=t1<=t2<=(t1+(b-a))<=b.
    /// </summary>
    /// <param name="trimIvl"></param>
    /// <returns></returns>
    internal IwStatus TrimUnClampPeriodicCurve(IwExtent1d trimIvl)
    {
      //pre-conditions: a<=t1<=t2<=(t1+(b-a))<=b
      //where [a,b] is the interval of the curve, and [t1,t2] is the
      //interval we wish to trim-out.

      // Get natural extents of this periodic curve
      int curveDegree = Degree;
      int numCurveKnots = NumberKnots;
      bool isRational = IsRational();

      double kMin = m_basis.KnotVector[curveDegree];
      double kMax = m_basis.KnotVector[numCurveKnots - curveDegree - 1];

      var curveExtent = new IwExtent1d(kMin, kMax, false);
      double deltaParamNew = trimIvl.Length;
      double deltaParamOrig = curveExtent.Length;

      //Nothing to do---trim ivl is same size as natural ranges...
      //Or the trim interval is bigger than the curve domain
      if ((Math.Abs(deltaParamNew - deltaParamOrig) <= 1.0E-10) || 
        (deltaParamNew > deltaParamOrig))
        return IwStatus.Success;

      //Convert the trim params into valid parameters within the periodic range of the curve.
      double newMin, newMax;
      bool newPeriodic = false;

      var pMin = PeriodicParamConversion(trimIvl.Min, curveExtent);
      var pMax = PeriodicParamConversion(trimIvl.Max, curveExtent);

      newMin = pMin;
      newMax = pMax;

      // Trim interval length fall trivial so we're out...
      if (Math.Abs(newMax - newMin) <= 1.0E-10)
        return IwStatus.Error;

      //Logic below builds a new clamped nurbs.  The new nurbs will travel in the same
      //direction as the parent curve, so this variable tells us whether or not it does.
      if (newMax > newMin)
      {
        newPeriodic = true;
      }

      //We insert knots at these two params.
      var pKnotMult1 = m_basis.FindKnotMult(newMin);
      var pKnotMult2 = m_basis.FindKnotMult(newMax);

      var knotMultMin = curveDegree - pKnotMult1;
      var knotMultMax = curveDegree - pKnotMult2;

      // Insert the new trim knots
      InsertKnot(newMin, knotMultMin);

      InsertKnot(newMax, knotMultMax);

      //Find the span indices on curve, and compute params for new curve
      int minCpIndexNew = FindSpan(newMin, true);
      int maxCpIndexNew = FindSpan(newMax, true);

      int nCPStartOldIndex = minCpIndexNew - curveDegree;
      int nCPEndOldIndex = maxCpIndexNew - curveDegree;

      using (CollectionPool<double, List<double>>.Checkout tempKnots = ObjectPool.CheckoutList<double>(NumberKnots, out var knots, null))
      using (CollectionPool<double, List<double>>.Checkout tempWeights = ObjectPool.CheckoutList<double>(NumberControlPoints, out var newWeights, null))
      using (CollectionPool<IwVector3d, List<IwVector3d>>.Checkout tempControlPoints = ObjectPool.CheckoutList<IwVector3d>(NumberControlPoints, out var controlPoints, null))
      {
        if (newPeriodic)
        {
          int nCPSize = nCPEndOldIndex - nCPStartOldIndex + 1;
          ArrayListUtils.SetSize(controlPoints, nCPSize);
          for (int idx = nCPStartOldIndex; idx <= nCPEndOldIndex; idx++)
            controlPoints[idx - nCPStartOldIndex] = ControlPoints[idx];

          // Are we rational and have valid weights, if so copy any of them over for the part we're keeping
          if (isRational)
          {
            ArrayListUtils.SetSize(newWeights, nCPSize);
            for (int idx = nCPStartOldIndex; idx <= nCPEndOldIndex; idx++)
              newWeights[idx - nCPStartOldIndex] = Weights[idx];
          }

          // Copy the knot vector a new size so we can reconstruct it later
          int nNewKnotsIndexStart = minCpIndexNew;
          int nNewKnotsIndexEnd = maxCpIndexNew - (curveDegree - 1);

          int nTmpKntsVectSize = nNewKnotsIndexEnd - nNewKnotsIndexStart + 1 + 2 * curveDegree;
          ArrayListUtils.SetSize(knots, nTmpKntsVectSize);
          
          for (int idx = 0; idx < curveDegree; idx++)
            knots[idx] = newMin;

          int tempIndex = curveDegree;
          for (int idx = nNewKnotsIndexStart; idx <= nNewKnotsIndexEnd; idx++)
          {
            knots[tempIndex] = m_basis.KnotVector[idx];
            tempIndex++;
          }

          for (int idx = 0; idx < curveDegree; idx++)
            knots[nTmpKntsVectSize - 1 - idx] = newMax;
        }
        else
        {
          //We create a new nurb which starts from newMin, goes to the end
          //and then goes around the curve and then ends at newMax.
          //The new curve is clamped at the ends, and we leave one overlapping
          //cp at the periodic joint.
          int nCPSizeSegment1 = ControlPoints.Count - nCPStartOldIndex;
          int nCPSizeSegment2 = nCPEndOldIndex + 1;
          // In the wrapping case the first run drops its last point and the second run starts at
          // index Degree-1. This stitches both runs at the seam without repeating the shared
          // point.
          int nCPTotalSize = nCPSizeSegment1 - 1 + nCPSizeSegment2 - (curveDegree - 1);
          ArrayListUtils.SetSize(controlPoints, nCPTotalSize);

          for (int idx = 0; idx < nCPSizeSegment1 - 1; idx++)
            controlPoints[idx] = ControlPoints[nCPStartOldIndex + idx];

          for (int idx = 0; idx < (nCPSizeSegment2 - (curveDegree - 1)); idx++)
            controlPoints[(nCPSizeSegment1 - 1) + idx] = ControlPoints[curveDegree - 1 + idx];

          //Are we rational and have valid weights, if so copy any of them over for the part we're keeping
          if (isRational)
          {
            ArrayListUtils.SetSize(newWeights, nCPTotalSize);

            for (int idx = 0; idx < nCPSizeSegment1 - 1; idx++)
              newWeights[idx] = Weights[nCPStartOldIndex + idx];

            for (int idx = 0; idx < (nCPSizeSegment2 - (curveDegree - 1)); idx++)
              newWeights[(nCPSizeSegment1 - 1) + idx] = Weights[curveDegree - 1 + idx];
          }

          //Copy the knot vector a new size so we can reconstruct it later
          int nKnotsSizeSegment1 = NumberKnots - curveDegree - 1 - minCpIndexNew + 1;
          int nKnotsSizeSegment2 = maxCpIndexNew - (curveDegree - 1) - curveDegree;
          int nKnotsTotalSize = nKnotsSizeSegment1 + nKnotsSizeSegment2 + 2 * curveDegree;

          ArrayListUtils.SetSize(knots, nKnotsTotalSize);

          //Segment 1
          //Now we lay in the knots in the knot vector.
          // First the new part, curveMin [curveMin ...] for degree copies of curveMin
          for (int idx = 0; idx < curveDegree; idx++)
          {
            knots[idx] = newMin;
          }

          for (int idx = 0; idx < nKnotsSizeSegment1; idx++)
          {
            knots[curveDegree + idx] = KnotVector[minCpIndexNew + idx];
          }

          for (int idx = 0; idx < nKnotsSizeSegment2; idx++)
          {
            // Knots after the seam are shifted up by the period (kMax-kMin) so the combined vector
            // keeps increasing across the wrap. newMax is shifted the same way below.
            knots[curveDegree + nKnotsSizeSegment1 + idx] = KnotVector[curveDegree + 1 + idx]+(kMax-kMin);
          }

          //End 1, [curveMin ... curveMax] for degree copies of curveMax
          for (int idx = 0; idx < curveDegree; idx++)          
          {
            knots[nKnotsTotalSize - 1 - idx] = newMax+(kMax-kMin);
          }
        }

        if (controlPoints == null || knots == null)
          return IwStatus.Error;

        //Trim the knots to the begining
        //For example, if your trim range starts in the middle of the interval
        //[param0, param1] then knots[0] is not going to be param0.  It will be some
        //value > param0.  This code moves the entire knot vector to have curveMin as
        //the first element.
        if (Math.Abs(trimIvl.Min - newMin) > 1.0E-10)
        {
          var deltaVal = (newMin - trimIvl.Min);
          for(int i=0;i<knots.Count;i++)
          {
            knots[i] = knots[i] - deltaVal;
          }
        }

        // Store the new control points
        m_controlPoints.Clear();
        m_controlPoints.AddRange(controlPoints);

        if (isRational)
        {
          // Set weights
          m_weights.Clear();
          m_weights.AddRange(newWeights);
        }

        // Reset the knot vector
        KnotVector.Clear();
        KnotVector.AddRange(knots);

        // The curve can no longer be periodic
        IsPeriodic = false;

        return IwStatus.Success;
      }
    }

    /// <summary>
    /// Splits at param. This curve becomes the part before param and newCurve the part after, and
    /// the two share one control point at the split.
    /// </summary>
    internal void CreateBySplitCurve(double param, out IwNurbsCurve newCurve)
    {
      newCurve = null;

      using (CollectionPool<IwVector4d, List<IwVector4d>>.Checkout hControlPoints = ObjectPool.CheckoutList<IwVector4d>(NumberControlPoints, out var hold, null))
      {
        // Insert the parameter to split the curve.  Note that multiple insertions at 
        // this location may not be required, so we don't try to make this happen.  Note
        // that multiple insertions never hurt, since as required, there is a 
        // mechanism to achieve higher smoothness.  In this case we may lose a little
        // smoothness if we insert too many knots.            
        int numInserts = Degree - FindKnotMult(param);

        // Positioning is the same either side of a knot.          
        InsertKnot(param, numInserts);

        MakeCopyOfHControlPoints(hold);

        // We simply need to know where that knot is sitting now to know how to split
        // the curve.  We can have two coincdent pieces.
        int knotSpanIndex = FindSpan(param, true);

        // If our desired split parameter is the last knot, we are done early.
        if (param == KnotVector[NumberKnots - 1])
        {
          newCurve = new IwNurbsCurve();
          return;
        }

        // Now we can create the before section
        int beforeKnotsIndex = knotSpanIndex + 1;
        int beforeKnotNum = beforeKnotsIndex + 1;
        int beforeCPNum = KnotVector.Count - (knotSpanIndex + 1) + 1 + Degree;

        // Set the knot vector.            
        using (CollectionPool<double, List<double>>.Checkout tempKnots = ObjectPool.CheckoutList<double>(beforeKnotNum, out var beforePKnots, null))
        {
          ArrayListUtils.SetSize(beforePKnots, beforeKnotNum);

          for (int idx = 0; idx <= knotSpanIndex + 1; idx++)
            beforePKnots[idx] = KnotVector[idx];

          // The last knot must match the preceding knot.
          beforePKnots[beforeKnotNum - 1] = beforePKnots[beforeKnotNum - 2];

          // Create the knot vector of the after section
          var tmpHCP = ArrayListUtils.CreateListWithSize(beforeCPNum, 0d);

          int afterKnotsIndex = beforeKnotNum - 1;

          
          // Now we can create the actual curve knots
          
          for (int idx = beforeKnotsIndex - Degree; idx < KnotVector.Count; idx++)
          {
            tmpHCP[(idx - beforeKnotsIndex + Degree) + 1] = KnotVector[idx];
          }

          // The after curve's first knot is duplicated so that its knot vector opens with repeated
          // knots, like the last knot of the before curve.
          tmpHCP[0] = tmpHCP[1];


          // Now the remaining control points are accessable
          int left = KnotVector.Count - afterKnotsIndex;

          // Index of the last control point of the before section; it is shared with the after section.
          int topOfRange = hold.Count - left;

          using (CollectionPool<IwVector4d, List<IwVector4d>>.Checkout temp1 = ObjectPool.CheckoutList<IwVector4d>(topOfRange + 1, out var tmpCP1, null))
          {
            // Set the range to copy and do the copy.
            ArrayListUtils.SetSize(tmpCP1, topOfRange + 1);

            for (int idx = 0; idx <= topOfRange; idx++)
              tmpCP1[idx] = hold[idx];

            int cpsToCopyStartIndex = topOfRange;
            int cpsToCopyEndIndex = hold.Count - 1;

            // Create a new list and copy the appropriate control points over.
            using (CollectionPool<IwVector4d, List<IwVector4d>>.Checkout temp2 = ObjectPool.CheckoutList<IwVector4d>(cpsToCopyEndIndex - cpsToCopyStartIndex + 1, out var tmpCP2, null))
            {
              ArrayListUtils.SetSize(tmpCP2, cpsToCopyEndIndex - cpsToCopyStartIndex + 1);

              for (int idx = cpsToCopyStartIndex; idx <= cpsToCopyEndIndex; idx++)
              {
                tmpCP2[idx - cpsToCopyStartIndex] = hold[idx];
              }

              // Create the new curve...
              newCurve = new IwNurbsCurve(Degree, tmpHCP, tmpCP2, true);

              // Ok, so build/create the Before curve
              KnotVector.Clear();
              KnotVector.AddRange(beforePKnots);
              SetUsingHControlPoints(tmpCP1);
            }
          }
        }
      }
    }

    /// <summary>
    /// Convert a Nurbs curve to power basis (M-BS: "blossom" form)
    /// </summary>
    internal IwVector4d[][] CreatePowerBasisForm()
    {
      // Poweer Basis form consists of a collection of curves, one curve per control point
      //http://en.wikipedia.org/wiki/Monomial_basis "blossom form"

      // Using homogenious points, since they are closer to the implicit requirements of this form
      // anyway
      using (CollectionPool<double, List<double>>.Checkout temp = ObjectPool.CheckoutList<double>(NumberKnots, out var distinctKnots, null))
      {
        GetDistinctKnots(distinctKnots);
        int numberSegments = distinctKnots.Count;

        var bezierPts = new IwVector4d[Degree + 1][] ;

        // A periodic curve has one segment per distinct knot and a clamped one has one fewer,
        // because the last distinct knot only closes a span.
        if (IsPeriodic)
        {
          for (int idx = 0; idx < Degree + 1; idx++)
          {
            bezierPts[idx] = new IwVector4d[numberSegments];
          }
        }
        else
        {
          for (int idx = 0; idx < Degree + 1; idx++)
          {
            bezierPts[idx] = new IwVector4d[numberSegments - 1];
          }
        }

        DecomposeCurve2(ref bezierPts);

        double[][] pMatrix;
        IwNurbsMath.BezierToPowerMatrix(Degree, out pMatrix);

        var bezmat = IwNurbsMath.Mult(pMatrix, bezierPts);

        var bin = IwNurbsMath.BinomialCoeffs(Degree);

        for (int segment = 0; segment < bezmat[0].Length; segment++)
        {
          // The span [k0,k1] is mapped to u = a*t + dur with a=1/(k1-k0) and dur=-k0/(k1-k0). For
          // example, [2,4] gives u = 0.5t - 1.
          double a = 1 / (distinctKnots[segment + 1] - distinctKnots[segment]);
          double dur = -distinctKnots[segment] / (distinctKnots[segment + 1] - distinctKnots[segment]);

          var mat2 = new double[Degree + 1][];
          for (int t = 0; t <= Degree; t++)
          {
            mat2[t] = new double[Degree + 1];

            for (int s = t; s <= Degree; s++)
            {
              // This is the binomial expansion of (a t + dur)^s, where C(s,t) a^t dur^(s-t) is the
              // coefficient of t^t. It turns coefficients in u into coefficients in t.
              mat2[t][s] = bin[s][t] * Math.Pow(a, t) *
              Math.Pow(dur, s - t);
            }
          }

          // A row is read only after its own update, and each later row sums over all columns.
          // Rows overwritten earlier therefore feed into later rows, so the order of these loops
          // matters.
          for (int row = 0; row < mat2.Length; row++)
          {
            var pointRow = new IwVector4d(0, 0, 0, 0);
            for (int col = 0; col < mat2[0].Length; col++)
            {
              pointRow += mat2[row][col] * bezmat[col][segment];
            }
            bezmat[row][segment] = pointRow;
          }
        }

        bezmat = IwNurbsMath.Transpose(bezmat);

        return bezmat;
      }
    }
    #endregion

    /// <summary>
    /// A reversed NURBs curve is equal to setting a param << = 1-param
    /// </summary>
    internal void ReverseParameterization()
    {
      //Here we just flip the knots and the control points.
      var minKnot = KnotVector[0];
      var maxKnot = KnotVector[NumberKnots - 1];
      KnotVector.Reverse();

      //Make all knots nominal---no offset vals
      for (int i = 0; i < NumberKnots; i++)
      {
        // Maps each knot t to min+max-t over the reversed vector, so the domain is unchanged. For
        // example, [0,0,1,3,3] becomes [0,0,2,3,3].
        KnotVector[i] = (minKnot + maxKnot) - KnotVector[i];
      }

      m_controlPoints.Reverse();
      // Weights are reversed together with the points so that each point keeps its weight. An
      // empty list stays empty.
      m_weights.Reverse();
    }

    /// <summary>
    /// A reversed NURBs curve is equal to setting a param << = 1-param
    /// </summary>
    internal static void ReverseParameterization(List<double> knots, List<IwVector4d> controlPoints)
    {
      //Here we just flip the knots and the control points.
      var minKnot = knots[0];
      var maxKnot = knots[knots.Count - 1];
      knots.Reverse();

      //Make all knots nominal---no offset vals
      for (int i = 0; i < knots.Count; i++)
      {
        // The same mapping as the instance version. Homogeneous points carry their own weights, so
        // only the two lists are reversed.
        knots[i] = (minKnot + maxKnot) - knots[i];
      }

      controlPoints.Reverse();
    }
    #endregion
  }
}
