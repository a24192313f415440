/*
 * Holds one Ifc2x3 project as a database record whose attributes are Entry wrappers around IfcIds
 * or IfcId collections. It is built in one of three ways: by Spawn for new data, by
 * TryProjectFromIfcString when reading an IFC text line, or by AddCopyTo when copying into another
 * database. The public constructor computes a content hash from every attribute except GlobalId
 * and OwnerHistory and then registers the object, while the private constructor only assigns
 * fields. SameContent, ComputeContentHash, DeepHash and DeepEquals walk the same attributes in the
 * same order. ReferencedIfcIds, ToString and SameData cover links, text output and full equality.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Compression;
using System.Linq;
namespace NotIfc.Ifc2x3
{
/// <summary>
/// The IfcProject defines the minimal context for all geometric representations. 
/// </summary>
public sealed class IfcProject : IfcObject
    {
    #region Attributes

    /// <summary>
    /// A user defined, long, but unique, name for the project. It is a project code that allows one to distinguish projects. 
    /// </summary>
    public readonly Entry<IfcId> LongName;
    /// <summary>
    /// A project phase, string has been chosen until the final list of phases has been compiled. 
    /// </summary>
    public readonly Entry<IfcId> Phase;
    /// <summary>
    /// Representation from all project views, which are used in all products. 
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> RepresentationContexts;
    /// <summary>
    /// A set of representation units which is used for all representations in which no specific length unit has been assigned. 
    /// </summary>
    public readonly Entry<IfcId> UnitsInContext;

    #endregion

    /// <summary>
    /// Reports the schema class tag the database uses for this entity.
    /// </summary>
    public override IfcClassId ClassId() { return IfcClassId.IfcProject; }

    #region Constructors

    // Full constructor with all attributes
    public IfcProject(
                                        IfcDatabase database, 
                                        IfcId id,
                                        Obtevia.QGuid globalId_1,
                                        Entry<IfcId> ownerHistory_2,
                                        Entry<IfcId> name_3,
                                        Entry<IfcId> description_4,
                                        Entry<IfcId> objectType_5,
                                        Entry<IfcId> longName_6,
                                        Entry<IfcId> phase_7,
                                        Entry<ReadOnlyCollection<IfcId>> representationContexts_8,
                                        Entry<IfcId> unitsInContext_9) : this(
        database,
        id,
        globalId_1,
        ownerHistory_2,
        name_3,
        description_4,
        objectType_5,
        longName_6,
        phase_7,
        representationContexts_8,
        unitsInContext_9,
        ComputeContentHash(
            name_3,
            description_4,
            objectType_5,
            longName_6,
            phase_7,
            representationContexts_8,
            unitsInContext_9)
        )
    {
        // Registration happens only in this public constructor, so Spawn, text import and
        // AddCopyTo all leave the new project in its database; the private constructor leaves that
        // step to its caller.
        AddToDatabase();
    }

    /// <summary>
    /// Takes a precomputed content hash and hands it to the base together with the inherited
    /// attributes; it never calls AddToDatabase.
    /// </summary>
    private IfcProject(
                                        IfcDatabase database, 
                                        IfcId id,
                                        Obtevia.QGuid globalId_1,
                                        Entry<IfcId> ownerHistory_2,
                                        Entry<IfcId> name_3,
                                        Entry<IfcId> description_4,
                                        Entry<IfcId> objectType_5,
                                        Entry<IfcId> longName_6,
                                        Entry<IfcId> phase_7,
                                        Entry<ReadOnlyCollection<IfcId>> representationContexts_8,
                                        Entry<IfcId> unitsInContext_9,
                                        uint contentHash) 
        : base(
            database, 
            id,
            globalId_1,
            ownerHistory_2,
            name_3,
            description_4,
            objectType_5,
            contentHash)
    {
        // Only the four attributes IfcProject adds are stored here; GlobalId through ObjectType
        // are kept by the base class.
        LongName = longName_6;
        Phase = phase_7;
        RepresentationContexts = representationContexts_8;
        UnitsInContext = unitsInContext_9;
    }

#endregion

// Spawn, refusing a guid that the database already holds
    public static IfcProject Spawn(
        IfcDatabase db, 
        Obtevia.QGuid globalId_1,
        Entry<IfcId> ownerHistory_2,
        Entry<IfcId> name_3,
        Entry<IfcId> description_4,
        Entry<IfcId> objectType_5,
        Entry<IfcId> longName_6,
        Entry<IfcId> phase_7,
        Entry<ReadOnlyCollection<IfcId>> representationContexts_8,
        Entry<IfcId> unitsInContext_9) 
    {
        // A guid already mapped to an IfcId makes Spawn throw instead of returning the existing
        // project, so a database holds at most one project per guid through this path.
        IfcId? old = db.GetIfcIdForGuid(globalId_1);
        if (old != null) {
            throw new Exception("IfcProject.Spawn : database already contains guid " + globalId_1.IfcGuid);
        }

        // The new id is one past the largest in the database, e.g. 41 when MaxIfcId returns 40;
        // the public constructor then hashes and registers the object.
        return new IfcProject(
            db,
            new IfcId(db.MaxIfcId() + 1),
            globalId_1,
            ownerHistory_2,
            name_3,
            description_4,
            objectType_5,
            longName_6,
            phase_7,
            representationContexts_8,
            unitsInContext_9);
    }

#region Text import/export

    // Import from IfcString
    public static (bool ok, IfcBase res) TryProjectFromIfcString(
                                        IfcDatabase database, 
                                        IfcId id,
                                        Obtevia.QGuid globalId_1,
                                        List<string> data)
    {
        // ok_all turns false at any unparsable attribute, but parsing goes on, so every bad field
        // is reported and the project is still built with a Null entry in each bad slot.
        bool ok_all = true;
        string s;
        // data holds the attribute strings in file order; index 0 is the GlobalId, which arrives
        // already parsed, so reading starts at index 1. Any index past the end is read as "$", the
        // IFC marker for an unset value; e.g. with six strings, indices 6 to 8 all become "$".
        s = 1 >= data.Count ? "$" : data[1];
        if(!(ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))) {
            ok_all = false;
            Messages.Handle(Messages.Type.Error, "IfcProject " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            // The fallback is a Null entry, the same shape an unset attribute has.
            ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        s = 2 >= data.Count ? "$" : data[2];
        if(!(ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))) {
            ok_all = false;
            Messages.Handle(Messages.Type.Error, "IfcProject " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        s = 3 >= data.Count ? "$" : data[3];
        if(!(ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))) {
            ok_all = false;
            Messages.Handle(Messages.Type.Error, "IfcProject " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        s = 4 >= data.Count ? "$" : data[4];
        if(!(ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))) {
            ok_all = false;
            Messages.Handle(Messages.Type.Error, "IfcProject " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        s = 5 >= data.Count ? "$" : data[5];
        if(!(ImportIO.TryFromIfcString(s, out Entry<IfcId> longName_6))) {
            ok_all = false;
            Messages.Handle(Messages.Type.Error, "IfcProject " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            longName_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        s = 6 >= data.Count ? "$" : data[6];
        if(!(ImportIO.TryFromIfcString(s, out Entry<IfcId> phase_7))) {
            ok_all = false;
            Messages.Handle(Messages.Type.Error, "IfcProject " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            phase_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        s = 7 >= data.Count ? "$" : data[7];
        if(!(ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationContexts_8))) {
            ok_all = false;
            Messages.Handle(Messages.Type.Error, "IfcProject " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
            // A failed list falls back to a Null entry holding ImportIO.EmptyIfcIdCollection
            // rather than null.
            representationContexts_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }
        s = 8 >= data.Count ? "$" : data[8];
        if(!(ImportIO.TryFromIfcString(s, out Entry<IfcId> unitsInContext_9))) {
            ok_all = false;
            Messages.Handle(Messages.Type.Error, "IfcProject " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            unitsInContext_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        // The public constructor is used, so the imported project is hashed and added to the
        // database even when ok_all is false.
        return 
            (ok_all, 
            new IfcProject(
                database,
                id,
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                longName_6,
                phase_7,
                representationContexts_8,
                unitsInContext_9));
    }


    // Export as IfcString

            public override string ToString() { 
            // Attributes are written in schema order, the same order the import reads by index;
            // Name through Phase go through SelectToIfcString with the database, the rest through
            // ToIfcString.
            return 
                this.IfcId.ToIfcString() + "= IFCPROJECT(" +
                GlobalId.ToIfcString() + "," +
                OwnerHistory.ToIfcString() + "," +
                Name.SelectToIfcString(Database) + "," +
                Description.SelectToIfcString(Database) + "," +
                ObjectType.SelectToIfcString(Database) + "," +
                LongName.SelectToIfcString(Database) + "," +
                Phase.SelectToIfcString(Database) + "," +
                RepresentationContexts.ToIfcString() + "," +
                UnitsInContext.ToIfcString() + ");";
        }
        #endregion

        /// <summary>
        /// Yields the base class's references first, then each of this class's attributes that is
        /// set to a value and points at a non-null IfcId.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
foreach(var p in base.ReferencedIfcIds())
{
yield return p;
}
IfcId id;
if (LongName.Data == DataEntry.Value) {
id = LongName.Value;
if(!(id.IsNull)) {
yield return LongName.Value;
}
}
if (Phase.Data == DataEntry.Value) {
id = Phase.Value;
if(!(id.IsNull)) {
yield return Phase.Value;
}
}
// For RepresentationContexts every non-null member is yielded, so a set list of three ids with one
// null gives two ids; an unset entry or a null collection gives none.
if (RepresentationContexts.Data == DataEntry.Value
    && RepresentationContexts.Value != null) 
foreach(var p in RepresentationContexts.Value.Where(x => !x.IsNull))
{
yield return p;
}
if (UnitsInContext.Data == DataEntry.Value) {
id = UnitsInContext.Value;
if(!(id.IsNull)) {
yield return UnitsInContext.Value;
}
}
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {


            // map translates ids of this database into ids of other; the same lookup renumbers
            // this object's own id and every reference, while GlobalId is carried over unchanged.
            var newThisId = this.IfcId.IfcIdCopy(map);

            // copy data, renumber IfcIds
            Entry<IfcId> newOwnerHistory = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> newName = Name.IfcIdCopy(map);
            Entry<IfcId> newDescription = Description.IfcIdCopy(map);
            Entry<IfcId> newObjectType = ObjectType.IfcIdCopy(map);
            Entry<IfcId> newLongName = LongName.IfcIdCopy(map);
            Entry<IfcId> newPhase = Phase.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> newRepresentationContexts = RepresentationContexts.IfcIdCopy(map);
            Entry<IfcId> newUnitsInContext = UnitsInContext.IfcIdCopy(map);


            // The public constructor registers the copy in other; nothing is returned.
            new IfcProject(
                other,
                newThisId,
                GlobalId,
                newOwnerHistory,
                newName,
                newDescription,
                newObjectType,
                newLongName,
                newPhase,
                newRepresentationContexts,
                newUnitsInContext);
        }

        /// <summary>
        /// Adds GlobalId and OwnerHistory to the SameContent check, since those two are left out of
        /// SameContent and the content hash.
        /// </summary>
        public override bool SameData(IIfcBase item) { // item is also IfcProject
            return (item is IfcProject newThis && GlobalId == newThis.GlobalId && OwnerHistory == newThis.OwnerHistory
            && SameContent(newThis));
        }
        #region Methods ContentSame, ContentHash

        /// <summary>
        /// RepresentationContexts is compared with the set variant, the same form AddExpressSet
        /// feeds into the content hash; the other attributes use Entry equality.
        /// </summary>
        public override bool SameContent(IIfcBase item) { // item is also IfcProject
            return 
                (item is IfcProject newThis 
                    && Name == newThis.Name
                    && Description == newThis.Description
                    && ObjectType == newThis.ObjectType
                    && LongName == newThis.LongName
                    && Phase == newThis.Phase
                    && RepresentationContexts.ContentEqualsExpressSet(newThis.RepresentationContexts)
                    && UnitsInContext == newThis.UnitsInContext
            ); 
        }

        /// <summary>
        /// Feeds the same attributes SameContent compares, in a fixed order, and returns the
        /// checksum's Inverse; adding or removing an attribute here without doing the same in
        /// SameContent would let content-equal projects get different hashes.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> longName_6,
            Entry<IfcId> phase_7,
            Entry<ReadOnlyCollection<IfcId>> representationContexts_8,
            Entry<IfcId> unitsInContext_9) {
            Crc32 c = new Crc32();
            c.Add(name_3);
            c.Add(description_4);
            c.Add(objectType_5);
            c.Add(longName_6);
            c.Add(phase_7);
            c.AddExpressSet(representationContexts_8);
            c.Add(unitsInContext_9);

            return c.Inverse;
        }
        #endregion
            /// <summary>
            /// A project names no object that it is an add-on to.
            /// </summary>
            public override IEnumerable<IfcId> AddOnTo() {
                return Enumerable.Empty<IfcId>();
            }

            /// <summary>
            /// Hashes the same attributes as the content hash through AddDeepHash with this
            /// database, then the set of add-ons recorded for this project's IfcId in addOns, which
            /// is null when addOns is null or holds no entry for it.
            /// </summary>
            public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
                var crc32_1 = new Crc32();

                crc32_1.AddDeepHash(Database, Name, addOns);
                crc32_1.AddDeepHash(Database, Description, addOns);
                crc32_1.AddDeepHash(Database, ObjectType, addOns);

                crc32_1.AddDeepHash(Database, LongName, addOns);
                crc32_1.AddDeepHash(Database, Phase, addOns);
                crc32_1.AddDeepHashExpressSet(Database, RepresentationContexts, addOns);
                crc32_1.AddDeepHash(Database, UnitsInContext, addOns);

                List<IfcId> addOnList = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> found) ? found : null;
                crc32_1.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
                return  crc32_1.Inverse;
            }

            /// <summary>
            /// Checks attribute by attribute in the same order as DeepHash, each side resolved in
            /// its own database, and returns false at the first difference.
            /// </summary>
            public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
                if (item == null) { return false; }
                var thisInstance = item as IfcProject;
                if (thisInstance == null) { return false; }

                if (!Database.DeepEquals(Name, thisAddOns, thisInstance.Database, thisInstance.Name, itemAddOns)) { return false; }
                if (!Database.DeepEquals(Description, thisAddOns, thisInstance.Database, thisInstance.Description, itemAddOns)) { return false; }
                if (!Database.DeepEquals(ObjectType, thisAddOns, thisInstance.Database, thisInstance.ObjectType, itemAddOns)) { return false; }

                if (!Database.DeepEquals(LongName, thisAddOns, thisInstance.Database, thisInstance.LongName, itemAddOns)) { return false; }
                if (!Database.DeepEquals(Phase, thisAddOns, thisInstance.Database, thisInstance.Phase, itemAddOns)) { return false; }
                if (!Database.DeepEqualsExpressSet(RepresentationContexts, thisAddOns, thisInstance.Database, thisInstance.RepresentationContexts, itemAddOns)) { return false; }
                if (!Database.DeepEquals(UnitsInContext, thisAddOns, thisInstance.Database, thisInstance.UnitsInContext, itemAddOns)) { return false; }

                // Each side's add-on list is looked up under its own IfcId in its own map, and the
                // two lists are compared as sets.
                List<IfcId> thisAddOnList = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisFound) ? thisFound : null;
                List<IfcId> thisAddOnList2 = itemAddOns != null && itemAddOns.TryGetValue(thisInstance.IfcId, out List<IfcId> itemFound) ? itemFound : null;
                return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, thisInstance.Database, thisAddOnList2, itemAddOns, true);
            }
    }
}
