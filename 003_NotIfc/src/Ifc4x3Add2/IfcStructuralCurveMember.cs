/*
 * Models a structural curve member entity stored in an IfcDatabase, adding a PredefinedType enum
 * entry and an Axis reference to the fields of IfcStructuralMember. Spawn, parsing STEP argument
 * strings, and AddCopyTo all create instances through the public constructor, which hashes the
 * content fields and registers the entity with AddToDatabase. ToString writes the entity back as a
 * STEP line in the same argument order the parser reads. The class is not sealed and has a
 * protected constructor, so both comparison paths check ClassId explicitly. DeepHash and
 * DeepEquals follow references through the database and include the add-ons registered for this
 * id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2{

// IfcStructuralCurveMember

public	class	IfcStructuralCurveMember	:	IfcStructuralMember	{


	override public	IfcClassId	ClassId(){
		return	IfcClassId.IfcStructuralCurveMember;
	}
	/// <summary>
	/// An enum value rather than a reference, so it is never remapped during copying and never
	/// appears in ReferencedIfcIds.
	/// </summary>
	public readonly	Entry<IfcStructuralCurveMemberTypeEnum>	PredefinedType;
	/// <summary>
	/// Optional reference to another entity. It is hashed, copied, and compared like the other
	/// references.
	/// </summary>
	public readonly	Entry<IfcId>	Axis;

	/// <summary>
	/// Computes the content hash, sets all fields through the protected constructor, and only then
	/// registers the entity, so the database never sees a half-built instance.
	/// </summary>
	public	IfcStructuralCurveMember(IfcDatabase	database,	IfcId	id,	QGuid	globalId_1,	Entry<IfcId>	ownerHistory_2,	Entry<IfcId>	name_3,	Entry<IfcId>	description_4,	Entry<IfcId>	objectType_5,	Entry<IfcId>	objectPlacement_6,	Entry<IfcId>	representation_7,	Entry<IfcStructuralCurveMemberTypeEnum>	predefinedType_8,	Entry<IfcId>	axis_9)
		:	this(database,	id,	globalId_1,	ownerHistory_2,	name_3,	description_4,	objectType_5,	objectPlacement_6,	representation_7,	predefinedType_8,	axis_9,	ComputeContentHash(name_3,	description_4,	objectType_5,	objectPlacement_6,	representation_7,	predefinedType_8,	axis_9)) {
		AddToDatabase();
	}

	/// <summary>
	/// Protected so that subclasses can reuse the field setup with their own hash and decide for
	/// themselves when to register.
	/// </summary>
	protected	IfcStructuralCurveMember(IfcDatabase	database,	IfcId	id,	QGuid	globalId_1,	Entry<IfcId>	ownerHistory_2,	Entry<IfcId>	name_3,	Entry<IfcId>	description_4,	Entry<IfcId>	objectType_5,	Entry<IfcId>	objectPlacement_6,	Entry<IfcId>	representation_7,	Entry<IfcStructuralCurveMemberTypeEnum>	predefinedType_8,	Entry<IfcId>	axis_9,	uint	contentHash)
		:	base(database,	id,	globalId_1,	ownerHistory_2,	name_3,	description_4,	objectType_5,	objectPlacement_6,	representation_7,	contentHash) {
		PredefinedType	=	predefinedType_8;
		Axis	=	axis_9;
	}


	/// <summary>
	/// Rejects a guid that the database already knows, then assigns an id one past the current
	/// maximum; a maximum of 99, for example, gives 100.
	/// </summary>
	public	static	IfcStructuralCurveMember	Spawn(IfcDatabase	db,	QGuid	globalId_1,	Entry<IfcId>	ownerHistory_2,	Entry<IfcId>	name_3,	Entry<IfcId>	description_4,	Entry<IfcId>	objectType_5,	Entry<IfcId>	objectPlacement_6,	Entry<IfcId>	representation_7,	Entry<IfcStructuralCurveMemberTypeEnum>	predefinedType_8,	Entry<IfcId>	axis_9) {
		if	(db.GetIfcIdForGuid(globalId_1).HasValue)	throw	new	Exception("IfcStructuralCurveMember.Spawn : database already contains guid "	+	globalId_1.IfcGuid);
		return	new	IfcStructuralCurveMember(db,	new	IfcId(db.MaxIfcId()+1),	globalId_1,	ownerHistory_2,	name_3,	description_4,	objectType_5,	objectPlacement_6,	representation_7,	predefinedType_8,	axis_9);
	}

	/// <summary>
	/// Reads arguments by position from index 1 to 8, since index 0 is skipped and the guid is
	/// passed in already parsed. Any slot past the end of the list is read as "$".
	/// </summary>
	public	static	(bool	parseSuccess,	IfcBase	entity)	TryStructuralCurveMemberFromIfcString(IfcDatabase	database,	IfcId	id,	QGuid	globalId_1,	List<string>	data)	{
		bool	parseSuccess	=	true;
		string	s;

		s	=	data.Count	>	1	?	data[1]	:	"$";
		Entry<IfcId>	ownerHistory_2;
		if	(!ImportIO.TryFromIfcString(s,	out	ownerHistory_2))	{
			parseSuccess	=	false;
			Messages.Handle(	Messages.Type.Error	,	"IfcStructuralCurveMember "	+	ImportIO.ToIfcString(id)	+	" : Cannot parse Entry<IfcId> from "	+	s);
			ownerHistory_2	=	new Entry<IfcId>(DataEntry.Null,	NotIfc.IfcId.Null);
		}
		s	=	data.Count	>	2	?	data[2]	:	"$";
		Entry<IfcId>	name_3;
		if	(!ImportIO.TryFromIfcString(s,	out	name_3))	{
			parseSuccess	=	false;
			Messages.Handle(	Messages.Type.Error	,	"IfcStructuralCurveMember "	+	ImportIO.ToIfcString(id)	+	" : Cannot parse Entry<IfcId> from "	+	s);
			name_3	=	new Entry<IfcId>(DataEntry.Null,	NotIfc.IfcId.Null);
		}
		s	=	data.Count	>	3	?	data[3]	:	"$";
		Entry<IfcId>	description_4;
		if	(!ImportIO.TryFromIfcString(s,	out	description_4))	{
			parseSuccess	=	false;
			Messages.Handle(	Messages.Type.Error	,	"IfcStructuralCurveMember "	+	ImportIO.ToIfcString(id)	+	" : Cannot parse Entry<IfcId> from "	+	s);
			description_4	=	new Entry<IfcId>(DataEntry.Null,	NotIfc.IfcId.Null);
		}
		s	=	data.Count	>	4	?	data[4]	:	"$";
		Entry<IfcId>	objectType_5;
		if	(!ImportIO.TryFromIfcString(s,	out	objectType_5))	{
			parseSuccess	=	false;
			Messages.Handle(	Messages.Type.Error	,	"IfcStructuralCurveMember "	+	ImportIO.ToIfcString(id)	+	" : Cannot parse Entry<IfcId> from "	+	s);
			objectType_5	=	new Entry<IfcId>(DataEntry.Null,	NotIfc.IfcId.Null);
		}
		s	=	data.Count	>	5	?	data[5]	:	"$";
		Entry<IfcId>	objectPlacement_6;
		if	(!ImportIO.TryFromIfcString(s,	out	objectPlacement_6))	{
			parseSuccess	=	false;
			Messages.Handle(	Messages.Type.Error	,	"IfcStructuralCurveMember "	+	ImportIO.ToIfcString(id)	+	" : Cannot parse Entry<IfcId> from "	+	s);
			objectPlacement_6	=	new Entry<IfcId>(DataEntry.Null,	NotIfc.IfcId.Null);
		}
		s	=	data.Count	>	6	?	data[6]	:	"$";
		Entry<IfcId>	representation_7;
		if	(!ImportIO.TryFromIfcString(s,	out	representation_7))	{
			parseSuccess	=	false;
			Messages.Handle(	Messages.Type.Error	,	"IfcStructuralCurveMember "	+	ImportIO.ToIfcString(id)	+	" : Cannot parse Entry<IfcId> from "	+	s);
			representation_7	=	new Entry<IfcId>(DataEntry.Null,	NotIfc.IfcId.Null);
		}
		// Index 7 holds the enum. On a parse failure it falls back to a Null entry carrying
		// IfcStructuralCurveMemberTypeEnum.NULL, and parsing continues.
		s	=	data.Count	>	7	?	data[7]	:	"$";
		Entry<IfcStructuralCurveMemberTypeEnum>	predefinedType_8;
		if	(!ImportIO.TryFromIfcString(s,	out	predefinedType_8))	{
			parseSuccess	=	false;
			Messages.Handle(	Messages.Type.Error	,	"IfcStructuralCurveMember "	+	ImportIO.ToIfcString(id)	+	" : Cannot parse Entry<Ifc4x3Add2.IfcStructuralCurveMemberTypeEnum> from "	+	s);
			predefinedType_8	=	new Entry<IfcStructuralCurveMemberTypeEnum>(DataEntry.Null,	IfcStructuralCurveMemberTypeEnum.NULL);
		}
		s	=	data.Count	>	8	?	data[8]	:	"$";
		Entry<IfcId>	axis_9;
		if	(!ImportIO.TryFromIfcString(s,	out	axis_9))	{
			parseSuccess	=	false;
			Messages.Handle(	Messages.Type.Error	,	"IfcStructuralCurveMember "	+	ImportIO.ToIfcString(id)	+	" : Cannot parse Entry<IfcId> from "	+	s);
			axis_9	=	new Entry<IfcId>(DataEntry.Null,	NotIfc.IfcId.Null);
		}
		// The entity is constructed and registered whatever the value of parseSuccess, so callers
		// must check the flag themselves.
		return	(parseSuccess,	new	IfcStructuralCurveMember(database,	id,	globalId_1,	ownerHistory_2,	name_3,	description_4,	objectType_5,	objectPlacement_6,	representation_7,	predefinedType_8,	axis_9));
	}

	override public	string	ToString()	{

		return	ImportIO.ToIfcString(IfcId)+"= IFCSTRUCTURALCURVEMEMBER("
			+	global::ImportIO.ToIfcString(GlobalId)	+	","
			+	ImportIO.ToIfcString(OwnerHistory)	+	","
			+	ImportIO.SelectToIfcString(Name,	Database)	+	","
			+	ImportIO.SelectToIfcString(Description,	Database)	+	","
			+	ImportIO.SelectToIfcString(ObjectType,	Database)	+	","
			+	ImportIO.ToIfcString(ObjectPlacement)	+	","
			+	ImportIO.ToIfcString(Representation)	+	","
			+	ImportIO.ToIfcString(PredefinedType)	+	","
			+	ImportIO.ToIfcString(Axis)
			+	");";
	}

	/// <summary>
	/// Yields the base class references first, then Axis only when it holds a value and that id is
	/// not null.
	/// </summary>
	override public	IEnumerable<IfcId>	ReferencedIfcIds() {
		foreach	(var	id	in	base.ReferencedIfcIds()){
			yield	return	id;
		}
		if	(Axis.Data	==	DataEntry.Value) {
			IfcId	vv	=	Axis.Value;
			if	(!	vv.IsNull)
				yield	return	Axis.Value;
		}
	}

	override public	void	AddCopyTo(Dictionary<IfcId,IfcId>	map,	IfcDatabase	other)	{
		IfcId	new_id	=	SharedExtensions.IfcIdCopy	(IfcId,	map);
		Entry<IfcId>	new_ownerHistory_2	=	OwnerHistory.IfcIdCopy(map);
		Entry<IfcId>	new_name_3	=	Name.IfcIdCopy(map);
		Entry<IfcId>	new_description_4	=	Description.IfcIdCopy(map);
		Entry<IfcId>	new_objectType_5	=	ObjectType.IfcIdCopy(map);
		Entry<IfcId>	new_objectPlacement_6	=	ObjectPlacement.IfcIdCopy(map);
		Entry<IfcId>	new_representation_7	=	Representation.IfcIdCopy(map);
		Entry<IfcId>	new_axis_9	=	Axis.IfcIdCopy(map);
		// Reference fields are remapped through map, but PredefinedType is passed unchanged
		// because it holds no id. The copy keeps GlobalId and skips Spawn's duplicate-guid check.
		new	IfcStructuralCurveMember(other,	new_id,	GlobalId,	new_ownerHistory_2,	new_name_3,	new_description_4,	new_objectType_5,	new_objectPlacement_6,	new_representation_7,	PredefinedType,	new_axis_9);
	}


	/// <summary>
	/// Adds the guid and owner history checks on top of SameContent.
	/// </summary>
	override public	bool	SameData	(IIfcBase	item)	{
		IfcStructuralCurveMember	compare_to	=	item	as	IfcStructuralCurveMember;
		if	(compare_to	==	null)	
			return	false;
		if	(GlobalId	!=	compare_to.GlobalId)	
			return	false;
		if	(OwnerHistory	!=	compare_to.OwnerHistory)	
			return	false;
		return	SameContent(compare_to);
	}

	override public	bool	SameContent(IIfcBase	item)
	{
		IfcStructuralCurveMember	compare_to	=	item	as	IfcStructuralCurveMember;
		if	(compare_to	==	null)	
			return	false;
		// The cast also succeeds for subclasses, so this exact class id check stops a subclass
		// instance from counting as equal.
		if	(	IfcClassId.IfcStructuralCurveMember	!=	compare_to.ClassId())	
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
		// The enum entry is compared by value, which includes its data state as well as its
		// member.
		if	(PredefinedType	!=	compare_to.PredefinedType)	
			return	false;
		if	(Axis	!=	compare_to.Axis)	
			return	false;
		return	true;
	}

	/// <summary>
	/// For the enum, the data-state byte is always added and the value byte only when the state is
	/// Value. This keeps a null or unset entry distinct from one that holds a value.
	/// </summary>
	private	static	uint	ComputeContentHash(Entry<IfcId>	name_3,	Entry<IfcId>	description_4,	Entry<IfcId>	objectType_5,	Entry<IfcId>	objectPlacement_6,	Entry<IfcId>	representation_7,	Entry<IfcStructuralCurveMemberTypeEnum>	predefinedType_8,	Entry<IfcId>	axis_9)
	{
		Obtevia.Crc32	crc	=	new	Obtevia.Crc32();
		ImportIO.Add(crc,	name_3);
		ImportIO.Add(crc,	description_4);
		ImportIO.Add(crc,	objectType_5);
		ImportIO.Add(crc,	objectPlacement_6);
		ImportIO.Add(crc,	representation_7);
		crc.Add((byte)	predefinedType_8.Data);
		if	(predefinedType_8.Data	==	DataEntry.Value)
				crc.Add((byte)predefinedType_8.Value);
		ImportIO.Add(crc,	axis_9);
		return	crc.Inverse;
	}

		/// <summary>
		/// Returns an empty sequence, so this entity is never attached as an add-on to another
		/// entity.
		/// </summary>
		override public	System.Collections.Generic.IEnumerable<IfcId>	AddOnTo()
			=>	Enumerable.Empty<IfcId>();

	/// <summary>
	/// Hashes fields in the same order as DeepEquals: references recursively through the database,
	/// and PredefinedType using the same two-step byte scheme as ComputeContentHash. The hash of
	/// this id's add-on set is folded in last.
	/// </summary>
	override public	uint DeepHash	(Dictionary<IfcId,List<IfcId>>	addOns,	bool	callAsAddOn)
	{
		Obtevia.Crc32	crc	=	new	Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash	(crc,	Database,	Name,	addOns);
			ImportDeepComparison.AddDeepHash	(crc,	Database,	Description,	addOns);
			ImportDeepComparison.AddDeepHash	(crc,	Database,	ObjectType,	addOns);
			ImportDeepComparison.AddDeepHash	(crc,	Database,	ObjectPlacement,	addOns);
			ImportDeepComparison.AddDeepHash	(crc,	Database,	Representation,	addOns);
			crc.Add((byte)	PredefinedType.Data);
			if	(PredefinedType.Data	==	DataEntry.Value)
				crc.Add((byte)PredefinedType.Value);
			ImportDeepComparison.AddDeepHash	(crc,	Database,	Axis,	addOns);
		// A null dictionary or an absent key yields null for the add-on list.
		List<IfcId>	ownAddOns	=	(addOns	!=	null	&&	addOns.TryGetValue(	IfcId,	out	List<IfcId> w))	?	w	:	null;
			crc.Add	(SharedDeepComparison.DeepHashExpressSet(	Database,	ownAddOns,	addOns,	true));
		return	crc.Inverse;
	}

	/// <summary>
	/// Compares the references across the two databases, each resolved with its own add-on map.
	/// PredefinedType is compared directly because it holds no reference.
	/// </summary>
	override public	bool	DeepEquals(Dictionary<IfcId,List<IfcId>>	thisAddOns,	IIfcBase	item,	Dictionary<IfcId,List<IfcId>>	itemAddOns,	bool	callAsAddOn)
	{
		if	(item	==	null)	
			return	false;
		IfcStructuralCurveMember	compare_to	=	item	as	IfcStructuralCurveMember;
		if	(compare_to	==	null)	
			return	false;
		// Requires the exact class because the cast would also accept subclasses.
		if	(	IfcClassId.IfcStructuralCurveMember	!=	compare_to.ClassId())	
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
			if	(PredefinedType	!=	compare_to.PredefinedType)	
				return	false;
			if	(!(ImportDeepComparison.DeepEquals(	Database,	Axis,	thisAddOns,	compare_to.Database,	compare_to.Axis,	itemAddOns)))	
				return	false;
		// Looks up the add-ons on each side under that side's own IfcId before comparing the two
		// sets.
		List<IfcId>	ownAddOns	=	(thisAddOns	!=	null	&&	thisAddOns.TryGetValue(	IfcId,	out	List<IfcId> w))	?	w	:	null;
		List<IfcId>	itemOwnAddOns	=	(itemAddOns	!=	null	&&	itemAddOns.TryGetValue(	compare_to.IfcId,	out	List<IfcId> x))	?	x	:	null;
			if	(!(SharedDeepComparison.DeepEqualsExpressSet(	Database,	ownAddOns,	thisAddOns,	compare_to.Database,	itemOwnAddOns,	itemAddOns,	true)))	
				return	false;
		return	true;
	}

}

}//	namespace	NotIfc.Ifc4x3Add2
