using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{  
    /// <summary>
    /// A generic notation for a classification item instance.
    /// </summary>
    public sealed class IfcClassificationNotation : IfcBase, IIfcClassificationNotationSelect, IClassificationSelect
    {
        /// <summary>
        /// The notational fields or elements that make up the notation for this instance.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>/*IfcClassificationNotationFacet*/> NotationFacets;

        /// <summary>
        /// Returns the IfcClassId of this instance.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcClassificationNotation; }

        /// <summary>
        /// Constructs an instance.
        /// </summary>
        public IfcClassificationNotation(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>/*IfcClassificationNotationFacet*/> notationFacets_1)
            : this(database, id,
                    notationFacets_1, 
                    ComputeContentHash(notationFacets_1)) 
        {
            // The public constructor registers the instance in the database as it is built.
            // Callers that only need a probe object must use the private constructor instead.
            AddToDatabase(); 
        }

        /// <summary>
        /// This constructor stores the fields without registering the instance. Spawn relies on
        /// that to build a lookup probe with a null database and IfcId.Null.
        /// </summary>
        private IfcClassificationNotation(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>/*IfcClassificationNotationFacet*/> notationFacets_1, uint contentHash)
            : base(database, id, contentHash)
        {
            NotationFacets = notationFacets_1;
        }
          
        /// <summary>
        /// Constructs a new if needed instance.
        /// </summary>
        /// <remarks>An instance with the same content might already exists in db, in that case returns the old existing one.</remarks>
        public static IfcClassificationNotation Spawn(IfcDatabase db, 
                                                  Entry<ReadOnlyCollection<IfcId>/*IfcClassificationNotationFacet*/> notationFacets_1)
        {
            // The hash is computed once here and reused for both the probe and the new instance,
            // so the two always agree.
            uint contentHash = ComputeContentHash(notationFacets_1);
            // The probe is never added to any database. It only carries the content and hash that
            // ExistingIfcId matches against.
            var existing = db.ExistingIfcId(new IfcClassificationNotation(null, IfcId.Null, 
                                                  notationFacets_1, 
                                                  contentHash));
            // When several stored instances share this content, the one with the smallest id is
            // returned. Repeated calls then resolve to the same object.
            if (existing != null) 
            {
                return (IfcClassificationNotation)db.GetObject(new IfcId(existing.Select(x => x.Id).Min())); 
            }
            // A new id is one past the current maximum. Adding it before any other insertion keeps
            // it unique.
            var classificationNotation = new IfcClassificationNotation(db, new IfcId(db.MaxIfcId() + 1), 
                                                  notationFacets_1, 
                                                  contentHash);
            // The private constructor does not register the instance, so it is added here
            // explicitly.
            classificationNotation.AddToDatabase();
            return classificationNotation;
        }

        /// <summary>
        /// Tries to construct an instance of IfcClassificationNotation from a db, a destination IfcId, a QGuid and the parameters.
        /// </summary>
        /// <param name="database">IfcDatabase being imported to.</param>
        /// <param name="id">Id of the destination object.</param>
        /// <param name="c">Obtevia Common id for the destination object.</param>
        /// <param name="data">Parameter data as a list string.</param>
        /// <returns>Returns true if succeded. Otherwise an empty instance is created.</returns>
        public static (bool, IfcBase) TryClassificationNotationFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool result = true;
            // A parameter missing from the list is treated as "$", the STEP unset marker. Short
            // parameter lists therefore parse instead of throwing.
            var p0 = 0 < data.Count ? data[0] : "$";
            // On a parse error the message is logged and the field falls back to a null entry
            // holding an empty collection. The instance is still built, and the false result tells
            // the caller.
            Entry<ReadOnlyCollection<IfcId>/*IfcClassificationNotationFacet*/> notationFacets_1; if(!ImportIO.TryFromIfcString(p0, out notationFacets_1)) { result = false; Messages.Handle(Messages.Type.Error, "IfcClassificationNotation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + p0); notationFacets_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

            // The instance is built and added to the database even when parsing failed.
            var r = new IfcClassificationNotation(database, id,
                                                  notationFacets_1);
            return (result, r);
        }
         
        /// <summary>
        /// Returns an Ifc STEP representation of the instance.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCCLASSIFICATIONNOTATION(" + 
                            ImportIO.ToIfcString(NotationFacets) + ");";
        }

        /// <summary>
        /// Returns a list of all IfcIds directly referenced from this instance.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Entries that are not set, or set with no collection, contribute nothing. Null ids
            // inside the collection are skipped.
            if (NotationFacets.Data == DataEntry.Value && NotationFacets.Value != null) 
                foreach(var id in NotationFacets.Value.Where(id => !id.IsNull)) yield return id;
        }

        /// <summary>
        /// Constructs a copy of this instance on another database with the IfcIds of the instance and all referenced
        /// instances replaced with the mapped ones.
        /// This function is called recursively for referenced instances.
        /// </summary>
        /// <param name="map">Map for the IfcId replacement.</param>
        /// <param name="other">IfcDatabase where the new instance will be added.</param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both the instance's own id and every referenced id are translated through the map,
            // so the copy points only at ids in the target database.
            var ifcId = IfcId.IfcIdCopy(map); 
            var notationFacets_1 = NotationFacets.IfcIdCopy(map);
            // Building the copy through the public constructor is what adds it to the other
            // database. No further call is needed.
            var copy = new IfcClassificationNotation(other, ifcId, 
                                 notationFacets_1);
        }

        /// <summary>
        /// Compares to another object, also if it's null.
        /// Two instances of IfcBase are considered the same data if
        /// they are the same type and have the same content, but not neccessarily the same id.
        /// </summary>
        /// <param name="item">The item this compares to.</param>
        public override bool SameData(IIfcBase item) { return SameContent(item); }

        /// <summary>
        /// Compares to another object, also if it's null.
        /// Two instances of IfcBase are considered the same content if
        /// they are the same type and have the same content, so database and id is ignored.
        /// </summary>
        /// <param name="item">The item this compares to.</param>
        public override bool SameContent(IIfcBase item)
        {
            // Content is compared as an express set through ContentEqualsExpressSet rather than
            // with ==. Ids and databases are not compared.
            if (item == null) return false;
            if (item is IfcClassificationNotation ifcClassificationNotation)
                return NotationFacets.ContentEqualsExpressSet(ifcClassificationNotation.NotationFacets);
            return false; 
        }

        /// <summary>
        /// Calculates a content based hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>/*IfcClassificationNotationFacet*/> notationFacets_1)
        {
            var crc = new Crc32();
            // The facet ids are fed in as an express set, using the same helper family as the
            // comparison in SameContent.
            crc.AddExpressSet(notationFacets_1);
            // This value is what Spawn and ExistingIfcId use to find instances with identical
            // content.
            return crc.Inverse;
        }

        /// <summary>
        /// Returns empty because IfcClassificationNotation does not have an attribute of IfcRelAssociates. 
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Calculates a deep content based hash.
        /// </summary>
        /// <param name="addOns">An IfcId map of sorted add on instances.</param>
        /// <param name="callAsAddOn">If true the instance is handled as an add on to another (this function should only be called once with false).</param>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            // The referenced facets are hashed deeply through the database, so equal structures
            // under different ids give the same hash.
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, NotationFacets, addOns);
            // Add-ons are looked up by this instance's own id. A missing entry or a null map gives
            // null.
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var l) ? l : null;
            // The add-ons are folded in after the attributes. DeepEquals compares them in the same
            // order after the attributes.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Compares to another object with deep comparison.
        /// </summary>
        /// <param name="thisAddOns">An IfcId map of sorted add on instances on this.</param>
        /// <param name="item">The item to compare to.</param>
        /// <param name="itemAddOns">An IfcId map of sortedadd on instances on item.</param>
        /// <param name="callAsAddOn">If true the instance is handled as an add on to another.</param>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(item == null) return false;
            if(!(item is IfcClassificationNotation other)) return false;
            // The attribute set is compared first. Add-ons are checked only when the attributes
            // already match.
            if(!ImportDeepComparison.DeepEqualsExpressSet(Database, NotationFacets, thisAddOns, 
                             other.Database, other.NotationFacets, itemAddOns)) return false;
            // Each side looks up its add-ons in its own map under its own id, because the two
            // instances may live in different databases.
            var thisAddOns0 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var l) ? l : null;
            var otherAddOns0 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var l0) ? l0 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns0, thisAddOns, 
                            other.Database, otherAddOns0, itemAddOns, true);
        }
    }
}
