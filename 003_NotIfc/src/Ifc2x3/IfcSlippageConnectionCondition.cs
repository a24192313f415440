/*
 * Holds one slippage connection condition in an IfcDatabase: a Name entry plus three optional
 * double values for X, Y and Z. Objects are created in three ways: by parsing
 * (TrySlippageConnectionConditionFromIfcString), by Spawn, which first looks for an existing
 * object with the same content, or by AddCopyTo into another database. A content hash over the
 * four attributes is computed before construction and passed to the base. SameContent compares the
 * same four attributes. ToString writes the object back as a STEP-style line. DeepHash and
 * DeepEquals compare objects across databases, following Name and any add-on ids.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

// Docs: https://technical.buildingsmart.org/standards/ifc/ifc-schema-specifications/
// Docs: https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/FINAL/HTML/ifcstructuralloadresource/schema/lexical/ifcslippageconnectioncondition.htm

namespace NotIfc.Ifc2x3
{
  // ENTITY IfcSlippageConnectionCondition
  // SUBTYPE OF (IfcStructuralConnectionCondition);
  //   SlippageX : OPTIONAL IfcLengthMeasure;
  //   SlippageY : OPTIONAL IfcLengthMeasure;
  //   SlippageZ : OPTIONAL IfcLengthMeasure;
  // END_ENTITY;
  public sealed class IfcSlippageConnectionCondition : IfcStructuralConnectionCondition
  {
    // Members
    public readonly Entry<double> SlippageX;
    /// <summary>
    /// Each slippage is an Entry, which pairs a DataEntry state with a double; a parse failure
    /// stores state Null with 0.0.
    /// </summary>
    public readonly Entry<double> SlippageY;
    public readonly Entry<double> SlippageZ;

    // Read-only
    public override IfcClassId ClassId() { return IfcClassId.IfcSlippageConnectionCondition; }

    // Constructor
    //
    public IfcSlippageConnectionCondition(IfcDatabase database,
      IfcId id,
      Entry<IfcId> name_1,
      Entry<double> slippageX_2,
      Entry<double> slippageY_3,
      Entry<double> slippageZ_4)
        : this(database, id,
            name_1,
            slippageX_2,
            slippageY_3,
            slippageZ_4,
            ComputeContentHash(
                name_1,
                slippageX_2,
                slippageY_3,
                slippageZ_4))
    {
      // Registration runs only after the private constructor has set every field, so the database
      // never sees a half-built object.
      AddToDatabase();
    }

    /// <summary>
    /// Takes a ready-made hash, and does not register the object. This lets Spawn build a throwaway
    /// probe with a null database.
    /// </summary>
    private IfcSlippageConnectionCondition(IfcDatabase database,
      IfcId id,
      Entry<IfcId> name_1,
      Entry<double> slippageX_2,
      Entry<double> slippageY_3,
      Entry<double> slippageZ_4,
      uint contentHash) : base(database, id,
          name_1,
          contentHash)
    {
      SlippageX = slippageX_2;
      SlippageY = slippageY_3;
      SlippageZ = slippageZ_4;
    }

    // Methods
    //

    /// <summary> Create an entry that is unique in the database. May try to join
    /// with identical entries. </summary>
    public static IfcSlippageConnectionCondition Spawn(IfcDatabase db,
       Entry<IfcId> name_1,
       Entry<double> slippageX_2,
       Entry<double> slippageY_3,
       Entry<double> slippageZ_4)
    {
      // The hash is computed once and shared by the probe and by any new object, so both carry the
      // same value.
      uint contentHash = ComputeContentHash(name_1, slippageX_2, slippageY_3, slippageZ_4);

      // The probe has a null database and a null id and is never added; it exists only so
      // ExistingIfcId can look for matching content.
      IEnumerable<IfcId> entries = db.ExistingIfcId(new IfcSlippageConnectionCondition(null, NotIfc.IfcId.Null,
        name_1,
        slippageX_2,
        slippageY_3,
        slippageZ_4, contentHash));
      // A non-null result means matches were found. The lowest matching id wins, so with matches
      // #7 and #12, object #7 is returned and nothing new is created.
      if (entries != null)
      {
        return (IfcSlippageConnectionCondition)db.GetObject(new IfcId(
            entries.Select(x => x.Id).Min()));
      }

      // With no match, the new id is one past the current maximum: a maximum of 41 gives id 42.
      IfcSlippageConnectionCondition ret =
          new IfcSlippageConnectionCondition(db, new IfcId(db.MaxIfcId() + 1),
          name_1,
          slippageX_2,
          slippageY_3,
          slippageZ_4, contentHash);
      // Needed because the private constructor used here does not register the object itself.
      ret.AddToDatabase();
      return ret;
    }

    /// <summary>
    /// Reads positional fields: Name from data[0], then the slippages from data[1] to data[3]. Each
    /// field that fails to parse is logged, turns the pass flag false, and is replaced by a Null
    /// entry, so later fields are still read.
    /// </summary>
    public static (bool pass, IfcBase value) TrySlippageConnectionConditionFromIfcString(
      IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string s;
      bool ret = true;

      // A missing trailing field is read as "$", the STEP mark for an unset value, so a short data
      // list does not throw.
      s = (0 < data.Count) ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1))
      {
        ret = false;
        Messages.Handle(Messages.Type.Error, "IfcSlippageConnectionCondition " + ImportIO.ToIfcString(id) +
          " : Cannot parse Entry<IfcId> from " + s);
        // The fallback keeps the object constructible after a parse error.
        name_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      s = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<double> slippageX_2))
      {
        ret = false;
        Messages.Handle(Messages.Type.Error, "IfcSlippageConnectionCondition " + ImportIO.ToIfcString(id) +
          " : Cannot parse Entry<double> from " + s);
        slippageX_2 = new Entry<double>(DataEntry.Null, 0.0);
      }

      s = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<double> slippageY_3))
      {
        ret = false;
        Messages.Handle(Messages.Type.Error, "IfcSlippageConnectionCondition " + ImportIO.ToIfcString(id) +
          " : Cannot parse Entry<double> from " + s);
        slippageY_3 = new Entry<double>(DataEntry.Null, 0.0);
      }

      s = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<double> slippageZ_4))
      {
        ret = false;
        Messages.Handle(Messages.Type.Error, "IfcSlippageConnectionCondition " + ImportIO.ToIfcString(id) +
          " : Cannot parse Entry<double> from " + s);
        slippageZ_4 = new Entry<double>(DataEntry.Null, 0.0);
      }

      // The object is built and registered even when pass is false, so callers get a value in
      // every case.
      IfcBase value = new IfcSlippageConnectionCondition(database, id,
        name_1,
        slippageX_2,
        slippageY_3,
        slippageZ_4);

      return (ret, value);
    }

    // Object
    //
    public override string ToString()
    {
      // Name is written with the database passed in, while the three slippage values are written
      // from their entries alone.
      return ImportIO.ToIfcString(IfcId) + "= IFCSLIPPAGECONNECTIONCONDITION(" +
            ImportIO.SelectToIfcString(Name, Database) + "," +
            ImportIO.ToIfcString(SlippageX) + "," +
            ImportIO.ToIfcString(SlippageY) + "," +
            ImportIO.ToIfcString(SlippageZ) + ");";
    }

    // IIfcBase
    //
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // The slippage values hold no ids, so only the base's references are reported.
      return base.ReferencedIfcIds();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // The own id and Name are mapped through map to ids valid in the other database. The
      // slippage doubles carry over unchanged.
      IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
      Entry<IfcId> name_1 = Name.IfcIdCopy(map);
      // The public constructor adds the copy to the other database; that is why the result is not
      // kept.
      new IfcSlippageConnectionCondition(other, id,
        name_1,
        SlippageX,
        SlippageY,
        SlippageZ);
    }

    public override bool SameData(IIfcBase item)
    {
      // There is no global id or owner history here, so data equality is the same as content
      // equality.
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      // Only another IfcSlippageConnectionCondition can match; null or any other type gives false.
      if (item is IfcSlippageConnectionCondition t)
        return Name == t.Name &&
          SlippageX == t.SlippageX &&
          SlippageY == t.SlippageY &&
          SlippageZ == t.SlippageZ;
      return false;
    }

    /// <summary>
    /// Covers the same four attributes that SameContent compares, in declaration order, so equal
    /// content gives an equal hash.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> slippageX_2, Entry<double> slippageY_3, Entry<double> slippageZ_4)
    {
      var crc = new Crc32();
      crc.Add(name_1);
      crc.Add(slippageX_2);
      crc.Add(slippageY_3);
      crc.Add(slippageZ_4);
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      // This object attaches to no other object as an add-on.
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Crc32();
      // Name is hashed through AddDeepHash with the database and addOns, rather than as a raw id.
      // The slippage values are added directly.
      crc.AddDeepHash(Database, Name, addOns);
      crc.Add(SlippageX);
      crc.Add(SlippageY);
      crc.Add(SlippageZ);

      // A null map or a missing key leaves thisAdd null; the set hash below receives that null.
      List<IfcId> thisAdd = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> tmpthis)) ? tmpthis : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAdd, addOns, true));
      return crc.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
      Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // Checks run cheapest-first and stop at the first difference.
      if (item == null)
        return false;

      if (!(item is IfcSlippageConnectionCondition o))
        return false;

      // Name is compared through both databases, so the two objects may come from different
      // databases.
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
        return false;

      if (SlippageX != o.SlippageX)
        return false;

      if (SlippageY != o.SlippageY)
        return false;

      if (SlippageZ != o.SlippageZ)
        return false;

      // Add-on lists are looked up by each object's own id in its own map; null maps or missing
      // keys give null lists.
      List<IfcId> thisAdd = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tmpthis)) ? tmpthis : null;
      List<IfcId> itemAdd = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> tmpitem)) ? tmpitem : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAdd, thisAddOns, o.Database, itemAdd, itemAddOns, true);
    }
  }
}
