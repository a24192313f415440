/*
 * Assigns either a single material or a material layer set to products, optionally bringing each
 * product to a new thickness first. The public overloads turn a fixed side, a per-product map or a
 * reference point into a LeadSurfaceUseHandler. They then funnel into one private AssignMaterial,
 * which first prepares every product and writes that preparation to the model, and only then runs
 * the material or layer-set handler. Thickness changes go through AdjustThickness. It detects
 * connections, offsets or slices each instance brep with CalculateOffsetBrep, updates layer usage
 * metadata, applies the diffs and restores the connections. GetPreviewBreps reuses the same offset
 * computation but never writes to the model, and cancellation is polled between steps.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using static Obtevia.Library.MaterialTable;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Utils;
using OblaVio.BrepVariants;
using OblaVio.Booleans;
using OblaVio.LocalOperations;
using OblaVio.MathUtilities;
using OblaVio.QColor;
using OblaVio.SurfaceAnalysis;
using OblaVio.SurfaceExtensions;
using OblaVio.Transformations;


namespace Obtevia.Procedures
{
  public class MaterialAssignmentHelper
  {
    /// <summary>
    /// Every table is read from this model, and every ApplyModification writes back to it, so each
    /// later read sees the earlier writes.
    /// </summary>
    readonly Model _model;
    /// <summary>
    /// Used only when a layer set is split into plies by PlySplittingHelper.SplitInPlies; it stays
    /// null when the caller passes none.
    /// </summary>
    readonly MT19937? _twister;


    public MaterialAssignmentHelper(Model model, MT19937? twister = null)
    {
      _model = model;
      _twister = twister;
    }

    
    /// <summary>
    /// Wraps the single product in a one-element sequence and the fixed side in a handler, so it
    /// follows the same path as the multi-product overloads.
    /// </summary>
    public async Task AssignMaterial(QGuid product, Material material, double? optThicknessInMeter, LeadSurfaceUse sideToAdjust, ScopeFilter scopeFilter, ErrorCollection errors, System.Func<Task<bool>> isCanceledWithYield)
    {
      await AssignMaterial(product.ToEnumerable(), material, optThicknessInMeter, LeadSurfaceUseHandler.Create(sideToAdjust), scopeFilter, errors, isCanceledWithYield);
    }


    public async Task AssignMaterial(IEnumerable<QGuid> products, Material material, double? optThicknessInMeter, LeadSurfaceUse sideToAdjust, ScopeFilter scopeFilter, ErrorCollection errors, System.Func<Task<bool>> isCanceledWithYield)
    {
      await AssignMaterial(products, material, optThicknessInMeter, LeadSurfaceUseHandler.Create(sideToAdjust), scopeFilter, errors, isCanceledWithYield);
    }


    /// <summary>
    /// Without a map, Both is used for every product; with a map, the side is looked up per
    /// product, but only when a thickness is given, because the side is read only to adjust
    /// thickness.
    /// </summary>
    public async Task AssignMaterial(IEnumerable<QGuid> products, Material material, double? optThicknessInMeter, ScopeFilter scopeFilter, ErrorCollection errors, System.Func<Task<bool>> isCanceledWithYield, IReadOnlyDictionary<QGuid, bool>? prod2refSideUse = null)
    {
      LeadSurfaceUseHandler leadSurfaceUseHandler = prod2refSideUse is null ? LeadSurfaceUseHandler.Create(LeadSurfaceUse.Both) : LeadSurfaceUseHandler.Create(prod2refSideUse);

      await AssignMaterial(products, material, optThicknessInMeter, leadSurfaceUseHandler, scopeFilter, errors, isCanceledWithYield);
    }


    /// <summary>
    /// With no thickness, the geometry keeps its shape; the products are still prepared, then given
    /// the material and its colour.
    /// </summary>
    public async Task AssignMaterial(QGuid product, Material material, ScopeFilter scopeFilter, ErrorCollection errors, System.Func<Task<bool>> isCanceledWithYield)
    {
      await AssignMaterial(product, material, null, LeadSurfaceUse.Both, scopeFilter, errors, isCanceledWithYield);
    }


    public async Task AssignMaterial(IEnumerable<QGuid> products, Material material, ScopeFilter scopeFilter, ErrorCollection errors, System.Func<Task<bool>> isCanceledWithYield)
    {
      await AssignMaterial(products, material, null, LeadSurfaceUse.Both, scopeFilter, errors, isCanceledWithYield);
    }


    public async Task AssignMaterial(QGuid product, MaterialLayerSet materialLayerSet, LeadSurfaceUse sideToAdjust, ScopeFilter scopeFilter, ErrorCollection errors, System.Func<Task<bool>> isCanceledWithYield)
    {
      await AssignMaterial(product.ToEnumerable(), materialLayerSet, LeadSurfaceUseHandler.Create(sideToAdjust), scopeFilter, errors, isCanceledWithYield);
    }


    /// <summary>
    /// The errors and scopeFilter parameters come in the opposite order to the other overloads. A
    /// layer set always adjusts thickness, so with a map every product must have an entry, or the
    /// lookup throws.
    /// </summary>
    public async Task AssignMaterial(IEnumerable<QGuid> products, MaterialLayerSet materialLayerSet, ErrorCollection errors, ScopeFilter scopeFilter, System.Func<Task<bool>> isCanceledWithYield, IReadOnlyDictionary<QGuid, bool>? prod2refSideUse = null)
    {
      LeadSurfaceUseHandler leadSurfaceUseHandler = prod2refSideUse is null ? LeadSurfaceUseHandler.Create(LeadSurfaceUse.Both) : LeadSurfaceUseHandler.Create(prod2refSideUse);

      await AssignMaterial(products, materialLayerSet, leadSurfaceUseHandler, scopeFilter, errors, isCanceledWithYield);
    }


    /// <summary>
    /// A reference point picks the side: Reference if it lies on the reference surface, Opposing if
    /// it lies on the opposing one. Otherwise the error is recorded and nothing is changed; without
    /// a point, Both is used.
    /// </summary>
    public async Task AssignMaterial(QGuid product, MaterialLayerSet materialLayerSet, IwVector3d? refPoint, ScopeFilter scopeFilter, ErrorCollection errors, System.Func<Task<bool>> isCanceledWithYield)
    {
      if (CheckInput(product, materialLayerSet) is { } inputError)
      {
        errors.AddError(inputError);
        return;
      }

      LeadSurfaceUse sideToAdjust = LeadSurfaceUse.Both; // lead surface use documentation says Both in case on ambiguity 
      if (refPoint.HasValue)
      {
        var (side, error) = await GetSideFromRefPoint(product, refPoint, scopeFilter);
        if (error is { } sideError)
        {
          errors.AddError(sideError);
          return;
        }
        sideToAdjust = side;
      }

      if (await isCanceledWithYield())
        return;

      // The side is already resolved here, so this hands off to the fixed-side layer-set overload.
      await AssignMaterial(product, materialLayerSet, sideToAdjust, scopeFilter, errors, isCanceledWithYield);
    }


    /// <summary>
    /// Computes the breps that a thickness change would produce, per product, without touching the
    /// model. Products whose lead surfaces or offset fail are left out of the result instead of
    /// being reported. Example: 0.2 m with OneMeter 1000 gives a target thickness of 200 world
    /// units.
    /// </summary>
    public async Task<Dictionary<QGuid, List<Brep>>> GetPreviewBreps(IEnumerable<QGuid> products, double thicknessInMeter, LeadSurfaceUse sideToAdjust, ScopeFilter scopeFilter, System.Func<Task<bool>> isCanceledWithYield)
    {
      GeometryTable geomTable = await _model.GetGeometry();
      RelationTableState relations = await _model.GetRelationTable();

      double thicknessWorld = thicknessInMeter * geomTable.OneMeter;

      Dictionary<QGuid, List<Brep>> previewBreps = new Dictionary<QGuid, List<Brep>>();
      foreach (QGuid product in products)
      {
        List<Brep>? newBreps = null;
        CalculationError? error = null;

        // An aggregate is offset as a whole: its part breps are merged into one union brep with
        // label 0 and an identity transform. The lead surfaces are then derived for that union
        // instead of for each part.
        if (CalculationUtilities.IsAggregate(product, relations, scopeFilter))
        {
          List<LabeledBrep> labeledBreps = await CalculationUtilities.GetLabeledBreps(product, true, _model, scopeFilter);

          var (leadSurfaceMetaData, leadSurfaceError) = await LeadSurfaceCalc.GetLeadSurfaceMetaData(product, true, _model, await _model.GetGeometryCache(), scopeFilter);
          if (leadSurfaceError is not null)
            continue;

          Brep safeUnion = CalculationUtilities.GetSafeUnionBrep(labeledBreps);
          LabeledBrep positiveUnion = new LabeledBrep(safeUnion, 0, TransformSRT.Identity());

          LeadSurfaceMetaData leadSurfaceMetaDataValue = leadSurfaceMetaData!.Value;
          IList<LeadSurfaces> compLeadSurfacesIter = LeadSurfaceCalc.GetCompositeLeadSurfaces(positiveUnion, in leadSurfaceMetaDataValue, geomTable.OneMeter);
          // With no composite lead surfaces, the product has no preview; only the first set is
          // used below.
          if (compLeadSurfacesIter.IsNullOrEmpty())
            continue;

          var r1 = await CalculateOffsetBreps(compLeadSurfacesIter.First(), positiveUnion.ToEnumerable(), sideToAdjust, thicknessWorld, product, isCanceledWithYield);
          (newBreps, error) = r1;
        }
        else
        {
          // A plain product is offset brep by brep, using lead surfaces computed for the product
          // itself.
          var (leadSurfaces, breps, leadSurfaceError) = await LeadSurfaceCalc.GetLeadSurfacesWithBreps(product, _model, scopeFilter);
          if (leadSurfaceError is not null)
            continue;

          var r2 = await CalculateOffsetBreps(leadSurfaces!, breps!, sideToAdjust, thicknessWorld, product, isCanceledWithYield);
          (newBreps, error) = r2;
        }

        // CalculateOffsetBreps returns breps exactly when it returns no error, so newBreps is
        // non-null here.
        if (!error.HasValue)
          previewBreps[product] = newBreps!;
      }

      return previewBreps;
    }


    /// <summary>
    /// Validates once for the whole set, then passes a closure so that the shared path can run
    /// preparation before the material handler.
    /// </summary>
    async Task AssignMaterial(IEnumerable<QGuid> products, Material material, double? optThicknessInMeter, LeadSurfaceUseHandler leadSurfaceUseHandler, ScopeFilter scopeFilter, ErrorCollection errors, System.Func<Task<bool>> isCanceledWithYield)
    {
      if (CheckInput(products, material) is { } inputError)
      {
        errors.AddError(inputError);
        return;
      }

      await AssignMaterial(products, leadSurfaceUseHandler, async (productGuids, side, errorsSub) =>
        await HandleMaterial(productGuids, material, optThicknessInMeter, side, scopeFilter, errorsSub, isCanceledWithYield),
        scopeFilter,
        errors,
        isCanceledWithYield);
    }

    
    async Task AssignMaterial(IEnumerable<QGuid> products, MaterialLayerSet materialLayerSet, LeadSurfaceUseHandler leadSurfaceUseHandler, ScopeFilter scopeFilter, ErrorCollection errors, System.Func<Task<bool>> isCanceledWithYield)
    {
      if (CheckInput(products, materialLayerSet) is { } inputError)
      {
        errors.AddError(inputError);
        return;
      }

      await AssignMaterial(products, leadSurfaceUseHandler, async (productGuids, side, errorsSub) =>
        await HandleMaterialLayerSet(productGuids, materialLayerSet, side, scopeFilter, errorsSub, isCanceledWithYield),
        scopeFilter,
        errors,
        isCanceledWithYield);
    }


    /// <summary>
    /// Preparation runs for all products and applies its diff before handleAssign starts, so the
    /// handler reads the unions and fixated reference surfaces it produced.
    /// </summary>
    async Task AssignMaterial(IEnumerable<QGuid> products, LeadSurfaceUseHandler leadSurfaceUseHandler, System.Func<IEnumerable<QGuid>, LeadSurfaceUseHandler, ErrorCollection, Task> handleAssign, ScopeFilter scopeFilter, ErrorCollection errors, System.Func<Task<bool>> isCanceledWithYield)
    {
      await PrepareForAssignment(products, scopeFilter, errors, isCanceledWithYield);

      await handleAssign(products, leadSurfaceUseHandler, errors);

      await TaskYielder.Yield();
    }


    /// <summary>
    /// Returns null when the input is usable; an invalid product is reported before a null
    /// material.
    /// </summary>
    CalculationError? CheckInput<T>(QGuid product, T material)
    {
      if (product.IsValid == false)
        return new CalculationError(QLogLevel.Error, "Invalid product");
      if (material is null)
        return new CalculationError(QLogLevel.Error, "Invalid material", null, product);

      return default;
    }


    /// <summary>
    /// A null set, any invalid guid or a null material each yield one error; an empty set passes
    /// and later does nothing.
    /// </summary>
    CalculationError? CheckInput<T>(IEnumerable<QGuid>? products, T material)
    {
      if (products is null)
        return new CalculationError(QLogLevel.Error, "Invalid input set");
      if (products.Any(g => g.IsValid == false))
        return new CalculationError(QLogLevel.Error, "Invalid product in input data");
      if (material is null)
        return new CalculationError(QLogLevel.Error, "Invalid material", null, products);

      return default;
    }


    /// <summary>
    /// Collects every product's preparation into one diff that is applied at the end. On
    /// cancellation it returns early, so none of the preparation is written.
    /// </summary>
    async Task PrepareForAssignment(IEnumerable<QGuid> products, ScopeFilter scopeFilter, ErrorCollection errors, System.Func<Task<bool>> isCanceledWithYield)
    {
      RelationTableState relations = await _model.GetRelationTable();
      ModelModifications diff = await ModelModifications.StartFrom(_model);

      foreach (QGuid product in products)
      {
        // Products with children get a union entity built from metadata merged from those
        // children. Leaf products only get their reference surface fixated.
        IEnumerable<QGuid> children = relations.GetChildren(product, scopeFilter);
        if (children.IsNullOrEmpty() == false)
        {
          (GeometryMetaDataTable.LayerUsageMetaDataContent? layerUsageData, GeometryMetaDataTable.AxisMetaDataContent? axisData) = await MetaDataUtils.MetaDataFromParts(children, _model, await _model.GetGeometryCache(), scopeFilter);
          if (await isCanceledWithYield())
            return;

          await ProcedureUtilities.MakeUnionEntity(product, layerUsageData, axisData, _model, diff, scopeFilter, errors);

          if (await isCanceledWithYield())
            return;
        }
        else
        {
          await MetaDataUtils.FixateReferenceSurface(product, _model, diff.GeometryMetaDataModifications, scopeFilter);
        }
      }

      await _model.ApplyModification(diff);
    }


    /// <summary>
    /// Measures the point's distance to each lead surface against the lead surfaces' own tolerance.
    /// Reference is tested first, so a point within tolerance of both chooses Reference. On a
    /// lead-surface error, Reference is returned together with the error, and callers check the
    /// error first.
    /// </summary>
    async Task<(LeadSurfaceUse, CalculationError?)> GetSideFromRefPoint(QGuid product, IwVector3d? refPoint, ScopeFilter scopeFilter)
    {
      LeadSurfaceUse sideToAdjust = LeadSurfaceUse.Reference;
      CalculationError? error = null;

      var (leadSurf, errorSurf) = await LeadSurfaceCalc.GetLeadSurfaces(product, _model, await _model.GetGeometryCache(), scopeFilter);
      if (errorSurf is not null)
        return (sideToAdjust, errorSurf);

      if (DoubleCompare.Zero(SurfaceAnalysis.DistanceToPoint(leadSurf.GetReferenceSurface(), refPoint!.Value), leadSurf.Tolerance))
        sideToAdjust = LeadSurfaceUse.Reference;
      else if (DoubleCompare.Zero(SurfaceAnalysis.DistanceToPoint(leadSurf.GetOpposingSurface(), refPoint.Value), leadSurf.Tolerance))
        sideToAdjust = LeadSurfaceUse.Opposing;
      else
        error = new CalculationError(QLogLevel.Error, "Reference point is on none of the lead surfaces", null, product);

      return (sideToAdjust, error);
    }


    async Task RestoreConnections(ConnectionsDetector detector, LeadSurfaceUse leadSurfaceUse, FSPTracker fspTracker, ErrorCollection errors, ScopeFilter scopeFilter)
    {
      await ConnectionsUtilities.RestoreConnections(detector.Connections, leadSurfaceUse, _model, errors, scopeFilter, fspTracker);
    }


    /// <summary>
    /// Prefetches geometry for all products, then handles them one at a time and applies each
    /// product's changes before moving on. The first failure stops the loop, so later products are
    /// left untouched.
    /// </summary>
    async Task HandleMaterial(IEnumerable<QGuid> products, Material material, double? optThicknessInMeter, LeadSurfaceUseHandler leadSurfaceUseHandler, ScopeFilter scopeFilter, ErrorCollection errors, System.Func<Task<bool>> isCanceledWithYield)
    {
      GeometryTable geomTableFetch = await _model.GetGeometry();
      await GeometryTableQuery.Prefetch(geomTableFetch, products, null);

      foreach (QGuid product in products)
      {
        // The tables are fetched again on every pass, because the previous pass applied
        // modifications to the model.
        Library.MaterialTable materialTable = await _model.GetMaterials();
        GeometryTable geomTable = await _model.GetGeometry();

        if (optThicknessInMeter.HasValue)
        {
          double thicknessWorld = optThicknessInMeter.Value * geomTable.OneMeter;
          // AdjustThickness reports failure only through errors, so any growth of the count,
          // including connection problems it wraps as warnings, ends the loop.
          var errorsBeforeCount = errors.Count;
          await AdjustThickness(product, thicknessWorld, leadSurfaceUseHandler.GetSideToAdjust(product), scopeFilter, errors, isCanceledWithYield);
          if (errors.Count > errorsBeforeCount)
            return;
        }

        var geomDiff = GeometryTableModifications.StartFrom(geomTable);
        var geomMetaDiff = GeometryMetaDataModifications.StartNew();
        var materialDiff = MaterialTableModifications.StartNew();

        materialDiff.AssignMaterial(material, product, materialTable);

        var instancePaths = await GeometryTableQuery.CollectInstancePaths(geomTable, product);
        if (instancePaths.IsNullOrEmpty())
        {
          // Without instance paths no brep can be recoloured; this stops the loop before any
          // material change for this product is applied.
          errors.AddError(new CalculationError(QLogLevel.Error, "Failed to collect instance paths", null, product));
          return;
        }

        var color = material.Color.AsInt;
        var geomMetaData = await _model.GetGeometryMetaData();

        // Each brep at the product's instance paths is cloned and tagged with the material colour
        // as an int; the resulting geometry changes go into geomDiff and geomMetaDiff.
        await DirectGeometryChange.ExecuteBrepOperation(instancePaths!, async (brep, transform, originalPath) =>
          {
            var newBrep = brep.Clone();
            newBrep.AddColor(color);
            return newBrep;
          },
          geomMetaData,
          geomDiff,
          geomMetaDiff,
          errors,
          false);

        // The geometry, metadata and material diffs are applied together in one call.
        await _model.ApplyModification(geomDiff, geomMetaDiff, null, materialDiff);
        await TaskYielder.Yield();
      }
    }


    /// <summary>
    /// Every product is first brought to the layer set's total thickness, then given the layer set,
    /// then split into plies. Example: layers of 0.1 m and 0.05 m with OneMeter 1000 give 150 world
    /// units.
    /// </summary>
    async Task HandleMaterialLayerSet(IEnumerable<QGuid> products, MaterialLayerSet layerSet, LeadSurfaceUseHandler leadSurfaceUseHandler, ScopeFilter scopeFilter, ErrorCollection errors, System.Func<Task<bool>> isCanceledWithYield)
    {
      foreach (QGuid product in products)
      {
        var thicknessWorld = layerSet.GetTotalThickness() * (await _model.GetGeometry()).OneMeter;

        var errorsBeforeCount = errors.Count;
        await AdjustThickness(product, thicknessWorld, leadSurfaceUseHandler.GetSideToAdjust(product), scopeFilter, errors, isCanceledWithYield);
        if (errors.Count > errorsBeforeCount)
          return;

        if (await isCanceledWithYield())
          return;

        var materialTable = await _model.GetMaterials();
        var materialDiff = MaterialTableModifications.StartNew();
        materialDiff.AssignMaterialLayerSet(layerSet, product, materialTable);
        // The material change is applied before SplitInPlies, which is given the model, not this
        // diff.
        await _model.ApplyModification(materialTableModifications: materialDiff);

        await PlySplittingHelper.SplitInPlies(new List<QGuid>() { product }, _model, errors, isCanceledWithYield, scopeFilter, _twister);

        await TaskYielder.Yield();
      }
    }


    /// <summary>
    /// Resizes one product so the distance between its lead surfaces becomes thicknessWorld, moving
    /// only the chosen side or sides. Its connections are detected first and restored after the
    /// geometry has been applied.
    /// </summary>
    async Task AdjustThickness(QGuid product, double thicknessWorld, LeadSurfaceUse sideToAdjust, ScopeFilter scopeFilter, ErrorCollection errors, System.Func<Task<bool>> isCanceledWithYield)
    {
      var (leadSurfaces, _, leadSurfError) = await LeadSurfaceCalc.GetLeadSurfacesWithBreps(product, _model, scopeFilter);
      if (leadSurfError is not null)
      {
        errors.AddError(leadSurfError);
        return;
      }

      var detector = new ConnectionsDetector(_model, false);
      // The same tracker goes into connection detection, the geometry diff and the restoration, so
      // the three steps share its state.
      var tracker = new FSPTracker();
      // A separate collection lets detection problems be added to errors as warnings with context
      // instead of as plain errors.
      ErrorCollection errorsConnDetect = new ErrorCollection("");
      var connectionsDetected = await detector.Run(product, errorsConnDetect, scopeFilter, tracker);
      if (errorsConnDetect.IsEmpty() == false)
      {
        errors.AddErrors(errorsConnDetect.Errors.Select(e =>
          e.WrapInContext(QLogLevel.Warning, "Connection detection problem")));
      }

      if (await isCanceledWithYield())
        return;

      // The current thickness; CalculateOffsetBrep moves faces by the gap between this and the
      // target.
      double distanceBetween = LeadSurfaceUtilities.DistanceBetween(leadSurfaces!);

      GeometryTable geomTable = await _model.GetGeometry();
      var instancePaths = await GeometryTableQuery.CollectInstancePaths(geomTable , product);
      var geomMetaData = await _model.GetGeometryMetaData();

      GeometryTableQuery.Prefetch(geomTable, instancePaths);

      // Reference and opposing face indexes are taken from each instance's current brep before any
      // change. The offset callback then looks them up by the instance path it receives.
      var refFacesIndexes = new Dictionary<GeometryTable.InstancePath, List<int>>();
      var oppFacesIndexes = new Dictionary<GeometryTable.InstancePath, List<int>>();
      foreach (var instancePath in instancePaths)
      {
        refFacesIndexes.Add(instancePath, leadSurfaces!.GetReferenceFacesIndexes(await instancePath.GetBrep()));
        oppFacesIndexes.Add(instancePath, leadSurfaces!.GetOpposingFacesIndexes(await instancePath.GetBrep()));
      }

      GeometryTableModifications geomDiff = GeometryTableModifications.StartFrom(geomTable, tracker);
      GeometryMetaDataModifications geomMetaDiff = GeometryMetaDataModifications.StartNew();

      // If the brep operation added any error, nothing from this step is applied and connections
      // are not restored.
      int countBefore = errors.Count;

      await DirectGeometryChange.ExecuteBrepOperation(instancePaths,
        async (brep, brepToWorld, instancePath) => await CalculateOffsetBrep(brep, thicknessWorld, distanceBetween, brepToWorld, sideToAdjust, leadSurfaces!, refFacesIndexes[instancePath], oppFacesIndexes[instancePath], isCanceledWithYield),
        geomMetaData,
        geomDiff,
        geomMetaDiff,
        errors,
        false);

      if (errors.Count > countBefore)
        return;

      if (await isCanceledWithYield())
        return;

      await _model.GetGeometryCache();

      // The layer usage metadata is changed in the same metadata diff, so geometry and metadata
      // are applied together.
      await AdjustLayerUsageData(product, thicknessWorld, leadSurfaces!, sideToAdjust, geomMetaData, geomMetaDiff);

      await _model.ApplyModification(geomDiff, geomMetaDiff);

      // Restoration runs only if detection found connections; its problems are also downgraded to
      // warnings.
      if (connectionsDetected)
      {
        ErrorCollection errorsConn = new ErrorCollection("");
        await RestoreConnections(detector, sideToAdjust, tracker, errorsConn, scopeFilter);
        if (errorsConn.IsEmpty() == false)
        {
          errors.AddErrors(errorsConn.Errors.Select(e =>
            e.WrapInContext(QLogLevel.Warning, "Connection restoring problem")));
        }
      }
    }


    /// <summary>
    /// Writes layer usage metadata matching the new thickness. Without existing data or a total
    /// thickness, fresh data is created from the outward reference normal. Otherwise it is derived
    /// from the old data with an offset that depends on the side.
    /// </summary>
    async Task AdjustLayerUsageData(QGuid guid, double compositionThickness, LeadSurfaces originalLeadSurfaces, LeadSurfaceUse leadSurfaceUse, GeometryMetaDataTable geomMetaData, GeometryMetaDataModifications geomMetaDiff)
    {
      var layerUsageDataOriginal = geomMetaData.GetLayerUsageData(guid);
      GeometryMetaDataTable.LayerUsageMetaData? layerUsageData;
      if (layerUsageDataOriginal is null || layerUsageDataOriginal.TotalThickness is null)
      {
        IwVector3d outwardNormal = originalLeadSurfaces.GetOutwardRefNormal();
        layerUsageData = geomMetaDiff.CreateLayerUsageData(null, outwardNormal, compositionThickness, false);
      }
      else
      {
        // Example: old total 300 and new 200 give offset 100 for Reference, 50 for Both, and 0 for
        // Opposing. Thickening gives a negative offset.
        double offset = 0;
        if (leadSurfaceUse == LeadSurfaceUse.Reference)
          offset = (double)layerUsageDataOriginal!.TotalThickness - compositionThickness;
        else if (leadSurfaceUse == LeadSurfaceUse.Both)
          offset = ((double)layerUsageDataOriginal!.TotalThickness - compositionThickness) / 2;

        var newLayerUsageMetaData = MetaDataUtils.DeriveLayerUsageFromParent(layerUsageDataOriginal, geomMetaData.GetAxisData(guid), originalLeadSurfaces, compositionThickness, offset);
        layerUsageData = geomMetaDiff.CreateLayerUsageData(newLayerUsageMetaData);
      }

      geomMetaDiff.AssignLayerUsageData(layerUsageData, guid, geomMetaData);
    }


    /// <summary>
    /// distToOffset is the target minus the current thickness, halved when both sides move.
    /// Example: target 200, current 150 and Both give 25 per side. A non-negative gap pushes the
    /// chosen faces out; a negative one cuts material away with the offset lead surfaces.
    /// </summary>
    async Task<Brep> CalculateOffsetBrep(Brep sourceBrep, double compositionThickness, double distanceBetween, TransformSRT brepToWorld, LeadSurfaceUse sideToOffset, LeadSurfaces leadSurfaces, List<int> refFacesIndexes, List<int> oppFacesIndexes, System.Func<Task<bool>> isCanceledWithYield)
    {
      double distToOffset = compositionThickness - distanceBetween;
      if (sideToOffset == LeadSurfaceUse.Both)
        distToOffset /= 2;

      Brep newBrep;

      // A gap of zero, within 1e-10, also takes the face-offset path, with a distance of zero.
      if (DoubleCompare.NonNegative(distToOffset, 1e-10))
      {
        // Converts the world distance into the brep's own units. Example: 25 world units at scale
        // 2 become 12.5.
        distToOffset /= Math.Abs(brepToWorld.Scale);

        var faceIndexes = new List<int>();
        // The side is tested as bit flags, so a value with both bits set offsets both face sets in
        // one call.
        if ((sideToOffset & LeadSurfaceUse.Reference) != 0)
          faceIndexes.AddRange(refFacesIndexes);
        if ((sideToOffset & LeadSurfaceUse.Opposing) != 0)
          faceIndexes.AddRange(oppFacesIndexes);

        newBrep = await FaceOffset.OffsetFaces(sourceBrep, faceIndexes, distToOffset, isCanceledWithYield);
      }
      else
      {
        // When both sides shrink, the opposing cut works on the result of the reference cut.
        Brep newBrepToCut = sourceBrep;

        if ((sideToOffset & LeadSurfaceUse.Reference) != 0)
          newBrepToCut = SliceBrep(newBrepToCut, leadSurfaces.GetReferenceSurface(), leadSurfaces.ReferenceSurfaceNormalIsOutward());

        if ((sideToOffset & LeadSurfaceUse.Opposing) != 0)
          newBrepToCut = SliceBrep(newBrepToCut, leadSurfaces.GetOpposingSurface(), leadSurfaces.OpposingSurfaceNormalIsOutward());

        newBrep = newBrepToCut;
      }

      return newBrep;


      // Keeps the part of the brep on the inner side of the lead surface after it is moved by the
      // negative gap. An outward normal gives a negative distance, an inward one a positive
      // distance, and either way the surface moves into the solid.
      Brep SliceBrep(Brep brepToSlice, IwSurface surface, bool isOutward)
      {
        var distance = isOutward ? distToOffset : -distToOffset;
        var offsetInfo = surface.OffsetSurface(distance, brepToSlice.GetTolerance());
        // Exactly one offset surface is required; none or several cannot be used as a single
        // cutting surface.
        if (offsetInfo.Count != 1)
          throw new InvalidOperationException("Failed to offset lead surface");

        // The offset surface is brought into the brep's own frame with the inverse transform,
        // unless the transform is the identity.
        var inversion = brepToWorld.IsIdentity ? offsetInfo[0].OffsetSurface : brepToWorld.Invert().GetTransformedSurface(offsetInfo[0].OffsetSurface);
        var extent = brepToSlice.CalculateBoundingBox();
        if (!extent.HasValue)
          throw new InvalidOperationException("Failed to get bbox");

        // The surface is extended to cover the brep's bounding box, so the slice runs through the
        // whole body instead of stopping at the surface's edge.
        var extensions = SurfaceExtensionTools.GetBBoxExtensions(extent.Value, inversion);
        inversion = SurfaceExtensionTools.GetExtendedSurface(inversion, null, extensions, 1, 1e-10);

        Brep internalBrep = Brep.Empty();
        var slices = brepToSlice.SliceBySurface(inversion);
        foreach ((Brep brepPart, SurfaceSide side) in slices)
        {
          // Parts behind an outward normal, or in front of an inward one, are the kept interior,
          // and several such parts are merged by union. If none qualifies, an empty brep is
          // returned.
          if (isOutward && side == SurfaceSide.NegativeNormal)
          {
            if (internalBrep.IsEmpty())
              internalBrep = brepPart;
            else
              internalBrep = BooleanOperations.DoBoolean(internalBrep, brepPart, IwBooleanOperationType.Union);
          }

          if (isOutward == false && side == SurfaceSide.PositiveNormal)
          {
            if (internalBrep.IsEmpty())
              internalBrep = brepPart;
            else
              internalBrep = BooleanOperations.DoBoolean(internalBrep, brepPart, IwBooleanOperationType.Union);
          }
        }

        return internalBrep;
      }
    }


    /// <summary>
    /// Offsets each labeled brep in its own frame, then moves the result into world space with its
    /// transformation. Empty results are dropped, and an error is returned only when none is left.
    /// </summary>
    async Task<(List<Brep>? resultingBreps, CalculationError? error)> CalculateOffsetBreps(LeadSurfaces leadSurfaces, IEnumerable<LabeledBrep> labeledBreps, LeadSurfaceUse sideToOffset, double compositionThickness, QGuid productGuid, System.Func<Task<bool>> isCanceledWithYield)
    {
      double distanceBetween = LeadSurfaceUtilities.DistanceBetween(leadSurfaces);

      var resBreps = new List<Brep>();
      foreach (LabeledBrep labeledBrep in labeledBreps)
      {
        Brep resBrep = await CalculateOffsetBrep(labeledBrep.Brep, compositionThickness, distanceBetween, labeledBrep.Transformation, sideToOffset, leadSurfaces, leadSurfaces.GetReferenceFacesIndexes(labeledBrep), leadSurfaces.GetOpposingFacesIndexes(labeledBrep), isCanceledWithYield);
        if (resBrep.IsEmpty() == false)
        {
          // Without the clone, the in-place transform below would also move the caller's source
          // brep.
          if (resBrep.Get() == labeledBrep.Brep.Get()) // if unchanged, make sure no shared pointers
            resBrep = labeledBrep.Brep.Clone();

          if (!labeledBrep.Transformation.IsIdentity)
            labeledBrep.Transformation.TransformBrep(resBrep);

          resBreps.Add(resBrep);
        }
      }

      if (resBreps.Count == 0)
        return (null, new CalculationError(QLogLevel.Error, "Failed to offset the faces", null, productGuid));

      return (resBreps, null);
    }


    /// <summary>
    /// Exactly one of the two fields is set, because the constructor is private and each factory
    /// fills only one of them.
    /// </summary>
    class LeadSurfaceUseHandler
    {
      LeadSurfaceUse? _leadSurfaceUse;
      IReadOnlyDictionary<QGuid, bool>? _prodToRefSideUse;


      LeadSurfaceUseHandler()
      {
      }


      public static LeadSurfaceUseHandler Create(LeadSurfaceUse sideToAdjust)
      {
        return new LeadSurfaceUseHandler()
        {
          _leadSurfaceUse = sideToAdjust
        };
      }


      public static LeadSurfaceUseHandler Create(IReadOnlyDictionary<QGuid, bool> prod2refSideUse)
      {
        return new LeadSurfaceUseHandler()
        {
          _prodToRefSideUse = prod2refSideUse
        };
      }

      
      /// <summary>
      /// A fixed side wins over the map. In the map, true means Reference and false means Opposing.
      /// A product missing from the map throws.
      /// </summary>
      public LeadSurfaceUse GetSideToAdjust(QGuid product)
      {
        if (_leadSurfaceUse.HasValue)
          return _leadSurfaceUse.Value;

        // The map is non-null here, because the factories set it whenever no fixed side was given.
        if (_prodToRefSideUse![product] == true)
          return LeadSurfaceUse.Reference;

        return LeadSurfaceUse.Opposing;
      }
    }
  }
}
