/*
 * Represents a context-dependent unit that holds a dimensions reference, a unit type enum and a
 * name reference, and registers it in an IfcDatabase. Instances come from parsed text fields, from
 * Spawn, or from the copy routines that remap ids into another database. Spawn reuses an entity
 * with the same content rather than adding a duplicate. A content hash over the three attributes
 * is computed before construction, so the database can look up candidates with equal content.
 * SameContent then compares fields directly, while DeepHash and DeepEquals follow the referenced
 * entities and any add-on lists. The public constructor registers the instance itself, whereas the
 * private one leaves registration to the caller.
 */
using PVOid = System.UInt32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace NotIfc.Ifc4 {
public sealed class IfcContextDependentUnit
	: IfcNamedUnit
	, IEquatable<IIfcBase>
	, IContextDependentUnit {
#region Attributes
	/// <summary>
	/// Stored as an id, not text; UnitName resolves it through the database.
	/// </summary>
	public readonly Entry<IfcId> Name;
#endregion

#region Implementations

	public override IfcClassId ClassId() { return IfcClassId.IfcContextDependentUnit; }
	/// <summary>Returns the string found in Name, or null if it is not set.</summary>
	public string UnitName {
		get {
			// Any state other than DataEntry.Value, such as a null entry, returns null without
			// looking up the id.
			if (Name.Data != DataEntry.Value)
				return null;
			return Database.GetString(Name.Value);
		}
	}
#endregion

#region GEOMETRY

#endregion

#region Constructors
	/// <summary>
	/// Computes the content hash from the three attributes before delegating, then registers the
	/// new instance in the given database.
	/// </summary>
	public IfcContextDependentUnit(IfcDatabase database, IfcId id, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcId> name_3)
			: this(database, id, dimensions_1, unitType_2, name_3, ComputeContentHash(dimensions_1, unitType_2, name_3))
  { AddToDatabase(); }

	/// <summary>
	/// Does not register the instance; Spawn and the copy routines use it with a null database to
	/// build lookup probes, and otherwise call AddToDatabase themselves.
	/// </summary>
	private IfcContextDependentUnit(IfcDatabase database, IfcId id, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcId> name_3, PVOid contentHash)
			: base(database, id, dimensions_1, unitType_2, contentHash) {
		Name = name_3;
	}

	/// <summary>Will not create duplicate if clone already present in the database.</summary>
	[System.Diagnostics.Contracts.Pure] public static IfcContextDependentUnit Spawn(IfcDatabase db, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcId> name_3) {
		var contentHash = ComputeContentHash(dimensions_1, unitType_2, name_3);
		// Builds an unregistered probe with a null database and a null id so ExistingIfcId can
		// match it by content; the probe itself is then dropped.
		var other = db.ExistingIfcId(new IfcContextDependentUnit(null, IfcId.Null, dimensions_1, unitType_2, name_3, contentHash));
		// When several entities match, the smallest id wins: matches 12 and 7 return the entity
		// with id 7.
		if(other != null)
			return (IfcContextDependentUnit)db.GetObject(new IfcId(other.Select(x => x.Id).Min()));

		// A new entity takes the id after the current maximum, e.g. a maximum of 40 gives 41.
		var item = new IfcContextDependentUnit(db, new IfcId(db.MaxIfcId() + 1), dimensions_1, unitType_2, name_3, contentHash);
		item.AddToDatabase();
		return item;
	}

  /// <summary>
  /// Reads the three attributes from positions 0, 1 and 2 of data, treating a missing position as
  /// "$". A failed parse logs an error, substitutes a null entry and clears success. The entity is
  /// still constructed and registered, so a partly broken record yields (false, entity).
  /// </summary>
  static public (bool, IfcBase) TryContextDependentUnitFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data) {
    string s;
    bool success = true;
    s = (0 < data.Count) ? data[0] : "$";
    if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> Dimensions)) {
      success = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcContextDependentUnit "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
      Dimensions = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    s = (1 < data.Count) ? data[1] : "$";
    if(!ImportIO.TryFromIfcString(s, out Entry<IfcUnitEnum> UnitType_1)) {
      success = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcContextDependentUnit "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<Ifc4.IfcUnitEnum> from "+s);
      UnitType_1 = new Entry<IfcUnitEnum>(DataEntry.Null, IfcUnitEnum.NULL);
    }
    s = (2 < data.Count) ? data[2] : "$";
    if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> Name)) {
      success = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcContextDependentUnit "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
      Name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    return (success, new IfcContextDependentUnit(database, id, Dimensions, UnitType_1, Name));
  }

	public override string ToString() {
		// Writes the id, then an IFCCONTEXTDEPENDENTUNIT record with the attributes in the same
		// order the parser reads them. Name goes through the select writer with the database.
		return ImportIO.ToIfcString(this.IfcId)+
			"= IFCCONTEXTDEPENDENTUNIT("+
			ImportIO.ToIfcString(Dimensions)+","+
			ImportIO.ToIfcString(UnitType)+","+
			ImportIO.SelectToIfcString(Name, Database)
			+");";
	}
	public override IEnumerable<IfcId> ReferencedIfcIds() {
		foreach(var id in base.ReferencedIfcIds()) yield return id;
		// Adds Name to the inherited references only when it is set and its id is not null.
		if(Name.Data == DataEntry.Value) {
			var data = Name.Value;
			if(!data.IsNull) yield return Name.Value;
		}
	}


