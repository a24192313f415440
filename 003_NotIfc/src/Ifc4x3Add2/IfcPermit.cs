/*
 * Holds one permit record in an IfcDatabase: the shared control fields plus a predefined type enum
 * and two entity references for status and long description. Records are created by the public
 * constructor, which hashes the content fields and registers the record, and also by Spawn, by
 * TryPermitFromIfcString when parsing, and by AddCopyTo when copying into another database.
 * ToString writes the record as an IFCPERMIT(...) line. SameData and SameContent compare stored
 * values directly. DeepHash and DeepEquals instead follow the referenced entities and add-on
 * lists, so records that carry different ids can still match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// All fields are readonly, so the content hash fixed during construction stays consistent with
    /// the field values for the life of the object.
    /// </summary>
    public sealed class IfcPermit : IfcControl
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcPermit;
        }

        /// <summary>
        /// This is an enum entry rather than an entity id, so ReferencedIfcIds leaves it out and
        /// AddCopyTo passes it through without remapping.
        /// </summary>
        public readonly Entry<IfcPermitTypeEnum> PredefinedType;
        /// <summary>
        /// Status and LongDescription hold ids of other entities: they are reported by
        /// ReferencedIfcIds and remapped through the id map when copied.
        /// </summary>
        public readonly Entry<IfcId> Status;
        public readonly Entry<IfcId> LongDescription;

        // Constructor
        public IfcPermit(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcPermitTypeEnum> predefinedType_7, Entry<IfcId> status_8, Entry<IfcId> longDescription_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, predefinedType_7, status_8, longDescription_9, ComputeContentHash(name_3, description_4, objectType_5, identification_6, predefinedType_7, status_8, longDescription_9))
        {
            // Registration runs only after the chained private constructor has assigned every
            // field, so the database never receives a half-initialised permit.
            AddToDatabase();
        }
        /// <summary>
        /// The hash is computed in the this(...) argument list because the base constructor needs
        /// it before any constructor body runs. GlobalId and OwnerHistory are not passed to the
        /// hash, so two records that differ only in those two fields get the same content hash.
        /// </summary>
        private IfcPermit(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcPermitTypeEnum> predefinedType_7, Entry<IfcId> status_8, Entry<IfcId> longDescription_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, contentHash)
        {
            PredefinedType = predefinedType_7;
            Status = status_8;
            LongDescription = longDescription_9;
        }

        public static IfcPermit Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcPermitTypeEnum> predefinedType_7, Entry<IfcId> status_8, Entry<IfcId> longDescription_9)
        {
            // A GlobalId may appear only once per database, and a duplicate throws before any id
            // is allocated.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcPermit.Spawn : database already contains guid " + globalId_1.IfcGuid);

            // The new id is one past the current maximum, so if the highest id is 41 the permit
            // becomes 42; the public constructor adds it to db.
            return new IfcPermit(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, predefinedType_7, status_8, longDescription_9);
        }

        /// <summary>
        /// Reads data[1] through data[8] in order as OwnerHistory, Name, Description, ObjectType,
        /// Identification, PredefinedType, Status and LongDescription; data[0] is not read, and the
        /// guid arrives separately. Each field that fails to parse logs an error, clears ok and is
        /// replaced by a null entry, and parsing continues so every bad field is reported in one
        /// pass.
        /// </summary>
        public static (bool, IfcBase) TryPermitFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool ok = true;
            // A short list is padded with "$": with three items, indices 3 to 8 all parse as "$".
            string ld_ = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(ld_, out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPermit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ld_);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ld_ = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(ld_, out Entry<IfcId> name_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPermit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ld_);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ld_ = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(ld_, out Entry<IfcId> description_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPermit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ld_);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ld_ = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(ld_, out Entry<IfcId> objectType_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPermit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ld_);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ld_ = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(ld_, out Entry<IfcId> identification_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPermit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ld_);
                identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ld_ = 6 < data.Count ? data[6] : "$";
            // The enum field falls back to IfcPermitTypeEnum.NULL instead of IfcId.Null.
            if (!ImportIO.TryFromIfcString(ld_, out Entry<IfcPermitTypeEnum> predefinedType_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPermit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcPermitTypeEnum> from " + ld_);
                predefinedType_7 = new Entry<IfcPermitTypeEnum>(DataEntry.Null, IfcPermitTypeEnum.NULL);
            }

            ld_ = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(ld_, out Entry<IfcId> status_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPermit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ld_);
                status_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ld_ = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(ld_, out Entry<IfcId> longDescription_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPermit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ld_);
                longDescription_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // The permit is built and registered even when ok is false, and the flag is returned
            // so the caller decides what to do with a partial record.
            return (ok, new IfcPermit(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, predefinedType_7, status_8, longDescription_9));
        }


        // IIfcBase
        // Serialization
        public override string ToString()
        {
            // Arguments follow the same positional order that TryPermitFromIfcString reads. The
            // select-typed fields go through Database so they can be resolved, while OwnerHistory
            // and PredefinedType are written directly.
            return ImportIO.ToIfcString(IfcId) + "= IFCPERMIT(" +
                 global::ImportIO.ToIfcString(GlobalId) + "," +
                 ImportIO.ToIfcString(OwnerHistory) + "," +
                 ImportIO.SelectToIfcString(Name, Database) + "," +
                 ImportIO.SelectToIfcString(Description, Database) + "," +
                 ImportIO.SelectToIfcString(ObjectType, Database) + "," +
                 ImportIO.SelectToIfcString(Identification, Database) + "," +
                 ImportIO.ToIfcString(PredefinedType) + "," +
                 ImportIO.SelectToIfcString(Status, Database) + "," +
                 ImportIO.SelectToIfcString(LongDescription, Database) + ");";
        }
        /// <summary>
        /// Base references come first. Status and LongDescription are added only when they hold a
        /// value that is a non-null id, so missing or unset slots yield nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId i in base.ReferencedIfcIds())
                yield return i;

            if ((Status.Data == DataEntry.Value) && !Status.Value.IsNull)
                yield return Status.Value;
            if ((LongDescription.Data == DataEntry.Value) && !LongDescription.Value.IsNull)
                yield return LongDescription.Value;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id, the permit's own included, goes through map into the id space of other.
            // GlobalId and PredefinedType carry over unchanged, so the copy keeps the same guid in
            // the target database.
            IfcId copyId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> copyOwnerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> copyName = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> copyDescription = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> copyObjectType = ImportExtensions.IfcIdCopy(ObjectType, map);
            Entry<IfcId> copyIdentification = ImportExtensions.IfcIdCopy(Identification, map);
            Entry<IfcId> copyStatus = ImportExtensions.IfcIdCopy(Status, map);
            Entry<IfcId> copyLongDescription = ImportExtensions.IfcIdCopy(LongDescription, map);
            // copy constructor adds to database.
            IfcPermit copy = new IfcPermit(other, copyId, GlobalId, copyOwnerHistory, copyName, copyDescription, copyObjectType, copyIdentification, PredefinedType, copyStatus, copyLongDescription);
        }

        /// <summary>
        /// Adds the two identity fields, GlobalId and OwnerHistory, to the content comparison, so
        /// two permits match only if both their identity and their content agree.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
                return false;

            if (!(item is IfcPermit other))
                return false;

            return (GlobalId == other.GlobalId) &&
                (OwnerHistory == other.OwnerHistory) && SameContent(other);
        }
        /// <summary>
        /// Compares exactly the seven fields hashed by ComputeContentHash, so records equal here
        /// also share a content hash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;

            if (!(item is IfcPermit other))
                return false;

            return (Name == other.Name) &&
                (Description == other.Description) &&
                (ObjectType == other.ObjectType) &&
                (Identification == other.Identification) &&
                (PredefinedType == other.PredefinedType) &&
                (Status == other.Status) &&
                (LongDescription == other.LongDescription);
        }


        /// <summary>
        /// Feeds the content fields into a CRC32 in constructor order and returns the inverted
        /// checksum.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcPermitTypeEnum> predefinedType_7, Entry<IfcId> status_8, Entry<IfcId> longDescription_9)
        {
            var _crc = new Crc32();
            ImportIO.Add(_crc, name_3);
            ImportIO.Add(_crc, description_4);
            ImportIO.Add(_crc, objectType_5);
            ImportIO.Add(_crc, identification_6);
            // The enum adds its data-state byte, and then a second byte only when it holds a
            // value. A set type therefore adds two bytes, while a null entry adds one, which keeps
            // it distinct from any set value.
            _crc.Add((byte)predefinedType_7.Data);
            if (predefinedType_7.Data == DataEntry.Value)
                _crc.Add((byte)predefinedType_7.Value);
            ImportIO.Add(_crc, status_8);
            ImportIO.Add(_crc, longDescription_9);
            return _crc.Inverse;
        }

        /// <summary>
        /// A permit never attaches itself as an add-on to another entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Unlike the content hash, each reference is hashed through the entity it points to, so
        /// copies with different ids in different databases can produce equal hashes. The enum is
        /// hashed the same way as in ComputeContentHash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Identification, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            ImportDeepComparison.AddDeepHash(crc, Database, Status, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, LongDescription, addOns);
            // Add-ons are looked up by this permit's own id. A null dictionary or a missing key
            // gives null, which is passed on to the set hash.
            List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var tao) ? tao : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Checks fields in the same order as DeepHash and returns false at the first mismatch.
        /// References are compared by following them into each side's own database, while the enum
        /// is compared directly.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;

            if (!(item is IfcPermit other))
                return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, other.Database, other.Identification, itemAddOns))
                return false;
            if (PredefinedType != other.PredefinedType)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Status, thisAddOns, other.Database, other.Status, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, LongDescription, thisAddOns, other.Database, other.LongDescription, itemAddOns))
                return false;
            // Each side's add-on list is looked up under its own id in its own dictionary, since
            // the two databases may number the same entity differently.
            List<IfcId> thisAddOns2 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tao) ? tao : null;
            List<IfcId> itemAddOns2 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var iao) ? iao : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns2, thisAddOns, other.Database, itemAddOns2, itemAddOns, true))
                return false;
            return true;
        }
    }
}
