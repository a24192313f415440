/*
 * Holds one alignment record of an IFC model with eight attributes. The last attribute is an
 * alignment type enumeration, and the others are entries held in an IfcDatabase. Spawn,
 * TryAlignmentFromIfcString and AddCopyTo each build a record through the public constructor,
 * which hashes the content and registers the record in its database. ToString writes the record as
 * an IFCALIGNMENT entity line. SameData and SameContent compare raw ids, while DeepHash and
 * DeepEquals resolve references through each database and include the add-on lists.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcAlignment : IfcLinearPositioningElement
    {


// BEGIN ATTRIBUTES 


        public readonly Entry<IfcAlignmentTypeEnum> PredefinedType;



// END ATTRIBUTES

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcAlignment;
        }

        /// <summary>
        /// Computes the content hash from the six attributes after owner history and hands it to
        /// the private constructor. The record is registered only once every field is assigned.
        /// </summary>
        public IfcAlignment(IfcDatabase database, IfcId id, 
            QGuid globalId_1                    // attribute 0
,                    Entry<IfcId> ownerHistory_2                    // attribute 1
,                    Entry<IfcId> name_3                    // attribute 2
,                    Entry<IfcId> description_4                    // attribute 3
,                    Entry<IfcId> objectType_5                    // attribute 4
,                    Entry<IfcId> objectPlacement_6                    // attribute 5
,                    Entry<IfcId> representation_7                    // attribute 6
            ,Entry<IfcAlignmentTypeEnum> predefinedType_8                    // attribute 7
            ) 
            : this(database, id, globalId_1
,ownerHistory_2
,name_3
,description_4
,objectType_5
,objectPlacement_6
,representation_7
            ,predefinedType_8
            , ComputeContentHash(name_3
,description_4
,objectType_5
,objectPlacement_6
,representation_7
            ,predefinedType_8
)
            )
        {
            // Runs after the chained constructors have set PredefinedType, so the record is
            // complete when it is added.
            AddToDatabase();
        }

        /// <summary>
        /// Only assigns fields using a hash computed elsewhere; it never registers the record
        /// itself.
        /// </summary>
        private IfcAlignment(IfcDatabase database, IfcId id, 
             QGuid globalId_1                    // attribute 0
,                    Entry<IfcId> ownerHistory_2                    // attribute 1
,                    Entry<IfcId> name_3                    // attribute 2
,                    Entry<IfcId> description_4                    // attribute 3
,                    Entry<IfcId> objectType_5                    // attribute 4
,                    Entry<IfcId> objectPlacement_6                    // attribute 5
,                    Entry<IfcId> representation_7                    // attribute 6
            ,Entry<IfcAlignmentTypeEnum> predefinedType_8                    // attribute 7
            , uint contentHash) 
            : base(database, id, globalId_1
,ownerHistory_2
,name_3
,description_4
,objectType_5
,objectPlacement_6
,representation_7
            , contentHash)
        {

// BEGIN ASSIGN
PredefinedType = predefinedType_8;
// END ASSIGN
        }

        /// <summary>
        /// Refuses a guid that db already holds, then uses one above db.MaxIfcId() as the new id.
        /// Example: with the highest id at 7, the alignment gets id 8.
        /// </summary>
        public static IfcAlignment Spawn(IfcDatabase db
            , QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7
            ,Entry<IfcAlignmentTypeEnum> predefinedType_8
            )
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcAlignment.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcAlignment(db, new IfcId(db.MaxIfcId() + 1), globalId_1
,ownerHistory_2
,name_3
,description_4
,objectType_5
,objectPlacement_6
,representation_7
            ,predefinedType_8
            );
        }

        /// <summary>
        /// Parses fields data[1] to data[7] in order. data[0] is skipped because the global id
        /// comes in already parsed. A failing field is reported through Messages.Handle, set to a
        /// Null entry and clears the flag, yet the record is still built and returned. The bool,
        /// true only when all seven fields parsed, tells whether any field was replaced.
        /// </summary>
        public static (bool, IfcBase) TryAlignmentFromIfcString(IfcDatabase database, IfcId id, 
            QGuid globalId_1                    // attribute 0
,                    List<string> data)
        {
            var errorReturn = true;


// BEGIN PARSE

            string txt;
            // The Count guard keeps a short list from throwing. Example: a list of three fields
            // leaves Description and every later field reading "$".
            txt = data.Count > 1 ? data[1] : "$";
           	if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> ownerhistory_2))
           	{
           		errorReturn = false;
           		Messages.Handle(Messages.Type.Error, "IfcAlignment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
            	ownerhistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
           	}
            txt = data.Count > 2 ? data[2] : "$";
           	if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> name_3))
           	{
           		errorReturn = false;
           		Messages.Handle(Messages.Type.Error, "IfcAlignment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
            	name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
           	}
            txt = data.Count > 3 ? data[3] : "$";
           	if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> description_4))
           	{
           		errorReturn = false;
           		Messages.Handle(Messages.Type.Error, "IfcAlignment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
            	description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
           	}
            txt = data.Count > 4 ? data[4] : "$";
           	if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> objecttype_5))
           	{
           		errorReturn = false;
           		Messages.Handle(Messages.Type.Error, "IfcAlignment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
            	objecttype_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
           	}
            txt = data.Count > 5 ? data[5] : "$";
           	if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> objectplacement_6))
           	{
           		errorReturn = false;
           		Messages.Handle(Messages.Type.Error, "IfcAlignment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
            	objectplacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
           	}
            txt = data.Count > 6 ? data[6] : "$";
           	if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> representation_7))
           	{
           		errorReturn = false;
           		Messages.Handle(Messages.Type.Error, "IfcAlignment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
            	representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
           	}
            txt = data.Count > 7 ? data[7] : "$";
           	if (!ImportIO.TryFromIfcString(txt, out Entry<IfcAlignmentTypeEnum> predefinedType_8))
           	{
           		errorReturn = false;
           		Messages.Handle(Messages.Type.Error, "IfcAlignment " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcAlignmentTypeEnum> from " + txt);
            	// When the enumeration cannot be parsed, it falls back to
            	// IfcAlignmentTypeEnum.NULL under a Null state.
            	predefinedType_8 = new Entry<IfcAlignmentTypeEnum>(DataEntry.Null, IfcAlignmentTypeEnum.NULL);
           	}
            // END PARSE
            return (errorReturn, new IfcAlignment(database, id, globalId_1
            ,ownerhistory_2
            ,name_3
            ,description_4
            ,objecttype_5
            ,objectplacement_6
            ,representation_7
            ,predefinedType_8
            ));
        }

        /// <summary>
        /// Writes the id, the global id and the seven attributes in order. Only Name, Description
        /// and ObjectType go through SelectToIfcString with the database, while ObjectPlacement and
        /// Representation are written by their own ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCALIGNMENT(" 
+ GlobalId.ToIfcString()
+ "," + OwnerHistory.ToIfcString()
+ "," + Name.SelectToIfcString(Database)
+ "," + Description.SelectToIfcString(Database)
+ "," + ObjectType.SelectToIfcString(Database)
+ "," + ObjectPlacement.ToIfcString()
+ "," + Representation.ToIfcString()
+ "," + PredefinedType.ToIfcString()
+ ");";
        }

        /// <summary>
        /// The enumeration adds no reference, so the base list is returned as it is.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }


/// <summary>
/// Rebuilds this record in other with every id passed through map, keeping GlobalId and
/// PredefinedType as they are. The public constructor registers the copy there, so the method
/// returns nothing.
/// </summary>
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
{
var id = IfcId.IfcIdCopy(map);
var ownerhistory_2 = OwnerHistory.IfcIdCopy(map);
var name_3 = Name.IfcIdCopy(map);
var description_4 = Description.IfcIdCopy(map);
var objecttype_5 = ObjectType.IfcIdCopy(map);
var objectplacement_6 = ObjectPlacement.IfcIdCopy(map);
var representation_7 = Representation.IfcIdCopy(map);
new IfcAlignment(other, id, GlobalId
,ownerhistory_2
,name_3
,description_4
,objecttype_5
,objectplacement_6
,representation_7
,PredefinedType
)
; 
}


        /// <summary>
        /// Needs the same type, global id and owner history before the content is checked.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcAlignment other)
                if (GlobalId == other.GlobalId)
                    if (OwnerHistory == other.OwnerHistory)
                        return SameContent(other);
            return false;
        }

        /// <summary>
        /// Checks the six attributes the content hash covers and ignores the global id and owner
        /// history.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcAlignment other)
            {
                if (Name != other.Name) return false;
                if (Description != other.Description) return false;
                if (ObjectType != other.ObjectType) return false;
                if (ObjectPlacement != other.ObjectPlacement) return false;
                if (Representation != other.Representation) return false;
                if (PredefinedType != other.PredefinedType) return false;
                return true;
            }
            return false;        
        }


// BEGIN EXTRA

        private static uint ComputeContentHash(
            Entry<IfcId> name_3
,Entry<IfcId> description_4
,Entry<IfcId> objectType_5
,Entry<IfcId> objectPlacement_6
,Entry<IfcId> representation_7
            ,Entry<IfcAlignmentTypeEnum> predefinedType_8
)
        {
            // Mirrors SameContent by hashing name, description, object type, placement and
            // representation, then the enumeration.
            var crc = new Obtevia.Crc32();
            crc.Add(name_3);
crc.Add(description_4);
crc.Add(objectType_5);
crc.Add(objectPlacement_6);
crc.Add(representation_7);
            // Adds the entry's state byte, and the enumeration as a byte only when the state is
            // Value, so unset entries hash alike.
            crc.Add((byte)predefinedType_8.Data);
            if (predefinedType_8.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_8.Value);
            return crc.Inverse;
        }

/// <summary>
/// Returns an empty sequence, so an alignment names no record that it is added onto.
/// </summary>
public override IEnumerable<IfcId> AddOnTo() {
	 return Enumerable.Empty<IfcId>();
}

/// <summary>
/// Hashes the content behind each referenced attribute plus the enumeration, skipping the global id
/// and owner history. It then folds in the hash of this record's add-on list, looked up by IfcId,
/// using a null list when addOns is null or lacks the id.
/// </summary>
public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns
	, bool callAsAddOn)
{
	var crc = new Crc32();
	crc.AddDeepHash(Database, Name, addOns);
crc.AddDeepHash(Database, Description, addOns);
crc.AddDeepHash(Database, ObjectType, addOns);
crc.AddDeepHash(Database, ObjectPlacement, addOns);
crc.AddDeepHash(Database, Representation, addOns);
crc.Add((byte)PredefinedType.Data);
if (PredefinedType.Data == DataEntry.Value)
crc.Add((byte)PredefinedType.Value);
var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var list) ? list : null;
crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
	return crc.Inverse;
}

/// <summary>
/// Walks the same attributes as DeepHash, resolving each side in its own database, and returns
/// false at the first mismatch. A null or differently typed item is never equal. The add-on lists
/// of both records are compared last, each found under its own record's id.
/// </summary>
public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns
	, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns
	, bool callAsAddOn)
{
	if (item == null) return false;
	if (!(item is IfcAlignment other)) return false;
	
	if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
if (PredefinedType != other.PredefinedType) return false;
var thisList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var list) ? list : null;
var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherList) ? otherList : null;
return SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
}



// END EXTRA



    }
}
