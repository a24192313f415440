/*
 * Holds a stair flight type record in an IfcDatabase and handles its parsing, writing, copying,
 * hashing and comparison. A record is built in one of three ways: Spawn creates it for a new GUID,
 * TryStairFlightTypeFromIfcString builds it from parsed text fields, and AddCopyTo rebuilds it
 * inside another database. The public constructor computes a content hash over every attribute
 * except GlobalId and OwnerHistory, chains to the private constructor, and then calls
 * AddToDatabase. ToString writes the record back as an IFCSTAIRFLIGHTTYPE line. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals walk the same attributes in the same order, so
 * records that compare equal also hash alike.
 */
namespace NotIfc.Ifc2x3
{
    using System.Linq;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public sealed class IfcStairFlightType : IfcBuildingElementType
    {
        /// <summary>
        /// This is the only attribute the class adds to its base. It is an enum together with its
        /// entry state, so it never refers to another record.
        /// </summary>
        public readonly Entry<IfcStairFlightTypeEnum> PredefinedType;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcStairFlightType;
        }
        /// <summary>
        /// The content hash is computed from name_3 onward, so GlobalId and OwnerHistory do not
        /// affect it. AddToDatabase runs in the body, after the chained constructor has set every
        /// field, so the database receives a fully built object.
        /// </summary>
        public IfcStairFlightType(IfcDatabase database, IfcId id,Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStairFlightTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,ComputeContentHash( name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// This constructor takes a precomputed hash and does not call AddToDatabase. Its only use
        /// here is as the target of the public constructor.
        /// </summary>
        IfcStairFlightType(IfcDatabase database, IfcId id,Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStairFlightTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            this.PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// The new id is one above the database's current maximum. For example, if the largest id
        /// is 41, the new record gets 42.
        /// </summary>
        public static IfcStairFlightType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStairFlightTypeEnum> predefinedType_10)
        {
            // A GUID may appear only once per database. A repeated GUID throws before any id is
            // assigned or any object is created.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new System.Exception("IfcStairFlightType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcStairFlightType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }
        
        /// <summary>
        /// Attribute n is read from data[n]. Index 0 is never read, because the GlobalId arrives
        /// already parsed as globalId_1. Every field is tried even after one fails, so all parse
        /// errors are reported in one pass. The object is still built and registered, with
        /// null-state fallbacks for the failed fields. The returned bool is false if any field
        /// failed.
        /// </summary>
        public static (bool, IfcBase) TryStairFlightTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            bool result = true;
            string str;
            // A missing trailing field is treated as "$", the STEP marker for an unset value. For
            // example, a list of 5 entries leaves attributes 5 to 9 unset rather than throwing an
            // index error.
            str = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                // On a failed parse, the field falls back to a null-state entry holding
                // IfcId.Null, so the constructor call below can still run.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> applicableOccurrence_5))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
                // Collection attributes fall back to ImportIO.EmptyIfcIdCollection as their value,
                // paired with the null state.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            str = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            str = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> elementType_9))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (9 < data.Count) ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcStairFlightTypeEnum> predefinedType_10))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcStairFlightTypeEnum> from " + str);
                // The enum attribute uses IfcStairFlightTypeEnum.NULL as its fallback value.
                predefinedType_10 = new Entry<IfcStairFlightTypeEnum>(DataEntry.Null, IfcStairFlightTypeEnum.NULL);
            }
            // This calls the registering constructor, so a record from a partly failed parse still
            // ends up in database.
            var r = new IfcStairFlightType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
            return (result, r);
        }

        public override string ToString()
        {
            // Attributes are written in the same positional order that the parser reads them.
            // Reference attributes other than OwnerHistory and the two collections go through
            // SelectToIfcString, which is passed the database.
            return 
                ImportIO.ToIfcString(this.IfcId) + "= IFCSTAIRFLIGHTTYPE(" +
                global::ImportIO.ToIfcString(this.GlobalId) + ","+
                ImportIO.ToIfcString(this.OwnerHistory) + ","+
                ImportIO.SelectToIfcString(this.Name, this.Database) + ","+
                ImportIO.SelectToIfcString(this.Description, this.Database) + ","+
                ImportIO.SelectToIfcString(this.ApplicableOccurrence, this.Database) + ","+
                ImportIO.ToIfcString(this.HasPropertySets) + ","+
                ImportIO.ToIfcString(this.RepresentationMaps) + ","+
                ImportIO.SelectToIfcString(this.Tag, this.Database) + ","+
                ImportIO.SelectToIfcString(this.ElementType, this.Database) + ","+
                ImportIO.ToIfcString(this.PredefinedType) +");";
        }

        /// <summary>
        /// PredefinedType is an enum, not a reference, so the ids reported by the base are passed
        /// through unchanged.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) yield return id;
        }
        
