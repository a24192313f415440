/*
 * Defines a concrete resource entity with no attributes of its own beyond those inherited from
 * IfcConstructionResource and its bases. It supplies creation, text import and export, copying and
 * comparison for that entity. Instances come from Spawn (next free id, after checking the global
 * id is unused), from the positional argument parser, or from AddCopyTo into another database, and
 * every path goes through the public constructor, which hashes the content and then registers the
 * object. SameData and SameContent compare stored references directly, while DeepHash and
 * DeepEquals follow references through ImportDeepComparison and include add-on entities keyed by
 * this entity's id.
 */
using NotIfc.Ifc2x3;
using Obtevia;
using System.Collections.Generic;
using System;
using System.Linq;
namespace NotIfc
{
    namespace Ifc2x3
    {
        public sealed class IfcConstructionProductResource : IfcConstructionResource
        {
            #region constructors
            /// <summary>
            /// Returns the class tag; type queries such as GetAllEntitiesOfType in
            /// IfcControl.Controls rely on it.
            /// </summary>
            public override IfcClassId ClassId()
            {
                return IfcClassId.IfcConstructionProductResource;
            }
            /// <summary>
            /// Chaining to the private constructor lets the content hash be computed from the
            /// arguments before any base constructor runs. AddToDatabase is called only after every
            /// base has assigned its fields, so the database never receives a half-built object.
            /// </summary>
            public IfcConstructionProductResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> resourceIdentifier_6, Entry<IfcId> resourceGroup_7, Entry<IfcResourceConsumptionEnum> resourceConsumption_8, Entry<IfcId> baseQuantity_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9, ComputeContentHash(name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9))
            {
                AddToDatabase();
            }
            /// <summary>
            /// Does not register the object; it only forwards the precomputed hash to the base
            /// chain, and here it is reached only through the public constructor.
            /// </summary>
            private IfcConstructionProductResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> resourceIdentifier_6, Entry<IfcId> resourceGroup_7, Entry<IfcResourceConsumptionEnum> resourceConsumption_8, Entry<IfcId> baseQuantity_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9, contentHash)
            {
            }
            /// <summary>
            /// Unlike IfcContextDependentUnit.Spawn, this does not look for an existing entity with
            /// equal content. Identity rests on the global id, so a duplicate guid throws, and
            /// otherwise the new id is one past the current maximum: if MaxIfcId() returns 41, the
            /// new entity gets 42.
            /// </summary>
            public static IfcConstructionProductResource Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> resourceIdentifier_6, Entry<IfcId> resourceGroup_7, Entry<IfcResourceConsumptionEnum> resourceConsumption_8, Entry<IfcId> baseQuantity_9)
            {
                // Check the guid before allocating an id, so a failed call leaves the database
                // unchanged.
                if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcConstructionProductResource.Spawn : database already contains guid " + globalId_1.IfcGuid); }
                return new IfcConstructionProductResource(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9)
                ;
            }
            /// <summary>
            /// Position 0 of data holds the global id, which the caller has already parsed into
            /// globalId_1, so attribute parsing starts at index 1. Each argument that fails to
            /// parse is logged as a warning and replaced by a null entry. The entity is then built
            /// and registered anyway, and the returned flag is false if any argument failed.
            /// </summary>
            public static (bool, IfcBase) TryConstructionProductResourceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
            {
                var parseArgumentSuccesful = true;
                // A short argument list does not throw: a missing position is parsed as "$", the
                // unset marker, so trailing attributes simply come out unset.
                var s = (1 < data.Count) ? data[1] : "$";
                if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
                {
                    parseArgumentSuccesful = false;
                    Messages.Handle(Obtevia.Messages.Type.Warning, "IfcConstructionProductResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                    // The fallback keeps the constructor's inputs well formed, so one bad argument
                    // does not prevent the entity from being created.
                    ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                s = (2 < data.Count) ? data[2] : "$";
                if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
                {
                    parseArgumentSuccesful = false;
                    Messages.Handle(Obtevia.Messages.Type.Warning, "IfcConstructionProductResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                    name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                s = (3 < data.Count) ? data[3] : "$";
                if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
                {
                    parseArgumentSuccesful = false;
                    Messages.Handle(Obtevia.Messages.Type.Warning, "IfcConstructionProductResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                    description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                s = (4 < data.Count) ? data[4] : "$";
                if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
                {
                    parseArgumentSuccesful = false;
                    Messages.Handle(Obtevia.Messages.Type.Warning, "IfcConstructionProductResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                    objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                s = (5 < data.Count) ? data[5] : "$";
                if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> resourceIdentifier_6))
                {
                    parseArgumentSuccesful = false;
                    Messages.Handle(Obtevia.Messages.Type.Warning, "IfcConstructionProductResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                    resourceIdentifier_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                s = (6 < data.Count) ? data[6] : "$";
                if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> resourceGroup_7))
                {
                    parseArgumentSuccesful = false;
                    Messages.Handle(Obtevia.Messages.Type.Warning, "IfcConstructionProductResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                    resourceGroup_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                s = (7 < data.Count) ? data[7] : "$";
                // The consumption attribute is an enumeration, not a reference, so it goes through
                // the enum overload, and its fallback uses IfcResourceConsumptionEnum.NULL in
                // place of IfcId.Null.
                if (!ImportIO.TryFromIfcString(s, out Entry<IfcResourceConsumptionEnum> resourceConsumption_8))
                {
                    parseArgumentSuccesful = false;
                    Messages.Handle(Obtevia.Messages.Type.Warning, "IfcConstructionProductResource " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcResourceConsumptionEnum> from " + s);
                    resourceConsumption_8 = new Entry<IfcResourceConsumptionEnum>(DataEntry.Null, IfcResourceConsumptionEnum.NULL);
                }
                s = (8 < data.Count) ? data[8] : "$";
                if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> baseQuantity_9))
                {
                    parseArgumentSuccesful = false;
                    Messages.Handle(Obtevia.Messages.Type.Warning, "IfcConstructionProductResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                    baseQuantity_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                // The public constructor registers the entity under the given id even when the
                // flag is false; the caller decides what to do with a partly parsed entity.
                return (parseArgumentSuccesful, new IfcConstructionProductResource(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9));
            }
            #endregion
            #region text_exchange
            /// <summary>
            /// Name, Description, ObjectType, ResourceIdentifier and ResourceGroup are written
            /// through SelectToIfcString with the database, because their ids refer to stored
            /// values held there. OwnerHistory, ResourceConsumption and BaseQuantity are written
            /// from the entry alone.
            /// </summary>
            public override string ToString()
            {
                return this.IfcId.ToIfcString() + "= IFCCONSTRUCTIONPRODUCTRESOURCE(" +
                GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ResourceIdentifier.SelectToIfcString(Database) + "," + ResourceGroup.SelectToIfcString(Database) + "," + ResourceConsumption.ToIfcString() + "," + BaseQuantity.ToIfcString() + ");";
            }
            #endregion
            #region IIfcBase_functions
            /// <summary>
            /// No attributes are added at this level, so the referenced ids are exactly those
            /// collected by IfcConstructionResource and its bases.
            /// </summary>
            public override IEnumerable<IfcId> ReferencedIfcIds()
            {
                return base.ReferencedIfcIds();
            }
            /// <summary>
            /// Every reference attribute is translated through map by IfcIdCopy, so links point at
            /// the copies in other. GlobalId and the ResourceConsumption enum carry no ids and are
            /// passed through unchanged. The constructor call itself registers the copy in other.
            /// </summary>
            public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
            {
                var idN = this.IfcId.IfcIdCopy(map);
                var a1N = OwnerHistory.IfcIdCopy(map);
                var a2N = Name.IfcIdCopy(map);
                var a3N = Description.IfcIdCopy(map);
                var a4N = ObjectType.IfcIdCopy(map);
                var a5N = ResourceIdentifier.IfcIdCopy(map);
                var a6N = ResourceGroup.IfcIdCopy(map);
                var a8N = BaseQuantity.IfcIdCopy(map);
                new IfcConstructionProductResource(other, idN, GlobalId, a1N, a2N, a3N, a4N, a5N, a6N, ResourceConsumption, a8N);
            }
            /// <summary>
            /// Layers the identity fields GlobalId and OwnerHistory on top of SameContent, so
            /// entities that differ only in guid or owner history compare as different here.
            /// </summary>
            public override bool SameData(IIfcBase item)    // Determines if the data of two entities with the same IfcId are the same.
            {
                if (item is IfcConstructionProductResource item2)
                {
                    if (GlobalId != item2.GlobalId) { return false; }
                    if (OwnerHistory != item2.OwnerHistory) { return false; }
                    return SameContent(item);
                }
                return false;
            }
            /// <summary>
            /// Compares exactly the seven attributes that feed ComputeContentHash and leaves out
            /// GlobalId and OwnerHistory. Two entities that pass this check therefore share a
            /// content hash.
            /// </summary>
            public override bool SameContent(IIfcBase item)
            {
                if (item is IfcConstructionProductResource item2)
                {
                    if (Name != item2.Name) { return false; }
                    if (Description != item2.Description) { return false; }
                    if (ObjectType != item2.ObjectType) { return false; }
                    if (ResourceIdentifier != item2.ResourceIdentifier) { return false; }
                    if (ResourceGroup != item2.ResourceGroup) { return false; }
                    if (ResourceConsumption != item2.ResourceConsumption) { return false; }
                    if (BaseQuantity != item2.BaseQuantity) { return false; }
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Attributes are added in constructor order. Reordering these calls changes every
            /// stored hash, so it must stay in step with SameContent.
            /// </summary>
            private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> resourceIdentifier_6, Entry<IfcId> resourceGroup_7, Entry<IfcResourceConsumptionEnum> resourceConsumption_8, Entry<IfcId> baseQuantity_9)
            {
                Crc32 crc32 = new Crc32();
                crc32.Add(name_3);
                crc32.Add(description_4);
                crc32.Add(objectType_5);
                crc32.Add(resourceIdentifier_6);
                crc32.Add(resourceGroup_7);
                // The entry state byte goes in before the value, and the value is added only when
                // one is present. An unset entry and a set one therefore hash differently, even
                // though NULL has an enum value of its own.
                crc32.Add((byte)resourceConsumption_8.Data);
                if (resourceConsumption_8.Data == DataEntry.Value) { crc32.Add((byte)resourceConsumption_8.Value); }
                crc32.Add(baseQuantity_9);
                return crc32.Inverse;
            }
            /// <summary>
            /// This entity is never an add-on attached to another entity.
            /// </summary>
            public override IEnumerable<IfcId> AddOnTo()
            {
                return Enumerable.Empty<IfcId>();
            }
            /// <summary>
            /// Referenced attributes are hashed by the content they lead to, not by their id
            /// numbers, so equal structures in databases with different numbering produce equal
            /// hashes. The enum is hashed inline the same way as in ComputeContentHash, and the
            /// hash of this id's add-on list is mixed in last.
            /// </summary>
            public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
            {
                var crc32 = new Crc32();
                ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
                ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
                ImportDeepComparison.AddDeepHash(crc32, Database, ObjectType, addOns);
                ImportDeepComparison.AddDeepHash(crc32, Database, ResourceIdentifier, addOns);
                ImportDeepComparison.AddDeepHash(crc32, Database, ResourceGroup, addOns);
                crc32.Add((byte)ResourceConsumption.Data);
                if (ResourceConsumption.Data == DataEntry.Value) { crc32.Add((byte)ResourceConsumption.Value); }
                ImportDeepComparison.AddDeepHash(crc32, Database, BaseQuantity, addOns);
                // When addOns is null or holds no entry for this id, null is passed on as the
                // add-on list.
                var addOnsToDeepHash = (addOns != null && addOns.TryGetValue(this.IfcId, out var value)) ? value : null;
                crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsToDeepHash, addOns, true));
                return crc32.Inverse;
            }
            /// <summary>
            /// Checks the same attributes in the same order as DeepHash, so deep-equal entities
            /// hash equally. Each side resolves its references in its own database, and each side's
            /// add-ons are looked up in its own dictionary under its own id.
            /// </summary>
            public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
            {
                if (item == null) { return false; }
                if (!(item is IfcConstructionProductResource item2)) { return false; }
                if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item2.Database, item2.Name, itemAddOns)) { return false; }
                if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item2.Database, item2.Description, itemAddOns)) { return false; }
                if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, item2.Database, item2.ObjectType, itemAddOns)) { return false; }
                if (!ImportDeepComparison.DeepEquals(Database, ResourceIdentifier, thisAddOns, item2.Database, item2.ResourceIdentifier, itemAddOns)) { return false; }
                if (!ImportDeepComparison.DeepEquals(Database, ResourceGroup, thisAddOns, item2.Database, item2.ResourceGroup, itemAddOns)) { return false; }
                if (ResourceConsumption != item2.ResourceConsumption) { return false; }
                if (!ImportDeepComparison.DeepEquals(Database, BaseQuantity, thisAddOns, item2.Database, item2.BaseQuantity, itemAddOns)) { return false; }
                var addOnsToDeepHash = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var value)) ? value : null;
                var item2AddOnsToDeepHash = (itemAddOns != null && itemAddOns.TryGetValue(item2.IfcId, out var value2)) ? value2 : null;
                return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsToDeepHash, thisAddOns, item2.Database, item2AddOnsToDeepHash, itemAddOns, true);
            }
            #endregion
        }
    }
}
