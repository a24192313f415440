/*
 * Holds one plate-type record of an IFC model: ten attributes, all but the GUID and the
 * predefined-type enum stored as references or reference lists into an IfcDatabase. Records are
 * built from parsed file arguments, by Spawn with a fresh id, or as copies into another database.
 * The public constructor registers the record, while the private one builds unregistered probes
 * used to look up matches by content hash. SameData adds GlobalId and OwnerHistory to SameContent,
 * and DeepEquals follows references and add-ons across databases, with the two hash methods
 * covering the same attributes as these checks.
 */
using System.Linq;

namespace NotIfc.Ifc4 
{
    /// <summary>
    /// <p>An IfcPlateType defines a standard of a plate that groups all common attributes as well as common properties for a plate. Plates can occur within the spatial structure directly; however typically they are part of another element (such as the panel of a curtain wall).</p>
    /// </summary>
    ///
    /// <remarks>
    /// <list type ="bullet">
    /// <item><description>ENTITY IfcPlateType
    ///     SUBTYPE OF (IfcBuildingElementType);
    ///       PredefinedType : OPTIONAL IfcPlateTypeEnum;
    ///     END_ENTITY;</description></item>
    /// <item><description>Individual IfcPlateType instances (types) may be created to further detail the characteristics of the physical elements in the building information model to fully support other uses of the IFC project data, such as quantity take-off,stock keeping and procurement of standardized elements.</description></item>
    /// </list>
    /// </remarks>
    ///
    /// <remarks>
    /// <para> IFC Documentation </para>
    /// <list type ="bullet">
    /// <item><description>Attribute definition</description></item>
    /// <item><description>PredefinedType: Identifies the predefined types of a plate type from which the type required may be set.</description></item>
    /// </list>
    /// </remarks>
    public sealed class IfcPlateType : IfcBuildingElementType
    {
        /// <summary>
        /// Optional enum attribute, the one attribute held as a value rather than a database
        /// reference, so the copy and spawn paths pass it through unchanged.
        /// </summary>
        public readonly Entry<IfcPlateTypeEnum> PredefinedType;

        public override IfcClassId ClassId() => IfcClassId.IfcPlateType;

        #region Constructors
        /// <summary>
        /// Computes the content hash from the eight content attributes, leaving out GlobalId and
        /// OwnerHistory, and then registers the new object in database.
        /// </summary>
        public IfcPlateType(IfcDatabase database, IfcId id,
           Obtevia.QGuid globalId_1,
           Entry<IfcId> ownerHistory_2,
           Entry<IfcId> name_3,
           Entry<IfcId> description_4,
           Entry<IfcId> applicableOccurrence_5,
           Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,
           Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,
           Entry<IfcId> tag_8,
           Entry<IfcId> elementType_9,
           Entry<IfcPlateTypeEnum> predefinedType_10) 
           : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // Registration runs only after the private constructor has set every field, so the
            // database receives a fully built object.
            AddToDatabase();
        }

        /// <summary>
        /// Sets fields without registering. It serves lookup probes built with a null database and
        /// spawned copies that register explicitly afterwards, and it takes the hash as an argument
        /// so callers that already computed it do not compute it twice.
        /// </summary>
        IfcPlateType(IfcDatabase database, IfcId id,
           Obtevia.QGuid globalId_1,
           Entry<IfcId> ownerHistory_2,
           Entry<IfcId> name_3,
           Entry<IfcId> description_4,
           Entry<IfcId> applicableOccurrence_5,
           Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,
           Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,
           Entry<IfcId> tag_8,
           Entry<IfcId> elementType_9,
           Entry<IfcPlateTypeEnum> predefinedType_10,
           uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }


        ///<summary> For spawning IfcPlateType instances<summary>
        public static IfcPlateType Spawn(IfcDatabase db,
           Obtevia.QGuid globalId_1,
           Entry<IfcId> ownerHistory_2,
           Entry<IfcId> name_3,
           Entry<IfcId> description_4,
           Entry<IfcId> applicableOccurrence_5,
           Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,
           Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,
           Entry<IfcId> tag_8,
           Entry<IfcId> elementType_9,
           Entry<IfcPlateTypeEnum> predefinedType_10)
        {
            // The GUID must be new to db, otherwise an exception is thrown before anything is
            // built; the record then takes the next id, so with MaxIfcId() at 41 it gets id 42 and
            // is registered through the public constructor.
            if(db.GetIfcIdForGuid(globalId_1) != null) throw new System.Exception("IfcPlateType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcPlateType(db,
                 new IfcId(db.MaxIfcId() + 1),
                 globalId_1,
                 ownerHistory_2,
                 name_3,
                 description_4,
                 applicableOccurrence_5,
                 hasPropertySets_6,
                 representationMaps_7,
                 tag_8,
                 elementType_9,
                 predefinedType_10);
        }

