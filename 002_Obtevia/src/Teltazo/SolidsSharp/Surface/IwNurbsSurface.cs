using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia.Utils;
using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Surface
{

  //! <summary>
  //! This is the class for non-uniform rational b-spline (NURBS) surfaces. It uses parametric coordinates 
  //! u and v to describe a surface in space. U is typically used to represent the parametric direction along 
  //! the length of the surface, and v is typically used to represent the parameteric direction along the width 
  //! of the surface.
  //!<br></br>
  //! A NURBS surface uses a third NURBS basis function as well--the weight function. A purely polynomial 
  //! surface is one in which the weight at each control point is one. A NURBS surface is again represented by 
  //! a weighted combination of control points--only now each point has additional information about the 
  //! weighting or influence of each control point at each point on the surface. A very common application 
  //! of this is in the drawing of circles and arcs. Although NURBS surfaces can very accurately represent arcs, 
  //! this can only be accomplished using the weight functions. The weighted combination of functions is mapped 
  //! down to euclidean space only when needed, such as during display operations, as is the case with NURBS curve.
  //!
  //! <para>
  //! The prime constructor is 
  //! <see cref="IwNurbsSurface(List{double}, System.Collections.Generic.List{double}, int, int, Teltazo.SolidsSharp.Core.IwVector3d[,], double[,])"/>. 
  //! </para>
  //! </summary>

  [Serializable]
  public partial class IwNurbsSurface : Core.IwObject
  {
    public Curve.IwNurbsBasis m_uBasis;
    public Curve.IwNurbsBasis m_vBasis;

    internal Core.IwVector3d[,] m_controlPoints;
    internal double[,] m_weights;


    #region Data Accessors
    internal int NumUCtrlPts
    {
      get { return m_uBasis.NumberOfCtrlPnts; }
    }
    internal int NumVCtrlPts
    {
      get { return m_vBasis.NumberOfCtrlPnts; }
    }
    internal System.Collections.Generic.List<double> KnotVectorU
    {
      get { return m_uBasis.KnotVector; }
      set { m_uBasis.KnotVector = value; }
    }
    internal System.Collections.Generic.List<double> KnotVectorV
    {
      get { return m_vBasis.KnotVector; }
      set { m_vBasis.KnotVector = value; }
    }

    public Core.IwVector3d[,] ControlPoints
    {
      get { return m_controlPoints; }
      set { m_controlPoints = value; }
    }
    internal int DegreeU
    {
      get { return m_uBasis.Degree; }
      set { m_uBasis.Degree = value; }
    }
    internal int DegreeV
    {
      get { return m_vBasis.Degree; }
      set { m_vBasis.Degree = value; }
    }
    internal int NumUSpans
    {
      get { return m_uBasis.GetNumberSpans(); }
    }
    internal int NumVSpans
    {
      get { return m_vBasis.GetNumberSpans(); }
    }
    internal int NumUKnots
    {
      get { return m_uBasis.NumberKnots; }
    }
    internal int NumVKnots
    {
      get { return m_vBasis.NumberKnots; }
    }
    public double[,] Weights
    {
      get { return m_weights; }
    }
    #endregion

    /// <summary>
    /// m_controlPoints are divided by the weight to get the Euclidean point, so when weights exist
    /// they are stored premultiplied.
    /// </summary>
    internal Core.IwVector3d GetEuclideanControlPoint(int uIndex, int vIndex)
    {
      if (m_weights is not null)
        return m_controlPoints[uIndex, vIndex] / m_weights[uIndex, vIndex];
      return m_controlPoints[uIndex, vIndex];
    }

    /// <summary>
    /// Without weights every w is 1, so non-rational surfaces read as homogeneous points with unit
    /// weight.
    /// </summary>
    internal IwVector4d GetHomCtrlPt(int uIndex, int vIndex)
    {
      IwVector4d homPt = new IwVector4d(m_controlPoints[uIndex, vIndex], 1);
      if (m_weights is not null)
        homPt.w = m_weights[uIndex, vIndex];
      return homPt;
    }

    /// <summary>
    /// The outer array index is u and the inner index is v. All rows are expected to share the
    /// length of row 0. When rational is false the w values are discarded and the surface becomes
    /// polynomial.
    /// </summary>
    internal void SetUsingHControlPoints(Core.IwVector4d[][] homogeneousControlPoints, bool rational = true)
    {
      int numUControlPts = homogeneousControlPoints.Length;
      int numVControlPts = homogeneousControlPoints[0].Length;

      m_controlPoints = new Core.IwVector3d[numUControlPts, numVControlPts];
      bool hasWeights = false;
      m_weights = null;
      if (rational)
      {
        hasWeights = true;
        m_weights = new double[numUControlPts, numVControlPts];
      }

      for (int u = 0; u < numUControlPts; u++)
      {
        for (int v = 0; v < numVControlPts; v++)
        {
          IwVector4d homPt = homogeneousControlPoints[u][v];
          m_controlPoints[u, v] = new IwVector3d(homPt.x, homPt.y, homPt.z);
          if (hasWeights)
          {
            m_weights[u, v] = homPt.w;
          }
        }
      }

    }

    /// <summary>
    /// Each call returns a fresh jagged array, so callers may modify it without touching this
    /// surface.
    /// </summary>
    internal Core.IwVector4d[][] MakeCopyOfHControlPoints()
    {
      int numUControlPts = NumUCtrlPts;
      int numVControlPts = NumVCtrlPts;
      IwVector4d[][] homCntrlPts = new IwVector4d[numUControlPts][];
      for (int u = 0; u < numUControlPts; u++)
      {
        homCntrlPts[u] = new IwVector4d[numVControlPts];
        if (m_weights is null)
        {
          for (int v = 0; v < numVControlPts; v++)
          {
            IwVector3d euclideanControlPt = m_controlPoints[u, v];
            IwVector4d homPt;
            homPt.x = euclideanControlPt.x;
            homPt.y = euclideanControlPt.y;
            homPt.z = euclideanControlPt.z;
            homPt.w = 1.0;
            homCntrlPts[u][v] = homPt;
          }
        }
        else
        {
          for (int v = 0; v < numVControlPts; v++)
          {
            IwVector3d euclideanControlPt = m_controlPoints[u, v];
            IwVector4d homPt;
            homPt = new IwVector4d(euclideanControlPt.x, euclideanControlPt.y, euclideanControlPt.z, m_weights[u, v]);
            homCntrlPts[u][v] = homPt;
          }
        }
      }


      return homCntrlPts;
    }


    /// <summary>
    /// The control points and weights are stored by reference, not copied, so later edits by the
    /// caller change this surface.
    /// </summary>
    internal IwNurbsSurface(List<double> uVector, List<double> vVector,
      int uDegree, int vDegree, Core.IwVector3d[,] controlPts, double[,] weights = null)
    {
      //NOTE: The Evaluate() function is acting as a bit of a class invariant, so if you add
      //something to the class state, check to see if it will make Evaluate() act erratically.

      m_uBasis = new Curve.IwNurbsBasis(uDegree, uVector);
      m_vBasis = new Curve.IwNurbsBasis(vDegree, vVector);
      m_controlPoints = controlPts;
      m_weights = weights;

    }

    internal IwNurbsSurface(Curve.IwNurbsBasis uBasis, Curve.IwNurbsBasis vBasis,
      Core.IwVector4d[][] controlPts)
    {
      m_uBasis = new Curve.IwNurbsBasis(uBasis);
      m_vBasis = new Curve.IwNurbsBasis(vBasis);

      SetUsingHControlPoints(controlPts, true);
    }

    internal IwNurbsSurface(List<double> uVector, List<double> vVector,
      int uDegree, int vDegree, IwVector4d[][] controlPts)
    {
      //NOTE: The Evaluate() function is acting as a bit of a class invariant, so if you add
      //something to the class state, check to see if it will make Evaluate() act erratically.

      m_uBasis = new Curve.IwNurbsBasis(uDegree, uVector);
      m_vBasis = new Curve.IwNurbsBasis(vDegree, vVector);

      SetUsingHControlPoints(controlPts, rational: true);

    }

    //! <summary>
    //! The copy constructor for NURBS surfaces inside the toolkit. </summary>
    //! <param name="surf"> The NURBS surface to be copied.</param>
    internal IwNurbsSurface(IwNurbsSurface surf)
    {
      m_uBasis = new Curve.IwNurbsBasis(surf.m_uBasis);
      m_vBasis = new Curve.IwNurbsBasis(surf.m_vBasis);

      int numU = surf.NumUCtrlPts;
      int numV = surf.NumVCtrlPts;

      this.m_controlPoints = new Core.IwVector3d[numU, numV];

      // Array.Copy on a 2-D array copies in row-major order. This requires the source dimensions
      // to equal numU by numV, or the layout will shift.
      Array.Copy(surf.ControlPoints, m_controlPoints, surf.ControlPoints.Length);

      m_weights = null;
      if (surf.Weights is not null)
      {
        m_weights = new double[numU, numV];
        Array.Copy(surf.Weights, m_weights, surf.Weights.Length);
      }
    }

    #region Creation Operations.

    internal static void CreateBilinearSurface(IwVector3d u0v0Corner, IwVector3d u1v0Corner,
      IwVector3d u0v1Corner, IwVector3d u1v1Corner, out IwNurbsSurface resultSurface)
    {
      // The index is [u, v], so the corner arguments are mapped to the matching u and v ends.
      IwVector3d[,] controlPts = new IwVector3d[2, 2];
      controlPts[0, 0] = u0v0Corner;
      controlPts[0, 1] = u0v1Corner;
      controlPts[1, 0] = u1v0Corner;
      controlPts[1, 1] = u1v1Corner;

      // The knots {0,0,1,1} with degree 1 give a single linear span over the range 0 to 1 in each
      // direction.
      System.Collections.Generic.List<double> uVec = new System.Collections.Generic.List<double>(4) { 0, 0, 1, 1 };
      System.Collections.Generic.List<double> vVec = new System.Collections.Generic.List<double>(4) { 0, 0, 1, 1 };

      resultSurface = new IwNurbsSurface(uVec, vVec, 1, 1, controlPts);
    }

    internal static void CreateSwungSurface(Curve.IwNurbsCurve sectionCurve, Curve.IwNurbsCurve trajectoryCurve,
       double scaleFactor, out IwNurbsSurface newSurf)
    {
      IwVector4d[][] controlPoints = new IwVector4d[sectionCurve.NumberControlPoints][];

      int vDim = trajectoryCurve.NumberControlPoints;
      for (int uIndex = 0; uIndex < controlPoints.Length; uIndex++)
      {
        controlPoints[uIndex] = new IwVector4d[vDim];
        for (int vIndex = 0; vIndex < vDim; vIndex++)
        {
          double sectionWeight = 1;
          if (sectionCurve.IsRational()) sectionWeight = sectionCurve.Weights[uIndex];
          double trajWeight = 1;
          if (trajectoryCurve.IsRational()) trajWeight = trajectoryCurve.Weights[vIndex];

          // The weight is the product of the section weight and the trajectory weight. It
          // multiplies all three coordinates so the stored point stays homogeneous.
          double weight = sectionWeight * trajWeight; //Calculate weight on a point as product of the weights in the u and v directions.

          // The cast divides out the weight (HomMap), so these are Euclidean x, y, z.
          IwVector3d uCntrlPnt = (IwVector3d)sectionCurve.GetHomCtrlPt(uIndex);
          IwVector3d vCntrlPnt = (IwVector3d)trajectoryCurve.GetHomCtrlPt(vIndex);

          // The section x is the radius applied to the trajectory's x/y direction, and the section
          // z is the height. scaleFactor scales only the radial x and y, never z.
          controlPoints[uIndex][vIndex] = new IwVector4d(weight * scaleFactor * uCntrlPnt.x * vCntrlPnt.x,
            weight * scaleFactor * uCntrlPnt.x * vCntrlPnt.y,
            weight * uCntrlPnt.z,
            weight);
        }
      }

      // U follows the section and v follows the trajectory. The knot lists are passed by
      // reference, so the surface may share them with the curves.
      newSurf = new IwNurbsSurface(sectionCurve.KnotVector, trajectoryCurve.KnotVector,
        sectionCurve.Degree, trajectoryCurve.Degree, controlPoints);
    }

    internal static void NoScaling(double param, out Core.IwVector3d vector)
    {
      //param not required.
      vector = new Core.IwVector3d(1, 1, 1);
    }

    private static void SweepSurface1(Curve.IwNurbsCurve trajectory, Curve.IwNurbsCurve sectionCurve,
      VecValueFunc calculateZAxis, VecValueFunc scalingVector, int numberOfSections, bool doTranslationalSweep,
      out List<double> knots, out List<double> parameters, out IwVector4d[][] controlPoints)
    {
      //Default implementaion of Crv_Sweep_Special.

      //Get knots from trajectory curve and add more if necessary.
      int trajDegree = trajectory.Degree;
      knots = trajectory.KnotVector;
      // The knot count must exceed numberOfSections + degree. For a degree-2 curve with 6 knots
      // and 5 sections, 6 <= 7, so 2 knots get inserted.
      if (trajectory.NumberKnots <= numberOfSections + trajDegree) //If the number of sections and trajectory degree are greater than the number of knots in the trajectory,
      {
        List<double> newKnots = new List<double>();
        for (int i = 0; i < knots.Count; i++)
        {
          newKnots.Add(knots[i]);
        }

        int spanToFind = 0;
        // This inserts enough knots to bring the count to numberOfSections + degree + 1. Each pass
        // splits the widest current span at its midpoint.
        for (int numAdded = numberOfSections + trajDegree - trajectory.NumberKnots + 1; numAdded > 0; numAdded--)
        {
          double increment = 0;
          // spanToFind is not reset between passes. Because increment starts at 0 and every span
          // is at least 0, a fully collapsed vector keeps the previous index.
          for (int i = 0; i < newKnots.Count - 1; i++)
          {
            if (newKnots[i + 1] - newKnots[i] > increment)
            {
              increment = newKnots[i + 1] - newKnots[i];
              spanToFind = i;
            }
          }
          double newKnot = newKnots[spanToFind] + (increment / 2.0);
          newKnots.Insert(spanToFind + 1, newKnot);
        }

        knots = ArrayListUtils.CreateListWithSize<double>(newKnots.Count, 0);
        for (int i = 0; i < newKnots.Count; i++)
        {
          knots[i] = newKnots[i];
        }
      }
      else if (trajectory.NumberKnots > numberOfSections + trajDegree + 1)
      {
        // When the trajectory has more knots than needed, the section count is raised to match the
        // control-point count of the trajectory.
        numberOfSections = trajectory.NumberKnots - trajDegree - 1;
      }

      parameters = new List<double>(); //Parameters at which to evaluate the sectionCurve to find each section.
      parameters.Add(0);
      double knotAccumulator = 0;
      // Interior parameters are averages of degree consecutive knots. For knots {0,0,0,0.5,1,1,1}
      // with degree 2, the parameters are 0, 0.25, 0.75, 1.
      for (int i = 1; i < numberOfSections - 1; i++)
      {
        knotAccumulator = 0;
        for (int j = 1; j <= trajDegree; j++)
        {
          knotAccumulator += knots[i + j];
        }
        parameters.Add(knotAccumulator / trajDegree);
      }
      parameters.Add(1);

      int numSecCntrlPts = sectionCurve.NumberControlPoints; //The number of control points in the cross-sections--which are a circle.
      IwVector4d[][] sectionCntrlPts = new IwVector4d[numberOfSections][];
      for (int i = 0; i < sectionCntrlPts.Length; i++)
      {
        sectionCntrlPts[i] = new IwVector4d[numSecCntrlPts];
      }

      //Create sectionCntrlPts[numberOfSections][], or a 2d array of the eculdean control points of the sections.
      IwVector3d[] secCntrlPtsAry = new IwVector3d[numSecCntrlPts];
      for (int i = 0; i < numberOfSections; i++)
      {
        //Get the original section control points as Euclidean points.
        for (int j = 0; j < secCntrlPtsAry.Length; j++)
        {
          secCntrlPtsAry[j] = (IwVector3d)sectionCurve.GetHomCtrlPt(j);
        }

        IwVector3d derivativeVector = new IwVector3d(1, 1, 1);
        if (scalingVector is not null)
        {
          scalingVector(parameters[i], out derivativeVector);
        }
        //Check to make sure scale factors won't result in values too near zero.
        if (Math.Abs(derivativeVector.x) < 1e-10 ||
          Math.Abs(derivativeVector.y) < 1e-10 ||
          Math.Abs(derivativeVector.z) < 1e-10)
        {
          derivativeVector = new IwVector3d(1, 1, 1);
        }

        //Scale the euclidean control points according to some function.
        for (int j = 0; j < numSecCntrlPts; j++)
        {
          secCntrlPtsAry[j].x = secCntrlPtsAry[j].x * derivativeVector.x;
          secCntrlPtsAry[j].y = secCntrlPtsAry[j].y * derivativeVector.y;
          secCntrlPtsAry[j].z = secCntrlPtsAry[j].z * derivativeVector.z;
        }

        //Create a coordinate system at the point touching the [numberOfSections]th section on the trajectory curve.
        //If there's a tangent line to this curve, let the secondary axis to this new coordinate system be this tangent line.
        IwVector3d pointVector = new IwVector3d(1, 1, 1);
        IwVector3d curveVector = new IwVector3d(1, 1, 1);
        IwVector3d[] partialDerivatives = new IwVector3d[2];
        trajectory.Evaluate(parameters[i], 1, true, partialDerivatives);
        pointVector = partialDerivatives[0];

        IwAxis2Placement sweepWorkPlane;
        if (doTranslationalSweep)
        {
          sweepWorkPlane = new IwAxis2Placement(pointVector, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0));
        }
        else
        {
          calculateZAxis(parameters[i], out IwVector3d wTMinus);
          curveVector = partialDerivatives[1];
          wTMinus.CrossProduct(curveVector, out IwVector3d tMinus);
          // If the frame would be degenerate, this falls back to world axes at the curve point
          // rather than building a singular placement.
          if (tMinus.Length() < 1e-10 || //The axes are degenerate if any axis has too small a length (<1e-10).
            curveVector.Length() < 1e-10 ||
            wTMinus.Length() < 1e-10)
          {
            sweepWorkPlane = new IwAxis2Placement(pointVector, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0));
          }
          else
          {
            sweepWorkPlane = new IwAxis2Placement(pointVector, curveVector, tMinus);
          }
        }

        //Move each control point from the local system to the global world system.
        for (int j = 0; j < numSecCntrlPts; j++)
        {
          //Convert the cross section's control point to a point expressed in terms of a world coordinate system.
          sweepWorkPlane.TransformPoint(secCntrlPtsAry[j], out secCntrlPtsAry[j]);
        }

        //Store the control points of this section as 4d points.
        for (int j = 0; j < numSecCntrlPts; j++)
        {
          sectionCntrlPts[i][j] = secCntrlPtsAry[j].CreateVector4d();
          //Each point is currently expressed as euclidean 3d points.
          //Convert to homogenous coordinates, by multiplying by the weight.
          //The weight is 1 for non-rational sections.
          double sectionWeight = 1;
          if (sectionCurve.IsRational())
          {
            sectionWeight = sectionCurve.Weights[j];
          }
          // Scaling the Euclidean point by the weight gives the homogeneous form (wx, wy, wz, w),
          // assuming CreateVector4d sets w to 1.
          sectionCntrlPts[i][j] = sectionCntrlPts[i][j] * sectionWeight;
        }

        //If rational, multiply by the weights of the projection curve.
        if (trajectory.IsRational())
        {
          IwVector4d projPoint;
          // The weight of the trajectory at the section parameter multiplies the whole row, so
          // each surface weight is a product of the section and trajectory weights.
          trajectory.ComputePoint4d(parameters[i], out projPoint);
          double trajectoryWeight = projPoint.w;

          for (int j = 0; j < numSecCntrlPts; j++)
          {
            sectionCntrlPts[i][j] = sectionCntrlPts[i][j] * trajectoryWeight;
          }
        } //end if curve is rational

      }//end for the number of sections

      //Global Curve Interpolate Every Curve Row.
      controlPoints = new IwVector4d[numberOfSections][];
      for (int i = 0; i < controlPoints.Length; i++)
      {
        controlPoints[i] = new IwVector4d[numSecCntrlPts];
      }

      // This buffer holds one column, meaning the same control point index taken across all
      // sections, not knots. Each column is interpolated through the section parameters.
      IwVector4d[] sectionKnotVector = new IwVector4d[sectionCntrlPts.Length];
      for (int i = 0; i < numSecCntrlPts; i++)
      {
        for (int j = 0; j < sectionKnotVector.Length; j++)
        {
          sectionKnotVector[j] = sectionCntrlPts[j][i];
        }
        // Interpolation runs in homogeneous space so the weights are blended along the sweep
        // direction as well.
        IwNurbsCurve.GlobalCurveInterp(sectionKnotVector, trajDegree, parameters, null, out IwNurbsCurve tempCurve);
        for (int j = 0; j < sectionKnotVector.Length; j++)
        {
          controlPoints[j][i] = tempCurve.GetHomCtrlPt(j);
        }
      }
    } //end SweepSurface1 method

    private static void SweepSurface2(Curve.IwNurbsCurve trajectory, Curve.IwNurbsCurve sectionCurve,
      VecValueFunc calculateZAxis, VecValueFunc scalingVector, int degree, int numberOfSections,
      out List<double> knots, out IwVector4d[][] controlPoints)
    {


      double[] parameters = new double[numberOfSections + 1];
      List<double> spanArcLengths = new List<double>();
      // The span arc lengths are computed once and reused for both the total length and every
      // parameter lookup.
      trajectory.ComputeArcLengthOfSpans(20, spanArcLengths);
      double trajectoryLength;
      trajectory.FindArcLength(10, trajectory.KnotVector[trajectory.NumberKnots - 1],
        spanArcLengths, out trajectoryLength);
      // Sections are spaced evenly by arc length. numberOfSections + 1 parameters cover both ends,
      // so a length of 10 with 4 sections gives stations at 0, 2.5, 5, 7.5 and 10.
      double arcLengthIncrement = trajectoryLength / numberOfSections;

      //Subdivide the trajectory curve into [numberOfSections] parts so there is 1 section every [arcLengthIncrement] arc length.
      //Essentially, this operation moves the sections along the trajectory like trains along train tracks.
      for (int i = 0; i < numberOfSections + 1; i++)
      {
        parameters[i] = trajectory.FindParam(i * arcLengthIncrement, spanArcLengths);
      }

      int numSecCntrlPts = sectionCurve.NumberControlPoints;
      //sectionCntrlPts[section number][point number]
      IwVector4d[][] sectionCntrlPts = new IwVector4d[numberOfSections + 1][];

      for (int i = 0; i < sectionCntrlPts.Length; i++)
      {
        sectionCntrlPts[i] = new IwVector4d[numSecCntrlPts];
      }

      //Rotate and orient each section according to the trajectory curve.
      IwVector3d[] secCntrlPtsAry = new IwVector3d[numSecCntrlPts];
      for (int i = 0; i <= numberOfSections; i++) //For each section 
      {
        //Copy the Euclidean cross section points themselves without the weights.
        //Note: these euclidean points are kept in euclidean space so the scaling factor can be multiplied without artifacts showing up.
        for (int j = 0; j < secCntrlPtsAry.Length; j++)
        {
          secCntrlPtsAry[j] = sectionCurve.ControlPoints[j];
        }

        //Scale the points.
        IwVector3d scaleVector = new IwVector3d(1, 1, 1);
        // Unlike SweepSurface1, scalingVector is called without a null check and near-zero scales
        // are not guarded here.
        scalingVector(parameters[i], out scaleVector);
        for (int j = 0; j < numSecCntrlPts; j++)
        {
          secCntrlPtsAry[j].x = secCntrlPtsAry[j].x * scaleVector.x;
          secCntrlPtsAry[j].y = secCntrlPtsAry[j].y * scaleVector.y;
          secCntrlPtsAry[j].z = secCntrlPtsAry[j].z * scaleVector.z;
        }

        //Create a coordinate system at the point touching the [numberOfSections]th section on the trajectory curve.
        //If there's a tangent line to this curve, let the secondary axis to this new coordinate system be this tangent line.
        IwVector3d[] partialDerivatives = new IwVector3d[2];
        trajectory.Evaluate(parameters[i], 1, true, partialDerivatives);
        IwVector3d pointVector = partialDerivatives[0];
        IwVector3d curveVector = partialDerivatives[1];
        // A zero vector is left as it is rather than unitized, so the placement is built from
        // whatever length remains.
        if (curveVector.Length() != 0)
        {
          curveVector.Unitize();
        }
        calculateZAxis(parameters[i], out IwVector3d wTMinus);
        if (wTMinus.Length() != 0)
        {
          wTMinus.Unitize();
        }
        curveVector.CrossProduct(wTMinus, out IwVector3d tMinus);
        IwAxis2Placement sweepWorkPlane = new IwAxis2Placement(pointVector, curveVector, tMinus);
        // The placement is inverted, so points are mapped into the local frame rather than out of
        // it.
        sweepWorkPlane.Invert();

        //Move each control point from the global system to the local world system.
        for (int j = 0; j < numSecCntrlPts; j++)
        {
          //Convert the cross section's control point to a point expressed in terms of the user's cartesian coordinate system.
          sweepWorkPlane.TransformPoint(secCntrlPtsAry[j], out secCntrlPtsAry[j]);
        }

        //Store the control points of this section as 4d points.
        for (int j = 0; j < numSecCntrlPts; j++)
        {
          sectionCntrlPts[i][j] = secCntrlPtsAry[j].CreateVector4d();
          //Each point is currently expressed as euclidean 3d points.
          //Convert to homogenous coordinates, by multiplying by the weight.
          sectionCntrlPts[i][j] = sectionCntrlPts[i][j] * sectionCurve.Weights[j];
        }

        //If rational, multiply by the weights of the projection curve.
        if (trajectory.IsRational())
        {
          IwVector4d projPoint;
          trajectory.ComputePoint4d(parameters[i], out projPoint);

          for (int j = 0; j < numSecCntrlPts; j++)
          {
            sectionCntrlPts[i][j] = sectionCntrlPts[i][j] * projPoint.w;
          }
        } //end if curve is rational

      }//end for the number of sections

      //Here we compute a new set of knots based on the geometric distance between points along the v direction.
      controlPoints = new IwVector4d[numberOfSections + 1][];
      for (int i = 0; i < controlPoints.Length; i++)
      {
        controlPoints[i] = new IwVector4d[numSecCntrlPts];
      }

      List<double> currKnots = new List<double>();
      currKnots.Add(0);
      double[] cumArcLengthAry = new double[numSecCntrlPts];

      for (int j = 0; j < numSecCntrlPts; j++)
      {
        double knotAccumulator = 0;
        for (int i = 1; i <= numberOfSections; i++)
        {
          // The first index selects the section and the second selects the control point. The loop
          // runs i from 1 to numberOfSections, so it sums the distances between the j-th control
          // points of consecutive sections.
          knotAccumulator += IwNurbsMath.Distance4d(sectionCntrlPts[i - 1][j],
              sectionCntrlPts[i][j]);
        }
        cumArcLengthAry[j] = knotAccumulator;
      }

      // One interior knot is added for each section from 1 to numberOfSections - 1, and the list
      // ends with 1.
      for (int i = 1; i < numberOfSections; i++)
      {
        double knotAccumulator = 0;
        for (int j = 0; j < numSecCntrlPts; j++)
        {
          knotAccumulator += IwNurbsMath.Distance4d(sectionCntrlPts[i][j],
              sectionCntrlPts[i - 1][j]) / cumArcLengthAry[j];
        }
        // Each interior knot is the previous knot plus the normalized chord steps averaged over
        // numSecCntrlPts + 1. For example, 3 points with steps of 0.5 each give 0.5*3/4 = 0.375.
        currKnots.Add((1.0 / (numSecCntrlPts + 1.0)) * knotAccumulator + currKnots[i - 1]);
      }

      currKnots.Add(1);

      // The knot list is sized to n + degree + 1 for n sections. With 5 sections and degree 3 that
      // gives 9 knots.
      knots = ArrayListUtils.CreateListWithSize<double>(sectionCntrlPts.Length + degree + 1, 0);
      Curve.IwNurbsCurve.ComputeKnotVector(currKnots, degree, false, false, knots);

      IwVector4d[] cntrlPnts = new IwVector4d[sectionCntrlPts.Length];
      for (int j = 0; j < numSecCntrlPts; j++)
      {
        for (int i = 0; i < cntrlPnts.Length; i++)
        {
          cntrlPnts[i] = sectionCntrlPts[i][j];
        }

        IwNurbsCurve.GlobalCurveInterp(cntrlPnts, degree, currKnots, null, out IwNurbsCurve tempCurve);

        for (int i = 0; i < cntrlPnts.Length; i++)
        {
          controlPoints[i][j] = tempCurve.GetHomCtrlPt(i);
        }
      }
    }
    internal static void CreateLinearSweep(Curve.IwNurbsCurve curveToSweep, IwVector3d sweepVector,
      out IwNurbsSurface newBSplineSurface)
    {
      IwVector4d[][] controlPoints = new IwVector4d[curveToSweep.NumberControlPoints][];

      for (int uIndex = 0; uIndex < curveToSweep.NumberControlPoints; uIndex++)
      {
        controlPoints[uIndex] = new IwVector4d[2];
        controlPoints[uIndex][0] = curveToSweep.GetHomCtrlPt(uIndex);

        double weight = curveToSweep.GetHomCtrlPt(uIndex).w;
        // The offset is multiplied by the weight so that, after dividing by w, every Euclidean
        // point moves by exactly sweepVector.
        controlPoints[uIndex][1] = curveToSweep.GetHomCtrlPt(uIndex) +
          new IwVector4d(weight * sweepVector.x, weight * sweepVector.y, weight * sweepVector.z, 0);
      }

      // The sweep direction is linear (degree 1) with knots {0,0,1,1}, which gives two rows of
      // control points.
      newBSplineSurface = new IwNurbsSurface(curveToSweep.KnotVector,
        new System.Collections.Generic.List<double>(4) { 0, 0, 1, 1 },
        curveToSweep.Degree, 1, controlPoints);
    }
    #endregion

    internal IwNurbsSurface CreateMirrorSurface(IwAxis2Placement mirrorPlane)
    {
      // Reflection reverses orientation, so the u knots are mirrored and the u control-point order
      // is reversed together to keep the parameterization consistent.
      m_uBasis.MirrorKnots(out var newUVector);
      System.Collections.Generic.List<double> newVVector = new System.Collections.Generic.List<double>(m_vBasis.KnotVector);

      IwVector4d[][] mirrorCntrlPnts = new IwVector4d[ControlPoints.GetLength(0)][];

      for (int u = 0; u < ControlPoints.GetLength(0); u++)
      {
        mirrorCntrlPnts[u] = new IwVector4d[NumVCtrlPts];

        for (int v = 0; v < NumVCtrlPts; v++)
        {
          double weight = this.GetHomCtrlPt(NumUCtrlPts - 1 - u, v).w;
          // The point is mirrored in Euclidean space and then re-multiplied by its original
          // weight, keeping the weight unchanged.
          mirrorCntrlPnts[u][v] = weight * mirrorPlane.MirrorPoint(GetEuclideanControlPoint(NumUCtrlPts - 1 - u, v))
            .CreateVector4d();
        }
      }

      IwNurbsSurface mirrorSurface = new IwNurbsSurface(newUVector, newVVector,
        DegreeU, DegreeV, mirrorCntrlPnts);
      return mirrorSurface;
    }

    internal void EvaluatePoint(IwVector2d uvParam, out IwVector3d point)
    {
      // Algorithm A3.5 in "The Nurbs Book"(Piegl, Tiller)
      Span<double> nu = stackalloc double[32];
      Span<double> nv = stackalloc double[32];

      int uDegree = m_uBasis.m_degree;
      int vDegree = m_vBasis.m_degree;
      m_uBasis.ComputeBasisFcns(uvParam.x, nu, out var uSpan);
      m_vBasis.ComputeBasisFcns(uvParam.y, nv, out var vSpan);
      Span<IwVector4d> tmp = stackalloc IwVector4d[32];

      IwVector4d homPt;
      // Locate homogeneous control point in C array format.
      int uIndex = uSpan - uDegree;
      int vIndex = vSpan - vDegree;
      for (int l = 0; l <= vDegree; l++)
      {
        // First pass: each of the v-rows is reduced in u. Second pass: the results are combined in
        // v, giving O(p*q) work.
        homPt.x = homPt.y = homPt.z = homPt.w = 0.0;
        int vFinal = vIndex + l;
        for (int k = 0; k <= uDegree; k++)
        {
          int uFinal = uIndex + k;
          IwVector3d point3 = m_controlPoints[uFinal, vFinal];
          double basFcn = nu[k];
          homPt.x += basFcn * point3.x;
          homPt.y += basFcn * point3.y;
          homPt.z += basFcn * point3.z;
          if (m_weights is not null)
            homPt.w += basFcn * m_weights[uFinal, vFinal];
        }
        tmp[l] = homPt;
      }

      homPt.x = homPt.y = homPt.z = homPt.w = 0.0;
      for (int l = 0; l <= vDegree; l++)
      {
        double basFcn = nv[l];
        IwVector4d temp = tmp[l];
        homPt.x += basFcn * temp.x;
        homPt.y += basFcn * temp.y;
        homPt.z += basFcn * temp.z;
        if (m_weights is not null)
          homPt.w += basFcn * temp.w;
      }

      if (m_weights is null)
      {
        point.x = homPt.x;
        point.y = homPt.y;
        point.z = homPt.z;
      }
      else
      {
        point = homPt.HomMap();
      }
    }

    internal void EvaluateCurveOnSurface(IwSrfParamType direction, double param,
      List<IwVector3d> curvePoints, List<double> curveWeights)
    {
      Span<double> basisFcns = stackalloc double[32];
      int uDegree = m_uBasis.m_degree;
      int vDegree = m_vBasis.m_degree;

      if (direction == IwSrfParamType.UDirection)
      {
        int numVCtrlPoints = NumVCtrlPts;

        // The output holds one point per control point in the opposite direction, giving the
        // control polygon of the iso-curve. curveWeights is sized and filled only for rational
        // surfaces.
        ArrayListUtils.SetSize(curvePoints, numVCtrlPoints);
        if (m_weights is not null)
          ArrayListUtils.SetSize(curveWeights, numVCtrlPoints);

        m_uBasis.ComputeBasisFcns(param, basisFcns, out int uSpan);

        double weight = 0.0;
        IwVector3d point4;
        int uIndex = uSpan - uDegree;
        for (int i = 0; i < numVCtrlPoints; i++)
        {
          weight = 0;
          point4.x = point4.y = point4.z = 0.0;
          for (int j = 0; j <= uDegree; j++)
          {
            int srfUIndex = uIndex + j;
            IwVector3d cntrlPoint3 = m_controlPoints[srfUIndex, i];
            double basFcn = basisFcns[j];
            point4.x = point4.x + basFcn * cntrlPoint3.x;
            point4.y = point4.y + basFcn * cntrlPoint3.y;
            point4.z = point4.z + basFcn * cntrlPoint3.z;
            if (m_weights is not null)
              weight += basFcn * m_weights[srfUIndex, i];
          }

          // The points stay in homogeneous (weight-multiplied) form, with the matching weights in
          // curveWeights.
          curvePoints[i] = point4;
          if (m_weights is not null)
            curveWeights[i] = weight;
        }
      }
      else
      {
        int numUCtrlPoints = NumUCtrlPts;

        ArrayListUtils.SetSize(curvePoints, numUCtrlPoints);
        if (m_weights is not null)
          ArrayListUtils.SetSize(curveWeights, numUCtrlPoints);

        m_vBasis.ComputeBasisFcns(param, basisFcns, out var vSpan);

        double weight = 0.0;
        IwVector3d mid;
        int vIndex = vSpan - vDegree;
        for (int i = 0; i < numUCtrlPoints; i++)
        {
          weight = 0;
          mid.x = mid.y = mid.z = 0.0;
          for (int j = 0; j <= vDegree; j++)
          {
            int srfVIndex = vIndex + j;
            IwVector3d cntrlPoint3 = m_controlPoints[i, srfVIndex];
            double basFcn = basisFcns[j];
            mid.x = mid.x + basFcn * cntrlPoint3.x;
            mid.y = mid.y + basFcn * cntrlPoint3.y;
            mid.z = mid.z + basFcn * cntrlPoint3.z;
            if (m_weights is not null)
              weight += basFcn * m_weights[i, srfVIndex];
          }

          curvePoints[i] = mid;
          if (m_weights is not null)
            curveWeights[i] = weight;
        }
      }
    }

    internal void EvaluateUPartial(IwVector2d uv, out IwVector3d du)
    {
      int maxEvalOrder = 8; //Only eval orders 0 and 1 are needed here.
      // The 8x8 grid matches the size that Evaluate receives. Entry [k, l] holds the derivative of
      // order k in u and order l in v.
      Span<IwVector3d> pointsSpan = stackalloc IwVector3d[maxEvalOrder * maxEvalOrder];
      Span2d<IwVector3d> span2D = new(pointsSpan, maxEvalOrder, maxEvalOrder);

      Evaluate(uv, 1, span2D); //Eval order 0 is position, because the 1st deriv is only partial--the zero-th is included.

      // Entry [1, 0] is the first partial derivative in u.
      du = span2D[1, 0];
    }
    internal void EvaluateVPartial(IwVector2d uv, out IwVector3d dv)
    {
      int maxEvalOrder = 8; //Only eval orders 0 and 1 are needed here.
      Span<IwVector3d> pointsSpan = stackalloc IwVector3d[maxEvalOrder * maxEvalOrder];
      Span2d<IwVector3d> span2D = new(pointsSpan, maxEvalOrder, maxEvalOrder);

      Evaluate(uv, 1, span2D);
      // Entry [0, 1] is the first partial derivative in v.
      dv = span2D[0, 1];
    }

    /// <summary>
    /// uFromLeft and vFromLeft are not passed to Evaluate, so the side from which derivatives are
    /// taken at knots is decided by Evaluate alone.
    /// </summary>
    internal void Evaluate1stDerivatives(IwVector2d uv, bool uFromLeft, bool vFromLeft,
      out IwVector3d pnt, out IwVector3d du, out IwVector3d dv)
    {
      int maxEvalOrder = 8; //Only eval orders 0 and 1 are needed here.
      Span<IwVector3d> pointsSpan = stackalloc IwVector3d[maxEvalOrder * maxEvalOrder];
      Span2d<IwVector3d> span2D = new(pointsSpan, maxEvalOrder, maxEvalOrder);

      Evaluate(uv, 1, span2D);
      pnt = span2D[0, 0];
      du = span2D[1, 0];
      dv = span2D[0, 1];
    }
  }
}
