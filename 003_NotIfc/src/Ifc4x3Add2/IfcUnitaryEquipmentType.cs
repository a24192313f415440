/*
 * Holds a unitary equipment type entity: the inherited type attributes plus a PredefinedType enum
 * entry. Objects are created by the public constructor, by Spawn after a global-id uniqueness
 * check, by parsing in TryUnitaryEquipmentTypeFromIfcString, or by AddCopyTo into another
 * database, and each of these paths registers them with AddToDatabase. The content hash and
 * SameContent leave out GlobalId and OwnerHistory, so two entities with different identity can
 * still have equal content; SameData adds those two fields back. DeepHash and DeepEquals follow
 * references through Database and then compare this entity's add-on lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcUnitaryEquipmentType : IfcEnergyConversionDeviceType
    {
        /// <summary>
        /// The only attribute stored in this class. All the others are passed to the base
        /// constructor, which ReferencedIfcIds relies on because the enum holds no ids.
        /// </summary>
        public readonly Entry<IfcUnitaryEquipmentTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcUnitaryEquipmentType;
        }

        /// <summary>
        /// The hash is computed from every attribute except globalId_1 and ownerHistory_2, which
        /// matches the fields SameContent compares.
        /// </summary>
        public IfcUnitaryEquipmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_10) :
            this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the object; only the public constructor calls AddToDatabase after
        /// chaining here.
        /// </summary>
        private IfcUnitaryEquipmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_10, uint contentHash) :
            base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        public static IfcUnitaryEquipmentType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_10)
        {
            // Spawn rejects a duplicate global id instead of reusing the existing object, unlike
            // content-keyed spawning.
            IfcId? id = db.GetIfcIdForGuid(globalId_1);
            if (id != null)
                throw new Exception("IfcUnitaryEquipmentType.Spawn : database already contains guid " + globalId_1.IfcGuid);

            // The new id is one past the current maximum, and the public constructor registers the
            // object.
            return new IfcUnitaryEquipmentType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        public static (bool, IfcBase) TryUnitaryEquipmentTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            string s;

            // Parsing starts at index 1 because the global id arrives already parsed as
            // globalId_1. Any index beyond the end of data is read as "$".
            s = 1 < data.Count ? data[1] : "$";
            // Each attribute follows the same pattern. A parse failure logs an error, clears
            // success and substitutes a Null entry, so parsing continues and the entity is still
            // built with the remaining fields.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcUnitaryEquipmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }

            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcUnitaryEquipmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }

            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcUnitaryEquipmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }

            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcUnitaryEquipmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }

            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcUnitaryEquipmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcUnitaryEquipmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcUnitaryEquipmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }

            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcUnitaryEquipmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }

            s = 9 < data.Count ? data[9] : "$";
            // A failed enum falls back to a Null entry carrying IfcUnitaryEquipmentTypeEnum.NULL,
            // which the hash ignores because only Data is hashed when there is no value.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_10)) { success = false; Messages.Handle(Messages.Type.Error, "IfcUnitaryEquipmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcUnitaryEquipmentTypeEnum> from " + s); predefinedType_10 = new Entry<IfcUnitaryEquipmentTypeEnum>(DataEntry.Null, IfcUnitaryEquipmentTypeEnum.NULL); }

            return (success, new IfcUnitaryEquipmentType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        public override string ToString()
        {
            // Fields are written in the same order they are read in the parser, with GlobalId
            // first. Select-typed attributes need Database to resolve how each referenced object
            // is written.
            return ImportIO.ToIfcString(IfcId) +
                "= IFCUNITARYEQUIPMENTTYPE(" +
                global::ImportIO.ToIfcString(GlobalId) +
                ","
                + ImportIO.ToIfcString(OwnerHistory) +
                ","
                + ImportIO.SelectToIfcString(Name, Database) +
                ","
                + ImportIO.SelectToIfcString(Description, Database) +
                ","
                + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) +
                ","
                + ImportIO.ToIfcString(HasPropertySets) +
                ","
                + ImportIO.ToIfcString(RepresentationMaps) +
                ","
                + ImportIO.SelectToIfcString(Tag, Database) +
                ","
                + ImportIO.SelectToIfcString(ElementType, Database) +
                ","
                + ImportIO.ToIfcString(PredefinedType) +
                ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Every id-bearing attribute is remapped through map. GlobalId and PredefinedType carry no
        /// database ids and are passed unchanged, so the copy keeps the same global id in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);

            // The public constructor recomputes the content hash from the remapped values and
            // registers the copy in other.
            new IfcUnitaryEquipmentType(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }

        public override bool SameData(IIfcBase item)
        {
            // Extends content equality with the identity fields that the content hash leaves out.
            return item != null && item is IfcUnitaryEquipmentType a && GlobalId == a.GlobalId && OwnerHistory == a.OwnerHistory && SameContent(a);
        }

        public override bool SameContent(IIfcBase item)
        {
            // HasPropertySets is compared with the express-set helper and RepresentationMaps with
            // plain ContentEquals, matching the helpers used for each one in ComputeContentHash,
            // DeepHash and DeepEquals.
            return item != null && item is IfcUnitaryEquipmentType a && Name == a.Name && Description == a.Description && ApplicableOccurrence == a.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(a.HasPropertySets) && RepresentationMaps.ContentEquals(a.RepresentationMaps) && Tag == a.Tag && ElementType == a.ElementType && PredefinedType == a.PredefinedType;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_10)
        {
            Crc32 hash = new Crc32();
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            ImportIO.Add(hash, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(hash, hasPropertySets_6);
            ImportExtensions.Add(hash, representationMaps_7);
            ImportIO.Add(hash, tag_8);
            ImportIO.Add(hash, elementType_9);
            // The Data state is always hashed, and the enum value only when one is present. Two
            // Null entries therefore hash alike whatever placeholder value they carry.
            hash.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
            {
                hash.Add((byte)predefinedType_10.Value);
            }

            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            // The attributes are hashed in the same order as DeepEquals checks them. References
            // are hashed through their target objects in Database, so equal structures with
            // different ids can produce the same hash.
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
            // The enum has no referenced object, so it is hashed directly, with the same rule as
            // in ComputeContentHash.
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                hash.Add((byte)PredefinedType.Value);
            }

            // The add-on list is looked up under this entity's id. If there is no dictionary or no
            // entry, null is passed, so the add-on part of the hash comes from an absent list.
            List<IfcId> pIdRefs = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> _addOn) ? _addOn : null;
            hash.Add(Database.DeepHashExpressSet(pIdRefs, addOns, true));

            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcUnitaryEquipmentType a))
                return false;
            // The checks run in attribute order and return false at the first mismatch, so later
            // attributes are not visited. GlobalId and OwnerHistory are not part of deep equality,
            // just as they are absent from DeepHash.
            if (!Database.DeepEquals(Name, thisAddOns, a.Database, a.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, a.Database, a.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, a.Database, a.ApplicableOccurrence, itemAddOns))
                return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, a.Database, a.HasPropertySets, itemAddOns))
                return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, a.Database, a.RepresentationMaps, itemAddOns))
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, a.Database, a.Tag, itemAddOns))
                return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, a.Database, a.ElementType, itemAddOns))
                return false;
            // Compared by value because the enum entry holds no reference to resolve.
            if (PredefinedType != a.PredefinedType)
                return false;

            // Each side's add-on list comes from its own dictionary under its own id, so entities
            // from different databases can be compared.
            List<IfcId> pIdRefs = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> _addOn) ? _addOn : null;
            List<IfcId> itemPidRefs = itemAddOns != null && itemAddOns.TryGetValue(a.IfcId, out List<IfcId> _itemAddOn) ? _itemAddOn : null;
            return Database.DeepEqualsExpressSet(pIdRefs, thisAddOns, a.Database, itemPidRefs, itemAddOns, true);
        }
    }
}