        /// <summary>
        /// Each reference, and the record's own id, is translated through map into the target
        /// database's ids. GlobalId and PredefinedType are carried over as they are. The public
        /// constructor registers the new object in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var new_ifcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<IfcId> new_ownerHistory_2 = ImportExtensions.IfcIdCopy(this.OwnerHistory, map);
            Entry<IfcId> new_name_3 = ImportExtensions.IfcIdCopy(this.Name, map);
            Entry<IfcId> new_description_4 = ImportExtensions.IfcIdCopy(this.Description, map);
            Entry<IfcId> new_applicableOccurrence_5 = ImportExtensions.IfcIdCopy(this.ApplicableOccurrence, map);
            Entry<ReadOnlyCollection<IfcId>> new_hasPropertySets_6 = ImportExtensions.IfcIdCopy(this.HasPropertySets, map);
            Entry<ReadOnlyCollection<IfcId>> new_representationMaps_7 = ImportExtensions.IfcIdCopy(this.RepresentationMaps, map);
            Entry<IfcId> new_tag_8 = ImportExtensions.IfcIdCopy(this.Tag, map);
            Entry<IfcId> new_elementType_9 = ImportExtensions.IfcIdCopy(this.ElementType, map);
            var r = new IfcStairFlightType(other, new_ifcId,this.GlobalId, new_ownerHistory_2, new_name_3, new_description_4, new_applicableOccurrence_5, new_hasPropertySets_6, new_representationMaps_7, new_tag_8, new_elementType_9, this.PredefinedType);
        }

        /// <summary>
        /// SameData checks GlobalId and OwnerHistory on top of SameContent. Two records with
        /// identical content but different GUIDs are therefore SameContent but not SameData.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcStairFlightType it)) return false;
            if (this.GlobalId != it.GlobalId) return false;
            if (this.OwnerHistory != it.OwnerHistory) return false;
            return SameContent(it);
        }

        /// <summary>
        /// SameContent compares exactly the attributes that feed ComputeContentHash, in the same
        /// order, and uses the set-style helper for HasPropertySets to match AddExpressSet. Keep
        /// the two in step, or records that compare equal could get different hashes. References
        /// are compared by id here, not by the records they point to.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcStairFlightType it)) return false;
            if (this.Name != it.Name) return false;
            if (this.Description != it.Description) return false;
            if (this.ApplicableOccurrence != it.ApplicableOccurrence) return false;
            if (!ImportExtensions.ContentEqualsExpressSet(this.HasPropertySets, it.HasPropertySets)) return false;
            if (!ImportExtensions.ContentEquals(this.RepresentationMaps, it.RepresentationMaps)) return false;
            if (this.Tag != it.Tag) return false;
            if (this.ElementType != it.ElementType) return false;
            if (this.PredefinedType != it.PredefinedType) return false;
            return true;
        }

        /// <summary>
        /// The enum's state byte is always mixed in, but its value byte only when the state is
        /// Value. Two entries that are not set therefore hash alike whatever value they store. The
        /// result is crc.Inverse.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStairFlightTypeEnum> predefinedType_10)
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
            ImportExtensions.Add(crc, representationMaps_7);
            ImportIO.Add(crc, tag_8);
            ImportIO.Add(crc, elementType_9);
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// Returns no ids.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Unlike ComputeContentHash, each reference is hashed by following it through the
        /// database. Records in different databases with different ids but equivalent targets can
        /// therefore hash alike. The final block folds in the deep hash of the add-ons listed under
        /// this record's IfcId. It uses none when addOns is null or has no entry for the record.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc, this.Database, this.HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.Tag, addOns);
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.ElementType, addOns);
            crc.Add((byte)this.PredefinedType.Data);
            if (this.PredefinedType.Data == DataEntry.Value) crc.Add((byte)this.PredefinedType.Value);
            { var otherAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> list)) ? list : null; crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, otherAddOns, addOns, true)); }
            return crc.Inverse;
        }

        /// <summary>
        /// DeepEquals mirrors DeepHash attribute by attribute and compares targets across the two
        /// databases, each side using its own add-on map. PredefinedType holds no reference and is
        /// compared directly. The method returns false at the first mismatch, then checks both
        /// records' add-on lists as a set.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcStairFlightType c)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, c.Database, c.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, c.Database, c.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.ApplicableOccurrence, thisAddOns, c.Database, c.ApplicableOccurrence, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.HasPropertySets, thisAddOns, c.Database, c.HasPropertySets, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.RepresentationMaps, thisAddOns, c.Database, c.RepresentationMaps, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, c.Database, c.Tag, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.ElementType, thisAddOns, c.Database, c.ElementType, itemAddOns)) return false;
            if (this.PredefinedType != c.PredefinedType) return false;
            { var otherAddOns = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> list)) ? list : null; var otherAddOns_2 = (itemAddOns != null && itemAddOns.TryGetValue(c.IfcId, out List<IfcId> list_2)) ? list_2 : null; if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, otherAddOns, thisAddOns, c.Database, otherAddOns_2, itemAddOns, true)) return false; }
            return true;
        }
    }
}
