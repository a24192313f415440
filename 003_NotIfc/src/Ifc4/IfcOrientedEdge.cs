/*
 * Represents an edge built on another edge element plus a boolean orientation, on top of the start
 * and end references held by IfcEdge. The parser and AddCopyTo create objects through the
 * registering public constructor. Spawn and SpawnDeepCopyTo first look for existing entries
 * sharing the CRC32 content hash. The orientation is a plain value: it is passed unchanged between
 * databases and compared directly, while the three references go through the map and the deep
 * comparison helpers. The type is never an add-on of another object, but other objects may hang
 * add-ons on it.
 */
using Obtevia;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
namespace NotIfc.Ifc4
{
    #region IfcOrientedEdge
    public sealed class IfcOrientedEdge : IfcEdge
    {
        #region IfcOrientedEdge Fields
        /// <summary>
        /// Id of the edge this oriented edge is based on; a Null id is skipped when references are
        /// listed.
        /// </summary>
        public readonly Entry<IfcId> EdgeElement;
        /// <summary>
        /// Passed unchanged between databases; on a parse failure it becomes a Null entry holding
        /// false.
        /// </summary>
        public readonly Entry<bool> Orientation;
        #endregion
        #region IfcOrientedEdge Constructors
        public override IfcClassId ClassId() => IfcClassId.IfcOrientedEdge;
        /// <summary>
        /// Computes the content hash and registers the object in database; used by the parser and
        /// AddCopyTo.
        /// </summary>
        public IfcOrientedEdge(IfcDatabase database, IfcId id, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> edgeElement_3, Entry<bool> orientation_4) : this(database, id, edgeStart_1, edgeEnd_2, edgeElement_3, orientation_4, ComputeContentHash(edgeStart_1, edgeEnd_2, edgeElement_3, orientation_4))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Does not register the object; Spawn and SpawnDeepCopyTo call it with a null database for
        /// a lookup probe, or with a real database followed by AddToDatabase.
        /// </summary>
        IfcOrientedEdge(IfcDatabase database, IfcId id, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> edgeElement_3, Entry<bool> orientation_4, uint contentHash) : base(database, id, edgeStart_1, edgeEnd_2, contentHash)
        {
            this.EdgeElement = edgeElement_3;
            this.Orientation = orientation_4;
        }
        #endregion
        #region IfcOrientedEdge Methods
        /// <summary>This Spawn method checks that an indentical IfcOrientedEdge is not already in the database.
        /// If that is the case, the found identical entry is returned. Otherwise, this IfcOrientedEdge is added to the database.</summary>
        public static IfcOrientedEdge Spawn(IfcDatabase db, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> edgeElement_3, Entry<bool> orientation_4)
        {
            var contentHash = ComputeContentHash(edgeStart_1, edgeEnd_2, edgeElement_3, orientation_4);
            // The probe only serves as the lookup key; among the candidates the smallest id is
            // returned, e.g. ids 9 and 15 give object 9.
            var others = db.ExistingIfcId(new IfcOrientedEdge(null, IfcId.Null, edgeStart_1, edgeEnd_2, edgeElement_3, orientation_4, contentHash));
            if (others != null)
            {
                return ((IfcOrientedEdge)db.GetObject(new IfcId(others.Select(x => x.Id).Min())));
            }
            // The new id is one above the database maximum; AddToDatabase is needed because this
            // constructor does not register.
            var item = new IfcOrientedEdge(db, new IfcId(db.MaxIfcId() + 1), edgeStart_1, edgeEnd_2, edgeElement_3, orientation_4, contentHash);
            item.AddToDatabase();
            return item;
        }
        #endregion
        #region IfcOrientedEdge Parser
        /// <summary>
        /// Reads the four attributes by position, using "$" for any missing one. A failure logs an
        /// error and substitutes a Null entry, but parsing continues, so the object is always
        /// constructed and registered. The returned bool is false if any attribute failed.
        /// </summary>
        public static (bool, IfcBase) TryOrientedEdgeFromIfcString(IfcDatabase database, IfcId id, QGuid g, List<string> data)
        {
            bool success = true;
            var i_edgeStart_1 = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(i_edgeStart_1, out Entry<IfcId> edgeStart_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcOrientedEdge " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_edgeStart_1);
                edgeStart_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var i_edgeEnd_2 = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(i_edgeEnd_2, out Entry<IfcId> edgeEnd_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcOrientedEdge " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_edgeEnd_2);
                edgeEnd_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var i_edgeElement_3 = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(i_edgeElement_3, out Entry<IfcId> edgeElement_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcOrientedEdge " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_edgeElement_3);
                edgeElement_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var i_orientation_4 = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(i_orientation_4, out Entry<bool> orientation_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcOrientedEdge " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + i_orientation_4);
                orientation_4 = new Entry<bool>(DataEntry.Null, false);
            }
            return (success, new IfcOrientedEdge(database, id, edgeStart_1, edgeEnd_2, edgeElement_3, orientation_4));
        }
        #endregion
        #region IfcOrientedEdge ToStringMethods
        /// <summary>
        /// Attribute order matches the parser: start, end, edge element, orientation.
        /// </summary>
        public override string ToString() => this.IfcId.ToIfcString() + "= IFCORIENTEDEDGE(" + this.EdgeStart.ToIfcString() + "," + this.EdgeEnd.ToIfcString() + "," + EdgeElement.ToIfcString() + "," + Orientation.ToIfcString() + ");";
        #endregion
        #region IfcOrientedEdge CopyMethods
        /// <summary>
        /// Base references come first, then EdgeElement if it holds a non-null id; Orientation
        /// holds no id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var referenced in base.ReferencedIfcIds())
            {
                yield return referenced;
            }
            if (EdgeElement.Data == DataEntry.Value)
            {
                var id = EdgeElement.Value;
                if (!id.IsNull)
                {
                    yield return EdgeElement.Value;
                }
            }
        }
        /// <summary>The copy does not content check</summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Ids go through IfcIdCopy with map while Orientation is passed unchanged; the copy is
            // registered in other with no content lookup.
            var this_IfcId_h = this.IfcId.IfcIdCopy(map);
            var this_EdgeStart_h = this.EdgeStart.IfcIdCopy(map);
            var this_EdgeEnd_h = this.EdgeEnd.IfcIdCopy(map);
            var this_EdgeElement_h = this.EdgeElement.IfcIdCopy(map);
            new IfcOrientedEdge(other, this_IfcId_h, this_EdgeStart_h, this_EdgeEnd_h, this_EdgeElement_h, this.Orientation);
        }
        /// <summary>The deep spawn validates all the content before adding a copy.</summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Objects that are already mapped are skipped, so repeated visits cannot create
            // duplicates.
            if (!map.ContainsKey(this.IfcId))
            {
                // The three references are spawned first, so the hash and the probe use target
                // ids.
                var this_EdgeStart_h = this.EdgeStart.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var this_EdgeEnd_h = this.EdgeEnd.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var this_EdgeElement_h = this.EdgeElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var contentHash = ComputeContentHash(this_EdgeStart_h, this_EdgeEnd_h, this_EdgeElement_h, this.Orientation);
                // Candidates sharing the hash are tried in ascending id order, and the first that
                // passes DeepEquals is mapped and reused.
                var others = target.ExistingIfcId(new IfcOrientedEdge(null, IfcId.Null, this_EdgeStart_h, this_EdgeEnd_h, this_EdgeElement_h, this.Orientation, contentHash));
                if (others != null)
                {
                    foreach (var otherId in others.OrderBy(x => x.Id))
                    {
                        var other = ((IfcOrientedEdge)target.GetObject(otherId));
                        if (this.DeepEquals(thisAddOns, other, targetAddOns, false))
                        {
                            map.Add(this.IfcId, otherId);
                            return;
                        }
                    }
                }
                // Otherwise a new object with id MaxIfcId()+1 is added and mapped before add-ons
                // are copied, so the add-ons can resolve this edge through map.
                var new_item = new IfcOrientedEdge(target, new IfcId(target.MaxIfcId() + 1), this_EdgeStart_h, this_EdgeEnd_h, this_EdgeElement_h, this.Orientation, contentHash);
                new_item.AddToDatabase();
                map.Add(this.IfcId, new_item.IfcId);
                // Each source add-on of this edge is spawned with the new target id as its hook;
                // ids with no object are skipped.
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId>? ids))
                {
                    if (ids != null)
                    {
                        foreach (var item in ids.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, new_item.IfcId);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Does nothing: AddOnTo reports no hooks for this type, so it is never copied as an add-on
        /// of another object.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        #endregion
        #region IfcOrientedEdge EqualityMethods
        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase? item)
        {
            if (item != null)
            {
                if (item is IfcOrientedEdge other)
                {
                    // All four fields must be equal by ==; null or another type gives false.
                    return (EdgeStart == other.EdgeStart) && (EdgeEnd == other.EdgeEnd) && (EdgeElement == other.EdgeElement) && (Orientation == other.Orientation);
                }
            }
            return false;
        }
        /// <summary>
        /// CRC32 over the four fields in attribute order; identical inputs give the same value in
        /// the constructors, Spawn and SpawnDeepCopyTo.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> edgeElement_3, Entry<bool> orientation_4)
        {
            Crc32 crc = new Crc32();

            ImportIO.Add(crc, edgeStart_1);
            ImportIO.Add(crc, edgeEnd_2);
            ImportIO.Add(crc, edgeElement_3);
            ImportIO.Add(crc, orientation_4);;
            return crc.Inverse;
        }

        #endregion
        #region IfcOrientedEdge DeepEqualityMethods
        /// <summary>
        /// No hooks: an oriented edge is not an add-on of any other object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {             
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// References are hashed deeply and Orientation as a plain value, then this edge's own
        /// add-ons as one set with callAsAddOn true. Here callAsAddOn changes nothing, since no
        /// field links back to a hook.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();

            ImportDeepComparison.AddDeepHash(crc, Database, EdgeStart, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, EdgeEnd, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, EdgeElement, addOns);
            ImportIO.Add(crc, Orientation);;
            var List = addOns != null && addOns.TryGetValue(this.IfcId, out var addOn) ? addOn : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, List, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Stops at the first mismatch. The three references are compared deeply across the two
        /// databases and Orientation directly, then both objects' add-on lists are compared as
        /// sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (item is not IfcOrientedEdge other) return false;

            if (!ImportDeepComparison.DeepEquals(Database, EdgeStart, thisAddOns, other.Database, other.EdgeStart, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, EdgeEnd, thisAddOns, other.Database, other.EdgeEnd, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, EdgeElement, thisAddOns, other.Database, other.EdgeElement, itemAddOns))
                return false;
            if (this.Orientation != other.Orientation) return false;
            var currentList = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var currentAddOn) ? currentAddOn : null;
            var otherList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherAddOn) ? otherAddOn : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, currentList, thisAddOns, other.Database, otherList, itemAddOns, true))
                return false;
            return true;
        }

        #endregion
    }
    #endregion
}
