using System.Collections.Generic;
using Obtevia;
using System.Linq;
using System;

namespace NotIfc.Ifc4 {
  /// <summary>
/// Represents the IFC entity <c>IfcGridPlacement</c>.
/// </summary>
  /// <remarks>
  /// ENTITY
  /// Schema: <c>Ifc4</c>
  /// Reference: <see href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/link/ifcgridplacement.htm"/>
  /// </remarks>
  public sealed class IfcGridPlacement : IfcObjectPlacement {
    /// <summary>
    /// Entity class id
    /// </summary>
    public override IfcClassId ClassId () {
      return IfcClassId.IfcGridPlacement;
    }
    public readonly Entry<IfcId> PlacementLocation;
    public readonly Entry<IfcId> PlacementRefDirection;
    #region constructor

    /// <summary>
    /// Constructor for <c>IfcGridPlacement</c>.
    /// </summary>
    /// <param name="database">Database in which the new entity should be added.</param>
    /// <param name="id">Id of the new entity</param>
    /// <param name="placementLocation_1">Parameter <c>PlacementLocation</c>.</param>
    /// <param name="placementRefDirection_2">Parameter <c>PlacementRefDirection</c>.</param>
    public IfcGridPlacement(IfcDatabase database, IfcId id, Entry<IfcId> placementLocation_1, Entry<IfcId> placementRefDirection_2) : this(database, id, placementLocation_1, placementRefDirection_2, ComputeContentHash(placementLocation_1, placementRefDirection_2)) {
      // The public constructor registers the entity immediately; the private overload leaves that
      // to the caller, which lets probe instances exist without a database.
      AddToDatabase();
    }

    private IfcGridPlacement(IfcDatabase database, IfcId id, Entry<IfcId> placementLocation_1, Entry<IfcId> placementRefDirection_2, uint contentHash) : base(database, id, contentHash) {
      PlacementLocation = placementLocation_1;
      PlacementRefDirection = placementRefDirection_2;
    }

    #endregion

    #region spawn

    /// <summary>
    /// Create a bew entity of type <c>IfcGridPlacement</c>.
    /// </summary>
    /// <param name="db">Database in which the entity should be spawned.</param>
    /// <param name="placementLocation_1">Parameter <c>PlacementLocation</c>.</param>
    /// <param name="placementRefDirection_2">Parameter <c>PlacementRefDirection</c>.</param>
    /// <remarks>
    /// If an eqivalent instance already exist (equal content), that instance may be returned instead.
    /// </remarks>
    public static IfcGridPlacement Spawn(IfcDatabase db, Entry<IfcId> placementLocation_1, Entry<IfcId> placementRefDirection_2) {
      var hash = ComputeContentHash(placementLocation_1, placementRefDirection_2);
      // The probe is built with a null database and id only so the database can find existing
      // entities with equal content.
      var equivalentIds = db.ExistingIfcId(new IfcGridPlacement(null, IfcId.Null, placementLocation_1, placementRefDirection_2, hash));
      if (equivalentIds != null)
        return (IfcGridPlacement)db.GetObject(new IfcId(equivalentIds.Min(x => x.Id)));
      var entity = new IfcGridPlacement(db, new IfcId(db.MaxIfcId() + 1), placementLocation_1, placementRefDirection_2, hash);
      entity.AddToDatabase();
      return entity;
    }
    #endregion

    #region parse

