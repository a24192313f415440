/*
 * Models one sensor entity in an IfcDatabase, with nine attributes after its id: the GlobalId,
 * seven id-valued entries passed to the base class, and the PredefinedType enum kept here. The
 * public constructor hashes the content attributes and then registers the object with its
 * database, so Spawn, the position-based string parser and AddCopyTo all produce registered
 * objects through it. ToString writes the attributes back out in the order the parser reads them.
 * SameData and SameContent compare the stored entries directly, while DeepHash and DeepEquals pass
 * each reference to the database-aware helpers and also fold in the add-on list keyed by this
 * object's id.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc
{
	namespace Ifc4x3Add2
	{
		/// <summary>
		/// Sealed leaf type: besides what the base class holds it stores only PredefinedType, and
		/// every override below handles the attributes in the same fixed order.
		/// </summary>
		public sealed class IfcSensor : IfcDistributionControlElement
	    {
	    	
	    	/// <summary>
	    	/// Holds an enum rather than an id, so AddCopyTo passes it on unchanged and
	    	/// ReferencedIfcIds adds nothing for it; it still takes part in the content hash, both
	    	/// equality checks and the deep hash.
	    	/// </summary>
	    	public readonly Entry<IfcSensorTypeEnum> PredefinedType;
	    	public override IfcClassId ClassId()
	    	{
	    		return  IfcClassId.IfcSensor;
	    	}
	    	
	    	/// <summary>
	    	/// The content hash is computed before the object exists, from Name through
	    	/// PredefinedType; GlobalId and OwnerHistory are left out, so two sensors that differ
	    	/// only in those get the same hash. AddToDatabase runs in this body, after the private
	    	/// constructor has set PredefinedType, so the object is complete when it is registered.
	    	/// </summary>
	    	public IfcSensor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSensorTypeEnum> predefinedType_9)
	    		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, IfcSensor.ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
	    	{
	    		AddToDatabase();
	    	}
	    	
	    	/// <summary>
	    	/// Takes the precomputed hash and sets the one field of its own; it does not register
	    	/// the object, which is left to the public constructor that chains here.
	    	/// </summary>
	    	private IfcSensor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSensorTypeEnum> predefinedType_9, uint contentHash)
	    		: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
	    	{
	    		this.PredefinedType = predefinedType_9;
	    	}
	    	
	    	/// <summary>
	    	/// Gives the new sensor an id one above the database's current maximum, e.g. a maximum
	    	/// of 41 yields id 42. A GlobalId the database already knows throws instead of creating
	    	/// a second object with the same guid.
	    	/// </summary>
	    	public static IfcSensor Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSensorTypeEnum> predefinedType_9)
	    	{
	    		if(db.GetIfcIdForGuid(globalId_1).HasValue)
	    		{
	    			throw new Exception("IfcSensor.Spawn : database already contains guid " + globalId_1.IfcGuid);
	    		}
	    		return new IfcSensor(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
	    	}
	    	
	    	/// <summary>
	    	/// Position 0 of data is not read here, because the guid arrives already parsed as
	    	/// globalId_1; positions 1 to 8 map to OwnerHistory through PredefinedType. A shorter
	    	/// list has its missing tail read as "$", e.g. 6 items leave positions 6 to 8 as "$". A
	    	/// field that fails to parse is reported, sets ok to false and is replaced by a Null
	    	/// entry.
	    	/// </summary>
	    	public static (bool, IfcBase) TrySensorFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
	    	{
	    		bool ok = true;
	    		string s;
		    		s = (1 < data.Count) ? data[1] : "$";
		    		Entry<IfcId> ownerHistory_2;
		    		if(!s.TryFromIfcString(out ownerHistory_2))
		    		{
		    			ok = false;
		    			// Parsing continues after an error, so every bad field of the record is
		    			// reported, not only the first.
		    			Messages.Handle(Messages.Type.Error, "IfcSensor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
		    			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		    		}
		    		s = (2 < data.Count) ? data[2] : "$";
		    		Entry<IfcId> name_3;
		    		if(!s.TryFromIfcString(out name_3))
		    		{
		    			ok = false;
		    			Messages.Handle(Messages.Type.Error, "IfcSensor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
		    			name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		    		}
		    		s = (3 < data.Count) ? data[3] : "$";
		    		Entry<IfcId> description_4;
		    		if(!s.TryFromIfcString(out description_4))
		    		{
		    			ok = false;
		    			Messages.Handle(Messages.Type.Error, "IfcSensor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
		    			description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		    		}
		    		s = (4 < data.Count) ? data[4] : "$";
		    		Entry<IfcId> objectType_5;
		    		if(!s.TryFromIfcString(out objectType_5))
		    		{
		    			ok = false;
		    			Messages.Handle(Messages.Type.Error, "IfcSensor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
		    			objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		    		}
		    		s = (5 < data.Count) ? data[5] : "$";
		    		Entry<IfcId> objectPlacement_6;
		    		if(!s.TryFromIfcString(out objectPlacement_6))
		    		{
		    			ok = false;
		    			Messages.Handle(Messages.Type.Error, "IfcSensor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
		    			objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		    		}
		    		s = (6 < data.Count) ? data[6] : "$";
		    		Entry<IfcId> representation_7;
		    		if(!s.TryFromIfcString(out representation_7))
		    		{
		    			ok = false;
		    			Messages.Handle(Messages.Type.Error, "IfcSensor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
		    			representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		    		}
		    		s = (7 < data.Count) ? data[7] : "$";
		    		Entry<IfcId> tag_8;
		    		if(!s.TryFromIfcString(out tag_8))
		    		{
		    			ok = false;
		    			Messages.Handle(Messages.Type.Error, "IfcSensor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
		    			tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		    		}
		    		s = (8 < data.Count) ? data[8] : "$";
		    		Entry<IfcSensorTypeEnum> predefinedType_9;
		    		if(!s.TryFromIfcString(out predefinedType_9))
		    		{
		    			ok = false;
		    			Messages.Handle(Messages.Type.Error, "IfcSensor " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcSensorTypeEnum> from " + s);
		    			// Pairs DataEntry.Null with the enum's NULL member; the hashes add the
		    			// Value byte only when Data is Value, so this placeholder value never
		    			// reaches them.
		    			predefinedType_9 = new Entry<IfcSensorTypeEnum>(DataEntry.Null, IfcSensorTypeEnum.NULL);
		    		}
		    		// Built through the public constructor, so the object is added to database
		    		// even when ok is false; callers must check the returned flag.
		    		var instance = new IfcSensor(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
					return (ok, instance);
	    		
			}
	    	
		    public override string ToString()
		    {
		    	// Name, Description, ObjectType and Tag are written through SelectToIfcString with
		    	// the database, the other entries through ToIfcString.
		    	return ((((((((IfcId.ToIfcString()+"= IFCSENSOR(" + (GlobalId).ToIfcString() + ",") + (OwnerHistory).ToIfcString() + ",") + (Name).SelectToIfcString(Database) + ",") + (Description).SelectToIfcString(Database) + ",") + (ObjectType).SelectToIfcString(Database) + ",") + (ObjectPlacement).ToIfcString() + ",") + (Representation).ToIfcString() + ",") + (Tag).SelectToIfcString(Database) + ",") + (PredefinedType).ToIfcString() + ");";
		    }
		    
		    public override IEnumerable<IfcId> ReferencedIfcIds()
		    {
		    	// PredefinedType holds no id, so the referenced ids come only from the base
		    	// attributes.
		    	return base.ReferencedIfcIds();
		    }

		    /// <summary>
		    /// Maps this object's id and each id-valued attribute through map, and keeps GlobalId
		    /// and PredefinedType as they are. The new object registers itself in other through the
		    /// public constructor, which is why nothing is returned.
		    /// </summary>
		    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		    {
		    	var my_copy = this.IfcId.IfcIdCopy(map);
		    	var OwnerHistory_copy = OwnerHistory.IfcIdCopy(map);
		    	var Name_copy = Name.IfcIdCopy(map);
		    	var Description_copy = Description.IfcIdCopy(map);
		    	var ObjectType_copy = ObjectType.IfcIdCopy(map);
		    	var ObjectPlacement_copy = ObjectPlacement.IfcIdCopy(map);
		    	var Representation_copy = Representation.IfcIdCopy(map);
		    	var Tag_copy = Tag.IfcIdCopy(map);
		    	new IfcSensor(other, my_copy, GlobalId, OwnerHistory_copy, Name_copy, Description_copy, ObjectType_copy, ObjectPlacement_copy, Representation_copy, Tag_copy, PredefinedType);
		    }
		    
			/// <summary>
			/// Adds GlobalId and OwnerHistory to the comparison and leaves the remaining attributes
			/// to SameContent; a null item or one of another type gives false.
			/// </summary>
			public override bool SameData(IIfcBase item)
			{
				if(item != null)
				{
					var item_as_T = item as IfcSensor;
					if(item_as_T != null && GlobalId == item_as_T.GlobalId && OwnerHistory == item_as_T.OwnerHistory)
					{
						return this.SameContent(item_as_T);
					}
				}
				return false;
			}
			
			public override bool SameContent(IIfcBase item)
			{
				if(item != null)
				{
					var item_as_T = item as IfcSensor;
					// Direct == comparisons on the entries; referenced objects are not looked up
					// here, unlike in DeepEquals.
					if(item_as_T != null && Name == item_as_T.Name && Description == item_as_T.Description && ObjectType == item_as_T.ObjectType && ObjectPlacement == item_as_T.ObjectPlacement && Representation == item_as_T.Representation && Tag == item_as_T.Tag && PredefinedType == (item_as_T).PredefinedType)
					{
						// Test addTos
						// No addTos to test
						return true;// If we come here, everything's identical...
					}
				}
				return false;
			}

		    /// <summary>
		    /// Adds the entries in attribute order. For the enum, the Data byte goes in first and
		    /// the Value byte only when Data is Value, so every Null entry hashes alike. The result
		    /// is the CRC's Inverse value.
		    /// </summary>
		    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSensorTypeEnum> predefinedType_9)
		    {
			var hash = new Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			hash.Add(objectType_5);
			hash.Add(objectPlacement_6);
			hash.Add(representation_7);
			hash.Add(tag_8);
			hash.Add((byte) predefinedType_9.Data);
			if(predefinedType_9.Data == DataEntry.Value)
			{
				hash.Add((byte) predefinedType_9.Value);
			}
			return hash.Inverse;
		    }
		    
		    public override IEnumerable<IfcId> AddOnTo()
		    {
		    	// A sensor attaches itself as an add-on to no other object.
		    	return Enumerable.Empty<IfcId>();
		    }
		    
		    /// <summary>
		    /// Hashes the same attributes in the same order as ComputeContentHash, but hands each
		    /// reference to AddDeepHash together with Database and addOns. It then adds the set
		    /// hash of the add-ons listed under this object's IfcId.
		    /// </summary>
		    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		    {
			var hash = new Crc32();

			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, ObjectType, addOns);
			hash.AddDeepHash(Database, ObjectPlacement, addOns);
			hash.AddDeepHash(Database, Representation, addOns);
			hash.AddDeepHash(Database, Tag, addOns);
			hash.Add((byte) PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value)
			{
				hash.Add((byte) PredefinedType.Value);
			}
		    	List<IfcId> allAddOns;
		    	// A null addOns dictionary, or no entry for this IfcId, yields a null list rather
		    	// than an exception.
		    	List<IfcId> thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out allAddOns)) ? allAddOns : null;
		    	hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return hash.Inverse;
		    }
		    
		    /// <summary>
		    /// Returns false at the first attribute that differs, in the same order DeepHash uses.
		    /// Each reference goes to ImportDeepComparison with both databases and both add-on
		    /// dictionaries, so the two objects may belong to different databases. PredefinedType
		    /// is compared directly, and the add-on lists are compared last.
		    /// </summary>
		    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		    {
		    	if(item == null)
		    	{
		    		return false;
		    	}
		    	var item_as_T = item as IfcSensor;
		    	if(item_as_T == null)
		    	{
		    		return false;
		    	}
			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item_as_T.Database, item_as_T.Name, itemAddOns))
			{
				return false;
			}
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item_as_T.Database, item_as_T.Description, itemAddOns))
			{
				return false;
			}
			if(!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, item_as_T.Database, item_as_T.ObjectType, itemAddOns))
			{
				return false;
			}
			if(!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, item_as_T.Database, item_as_T.ObjectPlacement, itemAddOns))
			{
				return false;
			}
			if(!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, item_as_T.Database, item_as_T.Representation, itemAddOns))
			{
				return false;
			}
			if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, item_as_T.Database, item_as_T.Tag, itemAddOns))
			{
				return false;
			}
			if(PredefinedType != (item_as_T).PredefinedType)
			{
				return false;
			}
		    	List<IfcId> allThisAddOns;
		    	// Each side looks up its add-ons by its own id in its own dictionary, since two
		    	// objects held in different databases need not share an id.
		    	List<IfcId> thisAddOns1 = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out allThisAddOns)) ? allThisAddOns : null;
		    	List<IfcId> allItemAddOns;
		    	List<IfcId> itemAddOns1 = (itemAddOns != null && itemAddOns.TryGetValue(item_as_T.IfcId, out allItemAddOns)) ? allItemAddOns : null;
		    	return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns1, thisAddOns, item_as_T.Database, itemAddOns1, itemAddOns, true);
		    }
	    }
	    
	}
}
