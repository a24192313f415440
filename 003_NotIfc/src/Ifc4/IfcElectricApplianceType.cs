/*
 * Represents one IFC4 electric appliance type record held in an IfcDatabase. It parses the record
 * from a list of STEP attribute strings, writes it back as a STEP line, and copies it into another
 * database. Comparison works at two levels. A shallow content hash, computed at construction, is
 * used to find candidate duplicates in a target database. Deep hashing and deep equality follow
 * referenced ids and add-on lists. Deep copying first spawns every referenced entity into the
 * target, then either reuses a deep-equal match there or creates a new record and replays this
 * object's add-ons onto it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
public sealed class IfcElectricApplianceType : IfcFlowTerminalType
{
	/// <summary>
	/// The only attribute stored in this class; all others live in the base type. Its Data state
	/// decides whether Value takes part in hashing.
	/// </summary>
	public readonly Entry<IfcElectricApplianceTypeEnum> PredefinedType;

	public override IfcClassId ClassId()
	{
		return IfcClassId.IfcElectricApplianceType;
	}

	/// <summary>
	/// Computes the content hash from every attribute except GlobalId and OwnerHistory, then calls
	/// AddToDatabase. Spawn, the string parser and AddCopyTo all go through this constructor, so
	/// each of them registers the new object.
	/// </summary>
	public IfcElectricApplianceType( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricApplianceTypeEnum> predefinedType_10 ) : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10) )
	{
		AddToDatabase();
	}

	/// <summary>
	/// Takes a precomputed hash and does not call AddToDatabase. This lets SpawnDeepCopyTo build an
	/// unregistered probe object with a null database, and add its real copy explicitly.
	/// </summary>
	private IfcElectricApplianceType( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricApplianceTypeEnum> predefinedType_10, uint contentHash ) : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash )
	{
		PredefinedType = predefinedType_10;
	}
	/// <summary>
	/// Throws if the GUID is already present. Otherwise the new id is one past the current maximum:
	/// with MaxIfcId() at 41, the object gets id 42.
	/// </summary>
	public static IfcElectricApplianceType Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricApplianceTypeEnum> predefinedType_10 )
	{
		if ( db.GetIfcIdForGuid( globalId_1 ).HasValue )
		{
			throw new Exception( "IfcElectricApplianceType.Spawn : database already contains guid " + globalId_1.IfcGuid );
		}
		return new IfcElectricApplianceType( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 );
	}

	/// <summary>
	/// data[0] is never read here because the GlobalId arrives already parsed as globalId_1. A
	/// failed attribute logs an error, clears ret and falls back to a null entry, so parsing goes
	/// on and an object is always built. Callers must check the returned bool.
	/// </summary>
	public new static ( bool, IfcBase ) TryElectricApplianceTypeFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
	{
		string element;
		bool ret = true;

		// A missing position is read as "$", the STEP unset marker. With data.Count of 5, indices
		// 5 through 9 all parse as "$".
		element = ( 1 < data.Count ? data[1] : "$" );
		Entry<IfcId> ownerHistory_2;
		if ( !ImportIO.TryFromIfcString( element, out ownerHistory_2 ) )
		{
			ret = false;
			Messages.Handle( Messages.Type.Error, "IfcElectricApplianceType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + element );
			ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
		}

		element = ( 2 < data.Count ? data[2] : "$" );
		Entry<IfcId> name_3;
		if ( !ImportIO.TryFromIfcString( element, out name_3 ) )
		{
			ret = false;
			Messages.Handle( Messages.Type.Error, "IfcElectricApplianceType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + element );
			name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
		}

		element = ( 3 < data.Count ? data[3] : "$" );
		Entry<IfcId> description_4;
		if ( !ImportIO.TryFromIfcString( element, out description_4 ) )
		{
			ret = false;
			Messages.Handle( Messages.Type.Error, "IfcElectricApplianceType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + element );
			description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
		}

		element = ( 4 < data.Count ? data[4] : "$" );
		Entry<IfcId> applicableOccurrence_5;
		if ( !ImportIO.TryFromIfcString( element, out applicableOccurrence_5 ) )
		{
			ret = false;
			Messages.Handle( Messages.Type.Error, "IfcElectricApplianceType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + element );
			applicableOccurrence_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
		}

		element = ( 5 < data.Count ? data[5] : "$" );
		Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
		if ( !ImportIO.TryFromIfcString( element, out hasPropertySets_6 ) )
		{
			ret = false;
			Messages.Handle( Messages.Type.Error, "IfcElectricApplianceType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + element );
			// A failed collection falls back to an empty collection with a Null state, not to a
			// null reference.
			hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
		}

		element = ( 6 < data.Count ? data[6] : "$" );
		Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
		if ( !ImportIO.TryFromIfcString( element, out representationMaps_7 ) )
		{
			ret = false;
			Messages.Handle( Messages.Type.Error, "IfcElectricApplianceType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + element );
			representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
		}

		element = ( 7 < data.Count ? data[7] : "$" );
		Entry<IfcId> tag_8;
		if ( !ImportIO.TryFromIfcString( element, out tag_8 ) )
		{
			ret = false;
			Messages.Handle( Messages.Type.Error, "IfcElectricApplianceType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + element );
			tag_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
		}

		element = ( 8 < data.Count ? data[8] : "$" );
		Entry<IfcId> elementType_9;
		if ( !ImportIO.TryFromIfcString( element, out elementType_9 ) )
		{
			ret = false;
			Messages.Handle( Messages.Type.Error, "IfcElectricApplianceType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + element );
			elementType_9 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
		}

		element = ( 9 < data.Count ? data[9] : "$" );
		Entry<IfcElectricApplianceTypeEnum> predefinedType_10;
		if ( !ImportIO.TryFromIfcString( element, out predefinedType_10 ) )
		{
			ret = false;
			Messages.Handle( Messages.Type.Error, "IfcElectricApplianceType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<Ifc4.IfcElectricApplianceTypeEnum> from " + element );
			predefinedType_10 = new Entry<IfcElectricApplianceTypeEnum>( DataEntry.Null, IfcElectricApplianceTypeEnum.NULL );
		}
		// Built through the public constructor, so the object is added to the database even when
		// ret is false.
		return ( ret, new IfcElectricApplianceType( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 ) );
	}

	public override string ToString()
	{
		// Attribute order must match the parser's indices, with GlobalId first. Name, Description,
		// ApplicableOccurrence, Tag and ElementType are written through SelectToIfcString with the
		// database. The rest are written directly.
		return ImportIO.ToIfcString( IfcId ) + "= IFCELECTRICAPPLIANCETYPE(" + global::ImportIO.ToIfcString( GlobalId ) + "," + ImportIO.ToIfcString( OwnerHistory ) + "," + ImportIO.SelectToIfcString( Name, Database ) + "," + ImportIO.SelectToIfcString( Description, Database ) + "," + ImportIO.SelectToIfcString( ApplicableOccurrence, Database ) + "," + ImportIO.ToIfcString( HasPropertySets ) + "," + ImportIO.ToIfcString( RepresentationMaps ) + "," + ImportIO.SelectToIfcString( Tag, Database ) + "," + ImportIO.SelectToIfcString( ElementType, Database ) + "," + ImportIO.ToIfcString( PredefinedType ) + ");";
	}

	/// <summary>
	/// Adds nothing to the base list, because PredefinedType is an enum and holds no reference.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		return base.ReferencedIfcIds();
	}

	/// <summary>
	/// Translates this object's id and every reference through map. GlobalId and PredefinedType are
	/// carried over unchanged. Because the public constructor is used, the copy is added to other.
	/// </summary>
	public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
	{
		var cid = IfcId.IfcIdCopy( map );
		Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy( map );
		Entry<IfcId> name_3 = Name.IfcIdCopy( map );
		Entry<IfcId> description_4 = Description.IfcIdCopy( map );
		Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy( map );
		Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy( map );
		Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy( map );
		Entry<IfcId> tag_8 = Tag.IfcIdCopy( map );
		Entry<IfcId> elementType_9 = ElementType.IfcIdCopy( map );
		new IfcElectricApplianceType( other, cid, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType );
	}

	public override void SpawnDeepCopyTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns )
	{
		// An id that is already mapped has been copied or matched before, so shared references are
		// processed only once.
		if ( !map.ContainsKey( IfcId ) )
		{
			// First, get all the copies for contained references
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
			Entry<IfcId> name_3 = Name.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
			Entry<IfcId> description_4 = Description.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
			Entry<IfcId> tag_8 = Tag.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
			Entry<IfcId> elementType_9 = ElementType.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
			// On a GUID clash in the target, a fresh GUID from SpawnGuid is used instead.
			QGuid globalId = (target.GetIfcIdForGuid( GlobalId ).HasValue ? target.SpawnGuid() : GlobalId);
			// Hashed over the spawned references, not the source ones, so the value can equal the
			// hash of an equivalent entity already in the target.
			uint contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
			// Probe with a null database and IfcId.Null, built through the private constructor so
			// it is never registered. ExistingIfcId returns the ids of candidates, or null.
			var candId = target.ExistingIfcId( new IfcElectricApplianceType( null, IfcId.Null, globalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash ) );
			if ( candId != null )
			{
				// Candidates are tried in ascending id order, so the lowest deep-equal match wins.
				// A match is only mapped: no new object is created and no add-ons are copied.
				foreach ( IfcId id in candId.OrderBy(x => x.Id) )
				{
					var cand = (IfcElectricApplianceType)target.GetObject( id );
					if ( DeepEquals( thisAddOns, cand, targetAddOns, false ) )
					{
						map.Add( IfcId, id );
						return;
					}
				}
			}
			// The private constructor skips registration, so AddToDatabase must be called here
			// before the id is used.
			var dest = new IfcElectricApplianceType( target, new IfcId( target.MaxIfcId() + 1 ), globalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash );
			dest.AddToDatabase();
			// The map entry is made before the add-ons are spawned, so during that spawning this
			// object already counts as copied.
			map.Add( IfcId, dest.IfcId );
			// Add-ons are looked up under this object's source id. Ids that resolve to no object
			// in the source database are skipped.
			if ( thisAddOns.TryGetValue( IfcId, out var ids ) && ( ids != null ) )
			{
				foreach ( var child in ids.Select(id => Database.GetObject(id)).Where(x=>(x != null)) )
				{
					child.SpawnAddOnTo( map, thisAddOns, target, targetAddOns, dest.IfcId );
				}
			}
		}
	}

	/// <summary>
	/// Does nothing when this object is asked to attach as an add-on.
	/// </summary>
	public override void SpawnAddOnTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId )
	{
	}

	/// <summary>
	/// Adds GlobalId and OwnerHistory to the SameContent check. Because of &amp;&amp;
	/// short-circuiting, the casts run only after the GetType comparison has passed.
	/// </summary>
	public override bool SameData( IIfcBase item )
	{
		if ( item is not null )
		return ( this.GetType() == item.GetType() ) && ( GlobalId == ((IfcElectricApplianceType)item).GlobalId ) && ( OwnerHistory == ((IfcElectricApplianceType)item).OwnerHistory ) && SameContent(item);
		return false;
	}

	/// <summary>
	/// Compares the same attributes that ComputeContentHash hashes. HasPropertySets and
	/// RepresentationMaps use different helpers, mirrored by AddExpressSet and Add in the hash.
	/// Keep each comparison paired with its hash step.
	/// </summary>
	public override bool SameContent( IIfcBase item )
	{
		if ( item is not null )
		return ( this.GetType() == item.GetType() ) && ( Name == ((IfcElectricApplianceType)item).Name ) && ( Description == ((IfcElectricApplianceType)item).Description ) && ( ApplicableOccurrence == ((IfcElectricApplianceType)item).ApplicableOccurrence ) && ( HasPropertySets.ContentEqualsExpressSet( ((IfcElectricApplianceType)item).HasPropertySets ) ) && ( RepresentationMaps.ContentEquals( ((IfcElectricApplianceType)item).RepresentationMaps ) ) && ( Tag == ((IfcElectricApplianceType)item).Tag ) && ( ElementType == ((IfcElectricApplianceType)item).ElementType ) && ( PredefinedType == ((IfcElectricApplianceType)item).PredefinedType );
		return false;
	}
	/// <summary>
	/// CRC32 over the attributes that SameContent compares. The enum adds its state byte, and its
	/// value byte only when Data is Value, so an unset entry and a set one hash differently. The
	/// result is hash.Inverse.
	/// </summary>
	private static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricApplianceTypeEnum> predefinedType_10 )
	{
		var hash = new Crc32();
		ImportIO.Add( hash, name_3 );
		ImportIO.Add( hash, description_4 );
		ImportIO.Add( hash, applicableOccurrence_5 );
		hash.AddExpressSet( hasPropertySets_6 );
		hash.Add( representationMaps_7 );
		ImportIO.Add( hash, tag_8 );
		ImportIO.Add( hash, elementType_9 );
		hash.Add( (byte)predefinedType_10.Data );
		if ( predefinedType_10.Data == DataEntry.Value ) { hash.Add( (byte)predefinedType_10.Value ); }
		return hash.Inverse;
	}
	/// <summary>
	/// This type attaches to nothing, so the sequence is empty.
	/// </summary>
	public override IEnumerable<IfcId> AddOnTo ( )
	{
		return Enumerable.Empty<IfcId>();
	}

	/// <summary>
	/// Mirrors ComputeContentHash, but resolves references through the database and addOns so that
	/// structurally equal graphs in different databases hash alike. It then appends the hash of
	/// this object's own add-on list, taken as null when addOns is null or has no entry.
	/// </summary>
	public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
	{
		var hash = new Crc32();
		ImportDeepComparison.AddDeepHash( hash, (IfcDataStorage)Database, Name, addOns );
		ImportDeepComparison.AddDeepHash( hash, (IfcDataStorage)Database, Description, addOns );
		ImportDeepComparison.AddDeepHash( hash, (IfcDataStorage)Database, ApplicableOccurrence, addOns );
		ImportDeepComparison.AddDeepHashExpressSet( hash, Database, HasPropertySets, addOns );
		ImportDeepComparison.AddDeepHash( hash, (IfcDataStorage)Database, RepresentationMaps, addOns );
		ImportDeepComparison.AddDeepHash( hash, (IfcDataStorage)Database, Tag, addOns );
		ImportDeepComparison.AddDeepHash( hash, (IfcDataStorage)Database, ElementType, addOns );
		hash.Add( (byte)PredefinedType.Data );
		if ( PredefinedType.Data == DataEntry.Value ) { hash.Add( (byte)PredefinedType.Value ); }
		List<IfcId> localOnTo = (addOns is null || !addOns.TryGetValue( IfcId, out var tmp_OnTo ) ? null : tmp_OnTo);
		hash.Add( SharedDeepComparison.DeepHashExpressSet( Database, localOnTo, addOns, true ) );
		return hash.Inverse;
	}

	/// <summary>
	/// Checks attributes in the same order as DeepHash and returns false at the first difference.
	/// GlobalId and OwnerHistory are not compared, so a copy that received a fresh GUID can still
	/// match. Finally, each side's add-on list, looked up under its own id, is compared.
	/// </summary>
	public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
	{
		if ( item is null ) { return false; }
		var other = item as IfcElectricApplianceType;
		if ( other is null ) { return false; }
		if ( !ImportDeepComparison.DeepEquals( (IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns ) ) { return false; }
		if ( !ImportDeepComparison.DeepEquals( (IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns ) ) { return false; }
		if ( !ImportDeepComparison.DeepEquals( (IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)other.Database, other.ApplicableOccurrence, itemAddOns ) ) { return false; }
		if ( !ImportDeepComparison.DeepEqualsExpressSet( Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns ) ) { return false; }
		if ( !ImportDeepComparison.DeepEquals( (IfcDataStorage)Database, RepresentationMaps, thisAddOns, (IfcDataStorage)other.Database, other.RepresentationMaps, itemAddOns ) ) { return false; }
		if ( !ImportDeepComparison.DeepEquals( (IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)other.Database, other.Tag, itemAddOns ) ) { return false; }
		if ( !ImportDeepComparison.DeepEquals( (IfcDataStorage)Database, ElementType, thisAddOns, (IfcDataStorage)other.Database, other.ElementType, itemAddOns ) ) { return false; }
		if ( PredefinedType != other.PredefinedType ) { return false; }
		List<IfcId> thisOnTo = (thisAddOns is null || !thisAddOns.TryGetValue( IfcId, out var tmp_thisOnTo) ? null : tmp_thisOnTo);
		List<IfcId> itemOnTo = (itemAddOns is null || !itemAddOns.TryGetValue( other.IfcId, out var tmp_itemOnTo) ? null : tmp_itemOnTo);
		if ( !SharedDeepComparison.DeepEqualsExpressSet( Database, thisOnTo, thisAddOns, other.Database, itemOnTo, itemAddOns, true ) ) { return false; }
		return true;
	}
}
} // NotIfc.Ifc4
