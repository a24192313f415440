using Ex = System.Exception;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
// source schema Ifc4x3_Add2
namespace NotIfc.Ifc4x3Add2
{
//  7856 0x0000000000001EB0 0883 ENTITY IfcSineSpiral SUBTYPE OF(IfcSpiral);
public sealed class IfcSineSpiral : IfcSpiral
{
/// <summary>
/// Plain real numbers stored inline, so only Position refers to another entity.
/// </summary>
public readonly Entry<double> SineTerm; // 16436 0x0000000000004034 0004 REAL SineTerm;
public readonly Entry<double> LinearTerm; // 16437 0x0000000000004035 0004 REAL LinearTerm;
public readonly Entry<double> ConstantTerm; // 16438 0x0000000000004036 0004 REAL ConstantTerm;
// IfcSineSpiral
public override IfcClassId ClassId() { return IfcClassId.IfcSineSpiral; }
#region Constructor
/// <summary>
/// Public constructor computes the content hash and registers the instance in the database.
/// </summary>
public IfcSineSpiral(
IfcDatabase database,
IfcId id,
Entry<IfcId> position_1, // attribute 0: IfcSpiral.Position : IfcAxis2Placement2D; //
Entry<double> sineTerm_2, // attribute 1: IfcSineSpiral.SineTerm : REAL; //
Entry<double> linearTerm_3, // attribute 2: IfcSineSpiral.LinearTerm : REAL; //
Entry<double> constantTerm_4 ) // attribute 3: IfcSineSpiral.ConstantTerm : REAL; //
: this(database,id,
position_1, // attribute 0: IfcSpiral.Position : IfcAxis2Placement2D; //
sineTerm_2, // attribute 1: IfcSineSpiral.SineTerm : REAL; //
linearTerm_3, // attribute 2: IfcSineSpiral.LinearTerm : REAL; //
constantTerm_4,
ComputeContentHash(
position_1, // attribute 0: IfcSpiral.Position : IfcAxis2Placement2D; //
sineTerm_2, // attribute 1: IfcSineSpiral.SineTerm : REAL; //
linearTerm_3, // attribute 2: IfcSineSpiral.LinearTerm : REAL; //
constantTerm_4 ) )
{
AddToDatabase();
}
/// <summary>
/// Builds without registering. Spawn relies on this to create a database-less probe for its
/// duplicate lookup.
/// </summary>
private IfcSineSpiral(
IfcDatabase database,
IfcId id,
Entry<IfcId> position_1, // attribute 0: IfcSpiral.Position : IfcAxis2Placement2D; //
Entry<double> sineTerm_2, // attribute 1: IfcSineSpiral.SineTerm : REAL; //
Entry<double> linearTerm_3, // attribute 2: IfcSineSpiral.LinearTerm : REAL; //
Entry<double> constantTerm_4, uint contentHash )
: base( database, id,
position_1, // attribute 0: IfcSpiral.Position : IfcAxis2Placement2D; //
contentHash )
{
SineTerm
 = sineTerm_2; // attribute 1: IfcSineSpiral.SineTerm : REAL; //
LinearTerm
 = linearTerm_3; // attribute 2: IfcSineSpiral.LinearTerm : REAL; //
ConstantTerm
 = constantTerm_4; // attribute 3: IfcSineSpiral.ConstantTerm : REAL; //
}
/// <summary>
/// Returns an existing spiral with identical content, if there is one, instead of adding a
/// duplicate.
/// </summary>
public static IfcSineSpiral Spawn( IfcDatabase db,
Entry<IfcId> position_1, // attribute 0: IfcSpiral.Position : IfcAxis2Placement2D; //
Entry<double> sineTerm_2, // attribute 1: IfcSineSpiral.SineTerm : REAL; //
Entry<double> linearTerm_3, // attribute 2: IfcSineSpiral.LinearTerm : REAL; //
Entry<double> constantTerm_4 )
{
uint contentHash = ComputeContentHash(
position_1, // attribute 0: IfcSpiral.Position : IfcAxis2Placement2D
sineTerm_2, // attribute 1: IfcSineSpiral.SineTerm : REAL
linearTerm_3, // attribute 2: IfcSineSpiral.LinearTerm : REAL
constantTerm_4 );
// The probe has no database and a Null id; it is used only as a lookup key for matching content.
IEnumerable<IfcId> sameIfcIds = db.ExistingIfcId( new IfcSineSpiral( null,IfcId.Null,
position_1, // attribute 0: IfcSpiral.Position : IfcAxis2Placement2D
sineTerm_2, // attribute 1: IfcSineSpiral.SineTerm : REAL
linearTerm_3, // attribute 2: IfcSineSpiral.LinearTerm : REAL
constantTerm_4,
contentHash ) );
if( sameIfcIds != null )
{
// When several matches exist, the lowest id is picked so the choice does not depend on lookup
// order.
return (IfcSineSpiral)(db.GetObject( new IfcId( sameIfcIds.Select( x => x.Id ).Min() ) ));
}
else
{
// The private constructor is used so the object is not registered twice; it is added explicitly
// below.
IfcSineSpiral x = new IfcSineSpiral(db, /*new id*/new IfcId(db.MaxIfcId()+1),
position_1, // attribute 0: IfcSpiral.Position : IfcAxis2Placement2D
sineTerm_2, // attribute 1: IfcSineSpiral.SineTerm : REAL
linearTerm_3, // attribute 2: IfcSineSpiral.LinearTerm : REAL
constantTerm_4,
contentHash );
x.AddToDatabase(); // Being in database is before SameContent/Deep test to allow cyclic references
return x;
}
}
#endregion
/// <summary>
/// globalId_1 is unused, since this entity has no GlobalId; attribute 0 here is Position. Missing
/// attributes read as "$".
/// </summary>
public static (bool, IfcBase) TrySineSpiralFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
{
string ifcString;
bool result = true;
ifcString = (0 < data.Count) ? data[0] : "$";
if( !ImportIO.TrySelectFromIfcString( ifcString, database, out Entry<IfcId> position_1 ))
{
result = false;
Messages.Handle(Messages.Type.Error,"IfcSineSpiral " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + ifcString); // 0: IfcSpiral.Position : IfcAxis2Placement2D
position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
} //
ifcString = (1 < data.Count) ? data[1] : "$";
if( !ImportIO.TryFromIfcString( ifcString, out Entry<double> sineTerm_2 ))
{
result = false;
Messages.Handle(Messages.Type.Error,"IfcSineSpiral " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcString); // 1: IfcSineSpiral.SineTerm : REAL
// A bad real becomes a Null entry with value 0, and the failure shows up in the returned flag.
sineTerm_2 = new Entry<double>(DataEntry.Null,0d);
} //
ifcString = (2 < data.Count) ? data[2] : "$";
if( !ImportIO.TryFromIfcString( ifcString, out Entry<double> linearTerm_3 ))
{
result = false;
Messages.Handle(Messages.Type.Error,"IfcSineSpiral " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcString); // 2: IfcSineSpiral.LinearTerm : REAL
linearTerm_3 = new Entry<double>(DataEntry.Null,0d);
} //
ifcString = (3 < data.Count) ? data[3] : "$";
if( !ImportIO.TryFromIfcString( ifcString, out Entry<double> constantTerm_4 ))
{
result = false;
Messages.Handle(Messages.Type.Error,"IfcSineSpiral " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcString); // 3: IfcSineSpiral.ConstantTerm : REAL
constantTerm_4 = new Entry<double>(DataEntry.Null,0d);
} //
return (result,new IfcSineSpiral( database, id,
position_1, // attribute 0: IfcSpiral.Position : IfcAxis2Placement2D
sineTerm_2, // attribute 1: IfcSineSpiral.SineTerm : REAL
linearTerm_3, // attribute 2: IfcSineSpiral.LinearTerm : REAL
constantTerm_4 ));
}
public override string ToString()
{
return ImportIO.ToIfcString( this.IfcId ) + "= IFCSINESPIRAL(" +
ImportIO.SelectToIfcString(Position,Database) + "," + // attribute 0: IfcSpiral.Position : IfcAxis2Placement2D
ImportIO.ToIfcString(SineTerm) + "," + // attribute 1: IfcSineSpiral.SineTerm : REAL
ImportIO.ToIfcString(LinearTerm) + "," + // attribute 2: IfcSineSpiral.LinearTerm : REAL
ImportIO.ToIfcString(ConstantTerm) + ");" ; // attribute 3: IfcSineSpiral.ConstantTerm : REAL
}
/// <summary>
/// Position is the only reference, and it is handled by the base class.
/// </summary>
public override IEnumerable<IfcId> ReferencedIfcIds()
{
return base.ReferencedIfcIds();
}
public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
{
IfcId tmp1 = NotIfc.SharedExtensions.IfcIdCopy(this.IfcId, map);
Entry<IfcId> position_1 = Position.IfcIdCopy(map);
new IfcSineSpiral(other,tmp1,
position_1, // attribute 0: IfcSpiral.Position : IfcAxis2Placement2D
SineTerm, // attribute 1: IfcSineSpiral.SineTerm : REAL
LinearTerm, // attribute 2: IfcSineSpiral.LinearTerm : REAL
ConstantTerm ); // attribute 3: IfcSineSpiral.ConstantTerm : REAL
}
/// <summary>
/// Without a GlobalId or OwnerHistory, full equality is the same as content equality.
/// </summary>
public override bool SameData( IIfcBase item )
{
return this.SameContent( item );
}
public override bool SameContent( IIfcBase item )
{
if( item is IfcSineSpiral o )
{
if( Position != o.Position ) return false; // attribute 0: IfcSpiral.Position : IfcAxis2Placement2D
if( SineTerm != o.SineTerm ) return false; // attribute 1: IfcSineSpiral.SineTerm : REAL
if( LinearTerm != o.LinearTerm ) return false; // attribute 2: IfcSineSpiral.LinearTerm : REAL
if( ConstantTerm != o.ConstantTerm ) return false; // attribute 3: IfcSineSpiral.ConstantTerm : REAL
return true;
}
else
{
return false;
}
}
/// <summary>
/// Position is hashed by id; content equality and this hash cover the same four attributes.
/// </summary>
private static uint ComputeContentHash(
Entry<IfcId> position_1, // attribute 0: IfcSpiral.Position : IfcAxis2Placement2D; //
Entry<double> sineTerm_2, // attribute 1: IfcSineSpiral.SineTerm : REAL; //
Entry<double> linearTerm_3, // attribute 2: IfcSineSpiral.LinearTerm : REAL; //
Entry<double> constantTerm_4 )
{
Crc32 hash = new Crc32();
ImportIO.Add( hash, position_1 ); // attribute 0: IfcSpiral.Position : IfcAxis2Placement2D
ImportIO.Add( hash, sineTerm_2 ); // attribute 1: IfcSineSpiral.SineTerm : REAL
ImportIO.Add( hash, linearTerm_3 ); // attribute 2: IfcSineSpiral.LinearTerm : REAL
ImportIO.Add( hash, constantTerm_4 ); // attribute 3: IfcSineSpiral.ConstantTerm : REAL
return hash.Inverse;
}
public override IEnumerable<IfcId> AddOnTo()
{
return Enumerable.Empty<IfcId>();
}
public override uint DeepHash( Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn )
{
Crc32 hash = new Crc32();
hash.AddDeepHash( (IfcDataStorage)Database, Position, addOns ); // attribute 0: IfcSpiral.Position : IfcAxis2Placement2D //[assigned][class][attr]
// The terms are plain values, so they are hashed directly rather than deep-hashed.
ImportIO.Add( hash, SineTerm ); // attribute 1: IfcSineSpiral.SineTerm : REAL
ImportIO.Add( hash, LinearTerm ); // attribute 2: IfcSineSpiral.LinearTerm : REAL
ImportIO.Add( hash, ConstantTerm ); // attribute 3: IfcSineSpiral.ConstantTerm : REAL
List<IfcId> addOnIds;
if( addOns != null ) { if( addOns.TryGetValue( this.IfcId, out addOnIds ) ) { } else { addOnIds = null; } } else { addOnIds = null; };
hash.Add( SharedDeepComparison.DeepHashExpressSet( Database, addOnIds, addOns, true ) );
return hash.Inverse;
}
public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
{
if( item == null ) return false;
if( !(item is IfcSineSpiral o) ) return false;
if( !ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Position, thisAddOns, (IfcDataStorage)o.Database, o.Position, itemAddOns) ) return false; // attribute 0: IfcSpiral.Position : IfcAxis2Placement2D //[][zzz0] DeepEqual
// Reals are compared exactly, so values that differ only by rounding count as different.
if( SineTerm != o.SineTerm ) return false; // attribute 1: IfcSineSpiral.SineTerm : REAL
if( LinearTerm != o.LinearTerm ) return false; // attribute 2: IfcSineSpiral.LinearTerm : REAL
if( ConstantTerm != o.ConstantTerm ) return false; // attribute 3: IfcSineSpiral.ConstantTerm : REAL
List<IfcId> thisAddOnIds;
if( thisAddOns != null ) { if( thisAddOns.TryGetValue( this.IfcId, out thisAddOnIds ) ) { } else { thisAddOnIds = null; }; } else { thisAddOnIds = null; }
List<IfcId> itemAddOnIds;
if( itemAddOns != null ) { if( itemAddOns.TryGetValue( o.IfcId, out itemAddOnIds ) ) { } else { itemAddOnIds = null; }; } else { itemAddOnIds = null; }
if( !SharedDeepComparison.DeepEqualsExpressSet( Database, thisAddOnIds, thisAddOns, o.Database, itemAddOnIds, itemAddOns, true ) ) return false;
return true;
}
} // IfcSineSpiral

} // namespace
