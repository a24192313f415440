/*
 * Turns the program's units and typed property values into IFC4 entities inside an IfcDatabase and
 * returns their ids, with IfcId.Null meaning nothing was written. Unit builders write each new
 * unit id into a caller-owned Unit-to-IfcId dictionary that is shared across calls, and GetUnitId
 * hands a unit to the unit export only when it is not the default for its measure type. Value
 * exporters choose the typed IFC measure entity from the property's DefinedType, and can first
 * convert a numeric value into the table's default unit. The ConvertProperty* methods wrap those
 * values in single, bounded or list property entities, using null entries for any absent part.
 * Required attributes are passed as value-marked entries built by AsEntry.
 */
using IfcIdEntry = NotIfc.Entry<NotIfc.IfcId>;
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using Obtevia.MicroIfc;
using Obtevia.Units;
using static Obtevia.MicroIfc.PropertyTable;
using OblaVio.MathUtilities;

namespace NotIfc.Ifc4
{
	public static partial class MicroIfcConversion
	{
        /// <summary>
        /// Builds a unit that is a single base unit scaled and shifted by an offset. It returns
        /// IfcId.Null when the offset or the prefactor is zero within 1e-10, or when the unit has
        /// other than exactly one element, so callers get a result only for offset units.
        /// </summary>
        static IfcId ToIfcConversionBasedUnitWithOffset(this Unit unit,
            IfcDatabase db, IfcUnitEnum unitType, MeasureType? measureType,
            Dictionary<Unit, IfcId> exportConversion)
        {
            // A zero prefactor is rejected here because the next step divides by it.
            if (DoubleCompare.Equal(unit.Offset, 0.0, 1e-10) || DoubleCompare.Equal(unit.Prefactor, 0.0, 1e-10) || unit.Elements.Count() != 1)
                return IfcId.Null;

            // The conversion factor is the reciprocal of the prefactor, attached to the single
            // element's own exported unit. For example, a prefactor of 4 gives a ratio of 0.25.
            // Exporting that element may add more entries to exportConversion.
            var factor = IfcMeasureWithUnit.Spawn(db, IfcPositiveRatioMeasure.Spawn(db, 1.0 / unit.Prefactor).IfcId.AsEntry(), unit.Elements.First().Item1.ToIfc(db, measureType, exportConversion).AsEntry());
            // The offset is written with its sign flipped, so a unit with offset 3 is stored with
            // -3. Dimensions, unit type and name come straight from the source unit.
            var result = IfcConversionBasedUnitWithOffset.Spawn(db, unit.Dimensions.ToIfc(db).AsEntry(), unitType.AsEntry(), ObteviaString.Spawn(db, unit.Name).IfcId.AsEntry(), factor.IfcId.AsEntry(), (-unit.Offset).AsEntry()).IfcId;

            // The indexer assignment replaces any earlier id cached for an equal unit rather than
            // throwing, so the dictionary keeps the most recently built entity.
            exportConversion[unit] = result;
            return result; 
        }
        /// <summary>
        /// Fallback builder that always produces an entity from the unit's dimensions, unit type
        /// and name, with no scale or offset. Its id is cached the same way as the other unit
        /// builders.
        /// </summary>
        static IfcId ToIfcContextDependentUnit(this Unit unit, IfcDatabase db, IfcUnitEnum unitType,
            Dictionary<Unit, IfcId> exportConversion)
        {
            var result = IfcContextDependentUnit.Spawn(db, unit.Dimensions.ToIfc(db).AsEntry(), unitType.AsEntry(), ObteviaString.Spawn(db, unit.Name).IfcId.AsEntry()).IfcId;
            exportConversion[unit] = result;
            return result;
        }

