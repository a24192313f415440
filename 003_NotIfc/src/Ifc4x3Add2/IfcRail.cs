/*
 * Models a railing as a built element with one extra attribute, a predefined type enum. Every
 * creation path runs through the public constructor: Spawn for new objects,
 * TryRailingFromIfcString for STEP import and AddCopyTo for copies. That constructor hashes the
 * content attributes and registers the object in its database. Comparison works at three levels:
 * SameData adds identity to SameContent, while DeepHash and DeepEquals follow references through
 * the database and also cover add-on entities attached to this railing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

using static NotIfc.ImportExtensions;
using static NotIfc.ImportDeepComparison;
using static NotIfc.SharedExtensions;
using static NotIfc.SharedDeepComparison;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcRail : IfcBuiltElement
	{
		/// <summary>
		/// The Entry keeps a DataEntry tag alongside the enum value, so an unset type can be told
		/// apart from a set one. This is the only attribute added to the base, and every hash and
		/// comparison below includes it.
		/// </summary>
		public readonly Entry<IfcRailTypeEnum> PredefinedType;

		public override IfcClassId ClassId() => IfcClassId.IfcRail;

		/// <summary>
		/// The content hash covers Name through PredefinedType but not GlobalId or OwnerHistory.
		/// AddToDatabase runs after the base is built, so constructing a rail always changes the
		/// database it is given.
		/// </summary>
		public IfcRail( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRailTypeEnum> predefinedType_9 ) :
			this( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash( name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9 ) )
			=> AddToDatabase();

		/// <summary>
		/// Private, so the hash is computed once and passed to the base constructor as a finished
		/// value.
		/// </summary>
		IfcRail( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRailTypeEnum> predefinedType_9, uint contentHash ) :
			base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash )
		{
			PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Throws when the guid already maps to an id. Otherwise the new id is one past the current
		/// maximum: with MaxIfcId at 41, the rail gets 42.
		/// </summary>
		public static IfcRail Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRailTypeEnum> predefinedType_9 )
		{
			if( db.GetIfcIdForGuid( globalId_1 ) != null )
				throw new Exception( $"IfcRail.Spawn : database already contains guid {globalId_1.IfcGuid}" );
			return new IfcRail( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9 );
		}

		/// <summary>
		/// data lists the attribute strings in STEP order. Index 0 is skipped because globalId_1
		/// arrives already parsed. An index past the end of the list is read as "$", so a short
		/// list is padded instead of throwing.
		/// </summary>
		public static (bool success, IfcBase item) TryRailFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
		{
			// A failed attribute sets this to false, but parsing carries on, so every bad
			// attribute gets its own debug message.
			var res = true;

			var d1 = (1 < data.Count) ? data[1] : "$";
			if( !ImportIO.TryFromIfcString( d1, out Entry<IfcId> ownerHistory_2 ) )
			{
				res = false;
				Messages.Handle( Messages.Type.Debug, $"IfcRail {id.ToIfcString()} : Cannot parse Entry<IfcId> from {d1}" );
				// Substituting a Null entry lets the object still be built when an attribute fails
				// to parse.
				ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}

			var d2 = (2 < data.Count) ? data[2] : "$";
			if( !ImportIO.TryFromIfcString( d2, out Entry<IfcId> name_3 ) )
			{
				res = false;
				Messages.Handle( Messages.Type.Debug, $"IfcRail {id.ToIfcString()} : Cannot parse Entry<IfcId> from {d2}" );
				name_3 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}

			var d3 = (3 < data.Count) ? data[3] : "$";
			if( !ImportIO.TryFromIfcString( d3, out Entry<IfcId> description_4 ) )
			{
				res = false;
				Messages.Handle( Messages.Type.Debug, $"IfcRail {id.ToIfcString()} : Cannot parse Entry<IfcId> from {d3}" );
				description_4 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}

			var d4 = (4 < data.Count) ? data[4] : "$";
			if( !ImportIO.TryFromIfcString( d4, out Entry<IfcId> objectType_5 ) )
			{
				res = false;
				Messages.Handle( Messages.Type.Debug, $"IfcRail {id.ToIfcString()} : Cannot parse Entry<IfcId> from {d4}" );
				objectType_5 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}

			var d5 = (5 < data.Count) ? data[5] : "$";
			if( !ImportIO.TryFromIfcString( d5, out Entry<IfcId> objectPlacement_6 ) )
			{
				res = false;
				Messages.Handle( Messages.Type.Debug, $"IfcRail {id.ToIfcString()} : Cannot parse Entry<IfcId> from {d5}" );
				objectPlacement_6 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}

			var d6 = (6 < data.Count) ? data[6] : "$";
			if( !ImportIO.TryFromIfcString( d6, out Entry<IfcId> representation_7 ) )
			{
				res = false;
				Messages.Handle( Messages.Type.Debug, $"IfcRail {id.ToIfcString()} : Cannot parse Entry<IfcId> from {d6}" );
				representation_7 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}

			var d7 = (7 < data.Count) ? data[7] : "$";
			if( !ImportIO.TryFromIfcString( d7, out Entry<IfcId> tag_8 ) )
			{
				res = false;
				Messages.Handle( Messages.Type.Debug, $"IfcRail {id.ToIfcString()} : Cannot parse Entry<IfcId> from {d7}" );
				tag_8 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}

			var d8 = (8 < data.Count) ? data[8] : "$";
			if( !ImportIO.TryFromIfcString( d8, out Entry<IfcRailTypeEnum> predefinedType_9 ) )
			{
				res = false;
				Messages.Handle( Messages.Type.Debug, $"IfcRail {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcRailTypeEnum> from {d8}" );
				predefinedType_9 = new Entry<IfcRailTypeEnum>( DataEntry.Null, IfcRailTypeEnum.NULL );
			}

			// The rail is built, and so added to the database, even when res is false. The caller
			// learns of the failure only from the flag.
			return (res, new IfcRail( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9 ));
		}

		public override string ToString()
		{
			// Name, Description, ObjectType and Tag are written through SelectToIfcString with the
			// database. The other attributes use plain ToIfcString.
			return $"{IfcId.ToIfcString()}= IFCRAIL({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString( Database )},{Description.SelectToIfcString( Database )},{ObjectType.SelectToIfcString( Database )},{ObjectPlacement.ToIfcString()},{Representation.ToIfcString()},{Tag.SelectToIfcString( Database )},{PredefinedType.ToIfcString()});";
		}

		/// <summary>
		/// PredefinedType is an enum with no id in it, so the base's references are all there are.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Every id, including this rail's own, is translated through map. GlobalId and
		/// PredefinedType carry over unchanged. The constructed object is discarded because its
		/// constructor has already registered it in other.
		/// </summary>
		public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
		{
			var id = IfcId.IfcIdCopy( map );
			var ownerHistory_2 = OwnerHistory.IfcIdCopy( map );
			var name_3 = Name.IfcIdCopy( map );
			var description_4 = Description.IfcIdCopy( map );
			var objectType_5 = ObjectType.IfcIdCopy( map );
			var objectPlacement_6 = ObjectPlacement.IfcIdCopy( map );
			var representation_7 = Representation.IfcIdCopy( map );
			var tag_8 = Tag.IfcIdCopy( map );
			new IfcRail( other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType );
		}

		public override bool SameData( IIfcBase item )
		{
			// Identity (GlobalId and OwnerHistory) is checked only here. SameContent can therefore
			// match two rails that have different guids.
			if( (item is IfcRail it) && GlobalId == it.GlobalId && OwnerHistory == it.OwnerHistory )
				return SameContent( it );
			return false;
		}

		public override bool SameContent( IIfcBase item )
		{
			// Compares exactly the attributes that ComputeContentHash folds in, so equal content
			// gives an equal hash. A new attribute must be added to both.
			if( (item is IfcRail it) && Name == it.Name && Description == it.Description && ObjectType == it.ObjectType && ObjectPlacement == it.ObjectPlacement && Representation == it.Representation && Tag == it.Tag )
				return PredefinedType == it.PredefinedType;
			return false;
		}

		static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRailTypeEnum> predefinedType_9 )
		{
			var crc = new Crc32();
			crc.Add( name_3 );
			crc.Add( description_4 );
			crc.Add( objectType_5 );
			crc.Add( objectPlacement_6 );
			crc.Add( representation_7 );
			crc.Add( tag_8 );
			// The tag byte always goes in, and the enum byte follows only for a Value entry. A
			// Null type adds one byte and a set type adds two, so the two cases hash differently.
			crc.Add( (byte)predefinedType_9.Data );
			if( predefinedType_9.Data == DataEntry.Value ) crc.Add( (byte)predefinedType_9.Value );
			return crc.Inverse;
		}

		/// <summary>
		/// A rail is never an add-on to any other entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
		{
			var crc = new Crc32();
			// References are folded in through AddDeepHash with the database and add-on map, in
			// the same order DeepEquals checks them.
			crc.AddDeepHash( Database, Name, addOns );
			crc.AddDeepHash( Database, Description, addOns );
			crc.AddDeepHash( Database, ObjectType, addOns );
			crc.AddDeepHash( Database, ObjectPlacement, addOns );
			crc.AddDeepHash( Database, Representation, addOns );
			crc.AddDeepHash( Database, Tag, addOns );
			crc.Add( (byte)PredefinedType.Data );
			if( PredefinedType.Data == DataEntry.Value ) crc.Add( (byte)PredefinedType.Value );

			// Entities listed in addOns under this rail's id are hashed as one set. A null map or
			// a missing key passes null.
			var addOnsToMe = (addOns != null && addOns.TryGetValue( IfcId, out List<IfcId> ifcIds_8 )) ? ifcIds_8 : null;
			crc.Add( Database.DeepHashExpressSet( addOnsToMe, addOns, true ) );

			return crc.Inverse;
		}

		public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
		{
			// Fails fast, checking attributes in order. Each reference is compared across both
			// databases because the two rails may live in different ones.
			if( item is null ) return false;
			if( (item is IfcRail it) == false ) return false;
			if( Database.DeepEquals( Name, thisAddOns, it.Database, it.Name, itemAddOns ) == false ) return false;
			if( Database.DeepEquals( Description, thisAddOns, it.Database, it.Description, itemAddOns ) == false ) return false;
			if( Database.DeepEquals( ObjectType, thisAddOns, it.Database, it.ObjectType, itemAddOns ) == false ) return false;
			if( Database.DeepEquals( ObjectPlacement, thisAddOns, it.Database, it.ObjectPlacement, itemAddOns ) == false ) return false;
			if( Database.DeepEquals( Representation, thisAddOns, it.Database, it.Representation, itemAddOns ) == false ) return false;
			if( Database.DeepEquals( Tag, thisAddOns, it.Database, it.Tag, itemAddOns ) == false ) return false;
			if( PredefinedType != it.PredefinedType ) return false;

			// Each side finds its add-ons by its own id in its own map, because ids are not shared
			// between databases. The two resulting sets are then compared.
			var addOnsToMeThis = (thisAddOns != null && thisAddOns.TryGetValue( IfcId, out List<IfcId> ifcIds_5 )) ? ifcIds_5 : null;
			var addOnsToMeIt = (itemAddOns != null && itemAddOns.TryGetValue( it.IfcId, out List<IfcId> ifcIds_8 )) ? ifcIds_8 : null;

			return Database.DeepEqualsExpressSet( addOnsToMeThis, thisAddOns, it.Database, addOnsToMeIt, itemAddOns, true );
		}
	}
}
