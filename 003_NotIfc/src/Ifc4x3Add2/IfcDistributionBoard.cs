/*
 * Defines a distribution board entity that lives in an IfcDatabase and reads, writes, copies,
 * compares and hashes itself. Any route that creates one (Spawn, the string parser or AddCopyTo)
 * ends in the public constructor. That constructor computes a CRC32 content hash from every
 * attribute except GlobalId and OwnerHistory, then registers the object in its database.
 * SameContent compares that same set of attributes, so two boards with equal content get equal
 * content hashes. DeepHash and DeepEquals follow referenced ids into the database, and they also
 * fold in any add-on ids listed under this entity's IfcId.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static ImportIO;


namespace NotIfc.Ifc4x3Add2;

public sealed class IfcDistributionBoard : IfcFlowController {
    // attributes:
    public readonly Entry<IfcDistributionBoardTypeEnum> PredefinedType;

    /// <summary>
    /// Returns a fixed tag for this concrete class, so callers can tell entity kinds apart without
    /// type tests.
    /// </summary>
    public override IfcClassId ClassId() {
        return IfcClassId.IfcDistributionBoard;
    }

    // constructor with cached content and globalId
    public IfcDistributionBoard(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDistributionBoardTypeEnum> predefinedType_9)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) {
        // By this point the chained private constructor has already run, so the content hash and
        // PredefinedType are set before AddToDatabase is called.
        AddToDatabase();
    }
    /// <summary>
    /// Takes the content hash already computed, so the hash is worked out once from the raw
    /// arguments, before any field is assigned.
    /// </summary>
    private IfcDistributionBoard(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDistributionBoardTypeEnum> predefinedType_9, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
        this.PredefinedType = predefinedType_9;
    }

    // construct without an id
    public static IfcDistributionBoard Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDistributionBoardTypeEnum> predefinedType_9) {
        // A GlobalId may belong to only one entity per database, so a second Spawn with the same
        // guid throws instead of adding a duplicate.
        if(db.GetIfcIdForGuid(globalId_1) != null) { throw new Exception("IfcDistributionBoard.Spawn : database already contains guid " + globalId_1.IfcGuid); }
        // The new id is one above the current maximum; if MaxIfcId() returns 41, the board gets id
        // 42.
        return new IfcDistributionBoard(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }

    /// <summary>
    /// Parses attribute strings 1 to 8 in STEP order. Index 0 is not read here because the guid
    /// arrives already parsed as globalId_1. The returned flag is false if any attribute failed to
    /// parse.
    /// </summary>
    public static (bool, IfcBase) TryDistributionBoardFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
        bool ok = true;
        string s;
        // When the list is too short, the missing attribute is read as "$", so short input parses
        // as unset values and is not reported as an error.
        s = 1 < data.Count ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) {
            Messages.Handle(Messages.Type.Error, "IfcDistributionBoard " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            // After logging the error, a null entry is put in place of the bad value, so parsing
            // continues and the remaining attributes are still checked.
            ownerHistory_2 = new(DataEntry.Null, IfcId.Null);
            ok = false;
        }
        s = 2 < data.Count ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {
            Messages.Handle(Messages.Type.Error, "IfcDistributionBoard " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            name_3 = new(DataEntry.Null, IfcId.Null);
            ok = false;
        }
        s = 3 < data.Count ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) {
            Messages.Handle(Messages.Type.Error, "IfcDistributionBoard " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            description_4 = new(DataEntry.Null, IfcId.Null);
            ok = false;
        }
        s = 4 < data.Count ? data[4] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) {
            Messages.Handle(Messages.Type.Error, "IfcDistributionBoard " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            objectType_5 = new(DataEntry.Null, IfcId.Null);
            ok = false;
        }
        s = 5 < data.Count ? data[5] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) {
            Messages.Handle(Messages.Type.Error, "IfcDistributionBoard " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            objectPlacement_6 = new(DataEntry.Null, IfcId.Null);
            ok = false;
        }
        s = 6 < data.Count ? data[6] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) {
            Messages.Handle(Messages.Type.Error, "IfcDistributionBoard " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            representation_7 = new(DataEntry.Null, IfcId.Null);
            ok = false;
        }
        s = 7 < data.Count ? data[7] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) {
            Messages.Handle(Messages.Type.Error, "IfcDistributionBoard " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            tag_8 = new(DataEntry.Null, IfcId.Null);
            ok = false;
        }
        s = 8 < data.Count ? data[8] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcDistributionBoardTypeEnum> predefinedType_9)) {
            Messages.Handle(Messages.Type.Error, "IfcDistributionBoard " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcDistributionBoardTypeEnum> from " + s);
            predefinedType_9 = new(DataEntry.Null, IfcDistributionBoardTypeEnum.NULL);
            ok = false;
        }
        // The entity is built and registered even when ok is false, so callers must check the flag
        // and not rely on the object being absent.
        return (ok, new IfcDistributionBoard(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }

    // conversions:
    public override string ToString() {
        // Writes the attributes in the same order the parser reads them. Name, Description,
        // ObjectType and Tag go through SelectToIfcString, which is also given the database, while
        // the plain references and the enum are written directly.
        var content = ImportIO.ToIfcString(IfcId) + "= IFCDISTRIBUTIONBOARD("
         + GlobalId.ToIfcString() + ","
         + ImportIO.ToIfcString(OwnerHistory) + ","
         + ImportIO.SelectToIfcString(Name, Database) + ","
         + ImportIO.SelectToIfcString(Description, Database) + ","
         + ImportIO.SelectToIfcString(ObjectType, Database) + ","
         + ImportIO.ToIfcString(ObjectPlacement) + ","
         + ImportIO.ToIfcString(Representation) + ","
         + ImportIO.SelectToIfcString(Tag, Database) + ","
         + ImportIO.ToIfcString(PredefinedType) + ");";
        return content;
    }

    // database navigation
    public override IEnumerable<IfcId> ReferencedIfcIds() {
        // Adds nothing to the base list, because PredefinedType is an enum and holds no IfcId.
        return base.ReferencedIfcIds();
    }
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
        // Every id, including this entity's own, is translated through map, so references in the
        // copy point at the mapped ids in the target database.
        var id = IfcId.IfcIdCopy(map);
        var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
        var name_3 = Name.IfcIdCopy(map);
        var description_4 = Description.IfcIdCopy(map);
        var objectType_5 = ObjectType.IfcIdCopy(map);
        var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
        var representation_7 = Representation.IfcIdCopy(map);
        var tag_8 = Tag.IfcIdCopy(map);
        // The public constructor registers the copy in other. GlobalId and PredefinedType are
        // passed unchanged, since neither is an IfcId.
        _ = new IfcDistributionBoard(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
    }

    // compare
    public override bool SameData(IIfcBase item) {
        // SameData is SameContent plus equal GlobalId and OwnerHistory, the two attributes the
        // content hash leaves out.
        if (item != null) if (item is IfcDistributionBoard item_ok) if (GlobalId == item_ok.GlobalId) if (OwnerHistory == item_ok.OwnerHistory) {
                        return SameContent(item_ok);
                    }
        return false;
    }
    public override bool SameContent(IIfcBase item) {
        // Compares exactly the attributes fed to ComputeContentHash, in the same order; adding a
        // field to one requires adding it to the other.
        if (item != null) if (item is IfcDistributionBoard item_ok) if (Name == item_ok.Name) if (Description == item_ok.Description) if (ObjectType == item_ok.ObjectType) if (ObjectPlacement == item_ok.ObjectPlacement) if (Representation == item_ok.Representation) if (Tag == item_ok.Tag) if (PredefinedType == item_ok.PredefinedType) {
                            return true;
                        }
        return false;
    }

    /// <summary>
    /// Produces the content hash passed to the base constructor. Any change here also changes which
    /// objects SameContent treats as equal in hash-based lookups.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDistributionBoardTypeEnum> predefinedType_9) {
        var hash = new Crc32();
        hash.Add(name_3);
        hash.Add(description_4);
        hash.Add(objectType_5);
        hash.Add(objectPlacement_6);
        hash.Add(representation_7);
        hash.Add(tag_8);
        {
            // The entry state is hashed as one byte, and the enum value is added only when the
            // state is Value. So an unset entry hashes the same whatever value it holds, such as
            // the NULL fallback set during parsing.
            hash.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) hash.Add((byte)predefinedType_9.Value);
        }
        return hash.Inverse;
    }

    // addons:

    public override IEnumerable<IfcId> AddOnTo() {
        // Returns no ids, so this entity attaches itself to nothing as an add-on.
        return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Unlike the content hash, each reference is hashed by what it points to in Database (through
    /// ImportDeepComparison), not by its id. Equal structures in different databases can therefore
    /// hash alike.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn) {
        var hash = new Crc32();
        ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
        ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
        ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
        ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
        ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
        ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
        {
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
        }
        {
            List<IfcId>? thisAddOn;
            // Any add-on list stored under this entity's id is hashed as an unordered-style
            // express set. With no dictionary or no entry, the same helper is called with null, so
            // the two cases still hash in a consistent way.
            if (addOns != null && addOns.TryGetValue(this.IfcId, out thisAddOn)) {
                hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOn, addOns, true));
            } else {
                hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, null, addOns, true));
            }
        }
        return hash.Inverse;
    }

    /// <summary>
    /// Checks the same attributes as DeepHash, in the same order, and returns false at the first
    /// mismatch. Each side is resolved in its own database with its own add-on dictionary.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn) {
        if (item == null) return false;
        if (item is not IfcDistributionBoard item_ok) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item_ok.Database, item_ok.Name, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item_ok.Database, item_ok.Description, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, item_ok.Database, item_ok.ObjectType, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, item_ok.Database, item_ok.ObjectPlacement, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, item_ok.Database, item_ok.Representation, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, item_ok.Database, item_ok.Tag, itemAddOns)) return false;
        // The enum holds no reference, so it is compared directly instead of through the database.
        if (PredefinedType != item_ok.PredefinedType) return false;
        {
            List<IfcId>? thisAddOn;
            List<IfcId>? itemAddOn;
            // Each side looks up its add-ons by its own IfcId in its own dictionary. A side with
            // no dictionary or no entry gets null, and null is then compared as an empty add-on
            // set.
            thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId>? thisFound) ? thisFound : null;
            itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(item_ok.IfcId, out List<IfcId>? itemFound) ? itemFound : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, item_ok.Database, itemAddOn, itemAddOns, true)) return false;
        }
        return true;
    }
}
