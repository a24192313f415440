using Obtevia;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4x3Add2
{
/// <summary>IfcDoorType (ifc 4.3 add 2 documentation)
/// <br>Entity IfcDoorType</br>
/// <br>The IfcDoorType defines a type of door that groups common attributes and commonly shared properties applicable to instances of type IfcDoor.</br>
/// <br>Formal Propositions:</br>
/// <br></br>
/// <br>WR1: Only predefined types for door partitioning from IfcDoorTypeEnum are allowed, if given</br>
/// <br>WR2: A predefined type of USERDEFINED requires that the ObjectType attribute is given.</br>
/// <br>WR3 : Only predefined operation types for door operation from IfcDoorTypeOperationEnum are</br>
/// <br>allowed, if given</br>
/// <br>WR4 : The UserDefinedOperationType is given if, and only if, the OperationType is set to</br>
/// <br>USERDEFINED.</br>
/// </summary>
/// <remarks>The IfcDoorType defines commonly shared information for occurrences of doors, such as the window partitioning type, operation type, and lining parameters.
/// 
/// <br><b>Attribute Definition</b>:</br>
/// The IfcDoorType is defined by a set of attributes, a list of allowed property sets, and by a list of the possible materials. The list of predefined property sets is part of the type definition. It might be extended by an additional local list of property sets, specific to an instance of IfcDoor that refers to the type.
/// <br>PredefinedType : indicates the predefined type from which the type is derived. Either the IfcDoorType enumerated type value or USERDEFINED may be given. If no predefined type is given, it will default to a value of NOTDEFINED. If NOTDEFINED or USERDEFINED is given, then the ObjectType should be given. Refer to the enumerated type IfcDoorTypeEnum for further details.</br>
/// <br>OperationType : indicates the operation type from which the type is derived. Either the IfcDoorTypeOperationEnum enumerated type value or USERDEFINED may be given. If no operation type is given, it will default to a value of NOTDEFINED.</br>
/// <br>ParameterTakesPrecedence : attribute is inherited from IfcElementType (defined within the IfcElementType subtypes). When it is set to TRUE the value of the IfcElementType shall take precedence over the value of the occurrence (IfcDoor) when given. This is the default situation. When set to FALSE the value of the occurrence (IfcDoor) shall take precedence over the IfcElementType associated with (IfcDoor).</br>
/// <br>UserDefinedOperationType : provides the value for the type of the operation type assigned to the occurrence, where the operation type (attribute OperationType) of IfcDoorType has been set to USERDEFINED. In this case this attribute becomes mandatory; otherwise it is not applicable.</br>
/// 
/// <br><b>ISO/STEP Short Name</b>:</br>
/// dortype
/// 
/// </remarks>
public sealed class IfcDoorType : IfcBuiltElementType 
{
/// <summary>
/// The four door-specific attributes sit after the eleven inherited ones, occupying positions 9 to
/// 12 of the exchange record; the parser, ToString, hashes and comparisons all rely on that order.
/// </summary>
public readonly Entry<IfcDoorTypeEnum> PredefinedType;
public readonly Entry<IfcDoorTypeOperationEnum> OperationType;
public readonly Entry<bool> ParameterTakesPrecedence;
public readonly Entry<IfcId> UserDefinedOperationType;

/// <summary>
/// Identifies the concrete entity kind, so lookups and comparisons can tell a door type apart from
/// other entities that share the base class.
/// </summary>
public override IfcClassId ClassId() { return IfcClassId.IfcDoorType; } 

/// <summary>Constructor parameters equal the constructed type's properties (except for id).
/// 
/// <br></br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcRoot.GlobalId"/> :
/// Global Id, see GlobalId() member function</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcRoot.OwnerHistory"/> :
/// ownerhistory</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcRoot.Name"/> :
/// name</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcRoot.Description"/> :
/// description</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcObject.ApplicableOccurrence"/> :
/// Optional, ObjectType</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcObject.HasPropertySets"/> :
/// Optional, List of qualifying property sets defined as part of the definition of this type.</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcTypeObject.RepresentationMaps"/> :
/// Optional, List of representation maps (IfcRepresentationMap) provide a set of alternate, predefined geometric representations for the variations of the type. See the ShapeRepresentation[] entity for further details.</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcTypeObject.Tag"/> :
/// Optional, Identifier (or mark) for the use on labels, schedules and bills of material.</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcTypeProduct.ElementType"/> :
/// Optional, Label that provides additional information about the intended use of the element, such as "Pump-Liquid", "Diode-Light Emitting", or "Telephone-Payphone", that may be provided, in addition to the PredefinedType value.</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcDoorType.PredefinedType"/> :
/// Identifies the predefined types of a door element from which the type required may be set. Should the attribute be set to NOTDEFINED, and ObjectType is provided, it is up to the software implementer to interpret the meaning for the user. Users should refer to the model view definition or implementation agreement for a specification for the set of values that should apply.</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcDoorType.OperationType"/> :
/// Option for the operation type of the door type.</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcDoorType.ParameterTakesPrecedence"/> :
/// attribute inherited from IfcElementType (defined within the IfcElementType subtypes). When it is set to <b>TRUE</b> the value of the <b>IfcElementType</b> shall take precedence over the value of the occurrence (<b>IfcDoor</b>) when given. This is the default situation. When set to <b>FALSE</b> the value of the occurrence (<b>IfcDoor</b>) shall take precedence over the <b>IfcElementType</b> associated with (IfcDoor).</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcDoorType.UserDefinedOperationType"/> :
/// User defined operation type, if provided.</br>
/// </summary>
public IfcDoorType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDoorTypeEnum> predefinedType_10, Entry<IfcDoorTypeOperationEnum> operationType_11, Entry<bool> parameterTakesPrecedence_12, Entry<IfcId> userDefinedOperationType_13) 
 : this ( database , id , globalId_1 , ownerHistory_2 , name_3 , description_4 , applicableOccurrence_5 , hasPropertySets_6 , representationMaps_7 , tag_8 , elementType_9 , predefinedType_10 , operationType_11 , parameterTakesPrecedence_12 , userDefinedOperationType_13 , ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, operationType_11, parameterTakesPrecedence_12, userDefinedOperationType_13) )
{ 
// The public constructor registers the new entity in the database immediately, while the private
// one does not; this lets Spawn methods build unregistered probe objects for duplicate lookups.
AddToDatabase();
} 
/// <summary>
/// The content hash is computed before construction and passed down to the base class, so it is
/// fixed for the object's lifetime; the attributes are readonly, which keeps the hash consistent
/// with the data.
/// </summary>
private IfcDoorType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDoorTypeEnum> predefinedType_10, Entry<IfcDoorTypeOperationEnum> operationType_11, Entry<bool> parameterTakesPrecedence_12, Entry<IfcId> userDefinedOperationType_13, uint contentHash) 
 : base (database , id , globalId_1 , ownerHistory_2 , name_3 , description_4 , applicableOccurrence_5 , hasPropertySets_6 , representationMaps_7 , tag_8 , elementType_9, contentHash )
{ 
PredefinedType = predefinedType_10;
OperationType = operationType_11;
ParameterTakesPrecedence = parameterTakesPrecedence_12;
UserDefinedOperationType = userDefinedOperationType_13;
} 

