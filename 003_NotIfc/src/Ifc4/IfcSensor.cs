/*
 * Represents a sensor entity held in an IfcDatabase. It can be read from a list of attribute
 * strings, written back as an IFCSENSOR line, and copied into another database. Instances come
 * from the public constructor, which computes a content hash and registers the object, or from
 * Spawn, which first allocates a fresh id. SpawnDeepCopyTo copies the referenced entities first
 * and reuses any deep-equal sensor already in the target. SameData, SameContent, DeepHash and
 * DeepEquals compare sensors at different depths.
 */
#nullable enable
using Obtevia;
using System;
using static Obtevia.Messages;
using System.Collections.Generic;
using System.Linq;
using ImportIO = global::ImportIO;
namespace NotIfc.Ifc4
{
    public sealed class IfcSensor:IfcDistributionControlElement
    {
        /// <summary>
        /// Hashed as the Data state byte, followed by the enum value byte only when Data is Value.
        /// </summary>
        public readonly Entry<IfcSensorTypeEnum> PredefinedType;
        public override IfcClassId ClassId() {return IfcClassId.IfcSensor;}
        /// <summary>
        /// The hash covers only the content attributes, not globalId or ownerHistory, and
        /// AddToDatabase runs after construction, so every sensor built through this constructor is
        /// registered in the given database.
        /// </summary>
        public IfcSensor(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSensorTypeEnum> predefinedType_9):this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) {AddToDatabase();}
        /// <summary>
        /// Only stores fields and does not register, which lets SpawnDeepCopyTo build an
        /// unregistered probe object and decide later whether to add a real instance.
        /// </summary>
        private IfcSensor(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSensorTypeEnum> predefinedType_9, uint contentHash):base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {this.PredefinedType=predefinedType_9;}
        /// <summary>
        /// Refuses a guid the database already maps to an id, then takes the next id after the
        /// current maximum, e.g. a maximum of 41 gives 42.
        /// </summary>
        public static IfcSensor Spawn(IfcDatabase db, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSensorTypeEnum> predefinedType_9) {
            if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcSensor.Spawn : database already contains guid "+ globalId_1.IfcGuid);
            return new IfcSensor(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }
        /// <summary>
        /// Index 0 of data is not read because the guid arrives separately; indices 1 to 8 map in
        /// order to owner history through predefined type. A failed field logs an Error, clears the
        /// flag and falls back to a Null entry, so a sensor is still built and returned.
        /// </summary>
        public static (bool, IfcBase) TrySensorFromIfcString(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, List<string> data)
        {
            bool all = true;
            string s;
            // Short lists are padded: with data.Count of 5, indices 5 to 8 are all read from "$".
            s = 1<data.Count? data[1]: "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) {all=false; Messages.Handle(Messages.Type.Error, $"IfcSensor {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
            s = 2<data.Count? data[2]: "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {all=false; Messages.Handle(Messages.Type.Error, $"IfcSensor {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
            s = 3<data.Count? data[3]: "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) {all=false; Messages.Handle(Messages.Type.Error, $"IfcSensor {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
            s = 4<data.Count? data[4]: "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) {all=false; Messages.Handle(Messages.Type.Error, $"IfcSensor {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
            s = 5<data.Count? data[5]: "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) {all=false; Messages.Handle(Messages.Type.Error, $"IfcSensor {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
            s = 6<data.Count? data[6]: "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) {all=false; Messages.Handle(Messages.Type.Error, $"IfcSensor {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
            s = 7<data.Count? data[7]: "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) {all=false; Messages.Handle(Messages.Type.Error, $"IfcSensor {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
            s = 8<data.Count? data[8]: "$";
            // The enum fallback uses IfcSensorTypeEnum.NULL with a Null state, matching the
            // Null-entry fallback of the id attributes.
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcSensorTypeEnum> predefinedType_9)) {all=false; Messages.Handle(Messages.Type.Error, $"IfcSensor {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcSensorTypeEnum> from {s}"); predefinedType_9 = new Entry<IfcSensorTypeEnum>(DataEntry.Null, IfcSensorTypeEnum.NULL);}
            // Built through the public constructor, so the sensor is registered even when the flag
            // is false.
            return (all, new IfcSensor(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }
        public override string ToString()
        {
            // Attribute order matches the parse order; Name, Description, ObjectType and Tag go
            // through SelectToIfcString with the database, the rest through ToIfcString.
            return ImportIO.ToIfcString(IfcId) + "= IFCSENSOR(" +
                   global::ImportIO.ToIfcString(GlobalId) + "," +
                   ImportIO.ToIfcString(OwnerHistory) + "," +
                   ImportIO.SelectToIfcString(Name, Database) + "," +
                   ImportIO.SelectToIfcString(Description, Database) + "," +
                   ImportIO.SelectToIfcString(ObjectType, Database) + "," +
                   ImportIO.ToIfcString(ObjectPlacement) + "," +
                   ImportIO.ToIfcString(Representation) + "," +
                   ImportIO.SelectToIfcString(Tag, Database) + "," +
                   ImportIO.ToIfcString(PredefinedType) +
                   ");";
        }
        /// <summary>
        /// Returns a new sensor with the same IfcId and the other attributes unchanged; a null id
        /// becomes an entry in the Null state instead of a Value entry.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) {
            return new IfcSensor(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull?DataEntry.Null:DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull?DataEntry.Null:DataEntry.Value, representationId), Tag, PredefinedType);}
        /// <summary>
        /// Yields only what the base class reports; the sensor adds no references of its own.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) yield return id;
        }
        /// <summary>
        /// Remaps each id through map, while GlobalId and PredefinedType are carried over
        /// unchanged. The new sensor registers itself in other through the public constructor, so
        /// nothing is returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
        {
            var ifcId = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            new IfcSensor(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) 
        {
            // An id already in map was copied earlier, which makes repeated calls do nothing and
            // stops shared references from being copied twice.
            if(!map.ContainsKey(IfcId))
            {
                // Referenced entities are spawned first, so their target ids exist before the
                // content hash and the lookup below use them.
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // The original guid is kept unless the target already uses it, in which case a
                // fresh guid is spawned.
                var globalId_1 = target.GetIfcIdForGuid(GlobalId)==null? GlobalId:target.SpawnGuid();
                var contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
                // The probe has a null database and IfcId.Null and is never registered; it only
                // asks the target for candidates matching this content.
                var ifcIds = target.ExistingIfcId(new IfcSensor(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash));
                if(ifcIds!=null){
                    // Candidates are sorted by Id so that, when several match, the lowest id is
                    // always the one reused.
                    var sortedIfcIds = ifcIds.OrderBy(x=> x.Id);
                    foreach(var ifcId in sortedIfcIds)
                    {
                        var t = (IfcSensor)target.GetObject(ifcId)!;
                        // The candidate is compared against this source sensor, including add-ons;
                        // the first match is mapped and nothing new is created.
                        if(DeepEquals(thisAddOns, t, targetAddOns, false))
                        {
                            map.Add(IfcId, ifcId);
                            return;
                        }
                    }
                }
                // With no match, the copy takes the next id after the target's maximum and is
                // registered explicitly, since the private constructor does not register.
                var s = new IfcSensor(target, new IfcId(target.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash);
                s.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned, so add-ons that refer
                // back to this sensor resolve to the new copy.
                map.Add(IfcId, s.IfcId);
                if(thisAddOns.TryGetValue(IfcId, out var addOns))
                {
                    if(addOns!=null)
                    {
                        // Add-on ids are resolved in the source database, ids with no object are
                        // skipped, and each add-on is hooked to the new sensor's id.
                        foreach(var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x!=null))
                        {
                            addOn!.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, s.IfcId);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A sensor is never itself an add-on, so there is nothing to attach.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) 
        {
        }

        /// <summary>
        /// Identity-level equality: the same guid and owner history on top of the content check.
        /// </summary>
        public override bool SameData(IIfcBase? item)
        {
            if(item!=null && item is IfcSensor o) 
            {
                return GlobalId==o.GlobalId && OwnerHistory==o.OwnerHistory && SameContent(o);
            }
            return false;
        }
        /// <summary>
        /// Compares the entries directly, so two sensors pointing to different but equivalent
        /// objects compare as different here.
        /// </summary>
        public override bool SameContent(IIfcBase? item) 
        {
            if(item!=null && item is IfcSensor o) 
            {
                return Name==o.Name && Description==o.Description && ObjectType==o.ObjectType && ObjectPlacement==o.ObjectPlacement && Representation==o.Representation && Tag==o.Tag && PredefinedType==o.PredefinedType;
            }
            return false;
        }
        /// <summary>
        /// Leaves out globalId and ownerHistory, so sensors that differ only in those share a hash,
        /// as ExistingIfcId lookups need.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSensorTypeEnum> predefinedType_9) 
        {
            var crc = new Obtevia.Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            // A Null type adds one byte and a Value type adds two, so a Null entry and a Value
            // entry never feed the same bytes.
            crc.Add((byte)predefinedType_9.Data);
            if(predefinedType_9.Data==DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }
        /// <summary>
        /// Returns nothing, since a sensor hooks onto no other entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }
        /// <summary>
        /// Follows the referenced entities through AddDeepHash instead of hashing raw ids, then
        /// mixes in the hash of this sensor's add-on set; owner history and guid are left out.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data); if(PredefinedType.Data==DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            // With no add-on dictionary, or no entry for this id, a null set is hashed.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, (addOns!=null && addOns.TryGetValue(IfcId, out var a_)? a_:null), addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Compares across two databases by following each reference and stops at the first
        /// mismatch; guid and owner history are not compared.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if(item==null) return false;
            if(!(item is IfcSensor o)) return false;
            if(!Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            if(!Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
            if(!Database.DeepEquals(ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns)) return false;
            if(!Database.DeepEquals(ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns)) return false;
            if(!Database.DeepEquals(Representation, thisAddOns, o.Database, o.Representation, itemAddOns)) return false;
            if(!Database.DeepEquals(Tag, thisAddOns, o.Database, o.Tag, itemAddOns)) return false;
            if(PredefinedType!=o.PredefinedType) return false;
            // A missing dictionary or entry gives a null add-on list on that side before the two
            // sets are compared.
            var a_0 = (thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out var a_0__)? a_0__:null);
            var a_1 = (itemAddOns!=null && itemAddOns.TryGetValue(o.IfcId, out var a_1__)? a_1__:null);
            return SharedDeepComparison.DeepEqualsExpressSet(Database, a_0, thisAddOns, o.Database, a_1, itemAddOns, true);
        }
    }
}
