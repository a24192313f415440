/*
 * Represents one stack terminal type record inside an IfcDatabase and handles its whole life
 * there: creation through Spawn or from parsed text, writing back to a text line, copying into
 * another database, and comparison. Every construction path ends in the public constructor. That
 * constructor computes a content hash from every attribute except GlobalId and OwnerHistory, then
 * registers the instance with AddToDatabase. SameContent, ComputeContentHash, DeepHash and
 * DeepEquals walk the same attributes in the same order. An attribute added or removed must
 * therefore be changed in all four, and also in the parser, ToString and AddCopyTo, so that equal
 * records keep hashing equally.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// IfcStackTerminalType
	/// </summary>

	[IfcNumber(888969350)]
	public sealed class IfcStackTerminalType : IfcFlowTerminalType
	{
		/// <summary>
		/// The only attribute this class adds to its base. It is stored as an Entry, so a null
		/// entry (DataEntry.Null) can be told apart from a set enum value. It holds no id, so it is
		/// compared directly rather than followed as a reference.
		/// </summary>
		public readonly Entry<IfcStackTerminalTypeEnum> PredefinedType;
		#region Boilerplate

		/// <summary>
		/// Reports the fixed class identifier for this entity kind, whatever data the instance
		/// holds.
		/// </summary>
		public override IfcClassId ClassId() => IfcClassId.IfcStackTerminalType;

		/// <summary>
		/// Public construction entry point: it chains to the private constructor with a content
		/// hash computed from the attributes. AddToDatabase runs in the body, so it is called only
		/// after the chained constructors have returned and PredefinedType is assigned.
		/// </summary>
		public IfcStackTerminalType( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStackTerminalTypeEnum> predefinedType_10) : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10) ) { AddToDatabase(); }
		/// <summary>
		/// Creates a brand-new instance whose id is one more than the database's current maximum;
		/// for example, a maximum of 41 gives id 42.
		/// </summary>
		public static IfcStackTerminalType Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStackTerminalTypeEnum> predefinedType_10 )
		{
			// A GUID that already maps to an id makes Spawn throw, instead of adding a second
			// record with the same GlobalId.
			if ( db.GetIfcIdForGuid( globalId_1 ).HasValue )
				throw new Exception( "IfcStackTerminalType.Spawn : database already contains guid " + globalId_1.IfcGuid );
			return new IfcStackTerminalType( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 );
		}

		/// <summary>
		/// Only sets fields and never registers the instance, so it must be reached through the
		/// public constructor, which does.
		/// </summary>
		private IfcStackTerminalType( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStackTerminalTypeEnum> predefinedType_10, uint contentHash ) : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash )
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Builds an instance from the split attribute strings of one record. Slot 0 is not read
		/// here because the GlobalId arrives already parsed in globalId_1; slots 1 to 9 map in
		/// order to the remaining attributes. A bad slot does not stop the parse: it is logged,
		/// replaced by a null entry and turns the returned flag false, but the instance is still
		/// created and registered, so callers must check the flag.
		/// </summary>
		public static (bool, IfcBase) TryStackTerminalTypeFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
		{
			// Starts true and is only ever set to false; one failed attribute is enough to clear
			// it.
			var ok = true;
			string dataStr;

			// Slots past the end of data are treated as the text "$" instead of causing an index
			// error.
			dataStr = 1 < data.Count ? data[1] : "$";
			if ( !ImportIO.TryFromIfcString( dataStr, out Entry<IfcId> ownerHistory_2 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcStackTerminalType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataStr );
				// The fallback keeps the constructor call at the end valid; the error has already
				// been reported just above.
				ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			dataStr = 2 < data.Count ? data[2] : "$";
			if ( !ImportIO.TryFromIfcString( dataStr, out Entry<IfcId> name_3 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcStackTerminalType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataStr );
				name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			dataStr = 3 < data.Count ? data[3] : "$";
			if ( !ImportIO.TryFromIfcString( dataStr, out Entry<IfcId> description_4 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcStackTerminalType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataStr );
				description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			dataStr = 4 < data.Count ? data[4] : "$";
			if ( !ImportIO.TryFromIfcString( dataStr, out Entry<IfcId> applicableOccurrence_5 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcStackTerminalType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataStr );
				applicableOccurrence_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			dataStr = 5 < data.Count ? data[5] : "$";
			if ( !ImportIO.TryFromIfcString( dataStr, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcStackTerminalType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataStr );
				// Collection-valued attributes fall back to a null entry that carries an empty
				// collection, not a null reference.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
			}

			dataStr = 6 < data.Count ? data[6] : "$";
			if ( !ImportIO.TryFromIfcString( dataStr, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcStackTerminalType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataStr );
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
			}

			dataStr = 7 < data.Count ? data[7] : "$";
			if ( !ImportIO.TryFromIfcString( dataStr, out Entry<IfcId> tag_8 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcStackTerminalType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataStr );
				tag_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			dataStr = 8 < data.Count ? data[8] : "$";
			if ( !ImportIO.TryFromIfcString( dataStr, out Entry<IfcId> elementType_9 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcStackTerminalType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataStr );
				elementType_9 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			dataStr = 9 < data.Count ? data[9] : "$";
			if ( !ImportIO.TryFromIfcString( dataStr, out Entry<IfcStackTerminalTypeEnum> predefinedType_10 ) )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcStackTerminalType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<Ifc4x3Add2.IfcStackTerminalTypeEnum> from " + dataStr );
				// The enum fallback pairs DataEntry.Null with the NULL member.
				predefinedType_10 = new Entry<IfcStackTerminalTypeEnum>( DataEntry.Null, IfcStackTerminalTypeEnum.NULL );
			}

			// Calls the public constructor, so even a partly failed parse is hashed and registered
			// before the flag is returned.
			return (ok, new IfcStackTerminalType( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 ));
		}

		#endregion

		#region Conversion
		#region String

		/// <summary>
		/// Writes the record as one text line: the id, then "= IFCSTACKTERMINALTYPE(", then all ten
		/// attributes separated by commas in the order the parser expects. Select-typed attributes
		/// go through SelectToIfcString, which needs the database; the others go through
		/// ToIfcString.
		/// </summary>
		public override string ToString() =>
			ImportIO.ToIfcString(IfcId) + "= IFCSTACKTERMINALTYPE(" + global::ImportIO.ToIfcString( GlobalId ) + "," + ImportIO.ToIfcString( OwnerHistory ) + "," + ImportIO.SelectToIfcString( Name,Database ) + "," + ImportIO.SelectToIfcString( Description,Database ) + "," + ImportIO.SelectToIfcString( ApplicableOccurrence,Database ) + "," + ImportIO.ToIfcString( HasPropertySets ) + "," + ImportIO.ToIfcString( RepresentationMaps ) + "," + ImportIO.SelectToIfcString( Tag,Database ) + "," + ImportIO.SelectToIfcString( ElementType,Database ) + "," + ImportIO.ToIfcString( PredefinedType ) + ");";
		#endregion

		/// <summary>
		/// IfcStackTerminalType ReferencedIfcIds
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
		#endregion

		#region Instance Update

		/// <summary>
		/// Recreates this record in another database. The record's own id and every id reference
		/// are translated through map, while GlobalId and PredefinedType are taken over unchanged
		/// because they hold no ids. Because the public constructor is used, the copy is hashed and
		/// registered in other.
		/// </summary>
		public override void AddCopyTo( Dictionary<IfcId,IfcId> map, IfcDatabase other )
		{
			IfcId ifcId = SharedExtensions.IfcIdCopy( IfcId, map );
			Entry<IfcId> ownerHistory_3 = ImportExtensions.IfcIdCopy( OwnerHistory, map );
			Entry<IfcId> name_4 = ImportExtensions.IfcIdCopy( Name, map );
			Entry<IfcId> description_5 = ImportExtensions.IfcIdCopy( Description, map );
			Entry<IfcId> applicableOccurrence_6 = ImportExtensions.IfcIdCopy( ApplicableOccurrence, map );
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_7 = ImportExtensions.IfcIdCopy( HasPropertySets, map );
			Entry<ReadOnlyCollection<IfcId>> representationMaps_8 = ImportExtensions.IfcIdCopy( RepresentationMaps, map );
			Entry<IfcId> tag_9 = ImportExtensions.IfcIdCopy( Tag, map );
			Entry<IfcId> elementType_10 = ImportExtensions.IfcIdCopy( ElementType, map );
			// The new object is not kept; the registration inside the constructor is what places
			// it in other.
			new IfcStackTerminalType( other, ifcId, GlobalId, ownerHistory_3, name_4, description_5, applicableOccurrence_6, hasPropertySets_7, representationMaps_8, tag_9, elementType_10, PredefinedType );
		}
		#endregion
		#region Instance Comparison

		/// <summary>
		/// Full equality: the identity attributes GlobalId and OwnerHistory must match, plus
		/// everything SameContent checks.
		/// </summary>
		public override bool SameData( IIfcBase item ) => item is IfcStackTerminalType other
			&& GlobalId == other.GlobalId
			&& OwnerHistory == other.OwnerHistory
			&& SameContent( other );

		/// <summary>
		/// IfcStackTerminalType SameContent
		/// </summary>
		public override bool SameContent( IIfcBase item ) => item is IfcStackTerminalType other
			&& Name == other.Name
			&& Description == other.Description
			&& ApplicableOccurrence == other.ApplicableOccurrence
			&& ImportExtensions.ContentEqualsExpressSet( HasPropertySets, other.HasPropertySets )
			&& ImportExtensions.ContentEquals( RepresentationMaps, other.RepresentationMaps )
			&& Tag == other.Tag
			&& ElementType == other.ElementType
			&& PredefinedType == other.PredefinedType;

		/// <summary>
		/// Hashes the same attributes SameContent compares, using the same variants: the set form
		/// for HasPropertySets and the plain form for RepresentationMaps, so records SameContent
		/// judges equal get the same hash. GlobalId and OwnerHistory are left out, so two records
		/// that differ only in identity hash alike.
		/// </summary>
		private static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStackTerminalTypeEnum> predefinedType_10 )
		{
			var crc = new Crc32();
			ImportIO.Add( crc, name_3 );
			ImportIO.Add( crc, description_4 );
			ImportIO.Add( crc, applicableOccurrence_5 );
			ImportExtensions.AddExpressSet( crc, hasPropertySets_6 );
			ImportExtensions.Add( crc, representationMaps_7 );
			ImportIO.Add( crc, tag_8 );
			ImportIO.Add( crc, elementType_9 );
			// The enum is hashed as its presence flag, followed by its value byte only when a
			// value is present. A null entry adds one byte and a set value adds two, so null and
			// any set value feed different byte sequences.
			crc.Add( ( byte ) predefinedType_10.Data );
			if ( predefinedType_10.Data == DataEntry.Value )
				crc.Add( ( byte ) predefinedType_10.Value );
			return crc.Inverse;
		}
		#endregion

		#region Instance DeepComparison

		/// <summary>
		/// IfcStackTerminalType AddOnTo
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Works like ComputeContentHash but follows each reference into Database, so the hash
		/// reflects the referenced records. It then mixes in a hash of the add-on records listed
		/// for this id in addOns. PredefinedType has no references and is added as raw bytes.
		/// </summary>
		public override uint DeepHash( Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn )
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash( crc, Database, Name, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, Description, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, ApplicableOccurrence, addOns );
			ImportDeepComparison.AddDeepHashExpressSet( crc, Database, HasPropertySets, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, RepresentationMaps, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, Tag, addOns );
			ImportDeepComparison.AddDeepHash( crc, Database, ElementType, addOns );
			crc.Add( ( byte ) PredefinedType.Data );
			if ( PredefinedType.Data == DataEntry.Value )
				crc.Add( ( byte ) PredefinedType.Value );
			List<IfcId> tempList;
			// A null dictionary, or no entry for this id, gives a null list, which is passed on to
			// DeepHashExpressSet as it is.
			List<IfcId> otherList = ( addOns != null && addOns.TryGetValue( IfcId, out tempList ) ) ? tempList : null;
			// The add-on list is hashed with the set helper, and its result is added to the CRC as
			// a single value.
			crc.Add( SharedDeepComparison.DeepHashExpressSet( Database, otherList, addOns, true ) );
			return crc.Inverse;
		}

		/// <summary>
		/// Deep counterpart of SameContent. Each attribute is compared by following references in
		/// each side's own database, stopping at the first mismatch; then the two add-on lists are
		/// compared. GlobalId and OwnerHistory are not compared here.
		/// </summary>
		public override bool DeepEquals( Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn )
		{
			if ( item == null )
				return false;
			
			// An item of any other class is never deep-equal.
			var other = item as IfcStackTerminalType;
			if ( other == null )
				return false;
			
			// compare attributes
			if ( !ImportDeepComparison.DeepEquals( this.Database, this.Name, thisAddOns, other.Database, other.Name, itemAddOns ) )
				return false;
			if ( !ImportDeepComparison.DeepEquals( this.Database, this.Description, thisAddOns, other.Database, other.Description, itemAddOns ) )
				return false;
			if ( !ImportDeepComparison.DeepEquals( this.Database, this.ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns ) )
				return false;
			if ( !ImportDeepComparison.DeepEqualsExpressSet( this.Database, this.HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns ) )
				return false;
			if ( !ImportDeepComparison.DeepEquals( this.Database, this.RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns ) )
				return false;
			if ( !ImportDeepComparison.DeepEquals( this.Database, this.Tag, thisAddOns, other.Database, other.Tag, itemAddOns ) )
				return false;
			if ( !ImportDeepComparison.DeepEquals( this.Database, this.ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns ) )
				return false;
			// PredefinedType holds no reference, so plain equality is enough.
			if ( this.PredefinedType != other.PredefinedType )
				return false;
			
			// compare addOns
			List<IfcId> thisAddOns1;
			List<IfcId> thisAddOnList = ( thisAddOns != null && thisAddOns.TryGetValue( IfcId, out thisAddOns1 ) ) ? thisAddOns1 : null;
			List<IfcId> itemAddOns1;
			// The other record's add-ons are looked up by its own IfcId in its own dictionary,
			// since its ids belong to its database.
			List<IfcId> itemAddOnList = ( itemAddOns != null && itemAddOns.TryGetValue( other.IfcId, out itemAddOns1 ) ) ? itemAddOns1 : null;
			// Add-on lists are compared with the set variant, the same one DeepHash uses, so the
			// hash and the equality agree.
			return SharedDeepComparison.DeepEqualsExpressSet( this.Database, thisAddOnList, thisAddOns, other.Database, itemAddOnList, itemAddOns, true );
		}
		#endregion
	}
}
