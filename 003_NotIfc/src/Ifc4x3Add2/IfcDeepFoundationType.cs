/*
 * Defines the deep foundation type entity, which carries only the inherited type attributes and
 * adds no fields of its own. It is built in one of four ways: from parsed file text, by Spawn with
 * a fresh id, by copying into another database, or through the protected constructor from
 * subclasses. The public constructor computes a CRC32 content hash over every attribute except the
 * global id and owner history, then registers the object in its database. SameContent and
 * ComputeContentHash cover the same attributes, which lets content matches be found by hash and
 * then confirmed by comparison.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Obtevia;

    using Type = Obtevia.Messages.Type;
    
    public class IfcDeepFoundationType : IfcBuiltElementType
    {
        /// <summary>
        /// The identity check in SameContent and DeepEquals compares against this value, so a
        /// subclass overriding ClassId will never match an instance of this class.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcDeepFoundationType;

        /// <summary>
        /// Computes the content hash from the non-identity attributes first, then registers the
        /// finished object with AddToDatabase, so every caller of this constructor adds an entry to
        /// the database.
        /// </summary>
        public IfcDeepFoundationType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9))
            => AddToDatabase();

        /// <summary>
        /// Does not register the object and takes a precomputed hash, so subclasses can pass their
        /// own hash to the base chain without this class adding itself to the database.
        /// </summary>
        protected IfcDeepFoundationType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, UInt32 contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        { }

        /// <summary>
        /// Creates a new instance with the next free id and registers it, refusing to create a
        /// second object for the same global id.
        /// </summary>
        public static IfcDeepFoundationType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9)
        {
            // A global id that already maps to an IfcId raises a plain Exception rather than
            // returning the existing object.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcDeepFoundationType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum, so if MaxIfcId returns 41 the object
            // gets id 42. The public constructor then adds it to db.
            return new IfcDeepFoundationType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9);
        }

        /// <summary>
        /// Parses positional attributes data[1] through data[8]; data[0] is skipped because the
        /// global id arrives already parsed as globalId_1. Each field that cannot be parsed is
        /// logged as an error and replaced with a Null entry, and the first return value becomes
        /// false. The object is still built, and through the public constructor it is registered in
        /// the database even when the first return value is false.
        /// </summary>
        public static (bool, IfcBase) TryDeepFoundationTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var valid = true;
            // Indices beyond the list length fall back to "$", the STEP unset marker. With only
            // five items, attributes 5 to 8 are each parsed from "$".
            var s = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(s, out ownerHistory_2))
            {
                valid = false;
                Messages.Handle(Type.Error, $"IfcDeepFoundationType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(s, out name_3))
            {
                valid = false;
                Messages.Handle(Type.Error, $"IfcDeepFoundationType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(s, out description_4))
            {
                valid = false;
                Messages.Handle(Type.Error, $"IfcDeepFoundationType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> applicableOccurrence_5;
            if (!ImportIO.TryFromIfcString(s, out applicableOccurrence_5))
            {
                valid = false;
                Messages.Handle(Type.Error, $"IfcDeepFoundationType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
            if (!ImportIO.TryFromIfcString(s, out hasPropertySets_6))
            {
                valid = false;
                Messages.Handle(Type.Error, $"IfcDeepFoundationType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
                // Collection attributes fall back to an empty id collection rather than
                // IfcId.Null, so later code that enumerates them does not need a null check.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 6 < data.Count ? data[6] : "$";
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
            if (!ImportIO.TryFromIfcString(s, out representationMaps_7))
            {
                valid = false;
                Messages.Handle(Type.Error, $"IfcDeepFoundationType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 7 < data.Count ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(s, out tag_8))
            {
                valid = false;
                Messages.Handle(Type.Error, $"IfcDeepFoundationType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 8 < data.Count ? data[8] : "$";
            Entry<IfcId> elementType_9;
            if (!ImportIO.TryFromIfcString(s, out elementType_9))
            {
                valid = false;
                Messages.Handle(Type.Error, $"IfcDeepFoundationType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (valid, new IfcDeepFoundationType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9));
        }
        
        /// <summary>
        /// Writes the entity as a STEP instance line. Select-typed attributes go through
        /// SelectToIfcString with the database, while owner history and the two collections are
        /// written directly.
        /// </summary>
        public override string ToString() => $"{IfcId.ToIfcString()}= IFCDEEPFOUNDATIONTYPE({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ApplicableOccurrence, Database)},{HasPropertySets.ToIfcString()},{RepresentationMaps.ToIfcString()},{ImportIO.SelectToIfcString(Tag, Database)},{ImportIO.SelectToIfcString(ElementType, Database)});";

        /// <summary>
        /// Adds no references beyond the inherited ones, because this class declares no attributes
        /// of its own.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Rewrites every id through map and builds the copy in the other database, where the
        /// public constructor registers it. The global id is reused unchanged, so both databases
        /// then hold an object with the same guid.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var ifcId_03 = IfcId.IfcIdCopy(map);
            var ownerHistory_20 = OwnerHistory.IfcIdCopy(map);
            var name_30 = Name.IfcIdCopy(map);
            var description_40 = Description.IfcIdCopy(map);
            var applicableOccurrence_50 = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets_60 = HasPropertySets.IfcIdCopy(map);
            var representationMaps_70 = RepresentationMaps.IfcIdCopy(map);
            var tag_80 = Tag.IfcIdCopy(map);
            var elementType_90 = ElementType.IfcIdCopy(map);
            new IfcDeepFoundationType(other, ifcId_03, GlobalId, ownerHistory_20, name_30, description_40, applicableOccurrence_50, hasPropertySets_60, representationMaps_70, tag_80, elementType_90);
        }

        /// <summary>
        /// Full equality adds global id and owner history to SameContent, so two instances with the
        /// same attributes but different guids are content-equal but not data-equal.
        /// </summary>
        public override bool SameData(IIfcBase item) => item is IfcDeepFoundationType other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other);

        /// <summary>
        /// Property sets use the express-set comparison, while representation maps use plain
        /// ContentEquals. The two collections are therefore compared by different rules.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item is IfcDeepFoundationType other && IfcClassId.IfcDeepFoundationType == other.ClassId() && Name == other.Name && Description == other.Description && ApplicableOccurrence == other.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) && RepresentationMaps.ContentEquals(other.RepresentationMaps) && Tag == other.Tag && ElementType == other.ElementType;
        
        /// <summary>
        /// The attribute order here must match DeepHash and SameContent. Reordering the lines
        /// changes every stored hash without breaking compilation.
        /// </summary>
        static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9)
        {
            // Global id and owner history are left out, so two objects that differ only in those
            // two attributes get the same hash.
            var crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
            ImportExtensions.Add(crc, representationMaps_7);
            ImportIO.Add(crc, tag_8);
            ImportIO.Add(crc, elementType_9);
            return crc.Inverse;
        }
        /// <summary>
        /// Returns no ids, so this entity reports nothing to attach itself to as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Hashes the structure reached through each referenced attribute in the database rather
        /// than the raw ids, and then folds in the add-ons recorded for this IfcId. A null addOns
        /// dictionary, or no entry for this id, passes null to the shared add-on hash.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
            List<IfcId> t;
            var theseAddOns = addOns != null && addOns.TryGetValue(IfcId, out t) ? t : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, theseAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks the attributes in the same order as DeepHash and returns false at the first
        /// mismatch. Each side's references are resolved in its own database, so the two objects
        /// may live in different databases and still compare equal.
        /// </summary>
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcDeepFoundationType other))
                return false;
            if (IfcClassId.IfcDeepFoundationType != other.ClassId())
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
                return false;
            List<IfcId> t;
            // Add-on lists are looked up by each side's own IfcId in its own dictionary. A missing
            // dictionary or entry becomes null before the shared set comparison.
            var theseAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out t) ? t : null;
            List<IfcId> u;
            var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out u) ? u : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, theseAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
        }
    }
}