        /// <summary>
        /// Builds a currency unit. It returns IfcId.Null unless the caller asked for a currency
        /// measure and the unit's dimensions are exactly the pure currency dimension, so a currency
        /// combined with another dimension is rejected.
        /// </summary>
        static IfcId ToIfcMonetaryUnit(this Unit unit, IfcDatabase db, MeasureType? measureType, Dictionary<Unit, IfcId> exportConversion)
        {
            if (measureType != MeasureType.Currency || unit.Dimensions != Dimensions.Of(Dimensions.Currency))
                return IfcId.Null;

            // Custom units keep their own Name. Any other unit is named by the string form of its
            // AsUnitName value.
            string currencyName = unit.Source.IsCustom() ? unit.Name : unit.AsUnitName.ToString();

            var result = IfcMonetaryUnit.Spawn(db, ObteviaString.Spawn(db, currencyName).IfcId.AsEntry()).IfcId;

            exportConversion[unit] = result;
            return result;
        }
        /// <summary>
        /// Copies the seven base exponents in a fixed order: length, mass, time, current,
        /// temperature, amount, luminous. Nothing is cached here, so every call writes a new
        /// exponent entity, even for dimensions exported before.
        /// </summary>
        static IfcId ToIfc(this Dimensions dimensions, IfcDatabase db)
        {
            return IfcDimensionalExponents.Spawn(db,
                dimensions[Dimensions.Length].AsEntry(),
                dimensions[Dimensions.Mass].AsEntry(),
                dimensions[Dimensions.Time].AsEntry(),
                dimensions[Dimensions.Current].AsEntry(),
                dimensions[Dimensions.Temperature].AsEntry(),
                dimensions[Dimensions.Amount].AsEntry(),
                dimensions[Dimensions.Luminous].AsEntry()
                ).IfcId;
        }

        /// <summary>
        /// Maps a power-of-ten factor to its SI prefix. The tests run from 1E+18 down to 1E-18 and
        /// the first match within 1e-10 wins; for example 1000 returns KILO. A factor with no
        /// listed power, such as 0.5, returns IfcSIPrefix.NULL, which callers must treat as no
        /// prefix.
        /// </summary>
        static IfcSIPrefix ToPrefix(this double value)
        {
            if (DoubleCompare.Equal(value, 1E+18, 1e-10))
                return IfcSIPrefix.EXA;
            if (DoubleCompare.Equal(value, 1E+15, 1e-10))
                return IfcSIPrefix.PETA;
            if (DoubleCompare.Equal(value, 1E+12, 1e-10))
                return IfcSIPrefix.TERA;
            if (DoubleCompare.Equal(value, 1E+09, 1e-10))
                return IfcSIPrefix.GIGA;
            if (DoubleCompare.Equal(value, 1E+06, 1e-10))
                return IfcSIPrefix.MEGA;
            if (DoubleCompare.Equal(value, 1E+03, 1e-10))
                return IfcSIPrefix.KILO;
            if (DoubleCompare.Equal(value, 1E+02, 1e-10))
                return IfcSIPrefix.HECTO;
            if (DoubleCompare.Equal(value, 1E+01, 1e-10))
                return IfcSIPrefix.DECA;
            if (DoubleCompare.Equal(value, 1E-01, 1e-10))
                return IfcSIPrefix.DECI;
            if (DoubleCompare.Equal(value, 1E-02, 1e-10))
                return IfcSIPrefix.CENTI;
            if (DoubleCompare.Equal(value, 1E-03, 1e-10))
                return IfcSIPrefix.MILLI;
            if (DoubleCompare.Equal(value, 1E-06, 1e-10))
                return IfcSIPrefix.MICRO;
            if (DoubleCompare.Equal(value, 1E-09, 1e-10))
                return IfcSIPrefix.NANO;
            if (DoubleCompare.Equal(value, 1E-12, 1e-10))
                return IfcSIPrefix.PICO;
            if (DoubleCompare.Equal(value, 1E-15, 1e-10))
                return IfcSIPrefix.FEMTO;
            if (DoubleCompare.Equal(value, 1E-18, 1e-10))
                return IfcSIPrefix.ATTO;

            return IfcSIPrefix.NULL;
        }

