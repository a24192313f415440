/*
 * Models a relationship that links one opening to the building element filling it, and moves it
 * through parsing, writing, copying and comparison within an IfcDatabase. Objects reach a database
 * through Spawn, through import from a list of argument strings, or through copying from another
 * database. Deep copying first copies every referenced object, then reuses an equal object already
 * in the target if one exists, and otherwise adds a new one and copies its add-ons. The content
 * hash, SameContent, DeepHash and DeepEquals all cover the same four arguments: name, description,
 * opening and filling element. Global id and owner history are left out of these four.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Holds exactly two relationship arguments on top of what IfcRelConnects stores: the opening
    /// and the element placed in it.
    /// </summary>
    public sealed class IfcRelFillsElement : IfcRelConnects
    {
        /// <summary>
        /// Opening side of the relationship; GetRelatingObjectId returns its value.
        /// </summary>
        public readonly Entry<IfcId>     RelatingOpeningElement;
        /// <summary>
        /// Filling element side; it is the only id GetRelatedObjectIds can yield.
        /// </summary>
        public readonly Entry<IfcId>     RelatedBuildingElement;

        public override IfcClassId      ClassId() => IfcClassId.IfcRelFillsElement;
        // IfcRelFillsElement
        public IfcRelFillsElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingOpeningElement_5, Entry<IfcId> relatedBuildingElement_6) :
            this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingOpeningElement_5, relatedBuildingElement_6, ComputeContentHash(name_3, description_4, relatingOpeningElement_5, relatedBuildingElement_6))
        {
            // Only the public constructor registers the object; the private one leaves that to its
            // caller, so it can also build a throwaway probe object.
            AddToDatabase();
        }
                
        /// <summary>
        /// Takes a precomputed content hash so SpawnDeepCopyTo can reuse one hash for both the
        /// probe object and the real copy.
        /// </summary>
        IfcRelFillsElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingOpeningElement_5, Entry<IfcId> relatedBuildingElement_6, uint contentHash) :
            base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
                RelatingOpeningElement = relatingOpeningElement_5;
                RelatedBuildingElement = relatedBuildingElement_6;
        }

    
        /// <summary>
        /// Refuses a global id already in the database, then takes the next id after the current
        /// maximum, e.g. max 120 gives 121.
        /// </summary>
        public static IfcRelFillsElement Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingOpeningElement_5, Entry<IfcId> relatedBuildingElement_6) 
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception($"IfcRelFillsElement.Spawn : database already contains guid {globalId_1.IfcGuid}");

            return new IfcRelFillsElement(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, relatingOpeningElement_5, relatedBuildingElement_6);
        }

        /// <summary>
        /// Reads arguments from data[1] to data[5]; the global id comes in as a separate parameter,
        /// so data[0] is never read here.
        /// </summary>
        public static (bool success, IfcBase result) TryRelFillsElementFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            var str     = "";
            // Turns false when any argument fails to parse, but the object is still built and
            // returned alongside the flag.
            var success = true;

                        // A missing position counts as "$"; with only three strings, positions 3
                        // to 5 are parsed as "$". A failed parse logs an error and falls back to a
                        // null entry so construction can continue.
                        str = 1 < data.Count ? data[1] : "$";            Entry<IfcId>                      ownerHistory_2; if (!ImportIO.TryFromIfcString(str, out ownerHistory_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelFillsElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } 
                        str = 2 < data.Count ? data[2] : "$";            Entry<IfcId>                      name_3; if (!ImportIO.TryFromIfcString(str, out name_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelFillsElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + str); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                        str = 3 < data.Count ? data[3] : "$";            Entry<IfcId>                 description_4; if (!ImportIO.TryFromIfcString(str, out description_4)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelFillsElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + str); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                        str = 4 < data.Count ? data[4] : "$";            Entry<IfcId>         relatingOpeningElement_5; if (!ImportIO.TryFromIfcString(str, out relatingOpeningElement_5)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelFillsElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + str); relatingOpeningElement_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                        str = 5 < data.Count ? data[5] : "$";            Entry<IfcId>         relatedBuildingElement_6; if (!ImportIO.TryFromIfcString(str, out relatedBuildingElement_6)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelFillsElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + str); relatedBuildingElement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            return (success,
                new IfcRelFillsElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingOpeningElement_5, relatedBuildingElement_6));
        }

        public override string ToString()
        {
            // Arguments are written in the same order they are read on import; name and
            // description go through SelectToIfcString with the database, while the two
            // relationship ids use their own ToIfcString.
            return ImportIO.ToIfcString(IfcId) + "= IFCRELFILLSELEMENT(" +                  
                GlobalId.ToIfcString()      + "," +     
                OwnerHistory.ToIfcString()      + "," +     
                ImportIO.SelectToIfcString(Name, Database)      + "," +     
                ImportIO.SelectToIfcString(Description, Database)      + "," +     
                RelatingOpeningElement.ToIfcString()      + "," +     
                RelatedBuildingElement.ToIfcString()      + ");";
        }

        public override IfcId GetRelatingObjectId()
        {
            // Returns the stored value directly, with no check of the entry's Data state.
            return RelatingOpeningElement.Value;
        }

        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            // Yields at most one id, and only when the entry holds a value that is not a null id.
            if (RelatedBuildingElement.Data == DataEntry.Value) { IfcId v = RelatedBuildingElement.Value; if (!v.IsNull) yield return RelatedBuildingElement.Value; }
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The base class's references come first, then the opening and the filling element,
            // each filtered the same way as in GetRelatedObjectIds.
            foreach (var id in base.ReferencedIfcIds())
              yield return id;
            
            if (RelatingOpeningElement.Data == DataEntry.Value) { IfcId v = RelatingOpeningElement.Value; if (!v.IsNull) yield return RelatingOpeningElement.Value; }
            if (RelatedBuildingElement.Data == DataEntry.Value) { IfcId v = RelatedBuildingElement.Value; if (!v.IsNull) yield return RelatedBuildingElement.Value; }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {   
            // Every id, including this object's own, is translated through the map, so the map
            // must already hold entries for all of them.
            var id_copy = IfcId.IfcIdCopy(map);
            var ownerHistory_2_copy        = OwnerHistory.IfcIdCopy(map);
            var name_3_copy        = Name.IfcIdCopy(map);
            var description_4_copy        = Description.IfcIdCopy(map);
            var relatingOpeningElement_5_copy        = RelatingOpeningElement.IfcIdCopy(map);
            var relatedBuildingElement_6_copy        = RelatedBuildingElement.IfcIdCopy(map);
            // Keeps the source global id and uses the public constructor, so the copy is
            // registered in the other database at once.
            new IfcRelFillsElement(other, id_copy, GlobalId, ownerHistory_2_copy, name_3_copy, description_4_copy, relatingOpeningElement_5_copy, relatedBuildingElement_6_copy);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An object that is already mapped was copied earlier, so returning here avoids a
            // second copy in the target.
            if (map.ContainsKey(IfcId))
                return;

            // Referenced objects are copied first so the new argument entries point at ids in the
            // target database.
            var ownerHistory_2_copy        = OwnerHistory.IfcIdSpawn(   Database, thisAddOns, target, targetAddOns, map);
            var name_3_copy        = Name.IfcIdSpawn(   Database, thisAddOns, target, targetAddOns, map);
            var description_4_copy        = Description.IfcIdSpawn(   Database, thisAddOns, target, targetAddOns, map);
            var relatingOpeningElement_5_copy        = RelatingOpeningElement.IfcIdSpawn(   Database, thisAddOns, target, targetAddOns, map);
            var relatedBuildingElement_6_copy        = RelatedBuildingElement.IfcIdSpawn(   Database, thisAddOns, target, targetAddOns, map);

            // The global id is replaced only when the target already uses it; otherwise it is
            // kept.
            var globalId_1_copy = GlobalId;
            // string guids are scope sensitive. To avoid conflicts we need to spawn a guid if we copy into a different file
            if (target.GetIfcIdForGuid(GlobalId).HasValue)
                globalId_1_copy = target.SpawnGuid();
            
            // The hash uses the target-side arguments, so it can match objects already stored in
            // the target.
            var contentHash = ComputeContentHash(name_3_copy, description_4_copy, relatingOpeningElement_5_copy, relatedBuildingElement_6_copy);
            // does an identical instance already exist?
            if (target.ExistingIfcId(new IfcRelFillsElement(null, IfcId.Null, globalId_1_copy, ownerHistory_2_copy, name_3_copy, description_4_copy, relatingOpeningElement_5_copy, relatedBuildingElement_6_copy, contentHash)) is IEnumerable<IfcId> existingEnum)
                foreach (var existingId in existingEnum.OrderBy(x => x.Id))
                {                
                    // Candidates are tried in ascending id order, so the lowest-id deep match
                    // wins.
                    var existing = (IfcRelFillsElement)target.GetObject(existingId);
                    // Compares the source object against the candidate, using each side's own
                    // add-on table.
                    if (DeepEquals(thisAddOns, existing, targetAddOns, false))
                    {
                        // Reusing a match means the add-ons below are not copied again.
                        map.Add(IfcId, existingId);
                        return;
                    }
                }

            // instance with these values does not exist yet
            var result = new IfcRelFillsElement(target, new IfcId(target.MaxIfcId()+1), globalId_1_copy, ownerHistory_2_copy, name_3_copy, description_4_copy, relatingOpeningElement_5_copy, relatedBuildingElement_6_copy, contentHash);
            // Needed because the private constructor does not register the object.
            result.AddToDatabase();
            map.Add(IfcId, result.IfcId);

            // Add-ons of the source object are copied with the new object's id as their hook.
            if (thisAddOns.TryGetValue(IfcId, out var ids) && ids is List<IfcId> l)
                foreach (var item in l.Select(id => Database.GetObject(id)).Where(x => x != null))
                    item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
        }

        /// <summary>
        /// Does nothing: this type is never attached as an add-on, which AddOnTo also reflects.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId )
        { }

        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        { 
            var change = false;

            // If the opening is unset, a null id or in the deprecated set, the relationship is
            // deleted and IfcId.Null signals the removal.
            if (RelatingOpeningElement.Data != DataEntry.Value || RelatingOpeningElement.Value.IsNull || deprecations.Contains(RelatingOpeningElement.Value))
              { Database.RemoveObject(IfcId); return IfcId.Null; /* can not spawn into resulting model argument */ }
            
            // The filling element gets the same check; either side failing removes the object.
            if (RelatedBuildingElement.Data != DataEntry.Value || RelatedBuildingElement.Value.IsNull || deprecations.Contains(RelatedBuildingElement.Value))
              { Database.RemoveObject(IfcId); return IfcId.Null; /* can not spawn into resulting model argument */ }
                        
            // Null, as opposed to IfcId.Null, tells the caller the object stays as it is.
            if (!change)
                return null; // no changes to arguments

            Database.RemoveObject(IfcId);
            return new IfcRelFillsElement(Database, new IfcId(Database.MaxIfcId()+1), GlobalId, OwnerHistory, Name, Description, RelatingOpeningElement, RelatedBuildingElement).IfcId;
        }
        
        /// <summary>
        /// Equal data means the same global id and owner history, plus everything SameContent
        /// compares.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcRelFillsElement x)
                return GlobalId == x.GlobalId && 
                       OwnerHistory == x.OwnerHistory && 
                       SameContent(x);
                       
            return false;
        }
        
        /// <summary>
        /// Compares the same four entries the content hash covers, so equal content always gives an
        /// equal hash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcRelFillsElement x)
                return Name == x.Name && 
                       Description == x.Description && 
                       RelatingOpeningElement == x.RelatingOpeningElement && 
                       RelatedBuildingElement == x.RelatedBuildingElement;
                       
            return false;
        }
        
        /// <summary>
        /// Feeds the four entries into a CRC32 in a fixed order; the same values in swapped fields
        /// give a different hash.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingOpeningElement_5, Entry<IfcId> relatedBuildingElement_6)
        {
            var crc32 = new Obtevia.Crc32();
                        crc32.Add(name_3);
                        crc32.Add(description_4);
                        crc32.Add(relatingOpeningElement_5);
                        crc32.Add(relatedBuildingElement_6);
            return crc32.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence: this relationship never hangs off another object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var result = new Obtevia.Crc32();
            // Each argument is hashed by what it refers to in this database, not just by its id,
            // so equal content in different databases can hash alike.
            result.AddDeepHash((IfcDataStorage)Database, Name, addOns);
            result.AddDeepHash((IfcDataStorage)Database, Description, addOns);
            result.AddDeepHash((IfcDataStorage)Database, RelatingOpeningElement, addOns);
            result.AddDeepHash((IfcDataStorage)Database, RelatedBuildingElement, addOns);
            List<IfcId> subtypeAddOnIds;
            // Add-ons are looked up by this object's id; a null table or a missing key passes null
            // on.
            var subtypeAddOns = addOns != null && addOns.TryGetValue(IfcId, out subtypeAddOnIds) ? subtypeAddOnIds : null;
            // The add-on list is hashed as a whole and added after the four arguments.
            result.Add(SharedDeepComparison.DeepHashExpressSet(Database, subtypeAddOns, addOns, true));
            return result.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Null and objects of other types never count as equal.
            if (item == null) return false;
            if (!(item is IfcRelFillsElement typedItem)) return false;

            // Each argument is resolved in its own side's database; the first mismatch returns
            // false without checking the rest.
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RelatingOpeningElement, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.RelatingOpeningElement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RelatedBuildingElement, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.RelatedBuildingElement, itemAddOns)) return false;
            List<IfcId> subtypeThisAddOnIds;
            var subtypeThisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out subtypeThisAddOnIds) ? subtypeThisAddOnIds : null;
            List<IfcId> subtypeItemAddOnIds;
            // The other object's add-ons are keyed by its own id in its own table, because the two
            // ids usually differ across databases.
            var subtypeItemAddOn = itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out subtypeItemAddOnIds) ? subtypeItemAddOnIds : null;
            // Add-on lists are compared last, after all four arguments match.
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, subtypeThisAddOn, thisAddOns, typedItem.Database, subtypeItemAddOn, itemAddOns, true)) return false;

            return true;
        }

    }
}
