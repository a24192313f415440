using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Performance
{

////////////////////////// IwShape

/**	\ingroup iwperformance
	\brief Implements an IwShape object.
    It is a temp. object created to run faster intersections.
*/
public partial class IwShape
{
	/*!   The vertex tree. */
	IwTree<IwAObject>				m_pVertexTree;
	/*!   The edge tree. */
	IwTree<IwAObject>				m_pEdgeTree;
	/*!   The face tree. */
	IwTree<IwAObject>				m_pFaceTree;
	/*!   List of faces. */
	System.Collections.Generic.HashSet<Brep.IwFace> m_vFaces = new System.Collections.Generic.HashSet<Brep.IwFace>();
	/*!   List of edges. */
	System.Collections.Generic.HashSet<Brep.IwEdge> m_vEdges = new System.Collections.Generic.HashSet<Brep.IwEdge>();
	/*!   List of vertices. */
	System.Collections.Generic.List<Brep.IwVertex> m_vVertices = new System.Collections.Generic.List<Brep.IwVertex>();

	/** Returns the extent of the shape ( read-only ). */
	public IwExtent3d Extents { get; }

	/** Takes a list of breps/faces/edges/vertices, generates the big bounding box and constructs the trees.
		\param crBreps Breps list.
		\param crFaces Faces list.
		\param crEdges Edges list.
		\param crVertices Vertices list. */
	public IwShape( List<Brep.IwBrep>	crBreps, List<Brep.IwFace> crFaces, List<Brep.IwEdge> crEdges, List<Brep.IwVertex> crVertices )
	{
        // The overall extent is gathered from every input first so that all three trees can be
        // created over one box that already contains everything added afterwards.
        var extentBuilder = new IwExtent3dBuilder();
        if (crBreps != null)
        {
            for (int i = 0; i < crBreps.Count; i++)
            {
                Brep.IwBrep rBrep   = crBreps[i];
                // Breps contribute only to the extent here; their faces, edges and vertices are
                // collected later while the trees are filled.
                var crExtent = rBrep.CalculateBoundingBox(false);
                extentBuilder.AddExtent(in crExtent);
            }
        }
        if (crFaces != null)
        {
            for (int i = 0; i < crFaces.Count; i++)
            {
                Brep.IwFace rFace   = crFaces[i];
                m_vFaces.Add( rFace );
                var crExtent = rFace.CalculateBoundingBox( true );
                extentBuilder.AddExtent(in crExtent);
            }
        }
        if (crEdges != null)
        {
            for (int i = 0; i < crEdges.Count; i++)
            {
                Brep.IwEdge rEdge   = crEdges[i];
                m_vEdges.Add( rEdge );
                var crExtent = rEdge.CalculateBoundingBox( false, true );
                extentBuilder.AddExtent(in crExtent);
            }
        }
        if (crVertices != null)
        {
            for (int i = 0; i < crVertices.Count; i++)
            {
                Brep.IwVertex rVertex = crVertices[i];
                // Vertices are kept in a list, so AddUnique is what stops a vertex given twice
                // from being stored twice.
                ArrayListUtils.AddUnique<Brep.IwVertex>( m_vVertices, rVertex );
                extentBuilder.AddPoint(rVertex.Point);
            }
        }

        var totalExtent = extentBuilder.ToExtent();
        // With no breps, faces, edges or vertices there is no extent; the trees then stay null and
        // Extents keeps its default value.
        if (!totalExtent.HasValue)
            return;
        Extents = totalExtent.Value;

        // Build the trees

        m_pVertexTree = new IwTree<IwAObject>( Extents );
        IwAssert.IsTrue( m_pVertexTree != null );

		m_pEdgeTree = new IwTree<IwAObject>( Extents );
        IwAssert.IsTrue( m_pEdgeTree != null );

		m_pFaceTree = new IwTree<IwAObject>( Extents );
        IwAssert.IsTrue( m_pFaceTree != null );

        // Get a marker
		using( var marker = IwTopology.GetMarker() )
        {
            // Build the trees
            if (crBreps != null)
            {
                for (int i = 0; i < crBreps.Count; i++)
                {
                    Brep.IwBrep pBrep = crBreps[i];

                    var vertices = pBrep.EnumerateVertices();
                    // First run the vertices
                    foreach (Brep.IwVertex pVertex in vertices)
                    {
                        // One marker covers every pass below, so an entity reached through a brep,
                        // a face, an edge and the plain lists is still put into its tree only
                        // once.
                        if (marker.TryMark(pVertex))
                        {
                            // Store the vertex in the shape as well
                            ArrayListUtils.AddUnique<Brep.IwVertex>(m_vVertices, pVertex);

                            IwExtent3d oExtent = new IwExtent3d(pVertex.Point);
                            // pVertex is an IwAObject so there are no ambiguities about what overload the method to call so it works even if this code is ported to C++
                            m_pVertexTree.AddToSpatialTree(in oExtent, pVertex);
                        }
                    }
                    var edges = pBrep.EnumerateEdges();
                    // 2nd the edges
                    foreach (Brep.IwEdge pEdge in edges)
                    {
                        if (marker.TryMark(pEdge))
                        {
                            m_vEdges.Add(pEdge);

                            // An edge with no bounding box is still recorded in m_vEdges but is
                            // left out of the edge tree.
                            var oExtent = pEdge.CalculateBoundingBox(false, true);
                            if (oExtent.HasValue)
                                m_pEdgeTree.AddToSpatialTree(oExtent.Value, pEdge);
                        }
                    }
                    var faces = pBrep.EnumerateFaces();
                    // 3rd the faces
                    foreach (Brep.IwFace pFace in faces)
                    {
                        if (marker.TryMark(pFace))
                        {
                            // Trim curves are created before the face box is taken, and the box is
                            // computed with the same flag as in the extent pass.
                            pFace.CreateTrimCurves(true, null, null, out _, out _, out _, out _, out _, out _);
                            m_vFaces.Add(pFace);

                            var extentof = pFace.CalculateBoundingBox(true);
                            if (extentof.HasValue)
                                m_pFaceTree.AddToSpatialTree(extentof.Value, pFace);
                        }
                    }
                }
            }

            if (crFaces != null)
            {
                for (int i = 0; i < crFaces.Count; i++)
                {
                    Brep.IwFace pFace = crFaces[i];

                    // A face already marked through a brep is skipped here, together with its
                    // edges and vertices.
                    if (marker.TryMark(pFace))
                    {
                        pFace.CreateTrimCurves(true, null, null, out _, out _, out _, out _, out _, out _);

                        var faces = pFace.CalculateBoundingBox(true);
                        // The boundary edges and vertices are only added when the face itself has
                        // a box, so a face without one contributes none of them.
                        if (faces.HasValue)
                        {
                            m_pFaceTree.AddToSpatialTree(faces.Value, (pFace));

                            // and also add its boundary edges and vertices
                            var edges = pFace.EnumerateEdges();
                            foreach (var edge in edges)
                            {
                                if (marker.TryMark(edge))
                                {
                                    m_vEdges.Add(edge);

                                    var extent = edge.CalculateBoundingBox(false, true);
                                    if(extent.HasValue)
                                        m_pEdgeTree.AddToSpatialTree(extent.Value, edge);
                                }
                            }

                            var vertices = pFace.EnumerateVertices();
                            foreach (var vertex in vertices)
                            {
                                if (marker.TryMark(vertex))
                                {
                                    // Store the vertex in the shape as well
                                    ArrayListUtils.AddUnique<Brep.IwVertex>(m_vVertices, vertex);

                                    IwExtent3d oExtent = new IwExtent3d(vertex.Point);
                                    m_pVertexTree.AddToSpatialTree(in oExtent, vertex);
                                }
                            }
                        }
                    }
                }
            }

            if (crEdges != null)
            {
                for (int i = 0; i < crEdges.Count; i++)
                {
                    Brep.IwEdge pEdge = crEdges[i];

                    if (marker.TryMark(pEdge))
                    {
                        // As with faces, the vertices of an edge are only reached when the edge
                        // has a box; the edge itself was already stored in m_vEdges by the first
                        // pass.
                        var extent = pEdge.CalculateBoundingBox(false, true);
                        if (extent.HasValue)
                        {
                            m_pEdgeTree.AddToSpatialTree(extent.Value, pEdge);

                            // and also add its vertices
                            var vertices = pEdge.EnumerateVertices();
                            foreach (var vertex in vertices)
                            {
                                if (marker.TryMark(vertex))
                                {
                                    // Store the vertex in the shape as well
                                    ArrayListUtils.AddUnique<Brep.IwVertex>(m_vVertices, vertex);

                                    IwExtent3d oExtent = new IwExtent3d(vertex.Point);
                                    m_pVertexTree.AddToSpatialTree(in oExtent, vertex);
                                }
                            }
                        }
                    }
                }
            }

            if (crVertices != null)
            {
                for (int i = 0; i < crVertices.Count; i++)
                {
                    Brep.IwVertex pVertex = crVertices[i];

                    // Vertices from the plain list were already stored in m_vVertices during the
                    // extent pass, so only the tree insertion is left.
                    if (marker.TryMark(pVertex))
                    {
                        IwExtent3d oExtent = new IwExtent3d(pVertex.Point);
                        m_pVertexTree.AddToSpatialTree(in oExtent, pVertex);
                    }
                }
            }
        }
	}

	/** Accessor.
		\return The vertex tree. */
	public IwTree<IwAObject> VertexTree
		{ get { return m_pVertexTree; } }

	/** Accessor.
		\return The edge tree. */
	public IwTree<IwAObject> EdgeTree
		{ get { return m_pEdgeTree; } }

	/** Accessor.
		\return The face tree. */
	public IwTree<IwAObject> FaceTree
		{ get { return m_pFaceTree; } }

    /** Adds a vertex to the trees.
		\param newVertex The input vertex. */
    public void AddVertex(Brep.IwVertex newVertex) 
    {
        m_vVertices.Add(newVertex);

        // Update the vertex tree
        IwExtent3d oExtent = new IwExtent3d(newVertex.Point);
        m_pVertexTree.AddToSpatialTree(in oExtent, newVertex);
    }
	
    /** Add an edge to the trees.
	    \param newEdge The input edge. */
    public void AddEdge(Brep.IwEdge newEdge) 
    {
        // The new box is the current edge tree box grown by the new edge, so every edge and vertex
        // already present still fits.
        IwExtent3d oTemp = m_pEdgeTree.TopNode.m_sBBox;
        var edgeExtent = newEdge.CalculateBoundingBox(false, true);

        // An edge without a bounding box is neither stored nor indexed, and the trees are left as
        // they were.
        if (!edgeExtent.HasValue)
            return;

        oTemp = oTemp.Union(edgeExtent.Value);

        // Reinitialize
        var oUsedVertices = new System.Collections.Generic.HashSet<Brep.IwVertex>();
        var oVertices = new System.Collections.Generic.List<Brep.IwVertex>();

        m_vEdges.Add(newEdge);

        // Both trees are rebuilt from scratch over the enlarged box; faces are not touched, so the
        // face tree keeps its older box.
        m_pEdgeTree = new IwTree<IwAObject>(oTemp);
        m_pVertexTree = new IwTree<IwAObject>(oTemp);

        // Vertices already in the shape, standalone ones included, go back into the vertex tree first.
        foreach (Brep.IwVertex vertex in m_vVertices)
        {
            if (oUsedVertices.Add(vertex))
            {
                IwExtent3d oExtent = new IwExtent3d(vertex.Point);
                m_pVertexTree.AddToSpatialTree(in oExtent, vertex);
            }
        }

        foreach (Brep.IwEdge edge in m_vEdges)
        {
            var extent = edge.CalculateBoundingBox( false, true );
            if (extent.HasValue)
            {
                m_pEdgeTree.AddToSpatialTree(extent.Value, edge);
                // oVertices is not cleared between edges, so each pass walks the vertices of every
                // earlier edge again; oUsedVertices keeps each vertex inserted only once.
                edge.GetVertices(oVertices);
                for (int i = 0; i < oVertices.Count; i++)
                {
                    Brep.IwVertex vertex = oVertices[i];
                    if (!oUsedVertices.Contains(vertex))
                    {
                        oUsedVertices.Add(vertex);
                        // Only vertices not already stored in m_vVertices reach this point.
                        m_vVertices.Add(vertex);

                        IwExtent3d oExtent = new IwExtent3d(vertex.Point);
                        m_pVertexTree.AddToSpatialTree(in oExtent, vertex);
                    }
                }
            }
        }
    }

	/** Fills up a given array of IwEdges with the edges contained by this Shape's
	    edge tree.
    \param rEdges The edges.
    \return void*/
    public void GetEdges(System.Collections.Generic.List<Brep.IwEdge> rEdges)
    {
        rEdges.Clear();
        rEdges.AddRange(m_vEdges);
    }

    /** Enumerates the edges contained by this Shape.
    \return The edges.*/
    public System.Collections.Generic.IEnumerable<Brep.IwEdge> EnumerateEdges()
    {
        return m_vEdges;
    }

	/** Fills up a given array of IwFaces with the faces contained by this Shape's
	    face tree.
        \param rFaces The faces.
        \return void*/
	public void GetFaces( System.Collections.Generic.List<Brep.IwFace> rFaces )
	{
        rFaces.Clear();
        rFaces.AddRange(m_vFaces);
	}

	/**	 Fills up a given array of IwVertices with the vertices contained by this Shape's
	    vertex tree.
        \param rVertices The vertices.
        \return void* */
	public void GetVertices( System.Collections.Generic.List<Brep.IwVertex> rVertices )
    {
        rVertices.Clear();
        rVertices.AddRange(m_vVertices);
	}

    /** Enumerates the faces contained by this Shape.
        \return The faces.*/
    public System.Collections.Generic.IEnumerable<Brep.IwFace> EnumerateFaces()
    {
        return m_vFaces;
    }

	/** Get a "random" point on the shape.
        \return Output point. */
    public IwVector3d GetPointOnShape()
	{
		// Throws when the shape holds no vertices.
		return m_vVertices[0].Point;
	}

	/**	Returns all Edges in the shape which belong to the edge owning the given curve.
        \param  curve             (I) curve to evaluate
        \return All coincident edges. */
    public System.Collections.Generic.IEnumerable<Brep.IwEdge> EnumerateEdgesOfCurve(Curve.IwCurve curve)
	{
        Brep.IwEdge pEdge = curve.OwningEdge;
		// Check if in the shape
		Brep.IwCEdge	pCEdge = pEdge as Brep.IwCEdge;
		// An edge that is not an IwCEdge is returned as it is, without checking whether it belongs
		// to this shape.
		if( pCEdge == null)
        {
            yield return pEdge;
            yield break;
        }

		var pEdges = pCEdge.EnumerateEdges();

        // For an IwCEdge only the sub-edges that were added to this shape are returned.
        foreach (Brep.IwEdge edge in pEdges)
        {
			// check if in shape
			if( m_vEdges.Contains( edge ) )
			{
                yield return edge;
            }
		}
	}

	/**	Returns all Faces in the shape which belong to the face owning the given surface.
        \param  surface             (I) surface to evaluate
        \return All coincident faces. */
    public System.Collections.Generic.IEnumerable<Brep.IwFace> EnumerateFacesOfSurface(Surface.IwSurface surface)
	{
        Brep.IwFace pFace = surface.OwningFace;
		// Check if in the shape
		Brep.IwCFace	pCFace = pFace as Brep.IwCFace;
		// A face that is not an IwCFace is returned as it is, without checking whether it belongs
		// to this shape.
		if( pCFace == null)
        {
            yield return pFace;
            yield break;
        }
  
        var faces = pCFace.EnumerateFaces();

        // For an IwCFace only the sub-faces that were added to this shape are returned.
        foreach (Brep.IwFace face in faces)
        {
            // check if that face is contained in the shape
            if (m_vFaces.Contains(face))
            {
                yield return face;                   
			}
        }
	}
}

}
