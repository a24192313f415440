/*
 * Builds swept solids along the edges of openings in a model, and reports which opening sides can
 * be swept. For each product, the top-level element is resolved and its opening brep and host data
 * are loaded. The opening surface's normal is aligned with the host's reference face, or its
 * opposing face, and the edge chains of the four sides are cached in _foundContours. The chosen
 * sides, or the whole perimeter, are then packed into an edge contour and swept with the profile.
 * Results pile up in SweptBreps and are saved only when asked; FindContours must run before
 * _foundContours is read, because it rebuilds that cache for each opening.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Utils;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.Profiles;

namespace Obtevia.Procedures
{
    public partial class OpeningEdgeSweepHelper
    {
        /// <summary>
        /// Sweep parameters fixed at construction; Sides is a bit mask of ESweepSide values that
        /// selects which edges of each opening are swept.
        /// </summary>
        public struct SweepData
        {
            public readonly double Offset;

            public readonly double Extension;

            public readonly int Sides;

            public readonly Profile2D Profile;

            public readonly bool FlipSide;

            public SweepData(double offset, double extension, int sides, bool flipSide, in Profile2D profile)
            {
                Offset = offset;
                Extension = extension;
                Sides = sides;
                FlipSide = flipSide;
                Profile = profile;
            }

            /// <summary>
            /// Compares field by field with exact double equality, so offsets that differ only by
            /// rounding count as different; the Profile is compared through its own Equals.
            /// </summary>
            public bool Equal(SweepData data)
            {
                return Offset == data.Offset && Extension == data.Extension && Sides == data.Sides && FlipSide == data.FlipSide && Profile.Equals(data.Profile);
            }

            /// <summary>
            /// Hashes the same five fields that Equal compares, so two values that Equal reports as
            /// equal hash alike.
            /// </summary>
            public int CalculateHashCode()
            {
                return HashCode.Combine(Offset, Extension, Sides, FlipSide, Profile);
            }
        }

        /// <summary>
        /// Flag values combined as a bit mask. eAll is the sum of the first five (1+2+4+8+16), so
        /// it includes the perimeter bit; eLast lies outside it.
        /// </summary>
        public enum ESweepSide
        {
            eTop = 1,
            eRight = 2,
            eLeft = 4,
            eBottom = 8,
            ePerimeter = 16,
            eLast = 32,
            eAll = 31
        }

        private readonly Model _model;

        /// <summary>
        /// Collects breps from every DoSweep call on this instance; nothing here clears it, so a
        /// second call keeps the results of the first.
        /// </summary>
        public List<Brep> SweptBreps { get; } = new List<Brep>();

        private readonly MT19937 _twister;

        /// <summary>
        /// Per-opening cache from each side to its edge chain, filled by FillContoursInfo; a side's
        /// value is null when no edge was found for it.
        /// </summary>
        private readonly Dictionary<ESweepSide, List<Edge>> _foundContours = new Dictionary<ESweepSide, List<Edge>>();

        private readonly SweepData _sweepData;

        private readonly IEnumerable<QGuid> _products;

        public OpeningEdgeSweepHelper(Model modelContext, in SweepData sweepData, IEnumerable<QGuid> products, MT19937 twister = null)
        {
            _model = modelContext;
            _sweepData = sweepData;
            _products = products;
            _twister = twister;
        }

        /// <summary>
        /// Each product's error, null on success, goes to errors, and a failing product does not
        /// stop the others. Saving to the model happens only after all products are processed, and
        /// only when apply is set.
        /// </summary>
        public async System.Threading.Tasks.Task DoSweep(bool apply, Func<System.Threading.Tasks.Task<bool>> isCanceledWithYield, ErrorCollection errors, ScopeFilter scopeFilter)
        {
            foreach (QGuid product in _products)
            {
                CalculationError? error = await DoSweep(product, isCanceledWithYield, scopeFilter);
                errors.AddError(error);
            }
            if (apply)
            {
                foreach (Brep sweptBrep in SweptBreps)
                {
                    await ProcedureUtilities.SaveToModel(_model, sweptBrep, "OpeningSweep", _twister);
                }
            }
        }

        /// <summary>
        /// Intersects the masks of all products, so a side stays valid only if every product
        /// supports it. For example, masks 26 and 29 give 26 &amp; 29 = 24. With no products, the
        /// full mask 31 comes back.
        /// </summary>
        public async System.Threading.Tasks.Task<int> CalculateValidSides(IEnumerable<QGuid> products, Func<System.Threading.Tasks.Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
        {
            int validSides = 31;
            foreach (QGuid product in products)
            {
                int sidesMask = validSides;
                int productSides = await CalculateValidSides(product, isCanceledWithYield, scopeFilter);
                validSides = sidesMask & productSides;
            }
            return validSides;
        }

        /// <summary>
        /// Runs FindContours only to refill the side cache, then clears the bit of each side whose
        /// edge chain is null. For example, no top chain and no left chain give 31 ^ 1 ^ 4 = 26.
        /// The perimeter bit 16 is kept whenever no error occurs; any contour error yields 0.
        /// </summary>
        public async System.Threading.Tasks.Task<int> CalculateValidSides(QGuid product, Func<System.Threading.Tasks.Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
        {
            QGuid productGuid = product;
            DeclarationTableState declarations = await _model.GetDeclarationTable();
            RelationTableState state = await _model.GetRelationTable();
            var guid = CalculationUtilities.GetTopLevelGuid(productGuid, declarations, state, scopeFilter);
            // With a side mask of 0 and fillCache set, FindContours stops right after the cache is
            // rebuilt, so no contour is built.
            var (_, contourError) = await FindContours(guid, 0, isCanceledWithYield, scopeFilter, fillCache: true);
            if (contourError != null)
            {
                return 0;
            }
            int validSides = 31;
            foreach (ESweepSide side in Std.Enumerate(ESweepSide.eTop, ESweepSide.eBottom, ESweepSide.eRight, ESweepSide.eLeft))
            {
                if (_foundContours[side] is null)
                {
                    validSides ^= (int)side;
                }
            }
            return validSides;
        }

        /// <summary>
        /// Turns one product into swept breps: a contour lookup with the configured side mask, then
        /// a sweep with the offset, extension and profile. Results join SweptBreps only when at
        /// least one brep came out; success returns null.
        /// </summary>
        private async System.Threading.Tasks.Task<CalculationError?> DoSweep(QGuid product, Func<System.Threading.Tasks.Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
        {
            QGuid productGuid = product;
            DeclarationTableState declarations = await _model.GetDeclarationTable();
            RelationTableState state = await _model.GetRelationTable();
            QGuid guid = CalculationUtilities.GetTopLevelGuid(productGuid, declarations, state, scopeFilter);
            CalculationError? totalError = null;
            var (foundContoursOpt, contourError) = await FindContours(guid, _sweepData.Sides, isCanceledWithYield, scopeFilter);
            if (contourError != null)
            {
                return contourError;
            }
            if (foundContoursOpt is null)
            {
                return new CalculationError(QLogLevel.Error, "Cannot find contours to sweep on product", null, guid);
            }
            List<Brep> sweptBreps = OpeningEdgeSweepUtilities.SweepContour(foundContoursOpt.Value, _sweepData.Offset, _sweepData.Extension, in _sweepData.Profile);
            if (!sweptBreps.Any())
            {
                return new CalculationError(QLogLevel.Error, "Cannot sweep profile", null, guid);
            }
            SweptBreps.AddRange(sweptBreps);
            return totalError;
        }

        /// <summary>
        /// Returns null for an empty brep or one with no faces; otherwise returns the surface of
        /// the first enumerated face, obtained through Copy, and FindContours may later call SwapUV
        /// on it.
        /// </summary>
        private static Teltazo.SolidsSharp.Surface.IwSurface GetOpeningSurface(Brep openingBrep)
        {
            if (openingBrep.IsEmpty())
            {
                return null;
            }
            if (!openingBrep.EnumerateFaces().Any())
            {
                return null;
            }
            openingBrep.EnumerateFaces().First().GetSurface().Copy(out Teltazo.SolidsSharp.Surface.IwSurface openingSurface);
            return openingSurface;
        }

        /// <summary>
        /// Uses the first host brep that has reference faces, or opposing faces when flipSide is
        /// set, and takes its first such face. Returns true when the opening's mid-point normal
        /// points against that face's normal (a negative dot product); when no face is found, no
        /// reversal is requested.
        /// </summary>
        private static bool NeedReverseContour(Teltazo.SolidsSharp.Surface.IwSurface openingSurface, bool flipSide, LeadSurfaces leadSurfaces, IList<LabeledBrep> hostBreps)
        {
            Face referenceFace = Face.Empty();
            foreach (LabeledBrep hostBrep in hostBreps)
            {
                var tempRef = flipSide ? leadSurfaces.GetOpposingFaces(hostBrep) : leadSurfaces.GetReferenceFaces(hostBrep);
                if (tempRef.Any())
                {
                    referenceFace = tempRef.First();
                    break;
                }
            }
            if (referenceFace.IsNull())
            {
                return false;
            }
            IwVector3d refNormal = TopologyAnalysis.GetFaceNormal(referenceFace);
            IwVector3d openingNormal = NormalInMidPoint(openingSurface);
            return openingNormal.Dot(refNormal) < 0;
        }

        /// <summary>
        /// The normal is evaluated at the middle of the surface's natural UV domain, a single
        /// sample standing for the whole opening.
        /// </summary>
        private static IwVector3d NormalInMidPoint(Teltazo.SolidsSharp.Surface.IwSurface surface)
        {
            surface.EvaluateNormal(surface.NaturalUVDomain.Mid, false, false, out IwVector3d openingNormal);
            return openingNormal;
        }

        /// <summary>
        /// Clear must come first, because Dictionary.Add throws on a key that is already present.
        /// </summary>
        private void FillContoursInfo(Brep openingBrep, IwVector3d normal)
        {
            _foundContours.Clear();
            foreach (var side in Std.Enumerate(ESweepSide.eTop, ESweepSide.eBottom, ESweepSide.eRight, ESweepSide.eLeft))
            {
                List<Edge> contourEdges = EdgesFromSide(openingBrep, side, normal);
                _foundContours.Add(side, contourEdges);
            }
        }

        /// <summary>
        /// Every edge of the opening brep, used when the perimeter bit is selected.
        /// </summary>
        private List<Edge> FindPerimeter(Brep openingBrep)
        {
            return openingBrep.EnumerateEdges().ToList();
        }

        private async System.Threading.Tasks.Task<(OpeningEdgeSweepUtilities.EdgesContour?, CalculationError?)> FindContours(QGuid guid, int selectedSides, Func<System.Threading.Tasks.Task<bool>> isCanceledWithYield,
            ScopeFilter scopeFilter, bool fillCache = false)
        {
            // optData is read only after this check, on the assumption that data is present
            // whenever no critical error came back.
            var (optData, criticalError) = await OpeningAreaCalculation.GetOpeningCalculationData(_model, guid, scopeFilter, isCanceledWithYield);
            if (criticalError != null)
            {
                return (null, criticalError);
            }
            var (openingBrep, brepError) = await OpeningAreaCalculation.GetOpeningBrep(_model, guid, scopeFilter, isCanceledWithYield);
            if (brepError != null)
            {
                return (null, brepError);
            }
            if (openingBrep is null)
            {
                return (null, new CalculationError(QLogLevel.Error, "Wrong type of element, should be brep geometry", null, guid));
            }
            LeadSurfaces leadSurfaces = optData.Value.LeadSurfaces;
            Teltazo.SolidsSharp.Surface.IwSurface openingSurface = GetOpeningSurface(openingBrep.Value);
            // Swapping U and V reverses the surface normal, since the cross product of the two
            // parameter directions changes sign; this makes the opening normal agree with the
            // chosen host face.
            if (NeedReverseContour(openingSurface, _sweepData.FlipSide, leadSurfaces, optData.Value.HostBreps))
            {
                openingSurface.SwapUV();
            }
            // Read after any swap, so the side directions and the contour use the aligned normal.
            IwVector3d openingNormal = NormalInMidPoint(openingSurface);
            // The side cache is rebuilt for every opening, so sides from an earlier product are
            // never reused.
            FillContoursInfo(openingBrep.Value, openingNormal);
            if (fillCache)
            {
                return (null, null);
            }
            List<Edge> selectedEdges = new List<Edge>();
            // The perimeter bit overrides the individual sides. Otherwise, sides are added in the
            // order top, bottom, right, left, skipping unselected sides and those with no chain.
            // For example, mask 5 collects the top and left chains, while mask 0 gives an empty
            // edge list.
            if ((selectedSides & 16) != 16)
            {
                foreach (var side in Std.Enumerate(ESweepSide.eTop, ESweepSide.eBottom, ESweepSide.eRight, ESweepSide.eLeft))
                {
                    if ((selectedSides & (int)side) == (int)side && _foundContours[side] is { } sideEdges)
                    {
                        selectedEdges.AddRange(sideEdges);
                    }
                }
            }
            else
            {
                selectedEdges.AddRange(FindPerimeter(openingBrep.Value));
            }
            // The contour centre is the plain average of the opening's vertex positions; for
            // example, corners (0,0,0), (2,0,0), (2,0,2) and (0,0,2) give (1,0,1).
            List<IwVector3d> vertexPoints = openingBrep.Value.EnumerateVertices().Select(vertex => vertex.GetPoint()).ToList();
            IwVector3d contourCenter = vertexPoints.Aggregate(IwVector3d.Zero, (current, point) => current + point);
            contourCenter /= vertexPoints.Count;
            // The distance between the host's lead surfaces, passed along to the sweep.
            double distance = leadSurfaces.DistanceBetween();
            return (new OpeningEdgeSweepUtilities.EdgesContour(contourCenter, openingNormal, openingSurface, selectedEdges, distance), null);
        }

        /// <summary>
        /// Finds the edge that reaches furthest along the side's direction. Openings whose normal
        /// lies along the Z axis within 1e-5, in either sense, get no edge, so all four of their
        /// sides become null.
        /// </summary>
        private static Edge ExtremaEdge(Brep openingBrep, ESweepSide side, IwVector3d normal)
        {
            if (normal.IsBiparallel(IwVector3d.UnitZ, 1e-5))
            {
                return Edge.Empty();
            }
            Edge extremaEdge = Edge.Empty();
            IwVector3d dir = SideToDirection(side, normal);
            // Starting from double.MinValue lets the first sample of the first suitable edge win.
            // Later samples replace it only when larger by more than 1e-10, so ties keep the
            // earlier edge. For example, along (0,0,1), edges reaching z 2.0 and z 3.0 pick the
            // 3.0 edge.
            double currentExtrema = double.MinValue;
            foreach (Edge edge in openingBrep.EnumerateEdges())
            {
                if (!IsEdgeAppropriate(edge, dir))
                {
                    continue;
                }
                // Each edge is sampled at its start, middle and end (normalized parameters), so a
                // curved edge that bulges out between its ends can still win.
                foreach (double param in Std.Enumerate(0.0, 0.5, 1.0))
                {
                    IwVector3d point = edge.EvaluatePoint(param);
                    if (!DoubleCompare.LessOrEqual(point.Dot(dir), currentExtrema, 1e-10))
                    {
                        currentExtrema = point.Dot(dir);
                        extremaEdge = edge;
                    }
                }
            }
            // Empty when no edge passes IsEdgeAppropriate.
            return extremaEdge;
        }

        /// <summary>
        /// Grows the side's edge chain outward from the extreme edge with a breadth-first walk over
        /// edges that share a vertex, keeping only edges that pass IsEdgeAppropriate for the side's
        /// direction. Returns null when no start edge exists.
        /// </summary>
        private static List<Edge>? EdgesFromSide(Brep openingBrep, ESweepSide side, IwVector3d normal)
        {
            Edge startEdge = ExtremaEdge(openingBrep, side, normal);
            if (startEdge.IsNull())
            {
                return null;
            }
            IwVector3d dir = SideToDirection(side, normal);
            Queue<Edge> stackUnprocessedEdges = new Queue<Edge>();
            HashSet<Edge> processedEdges = new HashSet<Edge>();
            stackUnprocessedEdges.Enqueue(startEdge);
            while (stackUnprocessedEdges.Any())
            {
                Edge currentEdge = stackUnprocessedEdges.Dequeue();
                // Edges are marked processed when dequeued, so one edge may be queued twice before
                // it is reached; the HashSet still keeps it only once in the result.
                processedEdges.Add(currentEdge);
                foreach (Vertex vert in currentEdge.EnumerateVertices())
                {
                    foreach (CoEdge outerCoEdge in vert.EnumerateOutgoingCoEdges())
                    {
                        Edge outerEdge = outerCoEdge.Edge;
                        if (!processedEdges.Contains(outerEdge) && IsEdgeAppropriate(outerEdge, dir))
                        {
                            stackUnprocessedEdges.Enqueue(outerEdge);
                        }
                    }
                }
            }
            // The list follows HashSet enumeration order, not the order in which the chain runs
            // along the opening.
            return processedEdges.ToList();
        }
    }
}
