/*
 * Finds, for products being joined to a criteria product, another product that the joined geometry
 * would run into but that cannot itself be connected, and gathers material and layer-order data
 * for the layer connection. GetTweakPositions builds each product's tweak faces through an
 * IntersectionHandler and samples them into points. FindIntersectingAfterConnectProduct tests
 * those points against every other product's lead surfaces. For a hit, it builds IntervalsData
 * over both products' breps to decide whether a connection is possible. Failures from the lookups
 * are passed back as CalculationError values in the result tuple, stopping the current search at
 * once.
 */
using static Obtevia.GeometryTable;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using Obtevia.Library;
using static Obtevia.MicroIfc.RelationTable;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using OblaVio.Transformations;

namespace Obtevia.Procedures
{
  public sealed partial class LayersConnectionHelper
  {
    private sealed partial class ProductStructureAnalyzer
    {
      /// <summary>
      /// Takes the first other product that passes both tests. At least one sampled tweak position
      /// of `product` must lie strictly inside that product's slab. The interval check must also
      /// find no interval belonging to `product`. Any error aborts the whole search and returns an
      /// empty guid.
      /// </summary>
      private async Task<(QGuid, CalculationError?)> FindIntersectingAfterConnectProduct(QGuid product,
        Dictionary<QGuid, List<IwVector3d>> productToPositions, QGuid criteriaProduct, ScopeFilter scopeFilter)
      {
        List<IwVector3d> positions = productToPositions[product];
        // Keys come from the same dictionary, so `product` itself appears here and is skipped
        // below.
        foreach (QGuid otherProduct in productToPositions.Keys)
        {
          if (product.Equals(otherProduct)) continue;
          var (tweakIsInside, error) =
            await CheckAnyPositionIntersectProductIfTweak(positions, otherProduct, scopeFilter);
          if (error != null) return (QGuid.Empty, error);
          // Positions that never reach inside the other product make it irrelevant, so the more
          // costly interval calculation only runs for real overlaps.
          if (!tweakIsInside) continue;
          (bool isPotentiallyConnected, error) = await CheckProductsCanBeConnectedTogether(product, otherProduct,
            criteriaProduct, scopeFilter);
          if (error != null) return (QGuid.Empty, error);
          // A product that can be connected is not a blocker, so the loop goes on. The first one
          // that cannot be connected ends the search.
          if (!isPotentiallyConnected) return (otherProduct, null);
        }

        // No blocking product was found: the default tuple, which is a default guid with a null
        // error.
        return default;
      }

      /// <summary>
      /// Counts the pair as connectable when any interval entry computed over both products' breps
      /// carries `product` as its path's product.
      /// </summary>
      private async Task<(bool, CalculationError?)> CheckProductsCanBeConnectedTogether(QGuid product,
        QGuid otherProduct, QGuid criteriaProduct, ScopeFilter scopeFilter)
      {
        (IntervalsData? intervalsData, CalculationError? calculationError) =
          await CalculateIntervalsData(product, otherProduct, criteriaProduct, scopeFilter);

        if (calculationError != null) return (false, calculationError);

        // The brep data of each entry is ignored; only the owning product of the instance path
        // matters.
        foreach ((InstancePath path, BrepData _) in intervalsData!)
        {
          if (path.ProductGuid == product)
            return (true, null);
        }

        return (false, null);
      }

