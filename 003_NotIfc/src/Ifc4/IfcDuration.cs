/*
 * A duration's text lives in another database entity, and this entity stores only that entity's
 * id. Spawn deduplicates by the stored id: it hashes the id and checks an unregistered instance
 * against the database. It returns any match, or else registers a new entity with an id below the
 * database minimum. DeepHash and DeepEquals read the text through GetString instead, so two
 * databases holding the same duration text agree even when the ids differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
  /// <summary>
  /// Holds a duration as a referenced text entry; its DefinedType reports duration.
  /// </summary>
  public sealed class IfcDuration : IfcBase, IIfcInline, IIfcSimpleValue, IIfcValue, IIfcAppliedValueSelect,
    IIfcMetricValueSelect, IValue, IIfcTimeOrRatioSelect, IString
  {
    public readonly IfcId Value;
    public string String => Database.GetString(Value);
    public override IfcClassId ClassId() => IfcClassId.IfcDuration;
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcDuration;
    public string GetData => String;

    public static bool ValidData(IfcDatabase database, IfcId value) => true;

    /// <summary>
    /// Registers at once via AddToDatabase; the private constructor below does not, which is why
    /// Spawn can use it for lookups.
    /// </summary>
    internal IfcDuration(IfcDatabase db, IfcId ifcId, IfcId value)
      : this(db, ifcId, value, ImportIO.ContentHash(value))
      => AddToDatabase();

    private IfcDuration(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash)
      : base(db, ifcId, contentHash)
    {
      Value = value;
    }

    public static IfcDuration Spawn(IfcDatabase db, IfcId value)
    {
      uint contentHash = ImportIO.ContentHash(value);
      var existingIds = db.ExistingIfcId(new IfcDuration(null, IfcId.Null, value, contentHash));
      if (existingIds != null)
        return (IfcDuration)db.GetObject(existingIds.First());

      var result = new IfcDuration(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      result.AddToDatabase();
      return result;
    }
    /// <summary>
    /// Returning Value exposes the dependency on the text entity to code that walks references.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() => new[] { Value };
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      => new IfcDuration(other, SharedExtensions.IfcIdCopy(IfcId, map), SharedExtensions.IfcIdCopy(Value, map));

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, 
      IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(IfcId))
      {
        // This runs before Spawn below, because Spawn needs an id that is valid in the target
        // database.
        var copy0 = Value.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var copy = IfcDuration.Spawn(target, copy0);
        map.Add(IfcId, copy.IfcId);
      }
    }
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
      IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    { }
    public override string ToString()
    {
      // Embeds the referenced entity's own ToString, so the output depends on how that entity
      // prints.
      var value = Database.GetObject(Value);
      return "IFCDURATION(" + value.ToString() + ")";
    }
    public override bool SameData(IIfcBase item)
      => SameContent(item);

    /// <summary>
    /// Compares ids, not text, so two distinct text entities with the same wording do not match
    /// here; DeepEquals covers that case.
    /// </summary>
    public override bool SameContent(IIfcBase item)
      => item is IfcDuration o ? Value == o.Value : false;

    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => String.ContentHash();

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, 
      Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      => item is IfcDuration o ? String == o.String : false;
  }
}
