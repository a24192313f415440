/*
 * Extends the presentation layer record with three optional LOGICAL flags and a list of style ids,
 * keeping the four inherited attributes first. Creation follows the same two paths as the base.
 * The public constructor hashes all eight fields and calls AddToDatabase, while Spawn reuses the
 * lowest-id object whose content already matches. Parsing, serialisation, hashing, comparison and
 * the reference walk all take the inherited fields first, then the flags, then LayerStyles. The
 * flags carry no ids, so copying passes them through unchanged and deep comparison treats them as
 * plain values.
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
    /// Sealed, so the ClassId of every instance is IfcPresentationLayerWithStyle. The base
    /// SameContent relies on that value to keep these objects from matching plain assignments.
    /// </summary>
    public sealed class IfcPresentationLayerWithStyle : IfcPresentationLayerAssignment
    {
        /// <summary>
        /// A failed parse leaves a Null entry holding LOGICAL.NULL. The flags are compared and
        /// hashed as plain values.
        /// </summary>
        public readonly Entry<LOGICAL> LayerOn; /* Optional : IfcBoolean */
        public readonly Entry<LOGICAL> LayerFrozen; /* Optional : IfcBoolean */
        public readonly Entry<LOGICAL> LayerBlocked; /* Optional : IfcBoolean */
        /// <summary>
        /// Unlike AssignedItems, these ids are not reported by AddOnTo, so DeepHash and DeepEquals
        /// include them even when callAsAddOn is true.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> LayerStyles; /* Optional : LIST OF IfcPresentationStyle */

        public override IfcClassId ClassId() => IfcClassId.IfcPresentationLayerWithStyle;

        /// <summary>
        /// Hashes all eight fields, chains to the private constructor, and calls AddToDatabase once
        /// every field is assigned. It avoids the base public constructor, which would call
        /// AddToDatabase with a hash of only four fields.
        /// </summary>
        public IfcPresentationLayerWithStyle(IfcDatabase database,
                                             IfcId id,
                                              Entry<IfcId> name_1,
                                              Entry<IfcId> description_2,
                                              Entry<ReadOnlyCollection<IfcId>> assignedItems_3,
                                              Entry<IfcId> identifier_4,
                                              Entry<LOGICAL> layerOn_5,
                                              Entry<LOGICAL> layerFrozen_6,
                                              Entry<LOGICAL> layerBlocked_7,
                                              Entry<ReadOnlyCollection<IfcId>> layerStyles_8)
            : this(database, id, name_1, description_2, assignedItems_3, identifier_4, layerOn_5, layerFrozen_6, layerBlocked_7, layerStyles_8, ComputeContentHash(name_1, description_2, assignedItems_3, identifier_4, layerOn_5, layerFrozen_6, layerBlocked_7, layerStyles_8)) => AddToDatabase();

        /// <summary>
        /// Passes the hash to the base protected constructor, which does not call AddToDatabase. As
        /// a result, an object is added only through the public constructor or Spawn.
        /// </summary>
        IfcPresentationLayerWithStyle(IfcDatabase database,
                                             IfcId id,
                                              Entry<IfcId> name_1,
                                              Entry<IfcId> description_2,
                                              Entry<ReadOnlyCollection<IfcId>> assignedItems_3,
                                              Entry<IfcId> identifier_4,
                                              Entry<LOGICAL> layerOn_5,
                                              Entry<LOGICAL> layerFrozen_6,
                                              Entry<LOGICAL> layerBlocked_7,
                                              Entry<ReadOnlyCollection<IfcId>> layerStyles_8,
                                              uint contentHash)
            : base(database, id, name_1, description_2, assignedItems_3, identifier_4, contentHash)
        {
            LayerOn = layerOn_5;
            LayerFrozen = layerFrozen_6;
            LayerBlocked = layerBlocked_7;
            LayerStyles = layerStyles_8;
        }

        /// <summary>
        /// Same lookup-then-create logic as the base Spawn, using the eight-field hash and probe.
        /// For example, matching objects 7 and 9 yield object 7. With no match and a highest id of
        /// 100, a new object with id 101 is created and added.
        /// </summary>
        public static IfcPresentationLayerWithStyle Spawn(IfcDatabase db,
                                             Entry<IfcId> name_1,
                                              Entry<IfcId> description_2,
                                              Entry<ReadOnlyCollection<IfcId>> assignedItems_3,
                                              Entry<IfcId> identifier_4,
                                              Entry<LOGICAL> layerOn_5,
                                              Entry<LOGICAL> layerFrozen_6,
                                              Entry<LOGICAL> layerBlocked_7,
                                              Entry<ReadOnlyCollection<IfcId>> layerStyles_8)
        {
            var hash = ComputeContentHash(name_1, description_2, assignedItems_3, identifier_4, layerOn_5, layerFrozen_6, layerBlocked_7, layerStyles_8);
            // Built through the private constructor with a null database and IfcId.Null, so the
            // probe is never added. It only carries content and hash for the lookup.
            var similarItems = db.ExistingIfcId(new IfcPresentationLayerWithStyle(null, IfcId.Null,
                                              name_1,
                                              description_2,
                                              assignedItems_3,
                                              identifier_4,
                                              layerOn_5,
                                              layerFrozen_6,
                                              layerBlocked_7,
                                              layerStyles_8,
 hash));
            // With several matches, the smallest id among them is taken.
            if (similarItems != null)
                return (IfcPresentationLayerWithStyle)db.GetObject(new IfcId(similarItems.Select(x => x.Id).Min()));
            var item = new IfcPresentationLayerWithStyle(db,
                                              new IfcId(db.MaxIfcId() + 1),
                                              name_1,
                                              description_2,
                                              assignedItems_3,
                                              identifier_4,
                                              layerOn_5,
                                              layerFrozen_6,
                                              layerBlocked_7,
                                              layerStyles_8,
                                              hash);
            item.AddToDatabase();
            return item;
        }

        /// <summary>
        /// Reads eight positional attribute strings, substituting "$" for any missing position. For
        /// example, a five-string record takes LayerFrozen, LayerBlocked and LayerStyles from "$".
        /// Each failure is reported as an error with the record id, clears the success flag and
        /// leaves a Null entry. The object is constructed through the public constructor
        /// regardless.
        /// </summary>
        public static (bool convert, IfcBase ifcBase) TryPresentationLayerWithStyleFromIfcString(IfcDatabase database,
                                              IfcId id,
                                              QGuid guid,
                                              List<string> data)
        {
            var sucess = true;
            var text = 0 < data.Count ? data[0] : "$";
            if (false == ImportIO.TryFromIfcString(text, out Entry<IfcId> name_1)) // Optional IfcLabel
            {
                sucess = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerWithStyle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = 1 < data.Count ? data[1] : "$";
            if (false == ImportIO.TryFromIfcString(text, out Entry<IfcId> description_2)) // Optional IfcText
            {
                sucess = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerWithStyle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = 2 < data.Count ? data[2] : "$";
            // AssignedItems uses the select parser with the database, while LayerStyles at
            // position 7 uses the plain parser without it. Both fall back to an empty collection
            // on failure.
            if (false == ImportIO.TrySelectFromIfcString(text, database, out Entry<ReadOnlyCollection<IfcId>> assignedItems_3)) // IfcBase
            {
                sucess = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerWithStyle " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + text);
                assignedItems_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            text = 3 < data.Count ? data[3] : "$";
            if (false == ImportIO.TryFromIfcString(text, out Entry<IfcId> identifier_4)) // Optional IfcIdentifier
            {
                sucess = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerWithStyle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
                identifier_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = 4 < data.Count ? data[4] : "$";
            // The three flags parse as LOGICAL values and fall back to LOGICAL.NULL inside a Null
            // entry.
            if (false == ImportIO.TryFromIfcString(text, out Entry<LOGICAL> layerOn_5)) // Optional IfcBoolean
            {
                sucess = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerWithStyle " + id.ToIfcString() + " : Cannot parse Entry<LOGICAL> from " + text);
                layerOn_5 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            }
            text = 5 < data.Count ? data[5] : "$";
            if (false == ImportIO.TryFromIfcString(text, out Entry<LOGICAL> layerFrozen_6)) // Optional IfcBoolean
            {
                sucess = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerWithStyle " + id.ToIfcString() + " : Cannot parse Entry<LOGICAL> from " + text);
                layerFrozen_6 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            }
            text = 6 < data.Count ? data[6] : "$";
            if (false == ImportIO.TryFromIfcString(text, out Entry<LOGICAL> layerBlocked_7)) // Optional IfcBoolean
            {
                sucess = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerWithStyle " + id.ToIfcString() + " : Cannot parse Entry<LOGICAL> from " + text);
                layerBlocked_7 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            }
            text = 7 < data.Count ? data[7] : "$";
            if (false == ImportIO.TryFromIfcString(text, out Entry<ReadOnlyCollection<IfcId>> layerStyles_8)) // Optional IfcBase
            {
                sucess = false;
                Messages.Handle(Messages.Type.Error, "IfcPresentationLayerWithStyle " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
                layerStyles_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            return (sucess, new IfcPresentationLayerWithStyle(database, id, name_1, description_2, assignedItems_3, identifier_4, layerOn_5, layerFrozen_6, layerBlocked_7, layerStyles_8));
        }

        /// <summary>
        /// Writes the id text, "= IFCPRESENTATIONLAYERWITHSTYLE(", and the eight attributes in
        /// parse order. The inherited four go through SelectToIfcString with Database, while the
        /// flags and LayerStyles use the plain ToIfcString.
        /// </summary>
        public override string ToString() => IfcId.ToIfcString() + "= IFCPRESENTATIONLAYERWITHSTYLE(" +
                  Name.SelectToIfcString(Database) + "," +
                  Description.SelectToIfcString(Database) + "," +
                  AssignedItems.SelectToIfcString(Database) + "," +
                  Identifier.SelectToIfcString(Database) + "," +
                  LayerOn.ToIfcString() + "," +
                  LayerFrozen.ToIfcString() + "," +
                  LayerBlocked.ToIfcString() + "," +
                  LayerStyles.ToIfcString() +
            ");";

        /// <summary>
        /// Yields the base references first, then every non-null id in LayerStyles when that entry
        /// holds a collection. The flags contribute nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;
            if (LayerStyles.Data == DataEntry.Value)
            {
                if (LayerStyles.Value != null)
                    foreach (var id in LayerStyles.Value.Where(id => false == id.IsNull))
                        yield return id;
            }
        }

        /// <summary>
        /// Rebuilds the object in other, remapping its id, the inherited id fields and LayerStyles
        /// through map. The three flags hold no ids and are passed as they are. The new object goes
        /// through the public constructor and so calls AddToDatabase.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map,
                                       IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            var description_2 = Description.IfcIdCopy(map);
            var assignedItems_3 = AssignedItems.IfcIdCopy(map);
            var identifier_4 = Identifier.IfcIdCopy(map);
            var layerStyles_8 = LayerStyles.IfcIdCopy(map);
            new IfcPresentationLayerWithStyle(other, id, name_1, description_2, assignedItems_3, identifier_4, LayerOn, LayerFrozen, LayerBlocked, layerStyles_8);
        }

        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// The is test alone pins the exact type, because the class is sealed. Fields are checked
        /// in declaration order: AssignedItems and LayerStyles with the set helper, the others with
        /// ==, and the first mismatch falls through to false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcPresentationLayerWithStyle other)
            {
                if (Name == other.Name)
                {
                    if (Description == other.Description)
                    {
                        if (AssignedItems.ContentEqualsExpressSet(other.AssignedItems))
                        {
                            if (Identifier == other.Identifier)
                            {
                                if (LayerOn == other.LayerOn)
                                {
                                    if (LayerFrozen == other.LayerFrozen)
                                    {
                                        if (LayerBlocked == other.LayerBlocked)
                                        {
                                            if (LayerStyles.ContentEqualsExpressSet(other.LayerStyles))
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Feeds all eight fields into a Crc32 in declaration order, using the set variant for
        /// AssignedItems and LayerStyles. Spawn hands this hash to the duplicate lookup with the
        /// probe, so keep these fields in step with SameContent.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_1,
                                              Entry<IfcId> description_2,
                                              Entry<ReadOnlyCollection<IfcId>> assignedItems_3,
                                              Entry<IfcId> identifier_4,
                                              Entry<LOGICAL> layerOn_5,
                                              Entry<LOGICAL> layerFrozen_6,
                                              Entry<LOGICAL> layerBlocked_7,
                                              Entry<ReadOnlyCollection<IfcId>> layerStyles_8)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_1);
            ImportIO.Add(crc, description_2);
            ImportExtensions.AddExpressSet(crc, assignedItems_3);
            ImportIO.Add(crc, identifier_4);
            ImportIO.Add(crc, layerOn_5);
            ImportIO.Add(crc, layerFrozen_6);
            ImportIO.Add(crc, layerBlocked_7);
            ImportExtensions.AddExpressSet(crc, layerStyles_8);
            return crc.Inverse;
        }
        /// <summary>
        /// As in the base, the object is an add-on of its non-null assigned items only; LayerStyles
        /// are not reported here.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (AssignedItems.Data == DataEntry.Value)
                if (AssignedItems.Value != null)
                    return AssignedItems.Value.Where(id => false == id.IsNull);
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Follows the base order, skipping AssignedItems when callAsAddOn is true, then adds the
        /// flags as plain values and deep-hashes LayerStyles in every case.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            if (false == callAsAddOn)
                ImportDeepComparison.AddDeepHashExpressSet(crc, Database, AssignedItems, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Identifier, addOns);
            ImportIO.Add(crc, LayerOn);
            ImportIO.Add(crc, LayerFrozen);
            ImportIO.Add(crc, LayerBlocked);
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, LayerStyles, addOns);
            // addOns may be null, and an object with no entry gets a null list. Both cases go
            // through the same shared set hash, mixed in last.
            var addOnIds = addOns != null && addOns.TryGetValue(IfcId, out var ids) ? ids : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Checks fields in the order DeepHash feeds them. Inherited entries use deep comparison,
        /// with the AssignedItems skip when callAsAddOn is true. The flags use plain !=, and
        /// LayerStyles is compared deeply in every case. It ends with the add-on lists each side
        /// finds under its own IfcId.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
                                        IIfcBase item,
                                        Dictionary<IfcId, List<IfcId>> itemAddOns,
                                        bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcPresentationLayerWithStyle other))
                return false;
            if (false == ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (false == ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;
            if (!callAsAddOn && !ImportDeepComparison.DeepEqualsExpressSet(Database, AssignedItems, thisAddOns, other.Database, other.AssignedItems, itemAddOns))
                return false;
            if (false == ImportDeepComparison.DeepEquals(Database, Identifier, thisAddOns, other.Database, other.Identifier, itemAddOns))
                return false;
            if (LayerOn != other.LayerOn)
                return false;
            if (LayerFrozen != other.LayerFrozen)
                return false;
            if (LayerBlocked != other.LayerBlocked)
                return false;
            if (false == ImportDeepComparison.DeepEqualsExpressSet(Database, LayerStyles, thisAddOns, other.Database, other.LayerStyles, itemAddOns))
                return false;
            var thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisIds) ? thisIds : null;
            var itemAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemIds) ? itemIds : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, other.Database, itemAddOnIds, itemAddOns, true);
        }
    }
}
