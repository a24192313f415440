/*
 * Builds three spatial trees that index the vertices, edges and faces of a solid model by their
 * bounding boxes, and keeps them for lookup. BuildTrees indexes the brep or poly brep given to the
 * constructor, while the BuildPolyTrees and BuildBrepTrees overloads index only the elements
 * passed in. Every build measures its elements into one extent, widens it, creates three trees
 * over that box and fills them. It stores the trees in the fields only at the end, so the fields
 * are either all null or all set. GetBBox reads the stored boxes back as one extent. IwVertexNode
 * separately holds a 3d point, a curve parameter or a UV point, tagged by a type code.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Teltazo.SolidsSharp.Brep
{
  /// <summary>
  /// Only one of m_cpBrep and m_cpPolyBrep is set, by whichever constructor was used, and
  /// BuildTrees chooses its branch by which one is non-null; the list-based build methods use
  /// neither.
  /// </summary>
  public class IwBrepCache
  {
    //-------------------------------------------------------------------------
    //|
    //|  Public interface
    //|
    //-------------------------------------------------------------------------

    public IwBrepCache(IwBrep brep)
    {
      // A null model is refused at once, since BuildTrees asserts that a source model is present.
      if (brep == null)
        throw new ArgumentNullException();

      m_cpBrep = brep;
    }

    public IwBrepCache(IwPolyBrep polyBrep)
    {
      if (polyBrep == null)
        throw new ArgumentNullException();

      m_cpPolyBrep = polyBrep;
    }

    /// <summary>
    /// Null until a build method finishes with a non-empty extent; EdgeTree and FaceTree follow the
    /// same rule and are set in the same step.
    /// </summary>
    public IwTree<IwAObject> VertexTree
    {
      get { return m_pVertexTree; }
    }

    public IwTree<IwAObject> EdgeTree
    {
      get { return m_pEdgeTree; }
    }

    public IwTree<IwAObject> FaceTree
    {
      get { return m_pFaceTree; }
    }

    /// <summary>
    /// Any of the three lists may be null and is then skipped both when sizing and when filling.
    /// For sizing, faces add their boxes, edges only their two end points and vertices their
    /// points. The trees are then filled from each element's own box, and a face without a box is
    /// left out of the face tree.
    /// </summary>
    public void BuildPolyTrees(List<IwPolyFace> optPolyFaces, List<IwPolyEdge> optPolyEdges, List<IwPolyVertex> optPolyVertices)
    {
      // These asserts expect unbuilt trees, so a cache is meant to be filled by a single build
      // call.
      IwAssert.IsTrue(m_pVertexTree == null);
      IwAssert.IsTrue(m_pEdgeTree == null);
      IwAssert.IsTrue(m_pFaceTree == null);

      IwExtent3dBuilder bboxBounilder = new IwExtent3dBuilder();
      if (optPolyFaces != null)
      {
        for(int iF = 0; iF < optPolyFaces.Count; iF++)
        {
          IwPolyFace polyFace = optPolyFaces[iF];
          IwExtent3d? opBox = polyFace.CalculateBoundingBox(true);
          bboxBounilder.AddExtent(opBox);
        }
      }
      if (optPolyEdges != null)
      {
        for (int iE = 0; iE < optPolyEdges.Count; iE++)
        {
          IwPolyEdge polyEdge = optPolyEdges[iE];
          bboxBounilder.AddPoint(polyEdge.StartPoint);
          bboxBounilder.AddPoint(polyEdge.EndPoint);
        }
      }
      if (optPolyVertices != null)
      {
        for (int iV = 0; iV < optPolyVertices.Count; iV++)
        {
          IwPolyVertex polyvert = optPolyVertices[iV];
          bboxBounilder.AddPoint(polyvert.Point);
        }
      }

      IwExtent3d? opExtentBuild = bboxBounilder.ToExtent();

      // With nothing to measure, for example all three lists null or empty, no trees are made and
      // the properties stay null; GetBBox then returns its unit box.
      if (!opExtentBuild.HasValue)
        return;

      IwExtent3d sMaxExtent = opExtentBuild.Value;
      // The trees span the measured extent widened by the relative factor 0.1, giving the root box
      // a margin around the measured elements.
      IwExtent3d sMinBBox = sMaxExtent.GetRelativeExpanded(0.1);

      #region Build Trees

      IwTree<IwAObject> pVertexTree = new IwTree<IwAObject>(sMinBBox);
      IwTree<IwAObject> pEdgeTree = new IwTree<IwAObject>(sMinBBox);
      IwTree<IwAObject> pFaceTree = new IwTree<IwAObject>(sMinBBox);
      if (optPolyEdges != null)
      {
        foreach (IwPolyEdge edge in optPolyEdges)
        {
          IwExtent3d edgeBBox = edge.CalculateBoundingBox(true);
          pEdgeTree.AddToSpatialTree(edgeBBox, edge);
        }
      }
      if (optPolyVertices != null)
      {
        foreach (IwPolyVertex vertex in optPolyVertices)
        {
          IwExtent3d vertexBBox = vertex.CalculateBoundingBox(true);
          pVertexTree.AddToSpatialTree(vertexBBox, vertex);
        }
      }
      if (optPolyFaces != null)
      {
        foreach (IwPolyFace face in optPolyFaces)
        {
          IwExtent3d? faceBBox = face.CalculateBoundingBox(true);
          if (faceBBox.HasValue)
            pFaceTree.AddToSpatialTree(faceBBox.Value, face);
        }
      }
      // The fields are assigned only after every insertion, so an exception while filling leaves
      // the cache unbuilt rather than half built.
      m_pVertexTree = pVertexTree;
      m_pEdgeTree = pEdgeTree;
      m_pFaceTree = pFaceTree;
      #endregion
    }

    /// <summary>
    /// Unlike the three-list overload, rPolyFaces must not be null, because its Count is read
    /// without a check. Edges are gathered from each face. Vertices enter the vertex tree only as
    /// the start and end of those edges, once per edge end.
    /// </summary>
    public void BuildPolyTrees(List<IwPolyFace> rPolyFaces)
    {
      IwAssert.IsTrue(m_pVertexTree == null);
      IwAssert.IsTrue(m_pEdgeTree == null);
      IwAssert.IsTrue(m_pFaceTree == null);

      IwExtent3dBuilder bboxBounilder = new IwExtent3dBuilder();
      List<IwPolyEdge> newPolyEdges = new List<IwPolyEdge>();
      for (int iF = 0; iF < rPolyFaces.Count; iF++)
      {
        IwPolyFace polyFace = rPolyFaces[iF];
        IwExtent3d? opBox = polyFace.CalculateBoundingBox(true);
        
        bboxBounilder.AddExtent(opBox);

        // A fresh list is filled by GetEdges for each face and appended, so the combined edge list
        // follows face order.
        List<IwPolyEdge> newFacePolyEdges = new List<IwPolyEdge>();
        polyFace.GetEdges(newFacePolyEdges);
        newPolyEdges.AddRange(newFacePolyEdges);
      }

      IwExtent3d? opExtentBuild = bboxBounilder.ToExtent();

      if (!opExtentBuild.HasValue)
        return;

      IwExtent3d sMaxExtent = opExtentBuild.Value;
      IwExtent3d sMinBBox = sMaxExtent.GetRelativeExpanded(0.1);

      #region Build Trees

      IwTree<IwAObject> pVertexTree = new IwTree<IwAObject>(sMinBBox);
      IwTree<IwAObject> pEdgeTree = new IwTree<IwAObject>(sMinBBox);
      IwTree<IwAObject> pFaceTree = new IwTree<IwAObject>(sMinBBox);
      foreach (IwPolyEdge edge in newPolyEdges)
      {
        IwExtent3d edgeBBox = edge.CalculateBoundingBox(true);
        pEdgeTree.AddToSpatialTree(edgeBBox, edge);

        IwPolyVertex startVertex = edge.StartVertex;
        // Vertex boxes here are built from the point and its tolerance rather than from
        // CalculateBoundingBox.
        IwExtent3d sStartBBox = new IwExtent3d(startVertex.Point, startVertex.Tolerance);
        pVertexTree.AddToSpatialTree(sStartBBox, startVertex);

        IwPolyVertex endVertex = edge.EndVertex;
        IwExtent3d sEndBBox = new IwExtent3d(endVertex.Point, endVertex.Tolerance);
        pVertexTree.AddToSpatialTree(sEndBBox, endVertex);
      }
      foreach (IwPolyFace face in rPolyFaces)
      {
        IwExtent3d? faceBBox = face.CalculateBoundingBox(true);
        if (faceBBox.HasValue)
          pFaceTree.AddToSpatialTree(faceBBox.Value, face);
      }
      m_pVertexTree = pVertexTree;
      m_pEdgeTree = pEdgeTree;
      m_pFaceTree = pFaceTree;
      #endregion
    }

    /// <summary>
    /// Sizing uses each edge's full box. The face tree is created but left empty so all three
    /// properties are non-null after the build, and each edge's end vertices go into the vertex
    /// tree with their own boxes.
    /// </summary>
    public void BuildPolyTrees(List<IwPolyEdge> rPolyEdges)
    {
      IwAssert.IsTrue(m_pVertexTree == null);
      IwAssert.IsTrue(m_pEdgeTree == null);
      IwAssert.IsTrue(m_pFaceTree == null);

      IwExtent3dBuilder bboxBounilder = new IwExtent3dBuilder();
      for (int iE = 0; iE < rPolyEdges.Count; iE++)
      {
        IwExtent3d sBBox = rPolyEdges[iE].CalculateBoundingBox(true);
        bboxBounilder.AddExtent(sBBox);
      }

      IwExtent3d? opExtentBuild = bboxBounilder.ToExtent();

      if (!opExtentBuild.HasValue)
        return;

      IwExtent3d sMaxExtent = opExtentBuild.Value;
      IwExtent3d sMinBBox = sMaxExtent.GetRelativeExpanded(0.1);

      #region Build Trees

      IwTree<IwAObject> pVertexTree = new IwTree<IwAObject>(sMinBBox);
      IwTree<IwAObject> pEdgeTree = new IwTree<IwAObject>(sMinBBox);
      IwTree<IwAObject> pFaceTree = new IwTree<IwAObject>(sMinBBox);
      for (int iE = 0; iE < rPolyEdges.Count; iE++)
      {
        IwPolyEdge polyEdge = rPolyEdges[iE];
        pEdgeTree.AddToSpatialTree(polyEdge.CalculateBoundingBox(true), polyEdge);

        IwPolyVertex startVertex = polyEdge.StartVertex;
        pVertexTree.AddToSpatialTree(startVertex.CalculateBoundingBox(true), startVertex);

        IwPolyVertex endVertex = polyEdge.EndVertex;
        pVertexTree.AddToSpatialTree(endVertex.CalculateBoundingBox(true), endVertex);
      }

      m_pVertexTree = pVertexTree;
      m_pEdgeTree = pEdgeTree;
      m_pFaceTree = pFaceTree;
      #endregion
    }

    /// <summary>
    /// Only the vertex tree receives entries, and the edge and face trees are made empty. Sizing
    /// uses bare points, while each entry's box is built from the point and its tolerance.
    /// </summary>
    public void BuildPolyTrees(List<IwPolyVertex> rPolyVerts)
    {
      IwAssert.IsTrue(m_pVertexTree == null);
      IwAssert.IsTrue(m_pEdgeTree == null);
      IwAssert.IsTrue(m_pFaceTree == null);

      IwExtent3dBuilder bboxBounilder = new IwExtent3dBuilder();
      for (int iV = 0; iV < rPolyVerts.Count; iV++)
      {
        IwPolyVertex polyVert = rPolyVerts[iV];
        bboxBounilder.AddPoint(polyVert.Point);
      }

      IwExtent3d? opExtentBuild = bboxBounilder.ToExtent();

      if (!opExtentBuild.HasValue)
        return;

      IwExtent3d sMaxExtent = opExtentBuild.Value;
      IwExtent3d sMinBBox = sMaxExtent.GetRelativeExpanded(0.1);

      #region Build Trees

      IwTree<IwAObject> pVertexTree = new IwTree<IwAObject>(sMinBBox);
      IwTree<IwAObject> pEdgeTree = new IwTree<IwAObject>(sMinBBox);
      IwTree<IwAObject> pFaceTree = new IwTree<IwAObject>(sMinBBox);
      for (int iV = 0; iV < rPolyVerts.Count; iV++)
      {
        IwPolyVertex polyVert = rPolyVerts[iV];
        IwExtent3d sPointBBox = new IwExtent3d(polyVert.Point, polyVert.Tolerance);
        pVertexTree.AddToSpatialTree(sPointBBox, polyVert);
      }

      m_pVertexTree = pVertexTree;
      m_pEdgeTree = pEdgeTree;
      m_pFaceTree = pFaceTree;
      #endregion
    }

    /// <summary>
    /// Follows the three-list poly overload for brep elements given as enumerables. Each non-null
    /// enumerable is walked twice, once for sizing and once for filling, so it has to yield the
    /// same elements both times. Edges use CalculateBoundingBox(false, true) in both passes and are
    /// left out of the edge tree when it yields no box.
    /// </summary>
    public void BuildBrepTrees(IEnumerable<IwFace> optPolyFaces, IEnumerable<IwEdge> optPolyEdges, IEnumerable<IwVertex> optPolyVertices)
    {
      IwAssert.IsTrue(m_pVertexTree == null);
      IwAssert.IsTrue(m_pEdgeTree == null);
      IwAssert.IsTrue(m_pFaceTree == null);

      IwExtent3dBuilder bboxBounilder = new IwExtent3dBuilder();
      if (optPolyFaces != null)
      {
        foreach (IwFace polyFace in optPolyFaces)
        {
          IwExtent3d? opBox = polyFace.CalculateBoundingBox(true);
          bboxBounilder.AddExtent(opBox);
        }
      }
      if (optPolyEdges != null)
      {
        foreach (IwEdge polyEdge in optPolyEdges)
        {
          IwExtent3d? opBox = polyEdge.CalculateBoundingBox(false, true);
          bboxBounilder.AddExtent(opBox);
        }
      }
      if (optPolyVertices != null)
      {
        foreach (IwVertex vertex in optPolyVertices)
          bboxBounilder.AddPoint(vertex.Point);
      }

      IwExtent3d? opExtentBuild = bboxBounilder.ToExtent();

      if (!opExtentBuild.HasValue)
        return;

      IwExtent3d sMaxExtent = opExtentBuild.Value;
      IwExtent3d sMinBBox = sMaxExtent.GetRelativeExpanded(0.1);

      #region Build Trees

      IwTree<IwAObject> pVertexTree = new IwTree<IwAObject>(sMinBBox);
      IwTree<IwAObject> pEdgeTree = new IwTree<IwAObject>(sMinBBox);
      IwTree<IwAObject> pFaceTree = new IwTree<IwAObject>(sMinBBox);
      if (optPolyEdges != null)
      {
        foreach (IwEdge edge in optPolyEdges)
        {
          IwExtent3d? opEdgeBBox = edge.CalculateBoundingBox(false, true);
          if (opEdgeBBox.HasValue)
            pEdgeTree.AddToSpatialTree(opEdgeBBox.Value, edge);
        }
      }
      if (optPolyVertices != null)
      {
        foreach (IwVertex vertex in optPolyVertices)
        {
          IwExtent3d vertexBBox = vertex.CalculateBoundingBox(true);
          pVertexTree.AddToSpatialTree(vertexBBox, vertex);
        }
      }
      if (optPolyFaces != null)
      {
        foreach (IwFace face in optPolyFaces)
        {
          IwExtent3d? faceBBox = face.CalculateBoundingBox(true);
          if (faceBBox.HasValue)
            pFaceTree.AddToSpatialTree(faceBBox.Value, face);
        }
      }
      m_pVertexTree = pVertexTree;
      m_pEdgeTree = pEdgeTree;
      m_pFaceTree = pFaceTree;
      #endregion
    }

    /// <summary>
    /// Indexes the model given to the constructor and asserts that trees are not yet built. An
    /// empty model with no box returns early and leaves the trees null. The brep and poly brep
    /// branches differ in margin, node capacity and which elements may be skipped.
    /// </summary>
    public void BuildTrees()
    {
      IwAssert.IsTrue(m_cpBrep != null || m_cpPolyBrep != null);
      IwAssert.IsTrue(m_pVertexTree == null);
      IwAssert.IsTrue(m_pEdgeTree == null);
      IwAssert.IsTrue(m_pFaceTree == null);

      IwExtent3d sMaxExtent;
      if (m_cpBrep != null)
      {
        IwExtent3d? opExtentBuild = m_cpBrep.CalculateBoundingBox();
        
        if (!opExtentBuild.HasValue)
          return;

        IwExtent3d sRawExtent = opExtentBuild.Value;
        // The brep box grows first by an absolute 100 times the brep tolerance, then by the
        // relative factor 0.5; for example, a tolerance of 0.001 adds 0.1 before the relative
        // step. A poly brep's box is used as returned.
        sMaxExtent = sRawExtent.GetAbsoluteExpanded(m_cpBrep.Tolerance * 100);
        sMaxExtent = sMaxExtent.GetRelativeExpanded(0.5);
      }
      else
      {
        IwExtent3d? opExtent = m_cpPolyBrep.CalculateBoundingBox(true);
        if (!opExtent.HasValue)
          return;
        sMaxExtent = opExtent.Value;
      }

      IwTree<IwAObject> pVertexTree = new IwTree<IwAObject>(sMaxExtent);
      // Node capacities of 20, 20 and 10 apply to a brep; the poly brep branch raises all three to
      // 200 before any insertion.
      pVertexTree.MaxElementsPerNode = 20;

      IwTree<IwAObject> pEdgeTree = new IwTree<IwAObject>(sMaxExtent);
      pEdgeTree.MaxElementsPerNode = 20;

      IwTree<IwAObject> pFaceTree = new IwTree<IwAObject>(sMaxExtent);
      pFaceTree.MaxElementsPerNode = 10;

      if (m_cpPolyBrep != null)
      {
        pVertexTree.MaxElementsPerNode = 200;
        pEdgeTree.MaxElementsPerNode = 200;
        pFaceTree.MaxElementsPerNode = 200;

        // Poly brep vertices, edges and faces are read directly from the model, and only faces
        // whose box is null are left unindexed.
        foreach (IwPolyVertex vertex in m_cpPolyBrep.EnumerateVertices())
        {
          IwExtent3d vVertBBox = vertex.CalculateBoundingBox(true);
          pVertexTree.AddToSpatialTree(vVertBBox, vertex);
        }

        foreach (IwPolyEdge edge in m_cpPolyBrep.GetUniqueEdges())
        {
          // Each insertion takes the lock on the tree object it changes, serializing access to
          // that tree.
          lock (pEdgeTree)
          {
            IwExtent3d vEdgeBBox = edge.CalculateBoundingBox(true);
            pEdgeTree.AddToSpatialTree(vEdgeBBox, edge);
          }
        }

        foreach (IwPolyFace face in m_cpPolyBrep.EnumerateFaces())
        {
          IwExtent3d? faceBBox = face.CalculateBoundingBox(true);
          if (faceBBox.HasValue)
          {
            lock (pFaceTree)
            {
              pFaceTree.AddToSpatialTree(faceBBox.Value, face);
            }
          }
        }

        m_pVertexTree = pVertexTree;
        m_pEdgeTree = pEdgeTree;
        m_pFaceTree = pFaceTree;
      }
      else
      {
        // Brep edges use the same two-argument box call as BuildBrepTrees; edges or faces that
        // yield no box are left out of their trees.
        foreach (IwVertex vertex in m_cpBrep.EnumerateVertices())
        {
          IwExtent3d vVertBBox = vertex.CalculateBoundingBox(true);
          pVertexTree.AddToSpatialTree(vVertBBox, vertex);
        }
        foreach (IwEdge edge in m_cpBrep.EnumerateEdges())
        {
          IwExtent3d? vEdgeBBox = edge.CalculateBoundingBox(false, true);
          if (vEdgeBBox.HasValue)
            pEdgeTree.AddToSpatialTree(vEdgeBBox.Value, edge);
        }
        foreach (IwFace face in m_cpBrep.EnumerateFaces())
        {
          IwExtent3d? faceBBox = face.CalculateBoundingBox(true);
          if (faceBBox.HasValue)
            pFaceTree.AddToSpatialTree(faceBBox.Value, face);
        }

        m_pVertexTree = pVertexTree;
        m_pEdgeTree = pEdgeTree;
        m_pFaceTree = pFaceTree;
      }
    }

    /// <summary>
    /// Returns the union of every stored box in all three trees. When the vertex tree is null or
    /// empty, it returns the fixed box from (0,0,0) to (1,1,1) even if other trees hold entries.
    /// For example, after BuildPolyTrees(faces, null, null) only the face tree is filled, so the
    /// result is the unit box.
    /// </summary>
    public void GetBBox(out IwExtent3d crBBox)
    {
      // An empty brep builds no trees (it has no extent) and counts as an empty vertex tree.
      List<IwBoxedNode<IwAObject>> pVertexBBoxes = m_pVertexTree?.EnumerateBoxedObjects().ToList() ?? new List<IwBoxedNode<IwAObject>>();

      if (pVertexBBoxes.Count == 0)
      {
        IwVector3d start = new IwVector3d(0, 0, 0);
        IwVector3d end = new IwVector3d(1, 1, 1);
        crBBox = new IwExtent3d(start, end, false, 0);
        return;
      }

      IwExtent3dBuilder ext = new IwExtent3dBuilder();
      // The first vertex box seeds the builder. Because the three trees are stored together, a
      // non-empty vertex tree means the edge and face trees read below are set as well.
      ext.AddExtent(pVertexBBoxes[0].m_sBBox);

      foreach (IwBoxedNode<IwAObject> box in pVertexBBoxes.Skip(1))
      {
        ext.AddExtent(box.m_sBBox);
      }

      foreach (IwBoxedNode<IwAObject> box in m_pEdgeTree.EnumerateBoxedObjects())
      {
        ext.AddExtent(box.m_sBBox);
      }

      foreach (IwBoxedNode<IwAObject> box in m_pFaceTree.EnumerateBoxedObjects())
      {
        ext.AddExtent(box.m_sBBox);
      }

      crBBox = ext.ToExtent().Value;
    }

    public void Draw()
    {
    }

    //-------------------------------------------------------------------------
    //|
    //|  :::::::::::::::::::: PRIVATE/PROTECTED SECTION  :::::::::::::::::::::
    //|
    //-------------------------------------------------------------------------

    IwBrep m_cpBrep;
    IwPolyBrep m_cpPolyBrep;

    /// <summary>
    /// Assigned together at the end of a successful build; before that, or after a build with an
    /// empty extent, all three are null.
    /// </summary>
    IwTree<IwAObject> m_pVertexTree;
    IwTree<IwAObject> m_pEdgeTree;
    IwTree<IwAObject> m_pFaceTree;
  };

  /// <summary>
  /// The type code tells which field holds the value: a parameter-built node keeps the origin as
  /// its point, and the point-built nodes keep a parameter of 0.
  /// </summary>
  public class IwVertexNode
  {
    public int m_lType; // 0 = 3d Point, 1 = 1d parameter, 2 = 2d parameter
    public double m_dParameter; // parameter value, if applicable

    public IwVector3d m_vPoint; // 3d point, if applicable

    public IwVertexNode(double dParameter)
    {
      m_lType = 1;
      m_dParameter = dParameter;
      m_vPoint = new IwVector3d(0, 0, 0);
    }

    public IwVertexNode(IwVector3d cr3DPoint)
    {
      m_lType = 0;
      m_dParameter = 0.0;
      m_vPoint = new IwVector3d(cr3DPoint);
    }

    public IwVertexNode(IwVector2d crUVPoint)
    {
      m_lType = 2;
      m_dParameter = 0.0;

      // A UV point is stored in the x and y of m_vPoint with z set to 0, so m_lType must be 2 for
      // the point to be read as UV.
      m_vPoint = new IwVector3d(crUVPoint.x, crUVPoint.y, 0);
    }
  };
}
