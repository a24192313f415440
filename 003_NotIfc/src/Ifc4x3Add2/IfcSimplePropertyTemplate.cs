using Ex = System.Exception;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
// source schema Ifc4x3_Add2
namespace NotIfc.Ifc4x3Add2
{
//  2449 0x0000000000000009BE1 2666 IfcSimplePropertyTemplate = SUBTYPE OF(IfcPropertyTemplate);
public sealed class IfcSimplePropertyTemplate : IfcPropertyTemplate
{
/// <summary>
/// TemplateType and AccessState hold enum values directly, while the other six attributes hold ids
/// of other entities in the same database.
/// </summary>
public readonly Entry<IfcSimplePropertyTemplateTypeEnum> TemplateType; // 11467 0x0000000000002CCB 0005 IfcSimplePropertyTemplateTypeEnum TemplateType; //
public readonly Entry<IfcId> PrimaryMeasureType; // 11468 0x0000000000002CCC 1018 IfcUnit PrimaryMeasureType; //
public readonly Entry<IfcId> SecondaryMeasureType; // 11469 0x0000000000002CCD 2958 IfcUnit SecondaryMeasureType; //
public readonly Entry<IfcId> Enumerators; // 11470 0x0000000000002CCE 3282 IfcPropertyEnumeration Enumerators; //
public readonly Entry<IfcId> PrimaryUnit; // 11471 0x0000000000002CCF 2731 IfcUnit PrimaryUnit; //
public readonly Entry<IfcId> SecondaryUnit; // 11472 0x0000000000002CD0 3132 IfcUnit SecondaryUnit; //
public readonly Entry<IfcId> Expression; // 11473 0x0000000000002CD1 2105 IfcSimpleValue Expression; //
public readonly Entry<IfcStateEnum> AccessState; // 11474 0x0000000000002CD2 0011 IfcStateEnum AccessState; //
// IfcSimplePropertyTemplate
public override IfcClassId ClassId() { return IfcClassId.IfcSimplePropertyTemplate; }
#region Constructor
/// <summary>
/// Public constructor computes the content hash from every attribute except GlobalId and
/// OwnerHistory, then registers the new instance in its database, so constructing it has a side
/// effect on the database.
/// </summary>
public IfcSimplePropertyTemplate(
IfcDatabase database,
IfcId id,
QGuid globalId_1, // attribute 0: IfcRoot.GlobalId : IfcGloballyUniqueId; //
Entry<IfcId> ownerHistory_2, // attribute 1: IfcRoot.OwnerHistory : IfcOwnerHistory; //
Entry<IfcId> name_3, // attribute 2: IfcRoot.Name : OPTIONAL IfcLabel; //
Entry<IfcId> description_4, // attribute 3: IfcRoot.Description : OPTIONAL IfcText; //
Entry<IfcSimplePropertyTemplateTypeEnum> templateType_5, // attribute 4: IfcSimplePropertyTemplate.TemplateType : IfcSimplePropertyTemplateTypeEnum; //
Entry<IfcId> primaryMeasureType_6, // attribute 5: IfcSimplePropertyTemplate.PrimaryMeasureType : OPTIONAL IfcUnit; //
Entry<IfcId> secondaryMeasureType_7, // attribute 6: IfcSimplePropertyTemplate.SecondaryMeasureType : OPTIONAL IfcUnit; //
Entry<IfcId> enumerators_8, // attribute 7: IfcSimplePropertyTemplate.Enumerators : OPTIONAL IfcPropertyEnumeration; //
Entry<IfcId> primaryUnit_9, // attribute 8: IfcSimplePropertyTemplate.PrimaryUnit : OPTIONAL IfcUnit; //
Entry<IfcId> secondaryUnit_10, // attribute 9: IfcSimplePropertyTemplate.SecondaryUnit : OPTIONAL IfcUnit; //
Entry<IfcId> expression_11, // attribute 10: IfcSimplePropertyTemplate.Expression : OPTIONAL IfcSimpleValue; //
Entry<IfcStateEnum> accessState_12 ) // attribute 11: IfcSimplePropertyTemplate.AccessState : IfcStateEnum; //
: this(database,id,
globalId_1, // attribute 0: IfcRoot.GlobalId : IfcGloballyUniqueId; //
ownerHistory_2, // attribute 1: IfcRoot.OwnerHistory : IfcOwnerHistory; //
name_3, // attribute 2: IfcRoot.Name : OPTIONAL IfcLabel; //
description_4, // attribute 3: IfcRoot.Description : OPTIONAL IfcText; //
templateType_5, // attribute 4: IfcSimplePropertyTemplate.TemplateType : IfcSimplePropertyTemplateTypeEnum; //
primaryMeasureType_6, // attribute 5: IfcSimplePropertyTemplate.PrimaryMeasureType : OPTIONAL IfcUnit; //
secondaryMeasureType_7, // attribute 6: IfcSimplePropertyTemplate.SecondaryMeasureType : OPTIONAL IfcUnit; //
enumerators_8, // attribute 7: IfcSimplePropertyTemplate.Enumerators : OPTIONAL IfcPropertyEnumeration; //
primaryUnit_9, // attribute 8: IfcSimplePropertyTemplate.PrimaryUnit : OPTIONAL IfcUnit; //
secondaryUnit_10, // attribute 9: IfcSimplePropertyTemplate.SecondaryUnit : OPTIONAL IfcUnit; //
expression_11, // attribute 10: IfcSimplePropertyTemplate.Expression : OPTIONAL IfcSimpleValue; //
accessState_12,
ComputeContentHash(
name_3, // attribute 2: IfcRoot.Name : OPTIONAL IfcLabel; //
description_4, // attribute 3: IfcRoot.Description : OPTIONAL IfcText; //
templateType_5, // attribute 4: IfcSimplePropertyTemplate.TemplateType : IfcSimplePropertyTemplateTypeEnum; //
primaryMeasureType_6, // attribute 5: IfcSimplePropertyTemplate.PrimaryMeasureType : OPTIONAL IfcUnit; //
secondaryMeasureType_7, // attribute 6: IfcSimplePropertyTemplate.SecondaryMeasureType : OPTIONAL IfcUnit; //
enumerators_8, // attribute 7: IfcSimplePropertyTemplate.Enumerators : OPTIONAL IfcPropertyEnumeration; //
primaryUnit_9, // attribute 8: IfcSimplePropertyTemplate.PrimaryUnit : OPTIONAL IfcUnit; //
secondaryUnit_10, // attribute 9: IfcSimplePropertyTemplate.SecondaryUnit : OPTIONAL IfcUnit; //
expression_11, // attribute 10: IfcSimplePropertyTemplate.Expression : OPTIONAL IfcSimpleValue; //
accessState_12 ) )
{
// Registration happens here and not in the private constructor, so the private constructor can
// build an instance without touching any database.
AddToDatabase();
}
/// <summary>
/// Private constructor takes a precomputed content hash and only assigns fields; it never registers
/// the instance in the database.
/// </summary>
private IfcSimplePropertyTemplate(
IfcDatabase database,
IfcId id,
QGuid globalId_1, // attribute 0: IfcRoot.GlobalId : IfcGloballyUniqueId; //
Entry<IfcId> ownerHistory_2, // attribute 1: IfcRoot.OwnerHistory : IfcOwnerHistory; //
Entry<IfcId> name_3, // attribute 2: IfcRoot.Name : OPTIONAL IfcLabel; //
Entry<IfcId> description_4, // attribute 3: IfcRoot.Description : OPTIONAL IfcText; //
Entry<IfcSimplePropertyTemplateTypeEnum> templateType_5, // attribute 4: IfcSimplePropertyTemplate.TemplateType : IfcSimplePropertyTemplateTypeEnum; //
Entry<IfcId> primaryMeasureType_6, // attribute 5: IfcSimplePropertyTemplate.PrimaryMeasureType : OPTIONAL IfcUnit; //
Entry<IfcId> secondaryMeasureType_7, // attribute 6: IfcSimplePropertyTemplate.SecondaryMeasureType : OPTIONAL IfcUnit; //
Entry<IfcId> enumerators_8, // attribute 7: IfcSimplePropertyTemplate.Enumerators : OPTIONAL IfcPropertyEnumeration; //
Entry<IfcId> primaryUnit_9, // attribute 8: IfcSimplePropertyTemplate.PrimaryUnit : OPTIONAL IfcUnit; //
Entry<IfcId> secondaryUnit_10, // attribute 9: IfcSimplePropertyTemplate.SecondaryUnit : OPTIONAL IfcUnit; //
Entry<IfcId> expression_11, // attribute 10: IfcSimplePropertyTemplate.Expression : OPTIONAL IfcSimpleValue; //
Entry<IfcStateEnum> accessState_12, uint contentHash )
: base( database, id,
globalId_1, // attribute 0: IfcRoot.GlobalId : IfcGloballyUniqueId; //
ownerHistory_2, // attribute 1: IfcRoot.OwnerHistory : IfcOwnerHistory; //
name_3, // attribute 2: IfcRoot.Name : OPTIONAL IfcLabel; //
description_4, // attribute 3: IfcRoot.Description : OPTIONAL IfcText; //
contentHash )
{
TemplateType
 = templateType_5; // attribute 4: IfcSimplePropertyTemplate.TemplateType : IfcSimplePropertyTemplateTypeEnum; //
PrimaryMeasureType
 = primaryMeasureType_6; // attribute 5: IfcSimplePropertyTemplate.PrimaryMeasureType : OPTIONAL IfcUnit; //
SecondaryMeasureType
 = secondaryMeasureType_7; // attribute 6: IfcSimplePropertyTemplate.SecondaryMeasureType : OPTIONAL IfcUnit; //
Enumerators
 = enumerators_8; // attribute 7: IfcSimplePropertyTemplate.Enumerators : OPTIONAL IfcPropertyEnumeration; //
PrimaryUnit
 = primaryUnit_9; // attribute 8: IfcSimplePropertyTemplate.PrimaryUnit : OPTIONAL IfcUnit; //
SecondaryUnit
 = secondaryUnit_10; // attribute 9: IfcSimplePropertyTemplate.SecondaryUnit : OPTIONAL IfcUnit; //
Expression
 = expression_11; // attribute 10: IfcSimplePropertyTemplate.Expression : OPTIONAL IfcSimpleValue; //
AccessState
 = accessState_12; // attribute 11: IfcSimplePropertyTemplate.AccessState : IfcStateEnum; //
}
/// <summary>
/// Creates a new template with the next free id, after the highest id in use. It is keyed by
/// GlobalId, so unlike content-deduplicated entities it never reuses an existing instance with the
/// same content.
/// </summary>
public static IfcSimplePropertyTemplate Spawn( IfcDatabase db,
QGuid globalId_1, // attribute 0: IfcRoot.GlobalId : IfcGloballyUniqueId; //
Entry<IfcId> ownerHistory_2, // attribute 1: IfcRoot.OwnerHistory : IfcOwnerHistory; //
Entry<IfcId> name_3, // attribute 2: IfcRoot.Name : OPTIONAL IfcLabel; //
Entry<IfcId> description_4, // attribute 3: IfcRoot.Description : OPTIONAL IfcText; //
Entry<IfcSimplePropertyTemplateTypeEnum> templateType_5, // attribute 4: IfcSimplePropertyTemplate.TemplateType : IfcSimplePropertyTemplateTypeEnum; //
Entry<IfcId> primaryMeasureType_6, // attribute 5: IfcSimplePropertyTemplate.PrimaryMeasureType : OPTIONAL IfcUnit; //
Entry<IfcId> secondaryMeasureType_7, // attribute 6: IfcSimplePropertyTemplate.SecondaryMeasureType : OPTIONAL IfcUnit; //
Entry<IfcId> enumerators_8, // attribute 7: IfcSimplePropertyTemplate.Enumerators : OPTIONAL IfcPropertyEnumeration; //
Entry<IfcId> primaryUnit_9, // attribute 8: IfcSimplePropertyTemplate.PrimaryUnit : OPTIONAL IfcUnit; //
Entry<IfcId> secondaryUnit_10, // attribute 9: IfcSimplePropertyTemplate.SecondaryUnit : OPTIONAL IfcUnit; //
Entry<IfcId> expression_11, // attribute 10: IfcSimplePropertyTemplate.Expression : OPTIONAL IfcSimpleValue; //
Entry<IfcStateEnum> accessState_12 )
{
// A GlobalId may appear only once per database, so a duplicate guid throws instead of returning
// the existing object.
if(db.GetIfcIdForGuid(globalId_1).HasValue)
{
throw new Ex("IfcSimplePropertyTemplate.Spawn : database already contains guid " + globalId_1.IfcGuid);
}
// The id is taken as max plus one when the call is made; two spawns that interleave before
// registration would get the same id.
return new IfcSimplePropertyTemplate(db, /*new id*/new IfcId(db.MaxIfcId()+1),
globalId_1, // attribute 0: IfcRoot.GlobalId : IfcGloballyUniqueId; //
ownerHistory_2, // attribute 1: IfcRoot.OwnerHistory : IfcOwnerHistory; //
name_3, // attribute 2: IfcRoot.Name : OPTIONAL IfcLabel; //
description_4, // attribute 3: IfcRoot.Description : OPTIONAL IfcText; //
templateType_5, // attribute 4: IfcSimplePropertyTemplate.TemplateType : IfcSimplePropertyTemplateTypeEnum; //
primaryMeasureType_6, // attribute 5: IfcSimplePropertyTemplate.PrimaryMeasureType : OPTIONAL IfcUnit; //
secondaryMeasureType_7, // attribute 6: IfcSimplePropertyTemplate.SecondaryMeasureType : OPTIONAL IfcUnit; //
enumerators_8, // attribute 7: IfcSimplePropertyTemplate.Enumerators : OPTIONAL IfcPropertyEnumeration; //
primaryUnit_9, // attribute 8: IfcSimplePropertyTemplate.PrimaryUnit : OPTIONAL IfcUnit; //
secondaryUnit_10, // attribute 9: IfcSimplePropertyTemplate.SecondaryUnit : OPTIONAL IfcUnit; //
expression_11, // attribute 10: IfcSimplePropertyTemplate.Expression : OPTIONAL IfcSimpleValue; //
accessState_12 );
}
#endregion
/// <summary>
/// Builds a template from the split attribute strings of one record. data[0] is skipped because the
/// GlobalId arrives already parsed as globalId_1. The returned flag is false if any attribute
/// failed to parse, but an object is still always built and registered.
/// </summary>
public static (bool, IfcBase) TrySimplePropertyTemplateFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
{
string ifcString;
bool result = true;
// A missing trailing attribute is read as "$", the unset marker, so a short record parses as if
// its last attributes were omitted.
ifcString = (1 < data.Count) ? data[1] : "$";
if( !ImportIO.TryFromIfcString( ifcString, out Entry<IfcId> ownerHistory_2 ))
{
// On failure the attribute becomes a Null entry and parsing goes on, so every bad attribute in a
// record is reported, not just the first.
result = false;
Messages.Handle(Messages.Type.Error,"IfcSimplePropertyTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString); // 1: IfcRoot.OwnerHistory : IfcOwnerHistory
ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
} //
ifcString = (2 < data.Count) ? data[2] : "$";
if( !ImportIO.TryFromIfcString( ifcString, out Entry<IfcId> name_3 ))
{
result = false;
Messages.Handle(Messages.Type.Error,"IfcSimplePropertyTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString); // 2: IfcRoot.Name : OPTIONAL IfcLabel
name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
} //
ifcString = (3 < data.Count) ? data[3] : "$";
if( !ImportIO.TryFromIfcString( ifcString, out Entry<IfcId> description_4 ))
{
result = false;
Messages.Handle(Messages.Type.Error,"IfcSimplePropertyTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString); // 3: IfcRoot.Description : OPTIONAL IfcText
description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
} //
ifcString = (4 < data.Count) ? data[4] : "$";
if( !ImportIO.TryFromIfcString( ifcString, out Entry<IfcSimplePropertyTemplateTypeEnum> templateType_5 ))
{
result = false;
Messages.Handle(Messages.Type.Error,"IfcSimplePropertyTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcSimplePropertyTemplateTypeEnum> from " + ifcString); // 4: IfcSimplePropertyTemplate.TemplateType : IfcSimplePropertyTemplateTypeEnum
templateType_5 = new Entry<IfcSimplePropertyTemplateTypeEnum>(DataEntry.Null, IfcSimplePropertyTemplateTypeEnum.NULL);
} //
ifcString = (5 < data.Count) ? data[5] : "$";
if( !ImportIO.TryFromIfcString( ifcString, out Entry<IfcId> primaryMeasureType_6 ))
{
result = false;
Messages.Handle(Messages.Type.Error,"IfcSimplePropertyTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString); // 5: IfcSimplePropertyTemplate.PrimaryMeasureType : OPTIONAL IfcUnit
primaryMeasureType_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
} //
ifcString = (6 < data.Count) ? data[6] : "$";
if( !ImportIO.TryFromIfcString( ifcString, out Entry<IfcId> secondaryMeasureType_7 ))
{
result = false;
Messages.Handle(Messages.Type.Error,"IfcSimplePropertyTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString); // 6: IfcSimplePropertyTemplate.SecondaryMeasureType : OPTIONAL IfcUnit
secondaryMeasureType_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
} //
ifcString = (7 < data.Count) ? data[7] : "$";
if( !ImportIO.TryFromIfcString( ifcString, out Entry<IfcId> enumerators_8 ))
{
result = false;
Messages.Handle(Messages.Type.Error,"IfcSimplePropertyTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString); // 7: IfcSimplePropertyTemplate.Enumerators : OPTIONAL IfcPropertyEnumeration
enumerators_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
} //
ifcString = (8 < data.Count) ? data[8] : "$";
// The unit attributes are select types and are resolved against the database, unlike the plain id
// attributes parsed above.
if( !ImportIO.TrySelectFromIfcString( ifcString, database, out Entry<IfcId> primaryUnit_9 ))
{
result = false;
Messages.Handle(Messages.Type.Error,"IfcSimplePropertyTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + ifcString); // 8: IfcSimplePropertyTemplate.PrimaryUnit : OPTIONAL IfcUnit
primaryUnit_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
} //
ifcString = (9 < data.Count) ? data[9] : "$";
if( !ImportIO.TrySelectFromIfcString( ifcString, database, out Entry<IfcId> secondaryUnit_10 ))
{
result = false;
Messages.Handle(Messages.Type.Error,"IfcSimplePropertyTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + ifcString); // 9: IfcSimplePropertyTemplate.SecondaryUnit : OPTIONAL IfcUnit
secondaryUnit_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
} //
ifcString = (10 < data.Count) ? data[10] : "$";
if( !ImportIO.TryFromIfcString( ifcString, out Entry<IfcId> expression_11 ))
{
result = false;
Messages.Handle(Messages.Type.Error,"IfcSimplePropertyTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString); // 10: IfcSimplePropertyTemplate.Expression : OPTIONAL IfcSimpleValue
expression_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
} //
ifcString = (11 < data.Count) ? data[11] : "$";
if( !ImportIO.TryFromIfcString( ifcString, out Entry<IfcStateEnum> accessState_12 ))
{
result = false;
Messages.Handle(Messages.Type.Error,"IfcSimplePropertyTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcStateEnum> from " + ifcString); // 11: IfcSimplePropertyTemplate.AccessState : IfcStateEnum
accessState_12 = new Entry<IfcStateEnum>(DataEntry.Null, IfcStateEnum.NULL);
} //
// Goes through the public constructor, so the parsed entity is added to the database even when
// result is false.
return (result,new IfcSimplePropertyTemplate( database, id,
globalId_1, // attribute 0: IfcRoot.GlobalId : IfcGloballyUniqueId
ownerHistory_2, // attribute 1: IfcRoot.OwnerHistory : IfcOwnerHistory
name_3, // attribute 2: IfcRoot.Name : OPTIONAL IfcLabel
description_4, // attribute 3: IfcRoot.Description : OPTIONAL IfcText
templateType_5, // attribute 4: IfcSimplePropertyTemplate.TemplateType : IfcSimplePropertyTemplateTypeEnum
primaryMeasureType_6, // attribute 5: IfcSimplePropertyTemplate.PrimaryMeasureType : OPTIONAL IfcUnit
secondaryMeasureType_7, // attribute 6: IfcSimplePropertyTemplate.SecondaryMeasureType : OPTIONAL IfcUnit
enumerators_8, // attribute 7: IfcSimplePropertyTemplate.Enumerators : OPTIONAL IfcPropertyEnumeration
primaryUnit_9, // attribute 8: IfcSimplePropertyTemplate.PrimaryUnit : OPTIONAL IfcUnit
secondaryUnit_10, // attribute 9: IfcSimplePropertyTemplate.SecondaryUnit : OPTIONAL IfcUnit
expression_11, // attribute 10: IfcSimplePropertyTemplate.Expression : OPTIONAL IfcSimpleValue
accessState_12 ));
}
/// <summary>
/// Writes the entity back as one model line, for example "#12= IFCSIMPLEPROPERTYTEMPLATE(...);".
/// Attribute order must match the parse order above, or a written file would not read back the same
/// way.
/// </summary>
public override string ToString()
{
return ImportIO.ToIfcString( this.IfcId ) + "= IFCSIMPLEPROPERTYTEMPLATE(" +
global::ImportIO.ToIfcString(GlobalId) + "," + // attribute 0: IfcRoot.GlobalId : IfcGloballyUniqueId
ImportIO.ToIfcString(OwnerHistory) + "," + // attribute 1: IfcRoot.OwnerHistory : IfcOwnerHistory
ImportIO.SelectToIfcString(Name,Database) + "," + // attribute 2: IfcRoot.Name : OPTIONAL IfcLabel
ImportIO.SelectToIfcString(Description,Database) + "," + // attribute 3: IfcRoot.Description : OPTIONAL IfcText
ImportIO.ToIfcString(TemplateType) + "," + // attribute 4: IfcSimplePropertyTemplate.TemplateType : IfcSimplePropertyTemplateTypeEnum
ImportIO.SelectToIfcString(PrimaryMeasureType,Database) + "," + // attribute 5: IfcSimplePropertyTemplate.PrimaryMeasureType : OPTIONAL IfcUnit
ImportIO.SelectToIfcString(SecondaryMeasureType,Database) + "," + // attribute 6: IfcSimplePropertyTemplate.SecondaryMeasureType : OPTIONAL IfcUnit
ImportIO.ToIfcString(Enumerators) + "," + // attribute 7: IfcSimplePropertyTemplate.Enumerators : OPTIONAL IfcPropertyEnumeration
ImportIO.SelectToIfcString(PrimaryUnit,Database) + "," + // attribute 8: IfcSimplePropertyTemplate.PrimaryUnit : OPTIONAL IfcUnit
ImportIO.SelectToIfcString(SecondaryUnit,Database) + "," + // attribute 9: IfcSimplePropertyTemplate.SecondaryUnit : OPTIONAL IfcUnit
ImportIO.SelectToIfcString(Expression,Database) + "," + // attribute 10: IfcSimplePropertyTemplate.Expression : OPTIONAL IfcSimpleValue
ImportIO.ToIfcString(AccessState) + ");" ; // attribute 11: IfcSimplePropertyTemplate.AccessState : IfcStateEnum
}
/// <summary>
/// Lists the ids of other entities this one points to, after those from the base class. Unset or
/// Null-id attributes are left out, so the result may be shorter than the number of reference
/// attributes.
/// </summary>
public override IEnumerable<IfcId> ReferencedIfcIds()
{
foreach( IfcId i in base.ReferencedIfcIds() ) yield return i;
if( PrimaryMeasureType.Data == DataEntry.Value ) { IfcId i = PrimaryMeasureType.Value; if( !i.IsNull ) yield return PrimaryMeasureType.Value; }
if( SecondaryMeasureType.Data == DataEntry.Value ) { IfcId i = SecondaryMeasureType.Value; if( !i.IsNull ) yield return SecondaryMeasureType.Value; }
if( Enumerators.Data == DataEntry.Value ) { IfcId i = Enumerators.Value; if( !i.IsNull ) yield return Enumerators.Value; }
if( PrimaryUnit.Data == DataEntry.Value ) { IfcId i = PrimaryUnit.Value; if( !i.IsNull ) yield return PrimaryUnit.Value; }
if( SecondaryUnit.Data == DataEntry.Value ) { IfcId i = SecondaryUnit.Value; if( !i.IsNull ) yield return SecondaryUnit.Value; }
if( Expression.Data == DataEntry.Value ) { IfcId i = Expression.Value; if( !i.IsNull ) yield return Expression.Value; }
}
/// <summary>
/// Copies this entity into another database, mapping its own id and every referenced id through
/// map. TemplateType and AccessState are enum values, not ids, so they are copied unchanged. The
/// copy keeps the same GlobalId.
/// </summary>
public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
{
IfcId tmp1 = NotIfc.SharedExtensions.IfcIdCopy(this.IfcId, map);
Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
Entry<IfcId> name_3 = Name.IfcIdCopy(map);
Entry<IfcId> description_4 = Description.IfcIdCopy(map);
Entry<IfcId> primaryMeasureType_6 = PrimaryMeasureType.IfcIdCopy(map);
Entry<IfcId> secondaryMeasureType_7 = SecondaryMeasureType.IfcIdCopy(map);
Entry<IfcId> enumerators_8 = Enumerators.IfcIdCopy(map);
Entry<IfcId> primaryUnit_9 = PrimaryUnit.IfcIdCopy(map);
Entry<IfcId> secondaryUnit_10 = SecondaryUnit.IfcIdCopy(map);
Entry<IfcId> expression_11 = Expression.IfcIdCopy(map);
new IfcSimplePropertyTemplate(other,tmp1,
GlobalId, // attribute 0: IfcRoot.GlobalId : IfcGloballyUniqueId
ownerHistory_2, // attribute 1: IfcRoot.OwnerHistory : IfcOwnerHistory
name_3, // attribute 2: IfcRoot.Name : OPTIONAL IfcLabel
description_4, // attribute 3: IfcRoot.Description : OPTIONAL IfcText
TemplateType, // attribute 4: IfcSimplePropertyTemplate.TemplateType : IfcSimplePropertyTemplateTypeEnum
primaryMeasureType_6, // attribute 5: IfcSimplePropertyTemplate.PrimaryMeasureType : OPTIONAL IfcUnit
secondaryMeasureType_7, // attribute 6: IfcSimplePropertyTemplate.SecondaryMeasureType : OPTIONAL IfcUnit
enumerators_8, // attribute 7: IfcSimplePropertyTemplate.Enumerators : OPTIONAL IfcPropertyEnumeration
primaryUnit_9, // attribute 8: IfcSimplePropertyTemplate.PrimaryUnit : OPTIONAL IfcUnit
secondaryUnit_10, // attribute 9: IfcSimplePropertyTemplate.SecondaryUnit : OPTIONAL IfcUnit
expression_11, // attribute 10: IfcSimplePropertyTemplate.Expression : OPTIONAL IfcSimpleValue
AccessState ); // attribute 11: IfcSimplePropertyTemplate.AccessState : IfcStateEnum
}
/// <summary>
/// Full equality also needs GlobalId and OwnerHistory to match. SameContent on its own ignores
/// both, and so does the content hash.
/// </summary>
public override bool SameData( IIfcBase item )
{
if( item is IfcSimplePropertyTemplate o )
{
if( ( this.GlobalId != o.GlobalId ) || ( this.OwnerHistory != o.OwnerHistory ) )
return false;
else
return SameContent( o );
}
else
{
return false;
}
}
/// <summary>
/// Compares attributes shallowly: referenced entities count as equal only when their ids match, not
/// their contents.
/// </summary>
public override bool SameContent( IIfcBase item )
{
if( item is IfcSimplePropertyTemplate o )
{
if( Name != o.Name ) return false; // attribute 2: IfcRoot.Name : OPTIONAL IfcLabel
if( Description != o.Description ) return false; // attribute 3: IfcRoot.Description : OPTIONAL IfcText
if( TemplateType != o.TemplateType ) return false; // attribute 4: IfcSimplePropertyTemplate.TemplateType : IfcSimplePropertyTemplateTypeEnum
if( PrimaryMeasureType != o.PrimaryMeasureType ) return false; // attribute 5: IfcSimplePropertyTemplate.PrimaryMeasureType : OPTIONAL IfcUnit
if( SecondaryMeasureType != o.SecondaryMeasureType ) return false; // attribute 6: IfcSimplePropertyTemplate.SecondaryMeasureType : OPTIONAL IfcUnit
if( Enumerators != o.Enumerators ) return false; // attribute 7: IfcSimplePropertyTemplate.Enumerators : OPTIONAL IfcPropertyEnumeration
if( PrimaryUnit != o.PrimaryUnit ) return false; // attribute 8: IfcSimplePropertyTemplate.PrimaryUnit : OPTIONAL IfcUnit
if( SecondaryUnit != o.SecondaryUnit ) return false; // attribute 9: IfcSimplePropertyTemplate.SecondaryUnit : OPTIONAL IfcUnit
if( Expression != o.Expression ) return false; // attribute 10: IfcSimplePropertyTemplate.Expression : OPTIONAL IfcSimpleValue
if( AccessState != o.AccessState ) return false; // attribute 11: IfcSimplePropertyTemplate.AccessState : IfcStateEnum
return true;
}
else
{
return false;
}
}
/// <summary>
/// Order and contents must stay in step with SameContent, so that entities that compare equal
/// always hash alike.
/// </summary>
private static uint ComputeContentHash(
Entry<IfcId> name_3, // attribute 2: IfcRoot.Name : OPTIONAL IfcLabel; //
Entry<IfcId> description_4, // attribute 3: IfcRoot.Description : OPTIONAL IfcText; //
Entry<IfcSimplePropertyTemplateTypeEnum> templateType_5, // attribute 4: IfcSimplePropertyTemplate.TemplateType : IfcSimplePropertyTemplateTypeEnum; //
Entry<IfcId> primaryMeasureType_6, // attribute 5: IfcSimplePropertyTemplate.PrimaryMeasureType : OPTIONAL IfcUnit; //
Entry<IfcId> secondaryMeasureType_7, // attribute 6: IfcSimplePropertyTemplate.SecondaryMeasureType : OPTIONAL IfcUnit; //
Entry<IfcId> enumerators_8, // attribute 7: IfcSimplePropertyTemplate.Enumerators : OPTIONAL IfcPropertyEnumeration; //
Entry<IfcId> primaryUnit_9, // attribute 8: IfcSimplePropertyTemplate.PrimaryUnit : OPTIONAL IfcUnit; //
Entry<IfcId> secondaryUnit_10, // attribute 9: IfcSimplePropertyTemplate.SecondaryUnit : OPTIONAL IfcUnit; //
Entry<IfcId> expression_11, // attribute 10: IfcSimplePropertyTemplate.Expression : OPTIONAL IfcSimpleValue; //
Entry<IfcStateEnum> accessState_12 )
{
Crc32 hash = new Crc32();
ImportIO.Add( hash, name_3 ); // attribute 2: IfcRoot.Name : OPTIONAL IfcLabel
ImportIO.Add( hash, description_4 ); // attribute 3: IfcRoot.Description : OPTIONAL IfcText
// The presence flag is hashed before the value, so an unset enum and a set one never feed the same
// bytes.
hash.Add((byte)templateType_5.Data); // attribute 4: IfcSimplePropertyTemplate.TemplateType : IfcSimplePropertyTemplateTypeEnum
if( templateType_5.Data == DataEntry.Value) hash.Add((byte)templateType_5.Value); // attribute 4: IfcSimplePropertyTemplate.TemplateType : IfcSimplePropertyTemplateTypeEnum
ImportIO.Add( hash, primaryMeasureType_6 ); // attribute 5: IfcSimplePropertyTemplate.PrimaryMeasureType : OPTIONAL IfcUnit
ImportIO.Add( hash, secondaryMeasureType_7 ); // attribute 6: IfcSimplePropertyTemplate.SecondaryMeasureType : OPTIONAL IfcUnit
ImportIO.Add( hash, enumerators_8 ); // attribute 7: IfcSimplePropertyTemplate.Enumerators : OPTIONAL IfcPropertyEnumeration
ImportIO.Add( hash, primaryUnit_9 ); // attribute 8: IfcSimplePropertyTemplate.PrimaryUnit : OPTIONAL IfcUnit
ImportIO.Add( hash, secondaryUnit_10 ); // attribute 9: IfcSimplePropertyTemplate.SecondaryUnit : OPTIONAL IfcUnit
ImportIO.Add( hash, expression_11 ); // attribute 10: IfcSimplePropertyTemplate.Expression : OPTIONAL IfcSimpleValue
hash.Add((byte)accessState_12.Data); // attribute 11: IfcSimplePropertyTemplate.AccessState : IfcStateEnum
if( accessState_12.Data == DataEntry.Value) hash.Add((byte)accessState_12.Value); // attribute 11: IfcSimplePropertyTemplate.AccessState : IfcStateEnum
// Returns the finished CRC through Inverse; DeepHash finishes its hash the same way.
return hash.Inverse;
}
public override IEnumerable<IfcId> AddOnTo()
{
return Enumerable.Empty<IfcId>();
}
/// <summary>
/// Unlike the content hash, this follows references into the entities they point to and mixes in
/// the hash of any add-ons attached to this id. GlobalId and OwnerHistory are left out here as
/// well.
/// </summary>
public override uint DeepHash( Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn )
{
Crc32 hash = new Crc32();
hash.AddDeepHash( (IfcDataStorage)Database, Name, addOns ); // attribute 2: IfcRoot.Name : OPTIONAL IfcLabel //[assigned][class][attr]
hash.AddDeepHash( (IfcDataStorage)Database, Description, addOns ); // attribute 3: IfcRoot.Description : OPTIONAL IfcText //[assigned][class][attr]
hash.Add((byte)TemplateType.Data);
if( TemplateType.Data == DataEntry.Value) hash.Add((byte)TemplateType.Value); // attribute 4: IfcSimplePropertyTemplate.TemplateType : IfcSimplePropertyTemplateTypeEnum
hash.AddDeepHash( (IfcDataStorage)Database, PrimaryMeasureType, addOns ); // attribute 5: IfcSimplePropertyTemplate.PrimaryMeasureType : OPTIONAL IfcUnit //[assigned][class][attr]
hash.AddDeepHash( (IfcDataStorage)Database, SecondaryMeasureType, addOns ); // attribute 6: IfcSimplePropertyTemplate.SecondaryMeasureType : OPTIONAL IfcUnit //[assigned][class][attr]
hash.AddDeepHash( (IfcDataStorage)Database, Enumerators, addOns ); // attribute 7: IfcSimplePropertyTemplate.Enumerators : OPTIONAL IfcPropertyEnumeration //[assigned][class][attr]
hash.AddDeepHash( (IfcDataStorage)Database, PrimaryUnit, addOns ); // attribute 8: IfcSimplePropertyTemplate.PrimaryUnit : OPTIONAL IfcUnit //[assigned][class][attr]
hash.AddDeepHash( (IfcDataStorage)Database, SecondaryUnit, addOns ); // attribute 9: IfcSimplePropertyTemplate.SecondaryUnit : OPTIONAL IfcUnit //[assigned][class][attr]
hash.AddDeepHash( (IfcDataStorage)Database, Expression, addOns ); // attribute 10: IfcSimplePropertyTemplate.Expression : OPTIONAL IfcSimpleValue //[assigned][class][attr]
hash.Add((byte)AccessState.Data);
if( AccessState.Data == DataEntry.Value) hash.Add((byte)AccessState.Value); // attribute 11: IfcSimplePropertyTemplate.AccessState : IfcStateEnum
List<IfcId> addOnIds;
// A missing map or an entity with no add-ons both give null, which the set hash accepts.
if( addOns != null ) { if( addOns.TryGetValue( this.IfcId, out addOnIds ) ) { } else { addOnIds = null; } } else { addOnIds = null; };
hash.Add( SharedDeepComparison.DeepHashExpressSet( Database, addOnIds, addOns, true ) );
return hash.Inverse;
}
/// <summary>
/// Deep comparison counterpart of DeepHash. Referenced entities may live in different databases and
/// are compared by content, not by id. Each side's add-ons are looked up in its own map.
/// </summary>
public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
{
if( item == null ) return false;
if( !(item is IfcSimplePropertyTemplate o) ) return false;
if( !ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)o.Database, o.Name, itemAddOns) ) return false; // attribute 2: IfcRoot.Name : OPTIONAL IfcLabel //[][zzz1] DeepEquals
if( !ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)o.Database, o.Description, itemAddOns) ) return false; // attribute 3: IfcRoot.Description : OPTIONAL IfcText //[][zzz1] DeepEquals
if( TemplateType != o.TemplateType ) return false; // attribute 4: IfcSimplePropertyTemplate.TemplateType : IfcSimplePropertyTemplateTypeEnum
if( !ImportDeepComparison.DeepEquals((IfcDataStorage)Database, PrimaryMeasureType, thisAddOns, (IfcDataStorage)o.Database, o.PrimaryMeasureType, itemAddOns) ) return false; // attribute 5: IfcSimplePropertyTemplate.PrimaryMeasureType : OPTIONAL IfcUnit //[][zzz0] DeepEqual
if( !ImportDeepComparison.DeepEquals((IfcDataStorage)Database, SecondaryMeasureType, thisAddOns, (IfcDataStorage)o.Database, o.SecondaryMeasureType, itemAddOns) ) return false; // attribute 6: IfcSimplePropertyTemplate.SecondaryMeasureType : OPTIONAL IfcUnit //[][zzz0] DeepEqual
if( !ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Enumerators, thisAddOns, (IfcDataStorage)o.Database, o.Enumerators, itemAddOns) ) return false; // attribute 7: IfcSimplePropertyTemplate.Enumerators : OPTIONAL IfcPropertyEnumeration //[][zzz0] DeepEqual
if( !ImportDeepComparison.DeepEquals((IfcDataStorage)Database, PrimaryUnit, thisAddOns, (IfcDataStorage)o.Database, o.PrimaryUnit, itemAddOns) ) return false; // attribute 8: IfcSimplePropertyTemplate.PrimaryUnit : OPTIONAL IfcUnit //[][zzz0] DeepEqual
if( !ImportDeepComparison.DeepEquals((IfcDataStorage)Database, SecondaryUnit, thisAddOns, (IfcDataStorage)o.Database, o.SecondaryUnit, itemAddOns) ) return false; // attribute 9: IfcSimplePropertyTemplate.SecondaryUnit : OPTIONAL IfcUnit //[][zzz0] DeepEqual
if( !ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Expression, thisAddOns, (IfcDataStorage)o.Database, o.Expression, itemAddOns) ) return false; // attribute 10: IfcSimplePropertyTemplate.Expression : OPTIONAL IfcSimpleValue //[][zzz0] DeepEqual
if( AccessState != o.AccessState ) return false; // attribute 11: IfcSimplePropertyTemplate.AccessState : IfcStateEnum
List<IfcId> thisAddOnIds;
if( thisAddOns != null ) { if( thisAddOns.TryGetValue( this.IfcId, out thisAddOnIds ) ) { } else { thisAddOnIds = null; }; } else { thisAddOnIds = null; }
List<IfcId> itemAddOnIds;
if( itemAddOns != null ) { if( itemAddOns.TryGetValue( o.IfcId, out itemAddOnIds ) ) { } else { itemAddOnIds = null; }; } else { itemAddOnIds = null; }
if( !SharedDeepComparison.DeepEqualsExpressSet( Database, thisAddOnIds, thisAddOns, o.Database, itemAddOnIds, itemAddOns, true ) ) return false;
return true;
}
} // IfcSimplePropertyTemplate

} // namespace
