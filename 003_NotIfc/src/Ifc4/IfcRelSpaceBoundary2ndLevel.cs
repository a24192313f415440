/*
 * Represents a second-level space boundary record in an in-memory IFC database. It adds one
 * optional reference to a corresponding boundary on top of the first-level boundary fields it
 * inherits. Records can enter the database through Spawn (fresh id, unique GUID), through the
 * import text parser, or by copying between databases; the public constructor hashes the content
 * and registers the object, while the private one only builds it. Equality comes in layers:
 * SameData and SameContent compare stored entries, ComputeContentHash hashes the same content
 * fields, and DeepHash with DeepEquals follow references and add-on lists across databases.
 * SpawnDeepCopyTo delays the corresponding-boundary link so that two boundaries referencing each
 * other can both be written, and RespawnRelationship rebuilds or removes the record when
 * referenced ids are deprecated.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
/// <summary>
/// An IfcRelSpaceBoundary2ndLevel defines the instance of a second level space boundary. 
///
/// The second level space boundary is the finest resolution of an space boundary, which subdivides the first level space boundary, if this is "underspecified". The first level space boundary resolves to the polygonal boundary. The instance of the second level space boundary allows to define optionally the corresponding opposite space boundary. An opposite boundary could be identified within one space (in case of a wall with recess - internal correspondence), but more often will an opposite boundary become part of another space boundary (in case of a wall separating two spaces - external correspondence).
///
/// In general sub-division of space boundaries on the second level can resolve space boundaries into boundary surfaces that are closer to the actual physical construction - with respective need of further information. 
///
/// [fragment:ENDCHANGE]
/// 
/// 
/// NOTE 1 For more details of the use of the exchange structure, see IfcRelSpaceBoundary1stLevel.
/// 
/// 
/// NOTE 2 The space boundary second level can be used to split space boundaries in openings, e.g. in subtracting walls or doors and windows from the parent space boundary (first level boundary). A subtracting relationships only needs to apply to the corresponding (opposite) space boundaries, i.e. also other elements could subtract their geometry to the same boundary's polygon.
/// 
/// 
/// NOTE 3 Space boundaries of type VIRTUAL (IfcVirtualPhysicalOrVirtualEnum) as well as space bounderies of type NOTDEFINED (IfcPhysicalOrVirtualEnum) shall not become a subtracting element for another space boundary.
///
/// 
/// 
/// 
/// Relationships
/// 
/// An IfcRelSpaceBoundary2ndLevel is related to: 
/// 
/// - IfcPropertySetDefinition through IfcRelDefinesByProperties (incoming relationship) 
/// - IfcRelSpaceBoundary2ndLevel through CorrespondingBoundary (outgoing relationship) 
/// - IfcRelSpaceBoundary1stLevel through ParentBoundary (outgoing relationship) 
/// 
/// 
/// </summary>
public sealed class IfcRelSpaceBoundary2ndLevel : IfcRelSpaceBoundary1stLevel
{
/// <summary>
/// The only field added over the first-level boundary: an optional reference to the opposite
/// boundary. It feeds the content hash, both comparisons, ReferencedIfcIds and the deep copy, and
/// Corresponds gives the reverse lookup over the whole database.
/// </summary>
public readonly Entry<IfcId> CorrespondingBoundary;

/// <summary>
/// Type tag used by the database, for example when Corresponds asks for all entities of this class.
/// </summary>
public override IfcClassId ClassId()
{
	return (IfcClassId.IfcRelSpaceBoundary2ndLevel);
}

/// <summary>
/// Computes the content hash from every field except the GUID and owner history, delegates to the
/// private constructor, then registers the finished object, so any object made through this
/// constructor is already stored in its database when it returns.
/// </summary>
public IfcRelSpaceBoundary2ndLevel(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9, Entry<IfcId> parentBoundary_10, Entry<IfcId> correspondingBoundary_11) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, parentBoundary_10, correspondingBoundary_11, ComputeContentHash(name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, parentBoundary_10, correspondingBoundary_11))
{
	this.AddToDatabase();
}

/// <summary>
/// Builds without registering. SpawnDeepCopyTo relies on this twice: for a throwaway probe with a
/// null database used in the similarity lookup, and for the real copy, passing the hash it already
/// computed before adding the object itself.
/// </summary>
private IfcRelSpaceBoundary2ndLevel(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9, Entry<IfcId> parentBoundary_10, Entry<IfcId> correspondingBoundary_11, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, parentBoundary_10, contentHash)
{
	this.CorrespondingBoundary = correspondingBoundary_11;
}

public static IfcRelSpaceBoundary2ndLevel Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9, Entry<IfcId> parentBoundary_10, Entry<IfcId> correspondingBoundary_11)
{
	// A GUID already known to db is rejected with an exception, so Spawn never creates a second
	// object with that GUID. The new id is one past the current maximum, e.g. a database whose
	// highest id is 120 gives 121.
	if (db.GetIfcIdForGuid(globalId_1) != null)
		throw new System.Exception("IfcRelSpaceBoundary2ndLevel.Spawn : database already contains guid " + globalId_1.IfcGuid);
	return (new IfcRelSpaceBoundary2ndLevel(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, parentBoundary_10, correspondingBoundary_11));
}

/// <summary>
/// Parses the attribute list of one record into a new object. data[0] is not read because the GUID
/// arrives already parsed as globalId_1, so attribute n sits at index n-1, and a missing trailing
/// attribute is read as the text "$". Each attribute that fails logs an error, clears ok and falls
/// back to a Null entry, so the object is still built and the caller learns of failures only
/// through the returned flag.
/// </summary>
public static (bool, IfcBase) TryRelSpaceBoundary2ndLevelFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
{
	// ok stays true only if all ten attributes after the GUID parse.
	bool ok = true;

	// ownerHistory entry 2 of 11
	string value = (1 < data.Count) ? data[1] : "$";
	Entry<IfcId> ownerHistory_2;  
	if (!ImportIO.TryFromIfcString(value, out ownerHistory_2))
	{	
		ok = false; 	
		Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelSpaceBoundary2ndLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
		ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
	}

	// name entry 3 of 11
	value = (2 < data.Count) ? data[2] : "$";
	Entry<IfcId> name_3;  
	if (!ImportIO.TryFromIfcString(value, out name_3))
	{	
		ok = false; 	
		Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelSpaceBoundary2ndLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
		name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
	}

	// description entry 4 of 11
	value = (3 < data.Count) ? data[3] : "$";
	Entry<IfcId> description_4;  
	if (!ImportIO.TryFromIfcString(value, out description_4))
	{	
		ok = false; 	
		Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelSpaceBoundary2ndLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
		description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
	}

	// relatingSpace entry 5 of 11
	value = (4 < data.Count) ? data[4] : "$";
	Entry<IfcId> relatingSpace_5;  
	// Unlike the other references, this attribute is parsed as a SELECT, which needs the database
	// to resolve it.
	if (!ImportIO.TrySelectFromIfcString(value, database, out relatingSpace_5))
	{	
		ok = false; 	
		Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelSpaceBoundary2ndLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + value);
		relatingSpace_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
	}

	// relatedBuildingElement entry 6 of 11
	value = (5 < data.Count) ? data[5] : "$";
	Entry<IfcId> relatedBuildingElement_6;  
	if (!ImportIO.TryFromIfcString(value, out relatedBuildingElement_6))
	{	
		ok = false; 	
		Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelSpaceBoundary2ndLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
		relatedBuildingElement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
	}

	// connectionGeometry entry 7 of 11
	value = (6 < data.Count) ? data[6] : "$";
	Entry<IfcId> connectionGeometry_7;  
	if (!ImportIO.TryFromIfcString(value, out connectionGeometry_7))
	{	
		ok = false; 	
		Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelSpaceBoundary2ndLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
		connectionGeometry_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
	}

	// physicalOrVirtualBoundary entry 8 of 11
	value = (7 < data.Count) ? data[7] : "$";
	Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8;  
	if (!ImportIO.TryFromIfcString(value, out physicalOrVirtualBoundary_8))
	{	
		ok = false; 	
		Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelSpaceBoundary2ndLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcPhysicalOrVirtualEnum> from " + value);
		// Enum attributes fall back to a Null entry carrying the enum's NULL member rather than
		// IfcId.Null.
		physicalOrVirtualBoundary_8 = new Entry<IfcPhysicalOrVirtualEnum>(DataEntry.Null, IfcPhysicalOrVirtualEnum.NULL);
	}

	// internalOrExternalBoundary entry 9 of 11
	value = (8 < data.Count) ? data[8] : "$";
	Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9;  
	if (!ImportIO.TryFromIfcString(value, out internalOrExternalBoundary_9))
	{	
		ok = false; 	
		Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelSpaceBoundary2ndLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcInternalOrExternalEnum> from " + value);
		internalOrExternalBoundary_9 = new Entry<IfcInternalOrExternalEnum>(DataEntry.Null, IfcInternalOrExternalEnum.NULL);
	}

	// parentBoundary entry 10 of 11
	value = (9 < data.Count) ? data[9] : "$";
	Entry<IfcId> parentBoundary_10;  
	if (!ImportIO.TryFromIfcString(value, out parentBoundary_10))
	{	
		ok = false; 	
		Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelSpaceBoundary2ndLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
		parentBoundary_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
	}

	// correspondingBoundary entry 11 of 11
	value = (10 < data.Count) ? data[10] : "$";
	Entry<IfcId> correspondingBoundary_11;  
	if (!ImportIO.TryFromIfcString(value, out correspondingBoundary_11))
	{	
		ok = false; 	
		Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelSpaceBoundary2ndLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
		correspondingBoundary_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
	}

	// Built through the public constructor, so the object is added to the database even when ok is
	// false.
	return (ok, new IfcRelSpaceBoundary2ndLevel(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, parentBoundary_10, correspondingBoundary_11));
}

public override string ToString()
{
	// Writes the GUID and the ten attributes comma-separated in the same order the parser reads
	// them. Name, Description and RelatingSpace go through SelectToIfcString, which takes the
	// database to render them.
	return ImportIO.ToIfcString(this.IfcId) + "= IFCRELSPACEBOUNDARY2NDLEVEL("
	+ global::ImportIO.ToIfcString(this.GlobalId) + "," 
	+ ImportIO.ToIfcString(this.OwnerHistory) + "," 
	+ ImportIO.SelectToIfcString(this.Name, this.Database) + "," 
	+ ImportIO.SelectToIfcString(this.Description, this.Database) + "," 
	+ ImportIO.SelectToIfcString(this.RelatingSpace, this.Database) + "," 
	+ ImportIO.ToIfcString(this.RelatedBuildingElement) + "," 
	+ ImportIO.ToIfcString(this.ConnectionGeometry) + "," 
	+ ImportIO.ToIfcString(this.PhysicalOrVirtualBoundary) + "," 
	+ ImportIO.ToIfcString(this.InternalOrExternalBoundary) + "," 
	+ ImportIO.ToIfcString(this.ParentBoundary) + "," 
	+ ImportIO.ToIfcString(this.CorrespondingBoundary) + ");";
}

public override IfcId GetRelatingObjectId()
{
	// The space is the relating side of this relationship.
	return this.RelatingSpace.Value;
}

public override System.Collections.Generic.IEnumerable<IfcId> GetRelatedObjectIds()
{
	// Yields at most one id: the building element, and only when its entry holds a value that is
	// not the null id; an unset or null element gives an empty sequence.
	if (RelatedBuildingElement.Data == DataEntry.Value)
		if (!(RelatedBuildingElement.Value.IsNull))
			yield return RelatedBuildingElement.Value;
}

public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
{
	// Reports every reference from the base class first, then the corresponding boundary under the
	// same value-and-not-null test.
	foreach (var x in base.ReferencedIfcIds())
		yield return x;
	if (CorrespondingBoundary.Data == DataEntry.Value)
		if (!CorrespondingBoundary.Value.IsNull)
			yield return (this.CorrespondingBoundary.Value);

}

public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
{

	// Every reference and this object's own id are translated through map, while the GUID and both
	// enum entries are taken unchanged. The public constructor registers the copy in other.
	IfcId new_this_id = this.IfcId.IfcIdCopy(map);
	Entry<IfcId> ownerHistory_1 = this.OwnerHistory.IfcIdCopy(map);
	Entry<IfcId> name_2 = this.Name.IfcIdCopy(map);
	Entry<IfcId> description_3 = this.Description.IfcIdCopy(map);
	Entry<IfcId> relatingSpace_4 = this.RelatingSpace.IfcIdCopy(map);
	Entry<IfcId> relatedBuildingElement_5 = this.RelatedBuildingElement.IfcIdCopy(map);
	Entry<IfcId> connectionGeometry_6 = this.ConnectionGeometry.IfcIdCopy(map);
	Entry<IfcId> parentBoundary_8 = this.ParentBoundary.IfcIdCopy(map);
	Entry<IfcId> correspondingBoundary_9 = this.CorrespondingBoundary.IfcIdCopy(map);
	IfcRelSpaceBoundary2ndLevel copy = new IfcRelSpaceBoundary2ndLevel(other, new_this_id, this.GlobalId, ownerHistory_1, name_2, description_3, relatingSpace_4, relatedBuildingElement_5, connectionGeometry_6, this.PhysicalOrVirtualBoundary, this.InternalOrExternalBoundary, parentBoundary_8, correspondingBoundary_9);
}

/// <summary>
/// Copies this object and everything it references into target, recording source-to-target ids in
/// map, and reuses an equal object already in target when one exists. References are spawned first
/// so that their target ids are known before the copy is hashed and compared.
/// </summary>
public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
{
    // A source id already in map has been copied or matched before, so returning keeps one target
    // object per source object.
    if (map.ContainsKey(this.IfcId)) return; // important to avoid infinite recursion
    Entry<IfcId> ownerHistory_1 = this.OwnerHistory.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
    Entry<IfcId> name_2 = this.Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
    Entry<IfcId> description_3 = this.Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
    Entry<IfcId> relatingSpace_4 = this.RelatingSpace.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
    Entry<IfcId> relatedBuildingElement_5 = this.RelatedBuildingElement.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
    Entry<IfcId> connectionGeometry_6 = this.ConnectionGeometry.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
    Entry<IfcId> parentBoundary_8 = this.ParentBoundary.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
    // A corresponding boundary not copied yet usually points back at this one, so it is copied
    // only once this one is mapped (below); until then the entry stays Null.
    Entry<IfcId> correspondingBoundary_9 = (this.CorrespondingBoundary.Data == DataEntry.Value && !map.ContainsKey(this.CorrespondingBoundary.Value)) ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : this.CorrespondingBoundary.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
    // Keeps the source GUID unless target already uses it, in which case a fresh GUID is drawn.
    // The choice is made before the probe, so the probe and the real copy carry the same GUID.
    Obtevia.QGuid guid = (target.GetIfcIdForGuid(this.GlobalId) != null) ? target.SpawnGuid() : this.GlobalId;
    // The hash covers the possibly deferred corresponding entry, so while the link is unresolved
    // it is hashed as a Null entry.
    uint contentCrc = ComputeContentHash(name_2, description_3, relatingSpace_4, relatedBuildingElement_5, connectionGeometry_6, this.PhysicalOrVirtualBoundary, this.InternalOrExternalBoundary, parentBoundary_8, correspondingBoundary_9);
    // The probe has a null database and IfcId.Null and is built through the private constructor,
    // so it is never registered; it only gives ExistingIfcId the content to find candidates.
    var similar = target.ExistingIfcId(new IfcRelSpaceBoundary2ndLevel(null, IfcId.Null, guid, ownerHistory_1, name_2, description_3, relatingSpace_4, relatedBuildingElement_5, connectionGeometry_6, PhysicalOrVirtualBoundary, InternalOrExternalBoundary, parentBoundary_8, correspondingBoundary_9, contentCrc));
	if (similar != null)
	{
		// Candidates are tried in ascending id order, so when several match, the lowest target id
		// is reused, which makes the outcome deterministic for a given target.
		foreach (var s in similar.OrderBy(x => x.Id))
		{
			IfcRelSpaceBoundary2ndLevel candidate = (IfcRelSpaceBoundary2ndLevel) target.GetObject(s);
			// The final decision uses DeepEquals of this source object against the candidate,
			// following references and add-ons in both databases rather than trusting the hash
			// alone. On a match no object is created and the add-on loop at the end is skipped.
			if (this.DeepEquals(thisAddOns, candidate, targetAddOns))
			{
				// found a similar object, avoid spawning a new one
				map.Add(this.IfcId, s);
				return;
			}
		}
	}
    // The new id is one past target's current maximum. The hash computed above is passed in, and
    // the object is added explicitly on the next line.
    IfcRelSpaceBoundary2ndLevel spawned = new IfcRelSpaceBoundary2ndLevel(target, new IfcId(target.MaxIfcId() + 1), guid, ownerHistory_1, name_2, description_3, relatingSpace_4, relatedBuildingElement_5, connectionGeometry_6, PhysicalOrVirtualBoundary, InternalOrExternalBoundary, parentBoundary_8, correspondingBoundary_9, contentCrc);
	spawned.AddToDatabase();
    
	// Recording the mapping before following the corresponding boundary lets a boundary that
	// points back find this one. With A (source id 10) and B (11) pointing at each other and
	// neither mapped, copying A writes A with a Null corresponding entry and maps 10. Only then
	// does it copy B, whose own check at the corresponding step finds 10 in map and follows it
	// directly.
	map.Add(this.IfcId, spawned.IfcId);
	// The deferred corresponding boundary is copied now and the copy remade under the same id
	// to point at it.
	Entry<IfcId> corresponding = this.CorrespondingBoundary.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
	// The old object is removed first because the rebuild reuses its id. The public constructor
	// then recomputes the content hash with the resolved link and adds the object back. When the
	// entry is unchanged, the first object stands.
	if (corresponding != correspondingBoundary_9)
	{
		target.RemoveObject(spawned.IfcId);
		spawned = new IfcRelSpaceBoundary2ndLevel(target, spawned.IfcId, guid, ownerHistory_1, name_2, description_3, relatingSpace_4, relatedBuildingElement_5, connectionGeometry_6, PhysicalOrVirtualBoundary, InternalOrExternalBoundary, parentBoundary_8, corresponding);
	}
	List<IfcId> addOn;
	// Add-ons listed for this source id are resolved in the source database, and ids that resolve
	// to no object are skipped. Each remaining add-on is spawned onto the final copy's id, so it
	// attaches to the rebuilt object when a rebuild happened.
	if (thisAddOns.TryGetValue(this.IfcId, out addOn) && addOn != null)
  	{ 
  		foreach (var x in addOn.Select(id => this.Database.GetObject(id)).Where(x => x != null))
  		{   x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawned.IfcId);    }
  	}
}

public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId)
{
}
						
/// <summary>
/// Updates this relationship after the ids in deprecations have been retired. It returns IfcId.Null
/// when the record is removed, null when nothing changed, and otherwise the id of a replacement.
/// Each of the two mandatory sides, space and building element, must hold a value that is neither
/// the null id nor deprecated; failing either removes the record outright.
/// </summary>
public override IfcId? RespawnRelationship(System.Collections.Generic.HashSet<IfcId> deprecations)
{
	bool changed = false;
	if (RelatingSpace.Data == DataEntry.Value && !RelatingSpace.Value.IsNull && !deprecations.Contains(RelatingSpace.Value)) {} else
	{
	Database.RemoveObject(this.IfcId);
	return IfcId.Null;
	}
	if (RelatedBuildingElement.Data == DataEntry.Value && !RelatedBuildingElement.Value.IsNull && !deprecations.Contains(RelatedBuildingElement.Value)) {} else
	{
	Database.RemoveObject(this.IfcId);
	return IfcId.Null;
	}
	// Optional references are tested only for deprecation; a Null entry or a value that is not
	// deprecated is kept as is.
	Entry<IfcId> connectionGeometry_7 = this.ConnectionGeometry;
	// The optional references are only cleared to a Null entry, not removed.
	if (this.ConnectionGeometry.Data == DataEntry.Value && deprecations.Contains(ConnectionGeometry.Value))
	{
		changed = true;
		connectionGeometry_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
	}
	Entry<IfcId> parentBoundary_10 = this.ParentBoundary;
	if (this.ParentBoundary.Data == DataEntry.Value && deprecations.Contains(ParentBoundary.Value))
	{
		changed = true;
		parentBoundary_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
	}
	Entry<IfcId> correspondingBoundary_11 = this.CorrespondingBoundary;
	if (this.CorrespondingBoundary.Data == DataEntry.Value && deprecations.Contains(CorrespondingBoundary.Value))
	{
		changed = true;
		correspondingBoundary_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
	}
	// With no deprecated optional reference, the object is left untouched and keeps its id.
	if (changed == false) return null;
	// The replacement keeps the GUID, owner history and every other entry, takes an id one past
	// the maximum found after the removal, and registers itself through the public constructor;
	// the old id no longer names an object.
	Database.RemoveObject(this.IfcId);
	return new IfcRelSpaceBoundary2ndLevel(this.Database, new IfcId(this.Database.MaxIfcId() + 1), this.GlobalId, this.OwnerHistory, this.Name, this.Description, this.RelatingSpace, this.RelatedBuildingElement, connectionGeometry_7, this.PhysicalOrVirtualBoundary, this.InternalOrExternalBoundary, parentBoundary_10, correspondingBoundary_11).IfcId;
} 

public override bool SameData(IIfcBase item)
{
	// Full equality of stored entries: GUID and owner history first, then the content fields
	// through SameContent. An object of any other type is never equal.
	if (!(item is IfcRelSpaceBoundary2ndLevel o)) return false;
	bool same = ((this.GlobalId == o.GlobalId))
			 && ((this.OwnerHistory == o.OwnerHistory));
	if (!same) return false;
	return (this.SameContent(o));
}

public override bool SameContent(IIfcBase item)
{
	// Compares every attribute except GUID and owner history by entry equality, without following
	// references, so two boundaries pointing at different but equivalent objects differ here. It
	// covers the same fields ComputeContentHash hashes, in the same order.
	if (!(item is IfcRelSpaceBoundary2ndLevel o)) return false;
	bool same = ((this.Name == o.Name))
			 && ((this.Description == o.Description))
			 && ((this.RelatingSpace == o.RelatingSpace))
			 && ((this.RelatedBuildingElement == o.RelatedBuildingElement))
			 && ((this.ConnectionGeometry == o.ConnectionGeometry))
			 && ((this.PhysicalOrVirtualBoundary == o.PhysicalOrVirtualBoundary))
			 && ((this.InternalOrExternalBoundary == o.InternalOrExternalBoundary))
			 && ((this.ParentBoundary == o.ParentBoundary))
			 && ((this.CorrespondingBoundary == o.CorrespondingBoundary));
	if (!same) return false;
	return same;
}

/// <summary>
/// CRC over the nine content fields, the same set SameContent compares, so GUID and owner history
/// do not affect it. For each enum, the Data state byte is always added and the value byte only
/// when a value is present; e.g. two Null physicalOrVirtual entries add the same single byte
/// whatever enum member they carry.
/// </summary>
private static uint ComputeContentHash(
	  Entry<IfcId> name_3,
	  Entry<IfcId> description_4,
	  Entry<IfcId> relatingSpace_5,
	  Entry<IfcId> relatedBuildingElement_6,
	  Entry<IfcId> connectionGeometry_7,
	  Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8,
	  Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9,
	  Entry<IfcId> parentBoundary_10,
	  Entry<IfcId> correspondingBoundary_11)

{
		Obtevia.Crc32 crc = new Obtevia.Crc32();
		ImportIO.Add(crc, name_3);
		ImportIO.Add(crc, description_4);
		ImportIO.Add(crc, relatingSpace_5);
		ImportIO.Add(crc, relatedBuildingElement_6);
		ImportIO.Add(crc, connectionGeometry_7);
		crc.Add((byte)(physicalOrVirtualBoundary_8.Data));
		if (physicalOrVirtualBoundary_8.Data == DataEntry.Value)
		{
			crc.Add((byte)(physicalOrVirtualBoundary_8.Value));
		}
		crc.Add((byte)(internalOrExternalBoundary_9.Data));
		if (internalOrExternalBoundary_9.Data == DataEntry.Value)
		{
			crc.Add((byte)(internalOrExternalBoundary_9.Value));
		}
		ImportIO.Add(crc, parentBoundary_10);
		ImportIO.Add(crc, correspondingBoundary_11);
		return crc.Inverse;
}

public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
{
  // Reports no hosts: this type attaches to no other object as an add-on.
  return Enumerable.Empty<IfcId>();
}

public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn = false)
{
	// Hash used alongside DeepEquals. References go to AddDeepHash with the database and add-on
	// map rather than being hashed as raw ids, and the enums are hashed as in ComputeContentHash.
	// The add-ons attached to this object are folded in last; with a null dictionary or no entry
	// for this id, a null list is passed.
	Obtevia.Crc32 crc = new Obtevia.Crc32();
	ImportDeepComparison.AddDeepHash(crc, this.Database, Name, addOns);
	ImportDeepComparison.AddDeepHash(crc, this.Database, Description, addOns);
	ImportDeepComparison.AddDeepHash(crc, this.Database, RelatingSpace, addOns);
	ImportDeepComparison.AddDeepHash(crc, this.Database, RelatedBuildingElement, addOns);
	ImportDeepComparison.AddDeepHash(crc, this.Database, ConnectionGeometry, addOns);
	crc.Add((byte)(this.PhysicalOrVirtualBoundary.Data));
	if (this.PhysicalOrVirtualBoundary.Data == DataEntry.Value)
	{
		crc.Add((byte)(this.PhysicalOrVirtualBoundary.Value));
	}
	crc.Add((byte)(this.InternalOrExternalBoundary.Data));
	if (this.InternalOrExternalBoundary.Data == DataEntry.Value)
	{
		crc.Add((byte)(this.InternalOrExternalBoundary.Value));
	}
	ImportDeepComparison.AddDeepHash(crc, this.Database, this.ParentBoundary, addOns);
	ImportDeepComparison.AddDeepHash(crc, this.Database, this.CorrespondingBoundary, addOns);
	List<IfcId> ao = (addOns != null && addOns.TryGetValue(this.IfcId, out var a)) ? a : null;
	crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, ao, addOns, true));
	return crc.Inverse;
}

public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn = false)  
{
	// Structural equality across two databases. Each reference is compared through
	// ImportDeepComparison with both databases and add-on maps, while the two enums use plain
	// entry equality, and the chain stops at the first difference. Only then are the add-on lists
	// of this object and of item compared through DeepEqualsExpressSet; a missing map or entry
	// counts as a null list on that side.
	if (!(item is IfcRelSpaceBoundary2ndLevel right)) return false;
	bool same = (ImportDeepComparison.DeepEquals(this.Database, Name, thisAddOns, right.Database, right.Name, itemAddOns))
			&& (ImportDeepComparison.DeepEquals(this.Database, Description, thisAddOns, right.Database, right.Description, itemAddOns))
			&& (ImportDeepComparison.DeepEquals(this.Database, RelatingSpace, thisAddOns, right.Database, right.RelatingSpace, itemAddOns))
			&& (ImportDeepComparison.DeepEquals(this.Database, RelatedBuildingElement, thisAddOns, right.Database, right.RelatedBuildingElement, itemAddOns))
			&& (ImportDeepComparison.DeepEquals(this.Database, ConnectionGeometry, thisAddOns, right.Database, right.ConnectionGeometry, itemAddOns))
			&& (this.PhysicalOrVirtualBoundary == right.PhysicalOrVirtualBoundary)
			&& (this.InternalOrExternalBoundary == right.InternalOrExternalBoundary)
			&& (ImportDeepComparison.DeepEquals(this.Database, ParentBoundary, thisAddOns, right.Database, right.ParentBoundary, itemAddOns))
			&& (ImportDeepComparison.DeepEquals(this.Database, CorrespondingBoundary, thisAddOns, right.Database, right.CorrespondingBoundary, itemAddOns));
	if (!same) return false;
	List<IfcId> theseAddOns = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var ta)) ? ta : null;
	List<IfcId> otherAddOns = (itemAddOns != null && itemAddOns.TryGetValue(right.IfcId, out var ia)) ? ia : null;
	return SharedDeepComparison.DeepEqualsExpressSet(this.Database, theseAddOns, thisAddOns, right.Database, otherAddOns, itemAddOns, true);
}

/// <summary>
/// Reverse lookup of CorrespondingBoundary: every boundary of this class in the database whose
/// corresponding entry holds this id. The query is lazy and rescans all boundaries of this class on
/// each enumeration, and an unset entry never matches.
/// </summary>
public IEnumerable<IfcRelSpaceBoundary2ndLevel> Corresponds => this.Database.GetAllEntitiesOfType(IfcClassId.IfcRelSpaceBoundary2ndLevel).Select(x => (IfcRelSpaceBoundary2ndLevel)x).Where(x => x.CorrespondingBoundary.Data == DataEntry.Value && x.CorrespondingBoundary.Value == this.IfcId); 

}
}
