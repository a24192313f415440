/*
 * Represents an IFC entity that carries only inherited object attributes: global id, owner
 * history, name, description, object type, placement and representation. It handles creation,
 * parsing, serialization, copying and comparison of that entity. Every constructor path computes a
 * CRC32 content hash over the five content attributes, passes it through the private constructor
 * to the base, and then registers the instance through AddToDatabase. Parsing reads a list of
 * strings one position at a time, and ToString writes the attributes back in the same order.
 * Equality is layered: SameContent covers the hashed attributes, SameData adds GlobalId and
 * OwnerHistory, and DeepHash and DeepEquals also bring in the database and add-on maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static Obtevia.Messages;
namespace NotIfc.Ifc4x3Add2 {
public sealed class 
IfcAlignmentHorizontal : 
IfcLinearElement {
    public override IfcClassId ClassId( ) {
        return IfcClassId.IfcAlignmentHorizontal;
    }

    /// # Constructor
    /// Creates #IfcAlignmentHorizontal and adds it to database.  
    /// Uses #ComputeContentHash to generate content hash
    public IfcAlignmentHorizontal( IfcDatabase database, IfcId id, QGuid  globalId_1, Entry<IfcId>  ownerHistory_2, Entry<IfcId>  name_3, Entry<IfcId>  description_4, Entry<IfcId>  objectType_5, Entry<IfcId>  objectPlacement_6, Entry<IfcId>  representation_7) 
        : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, ComputeContentHash( name_3, description_4, objectType_5, objectPlacement_6, representation_7)) {
        // Registration happens only here, after the base has stored all attributes and the hash.
        // The private constructor never calls AddToDatabase, so any path that uses it directly
        // must register the object itself.
        AddToDatabase();
    }


    /// # Constructor
    /// adds content hash as an argument
    private IfcAlignmentHorizontal( IfcDatabase database, IfcId id, QGuid  globalId_1, Entry<IfcId>  ownerHistory_2, Entry<IfcId>  name_3, Entry<IfcId>  description_4, Entry<IfcId>  objectType_5, Entry<IfcId>  objectPlacement_6, Entry<IfcId>  representation_7, uint contentHash) 
        : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash) {
    }


    /// # Spawn
    /// Create #IfcAlignmentHorizontal and add it to database.  
    /// Throws if the database already contains the GlobalId.
    public static IfcAlignmentHorizontal Spawn( IfcDatabase db, QGuid  globalId_1, Entry<IfcId>  ownerHistory_2, Entry<IfcId>  name_3, Entry<IfcId>  description_4, Entry<IfcId>  objectType_5, Entry<IfcId>  objectPlacement_6, Entry<IfcId>  representation_7) {
        // A GlobalId must be unique in the database. If GetIfcIdForGuid finds any id for it, Spawn
        // throws instead of reusing or replacing the existing entity.
        if(db.GetIfcIdForGuid(globalId_1) != null)
            throw new Exception( "IfcAlignmentHorizontal.Spawn : database already contains guid " + globalId_1.IfcGuid);
        // The new id is one above the current maximum; for example, when #41 is the highest id,
        // the entity becomes #42. The public constructor then adds it to db.
        return new IfcAlignmentHorizontal(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7);
    }

    /// <summary>
    /// Returns a flag together with the built entity. The entity is constructed and added to the
    /// database even when the flag is false, with each unparsable attribute replaced by a null
    /// entry.
    /// </summary>
    public static ( bool, IfcBase)
        TryAlignmentHorizontalFromIfcString(IfcDatabase database, IfcId id, QGuid  globalId_1, List<string> data) {
        bool ok = true;
        // Position 0 of data is not read here because the GlobalId arrives separately as
        // globalId_1. Positions 1 to 6 map to owner history through representation, and any
        // position past the end of data is read as "$", the STEP unset marker. For example, a list
        // of 4 strings makes positions 4, 5 and 6 read as "$".
        string v = (1 < data.Count) ? data[1] : "$";
        if (!ImportIO.TryFromIfcString( v, out Entry<IfcId> ownerHistory_2)) {
            ok = false;
            Handle( Messages.Type.Warning, "IfcAlignmentHorizontal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + v);
            // A failed parse does not abort. The flag turns false, a warning naming the entity id
            // and the raw text is reported, and the attribute falls back to a DataEntry.Null entry
            // holding IfcId.Null so construction can continue.
            ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        v = (2 < data.Count) ? data[2] : "$";
        if (!ImportIO.TryFromIfcString( v, out Entry<IfcId> name_3)) {
            ok = false;
            Handle( Messages.Type.Warning, "IfcAlignmentHorizontal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + v);
            name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        v = (3 < data.Count) ? data[3] : "$";
        if (!ImportIO.TryFromIfcString( v, out Entry<IfcId> description_4)) {
            ok = false;
            Handle( Messages.Type.Warning, "IfcAlignmentHorizontal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + v);
            description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        v = (4 < data.Count) ? data[4] : "$";
        if (!ImportIO.TryFromIfcString( v, out Entry<IfcId> objectType_5)) {
            ok = false;
            Handle( Messages.Type.Warning, "IfcAlignmentHorizontal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + v);
            objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        v = (5 < data.Count) ? data[5] : "$";
        if (!ImportIO.TryFromIfcString( v, out Entry<IfcId> objectPlacement_6)) {
            ok = false;
            Handle( Messages.Type.Warning, "IfcAlignmentHorizontal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + v);
            objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        v = (6 < data.Count) ? data[6] : "$";
        if (!ImportIO.TryFromIfcString( v, out Entry<IfcId> representation_7)) {
            ok = false;
            Handle( Messages.Type.Warning, "IfcAlignmentHorizontal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + v);
            representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        // Uses the public constructor, so the parsed entity is hashed and registered under the id
        // it was given rather than a fresh one.
        return ( ok, new IfcAlignmentHorizontal( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7));
    }

    /// # To String
    /// Generate IFC-compliant string from this instance. 
    /// This String can be used to create an IFC file.
    public override String ToString() {
        // Attributes are written in the order the parser reads them, starting with GlobalId. Name,
        // description and object type go through SelectToIfcString with the database, while the
        // other attributes use plain ToIfcString.
        return "" // instantiate string
            + IfcId.ToIfcString() + "= IFCALIGNMENTHORIZONTAL(" // constructor and start of attribute list
            + GlobalId.ToIfcString()
            + "," + OwnerHistory.ToIfcString()
            + "," + Name.SelectToIfcString( Database)
            + "," + Description.SelectToIfcString( Database)
            + "," + ObjectType.SelectToIfcString( Database)
            + "," + ObjectPlacement.ToIfcString()
            + "," + Representation.ToIfcString()
            + ");";
    }

    /// # Referenced IfcIds
    /// Return IfcIds being referenced by this instance.
    public override IEnumerable<IfcId> ReferencedIfcIds() {
        // None of this class's own members holds a reference, so every referenced id comes from
        // the base class.
        foreach( IfcId id in base.ReferencedIfcIds())
            yield return id;

    }

    /// # Add Copy To
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
        // The entity's own id and every IfcId-valued entry are passed through IfcIdCopy with the
        // same map, while GlobalId is passed as it stands. The public constructor then registers
        // the copy in other.
        var nId = IfcId.IfcIdCopy(  map);
        Entry<IfcId> newOwnerHistory_2 = OwnerHistory.IfcIdCopy( map);
        Entry<IfcId> newName_3 = Name.IfcIdCopy( map);
        Entry<IfcId> newDescription_4 = Description.IfcIdCopy( map);
        Entry<IfcId> newObjectType_5 = ObjectType.IfcIdCopy( map);
        Entry<IfcId> newObjectPlacement_6 = ObjectPlacement.IfcIdCopy( map);
        Entry<IfcId> newRepresentation_7 = Representation.IfcIdCopy( map);
        new IfcAlignmentHorizontal( other, nId, GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newObjectType_5, newObjectPlacement_6, newRepresentation_7);
    }

    /// # Same Data
    /// Compares GlobalId and OwnerHistory,  
    /// calls SameContent.
    public override bool SameData(IIfcBase item) {
        // Null, or an object of another type, is never equal.
        if( item == null)
            return false;
        if( !(item is IfcAlignmentHorizontal _alignmentHorizontal))
            return false;
        // GlobalId and OwnerHistory are checked here because neither SameContent nor the content
        // hash covers them. The content comparison runs only when both match.
        if( GlobalId != _alignmentHorizontal.GlobalId)
            return false;
        if( OwnerHistory != _alignmentHorizontal.OwnerHistory)
            return false;
        return SameContent( _alignmentHorizontal);
    }

    /// # Same Content
    /// Compares Name, Description, ObjectType, ObjectPlacement, and Representation
    public override bool SameContent(IIfcBase item) {
        // Compares exactly the five attributes that ComputeContentHash covers, leaving out
        // GlobalId and OwnerHistory.
        if( item == null)
            return false;
        if( !(item is IfcAlignmentHorizontal _alignmentHorizontal))
            return false;
        if( Name != _alignmentHorizontal.Name)
            return false;
        if( Description != _alignmentHorizontal.Description)
            return false;
        if( ObjectType != _alignmentHorizontal.ObjectType)
            return false;
        if( ObjectPlacement != _alignmentHorizontal.ObjectPlacement)
            return false;
        return Representation == _alignmentHorizontal.Representation;
    }

    /// # ComputeContentHash
    private static uint ComputeContentHash( Entry<IfcId>  name_3, Entry<IfcId>  description_4, Entry<IfcId>  objectType_5, Entry<IfcId>  objectPlacement_6, Entry<IfcId>  representation_7) {
        // Attributes are added in a fixed order, from name to representation. Changing the order
        // or the set changes the hash values produced, and SameContent compares the same set.
        var crc = new Crc32();
        crc.Add( name_3);
        crc.Add( description_4);
        crc.Add( objectType_5);
        crc.Add( objectPlacement_6);
        crc.Add( representation_7);
        return crc.Inverse;
    }

    /// <summary>
    /// This entity names no other entity that it is attached to as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() {
        return Enumerable.Empty<IfcId>();
    }

    /// # Deep Hash
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
        // References go through AddDeepHash together with the database and the add-on map.
        // GlobalId and OwnerHistory are not hashed here.
        Crc32 crc = new Crc32();
        crc.AddDeepHash( Database, Name, addOns);
        crc.AddDeepHash( Database, Description, addOns);
        crc.AddDeepHash( Database, ObjectType, addOns);
        crc.AddDeepHash( Database, ObjectPlacement, addOns);
        crc.AddDeepHash( Database, Representation, addOns);
        // Add-ons are looked up under this entity's IfcId. A null map or a missing key yields
        // null, which is still passed to DeepHashExpressSet, and that result is mixed in last.
        List<IfcId> subAddOns = ((addOns != null && addOns.TryGetValue( IfcId, out var addon))) ? addon : null;
        crc.Add( Database.DeepHashExpressSet( subAddOns, addOns, true));
        return crc.Inverse;
    }

    /// # Deep Equals
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false) {
        // Checking stops at the first differing attribute. Each reference in a pair is resolved in
        // its own entity's database, so the two entities may belong to different databases.
        if( item == null)
            return false;
        if( !(item is IfcAlignmentHorizontal _alignmentHorizontal))
            return false;
        if( !Database.DeepEquals( Name, thisAddOns, _alignmentHorizontal.Database, _alignmentHorizontal.Name, itemAddOns))
            return false;
        if( !Database.DeepEquals( Description, thisAddOns, _alignmentHorizontal.Database, _alignmentHorizontal.Description, itemAddOns))
            return false;
        if( !Database.DeepEquals( ObjectType, thisAddOns, _alignmentHorizontal.Database, _alignmentHorizontal.ObjectType, itemAddOns))
            return false;
        if( !Database.DeepEquals( ObjectPlacement, thisAddOns, _alignmentHorizontal.Database, _alignmentHorizontal.ObjectPlacement, itemAddOns))
            return false;
        if( !Database.DeepEquals( Representation, thisAddOns, _alignmentHorizontal.Database, _alignmentHorizontal.Representation, itemAddOns))
            return false;
        // Each side's add-on list is looked up in its own map under its own IfcId, because
        // matching entities can have different ids in different databases. A missing entry becomes
        // null.
        var subAddOns = ((thisAddOns != null && thisAddOns.TryGetValue( IfcId, out var addon))) ? addon : null;
        var thatAddOns = ((itemAddOns != null && itemAddOns.TryGetValue( _alignmentHorizontal.IfcId, out var itemAddon))) ? itemAddon : null;
        return Database.DeepEqualsExpressSet( subAddOns, thisAddOns, _alignmentHorizontal.Database, thatAddOns, itemAddOns, true);
    }
}
}
