/*
 * Wraps one double as a deduplicated database object. Spawn first probes the database with an
 * unregistered instance that carries the content hash, and returns the first matching object if
 * there is one. Otherwise it registers a new object under the next id below the database's
 * minimum. The value links to nothing else, so deep hashing and deep comparison fall back to the
 * content hash and plain value equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2 {
public sealed class IfcLinearMomentMeasure : IfcBase, IIfcInline, IEquatable<IIfcBase>, IIfcDerivedMeasureValue, IValue, IReal
{
   public readonly double Value;

   public override IfcClassId ClassId() => IfcClassId.IfcLinearMomentMeasure;
   public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLinearMomentMeasure;
   public double GetData => Value;

   /// <summary>
   /// Any double is accepted, including NaN and the infinities.
   /// </summary>
   public static bool ValidData(IfcDatabase database, double value)
   {
      return true;
   }

   /// <summary>
   /// Computes the hash itself and registers at once; AddCopyTo uses it to place a copy in another
   /// database under the id that IfcIdCopy maps to.
   /// </summary>
   IfcLinearMomentMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
   {
      AddToDatabase();
   }

   IfcLinearMomentMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
   {
      Value = value;
   }

   public static IfcLinearMomentMeasure Spawn(IfcDatabase db, double value)
   {
      var contentHash = ImportIO.ContentHash(value);
      var list = db.ExistingIfcId(new IfcLinearMomentMeasure(null, IfcId.Null, value, contentHash));
      if (list != null)
      {
         return (IfcLinearMomentMeasure)db.GetObject(list.First());
      }

      var single = new IfcLinearMomentMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      single.AddToDatabase();
      return single;
   }

   public override IEnumerable<IfcId> ReferencedIfcIds()
   {
      return Enumerable.Empty<IfcId>();
   }

   public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
   {
      new IfcLinearMomentMeasure(other, this.IfcId.IfcIdCopy(map), Value);
   }

   public override string ToString() => $"IFCLINEARMOMENTMEASURE({ImportIO.ToIfcString(Value)})";

   public override bool SameData(IIfcBase item) => SameContent(item);

   public override bool SameContent(IIfcBase item)
   {
      if (item != null && item is IfcLinearMomentMeasure other)
      {
         // Uses double equality, so 0.0 and -0.0 match while NaN never matches, not even itself.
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
