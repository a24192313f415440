/*
 * Represents one side of a face within a shell. It is a node in the shell's intrusive list and
 * owns its own intrusive list of loopuses, whose head is the outer loop and whose remaining
 * entries are inner loops. Edgeuse queries walk every loopuse in list order. Neighbour search
 * spreads across non-lamina edges through each edgeuse's Radial. Disposal unlinks the faceuse from
 * its shell before disposing its loopuses, and serialization re-inserts each loopuse as it is read
 * back.
 */
using Teltazo.SolidsSharp.Core;
using System.Collections.Generic;
using System.Linq;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwFaceuse : IwTopology, IIntrusiveListNode<IwFaceuse, IwShell>
    {		
        public IntrusiveList<IwFaceuse, IwShell>    List             { get; set; }
        public IwFaceuse                            NextListNode     { get; set; }	
        public IwFaceuse                            PreviousListNode { get; set; }

        internal                    IwFace      m_pF      = null;
        internal                    IwFaceuse   m_pFUMate = null;

        public IntrusiveList<IwLoopuse, IwFaceuse>  LoopuseList { get; private set; } = null;

        public IwLoopuse                 OuterLoopuse  => LoopuseList?.ListHead;
        public IwLoop                    OuterLoop     => OuterLoopuse?.Loop;
        /// <summary>
        /// Everything after the head of LoopuseList; yields nothing when the list is empty or null.
        /// </summary>
        public IEnumerable<IwLoopuse>    InnerLoopuses => LoopuseList?.Skip(1) ?? Enumerable.Empty<IwLoopuse>();
        public IEnumerable<IwLoop>       InnerLoops    => InnerLoopuses.Select(lu => lu.Loop);
        public int                       InnerLoopsCount => LoopuseList.Count - 1;

        internal IwOrientationType m_eOrientation = IwOrientationType.UnknownOrientation;

        public IwFaceuse() {
            LoopuseList = new IntrusiveList<IwLoopuse, IwFaceuse>(this);
        }

        public override void Dispose() {
            if (!IsDisposed) {
                // Shell is derived from List.Owner, so removal from the shell happens before the
                // node is handed to IntrusiveListExtensions.Dispose.
                if (Shell != null) {
                    Shell.Remove(this);
                }

                m_pF = null;
                m_pFUMate = null;
                LoopuseList.DisposeContents();
                IntrusiveListExtensions.Dispose<IwFaceuse, IwShell>(this);

                base.Dispose();
            }
        }

        // Collects all faces in same region.		
        public void CollectAdjacentFaceuses(List<IwFaceuse> rFaceuses)
        {		
            // Depth-first walk: faceuses is a stack of faces still to expand, and rFaceuses
            // doubles as the visited set. rFaceuses is therefore not cleared, and any faceuse
            // already in it is neither added again nor expanded. The walk itself never adds the
            // starting faceuse to rFaceuses.
            var faceuses = new List<IwFaceuse>(64);
            var edgeuses = new List<IwEdgeuse>(64);

            faceuses.Add(this); // At first, we collect this face.
            while(faceuses.Count > 0)
            {						
                IwFaceuse faceuse = faceuses[faceuses.Count - 1];				
                faceuses.RemoveLast();						  
                // GetEdgeuses clears the buffer first, so one list is reused for every popped
                // faceuse.
                faceuse.GetEdgeuses(edgeuses);
                for(var i = 0; i < edgeuses.Count; i++)
                {
                    IwEdgeuse edgeuse = edgeuses[i];						
                    // Lamina edges are not crossed; for any other edge, the radial edgeuse's
                    // faceuse is taken as the adjacent face.
                    if(!edgeuse.Edge.IsLamina()) 
                    {
                        IwFaceuse adjacentFaceuse = edgeuse.Radial.Faceuse;						

                        if(adjacentFaceuse != this) 
                        { // Avoid dead loop.														
                            if(!rFaceuses.Contains(adjacentFaceuse)) 
                            {	// Avoid duplicates.
                                faceuses.Add(adjacentFaceuse);	
                                rFaceuses.Add(adjacentFaceuse);
                            }
                        }
                    }
                }
            }
        }

        public override IwBrep Brep => Shell.Brep;

        /// <summary>
        /// Null while the faceuse is not linked into a shell's list.
        /// </summary>
        public override IwShell Shell => this.List?.Owner;

        public void GetLoopuses(List<IwLoopuse> rLoopuses)
        {
            this.LoopuseList.GetListObjects(rLoopuses);
        }

        public IntrusiveListEnumerable<IwLoopuse, IwFaceuse> EnumerateLoopuses() => this.LoopuseList.CreateEnumerable();

        public IwFace Face => this.m_pF;
        public IwFaceuse OtherFaceuse => this.m_pFUMate;

        /// <summary>
        /// Clears rEdgeuses and refills it with the edgeuses of every loopuse, starting with the
        /// head (outer) loopuse and following list order.
        /// </summary>
        public void GetEdgeuses(List<IwEdgeuse> rEdgeuses)
        {
            rEdgeuses.Clear();
            rEdgeuses.AddRange(this.EnumerateEdgeuses());
        }

        public IEnumerable<IwEdgeuse> EnumerateEdgeuses()
        {
            foreach (var loopuse in this.EnumerateLoopuses())
            {
                foreach (var edgeuse in loopuse.EnumerateEdgeuses())
                    yield return edgeuse;
            }
        }

        public int EdgeusesCount()
        {
            var count = 0;
            foreach (var loopuse in this.EnumerateLoopuses())
                count += loopuse.EdgeusesCount();
            return count;
        }

        public IwOrientationType Orientation => this.m_eOrientation;

        public override void Draw() => this.Draw(1);

        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts) {	
            base.WriteFields(writer, in opts);
            // Loopuses are written with ERefType.eOwner, which matches the ReadList call in
            // ReadFields.
            writer.WriteList((LoopuseList as IntrusiveList<IwLoopuse, IwFaceuse>).Select(listNode => listNode as IwObject).ToList(), ERefType.eOwner);
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts) {
            base.ReadFields(reader, in opts);
            // _addLoopUse receives this faceuse and each loopuse read back, and inserts it with
            // PostInsert to rebuild LoopuseList.
            reader.ReadList(this, _addLoopUse, ERefType.eOwner);
        }

        public override SerializationType ObjectType() {
            return SerializationType.eFaceuse;
        }

        /// <summary>
        /// Deserialization factory: the constructor already supplies an empty LoopuseList, and Init
        /// then fills the new faceuse from the reader.
        /// </summary>
        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts) {
            return new IwFaceuse().Init(reader, in opts);
        }

        static System.Action<IwObject, IwObject> _addLoopUse       = (faceUse, obj) => (faceUse as IwFaceuse).LoopuseList.PostInsert(obj as IwLoopuse);		
    }
}
