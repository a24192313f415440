/*
 * Builds, transforms and fills in geometry metadata (axis curves and layer usage: offset from
 * axis, reference normal, total thickness, flip flag) for parts and products.
 * ReconstructMaterialLayers projects each part's lead surfaces onto 1D intervals of signed
 * distance from the first part's reference surface. It then deduplicates, sorts and checks those
 * intervals for contiguity, and turns them into material layers plus layer usage via GetMetaData
 * and DeriveLayerUsageFromParent. TransformMetaData rewrites stored axis and layer usage data
 * under a transform, and FixateReferenceSurface records a reference normal and thickness for leaf
 * products that lack them. Overloads taking a GeometryMetaDataModifications only fill it; the
 * others create one and apply it to the model themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia.GeometryOperations;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Utils;
using OblaVio.CurveAnalysis;
using OblaVio.SurfaceAnalysis;
using OblaVio.Transformations;
using static Obtevia.Library.MaterialTable;
using static OblaVio.MathUtilities.DoubleCompare;
using static Obtevia.GeometryOperations.LeadSurfaceUtilities;
using static Obtevia.GeometryOperations.DetectionUtilities;

namespace Obtevia.CalculationBasis;

public static class MetaDataUtils
{
  /// <summary>
  /// Returns null when either metadata entry is missing or no offset is set; otherwise it
  /// concatenates the offset samples of every axis curve, in curve order.
  /// </summary>
  public static IwVector3d[]? GetRefSurfaceSamples(GeometryMetaDataTable.LayerUsageMetaDataContent? layerUsageData, GeometryMetaDataTable.AxisMetaDataContent? axisData)
  {
    if (axisData == null || layerUsageData == null) return null;
    if (!layerUsageData.Value.OffsetFromAxis.HasValue) return null;

    return axisData.Value.AxisCurves.SelectMany(c => c.GetOffsetSamples(layerUsageData.Value.OffsetFromAxis.Value)).ToArray();
  }

  /// <summary>
  /// Result of ReconstructMaterialLayers; ErrorLayerData builds the failure form, with an empty
  /// layer list and null metadata.
  /// </summary>
  public readonly struct LayerData(List<MaterialLayer> layers, GeometryMetaDataTable.LayerUsageMetaDataContent? layerUsageData, GeometryMetaDataTable.AxisMetaDataContent? axisData, CalculationError? error)
  {
    public readonly List<MaterialLayer> Layers = layers;
    public readonly GeometryMetaDataTable.LayerUsageMetaDataContent? LayerUsageData = layerUsageData;
    public readonly GeometryMetaDataTable.AxisMetaDataContent? AxisData = axisData;
    public readonly CalculationError? Error = error;
  }

  /// <summary>
  /// Places a sub-layer relative to the parent's axis. It falls back to GetDefault (no offset,
  /// parent's normal and flip flag, new thickness) when the parent has no offset or axis, when
  /// orientation is unknown, or when ForceFlip is set without a total thickness. Example: parent
  /// offset 10, ForceFlip, total 300, offsetFromRef 50, new thickness 100 gives newOffset 300 - 50
  /// - 100 = 150. With SameOrientation the xor is true, so the offset becomes -150 and the result
  /// is 10 - 150 = -140.
  /// </summary>
  public static GeometryMetaDataTable.LayerUsageMetaDataContent DeriveLayerUsageFromParent(GeometryMetaDataTable.LayerUsageMetaData parentUsageData, GeometryMetaDataTable.AxisMetaData? parentAxisData,
                                                                                           in LeadSurfaces parentLeadSurfaces, double newThicknessWorld, double offsetFromRefWorld)
  {
    GeometryMetaDataTable.LayerUsageMetaDataContent GetDefault()
    {
      return new GeometryMetaDataTable.LayerUsageMetaDataContent(null, parentUsageData.RefNormalDirection, newThicknessWorld, parentUsageData.ForceFlip);
    }

    if (!parentUsageData.OffsetFromAxis.HasValue || parentAxisData == null) return GetDefault();

    var offsetComparison = CompareOffsetFromRefWithLayerUsageOffset(in parentLeadSurfaces, parentUsageData, parentAxisData);
    if (offsetComparison == IwOrientationType.UnknownOrientation) return GetDefault();

    var newOffset = offsetFromRefWorld;
    // With ForceFlip the layer is measured from the opposite face of the parent content, so its
    // distance is mirrored within the total thickness.
    if (parentUsageData.ForceFlip)
    {
      // total content thickness - (layer thickness + ref distance)
      if (!parentUsageData.TotalThickness.HasValue) return GetDefault();
      newOffset = parentUsageData.TotalThickness.Value - offsetFromRefWorld - newThicknessWorld;
    }

    // The sign is negated when exactly one of "opposite orientation" and ForceFlip holds; if both
    // hold, they cancel.
    if ((offsetComparison == IwOrientationType.OppositeOrientation) != parentUsageData.ForceFlip) newOffset = -newOffset; // xor

    return new GeometryMetaDataTable.LayerUsageMetaDataContent(parentUsageData.OffsetFromAxis.Value + newOffset, parentUsageData.RefNormalDirection, newThicknessWorld, parentUsageData.ForceFlip);
  }

  /// <summary>
  /// Reads the current table, collects changes into a fresh diff and applies only the geometry
  /// metadata part. It applies even when the guid had no metadata and the diff stayed empty.
  /// </summary>
  public static async Task TransformMetaData(QGuid guid, TransformSRT transform, ModelMaster model)
  {
    var geomMetaData = await model.GetGeometryMetaData();
    var geomMetaDataDiff = GeometryMetaDataModifications.StartNew();
    await TransformMetaData(guid, transform, geomMetaData, geomMetaDataDiff);
    await model.ApplyModification((GeometryTableModifications?)null, geomMetaDataDiff, (ClassificationTableModifications?)null, (MaterialTableModifications?)null,
                                  (DeclarationTableModifications?)null, (RelationTableModifications?)null, (PropertyTableModifications?)null);
  }

  /// <summary>
  /// Offset and thickness are lengths, so they scale by the absolute scale factor, whatever its
  /// sign. Example: scale -2 turns offset 5 into 10. The reference normal goes through
  /// TransformVector. Null offset or thickness stays null through the lifted nullable multiply.
  /// </summary>
  public static async Task TransformMetaData(QGuid guid, TransformSRT transform, GeometryMetaDataTable geomMetaData, GeometryMetaDataModifications geomMetaDataDiff)
  {
    var axisData = geomMetaData.GetAxisData(guid);
    var layerUsageData = geomMetaData.GetLayerUsageData(guid);
    if (axisData == null && layerUsageData == null) return;

    if (axisData != null)
    {
      var transformedCurves = new List<IwCurve>();
      // Each axis curve is transformed on its own, keeping curve order, and the result replaces
      // the old axis data for the guid.
      foreach (var curve in axisData.AxisCurves) transformedCurves.Add(curve.GetTransformed(transform));
      var newAxisData = geomMetaDataDiff.CreateAxisData(transformedCurves);
      geomMetaDataDiff.AssignAxisData(newAxisData, guid, geomMetaData);
    }

    if (layerUsageData != null)
    {
      var newOffset = layerUsageData.OffsetFromAxis * Math.Abs(transform.Scale);
      IwVector3d? newRefNormal = layerUsageData.RefNormalDirection.HasValue ? transform.TransformVector(layerUsageData.RefNormalDirection.Value) : null;
      var newThickness = layerUsageData.TotalThickness * Math.Abs(transform.Scale);
      var newLayerUsageData = geomMetaDataDiff.CreateLayerUsageData(newOffset, newRefNormal, newThickness, layerUsageData.ForceFlip);
      geomMetaDataDiff.AssignLayerUsageData(newLayerUsageData, guid, geomMetaData);
    }
  }

  /// <summary>
  /// Walks the leaf products under the given products that pass the scope filter, and records a
  /// layer usage built from lead surfaces. That layer usage has no axis offset, the outward
  /// reference normal at the parametric middle (0.5, 0.5), the distance between the lead surfaces
  /// as thickness, and ForceFlip false. Products whose lead surface calculation fails or reports an
  /// error are skipped without any message.
  /// </summary>
  public static async Task FixateReferenceSurface(IEnumerable<QGuid> products, Model model, GeometryMetaDataModifications geomMetaDiff, ScopeFilter scopeFilter)
  {
    var geomMetaData = await model.GetGeometryMetaData();
    var relationTable = await model.GetRelationTable();
    var leafProducts = CalculationUtilities.GetLeafProducts(products, relationTable, scopeFilter, (Func<QGuid, bool>?)null);
    foreach (var leafProduct in leafProducts)
    {
      var layerUsageData = geomMetaData.GetLayerUsageData(leafProduct);
      if (layerUsageData != null)
      {
        // A product is left as is when it already has a reference normal, or when it can already
        // be placed by an axis offset together with axis data.
        if (layerUsageData.RefNormalDirection.HasValue) continue;
        if (layerUsageData.OffsetFromAxis.HasValue && geomMetaData.GetAxisData(leafProduct) != null) continue;
      }

      var (leadSurfaces, error) = await LeadSurfaceCalc.GetLeadSurfaces(leafProduct, model, await model.GetGeometryCache(), scopeFilter);
      if (leadSurfaces == null || error.HasValue) continue;

      var refNormal = leadSurfaces.GetOutwardRefNormal(0.5, 0.5);
      var thickness = LeadSurfaceUtilities.DistanceBetween(leadSurfaces);
      var newLayerUsageData = geomMetaDiff.CreateLayerUsageData(null, refNormal, thickness, false);
      geomMetaDiff.AssignLayerUsageData(newLayerUsageData, leafProduct, geomMetaData);
    }
  }

  /// <summary>
  /// The diff is applied only when it holds at least one change, so products that needed nothing
  /// cause no model write.
  /// </summary>
  public static async Task FixateReferenceSurface(IEnumerable<QGuid> products, Model model, ScopeFilter scopeFilter)
  {
    var geomMetaDiff = GeometryMetaDataModifications.StartNew();
    await FixateReferenceSurface(products, model, geomMetaDiff, scopeFilter);
    if (geomMetaDiff.Any)
      await model.ApplyModification((GeometryTableModifications?)null, geomMetaDiff, (ClassificationTableModifications?)null, (MaterialTableModifications?)null,
                                    (DeclarationTableModifications?)null, (RelationTableModifications?)null, (PropertyTableModifications?)null);
  }

  /// <summary>
  /// Single-product form; it fills the caller's diff without applying it.
  /// </summary>
  public static async Task FixateReferenceSurface(QGuid product, Model model, GeometryMetaDataModifications geomMetaDiff, ScopeFilter scopeFilter)
  {
    await FixateReferenceSurface(Std.ToEnumerable(product), model, geomMetaDiff, scopeFilter);
  }

  /// <summary>
  /// Single-product form that applies its own changes.
  /// </summary>
  public static async Task FixateReferenceSurface(QGuid product, Model model, ScopeFilter scopeFilter)
  {
    await FixateReferenceSurface(Std.ToEnumerable(product), model, scopeFilter);
  }

  /// <summary>
  /// Derives layer usage for a reconstructed layer set from the metadata of the part behind the
  /// lowest interval. If that part has an offset or reference normal, the result comes from
  /// DeriveLayerUsageFromParent and carries the part's axis data; otherwise it gets a fresh outward
  /// normal at the lead surface middle and no axis data.
  /// </summary>
  private static (GeometryMetaDataTable.LayerUsageMetaDataContent? newLayerUsageDataContent, GeometryMetaDataTable.AxisMetaDataContent? newAxisDataContent) GetMetaData(in MaterialInterval firstInterval, double totalThickness,
                                                                                                                                                                              GeometryMetaDataTable geomMetaData)
  {
    var axisData = geomMetaData.GetAxisData(firstInterval.PartGuid);
    var layerUsageData = geomMetaData.GetLayerUsageData(firstInterval.PartGuid);
    if (layerUsageData != null && (layerUsageData.OffsetFromAxis != null || layerUsageData.RefNormalDirection != null))
    {
      // For a flipped first interval, the offset from the reference is its length minus the total
      // thickness. Example: length 100, total 300 gives -200; an unflipped interval gives 0.
      var flipOffset = firstInterval.Flipped ? firstInterval.Interval.Length - totalThickness : 0;
      var newLayerUsageDataContent = DeriveLayerUsageFromParent(layerUsageData, axisData, firstInterval.LeadSurfaces, totalThickness, flipOffset);
      return (newLayerUsageDataContent, axisData?.Content);
    }
    else
    {
      var refNormal = firstInterval.LeadSurfaces.GetOutwardRefNormal(0.5, 0.5);
      var newLayerUsageDataContent = new GeometryMetaDataTable.LayerUsageMetaDataContent(null, refNormal, totalThickness, false);
      return (newLayerUsageDataContent, null);
    }
  }

  /// <summary>
  /// Decides whether the reference surface normal agrees with the axis side. The first axis curve
  /// is evaluated at its mid parameter, and UnitZ × tangent gives a horizontal axis normal, which
  /// is compared by dot product with the reference surface normal at that point. Example: tangent
  /// (1,0,0) gives axis normal (0,1,0); an outward reference normal (0,1,0) has dot 1, so the
  /// result is OppositeOrientation. The result is UnknownOrientation when there is no offset, no
  /// curve, or no normal.
  /// </summary>
  private static IwOrientationType CompareOffsetFromRefWithLayerUsageOffset(in LeadSurfaces leadSurfacesWorld, GeometryMetaDataTable.LayerUsageMetaData layerUsageData, GeometryMetaDataTable.AxisMetaData axisData)
  {
    if (!layerUsageData.OffsetFromAxis.HasValue) return IwOrientationType.UnknownOrientation;

    var axisCurve = axisData.AxisCurves.FirstOrDefault();
    if (axisCurve == null) return IwOrientationType.UnknownOrientation;

    axisCurve.Evaluate1st(axisCurve.NaturalInterval.Evaluate(0.5), true, out IwVector3d axisPoint, out IwVector3d axisTangent);
    IwVector3d.UnitZ.CrossProduct(in axisTangent, out IwVector3d axisNormal);
    var refNormal = SurfaceAnalysis.GetNormalInPoint(leadSurfacesWorld.GetReferenceSurface(), in axisPoint, 1e-10, true);
    if (!refNormal.HasValue) return IwOrientationType.UnknownOrientation;

    var dot = refNormal.Value.Dot(in axisNormal);
    if (leadSurfacesWorld.ReferenceSurfaceNormalIsOutward())
      return dot.Positive(1e-10) ? IwOrientationType.OppositeOrientation : IwOrientationType.SameOrientation;

    return dot.Positive(1e-10) ? IwOrientationType.SameOrientation : IwOrientationType.OppositeOrientation;
  }

  /// <summary>
  /// One part's slab as a range of signed distances from the shared reference surface; Flipped
  /// marks that the part's opposing surface lies below its reference surface on that axis.
  /// </summary>
  private struct MaterialInterval(Material? material, IwExtent1d interval, LeadSurfaces leadSurfaces, bool flipped, QGuid partGuid)
  {
    public readonly Material? Material = material;
    public readonly IwExtent1d Interval = interval;
    public readonly LeadSurfaces LeadSurfaces = leadSurfaces;
    public readonly bool Flipped = flipped;
    public readonly QGuid PartGuid = partGuid;

    public bool SameInterval(MaterialInterval other, double tol)
    {
      // Evaluates as (Material == null) != (other.Material == null): intervals differ when only
      // one of them has a material.
      if (Material == null != (other.Material == null)) return false;
      if (Material != null && other.Material != null && !other.Material.Id.Equals(Material.Id)) return false;
      if (!other.Interval.Min.Equal(Interval.Min, tol) || !other.Interval.Max.Equal(Interval.Max, tol)) return false;
      return true;
    }
  }

  /// <summary>
  /// A single part returns its stored metadata unchanged. Several parts are reconstructed with an
  /// empty product guid, and any reconstruction error gives (null, null).
  /// </summary>
  public static async Task<(GeometryMetaDataTable.LayerUsageMetaDataContent? newLayerUsageDataContent, GeometryMetaDataTable.AxisMetaDataContent? newAxisDataContent)> MetaDataFromParts(
    IEnumerable<QGuid> partGuids, ModelMaster model, GeometryCache geomCache,
    ScopeFilter scopeFilter)
  {
    var geomMetaData = await model.GetGeometryMetaData();
    if (partGuids.Count() == 1)
    {
      var partGuid = partGuids.First();
      var axisData = geomMetaData.GetAxisData(partGuid);
      var layerUsageData = geomMetaData.GetLayerUsageData(partGuid);
      return (layerUsageData?.Content, axisData?.Content);
    }

    var layerData = await ReconstructMaterialLayers(partGuids, QGuid.Empty, model, geomCache, scopeFilter);
    if (layerData.Error.HasValue) return default;

    return (layerData.LayerUsageData, layerData.AxisData);
  }

  internal static LayerData ErrorLayerData(in CalculationError error)
  {
    var empty = new List<MaterialLayer>();
    return new LayerData(empty, null, null, error);
  }

  public static async Task<LayerData> ReconstructMaterialLayers(IEnumerable<QGuid> partGuids, QGuid productGuid, ModelMaster model, GeometryCache geomCache, ScopeFilter scopeFilter)
  {
    var geometry = await model.GetGeometry();
    var oneMeter = geometry.OneMeter;

    var intervals = new List<MaterialInterval>();
    var tol = 0.0;
    IwSurface? refSurfaceForOffset = null;
    var intervalsAlongPositiveNormal = true;

    foreach (var partGuid in partGuids)
    {
      // The material table is fetched anew for every part.
      var materialTable = await model.GetMaterials();
      var material = materialTable.GetMaterial(partGuid);
      if (material == null)
      {
        materialTable = await model.GetMaterials(); // force updated cache
        // A part with no material of its own but with a material layer set still needs splitting
        // into single-material parts, so the whole reconstruction stops.
        if (materialTable.GetMaterialLayerSet(partGuid) != null) return ErrorLayerData(new CalculationError(QLogLevel.Error, $"Error in {nameof(ReconstructMaterialLayers)}: part is layered and not split", null, partGuid));
      }

      var (partLeadSurfaces, error) = await LeadSurfaceCalc.GetLeadSurfaces(partGuid, model, geomCache, scopeFilter);
      if (partLeadSurfaces == null) return new LayerData(new List<MaterialLayer>(), null, null, error);

      // The first part fixes the reference surface and measuring direction; every later part is
      // measured against it.
      if (refSurfaceForOffset == null)
      {
        refSurfaceForOffset = partLeadSurfaces.GetReferenceSurface();
        intervalsAlongPositiveNormal = !partLeadSurfaces.ReferenceSurfaceNormalIsOutward();
      }

      var (interval, intervalError) = GetInterval(partLeadSurfaces, refSurfaceForOffset, intervalsAlongPositiveNormal, material, partGuid);

      if (intervalError.HasValue) return ErrorLayerData(intervalError.Value);

      // The largest tolerance of all parts is kept for the contiguity check below.
      tol = Math.Max(partLeadSurfaces.Tolerance, tol);

      // Parts with the same material and the same bounds within the current part's tolerance count
      // once.
      if (!intervals.Any(intv => intv.SameInterval(interval!.Value, partLeadSurfaces.Tolerance))) intervals.Add(interval!.Value);
    }

    // sort by 1d representation
    intervals.Sort((i1, i2) => i1.Interval.Min.CompareTo(i2.Interval.Min));

    // Neighbouring intervals must touch. Example: [0,100] and [100,250] pass, while [0,100] and
    // [120,250] return an error, as does any overlap.
    for (var i = 0; i < intervals.Count - 1; i++)
    {
      if (!intervals[i].Interval.Max.Equal(intervals[i + 1].Interval.Min, tol))
        return ErrorLayerData(new CalculationError(QLogLevel.Error, $"Error in {nameof(ReconstructMaterialLayers)}: overlapping intervals", null, productGuid));
    }

    var newLayerList = intervals.Select(intv => ConvertIntervalToMaterialLayer(intv)).ToList();
    // When the lowest interval is flipped, the layer list is reversed.
    if (intervals[0].Flipped) newLayerList.Reverse();
    // Example: intervals of length 100 and 150 give a total thickness of 250 model units.
    var totalThickness = intervals.Aggregate(0.0, (tot, intv) => tot += intv.Interval.Length);

    var firstInterval = intervals[0];
    var geomMetaData = await model.GetGeometryMetaData();
    var (newLayerUsageDataContent, newAxisDataContent) = GetMetaData(in firstInterval, totalThickness, geomMetaData);

    return new LayerData(newLayerList, newLayerUsageDataContent, newAxisDataContent, null);

    MaterialLayer ConvertIntervalToMaterialLayer(MaterialInterval intv)
    {
      // Converts the length from model units to meters. Example: length 250 with OneMeter 1000
      // gives 0.25.
      return new MaterialLayer(intv.Material, intv.Interval.Length / oneMeter);
    }
  }

  /// <summary>
  /// Rejects parts whose reference surface is not parallel to the shared one (normal tolerance
  /// 0.1). It then measures the signed distances of both lead surfaces' UV-domain midpoints from
  /// the shared surface and orders them. Example: raw distances -30 and 20 with
  /// intervalsAlongPositiveNormal false become 30 and -20. They are then swapped into [-20, 30]
  /// with flipped set to true.
  /// </summary>
  private static (MaterialInterval? interval, CalculationError? error) GetInterval(LeadSurfaces partLeadSurfaces, IwSurface refSurfaceForOffset, bool intervalsAlongPositiveNormal,
                                                                                   Material? material, QGuid partGuid)
  {
    var partReferenceSurface = partLeadSurfaces.GetReferenceSurface();
    var partOpposingSurface = partLeadSurfaces.GetOpposingSurface();

    var equalResult = SurfaceIsParallelTo(partReferenceSurface, refSurfaceForOffset, partLeadSurfaces.Tolerance, normalEqualTol: 0.1);
    if (!equalResult.parallel)
      return (null, new CalculationError(QLogLevel.Error, $"Error in {nameof(ReconstructMaterialLayers)}: part lead surfaces are not parallel to reference surface.", null, partGuid));

    partReferenceSurface.EvaluatePoint(partReferenceSurface.NaturalUVDomain.Mid, out var p1);
    partOpposingSurface.EvaluatePoint(partOpposingSurface.NaturalUVDomain.Mid, out var p2);
    var d1 = SurfaceAnalysis.SignedDistanceToPoint(refSurfaceForOffset, p1, true);
    var d2 = SurfaceAnalysis.SignedDistanceToPoint(refSurfaceForOffset, p2, true);
    // Distances are negated when the shared reference normal points outward, so every interval is
    // measured in one common direction.
    if (!intervalsAlongPositiveNormal)
    {
      d1 = -d1;
      d2 = -d2;
    }

    var flipped = false;
    if (d2.Less(d1, 1e-10))
    {
      Std.Swap(ref d1, ref d2);
      flipped = true;
    }

    return (new MaterialInterval(material, new IwExtent1d(d1, d2), partLeadSurfaces, flipped, partGuid), null);
  }

  /// <returns>Points sampled along the curve, moved along the curve normal by the given offset.</returns>
  private static IwVector3d[] GetOffsetSamples(this IwCurve curve, double offset)
  {
    // Curve parameters come from SampleCurveParams with its last argument 4. Each point is moved
    // by the curve normal times offset, so a negative offset moves it to the opposite side.
    return curve.SampleCurveParams(curve.NaturalInterval, true, true, false, 4).Select(p => curve.EvaluatePoint3d(p) + curve.EvaluateNormalVector(p) * offset).ToArray();
  }
}
