/*
 * Holds one cable-fitting type definition of an IfcDatabase and converts it between STEP text, the
 * database and other databases. The public constructor hashes every attribute except GlobalId and
 * OwnerHistory, hands the hash to the base through the private constructor, and then calls
 * AddToDatabase. Spawn picks the next free id, and TryCableFittingTypeFromIfcString parses a
 * ten-slot argument list and substitutes Null for any bad slot. HasPropertySets is handled with
 * the ExpressSet variants in hashing and comparison, while RepresentationMaps uses the plain
 * variants. AddCopyTo, SameData, SameContent, DeepHash and DeepEquals copy and compare instances,
 * either by id or by following references.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// entity IfcCableFittingType
    /// see http://www.buildingsmart-tech.org/ifc/IFC4x3/add2/html/schema/ifcproductresource/lexical/ifccablefittingtype.htm
    /// </summary>
    public sealed class IfcCableFittingType : IfcFlowFittingType
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcCableFittingType; }
        /// <summary>
        /// State plus enum value; the value affects hashes only when the state is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcCableFittingTypeEnum> PredefinedType;
        /// <summary>
        /// The content hash is computed from name_3 through predefinedType_10 before any base
        /// construction, so entities that differ only in GlobalId or OwnerHistory share a hash.
        /// AddToDatabase runs last, after PredefinedType is set.
        /// </summary>
        public IfcCableFittingType(
            IfcDatabase database,
            IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcCableFittingTypeEnum> predefinedType_10
        ) : this(
            database,
            id,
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
            ComputeContentHash(
                name_3,
                description_4,
                applicableOccurrence_5,
                hasPropertySets_6,
                representationMaps_7,
                tag_8,
                elementType_9,
                predefinedType_10
            )
        )
        { AddToDatabase(); }
        /// <summary>
        /// Receives the ready hash and does not register the entity itself; registration happens
        /// only through the public constructor.
        /// </summary>
        private IfcCableFittingType(
            IfcDatabase database,
            IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcCableFittingTypeEnum> predefinedType_10,
            uint contentHash
        ) : base(
            database,
            id,
            globalId_1,
            ownerHistory_2,
            name_3,
            description_4,
            applicableOccurrence_5,
            hasPropertySets_6,
            representationMaps_7,
            tag_8,
            elementType_9,
            contentHash
        )
        {
            // Assigned after the base constructor has stored the inherited attributes.
            PredefinedType = predefinedType_10;
        }
        #region Create

        /// <summary>
        /// Builds and registers a new type object under a fresh id, rejecting a GlobalId the
        /// database already maps to an id.
        /// </summary>
        public static IfcCableFittingType Spawn(
            IfcDatabase db,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcCableFittingTypeEnum> predefinedType_10
        )
        {
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                // Throws instead of reusing the existing entity with that guid.
                throw new Exception("IfcCableFittingType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The new id is MaxIfcId() + 1, so with a current maximum of 100 the type gets 101.
            return new IfcCableFittingType(
                db,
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
                predefinedType_10
            );
        }
        /// <summary>
        /// Reads data[1] as OwnerHistory through data[9] as PredefinedType. data[0] is not read
        /// because the GlobalId comes in separately as globalId_1.
        /// </summary>
        public static (bool success, IfcBase value) TryCableFittingTypeFromIfcString(
            IfcDatabase database,
            IfcId id,
            Obtevia.QGuid globalId_1,
            List<string> data
        )
        {
            // Stays true only if all nine slots parse; otherwise the entity is still created, and
            // the caller sees false.
            var success = true;
            string s;

            // Slots past the end of data are read as the STEP unset marker "$", so a list with 4
            // items leaves slots 4 through 9 as "$".
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableFittingType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // A failed list parse falls back to a Null entry holding
                // ImportIO.EmptyIfcIdCollection, so the attribute still holds a collection object
                // rather than a null reference.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableFittingType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // The same empty-collection fallback applies to RepresentationMaps.
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcCableFittingTypeEnum> predefinedType_10))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableFittingType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcCableFittingTypeEnum> from " + s);
                // The enum fallback is a Null entry holding IfcCableFittingTypeEnum.NULL.
                predefinedType_10 = new Entry<IfcCableFittingTypeEnum>(DataEntry.Null, IfcCableFittingTypeEnum.NULL);
            }

            // Building through the public constructor registers the entity in database even when
            // some slots failed.
            return
            (
                success,
                new IfcCableFittingType(
                    database,
                    id,
                    globalId_1,
                    ownerHistory_2,
                    name_3,
                    description_4,
                    applicableOccurrence_5,
                    hasPropertySets_6,
                    representationMaps_7,
                    tag_8,
                    elementType_9,
                    predefinedType_10
                )
            );
        }
        #endregion
        #region ExpressSedName

        /// <summary>
        /// Writes the ten attributes in the order the parser reads them. Name, Description,
        /// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the
        /// Database, while OwnerHistory and both id lists use ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return
                IfcId.ToIfcString() +
                "= IFCCABLEFITTINGTYPE(" +
                global::ImportIO.ToIfcString(GlobalId) + "," +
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
        #region CrossReference

        /// <summary>
        /// Adds nothing to the base list because PredefinedType holds no reference.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
        #endregion
        #region Copy

        /// <summary>
        /// Remaps the id, the single references and both id lists through map, and keeps GlobalId
        /// and PredefinedType as they are. The new object adds itself to other in its constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copyId = IfcId.IfcIdCopy(map);
            var copyOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var copyName_3 = Name.IfcIdCopy(map);
            var copyDescription_4 = Description.IfcIdCopy(map);
            var copyApplicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            var copyHasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            var copyRepresentationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            var copyTag_8 = Tag.IfcIdCopy(map);
            var copyElementType_9 = ElementType.IfcIdCopy(map);
            var copy = new IfcCableFittingType(
                other,
                copyId,
                GlobalId,
                copyOwnerHistory_2,
                copyName_3,
                copyDescription_4,
                copyApplicableOccurrence_5,
                copyHasPropertySets_6,
                copyRepresentationMaps_7,
                copyTag_8,
                copyElementType_9,
                PredefinedType
            );
        }
        #endregion
        #region SameData

        /// <summary>
        /// Requires matching GlobalId and OwnerHistory, then defers to SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            var t = item as IfcCableFittingType;
            if (t == null) return false;
            if (GlobalId != t.GlobalId) return false;
            if (OwnerHistory != t.OwnerHistory) return false;
            return SameContent(t);
        }
        /// <summary>
        /// HasPropertySets is compared with ContentEqualsExpressSet and RepresentationMaps with
        /// ContentEquals. ComputeContentHash, DeepHash and DeepEquals pair these two attributes
        /// with the same kind of routine, and changing one without the others can let equal items
        /// hash differently. Single references are compared as ids.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            var t = item as IfcCableFittingType;
            if (t == null) return false;
            if (Name != t.Name) return false;
            if (Description != t.Description) return false;
            if (ApplicableOccurrence != t.ApplicableOccurrence) return false;
            if (!HasPropertySets.ContentEqualsExpressSet(t.HasPropertySets)) return false;
            if (!RepresentationMaps.ContentEquals(t.RepresentationMaps)) return false;
            if (Tag != t.Tag) return false;
            if (ElementType != t.ElementType) return false;
            if (PredefinedType != t.PredefinedType) return false;
            return true;
        }
        #endregion
        #region EntryHash

        /// <summary>
        /// Builds a CRC32 over the attributes SameContent checks, in a fixed order, and returns its
        /// Inverse.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcCableFittingTypeEnum> predefinedType_10
        )
        {
            var hash = new Obtevia.Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(applicableOccurrence_5);
            // Uses the set routine for HasPropertySets, matching ContentEqualsExpressSet in
            // SameContent, while RepresentationMaps on the next line uses the plain Add.
            hash.AddExpressSet(hasPropertySets_6);
            hash.Add(representationMaps_7);
            hash.Add(tag_8);
            hash.Add(elementType_9);
            // The state byte always enters the hash, and the enum byte enters only when a value is
            // present, so a Null entry's stored enum never changes the result.
            hash.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) hash.Add((byte)predefinedType_10.Value);
            return hash.Inverse;
        }
        #endregion
        #region DeepHash

        /// <summary>
        /// An empty result means this type object is never an add-on of another entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// Combines the deep hashes of the referenced entities, not their ids, so equal structures
        /// in databases with different numbering hash alike. HasPropertySets is again hashed with
        /// the set variant, and the add-ons recorded for this id are folded in last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
            hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            hash.AddDeepHash(Database, RepresentationMaps, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            hash.AddDeepHash(Database, ElementType, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
            // Null when no map is given or no add-ons are listed for this id.
            var selfAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> a) ? a : null;
            hash.Add(Database.DeepHashExpressSet(selfAddOns, addOns, true));
            return hash.Inverse;
        }
        /// <summary>
        /// Follows the same attribute order as DeepHash and resolves each side in its own Database.
        /// It returns false at the first mismatch, and on success it compares the two entities'
        /// add-on lists.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn
        )
        {
            if (item == null) return false;
            var other = item as IfcCableFittingType;
            if (other == null) return false;
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
            // The set variant here matches AddDeepHashExpressSet in DeepHash for HasPropertySets.
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
            if (PredefinedType != other.PredefinedType) return false;
            var selfAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> a) ? a : null;
            // The other entity's add-ons are found under its own id, since ids are not shared
            // between the two databases.
            var itemAddOnsAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> b) ? b : null;
            return Database.DeepEqualsExpressSet(selfAddOns, thisAddOns, other.Database, itemAddOnsAddOns, itemAddOns, true);
        }
        #endregion
    }
}
