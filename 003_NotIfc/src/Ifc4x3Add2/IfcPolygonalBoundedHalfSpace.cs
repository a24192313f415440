/*
 * Represents a half-space solid limited by a polygonal boundary, adding two reference attributes
 * to the base surface and agreement flag held by its parent. Objects enter a database in three
 * ways: by parsing a text record, through Spawn, which reuses an existing object with equal
 * content, or through AddCopyTo into another database. A CRC32 content hash over the four
 * attributes is computed before construction and handed to the base, and it covers the same
 * attributes that SameContent compares. DeepHash and DeepEquals follow references through the
 * owning database and also take in any add-on objects listed under this object's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  ///   ENTITY IfcPolygonalBoundedHalfSpace
  /// </summary>
  public sealed class IfcPolygonalBoundedHalfSpace : IfcHalfSpaceSolid
  {
    // Attribute Definitions
    public readonly Entry<IfcId> Position;
    public readonly Entry<IfcId> PolygonalBoundary;

    // IIfcBase Methods
    public override IfcClassId ClassId() { return IfcClassId.IfcPolygonalBoundedHalfSpace; }

    /// <summary>
    /// Stores the attributes without registering in any database. Spawn uses it both for a
    /// throwaway probe with a null database and for the new object, which Spawn then registers
    /// itself.
    /// </summary>
    private IfcPolygonalBoundedHalfSpace(IfcDatabase database, IfcId id, Entry<IfcId> baseSurface_1, Entry<bool> agreementFlag_2, Entry<IfcId> position_3, Entry<IfcId> polygonalBoundary_4, uint contentHash) : base(database, id, baseSurface_1, agreementFlag_2, contentHash)
    {
      Position = position_3;
      PolygonalBoundary = polygonalBoundary_4;
    }

    /// <summary>
    /// Computes the content hash from the arguments and then registers the new object in the given
    /// database, so every call through this constructor adds an object.
    /// </summary>
    public IfcPolygonalBoundedHalfSpace(IfcDatabase database, IfcId id, Entry<IfcId> baseSurface_1, Entry<bool> agreementFlag_2, Entry<IfcId> position_3, Entry<IfcId> polygonalBoundary_4) : this(database, id, baseSurface_1, agreementFlag_2, position_3, polygonalBoundary_4, ComputeContentHash(baseSurface_1, agreementFlag_2, position_3, polygonalBoundary_4))
    {
      AddToDatabase();
    }

    public static IfcPolygonalBoundedHalfSpace Spawn(IfcDatabase db, Entry<IfcId> baseSurface_1, Entry<bool> agreementFlag_2, Entry<IfcId> position_3, Entry<IfcId> polygonalBoundary_4)
    {
      uint contentHash = ComputeContentHash(baseSurface_1, agreementFlag_2, position_3, polygonalBoundary_4);
      // The probe carries a null database and a null id and goes through the private constructor,
      // so it is never registered; only its content and hash are used for the lookup.
      var existing = db.ExistingIfcId(new IfcPolygonalBoundedHalfSpace(null, IfcId.Null, baseSurface_1, agreementFlag_2, position_3, polygonalBoundary_4, contentHash));
      // When several stored objects match, the one with the smallest id is returned; for example,
      // matches with ids 12 and 7 give object 7.
      if (existing != null) return (IfcPolygonalBoundedHalfSpace)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      // With no match, the new id is one above the current maximum, for example 41 when the
      // highest id is 40.
      var obj = new IfcPolygonalBoundedHalfSpace(db, new IfcId(db.MaxIfcId() + 1), baseSurface_1, agreementFlag_2, position_3, polygonalBoundary_4, contentHash);
      obj.AddToDatabase();
      return obj;
    }

    public static (bool, IfcBase) TryPolygonalBoundedHalfSpaceFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string str;
      bool success = true;
      // Attributes are read by position, and a missing position is read as "$"; for example, a
      // record with three values has PolygonalBoundary parsed from "$". A failed parse logs an
      // error, clears success and substitutes a Null entry, so an object is still built and
      // registered and the caller must check the returned flag.
      str = 0 < data.Count ? data[0] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> baseSurface_1)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPolygonalBoundedHalfSpace " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); baseSurface_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      str = 1 < data.Count ? data[1] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<bool> agreementFlag_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPolygonalBoundedHalfSpace " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + str); agreementFlag_2 = new Entry<bool>(DataEntry.Null, false); }
      str = 2 < data.Count ? data[2] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> position_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPolygonalBoundedHalfSpace " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      str = 3 < data.Count ? data[3] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> polygonalBoundary_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPolygonalBoundedHalfSpace " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); polygonalBoundary_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      return (success, new IfcPolygonalBoundedHalfSpace(database, id, baseSurface_1, agreementFlag_2, position_3, polygonalBoundary_4));
    }

    public override string ToString()
    {
      // Attributes are written in the same order in which
      // TryPolygonalBoundedHalfSpaceFromIfcString reads them by position.
      var str = 
          this.IfcId.ToIfcString() + "= IFCPOLYGONALBOUNDEDHALFSPACE(" +
          BaseSurface.ToIfcString() + "," +
          AgreementFlag.ToIfcString() + "," +
          Position.ToIfcString() + "," +
          PolygonalBoundary.ToIfcString() + ");";
      return str;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // The parent's references come first, then this class's two references, each yielded only
      // when it holds a value with a non-null id.
      foreach (var entry in base.ReferencedIfcIds())
        yield return entry;

      if (Position.Data == DataEntry.Value)
        if (!Position.Value.IsNull)
          yield return Position.Value;

      if (PolygonalBoundary.Data == DataEntry.Value)
        if (!PolygonalBoundary.Value.IsNull)
          yield return PolygonalBoundary.Value;
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Each reference attribute is translated through the map, while AgreementFlag is a plain
      // value and is passed on unchanged. The public constructor registers the copy in the other
      // database.
      var id_0 = this.IfcId.IfcIdCopy(map);
      var baseSurface_1 = BaseSurface.IfcIdCopy(map);
      var position_3 = Position.IfcIdCopy(map);
      var polygonalBoundary_4 = PolygonalBoundary.IfcIdCopy(map);
      new IfcPolygonalBoundedHalfSpace(other, id_0, baseSurface_1, AgreementFlag, position_3, polygonalBoundary_4);
    }

    public override bool SameData(IIfcBase item)
    {
      // Check that the content matches.  But do not unpack the object from the database
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      // Compares all four attributes by entry equality without looking up the referenced objects,
      // which is why SameData can call this without unpacking anything from the database.
      if (item != null)
        if (item is IfcPolygonalBoundedHalfSpace o)
          if (BaseSurface == o.BaseSurface)
            if (AgreementFlag == o.AgreementFlag)
              if (Position == o.Position)
                if (PolygonalBoundary == o.PolygonalBoundary)
                  return true;
      return false;
    }

    private static uint ComputeContentHash(Entry<IfcId> baseSurface_1, Entry<bool> agreementFlag_2, Entry<IfcId> position_3, Entry<IfcId> polygonalBoundary_4)
    {
      // Feeds the same four attributes that SameContent compares, in constructor-argument order,
      // so the hash Spawn computes matches the one stored by the constructors.
      var crc32 = new Crc32();
      ImportIO.Add(crc32, baseSurface_1);
      ImportIO.Add(crc32, agreementFlag_2);
      ImportIO.Add(crc32, position_3);
      ImportIO.Add(crc32, polygonalBoundary_4);
      return crc32.Inverse;
    }

    // IIfcBase ExpressReverse Interface Methods
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
    // IIfcBase DeepCompare Interface Methods
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      // References are hashed through Database, following what they point to, while the flag is
      // hashed by value. The add-ons listed for this id are folded in last; a missing dictionary
      // or a missing entry passes a null list.
      Crc32 x = new Crc32();
      // my class
      x.AddDeepHash(Database, BaseSurface, addOns);
      ImportIO.Add(x, AgreementFlag);
      x.AddDeepHash(Database, Position, addOns);
      x.AddDeepHash(Database, PolygonalBoundary, addOns);
      List<IfcId> myAddOnList = ((addOns != null) && addOns.TryGetValue(IfcId, out var myAddOn)) ? myAddOn : null;
      x.Add(Database.DeepHashExpressSet(myAddOnList, addOns, true));
      return x.Inverse;
    }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcPolygonalBoundedHalfSpace obj))
        return false;
      // my class
      if (!Database.DeepEquals(BaseSurface, thisAddOns, obj.Database, obj.BaseSurface, itemAddOns))
        return false;
      // The flag is the only attribute compared by value; the references are compared through each
      // object's own database.
      if (AgreementFlag != obj.AgreementFlag)
        return false;
      if (!Database.DeepEquals(Position, thisAddOns, obj.Database, obj.Position, itemAddOns))
        return false;
      if (!Database.DeepEquals(PolygonalBoundary, thisAddOns, obj.Database, obj.PolygonalBoundary, itemAddOns))
        return false;
      // expressset
      List<IfcId> myAddOnList = ((thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out var myAddOn)) ? myAddOn : null;
      // Each side's add-ons are looked up under its own id in its own dictionary, because the two
      // objects can belong to different databases with different ids.
      List<IfcId> otherAddOnList = ((itemAddOns != null) && itemAddOns.TryGetValue(obj.IfcId, out var otherAddOn)) ? otherAddOn : null;
      if (!Database.DeepEqualsExpressSet(myAddOnList, thisAddOns, obj.Database, otherAddOnList, itemAddOns, true))
        return false;
      return true;
    }
  }
}