        ///<summary> For instantiation from IFC file syntax<summary>
        static public (bool, IfcBase) TryPlateTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            // Builds a record from the argument strings of one file line; data[0] is not read
            // because the GUID arrives already parsed as globalId_1. A missing trailing argument
            // reads as "$", and a parse failure logs a warning, clears ok and stores a Null entry,
            // so parsing goes on.
            var ok = true;

       // Positions are shifted by one: data[1] holds OwnerHistory and data[9] holds
       // PredefinedType, so with data.Count of 5 the arguments data[5] through data[9] all fall
       // back to "$".
       string arg_3 = 1 < data.Count ? data[1] : "$";
       Entry<IfcId> OwnerHistory;
       if(!ImportIO.TryFromIfcString(arg_3, out OwnerHistory)) 
       {
       ok = false;
       Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,"IfcPlateType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+arg_3);
       // The fallback marks the entry Null and gives it a null id, so it can be told apart from a
       // set value.
       OwnerHistory = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
       }

       string arg_4 = 2 < data.Count ? data[2] : "$";
       Entry<IfcId> Name;
       if(!ImportIO.TryFromIfcString(arg_4, out Name)) 
       {
       ok = false;
       Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,"IfcPlateType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+arg_4);
       Name = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
       }

       string arg_5 = 3 < data.Count ? data[3] : "$";
       Entry<IfcId> Description;
       if(!ImportIO.TryFromIfcString(arg_5, out Description)) 
       {
       ok = false;
       Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,"IfcPlateType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+arg_5);
       Description = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
       }

       string arg_6 = 4 < data.Count ? data[4] : "$";
       Entry<IfcId> ApplicableOccurrence;
       if(!ImportIO.TryFromIfcString(arg_6, out ApplicableOccurrence)) 
       {
       ok = false;
       Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,"IfcPlateType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+arg_6);
       ApplicableOccurrence = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
       }

       string arg_7 = 5 < data.Count ? data[5] : "$";
       Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> HasPropertySets;
       if(!ImportIO.TryFromIfcString(arg_7, out HasPropertySets)) 
       {
       ok = false;
       Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,"IfcPlateType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+arg_7);
       // List attributes fall back to a Null entry holding an empty collection rather than a null
       // reference.
       HasPropertySets = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
       }

       string arg_8 = 6 < data.Count ? data[6] : "$";
       Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> RepresentationMaps;
       if(!ImportIO.TryFromIfcString(arg_8, out RepresentationMaps)) 
       {
       ok = false;
       Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,"IfcPlateType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+arg_8);
       RepresentationMaps = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
       }

       string arg_9 = 7 < data.Count ? data[7] : "$";
       Entry<IfcId> Tag;
       if(!ImportIO.TryFromIfcString(arg_9, out Tag)) 
       {
       ok = false;
       Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,"IfcPlateType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+arg_9);
       Tag = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
       }

       string arg_10 = 8 < data.Count ? data[8] : "$";
       Entry<IfcId> ElementType;
       if(!ImportIO.TryFromIfcString(arg_10, out ElementType)) 
       {
       ok = false;
       Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,"IfcPlateType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+arg_10);
       ElementType = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
       }


