// Stand-in for the Revit API (Autodesk.Revit.DB): unit and spec identifiers, a document's display units and
// conversion from Revit's internal units (feet, square and cubic feet, radians, seconds, kilograms, kelvin).
// Only the members that the add-in calls. Each spec and unit has its own TypeId; conversion factors are given for
// the length, area, volume, angle, time, mass, temperature, ratio, frequency and currency units, and for the unit each
// spec is shown in by default (internal units are SI with feet for metres: 1 W is 1/0.3048² internal units).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    /// <summary>The identifier of a spec (a kind of quantity) or a unit, compared by its TypeId.</summary>
    public class ForgeTypeId : IEquatable<ForgeTypeId>
    {
        public ForgeTypeId() : this("")
        {
        }

        public ForgeTypeId(string typeId)
        {
            TypeId = typeId ?? "";
        }

        /// <summary>
        /// The stub builds TypeId as "spec:" or "unit:" plus the member name, while Revit's TypeId
        /// strings have another form, so text compared with real Revit identifiers will not match
        /// here.
        /// </summary>
        public string TypeId { get; }

        public bool Empty() => TypeId.Length == 0;

        public bool Equals(ForgeTypeId other) => other is not null && other.TypeId == TypeId;
        public override bool Equals(object obj) => Equals(obj as ForgeTypeId);
        public override int GetHashCode() => TypeId.GetHashCode();
        public override string ToString() => TypeId;

        public static bool operator ==(ForgeTypeId a, ForgeTypeId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ForgeTypeId a, ForgeTypeId b) => !(a == b);
    }

    /// <summary>Spec identifiers. A spec's default display unit is the one a new document shows it in.</summary>
    public static class SpecTypeId
    {
        private static readonly Dictionary<ForgeTypeId, ForgeTypeId> s_defaultUnits = new Dictionary<ForgeTypeId, ForgeTypeId>();

        private static ForgeTypeId Spec(string name, ForgeTypeId defaultUnit = null)
        {
            var id = new ForgeTypeId("spec:" + name);
            if (defaultUnit != null)
            {
                s_defaultUnits[id] = defaultUnit;
            }
            return id;
        }

        /// <summary>The unit a new document shows the spec in; null for specs that are not measured in units.</summary>
        internal static ForgeTypeId DefaultUnit(ForgeTypeId spec) => s_defaultUnits.TryGetValue(spec, out var unit) ? unit : null;

        public static class Boolean
        {
            public static ForgeTypeId YesNo { get; } = new ForgeTypeId("spec:Boolean.YesNo");
        }

        public static ForgeTypeId Acceleration { get; } = Spec("Acceleration", UnitTypeId.MetersPerSecondSquared);
        public static ForgeTypeId AirFlow { get; } = Spec("AirFlow", UnitTypeId.LitersPerSecond);
        public static ForgeTypeId Angle { get; } = Spec("Angle", UnitTypeId.Degrees);
        public static ForgeTypeId AngularSpeed { get; } = Spec("AngularSpeed", UnitTypeId.RevolutionsPerMinute);
        public static ForgeTypeId ApparentPower { get; } = Spec("ApparentPower", UnitTypeId.VoltAmperes);
        /// <summary>
        /// Specs made without a default unit, such as ApparentPowerDensity, HvacEnergy or
        /// HvacPowerDensity, make Units.GetFormatOptions throw in this stub, whereas Revit treats
        /// them as measurable and returns their format options.
        /// </summary>
        public static ForgeTypeId ApparentPowerDensity { get; } = Spec("ApparentPowerDensity");
        public static ForgeTypeId Area { get; } = Spec("Area", UnitTypeId.SquareMeters);
        public static ForgeTypeId AreaForce { get; } = Spec("AreaForce", UnitTypeId.KilonewtonsPerSquareMeter);
        public static ForgeTypeId BarDiameter { get; } = Spec("BarDiameter", UnitTypeId.Millimeters);
        public static ForgeTypeId CableTraySize { get; } = Spec("CableTraySize", UnitTypeId.Millimeters);
        public static ForgeTypeId ColorTemperature { get; } = Spec("ColorTemperature", UnitTypeId.Kelvin);
        public static ForgeTypeId ConduitSize { get; } = Spec("ConduitSize", UnitTypeId.Millimeters);
        public static ForgeTypeId CrackWidth { get; } = Spec("CrackWidth", UnitTypeId.Millimeters);
        public static ForgeTypeId CrossSection { get; } = Spec("CrossSection", UnitTypeId.SquareMillimeters);
        public static ForgeTypeId Currency { get; } = Spec("Currency", UnitTypeId.Currency);
        public static ForgeTypeId Current { get; } = Spec("Current", UnitTypeId.Amperes);
        public static ForgeTypeId DecimalSheetLength { get; } = Spec("DecimalSheetLength", UnitTypeId.Millimeters);
        public static ForgeTypeId Distance { get; } = Spec("Distance", UnitTypeId.Meters);
        public static ForgeTypeId DuctInsulationThickness { get; } = Spec("DuctInsulationThickness", UnitTypeId.Millimeters);
        public static ForgeTypeId DuctLiningThickness { get; } = Spec("DuctLiningThickness", UnitTypeId.Millimeters);
        public static ForgeTypeId DuctSize { get; } = Spec("DuctSize", UnitTypeId.Millimeters);
        public static ForgeTypeId Efficacy { get; } = Spec("Efficacy", UnitTypeId.LumensPerWatt);
        public static ForgeTypeId ElectricalFrequency { get; } = Spec("ElectricalFrequency", UnitTypeId.Hertz);
        public static ForgeTypeId ElectricalPotential { get; } = Spec("ElectricalPotential", UnitTypeId.Volts);
        public static ForgeTypeId ElectricalPower { get; } = Spec("ElectricalPower", UnitTypeId.Watts);
        public static ForgeTypeId ElectricalPowerDensity { get; } = Spec("ElectricalPowerDensity", UnitTypeId.WattsPerSquareMeter);
        public static ForgeTypeId ElectricalTemperature { get; } = Spec("ElectricalTemperature", UnitTypeId.Celsius);
        public static ForgeTypeId ElectricalTemperatureDifference { get; } = Spec("ElectricalTemperatureDifference", UnitTypeId.Kelvin);
        public static ForgeTypeId Energy { get; } = Spec("Energy", UnitTypeId.Joules);
        public static ForgeTypeId Factor { get; } = Spec("Factor");
        public static ForgeTypeId Flow { get; } = Spec("Flow", UnitTypeId.LitersPerSecond);
        public static ForgeTypeId Force { get; } = Spec("Force", UnitTypeId.Kilonewtons);
        public static ForgeTypeId HeatGain { get; } = Spec("HeatGain", UnitTypeId.Watts);
        public static ForgeTypeId HeatTransferCoefficient { get; } = Spec("HeatTransferCoefficient", UnitTypeId.WattsPerSquareMeterKelvin);
        public static ForgeTypeId HeatingLoad { get; } = Spec("HeatingLoad", UnitTypeId.Watts);
        public static ForgeTypeId HeatingLoadDividedByArea { get; } = Spec("HeatingLoadDividedByArea");
        public static ForgeTypeId HvacDensity { get; } = Spec("HvacDensity", UnitTypeId.KilogramsPerCubicMeter);
        public static ForgeTypeId HvacEnergy { get; } = Spec("HvacEnergy");
        public static ForgeTypeId HvacFriction { get; } = Spec("HvacFriction", UnitTypeId.PascalsPerMeter);
        public static ForgeTypeId HvacMassPerTime { get; } = Spec("HvacMassPerTime");
        public static ForgeTypeId HvacPower { get; } = Spec("HvacPower", UnitTypeId.Watts);
        public static ForgeTypeId HvacPowerDensity { get; } = Spec("HvacPowerDensity");
        public static ForgeTypeId HvacPressure { get; } = Spec("HvacPressure", UnitTypeId.Pascals);
        public static ForgeTypeId HvacSlope { get; } = Spec("HvacSlope", UnitTypeId.Percentage);
        public static ForgeTypeId HvacTemperature { get; } = Spec("HvacTemperature", UnitTypeId.Celsius);
        public static ForgeTypeId HvacTemperatureDifference { get; } = Spec("HvacTemperatureDifference", UnitTypeId.Kelvin);
        public static ForgeTypeId HvacVelocity { get; } = Spec("HvacVelocity", UnitTypeId.MetersPerSecond);
        public static ForgeTypeId HvacViscosity { get; } = Spec("HvacViscosity", UnitTypeId.PascalSeconds);
        public static ForgeTypeId Illuminance { get; } = Spec("Illuminance", UnitTypeId.Lux);
        public static ForgeTypeId IsothermalMoistureCapacity { get; } = Spec("IsothermalMoistureCapacity", UnitTypeId.CubicMetersPerKilogram);
        public static ForgeTypeId Length { get; } = Spec("Length", UnitTypeId.Millimeters);
        public static ForgeTypeId LinearForce { get; } = Spec("LinearForce", UnitTypeId.KilonewtonsPerMeter);
        public static ForgeTypeId LinearForceScale { get; } = Spec("LinearForceScale");
        public static ForgeTypeId LinearMoment { get; } = Spec("LinearMoment", UnitTypeId.KilonewtonMetersPerMeter);
        public static ForgeTypeId LinearMomentScale { get; } = Spec("LinearMomentScale");
        public static ForgeTypeId LuminousFlux { get; } = Spec("LuminousFlux", UnitTypeId.Lumens);
        public static ForgeTypeId LuminousIntensity { get; } = Spec("LuminousIntensity", UnitTypeId.Candelas);
        public static ForgeTypeId Mass { get; } = Spec("Mass", UnitTypeId.Kilograms);
        public static ForgeTypeId MassDensity { get; } = Spec("MassDensity", UnitTypeId.KilogramsPerCubicMeter);
        public static ForgeTypeId MassPerUnitArea { get; } = Spec("MassPerUnitArea", UnitTypeId.KilogramsPerSquareMeter);
        public static ForgeTypeId MassPerUnitLength { get; } = Spec("MassPerUnitLength", UnitTypeId.KilogramsPerMeter);
        public static ForgeTypeId Moment { get; } = Spec("Moment", UnitTypeId.KilonewtonMeters);
        public static ForgeTypeId MomentOfInertia { get; } = Spec("MomentOfInertia", UnitTypeId.CentimetersToTheFourthPower);
        /// <summary>
        /// Number's unit is UnitTypeId.General, which is internal in this stub, so code outside the
        /// assembly cannot name it, unlike Revit, where UnitTypeId.General is public.
        /// </summary>
        public static ForgeTypeId Number { get; } = Spec("Number", UnitTypeId.General);
        public static ForgeTypeId Period { get; } = Spec("Period", UnitTypeId.Seconds);
        public static ForgeTypeId PipeDimension { get; } = Spec("PipeDimension", UnitTypeId.Millimeters);
        public static ForgeTypeId PipeInsulationThickness { get; } = Spec("PipeInsulationThickness", UnitTypeId.Millimeters);
        public static ForgeTypeId PipeSize { get; } = Spec("PipeSize", UnitTypeId.Millimeters);
        public static ForgeTypeId PipingDensity { get; } = Spec("PipingDensity", UnitTypeId.KilogramsPerCubicMeter);
        public static ForgeTypeId PipingFriction { get; } = Spec("PipingFriction");
        public static ForgeTypeId PipingMass { get; } = Spec("PipingMass", UnitTypeId.Kilograms);
        public static ForgeTypeId PipingMassPerTime { get; } = Spec("PipingMassPerTime");
        public static ForgeTypeId PipingPressure { get; } = Spec("PipingPressure", UnitTypeId.Pascals);
        public static ForgeTypeId PipingSlope { get; } = Spec("PipingSlope", UnitTypeId.Percentage);
        public static ForgeTypeId PipingTemperature { get; } = Spec("PipingTemperature", UnitTypeId.Celsius);
        public static ForgeTypeId PipingTemperatureDifference { get; } = Spec("PipingTemperatureDifference", UnitTypeId.Kelvin);
        public static ForgeTypeId PipingVelocity { get; } = Spec("PipingVelocity", UnitTypeId.MetersPerSecond);
        public static ForgeTypeId PipingViscosity { get; } = Spec("PipingViscosity");
        public static ForgeTypeId PipingVolume { get; } = Spec("PipingVolume", UnitTypeId.Liters);
        public static ForgeTypeId Pulsation { get; } = Spec("Pulsation");
        public static ForgeTypeId ReinforcementArea { get; } = Spec("ReinforcementArea", UnitTypeId.SquareCentimeters);
        public static ForgeTypeId ReinforcementCover { get; } = Spec("ReinforcementCover", UnitTypeId.Millimeters);
        public static ForgeTypeId ReinforcementLength { get; } = Spec("ReinforcementLength", UnitTypeId.Millimeters);
        public static ForgeTypeId ReinforcementSpacing { get; } = Spec("ReinforcementSpacing", UnitTypeId.Millimeters);
        public static ForgeTypeId ReinforcementVolume { get; } = Spec("ReinforcementVolume", UnitTypeId.CubicCentimeters);
        public static ForgeTypeId Rotation { get; } = Spec("Rotation", UnitTypeId.Degrees);
        public static ForgeTypeId RotationAngle { get; } = Spec("RotationAngle", UnitTypeId.Degrees);
        public static ForgeTypeId SectionArea { get; } = Spec("SectionArea", UnitTypeId.SquareCentimeters);
        public static ForgeTypeId SectionDimension { get; } = Spec("SectionDimension", UnitTypeId.Centimeters);
        public static ForgeTypeId SectionModulus { get; } = Spec("SectionModulus", UnitTypeId.CubicCentimeters);
        public static ForgeTypeId SectionProperty { get; } = Spec("SectionProperty", UnitTypeId.Millimeters);
        public static ForgeTypeId SheetLength { get; } = Spec("SheetLength", UnitTypeId.Millimeters);
        public static ForgeTypeId SiteAngle { get; } = Spec("SiteAngle", UnitTypeId.Degrees);
        public static ForgeTypeId Slope { get; } = Spec("Slope", UnitTypeId.Percentage);
        public static ForgeTypeId SpecificHeat { get; } = Spec("SpecificHeat", UnitTypeId.JoulesPerKilogramDegreeCelsius);
        public static ForgeTypeId SpecificHeatOfVaporization { get; } = Spec("SpecificHeatOfVaporization", UnitTypeId.JoulesPerGram);
        public static ForgeTypeId Speed { get; } = Spec("Speed", UnitTypeId.KilometersPerHour);
        public static ForgeTypeId Stationing { get; } = Spec("Stationing", UnitTypeId.StationingMeters);
        public static ForgeTypeId Stress { get; } = Spec("Stress", UnitTypeId.Megapascals);
        public static ForgeTypeId StructuralFrequency { get; } = Spec("StructuralFrequency", UnitTypeId.Hertz);
        public static ForgeTypeId StructuralVelocity { get; } = Spec("StructuralVelocity", UnitTypeId.MetersPerSecond);
        public static ForgeTypeId ThermalConductivity { get; } = Spec("ThermalConductivity", UnitTypeId.WattsPerMeterKelvin);
        public static ForgeTypeId ThermalExpansionCoefficient { get; } = Spec("ThermalExpansionCoefficient", UnitTypeId.InverseDegreesCelsius);
        public static ForgeTypeId ThermalResistance { get; } = Spec("ThermalResistance", UnitTypeId.SquareMeterKelvinsPerWatt);
        public static ForgeTypeId Time { get; } = Spec("Time", UnitTypeId.Seconds);
        public static ForgeTypeId UnitWeight { get; } = Spec("UnitWeight", UnitTypeId.KilonewtonsPerCubicMeter);
        public static ForgeTypeId Volume { get; } = Spec("Volume", UnitTypeId.CubicMeters);
        public static ForgeTypeId WarpingConstant { get; } = Spec("WarpingConstant", UnitTypeId.CentimetersToTheSixthPower);
        public static ForgeTypeId Wattage { get; } = Spec("Wattage", UnitTypeId.Watts);
        public static ForgeTypeId Weight { get; } = Spec("Weight", UnitTypeId.Kilonewtons);
        public static ForgeTypeId WireDiameter { get; } = Spec("WireDiameter", UnitTypeId.Millimeters);
    }

    /// <summary>Unit identifiers, with the factor and offset that convert a value from internal units.</summary>
    public static class UnitTypeId
    {
        private static readonly Dictionary<ForgeTypeId, (double factor, double offset, string symbol)> s_conversions =
            new Dictionary<ForgeTypeId, (double, double, string)>();

        /// <summary>
        /// Units made through this overload, such as Atmospheres or Kilowatts, get no conversion,
        /// so UnitUtils.ConvertFromInternalUnits throws ArgumentException for them in this stub,
        /// whereas Revit converts any valid unit.
        /// </summary>
        private static ForgeTypeId Unit(string name)
        {
            return new ForgeTypeId("unit:" + name);
        }

        private static ForgeTypeId Unit(string name, double factor, double offset, string symbol)
        {
            var id = Unit(name);
            s_conversions[id] = (factor, offset, symbol);
            return id;
        }

        /// <summary>The conversion from internal units, if the stand-in knows it.</summary>
        internal static bool TryGetConversion(ForgeTypeId unit, out (double factor, double offset, string symbol) conversion) =>
            s_conversions.TryGetValue(unit, out conversion);

        /// <summary>Plain numbers shown as they are.</summary>
        internal static ForgeTypeId General { get; } = Unit("General", 1, 0, "");

        public static ForgeTypeId Acres { get; } = Unit("Acres", 2.295684113865932e-05, 0, "ac");
        public static ForgeTypeId Amperes { get; } = Unit("Amperes", 1, 0, "A");
        public static ForgeTypeId Atmospheres { get; } = Unit("Atmospheres");
        public static ForgeTypeId Bars { get; } = Unit("Bars");
        public static ForgeTypeId BritishThermalUnits { get; } = Unit("BritishThermalUnits");
        public static ForgeTypeId BritishThermalUnitsPerDegreeFahrenheit { get; } = Unit("BritishThermalUnitsPerDegreeFahrenheit");
        public static ForgeTypeId BritishThermalUnitsPerHour { get; } = Unit("BritishThermalUnitsPerHour");
        public static ForgeTypeId BritishThermalUnitsPerHourCubicFoot { get; } = Unit("BritishThermalUnitsPerHourCubicFoot");
        public static ForgeTypeId BritishThermalUnitsPerHourFootDegreeFahrenheit { get; } = Unit("BritishThermalUnitsPerHourFootDegreeFahrenheit");
        public static ForgeTypeId BritishThermalUnitsPerHourSquareFoot { get; } = Unit("BritishThermalUnitsPerHourSquareFoot");
        public static ForgeTypeId BritishThermalUnitsPerHourSquareFootDegreeFahrenheit { get; } = Unit("BritishThermalUnitsPerHourSquareFootDegreeFahrenheit");
        public static ForgeTypeId BritishThermalUnitsPerPound { get; } = Unit("BritishThermalUnitsPerPound");
        public static ForgeTypeId BritishThermalUnitsPerPoundDegreeFahrenheit { get; } = Unit("BritishThermalUnitsPerPoundDegreeFahrenheit");
        public static ForgeTypeId BritishThermalUnitsPerSecond { get; } = Unit("BritishThermalUnitsPerSecond");
        public static ForgeTypeId BritishThermalUnitsPerSquareFootDegreeFahrenheit { get; } = Unit("BritishThermalUnitsPerSquareFootDegreeFahrenheit");
        public static ForgeTypeId Calories { get; } = Unit("Calories");
        public static ForgeTypeId CaloriesPerSecond { get; } = Unit("CaloriesPerSecond");
        public static ForgeTypeId Candelas { get; } = Unit("Candelas", 1, 0, "cd");
        public static ForgeTypeId CandelasPerSquareFoot { get; } = Unit("CandelasPerSquareFoot");
        public static ForgeTypeId CandelasPerSquareMeter { get; } = Unit("CandelasPerSquareMeter");
        public static ForgeTypeId Celsius { get; } = Unit("Celsius", 1, -273.15, "°C");
        public static ForgeTypeId Centimeters { get; } = Unit("Centimeters", 30.48, 0, "cm");
        public static ForgeTypeId CentimetersPerMinute { get; } = Unit("CentimetersPerMinute");
        public static ForgeTypeId CentimetersToTheFourthPower { get; } = Unit("CentimetersToTheFourthPower", 863097.48412416, 0, "cm⁴");
        public static ForgeTypeId CentimetersToTheSixthPower { get; } = Unit("CentimetersToTheSixthPower", 801843800.914862, 0, "cm⁶");
        public static ForgeTypeId Centipoises { get; } = Unit("Centipoises");
        public static ForgeTypeId CubicCentimeters { get; } = Unit("CubicCentimeters", 28316.846592000005, 0, "cm³");
        public static ForgeTypeId CubicFeet { get; } = Unit("CubicFeet", 1, 0, "ft³");
        public static ForgeTypeId CubicFeetPerHour { get; } = Unit("CubicFeetPerHour");
        public static ForgeTypeId CubicFeetPerKip { get; } = Unit("CubicFeetPerKip");
        public static ForgeTypeId CubicFeetPerMinute { get; } = Unit("CubicFeetPerMinute");
        public static ForgeTypeId CubicFeetPerMinuteCubicFoot { get; } = Unit("CubicFeetPerMinuteCubicFoot");
        public static ForgeTypeId CubicFeetPerMinutePerBritishThermalUnitPerHour { get; } = Unit("CubicFeetPerMinutePerBritishThermalUnitPerHour");
        public static ForgeTypeId CubicFeetPerMinuteSquareFoot { get; } = Unit("CubicFeetPerMinuteSquareFoot");
        public static ForgeTypeId CubicFeetPerMinuteTonOfRefrigeration { get; } = Unit("CubicFeetPerMinuteTonOfRefrigeration");
        public static ForgeTypeId CubicFeetPerPoundMass { get; } = Unit("CubicFeetPerPoundMass");
        public static ForgeTypeId CubicInches { get; } = Unit("CubicInches", 1728, 0, "in³");
        public static ForgeTypeId CubicMeters { get; } = Unit("CubicMeters", 0.028316846592000004, 0, "m³");
        public static ForgeTypeId CubicMetersPerHour { get; } = Unit("CubicMetersPerHour");
        public static ForgeTypeId CubicMetersPerHourCubicMeter { get; } = Unit("CubicMetersPerHourCubicMeter");
        public static ForgeTypeId CubicMetersPerHourSquareMeter { get; } = Unit("CubicMetersPerHourSquareMeter");
        public static ForgeTypeId CubicMetersPerKilogram { get; } = Unit("CubicMetersPerKilogram", 0.028316846592000004, 0, "m³/kg");
        public static ForgeTypeId CubicMetersPerKilonewton { get; } = Unit("CubicMetersPerKilonewton");
        public static ForgeTypeId CubicMetersPerSecond { get; } = Unit("CubicMetersPerSecond");
        public static ForgeTypeId CubicMetersPerWattSecond { get; } = Unit("CubicMetersPerWattSecond");
        public static ForgeTypeId CubicMillimeters { get; } = Unit("CubicMillimeters", 28316846.592000004, 0, "mm³");
        public static ForgeTypeId CubicYards { get; } = Unit("CubicYards", 0.037037037037037035, 0, "yd³");
        public static ForgeTypeId Currency { get; } = Unit("Currency", 1, 0, "¤");
        public static ForgeTypeId CurrencyPerSquareMeter { get; } = Unit("CurrencyPerSquareMeter");
        public static ForgeTypeId CurrencyPerWatt { get; } = Unit("CurrencyPerWatt");
        public static ForgeTypeId CurrencyPerWattHour { get; } = Unit("CurrencyPerWattHour");
        public static ForgeTypeId CyclesPerSecond { get; } = Unit("CyclesPerSecond", 1, 0, "cps");
        public static ForgeTypeId Decimeters { get; } = Unit("Decimeters", 3.048, 0, "dm");
        public static ForgeTypeId Degrees { get; } = Unit("Degrees", 57.29577951308232, 0, "°");
        public static ForgeTypeId DegreesMinutes { get; } = Unit("DegreesMinutes", 57.29577951308232, 0, "°");
        public static ForgeTypeId DekanewtonMeters { get; } = Unit("DekanewtonMeters");
        public static ForgeTypeId DekanewtonMetersPerMeter { get; } = Unit("DekanewtonMetersPerMeter");
        public static ForgeTypeId Dekanewtons { get; } = Unit("Dekanewtons");
        public static ForgeTypeId DekanewtonsPerMeter { get; } = Unit("DekanewtonsPerMeter");
        public static ForgeTypeId DekanewtonsPerSquareMeter { get; } = Unit("DekanewtonsPerSquareMeter");
        public static ForgeTypeId Fahrenheit { get; } = Unit("Fahrenheit", 1.8, -459.67, "°F");
        public static ForgeTypeId Feet { get; } = Unit("Feet", 1, 0, "ft");
        public static ForgeTypeId FeetFractionalInches { get; } = Unit("FeetFractionalInches", 1, 0, "ft");
        public static ForgeTypeId FeetOfWater39_2DegreesFahrenheit { get; } = Unit("FeetOfWater39_2DegreesFahrenheit");
        public static ForgeTypeId FeetOfWater39_2DegreesFahrenheitPer100Feet { get; } = Unit("FeetOfWater39_2DegreesFahrenheitPer100Feet");
        public static ForgeTypeId FeetPerKip { get; } = Unit("FeetPerKip");
        public static ForgeTypeId FeetPerMinute { get; } = Unit("FeetPerMinute");
        public static ForgeTypeId FeetPerSecond { get; } = Unit("FeetPerSecond");
        public static ForgeTypeId FeetPerSecondSquared { get; } = Unit("FeetPerSecondSquared");
        public static ForgeTypeId FeetToTheFourthPower { get; } = Unit("FeetToTheFourthPower");
        public static ForgeTypeId FeetToTheSixthPower { get; } = Unit("FeetToTheSixthPower");
        public static ForgeTypeId Footcandles { get; } = Unit("Footcandles");
        public static ForgeTypeId Footlamberts { get; } = Unit("Footlamberts");
        public static ForgeTypeId Gradians { get; } = Unit("Gradians", 63.66197723675813, 0, "grad");
        public static ForgeTypeId GrainsPerHourSquareFootInchMercury { get; } = Unit("GrainsPerHourSquareFootInchMercury");
        public static ForgeTypeId Hectares { get; } = Unit("Hectares", 9.290304e-06, 0, "ha");
        public static ForgeTypeId Hertz { get; } = Unit("Hertz", 1, 0, "Hz");
        public static ForgeTypeId Horsepower { get; } = Unit("Horsepower");
        public static ForgeTypeId HourSquareFootDegreesFahrenheitPerBritishThermalUnit { get; } = Unit("HourSquareFootDegreesFahrenheitPerBritishThermalUnit");
        public static ForgeTypeId Hours { get; } = Unit("Hours", 0.0002777777777777778, 0, "h");
        public static ForgeTypeId Inches { get; } = Unit("Inches", 12, 0, "in");
        public static ForgeTypeId InchesOfMercury32DegreesFahrenheit { get; } = Unit("InchesOfMercury32DegreesFahrenheit");
        public static ForgeTypeId InchesOfWater60DegreesFahrenheit { get; } = Unit("InchesOfWater60DegreesFahrenheit");
        public static ForgeTypeId InchesOfWater60DegreesFahrenheitPer100Feet { get; } = Unit("InchesOfWater60DegreesFahrenheitPer100Feet");
        public static ForgeTypeId InchesPerSecondSquared { get; } = Unit("InchesPerSecondSquared");
        public static ForgeTypeId InchesToTheFourthPower { get; } = Unit("InchesToTheFourthPower");
        public static ForgeTypeId InchesToTheSixthPower { get; } = Unit("InchesToTheSixthPower");
        public static ForgeTypeId InverseDegreesCelsius { get; } = Unit("InverseDegreesCelsius", 1, 0, "1/°C");
        public static ForgeTypeId InverseDegreesFahrenheit { get; } = Unit("InverseDegreesFahrenheit");
        public static ForgeTypeId InverseKilonewtons { get; } = Unit("InverseKilonewtons");
        public static ForgeTypeId InverseKips { get; } = Unit("InverseKips");
        public static ForgeTypeId Joules { get; } = Unit("Joules", 0.09290304, 0, "J");
        public static ForgeTypeId JoulesPerGram { get; } = Unit("JoulesPerGram", 9.290304e-05, 0, "J/g");
        public static ForgeTypeId JoulesPerGramDegreeCelsius { get; } = Unit("JoulesPerGramDegreeCelsius");
        public static ForgeTypeId JoulesPerKelvin { get; } = Unit("JoulesPerKelvin");
        public static ForgeTypeId JoulesPerKilogramDegreeCelsius { get; } = Unit("JoulesPerKilogramDegreeCelsius", 0.09290304, 0, "J/(kg·°C)");
        public static ForgeTypeId JoulesPerSquareMeterKelvin { get; } = Unit("JoulesPerSquareMeterKelvin");
        public static ForgeTypeId Kelvin { get; } = Unit("Kelvin", 1, 0, "K");
        public static ForgeTypeId Kiloamperes { get; } = Unit("Kiloamperes");
        public static ForgeTypeId Kilocalories { get; } = Unit("Kilocalories");
        public static ForgeTypeId KilocaloriesPerSecond { get; } = Unit("KilocaloriesPerSecond");
        public static ForgeTypeId KilogramForceMeters { get; } = Unit("KilogramForceMeters");
        public static ForgeTypeId KilogramForceMetersPerMeter { get; } = Unit("KilogramForceMetersPerMeter");
        public static ForgeTypeId Kilograms { get; } = Unit("Kilograms", 1, 0, "kg");
        public static ForgeTypeId KilogramsForce { get; } = Unit("KilogramsForce");
        public static ForgeTypeId KilogramsForcePerMeter { get; } = Unit("KilogramsForcePerMeter");
        public static ForgeTypeId KilogramsForcePerSquareMeter { get; } = Unit("KilogramsForcePerSquareMeter");
        public static ForgeTypeId KilogramsPerCubicMeter { get; } = Unit("KilogramsPerCubicMeter", 35.314666721488585, 0, "kg/m³");
        public static ForgeTypeId KilogramsPerHour { get; } = Unit("KilogramsPerHour");
        public static ForgeTypeId KilogramsPerKilogramKelvin { get; } = Unit("KilogramsPerKilogramKelvin");
        public static ForgeTypeId KilogramsPerMeter { get; } = Unit("KilogramsPerMeter", 3.280839895013123, 0, "kg/m");
        public static ForgeTypeId KilogramsPerMeterHour { get; } = Unit("KilogramsPerMeterHour");
        public static ForgeTypeId KilogramsPerMeterSecond { get; } = Unit("KilogramsPerMeterSecond");
        public static ForgeTypeId KilogramsPerMinute { get; } = Unit("KilogramsPerMinute");
        public static ForgeTypeId KilogramsPerSecond { get; } = Unit("KilogramsPerSecond");
        public static ForgeTypeId KilogramsPerSquareMeter { get; } = Unit("KilogramsPerSquareMeter", 10.763910416709722, 0, "kg/m²");
        public static ForgeTypeId Kilojoules { get; } = Unit("Kilojoules");
        public static ForgeTypeId KilojoulesPerKelvin { get; } = Unit("KilojoulesPerKelvin");
        public static ForgeTypeId KilojoulesPerSquareMeterKelvin { get; } = Unit("KilojoulesPerSquareMeterKelvin");
        public static ForgeTypeId KilometersPerHour { get; } = Unit("KilometersPerHour", 1.09728, 0, "km/h");
        public static ForgeTypeId KilometersPerSecondSquared { get; } = Unit("KilometersPerSecondSquared");
        public static ForgeTypeId KilonewtonMeters { get; } = Unit("KilonewtonMeters", 9.290304e-05, 0, "kN·m");
        public static ForgeTypeId KilonewtonMetersPerDegree { get; } = Unit("KilonewtonMetersPerDegree");
        public static ForgeTypeId KilonewtonMetersPerDegreePerMeter { get; } = Unit("KilonewtonMetersPerDegreePerMeter");
        public static ForgeTypeId KilonewtonMetersPerMeter { get; } = Unit("KilonewtonMetersPerMeter", 0.00030480000000000004, 0, "kN·m/m");
        public static ForgeTypeId Kilonewtons { get; } = Unit("Kilonewtons", 0.00030480000000000004, 0, "kN");
        public static ForgeTypeId KilonewtonsPerCubicMeter { get; } = Unit("KilonewtonsPerCubicMeter", 0.010763910416709722, 0, "kN/m³");
        public static ForgeTypeId KilonewtonsPerMeter { get; } = Unit("KilonewtonsPerMeter", 0.001, 0, "kN/m");
        public static ForgeTypeId KilonewtonsPerSquareCentimeter { get; } = Unit("KilonewtonsPerSquareCentimeter");
        public static ForgeTypeId KilonewtonsPerSquareMeter { get; } = Unit("KilonewtonsPerSquareMeter", 0.003280839895013123, 0, "kN/m²");
        public static ForgeTypeId KilonewtonsPerSquareMillimeter { get; } = Unit("KilonewtonsPerSquareMillimeter");
        public static ForgeTypeId Kilopascals { get; } = Unit("Kilopascals");
        public static ForgeTypeId KilovoltAmperes { get; } = Unit("KilovoltAmperes");
        public static ForgeTypeId Kilovolts { get; } = Unit("Kilovolts");
        public static ForgeTypeId KilowattHours { get; } = Unit("KilowattHours");
        public static ForgeTypeId Kilowatts { get; } = Unit("Kilowatts");
        public static ForgeTypeId KipFeet { get; } = Unit("KipFeet");
        public static ForgeTypeId KipFeetPerDegree { get; } = Unit("KipFeetPerDegree");
        public static ForgeTypeId KipFeetPerDegreePerFoot { get; } = Unit("KipFeetPerDegreePerFoot");
        public static ForgeTypeId KipFeetPerFoot { get; } = Unit("KipFeetPerFoot");
        public static ForgeTypeId Kips { get; } = Unit("Kips");
        public static ForgeTypeId KipsPerCubicFoot { get; } = Unit("KipsPerCubicFoot");
        public static ForgeTypeId KipsPerCubicInch { get; } = Unit("KipsPerCubicInch");
        public static ForgeTypeId KipsPerFoot { get; } = Unit("KipsPerFoot");
        public static ForgeTypeId KipsPerInch { get; } = Unit("KipsPerInch");
        public static ForgeTypeId KipsPerSquareFoot { get; } = Unit("KipsPerSquareFoot");
        public static ForgeTypeId KipsPerSquareInch { get; } = Unit("KipsPerSquareInch");
        public static ForgeTypeId Liters { get; } = Unit("Liters", 28.316846592000005, 0, "L");
        public static ForgeTypeId LitersPerHour { get; } = Unit("LitersPerHour");
        public static ForgeTypeId LitersPerMinute { get; } = Unit("LitersPerMinute");
        public static ForgeTypeId LitersPerSecond { get; } = Unit("LitersPerSecond", 28.316846592000005, 0, "L/s");
        public static ForgeTypeId LitersPerSecondCubicMeter { get; } = Unit("LitersPerSecondCubicMeter");
        public static ForgeTypeId LitersPerSecondKilowatt { get; } = Unit("LitersPerSecondKilowatt");
        public static ForgeTypeId LitersPerSecondSquareMeter { get; } = Unit("LitersPerSecondSquareMeter");
        public static ForgeTypeId Lumens { get; } = Unit("Lumens", 1, 0, "lm");
        public static ForgeTypeId LumensPerWatt { get; } = Unit("LumensPerWatt", 10.763910416709722, 0, "lm/W");
        public static ForgeTypeId Lux { get; } = Unit("Lux", 10.763910416709722, 0, "lx");
        public static ForgeTypeId MeganewtonMeters { get; } = Unit("MeganewtonMeters");
        public static ForgeTypeId MeganewtonMetersPerMeter { get; } = Unit("MeganewtonMetersPerMeter");
        public static ForgeTypeId Meganewtons { get; } = Unit("Meganewtons");
        public static ForgeTypeId MeganewtonsPerMeter { get; } = Unit("MeganewtonsPerMeter");
        public static ForgeTypeId MeganewtonsPerSquareMeter { get; } = Unit("MeganewtonsPerSquareMeter");
        public static ForgeTypeId Megapascals { get; } = Unit("Megapascals", 3.280839895013123e-06, 0, "MPa");
        public static ForgeTypeId Meters { get; } = Unit("Meters", 0.3048, 0, "m");
        public static ForgeTypeId MetersCentimeters { get; } = Unit("MetersCentimeters", 0.3048, 0, "m");
        public static ForgeTypeId MetersOfWaterColumn { get; } = Unit("MetersOfWaterColumn");
        public static ForgeTypeId MetersOfWaterColumnPerMeter { get; } = Unit("MetersOfWaterColumnPerMeter");
        public static ForgeTypeId MetersPerKilonewton { get; } = Unit("MetersPerKilonewton");
        public static ForgeTypeId MetersPerSecond { get; } = Unit("MetersPerSecond", 0.3048, 0, "m/s");
        public static ForgeTypeId MetersPerSecondSquared { get; } = Unit("MetersPerSecondSquared", 0.3048, 0, "m/s²");
        public static ForgeTypeId MetersToTheFourthPower { get; } = Unit("MetersToTheFourthPower");
        public static ForgeTypeId MetersToTheSixthPower { get; } = Unit("MetersToTheSixthPower");
        public static ForgeTypeId MicroinchesPerInchDegreeFahrenheit { get; } = Unit("MicroinchesPerInchDegreeFahrenheit");
        public static ForgeTypeId MicrometersPerMeterDegreeCelsius { get; } = Unit("MicrometersPerMeterDegreeCelsius");
        public static ForgeTypeId MilesPerHour { get; } = Unit("MilesPerHour");
        public static ForgeTypeId MilesPerSecondSquared { get; } = Unit("MilesPerSecondSquared");
        public static ForgeTypeId Milliamperes { get; } = Unit("Milliamperes");
        public static ForgeTypeId Millimeters { get; } = Unit("Millimeters", 304.8, 0, "mm");
        public static ForgeTypeId MillimetersOfMercury { get; } = Unit("MillimetersOfMercury");
        public static ForgeTypeId MillimetersOfWaterColumn { get; } = Unit("MillimetersOfWaterColumn");
        public static ForgeTypeId MillimetersOfWaterColumnPerMeter { get; } = Unit("MillimetersOfWaterColumnPerMeter");
        public static ForgeTypeId MillimetersToTheFourthPower { get; } = Unit("MillimetersToTheFourthPower");
        public static ForgeTypeId MillimetersToTheSixthPower { get; } = Unit("MillimetersToTheSixthPower");
        public static ForgeTypeId Milliseconds { get; } = Unit("Milliseconds", 1000, 0, "ms");
        public static ForgeTypeId Millivolts { get; } = Unit("Millivolts");
        public static ForgeTypeId Minutes { get; } = Unit("Minutes", 0.016666666666666666, 0, "min");
        public static ForgeTypeId NanogramsPerPascalSecondSquareMeter { get; } = Unit("NanogramsPerPascalSecondSquareMeter");
        public static ForgeTypeId NewtonMeters { get; } = Unit("NewtonMeters");
        public static ForgeTypeId NewtonMetersPerMeter { get; } = Unit("NewtonMetersPerMeter");
        public static ForgeTypeId NewtonSecondsPerSquareMeter { get; } = Unit("NewtonSecondsPerSquareMeter");
        public static ForgeTypeId Newtons { get; } = Unit("Newtons");
        public static ForgeTypeId NewtonsPerMeter { get; } = Unit("NewtonsPerMeter");
        public static ForgeTypeId NewtonsPerSquareMeter { get; } = Unit("NewtonsPerSquareMeter");
        public static ForgeTypeId NewtonsPerSquareMillimeter { get; } = Unit("NewtonsPerSquareMillimeter");
        public static ForgeTypeId OhmMeters { get; } = Unit("OhmMeters");
        public static ForgeTypeId PascalSeconds { get; } = Unit("PascalSeconds", 3.280839895013123, 0, "Pa·s");
        public static ForgeTypeId Pascals { get; } = Unit("Pascals", 3.280839895013123, 0, "Pa");
        public static ForgeTypeId PascalsPerMeter { get; } = Unit("PascalsPerMeter", 10.763910416709722, 0, "Pa/m");
        public static ForgeTypeId PerMille { get; } = Unit("PerMille", 1000, 0, "‰");
        public static ForgeTypeId Percentage { get; } = Unit("Percentage", 100, 0, "%");
        public static ForgeTypeId Pi { get; } = Unit("Pi", 0.3183098861837907, 0, "π");
        public static ForgeTypeId PoundForceFeet { get; } = Unit("PoundForceFeet");
        public static ForgeTypeId PoundForceFeetPerFoot { get; } = Unit("PoundForceFeetPerFoot");
        public static ForgeTypeId PoundForceSecondsPerSquareFoot { get; } = Unit("PoundForceSecondsPerSquareFoot");
        public static ForgeTypeId PoundsForce { get; } = Unit("PoundsForce");
        public static ForgeTypeId PoundsForcePerCubicFoot { get; } = Unit("PoundsForcePerCubicFoot");
        public static ForgeTypeId PoundsForcePerFoot { get; } = Unit("PoundsForcePerFoot");
        public static ForgeTypeId PoundsForcePerSquareFoot { get; } = Unit("PoundsForcePerSquareFoot");
        public static ForgeTypeId PoundsForcePerSquareInch { get; } = Unit("PoundsForcePerSquareInch");
        public static ForgeTypeId PoundsMass { get; } = Unit("PoundsMass", 2.2046226218487757, 0, "lb");
        public static ForgeTypeId PoundsMassPerCubicFoot { get; } = Unit("PoundsMassPerCubicFoot");
        public static ForgeTypeId PoundsMassPerCubicInch { get; } = Unit("PoundsMassPerCubicInch");
        public static ForgeTypeId PoundsMassPerFoot { get; } = Unit("PoundsMassPerFoot");
        public static ForgeTypeId PoundsMassPerFootHour { get; } = Unit("PoundsMassPerFootHour");
        public static ForgeTypeId PoundsMassPerFootSecond { get; } = Unit("PoundsMassPerFootSecond");
        public static ForgeTypeId PoundsMassPerHour { get; } = Unit("PoundsMassPerHour");
        public static ForgeTypeId PoundsMassPerMinute { get; } = Unit("PoundsMassPerMinute");
        public static ForgeTypeId PoundsMassPerPoundDegreeFahrenheit { get; } = Unit("PoundsMassPerPoundDegreeFahrenheit");
        public static ForgeTypeId PoundsMassPerSecond { get; } = Unit("PoundsMassPerSecond");
        public static ForgeTypeId PoundsMassPerSquareFoot { get; } = Unit("PoundsMassPerSquareFoot");
        public static ForgeTypeId Radians { get; } = Unit("Radians", 1, 0, "rad");
        public static ForgeTypeId RadiansPerSecond { get; } = Unit("RadiansPerSecond");
        public static ForgeTypeId Rankine { get; } = Unit("Rankine", 1.8, 0, "°R");
        public static ForgeTypeId RevolutionsPerMinute { get; } = Unit("RevolutionsPerMinute", 9.549296585513721, 0, "RPM");
        public static ForgeTypeId RevolutionsPerSecond { get; } = Unit("RevolutionsPerSecond");
        public static ForgeTypeId Seconds { get; } = Unit("Seconds", 1, 0, "s");
        public static ForgeTypeId SlopeDegrees { get; } = Unit("SlopeDegrees");
        public static ForgeTypeId SquareCentimeters { get; } = Unit("SquareCentimeters", 929.0304000000001, 0, "cm²");
        public static ForgeTypeId SquareCentimetersPerMeter { get; } = Unit("SquareCentimetersPerMeter");
        public static ForgeTypeId SquareFeet { get; } = Unit("SquareFeet", 1, 0, "ft²");
        public static ForgeTypeId SquareFeetPer1000BritishThermalUnitsPerHour { get; } = Unit("SquareFeetPer1000BritishThermalUnitsPerHour");
        public static ForgeTypeId SquareFeetPerFoot { get; } = Unit("SquareFeetPerFoot");
        public static ForgeTypeId SquareFeetPerKip { get; } = Unit("SquareFeetPerKip");
        public static ForgeTypeId SquareFeetPerSecond { get; } = Unit("SquareFeetPerSecond");
        public static ForgeTypeId SquareFeetPerTonOfRefrigeration { get; } = Unit("SquareFeetPerTonOfRefrigeration");
        public static ForgeTypeId SquareInches { get; } = Unit("SquareInches", 144, 0, "in²");
        public static ForgeTypeId SquareInchesPerFoot { get; } = Unit("SquareInchesPerFoot");
        public static ForgeTypeId SquareMeterKelvinsPerWatt { get; } = Unit("SquareMeterKelvinsPerWatt", 1, 0, "(m²·K)/W");
        public static ForgeTypeId SquareMeters { get; } = Unit("SquareMeters", 0.09290304, 0, "m²");
        public static ForgeTypeId SquareMetersPerKilonewton { get; } = Unit("SquareMetersPerKilonewton");
        public static ForgeTypeId SquareMetersPerKilowatt { get; } = Unit("SquareMetersPerKilowatt");
        public static ForgeTypeId SquareMetersPerMeter { get; } = Unit("SquareMetersPerMeter");
        public static ForgeTypeId SquareMetersPerSecond { get; } = Unit("SquareMetersPerSecond");
        public static ForgeTypeId SquareMillimeters { get; } = Unit("SquareMillimeters", 92903.04000000001, 0, "mm²");
        public static ForgeTypeId SquareMillimetersPerMeter { get; } = Unit("SquareMillimetersPerMeter");
        public static ForgeTypeId StationingFeet { get; } = Unit("StationingFeet", 1, 0, "ft");
        public static ForgeTypeId StationingMeters { get; } = Unit("StationingMeters", 0.3048, 0, "m");
        public static ForgeTypeId StationingSurveyFeet { get; } = Unit("StationingSurveyFeet", 0.9999980000000002, 0, "USft");
        public static ForgeTypeId Therms { get; } = Unit("Therms");
        public static ForgeTypeId ThousandBritishThermalUnitsPerHour { get; } = Unit("ThousandBritishThermalUnitsPerHour");
        public static ForgeTypeId TonneForceMeters { get; } = Unit("TonneForceMeters");
        public static ForgeTypeId TonneForceMetersPerMeter { get; } = Unit("TonneForceMetersPerMeter");
        public static ForgeTypeId Tonnes { get; } = Unit("Tonnes", 0.001, 0, "t");
        public static ForgeTypeId TonnesForce { get; } = Unit("TonnesForce");
        public static ForgeTypeId TonnesForcePerMeter { get; } = Unit("TonnesForcePerMeter");
        public static ForgeTypeId TonnesForcePerSquareMeter { get; } = Unit("TonnesForcePerSquareMeter");
        public static ForgeTypeId TonsOfRefrigeration { get; } = Unit("TonsOfRefrigeration");
        public static ForgeTypeId UsGallons { get; } = Unit("UsGallons", 7.480519480519481, 0, "gal");
        public static ForgeTypeId UsGallonsPerHour { get; } = Unit("UsGallonsPerHour");
        public static ForgeTypeId UsGallonsPerMinute { get; } = Unit("UsGallonsPerMinute");
        public static ForgeTypeId UsSurveyFeet { get; } = Unit("UsSurveyFeet", 0.9999980000000002, 0, "USft");
        public static ForgeTypeId UsTonnesForce { get; } = Unit("UsTonnesForce");
        public static ForgeTypeId UsTonnesMass { get; } = Unit("UsTonnesMass", 0.001102311310924388, 0, "Tons");
        public static ForgeTypeId VoltAmperes { get; } = Unit("VoltAmperes", 0.09290304, 0, "VA");
        public static ForgeTypeId VoltAmperesPerSquareFoot { get; } = Unit("VoltAmperesPerSquareFoot");
        public static ForgeTypeId VoltAmperesPerSquareMeter { get; } = Unit("VoltAmperesPerSquareMeter");
        public static ForgeTypeId Volts { get; } = Unit("Volts", 0.09290304, 0, "V");
        public static ForgeTypeId Watts { get; } = Unit("Watts", 0.09290304, 0, "W");
        public static ForgeTypeId WattsPerCubicFoot { get; } = Unit("WattsPerCubicFoot");
        public static ForgeTypeId WattsPerCubicFootPerMinute { get; } = Unit("WattsPerCubicFootPerMinute");
        public static ForgeTypeId WattsPerCubicMeter { get; } = Unit("WattsPerCubicMeter");
        public static ForgeTypeId WattsPerCubicMeterPerSecond { get; } = Unit("WattsPerCubicMeterPerSecond");
        public static ForgeTypeId WattsPerFoot { get; } = Unit("WattsPerFoot");
        public static ForgeTypeId WattsPerMeter { get; } = Unit("WattsPerMeter");
        public static ForgeTypeId WattsPerMeterKelvin { get; } = Unit("WattsPerMeterKelvin", 0.3048, 0, "W/(m·K)");
        public static ForgeTypeId WattsPerSquareFoot { get; } = Unit("WattsPerSquareFoot");
        public static ForgeTypeId WattsPerSquareMeter { get; } = Unit("WattsPerSquareMeter", 1, 0, "W/m²");
        public static ForgeTypeId WattsPerSquareMeterKelvin { get; } = Unit("WattsPerSquareMeterKelvin", 1, 0, "W/(m²·K)");
    }

    public static class UnitUtils
    {
        /// <summary>A value in Revit's internal units expressed in the given unit.</summary>
        public static double ConvertFromInternalUnits(double value, ForgeTypeId unitTypeId) =>
            UnitTypeId.TryGetConversion(unitTypeId, out var c)
                ? value * c.factor + c.offset
                : throw new ArgumentException("The stand-in has no conversion for " + unitTypeId);
    }

    /// <summary>How values of a spec are shown: the display unit.</summary>
    public class FormatOptions
    {
        /// <summary>
        /// The stub's FormatOptions holds only the unit, with none of the accuracy, rounding or
        /// symbol settings that Revit's FormatOptions carries.
        /// </summary>
        private readonly ForgeTypeId m_unit;

        public FormatOptions(ForgeTypeId unitTypeId)
        {
            m_unit = unitTypeId;
        }

        public ForgeTypeId GetUnitTypeId() => m_unit;
    }

    /// <summary>A document's display units, per spec.</summary>
    public class Units
    {
        private readonly Dictionary<ForgeTypeId, FormatOptions> m_options = new Dictionary<ForgeTypeId, FormatOptions>();

        /// <summary>The spec's format options: those set, else the spec's default unit.</summary>
        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId)
        {
            if (m_options.TryGetValue(specTypeId, out var options))
            {
                return options;
            }
            ForgeTypeId unit = SpecTypeId.DefaultUnit(specTypeId);
            return unit != null ? new FormatOptions(unit) : throw new ArgumentException(specTypeId + " is not a measurable spec.");
        }

        /// <summary>
        /// The stub stores any pair without checks, whereas Revit's Units.SetFormatOptions throws
        /// ArgumentException when the spec is not measurable or the unit is not valid for the spec.
        /// </summary>
        public void SetFormatOptions(ForgeTypeId specTypeId, FormatOptions options) => m_options[specTypeId] = options;

        /// <summary>A value in internal units as text in the spec's display unit, e.g. "3000 mm".</summary>
        internal string Format(ForgeTypeId specTypeId, double value)
        {
            ForgeTypeId unit = SpecTypeId.DefaultUnit(specTypeId) == null && !m_options.ContainsKey(specTypeId)
                ? UnitTypeId.General : GetFormatOptions(specTypeId).GetUnitTypeId();
            if (!UnitTypeId.TryGetConversion(unit, out var c))
            {
                c = (1, 0, "");
            }
            string text = (value * c.factor + c.offset).ToString("0.###", CultureInfo.InvariantCulture);
            return c.symbol.Length == 0 ? text : text + " " + c.symbol;
        }
    }
}
