/*
 * Wraps one double value as a database object shared by content. Spawn hashes the value and probes
 * the database with an instance built without a database or id. It returns the first registered
 * match, or else registers a new object one id below the current minimum. With no references to
 * other ids, the object's deep hash and deep equality come straight from ContentHash and
 * SameContent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2 {
public sealed class IfcMagneticFluxDensityMeasure : IfcBase, IIfcInline, IEquatable<IIfcBase>, IIfcDerivedMeasureValue, IValue, IReal
{
   public readonly double Value;

   public override IfcClassId ClassId() => IfcClassId.IfcMagneticFluxDensityMeasure;
   public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcMagneticFluxDensityMeasure;
   public double GetData => Value;

   /// <summary>
   /// No range check applies; every double, including NaN and the infinities, is valid.
   /// </summary>
   public static bool ValidData(IfcDatabase database, double value)
   {
      return true;
   }

   IfcMagneticFluxDensityMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
   {
      AddToDatabase();
   }

   IfcMagneticFluxDensityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
   {
      Value = value;
   }

   public static IfcMagneticFluxDensityMeasure Spawn(IfcDatabase db, double value)
   {
      var contentHash = ImportIO.ContentHash(value);
      var list = db.ExistingIfcId(new IfcMagneticFluxDensityMeasure(null, IfcId.Null, value, contentHash));
      // A null list means no equal object was found.
      if (list != null)
      {
         return (IfcMagneticFluxDensityMeasure)db.GetObject(list.First());
      }

      var single = new IfcMagneticFluxDensityMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      single.AddToDatabase();
      return single;
   }

   public override IEnumerable<IfcId> ReferencedIfcIds()
   {
      return Enumerable.Empty<IfcId>();
   }

   public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
   {
      new IfcMagneticFluxDensityMeasure(other, this.IfcId.IfcIdCopy(map), Value);
   }

   /// <summary>
   /// Produces text of the form IFCMAGNETICFLUXDENSITYMEASURE(x), where x is the value as
   /// ImportIO.ToIfcString renders it.
   /// </summary>
   public override string ToString() => $"IFCMAGNETICFLUXDENSITYMEASURE({ImportIO.ToIfcString(Value)})";

   public override bool SameData(IIfcBase item) => SameContent(item);

   public override bool SameContent(IIfcBase item)
   {
      if (item != null && item is IfcMagneticFluxDensityMeasure other)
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

   /// <summary>
   /// Ignores both add-on maps and callAsAddOn and compares only type and value.
   /// </summary>
   public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
   {
      return SameContent(item);
   }
}
}
