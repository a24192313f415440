/*
 * Wraps either an IwLoop or an IwPolyLoop in one value, so callers can query loop topology without
 * knowing which kind they hold. Each query pattern-matches the wrapped object and forwards to the
 * equivalent member of that kind. Conversions into Loop are implicit and conversions out are
 * explicit. A null item is tolerated only by Brep, IsNull and Draw; the other queries throw on it.
 */
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using OblaVio.Utils;

namespace OblaVio.BrepVariants
{
    public struct Loop
    {
        /// <summary>
        /// A default(Loop) leaves this null, which IsNull reports but the other members
        /// dereference.
        /// </summary>
        private readonly IAttributedVariantHolder _variant;

        public bool Is<T>() => _variant.Is<T>();

        /// <summary>
        /// The cast throws InvalidCastException when the held kind is not T, so check Is&lt;T&gt;
        /// first.
        /// </summary>
        public T Get<T>() where T : IwAObject => ((AttributedVariantHolder<T>)_variant).Item;

        public IwAObject Get() => _variant.Get();

        public Loop(IwLoop loop)
        {
            _variant = new AttributedVariantHolder<IwLoop>(loop);
        }

        public Loop(IwPolyLoop polyLoop)
        {
            _variant = new AttributedVariantHolder<IwPolyLoop>(polyLoop);
        }

        public static implicit operator Loop(IwLoop loop)
        {
            return new Loop(loop);
        }

        /// <summary>
        /// Explicit because it throws when the Loop holds an IwPolyLoop.
        /// </summary>
        public static explicit operator IwLoop(Loop var)
        {
            return var.Get<IwLoop>();
        }

        public static implicit operator Loop(IwPolyLoop polyLoop)
        {
            return new Loop(polyLoop);
        }
        
        public static explicit operator IwPolyLoop(Loop var)
        {
            return var.Get<IwPolyLoop>();
        }

        /// <summary>
        /// A null item matches neither pattern and falls back to an empty Brep.
        /// </summary>
        public Brep Brep => Get() switch
        {
            IwLoop loop => loop.Brep,
            IwPolyLoop polyLoop => polyLoop.PolyBrep,
            _ => Brep.Empty()
        };
        
        /// <summary>
        /// For an IwLoop the face is reached through the upward loopuse and its faceuse, and a
        /// missing link at either step yields an empty Face instead of null. A Loop from Empty()
        /// throws here because null falls to the discard arm.
        /// </summary>
        public Face Face => Get() switch
        {
            IwLoop loop => (loop.UpwardLoopuse?.Faceuse?.Face ?? Face.Empty())!,
            IwPolyLoop polyLoop => (polyLoop.PolyFace ?? Face.Empty())!,
            _ => throw new System.NotImplementedException(),
        };

        public IwOrientationType Orientation => Get() switch
        {
            IwLoop loop => loop.LoopOrientation,
            IwPolyLoop polyLoop => polyLoop.Orientation,
            _ => throw new System.NotImplementedException(),
        };
        
        /// <summary>
        /// The cast selects the IwLoop constructor, so the holder exists but carries a null item.
        /// </summary>
        public static Loop Empty()
        {
            return new Loop((IwLoop?)null);
        }
        
        /// <summary>
        /// Covers both a default(Loop), whose holder is null, and Empty(), whose holder carries
        /// null.
        /// </summary>
        public bool IsNull()
        {
            return _variant == null || _variant.Get() == null;
        }

        /// <summary>
        /// A null item matches no case, so nothing is drawn.
        /// </summary>
        public void Draw()
        {
            switch (Get())
            {
                case IwLoop loop:
                    loop.Draw();
                    break;
                case IwPolyLoop polyLoop:
                    polyLoop.Draw();
                    break;
            }
        }

        /// <summary>
        /// Compares the wrapped loop with the outer loop of the face that owns it.
        /// </summary>
        public bool IsOuterLoop()
        {
            return Get() switch
            {
                IwLoop loop => loop.Face.OuterLoop == loop,
                IwPolyLoop polyLoop => polyLoop.PolyFace.OuterLoop == polyLoop,
                _ => throw new System.NotImplementedException(),
            };
        }

        public IEnumerable<Edge> EnumerateEdges()
        {
            return Get() switch
            {
                IwLoop loop => loop.EnumerateEdges().Select(edge => (Edge)edge),
                IwPolyLoop polyLoop => polyLoop.EnumerateEdges().Select(edge => (Edge)edge),
                _ => throw new System.NotImplementedException(),
            };
        }
        
        /// <summary>
        /// IwLoop co-edges come from the edge uses of its upward loopuse, while IwPolyLoop co-edges
        /// are built directly from its edges.
        /// </summary>
        public IEnumerable<CoEdge> EnumerateCoEdges()
        {
            return Get() switch
            {
                IwLoop loop => loop.UpwardLoopuse.EnumerateEdgeuses()
                    .Select(edgeUse => new CoEdge(edgeUse)),
                IwPolyLoop polyLoop => polyLoop.EnumerateEdges()
                    .Select(edge => new CoEdge(edge)),
                _ => throw new System.NotImplementedException(),
            };
        }
        
        /// <summary>
        /// The kind check runs immediately, but each vertex conversion is deferred until the
        /// sequence is enumerated.
        /// </summary>
        public IEnumerable<Vertex> EnumerateVertices()
        {
            return Get() switch
            {
                IwLoop loop => loop.EnumerateVertices().Select(vertice => (Vertex)vertice),
                IwPolyLoop polyLoop => polyLoop.EnumerateVertices().Select(vertice => (Vertex)vertice),
                _ => throw new System.NotImplementedException(),
            };
        }
    }
}
