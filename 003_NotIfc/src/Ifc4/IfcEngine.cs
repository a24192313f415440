/*
 * Represents an IFC4 engine entity held in an IfcDatabase and handles its creation, parsing from
 * attribute strings, text output and copying between databases. The public constructor computes a
 * content hash and then registers the instance, while the private constructor only assigns fields;
 * Spawn, the parser, UpdateWithGeometry and AddCopyTo go through the public one. SpawnDeepCopyTo
 * uses the private one twice: once for an unregistered probe used to look up matches, and once for
 * the real copy, which it registers explicitly. The content hash, SameContent, DeepHash and
 * DeepEquals all cover the same seven attributes and leave out GlobalId and OwnerHistory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    [SuppressMessage("ReSharper", "BuiltInTypeReferenceStyle")]
    [SuppressMessage("ReSharper", "PartialMethodWithSinglePart")]
    public sealed partial class IfcEngine : IfcEnergyConversionDevice
    {
        #region Params

        /// <summary>
        /// Readonly, assigned only in the private constructor, so changing it means building a new
        /// instance. Its Data flag says whether a value is present.
        /// </summary>
        public readonly Entry<IfcEngineTypeEnum> PredefinedType;

        #endregion

        #region Partial Methods

        /// <summary>
        /// Called as the last step of the private constructor, so anything it does sees
        /// PredefinedType and every base field already assigned.
        /// </summary>
        partial void OnCreation();

        #endregion

        #region Overrides of IfcBase

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcEngine;
        }

        /// <summary>
        /// Main Constructor.
        /// All parameters must be filled.
        /// </summary>
        public IfcEngine(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEngineTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            // Runs after the chained constructor has stored the hash computed from these same
            // arguments, so the registered instance's hash always matches its fields.
            AddToDatabase();
        }

        /// <summary>
        /// Targeted constructor.
        /// All parameters must be filled.
        /// </summary>
        private IfcEngine(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEngineTypeEnum> predefinedType_9, UInt32 contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
            OnCreation();
        }

        /// <summary>
        /// Spawn a new IfcEngine instance in the database.
        /// Will throw if the globalId is already present in the database.
        /// </summary>
        public static IfcEngine Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEngineTypeEnum> predefinedType_9)
        {
            // A GlobalId may appear only once per database, so a second Spawn with the same guid
            // throws instead of adding a duplicate.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcEngine.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one above the current maximum, e.g. a maximum of 41 gives 42. The
            // public constructor then adds the instance to the database.
            return new IfcEngine(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// data holds one string per attribute, with GlobalId already parsed by the caller. A
        /// failed field logs a warning, sets valid to false and falls back to a null entry, but
        /// parsing carries on, so every bad field is reported in one pass.
        /// </summary>
        public static (bool, IfcBase) TryEngineFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var valid = true;

            // data[1] feeds OwnerHistory, and each later field shifts by one index. An index past
            // the end of a short list is read as "$", for example indices 5 to 8 when data has
            // five items.
            var str_3 = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str_3, out Entry<IfcId> ownerHistory_2))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, "IfcEngine " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str_3);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var str_4 = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str_4, out Entry<IfcId> name_3))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, "IfcEngine " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str_4);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var str_5 = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str_5, out Entry<IfcId> description_4))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, "IfcEngine " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str_5);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var str_6 = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str_6, out Entry<IfcId> objectType_5))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, "IfcEngine " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str_6);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var str_7 = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str_7, out Entry<IfcId> objectPlacement_6))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, "IfcEngine " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str_7);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var str_8 = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(str_8, out Entry<IfcId> representation_7))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, "IfcEngine " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str_8);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var str_9 = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(str_9, out Entry<IfcId> tag_8))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, "IfcEngine " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str_9);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var str_10 = 8 < data.Count ? data[8] : "$";
            // The enum falls back to IfcEngineTypeEnum.NULL, which matches the Null data flag used
            // for the reference fields.
            if (!ImportIO.TryFromIfcString(str_10, out Entry<IfcEngineTypeEnum> predefinedType_9))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, "IfcEngine " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcEngineTypeEnum> from " + str_10);
                predefinedType_9 = new Entry<IfcEngineTypeEnum>(DataEntry.Null, IfcEngineTypeEnum.NULL);
            }


            // The object is built through the public constructor and so is added to the database
            // even when valid is false. The flag only tells the caller that some fields were
            // replaced.
            return (valid, new IfcEngine(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        public override string ToString()
        {
            // Name, Description, ObjectType and Tag are written with SelectToIfcString and the
            // database, while the other fields use plain ToIfcString. The field order must match
            // the order the parser reads.
            return ImportIO.ToIfcString(IfcId) + "= IFCENGINE(" +
                   global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            // Builds a new instance with the same IfcId and GlobalId through the public
            // constructor, which recomputes the hash and calls AddToDatabase again. A null
            // placement or representation id gets the Null data flag rather than Value.
            return new IfcEngine(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value , objectPlacementId), new(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType is an enum and references no other object, so no ids are added to the
            // base set.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each reference is translated through map into the other database's ids, while
            // GlobalId and PredefinedType carry over unchanged. The public constructor recomputes
            // the hash from the translated ids and registers the copy in other.
            var ifcId = IfcId.IfcIdCopy(map);
            var ownerHistory = OwnerHistory.IfcIdCopy(map);
            var name = Name.IfcIdCopy(map);
            var description = Description.IfcIdCopy(map);
            var objectType = ObjectType.IfcIdCopy(map);
            var objectPlacement = ObjectPlacement.IfcIdCopy(map);
            var representation = Representation.IfcIdCopy(map);
            var tag = Tag.IfcIdCopy(map);
            new IfcEngine(other, ifcId, GlobalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, PredefinedType);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Returning early when this id is already mapped keeps one copy per source object and
            // stops repeated visits from shared references.
            if (map.ContainsKey(IfcId)) return;
            // Referenced objects are spawned first so that their target ids are known before the
            // hash and the lookup are computed.
            var ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var objectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var objectPlacement = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var representation = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var tag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // If the target already uses this guid, the copy gets a fresh one instead, which keeps
            // guids unique in the target.
            var globalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
            var contentHash = ComputeContentHash(name, description, objectType, objectPlacement, representation, tag, PredefinedType);
            // The probe has a null database and a Null id and is built through the private
            // constructor, so it is never registered. It serves only to ask the target for
            // existing candidates.
            var existing = target.ExistingIfcId(new IfcEngine(null, IfcId.Null, globalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, PredefinedType, contentHash));
            if (existing != null)
                foreach (var otherId in existing.OrderBy(x => x.Id))
                {
                    // Candidates are tried in ascending Id order, so when several match, the
                    // lowest id is always the one reused.
                    var other = (IfcEngine) target.GetObject(otherId);
                    // A deep-equal match is mapped to instead of copied, so a repeated deep copy
                    // reuses equal objects already in the target.
                    if (DeepEquals(thisAddOns, other, targetAddOns, false))
                    {
                        map.Add(IfcId, otherId);
                        return;
                    }
                }

            // The private constructor does not register the object, hence the explicit
            // AddToDatabase on the next line.
            var copy = new IfcEngine(target, new(target.MaxIfcId() + 1), globalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, PredefinedType, contentHash);
            copy.AddToDatabase();
            // The mapping is recorded before add-ons are spawned, so add-ons that refer back to
            // this engine resolve to the copy.
            map.Add(IfcId, copy.IfcId);
            // Add-ons are attached to the copy's id, and ids that do not resolve to an object in
            // the source database are skipped.
            if (thisAddOns.TryGetValue(IfcId, out var thisAddOn) && thisAddOn != null)
            foreach (var subObject in thisAddOn.Select(id => Database.GetObject(id)).Where(x => x != null))
                subObject.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
        }

        /// <summary>
        /// Does nothing, which matches AddOnTo returning no hooks.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// This is SameContent plus equality of GlobalId and OwnerHistory.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return item is IfcEngine other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other);
        }

        /// <summary>
        /// Compares the entries directly, so two engines whose references point to different but
        /// equivalent objects are not equal here, unlike in DeepEquals.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return item is IfcEngine other && Name == other.Name && Description == other.Description && ObjectType == other.ObjectType && ObjectPlacement == other.ObjectPlacement && Representation == other.Representation && Tag == other.Tag && PredefinedType == other.PredefinedType;
        }

        /// <summary>
        /// The data flag byte is always added, and the enum byte only when a value is present, so a
        /// null PredefinedType hashes differently from any set one. OwnerHistory is left out, as in
        /// SameContent.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEngineTypeEnum> predefinedType_9)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            crc.Add(((byte)predefinedType_9.Data));
            if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, each reference is followed into the objects it points to, so
        /// the result depends on their content rather than on their ids. The add-on set is hashed
        /// last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.Add(((byte)PredefinedType.Data));
            if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            // When addOns is null or has no entry for this id, a null set is passed to
            // DeepHashExpressSet.
            var set = addOns != null && addOns.TryGetValue(IfcId, out var s) ? s : null;
            crc.Add(Database.DeepHashExpressSet(set, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks the fields in the same order as DeepHash and returns false at the first mismatch.
        /// The enum is compared directly, and the two add-on sets, looked up separately for each
        /// side's own id, are compared last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if(!(item is IfcEngine other)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            if (PredefinedType != other.PredefinedType) return false;
            var set = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var s) ? s : null;
            var otherSet = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var s2) ? s2 : null;
            return Database.DeepEqualsExpressSet(set, thisAddOns, other.Database, otherSet, itemAddOns, true);
        }

        #endregion
    }
}
