/*
 * Stores a single double in the database, one object per distinct value wherever the lookup finds
 * a match. Spawn hashes the value and asks ExistingIfcId about a throwaway instance. It then
 * returns the matching registered object or adds a new one with an id one below MinIfcId. The
 * object holds no references, so ReferencedIfcIds and AddOnTo are empty and DeepHash and
 * DeepEquals ignore their add-on maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2 {
public sealed class IfcLinearStiffnessMeasure : IfcBase, IIfcInline, IEquatable<IIfcBase>, IIfcDerivedMeasureValue, IValue, IIfcTranslationalStiffnessSelect, IReal
{
   public readonly double Value;

   public override IfcClassId ClassId() => IfcClassId.IfcLinearStiffnessMeasure;
   public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLinearStiffnessMeasure;
   public double GetData => Value;

   public static bool ValidData(IfcDatabase database, double value)
   {
      return true;
   }

   IfcLinearStiffnessMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
   {
      AddToDatabase();
   }

   /// <summary>
   /// Leaves registration to the caller. Spawn relies on this both for its lookup probe and so that
   /// it calls AddToDatabase only after deciding no match exists.
   /// </summary>
   IfcLinearStiffnessMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
   {
      Value = value;
   }

   public static IfcLinearStiffnessMeasure Spawn(IfcDatabase db, double value)
   {
      var contentHash = ImportIO.ContentHash(value);
      var list = db.ExistingIfcId(new IfcLinearStiffnessMeasure(null, IfcId.Null, value, contentHash));
      if (list != null)
      {
         return (IfcLinearStiffnessMeasure)db.GetObject(list.First());
      }

      var single = new IfcLinearStiffnessMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      single.AddToDatabase();
      return single;
   }

   public override IEnumerable<IfcId> ReferencedIfcIds()
   {
      return Enumerable.Empty<IfcId>();
   }

   public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
   {
      new IfcLinearStiffnessMeasure(other, this.IfcId.IfcIdCopy(map), Value);
   }

   /// <summary>
   /// Writes the type keyword, with the value formatted by ImportIO.ToIfcString inside the
   /// parentheses.
   /// </summary>
   public override string ToString() => $"IFCLINEARSTIFFNESSMEASURE({ImportIO.ToIfcString(Value)})";

   public override bool SameData(IIfcBase item) => SameContent(item);

   public override bool SameContent(IIfcBase item)
   {
      // The type test makes a different measure type holding the same number compare unequal.
      if (item != null && item is IfcLinearStiffnessMeasure other)
      {
         return Value == other.Value;
      }

      return false;
   }

   public override IEnumerable<IfcId> AddOnTo()
   {
      return Enumerable.Empty<IfcId>();
   }

   public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
   {
      return ContentHash;
   }

   public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
   {
      return SameContent(item);
   }
}
}
