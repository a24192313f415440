/*
 * Represents one IFC2x3 construction equipment resource held in an IfcDatabase. It can parse the
 * record from a list of STEP attribute strings, write it back as a STEP line, copy it into another
 * database through an id map, and compare or hash it. The public constructor computes a CRC32
 * content hash and hands it to the base through the private constructor. It then calls
 * AddToDatabase, so every object built this way, by Spawn, by parsing or by copying, is registered
 * on creation. SameData and SameContent compare stored values directly, while DeepHash and
 * DeepEquals follow referenced ids through the database and also cover the add-on lists keyed by
 * this object's id.
 */
using System ;
using System.Collections.Generic ;
using System.Linq ;
using Obtevia ;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Declares no attributes of its own: every stored value lives in IfcConstructionResource, and
	/// this class supplies the class id, the STEP keyword and the per-type parsing, comparison and
	/// hashing.
	/// </summary>
	public sealed class IfcConstructionEquipmentResource : IfcConstructionResource
	{
		
		public override IfcClassId ClassId ()
		{
			return IfcClassId.IfcConstructionEquipmentResource ;
		}
		
		/// <summary>
		/// The content hash is computed from the arguments before the base constructor runs.
		/// AddToDatabase runs only after the base has stored every attribute. Because of that
		/// registration, callers such as AddCopyTo can discard the result of new.
		/// </summary>
		public IfcConstructionEquipmentResource ( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> resourceIdentifier_6, Entry<IfcId> resourceGroup_7, Entry<IfcResourceConsumptionEnum> resourceConsumption_8, Entry<IfcId> baseQuantity_9 )  : this ( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9, ComputeContentHash ( name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9 ) )
		{
			AddToDatabase () ;
		}
		
		/// <summary>
		/// Exists only to pass the precomputed contentHash to the base; it does not register the
		/// object.
		/// </summary>
		IfcConstructionEquipmentResource ( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> resourceIdentifier_6, Entry<IfcId> resourceGroup_7, Entry<IfcResourceConsumptionEnum> resourceConsumption_8, Entry<IfcId> baseQuantity_9, uint contentHash )  : base ( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9, contentHash )
		{
		}
		
		/// <summary>
		/// Throws if db already maps globalId_1 to an id, so a GlobalId is never added twice.
		/// Otherwise the new id is one above the current maximum: with a highest id of 40 the
		/// object gets 41.
		/// </summary>
		public static IfcConstructionEquipmentResource Spawn ( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> resourceIdentifier_6, Entry<IfcId> resourceGroup_7, Entry<IfcResourceConsumptionEnum> resourceConsumption_8, Entry<IfcId> baseQuantity_9 )
		{
			if ( db.GetIfcIdForGuid ( globalId_1 ) . HasValue )
			{
				throw new Exception ( "IfcConstructionEquipmentResource.Spawn : database already contains guid " + globalId_1.IfcGuid ) ;
			}
			return new IfcConstructionEquipmentResource ( db, new IfcId ( db.MaxIfcId () + 1 ), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9 ) ;
		}

		/// <summary>
		/// data holds the STEP attributes in order. Index 0 is not read here because the GlobalId
		/// arrives separately as globalId_1, so parsing starts at index 1. A bad attribute is
		/// logged, replaced with a null entry and clears ok, but parsing continues. The caller
		/// therefore always gets an object, together with the flag.
		/// </summary>
		public static (bool, IfcBase) TryConstructionEquipmentResourceFromIfcString ( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
		{
			bool ok = true ;
			string str ;
			// Missing trailing attributes read as "$", the STEP null. With only 5 strings, indexes
			// 5 to 8 all fall back to "$".
			str = ( 1 < data.Count ) ? data [ 1 ] : "$" ;
			Entry<IfcId> ownerHistory_2 ;
			if ( ! ImportIO.TryFromIfcString ( str, out ownerHistory_2 ) )
			{
				ok = false ;
				Messages.Handle ( Messages.Type.Error, "IfcConstructionEquipmentResource " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + str ) ;
				ownerHistory_2 = new Entry<IfcId> ( DataEntry.Null, NotIfc.IfcId.Null ) ;
			}
			str = ( 2 < data.Count ) ? data [ 2 ] : "$" ;
			Entry<IfcId> name_3 ;
			if ( ! ImportIO.TryFromIfcString ( str, out name_3 ) )
			{
				ok = false ;
				Messages.Handle ( Messages.Type.Error, "IfcConstructionEquipmentResource " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + str ) ;
				name_3 = new Entry<IfcId> ( DataEntry.Null, NotIfc.IfcId.Null ) ;
			}
			str = ( 3 < data.Count ) ? data [ 3 ] : "$" ;
			Entry<IfcId> description_4 ;
			if ( ! ImportIO.TryFromIfcString ( str, out description_4 ) )
			{
				ok = false ;
				Messages.Handle ( Messages.Type.Error, "IfcConstructionEquipmentResource " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + str ) ;
				description_4 = new Entry<IfcId> ( DataEntry.Null, NotIfc.IfcId.Null ) ;
			}
			str = ( 4 < data.Count ) ? data [ 4 ] : "$" ;
			Entry<IfcId> objectType_5 ;
			if ( ! ImportIO.TryFromIfcString ( str, out objectType_5 ) )
			{
				ok = false ;
				Messages.Handle ( Messages.Type.Error, "IfcConstructionEquipmentResource " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + str ) ;
				objectType_5 = new Entry<IfcId> ( DataEntry.Null, NotIfc.IfcId.Null ) ;
			}
			str = ( 5 < data.Count ) ? data [ 5 ] : "$" ;
			Entry<IfcId> resourceIdentifier_6 ;
			if ( ! ImportIO.TryFromIfcString ( str, out resourceIdentifier_6 ) )
			{
				ok = false ;
				Messages.Handle ( Messages.Type.Error, "IfcConstructionEquipmentResource " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + str ) ;
				resourceIdentifier_6 = new Entry<IfcId> ( DataEntry.Null, NotIfc.IfcId.Null ) ;
			}
			str = ( 6 < data.Count ) ? data [ 6 ] : "$" ;
			Entry<IfcId> resourceGroup_7 ;
			if ( ! ImportIO.TryFromIfcString ( str, out resourceGroup_7 ) )
			{
				ok = false ;
				Messages.Handle ( Messages.Type.Error, "IfcConstructionEquipmentResource " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + str ) ;
				resourceGroup_7 = new Entry<IfcId> ( DataEntry.Null, NotIfc.IfcId.Null ) ;
			}
			str = ( 7 < data.Count ) ? data [ 7 ] : "$" ;
			Entry<IfcResourceConsumptionEnum> resourceConsumption_8 ;
			if ( ! ImportIO.TryFromIfcString ( str, out resourceConsumption_8 ) )
			{
				ok = false ;
				Messages.Handle ( Messages.Type.Error, "IfcConstructionEquipmentResource " + id.ToIfcString () + " : Cannot parse Entry<Ifc2x3.IfcResourceConsumptionEnum> from " + str ) ;
				// The enum fallback pairs the null flag with the enum's own NULL member rather
				// than a default id.
				resourceConsumption_8 = new Entry<IfcResourceConsumptionEnum> ( DataEntry.Null, IfcResourceConsumptionEnum.NULL ) ;
			}
			str = ( 8 < data.Count ) ? data [ 8 ] : "$" ;
			Entry<IfcId> baseQuantity_9 ;
			if ( ! ImportIO.TryFromIfcString ( str, out baseQuantity_9 ) )
			{
				ok = false ;
				Messages.Handle ( Messages.Type.Error, "IfcConstructionEquipmentResource " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + str ) ;
				baseQuantity_9 = new Entry<IfcId> ( DataEntry.Null, NotIfc.IfcId.Null ) ;
			}
			
			// Goes through the public constructor, so the object is added to database even when ok
			// is false.
			return ( ok, new IfcConstructionEquipmentResource ( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9 ) ) ;
		}

		/// <summary>
		/// Writes the attributes in STEP order. Name through ResourceGroup are written with
		/// SelectToIfcString against Database, while OwnerHistory, ResourceConsumption and
		/// BaseQuantity are written directly.
		/// </summary>
		public override string ToString ()
		{
			return IfcId.ToIfcString () + "= IFCCONSTRUCTIONEQUIPMENTRESOURCE("
				+ GlobalId.ToIfcString ()
				+ "," + OwnerHistory.ToIfcString ()
				+ "," + Name.SelectToIfcString ( Database )
				+ "," + Description.SelectToIfcString ( Database )
				+ "," + ObjectType.SelectToIfcString ( Database )
				+ "," + ResourceIdentifier.SelectToIfcString ( Database )
				+ "," + ResourceGroup.SelectToIfcString ( Database )
				+ "," + ResourceConsumption.ToIfcString ()
				+ "," + BaseQuantity.ToIfcString ()
				+ ");" ;
		}
		
		/// <summary>
		/// Adds no ids beyond the base's, since this class holds no id-bearing attribute of its
		/// own.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds ()
		{
			return base.ReferencedIfcIds () ;
		}
		
		/// <summary>
		/// The object's own id and every id-bearing attribute are translated through map before the
		/// copy is built in other. GlobalId and the enum are carried over as they are. Nothing is
		/// returned; the constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo ( Dictionary<IfcId, IfcId> map, IfcDatabase other )
		{
			var id = this.IfcId.IfcIdCopy ( map ) ;
			var ownerHistory = OwnerHistory.IfcIdCopy ( map ) ;
			var name = Name.IfcIdCopy ( map ) ;
			var description = Description.IfcIdCopy ( map ) ;
			var objectType = ObjectType.IfcIdCopy ( map ) ;
			var resourceIdentifier = ResourceIdentifier.IfcIdCopy ( map ) ;
			var resourceGroup = ResourceGroup.IfcIdCopy ( map ) ;
			var baseQuantity = BaseQuantity.IfcIdCopy ( map ) ;
			new IfcConstructionEquipmentResource ( other, id, GlobalId, ownerHistory, name, description, objectType, resourceIdentifier, resourceGroup, ResourceConsumption, baseQuantity ) ;
		}
		
		/// <summary>
		/// True only for the same class with an equal GlobalId and OwnerHistory whose content also
		/// matches by SameContent.
		/// </summary>
		public override bool SameData ( IIfcBase item )
		{
			if ( item != null )
			{
				if ( item is IfcConstructionEquipmentResource o )
				{
					if ( GlobalId == o.GlobalId )
					{
						if ( OwnerHistory == o.OwnerHistory )
						{
							return SameContent ( o ) ;
						}
					}
				}
			}
			return false ;
		}
		
		/// <summary>
		/// Compares exactly the seven attributes the content hash covers, leaving out GlobalId and
		/// OwnerHistory. Two records that differ only in identity therefore have the same content.
		/// </summary>
		public override bool SameContent ( IIfcBase item )
		{
			if ( item != null )
			{
				if ( item is IfcConstructionEquipmentResource o )
				{
					if ( Name == o.Name )
					{
						if ( Description == o.Description )
						{
							if ( ObjectType == o.ObjectType )
							{
								if ( ResourceIdentifier == o.ResourceIdentifier )
								{
									if ( ResourceGroup == o.ResourceGroup )
									{
										if ( ResourceConsumption == o.ResourceConsumption )
										{
											if ( BaseQuantity == o.BaseQuantity )
											{
												return true ;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return false ;
		}

		/// <summary>
		/// Feeds the attributes into a CRC32 in a fixed order and returns the inverted value. The
		/// enum adds its presence byte and, only when it holds a value, its value byte, so a null
		/// entry hashes differently from a set one.
		/// </summary>
		static uint ComputeContentHash ( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> resourceIdentifier_6, Entry<IfcId> resourceGroup_7, Entry<IfcResourceConsumptionEnum> resourceConsumption_8, Entry<IfcId> baseQuantity_9 )
		{
			Crc32 crc = new Crc32 () ;
			crc.Add ( name_3 ) ;
			crc.Add ( description_4 ) ;
			crc.Add ( objectType_5 ) ;
			crc.Add ( resourceIdentifier_6 ) ;
			crc.Add ( resourceGroup_7 ) ;
			crc.Add ( (byte) resourceConsumption_8.Data ) ;
			if ( resourceConsumption_8.Data == DataEntry.Value )
			{
				crc.Add ( (byte) resourceConsumption_8.Value ) ;
			}
			crc.Add ( baseQuantity_9 ) ;
			return crc.Inverse ;
		}
		
		/// <summary>
		/// Returns no ids, so this object is an add-on to nothing.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo ()
		{
			return Enumerable.Empty<IfcId> () ;
		}
		
		/// <summary>
		/// Unlike ComputeContentHash, referenced attributes are hashed by following them into
		/// Database. Objects pointing at equal data under different ids can therefore hash alike.
		/// The add-ons recorded for this id are hashed as an EXPRESS set and mixed in last.
		/// </summary>
		public override uint DeepHash ( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
		{
			Crc32 crc ;
			crc = new Crc32 () ;
			crc.AddDeepHash ( Database, Name, addOns ) ;
			crc.AddDeepHash ( Database, Description, addOns ) ;
			crc.AddDeepHash ( Database, ObjectType, addOns ) ;
			crc.AddDeepHash ( Database, ResourceIdentifier, addOns ) ;
			crc.AddDeepHash ( Database, ResourceGroup, addOns ) ;
			crc.Add ( (byte) ResourceConsumption.Data ) ;
			if ( ResourceConsumption.Data == DataEntry.Value )
			{
				crc.Add ( (byte) ResourceConsumption.Value ) ;
			}
			crc.AddDeepHash ( Database, BaseQuantity, addOns ) ;
			List<IfcId> addOnList ;
			// A null map and a missing key both give a null list, which is still passed on to the
			// set hash.
			addOnList = addOns != null && addOns.TryGetValue ( IfcId, out List<IfcId> al ) ? al : null ;
			crc.Add ( SharedDeepComparison.DeepHashExpressSet ( Database, addOnList, addOns, true ) ) ;
			return crc.Inverse ;
		}
		
		/// <summary>
		/// Checks attributes in the same order as DeepHash and returns false at the first
		/// difference. The enum is compared by value because it references nothing. Each add-on
		/// list is looked up by its own object's id in its own map, since the two objects may
		/// belong to different databases.
		/// </summary>
		public override bool DeepEquals ( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
		{
			if ( item == null )
				return false ;
			if ( item is IfcConstructionEquipmentResource o )
			{
				if ( ! ImportDeepComparison.DeepEquals ( Database, Name, thisAddOns, o.Database, o.Name, itemAddOns ) )
				{
					return false ;
				}
				if ( ! ImportDeepComparison.DeepEquals ( Database, Description, thisAddOns, o.Database, o.Description, itemAddOns ) )
				{
					return false ;
				}
				if ( ! ImportDeepComparison.DeepEquals ( Database, ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns ) )
				{
					return false ;
				}
				if ( ! ImportDeepComparison.DeepEquals ( Database, ResourceIdentifier, thisAddOns, o.Database, o.ResourceIdentifier, itemAddOns ) )
				{
					return false ;
				}
				if ( ! ImportDeepComparison.DeepEquals ( Database, ResourceGroup, thisAddOns, o.Database, o.ResourceGroup, itemAddOns ) )
				{
					return false ;
				}
				if ( ResourceConsumption != o.ResourceConsumption )
				{
					return false ;
				}
				if ( ! ImportDeepComparison.DeepEquals ( Database, BaseQuantity, thisAddOns, o.Database, o.BaseQuantity, itemAddOns ) )
				{
					return false ;
				}
				List<IfcId> addOnList, otherAddOnList ;
				addOnList = thisAddOns != null && thisAddOns.TryGetValue ( IfcId, out List<IfcId> al ) ? al : null ;
				otherAddOnList = itemAddOns != null && itemAddOns.TryGetValue ( o.IfcId, out List<IfcId> ol ) ? ol : null ;
				return SharedDeepComparison.DeepEqualsExpressSet ( Database, addOnList, thisAddOns, o.Database, otherAddOnList, itemAddOns, true ) ;
			}
			return false ;
		}
	}
}