    /// <summary>
    /// Relized <see cref="ImportIO.TryFromIfcFileLine"/>. Used for importing into database.
    /// </summary>
    public static (bool, IfcBase) TryGridPlacementFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid qguid, List<string> data) {
      bool success = true;
      string value;
      // A missing attribute is read as "$", the unset marker, so truncated lines still produce an
      // entity.
      value = (data.Count > 0 ? data[0] : "$");
      if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> placementLocation_1)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcGridPlacement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
        placementLocation_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      value = (data.Count > 1 ? data[1] : "$");
      // PlacementRefDirection is parsed with the select-aware reader and the database, because its
      // value may be one of several entity kinds; PlacementLocation uses the plain reader.
      if (!ImportIO.TrySelectFromIfcString(value, database, out Entry<IfcId> placementRefDirection_2)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcGridPlacement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + value);
        placementRefDirection_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // The entity is created and registered even when parsing failed; only the returned flag
      // signals the failure.
      return (success, new IfcGridPlacement(database, id, placementLocation_1, placementRefDirection_2));
    }

    #endregion

    #region print string

    /// <summary>
    /// Realizes <see cref="ImportIO.ToIfcFileLine"/>. Used for exporting to IFC.
    /// </summary>
    public override string ToString() {
      // The field order here must match the parse order above, location first and direction
      // second, or round-tripping swaps them.
      return ImportIO.ToIfcString(IfcId) + "= IFCGRIDPLACEMENT(" + ImportIO.ToIfcString(PlacementLocation) + "," + ImportIO.SelectToIfcString(PlacementRefDirection, Database) + ");";
    }

    #endregion

    #region linking

    /// <summary>
    /// Get referenced <see cref="IfcId"/>.
    /// </summary>
    /// <returns>The id:s of all entities referenced by this entity.</returns>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      if (PlacementLocation.Data == DataEntry.Value) {
        IfcId placementLocationId = PlacementLocation.Value;
        if (!placementLocationId.IsNull) {
          yield return PlacementLocation.Value;
        }
      }
      // Unset or null-id entries are skipped, so only real references are yielded.
      if (PlacementRefDirection.Data == DataEntry.Value) {
        IfcId placementRefDirectionId = PlacementRefDirection.Value;
        if (!placementRefDirectionId.IsNull) {
          yield return PlacementRefDirection.Value;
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
      Entry<IfcId> placementLocationCopy_1 = ImportExtensions.IfcIdCopy(PlacementLocation, map);
      Entry<IfcId> placementRefDirectionCopy_2 = ImportExtensions.IfcIdCopy(PlacementRefDirection, map);
      // Both references are remapped through map, so the referenced entities must already have
      // entries there or the copy points at wrong ids.
      var copy = new IfcGridPlacement(other, ifcIdCopy_1, placementLocationCopy_1, placementRefDirectionCopy_2);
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
      // Already-mapped entities are skipped so shared or cyclic references are copied once.
      if (map.ContainsKey(IfcId))
        return;

      var entity = this;

      // References are spawned before hashing so the hash and the duplicate check use
      // target-database ids.
      Entry<IfcId> placementLocationCopy = ImportExtensions.IfcIdSpawn(entity.PlacementLocation, Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> placementRefDirectionCopy = ImportExtensions.IfcIdSpawn(entity.PlacementRefDirection, Database, thisAddOns, target, targetAddOns, map);

      var hash = ComputeContentHash(placementLocationCopy, placementRefDirectionCopy);

      var equivalentIds = target.ExistingIfcId(new IfcGridPlacement(null, IfcId.Null, placementLocationCopy, placementRefDirectionCopy, hash));
      if (equivalentIds != null) {
        var equivalentIdsOrdered = equivalentIds.OrderBy(x => x.Id);
        foreach (var equivalentId in equivalentIdsOrdered) {
          var existing = (IfcGridPlacement)target.GetObject(equivalentId);
          // Reuse requires deep equality, not just an equal hash, so hash collisions never merge
          // different placements.
          if (DeepEquals(thisAddOns, existing, targetAddOns, false)) {
            map.Add(IfcId, equivalentId);
            return;
          }
        }
      }

      // create new entity
      var copy = new IfcGridPlacement(target, new IfcId(target.MaxIfcId() + 1), placementLocationCopy, placementRefDirectionCopy, hash);
      copy.AddToDatabase();
      map.Add(IfcId, copy.IfcId);
      // Add-ons are spawned only onto a new copy and hooked to its target id.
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
      if (item is not IfcGridPlacement other)
        return false;
      // Raw id comparison: placements referencing distinct but equal entities are not equal here.
      if (PlacementLocation != other.PlacementLocation)
        return false;
      if (PlacementRefDirection != other.PlacementRefDirection)
        return false;
      return true;
    }

    private static uint ComputeContentHash(Entry<IfcId> placementLocation_1, Entry<IfcId> placementRefDirection_2) {
      var crc32 = new Obtevia.Crc32();
      ImportIO.Add(crc32, placementLocation_1);
      ImportIO.Add(crc32, placementRefDirection_2);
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
      ImportDeepComparison.AddDeepHash(crc32, Database, PlacementLocation, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, PlacementRefDirection, addOns);

      // Add-ons
      List<IfcId> addOnIfcIds;
      if (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> idListTmp_)) {
        addOnIfcIds = idListTmp_;
      }
      else {
        addOnIfcIds = null;
      }
      // Add-ons are folded in as a set, so their order does not affect the hash.
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIfcIds, addOns, true));

      return crc32.Inverse;
    }

    #endregion

    #region deep equals

    /// <summary>
    /// <inheritdoc cref="IfcBase.DeepEquals"/>
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item is not IfcGridPlacement other) {
        return false;
      }
      // PlacementLocation
      if (!ImportDeepComparison.DeepEquals(Database, PlacementLocation, thisAddOns, other.Database, other.PlacementLocation, itemAddOns)) {
        return false;
      }
      // PlacementRefDirection
      if (!ImportDeepComparison.DeepEquals(Database, PlacementRefDirection, thisAddOns, other.Database, other.PlacementRefDirection, itemAddOns)) {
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
      // A missing add-on entry on either side is treated as an empty set.
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIfcIds, thisAddOns, other.Database, otherAddOnIfcIds, itemAddOns, true);
    }

    #endregion
  } // IfcGridPlacement
} // NotIfc.Ifc4
