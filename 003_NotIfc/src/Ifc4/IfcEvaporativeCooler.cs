/*
 * Represents an evaporative cooler entity in an in-memory IFC database: it holds references to
 * other entities plus a predefined type enum, and can be parsed from attribute strings, written
 * back as a STEP-style line, copied into another database, and compared shallowly or structurally.
 * The public constructor computes a CRC32 content hash over every attribute except global id and
 * owner history and registers the object, while the private constructor takes a ready hash and
 * skips registration. Spawn and SpawnDeepCopyTo give new objects the id MaxIfcId()+1 of their
 * database. A deep copy spawns referenced entities first, reuses an existing structurally equal
 * object when one is found, and records the old-to-new id pair in the shared map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using Guid = System.Guid;
using static ImportIO;

namespace NotIfc.Ifc4
{
    public sealed class IfcEvaporativeCooler : IfcEnergyConversionDevice
    {
        /// <summary>
        /// The one attribute stored on this class; the other attributes are passed to the base
        /// constructor.
        /// </summary>
        public readonly Entry<IfcEvaporativeCoolerTypeEnum> PredefinedType;

        public override IfcClassId ClassId() => IfcClassId.IfcEvaporativeCooler;

        /// <summary>
        /// The hash leaves out globalId and ownerHistory, so two coolers differing only in those
        /// get the same hash, matching what SameContent compares.
        /// </summary>
        public IfcEvaporativeCooler(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEvaporativeCoolerTypeEnum> predefinedType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            // Registration happens only on this path; the private constructor leaves it to the
            // caller.
            AddToDatabase();
        }

        /// <summary>
        /// Used by SpawnDeepCopyTo both for an unregistered lookup probe with a null database and
        /// for the real copy, which is registered explicitly afterwards.
        /// </summary>
        private IfcEvaporativeCooler(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEvaporativeCoolerTypeEnum> predefinedType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        public static IfcEvaporativeCooler Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEvaporativeCoolerTypeEnum> predefinedType_9)
        {
            // A duplicate guid throws instead of returning the existing object.
            if(db.GetIfcIdForGuid(globalId_1) != null)
                throw new System.Exception("IfcEvaporativeCooler.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the database's current maximum.
            return new IfcEvaporativeCooler(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }
        /// <summary>
        /// data[0] is not read here because the global id arrives separately; indices 1 to 8 map to
        /// owner history through predefined type. Each failed field logs a warning and is replaced
        /// by a null entry, and the object is still built and registered through the public
        /// constructor; the returned flag is false if any field failed.
        /// </summary>
        public static (bool, IfcBase) TryEvaporativeCoolerFromIfcString(
                     IfcDatabase database,   IfcId id,   QGuid globalId_1,    List<string> data)
        {
            var parseData = true;
            string s;
            // Absent trailing entries are read as "$"; with five entries, indices 5 to 8 all take
            // "$".
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> data_2)) {
        parseData = false;
        Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcEvaporativeCooler " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
      data_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> data_3)) {
        parseData = false;
        Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcEvaporativeCooler " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
      data_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> data_4)) {
        parseData = false;
        Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcEvaporativeCooler " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
      data_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> data_5)) {
        parseData = false;
        Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcEvaporativeCooler " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
      data_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> data_6)) {
        parseData = false;
        Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcEvaporativeCooler " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
      data_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> data_7)) {
        parseData = false;
        Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcEvaporativeCooler " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
      data_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> data_8)) {
        parseData = false;
        Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcEvaporativeCooler " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
      data_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 8 < data.Count ? data[8] : "$";
            // The enum field falls back to the NULL member rather than an id.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcEvaporativeCoolerTypeEnum> data_9)) {
        parseData = false;
        Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcEvaporativeCooler " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcEvaporativeCoolerTypeEnum> from " + s);
      data_9 = new Entry<IfcEvaporativeCoolerTypeEnum>(DataEntry.Null, IfcEvaporativeCoolerTypeEnum.NULL);
            }
            // Built even when parseData is false, so a partly parsed cooler still enters the
            // database.
            return (parseData, new IfcEvaporativeCooler(database, id, globalId_1, data_2, data_3, data_4, data_5, data_6, data_7, data_8, data_9));
        }

        /// <summary>
        /// Attributes are written in the same order the parser reads them; Name, Description,
        /// ObjectType and Tag go through SelectToIfcString with the database, the rest through
        /// plain ToIfcString.
        /// </summary>
        public override string ToString() => this.IfcId.ToIfcString() +"= IFCEVAPORATIVECOOLER(" +GlobalId.ToIfcString()										+"," 
										+OwnerHistory.ToIfcString()										+"," 
										+Name.SelectToIfcString(Database)										+"," 
										+Description.SelectToIfcString(Database)										+"," 
										+ObjectType.SelectToIfcString(Database)										+"," 
										+ObjectPlacement.ToIfcString()										+"," 
										+Representation.ToIfcString()										+"," 
										+Tag.SelectToIfcString(Database)										+"," 
										+PredefinedType.ToIfcString()					+");";
/// <summary>
/// Returns a new cooler with the same id and guid but the given placement and representation; a
/// null id becomes a Null entry, any other a Value entry. The public constructor recomputes the
/// hash and calls AddToDatabase.
/// </summary>
public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) => new IfcEvaporativeCooler(Database, 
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
        /// <summary>
        /// The enum attribute holds no id, so only the base references are reported.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
        /// <summary>
        /// Translates this object's id and every reference through the map and builds the copy in
        /// the other database, keeping GlobalId and PredefinedType as they are; the public
        /// constructor registers it there.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var IfcId__ = IfcId.IfcIdCopy(map);
            var OwnerHistory__ = ImportExtensions.IfcIdCopy(OwnerHistory,map);
            var Name__ = ImportExtensions.IfcIdCopy(Name,map);
            var Description__ = ImportExtensions.IfcIdCopy(Description,map);
            var ObjectType__ = ImportExtensions.IfcIdCopy(ObjectType,map);
            var ObjectPlacement__ = ImportExtensions.IfcIdCopy(ObjectPlacement,map);
            var Representation__ = ImportExtensions.IfcIdCopy(Representation,map);
            var Tag__ = ImportExtensions.IfcIdCopy(Tag,map);
            var target = new IfcEvaporativeCooler(other, 
        IfcId__, 
        GlobalId, 
        OwnerHistory__, 
        Name__, 
        Description__, 
        ObjectType__, 
        ObjectPlacement__, 
        Representation__, 
        Tag__, 
        PredefinedType);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An entity reached through several references is copied only once.
            if (map.ContainsKey(IfcId)) return;
            // Referenced entities are spawned before this one so their target ids exist when the
            // hash and the candidate object are built.
            Entry<IfcId> OwnerHistory__ = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> Name__ = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> Description__ = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> ObjectType__ = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> ObjectPlacement__ = ImportExtensions.IfcIdSpawn(ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> Representation__ = ImportExtensions.IfcIdSpawn(Representation, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> Tag__ = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
            // The guid is kept unless the target already uses it, in which case a fresh one is
            // spawned.
            QGuid globalId = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
            var contentHash = ComputeContentHash(Name__, Description__, ObjectType__, ObjectPlacement__, Representation__, Tag__, PredefinedType);
            // The probe has no database and a Null id and is never registered; it exists only to
            // look up target objects with the same content.
            var existing = target.ExistingIfcId(new IfcEvaporativeCooler(null, IfcId.Null, globalId, OwnerHistory__, Name__, Description__, ObjectType__, ObjectPlacement__, Representation__, Tag__, PredefinedType, contentHash));
            if(existing != null)
            {
                // Candidates are checked in ascending id order, so the lowest structurally equal
                // id is reused.
                foreach(var item in existing.OrderBy(x=>x.Id))
                {
                    var same = (IfcEvaporativeCooler) target.GetObject(item);
                    // A content match is accepted only if referenced structures and add-ons are
                    // also deeply equal.
                    if(DeepEquals(thisAddOns, same, targetAddOns, false))
                    {
                        map.Add(IfcId, item);
                        return;
                    }
                }
            }
            // Reuses the hash computed above instead of recomputing it, then registers explicitly.
            var targetObject = new IfcEvaporativeCooler(
                target, 
                new IfcId(target.MaxIfcId() + 1), 
                globalId, 
                OwnerHistory__, 
                Name__, 
                Description__, 
                ObjectType__, 
                ObjectPlacement__, 
                Representation__, 
                Tag__, 
                PredefinedType, 
                contentHash
            );
            targetObject.AddToDatabase();
            // The mapping is recorded before add-ons are spawned so that they can resolve this
            // object's new id.
            map.Add(IfcId, targetObject.IfcId);
            // add AddOns to target
            if(thisAddOns.TryGetValue(IfcId, out var addOnsList) && addOnsList != null)
            {
                // Add-on ids that no longer resolve to an object are skipped.
                foreach (var item in addOnsList.Select(id => Database.GetObject(id)).Where(x=>x != null))
                {
                    item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, targetObject.IfcId);
                }
            }
        }

        /// <summary>
        /// Does nothing: a cooler attaches no data to a hook object, consistent with AddOnTo
        /// returning nothing.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        /// <summary>
        /// Adds guid and owner history equality to the content comparison.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if(item is IfcEvaporativeCooler other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
                return SameContent(other);
            return false;
        }

        /// <summary>
        /// Compares entries directly, so references count as equal only when they hold the same
        /// ids, not merely equal referenced objects.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if(item is IfcEvaporativeCooler other && 
                Name == other.Name && 
                Description == other.Description && 
                ObjectType == other.ObjectType && 
                ObjectPlacement == other.ObjectPlacement && 
                Representation == other.Representation && 
                Tag == other.Tag && 
                PredefinedType == other.PredefinedType
            )
                return true;
            return false;
        }
        /// <summary>
        /// For the enum, the Data flag byte is always added and the value byte only when Data is
        /// Value, so a null entry and a value entry never feed the same bytes.
        /// </summary>
        private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEvaporativeCoolerTypeEnum> predefinedType_9)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            crc.Add((Byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                crc.Add((Byte)predefinedType_9.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// A cooler is never an add-on of another entity here.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Unlike ComputeContentHash, each reference is hashed by following it into the database,
        /// so equal structures with different ids can hash alike; the hash of this object's add-on
        /// set is appended last.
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
            crc.Add((Byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((Byte)PredefinedType.Value);

            // Null when no add-on map is given or this id has no entry.
            List<IfcId> addOn = addOns != null && addOns.TryGetValue(IfcId, out var value) ? value : null;
          
            crc.Add(Database.DeepHashExpressSet(addOn, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Returns false on a null item or a different type, then compares each reference
        /// structurally across the two databases, stopping at the first difference, before
        /// comparing the enum directly.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            IfcEvaporativeCooler other = item as IfcEvaporativeCooler;
            if (other == null) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            if (PredefinedType != other.PredefinedType) return false;

            // Each side looks up its own add-ons in its own map under its own id.
            var addOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var value1) ? value1 : null;
            var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var value2) ? value2 : null;

            // The final result rests on the add-on sets, which may be null when either side has
            // none.
            return Database.DeepEqualsExpressSet(addOn, thisAddOns, other.Database, itemAddOn, itemAddOns, true);
        }
    }
}
