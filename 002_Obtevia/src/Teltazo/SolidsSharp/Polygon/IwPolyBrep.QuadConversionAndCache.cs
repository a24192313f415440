using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Obtevia;
using Obtevia.Graph;

namespace Teltazo.SolidsSharp.Polygon;
/// <summary> Polyhedral representation of Brep object. </summary>
/// <seealso cref="Teltazo.SolidsSharp.Polygon.IIwPolyTopology" />
/// <seealso cref="Teltazo.SolidsSharp.Core.IwAObject" />
public partial class IwPolyBrep : IwAObject {
  #region Delegates

  /// <summary>
  /// Delegate used to apply different edge thicknesses.
  /// </summary>
  /// <param name="edge">The edge.</param>
  /// <param name="weight">The weight.</param>
  public delegate void ApplyEdgeWeight(IwPolyEdge edge, double weight);

  /// <summary>
  /// Delegate used to apply different vertex sizes.
  /// </summary>
  /// <param name="vertex">The vertex.</param>
  /// <param name="weight">The weight.</param>
  public delegate void ApplyVertexWeight(IwPolyVertex vertex, double weight);

  #endregion

  #region Public Methods

  /// <summary>
  ///   Converts the faces that define the two triangles that share this edge into a single quad.
  /// </summary>
  /// <param name="edgesToTest">The edges that are to be tested for removal. (These edges will not be removed if they are in the edgesNotToRemove set.)</param>
  /// <param name="edgesNotToRemove">Edges that will not be removed.</param>
  /// <param name="edgesBetweenLoopsThatSurvive">The edges that, because of the given restrictions,  survived and were not removed.</param>
  /// <remarks>Only edges that are manifold and both faces are triangles will be converted to quads by this method.</remarks>
  public void ConvertTrianglesToQuadsNonOptimal(List<IwPolyEdge> edgesToTest,
    List<IwPolyEdge> edgesNotToRemove, List<IwPolyEdge> edgesBetweenLoopsThatSurvive) {
    // The output list is cleared first, so it holds only the survivors of this call and never
    // entries from earlier calls.
    edgesBetweenLoopsThatSurvive.Clear();

    var edgesToRemove = new List<IwPolyEdge>();

    for (var i = 0; i < edgesToTest.Count; i++) {
      var edgeTest = edgesToTest[i];

      // A non-manifold edge has no single radial partner, so there is no second triangle to merge
      // it with.
      if (!edgeTest.IsManifold()) continue;
      if (edgesNotToRemove.Contains(edgeTest)) continue;

      // Both faces must be triangles. This keeps every merge a triangle pair and skips faces that
      // already became quads earlier in the loop.
      if (edgeTest.PolyFace.GetNumberOfPolyEdges() != 3) continue;
      if (edgeTest.Radial.PolyFace.GetNumberOfPolyEdges() != 3) continue;

      // Both halves of the pair are recorded, so neither the edge nor its radial is later reported
      // as a survivor.
      edgesToRemove.Add(edgeTest);
      edgesToRemove.Add(edgeTest.Radial);

      // This removes the shared edge and joins the two triangles into one face, whether or not
      // they are coplanar.
      RemoveEdgeBetweenCoplanarFaces(edgeTest, true, null);
    }

    // Survivors are decided after every merge, since a later merge can never restore an edge
    // removed earlier.
    foreach (var edge in edgesToTest)
      if (!edgesToRemove.Contains(edge))
        edgesBetweenLoopsThatSurvive.Add(edge);
  }

  #endregion
  #region Public Static Properties

  /// <summary>
  ///   Callback for user to be able to apply edge thicknesses after tesselation is done.
  /// </summary>
  public static ApplyEdgeWeight ApplyEdgeWeightCallback = null;

  /// <summary>
  ///   Callback for user to be able to apply vertex sizes after tesselation is done.
  /// </summary>
  public static ApplyVertexWeight ApplyVertexWeightCallback = null;

  #endregion

  #region Private Static Fields

  /// <summary>
  /// These adders cast the owner to IwPolyBrep and append the object with an "as" cast, so an
  /// object of the wrong type is inserted as null.
  /// </summary>
  private static Action<IwObject, IwObject> _addPolyRegion =
    (polyBrep, obj) => ((IwPolyBrep)polyBrep).RegionList.PostInsert(obj as IwPolyRegion);

  private static Action<IwObject, IwObject> _addPolyEdge = (polyBrep, obj) =>
    ((IwPolyBrep)polyBrep).WireEdgesListHead.PostInsert(obj as IwPolyEdge);

  private static Action<IwObject, IwObject> _addPolyVertex = (polyBrep, obj) =>
    ((IwPolyBrep)polyBrep).VertexListHead.PostInsert(obj as IwPolyVertex);

  #endregion
  #region Internal Static Methods

  /// <summary>
  /// Tolerances are clamped to at least 1e-06. Larger values get 1e-10 added so boundary
  /// comparisons still pass, for example 0.001 becomes 0.0010000001.
  /// </summary>
  internal static double AdjustTolerance(double tol) => tol < 1e-06 ? 1e-06 : tol + 1e-10;

  #endregion
  #region Nested type: PolyEdgeAngle

  /// <summary>
  /// Equality and hashing use only the edge, while ordering uses only the angle. Two entries for
  /// the same edge are therefore equal even when their angles differ.
  /// </summary>
  private struct PolyEdgeAngle(IwPolyEdge edge, double angle) : IEquatable<PolyEdgeAngle>, IComparable<PolyEdgeAngle> {
    public readonly IwPolyEdge Edge = edge;
    public          double     Angle = angle;

    /// <summary>
    /// A NaN angle marks an entry with no angle yet; CompareTo sorts NaN before every number.
    /// </summary>
    public PolyEdgeAngle(IwPolyEdge edge) : this(edge, double.NaN) { }

    #region IEquatable<PolyEdgeAngle> Members

    public int CompareTo(PolyEdgeAngle other) => Angle.CompareTo(other.Angle);

    public bool Equals(PolyEdgeAngle other) => Edge.Equals(other.Edge);

    #endregion

    public override int GetHashCode() => Edge.GetHashCode();
  }

  #endregion
  #region Nested type: BrepCacheBuilder

  private class BrepCacheBuilder(IwPolyBrep brep) : ICacheBuilder<IwBrepCache> {
    private IwPolyBrep _cacheOwner = brep;

    #region ICacheBuilder<IwBrepCache> Members

    public IwBrepCache CreateCache() {
      var cache = new IwBrepCache(_cacheOwner);

      // The trees are built before the cache is returned, so callers never receive an unbuilt
      // cache.
      cache.BuildTrees();

      return cache;
    }

    #endregion
  }

  #endregion
}
