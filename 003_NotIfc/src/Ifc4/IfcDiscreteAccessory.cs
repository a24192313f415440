/*
 * Represents an accessory element that carries a GlobalId, an owner history, six other referenced
 * entries and a predefined type enum. A new instance is keyed by its GUID: Spawn refuses a GUID
 * already in the database. The content hash, SameContent, DeepHash and DeepEquals all leave
 * GlobalId and OwnerHistory out, so accessories with different GUIDs can still match by content.
 * Import parses the fields one by one with fallbacks, and ToString writes them back in the same
 * order. SpawnDeepCopyTo first copies every referenced object into the target, then looks there
 * for a deep-equal accessory before creating one. Only the public constructor calls AddToDatabase.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcDiscreteAccessory : IfcElementComponent
    {
        
        /// <summary>
        /// The only attribute stored in this class. The other eight attributes go to the base
        /// constructor.
        /// </summary>
        public readonly Entry<IfcDiscreteAccessoryTypeEnum> PredefinedType;
        

        public override IfcClassId ClassId() => IfcClassId.IfcDiscreteAccessory;

        /// <summary>
        /// Hashes the content fields, which exclude GlobalId and OwnerHistory, then registers the
        /// object in the database.
        /// </summary>
        public IfcDiscreteAccessory(IfcDatabase database, IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcDiscreteAccessoryTypeEnum> predefinedType_9)
            : this(database, id,
            globalId_1,
            ownerHistory_2,
            name_3,
            description_4,
            objectType_5,
            objectPlacement_6,
            representation_7,
            tag_8,
            predefinedType_9,
                  ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }


        /// <summary>
        /// Builds the object without registering it. Callers use it for lookup probes with a null
        /// database and for objects they register explicitly afterwards.
        /// </summary>
        private IfcDiscreteAccessory(IfcDatabase database, IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcDiscreteAccessoryTypeEnum> predefinedType_9
            , uint contentHash)
            : base(database, id,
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
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Throws when the GUID already maps to an id, so this path never adds a GUID twice.
        /// Otherwise the object is created at MaxIfcId() + 1 and registered by the public
        /// constructor.
        /// </summary>
        public static IfcDiscreteAccessory Spawn(IfcDatabase db,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcDiscreteAccessoryTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcDiscreteAccessory.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }

            return new IfcDiscreteAccessory(db, new IfcId(db.MaxIfcId() + 1),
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
        /// Position 0 of data is not read here because the GUID arrives as a separate argument;
        /// positions 1 to 8 hold owner history through predefined type. A position past the end of
        /// data is read as "$". For example, a three-item list leaves positions 3 to 8 to be parsed
        /// from "$".
        /// </summary>
        public static (bool, IfcBase) TryDiscreteAccessoryFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var result = true;

            var write = data.Count > 1 ? data[1] : "$";
            // Each failed parse logs an error naming this id and the raw text, sets the result to
            // false and substitutes a null entry. The object is still built and registered even
            // when some fields fail.
            if (!ImportIO.TryFromIfcString(write, out Entry<IfcId> ownerHistory_2))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + write);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }


            write = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(write, out Entry<IfcId> name_3))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + write);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }


            write = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(write, out Entry<IfcId> description_4))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + write);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }


            write = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(write, out Entry<IfcId> objectType_5))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + write);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }


            write = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(write, out Entry<IfcId> objectPlacement_6))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + write);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }


            write = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(write, out Entry<IfcId> representation_7))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + write);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }


            write = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(write, out Entry<IfcId> tag_8))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + write);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }


            write = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(write, out Entry<IfcDiscreteAccessoryTypeEnum> predefinedType_9))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcDiscreteAccessoryTypeEnum> from " + write);
                // The enum fallback pairs DataEntry.Null with the NULL member instead of a null
                // id.
                predefinedType_9 = new Entry<IfcDiscreteAccessoryTypeEnum>(DataEntry.Null, IfcDiscreteAccessoryTypeEnum.NULL);
            }

            return (result, new IfcDiscreteAccessory(database, id, globalId_1,
                  ownerHistory_2,
                  name_3,
                  description_4,
                  objectType_5,
                  objectPlacement_6,
                  representation_7,
                  tag_8,
                  predefinedType_9));
        }


        /// <summary>
        /// Writes the attributes in the order the import reads them. Name, Description, ObjectType
        /// and Tag are written through SelectToIfcString with this database, the rest through
        /// ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCDISCRETEACCESSORY(" +
                    global::ImportIO.ToIfcString(GlobalId) + "," +
                    ImportIO.ToIfcString(OwnerHistory) + "," +
                    ImportIO.SelectToIfcString(Name, Database) + "," +
                    ImportIO.SelectToIfcString(Description, Database) + "," +
                    ImportIO.SelectToIfcString(ObjectType, Database) + "," +
                    ImportIO.ToIfcString(ObjectPlacement) + "," +
                    ImportIO.ToIfcString(Representation) + "," +
                    ImportIO.SelectToIfcString(Tag, Database) + "," +
                    ImportIO.ToIfcString(PredefinedType) + ");";
        }
        /// <summary>
        /// Returns a new accessory with the same database, IfcId and GUID that changes only
        /// placement and representation. The parameters come in the reverse of the constructor's
        /// order, so objectPlacementId is passed first. IfcId.Null becomes Entry(DataEntry.Null,
        /// IfcId.Null), and any other id becomes a Value entry. Because it is built through the
        /// public constructor, the result goes through AddToDatabase.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            return new IfcDiscreteAccessory(Database,
                                       IfcId,
                                       GlobalId,
                                       OwnerHistory,
                                       Name,
                                       Description,
                                       ObjectType,
                                       new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
                                       new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
                                       Tag,
                                       PredefinedType);
        }

        /// <summary>
        /// PredefinedType is an enum and adds no ids, so the base list is complete.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Remaps every referenced id through the map, while GlobalId and PredefinedType are copied
        /// unchanged. The new object registers itself in the other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_2copy = OwnerHistory.IfcIdCopy(map);
            var name_3copy = Name.IfcIdCopy(map);
            var description_4copy = Description.IfcIdCopy(map);
            var objectType_5copy = ObjectType.IfcIdCopy(map);
            var objectPlacement_6copy = ObjectPlacement.IfcIdCopy(map);
            var representation_7copy = Representation.IfcIdCopy(map);
            var tag_8copy = Tag.IfcIdCopy(map);
            





            new IfcDiscreteAccessory(other, id,
                  GlobalId,
                  ownerHistory_2copy,
                  name_3copy,
                  description_4copy,
                  objectType_5copy,
                  objectPlacement_6copy,
                  representation_7copy,
                  tag_8copy,
                  PredefinedType
                );
        }

        public override void SpawnDeepCopyTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Skips accessories already in the map, which also keeps map.Add from throwing on a
            // duplicate key.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced objects are spawned into the target first, so the hash and the probe
                // below use target ids instead of source ids.
                var ownerHistory_2copy = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3copy = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4copy = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectType_5copy = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectPlacement_6copy = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representation_7copy = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tag_8copy = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                // Keeps the GUID unless the target already uses it, in which case SpawnGuid
                // supplies a new one.
                var guidCopy = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                  // The GUID and the owner history copy are left out of the hash, matching the
                  // content-only lookup.
                  var hash = ComputeContentHash(
                 
                    name_3copy,
                    description_4copy,
                    objectType_5copy,
                    objectPlacement_6copy,
                    representation_7copy,
                    tag_8copy,
                        PredefinedType
                   );

                // This probe has a null database and exists only to carry the hash and fields for
                // the lookup. The private constructor keeps it out of the target.
                var entry = target.ExistingIfcId(new IfcDiscreteAccessory(null, IfcId.Null,
                    guidCopy,
                  ownerHistory_2copy,
                  name_3copy,
                  description_4copy,
                  objectType_5copy,
                  objectPlacement_6copy,
                  representation_7copy,
                  tag_8copy,
                  PredefinedType,
                  hash));
                // Hash matches are tried in ascending id order and reused only when DeepEquals
                // also holds, add-ons included. A reused match keeps its own GUID in the target.
                if (entry != null)
                {
                    foreach (var e in entry.OrderBy(x=>x.Id))
                    {
                        var ifc = (IfcDiscreteAccessory)target.GetObject(e);

                        if (DeepEquals(thisAddOns, ifc, targetAddOns, false))
                        {
                            map.Add(IfcId, e);
                            return;
                        }
                    }
                }

                // When nothing matches, the new accessory takes MaxIfcId() + 1 and the precomputed
                // hash. It is registered explicitly because the private constructor does not
                // register it.
                var item = new IfcDiscreteAccessory(target, new IfcId(target.MaxIfcId() + 1),
                    guidCopy,
                  ownerHistory_2copy,
                  name_3copy,
                  description_4copy,
                  objectType_5copy,
                  objectPlacement_6copy,
                  representation_7copy,
                  tag_8copy,
                  PredefinedType
                 , hash
                  );

                item.AddToDatabase();
                
                
                // The mapping is recorded before add-ons are spawned, so the add-ons see this
                // accessory as already copied.
                map.Add(IfcId, item.IfcId);

                // Add-ons recorded for this source id are spawned into the target and hooked to
                // the new item. Ids that resolve to no object are skipped.
                if (thisAddOns.TryGetValue(IfcId, out var subAddOns)) 
                {
                    if (subAddOns != null)
                    {
                        foreach (var a in subAddOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            a.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empty body, so spawning an accessory as an add-on of another object has no effect.
        /// </summary>
        public override void SpawnAddOnTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns,
            IfcId hookId)
        {
        }

        /// <summary>
        /// Adds GlobalId and OwnerHistory to the content check. The null and type tests are
        /// repeated inside SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return item != null
                && item is IfcDiscreteAccessory quart
                   && GlobalId == quart.GlobalId
                   && OwnerHistory == quart.OwnerHistory
                    && SameContent(item);
        }

        /// <summary>
        /// Compares the stored entries directly with == and does not follow the objects they
        /// reference; DeepEquals is the version that follows them.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return item != null
                 && item is IfcDiscreteAccessory quart
                   && Name == quart.Name
                   && Description == quart.Description
                   && ObjectType == quart.ObjectType
                   && ObjectPlacement == quart.ObjectPlacement
                   && Representation == quart.Representation
                   && Tag == quart.Tag
                   && PredefinedType == quart.PredefinedType
                ;
        }

        
        /// <summary>
        /// Covers only the content fields. The enum adds its Data flag as a byte and adds its value
        /// byte only when Data is Value. For example, a null entry adds one byte whatever value it
        /// stores, while a set entry adds two.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcDiscreteAccessoryTypeEnum> predefinedType_9)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(objectType_5);
            crc32.Add(objectPlacement_6);
            crc32.Add(representation_7);
            crc32.Add(tag_8);
                crc32.Add((byte)(predefinedType_9.Data));
                if (predefinedType_9.Data == DataEntry.Value)
                {
                    crc32.Add((byte)(predefinedType_9.Value));
                }
            return crc32.Inverse;
        }
        

        
        /// <summary>
        /// No hook ids are reported for an accessory.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Hashes each referenced entry deeply against this database and the add-on map, then the
        /// enum in the same flag-then-value form as ComputeContentHash. GlobalId and OwnerHistory
        /// are left out here too, which keeps the hash consistent with DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var h = new Crc32();
            h.AddDeepHash(Database, Name, addOns);
            h.AddDeepHash(Database, Description, addOns);
            h.AddDeepHash(Database, ObjectType, addOns);
            h.AddDeepHash(Database, ObjectPlacement, addOns);
            h.AddDeepHash(Database, Representation, addOns);
            h.AddDeepHash(Database, Tag, addOns);
                h.Add((byte)(PredefinedType.Data));
                if (PredefinedType.Data == DataEntry.Value)
                {
                    h.Add((byte)(PredefinedType.Value));
                }

            // A missing dictionary or id gives a null list, and the add-on set hash is taken over
            // that list.
            var subAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> t) ? t : null;

            h.Add(SharedDeepComparison.DeepHashExpressSet(Database, subAddOns, addOns, true));
            
            return h.Inverse;
        }

        /// <summary>
        /// Compares the referenced entries structurally across the two databases, each side using
        /// its own add-on dictionary, and returns at the first difference. The enum is compared
        /// with != and the add-on sets are checked last; GlobalId and OwnerHistory are not
        /// compared.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;

            if (!(item is IfcDiscreteAccessory that)) return false; 

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, that.Database, that.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, that.Database, that.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, that.Database, that.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, that.Database, that.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, that.Database, that.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, that.Database, that.Tag, itemAddOns)) return false;
            if (PredefinedType != that.PredefinedType) return false;

            // A missing dictionary or id gives a null list for that side, which the set comparison
            // receives as it is.
            var subAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> u) ? u : null;
            var thatAddOns = itemAddOns != null && itemAddOns.TryGetValue(that.IfcId, out List<IfcId> v) ? v : null;

            return SharedDeepComparison.DeepEqualsExpressSet(Database, subAddOns, thisAddOns, that.Database, thatAddOns, itemAddOns, true);
        }
    }
}
