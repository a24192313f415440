/*
 * Holds one presentation layer assignment record in an IfcDatabase: a name, a description, an
 * identifier and a set of assigned item ids, each wrapped in an Entry that is either a value or
 * not. Every instance carries a CRC32 content hash over these four entries, and the database uses
 * it to find records with equal content. Instances come from parsing a list of field strings, from
 * Spawn (which reuses an equal record), or from copying between databases through an id map. When
 * copied, the record can travel as an add-on of the items it is assigned to, re-pointed at the
 * copied host.
 */
using Obtevia;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4
{
    public class IfcPresentationLayerAssignment : IfcBase
    {
        /// <summary>
        /// Each field is an Entry whose Data flag tells whether Value holds real content; only
        /// entries with DataEntry.Value are treated as references elsewhere in the class.
        /// </summary>
        public readonly Entry<IfcId> Name;
        public readonly Entry<IfcId> Description;
        public readonly Entry<ReadOnlyCollection<IfcId>> AssignedItems;
        public readonly Entry<IfcId> Identifier;
        public override IfcClassId ClassId() { return IfcClassId.IfcPresentationLayerAssignment; }
        /// <summary>
        /// The public constructor computes the hash from the four entries and then calls
        /// AddToDatabase, so any object built through it is registered at once. The protected
        /// constructor below does not register, which lets Spawn and SpawnDeepCopyTo build probe
        /// instances with a null database.
        /// </summary>
        public IfcPresentationLayerAssignment(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> assignedItems_3, Entry<IfcId> identifier_4) : this(database, id, name_1, description_2, assignedItems_3, identifier_4, ComputeContentHash(name_1, description_2, assignedItems_3, identifier_4))
        { AddToDatabase(); }
        protected IfcPresentationLayerAssignment(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> assignedItems_3, Entry<IfcId> identifier_4, uint contentHash) : base(database, id, contentHash)
        {
            Name = name_1;
            Description = description_2;
            AssignedItems = assignedItems_3;
            Identifier = identifier_4;
            
        }
        public static IfcPresentationLayerAssignment Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> assignedItems_3, Entry<IfcId> identifier_4)
        {
            uint contentHash = ComputeContentHash(name_1, description_2, assignedItems_3, identifier_4);
            // The probe with a null database and IfcId.Null exists only to ask the database for
            // records with matching content. If several match, the lowest id is reused; for
            // example, matches 12 and 40 return object 12.
            var existing = db.ExistingIfcId(new IfcPresentationLayerAssignment(null, IfcId.Null, name_1, description_2, assignedItems_3, identifier_4, contentHash));
            if(existing != null)
                return (IfcPresentationLayerAssignment)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // A new record takes the next id after the current maximum; with a maximum of 57 it
            // becomes 58.
            var created = new IfcPresentationLayerAssignment(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, assignedItems_3, identifier_4, contentHash);

            created.AddToDatabase(); return created;
        }
        /// <summary>
        /// Reads the four fields in order from data. A missing position is read as "$", so a list
        /// with only two strings leaves fields 2 and 3 to be parsed from "$". A field that fails to
        /// parse logs a warning, gets an empty default and sets success to false. The object is
        /// still built with the public constructor and so is registered either way.
        /// </summary>
        public static (bool, IfcBase) TryPresentationLayerAssignmentFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            var success = true;
            string sData; 
            sData = 0 < data.Count ? data[0] : "$";
            Entry<IfcId> name_1;
            if(!ImportIO.TryFromIfcString(sData, out name_1))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Warning, "IfcPresentationLayerAssignment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + sData);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            sData = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> description_2;
            if(!ImportIO.TryFromIfcString(sData, out description_2))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Warning, "IfcPresentationLayerAssignment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + sData);
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            sData = 2 < data.Count ? data[2] : "$";
            Entry<ReadOnlyCollection<IfcId>> assignedItems_3;
            // Unlike the other fields, the assigned items are parsed with the database passed in.
            // The fallback is an empty collection rather than null, so later code that reads Value
            // never meets null from this path.
            if(!ImportIO.TrySelectFromIfcString(sData, database, out assignedItems_3))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Warning, "IfcPresentationLayerAssignment " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + sData);
                assignedItems_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            sData = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> identifier_4;
            if(!ImportIO.TryFromIfcString(sData, out identifier_4))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Warning, "IfcPresentationLayerAssignment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + sData);
                identifier_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var obj = new IfcPresentationLayerAssignment(database, id, name_1, description_2, assignedItems_3, identifier_4) as IfcBase;
            return (success, obj);
        }
        /// <summary>
        /// Writes the fields in the same order the parser reads them, so the output can be parsed
        /// back into the same four entries.
        /// </summary>
        public override string ToString() { return this.IfcId.ToIfcString() + "= IFCPRESENTATIONLAYERASSIGNMENT(" + Name.SelectToIfcString(Database) + ","+ Description.SelectToIfcString(Database) + ","+ AssignedItems.SelectToIfcString(Database) + ","+ Identifier.SelectToIfcString(Database) + ");"; }
        /// <summary>
        /// Yields the ids of the entries that hold a value, in field order, skipping null ids. A
        /// null AssignedItems collection is guarded against as well as a non-value entry.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if(Name.Data == DataEntry.Value)
            {
                var id = Name.Value;
                if(!id.IsNull)
                    yield return Name.Value;
            }
            if(Description.Data == DataEntry.Value)
            {
                var id = Description.Value;
                if(!id.IsNull)
                    yield return Description.Value;
            }
            if(AssignedItems.Data == DataEntry.Value && AssignedItems.Value != null)
            {
                foreach(var item in AssignedItems.Value.Where(id => !id.IsNull))
                    yield return item;
            }
            if(Identifier.Data == DataEntry.Value)
            {
                var id = Identifier.Value;
                if(!id.IsNull)
                    yield return Identifier.Value;
            }
        }
        /// <summary>
        /// Maps this record's own id and every referenced id through map and builds the copy with
        /// the public constructor, which registers it in other. No lookup for an existing equal
        /// record is done here.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId copy_this_ifcId = IfcId.IfcIdCopy(map);
            Entry<IfcId> copy_name_1 = Name.IfcIdCopy(map);
            Entry<IfcId> copy_description_2 = Description.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> copy_assignedItems_3 = AssignedItems.IfcIdCopy(map);
            Entry<IfcId> copy_identifier_4 = Identifier.IfcIdCopy(map);
            
            IfcPresentationLayerAssignment addTo = new IfcPresentationLayerAssignment(other, copy_this_ifcId, copy_name_1, copy_description_2, copy_assignedItems_3, copy_identifier_4);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An id already in map has been copied, so the call does nothing; this stops the same
            // record being copied twice when it is reached by several paths.
            if(!map.ContainsKey(IfcId))
            {
                // Referenced objects are spawned first so that their ids in target are known
                // before the content hash is computed.
                Entry<IfcId> new_name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> new_description_2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> new_assignedItems_3 = AssignedItems.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> new_identifier_4 = Identifier.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                uint contentHash = ComputeContentHash(new_name_1, new_description_2, new_assignedItems_3, new_identifier_4);
                // Candidates with the same content hash are checked in ascending id order with a
                // full DeepEquals. The first that is deep-equal is mapped to this record and the
                // method returns, so the add-ons of this record are not spawned onto it.
                var existing = target.ExistingIfcId(new IfcPresentationLayerAssignment(null, IfcId.Null, new_name_1, new_description_2, new_assignedItems_3, new_identifier_4, contentHash));
                if(existing != null)
                {
                    foreach(var other in existing.OrderBy(x => x.Id))
                    {
                        var by = (IfcPresentationLayerAssignment)target.GetObject(other);
                        if(DeepEquals(thisAddOns, by, targetAddOns, false))
                        {
                            map.Add(IfcId, other);
                            return;
                        }
                    }
                }
                // With no deep-equal match, a new record is made at the next free id. It is added
                // to map before its add-ons are spawned, so add-ons that refer back to it find it
                // in map.
                IfcPresentationLayerAssignment addTo = new IfcPresentationLayerAssignment(target, new IfcId(target.MaxIfcId() + 1), new_name_1, new_description_2, new_assignedItems_3, new_identifier_4, contentHash);
                addTo.AddToDatabase();
                map.Add(IfcId, addTo.IfcId);
                // Add-ons listed in thisAddOns under this id are spawned onto the new id; ids that
                // no longer resolve to an object are skipped.
                if(thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
                {
                    foreach(var add in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, addTo.IfcId);
                }
            }
        }
        /// <summary>
        /// Used when this record is copied as an add-on of another object. AssignedItems is
        /// replaced by a one-item set holding hookId, so the copy hangs only on the copied host and
        /// not on all of its source items. Spawn then reuses an equal record if one exists, and the
        /// result is listed in targetAddOns under hookId, creating that list if needed.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            if(!map.ContainsKey(IfcId))
            {
                Entry<IfcId> new_name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> new_description_2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> new_assignedItems_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new[] { hookId }));
                Entry<IfcId> new_identifier_4 = Identifier.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                IfcPresentationLayerAssignment addTo = Spawn(target, new_name_1, new_description_2, new_assignedItems_3, new_identifier_4);
                map.Add(IfcId, addTo.IfcId);
                if(targetAddOns.TryGetValue(hookId, out var alreadyAdded))
                    alreadyAdded.Add(addTo.IfcId);
                else
                    targetAddOns.Add(hookId, new List<IfcId> { addTo.IfcId });
            }
        }
        public override bool SameData(IIfcBase item) { return this.SameContent(item); }
        /// <summary>
        /// Name, Description and Identifier are compared with ==, while AssignedItems is compared
        /// with ContentEqualsExpressSet.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        { 
            return item != null 
                && (item is IfcPresentationLayerAssignment 
                    && IfcClassId.IfcPresentationLayerAssignment == (IfcClassId)item.GetClassNr() && this.Name == ((IfcPresentationLayerAssignment)item).Name && this.Description == ((IfcPresentationLayerAssignment)item).Description && this.AssignedItems.ContentEqualsExpressSet(((IfcPresentationLayerAssignment)item).AssignedItems) && this.Identifier == ((IfcPresentationLayerAssignment)item).Identifier);
        }        
        /// <summary>
        /// Hashes the entries in field order, with the assigned items added through AddExpressSet.
        /// Constructors, Spawn and SpawnDeepCopyTo all use this one method, so their probes hash
        /// the same way as stored records.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> assignedItems_3, Entry<IfcId> identifier_4)
        {
            Crc32 Crc32_instance_1 = new Crc32();
            ImportIO.Add(Crc32_instance_1, name_1);
            ImportIO.Add(Crc32_instance_1, description_2);
            Crc32_instance_1.AddExpressSet(assignedItems_3);
            ImportIO.Add(Crc32_instance_1, identifier_4);
            
            return Crc32_instance_1.Inverse;
        }
        /// <summary>
        /// Reports the objects this record hangs on: the non-null assigned item ids, or nothing
        /// when the entry holds no value.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if(AssignedItems.Data == DataEntry.Value && AssignedItems.Value != null)
                return AssignedItems.Value.Where(id => !id.IsNull);
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// With callAsAddOn set, AssignedItems is left out, because as an add-on it points at its
        /// host and differs between copies (see SpawnAddOnTo). The hash of this record's own
        /// add-ons, looked up in addOns under its id, is folded in last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
            if(!callAsAddOn)
                ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, AssignedItems, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Identifier, addOns);
 
            var myAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var tmpAddOns)) ? tmpAddOns : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true)); 

            return crc32.Inverse;
        }
        /// <summary>
        /// Follows the same field rules as DeepHash: AssignedItems is skipped when callAsAddOn is
        /// set. Each side's own add-ons are looked up in its own dictionary under its own id and
        /// compared as a set.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(item == null)
                return false;
            if(!(item is IfcPresentationLayerAssignment thisInstance))
                return false;
            // This is checked as well as the type test, so a subclass that overrides ClassId
            // passes the cast but fails here.
            if(IfcClassId.IfcPresentationLayerAssignment != thisInstance.ClassId())
                return false;
            if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, thisInstance.Database, thisInstance.Name, itemAddOns))
                return false;
            if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, thisInstance.Database, thisInstance.Description, itemAddOns))
                return false;
            if(!callAsAddOn && !ImportDeepComparison.DeepEqualsExpressSet(Database, AssignedItems, thisAddOns, thisInstance.Database, thisInstance.AssignedItems, itemAddOns))
                return false;
            if(!ImportDeepComparison.DeepEquals(Database, Identifier, thisAddOns, thisInstance.Database, thisInstance.Identifier, itemAddOns))
                return false;

            var thisMyAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tmpThisAddOns)) ? tmpThisAddOns : null;
            var itemMyAddOns = (itemAddOns != null && itemAddOns.TryGetValue(thisInstance.IfcId, out var tmpItemAddOns)) ? tmpItemAddOns : null;
            if(!SharedDeepComparison.DeepEqualsExpressSet(Database, thisMyAddOns, thisAddOns, thisInstance.Database, itemMyAddOns, itemAddOns, true))
                return false;
            return true;
        }
    }  
}