        #region Conversion
        /// <summary>
        /// Wraps a value in an Entry marked DataEntry.Value, the form the Spawn methods take for
        /// present attributes. Absent attributes are passed as null entries instead.
        /// </summary>
        static Entry<T> AsEntry<T>(this T value)
        {
            return new Entry<T>(DataEntry.Value, value);
        }
        /// <summary>
        /// Writes a real-valued property as the IFC measure type named by its DefinedType. When
        /// toDefault is true the value is first converted from the property's own unit into the
        /// default unit for that type, and units must then be supplied. A property with no value
        /// gives IfcId.Null.
        /// </summary>
        static IfcId ExportIfcValue(IfcDatabase db, DoubleProperty data, bool toDefault = false, UnitTable units = null)
        {
            if (!data.HasValue)
                return IfcId.Null;

            double value;
            if (toDefault)
            {
                // The default unit is looked up by the property's DefinedType, so the target unit
                // depends on the measure type and not on the unit the value was entered in.
                var unit = units.DefaultUnit(data.DefinedType);

                // If the conversion fails, a warning names both units and the method returns
                // IfcId.Null, so the property is skipped and no partly converted value is written.
                if (!data.Value.TryConvert(data.Unit, unit, out value))
                {
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, string.Format("Cannot convert {0} to {1}.", data.Unit, unit));
                    return IfcId.Null;
                }
            }
            else
                value = data.Value;

