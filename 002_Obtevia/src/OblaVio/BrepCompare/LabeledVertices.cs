/*
 * Pairs a vertex sequence with the transformation that places it, giving every constructed
 * instance a sequential id from a shared static counter. Equality and hashing use only that id, so
 * copies of one value are equal while two values over the same vertices are not.
 */
using Teltazo.SolidsSharp.Core;
using OblaVio.BrepVariants;
using OblaVio.Transformations;
using System.Linq;

namespace OblaVio.BrepCompare
{
    public struct LabeledVertices
    {
        public readonly System.Collections.Generic.IEnumerable<Vertex> Vertices;
        public readonly TransformSRT Transformation;
        public readonly uint Id;
        static uint _instanceCounter = 0;

        public LabeledVertices(System.Collections.Generic.IEnumerable<Vertex> vertices, TransformSRT transformation)
        {
            Vertices = vertices;
            Transformation = transformation;
            // Empty() also comes through here, so each call to it yields a new id.
            Id = _instanceCounter++;            
        }

        public void Draw()
        {
            var gfx = DebugGraphics.Instance;
            gfx.RegisterEventHandlers();

            foreach (var v in Vertices)
                Transformation.TransformPoint(v.GetPoint()).Draw();
            
            Gfx.Show();
        }

        public static LabeledVertices Empty()
        {
            return new LabeledVertices(Enumerable.Empty<Vertex>(), TransformSRT.Identity());
        }

        /// <summary>
        /// False for Empty() values; true once the sequence yields a vertex.
        /// </summary>
        public bool IsValid()
            => Vertices.Any();

        public override bool Equals(object obj)
        {
            switch(obj)
            {
                case LabeledVertices lv:
                    return Id == lv.Id;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }

}
