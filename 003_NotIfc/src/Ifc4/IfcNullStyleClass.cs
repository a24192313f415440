/*
 * Represents the NULL style marker as a valueless leaf object in an IfcDatabase. Every instance
 * gets the fixed content hash uint.MaxValue and counts as equal to any other instance of the
 * class. Spawn therefore returns whichever instance the database already reports, and creates one
 * only when none is found. Copy and comparison methods carry no data across, only the mapping of
 * ids.
 */
using Obtevia.MicroIfc;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
  public sealed class IfcNullStyleClass : IfcBase, IIfcInline, IIfcPresentationStyleSelect {
          public const IfcNullStyle Value = IfcNullStyle.NULL;
          public override IfcClassId ClassId() => IfcClassId.IfcNullStyle;

          /// <summary>
          /// Unlike the measure classes, this constructor is public. It still registers the new
          /// object at once through AddToDatabase.
          /// </summary>
          public IfcNullStyleClass(IfcDatabase db, IfcId ifcId) : this(db, ifcId, uint.MaxValue) => AddToDatabase();
          private IfcNullStyleClass(IfcDatabase db, IfcId ifcId, uint contentHash) : base(db, ifcId, contentHash) { }

          public static IfcNullStyleClass Spawn(IfcDatabase db) {
            // Having no value, the probe carries the constant hash uint.MaxValue, the same as
            // every other instance, so any stored instance of this class can match.
            var existing = db.ExistingIfcId(new IfcNullStyleClass(null, IfcId.Null, uint.MaxValue));
            if (existing != null) return (IfcNullStyleClass)(db.GetObject(existing.First()));
            IfcNullStyleClass found = new IfcNullStyleClass(db, new IfcId(db.MinIfcId() - 1), uint.MaxValue);
            found.AddToDatabase();
            return found;
          }
          public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
          public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) => new IfcNullStyleClass(other, this.IfcId.IfcIdCopy(map));
          public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            if (!map.ContainsKey(this.IfcId)) {
              var copy = IfcNullStyleClass.Spawn(target);
              map.Add(this.IfcId, copy.IfcId);
            }
          }
          public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }
          public override string ToString() => "IFCNULLSTYLE(.NULL.)";
          public override bool SameData(IIfcBase item) => SameContent(item);
          /// <summary>
          /// Only the type is tested, since the class has no fields that could differ.
          /// </summary>
          public override bool SameContent(IIfcBase item) => item is IfcNullStyleClass;
          public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
          public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
          public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
        }
}