/// <summary>Same as constructor, but checks if item was already existing.
/// 
/// <br></br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcRoot.GlobalId"/> :
/// Global Id, see GlobalId() member function</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcRoot.OwnerHistory"/> :
/// ownerhistory</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcRoot.Name"/> :
/// name</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcRoot.Description"/> :
/// description</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcObject.ApplicableOccurrence"/> :
/// Optional, ObjectType</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcObject.HasPropertySets"/> :
/// Optional, List of qualifying property sets defined as part of the definition of this type.</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcTypeObject.RepresentationMaps"/> :
/// Optional, List of representation maps (IfcRepresentationMap) provide a set of alternate, predefined geometric representations for the variations of the type. See the ShapeRepresentation[] entity for further details.</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcTypeObject.Tag"/> :
/// Optional, Identifier (or mark) for the use on labels, schedules and bills of material.</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcTypeProduct.ElementType"/> :
/// Optional, Label that provides additional information about the intended use of the element, such as "Pump-Liquid", "Diode-Light Emitting", or "Telephone-Payphone", that may be provided, in addition to the PredefinedType value.</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcDoorType.PredefinedType"/> :
/// Identifies the predefined types of a door element from which the type required may be set. Should the attribute be set to NOTDEFINED, and ObjectType is provided, it is up to the software implementer to interpret the meaning for the user. Users should refer to the model view definition or implementation agreement for a specification for the set of values that should apply.</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcDoorType.OperationType"/> :
/// Option for the operation type of the door type.</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcDoorType.ParameterTakesPrecedence"/> :
/// attribute inherited from IfcElementType (defined within the IfcElementType subtypes). When it is set to <b>TRUE</b> the value of the <b>IfcElementType</b> shall take precedence over the value of the occurrence (<b>IfcDoor</b>) when given. This is the default situation. When set to <b>FALSE</b> the value of the occurrence (<b>IfcDoor</b>) shall take precedence over the <b>IfcElementType</b> associated with (IfcDoor).</br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcDoorType.UserDefinedOperationType"/> :
/// User defined operation type, if provided.</br>
/// </summary>
public static IfcDoorType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDoorTypeEnum> predefinedType_10, Entry<IfcDoorTypeOperationEnum> operationType_11, Entry<bool> parameterTakesPrecedence_12, Entry<IfcId> userDefinedOperationType_13) 
{
// A door type is identified by its GlobalId, so no content-based reuse happens here; a second
// entity with an existing guid is rejected outright instead of being merged.
if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcDoorType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
// The new id is one above the current maximum, so ids grow monotonically. For example, with ids 1
// to 40 in use, the new door type gets 41.
return new IfcDoorType(db , new IfcId(db.MaxIfcId() + 1), globalId_1 , ownerHistory_2 , name_3 , description_4 , applicableOccurrence_5 , hasPropertySets_6 , representationMaps_7 , tag_8 , elementType_9 , predefinedType_10 , operationType_11 , parameterTakesPrecedence_12 , userDefinedOperationType_13 ) ;
} 

