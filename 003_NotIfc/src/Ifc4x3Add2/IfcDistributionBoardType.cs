/*
 * Defines the type-level counterpart of the distribution board: an entity stored in an IfcDatabase
 * that carries the shared properties, representation maps and PredefinedType. Spawn, the parser
 * and AddCopyTo all build through the public constructor, which hashes every attribute except
 * GlobalId and OwnerHistory and then registers the object. HasPropertySets is treated as an
 * express set throughout: in SameContent, the content hash, DeepHash and DeepEquals.
 * RepresentationMaps goes through the plain collection helpers in all of those places. These four
 * methods have to stay aligned field by field, or equal objects could hash differently. Deep
 * comparison follows references into each object's own database, and it includes add-on lists
 * keyed by IfcId.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using static ImportIO;


namespace NotIfc.Ifc4x3Add2;

public sealed class IfcDistributionBoardType : IfcFlowControllerType {
    // attributes:
    public readonly Entry<IfcDistributionBoardTypeEnum> PredefinedType;

    /// <summary>
    /// Returns the class tag used to identify this entity kind without a type test.
    /// </summary>
    public override IfcClassId ClassId() {
        return IfcClassId.IfcDistributionBoardType;
    }

    // constructor with cached content and globalId
    public IfcDistributionBoardType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDistributionBoardTypeEnum> predefinedType_10)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) {
        // The chained private constructor has already computed the hash and set PredefinedType, so
        // AddToDatabase is called on a fully assigned object.
        AddToDatabase();
    }
    /// <summary>
    /// Receives the content hash already computed from the raw arguments, so it is worked out once
    /// before the base constructor runs.
    /// </summary>
    private IfcDistributionBoardType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDistributionBoardTypeEnum> predefinedType_10, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
        this.PredefinedType = predefinedType_10;
    }

    // construct without an id
    public static IfcDistributionBoardType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDistributionBoardTypeEnum> predefinedType_10) {
        // A guid already mapped to an id in this database makes Spawn throw, which keeps GlobalId
        // unique per database.
        if(db.GetIfcIdForGuid(globalId_1) != null) { throw new Exception("IfcDistributionBoardType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
        // The new id is the current maximum plus one: a database whose highest id is 99 gives this
        // type id 100.
        return new IfcDistributionBoardType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }

    /// <summary>
    /// Reads attribute strings 1 to 9 in STEP order; index 0 is skipped because the guid is passed
    /// in already parsed. Every attribute is attempted even after a failure, so one call reports
    /// all the bad fields.
    /// </summary>
    public static (bool, IfcBase) TryDistributionBoardTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
        bool ok = true;
        string s;
        // If the list is too short, the missing attribute is parsed as "$", an unset value, so no
        // error is logged for it.
        s = 1 < data.Count ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) {
            Messages.Handle(Messages.Type.Error, "IfcDistributionBoardType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            // A single reference that fails to parse is replaced by a null entry holding
            // IfcId.Null, and ok is set to false.
            ownerHistory_2 = new(DataEntry.Null, IfcId.Null);
            ok = false;
        }
        s = 2 < data.Count ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {
            Messages.Handle(Messages.Type.Error, "IfcDistributionBoardType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            name_3 = new(DataEntry.Null, IfcId.Null);
            ok = false;
        }
        s = 3 < data.Count ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) {
            Messages.Handle(Messages.Type.Error, "IfcDistributionBoardType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            description_4 = new(DataEntry.Null, IfcId.Null);
            ok = false;
        }
        s = 4 < data.Count ? data[4] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5)) {
            Messages.Handle(Messages.Type.Error, "IfcDistributionBoardType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            applicableOccurrence_5 = new(DataEntry.Null, IfcId.Null);
            ok = false;
        }
        s = 5 < data.Count ? data[5] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
            Messages.Handle(Messages.Type.Error, "IfcDistributionBoardType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
            // A collection attribute that fails to parse falls back to a null entry holding the
            // shared empty id collection, not IfcId.Null, so later code that walks the collection
            // still has one to iterate.
            hasPropertySets_6 = new(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            ok = false;
        }
        s = 6 < data.Count ? data[6] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) {
            Messages.Handle(Messages.Type.Error, "IfcDistributionBoardType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
            representationMaps_7 = new(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            ok = false;
        }
        s = 7 < data.Count ? data[7] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) {
            Messages.Handle(Messages.Type.Error, "IfcDistributionBoardType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            tag_8 = new(DataEntry.Null, IfcId.Null);
            ok = false;
        }
        s = 8 < data.Count ? data[8] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9)) {
            Messages.Handle(Messages.Type.Error, "IfcDistributionBoardType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            elementType_9 = new(DataEntry.Null, IfcId.Null);
            ok = false;
        }
        s = 9 < data.Count ? data[9] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcDistributionBoardTypeEnum> predefinedType_10)) {
            Messages.Handle(Messages.Type.Error, "IfcDistributionBoardType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcDistributionBoardTypeEnum> from " + s);
            predefinedType_10 = new(DataEntry.Null, IfcDistributionBoardTypeEnum.NULL);
            ok = false;
        }
        // The object is built and registered even if ok is false, so a failed parse still leaves
        // an entry in the database.
        return (ok, new IfcDistributionBoardType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
    }

    // conversions:
    public override string ToString() {
        // Writes the attributes in parse order. The select-typed fields go through
        // SelectToIfcString with the database, and the two collections and the enum are written
        // directly.
        var content = ImportIO.ToIfcString(IfcId) + "= IFCDISTRIBUTIONBOARDTYPE("
         + GlobalId.ToIfcString() + ","
         + ImportIO.ToIfcString(OwnerHistory) + ","
         + ImportIO.SelectToIfcString(Name, Database) + ","
         + ImportIO.SelectToIfcString(Description, Database) + ","
         + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
         + ImportIO.ToIfcString(HasPropertySets) + ","
         + ImportIO.ToIfcString(RepresentationMaps) + ","
         + ImportIO.SelectToIfcString(Tag, Database) + ","
         + ImportIO.SelectToIfcString(ElementType, Database) + ","
         + ImportIO.ToIfcString(PredefinedType) + ");";
        return content;
    }

    // database navigation
    public override IEnumerable<IfcId> ReferencedIfcIds() {
        // The only extra attribute is an enum, so there are no ids to add beyond the base list.
        return base.ReferencedIfcIds();
    }
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
        // This entity's own id and every reference, including each id inside both collections, are
        // translated through map, so the copy points at the mapped ids in the target database.
        var id = IfcId.IfcIdCopy(map);
        var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
        var name_3 = Name.IfcIdCopy(map);
        var description_4 = Description.IfcIdCopy(map);
        var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
        var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
        var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
        var tag_8 = Tag.IfcIdCopy(map);
        var elementType_9 = ElementType.IfcIdCopy(map);
        // Registration happens in the constructor, so the result is discarded. GlobalId and
        // PredefinedType carry no id and are copied as they are.
        _ = new IfcDistributionBoardType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
    }

    // compare
    public override bool SameData(IIfcBase item) {
        // Adds equal GlobalId and OwnerHistory on top of SameContent, because those two are left
        // out of the content hash.
        if (item != null) if (item is IfcDistributionBoardType item_ok) if (GlobalId == item_ok.GlobalId) if (OwnerHistory == item_ok.OwnerHistory) {
                        return SameContent(item_ok);
                    }
        return false;
    }
    public override bool SameContent(IIfcBase item) {
        // HasPropertySets uses the express-set comparison while RepresentationMaps uses plain
        // ContentEquals. These choices mirror AddExpressSet and Add in ComputeContentHash, so
        // equality and hash stay consistent.
        if (item != null) if (item is IfcDistributionBoardType item_ok) if (Name == item_ok.Name) if (Description == item_ok.Description) if (ApplicableOccurrence == item_ok.ApplicableOccurrence) if (HasPropertySets.ContentEqualsExpressSet(item_ok.HasPropertySets)) if (RepresentationMaps.ContentEquals(item_ok.RepresentationMaps)) if (Tag == item_ok.Tag) if (ElementType == item_ok.ElementType) if (PredefinedType == item_ok.PredefinedType) {
                                return true;
                            }
        return false;
    }

    /// <summary>
    /// Hashes the attributes SameContent compares, in the same order. The result is the cached
    /// content hash, and editing one method without the other would let equal objects hash
    /// differently.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDistributionBoardTypeEnum> predefinedType_10) {
        var hash = new Crc32();
        hash.Add(name_3);
        hash.Add(description_4);
        hash.Add(applicableOccurrence_5);
        // The property sets are hashed through AddExpressSet, matching ContentEqualsExpressSet in
        // SameContent; the representation maps on the next line use the plain Add.
        hash.AddExpressSet(hasPropertySets_6);
        hash.Add(representationMaps_7);
        hash.Add(tag_8);
        hash.Add(elementType_9);
        {
            hash.Add((byte)predefinedType_10.Data);
            // The entry state is always hashed as a byte, and the enum value is added only in the
            // Value state. A null entry therefore hashes the same no matter what enum value it
            // carries.
            if (predefinedType_10.Data == DataEntry.Value) hash.Add((byte)predefinedType_10.Value);
        }
        return hash.Inverse;
    }

    // addons:

    public override IEnumerable<IfcId> AddOnTo() {
        // An empty result means this type never registers itself as an add-on of another entity.
        return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Each reference is hashed by the content it resolves to in Database, not by its raw id. The
    /// property sets use the express-set helper, as in the content hash, so the hash can match
    /// across databases with different ids.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn) {
        var hash = new Crc32();
        ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
        ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
        ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
        // The express-set helper here pairs with DeepEqualsExpressSet in DeepEquals; changing one
        // without the other would break the link between hash and equality.
        ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
        ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
        ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
        ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
        {
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
        }
        {
            List<IfcId>? thisAddOn;
            // When an add-on list exists for this IfcId it is folded in as an express set.
            // Otherwise the same helper is called with null, so having no add-ons also adds a
            // defined value to the hash.
            if (addOns != null && addOns.TryGetValue(this.IfcId, out thisAddOn)) {
                hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOn, addOns, true));
            } else {
                hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, null, addOns, true));
            }
        }
        return hash.Inverse;
    }

    /// <summary>
    /// Walks the attributes in DeepHash order and returns false at the first difference. Each side
    /// resolves references in its own database with its own add-on dictionary, so equal structures
    /// with different ids can still match.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn) {
        if (item == null) return false;
        if (item is not IfcDistributionBoardType item_ok) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item_ok.Database, item_ok.Name, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item_ok.Database, item_ok.Description, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, item_ok.Database, item_ok.ApplicableOccurrence, itemAddOns)) return false;
        // The property sets are compared as an express set here, matching the helper used for them
        // in DeepHash.
        if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, item_ok.Database, item_ok.HasPropertySets, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, item_ok.Database, item_ok.RepresentationMaps, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, item_ok.Database, item_ok.Tag, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, item_ok.Database, item_ok.ElementType, itemAddOns)) return false;
        // PredefinedType is compared by value, because an enum entry has nothing to resolve in the
        // database.
        if (PredefinedType != item_ok.PredefinedType) return false;
        {
            List<IfcId>? thisAddOn;
            List<IfcId>? itemAddOn;
            // Each object's add-on list is looked up by that object's own id in its own
            // dictionary; a missing dictionary or key gives null.
            thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId>? thisFound) ? thisFound : null;
            itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(item_ok.IfcId, out List<IfcId>? itemFound) ? itemFound : null;
            // The two add-on lists, either of which may be null, are compared as express sets,
            // using the same rule as the add-on part of DeepHash.
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, item_ok.Database, itemAddOn, itemAddOns, true)) return false;
        }
        return true;
    }
}
