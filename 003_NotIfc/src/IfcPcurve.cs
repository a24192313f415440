/*
 * Holds one IFCPCURVE record made of two id references, a basis surface and a reference curve. It
 * reads the record from positional attribute strings, writes it back, copies it with remapped ids,
 * and compares and hashes it. The record has no guid, so Spawn first asks the database for an
 * existing object with the same content and returns that one instead of adding a duplicate. The
 * public constructor hashes and registers the object; the private one only assigns fields, which
 * lets Spawn build an unregistered probe for lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc
{
  namespace Ifc4x3Add2
  {
    public sealed class IfcPcurve : IfcCurve, IIfcCurveOnSurface
    {

      public readonly Entry<IfcId> BasisSurface;
      
      public readonly Entry<IfcId> ReferenceCurve;
      
      /// <summary>Return type information</summary>
      public override IfcClassId ClassId() { return IfcClassId.IfcPcurve; }      

      /// <summary>
      /// Computes the content hash from both references, then registers the object. The parser and
      /// AddCopyTo both create objects through this constructor.
      /// </summary>
      public IfcPcurve(
        IfcDatabase database,
        IfcId id,
Entry<IfcId> basisSurface_1, Entry<IfcId> referenceCurve_2
        )
        : this(database, id, basisSurface_1, referenceCurve_2, ComputeContentHash( basisSurface_1, referenceCurve_2))
      {
      AddToDatabase();
      }
      /// <summary>
      /// Constructor
      /// </summary>
      private IfcPcurve(
        IfcDatabase database,
        IfcId id,
Entry<IfcId> basisSurface_1, Entry<IfcId> referenceCurve_2,
        uint contentHash
        )
        : base(database, id, contentHash)
      {
        BasisSurface = basisSurface_1;
        ReferenceCurve = referenceCurve_2;
      }

      /// <summary>
      /// Computes the hash once and reuses it for both the probe and the new object. If the
      /// database reports matches, the one with the smallest Id is returned; for matches 12 and 7
      /// that is 7.
      /// </summary>
      public static IfcPcurve Spawn(
        IfcDatabase db,
        Entry<IfcId> basisSurface_1, Entry<IfcId> referenceCurve_2)
      {
        uint contentHash = ComputeContentHash( basisSurface_1, referenceCurve_2);
        // The probe goes through the private constructor, so it is never registered and only
        // serves the content lookup.
        System.Collections.Generic.IEnumerable<IfcId>? existing = db.ExistingIfcId(new IfcPcurve(null, IfcId.Null, basisSurface_1, referenceCurve_2, contentHash));
        if (existing != null) return (IfcPcurve)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
        IfcPcurve newObject = new IfcPcurve(
          db,
          new IfcId(db.MaxIfcId() + 1),
          basisSurface_1, referenceCurve_2, contentHash);
        // Needed because the private constructor skips registration; without it the new object
        // would not be in the database.
        newObject.AddToDatabase();
        return newObject;
      }

      // try import from ifc
      public static (Boolean, IfcBase) TryPcurveFromIfcString(
        IfcDatabase database,
        IfcId id,
Obtevia.QGuid GlobalId_, List<string> data)
      {
        // Stays true only if both attributes parse. Attributes start at index 0 because the record
        // has no guid, and a list that is too short is read as "$".
        bool ok = true;
        Entry<IfcId> basisSurface_1;
        {
          String s = 0 < data.Count ? data[0] : "$";
          if (!ImportIO.TryFromIfcString(s, out basisSurface_1))
          {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcPcurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            basisSurface_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
          }
        }

        Entry<IfcId> referenceCurve_2;
        {
          String s = 1 < data.Count ? data[1] : "$";
          if (!ImportIO.TryFromIfcString(s, out referenceCurve_2))
          {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcPcurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            referenceCurve_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
          }
        }

        // Registers the object even when ok is false. This path skips Spawn's content lookup, so
        // duplicates can exist after import.
        return (ok, new IfcPcurve(database, id, basisSurface_1, referenceCurve_2));
      }


      public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCPCURVE("
        + ImportIO.ToIfcString(BasisSurface) + ","
        + ImportIO.ToIfcString(ReferenceCurve) + ");";

      /// <summary>
      /// Yields an id only when its entry holds a value and that id is not null. A Null or unset
      /// reference adds nothing.
      /// </summary>
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
      if (BasisSurface.Data == DataEntry.Value) { IfcId id = BasisSurface.Value; if (!id.IsNull) yield return BasisSurface.Value; }
      if (ReferenceCurve.Data == DataEntry.Value) { IfcId id = ReferenceCurve.Value; if (!id.IsNull) yield return ReferenceCurve.Value; }
      yield break;
    }

      /// <summary>
      /// Maps this object's id and both references through map, and the public constructor
      /// registers the copy in other.
      /// </summary>
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
        var newId = SharedExtensions.IfcIdCopy(IfcId, map);
        Entry<IfcId> newBasisSurface_1 = ImportExtensions.IfcIdCopy(BasisSurface, map);
        Entry<IfcId> newReferenceCurve_2 = ImportExtensions.IfcIdCopy(ReferenceCurve, map);
        new IfcPcurve(other, newId, newBasisSurface_1, newReferenceCurve_2);
      }

      /// <summary>
      /// The record has no guid or owner history, so equal data means equal content.
      /// </summary>
      public override bool SameData(IIfcBase item) { return SameContent(item); }

      public override bool SameContent(IIfcBase item)
      {
          if (item == null) return false;
      return item is IfcPcurve i
          && BasisSurface == i.BasisSurface
          && ReferenceCurve == i.ReferenceCurve;      }

      /// <summary>
      /// Hashes the two references in the same order that SameContent compares them, so equal
      /// content gives an equal hash.
      /// </summary>
      private static uint ComputeContentHash( Entry<IfcId> basisSurface_1, Entry<IfcId> referenceCurve_2)
      {
        Crc32 contentHash = new Crc32();
        ImportIO.Add(contentHash, basisSurface_1);
        ImportIO.Add(contentHash, referenceCurve_2);
        return contentHash.Inverse;
      }
      public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Resolves both references through Database and addOns, then folds in the hash of any add-on
    /// list stored under this object's id.
    /// </summary>
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
    {
      Crc32 contentHash = new Crc32();

      ImportDeepComparison.AddDeepHash(contentHash, Database, BasisSurface, addOns);
      ImportDeepComparison.AddDeepHash(contentHash, Database, ReferenceCurve, addOns);
      List<IfcId>? addOnIds = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId>? l)) ? l : null;
      contentHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
      return contentHash.Inverse;
    }


    /// <summary>
    /// Compares both references resolved in each side's own database and stops at the first
    /// mismatch. It then compares the add-on lists, each looked up in its own dictionary by its own
    /// id.
    /// </summary>
    public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;

      IfcPcurve? sameSchemaObject = item as IfcPcurve;
      if (sameSchemaObject == null) return false;

      if (!ImportDeepComparison.DeepEquals(Database, BasisSurface, thisAddOns, sameSchemaObject.Database, sameSchemaObject.BasisSurface, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ReferenceCurve, thisAddOns, sameSchemaObject.Database, sameSchemaObject.ReferenceCurve, itemAddOns)) return false;
      List<IfcId>? addOnIds = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId>? l)) ? l : null;
      List<IfcId>? addOnIds2 = (itemAddOns != null && itemAddOns.TryGetValue(sameSchemaObject.IfcId, out List<IfcId>? l2)) ? l2 : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOnIds, thisAddOns, sameSchemaObject.Database, addOnIds2, itemAddOns, true)) return false;
      return true;
    }
  }
}
}
