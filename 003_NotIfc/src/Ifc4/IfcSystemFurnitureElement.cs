using System.Collections.Generic;
using System.Linq;
using System;
namespace NotIfc.Ifc4;
using Obtevia;

/// <summary>
/// A furniture element that is part of the furniture system.
/// </summary>
public sealed class IfcSystemFurnitureElement : IfcFurnishingElement
{
	/// <summary>
	/// The class is sealed, so the type test alone is enough in SameContent and DeepEquals, and no
	/// ClassId check is made there.
	/// </summary>
	public override IfcClassId ClassId() => IfcClassId.IfcSystemFurnitureElement;

	/// <summary>
	/// This is an enum value, not a link. It is copied unchanged between databases and never passed
	/// through map.
	/// </summary>
	public readonly Entry<IfcSystemFurnitureElementTypeEnum> PredefinedType;

	/// <summary>
	/// Database constructor
	/// </summary>
	public IfcSystemFurnitureElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSystemFurnitureElementTypeEnum> predefinedType_9)
	:
	this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
	{
		// Associate this object with lists and other data structures in the database.
		AddToDatabase();
	}

	// Private constructor without hash computation (specialized constructors reuse cached hash)
	private IfcSystemFurnitureElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSystemFurnitureElementTypeEnum> predefinedType_9, uint contentHash)
	: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
	{
		// Assigned here because readonly fields can only be set in a constructor. The hash passed
		// in must already cover this value.
		this.PredefinedType = predefinedType_9;
	}

	/// <summary>
	/// Spawn a new IfcSystemFurnitureElement with a new IfcId due to a user initiated change. (This is the only public constructor.)
	/// </summary>
	public static IfcSystemFurnitureElement Spawn(IfcDatabase db,
		QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSystemFurnitureElementTypeEnum> predefinedType_9)
	{
		var match = db.GetIfcIdForGuid(globalId_1);
		if (match.HasValue)
		{
			// The guid already exists in the database, so a replica object with a new IfcId cannot be spawned.  SpawnGuid() might help.
			throw new Exception($"{nameof(IfcSystemFurnitureElement)}.{nameof(Spawn)} : database already contains guid {globalId_1.IfcGuid}");
		}
		else
		{
			// The new id is one above the current maximum, and the constructor registers the
			// object at once.
			return new IfcSystemFurnitureElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}
	}

	/// <summary>
	/// data[0] holds the GlobalId, passed in already parsed. Fields 1 to 8 follow the order written
	/// by ToString.
	/// </summary>
	public static (bool, IfcBase) TrySystemFurnitureElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<String> data)
	{
		string field;
		var success = true;

		// A missing field is read as "$", so a short line yields null entries instead of an
		// out-of-range index.
		field = data.Count > 1 ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> ownerHistory_2))
		{
			// A bad field clears the success flag, but the object below is still built and
			// registered with a null entry in that slot.
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcSystemFurnitureElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field);
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // dummy value (should not be used)
		}
		
		field = data.Count > 2 ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> name_3))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcSystemFurnitureElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field);
			name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // dummy value (should not be used)
		}
		
		field = data.Count > 3 ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> description_4))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcSystemFurnitureElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field);
			description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // dummy value (should not be used)
		}
		
		field = data.Count > 4 ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> objectType_5))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcSystemFurnitureElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field);
			objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // dummy value (should not be used)
		}

		field = data.Count > 5 ? data[5] : "$";
		if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> objectPlacement_6))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcSystemFurnitureElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field);
			objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // dummy value (should not be used)
		}
		
		field = data.Count > 6 ? data[6] : "$";
		if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> representation_7))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcSystemFurnitureElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field);
			representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // dummy value (should not be used)
		}
		
		field = data.Count > 7 ? data[7] : "$";
		if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> tag_8))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcSystemFurnitureElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field);
			tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // dummy value (should not be used)
		}
		
		field = data.Count > 8 ? data[8] : "$";
		// PredefinedType is parsed as an enum entry, not an id. Its fallback therefore uses the
		// enum's NULL member.
		if (!ImportIO.TryFromIfcString(field, out Entry<IfcSystemFurnitureElementTypeEnum> predefinedType_9))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcSystemFurnitureElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcSystemFurnitureElementTypeEnum> from " + field);
			predefinedType_9 = new Entry<IfcSystemFurnitureElementTypeEnum>(DataEntry.Null, IfcSystemFurnitureElementTypeEnum.NULL); // dummy value (should not be used)
		}

		// Every field is parsed before construction because the content hash covers all of them,
		// including PredefinedType.
		var value = new IfcSystemFurnitureElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);

		return (success, value);
	}



	
	public override string ToString()
	{
		// Generate IFC line
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/lexical/IfcSystemFurnitureElement.htm">IFC4x2</a>: 
		/// <pre>
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcroot.htm">IfcRoot</a>.GlobalId : <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcglobalid.htm">IfcGloballyUniqueId</a> : globally unique id of this written instance. 
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcroot.htm">IfcRoot</a>.OwnerHistory : optional <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcownerhistory.htm">IfcOwnerHistory</a> : owner history of this of this written instance. 
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcroot.htm">IfcRoot</a>.Name : optional <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifclabel.htm">IfcLabel</a> : optionally defines a particular occurrence of this entity, which mayberecognizable by its name. 
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcroot.htm">IfcRoot</a>.Description : optional <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifctext.htm">IfcText</a> : optionally defines a particular occurrence of this entity, which mayhave a descriptive name. 
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcobject.htm">IfcObject</a>.ObjectType : optional <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifclabel.htm">IfcLabel</a> : is used to further define the objectified type (similar to e.g. topics or concepts), e.g. which subtype of wall if a general wall is defined. 
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcproduct.htm">IfcProduct</a>.ObjectPlacement : optional <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcobjectplacement.htm">IfcObjectPlacement</a> : placement of the product in the world coordinate system, can be in addition relatively placed to other objects. 
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcproduct.htm">IfcProduct</a>.Representation : optional <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcproductrepresentation.htm">IfcProductRepresentation</a> : a representation of different kind (geometry, topology, annotation, etc.) 
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcelement.htm">IfcElement</a>.Tag : optional <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcidentifier.htm">IfcIdentifier</a> : The tag (label) identifier at the particular instance of a product, e.g. the serial number of that element as assigned at the factory site. 
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcsystemfurnitureelement.htm">IfcSystemFurnitureElement</a>.PredefinedType : <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcsystemfurnitureelementtypeenum.htm">IfcSystemFurnitureElementTypeEnum</a> : Predefined types of systems furniture element (may be used as _PREDEFINED for IfcSystemFurnitureElement, and as _TYPE for IfcSystemFurnitureElementTypeEnum. 
		/// </pre>
		/// </summary>
		string ifcObjectId = ImportIO.ToIfcString(this.IfcId);
		// This is the global ImportIO used for the GUID; the rest of the method uses the namespace
		// one.
		string objGlobalId = global::ImportIO.ToIfcString(GlobalId);
		string ownerHistory = ImportIO.ToIfcString(OwnerHistory);
		string name = ImportIO.SelectToIfcString(Name, Database);
		string description = ImportIO.SelectToIfcString(Description, Database);
		string objectType = ImportIO.SelectToIfcString(ObjectType, Database);
		// ObjectPlacement and Representation are written as plain references, while Tag, like
		// Name, goes through SelectToIfcString with the database.
		string objectPlacement = ImportIO.ToIfcString(ObjectPlacement);
		string representation = ImportIO.ToIfcString(Representation);
		string tag = ImportIO.SelectToIfcString(Tag, Database);
		string predefinedType = ImportIO.ToIfcString(PredefinedType);

		// Attribute order must match the read order in TrySystemFurnitureElementFromIfcString.
		string ifcLine = $"{ifcObjectId}= IFCSYSTEMFURNITUREELEMENT({objGlobalId},{ownerHistory},{name},{description},{objectType},{objectPlacement},{representation},{tag},{predefinedType});";
		return ifcLine;
	}

	public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
	{
		// The replacement keeps this IfcId and GlobalId, and the database constructor registers it
		// at once. A null id becomes a null entry rather than a value entry.
		return new IfcSystemFurnitureElement(Database, IfcId,
			GlobalId, // GUIDs never change
			OwnerHistory, // User B could reassign this value.
			Name, Description, ObjectType,
			objectPlacementId.IsNull ? new(DataEntry.Null, objectPlacementId) : new(DataEntry.Value, objectPlacementId),
			representationId.IsNull ? new(DataEntry.Null, representationId) : new(DataEntry.Value, representationId),
			Tag, PredefinedType);
	}

	/// <summary>
	/// No extra links beyond the base type; PredefinedType is not an id.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

	/// <summary>
	/// Same GlobalId in the copy. Link ids are translated through map, so referenced objects must
	/// be copied first. PredefinedType is passed through unchanged.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		// Convert links to existing database to links in the other database.
		var copy_copy_ifcid = this.IfcId.IfcIdCopy(map);
		var copy_copy_ownerhistory = OwnerHistory.IfcIdCopy(map);
		var copy_copy_name = Name.IfcIdCopy(map);
		var copy_copy_description = Description.IfcIdCopy(map);
		var copy_copy_objecttype = ObjectType.IfcIdCopy(map);
		var copy_copy_objectplacement = ObjectPlacement.IfcIdCopy(map);
		var copy_copy_representation = Representation.IfcIdCopy(map);
		var copy_copy_tag = Tag.IfcIdCopy(map);
		
		var copy = new IfcSystemFurnitureElement(other, copy_copy_ifcid, GlobalId,
			copy_copy_ownerhistory, copy_copy_name, copy_copy_description, copy_copy_objecttype, copy_copy_objectplacement, copy_copy_representation, copy_copy_tag, PredefinedType);
	}

	public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
	{
		// Part 1 : Copy link base classes Definer

		/// Definition from IFC4x2 documentation
		/// <pre>
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcroot.htm">IfcRoot</a>.GlobalId : <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcglobalid.htm">IfcGloballyUniqueId</a> : globally unique id of this written instance. 
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcroot.htm">IfcRoot</a>.OwnerHistory : optional <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcownerhistory.htm">IfcOwnerHistory</a> : owner history of this of this written instance. 
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcroot.htm">IfcRoot</a>.Name : optional <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifclabel.htm">IfcLabel</a> : optionally defines a particular occurrence of this entity, which mayberecognizable by its name. 
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcroot.htm">IfcRoot</a>.Description : optional <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifctext.htm">IfcText</a> : optionally defines a particular occurrence of this entity, which mayhave a descriptive name. 
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcobject.htm">IfcObject</a>.ObjectType : optional <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifclabel.htm">IfcLabel</a> : is used to further define the objectified type (similar to e.g. topics or concepts), e.g. which subtype of wall if a general wall is defined. 
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcproduct.htm">IfcProduct</a>.ObjectPlacement : optional <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcobjectplacement.htm">IfcObjectPlacement</a> : placement of the product in the world coordinate system, can be in addition relatively placed to other objects. 
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcproduct.htm">IfcProduct</a>.Representation : optional <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcproductrepresentation.htm">IfcProductRepresentation</a> : a representation of different kind (geometry, topology, annotation, etc.) 
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcelement.htm">IfcElement</a>.Tag : optional <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcidentifier.htm">IfcIdentifier</a> : The tag (label) identifier at the particular instance of a product, e.g. the serial number of that element as assigned at the factory site. 
		/// </pre>
		/// A unit of system furniture which belongs to an overall system of a furniture arrangement. A system furniture element can either be part of a building element (Wall, Partition, Door, Window….) or of furniture.

		// Do not repeat any work
		if (map.ContainsKey(this.IfcId))
			return; // Already visited this id

		// Part 2 : Copy link EXPRESS LIST and SET

		// Part 3 : Copy link elements

		// Part 4 : Copy Entry<T> links
		var thisSourceDatabase = this.Database;
		// Note that this element's id is deliberately excluded from the thisAddOns and targetAddOns, since it cannot be an addon of itself.
		var spawn_OwnerHistory = OwnerHistory.IfcIdSpawn(thisSourceDatabase, thisAddOns, target, targetAddOns, map);
		// Links are spawned first so their target ids feed the content hash and the duplicate
		// search.
		var spawn_Name = Name.IfcIdSpawn(thisSourceDatabase, thisAddOns, target, targetAddOns, map);
		var spawn_Description = Description.IfcIdSpawn(thisSourceDatabase, thisAddOns, target, targetAddOns, map);
		var spawn_ObjectType = ObjectType.IfcIdSpawn(thisSourceDatabase, thisAddOns, target, targetAddOns, map);
		var spawn_ObjectPlacement = ObjectPlacement.IfcIdSpawn(thisSourceDatabase, thisAddOns, target, targetAddOns, map);
		var spawn_Representation = Representation.IfcIdSpawn(thisSourceDatabase, thisAddOns, target, targetAddOns, map);
		var spawn_Tag = Tag.IfcIdSpawn(thisSourceDatabase, thisAddOns, target, targetAddOns, map);
		// The source GUID is kept unless the target already uses it.
		var spawn_guid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
		// The hash uses translated ids, so it can match objects already in the target that point
		// to the same spawned links.
		var new_content_hash = ComputeContentHash(spawn_Name, spawn_Description, spawn_ObjectType, spawn_ObjectPlacement, spawn_Representation, spawn_Tag, PredefinedType);

		// Locate any previous spawn with the same content
		var search = target.ExistingIfcId(new IfcSystemFurnitureElement(
			null, NotIfc.IfcId.Null, spawn_guid,
			spawn_OwnerHistory, spawn_Name, spawn_Description, spawn_ObjectType, spawn_ObjectPlacement, spawn_Representation, spawn_Tag, PredefinedType, new_content_hash));
		if (search is not null)
		{
			// Candidates are checked in id order, so among equal matches the lowest id is reused.
			foreach (var search_id in search.OrderBy(x => x.Id))
			{
				var compare = (IfcSystemFurnitureElement)target.GetObject(search_id)!;
				// A matching hash alone is not trusted. The deep comparison must also pass before
				// an existing object is reused.
				if (DeepEquals(thisAddOns, compare, targetAddOns, false))
				{// Match found, so do not create a copy
					// Mark object as already copied
					map.Add(this.IfcId, search_id);
					return;
				}
			}
		}

		// Part 5 : Carry over denormalizations not defined by EXPRESS, but as custom denormalization to improve access speed or readability.
		// Section 5a : Calculate new object's IfcId.
		// Section 5b : Store the object in the new database.
		var spawn_ifcid = new IfcId(target.MaxIfcId() + 1);

		var spawn = new IfcSystemFurnitureElement(target, spawn_ifcid, spawn_guid,
			spawn_OwnerHistory, spawn_Name, spawn_Description, spawn_ObjectType, spawn_ObjectPlacement, spawn_Representation, spawn_Tag, PredefinedType, new_content_hash);
		// The private constructor does not register, so registration happens here.
		spawn.AddToDatabase();

		// Mark object as already copied
		map.Add(this.IfcId, spawn.IfcId);

#region SpawnDeepCopyTo Add Ons

		// The map entry comes before add-on copying, so add-ons linking back resolve to the new
		// object.
		if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId>? addons) && addons is not null)
		{
			// Copy any addons
			IEnumerable<IfcBase> addon_objects = addons.Select(id => this.Database.GetObject(id)!).Where(x => x is not null);
			foreach (var item in addon_objects)
			{
				item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
			}
		}
