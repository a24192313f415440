/*
 * Holds a light fixture type record inside an IfcDatabase and moves it between text, databases and
 * comparisons. Records are built by the text parser from attribute strings or by Spawn, which
 * picks a fresh id. Both routes use the public constructor, so the record registers itself in the
 * database. AddCopyTo copies id for id, while SpawnDeepCopyTo removes duplicates by content; that
 * relies on ComputeContentHash and DeepEquals agreeing on which attributes count. GlobalId and
 * OwnerHistory are left out of the content hash and SameContent, so two records that differ only
 * there count as the same content.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Adds only PredefinedType to the inherited attributes. Every other attribute goes through the
    /// base constructor and is read back from the base class.
    /// </summary>
    public sealed class IfcLightFixtureType : IfcFlowTerminalType
    {
        /// <summary>
        /// An Entry carries a Data tag such as Value or Null next to the value. The value matters
        /// only when Data is DataEntry.Value, which is why hashing checks the tag first.
        /// </summary>
        public readonly Entry<IfcLightFixtureTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcLightFixtureType;
        }

        /// <summary>
        /// Computes the content hash before chaining to the private constructor, so the hash is in
        /// place by the time the object registers itself.
        /// </summary>
        public IfcLightFixtureType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcLightFixtureTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // Any object built through this constructor joins the database at once. Use the
            // private constructor when a detached instance is needed.
            AddToDatabase();
        }

        /// <summary>
        /// Builds an object without registering it. SpawnDeepCopyTo uses it both for a probe with a
        /// null database and id IfcId.Null, and for a real new record that it then registers by
        /// hand.
        /// </summary>
        private IfcLightFixtureType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcLightFixtureTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates a new record keyed by GlobalId rather than by content. No equal existing record
        /// is looked up, unlike the deduplicating path in SpawnDeepCopyTo.
        /// </summary>
        public static IfcLightFixtureType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcLightFixtureTypeEnum> predefinedType_10)
        {
            // A GUID belongs to at most one record per database, and a clash throws instead of
            // returning the existing object.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new System.Exception("IfcLightFixtureType.Spawn : database already contains guid " + globalId_1.IfcGuid);

            // The next id is one past the current maximum: a database whose highest id is 41 gives
            // the new record id 42.
            return new IfcLightFixtureType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Parses attributes from their text forms. data[0] is never read here because the global
        /// id arrives already decoded in globalId_1, so data[1] is the owner history and data[9]
        /// the predefined type. Parsing goes on past a bad field so that each failure is reported,
        /// and the record is built and registered even when success is false.
        /// </summary>
        public static (bool, IfcBase) TryLightFixtureTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            // If the list is short, the missing trailing attributes are treated as if written as
            // $, the unset marker, and parsed like any other field.
            string param_1str = (1 < data.Count) ? data[1] : "$";
            // On failure the field falls back to a Null entry holding IfcId.Null, so the
            // constructor still gets a well-formed Entry.
            if (!ImportIO.TryFromIfcString(param_1str, out Entry<IfcId> ownerHistory_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightFixtureType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param_1str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            string param_2str = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(param_2str, out Entry<IfcId> name_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightFixtureType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param_2str); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            string param_3str = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(param_3str, out Entry<IfcId> description_4)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightFixtureType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param_3str); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            string param_4str = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(param_4str, out Entry<IfcId> applicableOccurrence_5)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightFixtureType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param_4str); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            string param_5str = (5 < data.Count) ? data[5] : "$";
            // Collection attributes fall back to the shared empty collection instead of null, so
            // code reading the value does not meet a null list.
            if (!ImportIO.TryFromIfcString(param_5str, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightFixtureType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + param_5str); hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            string param_6str = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(param_6str, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightFixtureType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + param_6str); representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            string param_7str = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(param_7str, out Entry<IfcId> tag_8)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightFixtureType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param_7str); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            string param_8str = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(param_8str, out Entry<IfcId> elementType_9)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightFixtureType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param_8str); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            string param_9str = (9 < data.Count) ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(param_9str, out Entry<IfcLightFixtureTypeEnum> predefinedType_10)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightFixtureType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcLightFixtureTypeEnum> from " + param_9str); predefinedType_10 = new Entry<IfcLightFixtureTypeEnum>(DataEntry.Null, IfcLightFixtureTypeEnum.NULL); }

            return (success, new IfcLightFixtureType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        /// <summary>
        /// Writes the record as one text line, in the same attribute order the parser reads.
        /// Select-typed attributes go through SelectToIfcString with the database, so their output
        /// can depend on the referenced object and not just its id.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCLIGHTFIXTURETYPE(" +
                global::ImportIO.ToIfcString(GlobalId) + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
                ImportIO.ToIfcString(HasPropertySets) + "," +
                ImportIO.ToIfcString(RepresentationMaps) + "," +
                ImportIO.SelectToIfcString(Tag, Database) + "," +
                ImportIO.SelectToIfcString(ElementType, Database) + "," +
                ImportIO.ToIfcString(PredefinedType) +
            ");";
        }

        /// <summary>
        /// PredefinedType is an enumeration and holds no reference, so the inherited references are
        /// the full set.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Copies the record into another database, keeping GlobalId unchanged and translating each
        /// referenced id through map; the enum needs no translation. The public constructor
        /// registers the copy and recomputes its content hash from the translated ids.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id_0Ifc = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> ownerHistory_2Ifc = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3Ifc = Name.IfcIdCopy(map);
            Entry<IfcId> description_4Ifc = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5Ifc = ApplicableOccurrence.IfcIdCopy(map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6Ifc = HasPropertySets.IfcIdCopy(map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7Ifc = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8Ifc = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9Ifc = ElementType.IfcIdCopy(map);
            new IfcLightFixtureType(other, id_0Ifc, GlobalId, ownerHistory_2Ifc, name_3Ifc, description_4Ifc, applicableOccurrence_5Ifc, hasPropertySets_6Ifc, representationMaps_7Ifc, tag_8Ifc, elementType_9Ifc, PredefinedType);
        }

        /// <summary>
        /// Deep-copies into target while reusing content already there. map is both the result and
        /// the memo: this record's entry is written only after it has been matched or created, and
        /// a record already in map is skipped.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(IfcId)) return;
            // References are spawned first so that their target ids are known. The content hash
            // and the duplicate lookup below need the translated ids, not the source ones.
            Entry<IfcId> ownerHistory_2Ifc = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> name_3Ifc = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> description_4Ifc = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> applicableOccurrence_5Ifc = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6Ifc = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7Ifc = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> tag_8Ifc = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> elementType_9Ifc = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // Keeps the source GUID unless target already uses it, in which case a new one is
            // drawn, so the GUID stays unique in target.
            QGuid guid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
            // Hashes only the translated content. GUID and owner history are left out, so a target
            // record with different ones can still match.
            uint contentHash = ComputeContentHash(name_3Ifc, description_4Ifc, applicableOccurrence_5Ifc, hasPropertySets_6Ifc, representationMaps_7Ifc, tag_8Ifc, elementType_9Ifc, PredefinedType);
            // A detached probe with a null database and a Null id is enough for the hash lookup
            // and is never registered.
            var existing = target.ExistingIfcId(new IfcLightFixtureType(null, IfcId.Null, guid, ownerHistory_2Ifc, name_3Ifc, description_4Ifc, applicableOccurrence_5Ifc, hasPropertySets_6Ifc, representationMaps_7Ifc, tag_8Ifc, elementType_9Ifc, PredefinedType, contentHash));
            if (existing != null)
            {
                // Candidates are tried in ascending id order, so the lowest-id deep match wins and
                // the choice stays stable when several equal records exist.
                foreach (var idMatch in existing.OrderBy(x => x.Id))
                {
                    var instanceMatch = (IfcLightFixtureType)target.GetObject(idMatch);
                    // A hash hit alone is not taken as a match; DeepEquals confirms it by
                    // comparing referenced content and add-ons across the two databases.
                    if (DeepEquals(thisAddOns, instanceMatch, targetAddOns, false))
                    {
                        map.Add(IfcId, idMatch);
                        return;
                    }
                }
            }
            var result = new IfcLightFixtureType(target, new IfcId(target.MaxIfcId() + 1), guid, ownerHistory_2Ifc, name_3Ifc, description_4Ifc, applicableOccurrence_5Ifc, hasPropertySets_6Ifc, representationMaps_7Ifc, tag_8Ifc, elementType_9Ifc, PredefinedType, contentHash);
            // Registered by hand because the private constructor does not do it.
            result.AddToDatabase();
            map.Add(IfcId, result.IfcId);
            // Source add-ons are carried over only when a new record was made, hooked to its new
            // id. A matched record already has equal add-ons, since DeepEquals compared them.
            if (thisAddOns.TryGetValue(IfcId, out List<IfcId> lookupThisAddOn) && lookupThisAddOn != null)
            {
                foreach (IfcBase addOn in lookupThisAddOn.Select(id => Database.GetObject(id)).Where(x => x != null))
                {
                     addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
                }
            }
        }

        /// <summary>
        /// This type never hangs off another record, so it has nothing to attach when called as an
        /// add-on; AddOnTo is empty for the same reason.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            // not add-on
        }

        /// <summary>
        /// Full equality: the same GUID and owner history, plus everything SameContent checks.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcLightFixtureType dopple)) return false;
            if (GlobalId != dopple.GlobalId) return false;
            if (OwnerHistory != dopple.OwnerHistory) return false;
            return SameContent(dopple);
        }

        /// <summary>
        /// Compares the attributes the content hash covers, in the same order, so records equal
        /// here also hash equal.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcLightFixtureType dopple)) return false;
            if (Name != dopple.Name) return false;
            if (Description != dopple.Description) return false;
            if (ApplicableOccurrence != dopple.ApplicableOccurrence) return false;
            // Property sets use the set comparison, matching AddExpressSet in the hash, while
            // representation maps use the plain comparison, matching Add.
            if (!HasPropertySets.ContentEqualsExpressSet(dopple.HasPropertySets)) return false;
            if (!RepresentationMaps.ContentEquals(dopple.RepresentationMaps)) return false;
            if (Tag != dopple.Tag) return false;
            if (ElementType != dopple.ElementType) return false;
            if (PredefinedType != dopple.PredefinedType) return false;
            return true;
        }

        /// <summary>
        /// Builds a checksum over the content attributes. The enum adds its Data tag byte and then
        /// its value byte only when set, so a Null PredefinedType adds one byte and a set one adds
        /// two. A Null entry therefore hashes the same whatever value it carries.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcLightFixtureTypeEnum> predefinedType_10)
        {
            Crc32 crc32 = new Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportIO.Add(crc32, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(crc32, hasPropertySets_6);
            ImportExtensions.Add(crc32, representationMaps_7);
            ImportIO.Add(crc32, tag_8);
            ImportIO.Add(crc32, elementType_9);
            crc32.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) crc32.Add((byte)predefinedType_10.Value);
            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Works like ComputeContentHash, but references are hashed by their content through the
        /// database rather than by raw id, so equal structures in different databases hash alike.
        /// The add-ons attached to this record are then folded in as a set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, ElementType, addOns);
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
            // With no add-on entry for this record, or a null add-on map, the hash of a null list
            // is added.
            List<IfcId> lookupThisAddOn = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> valueAccess) ? valueAccess : null;
            crc32.Add(Database.DeepHashExpressSet(lookupThisAddOn, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Compares two records that may live in different databases. Each reference is resolved in
        /// its own database and compared deeply, then the two add-on lists are compared as sets,
        /// returning false at the first mismatch.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcLightFixtureType typedItem)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, typedItem.Database, typedItem.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, typedItem.Database, typedItem.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, typedItem.Database, typedItem.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, typedItem.Database, typedItem.ElementType, itemAddOns)) return false;
            // The enum is compared directly, since it holds no reference to resolve.
            if (PredefinedType != typedItem.PredefinedType) return false;

            List<IfcId> lookupThisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> valueAccess) ? valueAccess : null;
            // The item's add-ons are looked up under the item's own id, because the two records'
            // ids belong to different databases.
            List<IfcId> lookupItemAddOn = itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> valueAccessItem) ? valueAccessItem : null;
            if (!Database.DeepEqualsExpressSet(lookupThisAddOn, thisAddOns, typedItem.Database, lookupItemAddOn, itemAddOns, true)) return false;

            return true;
        }
    }
}