      /// <summary>
      /// Gets the tweak surface and direction of `product` toward the criteria product, not toward
      /// `otherProduct`. The surface is then extended against both products, so the intervals can
      /// span each of them.
      /// </summary>
      private async Task<(IntervalsData?, CalculationError?)> CalculateIntervalsData(QGuid product, QGuid otherProduct,
        QGuid criteriaProduct, ScopeFilter scopeFilter)
      {
        var (calculationError, surface, direction, _, _) =
          await _connectionAnalyzer.GetSourceAndTargetTweakInfo(product, criteriaProduct, EConnectionType.eTConnect,
            scopeFilter);

        if (calculationError != null) return (null, calculationError);

        surface = await CalculationUtilities.GetExtendedSurface(surface, product, _model, scopeFilter);
        // The already extended surface is passed in again, so the second extension builds on the
        // first.
        surface = await CalculationUtilities.GetExtendedSurface(surface, otherProduct, _model, scopeFilter);
        (calculationError, IntersectionCalculator? intersectionCalculator) =
          await _connectionAnalyzer.GetIntersectionCalculator(product, criteriaProduct, scopeFilter);
        if (calculationError != null) return (null, calculationError);

        var breps = new List<(InstancePath, IwSurface)>();
        // Both products add entries to the same list, so `product` paths come before
        // `otherProduct` paths.
        calculationError = await FillBrepInstances(product, breps, scopeFilter);
        if (calculationError != null) return (null, calculationError);

        calculationError = await FillBrepInstances(otherProduct, breps, scopeFilter);
        if (calculationError != null) return (null, calculationError);

        var intervalsData = new IntervalsData(intersectionCalculator);
        // `direction!.Value` throws InvalidOperationException if the tweak info returned no
        // direction without an error.
        await intervalsData.Calculate(breps, direction!.Value, surface);
        return (intervalsData, null);
      }


      /// <summary>
      /// Adds one entry per instance path of `product`, including its aggregate parts, to `breps`.
      /// Every entry shares the product's single reference lead surface.
      /// </summary>
      private async Task<CalculationError?> FillBrepInstances(QGuid product,
        List<(InstancePath, IwSurface)> breps, ScopeFilter scopeFilter)
      {
        (LeadSurfaces? leadSurfaces, CalculationError? calculationError) =
          await LeadSurfaceCalc.GetLeadSurfaces(product, _model, await _model.GetGeometryCache(), scopeFilter);
        if (calculationError != null)
          return calculationError;

        var refSurface = leadSurfaces!.GetReferenceSurface();

        (calculationError, List<InstancePath>? paths) =
          await TryCollectInstancePathsWithAggregates(_model, product, scopeFilter);
        if (calculationError != null) return calculationError;

        foreach (var path in paths!)
          breps.Add((path, refSurface));

        return null;
      }

      private async Task<(bool, CalculationError?)> CheckAnyPositionIntersectProductIfTweak(List<IwVector3d> positions,
        QGuid otherProduct, ScopeFilter scopeFilter)
      {
        (LeadSurfaces? leadSurfaces, CalculationError? calculationError) =
          await LeadSurfaceCalc.GetLeadSurfaces(otherProduct, _model, await _model.GetGeometryCache(), scopeFilter);

        if (calculationError != null) return (false, calculationError);

        IwSurface refSurface = leadSurfaces!.GetReferenceSurface();
        IwSurface oppSurface = leadSurfaces.GetOpposingSurface();
        double tolerance = leadSurfaces.Tolerance;
        // True when both normals point outward or both point inward. In that case the opposing
        // distance is negated, so a point between the faces gets opposite signs.
        bool useNegativeOppDistance = leadSurfaces.OpposingSurfaceNormalIsOutward() &&
                                      leadSurfaces.ReferenceSurfaceNormalIsOutward() ||
                                      !leadSurfaces.OpposingSurfaceNormalIsOutward() &&
                                      !leadSurfaces.ReferenceSurfaceNormalIsOutward();

        foreach (IwVector3d position in positions)
        {
          // One interior position is enough; the remaining positions are not checked.
          if (CheckPointBetweenSurfaces(refSurface, oppSurface, useNegativeOppDistance, position, tolerance))
            return (true, null);
        }

        return (false, null);
      }

