/*
 * Represents a descriptive measure whose text lives in a separate database entity referenced by
 * id. The stored id drives the content hash, SameContent and deduplication in Spawn. The deep
 * operations read the text through Database.GetString, so entities in different databases compare
 * by wording rather than by id. Deep copying spawns the referenced text in the target first, then
 * spawns the measure around the target-side id, recording the mapping once per source entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
  public sealed class IfcDescriptiveMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IIfcValue, IIfcAppliedValueSelect,
    IIfcMetricValueSelect, IValue, IIfcSizeSelect, IString
  {
    public readonly IfcId Value;
    /// <summary>
    /// Resolves the referenced id through the owning database on every access; nothing is cached.
    /// </summary>
    public string String => Database.GetString(Value);
    public override IfcClassId ClassId() => IfcClassId.IfcDescriptiveMeasure;
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcDescriptiveMeasure;
    public string GetData => String;

    /// <summary>
    /// Accepts every id; the referenced entity is not checked here.
    /// </summary>
    public static bool ValidData(IfcDatabase database, IfcId value) => true;

    internal IfcDescriptiveMeasure(IfcDatabase db, IfcId ifcId, IfcId value)
      : this(db, ifcId, value, ImportIO.ContentHash(value))
      => AddToDatabase();

    private IfcDescriptiveMeasure(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash)
      : base(db, ifcId, contentHash)
    {
      Value = value;
    }

    public static IfcDescriptiveMeasure Spawn(IfcDatabase db, IfcId value)
    {
      uint contentHash = ImportIO.ContentHash(value);
      var existingIds = db.ExistingIfcId(new IfcDescriptiveMeasure(null, IfcId.Null, value, contentHash));
      if (existingIds != null)
        return (IfcDescriptiveMeasure)db.GetObject(existingIds.First());

      var result = new IfcDescriptiveMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      result.AddToDatabase();
      return result;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() => new[] { Value };
    /// <summary>
    /// Both this entity's id and the referenced text id pass through the map, so the copy points at
    /// the mapped text id.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      => new IfcDescriptiveMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), SharedExtensions.IfcIdCopy(Value, map));

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, 
      IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(IfcId))
      {
        // The text must exist in the target first, because Spawn deduplicates on the id it
        // receives and that id has to belong to the target.
        var copy0 = Value.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var copy = IfcDescriptiveMeasure.Spawn(target, copy0);
        map.Add(IfcId, copy.IfcId);
      }
    }
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
      IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    { }
    public override string ToString()
    {
      var value = Database.GetObject(Value);
      return "IFCDESCRIPTIVEMEASURE(" + value.ToString() + ")";
    }
    public override bool SameData(IIfcBase item)
      => SameContent(item);

    public override bool SameContent(IIfcBase item)
      => item is IfcDescriptiveMeasure o ? Value == o.Value : false;

    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// Hashing the text instead of returning ContentHash, which came from the id, lets equal text
    /// in two databases give equal deep hashes.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => String.ContentHash();

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, 
      Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      => item is IfcDescriptiveMeasure o ? String == o.String : false;
  }
}
