/*
 * Represents one IFC2x3 DISTRIBUTIONCHAMBERELEMENTTYPE record in an IfcDatabase: nine attributes
 * passed to IfcDistributionFlowElementType, plus a PredefinedType enumeration entry kept here. New
 * records come from Spawn, parsed ones from TryDistributionChamberElementTypeFromIfcString, and
 * copies from AddCopyTo, and all three go through the public constructor, which hashes the content
 * before calling AddToDatabase. ToString writes attributes in the parser's order. HasPropertySets
 * is handled as an EXPRESS set and RepresentationMaps as a plain collection, and that pairing is
 * kept alike across SameContent, ComputeContentHash, DeepHash and DeepEquals.
 */
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcDistributionChamberElementType : IfcDistributionFlowElementType
        {
        /// <summary>
        /// The only attribute this class stores. As an enumeration it holds no IfcId, so copying,
        /// hashing and comparing use it directly instead of remapping or resolving it.
        /// </summary>
        public readonly Entry<IfcDistributionChamberElementTypeEnum> PredefinedType;
        public override IfcClassId ClassId() => IfcClassId.IfcDistributionChamberElementType;

        /// <summary>
        /// Computes the content hash from the eight attributes other than GlobalId and
        /// OwnerHistory, PredefinedType included. AddToDatabase runs in this body, after the
        /// private constructor has assigned PredefinedType, so the record is complete when that
        /// call is made.
        /// </summary>
        public IfcDistributionChamberElementType(
            NotIfc.Ifc2x3.IfcDatabase database, NotIfc.IfcId id, QGuid globalId_1,
            Entry<NotIfc.IfcId> ownerHistory_2, Entry<NotIfc.IfcId> name_3,
            Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> applicableOccurrence_5,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7,
            Entry<NotIfc.IfcId> tag_8, Entry<NotIfc.IfcId> elementType_9,
            Entry<IfcDistributionChamberElementTypeEnum> predefinedType_10)
            : this(database, id, globalId_1,
                   ownerHistory_2, name_3,
                   description_4, applicableOccurrence_5,
                   hasPropertySets_6, representationMaps_7,
                   tag_8, elementType_9,
                   predefinedType_10,
                   ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
            { AddToDatabase(); }

        /// <summary>
        /// Reached only from the public constructor. The base receives the hash and the nine
        /// inherited attributes, and PredefinedType is assigned here because the base does not take
        /// it.
        /// </summary>
        private IfcDistributionChamberElementType(
            NotIfc.Ifc2x3.IfcDatabase database, NotIfc.IfcId id, QGuid globalId_1,
            Entry<NotIfc.IfcId> ownerHistory_2, Entry<NotIfc.IfcId> name_3,
            Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> applicableOccurrence_5,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7,
            Entry<NotIfc.IfcId> tag_8, Entry<NotIfc.IfcId> elementType_9,
            Entry<IfcDistributionChamberElementTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1,
                   ownerHistory_2, name_3,
                   description_4, applicableOccurrence_5,
                   hasPropertySets_6, representationMaps_7,
                   tag_8, elementType_9, contentHash)
                { PredefinedType = predefinedType_10; }

        /// <summary>
        /// Creates a new type record under id MaxIfcId()+1; for example, a database whose highest
        /// id is 7 gives the new record id 8.
        /// </summary>
        public static IfcDistributionChamberElementType Spawn(NotIfc.Ifc2x3.IfcDatabase db, QGuid globalId_1, Entry<NotIfc.IfcId> ownerHistory_2, Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7, Entry<NotIfc.IfcId> tag_8, Entry<NotIfc.IfcId> elementType_9, Entry<IfcDistributionChamberElementTypeEnum> predefinedType_10)
        {
            // Throws before any id is chosen if the guid already maps to an id in db, so Spawn
            // cannot create a second record with an existing guid.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcDistributionChamberElementType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcDistributionChamberElementType(db, new NotIfc.IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Reads positions 1 to 9 of data, with the guid passed in already parsed as globalId_1.
        /// The returned flag is false when any attribute failed to parse, but the instance is
        /// built, and goes through AddToDatabase, in either case.
        /// </summary>
        public new static (bool, NotIfc.Ifc2x3.IfcBase) TryDistributionChamberElementTypeFromIfcString(NotIfc.Ifc2x3.IfcDatabase database, NotIfc.IfcId id, QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            string s;
            bool good = true;
            // Missing positions default to "$", the STEP unset marker, so a list of six strings
            // leaves positions 6 to 9 unset rather than throwing. A failure logs an error with the
            // record id and the bad text, clears good and substitutes a Null entry, so parsing
            // continues with the next attribute.
            s = 1<data.Count ? data[1] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> ownerHistory_2)) { good = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElementType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); ownerHistory_2 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 2<data.Count ? data[2] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> name_3)) { good = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElementType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); name_3 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 3<data.Count ? data[3] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> description_4)) { good = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElementType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); description_4 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 4<data.Count ? data[4] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> applicableOccurrence_5)) { good = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElementType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); applicableOccurrence_5 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            // Collection attributes fall back to a Null entry carrying
            // ImportIO.EmptyIfcIdCollection, not a null collection.
            s = 5<data.Count ? data[5] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6)) { good = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElementType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+s); hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            s = 6<data.Count ? data[6] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7)) { good = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElementType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+s); representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            s = 7<data.Count ? data[7] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> tag_8)) { good = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElementType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); tag_8 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 8<data.Count ? data[8] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> elementType_9)) { good = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElementType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); elementType_9 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            // The enumeration falls back to a Null entry whose value is
            // IfcDistributionChamberElementTypeEnum.NULL.
            s = 9<data.Count ? data[9] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<IfcDistributionChamberElementTypeEnum> predefinedType_10)) { good = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElementType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<Ifc2x3.IfcDistributionChamberElementTypeEnum> from "+s); predefinedType_10 = new Entry<IfcDistributionChamberElementTypeEnum>(DataEntry.Null, IfcDistributionChamberElementTypeEnum.NULL); }
            return (good, new IfcDistributionChamberElementType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }
        /// <summary>
        /// Writes the attributes in the parser's order, with PredefinedType last. Name,
        /// Description, ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with
        /// the database; the rest use plain ToIfcString.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCDISTRIBUTIONCHAMBERELEMENTTYPE("
            + global::ImportIO.ToIfcString(GlobalId) + ","
            + ImportIO.ToIfcString(OwnerHistory) + ","
            + ImportIO.SelectToIfcString(Name, Database) + ","
            + ImportIO.SelectToIfcString(Description, Database) + ","
            + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
            + ImportIO.ToIfcString(HasPropertySets) + ","
            + ImportIO.ToIfcString(RepresentationMaps) + ","
            + ImportIO.SelectToIfcString(Tag, Database) + ","
            + ImportIO.SelectToIfcString(ElementType, Database) + ","
            + ImportIO.ToIfcString(PredefinedType) + ");";

        /// <summary>
        /// PredefinedType holds no id, so the references are exactly those the base reports.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<NotIfc.IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Copies into other, passing this id and each id-bearing attribute, both collections
        /// included, through IfcIdCopy with map. GlobalId and PredefinedType pass unchanged, and
        /// the public constructor recomputes the hash and calls AddToDatabase on other.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId,IfcId> map, IfcDatabase other)
            { IfcId thisIfcId_ = this.IfcId.IfcIdCopy(map); Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map); Entry<IfcId> name_3 = Name.IfcIdCopy(map); Entry<IfcId> description_4 = Description.IfcIdCopy(map); Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map); Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map); Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map); Entry<IfcId> tag_8 = Tag.IfcIdCopy(map); Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map); new IfcDistributionChamberElementType(other, thisIfcId_, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType); }

        /// <summary>
        /// Requires equal GlobalId and OwnerHistory, then defers to SameContent for everything
        /// else.
        /// </summary>
        public override bool SameData(NotIfc.IIfcBase item)
        {
            if (item != null && item is IfcDistributionChamberElementType other && this.GlobalId == other.GlobalId && this.OwnerHistory == other.OwnerHistory)
                return SameContent(other);
            return false;
        }
        /// <summary>
        /// Checks the same eight attributes that ComputeContentHash reads. HasPropertySets uses
        /// ContentEqualsExpressSet while RepresentationMaps uses ContentEquals, matching
        /// AddExpressSet and Add in the hash, so changing how either attribute is treated needs
        /// both places edited together.
        /// </summary>
        public override bool SameContent(NotIfc.IIfcBase item)
        {
            if (item != null && item is IfcDistributionChamberElementType other
                && this.Name == other.Name && this.Description == other.Description
                && this.ApplicableOccurrence == other.ApplicableOccurrence && this.HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)
                && this.RepresentationMaps.ContentEquals(other.RepresentationMaps) && this.Tag == other.Tag
                && this.ElementType == other.ElementType && this.PredefinedType == other.PredefinedType)
                return true;
            return false;
        }

        /// <summary>
        /// Feeds the content attributes into a CRC-32 in a fixed order and returns its Inverse.
        /// Reordering the calls changes every record's hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDistributionChamberElementTypeEnum> predefinedType_10)
        {
            var crc32 = new Obtevia.Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportIO.Add(crc32, applicableOccurrence_5);
            crc32.AddExpressSet(hasPropertySets_6);
            crc32.Add(representationMaps_7);
            ImportIO.Add(crc32, tag_8);
            ImportIO.Add(crc32, elementType_9);
            // The enum entry adds its Data byte and, only when Data is DataEntry.Value, its value
            // as a byte. An unset entry therefore contributes one byte and a set one contributes
            // two.
            crc32.Add((byte)predefinedType_10.Data); if(predefinedType_10.Data == DataEntry.Value) crc32.Add((byte)predefinedType_10.Value);
            return crc32.Inverse;
        }
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

        /// <summary>
        /// Passes each id-bearing attribute to AddDeepHash with Database and the add-on map, in the
        /// same order DeepEquals checks them.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var thisHash = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(thisHash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(thisHash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(thisHash, Database, ApplicableOccurrence, addOns);
            // The set variant here pairs with DeepEqualsExpressSet in DeepEquals.
            ImportDeepComparison.AddDeepHashExpressSet(thisHash, Database, HasPropertySets, addOns);
            // The plain variant here pairs with ContentEquals in SameContent and with DeepEquals
            // below.
            ImportDeepComparison.AddDeepHash(thisHash, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(thisHash, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(thisHash, Database, ElementType, addOns);
            // PredefinedType is hashed exactly as in ComputeContentHash, since it has no
            // references to resolve.
            thisHash.Add((byte)PredefinedType.Data); if(PredefinedType.Data == DataEntry.Value) thisHash.Add((byte)PredefinedType.Value);
            System.Collections.Generic.List<IfcId> thisAddOns;
            // This record's add-on list is looked up by its IfcId and is null when the map is null
            // or has no entry. That null is passed on to DeepHashExpressSet rather than skipped.
            thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var thisAddOns_)) ? thisAddOns_ : null;
            thisHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return thisHash.Inverse;
        }
        /// <summary>
        /// Checks attributes in DeepHash's order and returns false at the first mismatch, or at
        /// once for a null or differently typed item. Each side is resolved in its own database
        /// with its own add-on map.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcDistributionChamberElementType other)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
            // Compared through the set variant to stay consistent with AddDeepHashExpressSet in
            // DeepHash.
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
            // The enumeration has no references, so a plain entry comparison is enough.
            if (!(PredefinedType == other.PredefinedType)) return false;
            // Each side's add-on list comes from its own map under its own id, null when absent,
            // and the two lists are compared as sets last.
            var thisAddOnIds = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnIds_)) ? thisAddOnIds_ : null;
            var otheraddOnIds_ = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemAddOnIds_)) ? itemAddOnIds_ : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, other.Database, otheraddOnIds_, itemAddOns, true);
        }
    }
}
