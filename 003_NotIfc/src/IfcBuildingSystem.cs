/*
 * Represents one IFC4 building-system record held in an IfcDatabase and handles its whole
 * lifecycle: parsing it from a STEP attribute list, writing it back as a STEP line, listing the
 * ids it references, and copying it into another database. Cheap matching uses a CRC32 content
 * hash over Name, Description, ObjectType, PredefinedType and LongName. Full matching uses deep
 * hashes and deep equality that follow referenced ids and add-ons across databases.
 * SpawnDeepCopyTo ties these together: it copies referenced objects first, then reuses an equal
 * object already in the target or adds a new one, recording each old-to-new id in a shared map.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc {
	namespace Ifc4 {
		public sealed class IfcBuildingSystem : IfcSystem {
			/// <summary>
			/// Stored as a plain enum entry, so copies keep it as is, while the id-typed attributes
			/// are remapped.
			/// </summary>
			public readonly Entry<IfcBuildingSystemTypeEnum> PredefinedType;
			/// <summary>
			/// Held as the id of another object rather than inline text, so it appears in
			/// ReferencedIfcIds, is remapped on copy and is followed in deep comparison.
			/// </summary>
			public readonly Entry<IfcId> LongName;	
		
			public override IfcClassId ClassId() {
				return IfcClassId.IfcBuildingSystem;
			}

			/// <summary>
			/// Public path: computes the content hash from the attributes and registers the object
			/// in the database, so every object built this way is live in that database.
			/// </summary>
			public IfcBuildingSystem( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcBuildingSystemTypeEnum> predefinedType_6, Entry<IfcId> longName_7 ) :
				this( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, longName_7, ComputeContentHash(name_3, description_4, objectType_5, predefinedType_6, longName_7) ) {
				AddToDatabase();
			}

			/// <summary>
			/// Takes a precomputed hash and does not register the object; SpawnDeepCopyTo uses it
			/// with a null database to build a lookup probe.
			/// </summary>
			IfcBuildingSystem ( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcBuildingSystemTypeEnum> predefinedType_6, Entry<IfcId> longName_7, UInt32 contentHash ) :
					base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash ) {
				PredefinedType = predefinedType_6;
				LongName = longName_7;
			}

			/// <summary>
			/// A new id is taken as the current maximum plus one. A guid already in the database
			/// throws, so callers needing a fresh guid must supply one.
			/// </summary>
			public static IfcBuildingSystem Spawn( IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcBuildingSystemTypeEnum> predefinedType_6, Entry<IfcId> longName_7 ) {
				if( db.GetIfcIdForGuid( globalId_1 ) != null ) {
					throw new Exception( "IfcBuildingSystem.Spawn : database already contains guid " + globalId_1.IfcGuid );
				}
				return new IfcBuildingSystem( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, longName_7 );
			}

			/// <summary>
			/// data[0] holds the global id, which the caller passes in already parsed, so parsing
			/// starts at index 1. A missing trailing attribute is read as "$".
			/// </summary>
			static public ( bool, IfcBase ) TryBuildingSystemFromIfcString( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List< string > data ) {
				// A failed attribute is logged, replaced by a Null entry and turns this flag
				// false. The object is still built and added to the database, so callers must
				// check the flag.
				var retVal = true;	
				var item = ( 1 < data.Count ? data[1] : "$" );
				Entry<IfcId> ownerHistory_2;
				if( !ImportIO.TryFromIfcString( item, out ownerHistory_2 ) ) {
					retVal = false;
					Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcBuildingSystem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item );
					ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
				}
				item = ( 2 < data.Count ? data[2] : "$" );
				Entry<IfcId> name_3;
				if( !ImportIO.TryFromIfcString( item, out name_3 ) ) {
					retVal = false;
					Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcBuildingSystem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item );
					name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
				}
				item = ( 3 < data.Count ? data[3] : "$" );
				Entry<IfcId> description_4;
				if( !ImportIO.TryFromIfcString( item, out description_4 ) ) {
					retVal = false;
					Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcBuildingSystem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item );
					description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
				}
				item = ( 4 < data.Count ? data[4] : "$" );
				Entry<IfcId> objectType_5;
				if( !ImportIO.TryFromIfcString( item, out objectType_5 ) ) {
					retVal = false;
					Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcBuildingSystem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item );
					objectType_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
				}
				item = ( 5 < data.Count ? data[5] : "$" );
				Entry<IfcBuildingSystemTypeEnum> predefinedType_6;
				if( !ImportIO.TryFromIfcString( item, out predefinedType_6 ) ) {
					retVal = false;
					Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcBuildingSystem " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcBuildingSystemTypeEnum> from " + item );
					predefinedType_6 = new Entry<IfcBuildingSystemTypeEnum>( DataEntry.Null, IfcBuildingSystemTypeEnum.NULL );
				}
				item = ( 6 < data.Count ? data[6] : "$" );
				Entry<IfcId> longName_7;
				if( !ImportIO.TryFromIfcString( item, out longName_7 ) ) {
					retVal = false;
					Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcBuildingSystem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item );
					longName_7 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
				}
				// Goes through the public constructor, so even a partly failed parse leaves the
				// object registered.
				return ( retVal, new IfcBuildingSystem( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, longName_7 ) );
			}

			public override String ToString() {
				// Attributes are written in the same order the parser reads them. The id-typed
				// ones go through SelectToIfcString with the database, while GlobalId,
				// OwnerHistory and PredefinedType are written directly.
				return (IfcId.ToIfcString() + "= IFCBUILDINGSYSTEM(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString( Database ) + "," + Description.SelectToIfcString( Database ) + "," + ObjectType.SelectToIfcString( Database ) + "," + PredefinedType.ToIfcString() + "," + LongName.SelectToIfcString( Database ) + ");");
       		}

			public override IEnumerable< IfcId > ReferencedIfcIds() {
				foreach( var r in base.ReferencedIfcIds() ) {
					yield return r;
				}
				// Only a present, non-null LongName id counts as a reference. Unset or null
				// entries yield nothing.
				if( LongName.Data == DataEntry.Value ) {
					var id = LongName.Value;
					if( !id.IsNull ) {
						yield return LongName.Value;
					}
				}
			}

			/// <summary>
			/// Every id attribute and the object's own id are translated through map. The public
			/// constructor then registers the copy in other, with GlobalId kept unchanged.
			/// </summary>
			public override void AddCopyTo( Dictionary< IfcId, IfcId > map, IfcDatabase other ) {
				var newId = SharedExtensions.IfcIdCopy( IfcId, map );
				var new_2 = ImportExtensions.IfcIdCopy( OwnerHistory, map );
				var new_3 = ImportExtensions.IfcIdCopy( Name, map );
				var new_4 = ImportExtensions.IfcIdCopy( Description, map );
				var new_5 = ImportExtensions.IfcIdCopy( ObjectType, map );
				var new_7 = ImportExtensions.IfcIdCopy( LongName, map );
				new IfcBuildingSystem( other, newId, GlobalId, new_2, new_3, new_4, new_5, PredefinedType, new_7 );
			}

			public override void SpawnDeepCopyTo( Dictionary< IfcId, IfcId > map, Dictionary< IfcId, List< IfcId > > thisAddOns, IfcDatabase target, Dictionary< IfcId, List< IfcId > > targetAddOns ) {
				// Objects already in map were copied or matched earlier, which stops repeat work
				// and endless recursion through shared references.
				if( !map.ContainsKey( IfcId ) ) {
					// Referenced objects are spawned first, so the new ids are known before this
					// object's hash and probe are built.
					var new_2 = ImportExtensions.IfcIdSpawn( OwnerHistory, Database, thisAddOns, target, targetAddOns, map );
					var new_3 = ImportExtensions.IfcIdSpawn( Name, Database, thisAddOns, target, targetAddOns, map );
					var new_4 = ImportExtensions.IfcIdSpawn( Description, Database, thisAddOns, target, targetAddOns, map );
					var new_5 = ImportExtensions.IfcIdSpawn( ObjectType, Database, thisAddOns, target, targetAddOns, map );
					var new_7 = ImportExtensions.IfcIdSpawn( LongName, Database, thisAddOns, target, targetAddOns, map );
					// A guid clash in the target gets a freshly spawned guid instead of failing
					// the way Spawn does.
					var newGlobalId = target.GetIfcIdForGuid( GlobalId ) != null ? target.SpawnGuid() : GlobalId;
					var contentHash = ComputeContentHash( new_3, new_4, new_5, PredefinedType, new_7 );
					// The probe has no database and is never registered. It only looks up
					// candidates in the target by content.
					var existingItems = target.ExistingIfcId( new IfcBuildingSystem( null, IfcId.Null, newGlobalId, new_2, new_3, new_4, new_5, PredefinedType, new_7, contentHash ) );
					if( existingItems != null ) {
						// Candidates are tried in ascending id order and the first deep-equal one
						// wins. This keeps reuse deterministic, and in that case this object's
						// add-ons are not spawned.
						foreach( var existingId in existingItems.OrderBy( x => x.Id ) ) {
							var existing = ( IfcBuildingSystem ) target.GetObject( existingId );
							if( DeepEquals( thisAddOns, existing, targetAddOns, false ) ) {
								map.Add( IfcId, existingId );
								return;
							}
						}
					}
					var newObject = new IfcBuildingSystem( target, new IfcId( target.MaxIfcId() + 1 ), newGlobalId, new_2, new_3, new_4, new_5, PredefinedType, new_7, contentHash );
					newObject.AddToDatabase();
					// The map entry is made before add-ons are spawned, so any add-on that reaches
					// this id through SpawnDeepCopyTo finds it already copied.
					map.Add( IfcId, newObject.IfcId );
					if( thisAddOns.TryGetValue( IfcId, out var addOns ) ) {
						if( addOns != null ) {
							foreach( var x in addOns.Select( id => Database.GetObject(id) ).Where( x => x != null ) ) {	
								x.SpawnAddOnTo( map, thisAddOns, target, targetAddOns, newObject.IfcId );
							}
						}
					}
				}
			}

			/// <summary>
			/// Building systems are never add-ons of anything (AddOnTo is empty), so there is
			/// nothing to attach to a hook here.
			/// </summary>
			public override void SpawnAddOnTo( Dictionary< IfcId, IfcId > map, Dictionary< IfcId, List< IfcId > > thisAddOns, IfcDatabase target, Dictionary< IfcId, List< IfcId > > targetAddOns, IfcId hookId ) {
				// Nothing to add to BuildingSystem in target
			}

			/// <summary>
			/// Identity match: GlobalId and OwnerHistory must be equal as well as the content
			/// fields checked by SameContent.
			/// </summary>
			public override bool SameData( IIfcBase item ) {
				if( ( item != null ) ) {
					if( item is IfcBuildingSystem itemIsNotNull ) {
						if( GlobalId == itemIsNotNull.GlobalId && OwnerHistory == itemIsNotNull.OwnerHistory ) {
							return SameContent( itemIsNotNull );
						}
					}
				}
				return false;
			}

			public override bool SameContent( IIfcBase item ) {
				if( ( item != null ) ) {
					if( item is IfcBuildingSystem itemIsNotNull ) {
						// Compares entries by equality of the stored ids, not the objects they
						// point to. For that, use DeepEquals.
						if( Name == itemIsNotNull.Name && Description == itemIsNotNull.Description && ObjectType == itemIsNotNull.ObjectType && PredefinedType == itemIsNotNull.PredefinedType && LongName == itemIsNotNull.LongName ) {
							return true;
						}
					}
				}
				return false;
			}

			/// <summary>
			/// GlobalId and OwnerHistory are left out, so two objects that differ only in those
			/// hash the same.
			/// </summary>
			static UInt32 ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcBuildingSystemTypeEnum> predefinedType_6, Entry<IfcId> longName_7 ) {
				var hashCode = new Obtevia.Crc32();
				ImportIO.Add( hashCode, name_3 );
				ImportIO.Add( hashCode, description_4 );
				ImportIO.Add( hashCode, objectType_5 );
				// The presence flag is hashed, then the enum value only when present. So
				// Data==Value with value X adds two bytes, and any Null entry adds one byte
				// whatever its stored value.
				hashCode.Add( (byte)predefinedType_6.Data );
				if( predefinedType_6.Data == DataEntry.Value ) {
					hashCode.Add( (byte)predefinedType_6.Value );
				}
				ImportIO.Add( hashCode, longName_7 );
				return hashCode.Inverse;
			}

			public override IEnumerable< IfcId > AddOnTo() {
				return Enumerable.Empty< IfcId >();
			}

			/// <summary>
			/// Follows the same field order as ComputeContentHash but hashes the referenced objects
			/// through the database. It then folds in a hash of this object's add-on set.
			/// DeepEquals checks the same fields and add-ons, so a change to one must be mirrored
			/// in the other.
			/// </summary>
			public override UInt32 DeepHash( Dictionary< IfcId, List< IfcId > > addOns, Boolean callAsAddOn ) {
				var hashCode = new Obtevia.Crc32();
				ImportDeepComparison.AddDeepHash( hashCode, Database, Name, addOns );
				ImportDeepComparison.AddDeepHash( hashCode, Database, Description, addOns );
				ImportDeepComparison.AddDeepHash( hashCode, Database, ObjectType, addOns );
				hashCode.Add( (byte)PredefinedType.Data );
				if( PredefinedType.Data == DataEntry.Value ) {
					hashCode.Add( (byte)PredefinedType.Value );
				}
				ImportDeepComparison.AddDeepHash( hashCode, Database, LongName, addOns );
				hashCode.Add( SharedDeepComparison.DeepHashExpressSet( Database, addOns != null && addOns.TryGetValue( IfcId, out var addOnsForItem ) ? addOnsForItem : null, addOns, true ) );
				return hashCode.Inverse;
			}

			/// <summary>
			/// Compares across two databases, each side resolving its own references and add-ons.
			/// GlobalId and OwnerHistory are not compared, so a copy with a new guid can still
			/// match.
			/// </summary>
			public override Boolean DeepEquals( Dictionary< IfcId, List< IfcId > > thisAddOns, IIfcBase item, Dictionary< IfcId, List< IfcId > > itemAddOns, Boolean callAsAddOn ) {
				if ( ( item == null ) ) {
					return false;
				}
				if ( !( item is IfcBuildingSystem itemIsNotNull ) ) {
					return false;
				}
				if( !ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, itemIsNotNull.Database, itemIsNotNull.Name, itemAddOns ) ) {
					return false;
				}
				if( !ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, itemIsNotNull.Database, itemIsNotNull.Description, itemAddOns ) ) {
					return false;
				}
				if( !ImportDeepComparison.DeepEquals( Database, ObjectType, thisAddOns, itemIsNotNull.Database, itemIsNotNull.ObjectType, itemAddOns ) ) {
					return false;
				}
				if( PredefinedType != itemIsNotNull.PredefinedType ) {
					return false;
				}
				if( !ImportDeepComparison.DeepEquals( Database, LongName, thisAddOns, itemIsNotNull.Database, itemIsNotNull.LongName, itemAddOns ) ) {
					return false;
				}
				// Each side looks up its add-on list by its own id, and a side with no entry is
				// compared as null.
				return SharedDeepComparison.DeepEqualsExpressSet( Database,  ( thisAddOns != null && thisAddOns.TryGetValue  ( IfcId, out var index0 ) ? index0 : null ), thisAddOns, itemIsNotNull.Database, ( itemAddOns != null && itemAddOns.TryGetValue( itemIsNotNull.IfcId, out var index1 ) ? index1 : null ), itemAddOns, true );
			}
		}
	}
}
