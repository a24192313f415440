/*
 * Represents one building storey record in an IfcDatabase, adding an Elevation number to the
 * spatial structure element attributes. Records enter the database through the public constructor,
 * reached from Spawn, the STEP parser and AddCopyTo; it hashes attributes 3 to 10 and then calls
 * AddToDatabase. ToString writes the record back as one STEP line. SameData and SameContent give
 * shallow equality aligned with that content hash. DeepHash and DeepEquals compare through
 * referenced records and the add-on lists keyed by id.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcBuildingStorey : IfcSpatialStructureElement
	{
		/// <summary>
		/// Kept as an Entry so that an unset or unparsed elevation carries a Null state apart from
		/// its number.
		/// </summary>
		public readonly Entry<Double> Elevation;
		public override IfcClassId ClassId() { return IfcClassId.IfcBuildingStorey; }

		/// <summary>
		/// Computes the content hash before the chained constructor runs, then registers the
		/// finished object. GlobalId and OwnerHistory are not part of the hash.
		/// </summary>
		public IfcBuildingStorey( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<Double> elevation_10 )
			: this( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, elevation_10, ComputeContentHash( name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, elevation_10 ) )
		{ AddToDatabase(); }

		private IfcBuildingStorey( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<Double> elevation_10, UInt32 contentHash )
			: base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, contentHash )
		{
			Elevation = elevation_10;
		}

		/// <summary>
		/// Allocates MaxIfcId() + 1 as the id, so with ids up to 7 the storey gets id 8. A guid
		/// already present in the database throws instead.
		/// </summary>
		public static IfcBuildingStorey Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<Double> elevation_10 )
		{
			if( db.GetIfcIdForGuid( globalId_1 ).HasValue )
				throw new Exception( "IfcBuildingStorey.Spawn : database already contains guid " + globalId_1.IfcGuid );
			return new IfcBuildingStorey( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, elevation_10 );
		}

		/// <summary>
		/// Reads positions 1 to 9 of data, with missing trailing positions read as "$". Each
		/// unparsable field logs an error naming the record's id, clears ok and falls back to a
		/// Null entry. The storey is still built and added to the database, so besides the messages
		/// the returned flag is how a caller learns of failure.
		/// </summary>
		public static ( bool, IfcBase ) TryBuildingStoreyFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
		{
			var ok = true;
			var s = ( 1 < data.Count ) ? data[1] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> ownerHistory_2 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcBuildingStorey " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
				ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = ( 2 < data.Count ) ? data[2] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> name_3 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcBuildingStorey " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
				name_3 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = ( 3 < data.Count ) ? data[3] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> description_4 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcBuildingStorey " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
				description_4 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = ( 4 < data.Count ) ? data[4] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> objectType_5 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcBuildingStorey " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
				objectType_5 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = ( 5 < data.Count ) ? data[5] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> objectPlacement_6 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcBuildingStorey " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
				objectPlacement_6 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = ( 6 < data.Count ) ? data[6] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> representation_7 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcBuildingStorey " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
				representation_7 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = ( 7 < data.Count ) ? data[7] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> longName_8 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcBuildingStorey " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
				longName_8 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = ( 8 < data.Count ) ? data[8] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcElementCompositionEnum> compositionType_9 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcBuildingStorey " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<Ifc4x3Add2.IfcElementCompositionEnum> from " + s );
				compositionType_9 = new Entry<IfcElementCompositionEnum>( DataEntry.Null, IfcElementCompositionEnum.NULL );
			}
			s = ( 9 < data.Count ) ? data[9] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<Double> elevation_10 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcBuildingStorey " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<double> from " + s );
				// A failed elevation becomes 0 marked Null; the Null state, not the number,
				// records that no value was read.
				elevation_10 = new Entry<Double>( DataEntry.Null, 0 );
			}
			return ( ok, new IfcBuildingStorey( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, elevation_10 ) );
		}

		/// <summary>
		/// Emits the STEP line in the order the parser expects, guid first. ObjectPlacement and
		/// Representation are written as plain references, while Name, Description, ObjectType and
		/// LongName go through SelectToIfcString with the database.
		/// </summary>
		public override String ToString() {
			return ImportIO.ToIfcString( IfcId ) + "= IFCBUILDINGSTOREY(" +
				global::ImportIO.ToIfcString( GlobalId ) + "," +
				 ImportIO.ToIfcString( OwnerHistory ) + "," +
				 ImportIO.SelectToIfcString( Name, Database ) + "," +
				 ImportIO.SelectToIfcString( Description, Database ) + "," +
				 ImportIO.SelectToIfcString( ObjectType, Database ) + "," +
				 ImportIO.ToIfcString( ObjectPlacement ) + "," +
				 ImportIO.ToIfcString( Representation ) + "," +
				 ImportIO.SelectToIfcString( LongName, Database ) + "," +
				 ImportIO.ToIfcString( CompositionType ) + "," +
				 ImportIO.ToIfcString( Elevation ) + ");"
				;
		}
		/// <summary>
		/// Adds no references beyond the inherited ones, since CompositionType and Elevation hold
		/// no ids.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Copies into other with every id remapped through map, including this record's own id;
		/// CompositionType and Elevation pass through unchanged. The public constructor registers
		/// the copy, so the new object is discarded here.
		/// </summary>
		public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
		{
			var _0 = this.IfcId.IfcIdCopy( map );
			var _2 = OwnerHistory.IfcIdCopy( map );
			var _3 = Name.IfcIdCopy( map );
			var _4 = Description.IfcIdCopy( map );
			var _5 = ObjectType.IfcIdCopy( map );
			var _6 = ObjectPlacement.IfcIdCopy( map );
			var _7 = Representation.IfcIdCopy( map );
			var _8 = LongName.IfcIdCopy( map );
			_ = new IfcBuildingStorey( other, _0, GlobalId, _2, _3, _4, _5, _6, _7, _8, CompositionType, Elevation );
		}

		/// <summary>
		/// True only for a storey with the same GlobalId and OwnerHistory whose other attributes
		/// also pass SameContent.
		/// </summary>
		public override Boolean SameData( IIfcBase item )
		{
			if( item != null )
				if( item is IfcBuildingStorey otherBuildingStorey )
					if( GlobalId == otherBuildingStorey.GlobalId && OwnerHistory == otherBuildingStorey.OwnerHistory )
						return SameContent( otherBuildingStorey );
			return false;
		}

		/// <summary>
		/// Checks the same eight attributes that ComputeContentHash covers, leaving out GlobalId
		/// and OwnerHistory.
		/// </summary>
		public override Boolean SameContent( IIfcBase item )
		{
			if( item != null )
				if( item is IfcBuildingStorey otherBuildingStorey )
					if( Name == otherBuildingStorey.Name )
						if( Description == otherBuildingStorey.Description )
							if( ObjectType == otherBuildingStorey.ObjectType )
								if( ObjectPlacement == otherBuildingStorey.ObjectPlacement )
									if( Representation == otherBuildingStorey.Representation )
										if( LongName == otherBuildingStorey.LongName )
											if( CompositionType == otherBuildingStorey.CompositionType )
												return Elevation == otherBuildingStorey.Elevation;
			return false;
		}

		/// <summary>
		/// CRC-32 over attributes 3 to 10. CompositionType contributes its state byte and, only
		/// when the state is Value, its value byte, so a Null entry adds one byte and a set one
		/// adds two. Elevation is added through ImportIO.Add.
		/// </summary>
		static UInt32 ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<Double> elevation_10 )
		{
			var crc = new Crc32();
			ImportIO.Add( crc, name_3 );
			ImportIO.Add( crc, description_4 );
			ImportIO.Add( crc, objectType_5 );
			ImportIO.Add( crc, objectPlacement_6 );
			ImportIO.Add( crc, representation_7 );
			ImportIO.Add( crc, longName_8 );
			crc.Add( (byte) compositionType_9.Data );
			if( compositionType_9.Data == DataEntry.Value ) crc.Add( (byte) compositionType_9.Value );
			ImportIO.Add( crc, elevation_10 );
			return crc.Inverse;
		}

		/// <summary>
		/// Returns no ids, meaning a storey is not itself an add-on to another record.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Hashes each reference through ImportDeepComparison with the database and add-on map,
		/// while CompositionType and Elevation are hashed by value as in ComputeContentHash. The
		/// add-on list under this storey's id is hashed last, or null when the dictionary or key is
		/// missing. DeepEquals checks the same attributes with the same treatment.
		/// </summary>
		public override UInt32 DeepHash( Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn )
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash( crc, Database, Name, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, Description, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, ObjectType, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, ObjectPlacement, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, Representation, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, LongName, addOns );
			crc.Add( (byte) CompositionType.Data );
			if( CompositionType.Data == DataEntry.Value ) crc.Add( (byte) CompositionType.Value );
			ImportIO.Add( crc, Elevation );
			var addOnList = addOns != null && addOns.TryGetValue( IfcId, out var found ) ? found : null; // extract list bound to this item
			crc.Add( SharedDeepComparison.DeepHashExpressSet( Database, addOnList, addOns, true ) ); // add any items added on to this, omitting originals
			return crc.Inverse;
		}

		/// <summary>
		/// Returns false at the first differing attribute, with each side resolving references in
		/// its own Database through its own add-on map. CompositionType and Elevation are compared
		/// directly. Finally the add-on lists stored under each storey's id are compared, with null
		/// used when a list is absent.
		/// </summary>
		public override Boolean DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn )
		{
			if( item == null ) return false;
			if( !( item is IfcBuildingStorey otherBuildingStorey ) ) return false;
			if( !ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, otherBuildingStorey.Database, otherBuildingStorey.Name, itemAddOns ) ) return false;
			if( !ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, otherBuildingStorey.Database, otherBuildingStorey.Description, itemAddOns ) ) return false;
			if( !ImportDeepComparison.DeepEquals( Database, ObjectType, thisAddOns, otherBuildingStorey.Database, otherBuildingStorey.ObjectType, itemAddOns ) ) return false;
			if( !ImportDeepComparison.DeepEquals( Database, ObjectPlacement, thisAddOns, otherBuildingStorey.Database, otherBuildingStorey.ObjectPlacement, itemAddOns ) ) return false;
			if( !ImportDeepComparison.DeepEquals( Database, Representation, thisAddOns, otherBuildingStorey.Database, otherBuildingStorey.Representation, itemAddOns ) ) return false;
			if( !ImportDeepComparison.DeepEquals( Database, LongName, thisAddOns, otherBuildingStorey.Database, otherBuildingStorey.LongName, itemAddOns ) ) return false;
			if( CompositionType != otherBuildingStorey.CompositionType ) return false;
			if( Elevation != otherBuildingStorey.Elevation ) return false;
			var thisAddOnList = thisAddOns != null && thisAddOns.TryGetValue( IfcId, out var thisFound ) ? thisFound : null; // extract list bound to this item
			var itemAddOnList = itemAddOns != null && itemAddOns.TryGetValue( otherBuildingStorey.IfcId, out var itemFound ) ? itemFound : null; // extract list bound to item to compare with
			return SharedDeepComparison.DeepEqualsExpressSet( Database, thisAddOnList, thisAddOns, otherBuildingStorey.Database, itemAddOnList, itemAddOns, true ); // compare list items and any items added on to this, omitting originals
		}
	}
}
