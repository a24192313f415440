/*
 * Holds one vibration isolator type record in an IfcDatabase: it parses the record from STEP
 * argument strings, writes it back as a STEP line, copies it into another database, and compares
 * or hashes it. Every construction path (Spawn, the parser and AddCopyTo) goes through the public
 * constructor. That constructor runs ComputeContentHash, hands the hash to the base through the
 * private constructor, and calls AddToDatabase once PredefinedType is set. Equality has three
 * strengths: SameContent ignores GlobalId and OwnerHistory, SameData adds them, and DeepEquals
 * follows references and add-on entities, with DeepHash as its matching hash.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html/ifcsharedbldgelements/lexical/ifcvibrationisolatortype.htm
    /// Object Hierarchy:IfcVibrationIsolatorType <- IfcDiscreteAccessoryType <- IfcElementComponentType <- IfcElementType <- IfcTypeProduct <- IfcTypeObject <- IfcRoot <- --ENTITY--
    /// </summary>
    public sealed class IfcVibrationIsolatorType : IfcDiscreteAccessoryType
    {
        /// <summary>
        /// This is the only field this class adds to its base. The Entry pairs a DataEntry state
        /// with the enum value, and both hashes read the value only when the state is
        /// DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcVibrationIsolatorTypeEnum> PredefinedType;
        public override IfcClassId ClassId() { return IfcClassId.IfcVibrationIsolatorType; }
        /// <summary>
        /// The content hash is computed from every field except GlobalId and OwnerHistory before
        /// base construction runs, so the stored hash covers exactly what SameContent compares.
        /// </summary>
        public IfcVibrationIsolatorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcVibrationIsolatorTypeEnum> predefinedType_10) :
            this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // Registration runs after the private constructor has assigned PredefinedType, so the
            // database never receives the entity with that field unset.
            AddToDatabase();
        }
        /// <summary>
        /// This constructor is private so no caller can pass a content hash that disagrees with the
        /// field values.
        /// </summary>
        IfcVibrationIsolatorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcVibrationIsolatorTypeEnum> predefinedType_10, uint contentHash) : 
            base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }
        public static IfcVibrationIsolatorType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcVibrationIsolatorTypeEnum> predefinedType_10)
        {
            // A GlobalId may occur only once per database; a duplicate throws before any id is
            // allocated.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcVibrationIsolatorType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one above the current maximum, e.g. #42 when the largest id is 41; the
            // addition is unchecked, so it raises no overflow exception.
            return new IfcVibrationIsolatorType(db, new IfcId(unchecked(db.MaxIfcId() + 1)), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }
        /// <summary>
        /// data[0] holds the GlobalId, which the caller has already parsed into globalId_1, so
        /// data[1] to data[9] supply the other attributes in schema order. A bad field is logged,
        /// replaced with a null entry and clears success, but parsing continues, so one call
        /// reports every bad field and still returns a constructed, registered entity.
        /// </summary>
        public static (bool success, IfcBase value) TryVibrationIsolatorTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            string s;
            // An absent trailing argument is read as "$", the STEP unset marker, so a short record
            // yields null entries instead of an index error.
            s = 1 < data.Count ? data[1] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcVibrationIsolatorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                // The fallback keeps the entity constructible: a DataEntry.Null state holding
                // IfcId.Null.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcVibrationIsolatorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcVibrationIsolatorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> applicableOccurrence_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcVibrationIsolatorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!s.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcVibrationIsolatorType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // Collection fields fall back to the shared empty id collection, so the entry
                // still holds a collection rather than null.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!s.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcVibrationIsolatorType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 7 < data.Count ? data[7] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcVibrationIsolatorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 8 < data.Count ? data[8] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> elementType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcVibrationIsolatorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 9 < data.Count ? data[9] : "$";
            if (!s.TryFromIfcString(out Entry<IfcVibrationIsolatorTypeEnum> predefinedType_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcVibrationIsolatorType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcVibrationIsolatorTypeEnum> from " + s);
                predefinedType_10 = new Entry<IfcVibrationIsolatorTypeEnum>(DataEntry.Null, IfcVibrationIsolatorTypeEnum.NULL);
            }
            // The result is false if any of the nine fields failed, yet the entity is built and
            // added to the database either way.
            return (success, new IfcVibrationIsolatorType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }
        /// <summary>
        /// Attributes are written in the order the parser reads them. Those written through
        /// SelectToIfcString take the database; OwnerHistory, both collections and the enum use
        /// plain ToIfcString.
        /// </summary>
        public override string ToString() { return IfcId.ToIfcString() + "= IFCVIBRATIONISOLATORTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");"; }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // This class declares no id-valued field of its own, so it adds nothing to the
            // inherited references.
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Recreates the entity in another database with every id, including its own, translated
        /// through map. GlobalId and PredefinedType carry over unchanged because neither is an id,
        /// and the public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId newId = IfcId.IfcIdCopy(map);
            Entry<IfcId> newOwnerHistory = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> newName = Name.IfcIdCopy(map);
            Entry<IfcId> newDescription = Description.IfcIdCopy(map);
            Entry<IfcId> newApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> newHasPropertySets = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> newRepresentationMaps = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> newTag = Tag.IfcIdCopy(map);
            Entry<IfcId> newElementType = ElementType.IfcIdCopy(map);
            new IfcVibrationIsolatorType(other, newId, GlobalId, newOwnerHistory, newName, newDescription, newApplicableOccurrence, newHasPropertySets, newRepresentationMaps, newTag, newElementType, PredefinedType);
        }
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            IfcVibrationIsolatorType o = item as IfcVibrationIsolatorType;
            if (o == null) return false;
            // Identity fields are checked first; the content check follows only if they match.
            if (GlobalId != o.GlobalId) return false;
            if (OwnerHistory != o.OwnerHistory) return false;
            return SameContent(o);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            IfcVibrationIsolatorType o = item as IfcVibrationIsolatorType;
            if (o == null) return false;
            if (Name != o.Name) return false;
            if (Description != o.Description) return false;
            if (ApplicableOccurrence != o.ApplicableOccurrence) return false;
            // HasPropertySets uses the ExpressSet comparison while RepresentationMaps uses plain
            // ContentEquals. ComputeContentHash and DeepHash pair the same variants with the same
            // fields, and a change here must be mirrored there so entities that compare equal keep
            // equal hashes.
            if (!HasPropertySets.ContentEqualsExpressSet(o.HasPropertySets)) return false;
            if (!RepresentationMaps.ContentEquals(o.RepresentationMaps)) return false;
            if (Tag != o.Tag) return false;
            if (ElementType != o.ElementType) return false;
            return PredefinedType == o.PredefinedType;
        }
        /// <summary>
        /// Hashes the fields SameContent compares, in the same order and with the same
        /// set-versus-plain handling of the two collections.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcVibrationIsolatorTypeEnum> predefinedType_10)
        {
            Crc32 hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(applicableOccurrence_5);
            hash.AddExpressSet(hasPropertySets_6);
            hash.Add(representationMaps_7);
            hash.Add(tag_8);
            hash.Add(elementType_9);
            // The state byte is always added, but the enum byte only for DataEntry.Value. For
            // example, a null PredefinedType contributes one byte and a set one contributes two.
            hash.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) hash.Add((byte)predefinedType_10.Value);
            return hash.Inverse;
        }
        /// <summary>
        /// Returns empty: this entity attaches itself to no other entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// Each reference field goes through AddDeepHash with the database and add-on map instead
        /// of being hashed as a raw entry. The add-ons stored under this entity's own IfcId are
        /// then hashed as a set; when there is no map or no entry, null is passed.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
            hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            hash.AddDeepHash(Database, RepresentationMaps, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            hash.AddDeepHash(Database, ElementType, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
            var deepHashAddOn = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> tmp)) ? tmp : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, deepHashAddOn, addOns, true));
            return hash.Inverse;
        }
        /// <summary>
        /// Checks the same fields in the same order as DeepHash, resolving each side in its own
        /// Database, so the two entities may sit in different databases. It returns false at the
        /// first mismatch.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var o = item as IfcVibrationIsolatorType;
            if (o == null) return false;
            if (!Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, o.Database, o.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, o.Database, o.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, o.Database, o.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, o.Database, o.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, o.Database, o.ElementType, itemAddOns)) return false;
            if (PredefinedType != o.PredefinedType) return false;
            var deepEqualsAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tmp)) ? tmp : null;
            // Each side's add-ons come from its own map under its own id, since the two entities
            // may belong to different databases.
            var deepEqualsOtherAddOn = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> tmp2)) ? tmp2 : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, deepEqualsAddOn, thisAddOns, o.Database, deepEqualsOtherAddOn, itemAddOns, true)) return false;
            return true;
        }
    }
}
