/*
 * Wraps one LOGICAL value as a database object shared by content. Spawn hashes the value and looks
 * for a registered object with the same value. It returns that object or registers a new one under
 * an id one below MinIfcId. No other ids are referenced, so deep hashing and deep comparison use
 * only the stored value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2 {
public sealed class IfcLogical : IfcBase, IIfcInline, IEquatable<IIfcBase>, IIfcSimpleValue, IValue, ILogical
{
   public readonly LOGICAL Value;

   public override IfcClassId ClassId() => IfcClassId.IfcLogical;
   public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLogical;
   public LOGICAL GetData => Value;

   /// <summary>
   /// Only the NULL state is rejected; the other states are valid.
   /// </summary>
   public static bool ValidData(IfcDatabase database, LOGICAL value) => (value != LOGICAL.NULL);

   IfcLogical(IfcDatabase db, IfcId ifcId, LOGICAL value) : this(db, ifcId, value, ImportIO.ContentHash(value))
   {
      AddToDatabase();
   }

   IfcLogical(IfcDatabase db, IfcId ifcId, LOGICAL value, uint contentHash) : base(db, ifcId, contentHash)
   {
      Value = value;
   }

   public static IfcLogical Spawn(IfcDatabase db, LOGICAL value)
   {
      var contentHash = ImportIO.ContentHash(value);
      // The probe gets a null database and IfcId.Null; it exists only to be compared against
      // registered objects.
      var list = db.ExistingIfcId(new IfcLogical(null, IfcId.Null, value, contentHash));
      if (list != null)
      {
         return (IfcLogical)db.GetObject(list.First());
      }

      var single = new IfcLogical(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      single.AddToDatabase();
      return single;
   }

   public override IEnumerable<IfcId> ReferencedIfcIds()
   {
      return Enumerable.Empty<IfcId>();
   }

   public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
   {
      new IfcLogical(other, this.IfcId.IfcIdCopy(map), Value);
   }

   public override string ToString() => $"IFCLOGICAL({ImportIO.ToIfcString(Value)})";

   public override bool SameData(IIfcBase item) => SameContent(item);

   public override bool SameContent(IIfcBase item)
   {
      if (item != null && item is IfcLogical other)
      {
         // Compares enum states directly. Neither Spawn nor this method consults ValidData, so a
         // NULL state can be stored and matched.
         return Value == other.Value;
      }

      return false;
   }

   public override IEnumerable<IfcId> AddOnTo()
   {
      return Enumerable.Empty<IfcId>();
   }

   /// <summary>
   /// Returns the hash computed at construction, regardless of the add-on map or callAsAddOn.
   /// </summary>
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
