/*
 * Holds one building element part type record inside an IfcDatabase. It adds a predefined-type
 * enum entry to the attributes its base type keeps. Records reach the database in two ways: Spawn
 * creates a new record under a fresh id, and the parser rebuilds one from the split attribute
 * strings of a STEP line. Both go through the public constructor, which hashes the content
 * attributes, lets the private constructor pass everything to the base, and then calls
 * AddToDatabase. ToString writes the record back in the same attribute order the parser reads.
 * Comparison works at three depths: SameData also checks GlobalId and OwnerHistory, SameContent
 * skips them, and DeepHash/DeepEquals follow references and add-on lists through the database.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcBuildingElementPartType : IfcElementComponentType
    {
        /// <summary>
        /// Kept here rather than in the base. It is compared by plain equality, and it is hashed as
        /// its Data byte followed by its value byte only when Data is Value.
        /// </summary>
        public readonly Entry<IfcBuildingElementPartTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcBuildingElementPartType; }

        /// <summary>
        /// The content hash covers attributes 3 to 10 and leaves out GlobalId and OwnerHistory,
        /// which are exactly the fields SameContent ignores. AddToDatabase runs only after the base
        /// and PredefinedType are set, so the object is complete when it is added.
        /// </summary>
        public IfcBuildingElementPartType(
            IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBuildingElementPartTypeEnum> predefinedType_10
        )
            : this(
                database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,
                ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)
            )
        { AddToDatabase(); }

        /// <summary>
        /// Takes the already computed hash. A constructor chain cannot run statements before
        /// calling base, so the public constructor computes the hash as an argument expression and
        /// passes it through here.
        /// </summary>
        private IfcBuildingElementPartType(
            IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBuildingElementPartTypeEnum> predefinedType_10, uint contentHash
        )
            : base(
                database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash
            )
        { this.PredefinedType = predefinedType_10; }



        #region Spawning

        /// <summary>
        /// Only the GlobalId is checked for a clash before creation; the other entries are taken as
        /// given.
        /// </summary>
        public static IfcBuildingElementPartType Spawn(
            IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBuildingElementPartTypeEnum> predefinedType_10
        )
        {
            // The new id is one above the current maximum, so if MaxIfcId() returns 41 the new
            // record gets 42. A GlobalId already in the database throws instead of creating a
            // second record.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcBuildingElementPartType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            else return new IfcBuildingElementPartType(
                db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10
            );
        }

        #endregion

        #region Conversion

        /// <summary>
        /// Position 0 of data is the GlobalId, which the caller has already parsed and passes in,
        /// so parsing starts at index 1. When a field fails, three things happen: an ERROR message
        /// is sent, a Null entry is put in its place, and parseSuccess is cleared. The record is
        /// still built and added, so callers must check the returned flag. Example: with data.Count
        /// == 4, indexes 4 to 9 all read as "$".
        /// </summary>
        public static (bool, IfcBase) TryBuildingElementPartTypeFromIfcString(
            IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data
        )
        {
            string s;
            Boolean parseSuccess = true;

            // A short data list is padded with "$", the STEP unset marker, so trailing attributes
            // left out of the line parse as unset rather than index out of range.
            s = (1 < data.Count) ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(s, out ownerHistory_2)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcBuildingElementPartType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            s = (2 < data.Count) ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(s, out name_3)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcBuildingElementPartType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            s = (3 < data.Count) ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(s, out description_4)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcBuildingElementPartType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            s = (4 < data.Count) ? data[4] : "$";
            Entry<IfcId> applicableOccurrence_5;
            if (!ImportIO.TryFromIfcString(s, out applicableOccurrence_5)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcBuildingElementPartType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            s = (5 < data.Count) ? data[5] : "$";
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
            // On failure the fallback holds ImportIO.EmptyIfcIdCollection instead of a null
            // collection, so later code that enumerates or hashes the set still has a list to
            // walk.
            if (!ImportIO.TryFromIfcString(s, out hasPropertySets_6)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcBuildingElementPartType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

            s = (6 < data.Count) ? data[6] : "$";
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
            if (!ImportIO.TryFromIfcString(s, out representationMaps_7)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcBuildingElementPartType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

            s = (7 < data.Count) ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(s, out tag_8)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcBuildingElementPartType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            s = (8 < data.Count) ? data[8] : "$";
            Entry<IfcId> elementType_9;
            if (!ImportIO.TryFromIfcString(s, out elementType_9)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcBuildingElementPartType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            s = (9 < data.Count) ? data[9] : "$";
            Entry<Ifc4x3Add2.IfcBuildingElementPartTypeEnum> predefinedType_10;
            // The enum fallback pairs DataEntry.Null with the NULL member. ComputeContentHash then
            // hashes only the Data byte for it.
            if (!ImportIO.TryFromIfcString(s, out predefinedType_10)) { parseSuccess = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcBuildingElementPartType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcBuildingElementPartTypeEnum> from " + s); predefinedType_10 = new Entry<Ifc4x3Add2.IfcBuildingElementPartTypeEnum>(DataEntry.Null, IfcBuildingElementPartTypeEnum.NULL); }

            // The public constructor is used so the record is hashed and added to the database
            // even when some fields failed to parse.
            return (parseSuccess, new IfcBuildingElementPartType(
                database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10
            ));
        }

        /// <summary>
        /// Emits the attributes in the same positions the parser reads, starting with GlobalId.
        /// Attributes that may carry a select value go through SelectToIfcString with the Database;
        /// the GlobalId, OwnerHistory, the two id lists and the enum use plain ToIfcString.
        /// </summary>
        public override String ToString()
        {
            return this.IfcId.ToIfcString() + "= IFCBUILDINGELEMENTPARTTYPE(" +
                GlobalId.ToIfcString() + "," +
                OwnerHistory.ToIfcString() + "," +
                Name.SelectToIfcString(Database) + "," +
                Description.SelectToIfcString(Database) + "," +
                ApplicableOccurrence.SelectToIfcString(Database) + "," +
                HasPropertySets.ToIfcString() + "," +
                RepresentationMaps.ToIfcString() + "," +
                Tag.SelectToIfcString(Database) + "," +
                ElementType.SelectToIfcString(Database) + "," +
                PredefinedType.ToIfcString() + ");";
        }
        #endregion

        #region IIfcBase

        /// <summary>
        /// Adds nothing to the base list, because PredefinedType is an enum and holds no id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Every id-bearing entry and the record's own id are rewritten through map, while GlobalId
        /// and PredefinedType are carried over unchanged. The new object is built with the public
        /// constructor on other, so it lands in that database; the reference is not kept.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId new_id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = this.Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = this.Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = this.ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = this.HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = this.RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = this.Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = this.ElementType.IfcIdCopy(map);
            new IfcBuildingElementPartType(
                other, new_id, this.GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, this.PredefinedType
            );
        }

        /// <summary>
        /// Identity fields are checked first, and the remaining fields are then left to
        /// SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            var a = item as IfcBuildingElementPartType;
            if (a == null) return false;
            if (GlobalId != a.GlobalId) return false;
            if (OwnerHistory != a.OwnerHistory) return false;
            return this.SameContent(a);
        }

        /// <summary>
        /// HasPropertySets uses the EXPRESS set comparison while RepresentationMaps uses plain
        /// ContentEquals, the same split that ComputeContentHash, DeepHash and DeepEquals keep. A
        /// change to any comparison here must be mirrored in the hash, so that equal content still
        /// hashes alike.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            var a = item as IfcBuildingElementPartType;
            if (a == null) return false;
            if (Name != a.Name) return false;
            if (Description != a.Description) return false;
            if (ApplicableOccurrence != a.ApplicableOccurrence) return false;
            if (!HasPropertySets.ContentEqualsExpressSet(a.HasPropertySets)) return false;
            if (!RepresentationMaps.ContentEquals(a.RepresentationMaps)) return false;
            if (Tag != a.Tag) return false;
            if (ElementType != a.ElementType) return false;
            if (PredefinedType != a.PredefinedType) return false;

            return true;
        }

        /// <summary>
        /// Fields are fed in declaration order, and the enum is fed as its Data byte plus, only
        /// when set, its value byte. Two unset PredefinedType entries therefore hash alike whatever
        /// value they store.
        /// </summary>
        static private uint ComputeContentHash(
            Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBuildingElementPartTypeEnum> predefinedType_10
        )
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();

            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            crc.Add(tag_8);
            crc.Add(elementType_9);
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// This type never attaches to another record as an add-on, so nothing is returned.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Referenced entities are hashed through Database rather than by raw id. As a result,
        /// records that point at equal content under different ids get the same hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();

            crc.AddDeepHash(Database, this.Name, addOns);
            crc.AddDeepHash(Database, this.Description, addOns);
            crc.AddDeepHash(Database, this.ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(Database, this.HasPropertySets, addOns);
            crc.AddDeepHash(Database, this.RepresentationMaps, addOns);
            crc.AddDeepHash(Database, this.Tag, addOns);
            crc.AddDeepHash(Database, this.ElementType, addOns);
            crc.Add((byte)this.PredefinedType.Data);
            if (this.PredefinedType.Data == DataEntry.Value) crc.Add((byte)this.PredefinedType.Value);
            // Last, the add-on list registered under this record's id is hashed as a set. When
            // addOns is null or has no entry for the id, null is passed.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(
                Database,
                (addOns != null && addOns.TryGetValue(this.IfcId, out var a)) ? a : null,
                addOns, true)
            );

            return crc.Inverse;
        }

        /// <summary>
        /// References are resolved in each side's own database, so records in two databases with
        /// different ids can still be equal. The field order and the set/list choices match
        /// DeepHash.
        /// </summary>
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if (item == null) return false;
            var a = item as IfcBuildingElementPartType;
            if (a == null) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, a.Database, a.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, a.Database, a.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.ApplicableOccurrence, thisAddOns, a.Database, a.ApplicableOccurrence, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.HasPropertySets, thisAddOns, a.Database, a.HasPropertySets, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.RepresentationMaps, thisAddOns, a.Database, a.RepresentationMaps, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, a.Database, a.Tag, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.ElementType, thisAddOns, a.Database, a.ElementType, itemAddOns)) return false;
            if (this.PredefinedType != a.PredefinedType) return false;
            // The add-on lists of both sides are compared last as sets. A missing dictionary or
            // entry on either side is passed as null.
            if (!SharedDeepComparison.DeepEqualsExpressSet(
                this.Database,
                (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var i1)) ? i1 : null,
                thisAddOns,
                a.Database,
                (itemAddOns != null && itemAddOns.TryGetValue(a.IfcId, out var i2)) ? i2 : null,
                itemAddOns, true)
            ) return false;

            return true;
        }

        #endregion
    }
}
