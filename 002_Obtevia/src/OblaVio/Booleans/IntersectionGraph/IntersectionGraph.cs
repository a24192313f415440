using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using static Teltazo.SolidsSharp.Core.Gfx;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;

namespace OblaVio.Booleans.IntersectionGraph;

public partial class IntersectionGraph
{
    /// <summary>
    /// Combined brep of all sheets. 
    /// </summary>
    private readonly IwBrep _frame;
    
    /// <summary>
    /// Maps surfaces to edges that have these surfaces in their surface ids.
    /// </summary>
    private Dictionary<IwSurface, HashSet<IwEdge>> _surfaceToEdges;
    
    /// <summary>
    /// Maps edges to the set of surfaces. Super set of surface of surface to edge.
    /// </summary>
    private Dictionary<IwEdge, HashSet<IwSurface>> _edgeToSurfaces;
    
    /// <summary>
    /// Maps surfaces to the set of coincident surfaces.
    /// </summary>
    private Dictionary<IwSurface, HashSet<IwSurface>> _coincidentGroups;
    
    /// <summary>
    /// Maps the pair of surfaces to its orientation (relative to each other).
    /// This is working only if the set of surfaces is small and the coincident groups are hence also expected to be small.
    /// </summary>
    private Dictionary<(IwSurface, IwSurface), IwOrientationType> _coincidentOrientations;

    /// <summary>
    /// Mapping from surface to its face.
    /// Includes the converted faces to be able to proceed the surface to face relation.
    /// </summary>
    private Dictionary<IwSurface, Face> _surfaceToFace;

    private Dictionary<Face, IwSurface> _faceToSurface;

    private IwExtent3d? _frameBox;

    /// <summary>
    /// Prepares the mappings from surface to edges using their surface attributes.
    /// Hence, the edges need to be prepared (via analysis) before.
    /// </summary>
    /// <remarks>Precondition: Frame, optSurfaceToFace</remarks>
    private void PrepareMappings(Dictionary<(IwSurface, IwSurface), IwOrientationType>? optCoincidentMapping)
    {
        // Prepare the mapping from surfaces to edges
        // By default, the underlying surface to edge attributes are not deleted if an edge is lost (not referenced by any surface anymore)
        // For the graph approach this has to be done manually: After every splitting of surfaces the lost edges need to be removed from both mappings 
        PrepareMappingsFromAttributes();

        // These are rebuilt on each preparation, so no relations from a previous frame survive.
        _coincidentGroups = new Dictionary<IwSurface, HashSet<IwSurface>>();
        _coincidentOrientations = new Dictionary<(IwSurface, IwSurface), IwOrientationType>();
        
        // Add provided coincident mapping
        if (optCoincidentMapping is not null)
        {
            // Add coincident relations 
            foreach (var ((surface, otherSurface), orientation) in optCoincidentMapping)
            {
                IntersectionGraphCreator.AddCoincidentSurfacesToDictionary(_coincidentGroups, _coincidentOrientations, surface, otherSurface, orientation);
            }
        }

        // Share some edges between coincident surfaces:
        // If an edge of surface A lies on a coincident surface's geometry B, this edge is shared with the coincident surface. 
        ShareEdgesBetweenCoincidentSurfaces();
    }
    
    /// <summary>
    /// Prepares the mapping from surfaces to edges using their surface ids.
    /// Hence, the mapping is completely run with the help of the attributes.  
    /// </summary>
    /// <remarks>Precondition: Frame</remarks>
    private void PrepareMappingsFromAttributes()
    {
        _surfaceToEdges = new Dictionary<IwSurface, HashSet<IwEdge>>();
        _edgeToSurfaces = new Dictionary<IwEdge, HashSet<IwSurface>>();

        // The surface sets come only from the edge attributes, so these must already be written by
        // the analysis.
        foreach (var edge in _frame.EnumerateEdges())
        {
            var surfaces = new HashSet<IwSurface>();
            
            // Check if a surface reference the edge in its surface ids
            foreach (var surface in SurfacesOfEdge(edge))
            {
                if (_surfaceToEdges.TryGetValue(surface, out var edges))
                {
                    edges.Add(edge);
                }
                else
                {
                    edges = [edge];
                    _surfaceToEdges.Add(surface, edges);
                }
                surfaces.Add(surface);
            }
            
            // Every frame edge gets an entry, even with an empty set. Later code can index
            // _edgeToSurfaces[edge] for any edge of the frame.
            _edgeToSurfaces.Add(edge, surfaces);
        }
    }
    
