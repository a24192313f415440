using System;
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
  }
}
