/*
 * Models an IFC 4x3 reinforcing mesh type record held in an IfcDatabase, and carries it through
 * parsing, writing, copying, hashing and comparison. A record enters through Spawn, through the
 * text importer TryReinforcingMeshTypeFromIfcString or through AddCopyTo. All three go through the
 * public constructor, which computes a content hash from every attribute except GlobalId and
 * OwnerHistory and then registers the record with AddToDatabase. ToString writes the attributes
 * back in the same positional order the importer reads them. The shallow checks SameContent and
 * ComputeContentHash compare referenced records by raw id, while DeepHash and DeepEquals have the
 * database follow those references and also fold in the add-ons recorded for this record.
 */
using Obtevia;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static ImportIO;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Adds the mesh-specific attributes after the nine inherited ones, GlobalId through
    /// ElementType, which the base class stores. Every field declared here is readonly, so changing
    /// one of these values means constructing a new record.
    /// </summary>
    public sealed class IfcReinforcingMeshType : IfcReinforcingElementType
    {
        /// <summary>
        /// Each Entry pairs a DataEntry state with a value. The value only carries meaning when
        /// Data is DataEntry.Value, which is why the hash and reference code test Data before
        /// reading Value.
        /// </summary>
        public readonly Entry<IfcReinforcingMeshTypeEnum> PredefinedType;
        /// <summary>
        /// The eight double attributes are compared through Entry equality in SameContent and
        /// DeepEquals, with no tolerance applied in this class, and are added to the CRC as entries
        /// in both hash methods.
        /// </summary>
        public readonly Entry<double> MeshLength;
        public readonly Entry<double> MeshWidth;
        public readonly Entry<double> LongitudinalBarNominalDiameter;
        public readonly Entry<double> TransverseBarNominalDiameter;
        public readonly Entry<double> LongitudinalBarCrossSectionArea;
        public readonly Entry<double> TransverseBarCrossSectionArea;
        public readonly Entry<double> LongitudinalBarSpacing;
        public readonly Entry<double> TransverseBarSpacing;
        /// <summary>
        /// Held as an id and written with SelectToIfcString, so it may refer to another record in
        /// the database. ReferencedIfcIds reports it only when it is set and not IfcId.Null.
        /// </summary>
        public readonly Entry<IfcId> BendingShapeCode;
        /// <summary>
        /// An ordered id list parsed with the select-aware TrySelectFromIfcString. It is compared
        /// with ContentEquals, not with the set comparison used for HasPropertySets.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> BendingParameters;

        /// <summary>
        /// Lets callers identify the concrete entity kind without a type test.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcReinforcingMeshType;

        // Constructor used in standard flow.
        public IfcReinforcingMeshType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcReinforcingMeshTypeEnum> predefinedType_10, Entry<double> meshLength_11, Entry<double> meshWidth_12, Entry<double> longitudinalBarNominalDiameter_13, Entry<double> transverseBarNominalDiameter_14, Entry<double> longitudinalBarCrossSectionArea_15, Entry<double> transverseBarCrossSectionArea_16, Entry<double> longitudinalBarSpacing_17, Entry<double> transverseBarSpacing_18, Entry<IfcId> bendingShapeCode_19, Entry<ReadOnlyCollection<IfcId>> bendingParameters_20) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, meshLength_11, meshWidth_12, longitudinalBarNominalDiameter_13, transverseBarNominalDiameter_14, longitudinalBarCrossSectionArea_15, transverseBarCrossSectionArea_16, longitudinalBarSpacing_17, transverseBarSpacing_18, bendingShapeCode_19, bendingParameters_20, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, meshLength_11, meshWidth_12, longitudinalBarNominalDiameter_13, transverseBarNominalDiameter_14, longitudinalBarCrossSectionArea_15, transverseBarCrossSectionArea_16, longitudinalBarSpacing_17, transverseBarSpacing_18, bendingShapeCode_19, bendingParameters_20))
        {
            // Registration happens here, after the private constructor has assigned every field,
            // so AddToDatabase runs on a fully populated record. The hash handed down was computed
            // without GlobalId and OwnerHistory, matching what SameContent compares.
            AddToDatabase();
        }

        // Private constructor with precalculated contentHash.
        private IfcReinforcingMeshType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcReinforcingMeshTypeEnum> predefinedType_10, Entry<double> meshLength_11, Entry<double> meshWidth_12, Entry<double> longitudinalBarNominalDiameter_13, Entry<double> transverseBarNominalDiameter_14, Entry<double> longitudinalBarCrossSectionArea_15, Entry<double> transverseBarCrossSectionArea_16, Entry<double> longitudinalBarSpacing_17, Entry<double> transverseBarSpacing_18, Entry<IfcId> bendingShapeCode_19, Entry<ReadOnlyCollection<IfcId>> bendingParameters_20, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            // Only the mesh-specific attributes are stored here. The inherited attributes and the
            // precomputed content hash went to the base constructor.
            PredefinedType = predefinedType_10;
            MeshLength = meshLength_11;
            MeshWidth = meshWidth_12;
            LongitudinalBarNominalDiameter = longitudinalBarNominalDiameter_13;
            TransverseBarNominalDiameter = transverseBarNominalDiameter_14;
            LongitudinalBarCrossSectionArea = longitudinalBarCrossSectionArea_15;
            TransverseBarCrossSectionArea = transverseBarCrossSectionArea_16;
            LongitudinalBarSpacing = longitudinalBarSpacing_17;
            TransverseBarSpacing = transverseBarSpacing_18;
            BendingShapeCode = bendingShapeCode_19;
            BendingParameters = bendingParameters_20;
        }

        /// <summary>
        /// Creates a brand-new record under the next id after the current maximum: MaxIfcId() + 1,
        /// so a database whose highest id is 41 gives the new record 42. The GlobalId must not
        /// already be present; a duplicate throws instead of replacing the existing record.
        /// </summary>
        public static IfcReinforcingMeshType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcReinforcingMeshTypeEnum> predefinedType_10, Entry<double> meshLength_11, Entry<double> meshWidth_12, Entry<double> longitudinalBarNominalDiameter_13, Entry<double> transverseBarNominalDiameter_14, Entry<double> longitudinalBarCrossSectionArea_15, Entry<double> transverseBarCrossSectionArea_16, Entry<double> longitudinalBarSpacing_17, Entry<double> transverseBarSpacing_18, Entry<IfcId> bendingShapeCode_19, Entry<ReadOnlyCollection<IfcId>> bendingParameters_20)
        {
            // A value from GetIfcIdForGuid means some record in this database already carries the
            // GlobalId.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new System.Exception("IfcReinforcingMeshType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            else
            {
                // The public constructor registers the new record, so the caller does not need to
                // add it to db separately.
                return new IfcReinforcingMeshType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, meshLength_11, meshWidth_12, longitudinalBarNominalDiameter_13, transverseBarNominalDiameter_14, longitudinalBarCrossSectionArea_15, transverseBarCrossSectionArea_16, longitudinalBarSpacing_17, transverseBarSpacing_18, bendingShapeCode_19, bendingParameters_20);
            }
        }

        /// <summary>
        /// Rebuilds a record from the split attribute strings of one IFC text line. data[0] is not
        /// read, because the GlobalId arrives already parsed as globalId_1; positions 1 to 19 map
        /// to attributes 2 to 20. A failed attribute logs a warning, clears success and gets a null
        /// entry, but the record is still built and registered, so callers must check the returned
        /// bool to know whether it is complete.
        /// </summary>
        public static (bool, IfcBase) TryReinforcingMeshTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Starts true and is only ever cleared. One bad attribute marks the whole parse as
            // failed, while the later attributes are still parsed and reported.
            bool success = true;
            string value;
            // Missing trailing positions fall back to "$", the IFC text marker for an omitted
            // attribute, so a short line does not index past the end of data. For example, a list
            // of 12 strings leaves attributes 13 to 20 to be parsed from "$".
            value = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(value, out ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.WARNING, "IfcReinforcingMeshType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
                // The fallback keeps the constructor callable: the entry is DataEntry.Null, with
                // IfcId.Null as a placeholder value.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(value, out name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.WARNING, "IfcReinforcingMeshType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(value, out description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.WARNING, "IfcReinforcingMeshType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> applicableOccurrence_5;
            if (!ImportIO.TryFromIfcString(value, out applicableOccurrence_5))
            {
                success = false;
                Messages.Handle(Messages.Type.WARNING, "IfcReinforcingMeshType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 5 < data.Count ? data[5] : "$";
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
            if (!ImportIO.TryFromIfcString(value, out hasPropertySets_6))
            {
                success = false;
                Messages.Handle(Messages.Type.WARNING, "IfcReinforcingMeshType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + value);
                // Collection attributes fall back to the shared EmptyIfcIdCollection instead of a
                // null reference.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            value = 6 < data.Count ? data[6] : "$";
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
            if (!ImportIO.TryFromIfcString(value, out representationMaps_7))
            {
                success = false;
                Messages.Handle(Messages.Type.WARNING, "IfcReinforcingMeshType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + value);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            value = 7 < data.Count ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(value, out tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.WARNING, "IfcReinforcingMeshType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 8 < data.Count ? data[8] : "$";
            Entry<IfcId> elementType_9;
            if (!ImportIO.TryFromIfcString(value, out elementType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.WARNING, "IfcReinforcingMeshType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 9 < data.Count ? data[9] : "$";
            Entry<IfcReinforcingMeshTypeEnum> predefinedType_10;
            if (!ImportIO.TryFromIfcString(value, out predefinedType_10))
            {
                success = false;
                Messages.Handle(Messages.Type.WARNING, "IfcReinforcingMeshType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcReinforcingMeshTypeEnum> from " + value);
                // The enum fallback uses the NULL member as its placeholder beside DataEntry.Null.
                predefinedType_10 = new Entry<IfcReinforcingMeshTypeEnum>(DataEntry.Null, IfcReinforcingMeshTypeEnum.NULL);
            }
            value = 10 < data.Count ? data[10] : "$";
            Entry<double> meshLength_11;
            if (!ImportIO.TryFromIfcString(value, out meshLength_11))
            {
                success = false;
                Messages.Handle(Messages.Type.WARNING, "IfcReinforcingMeshType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + value);
                // For the numeric attributes, the 0d is only a placeholder beside DataEntry.Null,
                // not a parsed length.
                meshLength_11 = new Entry<double>(DataEntry.Null, 0d);
            }
            value = 11 < data.Count ? data[11] : "$";
            Entry<double> meshWidth_12;
            if (!ImportIO.TryFromIfcString(value, out meshWidth_12))
            {
                success = false;
                Messages.Handle(Messages.Type.WARNING, "IfcReinforcingMeshType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + value);
                meshWidth_12 = new Entry<double>(DataEntry.Null, 0d);
            }
            value = 12 < data.Count ? data[12] : "$";
            Entry<double> longitudinalBarNominalDiameter_13;
            if (!ImportIO.TryFromIfcString(value, out longitudinalBarNominalDiameter_13))
            {
                success = false;
                Messages.Handle(Messages.Type.WARNING, "IfcReinforcingMeshType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + value);
                longitudinalBarNominalDiameter_13 = new Entry<double>(DataEntry.Null, 0d);
            }
            value = 13 < data.Count ? data[13] : "$";
            Entry<double> transverseBarNominalDiameter_14;
            if (!ImportIO.TryFromIfcString(value, out transverseBarNominalDiameter_14))
            {
                success = false;
                Messages.Handle(Messages.Type.WARNING, "IfcReinforcingMeshType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + value);
                transverseBarNominalDiameter_14 = new Entry<double>(DataEntry.Null, 0d);
            }
            value = 14 < data.Count ? data[14] : "$";
            Entry<double> longitudinalBarCrossSectionArea_15;
            if (!ImportIO.TryFromIfcString(value, out longitudinalBarCrossSectionArea_15))
            {
                success = false;
                Messages.Handle(Messages.Type.WARNING, "IfcReinforcingMeshType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + value);
                longitudinalBarCrossSectionArea_15 = new Entry<double>(DataEntry.Null, 0d);
            }
            value = 15 < data.Count ? data[15] : "$";
            Entry<double> transverseBarCrossSectionArea_16;
            if (!ImportIO.TryFromIfcString(value, out transverseBarCrossSectionArea_16))
            {
                success = false;
                Messages.Handle(Messages.Type.WARNING, "IfcReinforcingMeshType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + value);
                transverseBarCrossSectionArea_16 = new Entry<double>(DataEntry.Null, 0d);
            }
            value = 16 < data.Count ? data[16] : "$";
            Entry<double> longitudinalBarSpacing_17;
            if (!ImportIO.TryFromIfcString(value, out longitudinalBarSpacing_17))
            {
                success = false;
                Messages.Handle(Messages.Type.WARNING, "IfcReinforcingMeshType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + value);
                longitudinalBarSpacing_17 = new Entry<double>(DataEntry.Null, 0d);
            }
            value = 17 < data.Count ? data[17] : "$";
            Entry<double> transverseBarSpacing_18;
            if (!ImportIO.TryFromIfcString(value, out transverseBarSpacing_18))
            {
                success = false;
                Messages.Handle(Messages.Type.WARNING, "IfcReinforcingMeshType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + value);
                transverseBarSpacing_18 = new Entry<double>(DataEntry.Null, 0d);
            }
            value = 18 < data.Count ? data[18] : "$";
            Entry<IfcId> bendingShapeCode_19;
            if (!ImportIO.TryFromIfcString(value, out bendingShapeCode_19))
            {
                success = false;
                Messages.Handle(Messages.Type.WARNING, "IfcReinforcingMeshType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
                bendingShapeCode_19 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 19 < data.Count ? data[19] : "$";
            Entry<ReadOnlyCollection<IfcId>> bendingParameters_20;
            // Unlike the attributes before it, this one goes through the select-aware overload,
            // which also receives the database.
            if (!ImportIO.TrySelectFromIfcString(value, database, out bendingParameters_20))
            {
                success = false;
                Messages.Handle(Messages.Type.WARNING, "IfcReinforcingMeshType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + value);
                bendingParameters_20 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            // The record is constructed, and so registered, even when success is false, carrying
            // whatever fallbacks were substituted above.
            return (success, new IfcReinforcingMeshType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, meshLength_11, meshWidth_12, longitudinalBarNominalDiameter_13, transverseBarNominalDiameter_14, longitudinalBarCrossSectionArea_15, transverseBarCrossSectionArea_16, longitudinalBarSpacing_17, transverseBarSpacing_18, bendingShapeCode_19, bendingParameters_20));
        }

        /// <summary>
        /// Emits the record as one IFC text line. The attribute order must stay in step with the
        /// parser's positions, or a written file would read back into the wrong fields. Id-valued
        /// attributes that may hold selects go through SelectToIfcString with the database; the
        /// rest use ImportIO.ToIfcString directly.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCREINFORCINGMESHTYPE("
                + global::ImportIO.ToIfcString(GlobalId) + ","
                + ImportIO.ToIfcString(OwnerHistory) + ","
                + Name.SelectToIfcString(Database) + ","
                + Description.SelectToIfcString(Database) + ","
                + ApplicableOccurrence.SelectToIfcString(Database) + ","
                + ImportIO.ToIfcString(HasPropertySets) + ","
                + ImportIO.ToIfcString(RepresentationMaps) + ","
                + Tag.SelectToIfcString(Database) + ","
                + ElementType.SelectToIfcString(Database) + ","
                + ImportIO.ToIfcString(PredefinedType) + ","
                + ImportIO.ToIfcString(MeshLength) + ","
                + ImportIO.ToIfcString(MeshWidth) + ","
                + ImportIO.ToIfcString(LongitudinalBarNominalDiameter) + ","
                + ImportIO.ToIfcString(TransverseBarNominalDiameter) + ","
                + ImportIO.ToIfcString(LongitudinalBarCrossSectionArea) + ","
                + ImportIO.ToIfcString(TransverseBarCrossSectionArea) + ","
                + ImportIO.ToIfcString(LongitudinalBarSpacing) + ","
                + ImportIO.ToIfcString(TransverseBarSpacing) + ","
                + BendingShapeCode.SelectToIfcString(Database) + ","
                + BendingParameters.SelectToIfcString(Database) + ");";
        }

        /// <summary>
        /// Lazily yields the inherited references first, then this type's own: BendingShapeCode
        /// only when it is set and non-null, then every non-null id in BendingParameters in list
        /// order. Duplicates are not removed, so an id listed twice in BendingParameters is yielded
        /// twice.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds())
                yield return item;
            // An unset or omitted entry carries only a placeholder id, so it must not be reported
            // as a reference.
            if (BendingShapeCode.Data == DataEntry.Value)
            {
                var id = BendingShapeCode.Value;
                if (!id.IsNull)
                    yield return BendingShapeCode.Value;
            }
            // The extra null test covers an entry marked as a value whose collection reference is
            // null.
            if (BendingParameters.Data == DataEntry.Value && BendingParameters.Value != null)
                foreach (var id in BendingParameters.Value.Where((id) => !id.IsNull))
                    yield return id;
        }

        /// <summary>
        /// Clones this record into another database. Every id-valued attribute, including the
        /// record's own id, is translated through map, while GlobalId, the enum and the doubles are
        /// carried over unchanged. How an id missing from map is handled is decided by IfcIdCopy.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The record's own id is remapped as well, so the copy takes whatever id map assigns
            // to this record.
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
            Entry<IfcId> bendingShapeCode_19 = BendingShapeCode.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> bendingParameters_20 = BendingParameters.IfcIdCopy(map);
            // The result is discarded because the public constructor has already added the copy to
            // other.
            IfcReinforcingMeshType _ = new IfcReinforcingMeshType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, MeshLength, MeshWidth, LongitudinalBarNominalDiameter, TransverseBarNominalDiameter, LongitudinalBarCrossSectionArea, TransverseBarCrossSectionArea, LongitudinalBarSpacing, TransverseBarSpacing, bendingShapeCode_19, bendingParameters_20);
        }

        /// <summary>
        /// Identity-level equality: it requires the same GlobalId and OwnerHistory, then defers to
        /// SameContent for everything else. Two records that differ only in OwnerHistory are
        /// therefore not the same data, yet can still have the same content.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null
                && item is IfcReinforcingMeshType type
                && GlobalId == type.GlobalId && OwnerHistory == type.OwnerHistory)
                return SameContent(type);
            return false;
        }

        /// <summary>
        /// Compares every attribute except GlobalId and OwnerHistory, the same set that feeds
        /// ComputeContentHash. References are compared as raw ids, not by following them;
        /// DeepEquals is the comparison that resolves them. HasPropertySets uses the set
        /// comparison, while RepresentationMaps and BendingParameters use ContentEquals.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null
                && item is IfcReinforcingMeshType type
                && Name == type.Name && Description == type.Description && ApplicableOccurrence == type.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(type.HasPropertySets) && RepresentationMaps.ContentEquals(type.RepresentationMaps) && Tag == type.Tag && ElementType == type.ElementType && PredefinedType == type.PredefinedType && MeshLength == type.MeshLength && MeshWidth == type.MeshWidth && LongitudinalBarNominalDiameter == type.LongitudinalBarNominalDiameter && TransverseBarNominalDiameter == type.TransverseBarNominalDiameter && LongitudinalBarCrossSectionArea == type.LongitudinalBarCrossSectionArea && TransverseBarCrossSectionArea == type.TransverseBarCrossSectionArea && LongitudinalBarSpacing == type.LongitudinalBarSpacing && TransverseBarSpacing == type.TransverseBarSpacing && BendingShapeCode == type.BendingShapeCode && BendingParameters.ContentEquals(type.BendingParameters))
                return true;
            return false;
        }

        /// <summary>
        /// Feeds the attributes that SameContent compares into a CRC-32 in a fixed order and
        /// returns crc32.Inverse. HasPropertySets goes through AddExpressSet, to line up with its
        /// set comparison. The method is static and takes the raw parameters because the public
        /// constructor calls it before the object exists.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcReinforcingMeshTypeEnum> predefinedType_10, Entry<double> meshLength_11, Entry<double> meshWidth_12, Entry<double> longitudinalBarNominalDiameter_13, Entry<double> transverseBarNominalDiameter_14, Entry<double> longitudinalBarCrossSectionArea_15, Entry<double> transverseBarCrossSectionArea_16, Entry<double> longitudinalBarSpacing_17, Entry<double> transverseBarSpacing_18, Entry<IfcId> bendingShapeCode_19, Entry<ReadOnlyCollection<IfcId>> bendingParameters_20)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(applicableOccurrence_5);
            crc32.AddExpressSet(hasPropertySets_6);
            crc32.Add(representationMaps_7);
            crc32.Add(tag_8);
            crc32.Add(elementType_9);
            // The enum is hashed as its DataEntry byte, followed by its value byte only when it
            // holds a value, so two unset entries hash alike whatever placeholder they carry.
            crc32.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
                crc32.Add((byte)predefinedType_10.Value);
            crc32.Add(meshLength_11);
            crc32.Add(meshWidth_12);
            crc32.Add(longitudinalBarNominalDiameter_13);
            crc32.Add(transverseBarNominalDiameter_14);
            crc32.Add(longitudinalBarCrossSectionArea_15);
            crc32.Add(transverseBarCrossSectionArea_16);
            crc32.Add(longitudinalBarSpacing_17);
            crc32.Add(transverseBarSpacing_18);
            crc32.Add(bendingShapeCode_19);
            crc32.Add(bendingParameters_20);
            return crc32.Inverse;
        }

        /// <summary>
        /// Returns no targets: this record is never listed as an add-on of another record.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike ComputeContentHash, referenced records are hashed by content through the
        /// database, so records in different databases that point to matching records can hash
        /// alike even when the ids differ. Enum and double attributes are hashed the same way as in
        /// ComputeContentHash. Last, the add-ons listed under this record's id are hashed as a set;
        /// a null addOns or a missing key passes null instead.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc32.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc32.AddDeepHash(Database, RepresentationMaps, addOns);
            crc32.AddDeepHash(Database, Tag, addOns);
            crc32.AddDeepHash(Database, ElementType, addOns);
            // Same null-aware enum encoding as ComputeContentHash, so an unset PredefinedType
            // hashes the same whatever placeholder it holds.
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc32.Add((byte)PredefinedType.Value);
            crc32.Add(MeshLength);
            crc32.Add(MeshWidth);
            crc32.Add(LongitudinalBarNominalDiameter);
            crc32.Add(TransverseBarNominalDiameter);
            crc32.Add(LongitudinalBarCrossSectionArea);
            crc32.Add(TransverseBarCrossSectionArea);
            crc32.Add(LongitudinalBarSpacing);
            crc32.Add(TransverseBarSpacing);
            crc32.AddDeepHash(Database, BendingShapeCode, addOns);
            crc32.AddDeepHash(Database, BendingParameters, addOns);
            List<IfcId> selfAddOns;
            // The lookup uses this record's own IfcId, so only add-ons attached to this record
            // enter its hash.
            selfAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> combinedAddOns) ? combinedAddOns : null;
            crc32.Add(Database.DeepHashExpressSet(selfAddOns, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash step for step and returns false at the first mismatch. Referenced
        /// records are compared through Database.DeepEquals across the two databases, enum and
        /// double attributes by Entry equality, and the add-on lists of each side are compared as a
        /// set at the end. The null and type tests come first so that type is safe to read below.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (item is not IfcReinforcingMeshType type)
                return false;
            // Id-valued attributes are compared by following the references in both databases, not
            // by raw id, so records copied under different ids can still match.
            if (!Database.DeepEquals(Name, thisAddOns, type.Database, type.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, type.Database, type.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, type.Database, type.ApplicableOccurrence, itemAddOns))
                return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, type.Database, type.HasPropertySets, itemAddOns))
                return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, type.Database, type.RepresentationMaps, itemAddOns))
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, type.Database, type.Tag, itemAddOns))
                return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, type.Database, type.ElementType, itemAddOns))
                return false;
            // Enum and double attributes hold no references, so plain Entry comparison is enough
            // here.
            if ((PredefinedType != type.PredefinedType))
                return false;
            if ((MeshLength != type.MeshLength))
                return false;
            if ((MeshWidth != type.MeshWidth))
                return false;
            if ((LongitudinalBarNominalDiameter != type.LongitudinalBarNominalDiameter))
                return false;
            if ((TransverseBarNominalDiameter != type.TransverseBarNominalDiameter))
                return false;
            if ((LongitudinalBarCrossSectionArea != type.LongitudinalBarCrossSectionArea))
                return false;
            if ((TransverseBarCrossSectionArea != type.TransverseBarCrossSectionArea))
                return false;
            if ((LongitudinalBarSpacing != type.LongitudinalBarSpacing))
                return false;
            if ((TransverseBarSpacing != type.TransverseBarSpacing))
                return false;
            if (!Database.DeepEquals(BendingShapeCode, thisAddOns, type.Database, type.BendingShapeCode, itemAddOns))
                return false;
            if (!Database.DeepEquals(BendingParameters, thisAddOns, type.Database, type.BendingParameters, itemAddOns))
                return false;
            // Each side looks up its own id in its own add-on map, because the two records may sit
            // under different ids in different databases.
            List<IfcId> selfThisAddOns;
            selfThisAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> combinedThisAddOns) ? combinedThisAddOns : null;
            List<IfcId> selfItemAddOns;
            selfItemAddOns = itemAddOns != null && itemAddOns.TryGetValue(type.IfcId, out List<IfcId> combinedItemAddOns) ? combinedItemAddOns : null;
            // The trailing true matches the flag DeepHash passes to DeepHashExpressSet, keeping
            // the add-on comparison in step with the add-on hash.
            if (!Database.DeepEqualsExpressSet(selfThisAddOns, thisAddOns, type.Database, selfItemAddOns, itemAddOns, true))
                return false;
            return true;
        }
    }
}
