using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// A topological path given only as an ordered list of edge references; it has no globally
    /// unique id, so Spawn can reuse an instance with equal content.
    /// </summary>
    public sealed class IfcPath : global::NotIfc.Ifc4x3Add2.IfcTopologicalRepresentationItem
    {
        /// <summary>
        /// A list of references to IfcOrientedEdge objects.
        /// </summary>
        public readonly global::NotIfc.Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<global::NotIfc.IfcId>> EdgeList;

        /// <summary>
        /// Get the class id of this instance.
        /// </summary>
        /// <returns>The class id</returns>
        public override global::NotIfc.Ifc4x3Add2.IfcClassId ClassId()
        {
            return global::NotIfc.Ifc4x3Add2.IfcClassId.IfcPath;
        }

        /// <summary>
        /// Constructor for IfcPath.
        /// </summary>
        /// <param name="database">The instance database.</param>
        /// <param name="id">The IfcId of the instance. The value NotIfc.IfcId.Null can be given as IfcId which will generate a unique identifier for the instance.</param>
        /// <param name="edgeList_1">A list of references to IfcOrientedEdge objects.</param>
        public IfcPath(global::NotIfc.Ifc4x3Add2.IfcDatabase database, global::NotIfc.IfcId id, global::NotIfc.Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<global::NotIfc.IfcId>> edgeList_1):
            this(database, id, edgeList_1, ComputeContentHash(edgeList_1))
        {
            // Only the public constructor registers the instance; the private one leaves it out of
            // the database so Spawn can build a probe without side effects.
            AddToDatabase();
        }

        /// <summary>
        /// Builds an instance without registering it. Spawn calls it with a null database to get a
        /// throwaway instance for lookup.
        /// </summary>
        private IfcPath(global::NotIfc.Ifc4x3Add2.IfcDatabase database, global::NotIfc.IfcId id, global::NotIfc.Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<global::NotIfc.IfcId>> edgeList_1, uint contentHash)
        : base(database, id, contentHash)
        {
            EdgeList = edgeList_1;
        }

        /// <summary>
        /// Find an instance with same content in the database. If such instance is found it is returned. 
        /// If no instance is found it is created.
        /// </summary>
        /// <param name="db">The instance database.</param>
        /// <param name="edgeList_1">A list of references to IfcOrientedEdge objects.</param>
        /// <returns>An instance (of IfcPath) with given content.</returns>
        public static global::NotIfc.Ifc4x3Add2.IfcPath Spawn(global::NotIfc.Ifc4x3Add2.IfcDatabase db, global::NotIfc.Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<global::NotIfc.IfcId>> edgeList_1)
        {
            // The hash is computed once and shared by the probe and the new instance, so both
            // carry the same value.
            var contentHash = ComputeContentHash(edgeList_1);
            // The probe is never added anywhere. It only lets the database find instances with
            // equal content.
            var existing = db.ExistingIfcId(new global::NotIfc.Ifc4x3Add2.IfcPath(null, global::NotIfc.IfcId.Null, edgeList_1, contentHash));
            if (existing != null)
                return (IfcPath)db.GetObject(new global::NotIfc.IfcId(existing.Min(x => x.Id)));
            else
            {
                // A new id is one past the current maximum, e.g. 41 when the largest id is 40.
                var newObj = new global::NotIfc.Ifc4x3Add2.IfcPath(db, new global::NotIfc.IfcId(db.MaxIfcId() + 1), edgeList_1, contentHash);
                newObj.AddToDatabase();
                return newObj;
            }
        }

        /// <summary>
        /// Side effect-free attempt to make an instance from ifc exchange data in conformance with the schema.
        /// It will never throw an exception but rather the boolean part of the return type signals a successful conversion (true) or not (false).
        /// In case of a non-successful conversion, the instance will be made without setting the non-conforming data entries.
        /// </summary>
        /// <param name="database">The instance database.</param>
        /// <param name="id">The IfcId of the instance. The value NotIfc.IfcId.Null can be given as IfcId which will generate a unique identifier for the instance.</param>
        /// <param name="globalId">The global id (note - this has already been set on the instance and would notmally be ignored).</param>
        /// <param name="data">The list of strings with encoded data.</param>
        /// <returns>A boolean and the new instance.</returns>
        public static (Boolean, global::NotIfc.Ifc4x3Add2.IfcBase) TryPathFromIfcString(global::NotIfc.Ifc4x3Add2.IfcDatabase database, global::NotIfc.IfcId id, global::Obtevia.QGuid globalId, global::System.Collections.Generic.List<string> data)
        {
            string s;
            Boolean success = true;
            // A missing field is read as "$", the exchange-file token for an unset value, so short
            // data lists parse instead of failing.
            s = 0 < data.Count ? data[0] : "$";
            global::NotIfc.Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<global::NotIfc.IfcId>> edgeList_1;
            if (!ImportIO.TryFromIfcString(s, out edgeList_1))
            {
                success = false;
                global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcPath " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // On a parse error the edge list becomes a null entry holding an empty collection,
                // so later code never meets a null collection. The error is reported, and success
                // becomes false.
                edgeList_1 = new global::NotIfc.Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<global::NotIfc.IfcId>>(global::NotIfc.DataEntry.Null, ImportIO.EmptyIfcIdCollection); // null it
            }


            // The public constructor is used here, so the instance is added to the database even
            // when parsing failed.
            return (success, new global::NotIfc.Ifc4x3Add2.IfcPath(database, id, edgeList_1));
        }

        public override string ToString()
        {
            return
             ImportIO.ToIfcString(IfcId) + "= IFCPATH(" + 
            ImportIO.ToIfcString(EdgeList) +
            ");";
        }

        /// <summary>
        /// Return the sequence of IfcIds that are used as tokens in the instance (not including HasProperties or IsRelatedBy)
        /// </summary>
        public override global::System.Collections.Generic.IEnumerable<global::NotIfc.IfcId> ReferencedIfcIds()
        {
            if (EdgeList.Data == global::NotIfc.DataEntry.Value)
            {
                // The collection is checked for null as well as the entry flag, because a
                // value-flagged entry can still hold a null collection.
                if (EdgeList.Value != null)
                {
                    // Null ids in the list are skipped so that callers only get real references.
                    foreach (var item in EdgeList.Value.Where(id => !id.IsNull))
                    {
                        yield return item;
                    }
                }
            }
        }

        public override void AddCopyTo(global::System.Collections.Generic.Dictionary<global::NotIfc.IfcId, global::NotIfc.IfcId> map, IfcDatabase other)
        {
            // Both the instance id and every edge id are mapped through the map, so the copy
            // refers to instances in the other database.
            NotIfc.IfcId copyId = IfcId.IfcIdCopy(map);
            NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> copyEdgeList = EdgeList.IfcIdCopy(map);
            new IfcPath(other, copyId, copyEdgeList);
        }

        /// <summary>
        /// IfcPath has no global id or owner history, so data equality is the same as content
        /// equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            var p = item as IfcPath;
            if (p == null)
                return false;

            if (!ImportExtensions.ContentEquals(EdgeList, p.EdgeList))
                return false;

            return true;
        }

        /// <summary>
        /// Only the edge list goes into the hash, and it must use the same fields that SameContent
        /// compares, or equal instances would hash differently.
        /// </summary>
        private static uint ComputeContentHash(global::NotIfc.Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<global::NotIfc.IfcId>> edgeList_1)
        {
            var hash = new global::Obtevia.Crc32();
            hash.Add(edgeList_1);
            return hash.Inverse;
        }

        /// <summary>
        /// IfcPath is never attached to another instance as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            var hash = new Crc32();

            // Edges are hashed by the content they refer to rather than by id, so equal paths in
            // different databases hash the same.
            hash.AddDeepHash(Database, EdgeList, addOns);

            List<IfcId> tmpThis1;
            // Add-ons registered for this instance are folded into the hash, so two paths with
            // equal edges but different add-ons hash differently.
            var addOns1 = addOns != null && addOns.TryGetValue(IfcId, out tmpThis1) ? tmpThis1 : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns1, addOns, true));

            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if (item == null)
                return false;
            var p = item as IfcPath;
            if (p == null)
                return false;

            // Edges are compared by what they refer to, each side looked up in its own database,
            // so the ids themselves may differ.
            if (!Database.DeepEquals(EdgeList, thisAddOns, p.Database, p.EdgeList, itemAddOns))
                return false;

            List<IfcId> tmpThis1;
            // A missing add-on entry on either side counts as null, and the set comparison then
            // decides whether both are empty.
            var addon1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out tmpThis1) ? tmpThis1 : null;
            List<IfcId> tmpItem1;
            var addon2 = itemAddOns != null && itemAddOns.TryGetValue(p.IfcId, out tmpItem1) ? tmpItem1 : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addon1, thisAddOns, p.Database, addon2, itemAddOns, true))
                return false;

            return true;

        }
    }
}
