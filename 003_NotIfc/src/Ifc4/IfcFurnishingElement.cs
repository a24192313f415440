/*
 * Models one furnishing entity whose eight attributes (a guid plus seven id entries) are handed to
 * the base class. It covers creating the entity in a database, parsing it from split text fields,
 * writing it back as a text record and copying it between databases. The public constructor
 * computes a CRC content hash over six attributes, leaving out GlobalId and OwnerHistory, and
 * registers the object at once. The protected constructor takes a precomputed hash and leaves
 * registration to the caller. SpawnDeepCopyTo reuses an existing equal object in the target when
 * it finds one, and otherwise builds a new one, recording old-to-new ids in a shared map.
 */
namespace NotIfc.Ifc4
{
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using QGuid = Obtevia.QGuid;
using Name = System.String;
using IfcLabel = System.String;
using IfcText = System.String;
using IfcInteger = System.Int64;
using IfcBoolean = System.Boolean;
using IfcReal = System.Double;
using IfcIdentifier = System.String;
    #region common includes
    #endregion
/// <summary>
/// Declares no attributes of its own; every value is passed straight to the base constructor, and
/// this class supplies the class id, text form, copying, hashing and comparison for this entity
/// kind.
/// </summary>
public class IfcFurnishingElement : /* IfcElement */ IfcElement
{
    public override IfcClassId ClassId()
    {
        // Used by SameContent and DeepEquals to reject objects that pass the type test but report
        // a different class id.
        return IfcClassId.IfcFurnishingElement;
    }

    // The constructor with all attribute values as arguments.
    public IfcFurnishingElement(
        IfcDatabase database, IfcId id
        , QGuid globalId_1
        , NotIfc.Entry<IfcId> ownerHistory_2
        , NotIfc.Entry<IfcId> name_3
        , NotIfc.Entry<IfcId> description_4
        , NotIfc.Entry<IfcId> objectType_5
        , NotIfc.Entry<IfcId> objectPlacement_6
        , NotIfc.Entry<IfcId> representation_7
        , NotIfc.Entry<IfcId> tag_8
    )
        : this(database, id
             , globalId_1
             , ownerHistory_2
             , name_3
             , description_4
             , objectType_5
             , objectPlacement_6
             , representation_7
             , tag_8
                 , ComputeContentHash( name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8 )
         )
    {

        // Only this constructor registers itself, so every path through it (Spawn, parsing,
        // AddCopyTo, UpdateWithGeometry) adds an entry to the database; the protected constructor
        // does not.
        AddToDatabase(); // makes database and property map aware of this entry
    }


    // The back door constructor with explicitly precalculated contentHash.
    // This should be a bit more efficient when spawning many items into database.
    // Use Spawn() if you don't need that performace gain to keep the code safe.
    protected IfcFurnishingElement(
        IfcDatabase database, IfcId id
        , QGuid globalId_1
        , NotIfc.Entry<IfcId> ownerHistory_2
        , NotIfc.Entry<IfcId> name_3
        , NotIfc.Entry<IfcId> description_4
        , NotIfc.Entry<IfcId> objectType_5
        , NotIfc.Entry<IfcId> objectPlacement_6
        , NotIfc.Entry<IfcId> representation_7
        , NotIfc.Entry<IfcId> tag_8
        , uint contentHash
    )
        : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash )
    {
    }

