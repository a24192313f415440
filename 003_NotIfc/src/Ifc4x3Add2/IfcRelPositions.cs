/*
 * Holds one positioning relationship in an IfcDatabase: a single relating positioning element id
 * and a collection of related product ids, each stored in an Entry whose Data flag marks whether a
 * value is present. Objects come from parsed attribute strings, from Spawn, from AddCopyTo into
 * another database, or from RespawnRelationship, and each of these goes through the public
 * constructor, which hashes the content and calls AddToDatabase. The related products are treated
 * as a set: content hashing, content equality, deep hashing and deep equality all use the
 * ExpressSet variants. The relationship offers itself as an add-on to no object.
 */
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcRelPositions : IfcRelConnects
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRelPositions;
        }
        public readonly Entry<IfcId> RelatingPositioningElement;
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> RelatedProducts;
        /// <summary>
        /// The content hash is worked out from the arguments before any field exists. Field
        /// assignment happens in the private constructor, and registration through AddToDatabase
        /// comes last.
        /// </summary>
        public IfcRelPositions(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingPositioningElement_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedProducts_6): this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingPositioningElement_5, relatedProducts_6, ComputeContentHash(name_3, description_4, relatingPositioningElement_5, relatedProducts_6))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Sets the two fields and leaves registration to the public constructor that chains here.
        /// </summary>
        private IfcRelPositions(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingPositioningElement_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedProducts_6, uint contentHash): base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            RelatingPositioningElement = relatingPositioningElement_5;
            RelatedProducts = relatedProducts_6;
        }
        /// <summary>
        /// Throws if db already holds globalId_1, then numbers the object one past the current
        /// maximum: a database whose highest id is 99 gets #100.
        /// </summary>
        public static IfcRelPositions Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingPositioningElement_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedProducts_6)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new System.Exception("IfcRelPositions.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcRelPositions(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingPositioningElement_5, relatedProducts_6);
        }
		/// <summary>
		/// Position 0 is not read because the GlobalId is supplied separately. Absent positions
		/// become "$". Each parse failure logs an error, substitutes a Null entry (an empty
		/// collection for the products), and clears success, but the object is still constructed
		/// and registered.
		/// </summary>
		public static System.ValueTuple<bool, IfcBase?> TryRelPositionsFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
		{
			bool success = true;
			string str = 1 < data.Count ? data[1] : "$";
			if (!(ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelPositions " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 2 < data.Count ? data[2] : "$";
			if (!(ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelPositions " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 3 < data.Count ? data[3] : "$";
			if (!(ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelPositions " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 4 < data.Count ? data[4] : "$";
			if (!(ImportIO.TryFromIfcString(str, out Entry<IfcId> relatingPositioningElement_5)))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelPositions " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				relatingPositioningElement_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 5 < data.Count ? data[5] : "$";
			if (!(ImportIO.TryFromIfcString(str, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedProducts_6)))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelPositions " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				relatedProducts_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
            return (success, new IfcRelPositions(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingPositioningElement_5, relatedProducts_6));
		}
        public override string ToString()
        {
            // Name and Description are serialised through SelectToIfcString with Database, and the
            // other fields through ToIfcString.
            return this.IfcId.ToIfcString() + "= IFCRELPOSITIONS(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + RelatingPositioningElement.ToIfcString() + "," + RelatedProducts.ToIfcString() + ");";
        }
        public override IfcId GetRelatingObjectId()
        {
            // Returns the stored id as is, without looking at the Data flag.
            return RelatingPositioningElement.Value;
        }
        public override System.Collections.Generic.IEnumerable<IfcId> GetRelatedObjectIds()
        {
            // Produces nothing for an unset entry or a null collection, and it drops Null ids.
            if (RelatedProducts.Data == DataEntry.Value && RelatedProducts.Value != null) foreach (var id in RelatedProducts.Value.Where((id) => !id.IsNull)) yield return id;
        }
        /// <summary>
        /// Yields base references, then the positioning element, then the products in stored order,
        /// with no removal of repeats.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) yield return id;
            if (RelatingPositioningElement.Data == DataEntry.Value) { var id = RelatingPositioningElement.Value; if (!id.IsNull) yield return RelatingPositioningElement.Value; }
            if (RelatedProducts.Data == DataEntry.Value && RelatedProducts.Value != null) foreach (var id in RelatedProducts.Value.Where((id) => !id.IsNull)) yield return id;
        }
        /// <summary>
        /// Uses map to remap this object's id and every reference. GlobalId is carried over
        /// unchanged, and the public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var relatingPositioningElement_5 = RelatingPositioningElement.IfcIdCopy(map);
            var relatedProducts_6 = RelatedProducts.IfcIdCopy(map);
            new IfcRelPositions(other, newIfcId, GlobalId, ownerHistory_2, name_3, description_4, relatingPositioningElement_5, relatedProducts_6);
        }
        /// <summary>
        /// Returns IfcId.Null after removing the relationship when the positioning element is
        /// unset, Null or deprecated, or when the products are unset, empty or all deprecated. It
        /// returns null when no product is deprecated. Otherwise it returns the new id of a rebuilt
        /// copy that keeps only the remaining products. Example: products {3,8} with deprecations
        /// {8} yields a replacement holding {3}.
        /// </summary>
        public override IfcId? RespawnRelationship(System.Collections.Generic.HashSet<IfcId> deprecations)
        {
            var relatedProductsChanged = false;
            if (RelatingPositioningElement.Data != DataEntry.Value || RelatingPositioningElement.Value.IsNull || deprecations.Contains(RelatingPositioningElement.Value)){ Database.RemoveObject(IfcId); return NotIfc.IfcId.Null; }
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedProducts_6;
            if (RelatedProducts.Data != DataEntry.Value || RelatedProducts.Value is null || RelatedProducts.Value.Count == 0 || RelatedProducts.Value.All(id => deprecations.Contains(id))) { Database.RemoveObject(IfcId); return NotIfc.IfcId.Null; }
            relatedProducts_6 = RelatedProducts;
            // The surviving ids keep their original order and are wrapped as a Value entry. At
            // least one survives because the previous check removes the fully deprecated case.
            if (RelatedProducts.Value.Any(id => deprecations.Contains(id))) { relatedProducts_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, new System.Collections.ObjectModel.ReadOnlyCollection<IfcId>(RelatedProducts.Value.Where(id => !deprecations.Contains(id)).ToArray())); relatedProductsChanged = true; }
            if (!(relatedProductsChanged)) return null;
            // The current object is removed before its replacement, which carries the same
            // GlobalId and references, is built.
            Database.RemoveObject(IfcId);
            return new IfcRelPositions(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingPositioningElement, relatedProducts_6).IfcId;
        }
        /// <summary>
        /// Identity-level check: GlobalId and OwnerHistory must match before SameContent is
        /// consulted.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is null) return false;
            if ((item as IfcRelPositions) is not IfcRelPositions r) return false;
            if (GlobalId != r.GlobalId) return false;
            if (OwnerHistory != r.OwnerHistory) return false;
            return SameContent(r);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) return false;
            if ((item as IfcRelPositions) is not IfcRelPositions r) return false;
            if (Name != r.Name) return false;
            if (Description != r.Description) return false;
            if (RelatingPositioningElement != r.RelatingPositioningElement) return false;
            // Products are compared as a set through ContentEqualsExpressSet, in step with
            // AddExpressSet in ComputeContentHash. Both must stay on the same variant, or equal
            // objects could hash differently.
            if (!RelatedProducts.ContentEqualsExpressSet(r.RelatedProducts)) return false;
            return true;
        }
        /// <summary>
        /// Uses the same fields as SameContent and leaves out GlobalId and OwnerHistory. The
        /// set-style add for the products means their order does not change the hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingPositioningElement_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedProducts_6)
        {
			Obtevia.Crc32 hash = new Obtevia.Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			hash.Add(relatingPositioningElement_5);
			hash.AddExpressSet(relatedProducts_6);
			return hash.Inverse;
        }
        /// <summary>
        /// Always returns an empty sequence, unlike the nesting relationship, which returns its
        /// relating object here.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// callAsAddOn is ignored: the positioning element is always hashed, and DeepEquals
        /// likewise always compares it.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var deepHash = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(deepHash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(deepHash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(deepHash, Database, RelatingPositioningElement, addOns);
            // The set variant matches DeepEqualsExpressSet below, so reordered products give the
            // same deep hash and compare equal.
            ImportDeepComparison.AddDeepHashExpressSet(deepHash, Database, RelatedProducts, addOns);
            var addOnList = addOns is not null && addOns.TryGetValue(this.IfcId, out var r) ? r : null;
            // Add-ons listed under this object's own id are hashed as a set. When addOns is null
            // or has no entry, null is passed on.
            deepHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
            return deepHash.Inverse;
        }
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if ((item as IfcRelPositions) is not IfcRelPositions r) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, r.Database, r.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, r.Database, r.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RelatingPositioningElement, thisAddOns, r.Database, r.RelatingPositioningElement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedProducts, thisAddOns, r.Database, r.RelatedProducts, itemAddOns)) return false;
            // The two add-on lists are looked up separately, each under its owner's IfcId in its
            // own dictionary, since the objects may belong to different databases.
            var addOnList_1 = thisAddOns is not null && thisAddOns.TryGetValue(this.IfcId, out var r_1) ? r_1 : null;
            var addOnList_2 = itemAddOns is not null && itemAddOns.TryGetValue(r.IfcId, out var r_2) ? r_2 : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOnList_1, thisAddOns, r.Database, addOnList_2, itemAddOns, true)) return false;
            return true;
        }
    }
}
