#pragma warning disable CS0660 // Type defines operator == or operator != but does not override Object.Equals(object o)
#pragma warning disable CS0661 // Type defines operator == or operator != but does not override Object.GetHashCode()
#pragma warning disable 1591 // Ignore "Missing XML comment for publicly visible type or member"
#pragma warning disable 1573 // Ignore "Missing XML comment for parameter", as some XML is generated from IFC schema, where the
// parameter is not described.

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Obtevia;
using NotIfc;

namespace NotIfc.Ifc2x3
{
    // From:
    // ENTITY IfcPath
    //   SUBTYPE OF(IfcTopologicalRepresentationItem);
    //     EdgeList : LIST[1 : ?] OF UNIQUE IfcOrientedEdge;

    // ****************************************************************************************************
    /// <summary>
    /// Please refer to: Xml-string //!path/p:ENTITY[@name = "IfcPath"]
    /// </summary>
    //  ****************************************************************************************************
    public sealed class IfcPath : IfcTopologicalRepresentationItem
    {
        // ****************************************************************************************************
        /// <summary>
        /// Gets the ClassId that uniquely identifies an instance of the class that overrides this method.
        /// </summary>
        /// <returns>The class id.</returns>
        //  ****************************************************************************************************
        public override IfcClassId ClassId() { return IfcClassId.IfcPath; }

        // ****************************************************************************************************
        /// <summary>
        /// EdgeList
        /// </summary>
        //  ****************************************************************************************************
        public readonly Entry<ReadOnlyCollection<IfcId>> EdgeList;

        // **************************************************************************************************** 
        /// <summary>
        /// Public constructor that sets values and adds the new instance to the given database.
        /// </summary>
        /// <param name="database">Database the new class instance is related to.</param>
        /// <param name="id">Unique id of the IFC object. In this version it must be positive. In previous
        /// versions it is possible to create instances with negative id:s.</param>
        /// <param name="edgeList">Value of the attribute.</param>
        //  ****************************************************************************************************
        public IfcPath(IfcDatabase database, IfcId id,
            Entry<ReadOnlyCollection<IfcId>> edgeList) :
            this(database, id, edgeList, ComputeContentHash(edgeList))
        {
            // Only the public constructor registers the instance; the private one stays detached
            // so Spawn can build a probe object for lookup without adding it.
            AddToDatabase();
        }

        // **************************************************************************************************** 
        /// <summary>
        /// Private constructor that is either used when constructing an object using database
        /// and attributes or adding a new instance to database.
        /// </summary>
        /// <param name="database">Database the new class instance is related to.</param>
        /// <param name="id">Id as stored in database.</param>
        /// <param name="edgeList">Attribute value.</param>
        //  ****************************************************************************************************
        private IfcPath(IfcDatabase database, IfcId id,
            Entry<ReadOnlyCollection<IfcId>> edgeList, uint contentHash) :
            base(database, id, contentHash)
        {
            EdgeList = edgeList;
        }

        // ****************************************************************************************************
        /// <summary>
        /// Creates a new instance or returns an already existing one if there is one containing
        /// same data, except the Id.
        /// </summary>
        /// <param name="db">Where to get existing instances.</param>
        /// <param name="edgeList"></param>
        /// <returns>New or already existing instance.</returns>
        //  ****************************************************************************************************
        public static IfcPath Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> edgeList)
        {
            // The hash is computed once and shared by the probe and, if needed, the new instance,
            // so both hash alike.
            var hash = ComputeContentHash(edgeList);
            // The probe has no database and a null id; it exists only to ask the database for
            // instances with the same content.
            var existingIds = db.ExistingIfcId(new IfcPath(null, IfcId.Null, edgeList, hash));
            if (existingIds != null)
                return (IfcPath)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
            // A new id is one above the current maximum, keeping ids positive and unused.
            var result = new IfcPath(db, new IfcId(db.MaxIfcId() + 1), edgeList, hash);
            // The private constructor does not register, so registration happens here explicitly.
            result.AddToDatabase();
            return result;
        }

