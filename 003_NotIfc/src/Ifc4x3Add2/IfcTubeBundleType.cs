// ## This file was generated ##
using ImportIO = NotIfc.ImportIO;
using SharedExtensions = NotIfc.SharedExtensions;
using ImportExtensions = NotIfc.ImportExtensions;
using SharedDeepComparison = NotIfc.SharedDeepComparison;
using ImportDeepComparison = NotIfc.ImportDeepComparison;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcTubeBundleType : IfcEnergyConversionDeviceType
    {
        /// <summary>
        /// The Entry wrapper carries a Data tag beside the value, and the code here reads Value
        /// only when Data is DataEntry.Value, so an unset PredefinedType still holds some enum
        /// value that must be ignored.
        /// </summary>
        public readonly Entry<IfcTubeBundleTypeEnum> PredefinedType;
        public override IfcClassId ClassId () { return IfcClassId.IfcTubeBundleType; }
        /// <summary>
        /// Hashes every attribute except GlobalId and OwnerHistory (the same set SameContent
        /// compares), hands the hash to the private constructor, and calls AddToDatabase only after
        /// the whole constructor chain has assigned its fields.
        /// </summary>
        public IfcTubeBundleType (IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTubeBundleTypeEnum> predefinedType_10) :
       this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))  {
            AddToDatabase();
        }
        /// <summary>
        /// Takes a precomputed hash and does not call AddToDatabase, so creating an instance
        /// through the public constructor adds it to the database once, after PredefinedType is
        /// assigned.
        /// </summary>
        IfcTubeBundleType (IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTubeBundleTypeEnum> predefinedType_10, uint contentHash) :
             base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
            PredefinedType = predefinedType_10;
        }
        /// <summary>
        /// Rejects a GlobalId the database already maps to an id and takes the next free id, e.g.
        /// MaxIfcId() of 41 gives #42; the public constructor then adds the new entity, so two
        /// Spawn calls with the same guid throw on the second.
        /// </summary>
        public static IfcTubeBundleType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTubeBundleTypeEnum> predefinedType_10)
            {if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcTubeBundleType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
            return new IfcTubeBundleType(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10); }
        /// <summary>
        /// Parses the raw STEP attribute strings in data, where slot 0 is not read because the
        /// GlobalId arrives already parsed; slots 1 to 9 map to the constructor arguments in order,
        /// and the result flag is false if any slot failed to parse.
        /// </summary>
        public static (bool, IfcBase) TryTubeBundleTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
            string d; bool r = true;
            // A list shorter than the attribute count is padded with "$", the STEP unset marker,
            // e.g. a five-item list reads slots 5 to 9 as "$"; on a parse failure the error is
            // reported, the flag is cleared and a null entry is used so that parsing can go on.
            d = 1 < data.Count ? data[1] : "$"; Entry<IfcId> ownerHistory_2; if (!ImportIO.TryFromIfcString(d, out ownerHistory_2)) { r = false; Messages.Handle(Messages.Type.Error,
                       "IfcTubeBundleType " + (ImportIO.ToIfcString(id)) + " : Cannot parse Entry<IfcId> from " + d); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            d = 2 < data.Count ? data[2] : "$"; Entry<IfcId> name_3; if (!ImportIO.TryFromIfcString(d, out name_3)) { r = false; Messages.Handle(Messages.Type.Error,
                       "IfcTubeBundleType " + (ImportIO.ToIfcString(id)) + " : Cannot parse Entry<IfcId> from " + d); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            d = 3 < data.Count ? data[3] : "$"; Entry<IfcId> description_4; if (!ImportIO.TryFromIfcString(d, out description_4)) { r = false; Messages.Handle(Messages.Type.Error,
                       "IfcTubeBundleType " + (ImportIO.ToIfcString(id)) + " : Cannot parse Entry<IfcId> from " + d); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            d = 4 < data.Count ? data[4] : "$"; Entry<IfcId> applicableOccurrence_5; if (!ImportIO.TryFromIfcString(d, out applicableOccurrence_5)) { r = false; Messages.Handle(Messages.Type.Error,
                       "IfcTubeBundleType " + (ImportIO.ToIfcString(id)) + " : Cannot parse Entry<IfcId> from " + d); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            // For a collection, the fallback holds the shared empty IfcId collection rather than a
            // null reference, so later code that walks HasPropertySets.Value finds an empty list.
            d = 5 < data.Count ? data[5] : "$"; Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6; if (!ImportIO.TryFromIfcString(d, out hasPropertySets_6)) { r = false; Messages.Handle(Messages.Type.Error,
                       "IfcTubeBundleType " + (ImportIO.ToIfcString(id)) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + d); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            d = 6 < data.Count ? data[6] : "$"; Entry<ReadOnlyCollection<IfcId>> representationMaps_7; if (!ImportIO.TryFromIfcString(d, out representationMaps_7)) { r = false; Messages.Handle(Messages.Type.Error,
                       "IfcTubeBundleType " + (ImportIO.ToIfcString(id)) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + d); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            d = 7 < data.Count ? data[7] : "$"; Entry<IfcId> tag_8; if (!ImportIO.TryFromIfcString(d, out tag_8)) { r = false; Messages.Handle(Messages.Type.Error,
                       "IfcTubeBundleType " + (ImportIO.ToIfcString(id)) + " : Cannot parse Entry<IfcId> from " + d); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            d = 8 < data.Count ? data[8] : "$"; Entry<IfcId> elementType_9; if (!ImportIO.TryFromIfcString(d, out elementType_9)) { r = false; Messages.Handle(Messages.Type.Error,
                       "IfcTubeBundleType " + (ImportIO.ToIfcString(id)) + " : Cannot parse Entry<IfcId> from " + d); elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            // An enum that cannot be parsed falls back to IfcTubeBundleTypeEnum.NULL with a Null
            // data tag, so the hash and comparison code skips its value byte.
            d = 9 < data.Count ? data[9] : "$"; Entry<IfcTubeBundleTypeEnum> predefinedType_10; if (!ImportIO.TryFromIfcString(d, out predefinedType_10)) { r = false; Messages.Handle(Messages.Type.Error,
                       "IfcTubeBundleType " + (ImportIO.ToIfcString(id)) + " : Cannot parse Entry<Ifc4x3Add2.IfcTubeBundleTypeEnum> from " + d); predefinedType_10 = new Entry<IfcTubeBundleTypeEnum>(DataEntry.Null, IfcTubeBundleTypeEnum.NULL); }
            // The entity is built, and through the public constructor added to the database, even
            // when the flag is false, so callers must check the first tuple item rather than the
            // presence of the object.
            return (r, new IfcTubeBundleType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }
        public override string ToString() {
            // Writes the STEP line "#id= IFCTUBEBUNDLETYPE(...);" with attributes in the same
            // order that TryTubeBundleTypeFromIfcString reads them, so output written here parses
            // back slot for slot; the entries that hold ids go through SelectToIfcString along
            // with Database.
            return ImportIO.ToIfcString(IfcId) + "= IFCTUBEBUNDLETYPE(" + global::ImportIO.ToIfcString(this.GlobalId) + "," + ImportIO.ToIfcString(this.OwnerHistory) + "," + ImportIO.SelectToIfcString(this.Name, Database) + "," + ImportIO.SelectToIfcString(this.Description, Database) + "," + ImportIO.SelectToIfcString(this.ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(this.HasPropertySets) + "," + ImportIO.ToIfcString(this.RepresentationMaps) + "," + ImportIO.SelectToIfcString(this.Tag, Database) + "," + ImportIO.SelectToIfcString(this.ElementType, Database) + "," + ImportIO.ToIfcString(this.PredefinedType) + ");"; }
        /// <summary>
        /// PredefinedType is an enum and not a reference, so this type adds no ids of its own and
        /// returns only those from the base chain.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { foreach (var x in base.ReferencedIfcIds()) yield return x;
            yield break; }
        /// <summary>
        /// Rewrites every id attribute through map into ids for the other database, while GlobalId
        /// and the enum are kept as they are; the map must already hold entries for every id
        /// referenced here, and the public constructor recomputes the hash and adds the copy to
        /// other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            var id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
            Entry<IfcTubeBundleTypeEnum> predefinedType_10 = PredefinedType;
            new IfcTubeBundleType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10); }
        /// <summary>
        /// Identity-level equality: the GlobalId and OwnerHistory must match first, then every
        /// content attribute is compared by SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            if (item == null) { return false; }
            var c = item as IfcTubeBundleType;
            if (c == null) { return false; }
            if (GlobalId != c.GlobalId) { return false; }
            if (OwnerHistory != c.OwnerHistory) { return false; }
            return SameContent(c); }
        /// <summary>
        /// Content equality, ignoring GlobalId and OwnerHistory; because the class is sealed, a
        /// successful cast already proves the exact type, so no ClassId check is needed here.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (item == null) { return false; }
            var c = item as IfcTubeBundleType;
            if (c == null) { return false; }
            if (Name != c.Name) { return false; }
            if (Description != c.Description) { return false; }
            if (ApplicableOccurrence != c.ApplicableOccurrence) { return false; }
            // HasPropertySets goes through the ExpressSet comparison while RepresentationMaps uses
            // the plain one, the same split used in ComputeContentHash and DeepHash, so entities
            // that are equal by content also get equal hashes.
            if (!ImportExtensions.ContentEqualsExpressSet(HasPropertySets, c.HasPropertySets)) { return false; }
            if (!ImportExtensions.ContentEquals(RepresentationMaps, c.RepresentationMaps)) { return false; }
            if (Tag != c.Tag) { return false; }
            if (ElementType != c.ElementType) { return false; }
            if (PredefinedType != c.PredefinedType) { return false; }
            return true; }

        /// <summary>
        /// Builds a CRC32 over the content attributes in a fixed order and returns r.Inverse; the
        /// order must stay in step with the constructor arguments and SameContent, or equal
        /// entities could hash differently.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTubeBundleTypeEnum> predefinedType_10) {
            Obtevia.Crc32 r = new Obtevia.Crc32();
            ImportIO.Add(r, name_3);
            ImportIO.Add(r, description_4);
            ImportIO.Add(r, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(r, hasPropertySets_6);
            ImportExtensions.Add(r, representationMaps_7);
            ImportIO.Add(r, tag_8);
            ImportIO.Add(r, elementType_9);
            // The enum adds its Data tag byte, then its value byte only when it is set, so two
            // unset entries with different leftover values hash the same.
            r.Add((byte) predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) r.Add((byte) predefinedType_10.Value);
            return r.Inverse; }
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// Hashes the content attributes by following the referenced entities through
        /// ImportDeepComparison rather than by raw id, so the same structure held in different
        /// databases or under different ids hashes the same; it then mixes in the add-ons recorded
        /// for this entity.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            Obtevia.Crc32 r = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(r, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(r, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(r, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(r, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(r, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(r, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(r, Database, ElementType, addOns);
            r.Add((byte) PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) r.Add((byte) PredefinedType.Value);

            // Add-ons are looked up by this entity's own IfcId; a null dictionary or a missing key
            // gives null, which is passed on as "no add-ons".
            var selfAddOns = addOns==null?null:addOns.TryGetValue(IfcId, out var x)?x:null;
            r.Add(SharedDeepComparison.DeepHashExpressSet(Database, selfAddOns, addOns, true));
            return r.Inverse; }
        /// <summary>
        /// Compares attribute by attribute across two databases, each side resolved in its own
        /// Database with its own add-on map, then compares the two entities' own add-on lists; it
        /// returns false at the first difference, in the same order that DeepHash uses.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) { return false; }
            var c = item as IfcTubeBundleType;
            if (c == null) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, c.Database, c.Name, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, c.Database, c.Description, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, c.Database, c.ApplicableOccurrence, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, c.Database, c.HasPropertySets, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, c.Database, c.RepresentationMaps, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, c.Database, c.Tag, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, c.Database, c.ElementType, itemAddOns)) { return false; }
            if (PredefinedType != c.PredefinedType) { return false; }

            var thisSelfAddOns = thisAddOns==null?null:thisAddOns.TryGetValue(IfcId, out var x)?x:null;
            var itemSelfAddOns = itemAddOns==null?null:itemAddOns.TryGetValue(c.IfcId, out var y)?y:null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisSelfAddOns, thisAddOns, c.Database, itemSelfAddOns, itemAddOns, true); }
    }
}
