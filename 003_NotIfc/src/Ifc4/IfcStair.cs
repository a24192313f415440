/*
 * IfcStair holds one stair record in an IfcDatabase: references to other records plus an optional
 * stair-type enum. Instances come from parsing attribute strings, from Spawn with a fresh id, or
 * from copying into another database. The public constructor computes a CRC32 content hash over
 * the content attributes and registers the object. ToString writes the record back out as an
 * IFCSTAIR line. SameData and SameContent compare stored entries directly, while DeepHash and
 * DeepEquals follow referenced objects and add-on lists. SpawnDeepCopyTo uses these deep checks to
 * reuse a matching object in the target before creating one, recording old-to-new ids in a shared
 * map.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4;


public sealed partial class IfcStair : IfcBuildingElement
{
	/// <summary>
	/// Entry that is either null or holds a stair-type value; it feeds the content hash, both
	/// equality checks and the deep hash, but holds no reference, so it adds nothing to
	/// ReferencedIfcIds.
	/// </summary>
	public readonly Entry< IfcStairTypeEnum > PredefinedType ;

	public override IfcClassId ClassId() { return IfcClassId.IfcStair ; }

	/// <summary>
	/// The hash covers Name through PredefinedType; GlobalId and OwnerHistory are left out. Every
	/// caller of this overload, including the parser, AddCopyTo and UpdateWithGeometry, therefore
	/// also registers the new object.
	/// </summary>
	public IfcStair( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry< IfcId > ownerHistory_2, Entry< IfcId > name_3, Entry< IfcId > description_4, Entry< IfcId > objectType_5, Entry< IfcId > objectPlacement_6, Entry< IfcId > representation_7, Entry< IfcId > tag_8, Entry< IfcStairTypeEnum > predefinedType_9 )
		: this( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash( name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9 ) )
	{
		// Registration runs only after the private constructor has set PredefinedType, so the
		// stored object is complete.
		AddToDatabase() ;
	}

	/// <summary>
	/// Unlike the public overload, this one does not register the object. SpawnDeepCopyTo relies on
	/// that to build an unregistered probe with a null database, and to register the final object
	/// itself.
	/// </summary>
	IfcStair( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry< IfcId > ownerHistory_2, Entry< IfcId > name_3, Entry< IfcId > description_4, Entry< IfcId > objectType_5, Entry< IfcId > objectPlacement_6, Entry< IfcId > representation_7, Entry< IfcId > tag_8, Entry< IfcStairTypeEnum > predefinedType_9, uint contentHash )
		: base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash )
	{
		// The base takes no stair type, so it is stored here; the hash passed in must already
		// include it.
		PredefinedType = predefinedType_9 ;
	}

	public static IfcStair Spawn( IfcDatabase db, Obtevia.QGuid globalId_1, Entry< IfcId > ownerHistory_2, Entry< IfcId > name_3, Entry< IfcId > description_4, Entry< IfcId > objectType_5, Entry< IfcId > objectPlacement_6, Entry< IfcId > representation_7, Entry< IfcId > tag_8, Entry< IfcStairTypeEnum > predefinedType_9 )
	{
		// A guid already in the database is rejected with an exception, not replaced.
		if ( db.GetIfcIdForGuid( globalId_1 ) != null ) throw new Exception( "IfcStair.Spawn : database already contains guid " + globalId_1.IfcGuid ) ;

		// The new id is one past the highest id, e.g. 42 when the maximum is 41.
		return new IfcStair( db, new ( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9 ) ;
	} // Spawn

	/// <summary>
	/// Index 0 of data is not read; the global id arrives separately. Indexes 1 to 8 map to
	/// OwnerHistory through PredefinedType. The object is returned and registered even when success
	/// is false.
	/// </summary>
	public static ( bool, IfcBase ) TryStairFromIfcString( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List< string > data )
	{
		var success = true ;

		// A short list is padded with "$": with five strings, indexes 5 to 8 all read as "$".
		var data1 = ( 1 < data.Count ) ? data[ 1 ] : "$" ;
		// On a parse failure the error is logged, the entry becomes null and parsing continues, so
		// one call reports every bad attribute.
		if ( ! ImportIO.TryFromIfcString( data1, out Entry< IfcId > ownerHistory_2 ) ) { success = false ; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcStair " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + data1 ) ; ownerHistory_2 = new( DataEntry.Null, IfcId.Null ) ; }

		var data2 = ( 2 < data.Count ) ? data[ 2 ] : "$" ;
		if ( ! ImportIO.TryFromIfcString( data2, out Entry< IfcId > name_3 ) ) { success = false ; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcStair " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + data2 ) ; name_3 = new( DataEntry.Null, IfcId.Null ) ; }

		var data3 = ( 3 < data.Count ) ? data[ 3 ] : "$" ;
		if ( ! ImportIO.TryFromIfcString( data3, out Entry< IfcId > description_4 ) ) { success = false ; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcStair " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + data3 ) ; description_4 = new( DataEntry.Null, IfcId.Null ) ; }

		var data4 = ( 4 < data.Count ) ? data[ 4 ] : "$" ;
		if ( ! ImportIO.TryFromIfcString( data4, out Entry< IfcId > objectType_5 ) ) { success = false ; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcStair " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + data4 ) ; objectType_5 = new( DataEntry.Null, IfcId.Null ) ; }

		var data5 = ( 5 < data.Count ) ? data[ 5 ] : "$" ;
		if ( ! ImportIO.TryFromIfcString( data5, out Entry< IfcId > objectPlacement_6 ) ) { success = false ; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcStair " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + data5 ) ; objectPlacement_6 = new( DataEntry.Null, IfcId.Null ) ; }

		var data6 = ( 6 < data.Count ) ? data[ 6 ] : "$" ;
		if ( ! ImportIO.TryFromIfcString( data6, out Entry< IfcId > representation_7 ) ) { success = false ; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcStair " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + data6 ) ; representation_7 = new( DataEntry.Null, IfcId.Null ) ; }

		var data7 = ( 7 < data.Count ) ? data[ 7 ] : "$" ;
		if ( ! ImportIO.TryFromIfcString( data7, out Entry< IfcId > tag_8 ) ) { success = false ; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcStair " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + data7 ) ; tag_8 = new( DataEntry.Null, IfcId.Null ) ; }

		var data8 = ( 8 < data.Count ) ? data[ 8 ] : "$" ;
		// The enum fallback is a null entry carrying IfcStairTypeEnum.NULL.
		if ( ! ImportIO.TryFromIfcString( data8, out Entry< IfcStairTypeEnum > predefinedType_9 ) ) { success = false ; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcStair " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<Ifc4.IfcStairTypeEnum> from " + data8 ) ; predefinedType_9 = new( DataEntry.Null, IfcStairTypeEnum.NULL ) ; }

		return ( success, new IfcStair( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9 ) ) ;
	} // TryStairFromIfcString

	/// <summary>
	/// Name, Description, ObjectType and Tag are written through SelectToIfcString with the
	/// database, while placement, representation and owner history are written as plain references.
	/// </summary>
	public override string ToString() 
	{	return ImportIO.ToIfcString( IfcId ) + "= IFCSTAIR(" +
		 global::ImportIO.ToIfcString( GlobalId ) + "," +
		ImportIO.ToIfcString( OwnerHistory ) + "," +
		ImportIO.SelectToIfcString( Name, Database ) + "," +
		ImportIO.SelectToIfcString( Description, Database ) + "," +
		ImportIO.SelectToIfcString( ObjectType, Database ) + "," +
		ImportIO.ToIfcString( ObjectPlacement ) + "," +
		ImportIO.ToIfcString( Representation ) + "," +
		ImportIO.SelectToIfcString( Tag, Database ) + "," +
		ImportIO.ToIfcString( PredefinedType ) + ");" ;
	} // ToString

	/// <summary>
	/// Builds a new object with the same IfcId and GlobalId; a null id becomes a null entry, any
	/// other id a value entry.
	/// </summary>
	public override IfcProduct UpdateWithGeometry( IfcId representationId, IfcId objectPlacementId )
	{
		return new IfcStair( Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new( objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId ), new( representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId ), Tag, PredefinedType ) ;
	} // UpdateWithGeometry

	/// <summary>
	/// Only the base references are returned, since the stair type is an enum, not a reference.
	/// </summary>
	public override IEnumerable< IfcId > ReferencedIfcIds() 
	{
		foreach ( var referenced in base.ReferencedIfcIds() )
			yield return referenced ;
	} // ReferencedIfcIds

	/// <summary>
	/// Every reference is translated through map; GlobalId and PredefinedType are copied unchanged,
	/// and the constructor registers the copy in other.
	/// </summary>
	public override void AddCopyTo( Dictionary< IfcId, IfcId > map, IfcDatabase other )
	{
		var copyIfcId = IfcId.IfcIdCopy( map ) ;

		var ownerHistory = OwnerHistory.IfcIdCopy( map ) ;
		var name = Name.IfcIdCopy( map ) ;
		var description = Description.IfcIdCopy( map ) ;
		var objectType = ObjectType.IfcIdCopy( map ) ;
		var objectPlacement = ObjectPlacement.IfcIdCopy( map ) ;
		var representation = Representation.IfcIdCopy( map ) ;
		var tag = Tag.IfcIdCopy( map ) ;

		new IfcStair( other, copyIfcId, GlobalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, PredefinedType ) ;
	} // AddCopyTo

	public override void SpawnDeepCopyTo( Dictionary< IfcId, IfcId > map, Dictionary< IfcId, List< IfcId > > thisAddOns, IfcDatabase target, Dictionary< IfcId, List< IfcId > > targetAddOns )
	{
		// An id already in map was copied or matched before, so repeat visits through shared
		// references do nothing.
		if ( ! map.ContainsKey( IfcId ) )
		{
			// Referenced objects are spawned first so their target ids are known; each call may
			// add entries to map.
			var ownerHistory2 = OwnerHistory.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map ) ;
			var name2 = Name.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map ) ;
			var description2 = Description.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map ) ;
			var objectType2 = ObjectType.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map ) ;
			var objectPlacement2 = ObjectPlacement.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map ) ;
			var representation2 = Representation.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map ) ;

			var tag2 = Tag.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map ) ;
			// A guid already used in the target is replaced with a newly spawned one.
			var globalId2 = ( target.GetIfcIdForGuid( GlobalId ) != null ) ? target.SpawnGuid() : GlobalId ;
			// The hash is built from the translated entries, so it is comparable with objects
			// already in the target.
			var contentHash = ComputeContentHash( name2, description2, objectType2, objectPlacement2, representation2, tag2, PredefinedType ) ;

			// The probe has a null database and a null id and is never registered; it only serves
			// to look up target objects with the same content.
			var existingIfcIds = target.ExistingIfcId( new IfcStair( null, IfcId.Null, globalId2, ownerHistory2, name2, description2, objectType2, objectPlacement2, representation2, tag2, PredefinedType, contentHash ) ) ;
			if ( existingIfcIds != null )
			{
				// Sorting by id makes the reused object the lowest matching id, not whatever order
				// the lookup returns.
				foreach ( var existingIfcId in existingIfcIds.OrderBy( x => x.Id ) )
				{
					var obj = ( IfcStair )target.GetObject( existingIfcId ) ;
					// The hash match is confirmed with a full deep comparison, add-ons included,
					// before reusing the object.
					if ( DeepEquals( thisAddOns, obj, targetAddOns, false ) )
					{ map.Add( IfcId, existingIfcId ) ;
					  return ;
					}
				}
			}

			// With no match, the object gets id max+1 and is registered and mapped before its
			// add-ons are spawned.
			var newObj = new IfcStair( target, new ( target.MaxIfcId() + 1 ), globalId2, ownerHistory2, name2, description2, objectType2, objectPlacement2, representation2, tag2, PredefinedType, contentHash ) ;
			newObj.AddToDatabase() ;
			map.Add( IfcId, newObj.IfcId ) ;

			// Add-ons are spawned onto the new id, passed as hookId.
			if ( thisAddOns.TryGetValue( IfcId, out var addOns ) && ( addOns != null ) )
			{
				foreach ( var addOn in addOns.Select( id => Database.GetObject( id ) ).Where( x => x != null ) )
					addOn.SpawnAddOnTo( map, thisAddOns, target, targetAddOns, newObj.IfcId ) ;
			}
		}
	} // SpawnDeepCopyTo

	/// <summary>
	/// A stair is never copied as another object's add-on, so this does nothing.
	/// </summary>
	public override void SpawnAddOnTo( Dictionary< IfcId, IfcId > map, Dictionary< IfcId, List< IfcId > > thisAddOns, IfcDatabase target, Dictionary< IfcId, List< IfcId > > targetAddOns, IfcId hookId ) 
	{
	} // SpawnAddOnTo

	/// <summary>
	/// Adds GlobalId and OwnerHistory to the checks made by SameContent.
	/// </summary>
	public override bool SameData( IIfcBase item )
	{
		if ( item == null ) return false ;
		if ( ( item is not IfcStair checkType ) || ( GlobalId != checkType.GlobalId ) || ( OwnerHistory != checkType.OwnerHistory ) )	return false ;
		return SameContent( checkType ) ;
	} // SameData

	/// <summary>
	/// Entries are compared as stored, so two stairs pointing to different but identical objects
	/// differ here.
	/// </summary>
	public override bool SameContent( IIfcBase item )
	{
		if ( item == null ) return false ;
		if ( ( item is not IfcStair checkType ) || ( Name != checkType.Name ) || ( Description != checkType.Description ) || ( ObjectType != checkType.ObjectType ) || ( ObjectPlacement != checkType.ObjectPlacement ) || ( Representation != checkType.Representation ) || ( Tag != checkType.Tag ) || ( PredefinedType != checkType.PredefinedType ) )	return false ;
		return true ;
	} // SameContent

	/// <summary>
	/// Covers exactly the fields SameContent compares, so objects equal under SameContent get the
	/// same hash.
	/// </summary>
	static uint ComputeContentHash( Entry< IfcId > name_3, Entry< IfcId > description_4, Entry< IfcId > objectType_5, Entry< IfcId > objectPlacement_6, Entry< IfcId > representation_7, Entry< IfcId > tag_8, Entry< IfcStairTypeEnum > predefinedType_9 )
	{
		Obtevia.Crc32 hash = new() ;
		ImportIO.Add( hash, name_3 ) ;
		ImportIO.Add( hash, description_4 ) ;
		ImportIO.Add( hash, objectType_5 ) ;
		ImportIO.Add( hash, objectPlacement_6 ) ;
		ImportIO.Add( hash, representation_7 ) ;
		ImportIO.Add( hash, tag_8 ) ;
		// The data-state byte is always added and the value byte only when present, so a null
		// entry never hashes like a set one.
		hash.Add( ( byte )predefinedType_9.Data ) ; if ( predefinedType_9.Data == DataEntry.Value ) { hash.Add( ( byte ) predefinedType_9.Value ) ; }

		return hash.Inverse ;
	} // ComputeContentHash

	/// <summary>
	/// A stair hooks onto no other object.
	/// </summary>
	public override IEnumerable< IfcId > AddOnTo()
	{
		return new IfcId[] {} ;
	} // AddOnTo

	/// <summary>
	/// Unlike ComputeContentHash, each reference is hashed through the object it points to, so
	/// equal content stored under different ids gives the same value.
	/// </summary>
	public override uint DeepHash( Dictionary< IfcId, List< IfcId > > addOns, bool callAsAddOn )
	{
		Obtevia.Crc32 hash = new() ;
		ImportDeepComparison.AddDeepHash( hash, Database, Name, addOns ) ;
		ImportDeepComparison.AddDeepHash( hash, Database, Description, addOns ) ;
		ImportDeepComparison.AddDeepHash( hash, Database, ObjectType, addOns ) ;
		ImportDeepComparison.AddDeepHash( hash, Database, ObjectPlacement, addOns ) ;
		ImportDeepComparison.AddDeepHash( hash, Database, Representation, addOns ) ;
		ImportDeepComparison.AddDeepHash( hash, Database, Tag, addOns ) ;
		hash.Add( ( byte )PredefinedType.Data ) ; if ( PredefinedType.Data == DataEntry.Value ) { hash.Add( ( byte ) PredefinedType.Value ) ; }

		// With no dictionary, or no entry for this id, a null add-on list is passed on.
		var addOnHash_7 = ( addOns != null ) && addOns.TryGetValue( IfcId, out var addOn ) ? addOn : null ;
		hash.Add( SharedDeepComparison.DeepHashExpressSet( Database, addOnHash_7, addOns, true ) ) ;
		return hash.Inverse ;

		// The AddOn list may alter the DeepHash ...
	} // DeepHash

	/// <summary>
	/// The two objects may live in different databases; each reference is resolved in its own
	/// database, and the first mismatch returns false.
	/// </summary>
	public override bool DeepEquals( Dictionary< IfcId, List< IfcId > > thisAddOns, IIfcBase item, Dictionary< IfcId, List< IfcId > > itemAddOns, bool callAsAddOn )
	{
		// A null item also fails this type test and returns false.
		if ( item is not IfcStair checkType ) 
			return false ;

		if ( ! ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, checkType.Database, checkType.Name, itemAddOns ) )
			return false ;

		if ( ! ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, checkType.Database, checkType.Description, itemAddOns ) )
			return false ;

		if ( ! ImportDeepComparison.DeepEquals( Database, ObjectType, thisAddOns, checkType.Database, checkType.ObjectType, itemAddOns ) )
			return false ;

		if ( ! ImportDeepComparison.DeepEquals( Database, ObjectPlacement, thisAddOns, checkType.Database, checkType.ObjectPlacement, itemAddOns ) )
			return false ;

		if ( ! ImportDeepComparison.DeepEquals( Database, Representation, thisAddOns, checkType.Database, checkType.Representation, itemAddOns ) )
			return false ;

		if ( ! ImportDeepComparison.DeepEquals( Database, Tag, thisAddOns, checkType.Database, checkType.Tag, itemAddOns ) )
			return false ;

		// The enum is compared directly, since it holds no reference to follow.
		if ( PredefinedType != checkType.PredefinedType )
			return false ;

		// Each side's add-on list is looked up by that side's own id in its own dictionary; a
		// missing one is passed as null.
		var addOnHash_7 = ( thisAddOns != null ) && thisAddOns.TryGetValue( IfcId, out var addOn ) ? addOn : null ;
		var addOnHash_7_2 = ( itemAddOns != null ) && itemAddOns.TryGetValue( checkType.IfcId, out var addOn_7 ) ? addOn_7 : null ;
		return SharedDeepComparison.DeepEqualsExpressSet( Database, addOnHash_7, thisAddOns, checkType.Database, addOnHash_7_2, itemAddOns, true ) ;

		// The AddOn list may alter the DeepEquals ...
	} // DeepEquals
}
