/*
 * Models an IFC4 transport element held in an IfcDatabase, with a guid, seven Entry<IfcId>
 * references and a predefined-type enum entry. Objects arrive through the public constructor,
 * which hashes the content and registers itself, through Spawn for fresh ids, or through
 * TryTransportElementFromIfcString when reading positional attribute strings. ToString writes the
 * same attributes back in that order. AddCopyTo and SpawnDeepCopyTo move an element into another
 * database, the latter reusing a deep-equal existing item when one is found. SameData and
 * SameContent compare references as stored, while DeepHash and DeepEquals follow them through the
 * database and include add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// PredefinedType is readonly, so changes such as new geometry are made by building another
    /// instance (see UpdateWithGeometry) rather than by editing this one.
    /// </summary>
    public sealed class IfcTransportElement : IfcElement
    {
        /// <summary>
        /// Entry pairs a Data state with a Value; the hash and deep-hash code read Value only when
        /// Data is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcTransportElementTypeEnum> PredefinedType;

        public override IfcClassId ClassId() => IfcClassId.IfcTransportElement;

        /// <summary>
        /// Hashes attributes 3 to 9 (not the guid or owner history), passes the hash to the private
        /// constructor, then calls AddToDatabase, so every object built this way is registered in
        /// the given database.
        /// </summary>
        public IfcTransportElement(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcTransportElementTypeEnum> predefinedType_9)
        : this(
            database,
            id,
            globalId_1,
            ownerHistory_2,
            name_3,
            description_4,
            objectType_5,
            objectPlacement_6,
            representation_7,
            tag_8,
            predefinedType_9,
            ComputeContentHash(
                name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                tag_8,
                predefinedType_9)) =>
            AddToDatabase();

        /// <summary>
        /// Takes a precomputed hash and does not register the object; SpawnDeepCopyTo relies on
        /// this to build an unregistered probe with a null database and to add the real copy only
        /// after the reuse check.
        /// </summary>
        private IfcTransportElement(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcTransportElementTypeEnum> predefinedType_9,
            uint contentHash)
        : base(
            database,
            id,
            globalId_1,
            ownerHistory_2,
            name_3,
            description_4,
            objectType_5,
            objectPlacement_6,
            representation_7,
            tag_8,
            contentHash) =>
            PredefinedType = predefinedType_9;

        /// <summary>
        /// The new id is one above the database's current maximum, e.g. a maximum of 41 gives id
        /// 42.
        /// </summary>
        public static IfcTransportElement Spawn(
            IfcDatabase db,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcTransportElementTypeEnum> predefinedType_9)
        {
            // A guid already known to the database stops creation before any object is built.
            if(db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new System.Exception(
                    "IfcTransportElement.Spawn : database already contains guid " +
                        globalId_1.IfcGuid);
            }
            return new IfcTransportElement(
                db,
                new IfcId(db.MaxIfcId() + 1),
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                tag_8,
                predefinedType_9);
        }

        /// <summary>
        /// Index 0 of data is the guid, already parsed by the caller into globalId_1, so attributes
        /// are read from index 1 to 8. Positions past the end of data are read as "$"; with five
        /// entries, indices 5 to 8 all become "$".
        /// </summary>
        public static (bool, IfcBase) TryTransportElementFromIfcString(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            List<string> data)
        {
            // Failures do not stop parsing: every field is tried and reported, and __ok only
            // records whether any failed.
            bool __ok = true;
            string __value;

            __value =  1 < data.Count ? data[ 1] : "$";
            if (!ImportIO.TryFromIfcString( __value, out Entry<IfcId> ownerHistory_p))
            {
                __ok = false;
                Obtevia.Messages.Handle(
                    Messages.Type.Error,
                    "IfcTransportElement " +
                        ImportIO.ToIfcString(id) +
                        " : Cannot parse Entry<IfcId> from " + __value);
                // A field that fails to parse falls back to a Null entry so the object can still
                // be built.
                ownerHistory_p = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            __value =  2 < data.Count ? data[ 2] : "$";
            if (!ImportIO.TryFromIfcString( __value, out Entry<IfcId> name_p))
            {
                __ok = false;
                Obtevia.Messages.Handle(
                    Messages.Type.Error,
                    "IfcTransportElement " +
                        ImportIO.ToIfcString(id) +
                        " : Cannot parse Entry<IfcId> from " + __value);
                name_p = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            __value =  3 < data.Count ? data[ 3] : "$";
            if (!ImportIO.TryFromIfcString( __value, out Entry<IfcId> description_p))
            {
                __ok = false;
                Obtevia.Messages.Handle(
                    Messages.Type.Error,
                    "IfcTransportElement " +
                        ImportIO.ToIfcString(id) +
                        " : Cannot parse Entry<IfcId> from " + __value);
                description_p = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            __value =  4 < data.Count ? data[ 4] : "$";
            if (!ImportIO.TryFromIfcString( __value, out Entry<IfcId> objectType_p))
            {
                __ok = false;
                Obtevia.Messages.Handle(
                    Messages.Type.Error,
                    "IfcTransportElement " +
                        ImportIO.ToIfcString(id) +
                        " : Cannot parse Entry<IfcId> from " + __value);
                objectType_p = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            __value =  5 < data.Count ? data[ 5] : "$";
            if (!ImportIO.TryFromIfcString( __value, out Entry<IfcId> objectPlacement_p))
            {
                __ok = false;
                Obtevia.Messages.Handle(
                    Messages.Type.Error,
                    "IfcTransportElement " +
                        ImportIO.ToIfcString(id) +
                        " : Cannot parse Entry<IfcId> from " + __value);
                objectPlacement_p = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            __value =  6 < data.Count ? data[ 6] : "$";
            if (!ImportIO.TryFromIfcString( __value, out Entry<IfcId> representation_p))
            {
                __ok = false;
                Obtevia.Messages.Handle(
                    Messages.Type.Error,
                    "IfcTransportElement " +
                        ImportIO.ToIfcString(id) +
                        " : Cannot parse Entry<IfcId> from " + __value);
                representation_p = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            __value =  7 < data.Count ? data[ 7] : "$";
            if (!ImportIO.TryFromIfcString( __value, out Entry<IfcId> tag_p))
            {
                __ok = false;
                Obtevia.Messages.Handle(
                    Messages.Type.Error,
                    "IfcTransportElement " +
                        ImportIO.ToIfcString(id) +
                        " : Cannot parse Entry<IfcId> from " + __value);
                tag_p = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            __value =  8 < data.Count ? data[ 8] : "$";
            if (!ImportIO.TryFromIfcString( __value, out Entry<IfcTransportElementTypeEnum> predefinedType_p))
            {
                __ok = false;
                Obtevia.Messages.Handle(
                    Messages.Type.Error,
                    "IfcTransportElement " +
                        ImportIO.ToIfcString(id) +
                        " : Cannot parse Entry<Ifc4.IfcTransportElementTypeEnum> from " + __value);
                // The enum fallback uses the NULL member together with DataEntry.Null.
                predefinedType_p = new Entry<IfcTransportElementTypeEnum>(DataEntry.Null, IfcTransportElementTypeEnum.NULL);
            }

            // Built with the public constructor, so the element is added to the database even when
            // the flag is false.
            return (
                __ok,
                new IfcTransportElement(
                    database,
                    id,
                    globalId_1,
                    ownerHistory_p,
                    name_p,
                    description_p,
                    objectType_p,
                    objectPlacement_p,
                    representation_p,
                    tag_p,
                    predefinedType_p));
        }

        /// <summary>
        /// Writes the attributes in the same positional order the parser reads them. Name,
        /// Description, ObjectType and Tag go through SelectToIfcString, which is given the
        /// database, while the other references are written from the entry alone.
        /// </summary>
        public override string ToString() =>
              ImportIO.ToIfcString(IfcId) + "= IFCTRANSPORTELEMENT(" +
            global::ImportIO.ToIfcString(GlobalId) + "," +
            ImportIO.ToIfcString(OwnerHistory) + "," +
            ImportIO.SelectToIfcString(Name, Database) + "," +
            ImportIO.SelectToIfcString(Description, Database) + "," +
            ImportIO.SelectToIfcString(ObjectType, Database) + "," +
            ImportIO.ToIfcString(ObjectPlacement) + "," +
            ImportIO.ToIfcString(Representation) + "," +
            ImportIO.SelectToIfcString(Tag, Database) + "," +
            ImportIO.ToIfcString(PredefinedType) +
                ");";

        /// <summary>
        /// Keeps the id, guid and every other field. A null id becomes a Null entry, anything else
        /// a Value entry. The public constructor recomputes the content hash and registers the
        /// result. The first parameter is the representation, but it lands in the seventh
        /// attribute.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) =>
            new IfcTransportElement(
                Database,
                IfcId,
                GlobalId,
                OwnerHistory,
                Name,
                Description,
                ObjectType,
                new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
                new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
                Tag,
                PredefinedType);

        /// <summary>
        /// PredefinedType is an enum, so this type adds no references beyond those the base class
        /// reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Id references are translated through map into the target's ids; GlobalId and
        /// PredefinedType are copied unchanged. The new object registers itself in other through
        /// the public constructor.
        /// </summary>
        public override void AddCopyTo(
            Dictionary<IfcId, IfcId> map,
            IfcDatabase other)
        {
            IfcId ifcIdNew = SharedExtensions.IfcIdCopy(IfcId, map);

            var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var name_3 = ImportExtensions.IfcIdCopy(Name, map);
            var description_4 = ImportExtensions.IfcIdCopy(Description, map);
            var objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
            var objectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
            var representation_7 = ImportExtensions.IfcIdCopy(Representation, map);
            var tag_8 = ImportExtensions.IfcIdCopy(Tag, map);

            var ifcItemNew = new IfcTransportElement(
                other,
                ifcIdNew,
                GlobalId,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                tag_8,
                PredefinedType);
        }

        public override void SpawnDeepCopyTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // map acts as a record of elements already copied, so an element reached again through
            // another path is not copied twice.
            if(!map.ContainsKey(IfcId))
            {
                // Referenced items are spawned first, depth first, so their target ids are known
                // before this element's hash and reuse check.
                var ownerHistory_2 = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
                var name_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
                var description_4 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
                var objectType_5 = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
                var objectPlacement_6 = ImportExtensions.IfcIdSpawn(ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
                var representation_7 = ImportExtensions.IfcIdSpawn(Representation, Database, thisAddOns, target, targetAddOns, map);
                var tag_8 = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
                // Reuses the source guid unless the target already holds it, in which case the
                // target spawns a new one.
                QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue
                    ? target.SpawnGuid() : GlobalId;
                // Hashed over the translated references, so it matches the hash the copy would
                // have in the target.
                uint contentHash = ComputeContentHash(
                    name_3,
                    description_4,
                    objectType_5,
                    objectPlacement_6,
                    representation_7,
                    tag_8,
                    PredefinedType);
                // The probe has no database and a null id and is never registered; it exists only
                // so the target can report candidate items with matching content.
                var existingItems = target.ExistingIfcId(
                    new IfcTransportElement(
                        null,
                        IfcId.Null,
                        globalId_1,
                        ownerHistory_2,
                        name_3,
                        description_4,
                        objectType_5,
                        objectPlacement_6,
                        representation_7,
                        tag_8,
                        PredefinedType,
                        contentHash));
                if(existingItems != null)
                {
                    // Candidates are tried in ascending id order, so when several match, the
                    // lowest id is reused consistently.
                    foreach(var ifcIdExisting in existingItems.OrderBy(x => x.Id))
                    {
                        var item = (IfcTransportElement)target.GetObject(ifcIdExisting);

                        // Deep equality ignores guid and owner history, so an item with a
                        // different guid can still be reused. When it is reused, this element's
                        // add-ons are not spawned.
                        if(DeepEquals(thisAddOns, item, targetAddOns, false))
                        {
                            map.Add(IfcId, ifcIdExisting);
                            return;
                        }
                    }
                }
                // A new item gets the target's maximum id plus one and the hash already computed
                // for the probe.
                var ifcItemNew = new IfcTransportElement(
                    target,
                    new IfcId(target.MaxIfcId() + 1),
                    globalId_1,
                    ownerHistory_2,
                    name_3,
                    description_4,
                    objectType_5,
                    objectPlacement_6,
                    representation_7,
                    tag_8,
                    PredefinedType,
                    contentHash);
                // Needed because the private constructor does not register; the map entry follows
                // so it points at an object already in the target.
                ifcItemNew.AddToDatabase();
                map.Add(IfcId, ifcItemNew.IfcId);
                // Add-on ids are resolved in the source database, entries that resolve to null are
                // skipped, and each remaining add-on is hooked to the new id in the target.
                if(thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns))
                {
                    if(addOns != null)
                    {
                        foreach(var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcItemNew.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing; AddOnTo returns no hooks for this type.
        /// </summary>
        public override void SpawnAddOnTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns,
            IfcId hookId)
        {
        }

        /// <summary>
        /// Adds guid and owner-history checks to SameContent; entries are compared as stored
        /// values, without loading the referenced objects.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if(item != null && item is IfcTransportElement a &&
                GlobalId == a.GlobalId &&
                OwnerHistory == a.OwnerHistory
            )
                return SameContent(a);
            return false;
        }

        /// <summary>
        /// Compares exactly the fields that ComputeContentHash covers, so equal content always
        /// gives equal hashes.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if(item != null && item is IfcTransportElement a &&
                Name == a.Name &&
                Description == a.Description &&
                ObjectType == a.ObjectType &&
                ObjectPlacement == a.ObjectPlacement &&
                Representation == a.Representation &&
                Tag == a.Tag &&
                PredefinedType == a.PredefinedType
            )
                return true;
            return false;
        }

        /// <summary>
        /// The order of the Add calls is part of the hash and must stay in step with DeepHash and
        /// SameContent.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcTransportElementTypeEnum> predefinedType_9)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            // The Data state byte is always added, and the enum value only for DataEntry.Value, so
            // two Null entries hash alike whatever their stored Value.
            crc.Add((byte)predefinedType_9.Data);
            if(predefinedType_9.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// An empty result means this element is never an add-on hooked to another item.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Uses the same fields and order as ComputeContentHash, but each reference contributes the
        /// deep hash of its target rather than its id. The element's own add-on set, or null when
        /// addOns is null or lacks this id, is hashed last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if(PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            var myAddOn = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> a)) ? a : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOn, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Returns false at the first difference: type, then each reference compared by content
        /// across the two databases, then the enum entry, then the add-on sets. Guid and owner
        /// history are not compared.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn)
        {
            if(item == null)
                return false;
            if(!(item is IfcTransportElement theItem))
                return false;
            if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, theItem.Database, theItem.Name, itemAddOns))
                return false;
            if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, theItem.Database, theItem.Description, itemAddOns))
                return false;
            if(!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, theItem.Database, theItem.ObjectType, itemAddOns))
                return false;
            if(!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, theItem.Database, theItem.ObjectPlacement, itemAddOns))
                return false;
            if(!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, theItem.Database, theItem.Representation, itemAddOns))
                return false;
            if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, theItem.Database, theItem.Tag, itemAddOns))
                return false;
            if(PredefinedType != theItem.PredefinedType)
                return false;
            // An element with no entry in its add-on map, or a null map, is compared with a null
            // add-on list.
            var thisAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> a)) ? a : null;
            var itemAddOn = (itemAddOns != null && itemAddOns.TryGetValue(theItem.IfcId, out List<IfcId> b)) ? b : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, theItem.Database, itemAddOn, itemAddOns, true);
        }
    }
}
