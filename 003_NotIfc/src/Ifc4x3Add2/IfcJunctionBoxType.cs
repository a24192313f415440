/*
 * Models one junction box type record that registers itself in an IfcDatabase, whether it is
 * parsed from file attributes, newly spawned or copied from another database. Every instance goes
 * through the public constructor. It first computes a CRC32 content hash over all attributes
 * except GlobalId and OwnerHistory, hands the hash to the base, stores PredefinedType and only
 * then calls AddToDatabase. SameContent checks the same attributes the hash covers, and SameData
 * also requires matching identity. DeepHash and DeepEquals extend the comparison into referenced
 * records and into add-on lists supplied by the caller.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections.ObjectModel;
    using Obtevia;

    /// <summary>
    /// Original documentation for IfcJunctionBoxType
    /// </summary>
    public sealed class IfcJunctionBoxType : IfcFlowFittingType
		{
        /// <inheritdoc />
        public override IfcClassId ClassId() { return IfcClassId.IfcJunctionBoxType; }

        /// <summary>
        /// Original documentation for PredefinedType
        /// </summary>
        public readonly Entry<IfcJunctionBoxTypeEnum> PredefinedType;
        
        /// <summary>
        /// Create a new IfcJunctionBoxType and insert it in the database
        /// </summary>
        /// <param name="database">The database, the instance should belongs to</param>
			/// <param name="id">The id of this database instance</param>
			/// <param name="globalId_1">See <see cref="IfcRoot.GlobalId"/></param>
			/// <param name="ownerHistory_2">See <see cref="IfcRoot.OwnerHistory"/></param>
			/// <param name="name_3">See <see cref="IfcRoot.Name"/></param>
			/// <param name="description_4">See <see cref="IfcRoot.Description"/></param>
			/// <param name="applicableOccurrence_5">See <see cref="IfcTypeProduct.ApplicableOccurrence"/></param>
			/// <param name="hasPropertySets_6">See <see cref="IfcTypeProduct.HasPropertySets"/></param>
			/// <param name="representationMaps_7">See <see cref="IfcTypeProduct.RepresentationMaps"/></param>
			/// <param name="tag_8">See <see cref="IfcTypeProduct.Tag"/></param>
			/// <param name="elementType_9">See <see cref="IfcTypeObject.ElementType"/></param>
			/// <param name="predefinedType_10">See <see cref="PredefinedType"/></param>
        public IfcJunctionBoxType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcJunctionBoxTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // Runs after the base constructor and the private constructor body, so PredefinedType
            // and the content hash are already set when the database receives the instance.
            AddToDatabase();
        }
        
        /// <summary>
        /// Lets the content hash be computed from the arguments inside the constructor chain,
        /// before the base constructor runs; this constructor does not register the instance
        /// itself.
        /// </summary>
        private IfcJunctionBoxType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcJunctionBoxTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
        PredefinedType = predefinedType_10;
        }
        
        
        /// <summary>
        /// Prepares an instance of IfcJunctionBoxType, to be added to the database
        /// </summary>
        /// <param name="db">The database to use</param>
			/// <param name="globalId_1">See <see cref="IfcRoot.GlobalId"/></param>
			/// <param name="ownerHistory_2">See <see cref="IfcRoot.OwnerHistory"/></param>
			/// <param name="name_3">See <see cref="IfcRoot.Name"/></param>
			/// <param name="description_4">See <see cref="IfcRoot.Description"/></param>
			/// <param name="applicableOccurrence_5">See <see cref="IfcTypeProduct.ApplicableOccurrence"/></param>
			/// <param name="hasPropertySets_6">See <see cref="IfcTypeProduct.HasPropertySets"/></param>
			/// <param name="representationMaps_7">See <see cref="IfcTypeProduct.RepresentationMaps"/></param>
			/// <param name="tag_8">See <see cref="IfcTypeProduct.Tag"/></param>
			/// <param name="elementType_9">See <see cref="IfcTypeObject.ElementType"/></param>
			/// <param name="predefinedType_10">See <see cref="PredefinedType"/></param>
        /// <returns>A new instance of IfcJunctionBoxType</returns>
        /// <exception cref="Exception">Thrown when an instance with the specified guid already exists in the database</exception>
        public static IfcJunctionBoxType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcJunctionBoxTypeEnum> predefinedType_10)
        {
            // The duplicate global id is rejected before any id is taken or any instance is built,
            // so a failed call leaves the database unchanged.
            if(db.GetIfcIdForGuid(globalId_1).HasValue)
              throw new Exception("IfcJunctionBoxType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum, for example 42 when MaxIfcId returns 41;
            // the constructor then adds the instance to db.
            return new IfcJunctionBoxType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }
        
        /// <summary>
        /// IfcJunctionBoxType from IFC-file
        /// </summary>
        /// <param name="database">The database to use</param>
			/// <param name="id">The Id used in the IFC-file</param>
			/// <param name="globalId_1">See <see cref="IfcRoot.GlobalId"/></param>
			/// <param name="data">The original data in the IFC-file</param>
			/// <returns>(true, IfcJunctionBoxType) if successful, (false, dummy) otherwise</returns>
        public static (bool, IfcBase) TryJunctionBoxTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            // Any attribute that fails to parse clears this flag, but parsing goes on, so every
            // bad attribute is reported. The instance is still built and added to the database
            // with Null fallbacks, and the caller decides from the returned flag.
            bool ok = true;
			string s;
			// Index 0 is not read because the global id arrives already parsed. An index past the
			// end of data is read as "$", so a record with too few attributes goes through the
			// same parser instead of throwing on the index.
			s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                Messages.Handle(Obtevia.Messages.Type.Error,$"IfcJunctionBoxType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
					// The fallback is an entry marked Null, so later hashing and comparison see it
					// the same way as an unset attribute.
					ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                ok = false;
                Messages.Handle(Obtevia.Messages.Type.Error,$"IfcJunctionBoxType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
					name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                ok = false;
                Messages.Handle(Obtevia.Messages.Type.Error,$"IfcJunctionBoxType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
					description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
            {
                ok = false;
                Messages.Handle(Obtevia.Messages.Type.Error,$"IfcJunctionBoxType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
					applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                ok = false;
                Messages.Handle(Obtevia.Messages.Type.Error,$"IfcJunctionBoxType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
					// Collection attributes fall back to a Null entry that holds the shared empty
					// id collection, so readers of the value still get a collection object.
					hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
			s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                ok = false;
                Messages.Handle(Obtevia.Messages.Type.Error,$"IfcJunctionBoxType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
					representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
			s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                ok = false;
                Messages.Handle(Obtevia.Messages.Type.Error,$"IfcJunctionBoxType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
					tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
            {
                ok = false;
                Messages.Handle(Obtevia.Messages.Type.Error,$"IfcJunctionBoxType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
					elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			s = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcJunctionBoxTypeEnum> predefinedType_10))
            {
                ok = false;
                Messages.Handle(Obtevia.Messages.Type.Error,$"IfcJunctionBoxType {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcJunctionBoxTypeEnum> from {s}");
					// The enum fallback pairs the Null marker with the NULL member, keeping the
					// Data-then-value hashing rule consistent.
					predefinedType_10 = new Entry<IfcJunctionBoxTypeEnum>(DataEntry.Null, IfcJunctionBoxTypeEnum.NULL);
            }
			return (ok, new IfcJunctionBoxType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }
        
        /// <inheritdoc/>
        public override string ToString()
        {
            // Writes the attributes in the order the parser reads them, id first. Name,
            // Description, ApplicableOccurrence, Tag and ElementType go through the select writer
            // together with the database; OwnerHistory, both collections and PredefinedType use
            // the plain writer.
            return ImportIO.ToIfcString(IfcId) + "= IFCJUNCTIONBOXTYPE(" + global::ImportIO.ToIfcString(GlobalId) +"," + ImportIO.ToIfcString(OwnerHistory) +"," + ImportIO.SelectToIfcString(Name, Database) +"," + ImportIO.SelectToIfcString(Description, Database) +"," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) +"," + ImportIO.ToIfcString(HasPropertySets) +"," + ImportIO.ToIfcString(RepresentationMaps) +"," + ImportIO.SelectToIfcString(Tag, Database) +"," + ImportIO.SelectToIfcString(ElementType, Database) +"," + ImportIO.ToIfcString(PredefinedType) + ");";
        }
        
        /// <inheritdoc/>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType holds no id, so this type adds nothing to the references the base
            // collects.
            return base.ReferencedIfcIds();
        }
        
        /// <inheritdoc/>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id-bearing attribute, including the record's own id, is translated through
            // map. GlobalId and PredefinedType are reused unchanged, so the copy keeps its global
            // id in the other database.
            IfcId _ = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> _2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> _3 = Name.IfcIdCopy(map);
            Entry<IfcId> _4 = Description.IfcIdCopy(map);
            Entry<IfcId> _5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> _6 = HasPropertySets.IfcIdCopy(map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> _7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> _8 = Tag.IfcIdCopy(map);
            Entry<IfcId> _9 = ElementType.IfcIdCopy(map);
            // The constructor registers the copy in other, so no reference to it needs to be kept.
            new IfcJunctionBoxType(other, _, GlobalId, _2, _3, _4, _5, _6, _7, _8, _9, PredefinedType);
        }

        /// <inheritdoc/>
        public override bool SameData(IIfcBase item)
        {
            // Identity is checked first: a record with a different GlobalId or OwnerHistory never
            // counts as the same data, even with equal content.
            if (item is IfcJunctionBoxType other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
            {
                return SameContent(other);
            }
            
            return false;
        }
        
        /// <inheritdoc/>
        public override bool SameContent(IIfcBase item)
        {
            // Covers exactly the attributes that feed the content hash. HasPropertySets goes
            // through the set comparison, while RepresentationMaps uses the plain content
            // comparison.
            if (item is IfcJunctionBoxType other && 
                Name == other.Name &&
                Description == other.Description &&
                ApplicableOccurrence == other.ApplicableOccurrence &&
                HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) &&
                RepresentationMaps.ContentEquals(other.RepresentationMaps) &&
                Tag == other.Tag &&
                ElementType == other.ElementType &&
                PredefinedType == other.PredefinedType
                )
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Feeds the attributes into a CRC32 in a fixed order. GlobalId and OwnerHistory are left
        /// out, so records differing only in identity get the same hash, matching what SameContent
        /// compares.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcJunctionBoxTypeEnum> predefinedType_10)
        {
            Crc32 hash = new Crc32();
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            ImportIO.Add(hash, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(hash, hasPropertySets_6);
            ImportExtensions.Add(hash, representationMaps_7);
            ImportIO.Add(hash, tag_8);
            ImportIO.Add(hash, elementType_9);
            // The Data marker is hashed first and the enum value only when Data is Value, so two
            // unset entries hash alike whatever placeholder value they carry.
            hash.Add((byte) predefinedType_10.Data);
            if(predefinedType_10.Data == DataEntry.Value)
            {
              hash.Add((byte) predefinedType_10.Value);
            }
            return hash.Inverse;
        }

        /// <inheritdoc/>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            // This type is never attached to another record as an add-on, so it names no targets.
            return Enumerable.Empty<IfcId>();
        }
        
        /// <inheritdoc/>
        public override uint DeepHash(Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            //add-ons to this are compared by IfcRelDefinesByProperties
            //the add-ons specified as arguments here are used to descend into referenced entities
            Crc32 hash = new Crc32();
            // Attributes are hashed in the same order in which DeepEquals compares them.
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
            //Note : no add-ons descent possible into Invert (HasPropertySets)
            ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
            // Follows the same Data-then-value rule as ComputeContentHash.
            hash.Add((byte)PredefinedType.Data);
            if(PredefinedType.Data == DataEntry.Value)
            {
              hash.Add((byte)PredefinedType.Value);
            }

            List<IfcId> ao;
            // This record's add-on list is looked up by its own IfcId; a null dictionary and a
            // missing entry both give null.
            List<IfcId> myAddOns = (addOns == null) ? null : (addOns.TryGetValue(IfcId, out ao)) ? ao : null;
            // The add-on list's deep hash is mixed in as one value, so add-ons take part in the
            // final hash.
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
            return hash.Inverse;
        }
        
        /// <inheritdoc/>
        public override bool DeepEquals(Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            //add-ons to this are compared by IfcRelDefinesByProperties
            //the add-ons specified as arguments here are used to descend into referenced entities
            if(item is null)
            {
              return false;
            }

            // A record of another class is never deep-equal, even when its attributes match.
            if (item is not IfcJunctionBoxType other)
            {
                return false;
            }

            // Each reference is compared across the two databases, returning at the first
            // difference; the order matches DeepHash.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
            {
                return false;
            }

            //Note : no add-ons descent possible into Invert (HasPropertySets)
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
            {
                return false;
            }

            // PredefinedType holds no reference, so plain equality of the entry is enough.
            if(PredefinedType != other.PredefinedType)
            {
                return false;
            }

            List<IfcId> ao;
            // Each side's add-on list is looked up by that record's own IfcId in its own
            // dictionary, because the two records may sit in different databases with different
            // ids.
            List<IfcId> myAddOns = (thisAddOns == null) ? null : (thisAddOns.TryGetValue(IfcId, out ao)) ? ao : null;
            List<IfcId> ao2;
            List<IfcId> otherAddOns = (itemAddOns == null) ? null : (itemAddOns.TryGetValue(other.IfcId, out ao2)) ? ao2 : null;
            // Reached only when every attribute matches, so the result then rests on the two
            // add-on lists alone.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
        }


    }
}
