/*
 * Represents one duct silencer type record held in an IfcDatabase. It can be built from parsed
 * text, through Spawn, or as a copy into another database; each path first computes a CRC32
 * content hash over every attribute except GlobalId and OwnerHistory, then registers the object
 * with AddToDatabase. ToString writes the attributes back in the same positional order the parser
 * reads them. SameContent and ComputeContentHash cover the same attributes. DeepHash and
 * DeepEquals follow referenced ids through the database and also fold in the add-on ids recorded
 * for this object.
 */
namespace NotIfc.Ifc2x3
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Obtevia;

    public sealed class IfcDuctSilencerType : IfcFlowTreatmentDeviceType
    {
        /// <summary>
        /// Enumeration value for the silencer kind; it holds no id, so it is compared and hashed by
        /// value and adds nothing to ReferencedIfcIds or to the id remapping in AddCopyTo.
        /// </summary>
        public readonly Entry<IfcDuctSilencerTypeEnum> PredefinedType;

        public override IfcClassId ClassId() => IfcClassId.IfcDuctSilencerType;

        /// <summary>
        /// Computes the content hash before the private constructor runs, so the base receives it
        /// at construction, then calls AddToDatabase; every object made through this constructor is
        /// registered in the given database, including ones built from text that failed to parse.
        /// </summary>
        public IfcDuctSilencerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctSilencerTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes the precomputed hash so it is derived only from the arguments; this constructor
        /// does not register the object itself.
        /// </summary>
        private IfcDuctSilencerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctSilencerTypeEnum> predefinedType_10, uint contentHash)
        : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
          PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates a new type object with a fresh id; unlike the parse path, it refuses a GlobalId
        /// the database already holds and throws instead of creating a duplicate.
        /// </summary>
        public static IfcDuctSilencerType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctSilencerTypeEnum> predefinedType_10)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcDuctSilencerType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current largest, e.g. a database whose highest id is 41
            // gives the new object id 42.
            var id = new IfcId(db.MaxIfcId() + 1);
            return new IfcDuctSilencerType(db, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Reads attributes by position from data; index 0 is not read because the GlobalId arrives
        /// separately as globalId_1, so the owner history sits at index 1 and the predefined type
        /// at index 9. A failed parse is reported as an error, marks the result not ok and falls
        /// back to a Null entry (an empty id collection for the two list attributes), so the object
        /// is still built and registered and the caller must check the returned flag.
        /// </summary>
        public static (bool, IfcBase) TryDuctSilencerTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var ok = true;
            // A missing position is treated as the text "$"; with data holding only 3 items,
            // positions 3 through 9 all fall back to it here and below.
            var da_0 = 1 < data.Count ? data[1] : "$";
            if (!(ImportIO.TryFromIfcString(da_0, out Entry<IfcId> ownerHistory_2))) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDuctSilencerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + da_0); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            var da_1 = 2 < data.Count ? data[2] : "$";
            if (!(ImportIO.TryFromIfcString(da_1, out Entry<IfcId> name_3))) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDuctSilencerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + da_1); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            var da_2 = 3 < data.Count ? data[3] : "$";
            if (!(ImportIO.TryFromIfcString(da_2, out Entry<IfcId> description_4))) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDuctSilencerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + da_2); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            var da_3 = 4 < data.Count ? data[4] : "$";
            if (!(ImportIO.TryFromIfcString(da_3, out Entry<IfcId> applicableOccurrence_5))) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDuctSilencerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + da_3); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            var da_4 = 5 < data.Count ? data[5] : "$";
            if (!(ImportIO.TryFromIfcString(da_4, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDuctSilencerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + da_4); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            var da_5 = 6 < data.Count ? data[6] : "$";
            if (!(ImportIO.TryFromIfcString(da_5, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDuctSilencerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + da_5); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            var da_6 = 7 < data.Count ? data[7] : "$";
            if (!(ImportIO.TryFromIfcString(da_6, out Entry<IfcId> tag_8))) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDuctSilencerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + da_6); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            var da_7 = 8 < data.Count ? data[8] : "$";
            if (!(ImportIO.TryFromIfcString(da_7, out Entry<IfcId> elementType_9))) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDuctSilencerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + da_7); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            var da_8 = 9 < data.Count ? data[9] : "$";
            if (!(ImportIO.TryFromIfcString(da_8, out Entry<IfcDuctSilencerTypeEnum> predefinedType_10))) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDuctSilencerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcDuctSilencerTypeEnum> from " + da_8); predefinedType_10 = new Entry<IfcDuctSilencerTypeEnum>(DataEntry.Null, IfcDuctSilencerTypeEnum.NULL); }
            return (ok, new IfcDuctSilencerType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        public override string ToString()
        {
            // Output order matches the parse order of TryDuctSilencerTypeFromIfcString;
            // OwnerHistory and the two id lists go through ToIfcString, while Name, Description,
            // ApplicableOccurrence, Tag and ElementType go through SelectToIfcString together with
            // the database.
            return ImportIO.ToIfcString(IfcId)
            + "= IFCDUCTSILENCERTYPE("
            + global::ImportIO.ToIfcString(GlobalId) + ","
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

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Adds no ids of its own because PredefinedType is an enumeration; all referenced ids
            // come from the inherited attributes.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each id is translated through map into the target database's id space; GlobalId and
            // PredefinedType hold no ids and are passed on unchanged.
            var id = SharedExtensions.IfcIdCopy(IfcId, map);
            var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var name_3 = ImportExtensions.IfcIdCopy(Name, map);
            var description_4 = ImportExtensions.IfcIdCopy(Description, map);
            var applicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
            var hasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
            var representationMaps_7 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
            var tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
            var elementType_9 = ImportExtensions.IfcIdCopy(ElementType, map);
            // The public constructor registers the copy in other, so the new object need not be
            // kept here.
            new IfcDuctSilencerType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }

        /// <summary>
        /// Compares the identity attributes GlobalId and OwnerHistory first, then defers to
        /// SameContent, which skips them; two objects with different GUIDs can therefore share
        /// content but not data.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (!(item is IfcDuctSilencerType tItem)) return false;
            if (GlobalId != tItem.GlobalId) return false;
            if (OwnerHistory != tItem.OwnerHistory) return false;
            return SameContent(tItem);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (!(item is IfcDuctSilencerType tItem)) return false;
            if (Name != tItem.Name) return false;
            if (Description != tItem.Description) return false;
            if (ApplicableOccurrence != tItem.ApplicableOccurrence) return false;
            // HasPropertySets uses the set comparison and RepresentationMaps uses ContentEquals;
            // ComputeContentHash makes the same split with AddExpressSet and Add.
            if (!HasPropertySets.ContentEqualsExpressSet(tItem.HasPropertySets)) return false;
            if (!RepresentationMaps.ContentEquals(tItem.RepresentationMaps)) return false;
            if (Tag != tItem.Tag) return false;
            if (ElementType != tItem.ElementType) return false;
            if (PredefinedType != tItem.PredefinedType) return false;
            return true;
        }

        /// <summary>
        /// Hashes the same attributes SameContent compares and leaves out GlobalId and
        /// OwnerHistory, so objects differing only in those get the same hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctSilencerTypeEnum> predefinedType_10)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            ImportIO.Add(crc, tag_8);
            ImportIO.Add(crc, elementType_9);
            // The entry state is hashed before the value, and the value byte is added only when a
            // value is present, so a Null predefined type adds one byte and a set one adds two.
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// Returns no ids: this object is not attached as an add-on to any other object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Unlike ComputeContentHash, each referenced attribute is hashed through the database
        /// together with addOns rather than by its raw id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc.AddDeepHash(Database, RepresentationMaps, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.AddDeepHash(Database, ElementType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            // When addOns is null or lacks this id, nadd is null and that null list is still
            // hashed, so both cases contribute the same value.
            var nadd = addOns != null && addOns.TryGetValue(IfcId, out var n) ? n : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, nadd, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Compares attribute by attribute across both databases, which may differ, in the same
        /// order as DeepHash, then compares the two objects' add-on lists as sets; the first
        /// mismatch returns false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcDuctSilencerType o)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, o.Database, o.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, o.Database, o.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, o.Database, o.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, o.Database, o.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, o.Database, o.ElementType, itemAddOns)) return false;
            if (PredefinedType != o.PredefinedType) return false;
            // Each side looks up its own id in its own add-on map, so the two objects need not
            // share ids.
            var nadd = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var n) ? n : null;
            var oadd = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var o_) ? o_ : null;
            if (!Database.DeepEqualsExpressSet(nadd, thisAddOns, o.Database, oadd, itemAddOns, true)) return false;
            return true;
        }

    }
}