    /// <summary>
    /// Create a new entry in the database.
    /// </summary>
    public static IfcFurnishingElement Spawn(
        IfcDatabase db
        , QGuid globalId_1
        , NotIfc.Entry<IfcId> ownerHistory_2
        , NotIfc.Entry<IfcId> name_3
        , NotIfc.Entry<IfcId> description_4
        , NotIfc.Entry<IfcId> objectType_5
        , NotIfc.Entry<IfcId> objectPlacement_6
        , NotIfc.Entry<IfcId> representation_7
        , NotIfc.Entry<IfcId> tag_8
    )
    {
        // Guids must be unique per database, so a guid that already maps to an id aborts with an
        // exception before anything is created.
        if( db.GetIfcIdForGuid( globalId_1 ).HasValue )
            throw new Exception( "IfcFurnishingElement.Spawn : database already contains guid " + globalId_1.IfcGuid );
        // The new id is one past the current maximum, e.g. a database whose highest id is 41 gives
        // 42; the public constructor then registers the object, so it is already in db when
        // returned.
        var n = new IfcFurnishingElement(
          db
            , new IfcId( db.MaxIfcId() + 1 )
            , globalId_1
            , ownerHistory_2
            , name_3
            , description_4
            , objectType_5
            , objectPlacement_6
            , representation_7
            , tag_8
            );

        return n;
    }

