using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace RevitExportPlugin
{
    static class UnitUtil
    {
        /// <summary>
        /// Sets the exporter's default unit for each measure type in MeasureTypes() to the unit the
        /// document uses to display the matching spec. The document's unit settings are only read,
        /// never changed.
        /// </summary>
        public static void CreateDefaultUnits(Document doc, IxnoMex exporter)
        {
            // Each measure type appears only once as a value in MeasureTypes(), so each gets at
            // most one AssignDefaultUnit call. If a second spec were mapped to the same measure
            // type, it would be assigned twice, and the result would depend on dictionary
            // enumeration order, which Dictionary does not promise.
            foreach ((ForgeTypeId id, var measureType) in MeasureTypes())
            {
                // Every key has to be a spec that the document's Units can return format options
                // for. A spec it rejects would make this call throw, which ends the loop for all
                // remaining entries. For example, a document showing lengths as feet and
                // fractional inches maps to UnitName.Feet here, so the exporter's Length default
                // becomes Feet.
                var unit = doc.GetUnits().GetFormatOptions(id).GetUnitTypeId().ToUnit();
                // ToUnit never returns a null reference. An unrecognised unit id becomes a Unit
                // built from UnitName.Null, and this check skips it. The measure type then keeps
                // whatever default the exporter already had, and nothing is reported.
                if(!unit.IsNull)
                    exporter.Units.AssignDefaultUnit(measureType, unit);
            }
        }

        /// <summary>
        /// These are the specs whose document display unit becomes an exporter default. This is a
        /// deliberately smaller set than ToMeasureType accepts: every measure type appears once,
        /// each through one representative spec. HvacFriction and HvacPressure feed two different
        /// measure types (Pressure and PressureStress), so both are listed. A new Dictionary is
        /// built on every call, so callers cannot share or change it.
        /// </summary>
        static Dictionary<ForgeTypeId, Obtevia.Units.MeasureType> MeasureTypes()
        {
            return new Dictionary<ForgeTypeId, Obtevia.Units.MeasureType>()
            {
                [SpecTypeId.Acceleration] = Obtevia.Units.MeasureType.Acceleration,
                [SpecTypeId.Angle] = Obtevia.Units.MeasureType.Angle,
                [SpecTypeId.AngularSpeed] = Obtevia.Units.MeasureType.AngularSpeed,
                [SpecTypeId.Area] = Obtevia.Units.MeasureType.Area,
                [SpecTypeId.AreaForce] = Obtevia.Units.MeasureType.AreaForce,
                [SpecTypeId.Currency] = Obtevia.Units.MeasureType.Currency,
                [SpecTypeId.Current] = Obtevia.Units.MeasureType.ElectricCurrent,
                [SpecTypeId.Efficacy] = Obtevia.Units.MeasureType.LightEfficacy,
                [SpecTypeId.ElectricalFrequency] = Obtevia.Units.MeasureType.ElectricalFrequency,
                [SpecTypeId.ElectricalPotential] = Obtevia.Units.MeasureType.Voltage,
                [SpecTypeId.ElectricalPower] = Obtevia.Units.MeasureType.Power,
                [SpecTypeId.ElectricalPowerDensity] = Obtevia.Units.MeasureType.PowerDensity,
                [SpecTypeId.ElectricalTemperature] = Obtevia.Units.MeasureType.Temperature,
                [SpecTypeId.Energy] = Obtevia.Units.MeasureType.Energy,
                [SpecTypeId.Flow] = Obtevia.Units.MeasureType.Flow,
                [SpecTypeId.Force] = Obtevia.Units.MeasureType.Force,
                [SpecTypeId.HeatTransferCoefficient] = Obtevia.Units.MeasureType.ThermalTransmittance,
                [SpecTypeId.HvacFriction] = Obtevia.Units.MeasureType.Pressure,
                [SpecTypeId.HvacPressure] = Obtevia.Units.MeasureType.PressureStress,
                [SpecTypeId.HvacViscosity] = Obtevia.Units.MeasureType.DynamicViscosity,
                [SpecTypeId.Illuminance] = Obtevia.Units.MeasureType.IlluminanceExposure,
                [SpecTypeId.IsothermalMoistureCapacity] = Obtevia.Units.MeasureType.MoistureCapacity,
                [SpecTypeId.Length] = Obtevia.Units.MeasureType.Length,
                [SpecTypeId.LinearForce] = Obtevia.Units.MeasureType.LinearForce,
                [SpecTypeId.LinearMoment] = Obtevia.Units.MeasureType.LinearMoment,
                [SpecTypeId.LuminousFlux] = Obtevia.Units.MeasureType.LightFlux,
                [SpecTypeId.LuminousIntensity] = Obtevia.Units.MeasureType.LightIntensity,
                [SpecTypeId.Mass] = Obtevia.Units.MeasureType.Mass,
                [SpecTypeId.MassDensity] = Obtevia.Units.MeasureType.Density,
                [SpecTypeId.MassPerUnitArea] = Obtevia.Units.MeasureType.AreaMass,
                [SpecTypeId.MassPerUnitLength] = Obtevia.Units.MeasureType.LinearMass,
                [SpecTypeId.Moment] = Obtevia.Units.MeasureType.Moment,
                [SpecTypeId.MomentOfInertia] = Obtevia.Units.MeasureType.InertiaMoment,
                [SpecTypeId.Number] = Obtevia.Units.MeasureType.Factor,
                [SpecTypeId.SectionModulus] = Obtevia.Units.MeasureType.SectionModulus,
                [SpecTypeId.SpecificHeat] = Obtevia.Units.MeasureType.SpecificHeat,
                [SpecTypeId.SpecificHeatOfVaporization] = Obtevia.Units.MeasureType.EnergyPerMass,
                [SpecTypeId.Speed] = Obtevia.Units.MeasureType.Speed,
                [SpecTypeId.ThermalConductivity] = Obtevia.Units.MeasureType.ThermalConductivity,
                [SpecTypeId.ThermalExpansionCoefficient] = Obtevia.Units.MeasureType.ThermalExpansion,
                [SpecTypeId.ThermalResistance] = Obtevia.Units.MeasureType.ThermalResistance,
                [SpecTypeId.Time] = Obtevia.Units.MeasureType.Time,
                [SpecTypeId.Volume] = Obtevia.Units.MeasureType.Volume,
                [SpecTypeId.WarpingConstant] = Obtevia.Units.MeasureType.WarpingConstant,
            };
        }

        /// <summary>
        /// Maps a spec id to the exporter's measure type, or null when the spec is not listed. The
        /// caller must handle null, since unlisted specs are common. The mapping is many-to-one.
        /// For example, Length, Distance, DuctSize, PipeSize, BarDiameter and ReinforcementCover
        /// all give Length. So the measure type alone cannot recover the original spec.
        /// </summary>
        public static Obtevia.Units.MeasureType? ToMeasureType(this ForgeTypeId id)
        {
            // Each test compares one distinct spec id and returns on the first match. The order of
            // the lines has no effect on the result; it is alphabetical only to make entries easy
            // to find.
            if (id == SpecTypeId.Acceleration) return Obtevia.Units.MeasureType.Acceleration;
            // AirFlow shares Flow with the general Flow spec. Both therefore take the single Flow
            // default set from SpecTypeId.Flow in CreateDefaultUnits.
            if (id == SpecTypeId.AirFlow) return Obtevia.Units.MeasureType.Flow;
            if (id == SpecTypeId.Angle) return Obtevia.Units.MeasureType.Angle;
            if (id == SpecTypeId.AngularSpeed) return Obtevia.Units.MeasureType.AngularSpeed;
            // ApparentPower, HeatGain, HeatingLoad, HvacPower and Wattage all fall into Power. The
            // Power default comes only from ElectricalPower's display unit.
            if (id == SpecTypeId.ApparentPower) return Obtevia.Units.MeasureType.Power;
            if (id == SpecTypeId.ApparentPowerDensity) return Obtevia.Units.MeasureType.PowerDensity;
            if (id == SpecTypeId.Area) return Obtevia.Units.MeasureType.Area;
            if (id == SpecTypeId.AreaForce) return Obtevia.Units.MeasureType.AreaForce;
            if (id == SpecTypeId.BarDiameter) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.CableTraySize) return Obtevia.Units.MeasureType.Length;
            // ColorTemperature and both temperature-difference specs share Temperature with
            // absolute temperatures. The exporter's Temperature default comes from
            // ElectricalTemperature's display unit.
            if (id == SpecTypeId.ColorTemperature) return Obtevia.Units.MeasureType.Temperature;
            if (id == SpecTypeId.ConduitSize) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.CrackWidth) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.CrossSection) return Obtevia.Units.MeasureType.Area;
            if (id == SpecTypeId.Currency) return Obtevia.Units.MeasureType.Currency;
            if (id == SpecTypeId.Current) return Obtevia.Units.MeasureType.ElectricCurrent;
            if (id == SpecTypeId.DecimalSheetLength) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.Distance) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.DuctInsulationThickness) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.DuctLiningThickness) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.DuctSize) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.Efficacy) return Obtevia.Units.MeasureType.LightEfficacy;
            if (id == SpecTypeId.ElectricalFrequency) return Obtevia.Units.MeasureType.ElectricalFrequency;
            if (id == SpecTypeId.ElectricalPotential) return Obtevia.Units.MeasureType.Voltage;
            if (id == SpecTypeId.ElectricalPower) return Obtevia.Units.MeasureType.Power;
            if (id == SpecTypeId.ElectricalPowerDensity) return Obtevia.Units.MeasureType.PowerDensity;
            if (id == SpecTypeId.ElectricalTemperature) return Obtevia.Units.MeasureType.Temperature;
            if (id == SpecTypeId.ElectricalTemperatureDifference) return Obtevia.Units.MeasureType.Temperature;
            if (id == SpecTypeId.Energy) return Obtevia.Units.MeasureType.Energy;
            // Factor and Number both give Factor. Only Number is used in MeasureTypes() to pick
            // the Factor default.
            if (id == SpecTypeId.Factor) return Obtevia.Units.MeasureType.Factor;
            if (id == SpecTypeId.Flow) return Obtevia.Units.MeasureType.Flow;
            if (id == SpecTypeId.Force) return Obtevia.Units.MeasureType.Force;
            if (id == SpecTypeId.HeatGain) return Obtevia.Units.MeasureType.Power;
            if (id == SpecTypeId.HeatingLoad) return Obtevia.Units.MeasureType.Power;
            if (id == SpecTypeId.HeatingLoadDividedByArea) return Obtevia.Units.MeasureType.PowerDensity;
            if (id == SpecTypeId.HeatTransferCoefficient) return Obtevia.Units.MeasureType.ThermalTransmittance;
            if (id == SpecTypeId.HvacDensity) return Obtevia.Units.MeasureType.Density;
            if (id == SpecTypeId.HvacEnergy) return Obtevia.Units.MeasureType.Energy;
            // The friction specs give Pressure, while HvacPressure, PipingPressure and Stress give
            // PressureStress. Keep these two groups apart, because CreateDefaultUnits sets a
            // separate default for each.
            if (id == SpecTypeId.HvacFriction) return Obtevia.Units.MeasureType.Pressure;
            // MassFlowRate has no entry in MeasureTypes() either, so its default is never set from
            // the document.
            if (id == SpecTypeId.HvacMassPerTime) return Obtevia.Units.MeasureType.MassFlowRate;
            if (id == SpecTypeId.HvacPower) return Obtevia.Units.MeasureType.Power;
            if (id == SpecTypeId.HvacPowerDensity) return Obtevia.Units.MeasureType.PowerDensity;
            if (id == SpecTypeId.HvacPressure) return Obtevia.Units.MeasureType.PressureStress;
            // Slope has no entry in MeasureTypes(), so CreateDefaultUnits never sets a Slope
            // default from the document.
            if (id == SpecTypeId.HvacSlope) return Obtevia.Units.MeasureType.Slope;
            if (id == SpecTypeId.HvacTemperature) return Obtevia.Units.MeasureType.Temperature;
            if (id == SpecTypeId.HvacTemperatureDifference) return Obtevia.Units.MeasureType.Temperature;
            if (id == SpecTypeId.HvacVelocity) return Obtevia.Units.MeasureType.Speed;
            if (id == SpecTypeId.HvacViscosity) return Obtevia.Units.MeasureType.DynamicViscosity;
            if (id == SpecTypeId.Illuminance) return Obtevia.Units.MeasureType.IlluminanceExposure;
            if (id == SpecTypeId.IsothermalMoistureCapacity) return Obtevia.Units.MeasureType.MoistureCapacity;
            if (id == SpecTypeId.Length) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.LinearForce) return Obtevia.Units.MeasureType.LinearForce;
            if (id == SpecTypeId.LinearForceScale) return Obtevia.Units.MeasureType.LinearForce;
            if (id == SpecTypeId.LinearMoment) return Obtevia.Units.MeasureType.LinearMoment;
            if (id == SpecTypeId.LinearMomentScale) return Obtevia.Units.MeasureType.LinearMoment;
            if (id == SpecTypeId.LuminousFlux) return Obtevia.Units.MeasureType.LightFlux;
            if (id == SpecTypeId.LuminousIntensity) return Obtevia.Units.MeasureType.LightIntensity;
            if (id == SpecTypeId.Mass) return Obtevia.Units.MeasureType.Mass;
            if (id == SpecTypeId.MassDensity) return Obtevia.Units.MeasureType.Density;
            if (id == SpecTypeId.MassPerUnitArea) return Obtevia.Units.MeasureType.AreaMass;
            if (id == SpecTypeId.MassPerUnitLength) return Obtevia.Units.MeasureType.LinearMass;
            if (id == SpecTypeId.Moment) return Obtevia.Units.MeasureType.Moment;
            if (id == SpecTypeId.MomentOfInertia) return Obtevia.Units.MeasureType.InertiaMoment;
            if (id == SpecTypeId.Number) return Obtevia.Units.MeasureType.Factor;
            if (id == SpecTypeId.Period) return Obtevia.Units.MeasureType.Time;
            if (id == SpecTypeId.PipeDimension) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.PipeInsulationThickness) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.PipeSize) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.PipingDensity) return Obtevia.Units.MeasureType.Density;
            if (id == SpecTypeId.PipingFriction) return Obtevia.Units.MeasureType.Pressure;
            if (id == SpecTypeId.PipingMass) return Obtevia.Units.MeasureType.Mass;
            if (id == SpecTypeId.PipingMassPerTime) return Obtevia.Units.MeasureType.MassFlowRate;
            if (id == SpecTypeId.PipingPressure) return Obtevia.Units.MeasureType.PressureStress;
            if (id == SpecTypeId.PipingSlope) return Obtevia.Units.MeasureType.Slope;
            if (id == SpecTypeId.PipingTemperature) return Obtevia.Units.MeasureType.Temperature;
            if (id == SpecTypeId.PipingTemperatureDifference) return Obtevia.Units.MeasureType.Temperature;
            if (id == SpecTypeId.PipingVelocity) return Obtevia.Units.MeasureType.Speed;
            if (id == SpecTypeId.PipingViscosity) return Obtevia.Units.MeasureType.DynamicViscosity;
            if (id == SpecTypeId.PipingVolume) return Obtevia.Units.MeasureType.Volume;
            // Pulsation is grouped with AngularSpeed, whose default comes from the AngularSpeed
            // spec.
            if (id == SpecTypeId.Pulsation) return Obtevia.Units.MeasureType.AngularSpeed;
            if (id == SpecTypeId.ReinforcementArea) return Obtevia.Units.MeasureType.Area;
            if (id == SpecTypeId.ReinforcementCover) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.ReinforcementLength) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.ReinforcementSpacing) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.ReinforcementVolume) return Obtevia.Units.MeasureType.Volume;
            if (id == SpecTypeId.Rotation) return Obtevia.Units.MeasureType.Angle;
            if (id == SpecTypeId.RotationAngle) return Obtevia.Units.MeasureType.Angle;
            if (id == SpecTypeId.SectionArea) return Obtevia.Units.MeasureType.Area;
            if (id == SpecTypeId.SectionDimension) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.SectionModulus) return Obtevia.Units.MeasureType.SectionModulus;
            // SectionProperty is mapped to Length here. It does not go to SectionModulus or
            // InertiaMoment.
            if (id == SpecTypeId.SectionProperty) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.SheetLength) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.SiteAngle) return Obtevia.Units.MeasureType.Angle;
            if (id == SpecTypeId.Slope) return Obtevia.Units.MeasureType.Slope;
            if (id == SpecTypeId.SpecificHeat) return Obtevia.Units.MeasureType.SpecificHeat;
            if (id == SpecTypeId.SpecificHeatOfVaporization) return Obtevia.Units.MeasureType.EnergyPerMass;
            if (id == SpecTypeId.Speed) return Obtevia.Units.MeasureType.Speed;
            if (id == SpecTypeId.Stationing) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.Stress) return Obtevia.Units.MeasureType.PressureStress;
            // StructuralFrequency shares ElectricalFrequency, the only frequency measure type used
            // in this file.
            if (id == SpecTypeId.StructuralFrequency) return Obtevia.Units.MeasureType.ElectricalFrequency;
            if (id == SpecTypeId.StructuralVelocity) return Obtevia.Units.MeasureType.Speed;
            if (id == SpecTypeId.ThermalConductivity) return Obtevia.Units.MeasureType.ThermalConductivity;
            if (id == SpecTypeId.ThermalExpansionCoefficient) return Obtevia.Units.MeasureType.ThermalExpansion;
            if (id == SpecTypeId.ThermalResistance) return Obtevia.Units.MeasureType.ThermalResistance;
            if (id == SpecTypeId.Time) return Obtevia.Units.MeasureType.Time;
            // UnitWeight and Weight give Force. Their values are therefore read against the Force
            // default, which comes from the Force spec's display unit.
            if (id == SpecTypeId.UnitWeight) return Obtevia.Units.MeasureType.Force;
            if (id == SpecTypeId.Volume) return Obtevia.Units.MeasureType.Volume;
            if (id == SpecTypeId.WarpingConstant) return Obtevia.Units.MeasureType.WarpingConstant;
            if (id == SpecTypeId.Wattage) return Obtevia.Units.MeasureType.Power;
            if (id == SpecTypeId.Weight) return Obtevia.Units.MeasureType.Force;
            if (id == SpecTypeId.WireDiameter) return Obtevia.Units.MeasureType.Length;
            // Any spec not listed above, including specs without a physical unit, ends here as
            // null.
            return null;
        }

        /// <summary>
        /// Wraps the unit id's UnitName in an exporter Unit. Ids not listed in ToUnitName yield
        /// UnitName.Null rather than an exception or a null reference. This Null name is what the
        /// IsNull check in CreateDefaultUnits filters out.
        /// </summary>
        public static Obtevia.Units.Unit ToUnit(this ForgeTypeId unitTypeId)
        {
            return new Obtevia.Units.Unit(unitTypeId.ToUnitName());
        }

        /// <summary>
        /// Maps a unit id to the exporter's unit name, and gives UnitName.Null for anything not
        /// listed. The mapping is many-to-one wherever the exporter has no separate display format.
        /// So converting a unit name back to a Revit unit id is not well defined for Feet, Meters,
        /// Degrees or RevolutionsPerSecond.
        /// </summary>
        static Obtevia.Units.UnitName ToUnitName(this ForgeTypeId id)
        {
            // Each test compares one distinct unit id and returns on the first match, so the line
            // order does not change any result.
            if (id == UnitTypeId.Acres) return Obtevia.Units.UnitName.Acres;
            if (id == UnitTypeId.Amperes) return Obtevia.Units.UnitName.Amperes;
            if (id == UnitTypeId.Atmospheres) return Obtevia.Units.UnitName.Atmospheres;
            if (id == UnitTypeId.Bars) return Obtevia.Units.UnitName.Bars;
            if (id == UnitTypeId.BritishThermalUnits) return Obtevia.Units.UnitName.BritishThermalUnits;
            if (id == UnitTypeId.BritishThermalUnitsPerDegreeFahrenheit) return Obtevia.Units.UnitName.BritishThermalUnitsPerDegreeFahrenheit;
            if (id == UnitTypeId.BritishThermalUnitsPerHour) return Obtevia.Units.UnitName.BritishThermalUnitsPerHour;
            if (id == UnitTypeId.BritishThermalUnitsPerHourCubicFoot) return Obtevia.Units.UnitName.BritishThermalUnitsPerHourCubicFoot;
            if (id == UnitTypeId.BritishThermalUnitsPerHourFootDegreeFahrenheit) return Obtevia.Units.UnitName.BritishThermalUnitsPerHourFootDegreeFahrenheit;
            if (id == UnitTypeId.BritishThermalUnitsPerHourSquareFoot) return Obtevia.Units.UnitName.BritishThermalUnitsPerHourSquareFoot;
            if (id == UnitTypeId.BritishThermalUnitsPerHourSquareFootDegreeFahrenheit) return Obtevia.Units.UnitName.BritishThermalUnitsPerHourSquareFootDegreeFahrenheit;
            if (id == UnitTypeId.BritishThermalUnitsPerPound) return Obtevia.Units.UnitName.BritishThermalUnitsPerPound;
            if (id == UnitTypeId.BritishThermalUnitsPerPoundDegreeFahrenheit) return Obtevia.Units.UnitName.BritishThermalUnitsPerPoundDegreeFahrenheit;
            if (id == UnitTypeId.BritishThermalUnitsPerSecond) return Obtevia.Units.UnitName.BritishThermalUnitsPerSecond;
            if (id == UnitTypeId.BritishThermalUnitsPerSquareFootDegreeFahrenheit) return Obtevia.Units.UnitName.BritishThermalUnitsPerSquareFootDegreeFahrenheit;
            if (id == UnitTypeId.Calories) return Obtevia.Units.UnitName.Calories;
            if (id == UnitTypeId.CaloriesPerSecond) return Obtevia.Units.UnitName.CaloriesPerSecond;
            if (id == UnitTypeId.Candelas) return Obtevia.Units.UnitName.Candelas;
            if (id == UnitTypeId.CandelasPerSquareFoot) return Obtevia.Units.UnitName.CandelasPerSquareFoot;
            if (id == UnitTypeId.CandelasPerSquareMeter) return Obtevia.Units.UnitName.CandelasPerSquareMeter;
            if (id == UnitTypeId.Celsius) return Obtevia.Units.UnitName.Celsius;
            if (id == UnitTypeId.Centimeters) return Obtevia.Units.UnitName.Centimeters;
            if (id == UnitTypeId.CentimetersPerMinute) return Obtevia.Units.UnitName.CentimetersPerMinute;
            if (id == UnitTypeId.CentimetersToTheFourthPower) return Obtevia.Units.UnitName.CentimetersToTheFourthPower;
            if (id == UnitTypeId.CentimetersToTheSixthPower) return Obtevia.Units.UnitName.CentimetersToTheSixthPower;
            if (id == UnitTypeId.Centipoises) return Obtevia.Units.UnitName.Centipoises;
            if (id == UnitTypeId.CubicCentimeters) return Obtevia.Units.UnitName.CubicCentimeters;
            if (id == UnitTypeId.CubicFeet) return Obtevia.Units.UnitName.CubicFeet;
            if (id == UnitTypeId.CubicFeetPerHour) return Obtevia.Units.UnitName.CubicFeetPerHour;
            if (id == UnitTypeId.CubicFeetPerKip) return Obtevia.Units.UnitName.CubicFeetPerKip;
            if (id == UnitTypeId.CubicFeetPerMinute) return Obtevia.Units.UnitName.CubicFeetPerMinute;
            if (id == UnitTypeId.CubicFeetPerMinuteCubicFoot) return Obtevia.Units.UnitName.CubicFeetPerMinuteCubicFoot;
            if (id == UnitTypeId.CubicFeetPerMinutePerBritishThermalUnitPerHour) return Obtevia.Units.UnitName.CubicFeetPerMinutePerBritishThermalUnitPerHour;
            if (id == UnitTypeId.CubicFeetPerMinuteSquareFoot) return Obtevia.Units.UnitName.CubicFeetPerMinuteSquareFoot;
            if (id == UnitTypeId.CubicFeetPerMinuteTonOfRefrigeration) return Obtevia.Units.UnitName.CubicFeetPerMinuteTonOfRefrigeration;
            if (id == UnitTypeId.CubicFeetPerPoundMass) return Obtevia.Units.UnitName.CubicFeetPerPoundMass;
            if (id == UnitTypeId.CubicInches) return Obtevia.Units.UnitName.CubicInches;
            if (id == UnitTypeId.CubicMeters) return Obtevia.Units.UnitName.CubicMeters;
            if (id == UnitTypeId.CubicMetersPerHour) return Obtevia.Units.UnitName.CubicMetersPerHour;
            if (id == UnitTypeId.CubicMetersPerHourCubicMeter) return Obtevia.Units.UnitName.CubicMetersPerHourCubicMeter;
            if (id == UnitTypeId.CubicMetersPerHourSquareMeter) return Obtevia.Units.UnitName.CubicMetersPerHourSquareMeter;
            if (id == UnitTypeId.CubicMetersPerKilogram) return Obtevia.Units.UnitName.CubicMetersPerKilogram;
            if (id == UnitTypeId.CubicMetersPerKilonewton) return Obtevia.Units.UnitName.CubicMetersPerKilonewton;
            if (id == UnitTypeId.CubicMetersPerSecond) return Obtevia.Units.UnitName.CubicMetersPerSecond;
            if (id == UnitTypeId.CubicMetersPerWattSecond) return Obtevia.Units.UnitName.CubicMetersPerWattSecond;
            if (id == UnitTypeId.CubicMillimeters) return Obtevia.Units.UnitName.CubicMillimeters;
            if (id == UnitTypeId.CubicYards) return Obtevia.Units.UnitName.CubicYards;
            if (id == UnitTypeId.Currency) return Obtevia.Units.UnitName.Currency;
            if (id == UnitTypeId.CurrencyPerSquareMeter) return Obtevia.Units.UnitName.CurrencyPerSquareMeter;
            if (id == UnitTypeId.CurrencyPerWatt) return Obtevia.Units.UnitName.CurrencyPerWatt;
            if (id == UnitTypeId.CurrencyPerWattHour) return Obtevia.Units.UnitName.CurrencyPerWattHour;
            // CyclesPerSecond and RevolutionsPerSecond both give RevolutionsPerSecond. Treating
            // them as one name assumes one cycle equals one revolution, so values are not
            // rescaled.
            if (id == UnitTypeId.CyclesPerSecond) return Obtevia.Units.UnitName.RevolutionsPerSecond;
            if (id == UnitTypeId.Decimeters) return Obtevia.Units.UnitName.Decimeters;
            if (id == UnitTypeId.Degrees) return Obtevia.Units.UnitName.Degrees;
            if (id == UnitTypeId.DegreesMinutes) return Obtevia.Units.UnitName.DegreesMinutes;
            if (id == UnitTypeId.DekanewtonMeters) return Obtevia.Units.UnitName.DekanewtonMeters;
            if (id == UnitTypeId.DekanewtonMetersPerMeter) return Obtevia.Units.UnitName.DekanewtonMetersPerMeter;
            if (id == UnitTypeId.Dekanewtons) return Obtevia.Units.UnitName.Dekanewtons;
            if (id == UnitTypeId.DekanewtonsPerMeter) return Obtevia.Units.UnitName.DekanewtonsPerMeter;
            if (id == UnitTypeId.DekanewtonsPerSquareMeter) return Obtevia.Units.UnitName.DekanewtonsPerSquareMeter;
            if (id == UnitTypeId.Fahrenheit) return Obtevia.Units.UnitName.Fahrenheit;
            if (id == UnitTypeId.Feet) return Obtevia.Units.UnitName.Feet;
            // Feet-and-fractional-inches is a display format for feet, so it gives Feet. The
            // number is still in feet; only the formatting is lost.
            if (id == UnitTypeId.FeetFractionalInches) return Obtevia.Units.UnitName.Feet;
            if (id == UnitTypeId.FeetOfWater39_2DegreesFahrenheit) return Obtevia.Units.UnitName.FeetOfWater39_2DegreesFahrenheit;
            if (id == UnitTypeId.FeetOfWater39_2DegreesFahrenheitPer100Feet) return Obtevia.Units.UnitName.FeetOfWater39_2DegreesFahrenheitPer100Feet;
            if (id == UnitTypeId.FeetPerKip) return Obtevia.Units.UnitName.FeetPerKip;
            if (id == UnitTypeId.FeetPerMinute) return Obtevia.Units.UnitName.FeetPerMinute;
            if (id == UnitTypeId.FeetPerSecond) return Obtevia.Units.UnitName.FeetPerSecond;
            if (id == UnitTypeId.FeetPerSecondSquared) return Obtevia.Units.UnitName.FeetPerSecondSquared;
            if (id == UnitTypeId.FeetToTheFourthPower) return Obtevia.Units.UnitName.FeetToTheFourthPower;
            if (id == UnitTypeId.FeetToTheSixthPower) return Obtevia.Units.UnitName.FeetToTheSixthPower;
            if (id == UnitTypeId.Footcandles) return Obtevia.Units.UnitName.Footcandles;
            if (id == UnitTypeId.Footlamberts) return Obtevia.Units.UnitName.Footlamberts;
            if (id == UnitTypeId.Gradians) return Obtevia.Units.UnitName.Gradians;
            if (id == UnitTypeId.GrainsPerHourSquareFootInchMercury) return Obtevia.Units.UnitName.GrainsPerHourSquareFootInchMercury;
            if (id == UnitTypeId.Hectares) return Obtevia.Units.UnitName.Hectares;
            if (id == UnitTypeId.Hertz) return Obtevia.Units.UnitName.Hertz;
            if (id == UnitTypeId.Horsepower) return Obtevia.Units.UnitName.Horsepower;
            if (id == UnitTypeId.Hours) return Obtevia.Units.UnitName.Hours;
            if (id == UnitTypeId.HourSquareFootDegreesFahrenheitPerBritishThermalUnit) return Obtevia.Units.UnitName.HourSquareFootDegreesFahrenheitPerBritishThermalUnit;
            if (id == UnitTypeId.Inches) return Obtevia.Units.UnitName.Inches;
            if (id == UnitTypeId.InchesOfMercury32DegreesFahrenheit) return Obtevia.Units.UnitName.InchesOfMercury32DegreesFahrenheit;
            if (id == UnitTypeId.InchesOfWater60DegreesFahrenheit) return Obtevia.Units.UnitName.InchesOfWater60DegreesFahrenheit;
            if (id == UnitTypeId.InchesOfWater60DegreesFahrenheitPer100Feet) return Obtevia.Units.UnitName.InchesOfWater60DegreesFahrenheitPer100Feet;
            if (id == UnitTypeId.InchesPerSecondSquared) return Obtevia.Units.UnitName.InchesPerSecondSquared;
            if (id == UnitTypeId.InchesToTheFourthPower) return Obtevia.Units.UnitName.InchesToTheFourthPower;
            if (id == UnitTypeId.InchesToTheSixthPower) return Obtevia.Units.UnitName.InchesToTheSixthPower;
            if (id == UnitTypeId.InverseDegreesCelsius) return Obtevia.Units.UnitName.InverseDegreesCelsius;
            if (id == UnitTypeId.InverseDegreesFahrenheit) return Obtevia.Units.UnitName.InverseDegreesFahrenheit;
            if (id == UnitTypeId.InverseKilonewtons) return Obtevia.Units.UnitName.InverseKilonewtons;
            if (id == UnitTypeId.InverseKips) return Obtevia.Units.UnitName.InverseKips;
            if (id == UnitTypeId.Joules) return Obtevia.Units.UnitName.Joules;
            if (id == UnitTypeId.JoulesPerGram) return Obtevia.Units.UnitName.JoulesPerGram;
            if (id == UnitTypeId.JoulesPerGramDegreeCelsius) return Obtevia.Units.UnitName.JoulesPerGramDegreeCelsius;
            if (id == UnitTypeId.JoulesPerKelvin) return Obtevia.Units.UnitName.JoulesPerKelvin;
            if (id == UnitTypeId.JoulesPerKilogramDegreeCelsius) return Obtevia.Units.UnitName.JoulesPerKilogramDegreeCelsius;
            if (id == UnitTypeId.JoulesPerSquareMeterKelvin) return Obtevia.Units.UnitName.JoulesPerSquareMeterKelvin;
            if (id == UnitTypeId.Kelvin) return Obtevia.Units.UnitName.Kelvin;
            if (id == UnitTypeId.Kiloamperes) return Obtevia.Units.UnitName.Kiloamperes;
            if (id == UnitTypeId.Kilocalories) return Obtevia.Units.UnitName.Kilocalories;
            if (id == UnitTypeId.KilocaloriesPerSecond) return Obtevia.Units.UnitName.KilocaloriesPerSecond;
            if (id == UnitTypeId.KilogramForceMeters) return Obtevia.Units.UnitName.KilogramForceMeters;
            if (id == UnitTypeId.KilogramForceMetersPerMeter) return Obtevia.Units.UnitName.KilogramForceMetersPerMeter;
            if (id == UnitTypeId.Kilograms) return Obtevia.Units.UnitName.Kilograms;
            if (id == UnitTypeId.KilogramsForce) return Obtevia.Units.UnitName.KilogramsForce;
            if (id == UnitTypeId.KilogramsForcePerMeter) return Obtevia.Units.UnitName.KilogramsForcePerMeter;
            if (id == UnitTypeId.KilogramsForcePerSquareMeter) return Obtevia.Units.UnitName.KilogramsForcePerSquareMeter;
            if (id == UnitTypeId.KilogramsPerCubicMeter) return Obtevia.Units.UnitName.KilogramsPerCubicMeter;
            if (id == UnitTypeId.KilogramsPerHour) return Obtevia.Units.UnitName.KilogramsPerHour;
            if (id == UnitTypeId.KilogramsPerKilogramKelvin) return Obtevia.Units.UnitName.KilogramsPerKilogramKelvin;
            if (id == UnitTypeId.KilogramsPerMeter) return Obtevia.Units.UnitName.KilogramsPerMeter;
            if (id == UnitTypeId.KilogramsPerMeterHour) return Obtevia.Units.UnitName.KilogramsPerMeterHour;
            if (id == UnitTypeId.KilogramsPerMeterSecond) return Obtevia.Units.UnitName.KilogramsPerMeterSecond;
            if (id == UnitTypeId.KilogramsPerMinute) return Obtevia.Units.UnitName.KilogramsPerMinute;
            if (id == UnitTypeId.KilogramsPerSecond) return Obtevia.Units.UnitName.KilogramsPerSecond;
            if (id == UnitTypeId.KilogramsPerSquareMeter) return Obtevia.Units.UnitName.KilogramsPerSquareMeter;
            if (id == UnitTypeId.Kilojoules) return Obtevia.Units.UnitName.Kilojoules;
            if (id == UnitTypeId.KilojoulesPerKelvin) return Obtevia.Units.UnitName.KilojoulesPerKelvin;
            if (id == UnitTypeId.KilojoulesPerSquareMeterKelvin) return Obtevia.Units.UnitName.KilojoulesPerSquareMeterKelvin;
            if (id == UnitTypeId.KilometersPerHour) return Obtevia.Units.UnitName.KilometersPerHour;
            if (id == UnitTypeId.KilometersPerSecondSquared) return Obtevia.Units.UnitName.KilometersPerSecondSquared;
            if (id == UnitTypeId.KilonewtonMeters) return Obtevia.Units.UnitName.KilonewtonMeters;
            if (id == UnitTypeId.KilonewtonMetersPerDegree) return Obtevia.Units.UnitName.KilonewtonMetersPerDegree;
            if (id == UnitTypeId.KilonewtonMetersPerDegreePerMeter) return Obtevia.Units.UnitName.KilonewtonMetersPerDegreePerMeter;
            if (id == UnitTypeId.KilonewtonMetersPerMeter) return Obtevia.Units.UnitName.KilonewtonMetersPerMeter;
            if (id == UnitTypeId.Kilonewtons) return Obtevia.Units.UnitName.Kilonewtons;
            if (id == UnitTypeId.KilonewtonsPerCubicMeter) return Obtevia.Units.UnitName.KilonewtonsPerCubicMeter;
            if (id == UnitTypeId.KilonewtonsPerMeter) return Obtevia.Units.UnitName.KilonewtonsPerMeter;
            if (id == UnitTypeId.KilonewtonsPerSquareCentimeter) return Obtevia.Units.UnitName.KilonewtonsPerSquareCentimeter;
            if (id == UnitTypeId.KilonewtonsPerSquareMeter) return Obtevia.Units.UnitName.KilonewtonsPerSquareMeter;
            if (id == UnitTypeId.KilonewtonsPerSquareMillimeter) return Obtevia.Units.UnitName.KilonewtonsPerSquareMillimeter;
            if (id == UnitTypeId.Kilopascals) return Obtevia.Units.UnitName.Kilopascals;
            if (id == UnitTypeId.KilovoltAmperes) return Obtevia.Units.UnitName.KilovoltAmperes;
            if (id == UnitTypeId.Kilovolts) return Obtevia.Units.UnitName.Kilovolts;
            if (id == UnitTypeId.KilowattHours) return Obtevia.Units.UnitName.KilowattHours;
            if (id == UnitTypeId.Kilowatts) return Obtevia.Units.UnitName.Kilowatts;
            if (id == UnitTypeId.KipFeet) return Obtevia.Units.UnitName.KipFeet;
            if (id == UnitTypeId.KipFeetPerDegree) return Obtevia.Units.UnitName.KipFeetPerDegree;
            if (id == UnitTypeId.KipFeetPerDegreePerFoot) return Obtevia.Units.UnitName.KipFeetPerDegreePerFoot;
            if (id == UnitTypeId.KipFeetPerFoot) return Obtevia.Units.UnitName.KipFeetPerFoot;
            if (id == UnitTypeId.Kips) return Obtevia.Units.UnitName.Kips;
            if (id == UnitTypeId.KipsPerCubicFoot) return Obtevia.Units.UnitName.KipsPerCubicFoot;
            if (id == UnitTypeId.KipsPerCubicInch) return Obtevia.Units.UnitName.KipsPerCubicInch;
            if (id == UnitTypeId.KipsPerFoot) return Obtevia.Units.UnitName.KipsPerFoot;
            if (id == UnitTypeId.KipsPerInch) return Obtevia.Units.UnitName.KipsPerInch;
            if (id == UnitTypeId.KipsPerSquareFoot) return Obtevia.Units.UnitName.KipsPerSquareFoot;
            if (id == UnitTypeId.KipsPerSquareInch) return Obtevia.Units.UnitName.KipsPerSquareInch;
            if (id == UnitTypeId.Liters) return Obtevia.Units.UnitName.Liters;
            if (id == UnitTypeId.LitersPerHour) return Obtevia.Units.UnitName.LitersPerHour;
            if (id == UnitTypeId.LitersPerMinute) return Obtevia.Units.UnitName.LitersPerMinute;
            if (id == UnitTypeId.LitersPerSecond) return Obtevia.Units.UnitName.LitersPerSecond;
            if (id == UnitTypeId.LitersPerSecondCubicMeter) return Obtevia.Units.UnitName.LitersPerSecondCubicMeter;
            if (id == UnitTypeId.LitersPerSecondKilowatt) return Obtevia.Units.UnitName.LitersPerSecondKilowatt;
            if (id == UnitTypeId.LitersPerSecondSquareMeter) return Obtevia.Units.UnitName.LitersPerSecondSquareMeter;
            if (id == UnitTypeId.Lumens) return Obtevia.Units.UnitName.Lumens;
            if (id == UnitTypeId.LumensPerWatt) return Obtevia.Units.UnitName.LumensPerWatt;
            if (id == UnitTypeId.Lux) return Obtevia.Units.UnitName.Lux;
            if (id == UnitTypeId.MeganewtonMeters) return Obtevia.Units.UnitName.MeganewtonMeters;
            if (id == UnitTypeId.MeganewtonMetersPerMeter) return Obtevia.Units.UnitName.MeganewtonMetersPerMeter;
            if (id == UnitTypeId.Meganewtons) return Obtevia.Units.UnitName.Meganewtons;
            if (id == UnitTypeId.MeganewtonsPerMeter) return Obtevia.Units.UnitName.MeganewtonsPerMeter;
            if (id == UnitTypeId.MeganewtonsPerSquareMeter) return Obtevia.Units.UnitName.MeganewtonsPerSquareMeter;
            if (id == UnitTypeId.Megapascals) return Obtevia.Units.UnitName.Megapascals;
            if (id == UnitTypeId.Meters) return Obtevia.Units.UnitName.Meters;
            // Meters-and-centimeters likewise gives plain Meters.
            if (id == UnitTypeId.MetersCentimeters) return Obtevia.Units.UnitName.Meters;
            if (id == UnitTypeId.MetersOfWaterColumn) return Obtevia.Units.UnitName.MetersOfWaterColumn;
            if (id == UnitTypeId.MetersOfWaterColumnPerMeter) return Obtevia.Units.UnitName.MetersOfWaterColumnPerMeter;
            if (id == UnitTypeId.MetersPerKilonewton) return Obtevia.Units.UnitName.MetersPerKilonewton;
            if (id == UnitTypeId.MetersPerSecond) return Obtevia.Units.UnitName.MetersPerSecond;
            if (id == UnitTypeId.MetersPerSecondSquared) return Obtevia.Units.UnitName.MetersPerSecondSquared;
            if (id == UnitTypeId.MetersToTheFourthPower) return Obtevia.Units.UnitName.MetersToTheFourthPower;
            if (id == UnitTypeId.MetersToTheSixthPower) return Obtevia.Units.UnitName.MetersToTheSixthPower;
            if (id == UnitTypeId.MicroinchesPerInchDegreeFahrenheit) return Obtevia.Units.UnitName.MicroinchesPerInchDegreeFahrenheit;
            if (id == UnitTypeId.MicrometersPerMeterDegreeCelsius) return Obtevia.Units.UnitName.MicrometersPerMeterDegreeCelsius;
            if (id == UnitTypeId.MilesPerHour) return Obtevia.Units.UnitName.MilesPerHour;
            if (id == UnitTypeId.MilesPerSecondSquared) return Obtevia.Units.UnitName.MilesPerSecondSquared;
            if (id == UnitTypeId.Milliamperes) return Obtevia.Units.UnitName.Milliamperes;
            if (id == UnitTypeId.Millimeters) return Obtevia.Units.UnitName.Millimeters;
            if (id == UnitTypeId.MillimetersOfMercury) return Obtevia.Units.UnitName.MillimetersOfMercury;
            if (id == UnitTypeId.MillimetersOfWaterColumn) return Obtevia.Units.UnitName.MillimetersOfWaterColumn;
            if (id == UnitTypeId.MillimetersOfWaterColumnPerMeter) return Obtevia.Units.UnitName.MillimetersOfWaterColumnPerMeter;
            if (id == UnitTypeId.MillimetersToTheFourthPower) return Obtevia.Units.UnitName.MillimetersToTheFourthPower;
            if (id == UnitTypeId.MillimetersToTheSixthPower) return Obtevia.Units.UnitName.MillimetersToTheSixthPower;
            if (id == UnitTypeId.Milliseconds) return Obtevia.Units.UnitName.Milliseconds;
            if (id == UnitTypeId.Millivolts) return Obtevia.Units.UnitName.Millivolts;
            if (id == UnitTypeId.Minutes) return Obtevia.Units.UnitName.Minutes;
            if (id == UnitTypeId.NanogramsPerPascalSecondSquareMeter) return Obtevia.Units.UnitName.NanogramsPerPascalSecondSquareMeter;
            if (id == UnitTypeId.NewtonMeters) return Obtevia.Units.UnitName.NewtonMeters;
            if (id == UnitTypeId.NewtonMetersPerMeter) return Obtevia.Units.UnitName.NewtonMetersPerMeter;
            if (id == UnitTypeId.Newtons) return Obtevia.Units.UnitName.Newtons;
            if (id == UnitTypeId.NewtonSecondsPerSquareMeter) return Obtevia.Units.UnitName.NewtonSecondsPerSquareMeter;
            if (id == UnitTypeId.NewtonsPerMeter) return Obtevia.Units.UnitName.NewtonsPerMeter;
            if (id == UnitTypeId.NewtonsPerSquareMeter) return Obtevia.Units.UnitName.NewtonsPerSquareMeter;
            if (id == UnitTypeId.NewtonsPerSquareMillimeter) return Obtevia.Units.UnitName.NewtonsPerSquareMillimeter;
            if (id == UnitTypeId.OhmMeters) return Obtevia.Units.UnitName.OhmMeters;
            if (id == UnitTypeId.Pascals) return Obtevia.Units.UnitName.Pascals;
            if (id == UnitTypeId.PascalSeconds) return Obtevia.Units.UnitName.PascalSeconds;
            if (id == UnitTypeId.PascalsPerMeter) return Obtevia.Units.UnitName.PascalsPerMeter;
            if (id == UnitTypeId.Percentage) return Obtevia.Units.UnitName.Percentage;
            if (id == UnitTypeId.PerMille) return Obtevia.Units.UnitName.PerMille;
            if (id == UnitTypeId.Pi) return Obtevia.Units.UnitName.Pi;
            if (id == UnitTypeId.PoundForceFeet) return Obtevia.Units.UnitName.PoundForceFeet;
            if (id == UnitTypeId.PoundForceFeetPerFoot) return Obtevia.Units.UnitName.PoundForceFeetPerFoot;
            if (id == UnitTypeId.PoundForceSecondsPerSquareFoot) return Obtevia.Units.UnitName.PoundForceSecondsPerSquareFoot;
            if (id == UnitTypeId.PoundsForce) return Obtevia.Units.UnitName.PoundsForce;
            if (id == UnitTypeId.PoundsForcePerCubicFoot) return Obtevia.Units.UnitName.PoundsForcePerCubicFoot;
            if (id == UnitTypeId.PoundsForcePerFoot) return Obtevia.Units.UnitName.PoundsForcePerFoot;
            if (id == UnitTypeId.PoundsForcePerSquareFoot) return Obtevia.Units.UnitName.PoundsForcePerSquareFoot;
            if (id == UnitTypeId.PoundsForcePerSquareInch) return Obtevia.Units.UnitName.PoundsForcePerSquareInch;
            if (id == UnitTypeId.PoundsMass) return Obtevia.Units.UnitName.PoundsMass;
            if (id == UnitTypeId.PoundsMassPerCubicFoot) return Obtevia.Units.UnitName.PoundsMassPerCubicFoot;
            if (id == UnitTypeId.PoundsMassPerCubicInch) return Obtevia.Units.UnitName.PoundsMassPerCubicInch;
            if (id == UnitTypeId.PoundsMassPerFoot) return Obtevia.Units.UnitName.PoundsMassPerFoot;
            if (id == UnitTypeId.PoundsMassPerFootHour) return Obtevia.Units.UnitName.PoundsMassPerFootHour;
            if (id == UnitTypeId.PoundsMassPerFootSecond) return Obtevia.Units.UnitName.PoundsMassPerFootSecond;
            if (id == UnitTypeId.PoundsMassPerHour) return Obtevia.Units.UnitName.PoundsMassPerHour;
            if (id == UnitTypeId.PoundsMassPerMinute) return Obtevia.Units.UnitName.PoundsMassPerMinute;
            if (id == UnitTypeId.PoundsMassPerPoundDegreeFahrenheit) return Obtevia.Units.UnitName.PoundsMassPerPoundDegreeFahrenheit;
            if (id == UnitTypeId.PoundsMassPerSecond) return Obtevia.Units.UnitName.PoundsMassPerSecond;
            if (id == UnitTypeId.PoundsMassPerSquareFoot) return Obtevia.Units.UnitName.PoundsMassPerSquareFoot;
            if (id == UnitTypeId.Radians) return Obtevia.Units.UnitName.Radians;
            if (id == UnitTypeId.RadiansPerSecond) return Obtevia.Units.UnitName.RadiansPerSecond;
            if (id == UnitTypeId.Rankine) return Obtevia.Units.UnitName.Rankine;
            if (id == UnitTypeId.RevolutionsPerMinute) return Obtevia.Units.UnitName.RevolutionsPerMinute;
            if (id == UnitTypeId.RevolutionsPerSecond) return Obtevia.Units.UnitName.RevolutionsPerSecond;
            if (id == UnitTypeId.Seconds) return Obtevia.Units.UnitName.Seconds;
            // SlopeDegrees gives Degrees, the same name as an angle in degrees. A slope shown in
            // degrees is therefore not told apart from an angle.
            if (id == UnitTypeId.SlopeDegrees) return Obtevia.Units.UnitName.Degrees;
            if (id == UnitTypeId.SquareCentimeters) return Obtevia.Units.UnitName.SquareCentimeters;
            if (id == UnitTypeId.SquareCentimetersPerMeter) return Obtevia.Units.UnitName.SquareCentimetersPerMeter;
            if (id == UnitTypeId.SquareFeet) return Obtevia.Units.UnitName.SquareFeet;
            if (id == UnitTypeId.SquareFeetPer1000BritishThermalUnitsPerHour) return Obtevia.Units.UnitName.SquareFeetPer1000BritishThermalUnitsPerHour;
            if (id == UnitTypeId.SquareFeetPerFoot) return Obtevia.Units.UnitName.SquareFeetPerFoot;
            if (id == UnitTypeId.SquareFeetPerKip) return Obtevia.Units.UnitName.SquareFeetPerKip;
            if (id == UnitTypeId.SquareFeetPerSecond) return Obtevia.Units.UnitName.SquareFeetPerSecond;
            if (id == UnitTypeId.SquareFeetPerTonOfRefrigeration) return Obtevia.Units.UnitName.SquareFeetPerTonOfRefrigeration;
            if (id == UnitTypeId.SquareInches) return Obtevia.Units.UnitName.SquareInches;
            if (id == UnitTypeId.SquareInchesPerFoot) return Obtevia.Units.UnitName.SquareInchesPerFoot;
            if (id == UnitTypeId.SquareMeterKelvinsPerWatt) return Obtevia.Units.UnitName.SquareMeterKelvinsPerWatt;
            if (id == UnitTypeId.SquareMeters) return Obtevia.Units.UnitName.SquareMeters;
            if (id == UnitTypeId.SquareMetersPerKilonewton) return Obtevia.Units.UnitName.SquareMetersPerKilonewton;
            if (id == UnitTypeId.SquareMetersPerKilowatt) return Obtevia.Units.UnitName.SquareMetersPerKilowatt;
            if (id == UnitTypeId.SquareMetersPerMeter) return Obtevia.Units.UnitName.SquareMetersPerMeter;
            if (id == UnitTypeId.SquareMetersPerSecond) return Obtevia.Units.UnitName.SquareMetersPerSecond;
            if (id == UnitTypeId.SquareMillimeters) return Obtevia.Units.UnitName.SquareMillimeters;
            if (id == UnitTypeId.SquareMillimetersPerMeter) return Obtevia.Units.UnitName.SquareMillimetersPerMeter;
            // The stationing formats give plain lengths. Survey-foot stationing gives Feet, not
            // UsSurveyFeet, so any difference between the two foot definitions is not kept for
            // stationing.
            if (id == UnitTypeId.StationingFeet) return Obtevia.Units.UnitName.Feet;
            if (id == UnitTypeId.StationingMeters) return Obtevia.Units.UnitName.Meters;
            if (id == UnitTypeId.StationingSurveyFeet) return Obtevia.Units.UnitName.Feet;
            if (id == UnitTypeId.Therms) return Obtevia.Units.UnitName.Therms;
            if (id == UnitTypeId.ThousandBritishThermalUnitsPerHour) return Obtevia.Units.UnitName.ThousandBritishThermalUnitsPerHour;
            if (id == UnitTypeId.TonneForceMeters) return Obtevia.Units.UnitName.TonneForceMeters;
            if (id == UnitTypeId.TonneForceMetersPerMeter) return Obtevia.Units.UnitName.TonneForceMetersPerMeter;
            if (id == UnitTypeId.Tonnes) return Obtevia.Units.UnitName.Tonnes;
            if (id == UnitTypeId.TonnesForce) return Obtevia.Units.UnitName.TonnesForce;
            if (id == UnitTypeId.TonnesForcePerMeter) return Obtevia.Units.UnitName.TonnesForcePerMeter;
            if (id == UnitTypeId.TonnesForcePerSquareMeter) return Obtevia.Units.UnitName.TonnesForcePerSquareMeter;
            if (id == UnitTypeId.TonsOfRefrigeration) return Obtevia.Units.UnitName.TonsOfRefrigeration;
            if (id == UnitTypeId.UsGallons) return Obtevia.Units.UnitName.UsGallons;
            if (id == UnitTypeId.UsGallonsPerHour) return Obtevia.Units.UnitName.UsGallonsPerHour;
            if (id == UnitTypeId.UsGallonsPerMinute) return Obtevia.Units.UnitName.UsGallonsPerMinute;
            // Plain UsSurveyFeet keeps its own name, unlike StationingSurveyFeet above.
            if (id == UnitTypeId.UsSurveyFeet) return Obtevia.Units.UnitName.UsSurveyFeet;
            if (id == UnitTypeId.UsTonnesForce) return Obtevia.Units.UnitName.UsTonnesForce;
            if (id == UnitTypeId.UsTonnesMass) return Obtevia.Units.UnitName.UsTonnesMass;
            if (id == UnitTypeId.VoltAmperes) return Obtevia.Units.UnitName.VoltAmperes;
            if (id == UnitTypeId.VoltAmperesPerSquareFoot) return Obtevia.Units.UnitName.VoltAmperesPerSquareFoot;
            if (id == UnitTypeId.VoltAmperesPerSquareMeter) return Obtevia.Units.UnitName.VoltAmperesPerSquareMeter;
            if (id == UnitTypeId.Volts) return Obtevia.Units.UnitName.Volts;
            if (id == UnitTypeId.Watts) return Obtevia.Units.UnitName.Watts;
            if (id == UnitTypeId.WattsPerCubicFoot) return Obtevia.Units.UnitName.WattsPerCubicFoot;
            if (id == UnitTypeId.WattsPerCubicFootPerMinute) return Obtevia.Units.UnitName.WattsPerCubicFootPerMinute;
            if (id == UnitTypeId.WattsPerCubicMeter) return Obtevia.Units.UnitName.WattsPerCubicMeter;
            if (id == UnitTypeId.WattsPerCubicMeterPerSecond) return Obtevia.Units.UnitName.WattsPerCubicMeterPerSecond;
            if (id == UnitTypeId.WattsPerFoot) return Obtevia.Units.UnitName.WattsPerFoot;
            if (id == UnitTypeId.WattsPerMeter) return Obtevia.Units.UnitName.WattsPerMeter;
            if (id == UnitTypeId.WattsPerMeterKelvin) return Obtevia.Units.UnitName.WattsPerMeterKelvin;
            if (id == UnitTypeId.WattsPerSquareFoot) return Obtevia.Units.UnitName.WattsPerSquareFoot;
            if (id == UnitTypeId.WattsPerSquareMeter) return Obtevia.Units.UnitName.WattsPerSquareMeter;
            if (id == UnitTypeId.WattsPerSquareMeterKelvin) return Obtevia.Units.UnitName.WattsPerSquareMeterKelvin;
            // Any other unit id, including units added to the platform after this table was
            // written, gives UnitName.Null. CreateDefaultUnits then leaves that measure type's
            // default unchanged.
            return Obtevia.Units.UnitName.Null;
        }
    }
}
