/*
 * Represents an edge that adds a parent-edge reference to the start and end references kept by the
 * edge base type. Having no global id, its identity is its content. Spawn therefore returns an
 * existing equal object instead of adding a duplicate, and SameData is the same test as
 * SameContent. The public constructor registers what it builds, the parser and AddCopyTo both go
 * through it, and the private constructor does not register.
 */
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcSubedge : IfcEdge
    {
        public readonly Entry<IfcId> ParentEdge;
        
        public override IfcClassId ClassId() => IfcClassId.IfcSubedge;
        
        /// <summary>
        /// Hashes the three references and registers the object under the given id.
        /// </summary>
        public IfcSubedge(IfcDatabase database, IfcId id, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> parentEdge_3) : this(database, id, edgeStart_1, edgeEnd_2, parentEdge_3, ComputeContentHash(edgeStart_1, edgeEnd_2, parentEdge_3))
        {
            AddToDatabase();
        }
        
        /// <summary>
        /// Skips registration, which lets Spawn build a probe with a null database and no id.
        /// </summary>
        private IfcSubedge(IfcDatabase database, IfcId id, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> parentEdge_3, UInt32 contentHash) : base(database, id, edgeStart_1, edgeEnd_2, contentHash)
        {
            ParentEdge = parentEdge_3;
        }
        
        /// <summary>Creates a new instance of IfcSubedge in <paramref name="db"/></summary>
        public static IfcSubedge Spawn(IfcDatabase db, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> parentEdge_3)
        {
            // The hash is computed once and shared by the probe and, when needed, by the new
            // object.
            var contentHash = ComputeContentHash(edgeStart_1, edgeEnd_2, parentEdge_3);
            // The probe is only used for lookup; a non-null result lists the ids of matching
            // objects already in db.
            var existing = db.ExistingIfcId(new IfcSubedge(null, IfcId.Null, edgeStart_1, edgeEnd_2, parentEdge_3, contentHash));
            if(existing != null)
            {
                // With several matches the lowest id wins, so matches 17 and 9 return object 9.
                return db.GetObject(new IfcId(existing.Select(x => x.Id).Min())) as IfcSubedge;
            }
            // With no match the next id is allocated, and AddToDatabase is called explicitly
            // because the private constructor skips it.
            var obj = new IfcSubedge(db, new IfcId(db.MaxIfcId() + 1), edgeStart_1, edgeEnd_2, parentEdge_3, contentHash);
            obj.AddToDatabase();
            return obj;
        }
        
        public static (bool valid, IfcBase value) TrySubedgeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string val;
            bool valid = true;
            // The three attributes are read from indices 0 to 2. A missing one is parsed as $, and
            // a failed one becomes a Null entry with a warning and clears valid.
            val = data.Count > 0 ? data[0] : "$";
            if(!ImportIO.TryFromIfcString(val, out Entry<IfcId> edgeStart_1))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSubedge {id.ToIfcString()} : Cannot parse Entry<IfcId> from {val}");
                edgeStart_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            val = data.Count > 1 ? data[1] : "$";
            if(!ImportIO.TryFromIfcString(val, out Entry<IfcId> edgeEnd_2))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSubedge {id.ToIfcString()} : Cannot parse Entry<IfcId> from {val}");
                edgeEnd_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            val = data.Count > 2 ? data[2] : "$";
            if(!ImportIO.TryFromIfcString(val, out Entry<IfcId> parentEdge_3))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSubedge {id.ToIfcString()} : Cannot parse Entry<IfcId> from {val}");
                parentEdge_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // Unlike Spawn, the parser does not look for an existing equal edge; it registers the
            // object under the given id.
            return (valid, new IfcSubedge(database, id, edgeStart_1, edgeEnd_2, parentEdge_3));
        }
        
        public override string ToString() => $"{IfcId.ToIfcString()}= IFCSUBEDGE({EdgeStart.ToIfcString()},{EdgeEnd.ToIfcString()},{ParentEdge.ToIfcString()});";
        
        /// <summary>
        /// Yields the base type's references first, then ParentEdge only when it is a Value with a
        /// non-null id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach(var x in base.ReferencedIfcIds())
            {
                yield return x;
            }
            if(ParentEdge.Data == DataEntry.Value)
            {
                var idVal = ParentEdge.Value;
                if(!idVal.IsNull)
                {
                    yield return ParentEdge.Value;
                }
            }
        }
        /// <summary>
        /// The object's own id and all three references are translated through map; the public
        /// constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copyId = IfcId.IfcIdCopy(map);
            var copyEdgeStart_1 = EdgeStart.IfcIdCopy(map);
            var copyEdgeEnd_2 = EdgeEnd.IfcIdCopy(map);
            var copyParentEdge_3 = ParentEdge.IfcIdCopy(map);
            new IfcSubedge(other, copyId, copyEdgeStart_1, copyEdgeEnd_2, copyParentEdge_3);
        }
        
        /// <summary>
        /// With no global id or owner history, full equality reduces to content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        
        public override bool SameContent(IIfcBase item)
        {
            if(item is IfcSubedge other)
            {
                return EdgeStart == other.EdgeStart &&
                EdgeEnd == other.EdgeEnd &&
                ParentEdge == other.ParentEdge;
            }
            return false;
        }
        
        /// <summary>
        /// Hashes the same three references, in the same order, that SameContent compares.
        /// </summary>
        private static UInt32 ComputeContentHash(Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> parentEdge_3)
        {
            var hash = new Obtevia.Crc32();
            ImportIO.Add(hash, edgeStart_1);
            ImportIO.Add(hash, edgeEnd_2);
            ImportIO.Add(hash, parentEdge_3);
            return hash.Inverse;
        }
            
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
            
        /// <summary>
        /// Follows each reference through the database, then hashes this object's add-on list,
        /// which is null when addOns is null or lacks this id.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, EdgeStart, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, EdgeEnd, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ParentEdge, addOns);
            var addOnsForThis = addOns == null ? null : (addOns.TryGetValue(IfcId, out var x) ? x : null);
            hash.Add(Database.DeepHashExpressSet(addOnsForThis, addOns, true));
            return hash.Inverse;
        }
        
        /// <summary>
        /// Compares the three references across both databases in order, stopping at the first
        /// difference, then compares the two add-on lists.
        /// </summary>
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if(item == null)
            {
                return false;
            }
            if(!(item is IfcSubedge other))
            {
                return false;
            }
            if(!Database.DeepEquals(EdgeStart, thisAddOns, other.Database, other.EdgeStart, itemAddOns))
            {
                return false;
            }
            if(!Database.DeepEquals(EdgeEnd, thisAddOns, other.Database, other.EdgeEnd, itemAddOns))
            {
                return false;
            }
            if(!Database.DeepEquals(ParentEdge, thisAddOns, other.Database, other.ParentEdge, itemAddOns))
            {
                return false;
            }
            var addOnsForThis = thisAddOns == null ? null : (thisAddOns.TryGetValue(IfcId, out var x) ? x : null);
            var addOnsForOther = itemAddOns == null ? null : (itemAddOns.TryGetValue(other.IfcId, out var y) ? y : null);
            return Database.DeepEqualsExpressSet(addOnsForThis, thisAddOns, other.Database, addOnsForOther, itemAddOns, true);
        }
    }
}