      /// <summary>
      /// A point is between the two surfaces when its signed distances have strictly opposite
      /// signs. For example, ref 0.02 and opp 0.03 with negation enabled gives opp -0.03, so the
      /// result is true. A distance within tolerance of zero counts as on a surface and yields
      /// false.
      /// </summary>
      private static bool CheckPointBetweenSurfaces(IwSurface refSurface, IwSurface oppSurface,
        bool useNegativeOppDistance, IwVector3d point, double tolerance)
      {
        double refDistance = SurfaceAnalysis.SignedDistanceToPoint(refSurface, point, true);
        double oppDistance = SurfaceAnalysis.SignedDistanceToPoint(oppSurface, point, true);

        if (useNegativeOppDistance)
          oppDistance *= -1;

        if (DoubleCompare.Zero(refDistance, tolerance) || DoubleCompare.Zero(oppDistance, tolerance))
          return false;

        //bot sign and '<' '>' or vica versa
        return DoubleCompare.Greater(refDistance, 0, tolerance) &&
               DoubleCompare.Less(oppDistance, 0, tolerance) ||
               DoubleCompare.Less(refDistance, 0, tolerance) &&
               DoubleCompare.Greater(oppDistance, 0, tolerance);
      }

      /// <summary>
      /// Maps each product to points sampled from its tweak faces against the criteria product.
      /// Duplicate products in `products` would make Dictionary.Add throw.
      /// </summary>
      private async Task<(Dictionary<QGuid, List<IwVector3d>>?, CalculationError?)> GetTweakPositions(
        IReadOnlyList<QGuid> products, QGuid criteriaProduct, ScopeFilter scopeFilter)
      {
        var productToPositions = new Dictionary<QGuid, List<IwVector3d>>();
        foreach (var product in products)
        {
          var (solution, calculationError) = await GetTweakFaces(product, criteriaProduct, scopeFilter);
          if (calculationError != null) return (null, calculationError);
          // Each face is sampled together with the transformation of its brep instance.
          var positions = solution.SelectMany<(Face, TransformSRT), IwVector3d>(pair => SampleFace(pair.Item1, pair.Item2)).ToList();
          productToPositions.Add(product, positions);
        }

        return (productToPositions, null);
      }

      /// <summary>
      /// The intersection must be computed before the result face indexes are read per instance
      /// path. Those indexes select faces from each path's brep.
      /// </summary>
      private async Task<(IEnumerable<(Face, TransformSRT)>?, CalculationError?)> GetTweakFaces(QGuid product,
        QGuid criteriaProduct, ScopeFilter scopeFilter)
      {
        var (intersectionHandler, calculationError) =
          await GetIntersectionHandler(product, criteriaProduct, scopeFilter);
        if (calculationError != null) return (null, calculationError);

        await intersectionHandler.ComputeIntersection(scopeFilter);

        (calculationError, List<InstancePath>? instancePathes) =
          await TryCollectInstancePathsWithAggregates(_model, product, scopeFilter);
        if (calculationError != null) return (null, calculationError);

        var faces = new List<(Face, TransformSRT)>();
        foreach (var path in instancePathes!)
        {
          var brepVariant = await path.GetBrep();
          Brep brep = brepVariant.Brep;
          TransformSRT transformSrt = brepVariant.Transformation;
          var indexes = intersectionHandler.GetResultFaceIndexes(path);
          foreach (var index in indexes)
          {
            var face = brep.GetFace(index);
            faces.Add((face, transformSrt));
          }
        }

        return (faces, null);
      }

