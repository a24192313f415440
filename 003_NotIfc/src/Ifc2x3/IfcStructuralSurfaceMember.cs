/*
 * Builds, parses, writes, copies and compares a structural surface member held in an IfcDatabase,
 * with seven attributes kept by the base class and two value attributes, PredefinedType and
 * Thickness, kept here. Spawn and the parser TryStructuralSurfaceMemberFromIfcString both end in
 * the public constructor, which hashes the content attributes and registers the object. The class
 * is not sealed, so the type test in SameContent and DeepEquals also lets derived types through,
 * and an extra ClassId check follows it. The two value attributes are hashed and compared
 * directly, while references are followed through the database in DeepHash and DeepEquals.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public class IfcStructuralSurfaceMember : IfcStructuralMember
    {
        /// <summary>
        /// Set once in the protected constructor; hashing adds the enum byte only when Data is
        /// DataEntry.Value, so entries in the same non-Value state hash alike whatever enum they
        /// hold.
        /// </summary>
        public readonly Entry<IfcStructuralSurfaceTypeEnum> PredefinedType;
        /// <summary>
        /// Holds a number rather than an id, so AddCopyTo passes it over unchanged.
        /// </summary>
        public readonly Entry<double> Thickness; // optional, the thickness of uniform structures

        public override IfcClassId ClassId() { return IfcClassId.IfcStructuralSurfaceMember; }

        /// <summary>
        /// Constructor by parameter values
        /// </summary>
        /// <param name="database">Reference to database managing the data</param>
        /// <param name="id">#-ID</param>
        /// <param name="globalId">GlobalId</param>
        /// <param name="ownerHistory">OwnerHistory</param>
        /// <param name="name">Optional Name</param>
        /// <param name="description">Optional Description</param>
        /// <param name="objectType">Optional ObjectType</param>
        /// <param name="objectPlacement">Optional ObjectPlacement</param>
        /// <param name="representation">Optional Representation</param>
        /// <param name="predefinedType">Optional PredefinedType</param>
        /// <param name="thickness">Optional Thickness</param>
        public IfcStructuralSurfaceMember(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7,
            Entry<IfcStructuralSurfaceTypeEnum> predefinedType_8, Entry<double> thickness_9) :
            this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9,
                ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9))
        {
            // Registration runs only in this public constructor, after the protected one has set
            // both fields, so the object enters the database fully built.
            AddToDatabase();
        }

        /// <summary>
        /// Protected rather than private, so a derived type can chain here with its own hash. It
        /// stores the two local fields but neither hashes nor registers, leaving both to the
        /// calling constructor.
        /// </summary>
        protected IfcStructuralSurfaceMember(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7,
            Entry<IfcStructuralSurfaceTypeEnum> predefinedType_8, Entry<double> thickness_9,
            uint contentHash) :
            base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
        {
            PredefinedType = predefinedType_8;
            Thickness = thickness_9;
        }

        /// <summary>
        /// Static constructor that checks if database contains guid
        /// </summary>
        /// <param name="db">Reference to database managing the data</param>
        /// <param name="globalId">GlobalId</param>
        /// <param name="ownerHistory">OwnerHistory</param>
        /// <param name="name">Optional Name</param>
        /// <param name="description">Optional Description</param>
        /// <param name="objectType">Optional ObjectType</param>
        /// <param name="objectPlacement">Optional ObjectPlacement</param>
        /// <param name="representation">Optional Representation</param>
        /// <param name="predefinedType">Optional PredefinedType</param>
        /// <param name="thickness">Optional Thickness</param>
        public static IfcStructuralSurfaceMember Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7,
            Entry<IfcStructuralSurfaceTypeEnum> predefinedType_8, Entry<double> thickness_9)
        {
            // A duplicate GlobalId throws instead of returning the existing entity.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcStructuralSurfaceMember.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // One past the current highest id, e.g. a highest id of 41 gives the new member 42.
            IfcId id = new IfcId(db.MaxIfcId() + 1);
            return new IfcStructuralSurfaceMember(db, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9);
        }


        /// <summary>
        /// Position 0 is the GlobalId already parsed by the caller, positions 1 to 8 are read in
        /// ToString order, and absent positions become "$". Each failure logs an error naming the
        /// expected type, clears success and substitutes a Null entry, and the member is still
        /// built and registered.
        /// </summary>
        public static (bool, IfcBase) TryStructuralSurfaceMemberFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string str;
            bool success = true;
            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcStructuralSurfaceTypeEnum> predefinedType_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcStructuralSurfaceTypeEnum> from " + str);
                // A failed enum parse falls back to a Null entry holding
                // IfcStructuralSurfaceTypeEnum.NULL.
                predefinedType_8 = new Entry<IfcStructuralSurfaceTypeEnum>(DataEntry.Null, IfcStructuralSurfaceTypeEnum.NULL);
            }
            str = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<double> thickness_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
                // A thickness that fails to parse becomes a Null entry with 0d beside it, rather
                // than stopping the parse.
                thickness_9 = new Entry<double>(DataEntry.Null, 0d);
            }
            // Goes through the public constructor, so the member is registered even when success
            // is false.
            IfcStructuralSurfaceMember result = new IfcStructuralSurfaceMember(database, id, globalId_1, ownerHistory_2, name_3, description_4,
                 objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9);
            return (success, result);
        }

        /// <summary>
        /// Writes one STEP data line: id, entity keyword, then the nine attributes in parse order
        /// with PredefinedType and Thickness last. Name, Description and ObjectType are written by
        /// SelectToIfcString, which also receives the database.
        /// </summary>
        public override string ToString()
        {
            string str = ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALSURFACEMEMBER(";
            str += global::ImportIO.ToIfcString(GlobalId) + ",";
            str += ImportIO.ToIfcString(OwnerHistory) + ",";
            str += ImportIO.SelectToIfcString(Name, Database) + ",";
            str += ImportIO.SelectToIfcString(Description, Database) + ",";
            str += ImportIO.SelectToIfcString(ObjectType, Database) + ",";
            str += ImportIO.ToIfcString(ObjectPlacement) + ",";
            str += ImportIO.ToIfcString(Representation) + ",";
            str += ImportIO.ToIfcString(PredefinedType) + ",";
            str += ImportIO.ToIfcString(Thickness) + ");";
            return str;
        }
        /// <summary>
        /// Only the base class's references are reported; PredefinedType and Thickness hold values,
        /// not ids.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Copies into other: the id and the six Entry&lt;IfcId&gt; attributes are translated
        /// through map, and GlobalId is kept. PredefinedType and Thickness are passed as they are
        /// because they hold no ids. The constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id_3 = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2_ = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3_2__ = Name.IfcIdCopy(map);
            Entry<IfcId> description_4__ = Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5_____ = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement_6______ = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation_7_______ = Representation.IfcIdCopy(map);
            _ = new IfcStructuralSurfaceMember(other, id_3, GlobalId,
                ownerHistory_2_, name_3_2__, description_4__, objectType_5_____, objectPlacement_6______, representation_7_______,
                PredefinedType, Thickness);
        }

        /// <summary>
        /// Adds GlobalId and OwnerHistory to the SameContent check; all comparisons use stored
        /// entries, not the entities they reference.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (!(item is IfcStructuralSurfaceMember)) { return false; }
            IfcStructuralSurfaceMember other = item as IfcStructuralSurfaceMember;
            return (GlobalId == other.GlobalId
           && (OwnerHistory == other.OwnerHistory)
                && SameContent(other));
        }


        /// <summary>
        /// The ClassId test rejects an object of a derived type that the is check lets through, as
        /// long as that type reports a different ClassId. The attributes compared are those
        /// ComputeContentHash hashes, with GlobalId and OwnerHistory left out.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (!(item is IfcStructuralSurfaceMember)) { return false; }
            IfcStructuralSurfaceMember other = item as IfcStructuralSurfaceMember;
            return (
                Name == other.Name
                && Description == other.Description
                && ObjectType == other.ObjectType
                && ObjectPlacement == other.ObjectPlacement
                && Representation == other.Representation
                && IfcClassId.IfcStructuralSurfaceMember == other.ClassId()
                && PredefinedType == other.PredefinedType
                && Thickness == other.Thickness
                );
        }

        /// <summary>
        /// The five references go in as whole entries, then the enum is hashed by hand: first the
        /// byte of its DataEntry state, then its value as a byte only in the Value state. For
        /// example, two Null entries hash alike even if one holds NULL and the other another
        /// member. Thickness goes in as a whole entry.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4,
             Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7,
            Entry<IfcStructuralSurfaceTypeEnum> predefinedType, Entry<double> thickness)
        {
            Crc32 hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(objectType_5);
            hash.Add(objectPlacement_6);
            hash.Add(representation_7);
            hash.Add((byte)predefinedType.Data);
            if (predefinedType.Data == DataEntry.Value)
            {
                hash.Add((byte)predefinedType.Value);
            }
            hash.Add(thickness);
            return hash.Inverse;
        }
        /// <summary>
        /// Attaches to no other entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Follows the five references through the database with addOns and hashes PredefinedType
        /// the same way ComputeContentHash does. Thickness is added as an entry, then the hash of
        /// this member's own add-on list, which is null when addOns is null or holds no entry for
        /// IfcId. DeepEquals checks the same attributes; keep the two in step.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash2 = new Crc32();
            hash2.AddDeepHash(Database, Name, addOns);
            hash2.AddDeepHash(Database, Description, addOns);
            hash2.AddDeepHash(Database, ObjectType, addOns);
            hash2.AddDeepHash(Database, ObjectPlacement, addOns);
            hash2.AddDeepHash(Database, Representation, addOns);
            hash2.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                hash2.Add((byte)PredefinedType.Value);
            }
            hash2.Add(Thickness);
            List<IfcId> thisAddOns = (addOns != null) && addOns.TryGetValue(IfcId, out List<IfcId> theAddOns) ? theAddOns : null;
            hash2.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return hash2.Inverse;
        }

        /// <summary>
        /// Rejects null, other types and, via ClassId, derived types. It then compares the five
        /// references across the two databases with their own add-on maps, the two value attributes
        /// directly, and finally both add-on lists, returning false at the first difference.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) { return false; }
            if (!(item is IfcStructuralSurfaceMember)) { return false; }
            IfcStructuralSurfaceMember other = item as IfcStructuralSurfaceMember;
            if (IfcClassId.IfcStructuralSurfaceMember != other.ClassId()) { return false; }
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
            if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) { return false; }
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) { return false; }
            // Value attributes need no database lookup, so a plain entry comparison is enough.
            if (PredefinedType != other.PredefinedType) { return false; }
            if (Thickness != other.Thickness) { return false; }
            // A missing map or missing entry gives null on that side, passed to
            // DeepEqualsExpressSet as is.
            List<IfcId> thisAddOns_2 = (thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out List<IfcId> theAddOns) ? theAddOns : null;
            List<IfcId> itemAddOns_2 = (itemAddOns != null) && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherAddOns) ? otherAddOns : null;
            if (!Database.DeepEqualsExpressSet(thisAddOns_2, thisAddOns, other.Database, itemAddOns_2, itemAddOns, true)) { return false; }

            return true;
        }
    }
}
