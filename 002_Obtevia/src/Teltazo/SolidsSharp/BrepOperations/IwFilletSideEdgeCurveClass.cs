/*
 * Supplies pieces used by brep feature operations. A fillet side-edge curve classifier tags each
 * end of its interval with the nearest vertex lying within that vertex's tolerance. A best-first
 * decision tree works over abstract nodes that carry cumulative values, keeping leaves sorted from
 * highest to lowest total so Solve always expands the last, lowest-total leaf. A parameter set
 * describes a feature sweep and how it combines with the base solid, and a merge callback picks
 * the faces to keep or delete for each boolean operation. A root node registers itself as the
 * tree's top node, and Solve needs leaves added through AddToSortedLeafNodes first.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Surface;


namespace Teltazo.SolidsSharp.BrepOperations
{
	/// <summary>
	/// Curve classification for a fillet side edge, where the only topology matched is the vertices
	/// at the curve's two ends.
	/// </summary>
	public class IwFilletSideEdgeCurveClass : IwCurveClass
	{
		public IwFilletSideEdgeCurveClass(IwCurve cpCurve, IwExtent1d crInterval, IwCurve cpUVCurve, double dTolerance) : base(cpCurve, crInterval, cpUVCurve, dTolerance)
		{
		}

		/// <summary>
		/// Adds no edge classifications, so the point classes for this curve come only from
		/// IntersectVertices.
		/// </summary>
		public override void IntersectEdges(List<IwEdge> crEdges, IwSurface crSurface, bool bUseProjection, IwSurface pTempSurface = null, bool bClassifySeamCurve = false)
		{
		}

		/// <summary>
		/// Runs twice, once per interval end, finds the closest vertex by straight-line distance
		/// and records a Vertex classification at that end parameter when the distance is under the
		/// vertex's own tolerance.
		/// </summary>
		public override void IntersectVertices(List<IwVertex> crVertices, IwSurface crSurface, bool bUseProjection, IwSurface pTempSurface = null)
		{
			for (int i = 0; i < 2; i++)
			{
				// Pass 0 tests the start parameter (Interval.Min) and pass 1 tests the end
				// parameter (Interval.Max).
				double dMatchParam = Interval.Min;
				if (i > 0)
					dMatchParam = Interval.Max;

				IwVector3d rCurvePt = default;
				Curve.EvaluatePoint(dMatchParam, out rCurvePt);

				IwVertex pVert = null;
				// Starts very large so that the first finite distance replaces it.
				double dMinDist = 1.7976931348623158e+307;

				for (int j = 0; j < crVertices.Count; j++)
				{
					IwVertex pTestVert = crVertices[j];
					double dDist = pTestVert.Point.DistanceBetween (in rCurvePt);
					// The strict comparison keeps the earlier vertex when two are equally close.
					// An empty list leaves pVert null, and that end gets no classification.
					if (dDist < dMinDist)
					{
						pVert = pTestVert;
						dMinDist = dDist;
					}
				}

				// The tolerance belongs to the chosen vertex, not the curve. A vertex 0.002 away
				// with tolerance 0.001 is rejected even though it is the nearest.
				if (pVert != null && dMinDist < pVert.Tolerance)
				{
					IwPointClass rPtClass = new IwPointClass();
					rPtClass.PointClass = IwPointClassType.Vertex;
					rPtClass.ObjectUsed = pVert;
					rPtClass.Deviation = dMinDist;

					// The inserted class carries the measured distance as its deviation so later
					// steps can see how loose the match was.
					InsertPointClass (rPtClass, dMatchParam,
						1.7976931348623158e+307, out bool bIgnore);

				}
			}
		}
	}
}
namespace Teltazo.SolidsSharp.BrepOperations
{
	/// <summary>
	/// Best-first search tree in which subclasses of IwDecisionNode supply node values, subdivision
	/// and the stop test.
	/// </summary>
	public class IwDecisionTree
	{
		protected IwDecisionNode m_topNode;
		/// <summary>
		/// Kept in descending order of total value, so the last element is always the lowest-total
		/// leaf and the next one Solve takes.
		/// </summary>
		protected List<IwDecisionNode> m_sortedLeafNodes = new List<IwDecisionNode> ();
		public IwDecisionTree()
		{
		}

		public void SetTopNode (IwDecisionNode node)
		{
			m_topNode = node;
		}

		public IwDecisionNode GetTopNode ()
		{
			return m_topNode;
		}

		/// <summary>
		/// Inserts each new node before the first leaf whose total value is lower; a node that
		/// beats no entry is placed after the last leaf.
		/// </summary>
		public void MaxToMinSort (List<IwDecisionNode> nodesToInsert, int maxHeight, int numNodesToCheck)
		{
			for (int i = 0; i < nodesToInsert.Count; i++)
			{
				IwDecisionNode node = nodesToInsert [i];
	
				if (node.GetHeight () % maxHeight == 0)
				{
					// Every time a node's height is a multiple of maxHeight (10, 20 and so on for
					// maxHeight 10), the leaf list is pruned to the numNodesToCheck lowest totals
					// before the node is inserted. A maxHeight of 0 throws DivideByZeroException.
					m_sortedLeafNodes = FindBestAverageNodes (numNodesToCheck);
				}

				if (m_sortedLeafNodes.Count == 0)
				{
					m_sortedLeafNodes.Add (node);
				}
	
				else
				{
					for (int j = 0; j < m_sortedLeafNodes.Count; j++)
					{
						double dValue = node.GetTotalValue ();
						double dSortedValue = m_sortedLeafNodes[j].GetTotalValue ();
	
						// With totals [9,5,2], inserting 6 stops at j=1 and goes in at index 1.
						// Inserting 1 never wins, so it reaches j=2 and goes in at index 3.
						if (dValue > dSortedValue || j == m_sortedLeafNodes.Count - 1)
						{
							m_sortedLeafNodes.Insert (dValue > dSortedValue ? j : j + 1, node);
							break;
						}
	
					}
	
				}
	
			}
	
		}

		public void AddToSortedLeafNodes (IwDecisionNode node)
		{
			m_sortedLeafNodes.Add (node);
		}

		/// <summary>
		/// Returns at most numNodesToReturn leaves with the smallest totals, in descending order.
		/// Totals [9,7,4,2] with a limit of 2 grow as [9], [7,9], [4,7,9]→[4,7], [2,4,7]→[2,4],
		/// then reverse to [4,2]. A limit of 0 gives an empty list.
		/// </summary>
		private List<IwDecisionNode> FindBestAverageNodes (int numNodesToReturn)
		{
			List<IwDecisionNode> bestAverageNodes = new List<IwDecisionNode> ();
			int num = 0;
			List<double> dBestAverageValues = new List<double> ();

			for (int i = 0; i < m_sortedLeafNodes.Count; i++)
			{
				IwDecisionNode node = m_sortedLeafNodes[i];
				dBestAverageValues.Add (node.GetTotalValue () / node.GetHeight ());
			}
	
			for (int i = 0; i < dBestAverageValues.Count; i++)
			{
				IwDecisionNode newNode = m_sortedLeafNodes[i];
				double dNewValue = dBestAverageValues[i];
				bestAverageNodes.Add (newNode);
				num++;
	
				// An exchange sort on total value puts the list in ascending order, so the largest
				// total sits last and is the one dropped when the count goes over the limit.
				for (int j = 0; j < bestAverageNodes.Count; j++)
				{
					for (int k = j + 1; k < bestAverageNodes.Count; k++)
					{
						double dValue = bestAverageNodes[j].GetTotalValue ();
						double dOtherValue = bestAverageNodes[k].GetTotalValue ();
	
						if (dValue > dOtherValue)
						{
							IwDecisionNode tmpNode = bestAverageNodes[j];
							bestAverageNodes[j] = bestAverageNodes[k];
							bestAverageNodes[k] = tmpNode;
						}
					}
	
				}
	
				if (bestAverageNodes.Count > numNodesToReturn)
				{
					ArrayListUtils.RemoveLast (bestAverageNodes);
				}
	
			}
	
			// Reversing brings back the descending order that MaxToMinSort and Solve expect, with
			// the lowest total at the end.
			bestAverageNodes.Reverse ();
			return bestAverageNodes;
		}

		/// <summary>
		/// m_sortedLeafNodes must hold at least one leaf before the call, because the first step
		/// indexes its last element. Returns the nodes from the chosen terminal leaf up to the
		/// root, leaf first.
		/// </summary>
		public List<IwDecisionNode> Solve (int maxHeight = 10, int numNodesToCheck = 5)
		{
			bool bDone = false;
			List<IwDecisionNode> subdividedNodes = new List<IwDecisionNode> ();
	
			while (!bDone)
			{
				// The last leaf has the lowest cumulative total, so expansion is always
				// lowest-total-first.
				IwDecisionNode pNextNode = m_sortedLeafNodes[m_sortedLeafNodes.Count - 1];
	
				if (pNextNode.IsTerminalNode ())
				{
					bDone = true;
				}
	
				else
				{
					// The expanded node leaves the leaf list before its children are sorted in, so
					// it is not picked again.
					ArrayListUtils.RemoveLast (m_sortedLeafNodes);
					subdividedNodes = pNextNode.SubdivideNode ();
				}
	
				MaxToMinSort (subdividedNodes, maxHeight, numNodesToCheck);
			}

			List<IwDecisionNode> path = new List<IwDecisionNode> ();
			// Walks parent links from the winning leaf and stops at the node whose parent is null,
			// so the root is not part of the path.
			for (IwDecisionNode pNode = m_sortedLeafNodes[m_sortedLeafNodes.Count - 1]; pNode.GetParent() != null; pNode = pNode.GetParent ())
			{
				path.Add (pNode);
			}
	
			return path;
		}
	}
}
namespace Teltazo.SolidsSharp.BrepOperations
{
	/// <summary>
	/// Search node holding its own value, the running total from the root, its height and a link to
	/// its parent. Subclasses decide how it splits and when it ends.
	/// </summary>
	public abstract class IwDecisionNode
	{
		protected IwDecisionTree m_tree;
		protected double m_nodeValue;
		protected IwDecisionNode m_parent;
		protected double m_totalValue;
		protected int m_ID;
		protected int m_height;
		protected List<IwDecisionNode> m_children = new List<IwDecisionNode> ();
		/// <summary>
		/// A null parent makes this node the tree's root at height 0 with a total of 0, so tree
		/// must be non-null. A child does not add itself to the parent's m_children; AddChildren
		/// must be called separately.
		/// </summary>
		public IwDecisionNode (IwDecisionNode parentNode, IwDecisionTree tree)
		{
			m_tree = tree;
			m_parent = parentNode;
			if (parentNode == null)
			{
				GetTree ().SetTopNode (this);
				m_height = 0;
			}
			else
			{
				// When the base constructor runs, m_nodeValue is still 0, so a new child starts
				// with its parent's total until SetValueAndTotalValue is called.
				SetTotalValue ();
				m_height = parentNode.GetHeight () + 1;
			}
		}

		public IwDecisionTree GetTree ()
		{
			return m_tree;
		}

		public int GetHeight ()
		{
			return m_height;
		}

		public double GetValue ()
		{
			return m_nodeValue;
		}

		public IwDecisionNode GetParent ()
		{
			return m_parent;
		}

		public void AddChildren (IwDecisionNode newNode)
		{
			m_children.Add (newNode);
		}

		public List<IwDecisionNode> GetChildren ()
		{
			return m_children;
		}

		/// <summary>
		/// Requires a parent, because a root has none to read. For a parent total of 5 and val 3,
		/// the node's total becomes 8.
		/// </summary>
		public void SetValueAndTotalValue (double val)
		{
			m_nodeValue = val;
			m_totalValue = GetParent ().GetTotalValue () + GetValue ();
		}

		public void SetTotalValue ()
		{
			m_totalValue = GetParent ().GetTotalValue () + GetValue ();
		}

		public double GetTotalValue ()
		{
			return m_totalValue;
		}


		/// <summary>
		/// Produces the child nodes that Solve sorts into the leaf list in place of this node.
		/// </summary>
		public abstract List<IwDecisionNode> SubdivideNode ();

		/// <summary>
		/// Solve stops as soon as the lowest-total leaf returns true.
		/// </summary>
		public abstract bool IsTerminalNode ();
	}
}
namespace Teltazo.SolidsSharp.BrepOperations
{
	/// <summary>
	/// Parameters for building a feature from 3D profile curves: sweep kind and direction, the
	/// boolean operation against the base, push-pull depths, and trim, offset and fill settings.
	/// </summary>
	public class IwFeatureShapeSet
	{
		public bool m_bAttachFeatureToBase = true;
		public bool m_bMakeEndCap = true;
		public IwFeatureOperationType m_eFeatureOperation;
		public IwShapeSweepType m_eShapeSweep;
		public bool m_bAttachFeatureInsideSolid;
		public List<IwCurve> m_v3DCurves = new List<IwCurve> ();
		public List<IwBrep> m_vBreps = new List<IwBrep> ();
		public List<IwCurve> m_vFillCurves = new List<IwCurve> ();
		public bool m_bFilletFeatureBaseEdges;
		public bool m_bFilletFeatureTopEdges;
		public IwAxis2Placement m_vPlacement;
		public IwVector3d m_vSweepVec;
		public double m_dStartSweepDist;
		public double m_dDraftAngle;
		public double m_dPushPullDistanceInside;
		public double m_dPushPullDistanceOutside;
		public IwOrientationType m_eFeatureOrienation;
		public bool m_bOneSidedSweep;
		public bool m_bFlipDirection;
		public double m_dLeftSideOffset;
		public double m_dRightSideOffset;
		public double m_dLeftStepBackDistance;
		public double m_dRightStepBackDistance;
		public bool m_bOnlySelectedFaces;
		public IwTrimmingType m_eTrimming;
		public bool m_bRemoveLeft;
		public bool m_bRemoveRight;
		/// <summary>
		/// Describes a parallel-sweep hole cut with zero offsets. This overrides the true
		/// initializer of m_bAttachFeatureToBase with false.
		/// </summary>
		public IwFeatureShapeSet ()
		{
			m_eFeatureOperation = IwFeatureOperationType.CutHoles;
			m_eShapeSweep = IwShapeSweepType.Parallel;
			m_bAttachFeatureToBase = false;
			m_dPushPullDistanceInside = 0;
			m_dPushPullDistanceOutside = 0;
			m_bOneSidedSweep = false;
			m_bFlipDirection = false;
			m_dLeftSideOffset = 0;
			m_dRightSideOffset = 0;
			m_dLeftStepBackDistance = 0;
			m_dRightStepBackDistance = 0;
		}

		/// <summary>
		/// Copies the curves with Copy and copies the listed scalar settings. Fields not assigned
		/// here keep their initializer or default values, so offsets are 0 and the brep and
		/// fill-curve lists stay empty.
		/// </summary>
		public IwFeatureShapeSet (IwFeatureShapeSet src)
		{
			// The lists of a freshly built instance are empty here, so this unlinks and clears
			// nothing.
			CleanCurves ();
			for (int i = 0; i < src.m_v3DCurves.Count; i++)
			{
				src.m_v3DCurves[i].Copy (out IwCurve crv);
				m_v3DCurves.Add (crv);
			}
			m_eFeatureOperation = src.m_eFeatureOperation;
			m_eShapeSweep = src.m_eShapeSweep;
			m_bAttachFeatureToBase = src.m_bAttachFeatureToBase;
			m_bAttachFeatureInsideSolid = src.m_bAttachFeatureInsideSolid;
			m_bMakeEndCap = src.m_bMakeEndCap;
			m_vPlacement = src.m_vPlacement;
			m_dPushPullDistanceInside = src.m_dPushPullDistanceInside;
			m_dPushPullDistanceOutside = src.m_dPushPullDistanceOutside;
			m_vSweepVec = src.m_vSweepVec;
			m_dStartSweepDist = src.m_dStartSweepDist;
			m_dDraftAngle = src.m_dDraftAngle;
			m_bOneSidedSweep = src.m_bOneSidedSweep;
			m_bFlipDirection = src.m_bFlipDirection;
		}

		/// <summary>
		/// Unlike the copy constructor, this adds the given curves themselves without calling Copy.
		/// </summary>
		public IwFeatureShapeSet (List<IwCurve> r3DCurves, IwAxis2Placement rPlacement, IwShapeSweepType eShapeSweep, IwFeatureOperationType eFeatureOperation, bool bAttachFeature, double dPushPullDistance)
		{
			m_eFeatureOperation = eFeatureOperation;
			m_eShapeSweep = eShapeSweep;
			m_bAttachFeatureToBase = bAttachFeature;
			m_vPlacement = rPlacement;
			m_dPushPullDistanceInside = dPushPullDistance;
			m_bOneSidedSweep = false;
			m_bFlipDirection = false;
			m_bOnlySelectedFaces = false;
			m_eTrimming = IwTrimmingType.Split;
			m_v3DCurves.AddRange (r3DCurves);
		}

		public IwFeatureShapeSet (List<IwCurve> r3DCurves, List<IwBrep> rTrimmingBreps, IwAxis2Placement rPlacement, IwShapeSweepType eShapeSweep, bool bOnlySelectedFaces, bool bOneSidedProjection, bool bFlipDirection, IwTrimmingType eTrimType, double dLeftSideOffset, double dRightSideOffset, double dLeftStepBackDistance, double dRightStepBackDistance, IwFillType eFillType, double dFillParameter1, double dFillParameter2, List<IwCurve> rFillCurves, bool bRemoveLeft, bool bRemoveRight)
		{
			// This form is always a trim, offset and fill operation, whatever the other arguments
			// are.
			m_eFeatureOperation = IwFeatureOperationType.TrimOffsetFill;
			m_eShapeSweep = eShapeSweep;
			m_bAttachFeatureToBase = false;
			m_vPlacement = rPlacement;
			m_dPushPullDistanceInside = 0;
			m_bOneSidedSweep = bOneSidedProjection;
			m_bFlipDirection = bFlipDirection;
			m_dLeftSideOffset = dLeftSideOffset;
			m_dRightSideOffset = dRightSideOffset;
			m_dLeftStepBackDistance = dLeftStepBackDistance;
			m_dRightStepBackDistance = dRightStepBackDistance;
			m_bOnlySelectedFaces = bOnlySelectedFaces;
			m_eTrimming = eTrimType;
			m_bRemoveLeft = bRemoveLeft;
			m_bRemoveRight = bRemoveRight;
			m_v3DCurves.AddRange (r3DCurves);
			m_vFillCurves.AddRange (rFillCurves);
			m_vBreps.AddRange (rTrimmingBreps);
		}

		/// <summary>
		/// The feature operation is not passed directly. It is derived from the two keep flags
		/// below.
		/// </summary>
		public IwFeatureShapeSet(List<IwCurve> r3DCurves, IwAxis2Placement rPlacement, IwShapeSweepType eShapeSweep, IwVector3d rSweepVec, double dStartSweepDist, double dDraftAngle, bool bKeepOutsideOfFeature, bool bKeepInsideOfFeature, IwOrientationType eFeatureOrienation, bool bAttachFeatureToBase, bool bAttachFeatureInsideSolid, bool bMakeEndCap, double dPushPullDistanceInside, double dPushPullDistanceOutside, bool bOneSidedSweep)
		{
			m_vPlacement = rPlacement;
			m_eShapeSweep = eShapeSweep;
			m_vSweepVec = rSweepVec;
			m_dStartSweepDist = dStartSweepDist;
			m_dDraftAngle = dDraftAngle;
			m_bMakeEndCap = bMakeEndCap;
			m_eFeatureOrienation = eFeatureOrienation;
			m_bAttachFeatureToBase = bAttachFeatureToBase;
			m_bAttachFeatureInsideSolid = bAttachFeatureInsideSolid;
			m_dPushPullDistanceInside = dPushPullDistanceInside;
			m_dPushPullDistanceOutside = dPushPullDistanceOutside;
			m_bOneSidedSweep = bOneSidedSweep;
			m_bFlipDirection = false;
			m_v3DCurves.AddRange (r3DCurves);

			// The stored sweep vector is normalized, so only its direction matters.
			// dStartSweepDist carries any distance.
			m_vSweepVec.Unitize ();

			// Keeping both inside and outside gives PushPull, inside only gives TrimAway, outside
			// only gives CutHoles, and neither gives MakeFeatureOnly.
			if (bKeepInsideOfFeature)
			{
				if (bKeepOutsideOfFeature)
				{
					m_eFeatureOperation = IwFeatureOperationType.PushPull;
				}
				else
				{
					m_eFeatureOperation = IwFeatureOperationType.TrimAway;
				}
			}

			else
			{
				if (bKeepOutsideOfFeature)
				{
					m_eFeatureOperation = IwFeatureOperationType.CutHoles;
				}
				else
				{
					m_eFeatureOperation = IwFeatureOperationType.MakeFeatureOnly;
				}
			}
		}

		/// <summary>
		/// Only the 3D curves are unlinked. Breps are cleared without unlinking, and m_vFillCurves
		/// is left untouched.
		/// </summary>
		public void CleanCurves ()
		{
			foreach (IwCurve v in m_v3DCurves)
			{
				v.Unlink ();
			}

			m_v3DCurves.Clear ();
			m_vBreps.Clear ();
		}

		public void SetAttachFeatureToBase (bool bAttachFeatureToBase, bool bMakeEndCap)
		{
			m_bAttachFeatureToBase = bAttachFeatureToBase;
			m_bMakeEndCap = bMakeEndCap;
		}

		public void SetAttachFeatureInsideSolid (bool bAttachFeatureInsideSolid)
		{
			m_bAttachFeatureInsideSolid = bAttachFeatureInsideSolid;
		}

		public double GetPushPullDistanceInside ()
		{
			return m_dPushPullDistanceInside;
		}

		public double GetPushPullDistanceOutside ()
		{
			return m_dPushPullDistanceOutside;
		}

		public void SetPushPullDistanceInside (double dDistance)
		{
			m_dPushPullDistanceInside = dDistance;
		}

		public void SetPushPullDistanceOutside (double dDistance)
		{
			m_dPushPullDistanceOutside = dDistance;
		}

		public void SetStartSweepDist (double dStartSweepDist)
		{
			m_dStartSweepDist = dStartSweepDist;
		}

		public void SetDraftAngle (double dDraftAngle)
		{
			m_dDraftAngle = dDraftAngle;
		}

		public void SeteFeatureOrienation (IwOrientationType eFeatureOrienation)
		{
			m_eFeatureOrienation = eFeatureOrienation;
		}

		/// <summary>
		/// Builds the result from src, not from this instance.
		/// </summary>
		public IwFeatureShapeSet Clone (IwFeatureShapeSet src)
		{
			return new IwFeatureShapeSet (src);
		}
	}
}
namespace Teltazo.SolidsSharp.BrepOperations
{
	/// <summary>
	/// Face selection for merging a feature brep with another brep, driven by the boolean operation
	/// type and the feature's orientation.
	/// </summary>
	public class IwFeatureMergeCallBack : IwMergeCallBack
	{
		/// <summary>
		/// Tag ordinals of a feature's topology (IwTopologySweep): side faces and edges count up
		/// from 1, end faces lie one base above (+FEATURE_ORDINAL_BASE), start faces one base
		/// below (-FEATURE_ORDINAL_BASE - n), and ordinals under -2 * FEATURE_ORDINAL_BASE mark the
		/// closed profile face.
		/// </summary>
		public const long FEATURE_ORDINAL_BASE = 100000;

		public IwMerge m_rMerge;
		public long m_lTagID;
		public IwOrientationType m_eFeatureOrienation;
		public IwFeatureMergeCallBack(IwMerge rMerge, long lTagID, IwOrientationType eFeatureOrienation)
		{
			m_rMerge = rMerge;
			m_lTagID = lTagID;
			m_eFeatureOrienation = eFeatureOrienation;
		}

		/// <summary>
		/// Decides the collected faces of pBrep by whether they lie in a void region of the other
		/// brep. Operation values not listed add the faces to neither list.
		/// </summary>
		public override void BrepSelectFaces(IwBooleanOperationType eOperation, IwBrep pBrep, bool bIsInVoidRegion, List<IwFace> rKeepFaces, List<IwFace> rDelFaces, List<IwFace> rCollectedFaces)
		{
			switch (eOperation)
			{
				case IwBooleanOperationType.Union:
				case IwBooleanOperationType.Difference:
				{
					// For Union and Difference, faces inside the other brep's void are kept and
					// all others are deleted.
					if (bIsInVoidRegion)
						rKeepFaces.AddRange (rCollectedFaces);
					else
						rDelFaces.AddRange (rCollectedFaces);

					break;
				}


				// InverseDifference and Intersection use the opposite rule from Union and
				// Difference: faces in the void are deleted.
				case IwBooleanOperationType.InverseDifference:
				{
					if (bIsInVoidRegion)
						rDelFaces.AddRange (rCollectedFaces);
					else
						rKeepFaces.AddRange (rCollectedFaces);

					break;
				}


				case IwBooleanOperationType.Intersection:
				{
					if (bIsInVoidRegion)
						rDelFaces.AddRange (rCollectedFaces);
					else
						rKeepFaces.AddRange (rCollectedFaces);

					break;
				}


				// Merge and PartialMerge keep every collected face.
				case IwBooleanOperationType.Merge:
				case IwBooleanOperationType.PartialMerge:
				{
					rKeepFaces.AddRange (rCollectedFaces);
					break;
				}
			}
		}

		/// <summary>
		/// Applies the same kind of rule to the other brep's faces. Union and InverseDifference
		/// keep its void-region faces, while Intersection and Difference delete them.
		/// </summary>
		public override void OtherSelectFaces(IwBooleanOperationType eOperation, IwBrep pOtherBrep, bool bIsInVoidRegion, List<IwFace> rKeepOFaces, List<IwFace> rDelOFaces, List<IwFace> rCollectedFaces)
		{
			switch (eOperation)
			{
				case IwBooleanOperationType.Union:
				case IwBooleanOperationType.InverseDifference:
				{
					if (bIsInVoidRegion)
						rKeepOFaces.AddRange (rCollectedFaces);
					else
						rDelOFaces.AddRange (rCollectedFaces);

					break;
				}


				case IwBooleanOperationType.Intersection:
				case IwBooleanOperationType.Difference:
				{

					if (bIsInVoidRegion)
						rDelOFaces.AddRange (rCollectedFaces);
					else
						rKeepOFaces.AddRange (rCollectedFaces);

					break;
				}


				case IwBooleanOperationType.Merge:
				case IwBooleanOperationType.PartialMerge:
				{
					rKeepOFaces.AddRange (rCollectedFaces);
					break;
				}
			}
		}

		/// <summary>
		/// Decides void membership from the other edgeuse only. pEU does not take part in the test.
		/// </summary>
		public override bool IsInOtherVoidRegion(IwEdgeuse pEU, IwEdgeuse pOtherEU)
		{
			bool bInVoidRegion = false;

			IwRegion pOtherRegion = pOtherEU.Shell.Region;
			// The object casts force a reference comparison. When the two sides of the other
			// edgeuse lie in different regions, the answer is simply whether this region is void.
			if ((object)pOtherRegion != (object)pOtherEU.Mate.Shell.Region)
			{
				bInVoidRegion = pOtherRegion.IsVoidRegion;
			}
			else
			{
				// When both sides share one region, the region cannot decide. The faceuse
				// orientation must match the feature orientation, so SameOrientation with
				// SameOrientation, or OppositeOrientation with OppositeOrientation, counts as
				// void.
				IwOrientationType eFaceUseOrient = pOtherEU.Faceuse.Orientation;
				if (((eFaceUseOrient == IwOrientationType.SameOrientation) && (m_eFeatureOrienation == IwOrientationType.SameOrientation)) || ((eFaceUseOrient == IwOrientationType.OppositeOrientation) && (m_eFeatureOrienation == IwOrientationType.OppositeOrientation)))
				{
					bInVoidRegion = true;
				}
			}

			return bInVoidRegion;
		}

		public void SetFeatureOrientation(IwOrientationType eFeatureOrienation)
		{
			m_eFeatureOrienation = eFeatureOrienation;
		}
	}
}