      /// <summary>
      /// Calculates the spatial instersection of two products.
      /// The first product will be trimmed by the second product.
      /// Note that the trimmed brep of the first product is only calculated.
      /// The caller has to use this information in even trimming brep or the parent structure of the first product must be free of any other calculation dependent graphs.
      /// </summary>
      private async Task<(IntersectionHandler?, CalculationError?)> GetIntersectionHandler(QGuid sourceProduct,
        QGuid targetProduct, ScopeFilter scopeFilter)
      {
        // Only the surface and direction are kept from the tweak info; the other two values are
        // discarded.
        var (calculationError, sourceSurface, direction, _, _) =
          await _connectionAnalyzer.GetSourceAndTargetTweakInfo(sourceProduct, targetProduct, EConnectionType.eTConnect,
            scopeFilter);
        if (calculationError != null) return (null, calculationError);

        (calculationError, IntersectionCalculator? intersectionCalculator) =
          await _connectionAnalyzer.GetIntersectionCalculator(sourceProduct, targetProduct, scopeFilter);
        if (calculationError != null) return (null, calculationError);

        // GetSourceAndTargetTweakInfo automatically masks the surface to be within the breps of the source
        sourceSurface =
          await CalculationUtilities.GetExtendedSurface(sourceSurface, sourceProduct, _model, scopeFilter);

        // `direction!.Value` throws if no direction was returned.
        var intersectionHandler = new IntersectionHandler(sourceProduct, sourceSurface, direction!.Value, targetProduct,
          null, IwVector3d.Zero, intersectionCalculator, _model);
        return (intersectionHandler, null);
      }

      /// <summary>
      /// Splits on whether `product` is an aggregate. An aggregate groups its children by material;
      /// any other product is stored under its own single material id.
      /// </summary>
      private async Task<Dictionary<LibraryDataId, List<QGuid>>> GetMaterialsFromProduct(QGuid product,
        ScopeFilter scopeFilter)
      {
        var materialToProducts = new Dictionary<LibraryDataId, List<QGuid>>();
        var relations = await _model.GetRelationTable();
        if (CalculationUtilities.IsAggregate(product, relations, scopeFilter))
          await FillMaterialsFromParentProduct(product, materialToProducts, scopeFilter);
        else
          await FillMaterialFromProduct(product, materialToProducts);
        return materialToProducts;
      }

      /// <summary>
      /// Uses mid-position of lead surfaces as point of reference
      /// </summary>
      private static IwVector3d GetMidPosFromSurface(IwSurface surface)
      {
        // Uses the middle of the parameter domain, which need not be the geometric centre of a
        // trimmed or non-uniform surface.
        var midUv = surface.NaturalUVDomain.Mid;
        return surface.EvaluatePoint(midUv);
      }

      /// <summary>
      /// Orders layers in ascending order of how far their first product lies along `dir`. Each
      /// distance comes from a ray-cast point projected onto the direction. A single failed ray
      /// cast returns an error and leaves `layers` unsorted.
      /// </summary>
      private async Task<CalculationError?> SortComplexLayersByDirection(List<ComplexLayer> layers, QGuid fromProduct,
        IwVector3d dir, ScopeFilter scopeFilter)
      {
        var productToMaxValue = new Dictionary<ComplexLayer, double>();
        var rayCaster = new ConnectLayersProcedureRayCaster(fromProduct, _model);
        foreach (var layer in layers)
        {
          // Only the first product of a layer stands for the whole layer.
          var product = layer.Products[0];
          // ConnectLayersProcedureRayCaster may perform raycast against wrong brep as it does not consider openings, embeds or nested attached geometry. 
          IwVector3d? vector = await rayCaster.GetProductPosFromRayCast(product, dir, true, scopeFilter);
          if (vector == null)
            return new CalculationError(QLogLevel.Error, "Can't get product max value", productGuid: product);

          // The projection onto `dir` is used as the sort key. For example, the point (1,2,3) with
          // dir (0,0,1) gives 3.
          double maxValue = vector.Value.Dot(dir);
          productToMaxValue.Add(layer, maxValue);
        }

        // Equal keys are never reported as equal: the comparer gives 1 whenever the first key is
        // not smaller.
        layers.Sort((first, second) => productToMaxValue[first] < productToMaxValue[second] ? -1 : 1);
        return null;
      }


