/*
 * Turns one inline textual value into a value entity in an IfcDatabase and returns that entity's
 * IfcId. Read handles IfcNullStyle first, because it takes no argument. For other classes it
 * requires exactly one input string, maps the class id to a slot in a static table of parser
 * delegates, and calls that slot. Each delegate tries to parse the string into the primitive its
 * type holds (double, int, bool, a logical, a read-only collection or an IfcId). It spawns the
 * matching type in the database only when parsing succeeds. Rejected inputs and failed parses
 * yield IfcId.Null, so callers must check the returned id.
 */
using Obtevia;
using Obtevia.MicroIfc;
using System;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Holds no state besides the readonly delegate table, which the static initializer builds once
    /// on first use of the type. All Read calls share that table and none of them modify it.
    /// </summary>
    public static class InlineStringReaders
    {
        /// <summary>
        /// Returns the IfcId of the spawned value, or IfcId.Null in three cases: the class id has
        /// no slot in the table, the input does not hold exactly one token, or the slot's parser
        /// rejects the string. The return value alone does not say which of these happened. input
        /// may be empty or null only when classId is IfcNullStyle, because that case returns before
        /// input is touched; for any other class a null list throws a NullReferenceException at the
        /// Count check. Only input[0] is ever read.
        /// </summary>
        public static IfcId Read(IfcClassId classId, IfcDatabase db, List<string> input)
        {
            // IfcNullStyle carries no value to parse, so it is spawned directly and the contents
            // of input are ignored. Checking it before the count test lets an empty or even null
            // list still produce a style entity.
            if (classId == IfcClassId.IfcNullStyle) return IfcNullStyleClass.Spawn(db).IfcId;
            // Inline values take exactly one token. A list of zero or two strings, for example,
            // returns IfcId.Null without spawning anything or consulting the table.
            if (input.Count != 1) return IfcId.Null;
            // The table is indexed by the class id's numeric value minus 167, so slot 0 serves
            // class id value 167 and slot 1 serves 168. The mapping is purely positional, so the
            // delegates must stay in the same order as the class id values from 167 upward.
            // Inserting, removing or reordering one entry silently shifts every later class onto
            // the wrong parser. The ushort is promoted to int before the subtraction, so values
            // below 167 give a negative index instead of wrapping around.
            int i = (ushort)classId - 167;
            // Checks both ends of the range. A class id value of 166 gives index -1, and one past
            // the last delegate gives an index equal to Length. Both return IfcId.Null, so only
            // the contiguous run of class ids covered by the table is accepted.
            if (i < 0 || i >= _ifcInlineReaders.Length) return IfcId.Null;
            // Dispatches to the parser for this class and passes the database so the delegate can
            // spawn into it. Whatever the delegate returns is passed back unchanged, including
            // IfcId.Null from a failed parse.
            return _ifcInlineReaders[i](db, input[0]);
        }

        /// <summary>
        /// One delegate per slot, in class id order starting at 167. Apart from the
        /// IfcGloballyUniqueId slot, every entry follows the same pattern. It calls the
        /// TryFromIfcString overload chosen by the type of its out variable. On success it passes
        /// the parsed value to that type's Spawn in db and returns the new entity's IfcId;
        /// otherwise it returns IfcId.Null and adds nothing. The out type therefore decides the
        /// parse rules: double for the measures, int for types such as IfcInteger,
        /// IfcDimensionCount and IfcYearNumber, IfcId for text and label types, LOGICAL for
        /// IfcLogical, and read-only collections for IfcComplexNumber and
        /// IfcCompoundPlaneAngleMeasure. The boolean entry parses into a nullable first, so a
        /// failed parse maps to Null. The IfcGloballyUniqueId slot never parses; it reports an
        /// error through Messages.Handle and returns IfcId.Null.
        /// </summary>
        private static readonly Func<IfcDatabase, string, IfcId>[] _ifcInlineReaders = new Func<IfcDatabase, string, IfcId>[] {
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcAbsorbedDoseMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcAccelerationMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcAmountOfSubstanceMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcAngularVelocityMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcAreaMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { var v= input.TryFromIfcString(out bool b) ? b : (bool?)null; return v != null ? IfcBoolean.Spawn(db,(bool)v).IfcId : IfcId.Null; },
(db,input) => { IfcId v; return input.TryFromIfcString(out v) ? IfcBoxAlignment.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { System.Collections.ObjectModel.ReadOnlyCollection<double> v; return input.TryFromIfcString(out v) ? IfcComplexNumber.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { System.Collections.ObjectModel.ReadOnlyCollection<int> v; return input.TryFromIfcString(out v) ? IfcCompoundPlaneAngleMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcContextDependentMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcCountMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcCurvatureMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { int v; return input.TryFromIfcString(out v) ? IfcDayInMonthNumber.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { int v; return input.TryFromIfcString(out v) ? IfcDaylightSavingHour.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { IfcId v; return input.TryFromIfcString(out v) ? IfcDescriptiveMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { int v; return input.TryFromIfcString(out v) ? IfcDimensionCount.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcDoseEquivalentMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcDynamicViscosityMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcElectricCapacitanceMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcElectricChargeMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcElectricConductanceMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcElectricCurrentMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcElectricResistanceMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcElectricVoltageMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcEnergyMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { IfcId v; return input.TryFromIfcString(out v) ? IfcFontStyle.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { IfcId v; return input.TryFromIfcString(out v) ? IfcFontVariant.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { IfcId v; return input.TryFromIfcString(out v) ? IfcFontWeight.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcForceMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcFrequencyMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { Messages.Handle(Messages.Type.Error,"IfcGloballyUniqueId cannot be inlined."); return IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcHeatFluxDensityMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcHeatingValueMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { int v; return input.TryFromIfcString(out v) ? IfcHourInDay.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { IfcId v; return input.TryFromIfcString(out v) ? IfcIdentifier.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcIlluminanceMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcInductanceMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { int v; return input.TryFromIfcString(out v) ? IfcInteger.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { int v; return input.TryFromIfcString(out v) ? IfcIntegerCountRateMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcIonConcentrationMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcIsothermalMoistureCapacityMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcKinematicViscosityMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { IfcId v; return input.TryFromIfcString(out v) ? IfcLabel.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcLengthMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcLinearForceMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcLinearMomentMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcLinearStiffnessMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcLinearVelocityMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { LOGICAL v; return input.TryFromIfcString(out v) ? IfcLogical.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcLuminousFluxMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcLuminousIntensityDistributionMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcLuminousIntensityMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcMagneticFluxDensityMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcMagneticFluxMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcMassDensityMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcMassFlowRateMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcMassMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcMassPerLengthMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { int v; return input.TryFromIfcString(out v) ? IfcMinuteInHour.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcModulusOfElasticityMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcModulusOfLinearSubgradeReactionMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcModulusOfRotationalSubgradeReactionMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcModulusOfSubgradeReactionMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcMoistureDiffusivityMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcMolecularWeightMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcMomentOfInertiaMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcMonetaryMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { int v; return input.TryFromIfcString(out v) ? IfcMonthInYearNumber.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcNormalisedRatioMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcNumericMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcParameterValue.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcPHMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcPlanarForceMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcPlaneAngleMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcPositiveLengthMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcPositivePlaneAngleMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcPositiveRatioMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcPowerMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { IfcId v; return input.TryFromIfcString(out v) ? IfcPresentableText.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcPressureMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcRadioActivityMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcRatioMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcReal.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcRotationalFrequencyMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcRotationalMassMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcRotationalStiffnessMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcSecondInMinute.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcSectionalAreaIntegralMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcSectionModulusMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcShearModulusMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcSolidAngleMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcSoundPowerMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcSoundPressureMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcSpecificHeatCapacityMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcSpecularExponent.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcSpecularRoughness.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcTemperatureGradientMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { IfcId v; return input.TryFromIfcString(out v) ? IfcText.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { IfcId v; return input.TryFromIfcString(out v) ? IfcTextAlignment.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { IfcId v; return input.TryFromIfcString(out v) ? IfcTextDecoration.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { IfcId v; return input.TryFromIfcString(out v) ? IfcTextFontName.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { IfcId v; return input.TryFromIfcString(out v) ? IfcTextTransformation.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcThermalAdmittanceMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcThermalConductivityMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcThermalExpansionCoefficientMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcThermalResistanceMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcThermalTransmittanceMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcThermodynamicTemperatureMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcTimeMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { int v; return input.TryFromIfcString(out v) ? IfcTimeStamp.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcTorqueMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcVaporPermeabilityMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcVolumeMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcVolumetricFlowRateMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcWarpingConstantMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { double v; return input.TryFromIfcString(out v) ? IfcWarpingMomentMeasure.Spawn(db,v).IfcId : IfcId.Null; },
(db,input) => { int v; return input.TryFromIfcString(out v) ? IfcYearNumber.Spawn(db,v).IfcId : IfcId.Null; },
        };
    }
}
