/*
 * Represents one navigation element type record held in an IfcDatabase and moves it between STEP
 * text, in-memory form and other databases. Records come from parsing, from Spawn or from
 * AddCopyTo, and every one of these paths ends in the public constructor. That constructor
 * computes a content hash from every attribute except GlobalId and OwnerHistory, then calls
 * AddToDatabase. ToString writes the attributes back in the same positional order the parser reads
 * them. SameData, SameContent and the content hash compare the stored fields, while DeepHash and
 * DeepEquals follow referenced records and registered add-ons, possibly across two databases.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcNavigationElementType : IfcBuiltElementType
    {
        /// <summary>
        /// Predefined kind of this type, stored as an Entry with a DataEntry tag, so it can be
        /// unset as well as hold an enum value. It is the only attribute this class adds to its
        /// base, and it is always hashed and compared directly rather than resolved through the
        /// database.
        /// </summary>
        public readonly Entry<IfcNavigationElementTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcNavigationElementType;
        }

        /// <summary>
        /// Every construction path in this file goes through this constructor. It chains to the
        /// private constructor so the content hash is computed from the arguments before the base
        /// constructor runs. AddToDatabase is called only after all fields, PredefinedType
        /// included, are assigned.
        /// </summary>
        public IfcNavigationElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcNavigationElementTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Receives the precomputed hash and passes it to the base with the inherited attributes;
        /// it does not register the record itself.
        /// </summary>
        private IfcNavigationElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcNavigationElementTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            this.PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates a new record in db under the next id after the current maximum, e.g. 42 when
        /// MaxIfcId returns 41.
        /// </summary>
        public static IfcNavigationElementType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcNavigationElementTypeEnum> predefinedType_10)
        {
            // A global id may appear only once per database, so a duplicate throws instead of
            // returning the existing record.
            if (db.GetIfcIdForGuid(globalId_1).HasValue == true) { throw new Exception("IfcNavigationElementType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
            return new IfcNavigationElementType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Builds a record from the positional fields of one parsed entity; data[0] is not read
        /// here, because the global id arrives separately as globalId_1. The record is created and
        /// registered even when some fields fail, so callers must check the returned flag.
        /// </summary>
        public static (bool, IfcBase) TryNavigationElementTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var success = true;
            // Fields past the end of data default to "$", the STEP unset marker. A list of 4
            // strings fills ownerHistory, name and description from data[1] to data[3] and leaves
            // the remaining six as "$".
            string str_2 = "$"; if (1 < data.Count) { str_2 = data[1]; }
            if (!ImportIO.TryFromIfcString(str_2, out Entry<IfcId> ownerHistory_2))
            {
                // A failed field logs an error, clears success and falls back to an unset entry,
                // so parsing continues and reports every bad field instead of stopping at the
                // first.
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcNavigationElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_2 + "");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string str_3 = "$"; if (2 < data.Count) { str_3 = data[2]; }
            if (!ImportIO.TryFromIfcString(str_3, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcNavigationElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_3 + "");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string str_4 = "$"; if (3 < data.Count) { str_4 = data[3]; }
            if (!ImportIO.TryFromIfcString(str_4, out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcNavigationElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_4 + "");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string str_5 = "$"; if (4 < data.Count) { str_5 = data[4]; }
            if (!ImportIO.TryFromIfcString(str_5, out Entry<IfcId> applicableOccurrence_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcNavigationElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_5 + "");
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string str_6 = "$"; if (5 < data.Count) { str_6 = data[5]; }
            if (!ImportIO.TryFromIfcString(str_6, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcNavigationElementType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str_6 + "");
                // Collection fields fall back to ImportIO.EmptyIfcIdCollection, so the placeholder
                // holds an empty collection instead of null.
                hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            string str_7 = "$"; if (6 < data.Count) { str_7 = data[6]; }
            if (!ImportIO.TryFromIfcString(str_7, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcNavigationElementType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str_7 + "");
                representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            string str_8 = "$"; if (7 < data.Count) { str_8 = data[7]; }
            if (!ImportIO.TryFromIfcString(str_8, out Entry<IfcId> tag_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcNavigationElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_8 + "");
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string str_9 = "$"; if (8 < data.Count) { str_9 = data[8]; }
            if (!ImportIO.TryFromIfcString(str_9, out Entry<IfcId> elementType_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcNavigationElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_9 + "");
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string str_10 = "$"; if (9 < data.Count) { str_10 = data[9]; }
            if (!ImportIO.TryFromIfcString(str_10, out Entry<NotIfc.Ifc4x3Add2.IfcNavigationElementTypeEnum> predefinedType_10))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcNavigationElementType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcNavigationElementTypeEnum> from " + str_10 + "");
                predefinedType_10 = new Entry<IfcNavigationElementTypeEnum>(DataEntry.Null, IfcNavigationElementTypeEnum.NULL);
            }
            // Uses the public constructor, so even a partly failed parse registers the record in
            // database.
            return (success, new IfcNavigationElementType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        /// <summary>
        /// Writes one STEP entity line. The attribute order must match the indices read by
        /// TryNavigationElementTypeFromIfcString, or written files will not read back into the same
        /// fields.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCNAVIGATIONELEMENTTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");";
        }

        /// <summary>
        /// PredefinedType is an enum and holds no reference, so the inherited list of referenced
        /// ids is already complete.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Recreates this record in other, remapping its own id and every reference through map.
        /// GlobalId and PredefinedType hold no ids and are copied unchanged. The new record
        /// registers itself through the public constructor, so nothing is returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var IfcId_copy = IfcId.IfcIdCopy(map);
            var OwnerHistory_copy = OwnerHistory.IfcIdCopy(map);
            var Name_copy = Name.IfcIdCopy(map);
            var Description_copy = Description.IfcIdCopy(map);
            var ApplicableOccurrence_copy = ApplicableOccurrence.IfcIdCopy(map);
            var HasPropertySets_copy = HasPropertySets.IfcIdCopy(map);
            var RepresentationMaps_copy = RepresentationMaps.IfcIdCopy(map);
            var Tag_copy = Tag.IfcIdCopy(map);
            var ElementType_copy = ElementType.IfcIdCopy(map);
            new IfcNavigationElementType(other, IfcId_copy, GlobalId, OwnerHistory_copy, Name_copy, Description_copy, ApplicableOccurrence_copy, HasPropertySets_copy, RepresentationMaps_copy, Tag_copy, ElementType_copy, PredefinedType);
        }

        /// <summary>
        /// Full equality checks the identity fields GlobalId and OwnerHistory first, then defers to
        /// the content fields compared by SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) { return false; }
            var TypeSpecificItem = item as IfcNavigationElementType;
            if (TypeSpecificItem == null) { return false; }
            if (GlobalId != TypeSpecificItem.GlobalId) { return false; }
            if (OwnerHistory != TypeSpecificItem.OwnerHistory) { return false; }
            return SameContent(TypeSpecificItem);
        }

        /// <summary>
        /// Compares the stored entries directly without consulting the database, unlike DeepEquals,
        /// which resolves each reference. HasPropertySets goes through ContentEqualsExpressSet and
        /// RepresentationMaps through ContentEquals, matching the ExpressSet and plain helpers that
        /// ComputeContentHash uses for the same two fields.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) { return false; }
            var TypeSpecificItem = item as IfcNavigationElementType;
            if (TypeSpecificItem == null) { return false; }
            if (Name != TypeSpecificItem.Name) { return false; }
            if (Description != TypeSpecificItem.Description) { return false; }
            if (ApplicableOccurrence != TypeSpecificItem.ApplicableOccurrence) { return false; }
            if (!HasPropertySets.ContentEqualsExpressSet(TypeSpecificItem.HasPropertySets)) { return false; }
            if (!RepresentationMaps.ContentEquals(TypeSpecificItem.RepresentationMaps)) { return false; }
            if (Tag != TypeSpecificItem.Tag) { return false; }
            if (ElementType != TypeSpecificItem.ElementType) { return false; }
            if (PredefinedType != TypeSpecificItem.PredefinedType) { return false; }
            return true;
        }

        /// <summary>
        /// Covers the same fields as SameContent and leaves out GlobalId and OwnerHistory, so two
        /// records that differ only in those fields get the same hash.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcNavigationElementTypeEnum> predefinedType_10)
        {
            var hz = new Obtevia.Crc32();
            ImportIO.Add(hz, name_3);
            ImportIO.Add(hz, description_4);
            ImportIO.Add(hz, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(hz, hasPropertySets_6);
            ImportExtensions.Add(hz, representationMaps_7);
            ImportIO.Add(hz, tag_8);
            ImportIO.Add(hz, elementType_9);
            // The enum contributes its DataEntry tag byte, plus the value byte only when a value
            // is present. An unset entry therefore adds one byte and a set entry adds two.
            hz.Add((byte)predefinedType_10.Data); if (predefinedType_10.Data == DataEntry.Value) { hz.Add((byte)predefinedType_10.Value); }
            return (uint)(hz.Inverse);
        }

        /// <summary>
        /// Returns nothing, so this record is never attached as an add-on to another record.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows the same field order as ComputeContentHash, but each reference is hashed through
        /// Database, so the result reflects the referenced records rather than their ids. The order
        /// must stay in step with DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hz = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(hz, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hz, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hz, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(hz, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(hz, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(hz, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(hz, Database, ElementType, addOns);
            hz.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) { hz.Add((byte)PredefinedType.Value); }
            // Add-ons registered under this record's id are hashed as well; with no dictionary or
            // no entry, null is passed on instead.
            var addOnsCollection = addOns != null && addOns.TryGetValue(IfcId, out var value) ? value : null;
            hz.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsCollection, addOns, true));
            return (uint)(hz.Inverse);
        }

        /// <summary>
        /// Compares two records that may live in different databases, resolving each side's
        /// references in its own Database and add-on dictionary. PredefinedType holds no reference
        /// and is compared directly.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            var TypeSpecificItem = item as IfcNavigationElementType;
            if (TypeSpecificItem == null) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, TypeSpecificItem.Database, TypeSpecificItem.Name, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, TypeSpecificItem.Database, TypeSpecificItem.Description, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, TypeSpecificItem.Database, TypeSpecificItem.ApplicableOccurrence, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, TypeSpecificItem.Database, TypeSpecificItem.HasPropertySets, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, TypeSpecificItem.Database, TypeSpecificItem.RepresentationMaps, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, TypeSpecificItem.Database, TypeSpecificItem.Tag, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, TypeSpecificItem.Database, TypeSpecificItem.ElementType, itemAddOns)) { return false; }
            if (PredefinedType != TypeSpecificItem.PredefinedType) { return false; }
            // Each side looks up its add-ons under its own id, because the two ids can differ
            // across databases.
            var thisAddOnsCollection = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisValue) ? thisValue : null; var itemAddOnsCollection = itemAddOns != null && itemAddOns.TryGetValue(TypeSpecificItem.IfcId, out var itemValue) ? itemValue : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsCollection, thisAddOns, TypeSpecificItem.Database, itemAddOnsCollection, itemAddOns, true)) { return false; }
            return true;
        }
    }
}
