/*
 * Stores one double as a database object that Spawn reuses by content. The value is hashed and an
 * unregistered probe is matched through ExistingIfcId. Spawn then returns the first match, or
 * registers a new instance with the id one below MinIfcId. Unlike the derived measures beside it,
 * this type implements IIfcMeasureValue, yet its hashing and equality still depend only on the
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2 {
public sealed class IfcLuminousIntensityMeasure : IfcBase, IIfcInline, IEquatable<IIfcBase>, IIfcMeasureValue, IValue, IReal
{
   public readonly double Value;

   public override IfcClassId ClassId() => IfcClassId.IfcLuminousIntensityMeasure;
   public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLuminousIntensityMeasure;
   public double GetData => Value;

   public static bool ValidData(IfcDatabase database, double value)
   {
      return true;
   }

   IfcLuminousIntensityMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
   {
      AddToDatabase();
   }

   /// <summary>
   /// Does not register, because the probe in Spawn needs an instance that never enters the
   /// database.
   /// </summary>
   IfcLuminousIntensityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
   {
      Value = value;
   }

   public static IfcLuminousIntensityMeasure Spawn(IfcDatabase db, double value)
   {
      var contentHash = ImportIO.ContentHash(value);
      var list = db.ExistingIfcId(new IfcLuminousIntensityMeasure(null, IfcId.Null, value, contentHash));
      if (list != null)
      {
         return (IfcLuminousIntensityMeasure)db.GetObject(list.First());
      }

      var single = new IfcLuminousIntensityMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      single.AddToDatabase();
      return single;
   }

   public override IEnumerable<IfcId> ReferencedIfcIds()
   {
      return Enumerable.Empty<IfcId>();
   }

   public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
   {
      // The copy keeps Value and takes its id from IfcIdCopy applied to map.
      new IfcLuminousIntensityMeasure(other, this.IfcId.IfcIdCopy(map), Value);
   }

   public override string ToString() => $"IFCLUMINOUSINTENSITYMEASURE({ImportIO.ToIfcString(Value)})";

   public override bool SameData(IIfcBase item) => SameContent(item);

   public override bool SameContent(IIfcBase item)
   {
      if (item != null && item is IfcLuminousIntensityMeasure other)
      {
         // NaN values never compare equal here, since double == is false for NaN.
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
