/*
 * Wraps either a B-rep edge (IwEdge) or a polygonal edge (IwPolyEdge) in one value type, so
 * callers can query topology, geometry and attributes without knowing which kind they hold. Nearly
 * every member takes the wrapped object from the variant holder and switches on its runtime type
 * to forward to the matching API; unknown contents usually throw, though Brep, GetEdgeCurve and
 * ToString fall back to a value. Poly edges have no stored direction, so GetIntrinsicOrientation
 * derives one from vertex indices in the owning poly brep, and that drives curve reversal, point
 * evaluation and co-edge orientation. Equality treats two poly edges with the same endpoints in
 * either order as one edge, and the nested Enumerable yields the IwEdge itself or every radial of
 * a poly edge, which the attribute methods walk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;

namespace OblaVio.BrepVariants
{
    public readonly struct Edge : IEquatable<Edge>
    {
        /// <summary>
        /// Set only by the two constructors; Empty() still creates a holder, one that wraps a null
        /// IwEdge.
        /// </summary>
        readonly Utils.IAttributedVariantHolder _variant;
        public bool Is<T>()
        {
            return _variant.Is<T>();
        }

        /// <summary>
        /// Casts each object that Get() yields. The cast runs lazily, so an element that is not a T
        /// throws InvalidCastException only when enumeration reaches it.
        /// </summary>
        public IEnumerable<T> Get<T>() where T : IwAObject
        {
            return Get().Select(ob => (T)ob);
        }

        /// <summary>
        /// Returns the struct Enumerable, so a foreach over it uses the struct Enumerator directly
        /// instead of an interface enumerator.
        /// </summary>
        public Enumerable Get()
        {
            return new Enumerable(this);
        }

        /// <summary>
        /// Returns the wrapped object itself without enumerating, so for a poly edge this is the
        /// held edge, not a radial.
        /// </summary>
        public IwAObject GetFirst()
        {
            return _variant.Get();
        }

        /// <summary>
        /// IsNull() is true for the result, ToString gives "Edge Null" and Brep gives Brep.Empty().
        /// </summary>
        public static Edge Empty()
        {
            return new Edge((IwEdge)null);
        }

        public bool IsNull()
        {
            return _variant.Get() == null;
        }

        public Edge(IwEdge edge)
        {
            _variant = new Utils.AttributedVariantHolder<IwEdge>(edge);
        }
        public static implicit operator Edge(IwEdge edge)
        {
            return new Edge(edge);
        }

        public Edge(IwPolyEdge polyEdge)
        {
            _variant = new Utils.AttributedVariantHolder<IwPolyEdge>(polyEdge);
        }
        public static implicit operator Edge(IwPolyEdge polyEdge)
        {
            return new Edge(polyEdge);
        }

        /// <summary>
        /// Finds this edge with IndexOf on the owning brep's edge list, which compares with
        /// Equals(Edge). A poly edge therefore matches the first listed edge with the same
        /// endpoints, whichever way round they are stored.
        /// </summary>
        public int GetIndex()
        {
            return Brep.GetEdges().IndexOf(this);
        }
        public void Draw()
        {
            var entity = _variant.Get();
            switch (entity)
            {
                case IwEdge iwEdge:
                    iwEdge.Draw();
                    break;
                case IwPolyEdge iwPolyEdge:
                    iwPolyEdge.Draw();
                    break;
                default:
                    throw new ArgumentException("Unknown type");
            }
        }

        public List<Face> GetFaces()
        {
            return EnumerateFaces().ToList();
        }
        /// <summary>
        /// Each native face is converted with an explicit cast to Face. The Select is lazy, so
        /// faces are converted only as the caller iterates.
        /// </summary>
        public IEnumerable<Face> EnumerateFaces()
        {
            var entity = _variant.Get();
            switch (entity)
            {
                case IwEdge iwEdge:
                    return iwEdge.EnumerateFaces().Select(face => (Face)face);
                case IwPolyEdge iwPolyEdge:
                    return iwPolyEdge.EnumerateFaces().Select(face => (Face)face);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// A closed IwEdge, whose start and end vertex are equal, yields one vertex; any other
        /// IwEdge yields two. A poly edge always yields both endpoints, even when they are equal.
        /// </summary>
        public IEnumerable<Vertex> EnumerateVertices()
        {
            var entity = _variant.Get();
            switch (entity)
            {
                case IwEdge iwEdge:
                    yield return iwEdge.StartVertex;

                    if (!iwEdge.StartVertex.Equals(iwEdge.EndVertex))
                    {
                        yield return iwEdge.EndVertex;
                    }

                    break;
                case IwPolyEdge iwPolyEdge:

                    yield return iwPolyEdge.StartVertex;

                    yield return iwPolyEdge.EndVertex;
                    break;
                default:
                    throw new ArgumentException("Unknown type");
            }
        }

        /// <summary>
        /// Unlike most members, a missing or unknown entity gives Brep.Empty() instead of throwing.
        /// </summary>
        public Brep Brep
        {
            get
            {
                var entity = _variant.Get();
                switch (entity)
                {
                    case IwEdge iwEdge:
                        return iwEdge.Brep;
                    case IwPolyEdge iwPolyEdge:
                        return iwPolyEdge.PolyBrep;
                    default:
                        return Brep.Empty();
                }
            }
        }

        /// <summary>
        /// Poly edges have no native parameter range, so they report the fixed range 0 to 1, which
        /// is the normalized parameter that EvaluatePoint takes for them.
        /// </summary>
        public IwExtent1d Interval
        {
            get
            {
                var entity = _variant.Get();
                switch (entity)
                {
                    case IwEdge iwEdge:
                        return iwEdge.Interval;
                    case IwPolyEdge _:
                        return new IwExtent1d(0, 1.0);
                    default:
                        throw new ArgumentException("Unknown type");
                }
            }
        }

        public IwCurve GetEdgeCurve()
        {
            var entity = _variant.Get();
            switch (entity)
            {
                case IwEdge iwEdge:
                    return iwEdge.Curve;
                case IwPolyEdge iwPolyEdge:
                    // The segment is built from the poly edge, then reversed when the intrinsic
                    // orientation is opposite, so the curve runs in the same direction as
                    // EvaluatePoint. For example, a start vertex at index 7 and an end vertex at
                    // index 3 give OppositeOrientation, and the line is reversed.
                    var lineFromPolyEdge  = BrepAnalysis.PolyTopologyAnalysis.GetLineSegmentFromPolyEdge(iwPolyEdge);
                    if (GetIntrinsicOrientation() == IwOrientationType.OppositeOrientation)
                        lineFromPolyEdge.ReverseParameterization();
                    return lineFromPolyEdge;
                default:
                    return null;
            }
        }

        public IwExtent3d? CalculateBoundingBox()
        {
            var entity = _variant.Get();
            switch (entity)
            {
                case IwEdge iwEdge:
                    return iwEdge.CalculateBoundingBox();
                case IwPolyEdge iwPolyEdge:
                    return iwPolyEdge.CalculateBoundingBox();
                default:
                    throw new IwException("Unknown type");
            }
        }

        /// <summary>
        /// For an IwEdge the parameter goes straight to the native evaluation. For a poly edge it
        /// is mirrored when the intrinsic orientation is opposite: 0.25 is evaluated at 0.75, so 0
        /// always maps to the lower-indexed vertex.
        /// </summary>
        public IwVector3d EvaluatePoint(double normalizedParameter)
        {
            var entity = _variant.Get();
            switch (entity)
            {
                case IwEdge iwEdge:
                    iwEdge.EvaluatePoint(normalizedParameter, out var point);
                    return point;
                case IwPolyEdge iwPolyEdge:
                    if (GetIntrinsicOrientation() == IwOrientationType.OppositeOrientation)
                    {
                        iwPolyEdge.EvaluatePoint(1.0 - normalizedParameter, out var polyPointReverse);
                        return polyPointReverse;
                    }    
                    else
                    {
                        iwPolyEdge.EvaluatePoint(normalizedParameter, out var polyPoint);
                        return polyPoint;
                    }    
                default:
                    throw new ArgumentException("Unknown type");
            }
        }

        public double Tolerance
        {
            get
            {
                var entity = _variant.Get();
                switch (entity)
                {
                    case IwEdge iwEdge:
                        return iwEdge.Tolerance;
                    case IwPolyEdge iwPolyEdge:
                        return iwPolyEdge.Tolerance;
                    default:
                        throw new ArgumentException("Unknown type");
                }
            }
        }

        /// <summary>
        /// An IwEdge is tested by analysing its curve. A poly edge is a straight segment, so it is
        /// always linear.
        /// </summary>
        public bool IsLinear()
        {
            var entity = _variant.Get();
            switch (entity)
            {
                case IwEdge iwEdge:
                    return CurveAnalysis.CurveAnalysis.IsLine(iwEdge.Curve);
                case IwPolyEdge _:
                    return true;
                default:
                    throw new ArgumentException("Unknown type");
            }
        }

        public bool IsWire()
        {
            var entity = _variant.Get();
            switch (entity)
            {
                case IwEdge iwEdge:
                    return iwEdge.IsWire();
                case IwPolyEdge iwPolyEdge:
                    return iwPolyEdge.IsWire();
                default:
                    throw new ArgumentException("Unknown type");
            }
        }

        public bool IsManifold()
        {
            var entity = _variant.Get();
            switch (entity)
            {
                case IwEdge iwEdge:
                    return iwEdge.IsManifold();
                case IwPolyEdge iwPolyEdge:
                    return iwPolyEdge.IsManifold();
                default:
                    throw new ArgumentException("Unknown type");
            }
        }

        public bool IsLamina()
        {
            var entity = _variant.Get();
            switch (entity)
            {
                case IwEdge iwEdge:
                    return iwEdge.IsLamina();
                case IwPolyEdge iwPolyEdge:
                    return iwPolyEdge.IsLamina();
                default:
                    throw new ArgumentException("Unknown type");
            }
        }

        /// <summary>
        /// Only native edges can be seams; a poly edge always answers false.
        /// </summary>
        public bool IsSeam(IwSurface surface, bool kowSurfacesAreSame)
        {
            var entity = _variant.Get();
            switch (entity)
            {
                case IwEdge iwEdge:
                    return iwEdge.IsSeam(surface, kowSurfacesAreSame);
                case IwPolyEdge _:
                    return false;
                default:
                    throw new ArgumentException("Unknown type");
            }
        }

        /// <summary>
        /// For an IwEdge, looks up the edge uses on the face's outward faceuse and yields nothing
        /// when the face has none. For a poly edge, the edge itself is the co-edge when it belongs
        /// to the given face. Otherwise the radial lying on that face is searched for, and nothing
        /// is yielded if there is none.
        /// </summary>
        public IEnumerable<CoEdge> GetCoEdges(Face face)
        {
            if (Is<IwEdge>())
            {
                var iwEdge = Get<IwEdge>().First();
                var faceuse = face.Get<IwFace>().OutwardFaceuse;
                if (faceuse == null)
                    yield break;

                var edgeUses = iwEdge.GetEdgeusesOfFaceuse(faceuse);
                foreach (var edgeUse in edgeUses)
                {
                    yield return new CoEdge(edgeUse);
                }
                yield break;
            }

            var iwPolyEdge = _variant.Get() as IwPolyEdge;
            var polyFace = face.Get<IwPolyFace>();
            if (iwPolyEdge.PolyFace == polyFace)
            {
                yield return new CoEdge(iwPolyEdge);
                yield break;
            }

            var radial = BrepAnalysis.PolyTopologyAnalysis.FindRadial(iwPolyEdge, polyFace);
            if (radial == null) yield break;
            yield return new CoEdge(radial);
        }

        /// <summary>
        /// An edge use reports its stored orientation. For a poly co-edge, a start vertex that
        /// differs from this edge's start means it runs the other way. That answer is flipped when
        /// this edge is intrinsically opposite. For example, with start index 5 and end index 2, a
        /// co-edge starting at the same vertex gives OppositeOrientation. An unknown intrinsic
        /// orientation takes the non-flipped branch.
        /// </summary>
        public IwOrientationType GetOrientation(CoEdge coEdge)
        {
            var entity = coEdge.Get();
            switch (entity)
            {
                case IwEdgeuse iwEdgeuse:
                    return iwEdgeuse.Orientation;
                case IwPolyEdge iwPolyEdge:
                    if (!Is<IwPolyEdge>()) return IwOrientationType.UnknownOrientation;
                    var iwPolyEdge2 = _variant.Get() as IwPolyEdge;
                    if (GetIntrinsicOrientation() == IwOrientationType.OppositeOrientation)
                    {
                        if (!iwPolyEdge.StartVertex.Equals(iwPolyEdge2.StartVertex)) return IwOrientationType.SameOrientation;
                        else return IwOrientationType.OppositeOrientation;
                    }    
                    else
                    {
                        if (!iwPolyEdge.StartVertex.Equals(iwPolyEdge2.StartVertex)) return IwOrientationType.OppositeOrientation;
                        else return IwOrientationType.SameOrientation;
                    }    
                default:
                    IwAssert.IsTrue(false);
                    return IwOrientationType.UnknownOrientation;
            }
        }
        /// <summary>
        /// Two edges wrapping the same object are equal. An IwEdge is equal only to itself. Two
        /// poly edges are equal when their endpoints match in either order: A→B equals B→A, which
        /// lets radials on neighbouring faces compare equal.
        /// </summary>
        public bool Equals(Edge other)
        {
            if (object.Equals(_variant.Get(), other._variant.Get()))
                return true;

            if (Is<IwEdge>() || other.Is<IwEdge>())
                return false;

            var o0 = _variant.Get() as IwPolyEdge;
            var o1 = other._variant.Get() as IwPolyEdge;
            return o0.StartVertex.Equals(o1.StartVertex) && o0.EndVertex.Equals(o1.EndVertex) ||
                o0.StartVertex.Equals(o1.EndVertex) && o0.EndVertex.Equals(o1.StartVertex);
        }

        public override bool Equals(object obj)
        {
            if (obj != null && obj is Edge)
            {
                var edge = (Edge)obj;
                return Equals(edge);
            }
            else return false;
        }

        /// <summary>
        /// The sum of the two vertex hashes does not depend on their order, so A→B and B→A hash
        /// alike, as Equals requires.
        /// </summary>
        public override int GetHashCode()
        {
            if (Is<IwEdge>())
                return _variant.Get()?.GetHashCode() ?? 0;


            var polyEdge = _variant.Get() as IwPolyEdge;
            return polyEdge.StartVertex.GetHashCode() + polyEdge.EndVertex.GetHashCode();
        }

        /// <summary>
        /// The text includes GetIndex, so building it searches the owning brep's edge list.
        /// </summary>
        public override string ToString()
        {
            if (IsNull())
            {
                return "Edge Null";
            }

            switch (_variant.Get())
            {
                case IwEdge _:
                    return $"IwEdge {GetIndex()} Vertices {DebugUtilities.TextUtilities.ListAsString(EnumerateVertices().ToList())}";
                case IwPolyEdge _:
                    return $"IwPolyEdge {GetIndex()} Vertices {DebugUtilities.TextUtilities.ListAsString(EnumerateVertices().ToList())}";
                default:
                    return "Edge";
            }
        }

        /// <summary>
        /// Applies the attribute to every object that Get() yields: the single IwEdge, or each
        /// radial of a poly edge, so every face's copy of the edge carries it.
        /// </summary>
        public void AddAttribute(IwAttribute attribute)
        {
            foreach (var co in Get())
            {
                co.AddAttribute(attribute);
            }
        }

        public void RemoveAttributes<Type>(Predicate<Type> predicate = null) where Type : IwAttribute
        {
            foreach (var co in Get())
            {
                co.RemoveAttributes<Type>(predicate);
            }
        }

        /// <summary>
        /// Direction comes from comparing the vertex indices in the owning poly brep. A start index
        /// lower than the end index gives SameOrientation, and a higher one gives
        /// OppositeOrientation. A missing index, equal indices or a non-poly edge give
        /// UnknownOrientation.
        /// </summary>
        private IwOrientationType GetIntrinsicOrientation()
        {
            if (!Is<IwPolyEdge>()) return IwOrientationType.UnknownOrientation;
            var iwPolyEdge = _variant.Get() as IwPolyEdge;
            var iwPolyBrep = iwPolyEdge.PolyBrep;
            var start = iwPolyBrep.GetVertexIndex(iwPolyEdge.StartVertex);
            var end = iwPolyBrep.GetVertexIndex(iwPolyEdge.EndVertex);
            if (start == null || end == null || start.Value == end.Value) return IwOrientationType.UnknownOrientation;
            else if (start.Value >= end.Value) return IwOrientationType.OppositeOrientation;
            return IwOrientationType.SameOrientation;
        }

        /// <summary>
        /// Holds both possible sources; exactly one is used, chosen by whether the wrapped object
        /// is an IwEdge.
        /// </summary>
        public struct Enumerator : IEnumerator<IwAObject>
        {
            private IwEdge _edge;
            private IwPolyEdge.RadialsEnumerator _polyRadialsEnumerator;
            private IwAObject _current;

            public Enumerator(Edge edge)
            {
                _edge = edge._variant.Get() as IwEdge;
                _polyRadialsEnumerator = new IwPolyEdge.RadialsEnumerator(edge._variant.Get() as IwPolyEdge);

                _current = null;
            }

            public IwAObject Current => _current;

            object System.Collections.IEnumerator.Current => _current;

            public void Dispose()
            {
                _polyRadialsEnumerator.Dispose();
            }

            /// <summary>
            /// With an IwEdge, the first call sets it as current and returns true, and later calls
            /// return false, so exactly one item is yielded. Otherwise each call advances the
            /// radial enumerator and copies its current item.
            /// </summary>
            public bool MoveNext()
            {
                if (_edge == null)
                {
                    var moveNext = _polyRadialsEnumerator.MoveNext();
                    _current = _polyRadialsEnumerator.Current;
                    return moveNext;
                }
                else if (_current == null)
                {
                    _current = _edge;
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Clearing the current item lets an IwEdge be yielded again after a reset.
            /// </summary>
            public void Reset()
            {
                _polyRadialsEnumerator.Reset();
                _current = null;
            }
        }

        /// <summary>
        /// Carries a copy of the Edge, and every GetEnumerator call starts a fresh enumerator, so
        /// the enumerable can be iterated more than once.
        /// </summary>
        public struct Enumerable : IEnumerable<IwAObject>
        {
            private Edge _edge;

            public Enumerable(Edge edge)
            {
                _edge = edge;
            }

            /// <summary>
            /// Returning the struct type lets foreach avoid boxing; the interface implementations
            /// below box the same enumerator.
            /// </summary>
            public Enumerator GetEnumerator()
            {
                return new Enumerator(_edge);
            }

            IEnumerator<IwAObject> IEnumerable<IwAObject>.GetEnumerator()
            {
                return new Enumerator(_edge);
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return new Enumerator(_edge);
            }
        }
    }
}
