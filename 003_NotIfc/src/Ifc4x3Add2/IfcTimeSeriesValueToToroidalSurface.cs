/*
 * Defines three IFC entity classes and one abstract base that share one pattern: each keeps its
 * attributes as Entry values, computes a CRC32 content hash when constructed, and registers itself
 * in an IfcDatabase through its public constructor. Objects come from a list of attribute strings
 * via the Try...FromIfcString methods and go back to text via ToString. Spawn creates a new object
 * only when no equal one is found. AddCopyTo rebuilds an object in another database through an id
 * map. SameContent compares attributes directly, while DeepHash and DeepEquals follow references
 * and add-on lists across databases.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4x3Add2
{
    // Entities
    /// <summary>
    /// IfcTimeSeriesValue
    /// </summary>
    public sealed class IfcTimeSeriesValue : IfcBase
    {
        
        public override IfcClassId ClassId()
        {
            // Fixed tag that identifies this concrete class regardless of how the object is
            // referenced.
            return IfcClassId.IfcTimeSeriesValue;
        }
        
        /// <summary>
        /// SELECT(
        /// IfcBoolean,
        /// IfcInteger,
        /// IfcReal,
        /// IfcDate,
        /// IfcDateTime,
        /// IfcDuration,
        /// IfcLabel,
        /// IfcText)
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> ListValues;
        
        /// <summary>
        /// Computes the content hash from the list before chaining, so the base receives it at
        /// construction; then registers the object, so every public construction also adds to the
        /// database, which the parse and copy paths rely on.
        /// </summary>
        public IfcTimeSeriesValue(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> listValues_1) : this(database, id, listValues_1, ComputeContentHash(listValues_1))
        {
            // Runs after the chained constructor has set ListValues, so the object is complete
            // when the database receives it.
            AddToDatabase();
        }
        
        /// <summary>
        /// Builds without registering; Spawn uses it both for a detached probe (null database,
        /// IfcId.Null) and for the new entity it then adds explicitly.
        /// </summary>
        private IfcTimeSeriesValue(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> listValues_1, uint contentHash) : base(database, id, contentHash)
        {
            ListValues = listValues_1;
        }
        
        /// <summary>
        /// Returns an existing equal entity when the database finds one, otherwise creates and
        /// registers one with the next free id, so repeated calls with the same list yield one
        /// object.
        /// </summary>
        public static IfcTimeSeriesValue Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> listValues_1)
        {
            uint contentHash = ComputeContentHash(listValues_1);
            // The probe carries the precomputed hash and no database, so the lookup can match on
            // content without the probe being added.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcTimeSeriesValue(null, IfcId.Null, listValues_1, contentHash));
            if (existing != null)
            {
                // When several ids match, the smallest wins, e.g. matches 12 and 7 return entity
                // 7, keeping the choice stable across calls.
                return (IfcTimeSeriesValue)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // New ids follow the current maximum, e.g. a database whose highest id is 40 gives the
            // new entity 41.
            IfcTimeSeriesValue entity = new IfcTimeSeriesValue(db, new IfcId(db.MaxIfcId() + 1), listValues_1, contentHash);
            // Needed because the private constructor does not register the object.
            entity.AddToDatabase();
            return entity;
        }
        
        /// <summary>
        /// Reads the single attribute from data[0]; on a parse failure it logs a warning,
        /// substitutes a Null entry with an empty collection, and still builds and registers the
        /// entity, returning false so the caller can tell the input was not fully read.
        /// </summary>
        public static (bool, IfcBase) TryTimeSeriesValueFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            string d;
            bool ifcStringDidParse = true;
            // A missing field is treated as the STEP unset marker "$" instead of indexing past the
            // end of the list.
            d = data.Count > 0 ? data[0] : "$";
            // The select parser receives the database, unlike the plain TryFromIfcString used for
            // the other entities here.
            if (!ImportIO.TrySelectFromIfcString(d, database, out Entry<ReadOnlyCollection<IfcId>> listValues_1))
            {
                ifcStringDidParse = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"{nameof(IfcTimeSeriesValue)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {d}");
                listValues_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            
            // The public constructor registers the entity, so a partly parsed object also ends up
            // in the database.
            return (ifcStringDidParse, new IfcTimeSeriesValue(database, id, listValues_1));
        }
        
        public override string ToString()
        {
            // Writes the id text, then "= IFCTIMESERIESVALUE(", the serialized list and ");", the
            // same attribute order the parser reads.
            return ImportIO.ToIfcString(this.IfcId) + "= IFCTIMESERIESVALUE(" +
ImportIO.SelectToIfcString(ListValues, Database) + ");";
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Yields ids only when the entry holds a value and the list exists; null ids are
            // skipped and repeats are not removed, e.g. a list of 5, Null, 5 yields 5 twice.
            if (ListValues.Data == DataEntry.Value && ListValues.Value != null)
            foreach (IfcId id in from IfcId id in ListValues.Value where !id.IsNull select id)
            {
                yield return id;
            }
        }
        
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Maps this entity's own id and every id in the list through map, so references point
            // into the target database.
            IfcId copiedIfcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<ReadOnlyCollection<IfcId>> copiedListValues_1 = ImportExtensions.IfcIdCopy(ListValues, map);
            // The constructor registers the new object in other, so nothing else is done with the
            // local.
            IfcTimeSeriesValue copy = new IfcTimeSeriesValue(other, copiedIfcId, copiedListValues_1);
        }
        
        public override bool SameData(IIfcBase item)
        {
            // For this class both equality notions are the same attribute comparison.
            return SameContent(item);
        }
        
        public override bool SameContent(IIfcBase item)
        {
            IfcTimeSeriesValue other;
            // Uses ContentEquals for the list, whereas IfcTopologyRepresentation compares its
            // Items with the set variant.
            return item != null && (other = item as IfcTimeSeriesValue) != null && ImportExtensions.ContentEquals(ListValues, other.ListValues);
        }
        
        /// <summary>
        /// Hashes the same single attribute that SameContent compares, so objects that compare
        /// equal produce the same hash Spawn's lookup uses.
        /// </summary>
        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> listValues_1)
        {
            Obtevia.Crc32 hasher = new Obtevia.Crc32();
            ImportExtensions.Add(hasher, listValues_1);
            // Inverse gives the finished CRC32 value of everything added.
            return hasher.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            // This entity attaches to no other entity as an add-on.
            return Enumerable.Empty<IfcId>();
        }
        
        /// <summary>
        /// Hashes the list by following its references through this database, then folds in the
        /// hash of any add-ons recorded for this id; a missing map or entry passes null.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 hasher = new Obtevia.Crc32();
            // The cast to IfcDataStorage means Database must be that type, or the cast throws.
            ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, ListValues, addOns);
            List<IfcId> referenced;
            List<IfcId> addOnList = addOns != null && addOns.TryGetValue(this.IfcId, out referenced) ? referenced : null;
            hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
            return hasher.Inverse;
        }
        
        /// <summary>
        /// Rejects null and other types first, then compares the list across both databases, and
        /// only then compares each side's add-ons, looked up by its own id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            IfcTimeSeriesValue other;
            if ((other = item as IfcTimeSeriesValue) == null)
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ListValues, thisAddOns, (IfcDataStorage)other.Database, other.ListValues, itemAddOns))
            {
                return false;
            }
            List<IfcId> referenced;
            // Each side's add-ons come from its own map and id, so the two objects may live in
            // different databases with different ids.
            List<IfcId> referencedAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out referenced) ? referenced : null;
            List<IfcId> referenced2;
            List<IfcId> thatAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out referenced2) ? referenced2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, referencedAddOns, thisAddOns, other.Database, thatAddOns, itemAddOns, true);
        }
    }
    
    // Non-Entities
    /// <summary>
    /// IfcTopologicalRepresentationItem
    /// </summary>
    public abstract class IfcTopologicalRepresentationItem : IfcRepresentationItem
    {
        
        /// <summary>
        /// Only forwards to the base and does not register, so concrete subclasses decide when the
        /// object joins the database.
        /// </summary>
        protected IfcTopologicalRepresentationItem(IfcDatabase database, IfcId id, uint contentHash) : base(database, id, contentHash)
        {
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Reports no references at this level; a subclass that holds ids must override again
            // to expose them.
            return Enumerable.Empty<IfcId>();
        }
    }
    
    // Entities
    /// <summary>
    /// IfcTopologyRepresentation
    /// </summary>
    public sealed class IfcTopologyRepresentation : IfcShapeModel
    {
        
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcTopologyRepresentation;
        }
        
        /// <summary>
        /// Hashes all four attributes before chaining, then registers the object; the attributes
        /// themselves are stored by the IfcShapeModel base.
        /// </summary>
        public IfcTopologyRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4) : this(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4))
        {
            AddToDatabase();
        }
        
        /// <summary>
        /// Passes everything to the base without registering, for Spawn's probe and its explicit
        /// add.
        /// </summary>
        private IfcTopologyRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4, uint contentHash) : base(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash)
        {
        }
        
        /// <summary>
        /// Same dedup flow as the other Spawn methods: probe by content, reuse the smallest
        /// matching id, or register a new entity at the maximum id plus one.
        /// </summary>
        public static IfcTopologyRepresentation Spawn(IfcDatabase db, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4)
        {
            uint contentHash = ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4);
            // The probe is built with a null database and IfcId.Null so it is never added itself.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcTopologyRepresentation(null, IfcId.Null, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash));
            if (existing != null)
            {
                return (IfcTopologyRepresentation)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            IfcTopologyRepresentation entity = new IfcTopologyRepresentation(db, new IfcId(db.MaxIfcId() + 1), contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash);
            entity.AddToDatabase();
            return entity;
        }
        
        /// <summary>
        /// Reads four fields by position; each is parsed independently, so one bad field logs a
        /// warning and falls back to a Null entry while the rest still parse, and the flag ends
        /// false.
        /// </summary>
        public static (bool, IfcBase) TryTopologyRepresentationFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            string d;
            bool ifcStringDidParse = true;
            // With data of only two entries, positions 2 and 3 are read as "$" and left to the
            // parser to accept.
            d = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> contextOfItems_1))
            {
                ifcStringDidParse = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"{nameof(IfcTopologyRepresentation)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {d}");
                contextOfItems_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            d = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> representationIdentifier_2))
            {
                ifcStringDidParse = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"{nameof(IfcTopologyRepresentation)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {d}");
                representationIdentifier_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            d = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> representationType_3))
            {
                ifcStringDidParse = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"{nameof(IfcTopologyRepresentation)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {d}");
                representationType_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            d = data.Count > 3 ? data[3] : "$";
            // Items uses the collection parser; its fallback is a Null entry with an empty id
            // collection rather than a null list.
            if (!ImportIO.TryFromIfcString(d, out Entry<ReadOnlyCollection<IfcId>> items_4))
            {
                ifcStringDidParse = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"{nameof(IfcTopologyRepresentation)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {d}");
                items_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            
            return (ifcStringDidParse, new IfcTopologyRepresentation(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4));
        }
        
        public override string ToString()
        {
            // Writes the attributes in the same order the parser reads them, with the identifier
            // and type going through the select writer.
            return ImportIO.ToIfcString(this.IfcId) + "= IFCTOPOLOGYREPRESENTATION(" +
ImportIO.ToIfcString(ContextOfItems) + "," +
ImportIO.SelectToIfcString(RepresentationIdentifier, Database) + "," +
ImportIO.SelectToIfcString(RepresentationType, Database) + "," +
ImportIO.ToIfcString(Items) + ");";
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Leaves reference reporting to IfcShapeModel, which holds all four attributes.
            return base.ReferencedIfcIds();
        }
        
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every attribute is an id or id collection, so each one is remapped before the copy
            // is built in other.
            IfcId copiedIfcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<IfcId> copiedContextOfItems_1 = ImportExtensions.IfcIdCopy(ContextOfItems, map);
            Entry<IfcId> copiedRepresentationIdentifier_2 = ImportExtensions.IfcIdCopy(RepresentationIdentifier, map);
            Entry<IfcId> copiedRepresentationType_3 = ImportExtensions.IfcIdCopy(RepresentationType, map);
            Entry<ReadOnlyCollection<IfcId>> copiedItems_4 = ImportExtensions.IfcIdCopy(Items, map);
            // Registration happens in the constructor, so the copy joins other when this line
            // runs.
            IfcTopologyRepresentation copy = new IfcTopologyRepresentation(other, copiedIfcId, copiedContextOfItems_1, copiedRepresentationIdentifier_2, copiedRepresentationType_3, copiedItems_4);
        }
        
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        
        public override bool SameContent(IIfcBase item)
        {
            IfcTopologyRepresentation other;
            // The three single references must match exactly, while Items is compared as a set.
            return item != null && (other = item as IfcTopologyRepresentation) != null && ContextOfItems == other.ContextOfItems && RepresentationIdentifier == other.RepresentationIdentifier && RepresentationType == other.RepresentationType && ImportExtensions.ContentEqualsExpressSet(Items, other.Items);
        }
        
        private static uint ComputeContentHash(Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4)
        {
            Obtevia.Crc32 hasher = new Obtevia.Crc32();
            ImportIO.Add(hasher, contextOfItems_1);
            ImportIO.Add(hasher, representationIdentifier_2);
            ImportIO.Add(hasher, representationType_3);
            // Items goes through the set hashing variant, matching the set comparison in
            // SameContent so equal objects hash alike.
            ImportExtensions.AddExpressSet(hasher, items_4);
            return hasher.Inverse;
        }
        /// <summary>
        /// This entity attaches to no other entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        
        /// <summary>
        /// Hashes each attribute by following references, Items through the set variant, then folds
        /// in the add-ons recorded for this id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 hasher = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, ContextOfItems, addOns);
            ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, RepresentationIdentifier, addOns);
            ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, RepresentationType, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(hasher, Database, Items, addOns);
            List<IfcId> referenced;
            List<IfcId> addOnList = addOns != null && addOns.TryGetValue(this.IfcId, out referenced) ? referenced : null;
            hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
            return hasher.Inverse;
        }
        
        /// <summary>
        /// Returns false at the first differing attribute, in declaration order, before comparing
        /// the two sides' add-on sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            IfcTopologyRepresentation other;
            if ((other = item as IfcTopologyRepresentation) == null)
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ContextOfItems, thisAddOns, (IfcDataStorage)other.Database, other.ContextOfItems, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RepresentationIdentifier, thisAddOns, (IfcDataStorage)other.Database, other.RepresentationIdentifier, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RepresentationType, thisAddOns, (IfcDataStorage)other.Database, other.RepresentationType, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Items, thisAddOns, other.Database, other.Items, itemAddOns))
            {
                return false;
            }
            List<IfcId> referenced;
            List<IfcId> referencedAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out referenced) ? referenced : null;
            List<IfcId> referenced2;
            List<IfcId> thatAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out referenced2) ? referenced2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, referencedAddOns, thisAddOns, other.Database, thatAddOns, itemAddOns, true);
        }
    }
    
    // Entities
    /// <summary>
    /// IfcToroidalSurface
    /// </summary>
    public sealed class IfcToroidalSurface : IfcElementarySurface
    {
        
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcToroidalSurface;
        }
        
        /// <summary>
        /// Plain numeric attributes; unlike Position they hold values, not ids, so no remapping or
        /// reference following applies to them.
        /// </summary>
        public readonly Entry<double> MajorRadius;
        public readonly Entry<double> MinorRadius;
        
        /// <summary>
        /// Hashes the position and both radii before chaining, then registers; Position is stored
        /// by the IfcElementarySurface base.
        /// </summary>
        public IfcToroidalSurface(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> majorRadius_2, Entry<double> minorRadius_3) : this(database, id, position_1, majorRadius_2, minorRadius_3, ComputeContentHash(position_1, majorRadius_2, minorRadius_3))
        {
            AddToDatabase();
        }
        
        /// <summary>
        /// Stores the radii here because the base only receives the position; does not register.
        /// </summary>
        private IfcToroidalSurface(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> majorRadius_2, Entry<double> minorRadius_3, uint contentHash) : base(database, id, position_1, contentHash)
        {
            MajorRadius = majorRadius_2;
            MinorRadius = minorRadius_3;
        }
        
        /// <summary>
        /// Dedup flow as elsewhere: reuse the smallest matching id, or add a new entity at the
        /// maximum id plus one.
        /// </summary>
        public static IfcToroidalSurface Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<double> majorRadius_2, Entry<double> minorRadius_3)
        {
            uint contentHash = ComputeContentHash(position_1, majorRadius_2, minorRadius_3);
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcToroidalSurface(null, IfcId.Null, position_1, majorRadius_2, minorRadius_3, contentHash));
            if (existing != null)
            {
                return (IfcToroidalSurface)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            IfcToroidalSurface entity = new IfcToroidalSurface(db, new IfcId(db.MaxIfcId() + 1), position_1, majorRadius_2, minorRadius_3, contentHash);
            entity.AddToDatabase();
            return entity;
        }
        
        /// <summary>
        /// Parses position, major radius and minor radius from positions 0 to 2; each failure logs
        /// a warning and leaves that attribute Null.
        /// </summary>
        public static (bool, IfcBase) TryToroidalSurfaceFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            string d;
            bool ifcStringDidParse = true;
            d = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> position_1))
            {
                ifcStringDidParse = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"{nameof(IfcToroidalSurface)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {d}");
                position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            d = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<double> majorRadius_2))
            {
                ifcStringDidParse = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"{nameof(IfcToroidalSurface)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {d}");
                // The fallback holds default, 0.0, but is marked Null, so writers and comparisons
                // see an unset value, not a zero radius.
                majorRadius_2 = new Entry<double>(DataEntry.Null, default);
            }
            d = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<double> minorRadius_3))
            {
                ifcStringDidParse = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"{nameof(IfcToroidalSurface)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {d}");
                minorRadius_3 = new Entry<double>(DataEntry.Null, default);
            }
            
            return (ifcStringDidParse, new IfcToroidalSurface(database, id, position_1, majorRadius_2, minorRadius_3));
        }
        
        public override string ToString()
        {
            // Writes position, then both radii, in the order the parser reads them.
            return ImportIO.ToIfcString(this.IfcId) + "= IFCTOROIDALSURFACE(" +
ImportIO.ToIfcString(Position) + "," +
ImportIO.ToIfcString(MajorRadius) + "," +
ImportIO.ToIfcString(MinorRadius) + ");";
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Leaves reference reporting to the base, which holds Position; the radii reference
            // nothing.
            return base.ReferencedIfcIds();
        }
        
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId copiedIfcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            // Only Position is an id; the radii pass to the copy unchanged.
            Entry<IfcId> copiedPosition_1 = ImportExtensions.IfcIdCopy(Position, map);
            IfcToroidalSurface copy = new IfcToroidalSurface(other, copiedIfcId, copiedPosition_1, MajorRadius, MinorRadius);
        }
        
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        
        public override bool SameContent(IIfcBase item)
        {
            IfcToroidalSurface other;
            // Compares position and both radii with Entry's == operator; no tolerance is added
            // here, so radii must match exactly.
            return item != null && (other = item as IfcToroidalSurface) != null && Position == other.Position && MajorRadius == other.MajorRadius && MinorRadius == other.MinorRadius;
        }
        
        /// <summary>
        /// Hashes the same three attributes that SameContent compares, so equal surfaces share a
        /// hash for Spawn's lookup.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> position_1, Entry<double> majorRadius_2, Entry<double> minorRadius_3)
        {
            Obtevia.Crc32 hasher = new Obtevia.Crc32();
            ImportIO.Add(hasher, position_1);
            ImportIO.Add(hasher, majorRadius_2);
            ImportIO.Add(hasher, minorRadius_3);
            return hasher.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        
        /// <summary>
        /// Follows Position through the database for its hash but adds the radii as raw values,
        /// then folds in this id's add-ons.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 hasher = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, Position, addOns);
            // The radii use the same value hashing as ComputeContentHash because there is nothing
            // to follow.
            ImportIO.Add(hasher, MajorRadius);
            ImportIO.Add(hasher, MinorRadius);
            List<IfcId> referenced;
            List<IfcId> addOnList = addOns != null && addOns.TryGetValue(this.IfcId, out referenced) ? referenced : null;
            hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
            return hasher.Inverse;
        }
        
        /// <summary>
        /// Checks type, then Position across both databases, then each radius exactly, and finally
        /// the add-on sets for both ids.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            IfcToroidalSurface other;
            if ((other = item as IfcToroidalSurface) == null)
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Position, thisAddOns, (IfcDataStorage)other.Database, other.Position, itemAddOns))
            {
                return false;
            }
            // Radii are compared directly, with no database lookup, mirroring how DeepHash treats
            // them.
            if (MajorRadius != other.MajorRadius)
            {
                return false;
            }
            if (MinorRadius != other.MinorRadius)
            {
                return false;
            }
            List<IfcId> referenced;
            List<IfcId> referencedAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out referenced) ? referenced : null;
            List<IfcId> referenced2;
            List<IfcId> thatAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out referenced2) ? referenced2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, referencedAddOns, thisAddOns, other.Database, thatAddOns, itemAddOns, true);
        }
    }
}
