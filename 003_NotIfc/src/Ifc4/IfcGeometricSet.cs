/*
 * Models a geometric set whose only attribute is a collection of references to other items. It
 * follows the same creation, parsing, copying and comparison paths as the other entity classes.
 * Hashing, copying and comparing the collection go through the EXPRESS-set helpers instead of
 * per-field calls. Because the class is not sealed, its equality checks add an exact class-id test
 * so that a subclass instance is never treated as equal to a plain set.
 */
using Obtevia;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    public class IfcGeometricSet : IfcGeometricRepresentationItem
    {
        public override IfcClassId ClassId() => IfcClassId.IfcGeometricSet;
        /// <summary>
        /// The referenced ids; ReferencedIfcIds skips a null collection and null ids inside it.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Elements;
        public IfcGeometricSet(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> elements_1)
            : this(database, id, elements_1, ComputeContentHash(elements_1))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Protected rather than private, so subclasses can pass their own content hash; it stores
        /// the collection without registering the object.
        /// </summary>
        protected IfcGeometricSet(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> elements_1, uint contentHash)
            : base(database, id, contentHash)
        {
            Elements = elements_1;
        }

        /// <summary>
        /// Returns the lowest-id object that the lookup reports for this content; otherwise it
        /// registers a new one at MaxIfcId()+1.
        /// </summary>
        public static IfcGeometricSet Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> elements_1)
        {
            uint contentHash = ComputeContentHash(elements_1);
            IEnumerable<IfcId> options = db.ExistingIfcId(new IfcGeometricSet(null, IfcId.Null, elements_1, contentHash));
            if (options != null)
            {
                return (IfcGeometricSet) db.GetObject(new IfcId(options.Select(x => x.Id).Min()));
            }
            var unit = new IfcGeometricSet(db, new IfcId(db.MaxIfcId() + 1), elements_1, contentHash);
            unit.AddToDatabase();
            return unit;
        }

        /// <summary>
        /// This function converts an IFC formatted string of text to an instance of the object.
        /// If parsing fails, the returned success flag is false, and the remainder of the tuple is
        /// undefined and should not be relied on.
        /// </summary>
        public static (bool, IfcBase) TryGeometricSetFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string strData;
            var success = true;
            strData = 0 < data.Count ? data[0] : "$";
            // A failed parse logs the error and falls back to an empty collection tagged Null, so
            // later code never sees a null collection from this path.
            if (!ImportIO.TrySelectFromIfcString(strData, database, out Entry<ReadOnlyCollection<IfcId>> aElements)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcGeometricSet {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {strData}"); aElements = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            return (success, new IfcGeometricSet(database, id, aElements));
        }

        /// <summary>
        /// Returns a IFC-formatted string that represents this IfcGeometricSet instance.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + $"= IFCGEOMETRICSET({ImportIO.SelectToIfcString(Elements, Database)});";
        }

        /// <summary>
        /// Returns an enumation of all non-null IfcIds referenced by this IfcGeometricSet instance.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Both tests are needed: the tag must be Value and the collection itself must not be
            // null.
            if (Elements.Data == DataEntry.Value && Elements.Value != null)
            {
                foreach (var id in Elements.Value.Where(id => !id.IsNull))
                {
                    yield return id;
                }
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId newId = IfcId.Null;
            newId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<ReadOnlyCollection<IfcId>> newElements = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            // Each id in the collection is translated through map, and the public constructor
            // registers the copy in other.
            newElements = ImportExtensions.IfcIdCopy(Elements, map);

            new IfcGeometricSet(other, newId, newElements);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                Entry<ReadOnlyCollection<IfcId>> newElements = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
                // Elements are spawned into target before hashing, so the hash is computed from
                // target-side ids.
                newElements = ImportExtensions.IfcIdSpawn(Elements, Database, thisAddOns, target, targetAddOns, map);
                uint contentHash = ComputeContentHash(newElements);
                {
                    IEnumerable<IfcId> options = target.ExistingIfcId(new IfcGeometricSet(null, IfcId.Null, newElements, contentHash));
                    if (options != null)
                    {
                        // As in the sub-context class, the first deep-equal candidate in ascending
                        // id order is reused and mapped; its add-ons were already compared by
                        // DeepEquals.
                        foreach (var opt in options.OrderBy(x => x.Id))
                        {
                            var option = (IfcGeometricSet) target.GetObject(opt);
                            if (DeepEquals(thisAddOns, option, targetAddOns, false))
                            {
                                map.Add(IfcId, opt);
                                return;
                            }
                        }
                    }
                    // A new set gets id MaxIfcId()+1, is registered, and is mapped before its
                    // add-ons are spawned with it as their hook.
                    var unit = new IfcGeometricSet(target, new IfcId(target.MaxIfcId() + 1), newElements, contentHash);
                    unit.AddToDatabase();
                    map.Add(IfcId, unit.IfcId);
                    if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns))
                    {
                        if (addOns != null)
                        {
                            foreach (var address in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                            {
                                address.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, unit.IfcId);
                            }
                        }
                    }
                }
            }
        }
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            // Not an add-on of anything, so this does nothing.
            return;
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Returns true if the given <paramref name="item"/> has the same values as 'this'. Note: Reference values like IfcId and IfcClassId are ignored.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcGeometricSet other)
                {
                    // Rejects subclass instances that passed the `is` test but report a different
                    // class id.
                    if (IfcClassId.IfcGeometricSet == other.ClassId())
                    {
                        if (Elements.ContentEqualsExpressSet(other.Elements))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Computes the content hash of the given arguments, without instantiating an IfcGeometricSet.
        /// To compute the content hash from an IfcGeometricSet instance, use its ContentHash property.
        /// </summary>
        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> elements_1)
        {
            Crc32 crc32 = new Crc32();
            // The whole collection is hashed through the set helper, which also takes its Data
            // tag.
            crc32.AddExpressSet(elements_1);
            return crc32.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            // Elements are hashed through their referenced content, so equal sets in different
            // databases hash alike.
            crc32.AddDeepHashExpressSet(Database, Elements, addOns);

            List<IfcId> myAddOns = null;
            if (addOns != null)
            {
                if (addOns.TryGetValue(IfcId, out List<IfcId> list))
                {
                    myAddOns = list;
                }
            }
            // The own add-on list, or null when none is found, is hashed as a set and mixed in
            // last.
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, myAddOns, addOns, true));
            return crc32.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }

            if (!(item is IfcGeometricSet itemCasted))
            {
                return false;
            }

            // The same exact class-id test as SameContent, applied before the costlier deep
            // comparison of the elements.
            if (IfcClassId.IfcGeometricSet != itemCasted.ClassId())
            {
                return false;
            }
            
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Elements, thisAddOns, itemCasted.Database, itemCasted.Elements, itemAddOns))
            {
                return false;
            }

            // Add-on lists are looked up by each object's own id in its own map; a missing map or
            // entry becomes null.
            List<IfcId> myAddOns = null;
            if (thisAddOns != null)
            {
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> list))
                {
                    myAddOns = list;
                }
            }
            
            List<IfcId> otherAddOns = null;
            if (itemAddOns != null)
            {
                if (itemAddOns.TryGetValue(itemCasted.IfcId, out List<IfcId> list))
                {
                    otherAddOns = list;
                }
            }
            // Equal elements are not enough: the two objects' add-on sets must also be deep-equal.
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, myAddOns, thisAddOns, itemCasted.Database, otherAddOns, itemAddOns, true);
        }

    }
}
