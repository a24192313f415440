/*
 * Models a junction box type, whose only attribute of its own is the PredefinedType enum on top of
 * the flow-fitting-type base. Identity comes from GlobalId. Spawn refuses a guid that is already
 * in the database and always creates a new entity; it never reuses one with equal content. The
 * content hash, SameContent, DeepHash and DeepEquals all leave out GlobalId and OwnerHistory, and
 * SameData adds those two back in. HasPropertySets is handled with the ExpressSet variants
 * throughout, while RepresentationMaps uses the plain ones. The parser receives the guid
 * separately from the other fields. AddCopyTo remaps every reference through a shared map and
 * keeps the guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Sealed, so the hash-taking constructor is private and none of the comparisons check ClassId.
    /// </summary>
    public sealed class IfcJunctionBoxType : IfcFlowFittingType
    {
        /// <summary>
        /// Holds DataEntry.Null with the NULL member when the parser cannot read the field.
        /// </summary>
        public readonly Entry<IfcJunctionBoxTypeEnum> PredefinedType;
        public override IfcClassId ClassId() { return IfcClassId.IfcJunctionBoxType; }
        /// <summary>
        /// The hash covers name through predefinedType but not globalId_1 or ownerHistory_2. Two
        /// types that differ only in guid or owner history therefore get the same content hash. The
        /// constructor calls AddToDatabase after chaining.
        /// </summary>
        public IfcJunctionBoxType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcJunctionBoxTypeEnum> predefinedType_10) : 
                this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        { 
            AddToDatabase(); 
        }
        /// <summary>
        /// Only the public constructor calls this; it stores PredefinedType and passes everything
        /// else to the base.
        /// </summary>
        private IfcJunctionBoxType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcJunctionBoxTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>Creates a new instance of type <see cref="IfcJunctionBoxType"/>
        ///  The <see cref="IfcJunctionBoxType"/> must not exists in the database (its GlobalId must be unique).
        ///  A new instance is created and added to the database.</summary>
        public static IfcJunctionBoxType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcJunctionBoxTypeEnum> predefinedType_10)
        {
            // Throws before any id is allocated, so a failed call leaves the database unchanged.
            // For example, a second Spawn with the same guid throws and reports the guid.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcJunctionBoxType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum, and the public constructor registers the
            // entity.
            return new IfcJunctionBoxType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>Tries reading an instance of <see cref="IfcJunctionBoxType"/> from an ifc string. Expects IfcId ( GlobalId, OwnerHistory, Name, Description, ApplicableOccurrence, HasPropertySets, RepresentationMaps, Tag, ElementType, PredefinedType ) as the data.</summary>
        public static (bool, IfcBase) TryJunctionBoxTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            // A failed field sets this to false, logs an error and substitutes a Null entry, so an
            // entity is always built and returned.
            bool parsed = true;
            // OwnerHistory
            string p = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<NotIfc.IfcId> ownerHistory_2))
            {
                parsed = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcJunctionBoxType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p);
                ownerHistory_2 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Name
            p = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<NotIfc.IfcId> name_3))
            {
                parsed = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcJunctionBoxType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p);
                name_3 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Description
            p = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<NotIfc.IfcId> description_4))
            {
                parsed = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcJunctionBoxType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p);
                description_4 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
            }

            // ApplicableOccurrence
            p = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<NotIfc.IfcId> applicableOccurrence_5))
            {
                parsed = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcJunctionBoxType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p);
                applicableOccurrence_5 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
            }

            // HasPropertySets
            p = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6))
            {
                parsed = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcJunctionBoxType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + p);
                // A collection fallback is marked Null but carries ImportIO.EmptyIfcIdCollection
                // as its value, not null.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<NotIfc.IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            // RepresentationMaps
            p = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7))
            {
                parsed = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcJunctionBoxType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + p);
                representationMaps_7 = new Entry<ReadOnlyCollection<NotIfc.IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            // Tag
            p = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<NotIfc.IfcId> tag_8))
            {
                parsed = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcJunctionBoxType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p);
                tag_8 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
            }

            // ElementType
            p = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<NotIfc.IfcId> elementType_9))
            {
                parsed = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcJunctionBoxType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p);
                elementType_9 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
            }

            // PredefinedType
            p = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<NotIfc.Ifc2x3.IfcJunctionBoxTypeEnum> predefinedType_10))
            {
                parsed = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcJunctionBoxType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcJunctionBoxTypeEnum> from " + p);
                predefinedType_10 = new Entry<NotIfc.Ifc2x3.IfcJunctionBoxTypeEnum>(DataEntry.Null, IfcJunctionBoxTypeEnum.NULL);
            }
            // Built through the public constructor, so the entity is registered even when parsed
            // is false.
            return (parsed, new IfcJunctionBoxType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        /// <summary>Serialization as step spf format</summary>
        public override string ToString()
        {
            // GlobalId is written first with its own ToIfcString. Name, Description,
            // ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the
            // Database; OwnerHistory, the two collections and the enum use ToIfcString.
            return IfcId.ToIfcString() + "= IFCJUNCTIONBOXTYPE("
                + GlobalId.ToIfcString() + ","
                + ImportIO.ToIfcString(OwnerHistory) + ","
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(Description, Database) + ","
                + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
                + ImportIO.ToIfcString(HasPropertySets) + ","
                + ImportIO.ToIfcString(RepresentationMaps) + ","
                + ImportIO.SelectToIfcString(Tag, Database) + ","
                + ImportIO.SelectToIfcString(ElementType, Database) + ","
                + ImportIO.ToIfcString(PredefinedType)
                + ");";
        }

        /// <summary>IfcId values of all IFC entities referenced from this entity.</summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Adds nothing of its own, because PredefinedType is an enum rather than a reference.
            return base.ReferencedIfcIds();
        }

        /// <summary>Add copy of this entity to a database. References are added accordingly to map or added as default if entity does not exist in map. Added entry is saved to map.</summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // All seven references and both collections are translated through map. GlobalId and
            // PredefinedType are copied unchanged, so the copy in other keeps the same guid.
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            var elementType_9 = ElementType.IfcIdCopy(map);
            var _ = new IfcJunctionBoxType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }

        /// <summary>Pointers to same data</summary>
        public override bool SameData(IIfcBase item)
        {
            // Requires equal GlobalId and OwnerHistory before comparing content, which is what
            // separates SameData from SameContent here.
            if (item is IfcJunctionBoxType it)
            {
                if (GlobalId == it.GlobalId)
                {
                    if (OwnerHistory == it.OwnerHistory)
                    {
                        return SameContent(it);
                    }
                }
            }
            return false;
        }

        /// <summary>Equals ignoring identity, for example Guid</summary>
        public override bool SameContent(IIfcBase item)
        {
            // The type pattern alone suffices because the class is sealed. GlobalId and
            // OwnerHistory are left out so that entities differing only in identity compare equal.
            if (item is IfcJunctionBoxType it)
            {
                if (Name == it.Name)
                {
                    if (Description == it.Description)
                    {
                        if (ApplicableOccurrence == it.ApplicableOccurrence)
                        {
                            // HasPropertySets uses the set comparison, while RepresentationMaps on
                            // the next check uses ContentEquals.
                            if (HasPropertySets.ContentEqualsExpressSet(it.HasPropertySets))
                            {
                                if (RepresentationMaps.ContentEquals(it.RepresentationMaps))
                                {
                                    if (Tag == it.Tag)
                                    {
                                        if (ElementType == it.ElementType)
                                        {
                                            if (PredefinedType == it.PredefinedType)
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>Compute static hash for data. </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcJunctionBoxTypeEnum> predefinedType_10)
        {
            // Folds in the same fields SameContent compares and in the same order, so entities
            // that SameContent finds equal also get equal hashes. HasPropertySets uses
            // AddExpressSet to match ContentEqualsExpressSet.
            var hash = new Obtevia.Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(applicableOccurrence_5);
            hash.AddExpressSet(hasPropertySets_6);
            hash.Add(representationMaps_7);
            hash.Add(tag_8);
            hash.Add(elementType_9);
            // The enum's Data state is always added, and its value only when the state is Value.
            // All Null entries hash alike.
            hash.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) hash.Add((byte)predefinedType_10.Value);
            return hash.Inverse;
        }

        /// <summary>Returns all aggregations and also AddOn'd items in schema defined order.</summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            // Adds nothing, because this entity carries no aggregations or add-on items.
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        /// <summary>Computes hash code for comparing and grouping entities in deep comparison of databases. Ignores attributes like Guid and ownership entries. AddOns are entities that as base are not subject to comparison but rather are added to another item before comparison.</summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Resolves each reference through AddDeepHash against the Database and addOns rather
            // than hashing raw ids. GlobalId and OwnerHistory are skipped, as in the content hash.
            var hash = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
            // Uses the ExpressSet variant to match DeepEqualsExpressSet in DeepEquals.
            ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
            // Null when addOns is null or holds nothing for this IfcId. The hash of this entity's
            // own add-ons, as a set, is added last.
            var itemAddOns = (null != addOns && addOns.TryGetValue(IfcId, out List<IfcId> theseAddOns)) ? theseAddOns : null;
            hash.Add(Database.DeepHashExpressSet(itemAddOns, addOns, true));
            return hash.Inverse;
        }

        /// <summary>Comparing contents of aggregated items recursively.</summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            IfcJunctionBoxType it = item as IfcJunctionBoxType;
            if (it is null) return false;
            // References are compared across the two databases field by field, in the same order
            // as DeepHash, and the first mismatch returns false.
            if (!Database.DeepEquals(Name, thisAddOns, it.Database, it.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, it.Database, it.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, it.Database, it.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, it.Database, it.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, it.Database, it.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, it.Database, it.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, it.Database, it.ElementType, itemAddOns)) return false;
            // The enum is compared by value with no database lookup, because it is not a
            // reference.
            if (PredefinedType != it.PredefinedType) return false;
            // Each side looks up its add-ons by its own id in its own dictionary. The final result
            // is whether those two lists are equal as sets.
            var thisItemAddOns = (null != thisAddOns && thisAddOns.TryGetValue(IfcId, out List<IfcId> tia)) ? tia : null;
            var itemItemAddOns = (null != itemAddOns && itemAddOns.TryGetValue(it.IfcId, out List<IfcId> ia)) ? ia : null;
            return Database.DeepEqualsExpressSet(thisItemAddOns, thisAddOns, it.Database, itemItemAddOns, itemAddOns, true);
        }

    }
}
