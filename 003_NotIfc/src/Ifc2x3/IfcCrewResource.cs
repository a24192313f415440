/*
 * Represents a crew resource whose nine attributes are all held by the IfcConstructionResource
 * base; this class supplies construction, parsing, STEP output, copying, hashing and comparison
 * for them. Spawn registers a new entity only for a GlobalId the database does not yet hold, and
 * never reuses an existing one. The content hash, SameContent, DeepHash and DeepEquals cover Name
 * through BaseQuantity and leave out GlobalId and OwnerHistory. SameData checks those two before
 * calling SameContent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// IfcCrewResource defines a human resource used in construction for cost control and planning (scheduling) purposes.
	/// </summary>
	public sealed class IfcCrewResource : IfcConstructionResource
	{

		/// <summary>
		/// <para><strong>Partial constructor :</strong></para>
		/// <para><strong>AddToDatabase MUST be called !</strong></para>
		/// </summary>
		public sealed override IfcClassId ClassId() => IfcClassId.IfcCrewResource;
		/// <summary>
		/// The content hash takes only the seven attributes from name_3 to baseQuantity_9, so two
		/// resources differing only in GlobalId or OwnerHistory share a hash; the object registers
		/// itself immediately.
		/// </summary>
		public IfcCrewResource ( IfcDatabase database , IfcId id , Obtevia.QGuid globalId_1 , Entry<IfcId> ownerHistory_2 , Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> objectType_5 , Entry<IfcId> resourceIdentifier_6 , Entry<IfcId> resourceGroup_7 , Entry<IfcResourceConsumptionEnum> resourceConsumption_8 , Entry<IfcId> baseQuantity_9 ) : this ( database , id , globalId_1 , ownerHistory_2 , name_3 , description_4 , objectType_5 , resourceIdentifier_6 , resourceGroup_7 , resourceConsumption_8 , baseQuantity_9 , ComputeContentHash ( name_3 , description_4 , objectType_5 , resourceIdentifier_6 , resourceGroup_7 , resourceConsumption_8 , baseQuantity_9 )) { AddToDatabase () ; }
		/// <summary>
		/// Adds no state of its own: every attribute and the hash go to the base class, and nothing
		/// is registered here.
		/// </summary>
		IfcCrewResource ( IfcDatabase database , IfcId id , Obtevia.QGuid globalId_1 , Entry<IfcId> ownerHistory_2 , Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> objectType_5 , Entry<IfcId> resourceIdentifier_6 , Entry<IfcId> resourceGroup_7 , Entry<IfcResourceConsumptionEnum> resourceConsumption_8 , Entry<IfcId> baseQuantity_9 , uint contentHash ) 
		: base ( database , id , globalId_1 , ownerHistory_2 , name_3 , description_4 , objectType_5 , resourceIdentifier_6 , resourceGroup_7 , resourceConsumption_8 , baseQuantity_9 , contentHash )
		{
		}
		public static IfcCrewResource Spawn ( IfcDatabase db , Obtevia.QGuid globalId_1 , Entry<IfcId> ownerHistory_2 , Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> objectType_5 , Entry<IfcId> resourceIdentifier_6 , Entry<IfcId> resourceGroup_7 , Entry<IfcResourceConsumptionEnum> resourceConsumption_8 , Entry<IfcId> baseQuantity_9 )
		{
			// A GlobalId already known to db makes Spawn throw instead of returning the existing
			// entity; identity rests on the guid, and no content lookup is done.
			if ( db.GetIfcIdForGuid ( globalId_1 ) != null ) throw new Exception ( $"IfcCrewResource.Spawn : database already contains guid {globalId_1.IfcGuid}" ) ;
			// The new id is MaxIfcId() + 1, and the public constructor registers the entity, so
			// the caller need not call AddToDatabase.
			return new IfcCrewResource ( db , new IfcId ( db.MaxIfcId () + 1 ) , globalId_1 , ownerHistory_2 , name_3 , description_4 , objectType_5 , resourceIdentifier_6 , resourceGroup_7 , resourceConsumption_8 , baseQuantity_9 ) ;
		}
		public static ( bool , IfcBase ) TryCrewResourceFromIfcString ( IfcDatabase database , IfcId id , Obtevia.QGuid globalId_1 , List<string> data )
		{
			var ok = true ;
			// Reading starts at data[1]: data[0] is not read here, since the GlobalId arrives
			// already parsed as globalId_1. Positions 1 to 8 map to OwnerHistory through
			// BaseQuantity, and a missing position is read as "$".
			var dataStr = 1 < data.Count ? data [ 1 ] : "$" ; ;
			Entry<IfcId> ownerHistory_2 ;
			if ( ! ImportIO.TryFromIfcString ( dataStr , out ownerHistory_2 ) )
			{
				// Each failure clears ok, logs the entity id and raw text, and stores a Null
				// entry, so the remaining arguments are still parsed and reported.
				ok = false ;
				Obtevia.Messages.Handle ( Obtevia.Messages.Type.Error , $"IfcCrewResource {ImportIO.ToIfcString ( id )} : Cannot parse Entry<IfcId> from {dataStr}" ) ;
				ownerHistory_2 = new Entry<IfcId> ( DataEntry.Null , IfcId.Null ) ;
			}
			dataStr = 2 < data.Count ? data [ 2 ] : "$" ; ;
			Entry<IfcId> name_3 ;
			if ( ! ImportIO.TryFromIfcString ( dataStr , out name_3 ) )
			{
				ok = false ;
				Obtevia.Messages.Handle ( Obtevia.Messages.Type.Error , $"IfcCrewResource {ImportIO.ToIfcString ( id )} : Cannot parse Entry<IfcId> from {dataStr}" ) ;
				name_3 = new Entry<IfcId> ( DataEntry.Null , IfcId.Null ) ;
			}
			dataStr = 3 < data.Count ? data [ 3 ] : "$" ; ;
			Entry<IfcId> description_4 ;
			if ( ! ImportIO.TryFromIfcString ( dataStr , out description_4 ) )
			{
				ok = false ;
				Obtevia.Messages.Handle ( Obtevia.Messages.Type.Error , $"IfcCrewResource {ImportIO.ToIfcString ( id )} : Cannot parse Entry<IfcId> from {dataStr}" ) ;
				description_4 = new Entry<IfcId> ( DataEntry.Null , IfcId.Null ) ;
			}
			dataStr = 4 < data.Count ? data [ 4 ] : "$" ; ;
			Entry<IfcId> objectType_5 ;
			if ( ! ImportIO.TryFromIfcString ( dataStr , out objectType_5 ) )
			{
				ok = false ;
				Obtevia.Messages.Handle ( Obtevia.Messages.Type.Error , $"IfcCrewResource {ImportIO.ToIfcString ( id )} : Cannot parse Entry<IfcId> from {dataStr}" ) ;
				objectType_5 = new Entry<IfcId> ( DataEntry.Null , IfcId.Null ) ;
			}
			dataStr = 5 < data.Count ? data [ 5 ] : "$" ; ;
			Entry<IfcId> resourceIdentifier_6 ;
			if ( ! ImportIO.TryFromIfcString ( dataStr , out resourceIdentifier_6 ) )
			{
				ok = false ;
				Obtevia.Messages.Handle ( Obtevia.Messages.Type.Error , $"IfcCrewResource {ImportIO.ToIfcString ( id )} : Cannot parse Entry<IfcId> from {dataStr}" ) ;
				resourceIdentifier_6 = new Entry<IfcId> ( DataEntry.Null , IfcId.Null ) ;
			}
			dataStr = 6 < data.Count ? data [ 6 ] : "$" ; ;
			Entry<IfcId> resourceGroup_7 ;
			if ( ! ImportIO.TryFromIfcString ( dataStr , out resourceGroup_7 ) )
			{
				ok = false ;
				Obtevia.Messages.Handle ( Obtevia.Messages.Type.Error , $"IfcCrewResource {ImportIO.ToIfcString ( id )} : Cannot parse Entry<IfcId> from {dataStr}" ) ;
				resourceGroup_7 = new Entry<IfcId> ( DataEntry.Null , IfcId.Null ) ;
			}
			dataStr = 7 < data.Count ? data [ 7 ] : "$" ; ;
			Entry<IfcResourceConsumptionEnum> resourceConsumption_8 ;
			if ( ! ImportIO.TryFromIfcString ( dataStr , out resourceConsumption_8 ) )
			{
				ok = false ;
				Obtevia.Messages.Handle ( Obtevia.Messages.Type.Error , $"IfcCrewResource {ImportIO.ToIfcString ( id )} : Cannot parse Entry<Ifc2x3.IfcResourceConsumptionEnum> from {dataStr}" ) ;
				// The enum fallback carries IfcResourceConsumptionEnum.NULL as its placeholder.
				resourceConsumption_8 = new Entry<IfcResourceConsumptionEnum> ( DataEntry.Null , IfcResourceConsumptionEnum.NULL ) ;
			}
			dataStr = 8 < data.Count ? data [ 8 ] : "$" ; ;
			Entry<IfcId> baseQuantity_9 ;
			if ( ! ImportIO.TryFromIfcString ( dataStr , out baseQuantity_9 ) )
			{
				ok = false ;
				Obtevia.Messages.Handle ( Obtevia.Messages.Type.Error , $"IfcCrewResource {ImportIO.ToIfcString ( id )} : Cannot parse Entry<IfcId> from {dataStr}" ) ;
				baseQuantity_9 = new Entry<IfcId> ( DataEntry.Null , IfcId.Null ) ;
			}
			// Built and registered even when ok is false; the flag tells the caller whether any
			// argument was replaced by a Null entry.
			return ( ok , new IfcCrewResource ( database , id , globalId_1 , ownerHistory_2 , name_3 , description_4 , objectType_5 , resourceIdentifier_6 , resourceGroup_7 , resourceConsumption_8 , baseQuantity_9 ) ) ;
		}
		
		/// <summary>
		/// Writes GlobalId first, then the other eight attributes in parser order; Name,
		/// Description, ObjectType, ResourceIdentifier and ResourceGroup go through
		/// SelectToIfcString with the Database, while OwnerHistory and BaseQuantity use
		/// ToIfcString.
		/// </summary>
		public sealed override string ToString () => $"{ImportIO.ToIfcString ( IfcId )}= IFCCREWRESOURCE({(global::ImportIO.ToIfcString ( GlobalId ))},{ImportIO.ToIfcString ( OwnerHistory )},{ImportIO.SelectToIfcString ( Name , Database )},{ImportIO.SelectToIfcString ( Description , Database )},{ImportIO.SelectToIfcString ( ObjectType , Database )},{ImportIO.SelectToIfcString ( ResourceIdentifier , Database )},{ImportIO.SelectToIfcString ( ResourceGroup , Database )},{ImportIO.ToIfcString ( ResourceConsumption )},{ImportIO.ToIfcString ( BaseQuantity )});" ;
		/// <summary>
		/// Adds no references beyond those the base class reports.
		/// </summary>
		public sealed override IEnumerable<IfcId> ReferencedIfcIds () => base.ReferencedIfcIds () ;
		public sealed override void AddCopyTo ( Dictionary<IfcId,IfcId> map , IfcDatabase other )
		{
			// The entity id and all seven reference attributes are remapped through map; GlobalId
			// and ResourceConsumption are copied as they are, so the copy in other keeps the same
			// guid. The public constructor registers the copy.
			var newIfcId = SharedExtensions.IfcIdCopy ( IfcId , map ) ;
			var newOwnerHistory = OwnerHistory.IfcIdCopy ( map ) ;
			var newName = Name.IfcIdCopy ( map ) ;
			var newDescription = Description.IfcIdCopy ( map ) ;
			var newObjectType = ObjectType.IfcIdCopy ( map ) ;
			var newResourceIdentifier = ResourceIdentifier.IfcIdCopy ( map ) ;
			var newResourceGroup = ResourceGroup.IfcIdCopy ( map ) ;
			var newBaseQuantity = BaseQuantity.IfcIdCopy ( map ) ;
			var dummy = new IfcCrewResource ( other , newIfcId , GlobalId , newOwnerHistory , newName , newDescription , newObjectType , newResourceIdentifier , newResourceGroup , ResourceConsumption , newBaseQuantity ) ;
		}
		public override bool SameData ( IIfcBase item )
		{
            // Requires equal GlobalId and OwnerHistory before delegating to SameContent for the
            // remaining seven attributes.
            if ( item != null )
                if ( item is IfcCrewResource aux )
				if ( this.GlobalId == aux.GlobalId )
				if ( this.OwnerHistory == aux.OwnerHistory )
					return SameContent ( aux ) ;
            return false ;
		}
		public sealed override bool SameContent ( IIfcBase item )
		{
            // Compares the seven hashed attributes; references are compared as ids, not by what
            // they point to.
            if ( item != null )
                if ( item is IfcCrewResource aux )
				if ( this.Name == aux.Name )
				if ( this.Description == aux.Description )
				if ( this.ObjectType == aux.ObjectType )
				if ( this.ResourceIdentifier == aux.ResourceIdentifier )
				if ( this.ResourceGroup == aux.ResourceGroup )
				if ( this.ResourceConsumption == aux.ResourceConsumption )
				if( this.BaseQuantity == aux.BaseQuantity )
                    return true ;
            return false ;
		}
		/// <summary>
		/// Takes the same inputs as the constructor's hash, without GlobalId and OwnerHistory;
		/// ResourceConsumption adds its Data byte plus its value byte only when the state is Value.
		/// </summary>
		static uint ComputeContentHash ( Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> objectType_5 , Entry<IfcId> resourceIdentifier_6 , Entry<IfcId> resourceGroup_7 , Entry<IfcResourceConsumptionEnum> resourceConsumption_8 , Entry<IfcId> baseQuantity_9 )
		{
			var crc32 = new Obtevia.Crc32 () ;
			crc32.Add ( name_3 ) ;
			crc32.Add ( description_4 ) ;
			crc32.Add ( objectType_5 ) ;
			crc32.Add ( resourceIdentifier_6 ) ;
			crc32.Add ( resourceGroup_7 ) ;
			crc32.Add ( ( byte ) resourceConsumption_8.Data ) ;
			if ( resourceConsumption_8.Data == DataEntry.Value )
				crc32.Add ( ( byte ) resourceConsumption_8.Value ) ;
			crc32.Add ( baseQuantity_9 ) ;
			return crc32.Inverse ;
		}
		
		public sealed override IEnumerable<IfcId> AddOnTo () => Enumerable.Empty<IfcId> () ;
		public sealed override uint DeepHash ( Dictionary<IfcId,List<IfcId>> addOns , bool callAsAddOn )
		{
			// Every reference attribute except OwnerHistory goes through AddDeepHash. GlobalId is
			// not hashed, so otherwise identical resources under different guids get the same deep
			// hash.
			var crc32 = new Obtevia.Crc32 () ;
			ImportDeepComparison.AddDeepHash( crc32 , Database , Name , addOns) ;
			ImportDeepComparison.AddDeepHash( crc32 , Database , Description , addOns) ;
			ImportDeepComparison.AddDeepHash( crc32 , Database , ObjectType , addOns) ;
			ImportDeepComparison.AddDeepHash( crc32 , Database , ResourceIdentifier , addOns) ;
			ImportDeepComparison.AddDeepHash( crc32 , Database , ResourceGroup , addOns) ;
			crc32.Add ( ( byte ) ResourceConsumption.Data ) ;
			if ( ResourceConsumption.Data == DataEntry.Value )
				crc32.Add ( ( byte ) ResourceConsumption.Value ) ;
			ImportDeepComparison.AddDeepHash( crc32 , Database , BaseQuantity , addOns) ;
			// The add-on list for this IfcId, or null when there is none, is hashed by
			// DeepHashExpressSet and folded in last.
			var exInverseIfcBases = addOns != null && addOns.TryGetValue ( IfcId , out var e ) ? e : null ;
			crc32.Add ( SharedDeepComparison.DeepHashExpressSet ( Database , exInverseIfcBases , addOns , true ) ) ;
			return crc32.Inverse ;
		}
		public sealed override bool DeepEquals ( Dictionary<IfcId,List<IfcId>> thisAddOns , IIfcBase item , Dictionary<IfcId,List<IfcId>> itemAddOns , bool callAsAddOn )
		{
			// Checks the same attribute set as DeepHash and returns false at the first mismatch;
			// only ResourceConsumption is compared directly, and the references are resolved
			// across the two databases.
			if ( item == null )
				return false ;
			var src = item as IfcCrewResource ;
			if ( src == null )
				return false ;
			if ( ! Database.DeepEquals ( Name , thisAddOns , src.Database , src.Name , itemAddOns ) )
				return false ;
			if ( ! Database.DeepEquals ( Description , thisAddOns , src.Database , src.Description , itemAddOns ) )
				return false ;
			if ( ! Database.DeepEquals ( ObjectType , thisAddOns , src.Database , src.ObjectType , itemAddOns ) )
				return false ;
			if ( ! Database.DeepEquals ( ResourceIdentifier , thisAddOns , src.Database , src.ResourceIdentifier , itemAddOns ) )
				return false ;
			if ( ! Database.DeepEquals ( ResourceGroup , thisAddOns , src.Database , src.ResourceGroup , itemAddOns ) )
				return false ;
			if ( ResourceConsumption != src.ResourceConsumption )
				return false ;
			if ( ! Database.DeepEquals ( BaseQuantity , thisAddOns , src.Database , src.BaseQuantity , itemAddOns ) )
				return false ;
			// Missing add-on dictionaries or keys give null lists before the final set comparison.
			var thisAddOns2 = thisAddOns != null && thisAddOns.TryGetValue ( IfcId , out var ta ) ? ta : null ;
			var itemAddOns2 = itemAddOns != null && itemAddOns.TryGetValue ( src.IfcId , out var ia ) ? ia : null ;
			return SharedDeepComparison.DeepEqualsExpressSet ( Database , thisAddOns2 , thisAddOns , src.Database , itemAddOns2 , itemAddOns , true ) ;
		}
	}
}
