/*
 * Represents an area quantity with an optional formula reference on top of its base attributes; it
 * has no GlobalId, so its identity is its content. Spawn reuses an existing equal object when the
 * database reports one and creates a new object only otherwise, while the importer and AddCopyTo
 * always construct through the public constructor. A CRC-32 of all five attributes is computed
 * before construction and handed to the base. The comparison and deep-hash methods walk the same
 * five attributes, following references only in the deep variants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcQuantityArea : IfcPhysicalSimpleQuantity
    {
        public readonly Entry<double> AreaValue;
        public readonly Entry<IfcId> Formula;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcQuantityArea;
        }

        /// <summary>
        /// Registers the object in the database after both fields are set.
        /// </summary>
        public IfcQuantityArea(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> areaValue_4, Entry<IfcId> formula_5) : this(database, id, name_1, description_2, unit_3, areaValue_4, formula_5, ComputeContentHash(name_1, description_2, unit_3, areaValue_4, formula_5))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not call AddToDatabase, which lets Spawn build an unregistered probe with a null
        /// database and a Null id.
        /// </summary>
        IfcQuantityArea(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> areaValue_4, Entry<IfcId> formula_5, uint contentHash) : base(database, id, name_1, description_2, unit_3, contentHash)
        {
            AreaValue = areaValue_4;
            Formula = formula_5;
        }

        /// <summary>
        /// A probe carrying the precomputed hash is handed to ExistingIfcId. A non-null result
        /// means matching objects exist, and the one with the lowest id is returned, so matches #12
        /// and #7 give #7. Otherwise a new object takes the id after the current maximum and is
        /// registered explicitly, because the private constructor does not register it.
        /// </summary>
        public static IfcQuantityArea Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> areaValue_4, Entry<IfcId> formula_5)
        {
            uint contentHash = ComputeContentHash(name_1, description_2, unit_3, areaValue_4, formula_5);
            IEnumerable<IfcId> results = db.ExistingIfcId(new IfcQuantityArea(null, NotIfc.IfcId.Null, name_1, description_2, unit_3, areaValue_4, formula_5, contentHash));
            if (results != null)
            {
                return (IfcQuantityArea)db.GetObject(new IfcId(results.Select(x => x.Id).Min()));
            }
            var entry = new IfcQuantityArea(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, unit_3, areaValue_4, formula_5, contentHash);
            entry.AddToDatabase();
            return entry;
        }

        /// <summary>
        /// Reads attributes from indices 0 to 4, treating missing fields as "$". A field that fails
        /// to parse is logged as an error, clears ok and is replaced by a Null entry. The result
        /// goes through the public constructor, so Spawn's reuse of equal objects is bypassed.
        /// </summary>
        public static (bool, IfcBase) TryQuantityAreaFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string str;
            bool ok = true;
            str = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_1))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcQuantityArea " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                name_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcQuantityArea " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                description_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> unit_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcQuantityArea " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                unit_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<double> areaValue_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcQuantityArea " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str);
                // A failed area is marked Null; the 0.0 only fills the value slot.
                areaValue_4 = new Entry<double>(DataEntry.Null, 0.0);
            }
            str = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> formula_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcQuantityArea " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                formula_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            return (ok, new IfcQuantityArea(database, id, name_1, description_2, unit_3, areaValue_4, formula_5));
        }

        /// <summary>
        /// Field order matches the importer's indices 0 to 4. Unit is written with plain
        /// ToIfcString, while Name, Description and Formula go through SelectToIfcString with the
        /// database.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCQUANTITYAREA(" +
                Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," +
                Unit.ToIfcString() + "," + AreaValue.ToIfcString() + "," + Formula.SelectToIfcString(Database) + ");";
        }

        /// <summary>
        /// Adds Formula to the base's references only when it holds a value that is not IfcId.Null,
        /// so an unset or Null formula adds nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId r in base.ReferencedIfcIds())
            {
                yield return r;
            }
            if (Formula.Data == DataEntry.Value)
            {
                if (!Formula.Value.IsNull)
                {
                    yield return Formula.Value;
                }
            }
        }

        /// <summary>
        /// The object's own id and every reference attribute are translated through map, while
        /// AreaValue is a plain number and is reused unchanged. The public constructor registers
        /// the copy in other without checking for an equal object there.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> name_1 = Name.IfcIdCopy(map);
            Entry<IfcId> description_2 = Description.IfcIdCopy(map);
            Entry<IfcId> unit_3 = Unit.IfcIdCopy(map);
            Entry<IfcId> formula_5 = Formula.IfcIdCopy(map);
            new IfcQuantityArea(other, id, name_1, description_2, unit_3, AreaValue, formula_5);
        }

        /// <summary>
        /// With no GlobalId or OwnerHistory to check, full equality is the same as content
        /// equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Compares all five attributes, with references compared as ids; these are the same five
        /// fed into ComputeContentHash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcQuantityArea other)
                {
                    if (Name == other.Name && Description == other.Description &&
                        Unit == other.Unit && AreaValue == other.AreaValue &&
                        Formula == other.Formula)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Hash input order is Name, Description, Unit, AreaValue, Formula. Spawn passes this hash
        /// inside its probe to ExistingIfcId.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> areaValue_4, Entry<IfcId> formula_5)
        {
            var c = new Crc32();
            ImportIO.Add(c, name_1); ImportIO.Add(c, description_2); ImportIO.Add(c, unit_3);
            ImportIO.Add(c, areaValue_4); ImportIO.Add(c, formula_5);
            return c.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows the reference attributes into Database, but adds AreaValue directly because it
        /// is a plain number. It then mixes in the add-on list for this id, with null standing for
        /// none.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var c = new Crc32();
            ImportDeepComparison.AddDeepHash(c, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, Unit, addOns);
            ImportIO.Add(c, AreaValue);
            ImportDeepComparison.AddDeepHash(c, Database, Formula, addOns);
            List<IfcId> addOnsToThis;
            addOnsToThis = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> foundAddOns)) ? foundAddOns : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsToThis, addOns, true));
            return c.Inverse;
        }

        /// <summary>
        /// Uses the same order as DeepHash and returns false at the first difference: references
        /// are compared across the two databases with their add-on maps, and AreaValue directly.
        /// Finally the add-on lists of both sides are compared, each looked up by its own id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (!(item is IfcQuantityArea o))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, o.Database, o.Unit, itemAddOns))
            {
                return false;
            }
            if (AreaValue != o.AreaValue)
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Formula, thisAddOns, o.Database, o.Formula, itemAddOns))
            {
                return false;
            }
            List<IfcId> thisAddOnsToThis;
            thisAddOnsToThis = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> foundAddOnsToThis)) ? foundAddOnsToThis : null;
            List<IfcId> itemAddOnsToThis;
            itemAddOnsToThis = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> foundAddOnsToThat)) ? foundAddOnsToThat : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsToThis, thisAddOns, o.Database, itemAddOnsToThis, itemAddOns, true);
        }
    }
}
