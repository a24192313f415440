using System.Collections.Generic;
using Obtevia;
using System.Linq;
using System;

namespace NotIfc.Ifc4 {
  /// <summary>
/// Represents the IFC entity <c>IfcGridAxis</c>.
/// </summary>
  /// <remarks>
  /// ENTITY
  /// Schema: <c>Ifc4</c>
  /// Reference: <see href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/link/ifcgridaxis.htm"/>
  /// </remarks>
  public sealed class IfcGridAxis : IfcBase {
    /// <summary>
    /// Entity class id
    /// </summary>
    public override IfcClassId ClassId () {
      return IfcClassId.IfcGridAxis;
    }
    public readonly Entry<IfcId> AxisTag;
    public readonly Entry<IfcId> AxisCurve;
    public readonly Entry<bool> SameSense;
    #region constructor

    /// <summary>
    /// Constructor for <c>IfcGridAxis</c>.
    /// </summary>
    /// <param name="database">Database in which the new entity should be added.</param>
    /// <param name="id">Id of the new entity</param>
    /// <param name="axisTag_1">Parameter <c>AxisTag</c>.</param>
    /// <param name="axisCurve_2">Parameter <c>AxisCurve</c>.</param>
    /// <param name="sameSense_3">Parameter <c>SameSense</c>.</param>
    public IfcGridAxis(IfcDatabase database, IfcId id, Entry<IfcId> axisTag_1, Entry<IfcId> axisCurve_2, Entry<bool> sameSense_3) : this(database, id, axisTag_1, axisCurve_2, sameSense_3, ComputeContentHash(axisTag_1, axisCurve_2, sameSense_3)) {
      // The public constructor registers the entity in the database right away; the private
      // overload does not, which lets Spawn and the deep copy build throwaway probe instances with
      // a null database.
      AddToDatabase();
    }

    /// <summary>
    /// The content hash is passed in precomputed so callers that already hashed the fields for a
    /// lookup do not hash them twice; it must match ComputeContentHash of the same three fields or
    /// duplicate detection fails.
    /// </summary>
    private IfcGridAxis(IfcDatabase database, IfcId id, Entry<IfcId> axisTag_1, Entry<IfcId> axisCurve_2, Entry<bool> sameSense_3, uint contentHash) : base(database, id, contentHash) {
      AxisTag = axisTag_1;
      AxisCurve = axisCurve_2;
      SameSense = sameSense_3;
    }

    #endregion

    #region spawn

    /// <summary>
    /// Create a bew entity of type <c>IfcGridAxis</c>.
    /// </summary>
    /// <param name="db">Database in which the entity should be spawned.</param>
    /// <param name="axisTag_1">Parameter <c>AxisTag</c>.</param>
    /// <param name="axisCurve_2">Parameter <c>AxisCurve</c>.</param>
    /// <param name="sameSense_3">Parameter <c>SameSense</c>.</param>
    /// <remarks>
    /// If an eqivalent instance already exist (equal content), that instance may be returned instead.
    /// </remarks>
    public static IfcGridAxis Spawn(IfcDatabase db, Entry<IfcId> axisTag_1, Entry<IfcId> axisCurve_2, Entry<bool> sameSense_3) {
      // The hash is computed from the field values only, not the id, so two axes with equal tag,
      // curve and sense hash alike regardless of where they sit in the database.
      var hash = ComputeContentHash(axisTag_1, axisCurve_2, sameSense_3);
      // The probe entity has no database and a null id; it exists only so the database can match
      // it by content against stored entities.
      var equivalentIds = db.ExistingIfcId(new IfcGridAxis(null, IfcId.Null, axisTag_1, axisCurve_2, sameSense_3, hash));
      if (equivalentIds != null)
        return (IfcGridAxis)db.GetObject(new IfcId(equivalentIds.Min(x => x.Id)));
      // New ids are one past the current maximum, so ids stay unique as long as nothing else
      // allocates ids concurrently.
      var entity = new IfcGridAxis(db, new IfcId(db.MaxIfcId() + 1), axisTag_1, axisCurve_2, sameSense_3, hash);
      entity.AddToDatabase();
      return entity;
    }
    #endregion

