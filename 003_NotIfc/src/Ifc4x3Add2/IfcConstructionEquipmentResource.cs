/*
 * Represents one construction equipment resource record held in an IfcDatabase, adding a
 * PredefinedType attribute to the attributes kept by IfcConstructionResource. Records come from
 * Spawn with a fresh id, from TryConstructionEquipmentResourceFromIfcString while reading a file,
 * or from AddCopyTo into another database. All three go through the public constructor, which
 * computes a content hash and then calls AddToDatabase. ToString writes the record back as a
 * single IFCCONSTRUCTIONEQUIPMENTRESOURCE line. SameData and SameContent compare attribute ids
 * directly, while DeepHash and DeepEquals follow the referenced records and attached add-ons
 * through each record's own database.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed, so the equality and hash overrides below only ever meet records of this exact class.
    /// </summary>
    public sealed class IfcConstructionEquipmentResource : IfcConstructionResource
    {
        /// <summary>
        /// Besides its value, the Entry records whether the attribute was set (the Data state), and
        /// both parts take part in hashing and comparison.
        /// </summary>
        public readonly Entry<IfcConstructionEquipmentResourceTypeEnum> PredefinedType;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcConstructionEquipmentResource;
        }
        /// <summary>
        /// Attributes 3 to 11 feed the hash, but GlobalId and OwnerHistory do not, matching what
        /// SameContent compares. Two records that differ only in identity therefore share a content
        /// hash.
        /// </summary>
        public IfcConstructionEquipmentResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcConstructionEquipmentResourceTypeEnum> predefinedType_11) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11, ComputeContentHash(name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11))
        {
            // Runs after the private constructor has assigned PredefinedType, so the record is
            // complete when it is registered.
            AddToDatabase();
        }
        /// <summary>
        /// Takes the already computed hash and passes it to the base, which stores the inherited
        /// attributes.
        /// </summary>
        private IfcConstructionEquipmentResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcConstructionEquipmentResourceTypeEnum> predefinedType_11, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, contentHash)
        {
            PredefinedType = predefinedType_11;
        }
        /// <summary>
        /// The new id is one above the database's current maximum: if MaxIfcId() returns 41, the
        /// record gets id 42.
        /// </summary>
        public static IfcConstructionEquipmentResource Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcConstructionEquipmentResourceTypeEnum> predefinedType_11)
        {
            // A GlobalId may appear only once per database, so an existing mapping for it aborts
            // creation with an exception.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcConstructionEquipmentResource.Spawn : database already contains guid "+ globalId_1.IfcGuid);
            }
            else
            {
                return new IfcConstructionEquipmentResource(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11);
            }
        }
        /// <summary>
        /// The caller has already parsed the id and GlobalId, so data[i] holds attribute i+1
        /// (data[1] is OwnerHistory, data[10] is PredefinedType). Any parse failure logs an error,
        /// sets ok to false and substitutes a Null entry, then parsing continues. As a result a
        /// record is always built, registered and returned, and the flag only reports whether every
        /// token was read.
        /// </summary>
        public static (bool,IfcBase) TryConstructionEquipmentResourceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var ok = true;
            // Absent trailing tokens are read as "$". With data.Count of 5, indices 5 to 10 all
            // get "$".
            var token4 = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(token4, out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcConstructionEquipmentResource "+ id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + token4);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            token4 = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(token4, out Entry<IfcId> name_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcConstructionEquipmentResource "+ id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + token4);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            token4 = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(token4, out Entry<IfcId> description_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcConstructionEquipmentResource "+ id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + token4);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            token4 = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(token4, out Entry<IfcId> objectType_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcConstructionEquipmentResource "+ id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + token4);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            token4 = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(token4, out Entry<IfcId> identification_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcConstructionEquipmentResource "+ id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + token4);
                identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            token4 = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(token4, out Entry<IfcId> longDescription_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcConstructionEquipmentResource "+ id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + token4);
                longDescription_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            token4 = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(token4, out Entry<IfcId> usage_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcConstructionEquipmentResource "+ id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + token4);
                usage_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            token4 = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(token4, out Entry<ReadOnlyCollection<IfcId>> baseCosts_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcConstructionEquipmentResource "+ id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + token4);
                // The collection attribute falls back to the shared empty id collection instead of
                // a Null id, so later code reading BaseCosts finds a collection.
                baseCosts_9 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            token4 = data.Count > 9 ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(token4, out Entry<IfcId> baseQuantity_10))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcConstructionEquipmentResource "+ id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + token4);
                baseQuantity_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            token4 = data.Count > 10 ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(token4, out Entry<IfcConstructionEquipmentResourceTypeEnum> predefinedType_11))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcConstructionEquipmentResource "+ id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcConstructionEquipmentResourceTypeEnum> from " + token4);
                // The enum fallback pairs DataEntry.Null with the NULL member.
                predefinedType_11 = new Entry<IfcConstructionEquipmentResourceTypeEnum>(DataEntry.Null, IfcConstructionEquipmentResourceTypeEnum.NULL);
            }
            // The constructor has already added the record to the database, whatever the value of
            // ok.
            return (ok, new IfcConstructionEquipmentResource(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11));
        }
        /// <summary>
        /// Emits the attributes in the same order they are parsed. Name through LongDescription go
        /// through SelectToIfcString with the database, while the rest rely on their own
        /// ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString()+ "= IFCCONSTRUCTIONEQUIPMENTRESOURCE("+GlobalId.ToIfcString()+","+OwnerHistory.ToIfcString()+","+ImportIO.SelectToIfcString(Name, Database)+","+ImportIO.SelectToIfcString(Description, Database)+","+ImportIO.SelectToIfcString(ObjectType, Database)+","+ImportIO.SelectToIfcString(Identification, Database)+","+ImportIO.SelectToIfcString(LongDescription, Database)+","+Usage.ToIfcString()+","+BaseCosts.ToIfcString()+","+BaseQuantity.ToIfcString()+","+PredefinedType.ToIfcString()+ ");";
        }
        /// <summary>
        /// PredefinedType holds no id, so the base class's references are the complete set.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Translates this record's id and every id-bearing attribute through map before building
        /// the copy in other. The GlobalId and PredefinedType are kept unchanged. The constructor
        /// registers the copy in other, so nothing is returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var nId = SharedExtensions.IfcIdCopy(IfcId, map);
            var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var name_3 = ImportExtensions.IfcIdCopy(Name, map);
            var description_4 = ImportExtensions.IfcIdCopy(Description, map);
            var objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
            var identification_6 = ImportExtensions.IfcIdCopy(Identification, map);
            var longDescription_7 = ImportExtensions.IfcIdCopy(LongDescription, map);
            var usage_8 = ImportExtensions.IfcIdCopy(Usage, map);
            var baseCosts_9 = ImportExtensions.IfcIdCopy(BaseCosts, map);
            var baseQuantity_10 = ImportExtensions.IfcIdCopy(BaseQuantity, map);
            new IfcConstructionEquipmentResource(other, nId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, PredefinedType);
        }
        public override bool SameData(IIfcBase item)
        {
            // A record of any other class is never equal, even if the shared attributes match.
            if (!(item is IfcConstructionEquipmentResource t))
            {
                return false;
            }
            // SameData is SameContent plus the two identity attributes it skips: GlobalId and
            // OwnerHistory.
            if (GlobalId != t.GlobalId)
            {
                return false;
            }
            if (OwnerHistory != t.OwnerHistory)
            {
                return false;
            }
            return SameContent(t);
        }

        /// <summary>
        /// Compares the same attributes, in the same order, that ComputeContentHash hashes. Records
        /// equal here therefore also have equal content hashes.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (!(item is IfcConstructionEquipmentResource t))
            {
                return false;
            }
            if (Name != t.Name)
            {
                return false;
            }
            if (Description != t.Description)
            {
                return false;
            }
            if (ObjectType != t.ObjectType)
            {
                return false;
            }
            if (Identification != t.Identification)
            {
                return false;
            }
            if (LongDescription != t.LongDescription)
            {
                return false;
            }
            if (Usage != t.Usage)
            {
                return false;
            }
            // The cost list is compared through ContentEquals rather than with != like the
            // single-id attributes.
            if (!BaseCosts.ContentEquals(t.BaseCosts))
            {
                return false;
            }
            if (BaseQuantity != t.BaseQuantity)
            {
                return false;
            }
            if (PredefinedType != t.PredefinedType)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The order in which attributes are fed in fixes the hash value. Reordering these calls
        /// changes the hash of every record of this class.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcConstructionEquipmentResourceTypeEnum> predefinedType_11)
        {
            Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, identification_6);
			ImportIO.Add(crc, longDescription_7);
			ImportIO.Add(crc, usage_8);
			ImportExtensions.Add(crc, baseCosts_9);
			ImportIO.Add(crc, baseQuantity_10);
			// The state byte goes in first and the value byte only when the state is Value. This
			// keeps an unset PredefinedType distinct from one set to a value.
			crc.Add((byte)(predefinedType_11.Data));
			if (predefinedType_11.Data == DataEntry.Value)
			{
				crc.Add((byte)(predefinedType_11.Value));
			}
			return crc.Inverse;
        }

        /// <summary>
        /// Returns no ids, so this record is never attached as an add-on to another record.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, this hashes what the attributes point to, resolved through
        /// Database, so equal structures with different ids in different databases can hash alike.
        /// Add-ons attached to this record are folded in last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Identification, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, LongDescription, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Usage, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, BaseCosts, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, BaseQuantity, addOns);
			// Same state-then-value scheme as ComputeContentHash, because the enum has no
			// referenced record to follow.
			crc.Add((byte)(PredefinedType.Data));
			if (PredefinedType.Data == DataEntry.Value)
			{
				crc.Add((byte)(PredefinedType.Value));
			}
			// With no add-on map, or no entry for this record's id, null is passed on as the
			// add-on list.
			var selfHasPsets = addOns != null && addOns.TryGetValue(IfcId, out var selfaddOns) ? selfaddOns : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, selfHasPsets, addOns, true));
			return crc.Inverse;
        }

        /// <summary>
        /// Checks the same attributes, in the same order, as DeepHash, so deep-equal records also
        /// get equal deep hashes. Each side is resolved in its own database with its own add-on
        /// map, which allows records in two different databases to be compared.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcConstructionEquipmentResource t))
            {
                return false;
            }
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, t.Database, t.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, t.Database, t.Description, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, t.Database, t.ObjectType, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, t.Database, t.Identification, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, LongDescription, thisAddOns, t.Database, t.LongDescription, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Usage, thisAddOns, t.Database, t.Usage, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, BaseCosts, thisAddOns, t.Database, t.BaseCosts, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, BaseQuantity, thisAddOns, t.Database, t.BaseQuantity, itemAddOns))
			{
				return false;
			}
			// PredefinedType holds no reference, so plain equality of state and value is enough
			// here.
			if (PredefinedType != t.PredefinedType)
			{
			    return false;
			}
			// Each record's add-ons are looked up by its own id in its own map. A missing map or
			// entry yields null for that side.
			var selfHasPsets = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var selfaddOns) ? selfaddOns : null;
			var itemHasPsets = itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out var itemaddOns) ? itemaddOns : null;
			// The add-on sets are compared last, so they are examined only when all attributes
			// already match.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, selfHasPsets, thisAddOns, t.Database, itemHasPsets, itemAddOns, true);
        }
    }
}