            // Each real-valued measure type maps one to one onto its entity. Any DefinedType not
            // listed here, including integer and text types such as IfcCountMeasure or IfcLabel,
            // falls through to IfcId.Null.
            switch (data.DefinedType)
            {
                case DefinedTypeEnum.IfcAbsorbedDoseMeasure:
                    return IfcAbsorbedDoseMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcAccelerationMeasure:
                    return IfcAccelerationMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcAmountOfSubstanceMeasure:
                    return IfcAmountOfSubstanceMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcAngularVelocityMeasure:
                    return IfcAngularVelocityMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcAreaDensityMeasure:
                    return IfcAreaDensityMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcAreaMeasure:
                    return IfcAreaMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcContextDependentMeasure:
                    return IfcContextDependentMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcCurvatureMeasure:
                    return IfcCurvatureMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcDoseEquivalentMeasure:
                    return IfcDoseEquivalentMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcDynamicViscosityMeasure:
                    return IfcDynamicViscosityMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcElectricCapacitanceMeasure:
                    return IfcElectricCapacitanceMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcElectricChargeMeasure:
                    return IfcElectricChargeMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcElectricConductanceMeasure:
                    return IfcElectricConductanceMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcElectricCurrentMeasure:
                    return IfcElectricCurrentMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcElectricResistanceMeasure:
                    return IfcElectricResistanceMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcElectricVoltageMeasure:
                    return IfcElectricVoltageMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcEnergyMeasure:
                    return IfcEnergyMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcForceMeasure:
                    return IfcForceMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcFrequencyMeasure:
                    return IfcFrequencyMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcHeatFluxDensityMeasure:
                    return IfcHeatFluxDensityMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcHeatingValueMeasure:
                    return IfcHeatingValueMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcIlluminanceMeasure:
                    return IfcIlluminanceMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcInductanceMeasure:
                    return IfcInductanceMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcIonConcentrationMeasure:
                    return IfcIonConcentrationMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcIsothermalMoistureCapacityMeasure:
                    return IfcIsothermalMoistureCapacityMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcKinematicViscosityMeasure:
                    return IfcKinematicViscosityMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcLengthMeasure:
                    return IfcLengthMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcLinearForceMeasure:
                    return IfcLinearForceMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcLinearMomentMeasure:
                    return IfcLinearMomentMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcLinearStiffnessMeasure:
                    return IfcLinearStiffnessMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcLinearVelocityMeasure:
                    return IfcLinearVelocityMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcLuminousFluxMeasure:
                    return IfcLuminousFluxMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcLuminousIntensityDistributionMeasure:
                    return IfcLuminousIntensityDistributionMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcLuminousIntensityMeasure:
                    return IfcLuminousIntensityMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcMagneticFluxDensityMeasure:
                    return IfcMagneticFluxDensityMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcMagneticFluxMeasure:
                    return IfcMagneticFluxMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcMassDensityMeasure:
                    return IfcMassDensityMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcMassFlowRateMeasure:
                    return IfcMassFlowRateMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcMassMeasure:
                    return IfcMassMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcMassPerLengthMeasure:
                    return IfcMassPerLengthMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcModulusOfElasticityMeasure:
                    return IfcModulusOfElasticityMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcModulusOfLinearSubgradeReactionMeasure:
                    return IfcModulusOfLinearSubgradeReactionMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcModulusOfRotationalSubgradeReactionMeasure:
                    return IfcModulusOfRotationalSubgradeReactionMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcModulusOfSubgradeReactionMeasure:
                    return IfcModulusOfSubgradeReactionMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcMoistureDiffusivityMeasure:
                    return IfcMoistureDiffusivityMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcMolecularWeightMeasure:
                    return IfcMolecularWeightMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcMomentOfInertiaMeasure:
                    return IfcMomentOfInertiaMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcMonetaryMeasure:
                    return IfcMonetaryMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcNonNegativeLengthMeasure:
                    return IfcNonNegativeLengthMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcNormalisedRatioMeasure:
                    return IfcNormalisedRatioMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcNumericMeasure:
                    return IfcNumericMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcParameterValue:
                    return IfcParameterValue.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcPHMeasure:
                    return IfcPHMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcPlanarForceMeasure:
                    return IfcPlanarForceMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcPlaneAngleMeasure:
                    return IfcPlaneAngleMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcPositiveLengthMeasure:
                    return IfcPositiveLengthMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcPositivePlaneAngleMeasure:
                    return IfcPositivePlaneAngleMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcPositiveRatioMeasure:
                    return IfcPositiveRatioMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcPowerMeasure:
                    return IfcPowerMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcPressureMeasure:
                    return IfcPressureMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcRadioActivityMeasure:
                    return IfcRadioActivityMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcRatioMeasure:
                    return IfcRatioMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcReal:
                    return IfcReal.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcRotationalFrequencyMeasure:
                    return IfcRotationalFrequencyMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcRotationalMassMeasure:
                    return IfcRotationalMassMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcRotationalStiffnessMeasure:
                    return IfcRotationalStiffnessMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcSectionalAreaIntegralMeasure:
                    return IfcSectionalAreaIntegralMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcSectionModulusMeasure:
                    return IfcSectionModulusMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcShearModulusMeasure:
                    return IfcShearModulusMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcSolidAngleMeasure:
                    return IfcSolidAngleMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcSoundPowerLevelMeasure:
                    return IfcSoundPowerLevelMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcSoundPowerMeasure:
                    return IfcSoundPowerMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcSoundPressureLevelMeasure:
                    return IfcSoundPressureLevelMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcSoundPressureMeasure:
                    return IfcSoundPressureMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcSpecificHeatCapacityMeasure:
                    return IfcSpecificHeatCapacityMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcTemperatureGradientMeasure:
                    return IfcTemperatureGradientMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcTemperatureRateOfChangeMeasure:
                    return IfcTemperatureRateOfChangeMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcThermalAdmittanceMeasure:
                    return IfcThermalAdmittanceMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcThermalConductivityMeasure:
                    return IfcThermalConductivityMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcThermalExpansionCoefficientMeasure:
                    return IfcThermalExpansionCoefficientMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcThermalResistanceMeasure:
                    return IfcThermalResistanceMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcThermalTransmittanceMeasure:
                    return IfcThermalTransmittanceMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcThermodynamicTemperatureMeasure:
                    return IfcThermodynamicTemperatureMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcTimeMeasure:
                    return IfcTimeMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcTorqueMeasure:
                    return IfcTorqueMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcVaporPermeabilityMeasure:
                    return IfcVaporPermeabilityMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcVolumeMeasure:
                    return IfcVolumeMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcVolumetricFlowRateMeasure:
                    return IfcVolumetricFlowRateMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcWarpingConstantMeasure:
                    return IfcWarpingConstantMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcWarpingMomentMeasure:
                    return IfcWarpingMomentMeasure.Spawn(db, value).IfcId;

                // An unlisted type gives IfcId.Null without any message, unlike a failed unit
                // conversion.
                default:
                    return IfcId.Null;
            }
        }
        /// <summary>
        /// Integer version of the real-valued export. Unit conversion goes through double and the
        /// result is rounded back to an int. A property with no value gives IfcId.Null.
        /// </summary>
        static IfcId ExportIfcValue(IfcDatabase db, IntegerProperty data, bool toDefault = false, UnitTable units = null)
        {
            if (!data.HasValue)
                return IfcId.Null;

            int value;
            if (toDefault)
            {
                var unit = units.DefaultUnit(data.DefinedType);

                double _value;
                // The value is widened to double because TryConvert works on doubles. A failed
                // conversion logs a warning and returns IfcId.Null, the same as for real values.
                if (!((double)data.Value).TryConvert(data.Unit, unit, out _value))
                {
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, string.Format("Cannot convert {0} to {1}.", data.Unit, unit));
                    return IfcId.Null;
                }
                // Math.Round with no mode rounds halves to the nearest even number. For example, 3
                // converted by a factor of 2.5 gives 7.5 and is stored as 8, while a result of 2.5
                // would be stored as 2.
                value = (int)Math.Round(_value);
                // The int is widened to double for the comparison, so any fractional part lost in
                // rounding is reported. The message is informational only, and the rounded value
                // is still exported.
                if (value != _value)
                {
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, string.Format("Converting {0} {1} to {2} {3}, which is rounded to {4} {5}.", data.Value, data.Unit, _value, unit, value, unit));
                }
            }
            else
                value = data.Value;


            // Only these five integer types are handled. Any other DefinedType returns IfcId.Null
            // even when a value is present.
            switch (data.DefinedType)
            {
                case DefinedTypeEnum.IfcCountMeasure:
                    return IfcCountMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcInteger:
                    return IfcInteger.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcIntegerCountRateMeasure:
                    return IfcIntegerCountRateMeasure.Spawn(db, value).IfcId;

                case DefinedTypeEnum.IfcPositiveInteger:
                    return IfcPositiveInteger.Spawn(db, value).IfcId;
                // IfcTimeStamp gets the plain integer, unchanged, like the counts above it.
                case DefinedTypeEnum.IfcTimeStamp:
                    return IfcTimeStamp.Spawn(db, value).IfcId;

                default:
                    return IfcId.Null;

            }
        }
        /// <summary>
        /// Text properties are wrapped in a ObteviaString first, then in the typed text entity. The
        /// string content is passed unchanged for every type, including binary and date types.
        /// </summary>
        static IfcId ExportIfcValue(IfcDatabase db, StringProperty value)
        {
            // A missing value returns IfcId.Null. The caller must decide whether to write a null
            // entry or skip the property.
            if (!value.HasValue)
                return IfcId.Null;

            switch (value.DefinedType)
            {
                case DefinedTypeEnum.IfcBinary:
                    return IfcBinary.Spawn(db, ObteviaString.Spawn(db, value.Value).IfcId).IfcId;

                case DefinedTypeEnum.IfcDate:
                    return IfcDate.Spawn(db, ObteviaString.Spawn(db, value.Value).IfcId).IfcId;

                case DefinedTypeEnum.IfcDateTime:
                    return IfcDateTime.Spawn(db, ObteviaString.Spawn(db, value.Value).IfcId).IfcId;

                case DefinedTypeEnum.IfcDescriptiveMeasure:
                    return IfcDescriptiveMeasure.Spawn(db, ObteviaString.Spawn(db, value.Value).IfcId).IfcId;

                case DefinedTypeEnum.IfcDuration:
                    return IfcDuration.Spawn(db, ObteviaString.Spawn(db, value.Value).IfcId).IfcId;

                case DefinedTypeEnum.IfcIdentifier:
                    return IfcIdentifier.Spawn(db, ObteviaString.Spawn(db, value.Value).IfcId).IfcId;

                case DefinedTypeEnum.IfcLabel:
                    return IfcLabel.Spawn(db, ObteviaString.Spawn(db, value.Value).IfcId).IfcId;

                case DefinedTypeEnum.IfcText:
                    return IfcText.Spawn(db, ObteviaString.Spawn(db, value.Value).IfcId).IfcId;

                case DefinedTypeEnum.IfcTime:
                    return IfcTime.Spawn(db, ObteviaString.Spawn(db, value.Value).IfcId).IfcId;

                default:
                    return IfcId.Null;
            }
        }
        /// <summary>
        /// Returns the unit attribute to put next to an exported value. A null unit, or a unit
        /// equal to the table's default for the given measure type, gives the shared null entry so
        /// that the value is read in the default unit. Any other unit is exported, and may be added
        /// to exportConversion.
        /// </summary>
        static Entry<IfcId> GetUnitId(IfcDatabase db, MeasureType? measureType, UnitTable unitTable,
            Dictionary<Unit, IfcId> exportConversion, Unit unit)
        {
            if (unit.IsNull)
                return _nullIfcIdEntry;

            // This check is skipped when measureType is null, so every non-null unit is then
            // exported explicitly.
            if (measureType != null && unitTable.DefaultUnit(measureType.Value).Equals(unit))
                return _nullIfcIdEntry;

            return new Entry<IfcId>(DataEntry.Value, unit.ToIfc(db, measureType, exportConversion));
        }
        /// <summary>
        /// Writes a boolean property as IfcBoolean, and returns IfcId.Null when the property has no
        /// value.
        /// </summary>
        static IfcId ExportIfcValue(IfcDatabase db, BooleanProperty value)
        {
            if (!value.HasValue)
                return IfcId.Null;

            // Only BooleanEnum.True maps to true. Every other present value is written as false.
            return IfcBoolean.Spawn(db, value.Value == BooleanEnum.True).IfcId;
        }
        /// <summary>
        /// Wraps one boolean in a single-value property. Description and unit are always null
        /// entries, because a boolean has no unit. A missing value becomes a null nominal value
        /// instead of dropping the property, so the name is still written.
        /// </summary>
        public static IfcId ConvertPropertySingleValue(IfcDatabase db, BooleanProperty value, Entry<IfcId> name)
        {
            var nominalValue = ExportIfcValue(db, value);
            var nominalValueEntry = nominalValue.IsNull
                ? _nullIfcIdEntry
                : new Entry<IfcId>(DataEntry.Value, nominalValue);

            return IfcPropertySingleValue.Spawn(db, name, _nullIfcIdEntry, nominalValueEntry, _nullIfcIdEntry).IfcId;
        }
        /// <summary>
        /// Builds a bounded-value property from a boolean list read by position. Element 0 is the
        /// set point, element 1 the upper bound and element 2 the lower bound, and anything past
        /// index 2 is ignored.
        /// </summary>
        public static IfcId ConvertPropertyBoundedValue(IfcDatabase db, PropertyList<BooleanProperty> values, Entry<IfcId> name)
        {
            // When the list has no values, every attribute except the name is written as a null
            // entry.
            if (!values.HasValue)
                return IfcPropertyBoundedValue.Spawn(db, name, _nullIfcIdEntry, _nullIfcIdEntry, _nullIfcIdEntry, _nullIfcIdEntry, _nullIfcIdEntry).IfcId;

            // A short list leaves the later bounds null. For example, a one-element list gives
            // only a set point, and a two-element list gives a set point and an upper bound.
            var setPointValueName = values.Values.Count > 0 ? ExportIfcValue(db, values.Values[0]) : IfcId.Null;
            var upperBoundValueName = values.Values.Count > 1 ? ExportIfcValue(db, values.Values[1]) : IfcId.Null;
            var lowerBoundName = values.Values.Count > 2 ? ExportIfcValue(db, values.Values[2]) : IfcId.Null;

            // An element that is present in the list but has no value also exports as IfcId.Null,
            // and is turned into a null entry here rather than being passed as a value-marked Null
            // id.
            var setPointValueEntry = setPointValueName.IsNull
                ? _nullIfcIdEntry
                : new Entry<IfcId>(DataEntry.Value, setPointValueName);
            var upperBoundValueEntry = upperBoundValueName.IsNull
                ? _nullIfcIdEntry
                : new Entry<IfcId>(DataEntry.Value, upperBoundValueName);
            var lowerBoundValueEntry = lowerBoundName.IsNull
                ? _nullIfcIdEntry
                : new Entry<IfcId>(DataEntry.Value, lowerBoundName);

            // Description and unit are passed as null entries. The three derived entries go in the
            // fixed slots of this Spawn call.
            return IfcPropertyBoundedValue.Spawn(db, name, _nullIfcIdEntry, setPointValueEntry, upperBoundValueEntry, _nullIfcIdEntry, lowerBoundValueEntry).IfcId;
        }


        /// <summary>
        /// Builds a list-value property holding every boolean in order. When there are no values at
        /// all, the list attribute itself is written as a null entry rather than as an empty list.
        /// </summary>
        public static IfcId ConvertPropertyListValue(IfcDatabase db, PropertyList<BooleanProperty> values,
            Entry<IfcId> name)
        {
            if (!values.HasValue)
                return IfcPropertyListValue.Spawn(db, name, _nullIfcIdEntry, new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, null), _nullIfcIdEntry).IfcId;

            // Elements without a value are kept as IfcId.Null inside the list rather than removed,
            // so the exported list has the same length and order as the source list.
            var listValuesArray = values.Values.Select(x => ExportIfcValue(db, x)).ToArray();
            var listValuesEntry = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value,
                new System.Collections.ObjectModel.ReadOnlyCollection<IfcId>(listValuesArray));

            return IfcPropertyListValue.Spawn(db, name, _nullIfcIdEntry, listValuesEntry, _nullIfcIdEntry).IfcId;
        }


        /// <summary>
        /// Writes a complex number as a two-element list: the real part first, then the imaginary
        /// part. A property with no value gives IfcId.Null.
        /// </summary>
        static IfcId ExportIfcValue(IfcDatabase db, ComplexNumberProperty value)
        {
            if (!value.HasValue)
                return IfcId.Null;

            return IfcComplexNumber.Spawn(db, new System.Collections.ObjectModel.ReadOnlyCollection<double>(new double[] { value.Real, value.Imag })).IfcId;
        }


        /// <summary>
        /// Same pattern as the boolean single value: a missing value becomes a null nominal value
        /// entry, and description and unit are null entries.
        /// </summary>
        public static IfcId ConvertPropertySingleValue(IfcDatabase db, ComplexNumberProperty value, Entry<IfcId> name)
        {
            var nominalValue = ExportIfcValue(db, value);
            var nominalValueEntry = nominalValue.IsNull
                ? _nullIfcIdEntry
                : new Entry<IfcId>(DataEntry.Value, nominalValue);

            return IfcPropertySingleValue.Spawn(db, name, _nullIfcIdEntry, nominalValueEntry, _nullIfcIdEntry).IfcId;
        }


        /// <summary>
        /// Writes an angle as four integers in the order degrees, minutes, seconds and millionths
        /// of a second. For example, 12 degrees 30 minutes 15.5 seconds is stored as 12, 30, 15,
        /// 500000. A property with no value gives IfcId.Null.
        /// </summary>
        static IfcId ExportIfcValue(IfcDatabase db, CompoundPlaneAngleProperty value)
        {
            if (!value.HasValue)
                return IfcId.Null;

            return IfcCompoundPlaneAngleMeasure.Spawn(db, new System.Collections.ObjectModel.ReadOnlyCollection<int>(new int[] { value.Degrees, value.Minutes, value.Seconds, value.MillionthSeconds })).IfcId;
        }

        #endregion
    }
}
