using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Surface model made of a set of shell references held in SbsmBoundary.
    /// </summary>
    public sealed class IfcShellBasedSurfaceModel : IfcGeometricRepresentationItem
    {
        public readonly Entry<ReadOnlyCollection<IfcId>> SbsmBoundary;

        public override IfcClassId ClassId() { return IfcClassId.IfcShellBasedSurfaceModel; }

        #region Constructors
        /// <summary>
        /// Constructor that adds the object to the database
        /// </summary>
        public IfcShellBasedSurfaceModel(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> sbsmBoundary_1)
            : this(database, id, sbsmBoundary_1
                  , ComputeContentHash(sbsmBoundary_1)
                  )
        {
            // Registered only after SbsmBoundary is assigned in the private constructor, so the
            // database never sees an object without its boundary.
            AddToDatabase();
        }

        /// <summary>
        /// Constructor that does not add the object to the databse
        /// </summary>
        private IfcShellBasedSurfaceModel(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> sbsmBoundary_1
            , uint contentHash
            )
            : base(database, id
                  , contentHash
                  )
        {

            SbsmBoundary = sbsmBoundary_1;
        }
        #endregion

        #region Spawn
        /// <summary>
        /// Computes the content hash, checks the database for an object with the same content.
        /// Returns a new object, or an existing object if there is one with the same content in the database.
        /// If multiple inverses exist, the one with the smallest IfcId will be returned.
        /// This method should always be used to create new objects.
        /// </summary>
        public static IfcShellBasedSurfaceModel Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> sbsmBoundary_1)
        {
            // Shared hash (omits IfcId)
            uint contentHash = ComputeContentHash(sbsmBoundary_1);

            // The probe has no database and a null id, so it is used only for the content lookup
            // and never registered.
            var result = db.ExistingIfcId(new IfcShellBasedSurfaceModel(null, IfcId.Null, sbsmBoundary_1
                , contentHash
                ));
            // The smallest matching IfcId is returned, so duplicate content always resolves to the
            // same object.
            if (result != null) return (IfcShellBasedSurfaceModel)db.GetObject(new IfcId(result.Select(x => x.Id).Min()));
            var obj = new IfcShellBasedSurfaceModel(db, new IfcId(db.MaxIfcId() + 1), sbsmBoundary_1
                , contentHash
                );
            obj.AddToDatabase();
            return obj;
        }
        #endregion

        #region Import
        /// <summary>
        /// Assumes the string has no whitespace to the left and right.
        /// </summary>
        public static (bool success, IfcBase item) TryShellBasedSurfaceModelFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var success = true;
            // A missing attribute reads as "$", an unset entry.
            var element = 0 < data.Count ? data[0] : "$";
            Entry<ReadOnlyCollection<IfcId>> sbsmBoundary_1;
            // The boundary is parsed as a select of ids, which needs the database to resolve
            // inline values.
            if (!ImportIO.TrySelectFromIfcString(element, database, out sbsmBoundary_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcShellBasedSurfaceModel " + id.ToIfcString()
                    + " : Cannot parse Entry<SELECT (IfcId)> from " + element);
                // On failure the boundary becomes a null entry holding an empty collection, and
                // the object is still registered under the given id.
                sbsmBoundary_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            var item = new IfcShellBasedSurfaceModel(database, id, sbsmBoundary_1
                  );
            return (success, item);
        }
        #endregion

        #region ToIfcString
        public override string ToString() {
            return IfcId.ToIfcString() + "= IFCSHELLBASEDSURFACEMODEL(" + SbsmBoundary.SelectToIfcString(Database) + ");";
        }
        #endregion // ToIfcString

        #region ReferencedIds
        /// <summary>
        /// Yields only non-null ids, and only when the boundary holds a value; an unset or null
        /// boundary yields nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (SbsmBoundary.Data == DataEntry.Value && SbsmBoundary.Value != null)
                foreach (var id in SbsmBoundary.Value.Where(id => !id.IsNull))
                    yield return id;
        }
        #endregion

        #region Map
        #region AddCopyTo
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copy__IfcId = IfcId.IfcIdCopy(map);
            // The boundary ids must already be in map before the copy is made.
            var copy_SbsmBoundary = SbsmBoundary.IfcIdCopy(map);
            // Using constructor instead of spawn is faster, if all mapped Ids are correct.
            new IfcShellBasedSurfaceModel(other, copy__IfcId, copy_SbsmBoundary);
        }
        #endregion
        #endregion

        #region SameData / SameContent
        public override bool SameData(IIfcBase item) {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item) {
            if (!(item is IfcShellBasedSurfaceModel test)) return false;
            // The boundary is compared as a set, so shell order does not matter.
            if (!(SbsmBoundary.ContentEqualsExpressSet(test.SbsmBoundary))) return false;
            return true;
        }
        #endregion

        #region IfcObject

        /// <summary>
        /// Compute the content hash of an object that is partially filled in. The static Spawn method uses this.
        /// </summary>
        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> sbsmBoundary_1)
        {
            var hasher = new Crc32();
            // Set hashing makes the hash independent of shell order, matching the set comparison.
            ImportExtensions.AddExpressSet(hasher, sbsmBoundary_1);
            return hasher.Inverse;
        }


        #endregion // End IfcObject

        #region IfcGeometricRepresentationItem

        #endregion // End IfcGeometricRepresentationItem

        #region IfcRepresentationItem

        #endregion // End IfcRepresentationItem

        #region Deep comparison

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hasher = new Crc32();
            ImportDeepComparison.AddDeepHashExpressSet(hasher, Database, SbsmBoundary, addOns);
            // CallAsAddOn not used
            var thisAddOnList = addOns?.TryGetValue(IfcId, out var l) == true ? l : null;
            // The add-on set is folded in; an absent add-on list counts the same as an empty one.
            hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOnList, addOns, true));
            return hasher.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcShellBasedSurfaceModel test)) return false;
            // Boundaries are compared deeply as sets, followed by the add-on sets, in the same
            // order as DeepHash.
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, SbsmBoundary, thisAddOns, test.Database, test.SbsmBoundary, itemAddOns)) return false;
            // CallAsAddOn not used
            var thisAddOnList = thisAddOns?.TryGetValue(IfcId, out var l) == true ? l : null;
            var itemAddOnList = itemAddOns?.TryGetValue(test.IfcId, out var l2) == true ? l2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, test.Database, itemAddOnList, itemAddOns, true);
        }

        #endregion
    }
}
