/*
 * Models one duct-fitting record inside an IfcDatabase and handles its life there: building it
 * from parsed text fields, writing it back as a text line, copying it into another database, and
 * comparing it with other records. Every public way of making one (the public constructor, Spawn,
 * the parser and AddCopyTo) ends in the public constructor, which hashes the content attributes
 * and then registers the object with its database. SameData and SameContent compare stored ids
 * only, while DeepHash and DeepEquals follow those ids through the database and also take in the
 * add-on records listed for this id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcDuctFitting : IfcFlowFitting
    {
        /// <summary>
        /// Held as an entry so an unset or unparseable value can still be stored; its Data part
        /// decides whether the enum value is ever read when hashing.
        /// </summary>
        public readonly Entry<IfcDuctFittingTypeEnum> PredefinedType;

        public override IfcClassId ClassId() => IfcClassId.IfcDuctFitting;

        /// <summary>
        /// Hashes every attribute except GlobalId and OwnerHistory, the same ones SameContent
        /// compares, so two records with equal content get equal hashes whatever their guid.
        /// </summary>
        public IfcDuctFitting(IfcDatabase database, IfcId id, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> objectType, Entry<IfcId> objectPlacement, Entry<IfcId> representation, Entry<IfcId> tag, Entry<IfcDuctFittingTypeEnum> predefinedType)
            : this(database, id, globalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, predefinedType, ComputeContentHash(name, description, objectType, objectPlacement, representation, tag, predefinedType))
        {
            // Runs only after the chained private constructor has set PredefinedType, so the
            // database never receives a half-built object.
            AddToDatabase();
        }

        /// <summary>
        /// Stores fields only and never registers; it is reached through the public constructor,
        /// which supplies the precomputed hash.
        /// </summary>
        private IfcDuctFitting(IfcDatabase database, IfcId id, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> objectType, Entry<IfcId> objectPlacement, Entry<IfcId> representation, Entry<IfcId> tag, Entry<IfcDuctFittingTypeEnum> predefinedType, uint contentHash)
            : base(database, id, globalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, contentHash)
        {
            PredefinedType = predefinedType;
        }

        public static IfcDuctFitting Spawn(IfcDatabase db, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> objectType, Entry<IfcId> objectPlacement, Entry<IfcId> representation, Entry<IfcId> tag, Entry<IfcDuctFittingTypeEnum> predefinedType)
        {
            // A guid already present in db is refused with an exception instead of producing a
            // second record under the same guid.
            if (db.GetIfcIdForGuid(globalId).HasValue) throw new Exception("IfcDuctFitting.Spawn : database already contains guid " + globalId.IfcGuid);
            // The new id is one past the database's current maximum: with a maximum of 41 the
            // record gets id 42.
            return new IfcDuctFitting(db, new IfcId(db.MaxIfcId() + 1), globalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, predefinedType);
        }

        /// <summary>
        /// Index 0 is not read because the global id arrives already parsed; indices 1 to 8 map to
        /// the attributes in the order ToString writes them.
        /// </summary>
        public static (bool success, IfcBase result) TryDuctFittingFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
        {
            var success = true;
            // A list shorter than nine items does not fail: each missing index reads as "$", the
            // STEP unset marker, so a list of 5 items fills attributes 5 to 8 from "$".
            var dataString = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> ownerHistory))
            {
                success = false;
                // A field that will not parse is logged, marks the whole result unsuccessful and
                // is replaced by a Null entry, so parsing carries on and every later field is
                // still checked and reported.
                Messages.Handle(Messages.Type.Error, "IfcDuctFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                ownerHistory = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> name))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> description))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> objectType))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                objectType = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> objectPlacement))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                objectPlacement = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> representation))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                representation = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> tag))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                tag = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcDuctFittingTypeEnum> predefinedType))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFitting " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcDuctFittingTypeEnum> from " + dataString);
                predefinedType = new Entry<IfcDuctFittingTypeEnum>(DataEntry.Null, IfcDuctFittingTypeEnum.NULL);
            }
            // The object is built and registered even when success is false; callers must check
            // the flag to learn that some fields were replaced by Null entries.
            return (success, new IfcDuctFitting(database, id, globalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, predefinedType));
        }

        /// <summary>
        /// Writes attributes in the order the parser reads them; those written with
        /// SelectToIfcString also receive Database, so their text can depend on the referenced
        /// record.
        /// </summary>
        public override string ToString() => (IfcId.ToIfcString() + "= IFCDUCTFITTING(" +
            global::ImportIO.ToIfcString(GlobalId) + "," + //0
            ImportIO.ToIfcString(OwnerHistory) + "," + //1
            ImportIO.SelectToIfcString(Name, Database) + "," + //2
            ImportIO.SelectToIfcString(Description, Database) + "," + //3
            ImportIO.SelectToIfcString(ObjectType, Database) + "," + //4
            ImportIO.ToIfcString(ObjectPlacement) + "," + //5
            ImportIO.ToIfcString(Representation) + "," + //6
            ImportIO.SelectToIfcString(Tag, Database) + "," + //7
            ImportIO.ToIfcString(PredefinedType) + ");"); //8

        /// <summary>
        /// PredefinedType holds an enum, not an id, so this record adds no references beyond those
        /// the base class reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Recreates the record in other with its own id and all seven id attributes translated
        /// through map, keeping GlobalId unchanged and PredefinedType as is; the public constructor
        /// registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory = OwnerHistory.IfcIdCopy(map);
            var name = Name.IfcIdCopy(map);
            var description = Description.IfcIdCopy(map);
            var objectType = ObjectType.IfcIdCopy(map);
            var objectPlacement = ObjectPlacement.IfcIdCopy(map);
            var representation = Representation.IfcIdCopy(map);
            var tag = Tag.IfcIdCopy(map);
            var predefinedType = PredefinedType;
            new IfcDuctFitting(other, id, GlobalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, predefinedType);
        }

        /// <summary>
        /// Stricter than SameContent: it also requires equal GlobalId and OwnerHistory.
        /// </summary>
        public override bool SameData(IIfcBase item) => item is IfcDuctFitting d && GlobalId == d.GlobalId && OwnerHistory == d.OwnerHistory && SameContent(d);

        /// <summary>
        /// Compares stored entries directly, so two records pointing at distinct but identical
        /// referenced records count as different here; DeepEquals follows the references instead.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item is IfcDuctFitting d && Name == d.Name && Description == d.Description && ObjectType == d.ObjectType && ObjectPlacement == d.ObjectPlacement && Representation == d.Representation && Tag == d.Tag && PredefinedType == d.PredefinedType;

        /// <summary>
        /// Feeds the content attributes into a CRC32 in fixed order; reordering the Add calls
        /// changes the hash of every record.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> objectType, Entry<IfcId> objectPlacement, Entry<IfcId> representation, Entry<IfcId> tag, Entry<IfcDuctFittingTypeEnum> predefinedType)
        {
            var digest = new Crc32();
            digest.Add(name);
            digest.Add(description);
            digest.Add(objectType);
            digest.Add(objectPlacement);
            digest.Add(representation);
            digest.Add(tag);
            // The Data byte is always hashed but the enum value only when Data is Value, so two
            // unset entries hash alike whatever enum value they carry.
            digest.Add((byte)predefinedType.Data);
            if (predefinedType.Data == DataEntry.Value) digest.Add((byte)predefinedType.Value);
            return digest.Inverse;
        }

        // IIfcAddOns
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Hashes what the references point at rather than the ids, in the order DeepEquals checks
        /// them, then mixes in this id's add-on records; GlobalId and OwnerHistory stay out, as in
        /// DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            var digest = new Crc32();
            ImportDeepComparison.AddDeepHash(digest, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(digest, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(digest, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(digest, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(digest, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(digest, Database, Tag, addOns);
            digest.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) digest.Add((byte)PredefinedType.Value);
            // With no addOns dictionary, or no entry for this id, null is passed on as the add-on
            // list.
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var thisAddOnIds) ? thisAddOnIds : null;
            digest.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return digest.Inverse;
        }

        /// <summary>
        /// Returns at the first attribute that differs, comparing referenced records across the two
        /// databases; PredefinedType is compared by value since it holds no reference.
        /// </summary>
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcDuctFitting i)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, i.Database, i.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, i.Database, i.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, i.Database, i.Tag, itemAddOns)) return false;
            if (PredefinedType != i.PredefinedType) return false;
            // Each side's add-on list is looked up in its own dictionary under its own id, since
            // the two records can live in different databases with different ids.
            var thisAddOnsForThisId = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnIds) ? thisAddOnIds : null;
            var itemAddOnsForItemId = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out var itemAddOnIds) ? itemAddOnIds : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsForThisId, thisAddOns, i.Database, itemAddOnsForItemId, itemAddOns, true);
        }
    }
}
