/*
 * Holds seven integer exponents as a value object in an IfcDatabase; none of its fields refer to
 * other objects. Creation follows three routes that share one CRC content hash: the public
 * constructor, which registers the object at once; Spawn, which first asks the database for
 * objects with the same hash and reuses the lowest Id; and the string parser, which tolerates bad
 * or missing arguments. Copying to another database either maps Ids directly (AddCopyTo) or
 * deduplicates against the target by DeepEquals (SpawnDeepCopyTo), writing the chosen Id into the
 * shared map before any add-ons are copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Data type IfcDimensionalExponents
    /// </summary>
    public sealed class IfcDimensionalExponents : IfcBase
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcDimensionalExponents;
        }

        /// <summary>
        /// The seven fields keep one fixed order, shared by the constructors, the parser, ToString,
        /// both hashes and both comparisons; for input (1,0,-1,0,0,0,0), LengthExponent holds 1,
        /// TimeExponent holds -1 and the rest hold 0.
        /// </summary>
        public readonly Entry<int> LengthExponent;
        public readonly Entry<int> MassExponent;
        public readonly Entry<int> TimeExponent;
        public readonly Entry<int> ElectricCurrentExponent;
        public readonly Entry<int> ThermodynamicTemperatureExponent;
        public readonly Entry<int> AmountOfSubstanceExponent;
        public readonly Entry<int> LuminousIntensityExponent;

        #region Constructors

        /// <summary>
        /// Registers the new object right after the private constructor stores the fields, so every
        /// instance made this way is in the database on return; the parser and AddCopyTo create
        /// objects through this path.
        /// </summary>
        public IfcDimensionalExponents(IfcDatabase database, IfcId id,
            Entry<int> lengthExponent_1, Entry<int> massExponent_2, Entry<int> timeExponent_3, Entry<int> electricCurrentExponent_4, Entry<int> thermodynamicTemperatureExponent_5, Entry<int> amountOfSubstanceExponent_6, Entry<int> luminousIntensityExponent_7
        ) : this(database, id, lengthExponent_1, massExponent_2, timeExponent_3, electricCurrentExponent_4, thermodynamicTemperatureExponent_5, amountOfSubstanceExponent_6, luminousIntensityExponent_7, ComputeContentHash(lengthExponent_1, massExponent_2, timeExponent_3, electricCurrentExponent_4, thermodynamicTemperatureExponent_5, amountOfSubstanceExponent_6, luminousIntensityExponent_7)) { AddToDatabase(); }

        /// <summary>
        /// Takes a precomputed hash and does not register the object; Spawn and SpawnDeepCopyTo use
        /// it both for lookup probes (null database, IfcId.Null) and for the instance they then add
        /// explicitly.
        /// </summary>
        private IfcDimensionalExponents(IfcDatabase database, IfcId id,
            Entry<int> lengthExponent_1, Entry<int> massExponent_2, Entry<int> timeExponent_3, Entry<int> electricCurrentExponent_4, Entry<int> thermodynamicTemperatureExponent_5, Entry<int> amountOfSubstanceExponent_6, Entry<int> luminousIntensityExponent_7,
            uint contentHash
        ) : base(database, id, contentHash)
        {
            LengthExponent = lengthExponent_1; MassExponent = massExponent_2; TimeExponent = timeExponent_3; ElectricCurrentExponent = electricCurrentExponent_4; ThermodynamicTemperatureExponent = thermodynamicTemperatureExponent_5; AmountOfSubstanceExponent = amountOfSubstanceExponent_6; LuminousIntensityExponent = luminousIntensityExponent_7;
        }

        // Construct from IIfcSimpleValue input arguments if the new instance is not already in the database:
        public static IfcDimensionalExponents Spawn(IfcDatabase db,
            Entry<int> lengthExponent_1, Entry<int> massExponent_2, Entry<int> timeExponent_3, Entry<int> electricCurrentExponent_4, Entry<int> thermodynamicTemperatureExponent_5, Entry<int> amountOfSubstanceExponent_6, Entry<int> luminousIntensityExponent_7
        )
        {
            // compute a content hash of the input arguments
            uint cHash = ComputeContentHash(lengthExponent_1, massExponent_2, timeExponent_3, electricCurrentExponent_4, thermodynamicTemperatureExponent_5, amountOfSubstanceExponent_6, luminousIntensityExponent_7);

            // check if there are already instances of this type with the same hasCode
            IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcDimensionalExponents(null, NotIfc.IfcId.Null, lengthExponent_1, massExponent_2, timeExponent_3, electricCurrentExponent_4, thermodynamicTemperatureExponent_5, amountOfSubstanceExponent_6, luminousIntensityExponent_7, cHash));

            // reuse the instance with the smallest id, if there is one
            if (existingIds != null) return (IfcDimensionalExponents)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));

            // if there is no existing instance with the same hashCode, create a new one
            var ifc = new IfcDimensionalExponents(db, new IfcId(db.MaxIfcId() + 1), lengthExponent_1, massExponent_2, timeExponent_3, electricCurrentExponent_4, thermodynamicTemperatureExponent_5, amountOfSubstanceExponent_6, luminousIntensityExponent_7, cHash);
            // On this path the object is registered only here; its Id is the database maximum plus
            // one, for example 41 when the largest Id is 40.
            ifc.AddToDatabase(); // new highest IFC Id for the new instance
            return ifc;
        }

        #endregion

        #region Constructor From String

        /// <summary>
        /// Parses seven positional arguments in field order; each failure logs an error naming the
        /// object Id and the text, clears ok and substitutes a Null entry with value 0, so one bad
        /// argument does not stop the others from being read.
        /// </summary>
        public static (bool, IfcBase) TryDimensionalExponentsFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string str; bool ok = true;
            // Positions beyond the end of the list are read as '$'; with only three items,
            // arguments four to seven are all parsed from that text.
            str = data.Count > 0 ? data[0] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<int> lengthExponent_1)) { ok = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcDimensionalExponents)} {id.ToIfcString()} : Cannot parse Entry<int> from {str}"); lengthExponent_1 = new Entry<int>(DataEntry.Null, 0); }
            str = data.Count > 1 ? data[1] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<int> massExponent_2)) { ok = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcDimensionalExponents)} {id.ToIfcString()} : Cannot parse Entry<int> from {str}"); massExponent_2 = new Entry<int>(DataEntry.Null, 0); }
            str = data.Count > 2 ? data[2] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<int> timeExponent_3)) { ok = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcDimensionalExponents)} {id.ToIfcString()} : Cannot parse Entry<int> from {str}"); timeExponent_3 = new Entry<int>(DataEntry.Null, 0); }
            str = data.Count > 3 ? data[3] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<int> electricCurrentExponent_4)) { ok = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcDimensionalExponents)} {id.ToIfcString()} : Cannot parse Entry<int> from {str}"); electricCurrentExponent_4 = new Entry<int>(DataEntry.Null, 0); }
            str = data.Count > 4 ? data[4] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<int> thermodynamicTemperatureExponent_5)) { ok = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcDimensionalExponents)} {id.ToIfcString()} : Cannot parse Entry<int> from {str}"); thermodynamicTemperatureExponent_5 = new Entry<int>(DataEntry.Null, 0); }
            str = data.Count > 5 ? data[5] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<int> amountOfSubstanceExponent_6)) { ok = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcDimensionalExponents)} {id.ToIfcString()} : Cannot parse Entry<int> from {str}"); amountOfSubstanceExponent_6 = new Entry<int>(DataEntry.Null, 0); }
            str = data.Count > 6 ? data[6] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<int> luminousIntensityExponent_7)) { ok = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcDimensionalExponents)} {id.ToIfcString()} : Cannot parse Entry<int> from {str}"); luminousIntensityExponent_7 = new Entry<int>(DataEntry.Null, 0); }

            // The object is created and registered even when ok is false; the caller decides from
            // the flag what to do with it.
            return (ok, new IfcDimensionalExponents(database, id, lengthExponent_1, massExponent_2, timeExponent_3, electricCurrentExponent_4, thermodynamicTemperatureExponent_5, amountOfSubstanceExponent_6, luminousIntensityExponent_7));
        }


        #endregion

        #region To String

        // IFCDIMENSIONALEXPONENTS(LengthExponent,MassExponent,TimeExponent,ElectricCurrentExponent,ThermodynamicTemperatureExponent,AmountOfSubstanceExponent,LuminousIntensityExponent);
        public override string ToString()
        {
            // The output order matches the parser's argument order, so a written line is read back
            // into the same field layout.
            return IfcId.ToIfcString() + "= IFCDIMENSIONALEXPONENTS("
                + LengthExponent.ToIfcString() + ","
                + MassExponent.ToIfcString() + ","
                + TimeExponent.ToIfcString() + ","
                + ElectricCurrentExponent.ToIfcString() + ","
                + ThermodynamicTemperatureExponent.ToIfcString() + ","
                + AmountOfSubstanceExponent.ToIfcString() + ","
                + LuminousIntensityExponent.ToIfcString() + ");";
        }

        #endregion

        #region Referenced Id's

        /// <summary>
        /// No field holds an Id, so this object leads to no other object in the database.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        #endregion

        #region AddCopyTo

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // get or create a new IfcId for the copy
            IfcId newIfc = IfcId.IfcIdCopy(map);

            // All seven values are copied unchanged and only the object's own Id goes through the
            // map; no check is made for an equal object already in other.
            new IfcDimensionalExponents(other, newIfc, LengthExponent, MassExponent, TimeExponent, ElectricCurrentExponent, ThermodynamicTemperatureExponent, AmountOfSubstanceExponent, LuminousIntensityExponent);
        }

        #endregion

        #region SpawnDeepCopyTo

        public override void SpawnDeepCopyTo(
            Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns
        )
        {
            // Skips objects already copied or matched through this map, so an instance shared by
            // several referrers is handled once.
            if (!map.ContainsKey(IfcId))
            {
                // With no references to remap, the values move to the target unchanged, so this
                // hash equals the object's own content hash and the probe finds target objects
                // with identical exponents.
                Entry<int> lengthExponent_1 = LengthExponent;
                Entry<int> massExponent_2 = MassExponent;
                Entry<int> timeExponent_3 = TimeExponent;
                Entry<int> electricCurrentExponent_4 = ElectricCurrentExponent;
                Entry<int> thermodynamicTemperatureExponent_5 = ThermodynamicTemperatureExponent;
                Entry<int> amountOfSubstanceExponent_6 = AmountOfSubstanceExponent;
                Entry<int> luminousIntensityExponent_7 = LuminousIntensityExponent;
                uint cHash = ComputeContentHash(lengthExponent_1, massExponent_2, timeExponent_3, electricCurrentExponent_4, thermodynamicTemperatureExponent_5, amountOfSubstanceExponent_6, luminousIntensityExponent_7);

                // search if we already have an IfcDimensionalExponents with the same arguments
                IEnumerable<IfcId> existingIds = target.ExistingIfcId(new IfcDimensionalExponents(null, NotIfc.IfcId.Null, lengthExponent_1, massExponent_2, timeExponent_3, electricCurrentExponent_4, thermodynamicTemperatureExponent_5, amountOfSubstanceExponent_6, luminousIntensityExponent_7, cHash));
                // Hash matches are confirmed with DeepEquals, which also compares add-on sets, in
                // ascending Id order; the first match is mapped and reused and nothing new is
                // created.
                if (existingIds != null)
                    foreach (IfcId id in existingIds.OrderBy(x => x.Id))
                    {
                        IfcDimensionalExponents dimensionalExponents = (IfcDimensionalExponents)target.GetObject(id);
                        if (DeepEquals(thisAddOns, dimensionalExponents, targetAddOns, false))
                        {
                            map.Add(IfcId, id); return;
                        }
                    }

                // if hashCode do not match or if there are no members with the same hashCode
                var copy = new IfcDimensionalExponents(target, new IfcId(target.MaxIfcId() + 1), lengthExponent_1, massExponent_2, timeExponent_3, electricCurrentExponent_4, thermodynamicTemperatureExponent_5, amountOfSubstanceExponent_6, luminousIntensityExponent_7, cHash);
                copy.AddToDatabase();
                // The map entry is written before add-ons are spawned, and those calls get the
                // copy's Id as the hook to attach to.
                map.Add(IfcId, copy.IfcId);

                // Add-on Ids that do not resolve to an object in the source database are skipped
                // by the null filter.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> add_ons) && add_ons != null)
                    foreach (IfcBase ifc in add_ons.Select(id => Database.GetObject(id)).Where(x => x != null)) ifc.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
            }

        }
        /// <summary>
        /// Does nothing: this type does not attach itself to another object, consistent with
        /// AddOnTo returning no hooks.
        /// </summary>
        public override void SpawnAddOnTo(
            Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns,
            IfcId hookId
        )
        {
        }

        #endregion

        #region SameData and SameContent

        /// <summary>
        /// Equal data means equal content here, since the type has no further state to compare.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // True only for the same type with all seven == comparisons holding; add-ons are not
            // considered, unlike in DeepEquals.
            return item is IfcDimensionalExponents ifc
                && LengthExponent == ifc.LengthExponent
                && MassExponent == ifc.MassExponent
                && TimeExponent == ifc.TimeExponent
                && ElectricCurrentExponent == ifc.ElectricCurrentExponent
                && ThermodynamicTemperatureExponent == ifc.ThermodynamicTemperatureExponent
                && AmountOfSubstanceExponent == ifc.AmountOfSubstanceExponent
                && LuminousIntensityExponent == ifc.LuminousIntensityExponent
                ;
        }

        #endregion

        #region Compute Content Hash

        /// <summary>
        /// Feeds the seven entries in field order into one CRC and returns its Inverse; swapping
        /// two values, such as (1,0,0,0,0,0,0) against (0,1,0,0,0,0,0), feeds a different sequence
        /// into the CRC.
        /// </summary>
        private static uint ComputeContentHash(Entry<int> lengthExponent_1, Entry<int> massExponent_2, Entry<int> timeExponent_3, Entry<int> electricCurrentExponent_4, Entry<int> thermodynamicTemperatureExponent_5, Entry<int> amountOfSubstanceExponent_6, Entry<int> luminousIntensityExponent_7)
        {
            var crc32 = new Crc32();
            crc32.Add(lengthExponent_1);
            crc32.Add(massExponent_2);
            crc32.Add(timeExponent_3);
            crc32.Add(electricCurrentExponent_4);
            crc32.Add(thermodynamicTemperatureExponent_5);
            crc32.Add(amountOfSubstanceExponent_6);
            crc32.Add(luminousIntensityExponent_7);
            return crc32.Inverse;
        }

        #endregion

        #region Deep Hash and Deep Equals

        /// <summary>
        /// Returns no hooks, so this object is never an add-on of another object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Hashes the same seven values as the content hash plus a hash of this object's add-on
        /// set, so objects with equal exponents but different add-ons are told apart.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            crc32.Add(LengthExponent);
            crc32.Add(MassExponent);
            crc32.Add(TimeExponent);
            crc32.Add(ElectricCurrentExponent);
            crc32.Add(ThermodynamicTemperatureExponent);
            crc32.Add(AmountOfSubstanceExponent);
            crc32.Add(LuminousIntensityExponent);

            // With no map, or no entry for this Id, the add-on list is null and is passed on as
            // such.
            List<IfcId> add_ons =  (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list)) ? list : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, add_ons, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// The field checks run first and return at the first difference; only when all seven match
        /// are the add-on sets of the two objects compared.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // check that we have an input and  that it is of the right type
            if (item == null || !(item is IfcDimensionalExponents ifc)) return false;

            if (LengthExponent != ifc.LengthExponent) return false;
            if (MassExponent != ifc.MassExponent) return false;
            if (TimeExponent != ifc.TimeExponent) return false;
            if (ElectricCurrentExponent != ifc.ElectricCurrentExponent) return false;
            if (ThermodynamicTemperatureExponent != ifc.ThermodynamicTemperatureExponent) return false;
            if (AmountOfSubstanceExponent != ifc.AmountOfSubstanceExponent) return false;
            if (LuminousIntensityExponent != ifc.LuminousIntensityExponent) return false;
            // Each list is looked up under its own object's Id in its own dictionary, since the
            // two objects may live in different databases with different Ids.
            List<IfcId> add_ons_1 = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> list_1)) ? list_1 : null;
            List<IfcId> add_ons_2 = (itemAddOns != null && itemAddOns.TryGetValue(ifc.IfcId, out List<IfcId> list_2)) ? list_2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, add_ons_1, thisAddOns, ifc.Database, add_ons_2, itemAddOns, true);
        }

        #endregion
    }
}
