/*
 * Holds one stair element in an IfcDatabase: the attributes of its base plus a predefined stair
 * kind. It covers parsing the record from split text, writing it back, copying it across databases
 * and comparing it. The public constructor is the single place where an instance gets its content
 * hash and is registered; Spawn, the parser and AddCopyTo all go through it. Content equality, the
 * content hash, the deep hash and deep equality each cover Name, Description, ObjectType,
 * ObjectPlacement, Representation, Tag and PredefinedType in that order, leaving out GlobalId and
 * OwnerHistory. They must be kept in step whenever attributes change.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// IfcStair
	/// </summary>

	[IfcNumber(331165859)]
	public sealed class IfcStair : IfcBuiltElement
	{
		/// <summary>
		/// Added on top of the base attributes. As an Entry it records whether a value is present,
		/// and it carries no id, so it is never translated or followed.
		/// </summary>
		public readonly Entry<IfcStairTypeEnum> PredefinedType;
		#region Boilerplate

		/// <summary>
		/// Fixed class identifier for stairs, independent of the instance's data.
		/// </summary>
		public override IfcClassId ClassId() => IfcClassId.IfcStair;

		/// <summary>
		/// Chains to the private constructor with a freshly computed content hash, and calls
		/// AddToDatabase only once that returns, so the record is registered fully initialized.
		/// </summary>
		public IfcStair( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcStairTypeEnum> predefinedType_9 ) : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9) ) { AddToDatabase(); }
		/// <summary>
		/// Guards against a duplicate GlobalId, then takes the id after the database's largest; for
		/// example, a maximum of 7 yields id 8.
		/// </summary>
		public static IfcStair Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcStairTypeEnum> predefinedType_9 )
		{
			// Throws rather than creating a second record with the same GUID.
			if ( db.GetIfcIdForGuid( globalId_1 ).HasValue )
				throw new Exception( "IfcStair.Spawn : database already contains guid " + globalId_1.IfcGuid );
			return new IfcStair( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9 );
		}

		/// <summary>
		/// Takes the precomputed hash and passes it to the base. It does not register the instance,
		/// which is why every caller goes through the public constructor.
		/// </summary>
		private IfcStair( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcStairTypeEnum> predefinedType_9, uint contentHash ) : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash )
		{
			PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Reads slots 1 to 8 of data into the attributes after GlobalId, which the caller has
		/// already parsed from slot 0. Each slot is tried on its own: a parse failure logs an error
		/// naming the record id, sets a null fallback and clears the result flag. Parsing then
		/// carries on, so every bad slot is reported in one pass.
		/// </summary>
		public static (bool, IfcBase) TryStairFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
		{
			var ok = true;
			string dataStr;

			// An index past the end of the list is read as "$", so a truncated record does not
			// throw here.
			dataStr = 1 < data.Count ? data[1] : "$";
			if ( !ImportIO.TryFromIfcString( dataStr, out Entry<IfcId> ownerHistory_2 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcStair " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataStr );
				// The fallback keeps the constructor call below valid; ok already records the
				// failure.
				ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			dataStr = 2 < data.Count ? data[2] : "$";
			if ( !ImportIO.TryFromIfcString( dataStr, out Entry<IfcId> name_3 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcStair " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataStr );
				name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			dataStr = 3 < data.Count ? data[3] : "$";
			if ( !ImportIO.TryFromIfcString( dataStr, out Entry<IfcId> description_4 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcStair " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataStr );
				description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			dataStr = 4 < data.Count ? data[4] : "$";
			if ( !ImportIO.TryFromIfcString( dataStr, out Entry<IfcId> objectType_5 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcStair " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataStr );
				objectType_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			dataStr = 5 < data.Count ? data[5] : "$";
			if ( !ImportIO.TryFromIfcString( dataStr, out Entry<IfcId> objectPlacement_6 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcStair " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataStr );
				objectPlacement_6 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			dataStr = 6 < data.Count ? data[6] : "$";
			if ( !ImportIO.TryFromIfcString( dataStr, out Entry<IfcId> representation_7 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcStair " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataStr );
				representation_7 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			dataStr = 7 < data.Count ? data[7] : "$";
			if ( !ImportIO.TryFromIfcString( dataStr, out Entry<IfcId> tag_8 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcStair " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataStr );
				tag_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			dataStr = 8 < data.Count ? data[8] : "$";
			if ( !ImportIO.TryFromIfcString( dataStr, out Entry<IfcStairTypeEnum> predefinedType_9 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcStair " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<Ifc4x3Add2.IfcStairTypeEnum> from " + dataStr );
				// NULL with DataEntry.Null is the enum's fallback value.
				predefinedType_9 = new Entry<IfcStairTypeEnum>( DataEntry.Null, IfcStairTypeEnum.NULL );
			}

			// The object is created and registered even when ok is false; the flag only tells the
			// caller that the data was incomplete.
			return (ok, new IfcStair( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9 ));
		}

		#endregion

		#region Conversion
		#region String

		/// <summary>
		/// Emits the record line: the id, then "= IFCSTAIR(", then nine attributes in parse order.
		/// ObjectPlacement and Representation are written with ToIfcString, unlike the select-typed
		/// Name, Description, ObjectType and Tag, which need the database.
		/// </summary>
		public override string ToString() =>
			ImportIO.ToIfcString(IfcId) + "= IFCSTAIR(" + global::ImportIO.ToIfcString( GlobalId ) + "," + ImportIO.ToIfcString( OwnerHistory ) + "," + ImportIO.SelectToIfcString( Name,Database ) + "," + ImportIO.SelectToIfcString( Description,Database ) + "," + ImportIO.SelectToIfcString( ObjectType,Database ) + "," + ImportIO.ToIfcString( ObjectPlacement ) + "," + ImportIO.ToIfcString( Representation ) + "," + ImportIO.SelectToIfcString( Tag,Database ) + "," + ImportIO.ToIfcString( PredefinedType ) + ");";
		#endregion

		/// <summary>
		/// IfcStair ReferencedIfcIds
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
		#endregion

		#region Instance Update

		/// <summary>
		/// Copies this record into other with ids remapped through map. The record's own id and
		/// each reference attribute are translated; GlobalId and PredefinedType are copied as they
		/// are.
		/// </summary>
		public override void AddCopyTo( Dictionary<IfcId,IfcId> map, IfcDatabase other )
		{
			IfcId ifcId = SharedExtensions.IfcIdCopy( IfcId, map );
			Entry<IfcId> ownerHistory_3 = ImportExtensions.IfcIdCopy( OwnerHistory, map );
			Entry<IfcId> name_4 = ImportExtensions.IfcIdCopy( Name, map );
			Entry<IfcId> description_5 = ImportExtensions.IfcIdCopy( Description, map );
			Entry<IfcId> objectType_6 = ImportExtensions.IfcIdCopy( ObjectType, map );
			Entry<IfcId> objectPlacement_7 = ImportExtensions.IfcIdCopy( ObjectPlacement, map );
			Entry<IfcId> representation_8 = ImportExtensions.IfcIdCopy( Representation, map );
			Entry<IfcId> tag_9 = ImportExtensions.IfcIdCopy( Tag, map );
			// Nothing is returned; the public constructor registers the copy in other.
			new IfcStair( other, ifcId, GlobalId, ownerHistory_3, name_4, description_5, objectType_6, objectPlacement_7, representation_8, tag_9, PredefinedType );
		}
		#endregion
		#region Instance Comparison

		/// <summary>
		/// SameContent plus identity: GlobalId and OwnerHistory must both match as well.
		/// </summary>
		public override bool SameData( IIfcBase item ) => item is IfcStair other
			&& GlobalId == other.GlobalId
			&& OwnerHistory == other.OwnerHistory
			&& SameContent( other );

		/// <summary>
		/// IfcStair SameContent
		/// </summary>
		public override bool SameContent( IIfcBase item ) => item is IfcStair other
			&& Name == other.Name
			&& Description == other.Description
			&& ObjectType == other.ObjectType
			&& ObjectPlacement == other.ObjectPlacement
			&& Representation == other.Representation
			&& Tag == other.Tag
			&& PredefinedType == other.PredefinedType;

		/// <summary>
		/// Hashes exactly the attributes SameContent checks, in the same order, so content-equal
		/// stairs hash equally; identity attributes are excluded.
		/// </summary>
		private static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcStairTypeEnum> predefinedType_9 )
		{
			var crc = new Crc32();
			ImportIO.Add( crc, name_3 );
			ImportIO.Add( crc, description_4 );
			ImportIO.Add( crc, objectType_5 );
			ImportIO.Add( crc, objectPlacement_6 );
			ImportIO.Add( crc, representation_7 );
			ImportIO.Add( crc, tag_8 );
			// The presence flag is always hashed and the value byte only if a value is present, so
			// an absent kind and a present one never feed the same bytes.
			crc.Add( ( byte ) predefinedType_9.Data );
			if ( predefinedType_9.Data == DataEntry.Value )
				crc.Add( ( byte ) predefinedType_9.Value );
			return crc.Inverse;
		}
		#endregion

		#region Instance DeepComparison

		/// <summary>
		/// IfcStair AddOnTo
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Follows each reference attribute through Database, then adds the hash of this record's
		/// add-on list, looked up by IfcId and hashed as a set. PredefinedType is added as raw
		/// bytes because it references nothing.
		/// </summary>
		public override uint DeepHash( Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn )
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash( crc, Database, Name, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, Description, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, ObjectType, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, ObjectPlacement, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, Representation, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, Tag, addOns );
			crc.Add( ( byte ) PredefinedType.Data );
			if ( PredefinedType.Data == DataEntry.Value )
				crc.Add( ( byte ) PredefinedType.Value );
			List<IfcId> tempList;
			// Null when addOns is null or has no entry for this id.
			List<IfcId> otherList = ( addOns != null && addOns.TryGetValue( IfcId, out tempList ) ) ? tempList : null;
			crc.Add( SharedDeepComparison.DeepHashExpressSet( Database, otherList, addOns, true ) );
			return crc.Inverse;
		}

		/// <summary>
		/// Returns false for a null or non-stair item, then at the first attribute whose referenced
		/// data differs. Otherwise the result depends on the two add-on lists. Each side is
		/// resolved against its own database and its own add-on dictionary.
		/// </summary>
		public override bool DeepEquals( Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn )
		{
			if ( item == null )
				return false;
			
			var other = item as IfcStair;
			if ( other == null )
				return false;
			
			// compare attributes
			if ( !ImportDeepComparison.DeepEquals( this.Database, this.Name, thisAddOns, other.Database, other.Name, itemAddOns ) )
				return false;
			if ( !ImportDeepComparison.DeepEquals( this.Database, this.Description, thisAddOns, other.Database, other.Description, itemAddOns ) )
				return false;
			if ( !ImportDeepComparison.DeepEquals( this.Database, this.ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns ) )
				return false;
			if ( !ImportDeepComparison.DeepEquals( this.Database, this.ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns ) )
				return false;
			if ( !ImportDeepComparison.DeepEquals( this.Database, this.Representation, thisAddOns, other.Database, other.Representation, itemAddOns ) )
				return false;
			if ( !ImportDeepComparison.DeepEquals( this.Database, this.Tag, thisAddOns, other.Database, other.Tag, itemAddOns ) )
				return false;
			// Compared directly, since the enum entry references nothing.
			if ( this.PredefinedType != other.PredefinedType )
				return false;
			
			// compare addOns
			List<IfcId> thisAddOns1;
			List<IfcId> thisAddOnList = ( thisAddOns != null && thisAddOns.TryGetValue( IfcId, out thisAddOns1 ) ) ? thisAddOns1 : null;
			List<IfcId> itemAddOns1;
			// The other side's list is found under other.IfcId, not this IfcId.
			List<IfcId> itemAddOnList = ( itemAddOns != null && itemAddOns.TryGetValue( other.IfcId, out itemAddOns1 ) ) ? itemAddOns1 : null;
			// Uses the set comparison, matching the set hash used in DeepHash.
			return SharedDeepComparison.DeepEqualsExpressSet( this.Database, thisAddOnList, thisAddOns, other.Database, itemAddOnList, itemAddOns, true );
		}
		#endregion
	}
}
