using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Performance
{
  public class IwSPGlobalSolverRef : IwGlobalSolverRef
  {
    private IwExtent2d m_crUVDomain;
    /// <summary>
    /// The last base argument is 2 here and 3 in the curve-surface solvers.
    /// </summary>
    public IwSPGlobalSolverRef(IwVector3d rSolverPoint, IwTreeRef<int> pSurfaceTree, IwExtent2d crUVDomain)
      : base(rSolverPoint, pSurfaceTree, 2)
    {
      this.m_crUVDomain = crUVDomain;
    }
    /// <summary>
    /// Reinitialises the solver for another point and surface tree, with exactly one tree and one
    /// variable.
    /// </summary>
    public void Init(IwVector3d rSolverPoint, IwTreeRef<int> pSurfaceTree, IwExtent2d crUVDomain)
    {
      this.m_apTrees[0] = pSurfaceTree;
      this.m_vSolverPoint = rSolverPoint;
      this.m_lNumTrees = 1;
      this.m_lNumVariables = 1;
      this.m_crUVDomain = crUVDomain;
    }

    /// <summary>
    /// Point-surface answers on a leaf patch: Newton from the patch's guesses (and the patch
    /// boundary where the cache asks for it) for Minimize, Maximize, Normalize and Intersect;
    /// u, v in slots 0 and 1, value = distance; answers outside a trimmed face are dropped.
    /// </summary>
    public override void LocalSolveTree(int node, out bool rbNeedsMoreSubdivision)
    {
      rbNeedsMoreSubdivision = false;
      if (!my_surface_node(m_apTrees[0], node, m_crUVDomain, out IwTreeNodeRef<int> nodeRef, out IwSurfaceCacheRef cache,
        out IwPatchRef patch, out IwExtent2d domain, out IwContinuityPair uConts, out IwContinuityPair vConts))
        return;
      // The surfaces' local point solve minimizes for an intersection; the answers within the
      // tolerance are the intersections.
      bool bIntersect = m_eSolverOperation == IwSolverOperationType.Intersect;
      var found = new List<IwSolution>(4);
      IwSurface.my_sp_local_solve_ref(nodeRef, patch, domain, uConts, vConts, m_vSolverPoint, m_d3dTolerance,
        bIntersect ? IwSolverOperationType.Minimize : m_eSolverOperation, true, cache.ProcessBoundaryLimitsFlag, found);
      foreach (IwSolution s in found)
      {
        if (bIntersect && s.m_vStart.m_dSolutionValue > m_d3dTolerance)
          continue;
        if (!my_is_inside_trim(nodeRef, s.m_vStart[0], s.m_vStart[1]))
          continue;
        IwSolution solution = s;
        // Newton does not clamp a periodic parameter, so an answer that ran past the domain is
        // wrapped back by the period (e.g. u = -360 or 720 on a sphere is u = 0).
        var uv = new IwVector2d(s.m_vStart[0], s.m_vStart[1]);
        if (!m_crUVDomain.ContainsPoint2d(uv))
        {
          uv = cache.Surface.PeriodicUVDomain.NormalizePoint(uv);
          solution.m_vStart[0] = uv.x;
          solution.m_vStart[1] = uv.y;
        }
        solution.m_eSolutionType = IwSolutionType.SingleValue;
        solution.m_lNumVariables = 2;
        solution.m_lNumObjects = 1;
        solution.m_apObjects[0] = cache.Surface;
        AddSortedSolution(solution, IwSortKeyType.BySolutionValue);
      }
    }
  }
  public class IwLSIGlobalSolverRef : IwGlobalSolverRef
  {
    public IwExtent2d m_crUVDomain;
    public IwVector3d m_vLinePoint;
    public IwVector3d m_vLineVector;
    public bool m_bHasLineInterval;
    public IwExtent1d m_crLineInterval;
    public bool m_bRayFire;
    public double m_dDistanceTolerance;
    private IwVector3d[] sPnts = new IwVector3d[6];
    private IwVector3d[] sVecs = new IwVector3d[6];
    private IwVector2d[] sUVGuesses = new IwVector2d[6];
    private double[] sTGuesses = new double[6];

    public IwLSIGlobalSolverRef()
    {
    }

    public IwLSIGlobalSolverRef(IwTreeRef<int> pSurfaceTree, IwExtent2d crUVDomain, IwVector3d crLinePoint, IwVector3d crLineVector, IwExtent1d? cpLineInterval, bool bRayFire, double dDistanceTolerance)
      : base(pSurfaceTree, 2)
    {
      this.m_crUVDomain = crUVDomain;
      this.m_vLinePoint = crLinePoint;
      this.m_vLineVector = crLineVector;
      // A null interval leaves m_crLineInterval at its prior value; m_bHasLineInterval tells
      // callers whether it holds meaning.
      if (cpLineInterval != null)
      {
        this.m_bHasLineInterval = true;
        this.m_crLineInterval = cpLineInterval.Value;
      }
      else
      {
        this.m_bHasLineInterval = false;
      }
      this.m_bRayFire = bRayFire;
      this.m_dDistanceTolerance = dDistanceTolerance;
    }

    /// <summary>
    /// Line-surface intersection points on a leaf patch: Newton on S(u, v) - (P + t V) = 0 from
    /// the patch's centre and corners (t from projecting the guess point on the line), inside
    /// the patch, the line interval and, for a ray, t >= 0. Slots t, u, v; the value is the
    /// distance along the ray for a ray fire, else the distance of the points (within the
    /// distance tolerance). Answers outside a trimmed face and repeats are dropped.
    /// </summary>
    public override void LocalSolveTree(int node, out bool rbNeedsMoreSubdivision)
    {
      rbNeedsMoreSubdivision = false;
      if (!my_surface_node(m_apTrees[0], node, m_crUVDomain, out IwTreeNodeRef<int> nodeRef, out IwSurfaceCacheRef cache,
        out _, out IwExtent2d domain, out _, out _))
        return;
      IwSurface surface = cache.Surface;
      double speedSq = m_vLineVector.Dot(m_vLineVector);
      if (!(speedSq > 0.0))
        return;
      double tMin = m_bRayFire ? 0.0 : double.NegativeInfinity, tMax = double.PositiveInfinity;
      if (m_bHasLineInterval)
      {
        tMin = Math.Max(tMin, m_crLineInterval.Min);
        tMax = m_crLineInterval.Max;
      }
      double tol = m_dDistanceTolerance > 0.0 ? m_dDistanceTolerance : m_d3dTolerance;
      int lGuesses = 0;
      sUVGuesses[lGuesses++] = domain.Mid;
      foreach (IwVector2d corner in domain.EnumerateCorners())
        sUVGuesses[lGuesses++] = domain.Evaluate(0.5, 0.5) * 0.2 + corner * 0.8;
      var found = new List<IwSolution>(2);
      for (int g = 0; g < lGuesses; g++)
      {
        IwVector2d uv = sUVGuesses[g];
        surface.EvaluatePoint(uv, out IwVector3d guessPoint);
        sTGuesses[g] = Math.Clamp((guessPoint - m_vLinePoint).Dot(m_vLineVector) / speedSq, tMin, tMax);
        double t = sTGuesses[g];
        double distance = double.MaxValue;
        for (int iteration = 0; iteration < 50; iteration++)
        {
          surface.Evaluate1stDerivatives(uv, true, true, out IwVector3d s, out IwVector3d su, out IwVector3d sv);
          IwVector3d r = s - (m_vLinePoint + m_vLineVector * t);
          distance = r.Length();
          if (distance <= 1e-3 * tol)
            break;
          // J (du, dv, dt) = -r with J = [Su, Sv, -V] (Cramer's rule).
          IwVector3d c2 = -m_vLineVector;
          double det = su.Dot(sv.CrossProduct(c2));
          if (Math.Abs(det) <= 1e-300)
            break;
          double du = -r.Dot(sv.CrossProduct(c2)) / det;
          double dv = -su.Dot(r.CrossProduct(c2)) / det;
          double dt = -su.Dot(sv.CrossProduct(r)) / det;
          IwVector2d next = domain.ClampPoint2d(new IwVector2d(uv.x + du, uv.y + dv));
          double nextT = Math.Clamp(t + dt, tMin, tMax);
          double moved = next.DistanceBetween(uv) + Math.Abs(nextT - t);
          uv = next;
          t = nextT;
          if (moved <= 1e-15 * Math.Max(1.0, domain.DiagonalVector.Length() + Math.Abs(t)))
          {
            surface.EvaluatePoint(uv, out s);
            distance = s.DistanceBetween(m_vLinePoint + m_vLineVector * t);
            break;
          }
        }
        if (distance > tol || !my_is_inside_trim(nodeRef, uv.x, uv.y))
          continue;
        IwVector3d hit = m_vLinePoint + m_vLineVector * t;
        if (found.Exists(f => (m_vLinePoint + m_vLineVector * f.m_vStart[0]).DistanceBetween(hit) <= tol) ||
          m_pSolutions.Exists(f => f.m_lNumVariables == 3 && (m_vLinePoint + m_vLineVector * f.m_vStart[0]).DistanceBetween(hit) <= tol))
          continue;
        IwSolution solution = default;
        solution.m_eSolutionType = IwSolutionType.SingleValue;
        solution.m_lNumVariables = 3;
        solution.m_lNumObjects = 1;
        solution.m_apObjects[0] = surface;
        solution.m_vStart[0] = t;
        solution.m_vStart[1] = uv.x;
        solution.m_vStart[2] = uv.y;
        solution.m_vStart.m_dSolutionValue = m_bRayFire ? t * Math.Sqrt(speedSq) : distance;
        found.Add(solution);
      }
      foreach (IwSolution solution in found)
        AddSortedSolution(solution, m_bRayFire ? IwSortKeyType.BySolutionValue : IwSortKeyType.ByFirstParameter);
    }
  }
  public class IwCSGlobalSolverRef : IwGlobalSolverRef
  {
    public IwCSGlobalSolverRef(IwTreeRef<int> pCurveTree, IwTreeRef<int> pSurfaceTree, IwExtent1d crInterval, IwExtent2d crUVDomain)
      : base(pCurveTree, pSurfaceTree, 3)
    {
      this.m_crInterval = crInterval;
      this.m_crUVDomain = crUVDomain;
    }

    /// <summary>
    /// During Normalize, a curve node and surface node that my_cs_are_perpen_disjoint_ref reports
    /// as disjoint are pruned before the base test runs; other operations go straight to the base
    /// test.
    /// </summary>
    public override bool BranchMayContainAnswers(int tree0Node, int tree1Node, int tree2Node)
    {
      if (this.m_eSolverOperation == IwSolverOperationType.Normalize)
      {
        IwTreeNodeRef<int> faceTree0Node = this.m_apTrees[0].GetTreeNode(tree0Node);
        IwTreeNodeRef<int> otherCurveNode = this.m_apTrees[1].GetTreeNode(tree1Node);
        if (IwSurface.my_cs_are_perpen_disjoint_ref(otherCurveNode, tree0Node, faceTree0Node))
        {
          return false;
        }
      }
      return base.BranchMayContainAnswers(tree0Node, tree1Node, tree2Node);
    }

    private IwExtent1d m_crInterval;

    private IwExtent2d m_crUVDomain;

    /// <summary>
    /// Curve-surface answers of a curve span and a surface patch (t, u, v; value = distance)
    /// by Newton on the distance from guesses over both, for the operation asked.
    /// </summary>
    public override void LocalSolve(int tree0Node, int tree1Node, int tree2Node, out bool rbNeedsMoreSubdivision)
    {
      rbNeedsMoreSubdivision = false;
      my_curve_surface_local_solve(tree0Node, tree1Node, m_crInterval, m_crUVDomain, IwSortKeyType.BySolutionValue, false);
    }
  }
  public class IwCSIGlobalSolverRef : IwGlobalSolverRef
  {
    public IwCSIGlobalSolverRef(IwTreeRef<int> pCurveTree, IwTreeRef<int> pSurfaceTree, bool bFoundCoincidence, IwExtent1d crInterval, IwExtent2d crUVDomain)
      : base(pCurveTree, pSurfaceTree, 3)
    {
      this.m_bFoundCoincidence = bFoundCoincidence;
      this.m_crInterval = crInterval;
      this.m_crUVDomain = crUVDomain;
    }

    /// <summary>
    /// Converts a 3D offset into a curve-parameter change by projecting it on the tangent and
    /// dividing by the tangent length, so the result is dot(T, D) / |T|^2. Example: T=(2,0,0),
    /// D=(1,0,0) gives 0.25.
    /// </summary>
    public static double my_convert_to_parameter_delta(IwVector3d crTangentVector, IwVector3d crDeltaVector)
    {
      double dTangentLength = crTangentVector.Length();
      // A tangent shorter than 1E-10 gives no usable direction, so no parameter change is reported
      // instead of dividing by near zero.
      if (dTangentLength < 1E-10)
      {
        return 0.0;
      }
      IwVector3d tnormalized = crTangentVector / dTangentLength;
      return tnormalized.Dot(crDeltaVector) / dTangentLength;
    }

    private bool m_bFoundCoincidence;

    private IwExtent1d m_crInterval;

    private IwExtent2d m_crUVDomain;

    /// <summary>
    /// Curve-surface intersection points of a curve span and a surface patch (t, u, v; value
    /// = distance, within the tolerance), kept in the order of the curve parameter for the
    /// caller's merge of neighbouring answers; a point met again from a neighbouring patch is
    /// added once.
    /// </summary>
    public override void LocalSolve(int tree0Node, int tree1Node, int tree2Node, out bool rbNeedsMoreSubdivision)
    {
      rbNeedsMoreSubdivision = false;
      my_curve_surface_local_solve(tree0Node, tree1Node, m_crInterval, m_crUVDomain, IwSortKeyType.ByFirstParameter, true);
    }
  }
}
