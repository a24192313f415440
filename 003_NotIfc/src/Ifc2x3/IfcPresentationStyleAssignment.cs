/*
 * Holds one record that lists style references in a single Styles collection. It is built by the
 * constructor that adds it to the database, by Spawn, which reuses an existing record with equal
 * content, or by the parser from one attribute string. The content hash, SameContent, ToString and
 * AddCopyTo all work on Styles alone. DeepHash and DeepEquals also take in the add-on lists
 * attached to the record, and AddOnTo reports no targets, so callAsAddOn changes nothing here.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using static Obtevia.Messages;

namespace NotIfc.Ifc2x3
{
    // 8.8.3.28 IfcPresentationStyleAssignment 
    public sealed class IfcPresentationStyleAssignment : IfcBase
    {
        public readonly Entry<ReadOnlyCollection<IfcId>> Styles;
        public override IfcClassId ClassId() => IfcClassId.IfcPresentationStyleAssignment;


        /// <summary>
        /// The hash is computed in the initializer because the base constructor needs it;
        /// AddToDatabase runs only after Styles is set.
        /// </summary>
        public IfcPresentationStyleAssignment(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> styles_1) : this(database, id, styles_1, ComputeContentHash(styles_1))
        {
            AddToDatabase(); // contentHash is computed outside constructor
        }


        /// <summary>
        /// Does not add the record to any database, which lets Spawn build a probe that is never
        /// stored.
        /// </summary>
        private IfcPresentationStyleAssignment(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> styles_1, uint contentHash) : base(database, id, contentHash)
        {
            Styles = styles_1;
        }



        public static IfcPresentationStyleAssignment Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> styles_1)
        {
            uint hash = ComputeContentHash(styles_1);
            // The probe has a null database and IfcId.Null and only carries Styles and the hash
            // into ExistingIfcId. Without a match, the new record gets MaxIfcId() + 1, for example
            // 42 after 41.
            var contents = db.ExistingIfcId(new IfcPresentationStyleAssignment(null, IfcId.Null, styles_1, hash));
            if (contents != null)
            {
                // Contents exists - return existing instance with smallest id.
                return (IfcPresentationStyleAssignment)db.GetObject(new IfcId(contents.Select(x => x.Id).Min()));
            }
            else
            {
                // NEW Construction
                var newObject = new IfcPresentationStyleAssignment(db, new IfcId(db.MaxIfcId() + 1), styles_1, hash);
                newObject.AddToDatabase(); // contentHash is computed outside constructor

                return newObject;
            }
        }

        public static (bool, IfcBase) TryPresentationStyleAssignmentFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string stringValue;
            var ok = true; // Assume success

            stringValue = data.Count > 0 ? data[0] : "$";
            // Only data[0] is read, and an empty list parses "$". A failure reports an error, sets
            // ok to false and falls back to a Null entry holding the shared empty collection.
            if (!ImportIO.TrySelectFromIfcString(stringValue, database, out Entry<ReadOnlyCollection<IfcId>> styles_1))
            {
                ok = false;
                Handle(Type.Error, $"{nameof(IfcPresentationStyleAssignment)} {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from " + stringValue);
                styles_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            // The public constructor adds the record under id even when ok is false.
            var instance = new IfcPresentationStyleAssignment(database, id, styles_1);
            return (ok, instance);
        }


        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCPRESENTATIONSTYLEASSIGNMENT("
            + ImportIO.SelectToIfcString(Styles, Database) + ");";



        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Non-null style ids are yielded only when Styles holds a value with a non-null
            // collection.
            if (Styles.Data == DataEntry.Value && Styles.Value != null)
            {
                foreach (IfcId styleId in Styles.Value.Where((IfcId id) => !id.IsNull))
                    yield return styleId;
            }
        }



        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The record's own id and Styles are remapped through map; the public constructor adds
            // the copy to other.
            var id1 = IfcId.IfcIdCopy(map);
            var styles_1 = Styles.IfcIdCopy(map);
            // Mutate other
            _ = new IfcPresentationStyleAssignment(other, id1, styles_1);
        }



        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcPresentationStyleAssignment instance)
            {
                // Record ids are ignored. Only the Styles collections are compared, with the same
                // ExpressSet treatment that ComputeContentHash uses.
                if (Styles.ContentEqualsExpressSet(instance.Styles))
                    return true;
            }
            return false;
        }


        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> styles_1)
        {
            var crc = new Crc32();
            ImportExtensions.AddExpressSet(crc, styles_1);
            return crc.Inverse;
        }



        /// <summary>
        /// Reports no objects to attach to, so there is no field for callAsAddOn to skip in
        /// DeepHash or DeepEquals.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();



        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, Styles, addOns);
            // Add-ons stored under this record's id are folded in; a null map or a missing entry
            // passes null.
            var addOnIds = (addOns != null && addOns.TryGetValue(IfcId, out var list)) ? list : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcPresentationStyleAssignment instance))
                return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Styles, thisAddOns, instance.Database, instance.Styles, itemAddOns))
                return false;
            // Each side's add-on list comes from its own map under its own id before the lists are
            // compared.
            var thisAddOnIds = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisList)) ? thisList : null;
            var itemAddOnIds = (itemAddOns != null && itemAddOns.TryGetValue(instance.IfcId, out var itemList)) ? itemList : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, instance.Database, itemAddOnIds, itemAddOns, true))
                return false;
            return true;
        }
    }
}
