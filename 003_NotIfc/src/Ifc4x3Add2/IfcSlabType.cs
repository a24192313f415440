/*
 * Represents one slab type definition in an IfcDatabase, adding a PredefinedType enum entry to the
 * attributes inherited from IfcBuiltElementType. Entities enter a database through the public
 * constructor, which computes a CRC32 content hash before registering; Spawn,
 * TrySlabTypeFromIfcString and AddCopyTo all use it. Two attributes are id collections:
 * HasPropertySets is hashed and compared with the ExpressSet helpers, while RepresentationMaps
 * uses the plain ones. That pairing is kept the same in the content hash, SameContent, DeepHash
 * and DeepEquals, so matching entities produce matching hashes. ToString writes attributes back in
 * the order the parser reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcSlabType : IfcBuiltElementType
	{
		/// <summary>
		/// This is the only attribute this class adds. It is an enum entry and not an id, so
		/// ReferencedIfcIds and AddCopyTo pass it through untouched.
		/// </summary>
		public readonly Entry<IfcSlabTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcSlabType; }

		/// <summary>
		/// GlobalId and OwnerHistory are kept out of the content hash, matching the attributes
		/// SameContent compares. AddToDatabase runs after the private constructor has set
		/// PredefinedType, so the entity is complete when it is registered.
		/// </summary>
		public IfcSlabType( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1 , Entry<IfcId> ownerHistory_2 , Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> applicableOccurrence_5 , Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6 , Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7 , Entry<IfcId> tag_8 , Entry<IfcId> elementType_9 , Entry<IfcSlabTypeEnum> predefinedType_10 ) :
			this( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10) )
		{ AddToDatabase(); }
		
		/// <summary>
		/// Only assigns fields and does not register the entity; it is reached only through the
		/// public constructor.
		/// </summary>
		private IfcSlabType( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1 , Entry<IfcId> ownerHistory_2 , Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> applicableOccurrence_5 , Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6 , Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7 , Entry<IfcId> tag_8 , Entry<IfcId> elementType_9 , Entry<IfcSlabTypeEnum> predefinedType_10 , uint contentHash ) :
			base( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash )
		{
			PredefinedType =  predefinedType_10  ;

		}

		/// <summary>
		/// Spawn new IfcId and insert new entity into database
		/// </summary>
		public static IfcSlabType Spawn (IfcDatabase db,  Obtevia.QGuid globalId_1 ,  Entry<IfcId> ownerHistory_2 ,  Entry<IfcId> name_3 ,  Entry<IfcId> description_4 ,  Entry<IfcId> applicableOccurrence_5 ,  Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6 ,  Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7 ,  Entry<IfcId> tag_8 ,  Entry<IfcId> elementType_9 ,  Entry<IfcSlabTypeEnum> predefinedType_10 )
		{
			// A duplicate GUID throws before an id is allocated, so a failed Spawn adds nothing to
			// db.
			if( db.GetIfcIdForGuid( globalId_1 ).HasValue )  throw new Exception( "IfcSlabType.Spawn : database already contains guid " + globalId_1.IfcGuid );
			// The new id is the database's current maximum plus one, so a maximum of 100 yields
			// 101. Registration in db happens inside the public constructor.
			return new IfcSlabType( db, new IfcId( db.MaxIfcId () + 1 ), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 );
		}

		/// <summary>
		/// Construct from IfcString definition
		/// </summary>
		public static (bool, IfcBase) TrySlabTypeFromIfcString( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1 , List<string> data )
		{
			string s; // buffer for string to parse
			bool parsedTotal = true;
			// data[0] is skipped because the GUID is passed in already parsed, so position i holds
			// attribute i+1, up to data[9]. A shorter list leaves the missing trailing attributes
			// as "$".
			s = (1 < data.Count) ? data[1] : "$";
			// Each failure is reported, replaced by a Null entry and clears parsedTotal. The
			// remaining fields are still parsed, so all errors surface in one pass.
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> ownerHistory_2 ) ) {
				parsedTotal = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSlabType " + ImportIO.ToIfcString( id )  + " : Cannot parse Entry<IfcId> from " + s );
				ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = (2 < data.Count) ? data[2] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> name_3 ) ) {
				parsedTotal = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSlabType " + ImportIO.ToIfcString( id )  + " : Cannot parse Entry<IfcId> from " + s );
				name_3 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = (3 < data.Count) ? data[3] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> description_4 ) ) {
				parsedTotal = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSlabType " + ImportIO.ToIfcString( id )  + " : Cannot parse Entry<IfcId> from " + s );
				description_4 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = (4 < data.Count) ? data[4] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> applicableOccurrence_5 ) ) {
				parsedTotal = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSlabType " + ImportIO.ToIfcString( id )  + " : Cannot parse Entry<IfcId> from " + s );
				applicableOccurrence_5 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = (5 < data.Count) ? data[5] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6 ) ) {
				parsedTotal = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSlabType " + ImportIO.ToIfcString( id )  + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s );
				// A collection that fails to parse becomes a Null entry wrapping
				// ImportIO.EmptyIfcIdCollection instead of a null collection.
				hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
			}
			s = (6 < data.Count) ? data[6] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7 ) ) {
				parsedTotal = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSlabType " + ImportIO.ToIfcString( id )  + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s );
				// The same fallback applies to RepresentationMaps.
				representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
			}
			s = (7 < data.Count) ? data[7] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> tag_8 ) ) {
				parsedTotal = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSlabType " + ImportIO.ToIfcString( id )  + " : Cannot parse Entry<IfcId> from " + s );
				tag_8 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = (8 < data.Count) ? data[8] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> elementType_9 ) ) {
				parsedTotal = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSlabType " + ImportIO.ToIfcString( id )  + " : Cannot parse Entry<IfcId> from " + s );
				elementType_9 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = (9 < data.Count) ? data[9] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcSlabTypeEnum> predefinedType_10 ) ) {
				parsedTotal = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSlabType " + ImportIO.ToIfcString( id )  + " : Cannot parse Entry<Ifc4x3Add2.IfcSlabTypeEnum> from " + s );
				predefinedType_10 = new Entry<IfcSlabTypeEnum>( DataEntry.Null, IfcSlabTypeEnum.NULL );
			}
			// The entity is constructed and added to the database even when some fields failed,
			// and the caller sees the result through the returned flag.
			return (parsedTotal, new IfcSlabType( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 ) );
		}

		public override string ToString()
		{
			// Output follows the parse order. Name, Description, ApplicableOccurrence, Tag and
			// ElementType go through SelectToIfcString with the database, and the remaining
			// attributes, including both collections, through ToIfcString.
			return ImportIO.ToIfcString( IfcId ) + "= IFCSLABTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
		}

		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			// PredefinedType holds no ids, so the inherited reference set needs nothing added.
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
		{
			// The own id, every single reference and every id inside both collections are
			// translated through map. GlobalId and PredefinedType are copied unchanged, and the
			// public constructor registers the copy in other.
			IfcId copyIfcId = this.IfcId.IfcIdCopy( map );
			Entry<IfcId> copyOwnerHistory = OwnerHistory.IfcIdCopy( map );
			Entry<IfcId> copyName = Name.IfcIdCopy( map );
			Entry<IfcId> copyDescription = Description.IfcIdCopy( map );
			Entry<IfcId> copyApplicableOccurrence = ApplicableOccurrence.IfcIdCopy( map );
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> copyHasPropertySets = HasPropertySets.IfcIdCopy( map );
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> copyRepresentationMaps = RepresentationMaps.IfcIdCopy( map );
			Entry<IfcId> copyTag = Tag.IfcIdCopy( map );
			Entry<IfcId> copyElementType = ElementType.IfcIdCopy( map );
			new IfcSlabType( other, copyIfcId, GlobalId, copyOwnerHistory, copyName, copyDescription, copyApplicableOccurrence, copyHasPropertySets, copyRepresentationMaps, copyTag, copyElementType, PredefinedType );
		}

		public override bool SameData( IIfcBase item )
		{
			if( item == null ) return false;
			if( !( item is IfcSlabType self ) ) return false;
			// GlobalId and OwnerHistory are checked here and not in SameContent, mirroring the
			// attributes left out of ComputeContentHash.
			if( GlobalId != self.GlobalId ) return false;
			if( OwnerHistory != self.OwnerHistory ) return false;
			return SameContent( self );
		}

		public override bool SameContent( IIfcBase item )
		{
			if( item == null ) return false;
			if( !( item is IfcSlabType self ) ) return false;
			if( Name != self.Name ) return false;
			if( Description != self.Description ) return false;
			if( ApplicableOccurrence != self.ApplicableOccurrence ) return false;
			// HasPropertySets uses the set comparison while RepresentationMaps uses the plain one.
			// Changing either pairing also requires changing ComputeContentHash, DeepHash and
			// DeepEquals to match, or equal entities could hash differently.
			if( !HasPropertySets.ContentEqualsExpressSet( self.HasPropertySets ) ) return false;
			if( !RepresentationMaps.ContentEquals( self.RepresentationMaps ) ) return false;
			if( Tag != self.Tag ) return false;
			if( ElementType != self.ElementType ) return false;
			if( PredefinedType != self.PredefinedType ) return false;
			return true;
		}

		static uint ComputeContentHash(  Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> applicableOccurrence_5 , Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6 , Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7 , Entry<IfcId> tag_8 , Entry<IfcId> elementType_9 , Entry<IfcSlabTypeEnum> predefinedType_10 )
		{
			Obtevia.Crc32 crc32 = new Obtevia.Crc32();
			crc32.Add( name_3 );
			crc32.Add( description_4 );
			crc32.Add( applicableOccurrence_5 );
			// AddExpressSet pairs with ContentEqualsExpressSet in SameContent, and plain Add pairs
			// with ContentEquals for RepresentationMaps.
			crc32.AddExpressSet( hasPropertySets_6 );
			crc32.Add( representationMaps_7 );
			crc32.Add( tag_8 );
			crc32.Add( elementType_9 );
			// The state byte is always hashed, and the value byte only in the Value state, so
			// entries that are not in that state hash the same regardless of the value they hold.
			crc32.Add( ( byte )predefinedType_10.Data );
			if( predefinedType_10.Data == DataEntry.Value )
			{
				crc32.Add( ( byte )predefinedType_10.Value );
			}

			return crc32.Inverse;
		}

		/// <summary>
		/// An empty sequence means a slab type attaches to no other entity as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
		{
			Obtevia.Crc32 crc32 = new Obtevia.Crc32();
			// Attributes are hashed in the same order that DeepEquals compares them, each one
			// through the entity it references in Database.
			crc32.AddDeepHash( Database, Name, addOns );
			crc32.AddDeepHash( Database, Description, addOns );
			crc32.AddDeepHash( Database, ApplicableOccurrence, addOns );
			// The set helper again, pairing with DeepEqualsExpressSet below.
			crc32.AddDeepHashExpressSet( Database, HasPropertySets, addOns );
			crc32.AddDeepHash( Database, RepresentationMaps, addOns );
			crc32.AddDeepHash( Database, Tag, addOns );
			crc32.AddDeepHash( Database, ElementType, addOns );
			crc32.Add( ( byte )PredefinedType.Data );
			if( PredefinedType.Data == DataEntry.Value )
			{
				crc32.Add( ( byte )PredefinedType.Value );
			}
			List<IfcId> referencedInFrom;
			// A null addOns map, or one without an entry for this id, gives null to the set hash.
			referencedInFrom = addOns != null && addOns.TryGetValue( this.IfcId, out List<IfcId> addOnFromList ) ? addOnFromList : null;
			// The add-on entities recorded for this id are folded in as one set hash.
			crc32.Add( SharedDeepComparison.DeepHashExpressSet( Database, referencedInFrom, addOns, true ) );
			return crc32.Inverse;

		}

		public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
		{
			if( item == null ) return false;
			if( !( item is IfcSlabType self ) ) return false;
			// Comparison stops at the first mismatching attribute. References are resolved in each
			// side's own database, so the two entities may come from different databases.
			if( !ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, self.Database, self.Name, itemAddOns ) ) return false;
		
			if( !ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, self.Database, self.Description, itemAddOns ) ) return false;
		
			if( !ImportDeepComparison.DeepEquals( Database, ApplicableOccurrence, thisAddOns, self.Database, self.ApplicableOccurrence, itemAddOns ) ) return false;
		
			// The set variant is used here and the plain variant for RepresentationMaps, matching
			// DeepHash.
			if( !ImportDeepComparison.DeepEqualsExpressSet( Database, HasPropertySets, thisAddOns, self.Database, self.HasPropertySets, itemAddOns ) ) return false;
		
			if( !ImportDeepComparison.DeepEquals( Database, RepresentationMaps, thisAddOns, self.Database, self.RepresentationMaps, itemAddOns ) ) return false;
		
			if( !ImportDeepComparison.DeepEquals( Database, Tag, thisAddOns, self.Database, self.Tag, itemAddOns ) ) return false;
		
			if( !ImportDeepComparison.DeepEquals( Database, ElementType, thisAddOns, self.Database, self.ElementType, itemAddOns ) ) return false;
		
			// PredefinedType is compared directly because it references nothing.
			if( PredefinedType != self.PredefinedType ) return false;
		
			List<IfcId> thisReferencedInFrom;
			thisReferencedInFrom = thisAddOns != null && thisAddOns.TryGetValue( this.IfcId, out List<IfcId> thisAddOnFromList ) ? thisAddOnFromList : null;
			List<IfcId> itemReferencedInFrom;
			itemReferencedInFrom = itemAddOns != null && itemAddOns.TryGetValue( self.IfcId, out List<IfcId> itemAddOnFromList ) ? itemAddOnFromList : null;
			// The add-on lists found under each side's id are compared last, with null for an
			// absent map or list.
			return SharedDeepComparison.DeepEqualsExpressSet( Database, thisReferencedInFrom, thisAddOns, self.Database, itemReferencedInFrom, itemAddOns, true );
		}
	} // class

} // namespace