//--------------------------------------------------------
// BASIC INTERFACE
//--------------------------------------------------------
	public override void AddCopyTo(Dictionary<IfcId /*fromId*/, IfcId /*toId*/> map, IfcDatabase other) {
		// Remaps the entity id and both references through map. UnitType is an enum value and
		// passes unchanged, and the public constructor registers the copy in other.
		var id = this.IfcId.IfcIdCopy(map);
		var Dimensions_1 = ImportExtensions.IfcIdCopy(Dimensions, map);
		var Name_2 = ImportExtensions.IfcIdCopy(Name, map);
		new IfcContextDependentUnit(other, id, Dimensions_1, UnitType, Name_2);
	}
	public override void SpawnDeepCopyTo(Dictionary<IfcId /*fromId*/, IfcId /*toId*/> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
		// An entity already in map returns at once, so reaching it through several references
		// copies it only once.
		if(map.ContainsKey(this.IfcId)) return;
		// Referenced entities are spawned first, so their target ids exist before this entity's
		// hash and lookup are computed.
		var Dimensions_1 = ImportExtensions.IfcIdSpawn(Dimensions, Database, thisAddOns, target, targetAddOns, map);
		var Name_2 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);

		var contentHash = ComputeContentHash(Dimensions_1, UnitType, Name_2);
		var other = target.ExistingIfcId(new IfcContextDependentUnit(null, IfcId.Null, Dimensions_1, UnitType, Name_2, contentHash));
		if(other != null)
			foreach(var oi in other.OrderBy(x => x.Id)) {
				var oo = (IfcContextDependentUnit)target.GetObject(oi);
				if(DeepEquals(thisAddOns, oo, targetAddOns, false)) { map.Add(this.IfcId, oi); return; }
			}

		var item = new IfcContextDependentUnit(target, new IfcId(target.MaxIfcId() + 1), Dimensions_1, UnitType, Name_2, contentHash);
		item.AddToDatabase();
		map.Add(this.IfcId, item.IfcId);
		// Add-ons listed for the source id are spawned onto the new target entity; this step is
		// skipped when an existing entity was reused.
		if(thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns != null)
			foreach(var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
				addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
	}

	/// <summary>
	/// Has an empty body, and AddOnTo returns no hosts, so there is nothing to attach.
	/// </summary>
	public override void SpawnAddOnTo(Dictionary<IfcId /*fromId*/, IfcId /*toId*/> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
	}

	/// <summary>Too complicated to explain what this means here (it is a shallow comparison of instance data).</summary>
	public override bool SameData(IIfcBase item) { return SameContent(item); }
	/// <summary>
	/// Compares the stored entries, so references count as equal only when they hold the same ids,
	/// not merely equal content.
	/// </summary>
	public override bool SameContent(IIfcBase item) {
		if(item == null) return false;
		var s = item as IfcContextDependentUnit;
		if(s == null) return false;
		if(Dimensions != s.Dimensions) return false;
		if(UnitType != s.UnitType) return false;
		if(Name != s.Name) return false;
		return true;
	}

	/// <summary>
	/// The enum contributes its state byte and, only when set, its value byte, so a null entry and
	/// a set entry hash differently.
	/// </summary>
	private static PVOid ComputeContentHash(Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcId> name_3) {
		var hash = new Obtevia.Crc32();
		ImportIO.Add(hash, dimensions_1);
		hash.Add((byte)unitType_2.Data);
		if(unitType_2.Data == DataEntry.Value)
			hash.Add((byte)unitType_2.Value);
		ImportIO.Add(hash, name_3);
		return hash.Inverse;
	}
	public override IEnumerable<IfcId> AddOnTo() {
		return Enumerable.Empty<IfcId>();
	}
	/// <summary>
	/// Unlike the content hash, references are hashed by the content they reach, and the add-ons
	/// listed for this id are folded in; a null addOns map means none.
	/// </summary>
	public override PVOid DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
		var hash = new Obtevia.Crc32();
		hash.AddDeepHash(Database, Dimensions, addOns);
		hash.Add((byte)UnitType.Data);
		if(UnitType.Data == DataEntry.Value)
			hash.Add((byte)UnitType.Value);
		hash.AddDeepHash(Database, Name, addOns);
		var deepAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var list) ? list : null;
		hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, deepAddOns, addOns, true));
		return hash.Inverse;
	}
	/// <summary>
	/// Compares references by content across the two databases, then UnitType by value, then both
	/// add-on lists; a null item or another type gives false.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, /*nullable*/ IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
		if(item == null) return false;
		var s = item as IfcContextDependentUnit;
		if(s == null) return false;
		if(false == Database.DeepEquals(Dimensions, thisAddOns, s.Database, s.Dimensions, itemAddOns)) return false;
		if(UnitType != s.UnitType) return false;
		if(false == Database.DeepEquals(Name, thisAddOns, s.Database, s.Name, itemAddOns)) return false;
		var deepAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var list) ? list : null;
		var itemDeepAddOns = itemAddOns != null && itemAddOns.TryGetValue(s.IfcId, out var itemList) ? itemList : null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, deepAddOns, thisAddOns, s.Database, itemDeepAddOns, itemAddOns, true);
	}
#endregion

#region Inverse accessors

	public IEnumerable<IfcExternalReferenceRelationship> HasExternalReference {
		get {
			// Scans every external reference relationship in the database and keeps those whose
			// set RelatedResourceObjects list contains this id, so cost grows with their number.
			return Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship).Select(x => (IfcExternalReferenceRelationship)x).Where(x => x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value != null && x.RelatedResourceObjects.Value.Contains(this.IfcId));
		}
	}
#endregion
} // IfcContextDependentUnit


} // Ifc4
