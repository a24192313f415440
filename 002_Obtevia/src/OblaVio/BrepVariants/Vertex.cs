using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepAnalysis;
using OblaVio.Utils;

namespace OblaVio.BrepVariants;

/// <summary>
/// Value-type handle over either an exact IwVertex or a polygonal IwPolyVertex, so callers can walk
/// both model kinds with one API. Equality and hashing go to the wrapped object, so two handles are
/// equal when they wrap the same vertex.
/// </summary>
public readonly struct Vertex : IEquatable<Vertex>
{
    readonly IAttributedVariantHolder _variant;

    public bool Is<T>()
        => _variant.Is<T>();

    /// <summary>
    /// The cast only succeeds when the held type is exactly T. Check with Is&lt;T&gt;() first,
    /// because a mismatch throws InvalidCastException.
    /// </summary>
    public T Get<T>() where T : IwAObject
        => ((AttributedVariantHolder<T>) _variant).Item;

    public IwAObject Get() => _variant.Get();

    /// <summary>
    /// Creates an empty vertex, which is the same as an unassigned vertex.
    /// </summary>
    /// <returns>Unassigned vertex.</returns>
    public static Vertex Empty()
        => new((IwVertex)null!);

    /// <summary>
    /// Determines whether this Vertex is empty / unassigned.
    /// </summary>
    /// <returns><c>true</c> if this instance is null; otherwise, <c>false</c>.</returns>
    public bool IsNull()
        => _variant.Get() == null;

    /// <summary>
    /// Initializes a new instance of the <see cref="Vertex"/> struct.
    /// </summary>
    /// <param name="vertex">The vertex.</param>
    public Vertex(IwVertex vertex)
    {
        // A null vertex is still wrapped, so _variant is set and IsNull() can test the wrapped
        // item. A default(Vertex) has a null _variant, and every member that reads it throws.
        _variant = new AttributedVariantHolder<IwVertex>(vertex);
    }

    public static implicit operator Vertex(IwVertex vertex)
        => new(vertex);

    public static explicit operator IwVertex(Vertex var)
        => var.Get<IwVertex>();

    /// <summary>
    /// Initializes a new instance of the <see cref="Vertex"/> struct.
    /// </summary>
    /// <param name="polyVertex">The poly vertex.</param>
    public Vertex(IwPolyVertex polyVertex)
    {
        _variant = new AttributedVariantHolder<IwPolyVertex>(polyVertex);
    }

    public static implicit operator Vertex(IwPolyVertex polyVertex)
        => new(polyVertex);

    public static explicit operator IwPolyVertex(Vertex var)
        => var.Get<IwPolyVertex>();

    /// <summary>
    /// Gets the index of the vertex in its coresponding list.
    /// </summary>
    public int GetIndex() => Brep.GetVertices().IndexOf(this);

    /// <summary>
    /// Gets the point.
    /// </summary>
    /// <returns>The point of the vertex.</returns>
    public IwVector3d GetPoint()
        => Get() switch
        {
            IwVertex v => v.Point,
            IwPolyVertex pv => pv.Point,
            _ => IwVector3d.Zero,
        };

    /// <summary>
    /// Gets the brep, which contains this vertex.
    /// </summary>
    public Brep Brep => Get() switch
    {
        IwVertex v => (Brep) v.Brep,
        IwPolyVertex pv => (Brep) pv.PolyBrep,
        _ => Brep.Empty()
    };

    /// <summary>
    /// An empty handle draws nothing rather than failing.
    /// </summary>
    public void Draw()
    {
        switch (Get())
        {
            case IwVertex v:
                v.Draw();
                break;
            case IwPolyVertex pv:
                pv.Draw();
                break;
            default:
                return;
        }
    }

    /// <inheritdoc />
    public bool Equals(Vertex other)
        => object.Equals(Get(), other.Get());

    /// <inheritdoc />
    public override bool Equals(object? obj)
    {
        if (obj is Vertex v)
            return Equals(v);

        return false;
    }

    /// <inheritdoc />
    public override int GetHashCode()
        => Get()?.GetHashCode() ?? 0;

    /// <inheritdoc />
    public override string ToString()
    {
        if (IsNull())
            return "Vertex Null";

        var str = Get() switch
        {
            IwVertex v => $"IwVertex {GetIndex()}",
            IwPolyVertex pv => $"IwPolyVertex {GetIndex()}",
            _ => "Vertex"
        };
        return str;
    }

    /// <summary>
    /// Enumerates the out-going coedges.
    /// </summary>
    /// <returns>
    /// Enumerable.
    /// </returns>
    public IEnumerable<CoEdge> EnumerateOutgoingCoEdges()
    {
        // Throws for an empty handle, while CountOutgoingCoEdges returns 0 in the same case. Check
        // IsNull() before enumerating.
        switch (Get())
        {
            case IwVertex v:
                return OutwardVertexUses(v).Select(use => new CoEdge(use.Edgeuse));
            case IwPolyVertex pv:
                return pv.EnumerateStartingEdges().Select(edge => new CoEdge(edge));
            default:
                throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Counts the number of out-going coedges.
    /// </summary>
    /// <returns>
    /// The count.
    /// </returns>
    public int CountOutgoingCoEdges()
    {
        switch (Get())
        {
            case IwVertex v:
                return OutwardVertexUses(v).Count();
            case IwPolyVertex pv:
                return pv.EnumerateStartingEdges().Count();
            default:
                return 0;
        }
    }

    /// <summary>
    /// Checks whether this vertex is singular / can be used for topologic checks.
    /// </summary>
    /// <returns>Indicator</returns>
    /// <seealso cref="BrepTopologyAnalysis.IsTopologicalVertex(IwBrep, IwVertex)"/>
    public bool IsTopological()
    {
        // An empty handle is never topological.
        return _variant.Get() switch
        {
            IwVertex v => v.IsTopologicalVertex(),
            IwPolyVertex pv => pv.IsTopologicalVertex(),
            _ => false
        };
    }

    /// <summary>
    /// Checks whether this vertex is singular / can be used for singularity checks.
    /// </summary>
    /// <param name="surface">An optional surface, for which this vertex is singular.</param>
    /// <returns>Indicator</returns>
    public bool IsSingularVertex(IwSurface? surface)
    {
        // Polygonal vertices are always reported as non-singular. Only exact vertices are checked
        // against the surface.
        return _variant.Get() switch
        {
            IwVertex v => BrepTopologyAnalysis.IsSingularVertex(v, surface),
            IwPolyVertex pv => false,
            _ => false
        };
    }

    /// <summary>
    /// Keeps only edge vertex uses. Each face has two faceuses, and keeping just the one on the
    /// outward side means each coedge is returned once. Wire uses with no faceuse are kept as they
    /// are.
    /// </summary>
    private static IEnumerable<IwVertexuse> OutwardVertexUses(IwVertex iwVertex)
        => iwVertex.EnumerateVertexuses()
            .Where(use => use.IsEdgeVertexuse())
            .Where(use => use.Faceuse == null
                          || use.Faceuse == use.Faceuse.Face!.OutwardFaceuse);
}
