/*
 * Finds pairs of edges whose curves meet somewhere other than at their end parameters and reports
 * each as an ImproperEdgeEdgeIntersection defect. For every edge, its bounding box selects
 * candidate edges from the body's cached edge tree. Every pair among those candidates is
 * intersected, not only pairs containing the current edge. A set of already tested pairs, shared
 * across the outer loop, keeps any pair from being intersected twice. The tolerance for a pair is
 * the larger edge tolerance, raised to a shared vertex's tolerance when one exists. Each solution
 * is then judged with IsParamInsideOfInterval.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Obtevia;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.BrepValidation.Body
{
    internal class EdgesIntersectionValidator : ValidatorBase<IwBrep>
    {
        #region Constructor

        public EdgesIntersectionValidator(ValidatorOptions options) :
            base(options, DefectSeverity.Information)
        {
        }

        #endregion

        #region Methods

        protected override IEnumerable<Defect> ProcessValidation(IwBrep brep)
        {
            IwBrepCache cache = brep.GetCache(true);
            HashSet<(IwEdge, IwEdge)> checkedPairs = new HashSet<(IwEdge, IwEdge)>();
            foreach (IwEdge edge in brep.EnumerateEdges())
            {
                IwExtent3d? boundingBox = edge.CalculateBoundingBox(false, true);
                // An edge for which no bounding box is computed is skipped and does not drive a
                // candidate query.
                if (boundingBox == null)
                    continue;
                List<IwEdge> edges =
                    cache.EdgeTree.EnumerateObjectsInBox(boundingBox.Value).Cast<IwEdge>().ToList();
                for (int i = 0; i < edges.Count - 1; i++)
                {
                    IwEdge edge1 = edges[i];
                    for (int j = i + 1; j < edges.Count; j++)
                    {
                        IwEdge edge2 = edges[j];
                        if (checkedPairs.Contains((edge1, edge2)))
                            continue;
                        // Both orders are stored because another edge's query may return the same
                        // two edges in the opposite list order.
                        checkedPairs.Add((edge1, edge2));
                        checkedPairs.Add((edge2, edge1));

                        IwVertex? intersectionVertex = null;
                        // Start-vertex sharing is tested first, so two edges that share both ends
                        // take edge1's start vertex.
                        if (edge1.StartVertex == edge2.StartVertex || edge1.StartVertex == edge2.EndVertex)
                        {
                            intersectionVertex = edge1.StartVertex;
                        }
                        else if (edge1.EndVertex == edge2.StartVertex || edge1.EndVertex == edge2.EndVertex)
                        {
                            intersectionVertex = edge1.EndVertex;
                        }
                        double tol = Math.Max(edge1.Tolerance, edge2.Tolerance);
                        if (intersectionVertex != null)
                        {
                            tol = Math.Max(tol, intersectionVertex.Tolerance);
                        }

                        using var solutionsCheckout = ObjectPool.CheckoutList<IwSolution>(4, out var solutions);
                        // Curves are intersected only within each edge's parameter interval, and
                        // results are added to the pooled list.
                        edge1.Curve.GlobalCurveIntersect(edge1.Interval, edge2.Curve, edge2.Interval, tol, solutions);
                        foreach (IwSolution solution in solutions)
                        {
                            double startParam1 = solution.m_vStart[0];
                            double startParam2 = solution.m_vStart[1];
                            // A single-point hit is a defect when its parameter lies inside either
                            // edge's interval by the tolerance test, that is, away from that
                            // edge's ends.
                            if (solution.m_eSolutionType == IwSolutionType.SingleValue)
                            {
                                // Checks the defect if at least one of the intersection params doesn't lie in its interval
                                if (IsParamInsideOfInterval(edge1.Interval, startParam1, tol) ||
                                    IsParamInsideOfInterval(edge2.Interval, startParam2, tol))
                                {
                                    yield return new Defect(DefectType.ImproperEdgeEdgeIntersection, edge1, edge2,
                                        "Geometries of two edges intersect improperly (not on vertices)");
                                }
                            }
                            else if (solution.m_eSolutionType == IwSolutionType.RangeOfValues)
                            {
                                // For an overlapping range, both ends of the range must fall
                                // inside the same edge's interval to count as a defect. An overlap
                                // that reaches an end of each edge is accepted.
                                double endParam1 = solution.m_vEnd[0];
                                double endParam2 = solution.m_vEnd[1];

                                // Checks the defect if both intersection params for an edge don't lie in its interval
                                if ((IsParamInsideOfInterval(edge1.Interval, startParam1, tol) &&
                                        IsParamInsideOfInterval(edge1.Interval, endParam1, tol)) ||
                                    (IsParamInsideOfInterval(edge2.Interval, startParam2, tol) &&
                                        IsParamInsideOfInterval(edge2.Interval, endParam2, tol)))
                                {
                                    yield return new Defect(DefectType.ImproperEdgeEdgeIntersection, edge1, edge2,
                                        "Geometries of two edges intersect improperly (not on vertices)");
                                }
                            }
                            else
                            {
                                // Any other solution type is reported with its own message rather
                                // than ignored.
                                yield return new Defect(DefectType.ImproperEdgeEdgeIntersection, edge1, edge2,
                                    "Unknown type of intersection between edges");
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Compares the parameter with both interval ends using DoubleCompare.Less, with the
        /// tolerance scaled by the interval's length. For example, an interval of length 10 and a
        /// tolerance of 0.01 give a parameter tolerance of 0.1. A zero-length interval gives a
        /// parameter tolerance of zero.
        /// </summary>
        public static bool IsParamInsideOfInterval(IwExtent1d interval, double param, double tolerance)
        {
            double paramTolerance = interval.Length * tolerance;
            return DoubleCompare.Less(interval.Min, param, paramTolerance) &&
                DoubleCompare.Less(param, interval.Max, paramTolerance);
        }

        #endregion
    }
}
