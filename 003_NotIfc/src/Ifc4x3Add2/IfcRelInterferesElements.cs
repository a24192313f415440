/*
 * Holds one interference relationship between two elements as a record in an IfcDatabase, made of
 * six entries on top of the inherited global id, owner history, name and description. Records come
 * from parsing IFC argument strings, from Spawn with a fresh id, from AddCopyTo into another
 * database, or from RespawnRelationship. The public constructor computes a CRC content hash and
 * registers the record with AddToDatabase. ToString writes the record back as an IFC line. The
 * comparison methods work either on the stored ids (SameData, SameContent) or on the content those
 * ids point to (DeepHash, DeepEquals).
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// RelatingElement is the relationship's single relating object and RelatedElement its single
  /// related object, as returned by GetRelatingObjectId and GetRelatedObjectIds.
  /// </summary>
  public sealed class IfcRelInterferesElements : IfcRelConnects
  {
    /// <summary>
    /// The entries are readonly, so a change is made by building a new record, as
    /// RespawnRelationship does, rather than by editing this one.
    /// </summary>
    public readonly Entry<IfcId> RelatingElement;
    public readonly Entry<IfcId> RelatedElement;
    public readonly Entry<IfcId> InterferenceGeometry;
    public readonly Entry<IfcId> InterferenceType;
    /// <summary>
    /// ImpliedOrder is the only entry that is not an id, so it is never remapped, blanked or
    /// deep-hashed, only copied and compared directly.
    /// </summary>
    public readonly Entry<LOGICAL> ImpliedOrder;
    public readonly Entry<IfcId> InterferenceSpace;

    public override IfcClassId ClassId() { return IfcClassId.IfcRelInterferesElements; }

    /// <summary>
    /// Takes an already computed content hash and does not call AddToDatabase, so it only registers
    /// a record when reached through the public constructor.
    /// </summary>
    private IfcRelInterferesElements(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedElement_6, Entry<IfcId> interferenceGeometry_7, Entry<IfcId> interferenceType_8, Entry<LOGICAL> impliedOrder_9, Entry<IfcId> interferenceSpace_10, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
    {
      RelatingElement = relatingElement_5;
      RelatedElement = relatedElement_6;
      InterferenceGeometry = interferenceGeometry_7;
      InterferenceType = interferenceType_8;
      ImpliedOrder = impliedOrder_9;
      InterferenceSpace = interferenceSpace_10;
    }

    /// <summary>
    /// The hash covers Name through InterferenceSpace but not the global id or owner history, the
    /// same entries SameContent compares. Every call of this constructor adds the new record to the
    /// given database.
    /// </summary>
    public IfcRelInterferesElements(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedElement_6, Entry<IfcId> interferenceGeometry_7, Entry<IfcId> interferenceType_8, Entry<LOGICAL> impliedOrder_9, Entry<IfcId> interferenceSpace_10)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedElement_6, interferenceGeometry_7, interferenceType_8, impliedOrder_9, interferenceSpace_10,  ComputeContentHash(name_3, description_4, relatingElement_5, relatedElement_6, interferenceGeometry_7, interferenceType_8, impliedOrder_9, interferenceSpace_10))
    {
      AddToDatabase();
    }
    
    /// <summary>
    /// Throws if the database already maps this global id to an id. The new id is one past the
    /// database's current maximum, for example 121 when MaxIfcId returns 120.
    /// </summary>
    public static IfcRelInterferesElements Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedElement_6, Entry<IfcId> interferenceGeometry_7, Entry<IfcId> interferenceType_8, Entry<LOGICAL> impliedOrder_9, Entry<IfcId> interferenceSpace_10)
    {
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
      {
        throw new Exception("IfcRelInterferesElements.Spawn : database already contains guid " + globalId_1.IfcGuid); }
      return new IfcRelInterferesElements(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedElement_6, interferenceGeometry_7, interferenceType_8, impliedOrder_9, interferenceSpace_10);
    }

    /// <summary>
    /// The global id arrives separately, so reading starts at data[1]. A failed argument logs a
    /// warning, clears success and is replaced by a null entry. The record is still built and
    /// registered either way, so the caller must check the returned flag.
    /// </summary>
    public static (bool, IfcBase) TryRelInterferesElementsFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool success = true;
      string arg;
      // Arguments past the end of data are read as "$", the IFC null token, so a list of six items
      // reads indices 6 to 9 as "$".
      arg = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> ownerHistory_2))
      { success = false; Messages.Handle(Messages.Type.Warning, "IfcRelInterferesElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

      arg = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> name_3))
      { success = false; Messages.Handle(Messages.Type.Warning, "IfcRelInterferesElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

      arg = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> description_4))
      { success = false; Messages.Handle(Messages.Type.Warning, "IfcRelInterferesElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

      arg = 4 < data.Count ? data[4] : "$";
      // Both element ends go through the select reader, which also gets the database, while the
      // other id entries use the plain reader.
      if (!ImportIO.TrySelectFromIfcString(arg, database, out Entry<IfcId> relatingElement_5))
      { success = false; Messages.Handle(Messages.Type.Warning, "IfcRelInterferesElements " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + arg); relatingElement_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

      arg = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TrySelectFromIfcString(arg, database, out Entry<IfcId> relatedElement_6))
      { success = false; Messages.Handle(Messages.Type.Warning, "IfcRelInterferesElements " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + arg); relatedElement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

      arg = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> interferenceGeometry_7))
      { success = false; Messages.Handle(Messages.Type.Warning, "IfcRelInterferesElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg); interferenceGeometry_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

      arg = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> interferenceType_8))
      { success = false; Messages.Handle(Messages.Type.Warning, "IfcRelInterferesElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg); interferenceType_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

      arg = 8 < data.Count ? data[8] : "$";
      // The LOGICAL fallback uses LOGICAL.NULL as its value, where the id fallbacks use
      // IfcId.Null.
      if (!ImportIO.TryFromIfcString(arg, out Entry<LOGICAL> impliedOrder_9))
      { success = false; Messages.Handle(Messages.Type.Warning, "IfcRelInterferesElements " + id.ToIfcString() + " : Cannot parse Entry<LOGICAL> from " + arg); impliedOrder_9 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL); }

      arg = 9 < data.Count ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> interferenceSpace_10))
      { success = false; Messages.Handle(Messages.Type.Warning, "IfcRelInterferesElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg); interferenceSpace_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

      // Building the record here also adds it to the database, even when success is false.
      return (success, new IfcRelInterferesElements(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedElement_6, interferenceGeometry_7, interferenceType_8, impliedOrder_9, interferenceSpace_10));
    }

    public override string ToString()
    {
      // Fields are written in the same order the parser reads them, so the output parses back into
      // the same positions. Some entries are written through the database with SelectToIfcString,
      // others with plain ToIfcString.
      return IfcId.ToIfcString() + "= IFCRELINTERFERESELEMENTS("
        + GlobalId.ToIfcString() + ","
        + OwnerHistory.ToIfcString() + ","
        + Name.SelectToIfcString(Database) + ","
        + Description.SelectToIfcString(Database) + ","
        + RelatingElement.SelectToIfcString(Database) + ","
        + RelatedElement.SelectToIfcString(Database) + ","
        + InterferenceGeometry.ToIfcString() + ","
        + InterferenceType.SelectToIfcString(Database) + ","
        + ImpliedOrder.ToIfcString() + ","
        + InterferenceSpace.ToIfcString()
        + ");";
    }

    public override IfcId GetRelatingObjectId()
    {
      // Returns the stored value without checking Data, unlike the related-side method below.
      return RelatingElement.Value;
    }
    
    /// <summary>
    /// Yields at most one id, and none when the entry is not a value or holds a null id.
    /// </summary>
    public override IEnumerable<IfcId> GetRelatedObjectIds()
    {
      if (RelatedElement.Data == DataEntry.Value) { IfcId id = RelatedElement.Value; if (!id.IsNull) yield return id; }
    }
    
    /// <summary>
    /// Yields the base class's ids first, then the five id entries in field order, skipping any
    /// entry that is not a value or holds a null id.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (IfcId referencedId in base.ReferencedIfcIds())
      {
        yield return referencedId;
      }
      if (RelatingElement.Data == DataEntry.Value) { IfcId id = RelatingElement.Value; if (!id.IsNull) yield return id; }
      if (RelatedElement.Data == DataEntry.Value) { IfcId id = RelatedElement.Value; if (!id.IsNull) yield return id; }
      if (InterferenceGeometry.Data == DataEntry.Value) { IfcId id = InterferenceGeometry.Value; if (!id.IsNull) yield return id; }
      if (InterferenceType.Data == DataEntry.Value) { IfcId id = InterferenceType.Value; if (!id.IsNull) yield return id; }
      if (InterferenceSpace.Data == DataEntry.Value) { IfcId id = InterferenceSpace.Value; if (!id.IsNull) yield return id; }
    }

    /// <summary>
    /// map translates ids of this database into ids of other, and each entry is converted through
    /// IfcIdCopy. GlobalId and ImpliedOrder pass unchanged. The constructor recomputes the content
    /// hash from the mapped entries and registers the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId id_0 = IfcId.IfcIdCopy(map); 
      Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> name_3 = Name.IfcIdCopy(map);
      Entry<IfcId> description_4 = Description.IfcIdCopy(map);
      Entry<IfcId> relatingElement_5 = RelatingElement.IfcIdCopy(map);
      Entry<IfcId> relatedElement_6 = RelatedElement.IfcIdCopy(map);
      Entry<IfcId> interferenceGeometry_7 = InterferenceGeometry.IfcIdCopy(map);
      Entry<IfcId> interferenceType_8 = InterferenceType.IfcIdCopy(map);
      Entry<IfcId> interferenceSpace_10 = InterferenceSpace.IfcIdCopy(map);
      new IfcRelInterferesElements(
        other,
        id_0,
        GlobalId,
        ownerHistory_2,
        name_3,
        description_4,
        relatingElement_5,
        relatedElement_6,
        interferenceGeometry_7,
        interferenceType_8,
        ImpliedOrder ,
        interferenceSpace_10
        );
    }

    /// <summary>
    /// Returns IfcId.Null when the record was removed because an end is missing or deprecated, null
    /// when nothing needed to change, and otherwise the id of the replacement record.
    /// </summary>
    public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
    {
      bool updated = false;
      // A relationship must keep both ends, so one without a valid, non-deprecated relating or
      // related element is deleted rather than kept with a blank end.
      if (RelatingElement.Data != DataEntry.Value || RelatingElement.Value.IsNull || deprecations.Contains(RelatingElement.Value))
      {
        this.Database.RemoveObject(this.IfcId);
        return IfcId.Null;
      }
      if (RelatedElement.Data != DataEntry.Value || RelatedElement.Value.IsNull || deprecations.Contains(RelatedElement.Value))
      {
        this.Database.RemoveObject(this.IfcId);
        return IfcId.Null;
      }
      // A deprecated optional reference is blanked to a value entry holding IfcId.Null, not to
      // DataEntry.Null. For example, if only InterferenceSpace is deprecated, the replacement has
      // that id cleared and every other entry the same.
      Entry<IfcId> interferenceGeometry_7 = InterferenceGeometry;
      if (InterferenceGeometry.Data == DataEntry.Value && deprecations.Contains(InterferenceGeometry.Value))
      {
        updated = true;
        interferenceGeometry_7 = new Entry<IfcId>(DataEntry.Value ,IfcId.Null);
      }
      Entry<IfcId> interferenceType_8 = InterferenceType;
      if (InterferenceType.Data == DataEntry.Value && deprecations.Contains(InterferenceType.Value))
      {
        updated = true;
        interferenceType_8 = new Entry<IfcId>(DataEntry.Value ,IfcId.Null);
      }
      Entry<IfcId> interferenceSpace_10 = InterferenceSpace;
      if (InterferenceSpace.Data == DataEntry.Value && deprecations.Contains(InterferenceSpace.Value))
      {
        updated = true;
        interferenceSpace_10 = new Entry<IfcId>(DataEntry.Value ,IfcId.Null);
      }
      // Nothing to change means the record stays as it is and no new id is taken.
      if (!updated) return null;
      // The old record is removed before the replacement is built. The replacement keeps the same
      // GlobalId, owner history, name, description and both ends.
      this.Database.RemoveObject(this.IfcId);
      return new IfcRelInterferesElements(
        this.Database,
        new IfcId(Database.MaxIfcId() + 1),
        GlobalId,
        OwnerHistory,
        Name,
        Description,
        RelatingElement,
        RelatedElement,
        interferenceGeometry_7,
        interferenceType_8,
        ImpliedOrder,
        interferenceSpace_10).IfcId;
    }

    /// <summary>
    /// Adds GlobalId and OwnerHistory to the checks in SameContent. A null argument or a different
    /// type gives false.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcRelInterferesElements other)) return false;
      if (this.GlobalId != other.GlobalId) return false;
      if (this.OwnerHistory != other.OwnerHistory) return false;

      return this.SameContent(other);
    }

    /// <summary>
    /// Entries are compared as stored ids, so two records that point to equal objects under
    /// different ids differ here, though they can still match in DeepEquals.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcRelInterferesElements other)) return false;
      if (this.Name != other.Name) return false;
      if (this.Description != other.Description) return false;
      if (this.RelatingElement != other.RelatingElement) return false;
      if (this.RelatedElement != other.RelatedElement) return false;
      if (this.InterferenceGeometry != other.InterferenceGeometry) return false;
      if (this.InterferenceType != other.InterferenceType) return false;
      if (this.ImpliedOrder != other.ImpliedOrder) return false;
      if (this.InterferenceSpace != other.InterferenceSpace) return false;


      return true;
    }

    /// <summary>
    /// Feeds the same eight entries that SameContent compares into a CRC, in constructor argument
    /// order, and returns its Inverse. Changing the order changes every stored hash.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedElement_6, Entry<IfcId> interferenceGeometry_7, Entry<IfcId> interferenceType_8, Entry<LOGICAL> impliedOrder_9, Entry<IfcId> interferenceSpace_10)
    {
      Crc32 crc = new Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(relatingElement_5);
      crc.Add(relatedElement_6);
      crc.Add(interferenceGeometry_7);
      crc.Add(interferenceType_8);
      crc.Add(impliedOrder_9);
      crc.Add(interferenceSpace_10);
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      // This relationship is never attached to another object as an add-on.
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Follows the order of ComputeContentHash, but each id entry is hashed through AddDeepHash
    /// using the content it references and its add-ons, so equal content under different ids hashes
    /// alike. ImpliedOrder is added directly.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc = new Crc32();
      crc.AddDeepHash(this.Database, Name, addOns);
      crc.AddDeepHash(this.Database, Description, addOns);
      crc.AddDeepHash(this.Database, RelatingElement, addOns);
      crc.AddDeepHash(this.Database, RelatedElement, addOns);
      crc.AddDeepHash(this.Database, InterferenceGeometry, addOns);
      crc.AddDeepHash(this.Database, InterferenceType, addOns);
      crc.Add(ImpliedOrder);
      crc.AddDeepHash(this.Database, InterferenceSpace, addOns);
      // Add-ons attached to this record are looked up by its IfcId and hashed as an unordered set.
      // When addOns is null or has no key for this record, null is passed on.
      List<IfcId> addOnTo = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> ids)) ? ids : null;
      crc.Add(this.Database.DeepHashExpressSet(addOnTo, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Mirrors DeepHash step by step, resolving each id entry in its own database, so the two
    /// records may live in different databases with different ids.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcRelInterferesElements other)) return false;
      if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      if (!Database.DeepEquals(RelatingElement, thisAddOns, other.Database, other.RelatingElement, itemAddOns)) return false;
      if (!Database.DeepEquals(RelatedElement, thisAddOns, other.Database, other.RelatedElement, itemAddOns)) return false;
      if (!Database.DeepEquals(InterferenceGeometry, thisAddOns, other.Database, other.InterferenceGeometry, itemAddOns)) return false;
      if (!Database.DeepEquals(InterferenceType, thisAddOns, other.Database, other.InterferenceType, itemAddOns)) return false;
      if (ImpliedOrder != other.ImpliedOrder) return false;
      if (!Database.DeepEquals(InterferenceSpace, thisAddOns, other.Database, other.InterferenceSpace, itemAddOns)) return false;
      // Each side's add-on list is looked up in its own dictionary, with null used where there is
      // none, and the two lists are compared as sets.
      List<IfcId> thisAddOnTo = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisIds)) ? thisIds : null;
      List<IfcId> otherAddOnTo = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherIds)) ? otherIds : null;
      if (!Database.DeepEqualsExpressSet(thisAddOnTo, thisAddOns, other.Database, otherAddOnTo, itemAddOns, true)) return false;
      return true;
    }
  }
}
