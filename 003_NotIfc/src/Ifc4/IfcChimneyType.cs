/*
 * Defines a chimney type entity that adds one predefined-type field to the inherited
 * building-element-type fields, and creates, parses, writes, copies and compares it inside an
 * IfcDatabase. The public constructor computes a content hash and registers the object through
 * AddToDatabase. The private constructor leaves the object unregistered, so it can serve as a
 * lookup probe. Spawn hands out the next free id and rejects a guid already in the database.
 * SpawnDeepCopyTo reuses a target object when the hash lookup and DeepEquals agree; otherwise it
 * creates one and carries the add-ons across through the shared id map. SameData, SameContent,
 * DeepHash and DeepEquals give progressively deeper equality.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using Obtevia;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4
{
public sealed class IfcChimneyType : IfcBuildingElementType
{
  /// <summary>
  /// Held as an Entry, so it carries a DataEntry state beside the enum value; ComputeContentHash
  /// and DeepHash always hash the state but hash the enum only when the state is Value.
  /// </summary>
  public readonly Entry<IfcChimneyTypeEnum> PredefinedType;
    public override IfcClassId ClassId() { return IfcClassId.IfcChimneyType; }
     /// <summary>
     /// Hashes the name through predefined-type fields, leaving out the guid and owner history,
     /// then delegates to the private constructor.
     /// </summary>
     public IfcChimneyType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcChimneyTypeEnum> predefinedType_10)
    : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
    {
        // Runs after the chained constructor has set every field, so the object is complete when
        // it is added.
        AddToDatabase();
    }
    /// <summary>
    /// Builds without registering; SpawnDeepCopyTo uses it with a null database as a probe for
    /// ExistingIfcId, and calls AddToDatabase itself when it keeps a new object.
    /// </summary>
    private IfcChimneyType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcChimneyTypeEnum> predefinedType_10, uint contentHash)
    : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    {
        this.PredefinedType = predefinedType_10;
    }
    /// <summary>
    /// Assigns id MaxIfcId()+1, so a database whose highest id is 41 gets 42; unlike
    /// IfcCircle.Spawn it does no content lookup for reuse.
    /// </summary>
    public static IfcChimneyType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcChimneyTypeEnum> predefinedType_10)
    {
        // A guid already present throws instead of returning the existing object.
        if (db.GetIfcIdForGuid(globalId_1) != null)
            throw new Exception("IfcChimneyType.Spawn : database already contains guid " + globalId_1.IfcGuid);
        // The public constructor registers the object, so the returned instance is already in db.
        return new IfcChimneyType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }
    
        /// <summary>
        /// data[0] is not read, as the guid arrives separately; data[1] through data[9] map in
        /// order to owner history through predefined type. A field that fails to parse logs a
        /// warning, gets a Null-state fallback and sets success to false, but parsing continues and
        /// the object is still built.
        /// </summary>
        public static (bool, IfcBase) TryChimneyTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            string entryStr;
            // A missing trailing attribute is read as the text "$"; with five strings, data[5]
            // through data[9] are all read as "$".
            entryStr = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(entryStr, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChimneyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryStr);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            entryStr = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(entryStr, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChimneyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryStr);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            entryStr = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(entryStr, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChimneyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryStr);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            entryStr = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(entryStr, out Entry<IfcId> applicableOccurrence_5))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChimneyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryStr);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            entryStr = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(entryStr, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChimneyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + entryStr);
                // Collection fields fall back to an empty collection instead of a null reference.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            entryStr = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(entryStr, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChimneyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + entryStr);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            entryStr = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(entryStr, out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChimneyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryStr);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            entryStr = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(entryStr, out Entry<IfcId> elementType_9))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChimneyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryStr);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            entryStr = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(entryStr, out Entry<Ifc4.IfcChimneyTypeEnum> predefinedType_10))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChimneyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcChimneyTypeEnum> from " + entryStr);
                // The enum fallback pairs the Null state with the enum's NULL member.
                predefinedType_10 = new Entry<Ifc4.IfcChimneyTypeEnum>(DataEntry.Null, Ifc4.IfcChimneyTypeEnum.NULL);
            }
            // Uses the public constructor, so the object is registered even when success is false.
            return (success, new IfcChimneyType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }
        /// <summary>
        /// Emits the id, "= IFCCHIMNEYTYPE(" and the ten attributes, comma-separated, in the order
        /// the parser reads them; Name, Description, ApplicableOccurrence, Tag and ElementType go
        /// through SelectToIfcString with the database.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCCHIMNEYTYPE("
            + global::ImportIO.ToIfcString(GlobalId) + ","
			+ ImportIO.ToIfcString(OwnerHistory) + ","
			+ ImportIO.SelectToIfcString(Name, Database) + ","
			+ ImportIO.SelectToIfcString(Description, Database) + ","
			+ ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
			+ ImportIO.ToIfcString(HasPropertySets) + ","
			+ ImportIO.ToIfcString(RepresentationMaps) + ","
			+ ImportIO.SelectToIfcString(Tag, Database) + ","
			+ ImportIO.SelectToIfcString(ElementType, Database) + ","
			+ ImportIO.ToIfcString(PredefinedType) + ");";
        }
        /// <summary>
        /// PredefinedType is an enum, not an id, so it adds no references beyond the base ones.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Translates every id-bearing field through map; GlobalId and PredefinedType pass
        /// unchanged, and the public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
        {
            var IfcId = this.IfcId.IfcIdCopy( map );
            var OwnerHistory = this.OwnerHistory.IfcIdCopy( map );
            var Name = this.Name.IfcIdCopy( map );
            var Description = this.Description.IfcIdCopy( map );
            var ApplicableOccurrence = this.ApplicableOccurrence.IfcIdCopy( map );
            var HasPropertySets = this.HasPropertySets.IfcIdCopy( map );
            var RepresentationMaps = this.RepresentationMaps.IfcIdCopy( map );
            var Tag = this.Tag.IfcIdCopy( map );
            var ElementType = this.ElementType.IfcIdCopy( map );
            new IfcChimneyType(other, IfcId, GlobalId, OwnerHistory, Name, Description, ApplicableOccurrence, HasPropertySets, RepresentationMaps, Tag, ElementType, PredefinedType);
        }
        /// <summary>
        /// Returns at once when this object is already mapped, so an object reached twice is copied
        /// once. Referenced objects are spawned first, so their target ids exist before hashing.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if( map.ContainsKey(this.IfcId) ) return;
            var OwnerHistory = this.OwnerHistory.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
            var Name = this.Name.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
            var Description = this.Description.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
            var ApplicableOccurrence = this.ApplicableOccurrence.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
            var HasPropertySets = this.HasPropertySets.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
            var RepresentationMaps = this.RepresentationMaps.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
            var Tag = this.Tag.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
            var ElementType = this.ElementType.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
            // Keeps the guid unless target already uses it, in which case a fresh one is spawned.
            var GlobalId =  target.GetIfcIdForGuid(this.GlobalId) == null ? this.GlobalId : target.SpawnGuid();
            // Hashes the translated ids, so the hash is comparable with objects already in target.
            var contentHash = ComputeContentHash(Name, Description, ApplicableOccurrence, HasPropertySets, RepresentationMaps, Tag, ElementType, PredefinedType);
            // A null result means no candidate shares the content hash.
            var existing = target.ExistingIfcId(new IfcChimneyType(null, IfcId.Null, GlobalId, OwnerHistory, Name, Description, ApplicableOccurrence, HasPropertySets, RepresentationMaps, Tag, ElementType, PredefinedType, contentHash));
            if( existing != null )
            {
                // Candidates are tried in ascending id order, so the lowest-id object that
                // deep-equals this one, add-ons included, is reused.
                foreach( var id in existing.OrderBy(x=>x.Id) )
                {
                    var item = (IfcChimneyType)target.GetObject(id);
                    if( DeepEquals( thisAddOns, item, targetAddOns, false ) )
                    {
                        map.Add(this.IfcId, id);
                        return;
                    }
                }
            }
            // Nothing matched: create at the next id and register explicitly, because the private
            // constructor does not.
            var ifcproduct = new IfcChimneyType(target, new IfcId(target.MaxIfcId()+1), GlobalId, OwnerHistory, Name, Description, ApplicableOccurrence, HasPropertySets, RepresentationMaps, Tag, ElementType, PredefinedType, contentHash);
            ifcproduct.AddToDatabase();
            // The mapping is recorded before the add-ons are spawned, so a later call for this
            // object returns at the ContainsKey check.
            map.Add(this.IfcId, ifcproduct.IfcId);
            // Each add-on of the source object is spawned onto the new object, passed as hookId; a
            // null list or an id not found in Database is skipped.
            if( thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns) && addOns != null )
                foreach( var newItem in addOns.Select(id=>Database.GetObject(id)).Where(x=>x != null) )
                    newItem.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcproduct.IfcId  );
        }
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        /// <summary>
        /// Stricter than SameContent: GlobalId and OwnerHistory must also match.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if( item == null ) return false;
            if( item is IfcChimneyType itemIfcChimneyType 
                && GlobalId == itemIfcChimneyType.GlobalId
                && OwnerHistory == itemIfcChimneyType.OwnerHistory )
                return SameContent(itemIfcChimneyType);
            return false;
        }
        /// <summary>
        /// Compares exactly the hashed fields; HasPropertySets uses the express-set comparison and
        /// RepresentationMaps uses ContentEquals, matching AddExpressSet versus Add in
        /// ComputeContentHash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if( item == null ) return false;
            if( item is IfcChimneyType itemIfcChimneyType
                && Name == itemIfcChimneyType.Name
                && Description == itemIfcChimneyType.Description
                && ApplicableOccurrence == itemIfcChimneyType.ApplicableOccurrence
                && HasPropertySets.ContentEqualsExpressSet(itemIfcChimneyType.HasPropertySets)
                && RepresentationMaps.ContentEquals(itemIfcChimneyType.RepresentationMaps)
                && Tag == itemIfcChimneyType.Tag
                && ElementType == itemIfcChimneyType.ElementType
                && PredefinedType == itemIfcChimneyType.PredefinedType )
                return true;
            return false;
        }
/// <summary>
/// Leaves out the id, guid and owner history, so objects that differ only in those share a hash and
/// are told apart by later comparisons.
/// </summary>
static private uint ComputeContentHash(
    Entry<IfcId> name_3,
    Entry<IfcId> description_4,
    Entry<IfcId> applicableOccurrence_5,
    Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
    Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
    Entry<IfcId> tag_8,
    Entry<IfcId> elementType_9,
    Entry<IfcChimneyTypeEnum> predefinedType_10)
{
    var hasher = new Crc32();
    hasher.Add(name_3);
    hasher.Add(description_4);
    hasher.Add(applicableOccurrence_5);
    hasher.AddExpressSet(hasPropertySets_6);
    hasher.Add(representationMaps_7);
    hasher.Add(tag_8);
    hasher.Add(elementType_9);
    // Because the value byte is added only when the state is Value, two Null entries hash alike
    // whatever enum value they hold.
    hasher.Add((byte)predefinedType_10.Data);
    if(predefinedType_10.Data == DataEntry.Value) hasher.Add((byte)predefinedType_10.Value);
    return hasher.Inverse;
}//end ComputeContentHash

/// <summary>
/// A chimney type is never an add-on of another object.
/// </summary>
public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
/// <summary>
/// Like the content hash, but each referenced object contributes its own deep hash through
/// Database, and this object's add-ons, looked up by IfcId, are folded in as a set.
/// </summary>
public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
{
    var hasher = new Crc32();
    hasher.AddDeepHash( Database, Name, addOns);
    hasher.AddDeepHash( Database, Description, addOns);
    hasher.AddDeepHash( Database, ApplicableOccurrence, addOns);
    hasher.AddDeepHashExpressSet( Database, HasPropertySets, addOns);
    hasher.AddDeepHash( Database, RepresentationMaps, addOns);
    hasher.AddDeepHash( Database, Tag, addOns);
    hasher.AddDeepHash( Database, ElementType, addOns);
    hasher.Add((byte)PredefinedType.Data);
    if(PredefinedType.Data == DataEntry.Value) hasher.Add((byte)PredefinedType.Value);

    // A null dictionary or a missing entry passes null on as the add-on list.
    var addOnsOfThis = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addOnOfThis) ? addOnOfThis : null;
    hasher.Add(Database.DeepHashExpressSet( addOnsOfThis, addOns, true));
    return hasher.Inverse;
}
/// <summary>
/// Compares referenced objects across the two databases, PredefinedType directly and then the
/// add-on sets, and returns false at the first mismatch.
/// </summary>
public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
{
    if( item == null ) return false;
    if( !(item is IfcChimneyType itemIfcChimneyType) ) return false;
    if( !Database.DeepEquals(Name, thisAddOns, itemIfcChimneyType.Database, itemIfcChimneyType.Name, itemAddOns)) return false;
    if( !Database.DeepEquals(Description, thisAddOns, itemIfcChimneyType.Database, itemIfcChimneyType.Description, itemAddOns)) return false;
    if( !Database.DeepEquals(ApplicableOccurrence, thisAddOns, itemIfcChimneyType.Database, itemIfcChimneyType.ApplicableOccurrence, itemAddOns)) return false;
    if( !Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, itemIfcChimneyType.Database, itemIfcChimneyType.HasPropertySets, itemAddOns))return false;
    if( !Database.DeepEquals(RepresentationMaps, thisAddOns, itemIfcChimneyType.Database, itemIfcChimneyType.RepresentationMaps, itemAddOns)) return false;
    if( !Database.DeepEquals(Tag, thisAddOns, itemIfcChimneyType.Database, itemIfcChimneyType.Tag, itemAddOns)) return false;
    if( !Database.DeepEquals(ElementType, thisAddOns, itemIfcChimneyType.Database, itemIfcChimneyType.ElementType, itemAddOns)) return false;
    if(PredefinedType != itemIfcChimneyType.PredefinedType) return false;

    // Add-on lists are looked up by each object's own id in its own dictionary; either side may be
    // null.
    var addOnsOfThis = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOnOfThis) ? addOnOfThis : null;
    var addOnsOfItem = itemAddOns != null && itemAddOns.TryGetValue(itemIfcChimneyType.IfcId, out List<IfcId> addOnOfItem)? addOnOfItem : null;
    if( !Database.DeepEqualsExpressSet(addOnsOfThis, thisAddOns, itemIfcChimneyType.Database, addOnsOfItem, itemAddOns, true))
        return false;
    return true;
}
}//end class IfcChimneyType
}//end namespace Ifc4