    /// <summary>
    /// Construct new exemplar from idxIfcString of data.
    /// </summary>
    /// <param name="database">db</param>
    /// <param name="id">ifc id</param>
    /// <param name="globalId_1"> part or data</param>
    /// <param name="data">List of part of data representing parameters for the constructor.</param>
    public static (bool, IfcBase) TryFurnishingElementFromIfcString( IfcDatabase database, IfcId id
        , QGuid globalId_1
        , List<string> data )
    {
        // Stays true only if all seven entry fields parse; each failure is logged and replaced by
        // a null entry, so an object is still built and returned either way.
        bool ok = true;

        // Index 0 is not read here because the guid arrives separately as globalId_1; a field
        // missing from a short list is read as the STEP null marker "$", e.g. a list of 4 items
        // gives "$" for indices 4 to 7.
        var p = ( 1 < data.Count ) ? data[ 1 ] : "$";
        if( !p.TryFromIfcString( out NotIfc.Entry<IfcId> ownerHistory_2 ) )
        {
            ok = false;
            Messages.Handle( Messages.Type.Error, "IfcFurnishingElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p );
            ownerHistory_2 = new NotIfc.Entry<IfcId>( DataEntry.Null, IfcId.Null );
        }

        p = ( 2 < data.Count ) ? data[ 2 ] : "$";
        if( !p.TryFromIfcString( out NotIfc.Entry<IfcId> name_3 ) )
        {
            ok = false;
            Messages.Handle( Messages.Type.Error, "IfcFurnishingElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p );
            name_3 = new NotIfc.Entry<IfcId>( DataEntry.Null, IfcId.Null );
        }

        p = ( 3 < data.Count ) ? data[ 3 ] : "$";
        if( !p.TryFromIfcString( out NotIfc.Entry<IfcId> description_4 ) )
        {
            ok = false;
            Messages.Handle( Messages.Type.Error, "IfcFurnishingElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p );
            description_4 = new NotIfc.Entry<IfcId>( DataEntry.Null, IfcId.Null );
        }

        p = ( 4 < data.Count ) ? data[ 4 ] : "$";
        if( !p.TryFromIfcString( out NotIfc.Entry<IfcId> objectType_5 ) )
        {
            ok = false;
            Messages.Handle( Messages.Type.Error, "IfcFurnishingElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p );
            objectType_5 = new NotIfc.Entry<IfcId>( DataEntry.Null, IfcId.Null );
        }

        p = ( 5 < data.Count ) ? data[ 5 ] : "$";
        if( !p.TryFromIfcString( out NotIfc.Entry<IfcId> objectPlacement_6 ) )
        {
            ok = false;
            Messages.Handle( Messages.Type.Error, "IfcFurnishingElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p );
            objectPlacement_6 = new NotIfc.Entry<IfcId>( DataEntry.Null, IfcId.Null );
        }

        p = ( 6 < data.Count ) ? data[ 6 ] : "$";
        if( !p.TryFromIfcString( out NotIfc.Entry<IfcId> representation_7 ) )
        {
            ok = false;
            Messages.Handle( Messages.Type.Error, "IfcFurnishingElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p );
            representation_7 = new NotIfc.Entry<IfcId>( DataEntry.Null, IfcId.Null );
        }

        p = ( 7 < data.Count ) ? data[ 7 ] : "$";
        if( !p.TryFromIfcString( out NotIfc.Entry<IfcId> tag_8 ) )
        {
            ok = false;
            Messages.Handle( Messages.Type.Error, "IfcFurnishingElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p );
            tag_8 = new NotIfc.Entry<IfcId>( DataEntry.Null, IfcId.Null );
        }

        // The object is constructed, and thereby registered, even when ok is false; the flag lets
        // the caller decide how to treat a partly parsed record.
        return (ok
            , new IfcFurnishingElement( database, id
                , globalId_1
                , ownerHistory_2
                , name_3
                , description_4
                , objectType_5
                , objectPlacement_6
                , representation_7
                , tag_8
            ) );
    }

    public override String ToString()
    {
        // Name, Description, ObjectType and Tag are written with SelectToIfcString and the
        // database, while the guid, owner history, placement and representation use plain
        // ToIfcString; the field order matches the parse order above.
        return IfcId.ToIfcString() + "= IFCFURNISHINGELEMENT("
             + ( GlobalId /* globalId_1 */ ).ToIfcString() + ","
             + ( OwnerHistory /* ownerHistory_2 */   ).ToIfcString() + ","
             + ( Name            /* name_3 */           ).SelectToIfcString( Database ) + ","
             + ( Description     /* description_4 */   ).SelectToIfcString( Database ) + ","
             + ( ObjectType      /* objectType_5 */     ).SelectToIfcString( Database ) + ","
             + ( ObjectPlacement /* objectPlacement_6 */).ToIfcString() + ","
             + ( Representation  /* representation_7 */ ).ToIfcString() + ","
             + ( Tag             /* tag_8 */            ).SelectToIfcString( Database ) + ");";
    }

    public override IfcProduct UpdateWithGeometry( IfcId representationId, IfcId objectPlacementId )
    {
        // Builds a fresh object with the same IfcId and guid, swapping in the given placement and
        // representation; a null id in either argument becomes a Null entry rather than a Value
        // entry.
        return new IfcFurnishingElement(
              Database, IfcId
            , GlobalId
            , OwnerHistory
            , Name
            , Description
            , ObjectType
            , new NotIfc.Entry<IfcId>( objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId )
            , new NotIfc.Entry<IfcId>( representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId )
            , Tag
        );
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        // This class holds no references beyond those of the base, so the base list is returned
        // unchanged.
        return base.ReferencedIfcIds();
    }

    // Add copy to database 'other' using map 'map'
    public override void AddCopyTo(
        Dictionary<IfcId, IfcId> map, IfcDatabase other )
    {
        // Each id is translated through the map supplied by the caller, while GlobalId is kept as
        // it is; the new object registers itself in other through the public constructor, so the
        // reference is not kept.
        var id = this.IfcId.IfcIdCopy( map );
        var _OwnerHistory = OwnerHistory.IfcIdCopy( map );
        var _Name = Name.IfcIdCopy( map );
        var _Description = Description.IfcIdCopy( map );
        var _ObjectType = ObjectType.IfcIdCopy( map );
        var _ObjectPlacement = ObjectPlacement.IfcIdCopy( map );
        var _Representation = Representation.IfcIdCopy( map );
        var _Tag = Tag.IfcIdCopy( map );
        new IfcFurnishingElement( other, id
            , GlobalId
            , _OwnerHistory
            , _Name
            , _Description
            , _ObjectType
            , _ObjectPlacement
            , _Representation
            , _Tag );
    }

    public override void SpawnDeepCopyTo( Dictionary<IfcId, IfcId> map
        , Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns )
    {
        // An id already in the map has been copied or matched earlier in this run, so it is not
        // copied a second time.
        if( map.ContainsKey( this.IfcId ) )
        {
            return; // already there...
        }
        // Referenced entries are spawned into the target first, so the new object's entries point
        // at target ids and the hash below is computed over target ids.
        var _OwnerHistory = OwnerHistory.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
        var _Name = Name.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
        var _Description = Description.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
        var _ObjectType = ObjectType.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
        var _ObjectPlacement = ObjectPlacement.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
        var _Representation = Representation.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
        var _Tag = Tag.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
        // The source guid is kept unless the target already uses it, in which case a fresh guid is
        // spawned to keep guids unique in the target.
        var _globalId = target.GetIfcIdForGuid( this.GlobalId ).HasValue ? target.SpawnGuid() : this.GlobalId;

        // Hashes the same six fields in the same order as the public constructor, so this probe
        // gets the same hash as a matching object already in the target.
        uint contentHash = ComputeContentHash(
          _Name
            , _Description
            , _ObjectType
            , _ObjectPlacement
            , _Representation
            , _Tag
        );
        // The probe object has no database and a Null id, and it comes from the protected
        // constructor, so it is never registered; it serves only as the lookup key for existing
        // candidates.
        var candidates = target.ExistingIfcId( new IfcFurnishingElement( null, IfcId.Null
            , _globalId
            , _OwnerHistory
            , _Name
            , _Description
            , _ObjectType
            , _ObjectPlacement
            , _Representation
            , _Tag , contentHash
        ) );
        if( candidates != null )
        {
            // Candidates are tried in ascending id order, so when several match, the lowest id is
            // the one reused.
            foreach( var id in candidates.OrderBy( x => x.Id ) )
            {
                var o = (IfcFurnishingElement)target.GetObject( id );
                // A deep match maps this id to the existing target object and returns early; no
                // new object is created and no add-ons are copied.
                if( DeepEquals( thisAddOns, o, targetAddOns, false ) )
                {
                    map.Add( IfcId, id );
                    return;
                }
            }
        }

        // The protected constructor reuses contentHash instead of computing it again, which is why
        // registration must follow explicitly on the next line.
        var nnn = new IfcFurnishingElement(
              target
            , new IfcId( target.MaxIfcId() + 1 )
            , _globalId
            , _OwnerHistory
            , _Name
            , _Description
            , _ObjectType
            , _ObjectPlacement
            , _Representation
            , _Tag
            , contentHash
        );
        nnn.AddToDatabase();
        // Recording the mapping lets later calls sharing this map resolve references to this
        // object, and the early return above skip it.
        map.Add( IfcId, nnn.IfcId );

        // add addOns for this.
        if( thisAddOns.TryGetValue( this.IfcId, out List<IfcId> addOns ) && addOns != null )
        {
            // Add-on ids that no longer resolve to an object in the source database are skipped
            // rather than copied.
            var n = addOns.Select( id => Database.GetObject( id ) ).Where( x => x != null );
            foreach( var item in n )
            {
                item.SpawnAddOnTo( map, thisAddOns, target, targetAddOns, nnn.IfcId );
            }
        }
    }

    /// <summary>
    /// This entity is never an add-on (AddOnTo is empty), so being spawned as one does nothing.
    /// </summary>
    public override void SpawnAddOnTo( Dictionary<IfcId, IfcId> map
        , Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId )
    {
    }

    /// <summary>
    /// Stricter than SameContent: the guid and owner history must also be equal before the six
    /// content fields are compared.
    /// </summary>
    public override bool SameData( IIfcBase item )
    {
        if( item == null ) return false;
        if( !( item is IfcFurnishingElement o ) ) return false;
        if( GlobalId != o.GlobalId ) return false;
        if( OwnerHistory != o.OwnerHistory ) return false;
        return SameContent( o );
    }

    /// <summary>
    /// Compares entries directly without following references, so two objects pointing at distinct
    /// but equivalent entries differ here; DeepEquals handles that case.
    /// </summary>
    public override bool SameContent( IIfcBase item )
    {
        if( item == null ) return false;
        if( !( item is IfcFurnishingElement o ) ) return false;
        // The is-test above also admits subclasses; this check narrows the match to objects
        // reporting exactly this class id.
        if( IfcClassId.IfcFurnishingElement != o.ClassId() ) return false;
        if( Name != o.Name ) return false;
        if( Description != o.Description ) return false;
        if( ObjectType != o.ObjectType ) return false;
        if( ObjectPlacement != o.ObjectPlacement ) return false;
        if( Representation != o.Representation ) return false;
        if( Tag != o.Tag ) return false;
        return true;
    }

    /// <summary>
    /// CRC over the six content entries in fixed order; changing the order or the set of fields
    /// would change every hash and break candidate lookup against hashes already stored.
    /// </summary>
    private static uint ComputeContentHash(
        NotIfc.Entry<IfcId> name_3
        , NotIfc.Entry<IfcId> description_4
        , NotIfc.Entry<IfcId> objectType_5
        , NotIfc.Entry<IfcId> objectPlacement_6
        , NotIfc.Entry<IfcId> representation_7
        , NotIfc.Entry<IfcId> tag_8
    )
    {
        var crc = new Crc32();
        crc.Add( name_3 );
        crc.Add( description_4 );
        crc.Add( objectType_5 );
        crc.Add( objectPlacement_6 );
        crc.Add( representation_7 );
        crc.Add( tag_8 );
        return crc.Inverse;
    }

    /// <summary>
    /// This entity hangs off no other object, so it has no add-on targets.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
        return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Unlike the content hash, each referenced entry is hashed through the database by following
    /// its target, and the add-on set registered under this id is folded in last; with no add-on
    /// map or no entry the set is passed as null.
    /// </summary>
    public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
    {
        var hash = new Crc32();
        hash.AddDeepHash( Database, Name, addOns );
        hash.AddDeepHash( Database, Description, addOns );
        hash.AddDeepHash( Database, ObjectType, addOns );
        hash.AddDeepHash( Database, ObjectPlacement, addOns );
        hash.AddDeepHash( Database, Representation, addOns );
        hash.AddDeepHash( Database, Tag, addOns );
        var theseAddOns = ( addOns != null && addOns.TryGetValue( this.IfcId, out List<IfcId> v ) ) ? v : null;
        hash.Add( Database.DeepHashExpressSet( theseAddOns, addOns, true ) );
        return hash.Inverse;
    }

    /// <summary>
    /// Each side resolves its references in its own database, which lets objects from two different
    /// databases be compared; after the six fields match, the add-on sets registered under each
    /// object's id must also match.
    /// </summary>
    public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
    {
        if( item == null ) return false;
        if( !( item is IfcFurnishingElement o ) ) return false;
        if( IfcClassId.IfcFurnishingElement != o.ClassId() ) return false;
        if( !ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, o.Database, o.Name, itemAddOns ) ) return false;
        if( !ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, o.Database, o.Description, itemAddOns ) ) return false;
        if( !ImportDeepComparison.DeepEquals( Database, ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns ) ) return false;
        if( !ImportDeepComparison.DeepEquals( Database, ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns ) ) return false;
        if( !ImportDeepComparison.DeepEquals( Database, Representation, thisAddOns, o.Database, o.Representation, itemAddOns ) ) return false;
        if( !ImportDeepComparison.DeepEquals( Database, Tag, thisAddOns, o.Database, o.Tag, itemAddOns ) ) return false;
        var theseAddOns = ( thisAddOns != null && thisAddOns.TryGetValue( this.IfcId, out List<IfcId> v ) ) ? v : null;
        var theirAddOns = ( itemAddOns != null && itemAddOns.TryGetValue( o.IfcId, out List<IfcId> vv ) ) ? vv : null;
        return Database.DeepEqualsExpressSet( theseAddOns, thisAddOns, o.Database, theirAddOns, itemAddOns, true );
    }
}

} // end namespace
