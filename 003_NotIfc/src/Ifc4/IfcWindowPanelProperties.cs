/*
 * Holds one window-panel property-set record and the ways it enters a database, gets written out,
 * is compared, and is copied between databases. The public constructor, `Spawn` and the string
 * parser all register the new record. `AddCopyTo` clones it with its ids remapped.
 * `SpawnDeepCopyTo` first spawns the records it references, then reuses a deep-equal record
 * already in the target or creates one, and links its add-ons. Comparison works at three depths:
 * `SameData` includes identity fields, `SameContent` compares raw field values, and `DeepEquals`
 * follows referenced records, with `DeepHash` as its hash.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Obtevia;

namespace NotIfc.Ifc4 {
//ENTITY

public sealed class IfcWindowPanelProperties : Ifc4.IfcPreDefinedPropertySet
{ 
	/// <summary>
	/// IfcWindowPanelProperties.OperationType
	/// </summary>
	public readonly Entry<Ifc4.IfcWindowPanelOperationEnum> OperationType;
	/// <summary>
	/// IfcWindowPanelProperties.PanelPosition
	/// </summary>
	public readonly Entry<Ifc4.IfcWindowPanelPositionEnum> PanelPosition;
	/// <summary>
	/// IfcWindowPanelProperties.FrameDepth
	/// </summary>
	public readonly Entry<double> FrameDepth;
	/// <summary>
	/// IfcWindowPanelProperties.FrameThickness
	/// </summary>
	public readonly Entry<double> FrameThickness;
	/// <summary>
	/// IfcWindowPanelProperties.ShapeAspectStyle
	/// </summary>
	public readonly Entry<IfcId> ShapeAspectStyle;
	public override IfcClassId ClassId() { return IfcClassId.IfcWindowPanelProperties; }

/// <summary>
/// Computes the content hash from the content fields only, leaving out GlobalId and OwnerHistory,
/// then calls AddToDatabase. Constructing through this overload therefore always registers the
/// record in the given database.
/// </summary>
public IfcWindowPanelProperties(
	IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<Ifc4.IfcWindowPanelOperationEnum> operationType_5, Entry<Ifc4.IfcWindowPanelPositionEnum> panelPosition_6, Entry<double> frameDepth_7, Entry<double> frameThickness_8, Entry<IfcId> shapeAspectStyle_9)
	: this (database, id, 
			globalId_1, ownerHistory_2, name_3, description_4, operationType_5, panelPosition_6, frameDepth_7, frameThickness_8, shapeAspectStyle_9, 
			ComputeContentHash(name_3, description_4, operationType_5, panelPosition_6, frameDepth_7, frameThickness_8, shapeAspectStyle_9))
	{ AddToDatabase(); }

/// <summary>
/// Stores the fields and a precomputed hash but does not register the record. This lets
/// SpawnDeepCopyTo build an unregistered probe with a null database, and build a real record whose
/// registration it does itself.
/// </summary>
private IfcWindowPanelProperties(
	IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<Ifc4.IfcWindowPanelOperationEnum> operationType_5, Entry<Ifc4.IfcWindowPanelPositionEnum> panelPosition_6, Entry<double> frameDepth_7, Entry<double> frameThickness_8, Entry<IfcId> shapeAspectStyle_9, uint contentHash)
	: base (database, id, 
		  globalId_1, ownerHistory_2, name_3, description_4, contentHash)
{ 
	OperationType = operationType_5; 
	PanelPosition = panelPosition_6; 
	FrameDepth = frameDepth_7; 
	FrameThickness = frameThickness_8; 
	ShapeAspectStyle = shapeAspectStyle_9; 
}

public static IfcWindowPanelProperties Spawn( 
	IfcDatabase db,  Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<Ifc4.IfcWindowPanelOperationEnum> operationType_5, Entry<Ifc4.IfcWindowPanelPositionEnum> panelPosition_6, Entry<double> frameDepth_7, Entry<double> frameThickness_8, Entry<IfcId> shapeAspectStyle_9)
{
	// A GlobalId already present in the database is rejected with an exception rather than
	// renumbered. The new id is one past the current maximum, so a database whose highest id is 41
	// gives the new record id 42.
	if(db.GetIfcIdForGuid(globalId_1).HasValue)
     throw new Exception("IfcWindowPanelProperties.Spawn : database already contains guid " + globalId_1.IfcGuid);
	return new IfcWindowPanelProperties( db, new IfcId( db.MaxIfcId() +1 ), globalId_1, ownerHistory_2, name_3, description_4, operationType_5, panelPosition_6, frameDepth_7, frameThickness_8, shapeAspectStyle_9); 
}

/// <summary>
/// Index 0 of data is not read here because the GlobalId arrives already parsed. Indices 1 to 8 map
/// to the remaining attributes in declaration order. A failed attribute is logged, replaced by a
/// Null entry and clears success, but an entity is still built. That entity goes through the public
/// constructor, so it is registered even when success is false.
/// </summary>
public static ( bool, IfcBase) TryWindowPanelPropertiesFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data )
{   bool success = true;
	// A position past the end of data is read as "$", the IFC null token. For example, a
	// six-element list yields "$" for indices 6, 7 and 8.
	string s = 1 < data.Count ? data[1] : "$";
	Entry<IfcId> ownerHistory_2;  if (!ImportIO.TryFromIfcString(s, out ownerHistory_2)) {success = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s ); ownerHistory_2 = new Entry<IfcId> (DataEntry.Null, IfcId.Null);}
		s = 2 < data.Count ? data[2] : "$";
	Entry<IfcId> name_3;  if (!ImportIO.TryFromIfcString(s, out name_3)) {success = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s ); name_3 = new Entry<IfcId> (DataEntry.Null, IfcId.Null);}
		s = 3 < data.Count ? data[3] : "$";
	Entry<IfcId> description_4;  if (!ImportIO.TryFromIfcString(s, out description_4)) {success = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s ); description_4 = new Entry<IfcId> (DataEntry.Null, IfcId.Null);}
		s = 4 < data.Count ? data[4] : "$";
	Entry<Ifc4.IfcWindowPanelOperationEnum> operationType_5;  if (!ImportIO.TryFromIfcString(s, out operationType_5)) {success = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcWindowPanelOperationEnum> from " + s ); operationType_5 = new Entry<Ifc4.IfcWindowPanelOperationEnum> (DataEntry.Null, Ifc4.IfcWindowPanelOperationEnum.NULL);}
		s = 5 < data.Count ? data[5] : "$";
	Entry<Ifc4.IfcWindowPanelPositionEnum> panelPosition_6;  if (!ImportIO.TryFromIfcString(s, out panelPosition_6)) {success = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcWindowPanelPositionEnum> from " + s ); panelPosition_6 = new Entry<Ifc4.IfcWindowPanelPositionEnum> (DataEntry.Null, Ifc4.IfcWindowPanelPositionEnum.NULL);}
		s = 6 < data.Count ? data[6] : "$";
	// On a parse failure, the numeric fallback is 0 with a Null marker, so its Data tag, not the
	// 0, tells it apart from a real zero.
	Entry<double> frameDepth_7;  if (!ImportIO.TryFromIfcString(s, out frameDepth_7)) {success = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s ); frameDepth_7 = new Entry<double> (DataEntry.Null, 0d);}
		s = 7 < data.Count ? data[7] : "$";
	Entry<double> frameThickness_8;  if (!ImportIO.TryFromIfcString(s, out frameThickness_8)) {success = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s ); frameThickness_8 = new Entry<double> (DataEntry.Null, 0d);}
		s = 8 < data.Count ? data[8] : "$";
	Entry<IfcId> shapeAspectStyle_9;  if (!ImportIO.TryFromIfcString(s, out shapeAspectStyle_9)) {success = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcWindowPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s ); shapeAspectStyle_9 = new Entry<IfcId> (DataEntry.Null, IfcId.Null);}
	return (success, new IfcWindowPanelProperties(  database, id, 
							globalId_1, ownerHistory_2, name_3, description_4, operationType_5, panelPosition_6, frameDepth_7, frameThickness_8, shapeAspectStyle_9));
} //TryWindowPanelPropertiesFromIfcString


//override ToString
public override string ToString()
{  return ImportIO.ToIfcString(IfcId) 
	+ @"= IFCWINDOWPANELPROPERTIES(" 
		+ global::ImportIO.ToIfcString(GlobalId) + @"," + ImportIO.ToIfcString(OwnerHistory) + @"," + ImportIO.SelectToIfcString(Name, Database) + @"," + ImportIO.SelectToIfcString(Description, Database) + @"," + ImportIO.ToIfcString(OperationType) + @"," + ImportIO.ToIfcString(PanelPosition) + @"," + ImportIO.ToIfcString(FrameDepth) + @"," + ImportIO.ToIfcString(FrameThickness) + @"," + ImportIO.ToIfcString(ShapeAspectStyle) 
	+ @");";
} //ToString


/// <summary>
/// Yields the base class references and then ShapeAspectStyle. ShapeAspectStyle is yielded only
/// when it holds a value and that id is not the null id. The enum and double fields are plain
/// values, not references.
/// </summary>
public override IEnumerable<IfcId> ReferencedIfcIds()
{ foreach(var id in base.ReferencedIfcIds())
    yield return id;
  if(ShapeAspectStyle.Data == DataEntry.Value){
	var vs = ShapeAspectStyle.Value;
  if(!vs.IsNull) yield return ShapeAspectStyle.Value;};
} //ReferencedIfcIds

/// <summary>
/// Only the id-valued fields pass through map; enums and doubles are copied as they are. GlobalId
/// is kept unchanged, so the other database must not already hold it. The public constructor
/// recomputes the hash from the remapped ids and registers the copy in other.
/// </summary>
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
{ var idNew = this.IfcId.IfcIdCopy(map);
	var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
	var name_3 = Name.IfcIdCopy(map);
	var description_4 = Description.IfcIdCopy(map);
	var shapeAspectStyle_9 = ShapeAspectStyle.IfcIdCopy(map);
  new IfcWindowPanelProperties (other, idNew, GlobalId, ownerHistory_2, name_3, description_4, OperationType, PanelPosition, FrameDepth, FrameThickness, shapeAspectStyle_9);
} //AddCopyTo

public override void SpawnDeepCopyTo(
  Dictionary<IfcId, IfcId> map,  
	Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, 
	Dictionary<IfcId, List<IfcId>> targetAddOns)
{ if(map.ContainsKey(IfcId)) return;
	// Referenced records are spawned first so their target ids exist before the hash and the probe
	// are built from them.
	var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
	var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
	var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
	var shapeAspectStyle_9 = ShapeAspectStyle.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
	// When the target already uses this GlobalId, a fresh one is requested instead of failing as
	// Spawn does.
	var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
 	var contentHash = ComputeContentHash(name_3, description_4, OperationType, PanelPosition, FrameDepth, FrameThickness, shapeAspectStyle_9);
  //find matching existing entity in target database
  var existing = target.ExistingIfcId(new IfcWindowPanelProperties( null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, OperationType, PanelPosition, FrameDepth, FrameThickness, shapeAspectStyle_9, contentHash ));
  // The probe only narrows the search, so each candidate is still checked with DeepEquals, which
  // also compares referenced records and add-ons. Candidates are tried in id order, so when
  // several match, the lowest id is reused.
  if(existing != null)
  { foreach(var eId in existing.OrderBy(x => x.Id))
    { var e = (IfcWindowPanelProperties)target.GetObject(eId);
      if(DeepEquals(thisAddOns, e, targetAddOns, false)) { map.Add(IfcId, eId); return; } //found exact copy
    };
  };
	//no matching entity in target, spawn new
  var ent = new IfcWindowPanelProperties (target, new IfcId( target.MaxIfcId() +1 ), globalId_1, ownerHistory_2, name_3, description_4, OperationType, PanelPosition, FrameDepth, FrameThickness, shapeAspectStyle_9 , contentHash );
  ent.AddToDatabase();
  // The mapping is recorded before the add-ons are spawned, so an add-on that points back at this
  // record can resolve it through map. Add-on ids that resolve to no object are skipped.
  map.Add(IfcId, ent.IfcId);
  //create spawns of AddOns
  if(thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null) 
    foreach(var o in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) o.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ent.IfcId);
} //SpawnDeepCopyTo

/// <summary>
/// Left empty because this record is never attached to another record as an add-on, which matches
/// AddOnTo returning nothing.
/// </summary>
public override void SpawnAddOnTo(
  Dictionary<IfcId, IfcId> map, 
	Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, 
	Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
{ //not an AddOn
} //SpawnAddOnTo

/// <summary>
/// Equal data means the same GlobalId and OwnerHistory plus equal content. An item of another type,
/// or null, is never equal.
/// </summary>
public override bool SameData(IIfcBase item)
{ if(item is null) return false;
  if(!(item is IfcWindowPanelProperties other)) return false;
  if(GlobalId != other.GlobalId) return false;
  if(OwnerHistory != other.OwnerHistory) return false;
  return SameContent(other);
} //SameData

/// <summary>
/// Referenced records are compared by id only, so two records in different databases can be
/// deep-equal yet differ here.
/// </summary>
public override bool SameContent(IIfcBase item)
{ if(item is null) return false;
  if(!(item is IfcWindowPanelProperties other)) return false;
  if(Name != other.Name) return false;
  if(Description != other.Description) return false;
  if(OperationType != other.OperationType) return false;
  if(PanelPosition != other.PanelPosition) return false;
  if(FrameDepth != other.FrameDepth) return false;
  if(FrameThickness != other.FrameThickness) return false;
  if(ShapeAspectStyle != other.ShapeAspectStyle) return false;
  return true;
} //SameContent

/// <summary>
/// Enum fields add their Data tag byte and add a value byte only when the tag is Value. This keeps
/// a Null entry and an entry holding a value from hashing alike. The remaining fields are hashed
/// through ImportIO.Add, and the final CRC is returned inverted.
/// </summary>
private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<Ifc4.IfcWindowPanelOperationEnum> operationType_5, Entry<Ifc4.IfcWindowPanelPositionEnum> panelPosition_6, Entry<double> frameDepth_7, Entry<double> frameThickness_8, Entry<IfcId> shapeAspectStyle_9)
{ var hash = new Obtevia.Crc32();
  ImportIO.Add(hash, name_3);
  ImportIO.Add(hash, description_4);
  hash.Add((byte)operationType_5.Data); if(operationType_5.Data == DataEntry.Value) hash.Add((byte)operationType_5.Value);
  hash.Add((byte)panelPosition_6.Data); if(panelPosition_6.Data == DataEntry.Value) hash.Add((byte)panelPosition_6.Value);
  ImportIO.Add(hash, frameDepth_7);
  ImportIO.Add(hash, frameThickness_8);
  ImportIO.Add(hash, shapeAspectStyle_9);
  return hash.Inverse;
} //ComputeContentHash

//AddTos are all AddOns
public override IEnumerable<IfcId> AddOnTo() 
{ return Enumerable.Empty<IfcId>(); }

/// <summary>
/// Hashes the same fields as ComputeContentHash, except that Name, Description and ShapeAspectStyle
/// contribute their referenced records' deep hashes instead of raw ids. It then adds the hash of
/// this record's add-on set.
/// </summary>
public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
{ var hash = new Obtevia.Crc32();
  hash.AddDeepHash(Database, Name, addOns);
  hash.AddDeepHash(Database, Description, addOns);
  hash.Add((byte)OperationType.Data); if(OperationType.Data == DataEntry.Value) hash.Add((byte)OperationType.Value);
  hash.Add((byte)PanelPosition.Data); if(PanelPosition.Data == DataEntry.Value) hash.Add((byte)PanelPosition.Value);
  ImportIO.Add(hash, FrameDepth);
  ImportIO.Add(hash, FrameThickness);
  hash.AddDeepHash(Database, ShapeAspectStyle, addOns);
  List<IfcId> ids;
  // A null dictionary, or no entry for this id, passes a null add-on list to the set hash.
  List<IfcId> addOnThis = (addOns != null && addOns.TryGetValue(IfcId, out ids) ? ids : null);
  hash.Add(Database.DeepHashExpressSet(addOnThis, addOns, true));
  return hash.Inverse;
} //DeepHash

/// <summary>
/// Mirrors DeepHash: reference fields are compared through their records across the two databases,
/// value fields are compared directly, and the two add-on sets are compared last. Each dictionary
/// looks up its own record's id.
/// </summary>
public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
{ if(item is null) return false;
  if(!(item is IfcWindowPanelProperties other)) return false;
  if(!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
  if(!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
  if(OperationType != other.OperationType) return false;
  if(PanelPosition != other.PanelPosition) return false;
  if(FrameDepth != other.FrameDepth) return false;
  if(FrameThickness != other.FrameThickness) return false;
  if(!Database.DeepEquals(ShapeAspectStyle, thisAddOns, other.Database, other.ShapeAspectStyle, itemAddOns)) return false;
  List<IfcId> ids;
  List<IfcId> addOnThis = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out ids) ? ids : null);
  List<IfcId> addOnItem = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out ids) ? ids : null);
  if(!Database.DeepEqualsExpressSet(addOnThis, thisAddOns, other.Database, addOnItem, itemAddOns, true)) return false;
  return true;
} //DeepEquals

} } //NotIfc.Ifc4.IfcWindowPanelProperties