    #region parse

    /// <summary>
    /// Relized <see cref="ImportIO.TryFromIfcFileLine"/>. Used for importing into database.
    /// </summary>
    public static (bool, IfcBase) TryGridAxisFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid qguid, List<string> data) {
      bool success = true;
      string value;
      // A missing trailing attribute is treated as "$", the exchange-file marker for an unset
      // value, so short lines still parse.
      value = (data.Count > 0 ? data[0] : "$");
      if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> axisTag_1)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcGridAxis " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
        // On a parse failure the attribute falls back to a null entry and parsing continues, so
        // one bad field still yields an entity but the result is flagged unsuccessful.
        axisTag_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      value = (data.Count > 1 ? data[1] : "$");
      if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> axisCurve_2)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcGridAxis " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
        axisCurve_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      value = (data.Count > 2 ? data[2] : "$");
      if (!ImportIO.TryFromIfcString(value, out Entry<bool> sameSense_3)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcGridAxis " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + value);
        sameSense_3 = new Entry<bool>(DataEntry.Null, false);
      }
      // The entity is built and added to the database even when success is false; callers must
      // check the flag rather than the entity.
      return (success, new IfcGridAxis(database, id, axisTag_1, axisCurve_2, sameSense_3));
    }

    #endregion

    #region print string

    /// <summary>
    /// Realizes <see cref="ImportIO.ToIfcFileLine"/>. Used for exporting to IFC.
    /// </summary>
    public override string ToString() {
      // AxisTag is written through the select-aware writer because it can hold more than one kind
      // of value, while the other two fields use the plain writer.
      return ImportIO.ToIfcString(IfcId) + "= IFCGRIDAXIS(" + ImportIO.SelectToIfcString(AxisTag, Database) + "," + ImportIO.ToIfcString(AxisCurve) + "," + ImportIO.ToIfcString(SameSense) + ");";
    }

    #endregion

    #region linking

    /// <summary>
    /// Get referenced <see cref="IfcId"/>.
    /// </summary>
    /// <returns>The id:s of all entities referenced by this entity.</returns>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      // Only entries that actually hold a value and a non-null id are reported, so unset or
      // derived attributes never appear as references.
      if (AxisTag.Data == DataEntry.Value) {
        IfcId axisTagId = AxisTag.Value;
        if (!axisTagId.IsNull) {
          yield return AxisTag.Value;
        }
      }
      if (AxisCurve.Data == DataEntry.Value) {
        IfcId axisCurveId = AxisCurve.Value;
        if (!axisCurveId.IsNull) {
          yield return AxisCurve.Value;
        }
      }
    }

    #endregion

    #region copy

    /// <summary>
    /// Copy this entity and its contained entities into another database
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      IfcId ifcIdCopy_1 = SharedExtensions.IfcIdCopy(IfcId, map);
      Entry<IfcId> axisTagCopy_1 = ImportExtensions.IfcIdCopy(AxisTag, map);
      Entry<IfcId> axisCurveCopy_2 = ImportExtensions.IfcIdCopy(AxisCurve, map);
      // The copy keeps SameSense as is because it is a plain value, while both id fields are
      // remapped through map to ids valid in the target.
      var copy = new IfcGridAxis(other, ifcIdCopy_1, axisTagCopy_1, axisCurveCopy_2, SameSense);
    }

    #endregion

    #region spawn deep copy

    /// <summary>
    /// Spawn a deep copy of this entity and its contained entities into another database.
    /// <br/>This call checks existing instances and may return some other instance if that is equivalent to this.
    /// </summary>
    /// <remarks>
    /// This call can be overridden by sub classes.
    /// </remarks>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
      // An entity already in map was copied earlier in this pass; returning here keeps shared
      // references from being duplicated and stops cycles.
      if (map.ContainsKey(IfcId))
        return;

      var entity = this;

      // Referenced entities are spawned into the target first, so the copy's fields hold target
      // ids and the content hash below is computed over those.
      Entry<IfcId> axisTagCopy = ImportExtensions.IfcIdSpawn(entity.AxisTag, Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> axisCurveCopy = ImportExtensions.IfcIdSpawn(entity.AxisCurve, Database, thisAddOns, target, targetAddOns, map);

      var hash = ComputeContentHash(axisTagCopy, axisCurveCopy, entity.SameSense);

      var equivalentIds = target.ExistingIfcId(new IfcGridAxis(null, IfcId.Null, axisTagCopy, axisCurveCopy, entity.SameSense, hash));
      if (equivalentIds != null) {
        // Candidates are tried in ascending id order so the same existing entity is picked every
        // time several qualify.
        var equivalentIdsOrdered = equivalentIds.OrderBy(x => x.Id);
        foreach (var equivalentId in equivalentIdsOrdered) {
          var existing = (IfcGridAxis)target.GetObject(equivalentId);
          // A matching content hash alone is not enough; the candidate must also be deeply equal,
          // including add-ons, before it is reused.
          if (DeepEquals(thisAddOns, existing, targetAddOns, false)) {
            map.Add(IfcId, equivalentId);
            return;
          }
        }
      }

      // create new entity
      var copy = new IfcGridAxis(target, new IfcId(target.MaxIfcId() + 1), axisTagCopy, axisCurveCopy, entity.SameSense, hash);
      copy.AddToDatabase();
      map.Add(IfcId, copy.IfcId);
      // Add-ons attach only to a newly created copy; a reused existing entity keeps whatever
      // add-ons it already has.
      if (thisAddOns.TryGetValue(IfcId, out List<IfcId> listIfcBases) && listIfcBases is not null) {
        IEnumerable<IfcBase> addOns = listIfcBases
          .Select(id => Database.GetObject(id))
          .Where(x => x != null);
        foreach (var addOn in addOns) {
          addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
        }
      }
    }

    /// <summary>
    /// <inheritdoc cref="IfcBase.SpawnAddOnTo"/>
    /// </summary>
    /// <remarks>
    /// Realizes the super class method. "Adds" this entity to an already imported entity with <see cref="IfcId"/> <c>hookId</c>.
    /// <br/>This method should be used to spawn entities with a single inverse attribute.
    /// </remarks>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
      // Only for add-ons
    }

    #endregion

    #region compare

    /// <summary>
    /// <inheritdoc cref="IfcBase.SameData"/>
    /// </summary>
    /// <remarks>
    /// Realizes <see cref="IfcBase.SameData"/> by calling <see cref="SameContent(IIfcBase)"/>.
    /// </remarks>
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    /// <summary>
    /// Compares content to another entity, with no reference to ids etc.
    /// </summary>
    /// <param name="item">The entity to compare with.</param>
    /// <returns>True if related to the same data, like a copy.</returns>
    public override bool SameContent(IIfcBase item) {
      // Ids are compared as raw values, so two axes pointing to equal but distinct curve entities
      // are not the same content here; DeepEquals covers that case.
      if (item is not IfcGridAxis other)
        return false;
      if (AxisTag != other.AxisTag)
        return false;
      if (AxisCurve != other.AxisCurve)
        return false;
      if (SameSense != other.SameSense)
        return false;
      return true;
    }

    private static uint ComputeContentHash(Entry<IfcId> axisTag_1, Entry<IfcId> axisCurve_2, Entry<bool> sameSense_3) {
      var crc32 = new Obtevia.Crc32();
      ImportIO.Add(crc32, axisTag_1);
      ImportIO.Add(crc32, axisCurve_2);
      ImportIO.Add(crc32, sameSense_3);
      return crc32.Inverse;
    }

    #endregion

    #region add ons

    /// <summary>
    /// Entities that this entity may be added as an add-on to.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    #endregion

    #region deep hash

    /// <summary>
    /// <inheritdoc cref="IfcBase.DeepHash"/>
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      var crc32 = new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, Database, AxisTag, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, AxisCurve, addOns);
      // SameSense is a plain value and is hashed directly rather than by following a reference.
      ImportIO.Add(crc32, SameSense);

      // Add-ons
      List<IfcId> addOnIfcIds;
      if (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> idListTmp_)) {
        addOnIfcIds = idListTmp_;
      }
      else {
        addOnIfcIds = null;
      }
      // Add-ons are hashed as an unordered set, so their listing order does not change the deep
      // hash; a missing entry is hashed as an empty set.
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIfcIds, addOns, true));

      return crc32.Inverse;
    }

    #endregion

    #region deep equals

    /// <summary>
    /// <inheritdoc cref="IfcBase.DeepEquals"/>
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item is not IfcGridAxis other) {
        return false;
      }
      // AxisTag
      if (!ImportDeepComparison.DeepEquals(Database, AxisTag, thisAddOns, other.Database, other.AxisTag, itemAddOns)) {
        return false;
      }
      // AxisCurve
      if (!ImportDeepComparison.DeepEquals(Database, AxisCurve, thisAddOns, other.Database, other.AxisCurve, itemAddOns)) {
        return false;
      }
      // SameSense
      if (SameSense != other.SameSense) {
        return false;
      }
            
      // Add-ons
      List<IfcId> thisAddOnIfcIds;
      if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> idListTmp_)) {
        thisAddOnIfcIds = idListTmp_;
      }
      else {
        thisAddOnIfcIds = null;
      }
      List<IfcId> otherAddOnIfcIds;
      if (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> idListTmp__)) {
        otherAddOnIfcIds = idListTmp__;
      }
      else {
        otherAddOnIfcIds = null;
      }
      // Add-ons are compared as sets, and an entity with no add-on entry is compared as if it had
      // none.
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIfcIds, thisAddOns, other.Database, otherAddOnIfcIds, itemAddOns, true);
    }

    #endregion

    #region backlinks

    /// <summary>
    /// Entities referencing this entity via the attribute <c>WAxes</c>.
    /// </summary>
    public IEnumerable<IfcGrid> PartOfW {
      get {
        // Each backlink property scans every grid in the database on each read, so its cost grows
        // with model size; cache the result when enumerating repeatedly.
        return Database.GetAllEntitiesOfType(IfcClassId.IfcGrid).Select(x => (IfcGrid)x)
          .Where(x => x.WAxes.Data == DataEntry.Value && x.WAxes.Value != null && x.WAxes.Value.Contains(IfcId));
      }
    }

    /// <summary>
    /// Entities referencing this entity via the attribute <c>VAxes</c>.
    /// </summary>
    public IEnumerable<IfcGrid> PartOfV {
      get {
        return Database.GetAllEntitiesOfType(IfcClassId.IfcGrid).Select(x => (IfcGrid)x)
          .Where(x => x.VAxes.Data == DataEntry.Value && x.VAxes.Value != null && x.VAxes.Value.Contains(IfcId));
      }
    }

    /// <summary>
    /// Entities referencing this entity via the attribute <c>UAxes</c>.
    /// </summary>
    public IEnumerable<IfcGrid> PartOfU {
      get {
        return Database.GetAllEntitiesOfType(IfcClassId.IfcGrid).Select(x => (IfcGrid)x)
          .Where(x => x.UAxes.Data == DataEntry.Value && x.UAxes.Value != null && x.UAxes.Value.Contains(IfcId));
      }
    }

    /// <summary>
    /// Entities referencing this entity via the attribute <c>IntersectingAxes</c>.
    /// </summary>
    public IEnumerable<IfcVirtualGridIntersection> HasIntersections {
      get {
        return Database.GetAllEntitiesOfType(IfcClassId.IfcVirtualGridIntersection).Select(x => (IfcVirtualGridIntersection)x)
          .Where(x => x.IntersectingAxes.Data == DataEntry.Value && x.IntersectingAxes.Value != null && x.IntersectingAxes.Value.Contains(IfcId));
      }
    }
    #endregion
  } // IfcGridAxis
} // NotIfc.Ifc4
