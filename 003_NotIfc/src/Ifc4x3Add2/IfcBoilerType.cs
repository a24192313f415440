/*
 * Represents one boiler type record inside an IfcDatabase, with the same life cycle as the boiler
 * occurrence: parse, spawn, copy, text output, comparison and hashing. The public constructor
 * hashes the content attributes (everything except GlobalId and OwnerHistory) before it calls
 * AddToDatabase. Two collection attributes are handled differently from each other.
 * HasPropertySets goes through the ExpressSet helpers throughout, in the content hash,
 * SameContent, DeepHash and DeepEquals. RepresentationMaps goes through the plain helpers in all
 * four places. Any change to one of these four methods has to be mirrored in the other three, so
 * that equal content keeps producing equal hashes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// https://ifc43-docs.standards.buildingsmart.org/IFC/RELEASE/IFC4x3/HTML/lexical/IfcBoilerType.htm
    /// </summary>
    public sealed class IfcBoilerType : IfcEnergyConversionDeviceType
    {
        /// <summary>
        /// Only attribute added beyond the base type; it is an enum entry, so it is copied verbatim
        /// and never remapped.
        /// </summary>
        public readonly Entry<IfcBoilerTypeEnum> PredefinedType;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcBoilerType;
        }
        /// <summary>
        /// The content hash is computed from the arguments before any field exists, so the base
        /// constructor gets it ready-made; registration happens last.
        /// </summary>
        public IfcBoilerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBoilerTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // Runs after PredefinedType is set, so the object is fully populated when
            // AddToDatabase is called.
            AddToDatabase();
        }
        /// <summary>
        /// Non-registering constructor, reachable only through the public one.
        /// </summary>
        IfcBoilerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBoilerTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            this.PredefinedType = predefinedType_10;
        }
        public static IfcBoilerType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBoilerTypeEnum> predefinedType_10)
        {
            // Throws when the GUID already resolves to an id in db, instead of creating a
            // duplicate.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception("IfcBoilerType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // Fresh ids are MaxIfcId() + 1; a database whose highest id is 99 hands out 100.
            return new IfcBoilerType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }
        public static (bool, IfcBase) TryBoilerTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Fields are read from indices 1 to 9. Index 0 is skipped because the global id is
            // passed in separately.
            bool parsed = true;
            string s;
            // Each missing index reads as "$". A failed parse logs an error with this entity's id,
            // clears parsed, and substitutes a Null entry.
            s = data.Count > 1 ? data[1] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { parsed = false; Messages.Handle(Messages.Type.Error, "IfcBoilerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = data.Count > 2 ? data[2] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { parsed = false; Messages.Handle(Messages.Type.Error, "IfcBoilerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = data.Count > 3 ? data[3] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { parsed = false; Messages.Handle(Messages.Type.Error, "IfcBoilerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = data.Count > 4 ? data[4] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5)) { parsed = false; Messages.Handle(Messages.Type.Error, "IfcBoilerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            // Collection fallbacks use ImportIO.EmptyIfcIdCollection rather than null, so later
            // code can always iterate the value.
            s = data.Count > 5 ? data[5] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { parsed = false; Messages.Handle(Messages.Type.Error, "IfcBoilerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            s = data.Count > 6 ? data[6] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { parsed = false; Messages.Handle(Messages.Type.Error, "IfcBoilerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            s = data.Count > 7 ? data[7] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) { parsed = false; Messages.Handle(Messages.Type.Error, "IfcBoilerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = data.Count > 8 ? data[8] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9)) { parsed = false; Messages.Handle(Messages.Type.Error, "IfcBoilerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            // An unreadable enum becomes a Null entry with IfcBoilerTypeEnum.NULL.
            s = data.Count > 9 ? data[9] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcBoilerTypeEnum> predefinedType_10)) { parsed = false; Messages.Handle(Messages.Type.Error, "IfcBoilerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcBoilerTypeEnum> from " + s); predefinedType_10 = new Entry<IfcBoilerTypeEnum>(DataEntry.Null, IfcBoilerTypeEnum.NULL); }
            // The object is created and registered regardless of parse errors; callers decide from
            // the returned flag what to do with it.
            return (parsed, new IfcBoilerType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }
        public override string ToString()
        {
            // Output order matches the parse order. ApplicableOccurrence, Name, Description, Tag
            // and ElementType are written with SelectToIfcString and the database; the two
            // collections and the remaining references use ToIfcString.
            return ImportIO.ToIfcString(IfcId) + "= IFCBOILERTYPE(" +
             global::ImportIO.ToIfcString(GlobalId) + "," +
             ImportIO.ToIfcString(OwnerHistory) + "," +
             ImportIO.SelectToIfcString(Name, Database) + "," +
             ImportIO.SelectToIfcString(Description, Database) + "," +
             ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
             ImportIO.ToIfcString(HasPropertySets) + "," +
             ImportIO.ToIfcString(RepresentationMaps) + "," +
             ImportIO.SelectToIfcString(Tag, Database) + "," +
             ImportIO.SelectToIfcString(ElementType, Database) + "," +
             ImportIO.ToIfcString(PredefinedType) + ");";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The enum adds no references, so the base list covers every id this type points to.
            return base.ReferencedIfcIds();
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each id and id collection is translated through map into the other database's
            // numbering. Ids the type refers to must already be mapped.
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            // The collection variants of IfcIdCopy remap every member of the property set and
            // representation map lists.
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
            // Constructing via the public constructor hashes and registers the copy in other;
            // nothing further uses the local.
            IfcBoilerType target = new IfcBoilerType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }
        public override bool SameData(IIfcBase item)
        {
            if (!(item is IfcBoilerType a)) return false;
            // Adds GlobalId and OwnerHistory to the content comparison; two types with identical
            // content but different GUIDs are not the same data.
            if ((GlobalId != a.GlobalId) || (OwnerHistory != a.OwnerHistory)) return false;
            return SameContent(a);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (!(item is IfcBoilerType a)) return false;
            // HasPropertySets is compared with the set variant and RepresentationMaps with the
            // plain one, matching how each is hashed below.
            if ((Name != a.Name) || (Description != a.Description) || (ApplicableOccurrence != a.ApplicableOccurrence) || !(HasPropertySets.ContentEqualsExpressSet(a.HasPropertySets)) || !(RepresentationMaps.ContentEquals(a.RepresentationMaps)) || (Tag != a.Tag) || (ElementType != a.ElementType)) return false;
            if ((PredefinedType != a.PredefinedType)) return false;
            return true;
        }
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBoilerTypeEnum> predefinedType_10)
        {
            // Hash order follows attribute order; changing the order or the helper used for a
            // field alters every stored hash.
            var h = new Crc32();
            ImportIO.Add(h, name_3);
            ImportIO.Add(h, description_4);
            ImportIO.Add(h, applicableOccurrence_5);
            // The set helper here must match ContentEqualsExpressSet in SameContent, or equal
            // objects could hash differently.
            ImportExtensions.AddExpressSet(h, hasPropertySets_6);
            ImportExtensions.Add(h, representationMaps_7);
            ImportIO.Add(h, tag_8);
            ImportIO.Add(h, elementType_9);
            // Writes the entry's state byte and, only for a held value, the value byte; a Null
            // entry and a valued entry therefore never feed the same bytes.
            h.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) h.Add((byte)predefinedType_10.Value);
            return h.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            // A boiler type is never an add-on to another entity.
            return System.Linq.Enumerable.Empty<IfcId>();
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            // Each reference is hashed through the entity it resolves to in Database, not by its
            // raw id. Two equal structures in separate databases therefore get the same hash.
            var h = new Crc32();
            ImportDeepComparison.AddDeepHash(h, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, ApplicableOccurrence, addOns);
            // Set variant for HasPropertySets, plain variant for RepresentationMaps, mirroring
            // DeepEquals.
            ImportDeepComparison.AddDeepHashExpressSet(h, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, ElementType, addOns);
            h.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) h.Add((byte)PredefinedType.Value);
            List<IfcId>? itemAddOnTo = null;
            // Add-ons stored under this IfcId are hashed as an unordered set; with no entry, or no
            // dictionary at all, an empty set is hashed.
            if (addOns != null && addOns.TryGetValue(IfcId, out var item))
                itemAddOnTo = item;
            h.Add(SharedDeepComparison.DeepHashExpressSet(Database, itemAddOnTo, addOns, true));
            return h.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            // A null or differently typed item is never equal.
            if (item == null) return false;
            if (!(item is IfcBoilerType a)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, a.Database, a.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, a.Database, a.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, a.Database, a.ApplicableOccurrence, itemAddOns)) return false;
            // Uses the set comparison for property sets, consistent with AddDeepHashExpressSet in
            // DeepHash.
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, a.Database, a.HasPropertySets, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, a.Database, a.RepresentationMaps, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, a.Database, a.Tag, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, a.Database, a.ElementType, itemAddOns)) return false;
            // PredefinedType is a plain value and is compared directly.
            if (PredefinedType != a.PredefinedType) return false;

            List<IfcId>? itemAddOnTo = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var item1))
                itemAddOnTo = item1;

            List<IfcId>? otherItemAddOnTo = null;
            // Each side's add-ons are looked up in its own dictionary under its own id, since the
            // two ids can differ across databases.
            if (itemAddOns != null && itemAddOns.TryGetValue(a.IfcId, out var item2))
                otherItemAddOnTo = item2;

            // Add-on lists are compared as sets, so their order does not matter; a missing list on
            // either side is passed as null.
            if (!(SharedDeepComparison.DeepEqualsExpressSet(Database, itemAddOnTo, thisAddOns, a.Database, otherItemAddOnTo, itemAddOns, true))) return false;
            return true;
        }
    }
}
