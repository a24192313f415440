using System;
using System.Collections.Generic;
using System.Linq;

using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Brep
{
    /// <summary>
    /// A class that represents region of the brep.
    /// </summary>
    public class IwRegion : IwTopology, IIntrusiveListNode<IwRegion, IwBrep>
    {
        #region Public (In)Accessors

        /// <summary>
        /// Set by callers or by ReadFields; nothing in this class derives it from the shells.
        /// </summary>
        private bool m_bIsVoidRegion;

        // IIntrusiveListNode implementation:
        public IntrusiveList<IwRegion, IwBrep> List { get; set; }
        public IwRegion NextListNode { get; set; }
        public IwRegion PreviousListNode { get; set; }

        public IntrusiveList<IwShell, IwRegion> ShellList { get; private set; }

        public IwRegion()
        {
            // The shell list is owned by this region, so every shell inserted here reports this
            // region as its Region.
            ShellList = new(this);
        }


        public override void Dispose()
        {
            if(!IsDisposed)
            {
                // Shells go first so each detaches from this region's list while the region is
                // still intact.
                ShellList.DisposeContents();

                // Unlinks this region from its brep's list before the base dispose, so the brep
                // never holds a disposed node.
                IntrusiveListExtensions.Dispose<IwRegion, IwBrep>(this);
                base.Dispose();
            }
        }

        /// <summary>
        /// Gets the Brep to which this region belongs (null,if this region is "floating").
        /// </summary>
        public override IwBrep Brep => List?.Owner;

        /// <summary>
        /// Gets list of shells belonging to this region. Returns empty list if region has no shells.
        /// </summary>
        public List<IwShell> GetShells()
        {
            return ShellList.GetListObjects();
        }
        /// <summary>
        /// Retrieves number of shells belonging to this region.
        /// </summary>
        /// <returns>Number of shells belonging to this region.</returns>
        public int ShellsCount()
        {
            return ShellList.Count;
        }

        /// <summary>
        /// Enumerates shells of this region.
        /// </summary>
        /// <returns>Enumerable collection of shells.</returns>
        public IEnumerable<IwShell> EnumerateShells()
        {
            return ShellList;
        }


        /// <summary>
        /// Gets list of faces belonging to this region (inside of each shell).
        /// Returns empty list if region has no faces.
        /// </summary>
        public void GetFaces(List<IwFace> rFaces)
        {
            rFaces.Clear();
            rFaces.AddRange(EnumerateFaces());
        }

        /// <summary>
        /// Gets list of faces belonging to this region (inside of each shell).
        /// Returns empty list if region has no faces.
        /// </summary>
        public List<IwFace> GetFaces()
        {
            List<IwFace> faces = new();
            GetFaces(faces);

            return faces;
        }

        /// <summary>
        /// Enumerates faces belonging to this region (inside of each shell).
        /// </summary>
        public IEnumerable<IwFace> EnumerateFaces()
        {
            // Starts a new global mark pass; a face shared by two shells of this region is yielded
            // once. Because the pass is global, starting another mark pass while this iterator is
            // still being consumed can reset the marks and cause repeats.
            IwTopology.NewMark();

            foreach(IwShell shell in ShellList)
            {
                foreach(IwFace face in shell.EnumerateFaces())
                {
                    if(!face.IsMarked())
                    {
                        face.Mark();
                        yield return face;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if the region was marked as a void (traversed inward rather than outward).
        /// </summary>
        public bool IsVoidRegion
        {
            get => m_bIsVoidRegion;
            set => m_bIsVoidRegion = value;
        }
        #endregion

        #region Overridables
        /// <summary>
        /// Gets the identifying string of this IwRegion.
        /// </summary>
        public override string ToString()
        {
            // Sums face uses across shells; this can exceed the face count when both sides of a
            // face lie in this region.
            int cuCount = EnumerateShells().Select(s => s.ListCount).Sum();
            int fCount = EnumerateFaces().Count();
            bool isInfRegion = this == Brep?.InfiniteRegion;

            return $"Region : InfiniteRegion={isInfRegion}, IsVoidRegion={IsVoidRegion}, " + 
                   $"Shells={ShellList.Count}, Faces={fCount}, FaceUses={cuCount}";
        }

        /// <summary>
        /// Draws the shells of this region.
        /// </summary>
        public override void Draw()
        {
            List<IwShell> shells = GetShells();
            for(int i = 0; i < shells.Count; i++)
            {
                shells[i].Draw();
            }
        }
        #endregion

        #region Write/Read
        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, in opts);

            // write related shells:
            writer.WriteList(ShellList.Select(listNode => (IwObject)listNode).ToList(), ERefType.eOwner);

            // The void flag is written after the shell list, and ReadFields reads it in that same
            // order.
            writer.Write(m_bIsVoidRegion);
        }
        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, in opts);

            // shell list
            reader.ReadList(this, _addShell, ERefType.eOwner);

            // Must be read after the shell list to match the order WriteFields uses.
            m_bIsVoidRegion = reader.ReadBoolean();
        }
        public override SerializationType ObjectType()
        {
            return SerializationType.eRegion;
        }
        public new static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            return new IwRegion().Init(reader, in opts);
        }

        /// <summary>
        /// Shared static delegate so reading does not allocate a closure per region; the cast
        /// assumes the reader passes an IwRegion.
        /// </summary>
        static readonly Action<IwObject, IwObject> _addShell = (region, obj) =>
        {
            ((IwRegion)region).ShellList.PostInsert(obj as IwShell);
        };
        #endregion
    }
}
