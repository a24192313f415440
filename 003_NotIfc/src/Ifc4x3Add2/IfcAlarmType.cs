/*
 * Holds one alarm type record of an IFC model as a sealed entity with ten attributes. The last
 * attribute is an alarm type enumeration, and the others are entries held in an IfcDatabase.
 * Spawn, TryAlarmTypeFromIfcString and AddCopyTo each build a record through the public
 * constructor, which computes a content hash and then registers the record in its database.
 * ToString writes the record back out as an IFCALARMTYPE line. SameData and SameContent compare
 * records shallowly by stored ids. DeepHash and DeepEquals follow the references through each
 * database and also take in the add-on lists.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcAlarmType : IfcDistributionControlElementType
    {


// BEGIN ATTRIBUTES 


        public readonly Entry<IfcAlarmTypeEnum> PredefinedType;



// END ATTRIBUTES

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcAlarmType;
        }

        /// <summary>
        /// The content hash is derived from every attribute except the global id and owner history
        /// and handed to the private constructor. The record is registered only after that.
        /// </summary>
        public IfcAlarmType(IfcDatabase database, IfcId id, 
            QGuid globalId_1                    // attribute 0
,                    Entry<IfcId> ownerHistory_2                    // attribute 1
,                    Entry<IfcId> name_3                    // attribute 2
,                    Entry<IfcId> description_4                    // attribute 3
,                    Entry<IfcId> applicableOccurrence_5                    // attribute 4
,                    Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6                    // attribute 5
,                    Entry<ReadOnlyCollection<IfcId>> representationMaps_7                    // attribute 6
,                    Entry<IfcId> tag_8                    // attribute 7
,                    Entry<IfcId> elementType_9                    // attribute 8
            ,Entry<IfcAlarmTypeEnum> predefinedType_10                    // attribute 9
            ) 
            : this(database, id, globalId_1
,ownerHistory_2
,name_3
,description_4
,applicableOccurrence_5
,hasPropertySets_6
,representationMaps_7
,tag_8
,elementType_9
            ,predefinedType_10
            , ComputeContentHash(name_3
,description_4
,applicableOccurrence_5
,hasPropertySets_6
,representationMaps_7
,tag_8
,elementType_9
            ,predefinedType_10
)
            )
        {
            // This runs after both chained constructors, so PredefinedType and the hash are
            // already assigned when the record is added.
            AddToDatabase();
        }

        /// <summary>
        /// Only assigns fields from a hash computed elsewhere and never registers the record
        /// itself, so a record reaches the database only through the public constructor.
        /// </summary>
        private IfcAlarmType(IfcDatabase database, IfcId id, 
             QGuid globalId_1                    // attribute 0
,                    Entry<IfcId> ownerHistory_2                    // attribute 1
,                    Entry<IfcId> name_3                    // attribute 2
,                    Entry<IfcId> description_4                    // attribute 3
,                    Entry<IfcId> applicableOccurrence_5                    // attribute 4
,                    Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6                    // attribute 5
,                    Entry<ReadOnlyCollection<IfcId>> representationMaps_7                    // attribute 6
,                    Entry<IfcId> tag_8                    // attribute 7
,                    Entry<IfcId> elementType_9                    // attribute 8
            ,Entry<IfcAlarmTypeEnum> predefinedType_10                    // attribute 9
            , uint contentHash) 
            : base(database, id, globalId_1
,ownerHistory_2
,name_3
,description_4
,applicableOccurrence_5
,hasPropertySets_6
,representationMaps_7
,tag_8
,elementType_9
            , contentHash)
        {

// BEGIN ASSIGN
PredefinedType = predefinedType_10;
// END ASSIGN
        }

        /// <summary>
        /// Refuses a guid that db already holds; otherwise the new record takes the id one above
        /// the highest id in db. Example: if MaxIfcId() gives 41, the new alarm type gets id 42.
        /// </summary>
        public static IfcAlarmType Spawn(IfcDatabase db
            , QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9
            ,Entry<IfcAlarmTypeEnum> predefinedType_10
            )
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcAlarmType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcAlarmType(db, new IfcId(db.MaxIfcId() + 1), globalId_1
,ownerHistory_2
,name_3
,description_4
,applicableOccurrence_5
,hasPropertySets_6
,representationMaps_7
,tag_8
,elementType_9
            ,predefinedType_10
            );
        }

        /// <summary>
        /// Builds a record from the text fields of one entity line. data[0] is not read, since the
        /// global id arrives already parsed. Fields data[1] to data[9] are parsed in order. A field
        /// that fails to parse is reported through Messages.Handle and replaced by a Null entry, so
        /// a record is always built and returned. The bool is true only when every field parsed.
        /// </summary>
        public static (bool, IfcBase) TryAlarmTypeFromIfcString(IfcDatabase database, IfcId id, 
            QGuid globalId_1                    // attribute 0
,                    List<string> data)
        {
            // Starts true and is cleared by any failed field, so true means every field parsed.
            var errorReturn = true;


// BEGIN PARSE

            string txt;
            // The Count guard keeps a short field list from throwing. Example: with five fields in
            // data, indexes 5 to 9 all read "$".
            txt = data.Count > 1 ? data[1] : "$";
           	if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> ownerhistory_2))
           	{
           		errorReturn = false;
           		Messages.Handle(Messages.Type.Error, "IfcAlarmType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
            	ownerhistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
           	}
            txt = data.Count > 2 ? data[2] : "$";
           	if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> name_3))
           	{
           		errorReturn = false;
           		Messages.Handle(Messages.Type.Error, "IfcAlarmType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
            	name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
           	}
            txt = data.Count > 3 ? data[3] : "$";
           	if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> description_4))
           	{
           		errorReturn = false;
           		Messages.Handle(Messages.Type.Error, "IfcAlarmType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
            	description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
           	}
            txt = data.Count > 4 ? data[4] : "$";
           	if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> applicableoccurrence_5))
           	{
           		errorReturn = false;
           		Messages.Handle(Messages.Type.Error, "IfcAlarmType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
            	applicableoccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
           	}
            txt = data.Count > 5 ? data[5] : "$";
           	if (!ImportIO.TryFromIfcString(txt, out Entry<ReadOnlyCollection<IfcId>> haspropertysets_6))
           	{
           		errorReturn = false;
           		Messages.Handle(Messages.Type.Error, "IfcAlarmType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + txt);
            	// A failed list gets ImportIO.EmptyIfcIdCollection as its value, so its Value is
            	// an empty collection rather than null.
            	haspropertysets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
           	}
            txt = data.Count > 6 ? data[6] : "$";
           	if (!ImportIO.TryFromIfcString(txt, out Entry<ReadOnlyCollection<IfcId>> representationmaps_7))
           	{
           		errorReturn = false;
           		Messages.Handle(Messages.Type.Error, "IfcAlarmType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + txt);
            	representationmaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
           	}
            txt = data.Count > 7 ? data[7] : "$";
           	if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> tag_8))
           	{
           		errorReturn = false;
           		Messages.Handle(Messages.Type.Error, "IfcAlarmType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
            	tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
           	}
            txt = data.Count > 8 ? data[8] : "$";
           	if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> elementtype_9))
           	{
           		errorReturn = false;
           		Messages.Handle(Messages.Type.Error, "IfcAlarmType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
            	elementtype_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
           	}
            txt = data.Count > 9 ? data[9] : "$";
           	if (!ImportIO.TryFromIfcString(txt, out Entry<IfcAlarmTypeEnum> predefinedType_10))
           	{
           		errorReturn = false;
           		Messages.Handle(Messages.Type.Error, "IfcAlarmType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcAlarmTypeEnum> from " + txt);
            	predefinedType_10 = new Entry<IfcAlarmTypeEnum>(DataEntry.Null, IfcAlarmTypeEnum.NULL);
           	}
            // END PARSE
            return (errorReturn, new IfcAlarmType(database, id, globalId_1
            ,ownerhistory_2
            ,name_3
            ,description_4
            ,applicableoccurrence_5
            ,haspropertysets_6
            ,representationmaps_7
            ,tag_8
            ,elementtype_9
            ,predefinedType_10
            ));
        }

        /// <summary>
        /// Writes the id first, then the ten attributes in declaration order. Name, Description,
        /// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the
        /// database, while the rest are written by their own ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCALARMTYPE(" 
+ GlobalId.ToIfcString()
+ "," + OwnerHistory.ToIfcString()
+ "," + Name.SelectToIfcString(Database)
+ "," + Description.SelectToIfcString(Database)
+ "," + ApplicableOccurrence.SelectToIfcString(Database)
+ "," + HasPropertySets.ToIfcString()
+ "," + RepresentationMaps.ToIfcString()
+ "," + Tag.SelectToIfcString(Database)
+ "," + ElementType.SelectToIfcString(Database)
+ "," + PredefinedType.ToIfcString()
+ ");";
        }

        /// <summary>
        /// Adds nothing to the base list, because PredefinedType is an enumeration and holds no
        /// reference.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }


/// <summary>
/// Copies this record into other, mapping its own id and every id-valued attribute through map. The
/// global id and PredefinedType are carried over unchanged. The copy registers itself through the
/// public constructor, so nothing is returned.
/// </summary>
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
{
var id = IfcId.IfcIdCopy(map);
var ownerhistory_2 = OwnerHistory.IfcIdCopy(map);
var name_3 = Name.IfcIdCopy(map);
var description_4 = Description.IfcIdCopy(map);
var applicableoccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
var haspropertysets_6 = HasPropertySets.IfcIdCopy(map);
var representationmaps_7 = RepresentationMaps.IfcIdCopy(map);
var tag_8 = Tag.IfcIdCopy(map);
var elementtype_9 = ElementType.IfcIdCopy(map);
new IfcAlarmType(other, id, GlobalId
,ownerhistory_2
,name_3
,description_4
,applicableoccurrence_5
,haspropertysets_6
,representationmaps_7
,tag_8
,elementtype_9
,PredefinedType
)
; 
}


        /// <summary>
        /// Full equality needs the same type, the same global id and the same owner history, and
        /// then everything SameContent checks.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcAlarmType other)
                if (GlobalId == other.GlobalId)
                    if (OwnerHistory == other.OwnerHistory)
                        return SameContent(other);
            return false;
        }

        /// <summary>
        /// Compares the eight attributes that also feed the content hash and leaves out the global
        /// id and owner history, so two records that differ only there count as equal content.
        /// HasPropertySets uses the set comparison, matching ComputeContentHash, while
        /// RepresentationMaps uses ContentEquals.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcAlarmType other)
            {
                if (Name != other.Name) return false;
                if (Description != other.Description) return false;
                if (ApplicableOccurrence != other.ApplicableOccurrence) return false;
                if (!HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)) return false;
                if (!RepresentationMaps.ContentEquals(other.RepresentationMaps)) return false;
                if (Tag != other.Tag) return false;
                if (ElementType != other.ElementType) return false;
                if (PredefinedType != other.PredefinedType) return false;
                return true;
            }
            return false;        
        }


// BEGIN EXTRA

        private static uint ComputeContentHash(
            Entry<IfcId> name_3
,Entry<IfcId> description_4
,Entry<IfcId> applicableOccurrence_5
,Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
,Entry<ReadOnlyCollection<IfcId>> representationMaps_7
,Entry<IfcId> tag_8
,Entry<IfcId> elementType_9
            ,Entry<IfcAlarmTypeEnum> predefinedType_10
)
        {
            // Hashes the same eight attributes that SameContent compares, with the same set
            // treatment for hasPropertySets, mirroring that comparison.
            var crc = new Obtevia.Crc32();
            crc.Add(name_3);
crc.Add(description_4);
crc.Add(applicableOccurrence_5);
crc.AddExpressSet(hasPropertySets_6);
crc.Add(representationMaps_7);
crc.Add(tag_8);
crc.Add(elementType_9);
            // The entry's state byte goes in first, and the enumeration value only when the state
            // is Value, so two unset entries hash alike whatever value they carry.
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }

/// <summary>
/// Returns an empty sequence, so this type lists no record that it adds onto.
/// </summary>
public override IEnumerable<IfcId> AddOnTo() {
	 return Enumerable.Empty<IfcId>();
}

/// <summary>
/// Hashes the content reached through each attribute rather than the raw ids, so copies in
/// different databases can hash alike. The global id and owner history are left out.
/// </summary>
public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns
	, bool callAsAddOn)
{
	var crc = new Crc32();
	crc.AddDeepHash(Database, Name, addOns);
crc.AddDeepHash(Database, Description, addOns);
crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
crc.AddDeepHash(Database, RepresentationMaps, addOns);
crc.AddDeepHash(Database, Tag, addOns);
crc.AddDeepHash(Database, ElementType, addOns);
crc.Add((byte)PredefinedType.Data);
if (PredefinedType.Data == DataEntry.Value)
crc.Add((byte)PredefinedType.Value);
// Looks up the add-on list stored under this record's id. A null addOns map and a missing entry
// both give null here and are hashed the same way.
var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var list) ? list : null;
crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
	return crc.Inverse;
}

/// <summary>
/// Follows DeepHash attribute by attribute, resolving this side through Database and the other side
/// through other.Database, and returns false at the first difference. PredefinedType is compared
/// directly since it holds no reference. Last, the two records' add-on lists, each looked up by its
/// own record's id, must match as sets.
/// </summary>
public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns
	, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns
	, bool callAsAddOn)
{
	if (item == null) return false;
	if (!(item is IfcAlarmType other)) return false;
	
	if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
if (PredefinedType != other.PredefinedType) return false;
var thisList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var list) ? list : null;
var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherList) ? otherList : null;
return SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
}



// END EXTRA



    }
}
