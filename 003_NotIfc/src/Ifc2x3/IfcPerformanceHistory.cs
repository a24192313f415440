#pragma warning disable CS0660 // Type defines operator == or operator != but does not override Object.Equals(object o)
#pragma warning disable CS0661 // Type defines operator == or operator != but does not override Object.GetHashCode()
#pragma warning disable 1591 // Ignore "Missing XML comment for publicly visible type or member"
#pragma warning disable 1573 // Ignore "Missing XML comment for parameter", as some XML is generated from IFC schema, where the
// parameter is not described.

using System;
using System.Collections.Generic;
using System.Linq;

using Obtevia;
using NotIfc;

namespace NotIfc.Ifc2x3
{
    // From:
    // ENTITY IfcPerformanceHistory
    //   SUBTYPE OF(IfcControl);
    //     LifeCyclePhase  : IfcLabel;

    // ****************************************************************************************************
    /// <summary>
    /// Please refer to: Xml-string //!path/p:ENTITY[@name = "IfcPerformanceHistory"]
    /// </summary>
    //  ****************************************************************************************************
    public sealed class IfcPerformanceHistory : IfcControl
    {
        // ****************************************************************************************************
        /// <summary>
        /// Gets the ClassId that uniquely identifies an instance of the class that overrides this method.
        /// </summary>
        /// <returns>The class id.</returns>
        //  ****************************************************************************************************
        public override IfcClassId ClassId() { return IfcClassId.IfcPerformanceHistory; }

        // ****************************************************************************************************
        /// <summary>
        /// LifeCyclePhase
        /// </summary>
        //  ****************************************************************************************************
        public readonly Entry<IfcId> LifeCyclePhase;

        // **************************************************************************************************** 
        /// <summary>
        /// Public constructor that sets values and adds the new instance to the given database.
        /// </summary>
        /// <param name="database">Database the new class instance is related to.</param>
        /// <param name="id">Unique id of the IFC object. In this version it must be positive. In previous
        /// versions it is possible to create instances with negative id:s.</param>
        /// <param name="globalId">Value of the attribute.</param>
        /// <param name="ownerHistory">Value of the attribute.</param>
        /// <param name="name">Value of the attribute.</param>
        /// <param name="description">Value of the attribute.</param>
        /// <param name="objectType">Value of the attribute.</param>
        /// <param name="lifeCyclePhase">Value of the attribute.</param>
        //  ****************************************************************************************************
        public IfcPerformanceHistory(IfcDatabase database, IfcId id,
            QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name,
            Entry<IfcId> description, Entry<IfcId> objectType, Entry<IfcId> lifeCyclePhase) :
            this(database, id, globalId, ownerHistory, name,
                description, objectType, lifeCyclePhase, ComputeContentHash(name, description, objectType, lifeCyclePhase))
        {
            // Only this public constructor adds the instance to the database; the private one
            // leaves it detached.
            AddToDatabase();
        }

        // **************************************************************************************************** 
        /// <summary>
        /// Private constructor that is either used when constructing an object using database
        /// and attributes or adding a new instance to database.
        /// </summary>
        /// <param name="database">Database the new class instance is related to.</param>
        /// <param name="id">Id as stored in database.</param>
        /// <param name="globalId">Attribute value.</param>
        /// <param name="ownerHistory">Attribute value.</param>
        /// <param name="name">Attribute value.</param>
        /// <param name="description">Attribute value.</param>
        /// <param name="objectType">Attribute value.</param>
        /// <param name="lifeCyclePhase">Attribute value.</param>
        //  ****************************************************************************************************
        private IfcPerformanceHistory(IfcDatabase database, IfcId id,
            QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description,
            Entry<IfcId> objectType, Entry<IfcId> lifeCyclePhase, uint contentHash) :
            base(database, id, globalId, ownerHistory, name, description, objectType, contentHash)
        {
            // The content hash passed to the base is computed from Name, Description, ObjectType
            // and LifeCyclePhase only, so GlobalId and OwnerHistory never affect deduplication.
            LifeCyclePhase = lifeCyclePhase;
        }

        // ****************************************************************************************************
        /// <summary>
        /// Creates a new instance and adds it to the given database, throws exception if GlobalId is already used
        /// in given database. All data items that are required cannot be null.
        /// </summary>
        /// <param name="db">Target database where new instance is added.</param>
        /// <param name="globalId"></param>
        /// <param name="ownerHistory"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="objectType"></param>
        /// <param name="lifeCyclePhase"></param>
        /// <returns>New instance.</returns>
        //  ****************************************************************************************************
        public static IfcPerformanceHistory Spawn(IfcDatabase db,
QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description,
Entry<IfcId> objectType, Entry<IfcId> lifeCyclePhase)
        {
            // Unlike content-deduplicated entities, this one has a GlobalId; a reused guid throws
            // instead of returning an existing instance.
            if (db.GetIfcIdForGuid(globalId) != null)
                throw new Exception("IfcPerformanceHistory.Spawn : database already contains guid " + globalId.IfcGuid);
            // The new id is one above the current maximum; the public constructor registers the
            // instance.
            return new IfcPerformanceHistory(db, new IfcId(db.MaxIfcId() + 1),
            globalId, ownerHistory, name, description, objectType, lifeCyclePhase);
        }