#endregion
	}

	/// <summary>
	/// This type is not copied as an add-on, matching the empty AddOnTo.
	/// </summary>
	public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
	{
	}

	/// <summary>
	/// GUID and OwnerHistory are compared first, then the content fields.
	/// </summary>
	public override bool SameData(IIfcBase item)
	{
		if (item is null) return false;
		if (item is not IfcSystemFurnitureElement) return false;

		var i = (IfcSystemFurnitureElement)item;

		// Check if GUID strings are identical
		if (!GlobalId.Equals(i.GlobalId)) return false;
		if (!OwnerHistory.Equals(i.OwnerHistory)) return false;

		return SameContent(i);
	}

	public override bool SameContent(IIfcBase item)
	{
		if (item is null) return false;
		if (item is not IfcSystemFurnitureElement) return false;

		var i = (IfcSystemFurnitureElement)item;

		// Raw id comparison only, so objects from different databases rarely match here.
		if (!Name.Equals(i.Name)) return false;
		if (!Description.Equals(i.Description)) return false;
		if (!ObjectType.Equals(i.ObjectType)) return false;
		if (!ObjectPlacement.Equals(i.ObjectPlacement)) return false;
		if (!Representation.Equals(i.Representation)) return false;
		if (!Tag.Equals(i.Tag)) return false;
		if (!PredefinedType.Equals(i.PredefinedType)) return false;

		return true;
	}

	// Compute content-only hash (excludes GlobalId and OwnerHistory)
	// Uses same algorithm as SameContent for consistency
	private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSystemFurnitureElementTypeEnum> predefinedType_9)
	{
		// These are the same seven fields SameContent compares, so content-equal objects always
		// hash equal.
		var hash = new Obtevia.Crc32();
		// Hash content fields using same algorithm as GetHashCode
		ImportIO.Add(hash, name_3);
		ImportIO.Add(hash, description_4);
		ImportIO.Add(hash, objectType_5);
		ImportIO.Add(hash, objectPlacement_6);
		ImportIO.Add(hash, representation_7);
		ImportIO.Add(hash, tag_8);
		// The presence flag is always hashed, but the value only when present. Two null entries
		// therefore hash the same whatever placeholder they carry.
		hash.Add((byte)predefinedType_9.Data);
		if (predefinedType_9.Data == DataEntry.Value)
		{
			// The enum is narrowed to a byte, so members beyond 255 would share hash bytes.
			// Equality is still settled by the full comparison.
			hash.Add((byte)predefinedType_9.Value);
		}
			return hash.Inverse;
		}

