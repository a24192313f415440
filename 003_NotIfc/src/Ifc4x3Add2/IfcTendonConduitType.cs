/*
 * Models a tendon conduit type entity in an IfcDatabase, with the same life cycle as the
 * occurrence class. Spawn or the STEP field parser creates it, the public constructor hashes its
 * content and registers it through AddToDatabase, ToString writes it back as a STEP line, and
 * AddCopyTo moves it into another database. Two attributes are id collections: HasPropertySets
 * goes through the ExpressSet variants in every comparison and hash, while RepresentationMaps uses
 * the plain ones. Each pairing must stay the same across SameContent, ComputeContentHash, DeepHash
 * and DeepEquals so that objects judged equal also hash alike.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
    /// <summary>
    /// Adds only PredefinedType to what IfcReinforcingElementType holds; the other nine attributes,
    /// including the two collections, pass to the base constructor.
    /// </summary>
    public sealed class IfcTendonConduitType : IfcReinforcingElementType {
        public override IfcClassId ClassId () { return IfcClassId.IfcTendonConduitType; }

        /// <summary>
        /// Optional: only when its Data flag is Value does the value byte enter either hash.
        /// </summary>
        public readonly Entry<IfcTendonConduitTypeEnum> PredefinedType; //optional

        /// <summary>
        /// Computes the content hash from the arguments, including both collections, before the
        /// private constructor runs, then registers the object with AddToDatabase; Spawn, the
        /// parser and AddCopyTo all end here.
        /// </summary>
        public IfcTendonConduitType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTendonConduitTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) { AddToDatabase(); }
        /// <summary>
        /// Receives the precomputed hash for the base class and does not register the object
        /// itself.
        /// </summary>
        private IfcTendonConduitType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTendonConduitTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
            PredefinedType = predefinedType_10; 
        }

        /// <summary>
        /// Rejects a GlobalId the database already maps to an id, then uses the next id above the
        /// maximum: with MaxIfcId() returning 99, the new type gets id 100.
        /// </summary>
        public static IfcTendonConduitType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTendonConduitTypeEnum> predefinedType_10) {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcTendonConduitType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcTendonConduitType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Reads attributes 2 to 10 from data[1] through data[9]; the GlobalId arrives already
        /// parsed, so data[0] is not read. Missing trailing positions are read as "$", so a 7-item
        /// list makes attributes 8 to 10 parse from "$". Each failure logs an error naming the
        /// entity id and the raw text, clears isValid and substitutes a null entry, but the
        /// remaining fields are still parsed and the object is still built.
        /// </summary>
        public static (bool, IfcBase) TryTendonConduitTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
            var isValid = true;
            var data_2 = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(data_2, out Entry<IfcId> ownerHistory_2))
            {
                isValid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcTendonConduitType) + " " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + data_2);
                // The null fallback keeps the constructor supplied with every argument after a
                // failed parse.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data_3 = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(data_3, out Entry<IfcId> name_3))
            {
                isValid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcTendonConduitType) + " " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + data_3);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data_4 = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(data_4, out Entry<IfcId> description_4))
            {
                isValid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcTendonConduitType) + " " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + data_4);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data_5 = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(data_5, out Entry<IfcId> applicableOccurrence_5))
            {
                isValid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcTendonConduitType) + " " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + data_5);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data_6 = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(data_6, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                isValid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcTendonConduitType) + " " + id.ToIfcString() + " : Cannot parse " + "Entry<ReadOnlyCollection<IfcId>>" + " from " + data_6);
                // A failed collection gets a Null flag over ImportIO.EmptyIfcIdCollection rather
                // than IfcId.Null, because this attribute holds a collection, not a single id.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            var data_7 = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(data_7, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                isValid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcTendonConduitType) + " " + id.ToIfcString() + " : Cannot parse " + "Entry<ReadOnlyCollection<IfcId>>" + " from " + data_7);
                // Same fallback as HasPropertySets: a Null flag over the shared empty collection.
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            var data_8 = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(data_8, out Entry<IfcId> tag_8))
            {
                isValid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcTendonConduitType) + " " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + data_8);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data_9 = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(data_9, out Entry<IfcId> elementType_9))
            {
                isValid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcTendonConduitType) + " " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + data_9);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data_10 = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(data_10, out Entry<IfcTendonConduitTypeEnum> predefinedType_10))
            {
                isValid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcTendonConduitType) + " " + id.ToIfcString() + " : Cannot parse " + "Entry<Ifc4x3Add2.IfcTendonConduitTypeEnum>" + " from " + data_10);
                // A Null flag with the NULL member means the content hash adds only the flag byte
                // for this attribute.
                predefinedType_10 = new Entry<IfcTendonConduitTypeEnum>(DataEntry.Null, IfcTendonConduitTypeEnum.NULL);
            }
            // Built even after failed parses, so the object has already passed through
            // AddToDatabase when the caller reads isValid.
            return (isValid, new IfcTendonConduitType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        public override string ToString()
        {
            // Writes the attributes in schema order as one STEP line; the single select-typed
            // values use SelectToIfcString with Database, while OwnerHistory, both collections and
            // the enum use ToIfcString.
            return "" + (this.IfcId.ToIfcString() + "= IFCTENDONCONDUITTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");");
        }

        /// <summary>
        /// PredefinedType holds no entity reference, so the base list is returned unchanged.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            return base.ReferencedIfcIds();
        }

/// <summary>
/// Maps this object's id and every reference, including each id inside both collections, through
/// map; GlobalId and PredefinedType are kept as they are, and the public constructor registers the
/// copy in other.
/// </summary>
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other){
var nId = SharedExtensions.IfcIdCopy(this.IfcId, map);
var nOwnerHistory = OwnerHistory.IfcIdCopy(map);
var nName = Name.IfcIdCopy(map);
var nDescription = Description.IfcIdCopy(map);
var nApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
var nHasPropertySets = HasPropertySets.IfcIdCopy(map);
var nRepresentationMaps = RepresentationMaps.IfcIdCopy(map);
var nTag = Tag.IfcIdCopy(map);
var nElementType = ElementType.IfcIdCopy(map);
var newItem = new IfcTendonConduitType(other, nId, GlobalId, nOwnerHistory, nName, nDescription, nApplicableOccurrence, nHasPropertySets, nRepresentationMaps, nTag, nElementType, PredefinedType);        }

        /// <summary>
        /// Checks GlobalId and OwnerHistory first, then defers to SameContent; any failed condition
        /// in the nested ifs falls through to false.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            if (item is IfcTendonConduitType other)
            if (GlobalId == other.GlobalId)
            if (OwnerHistory == other.OwnerHistory)
            return SameContent(other);
            return false;
        }

        /// <summary>
        /// Checks exactly the attributes that ComputeContentHash covers, so objects that pass here
        /// also produce the same content hash.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (item is IfcTendonConduitType other) {
            if (Name != other.Name) return false;
            if (Description != other.Description) return false;
            if (ApplicableOccurrence != other.ApplicableOccurrence) return false;
            // HasPropertySets is compared with the ExpressSet method and RepresentationMaps with
            // ContentEquals; ComputeContentHash uses AddExpressSet and Add for the same two
            // attributes, so changing one pairing means changing both places.
            if (!HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)) return false;
            if (!RepresentationMaps.ContentEquals(other.RepresentationMaps)) return false;
            if (Tag != other.Tag) return false;
            if (ElementType != other.ElementType) return false;
            if (PredefinedType != other.PredefinedType) return false;
            return true; }
            return false;
        }

        /// <summary>
        /// The sequence of Add calls defines the hash, so reordering them changes every computed
        /// value. The collections go through the same two helper kinds that SameContent uses; the
        /// enum adds its Data flag byte and then a value byte only when Data is Value.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTendonConduitTypeEnum> predefinedType_10) {
            var check = new Obtevia.Crc32();
            ImportIO.Add(check, name_3);
            ImportIO.Add(check, description_4);
            ImportIO.Add(check, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(check, hasPropertySets_6);
            ImportExtensions.Add(check, representationMaps_7);
            ImportIO.Add(check, tag_8);
            ImportIO.Add(check, elementType_9);
            check.Add((byte)(predefinedType_10.Data));
            if (predefinedType_10.Data == DataEntry.Value)
                check.Add((byte)(predefinedType_10.Value));
            return check.Inverse;
        }

        /// <summary>
        /// Returns no ids, so this type is not treated as an add-on of any other entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Follows each reference into Database so that referenced entities contribute their
        /// content; the attribute order, and the ExpressSet variant for HasPropertySets, match
        /// DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            var check = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(check, (IfcDataStorage)Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(check, (IfcDataStorage)Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(check, (IfcDataStorage)Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(check, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(check, (IfcDataStorage)Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(check, (IfcDataStorage)Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(check, (IfcDataStorage)Database, ElementType, addOns);
            check.Add((byte)(PredefinedType.Data));
            if (PredefinedType.Data == DataEntry.Value)
            check.Add((byte)(PredefinedType.Value));
            // Items recorded under this object's own id in addOns are included; a null dictionary
            // or a missing key yields null.
            var usedBy = (addOns != null && addOns.TryGetValue(IfcId, out var us)) ? us : null;
            // Appending the add-on hash after the attributes lets attached items change the
            // result, in step with the last check in DeepEquals.
            check.Add(SharedDeepComparison.DeepHashExpressSet(Database, usedBy, addOns, true));
            return check.Inverse;
        }

        /// <summary>
        /// Compares across two databases in DeepHash order, returning false at the first attribute
        /// that differs; the enum is compared directly.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) return false;
            if (!(item is IfcTendonConduitType other)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
            // Uses the ExpressSet comparison for HasPropertySets, matching AddDeepHashExpressSet
            // in DeepHash.
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RepresentationMaps, thisAddOns, (IfcDataStorage)other.Database, other.RepresentationMaps, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)other.Database, other.Tag, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ElementType, thisAddOns, (IfcDataStorage)other.Database, other.ElementType, itemAddOns)) return false;
            if (PredefinedType != other.PredefinedType) return false;
            // Add-ons are looked up under each object's own id, since the two objects can have
            // different ids in their databases.
            var thisUsedBy = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var this_us)) ? this_us : null;
            var otherUsedBy = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var item_us)) ? item_us : null;
            // The final result compares both add-on lists with the same true argument that
            // DeepHash passes.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisUsedBy, thisAddOns, other.Database, otherUsedBy, itemAddOns, true);
        }
    }
}
