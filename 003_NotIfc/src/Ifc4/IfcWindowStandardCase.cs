/*
 * Holds one IFC window entity in an in-memory database and takes it through parsing, text output,
 * copying and deduplication. Parsing turns a list of attribute strings into typed entries and
 * builds the entity through the public constructor, which hashes the content and registers the
 * entity with its database. A deep copy first spawns every referenced entity into the target
 * database. It then looks there for an equal entity by content hash and DeepEquals before it
 * creates a new one. The content hash, SameContent, DeepHash and DeepEquals all cover the same
 * eleven attributes in the same order, and all leave out GlobalId and OwnerHistory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// Sealed, so the casts to IfcWindowStandardCase in the comparison methods match only exact
	/// instances of this class.
	/// </summary>
	public sealed class IfcWindowStandardCase : IfcWindow // Subtype of IfcWindow
	{
		/// <summary>
		/// Tells the database which entity kind this object is without a type check.
		/// </summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcWindowStandardCase; }

		/// <summary>
		/// Computes the content hash from the attributes before the instance exists, then registers
		/// it with AddToDatabase. Every caller that uses this fifteen-argument form (Spawn,
		/// parsing, UpdateWithGeometry, AddCopyTo) therefore gets an instance that is already
		/// registered.
		/// </summary>
		public IfcWindowStandardCase( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10, Entry<IfcWindowTypeEnum> predefinedType_11, Entry<IfcWindowTypePartitioningEnum> partitioningType_12, Entry<IfcId> userDefinedPartitioningType_13 )
			:this( database, id, globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,overallHeight_9,overallWidth_10,predefinedType_11,partitioningType_12,userDefinedPartitioningType_13, ComputeContentHash(name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,overallHeight_9,overallWidth_10,predefinedType_11,partitioningType_12,userDefinedPartitioningType_13 ) )
		{
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not register the instance. SpawnDeepCopyTo uses it for
		/// an unregistered lookup probe with a null database, and for a new instance that it
		/// registers itself.
		/// </summary>
		IfcWindowStandardCase( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10, Entry<IfcWindowTypeEnum> predefinedType_11, Entry<IfcWindowTypePartitioningEnum> partitioningType_12, Entry<IfcId> userDefinedPartitioningType_13,  uint contentHash )
			:base( database, id, globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,overallHeight_9,overallWidth_10,predefinedType_11,partitioningType_12,userDefinedPartitioningType_13,contentHash )
		{
		}

		/// <summary>
		/// Creates a new window in db under the next free id. For example, if MaxIfcId() returns
		/// 41, the new entity gets id 42.
		/// </summary>
		public static IfcWindowStandardCase Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10, Entry<IfcWindowTypeEnum> predefinedType_11, Entry<IfcWindowTypePartitioningEnum> partitioningType_12, Entry<IfcId> userDefinedPartitioningType_13 )
		{
			// A GlobalId may appear only once per database, so a duplicate is rejected before any
			// id is taken.
			if( db.GetIfcIdForGuid( globalId_1 ).HasValue ) { throw new Exception("IfcWindowStandardCase.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			var result = new IfcWindowStandardCase( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,overallHeight_9,overallWidth_10,predefinedType_11,partitioningType_12,userDefinedPartitioningType_13);
			return result;
		}


		/// <summary>
		/// Reads attributes by position: data[1] to data[12] map to OwnerHistory through
		/// UserDefinedPartitioningType. Index 0 is not read here, because the GlobalId comes in as
		/// its own argument.
		/// </summary>
		public static (bool converted,IfcBase result) TryWindowStandardCaseFromIfcString( IfcDatabase database,IfcId id,QGuid globalId_1,List<string> data )
		{
			// Stays true only if every attribute parses. Any failure clears it, but the entity is
			// still built from the fallback values.
			bool result = true;
			// A list that is too short is read as "$" for the missing positions. With five items,
			// for example, positions 5 to 12 all parse as "$".
			var s = 1  < data.Count ? data[ 1  ] : "$";
			Entry<IfcId> ownerHistory_2;
			// On failure the error is reported with the entity id and the raw text, and the
			// attribute becomes a null entry, so construction can go on.
			if( !ImportIO.TryFromIfcString( s, out ownerHistory_2 ) ) { result = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcWindowStandardCase " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s ); ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			s = 2  < data.Count ? data[ 2  ] : "$";
			Entry<IfcId> name_3;
			if( !ImportIO.TryFromIfcString( s, out name_3 ) ) { result = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcWindowStandardCase " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s ); name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			s = 3  < data.Count ? data[ 3  ] : "$";
			Entry<IfcId> description_4;
			if( !ImportIO.TryFromIfcString( s, out description_4 ) ) { result = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcWindowStandardCase " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s ); description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			s = 4  < data.Count ? data[ 4  ] : "$";
			Entry<IfcId> objectType_5;
			if( !ImportIO.TryFromIfcString( s, out objectType_5 ) ) { result = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcWindowStandardCase " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s ); objectType_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			s = 5  < data.Count ? data[ 5  ] : "$";
			Entry<IfcId> objectPlacement_6;
			if( !ImportIO.TryFromIfcString( s, out objectPlacement_6 ) ) { result = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcWindowStandardCase " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s ); objectPlacement_6 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			s = 6  < data.Count ? data[ 6  ] : "$";
			Entry<IfcId> representation_7;
			if( !ImportIO.TryFromIfcString( s, out representation_7 ) ) { result = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcWindowStandardCase " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s ); representation_7 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			s = 7  < data.Count ? data[ 7  ] : "$";
			Entry<IfcId> tag_8;
			if( !ImportIO.TryFromIfcString( s, out tag_8 ) ) { result = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcWindowStandardCase " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s ); tag_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			s = 8  < data.Count ? data[ 8  ] : "$";
			Entry<double> overallHeight_9;
			// A double that fails to parse falls back to a null entry whose value is zero.
			if( !ImportIO.TryFromIfcString( s, out overallHeight_9 ) ) { result = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcWindowStandardCase " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s ); overallHeight_9 = new Entry<double>( DataEntry.Null, 0f ); }
			s = 9  < data.Count ? data[ 9  ] : "$";
			Entry<double> overallWidth_10;
			if( !ImportIO.TryFromIfcString( s, out overallWidth_10 ) ) { result = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcWindowStandardCase " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s ); overallWidth_10 = new Entry<double>( DataEntry.Null, 0f ); }
			s = 10 < data.Count ? data[ 10 ] : "$";
			Entry<IfcWindowTypeEnum> predefinedType_11;
			// Enum attributes fall back to a null entry holding the enum's NULL member.
			if( !ImportIO.TryFromIfcString( s, out predefinedType_11 ) ) { result = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcWindowStandardCase " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcWindowTypeEnum> from " + s ); predefinedType_11 = new Entry<IfcWindowTypeEnum>(DataEntry.Null, IfcWindowTypeEnum.NULL); }
			s = 11 < data.Count ? data[ 11 ] : "$";
			Entry<IfcWindowTypePartitioningEnum> partitioningType_12;
			if( !ImportIO.TryFromIfcString( s, out partitioningType_12 ) ) { result = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcWindowStandardCase " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcWindowTypePartitioningEnum> from " + s ); partitioningType_12 = new Entry<IfcWindowTypePartitioningEnum>(DataEntry.Null, IfcWindowTypePartitioningEnum.NULL); }
			s = 12 < data.Count ? data[ 12 ] : "$";
			Entry<IfcId> userDefinedPartitioningType_13;
			if( !ImportIO.TryFromIfcString( s, out userDefinedPartitioningType_13 ) ) { result = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcWindowStandardCase " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s ); userDefinedPartitioningType_13 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// Uses the public constructor, so the entity is registered with the database even when
			// converted is false.
			return (result, new IfcWindowStandardCase( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10, predefinedType_11, partitioningType_12, userDefinedPartitioningType_13 ) );
		}


		/// <summary>
		/// Writes the attributes in the same order that parsing reads them. Name, Description,
		/// ObjectType, Tag and UserDefinedPartitioningType go through SelectToIfcString with the
		/// database, while the others are written straight from their own entry.
		/// </summary>
		public override string ToString() { return IfcId.ToIfcString()+ "= IFCWINDOWSTANDARDCASE("
			+ GlobalId.ToIfcString() + ","
			+ OwnerHistory.ToIfcString() + ","
			+ Name.SelectToIfcString(Database) + ","
			+ Description.SelectToIfcString(Database) + ","
			+ ObjectType.SelectToIfcString(Database) + ","
			+ ObjectPlacement.ToIfcString() + ","
			+ Representation.ToIfcString() + ","
			+ Tag.SelectToIfcString(Database) + ","
			+ OverallHeight.ToIfcString() + ","
			+ OverallWidth.ToIfcString() + ","
			+ PredefinedType.ToIfcString() + ","
			+ PartitioningType.ToIfcString() + ","
			+ UserDefinedPartitioningType.SelectToIfcString(Database) + ");" ; }

		/// <summary>
		/// Builds a copy with the same IfcId and GlobalId but new placement and representation. A
		/// null id becomes an entry marked DataEntry.Null instead of DataEntry.Value.
		/// </summary>
		public override IfcProduct UpdateWithGeometry( IfcId representationId, IfcId objectPlacementId )
		{
			return new IfcWindowStandardCase( Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType,
				new Entry<IfcId>( objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId ),
				new Entry<IfcId>( representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId ),
				Tag, OverallHeight, OverallWidth, PredefinedType, PartitioningType, UserDefinedPartitioningType );
		}

		/// <summary>
		/// Adds no references of its own, so the result is whatever the base class reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Copies into another database, translating every id-valued attribute through map.
		/// GlobalId and the plain double and enum values are passed over unchanged.
		/// </summary>
		public override void AddCopyTo( Dictionary<IfcId,IfcId> map, IfcDatabase other )
		{
			var other_ifcId = IfcId.IfcIdCopy( map );
			var other_ownerHistory = OwnerHistory.IfcIdCopy( map );
			var other_name = Name.IfcIdCopy( map );
			var other_description = Description.IfcIdCopy( map );
			var other_objectType = ObjectType.IfcIdCopy( map );
			var other_objectPlacement = ObjectPlacement.IfcIdCopy( map );
			var other_representation = Representation.IfcIdCopy( map );
			var other_tag = Tag.IfcIdCopy( map );
			var other_userDefinedPartitioningType = UserDefinedPartitioningType.IfcIdCopy( map );
			// The fifteen-argument constructor runs AddToDatabase on other, so the object is
			// registered there even though the local result is not used.
			var newIfcWindowStandardCase = new IfcWindowStandardCase( other, other_ifcId,GlobalId, other_ownerHistory,other_name,other_description,other_objectType,other_objectPlacement, other_representation,other_tag,OverallHeight,OverallWidth,PredefinedType,PartitioningType, other_userDefinedPartitioningType);
		}

		/// <summary>
		/// Does nothing if this entity is already in map. That stops repeated work when the same
		/// entity is reached through several references.
		/// </summary>
		public override void SpawnDeepCopyTo( Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns )
		{
			if( !map.ContainsKey( IfcId ) )
			{
				// Referenced entities are spawned first so their target ids are known. They are
				// spawned even if an equal window is then found in the target.
				var target_ownerHistory = OwnerHistory.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				var target_name = Name.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				var target_description = Description.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				var target_objectType = ObjectType.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				var target_objectPlacement = ObjectPlacement.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				var target_representation = Representation.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				var target_tag = Tag.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				var target_userDefinedPartitioningType = UserDefinedPartitioningType.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				// Keeps the GlobalId unless the target already uses it, in which case the target
				// supplies a fresh one.
				var target_globalId = target.GetIfcIdForGuid( GlobalId ).HasValue ? target.SpawnGuid() : GlobalId;
				// The hash is computed from the target-side ids, so it can match entities that
				// already live in the target database.
				uint target_contentHash = ComputeContentHash( target_name,target_description,target_objectType,target_objectPlacement,target_representation,target_tag,OverallHeight,OverallWidth,PredefinedType,PartitioningType,target_userDefinedPartitioningType );
				// The probe has a null database and IfcId.Null, and it goes through the
				// non-registering constructor. It is only used to ask the target which ids have
				// matching content.
				var otherIds = target.ExistingIfcId( new IfcWindowStandardCase( null,IfcId.Null, target_globalId, target_ownerHistory,target_name,target_description,target_objectType,target_objectPlacement,target_representation,target_tag,OverallHeight,OverallWidth,PredefinedType,PartitioningType,target_userDefinedPartitioningType,target_contentHash ) );
				if( otherIds != null )
				{
					// Candidates are checked in ascending id order, so when several are deeply
					// equal, the lowest id is the one reused.
					foreach( var otherId in otherIds.OrderBy( x => x.Id ) )
					{
						var other = ( IfcWindowStandardCase ) target.GetObject( otherId );
						// A match is only mapped. This entity's add-ons are not spawned in that
						// case.
						if( DeepEquals( thisAddOns, other, targetAddOns, false ) ) { map.Add( IfcId, otherId ); return; }
					}
				}
				// The new id is one past the target's current maximum. The private constructor is
				// used because the content hash is already known.
				var target_cartesianPointList3D = new IfcWindowStandardCase( target, new IfcId( target.MaxIfcId() + 1 ), target_globalId, target_ownerHistory,target_name,target_description,target_objectType,target_objectPlacement,target_representation,target_tag,OverallHeight,OverallWidth,PredefinedType,PartitioningType,target_userDefinedPartitioningType,target_contentHash);
				// Registration has to come before map.Add and the add-on spawning, so that the
				// add-ons can hook onto an entity that is already in the target.
				target_cartesianPointList3D.AddToDatabase();
				map.Add( IfcId, target_cartesianPointList3D.IfcId );
				List<IfcId> addOns;
				// A missing key and a null list both mean there are no add-ons. Ids that do not
				// resolve to an object in the source database are skipped.
				if( thisAddOns.TryGetValue( IfcId, out addOns ) && addOns != null )
				{
					// Each add-on is spawned with the new target id as its hook.
					foreach( var addOn in addOns.Select( id => Database.GetObject(id) ).Where( x => x!=null ) ) { addOn.SpawnAddOnTo( map,thisAddOns, target,targetAddOns, target_cartesianPointList3D.IfcId ); }
				}
			}
		}

		/// <summary>
		/// This entity is never spawned as another entity's add-on, so nothing happens here.
		/// </summary>
		public override void SpawnAddOnTo( Dictionary<IfcId,IfcId> map,Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns, IfcId hookId )
		{
		}

		/// <summary>
		/// Same data means the same GlobalId and OwnerHistory plus the same content. Null and other
		/// types give false.
		/// </summary>
		public override bool SameData( IIfcBase item )
		{
			if( item != null )
			{
				var castedItem = item as IfcWindowStandardCase;
				if( castedItem != null )
				{
					return GlobalId == castedItem.GlobalId && OwnerHistory == castedItem.OwnerHistory && SameContent( castedItem );
				}
			}
			return false;
		}
		
		/// <summary>
		/// Compares the eleven content attributes with each entry's own equality, without following
		/// references into the database as DeepEquals does.
		/// </summary>
		public override bool SameContent( IIfcBase item )
		{
			if( item != null )
			{
				var castedItem = item as IfcWindowStandardCase;
				if( castedItem != null )
				{
					return Name == castedItem.Name && Description == castedItem.Description && ObjectType == castedItem.ObjectType && ObjectPlacement == castedItem.ObjectPlacement && Representation == castedItem.Representation && Tag == castedItem.Tag && OverallHeight == castedItem.OverallHeight && OverallWidth == castedItem.OverallWidth && PredefinedType == castedItem.PredefinedType && PartitioningType == castedItem.PartitioningType && UserDefinedPartitioningType == castedItem.UserDefinedPartitioningType;
				}
			}
			return false;
		}

		/// <summary>
		/// Leaves out GlobalId and OwnerHistory, so two windows that differ only in those
		/// attributes get the same hash.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10, Entry<IfcWindowTypeEnum> predefinedType_11, Entry<IfcWindowTypePartitioningEnum> partitioningType_12, Entry<IfcId> userDefinedPartitioningType_13 )
		{
			var c = new Crc32();
			ImportIO.Add( c, name_3 );
			ImportIO.Add( c, description_4 );
			ImportIO.Add( c, objectType_5 );
			ImportIO.Add( c, objectPlacement_6 );
			ImportIO.Add( c, representation_7 );
			ImportIO.Add( c, tag_8 );
			ImportIO.Add( c, overallHeight_9 );
			ImportIO.Add( c, overallWidth_10 );
			// The presence tag of the enum is hashed first, and the value byte is added only when
			// the tag is DataEntry.Value. A null entry therefore contributes only its tag.
			c.Add( (byte) predefinedType_11.Data );
			if( predefinedType_11.Data == DataEntry.Value ) { c.Add( (byte) predefinedType_11.Value ); }
			c.Add( (byte) partitioningType_12.Data );
			if( partitioningType_12.Data == DataEntry.Value ) { c.Add( (byte) partitioningType_12.Value ); }
			ImportIO.Add( c, userDefinedPartitioningType_13 );
			return c.Inverse;
		}
	
		/// <summary>
		/// Returns an empty set: this entity attaches to no other entity as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Reference attributes are hashed through the entities they point to, together with their
		/// add-ons. Doubles and enums are hashed directly, in the same order as ComputeContentHash.
		/// </summary>
		public override uint DeepHash( Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn )
		{
			var c = new Crc32();
			ImportDeepComparison.AddDeepHash( c, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash( c, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash( c, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash( c, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash( c, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash( c, Database, Tag, addOns);
			ImportIO.Add( c, OverallHeight );
			ImportIO.Add( c, OverallWidth );
			c.Add( (byte) PredefinedType.Data );
			if( PredefinedType.Data == DataEntry.Value ) { c.Add( (byte) PredefinedType.Value ); }
			c.Add( (byte) PartitioningType.Data );
			if( PartitioningType.Data == DataEntry.Value ) { c.Add( (byte) PartitioningType.Value ); }
			ImportDeepComparison.AddDeepHash( c, Database, UserDefinedPartitioningType, addOns);
			List<IfcId> thisAddOns;
			// Looks up this entity's own add-on list. Without an addOns map, or without an entry
			// for this id, null is hashed as the add-on set.
			thisAddOns = addOns != null && addOns.TryGetValue( IfcId, out var tmp_8 ) ? tmp_8: null;
			c.Add( SharedDeepComparison.DeepHashExpressSet( Database, thisAddOns, addOns, true ) );
			return c.Inverse;
		}

		/// <summary>
		/// Checks the attributes in the same order as DeepHash and returns false at the first
		/// difference. References are compared across the two databases, each side with its own
		/// add-on map.
		/// </summary>
		public override bool DeepEquals( Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn )
		{
			if( item == null ) { return false; }
			var castedItem = item as IfcWindowStandardCase;
			if( castedItem == null ) { return false; }
			if( !ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, castedItem.Database, castedItem.Name, itemAddOns) ) { return false; }
			if( !ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, castedItem.Database, castedItem.Description, itemAddOns) ) { return false; }
			if( !ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, castedItem.Database, castedItem.ObjectType, itemAddOns) ) { return false; }
			if( !ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, castedItem.Database, castedItem.ObjectPlacement, itemAddOns) ) { return false; }
			if( !ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, castedItem.Database, castedItem.Representation, itemAddOns) ) { return false; }
			if( !ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, castedItem.Database, castedItem.Tag, itemAddOns) ) { return false; }
			if( OverallHeight != castedItem.OverallHeight ) { return false; }
			if( OverallWidth != castedItem.OverallWidth ) { return false; }
			if( PredefinedType != castedItem.PredefinedType ) { return false; }
			if( PartitioningType != castedItem.PartitioningType ) { return false; }
			if( !ImportDeepComparison.DeepEquals(Database, UserDefinedPartitioningType, thisAddOns, castedItem.Database, castedItem.UserDefinedPartitioningType, itemAddOns) ) { return false; }
			List<IfcId> thisAddOns_1, itemAddOns_1;
			// Each side's add-on list is looked up under that side's own IfcId, because the two
			// entities may have different ids in different databases.
			thisAddOns_1 = thisAddOns != null && thisAddOns.TryGetValue( IfcId, out var tmp_9 ) ? tmp_9: null;
			itemAddOns_1 = itemAddOns != null && itemAddOns.TryGetValue( castedItem.IfcId, out var tmp_10 ) ? tmp_10: null;
			// The add-on sets are compared last and decide the result once all attributes have
			// matched.
			return SharedDeepComparison.DeepEqualsExpressSet( Database, thisAddOns_1, thisAddOns, castedItem.Database, itemAddOns_1, itemAddOns, true );
		}
	}
}