/// <summary>
/// Parses one exchange record into a door type. A field that fails to parse is logged, replaced by
/// a null entry and marks the result as not ok, but the object is still built and registered, so
/// one bad field does not stop the whole import.
/// </summary>
public static (bool, IfcBase) TryDoorTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) 
{
string s;
bool ok = true;
// Position 0 holds the GlobalId, which the caller has already parsed and passes in as globalId_1,
// so parsing starts at position 1. A missing trailing field is read as "$", the exchange format's
// token for an unset value.
s = 1 < data.Count ? data[1] : "$";
if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
s = 2 < data.Count ? data[2] : "$";
if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
s = 3 < data.Count ? data[3] : "$";
if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
s = 4 < data.Count ? data[4] : "$";
if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
s = 5 < data.Count ? data[5] : "$";
// The fallback for a list field is an empty collection rather than null, so later code can
// enumerate the value without a null check.
if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
s = 6 < data.Count ? data[6] : "$";
if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
s = 7 < data.Count ? data[7] : "$";
if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
s = 8 < data.Count ? data[8] : "$";
if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
s = 9 < data.Count ? data[9] : "$";
if (!ImportIO.TryFromIfcString(s, out Entry<IfcDoorTypeEnum> predefinedType_10)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcDoorTypeEnum> from " + s); predefinedType_10 = new Entry<IfcDoorTypeEnum>(DataEntry.Null, IfcDoorTypeEnum.NULL); }
s = 10 < data.Count ? data[10] : "$";
if (!ImportIO.TryFromIfcString(s, out Entry<IfcDoorTypeOperationEnum> operationType_11)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcDoorTypeOperationEnum> from " + s); operationType_11 = new Entry<IfcDoorTypeOperationEnum>(DataEntry.Null, IfcDoorTypeOperationEnum.NULL); }
s = 11 < data.Count ? data[11] : "$";
// The fallback for a bool is false with a Null marker, so consumers must check Data before
// trusting Value.
if (!ImportIO.TryFromIfcString(s, out Entry<bool> parameterTakesPrecedence_12)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + s); parameterTakesPrecedence_12 = new Entry<bool>(DataEntry.Null, false); }
s = 12 < data.Count ? data[12] : "$";
if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> userDefinedOperationType_13)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); userDefinedOperationType_13 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
return (ok, new IfcDoorType(database , id , globalId_1 , ownerHistory_2 , name_3 , description_4 , applicableOccurrence_5 , hasPropertySets_6 , representationMaps_7 , tag_8 , elementType_9 , predefinedType_10 , operationType_11 , parameterTakesPrecedence_12 , userDefinedOperationType_13 ));

} 

