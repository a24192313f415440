/*
 * Moves and cuts layer geometry where two products connect. The file grows a set of faces to
 * adjust by walking neighbours that face a direction, attaches an element's breps to a result
 * surface, and subtracts a tool solid from breps, splitting any result that falls into several
 * solids. It also computes per-face intersection intervals for a source and a target and clips
 * each side against the other, and applies queued preprocessing handlers to product pairs.
 * CutOperator and PreprocessProductOperator collect edits in a ModelModifications object and
 * commit them with ApplyModification, which then starts a new set from the updated model.
 */
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using static Teltazo.SolidsSharp.Core.Gfx;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using Obtevia.Library;
using OblaVio;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.Booleans;
using OblaVio.MathUtilities;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.Procedures
{
  public sealed partial class LayersConnectionHelper
  {
    private sealed partial class ConnectOperator
    {
      /// <summary>
      /// Grows facesToTweak in place, in rounds: each round looks at the neighbours of the faces
      /// added in the previous round and keeps those whose normal points along dir. Opposing and
      /// reference faces are never added. Every index in facesToTweak must index into faces, and
      /// every adjacent face must be in faces, or the lookup below throws.
      /// </summary>
      private static void TryAddAdjacentFaces(IwVector3d dir, TransformSRT leafToWorld, List<Face> faces, double tolerance, LeadSurfaces leadSurfaces, LabeledBrep labeledBrep, HashSet<int> facesToTweak)
      {
        // dir is given in world space while face normals are in leaf space, so the vector is
        // mapped back through the inverse transform; the identity case skips the inversion.
        var localDir = dir;
        if (!leafToWorld.IsIdentity)
          localDir = leafToWorld.Invert().TransformVector(localDir);

        // Dictionary.Add throws on a repeated face, so faces must hold distinct faces.
        var faceToIndex = new Dictionary<Face, int>();
        for (int i = 0; i < faces.Count; i++)
          faceToIndex.Add(faces[i], i);

        // The faces already selected seed the first round and are never revisited.
        var alreadyAddedFaces = facesToTweak.Select(index => faces[index]).ToHashSet();
        var toAdd = alreadyAddedFaces.ToList();
        while (true)
        {
          // A face reached from two frontier faces can appear twice here; the hash sets absorb the
          // repeat when it is added.
          toAdd = toAdd.SelectMany(face => face.EnumerateAdjacentFaces(true)).Where(face => !alreadyAddedFaces.Contains(face)).ToList();
          var newToAdd = toAdd.Where(face =>
          {
            var index = faceToIndex[face];
            if (leadSurfaces.IsOpposingFace(labeledBrep, index) || leadSurfaces.IsReferenceFace(labeledBrep, index))
              return false;

            // The dot product must exceed zero by more than tolerance, so a face whose normal is
            // perpendicular to dir (dot 0) or points against it is rejected.
            return DoubleCompare.Greater(face.GetFaceNormal().Dot(in localDir), 0, tolerance);
          }).Select(f => faceToIndex[f]).ToList();

          // newToAdd is built into a list before toAdd is cleared here, so the loop still sees
          // this round's faces.
          toAdd.Clear();
          foreach (var index in newToAdd)
          {
            facesToTweak.Add(index);
            var face = faces[index];
            alreadyAddedFaces.Add(face);
            toAdd.Add(face);
          }

          // The loop ends because each round adds only faces not yet seen and the face set is
          // finite; a round that adds nothing stops it.
          if (toAdd.Count == 0)
            break;
        }
      }

      /// <summary>
      /// Gathers lead surfaces for every instance path before any geometry changes. It then runs
      /// the brep overload of AttachElementToSurface on each path and returns the first error or
      /// null.
      /// </summary>
      private async Task<CalculationError?> AttachElementToSurface(QGuid element, IwSurface resultSurface, IntersectionHandler handler, IwVector3d dir, ScopeFilter scopeFilter)
      {
        if (_drawDebugGraphics)
        {
          Gfx.Erase();
          resultSurface.Draw();
          Gfx.Show();
        }

        // A path collection error returns before any lead surfaces are computed or any geometry
        // changes.
        var (instancePathError, instancePaths) = await TryCollectInstancePathsWithAggregates(_model, element, scopeFilter);
        if (instancePathError is not null)
          return instancePathError;

        var instancePathToLeadSurfaces = new Dictionary<GeometryTable.InstancePath, (LeadSurfaces leadSurfaces, LabeledBrep labeledBrep)>();
        foreach (var instancePath in instancePaths)
        {
          var product = instancePath.ProductGuid;
          // One failing product aborts the whole attach, and no brep operation has run yet.
          var (leadSurfaces, error) = await LeadSurfaceCalc.GetLeadSurfaces(product, _model, await _model.GetGeometryCache(), scopeFilter);
          if (error is not null)
            return error;

          // The callback below finds its data by originalPath, so each path handed to
          // ExecuteBrepOperation must be a key stored here; a repeated path would make Add throw.
          instancePathToLeadSurfaces.Add(instancePath, (leadSurfaces, await instancePath.GetBrep()));
        }

        var metadata = await _model.GetGeometryMetaData();
        var errors = new ErrorCollection("connect operator");
        await DirectGeometryChange.ExecuteBrepOperation(instancePaths, async (brep, leafToWorld, originalPath) =>
        {
          var (leadSurfaces, labeledBrep) = instancePathToLeadSurfaces[originalPath];
          return AttachElementToSurface(brep, leafToWorld, originalPath, resultSurface, handler, dir, leadSurfaces, labeledBrep);
        }, metadata,
          _modelModifications.GeometryTableModifications, _modelModifications.GeometryMetaDataModifications, errors);

        // Only the first collected error is returned; any later ones are dropped.
        if (errors.Count > 0)
          return errors.Errors[0];

        return null;
      }
    }

    /// <summary>
    /// Subtracts a tool solid from instance breps and splits results that become several separate
    /// solids. Edits collect in _modelModifications until ApplyModification commits them. Instances
    /// come from Create because starting the modification set is asynchronous.
    /// </summary>
    private sealed class CutOperator
    {
      private readonly Model _model;
      /// <summary>
      /// Passed on to ProductSplitting when a cut brep has to be split into several products.
      /// </summary>
      private readonly MT19937 _twister;
      /// <summary>
      /// Not readonly because ApplyModification replaces it with a fresh set after each commit.
      /// </summary>
      private ModelModifications _modelModifications;

      private CutOperator(Model model, ModelModifications modelModifications, MT19937 twister)
      {
        _model = model;
        _modelModifications = modelModifications;
        _twister = twister;
      }

      /// <summary>
      /// Builds one united tool brep from the source product; if that fails, the error is recorded
      /// and nothing is cut.
      /// </summary>
      public async Task CutBlockingLayers(QGuid sourceProduct, QGuid targetProduct, ErrorCollection errors, ScopeFilter scopeFilter, bool isTargetPartOfAggregate = true, bool alsoCutTarget = false)
      {
        var (error, toolBrep) = await GetUnitedToolBrep(sourceProduct, _model, scopeFilter);
        if (error is not null)
        {
          errors.AddError(error);
          return;
        }
        await CutBlockingLayers(toolBrep, targetProduct, scopeFilter, errors, isTargetPartOfAggregate, alsoCutTarget);
      }

      /// <summary>
      /// isTargetPartOfAggregate chooses between cutting the target's siblings and cutting the
      /// target product's own instances; alsoCutTarget only matters on the sibling path.
      /// </summary>
      public async Task CutBlockingLayers(Brep toolBrep, QGuid targetProduct, ScopeFilter scopeFilter, ErrorCollection errors, bool isTargetPartOfAggregate = true, bool alsoCutTarget = false)
      {
        if (isTargetPartOfAggregate)
          await CutBlockingLayersFromSiblings(toolBrep, targetProduct, alsoCutTarget, scopeFilter, errors);
        else
          await CutBlockingLayersFromProduct(toolBrep, targetProduct, scopeFilter, errors);
      }

      public static async Task<CutOperator> Create(Model model, MT19937 twister)
      {
        var modelModifications = await ModelModifications.StartFrom(model);
        return new CutOperator(model, modelModifications, twister);
      }

      /// <summary>
      /// After committing, a new modification set is started from the updated model so that later
      /// cuts build on the committed geometry rather than on stale state.
      /// </summary>
      public async Task ApplyModification()
      {
        await _model.ApplyModification(_modelModifications);
        var modelModifications = await ModelModifications.StartFrom(_model);
        _modelModifications = modelModifications;
      }

      private async Task CutBlockingLayersFromProduct(Brep toolBrep, QGuid product, ScopeFilter scopeFilter, ErrorCollection errors)
      {
        var geometry = await _model.GetGeometry();
        var paths = await geometry.CollectInstancePaths(product);
        await CutBlockingLayers(toolBrep, paths, scopeFilter, errors);
      }

      private async Task CutBlockingLayersFromSiblings(Brep toolBrep, QGuid targetElement, bool alsoCutTarget, ScopeFilter scopeFilter, ErrorCollection errors)
      {
        var instancePaths = await FindSiblingPaths(targetElement, alsoCutTarget, _model, scopeFilter);
        await CutBlockingLayers(toolBrep, instancePaths, scopeFilter, errors);
      }

      /// <summary>
      /// Errors are compared with the count taken before the cut, so errors already in the
      /// collection from earlier calls do not block splitting; only new ones do.
      /// </summary>
      private async Task CutBlockingLayers(Brep toolBrep, ICollection<GeometryTable.InstancePath> instancePaths, ScopeFilter scopeFilter, ErrorCollection errors)
      {
        if (instancePaths.IsNullOrEmpty())
          return;

        var countBeforeCalculation = errors.Count;
        var pathToChangedBrep = new Dictionary<GeometryTable.InstancePath, Brep>();
        await CutBlockingLayers(toolBrep, instancePaths, pathToChangedBrep, errors);
        if (errors.Count > countBeforeCalculation)
          return; // Don't continue to split breps

        await SplitMultilumpBreps(instancePaths, scopeFilter, pathToChangedBrep);
      }

      /// <summary>
      /// Records every cut result per path so the split step can inspect it; a repeated path would
      /// make Dictionary.Add throw.
      /// </summary>
      private async Task CutBlockingLayers(Brep toolBrep, ICollection<GeometryTable.InstancePath> instancePaths, Dictionary<GeometryTable.InstancePath, Brep> pathToChangedBrep, ErrorCollection errors)
      {
        var geoMetaData = await _model.GetGeometryMetaData();
        await DirectGeometryChange.ExecuteBrepOperation(instancePaths, async (brep, leafToWorld, instancePath) =>
        {
          var newBrep = CutBlockingLayer(toolBrep, brep, leafToWorld);
          pathToChangedBrep.Add(instancePath, newBrep);
          return newBrep;
        }, 
        geoMetaData,
          _modelModifications.GeometryTableModifications, _modelModifications.GeometryMetaDataModifications, errors);
      }

      /// <summary>
      /// Only breps that break into two or more solids are split; a single solid stays as one
      /// instance. Split errors go to a local collection and do not reach the caller.
      /// </summary>
      private async Task SplitMultilumpBreps(ICollection<GeometryTable.InstancePath> instancePaths, ScopeFilter scopeFilter, Dictionary<GeometryTable.InstancePath, Brep> pathToChangedBrep)
      {
        foreach (var instancePath in instancePaths)
        {
          var changedBrep = pathToChangedBrep[instancePath];
          var breps = changedBrep.BreakIntoSeparateSolids().ToList();
          if (breps.IsNullOrEmpty() || breps.Count == 1)
            continue;

          await ProductSplitting.SplitBrepInstance(instancePath, _model, _modelModifications, scopeFilter, breps, new ErrorCollection(""), _twister, keepAsOneProduct: false);
        }
      }

      /// <summary>
      /// The tool is in world space and the brep in leaf space, so a clone of the tool is moved by
      /// the inverse transform. Cloning keeps the shared tool unchanged for the next instance. An
      /// empty tool or brep returns the input brep as it is.
      /// </summary>
      private static Brep CutBlockingLayer(Brep toolBrep, Brep brep, TransformSRT leafToWorld)
      {
        if (toolBrep.IsEmpty() || brep.IsEmpty())
          return brep;

        var adjustedTool = toolBrep.Clone();
        if (!leafToWorld.IsIdentity)
          adjustedTool.Transform(leafToWorld.Invert());

        // Difference keeps the part of brep that lies outside the tool.
        var newBrep = BooleanOperations.DoBoolean(brep, adjustedTool, IwBooleanOperationType.Difference);
        return newBrep;
      }
    }

    /// <summary>
    /// Decides how a vertex is measured against the result surface and which faces are removed once
    /// intervals are known.
    /// </summary>
    internal abstract class IntersectionCalculator
    {
      /// <summary>
      /// Implementations below return default, (false, 0, 0), when no measurement is possible.
      /// </summary>
      public abstract (bool breakLoop, double distance, double distanceFromReference) CalculateDistanceAndParameter(Face face, IwSurface resSurface, Vertex vertex, IwVector3d direction, TransformSRT transf);

      public abstract void RemoveUnwantedFaces(BrepData brepData);
    }

    private sealed partial class VerticalVerticalIntersectionCalculator : IntersectionCalculator
    {
      /// <summary>
      /// Casts a line from the vertex along direction onto the result surface and measures the
      /// projection vector to the hit point. Both are moved by transf, and the method returns the
      /// vector's length and the hit point's world z. If either step fails, breakLoop is false.
      /// </summary>
      public override (bool breakLoop, double distance, double distanceFromReference) CalculateDistanceAndParameter(Face face, IwSurface resSurface, Vertex vertex, IwVector3d direction,
        TransformSRT transf)
      {
        if (!TryToFindIntersection(resSurface, vertex, direction, out var resPoint))
          return default;

        if (!TryToFindProjectVector(face, vertex, resPoint, direction, out var distance))
          return default;

        if (!transf.IsIdentity)
        {
          distance = transf.TransformVector(distance);
          resPoint = transf.TransformPoint(resPoint);
        }

        return (true, distance.Length(), resPoint.z);
      }

      /// <summary>
      /// Passes the stored distance for both arguments, whereas the vertical-horizontal calculator
      /// passes its thickness as the second.
      /// </summary>
      public override void RemoveUnwantedFaces(BrepData brepData)
      {
        if (brepData.Distance is not null)
          brepData.RemoveOpeningFaces(brepData.Distance.Value, brepData.Distance.Value);
      }

      /// <summary>
      /// Only the first solution is used. Components 1 and 2 of its start vector are evaluated as
      /// the surface's UV to get the point. The pooled list is returned when the using scope ends.
      /// </summary>
      internal static bool TryToFindIntersection(IwSurface resSurface, Vertex vertex, IwVector3d direction, out IwVector3d resPoint)
      {
        using var _ = ObjectPool.CheckoutList<IwSolution>(16, out var solutions);
        resSurface.GlobalLineIntersect(resSurface.NaturalUVDomain, vertex.GetPoint(),
          direction, null, true, vertex.GetTolerance(), solutions);
        if (solutions.Count == 0)
        {
          resPoint = default;
          return false;
        }

        var solution = solutions[0];
        var x = solution.m_vStart[1];
        var y = solution.m_vStart[2];
        resSurface.EvaluatePoint(new IwVector2d(x, y), out resPoint);
        return true;
      }
    }

    private sealed partial class VerticalHorizontalIntersectionCalculator : IntersectionCalculator
    {
      private readonly IwCurve _intersectionCurve;
      private readonly double _thickness;

      /// <summary>
      /// The thickness is what RemoveUnwantedFaces passes as the second bound when removing opening
      /// faces.
      /// </summary>
      public VerticalHorizontalIntersectionCalculator(IwCurve intersectionCurve, double thickness)
      {
        _intersectionCurve = intersectionCurve;
        _thickness = thickness;
      }

      public override void RemoveUnwantedFaces(BrepData brepData)
      {
        if (brepData.Distance is not null)
          brepData.RemoveOpeningFaces(brepData.Distance.Value, _thickness);
      }
    }

    /// <summary>
    /// Holds the source and target results with their surfaces and directions, and computes
    /// interval data for both sides. Each side is then clipped to the other's overall range before
    /// the calculator removes unwanted faces.
    /// </summary>
    private sealed class IntersectionHandler
    {
      private readonly Model _modelContext;
      private readonly QGuid _sourceElement;
      private readonly QGuid _targetElement;
      private readonly IwSurface _sourceResSurface;
      private readonly IwSurface _targetResSurface;
      private readonly IwVector3d _sourceDir;
      private readonly IwVector3d _targetDir;
      private readonly IntersectionCalculator _intersectionCalculator;
      private IntervalsData _sourceIntervalsData;
      private IntervalsData _targetIntervalsData;

      public IntersectionHandler(QGuid sourceElement, IwSurface sourceSurf, IwVector3d sourceDir, QGuid targetElement, IwSurface targetSurf, IwVector3d targetDir, IntersectionCalculator intersectionCalculator, Model modelContext)
      {
        _sourceElement = sourceElement;
        _targetElement = targetElement;
        _sourceResSurface = sourceSurf;
        _targetResSurface = targetSurf;
        _sourceDir = sourceDir;
        _targetDir = targetDir;
        _intersectionCalculator = intersectionCalculator;
        _modelContext = modelContext;
      }

      /// <summary>
      /// If only the source has data, faces are removed from it without any clipping. If the source
      /// is missing, nothing is removed. For example, totals of (0, 5) for the source and (3, 8)
      /// for the target clip source entries against (3, 8) and target entries against (0, 5). Both
      /// totals are taken before either side is clipped, so clipping one side does not shift the
      /// other's reference.
      /// </summary>
      public async Task ComputeIntersection(ScopeFilter scopeFilter)
      {
        _sourceIntervalsData = await CalculateIntersectionIntervals(_sourceElement, _sourceResSurface, _sourceDir, scopeFilter);
        _targetIntervalsData = await CalculateIntersectionIntervals(_targetElement, _targetResSurface, _targetDir, scopeFilter);

        if (_sourceIntervalsData is not null && _targetIntervalsData is null)
        {
          foreach (var d in _sourceIntervalsData)
          {
            _intersectionCalculator.RemoveUnwantedFaces(d.Value);
          }
        }

        if (_sourceIntervalsData is null || _targetIntervalsData is null)
          return;

        var refInterval = GetTotalInterval(_sourceIntervalsData);
        var refInterval2 = GetTotalInterval(_targetIntervalsData);

        RemoveOuterIntervals(_sourceIntervalsData, refInterval2);
        RemoveOuterIntervals(_targetIntervalsData, refInterval);

        foreach (var d in _sourceIntervalsData)
        {
          _intersectionCalculator.RemoveUnwantedFaces(d.Value);
        }

        foreach (var d in _targetIntervalsData)
        {
          _intersectionCalculator.RemoveUnwantedFaces(d.Value);
        }
      }

      private static void RemoveOuterIntervals(IntervalsData intervalsData, (double min, double max) refInterval)
      {
        foreach (var dataForEachProduct in intervalsData)
        {
          dataForEachProduct.Value.RemoveNotIntersecting(refInterval);
        }
      }

      /// <summary>
      /// Data with no face entries gives the inverted range (double.MaxValue, double.MinValue).
      /// </summary>
      private static (double min, double max) GetTotalInterval(IntervalsData intervalsData)
      {
        var refIntervalMin = double.MaxValue;
        var refIntervalMax = double.MinValue;
        foreach (var dataForEachProduct in intervalsData)
        {
          foreach (var faceEntry in dataForEachProduct.Value)
          {
            var (min, max) = faceEntry.Value.Interval;
            refIntervalMin = Math.Min(refIntervalMin, min);
            refIntervalMax = Math.Max(refIntervalMax, max);
          }
        }

        return (refIntervalMin, refIntervalMax);
      }

      /// <summary>
      /// An instance with no data on either side yields an empty sequence rather than null.
      /// </summary>
      public IEnumerable<int> GetResultFaceIndexes(GeometryTable.InstancePath brepInstance)
      {
        var brepInfo = GetBrepInfo(brepInstance);
        if (brepInfo is not null)
          return brepInfo.GetFaceIndexes();

        return Enumerable.Empty<int>();
      }

      /// <summary>
      /// The source side wins; the target is consulted only when the source data is null or has no
      /// entry for the instance.
      /// </summary>
      private BrepData GetBrepInfo(GeometryTable.InstancePath brepInstance)
      {
        return _sourceIntervalsData?.GetData(brepInstance) ?? _targetIntervalsData?.GetData(brepInstance);
      }

      /// <summary>
      /// Every failure returns null instead of an error, which ComputeIntersection treats as that
      /// side being absent. All instances of the product are measured against the same reference
      /// surface.
      /// </summary>
      private async Task<IntervalsData> CalculateIntersectionIntervals(QGuid product, IwSurface resSurface, IwVector3d direction, ScopeFilter scopeFilter)
      {
        if (resSurface is null)
          return null;

        var (instancePathError, brepInstances) = await TryCollectInstancePathsWithAggregates(_modelContext, product, scopeFilter);
        if (instancePathError is not null)
          return null;

        var (refSurfaces, err1) = await LeadSurfaceCalc.GetLeadSurfaces(product, _modelContext, await _modelContext.GetGeometryCache(), scopeFilter);
        if (err1 is not null)
          return null;

        var refSurface = refSurfaces.GetReferenceSurface();
        var brepInstancesToSurf = brepInstances.Select(brepInstance => (brepInstance, refSurface)).ToList();

        var intervalsData = new IntervalsData(_intersectionCalculator);
        await intervalsData.Calculate(brepInstancesToSurf, direction, resSurface);
        return intervalsData;
      }
    }

    /// <summary>
    /// Queues source and target product pairs. Run fetches a preprocess handler for each pair, lets
    /// it write into the shared modification set, then commits everything at once.
    /// </summary>
    private sealed class PreprocessProductOperator
    {
      private readonly Model _model;
      private readonly ConnectionAnalyzer _connectionAnalyzer;
      private readonly List<(QGuid sourceProduct, QGuid targetProduct)> _productsToPreprocess = new();
      private ModelModifications _modelModifications;

      private PreprocessProductOperator(Model model, ConnectionAnalyzer connectionAnalyzer, ModelModifications modelModifications)
      {
        _model = model;
        _connectionAnalyzer = connectionAnalyzer;
        _modelModifications = modelModifications;
      }

      public static async Task<PreprocessProductOperator> Create(Model model, ConnectionAnalyzer connectionAnalyzer)
      {
        var modelModifications = await ModelModifications.StartFrom(model);
        return new PreprocessProductOperator(model, connectionAnalyzer, modelModifications);
      }

      public void AddProductToPreprocess(QGuid sourceProduct, QGuid targetProduct)
      {
        _productsToPreprocess.Add((sourceProduct, targetProduct));
      }

      /// <summary>
      /// On a handler error the method returns before committing, so earlier pairs' edits stay
      /// pending and the queue is not cleared.
      /// </summary>
      public async Task<CalculationError?> Run(ScopeFilter scopeFilter)
      {
        var geomMetaDataTable = await _model.GetGeometryMetaData();
        foreach (var (sourceProduct, targetProduct) in _productsToPreprocess)
        {
          var (preprocessHandler, error) = await _connectionAnalyzer.GetPreprocessHandler(sourceProduct, targetProduct, scopeFilter);
          if (error is not null)
            return error;

          await preprocessHandler.Apply(geomMetaDataTable, _modelModifications);
        }

        await ApplyModification();
        return null;
      }

      /// <summary>
      /// Clearing the queue first means a later Run does not apply the same pairs again; a fresh
      /// modification set follows the commit.
      /// </summary>
      private async Task ApplyModification()
      {
        _productsToPreprocess.Clear();
        await _model.ApplyModification(_modelModifications);
        var modelModifications = await ModelModifications.StartFrom(_model);
        _modelModifications = modelModifications;
      }
    }

    private sealed partial class ProductStructureInformation
    {
      public readonly IReadOnlyDictionary<LibraryDataId, List<QGuid>> SourceMaterialToProducts;
      public readonly IReadOnlyDictionary<LibraryDataId, List<QGuid>> TargetMaterialToProducts;
      public readonly IReadOnlyList<ComplexLayer> SourceLayersSorted;
      public readonly IReadOnlyList<ComplexLayer> TargetLayersSorted;
      public readonly bool IsTargetProductsCollectionSortedByDirection;
    }
  }
}
