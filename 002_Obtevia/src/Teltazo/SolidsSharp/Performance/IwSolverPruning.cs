using System;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Performance
{
	/// <summary>
	/// Box tests shared by the branch-and-bound solvers (IwGlobalSolverRef, IwGlobalSolver,
	/// IwPolySolver): a pair of boxes, or a box and the solver point, may hold an answer of the
	/// operation unless their distances rule it out against the best answer so far. Operations
	/// without a box bound are never pruned.
	/// </summary>
	internal static class IwSolverPruning
	{
		public const double NoAnswerYet = 1.7976931348623158e+307;

		public static bool MayContainAnswer(IwSolverOperationType eOperation, in IwExtent3d crBox1, in IwExtent3d crBox2,
			double d3dTolerance, double dBestAnswerSoFarSq, double dAtDistance, IwVector3d[] cpOptVectors)
		{
			switch (eOperation)
			{
				case IwSolverOperationType.Intersect:
				case IwSolverOperationType.FindSomething:
					return !crBox1.AreDisjoint(crBox2, d3dTolerance);
				case IwSolverOperationType.Minimize:
					return dBestAnswerSoFarSq >= NoAnswerYet ||
						crBox1.MinimumDistance(crBox2) <= Math.Sqrt(Math.Abs(dBestAnswerSoFarSq)) + d3dTolerance;
				case IwSolverOperationType.Maximize:
					return crBox1.MaximumDistance(crBox2) + d3dTolerance >= Math.Sqrt(Math.Abs(dBestAnswerSoFarSq)) ||
						dBestAnswerSoFarSq >= NoAnswerYet;
				case IwSolverOperationType.AtGivenDistance:
					return dAtDistance >= crBox1.MinimumDistance(crBox2) - d3dTolerance &&
						dAtDistance <= crBox1.MaximumDistance(crBox2) + d3dTolerance;
				case IwSolverOperationType.RayFire:
					{
						if (cpOptVectors == null || cpOptVectors.Length == 0)
							return true;
						// The ray starts anywhere in the first box: the second box, grown by the
						// first one's half diagonal and the tolerance, must lie on the ray from its
						// center, no further than the best answer.
						crBox1.ComputeSphereBound(out IwVector3d vCenter, out double dRadius);
						IwExtent3d grown = crBox2.GetAbsoluteExpanded(dRadius + d3dTolerance);
						IwVector3d vDirection = cpOptVectors[0];
						double dLength = vDirection.Length();
						if (dLength < 1e-300)
							return true;
						IwExtent1d? hits = grown.IntersectRay(vCenter, vDirection / dLength);
						if (hits == null)
							return false;
						return dBestAnswerSoFarSq >= NoAnswerYet ||
							hits.Value.Min <= Math.Sqrt(Math.Abs(dBestAnswerSoFarSq)) + d3dTolerance;
					}
				default:
					return true;
			}
		}

		public static bool MayContainAnswer(IwSolverOperationType eOperation, in IwExtent3d crBox, in IwVector3d crPoint,
			double d3dTolerance, double dBestAnswerSoFarSq, double dAtDistance, IwVector3d[] cpOptVectors)
		{
			IwExtent3d pointBox = new IwExtent3d(crPoint, crPoint);
			return MayContainAnswer(eOperation, pointBox, crBox, d3dTolerance, dBestAnswerSoFarSq, dAtDistance, cpOptVectors);
		}

		/// <summary>
		/// Which of two children to visit first: for maximizations the farther one, otherwise the
		/// nearer one to the other side's box. True means the second child comes first.
		/// </summary>
		public static bool SecondChildFirst(IwSolverOperationType eOperation, in IwExtent3d crChild1, in IwExtent3d crChild2, in IwExtent3d crOther)
		{
			if (eOperation == IwSolverOperationType.Maximize ||
				eOperation == IwSolverOperationType.DirectedMaximize ||
				eOperation == IwSolverOperationType.ProjectedMaximize)
			{
				return crChild2.MaximumDistanceSquared(crOther) > crChild1.MaximumDistanceSquared(crOther);
			}
			return crChild2.MinimumDistanceSquared(crOther) < crChild1.MinimumDistanceSquared(crOther);
		}
	}
}
