/*
 * Models a stack terminal product with nine attributes: a global id, an owner history, six
 * referenced attributes and an optional predefined type enum. The content hash, SameContent,
 * DeepHash and DeepEquals all leave out GlobalId and OwnerHistory, so two terminals that differ
 * only there count as equal in content. SameData is stricter and compares those two fields as
 * well. Spawn rejects a GlobalId already in the database and, unlike content-deduplicating spawns,
 * always adds a new object. SpawnDeepCopyTo remaps every reference into a target database, reuses
 * a deeply equal target object when one exists, and otherwise adds one, giving it a fresh guid if
 * the source guid is taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    //ENTITY IfcStackTerminal
    //SUBTYPE OF IfcFlowTerminal;
    //PredefinedType	: OPTIONAL IfcStackTerminalTypeEnum;
    //END_ENTITY;
    public sealed class IfcStackTerminal : IfcFlowTerminal
    {
        /// <summary>
        /// Optional enum attribute. When Data is not Value, the stored enum value is ignored by the
        /// hash computations below.
        /// </summary>
        public readonly Entry<IfcStackTerminalTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcStackTerminal;
        }

        /// <summary>
        /// Computes the content hash from the name-to-predefinedType arguments only, then registers
        /// the new object. Objects from the parser, AddCopyTo and UpdateWithGeometry all pass
        /// through here.
        /// </summary>
        public IfcStackTerminal(IfcDatabase database, IfcId id, 
            QGuid globalId_1, 
            Entry<IfcId> ownerHistory_2, 
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> objectType_5, 
            Entry<IfcId> objectPlacement_6, 
            Entry<IfcId> representation_7, 
            Entry<IfcId> tag_8, 
            Entry<IfcStackTerminalTypeEnum> predefinedType_9) : 
            
            this(database, id, 
                globalId_1, 
                ownerHistory_2, 
                name_3, 
                description_4, 
                objectType_5, 
                objectPlacement_6, 
                representation_7, 
                tag_8, 
                predefinedType_9,
                ComputeContentHash(
                    name_3, 
                    description_4, 
                    objectType_5, 
                    objectPlacement_6, 
                    representation_7, 
                    tag_8, 
                    predefinedType_9))
        {
            this.AddToDatabase();
        }

        /// <summary>
        /// Stores the fields without registering. This lets SpawnDeepCopyTo build an unregistered
        /// probe and pass a hash it has already computed.
        /// </summary>
        private IfcStackTerminal(IfcDatabase database, IfcId id, 
            QGuid globalId_1, 
            Entry<IfcId> ownerHistory_2, 
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> objectType_5, 
            Entry<IfcId> objectPlacement_6, 
            Entry<IfcId> representation_7, 
            Entry<IfcId> tag_8, 
            Entry<IfcStackTerminalTypeEnum> predefinedType_9,
            UInt32 contentHash) :
            
            base(database, id, 
                globalId_1, 
                ownerHistory_2, 
                name_3, 
                description_4, 
                objectType_5, 
                objectPlacement_6, 
                representation_7, 
                tag_8,
                contentHash)
        {
            this.PredefinedType = predefinedType_9;
        }
        
        public static IfcStackTerminal Spawn(IfcDatabase db, 
            QGuid globalId_1, 
            Entry<IfcId> ownerHistory_2, 
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> objectType_5, 
            Entry<IfcId> objectPlacement_6, 
            Entry<IfcId> representation_7, 
            Entry<IfcId> tag_8, 
            Entry<IfcStackTerminalTypeEnum> predefinedType_9)
        {
            // The guid check comes first: a GlobalId the database already knows throws instead of
            // creating a second product with that guid.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) 
                throw new Exception("IfcStackTerminal.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The id is one above the current maximum, and the object is registered by the public
            // constructor.
            return new IfcStackTerminal(db, new IfcId(db.MaxIfcId() + 1),  
                globalId_1, 
                ownerHistory_2, 
                name_3, 
                description_4, 
                objectType_5, 
                objectPlacement_6, 
                representation_7, 
                tag_8, 
                predefinedType_9);
        }

        /// <summary>
        /// The global id arrives separately, so positions 1 to 8 of data are read and data[0] is
        /// never parsed here. Any position beyond the list's end is parsed as "$".
        /// </summary>
        public static (bool success, IfcBase result) TryStackTerminalFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var success = true;
            string stringValue;

            stringValue = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStackTerminal " + ImportIO.ToIfcString(id) + 
                    " : Cannot parse Entry<IfcId> from " + stringValue);
                // After a parse failure, a null entry takes the value's place so the remaining
                // fields are still read and the object is still built and registered; the error
                // shows only in the returned flag and the logged message.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            stringValue = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStackTerminal " + ImportIO.ToIfcString(id) + 
                    " : Cannot parse Entry<IfcId> from " + stringValue);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            stringValue = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStackTerminal " + ImportIO.ToIfcString(id) + 
                    " : Cannot parse Entry<IfcId> from " + stringValue);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            stringValue = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStackTerminal " + ImportIO.ToIfcString(id) + 
                    " : Cannot parse Entry<IfcId> from " + stringValue);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            stringValue = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStackTerminal " + ImportIO.ToIfcString(id) + 
                    " : Cannot parse Entry<IfcId> from " + stringValue);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            stringValue = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStackTerminal " + ImportIO.ToIfcString(id) + 
                    " : Cannot parse Entry<IfcId> from " + stringValue);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            stringValue = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStackTerminal " + ImportIO.ToIfcString(id) + 
                    " : Cannot parse Entry<IfcId> from " + stringValue);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            stringValue = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcStackTerminalTypeEnum> predefinedType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStackTerminal " + ImportIO.ToIfcString(id) + 
                    " : Cannot parse Entry<Ifc4.IfcStackTerminalTypeEnum> from " + stringValue);
                // The enum fallback uses the NULL member together with DataEntry.Null.
                predefinedType_9 = new Entry<IfcStackTerminalTypeEnum>(DataEntry.Null, IfcStackTerminalTypeEnum.NULL);
            }

            return (success, new IfcStackTerminal(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }
        
        public override String ToString()
        {
            var builder ="";
            
            builder += ImportIO.ToIfcString(IfcId) + "= IFCSTACKTERMINAL";
            builder += "(";
            
            // The same value list the parser reads, written back in attribute order. The global id
            // goes first, formatted through the globally qualified ImportIO.
            builder += global::ImportIO.ToIfcString(GlobalId);
            builder += ",";
            builder += ImportIO.ToIfcString(OwnerHistory);
            builder += ",";
            // Name, Description, ObjectType and Tag are written through SelectToIfcString with the
            // database, while the other references use the plain ToIfcString overload.
            builder += ImportIO.SelectToIfcString(Name, Database);
            builder += ",";
            builder += ImportIO.SelectToIfcString(Description, Database);
            builder += ",";
            builder += ImportIO.SelectToIfcString(ObjectType, Database);
            builder += ",";
            builder += ImportIO.ToIfcString(ObjectPlacement);
            builder += ",";
            builder += ImportIO.ToIfcString(Representation);
            builder += ",";
            builder += ImportIO.SelectToIfcString(Tag, Database);
            builder += ",";
            builder += ImportIO.ToIfcString(PredefinedType);

            builder += ");";
            
            return builder;
        }

        /// <summary>
        /// Builds a terminal with the same IfcId and every other field kept, but with placement and
        /// representation replaced. A null id becomes a DataEntry.Null entry. The public
        /// constructor registers the result.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            return new IfcStackTerminal(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType,
                new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
                new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
                Tag, PredefinedType);
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every reference is translated through the id map. GlobalId and PredefinedType are
            // values and pass through unchanged.
            var ifcId = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            new IfcStackTerminal(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }
        
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Already-mapped sources return at once, so a terminal reached through several paths
            // is copied only once.
            if (map.ContainsKey(IfcId)) return;

            // Referenced entities are spawned into the target first, so the hash and the probe
            // below use target-side ids.
            var ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var objectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var objectPlacement = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var representation = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var tag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            
            // The source guid is kept unless the target already holds it, in which case a new guid
            // is taken from the target.
            var guid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId; 
            // The guid and owner history are not part of this hash, so candidates are found by
            // content alone.
            var contentHash = ComputeContentHash(name, description, objectType, objectPlacement, representation,
                tag, PredefinedType);
            // The probe has a null database and IfcId.Null, so building it does not register
            // anything.
            var existsOrReserve = target.ExistingIfcId(new IfcStackTerminal(null, IfcId.Null, 
                guid, ownerHistory, name, description, objectType, objectPlacement, representation,
                tag, PredefinedType, contentHash));
            if (existsOrReserve != null)
            {
                // Candidates are tried in ascending id order. The first one that is deeply equal,
                // including its add-ons, is reused, keeping its own guid.
                foreach (var id in existsOrReserve.OrderBy(x => x.Id))
                {
                    var src = (IfcStackTerminal) target.GetObject(id);
                    if (DeepEquals(thisAddOns, src, targetAddOns, false))
                    {
                        map.Add(IfcId, id);
                        return;
                    }
                }
            }

            // No match was found, so a new terminal is added one id above the target's maximum,
            // with the chosen guid.
            var add = new IfcStackTerminal(target, new IfcId(target.MaxIfcId() + 1), guid,
                ownerHistory, name, description, objectType, objectPlacement, representation,
                tag, PredefinedType, contentHash);
            add.AddToDatabase();
            // The mapping is recorded before add-ons are spawned, so later requests for this
            // source stop at the top check.
            map.Add(IfcId, add.IfcId);

            // A missing or null add-on list ends the copy. Otherwise each resolvable add-on is
            // spawned with the new id as its hook.
            if (!thisAddOns.TryGetValue(IfcId, out var list) || list == null) return;

            var addons = list
                .Select(id => Database.GetObject(id))
                .Where(x => x != null);

            foreach (var addOn in addons)
                addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, add.IfcId);
        }

        /// <summary>
        /// A stack terminal contributes nothing when spawned as another object's add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        
        public override bool SameData(IIfcBase item)
        {
            // Adds GlobalId and OwnerHistory on top of the content comparison.
            return item != null
                && item is IfcStackTerminal data
                && GlobalId == data.GlobalId
                && OwnerHistory == data.OwnerHistory
                && SameContent(data)
                ;
        }

        public override bool SameContent(IIfcBase item)
        {
            // Compares references by id and the enum entry directly, without following referenced
            // entities.
            return item != null
                   && item is IfcStackTerminal data
                   && Name == data.Name
                   && Description == data.Description
                   && ObjectType == data.ObjectType
                   && ObjectPlacement == data.ObjectPlacement
                   && Representation == data.Representation
                   && Tag == data.Tag
                   && PredefinedType == data.PredefinedType
                ;
        }

        /// <summary>
        /// GlobalId and OwnerHistory are deliberately not parameters, which matches SameContent's
        /// field set.
        /// </summary>
        private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcStackTerminalTypeEnum> predefinedType_9)
        {
            var crc = new Crc32();

            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            // The Data flag byte is always added, and the enum value only when Data is Value. For
            // example, two Null entries holding different stored enums hash the same.
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);

            return crc.Inverse;
        }
        
        /// <summary>
        /// The terminal attaches to no other object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            var crc = new Crc32();

            // Each reference contributes the deep hash of what it points to, so equal content
            // stored under different ids hashes alike; GlobalId and OwnerHistory are skipped.
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);

            // The add-on set of this IfcId is hashed as well; when there is no entry, null is
            // passed.
            var itemAddOns = addOns != null && addOns.TryGetValue(IfcId, out var t) ? t : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, itemAddOns, addOns, true));

            return crc.Inverse;
        }

        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, 
            Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcStackTerminal data)) return false;
            // Referenced attributes are compared deeply in declaration order, each returning false
            // at the first difference.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, data.Database, data.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, data.Database, data.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, data.Database, data.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, data.Database, data.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, data.Database, data.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, data.Database, data.Tag, itemAddOns)) return false;
            // The enum entry is compared directly as a value.
            if (PredefinedType != data.PredefinedType) return false;

            // Finally, the add-on sets of both objects, looked up by each one's own IfcId, must be
            // deeply equal.
            var thisAdd = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var t) ? t : null;
            var dataAdd = itemAddOns != null && itemAddOns.TryGetValue(data.IfcId, out var d) ? d : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAdd, thisAddOns, 
                data.Database, dataAdd, itemAddOns, true);
        }
    }
}
