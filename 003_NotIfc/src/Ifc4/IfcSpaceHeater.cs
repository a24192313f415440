/*
 * Holds one IFC4 space heater record in an IfcDatabase and moves it between text, databases and
 * comparisons. Records are parsed from a list of field strings or spawned with a fresh id. The
 * public constructor first computes a content hash over every field except GlobalId and
 * OwnerHistory, then registers the object with its database. ToString writes the fields in the
 * same order the parser reads them. Deep copying passes referenced entries into a target database
 * through a shared id map and reuses a target object whose deep content matches; the hash and
 * equality methods cover the same seven fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcSpaceHeater : IfcFlowTerminal
    {
        #region VARIABLES

        /// <summary>
        /// The only field this class adds to those inherited from IfcFlowTerminal; it is an enum
        /// entry rather than an id, so it never refers to another object and copies pass it through
        /// unchanged.
        /// </summary>
        public readonly Entry<IfcSpaceHeaterTypeEnum> PredefinedType;

        #endregion


        #region IfcBase

        public override IfcClassId ClassId() => IfcClassId.IfcSpaceHeater;

        #endregion


        #region Constructor

        /// <summary>
        /// Inserts an object to an database table. Methods IfcId, GlobalId, OwnerHistory, Name, Description,
        /// ObjectType, ObjectPlacement, Representation and Tag have been inherited from IfcFlowTerminal.
        /// Parameter database is target database. Parameter id is id of this IfcSpaceHeater.
        /// Parameter globalId_1 is of datatype IfcGloballyUniqueId.
        /// Parameter ownerHistory_2 is of datatype IfcOwnerHistory.
        /// Parameter name_3 is of datatype Entry<IfcLabel>.
        /// Parameter description_4 is of datatype Entry<IfcText>.
        /// Parameter objectType_5 is of datatype Entry<IfcLabel>.
        /// Parameter objectPlacement_6 is of datatype Entry<IfcObjectPlacement>.
        /// Parameter representation_7 is of datatype Entry<IfcProductRepresentation>.
        /// Parameter tag_8 is of datatype Entry<IfcIdentifier>.
        /// Parameter predefinedType_9 is of datatype Entry<IfcSpaceHeaterTypeEnum>.
        /// </summary>
        public IfcSpaceHeater(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
            Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7,
            Entry<IfcId> tag_8, Entry<IfcSpaceHeaterTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2,
            name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9,
            ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            // Runs only after the private constructor and the base have stored every field and the
            // content hash, so the database receives a fully built object. Every caller of this
            // public constructor (Spawn, parsing, UpdateWithGeometry, AddCopyTo) therefore
            // registers its result.
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the object. SpawnDeepCopyTo uses it for a throwaway lookup probe and
        /// for a copy it registers itself, passing a hash it has already computed.
        /// </summary>
        private IfcSpaceHeater(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
            Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7,
            Entry<IfcId> tag_8, Entry<IfcSpaceHeaterTypeEnum> predefinedType_9, uint contentHash) : base(database,
            id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8,
            contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// This methods spawns a new IfcSpaceHeater object. This methods first check if guid already exists in target
        /// database and throws if it does. This methods will generate a new unique id for id.
        /// Parameter db is of datatype IfcDatabase.
        /// Parameter globalId_1 is of datatype IfcGloballyUniqueId.
        /// Parameter ownerHistory_2 is of datatype IfcOwnerHistory.
        /// Parameter name_3 is of datatype Entry<IfcLabel>.
        /// Parameter description_4 is of datatype Entry<IfcText>.
        /// Parameter objectType_5 is of datatype Entry<IfcLabel>.
        /// Parameter objectPlacement_6 is of datatype Entry<IfcObjectPlacement>.
        /// Parameter representation_7 is of datatype Entry<IfcProductRepresentation>.
        /// Parameter tag_8 is of datatype Entry<IfcIdentifier>.
        /// Parameter predefinedType_9 is of datatype Entry<IfcSpaceHeaterTypeEnum>.
        /// </summary>
        public static IfcSpaceHeater Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
            Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7,
            Entry<IfcId> tag_8, Entry<IfcSpaceHeaterTypeEnum> predefinedType_9)
        {
            // Refuses a GUID that is already present, so one GUID never maps to two ids in the
            // same database.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcSpaceHeater.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one above the current maximum. For example, if the highest id is 41,
            // the heater gets 42.
            return new IfcSpaceHeater(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3,
                description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Parses fields 1 to 8 of data independently. A field that fails to parse is logged as an
        /// error, replaced by a Null entry and turns result to false. The object is still built
        /// and, through the public constructor, registered, so a partly broken record is kept
        /// rather than dropped. Index 0 is not read here; the GUID comes in as globalId_1.
        /// </summary>
        public static (bool result, IfcBase value) TrySpaceHeaterFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            var valueString = "";
            var result = true;

            // A list shorter than the field index yields "$", the unset marker, so trailing fields
            // that are missing still parse to Null entries. For a list of 5 items, indices 5 to 8
            // all read "$".
            valueString = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> ownerHistory_2))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcSpaceHeater " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + valueString);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            valueString = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> name_3))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcSpaceHeater " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + valueString);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            valueString = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> description_4))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcSpaceHeater " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + valueString);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            valueString = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> objectType_5))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcSpaceHeater " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + valueString);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            valueString = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> objectPlacement_6))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcSpaceHeater " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + valueString);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            valueString = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> representation_7))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcSpaceHeater " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + valueString);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            valueString = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> tag_8))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcSpaceHeater " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + valueString);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            valueString = 8 < data.Count ? data[8] : "$";
            // This is the only field parsed as an enum entry, so its fallback uses
            // IfcSpaceHeaterTypeEnum.NULL instead of IfcId.Null.
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcSpaceHeaterTypeEnum> predefinedType_9))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcSpaceHeater " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcSpaceHeaterTypeEnum> from " + valueString);
                predefinedType_9 = new Entry<IfcSpaceHeaterTypeEnum>(DataEntry.Null, IfcSpaceHeaterTypeEnum.NULL);
            }

            return (result, new IfcSpaceHeater(database, id, globalId_1, ownerHistory_2, name_3,
                description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        #endregion


        #region Methods

        /// <summary>
        /// Emits the record as a single text line with the fields in parse order. Name,
        /// Description, ObjectType and Tag go through SelectToIfcString with the database, while
        /// the plain id and enum fields use ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId)
              + "= IFCSPACEHEATER("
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
        /// Returns a new object with the same IfcId and all other fields kept, but with the given
        /// placement and representation. A null id becomes a Null entry instead of a Value entry.
        /// The content hash is recomputed, and the public constructor registers the result.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            return new IfcSpaceHeater(Database, this.IfcId, GlobalId, OwnerHistory,
                Name, Description, ObjectType,
                new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
                new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
                Tag, PredefinedType);
        }

        /// <summary>
        /// PredefinedType holds no id, so the inherited set of referenced ids is already complete.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Maps this object's id and every id-valued field through map before building the copy in
        /// other. GlobalId and PredefinedType are copied as they are.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId thisIfcIdCopy = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistoryCopy = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> nameCopy = Name.IfcIdCopy(map);
            Entry<IfcId> descriptionCopy = Description.IfcIdCopy(map);
            Entry<IfcId> objectTypeCopy = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacementCopy = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representationCopy = Representation.IfcIdCopy(map);
            Entry<IfcId> tagCopy = Tag.IfcIdCopy(map);
            new IfcSpaceHeater(other, thisIfcIdCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, objectTypeCopy,
                objectPlacementCopy, representationCopy, tagCopy, PredefinedType);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An object already present in map has been copied or matched before, which keeps
            // repeated or shared references from producing duplicates.
            if (!map.ContainsKey(this.IfcId))
            {
                // Referenced entries are spawned into target first, so the copy's fields hold
                // target-side ids and its hash is computed over those.
                Entry<IfcId> ownerHistoryCopy = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> nameCopy = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> descriptionCopy = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> objectTypeCopy = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> objectPlacementCopy = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> representationCopy = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> tagCopy = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                // If target already uses this GUID, a fresh one is spawned so the copy does not
                // collide with the existing object.
                Obtevia.QGuid globalId_1Copy = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
                uint contentHash = ComputeContentHash(nameCopy, descriptionCopy, objectTypeCopy, objectPlacementCopy, representationCopy, tagCopy, PredefinedType);
                // The probe is built with a null database and a null id through the private
                // constructor and is never registered. It only supplies the hash and fields for
                // ExistingIfcId to look up candidates.
                var items = target.ExistingIfcId(new IfcSpaceHeater(null, IfcId.Null, globalId_1Copy, ownerHistoryCopy, nameCopy, descriptionCopy, objectTypeCopy, objectPlacementCopy, representationCopy, tagCopy, PredefinedType, contentHash));
                if (items != null)
                {
                    // Candidates are tried in ascending id order, so when several match deeply,
                    // the lowest id is reused and the result does not depend on enumeration order.
                    foreach(var existingId in items.OrderBy(x => x.Id))
                    {
                        var existingItem = (IfcSpaceHeater)target.GetObject(existingId);
                        if (DeepEquals(thisAddOns, existingItem, targetAddOns, false))
                        {
                            // A deep match reuses the existing object and records the mapping. No
                            // new object is made and no add-ons are spawned.
                            map.Add(this.IfcId, existingId);
                            return;
                        }
                    }
                }
                // No match was found, so a new id is taken one above target's maximum. The private
                // constructor is used because the hash is already known, and AddToDatabase is then
                // called explicitly.
                var copiedObject = new IfcSpaceHeater(target, new IfcId(target.MaxIfcId() + 1), globalId_1Copy, ownerHistoryCopy,
                    nameCopy, descriptionCopy, objectTypeCopy, objectPlacementCopy, representationCopy, tagCopy, PredefinedType, contentHash);
                copiedObject.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned, and each add-on receives
                // the new id as its hook.
                map.Add(this.IfcId, copiedObject.IfcId);

                // Only add-ons listed for this id are followed, and ids that do not resolve to an
                // object in the source database are skipped.
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns) && addOns != null)
                {
                    foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copiedObject.IfcId);
                }
            }
        }

        /// <summary>
        /// AddOnTo returns nothing for this type, so a space heater is never spawned as an add-on
        /// of another object.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            // do nothing
        }

        /// <summary>
        /// Two heaters have the same data when GlobalId and OwnerHistory are equal and SameContent
        /// holds for the remaining fields.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null && item is IfcSpaceHeater other)
            {
                if (this.GlobalId == other.GlobalId &&
                    this.OwnerHistory == other.OwnerHistory)
                    return SameContent(other);
            }
            return false;
        }
        
        /// <summary>
        /// Compares the seven content fields as stored entries, so two heaters match only if they
        /// refer to the same ids, not to equivalent objects.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcSpaceHeater other)
            {
                if (this.Name == other.Name &&
                    this.Description == other.Description &&
                    this.ObjectType == other.ObjectType &&
                    this.ObjectPlacement == other.ObjectPlacement &&
                    this.Representation == other.Representation &&
                    this.Tag == other.Tag &&
                    this.PredefinedType == other.PredefinedType)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Covers the same fields as SameContent and leaves out GlobalId and OwnerHistory, so
        /// objects that differ only in those hash alike and can be found as candidates by
        /// ExistingIfcId.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7, Entry<IfcId> tag_8,
            Entry<IfcSpaceHeaterTypeEnum> predefinedType_9)
        {
            var crc32 = new Obtevia.Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportIO.Add(crc32, objectType_5);
            ImportIO.Add(crc32, objectPlacement_6);
            ImportIO.Add(crc32, representation_7);
            ImportIO.Add(crc32, tag_8);
            // The Data flag is hashed first and the enum value only when present. A Null entry
            // therefore adds one byte and a Value entry adds two, which keeps Null distinct from
            // any value.
            crc32.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                crc32.Add((byte)predefinedType_9.Value);
            return crc32.Inverse;
        }

        /// <summary>
        /// An empty result means a space heater never attaches to another object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike ComputeContentHash, this hashes the content of the referenced objects through
        /// AddDeepHash, so equivalent objects stored under different ids hash alike.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Obtevia.Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHash(Database, ObjectType, addOns);
            crc32.AddDeepHash(Database, ObjectPlacement, addOns);
            crc32.AddDeepHash(Database, Representation, addOns);
            crc32.AddDeepHash(Database, Tag, addOns);
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc32.Add((byte)PredefinedType.Value);

            // The add-ons recorded for this id are folded into the hash. When addOns is null or
            // has no entry for this id, null is passed on.
            var localAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> localFoundAddOns) ? localFoundAddOns : null;
            crc32.Add(Database.DeepHashExpressSet(localAddOns, addOns, true));

            return crc32.Inverse;
        }

        /// <summary>
        /// Each id field is compared by content across the two databases, which may differ, and
        /// PredefinedType is compared directly. The first mismatch returns false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcSpaceHeater casted))
                return false;
            if (!this.Database.DeepEquals(this.Name, thisAddOns, casted.Database, casted.Name, itemAddOns))
                return false;
            if (!this.Database.DeepEquals(this.Description, thisAddOns, casted.Database, casted.Description, itemAddOns))
                return false;
            if (!this.Database.DeepEquals(this.ObjectType, thisAddOns, casted.Database, casted.ObjectType, itemAddOns))
                return false;
            if (!this.Database.DeepEquals(this.ObjectPlacement, thisAddOns, casted.Database, casted.ObjectPlacement, itemAddOns))
                return false;
            if (!this.Database.DeepEquals(this.Representation, thisAddOns, casted.Database, casted.Representation, itemAddOns))
                return false;
            if (!this.Database.DeepEquals(this.Tag, thisAddOns, casted.Database, casted.Tag, itemAddOns))
                return false;
            if (PredefinedType != casted.PredefinedType)
                return false;

            // After the fields match, the add-on sets of both objects, each looked up in its own
            // dictionary and null when absent, must also be deeply equal.
            var localAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> localFoundAddOns) ? localFoundAddOns : null;
            var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(casted.IfcId, out List<IfcId> otherFoundAddOns) ? otherFoundAddOns : null;
            var result =  this.Database.DeepEqualsExpressSet(localAddOns, thisAddOns, casted.Database, otherAddOns, itemAddOns, true);
            return result;
        }

        #endregion
    }
}
