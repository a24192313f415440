/*
 * Represents one unit-and-exponent pair as a database object. It holds a referenced unit id and an
 * integer exponent. Every constructor path computes a CRC32 content hash over the two fields. The
 * public constructor registers the object in its database at once, while Spawn first asks the
 * database for an existing object with equal content and only creates one when none is found. The
 * parser, the writer, the copy routine and the shallow and deep comparisons all handle Unit first
 * and Exponent second. Unit is the only field that can refer to another object.
 */
using Obtevia;
using System.Collections.Generic;
using NotIfc;
using System.Linq;
using System;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcDerivedUnitElement
        : IfcBase
    {
        /// <summary>
        /// Unit is an Entry whose Data flag tells a set value apart from null, and it carries an
        /// object id. Exponent carries a plain integer and never refers to another object.
        /// </summary>
        public readonly Entry<IfcId> Unit;
        public readonly Entry<int> Exponent;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcDerivedUnitElement;
        }

        /// <summary>
        /// Computes the hash from the arguments and then registers the object, so every public
        /// construction adds to the database. The private constructor below only fills fields,
        /// which lets Spawn build a probe that is never registered.
        /// </summary>
        public IfcDerivedUnitElement(IfcDatabase database, IfcId id, Entry<IfcId> unit_1, Entry<int> exponent_2)
            : this(database, id, unit_1, exponent_2, ComputeContentHash(unit_1, exponent_2))
        {
            this.AddToDatabase();
        }

        private IfcDerivedUnitElement(IfcDatabase database, IfcId id, Entry<IfcId> unit_1, Entry<int> exponent_2, uint contentHash)
            : base(database, id, contentHash)
        {
            this.Unit = unit_1;
            this.Exponent = exponent_2;
        }

        public static IfcDerivedUnitElement Spawn(IfcDatabase db, Entry<IfcId> unit_1, Entry<int> exponent_2)
        {
            uint contentHash = ComputeContentHash(unit_1, exponent_2);
            // The probe has no database and a null id and serves only as the key for the content
            // lookup.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcDerivedUnitElement(null, IfcId.Null, unit_1, exponent_2, contentHash));
            if (existing != null)
            {
                // When several objects match, the one with the lowest id wins; matches 12 and 7
                // return object 7.
                return (IfcDerivedUnitElement)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // The new id is one above the current maximum, so a maximum of 40 gives 41. The
            // private constructor does not register the object, so AddToDatabase is called
            // explicitly here.
            IfcDerivedUnitElement ifcDerivedUnitElement = new IfcDerivedUnitElement(db, new IfcId(db.MaxIfcId() + 1), unit_1, exponent_2, contentHash);
            ifcDerivedUnitElement.AddToDatabase();
            return ifcDerivedUnitElement;
        }

        public static (bool, IfcBase result) TryDerivedUnitElementFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool hasErrors = false;
            
            // A short data list does not throw, because any missing position is read as the STEP
            // unset marker "$".
            string token = (0 < data.Count) ? data[0] : "$";
            Entry<IfcId> unit_1;
            if (!ImportIO.TryFromIfcString(token, out unit_1))
            {
                hasErrors = true;
                Messages.Handle(Messages.Type.Error, "IfcDerivedUnitElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
                // After logging, a Null entry stands in for the field and parsing continues, so
                // one bad token does not stop the object from being built.
                unit_1 = new Entry<IfcId>(NotIfc.DataEntry.Null, IfcId.Null);
            }
            token = (1 < data.Count) ? data[1] : "$";
            Entry<int> exponent_2;
            if (!ImportIO.TryFromIfcString(token, out exponent_2))
            {
                hasErrors = true;
                Messages.Handle(Messages.Type.Error, "IfcDerivedUnitElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + token);
                exponent_2 = new Entry<int>(NotIfc.DataEntry.Null, 0);
            }

            // The public constructor registers the object even when hasErrors is set. The returned
            // bool only tells the caller whether every field parsed.
            IfcBase result = new IfcDerivedUnitElement(database, id, unit_1, exponent_2);
            return (!hasErrors, result);
        }

        public override string ToString()
        {
            string result = ImportIO.ToIfcString(this.IfcId) + "= IFCDERIVEDUNITELEMENT(";
            result += ImportIO.ToIfcString(Unit) + ",";
            result += ImportIO.ToIfcString(Exponent) + ");";
            return result;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only a set, non-null Unit yields an id. A Null entry yields an empty sequence.
            if (Unit.Data == NotIfc.DataEntry.Value)
            {
                var id = Unit.Value;
                if (!id.IsNull) yield return Unit.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The object's own id and Unit are both translated through map, while Exponent is
            // copied unchanged. The new object registers itself in other through the public
            // constructor and is not returned.
            IfcId id = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<IfcId> unit_1 = ImportExtensions.IfcIdCopy(Unit, map);
            new IfcDerivedUnitElement(other, id, unit_1, this.Exponent);
        }

        public override bool SameData(IIfcBase item)
        {
            return this.SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            IfcDerivedUnitElement other = item as IfcDerivedUnitElement;
            if (other == null) return false;
            // Compares only the two entries, not the id or database, so two objects in different
            // databases can match.
            return this.Unit == other.Unit && this.Exponent == other.Exponent;
        }

        private static uint ComputeContentHash(Entry<IfcId> unit_1, Entry<int> exponent_2)
        {
            // Feeds Unit and then Exponent into the CRC32. Spawn hands this value, together with
            // its probe, to the existing-object lookup.
            Obtevia.Crc32 hash = new Obtevia.Crc32();
            ImportIO.Add(hash, unit_1);
            ImportIO.Add(hash, exponent_2);
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // This element attaches to no other object as an add-on.
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 hash = new Obtevia.Crc32();
            // Unit goes through the deep-hash helper with this object's database, and Exponent is
            // hashed by value. The add-on list stored under this object's id is then folded in, or
            // null when the map is null or has no entry.
            ImportDeepComparison.AddDeepHash(hash, Database, Unit, addOns);
            ImportIO.Add(hash, Exponent);
            List<IfcId> list;
            List<IfcId> addOn = addOns != null && addOns.TryGetValue(this.IfcId, out list) ? list : null;
            hash.Add(NotIfc.SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            IfcDerivedUnitElement other = item as IfcDerivedUnitElement;
            if (other == null) return false;
            // Unit is compared with the deep helper using each side's own database, while Exponent
            // is compared by value.
            if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, other.Database, other.Unit, itemAddOns)) return false;
            if (this.Exponent != other.Exponent) return false;
            List<IfcId> list;
            // Each side's add-on list is looked up by that side's own id and is null when absent.
            // The two lists must also compare equal.
            List<IfcId> addOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out list) ? list : null;
            
            List<IfcId> list2;
            List<IfcId> otherAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out list2) ? list2 : null;
            if (!NotIfc.SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true)) return false;
            return true;
        }
    }
}
