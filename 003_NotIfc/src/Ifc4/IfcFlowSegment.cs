/*
 * Represents a flow segment entity held in an IfcDatabase, with eight attributes after its
 * GlobalId, all stored as Entry<IfcId> references. Instances come from parsing a record's data
 * list, from Spawn with a fresh id, or from copying into another database. The public constructor
 * adds each new instance to its database; the protected one does not. A content hash over Name
 * through Tag is used to look up candidate equals in a target database, which DeepEquals then
 * confirms. ToString writes the record back out in the same attribute order it was parsed in.
 */
using Obtevia;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace NotIfc.Ifc4 {
    public class IfcFlowSegment : IfcDistributionFlowElement 
	    {


        /// <summary>
        /// SameContent and DeepEquals check this id, so a subclass reporting another id never
        /// compares equal to a plain segment.
        /// </summary>
        public override IfcClassId ClassId()
            { return IfcClassId.IfcFlowSegment; }

        /// <summary>
        /// Computes the content hash from Name through Tag only, so GlobalId and OwnerHistory never
        /// affect it, then adds the finished object to database; every path through this
        /// constructor therefore registers an instance.
        /// </summary>
        public IfcFlowSegment( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8 ) : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8)) {
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not call AddToDatabase, which lets SpawnDeepCopyTo
        /// build an unregistered probe object or register a result itself.
        /// </summary>
        protected IfcFlowSegment( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash ) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {}

        public static IfcFlowSegment Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) {
            // A guid may appear once per database, and a duplicate throws before any id is taken.
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new System.Exception("IfcFlowSegment.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum, so a database whose highest id is 41
            // gives this object 42.
            return new IfcFlowSegment(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
        }

        /// <summary>
        /// data holds the record's attributes in order, and index 0 is skipped because the guid
        /// arrives already parsed as globalId_1.
        /// </summary>
        public static (bool, IfcBase) TryFlowSegmentFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) { 
            bool success = true;
            string s;
            // An index past the end of data is read as "$", so a record with 5 items gets "$" for
            // indices 5 to 7. A value that fails to parse is logged, sets success to false and is
            // replaced by a Null entry, so parsing continues past bad fields.
            s = (1 < data.Count ? data[1] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> i)) { success = false; Messages.Handle(Messages.Type.ERROR, "IfcFlowSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); i = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // ownerHistory_2
            s = (2 < data.Count ? data[2] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> k)) { success = false; Messages.Handle(Messages.Type.ERROR, "IfcFlowSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); k = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // name_3
            s = (3 < data.Count ? data[3] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> p)) { success = false; Messages.Handle(Messages.Type.ERROR, "IfcFlowSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); p = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // description_4
            s = (4 < data.Count ? data[4] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> s_)) { success = false; Messages.Handle(Messages.Type.ERROR, "IfcFlowSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); s_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // objectType_5
            s = (5 < data.Count ? data[5] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> t)) { success = false; Messages.Handle(Messages.Type.ERROR, "IfcFlowSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); t = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // objectPlacement_6
            s = (6 < data.Count ? data[6] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> u)) { success = false; Messages.Handle(Messages.Type.ERROR, "IfcFlowSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); u = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // representation_7
            s = (7 < data.Count ? data[7] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> v)) { success = false; Messages.Handle(Messages.Type.ERROR, "IfcFlowSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); v = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // tag_8
            // The object is built and added to the database even when success is false, so the
            // caller gets a partly null instance together with the flag.
            return (success, new IfcFlowSegment(database, id, globalId_1, i, k, p, s_, t, u, v));
        }

        public override string ToString() {
            // Name, Description, ObjectType and Tag are written through SelectToIfcString with the
            // database, while OwnerHistory, ObjectPlacement and Representation use plain
            // ToIfcString. The attribute order must match the parsing order in
            // TryFlowSegmentFromIfcString.
            return ((this.IfcId).ToIfcString()
                + "= IFCFLOWSEGMENT("
                + GlobalId.ToIfcString() + ","
                + OwnerHistory.ToIfcString() + "," 
                + Name.SelectToIfcString(Database) + "," 
                + Description.SelectToIfcString(Database) + "," 
                + ObjectType.SelectToIfcString(Database) + "," 
                + ObjectPlacement.ToIfcString() + "," 
                + Representation.ToIfcString() + "," 
                + Tag.SelectToIfcString(Database) +
                ");");
        }

        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) { 
            // Returns a new object under the same IfcId instead of changing this one, and the
            // public constructor adds it to Database. A null id becomes a Null entry and any other
            // id a Value entry, so passing a null placement clears that field.
            return new IfcFlowSegment(Database, this.IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>((objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value), objectPlacementId), new Entry<IfcId>((representationId.IsNull ? DataEntry.Null : DataEntry.Value), representationId), Tag); 
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() { 
            // A flow segment reports no references of its own beyond those the base type returns.
            return base.ReferencedIfcIds()
                ;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // Its own id and each referenced id are translated through map, while GlobalId is kept
            // as it is.
            IfcId id5 = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> ownerHistory = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name = Name.IfcIdCopy(map);
            Entry<IfcId> description = Description.IfcIdCopy(map);
            Entry<IfcId> objectType = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation = Representation.IfcIdCopy(map);
            Entry<IfcId> tag = Tag.IfcIdCopy(map);
            // The public constructor adds the copy to other, so nothing more is needed after this
            // line.
            var res = new IfcFlowSegment(other, id5, GlobalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            // An object already in map was copied or matched earlier, so the call does nothing and
            // shared objects are not copied twice.
            if (!map.ContainsKey(IfcId)) { 
                // Referenced objects are spawned first so these entries hold target ids, which
                // both the hash and the equality check below depend on.
                Entry<IfcId> ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> objectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> objectPlacement = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> representation = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> tag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // If target already holds this guid, a fresh one is drawn so the copy does not
                // clash with it.
                QGuid guid5 = ((target.GetIfcIdForGuid(GlobalId) != null) ? target.SpawnGuid() : GlobalId);
                uint h = ComputeContentHash(name, description, objectType, objectPlacement, representation, tag);
                // The probe has no database and a Null id and goes through the protected
                // constructor, so it is never registered. It only serves to look up objects in
                // target whose content matches.
                var dbInst2 = target.ExistingIfcId(new IfcFlowSegment(null, IfcId.Null, guid5, ownerHistory, name, description, objectType, objectPlacement, representation, tag, h));
                // Candidates are tried in ascending id order, so the lowest matching id wins. On a
                // match this object maps to that id and none of its add-ons are copied.
                if (dbInst2 != null) foreach (IfcId ifcId in (from x in dbInst2
                                                                orderby x.Id
                                                                select x)) {
                        var inst = (IfcFlowSegment)target.GetObject(ifcId);
                        if (this.DeepEquals(thisAddOns, inst, targetAddOns, false)) {
                            map.Add(IfcId, ifcId);
                            return;
                        }
                    }
                // With no match, a new object takes the next id in target, is registered, and is
                // put in map before its add-ons are copied so they can resolve this object.
                var res = new IfcFlowSegment(target, new IfcId(target.MaxIfcId() + 1), guid5, ownerHistory, name, description, objectType, objectPlacement, representation, tag, h);
                res.AddToDatabase();
                map.Add(IfcId, res.IfcId);
                // Add-ons listed for this id in thisAddOns are attached to the new object, and ids
                // that resolve to null in Database are skipped.
                if (thisAddOns.TryGetValue(IfcId, out List <IfcId> addonList) && addonList != null) foreach (var x in addonList.Select(id => Database.GetObject(id)).Where(x => (x != null))) {
                            x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, res.IfcId);
                        }

            }
        }

        /// <summary>
        /// Left empty because a flow segment is never attached to a host object, which matches the
        /// empty AddOnTo.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
        }

        /// <summary>
        /// Full equality requires GlobalId and OwnerHistory to match as well as the fields that
        /// SameContent compares.
        /// </summary>
        public override bool SameData(IIfcBase item) { 
            if (item is null) return false;
            if (!(item is IfcFlowSegment obj)) return false;
            if (GlobalId != obj.GlobalId) return false;
            if (OwnerHistory != obj.OwnerHistory) return false;
            return SameContent(obj);
        }

        /// <summary>
        /// Compares the same six fields the content hash covers, by entry rather than by the
        /// objects they point to. The ClassId test rejects subclasses that pass the type test.
        /// </summary>
        public override bool SameContent(IIfcBase item) { 
            if (item is null) return false;
            if (!(item is IfcFlowSegment obj)) return false;
            if (IfcClassId.IfcFlowSegment != obj.ClassId()) return false;
            if (Name != obj.Name) return false;
            if (Description != obj.Description) return false;
            if (ObjectType != obj.ObjectType) return false;
            if (ObjectPlacement != obj.ObjectPlacement) return false;
            if (Representation != obj.Representation) return false;
            if (Tag != obj.Tag) return false;
            return true;
        }

        /// <summary>
        /// Fields are added in a fixed order, so swapping two values changes the hash. GlobalId and
        /// OwnerHistory are left out, matching SameContent.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            return crc.Inverse;
        }

        /// <summary>
        /// Always empty, because this type does not hang off any host object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { 
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, this follows each reference into Database and hashes what it
        /// points to. It then folds in the hash of this object's add-on set, taken as null when
        /// addOns is null or has no entry for this id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            var addOnIds = ((addOns != null) && addOns.TryGetValue(this.IfcId, out List<IfcId> list)) ? list : null;
            crc.Add(Database.DeepHashExpressSet(addOnIds, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Compares referenced content across two databases, so objects with different ids in each
        /// can still be equal. Add-on sets are compared last; each is looked up by its own object's
        /// id and is null when absent.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) { 
            if (item is null) return false;
            if (!(item is IfcFlowSegment obj)) return false;
            if (IfcClassId.IfcFlowSegment != obj.ClassId()) return false;
            if (!Database.DeepEquals(Name, thisAddOns, obj.Database, obj.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, obj.Database, obj.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, obj.Database, obj.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, obj.Database, obj.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, obj.Database, obj.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, obj.Database, obj.Tag, itemAddOns)) return false;
            List<IfcId> thisAddOnIds = ((thisAddOns != null) && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOnsList)) ? thisAddOnsList : null;
            List<IfcId> itemAddOnIds = ((itemAddOns != null) && itemAddOns.TryGetValue(obj.IfcId, out List<IfcId> itemAddOnsList)) ? itemAddOnsList : null;
            return Database.DeepEqualsExpressSet(thisAddOnIds, thisAddOns, obj.Database, itemAddOnIds, itemAddOns, true);
        }

    }
}
