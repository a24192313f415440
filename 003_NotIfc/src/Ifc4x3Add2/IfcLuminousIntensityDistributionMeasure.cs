/*
 * Wraps a single double measure as a deduplicated database object. Spawn builds an unregistered
 * probe carrying the value's content hash and asks the database for objects with the same content.
 * It returns the first one, or registers a fresh instance under an id one below MinIfcId. The
 * object refers to no other ids, so ReferencedIfcIds and AddOnTo yield nothing and the deep
 * comparisons reduce to SameContent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2 {
public sealed class IfcLuminousIntensityDistributionMeasure : IfcBase, IIfcInline, IEquatable<IIfcBase>, IIfcDerivedMeasureValue, IValue, IReal
{
   public readonly double Value;

   public override IfcClassId ClassId() => IfcClassId.IfcLuminousIntensityDistributionMeasure;
   public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLuminousIntensityDistributionMeasure;
   public double GetData => Value;

   public static bool ValidData(IfcDatabase database, double value)
   {
      return true;
   }

   /// <summary>
   /// Used by AddCopyTo. Hashing here with the same function and value keeps the copy's ContentHash
   /// equal to the source's.
   /// </summary>
   IfcLuminousIntensityDistributionMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
   {
      AddToDatabase();
   }

   IfcLuminousIntensityDistributionMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
   {
      Value = value;
   }

   public static IfcLuminousIntensityDistributionMeasure Spawn(IfcDatabase db, double value)
   {
      var contentHash = ImportIO.ContentHash(value);
      var list = db.ExistingIfcId(new IfcLuminousIntensityDistributionMeasure(null, IfcId.Null, value, contentHash));
      if (list != null)
      {
         return (IfcLuminousIntensityDistributionMeasure)db.GetObject(list.First());
      }

      var single = new IfcLuminousIntensityDistributionMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      // Registration happens only after the lookup missed, so Spawn does not add a second object
      // for a value the lookup finds.
      single.AddToDatabase();
      return single;
   }

   public override IEnumerable<IfcId> ReferencedIfcIds()
   {
      return Enumerable.Empty<IfcId>();
   }

   public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
   {
      new IfcLuminousIntensityDistributionMeasure(other, this.IfcId.IfcIdCopy(map), Value);
   }

   public override string ToString() => $"IFCLUMINOUSINTENSITYDISTRIBUTIONMEASURE({ImportIO.ToIfcString(Value)})";

   public override bool SameData(IIfcBase item) => SameContent(item);

   public override bool SameContent(IIfcBase item)
   {
      if (item != null && item is IfcLuminousIntensityDistributionMeasure other)
      {
         // Exact double comparison: 1.0 and 1.0000000001 do not match.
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
