/*
 * Holds one wall type record in an IfcDatabase and moves it between its three forms: a list of
 * attribute strings parsed on import, a STEP-style text line written by ToString, and a copy in
 * another database with remapped ids. Every `new IfcWallType` in this class goes through the
 * public constructor, which computes a CRC32 content hash, hands it down the private constructor
 * chain and then calls AddToDatabase. As a result, parsing, Spawn and AddCopyTo all register their
 * result. SameData and SameContent compare attributes directly. DeepHash and DeepEquals walk the
 * same attributes through the database, plus the add-on list kept under this object's IfcId.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed, so the ClassId and each override here describe exactly one record kind.
    /// </summary>
    public sealed class IfcWallType : IfcBuiltElementType
    {

        /// <summary>
        /// This is the only attribute added on top of the base type. It holds an enum rather than
        /// an id, so AddCopyTo passes it through unchanged and ReferencedIfcIds has nothing to add
        /// for it.
        /// </summary>
        public readonly Entry<IfcWallTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcWallType; }
        /// <summary>
        /// The hash covers attributes 3 to 10 only, so two records that differ just in GlobalId or
        /// OwnerHistory get the same content hash. AddToDatabase runs in the body, after the
        /// private constructor has set PredefinedType, so the record is complete when it is
        /// registered.
        /// </summary>
        public IfcWallType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWallTypeEnum>  predefinedType_10) 
		: this(database,  id,  globalId_1,  ownerHistory_2,  name_3,  description_4,  applicableOccurrence_5,  hasPropertySets_6,  representationMaps_7,  tag_8,  elementType_9,  predefinedType_10,ComputeContentHash(name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10))        {
            AddToDatabase();
        }

        /// <summary>
        /// This constructor takes an already computed hash and does not register, so calling it
        /// alone leaves the object outside the database.
        /// </summary>
        private IfcWallType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWallTypeEnum>  predefinedType_10, uint contentHash)
            : base(database, id,  globalId_1,  ownerHistory_2,  name_3,  description_4,  applicableOccurrence_5,  hasPropertySets_6,  representationMaps_7,  tag_8,  elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Throws if the guid is already mapped in db. Otherwise the new record takes the next id
        /// after the current maximum: if MaxIfcId() returns 41, the record becomes 42.
        /// </summary>
        public static IfcWallType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWallTypeEnum>  predefinedType_10)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcWallType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcWallType(db, new IfcId(db.MaxIfcId() + 1), globalId_1,  ownerHistory_2,  name_3,  description_4,  applicableOccurrence_5,  hasPropertySets_6,  representationMaps_7,  tag_8,  elementType_9,  predefinedType_10);
        }

        /// <summary>
        /// data holds the attributes by position. Index 0 is not read here because the guid arrives
        /// already parsed as globalId_1. Any index at or past data.Count is read as "$". A failed
        /// parse logs an error, clears success_ and substitutes a Null entry, then parsing goes on.
        /// The record is built and registered even when success_ ends up false.
        /// </summary>
        public static (bool success, IfcBase ifc) TryWallTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {			

            bool success_ = true;
			string s;
			
			// With a list of 5 items, indices 5 to 9 all take "$" through this same pattern.
			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) {
				success_ = false;
				Messages.Handle(Messages.Type.Error,"IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {
				success_ = false;
				Messages.Handle(Messages.Type.Error,"IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) {
				success_ = false;
				Messages.Handle(Messages.Type.Error,"IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5)) {
				success_ = false;
				Messages.Handle(Messages.Type.Error,"IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
				success_ = false;
				Messages.Handle(Messages.Type.Error,"IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // Collection attributes fall back to the shared empty id collection rather than a
                // null value, so later code can still enumerate them.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) {
				success_ = false;
				Messages.Handle(Messages.Type.Error,"IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) {
				success_ = false;
				Messages.Handle(Messages.Type.Error,"IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9)) {
				success_ = false;
				Messages.Handle(Messages.Type.Error,"IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcWallTypeEnum> predefinedType_10)) {
				success_ = false;
				Messages.Handle(Messages.Type.Error,"IfcWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcWallTypeEnum> from " + s);
                // The enum falls back to its NULL member marked as DataEntry.Null, which
                // ComputeContentHash hashes as a single state byte.
                predefinedType_10 = new Entry<IfcWallTypeEnum>(DataEntry.Null, IfcWallTypeEnum.NULL);
			}
			
			// The tuple is returned whether or not every attribute parsed; callers must check
			// success to tell a clean record from one with substituted fields.
			return (success_, new IfcWallType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

        /// <summary>
        /// Writes the attributes in the same order TryWallTypeFromIfcString reads them. Name,
        /// Description, ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with
        /// the database; the other attributes use ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCWALLTYPE(" + global::ImportIO.ToIfcString(GlobalId) + ","
				 + ImportIO.ToIfcString(OwnerHistory) + ","
				 + ImportIO.SelectToIfcString(Name, Database) + ","
				 + ImportIO.SelectToIfcString(Description, Database) + ","
				 + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
				 + ImportIO.ToIfcString(HasPropertySets) + ","
				 + ImportIO.ToIfcString(RepresentationMaps) + ","
				 + ImportIO.SelectToIfcString(Tag, Database) + ","
				 + ImportIO.SelectToIfcString(ElementType, Database) + ","
				 + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// No ids are added beyond the base set, since the only new attribute is an enum.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Maps this record's own id and each id-valued attribute through map and builds the copy
        /// in other, where the public constructor registers it. GlobalId and PredefinedType are
        /// reused as they are. Nothing is returned, so the copy is reachable only through other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<IfcId> OwnerHistory_ = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> Name_ = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> Description_ = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> ApplicableOccurrence_ = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
            Entry<ReadOnlyCollection<IfcId>> HasPropertySets_ = ImportExtensions.IfcIdCopy(HasPropertySets, map);
            Entry<ReadOnlyCollection<IfcId>> RepresentationMaps_ = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
            Entry<IfcId> Tag_ = ImportExtensions.IfcIdCopy(Tag, map);
            Entry<IfcId> ElementType_ = ImportExtensions.IfcIdCopy(ElementType, map);
            new IfcWallType(other, ifcId, GlobalId, OwnerHistory_, Name_, Description_, ApplicableOccurrence_, HasPropertySets_, RepresentationMaps_, Tag_, ElementType_, PredefinedType);
        }

        /// <summary>
        /// Identity and OwnerHistory must match before content is looked at. Null or any other
        /// class gives false.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcWallType other)
                {
                    if (GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
                    {
                        return SameContent(other);
                    }
                }
            }
            return false;
        }

		/// <summary>
		/// HasPropertySets is compared with ContentEqualsExpressSet and RepresentationMaps with
		/// ContentEquals. These pair with AddExpressSet and Add in ComputeContentHash, so any
		/// change on one side needs the same change on the other to keep equal content hashing
		/// equally.
		/// </summary>
		public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcWallType other)
                {
                    if ( Name == other.Name 
					&& Description == other.Description 
					&& ApplicableOccurrence == other.ApplicableOccurrence 
					&& ImportExtensions.ContentEqualsExpressSet(HasPropertySets, other.HasPropertySets) 
					&& ImportExtensions.ContentEquals(RepresentationMaps, other.RepresentationMaps) 
					&& Tag == other.Tag 
					&& ElementType == other.ElementType 
					&& PredefinedType == other.PredefinedType ) 
					{ return true; }
                }
            }
            return false;
        }


        /// <summary>
        /// Feeds the attributes into a fresh Crc32 in declaration order and returns crc.Inverse.
        /// Reordering the calls changes every stored hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWallTypeEnum>  predefinedType_10)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
            ImportExtensions.Add(crc, representationMaps_7);
            ImportIO.Add(crc, tag_8);
            ImportIO.Add(crc, elementType_9);
            // The entry's Data state is always added. The enum value is added as a second byte
            // only when Data is Value, so Null contributes one byte and a set value contributes
            // two.
            crc.Add((byte)predefinedType_10.Data); if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// An empty sequence: this class names no ids through AddOnTo.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the same attributes in the same order as ComputeContentHash, but each reference
        /// goes through ImportDeepComparison with the database and addOns, so the referenced data
        /// feeds the hash instead of the raw id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
            crc.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            // When addOns is null or has no list for this id, null is passed on as the add-on
            // list.
            List<IfcId> addOns_ = (addOns is not null && addOns.TryGetValue(IfcId, out List<IfcId> addOns__)) ? addOns__ : null;
            // The add-on list is hashed as a set, and that result is folded in as one value.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns_, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Stops at the first attribute that differs, in the same order DeepHash uses. Each side
        /// resolves references in its own Database, so records in different databases can still
        /// compare equal.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) { return false; }
            if (item is not IfcWallType typed) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typed.Database, typed.Name, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typed.Database, typed.Description, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, typed.Database, typed.ApplicableOccurrence, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, typed.Database, typed.HasPropertySets, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, typed.Database, typed.RepresentationMaps, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typed.Database, typed.Tag, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, typed.Database, typed.ElementType, itemAddOns)) { return false; }
            if (PredefinedType != typed.PredefinedType) { return false; }
            List<IfcId> addOns_ = (thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns__)) ? addOns__ : null;
            // Each side's add-on list is looked up in its own dictionary under its own IfcId,
            // since the two ids can differ.
            List<IfcId> typedAddOns_ = (itemAddOns is not null && itemAddOns.TryGetValue(typed.IfcId, out List<IfcId> typedAddOns__)) ? typedAddOns__ : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addOns_, thisAddOns, typed.Database, typedAddOns_, itemAddOns, true);
        }
    }
}
