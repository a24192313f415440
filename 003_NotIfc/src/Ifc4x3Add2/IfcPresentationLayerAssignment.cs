/*
 * Models a presentation layer record with an optional name, description and identifier plus a set
 * of assigned item ids, and handles its import, export, copying and comparison inside an
 * IfcDatabase. Objects enter a database in two ways. The public constructor hashes the content and
 * calls AddToDatabase. Spawn first looks for an existing object with equal content and reuses it.
 * SameContent and ComputeContentHash give shallow identity, while DeepHash and DeepEquals follow
 * referenced ids and add-on lists across databases, leaving out AssignedItems when the object is
 * compared as an add-on.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Not sealed: IfcPresentationLayerWithStyle derives from it and uses the protected
    /// constructor, so changes to field order or to the constructors affect both classes.
    /// </summary>
    public class IfcPresentationLayerAssignment : IfcBase
    {
        public readonly Entry<IfcId> Name; /* Optional : IfcLabel */
        public readonly Entry<IfcId> Description; /* Optional : IfcText */
        /// <summary>
        /// Ids of the items on this layer. It is the only field AddOnTo reports, which makes this
        /// object an add-on of each listed item.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> AssignedItems; /* : SET [1 : ?] OF IfcLayeredItem */
        public readonly Entry<IfcId> Identifier; /* Optional : IfcIdentifier */

        public override IfcClassId ClassId() => IfcClassId.IfcPresentationLayerAssignment;

        /// <summary>
        /// Chains to the protected constructor with a freshly computed hash. The AddToDatabase body
        /// runs only after that constructor has assigned every field, so the database is handed a
        /// fully populated object.
        /// </summary>
        public IfcPresentationLayerAssignment(IfcDatabase database,
                                              IfcId id,
                                              Entry<IfcId> name_1,
                                              Entry<IfcId> description_2,
                                              Entry<ReadOnlyCollection<IfcId>> assignedItems_3,
                                              Entry<IfcId> identifier_4)
            : this(database, id, name_1, description_2, assignedItems_3, identifier_4, ComputeContentHash(name_1, description_2, assignedItems_3, identifier_4)) => AddToDatabase();

        /// <summary>
        /// Stores the fields without calling AddToDatabase. Spawn uses it for an unregistered
        /// probe, and the derived class uses it so that only the derived public constructor adds
        /// the object, with the derived eight-field hash.
        /// </summary>
        protected IfcPresentationLayerAssignment(IfcDatabase database,
                                              IfcId id,
                                              Entry<IfcId> name_1,
                                              Entry<IfcId> description_2,
                                              Entry<ReadOnlyCollection<IfcId>> assignedItems_3,
                                              Entry<IfcId> identifier_4,
                                              uint contentHash)
            : base(database, id, contentHash)
        {
            Name = name_1;
            Description = description_2;
            AssignedItems = assignedItems_3;
            Identifier = identifier_4;
        }

        /// <summary>
        /// Returns an object with the given content, reusing one already in db where possible. For
        /// example, if objects 12 and 40 match, object 12 (the smallest id) is returned and nothing
        /// is added. With no match and a highest id of 57, a new object with id 58 is created and
        /// added.
        /// </summary>
        public static IfcPresentationLayerAssignment Spawn(IfcDatabase db,
                                              Entry<IfcId> name_1,
                                              Entry<IfcId> description_2,
                                              Entry<ReadOnlyCollection<IfcId>> assignedItems_3,
                                              Entry<IfcId> identifier_4)
        {
            var hash = ComputeContentHash(name_1, description_2, assignedItems_3, identifier_4);
            // The probe has a null database and IfcId.Null and never calls AddToDatabase. It only
            // carries the content and the precomputed hash for the lookup.
            var similarItems = db.ExistingIfcId(new IfcPresentationLayerAssignment(null, IfcId.Null,
                                              name_1,
                                              description_2,
                                              assignedItems_3,
                                              identifier_4, hash));
            if (similarItems != null)
                return (IfcPresentationLayerAssignment)db.GetObject(new IfcId(similarItems.Select(x => x.Id).Min()));
            var item = new IfcPresentationLayerAssignment(db,
                                              new IfcId(db.MaxIfcId() + 1),
                                              name_1,
                                              description_2,
                                              assignedItems_3,
                                              identifier_4,
                                              hash);
            item.AddToDatabase();
            return item;
        }

        /// <summary>
        /// Builds an object from the raw attribute strings of one record, taken by position. Each
        /// attribute that fails to parse is reported through Messages.Handle as an error with the
        /// record id, replaced by a Null entry, and clears the success flag. The object is still
        /// constructed through the public constructor and returned alongside that flag.
        /// </summary>
        public static (bool convert, IfcBase ifcBase) TryPresentationLayerAssignmentFromIfcString(IfcDatabase database,
                                              IfcId id,
                                              QGuid guid,
                                              List<string> data)
        {
            var sucess = true;
            // Missing trailing positions are read as "$", the STEP notation for an unset
            // attribute. For example, a record with two strings takes AssignedItems and Identifier
            // from "$".
            var text = 0 < data.Count ? data[0] : "$";
            if (false == ImportIO.TryFromIfcString(text, out Entry<IfcId> name_1)) // Optional IfcLabel
            {
                sucess = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerAssignment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = 1 < data.Count ? data[1] : "$";
            if (false == ImportIO.TryFromIfcString(text, out Entry<IfcId> description_2)) // Optional IfcText
            {
                sucess = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerAssignment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = 2 < data.Count ? data[2] : "$";
            // AssignedItems goes through the select parser together with the database, unlike the
            // single-id fields. On failure it falls back to an empty collection rather than null.
            if (false == ImportIO.TrySelectFromIfcString(text, database, out Entry<ReadOnlyCollection<IfcId>> assignedItems_3)) // IfcBase
            {
                sucess = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerAssignment " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + text);
                assignedItems_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            text = 3 < data.Count ? data[3] : "$";
            if (false == ImportIO.TryFromIfcString(text, out Entry<IfcId> identifier_4)) // Optional IfcIdentifier
            {
                sucess = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerAssignment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
                identifier_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (sucess, new IfcPresentationLayerAssignment(database, id, name_1, description_2, assignedItems_3, identifier_4));
        }

        /// <summary>
        /// Writes the id text, then "= IFCPRESENTATIONLAYERASSIGNMENT(", then the four attributes
        /// in the order the parser reads them, each rendered through SelectToIfcString with this
        /// object's Database.
        /// </summary>
        public override string ToString() => IfcId.ToIfcString() + "= IFCPRESENTATIONLAYERASSIGNMENT(" +
                  Name.SelectToIfcString(Database) + "," +
                  Description.SelectToIfcString(Database) + "," +
                  AssignedItems.SelectToIfcString(Database) + "," +
                  Identifier.SelectToIfcString(Database) +
            ");";

        /// <summary>
        /// Yields each single-id field only when its entry holds a value and the id is not null,
        /// then every non-null id in AssignedItems. Unset or Null entries contribute nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Name.Data == DataEntry.Value)
            {
                var value = Name.Value;
                if (false == value.IsNull)
                    yield return Name.Value;
            }
            if (Description.Data == DataEntry.Value)
            {
                var value = Description.Value;
                if (false == value.IsNull)
                    yield return Description.Value;
            }
            if (AssignedItems.Data == DataEntry.Value)
            {
                if (AssignedItems.Value != null)
                    foreach (var id in AssignedItems.Value.Where(id => false == id.IsNull))
                        yield return id;
            }
            if (Identifier.Data == DataEntry.Value)
            {
                var value = Identifier.Value;
                if (false == value.IsNull)
                    yield return Identifier.Value;
            }
        }

        /// <summary>
        /// Recreates this object in other, with its own id and every id-valued field translated
        /// through map. The new object goes through the public constructor, so it calls
        /// AddToDatabase on other, and nothing is returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map,
                                       IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            var description_2 = Description.IfcIdCopy(map);
            var assignedItems_3 = AssignedItems.IfcIdCopy(map);
            var identifier_4 = Identifier.IfcIdCopy(map);
            new IfcPresentationLayerAssignment(other, id, name_1, description_2, assignedItems_3, identifier_4);
        }

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcPresentationLayerAssignment other)
            {
                // The is test also accepts IfcPresentationLayerWithStyle instances. This check
                // rejects them, because their ClassId differs, so a derived object does not equal
                // a plain assignment with the same four fields.
                if (IfcClassId.IfcPresentationLayerAssignment == other.ClassId())
                {
                    if (Name == other.Name)
                    {
                        if (Description == other.Description)
                        {
                            // AssignedItems is compared with the EXPRESS set helper, matching its
                            // SET declaration, whereas the single-id entries use ==.
                            if (AssignedItems.ContentEqualsExpressSet(other.AssignedItems))
                            {
                                if (Identifier == other.Identifier)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Feeds the four fields into a Crc32 in declaration order, using the set variant for
        /// AssignedItems. Spawn hands this hash to the duplicate lookup together with the probe, so
        /// keep the fields fed here in step with those compared in SameContent.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_1,
                                              Entry<IfcId> description_2,
                                              Entry<ReadOnlyCollection<IfcId>> assignedItems_3,
                                              Entry<IfcId> identifier_4)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_1);
            ImportIO.Add(crc, description_2);
            ImportExtensions.AddExpressSet(crc, assignedItems_3);
            ImportIO.Add(crc, identifier_4);
            return crc.Inverse;
        }
        /// <summary>
        /// Reports this object as an add-on of each non-null id in AssignedItems. It reports
        /// nothing when the entry is unset or holds no collection.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (AssignedItems.Data == DataEntry.Value)
                if (AssignedItems.Value != null)
                    return AssignedItems.Value.Where(id => false == id.IsNull);
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Hash that follows references into Database. With callAsAddOn true, the AssignedItems set
        /// is left out, so the hash does not fold in the items the object hangs off. Last, the hash
        /// of the add-on list stored under this object's own IfcId is mixed in; that list is null
        /// when addOns is null or has no entry.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            if (false == callAsAddOn)
                ImportDeepComparison.AddDeepHashExpressSet(crc, Database, AssignedItems, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Identifier, addOns);
            var addOnIds = addOns != null && addOns.TryGetValue(IfcId, out var ids) ? ids : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Mirrors DeepHash field for field, including the AssignedItems skip when callAsAddOn is
        /// true. It ends by comparing the add-on lists each side finds under its own IfcId in its
        /// own dictionary; either list may be null.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
                                        IIfcBase item,
                                        Dictionary<IfcId, List<IfcId>> itemAddOns,
                                        bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcPresentationLayerAssignment other))
                return false;
            if (IfcClassId.IfcPresentationLayerAssignment != other.ClassId())
                return false;
            if (false == ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (false == ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;
            if (!callAsAddOn && !ImportDeepComparison.DeepEqualsExpressSet(Database, AssignedItems, thisAddOns, other.Database, other.AssignedItems, itemAddOns))
                return false;
            if (false == ImportDeepComparison.DeepEquals(Database, Identifier, thisAddOns, other.Database, other.Identifier, itemAddOns))
                return false;
            var thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisIds) ? thisIds : null;
            var itemAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemIds) ? itemIds : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, other.Database, itemAddOnIds, itemAddOns, true);
        }
    }
}
