/*
 * Represents one IFC2x3 construction material resource held in an IfcDatabase. It stores the
 * construction resource attributes in the base and adds two of its own: a set of supplier ids and
 * a usage ratio. Objects come from Spawn, from parsing STEP attribute strings, or from AddCopyTo.
 * All three go through the public constructor, which hashes the content and registers the object.
 * Output, reference listing, copying, shallow comparison and deep hashing and comparison all
 * extend the base attribute list with Suppliers and UsageRatio. Suppliers is always treated as an
 * EXPRESS set, while UsageRatio is compared and hashed as a plain value.
 */
using System ;
using System.Collections.Generic ;
using System.Linq ;
using System.Collections.ObjectModel ;
using Obtevia ;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcConstructionMaterialResource : IfcConstructionResource
	{
		/// <summary>
		/// When Data is Value the collection can still be null or contain null ids;
		/// ReferencedIfcIds skips both. It is compared and hashed as a set, not as a sequence.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> Suppliers ;
		/// <summary>
		/// Compared with == and hashed by value, never followed through the database. A parse
		/// failure leaves it null-flagged with 0.
		/// </summary>
		public readonly Entry<double> UsageRatio ;
		
		public override IfcClassId ClassId ()
		{
			return IfcClassId.IfcConstructionMaterialResource ;
		}
		
		/// <summary>
		/// The content hash here also covers Suppliers and UsageRatio. This constructor's
		/// AddToDatabase runs after the private constructor's body, so both fields are set before
		/// the object is registered.
		/// </summary>
		public IfcConstructionMaterialResource ( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> resourceIdentifier_6, Entry<IfcId> resourceGroup_7, Entry<IfcResourceConsumptionEnum> resourceConsumption_8, Entry<IfcId> baseQuantity_9, Entry<ReadOnlyCollection<IfcId>> suppliers_10, Entry<double> usageRatio_11 )  : this ( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9, suppliers_10, usageRatio_11, ComputeContentHash ( name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9, suppliers_10, usageRatio_11 ) )
		{
			AddToDatabase () ;
		}
		
		/// <summary>
		/// The base stores the shared attributes first; only the two attributes of this class are
		/// assigned here.
		/// </summary>
		IfcConstructionMaterialResource ( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> resourceIdentifier_6, Entry<IfcId> resourceGroup_7, Entry<IfcResourceConsumptionEnum> resourceConsumption_8, Entry<IfcId> baseQuantity_9, Entry<ReadOnlyCollection<IfcId>> suppliers_10, Entry<double> usageRatio_11, uint contentHash )  : base ( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9, contentHash )
		{
			this.Suppliers = suppliers_10 ;
			this.UsageRatio = usageRatio_11 ;
		}
		
		/// <summary>
		/// Throws for a GlobalId already in db; otherwise the new id is MaxIfcId() + 1, for example
		/// 41 when the highest id is 40.
		/// </summary>
		public static IfcConstructionMaterialResource Spawn ( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> resourceIdentifier_6, Entry<IfcId> resourceGroup_7, Entry<IfcResourceConsumptionEnum> resourceConsumption_8, Entry<IfcId> baseQuantity_9, Entry<ReadOnlyCollection<IfcId>> suppliers_10, Entry<double> usageRatio_11 )
		{
			if ( db.GetIfcIdForGuid ( globalId_1 ) . HasValue )
			{
				throw new Exception ( "IfcConstructionMaterialResource.Spawn : database already contains guid " + globalId_1.IfcGuid ) ;
			}
			return new IfcConstructionMaterialResource ( db, new IfcId ( db.MaxIfcId () + 1 ), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9, suppliers_10, usageRatio_11 ) ;
		}

		/// <summary>
		/// Reads attributes from index 1, since the GlobalId is passed separately. Missing ones
		/// count as "$". Each failure is logged, replaced with a null entry and clears ok without
		/// stopping the parse. The object is built and registered in every case.
		/// </summary>
		public static (bool, IfcBase) TryConstructionMaterialResourceFromIfcString ( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
		{
			bool ok = true ;
			string str ;
			str = ( 1 < data.Count ) ? data [ 1 ] : "$" ;
			Entry<IfcId> ownerHistory_2 ;
			if ( ! ImportIO.TryFromIfcString ( str, out ownerHistory_2 ) )
			{
				ok = false ;
				Messages.Handle ( Messages.Type.Error, "IfcConstructionMaterialResource " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + str ) ;
				ownerHistory_2 = new Entry<IfcId> ( DataEntry.Null, NotIfc.IfcId.Null ) ;
			}
			str = ( 2 < data.Count ) ? data [ 2 ] : "$" ;
			Entry<IfcId> name_3 ;
			if ( ! ImportIO.TryFromIfcString ( str, out name_3 ) )
			{
				ok = false ;
				Messages.Handle ( Messages.Type.Error, "IfcConstructionMaterialResource " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + str ) ;
				name_3 = new Entry<IfcId> ( DataEntry.Null, NotIfc.IfcId.Null ) ;
			}
			str = ( 3 < data.Count ) ? data [ 3 ] : "$" ;
			Entry<IfcId> description_4 ;
			if ( ! ImportIO.TryFromIfcString ( str, out description_4 ) )
			{
				ok = false ;
				Messages.Handle ( Messages.Type.Error, "IfcConstructionMaterialResource " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + str ) ;
				description_4 = new Entry<IfcId> ( DataEntry.Null, NotIfc.IfcId.Null ) ;
			}
			str = ( 4 < data.Count ) ? data [ 4 ] : "$" ;
			Entry<IfcId> objectType_5 ;
			if ( ! ImportIO.TryFromIfcString ( str, out objectType_5 ) )
			{
				ok = false ;
				Messages.Handle ( Messages.Type.Error, "IfcConstructionMaterialResource " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + str ) ;
				objectType_5 = new Entry<IfcId> ( DataEntry.Null, NotIfc.IfcId.Null ) ;
			}
			str = ( 5 < data.Count ) ? data [ 5 ] : "$" ;
			Entry<IfcId> resourceIdentifier_6 ;
			if ( ! ImportIO.TryFromIfcString ( str, out resourceIdentifier_6 ) )
			{
				ok = false ;
				Messages.Handle ( Messages.Type.Error, "IfcConstructionMaterialResource " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + str ) ;
				resourceIdentifier_6 = new Entry<IfcId> ( DataEntry.Null, NotIfc.IfcId.Null ) ;
			}
			str = ( 6 < data.Count ) ? data [ 6 ] : "$" ;
			Entry<IfcId> resourceGroup_7 ;
			if ( ! ImportIO.TryFromIfcString ( str, out resourceGroup_7 ) )
			{
				ok = false ;
				Messages.Handle ( Messages.Type.Error, "IfcConstructionMaterialResource " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + str ) ;
				resourceGroup_7 = new Entry<IfcId> ( DataEntry.Null, NotIfc.IfcId.Null ) ;
			}
			str = ( 7 < data.Count ) ? data [ 7 ] : "$" ;
			Entry<IfcResourceConsumptionEnum> resourceConsumption_8 ;
			if ( ! ImportIO.TryFromIfcString ( str, out resourceConsumption_8 ) )
			{
				ok = false ;
				Messages.Handle ( Messages.Type.Error, "IfcConstructionMaterialResource " + id.ToIfcString () + " : Cannot parse Entry<Ifc2x3.IfcResourceConsumptionEnum> from " + str ) ;
				resourceConsumption_8 = new Entry<IfcResourceConsumptionEnum> ( DataEntry.Null, IfcResourceConsumptionEnum.NULL ) ;
			}
			str = ( 8 < data.Count ) ? data [ 8 ] : "$" ;
			Entry<IfcId> baseQuantity_9 ;
			if ( ! ImportIO.TryFromIfcString ( str, out baseQuantity_9 ) )
			{
				ok = false ;
				Messages.Handle ( Messages.Type.Error, "IfcConstructionMaterialResource " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + str ) ;
				baseQuantity_9 = new Entry<IfcId> ( DataEntry.Null, NotIfc.IfcId.Null ) ;
			}
			str = ( 9 < data.Count ) ? data [ 9 ] : "$" ;
			Entry<ReadOnlyCollection<IfcId>> suppliers_10 ;
			// Suppliers is the only attribute parsed with the database at hand, through
			// TrySelectFromIfcString.
			if ( ! ImportIO.TrySelectFromIfcString ( str, database, out suppliers_10 ) )
			{
				ok = false ;
				Messages.Handle ( Messages.Type.Error, "IfcConstructionMaterialResource " + id.ToIfcString () + " : Cannot parse Entry<SELECT (IfcId)> from " + str ) ;
				// The fallback pairs the null flag with a shared empty collection rather than a
				// null reference.
				suppliers_10 = new Entry<ReadOnlyCollection<IfcId>> ( DataEntry.Null, ImportIO.EmptyIfcIdCollection ) ;
			}
			str = ( 10 < data.Count ) ? data [ 10 ] : "$" ;
			Entry<double> usageRatio_11 ;
			if ( ! ImportIO.TryFromIfcString ( str, out usageRatio_11 ) )
			{
				ok = false ;
				Messages.Handle ( Messages.Type.Error, "IfcConstructionMaterialResource " + id.ToIfcString () + " : Cannot parse Entry<double> from " + str ) ;
				usageRatio_11 = new Entry<double> ( DataEntry.Null, 0 ) ;
			}
			
			// Reached even after failures, so a partly parsed object still enters database and ok
			// tells the caller.
			return ( ok, new IfcConstructionMaterialResource ( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9, suppliers_10, usageRatio_11 ) ) ;
		}

		/// <summary>
		/// Appends Suppliers and UsageRatio after the base attributes, in STEP order.
		/// </summary>
		public override string ToString ()
		{
			return IfcId.ToIfcString () + "= IFCCONSTRUCTIONMATERIALRESOURCE("
				+ GlobalId.ToIfcString ()
				+ "," + OwnerHistory.ToIfcString ()
				+ "," + Name.SelectToIfcString ( Database )
				+ "," + Description.SelectToIfcString ( Database )
				+ "," + ObjectType.SelectToIfcString ( Database )
				+ "," + ResourceIdentifier.SelectToIfcString ( Database )
				+ "," + ResourceGroup.SelectToIfcString ( Database )
				+ "," + ResourceConsumption.ToIfcString ()
				+ "," + BaseQuantity.ToIfcString ()
				+ "," + Suppliers.SelectToIfcString ( Database )
				+ "," + UsageRatio.ToIfcString ()
				+ ");" ;
		}
		
		/// <summary>
		/// Yields ids lazily: the base ids first, then the suppliers. A null-flagged entry, a null
		/// collection or null ids in the set contribute nothing. For example, a set of three ids
		/// with one null id yields two.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds ()
		{
			foreach ( var id in base.ReferencedIfcIds () )
			{
				yield return id ;
			}
			if ( Suppliers.Data == DataEntry.Value && Suppliers.Value != null )
			{
				foreach ( var id in Suppliers.Value. Where ( id => ! id.IsNull ) )
				{
					yield return id ;
				}
			}
		}
		
		/// <summary>
		/// Translates the object's own id, the base references and the supplier set through map.
		/// GlobalId, the enum and UsageRatio are copied as they are. The constructor registers the
		/// copy in other.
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
			var suppliers = Suppliers.IfcIdCopy ( map ) ;
			new IfcConstructionMaterialResource ( other, id, GlobalId, ownerHistory, name, description, objectType, resourceIdentifier, resourceGroup, ResourceConsumption, baseQuantity, suppliers, UsageRatio ) ;
		}
		
		/// <summary>
		/// True only for the same class with an equal GlobalId and OwnerHistory and matching
		/// content.
		/// </summary>
		public override bool SameData ( IIfcBase item )
		{
			if ( item != null )
			{
				if ( item is IfcConstructionMaterialResource o )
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
		/// Checks the nine content attributes. Suppliers uses ContentEqualsExpressSet, a set
		/// comparison, where every other attribute uses ==.
		/// </summary>
		public override bool SameContent ( IIfcBase item )
		{
			if ( item != null )
			{
				if ( item is IfcConstructionMaterialResource o )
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
												if ( Suppliers.ContentEqualsExpressSet ( o.Suppliers ) )
												{
													if ( UsageRatio == o.UsageRatio )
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
				}
			}
			return false ;
		}

		/// <summary>
		/// Same scheme as the base attribute hash, with the supplier set added through
		/// AddExpressSet and the ratio added last.
		/// </summary>
		static uint ComputeContentHash ( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> resourceIdentifier_6, Entry<IfcId> resourceGroup_7, Entry<IfcResourceConsumptionEnum> resourceConsumption_8, Entry<IfcId> baseQuantity_9, Entry<ReadOnlyCollection<IfcId>> suppliers_10, Entry<double> usageRatio_11 )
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
			crc.AddExpressSet ( suppliers_10 ) ;
			crc.Add ( usageRatio_11 ) ;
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
		/// Referenced attributes and each supplier are hashed through Database rather than by raw
		/// id. The ratio and the enum go in by value, and this object's add-on set is mixed in
		/// last.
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
			crc.AddDeepHashExpressSet ( Database, Suppliers, addOns ) ;
			crc.Add ( UsageRatio ) ;
			List<IfcId> addOnList ;
			// A null map and a missing key both give a null add-on list.
			addOnList = addOns != null && addOns.TryGetValue ( IfcId, out List<IfcId> al ) ? al : null ;
			crc.Add ( SharedDeepComparison.DeepHashExpressSet ( Database, addOnList, addOns, true ) ) ;
			return crc.Inverse ;
		}
		
		/// <summary>
		/// Follows the same attribute order as DeepHash and stops at the first difference.
		/// Suppliers are matched as a deep set and UsageRatio by value. The add-on lists are then
		/// compared, each looked up by its own object's id in its own map.
		/// </summary>
		public override bool DeepEquals ( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
		{
			if ( item == null )
				return false ;
			if ( item is IfcConstructionMaterialResource o )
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
				if ( ! ImportDeepComparison.DeepEqualsExpressSet ( Database, Suppliers, thisAddOns, o.Database, o.Suppliers, itemAddOns ) )
				{
					return false ;
				}
				if ( UsageRatio != o.UsageRatio )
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
