/*
 * Represents one IFC2x3 DISTRIBUTIONCHAMBERELEMENT record held in an IfcDatabase. The class
 * declares no fields of its own: its eight attributes all pass to IfcDistributionFlowElement. New
 * records come from Spawn, parsed ones from TryDistributionChamberElementFromIfcString, and copies
 * from AddCopyTo. All three paths end in the public constructor, which hashes the content before
 * calling AddToDatabase. ToString writes the attributes back in the order the parser reads them.
 * SameData, SameContent and the content hash compare entry values directly, while DeepHash and
 * DeepEquals also take the database and the add-on lists into account.
 */
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcDistributionChamberElement : IfcDistributionFlowElement
        {
        public override IfcClassId ClassId() => IfcClassId.IfcDistributionChamberElement;

        /// <summary>
        /// Public construction path. It computes the content hash from the six attributes other
        /// than GlobalId and OwnerHistory and hands it to the private constructor. AddToDatabase is
        /// called only in this body, after the base has been initialised, so every instance built
        /// through here goes through that call exactly once.
        /// </summary>
        public IfcDistributionChamberElement(
            NotIfc.Ifc2x3.IfcDatabase database, NotIfc.IfcId id, QGuid globalId_1,
            Entry<NotIfc.IfcId> ownerHistory_2, Entry<NotIfc.IfcId> name_3,
            Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> objectType_5,
            Entry<NotIfc.IfcId> objectPlacement_6, Entry<NotIfc.IfcId> representation_7,
            Entry<NotIfc.IfcId> tag_8)
            : this(database, id, globalId_1,
                   ownerHistory_2, name_3,
                   description_4, objectType_5,
                   objectPlacement_6, representation_7,
                   tag_8,
                   ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
            { AddToDatabase(); }

        /// <summary>
        /// Takes the hash as a parameter so it can be computed inside the constructor chain before
        /// the base runs. Only the public constructor calls it, and AddToDatabase is left to that
        /// constructor's body.
        /// </summary>
        private IfcDistributionChamberElement(
            NotIfc.Ifc2x3.IfcDatabase database, NotIfc.IfcId id, QGuid globalId_1,
            Entry<NotIfc.IfcId> ownerHistory_2, Entry<NotIfc.IfcId> name_3,
            Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> objectType_5,
            Entry<NotIfc.IfcId> objectPlacement_6, Entry<NotIfc.IfcId> representation_7,
            Entry<NotIfc.IfcId> tag_8, uint contentHash)
            : base(database, id, globalId_1,
                   ownerHistory_2, name_3,
                   description_4, objectType_5,
                   objectPlacement_6, representation_7,
                   tag_8, contentHash) { }

        /// <summary>
        /// Creates a new record under id MaxIfcId()+1; for example, a database whose highest id is
        /// 41 gives the new record id 42.
        /// </summary>
        public static IfcDistributionChamberElement Spawn(NotIfc.Ifc2x3.IfcDatabase db, QGuid globalId_1, Entry<NotIfc.IfcId> ownerHistory_2, Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> objectType_5, Entry<NotIfc.IfcId> objectPlacement_6, Entry<NotIfc.IfcId> representation_7, Entry<NotIfc.IfcId> tag_8)
        {
            // Throws before any id is chosen if the guid already maps to an id in db, so Spawn
            // cannot create a second record with an existing guid.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcDistributionChamberElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcDistributionChamberElement(db, new NotIfc.IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
        }

        /// <summary>
        /// Builds an instance from the split attribute strings of one record, reading positions 1
        /// to 7. Position 0 is not read here, because the guid is passed in already parsed as
        /// globalId_1. The returned flag is false when any attribute failed to parse, but the
        /// instance is built, and goes through AddToDatabase, either way.
        /// </summary>
        public new static (bool, NotIfc.Ifc2x3.IfcBase) TryDistributionChamberElementFromIfcString(NotIfc.Ifc2x3.IfcDatabase database, NotIfc.IfcId id, QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            string s;
            bool good = true;
            // A missing position defaults to "$", the STEP unset marker, so a list of five strings
            // leaves positions 5 to 7 unset instead of throwing. A parse failure logs an error
            // naming the record id and the bad text, clears good and substitutes a Null entry, so
            // the remaining attributes are still read.
            s = 1<data.Count ? data[1] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> ownerHistory_2)) { good = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElement "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); ownerHistory_2 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 2<data.Count ? data[2] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> name_3)) { good = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElement "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); name_3 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 3<data.Count ? data[3] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> description_4)) { good = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElement "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); description_4 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 4<data.Count ? data[4] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> objectType_5)) { good = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElement "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); objectType_5 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 5<data.Count ? data[5] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> objectPlacement_6)) { good = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElement "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); objectPlacement_6 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 6<data.Count ? data[6] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> representation_7)) { good = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElement "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); representation_7 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 7<data.Count ? data[7] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> tag_8)) { good = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionChamberElement "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); tag_8 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            return (good, new IfcDistributionChamberElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
        }
        /// <summary>
        /// Writes the attributes in the same order the parser reads them. Name, Description,
        /// ObjectType and Tag go through SelectToIfcString with the database, while GlobalId,
        /// OwnerHistory, ObjectPlacement and Representation use plain ToIfcString.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCDISTRIBUTIONCHAMBERELEMENT("
            + global::ImportIO.ToIfcString(GlobalId) + ","
            + ImportIO.ToIfcString(OwnerHistory) + ","
            + ImportIO.SelectToIfcString(Name, Database) + ","
            + ImportIO.SelectToIfcString(Description, Database) + ","
            + ImportIO.SelectToIfcString(ObjectType, Database) + ","
            + ImportIO.ToIfcString(ObjectPlacement) + ","
            + ImportIO.ToIfcString(Representation) + ","
            + ImportIO.SelectToIfcString(Tag, Database) + ");";

        /// <summary>
        /// The class stores no attributes of its own, so its references are exactly those the base
        /// reports.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<NotIfc.IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Rebuilds this record in other, passing its own id and every id-bearing attribute through
        /// IfcIdCopy with map, while GlobalId is passed unchanged. It uses the public constructor,
        /// so the copy recomputes its hash and calls AddToDatabase on other.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId,IfcId> map, IfcDatabase other)
            { IfcId thisIfcId_ = this.IfcId.IfcIdCopy(map); Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map); Entry<IfcId> name_3 = Name.IfcIdCopy(map); Entry<IfcId> description_4 = Description.IfcIdCopy(map); Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map); Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map); Entry<IfcId> representation_7 = Representation.IfcIdCopy(map); Entry<IfcId> tag_8 = Tag.IfcIdCopy(map); new IfcDistributionChamberElement(other, thisIfcId_, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8); }

        /// <summary>
        /// Full equality: GlobalId and OwnerHistory must match before SameContent compares the
        /// remaining attributes.
        /// </summary>
        public override bool SameData(NotIfc.IIfcBase item)
        {
            if (item != null && item is IfcDistributionChamberElement other && this.GlobalId == other.GlobalId && this.OwnerHistory == other.OwnerHistory)
                return SameContent(other);
            return false;
        }
        /// <summary>
        /// Compares the same six attributes that feed ComputeContentHash, leaving out GlobalId and
        /// OwnerHistory. Adding an attribute to one of the two needs the same change in the other,
        /// so that equal content keeps an equal hash.
        /// </summary>
        public override bool SameContent(NotIfc.IIfcBase item)
        {
            if (item != null && item is IfcDistributionChamberElement other
                && this.Name == other.Name && this.Description == other.Description
                && this.ObjectType == other.ObjectType && this.ObjectPlacement == other.ObjectPlacement
                && this.Representation == other.Representation && this.Tag == other.Tag)
                return true;
            return false;
        }

        /// <summary>
        /// Feeds the six content attributes into a CRC-32 in a fixed order and returns its Inverse.
        /// Reordering these calls changes the hash of every record.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            var crc32 = new Obtevia.Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportIO.Add(crc32, objectType_5);
            ImportIO.Add(crc32, objectPlacement_6);
            ImportIO.Add(crc32, representation_7);
            ImportIO.Add(crc32, tag_8);
            return crc32.Inverse;
        }
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike the content hash, passes each attribute to AddDeepHash together with Database and
        /// the add-on map. The order is the same one DeepEquals uses.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var thisHash = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(thisHash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(thisHash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(thisHash, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(thisHash, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(thisHash, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(thisHash, Database, Tag, addOns);
            System.Collections.Generic.List<IfcId> thisAddOns;
            // This record's add-on list is looked up by its IfcId and is null when the map is null
            // or has no entry for it. That null is still passed on to DeepHashExpressSet rather
            // than skipped.
            thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var thisAddOns_)) ? thisAddOns_ : null;
            thisHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return thisHash.Inverse;
        }
        /// <summary>
        /// Mirrors DeepHash, checking the same six attributes in the same order and returning false
        /// at the first mismatch, or at once for a null or differently typed item. Each side is
        /// resolved against its own database and its own add-on map.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcDistributionChamberElement other)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            // Each side's add-on list comes from its own map under its own id, null when absent,
            // and the two lists are compared as sets last.
            var thisAddOnIds = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnIds_)) ? thisAddOnIds_ : null;
            var otheraddOnIds_ = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemAddOnIds_)) ? itemAddOnIds_ : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, other.Database, otheraddOnIds_, itemAddOns, true);
        }
    }
}
