/*
 * Keeps one double in the database as a content-keyed object. A call to Spawn hashes the value and
 * probes ExistingIfcId with an instance that is never registered. It hands back the first matching
 * object, or a newly registered one whose id is MinIfcId minus one. Because nothing else is
 * referenced, the deep hash equals the content hash and deep equality is value equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2 {
public sealed class IfcLuminousFluxMeasure : IfcBase, IIfcInline, IEquatable<IIfcBase>, IIfcDerivedMeasureValue, IValue, IReal
{
   public readonly double Value;

   public override IfcClassId ClassId() => IfcClassId.IfcLuminousFluxMeasure;
   public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLuminousFluxMeasure;
   public double GetData => Value;

   /// <summary>
   /// Returns true for every input, so no double is rejected before Spawn.
   /// </summary>
   public static bool ValidData(IfcDatabase database, double value)
   {
      return true;
   }

   IfcLuminousFluxMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
   {
      AddToDatabase();
   }

   IfcLuminousFluxMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
   {
      Value = value;
   }

   public static IfcLuminousFluxMeasure Spawn(IfcDatabase db, double value)
   {
      var contentHash = ImportIO.ContentHash(value);
      var list = db.ExistingIfcId(new IfcLuminousFluxMeasure(null, IfcId.Null, value, contentHash));
      if (list != null)
      {
         return (IfcLuminousFluxMeasure)db.GetObject(list.First());
      }

      // With a current minimum of -1, the new object gets id -2.
      var single = new IfcLuminousFluxMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      single.AddToDatabase();
      return single;
   }

   public override IEnumerable<IfcId> ReferencedIfcIds()
   {
      return Enumerable.Empty<IfcId>();
   }

   public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
   {
      new IfcLuminousFluxMeasure(other, this.IfcId.IfcIdCopy(map), Value);
   }

   public override string ToString() => $"IFCLUMINOUSFLUXMEASURE({ImportIO.ToIfcString(Value)})";

   /// <summary>
   /// SameData and SameContent agree because the object carries no data besides Value.
   /// </summary>
   public override bool SameData(IIfcBase item) => SameContent(item);

   public override bool SameContent(IIfcBase item)
   {
      if (item != null && item is IfcLuminousFluxMeasure other)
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
   /// Both add-on maps and callAsAddOn are ignored.
   /// </summary>
   public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
   {
      return SameContent(item);
   }
}
}
