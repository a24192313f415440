/*
 * Holds a vibration damper element record. It has the inherited object attributes (global id,
 * owner history, name, description, object type, placement, representation, tag) plus a
 * PredefinedType enum entry. The public constructor and the text importer both create a record and
 * add it to the database. Spawn refuses a global id that the database already holds. The importer
 * reads attribute strings by position and collects errors instead of throwing. SameData requires
 * the same GlobalId and OwnerHistory. The content hash, SameContent, DeepHash and DeepEquals cover
 * only the remaining attributes, and the deep variants follow references across databases.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Obtevia;
using ValueTuple = System.ValueTuple;
namespace NotIfc
{
	namespace Ifc4x3Add2
	{
		public sealed class IfcVibrationDamper : IfcElementComponent
		{
			#region Declarations

			/// <summary>
			/// Stored as an enum entry rather than an id, so AddCopyTo passes it through unmapped
			/// and hashing uses its numeric value.
			/// </summary>
			public readonly Entry<IfcVibrationDamperTypeEnum> PredefinedType;

			public override IfcClassId ClassId() { return IfcClassId.IfcVibrationDamper; }

			#endregion

			#region IfcVibrationDamper

				public IfcVibrationDamper( IfcDatabase database
					, IfcId id
					, QGuid globalId
					, Entry<IfcId> ownerHistory
					, Entry<IfcId> name
					, Entry<IfcId> description
					, Entry<IfcId> objectType
					, Entry<IfcId> objectPlacement
					, Entry<IfcId> representation
					, Entry<IfcId> tag
					, Entry<IfcVibrationDamperTypeEnum> predefinedType ) : this( database, id, globalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, predefinedType, ComputeContentHash( name, description, objectType, objectPlacement, representation, tag, predefinedType ) )
				{
					AddToDatabase();
				}

			private IfcVibrationDamper( IfcDatabase database
				, IfcId id
				, QGuid globalId
				, Entry<IfcId> ownerHistory
				, Entry<IfcId> name
				, Entry<IfcId> description
				, Entry<IfcId> objectType
				, Entry<IfcId> objectPlacement
				, Entry<IfcId> representation
				, Entry<IfcId> tag
				, Entry<IfcVibrationDamperTypeEnum> predefinedType
				, uint contentHash ) : base( database, id, globalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, contentHash )
			{
				PredefinedType = predefinedType;
			}

			public static IfcVibrationDamper Spawn( IfcDatabase db
				, QGuid globalId
				, Entry<IfcId> ownerHistory
				, Entry<IfcId> name
				, Entry<IfcId> description
				, Entry<IfcId> objectType
				, Entry<IfcId> objectPlacement
				, Entry<IfcId> representation
				, Entry<IfcId> tag
				, Entry<IfcVibrationDamperTypeEnum> predefinedType )
			{
				// Unlike the vertex types, Spawn does not look for an equal record. A global id
				// already in the database raises an exception; otherwise the record takes the next
				// id after the current maximum. The public constructor adds it to the database, so
				// Spawn does not call AddToDatabase.
				if ( db.GetIfcIdForGuid( globalId ).HasValue )
					throw new Exception( "IfcVibrationDamper.Spawn : database already contains guid " + globalId.IfcGuid );
				return new IfcVibrationDamper( db, new IfcId( db.MaxIfcId() + 1 ), globalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, predefinedType );
			}

			public static (bool, IfcBase) TryVibrationDamperFromIfcString( IfcDatabase database
				, IfcId id
				, QGuid globalId
				, List<string> data )
			{
				bool ok = true;
				// Position 0 is not read here, and the global id arrives as a separate parameter.
				// Positions 1 to 8 map to owner history through predefined type, and any position
				// past the end of data reads as "$". For example, a list of 6 strings leaves
				// representation, tag and predefined type as "$".
				string sOwnerHistory = 1 < data.Count ? data[1] : "$";
				if ( !ImportIO.TryFromIfcString( sOwnerHistory, out Entry<IfcId> ownerHistory ) )
				{
					ok = false;
					Messages.Handle( Messages.Type.Error, $"IfcVibrationDamper {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + sOwnerHistory );
					ownerHistory = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
				}
				string sName = 2 < data.Count ? data[2] : "$";
				if ( !ImportIO.TryFromIfcString( sName, out Entry<IfcId> name ) )
				{
					ok = false;
					Messages.Handle( Messages.Type.Error, $"IfcVibrationDamper {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + sName );
					name = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
				}
				string sDescription = 3 < data.Count ? data[3] : "$";
				if ( !ImportIO.TryFromIfcString( sDescription, out Entry<IfcId> description ) )
				{
					ok = false;
					Messages.Handle( Messages.Type.Error, $"IfcVibrationDamper {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + sDescription );
					description = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
				}
				string sObjectType = 4 < data.Count ? data[4] : "$";
				if ( !ImportIO.TryFromIfcString( sObjectType, out Entry<IfcId> objectType ) )
				{
					ok = false;
					Messages.Handle( Messages.Type.Error, $"IfcVibrationDamper {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + sObjectType );
					objectType = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
				}
				string sObjectPlacement = 5 < data.Count ? data[5] : "$";
				if ( !ImportIO.TryFromIfcString( sObjectPlacement, out Entry<IfcId> objectPlacement ) )
				{
					ok = false;
					Messages.Handle( Messages.Type.Error, $"IfcVibrationDamper {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + sObjectPlacement );
					objectPlacement = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
				}
				string sRepresentation = 6 < data.Count ? data[6] : "$";
				if ( !ImportIO.TryFromIfcString( sRepresentation, out Entry<IfcId> representation ) )
				{
					ok = false;
					Messages.Handle( Messages.Type.Error, $"IfcVibrationDamper {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + sRepresentation );
					representation = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
				}
				string sTag = 7 < data.Count ? data[7] : "$";
				if ( !ImportIO.TryFromIfcString( sTag, out Entry<IfcId> tag ) )
				{
					ok = false;
					Messages.Handle( Messages.Type.Error, $"IfcVibrationDamper {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + sTag );
					tag = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
				}
				string sPredefinedType = 8 < data.Count ? data[8] : "$";
				if ( !ImportIO.TryFromIfcString( sPredefinedType, out Entry<IfcVibrationDamperTypeEnum> predefinedType ) )
				{
					ok = false;
					Messages.Handle( Messages.Type.Error, $"IfcVibrationDamper {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcVibrationDamperTypeEnum> from " + sPredefinedType );
					// The enum fallback pairs a null marker with the enum's NULL member, matching
					// the null-entry fallback used for the id attributes.
					predefinedType = new Entry<IfcVibrationDamperTypeEnum>( DataEntry.Null, IfcVibrationDamperTypeEnum.NULL );
				}
				// Failures are gathered into ok rather than stopping at the first one. The record
				// is built and added from whatever parsed, with each failed field set to null.
				return ( ok
					, new IfcVibrationDamper(
						database
						, id
						, globalId
						, ownerHistory
						, name
						, description
						, objectType
						, objectPlacement
						, representation
						, tag
						, predefinedType
						)
					);
			}

			#endregion

			#region Overrides

			/// <summary>
			/// Writes the attributes in the same positional order the importer reads them, starting
			/// with the global id. Name, description, object type and tag are written through
			/// SelectToIfcString with this record's database.
			/// </summary>
			public override string ToString() { return $"{IfcId.ToIfcString()}" + $"= IFCVIBRATIONDAMPER(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString( Database ) + "," + Description.SelectToIfcString( Database ) + "," + ObjectType.SelectToIfcString( Database ) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString( Database ) + "," + PredefinedType.ToIfcString() + ");"; }

			public override IEnumerable<IfcId> ReferencedIfcIds()
			{
				return base.ReferencedIfcIds();
			}

			public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
			{
				var newIfcId = SharedExtensions.IfcIdCopy( IfcId, map );
				var newOwnerHistory = OwnerHistory.IfcIdCopy( map );
				var newName = Name.IfcIdCopy( map );
				var newDescription = Description.IfcIdCopy( map );
				var newObjectType = ObjectType.IfcIdCopy( map );
				var newObjectPlacement = ObjectPlacement.IfcIdCopy( map );
				var newRepresentation = Representation.IfcIdCopy( map );
				var newTag = Tag.IfcIdCopy( map );
				// The copy keeps the same GlobalId and PredefinedType, while every id-valued
				// attribute is translated through map. The public constructor then adds it to
				// other.
				var newTarget = new IfcVibrationDamper( other,
					newIfcId
					, GlobalId
					, newOwnerHistory
					, newName
					, newDescription
					, newObjectType
					, newObjectPlacement
					, newRepresentation
					, newTag
					, PredefinedType
					);
			}

			/// <summary>
			/// Two dampers have the same data only if GlobalId and OwnerHistory match, in addition
			/// to every attribute SameContent checks. SameContent alone ignores those two.
			/// </summary>
			public override bool SameData( IIfcBase item ) { if ( item is IfcVibrationDamper typed && GlobalId == typed.GlobalId && OwnerHistory == typed.OwnerHistory ) return SameContent( item ); return false; }

			public override bool SameContent( IIfcBase item )
			{
				return item is IfcVibrationDamper typed && Name == typed.Name && Description == typed.Description && ObjectType == typed.ObjectType && ObjectPlacement == typed.ObjectPlacement && Representation == typed.Representation && Tag == typed.Tag && PredefinedType == typed.PredefinedType;
			}

			/// <summary>
			/// GlobalId and OwnerHistory are not hashed, so records that differ only in those share
			/// a content hash, consistent with SameContent leaving them out.
			/// </summary>
			private static uint ComputeContentHash( Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> objectType, Entry<IfcId> objectPlacement, Entry<IfcId> representation, Entry<IfcId> tag, Entry<IfcVibrationDamperTypeEnum> predefinedType )
			{
				Crc32 c = new Crc32();
				c.Add( name );
				c.Add( description );
				c.Add( objectType );
				c.Add( objectPlacement );
				c.Add( representation );
				c.Add( tag );
				// The enum is hashed as its null/value marker byte, plus its value byte only when
				// a value is present. Two null entries therefore hash alike whatever value they
				// hold.
				c.Add( (byte)predefinedType.Data );
				if ( predefinedType.Data == DataEntry.Value )
				{
					c.Add( (byte)predefinedType.Value );
				}
				return c.Inverse;
			}

			#endregion

			#region DeepCopy support

			public override IEnumerable<IfcId> AddOnTo()
			{
				yield break;
			}

			public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
			{
				Crc32 c = new Crc32();

				// References go through ImportDeepComparison with Database and addOns rather than
				// being hashed as raw entries. GlobalId and OwnerHistory are left out, as in the
				// content hash. This field order must stay fixed for hashes to remain comparable.
				ImportDeepComparison.AddDeepHash( c, Database, Name, addOns );
				ImportDeepComparison.AddDeepHash( c, Database, Description, addOns );
				ImportDeepComparison.AddDeepHash( c, Database, ObjectType, addOns );
				ImportDeepComparison.AddDeepHash( c, Database, ObjectPlacement, addOns );
				ImportDeepComparison.AddDeepHash( c, Database, Representation, addOns );
				ImportDeepComparison.AddDeepHash( c, Database, Tag, addOns );
				c.Add( (byte)PredefinedType.Data );
				if ( PredefinedType.Data == DataEntry.Value )
				{
					c.Add( (byte)PredefinedType.Value );
				}

				var thisAddOn = ( addOns != null && addOns.TryGetValue( IfcId, out var x1 ) ) ? x1 : null;
				c.Add( SharedDeepComparison.DeepHashExpressSet( Database, thisAddOn, addOns, true ) );
				return c.Inverse;
			}

			public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
			{
				if ( item == null )
					return false;
				if ( !( item is IfcVibrationDamper typed ) )
					return false;

				if ( !ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, typed.Database, typed.Name, itemAddOns ) )
					return false;
				if ( !ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, typed.Database, typed.Description, itemAddOns ) )
					return false;
				if ( !ImportDeepComparison.DeepEquals( Database, ObjectType, thisAddOns, typed.Database, typed.ObjectType, itemAddOns ) )
					return false;
				if ( !ImportDeepComparison.DeepEquals( Database, ObjectPlacement, thisAddOns, typed.Database, typed.ObjectPlacement, itemAddOns ) )
					return false;
				if ( !ImportDeepComparison.DeepEquals( Database, Representation, thisAddOns, typed.Database, typed.Representation, itemAddOns ) )
					return false;
				if ( !ImportDeepComparison.DeepEquals( Database, Tag, thisAddOns, typed.Database, typed.Tag, itemAddOns ) )
					return false;
				// The enum has nothing to follow, so it is compared directly as an entry rather
				// than through ImportDeepComparison.
				if ( PredefinedType != typed.PredefinedType )
					return false;

				var lastAddOn = ( thisAddOns != null && thisAddOns.TryGetValue( IfcId, out var x2 ) ) ? x2 : null;
				var typedAddOn = ( itemAddOns != null && itemAddOns.TryGetValue( typed.IfcId, out var x3 ) ) ? x3 : null;
				// Finally, the add-on lists stored under each record's IfcId are compared. A null
				// map or a missing key passes null for that side.
				if ( !SharedDeepComparison.DeepEqualsExpressSet( Database, lastAddOn, thisAddOns, typed.Database, typedAddOn, itemAddOns, true ) )
					return false;
				return true;
			}

			#endregion
		}
	} // end namespace Ifc4x3Add2
} // end namespace NotIfc