        // --------------------------------------------------------------------------------------------------------
        public static (bool, IfcBase) TryPathFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
        {
            // Parsing continues after a failure so every bad attribute is reported, and the caller
            // still gets an object plus the failure flag.
            bool ok = true;

            // EdgeList : LIST[1 : ?] OF UNIQUE IfcOrientedEdge;
            var s = (0 < data.Count) ? data[0] : "$";
            // A missing position is read as "$", the unset marker, rather than indexing past the
            // list.
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> edgeList))
            {
                ok = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPath " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // On failure the list falls back to a null entry with an empty collection, so
                // later code never meets a null collection.
                edgeList = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            // The public constructor is used, so the parsed instance is added to the database.
            return (ok, new IfcPath(database, id, edgeList));
        }

        // ********************************************************************************************************
        /// <summary>
        /// Implicit string conversion.
        /// </summary>
        /// <returns>Class content as IFC format string.</returns> 
        //  ********************************************************************************************************
        public override string ToString()
        {
            // The attribute order must match the schema declaration, since the text is read back
            // by position.
            return ImportIO.ToIfcString(IfcId) + "= IFCPATH(" +
                ImportIO.ToIfcString(EdgeList) + ");";
        }

        // ****************************************************************************************************
        /// <summary>
        /// This method is executed when the reference statistics is recalculated. In this method
        /// only cross references, neither attributes nor inverses, should be added, as in the
        /// default implementation. Other references have already been added unless
        /// they have bool caller = false parameter.
        /// </summary>
        /// <returns>Overriders of this method should return the cross referenced IFC ids, including
        /// duplicates, using yield return.</returns>
        //  ****************************************************************************************************
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The null check guards a value entry whose collection is missing; null ids inside the
            // list are dropped.
            if (EdgeList.Data == DataEntry.Value && EdgeList.Value != null)
                foreach (var ifcId in EdgeList.Value.Where(id => !id.IsNull))
                    yield return ifcId;
        }

        #region Automatically generated methods for copying and comparing IfcEntities.

        // --------------------------------------------------------------------------------------------------------
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Ids are translated through the map so the copy points at the copies of referenced
            // objects in the other database.
            var copyIfcId = IfcId.IfcIdCopy(map);
            var edgeList = EdgeList.IfcIdCopy(map);

            // The result is unused on purpose: constructing it adds it to the other database.
            var result = new IfcPath(other, copyIfcId, edgeList);
        }

        // --------------------------------------------------------------------------------------------------------
        public override bool SameData(IIfcBase item)
        {
            // IfcPath has no GlobalId or OwnerHistory, so same data and same content are the same
            // test.
            return SameContent(item);
        }

        // --------------------------------------------------------------------------------------------------------
        public override bool SameContent(IIfcBase item)
        {
            var other = item as IfcPath;
            if (other == null)
                return false;
            // Lists are compared by content and order, not by reference.
            if (!EdgeList.ContentEquals(other.EdgeList))
                return false;
            return true;
        }

        // --------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Computes the content hash from the attribute values.
        /// </summary>
        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> edgeList)
        {
            // The hash feeds deduplication in Spawn, so it must cover exactly what SameContent
            // compares.
            var crc32 = new Obtevia.Crc32();
            ImportExtensions.Add(crc32, edgeList);
            return crc32.Inverse;
        }

        // --------------------------------------------------------------------------------------------------------
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        // --------------------------------------------------------------------------------------------------------
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Obtevia.Crc32();

            // The deep hash follows referenced edges through the database rather than hashing
            // their raw ids, so equal structures with different ids hash alike.
            ImportDeepComparison.AddDeepHash(crc32, Database, EdgeList, addOns);
            // Add-on objects attached to this id are folded into the hash; a missing map or entry
            // is treated as no add-ons.
            var addOn = addOns != null && addOns.TryGetValue(this.IfcId, out var found) ? found : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));

            return crc32.Inverse;
        }

        // --------------------------------------------------------------------------------------------------------
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (!(item is IfcPath other))
                return false;
            // Edges are compared by following references in each side's own database, so the two
            // objects may sit in different databases.
            if (!ImportDeepComparison.DeepEquals(Database, EdgeList, thisAddOns, other.Database, other.EdgeList, itemAddOns))
                return false;
            // Add-on lists are looked up by each object's own id in its own map; null means no
            // add-ons.
            var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisFound) ? thisFound : null;
            var otherAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherFound) ? otherFound : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true))
                return false;

            return true;
        }
        #endregion // Automatically generated methods for copying and comparing IfcEntities.

    }
}
