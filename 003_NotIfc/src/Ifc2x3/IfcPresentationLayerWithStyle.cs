/*
 * Holds one presentation layer record: the four inherited layer fields plus three LOGICAL flags
 * and a collection of style references. Records come from the public constructor, from Spawn,
 * which first looks for an existing record with equal content, or from the parser, which turns a
 * list of attribute strings into fields and builds the instance even after errors.
 * ComputeContentHash and SameContent read the same eight fields and pass both id collections
 * through the ExpressSet helpers. DeepHash and DeepEquals also follow references and attached
 * add-on lists, and drop AssignedItems when the record is itself processed as an add-on.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using static Obtevia.Messages;

namespace NotIfc.Ifc2x3
{
    // 8.8.3.24 IfcPresentationLayerWithStyle 
    public sealed class IfcPresentationLayerWithStyle : IfcPresentationLayerAssignment
    {
        /// <summary>
        /// The three flags hold no references, so AddCopyTo carries them over unchanged and they
        /// are compared and hashed by value rather than through the deep-comparison helpers.
        /// </summary>
        public readonly Entry<LOGICAL> LayerOn;
        public readonly Entry<LOGICAL> LayerFrozen;
        public readonly Entry<LOGICAL> LayerBlocked;
        /// <summary>
        /// Style references: ReferencedIfcIds yields the non-null entries after the base class ids,
        /// and AddCopyTo remaps the collection through the id map.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> LayerStyles;
        public override IfcClassId ClassId() => IfcClassId.IfcPresentationLayerWithStyle;


        /// <summary>
        /// The base constructor takes the hash, so the hash is computed in the initializer from the
        /// same arguments. AddToDatabase runs in the body, after the private constructor has set
        /// all four fields of this class.
        /// </summary>
        public IfcPresentationLayerWithStyle(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> assignedItems_3, Entry<IfcId> identifier_4, Entry<LOGICAL> layerOn_5, Entry<LOGICAL> layerFrozen_6, Entry<LOGICAL> layerBlocked_7, Entry<ReadOnlyCollection<IfcId>> layerStyles_8) : this(database, id, name_1, description_2, assignedItems_3, identifier_4, layerOn_5, layerFrozen_6, layerBlocked_7, layerStyles_8, ComputeContentHash(name_1, description_2, assignedItems_3, identifier_4, layerOn_5, layerFrozen_6, layerBlocked_7, layerStyles_8))
        {
            AddToDatabase(); // contentHash is computed outside constructor
        }

        // This constructor exists to give database access to specific data when new instance is added to
        // the database (that is not possible in the more common constructor).
        IfcPresentationLayerWithStyle(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> assignedItems_3, Entry<IfcId> identifier_4, Entry<LOGICAL> layerOn_5, Entry<LOGICAL> layerFrozen_6, Entry<LOGICAL> layerBlocked_7, Entry<ReadOnlyCollection<IfcId>> layerStyles_8, uint contentHash) : base(database, id, name_1, description_2, assignedItems_3, identifier_4, contentHash)
        {
            LayerOn = layerOn_5;
            LayerFrozen = layerFrozen_6;
            LayerBlocked = layerBlocked_7;
            LayerStyles = layerStyles_8;
        }


        /// <summary>
        /// The hash is computed once and shared by the lookup probe and, if needed, the new record.
        /// A new record takes the id one past db.MaxIfcId(): with a current maximum of 41 it gets
        /// 42.
        /// </summary>
        public static IfcPresentationLayerWithStyle Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> assignedItems_3, Entry<IfcId> identifier_4, Entry<LOGICAL> layerOn_5, Entry<LOGICAL> layerFrozen_6, Entry<LOGICAL> layerBlocked_7, Entry<ReadOnlyCollection<IfcId>> layerStyles_8)
        {
            uint hash = ComputeContentHash(name_1, description_2, assignedItems_3, identifier_4, layerOn_5, layerFrozen_6, layerBlocked_7, layerStyles_8);
            // The probe goes through the private constructor with a null database and IfcId.Null,
            // so AddToDatabase never runs for it; it only carries the fields and hash into
            // ExistingIfcId.
            var contents = db.ExistingIfcId(new IfcPresentationLayerWithStyle(null, IfcId.Null, name_1, description_2, assignedItems_3, identifier_4, layerOn_5, layerFrozen_6, layerBlocked_7, layerStyles_8, hash));
            // A non-null result is read as the matching records: if ids 17 and 9 match, the record
            // with id 9 is fetched and cast back to this type.
            if (contents != null)
            {
                // Contents exists - return existing instance with smallest id.
                return (IfcPresentationLayerWithStyle)db.GetObject(new IfcId(contents.Select(x => x.Id).Min()));
            }
            else
            {
                // NEW Construction
                var newObject = new IfcPresentationLayerWithStyle(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, assignedItems_3, identifier_4, layerOn_5, layerFrozen_6, layerBlocked_7, layerStyles_8, hash);
                newObject.AddToDatabase(); // contentHash is computed outside constructor

                return newObject;
            }
        }


        /// <summary>
        /// Builds a record from the positional strings data[0] to data[7]. A field that fails to
        /// parse sets ok to false, reports an error naming the record id and the offending text,
        /// and gets a Null entry. Parsing then continues, so every bad field is reported, and the
        /// instance is built and returned either way.
        /// </summary>
        public static (bool, IfcBase) TryPresentationLayerWithStyleFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string stringValue;
            var ok = true; // Assume success

            // Positions past the end of data are read as "$": with six strings, LayerBlocked and
            // LayerStyles both parse from "$".
            stringValue = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> name_1))
            {
                ok = false;
                Handle(Type.Error, $"{nameof(IfcPresentationLayerWithStyle)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + stringValue);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            stringValue = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> description_2))
            {
                ok = false;
                Handle(Type.Error, $"{nameof(IfcPresentationLayerWithStyle)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + stringValue);
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            stringValue = data.Count > 2 ? data[2] : "$";
            // Collections are parsed with TrySelectFromIfcString and the database, unlike the
            // single-id fields. On failure the entry is Null and holds the shared empty collection
            // rather than null.
            if (!ImportIO.TrySelectFromIfcString(stringValue, database, out Entry<ReadOnlyCollection<IfcId>> assignedItems_3))
            {
                ok = false;
                Handle(Type.Error, $"{nameof(IfcPresentationLayerWithStyle)} {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from " + stringValue);
                assignedItems_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            stringValue = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> identifier_4))
            {
                ok = false;
                Handle(Type.Error, $"{nameof(IfcPresentationLayerWithStyle)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + stringValue);
                identifier_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            stringValue = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<LOGICAL> layerOn_5))
            {
                ok = false;
                Handle(Type.Error, $"{nameof(IfcPresentationLayerWithStyle)} {id.ToIfcString()} : Cannot parse Entry<LOGICAL> from " + stringValue);
                layerOn_5 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            }

            stringValue = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<LOGICAL> layerFrozen_6))
            {
                ok = false;
                Handle(Type.Error, $"{nameof(IfcPresentationLayerWithStyle)} {id.ToIfcString()} : Cannot parse Entry<LOGICAL> from " + stringValue);
                layerFrozen_6 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            }

            stringValue = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<LOGICAL> layerBlocked_7))
            {
                ok = false;
                Handle(Type.Error, $"{nameof(IfcPresentationLayerWithStyle)} {id.ToIfcString()} : Cannot parse Entry<LOGICAL> from " + stringValue);
                layerBlocked_7 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            }

            stringValue = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TrySelectFromIfcString(stringValue, database, out Entry<ReadOnlyCollection<IfcId>> layerStyles_8))
            {
                ok = false;
                Handle(Type.Error, $"{nameof(IfcPresentationLayerWithStyle)} {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from " + stringValue);
                layerStyles_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            // The public constructor is used, so AddToDatabase runs under the given id even when
            // ok is false and some fields hold fallbacks.
            var instance = new IfcPresentationLayerWithStyle(database, id, name_1, description_2, assignedItems_3, identifier_4, layerOn_5, layerFrozen_6, layerBlocked_7, layerStyles_8);
            return (ok, instance);
        }


        /// <summary>
        /// Writes the fields in the order the parser reads them, so the written line lines up with
        /// data[0] to data[7]. Fields that can hold references go through SelectToIfcString with
        /// the database.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCPRESENTATIONLAYERWITHSTYLE("
            + ImportIO.SelectToIfcString(Name, Database) + ","
            + ImportIO.SelectToIfcString(Description, Database) + ","
            + ImportIO.SelectToIfcString(AssignedItems, Database) + ","
            + ImportIO.SelectToIfcString(Identifier, Database) + ","
            + ImportIO.ToIfcString(LayerOn) + ","
            + ImportIO.ToIfcString(LayerFrozen) + ","
            + ImportIO.ToIfcString(LayerBlocked) + ","
            + ImportIO.SelectToIfcString(LayerStyles, Database) + ");";



        /// <summary>
        /// Style ids are added only when LayerStyles holds a value with a non-null collection; any
        /// other entry state adds none.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;

            if (LayerStyles.Data == DataEntry.Value && LayerStyles.Value != null)
            {
                foreach (IfcId styleId in LayerStyles.Value.Where((IfcId id) => !id.IsNull))
                    yield return styleId;
            }
        }



        /// <summary>
        /// This record's own id and every field that holds ids pass through IfcIdCopy with map. The
        /// public constructor adds the copy to other, so the result can be discarded.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id1 = IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            var description_2 = Description.IfcIdCopy(map);
            var assignedItems_3 = AssignedItems.IfcIdCopy(map);
            var identifier_4 = Identifier.IfcIdCopy(map);
            var layerStyles_8 = LayerStyles.IfcIdCopy(map);
            // Mutate other
            _ = new IfcPresentationLayerWithStyle(other, id1, name_1, description_2, assignedItems_3, identifier_4, LayerOn, LayerFrozen, LayerBlocked, layerStyles_8);
        }



        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcPresentationLayerWithStyle instance)
            {
                // The two records' ids are not compared, only their eight fields, so records with
                // different ids and equal fields count as the same content.
                if (Name.Equals(instance.Name) && Description.Equals(instance.Description) && AssignedItems.ContentEqualsExpressSet(instance.AssignedItems) && Identifier.Equals(instance.Identifier) && LayerOn.Equals(instance.LayerOn) && LayerFrozen.Equals(instance.LayerFrozen) && LayerBlocked.Equals(instance.LayerBlocked) && LayerStyles.ContentEqualsExpressSet(instance.LayerStyles))
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Feeds the eight fields to one CRC in constructor order. CRC output depends on input
        /// order, so reordering these calls changes every hash. A new field needs a matching line
        /// here and in SameContent to keep hash and equality aligned.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> assignedItems_3, Entry<IfcId> identifier_4, Entry<LOGICAL> layerOn_5, Entry<LOGICAL> layerFrozen_6, Entry<LOGICAL> layerBlocked_7, Entry<ReadOnlyCollection<IfcId>> layerStyles_8)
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
        /// Returns the objects this record attaches to: the non-null AssignedItems entries when
        /// that field holds a non-null value, and otherwise an empty sequence.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (AssignedItems.Data == DataEntry.Value && AssignedItems.Value != null)
                return AssignedItems.Value.Where((IfcId id) => !id.IsNull);

            return Enumerable.Empty<IfcId>();
        }



        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Description, addOns);
            // With callAsAddOn set, AssignedItems, the field AddOnTo returns, is left out of the
            // hash. DeepEquals skips it under the same flag, so the two stay consistent.
            if (!callAsAddOn)
                ImportDeepComparison.AddDeepHashExpressSet(crc, Database, AssignedItems, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Identifier, addOns);
            ImportIO.Add(crc, LayerOn);
            ImportIO.Add(crc, LayerFrozen);
            ImportIO.Add(crc, LayerBlocked);
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, LayerStyles, addOns);
            // Add-ons are looked up under this record's own IfcId. A null map or a missing entry
            // gives null, which is still passed on and folded into the hash.
            var addOnIds = (addOns != null && addOns.TryGetValue(IfcId, out var list)) ? list : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks the same fields in the same order as DeepHash and returns false at the first
        /// difference. Each side resolves its references in its own database with its own add-on
        /// map.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcPresentationLayerWithStyle instance))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)instance.Database, instance.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)instance.Database, instance.Description, itemAddOns))
                return false;
            if (!callAsAddOn && !ImportDeepComparison.DeepEqualsExpressSet(Database, AssignedItems, thisAddOns, instance.Database, instance.AssignedItems, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Identifier, thisAddOns, (IfcDataStorage)instance.Database, instance.Identifier, itemAddOns))
                return false;
            if (!LayerOn.Equals(instance.LayerOn))
                return false;
            if (!LayerFrozen.Equals(instance.LayerFrozen))
                return false;
            if (!LayerBlocked.Equals(instance.LayerBlocked))
                return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, LayerStyles, thisAddOns, instance.Database, instance.LayerStyles, itemAddOns))
                return false;
            // Each record's add-on list comes from its own map under its own id; a missing map or
            // entry gives null on that side.
            var thisAddOnIds = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisList)) ? thisList : null;
            var itemAddOnIds = (itemAddOns != null && itemAddOns.TryGetValue(instance.IfcId, out var itemList)) ? itemList : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, instance.Database, itemAddOnIds, itemAddOns, true))
                return false;
            return true;
        }
    }
}
