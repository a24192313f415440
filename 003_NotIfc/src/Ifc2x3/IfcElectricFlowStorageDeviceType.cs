/*
 * Models an IFC 2x3 electric flow storage device type held in an IfcDatabase, adding a
 * PredefinedType enum to the attributes inherited from IfcFlowStorageDeviceType. Instances are
 * created in four ways: by the public constructor, which hashes the content and registers the
 * entity in its database; by Spawn, which picks the next free id after rejecting a duplicate GUID;
 * by parsing positional attribute strings from an IFC file; or by AddCopyTo, which copies into
 * another database. ToString writes the entity back as one STEP line, using the same attribute
 * order the parser reads. SameData, SameContent, the content hash, DeepHash and DeepEquals give
 * widening notions of equality: identity fields plus content, content alone, and content followed
 * through referenced entities and registered add-ons.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// The type definition of an electric flow storage device, shared by its occurrences.
    /// </summary>
    /// <remarks>
    /// <p> Definitions of attributes included in this entity's definition:</p>
    /// <ul>
    /// <li><i>GlobalId</i>: Assignment of GlobalId, according to the rules as given in the IFC Specification</li> 
    /// <li><i>Name</i>: The label that is used to refer to the type.</li> 
    /// <li><i>Description</i>: Definition of the type as provided by the application.</li> 
    /// <li><i>ApplicableOccurrence</i>: The occurrence type to which the type definition applies.</li> 
    /// <li><i>HasPropertySets</i>: Set of property sets defined for the type.</li> 
    /// <li><i>RepresentationMaps</i>: List of unique representation maps of the type.</li> 
    /// <li><i>Tag</i>: Identifier of the type.</li> 
    /// <li><i>ElementType</i>: The type denotation of the element type.</li> 
    /// <li><i>PredefinedType</i>: Predefined generic types for an element type that are specific to this entity.</li>
    /// </ul>
    /// </remarks>
    public sealed class IfcElectricFlowStorageDeviceType : IfcFlowStorageDeviceType
    {
        /// <summary>
        /// Predefined types of electric flow storage device type.
        /// </summary>
        public readonly Entry<IfcElectricFlowStorageDeviceTypeEnum> PredefinedType;

        /// <summary>
        /// Returns the fixed class identifier for this entity kind, so every instance of this
        /// sealed class reports the same value.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcElectricFlowStorageDeviceType; }

        /// <summary>
        /// Seed constructor which has the mandatory attributes as parameter
        /// </summary>
        public IfcElectricFlowStorageDeviceType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,
            ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        { AddToDatabase(); }


        /// <summary>
        /// Constructor with the precomputed content hash as additional parameter
        /// </summary>
        private IfcElectricFlowStorageDeviceType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            // The public constructor chains here first and runs AddToDatabase only afterwards, so
            // this field is already set when the entity is registered. The content hash passed to
            // the base was computed from the same argument.
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates a new instance with the next free id in the database
        /// </summary>
        public static IfcElectricFlowStorageDeviceType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_10)
        {
            // Each GlobalId may map to at most one entity in the database, so a GUID that already
            // resolves to an id is rejected before any id is allocated.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                // The message carries the IFC-encoded form of the GUID so the duplicate can be
                // found in the file.
                throw new System.Exception("IfcElectricFlowStorageDeviceType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }

            // The new id is one past the current maximum. For example, if MaxIfcId returns 41, the
            // entity becomes 42. Going through the public constructor means the entity is hashed
            // and added to db before it is returned.
            return new IfcElectricFlowStorageDeviceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Attribute values must be passed in order of definition in IFC file
        /// </summary>
        public static (bool, IfcBase) TryElectricFlowStorageDeviceTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            // Starts true and is cleared by any attribute that fails to parse. Parsing still goes
            // on, so every bad attribute gets its own warning and the entity is built anyway.
            var result = true;
            // Reused for each attribute's raw token, and echoed in the warning when parsing fails.
            string text;

            //IfcRoot
            text = 1 < data.Count ? data[1] : "$";
            // Index 0 is skipped because GlobalId arrives already parsed as globalId_1. Any
            // position beyond the end of data is read as "$", the STEP null token. For example, a
            // 5-item list leaves indexes 5 to 9 as "$".
            Entry<IfcId> ownerHistory_1;
            // On failure a warning names the entity id and the offending text, and the attribute
            // falls back to a Null entry instead of aborting.
            if (ImportIO.TryFromIfcString(text, out ownerHistory_1) == false)
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcElectricFlowStorageDeviceType {id.ToIfcString()} : Cannot parse " + "Entry<IfcId>" + " from " + text);
                // Fallback keeps the constructor call below valid: a Null-flagged entry holding
                // the null id.
                ownerHistory_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            // Same pattern for Name at index 2. The index order must match the order ToString
            // writes.
            text = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_2;
            if (ImportIO.TryFromIfcString(text, out name_2) == false)
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcElectricFlowStorageDeviceType {id.ToIfcString()} : Cannot parse " + "Entry<IfcId>" + " from " + text);
                name_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            // Description at index 3, still among the IfcRoot attributes.
            text = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_3;
            if (ImportIO.TryFromIfcString(text, out description_3) == false)
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcElectricFlowStorageDeviceType {id.ToIfcString()} : Cannot parse " + "Entry<IfcId>" + " from " + text);
                description_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            // IfcTypeObject
            text = 4 < data.Count ? data[4] : "$";
            // ApplicableOccurrence at index 4 starts the IfcTypeObject attributes.
            Entry<IfcId> applicableOccurrence_4;
            if (ImportIO.TryFromIfcString(text, out applicableOccurrence_4) == false)
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcElectricFlowStorageDeviceType {id.ToIfcString()} : Cannot parse " + "Entry<IfcId>" + " from " + text);
                applicableOccurrence_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            text = 5 < data.Count ? data[5] : "$";
            // Collection attributes parse into a read-only id collection rather than a single id.
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_5;
            if (ImportIO.TryFromIfcString(text, out hasPropertySets_5) == false)
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcElectricFlowStorageDeviceType {id.ToIfcString()} : Cannot parse " + "Entry<ReadOnlyCollection<IfcId>>" + " from " + text);
                // The fallback uses the shared empty id collection flagged Null, so later code
                // that iterates the value never sees a null reference.
                hasPropertySets_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            // IfcTypeProduct
            text = 6 < data.Count ? data[6] : "$";
            // RepresentationMaps at index 6 opens the IfcTypeProduct attributes, with the same
            // empty-collection fallback.
            Entry<ReadOnlyCollection<IfcId>> representationMaps_6;
            if (ImportIO.TryFromIfcString(text, out representationMaps_6) == false)
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcElectricFlowStorageDeviceType {id.ToIfcString()} : Cannot parse " + "Entry<ReadOnlyCollection<IfcId>>" + " from " + text);
                representationMaps_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            // Tag at index 7.
            text = 7 < data.Count ? data[7] : "$";
            Entry<IfcId> tag_7;
            if (ImportIO.TryFromIfcString(text, out tag_7) == false)
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcElectricFlowStorageDeviceType {id.ToIfcString()} : Cannot parse " + "Entry<IfcId>" + " from " + text);
                tag_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            // IfcElementType
            text = 8 < data.Count ? data[8] : "$";
            // ElementType at index 8, the only IfcElementType attribute.
            Entry<IfcId> elementType_8;
            if (ImportIO.TryFromIfcString(text, out elementType_8) == false)
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcElectricFlowStorageDeviceType {id.ToIfcString()} : Cannot parse " + "Entry<IfcId>" + " from " + text);
                elementType_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            // IfcElectricFlowStorageDeviceType
            text = 9 < data.Count ? data[9] : "$";
            // PredefinedType at index 9 is the one attribute this class adds, and the last one
            // read.
            Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_9;
            if (ImportIO.TryFromIfcString(text, out predefinedType_9) == false)
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcElectricFlowStorageDeviceType {id.ToIfcString()} : Cannot parse " + "Entry<Ifc2x3.IfcElectricFlowStorageDeviceTypeEnum>" + " from " + text);
                // The enum fallback pairs a Null flag with the NULL enum member.
                predefinedType_9 = new Entry<IfcElectricFlowStorageDeviceTypeEnum>(DataEntry.Null, IfcElectricFlowStorageDeviceTypeEnum.NULL);
            }

            // The entity is constructed, and so registered in the database, even when result is
            // false. Callers receive an object that may hold Null fallbacks and must check the
            // flag themselves.
            return (result, new IfcElectricFlowStorageDeviceType(database, id, globalId_1, ownerHistory_1, name_2, description_3, applicableOccurrence_4, hasPropertySets_5, representationMaps_6, tag_7, elementType_8, predefinedType_9));
        }

        public override string ToString()
        {
            // Emits the attributes comma-separated in the same positional order the parser reads.
            // Label-like references go through SelectToIfcString with the owning Database, while
            // plain ids, collections and the enum use ToIfcString.
            return this.IfcId.ToIfcString() + "= IFCELECTRICFLOWSTORAGEDEVICETYPE(" +
                global::ImportIO.ToIfcString(GlobalId) + "," + // IfcRoot.GlobalId
                ImportIO.ToIfcString(OwnerHistory) + "," + // IfcRoot.OwnerHistory
                ImportIO.SelectToIfcString(Name, Database) + "," + // IfcRoot.Name
                ImportIO.SelectToIfcString(Description, Database) + "," + // IfcRoot.Description
                ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + // IfcTypeObject.ApplicableOccurrence
                ImportIO.ToIfcString(HasPropertySets) + "," + // IfcTypeObject.HasPropertySets
                ImportIO.ToIfcString(RepresentationMaps) + "," + // IfcTypeProduct.RepresentationMaps
                ImportIO.SelectToIfcString(Tag, Database) + "," + // IfcTypeProduct.Tag
                ImportIO.SelectToIfcString(ElementType, Database) + "," + // IfcElementType.ElementType
                ImportIO.ToIfcString(PredefinedType) + // IfcElectricFlowStorageDeviceType.PredefinedType
            ");";
        }

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType is an enum, not a reference, so this class adds no ids to those the
            // base reports.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Rebuilds this entity in other, with its own id and each id-valued attribute rewritten
        /// through map.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            //IfcRoot
            IfcId newIfcId = IfcId.IfcIdCopy(map);
            // The GUID is kept unchanged, so the copy in other shares the source's GlobalId.
            Obtevia.QGuid globalId_0 = GlobalId;
            // Each reference is translated with IfcIdCopy against the same map, so the copy's
            // links follow the same mapping as its own id.
            Entry<IfcId> ownerHistory_1 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_2 = Name.IfcIdCopy(map);
            Entry<IfcId> description_3 = Description.IfcIdCopy(map);

            //IfcTypeObject
            Entry<IfcId> applicableOccurrence_4 = ApplicableOccurrence.IfcIdCopy(map);
            // Collections are translated as a whole through map as well.
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_5 = HasPropertySets.IfcIdCopy(map);

            //IfcTypeProduct
            Entry<ReadOnlyCollection<IfcId>> representationMaps_6 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_7 = Tag.IfcIdCopy(map);

            //IfcElementType
            Entry<IfcId> elementType_8 = ElementType.IfcIdCopy(map);

            //IfcElectricFlowStorageDeviceType
            Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_9 = PredefinedType;

            // The result is discarded because the public constructor's AddToDatabase has already
            // placed the copy in other.
            new IfcElectricFlowStorageDeviceType(other, newIfcId, globalId_0, ownerHistory_1, name_2, description_3, applicableOccurrence_4, hasPropertySets_5, representationMaps_6, tag_7, elementType_8, predefinedType_9);
        }

        /// <summary>
        /// Strictest comparison: GlobalId and OwnerHistory must match, and then all remaining
        /// attributes via SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            // A null item never matches.
            if (item == null) return false;
            // Only another instance of this exact class can match, since the class is sealed.
            if (!(item is IfcElectricFlowStorageDeviceType other)) return false;

            // IfcRoot.GlobalId : string
            if (GlobalId != other.GlobalId) return false;

            // IfcRoot.OwnerHistory : IfcOwnerHistory
            if (OwnerHistory != other.OwnerHistory) return false;

            // Delegating keeps the attribute-by-attribute checks in one place.
            return this.SameContent(other);
        }

        /// <summary>
        /// Compares exactly the attributes that feed ComputeContentHash and ignores GlobalId and
        /// OwnerHistory. Two entities equal here therefore get equal content hashes.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // Null never has the same content.
            if (item == null) return false;
            // A different entity class never has the same content, even with identical attribute
            // values.
            if (!(item is IfcElectricFlowStorageDeviceType other)) return false;

            // IfcRoot.Name : OPTIONAL IfcLabel
            if (Name != other.Name) return false;

            // IfcRoot.Description : OPTIONAL IfcText
            if (Description != other.Description) return false;

            // IfcTypeObject.ApplicableOccurrence : OPTIONAL IfcLabel
            if (ApplicableOccurrence != other.ApplicableOccurrence) return false;

            // IfcTypeObject.HasPropertySets : OPTIONAL SET [1:?] OF IfcPropertySetDefinition
            if (!HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)) return false;

            // IfcTypeProduct.RepresentationMaps : OPTIONAL LIST [1:?] OF IfcRepresentationMap
            if (!RepresentationMaps.ContentEquals(other.RepresentationMaps)) return false;

            // IfcTypeProduct.Tag : OPTIONAL IfcLabel
            if (Tag != other.Tag) return false;

            // IfcElementType.ElementType : OPTIONAL IfcLabel
            if (ElementType != other.ElementType) return false;

            // IfcElectricFlowStorageDeviceType.PredefinedType : IfcElectricFlowStorageDeviceTypeEnum
            if (PredefinedType != other.PredefinedType) return false;

            // Reached only when every attribute, including PredefinedType, matched.
            return true;
        }

        /// <summary>
        /// Runs before the base constructor, so it works only from arguments and never from fields.
        /// It hashes the attributes SameContent checks, in the same order. HasPropertySets goes
        /// through the set-specific adder and RepresentationMaps through the plain one, matching
        /// their EXPRESS SET and LIST kinds.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_10)
        {
            // A fresh CRC accumulator per call, so no hash state is shared between instances.
            var crc = new Obtevia.Crc32();

            // IfcRoot.Name
            crc.Add(name_3);

            // IfcRoot.Description
            crc.Add(description_4);

            // IfcTypeObject.ApplicableOccurrence
            crc.Add(applicableOccurrence_5);

            // IfcTypeObject.HasPropertySets
            crc.AddExpressSet(hasPropertySets_6);

            // IfcTypeProduct.RepresentationMaps
            crc.Add(representationMaps_7);

            // IfcTypeProduct.Tag
            crc.Add(tag_8);

            // IfcElementType.ElementType
            crc.Add(elementType_9);

            // IfcElectricFlowStorageDeviceType.PredefinedType
            crc.Add((byte)predefinedType_10.Data);
            // The Data flag byte is added first and the enum byte only when a value is present. A
            // Null entry and a Value entry therefore hash differently even if their stored enum
            // bytes coincide.
            if (predefinedType_10.Data == DataEntry.Value)
            {
                // The enum is narrowed to a byte, so only its low 8 bits contribute to the hash.
                crc.Add((byte)predefinedType_10.Value);
            }

            // The final inverted CRC is the content hash handed to the base constructor.
            return crc.Inverse;
        }

        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            // This type never attaches itself as an add-on to another entity.
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, each reference is resolved through Database and hashed by what
        /// it points to. The add-ons registered for this id are folded in as a set.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            // A fresh accumulator per call, so repeated calls on unchanged data yield the same
            // value.
            var crc = new Obtevia.Crc32();

            // AddDeepHash receives addOns so that referenced entities can include their own
            // add-ons.
            crc.AddDeepHash(Database, Name, addOns);

            crc.AddDeepHash(Database, Description, addOns);

            crc.AddDeepHash(Database, ApplicableOccurrence, addOns);

            // The set variant mirrors DeepEqualsExpressSet used for the same attribute in
            // DeepEquals.
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);

            crc.AddDeepHash(Database, RepresentationMaps, addOns);

            crc.AddDeepHash(Database, Tag, addOns);

            crc.AddDeepHash(Database, ElementType, addOns);

            // Same flag-then-value encoding of the enum as in ComputeContentHash.
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                crc.Add((byte)PredefinedType.Value);
            }

            // Add deep hash of add ons
            List<IfcId> addOnIds;
            // addOns may be null or may lack this id. In both cases null is passed on as "no
            // add-ons".
            var theseAddOnsIds = (addOns != null) && addOns.TryGetValue(this.IfcId, out addOnIds) ? addOnIds : null;
            // The add-ons are hashed as an EXPRESS set, matching the set comparison DeepEquals
            // applies to them.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, theseAddOnsIds, addOns, true));

            // The inverted CRC is the deep hash, and it covers attributes and add-ons alike.
            return crc.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash: each reference is compared across the two databases by what it
        /// resolves to, returning false at the first mismatch. Then the add-on sets are compared.
        /// </summary>
        public override bool DeepEquals(
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
            IIfcBase item,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns,
            bool callAsAddOn)
        {
            // Null never deep-equals.
            if (item == null) return false;
            // A different class never deep-equals.
            if (!(item is IfcElectricFlowStorageDeviceType other)) return false;

            // IfcRoot Name : OPTIONAL IfcLabel
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;

            // IfcRoot Description : OPTIONAL IfcText
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;

            // IfcTypeObject ApplicableOccurrence : OPTIONAL IfcLabel
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;

            // IfcTypeObject HasPropertySets : OPTIONAL SET [1:?] OF IfcPropertySetDefinition
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;

            // IfcTypeProduct RepresentationMaps : OPTIONAL LIST [1:?] OF IfcRepresentationMap
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;

            // IfcTypeProduct Tag : OPTIONAL IfcLabel
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;

            // IfcElementType ElementType : OPTIONAL IfcLabel
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;

            // IfcElectricFlowStorageDeviceType PredefinedType : IfcElectricFlowStorageDeviceTypeEnum
            if (PredefinedType != other.PredefinedType) return false;

            // Must have same add ons
            List<IfcId> addOnIds;
            // Each side looks up its add-ons in its own dictionary by its own id, because ids
            // differ between databases. A missing dictionary or entry becomes null.
            var theseAddOnsIds = (thisAddOns != null) && thisAddOns.TryGetValue(this.IfcId, out addOnIds) ? addOnIds : null;

            // Holds the other side's lookup result separately from this side's.
            List<IfcId> thatAddOnIds;
            // Same null-tolerant lookup as above, applied to the compared item.
            var otherAddOnsIds = (itemAddOns != null) && itemAddOns.TryGetValue(other.IfcId, out thatAddOnIds) ? thatAddOnIds : null;

            // The add-on lists are compared as sets, each resolved against its own database.
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, theseAddOnsIds, thisAddOns, other.Database, otherAddOnsIds, itemAddOns, true)) return false;

            // Reached only when all attributes and both add-on sets matched.
            return true;
        }

    }
}
