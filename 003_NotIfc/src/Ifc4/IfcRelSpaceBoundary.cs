/*
 * Holds one space-boundary relationship record in an IFC model database and carries it through
 * parsing, writing, copying, comparison and cleanup. Objects are immutable: the public constructor
 * hashes the content and registers the object in its database, while the protected constructor
 * only stores the fields, so callers can build unregistered probe objects. Import reads positional
 * string arguments through TryRelSpaceBoundaryFromIfcString, and ToString writes the same nine
 * arguments back as an IFCRELSPACEBOUNDARY line. Copies between databases go through an id map
 * from source ids to target ids. The content hash, SameContent and DeepEquals all leave out the
 * global id and owner history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4 {

///<summary>    IfcRelSpaceBoundary    ENTITY  IFC4  ADD1 TC1    Definition from IAI: The IfcRelSpaceBoundary defines space boundaries resulting from the relative location of two space objects to each other or to their bounding elements. It defines specific rules for the setup of the boundary and its connection geometry. The IfcRelSpaceBoundary is being used as container for specific space boundary information.</summary>
public class IfcRelSpaceBoundary : IfcRelConnects {

///<summary>
/// IFC4 definition : <para>
/// Used for retrieval of the space for a boundary. This implements the inverse relationship SELF\IfcRelSpaceBoundary.ReleatingSpace
/// </para>
/// </summary>
	public readonly Entry<IfcId> RelatingSpace;
///<summary>
/// IFC4 definition : <para>
/// Building element which is associated with this boundary. This implements the inverse relationship SELF\IfcRelSpaceBoundary.RelatedBuildingElement
/// </para>
/// </summary>
	public readonly Entry<IfcId> RelatedBuildingElement;
///<summary>
/// IFC4 definition : <para>
/// Geometric representation of the zero thickness 2D area. This implements the inverse relationship SELF\IfcRelSpaceBoundary.ConnectionGeometry
/// </para>
/// </summary>
	public readonly Entry<IfcId> ConnectionGeometry;
	/// <summary>
	/// Enum attributes are kept as entries, so they can be Null as well as hold a value; hashing
	/// and comparison take both the Data state and the value into account.
	/// </summary>
	public readonly Entry<IfcPhysicalOrVirtualEnum> PhysicalOrVirtualBoundary;
	public readonly Entry<IfcInternalOrExternalEnum> InternalOrExternalBoundary;

	/// <summary>
	/// SameContent and DeepEquals compare this id, so objects of a different class never count as
	/// equal even if their fields match.
	/// </summary>
	public override IfcClassId ClassId() { return IfcClassId.IfcRelSpaceBoundary; }

	/// <summary>
	/// Hashes every attribute except the global id and owner history, so two records that differ
	/// only in those get the same content hash. After the fields are stored, AddToDatabase
	/// registers the object, so any caller of this constructor gets a database entry as a side
	/// effect.
	/// </summary>
	public IfcRelSpaceBoundary(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, ComputeContentHash(name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9)) {
		AddToDatabase();
	}
	/// <summary>
	/// Stores the fields and passes the hash to the base class, but does not register the object.
	/// SpawnDeepCopyTo relies on this both for a lookup probe with a null database and for a new
	/// object it adds explicitly.
	/// </summary>
	protected IfcRelSpaceBoundary(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) {
		RelatingSpace = relatingSpace_5;
		RelatedBuildingElement = relatedBuildingElement_6;
		ConnectionGeometry = connectionGeometry_7;
		PhysicalOrVirtualBoundary = physicalOrVirtualBoundary_8;
		InternalOrExternalBoundary = internalOrExternalBoundary_9;
	}

	public static IfcRelSpaceBoundary Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9) {
		// A duplicate global id is an error here and throws before any id is allocated;
		// SpawnDeepCopyTo instead replaces a clashing guid with a fresh one.
		if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcRelSpaceBoundary.Spawn : database already contains guid " + globalId_1.IfcGuid);
		// The new id is one above the highest id in use. For example, with a maximum of 120 the
		// record becomes #121.
		var id = new IfcId(db.MaxIfcId() + 1);
		return new IfcRelSpaceBoundary(db, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9);
	}

	/// <summary>
	/// Reads the argument list of one record, where index 0 is not read here and indexes 1 to 8
	/// hold the remaining attributes. Parsing never stops early: each argument that fails is logged
	/// as a warning, replaced by a Null entry and clears ok. The object is always built and
	/// registered, and the flag tells the caller whether anything was lost.
	/// </summary>
	public static (bool, IfcBase) TryRelSpaceBoundaryFromIfcString (IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
		bool ok = true;
		// A list shorter than the attribute count is padded with "$", so a record with only five
		// arguments yields Null entries for the trailing ones rather than an index error.
		string s0 = data.Count > 1 ? data[1] : "$";
		if(!ImportIO.TryFromIfcString(s0, out Entry<IfcId> ownerHistory_2)) {
			ok = false;
			Messages.Handle(Messages.Type.WARNING, "IfcRelSpaceBoundary " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s0);
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s0 = data.Count > 2 ? data[2] : "$";
		if(!ImportIO.TryFromIfcString(s0, out Entry<IfcId> name_3)) {
			ok = false;
			Messages.Handle(Messages.Type.WARNING, "IfcRelSpaceBoundary " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s0);
			name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s0 = data.Count > 3 ? data[3] : "$";
		if(!ImportIO.TryFromIfcString(s0, out Entry<IfcId> description_4)) {
			ok = false;
			Messages.Handle(Messages.Type.WARNING, "IfcRelSpaceBoundary " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s0);
			description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s0 = data.Count > 4 ? data[4] : "$";
		// Unlike the other reference arguments, the relating space is parsed as a select, with the
		// database passed to the parser.
		if(!ImportIO.TrySelectFromIfcString(s0, database, out Entry<IfcId> relatingSpace_5)) {
			ok = false;
			Messages.Handle(Messages.Type.WARNING, "IfcRelSpaceBoundary " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s0);
			relatingSpace_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s0 = data.Count > 5 ? data[5] : "$";
		if(!ImportIO.TryFromIfcString(s0, out Entry<IfcId> relatedBuildingElement_6)) {
			ok = false;
			Messages.Handle(Messages.Type.WARNING, "IfcRelSpaceBoundary " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s0);
			relatedBuildingElement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s0 = data.Count > 6 ? data[6] : "$";
		if(!ImportIO.TryFromIfcString(s0, out Entry<IfcId> connectionGeometry_7)) {
			ok = false;
			Messages.Handle(Messages.Type.WARNING, "IfcRelSpaceBoundary " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s0);
			connectionGeometry_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s0 = data.Count > 7 ? data[7] : "$";
		if(!ImportIO.TryFromIfcString(s0, out Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8)) {
			ok = false;
			Messages.Handle(Messages.Type.WARNING, "IfcRelSpaceBoundary " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcPhysicalOrVirtualEnum> from " + s0);
			physicalOrVirtualBoundary_8 = new Entry<IfcPhysicalOrVirtualEnum> (DataEntry.Null, IfcPhysicalOrVirtualEnum.NULL);
		}
		s0 = data.Count > 8 ? data[8] : "$";
		if(!ImportIO.TryFromIfcString(s0, out Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9)) {
			ok = false;
			Messages.Handle(Messages.Type.WARNING, "IfcRelSpaceBoundary " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcInternalOrExternalEnum> from " + s0);
			internalOrExternalBoundary_9 = new Entry<IfcInternalOrExternalEnum> (DataEntry.Null, IfcInternalOrExternalEnum.NULL);
		}
		// The public constructor is used, so the parsed object is added to the database even when
		// ok is false.
		return (ok, new IfcRelSpaceBoundary(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9));
	}

	public override string ToString() {
		// Writes the record's id, then the arguments in the order the parser reads them. Name,
		// Description and RelatingSpace are written as selects, which need the database.
		return ImportIO.ToIfcString(IfcId) + "= IFCRELSPACEBOUNDARY(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(RelatingSpace, Database) + "," + ImportIO.ToIfcString(RelatedBuildingElement) + "," + ImportIO.ToIfcString(ConnectionGeometry) + "," + ImportIO.ToIfcString(PhysicalOrVirtualBoundary) + "," + ImportIO.ToIfcString(InternalOrExternalBoundary) + ");";
	}

	/// <summary>
	/// Returns the stored value without checking the entry's Data state, so a Null entry yields
	/// whatever placeholder id it holds.
	/// </summary>
	public override IfcId GetRelatingObjectId() {
		return RelatingSpace.Value;
	}

	/// <summary>
	/// Yields at most one id, and only when the building element entry holds a non-null value;
	/// otherwise the sequence is empty.
	/// </summary>
	public override IEnumerable<IfcId> GetRelatedObjectIds() {
		if(RelatedBuildingElement.Data == DataEntry.Value) {
			var k = RelatedBuildingElement.Value;
			if(!k.IsNull) yield return RelatedBuildingElement.Value;
		}
	}

	public override IEnumerable<IfcId> ReferencedIfcIds () {
		// The base class references come first, followed by up to three ids from this class. Null
		// entries and null ids are skipped.
		foreach(var r in base.ReferencedIfcIds()) yield return r;
		if(RelatingSpace.Data == DataEntry.Value) {
			var i = RelatingSpace.Value;
			if(!i.IsNull) yield return RelatingSpace.Value;
		}
		if(RelatedBuildingElement.Data == DataEntry.Value) {
			var i = RelatedBuildingElement.Value;
			if(!i.IsNull) yield return RelatedBuildingElement.Value;
		}
		if(ConnectionGeometry.Data == DataEntry.Value) {
			var i = ConnectionGeometry.Value;
			if(!i.IsNull) yield return ConnectionGeometry.Value;
		}
	}

	/// <summary>
	/// Rebuilds this record in another database under the ids found through the map. The global id
	/// and both enum attributes are carried over unchanged, and the public constructor recomputes
	/// the hash and registers the copy.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
		var newId = SharedExtensions.IfcIdCopy(IfcId, map);
		var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
		var name_3 = ImportExtensions.IfcIdCopy(Name, map);
		var description_4 = ImportExtensions.IfcIdCopy(Description, map);
		var relatingSpace_5 = ImportExtensions.IfcIdCopy(RelatingSpace, map);
		var relatedBuildingElement_6 = ImportExtensions.IfcIdCopy(RelatedBuildingElement, map);
		var connectionGeometry_7 = ImportExtensions.IfcIdCopy(ConnectionGeometry, map);
		new IfcRelSpaceBoundary(other, newId, GlobalId, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, PhysicalOrVirtualBoundary, InternalOrExternalBoundary);
	}

	/// <summary>
	/// Does nothing if this id is already mapped, so repeated visits produce one copy. Referenced
	/// objects are spawned first, so their target ids are known before the hash and the lookup for
	/// an equal object in the target.
	/// </summary>
	public override void SpawnDeepCopyTo (Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
		if(!map.ContainsKey(IfcId)) {
			var ownerHistory_2 = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
			var name_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
			var description_4 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
			var relatingSpace_5 = ImportExtensions.IfcIdSpawn(RelatingSpace, Database, thisAddOns, target, targetAddOns, map);
			var relatedBuildingElement_6 = ImportExtensions.IfcIdSpawn(RelatedBuildingElement, Database, thisAddOns, target, targetAddOns, map);
			var connectionGeometry_7 = ImportExtensions.IfcIdSpawn(ConnectionGeometry, Database, thisAddOns, target, targetAddOns, map);
			// A global id that already exists in the target is replaced by a newly spawned one, so
			// the copy never clashes with an existing record.
			var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
			var contentHash = ComputeContentHash(name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, PhysicalOrVirtualBoundary, InternalOrExternalBoundary);
			// The probe has no database and a null id, and it is built with the protected
			// constructor so it is not registered. It only serves to find target objects with the
			// same content hash.
			var existing = target.ExistingIfcId(new IfcRelSpaceBoundary(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, PhysicalOrVirtualBoundary, InternalOrExternalBoundary, contentHash));

			if(existing != null) {
				// Candidates are tried from the lowest id up, and the first that is deeply equal
				// to this record is reused, so the choice among several equal candidates is
				// stable.
				foreach(var eid in existing.OrderBy(x => x.Id)) {
					var x = (IfcRelSpaceBoundary)target.GetObject(eid);
					if(DeepEquals(thisAddOns, x, targetAddOns, false)) {
						map.Add(IfcId, eid);
						return;
					}
				}
			}
			// No equal object was found, so a new one is created with the next free id and
			// registered explicitly, since the protected constructor does not do that.
			var obj = new IfcRelSpaceBoundary(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, PhysicalOrVirtualBoundary, InternalOrExternalBoundary, contentHash);
			obj.AddToDatabase();
			map.Add(IfcId, obj.IfcId);
			// Add-ons attached to this record in the source are copied onto the new object, with
			// its id passed as the hook. Add-on ids that no longer resolve to an object are
			// skipped.
			if(thisAddOns.TryGetValue(IfcId, out var l) && l != null) {
				foreach(var addOn in l.Select(id => Database.GetObject(id)).Where(x => x != null)) {
					addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, obj.IfcId);
				}
			}
		}
	}

	/// <summary>
	/// Has no effect, so this record is never copied when it is reached as another object's add-on.
	/// </summary>
	public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
	}

	/// <summary>
	/// Has three outcomes. It returns IfcId.Null after deleting itself when the space or building
	/// element is missing, null or deprecated. It returns null when nothing needs to change.
	/// Otherwise it returns the id of a rebuilt record. For example, if only the connection
	/// geometry id is in deprecations, the old record is removed and a new one without geometry is
	/// created at the next free id.
	/// </summary>
	public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations) {
		var changed = false;
		if(!(RelatingSpace.Data == DataEntry.Value && !RelatingSpace.Value.IsNull && !deprecations.Contains(RelatingSpace.Value))) { Database.RemoveObject(IfcId); return IfcId.Null; }
		if(!(RelatedBuildingElement.Data == DataEntry.Value && !RelatedBuildingElement.Value.IsNull && !deprecations.Contains(RelatedBuildingElement.Value))) { Database.RemoveObject(IfcId); return IfcId.Null; }
		var connectionGeometry_7 = ConnectionGeometry;
		// A deprecated connection geometry does not delete the relationship; the reference is
		// cleared to a Null entry, and the object is rebuilt without it.
		if(ConnectionGeometry.Data == DataEntry.Value && deprecations.Contains(ConnectionGeometry.Value)) { changed = true; connectionGeometry_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		if(!changed) return null;
		// The fields are readonly, so a changed record is removed and re-created instead of being
		// edited in place; its global id is reused for the replacement.
		Database.RemoveObject(IfcId);
		return new IfcRelSpaceBoundary(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingSpace, RelatedBuildingElement, connectionGeometry_7, PhysicalOrVirtualBoundary, InternalOrExternalBoundary).IfcId;
	}

	public override bool SameData(IIfcBase item) {
		if(item == null) return false;
		var x = item as IfcRelSpaceBoundary;
		if(x == null) return false;
		// Identity fields are checked here before the content check, because SameContent leaves
		// them out.
		if(GlobalId != x.GlobalId) return false;
		if(OwnerHistory != x.OwnerHistory) return false;
		return SameContent(x);
	}

	/// <summary>
	/// Compares reference attributes by id only, without looking at the objects they point to;
	/// DeepEquals is the variant that follows the references.
	/// </summary>
	public override bool SameContent(IIfcBase item) {
		if(item == null) return false;
		var x = item as IfcRelSpaceBoundary;
		if(x == null) return false;
		if(ClassId() != x.ClassId()) return false;
		if(Name != x.Name) return false;
		if(Description != x.Description) return false;
		if(RelatingSpace != x.RelatingSpace) return false;
		if(RelatedBuildingElement != x.RelatedBuildingElement) return false;
		if(ConnectionGeometry != x.ConnectionGeometry) return false;
		if(PhysicalOrVirtualBoundary != x.PhysicalOrVirtualBoundary) return false;
		if(InternalOrExternalBoundary != x.InternalOrExternalBoundary) return false;
		return true;
	}

	private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9) {
		Crc32 crc = new Crc32();
		crc.Add(name_3);
		crc.Add(description_4);
		crc.Add(relatingSpace_5);
		crc.Add(relatedBuildingElement_6);
		crc.Add(connectionGeometry_7);
		// The Data state is always hashed, but the enum value only when one is present, so a Null
		// entry hashes the same whatever placeholder value it carries.
		crc.Add((byte)physicalOrVirtualBoundary_8.Data);
		if(physicalOrVirtualBoundary_8.Data == DataEntry.Value) crc.Add((byte)physicalOrVirtualBoundary_8.Value);
		crc.Add((byte)internalOrExternalBoundary_9.Data);
		if(internalOrExternalBoundary_9.Data == DataEntry.Value) crc.Add((byte)internalOrExternalBoundary_9.Value);
		// Like SameContent, the hash does not cover the global id or owner history, which keeps it
		// consistent with the content lookup in SpawnDeepCopyTo.
		return crc.Inverse;
	}

	/// <summary>
	/// Returns an empty sequence, so this record does not act as an add-on to any other object.
	/// </summary>
	public override IEnumerable<IfcId> AddOnTo() {
		return Enumerable.Empty<IfcId>();
	}

	/// <summary>
	/// Hashes the objects that the references point to rather than their ids, so equal structures
	/// in different databases can produce the same value. The add-ons attached to this id are
	/// hashed last.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
		Crc32 crc = new Crc32();
		ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, RelatingSpace, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, RelatedBuildingElement, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, ConnectionGeometry, addOns);
		crc.Add((byte)PhysicalOrVirtualBoundary.Data);
		if(PhysicalOrVirtualBoundary.Data == DataEntry.Value) crc.Add((byte)PhysicalOrVirtualBoundary.Value);
		crc.Add((byte)InternalOrExternalBoundary.Data);
		if(InternalOrExternalBoundary.Data == DataEntry.Value) crc.Add((byte)InternalOrExternalBoundary.Value);
		// With no add-on map, or no entry for this id, a null list is hashed as the add-on set.
		var theseAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> lst0) ? lst0 : null;
		crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, theseAddOns, addOns, true));
		return crc.Inverse;
	}

	/// <summary>
	/// Follows each reference into its own database and compares the referenced objects. The enum
	/// entries are compared directly, and the check ends with each side's add-ons looked up under
	/// its own id.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
		if(item == null) return false;
		var x = item as IfcRelSpaceBoundary;
		if(x == null) return false;
		if(ClassId() != x.ClassId()) return false;
		if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
		if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
		if(!ImportDeepComparison.DeepEquals(Database, RelatingSpace, thisAddOns, x.Database, x.RelatingSpace, itemAddOns)) return false;
		if(!ImportDeepComparison.DeepEquals(Database, RelatedBuildingElement, thisAddOns, x.Database, x.RelatedBuildingElement, itemAddOns)) return false;
		if(!ImportDeepComparison.DeepEquals(Database, ConnectionGeometry, thisAddOns, x.Database, x.ConnectionGeometry, itemAddOns)) return false;
		if(PhysicalOrVirtualBoundary != x.PhysicalOrVirtualBoundary) return false;
		if(InternalOrExternalBoundary != x.InternalOrExternalBoundary) return false;
		var theseAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> lst0) ? lst0 : null;
		var theirAddOns = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> lst1) ? lst1 : null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, theseAddOns, thisAddOns, x.Database, theirAddOns, itemAddOns, true);
	}
}
}
