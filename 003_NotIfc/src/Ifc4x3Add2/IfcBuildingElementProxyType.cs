/*
 * Represents one building element proxy type record held in an IfcDatabase. It parses the record
 * from STEP attribute strings, writes it back as a STEP line, copies it into another database with
 * remapped ids, and compares or hashes it. Spawn, the parser and AddCopyTo all end in the public
 * constructor, which computes a content hash over the attributes and then registers the object
 * with AddToDatabase. SameContent and the content hash cover the same attributes. DeepHash and
 * DeepEquals follow referenced ids through the database and also take in add-on lists keyed by
 * this object's id.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcBuildingElementProxyType : IfcBuiltElementType
	{
		/// <summary>
		/// The only attribute this type adds to the inherited ones. An Entry carries a data state
		/// beside its value, and the value is hashed only when that state is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcBuildingElementProxyTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcBuildingElementProxyType; }

		/// <summary>
		/// Chains to the private constructor with a hash of attributes 3 to 10, so GlobalId and
		/// OwnerHistory never affect the content hash. AddToDatabase runs only after the base and
		/// private constructors have set every field.
		/// </summary>
		public IfcBuildingElementProxyType( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBuildingElementProxyTypeEnum> predefinedType_10 )
			: this( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash( name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 ) )
		{ AddToDatabase(); }

		/// <summary>
		/// Takes the precomputed hash so the base class receives it during construction.
		/// </summary>
		private IfcBuildingElementProxyType( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBuildingElementProxyTypeEnum> predefinedType_10, UInt32 contentHash )
			: base( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash )
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Gives the new record the id one past the database's current maximum; for example, a
		/// maximum of 41 yields id 42. A guid already in the database throws before anything is
		/// built.
		/// </summary>
		public static IfcBuildingElementProxyType Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBuildingElementProxyTypeEnum> predefinedType_10 )
		{
			if( db.GetIfcIdForGuid( globalId_1 ).HasValue )
				throw new Exception( "IfcBuildingElementProxyType.Spawn : database already contains guid " + globalId_1.IfcGuid );
			return new IfcBuildingElementProxyType( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 );
		}

		/// <summary>
		/// Parses positions 1 to 9 of data; index 0 is not read because the guid arrives already
		/// parsed. A position past the end of data is read as "$", the STEP null marker. Each
		/// failed field logs an error, clears ok and takes a Null entry. The object is still
		/// constructed and registered, so the caller gets an object plus a flag telling whether
		/// every field parsed.
		/// </summary>
		public static ( bool, IfcBase ) TryBuildingElementProxyTypeFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
		{
			var ok = true;
			var s = ( 1 < data.Count ) ? data[1] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> ownerHistory_2 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcBuildingElementProxyType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
				ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = ( 2 < data.Count ) ? data[2] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> name_3 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcBuildingElementProxyType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
				name_3 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = ( 3 < data.Count ) ? data[3] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> description_4 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcBuildingElementProxyType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
				description_4 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = ( 4 < data.Count ) ? data[4] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> applicableOccurrence_5 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcBuildingElementProxyType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
				applicableOccurrence_5 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = ( 5 < data.Count ) ? data[5] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcBuildingElementProxyType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s );
				// List fields fall back to ImportIO.EmptyIfcIdCollection rather than IfcId.Null,
				// with the entry still marked Null.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
			}
			s = ( 6 < data.Count ) ? data[6] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcBuildingElementProxyType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s );
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
			}
			s = ( 7 < data.Count ) ? data[7] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> tag_8 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcBuildingElementProxyType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
				tag_8 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = ( 8 < data.Count ) ? data[8] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> elementType_9 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcBuildingElementProxyType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
				elementType_9 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			s = ( 9 < data.Count ) ? data[9] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcBuildingElementProxyTypeEnum> predefinedType_10 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcBuildingElementProxyType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<Ifc4x3Add2.IfcBuildingElementProxyTypeEnum> from " + s );
				// Enum fields fall back to the NULL member in a Null state. Because the hash adds
				// the value byte only for DataEntry.Value, this fallback hashes like any other
				// Null entry of this enum.
				predefinedType_10 = new Entry<IfcBuildingElementProxyTypeEnum>( DataEntry.Null, IfcBuildingElementProxyTypeEnum.NULL );
			}
			return ( ok, new IfcBuildingElementProxyType( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 ) );
		}

		/// <summary>
		/// Writes a single STEP instance line with the guid first, followed by the attributes in
		/// the order the parser reads them. Name, Description, ApplicableOccurrence, Tag and
		/// ElementType go through SelectToIfcString, which is also given the database; the other
		/// attributes are written from the entry alone.
		/// </summary>
		public override String ToString() {
			return ImportIO.ToIfcString( IfcId ) + "= IFCBUILDINGELEMENTPROXYTYPE(" +
				global::ImportIO.ToIfcString( GlobalId ) + "," +
				 ImportIO.ToIfcString( OwnerHistory ) + "," +
				 ImportIO.SelectToIfcString( Name, Database ) + "," +
				 ImportIO.SelectToIfcString( Description, Database ) + "," +
				 ImportIO.SelectToIfcString( ApplicableOccurrence, Database ) + "," +
				 ImportIO.ToIfcString( HasPropertySets ) + "," +
				 ImportIO.ToIfcString( RepresentationMaps ) + "," +
				 ImportIO.SelectToIfcString( Tag, Database ) + "," +
				 ImportIO.SelectToIfcString( ElementType, Database ) + "," +
				 ImportIO.ToIfcString( PredefinedType ) + ");"
				;
		}
		/// <summary>
		/// Returns only the inherited references, because PredefinedType is an enum and holds no
		/// id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Rebuilds this record in other, translating its own id and every id-bearing attribute
		/// through map; GlobalId and PredefinedType are carried over unchanged. The result is
		/// discarded because the public constructor already adds it to other.
		/// </summary>
		public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
		{
			var _0 = this.IfcId.IfcIdCopy( map );
			var _2 = OwnerHistory.IfcIdCopy( map );
			var _3 = Name.IfcIdCopy( map );
			var _4 = Description.IfcIdCopy( map );
			var _5 = ApplicableOccurrence.IfcIdCopy( map );
			var _6 = HasPropertySets.IfcIdCopy( map );
			var _7 = RepresentationMaps.IfcIdCopy( map );
			var _8 = Tag.IfcIdCopy( map );
			var _9 = ElementType.IfcIdCopy( map );
			_ = new IfcBuildingElementProxyType( other, _0, GlobalId, _2, _3, _4, _5, _6, _7, _8, _9, PredefinedType );
		}

		/// <summary>
		/// Requires an equal GlobalId and OwnerHistory before handing over to SameContent. A null
		/// item or one of another type gives false.
		/// </summary>
		public override Boolean SameData( IIfcBase item )
		{
			if( item != null )
				if( item is IfcBuildingElementProxyType otherBuildingElementProxyType )
					if( GlobalId == otherBuildingElementProxyType.GlobalId && OwnerHistory == otherBuildingElementProxyType.OwnerHistory )
						return SameContent( otherBuildingElementProxyType );
			return false;
		}

		/// <summary>
		/// Compares the same attributes that feed ComputeContentHash, in the same order.
		/// HasPropertySets uses the ExpressSet comparison and RepresentationMaps the plain
		/// ContentEquals, matching the AddExpressSet and Add calls in the hash. A change to one
		/// side must be mirrored in the other.
		/// </summary>
		public override Boolean SameContent( IIfcBase item )
		{
			if( item != null )
				if( item is IfcBuildingElementProxyType otherBuildingElementProxyType )
					if( Name == otherBuildingElementProxyType.Name )
						if( Description == otherBuildingElementProxyType.Description )
							if( ApplicableOccurrence == otherBuildingElementProxyType.ApplicableOccurrence )
								if( HasPropertySets.ContentEqualsExpressSet( otherBuildingElementProxyType.HasPropertySets ) )
									if( RepresentationMaps.ContentEquals( otherBuildingElementProxyType.RepresentationMaps ) )
										if( Tag == otherBuildingElementProxyType.Tag )
											if( ElementType == otherBuildingElementProxyType.ElementType )
												return PredefinedType == otherBuildingElementProxyType.PredefinedType;
			return false;
		}

		/// <summary>
		/// CRC-32 over attributes 3 to 10 in positional order. The enum adds its state byte and,
		/// only in state Value, its value byte, so a Null entry adds one byte and a set one adds
		/// two.
		/// </summary>
		static UInt32 ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBuildingElementProxyTypeEnum> predefinedType_10 )
		{
			var crc = new Crc32();
			ImportIO.Add( crc, name_3 );
			ImportIO.Add( crc, description_4 );
			ImportIO.Add( crc, applicableOccurrence_5 );
			ImportExtensions.AddExpressSet( crc, hasPropertySets_6 );
			ImportExtensions.Add( crc, representationMaps_7 );
			ImportIO.Add( crc, tag_8 );
			ImportIO.Add( crc, elementType_9 );
			crc.Add( (byte) predefinedType_10.Data );
			if( predefinedType_10.Data == DataEntry.Value ) crc.Add( (byte) predefinedType_10.Value );
			return crc.Inverse;
		}

		/// <summary>
		/// Returns no ids, so this record is never treated as an add-on of another record.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Hashes each reference through ImportDeepComparison with Database and addOns, not by its
		/// raw id, while PredefinedType is hashed by value as in ComputeContentHash. The add-on
		/// list stored under this record's id is folded in last. A null dictionary or missing key
		/// passes null as the list.
		/// </summary>
		public override UInt32 DeepHash( Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn )
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash( crc, Database, Name, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, Description, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, ApplicableOccurrence, addOns );
			ImportDeepComparison.AddDeepHashExpressSet( crc, Database, HasPropertySets, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, RepresentationMaps, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, Tag, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, ElementType, addOns );
			crc.Add( (byte) PredefinedType.Data );
			if( PredefinedType.Data == DataEntry.Value ) crc.Add( (byte) PredefinedType.Value );
			var addOnList = addOns != null && addOns.TryGetValue( IfcId, out var found ) ? found : null; // extract list bound to this item
			crc.Add( SharedDeepComparison.DeepHashExpressSet( Database, addOnList, addOns, true ) ); // add any items added on to this, omitting originals
			return crc.Inverse;
		}

		/// <summary>
		/// Checks attributes in the same order and with the same set/list split as DeepHash,
		/// returning at the first mismatch. Each side resolves references in its own database with
		/// its own add-on map. PredefinedType is compared directly, and finally the add-on lists
		/// under each record's id are compared, using null when absent.
		/// </summary>
		public override Boolean DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn )
		{
			if( item == null ) return false;
			if( !( item is IfcBuildingElementProxyType otherBuildingElementProxyType ) ) return false;
			if( !ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, otherBuildingElementProxyType.Database, otherBuildingElementProxyType.Name, itemAddOns ) ) return false;
			if( !ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, otherBuildingElementProxyType.Database, otherBuildingElementProxyType.Description, itemAddOns ) ) return false;
			if( !ImportDeepComparison.DeepEquals( Database, ApplicableOccurrence, thisAddOns, otherBuildingElementProxyType.Database, otherBuildingElementProxyType.ApplicableOccurrence, itemAddOns ) ) return false;
			if( !ImportDeepComparison.DeepEqualsExpressSet( Database, HasPropertySets, thisAddOns, otherBuildingElementProxyType.Database, otherBuildingElementProxyType.HasPropertySets, itemAddOns ) ) return false;
			if( !ImportDeepComparison.DeepEquals( Database, RepresentationMaps, thisAddOns, otherBuildingElementProxyType.Database, otherBuildingElementProxyType.RepresentationMaps, itemAddOns ) ) return false;
			if( !ImportDeepComparison.DeepEquals( Database, Tag, thisAddOns, otherBuildingElementProxyType.Database, otherBuildingElementProxyType.Tag, itemAddOns ) ) return false;
			if( !ImportDeepComparison.DeepEquals( Database, ElementType, thisAddOns, otherBuildingElementProxyType.Database, otherBuildingElementProxyType.ElementType, itemAddOns ) ) return false;
			if( PredefinedType != otherBuildingElementProxyType.PredefinedType ) return false;
			var thisAddOnList = thisAddOns != null && thisAddOns.TryGetValue( IfcId, out var thisFound ) ? thisFound : null; // extract list bound to this item
			var itemAddOnList = itemAddOns != null && itemAddOns.TryGetValue( otherBuildingElementProxyType.IfcId, out var itemFound ) ? itemFound : null; // extract list bound to item to compare with
			return SharedDeepComparison.DeepEqualsExpressSet( Database, thisAddOnList, thisAddOns, otherBuildingElementProxyType.Database, itemAddOnList, itemAddOns, true ); // compare list items and any items added on to this, omitting originals
		}
	}
}
