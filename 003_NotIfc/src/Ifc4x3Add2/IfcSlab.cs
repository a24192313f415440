/*
 * Represents one slab occurrence in an IfcDatabase, adding a PredefinedType enum entry to the
 * attributes inherited from IfcBuiltElement. Spawn, TrySlabFromIfcString and AddCopyTo all create
 * entities through the public constructor, which computes a CRC32 content hash and then registers
 * the entity in the given database. ToString writes the attributes back in the same order that
 * TrySlabFromIfcString reads them. SameData and SameContent compare stored entries directly.
 * DeepHash and DeepEquals instead follow references into the database and also take in the
 * entities listed for this id in an add-on map.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcSlab : IfcBuiltElement
	{
		/// <summary>
		/// This is the only attribute this class adds. It enters the content hash, SameContent,
		/// DeepHash and DeepEquals, but it holds no ids, so it plays no part in ReferencedIfcIds or
		/// in id remapping.
		/// </summary>
		public readonly Entry<IfcSlabTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcSlab; }

		/// <summary>
		/// The content hash is built from the content attributes only and leaves out GlobalId and
		/// OwnerHistory, the same split SameContent uses. AddToDatabase runs after the chained
		/// private constructor has set PredefinedType, so the entity is complete when it is
		/// registered.
		/// </summary>
		public IfcSlab( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1 , Entry<IfcId> ownerHistory_2 , Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> objectType_5 , Entry<IfcId> objectPlacement_6 , Entry<IfcId> representation_7 , Entry<IfcId> tag_8 , Entry<IfcSlabTypeEnum> predefinedType_9 ) :
			this( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9) )
		{ AddToDatabase(); }
		
		/// <summary>
		/// Only assigns fields and does not register the entity; it is reached only through the
		/// public constructor.
		/// </summary>
		private IfcSlab( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1 , Entry<IfcId> ownerHistory_2 , Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> objectType_5 , Entry<IfcId> objectPlacement_6 , Entry<IfcId> representation_7 , Entry<IfcId> tag_8 , Entry<IfcSlabTypeEnum> predefinedType_9 , uint contentHash ) :
			base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash )
		{
			PredefinedType =  predefinedType_9  ;

		}

		/// <summary>
		/// Spawn new IfcId and insert new entity into database
		/// </summary>
		public static IfcSlab Spawn (IfcDatabase db,  Obtevia.QGuid globalId_1 ,  Entry<IfcId> ownerHistory_2 ,  Entry<IfcId> name_3 ,  Entry<IfcId> description_4 ,  Entry<IfcId> objectType_5 ,  Entry<IfcId> objectPlacement_6 ,  Entry<IfcId> representation_7 ,  Entry<IfcId> tag_8 ,  Entry<IfcSlabTypeEnum> predefinedType_9 )
		{
			// A GUID already present in db aborts with an exception before any id is allocated.
			if( db.GetIfcIdForGuid( globalId_1 ).HasValue )  throw new Exception( "IfcSlab.Spawn : database already contains guid " + globalId_1.IfcGuid );
			// The new id is one past the database's current maximum, so a maximum of 41 gives 42;
			// the public constructor then adds the entity to db.
			return new IfcSlab( db, new IfcId( db.MaxIfcId () + 1 ), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9 );
		}

		/// <summary>
		/// Construct from IfcString definition
		/// </summary>
		public static (bool, IfcBase) TrySlabFromIfcString( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1 , List<string> data )
		{
			string s; // buffer for string to parse
			bool parsedTotal = true;
			// data[0] is not read here because the GUID arrives already parsed as globalId_1, so
			// position i holds attribute i+1. A list with fewer than nine entries leaves the
			// missing trailing attributes as "$".
			s = (1 < data.Count) ? data[1] : "$";
			// A field that fails to parse is reported, replaced by a Null entry and clears
			// parsedTotal. Parsing still continues, so every bad field is reported in one pass.
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> ownerHistory_2 ) ) {
				parsedTotal = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSlab " + ImportIO.ToIfcString( id )  + " : Cannot parse Entry<IfcId> from " + s );
				ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = (2 < data.Count) ? data[2] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> name_3 ) ) {
				parsedTotal = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSlab " + ImportIO.ToIfcString( id )  + " : Cannot parse Entry<IfcId> from " + s );
				name_3 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = (3 < data.Count) ? data[3] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> description_4 ) ) {
				parsedTotal = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSlab " + ImportIO.ToIfcString( id )  + " : Cannot parse Entry<IfcId> from " + s );
				description_4 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = (4 < data.Count) ? data[4] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> objectType_5 ) ) {
				parsedTotal = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSlab " + ImportIO.ToIfcString( id )  + " : Cannot parse Entry<IfcId> from " + s );
				objectType_5 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = (5 < data.Count) ? data[5] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> objectPlacement_6 ) ) {
				parsedTotal = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSlab " + ImportIO.ToIfcString( id )  + " : Cannot parse Entry<IfcId> from " + s );
				objectPlacement_6 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = (6 < data.Count) ? data[6] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> representation_7 ) ) {
				parsedTotal = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSlab " + ImportIO.ToIfcString( id )  + " : Cannot parse Entry<IfcId> from " + s );
				representation_7 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = (7 < data.Count) ? data[7] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> tag_8 ) ) {
				parsedTotal = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSlab " + ImportIO.ToIfcString( id )  + " : Cannot parse Entry<IfcId> from " + s );
				tag_8 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = (8 < data.Count) ? data[8] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcSlabTypeEnum> predefinedType_9 ) ) {
				parsedTotal = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSlab " + ImportIO.ToIfcString( id )  + " : Cannot parse Entry<Ifc4x3Add2.IfcSlabTypeEnum> from " + s );
				predefinedType_9 = new Entry<IfcSlabTypeEnum>( DataEntry.Null, IfcSlabTypeEnum.NULL );
			}
			// The entity is built and added to the database even when parsedTotal is false, so the
			// caller gets an object together with the failure flag.
			return (parsedTotal, new IfcSlab( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9 ) );
		}

		public override string ToString()
		{
			// Fields are written in the order TrySlabFromIfcString reads them. Name, Description,
			// ObjectType and Tag go through SelectToIfcString with the database, and the rest
			// through ToIfcString.
			return ImportIO.ToIfcString( IfcId ) + "= IFCSLAB(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
		}

		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			// PredefinedType holds no ids, so the inherited set of references needs nothing added.
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
		{
			// Every id-bearing attribute, including this entity's own id, is translated through
			// map. GlobalId and PredefinedType carry over unchanged, and the public constructor
			// registers the new entity in other.
			IfcId copyIfcId = this.IfcId.IfcIdCopy( map );
			Entry<IfcId> copyOwnerHistory = OwnerHistory.IfcIdCopy( map );
			Entry<IfcId> copyName = Name.IfcIdCopy( map );
			Entry<IfcId> copyDescription = Description.IfcIdCopy( map );
			Entry<IfcId> copyObjectType = ObjectType.IfcIdCopy( map );
			Entry<IfcId> copyObjectPlacement = ObjectPlacement.IfcIdCopy( map );
			Entry<IfcId> copyRepresentation = Representation.IfcIdCopy( map );
			Entry<IfcId> copyTag = Tag.IfcIdCopy( map );
			new IfcSlab( other, copyIfcId, GlobalId, copyOwnerHistory, copyName, copyDescription, copyObjectType, copyObjectPlacement, copyRepresentation, copyTag, PredefinedType );
		}

		public override bool SameData( IIfcBase item )
		{
			if( item == null ) return false;
			if( !( item is IfcSlab self ) ) return false;
			// SameData is SameContent plus the two identity attributes that ComputeContentHash
			// leaves out.
			if( GlobalId != self.GlobalId ) return false;
			if( OwnerHistory != self.OwnerHistory ) return false;
			return SameContent( self );
		}

		public override bool SameContent( IIfcBase item )
		{
			if( item == null ) return false;
			if( !( item is IfcSlab self ) ) return false;
			if( Name != self.Name ) return false;
			if( Description != self.Description ) return false;
			if( ObjectType != self.ObjectType ) return false;
			if( ObjectPlacement != self.ObjectPlacement ) return false;
			if( Representation != self.Representation ) return false;
			if( Tag != self.Tag ) return false;
			if( PredefinedType != self.PredefinedType ) return false;
			return true;
		}

		static uint ComputeContentHash(  Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> objectType_5 , Entry<IfcId> objectPlacement_6 , Entry<IfcId> representation_7 , Entry<IfcId> tag_8 , Entry<IfcSlabTypeEnum> predefinedType_9 )
		{
			Obtevia.Crc32 crc32 = new Obtevia.Crc32();
			crc32.Add( name_3 );
			crc32.Add( description_4 );
			crc32.Add( objectType_5 );
			crc32.Add( objectPlacement_6 );
			crc32.Add( representation_7 );
			crc32.Add( tag_8 );
			// The enum contributes its DataEntry state byte, and its value byte only when that
			// state is Value. Two entries that are not in the Value state therefore hash the same
			// whatever value they store.
			crc32.Add( ( byte )predefinedType_9.Data );
			if( predefinedType_9.Data == DataEntry.Value )
			{
				crc32.Add( ( byte )predefinedType_9.Value );
			}

			return crc32.Inverse;
		}

		/// <summary>
		/// An empty sequence means a slab attaches to no other entity as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
		{
			Obtevia.Crc32 crc32 = new Obtevia.Crc32();
			// Each referenced attribute is hashed through what it points to in Database, using
			// addOns, in the same order that DeepEquals compares them.
			crc32.AddDeepHash( Database, Name, addOns );
			crc32.AddDeepHash( Database, Description, addOns );
			crc32.AddDeepHash( Database, ObjectType, addOns );
			crc32.AddDeepHash( Database, ObjectPlacement, addOns );
			crc32.AddDeepHash( Database, Representation, addOns );
			crc32.AddDeepHash( Database, Tag, addOns );
			crc32.Add( ( byte )PredefinedType.Data );
			if( PredefinedType.Data == DataEntry.Value )
			{
				crc32.Add( ( byte )PredefinedType.Value );
			}
			List<IfcId> referencedInFrom;
			// When addOns is null or has no list for this id, null is passed on to the set hash.
			referencedInFrom = addOns != null && addOns.TryGetValue( this.IfcId, out List<IfcId> addOnFromList ) ? addOnFromList : null;
			// The add-on entities recorded against this id are hashed as one set value and folded
			// into the result.
			crc32.Add( SharedDeepComparison.DeepHashExpressSet( Database, referencedInFrom, addOns, true ) );
			return crc32.Inverse;

		}

		public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
		{
			if( item == null ) return false;
			if( !( item is IfcSlab self ) ) return false;
			// Checks stop at the first mismatch. Each reference is resolved in its own entity's
			// database, so the two slabs may belong to different databases.
			if( !ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, self.Database, self.Name, itemAddOns ) ) return false;
		
			if( !ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, self.Database, self.Description, itemAddOns ) ) return false;
		
			if( !ImportDeepComparison.DeepEquals( Database, ObjectType, thisAddOns, self.Database, self.ObjectType, itemAddOns ) ) return false;
		
			if( !ImportDeepComparison.DeepEquals( Database, ObjectPlacement, thisAddOns, self.Database, self.ObjectPlacement, itemAddOns ) ) return false;
		
			if( !ImportDeepComparison.DeepEquals( Database, Representation, thisAddOns, self.Database, self.Representation, itemAddOns ) ) return false;
		
			if( !ImportDeepComparison.DeepEquals( Database, Tag, thisAddOns, self.Database, self.Tag, itemAddOns ) ) return false;
		
			// PredefinedType is not a reference, so it is compared directly.
			if( PredefinedType != self.PredefinedType ) return false;
		
			List<IfcId> thisReferencedInFrom;
			// Null stands for an absent map or for no list under this id, exactly as in DeepHash.
			thisReferencedInFrom = thisAddOns != null && thisAddOns.TryGetValue( this.IfcId, out List<IfcId> thisAddOnFromList ) ? thisAddOnFromList : null;
			List<IfcId> itemReferencedInFrom;
			itemReferencedInFrom = itemAddOns != null && itemAddOns.TryGetValue( self.IfcId, out List<IfcId> itemAddOnFromList ) ? itemAddOnFromList : null;
			// The final step compares the add-on lists recorded for each side's id.
			return SharedDeepComparison.DeepEqualsExpressSet( Database, thisReferencedInFrom, thisAddOns, self.Database, itemReferencedInFrom, itemAddOns, true );
		}
	} // class

} // namespace
