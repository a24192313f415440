/*
 * Models a geometric set, whose single attribute is a collection of ids of its member items,
 * stored in a database of numbered IFC objects. The public constructor hashes the collection and
 * registers the object. Spawn reuses an equal object already in the database before creating one
 * with the next id, and the parser builds the object from a single text attribute. Hashing and
 * comparison handle Elements through the express-set helpers, shallowly by stored ids and deeply
 * by following the referenced objects and add-ons.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using Obtevia;
    
    /// <summary>
    /// Not sealed, so SameContent and DeepEquals also check the class id. An object that passes the
    /// type test but whose ClassId is not IfcGeometricSet is rejected.
    /// </summary>
    public class IfcGeometricSet : IfcGeometricRepresentationItem
    {
        public readonly Entry<ReadOnlyCollection<IfcId>> Elements;
        
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcGeometricSet;
        }
        
        public IfcGeometricSet(
            IfcDatabase database, IfcId id, 
            Entry<ReadOnlyCollection<IfcId>> elements_1) : this(database, id, elements_1, 
          ComputeContentHash(elements_1))
        {
            this.AddToDatabase();
        }
        
        /// <summary>
        /// Sets Elements without registering. Spawn uses it for its database-less probe and for the
        /// new object it registers itself.
        /// </summary>
        protected IfcGeometricSet(
            IfcDatabase database, IfcId id, 
            Entry<ReadOnlyCollection<IfcId>> elements_1, 
          uint contentHash) : 
              base(database, id, contentHash)
        {
            this.Elements = elements_1;
        }
        
        public static IfcGeometricSet Spawn(
          IfcDatabase db, 
          Entry<ReadOnlyCollection<IfcId>> elements_1)
        {
            uint hash = ComputeContentHash(elements_1);
            IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcGeometricSet(null, IfcId.Null, elements_1, hash));
            if (!(existingIds is null))
            {
                // When several equal sets exist, the smallest id wins: ids 5 and 9 give back
                // object 5.
                IfcId id = new IfcId(Enumerable.Min(Enumerable.Select(existingIds, x => x.Id)));
                return (IfcGeometricSet)db.GetObject(id);
            }
            // The next id is one above the current maximum. Registration happens only after
            // construction.
            IfcGeometricSet result = new IfcGeometricSet(db, new IfcId(db.MaxIfcId() + 1), elements_1, hash);
            result.AddToDatabase();
            return result;
        }
        
        /// <summary>
        /// Only data[0] is read, and an empty list parses "$" instead. On failure a warning is
        /// logged, but the object is still built and registered.
        /// </summary>
        public static System.ValueTuple<bool, IfcBase> TryGeometricSetFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string ifcString;
            bool parsed = true;
            ifcString = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TrySelectFromIfcString(ifcString, database, out Entry<ReadOnlyCollection<IfcId>> elements_2)) {
                parsed = false;
                Messages.Handle(Messages.Type.Warning, $"IfcGeometricSet {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {ifcString}");
                // The failure default is a Null entry holding the shared empty collection rather
                // than a null reference.
                elements_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            return (parsed, new IfcGeometricSet(database, id, elements_2));
        }
        
        public override string ToString()
        {
            return $"{ImportIO.ToIfcString(IfcId)}= IFCGEOMETRICSET({ImportIO.SelectToIfcString(this.Elements, this.Database)});";
        }
        
        /// <summary>
        /// Yields nothing unless the entry holds a non-null collection. Otherwise it yields each
        /// non-null id in stored order.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (this.Elements.Data is DataEntry.Value && this.Elements.Value != null)
            {
                foreach (var id in this.Elements.Value.Where(x => !x.IsNull)) { yield return id; }
            }
        }
        
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
          IfcId id = this.IfcId.IfcIdCopy(map);
          // Every id in the collection and the object's own id are translated through map, and the
          // public constructor adds the copy to other.
          Entry<ReadOnlyCollection<IfcId>> elements = this.Elements.IfcIdCopy(map);
          new IfcGeometricSet(other, id, elements);
        }
        
        public override bool SameData(IIfcBase item)
        {
            return this.SameContent(item);
        }
        
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) return false;
            if (!(item is IfcGeometricSet element)) return false;
            // The collection is compared with the express-set helper, not with the entry operator
            // used for scalar attributes.
            return IfcClassId.IfcGeometricSet == element.ClassId() 
              && Elements.ContentEqualsExpressSet(element.Elements);
        }
        
        private static uint ComputeContentHash(
            Entry<ReadOnlyCollection<IfcId>> elements_1)
        {
            Crc32 c = new Crc32();
            // Hashes the collection with the matching express-set helper, so sets that
            // ContentEqualsExpressSet treats as equal are meant to hash alike.
            c.AddExpressSet(elements_1);
            return c.Inverse;
        }
        
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 c = new Crc32();
            // Member ids are replaced by the deep hashes of the objects they point to.
            c.AddDeepHashExpressSet(this.Database, this.Elements, addOns);
            List<IfcId> subAddOns;
            List<IfcId> addOnsList = addOns != null && addOns.TryGetValue(this.IfcId, out subAddOns) ? subAddOns : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOnsList, addOns, true));
            return c.Inverse;
        }
        
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
                return false;
            if (!(item is IfcGeometricSet obj))
                return false;
            if (IfcClassId.IfcGeometricSet != obj.ClassId())
                return false;
            // Members are compared deeply across the two databases before the add-on lists are
            // checked.
            if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.Elements, thisAddOns, obj.Database, obj.Elements, itemAddOns))
                return false;
            List<IfcId> subAddOns1;
            List<IfcId> thisAddOnsList = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out subAddOns1) ? subAddOns1 : null;
            List<IfcId> subAddOns2;
            List<IfcId> itemAddOnsList = itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out subAddOns2) ? subAddOns2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOnsList, thisAddOns, obj.Database, itemAddOnsList, itemAddOns, true);
        }
    }
}