       string arg_11 = 9 < data.Count ? data[9] : "$";
       Entry<IfcPlateTypeEnum> PredefinedType;
       if(!ImportIO.TryFromIfcString(arg_11, out PredefinedType)) 
       {
       ok = false;
       Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,"IfcPlateType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcPlateTypeEnum> from "+arg_11);
       PredefinedType = new Entry<IfcPlateTypeEnum>(DataEntry.Null, IfcPlateTypeEnum.NULL);
       }
            // Uses the public constructor, so the record is added to database whatever ok holds;
            // the caller gets ok to decide how to treat the warnings.
            return (ok, new IfcPlateType(database, id,      globalId_1, OwnerHistory, Name, Description, ApplicableOccurrence, HasPropertySets, RepresentationMaps, Tag, ElementType, PredefinedType));
        }
       #endregion

        /// <summary>
        /// Writes the record as one file-syntax line, in the same argument order the parser reads.
        /// Name, Description, ApplicableOccurrence, Tag and ElementType go through
        /// SelectToIfcString with the owning Database, while the GUID, OwnerHistory, both lists and
        /// the enum are rendered from their values alone.
        /// </summary>
        public override string ToString() 
        { 
           return ImportIO.ToIfcString(IfcId) + "= IFCPLATETYPE(" 
                + global::ImportIO.ToIfcString(GlobalId) + ","
                + ImportIO.ToIfcString(OwnerHistory) + ","
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(Description, Database) + ","
                + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
                + ImportIO.ToIfcString(HasPropertySets) + ","
                + ImportIO.ToIfcString(RepresentationMaps) + ","
                + ImportIO.SelectToIfcString(Tag, Database) + ","
                + ImportIO.SelectToIfcString(ElementType, Database) + ","
                + ImportIO.ToIfcString(PredefinedType) + ");"
                ;
        }

        #region Database
        #region Graph

    /// Enumerates referenced ifc Id's with no duplicates

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() 
        { 
        // Adds no ids of its own, since PredefinedType is an enum; every referenced id comes from
        // base.ReferencedIfcIds.
        foreach (var item in base.ReferencedIfcIds())
        {
            yield return item;
        }
        }
        #endregion

        #region Import/Export

        /// <summary>
        /// Copies this record into other, using map to turn ids of this database into ids of other.
        /// The record's own id and every reference attribute are remapped, GlobalId and
        /// PredefinedType are carried over as they are, and the public constructor registers the
        /// copy without looking for an existing equal record.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory = OwnerHistory.IfcIdCopy(map);
            var name = Name.IfcIdCopy(map);
            var description = Description.IfcIdCopy(map);
            var applicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets = HasPropertySets.IfcIdCopy(map);
            var representationMaps = RepresentationMaps.IfcIdCopy(map);
            var tag = Tag.IfcIdCopy(map);
            var elementType = ElementType.IfcIdCopy(map);
            new IfcPlateType(other, id, GlobalId,
            ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, PredefinedType);
        }

                /// <summary>
                /// Copies this record and everything it references into target, or reuses an equal
                /// record already there. The map check keeps a source object from being copied
                /// twice.
                /// </summary>
                public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
            // References are spawned first so the copy can point at target ids; map is passed
            // along so these nested copies share one source-to-target table.
            var ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var applicableOccurrence = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var hasPropertySets = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var representationMaps = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var tag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var elementType = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // Keeps the source GUID unless target already uses it, in which case target supplies a
            // fresh one, so the copy does not reuse a GUID already present in target.
            Obtevia.QGuid copyasnew = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
            // The hash is built from the remapped references, which makes it comparable with
            // hashes of records already in target.
            var contentHash = ComputeContentHash(name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, PredefinedType);
            // The probe uses the private constructor with a null database and IfcId.Null, so it is
            // not registered and serves only as the lookup key.
            var existing = target.ExistingIfcId(new IfcPlateType(null, IfcId.Null, copyasnew, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, PredefinedType, contentHash));
            if (existing != null)
            {
                // there might exist multiple elements, but we take the one with the lowest Id for deterministic behaviour
                foreach (var candidate in existing.OrderBy(x => x.Id))
                {
                // A hash match is only a candidate. DeepEquals confirms it by comparing referenced
                // content and add-ons, and the first confirmed candidate in ascending Id order is
                // reused.
                var c = (IfcPlateType)target.GetObject(candidate);
                if (DeepEquals(thisAddOns, c, targetAddOns, false))
                {
                    // On reuse no copy is made and no add-ons are copied; only the mapping is
                    // recorded.
                    map.Add(this.IfcId, candidate);
                    return;
                }
                }
            }
            var spawned = new IfcPlateType(target,
                 new IfcId(target.MaxIfcId() + 1),
                  copyasnew, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, PredefinedType, contentHash);
            // Needed because the private constructor does not register the object.
            spawned.AddToDatabase();
            map.Add(this.IfcId, spawned.IfcId);
            // Add-ons listed for this id are copied after the record is mapped, each hooked to
            // spawned.IfcId; ids the source database cannot resolve are skipped.
            if (thisAddOns.TryGetValue(this.IfcId, out var addOns))
            {
                if (addOns != null)
                    foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawned.IfcId);
            }
            }
        }

        /// <summary>
        /// Does nothing for this type, and AddOnTo below likewise yields no ids.
        /// </summary>
        public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// GlobalId and OwnerHistory must match, then SameContent compares the rest. References are
        /// compared as ids and are not followed.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            var data = item as IfcPlateType;
            if (data == null) return false;
            if (GlobalId != data.GlobalId) return false;
            if (OwnerHistory != data.OwnerHistory) return false;
            return SameContent(data);
        }

        /// <summary>
        /// Compares the content attributes by id or value without visiting referenced records, so
        /// records with different GUIDs can still match.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            var data = item as IfcPlateType;
            if (data == null) return false;
            if (Name != data.Name) return false;
            if (Description != data.Description) return false;
            if (ApplicableOccurrence != data.ApplicableOccurrence) return false;
            // HasPropertySets uses the set helper and RepresentationMaps the plain one; the hash
            // and deep methods use the same split, which keeps them in line with this comparison.
            if (!HasPropertySets.ContentEqualsExpressSet(data.HasPropertySets)) return false;
            if (!RepresentationMaps.ContentEquals(data.RepresentationMaps)) return false;
            if (Tag != data.Tag) return false;
            if (ElementType != data.ElementType) return false;
            if(PredefinedType != data.PredefinedType) return false;
            return true;
        }
        #endregion

        #region hashing

        /// <summary>
        /// Hashes the same eight attributes that SameContent compares, so records that differ only
        /// in GlobalId or OwnerHistory get the same hash and are found as content matches.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3,
           Entry<IfcId> description_4,
           Entry<IfcId> applicableOccurrence_5,
           Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,
           Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,
           Entry<IfcId> tag_8,
           Entry<IfcId> elementType_9,
           Entry<IfcPlateTypeEnum> predefinedType_10) 
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            ImportIO.Add(crc, tag_8);
            ImportIO.Add(crc, elementType_9);
        // Adds the Data marker byte and, only when a value is present, the value byte: an unset
        // entry adds one byte and a set one two, so an unset entry's placeholder never affects the
        // hash.
        crc.Add((byte)predefinedType_10.Data);
        if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }


        #endregion

        #region DeepComparison

        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

        /// <summary>
        /// Follows references through Database instead of hashing raw ids, so equal structures
        /// numbered differently in two databases can hash alike; GlobalId and OwnerHistory are left
        /// out. The last step folds in a hash of the add-ons listed for this IfcId, and null is
        /// passed when addOns is null or has no entry.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc.AddDeepHash(Database, RepresentationMaps, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.AddDeepHash(Database, ElementType, addOns);
        crc.Add((byte)PredefinedType.Data);
        if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            System.Collections.Generic.List<NotIfc.IfcId> addons = null;
            if (addOns != null && addOns.TryGetValue(this.IfcId, out var entries))
                addons = entries;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addons, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Compares each reference pair through Database.DeepEquals with both add-on tables,
        /// PredefinedType by value, and finally the add-on sets of the two records, each looked up
        /// by its own IfcId; the first mismatch returns false.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var compare = item as IfcPlateType;
            if (compare == null) return false;
            if (!Database.DeepEquals(Name, thisAddOns, compare.Database, compare.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, compare.Database, compare.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, compare.Database, compare.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, compare.Database, compare.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, compare.Database, compare.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, compare.Database, compare.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, compare.Database, compare.ElementType, itemAddOns)) return false;
            if (PredefinedType != compare.PredefinedType) return false;
            System.Collections.Generic.List<NotIfc.IfcId> addons = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var entries))
                addons = entries;
            System.Collections.Generic.List<NotIfc.IfcId> itemaddons = null;
            if (itemAddOns != null && itemAddOns.TryGetValue(compare.IfcId, out var itementries))
                itemaddons = itementries;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addons, thisAddOns, compare.Database, itemaddons, itemAddOns, true);
        }
        #endregion
        #endregion

    }
}
