/*
 * Static helpers that turn product identifiers into geometry and answers about it, for use by
 * other calculation code. Most methods start from a model's relation and geometry tables. They
 * collect the labeled breps or instance paths of a product and, when asked, of its aggregated
 * parts, then measure them: volume, extents, oriented boxes, a projection and small patches.
 * Another group walks the relation tree between products to find parents, descendants, leaves and
 * the highest fully covered nodes. A third group finds faces and nearby elements by position, and
 * tests whether two edges join their faces smoothly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Utils;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.Booleans;
using OblaVio.Booleans.IntersectionGraph;
using OblaVio.Creation;
using OblaVio.CurveAnalysis;
using OblaVio.MathUtilities;
using OblaVio.Projection;
using OblaVio.SurfaceAnalysis;
using OblaVio.SurfaceExtensions;
using OblaVio.Transformations;
using static Obtevia.GeometryOperations.DetectionUtilities;

namespace Obtevia.CalculationBasis;

public static partial class CalculationUtilities
{
    /// <summary>
    /// Collects the product's own template breps and, if includePartsOfAggregates is set, the breps
    /// of every descendant. It does this by recursion with the same flag, so the whole subtree is
    /// included. An invalid product contributes no breps of its own but can still contribute its
    /// children's.
    /// </summary>
    public static async Task<List<LabeledBrep>> GetLabeledBreps(this QGuid product, bool includePartsOfAggregates, ModelMaster modelMaster, ScopeFilter scopeFilter)
    {
        var relations = await modelMaster.GetRelationTable();
        var geomTable = await modelMaster.GetGeometry();
        var result = new List<LabeledBrep>();
        if (product.IsValid)
        {
            result.AddRange(await GetLabeledBreps(product, geomTable).ConfigureAwait(false));
        }

        if (includePartsOfAggregates)
        {
            var children = relations.GetChildren(product, scopeFilter);
            // A null child list ends the walk with whatever breps have been collected so far.
            if (children == null)
            {
                return result;
            }
            foreach (var child in children)
            {
                result.AddRange(await GetLabeledBreps(child, includePartsOfAggregates, modelMaster, scopeFilter).ConfigureAwait(false));
            }
        }

        return result;
    }

    /// <summary>
    /// Returns an empty list instead of null when the product has no geometry entry, so callers can
    /// always add the result to a list.
    /// </summary>
    public static async Task<IList<LabeledBrep>> GetLabeledBreps(this QGuid productGUID, GeometryTable geomTable)
    {
        var geometry = geomTable.GetGeometry(productGUID);
        if (geometry == null)
        {
            return new List<LabeledBrep>();
        }
        return await geometry.GetTemplateBreps().ConfigureAwait(false);
    }

    /// <summary>
    /// Sums the volumes of the product's breps and those of its aggregate parts, in cubic metres
    /// relative to the geometry table's OneMeter. A product with no breps yields 0 plus an error
    /// naming that product. Cancellation yields 0 with no error.
    /// </summary>
    public static async Task<(double volume, CalculationError? error)> GetVolume(this QGuid product, ModelMaster modelMaster, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
    {
        // Get the Breps for the Product
        var labeledBreps = await GetLabeledBreps(product, true, modelMaster, scopeFilter).ConfigureAwait(false);
        if (labeledBreps.Count == 0)
        {
            return (0, new CalculationError(QLogLevel.Error, Localization.NoGeometryFound, Localization.NoGeometryFound, product));
        }
        if (await isCanceledWithYield().ConfigureAwait(false))
        {
            return (0, null);
        }
        var geomTable = await modelMaster.GetGeometry().ConfigureAwait(false);
        var oneMeter = geomTable.OneMeter;
        double volume = 0;
        foreach (var brep in labeledBreps)
        {
            var labeledBrep = brep;
            // The factor converts one linear model unit to metres and includes the instance's
            // scale. For example, Scale 1 and OneMeter 1000 give 0.001.
            var conversionFactor = Math.Abs(labeledBrep.Transformation.Scale) / oneMeter;
            var vol = BrepAnalysis.CalculateVolume(labeledBrep.Brep) * conversionFactor;
            // The factor was already applied once and is applied twice more here, so the volume is
            // scaled by its cube. With factor 0.001, a volume of 1e9 model units becomes 1e9 ×
            // 1e-9 = 1 m³.
            volume += vol * conversionFactor * conversionFactor;
        }
        return (volume, null);
    }

    /// <summary>
    /// Finds the elements whose spatial-tree entries meet the product's extents, within tol.
    /// Aggregate children are included when the product has no extent of its own. Nothing is
    /// yielded if there is no spatial tree or no extent. The product itself and invisible elements
    /// are filtered out by the synchronous overload.
    /// </summary>
    public static async IAsyncEnumerable<QGuid> NearElements(QGuid product, Model model, double tol, ScopeFilter scopeFilter)
    {
        var tree = await model.GetSpatialTree();
        if (tree == null)
        {
            yield break;
        }
        var geomTable = await model.GetGeometry();
        var relations = await model.GetRelationTable();
        var extents = await GetExtents(product, false, geomTable, relations, scopeFilter);
        if (extents == null)
        {
            yield break;
        }
        var declarations = await model.GetDeclarationTable();
        foreach (var nearGuid in NearElements(extents.Value, declarations, tree, product, tol, scopeFilter))
        {
            yield return nearGuid;
        }
    }

    /// <summary>
    /// First requires the two edges to overlap within connectionTol. The overlap test supplies each
    /// edge's overlapping parameter interval. Both intervals must exist before the face normals and
    /// surfaces are compared.
    /// </summary>
    public static bool AreSmoothConnectedAndOverlappedEdges(Edge firstEdge, Face firstFace, TransformSRT firstTransf,
        Edge secondEdge, Face secondFace, TransformSRT secondTransf, double connectionTol, double smoothAngleTolRad)
    {
        if (!BrepAnalysis.AreOverlappingEdges(firstEdge, firstTransf, secondEdge, secondTransf, connectionTol,
                out var firstInterval, out var secondInterval))
        {
            return false;
        }
        if (firstInterval == null || secondInterval == null)
        {
            return false;
        }
        
        // Analyze if they are smoothly connected
        return IsSmoothConnection(firstEdge, firstTransf, firstFace, firstInterval.Value,
            secondEdge, secondTransf, secondFace, secondInterval.Value, connectionTol, smoothAngleTolRad);
    }

    /// <summary>
    /// Brings the second face's surface into the first face's frame so both surfaces can be
    /// compared in one coordinate system, using the first face's tolerance.
    /// </summary>
    private static bool IsSameSurfaceGeometry(Face firstFace, Face secondFace, TransformSRT secondToFirstTransf)
    {
        var firstSurface = firstFace.GetSurface(false);
        var secondSurface = secondFace.GetSurface(false).GetTransformed(secondToFirstTransf);
        return firstSurface.SameGeometryWith(secondSurface, firstFace.GetTolerance(), out _, out _);
    }

    /// <summary>
    /// Uses the first coedge of each edge on its face to tell whether the two faces run the edge in
    /// the same or opposite direction.
    /// </summary>
    private static bool IsConnectionOverlap(Edge firstEdge, Face firstFace, IwExtent1d firstInterval,
        Edge secondEdge, Face secondFace, IwExtent1d secondInterval, TransformSRT secondToFirstTransf, double tol)
    {
        var coEdge1 = firstEdge.GetCoEdges(firstFace).FirstOrDefault();
        var coEdge2 = secondEdge.GetCoEdges(secondFace).FirstOrDefault();
        var equalOrientation = coEdge1.Orientation == coEdge2.Orientation;

        var firstIntervalStart = firstEdge.EvaluatePoint(firstInterval.Min);
        var firstIntervalEnd = firstEdge.EvaluatePoint(firstInterval.Max);
        // The second interval is read end to start: its "start" is the point at Max and its "end"
        // is the point at Min. The comparisons below are built on this swap.
        var secondIntervalStart = secondToFirstTransf.TransformPoint(secondEdge.EvaluatePoint(secondInterval.Max));
        var secondIntervalEnd = secondToFirstTransf.TransformPoint(secondEdge.EvaluatePoint(secondInterval.Min));

        var firstBrep = firstFace.Brep;
        var secondBrep = secondFace.Brep;
        // Returns true only when the interval ends fail to match within tol and both faces belong
        // to equal breps. When the ends do match, the result is false.
        if (equalOrientation)
        {
            if (!firstIntervalStart.Equal(secondIntervalStart, tol) ||
                !firstIntervalEnd.Equal(secondIntervalEnd, tol)) 
            {
                return firstBrep.Equals(secondBrep);
            }
        }
        else
        {
            if (!firstIntervalStart.Equal(secondIntervalEnd, tol) ||
                !firstIntervalEnd.Equal(secondIntervalStart, tol)) 
            {
                return firstBrep.Equals(secondBrep);
            }
        }

        return false;
    }

    /// <summary>
    /// Checks the face normals at three points of the first edge. The points are at parameters 0,
    /// 0.5 and 1 and are in the first face's frame. Each point is mapped into the second face's
    /// frame to get that face's normal. The normal is then mapped back to the first frame so the
    /// two vectors can be compared.
    /// </summary>
    private static bool AreNormalsParallel(Edge firstEdge, Face firstFace, Face secondFace,
        TransformSRT firstToSecondTransf, TransformSRT secondToFirstTransf, double angleTolRad)
    {
        // Getting normal in edge evaluation
        var firstWorldPnt = firstEdge.EvaluatePoint(0);
        var secondWorldPnt = firstEdge.EvaluatePoint(1);
        var thirdWorldPnt = firstEdge.EvaluatePoint(0.5);
        var pnts = new[] { firstWorldPnt, thirdWorldPnt, secondWorldPnt };
        foreach (var pnt in pnts)
        {
            var firstNormalOpt = firstFace.GetFaceNormalInPoint(pnt, firstFace.GetTolerance());
            var secondLocalPnt = firstToSecondTransf.TransformPoint(pnt);
            var secondNormalOpt = secondFace.GetFaceNormalInPoint(secondLocalPnt, secondFace.GetTolerance());
            // A point where either face has no normal counts as not parallel.
            if (firstNormalOpt == null || secondNormalOpt == null)
            {
                return false;
            }
            var secondNormalWorld = secondToFirstTransf.TransformVector(secondNormalOpt.Value);
            if (!firstNormalOpt.Value.IsParallel(secondNormalWorld, angleTolRad))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns a single world-space brep. A lone brep is cloned, with its transform applied when it
    /// has one, so the caller never receives the stored brep itself.
    /// </summary>
    public static Brep GetSafeUnionBrep(this List<LabeledBrep> labeledBreps)
    {
        if (labeledBreps.Count == 1)
        {
            var brep = labeledBreps[0];
            if (!brep.Transformation.IsIdentity)
            {
                return brep.Brep.GetTransformedClone(brep.Transformation);
            }
            return brep.Brep.Clone();
        }
        // Every brep is cloned into world space before the boolean union, because the union works
        // on untransformed breps.
        var breps = labeledBreps.Select(brep => brep.Brep.GetTransformedClone(brep.Transformation)).ToArray();
        var unionBrepOpt = breps.UnionBreps(IGBooleanMode.Region, null, IwMath.DegreesToRadians(20.0));
        // If the region union returns null or an empty brep, a warning is logged and the second
        // union routine is tried on the same clones.
        if (unionBrepOpt != null && !unionBrepOpt.Value.IsEmpty())
        {
            return unionBrepOpt.Value;
        }
        QLog.LogWarning()?.Message("IGBoolean failed in union list of breps.");
        return BooleanOperations.SafeUnionBreps(breps);
    }

    /// <summary>
    /// The direction of the longest straight edge of the breps (in world coordinates), or null
    /// when there is none. With perpendicularTo, only edges at right angles to it (within one
    /// degree) count.
    /// </summary>
    private static IwVector3d? DirOfLongestEdgeSpan(List<LabeledBrep> labeledBreps, IwVector3d? perpendicularTo)
    {
        // The dot product of two unit vectors is the cosine of the angle between them. A magnitude
        // of at most sin(1°) therefore means the angle is within one degree of 90°.
        double maxSin = Math.Sin(IwMath.DegreesToRadians(1.0));
        IwVector3d? best = null;
        double bestLength = 0;
        foreach (var labeledBrep in labeledBreps)
        {
            foreach (var edge in labeledBrep.Brep.EnumerateEdges())
            {
                if (!edge.IsLinear())
                    continue;
                // Endpoints come from parameters 0 and 1 and are mapped to world space, so lengths
                // include the instance scale.
                var start = labeledBrep.Transformation.TransformPoint(edge.EvaluatePoint(0));
                var end = labeledBrep.Transformation.TransformPoint(edge.EvaluatePoint(1));
                var span = end - start;
                double length = span.Length();
                // Zero-length edges are skipped. Because the comparison is strict, the first edge
                // found among equally long ones is kept.
                if (length <= bestLength || length == 0)
                    continue;
                // The sign of the direction follows the edge's own start-to-end orientation.
                var direction = span / length;
                if (perpendicularTo.HasValue && Math.Abs(direction.Dot(perpendicularTo.Value.Normalize())) > maxSin)
                    continue;
                best = direction;
                bestLength = length;
            }
        }
        return best;
    }

    /// <summary>
    /// A unit direction at right angles to the primary one: horizontal when the primary is not
    /// vertical, else the X axis.
    /// </summary>
    private static IwVector3d DefaultSecondaryDirection(IwVector3d primaryDir)
    {
        var horizontal = IwVector3d.Cross(IwVector3d.UnitZ, primaryDir);
        // The cross product with Z vanishes when the primary is parallel to Z. For example, a
        // primary of UnitX gives Z × X = UnitY, while a primary of UnitZ falls back to UnitX.
        if (horizontal.Length() < 1e-6)
            return IwVector3d.UnitX;
        return horizontal.Normalize();
    }

    /// <summary>
    /// Builds the box axes from the geometry. The primary axis is the longest straight edge, or Z
    /// if there is none. The secondary axis is the longest straight edge at right angles to it, or
    /// the default direction. For a beam lying along X with straight width edges along Y, the basis
    /// is built from X and Y.
    /// </summary>
    private static IwBasis CalculateObbDirections(List<LabeledBrep> labeledBreps)
    {
        var primaryDir = DirOfLongestEdgeSpan(labeledBreps, null) ?? IwVector3d.UnitZ;
        var secondaryDir = DirOfLongestEdgeSpan(labeledBreps, primaryDir) ?? DefaultSecondaryDirection(primaryDir);
        IwVector3d? secondaryDirOpt = secondaryDir;
        return IwBasis.FromNormal(primaryDir, secondaryDirOpt);
    }

    public static IwPseudoBox? GetOrientedBoundingBox(this List<LabeledBrep> labeledBreps, bool tight = false)
    {
        var basis = CalculateObbDirections(labeledBreps);
        return GetOrientedBoundingBox(labeledBreps, basis, tight);
    }

    /// <summary>
    /// Merges one box per brep, all aligned with the given world-space basis, into a single box.
    /// </summary>
    public static IwPseudoBox? GetOrientedBoundingBox(this List<LabeledBrep> labeledBreps, in IwBasis basis, bool tight = false)
    {
        var pseudoBoxBuilder = new IwPseudoBoxBuilder(basis);
        foreach (var currBrep in labeledBreps)
        {
            var invTransformation = currBrep.Transformation.Invert();
            IwPseudoBox? solidBox;
            if (invTransformation.IsIdentity)
            {
                // With no transform, the brep's local frame is the world frame, so the basis can
                // be used directly.
                solidBox = currBrep.Brep.CalculatePseudoBox(tight, false, false, basis);
            }
            else
            {
                // The basis is moved into the brep's local frame and the local box is moved back
                // out. This keeps the box's axes along the requested world basis after
                // transformation.
                var transformedBasis = invTransformation.TransformBasis(basis);
                var localBox = currBrep.Brep.CalculatePseudoBox(tight, false, false, transformedBasis);
                if (localBox == null)
                {
                    // A brep whose local box cannot be computed is skipped.
                    continue;
                }
                solidBox = localBox.Value.GetTransformed(currBrep.Transformation);
            }
            pseudoBoxBuilder.AddBox(solidBox);
        }
        return pseudoBoxBuilder.ToPseudoBox();
    }

    /// <summary>
    /// Projects all breps onto one detected plane. Failures are reported as an empty brep plus a
    /// message, not as an exception.
    /// </summary>
    public static (Brep brep, string? error) GetProjectionBrep(List<LabeledBrep> labeledBreps, bool onlyOuter)
    {
        var projIwSurface = ProjectionSurfaceDetection.DetectProjectionPlane(labeledBreps);
        if (projIwSurface == null)
        {
            return (Brep.Empty(), "Could not determine a projection plane");
        }

        // Breps without a transform are passed as they are. Others are cloned into world space.
        // The Select is deferred, so the clones are built inside the try block as the projection
        // enumerates them.
        var breps = labeledBreps.Select(brep => brep.Transformation.IsIdentity ? brep.Brep : brep.Brep.GetTransformedClone(brep.Transformation));
        try
        {
            var projBrep = ProjectionUtils.ProjectOntoSurface(breps, projIwSurface, onlyOuter);
            return (projBrep, null);
        }
        catch
        {
            return (Brep.Empty(), "Unknown error while calculating projection");
        }
    }

    /// <summary>
    /// Prefers the product's own extent. Only when it has none, and skipAggregates is false, does
    /// it merge the extents of all descendants.
    /// </summary>
    public static async Task<IwExtent3d?> GetExtents(this QGuid product, bool skipAggregates, GeometryTable geomTable, RelationTableState relations, ScopeFilter scopeFilter)
    {
        var basicExtent = await geomTable.GetExtents(product).ConfigureAwait(false);
        if (basicExtent != null)
        {
            return basicExtent;
        }
        if (skipAggregates)
        {
            return null;
        }
        var iwExtentBuilder = new IwExtent3dBuilder();
        // Descendants at every depth are visited, and those without an extent are ignored.
        var children = product.GetAllChildren(relations, scopeFilter);
        foreach (var child in children)
        {
            var extent = await geomTable.GetExtents(child).ConfigureAwait(false);
            if (extent != null)
            {
                iwExtentBuilder.AddExtent(extent.Value);
            }
        }

        return iwExtentBuilder.ToExtent();
    }

    /// <summary>
    /// Calculates the extents per element and out of that then the oriented bounding box.
    /// </summary>
    /// <param name="tight">Tight bounding box for indivual elements.</param>
    public static async Task<IwPseudoBox?> GetOrientedBoundingBox(this Parts parts, IwBasis basis,
        ScopeFilters scopeFilters, bool tight = false)
    {
        // Every box in this method is expressed in the given basis and then moved by its model's
        // model-to-global transform. This lets boxes from several models be merged.
        var pseudoBoxBuilder = new IwPseudoBoxBuilder(basis);
        // Each model's geometry table and scope filter are fetched once, and then all of that
        // model's parts are processed.
        var modelDict = parts.SplitPerModel();
        foreach (var (model, guids) in modelDict)
        {
            var geomTable = await model.GetGeometry();
            var scopeFilter = scopeFilters.GetScopeFilter(model);
            foreach (var guid in guids)
            {
                var obb = await guid.GetOrientedBoundingBox(basis, model, scopeFilter, tight).ConfigureAwait(false);
                // Parts for which no box can be computed are skipped.
                if (obb == null)
                {
                    continue;
                }
                var obbeTransformed = obb.Value.GetTransformed(geomTable.GetModelToGlobalTransform());
                pseudoBoxBuilder.AddBox(obbeTransformed);
            }
        }

        return pseudoBoxBuilder.ToPseudoBox();
    }

    /// <summary>
    /// Uses the breps of the product and of all its aggregate parts, and derives the axes from
    /// their edges.
    /// </summary>
    public static async Task<IwPseudoBox?> GetOrientedBoundingBox(this QGuid product,
        ModelMaster modelMaster, ScopeFilter scopeFilter, bool tight = false)
    {
        // Get the Breps for the Product
        var labeledBreps = await GetLabeledBreps(product, true, modelMaster, scopeFilter).ConfigureAwait(false);
        return labeledBreps.GetOrientedBoundingBox(tight);
    }

    /// <summary>
    /// Same as the overload above but with the caller's axes, which keeps boxes of several products
    /// comparable.
    /// </summary>
    public static async Task<IwPseudoBox?> GetOrientedBoundingBox(this QGuid product, IwBasis basis,
        ModelMaster modelMaster, ScopeFilter scopeFilter, bool tight = false)
    {
        // Get the Breps for the Product
        var labeledBreps = await GetLabeledBreps(product, true, modelMaster, scopeFilter).ConfigureAwait(false);
        return labeledBreps.GetOrientedBoundingBox(basis, tight);
    }

    /// <summary>
    /// Turns each loop returned as the second item of a face's loop curves into its own trimmed
    /// brep on the face's untransformed surface. It keeps those with an area of at most
    /// maximalPatchArea.
    /// </summary>
    public static List<(Brep brep, double? area)> GetSmallOpeningPatches(this Brep surfaceBrep, double maximalPatchArea)
    {
        var patches = new List<(Brep, double?)>();
        foreach (var face in surfaceBrep.EnumerateFaces())
        {
            var loopCurves = face.GetLoopCurves().Item2;
            if (loopCurves.Any())
            {
                var projBrep = face.GetSurface(false);
                // Each loop is reversed before trimming, and the source brep's tolerance is used
                // for the trimmed patch.
                var trimBreps = loopCurves.Select(l => BRepCreation.BrepFromSurfaceAndTrimCurves(projBrep,
                    CurveAnalysis.GetReversedCurveLoop(l), surfaceBrep.GetTolerance()));
                foreach (var trimmedBrepProj in trimBreps)
                {
                    // The area tolerance is fixed at 1e-05. The area is stored in the tuple even
                    // though its type allows null.
                    var area = trimmedBrepProj.CalculateArea(1e-05);
                    if (DoubleCompare.LessOrEqual(area, maximalPatchArea))
                    {
                        patches.Add((trimmedBrepProj, area));
                    }
                }
            }
        }
        return patches;
    }

    /// <summary>
    /// Climbs the parent chain and returns the highest ancestor that is not an IfcProject. A chain
    /// A → B → C → project returns C. A product with no parent, or an invalid product, is returned
    /// unchanged.
    /// </summary>
    public static QGuid GetTopLevelGuid(this QGuid product, DeclarationTableState declarations,
        RelationTableState relations, ScopeFilter scopeFilter)
    {
        var currentGuid = product;
        while (currentGuid.IsValid)
        {
            var parentGuid = relations.GetParent(currentGuid, scopeFilter);
            if (!parentGuid.IsValid || declarations.IsOfType(parentGuid, IfcObjectDefinitionEnum.IfcProject))
            {
                break;
            }
            currentGuid = parentGuid;
        }
        return currentGuid;
    }

    public static List<QGuid> GetTopLevelGuids(this IEnumerable<QGuid> products, DeclarationTableState declarations,
        RelationTableState relations, ScopeFilter scopeFilter)
    {
        var topLevelGuids = new List<QGuid>();
        foreach (var product in products)
        {
            topLevelGuids.Add(product.GetTopLevelGuid(declarations, relations, scopeFilter));
        }

        // Several products can share a top level, so duplicates are removed.
        return topLevelGuids.Distinct().ToList();
    }

    /// <summary>
    /// Starts from the leaves of the given products and repeatedly replaces a complete set of
    /// siblings with their parent, until no replacement happens. For example, if P has children a
    /// and b, then {a, b} becomes {P}. If P's own parent also has a child c that is not in the set,
    /// the set stays {P}.
    /// </summary>
    public static List<QGuid> GetCompleteTopLevelProducts(this IEnumerable<QGuid> products,
        DeclarationTableState declarations, RelationTableState relations, ScopeFilter scopeFilter, Func<QGuid, bool>? optProductFilter = null)
    {
        var currentTopLevels = products.GetLeafProducts(relations, scopeFilter, optProductFilter).ToHashSet();
        var expandedParents = new HashSet<QGuid>();
        var changed = true;
        while (changed)
        {
            changed = false;
            // Candidate parents are rebuilt on every pass from the current set, so parents added
            // in the last pass are tried again one level higher.
            expandedParents.Clear();
            foreach (var currentTopLevel in currentTopLevels.ToArray())
            {
                var parentGuid = relations.GetParent(currentTopLevel, scopeFilter);
                if (!parentGuid.IsValid)
                {
                    continue;
                }
                // Parents rejected by the filter, and project nodes, are never merged in, so the
                // climb stops below them.
                if (optProductFilter != null && !optProductFilter(parentGuid))
                {
                    continue;
                }
                if (declarations.IsOfType(parentGuid, IfcObjectDefinitionEnum.IfcProject))
                {
                    continue;
                }
                expandedParents.Add(parentGuid);
            }
            foreach (var parent in expandedParents)
            {
                // Only children that pass the filter must be present. A child rejected by the
                // filter does not block merging its parent.
                var children = optProductFilter == null ? relations.GetChildren(parent, scopeFilter).ToList() : 
                    relations.GetChildren(parent, scopeFilter).Where(g => optProductFilter(g)).ToList();
                // Only add if all children are currently part of the working set
                if (children.Where(id => currentTopLevels.Contains(id)).ToList().Count == children.Count)
                {
                    currentTopLevels.Add(parent);
                    // The children are removed when the parent is added, so the set never holds a
                    // node together with its own child through this step.
                    currentTopLevels.ExceptWith(children);
                    changed = true;
                }
            }
        }
        return currentTopLevels.ToList();
    }
    
    /// <summary>
    /// Returns the fully covered top-level products followed by all of their filtered descendants.
    /// </summary>
    public static List<QGuid> GetCompleteSubTree(this IEnumerable<QGuid> products, DeclarationTableState declarations,
        RelationTableState relations, ScopeFilter scopeFilter, Func<QGuid, bool>? optProductFilter = null)
    {
        var topLevel = products.GetCompleteTopLevelProducts(declarations, relations, scopeFilter, optProductFilter);
        topLevel.AddRange(topLevel.GetAllChildren(relations, scopeFilter, optProductFilter));
        return topLevel;
    }

    /// <summary>
    /// Returns the ancestors nearest first, not including the product itself. Unlike
    /// GetTopLevelGuid, it does not stop at a project node.
    /// </summary>
    public static List<QGuid> GetAllParents(this QGuid product, RelationTableState relations, ScopeFilter scopeFilter)
    {
        var currentGuid = relations.GetParent(product, scopeFilter);
        var allParents = new List<QGuid>();
        while (currentGuid.IsValid)
        {
            allParents.Add(currentGuid);
            currentGuid = relations.GetParent(currentGuid, scopeFilter);
        }

        return allParents;
    }

    public static List<QGuid> GetAllParents(this IEnumerable<QGuid> products, RelationTableState relations, ScopeFilter scopeFilter)
    {
        var parents = new List<QGuid>();
        foreach (var product in products)
        {
            parents.AddRange(product.GetAllParents(relations, scopeFilter));
        }

        return parents.Distinct().ToList();
    }

    /// <summary>
    /// Collects descendants level by level: all children, then all grandchildren, and so on, until
    /// a level is empty. A child rejected by the filter is dropped together with its whole subtree.
    /// </summary>
    public static List<QGuid> GetAllChildren(this QGuid product, RelationTableState relations, ScopeFilter scopeFilter, Func<QGuid, bool>? optProductFilter = null)
    {
        var results = GetChilds(product).ToList();
        var childrenOfChildren = new List<QGuid>();
        while (!results.IsNullOrEmpty())
        {
            childrenOfChildren.AddRange(results);
            var parents = results.SelectMany(GetChilds);
            results = parents.ToList();
        }

        return childrenOfChildren;

        // The filter is applied here, to every level, including the first level of children.
        IEnumerable<QGuid> GetChilds(QGuid product)
        {
            var children = relations.GetChildren(product, scopeFilter);
            if (optProductFilter != null)
            {
                return children.Where(g => optProductFilter(g));
            }
            return children;
        }
    }

    public static List<QGuid> GetAllChildren(this IEnumerable<QGuid> products, RelationTableState relations, ScopeFilter scopeFilter, Func<QGuid, bool>? optProductFilter = null)
    {
        var childrenGuids = new List<QGuid>();
        foreach (var product in products)
        {
            childrenGuids.AddRange(product.GetAllChildren(relations, scopeFilter, optProductFilter));
        }
        return childrenGuids.Distinct().ToList();
    }

    /// <summary>
    /// Returns the descendants that have no (filtered) children. A product with no children is its
    /// own leaf. For P → {a, b → {c}}, the result is [a, c].
    /// </summary>
    public static List<QGuid> GetLeafProducts(this QGuid product, RelationTableState relations, ScopeFilter scopeFilter, Func<QGuid, bool>? optProductFilter = null)
    {
        var leafGuids = new List<QGuid>();
        if (!GetLeafProductsForParent(product))
        {
            leafGuids.Add(product);
        }

        return leafGuids;

        // Returns whether the node has any children that pass the filter. A child that returns
        // false is recorded as a leaf by its caller.
        bool GetLeafProductsForParent(QGuid parentGuid)
        {
            var children = relations.GetChildren(parentGuid, scopeFilter);
            if (optProductFilter != null)
            {
                children = children.Where(g => optProductFilter(g));
            }
            if (children.IsNullOrEmpty()) return false;
            foreach (var child in children)
            {
                if (!GetLeafProductsForParent(child))
                {
                    leafGuids.Add(child);
                }
            }

            return true;
        }
    }

    public static List<QGuid> GetLeafProducts(this IEnumerable<QGuid> products, RelationTableState relations, ScopeFilter scopeFilter, Func<QGuid, bool>? optProductFilter = null)
    {
        var leafGuids = new List<QGuid>();
        foreach (var product in products)
        {
            // This overload also applies the filter to the starting products themselves, while the
            // single-product overload does not.
            if (optProductFilter != null && !optProductFilter(product))
            {
                continue;
            }
            leafGuids.AddRange(product.GetLeafProducts(relations, scopeFilter, optProductFilter));
        }

        return leafGuids.Distinct().ToList();
    }

    /// <summary>
    /// Yields edge samples in world space. Each sample's weight is used as a length and scaled by
    /// the absolute instance scale. The sequence is lazy, so no work happens until it is
    /// enumerated.
    /// </summary>
    public static IEnumerable<(IwVector3d position, double length)> SampleBrepEdges(this IList<LabeledBrep> labeledBreps)
    {
        foreach (var labeledBrep in labeledBreps)
        {
            var transf = labeledBrep.Transformation;
            foreach (var sample in labeledBrep.Brep.SampleEdges())
            {
                var worldPoint = transf.TransformPoint(sample.point);
                var worldLength = sample.weight * Math.Abs(transf.Scale);
                yield return (worldPoint, worldLength);
            }
        }
    }

    /// <summary>
    /// Gathers the product's own instance paths, then those of each child by recursion, in
    /// depth-first order.
    /// </summary>
    public static async Task<List<GeometryTable.InstancePath>> CollectInstancePathsWithAggregates(this QGuid product, GeometryTable geomTable,
        RelationTableState relations, ScopeFilter scopeFilter)
    {
        var result = await GeometryTableQuery.CollectInstancePaths(geomTable, product).ConfigureAwait(false);
        var children = relations.GetChildren(product, scopeFilter);
        if (children.IsNullOrEmpty())
        {
            return result;
        }
        foreach (var child in children)
        {
            result.AddRange(await CollectInstancePathsWithAggregates(child, geomTable, relations, scopeFilter).ConfigureAwait(false));
        }
        return result;
    }

    /// <summary>
    /// Starts from the product's own geometry as a one-element path. When relationType is given, it
    /// follows that relation recursively with the same type. It always returns a list, empty if
    /// nothing was found.
    /// </summary>
    public static async Task<List<GeometryTable.InstancePath>> CollectInstancePaths(this GeometryTable geomTable, QGuid productGuid,
        RelationTableState relations, ScopeFilter scopeFilter, GuidRelationEnum? relationType)
    {
        List<GeometryTable.InstancePath>? res = null;
        var geom = geomTable.GetGeometry(productGuid);
        if (geom != null)
        {
            res = await GeometryTableQuery.CollectInstancePathsFromLeaf(new GeometryTable.InstancePath(geomTable, productGuid,
                new List<GeometryTable.Geometry> { geom })).ConfigureAwait(false);
        }
        if (relationType == null)
        {
            return res ?? new List<GeometryTable.InstancePath>();
        }
        var children = relations.GetRelated(productGuid, relationType.Value, scopeFilter);
        if (children.IsNullOrEmpty())
        {
            return res ?? new List<GeometryTable.InstancePath>();
        }
        foreach (var child in children)
        {
            var instancePaths = await geomTable.CollectInstancePaths(child, relations, scopeFilter, relationType);
            // The first non-null child result becomes the result list itself, and later results
            // are appended to it.
            if (res == null)
            {
                res = instancePaths;
            }
            else
            {
                res.AddRange(instancePaths);
            }
        }
        return res ?? new List<GeometryTable.InstancePath>();
    }
    
    /// <summary>
    /// Searches the product and its aggregate parts in instance-path order and returns the first
    /// face that contains the point within tol.
    /// </summary>
    public static async Task<FaceData?> FindFaceByPoint(QGuid productGuid, ModelMaster modelMaster, ScopeFilter scopeFilter, IwVector3d point, double tol)
    {
        var relations = await modelMaster.GetRelationTable();
        var geomTable = await modelMaster.GetGeometry();
        var instancePaths = await CollectInstancePathsWithAggregates(productGuid, geomTable, relations, scopeFilter);
        foreach (var path in instancePaths)
        {
            var brep = await path.GetBrep().ConfigureAwait(false);
            var transf = brep.Transformation;
            // The world point is moved into the brep's local frame. tol is then applied in local
            // units without rescaling.
            var pointInLocal = transf.IsIdentity ? point : transf.Invert().TransformPoint(point);
            foreach (var face in brep.Brep.GetFaces())
            {
                if (face.IsPointOnFace(pointInLocal, true, tol))
                {
                    return new FaceData(path, face);
                }
            }
        }
        return null;
    }
    
    /// <summary>
    /// Works like FindFaceByPoint but tests only the lead faces from the model's geometry cache. It
    /// returns null when the cache has no lead surfaces for the product.
    /// </summary>
    public static async Task<FaceData?> FindLeadFaceByPoint(QGuid productGuid, Model model, ScopeFilter scopeFilter, IwVector3d point, double tol)
    {
        var relations = await model.GetRelationTable();
        var geomTable = await model.GetGeometry();
        var cache = await model.GetGeometryCache().ConfigureAwait(false);
        var leadSurfaces = (await cache.GetLeadSurfaces(productGuid, model, scopeFilter, false).ConfigureAwait(false)).Item1;
        if (leadSurfaces == null)
        {
            return null;
        }

        var instancePaths = await CollectInstancePathsWithAggregates(productGuid, geomTable, relations, scopeFilter);
        // All paths are prefetched before the loop, which then awaits each brep in turn.
        geomTable.Prefetch(instancePaths);
        foreach (var path in instancePaths)
        {
            var brep = await path.GetBrep().ConfigureAwait(false);
            var transf = brep.Transformation;
            var pointInLocal = transf.IsIdentity ? point : transf.Invert().TransformPoint(point);
            foreach (var leadFace in leadSurfaces.GetLeadFaces(brep))
            {
                if (leadFace.IsPointOnFace(pointInLocal, true, tol))
                {
                    return new FaceData(path, leadFace);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Lazily filters the spatial-tree hits for the box and tol. It drops the excluded element and,
    /// unless skipInvisible is false, the invisible ones.
    /// </summary>
    public static IEnumerable<QGuid> NearElements(IwExtent3d bbox, DeclarationTableState declarations,  
        SpatialIfcTree tree, QGuid excludedGuid, double tol, ScopeFilter scopeFilter, bool skipInvisible = true)
    {
        var nearObjs = tree.QueryObjects(bbox, scopeFilter, tol);
        foreach (var nearObj in nearObjs)
        {
            if (skipInvisible && !declarations.IsVisible(nearObj)) continue;

            if (nearObj != excludedGuid)
            {
                yield return nearObj;
            }
        }
    }

    /// <summary>
    /// The same filtering as NearElements, applied to the tree's hits at a given elevation.
    /// </summary>
    public static IEnumerable<QGuid> AllElementsAtElevation(double elevationZ,  
        DeclarationTableState declarations,  
        SpatialIfcTree tree, QGuid excludedGuid, double tol, ScopeFilter scopeFilter, bool skipInvisible = true)
    {
        var nearObjs = tree.QueryAllObjectsAtElevation(elevationZ, scopeFilter, tol);
        foreach (var nearObj in nearObjs)
        {
            if (skipInvisible && !declarations.IsVisible(nearObj)) continue;
            if (nearObj != excludedGuid)
            {
                yield return nearObj;
            }
        }
    }

    /// <summary>
    /// Returns the parent only when the product is not itself an aggregate and its parent is one.
    /// Otherwise it returns QGuid.Empty.
    /// </summary>
    public static async Task<QGuid> TryGetFirstAggregateParentProduct(QGuid product, RelationTableState relations, ScopeFilter scopeFilter)
    {
        // argument is not part of the aggregate but the aggregate
        if (IsAggregate(product, relations, scopeFilter))
        {
            return QGuid.Empty;
        }

        var parentGuid = relations.GetParent(product, scopeFilter);
        if (!parentGuid.IsValid)
        {
            return QGuid.Empty;
        }
        return IsAggregate(parentGuid, relations, scopeFilter) ? parentGuid : QGuid.Empty;
    }

    /// <summary>
    /// A product counts as an aggregate when it has at least one child under the scope filter.
    /// </summary>
    public static bool IsAggregate(this QGuid guid, RelationTableState relationTable, ScopeFilter scopeFilter)
    {
        var parts = relationTable.GetChildren(guid, scopeFilter);
        if (parts.IsNullOrEmpty()) return false;

        return true;
    }

    /// <summary>
    /// Decides smoothness in three steps. The normals must be parallel along the first edge. Edges
    /// that are merely adjacent then count as smooth. Overlapping duplicates count as smooth only
    /// when both faces have the same surface geometry.
    /// </summary>
    public static bool IsSmoothConnection(Edge firstEdge, TransformSRT firstTransform, Face firstFace,
        IwExtent1d firstInterval, Edge secondEdge, TransformSRT secondTransform, Face secondFace, IwExtent1d secondInterval, double tol = 1E-03,
        double angleTolRad = 1E-05)
    {
        // The first composite maps the first edge's frame into the second's, and its inverse maps
        // back. Both are needed by the helper methods.
        var firstToSecondTransformation = firstTransform.ConcatenateBefore(secondTransform.Invert());
        var secondToFirstTransformation = firstToSecondTransformation.Invert();

        // Covers adjacent and overlapping edges
        if (!AreNormalsParallel(firstEdge, firstFace, secondFace, firstToSecondTransformation,
                secondToFirstTransformation, angleTolRad))
        {
            return false;
        }

        // Do not analyze case when they are just adjacent
        if (!IsConnectionOverlap(firstEdge, firstFace, firstInterval, secondEdge,
                secondFace, secondInterval, secondToFirstTransformation, tol))
        {
            return true;
        }

        // Covers overlapping duplicates
        return IsSameSurfaceGeometry(firstFace, secondFace, secondToFirstTransformation);
    }

    /// <summary>
    /// Measures from one point only: the midpoint of the second surface's natural UV domain to the
    /// first surface. For two parallel planes this equals their gap. For other surfaces it depends
    /// on where that point lies.
    /// </summary>
    public static double GetDistanceBetweenSurfaces(IwSurface firstSurface, IwSurface secondSurface)
    {
        var sampleParamFromSecond = secondSurface.NaturalUVDomain.Mid;
        var sampleSecond = secondSurface.EvaluatePoint(sampleParamFromSecond);
        return firstSurface.DistanceToPoint(sampleSecond);
    }

    public static async Task<IwSurface?> GetExtendedSurface(this IwSurface surface, QGuid product,
        ModelMaster modelMaster, ScopeFilter scopeFilter)
{
    var geomTable = await modelMaster.GetGeometry().ConfigureAwait(false);
    var extent = await product.GetExtents(false, geomTable, await modelMaster.GetRelationTable().ConfigureAwait(false), scopeFilter).ConfigureAwait(false);
    if (extent == null)
    {
        return null;
    }
    // The eight corners of the product's extent, which includes aggregate parts, are the points
    // the surface is extended to reach.
    var corners = new IwVector3d[8];
    extent.Value.ComputeEightCorners(corners);
    // Each corner is given a zero vector.
    var extendedPoints = corners.Select(point => new PointExtension(point, IwVector3d.Zero)).ToList();
    return surface.GetExtendedSurface(null, extendedPoints, 1, 1e-10);
}

    /// <summary>
    /// Identifies a face by its instance path and face index, so two FaceData values built from
    /// different Face objects for the same face are equal.
    /// </summary>
    public readonly struct FaceData
    {
        public readonly GeometryTable.InstancePath Path;
        public readonly Face Face;
        private readonly int _idx;

        public FaceData(GeometryTable.InstancePath path, Face face)
        {
            Path = path;
            Face = face;
            // The index is cached once so equality and hashing do not need the Face object again.
            _idx = Face.GetIndex();
        }
        
        public override bool Equals(object? obj)
        {
            if (obj is FaceData data)
            {
                return data.Path.Equals(Path) && _idx == data._idx;
            }
            // Any object that is not a FaceData falls back to the struct's base equality, which
            // returns false for a different type or null.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Path?.GetHashCode(), _idx);
        }
    }
}
