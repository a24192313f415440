/*
 * Holds one vertical alignment entity in an IfcDatabase, using only the seven attributes stored by
 * the base class and adding no field of its own. Spawn, TryAlignmentVerticalFromIfcString and
 * AddCopyTo all create instances through the public constructor, which hashes the content
 * attributes and registers the result in the given database. Parsing and ToString use the same
 * attribute order. Shallow comparison works on raw ids and excludes guid and owner history from
 * content. DeepHash and DeepEquals resolve references through the database and include add-ons
 * recorded against this entity's id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcAlignmentVertical : IfcLinearElement
    {
        public static IfcAlignmentVertical Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7)
        {
            // Throws before allocating an id when the guid is already known to db.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcAlignmentVertical.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is the current maximum plus one, so a database whose largest id is 7
            // produces 8.
            var ifcId = new IfcId(db.MaxIfcId() + 1);
            return new IfcAlignmentVertical(db, ifcId, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7);
        }

        /// <summary>
        /// data[0] holds the guid, which arrives separately as globalId_1; indices 1 to 6 are owner
        /// history, name, description, object type, placement and representation.
        /// </summary>
        public static (bool success, IfcBase ifcAlignmentVertical) TryAlignmentVerticalFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string str;
            var success = true;
            // Missing trailing values fall back to "$": a list of 4 items reads objectType,
            // objectPlacement and representation (indices 4, 5, 6) from "$".
            str = 1 < data.Count ? data[1] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> ownerHistory_2))
            {
                // A failed attribute is logged, set to a null entry and skipped, and the remaining
                // attributes are still parsed.
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAlignmentVertical " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 2 < data.Count ? data[2] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAlignmentVertical " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 3 < data.Count ? data[3] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAlignmentVertical " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 4 < data.Count ? data[4] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAlignmentVertical " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 5 < data.Count ? data[5] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAlignmentVertical " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 6 < data.Count ? data[6] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAlignmentVertical " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // Construction and registration happen regardless of success, so a failed parse still
            // leaves an entity in database.
            return (success, new IfcAlignmentVertical(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7));
        }

        public override string ToString()
        {
            // Positions written here match the indices read during parsing, which keeps printed
            // lines readable by the parser.
            var s = this.IfcId.ToIfcString() + "= IFCALIGNMENTVERTICAL(";
            s = s + GlobalId.ToIfcString() + ",";
            s = s + OwnerHistory.ToIfcString() + ",";
            // The three text-like attributes need the database to render; placement,
            // representation and owner history print from the entry itself.
            s = s + Name.SelectToIfcString(Database) + ",";
            s = s + Description.SelectToIfcString(Database) + ",";
            s = s + ObjectType.SelectToIfcString(Database) + ",";
            s = s + ObjectPlacement.ToIfcString() + ",";
            s = s + Representation.ToIfcString() + ");";
            return s;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // No references are added beyond those gathered by the base class.
            foreach (var r in base.ReferencedIfcIds()) yield return r;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Ids, including this entity's own, are remapped through map, while the guid is
            // carried over unchanged into other.
            var ifcId = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            // The constructor adds the copy to other, so the local result needs no further use.
            var newItem = new IfcAlignmentVertical(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7);

        }

        public override bool SameData(IIfcBase item)
        {
            var _item = item as IfcAlignmentVertical;
            // Requires a matching type, guid and owner history before falling through to the
            // content check.
            if (_item != null && GlobalId == _item.GlobalId && OwnerHistory == _item.OwnerHistory) return SameContent(_item);
            else return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            var _item = item as IfcAlignmentVertical;
            if (_item == null) return false;
            // Compares the same five attributes that ComputeContentHash uses, so content-equal
            // objects also share a content hash.
            if (Name != _item.Name) return false;
            if (Description != _item.Description) return false;
            if (ObjectType != _item.ObjectType) return false;
            if (ObjectPlacement != _item.ObjectPlacement) return false;
            if (Representation != _item.Representation) return false;
            return true;
        }

        /// <summary>
        /// Computed statically so it can be supplied to the base constructor; guid and owner
        /// history are not part of it.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            return crc.Inverse;
        }
        public override IEnumerable< IfcId > AddOnTo()
        {
            // Empty because this entity is never an add-on to another.
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var res = new Crc32();
            // Hashes what each attribute refers to, so the value stays the same when ids are
            // renumbered between databases.
            res.AddDeepHash(Database, Name, addOns);
            res.AddDeepHash(Database, Description, addOns);
            res.AddDeepHash(Database, ObjectType, addOns);
            res.AddDeepHash(Database, ObjectPlacement, addOns);
            res.AddDeepHash(Database, Representation, addOns);
            // The add-on set for this id joins the hash; without a map or entry, null is passed.
            var myAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var val) ? val : null;
            res.Add(Database.DeepHashExpressSet(myAddOns, addOns, true));
            return res.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var other = item as IfcAlignmentVertical; if (other == null) return false;
            // References are resolved in each entity's own database, so equality holds across
            // databases with different numbering.
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
            // Add-ons are looked up per side by that side's id and compared as sets in the final
            // step.
            var myAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var val) ? val : null;
            var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var val2) ? val2 : null;
            return Database.DeepEqualsExpressSet(myAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
        }

        #region Constructors

        public override IfcClassId ClassId() { return IfcClassId.IfcAlignmentVertical; }

        /// <summary>
        /// Content hash is derived from the arguments and handed to the private constructor before
        /// the object exists.
        /// </summary>
        public IfcAlignmentVertical(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7) :
            this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7))
        {
            // Called after full construction, so the object is registered only once every
            // attribute is set.
            AddToDatabase();
        }

        /// <summary>
        /// All attributes are stored by the base class; this constructor only forwards them with
        /// the precomputed hash.
        /// </summary>
        IfcAlignmentVertical(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, uint contentHash) :
            base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
        {
        }

        #endregion
    }
}
