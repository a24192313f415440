/*
 * Holds one structural analysis model entity inside an IfcDatabase, with five attributes on top of
 * the IfcSystem base. It can be built from a list of attribute strings, written back as one STEP
 * line, and compared either shallowly or through the entities it references. The public
 * constructor computes a CRC32 content hash over attributes 3 to 10 and then registers the
 * instance with AddToDatabase. Spawn, the string parser and AddCopyTo all go through that
 * constructor, so each of them ends in registration. SameContent, ComputeContentHash, DeepHash and
 * DeepEquals cover the same attributes in matching ways, so adding an attribute means editing each
 * of them.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
/// <summary>
/// Parameter suffix n matches data index n-1 in TryStructuralAnalysisModelFromIfcString. Index 0
/// holds the GlobalId, which the caller supplies already parsed.
/// </summary>
public sealed class IfcStructuralAnalysisModel : IfcSystem
{
	/// <summary>
	/// This is a plain enum rather than a reference, so it is hashed as raw bytes and copied
	/// unchanged by AddCopyTo, unlike the IfcId-valued entries.
	/// </summary>
	public readonly Entry<IfcAnalysisModelTypeEnum        > PredefinedType       ;
	public readonly Entry<IfcId                           > OrientationOf2DPlane ;
	/// <summary>
	/// Reference lists are compared and hashed through the ExpressSet helpers rather than with !=,
	/// both here and in HasResults.
	/// </summary>
	public readonly Entry<ReadOnlyCollection<IfcId>       > LoadedBy             ;
	public readonly Entry<ReadOnlyCollection<IfcId>       > HasResults           ;
	public readonly Entry<IfcId                           > SharedPlacement      ;

	public override IfcClassId ClassId() { return IfcClassId.IfcStructuralAnalysisModel; }

	/// <summary>
	/// The body runs only after the chained constructor has assigned every field, so AddToDatabase
	/// never sees a half-filled object. GlobalId and OwnerHistory stay out of the hash, so two
	/// objects differing only in those can still match on content.
	/// </summary>
	public IfcStructuralAnalysisModel( IfcDatabase database, IfcId id, QGuid                                                  globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcAnalysisModelTypeEnum        > predefinedType_6, Entry<IfcId                           > orientationOf2DPlane_7, Entry<ReadOnlyCollection<IfcId>       > loadedBy_8, Entry<ReadOnlyCollection<IfcId>       > hasResults_9, Entry<IfcId                           > sharedPlacement_10 ) : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, orientationOf2DPlane_7, loadedBy_8, hasResults_9, sharedPlacement_10, ComputeContentHash(name_3, description_4, objectType_5, predefinedType_6, orientationOf2DPlane_7, loadedBy_8, hasResults_9, sharedPlacement_10  ) ) { AddToDatabase(); }
	/// <summary>
	/// This constructor stores fields only. The hash arrives as an argument because a constructor
	/// initializer cannot run statements, so the public constructor computes it inline before base
	/// construction.
	/// </summary>
	private IfcStructuralAnalysisModel( IfcDatabase database, IfcId id, QGuid                                                  globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcAnalysisModelTypeEnum        > predefinedType_6, Entry<IfcId                           > orientationOf2DPlane_7, Entry<ReadOnlyCollection<IfcId>       > loadedBy_8, Entry<ReadOnlyCollection<IfcId>       > hasResults_9, Entry<IfcId                           > sharedPlacement_10, uint contentHash ) : base( database, id,globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash )
	{
		PredefinedType       = predefinedType_6       ;
		OrientationOf2DPlane = orientationOf2DPlane_7 ;
		LoadedBy             = loadedBy_8             ;
		HasResults           = hasResults_9           ;
		SharedPlacement      = sharedPlacement_10     ;
	}

	public static IfcStructuralAnalysisModel Spawn( IfcDatabase db, QGuid                                                  globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcAnalysisModelTypeEnum        > predefinedType_6, Entry<IfcId                           > orientationOf2DPlane_7, Entry<ReadOnlyCollection<IfcId>       > loadedBy_8, Entry<ReadOnlyCollection<IfcId>       > hasResults_9, Entry<IfcId                           > sharedPlacement_10 )
	{
		// A GlobalId already mapped to an IfcId in db is refused, so each guid names at most one
		// entity there.
		if ( db.GetIfcIdForGuid( globalId_1 ).HasValue )
			throw new Exception( "IfcStructuralAnalysisModel.Spawn : database already contains guid " + globalId_1.IfcGuid );
		// A new id is one past the current maximum, e.g. a maximum of 57 gives #58. Gaps below the
		// maximum are never filled.
		return new IfcStructuralAnalysisModel( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, orientationOf2DPlane_7, loadedBy_8, hasResults_9, sharedPlacement_10 );
	}

	/// <summary>
	/// Every attribute failure logs an error, substitutes a Null entry (or an empty id collection
	/// for lists) and clears success. The object is still built and registered, so a caller
	/// receiving false holds a partly null entity that is already in the database.
	/// </summary>
	public static (bool, IfcBase) TryStructuralAnalysisModelFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
	{
		var       success   = true;
		string    itemString;
		// Missing trailing entries are fed as "$", the STEP unset token, e.g. a 4-entry list gives
		// "$" for indices 4 to 9 instead of an index error.
		itemString = ( 1 < data.Count ) ? data[1] : "$";
		if ( !ImportIO.TryFromIfcString( itemString, out Entry<IfcId                       > ownerHistory_2       ) )
		{
			success = false;
			Messages.Handle( Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + itemString );
			ownerHistory_2           = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
		}
		itemString = ( 2 < data.Count ) ? data[2] : "$";
		if ( !ImportIO.TryFromIfcString( itemString, out Entry<IfcId                       > name_3               ) )
		{
			success = false;
			Messages.Handle( Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + itemString );
			name_3                   = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
		}
		itemString = ( 3 < data.Count ) ? data[3] : "$";
		if ( !ImportIO.TryFromIfcString( itemString, out Entry<IfcId                       > description_4        ) )
		{
			success = false;
			Messages.Handle( Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + itemString );
			description_4            = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
		}
		itemString = ( 4 < data.Count ) ? data[4] : "$";
		if ( !ImportIO.TryFromIfcString( itemString, out Entry<IfcId                       > objectType_5         ) )
		{
			success = false;
			Messages.Handle( Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + itemString );
			objectType_5             = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
		}
		itemString = ( 5 < data.Count ) ? data[5] : "$";
		if ( !ImportIO.TryFromIfcString( itemString, out Entry<IfcAnalysisModelTypeEnum        > predefinedType_6     ) )
		{
			success = false;
			Messages.Handle( Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcAnalysisModelTypeEnum> from " + itemString );
			predefinedType_6         = new Entry<IfcAnalysisModelTypeEnum>( DataEntry.Null, IfcAnalysisModelTypeEnum.NULL );
		}
		itemString = ( 6 < data.Count ) ? data[6] : "$";
		if ( !ImportIO.TryFromIfcString( itemString, out Entry<IfcId                       > orientationOf2DPlane_7 ) )
		{
			success = false;
			Messages.Handle( Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + itemString );
			orientationOf2DPlane_7   = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
		}
		itemString = ( 7 < data.Count ) ? data[7] : "$";
		if ( !ImportIO.TryFromIfcString( itemString, out Entry<ReadOnlyCollection<IfcId>       > loadedBy_8           ) )
		{
			success = false;
			Messages.Handle( Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + itemString );
			// The fallback uses the shared non-null empty collection rather than null, here and
			// for HasResults.
			loadedBy_8               = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
		}
		itemString = ( 8 < data.Count ) ? data[8] : "$";
		if ( !ImportIO.TryFromIfcString( itemString, out Entry<ReadOnlyCollection<IfcId>       > hasResults_9         ) )
		{
			success = false;
			Messages.Handle( Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + itemString );
			hasResults_9             = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
		}
		itemString = ( 9 < data.Count ) ? data[9] : "$";
		if ( !ImportIO.TryFromIfcString( itemString, out Entry<IfcId                       > sharedPlacement_10   ) )
		{
			success = false;
			Messages.Handle( Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + itemString );
			sharedPlacement_10       = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
		}
		return ( success, (IfcBase) new IfcStructuralAnalysisModel( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, orientationOf2DPlane_7, loadedBy_8, hasResults_9, sharedPlacement_10 ) );
	}

	/// <summary>
	/// Attributes are written in declaration order. Name, Description and ObjectType go through
	/// SelectToIfcString resolved against Database, while the rest format themselves directly, e.g.
	/// entity #12 yields "#12= IFCSTRUCTURALANALYSISMODEL(...);".
	/// </summary>
	public override string ToString()
	{
		return
			IfcId.ToIfcString() + "= IFCSTRUCTURALANALYSISMODEL("
			+ GlobalId.ToIfcString()                  + ","
			+ OwnerHistory.ToIfcString()              + ","
			+ Name.SelectToIfcString( Database )      + ","
			+ Description.SelectToIfcString( Database )      + ","
			+ ObjectType.SelectToIfcString( Database )      + ","
			+ PredefinedType.ToIfcString()      + ","
			+ OrientationOf2DPlane.ToIfcString()      + ","
			+ LoadedBy.ToIfcString()      + ","
			+ HasResults.ToIfcString()      + ","
			+ SharedPlacement.ToIfcString()      + ");";
	}

	/// <summary>
	/// Base class ids come first. Then each single reference is yielded only when its entry holds a
	/// value and the id is not null, and list references are yielded with null ids filtered out.
	/// Duplicate ids in a list are yielded as often as they occur. PredefinedType holds no id and
	/// is skipped.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		foreach ( var id in base.ReferencedIfcIds() )
			yield return id;
		if ( OrientationOf2DPlane.Data == DataEntry.Value )
		{
			var idx = OrientationOf2DPlane.Value;
			if ( !idx.IsNull ) yield return OrientationOf2DPlane.Value;
		}
		if ( LoadedBy.Data == DataEntry.Value && LoadedBy.Value != null )
			foreach ( var id in LoadedBy.Value.Where( id => !id.IsNull ) ) yield return id;
		if ( HasResults.Data == DataEntry.Value && HasResults.Value != null )
			foreach ( var id in HasResults.Value.Where( id => !id.IsNull ) ) yield return id;
		if ( SharedPlacement.Data == DataEntry.Value )
		{
			var idx = SharedPlacement.Value;
			if ( !idx.IsNull ) yield return SharedPlacement.Value;
		}
	}
	/// <summary>
	/// The entity is rebuilt in other, with its own id and every id-valued entry remapped through
	/// map. GlobalId and PredefinedType are carried over as they are. The public constructor
	/// registers the copy in other and recomputes its hash from the remapped ids.
	/// </summary>
	public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
	{
		var newIfcId = IfcId.IfcIdCopy( map );
		var newOwnerHistory_2 = OwnerHistory.IfcIdCopy( map );;
		var newName_3 = Name.IfcIdCopy( map );;
		var newDescription_4 = Description.IfcIdCopy( map );;
		var newObjectType_5 = ObjectType.IfcIdCopy( map );;
		var newOrientationOf2DPlane_7 = OrientationOf2DPlane.IfcIdCopy( map );;
		var newLoadedBy_8 = LoadedBy.IfcIdCopy( map );;
		var newHasResults_9 = HasResults.IfcIdCopy( map );;
		var newSharedPlacement_10 = SharedPlacement.IfcIdCopy( map );;
		new IfcStructuralAnalysisModel( other, newIfcId, GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newObjectType_5, PredefinedType, newOrientationOf2DPlane_7, newLoadedBy_8, newHasResults_9, newSharedPlacement_10 );
	}

	/// <summary>
	/// Full equality requires GlobalId and OwnerHistory to match, then SameContent checks the rest.
	/// Null or any other type gives false.
	/// </summary>
	public override bool SameData( IIfcBase item )
	{
		if ( item == null ) return false;
		if ( !( item is IfcStructuralAnalysisModel structuralAnalysisModel ) ) return false;
		if ( GlobalId        != structuralAnalysisModel.GlobalId )       return false;
		if ( OwnerHistory    != structuralAnalysisModel.OwnerHistory )   return false;
		return SameContent( structuralAnalysisModel );
	}

	/// <summary>
	/// This uses the same attribute split as ComputeContentHash: single entries by !=, the two
	/// lists by ContentEqualsExpressSet, matching AddExpressSet in the hash. Keeping both sides
	/// aligned is what lets the content hash act as a prefilter for this check.
	/// </summary>
	public override bool SameContent( IIfcBase item )
	{
		if ( item == null ) return false;
		if ( !( item is IfcStructuralAnalysisModel structuralAnalysisModel ) ) return false;
		if ( Name                 != structuralAnalysisModel.Name )                  return false;
		if ( Description          != structuralAnalysisModel.Description )           return false;
		if ( ObjectType           != structuralAnalysisModel.ObjectType )            return false;
		if ( PredefinedType       != structuralAnalysisModel.PredefinedType )        return false;
		if ( OrientationOf2DPlane != structuralAnalysisModel.OrientationOf2DPlane )  return false;
		if ( !LoadedBy.ContentEqualsExpressSet( structuralAnalysisModel.LoadedBy ) ) return false;
		if ( !HasResults.ContentEqualsExpressSet( structuralAnalysisModel.HasResults ) ) return false;
		if ( SharedPlacement      != structuralAnalysisModel.SharedPlacement )       return false;
		return true;
	}

	/// <summary>
	/// Attributes 3 to 10 are fed into a CRC32 in a fixed order, and crc.Inverse is returned. The
	/// enum contributes its Data flag byte and, only when that flag is Value, its value byte. A
	/// Null entry and an entry holding value 0 therefore differ already in the flag byte.
	/// </summary>
	private static uint ComputeContentHash( Entry<IfcId                       > name_3, Entry<IfcId                       > description_4, Entry<IfcId                       > objectType_5, Entry<IfcAnalysisModelTypeEnum        > predefinedType_6, Entry<IfcId                       > orientationOf2DPlane_7, Entry<ReadOnlyCollection<IfcId>   > loadedBy_8, Entry<ReadOnlyCollection<IfcId>   > hasResults_9, Entry<IfcId                       > sharedPlacement_10  )
	{
		var crc = new Crc32();
		crc.Add( name_3 );
		crc.Add( description_4 );
		crc.Add( objectType_5 );
		crc.Add( (byte) predefinedType_6.Data ); if ( predefinedType_6.Data == DataEntry.Value ) crc.Add( (byte) predefinedType_6.Value );
		crc.Add( orientationOf2DPlane_7 );
		crc.AddExpressSet( loadedBy_8 ); 
		crc.AddExpressSet( hasResults_9 ); 
		crc.Add( sharedPlacement_10 );
		return crc.Inverse;
	}

	/// <summary>
	/// This type names no other entity that it attaches to, so the sequence is empty.
	/// </summary>
	public override IEnumerable<IfcId> AddOnTo()
	{
		return Enumerable.Empty<IfcId>();
	}
	/// <summary>
	/// Each reference is hashed by what it resolves to in Database through ImportDeepComparison
	/// rather than by its raw id number. The add-on entities recorded for this IfcId in addOns are
	/// then hashed as a set.
	/// </summary>
	public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
	{
		var crc = new Crc32();
		ImportDeepComparison.AddDeepHash( crc, (IfcDataStorage) Database, Name, addOns );
		ImportDeepComparison.AddDeepHash( crc, (IfcDataStorage) Database, Description, addOns );
		ImportDeepComparison.AddDeepHash( crc, (IfcDataStorage) Database, ObjectType, addOns );
		// This uses the same flag-then-value encoding as ComputeContentHash, since the enum has no
		// referenced entity to resolve.
		crc.Add( (byte) PredefinedType.Data ); if ( PredefinedType.Data == DataEntry.Value ) crc.Add( (byte) PredefinedType.Value );
		ImportDeepComparison.AddDeepHash( crc, (IfcDataStorage) Database, OrientationOf2DPlane, addOns );
		ImportDeepComparison.AddDeepHashExpressSet( crc, Database, LoadedBy, addOns );
		ImportDeepComparison.AddDeepHashExpressSet( crc, Database, HasResults, addOns );
		ImportDeepComparison.AddDeepHash( crc, (IfcDataStorage) Database, SharedPlacement, addOns );
		// A null map or a missing key gives null, which is passed on to the set hash.
		var addOnIds = addOns != null && addOns.TryGetValue( IfcId, out var addOnIds_ ) ? addOnIds_ : null;
		crc.Add( SharedDeepComparison.DeepHashExpressSet( Database, addOnIds, addOns, true ) );
		return crc.Inverse;
	}

	/// <summary>
	/// The checks follow DeepHash attribute by attribute so the two stay consistent. References are
	/// compared through ImportDeepComparison across both databases, PredefinedType by value, and
	/// last the add-on sets of both sides. The first mismatch returns false.
	/// </summary>
	public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
	{
		if ( item == null ) return false;
		if ( !( item is IfcStructuralAnalysisModel that ) ) return false;
		if ( !ImportDeepComparison.DeepEquals( (IfcDataStorage) Database, Name, thisAddOns, (IfcDataStorage) that.Database, that.Name, itemAddOns ) )       return false;
		if ( !ImportDeepComparison.DeepEquals( (IfcDataStorage) Database, Description, thisAddOns, (IfcDataStorage) that.Database, that.Description, itemAddOns ) ) return false;
		if ( !ImportDeepComparison.DeepEquals( (IfcDataStorage) Database, ObjectType, thisAddOns, (IfcDataStorage) that.Database, that.ObjectType, itemAddOns ) ) return false;
		if ( PredefinedType != that.PredefinedType )         return false;
		if ( !ImportDeepComparison.DeepEquals( (IfcDataStorage) Database, OrientationOf2DPlane, thisAddOns, (IfcDataStorage) that.Database, that.OrientationOf2DPlane, itemAddOns ) ) return false;
		if ( !ImportDeepComparison.DeepEqualsExpressSet( Database, LoadedBy, thisAddOns, that.Database, that.LoadedBy, itemAddOns ) ) return false; 
		if ( !ImportDeepComparison.DeepEqualsExpressSet( Database, HasResults, thisAddOns, that.Database, that.HasResults, itemAddOns ) ) return false; 
		if ( !ImportDeepComparison.DeepEquals( (IfcDataStorage) Database, SharedPlacement, thisAddOns, (IfcDataStorage) that.Database, that.SharedPlacement, itemAddOns ) ) return false;
		// Each side looks up its add-ons in its own map under its own id, because the two entities
		// may sit in different databases with different numbering.
		var thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue( IfcId, out var thisAddOnIds_ ) ? thisAddOnIds_ : null;
		var thatAddOnIds = itemAddOns != null && itemAddOns.TryGetValue( that.IfcId, out var thatAddOnIds_ ) ? thatAddOnIds_ : null;
		return SharedDeepComparison.DeepEqualsExpressSet( Database, thisAddOnIds, thisAddOns, that.Database, thatAddOnIds, itemAddOns, true );
	}
}
}
