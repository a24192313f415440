using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	using IfcLabel = String;
	using IfcIntegerCountRateMeasure = System.Int32;
	using IfcParameterValue = System.Double;
	using IfcTimeStamp = System.Int32;
	using IfcCountMeasure = System.UInt32;
	using IfcIdentifier = System.String;
	using IfcTimeOrRatioSelect = System.Double;
	using IfcBoolean = System.Boolean;
	using IfcText = System.String;

	/// <summary>
	/// Entity IfcHumidifierType definition.
	/// </summary>
	/// <param name="database">Database the instance should be part of.</param>
	/// <param name="id">Unique id of this instance.</param>
	/// <param name="globalId_1">Language Independent Universal Instance Identifier given by a computer processible string.</param>
	/// <param name="ownerHistory_2">Address of the owner history object that keeps track of the ownership of this particular instance of the object. Introduces value only if the owner history does not reference the version of the object.</param>
	/// <param name="name_3">The optional Name attribute specifies an optional designation for the object, by which the instance is known.</param>
	/// <param name="description_4">The optional Description attribute provides an optional text description of the object that is informal or further descriptive that the Name attribute.</param>
	/// <param name="applicableOccurrence_5">Identifies the entity name that are applicable for occurrences of this type.</param>
	/// <param name="hasPropertySets_6">Set of property sets that shall be related to occurrence objects of this type.</param>
	/// <param name="representationMaps_7">References to the representation maps (equals to shape and placement representations) .</param>
	/// <param name="tag_8">The optional Tag for the object, by which the occurrence instance is identified at a particular situation or an application point of view; this identifier is typically used for communication purpose.</param>
	/// <param name="elementType_9">The optional ElementType attribute may carry any term that points out more specific information with respect to the element type. It is used only when there is no predefined element type suitable. The ElementType should be used in conjunction with the Pre defined type.</param>
	/// <param name="predefinedType_10">PredefinedType of the element (or NOTDEFINED).</param>
	/// <remarks>
	/// IFC definition (from IFC2x3.exp file) : 
	/// ENTITY IfcHumidifierType
	///  SUBTYPE OF (IfcEnergyConversionDeviceType);
	///   PredefinedType	: IfcHumidifierTypeEnum;
	/// END_ENTITY;
	/// 
	/// Definition from IFC2x3 documentation : 
	/// The IfcHumidifierType defines the characteristics of the particular type or flow treatment device. This information is taken to drive the element occurrence (IfcHumidifier) in case only one type is defined for a flow occurrence. The IfcHumidifierType has the same type level attributes as the IfcEnergyConversionDeviceType, with the addition of the predefined type.
	/// The IfcHumidifierType provides pre-defined type definitions, which may be used to customize  the element type taxonomy into standard types.  This is done through the PredefinedType attribute.
	/// In addition, or instead of using the predefined types, other element types may be established through the use of the ElementType attribute. This is a string attribute, in which the user may provide the pertinent information on the type of humidifier.
	/// </remarks>
	public sealed class IfcHumidifierType : IfcEnergyConversionDeviceType
	{
		#region Explicit attribute fields
		/// <summary>
		/// PredefinedType of the element (or NOTDEFINED).<br/><br/>
		/// 
		/// PredefinedType	: IfcHumidifierTypeEnum;
		/// </summary>
		public readonly Entry<IfcHumidifierTypeEnum> PredefinedType;
		#endregion

		#region Constructors
		/// <param name="database">Database the instance should be part of.</param>
		/// <param name="id">Unique id of this instance.</param>
		/// <param name="globalId_1">Language Independent Universal Instance Identifier given by a computer processible string.</param>
		/// <param name="ownerHistory_2">Address of the owner history object that keeps track of the ownership of this particular instance of the object. Introduces value only if the owner history does not reference the version of the object.</param>
		/// <param name="name_3">The optional Name attribute specifies an optional designation for the object, by which the instance is known.</param>
		/// <param name="description_4">The optional Description attribute provides an optional text description of the object that is informal or further descriptive that the Name attribute.</param>
		/// <param name="applicableOccurrence_5">Identifies the entity name that are applicable for occurrences of this type.</param>
		/// <param name="hasPropertySets_6">Set of property sets that shall be related to occurrence objects of this type.</param>
		/// <param name="representationMaps_7">References to the representation maps (equals to shape and placement representations) .</param>
		/// <param name="tag_8">The optional Tag for the object, by which the occurrence instance is identified at a particular situation or an application point of view; this identifier is typically used for communication purpose.</param>
		/// <param name="elementType_9">The optional ElementType attribute may carry any term that points out more specific information with respect to the element type. It is used only when there is no predefined element type suitable. The ElementType should be used in conjunction with the Pre defined type.</param>
		/// <param name="predefinedType_10">PredefinedType of the element (or NOTDEFINED).</param>
		/// <remarks>
		/// IFC definition (from IFC2x3.exp file) : 
		/// ENTITY IfcHumidifierType
		///  SUBTYPE OF (IfcEnergyConversionDeviceType);
		///   PredefinedType	: IfcHumidifierTypeEnum;
		/// END_ENTITY;
		/// 
		/// Definition from IFC2x3 documentation : 
		/// The IfcHumidifierType defines the characteristics of the particular type or flow treatment device. This information is taken to drive the element occurrence (IfcHumidifier) in case only one type is defined for a flow occurrence. The IfcHumidifierType has the same type level attributes as the IfcEnergyConversionDeviceType, with the addition of the predefined type.
		/// The IfcHumidifierType provides pre-defined type definitions, which may be used to customize  the element type taxonomy into standard types.  This is done through the PredefinedType attribute.
		/// In addition, or instead of using the predefined types, other element types may be established through the use of the ElementType attribute. This is a string attribute, in which the user may provide the pertinent information on the type of humidifier.
		/// </remarks>
		public IfcHumidifierType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcHumidifierTypeEnum> predefinedType_10)
			: this( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) 
		{
			// Only this public constructor registers the instance. The private constructor skips
			// registration, so a caller can build a throwaway instance without touching the
			// database.
			AddToDatabase();
		}
		
		/// <summary>
		/// The content hash is passed in, not recomputed here, so the public constructor and any
		/// caller that already holds the hash share one computation. Only the fields from Name
		/// onwards feed that hash; GlobalId and OwnerHistory are left out.
		/// </summary>
		private IfcHumidifierType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcHumidifierTypeEnum> predefinedType_10, UInt32 contentHash) 
			: base( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash ) 
		{
			// This is the only field this class adds. Every other attribute is stored by the base
			// type.
			this.PredefinedType = predefinedType_10;

		}

		/// <summary>
		/// Spawn makes a new instance with a fresh id one above the current highest id. It refuses
		/// duplicate GUIDs rather than reusing an existing instance, because entities with a
		/// GlobalId are distinct by identity even when their content matches.
		/// </summary>
		public static IfcHumidifierType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcHumidifierTypeEnum> predefinedType_10)
		{
			// A non-null result means the GUID is already taken. Spawning anyway would leave two
			// instances sharing one GlobalId.
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcHumidifierType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcHumidifierType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		/// <summary>
		/// data holds the record's attributes in file order. Index 0 is the GlobalId, which the
		/// caller has already parsed into globalId_1, so reading starts at index 1. On a parse
		/// failure the error is logged, the attribute becomes a null entry, and reading goes on, so
		/// one bad attribute never stops the instance being built. The returned flag is false if
		/// any attribute failed.
		/// </summary>
		public static new (bool success, IfcBase instance) TryHumidifierTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<String> data)
		{
			String s;
			bool success = true;
			// A record with too few attributes is read as if the missing ones were "$", the unset
			// marker. With only 4 entries, for example, attributes 4 to 9 all become unset and
			// parsing still succeeds.
			s = data.Count > 1 ? data[1] : "$";
			if ( !ImportIO.TryFromIfcString(s, out Entry<IfcId> read_ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				read_ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 2 ? data[2] : "$";
			if ( !ImportIO.TryFromIfcString(s, out Entry<IfcId> read_name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				read_name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 3 ? data[3] : "$";
			if ( !ImportIO.TryFromIfcString(s, out Entry<IfcId> read_description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				read_description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 4 ? data[4] : "$";
			if ( !ImportIO.TryFromIfcString(s, out Entry<IfcId> read_applicableOccurrence_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				read_applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 5 ? data[5] : "$";
			if ( !ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> read_hasPropertySets_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				// Failed collections fall back to an empty collection instead of null, so later
				// code that walks the ids never meets a null list.
				read_hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = data.Count > 6 ? data[6] : "$";
			if ( !ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> read_representationMaps_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				read_representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = data.Count > 7 ? data[7] : "$";
			if ( !ImportIO.TryFromIfcString(s, out Entry<IfcId> read_tag_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				read_tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 8 ? data[8] : "$";
			if ( !ImportIO.TryFromIfcString(s, out Entry<IfcId> read_elementType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				read_elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 9 ? data[9] : "$";
			if ( !ImportIO.TryFromIfcString(s, out Entry<IfcHumidifierTypeEnum> read_predefinedType_10))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcHumidifierTypeEnum> from " + s);
				// NULL is the enum's placeholder for "no value". It pairs with DataEntry.Null so
				// that hashing and comparison treat the attribute as unset.
				read_predefinedType_10 = new Entry<IfcHumidifierTypeEnum>(DataEntry.Null, IfcHumidifierTypeEnum.NULL);
			}

			// The public constructor is used, so a parsed instance is added to the database even
			// when success is false.
			return (success, new IfcHumidifierType(database, id, globalId_1, read_ownerHistory_2, read_name_3, read_description_4, read_applicableOccurrence_5, read_hasPropertySets_6, read_representationMaps_7, read_tag_8, read_elementType_9, read_predefinedType_10));
		}
		#endregion

		#region XBimSerialization
		/// <summary>
		/// Returns a "valid Ifc string" representation of this instance, i.e. :
		/// 
		/// "id= IFCHUMIDIFIERTYPE(globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10);"
		/// </summary>
		/// <returns>Ifc string</returns>
		public override String ToString()
		{
			// Attribute order must match the reading order in TryHumidifierTypeFromIfcString, or a
			// written line will not read back into the same instance. Select-typed attributes need
			// the database, because their referenced value is written inline.
			return string.Concat(ImportIO.ToIfcString(IfcId) + "= IFCHUMIDIFIERTYPE(",
global::ImportIO.ToIfcString(GlobalId),",",
ImportIO.ToIfcString(OwnerHistory),",",
ImportIO.SelectToIfcString(Name, Database),",",
ImportIO.SelectToIfcString(Description, Database),",",
ImportIO.SelectToIfcString(ApplicableOccurrence, Database),",",
ImportIO.ToIfcString(HasPropertySets),",",
ImportIO.ToIfcString(RepresentationMaps),",",
ImportIO.SelectToIfcString(Tag, Database),",",
ImportIO.SelectToIfcString(ElementType, Database),",",
ImportIO.ToIfcString(PredefinedType), ");");
		}
		#endregion

		#region IIfcBase interfaces
		/// <summary>
		/// Report all referenced IfcId of this instance.
		/// </summary>
		/// <returns>Referenced IfcId list</returns>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// This type adds no references beyond its base, because PredefinedType is an enum, not
			// an id.
			foreach( IfcId id in base.ReferencedIfcIds() ) yield return id;		}

		/// <summary>
		/// Add a copy of this instance to the other database, by using the map values already known, and extend it with the other ones.
		/// </summary>
		/// <param name="map">Map from this database ids to the other database ids.</param>
		/// <param name="other">Other IfcDatabase to add a copy to.</param>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id-valued attribute is remapped through map into the other database's id
			// space. GlobalId and PredefinedType are plain values and are copied as they are.
			IfcId newid = IfcId.IfcIdCopy(map);
			Entry<IfcId> newownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> newname_3 = Name.IfcIdCopy(map);
			Entry<IfcId> newdescription_4 = Description.IfcIdCopy(map);
			Entry<IfcId> newapplicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> newhasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> newrepresentationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> newtag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> newelementType_9 = ElementType.IfcIdCopy(map);
			// The public constructor adds the copy to other, so the local variable is not needed
			// afterwards.
			IfcHumidifierType newcopy = new IfcHumidifierType(other, newid, GlobalId, newownerHistory_2, newname_3, newdescription_4, newapplicableOccurrence_5, newhasPropertySets_6, newrepresentationMaps_7, newtag_8, newelementType_9, PredefinedType);
		}

		/// <summary>
		/// Compare this entity to an other entity, and verify if they share same values.
		/// </summary>
		/// <param name="item">Other entity to compare with.</param>
		/// <returns>True if both entities have same values, otherwise False.</returns>
		public override bool SameData(IIfcBase item)
		{
			if (item is null)
				return false;
			if ( !(item is IfcHumidifierType casted_item) )
				return false;
			// SameData adds the identity fields that SameContent leaves out. Two instances with
			// the same content but different GUIDs are equal in content yet different in data.
			if (!( GlobalId == casted_item.GlobalId ))		    	return false;
			if (!( OwnerHistory == casted_item.OwnerHistory ))		    	return false;
			return SameContent(casted_item);

		}

		/// <summary>
		/// Compare this entity to an other entity, and verify if they share same contents : * are both entities of same type ? * does both entities have same attribute values ?
		/// </summary>
		/// <param name="item">Other entity to compare with.</param>
		/// <returns>True if both entities have same contents, otherwise False.</returns>
		public override bool SameContent(IIfcBase item)
		{
			if (item is null)
				return false;
			if ( !(item is IfcHumidifierType casted_item) )
				return false;
			if (!( Name == casted_item.Name ))		    	return false;
			if (!( Description == casted_item.Description ))		    	return false;
			if (!( ApplicableOccurrence == casted_item.ApplicableOccurrence ))		    	return false;
			// HasPropertySets is compared as a set, where order does not matter, while
			// RepresentationMaps is compared in order. The same rule is used in the content hash
			// and the deep hash, which keeps equal contents hashing the same.
			if (!( HasPropertySets.ContentEqualsExpressSet(casted_item.HasPropertySets) ))		    	return false;
			if (!( RepresentationMaps.ContentEquals(casted_item.RepresentationMaps) ))		    	return false;
			if (!( Tag == casted_item.Tag ))		    	return false;
			if (!( ElementType == casted_item.ElementType ))		    	return false;
			if (!( PredefinedType == casted_item.PredefinedType ))		    	return false;
			return true;
		}
		#endregion

		#region Content hash
		/// <summary>
		/// Any change to what is compared in SameContent must be mirrored here. Otherwise instances
		/// that compare equal could hash apart, and duplicates would be missed.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcHumidifierTypeEnum> predefinedType_10)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add( crc, name_3 );
			ImportIO.Add( crc, description_4 );
			ImportIO.Add( crc, applicableOccurrence_5 );
			ImportExtensions.AddExpressSet( crc, hasPropertySets_6 );
			ImportExtensions.Add( crc, representationMaps_7 );
			ImportIO.Add( crc, tag_8 );
			ImportIO.Add( crc, elementType_9 );
			// The presence flag is added before the value, so an unset entry and a set entry with
			// the same underlying byte still hash differently. The value is added only when
			// present, because unset entries may carry any leftover value.
			crc.Add( (byte)predefinedType_10.Data );
			if (predefinedType_10.Data == DataEntry.Value)
				crc.Add( (byte)predefinedType_10.Value);
			// Inverse is taken as the final CRC value. Every hash in this class ends the same way,
			// so they stay comparable.
			return crc.Inverse;
		}
		#endregion
		
		#region IIfcBaseDeep interfaces
		/// <summary>
		/// This type attaches itself to no other instance, so it never acts as an add-on in deep
		/// comparison.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) 
		{
			Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
			crc.Add( (byte)PredefinedType.Data );
			if (PredefinedType.Data == DataEntry.Value)
				crc.Add( (byte)PredefinedType.Value);
			// Add-ons attached to this instance (for example, properties pointing at it) are
			// folded into its hash as an unordered set. This lets two structurally equal objects
			// with equal add-ons hash alike. A missing dictionary or a missing entry is treated as
			// no add-ons.
			List<IfcId> thisAddOns = addOns is null ? null : addOns.TryGetValue(IfcId, out List<IfcId> thisAddOnsValues) ? thisAddOnsValues : null;
			crc.Add( SharedDeepComparison.DeepHashExpressSet( Database, thisAddOns, addOns, true ) );
			return crc.Inverse;
		}
		/// <summary>
		/// Deep equality follows references into each instance's own database rather than comparing
		/// raw ids. This lets instances from two different databases be compared. The field order
		/// and the set-versus-list choices match DeepHash.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) 
		{
			if (item is null) return false;
			if ( !(item is IfcHumidifierType casted_item) ) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, casted_item.Database, casted_item.Name, itemAddOns))	return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, casted_item.Database, casted_item.Description, itemAddOns))	return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, casted_item.Database, casted_item.ApplicableOccurrence, itemAddOns))	return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, casted_item.Database, casted_item.HasPropertySets, itemAddOns))	return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, casted_item.Database, casted_item.RepresentationMaps, itemAddOns))	return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, casted_item.Database, casted_item.Tag, itemAddOns))	return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, casted_item.Database, casted_item.ElementType, itemAddOns))	return false;
			// The enum has no references, so plain entry equality is enough here.
			if (PredefinedType != casted_item.PredefinedType)	return false;
			List<IfcId> thisAddOns_ = thisAddOns is null ? null : thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOns__Values) ? thisAddOns__Values : null;
			List<IfcId> itemAddOns_ = itemAddOns is null ? null : itemAddOns.TryGetValue(casted_item.IfcId, out List<IfcId> itemAddOns_Values) ? itemAddOns_Values : null;
			// Each side looks up its add-ons by its own id in its own dictionary, because the same
			// entity can have different ids in the two databases.
			return SharedDeepComparison.DeepEqualsExpressSet( Database, thisAddOns_, thisAddOns, casted_item.Database, itemAddOns_, itemAddOns, true );
		}
		#endregion
		#region IIfcBase interface

		public override IfcClassId ClassId() => IfcClassId.IfcHumidifierType;
		#endregion
	}
}
