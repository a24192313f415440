/*
 * Models one sensor type entity in an IfcDatabase, with ten attributes after its id: the GlobalId,
 * nine values passed to the base class, and the PredefinedType enum kept here. The public
 * constructor computes a content hash and registers the object, so Spawn, the position-based
 * parser and AddCopyTo all produce registered objects through it. Two attributes are id lists:
 * HasPropertySets goes through the ExpressSet variants of hashing and comparison, while
 * RepresentationMaps uses the plain variants. SameData and SameContent compare stored entries,
 * whereas DeepHash and DeepEquals pass references to database-aware helpers and include the add-on
 * list keyed by this object's id.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc
{
	namespace Ifc4x3Add2
	{
		/// <summary>
		/// Sealed leaf type that adds only PredefinedType to the base attributes; parsing, output,
		/// copying, hashing and comparison all walk the attributes in one fixed order.
		/// </summary>
		public sealed class IfcSensorType : IfcDistributionControlElementType
	    {
	    	
	    	/// <summary>
	    	/// An enum value, not an id: AddCopyTo keeps it as is, while the content hash,
	    	/// SameContent, DeepHash and DeepEquals all include it.
	    	/// </summary>
	    	public readonly Entry<IfcSensorTypeEnum> PredefinedType;
	    	public override IfcClassId ClassId()
	    	{
	    		return  IfcClassId.IfcSensorType;
	    	}
	    	
	    	/// <summary>
	    	/// The content hash covers the eight values from Name through PredefinedType and leaves
	    	/// out GlobalId and OwnerHistory. AddToDatabase is called only after the chained
	    	/// private constructor has set PredefinedType, so the registered object is fully built.
	    	/// </summary>
	    	public IfcSensorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSensorTypeEnum> predefinedType_10)
	    		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, IfcSensorType.ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
	    	{
	    		AddToDatabase();
	    	}
	    	
	    	/// <summary>
	    	/// Sets the field of its own and passes the hash to the base; registration is left to
	    	/// the public constructor, so calling this one alone would leave the object outside the
	    	/// database.
	    	/// </summary>
	    	private IfcSensorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSensorTypeEnum> predefinedType_10, uint contentHash)
	    		: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
	    	{
	    		this.PredefinedType = predefinedType_10;
	    	}
	    	
	    	/// <summary>
	    	/// Gives the new type an id one above the current maximum, e.g. a maximum of 120 yields
	    	/// id 121. A GlobalId already present in db throws rather than creating a duplicate.
	    	/// </summary>
	    	public static IfcSensorType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSensorTypeEnum> predefinedType_10)
	    	{
	    		if(db.GetIfcIdForGuid(globalId_1).HasValue)
	    		{
	    			throw new Exception("IfcSensorType.Spawn : database already contains guid " + globalId_1.IfcGuid);
	    		}
	    		return new IfcSensorType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
	    	}
	    	
	    	/// <summary>
	    	/// Reads positions 1 to 9 of data, OwnerHistory through PredefinedType; position 0 is
	    	/// skipped because the guid is passed in already parsed. Missing trailing positions are
	    	/// read as "$", e.g. a list of 8 items leaves positions 8 and 9 as "$". Each field that
	    	/// fails to parse logs an error, clears ok and falls back to a Null entry, and parsing
	    	/// carries on with the next field.
	    	/// </summary>
	    	public static (bool, IfcBase) TrySensorTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
	    	{
	    		bool ok = true;
	    		string s;
		    		s = (1 < data.Count) ? data[1] : "$";
		    		Entry<IfcId> ownerHistory_2;
		    		if(!s.TryFromIfcString(out ownerHistory_2))
		    		{
		    			ok = false;
		    			Messages.Handle(Messages.Type.Error, "IfcSensorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
		    			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		    		}
		    		s = (2 < data.Count) ? data[2] : "$";
		    		Entry<IfcId> name_3;
		    		if(!s.TryFromIfcString(out name_3))
		    		{
		    			ok = false;
		    			Messages.Handle(Messages.Type.Error, "IfcSensorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
		    			name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		    		}
		    		s = (3 < data.Count) ? data[3] : "$";
		    		Entry<IfcId> description_4;
		    		if(!s.TryFromIfcString(out description_4))
		    		{
		    			ok = false;
		    			Messages.Handle(Messages.Type.Error, "IfcSensorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
		    			description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		    		}
		    		s = (4 < data.Count) ? data[4] : "$";
		    		Entry<IfcId> applicableOccurrence_5;
		    		if(!s.TryFromIfcString(out applicableOccurrence_5))
		    		{
		    			ok = false;
		    			Messages.Handle(Messages.Type.Error, "IfcSensorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
		    			applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		    		}
		    		s = (5 < data.Count) ? data[5] : "$";
		    		Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
		    		if(!s.TryFromIfcString(out hasPropertySets_6))
		    		{
		    			ok = false;
		    			Messages.Handle(Messages.Type.Error, "IfcSensorType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
		    			// The list fallback pairs DataEntry.Null with
		    			// ImportIO.EmptyIfcIdCollection instead of a null collection.
		    			hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
		    		}
		    		s = (6 < data.Count) ? data[6] : "$";
		    		Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
		    		if(!s.TryFromIfcString(out representationMaps_7))
		    		{
		    			ok = false;
		    			Messages.Handle(Messages.Type.Error, "IfcSensorType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
		    			representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
		    		}
		    		s = (7 < data.Count) ? data[7] : "$";
		    		Entry<IfcId> tag_8;
		    		if(!s.TryFromIfcString(out tag_8))
		    		{
		    			ok = false;
		    			Messages.Handle(Messages.Type.Error, "IfcSensorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
		    			tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		    		}
		    		s = (8 < data.Count) ? data[8] : "$";
		    		Entry<IfcId> elementType_9;
		    		if(!s.TryFromIfcString(out elementType_9))
		    		{
		    			ok = false;
		    			Messages.Handle(Messages.Type.Error, "IfcSensorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
		    			elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		    		}
		    		s = (9 < data.Count) ? data[9] : "$";
		    		Entry<IfcSensorTypeEnum> predefinedType_10;
		    		if(!s.TryFromIfcString(out predefinedType_10))
		    		{
		    			ok = false;
		    			Messages.Handle(Messages.Type.Error, "IfcSensorType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcSensorTypeEnum> from " + s);
		    			// The enum fallback uses the NULL member; both hashes skip the Value byte
		    			// when Data is not Value, so this value has no effect on them.
		    			predefinedType_10 = new Entry<IfcSensorTypeEnum>(DataEntry.Null, IfcSensorTypeEnum.NULL);
		    		}
		    		// The instance is created and registered even when one or more fields failed,
		    		// so ok is the only sign of a damaged record.
		    		var instance = new IfcSensorType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
					return (ok, instance);
	    		
			}
	    	
		    public override string ToString()
		    {
		    	// Emits the ten attributes in parser order, ending in ");". Name, Description,
		    	// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the
		    	// database; OwnerHistory, the two id lists and PredefinedType go through
		    	// ToIfcString.
		    	return (((((((((IfcId.ToIfcString()+"= IFCSENSORTYPE(" + (GlobalId).ToIfcString() + ",") + (OwnerHistory).ToIfcString() + ",") + (Name).SelectToIfcString(Database) + ",") + (Description).SelectToIfcString(Database) + ",") + (ApplicableOccurrence).SelectToIfcString(Database) + ",") + (HasPropertySets).ToIfcString() + ",") + (RepresentationMaps).ToIfcString() + ",") + (Tag).SelectToIfcString(Database) + ",") + (ElementType).SelectToIfcString(Database) + ",") + (PredefinedType).ToIfcString() + ");";
		    }
		    
		    public override IEnumerable<IfcId> ReferencedIfcIds()
		    {
		    	// PredefinedType holds no id, so this adds nothing beyond the base attributes.
		    	return base.ReferencedIfcIds();
		    }

		    /// <summary>
		    /// Each id-valued attribute, including both id lists, is translated through map, and
		    /// this object's own id is mapped the same way. GlobalId and PredefinedType are copied
		    /// unchanged. The new object adds itself to other in its constructor.
		    /// </summary>
		    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		    {
		    	var my_copy = this.IfcId.IfcIdCopy(map);
		    	var OwnerHistory_copy = OwnerHistory.IfcIdCopy(map);
		    	var Name_copy = Name.IfcIdCopy(map);
		    	var Description_copy = Description.IfcIdCopy(map);
		    	var ApplicableOccurrence_copy = ApplicableOccurrence.IfcIdCopy(map);
		    	var HasPropertySets_copy = HasPropertySets.IfcIdCopy(map);
		    	var RepresentationMaps_copy = RepresentationMaps.IfcIdCopy(map);
		    	var Tag_copy = Tag.IfcIdCopy(map);
		    	var ElementType_copy = ElementType.IfcIdCopy(map);
		    	new IfcSensorType(other, my_copy, GlobalId, OwnerHistory_copy, Name_copy, Description_copy, ApplicableOccurrence_copy, HasPropertySets_copy, RepresentationMaps_copy, Tag_copy, ElementType_copy, PredefinedType);
		    }
		    
			/// <summary>
			/// Requires equal GlobalId and OwnerHistory and then defers to SameContent; null or
			/// another type gives false.
			/// </summary>
			public override bool SameData(IIfcBase item)
			{
				if(item != null)
				{
					var item_as_T = item as IfcSensorType;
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
					var item_as_T = item as IfcSensorType;
					// HasPropertySets is compared with ContentEqualsExpressSet and
					// RepresentationMaps with ContentEquals; the single entries use ==, which does
					// not look up the referenced objects.
					if(item_as_T != null && Name == item_as_T.Name && Description == item_as_T.Description && ApplicableOccurrence == item_as_T.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(item_as_T.HasPropertySets) && RepresentationMaps.ContentEquals(item_as_T.RepresentationMaps) && Tag == item_as_T.Tag && ElementType == item_as_T.ElementType && PredefinedType == (item_as_T).PredefinedType)
					{
						// Test addTos
						// No addTos to test
						return true;// If we come here, everything's identical...
					}
				}
				return false;
			}

		    /// <summary>
		    /// Adds the attributes in order, using AddExpressSet for HasPropertySets but plain Add
		    /// for RepresentationMaps, matching the choice made in SameContent. The enum
		    /// contributes its Data byte, plus its Value byte only when Data is Value. The CRC's
		    /// Inverse value is returned.
		    /// </summary>
		    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSensorTypeEnum> predefinedType_10)
		    {
			var hash = new Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			hash.Add(applicableOccurrence_5);
			hash.AddExpressSet(hasPropertySets_6);
			hash.Add(representationMaps_7);
			hash.Add(tag_8);
			hash.Add(elementType_9);
			hash.Add((byte) predefinedType_10.Data);
			if(predefinedType_10.Data == DataEntry.Value)
			{
				hash.Add((byte) predefinedType_10.Value);
			}
			return hash.Inverse;
		    }
		    
		    public override IEnumerable<IfcId> AddOnTo()
		    {
		    	// A sensor type is never listed as an add-on of another object.
		    	return Enumerable.Empty<IfcId>();
		    }
		    
		    /// <summary>
		    /// Covers the same attributes as ComputeContentHash, passing each reference with
		    /// Database and addOns to AddDeepHash, and HasPropertySets to the set variant. It ends
		    /// with the set hash of this object's add-on list.
		    /// </summary>
		    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		    {
			var hash = new Crc32();

			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
			hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			hash.AddDeepHash(Database, RepresentationMaps, addOns);
			hash.AddDeepHash(Database, Tag, addOns);
			hash.AddDeepHash(Database, ElementType, addOns);
			hash.Add((byte) PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value)
			{
				hash.Add((byte) PredefinedType.Value);
			}
		    	List<IfcId> allAddOns;
		    	// Missing dictionary or missing key gives a null list, which is passed on as is.
		    	List<IfcId> thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out allAddOns)) ? allAddOns : null;
		    	hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return hash.Inverse;
		    }
		    
		    /// <summary>
		    /// Stops at the first difference, in DeepHash's attribute order. References are
		    /// compared across the two objects' own databases and add-on dictionaries,
		    /// HasPropertySets through the set variant, and PredefinedType directly. The add-on
		    /// lists are compared last.
		    /// </summary>
		    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		    {
		    	if(item == null)
		    	{
		    		return false;
		    	}
		    	var item_as_T = item as IfcSensorType;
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
			if(!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, item_as_T.Database, item_as_T.ApplicableOccurrence, itemAddOns))
			{
				return false;
			}
			if(!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, item_as_T.Database, item_as_T.HasPropertySets, itemAddOns))
			{
				return false;
			}
			if(!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, item_as_T.Database, item_as_T.RepresentationMaps, itemAddOns))
			{
				return false;
			}
			if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, item_as_T.Database, item_as_T.Tag, itemAddOns))
			{
				return false;
			}
			if(!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, item_as_T.Database, item_as_T.ElementType, itemAddOns))
			{
				return false;
			}
			if(PredefinedType != (item_as_T).PredefinedType)
			{
				return false;
			}
		    	List<IfcId> allThisAddOns;
		    	// Each object's add-on list is found under its own IfcId in its own dictionary,
		    	// because the two objects may sit in different databases under different ids.
		    	List<IfcId> thisAddOns1 = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out allThisAddOns)) ? allThisAddOns : null;
		    	List<IfcId> allItemAddOns;
		    	List<IfcId> itemAddOns1 = (itemAddOns != null && itemAddOns.TryGetValue(item_as_T.IfcId, out allItemAddOns)) ? allItemAddOns : null;
		    	return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns1, thisAddOns, item_as_T.Database, itemAddOns1, itemAddOns, true);
		    }
	    }
	    
	}
}
