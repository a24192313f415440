using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Polygon
{
  using Teltazo.SolidsSharp.Core;

  /// <summary>
  /// This should be only used by composites (compound, faceted, poly brep, etc.
  /// It represents a geometric face that may reference multiple topological IwPolyFace faces.
  /// </summary>
  [Serializable]
  public sealed class IwCPolyFace : IwPolyFace
  {
    /// <summary>
    /// Clean up
    /// </summary>
    public override void Dispose()
    {
      if (!IsDisposed)
      {
        // Each member's back-reference is cleared so it no longer points to a disposed composite.
        foreach (var face in m_vFaces)
          face.m_pCFace = null;
        m_vFaces = null;
        base.Dispose();
      }
    }

    private List<IwPolyFace> m_vFaces = new List<IwPolyFace>();

    /// <summary>
    /// Constructor for one IwPolyFace.
    /// </summary>
    /// <param name="pPolyFace"></param>
    public IwCPolyFace(IwPolyFace pPolyFace)
    {
      // A composite is its own CPolyFace.
      m_pCFace = this;
      // The tolerance and normal are taken from the first face only.
      m_dTolerance = pPolyFace.m_dTolerance;
      m_vNormal = pPolyFace.m_vNormal;
      AddPolyFace(pPolyFace);
      // The composite registers itself in the brep of its first face.
      pPolyFace.PolyBrep.CFaceList.Add(this);
    }

    /// <summary>
    /// Add a new PolyFace to this CPolyFace.
    /// </summary>
    /// <param name="pFaceToAdd"></param>
    public void AddPolyFace(IwPolyFace pFaceToAdd)
    {
      // Add this PolyFace to m_vFaces
      ArrayListUtils.AddUnique(m_vFaces, pFaceToAdd);

      // Remember this CPolyFace as a pointer in the PolyFace
      pFaceToAdd.m_pCFace = this;
    }

    /// <inheritdoc/>
    public override IwPolyBrep PolyBrep
    {
      get
      {
        // The brep comes from the first member; a composite with no members has no brep.
        if (m_vFaces.Count > 0)
          return m_vFaces[0].PolyBrep;
        IwAssert.Fails();
        return null;
      }
    }

    /// <summary>
    /// Remove the specified PolyFace from the list.
    /// </summary>
    /// <param name="pPolyFace"></param>
    public void RemovePolyFace(IwPolyFace pPolyFace)
    {
      // The member's m_pCFace is left unchanged here.
      m_vFaces.Remove(pPolyFace);
    }

    /// <inheritdoc/>
    public override IwExtent3d? CalculateBoundingBox(bool withTolerance = true)
    {
      IwExtent3dBuilder builder = default;

      // Calculate the union of all boxes of all faces
      for (int i = 0; i < m_vFaces.Count; i++)
      {
        // Members contribute without tolerance, so the composite's own tolerance is added only
        // once at the end.
        var boundingBox = m_vFaces[i].CalculateBoundingBox(withTolerance: false);
        builder.AddExtent(boundingBox);
      }

      return builder.ToExtent(withTolerance ? Tolerance : 0.0);
    }

    /// <inheritdoc/>
    public override IwCPolyFace CPolyFace => this;

    /// <inheritdoc/>
    public override int FacesCountOfComposite()
    {
      // This returns 0 after Dispose, because m_vFaces is null by then.
      return m_vFaces?.Count ?? 0;
    }

    /// <inheritdoc/>
    public override IwPolyFace GetFaceOfComposite(int index)
    {
      return m_vFaces[index];
    }

    /// <inheritdoc/>
    public override IwVector3d GetPoint(bool bForceRecompute)
    {
      if (m_vFaces.Count == 0)
        return new IwVector3d(0.0, 0.0, 0.0);
      return m_vFaces[0].GetPoint(bForceRecompute);
    }

    /// <summary>
    /// Return all the edges of this CPolyFace.
    /// </summary>
    /// <param name="rPolyEdges"></param>
    public override void GetEdges(List<IwPolyEdge> rPolyEdges)
    {
      rPolyEdges.Clear();

      int numEdges = 0;
      foreach (var face in m_vFaces)
        foreach (var loop in face.EnumerateLoops())
          numEdges += loop.EdgeList.Count;

      // Capacity is reserved up front from the edge total, so the adds that follow never
      // reallocate.
      if (rPolyEdges.Capacity < numEdges)
      {
        rPolyEdges.Capacity = numEdges;
      }

      foreach (var face in m_vFaces)
        foreach (var loop in face.EnumerateLoops())
          foreach (var edge in loop.EnumerateEdges())
            rPolyEdges.Add(edge);
    }

    /// <inheritdoc/>
    public override void Draw()
    {
      foreach (var face in m_vFaces)
        face.Draw();
    }
  }
}
