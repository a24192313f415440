// Generated code
using Obtevia;
using System;
using System.Collections.Generic;
using NotIfc;

namespace NotIfc.Ifc2x3
{
/// <summary>
/// Represents a relationship that links one relating element to one related element, with an
/// optional connection geometry, held in an IfcDatabase. Objects are created in three ways: Spawn
/// gives a new object the next free id, TryRelConnectsElementsFromIfcString builds one from the
/// string fields of an imported record, and AddCopyTo rebuilds one in another database through an
/// id map. Each of these goes through the public constructor, which computes a CRC32 content hash
/// and then registers the object. There are three strengths of comparison: SameData, SameContent,
/// and DeepHash/DeepEquals, which follow references and add-on lists through the database.
/// RespawnRelationship deletes or rebuilds the object when ids it points to are deprecated.
/// </summary>
public class IfcRelConnectsElements : IfcRelConnects
{
    /// <summary>
    /// Reference to the connection geometry. A Null entry means none; RespawnRelationship clears it
    /// instead of dropping the relationship.
    /// </summary>
    public readonly Entry<IfcId> ConnectionGeometry;
    /// <summary>
    /// The relationship only survives RespawnRelationship while this holds a non-null,
    /// non-deprecated value.
    /// </summary>
    public readonly Entry<IfcId> RelatingElement;
    /// <summary>
    /// Yielded by GetRelatedObjectIds only when it holds a non-null value, so that enumeration
    /// gives zero or one id.
    /// </summary>
    public readonly Entry<IfcId> RelatedElement;
    
    public override IfcClassId ClassId()
    {
        // SameContent and DeepEquals compare this value, so an object must be of exactly this
        // class to match.
        return IfcClassId.IfcRelConnectsElements;
    }
    
    /// <summary>
    /// The hash covers only name, description and the three references, not GlobalId or owner
    /// history. Two records that differ only in GUID or owner history therefore get the same
    /// content hash.
    /// </summary>
    public IfcRelConnectsElements( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7 )
    : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, ComputeContentHash( name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7 ) )
    {
        // Runs after the protected constructor has set every field, so an object is complete
        // before the database sees it.
        AddToDatabase();
    }