/// <summary>
/// Writes the entity back in exchange-file syntax, in the same field order the parser reads.
/// Select-typed attributes go through SelectToIfcString with the database, because their written
/// form depends on the referenced value.
/// </summary>
public override string ToString() 
{
return ImportIO.ToIfcString(IfcId) + "= IFCDOORTYPE(" + 
global::ImportIO.ToIfcString(GlobalId) + "," +
ImportIO.ToIfcString(OwnerHistory) + "," +
ImportIO.SelectToIfcString(Name, Database) + "," +
ImportIO.SelectToIfcString(Description, Database) + "," +
ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
ImportIO.ToIfcString(HasPropertySets) + "," +
ImportIO.ToIfcString(RepresentationMaps) + "," +
ImportIO.SelectToIfcString(Tag, Database) + "," +
ImportIO.SelectToIfcString(ElementType, Database) + "," +
ImportIO.ToIfcString(PredefinedType) + "," +
ImportIO.ToIfcString(OperationType) + "," +
ImportIO.ToIfcString(ParameterTakesPrecedence) + "," +
ImportIO.SelectToIfcString(UserDefinedOperationType, Database) +  ");";
} 

public override IEnumerable<IfcId> ReferencedIfcIds() 
{
foreach (var id in base.ReferencedIfcIds()) { yield return id; }
// Only a set, non-null reference is reported, so callers walking the reference graph never get
// null ids.
if (UserDefinedOperationType.Data == DataEntry.Value) { IfcId id = UserDefinedOperationType.Value; if (!id.IsNull) { yield return UserDefinedOperationType.Value; } }
} 
/// <summary>
/// Copies this entity into another database, remapping every referenced id through map. The enum
/// and bool attributes hold no references and are passed through unchanged, and the GlobalId is
/// kept as it is.
/// </summary>
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
{
IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
Entry<IfcId> OwnerHistory_1 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
Entry<IfcId> Name_2 = ImportExtensions.IfcIdCopy(Name, map);
Entry<IfcId> Description_3 = ImportExtensions.IfcIdCopy(Description, map);
Entry<IfcId> ApplicableOccurrence_4 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
Entry<ReadOnlyCollection<IfcId>> HasPropertySets_5 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
Entry<ReadOnlyCollection<IfcId>> RepresentationMaps_6 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
Entry<IfcId> Tag_7 = ImportExtensions.IfcIdCopy(Tag, map);
Entry<IfcId> ElementType_8 = ImportExtensions.IfcIdCopy(ElementType, map);
Entry<IfcId> UserDefinedOperationType_12 = ImportExtensions.IfcIdCopy(UserDefinedOperationType, map);
// The public constructor registers the copy in the other database as a side effect, so the result
// does not need to be stored.
new IfcDoorType( other, id, GlobalId, OwnerHistory_1, Name_2, Description_3, ApplicableOccurrence_4, HasPropertySets_5, RepresentationMaps_6, Tag_7, ElementType_8, PredefinedType, OperationType, ParameterTakesPrecedence, UserDefinedOperationType_12);
} 
public override bool SameData(IIfcBase item) 
{
// SameData additionally requires the same GlobalId and OwnerHistory; SameContent ignores both, so
// two door types can be equal in content while having distinct identities.
if (item != null && item is IfcDoorType i && GlobalId == i.GlobalId && OwnerHistory == i.OwnerHistory) return SameContent(i); return false;
} 
public override bool SameContent(IIfcBase item) 
{
// HasPropertySets is compared as a set, so order does not matter. RepresentationMaps is compared
// as an ordered list, matching how each is hashed.
if (item != null && item is IfcDoorType i && Name == i.Name && Description == i.Description && ApplicableOccurrence == i.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(HasPropertySets , i.HasPropertySets) && ImportExtensions.ContentEquals(RepresentationMaps , i.RepresentationMaps) && Tag == i.Tag && ElementType == i.ElementType && PredefinedType == i.PredefinedType && OperationType == i.OperationType && ParameterTakesPrecedence == i.ParameterTakesPrecedence && UserDefinedOperationType == i.UserDefinedOperationType) return true;
return false;
} 
/// <summary>
/// This hash must cover exactly the fields SameContent compares, and process set fields in an
/// order-independent way, or equal entities would get different hashes and duplicates would be
/// missed. GlobalId and OwnerHistory are left out, in line with SameContent.
/// </summary>
private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDoorTypeEnum> predefinedType_10, Entry<IfcDoorTypeOperationEnum> operationType_11, Entry<bool> parameterTakesPrecedence_12, Entry<IfcId> userDefinedOperationType_13) 
{
Obtevia.Crc32 crc = new Obtevia.Crc32();
ImportIO.Add(crc, name_3);
ImportIO.Add(crc, description_4);
ImportIO.Add(crc, applicableOccurrence_5);
ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
ImportExtensions.Add(crc, representationMaps_7);
ImportIO.Add(crc, tag_8);
ImportIO.Add(crc, elementType_9);
// The presence marker is hashed before the value, so an unset enum and a set enum whose value
// happens to match do not collide. The value byte is added only when it is actually set.
crc.Add((byte)predefinedType_10.Data);
if (predefinedType_10.Data == DataEntry.Value) { crc.Add((byte)predefinedType_10.Value); }
crc.Add((byte)operationType_11.Data);
if (operationType_11.Data == DataEntry.Value) { crc.Add((byte)operationType_11.Value); }
ImportIO.Add(crc, parameterTakesPrecedence_12);
ImportIO.Add(crc, userDefinedOperationType_13);
return crc.Inverse;
} 
public override IEnumerable<IfcId> AddOnTo() 
{
return Enumerable.Empty<IfcId>();
} 
/// <summary>
/// Unlike the content hash, the deep hash follows references into the database, so structurally
/// equal subgraphs with different ids hash alike. It also folds in, as a set, the add-ons attached
/// to this entity.
/// </summary>
public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) 
{
Obtevia.Crc32 crc = new Obtevia.Crc32();
ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Name, addOns);
ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Description, addOns);
ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ApplicableOccurrence, addOns);
ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, RepresentationMaps, addOns);
ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Tag, addOns);
ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ElementType, addOns);
crc.Add((byte)PredefinedType.Data);
if (PredefinedType.Data == DataEntry.Value) { crc.Add((byte)PredefinedType.Value); }
crc.Add((byte)OperationType.Data);
if (OperationType.Data == DataEntry.Value) { crc.Add((byte)OperationType.Value); }
ImportIO.Add(crc, ParameterTakesPrecedence);
ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, UserDefinedOperationType, addOns);
List<IfcId> addOnsToItem;
// An entity with no entry in addOns, or a null addOns map, gets a null add-on list; the hashing
// and equality calls must treat that as empty.
addOnsToItem = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOnList)) ? addOnList : null;
crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsToItem, addOns, true));
return crc.Inverse;
} 
/// <summary>
/// Field checks follow the same order and coverage as DeepHash, and the first mismatch returns
/// early. Value-typed fields are compared directly because they carry no references.
/// </summary>
public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) 
{
if (item == null) { return false; }
if (!(item is IfcDoorType i)) { return false; }
if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)i.Database, i.Name, itemAddOns)) { return false; }
if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)i.Database, i.Description, itemAddOns)) { return false; }
if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)i.Database, i.ApplicableOccurrence, itemAddOns)) { return false; }
if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, i.Database, i.HasPropertySets, itemAddOns)) { return false; }
if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RepresentationMaps, thisAddOns, (IfcDataStorage)i.Database, i.RepresentationMaps, itemAddOns)) { return false; }
if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)i.Database, i.Tag, itemAddOns)) { return false; }
if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ElementType, thisAddOns, (IfcDataStorage)i.Database, i.ElementType, itemAddOns)) { return false; }
if (PredefinedType != i.PredefinedType) { return false; }
if (OperationType != i.OperationType) { return false; }
if (ParameterTakesPrecedence != i.ParameterTakesPrecedence) { return false; }
if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, UserDefinedOperationType, thisAddOns, (IfcDataStorage)i.Database, i.UserDefinedOperationType, itemAddOns)) { return false; }
List<IfcId> thisAddOnsToItem;
thisAddOnsToItem = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnList)) ? thisAddOnList : null;
List<IfcId> itemAddOnsToItem;
itemAddOnsToItem = (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> itemAddOnList)) ? itemAddOnList : null;
return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsToItem, thisAddOns, i.Database, itemAddOnsToItem, itemAddOns, true);
} 
} // class 
} // namespace 
