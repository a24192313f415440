/*
 * Defines the concrete styled-representation entity: it holds a context reference, two label
 * references and a set of item references, and adds itself to an IfcDatabase. Objects are built
 * through the public constructor, through Spawn (which reuses an existing object with the same
 * content), through the string import, or through AddCopyTo into another database. A CRC-based
 * content hash is computed before construction and passed to the base class. SameContent, DeepHash
 * and DeepEquals must stay in step with ComputeContentHash, so that objects judged equal also hash
 * alike.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {

  /// <summary>
  /// Auto generated IFC 4.3 add2
  /// ENTITY IfcStyledRepresentation
  /// SUBTYPE OF (IfcStyleModel);
  /// </summary>
  public sealed class IfcStyledRepresentation : IfcStyleModel {
    /// <summary>
    /// ENTITY IfcStyledRepresentation IN 
    /// IfcRepresentation.ContextOfItems : IfcRepresentationContext (the representation context to which this representation applies); 
    /// IfcRepresentation.RepresentationIdentifier : OPTIONAL IfcLabel (a label to indicate the role the representation plays in the representation context); 
    /// IfcRepresentation.RepresentationType : OPTIONAL IfcLabel (optional, provides a hint towards the content of this representation); 
    /// IfcRepresentation.Items : SET [1:?] OF IfcRepresentationItem (the member geometric representation items that constitutes the representation); 
    /// </summary>
    public override IfcClassId ClassId() { return IfcClassId.IfcStyledRepresentation; }

    /// <summary>
    /// Computes the content hash from the four attributes and chains to the private constructor,
    /// then registers the finished object with its database.
    /// </summary>
    public IfcStyledRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4) : this(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4)) {
      AddToDatabase();
    }

    /// <summary>
    /// Builds the object without registering it, so Spawn can create a throwaway probe (null
    /// database, IfcId.Null) purely for lookup.
    /// </summary>
    private IfcStyledRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4, uint contentHash) : base(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash) {
    }

    /// <summary>
    /// Returns an existing object with identical content when one exists, instead of adding a
    /// duplicate; only otherwise does it create and register a new one.
    /// </summary>
    public static IfcStyledRepresentation Spawn(IfcDatabase db, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4) {
      var contentHash = ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4);
      // The probe carries the precomputed hash and the attributes that ExistingIfcId matches
      // against; it is never added to db.
      var copies = db.ExistingIfcId(new IfcStyledRepresentation(null, IfcId.Null, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash));
      // When several matches exist, the lowest id wins; for example, copies with ids 12 and 40
      // return #12.
      if (copies != null)
        return (IfcStyledRepresentation)db.GetObject(new IfcId(copies.Select(x => x.Id).Min()));
      // The new id is one past the database's current maximum, e.g. 101 when the highest id is
      // 100.
      var p = new IfcStyledRepresentation(db, new IfcId(db.MaxIfcId() + 1), contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash);
      p.AddToDatabase();
      return p;
    }

    /// <summary>
    /// Reads attribute strings by position (0 context, 1 identifier, 2 type, 3 items); the returned
    /// flag is false if any attribute failed to parse.
    /// </summary>
    public static (bool, IfcBase) TryStyledRepresentationFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
      var res = true;
      string s;
      // A missing trailing position is treated as "$", the unset marker, so a short list parses
      // instead of throwing.
      s = data.Count > 0 ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> contextOfItems_1)) {
        res = false;
        Messages.Handle(Messages.Type.Error, $"IfcStyledRepresentation {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        // On a parse failure the error is logged and a null entry is substituted, letting import
        // continue with the remaining attributes.
        contextOfItems_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representationIdentifier_2)) {
        res = false;
        Messages.Handle(Messages.Type.Error, $"IfcStyledRepresentation {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        representationIdentifier_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representationType_3)) {
        res = false;
        Messages.Handle(Messages.Type.Error, $"IfcStyledRepresentation {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        representationType_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> items_4)) {
        res = false;
        Messages.Handle(Messages.Type.Error, $"IfcStyledRepresentation {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
        items_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      // The object is built and registered through the public constructor even when res is false,
      // so callers must check the flag.
      return (res, new IfcStyledRepresentation(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4));
    }

    /// <summary>
    /// Writes the entity as a single "#id= IFCSTYLEDREPRESENTATION(...);" line in attribute order;
    /// the two label attributes are rendered via SelectToIfcString with the database.
    /// </summary>
    public override string ToString() {
      return IfcId.ToIfcString() + "= IFCSTYLEDREPRESENTATION(" +
        ContextOfItems.ToIfcString() + "," +
        RepresentationIdentifier.SelectToIfcString(Database) + "," +
        RepresentationType.SelectToIfcString(Database) + "," +
        Items.ToIfcString() +
        ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Maps this object's id and every reference through map, then builds the copy in other; the
    /// public constructor registers it there.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var id = IfcId.IfcIdCopy(map);
      var contextOfItems_1 = ContextOfItems.IfcIdCopy(map);
      var representationIdentifier_2 = RepresentationIdentifier.IfcIdCopy(map);
      var representationType_3 = RepresentationType.IfcIdCopy(map);
      var items_4 = Items.IfcIdCopy(map);
      new IfcStyledRepresentation(other, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4);
    }

    /// <summary>
    /// The entity has no GUID or owner history, so data equality reduces to content equality.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      if (item is null) return false;
      var other = item as IfcStyledRepresentation;
      if (other is null) return false;
      if (ContextOfItems != other.ContextOfItems) return false;
      if (RepresentationIdentifier != other.RepresentationIdentifier) return false;
      if (RepresentationType != other.RepresentationType) return false;
      // Items uses the ExpressSet comparison, the same set handling used by AddExpressSet in
      // ComputeContentHash.
      if (!Items.ContentEqualsExpressSet(other.Items)) return false;
      return true;
    }

    /// <summary>
    /// Feeds the attributes into a CRC32 in a fixed order; changing the order or the set handling
    /// would change every hash and break Spawn's duplicate lookup for existing data.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4) {
      var crc = new Crc32();
      ImportIO.Add(crc, contextOfItems_1);
      ImportIO.Add(crc, representationIdentifier_2);
      ImportIO.Add(crc, representationType_3);
      ImportExtensions.AddExpressSet(crc, items_4);
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Hashes through the referenced objects rather than their ids, then mixes in the hash of any
    /// add-on list recorded for this object.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      var crc = new Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, ContextOfItems, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, RepresentationIdentifier, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, RepresentationType, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(crc, Database, Items, addOns);
      // With no addOns map, or no entry for this id, null is passed as the add-on list.
      var add = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> add_) ? add_ : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, add, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Mirrors DeepHash attribute by attribute, then compares the add-on lists found for each side
    /// under its own IfcId.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item is null) return false;
      var other = item as IfcStyledRepresentation;
      if (other is null) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ContextOfItems, thisAddOns, other.Database, other.ContextOfItems, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationIdentifier, thisAddOns, other.Database, other.RepresentationIdentifier, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationType, thisAddOns, other.Database, other.RepresentationType, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Items, thisAddOns, other.Database, other.Items, itemAddOns)) return false;
      var add = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> add_) ? add_ : null;
      var oadd = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> oadd_) ? oadd_ : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, add, thisAddOns, other.Database, oadd, itemAddOns, true);
    }
  }
}
