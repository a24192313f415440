/*
 * Models a structural curve connection item that lives in an IfcDatabase and holds entry
 * references for owner history, name, description, object type, placement, representation, applied
 * condition and axis. Instances are built from parsed attribute strings, by Spawn, or by copying
 * into another database, and ToString writes them back in the same attribute order. Content hashes
 * and the SameContent, DeepHash and DeepEquals methods let a deep copy reuse an equal item that
 * already exists in the target instead of creating a duplicate. The public constructors add the
 * item to its database, while the private constructor only builds it.
 */
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcStructuralCurveConnection : IfcStructuralConnection
    {
        /// <summary>
        /// Reference to the axis item; it is the one attribute this class adds to those its base
        /// already carries.
        /// </summary>
        public readonly Entry<IfcId> Axis;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcStructuralCurveConnection;
        }


        /// <summary>
        /// Computes the content hash from every attribute except the global id and owner history,
        /// then registers the item through AddToDatabase. Any caller of this constructor therefore
        /// adds the item to `database` as a side effect.
        /// </summary>
        public IfcStructuralCurveConnection(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8, Entry<IfcId> axis_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, axis_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, axis_9))
        {
            AddToDatabase();
        }


        /// <summary>
        /// Builds the item without registering it. SpawnDeepCopyTo uses it to make a lookup probe
        /// with a null database and to create an item whose hash it has already computed.
        /// </summary>
        private IfcStructuralCurveConnection(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8, Entry<IfcId> axis_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, contentHash)
        {
            Axis = axis_9;
        }


        /// <summary>
        /// Rejects a global id that the database already maps to an item. Otherwise it takes the
        /// next free id, so a database whose highest id is 41 gets item 42.
        /// </summary>
        public static IfcStructuralCurveConnection Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8, Entry<IfcId> axis_9)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new System.Exception("IfcStructuralCurveConnection.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }

            return new IfcStructuralCurveConnection(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, axis_9);
        }


        /// <summary>
        /// Reads positional attributes in which index 0 holds the global id, already parsed into
        /// `globalId_1`, so parsing starts at index 1. For example, a list of 5 strings leaves
        /// indices 5 to 8 missing, and those parse as "$". A field that fails to parse logs an
        /// error, clears `valid` and falls back to a null entry, so every field is still tried. The
        /// item is then built through the public constructor, which adds it to the database even
        /// when `valid` is false.
        /// </summary>
        public static (bool ok, IfcBase item) TryStructuralCurveConnectionFromIfcString(IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            bool valid = true;
            string p;
            // A missing trailing attribute is read as "$", the IFC null marker, rather than
            // causing an index error.
            p = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> ownerHistory_2))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            p = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> name_3))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            p = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> description_4))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            p = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> objectType_5))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            p = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> objectPlacement_6))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            p = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> representation_7))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            p = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> appliedCondition_8))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
                appliedCondition_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            p = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> axis_9))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
                axis_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            // Parse failures do not stop construction; the caller learns of them only through
            // `ok`.
            return (valid, new IfcStructuralCurveConnection(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, axis_9));

        }


        /// <summary>
        /// Writes attributes in the same order that TryStructuralCurveConnectionFromIfcString reads
        /// them. Name, Description and ObjectType go through SelectToIfcString with the database,
        /// while the other references are written with plain ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALCURVECONNECTION(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.ToIfcString(AppliedCondition) + "," + ImportIO.ToIfcString(Axis) + ");";
        }


        /// <summary>
        /// The method takes representation before placement, but the constructor expects placement
        /// first, so the arguments are swapped on purpose here. A null id becomes a DataEntry.Null
        /// entry instead of a value entry that holds a null id. The public constructor is used, so
        /// the returned item goes through AddToDatabase with the same IfcId.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            return new IfcStructuralCurveConnection(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), AppliedCondition, Axis);
        }


        /// <summary>
        /// Yields the base class references first, then Axis, but only when Axis holds a value
        /// whose id is not null.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var e in base.ReferencedIfcIds())
            {
                yield return e;
            }

            if (Axis.Data == DataEntry.Value)
            {
                var r = Axis.Value;

                if (!r.IsNull)
                {
                    yield return Axis.Value;
                }
            }
        }


        /// <summary>
        /// Translates this item's id and every reference through `map` and creates the copy in
        /// `other` through the public constructor, which registers it there. The GlobalId is kept
        /// unchanged.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, IfcDatabase other)
        {
            var newId = IfcId.IfcIdCopy(map);
            var newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var newName_3 = Name.IfcIdCopy(map);
            var newDescription_4 = Description.IfcIdCopy(map);
            var newObjectType_5 = ObjectType.IfcIdCopy(map);
            var newObjectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var newRepresentation_7 = Representation.IfcIdCopy(map);
            var newAppliedCondition_8 = AppliedCondition.IfcIdCopy(map);
            var newAxis_9 = Axis.IfcIdCopy(map);
            new IfcStructuralCurveConnection(other, newId, GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newObjectType_5, newObjectPlacement_6, newRepresentation_7, newAppliedCondition_8, newAxis_9);
        }


        /// <summary>
        /// Recursive deep copy. If `map` already has this id, the copy is already done. Otherwise
        /// each reference is spawned first, so the attributes hold ids in `target`. An existing
        /// equal item is reused if one is found, and a new one is created only if not. Add-ons are
        /// spawned only for a newly created item.
        /// </summary>
        public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> targetAddOns)
        {
            if (map.ContainsKey(IfcId))
            {
                return;
            }

            // These calls may recursively add entries to `map`, so they must run before this
            // item's own id is recorded.
            var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var appliedCondition_8 = AppliedCondition.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var axis_9 = Axis.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // A guid already present in `target` is replaced with a fresh one, so the copy never
            // shares a guid with an unrelated item.
            var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue
                ? target.SpawnGuid()
                : GlobalId;
            // The hash uses the references after translation to `target` ids, so it can match
            // items that are already in `target`.
            var contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, axis_9);

            // The probe has no database and a null id. It only carries the attributes and hash
            // that ExistingIfcId uses to find candidates.
            var existing = target.ExistingIfcId(new IfcStructuralCurveConnection(null, NotIfc.IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, axis_9, contentHash));

            if (existing != null)
            {
                // Candidates are tried in ascending id order, so the choice among several equal
                // items is deterministic: the lowest matching id wins.
                foreach (var candidateId in existing.OrderBy(x => x.Id))
                {
                    var candidate = (IfcStructuralCurveConnection)target.GetObject(candidateId);

                    // DeepEquals compares this source item with a target item, each against its
                    // own add-on dictionary.
                    if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
                    {
                        map.Add(IfcId, candidateId);
                        return;
                    }
                }
            }

            // A new item takes the next id after the target's current highest id. It is added
            // explicitly because the private constructor does not register it.
            var item = new IfcStructuralCurveConnection(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, axis_9, contentHash);
            item.AddToDatabase();
            map.Add(IfcId, item.IfcId);

            // Add-ons listed for this item in the source are spawned in `target` and hooked onto
            // the new item's id. Add-on ids that do not resolve to an object in the source
            // database are skipped.
            if (thisAddOns.TryGetValue(IfcId, out System.Collections.Generic.List<NotIfc.IfcId> value) && value != null)
            {
                foreach (var addOn in value.Select(id => Database.GetObject(id)).Where(x => x != null))
                {
                    addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
                }
            }
        }


        /// <summary>
        /// The body is empty, so spawning this item as an add-on creates nothing in `target` and
        /// adds nothing to `map`.
        /// </summary>
        public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId)
        {
        }


        /// <summary>
        /// Requires the same type, GlobalId and OwnerHistory, then defers to SameContent for the
        /// rest.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if ((item is IfcStructuralCurveConnection itemAsThis) && GlobalId == itemAsThis.GlobalId && OwnerHistory == itemAsThis.OwnerHistory)
            {
                return SameContent(item);
            }

            return false;
        }

        /// <summary>
        /// Compares the seven content attributes with `==` and no database lookup. Unlike SameData,
        /// it ignores GlobalId and OwnerHistory, which matches the set of fields that
        /// ComputeContentHash uses.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcStructuralCurveConnection itemAsThis)
            {
                return (Name == itemAsThis.Name) && (Description == itemAsThis.Description) && (ObjectType == itemAsThis.ObjectType) && (ObjectPlacement == itemAsThis.ObjectPlacement) && (Representation == itemAsThis.Representation) && (AppliedCondition == itemAsThis.AppliedCondition) && (Axis == itemAsThis.Axis);
            }

            return false;
        }


        /// <summary>
        /// The fields are fed into the CRC in a fixed order, so swapping two references gives a
        /// different hash. Keep this order in step with the constructor argument order.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8, Entry<IfcId> axis_9)
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, appliedCondition_8);
            ImportIO.Add(crc, axis_9);
            return crc.Inverse;
        }


        /// <summary>
        /// This type hooks onto no other item, so it yields no ids.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }


        /// <summary>
        /// Unlike ComputeContentHash, each reference is hashed by following it through Database,
        /// and the hash of this item's add-on set is folded in last. A null `addOns` dictionary, or
        /// an item with no entry in it, passes a null list to the set hash.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, AppliedCondition, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Axis, addOns);

            System.Collections.Generic.List<IfcId> addOnIdList = (addOns != null && addOns.TryGetValue(IfcId, out var value))
                ? value
                : null;

            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIdList, addOns, true));

            return crc.Inverse;
        }


        /// <summary>
        /// Returns false at the first difference found. The attributes are checked in the same
        /// order DeepHash uses, each resolved in its own database. The add-on sets are compared
        /// last, each looked up by its own item's id in its own dictionary.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }

            var itemTyped = item as IfcStructuralCurveConnection;

            if (itemTyped == null)
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemTyped.Database, itemTyped.Name, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemTyped.Database, itemTyped.Description, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, itemTyped.Database, itemTyped.ObjectType, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, itemTyped.Database, itemTyped.ObjectPlacement, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, itemTyped.Database, itemTyped.Representation, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, AppliedCondition, thisAddOns, itemTyped.Database, itemTyped.AppliedCondition, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Axis, thisAddOns, itemTyped.Database, itemTyped.Axis, itemAddOns))
            {
                return false;
            }

            System.Collections.Generic.List<IfcId> thisAddOnIdList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisValue))
                ? thisValue
                : null;

            // The other item's add-ons are found under its own IfcId. Its id may differ from this
            // one, because the two can belong to different databases.
            System.Collections.Generic.List<IfcId> itemAddOnIdList = (itemAddOns != null && itemAddOns.TryGetValue(itemTyped.IfcId, out var itemValue))
                ? itemValue
                : null;

            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIdList, thisAddOns, itemTyped.Database, itemAddOnIdList, itemAddOns, true))
            {
                return false;
            }


            return true;
        }
    }
}
