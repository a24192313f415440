/*
 * Presents a face of either a NURBS-style brep (IwFace) or a polyhedral brep (IwPolyFace) through
 * one value type, so callers can query faces without knowing which kind they hold. The only state
 * is the variant holder set by a constructor. Nearly every member switches on the runtime type of
 * the held object, forwards to the matching API, and converts the results into the shared wrapper
 * types Face, Edge, CoEdge, Vertex, Loop and Brep. A face holding null, or built by default,
 * matches no case, so each member falls back to a neutral value or throws.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Core;
using OblaVio.Utils;
using System.Linq;
using OblaVio.BrepAnalysis;
using OblaVio.Enumerators;

using System.Diagnostics.CodeAnalysis;

namespace OblaVio.BrepVariants
{
    /// <summary>
    /// Just a wrapper around IwFace and IwPolyFace. Just to have a common interface. Don't keep those! They need to be recreated once the IwBrep or IwPolyBrep changes.
    /// </summary>
    public readonly struct Face : IEquatable<Face>
    {
        /// <summary>
        /// Holds the wrapped object. It is null only for a default-constructed Face, which IsNull
        /// treats like a face holding null.
        /// </summary>
        private readonly IAttributedVariantHolder _variant;

        public bool Is<T>()
        {
            return _variant.Is<T>();
        }
        /// <summary>
        /// Casts the holder to the concrete generic type, so asking for the kind that is not held
        /// throws InvalidCastException; check with Is&lt;T&gt; first.
        /// </summary>
        public T Get<T>() where T : IwAObject
        {
            return ((AttributedVariantHolder<T>)_variant).Item;
        }
        public IwAObject Get()
        {
            return _variant.Get();
        }

        /// <summary>
        /// Builds a holder around a null IwFace, so IsNull is true but the holder itself exists.
        /// </summary>
        public static Face Empty()
        {
            return new Face((IwFace)null);
        }

        public bool IsNull()
        {
            return _variant == null || _variant.Get() == null;
        }
        #region IwFace
        public Face(IwFace face)
        {
            _variant = new AttributedVariantHolder<IwFace>(face);
        }
        public static implicit operator Face(IwFace face)
        {
            return new Face(face);
        }
        public static explicit operator IwFace(Face var)
        {
            return var.Get<IwFace>();
        }

        #endregion
        #region IwPolyFace
        public Face(IwPolyFace polyFace)
        {
            _variant = new AttributedVariantHolder<IwPolyFace>(polyFace);
        }
        public static implicit operator Face(IwPolyFace polyFace)
        {
            return new Face(polyFace);
        }
        public static explicit operator IwPolyFace(Face var)
        {
            return var.Get<IwPolyFace>();
        }

        #endregion

        /// <summary>
        /// Looks this face up in its owning brep's face list, which relies on Equals below to match
        /// the wrapped object.
        /// </summary>
        public int GetIndex()
        {
            return this.Brep.GetFaces().IndexOf(this);
        }

        /// <summary>
        /// A face holding null falls through to default and gets Brep.Empty() rather than null.
        /// </summary>
        public Brep Brep
        {
            get
            {
                switch (this.Get())
                {
                    case IwFace iface:
                        return iface.Brep;
                    case IwPolyFace ipolyface:
                        return ipolyface.PolyBrep;
                    default:
                        return Brep.Empty();
                }
            }
        }

        public void Draw(CurveDisplayType displayType = CurveDisplayType.EdgesOnly)
        {
            switch (this.Get())
            {
                case IwFace iface:
                    iface.Draw(displayType);
                    return;
                case IwPolyFace ipolyface:
                    ipolyface.Draw();
                    return;
            }
        }
        /// <summary>
        /// For a poly face the plane is built on demand and bMakeBounded is passed through; for an
        /// IwFace the flag is ignored and the face's own surface is returned.
        /// </summary>
        public IwSurface GetSurface(bool bMakeBounded = false)
        {
            switch (this.Get())
            {
                case IwFace iface:
                    return iface.Surface;
                case IwPolyFace ipolyface:
                    return ipolyface.GetPlaneFromPolyFace(bMakeBounded);
            }

            return null;
        }

        /// <summary>
        /// Same as GetSurface, but the poly-face plane comes from a pool and is tied to the
        /// returned checkout. The IwFace branch returns a default checkout because its surface
        /// belongs to the face and was not taken from the pool.
        /// </summary>
        public Obtevia.ManagedObjectPool.Checkout GetPooledSurface(bool bMakeBounded, out IwSurface surface)
        {
            switch (this.Get())
            {
                case IwFace iface:
                    surface = iface.Surface;
                    return default;
                case IwPolyFace ipolyface:
                    var checkout = ipolyface.GetPooledPlaneFromPolyFace(bMakeBounded, out IwPlane plane);
                    surface = plane;
                    return checkout;
            }

            surface = null;
            return default;
        }

        /// <summary>
        /// Falls back to 1 when the face holds neither kind.
        /// </summary>
        public int LoopsCount()
        {
            switch (this.Get())
            {
                case IwFace iface:
                    return iface.LoopsCount();
                case IwPolyFace ipolyface:
                    return ipolyface.LoopsCount();
            }

            return 1;
        }
        /// <summary>
        /// Gets the upward coedges divided into all loops. Careful, one coedge can have each coedge on any IwLoop once.
        /// On a Polyhedron the coedge is on its own IwLoop.
        /// </summary>
        public IEnumerable<IEnumerable<CoEdge>> EnumerateUpwardCoEdgesDividedIntoLoops()
        {
            // As an iterator this runs lazily, so the NotImplementedException for a null face is
            // thrown on the first MoveNext, not at the call. Each inner sequence is a lazy Select
            // as well.
            switch (this.Get())
            {
                case IwFace iface:
                    foreach (var uLoop in iface.UpwardFaceuse.EnumerateLoopuses())
                    {
                        yield return uLoop.EnumerateEdgeuses().Select(eu => new CoEdge(eu));
                    }
                    break;
                case IwPolyFace ipolyface:
                    foreach (var polyLoop in ipolyface.EnumerateLoops())
                        yield return polyLoop.EnumerateEdges().Select(eu => new CoEdge(eu));
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Gets all coedges on the face. Not divided into loops. The same coedge could exist twice.
        /// </summary>
        public IEnumerable<CoEdge> EnumerateUpwardCoEdges()
        {
            // Also an iterator, so it throws only once enumeration starts. IwFace coedges come
            // from the upward faceuse's loopuses, and poly-face edges are wrapped directly.
            switch (this.Get())
            {
                case IwFace iface:
                    foreach (var uLoop in iface.UpwardFaceuse.EnumerateLoopuses())
                    {
                        foreach (var eu in uLoop.EnumerateEdgeuses())
                            yield return new CoEdge(eu);
                    }
                    break;
                case IwPolyFace ipolyface:
                    foreach (var polyLoop in ipolyface.EnumerateLoops())
                        foreach (var edge in polyLoop.EnumerateEdges())
                            yield return new CoEdge(edge);
                    break;
                default:
                    throw new NotImplementedException();
            }
        }


        /// <summary>
        /// Poly faces always report true without checking anything. A null face throws.
        /// </summary>
        public bool SurfaceNormalIsOutward()
        {
            switch (Get())
            {
                case IwFace iface:
                    return iface.SurfaceNormalIsOutward();
                case IwPolyFace ipolyface:
                    return true;
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Compares by the wrapped object's Equals, so two faces holding null are unequal, because
        /// the null-conditional yields null and that becomes false.
        /// </summary>
        public bool Equals(Face other)
        {
            return this.Get()?.Equals(other.Get()) ?? false;
        }
        public override bool Equals(object obj)
        {
            if (obj != null && obj is Face)
            {
                Face other = (Face)obj;
                return this.Equals(other);
            }
            return false;
        }
        /// <summary>
        /// Hashes the wrapped object, which keeps the hash consistent with Equals, and uses 0 when
        /// it is null.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Get()?.GetHashCode() ?? 0;
        }

        public override string ToString()
        {
            // Checked first so a null face never reaches GetIndex, which needs a Brep.
            if (IsNull())
                return "Face Null";
            switch (Get())
            {
                case IwFace iface:
                    return $"IwFace {GetIndex()}";
                case IwPolyFace ipolyface:
                    return $"IwPolyFace {GetIndex()}";
            }

            return "Face";
        }

        /// <summary>
        /// Poly faces count as planar without testing. IwFace surfaces are tested by
        /// SurfaceAnalysis, and a null face gives false.
        /// </summary>
        public bool IsPlanar()
        {
            switch (Get())
            {
                case IwFace iface:
                    return SurfaceAnalysis.SurfaceAnalysis.IsPlane(iface.Surface);
                case IwPolyFace ipolyface:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Each yield converts IwEdge or IwPolyEdge into Edge implicitly. A null face gives an
        /// empty sequence.
        /// </summary>
        public IEnumerable<Edge> EnumerateEdges()
        {
            switch (this.Get())
            {
                case IwFace iface:
                    foreach (IwEdge e in iface.EnumerateEdges())
                        yield return e;
                    break;
                case IwPolyFace iPolyFace:
                    foreach (IwPolyEdge e in iPolyFace.EnumerateEdges())
                        yield return e;
                    break;
            }
        }
        /// <summary>
        /// Not an iterator, so unlike the enumerators above, a null face throws as soon as this is
        /// called.
        /// </summary>
        public IEnumerable<(Face face, Edge edge)> EnumerateAdjacentFacesWithEdges()
        {
            switch (this.Get())
            {
                case IwFace iface:
                    return iface.EnumerateAdjacentFacesWithEdges().Select(pair => ((Face)pair.face, (Edge)pair.linkingEdge));
                case IwPolyFace iPolyface:
                    return iPolyface.EnumerateAdjacentFacesWithEdges().Select(pair => ((Face)pair.Item1, (Edge)pair.Item2));
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The poly-face branch fills a list eagerly before wrapping it. A face holding neither
        /// kind gets null rather than an empty sequence, so callers must check the result.
        /// </summary>
        public IEnumerable<Face> EnumerateAdjacentFaces(bool useVertexAdjacency)
        {
            switch (this.Get())
            {
                case IwFace iface:
                    return iface.EnumerateAdjacentFaces(useVertexAdjacency).Select((face) => (Face)face);

                case IwPolyFace iPolyface:
                    List<IwPolyFace> adjFaces = new List<IwPolyFace>();
                    iPolyface.GetAdjacentPolyFaces(useVertexAdjacency, 0, adjFaces);
                    return adjFaces.Select((face) => (Face)face);
            }

            return null;
        }

        /// <summary>
        /// Like EnumerateEdges, a null face gives an empty sequence.
        /// </summary>
        public IEnumerable<Vertex> EnumerateVertices()
        {
            switch (this.Get())
            {
                case IwFace iface:
                    foreach (IwVertex v in iface.EnumerateVertices())
                        yield return v;
                    break;
                case IwPolyFace iPolyFace:
                    foreach (IwPolyVertex v in iPolyFace.EnumerateVertices())
                        yield return v;
                    break;
            }
        }

        /// <summary>
        /// Returns the UV trim curves and maps each coedge to its curve. The map is created before
        /// the switch so both branches fill the same instance, and it stays empty if the method
        /// throws.
        /// </summary>
        public List<IwCurve> CreateTrimUVCurves(out Dictionary<CoEdge, IwCurve> coedgeToCurveMap)
        {
            coedgeToCurveMap = new Dictionary<CoEdge, IwCurve>();
            switch (this.Get())
            {
                case IwFace iface:
                {
                    // A pooled index list, sized by the loop count, is passed to
                    // CreateOrientedTrimBoundary and goes back to the pool when the using block
                    // ends. The returned curve list is a fresh list and is not pooled.
                    using (Obtevia.ObjectPool.CheckoutList<int>(iface.LoopsCount(), out List<int> loopIndices))
                    {
                        List<IwCurve> trimCurves = new List<IwCurve>();
                        iface.CreateOrientedTrimBoundary(true, true, loopIndices, trimCurves, out Dictionary<IwEdgeuse, IwCurve> edgeuseToCurveMap);

                        // Rewraps each edgeuse key as a CoEdge so callers get the same key type
                        // from both branches.
                        foreach (var kv in edgeuseToCurveMap)
                        {
                            kv.Deconstruct(out var eu, out var curve);
                            coedgeToCurveMap.Add(new CoEdge(eu), curve);
                        }
                        return trimCurves;
                    }

                }
                case IwPolyFace iPolyFace:
                {

                    Face other = this;

                    List<IwCurve> trimCurves = new List<IwCurve>();

                    // Walks the face's edges rather than its loops and takes the first coedge of
                    // each edge that lies on this face.
                    foreach (var edge in EnumerateEdges())
                    {
                        var coedge = edge.GetCoEdges(other).FirstOrDefault();
                        var curve = coedge.GetUVTrimCurve();
                        // Reversing the parameterization of a coedge with opposite orientation
                        // makes the curve run in the coedge's direction, not the edge's.
                        if (coedge.Orientation == IwOrientationType.OppositeOrientation)
                            curve.ReverseParameterization();

                        trimCurves.Add(curve);

                        // Dictionary.Add throws ArgumentException if two edges yield an equal
                        // coedge.
                        coedgeToCurveMap.Add(coedge, curve);
                    }

                    return trimCurves;
                }
            }
            // Reached only when the face holds neither kind.
            throw new IwException("not implemented");
        }

        /// <summary>
        /// Builds a new Loop wrapper on every read. A null face throws.
        /// </summary>
        public Loop OuterLoop
        {
            get
            {
                switch (this.Get())
                {
                    case IwFace iface:
                        return new Loop(iface.OuterLoop);
                    case IwPolyFace iPolyface:
                        return new Loop(iPolyface.OuterLoop);
                    default:
                        throw new NotImplementedException();
                }
            }
        }


        /// <summary>
        /// Not an iterator, so a null face throws immediately. Each loop is converted into the Loop
        /// wrapper lazily through Select.
        /// </summary>
        public IEnumerable<Loop> EnumerateLoops()
        {
            switch (this.Get())
            {
                case IwFace iface:
                    return iface.EnumerateLoops().Select(loop => (Loop)loop);
                case IwPolyFace iPolyFace:
                    return iPolyFace.EnumerateLoops().Select(loop => (Loop)loop);
                default:
                    throw new NotImplementedException();
            }

        }
    }
}
