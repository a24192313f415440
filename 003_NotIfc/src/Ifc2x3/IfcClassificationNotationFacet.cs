using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{  
    /// <summary>
    /// An individual element or field that makes up a ClassificationNotation. For example, the notation for stainless steel sheets is composed of grade and
    /// thickness.
    /// </summary>
    public sealed class IfcClassificationNotationFacet : IfcBase
    {
        /// <summary>
        /// The value of this ClassificationNotation element.
        /// </summary>
        public readonly Entry<IfcId/*IfcIdentifier*/> NotationValue;

        /// <summary>
        /// Returns the IfcClassId of this instance.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcClassificationNotationFacet; }

        /// <summary>
        /// Constructs an instance.
        /// </summary>
        public IfcClassificationNotationFacet(IfcDatabase database, IfcId id, Entry<IfcId/*IfcIdentifier*/> notationValue_1)
            : this(database, id,
                    notationValue_1, 
                    ComputeContentHash(notationValue_1)) 
        {
            // The public constructor registers the instance in the database as it is built. Spawn
            // uses the private constructor to avoid that.
            AddToDatabase(); 
        }

        /// <summary>
        /// This constructor does not register the instance. It serves as the unregistered lookup
        /// probe in Spawn and as the base for new instances there.
        /// </summary>
        private IfcClassificationNotationFacet(IfcDatabase database, IfcId id, Entry<IfcId/*IfcIdentifier*/> notationValue_1, uint contentHash)
            : base(database, id, contentHash)
        {
            NotationValue = notationValue_1;
        }
          
        /// <summary>
        /// Constructs a new if needed instance.
        /// </summary>
        /// <remarks>An instance with the same content might already exists in db, in that case returns the old existing one.</remarks>
        public static IfcClassificationNotationFacet Spawn(IfcDatabase db, 
                                                  Entry<IfcId/*IfcIdentifier*/> notationValue_1)
        {
            // The same hash value is shared by the probe and by any new instance created below.
            uint contentHash = ComputeContentHash(notationValue_1);
            var existing = db.ExistingIfcId(new IfcClassificationNotationFacet(null, IfcId.Null, 
                                                  notationValue_1, 
                                                  contentHash));
            // Among several stored matches, the smallest id wins, so the result is the same on
            // every call.
            if (existing != null) 
            {
                return (IfcClassificationNotationFacet)db.GetObject(new IfcId(existing.Select(x => x.Id).Min())); 
            }
            // The new id is one past the current maximum id in the database.
            var classificationNotationFacet = new IfcClassificationNotationFacet(db, new IfcId(db.MaxIfcId() + 1), 
                                                  notationValue_1, 
                                                  contentHash);
            // The instance is added explicitly because the private constructor does not add it.
            classificationNotationFacet.AddToDatabase();
            return classificationNotationFacet;
        }

        /// <summary>
        /// Tries to construct an instance of IfcClassificationNotationFacet from a db, a destination IfcId, a QGuid and the parameters.
        /// </summary>
        /// <param name="database">IfcDatabase being imported to.</param>
        /// <param name="id">Id of the destination object.</param>
        /// <param name="c">Obtevia Common id for the destination object.</param>
        /// <param name="data">Parameter data as a list string.</param>
        /// <returns>Returns true if succeded. Otherwise an empty instance is created.</returns>
        public static (bool, IfcBase) TryClassificationNotationFacetFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool result = true;
            // A missing parameter is treated as the STEP unset marker "$".
            var p0 = 0 < data.Count ? data[0] : "$";
            // On a parse error the message is logged and the value falls back to a null entry with
            // IfcId.Null. The instance is still created, and the false result signals the failure.
            Entry<IfcId/*IfcIdentifier*/> notationValue_1; if(!ImportIO.TryFromIfcString(p0, out notationValue_1)) { result = false; Messages.Handle(Messages.Type.Error, "IfcClassificationNotationFacet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p0); notationValue_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            var r = new IfcClassificationNotationFacet(database, id,
                                                  notationValue_1);
            return (result, r);
        }
         
        /// <summary>
        /// Returns an Ifc STEP representation of the instance.
        /// </summary>
        public override string ToString()
        {
            // The value is written with SelectToIfcString and the database, not the plain id form
            // used for entity lists.
            return ImportIO.ToIfcString(IfcId) + "= IFCCLASSIFICATIONNOTATIONFACET(" + 
                            ImportIO.SelectToIfcString(NotationValue, Database) + ");";
        }

        /// <summary>
        /// Returns a list of all IfcIds directly referenced from this instance.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // An id is reported only when the entry holds a value and that value is not
            // IfcId.Null.
            if (NotationValue.Data == DataEntry.Value) 
            { 
                var id = NotationValue.Value; 
                if (!id.IsNull) yield return NotationValue.Value;
            }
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
            // Both the own id and the value id are translated through the map to their
            // counterparts in the target database.
            var ifcId = IfcId.IfcIdCopy(map); 
            var notationValue_1 = NotationValue.IfcIdCopy(map);
            // The public constructor adds the copy to the other database.
            var copy = new IfcClassificationNotationFacet(other, ifcId, 
                                 notationValue_1);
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
            if (item == null) return false;
            if (item is IfcClassificationNotationFacet ifcClassificationNotationFacet)
                return NotationValue == ifcClassificationNotationFacet.NotationValue;
            return false; 
        }

        /// <summary>
        /// Calculates a content based hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId/*IfcIdentifier*/> notationValue_1)
        {
            var crc = new Crc32();
            // The hash covers only the notation value, matching what SameContent compares.
            ImportIO.Add(crc, notationValue_1);
            return crc.Inverse;
        }

        /// <summary>
        /// Returns empty because IfcClassificationNotationFacet does not have an attribute of IfcRelAssociates. 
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
            // The value is hashed deeply against the database, so content rather than the raw id
            // drives the result.
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, NotationValue, addOns);
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var l) ? l : null;
            // Add-ons are hashed after the attribute, in the same order in which DeepEquals checks
            // them.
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
            if(!(item is IfcClassificationNotationFacet other)) return false;
            // The attribute is compared first. The add-on comparison runs only when it matches.
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, NotationValue, thisAddOns, 
                             (IfcDataStorage)other.Database, other.NotationValue, itemAddOns)) return false;
            // Each side reads its add-ons from its own map, keyed by its own id.
            var thisAddOns0 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var l) ? l : null;
            var otherAddOns0 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var l0) ? l0 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns0, thisAddOns, 
                            other.Database, otherAddOns0, itemAddOns, true);
        }
    }
}
