/*
 * Holds seven integer exponents, from length to luminous intensity, as one database object that
 * refers to no other object. Every path handles the seven fields in the same fixed order: the
 * constructors, the position-by-position parser, the writer, the content hash, the deep hash and
 * both comparisons. The public constructor registers the object at once, while Spawn looks up an
 * object with equal content by hash and probe and creates one only when none exists. Parse
 * failures are logged and replaced with Null entries holding 0, so an object is built even from
 * bad input. Because no field holds an id, copying and deep comparison reduce to value work plus
 * the add-on check.
 */
using Obtevia;
using System.Collections.Generic;
using NotIfc;
using System.Linq;
using System;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcDimensionalExponents
        : IfcBase
    {
        /// <summary>
        /// Seven plain integer entries; none of them is an object id. Their declaration order is
        /// the order used for parsing, writing, hashing and comparing.
        /// </summary>
        public readonly Entry<int> LengthExponent;
        public readonly Entry<int> MassExponent;
        public readonly Entry<int> TimeExponent;
        public readonly Entry<int> ElectricCurrentExponent;
        public readonly Entry<int> ThermodynamicTemperatureExponent;
        public readonly Entry<int> AmountOfSubstanceExponent;
        public readonly Entry<int> LuminousIntensityExponent;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcDimensionalExponents;
        }

        /// <summary>
        /// Computes the hash over all seven arguments and registers the object, so every public
        /// construction, including parsing and copying, adds to the database.
        /// </summary>
        public IfcDimensionalExponents(IfcDatabase database, IfcId id, Entry<int> lengthExponent_1, Entry<int> massExponent_2, Entry<int> timeExponent_3, Entry<int> electricCurrentExponent_4, Entry<int> thermodynamicTemperatureExponent_5, Entry<int> amountOfSubstanceExponent_6, Entry<int> luminousIntensityExponent_7)
            : this(database, id, lengthExponent_1, massExponent_2, timeExponent_3, electricCurrentExponent_4, thermodynamicTemperatureExponent_5, amountOfSubstanceExponent_6, luminousIntensityExponent_7, ComputeContentHash(lengthExponent_1, massExponent_2, timeExponent_3, electricCurrentExponent_4, thermodynamicTemperatureExponent_5, amountOfSubstanceExponent_6, luminousIntensityExponent_7))
        {
            this.AddToDatabase();
        }

        /// <summary>
        /// Only assigns the seven fields and passes the hash to the base. Without registration it
        /// can serve as Spawn's probe.
        /// </summary>
        private IfcDimensionalExponents(IfcDatabase database, IfcId id, Entry<int> lengthExponent_1, Entry<int> massExponent_2, Entry<int> timeExponent_3, Entry<int> electricCurrentExponent_4, Entry<int> thermodynamicTemperatureExponent_5, Entry<int> amountOfSubstanceExponent_6, Entry<int> luminousIntensityExponent_7, uint contentHash)
            : base(database, id, contentHash)
        {
            this.LengthExponent = lengthExponent_1;
            this.MassExponent = massExponent_2;
            this.TimeExponent = timeExponent_3;
            this.ElectricCurrentExponent = electricCurrentExponent_4;
            this.ThermodynamicTemperatureExponent = thermodynamicTemperatureExponent_5;
            this.AmountOfSubstanceExponent = amountOfSubstanceExponent_6;
            this.LuminousIntensityExponent = luminousIntensityExponent_7;
        }

        public static IfcDimensionalExponents Spawn(IfcDatabase db, Entry<int> lengthExponent_1, Entry<int> massExponent_2, Entry<int> timeExponent_3, Entry<int> electricCurrentExponent_4, Entry<int> thermodynamicTemperatureExponent_5, Entry<int> amountOfSubstanceExponent_6, Entry<int> luminousIntensityExponent_7)
        {
            // Uses the same argument order as the public constructor, so equal inputs give equal
            // hashes.
            uint contentHash = ComputeContentHash(lengthExponent_1, massExponent_2, timeExponent_3, electricCurrentExponent_4, thermodynamicTemperatureExponent_5, amountOfSubstanceExponent_6, luminousIntensityExponent_7);
            // The probe has no database and a null id and exists only as the key for the content
            // lookup.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcDimensionalExponents(null, IfcId.Null, lengthExponent_1, massExponent_2, timeExponent_3, electricCurrentExponent_4, thermodynamicTemperatureExponent_5, amountOfSubstanceExponent_6, luminousIntensityExponent_7, contentHash));
            if (existing != null)
            {
                // Among several matching objects, the lowest id is returned; ids 15 and 3 give
                // object 3.
                return (IfcDimensionalExponents)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // The new object gets the id one above the current maximum, for example 20 becomes 21.
            // It is registered explicitly because the private constructor does not register.
            IfcDimensionalExponents ifcDimensionalExponents = new IfcDimensionalExponents(db, new IfcId(db.MaxIfcId() + 1), lengthExponent_1, massExponent_2, timeExponent_3, electricCurrentExponent_4, thermodynamicTemperatureExponent_5, amountOfSubstanceExponent_6, luminousIntensityExponent_7, contentHash);
            ifcDimensionalExponents.AddToDatabase();
            return ifcDimensionalExponents;
        }

        public static (bool, IfcBase result) TryDimensionalExponentsFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool hasErrors = false;
            
            // Position i of data fills the i-th field. With only four tokens, positions 4, 5 and 6
            // are read as "$", so a short list never throws.
            string token = (0 < data.Count) ? data[0] : "$";
            Entry<int> lengthExponent_1;
            if (!ImportIO.TryFromIfcString(token, out lengthExponent_1))
            {
                hasErrors = true;
                Messages.Handle(Messages.Type.Error, "IfcDimensionalExponents " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + token);
                // A failed parse is logged with the object's id and the offending token. The field
                // becomes a Null entry with value 0, and parsing carries on with the next
                // position.
                lengthExponent_1 = new Entry<int>(NotIfc.DataEntry.Null, 0);
            }
            token = (1 < data.Count) ? data[1] : "$";
            Entry<int> massExponent_2;
            if (!ImportIO.TryFromIfcString(token, out massExponent_2))
            {
                hasErrors = true;
                Messages.Handle(Messages.Type.Error, "IfcDimensionalExponents " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + token);
                massExponent_2 = new Entry<int>(NotIfc.DataEntry.Null, 0);
            }
            // The same pattern repeats for every position. Each index must stay aligned with the
            // matching constructor argument, or values land in the wrong exponent.
            token = (2 < data.Count) ? data[2] : "$";
            Entry<int> timeExponent_3;
            if (!ImportIO.TryFromIfcString(token, out timeExponent_3))
            {
                hasErrors = true;
                Messages.Handle(Messages.Type.Error, "IfcDimensionalExponents " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + token);
                timeExponent_3 = new Entry<int>(NotIfc.DataEntry.Null, 0);
            }
            token = (3 < data.Count) ? data[3] : "$";
            Entry<int> electricCurrentExponent_4;
            if (!ImportIO.TryFromIfcString(token, out electricCurrentExponent_4))
            {
                hasErrors = true;
                Messages.Handle(Messages.Type.Error, "IfcDimensionalExponents " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + token);
                electricCurrentExponent_4 = new Entry<int>(NotIfc.DataEntry.Null, 0);
            }
            token = (4 < data.Count) ? data[4] : "$";
            Entry<int> thermodynamicTemperatureExponent_5;
            if (!ImportIO.TryFromIfcString(token, out thermodynamicTemperatureExponent_5))
            {
                hasErrors = true;
                Messages.Handle(Messages.Type.Error, "IfcDimensionalExponents " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + token);
                thermodynamicTemperatureExponent_5 = new Entry<int>(NotIfc.DataEntry.Null, 0);
            }
            token = (5 < data.Count) ? data[5] : "$";
            Entry<int> amountOfSubstanceExponent_6;
            if (!ImportIO.TryFromIfcString(token, out amountOfSubstanceExponent_6))
            {
                hasErrors = true;
                Messages.Handle(Messages.Type.Error, "IfcDimensionalExponents " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + token);
                amountOfSubstanceExponent_6 = new Entry<int>(NotIfc.DataEntry.Null, 0);
            }
            // The last position, index 6, fills LuminousIntensityExponent, so a list with seven or
            // more tokens fills every field from data.
            token = (6 < data.Count) ? data[6] : "$";
            Entry<int> luminousIntensityExponent_7;
            if (!ImportIO.TryFromIfcString(token, out luminousIntensityExponent_7))
            {
                hasErrors = true;
                Messages.Handle(Messages.Type.Error, "IfcDimensionalExponents " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + token);
                luminousIntensityExponent_7 = new Entry<int>(NotIfc.DataEntry.Null, 0);
            }

            // The object is built and registered whatever happened above. If, say, only the third
            // token failed, TimeExponent is Null with 0 and the call returns false with the
            // object.
            IfcBase result = new IfcDimensionalExponents(database, id, lengthExponent_1, massExponent_2, timeExponent_3, electricCurrentExponent_4, thermodynamicTemperatureExponent_5, amountOfSubstanceExponent_6, luminousIntensityExponent_7);
            return (!hasErrors, result);
        }

        public override string ToString()
        {
            // Writes the fields in parse order, each followed by a comma.
            string result = ImportIO.ToIfcString(this.IfcId) + "= IFCDIMENSIONALEXPONENTS(";
            result += ImportIO.ToIfcString(LengthExponent) + ",";
            result += ImportIO.ToIfcString(MassExponent) + ",";
            result += ImportIO.ToIfcString(TimeExponent) + ",";
            result += ImportIO.ToIfcString(ElectricCurrentExponent) + ",";
            result += ImportIO.ToIfcString(ThermodynamicTemperatureExponent) + ",";
            result += ImportIO.ToIfcString(AmountOfSubstanceExponent) + ",";
            // The seventh field closes the list with ");" instead of a comma.
            result += ImportIO.ToIfcString(LuminousIntensityExponent) + ");";
            return result;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // None of the seven fields holds an id, so nothing is reported as referenced.
            return Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = SharedExtensions.IfcIdCopy(this.IfcId, map);
            // Only the object's own id is mapped. The seven integers are copied unchanged, and the
            // public constructor registers the copy in other.
            new IfcDimensionalExponents(other, id, LengthExponent, MassExponent, TimeExponent, ElectricCurrentExponent, ThermodynamicTemperatureExponent, AmountOfSubstanceExponent, LuminousIntensityExponent);
        }

        public override bool SameData(IIfcBase item)
        {
            return this.SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            IfcDimensionalExponents other = item as IfcDimensionalExponents;
            if (other == null) return false;
            // All seven entries are compared with ==, and the && chain stops at the first
            // mismatch. The id and database do not take part.
            return this.LengthExponent == other.LengthExponent && this.MassExponent == other.MassExponent && this.TimeExponent == other.TimeExponent && this.ElectricCurrentExponent == other.ElectricCurrentExponent && this.ThermodynamicTemperatureExponent == other.ThermodynamicTemperatureExponent && this.AmountOfSubstanceExponent == other.AmountOfSubstanceExponent && this.LuminousIntensityExponent == other.LuminousIntensityExponent;
        }

        private static uint ComputeContentHash(Entry<int> lengthExponent_1, Entry<int> massExponent_2, Entry<int> timeExponent_3, Entry<int> electricCurrentExponent_4, Entry<int> thermodynamicTemperatureExponent_5, Entry<int> amountOfSubstanceExponent_6, Entry<int> luminousIntensityExponent_7)
        {
            // Feeds the seven fields into the CRC32 in declaration order, and Spawn passes the
            // result to the lookup with its probe.
            Obtevia.Crc32 hash = new Obtevia.Crc32();
            ImportIO.Add(hash, lengthExponent_1);
            ImportIO.Add(hash, massExponent_2);
            ImportIO.Add(hash, timeExponent_3);
            ImportIO.Add(hash, electricCurrentExponent_4);
            ImportIO.Add(hash, thermodynamicTemperatureExponent_5);
            ImportIO.Add(hash, amountOfSubstanceExponent_6);
            ImportIO.Add(hash, luminousIntensityExponent_7);
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // This object attaches to no other object as an add-on.
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 hash = new Obtevia.Crc32();
            // Because nothing here refers to another object, the deep hash adds the same seven
            // values in the same order as the content hash. The two hashes differ only by the
            // add-on term added afterwards.
            ImportIO.Add(hash, LengthExponent);
            ImportIO.Add(hash, MassExponent);
            ImportIO.Add(hash, TimeExponent);
            ImportIO.Add(hash, ElectricCurrentExponent);
            ImportIO.Add(hash, ThermodynamicTemperatureExponent);
            ImportIO.Add(hash, AmountOfSubstanceExponent);
            ImportIO.Add(hash, LuminousIntensityExponent);
            List<IfcId> list;
            // The add-on list is taken from the map under this object's id, and it is null when
            // the map is null or holds no entry.
            List<IfcId> addOn = addOns != null && addOns.TryGetValue(this.IfcId, out list) ? list : null;
            hash.Add(NotIfc.SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            IfcDimensionalExponents other = item as IfcDimensionalExponents;
            if (other == null) return false;
            // Each field is compared by value in declaration order, and the first difference
            // returns false without checking add-ons.
            if (this.LengthExponent != other.LengthExponent) return false;
            if (this.MassExponent != other.MassExponent) return false;
            if (this.TimeExponent != other.TimeExponent) return false;
            if (this.ElectricCurrentExponent != other.ElectricCurrentExponent) return false;
            if (this.ThermodynamicTemperatureExponent != other.ThermodynamicTemperatureExponent) return false;
            if (this.AmountOfSubstanceExponent != other.AmountOfSubstanceExponent) return false;
            if (this.LuminousIntensityExponent != other.LuminousIntensityExponent) return false;
            List<IfcId> list;
            // Each side's add-on list is found under its own id in its own map and is null when
            // missing.
            List<IfcId> addOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out list) ? list : null;
            
            List<IfcId> list2;
            List<IfcId> otherAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out list2) ? list2 : null;
            // With all seven values equal, the result depends only on whether the two add-on lists
            // compare equal across the two databases.
            if (!NotIfc.SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true)) return false;
            return true;
        }
    }
}
