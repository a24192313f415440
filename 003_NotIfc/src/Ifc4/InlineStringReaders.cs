/*
 * Builds one IFC value entity in an IfcDatabase from a single text token, picking the builder by
 * class id. Read is the only entry point. It handles IfcNullStyle first, requires exactly one
 * token, turns the class id into an offset into the static reader table and calls the delegate
 * stored there. Each delegate passes the token to the ImportIO.TryFromIfcString overload chosen by
 * its out-parameter type: double, int, bool, LOGICAL, IfcId or a read-only collection. Only when
 * that parse succeeds does it call the matching class's Spawn and return the new entity's IfcId.
 * Every failure path returns IfcId.Null, so callers must test for that value. The table is the
 * only shared state, and its array order alone ties each class id to its reader.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Keeps no per-call state. Everything Read needs comes from its arguments and from the reader
    /// table assigned once below.
    /// </summary>
    public static class InlineStringReaders
    {
        /// <summary>
        /// Reads a single string to an entity of the appropriate class.
        /// </summary>
        /// <param name="classId">The class of entity to try to form</param>
        /// <param name="db">The Db object</param>
        /// <param name="input">The parameters of form a list consistent with the aggregate case</param>
        /// <returns>An integer reference to the item.</returns>
        public static IfcId Read(IfcClassId classId, IfcDatabase db, List<string> input)
        {
            // IfcNullStyle is tested before the input is looked at, so it spawns an entity
            // whatever the list holds, even an empty list. The input is not read on this path at
            // all, and this class never reaches the table whatever its numeric value is.
            if (classId == IfcClassId.IfcNullStyle)
                return IfcNullStyleClass.Spawn(db).IfcId;
            // Every other class needs exactly one token. An empty list, or a list of two or more,
            // yields IfcId.Null before any parsing, and no Spawn is called. Only input[0] is ever
            // passed on. The list itself must not be null here, because Count is read from it.
            if (input.Count != 1)
                return IfcId.Null;
            // The enum is cast to ushort, and the subtraction then promotes it to int. Ids below
            // 210 therefore come out negative instead of wrapping around. For example, id 215
            // gives slot 5 and id 100 gives -110.
            int i = (ushort)classId - 210;
            // Keeps the lookup inside the table. With 130 entries, the accepted ids run from 210
            // (slot 0) to 339 (slot 129). Id 340 gives slot 130, which equals Length, so it
            // returns IfcId.Null, as does any negative slot.
            if (i < 0 || i >= _ifcInlineReaders.Length)
                return IfcId.Null;
            // The chosen delegate does both the parsing and the spawning. Its result is returned
            // unchanged, including IfcId.Null when the parse fails.
            return _ifcInlineReaders[i](db, input[0]);
        }

        /// <summary>
        /// Slot i handles the class whose id is 210 + i, so the order of the entries is the mapping
        /// itself. Inserting, removing or reordering one entry sends every later class to the wrong
        /// parser and the wrong Spawn. A class that cannot be read inline still keeps its slot,
        /// filled by an error reader. Each delegate returns either the spawned entity's IfcId or
        /// IfcId.Null.
        /// </summary>
        private static readonly Func<IfcDatabase, string, IfcId>[] _ifcInlineReaders = new Func<IfcDatabase, string, IfcId>[]
        {
            (IfcDatabase db, string input) =>
            {
                // Slot 0, id 210, shows the shape shared by every double-valued entry. The double
                // overload of TryFromIfcString parses the token, and Spawn is called with the
                // parsed value only on success. On failure nothing is spawned and IfcId.Null is
                // returned.
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcAbsorbedDoseMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 1, id 211, has the same parse-then-spawn shape as slot 0. A malformed token
                // makes the conditional take its IfcId.Null branch, so this delegate creates no
                // entity for it.
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcAccelerationMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcAmountOfSubstanceMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcAngularVelocityMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 4, id 214. The token must parse as a collection of integers, and the
                // read-only collection produced by the parse is passed straight to Spawn. This
                // delegate checks no element count.
                return ImportIO.TryFromIfcString(input, out ReadOnlyCollection<int> data)
                    ? IfcArcIndex.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcAreaDensityMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcAreaMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 7, id 217. IfcBinary gets an IfcId from the parse, not raw text or bytes,
                // and that IfcId is what Spawn receives. The same IfcId overload serves every
                // entry that declares an IfcId out-parameter, so changing that overload changes
                // all of them together.
                return ImportIO.TryFromIfcString(input, out IfcId data)
                    ? IfcBinary.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 8, id 218. IfcBoolean uses the bool overload, so only tokens that overload
                // accepts spawn an entity. Compare IfcLogical at slot 56, which parses into
                // LOGICAL instead.
                return ImportIO.TryFromIfcString(input, out bool data)
                    ? IfcBoolean.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 9, id 219. IfcBoxAlignment is IfcId-valued, so its token goes through the
                // shared IfcId overload and gets no parsing specific to alignment in this table.
                return ImportIO.TryFromIfcString(input, out IfcId data)
                    ? IfcBoxAlignment.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 10, id 220. Parsed with the int overload, not double. A failed integer
                // parse returns IfcId.Null and is not retried as a real.
                return ImportIO.TryFromIfcString(input, out int data)
                    ? IfcCardinalPointReference.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 11, id 221. This is the only entry parsed into a collection of doubles. The
                // whole collection goes to Spawn, and this delegate checks no element count.
                return ImportIO.TryFromIfcString(input, out ReadOnlyCollection<double> data)
                    ? IfcComplexNumber.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 12, id 222. Unlike the other measures, this one takes the int-collection
                // overload, matching the arc and line index entries. It does not use the single
                // double that IfcPlaneAngleMeasure at slot 81 parses.
                return ImportIO.TryFromIfcString(input, out ReadOnlyCollection<int> data)
                    ? IfcCompoundPlaneAngleMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcContextDependentMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 14, id 224. IfcCountMeasure goes through the double overload, while
                // IfcIntegerCountRateMeasure at slot 44 uses int. Swapping either overload changes
                // which tokens those classes accept.
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcCountMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcCurvatureMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 16, id 226. IfcDate, IfcDateTime (slot 17), IfcDuration (slot 23) and
                // IfcTime (slot 120) all go through the IfcId overload. None of them is parsed
                // into a date or time type in this table.
                return ImportIO.TryFromIfcString(input, out IfcId data)
                    ? IfcDate.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out IfcId data)
                    ? IfcDateTime.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 18, id 228. Parsed as int, and this delegate applies no day range, so any
                // integer the overload accepts is passed to Spawn.
                return ImportIO.TryFromIfcString(input, out int data)
                    ? IfcDayInMonthNumber.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out int data)
                    ? IfcDayInWeekNumber.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out IfcId data)
                    ? IfcDescriptiveMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 21, id 231. IfcDimensionCount is read as int, and the parsed integer
                // reaches Spawn with no range applied here.
                return ImportIO.TryFromIfcString(input, out int data)
                    ? IfcDimensionCount.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcDoseEquivalentMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 23, id 233. IfcDuration receives an IfcId from the shared overload, the
                // same way the label and text entries do.
                return ImportIO.TryFromIfcString(input, out IfcId data)
                    ? IfcDuration.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcDynamicViscosityMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcElectricCapacitanceMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcElectricChargeMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcElectricConductanceMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcElectricCurrentMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcElectricResistanceMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcElectricVoltageMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcEnergyMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slots 32 to 34 (ids 242 to 244) hold the three font entries, all parsed through
                // the IfcId overload. Moving any of them would misroute ids in that range to the
                // neighbouring energy or force measure readers.
                return ImportIO.TryFromIfcString(input, out IfcId data)
                    ? IfcFontStyle.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out IfcId data)
                    ? IfcFontVariant.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out IfcId data)
                    ? IfcFontWeight.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcForceMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 36, id 246, is the last entry before the error slot. Every entry up to here
                // sits at its natural position counted from the start of the table.
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcFrequencyMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 37, id 247, keeps the table aligned without reading anything. It reports an
                // error through Messages.Handle and never calls TryFromIfcString or Spawn.
                // Removing it would shift every later entry down by one id.
                Messages.Handle(Messages.Type.Error, "IfcGloballyUniqueId cannot be inlined.");
                // The caller gets the same IfcId.Null as for a failed parse, so only the logged
                // message tells the two cases apart.
                return IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 38, id 248. From here to the end, each slot still equals class id minus
                // 210, and that holds only because the error entry occupies slot 37.
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcHeatFluxDensityMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcHeatingValueMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 40, id 250. IfcIdentifier, like IfcLabel (slot 48) and IfcText (slot 109),
                // receives an IfcId from the parse rather than the token string itself.
                return ImportIO.TryFromIfcString(input, out IfcId data)
                    ? IfcIdentifier.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcIlluminanceMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcInductanceMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 43, id 253. IfcInteger and IfcPositiveInteger (slot 82) share the int
                // overload, and neither delegate checks the sign of the parsed value.
                return ImportIO.TryFromIfcString(input, out int data)
                    ? IfcInteger.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 44, id 254. Parsed as int, unlike the double-valued rate and flow measures
                // elsewhere in the table.
                return ImportIO.TryFromIfcString(input, out int data)
                    ? IfcIntegerCountRateMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcIonConcentrationMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcIsothermalMoistureCapacityMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcKinematicViscosityMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 48, id 258. IfcLabel and IfcLanguageId in the next slot both use the IfcId
                // overload. A token that overload rejects returns IfcId.Null before Spawn.
                return ImportIO.TryFromIfcString(input, out IfcId data)
                    ? IfcLabel.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out IfcId data)
                    ? IfcLanguageId.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcLengthMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcLinearForceMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcLinearMomentMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcLinearStiffnessMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcLinearVelocityMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 55, id 265. IfcLineIndex shares the int-collection overload with
                // IfcArcIndex at slot 4. The parsed list is handed to Spawn with no length check
                // in this delegate.
                return ImportIO.TryFromIfcString(input, out ReadOnlyCollection<int> data)
                    ? IfcLineIndex.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 56, id 266. This is the only entry using the LOGICAL overload, and the
                // parsed LOGICAL value goes straight to Spawn.
                return ImportIO.TryFromIfcString(input, out LOGICAL data)
                    ? IfcLogical.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcLuminousFluxMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcLuminousIntensityDistributionMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcLuminousIntensityMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcMagneticFluxDensityMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcMagneticFluxMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcMassDensityMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcMassFlowRateMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcMassMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcMassPerLengthMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcModulusOfElasticityMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcModulusOfLinearSubgradeReactionMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcModulusOfRotationalSubgradeReactionMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcModulusOfSubgradeReactionMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcMoistureDiffusivityMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcMolecularWeightMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcMomentOfInertiaMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcMonetaryMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 74, id 284. IfcMonthInYearNumber is int-valued like the day numbers at
                // slots 18 and 19, and this delegate applies no month range.
                return ImportIO.TryFromIfcString(input, out int data)
                    ? IfcMonthInYearNumber.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 75, id 285. Uses the same double overload as IfcLengthMeasure at slot 50.
                // This delegate performs no sign check, so only the parse decides whether an
                // entity is spawned.
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcNonNegativeLengthMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcNormalisedRatioMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcNumericMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcParameterValue.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcPHMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcPlanarForceMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 81, id 291. IfcPlaneAngleMeasure takes a single double, unlike
                // IfcCompoundPlaneAngleMeasure at slot 12, which parses a collection of integers.
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcPlaneAngleMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out int data)
                    ? IfcPositiveInteger.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcPositiveLengthMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcPositivePlaneAngleMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcPositiveRatioMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcPowerMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 87, id 297. IfcPresentableText is another IfcId-valued entry, handled
                // exactly like IfcText and IfcLabel.
                return ImportIO.TryFromIfcString(input, out IfcId data)
                    ? IfcPresentableText.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcPressureMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 89, id 299. This is the only entry parsed into a collection of IfcId
                // values. The token must parse as such a collection, which is then handed to Spawn
                // whole.
                return ImportIO.TryFromIfcString(input, out ReadOnlyCollection<IfcId> data)
                    ? IfcPropertySetDefinitionSet.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcRadioActivityMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcRatioMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 92, id 302. IfcReal uses the same double overload as the measures. What
                // sets these classes apart is only which Spawn is called, not how the token is
                // parsed.
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcReal.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcRotationalFrequencyMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcRotationalMassMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcRotationalStiffnessMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcSectionalAreaIntegralMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcSectionModulusMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcShearModulusMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcSolidAngleMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcSoundPowerLevelMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcSoundPowerMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcSoundPressureLevelMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcSoundPressureMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcSpecificHeatCapacityMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 105, id 315. IfcSpecularExponent and IfcSpecularRoughness (slot 106) go
                // through the double overload like the physical measures around them.
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcSpecularExponent.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcSpecularRoughness.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcTemperatureGradientMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcTemperatureRateOfChangeMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slots 109 to 113 (ids 319 to 323), IfcText through IfcTextTransformation, all
                // use the IfcId overload. A change to that overload affects them together with the
                // label, identifier and date entries.
                return ImportIO.TryFromIfcString(input, out IfcId data)
                    ? IfcText.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out IfcId data)
                    ? IfcTextAlignment.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out IfcId data)
                    ? IfcTextDecoration.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out IfcId data)
                    ? IfcTextFontName.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out IfcId data)
                    ? IfcTextTransformation.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcThermalAdmittanceMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcThermalConductivityMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcThermalExpansionCoefficientMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcThermalResistanceMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcThermalTransmittanceMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcThermodynamicTemperatureMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 120, id 330. IfcTime uses the IfcId overload, while IfcTimeMeasure in the
                // next slot parses a double.
                return ImportIO.TryFromIfcString(input, out IfcId data)
                    ? IfcTime.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcTimeMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 122, id 332. IfcTimeStamp parses with the int overload, so Spawn receives
                // an int. IfcDate, IfcDateTime and IfcTime receive an IfcId instead.
                return ImportIO.TryFromIfcString(input, out int data)
                    ? IfcTimeStamp.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcTorqueMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 124, id 334. IfcURIReference also goes through the IfcId overload, and no
                // format check on the token happens in this delegate.
                return ImportIO.TryFromIfcString(input, out IfcId data)
                    ? IfcURIReference.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcVaporPermeabilityMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcVolumeMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcVolumetricFlowRateMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcWarpingConstantMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
            (IfcDatabase db, string input) =>
            {
                // Slot 129, id 339, is the last entry. It makes Length 130, so the bounds check in
                // Read rejects ids from 340 upward. A reader appended after it is reached only by
                // the id 340, the next consecutive value.
                return ImportIO.TryFromIfcString(input, out double data)
                    ? IfcWarpingMomentMeasure.Spawn(db, data).IfcId
                    : IfcId.Null;
            },
        };
    }
}