    /// <summary>
    /// Shares edges between surfaces with coincident surface geometry (without fully overlapping).
    /// If the midpoint of an edge of surface B lies on the geometry of its coincident surface A,
    /// this edge is added to the surface to edges mapping of surface A.      
    /// </summary>
    private void ShareEdgesBetweenCoincidentSurfaces()
    {
        foreach (var (surface, coincidentSurfaces) in _coincidentGroups)
        {
            // If surface is also present in the current frame
            if (_surfaceToEdges.TryGetValue(surface, out var edges))
            {
                // Get loops of surface (performance purpose)
                Face? ownFace = surface.OwningFace != null ? (Face?)new Face(surface.OwningFace) : null; 
                // Loops are computed once per surface and reused for every edge test below.
                var surfaceLoops = surface.OwningFace != null ? IGTopologyAnalysis.GetLoops(ownFace!.Value) : IGTopologyAnalysis.GetLoops(surface);
                
                // For every coincident surface get its edges in the current frame
                foreach (var coincidentSurface in coincidentSurfaces.Where(s => s != surface))
                {
                    // If surface is also present in the current frame
                    if (_surfaceToEdges.TryGetValue(coincidentSurface, out var coincidentEdges))
                    {
                        // For all edges of the coincident edge, check if they also lie on our surface geometrically
                        foreach (var edge in coincidentEdges.Where(e => !IGUtils.IsOnSurface(e, surface)))
                        {
                            // Use the coincident surface (is a valid (topological) surface of the object and brep) 
                            var distanceTolerance = surface.OwningFace is not null
                                ? Math.Max(ownFace!.Value.GetTolerance(), edge.Tolerance)
                                : edge.Tolerance;

                            // Is interior point
                            if (IGTopologyAnalysis.IsPointOnFace(edge.MidPoint, surface, surfaceLoops, distanceTolerance, true))
                            {
                                // Add the edge to both mappings. Note that in edge to surface it will not necessarily result in a surface attribute.
                                edges.Add(edge);
                                var edgeAttribute = IGEdgeAttribute.Get(edge);
                                // The seam flag is read from the attribute before this surface is
                                // added to it, so it reflects the edge's existing state for this
                                // surface.
                                edgeAttribute.AddSurface(surface, isSeam: edgeAttribute.IsSeamFor(surface));
                                _edgeToSurfaces[edge].Add(surface);
                        
                                // Adjust the tolerance, if the distance tolerance is greater
                                if (edge.Tolerance < distanceTolerance)
                                {
                                    // The edge was accepted within distanceTolerance, so its own
                                    // tolerance is raised to match. Otherwise later on-surface
                                    // checks with the edge tolerance could reject the edge that
                                    // was just shared.
                                    edge.Tolerance = distanceTolerance;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Constructs an intersection graph.
    /// </summary>
    /// <remarks>
    /// Mapping by query the face to brep-face with edges per surface traversal.
    /// This is more performing but will only work after the topological surface splitting has been done.
    /// </remarks>
    public IntersectionGraph(IwBrep frame, Dictionary<(IwSurface, IwSurface), IwOrientationType>? optCoincidentMapping, Dictionary<IwSurface, Face>? optSurfaceToFace)
    {
        _frame = frame;
        // The caller's dictionary is copied, so later updates here do not change it.
        _surfaceToFace = optSurfaceToFace is not null ? new Dictionary<IwSurface, Face>(optSurfaceToFace) : [];
        // ToDictionary throws if two surfaces map to the same face. The inverse mapping needs each
        // face to be unique.
        _faceToSurface = _surfaceToFace.ToDictionary((kv) => kv.Value, (kv) => kv.Key);
        PrepareMappings(optCoincidentMapping);
    }

    public IwBrep Frame => _frame;

    public Dictionary<IwSurface, Face> SurfaceToFace => _surfaceToFace;
    
    public Dictionary<Face, IwSurface> FaceToSurface => _faceToSurface;

    public double Tolerance => _frame.Tolerance;
    
    public bool IsEmpty()
    {
        return BrepAnalysis.BrepAnalysis.IsEmpty(_frame);
    }
    
    public IEnumerable<IwSurface> SurfacesOfEdge(IwEdge edge)
    {
        var edgeAttribute = IGEdgeAttribute.Get(edge);
        foreach (var surface in edgeAttribute.EnumerateSurfaces())
        {
            yield return surface;
        }
    }

    public IEnumerable<IwEdge> EdgesOnSurface(IwSurface surface)
    {
        // An unknown surface yields an empty sequence instead of throwing.
        return _surfaceToEdges is not null && _surfaceToEdges.TryGetValue(surface, out var edges) ? edges : [];
    }
    public bool HasIntersectionWithSurface(IwSurface surface)
    {
        // This is true as soon as the surface has an entry, even if its edge set is empty.
        // HasIntersectionsWithSurface requires at least one edge.
        return _surfaceToEdges is not null && _surfaceToEdges.ContainsKey(surface);
    }
    
    public IEnumerable<IwSurface> Surfaces()
    {
        return _surfaceToEdges?.Keys ?? Enumerable.Empty<IwSurface>();
    }
    
    public IEnumerable<IwSurface> SurfacesWithCoincidences()
    {
        return _coincidentGroups?.Keys ?? Enumerable.Empty<IwSurface>();
    }
    
    public bool AreSurfacesCoincident(IwSurface surface, IwSurface otherSurface)
    {
        if (!_coincidentGroups.TryGetValue(surface, out var coincidentSurfaces))
        {
            return false;
        }

        return coincidentSurfaces.Contains(otherSurface);
    }
    
    public bool AreSurfacesCoincident(IwSurface surface, IwSurface otherSurface, out IwOrientationType orientation)         
    {
        orientation = IwOrientationType.UnknownOrientation;
        if (!AreSurfacesCoincident(surface, otherSurface))
        {
            return false;
        }
        
        // Lookup the orientation
        if (!_coincidentOrientations.TryGetValue((surface, otherSurface), out orientation))
        {
            _coincidentOrientations.TryGetValue((otherSurface, surface), out orientation);
        }

        return true;
    }
    
    public IEnumerable<HashSet<IwSurface>> EnumerateCoincidentGroups()
    {
        // Distinct compares the sets by reference. Members that hold the same set object give one
        // group.
        return _coincidentGroups?.Values.Distinct() ?? [];
    }
    
    public IEnumerable<(IwSurface, IwSurface, IwOrientationType)> EnumerateCoincidentPairsOfSurfaces()
    {
        foreach (var ((surface, otherSurface), orientation) in _coincidentOrientations)
        {   
            yield return (surface, otherSurface, orientation);
        }
    }
    
    /// <summary>
    /// Returns the face of a surface. If no face is found, an empty face is returned.
    /// </summary>
    public Face GetFaceOfSurface(IwSurface surface)
    {
        // It is a topological surface
        if (surface.OwningFace is not null)
        {
            return new Face(surface.OwningFace);
        }
        
        // It is a query surface
        if (_surfaceToFace.TryGetValue(surface, out var face))
        {
            return face;
        }
        
        // No exception is thrown for an unknown surface.
        return Face.Empty();
    }
    
    public IEnumerable<IwVertex> Vertices()
    {
        return _frame?.EnumerateVertices() ?? Enumerable.Empty<IwVertex>();
    }

    public IEnumerable<IwVertex> VerticesOnSurface(IwSurface surface)
    {
        if (!_surfaceToEdges.TryGetValue(surface, out var edges))
        {
            return [];
        }
        
        // A set is used because adjacent edges share vertices; each vertex is returned once.
        var darts = new HashSet<IwVertex>();
        foreach (var edge in edges)
        {
            darts.Add(edge.StartVertex);
            darts.Add(edge.EndVertex);
        }

        return darts;
    }
    
    public IEnumerable<IwEdge> Edges()
    {
        return _frame?.EnumerateEdges() ?? Enumerable.Empty<IwEdge>();
    }

    /// <summary>
    /// Enumerates all surfaces of that vertex.
    /// </summary>
    public IEnumerable<IwSurface> SurfacesOfVertex(IwVertex vertex)
    {
        // A surface is repeated once for each edge of the vertex that lies on it; the result is
        // not deduplicated.
        return vertex.EnumerateEdges().SelectMany(e => SurfacesOfEdge(e));
    }

    public bool HasIntersectionsWithSurface(IwSurface surface)
    {
        return _surfaceToEdges.TryGetValue(surface, out var edges) && edges.Count > 0;
    }

    public void RemoveEdge(IwEdge edge)
    {
        // The frame edge is deleted first. If the edge has no mapping entry, only the frame
        // changes.
        _frame.DeleteWireEdgeSimple(edge);
        if (_edgeToSurfaces.TryGetValue(edge, out var surfaces))
        {
            _edgeToSurfaces.Remove(edge); // we complete remove the edge, because it's a leaf edge
            foreach (var surface in surfaces)
            {
                _surfaceToEdges[surface].Remove(edge);
            }
        }
    }

    /// <summary>
    /// Determines whether an edge is a topological edge or not (=artificial).
    /// Assumption: Edges without a surface attribute for a surface or more than 1 surface attribute are topological.
    /// Edges with one attribute can be either artificial or original edges.
    /// </summary>
    public bool IsTopologicalEdge(IwEdge edge)
    {
        var edgeAttribute = IGEdgeAttribute.Get(edge);
        // The decision is left to the attribute, judged against the edge's curve.
        return edgeAttribute.IsTopologicalEdge(edge.Curve);
    }

    /// <summary>
    /// Determine whether two surface share edges in the intersection graph (regardless about coincident relation).
    /// </summary>
    public bool DoSurfacesHaveCommonEdges(IwSurface surface, IwSurface otherSurface)
    {
        if (!_surfaceToEdges.TryGetValue(surface, out var edges))
        {
            return false;
        }
        if (!_surfaceToEdges.TryGetValue(otherSurface, out var otherEdges))
        {
            return false;
        }

        return edges.Any((e) => otherEdges.Contains(e));
    }

    public void ReplaceSurface(IwSurface oldSurface, IwSurface newSurface)
    {
        // The indexer throws if oldSurface is not in the graph; only call this for surfaces
        // returned by Surfaces().
        var edges = _surfaceToEdges[oldSurface];
        _surfaceToEdges.Remove(oldSurface);
        foreach (var edge in edges)
        {
            // The set object stays the same; only its contents change. Every reference to this
            // edge's surface set sees the new surface.
            var surfaces = _edgeToSurfaces[edge];
            surfaces.Add(newSurface);
            var edgeAttribute = IGEdgeAttribute.Get(edge);
            surfaces.Remove(oldSurface);
            if (edgeAttribute.IsOnSurface(oldSurface))
            {
                edgeAttribute.ReplaceSurface(oldSurface, newSurface, edge.Curve);
            }

            foreach (var vertex in edge.EnumerateVertices())
            {
                var surfaceAttribute = IGVertexAttribute.Get(vertex);
                surfaceAttribute.RemoveSurface(oldSurface);
                surfaceAttribute.AddSurface(newSurface, vertex.IsSingularVertex(newSurface));
            }
        }
        // The same edge set is moved to the new key. Dictionary.Add throws if newSurface already
        // has an entry, so this must not be used to merge into an existing surface.
        _surfaceToEdges.Add(newSurface, edges);
    }

    /// <summary>
    /// Removes a surface topologically. Does not remove the geometry of that surface.
    /// </summary>
    public void RemoveSurface(IwSurface surface)
    {
        // Throws if the surface is not in the graph. Geometry stays; only the topological links
        // from edges and vertices are dropped.
        var edges = _surfaceToEdges[surface];
        _surfaceToEdges.Remove(surface);
        foreach (var edge in edges)
        {
            var surfaces = _edgeToSurfaces[edge];
            var edgeAttribute = IGEdgeAttribute.Get(edge);
            surfaces.Remove(surface);
            // The existing comment explains the check. The set and the attribute can disagree, so
            // the attribute is only changed when it actually holds the surface.
            if (edgeAttribute.IsOnSurface(surface)) // Is apparently not necessarily the case, because we split the surfaces via the edges of the other
            {
                edgeAttribute.RemoveSurface(surface);
            }

            // Remove the surface from the vertices
            foreach (var vertex in edge.EnumerateVertices())
            {
                // Vertices lose the surface even when the edge is kept, because they may still be
                // shared with other edges.
                var surfaceAttribute = IGVertexAttribute.Get(vertex);
                surfaceAttribute.RemoveSurface(surface);
            }

            // If there is only one surface left (or none), remove the edge from the frame
            if (edgeAttribute.SurfacesCount() <= 1)
            {
                RemoveEdge(edge);
            }
        }
    }
    
    public void RemoveLeafEdges()
    {
        // IGUtils.RemoveLeafEdges edits the frame and returns the removed edges, so the mappings
        // are updated here to match.
        foreach (var edge in IGUtils.RemoveLeafEdges(_frame))
        {
            if (_edgeToSurfaces.TryGetValue(edge, out var surfaces))
            {
                _edgeToSurfaces.Remove(edge); // we complete remove the edge, because it's a leaf edge
                foreach (var surface in surfaces)
                {
                    _surfaceToEdges[surface].Remove(edge);
                }
            }
        }

        // The box is only recalculated if it was computed before; an unset box stays unset.
        if (_frameBox is not null)
        {
            _frameBox = _frame.CalculateBoundingBox();
        }
    }

    /// <summary>
    /// Draws the edges.
    /// </summary>
    public void Draw()
    {
        // Surfaces are drawn first and vertices last, so points and edges are drawn over the
        // surfaces.
        Gfx.Gray(); 
        DrawSurfaces();
        Gfx.Blue(); 
        DrawEdges();
        Gfx.OrangeRed(); 
        DrawVertices();
        
        Gfx.Cyan();
        DrawEdgeUseCounts();
        Gfx.OrangeRed();
        DrawVertexUseCounts();
    }

    public void DrawSurface(IwSurface surface)
    {
        Gfx.Gray();
        surface.Draw();
        Gfx.Blue();
        foreach (var edge in EdgesOnSurface(surface))
        {
            edge.Curve.DrawInterval(edge.Interval);
        }
        Gfx.OrangeRed();
        foreach (var vertex in VerticesOnSurface(surface))
        {
            Gfx.DrawPoint(vertex.Point);
            vertex.CalculateBoundingBox(true).Draw(IwExtent3d.DrawOptions.eLines);
        }
    }
    
    private void DrawSurfaces()
    {
        foreach (var surface in _surfaceToEdges.Keys)
        {
            if (surface.OwningFace is not null)
            {
                surface.OwningFace.Draw(true);
            }
            else
            {
                surface.Draw();
            }
        }
    }
    
    private void DrawEdges()
    {
        foreach (var edge in _frame.EnumerateEdges())
        {
            edge.Curve.DrawInterval(edge.Interval);
        }
    }
    
    private void DrawVertices(bool drawToleranceBoxes = true)
    {
        foreach (var vertex in _frame.EnumerateVertices())
        {
            Gfx.DrawPoint(vertex.Point);
            if (drawToleranceBoxes)
            {
                vertex.CalculateBoundingBox(true).Draw(IwExtent3d.DrawOptions.eLines);
            }
        }
    }
    
    private void DrawVertexUseCounts()
    {
        foreach (var vertex in _frame.EnumerateVertices())
        {
            var p = vertex.Point;
            // The number drawn is the vertex use count of the brep, not a count kept by the graph.
            DrawText(p, $"{vertex.VertexuseList.Count}");
        }
    }
    
    private void DrawEdgeUseCounts()
    {
        // The count shown is the size of the graph's surface set for the edge. Because of
        // coincident sharing this can exceed the number of surfaces in its attribute.
        foreach (var (edge, faces) in _edgeToSurfaces)
        {
            // The label is placed at parameter 0.5 of the edge and the evaluation result is
            // ignored.
            edge.EvaluatePoint(0.5, out var p);
            DrawText(p, $"{faces.Count}");
        }
    }
}