      private async Task FillMaterialsFromParentProduct(QGuid product,
        Dictionary<LibraryDataId, List<QGuid>> materialToProducts, ScopeFilter scopeFilter)
      {
        // Any earlier content of the passed dictionary is dropped before refilling.
        materialToProducts.Clear();
        var relations = await _model.GetRelationTable();
        var materials = await _model.GetMaterials();
        var children = CalculationUtilities.GetAllChildren(product, relations, scopeFilter);

        foreach (var child in children)
        {
          var material = materials.GetMaterial(child);
          // A direct material takes precedence. Otherwise the material layer set id is used, and
          // without either the id is Null.
          LibraryDataId id = material == null
            ? materials.GetMaterialLayerSet(child)?.Id ?? LibraryDataId.Null
            : material.Id;

          // Children with no material and no layer set are left out of the grouping.
          if (id.IsNull) continue;

          if (!materialToProducts.ContainsKey(id))
            materialToProducts.Add(id, new List<QGuid>());

          materialToProducts[id].Add(child);
        }
      }

      /// <summary>
      /// Unlike the aggregate path, a product without material or layer set is still stored, under
      /// LibraryDataId.Null.
      /// </summary>
      private async Task FillMaterialFromProduct(QGuid product,
        Dictionary<LibraryDataId, List<QGuid>> materialToProducts)
      {
        materialToProducts.Clear();
        var materials = await _model.GetMaterials();
        var material = materials.GetMaterial(product);
        LibraryDataId id = material == null
          ? materials.GetMaterialLayerSet(product)?.Id ?? LibraryDataId.Null
          : material.Id;

        if (!materialToProducts.ContainsKey(id))
          materialToProducts.Add(id, new List<QGuid>());

        materialToProducts[id].Add(product);
      }

      /// <summary>
      /// Holds the material groupings and complex layers of both connection sides. It turns them
      /// into (product, criteria product) pairs for preprocessing.
      /// </summary>
      public class StructurePreprocessInformation
      {
        public readonly Dictionary<LibraryDataId, List<QGuid>> SourceMaterialToProducts;
        public readonly Dictionary<LibraryDataId, List<QGuid>> TargetMaterialToProducts;
        public readonly List<ComplexLayer> SourceLayers;
        public readonly List<ComplexLayer> TargetLayers;
        private readonly bool _isTargetDirectionDefined;

        public StructurePreprocessInformation(Dictionary<LibraryDataId, List<QGuid>> sourceMaterialToProducts,
          Dictionary<LibraryDataId, List<QGuid>> targetMaterialToProducts, List<ComplexLayer> sourceLayers,
          List<ComplexLayer> targetLayers, bool isTargetDirectionDefined)
        {
          SourceMaterialToProducts = sourceMaterialToProducts;
          TargetMaterialToProducts = targetMaterialToProducts;
          SourceLayers = sourceLayers;
          TargetLayers = targetLayers;
          _isTargetDirectionDefined = isTargetDirectionDefined;
        }

        /// <summary>
        /// Source products are always paired with the target side's criteria product. With a
        /// defined target direction, target products paired with the source criteria come first.
        /// For example, target layers [T1] and source layers [S1,S2] give (T1,cs), (S1,ct),
        /// (S2,ct).
        /// </summary>
        public List<(QGuid, QGuid)> GetProductsToPreprocess()
        {
          var productsToPreprocess = GetProductsToPreprocess(SourceLayers, GetCriteriaProduct(TargetLayers));

          if (_isTargetDirectionDefined)
            productsToPreprocess = GetProductsToPreprocess(TargetLayers, GetCriteriaProduct(SourceLayers))
              .Concat(productsToPreprocess);

          return productsToPreprocess.ToList();
        }

        /// <summary>
        /// Flattens all products of all layers in order and pairs each with the same target
        /// product.
        /// </summary>
        private static IEnumerable<(QGuid, QGuid)> GetProductsToPreprocess(IEnumerable<ComplexLayer> layers,
          QGuid targetProduct) =>
          layers.SelectMany(layer => layer.Products).Select(product => (product, targetProduct));
      }
    }
  }
}
