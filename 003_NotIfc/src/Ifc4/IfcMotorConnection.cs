/*
 * Models one motor-connection entity held in an IfcDatabase. It covers building it, parsing it
 * from a list of attribute strings, writing it back as text, swapping in new geometry, copying it
 * into another database, and comparing or hashing it. New objects come from Spawn, from
 * TryMotorConnectionFromIfcString, or from the copy methods. Each of these ends in a constructor,
 * and the public one computes a CRC content hash and registers the object through AddToDatabase.
 * The hash and SameContent both leave out GlobalId and OwnerHistory. SpawnDeepCopyTo uses that
 * hash and DeepEquals to reuse a matching object already in the target database, and it records
 * every old-to-new id pair in the shared map.
 */
using Obtevia;
using System;
using System.Linq;
using System.Collections.Generic;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Sealed entity that adds a single attribute, PredefinedType, to the ten inherited ones; every
    /// other attribute lives in the base class.
    /// </summary>
    public sealed class IfcMotorConnection : IfcEnergyConversionDevice
    {
        /// <summary>
        /// Entry pairs a DataEntry state with a value, so a null or unset type is told apart from a
        /// real enum member; it is assigned only in the private constructor.
        /// </summary>
        public readonly Entry<IfcMotorConnectionTypeEnum> PredefinedType;

        /// <summary>
        /// The class id lets shared database code find the concrete type without a type test.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcMotorConnection; }

        // Default constructor
        public IfcMotorConnection(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMotorConnectionTypeEnum> predefinedType_9)
        : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            // Only this constructor registers the object; the private one does not, so callers of
            // the private one must call AddToDatabase themselves when the object is meant to live
            // in the database.
            AddToDatabase();
        }

        // Content constructor
        private IfcMotorConnection(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMotorConnectionTypeEnum> predefinedType_9, uint contentHash)
        : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            // PredefinedType is assigned after the base constructor runs, so the base never sees
            // it; it reaches the hash only through contentHash, which was computed before the
            // call.
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Creates and registers a brand-new object, with its id set to one above the current
        /// maximum; for example, a database whose highest id is 41 gives the new object 42.
        /// </summary>
        public static IfcMotorConnection Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMotorConnectionTypeEnum> predefinedType_9)
        {
            // A GlobalId that already exists in the database is rejected with an exception, so no
            // two objects share one guid through this path.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception("IfcMotorConnection.Spawn : database already contains guid " + globalId_1.IfcGuid);
            var id = new IfcId(db.MaxIfcId() + 1);
            return new IfcMotorConnection(db, id,globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Parses attributes 2 to 9 from data[1] to data[8], since the guid at data[0] arrives
        /// already parsed as globalId_1. A list with only five items makes data[5] to data[8] read
        /// as "$". Each attribute that fails to parse is logged as an error, clears success, and is
        /// replaced by a null entry, and parsing goes on. The object is still built through the
        /// registering constructor and returned with the flag, so the caller decides what to do
        /// with a partial result.
        /// </summary>
        public static (bool, IfcBase) TryMotorConnectionFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // A missing trailing attribute is read as "$", the text that ImportIO parses for an
            // omitted value, so short lists are not treated as errors.
            var ifcString_2 = (1 < data.Count) ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            var success = true;
            if (!ImportIO.TryFromIfcString(ifcString_2, out ownerHistory_2))
            {
                success = false;
                // The fallback is an explicit null entry rather than a default value, so the
                // object stays valid and it still serializes as a null attribute.
                Messages.Handle(Messages.Type.Error, "IfcMotorConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString_2); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var ifcString_3 = (2 < data.Count) ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(ifcString_3, out name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMotorConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString_3); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var ifcString_4 = (3 < data.Count) ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(ifcString_4, out description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMotorConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString_4); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var ifcString_5 = (4 < data.Count) ? data[4] : "$";
            Entry<IfcId> objectType_5;
            if (!ImportIO.TryFromIfcString(ifcString_5, out objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMotorConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString_5); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var ifcString_6 = (5 < data.Count) ? data[5] : "$";
            Entry<IfcId> objectPlacement_6;
            if (!ImportIO.TryFromIfcString(ifcString_6, out objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMotorConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString_6); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var ifcString_7 = (6 < data.Count) ? data[6] : "$";
            Entry<IfcId> representation_7;
            if (!ImportIO.TryFromIfcString(ifcString_7, out representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMotorConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString_7); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var ifcString_8 = (7 < data.Count) ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(ifcString_8, out tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMotorConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString_8); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var ifcString_9 = (8 < data.Count) ? data[8] : "$";
            Entry<IfcMotorConnectionTypeEnum> predefinedType_9;
            if (!ImportIO.TryFromIfcString(ifcString_9, out predefinedType_9))
            {
                success = false;
                // The enum fallback pairs DataEntry.Null with the enum's NULL member, which keeps
                // it consistent with how the hash treats a null type.
                Messages.Handle(Messages.Type.Error, "IfcMotorConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcMotorConnectionTypeEnum> from " + ifcString_9); predefinedType_9 = new Entry<IfcMotorConnectionTypeEnum>(DataEntry.Null, IfcMotorConnectionTypeEnum.NULL);
            }

            // The object is built and registered even when success is false.
            return (success, new IfcMotorConnection(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// Writes the object as one instance line in the same attribute order that the parser and
        /// constructors use. Name, Description, ObjectType and Tag go through SelectToIfcString
        /// with the database, so the objects they point to are looked up there. The other
        /// references are written straight from their stored ids.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCMOTORCONNECTION("
                + global::ImportIO.ToIfcString(GlobalId) + ","
                + ImportIO.ToIfcString(OwnerHistory) + ","
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(Description, Database) + ","
                + ImportIO.SelectToIfcString(ObjectType, Database) + ","
                + ImportIO.ToIfcString(ObjectPlacement) + ","
                + ImportIO.ToIfcString(Representation) + ","
                + ImportIO.SelectToIfcString(Tag, Database) + ","
                + ImportIO.ToIfcString(PredefinedType)
                +");";
        }

        /// <summary>
        /// Returns a new instance with the same IfcId and GlobalId, and only the placement and
        /// representation replaced. Because it goes through the registering constructor, the
        /// content hash is worked out again, since both fields are part of it. A null id gives a
        /// DataEntry.Null entry instead of a value entry that holds a null id.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            var newObjectPlacement = new Entry<IfcId>(
                objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value,
                objectPlacementId);

            var newRepresentation = new Entry<IfcId>(
                representationId.IsNull ? DataEntry.Null : DataEntry.Value,
                representationId);

            return new IfcMotorConnection(
                Database,
                IfcId,
                GlobalId,
                OwnerHistory,
                Name,
                Description,
                ObjectType,
                newObjectPlacement,
                newRepresentation,
                Tag,
                PredefinedType);
        }

        /// <summary>
        /// PredefinedType is an enum and not a reference, so this type adds no ids beyond those the
        /// base reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds(); 
        }

        /// <summary>
        /// Every id attribute, and the object's own id, is translated through map; GlobalId and
        /// PredefinedType carry no ids, so they are copied unchanged. The registering constructor
        /// adds the copy to other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            // No addon to spawn

            new IfcMotorConnection(other, newIfcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }

        /// <summary>
        /// Does nothing if this object was already copied, so a shared object copied twice keeps
        /// one target id. Referenced objects are copied first, which means their target ids are
        /// known before the content hash is built. After that, an equal object already in the
        /// target is reused if there is one; if not, a new object is added and its add-ons are
        /// copied.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                
                // GUID
                var newGlobalId = (target.GetIfcIdForGuid(GlobalId) != null) ? target.SpawnGuid() : GlobalId;

                // Search existing
                var contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
                // This probe has no database and a null id, and it is built with the private
                // constructor, so it is never registered; it serves only as the key for the
                // content-hash lookup.
                var existing = target.ExistingIfcId(new IfcMotorConnection(null, IfcId.Null, newGlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash));
                if (existing != null && existing.Any())
                {
                    // Candidates with the same hash are checked in rising id order, so when
                    // several match, the one with the lowest id is always picked. DeepEquals then
                    // rules out hash collisions.
                    foreach (var id in existing.OrderBy(x => x.Id))
                    {
                        var item = (IfcMotorConnection)target.GetObject(id);
                        if (DeepEquals(thisAddOns, item, targetAddOns, false))
                        {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }

                // Not existing
                var newIfcId = new IfcId(target.MaxIfcId() + 1);
                var newItem = new IfcMotorConnection(target, newIfcId, newGlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash);
                // An explicit registration is needed because the private constructor, used here to
                // reuse the hash computed above, does not register the object.
                newItem.AddToDatabase();
                // The mapping is recorded before the add-ons are copied, so any add-on that points
                // back to this object resolves to the new id.
                map.Add(IfcId, newIfcId);

                if (thisAddOns.TryGetValue(IfcId, out var list))
                {
                    if (list != null)
                    {
                        // Add-on ids that have no object in the source database are skipped by the
                        // null filter, and each remaining add-on is hooked onto the new object's
                        // id.
                        foreach (var addOn in list.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newItem.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The body is empty because this type never attaches to another object, which matches the
        /// empty AddOnTo.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// SameData is a full identity check, comparing guid and owner history on top of every
        /// field that SameContent compares.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
                return false;
            var o = item as IfcMotorConnection;
            return o != null
                && GlobalId == o.GlobalId
                && OwnerHistory == o.OwnerHistory
                && SameContent(o);
        }

        /// <summary>
        /// Compares exactly the fields that ComputeContentHash covers, so two objects that are
        /// equal here also get equal content hashes.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            var o = item as IfcMotorConnection;
            return o != null
                && Name == o.Name
                && Description == o.Description
                && ObjectType == o.ObjectType
                && ObjectPlacement == o.ObjectPlacement
                && Representation == o.Representation
                && Tag == o.Tag
                && PredefinedType == o.PredefinedType;
        }

        /// <summary>
        /// The six reference entries are fed in first, followed by the enum's state byte. The value
        /// byte is added only when the state is Value, so a null type and a real member feed
        /// different bytes into the CRC.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMotorConnectionTypeEnum> predefinedType_9)
        {
            var crc = new Crc32();

            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
            {
                crc.Add((byte)predefinedType_9.Value);
            }

            return crc.Inverse;
        }

        /// <summary>
        /// Returns an empty list because this object attaches to nothing as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, this one follows each reference into the database and hashes
        /// what it points to, not the raw id. Equal structures stored under different ids in two
        /// databases therefore hash alike. The add-on set is hashed in as well.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                crc.Add((byte)PredefinedType.Value);
            }

            // When there is no add-on dictionary or no entry for this id, a null list is passed
            // on, and the database helper handles that case.
            var addOnList = (addOns != null && addOns.TryGetValue(IfcId, out var list)) ? list : null;
            crc.Add(Database.DeepHashExpressSet(addOnList, addOns, true));

            return crc.Inverse;
        }

        /// <summary>
        /// Compares the same fields in the same order as DeepHash and stops at the first mismatch.
        /// GlobalId and OwnerHistory are not compared, so a copy made with a fresh guid can still
        /// match its source.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;

            var other = item as IfcMotorConnection;
            if (other == null)
                return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;

            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;

            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
                return false;

            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns))
                return false;

            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns))
                return false;

            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
                return false;

            // PredefinedType holds no reference, so it is compared directly rather than followed
            // through the database.
            if (PredefinedType != other.PredefinedType)
                return false;

            var addOnList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var list)) ? list : null;
            var otherAddOnList = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherList)) ? otherList : null;
            // Objects whose fields all match are still unequal if the add-on sets hooked onto them
            // differ when compared deeply.
            if (!Database.DeepEqualsExpressSet(addOnList, thisAddOns, other.Database, otherAddOnList, itemAddOns, true))
                return false;
            return true;
        }
    }
}
