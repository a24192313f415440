/*
 * Holds one air-to-air heat recovery type record inside an IfcDatabase, adding a single
 * predefined-type enum entry to the attributes its base type carries. Spawn, the attribute-string
 * parser and AddCopyTo all build records through the public constructor. That constructor computes
 * a CRC-32 content hash and registers the record with AddToDatabase. ToString writes the
 * attributes back out in the order the parser reads them. SameData and SameContent compare stored
 * values directly, while DeepHash and DeepEquals follow references through the owning databases
 * and fold in add-on records found by IfcId.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcAirToAirHeatRecoveryType : IfcEnergyConversionDeviceType
	{
		#region Properties
        /// <summary>
        /// Pairs a DataEntry state with an enum value; hashing and comparisons read the enum value
        /// only when the state is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcAirToAirHeatRecoveryTypeEnum> PredefinedType;
        #endregion Properties

        /// <summary>
        /// Returns the fixed class tag for this record type, independent of any instance data.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcAirToAirHeatRecoveryType;
        }

        #region Constructors
        /// <summary>
        /// Every creation path ends here, so every new instance is hashed and added to the given
        /// database. ComputeContentHash runs in the chained call before the base constructor, and
        /// it ignores globalId_1 and ownerHistory_2. Two records that differ only in those two
        /// attributes get the same content hash.
        /// </summary>
        public IfcAirToAirHeatRecoveryType(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirToAirHeatRecoveryTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, 
             ComputeContentHash( name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes the precomputed hash so it can be handed to the base constructor; it does not
        /// register the record, which is left to the public constructor.
        /// </summary>
        private IfcAirToAirHeatRecoveryType(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirToAirHeatRecoveryTypeEnum> predefinedType_10, uint contentHash)
				: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Throws if db already maps globalId_1 to an id, so a guid cannot be spawned twice. The
        /// new id is one past db.MaxIfcId(), e.g. a database whose highest id is 41 gives the new
        /// record 42.
        /// </summary>
        public static IfcAirToAirHeatRecoveryType Spawn(IfcDatabase db, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirToAirHeatRecoveryTypeEnum> predefinedType_10)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue == true) throw new Exception("IfcAirToAirHeatRecoveryType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcAirToAirHeatRecoveryType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// data holds the record's attribute strings in file order. Index 0 is the global id, which
        /// the caller has already parsed into globalId_1, so reading starts at index 1. A failed
        /// field logs an error, takes a Null fallback and clears ok, but parsing continues. All bad
        /// fields are therefore reported, and a record is still built, registered and returned.
        /// </summary>
        public static (bool, IfcBase) TryAirToAirHeatRecoveryTypeFromIfcString(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, List<string> data)
        {
            bool ok = true;
            string s;

            // Positions past the end of data are read as "$", e.g. a list of 5 strings makes
            // indexes 5 to 9 all "$".
            s = (1 < data.Count) ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (s.TryFromIfcString(out ownerHistory_2) == false)
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (2 < data.Count) ? data[2] : "$";
            Entry<IfcId> name_3;
            if (s.TryFromIfcString(out name_3) == false)
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (3 < data.Count) ? data[3] : "$";
            Entry<IfcId> description_4;
            if (s.TryFromIfcString(out description_4) == false)
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (4 < data.Count) ? data[4] : "$";
            Entry<IfcId> applicableOccurrence_5;
            if (s.TryFromIfcString(out applicableOccurrence_5) == false)
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (5 < data.Count) ? data[5] : "$";
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
            if (s.TryFromIfcString(out hasPropertySets_6) == false)
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // List-valued fields fall back to ImportIO.EmptyIfcIdCollection instead of
                // IfcId.Null, still marked DataEntry.Null.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            s = (6 < data.Count) ? data[6] : "$";
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
            if (s.TryFromIfcString(out representationMaps_7) == false)
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            s = (7 < data.Count) ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (s.TryFromIfcString(out tag_8) == false)
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (8 < data.Count) ? data[8] : "$";
            Entry<IfcId> elementType_9;
            if (s.TryFromIfcString(out elementType_9) == false)
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (9 < data.Count) ? data[9] : "$";
            Entry<IfcAirToAirHeatRecoveryTypeEnum> predefinedType_10;
            if (s.TryFromIfcString(out predefinedType_10) == false)
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcAirToAirHeatRecoveryTypeEnum> from " + s);
                // The enum fallback uses its own NULL member together with DataEntry.Null.
                predefinedType_10 = new Entry<IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Null, IfcAirToAirHeatRecoveryTypeEnum.NULL);
            }
            // The record is returned and added to the database even when ok is false, so callers
            // must check the flag themselves.
            return (ok, new IfcAirToAirHeatRecoveryType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }
        #endregion Constructors
        #region To,As
        /// <summary>
        /// Emits one STEP-style line. Name, Description, ApplicableOccurrence, Tag and ElementType
        /// go through SelectToIfcString with Database, while the other attributes format
        /// themselves. Fields appear in the same order the parser reads them, so changing one side
        /// requires changing the other.
        /// </summary>
        public override string ToString()
			=> IfcId.ToIfcString() 
			+ "= IFCAIRTOAIRHEATRECOVERYTYPE(" 
			+ GlobalId.ToIfcString() + "," 
			+ OwnerHistory.ToIfcString() + "," 
			+ Name.SelectToIfcString(Database) + "," 
			+ Description.SelectToIfcString(Database) + "," 
			+ ApplicableOccurrence.SelectToIfcString(Database) + "," 
			+ HasPropertySets.ToIfcString() + "," 
			+ RepresentationMaps.ToIfcString() + "," 
			+ Tag.SelectToIfcString(Database) + "," 
			+ ElementType.SelectToIfcString(Database) + "," 
			+ PredefinedType.ToIfcString() + ");";

        #endregion To,As
        #region References
        /// <summary>
        /// PredefinedType is an enum, not a reference, so this type adds no ids to those the base
        /// reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Translates this record's own id and every id-valued attribute through map with
        /// IfcIdCopy. GlobalId and PredefinedType carry over unchanged. The constructor registers
        /// the copy in other, so the local variable is not needed afterwards.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
            var item = new IfcAirToAirHeatRecoveryType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }
        #endregion References
        #region Content
        /// <summary>
        /// Stricter than SameContent: GlobalId and OwnerHistory must also match before the content
        /// comparison runs.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item==null) return false;
            if (!(item is IfcAirToAirHeatRecoveryType realItem)) return false;
            if (GlobalId != realItem.GlobalId) return false;
            if (OwnerHistory != realItem.OwnerHistory) return false;
            return SameContent(realItem);
        }

        /// <summary>
        /// Compares exactly the fields that feed ComputeContentHash. HasPropertySets uses the
        /// Express-set comparison while RepresentationMaps uses ContentEquals, the same split the
        /// hash makes with AddExpressSet and Add.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item==null) return false;
            if (!(item is IfcAirToAirHeatRecoveryType realItem)) return false;
            if (Name != realItem.Name) return false;
            if (Description != realItem.Description) return false;
            if (ApplicableOccurrence != realItem.ApplicableOccurrence) return false;
            if (HasPropertySets.ContentEqualsExpressSet(realItem.HasPropertySets) == false) return false;
            if (RepresentationMaps.ContentEquals(realItem.RepresentationMaps) == false) return false;
            if (Tag != realItem.Tag) return false;
            if (ElementType != realItem.ElementType) return false;
            if (PredefinedType != realItem.PredefinedType) return false;
            return true;   
        }
        #endregion content
        #region Hash
        /// <summary>
        /// Field order is part of the hash: reordering these calls changes every stored content
        /// hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirToAirHeatRecoveryTypeEnum> predefinedType_10)
        {
            var hasher = new Obtevia.Crc32();
            ImportIO.Add(hasher, name_3);
            ImportIO.Add(hasher, description_4);
            ImportIO.Add(hasher, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(hasher, hasPropertySets_6);
            ImportExtensions.Add(hasher, representationMaps_7);
            ImportIO.Add(hasher, tag_8);
            ImportIO.Add(hasher, elementType_9);
            // Adds the state byte first, then the enum value as a byte only for DataEntry.Value. A
            // set entry therefore contributes two bytes and an unset or null one contributes one.
            hasher.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) hasher.Add((byte)predefinedType_10.Value);
            return hasher.Inverse;
        }
        #endregion
        #region DeepCompare
        /// <summary>
        /// Returns an empty sequence, so this record never attaches itself as an add-on to another
        /// record.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Walks the same attributes as ComputeContentHash, but hashes each reference through
        /// ImportDeepComparison with Database and addOns rather than hashing the raw ids. It then
        /// appends a set hash of this record's own add-on list.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hasher = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(hasher, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hasher, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hasher, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(hasher, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(hasher, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(hasher, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(hasher, Database, ElementType, addOns);
            hasher.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) hasher.Add((byte)PredefinedType.Value);
            List<IfcId> addOn = null;
            // The empty body is intentional: only the out value matters. When addOns is null or
            // has no entry for IfcId, addOn stays null and is passed as null.
            if ((addOns != null) && addOns.TryGetValue(IfcId, out addOn)) { }
            hasher.Add(NotIfc.SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
            return hasher.Inverse;
        }

        /// <summary>
        /// Checks fields in the DeepHash order and stops at the first mismatch. Each reference is
        /// resolved in its own record's database, so the two records may live in different
        /// databases. PredefinedType is compared directly.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item==null) return false;
            if (!(item is IfcAirToAirHeatRecoveryType realItem)) return false;
            if (ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, realItem.Database, realItem.Name, itemAddOns) == false) return false;
            if (ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, realItem.Database, realItem.Description, itemAddOns) == false) return false;
            if (ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, realItem.Database, realItem.ApplicableOccurrence, itemAddOns) == false) return false;
            if (ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, realItem.Database, realItem.HasPropertySets, itemAddOns) == false) return false;
            if (ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, realItem.Database, realItem.RepresentationMaps, itemAddOns) == false) return false;
            if (ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, realItem.Database, realItem.Tag, itemAddOns) == false) return false;
            if (ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, realItem.Database, realItem.ElementType, itemAddOns) == false) return false;
            if (PredefinedType != realItem.PredefinedType) return false;
            List<IfcId> thisAddOn=null, itemAddOn=null;
            // Each side's add-on list is looked up in its own dictionary by its own IfcId. A
            // missing dictionary or key leaves that list null for the final set comparison.
            if ((thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out thisAddOn)) { }
            if ((itemAddOns != null) && itemAddOns.TryGetValue(realItem.IfcId, out itemAddOn)) { }
            return NotIfc.SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, realItem.Database, itemAddOn, itemAddOns, true);
        }
        #endregion DeepCompare
    }
}
