/*
 * Represents one geometric-set entity whose only attribute is a collection of element ids, and
 * keeps it deduplicated by content inside an IfcDatabase. Instances come from the public
 * constructor, from Spawn (which reuses an existing identical set), from parsing an exchange-file
 * attribute list, or from AddCopyTo into another database. The same content hash, built from
 * Elements at construction, is meant to agree with SameContent, while DeepHash and DeepEquals
 * follow the referenced ids and any add-on ids through the database. All of these use the
 * ExpressSet helpers for Elements, so changing one comparison without the others would let
 * content-equal sets hash differently.
 */
using Obtevia;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public class IfcGeometricSet : IfcGeometricRepresentationItem
    {
        public override IfcClassId ClassId() => IfcClassId.IfcGeometricSet;

        /// <summary>
        /// Computes the content hash itself and then registers the new object with the database, so
        /// callers of this overload get a fully added entity.
        /// </summary>
        public IfcGeometricSet(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> elements_1)
            : this(database, id, elements_1, ComputeContentHash(elements_1))
        {
            AddToDatabase();
        }

        #region constructor and fields
        /// <summary>
        /// Does not call AddToDatabase, which lets Spawn build a detached probe with a null
        /// database and IfcId.Null just for the duplicate lookup.
        /// </summary>
        protected IfcGeometricSet(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> elements_1, uint contentHash)
            : base(database, id, contentHash)
        {
            Elements = elements_1;
        }

        public readonly Entry<ReadOnlyCollection<IfcId>> Elements;
        #endregion

        #region static spawn & parse

        public static IfcGeometricSet Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> elements_1)
        {
            var h = ComputeContentHash(elements_1);
            // The probe is never added; it only carries Elements and the precomputed hash for
            // ExistingIfcId to match against.
            var e = db.ExistingIfcId(new IfcGeometricSet(null, IfcId.Null, elements_1, h));
            if (e != null)
                return (IfcGeometricSet)db.GetObject(new IfcId(e.Select(x => x.Id).Min()));
            // The new id is one past the current maximum, and AddToDatabase must be called
            // explicitly because the hash-taking constructor skips it.
            var s = new IfcGeometricSet(db, new IfcId(db.MaxIfcId() + 1), elements_1, h);
            s.AddToDatabase();
            return s;
        }

        public static (bool, IfcBase) TryGeometricSetFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            var any = true;
            // A missing first attribute is treated as "$", the same as an explicit unset value.
            var s = 0 < data.Count ? data[0] : "$";
            Entry<ReadOnlyCollection<IfcId>> Elements;
            if (!ImportIO.TrySelectFromIfcString(s, database, out Elements))
            {
                any = false;
                Messages.Handle(Messages.Type.Error, "IfcGeometricSet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
                // On a parse failure the object is still built with a Null entry and an empty
                // collection, and the false flag tells the caller that data was lost.
                Elements = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            return (any, new IfcGeometricSet(database, id, Elements));
        }

        #endregion

        //https://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html/ifcgeometricmodelresource/lexical/ifcgeometricset.htm
        public override string ToString() =>
              ImportIO.ToIfcString(IfcId) + "= IFCGEOMETRICSET("
            + ImportIO.SelectToIfcString(Elements, Database)
            + ");";


        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Yields nothing when Elements is unset or its collection is null, and skips null ids
            // inside it; the iterator runs lazily on each enumeration.
            if (Elements.Data == DataEntry.Value && Elements.Value != null)
                foreach (var x in Elements.Value.Where(id => !id.IsNull))
                    yield return x;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = this.IfcId.IfcIdCopy(map);
            var newElements = Elements.IfcIdCopy(map);
            // Ids are remapped through map, and the public constructor adds the copy to other as a
            // side effect, so the result is not otherwise kept.
            new IfcGeometricSet(other, newIfcId, newElements);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            return item is IfcGeometricSet item_ &&
                IfcClassId.IfcGeometricSet == item_.ClassId() &&
                Elements.ContentEqualsExpressSet(item_.Elements);
        }

        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> elements_1)
        {
            var A_ = new Crc32();
            A_.AddExpressSet(elements_1);
            return A_.Inverse;
        }


        #region Interface


        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns,
                                      bool callAsAddOn)
        {
            var A_ = new Crc32();
            A_.AddDeepHashExpressSet(Database, Elements, addOns);
            var thisAddOn = addOns != null && addOns.TryGetValue(IfcId, out var thisThick) ? thisThick : null;
            // Add-on ids attached to this entity are hashed as a set after the element hash, so
            // two sets differing only in their add-ons hash differently.
            A_.Add(Database.DeepHashExpressSet(thisAddOn, addOns, true));
            return A_.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
                                        IIfcBase item,
                                        Dictionary<IfcId, List<IfcId>> itemAddOns,
                                        bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcGeometricSet item_))
                return false;
            if (IfcClassId.IfcGeometricSet != item_.ClassId())
                return false;

            if (!Database.DeepEqualsExpressSet(Elements, thisAddOns, item_.Database, item_.Elements, itemAddOns))
                return false;

            var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisThick) ? thisThick : null;
            var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(item_.IfcId, out var itemThick) ? itemThick : null;
            return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns,
                item_.Database, itemAddOn, itemAddOns, true);
        }


        #endregion
    }
}
