/*
 * Represents a unitary equipment type: a GUID, owner history, seven further attributes passed to
 * the base type, and its own PredefinedType enum entry. It supports parsing from positional
 * attribute strings with a fallback per field, text output in attribute order, copying to another
 * database, a deep copy that reuses matching objects, and shallow and deep comparison. The content
 * hash, SameContent, DeepHash and DeepEquals cover every attribute except GlobalId and
 * OwnerHistory, which only SameData checks, so two objects differing only in those share a content
 * hash. Spawn refuses a GUID that is already present, while SpawnDeepCopyTo replaces a clashing
 * GUID with a fresh one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcUnitaryEquipmentType : IfcEnergyConversionDeviceType
    {
        /// <summary>
        /// Only this attribute is stored here; the others live in the base type.
        /// </summary>
        public readonly Entry<IfcUnitaryEquipmentTypeEnum> PredefinedType;
        public override IfcClassId ClassId() { return IfcClassId.IfcUnitaryEquipmentType; }

        /// <summary>
        /// The hash is computed from every attribute except globalId_1 and ownerHistory_2, then the
        /// object registers itself in database.
        /// </summary>
        public IfcUnitaryEquipmentType(IfcDatabase database,
                                              IfcId id, QGuid globalId_1, 
                                              Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, 
                                              Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, 
                                              Entry<IfcId> elementType_9, 
                                              Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_10 
                                       )
            : this(database, id, globalId_1, 
                   ownerHistory_2, name_3, description_4, 
                   applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, 
                   elementType_9, 
                   predefinedType_10, 
                   ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not register, so it can build probes with a null
        /// database and deep copies that register afterwards.
        /// </summary>
        private IfcUnitaryEquipmentType(IfcDatabase database, 
                                           IfcId id, QGuid globalId_1, 
                                           Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, 
                                           Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, 
                                           Entry<IfcId> elementType_9, 
                                           Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_10, 
                                           uint contentHash
                                    )
            : base(database, id, globalId_1, 
                   ownerHistory_2, name_3, description_4, 
                   applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, 
                   elementType_9, 
                   contentHash
                 )
        {
            PredefinedType = predefinedType_10;
        }

        public static IfcUnitaryEquipmentType Spawn(IfcDatabase db, QGuid globalId_1, 
                                                  Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, 
                                                  Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, 
                                                  Entry<IfcId> elementType_9, 
                                                  Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_10
                                           )
        {
            // Throws when the GUID is already mapped to an id; otherwise it always creates a new
            // object under max id plus one, with no search for an equal existing object.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcUnitaryEquipmentType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            else
                return new IfcUnitaryEquipmentType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, 
                                   ownerHistory_2, name_3, description_4, 
                                   applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, 
                                   elementType_9, 
                                   predefinedType_10);
        }

        /// <summary>
        /// Position 0 of data is not read because the GUID arrives as globalId_1; each attribute i
        /// is read from data[i], or "$" when data is too short, so a list of 5 strings leaves
        /// positions 5 to 9 unset.
        /// </summary>
        public static (bool, IfcBase) TryUnitaryEquipmentTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool ok = true;

            string s;

            s = 1 < data.Count ? data[1] : "$"; Entry<IfcId> ownerHistory_2;
            // A failed field sets ok to false, logs an error naming the entity id and the text,
            // and substitutes a Null entry; parsing continues, so every bad field in one record is
            // reported.
            if (!ImportIO.TryFromIfcString(s, out ownerHistory_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcUnitaryEquipmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 2 < data.Count ? data[2] : "$"; Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(s, out name_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcUnitaryEquipmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 3 < data.Count ? data[3] : "$"; Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(s, out description_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcUnitaryEquipmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 4 < data.Count ? data[4] : "$"; Entry<IfcId> applicableOccurrence_5;
            if (!ImportIO.TryFromIfcString(s, out applicableOccurrence_5)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcUnitaryEquipmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 5 < data.Count ? data[5] : "$"; Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
            if (!ImportIO.TryFromIfcString(s, out hasPropertySets_6)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcUnitaryEquipmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            s = 6 < data.Count ? data[6] : "$"; Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
            if (!ImportIO.TryFromIfcString(s, out representationMaps_7)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcUnitaryEquipmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            s = 7 < data.Count ? data[7] : "$"; Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(s, out tag_8)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcUnitaryEquipmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 8 < data.Count ? data[8] : "$"; Entry<IfcId> elementType_9;
            if (!ImportIO.TryFromIfcString(s, out elementType_9)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcUnitaryEquipmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 9 < data.Count ? data[9] : "$"; Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_10;
            // The enum falls back to a Null entry holding IfcUnitaryEquipmentTypeEnum.NULL.
            if (!ImportIO.TryFromIfcString(s, out predefinedType_10)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcUnitaryEquipmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcUnitaryEquipmentTypeEnum> from " + s); predefinedType_10 = new Entry<IfcUnitaryEquipmentTypeEnum>(DataEntry.Null, IfcUnitaryEquipmentTypeEnum.NULL); }

            // The object is built and registered even when ok is false; the caller decides what to
            // do with the flag.
            return (ok, new IfcUnitaryEquipmentType(database, id, globalId_1, 
                                                   ownerHistory_2, name_3, description_4, 
                                                   applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, 
                                                   elementType_9, 
                                                   predefinedType_10));
        }

        public override string ToString()
        {
            // Attributes are written in record order; the select-typed ones go through
            // SelectToIfcString, which is given the database, while GlobalId, OwnerHistory, the
            // two lists and the enum use plain ToIfcString.
            return ImportIO.ToIfcString(IfcId) + "= IFCUNITARYEQUIPMENTTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," +
                                                                                  ImportIO.ToIfcString(OwnerHistory) + "," +
                                                                                  ImportIO.SelectToIfcString(Name, Database) + "," +
                                                                                  ImportIO.SelectToIfcString(Description, Database) + "," +
                                                                                  ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
                                                                                  ImportIO.ToIfcString(HasPropertySets) + "," +
                                                                                  ImportIO.ToIfcString(RepresentationMaps) + "," +
                                                                                  ImportIO.SelectToIfcString(Tag, Database) + "," +
                                                                                  ImportIO.SelectToIfcString(ElementType, Database) + "," +
                                                                                  ImportIO.ToIfcString(PredefinedType) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType holds no ids, so the base type's references are complete.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id-bearing attribute is translated through map; GlobalId is kept as it is,
            // without the clash check SpawnDeepCopyTo makes, and PredefinedType is copied
            // unchanged.
            IfcId idCopy = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> ownerHistoryCopy = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> nameCopy = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> descriptionCopy = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> applicableOccurrenceCopy = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySetsCopy = ImportExtensions.IfcIdCopy(HasPropertySets, map);
            Entry<ReadOnlyCollection<IfcId>> representationMapsCopy = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
            Entry<IfcId> tagCopy = ImportExtensions.IfcIdCopy(Tag, map);
            Entry<IfcId> elementTypeCopy = ImportExtensions.IfcIdCopy(ElementType, map);
            // The public constructor registers the new object in other; map is not updated here.
            new IfcUnitaryEquipmentType(other, idCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, applicableOccurrenceCopy, hasPropertySetsCopy, representationMapsCopy, tagCopy, elementTypeCopy, PredefinedType);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An already mapped object is skipped, so shared references yield one target object.
            if (!map.ContainsKey(IfcId))
            {
                // All referenced attributes are translated into target ids first, because both the
                // hash and the probe below must be built from target-side values.
                Entry<IfcId> ownerHistoryCopy = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> nameCopy = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> descriptionCopy = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> applicableOccurrenceCopy = ImportExtensions.IfcIdSpawn(ApplicableOccurrence, Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> hasPropertySetsCopy = ImportExtensions.IfcIdSpawn(HasPropertySets, Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> representationMapsCopy = ImportExtensions.IfcIdSpawn(RepresentationMaps, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> tagCopy = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> elementTypeCopy = ImportExtensions.IfcIdSpawn(ElementType, Database, thisAddOns, target, targetAddOns, map);
                // When target already holds this GUID a new one is drawn from target.SpawnGuid;
                // otherwise the source GUID is kept.
                QGuid globalIdCopy = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                uint contentHash = ComputeContentHash(nameCopy, descriptionCopy, applicableOccurrenceCopy, hasPropertySetsCopy, representationMapsCopy, tagCopy, elementTypeCopy, PredefinedType);
                // The probe has no database and IfcId.Null and is never registered; it only lets
                // ExistingIfcId find objects whose content hash matches.
                IEnumerable<IfcId> existingters = target.ExistingIfcId(new IfcUnitaryEquipmentType(null,
                                                                                    IfcId.Null, globalIdCopy,
                                                                                    ownerHistoryCopy, nameCopy, descriptionCopy,
                                                                                    applicableOccurrenceCopy, hasPropertySetsCopy, representationMapsCopy, tagCopy,
                                                                                    elementTypeCopy,
                                                                                    PredefinedType, contentHash
                                                                                   )
                                                                        );
                if (existingters != null)
                    foreach (IfcId existingterId in existingters.OrderBy(x => x.Id))
                    {
                        IfcUnitaryEquipmentType existingter = (IfcUnitaryEquipmentType)target.GetObject(existingterId);
                        if (DeepEquals(thisAddOns, existingter, targetAddOns, false))
                        {
                            map.Add(IfcId, existingterId);
                            return;
                        }
                    }
                // With no match, a new object gets max id plus one in target and the translated
                // values, and is registered explicitly because the private constructor does not
                // register.
                IfcUnitaryEquipmentType copy = new IfcUnitaryEquipmentType(target, new IfcId(target.MaxIfcId() + 1), globalIdCopy,
                                                                                           ownerHistoryCopy, nameCopy, descriptionCopy,
                                                                                           applicableOccurrenceCopy, hasPropertySetsCopy, representationMapsCopy, tagCopy,
                                                                                           elementTypeCopy,
                                                                                           PredefinedType, contentHash
                                                                                         );
                copy.AddToDatabase();
                // The map entry is added before add-ons are spawned, so an add-on that refers back
                // to this object resolves to the copy.
                map.Add(IfcId, copy.IfcId);
                // Each add-on listed for the source id that still resolves in the source database
                // is spawned with the copy's id as hook.
                if (thisAddOns.TryGetValue(IfcId, out var addOns))
                    if (addOns != null)
                        foreach (IfcBase addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
            }
        }

        /// <summary>
        /// Does nothing; AddOnTo reports no hook for this type.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {

        }

        /// <summary>
        /// Identity fields are compared first with ==, and only when GlobalId and OwnerHistory both
        /// match is the content compared.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                IfcUnitaryEquipmentType e = item as IfcUnitaryEquipmentType;
                if (e != null)
                    if (GlobalId == e.GlobalId && OwnerHistory == e.OwnerHistory)
                        return SameContent(e);
            }
            return false;
        }

        /// <summary>
        /// HasPropertySets goes through the set helper and RepresentationMaps through
        /// ContentEquals, matching the helpers used for them in ComputeContentHash; the other
        /// attributes and the enum use Entry ==.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                IfcUnitaryEquipmentType e = item as IfcUnitaryEquipmentType;
                if (e != null)
                    if (Name == e.Name &&
                        Description == e.Description &&
                        ApplicableOccurrence == e.ApplicableOccurrence &&
                        ImportExtensions.ContentEqualsExpressSet(HasPropertySets, e.HasPropertySets) &&
                        ImportExtensions.ContentEquals(RepresentationMaps, e.RepresentationMaps) &&
                        Tag == e.Tag &&
                        ElementType == e.ElementType &&
                        PredefinedType == e.PredefinedType
                        )
                        return true;
            }
            return false;
        }

        /// <summary>
        /// Mirrors SameContent: the same eight attributes in a fixed order, with GlobalId and
        /// OwnerHistory left out.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, 
                                              Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, 
                                              Entry<IfcId> elementType_9, 
                                              Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_10)
        {
            Obtevia.Crc32 crc32 = new Obtevia.Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportIO.Add(crc32, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(crc32, hasPropertySets_6);
            ImportExtensions.Add(crc32, representationMaps_7);
            ImportIO.Add(crc32, tag_8);
            ImportIO.Add(crc32, elementType_9);
            // The enum adds one byte for its Data state and a second byte for the value only when
            // the state is Value, so a Null entry hashes the same whatever value it stores, e.g.
            // (Null, X) and (Null, Y) both add just the state byte.
            crc32.Add((byte)predefinedType_10.Data); if (predefinedType_10.Data == DataEntry.Value) crc32.Add((byte)predefinedType_10.Value);
            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// The same attributes as the content hash are hashed by following referenced objects
        /// across the database; callAsAddOn is not read.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc32 = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, ElementType, addOns);
            // The enum uses the same state-then-value scheme as ComputeContentHash.
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc32.Add((byte)PredefinedType.Value);
            List<IfcId> adds;
            List<IfcId> adds_;
            // The add-on list for this id, or null when addOns is null or has no entry, is hashed
            // last.
            adds = addOns != null && addOns.TryGetValue(IfcId, out adds_) ? adds_ : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, adds, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Checks run in the same order as DeepHash and stop at the first difference; GlobalId and
        /// OwnerHistory are not compared, so this is a content match across two databases.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            IfcUnitaryEquipmentType item_ = item as IfcUnitaryEquipmentType;
            if (item_ == null)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item_.Database, item_.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item_.Database, item_.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, item_.Database, item_.ApplicableOccurrence, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, item_.Database, item_.HasPropertySets, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, item_.Database, item_.RepresentationMaps, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, item_.Database, item_.Tag, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, item_.Database, item_.ElementType, itemAddOns))
                return false;
            // PredefinedType holds no references, so Entry inequality is enough here.
            if (PredefinedType != item_.PredefinedType)
                return false;
            // Each side's add-on list is looked up by its own id in its own dictionary, because
            // the two objects usually have different ids in different databases.
            List<IfcId> adds;
            List<IfcId> adds_;
            adds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out adds_) ? adds_ : null;
            List<IfcId> itemAdds;
            List<IfcId> itemAdds_;
            itemAdds = itemAddOns != null && itemAddOns.TryGetValue(item_.IfcId, out itemAdds_) ? itemAdds_ : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, adds, thisAddOns, item_.Database, itemAdds, itemAddOns, true))
                return false;
            return true;
        }
    }
}