#region DeepCopy/Compare/Hash Sourced from NotIfcDeepCompare.cs

public override IEnumerable<IfcId> AddOnTo()
	{
		return Enumerable.Empty<IfcId>();
	}

	/// <summary>
	/// OwnerHistory and GlobalId are excluded, matching DeepEquals.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
	{
		var hash = new Crc32();

		ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
		ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
		ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
		ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
		// PredefinedType is hashed directly, with the same flag-then-value rule used in
		// ComputeContentHash.
		hash.Add((byte)PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value)
		{
			hash.Add((byte)PredefinedType.Value);
		}
		// Recursively hash secondary links (handles closed-world integrity)
		List<IfcId>? thisSetList;
		// No add-on entry and an empty list produce the same set hash.
		thisSetList = addOns is not null && addOns.TryGetValue(this.IfcId, out var thisSets) ? thisSets : null;
	hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisSetList, addOns, true));

			return hash.Inverse;
	}

	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
	{
		if (item is null) return false;
		if (item is not IfcSystemFurnitureElement) return false;

		var other = (IfcSystemFurnitureElement)item;

		// Recursively compare references (handles closed-world integrity)
		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
		// The enum is compared directly, with no database lookup.
		if (PredefinedType != other.PredefinedType) return false;

		// Recursively compare secondary links (handles closed-world integrity)
		List<IfcId>? thisSetList, itemSetList;
		thisSetList = thisAddOns is not null && thisAddOns.TryGetValue(this.IfcId, out var thisSets) ? thisSets : null;
		itemSetList = itemAddOns is not null && itemAddOns.TryGetValue(other.IfcId, out var itemSets) ? itemSets : null;
		// Add-on lists are compared as sets, with a missing key treated as no add-ons.
		if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisSetList, thisAddOns, other.Database, itemSetList, itemAddOns, true)) return false;

		return true;
	}
#endregion
}
