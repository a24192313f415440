/*
 * Models a valve type record in an IFC2x3 object database. It holds the inherited root, object and
 * type attributes plus a predefined-type enum, and it can build itself from parsed text fields,
 * write itself back as one text line, copy itself into another database, and compare or hash
 * itself. Spawn, the parser and AddCopyTo all end in the public constructor, which computes a
 * CRC-based content hash and then registers the object with its database. That hash covers every
 * attribute except the global id and owner history. SameContent, ComputeContentHash, DeepHash and
 * DeepEquals all cover the same eight attributes in the same order, so a change to one of them
 * needs a matching change in the others.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc
{
    namespace Ifc2x3
    {
        public sealed class IfcValveType : IfcFlowControllerType
        {
            /// <summary>
            /// Held as an Entry so it can record a Null or unset state as well as a value. When
            /// parsing fails it becomes a Null entry carrying IfcValveTypeEnum.NULL.
            /// </summary>
            public readonly Entry<IfcValveTypeEnum> PredefinedType;

            public override IfcClassId ClassId()
            {
                return IfcClassId.IfcValveType;
            }

            // Explicit
            public IfcValveType(
                IfcDatabase database,
                IfcId id,
                // IfcRoot
                QGuid globalId_1,
                Entry<IfcId> ownerHistory_2,
                Entry<IfcId> name_3,
                Entry<IfcId> description_4,
                // IfcObject
                Entry<IfcId> applicableOccurrence_5,
                Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
                // IfcObjectType
                Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
                Entry<IfcId> tag_8,
                // IfcTypeObject
                Entry<IfcId> elementType_9,
                // IfcValveType
                Entry<IfcValveTypeEnum> predefinedType_10) : this(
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
            {
                // Registration happens only after the private constructor has assigned
                // PredefinedType, so the database never receives a half-initialised object.
                AddToDatabase();
            }

            /// <summary>
            /// Takes an already computed hash and passes it up with the inherited attributes. It
            /// does not register the object itself, so the public constructor decides when that
            /// happens.
            /// </summary>
            IfcValveType(
                IfcDatabase database,
                IfcId id,
                // IfcRoot
                QGuid globalId_1,
                Entry<IfcId> ownerHistory_2,
                Entry<IfcId> name_3,
                Entry<IfcId> description_4,
                // IfcObject
                Entry<IfcId> applicableOccurrence_5,
                Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
                // IfcObjectType
                Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
                Entry<IfcId> tag_8,
                // IfcTypeObject
                Entry<IfcId> elementType_9,
                // IfcValveType
                Entry<IfcValveTypeEnum> predefinedType_10,
                uint contentHash) : base(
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
                PredefinedType = predefinedType_10;
            }

            // Static spawn method
            public static IfcValveType Spawn(
                IfcDatabase db,
                // IfcRoot
                QGuid globalId_1,
                Entry<IfcId> ownerHistory_2,
                Entry<IfcId> name_3,
                Entry<IfcId> description_4,
                // IfcObject
                Entry<IfcId> applicableOccurrence_5,
                Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
                // IfcObjectType
                Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
                Entry<IfcId> tag_8,
                // IfcTypeObject
                Entry<IfcId> elementType_9,
                // IfcValveType
                Entry<IfcValveTypeEnum> predefinedType_10)
            {
                // Global ids must be unique within a database. A second spawn with the same guid
                // throws instead of handing back the existing object.
                if (db.GetIfcIdForGuid(globalId_1).HasValue)
                {
                    throw new Exception("IfcValveType.Spawn : database already contains guid " + globalId_1.IfcGuid);
                }
                // The new id is one above the current maximum; for example, with a maximum of 41
                // the new object gets 42. The public constructor then hashes and registers it.
                return new IfcValveType(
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
            /// data holds the raw attribute strings in file order. Index 0 is the global id, which
            /// the caller has already decoded into globalId_1, so reading starts at index 1.
            /// Missing trailing fields are read as "$".
            /// </summary>
            public static (bool, IfcBase) TryValveTypeFromIfcString(
                IfcDatabase database,
                IfcId id,
                // IfcRoot
                QGuid globalId_1,
                List<string> data)
            {
                // IfcRoot
                // globalId : QGuid -- passed in
                string field = 1 < data.Count ? data[1] : "$";
                // Stays true only if all nine fields parse. Each failure clears it but parsing
                // carries on, so every bad field gets its own error message.
                bool successful = true;
                bool success_2 = ImportIO.TryFromIfcString(field, out Entry<IfcId> ownerHistory_2);
                if (!success_2)
                {
                    successful = false;
                    Messages.Handle(Messages.Type.ERROR, "IfcValveType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + field);
                    // A Null entry holding a Null id keeps the object constructible after a parse
                    // error.
                    ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                field = 2 < data.Count ? data[2] : "$";
                bool success_3 = ImportIO.TryFromIfcString(field, out Entry<IfcId> name_3);
                if (!success_3)
                {
                    successful = false;
                    Messages.Handle(Messages.Type.ERROR, "IfcValveType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + field);
                    name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                field = 3 < data.Count ? data[3] : "$";
                bool success_4 = ImportIO.TryFromIfcString(field, out Entry<IfcId> description_4);
                if (!success_4)
                {
                    successful = false;
                    Messages.Handle(Messages.Type.ERROR, "IfcValveType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + field);
                    description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                // IfcObject
                field = 4 < data.Count ? data[4] : "$";
                // The same pattern repeats for each attribute: read the field or "$", try to parse
                // it, and on failure log the error, clear the flag and substitute a Null entry.
                bool success_5 = ImportIO.TryFromIfcString(field, out Entry<IfcId> applicableOccurrence_5);
                if (!success_5)
                {
                    successful = false;
                    Messages.Handle(Messages.Type.ERROR, "IfcValveType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + field);
                    applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                field = 5 < data.Count ? data[5] : "$";
                bool success_6 = ImportIO.TryFromIfcString(field, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6);
                if (!success_6)
                {
                    successful = false;
                    Messages.Handle(Messages.Type.ERROR, "IfcValveType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + field);
                    // Collection fields fall back to an empty id collection rather than a null
                    // one, so later hashing and comparison still have a collection to work on.
                    hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
                }
                // IfcObjectType
                field = 6 < data.Count ? data[6] : "$";
                bool success_7 = ImportIO.TryFromIfcString(field, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7);
                if (!success_7)
                {
                    successful = false;
                    Messages.Handle(Messages.Type.ERROR, "IfcValveType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + field);
                    representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
                }
                field = 7 < data.Count ? data[7] : "$";
                bool success_8 = ImportIO.TryFromIfcString(field, out Entry<IfcId> tag_8);
                if (!success_8)
                {
                    successful = false;
                    Messages.Handle(Messages.Type.ERROR, "IfcValveType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + field);
                    tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                // IfcTypeObject
                field = 8 < data.Count ? data[8] : "$";
                bool success_9 = ImportIO.TryFromIfcString(field, out Entry<IfcId> elementType_9);
                if (!success_9)
                {
                    successful = false;
                    Messages.Handle(Messages.Type.ERROR, "IfcValveType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + field);
                    elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                // IfcValveType
                field = 9 < data.Count ? data[9] : "$";
                // Index 9 holds the last attribute. A list with only 9 strings reaches here with
                // "$".
                bool success_10 = ImportIO.TryFromIfcString(field, out Entry<IfcValveTypeEnum> predefinedType_10);
                if (!success_10)
                {
                    successful = false;
                    Messages.Handle(Messages.Type.ERROR, "IfcValveType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcValveTypeEnum> from " + field);
                    predefinedType_10 = new Entry<IfcValveTypeEnum>(DataEntry.Null, IfcValveTypeEnum.NULL);
                }
                // The object is built and registered even when successful is false. The flag is
                // the caller's only sign that defaults were substituted.
                return (successful,
                                    new IfcValveType(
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

            public override string ToString()
            {
                // Writes the attributes in the same order the parser reads them, separated by
                // commas. Name, Description, ApplicableOccurrence, Tag and ElementType go through
                // SelectToIfcString with the database. OwnerHistory and both collections use plain
                // ToIfcString.
                return this.IfcId.ToIfcString() + "= IFCVALVETYPE(" +
                GlobalId.ToIfcString() + "," +
                OwnerHistory.ToIfcString() + "," +
                Name.SelectToIfcString(Database) + "," +
                Description.SelectToIfcString(Database) + "," +
                ApplicableOccurrence.SelectToIfcString(Database) + "," +
                HasPropertySets.ToIfcString() + "," +
                RepresentationMaps.ToIfcString() + "," +
                Tag.SelectToIfcString(Database) + "," +
                ElementType.SelectToIfcString(Database) + "," +
                PredefinedType.ToIfcString() +
                ");";
            }

            public override IEnumerable<IfcId> ReferencedIfcIds()
            {
                // PredefinedType is an enum and references no other object, so only the inherited
                // references are reported.
                return base.ReferencedIfcIds();
            }

            /// <summary>
            /// Translates this object's id and every reference attribute through map. GlobalId and
            /// PredefinedType are copied unchanged. The public constructor recomputes the hash from
            /// the remapped ids and registers the copy in other, so nothing needs to be returned.
            /// </summary>
            public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
            {
                // Setting up the to be copied parameters
                // IfcBase
                IfcId id_new = this.IfcId.IfcIdCopy(map);
                // IfcRoot
                Entry<IfcId> ownerHistory_2_new = OwnerHistory.IfcIdCopy(map);
                Entry<IfcId> name_3_new = Name.IfcIdCopy(map);
                Entry<IfcId> description_4_new = Description.IfcIdCopy(map);
                // IfcObject
                Entry<IfcId> applicableOccurrence_5_new = ApplicableOccurrence.IfcIdCopy(map);
                Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6_new = HasPropertySets.IfcIdCopy(map);
                // IfcObjectType
                Entry<ReadOnlyCollection<IfcId>> representationMaps_7_new = RepresentationMaps.IfcIdCopy(map);
                Entry<IfcId> tag_8_new = Tag.IfcIdCopy(map);
                // IfcTypeObject
                Entry<IfcId> elementType_9_new = ElementType.IfcIdCopy(map);

                new IfcValveType(
                    other,
                    id_new,
                    // IfcRoot
                    this.GlobalId,
                    ownerHistory_2_new,
                    name_3_new,
                    description_4_new,
                    // IfcObject
                    applicableOccurrence_5_new,
                    hasPropertySets_6_new,
                    // IfcObjectType
                    representationMaps_7_new,
                    tag_8_new,
                    // IfcTypeObject
                    elementType_9_new,
                    // IfcValveType
                    PredefinedType
                    );
            }

            public override bool SameData(IIfcBase item)
            {
                // Stricter than SameContent: the GlobalId and OwnerHistory, which the content hash
                // leaves out, must also match.
                if (!(item is null) && item is IfcValveType item_2)
                {
                    if (this.GlobalId == item_2.GlobalId)
                    {
                        if (this.OwnerHistory == item_2.OwnerHistory)
                        {
                            return SameContent(item_2);
                        }
                    }
                }
                return false;
            }

            public override bool SameContent(IIfcBase item)
            {
                if (!(item is null) && item is IfcValveType item_2)
                {
                    // HasPropertySets uses the express-set comparison while RepresentationMaps
                    // uses ContentEquals. This mirrors AddExpressSet versus Add in
                    // ComputeContentHash, keeping equal content and equal hashes in step.
                    return this.Name == item_2.Name
                        && this.Description == item_2.Description
                        && this.ApplicableOccurrence == item_2.ApplicableOccurrence
                        && this.HasPropertySets.ContentEqualsExpressSet(item_2.HasPropertySets)
                        && this.RepresentationMaps.ContentEquals(item_2.RepresentationMaps)
                        && this.Tag == item_2.Tag
                        && this.ElementType == item_2.ElementType
                        && this.PredefinedType == item_2.PredefinedType;
                }
                return false;
            }

            /// <summary>
            /// Feeds the eight content attributes into a CRC32 in a fixed order and returns
            /// c.Inverse. Two objects that differ only in GlobalId or OwnerHistory therefore get
            /// the same hash.
            /// </summary>
            static uint ComputeContentHash(
                Entry<IfcId> name_3,
                Entry<IfcId> description_4,
                Entry<IfcId> applicableOccurrence_5,
                Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
                Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
                Entry<IfcId> tag_8,
                Entry<IfcId> elementType_9,
                Entry<IfcValveTypeEnum> predefinedType_10)
            {
                Crc32 c = new Crc32();
                // name_3
                c.Add(name_3);
                // description_4
                c.Add(description_4);
                // applicableOccurrence_5
                c.Add(applicableOccurrence_5);
                //hasPropertySets_6
                c.AddExpressSet(hasPropertySets_6);
                // representationMaps_7
                c.Add(representationMaps_7);
                // tag_8
                c.Add(tag_8);
                // elementType_9
                c.Add(elementType_9);
                // predefinedType_10
                c.Add((Byte)predefinedType_10.Data);
                // The enum value byte is added only when the entry holds a value. A Null entry
                // contributes just its state byte, so its placeholder enum never affects the hash.
                if (predefinedType_10.Data == DataEntry.Value)
                {
                    c.Add((Byte)predefinedType_10.Value);
                }
                // return
                return c.Inverse;
            }

            public override IEnumerable<IfcId> AddOnTo()
            {
                // Reports no objects that this one attaches to.
                return Enumerable.Empty<IfcId>();
            }

            /// <summary>
            /// Uses the same attribute order as ComputeContentHash. Reference attributes go through
            /// AddDeepHash with the Database and addOns instead of hashing the raw ids.
            /// </summary>
            public override uint DeepHash(
                Dictionary<IfcId, List<IfcId>> addOns,
                bool callAsAddOn)
            {
                // Set up CRC
                Crc32 crc = new Crc32();
                // IfcRoot - name_3
                crc.AddDeepHash(Database, Name, addOns);
                // IfcRoot - description_4
                crc.AddDeepHash(Database, Description, addOns);
                // IfcObject - applicableOccurrence_5
                crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
                // IfcObject - hasPropertySets_6
                crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
                // IfcObjetcType - representationMaps_7
                crc.AddDeepHash(Database, RepresentationMaps, addOns);
                // IfcObjetcType - tag_8
                crc.AddDeepHash(Database, Tag, addOns);
                // IfcTypeObject - elementType_9
                crc.AddDeepHash(Database, ElementType, addOns);
                // IfcValveType - predefinedType_10
                crc.Add((Byte)PredefinedType.Data);
                if (PredefinedType.Data == DataEntry.Value)
                {
                    // As in the content hash, the enum byte is added only when PredefinedType
                    // holds a value.
                    crc.Add((Byte)PredefinedType.Value);
                }
                // AddOn
                List<IfcId> addOnIds = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> value) ? value : null;
                // addOns is keyed by object id. When the dictionary is null or has no entry for
                // this id, a null list is hashed in the add-on position.
                crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
                // Return CRC
                return crc.Inverse;
            }

            /// <summary>
            /// Checks the attributes in the same order as DeepHash and returns false at the first
            /// mismatch.
            /// </summary>
            public override bool DeepEquals(
                    Dictionary<IfcId, List<IfcId>> thisAddOns,
                    IIfcBase item,
                    Dictionary<IfcId, List<IfcId>> itemAddOns,
                    bool callAsAddOn)
            {
                // Handle null
                if (item is null)
                {
                    return false;
                }
                if (!(item is IfcValveType item_2))
                {
                    return false;
                }
                // IfcRoot - name_3
                if (!Database.DeepEquals(Name, thisAddOns, item_2.Database, item_2.Name, itemAddOns))
                {
                    return false;
                }
                // IfcRoot - description_4
                if (!Database.DeepEquals(Description, thisAddOns, item_2.Database, item_2.Description, itemAddOns))
                {
                    return false;
                }
                // IfcObject - applicableOccurrence_5
                if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, item_2.Database, item_2.ApplicableOccurrence, itemAddOns))
                {
                    return false;
                }
                // IfcObject - hasPropertySets_6
                if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, item_2.Database, item_2.HasPropertySets, itemAddOns))
                {
                    return false;
                }
                // IfcObjetcType - representationMaps_7
                if (!Database.DeepEquals(RepresentationMaps, thisAddOns, item_2.Database, item_2.RepresentationMaps, itemAddOns))
                {
                    return false;
                }
                // IfcObjetcType - tag_8
                if (!Database.DeepEquals(Tag, thisAddOns, item_2.Database, item_2.Tag, itemAddOns))
                {
                    return false;
                }
                // IfcTypeObject - elementType_9
                if (!Database.DeepEquals(ElementType, thisAddOns, item_2.Database, item_2.ElementType, itemAddOns))
                {
                    return false;
                }
                // IfcValveType - predefinedType_10
                if (PredefinedType != item_2.PredefinedType)
                {
                    // PredefinedType holds no references, so it is compared directly.
                    return false;
                }
                // AddOns
                List<IfcId> thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisValue) ? thisValue : null;
                List<IfcId> itemAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(item_2.IfcId, out List<IfcId> itemValue) ? itemValue : null;
                // Each side looks up its add-on list in its own dictionary under its own id,
                // because the two objects may sit in different databases with different ids.
                return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, item_2.Database, itemAddOnIds, itemAddOns, true);
            }
        }
    }
}
