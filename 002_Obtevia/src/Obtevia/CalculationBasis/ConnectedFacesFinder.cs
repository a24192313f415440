/*
 * Finds the faces that connect smoothly to a starting face, spreading breadth-first across one
 * solid and into nearby elements. EnumerateConnectedFaces keeps a queue and a found-set. For each
 * queued face, ConnectedFaces yields two kinds of neighbours: adjacent faces of the same solid,
 * then faces of nearby elements whose edges overlap this face's edges. Only pairs that pass the
 * smoothness test are kept. Nearby elements are filtered by CanUseElement against the options.
 * FindConnectedElements collects the stream into caller-owned collections and stops early when the
 * cancellation callback reports true.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static Obtevia.GeometryTable;
using Teltazo.SolidsSharp.Core;
using static Obtevia.MicroIfc.DeclarationTable;
using OblaVio.BrepVariants;
using static Obtevia.CalculationBasis.CalculationUtilities;
using ObjectId = Obtevia.MicroIfc.ObjectId;

namespace Obtevia.CalculationBasis;

public class ConnectedFacesFinder
{
  private readonly Model _modelContext;
  private readonly double _tol;
  private readonly double _angleTolRad;
  private readonly ConnectedFacesFinderOpts? _opts;

  public ConnectedFacesFinder(Model modelContext, double tol, double angleTolRad, ConnectedFacesFinderOpts? opts)
  {
    _modelContext = modelContext;
    _tol = tol;
    _angleTolRad = angleTolRad;
    _opts = opts;
  }

  public async Task FindConnectedElements(
    FaceData faceData,
    HashSet<InstancePath>? allConnected,
    List<ConnectionData> connectedLayers,
    Func<Task<bool>> isCanceledWithYield,
    ScopeFilter scopeFilter
  )
  {
    // The list is cleared first so that it holds only this run. If the run is cancelled, it keeps
    // the partial results gathered so far.
    connectedLayers.Clear();
    await foreach (var connectedLayer in EnumerateConnectedFaces(faceData,
      true, scopeFilter))
    {
      if (allConnected is not null && connectedLayer.SecondData.Path is not null)
        allConnected.Add(connectedLayer.SecondData.Path);

      connectedLayers.Add(connectedLayer);

      // Cancellation is checked after the current item is stored, so a cancelled run still
      // includes that item.
      if (await isCanceledWithYield())
      {
        return;
      }
    }
  }

  public IAsyncEnumerable<ConnectionData> EnumerateConnectedFaces(
    FaceData firstFace,
    bool returnFirst,
    ScopeFilter scopeFilter
  )
  {
    async IAsyncEnumerable<ConnectionData> E()
    {
      
      Queue<FaceData> markedFaces = new();
      HashSet<FaceData> foundFaces = new();
      
      if (returnFirst)
      {
        // The start face is reported paired with itself, with an empty edge and a default
        // interval.
        var c = new HalfConnectionData(firstFace.Path!, firstFace.Face, Edge.Empty(), default);
        yield return new ConnectionData(c, c);
      }
      
      // With no options there is no search at all, so at most the start face is returned.
      if (_opts is null)
      {
        yield break;
      }
      
      // The start face is marked as found here, so a neighbour that leads back to it never yields
      // it again.
      PushConnectedFaces(firstFace);

      while (markedFaces.Count != 0)
      {
        FaceData markedFaceData = markedFaces.Dequeue();

        await foreach (var connected in ConnectedFaces(markedFaceData, _tol, scopeFilter))
        {
          FaceData connectedFaceData = new(connected.SecondData.Path!, connected.SecondData.Face);

          // A face reachable through several edges, or from several queued faces, is yielded only
          // once, through the first connection found. Duplicates are detected by FaceData
          // equality.
          if (foundFaces.Contains(connectedFaceData)) continue;

          // The face is marked before it is yielded, so the bookkeeping stays consistent even if
          // the consumer stops at this item.
          PushConnectedFaces(connectedFaceData);

          yield return connected;
        }
      }

      yield break;

      void PushConnectedFaces(FaceData faceData)
      {
        markedFaces.Enqueue(faceData);
        foundFaces.Add(faceData);
      }
    }

    return E();
  }

  private IAsyncEnumerable<ConnectionData> ConnectedFaces(FaceData faceData, double tol, ScopeFilter scopeFilter)
  {
    async IAsyncEnumerable<ConnectionData> E()
    {
      var face = faceData.Face;
      // Neighbours within the same solid come first; faces of other elements come after this loop.
      foreach (var (adjFace, edge) in face.EnumerateAdjacentFacesWithEdges())
      {
        // Skips the case where a face is adjacent to itself across one of its own edges.
        if (face.Equals(adjFace)) continue;

        // Both halves share the same instance path and the same edge, so each covers the full edge
        // interval from 0 to 1.
        var firstData = new HalfConnectionData(faceData.Path!, face, edge, new IwExtent1d(0, 1));
        var secondData = new HalfConnectionData(faceData.Path!, adjFace, edge, new IwExtent1d(0, 1));

        if (!SmoothConnection(in firstData, in secondData, tol,
          _angleTolRad)) continue;

        yield return new ConnectionData(firstData, secondData);
      }

      await foreach (var dirtyFace in ExternalConnectedFaces(faceData, _modelContext, tol, scopeFilter))
      {
        yield return dirtyFace;
      }
    }

    return E();
  }

  private IAsyncEnumerable<ConnectionData> ExternalConnectedFaces(
    FaceData faceData,
    Model model,
    double tol,
    ScopeFilter scopeFilter
  )
  {
    async IAsyncEnumerable<ConnectionData> E()
    {
      var paths = await CollectNearInstancePathsWithGuid(faceData, model, tol, scopeFilter);
      // Geometry for every candidate path is prefetched in one call, before the per-path GetBrep
      // lookups below.
      GeometryTableQuery.Prefetch(await model.GetGeometry(), paths);

      foreach (var path in paths)
      {
        var labeledBrep = await path.GetBrep();
        foreach (var (edge, intv, adjEdge, intv2) in ConnectedEdges(faceData, labeledBrep.Brep, labeledBrep.Transformation, tol))
        {
          var firstData = new HalfConnectionData(faceData.Path!, faceData.Face, edge, intv);

          // Every face bounding the overlapping edge is tested on its own, so one edge pair can
          // produce several connections.
          foreach (var adjFace in adjEdge.EnumerateFaces())
          {
            var secondData = new HalfConnectionData(path, adjFace, adjEdge, intv2);
            if (!SmoothConnection(in firstData, in secondData, tol, _angleTolRad)) continue;

            yield return new ConnectionData(firstData, secondData);
          }
        }
      }

      yield break;
    }

    return E();
  }

  /// <summary>
  /// Compares every edge of the face with every edge of the solid, so a face with 4 edges against a
  /// solid with 12 edges makes 48 overlap tests. A pair is kept only when both interval outputs
  /// have values.
  /// </summary>
  private static IEnumerable<(Edge thisEdge, IwExtent1d intvThis, Edge otherEdge, IwExtent1d intvOther)> ConnectedEdges(
    FaceData faceData, Brep brep, OblaVio.Transformations.TransformSRT brepToWorld, double tol)
  {
    foreach (var e in faceData.Face.EnumerateEdges())
    foreach (var otherEdge in brep.EnumerateEdges())
    {
      // A face without a path is treated as already being in world coordinates.
      var eToWorld = faceData.Path is not null ? faceData.Path.LeafToWorld() : OblaVio.Transformations.TransformSRT.Identity();
      if (OblaVio.BrepAnalysis.BrepAnalysis.AreOverlappingEdges(e, eToWorld, otherEdge, brepToWorld, tol, out var otherI,
        out var intv) && otherI.HasValue && intv.HasValue)
        yield return (e, otherI.Value, otherEdge, intv.Value);
    }
  }

  /// <summary>
  /// Resolves each half's instance path to its world transform, then defers to IsSmoothConnection.
  /// </summary>
  private static bool SmoothConnection(in HalfConnectionData firstData, in HalfConnectionData secondData, double tol,
    double angleTolRad)
  {
    return IsSmoothConnection(
      firstData.Edge,
      firstData.Path.LeafToWorld(),
      firstData.Face,
      firstData.Interval,
      secondData.Edge,
      secondData.Path.LeafToWorld(),
      secondData.Face,
      secondData.Interval,
      tol,
      angleTolRad
    );
  }

  /// <summary>
  /// Builds the world-space bounding box of the face and queries the spatial tree within tol of it.
  /// Each accepted nearby product is then expanded into its instance paths, including aggregates. A
  /// face whose extents cannot be computed yields an empty list.
  /// </summary>
  private async Task<List<InstancePath>> CollectNearInstancePathsWithGuid(
    FaceData faceData,
    Model model,
    double tol,
    ScopeFilter scopeFilter
  )
  {
    List<InstancePath> paths = [];

    var declarations = await model.GetDeclarationTable();
    var relations = await model.GetRelationTable();

    // A face without a path uses the empty guid as its product.
    var product = faceData.Path?.ProductGuid ?? QGuid.Empty;
    
    var geomTable = await model.GetGeometry();

    var transformSrt = faceData.Path?.LeafToWorld() ?? OblaVio.Transformations.TransformSRT.Identity();
    var extents3d = OblaVio.BoundingBoxes.BoundingBoxUtilities.CalculateExtents(faceData.Face, transformSrt);
    if (extents3d is null) return paths;

    var faceBox = extents3d.Value;

    var extents3D = faceBox;
    var connectedElements = CalculationUtilities.NearElements(extents3D, declarations,
      await model.GetSpatialTree(),
      product, tol, scopeFilter, true);

    foreach (var nearProduct in connectedElements)
    {
      if (!await CanUseElement(product, nearProduct, declarations, scopeFilter)) continue;

      var nearPaths = await collect(nearProduct);
      paths.AddRange(nearPaths);
    }

    return paths;

    async Task<List<InstancePath>> collect(QGuid product)
    {
      var instancePaths =
        await CalculationUtilities.CollectInstancePathsWithAggregates(product, geomTable, relations, scopeFilter);
      return instancePaths;
    }
  }

  /// <summary>
  /// Returns true when the element may be searched. Declarations are looked up only when SameType
  /// or ConnectionFilter is set, and the element is rejected if either product has no declaration.
  /// ConnectionFilter and ProductFilter exclude an element when they return true. SameType requires
  /// equal declaration data.
  /// </summary>
  private async Task<bool> CanUseElement(
    QGuid initialProduct,
    QGuid productToCheck,
    DeclarationTableState declarations,
    ScopeFilter scopeFilter
  )
  {
    if (!_opts.HasValue) return false;

    if (_opts.Value.SameType || _opts.Value.ConnectionFilter is not null)
    {
      var data2 = declarations.Get(productToCheck);
      var initialData = declarations.Get(initialProduct);
      if (initialData.IsNull || data2.IsNull) return false;

      if (_opts.Value.ConnectionFilter is not null && _opts.Value.ConnectionFilter(data2))
        return false;

      if (_opts.Value.SameType && initialData != data2)
        return false;
    }

    if (_opts.Value.ProductFilter is not null)
    {
      if (await _opts.Value.ProductFilter(productToCheck))
        return false;
    }

    return true;
  }

  /// <summary>
  /// One side of a connection: the instance path, face and edge, plus the portion of that edge
  /// involved. Same-solid neighbours use the full interval from 0 to 1.
  /// </summary>
  public struct HalfConnectionData
  {
    public InstancePath Path;
    public Face Face;
    public Edge Edge;
    public IwExtent1d Interval;

    public HalfConnectionData(InstancePath path, Face face, Edge edge, IwExtent1d interval)
    {
      Path = path;
      Face = face;
      Edge = edge;
      Interval = interval;
    }
  }

  /// <summary>
  /// A pair of sides. For the start face reported by EnumerateConnectedFaces, both sides are
  /// identical.
  /// </summary>
  public struct ConnectionData
  {
    public HalfConnectionData FirstData;
    public HalfConnectionData SecondData;

    public ConnectionData(HalfConnectionData firstData, HalfConnectionData secondData)
    {
      FirstData = firstData;
      SecondData = secondData;
    }
  }
}
