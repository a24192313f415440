/*
 * Turns a single text token holding an inline typed value into a value stored in an IfcDatabase,
 * with the class id choosing how the token is read. Read checks that exactly one token was given
 * and subtracts 246 from the class id to get an offset. It uses that offset to pick a delegate
 * from a static table. Each delegate parses the token with the ImportIO.TryFromIfcString overload
 * that its out variable's type selects, then passes the parsed value to the matching type's Spawn.
 * Every failure path returns IfcId.Null: a wrong token count, a class id outside the table, a
 * failed parse, or the one kind that refuses inlining. The table is built once and only read after
 * that.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
    /// <summary>
    /// Holds no instance state. Read is the only entry point, and the delegate table stays private,
    /// so callers can reach the per-kind readers only through the count and range checks in Read.
    /// Both members are static, so the C# static initialization rules guarantee the table is built
    /// before Read's body first runs. The field being declared below Read in the source does not
    /// matter.
    /// </summary>
    public static class InlineStringReaders {
        /// <summary>
        /// Maps one inline value to an id in db. The class id selects the parser and the Spawn
        /// target, and input carries the raw text already split into tokens. The result is either
        /// the IfcId returned from the chosen type's Spawn or IfcId.Null. Callers cannot tell from
        /// the return value which check failed. Apart from the IfcGloballyUniqueId entry, this
        /// method and its table add no message of their own on failure. Callers must check for
        /// IfcId.Null before using the result as a reference.
        /// </summary>
        public static IfcId Read(IfcClassId classId, IfcDatabase db, List<string> input) {
            // An inline value must arrive as exactly one token. An empty list, or one with two or
            // more tokens, returns IfcId.Null before the class id is even checked. Only input[0]
            // is ever read, so this guard is what allows the later indexing to skip any bounds
            // check on input.
            if (input.Count != 1) return IfcId.Null;
            // The table starts at the class with id 246, so subtracting 246 turns the enum value
            // into a zero-based slot. For example, 246 gives slot 0, which holds the
            // IfcAbsorbedDoseMeasure reader. 247 gives slot 1, the IfcAccelerationMeasure reader,
            // and 283 gives slot 37, the IfcGloballyUniqueId entry. The cast to int is needed
            // because IfcClassId is an enum and cannot be used directly in arithmetic or as an
            // array index.
            var index = (int) classId - 246;
            // Class ids below 246, or at or beyond 246 plus the table length, do not belong to an
            // inline-readable kind. They return IfcId.Null instead of throwing
            // IndexOutOfRangeException. With the 132 entries below, the accepted range is 246
            // through 377. So 245 becomes offset -1 and is rejected, and 378 becomes offset 132,
            // which equals the length, and is also rejected.
            if (index < 0 || index >= _ifcInlineReaders.Length) return IfcId.Null;
            // Calls the chosen reader with the database and the single token. The delegate does
            // all of the parsing and spawning, and whatever it returns, including IfcId.Null, goes
            // straight back to the caller. For example, class id 246 with a token that
            // TryFromIfcString accepts as a double gives the IfcId of
            // IfcAbsorbedDoseMeasure.Spawn(db, value). The same class id with a token that fails
            // to parse gives IfcId.Null.
            return _ifcInlineReaders[index](db, input[0]);
        }
        /// <summary>
        /// One delegate per inline-readable kind. Slot i is assumed to match class id 246 plus i,
        /// so inserting, removing or reordering an entry silently shifts every later kind onto the
        /// wrong parser and Spawn. The type of each out variable is what selects the
        /// TryFromIfcString overload: double for measures, int for counts and numbers, bool,
        /// LOGICAL, IfcId for text-like kinds such as IfcLabel or IfcText, or a ReadOnlyCollection
        /// of int, double or IfcId for list kinds. The result of Spawn is only used for its IfcId.
        /// Slot 37 never parses: it reports an error through Messages.Handle and returns
        /// IfcId.Null.
        /// </summary>
        private static readonly System.Func<IfcDatabase, string, IfcId>[] _ifcInlineReaders = new System.Func<IfcDatabase, string, IfcId>[] {
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcAbsorbedDoseMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcAccelerationMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcAmountOfSubstanceMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcAngularVelocityMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out ReadOnlyCollection<int> result) ? IfcArcIndex.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcAreaDensityMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcAreaMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out IfcId result) ? IfcBinary.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out bool result) ? IfcBoolean.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out IfcId result) ? IfcBoxAlignment.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out int result) ? IfcCardinalPointReference.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out ReadOnlyCollection<double> result) ? IfcComplexNumber.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out ReadOnlyCollection<int> result) ? IfcCompoundPlaneAngleMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcContextDependentMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out int result) ? IfcCountMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcCurvatureMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out IfcId result) ? IfcDate.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out IfcId result) ? IfcDateTime.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out int result) ? IfcDayInMonthNumber.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out int result) ? IfcDayInWeekNumber.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out IfcId result) ? IfcDescriptiveMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out int result) ? IfcDimensionCount.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcDoseEquivalentMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out IfcId result) ? IfcDuration.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcDynamicViscosityMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcElectricCapacitanceMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcElectricChargeMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcElectricConductanceMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcElectricCurrentMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcElectricResistanceMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcElectricVoltageMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcEnergyMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out IfcId result) ? IfcFontStyle.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out IfcId result) ? IfcFontVariant.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out IfcId result) ? IfcFontWeight.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcForceMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcFrequencyMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => { Messages.Handle(Messages.Type.Error, $"IfcGloballyUniqueId cannot be inlined."); return IfcId.Null; },
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcHeatFluxDensityMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcHeatingValueMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out IfcId result) ? IfcIdentifier.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcIlluminanceMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcInductanceMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out int result) ? IfcInteger.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out int result) ? IfcIntegerCountRateMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcIonConcentrationMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcIsothermalMoistureCapacityMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcKinematicViscosityMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out IfcId result) ? IfcLabel.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out IfcId result) ? IfcLanguageId.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcLengthMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcLinearForceMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcLinearMomentMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcLinearStiffnessMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcLinearVelocityMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out ReadOnlyCollection<int> result) ? IfcLineIndex.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out LOGICAL result) ? IfcLogical.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcLuminousFluxMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcLuminousIntensityDistributionMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcLuminousIntensityMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcMagneticFluxDensityMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcMagneticFluxMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcMassDensityMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcMassFlowRateMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcMassMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcMassPerLengthMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcModulusOfElasticityMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcModulusOfLinearSubgradeReactionMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcModulusOfRotationalSubgradeReactionMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcModulusOfSubgradeReactionMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcMoistureDiffusivityMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcMolecularWeightMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcMomentOfInertiaMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcMonetaryMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out int result) ? IfcMonthInYearNumber.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcNonNegativeLengthMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcNormalisedRatioMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcNumericMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcParameterValue.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcPHMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcPlanarForceMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcPlaneAngleMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out int result) ? IfcPositiveInteger.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcPositiveLengthMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcPositivePlaneAngleMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcPositiveRatioMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcPowerMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out IfcId result) ? IfcPresentableText.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcPressureMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out ReadOnlyCollection<IfcId> result) ? IfcPropertySetDefinitionSet.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcRadioActivityMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcRatioMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcReal.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcRotationalFrequencyMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcRotationalMassMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcRotationalStiffnessMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcSectionalAreaIntegralMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcSectionModulusMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcShearModulusMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcSolidAngleMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcSoundPowerLevelMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcSoundPowerMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcSoundPressureLevelMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcSoundPressureMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcSpecificHeatCapacityMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcSpecularExponent.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcSpecularRoughness.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out bool result) ? IfcStrippedOptional.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcTemperatureGradientMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcTemperatureRateOfChangeMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out IfcId result) ? IfcText.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out IfcId result) ? IfcTextAlignment.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out IfcId result) ? IfcTextDecoration.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out IfcId result) ? IfcTextFontName.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out IfcId result) ? IfcTextTransformation.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcThermalAdmittanceMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcThermalConductivityMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcThermalExpansionCoefficientMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcThermalResistanceMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcThermalTransmittanceMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcThermodynamicTemperatureMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out IfcId result) ? IfcTime.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcTimeMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out int result) ? IfcTimeStamp.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcTorqueMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out IfcId result) ? IfcURIReference.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcVaporPermeabilityMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcVolumeMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcVolumetricFlowRateMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcWarpingConstantMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out double result) ? IfcWarpingMomentMeasure.Spawn(db, result).IfcId : IfcId.Null,
            (db, input) => ImportIO.TryFromIfcString(input, out IfcId result) ? IfcWellKnownTextLiteral.Spawn(db, result).IfcId : IfcId.Null,
        };
    }
}
