/*
 * Models a structural curve connection entity stored in an IfcDatabase, adding one reference,
 * AxisDirection, to the fields handled by IfcStructuralConnection. Three routes create an
 * instance: Spawn, parsing a list of STEP argument strings, and AddCopyTo into another database.
 * Each route ends in the public constructor, which computes a CRC32 content hash over every field
 * except GlobalId and OwnerHistory and then registers the entity with AddToDatabase. ToString
 * writes the entity back as one STEP line. SameData and SameContent compare stored entries
 * directly, while DeepHash and DeepEquals follow references through the database and include the
 * add-ons listed under this id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2{

// IfcStructuralCurveConnection

public	sealed	class	IfcStructuralCurveConnection	:	IfcStructuralConnection	{


	override public	IfcClassId	ClassId(){
		return	IfcClassId.IfcStructuralCurveConnection;
	}
	/// <summary>
	/// Optional reference to another entity. It is included in the content hash, ReferencedIfcIds,
	/// copying, and both the shallow and deep comparisons.
	/// </summary>
	public readonly	Entry<IfcId>	AxisDirection;

	/// <summary>
	/// Chains to the private constructor so that AxisDirection and the base fields are set before
	/// AddToDatabase runs, which means the database only ever receives a fully built entity.
	/// </summary>
	public	IfcStructuralCurveConnection(IfcDatabase	database,	IfcId	id,	QGuid	globalId_1,	Entry<IfcId>	ownerHistory_2,	Entry<IfcId>	name_3,	Entry<IfcId>	description_4,	Entry<IfcId>	objectType_5,	Entry<IfcId>	objectPlacement_6,	Entry<IfcId>	representation_7,	Entry<IfcId>	appliedCondition_8,	Entry<IfcId>	axisDirection_9)
		:	this(database,	id,	globalId_1,	ownerHistory_2,	name_3,	description_4,	objectType_5,	objectPlacement_6,	representation_7,	appliedCondition_8,	axisDirection_9,	ComputeContentHash(name_3,	description_4,	objectType_5,	objectPlacement_6,	representation_7,	appliedCondition_8,	axisDirection_9)) {
		AddToDatabase();
	}

	/// <summary>
	/// Takes a precomputed hash and does not register the entity, so calling it alone leaves the
	/// instance outside any database.
	/// </summary>
	private	IfcStructuralCurveConnection(IfcDatabase	database,	IfcId	id,	QGuid	globalId_1,	Entry<IfcId>	ownerHistory_2,	Entry<IfcId>	name_3,	Entry<IfcId>	description_4,	Entry<IfcId>	objectType_5,	Entry<IfcId>	objectPlacement_6,	Entry<IfcId>	representation_7,	Entry<IfcId>	appliedCondition_8,	Entry<IfcId>	axisDirection_9,	uint	contentHash)
		:	base(database,	id,	globalId_1,	ownerHistory_2,	name_3,	description_4,	objectType_5,	objectPlacement_6,	representation_7,	appliedCondition_8,	contentHash) {
		AxisDirection	=	axisDirection_9;
	}


	/// <summary>
	/// Creates a new entity and assigns it the next free id.
	/// </summary>
	public	static	IfcStructuralCurveConnection	Spawn(IfcDatabase	db,	QGuid	globalId_1,	Entry<IfcId>	ownerHistory_2,	Entry<IfcId>	name_3,	Entry<IfcId>	description_4,	Entry<IfcId>	objectType_5,	Entry<IfcId>	objectPlacement_6,	Entry<IfcId>	representation_7,	Entry<IfcId>	appliedCondition_8,	Entry<IfcId>	axisDirection_9) {
		// Only Spawn checks the guid for uniqueness; the parse and copy paths pass the guid
		// straight to the constructor.
		if	(db.GetIfcIdForGuid(globalId_1).HasValue)	throw	new	Exception("IfcStructuralCurveConnection.Spawn : database already contains guid "	+	globalId_1.IfcGuid);
		// The new id is one past the current maximum, so a maximum of 41 gives 42.
		return	new	IfcStructuralCurveConnection(db,	new	IfcId(db.MaxIfcId()+1),	globalId_1,	ownerHistory_2,	name_3,	description_4,	objectType_5,	objectPlacement_6,	representation_7,	appliedCondition_8,	axisDirection_9);
	}

	/// <summary>
	/// Reads arguments by position: index 0 is skipped because the guid arrives already parsed, and
	/// indices 1 to 8 map to OwnerHistory through AxisDirection. The returned flag reports whether
	/// every field parsed.
	/// </summary>
	public	static	(bool	parseSuccess,	IfcBase	entity)	TryStructuralCurveConnectionFromIfcString(IfcDatabase	database,	IfcId	id,	QGuid	globalId_1,	List<string>	data)	{
		bool	parseSuccess	=	true;
		string	s;

		// A list that is too short is treated as holding "$" in the missing slots; a Count of 6,
		// for example, makes indices 6, 7 and 8 read as "$".
		s	=	data.Count	>	1	?	data[1]	:	"$";
		Entry<IfcId>	ownerHistory_2;
		if	(!ImportIO.TryFromIfcString(s,	out	ownerHistory_2))	{
			parseSuccess	=	false;
			Messages.Handle(	Messages.Type.Error	,	"IfcStructuralCurveConnection "	+	ImportIO.ToIfcString(id)	+	" : Cannot parse Entry<IfcId> from "	+	s);
			// On failure the error is logged with the entity id and the raw text, and a Null entry
			// replaces the value. Parsing continues so that every bad field in the line gets
			// reported.
			ownerHistory_2	=	new Entry<IfcId>(DataEntry.Null,	NotIfc.IfcId.Null);
		}
		s	=	data.Count	>	2	?	data[2]	:	"$";
		Entry<IfcId>	name_3;
		if	(!ImportIO.TryFromIfcString(s,	out	name_3))	{
			parseSuccess	=	false;
			Messages.Handle(	Messages.Type.Error	,	"IfcStructuralCurveConnection "	+	ImportIO.ToIfcString(id)	+	" : Cannot parse Entry<IfcId> from "	+	s);
			name_3	=	new Entry<IfcId>(DataEntry.Null,	NotIfc.IfcId.Null);
		}
		s	=	data.Count	>	3	?	data[3]	:	"$";
		Entry<IfcId>	description_4;
		if	(!ImportIO.TryFromIfcString(s,	out	description_4))	{
			parseSuccess	=	false;
			Messages.Handle(	Messages.Type.Error	,	"IfcStructuralCurveConnection "	+	ImportIO.ToIfcString(id)	+	" : Cannot parse Entry<IfcId> from "	+	s);
			description_4	=	new Entry<IfcId>(DataEntry.Null,	NotIfc.IfcId.Null);
		}
		s	=	data.Count	>	4	?	data[4]	:	"$";
		Entry<IfcId>	objectType_5;
		if	(!ImportIO.TryFromIfcString(s,	out	objectType_5))	{
			parseSuccess	=	false;
			Messages.Handle(	Messages.Type.Error	,	"IfcStructuralCurveConnection "	+	ImportIO.ToIfcString(id)	+	" : Cannot parse Entry<IfcId> from "	+	s);
			objectType_5	=	new Entry<IfcId>(DataEntry.Null,	NotIfc.IfcId.Null);
		}
		s	=	data.Count	>	5	?	data[5]	:	"$";
		Entry<IfcId>	objectPlacement_6;
		if	(!ImportIO.TryFromIfcString(s,	out	objectPlacement_6))	{
			parseSuccess	=	false;
			Messages.Handle(	Messages.Type.Error	,	"IfcStructuralCurveConnection "	+	ImportIO.ToIfcString(id)	+	" : Cannot parse Entry<IfcId> from "	+	s);
			objectPlacement_6	=	new Entry<IfcId>(DataEntry.Null,	NotIfc.IfcId.Null);
		}
		s	=	data.Count	>	6	?	data[6]	:	"$";
		Entry<IfcId>	representation_7;
		if	(!ImportIO.TryFromIfcString(s,	out	representation_7))	{
			parseSuccess	=	false;
			Messages.Handle(	Messages.Type.Error	,	"IfcStructuralCurveConnection "	+	ImportIO.ToIfcString(id)	+	" : Cannot parse Entry<IfcId> from "	+	s);
			representation_7	=	new Entry<IfcId>(DataEntry.Null,	NotIfc.IfcId.Null);
		}
		s	=	data.Count	>	7	?	data[7]	:	"$";
		Entry<IfcId>	appliedCondition_8;
		if	(!ImportIO.TryFromIfcString(s,	out	appliedCondition_8))	{
			parseSuccess	=	false;
			Messages.Handle(	Messages.Type.Error	,	"IfcStructuralCurveConnection "	+	ImportIO.ToIfcString(id)	+	" : Cannot parse Entry<IfcId> from "	+	s);
			appliedCondition_8	=	new Entry<IfcId>(DataEntry.Null,	NotIfc.IfcId.Null);
		}
		s	=	data.Count	>	8	?	data[8]	:	"$";
		Entry<IfcId>	axisDirection_9;
		if	(!ImportIO.TryFromIfcString(s,	out	axisDirection_9))	{
			parseSuccess	=	false;
			Messages.Handle(	Messages.Type.Error	,	"IfcStructuralCurveConnection "	+	ImportIO.ToIfcString(id)	+	" : Cannot parse Entry<IfcId> from "	+	s);
			axisDirection_9	=	new Entry<IfcId>(DataEntry.Null,	NotIfc.IfcId.Null);
		}
		// The entity is built and registered even when parseSuccess is false, so the caller gets a
		// partially nulled entity alongside the flag.
		return	(parseSuccess,	new	IfcStructuralCurveConnection(database,	id,	globalId_1,	ownerHistory_2,	name_3,	description_4,	objectType_5,	objectPlacement_6,	representation_7,	appliedCondition_8,	axisDirection_9));
	}

	override public	string	ToString()	{

		// Name, Description and ObjectType are written through SelectToIfcString with the
		// Database, while the other references are written as plain entries. The argument order
		// matches the indices that the parser reads.
		return	ImportIO.ToIfcString(IfcId)+"= IFCSTRUCTURALCURVECONNECTION("
			+	global::ImportIO.ToIfcString(GlobalId)	+	","
			+	ImportIO.ToIfcString(OwnerHistory)	+	","
			+	ImportIO.SelectToIfcString(Name,	Database)	+	","
			+	ImportIO.SelectToIfcString(Description,	Database)	+	","
			+	ImportIO.SelectToIfcString(ObjectType,	Database)	+	","
			+	ImportIO.ToIfcString(ObjectPlacement)	+	","
			+	ImportIO.ToIfcString(Representation)	+	","
			+	ImportIO.ToIfcString(AppliedCondition)	+	","
			+	ImportIO.ToIfcString(AxisDirection)
			+	");";
	}

	/// <summary>
	/// Yields the base class references first. AxisDirection is added only when it holds a value
	/// and that id is not null.
	/// </summary>
	override public	IEnumerable<IfcId>	ReferencedIfcIds() {
		foreach	(var	id	in	base.ReferencedIfcIds()){
			yield	return	id;
		}
		// This skips unset or derived entries and null ids, so callers never receive an id that is
		// absent.
		if	(AxisDirection.Data	==	DataEntry.Value) {
			IfcId	vv	=	AxisDirection.Value;
			if	(!	vv.IsNull)
				yield	return	AxisDirection.Value;
		}
	}

	override public	void	AddCopyTo(Dictionary<IfcId,IfcId>	map,	IfcDatabase	other)	{
		// Every id, including this entity's own, is translated through map by IfcIdCopy before the
		// copy is built in other.
		IfcId	new_id	=	SharedExtensions.IfcIdCopy	(IfcId,	map);
		Entry<IfcId>	new_ownerHistory_2	=	OwnerHistory.IfcIdCopy(map);
		Entry<IfcId>	new_name_3	=	Name.IfcIdCopy(map);
		Entry<IfcId>	new_description_4	=	Description.IfcIdCopy(map);
		Entry<IfcId>	new_objectType_5	=	ObjectType.IfcIdCopy(map);
		Entry<IfcId>	new_objectPlacement_6	=	ObjectPlacement.IfcIdCopy(map);
		Entry<IfcId>	new_representation_7	=	Representation.IfcIdCopy(map);
		Entry<IfcId>	new_appliedCondition_8	=	AppliedCondition.IfcIdCopy(map);
		Entry<IfcId>	new_axisDirection_9	=	AxisDirection.IfcIdCopy(map);
		// The copy keeps the same GlobalId and is registered in other by the public constructor,
		// which does no duplicate-guid check.
		new	IfcStructuralCurveConnection(other,	new_id,	GlobalId,	new_ownerHistory_2,	new_name_3,	new_description_4,	new_objectType_5,	new_objectPlacement_6,	new_representation_7,	new_appliedCondition_8,	new_axisDirection_9);
	}


	/// <summary>
	/// Requires the same guid and owner history, then delegates the remaining fields to
	/// SameContent.
	/// </summary>
	override public	bool	SameData	(IIfcBase	item)	{
		IfcStructuralCurveConnection	compare_to	=	item	as	IfcStructuralCurveConnection;
		if	(compare_to	==	null)	
			return	false;
		if	(GlobalId	!=	compare_to.GlobalId)	
			return	false;
		if	(OwnerHistory	!=	compare_to.OwnerHistory)	
			return	false;
		return	SameContent(compare_to);
	}

	/// <summary>
	/// Compares exactly the fields that feed ComputeContentHash, so entities that are equal here
	/// also share a content hash. No class id check is needed because the class is sealed, so a
	/// successful cast already guarantees the exact type.
	/// </summary>
	override public	bool	SameContent(IIfcBase	item)
	{
		IfcStructuralCurveConnection	compare_to	=	item	as	IfcStructuralCurveConnection;
		if	(compare_to	==	null)	
			return	false;
		if	(Name	!=	compare_to.Name)	
			return	false;
		if	(Description	!=	compare_to.Description)	
			return	false;
		if	(ObjectType	!=	compare_to.ObjectType)	
			return	false;
		if	(ObjectPlacement	!=	compare_to.ObjectPlacement)	
			return	false;
		if	(Representation	!=	compare_to.Representation)	
			return	false;
		if	(AppliedCondition	!=	compare_to.AppliedCondition)	
			return	false;
		if	(AxisDirection	!=	compare_to.AxisDirection)	
			return	false;
		return	true;
	}

	/// <summary>
	/// Field order matters because CRC32 is order sensitive. Changing the order or the set of
	/// fields would break the agreement with SameContent.
	/// </summary>
	private	static	uint	ComputeContentHash(Entry<IfcId>	name_3,	Entry<IfcId>	description_4,	Entry<IfcId>	objectType_5,	Entry<IfcId>	objectPlacement_6,	Entry<IfcId>	representation_7,	Entry<IfcId>	appliedCondition_8,	Entry<IfcId>	axisDirection_9)
	{
		Obtevia.Crc32	crc	=	new	Obtevia.Crc32();
		ImportIO.Add(crc,	name_3);
		ImportIO.Add(crc,	description_4);
		ImportIO.Add(crc,	objectType_5);
		ImportIO.Add(crc,	objectPlacement_6);
		ImportIO.Add(crc,	representation_7);
		ImportIO.Add(crc,	appliedCondition_8);
		ImportIO.Add(crc,	axisDirection_9);
		return	crc.Inverse;
	}

		/// <summary>
		/// Returns an empty sequence, so this entity is never attached as an add-on to another
		/// entity.
		/// </summary>
		override public	System.Collections.Generic.IEnumerable<IfcId>	AddOnTo()
			=>	Enumerable.Empty<IfcId>();

	/// <summary>
	/// Hashes the referenced entities recursively through the database, in the same field order
	/// that DeepEquals uses. It then folds in a hash of the add-on set stored under this IfcId.
	/// </summary>
	override public	uint DeepHash	(Dictionary<IfcId,List<IfcId>>	addOns,	bool	callAsAddOn)
	{
		Obtevia.Crc32	crc	=	new	Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash	(crc,	Database,	Name,	addOns);
			ImportDeepComparison.AddDeepHash	(crc,	Database,	Description,	addOns);
			ImportDeepComparison.AddDeepHash	(crc,	Database,	ObjectType,	addOns);
			ImportDeepComparison.AddDeepHash	(crc,	Database,	ObjectPlacement,	addOns);
			ImportDeepComparison.AddDeepHash	(crc,	Database,	Representation,	addOns);
			ImportDeepComparison.AddDeepHash	(crc,	Database,	AppliedCondition,	addOns);
			ImportDeepComparison.AddDeepHash	(crc,	Database,	AxisDirection,	addOns);
		// A null dictionary or a missing key yields null, which is passed on as the add-on list.
		List<IfcId>	ownAddOns	=	(addOns	!=	null	&&	addOns.TryGetValue(	IfcId,	out	List<IfcId> w))	?	w	:	null;
			crc.Add	(SharedDeepComparison.DeepHashExpressSet(	Database,	ownAddOns,	addOns,	true));
		return	crc.Inverse;
	}

	/// <summary>
	/// Works across two databases, resolving each side's references in its own Database with its
	/// own add-on map. It returns false at the first field that differs.
	/// </summary>
	override public	bool	DeepEquals(Dictionary<IfcId,List<IfcId>>	thisAddOns,	IIfcBase	item,	Dictionary<IfcId,List<IfcId>>	itemAddOns,	bool	callAsAddOn)
	{
		if	(item	==	null)	
			return	false;
		IfcStructuralCurveConnection	compare_to	=	item	as	IfcStructuralCurveConnection;
		if	(compare_to	==	null)	
			return	false;
			if	(!(ImportDeepComparison.DeepEquals(	Database,	Name,	thisAddOns,	compare_to.Database,	compare_to.Name,	itemAddOns)))	
				return	false;
			if	(!(ImportDeepComparison.DeepEquals(	Database,	Description,	thisAddOns,	compare_to.Database,	compare_to.Description,	itemAddOns)))	
				return	false;
			if	(!(ImportDeepComparison.DeepEquals(	Database,	ObjectType,	thisAddOns,	compare_to.Database,	compare_to.ObjectType,	itemAddOns)))	
				return	false;
			if	(!(ImportDeepComparison.DeepEquals(	Database,	ObjectPlacement,	thisAddOns,	compare_to.Database,	compare_to.ObjectPlacement,	itemAddOns)))	
				return	false;
			if	(!(ImportDeepComparison.DeepEquals(	Database,	Representation,	thisAddOns,	compare_to.Database,	compare_to.Representation,	itemAddOns)))	
				return	false;
			if	(!(ImportDeepComparison.DeepEquals(	Database,	AppliedCondition,	thisAddOns,	compare_to.Database,	compare_to.AppliedCondition,	itemAddOns)))	
				return	false;
			if	(!(ImportDeepComparison.DeepEquals(	Database,	AxisDirection,	thisAddOns,	compare_to.Database,	compare_to.AxisDirection,	itemAddOns)))	
				return	false;
		// Each side looks up its add-ons under its own IfcId, because the ids of the two entities
		// can differ across databases.
		List<IfcId>	ownAddOns	=	(thisAddOns	!=	null	&&	thisAddOns.TryGetValue(	IfcId,	out	List<IfcId> w))	?	w	:	null;
		List<IfcId>	itemOwnAddOns	=	(itemAddOns	!=	null	&&	itemAddOns.TryGetValue(	compare_to.IfcId,	out	List<IfcId> x))	?	x	:	null;
			if	(!(SharedDeepComparison.DeepEqualsExpressSet(	Database,	ownAddOns,	thisAddOns,	compare_to.Database,	itemOwnAddOns,	itemAddOns,	true)))	
				return	false;
		return	true;
	}

}

}//	namespace	NotIfc.Ifc4x3Add2
