using Teltazo.SolidsSharp.Brep;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Teltazo.SolidsSharp.Core
{
    //-------------------------------------------------------------------------
    // Class:: IwTopology
    /// <summary>
    ///  class that adds a little extra support to be in the topolog heirarchy. <br />
    /// Abstract base class for topological objects of Brep, can be used for implementing boolean algorithms,
    /// and as user index because of UserIndex1. <br />
    /// Unlike most topological classes, <see cref="IwTopology"/> classes and their derived classes are <b>NOT transactable</b> and
    /// have <b>no equivalent representation in the Hoops scene graph</b>. In short, <see cref="IwTopology"/> classes are for <b>algorithm support</b>
    /// and you should <b>not</b> save them into a transaction database.    <br />
    ///    <br />
    /// In general, you will not need to create instances of or derived from the IwTopology class. Its purpose is to
    /// encapsulate and contain topological objects.
    /// </summary>
    //-------------------------------------------------------------------------
    public abstract class IwTopology : IwAObject, IDisposable
    {
        /// <summary>
        /// Epoch when low bits of <see cref="_markerBits"/> were last updated.
        /// Being less than a bit's epoch in <see cref="_bitEpochs"/> means that bit is not to be trusted.
        /// </summary>
        private ulong _epochOfLastUpdate;

        /// <summary>
        /// This is used to mark a given topology object with the state of one or more
        /// algorithms. Each algorithm should obtain an ITopologyMarker via
        /// <see cref="GetMarker"/> and when it is complete, dispose of it. Many algorithms can be
        /// executing at the same time and they can be called recursively. Don't assume that
        /// two executions marking things are using the same set of bits or the same 
        /// <see cref="ITopologyMarker"/> in the free pool.
        /// NOTE: up to 8 algorithms can run simultaneously. The number of bits can be changed,
        /// but don't exceed 8.
        /// </summary>
        private byte _markerBits;

        /// <summary>
        /// The markers use bits of a byte, so this count must stay at 8 or below.
        /// </summary>
        private const int _numberOfBits = 8;

        private static ulong _globalEpoch = 0;
        private static readonly object _epochLock = new object();
        /// <summary>
        /// A marker bit on an object counts only while the object's epoch is at least that bit's
        /// epoch.
        /// </summary>
        private static ulong[] _bitEpochs = Enumerable.Range(0, _numberOfBits).Select(x => 0UL).ToArray();

        private static System.Collections.Concurrent.ConcurrentBag<BitEpochTopologyMarker> _freeMarkers;
        private static BitEpochTopologyMarker _globalMarker;

        /// <summary>
        /// We keep a bag of free bit epoch markers that we can give out. The number is only
        /// limited by the number of markerBits. Each instance can only be being used by 
        /// one thread.
        /// </summary>
        static IwTopology()
        {
            // Bit 0 is reserved for the global marker behind Mark, IsMarked and NewMark, and bits
            // 1 to 7 form the pool.
            _globalMarker = new BitEpochTopologyMarker(0);
            _globalMarker.SetBusy();
            _freeMarkers = new System.Collections.Concurrent.ConcurrentBag<BitEpochTopologyMarker>();
            foreach (int i in Enumerable.Range(1, _numberOfBits - 1))
            {
                _freeMarkers.Add(new BitEpochTopologyMarker(i));
            }
        }

        public static ITopologyMarker GetMarker()
        {
            BitEpochTopologyMarker marker;
            while (_freeMarkers.TryTake(out marker))
            {
                // Entries that are not free are dropped from the bag and the search moves on.
                if (!marker.IsFree) continue;

                marker.SetBusy();
                return marker;
            }

            // When all seven bits are taken, a HashSet marker is returned instead; it has no limit
            // and holds references to every marked object.
            return new HashSetTopologyMarker();
        }

        public static void NewMark()
        {
            // Bumping the epoch invalidates every bit-0 mark without visiting any object.
            _globalMarker.Reset();
        }

        public bool IsMarked()
        {
            return _globalMarker.IsMarked(this);
        }

        public void Mark()
        {
            _globalMarker.Mark(this);
        }

        public bool IsDisposed { get; protected set; }

        public virtual void Dispose()
        {
            IsDisposed = true;
        }

        public interface ITopologyMarker : IDisposable
        {
            void Mark(IwTopology topology);
            bool IsMarked(IwTopology topology);
            bool TryMark(IwTopology topology);
            void Reset();
        }

        public override void CopyNotification(IwAObject copy)
        {

            base.CopyNotification(copy);
            if (this != copy && copy is IwTopology)
            {
                var cp = (IwTopology)copy;
                // A copy starts unmarked, stamped with the current epoch, and inherits UserIndex1.
                cp._markerBits = 0;
                cp._epochOfLastUpdate = _globalEpoch;
                cp.UserIndex1 = this.UserIndex1;
            }
            return;
        }

        public override void SplitNotification(IwAObject part1, IwAObject part2)
        {

            base.SplitNotification(part1, part2);
            if (part1 != part2 && part1 is IwTopology && part2 is IwTopology)
            {
                var cp1 = (IwTopology)part1;
                var cp2 = (IwTopology)part2;

                if (this != cp1)
                {
                    // Each new part is reset the same way as a copy; a part that is this object
                    // keeps its marks.
                    cp1._markerBits = 0;
                    cp1._epochOfLastUpdate = _globalEpoch;
                    cp1.UserIndex1 = this.UserIndex1;
                }
                if (this != cp2)
                {
                    cp2._markerBits = 0;
                    cp2._epochOfLastUpdate = _globalEpoch;
                    cp2.UserIndex1 = this.UserIndex1;
                }
            }
        }

        public override void MergeNotification(IwAObject mergeResult)
        {
            base.MergeNotification(mergeResult);
            if (this != mergeResult && mergeResult is IwTopology)
            {
                var merge = (IwTopology)mergeResult;
                // A merge result is reset the same way as a copy.
                merge._markerBits = 0;
                merge._epochOfLastUpdate = _globalEpoch;
                merge.UserIndex1 = this.UserIndex1;
            }
            return;
        }


        /// <summary>
        /// an algorithm that needs trhee ways to  mark back to IwTopology,IwShell,IwBrep...
        /// (I dont expect many such cases, so doing the additon here is prefered perf tradeoff rather than addding additional interface, etc)
        /// </summary>
        public int UserIndex1 { get; set; }
        public virtual IwShell Shell { get => null; }
        public virtual IwBrep Brep { get => null; }

        protected IwTopology()
        {
        }

        private class HashSetTopologyMarker : ITopologyMarker
        {
            private HashSet<IwTopology> _marked = new HashSet<IwTopology>();

            public void Dispose() { }

            public bool IsMarked(IwTopology topology)
            {
                return NullCheck(topology) && _marked.Contains(topology);
            }

            public void Mark(IwTopology topology)
            {
                // A null argument throws NullReferenceException.
                NullCheck(topology);
                _marked.Add(topology);
            }

            public bool TryMark(IwTopology topology)
            {
                return NullCheck(topology) && _marked.Add(topology);
            }

            public void Reset()
            {
                _marked.Clear();
            }

            private bool NullCheck(IwTopology topo)
            {
                if (topo == null)
                    throw new NullReferenceException();
                return true;
            }
        }

        private class BitEpochTopologyMarker : ITopologyMarker
        {
            private readonly int _bitIndex;
            private readonly byte _mask;
            private bool _isFree;

            public void SetBusy()
            {
                _isFree = false;
            }

            public bool IsFree => _isFree;

            internal BitEpochTopologyMarker(int bitIndex)
            {
                _bitIndex = bitIndex;
                // Bit 0 gives mask 1 and bit 7 gives mask 128.
                _mask = (byte)(1 << _bitIndex);
                _isFree = true;
            }

            public void Dispose()
            {
                // Reset runs before the marker returns to the pool, so the next user sees nothing
                // marked.
                Reset();
                _freeMarkers.Add(this);
                _isFree = true;
            }

            public bool IsMarked(IwTopology topology)
            {
                // Both the epoch test and the bit test must hold, because a set bit older than the
                // marker's last reset is stale.
                return topology._epochOfLastUpdate >= _bitEpochs[_bitIndex]
                       && (topology._markerBits & _mask) > 0;
            }

            public void Mark(IwTopology topology)
            {
                // For a stale object, every bit whose epoch is newer than the object's is cleared.
                // For example, an object at epoch 3 loses bit 2 if bit 2 is at epoch 5.
                if (topology._epochOfLastUpdate < _bitEpochs[_bitIndex])
                {
                    // update this by zeroing other marker bits (e.g. four bits zeroed if we have eight different algorithms that can run interleaved)
                    // NOTE: might not be efficient, but you shouldn't be interleaving that many
                    for (int i = 0; i < _numberOfBits; i++)
                    {
                        if (topology._epochOfLastUpdate < _bitEpochs[i])
                            topology._markerBits &= (byte)~(1 << i);
                    }
                    // The object is stamped with this bit's epoch, not the global epoch, so other
                    // bits whose epochs are not newer remain valid.
                    topology._epochOfLastUpdate = _bitEpochs[_bitIndex];
                }
                topology._markerBits |= _mask;
            }

            public bool TryMark(IwTopology topology)
            {
                if (IsMarked(topology))
                    return false;
                else
                {
                    Mark(topology);
                    return true;
                }
            }

            public void Reset()
            {
                // Each reset takes a new global epoch, which is higher than every existing stamp,
                // so all earlier marks for this bit are invalidated.
                lock (_epochLock)
                {
                    _bitEpochs[_bitIndex] = ++_globalEpoch;
                }
            }
        }

    }
}
