/*
 * Represents one IfcCourseType record in an IfcDatabase, adding a PredefinedType enum entry to the
 * attributes handled by IfcBuiltElementType. Objects come from three places: Spawn makes a new
 * record with a fresh id, TryCourseTypeFromIfcString builds one from the split fields of a text
 * record, and AddCopyTo rebuilds one in another database with its references remapped. All three
 * go through the public constructor, which computes a content hash and registers the object.
 * SameContent, ComputeContentHash, DeepHash and DeepEquals cover the same attributes and leave out
 * GlobalId and OwnerHistory, so adding a field to one of them means adding it to the others.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

// WARNING - GENERATED CODE
namespace NotIfc.Ifc4x3Add2
{
    // Defining type : IfcCourseType.class
    public sealed class IfcCourseType : IfcBuiltElementType
    {
        //Attributes 
        public readonly Entry<IfcCourseTypeEnum> PredefinedType;

        /// <summary>
        /// Returns the fixed class identifier of this entity, the same value for every
        /// IfcCourseType instance.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCourseType;
        }

        /// <summary>
        /// The content hash is computed from the attributes before chaining to the private
        /// constructor, and AddToDatabase runs only after that constructor's body, so
        /// PredefinedType is already set when the object is registered.
        /// </summary>
        public IfcCourseType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCourseTypeEnum> predefinedType_10) 
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // Every object built through this constructor is registered, including one produced
            // from a record that failed to parse.
            AddToDatabase();
        }

        /// <summary>
        /// Hands all inherited attributes and the precomputed hash to the base type and stores only
        /// PredefinedType itself; it does not register the object, so it is only reached through
        /// the public constructor.
        /// </summary>
        private IfcCourseType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCourseTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
             PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates a brand-new record in db under the next free numeric id.
        /// </summary>
        public static IfcCourseType Spawn(IfcDatabase db,
            QGuid globalId_1, 
            Entry<IfcId> ownerHistory_2, 
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> applicableOccurrence_5, 
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
            Entry<IfcId> tag_8, 
            Entry<IfcId> elementType_9, 
            Entry<IfcCourseTypeEnum> predefinedType_10) 
        {
            // A GlobalId may appear at most once per database, so a duplicate throws before any
            // object is built or any id is taken.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) {
                throw new Exception("IfcCourseType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The id is one above the current maximum; if the largest id in db is 41, the new
            // record gets 42.
            return new IfcCourseType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Builds an object from the split field strings of one text record, where data[1] to
        /// data[9] hold the attributes that follow the GlobalId; data[0] is not read because the
        /// GlobalId arrives separately as globalId_1. The bool in the result is false if any field
        /// failed, but the object is built and registered either way.
        /// </summary>
        public static (bool, IfcBase) TryCourseTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Starts true and is only ever cleared, so one bad field is enough to report failure.
            var success = true;
            // IfcRoot
            // IfcTypeObject
            // IfcTypeProduct
            // IfcElementType
            // IfcBuiltElementType
            var s1 = (1 < data.Count) ? data[1] : "$"; // ownerHistory_2
            // Each field follows the same pattern: an index past data.Count has already become
            // "$", the IFC text marker for an unset value, so a short list reads as unset
            // attributes instead of throwing; a parse failure logs an error, clears success and
            // substitutes an entry flagged DataEntry.Null.
            if (!ImportIO.TryFromIfcString(s1, out Entry<IfcId> ownerHistory_2)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCourseType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s1);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var s2 = (2 < data.Count) ? data[2] : "$"; // name_3
            if (!ImportIO.TryFromIfcString(s2, out Entry<IfcId> name_3)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCourseType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s2);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var s3 = (3 < data.Count) ? data[3] : "$"; // description_4
            if (!ImportIO.TryFromIfcString(s3, out Entry<IfcId> description_4)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCourseType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s3);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var s4 = (4 < data.Count) ? data[4] : "$"; // applicableOccurrence_5
            if (!ImportIO.TryFromIfcString(s4, out Entry<IfcId> applicableOccurrence_5)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCourseType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s4);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var s5 = (5 < data.Count) ? data[5] : "$"; // hasPropertySets_6
            if (!ImportIO.TryFromIfcString(s5, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCourseType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s5);
                // Collection attributes fall back to ImportIO.EmptyIfcIdCollection instead of a
                // null reference.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            var s6 = (6 < data.Count) ? data[6] : "$"; // representationMaps_7
            if (!ImportIO.TryFromIfcString(s6, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCourseType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s6);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            var s7 = (7 < data.Count) ? data[7] : "$"; // tag_8
            if (!ImportIO.TryFromIfcString(s7, out Entry<IfcId> tag_8)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCourseType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s7);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var s8 = (8 < data.Count) ? data[8] : "$"; // elementType_9
            if (!ImportIO.TryFromIfcString(s8, out Entry<IfcId> elementType_9)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCourseType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s8);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var s9 = (9 < data.Count) ? data[9] : "$"; // predefinedType_10
            if (!ImportIO.TryFromIfcString(s9, out Entry<IfcCourseTypeEnum> predefinedType_10)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCourseType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcCourseTypeEnum> from " + s9);
                // The enum fallback pairs DataEntry.Null with IfcCourseTypeEnum.NULL.
                predefinedType_10 = new Entry<IfcCourseTypeEnum>(DataEntry.Null, IfcCourseTypeEnum.NULL);
            }

            // Parsing never stops early, so every bad field of the record is logged before the
            // object is returned.
            return (success, new IfcCourseType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        /** This object as an Ifc syntax string. */
        public override string ToString()
        {
            // IfcRoot
            // IfcTypeObject
            // IfcTypeProduct
            // IfcElementType
            // IfcBuiltElementType
            // IfcCourseType
            return IfcId.ToIfcString() + "= IFCCOURSETYPE("
                + this.GlobalId.ToIfcString() + ","
                + this.OwnerHistory.ToIfcString() + ","
                + this.Name.SelectToIfcString(this.Database) + ","
                + this.Description.SelectToIfcString(this.Database) + ","
                + this.ApplicableOccurrence.SelectToIfcString(this.Database) + ","
                + this.HasPropertySets.ToIfcString() + ","
                + this.RepresentationMaps.ToIfcString() + ","
                + this.Tag.SelectToIfcString(this.Database) + ","
                + this.ElementType.SelectToIfcString(this.Database) + ","
                + this.PredefinedType.ToIfcString()
                + ");";
        }

        /// <summary>
        /// Yields exactly the ids the base type reports; PredefinedType is an enum entry and holds
        /// no reference to add.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // IfcRoot
            // IfcTypeObject
            // IfcTypeProduct
            // IfcElementType
            // IfcBuiltElementType
            // IfcCourseType
            foreach (IfcId id in base.ReferencedIfcIds()) {
                yield return id;
            }
        }

        /// <summary>
        /// Rebuilds this record inside other, translating this object's own id and every id-bearing
        /// attribute through map while keeping the same GlobalId.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // IfcRoot
            var id = this.IfcId.IfcIdCopy(map); // in IfcRoot
            // IfcTypeObject
            // IfcTypeProduct
            // IfcElementType
            // IfcBuiltElementType
            // IfcCourseType
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map); // in IfcRoot
            var name_3 = Name.IfcIdCopy(map); // in IfcRoot
            var description_4 = Description.IfcIdCopy(map); // in IfcRoot
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map); // in IfcTypeObject
            var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map); // in IfcTypeObject
            var representationMaps_7 =  RepresentationMaps.IfcIdCopy(map); // in IfcTypeProduct
            var tag_8 = Tag.IfcIdCopy(map); // in IfcElementType
            var elementType_9 = ElementType.IfcIdCopy(map); // in IfcBuiltElementType
            // PredefinedType holds no id, so it is copied unchanged.
            var predefinedType_10 = PredefinedType; // in IfcCourseType
            // The public constructor registers the new object in other; nothing is returned to the
            // caller.
            new IfcCourseType(other, id, this.GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Identity-level equality: the same GlobalId and OwnerHistory plus everything SameContent
        /// compares.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null && item is IfcCourseType x2) {
                // GlobalId and OwnerHistory are checked first, and SameContent runs only if both
                // match.
                if(this.GlobalId == x2.GlobalId && this.OwnerHistory == x2.OwnerHistory) {
                    return SameContent(x2);
                }
            }
            return false;
        }

        /// <summary>
        /// Compares only the descriptive attributes, so two records with different GlobalIds or
        /// owner histories can still have the same content.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // HasPropertySets is compared with ContentEqualsExpressSet and RepresentationMaps with
            // ContentEquals, matching the AddExpressSet versus Add split in ComputeContentHash.
            if (item != null && item is IfcCourseType x2) {
                // IfcRoot
                // IfcTypeObject
                // IfcTypeProduct
                // IfcElementType
                // IfcBuiltElementType
                // IfcCourseType
                if( this.Name == x2.Name
                    && this.Description == x2.Description
                    && this.ApplicableOccurrence == x2.ApplicableOccurrence
                    && this.HasPropertySets.ContentEqualsExpressSet(x2.HasPropertySets)
                    && this.RepresentationMaps.ContentEquals(x2.RepresentationMaps) // in IfcTypeProduct
                    && this.Tag == x2.Tag
                    && this.ElementType == x2.ElementType
                    && this.PredefinedType == x2.PredefinedType
                    ) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Hashes exactly the attributes SameContent compares, in the same order, and leaves out
        /// GlobalId and OwnerHistory just as SameContent does.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCourseTypeEnum> predefinedType_10)
        {
            var hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(applicableOccurrence_5);
            // HasPropertySets goes through the ExpressSet variant here, as it does in SameContent,
            // DeepHash and DeepEquals.
            hash.AddExpressSet(hasPropertySets_6);
            hash.Add(representationMaps_7);
            hash.Add(tag_8);
            hash.Add(elementType_9);
            // The enum adds its Data flag first and its value only when Data is Value, so an unset
            // entry hashes the same whatever value it carries.
            hash.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) hash.Add((byte)predefinedType_10.Value);
            return hash.Inverse;
        }

        //Deep equality functions
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Hashes each attribute by following its references through Database with AddDeepHash,
        /// then folds in a hash of the add-on ids recorded for this object in addOns.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            // IfcRoot
            // IfcTypeObject
            // IfcTypeProduct
            // IfcElementType
            // IfcBuiltElementType
            // IfcCourseType
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
            // HasPropertySets again takes the ExpressSet path, matching DeepEquals.
            hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            hash.AddDeepHash(Database, RepresentationMaps, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            hash.AddDeepHash(Database, ElementType, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
            // When addOns is null or has no entry for this IfcId, thisAddOns is null and that null
            // list is what gets hashed.
            var thisAddOns = (null != addOns) && addOns.TryGetValue(IfcId, out List<IfcId> found) ? found : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Walks the same attributes in the same order as DeepHash, returning false at the first
        /// mismatch, then compares the add-on lists of both objects.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // IfcRoot
            // IfcTypeObject
            // IfcTypeProduct
            // IfcElementType
            // IfcBuiltElementType
            // IfcCourseType
            var x2 = item as IfcCourseType;
            // Null or any other entity type is never deep-equal.
            if (x2 == null) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x2.Database, x2.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x2.Database, x2.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, x2.Database, x2.ApplicableOccurrence, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, x2.Database, x2.HasPropertySets, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, x2.Database, x2.RepresentationMaps, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, x2.Database, x2.Tag, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, x2.Database, x2.ElementType, itemAddOns)) return false;
            // PredefinedType holds no reference, so a direct entry comparison is enough.
            if (PredefinedType != x2.PredefinedType) return false;
            // Each side looks up its add-on list in its own dictionary under its own IfcId, since
            // the two objects may sit in different databases.
            var thisList = (null != thisAddOns) && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisFound) ? thisFound : null;
            var itemList = (null != itemAddOns) && itemAddOns.TryGetValue(x2.IfcId, out List<IfcId> itemFound) ? itemFound : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, x2.Database, itemList, itemAddOns, true);
        }

    }
}