    /// <summary>
    /// Takes a precomputed hash and does not register the object, so any caller that chains into it
    /// controls both hashing and registration.
    /// </summary>
    protected IfcRelConnectsElements( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, uint contentHash )
    : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash )
    {
        ConnectionGeometry = connectionGeometry_5;
        RelatingElement = relatingElement_6;
        RelatedElement = relatedElement_7;
    }

    public static IfcRelConnectsElements Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7 )
    {
        // A GUID already in the database is an error here; the existing object is not returned.
        IfcId? existingId = db.GetIfcIdForGuid(  globalId_1 );
        if ( existingId.HasValue )
            throw new Exception( "IfcRelConnectsElements.Spawn : database already contains guid " + globalId_1.IfcGuid );
        // The new id is one past the current maximum, for example 121 when the maximum is 120.
        IfcId id = new IfcId( db.MaxIfcId() + 1 );
        return new IfcRelConnectsElements( db, id, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7 );
    }

    /// <summary>
    /// Index 0 of data holds the GlobalId, which the caller has already parsed as globalId_1, so
    /// attributes start at index 1. When a field fails to parse, the method logs an error,
    /// substitutes a Null entry and clears success, then keeps parsing. The object is always built,
    /// and the caller receives (false, object) when any field failed.
    /// </summary>
    public static (bool, IfcBase) TryRelConnectsElementsFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
    {
        bool success = true;
        string d_1;
        // Fields past the end of data default to "$". For example, a four-item list gives "$" for
        // d_4, d_5 and d_6.
        d_1 = data.Count > 1 ? data[1] : "$";
        Entry<IfcId> ownerHistory_2;
        if ( ! ImportIO.TryFromIfcString( d_1, out ownerHistory_2 ) )
        {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcRelConnectsElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d_1 );
            ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
        }
        string d_2;// Entry<IfcId>
        d_2 = data.Count > 2 ? data[2] : "$";
        Entry<IfcId> name_3;
        if ( ! ImportIO.TryFromIfcString( d_2, out name_3 ) )
        {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcRelConnectsElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d_2 );
            name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
        }
        string d_3;// Entry<IfcId>
        d_3 = data.Count > 3 ? data[3] : "$";
        Entry<IfcId> description_4;
        if ( ! ImportIO.TryFromIfcString( d_3, out description_4 ) )
        {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcRelConnectsElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d_3 );
            description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
        }
        string d_4;// IfcConnectionGeometry
        d_4 = data.Count > 4 ? data[4] : "$";
        Entry<IfcId> connectionGeometry_5;
        if ( ! ImportIO.TryFromIfcString( d_4, out connectionGeometry_5 ) )
        {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcRelConnectsElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d_4 );
            connectionGeometry_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
        }
        string d_5;// IfcElement
        d_5 = data.Count > 5 ? data[5] : "$";
        Entry<IfcId> relatingElement_6;
        if ( ! ImportIO.TryFromIfcString( d_5, out relatingElement_6 ) )
        {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcRelConnectsElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d_5 );
            relatingElement_6 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
        }
        string d_6;// IfcElement
        d_6 = data.Count > 6 ? data[6] : "$";
        Entry<IfcId> relatedElement_7;
        if ( ! ImportIO.TryFromIfcString( d_6, out relatedElement_7 ) )
        {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcRelConnectsElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d_6 );
            relatedElement_7 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
        }
        // Construction registers the object in the database even when success is false.
        return ( success, new IfcRelConnectsElements( database, id, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7 ) );
    }

    
    public override string ToString()
    {
        // Name and Description are written through SelectToIfcString with the Database. The other
        // fields print their entries directly, in the order the constructor takes them.
        return ((IfcId)IfcId).ToIfcString()
            + "= IFCRELCONNECTSELEMENTS(" 
            + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," +  Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ConnectionGeometry.ToIfcString() + "," + RelatingElement.ToIfcString() + "," + RelatedElement.ToIfcString()
            + ");";
    }

    public override IfcId GetRelatingObjectId()
    {
        // Returns the stored id as it is. Unset or null relating elements are handled in
        // RespawnRelationship.
        return RelatingElement.Value;
    }

    public override IEnumerable<IfcId> GetRelatedObjectIds()
    {
        if ( RelatedElement.Data == DataEntry.Value )
        {
            var v = RelatedElement.Value;
            if ( ! v.IsNull )
            {
                yield return RelatedElement.Value;
            }
        }
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        // Yields the base class's references first, then geometry, relating and related in that
        // order. Each of the three is skipped when it is unset or holds a null id.
        foreach ( var i in base.ReferencedIfcIds() )
            yield return i;
        IfcId referenced;
        if ( ConnectionGeometry.Data == DataEntry.Value
            && ! ( referenced = ConnectionGeometry.Value).IsNull )
            yield return ConnectionGeometry.Value;
        if ( RelatingElement.Data == DataEntry.Value
            && ! ( referenced = RelatingElement.Value).IsNull )
            yield return RelatingElement.Value;
        if ( RelatedElement.Data == DataEntry.Value
            && ! ( referenced = RelatedElement.Value).IsNull )
            yield return RelatedElement.Value;
    }

    /// <summary>
    /// The map translates ids from this database into other, while GlobalId is kept unchanged.
    /// Building the object with other as its database registers it there through the public
    /// constructor.
    /// </summary>
    public override void AddCopyTo( Dictionary<IfcId,IfcId> map, IfcDatabase other )
    {
        IfcId id = IfcId.IfcIdCopy( map );
        Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy( map ); //Entry<IfcId>
        Entry<IfcId> name_3 = Name.IfcIdCopy( map ); //Entry<IfcId>
        Entry<IfcId> description_4 = Description.IfcIdCopy( map ); //Entry<IfcId>
        Entry<IfcId> connectionGeometry_5 = ConnectionGeometry.IfcIdCopy( map ); //IfcConnectionGeometry
        Entry<IfcId> relatingElement_6 = RelatingElement.IfcIdCopy( map ); //IfcElement
        Entry<IfcId> relatedElement_7 = RelatedElement.IfcIdCopy( map ); //IfcElement
        new IfcRelConnectsElements( other, id, GlobalId, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7 );
    }
    
    /// <summary>
    /// Return contract: null means nothing changed and the object stays; IfcId.Null means the
    /// object was removed; any other id belongs to the replacement. The geometry is checked first,
    /// but the removal checks win. For example, if both the geometry and the related element are
    /// deprecated, the object is removed and IfcId.Null is returned.
    /// </summary>
    public override IfcId? RespawnRelationship( HashSet<IfcId> deprecations )
    {
        bool changes = false;
        Entry<IfcId> connectionGeometry = ConnectionGeometry;
        if ( ConnectionGeometry.Data == DataEntry.Value && deprecations.Contains( ConnectionGeometry.Value ) )
        {
            changes = true;
            connectionGeometry = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
        }
        if ( RelatingElement.Data != DataEntry.Value || RelatingElement.Value.IsNull || deprecations.Contains( RelatingElement.Value ) )
        {
            Database.RemoveObject( IfcId );
            return IfcId.Null;
        }
        if ( RelatedElement.Data != DataEntry.Value || RelatedElement.Value.IsNull || deprecations.Contains( RelatedElement.Value ) )
        {
            Database.RemoveObject( IfcId );
            return IfcId.Null;
        }
        // Reached only when both elements are valid. A rebuild happens only if the geometry was
        // cleared.
        if ( ! changes )
            return null;
        // The old object is removed before the replacement is built, so the database never holds
        // both at once with the same GlobalId. The new id is computed after the removal.
        Database.RemoveObject( IfcId );
        return new IfcRelConnectsElements( Database, new IfcId( Database.MaxIfcId() + 1 ), GlobalId, OwnerHistory, Name, Description, connectionGeometry, RelatingElement, RelatedElement ).IfcId;
    }

    public override bool SameData( IIfcBase item )
    {
        // Adds GlobalId and owner history on top of the SameContent checks.
        return item is IfcRelConnectsElements o 
            && GlobalId == o.GlobalId
            && OwnerHistory == o.OwnerHistory
            && SameContent( o );
    }

    public override bool SameContent( IIfcBase item )
    {
        // Leaves out GlobalId and OwnerHistory, matching the fields that ComputeContentHash
        // covers.
        return item is IfcRelConnectsElements o
            && IfcClassId.IfcRelConnectsElements == o.ClassId()
            && Name == o.Name
            && Description == o.Description
            && ConnectionGeometry == o.ConnectionGeometry
            && RelatingElement == o.RelatingElement
            && RelatedElement == o.RelatedElement;
    }

    /// <summary>
    /// Adds the five entries to the CRC in a fixed order. Reordering the calls would change every
    /// stored content hash.
    /// </summary>
    private static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7 )
    {
        Crc32 contentHashBuilder = new Crc32();
        contentHashBuilder.Add( name_3 );
        contentHashBuilder.Add( description_4 );
        contentHashBuilder.Add( connectionGeometry_5 );
        contentHashBuilder.Add( relatingElement_6 );
        contentHashBuilder.Add( relatedElement_7 );
        return contentHashBuilder.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
        // This relationship is never attached to another object as an add-on.
        return System.Linq.Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash( Dictionary<IfcId,List<IfcId>>? addOns, bool callAsAddOn )
    {
        // Hashes the resolved content behind each reference rather than the raw ids, so equal
        // structures reached through different ids give the same hash.
        Crc32 hashBuilder = new Crc32();
        hashBuilder.AddDeepHash( Database, Name, addOns );
        hashBuilder.AddDeepHash( Database, Description, addOns );
        hashBuilder.AddDeepHash( Database, ConnectionGeometry, addOns );
        hashBuilder.AddDeepHash( Database, RelatingElement, addOns );
        hashBuilder.AddDeepHash( Database, RelatedElement, addOns );
        // Looks up the add-on list keyed by this object's id. When addOns is null or has no entry,
        // null is passed on.
        var addOn = addOns != null && addOns.TryGetValue( IfcId, out var l ) ? l : null;
        hashBuilder.Add( Database.DeepHashExpressSet( addOn, addOns, true ) );
        return hashBuilder.Inverse;
    }

    public override bool DeepEquals( Dictionary<IfcId,List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId,List<IfcId>>? itemAddOns, bool callAsAddOn )
    {
        if ( item == null )
            return false;
        if ( ! ( item is IfcRelConnectsElements o ) )
            return false;
        if ( IfcClassId.IfcRelConnectsElements != o.ClassId() )
            return false;
        // Each reference is resolved in its own database and compared across the two. The first
        // mismatch returns false.
        if ( ! Database.DeepEquals( Name, thisAddOns, o.Database, o.Name, itemAddOns ) )
            return false;
        if ( ! Database.DeepEquals( Description, thisAddOns, o.Database, o.Description, itemAddOns ) )
            return false;
        if ( ! Database.DeepEquals( ConnectionGeometry, thisAddOns, o.Database, o.ConnectionGeometry, itemAddOns ) )
            return false;
        if ( ! Database.DeepEquals( RelatingElement, thisAddOns, o.Database, o.RelatingElement, itemAddOns ) )
            return false;
        if ( ! Database.DeepEquals( RelatedElement, thisAddOns, o.Database, o.RelatedElement, itemAddOns ) )
            return false;
        // Each side looks up its add-on list in its own map, using its own id.
        var addOn = thisAddOns != null && thisAddOns.TryGetValue( IfcId, out var l ) ? l : null;
        var oAddOn = itemAddOns != null && itemAddOns.TryGetValue( o.IfcId, out var oL ) ? oL : null;
        return Database.DeepEqualsExpressSet( addOn, thisAddOns, o.Database, oAddOn, itemAddOns, true );
    }
}
}
