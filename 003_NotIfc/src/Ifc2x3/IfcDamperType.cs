/*
 * Represents a damper type entity: the shared type attributes passed to the IfcFlowControllerType
 * base, plus a predefined-type enumeration. Objects come from Spawn, which refuses a global id
 * already in the database, from the public constructor, or from TryDamperTypeFromIfcString, which
 * parses attribute strings and falls back to Null entries on failure. The content hash covers
 * every attribute except GlobalId and OwnerHistory, matching SameContent, while SameData also
 * requires those two to match. ToString writes the attributes back in declared order, and
 * AddCopyTo remaps every id reference into another database. DeepHash and DeepEquals follow
 * references through the database together with per-object add-on lists.
 */
namespace NotIfc.Ifc2x3
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System;
    using System.Linq;
    using Obtevia;

    public sealed class IfcDamperType: IfcFlowControllerType
    {
        // IFCDAMPERTYPE 
        // ArgumentCount: 10
        // ArgumentNames: ( GlobalId : IfcGloballyUniqueId , OwnerHistory : IfcOwnerHistory , Name : IfcLabel , Description : IfcText , ApplicableOccurrence : IfcLabel , HasPropertySets : LIST [1:?] OF UNIQUE IfcPropertySetDefinition , RepresentationMaps : LIST [1:?] OF UNIQUE IfcRepresentationMap , Tag : IfcLabel , ElementType : IfcLabel , PredefinedType : IfcDamperTypeEnum )
        // AttributeNames: GlobalId , OwnerHistory , Name , Description , ApplicableOccurrence , HasPropertySets , RepresentationMaps , Tag , ElementType , PredefinedType 
        public readonly Entry<IfcDamperTypeEnum> PredefinedType;//IfcDamperTypeEnum~ENUMERATION

        public override IfcClassId ClassId() => IfcClassId.IfcDamperType;
        
        /// <summary>
        /// Hashes the content attributes, leaving out the global id and the owner history, chains
        /// to the private constructor and then registers the object.
        /// </summary>
        public IfcDamperType(IfcDatabase database, IfcId id, 
            QGuid globalId_1, 
            Entry<IfcId> ownerHistory_2, 
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> applicableOccurrence_5, 
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
            Entry<IfcId> tag_8, 
            Entry<IfcId> elementType_9, 
            Entry<IfcDamperTypeEnum> predefinedType_10)
            : this(database, id, 
                globalId_1, 
                ownerHistory_2, 
                name_3, 
                description_4, 
                applicableOccurrence_5, 
                hasPropertySets_6, 
                representationMaps_7, 
                tag_8, 
                elementType_9, 
                predefinedType_10, 
                ComputeContentHash(name_3,
                    description_4,
                    applicableOccurrence_5,
                    hasPropertySets_6,
                    representationMaps_7,
                    tag_8,
                    elementType_9,
                    predefinedType_10))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Passes the shared type attributes and the hash to the base and keeps only PredefinedType
        /// here; registration is left to the calling constructor.
        /// </summary>
        IfcDamperType(IfcDatabase database, IfcId id, 
            QGuid globalId_1, 
            Entry<IfcId> ownerHistory_2, 
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> applicableOccurrence_5, 
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
            Entry<IfcId> tag_8, 
            Entry<IfcId> elementType_9, 
            Entry<IfcDamperTypeEnum> predefinedType_10, 
            uint contentHash): base(database, id, 
            globalId_1, 
            ownerHistory_2, 
            name_3, 
            description_4, 
            applicableOccurrence_5, 
            hasPropertySets_6, 
            representationMaps_7, 
            tag_8, 
            elementType_9, 
            contentHash)
        {
            // PredefinedType is the only field this class adds, so every per-attribute method
            // below handles it after the inherited attributes.
            PredefinedType = predefinedType_10;
        }

        public static IfcDamperType Spawn(
            IfcDatabase db, 
            QGuid globalId_1, 
            Entry<IfcId> ownerHistory_2, 
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> applicableOccurrence_5, 
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
            Entry<IfcId> tag_8, 
            Entry<IfcId> elementType_9, 
            Entry<IfcDamperTypeEnum> predefinedType_10)
        {
            // A damper type is keyed by its global id rather than by content: if any object
            // already owns the guid, an exception is raised instead of that object being reused.
            var existing = db.GetIfcIdForGuid(globalId_1);
            if (existing != null)
                throw new Exception("IfcDamperType.Spawn : database already contains guid "+ globalId_1.IfcGuid);
            // The public constructor registers the object, so no explicit add follows; the new id
            // is one above the current maximum, e.g. 101 when the largest is 100.
            return new IfcDamperType(
                database: db, id: new IfcId(db.MaxIfcId() + 1),
                globalId_1: globalId_1, 
                ownerHistory_2: ownerHistory_2, 
                name_3: name_3, 
                description_4: description_4, 
                applicableOccurrence_5: applicableOccurrence_5,
                hasPropertySets_6: hasPropertySets_6, 
                representationMaps_7: representationMaps_7, 
                tag_8: tag_8, 
                elementType_9: elementType_9, 
                predefinedType_10: predefinedType_10);
        }

        public static (bool, IfcBase) TryDamperTypeFromIfcString(
            IfcDatabase database, IfcId id, 
            Obtevia.QGuid globalId_1,
            List<string> data)
        {
            bool noError = true;
            string input;
            // Index 0 of data is not read here because the global id arrives already parsed as
            // globalId_1. Each later position maps to one attribute in declared order, and a
            // missing position is parsed as "$".
            input = data.Count > 1 ? data[1] : "$" ;
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> ownerHistory_2))
            {
                noError = false;
                Obtevia.Messages.Handle(Messages.Type.Warning, "IfcDamperType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + input);
                // On failure each reference falls back to a Null entry holding IfcId.Null, noError
                // is cleared, the warning names this object's id and the raw input, and parsing
                // goes on with the next attribute.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = data.Count > 2 ? data[2] : "$" ;
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> name_3))
            {
                noError = false;
                Obtevia.Messages.Handle(Messages.Type.Warning, "IfcDamperType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + input);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = data.Count > 3 ? data[3] : "$" ;
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> description_4))
            {
                noError = false;
                Obtevia.Messages.Handle(Messages.Type.Warning, "IfcDamperType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + input);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = data.Count > 4 ? data[4] : "$" ;
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> applicableOccurrence_5))
            {
                noError = false;
                Obtevia.Messages.Handle(Messages.Type.Warning, "IfcDamperType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + input);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = data.Count > 5 ? data[5] : "$" ;
            if (!ImportIO.TryFromIfcString(input, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                noError = false;
                Obtevia.Messages.Handle(Messages.Type.Warning, "IfcDamperType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + input);
                // List attributes fall back to a Null entry wrapping ImportIO.EmptyIfcIdCollection
                // rather than a null collection, so later code reading the value gets a
                // collection.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            input = data.Count > 6 ? data[6] : "$" ;
            if (!ImportIO.TryFromIfcString(input, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                noError = false;
                Obtevia.Messages.Handle(Messages.Type.Warning, "IfcDamperType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + input);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            input = data.Count > 7 ? data[7] : "$" ;
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> tag_8))
            {
                noError = false;
                Obtevia.Messages.Handle(Messages.Type.Warning, "IfcDamperType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + input);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = data.Count > 8 ? data[8] : "$" ;
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> elementType_9))
            {
                noError = false;
                Obtevia.Messages.Handle(Messages.Type.Warning, "IfcDamperType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + input);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = data.Count > 9 ? data[9] : "$" ;
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcDamperTypeEnum> predefinedType_10))
            {
                noError = false;
                Obtevia.Messages.Handle(Messages.Type.Warning, "IfcDamperType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcDamperTypeEnum> from " + input);
                // The enumeration falls back to a Null entry holding its NULL member.
                predefinedType_10 = new Entry<IfcDamperTypeEnum>(DataEntry.Null, IfcDamperTypeEnum.NULL);
            }
            // Returns the object even when noError is false; the public constructor has registered
            // it either way.
            return (noError, new IfcDamperType(database, id, 
                globalId_1, 
                ownerHistory_2, 
                name_3, 
                description_4, 
                applicableOccurrence_5, 
                hasPropertySets_6, 
                representationMaps_7, 
                tag_8, 
                elementType_9, 
                predefinedType_10));
        }

        public override string ToString()
        {
            // Writes the same ten positions the parser uses, with GlobalId first at position 0 and
            // PredefinedType last at 9. Label and text attributes go through SelectToIfcString
            // with the database, while the owner history, the lists and the enum use ToIfcString.
            string result = ImportIO.ToIfcString(IfcId) + "= " + "IFCDAMPERTYPE" + "(";
            result += global::ImportIO.ToIfcString(GlobalId) + ",";
            result += ImportIO.ToIfcString(OwnerHistory) + ",";
            result += ImportIO.SelectToIfcString(Name, Database) + ",";
            result += ImportIO.SelectToIfcString(Description, Database) + ",";
            result += ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ",";
            result += ImportIO.ToIfcString(HasPropertySets) + ",";
            result += ImportIO.ToIfcString(RepresentationMaps) + ",";
            result += ImportIO.SelectToIfcString(Tag, Database) + ",";
            result += ImportIO.SelectToIfcString(ElementType, Database) + ",";
            result += ImportIO.ToIfcString(PredefinedType);
            result += ");";
            return result;
        }

        /// <summary>
        /// PredefinedType holds no id, so the referenced ids are just those the base type reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each id-bearing attribute is remapped through map, including the object's own id;
            // GlobalId and PredefinedType hold no ids and are copied unchanged, and the public
            // constructor registers the copy in other.
            var ifcId = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
            var name_3 = this.Name.IfcIdCopy(map);
            var description_4 = this.Description.IfcIdCopy(map);
            var applicableOccurrence_5 = this.ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets_6 = this.HasPropertySets.IfcIdCopy(map);
            var representationMaps_7 = this.RepresentationMaps.IfcIdCopy(map);
            var tag_8 = this.Tag.IfcIdCopy(map);
            var elementType_9 = this.ElementType.IfcIdCopy(map);
            new IfcDamperType(other, ifcId, 
                this.GlobalId, 
                ownerHistory_2, 
                name_3, 
                description_4, 
                applicableOccurrence_5, 
                hasPropertySets_6, 
                representationMaps_7, 
                tag_8, 
                elementType_9, 
                this.PredefinedType);
        }

        public override bool SameData(IIfcBase item)
        {
            // Same data requires equal GlobalId and OwnerHistory on top of equal content; these
            // are the two attributes the content hash leaves out.
            if (item != null && item is IfcDamperType other 
                && this.GlobalId == other.GlobalId 
                && this.OwnerHistory == other.OwnerHistory)
            {
                return this.SameContent(other);
            }
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            // HasPropertySets is compared with the ExpressSet helper and RepresentationMaps with
            // the plain one. ComputeContentHash, DeepHash and DeepEquals use the matching helper
            // for each list, so keep all four in step when editing.
            if (item != null && item is IfcDamperType other 
                && this.Name == other.Name 
                && this.Description == other.Description 
                && this.ApplicableOccurrence == other.ApplicableOccurrence 
                && ImportExtensions.ContentEqualsExpressSet(this.HasPropertySets, other.HasPropertySets) 
                && ImportExtensions.ContentEquals(this.RepresentationMaps, other.RepresentationMaps) 
                && this.Tag == other.Tag 
                && this.ElementType == other.ElementType 
                && this.PredefinedType == other.PredefinedType)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Must cover the same attributes as SameContent, in a fixed order, so that objects with
        /// equal content produce equal hashes.
        /// </summary>
        static uint ComputeContentHash(
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> applicableOccurrence_5, 
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
            Entry<IfcId> tag_8, 
            Entry<IfcId> elementType_9, 
            Entry<IfcDamperTypeEnum> predefinedType_10)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
            ImportExtensions.Add(crc, representationMaps_7);
            ImportIO.Add(crc, tag_8);
            ImportIO.Add(crc, elementType_9);
            // The enum adds its entry state first and its value byte only when a value is present.
            // E.g. a Null entry adds one byte and a set value adds two, so a value stored behind a
            // Null state does not change the hash.
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        public override uint DeepHash(
            Dictionary<IfcId, List<IfcId>> addOns, 
            bool callAsAddOn)
        {
            var crc = new Crc32();
            // Each reference is hashed through AddDeepHash against this database and addOns, in
            // the same attribute order as the content hash; the enum is then added in the same
            // two-step way.
            crc.AddDeepHash(this.Database, this.Name, addOns);
            crc.AddDeepHash(this.Database, this.Description, addOns);
            crc.AddDeepHash(this.Database, this.ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(this.Database, this.HasPropertySets, addOns);
            crc.AddDeepHash(this.Database, this.RepresentationMaps, addOns);
            crc.AddDeepHash(this.Database, this.Tag, addOns);
            crc.AddDeepHash(this.Database, this.ElementType, addOns);
            crc.Add((byte)this.PredefinedType.Data);
            if (this.PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)this.PredefinedType.Value);
            // Finally folds in the deep hash of the add-on ids recorded for this object, passing a
            // null list when addOns is null or has no entry for this id.
            List<IfcId> addOnsForThis = null;
            if (addOns != null && addOns.TryGetValue(this.IfcId, out var tmp16)) addOnsForThis = tmp16;
            crc.Add(this.Database.DeepHashExpressSet(
                addOnsForThis, 
                addOns, 
                true));
            return crc.Inverse;
        }

        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns, 
            IIfcBase item, 
            Dictionary<IfcId, List<IfcId>> itemAddOns, 
            bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcDamperType other)) return false;
            // Checks run in attribute order and stop at the first difference. Each reference is
            // compared by following it in its own database: this one in this.Database and the
            // other in other.Database.
            if (!this.Database.DeepEquals(this.Name, thisAddOns, other.Database, 
                other.Name, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.Description, thisAddOns, other.Database, 
                other.Description, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.ApplicableOccurrence, thisAddOns, other.Database, 
                other.ApplicableOccurrence, itemAddOns)) return false;
            if (!this.Database.DeepEqualsExpressSet(this.HasPropertySets, thisAddOns, other.Database, 
                other.HasPropertySets, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.RepresentationMaps, thisAddOns, other.Database, 
                other.RepresentationMaps, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.Tag, thisAddOns, other.Database, 
                other.Tag, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.ElementType, thisAddOns, other.Database, 
                other.ElementType, itemAddOns)) return false;
            // The enum holds no reference, so a direct comparison suffices.
            if (this.PredefinedType != other.PredefinedType) return false;
            List<IfcId> thisDependents = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId,
                out var tmp17)) thisDependents = tmp17;
            List<IfcId> itemDependents = null;
            if (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId,
                out var tmp18)) itemDependents = tmp18;
            // Only after all attributes match are the add-on lists of the two objects compared,
            // each looked up in its own map.
            if (!this.Database.DeepEqualsExpressSet(
                thisDependents, 
                thisAddOns, 
                other.Database, 
                itemDependents, 
                itemAddOns, 
                true)) return false;
            return true;
        }
    }
}
