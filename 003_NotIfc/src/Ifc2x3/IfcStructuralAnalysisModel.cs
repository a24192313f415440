/*
 * Models a structural analysis model entity that adds a predefined type enum, an optional
 * plane-orientation reference and two id sets to the IfcSystem attributes. Every way of creating
 * an instance (the public constructor, Spawn, the string importer and AddCopyTo) goes through the
 * public constructor. That constructor first computes a CRC32 content hash over every attribute
 * except GlobalId and OwnerHistory, then sets the fields, then registers the object in its
 * database. ToString writes the attributes back in the same positional order the importer reads
 * them. The comparison methods work at two levels: shallow checks on stored values, and deep
 * checks that go through the database and an add-on map.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    // Entity
    public sealed class IfcStructuralAnalysisModel : IfcSystem
    {
        // Attributes
        public readonly Entry<IfcAnalysisModelTypeEnum> PredefinedType;
        /// <summary>
        /// Single optional reference; ReferencedIfcIds reports it only when Data is Value and the
        /// id is not IfcId.Null.
        /// </summary>
        public readonly Entry<IfcId> OrientationOf2DPlane;
        /// <summary>
        /// LoadedBy and HasResults are compared, hashed and deep-compared through the ExpressSet
        /// helpers rather than with != like the single-valued attributes.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> LoadedBy;
        public readonly Entry<ReadOnlyCollection<IfcId>> HasResults;

        // Class id
        public override IfcClassId ClassId()
        {
            // Every instance returns this same constant, whatever its attribute values.
            return IfcClassId.IfcStructuralAnalysisModel;
        }

        // Standard constructor
        public IfcStructuralAnalysisModel(IfcDatabase database, IfcId id,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcAnalysisModelTypeEnum> predefinedType_6, Entry<IfcId> orientationOf2DPlane_7, Entry<ReadOnlyCollection<IfcId>> loadedBy_8, Entry<ReadOnlyCollection<IfcId>> hasResults_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, orientationOf2DPlane_7, loadedBy_8, hasResults_9,
                  ComputeContentHash(name_3, description_4, objectType_5, predefinedType_6, orientationOf2DPlane_7, loadedBy_8, hasResults_9))
        {
            // Runs only after the chained constructor has stored all attributes and the
            // precomputed hash, so the database receives a fully initialised object; the importer
            // and AddCopyTo reach this line too, because they call this constructor.
            AddToDatabase();
        }

        // Parameters constructor
        IfcStructuralAnalysisModel(IfcDatabase database, IfcId id,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcAnalysisModelTypeEnum> predefinedType_6, Entry<IfcId> orientationOf2DPlane_7, Entry<ReadOnlyCollection<IfcId>> loadedBy_8, Entry<ReadOnlyCollection<IfcId>> hasResults_9, uint contentHash)
            : base(database, id,
                  globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
        {
            // Initialize attributes
            PredefinedType = predefinedType_6;
            // Entries are stored as passed, with no validation; an entry whose Data is Null can
            // still carry a placeholder Value, as the importer's fallbacks show.
            OrientationOf2DPlane = orientationOf2DPlane_7;
            LoadedBy = loadedBy_8;
            HasResults = hasResults_9;
        }

        // Spawn
        public static IfcStructuralAnalysisModel Spawn(IfcDatabase db,
                        QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcAnalysisModelTypeEnum> predefinedType_6, Entry<IfcId> orientationOf2DPlane_7, Entry<ReadOnlyCollection<IfcId>> loadedBy_8, Entry<ReadOnlyCollection<IfcId>> hasResults_9)
        {
            // Spawn args check
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcStructuralAnalysisModel.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // Spawn
            return new IfcStructuralAnalysisModel(db, new IfcId(db.MaxIfcId() + 1),
                globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, orientationOf2DPlane_7, loadedBy_8, hasResults_9);
        }

        // Import
        public static (bool, IfcBase) TryStructuralAnalysisModelFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // data is positional: index k holds attribute k+1, and index 0 is not read because
            // GlobalId arrives already parsed as globalId_1. Any index beyond data.Count is read
            // as "$", the STEP unset marker; for example, with 7 entries, LoadedBy and HasResults
            // are both parsed from "$".
            string str;
            // A failed field does not abort the import: it is logged, replaced by a Null entry,
            // and clears this flag, so the caller always gets an instance plus a flag saying
            // whether every field parsed.
            bool complete = true;
            // Attribute 2 : ownerHistory_2
            str = 1 < data.Count ? data[1] : "$";
            // The out variable is declared inline, and the fallback below overwrites it only when
            // parsing fails.
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
            {
                complete = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                // A Null entry with IfcId.Null is skipped by ReferencedIfcIds, so an unparseable
                // reference never shows up as a dependency.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // Attribute 3 : name_3
            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
            {
                complete = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // Attribute 4 : description_4
            str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
            {
                complete = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // Attribute 5 : objectType_5
            str = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5))
            {
                complete = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // Attribute 6 : predefinedType_6
            str = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcAnalysisModelTypeEnum> predefinedType_6))
            {
                complete = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcAnalysisModelTypeEnum> from " + str);
                // The enum fallback uses the NULL member, and the content hash then adds only the
                // Data tag byte for this entry.
                predefinedType_6 = new Entry<IfcAnalysisModelTypeEnum>(DataEntry.Null, IfcAnalysisModelTypeEnum.NULL);
            }
            // Attribute 7 : orientationOf2DPlane_7
            str = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> orientationOf2DPlane_7))
            {
                complete = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                orientationOf2DPlane_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // Attribute 8 : loadedBy_8
            str = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> loadedBy_8))
            {
                complete = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
                // Set fallbacks use a shared empty collection rather than a null Value, so code
                // that reads the set without checking Data finds no members.
                loadedBy_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            // Attribute 9 : hasResults_9
            str = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> hasResults_9))
            {
                complete = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralAnalysisModel " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
                hasResults_9 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            // Create instance
            return (complete, new IfcStructuralAnalysisModel(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, orientationOf2DPlane_7, loadedBy_8, hasResults_9));
        }

        // Export
        public override string ToString()
        {
            // Field order mirrors the importer's indices, with this entity's own id as the "#n="
            // prefix. Name, Description and ObjectType go through SelectToIfcString with the
            // Database, while the other attributes use plain ToIfcString.
            return IfcId.ToIfcString() + "= IFCSTRUCTURALANALYSISMODEL(" + global::ImportIO.ToIfcString(GlobalId) + ","
                                        + ImportIO.ToIfcString(OwnerHistory) + ","
                                        + ImportIO.SelectToIfcString(Name, Database) + ","
                                        + ImportIO.SelectToIfcString(Description, Database) + ","
                                        + ImportIO.SelectToIfcString(ObjectType, Database) + ","
                                        + ImportIO.ToIfcString(PredefinedType) + ","
                                        + ImportIO.ToIfcString(OrientationOf2DPlane) + ","
                                        + ImportIO.ToIfcString(LoadedBy) + ","
                                        + ImportIO.ToIfcString(HasResults) + ");";
        }

        // Dependency
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Lazy iterator: the ids inherited from the base classes come first, then
            // OrientationOf2DPlane, then the members of each set. Nothing runs until the caller
            // enumerates.
            foreach (IfcId id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            // Only entries that actually hold a value are considered; a Null or placeholder entry
            // adds no dependency.
            if (OrientationOf2DPlane.Data == DataEntry.Value)
            {
                if (!OrientationOf2DPlane.Value.IsNull)
                {
                    yield return OrientationOf2DPlane.Value;
                }
            }
            // Both the Data tag and a null collection are checked, and IfcId.Null members inside
            // the set are filtered out one by one.
            if (LoadedBy.Data == DataEntry.Value && LoadedBy.Value != null)
            {
                foreach (IfcId id in LoadedBy.Value.Where(id => !id.IsNull))
                {
                    yield return id;
                }
            }
            // Same rules as LoadedBy: the entry must hold a non-null collection, and IfcId.Null
            // members are skipped.
            if (HasResults.Data == DataEntry.Value && HasResults.Value != null)
            {
                foreach (IfcId id in HasResults.Value.Where(id => !id.IsNull))
                {
                    yield return id;
                }
            }
            yield break;
        }

        // Copy to another database
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id-bearing attribute, including this entity's own id, is translated through
            // map into the target database's numbering; PredefinedType holds no id and is passed
            // unchanged. GlobalId is kept as is.
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name = Name.IfcIdCopy(map);
            Entry<IfcId> description = Description.IfcIdCopy(map);
            Entry<IfcId> objectType = ObjectType.IfcIdCopy(map);
            Entry<IfcId> orientationOf2DPlane = OrientationOf2DPlane.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> loadedBy = LoadedBy.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasResults = HasResults.IfcIdCopy(map);
            // The object is not kept here because the public constructor has already added it to
            // other.
            new IfcStructuralAnalysisModel(other, id, GlobalId, ownerHistory, name, description, objectType, PredefinedType, orientationOf2DPlane, loadedBy, hasResults);
        }

        // Comparison with another model
        public override bool SameData(IIfcBase item)
        {
            // SameData is SameContent plus the two attributes that SameContent and the content
            // hash leave out: GlobalId and OwnerHistory.
            if (!(item is IfcStructuralAnalysisModel m) || GlobalId != m.GlobalId || OwnerHistory != m.OwnerHistory)
                return false;
            return SameContent(m);
        }
        public override bool SameContent(IIfcBase item)
        {
            // Compares the same attributes, in the same order, that ComputeContentHash feeds into
            // the hash; the single-valued ones use entry inequality and the two sets use
            // ContentEqualsExpressSet.
            if (!(item is IfcStructuralAnalysisModel m) || Name != m.Name || Description != m.Description || ObjectType != m.ObjectType || PredefinedType != m.PredefinedType || OrientationOf2DPlane != m.OrientationOf2DPlane || !LoadedBy.ContentEqualsExpressSet(m.LoadedBy) || !HasResults.ContentEqualsExpressSet(m.HasResults))
                return false;
            return true;
        }

        /* Content Hash */
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcAnalysisModelTypeEnum> predefinedType_6, Entry<IfcId> orientationOf2DPlane_7, Entry<ReadOnlyCollection<IfcId>> loadedBy_8, Entry<ReadOnlyCollection<IfcId>> hasResults_9)
        {
            // Called from the public constructor before the base constructor runs, so it is static
            // and works only from the arguments.
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            // The Data tag byte is always added, and the enum byte only when Data is Value. For
            // example, a Null entry adds one byte whatever placeholder it carries, while a Value
            // entry adds two.
            crc.Add((byte)predefinedType_6.Data);
            if (predefinedType_6.Data == DataEntry.Value)
            {
                crc.Add((byte)predefinedType_6.Value);
            }
            ImportIO.Add(crc, orientationOf2DPlane_7);
            // Sets are folded in through AddExpressSet, which pairs with the
            // ContentEqualsExpressSet comparison.
            crc.AddExpressSet(loadedBy_8);
            crc.AddExpressSet(hasResults_9);
            return crc.Inverse;
        }

        // Add ons
        public override IEnumerable<IfcId> AddOnTo()
        {
            // This entity reports no entities that it is an add-on to.
            return Enumerable.Empty<IfcId>();
        }

        // Deep comparison
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Content
            Crc32 crc = new Crc32();
            // Unlike ComputeContentHash, references are hashed through AddDeepHash with the owning
            // Database and the add-on map, not as bare entries.
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            // The enum holds no reference, so it is hashed exactly as in ComputeContentHash: the
            // tag byte, then the value byte only when Data is Value.
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                crc.Add((byte)PredefinedType.Value);
            }
            crc.AddDeepHash(Database, OrientationOf2DPlane, addOns);
            crc.AddDeepHashExpressSet(Database, LoadedBy, addOns);
            crc.AddDeepHashExpressSet(Database, HasResults, addOns);
            // Looks up the add-on list stored under this entity's own IfcId. The result is null
            // when addOns is null or has no entry for this id, and it is then hashed as a set and
            // mixed in last.
            List<IfcId> addOnsReferencedFromThis = (null != addOns && addOns.TryGetValue(IfcId, out var l) ? l : null);
            crc.Add(Database.DeepHashExpressSet(addOnsReferencedFromThis, addOns, true));
            return crc.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Attributes are checked in the same order DeepHash hashes them, returning false at
            // the first difference.
            if (null == item)
                return false;
            if (!(item is IfcStructuralAnalysisModel entity))
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, entity.Database, entity.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, entity.Database, entity.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, entity.Database, entity.ObjectType, itemAddOns))
                return false;
            // PredefinedType is a plain enum entry, so it is compared directly instead of through
            // Database.DeepEquals.
            if (PredefinedType != entity.PredefinedType)
                return false;
            if (!Database.DeepEquals(OrientationOf2DPlane, thisAddOns, entity.Database, entity.OrientationOf2DPlane, itemAddOns))
                return false;
            if (!Database.DeepEqualsExpressSet(LoadedBy, thisAddOns, entity.Database, entity.LoadedBy, itemAddOns))
                return false;
            if (!Database.DeepEqualsExpressSet(HasResults, thisAddOns, entity.Database, entity.HasResults, itemAddOns))
                return false;
            // This add-ons
            List<IfcId> thisAddOnsReferencedFromThis = (null != thisAddOns && thisAddOns.TryGetValue(IfcId, out var l) ? l : null);
            // The other entity's add-ons are looked up under its own IfcId in its own map, because
            // the two entities may live in different databases with different ids.
            List<IfcId> itemAddOnsReferencedFromThis = (null != itemAddOns && itemAddOns.TryGetValue(entity.IfcId, out var se) ? se : null);
            // Both add-on lists, either of which may be null, are compared as sets; the last
            // argument is true, matching the true passed in DeepHash.
            if (!Database.DeepEqualsExpressSet(thisAddOnsReferencedFromThis, thisAddOns, entity.Database, itemAddOnsReferencedFromThis, itemAddOns, true))
                return false;

            return true;
        }
    }
}
