/*
 * Represents one diameter dimension whose only data is a Contents set of object ids. Contents is
 * stored and exposed by the base class. The public constructor hashes the set and registers the
 * object, and Spawn reuses an existing object with equal content before creating a new one.
 * Parsing, writing, hashing and comparison all go through the set-aware helpers instead of
 * per-field code. The parse and write steps also need the database.
 */
using Obtevia;
using System.Collections.Generic;
using NotIfc;
using System.Collections.ObjectModel;
using System.Linq;
using System;


namespace NotIfc.Ifc2x3
{
    public sealed class IfcDiameterDimension
        : IfcDimensionCurveDirectedCallout
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcDiameterDimension;
        }

        /// <summary>
        /// Registers the object in database as soon as it is built, so parsing and copying both add
        /// to the database through this constructor.
        /// </summary>
        public IfcDiameterDimension(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> contents_1)
            : this(database, id, contents_1, ComputeContentHash(contents_1))
        {
            this.AddToDatabase();
        }

        /// <summary>
        /// Passes Contents and the hash to the base and does not register the object. Spawn relies
        /// on this for its lookup probe.
        /// </summary>
        private IfcDiameterDimension(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> contents_1, uint contentHash)
            : base(database, id, contents_1, contentHash)
        {
        }

        public static IfcDiameterDimension Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> contents_1)
        {
            uint contentHash = ComputeContentHash(contents_1);
            // The probe has a null database and a null id and is used only as the lookup key.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcDiameterDimension(null, IfcId.Null, contents_1, contentHash));
            if (existing != null)
            {
                // Of several matches, the lowest id is returned; matches 9 and 4 give object 4.
                return (IfcDiameterDimension)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // Takes the id one above the database's maximum and registers the object explicitly,
            // because the private constructor does not.
            IfcDiameterDimension ifcDiameterDimension = new IfcDiameterDimension(db, new IfcId(db.MaxIfcId() + 1), contents_1, contentHash);
            ifcDiameterDimension.AddToDatabase();
            return ifcDiameterDimension;
        }

        public static (bool, IfcBase result) TryDiameterDimensionFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool hasErrors = false;
            
            // An empty data list reads the single field as "$" instead of throwing.
            string token = (0 < data.Count) ? data[0] : "$";
            Entry<ReadOnlyCollection<IfcId>> contents_1;
            // The select parser receives the database along with the token.
            if (!ImportIO.TrySelectFromIfcString(token, database, out contents_1))
            {
                hasErrors = true;
                Messages.Handle(Messages.Type.Error, "IfcDiameterDimension " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + token);
                // On failure the field becomes a Null entry over an empty id collection, so later
                // code can still enumerate Contents.
                contents_1 = new Entry<ReadOnlyCollection<IfcId>>(NotIfc.DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            // The object is built and registered even when parsing failed. The bool reports
            // success.
            IfcBase result = new IfcDiameterDimension(database, id, contents_1);
            return (!hasErrors, result);
        }

        public override string ToString()
        {
            string result = ImportIO.ToIfcString(this.IfcId) + "= IFCDIAMETERDIMENSION(";
            // Writes the set with the select writer, which, like the parser, takes the database.
            result += ImportIO.SelectToIfcString(Contents, Database) + ");";
            return result;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The referenced ids come from the base class's handling of Contents.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = SharedExtensions.IfcIdCopy(this.IfcId, map);
            // Every id inside Contents is remapped through map along with the object's own id, and
            // the copy registers itself in other.
            Entry<ReadOnlyCollection<IfcId>> contents_1 = ImportExtensions.IfcIdCopy(Contents, map);
            new IfcDiameterDimension(other, id, contents_1);
        }

        public override bool SameData(IIfcBase item)
        {
            return this.SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            IfcDiameterDimension other = item as IfcDiameterDimension;
            if (other == null) return false;
            // The set helper compares the two Contents entries; the id and database are not
            // considered.
            if (!ImportExtensions.ContentEqualsExpressSet(Contents, other.Contents)) return false;
            return true;
        }

        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> contents_1)
        {
            Obtevia.Crc32 hash = new Obtevia.Crc32();
            // The hash covers only the Contents set. Spawn hands this value, together with its
            // probe, to the lookup.
            ImportExtensions.AddExpressSet(hash, contents_1);
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 hash = new Obtevia.Crc32();
            // Contents is hashed through the deep set helper with this object's database. The
            // add-on list found under this object's id, or null, is folded in afterwards.
            ImportDeepComparison.AddDeepHashExpressSet(hash, Database, Contents, addOns);
            List<IfcId> list;
            List<IfcId> addOn = addOns != null && addOns.TryGetValue(this.IfcId, out list) ? list : null;
            hash.Add(NotIfc.SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            IfcDiameterDimension other = item as IfcDiameterDimension;
            if (other == null) return false;
            // Both Contents sets are compared deeply, each side with its own database and add-on
            // map. Each side's own add-on list must then match as well.
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Contents, thisAddOns, other.Database, other.Contents, itemAddOns)) return false;
            List<IfcId> list;
            List<IfcId> addOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out list) ? list : null;
            
            List<IfcId> list2;
            List<IfcId> otherAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out list2) ? list2 : null;
            if (!NotIfc.SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true)) return false;
            return true;
        }
    }
}
