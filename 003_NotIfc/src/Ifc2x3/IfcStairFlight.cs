/*
 * Represents a stair flight entity stored in an IfcDatabase, holding six reference fields passed
 * to the base class plus riser and tread counts and sizes. Instances come from three paths: Spawn
 * for brand-new entities, TryStairFlightFromIfcString for parsed records, and AddCopyTo for copies
 * into another database. All three end in the public constructor, which computes a content hash
 * and then calls AddToDatabase. Equality works at two levels: SameData and SameContent compare
 * stored values directly, while DeepHash and DeepEquals follow references through the database and
 * include any add-on lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc2x3
{

/// <summary>
/// Sealed entity whose own state is four readonly entries; everything else is handled by
/// IfcBuildingElement.
/// </summary>
public sealed class IfcStairFlight 
 :
 IfcBuildingElement
{
/// <summary>
/// Stair-specific values set once in the private constructor; they hold plain numbers, not
/// references to other entities.
/// </summary>
public readonly Entry<int> NumberOfRiser;
public readonly Entry<int> NumberOfTreads;
public readonly Entry<double> RiserHeight;
public readonly Entry<double> TreadLength;
public override IfcClassId ClassId() { return IfcClassId.IfcStairFlight; }
/// <summary>
/// The hash is computed from the ten content arguments before chaining, and AddToDatabase runs only
/// after the chained constructor has set every field. GlobalId and OwnerHistory are left out of the
/// hash.
/// </summary>
public IfcStairFlight( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<int> numberOfRiser_9, Entry<int> numberOfTreads_10, Entry<double> riserHeight_11, Entry<double> treadLength_12 ) : this ( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, numberOfRiser_9, numberOfTreads_10, riserHeight_11, treadLength_12, ComputeContentHash ( name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, numberOfRiser_9, numberOfTreads_10, riserHeight_11, treadLength_12 ) ) { AddToDatabase(); }
/// <summary>
/// Private so that the content hash can only come from ComputeContentHash over the same arguments.
/// </summary>
IfcStairFlight( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<int> numberOfRiser_9, Entry<int> numberOfTreads_10, Entry<double> riserHeight_11, Entry<double> treadLength_12, uint contentHash ) : base ( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash )
{
    NumberOfRiser = numberOfRiser_9;
    NumberOfTreads = numberOfTreads_10;
    RiserHeight = riserHeight_11;
    TreadLength = treadLength_12;
}

/// <summary>
/// Builds a new entity in db with a fresh id; the caller supplies the guid, and it must not already
/// be in the database.
/// </summary>
public static IfcStairFlight Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<int> numberOfRiser_9, Entry<int> numberOfTreads_10, Entry<double> riserHeight_11, Entry<double> treadLength_12 )
{
    // A guid that is already known throws rather than creating a second entity with the same
    // GlobalId.
    if ( db.GetIfcIdForGuid(globalId_1).HasValue )
        throw new System.Exception("IfcStairFlight.Spawn : database already contains guid " + globalId_1.IfcGuid);
    // The new id is one past the current maximum; for example, MaxIfcId() of 41 gives 42.
    return new IfcStairFlight( db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, numberOfRiser_9, numberOfTreads_10, riserHeight_11, treadLength_12);
}
/// <summary>
/// Reads positions 1 to 11 of data in declaration order; position 0 is not read here, and the guid
/// arrives separately as globalId_1. Any position beyond data.Count is treated as "$", so a list of
/// 9 items leaves NumberOfTreads, RiserHeight and TreadLength to be parsed from "$".
/// </summary>
public static (bool, IfcBase) TryStairFlightFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
{
string text;
bool ok = true;
// Defaulting to "$" lets short records still be parsed field by field instead of throwing an index
// error.
text = (1 < data.Count) ? data[1] : "$";
Entry<IfcId> ownerHistory;
if ( ! ImportIO.TryFromIfcString(text, out ownerHistory) )
{
    // A failure is logged and recorded in ok, but parsing continues so that every bad field is
    // reported in one pass.
    ok = false;
    Messages.Handle( Messages.Type.Error, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
    // The fallback is a Null entry with IfcId.Null, so the entity can still be built with this
    // field empty.
    ownerHistory = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
}
text = (2 < data.Count) ? data[2] : "$";
Entry<IfcId> name;
if ( ! ImportIO.TryFromIfcString(text, out name) )
{
    ok = false;
    Messages.Handle( Messages.Type.Error, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
    name = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
}
text = (3 < data.Count) ? data[3] : "$";
Entry<IfcId> description;
if ( ! ImportIO.TryFromIfcString(text, out description) )
{
    ok = false;
    Messages.Handle( Messages.Type.Error, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
    description = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
}
text = (4 < data.Count) ? data[4] : "$";
Entry<IfcId> objectType;
if ( ! ImportIO.TryFromIfcString(text, out objectType) )
{
    ok = false;
    Messages.Handle( Messages.Type.Error, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
    objectType = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
}
text = (5 < data.Count) ? data[5] : "$";
Entry<IfcId> objectPlacement;
if ( ! ImportIO.TryFromIfcString(text, out objectPlacement) )
{
    ok = false;
    Messages.Handle( Messages.Type.Error, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
    objectPlacement = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
}
text = (6 < data.Count) ? data[6] : "$";
Entry<IfcId> representation;
if ( ! ImportIO.TryFromIfcString(text, out representation) )
{
    ok = false;
    Messages.Handle( Messages.Type.Error, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
    representation = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
}
text = (7 < data.Count) ? data[7] : "$";
Entry<IfcId> tag;
if ( ! ImportIO.TryFromIfcString(text, out tag) )
{
    ok = false;
    Messages.Handle( Messages.Type.Error, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
    tag = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
}
text = (8 < data.Count) ? data[8] : "$";
Entry<int> numberOfRiser;
if ( ! ImportIO.TryFromIfcString(text, out numberOfRiser) )
{
    ok = false;
    Messages.Handle( Messages.Type.Error, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + text);
    // Numeric fallbacks carry 0 as their value alongside the Null marker.
    numberOfRiser = new Entry<int>(DataEntry.Null, 0);
}
text = (9 < data.Count) ? data[9] : "$";
Entry<int> numberOfTreads;
if ( ! ImportIO.TryFromIfcString(text, out numberOfTreads) )
{
    ok = false;
    Messages.Handle( Messages.Type.Error, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + text);
    numberOfTreads = new Entry<int>(DataEntry.Null, 0);
}
text = (10 < data.Count) ? data[10] : "$";
Entry<double> riserHeight;
if ( ! ImportIO.TryFromIfcString(text, out riserHeight) )
{
    ok = false;
    Messages.Handle( Messages.Type.Error, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + text);
    riserHeight = new Entry<double>(DataEntry.Null, 0);
}
text = (11 < data.Count) ? data[11] : "$";
Entry<double> treadLength;
if ( ! ImportIO.TryFromIfcString(text, out treadLength) )
{
    ok = false;
    Messages.Handle( Messages.Type.Error, "IfcStairFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + text);
    treadLength = new Entry<double>(DataEntry.Null, 0);
}
// The entity is always built, and therefore added to the database, even when ok is false; callers
// must check the flag.
return (ok, new IfcStairFlight( database, id, globalId_1, ownerHistory, name, description, objectType, objectPlacement, representation, tag, numberOfRiser, numberOfTreads, riserHeight, treadLength ));
}
/// <summary>
/// Writes the fields in the same order the parser reads them. Name, Description, ObjectType and Tag
/// go through SelectToIfcString with the database, while the other fields use plain ToIfcString.
/// </summary>
public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCSTAIRFLIGHT(" + 
global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(NumberOfRiser) + "," + ImportIO.ToIfcString(NumberOfTreads) + "," + ImportIO.ToIfcString(RiserHeight) + "," + ImportIO.ToIfcString(TreadLength) + ");"; }
/// <summary>
/// Only the base class's references are reported, since the four stair fields contain no IfcIds.
/// </summary>
public override IEnumerable<IfcId> ReferencedIfcIds() { foreach( var referenced in base.ReferencedIfcIds() ) yield return referenced; }
/// <summary>
/// Maps this entity's id and the six reference fields through map before building the copy in
/// other. GlobalId and the four numbers are passed as they are, and the public constructor
/// registers the copy there.
/// </summary>
public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other ) {
IfcId newId;
newId = SharedExtensions.IfcIdCopy( IfcId, map );
Entry<IfcId> ownerHistory;
ownerHistory = ImportExtensions.IfcIdCopy( OwnerHistory, map );
Entry<IfcId> name;
name = ImportExtensions.IfcIdCopy( Name, map );
Entry<IfcId> description;
description = ImportExtensions.IfcIdCopy( Description, map );
Entry<IfcId> objectType;
objectType = ImportExtensions.IfcIdCopy( ObjectType, map );
Entry<IfcId> objectPlacement;
objectPlacement = ImportExtensions.IfcIdCopy( ObjectPlacement, map );
Entry<IfcId> representation;
representation = ImportExtensions.IfcIdCopy( Representation, map );
Entry<IfcId> tag;
tag = ImportExtensions.IfcIdCopy( Tag, map );
new IfcStairFlight( other, newId, GlobalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, NumberOfRiser, NumberOfTreads, RiserHeight, TreadLength );
}
/// <summary>
/// Same as SameContent, plus GlobalId and OwnerHistory, the two values excluded from the content
/// hash.
/// </summary>
public override bool SameData( IIfcBase item ) { if(item==null)return false; IfcStairFlight it = item as IfcStairFlight; if(it==null)return false; if(GlobalId!=it.GlobalId)return false; if(OwnerHistory!=it.OwnerHistory)return false; return SameContent(it); }
/// <summary>
/// Compares exactly the ten values that feed ComputeContentHash. References are compared as stored
/// ids, not by what they point to.
/// </summary>
public override bool SameContent( IIfcBase item ) { if(item==null)return false; IfcStairFlight it = item as IfcStairFlight; if(it==null)return false; if(Name!=it.Name)return false; if(Description!=it.Description)return false; if(ObjectType!=it.ObjectType)return false; if(ObjectPlacement!=it.ObjectPlacement)return false; if(Representation!=it.Representation)return false; if(Tag!=it.Tag)return false; if(NumberOfRiser!=it.NumberOfRiser)return false; if(NumberOfTreads!=it.NumberOfTreads)return false; if(RiserHeight!=it.RiserHeight)return false; if(TreadLength!=it.TreadLength)return false; return true; }
/// <summary>
/// The order of the Add calls determines the CRC, so it must match the argument order wherever this
/// hash is compared.
/// </summary>
static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<int> numberOfRiser_9, Entry<int> numberOfTreads_10, Entry<double> riserHeight_11, Entry<double> treadLength_12 )
{
    var hsh = new Crc32();
    ImportIO.Add(hsh, name_3);
    ImportIO.Add(hsh, description_4);
    ImportIO.Add(hsh, objectType_5);
    ImportIO.Add(hsh, objectPlacement_6);
    ImportIO.Add(hsh, representation_7);
    ImportIO.Add(hsh, tag_8);
    ImportIO.Add(hsh, numberOfRiser_9);
    ImportIO.Add(hsh, numberOfTreads_10);
    ImportIO.Add(hsh, riserHeight_11);
    ImportIO.Add(hsh, treadLength_12);
    // Returns the Inverse of the CRC rather than reading it directly.
    return hsh.Inverse;
}
/// <summary>
/// This entity attaches itself to no other entity as an add-on.
/// </summary>
public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
/// <summary>
/// Hashes the six references by their targets in Database, rather than by their id values, then
/// adds the four numbers directly. The list of add-ons attached to this entity is hashed last, as a
/// set.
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
ImportIO.Add(crc, NumberOfRiser);
ImportIO.Add(crc, NumberOfTreads);
ImportIO.Add(crc, RiserHeight);
ImportIO.Add(crc, TreadLength);
List<IfcId> list1, list2;
list1 = null;
// With no addOns dictionary, or no entry for this IfcId, list1 stays null and is hashed as the
// empty case by DeepHashExpressSet.
if( addOns != null )
{
if( addOns.TryGetValue( IfcId, out list2 ) )
list1 = list2;
}
crc.Add( SharedDeepComparison.DeepHashExpressSet( Database, list1, addOns, true ) );
return crc.Inverse;
}
/// <summary>
/// Checks the same values in the same order as DeepHash; GlobalId and OwnerHistory are not
/// compared. Each side resolves its references in its own database, so entities from two different
/// databases can be compared.
/// </summary>
public override bool DeepEquals( Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn )
{
if( item == null )
return false;
IfcStairFlight it = item as IfcStairFlight;
if( it == null )
return false;
if( !ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, it.Database, it.Name, itemAddOns ) )
return false;
if( !ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, it.Database, it.Description, itemAddOns ) )
return false;
if( !ImportDeepComparison.DeepEquals( Database, ObjectType, thisAddOns, it.Database, it.ObjectType, itemAddOns ) )
return false;
if( !ImportDeepComparison.DeepEquals( Database, ObjectPlacement, thisAddOns, it.Database, it.ObjectPlacement, itemAddOns ) )
return false;
if( !ImportDeepComparison.DeepEquals( Database, Representation, thisAddOns, it.Database, it.Representation, itemAddOns ) )
return false;
if( !ImportDeepComparison.DeepEquals( Database, Tag, thisAddOns, it.Database, it.Tag, itemAddOns ) )
return false;
if(NumberOfRiser!=it.NumberOfRiser)
return false;
if(NumberOfTreads!=it.NumberOfTreads)
return false;
if(RiserHeight!=it.RiserHeight)
return false;
if(TreadLength!=it.TreadLength)
return false;
// Each side's add-on list is looked up in its own dictionary under its own IfcId, because the ids
// can differ between databases.
List<IfcId> list1, list2, list3, list4;
list1 = null;
if( thisAddOns != null )
{
if( thisAddOns.TryGetValue( IfcId, out list3 ) )
list1 = list3;
}
list2 = null;
if( itemAddOns != null )
{
if( itemAddOns.TryGetValue( it.IfcId, out list4 ) )
list2 = list4;
}
// The add-on lists are compared as sets across the two databases; a null list stands for no
// add-ons.
return SharedDeepComparison.DeepEqualsExpressSet( Database, list1, thisAddOns, it.Database, list2, itemAddOns, true );
}
}

}
