/*
 * Loop topology that keeps one of its two loopuses and reaches the other through OtherLoopuse.
 * Most queries delegate to that single loopuse, while drawing, flipping and orientation changes
 * act on the pair. Periodicity is taken from the owning face on first request and cached. When
 * read back, the two loopuse references arrive separately; the second is held in a temporary field
 * until OnInitReferences points both loopuses at this loop and makes them mates of each other.
 */
using System;
using System.Collections.Generic;

using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Brep
{
    public class IwLoop : IwTopology
    {		
        internal IwLoopuse m_pLU;
        private bool? m_bIsPeriodic;

        /// <summary>
        /// Computed once through the face and then cached; it is never recomputed afterwards.
        /// </summary>
        public bool IsPeriodic
        {
            get
            {
                if (!m_bIsPeriodic.HasValue)
                {                    
                    m_bIsPeriodic = Face.IsLoopPeriodic(this);
                }                
                return m_bIsPeriodic.Value;
            }
        }

        public IwLoop() { }

        public IwLoopuse UpwardLoopuse => this.m_pLU;

        public override void Draw()
        {
            // The mate loopuse is drawn instead of m_pLU when the mate lies in a shell whose
            // region is void.
            GetLoopuses(out var pLU, out var pLUMate);
            if (pLUMate.Shell.Region.IsVoidRegion)
                pLU = pLUMate;

            Gfx.ChangeCurrentColor();

            var edgeuses = new List<IwEdgeuse>();
            pLU.GetEdgeuses(edgeuses);
            foreach (var edgeuse in edgeuses)
            {
                edgeuse.Draw();
            }
        }

        public void FlipLoopOrientation()
        {
            GetLoopuses(out var pLU, out var pLUMate);
            IwAssert.NotNull(pLU);
            IwAssert.NotNull(pLUMate);

            // A vertex loopuse holds a single vertexuse instead of an edgeuse chain. The two
            // vertexuses are swapped between the loopuses, and each one's parent pointer is
            // repointed to its new loopuse.
            if (pLU.IsVertexLoopuse()) // Two vertexuse loop.
            {
                var vu0 = (IwVertexuse)pLU.m_pEUorVU;
                IwAssert.NotNull(vu0);
                var vu1 = (IwVertexuse)pLUMate.m_pEUorVU;
                IwAssert.NotNull(vu1);
                pLU.m_pEUorVU = vu1;
                pLUMate.m_pEUorVU = vu0;
                vu1.m_pSorLUorEU = pLU;
                vu0.m_pSorLUorEU = pLUMate;
            }
            else
            {
                // Both first edgeuses are read before either CollectEdgeuses call, so the second
                // call still starts from the mate's original chain. Each loopuse is then rebuilt
                // from the other's edgeuses.
                var eu0 = (IwEdgeuse)pLU.m_pEUorVU;
                IwAssert.NotNull(eu0);
                var eu1 = (IwEdgeuse)pLUMate.m_pEUorVU;
                IwAssert.NotNull(eu1);
                pLUMate.CollectEdgeuses(eu0);
                pLU.CollectEdgeuses(eu1);
            }
        }

        public void GetEdges(List<IwEdge> rEdges)
        {
            this.m_pLU.GetEdges(rEdges);
        }

        public IEnumerable<IwEdge> EnumerateEdges()
        {
            // The set drops repeats, so an edge the loop passes more than once is yielded once;
            // null edges are skipped.
            var uniqueEdges = new HashSet<IwEdge>();

            foreach (var edge in this.m_pLU.EnumerateEdges())
            {
                if (edge != null && uniqueEdges.Add(edge))
                    yield return edge;
            }
        }

        public IwFace Face
        {
            get
            {
                IwAssert.IsTrue(m_pLU != null);
                IwAssert.IsTrue(m_pLU.Faceuse != null);
                IwAssert.IsTrue(m_pLU.Faceuse.Face != null);
                return m_pLU.Faceuse.Face;
            }
        }

        public void GetLoopuses(out IwLoopuse rpLoopuseOfLoop1, out IwLoopuse rpLoopuseOfLoop2)
        {
            IwAssert.IsTrue(m_pLU != null);
            rpLoopuseOfLoop1 = m_pLU;
            rpLoopuseOfLoop2 = m_pLU.OtherLoopuse;
            IwAssert.IsTrue(rpLoopuseOfLoop2 != null);
        }

        public IEnumerable<IwLoopuse> EnumerateLoopuses()
        {
            yield return m_pLU;
            yield return m_pLU.OtherLoopuse;
        }

        public void GetVertices(List<IwVertex> rVertices)
        {
            m_pLU.GetVertices(rVertices);
        }

        public IEnumerable<IwVertex> EnumerateVertices()
        {
            foreach (var vertex in m_pLU.EnumerateVertices())
            {
                yield return vertex;
            }
        }

        public IwOrientationType LoopOrientation => m_pLU.Orientation;

        /// <summary>
        /// Both loopuses receive the same value, keeping the pair in agreement.
        /// </summary>
        public void SetLoopOrientation(IwOrientationType loopOrientation)
        {
            this.m_pLU.SetOrientation(loopOrientation);
            this.m_pLU.OtherLoopuse.SetOrientation(loopOrientation);
        }

        /// <summary>
        /// Only m_pLU is compared with the head of its own faceuse's loopuse list; the mate's
        /// position in its faceuse is not checked.
        /// </summary>
        public bool IsOuterLoop() => this.m_pLU.Faceuse.LoopuseList.ListHead == this.m_pLU;        

        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, in opts);
            // The mate is written right after m_pLU, and ReadFields reads the two references back
            // in this same order.
            writer.WriteReference(this.m_pLU, ERefType.eSoft);
            writer.WriteReference(this.m_pLU.m_pLUMate, ERefType.eSoft);
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, in opts);
            reader.ReadReference(this, _setLU);
            reader.ReadReference(this, _setTmpMateLoopuse);
        }

        public override SerializationType ObjectType() {
            return SerializationType.eLoop;
        }

        private IwLoopuse _tmpMateLoopuse;

        /// <summary>
        /// If the base step fails, nothing is linked and false is returned. Otherwise each loaded
        /// loopuse is pointed back at this loop, and when both exist they are made mates of each
        /// other. The temporary reference is cleared afterwards.
        /// </summary>
        public override bool OnInitReferences() {
            if (!base.OnInitReferences())
                return false;

            if (this.m_pLU != null) 
                this.m_pLU.m_pL = this;

            if (this._tmpMateLoopuse != null)
                this._tmpMateLoopuse.m_pL = this;

            if (this.m_pLU != null && this._tmpMateLoopuse != null)
            {
                this.m_pLU.m_pLUMate = this._tmpMateLoopuse;
                this._tmpMateLoopuse.m_pLUMate = this.m_pLU;
            }

            this._tmpMateLoopuse = null;

            return true;
        }

        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts) {
            return new IwLoop().Init(reader, in opts);
        }

        /// <summary>
        /// Reader callbacks: the first reference read becomes m_pLU, and the second is kept in
        /// _tmpMateLoopuse for OnInitReferences.
        /// </summary>
        static System.Action<IwObject, IwObject> _setLU              = (loop, obj) => (loop as IwLoop).m_pLU = obj as IwLoopuse;
        static System.Action<IwObject, IwObject> _setTmpMateLoopuse  = (loop, obj) => (loop as IwLoop)._tmpMateLoopuse = obj as IwLoopuse;
    }
}
