/*
 * Models a layer assignment holding four entries (Name, Description, AssignedItems, Identifier)
 * and handles its life in an IfcDatabase: registered creation, deduplicated spawning by content
 * hash, parsing from STEP field strings, STEP output, copying, and shallow and deep comparison.
 * The CRC32 content hash covers all four fields, with AssignedItems hashed as an EXPRESS set to
 * match how it is compared. AssignedItems also serves as the add-on link: the assignment is an
 * add-on to each non-null assigned item, and deep hashing and equality skip that list when reached
 * as an add-on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Not sealed and with a protected full constructor, so subclasses can exist; SameContent and
    /// DeepEquals therefore check ClassId as well as the C# type.
    /// </summary>
    public class IfcPresentationLayerAssignment
    : IfcBase
    {			
        public readonly Entry<IfcId> Name;
        public readonly Entry<IfcId> Description;
        /// <summary>
        /// Only an entry whose Data is Value and whose collection is non-null counts as holding
        /// items in ReferencedIfcIds and AddOnTo.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> AssignedItems;
        public readonly Entry<IfcId> Identifier;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcPresentationLayerAssignment;
        }
        
        /// <summary>
        /// Registers on construction, so parsed and copied objects land in their database
        /// immediately.
        /// </summary>
        public IfcPresentationLayerAssignment(IfcDatabase database, IfcId id
            , Entry<IfcId> name_1
            , Entry<IfcId> description_2
            , Entry<ReadOnlyCollection<IfcId>> assignedItems_3
            , Entry<IfcId> identifier_4)
        : this(database, id
            , name_1, description_2, assignedItems_3, identifier_4
            , ComputeContentHash(name_1
            , description_2, assignedItems_3, identifier_4))
        {
            AddToDatabase();
        }
        
        /// <summary>
        /// Stores fields without registering; the hash passed in must come from ComputeContentHash
        /// over the same four values, or Spawn's lookup will not match stored content.
        /// </summary>
        protected IfcPresentationLayerAssignment(IfcDatabase database, IfcId id
            , Entry<IfcId> name_1
            , Entry<IfcId> description_2
            , Entry<ReadOnlyCollection<IfcId>> assignedItems_3
            , Entry<IfcId> identifier_4
            , uint contentHash)
        : base(database, id, contentHash)
        {
            Name = name_1;
            Description = description_2;
            AssignedItems = assignedItems_3;
            Identifier = identifier_4;
        }
        
        public static IfcPresentationLayerAssignment Spawn(IfcDatabase db
            , Entry<IfcId> name_1
            , Entry<IfcId> description_2
            , Entry<ReadOnlyCollection<IfcId>> assignedItems_3
            , Entry<IfcId> identifier_4)
        {
            // Register/calculate the content hash before creating the object.
            var contentHash = ComputeContentHash(name_1, description_2, assignedItems_3, identifier_4);
            
            // A detached probe with a null database, used only so the database can match content
            // against stored objects; it is never registered.
            var exist = db.ExistingIfcId(new IfcPresentationLayerAssignment(null, IfcId.Null
                , name_1, description_2, assignedItems_3, identifier_4, contentHash));
            if (exist != null)
            {
                // The smallest matching ID is returned, keeping Spawn stable when duplicates
                // exist.
                return (IfcPresentationLayerAssignment) db.GetObject(new IfcId(exist.Select(x => x.Id).Min()));
            }

            // New IDs follow the current maximum, e.g. 42 after 41.
            var s = new IfcPresentationLayerAssignment(db, new IfcId(db.MaxIfcId() + 1)
            , name_1, description_2, assignedItems_3, identifier_4
            , contentHash);
            s.AddToDatabase();

            return s;
        }
        
        public static (bool DataIsComplete, IfcBase EntityObject) TryPresentationLayerAssignmentFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            // Read the data to local variables.
            bool dataIsComplete = true;
            // Fields past the end of data are read as "$", the STEP unset marker. Each field is
            // parsed on its own, so one failure leaves the others intact while clearing
            // DataIsComplete.
            var dataString_0 = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(dataString_0, out Entry<IfcId> name_1))
            {
                dataIsComplete = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerAssignment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString_0);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var dataString_1 = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataString_1, out Entry<IfcId> description_2))
            {
                dataIsComplete = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerAssignment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString_1);
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var dataString_2 = data.Count > 2 ? data[2] : "$";
            // AssignedItems is parsed as a list of select references and needs the database; on
            // failure it becomes a null entry holding an empty collection rather than a null one.
            if (!ImportIO.TrySelectFromIfcString(dataString_2, database, out Entry<ReadOnlyCollection<IfcId>> assignedItems_3))
            {
                dataIsComplete = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerAssignment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + dataString_2);
                assignedItems_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            var dataString_3 = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(dataString_3, out Entry<IfcId> identifier_4))
            {
                dataIsComplete = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerAssignment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString_3);
                identifier_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            // Create the IfcPresentationLayerAssignment object.
            return (dataIsComplete, new IfcPresentationLayerAssignment(database, id, name_1, description_2, assignedItems_3, identifier_4));
        }
        
        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCPRESENTATIONLAYERASSIGNMENT(" +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(AssignedItems, Database) + "," +
                ImportIO.SelectToIfcString(Identifier, Database) + ");";
        }

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Yields only IDs that are set and non-null, in field order; e.g. Name #3, unset
            // Description, AssignedItems (#5, null, #7) and Identifier #9 yield #3, #5, #7, #9.
            if ((Name.Data == DataEntry.Value) && (!Name.Value.IsNull)) yield return Name.Value;
            if ((Description.Data == DataEntry.Value) && (!Description.Value.IsNull)) yield return Description.Value;
            if ((AssignedItems.Data == DataEntry.Value) && (AssignedItems.Value != null))
                foreach (var id in AssignedItems.Value.Where(id => !id.IsNull))
                    yield return id;
            if ((Identifier.Data == DataEntry.Value) && (!Identifier.Value.IsNull)) yield return Identifier.Value;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every ID, including this object's own, is translated through map so the copy refers
            // to counterparts in other.
            var a_0 = SharedExtensions.IfcIdCopy(IfcId, map);
            var name_1 = ImportExtensions.IfcIdCopy(Name, map);
            var description_2 = ImportExtensions.IfcIdCopy(Description, map);
            var assignedItems_3 = ImportExtensions.IfcIdCopy(AssignedItems, map);
            var identifier_4 = ImportExtensions.IfcIdCopy(Identifier, map);
            _ = new IfcPresentationLayerAssignment(other, a_0, name_1, description_2, assignedItems_3, identifier_4);
         }
        
        public override bool SameData(IIfcBase item) { return SameContent(item); }
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcPresentationLayerAssignment other)) return false;
            // The type test admits subclasses, so the class ID check keeps a subclass from
            // matching a plain assignment.
            if (!(IfcClassId.IfcPresentationLayerAssignment == other.ClassId())) return false;

            if (Name != other.Name) return false;
            if (Description != other.Description) return false;
            // AssignedItems is compared as an EXPRESS set, not with the entry operator used for
            // the other fields.
            if (!ImportExtensions.ContentEqualsExpressSet(AssignedItems, other.AssignedItems)) return false;
            if (Identifier != other.Identifier) return false;
            
            return true;
        }
        
        private static uint ComputeContentHash(Entry<IfcId> name_1
            , Entry<IfcId> description_2
            , Entry<ReadOnlyCollection<IfcId>> assignedItems_3
            , Entry<IfcId> identifier_4)
        {
            var hash = new Crc32();

            ImportIO.Add(hash, name_1);
            ImportIO.Add(hash, description_2);
            // Hashed as a set to stay consistent with the set comparison in SameContent, so
            // objects that compare equal also hash alike.
            hash.AddExpressSet(assignedItems_3);
            ImportIO.Add(hash, identifier_4);
            
            return hash.Inverse;
        }

        /// <summary>
        /// The assignment becomes an add-on to each non-null assigned item; an unset or null list
        /// gives none.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (AssignedItems.Data == DataEntry.Value && AssignedItems.Value != null)
                return AssignedItems.Value.Where(id => !id.IsNull);

            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            // When hashed as an add-on of one of its assigned items, the list is skipped so
            // hashing does not walk back into the items that led here.
            if (!callAsAddOn)
            {
                ImportDeepComparison.AddDeepHashExpressSet(hash, Database
                    , AssignedItems, addOns);
            }
            ImportDeepComparison.AddDeepHash(hash, Database, Identifier, addOns);
        
            // Add-ons attached to this assignment are found by its ID, null if none, and hashed
            // with callAsAddOn true.
            var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var outThisAddOns)) ? outThisAddOns : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true)); // callAsAddonOn = true
            
            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns
            , IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns
            , bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcPresentationLayerAssignment other)) return false;
            if (IfcClassId.IfcPresentationLayerAssignment != other.ClassId()) return false;
            
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns
                , other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns
                , other.Database, other.Description, itemAddOns)) return false;
            // Skipped on the same condition as in DeepHash, so objects that deep-compare equal
            // also get equal deep hashes.
            if (!callAsAddOn)
            {
                if (!ImportDeepComparison.DeepEqualsExpressSet(Database
                    , AssignedItems, thisAddOns
                    , other.Database, other.AssignedItems, itemAddOns)) return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Identifier, thisAddOns
                , other.Database, other.Identifier, itemAddOns)) return false;
            
            // Each side finds its own add-ons by its own ID, so copies with different IDs in
            // different databases can compare equal.
            var thisEndPresentationLayerAssignment = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var outThisAddOns)) ? outThisAddOns : null;
            var itemEndPresentationLayerAssignment = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var outOtherAddOns)) ? outOtherAddOns : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisEndPresentationLayerAssignment, thisAddOns, other.Database, itemEndPresentationLayerAssignment, itemAddOns, true)) return false; // callAsAddonOn = true
            
            return true;
        }
    }
}