        // --------------------------------------------------------------------------------------------------------
        public static (bool, IfcBase) TryPerformanceHistoryFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
        {
            // Parsing continues after each failure so all errors are reported; the object is still
            // built and ok tells the caller.
            bool ok = true;

            // OwnerHistory    : IfcOwnerHistory;
            var s = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory))
            {
                ok = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPerformanceHistory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                // A failed parse falls back to a null entry so construction can still proceed.
                ownerHistory = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Name            : OPTIONAL IfcLabel;
            s = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name))
            {
                ok = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPerformanceHistory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Description     : OPTIONAL IfcText;
            s = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description))
            {
                ok = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPerformanceHistory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // ObjectType      : OPTIONAL IfcLabel;
            s = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType))
            {
                ok = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPerformanceHistory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                objectType = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // LifeCyclePhase  : IfcLabel;
            s = (5 < data.Count) ? data[5] : "$";
            // LifeCyclePhase is a label held as an id reference, like Name, rather than as inline
            // text.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> lifeCyclePhase))
            {
                ok = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPerformanceHistory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                lifeCyclePhase = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // The public constructor is used, so the parsed instance is registered in the
            // database.
            return (ok, new IfcPerformanceHistory(database, id, globalId, ownerHistory, name,
                description, objectType,
            lifeCyclePhase));
        }

        // ********************************************************************************************************
        /// <summary>
        /// Implicit string conversion.
        /// </summary>
        /// <returns>Class content as IFC format string.</returns> 
        //  ********************************************************************************************************
        public override string ToString()
        {
            // The field order must follow the schema declaration because the text is read back by
            // position.
            return ImportIO.ToIfcString(IfcId) + "= IFCPERFORMANCEHISTORY(" +
                GlobalId.ToIfcString() + "," +
            OwnerHistory.ToIfcString() + "," +
            Name.SelectToIfcString(Database) + "," +
            Description.SelectToIfcString(Database) + "," +
            ObjectType.SelectToIfcString(Database) + "," +
                LifeCyclePhase.SelectToIfcString(Database) + ");";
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
            // Base references are yielded first; duplicates are left in.
            foreach (var id in base.ReferencedIfcIds()) yield return id;
            // Only a value entry with a non-null id counts as a reference.
            if (LifeCyclePhase.Data == DataEntry.Value)
            {
                var id = LifeCyclePhase.Value;
                if (!id.IsNull)
                    yield return LifeCyclePhase.Value;
            }
        }

        #region Automatically generated methods for copying and comparing IfcEntities.

        // --------------------------------------------------------------------------------------------------------
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id attribute, including the owner history, is translated through the map so
            // the copy points into the other database.
            var copyIfcId = IfcId.IfcIdCopy(map);
            var ownerHistory = OwnerHistory.IfcIdCopy(map);
            var name = Name.IfcIdCopy(map);
            var description = Description.IfcIdCopy(map);
            var objectType = ObjectType.IfcIdCopy(map);
            var lifeCyclePhase = LifeCyclePhase.IfcIdCopy(map);

            // GlobalId is copied unchanged; the other database must not already hold it.
            // Constructing the object adds it there, so the result is unused.
            var result = new IfcPerformanceHistory(other, copyIfcId,
                GlobalId, ownerHistory, name, description, objectType, lifeCyclePhase);
        }

        // --------------------------------------------------------------------------------------------------------
        public override bool SameData(IIfcBase item)
        {
            var other = item as IfcPerformanceHistory;
            if (other == null)
                return false;
            // Same data additionally requires the same identity and owner history; SameContent
            // ignores both.
            if (GlobalId != other.GlobalId)
                return false;
            if (OwnerHistory != other.OwnerHistory)
                return false;
            return SameContent(other);
        }

        // --------------------------------------------------------------------------------------------------------
        public override bool SameContent(IIfcBase item)
        {
            var other = item as IfcPerformanceHistory;
            if (other == null)
                return false;
            // Entry comparison includes whether each value is present, so an unset entry never
            // equals a set one.
            if (Name != other.Name)
                return false;
            if (Description != other.Description)
                return false;
            if (ObjectType != other.ObjectType)
                return false;
            if (LifeCyclePhase != other.LifeCyclePhase)
                return false;
            return true;
        }

        // --------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Computes the content hash from the attribute values, ignoring GlobalId and OwnerHistory.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name, Entry<IfcId> description,
            Entry<IfcId> objectType, Entry<IfcId> lifeCyclePhase)
        {
            // The order of additions matters to the CRC; it must stay in step with the constructor
            // and SameContent.
            var crc32 = new Obtevia.Crc32();
            ImportIO.Add(crc32, name);
            ImportIO.Add(crc32, description);
            ImportIO.Add(crc32, objectType);
            ImportIO.Add(crc32, lifeCyclePhase);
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

            // Label ids are followed into the database, so equal text stored under different ids
            // hashes alike.
            ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, LifeCyclePhase, addOns);
            // Add-ons attached to this id are included; a missing map or entry counts as none.
            var addOn = addOns != null && addOns.TryGetValue(this.IfcId, out var found) ? found : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));

            return crc32.Inverse;
        }

        // --------------------------------------------------------------------------------------------------------
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (!(item is IfcPerformanceHistory other))
                return false;
            // Each side resolves its own references in its own database, so objects in different
            // databases can match.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, LifeCyclePhase, thisAddOns, other.Database, other.LifeCyclePhase, itemAddOns))
                return false;
            // Add-on lists come from each object's own map by its own id; null means no add-ons.
            var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisFound) ? thisFound : null;
            var otherAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherFound) ? otherFound : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true))
                return false;

            return true;
        }
        #endregion // Automatically generated methods for copying and comparing IfcEntities.

    }
}
