/*
 * Represents one double as a shared, content-deduplicated database object. Spawn computes the
 * content hash and checks the database for an equal object through an unregistered probe. It
 * returns the existing object, or registers a new one whose id is one less than the current
 * minimum. Hashing and equality use only the value, because the object points at no other ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2 {
public sealed class IfcLinearVelocityMeasure : IfcBase, IIfcInline, IEquatable<IIfcBase>, IIfcDerivedMeasureValue, IValue, IReal
{
   public readonly double Value;

   public override IfcClassId ClassId() => IfcClassId.IfcLinearVelocityMeasure;
   public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLinearVelocityMeasure;
   public double GetData => Value;

   public static bool ValidData(IfcDatabase database, double value)
   {
      return true;
   }

   IfcLinearVelocityMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
   {
      AddToDatabase();
   }

   /// <summary>
   /// The content hash passed to the base is derived from Value once, here, so Value being readonly
   /// keeps the two in step.
   /// </summary>
   IfcLinearVelocityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
   {
      Value = value;
   }

   public static IfcLinearVelocityMeasure Spawn(IfcDatabase db, double value)
   {
      var contentHash = ImportIO.ContentHash(value);
      var list = db.ExistingIfcId(new IfcLinearVelocityMeasure(null, IfcId.Null, value, contentHash));
      if (list != null)
      {
         // When several ids match, the first one in the returned list wins.
         return (IfcLinearVelocityMeasure)db.GetObject(list.First());
      }

      var single = new IfcLinearVelocityMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      single.AddToDatabase();
      return single;
   }

   public override IEnumerable<IfcId> ReferencedIfcIds()
   {
      return Enumerable.Empty<IfcId>();
   }

   /// <summary>
   /// No ExistingIfcId lookup is made here, unlike in Spawn; the three-argument constructor
   /// registers the copy directly in the target database.
   /// </summary>
   public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
   {
      new IfcLinearVelocityMeasure(other, this.IfcId.IfcIdCopy(map), Value);
   }

   public override string ToString() => $"IFCLINEARVELOCITYMEASURE({ImportIO.ToIfcString(Value)})";

   public override bool SameData(IIfcBase item) => SameContent(item);

   public override bool SameContent(IIfcBase item)
   {
      if (item != null && item is IfcLinearVelocityMeasure other)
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
