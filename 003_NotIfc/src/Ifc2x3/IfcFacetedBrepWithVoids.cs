/*
 * Models a faceted boundary-representation solid: an outer shell reference held by the base class,
 * plus a set of void references. It moves these objects between IFC text and an IfcDatabase.
 * Objects enter the database in one of two ways. The public constructor hashes the content and
 * registers the object. Spawn first probes the database with an unregistered instance carrying
 * that same hash, and reuses the lowest matching id if one exists. The parser builds instances
 * from STEP argument strings, ToString writes them back in the same order, and AddCopyTo rebuilds
 * them in another database through an id map. SameContent compares attribute values directly,
 * while DeepHash and DeepEquals follow references and add-on lists.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// NotIfc representation of IfcFacetedBrepWithVoids.
    /// <para><see href="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcgeometricmodelresource/lexical/ifcfacetedbrepwithvoids.htm"/></para>
    /// </summary>
    public sealed class IfcFacetedBrepWithVoids : IfcManifoldSolidBrep
    {
        #region Attributes
		/// <summary>
		/// References to the void shells. Hashing and both comparison paths handle them only
		/// through the ExpressSet helpers, not as a plain ordered list.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> Voids;
		#endregion

        /// <summary>
        /// Type Identifier. <see cref="IfcClassId"/>
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcFacetedBrepWithVoids;

		/// <summary>
		/// Computes the content hash from the same two attributes that SameContent compares, then
		/// registers the object. Every instance built through this constructor lands in the
		/// database, including parsed objects and copies.
		/// </summary>
		public IfcFacetedBrepWithVoids(IfcDatabase database, IfcId id, Entry<IfcId> outer_1, Entry<ReadOnlyCollection<IfcId>> voids_2)
            : this(database, id, outer_1, voids_2,
                   ComputeContentHash(outer_1, voids_2))
        { AddToDatabase(); }

        /// <summary>
        /// Does not register the object. Spawn relies on this, both for its throwaway probe and for
        /// the new object, which it registers itself.
        /// </summary>
        private IfcFacetedBrepWithVoids(IfcDatabase database, IfcId id, Entry<IfcId> outer_1, Entry<ReadOnlyCollection<IfcId>> voids_2, uint contentHash)
            : base(database, id, outer_1, contentHash)
        {
            this.Voids = voids_2;
        }

        /// <summary>
        /// Creates new <see cref="IfcFacetedBrepWithVoids"/> or returns existing <see cref="IfcFacetedBrepWithVoids"/> with same content in database.
        /// Adds <see cref="IfcFacetedBrepWithVoids"/> to database.
        /// </summary>
        /// <returns>Returns new <see cref="IfcFacetedBrepWithVoids"/> or returns existing <see cref="IfcFacetedBrepWithVoids"/> with same content in database.</returns>
        public static IfcFacetedBrepWithVoids Spawn(IfcDatabase db, Entry<IfcId> outer_1, Entry<ReadOnlyCollection<IfcId>> voids_2)
        {
            uint hash = ComputeContentHash(outer_1, voids_2);
            // The probe has a null database and IfcId.Null and is never added. It exists only so
            // ExistingIfcId can match it by hash and content.
            var existing = db.ExistingIfcId(new IfcFacetedBrepWithVoids(null, IfcId.Null, outer_1, voids_2, hash));
            if (existing != null)
                return (IfcFacetedBrepWithVoids)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // The new id is one past the current maximum. For example, a maximum of 57 gives 58.
            IfcFacetedBrepWithVoids ifcFacetedBrepWithVoids = new IfcFacetedBrepWithVoids(db, new IfcId(db.MaxIfcId() + 1), outer_1, voids_2, hash);
            ifcFacetedBrepWithVoids.AddToDatabase();
            return ifcFacetedBrepWithVoids;
        }

        /// <summary>
        /// Try to parse raw string data from IFC-file to corresponding IfcBase representation.
        /// </summary>
        public static (bool ret, IfcBase entry) TryFacetedBrepWithVoidsFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            bool success = true;
            // A missing argument is read as "$", the unset marker, so a short argument list parses
            // as unset instead of indexing past the end.
            string s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> outer_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcFacetedBrepWithVoids " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                // A bad value only logs a warning and falls back to a Null entry. Parsing goes on,
                // so an object is still built and success reports the failure.
                outer_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> voids_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcFacetedBrepWithVoids " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // The fallback carries ImportIO.EmptyIfcIdCollection rather than a null
                // collection.
                voids_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            // Registered through the public constructor even when success is false.
            return (success, new IfcFacetedBrepWithVoids(database, id, outer_1, voids_2));
        }
        /// <summary>
        /// Returns the IFC-file string representation of this object.
        /// </summary>
        public override string ToString()
        {
            // Arguments are written in parse order: Outer first, then Voids.
            return ImportIO.ToIfcString(IfcId) + "= IFCFACETEDBREPWITHVOIDS(" +
                ImportIO.ToIfcString(Outer) + "," +
                ImportIO.ToIfcString(Voids) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The base class ids come first. Voids then adds each non-null id, and adds nothing
            // when it is unset or its collection is null.
            foreach (IfcId id in base.ReferencedIfcIds())
                yield return id;
            if (Voids.Data == DataEntry.Value && Voids.Value != null)
                foreach (IfcId id in Voids.Value.Where(id => !id.IsNull))
                    yield return id;
        }

        /// <summary>
        /// Creates explicit copy of this object that can be added to other <see cref="IfcDatabase"/>.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The copy's own id and every referenced id are translated through map, so the new
            // object points into the other database rather than this one.
            var ifcId = IfcId.IfcIdCopy(map);
            var outer_1 = ImportExtensions.IfcIdCopy(Outer, map);
            var voids_2 = ImportExtensions.IfcIdCopy(Voids, map);
            // The instance is not kept. The public constructor has already registered it in the
            // other database.
            new IfcFacetedBrepWithVoids(other, ifcId, outer_1, voids_2);
        }

        /// <summary>
        /// At this level, data equality is the same as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item) { return SameContent(item); }
        public override bool SameContent(IIfcBase item)
        {
            // Must stay in step with ComputeContentHash, or Spawn's hash lookup and this
            // comparison would disagree about what counts as a match.
            return item != null &&
                   item is IfcFacetedBrepWithVoids o &&
                   Outer == o.Outer &&
                   Voids.ContentEqualsExpressSet(o.Voids);
        }

        /// <summary>
        /// Hashes exactly the attributes that SameContent compares, so objects with equal content
        /// get equal hashes, and Spawn can find existing matches.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> outer_1, Entry<ReadOnlyCollection<IfcId>> voids_2)
        {
            Crc32 crc32 = new Crc32();
            ImportIO.Add(crc32, outer_1);
            crc32.AddExpressSet(voids_2);
            return crc32.Inverse;
        }
        #region DeepComparison

        /// <summary>
        /// Returns all <see cref="IfcId"/>'s that this <see cref="IIfcBase"/> should be attached to.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // This type attaches to no other object as an add-on.
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Returns deep comparison hash. Can be used for sorting objects by attributes.
        /// </summary>
        /// <param name="callAsAddOn">Set true if this <see cref="IIfcBase"/> is used as add-on.</param>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Outer and Voids are hashed through their referenced objects rather than their raw
            // ids. The hash of the add-on list attached to this object is then folded in.
            // callAsAddOn is not read.
            Crc32 crc32 = new Crc32();
            crc32.AddDeepHash(Database, Outer, addOns);
            crc32.AddDeepHashExpressSet(Database, Voids, addOns);
            // The add-on list is looked up by this object's id. A null dictionary or a missing key
            // passes a null list on.
            List<IfcId> list2 = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list)) ? list : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, list2, addOns, true));
            return crc32.Inverse;
        }
        /// <summary>
        /// Returns true if deep comparison is true.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Checks run from cheapest to most expensive. The first mismatch returns false: type,
            // then the deep Outer comparison, then the Voids set, then the add-on lists.
            if (item == null) return false;
            if (!(item is IfcFacetedBrepWithVoids o)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Outer, thisAddOns, o.Database, o.Outer, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Voids, thisAddOns, o.Database, o.Voids, itemAddOns)) return false;
            // Each side's add-on list is looked up in its own dictionary by its own id, because
            // the two objects may live in different databases.
            List<IfcId> list = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> list_1) ? list_1 : null;
            List<IfcId> list_2 = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> list_3) ? list_3 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, list, thisAddOns, o.Database, list_2, itemAddOns, true);
        }
		#endregion
    }
} // Ifc2X3 namespace
