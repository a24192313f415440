/*
 * Converts Revit spec and unit identifiers into the exporter's units library and seeds the
 * exporter's default units from a document. CreateDefaultUnits walks the spec table from
 * MeasureTypes and asks the document's Units for each spec's display unit. It turns that unit id
 * into a library Unit through ToUnit and ToUnitName, and hands each Unit whose IsNull is false to
 * the exporter with the spec's measure type. ToMeasureType is a separate classifier covering many
 * more spec ids, each landing on a measure type the table may have seeded. Nothing is kept between
 * calls, so the defaults reflect the document's unit settings at the moment CreateDefaultUnits
 * runs.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace RevitExportPlugin
{
    /// <summary>
    /// Has no fields, so nothing is cached between calls: each CreateDefaultUnits call re-reads the
    /// document and rebuilds the spec table. It is a top-level static class with no access
    /// modifier, so it is internal, and its extension methods on ForgeTypeId are visible only
    /// inside this assembly.
    /// </summary>
    static class UnitUtil
    {
        /// <summary>
        /// Needs both arguments. A null doc throws at the first GetUnits call. A null exporter
        /// throws only when the first mapped unit reaches exporter.Units. Each table entry costs
        /// one Units lookup and one walk of the ToUnitName chain. MeasureTypes() has 44 entries
        /// with 44 distinct measure types, so one call makes at most 44 AssignDefaultUnit calls, no
        /// more than one per measure type.
        /// </summary>
        public static void CreateDefaultUnits(Document doc, IxnoMex exporter)
        {
            // Only this table's keys are read. Specs such as PipeSize that ToMeasureType also
            // handles get no lookup of their own. They share the default chosen for their measure
            // type's representative spec here. Every value in the table is distinct, so the order
            // in which entries are visited does not change which unit each measure type ends up
            // with.
            foreach ((ForgeTypeId id, var measureType) in MeasureTypes())
            {
                // Every key has to be a spec that the document's Units can return format options
                // for. A spec it rejects would make this call throw, which ends the loop for all
                // remaining entries. For example, a document showing lengths as feet and
                // fractional inches maps to UnitName.Foot here, so the exporter's Length default
                // becomes Foot.
                var unit = doc.GetUnits().GetFormatOptions(id).GetUnitTypeId().ToUnit();
                // AssignDefaultUnit is called only when IsNull is false. Otherwise this loop
                // leaves the exporter's setting for that measure type untouched. For example, if
                // the document formats Currency with UnitTypeId.Currency, the Unit is built from
                // UnitName.Null, because ToUnitName returns Null for that id.
                if(!unit.IsNull)
                    exporter.Units.AssignDefaultUnit(measureType, unit);
            }
        }

        /// <summary>
        /// These are the specs whose document display unit becomes an exporter default. This is a
        /// deliberately smaller set than ToMeasureType accepts: every measure type appears once,
        /// each through one representative spec. HvacFriction and HvacPressure feed two different
        /// measure types (FrictionLoss and Pressure), so both are listed. A new Dictionary is
        /// built on every call, so callers cannot share or change it.
        /// </summary>
        static Dictionary<ForgeTypeId, Obtevia.Units.MeasureType> MeasureTypes()
        {
            // The index-initializer syntax assigns through the indexer. A key written twice
            // therefore keeps the later value instead of throwing as Add would, and the earlier
            // pairing is dropped without any error. Each value must also agree with what
            // ToMeasureType returns for the same key. All 44 keys do, so a spec's seeded default
            // and its classification line up.
            return new Dictionary<ForgeTypeId, Obtevia.Units.MeasureType>()
            {
                [SpecTypeId.Acceleration] = Obtevia.Units.MeasureType.Acceleration,
                [SpecTypeId.Angle] = Obtevia.Units.MeasureType.Angle,
                [SpecTypeId.AngularSpeed] = Obtevia.Units.MeasureType.AngularVelocity,
                [SpecTypeId.Area] = Obtevia.Units.MeasureType.Area,
                [SpecTypeId.AreaForce] = Obtevia.Units.MeasureType.PlanarForce,
                [SpecTypeId.Currency] = Obtevia.Units.MeasureType.Currency,
                [SpecTypeId.Current] = Obtevia.Units.MeasureType.ElectricCurrent,
                [SpecTypeId.Efficacy] = Obtevia.Units.MeasureType.LuminousEfficacy,
                [SpecTypeId.ElectricalFrequency] = Obtevia.Units.MeasureType.Frequency,
                [SpecTypeId.ElectricalPotential] = Obtevia.Units.MeasureType.ElectricVoltage,
                [SpecTypeId.ElectricalPower] = Obtevia.Units.MeasureType.Power,
                [SpecTypeId.ElectricalPowerDensity] = Obtevia.Units.MeasureType.HeatFluxDensity,
                [SpecTypeId.ElectricalTemperature] = Obtevia.Units.MeasureType.ThermodynamicTemperature,
                [SpecTypeId.Energy] = Obtevia.Units.MeasureType.Energy,
                [SpecTypeId.Flow] = Obtevia.Units.MeasureType.VolumetricFlowRate,
                [SpecTypeId.Force] = Obtevia.Units.MeasureType.Force,
                [SpecTypeId.HeatTransferCoefficient] = Obtevia.Units.MeasureType.ThermalTransmittance,
                [SpecTypeId.HvacFriction] = Obtevia.Units.MeasureType.FrictionLoss,
                [SpecTypeId.HvacPressure] = Obtevia.Units.MeasureType.Pressure,
                [SpecTypeId.HvacViscosity] = Obtevia.Units.MeasureType.DynamicViscosity,
                [SpecTypeId.Illuminance] = Obtevia.Units.MeasureType.Illuminance,
                [SpecTypeId.IsothermalMoistureCapacity] = Obtevia.Units.MeasureType.IsothermalMoistureCapacity,
                [SpecTypeId.Length] = Obtevia.Units.MeasureType.Length,
                [SpecTypeId.LinearForce] = Obtevia.Units.MeasureType.LinearForce,
                [SpecTypeId.LinearMoment] = Obtevia.Units.MeasureType.LinearMoment,
                [SpecTypeId.LuminousFlux] = Obtevia.Units.MeasureType.LuminousFlux,
                [SpecTypeId.LuminousIntensity] = Obtevia.Units.MeasureType.LuminousIntensity,
                [SpecTypeId.Mass] = Obtevia.Units.MeasureType.Mass,
                [SpecTypeId.MassDensity] = Obtevia.Units.MeasureType.MassDensity,
                [SpecTypeId.MassPerUnitArea] = Obtevia.Units.MeasureType.AreaDensity,
                [SpecTypeId.MassPerUnitLength] = Obtevia.Units.MeasureType.MassPerLength,
                [SpecTypeId.Moment] = Obtevia.Units.MeasureType.Torque,
                [SpecTypeId.MomentOfInertia] = Obtevia.Units.MeasureType.MomentOfInertia,
                [SpecTypeId.Number] = Obtevia.Units.MeasureType.Numeric,
                [SpecTypeId.SectionModulus] = Obtevia.Units.MeasureType.SectionModulus,
                [SpecTypeId.SpecificHeat] = Obtevia.Units.MeasureType.SpecificHeatCapacity,
                [SpecTypeId.SpecificHeatOfVaporization] = Obtevia.Units.MeasureType.HeatingValue,
                [SpecTypeId.Speed] = Obtevia.Units.MeasureType.LinearVelocity,
                [SpecTypeId.ThermalConductivity] = Obtevia.Units.MeasureType.ThermalConductivity,
                [SpecTypeId.ThermalExpansionCoefficient] = Obtevia.Units.MeasureType.ThermalExpansionCoefficient,
                [SpecTypeId.ThermalResistance] = Obtevia.Units.MeasureType.ThermalResistance,
                [SpecTypeId.Time] = Obtevia.Units.MeasureType.Time,
                [SpecTypeId.Volume] = Obtevia.Units.MeasureType.Volume,
                [SpecTypeId.WarpingConstant] = Obtevia.Units.MeasureType.WarpingConstant,
            };
        }

        /// <summary>
        /// Classifies a spec id by testing it against a fixed list, one == comparison per spec in
        /// alphabetical order, and returns the first match. Many specs collapse onto one measure
        /// type. For example, DuctSize, PipeSize and WireDiameter all give Length, so they share
        /// whatever Length default CreateDefaultUnits derived from SpecTypeId.Length. A null result
        /// means the spec has no measure type here, so callers must check HasValue before using it.
        /// </summary>
        public static Obtevia.Units.MeasureType? ToMeasureType(this ForgeTypeId id)
        {
            // Every branch returns, so order only matters if a spec were listed twice: the earlier
            // line would win and the later one would never run. Of all the measure types returned
            // below, only MassFlowRate and Ratio are absent from MeasureTypes().
            if (id == SpecTypeId.Acceleration) return Obtevia.Units.MeasureType.Acceleration;
            // AirFlow shares VolumetricFlowRate with the general Flow spec. Both therefore take the
            // single VolumetricFlowRate default set from SpecTypeId.Flow in CreateDefaultUnits.
            if (id == SpecTypeId.AirFlow) return Obtevia.Units.MeasureType.VolumetricFlowRate;
            if (id == SpecTypeId.Angle) return Obtevia.Units.MeasureType.Angle;
            if (id == SpecTypeId.AngularSpeed) return Obtevia.Units.MeasureType.AngularVelocity;
            // ApparentPower is grouped with real power under Power. Volt-ampere and watt values
            // therefore share the one Power default, which CreateDefaultUnits takes from
            // ElectricalPower's display unit. The unit names stay apart in ToUnitName, where
            // VoltAmperes and Watts map to different names.
            if (id == SpecTypeId.ApparentPower) return Obtevia.Units.MeasureType.Power;
            // ApparentPowerDensity joins HeatFluxDensity, the measure type whose default is read
            // from ElectricalPowerDensity. HeatingLoadDividedByArea and HvacPowerDensity below
            // land on it as well.
            if (id == SpecTypeId.ApparentPowerDensity) return Obtevia.Units.MeasureType.HeatFluxDensity;
            if (id == SpecTypeId.Area) return Obtevia.Units.MeasureType.Area;
            if (id == SpecTypeId.AreaForce) return Obtevia.Units.MeasureType.PlanarForce;
            // Bar diameter and the size specs that follow are plain lengths here. Their own format
            // options are never read by CreateDefaultUnits, so the Length default taken from
            // SpecTypeId.Length covers them all. Example: with Length shown in millimetres and
            // PipeSize in inches, Millimeters goes through ToUnitName to Millimeter, and
            // Millimeter becomes the Length default.
            if (id == SpecTypeId.BarDiameter) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.CableTraySize) return Obtevia.Units.MeasureType.Length;
            // ColorTemperature and both temperature-difference specs share ThermodynamicTemperature
            // with absolute temperatures. The exporter's ThermodynamicTemperature default comes from
            // ElectricalTemperature's display unit.
            if (id == SpecTypeId.ColorTemperature) return Obtevia.Units.MeasureType.ThermodynamicTemperature;
            if (id == SpecTypeId.ConduitSize) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.CrackWidth) return Obtevia.Units.MeasureType.Length;
            // CrossSection, like ReinforcementArea and SectionArea further down, is an area, so it
            // shares the Area default derived from SpecTypeId.Area.
            if (id == SpecTypeId.CrossSection) return Obtevia.Units.MeasureType.Area;
            if (id == SpecTypeId.Currency) return Obtevia.Units.MeasureType.Currency;
            if (id == SpecTypeId.Current) return Obtevia.Units.MeasureType.ElectricCurrent;
            // Sheet lengths, decimal or not, are classed as Length together with model distances,
            // so they share the model Length default.
            if (id == SpecTypeId.DecimalSheetLength) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.Distance) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.DuctInsulationThickness) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.DuctLiningThickness) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.DuctSize) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.Efficacy) return Obtevia.Units.MeasureType.LuminousEfficacy;
            if (id == SpecTypeId.ElectricalFrequency) return Obtevia.Units.MeasureType.Frequency;
            if (id == SpecTypeId.ElectricalPotential) return Obtevia.Units.MeasureType.ElectricVoltage;
            if (id == SpecTypeId.ElectricalPower) return Obtevia.Units.MeasureType.Power;
            if (id == SpecTypeId.ElectricalPowerDensity) return Obtevia.Units.MeasureType.HeatFluxDensity;
            if (id == SpecTypeId.ElectricalTemperature) return Obtevia.Units.MeasureType.ThermodynamicTemperature;
            if (id == SpecTypeId.ElectricalTemperatureDifference) return Obtevia.Units.MeasureType.ThermodynamicTemperature;
            if (id == SpecTypeId.Energy) return Obtevia.Units.MeasureType.Energy;
            // Factor and Number both give Numeric. Only Number is used in MeasureTypes() to pick
            // the Numeric default.
            if (id == SpecTypeId.Factor) return Obtevia.Units.MeasureType.Numeric;
            if (id == SpecTypeId.Flow) return Obtevia.Units.MeasureType.VolumetricFlowRate;
            if (id == SpecTypeId.Force) return Obtevia.Units.MeasureType.Force;
            // Heat gain and heating load are classed as powers, alongside ElectricalPower,
            // HvacPower, ApparentPower and Wattage, so all of them share one Power default.
            if (id == SpecTypeId.HeatGain) return Obtevia.Units.MeasureType.Power;
            if (id == SpecTypeId.HeatingLoad) return Obtevia.Units.MeasureType.Power;
            if (id == SpecTypeId.HeatingLoadDividedByArea) return Obtevia.Units.MeasureType.HeatFluxDensity;
            if (id == SpecTypeId.HeatTransferCoefficient) return Obtevia.Units.MeasureType.ThermalTransmittance;
            // HvacDensity and PipingDensity share MassDensity with the general MassDensity spec,
            // which is the one CreateDefaultUnits reads.
            if (id == SpecTypeId.HvacDensity) return Obtevia.Units.MeasureType.MassDensity;
            // HvacEnergy shares Energy with the Energy spec, so its display unit in the document
            // does not set the exporter default.
            if (id == SpecTypeId.HvacEnergy) return Obtevia.Units.MeasureType.Energy;
            // The friction specs give FrictionLoss, while HvacPressure, PipingPressure and Stress give
            // Pressure. Keep these two groups apart, because CreateDefaultUnits sets a
            // separate default for each.
            if (id == SpecTypeId.HvacFriction) return Obtevia.Units.MeasureType.FrictionLoss;
            // MassFlowRate, returned for HvacMassPerTime and PipingMassPerTime, has no entry in
            // MeasureTypes(). Callers therefore get a measure type, but CreateDefaultUnits never
            // assigns that type a unit from the document.
            if (id == SpecTypeId.HvacMassPerTime) return Obtevia.Units.MeasureType.MassFlowRate;
            if (id == SpecTypeId.HvacPower) return Obtevia.Units.MeasureType.Power;
            if (id == SpecTypeId.HvacPowerDensity) return Obtevia.Units.MeasureType.HeatFluxDensity;
            if (id == SpecTypeId.HvacPressure) return Obtevia.Units.MeasureType.Pressure;
            // Ratio has no entry in MeasureTypes(), so CreateDefaultUnits never sets a Ratio
            // default from the document.
            if (id == SpecTypeId.HvacSlope) return Obtevia.Units.MeasureType.Ratio;
            if (id == SpecTypeId.HvacTemperature) return Obtevia.Units.MeasureType.ThermodynamicTemperature;
            if (id == SpecTypeId.HvacTemperatureDifference) return Obtevia.Units.MeasureType.ThermodynamicTemperature;
            // The HVAC, piping and structural velocity specs and Speed all give LinearVelocity,
            // whose default comes from Speed's display unit.
            if (id == SpecTypeId.HvacVelocity) return Obtevia.Units.MeasureType.LinearVelocity;
            if (id == SpecTypeId.HvacViscosity) return Obtevia.Units.MeasureType.DynamicViscosity;
            if (id == SpecTypeId.Illuminance) return Obtevia.Units.MeasureType.Illuminance;
            if (id == SpecTypeId.IsothermalMoistureCapacity) return Obtevia.Units.MeasureType.IsothermalMoistureCapacity;
            if (id == SpecTypeId.Length) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.LinearForce) return Obtevia.Units.MeasureType.LinearForce;
            // The scale variants are grouped with their base specs. LinearForceScale shares
            // LinearForce's default, and LinearMomentScale shares LinearMoment's.
            if (id == SpecTypeId.LinearForceScale) return Obtevia.Units.MeasureType.LinearForce;
            if (id == SpecTypeId.LinearMoment) return Obtevia.Units.MeasureType.LinearMoment;
            if (id == SpecTypeId.LinearMomentScale) return Obtevia.Units.MeasureType.LinearMoment;
            if (id == SpecTypeId.LuminousFlux) return Obtevia.Units.MeasureType.LuminousFlux;
            if (id == SpecTypeId.LuminousIntensity) return Obtevia.Units.MeasureType.LuminousIntensity;
            if (id == SpecTypeId.Mass) return Obtevia.Units.MeasureType.Mass;
            if (id == SpecTypeId.MassDensity) return Obtevia.Units.MeasureType.MassDensity;
            if (id == SpecTypeId.MassPerUnitArea) return Obtevia.Units.MeasureType.AreaDensity;
            if (id == SpecTypeId.MassPerUnitLength) return Obtevia.Units.MeasureType.MassPerLength;
            // Moment is classed as Torque, the same measure type MeasureTypes() pairs it with.
            if (id == SpecTypeId.Moment) return Obtevia.Units.MeasureType.Torque;
            if (id == SpecTypeId.MomentOfInertia) return Obtevia.Units.MeasureType.MomentOfInertia;
            if (id == SpecTypeId.Number) return Obtevia.Units.MeasureType.Numeric;
            // Period is treated as a span of time and shares the default read from the Time spec.
            if (id == SpecTypeId.Period) return Obtevia.Units.MeasureType.Time;
            if (id == SpecTypeId.PipeDimension) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.PipeInsulationThickness) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.PipeSize) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.PipingDensity) return Obtevia.Units.MeasureType.MassDensity;
            if (id == SpecTypeId.PipingFriction) return Obtevia.Units.MeasureType.FrictionLoss;
            // PipingMass joins Mass, the type seeded from the Mass spec.
            if (id == SpecTypeId.PipingMass) return Obtevia.Units.MeasureType.Mass;
            if (id == SpecTypeId.PipingMassPerTime) return Obtevia.Units.MeasureType.MassFlowRate;
            if (id == SpecTypeId.PipingPressure) return Obtevia.Units.MeasureType.Pressure;
            if (id == SpecTypeId.PipingSlope) return Obtevia.Units.MeasureType.Ratio;
            if (id == SpecTypeId.PipingTemperature) return Obtevia.Units.MeasureType.ThermodynamicTemperature;
            if (id == SpecTypeId.PipingTemperatureDifference) return Obtevia.Units.MeasureType.ThermodynamicTemperature;
            if (id == SpecTypeId.PipingVelocity) return Obtevia.Units.MeasureType.LinearVelocity;
            if (id == SpecTypeId.PipingViscosity) return Obtevia.Units.MeasureType.DynamicViscosity;
            // PipingVolume and ReinforcementVolume share Volume with the Volume spec.
            if (id == SpecTypeId.PipingVolume) return Obtevia.Units.MeasureType.Volume;
            // Pulsation is grouped with AngularVelocity, whose default comes from the AngularSpeed
            // spec.
            if (id == SpecTypeId.Pulsation) return Obtevia.Units.MeasureType.AngularVelocity;
            if (id == SpecTypeId.ReinforcementArea) return Obtevia.Units.MeasureType.Area;
            // Reinforcement cover, length and spacing are lengths, sharing the Length default with
            // model distances and bar diameters.
            if (id == SpecTypeId.ReinforcementCover) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.ReinforcementLength) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.ReinforcementSpacing) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.ReinforcementVolume) return Obtevia.Units.MeasureType.Volume;
            // Rotation, RotationAngle and SiteAngle are all angles and share the Angle default.
            // The unit chosen for Angle reaches ToUnitName separately, where Degrees and
            // DegreesMinutes both give Degree.
            if (id == SpecTypeId.Rotation) return Obtevia.Units.MeasureType.Angle;
            if (id == SpecTypeId.RotationAngle) return Obtevia.Units.MeasureType.Angle;
            if (id == SpecTypeId.SectionArea) return Obtevia.Units.MeasureType.Area;
            if (id == SpecTypeId.SectionDimension) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.SectionModulus) return Obtevia.Units.MeasureType.SectionModulus;
            // SectionProperty is mapped to Length here. It does not go to SectionModulus or
            // MomentOfInertia.
            if (id == SpecTypeId.SectionProperty) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.SheetLength) return Obtevia.Units.MeasureType.Length;
            if (id == SpecTypeId.SiteAngle) return Obtevia.Units.MeasureType.Angle;
            if (id == SpecTypeId.Slope) return Obtevia.Units.MeasureType.Ratio;
            if (id == SpecTypeId.SpecificHeat) return Obtevia.Units.MeasureType.SpecificHeatCapacity;
            if (id == SpecTypeId.SpecificHeatOfVaporization) return Obtevia.Units.MeasureType.HeatingValue;
            if (id == SpecTypeId.Speed) return Obtevia.Units.MeasureType.LinearVelocity;
            // Stationing is a length here. This matches ToUnitName, which turns the stationing
            // units into Foot or Meter.
            if (id == SpecTypeId.Stationing) return Obtevia.Units.MeasureType.Length;
            // Stress is grouped with HvacPressure and PipingPressure under Pressure, so structural
            // stresses take the Pressure default read from HvacPressure's display unit.
            if (id == SpecTypeId.Stress) return Obtevia.Units.MeasureType.Pressure;
            // StructuralFrequency shares Frequency with ElectricalFrequency, the only frequency
            // measure type used in this file.
            if (id == SpecTypeId.StructuralFrequency) return Obtevia.Units.MeasureType.Frequency;
            if (id == SpecTypeId.StructuralVelocity) return Obtevia.Units.MeasureType.LinearVelocity;
            if (id == SpecTypeId.ThermalConductivity) return Obtevia.Units.MeasureType.ThermalConductivity;
            if (id == SpecTypeId.ThermalExpansionCoefficient) return Obtevia.Units.MeasureType.ThermalExpansionCoefficient;
            if (id == SpecTypeId.ThermalResistance) return Obtevia.Units.MeasureType.ThermalResistance;
            if (id == SpecTypeId.Time) return Obtevia.Units.MeasureType.Time;
            if (id == SpecTypeId.UnitWeight) return Obtevia.Units.MeasureType.Force;
            if (id == SpecTypeId.Volume) return Obtevia.Units.MeasureType.Volume;
            if (id == SpecTypeId.WarpingConstant) return Obtevia.Units.MeasureType.WarpingConstant;
            if (id == SpecTypeId.Wattage) return Obtevia.Units.MeasureType.Power;
            // Weight is classed as Force and shares the Force default taken from SpecTypeId.Force.
            if (id == SpecTypeId.Weight) return Obtevia.Units.MeasureType.Force;
            if (id == SpecTypeId.WireDiameter) return Obtevia.Units.MeasureType.Length;
            // Any spec not listed ends here with null. CreateDefaultUnits never calls this method,
            // so a null here does not stop any default from being set.
            return null;
        }

        /// <summary>
        /// Wraps the name from ToUnitName in a new library Unit on every call. Nothing is checked
        /// here: an unlisted id still yields a Unit built from UnitName.Null. It is left to callers
        /// such as CreateDefaultUnits, which tests IsNull, to decide whether to use it.
        /// </summary>
        public static Obtevia.Units.Unit ToUnit(this ForgeTypeId unitTypeId)
        {
            // ToUnitName is private to this class, so this is the only route by which code outside
            // UnitUtil turns a unit id into a library value.
            return new Obtevia.Units.Unit(unitTypeId.ToUnitName());
        }

        /// <summary>
        /// Maps a unit id to the exporter's unit name, and gives UnitName.Null for anything not
        /// listed. The mapping is many-to-one wherever the exporter has no separate display format.
        /// So converting a unit name back to a Revit unit id is not well defined for Foot, Meter,
        /// Degree or RevolutionPerSecond.
        /// </summary>
        static Obtevia.Units.UnitName ToUnitName(this ForgeTypeId id)
        {
            // Unit ids are tested one by one in alphabetical order of their Revit names, returning
            // at the first match. An id near the end such as Watts costs well over two hundred
            // comparisons. A unit id listed twice would only ever give its first result.
            if (id == UnitTypeId.Acres) return Obtevia.Units.UnitName.Acre;
            if (id == UnitTypeId.Amperes) return Obtevia.Units.UnitName.Ampere;
            if (id == UnitTypeId.Atmospheres) return Obtevia.Units.UnitName.Atmosphere;
            if (id == UnitTypeId.Bars) return Obtevia.Units.UnitName.Bar;
            if (id == UnitTypeId.BritishThermalUnits) return Obtevia.Units.UnitName.BritishThermalUnit;
            if (id == UnitTypeId.BritishThermalUnitsPerDegreeFahrenheit) return Obtevia.Units.UnitName.BritishThermalUnitPerDegreeFahrenheit;
            if (id == UnitTypeId.BritishThermalUnitsPerHour) return Obtevia.Units.UnitName.BritishThermalUnitPerHour;
            if (id == UnitTypeId.BritishThermalUnitsPerHourCubicFoot) return Obtevia.Units.UnitName.BritishThermalUnitPerHourCubicFoot;
            if (id == UnitTypeId.BritishThermalUnitsPerHourFootDegreeFahrenheit) return Obtevia.Units.UnitName.BritishThermalUnitPerHourFootDegreeFahrenheit;
            if (id == UnitTypeId.BritishThermalUnitsPerHourSquareFoot) return Obtevia.Units.UnitName.BritishThermalUnitPerHourSquareFoot;
            if (id == UnitTypeId.BritishThermalUnitsPerHourSquareFootDegreeFahrenheit) return Obtevia.Units.UnitName.BritishThermalUnitPerHourSquareFootDegreeFahrenheit;
            if (id == UnitTypeId.BritishThermalUnitsPerPound) return Obtevia.Units.UnitName.BritishThermalUnitPerPoundMass;
            if (id == UnitTypeId.BritishThermalUnitsPerPoundDegreeFahrenheit) return Obtevia.Units.UnitName.BritishThermalUnitPerPoundDegreeFahrenheit;
            if (id == UnitTypeId.BritishThermalUnitsPerSecond) return Obtevia.Units.UnitName.BritishThermalUnitPerSecond;
            if (id == UnitTypeId.BritishThermalUnitsPerSquareFootDegreeFahrenheit) return Obtevia.Units.UnitName.BritishThermalUnitPerSquareFootDegreeFahrenheit;
            if (id == UnitTypeId.Calories) return Obtevia.Units.UnitName.Calorie;
            if (id == UnitTypeId.CaloriesPerSecond) return Obtevia.Units.UnitName.CaloriePerSecond;
            if (id == UnitTypeId.Candelas) return Obtevia.Units.UnitName.Candela;
            if (id == UnitTypeId.CandelasPerSquareFoot) return Obtevia.Units.UnitName.CandelaPerSquareFoot;
            if (id == UnitTypeId.CandelasPerSquareMeter) return Obtevia.Units.UnitName.CandelaPerSquareMeter;
            // Celsius, Fahrenheit and Rankine map to Degree-prefixed names, while Kelvin keeps the
            // bare name Kelvin. Each temperature unit must therefore be matched to its own library
            // member, not built by pattern from the Revit name.
            if (id == UnitTypeId.Celsius) return Obtevia.Units.UnitName.DegreeCelsius;
            if (id == UnitTypeId.Centimeters) return Obtevia.Units.UnitName.Centimeter;
            if (id == UnitTypeId.CentimetersPerMinute) return Obtevia.Units.UnitName.CentimeterPerMinute;
            // Fourth and sixth powers of a length are named Quartic and Sextic in the library. The
            // same pairing is repeated for five length bases: centimeters, feet, inches, meters
            // and millimeters.
            if (id == UnitTypeId.CentimetersToTheFourthPower) return Obtevia.Units.UnitName.QuarticCentimeter;
            if (id == UnitTypeId.CentimetersToTheSixthPower) return Obtevia.Units.UnitName.SexticCentimeter;
            if (id == UnitTypeId.Centipoises) return Obtevia.Units.UnitName.Centipoise;
            if (id == UnitTypeId.CubicCentimeters) return Obtevia.Units.UnitName.CubicCentimeter;
            if (id == UnitTypeId.CubicFeet) return Obtevia.Units.UnitName.CubicFoot;
            if (id == UnitTypeId.CubicFeetPerHour) return Obtevia.Units.UnitName.CubicFootPerHour;
            if (id == UnitTypeId.CubicFeetPerKip) return Obtevia.Units.UnitName.CubicFootPerKip;
            if (id == UnitTypeId.CubicFeetPerMinute) return Obtevia.Units.UnitName.CubicFootPerMinute;
            if (id == UnitTypeId.CubicFeetPerMinuteCubicFoot) return Obtevia.Units.UnitName.CubicFootPerMinuteCubicFoot;
            if (id == UnitTypeId.CubicFeetPerMinutePerBritishThermalUnitPerHour) return Obtevia.Units.UnitName.CubicFootPerMinutePerBritishThermalUnitPerHour;
            if (id == UnitTypeId.CubicFeetPerMinuteSquareFoot) return Obtevia.Units.UnitName.CubicFootPerMinuteSquareFoot;
            if (id == UnitTypeId.CubicFeetPerMinuteTonOfRefrigeration) return Obtevia.Units.UnitName.CubicFootPerMinuteTonOfRefrigeration;
            if (id == UnitTypeId.CubicFeetPerPoundMass) return Obtevia.Units.UnitName.CubicFootPerPoundMass;
            if (id == UnitTypeId.CubicInches) return Obtevia.Units.UnitName.CubicInch;
            if (id == UnitTypeId.CubicMeters) return Obtevia.Units.UnitName.CubicMeter;
            if (id == UnitTypeId.CubicMetersPerHour) return Obtevia.Units.UnitName.CubicMeterPerHour;
            if (id == UnitTypeId.CubicMetersPerHourCubicMeter) return Obtevia.Units.UnitName.CubicMeterPerHourCubicMeter;
            if (id == UnitTypeId.CubicMetersPerHourSquareMeter) return Obtevia.Units.UnitName.CubicMeterPerHourSquareMeter;
            if (id == UnitTypeId.CubicMetersPerKilogram) return Obtevia.Units.UnitName.CubicMeterPerKilogram;
            if (id == UnitTypeId.CubicMetersPerKilonewton) return Obtevia.Units.UnitName.CubicMeterPerKilonewton;
            if (id == UnitTypeId.CubicMetersPerSecond) return Obtevia.Units.UnitName.CubicMeterPerSecond;
            if (id == UnitTypeId.CubicMetersPerWattSecond) return Obtevia.Units.UnitName.CubicMeterPerWattSecond;
            if (id == UnitTypeId.CubicMillimeters) return Obtevia.Units.UnitName.CubicMillimeter;
            if (id == UnitTypeId.CubicYards) return Obtevia.Units.UnitName.CubicYard;
            // The currency units name no currency, and every currency unit of the library is one
            // currency's code, so these give Null.
            if (id == UnitTypeId.Currency) return Obtevia.Units.UnitName.Null;
            if (id == UnitTypeId.CurrencyPerSquareMeter) return Obtevia.Units.UnitName.Null;
            if (id == UnitTypeId.CurrencyPerWatt) return Obtevia.Units.UnitName.Null;
            if (id == UnitTypeId.CurrencyPerWattHour) return Obtevia.Units.UnitName.Null;
            // CyclesPerSecond and RevolutionsPerSecond both give RevolutionPerSecond. Treating
            // them as one name assumes one cycle equals one revolution, so values are not
            // rescaled.
            if (id == UnitTypeId.CyclesPerSecond) return Obtevia.Units.UnitName.RevolutionPerSecond;
            if (id == UnitTypeId.Decimeters) return Obtevia.Units.UnitName.Decimeter;
            if (id == UnitTypeId.Degrees) return Obtevia.Units.UnitName.Degree;
            // DegreesMinutes gives the same Degree name as Degrees. The degrees-and-minutes
            // presentation is not passed on; only the unit itself is.
            if (id == UnitTypeId.DegreesMinutes) return Obtevia.Units.UnitName.Degree;
            // Revit spells the prefix Deka and the library spells it Deca, so all five dekanewton
            // ids map to Decanewton names.
            if (id == UnitTypeId.DekanewtonMeters) return Obtevia.Units.UnitName.DecanewtonMeter;
            if (id == UnitTypeId.DekanewtonMetersPerMeter) return Obtevia.Units.UnitName.DecanewtonMeterPerMeter;
            if (id == UnitTypeId.Dekanewtons) return Obtevia.Units.UnitName.Decanewton;
            if (id == UnitTypeId.DekanewtonsPerMeter) return Obtevia.Units.UnitName.DecanewtonPerMeter;
            if (id == UnitTypeId.DekanewtonsPerSquareMeter) return Obtevia.Units.UnitName.DecanewtonPerSquareMeter;
            if (id == UnitTypeId.Fahrenheit) return Obtevia.Units.UnitName.DegreeFahrenheit;
            // Foot is returned for four ids in all: Feet, FeetFractionalInches, StationingFeet and
            // StationingSurveyFeet. Meter comes from three ids (Meters, MetersCentimeters,
            // StationingMeters), and Degree also from three (Degrees, DegreesMinutes,
            // SlopeDegrees).
            if (id == UnitTypeId.Feet) return Obtevia.Units.UnitName.Foot;
            // Feet-and-fractional-inches is a display format for feet, so it gives Foot. The
            // number is still in feet; only the formatting is lost.
            if (id == UnitTypeId.FeetFractionalInches) return Obtevia.Units.UnitName.Foot;
            // The water-column and mercury heads carry a reference temperature in the Revit id,
            // and the library name leaves it out. The per-100-feet variant keeps its own separate
            // name.
            if (id == UnitTypeId.FeetOfWater39_2DegreesFahrenheit) return Obtevia.Units.UnitName.FootOfWater;
            if (id == UnitTypeId.FeetOfWater39_2DegreesFahrenheitPer100Feet) return Obtevia.Units.UnitName.FootOfWaterPer100Feet;
            if (id == UnitTypeId.FeetPerKip) return Obtevia.Units.UnitName.FootPerKip;
            if (id == UnitTypeId.FeetPerMinute) return Obtevia.Units.UnitName.FootPerMinute;
            if (id == UnitTypeId.FeetPerSecond) return Obtevia.Units.UnitName.FootPerSecond;
            if (id == UnitTypeId.FeetPerSecondSquared) return Obtevia.Units.UnitName.FootPerSquareSecond;
            if (id == UnitTypeId.FeetToTheFourthPower) return Obtevia.Units.UnitName.QuarticFoot;
            if (id == UnitTypeId.FeetToTheSixthPower) return Obtevia.Units.UnitName.SexticFoot;
            if (id == UnitTypeId.Footcandles) return Obtevia.Units.UnitName.Footcandle;
            if (id == UnitTypeId.Footlamberts) return Obtevia.Units.UnitName.Footlambert;
            if (id == UnitTypeId.Gradians) return Obtevia.Units.UnitName.Gradian;
            if (id == UnitTypeId.GrainsPerHourSquareFootInchMercury) return Obtevia.Units.UnitName.GrainPerHourSquareFootInchOfMercury;
            if (id == UnitTypeId.Hectares) return Obtevia.Units.UnitName.Hectare;
            // Hertz keeps its own name, distinct from the RevolutionPerSecond name given to
            // CyclesPerSecond.
            if (id == UnitTypeId.Hertz) return Obtevia.Units.UnitName.Hertz;
            if (id == UnitTypeId.Horsepower) return Obtevia.Units.UnitName.Horsepower;
            if (id == UnitTypeId.Hours) return Obtevia.Units.UnitName.Hour;
            if (id == UnitTypeId.HourSquareFootDegreesFahrenheitPerBritishThermalUnit) return Obtevia.Units.UnitName.HourSquareFootDegreeFahrenheitPerBritishThermalUnit;
            if (id == UnitTypeId.Inches) return Obtevia.Units.UnitName.Inch;
            if (id == UnitTypeId.InchesOfMercury32DegreesFahrenheit) return Obtevia.Units.UnitName.InchOfMercury;
            if (id == UnitTypeId.InchesOfWater60DegreesFahrenheit) return Obtevia.Units.UnitName.InchOfWater;
            if (id == UnitTypeId.InchesOfWater60DegreesFahrenheitPer100Feet) return Obtevia.Units.UnitName.InchOfWaterPer100Feet;
            if (id == UnitTypeId.InchesPerSecondSquared) return Obtevia.Units.UnitName.InchPerSquareSecond;
            if (id == UnitTypeId.InchesToTheFourthPower) return Obtevia.Units.UnitName.QuarticInch;
            if (id == UnitTypeId.InchesToTheSixthPower) return Obtevia.Units.UnitName.SexticInch;
            // Revit's Inverse ids map to the library's Reciprocal names, here and for kilonewtons
            // and kips just below.
            if (id == UnitTypeId.InverseDegreesCelsius) return Obtevia.Units.UnitName.ReciprocalDegreeCelsius;
            if (id == UnitTypeId.InverseDegreesFahrenheit) return Obtevia.Units.UnitName.ReciprocalDegreeFahrenheit;
            if (id == UnitTypeId.InverseKilonewtons) return Obtevia.Units.UnitName.ReciprocalKilonewton;
            if (id == UnitTypeId.InverseKips) return Obtevia.Units.UnitName.ReciprocalKip;
            if (id == UnitTypeId.Joules) return Obtevia.Units.UnitName.Joule;
            if (id == UnitTypeId.JoulesPerGram) return Obtevia.Units.UnitName.JoulePerGram;
            if (id == UnitTypeId.JoulesPerGramDegreeCelsius) return Obtevia.Units.UnitName.JoulePerGramDegreeCelsius;
            if (id == UnitTypeId.JoulesPerKelvin) return Obtevia.Units.UnitName.JoulePerKelvin;
            if (id == UnitTypeId.JoulesPerKilogramDegreeCelsius) return Obtevia.Units.UnitName.JoulePerKilogramDegreeCelsius;
            if (id == UnitTypeId.JoulesPerSquareMeterKelvin) return Obtevia.Units.UnitName.JoulePerSquareMeterKelvin;
            if (id == UnitTypeId.Kelvin) return Obtevia.Units.UnitName.Kelvin;
            if (id == UnitTypeId.Kiloamperes) return Obtevia.Units.UnitName.Kiloampere;
            if (id == UnitTypeId.Kilocalories) return Obtevia.Units.UnitName.Kilocalorie;
            if (id == UnitTypeId.KilocaloriesPerSecond) return Obtevia.Units.UnitName.KilocaloriePerSecond;
            if (id == UnitTypeId.KilogramForceMeters) return Obtevia.Units.UnitName.KilogramForceMeter;
            if (id == UnitTypeId.KilogramForceMetersPerMeter) return Obtevia.Units.UnitName.KilogramForceMeterPerMeter;
            if (id == UnitTypeId.Kilograms) return Obtevia.Units.UnitName.Kilogram;
            if (id == UnitTypeId.KilogramsForce) return Obtevia.Units.UnitName.KilogramForce;
            if (id == UnitTypeId.KilogramsForcePerMeter) return Obtevia.Units.UnitName.KilogramForcePerMeter;
            if (id == UnitTypeId.KilogramsForcePerSquareMeter) return Obtevia.Units.UnitName.KilogramForcePerSquareMeter;
            if (id == UnitTypeId.KilogramsPerCubicMeter) return Obtevia.Units.UnitName.KilogramPerCubicMeter;
            if (id == UnitTypeId.KilogramsPerHour) return Obtevia.Units.UnitName.KilogramPerHour;
            if (id == UnitTypeId.KilogramsPerKilogramKelvin) return Obtevia.Units.UnitName.KilogramPerKilogramKelvin;
            if (id == UnitTypeId.KilogramsPerMeter) return Obtevia.Units.UnitName.KilogramPerMeter;
            if (id == UnitTypeId.KilogramsPerMeterHour) return Obtevia.Units.UnitName.KilogramPerMeterHour;
            if (id == UnitTypeId.KilogramsPerMeterSecond) return Obtevia.Units.UnitName.KilogramPerMeterSecond;
            if (id == UnitTypeId.KilogramsPerMinute) return Obtevia.Units.UnitName.KilogramPerMinute;
            if (id == UnitTypeId.KilogramsPerSecond) return Obtevia.Units.UnitName.KilogramPerSecond;
            if (id == UnitTypeId.KilogramsPerSquareMeter) return Obtevia.Units.UnitName.KilogramPerSquareMeter;
            if (id == UnitTypeId.Kilojoules) return Obtevia.Units.UnitName.Kilojoule;
            if (id == UnitTypeId.KilojoulesPerKelvin) return Obtevia.Units.UnitName.KilojoulePerKelvin;
            if (id == UnitTypeId.KilojoulesPerSquareMeterKelvin) return Obtevia.Units.UnitName.KilojoulePerSquareMeterKelvin;
            if (id == UnitTypeId.KilometersPerHour) return Obtevia.Units.UnitName.KilometerPerHour;
            if (id == UnitTypeId.KilometersPerSecondSquared) return Obtevia.Units.UnitName.KilometerPerSquareSecond;
            if (id == UnitTypeId.KilonewtonMeters) return Obtevia.Units.UnitName.KilonewtonMeter;
            if (id == UnitTypeId.KilonewtonMetersPerDegree) return Obtevia.Units.UnitName.KilonewtonMeterPerDegree;
            if (id == UnitTypeId.KilonewtonMetersPerDegreePerMeter) return Obtevia.Units.UnitName.KilonewtonMeterPerDegreePerMeter;
            if (id == UnitTypeId.KilonewtonMetersPerMeter) return Obtevia.Units.UnitName.KilonewtonMeterPerMeter;
            if (id == UnitTypeId.Kilonewtons) return Obtevia.Units.UnitName.Kilonewton;
            if (id == UnitTypeId.KilonewtonsPerCubicMeter) return Obtevia.Units.UnitName.KilonewtonPerCubicMeter;
            if (id == UnitTypeId.KilonewtonsPerMeter) return Obtevia.Units.UnitName.KilonewtonPerMeter;
            if (id == UnitTypeId.KilonewtonsPerSquareCentimeter) return Obtevia.Units.UnitName.KilonewtonPerSquareCentimeter;
            if (id == UnitTypeId.KilonewtonsPerSquareMeter) return Obtevia.Units.UnitName.KilonewtonPerSquareMeter;
            if (id == UnitTypeId.KilonewtonsPerSquareMillimeter) return Obtevia.Units.UnitName.KilonewtonPerSquareMillimeter;
            if (id == UnitTypeId.Kilopascals) return Obtevia.Units.UnitName.Kilopascal;
            // Volt-amperes and watts keep separate names. Apparent and real power units therefore
            // stay distinguishable, even though ToMeasureType puts both specs under Power.
            if (id == UnitTypeId.KilovoltAmperes) return Obtevia.Units.UnitName.KilovoltAmpere;
            if (id == UnitTypeId.Kilovolts) return Obtevia.Units.UnitName.Kilovolt;
            if (id == UnitTypeId.KilowattHours) return Obtevia.Units.UnitName.KilowattHour;
            if (id == UnitTypeId.Kilowatts) return Obtevia.Units.UnitName.Kilowatt;
            if (id == UnitTypeId.KipFeet) return Obtevia.Units.UnitName.KipFoot;
            if (id == UnitTypeId.KipFeetPerDegree) return Obtevia.Units.UnitName.KipFootPerDegree;
            if (id == UnitTypeId.KipFeetPerDegreePerFoot) return Obtevia.Units.UnitName.KipFootPerDegreePerFoot;
            if (id == UnitTypeId.KipFeetPerFoot) return Obtevia.Units.UnitName.KipFootPerFoot;
            if (id == UnitTypeId.Kips) return Obtevia.Units.UnitName.Kip;
            if (id == UnitTypeId.KipsPerCubicFoot) return Obtevia.Units.UnitName.KipPerCubicFoot;
            if (id == UnitTypeId.KipsPerCubicInch) return Obtevia.Units.UnitName.KipPerCubicInch;
            if (id == UnitTypeId.KipsPerFoot) return Obtevia.Units.UnitName.KipPerFoot;
            if (id == UnitTypeId.KipsPerInch) return Obtevia.Units.UnitName.KipPerInch;
            if (id == UnitTypeId.KipsPerSquareFoot) return Obtevia.Units.UnitName.KipPerSquareFoot;
            if (id == UnitTypeId.KipsPerSquareInch) return Obtevia.Units.UnitName.KipPerSquareInch;
            if (id == UnitTypeId.Liters) return Obtevia.Units.UnitName.Liter;
            if (id == UnitTypeId.LitersPerHour) return Obtevia.Units.UnitName.LiterPerHour;
            if (id == UnitTypeId.LitersPerMinute) return Obtevia.Units.UnitName.LiterPerMinute;
            if (id == UnitTypeId.LitersPerSecond) return Obtevia.Units.UnitName.LiterPerSecond;
            if (id == UnitTypeId.LitersPerSecondCubicMeter) return Obtevia.Units.UnitName.LiterPerSecondCubicMeter;
            if (id == UnitTypeId.LitersPerSecondKilowatt) return Obtevia.Units.UnitName.LiterPerSecondKilowatt;
            if (id == UnitTypeId.LitersPerSecondSquareMeter) return Obtevia.Units.UnitName.LiterPerSecondSquareMeter;
            if (id == UnitTypeId.Lumens) return Obtevia.Units.UnitName.Lumen;
            if (id == UnitTypeId.LumensPerWatt) return Obtevia.Units.UnitName.LumenPerWatt;
            if (id == UnitTypeId.Lux) return Obtevia.Units.UnitName.Lux;
            if (id == UnitTypeId.MeganewtonMeters) return Obtevia.Units.UnitName.MeganewtonMeter;
            if (id == UnitTypeId.MeganewtonMetersPerMeter) return Obtevia.Units.UnitName.MeganewtonMeterPerMeter;
            if (id == UnitTypeId.Meganewtons) return Obtevia.Units.UnitName.Meganewton;
            if (id == UnitTypeId.MeganewtonsPerMeter) return Obtevia.Units.UnitName.MeganewtonPerMeter;
            if (id == UnitTypeId.MeganewtonsPerSquareMeter) return Obtevia.Units.UnitName.MeganewtonPerSquareMeter;
            if (id == UnitTypeId.Megapascals) return Obtevia.Units.UnitName.Megapascal;
            if (id == UnitTypeId.Meters) return Obtevia.Units.UnitName.Meter;
            // Meters-and-centimeters likewise gives plain Meter.
            if (id == UnitTypeId.MetersCentimeters) return Obtevia.Units.UnitName.Meter;
            if (id == UnitTypeId.MetersOfWaterColumn) return Obtevia.Units.UnitName.MeterOfWater;
            if (id == UnitTypeId.MetersOfWaterColumnPerMeter) return Obtevia.Units.UnitName.MeterOfWaterPerMeter;
            if (id == UnitTypeId.MetersPerKilonewton) return Obtevia.Units.UnitName.MeterPerKilonewton;
            if (id == UnitTypeId.MetersPerSecond) return Obtevia.Units.UnitName.MeterPerSecond;
            if (id == UnitTypeId.MetersPerSecondSquared) return Obtevia.Units.UnitName.MeterPerSquareSecond;
            if (id == UnitTypeId.MetersToTheFourthPower) return Obtevia.Units.UnitName.QuarticMeter;
            if (id == UnitTypeId.MetersToTheSixthPower) return Obtevia.Units.UnitName.SexticMeter;
            if (id == UnitTypeId.MicroinchesPerInchDegreeFahrenheit) return Obtevia.Units.UnitName.MicroinchPerInchDegreeFahrenheit;
            if (id == UnitTypeId.MicrometersPerMeterDegreeCelsius) return Obtevia.Units.UnitName.MicrometerPerMeterDegreeCelsius;
            if (id == UnitTypeId.MilesPerHour) return Obtevia.Units.UnitName.MilePerHour;
            if (id == UnitTypeId.MilesPerSecondSquared) return Obtevia.Units.UnitName.MilePerSquareSecond;
            if (id == UnitTypeId.Milliamperes) return Obtevia.Units.UnitName.Milliampere;
            if (id == UnitTypeId.Millimeters) return Obtevia.Units.UnitName.Millimeter;
            if (id == UnitTypeId.MillimetersOfMercury) return Obtevia.Units.UnitName.MillimeterOfMercury;
            if (id == UnitTypeId.MillimetersOfWaterColumn) return Obtevia.Units.UnitName.MillimeterOfWater;
            if (id == UnitTypeId.MillimetersOfWaterColumnPerMeter) return Obtevia.Units.UnitName.MillimeterOfWaterPerMeter;
            if (id == UnitTypeId.MillimetersToTheFourthPower) return Obtevia.Units.UnitName.QuarticMillimeter;
            if (id == UnitTypeId.MillimetersToTheSixthPower) return Obtevia.Units.UnitName.SexticMillimeter;
            if (id == UnitTypeId.Milliseconds) return Obtevia.Units.UnitName.Millisecond;
            if (id == UnitTypeId.Millivolts) return Obtevia.Units.UnitName.Millivolt;
            if (id == UnitTypeId.Minutes) return Obtevia.Units.UnitName.Minute;
            if (id == UnitTypeId.NanogramsPerPascalSecondSquareMeter) return Obtevia.Units.UnitName.NanogramPerPascalSecondSquareMeter;
            if (id == UnitTypeId.NewtonMeters) return Obtevia.Units.UnitName.NewtonMeter;
            if (id == UnitTypeId.NewtonMetersPerMeter) return Obtevia.Units.UnitName.NewtonMeterPerMeter;
            if (id == UnitTypeId.Newtons) return Obtevia.Units.UnitName.Newton;
            if (id == UnitTypeId.NewtonSecondsPerSquareMeter) return Obtevia.Units.UnitName.NewtonSecondPerSquareMeter;
            if (id == UnitTypeId.NewtonsPerMeter) return Obtevia.Units.UnitName.NewtonPerMeter;
            if (id == UnitTypeId.NewtonsPerSquareMeter) return Obtevia.Units.UnitName.NewtonPerSquareMeter;
            if (id == UnitTypeId.NewtonsPerSquareMillimeter) return Obtevia.Units.UnitName.NewtonPerSquareMillimeter;
            if (id == UnitTypeId.OhmMeters) return Obtevia.Units.UnitName.OhmMeter;
            if (id == UnitTypeId.Pascals) return Obtevia.Units.UnitName.Pascal;
            if (id == UnitTypeId.PascalSeconds) return Obtevia.Units.UnitName.PascalSecond;
            if (id == UnitTypeId.PascalsPerMeter) return Obtevia.Units.UnitName.PascalPerMeter;
            // Percentage and PerMille map to the distinct names Percent and PartsPerThousand, so a
            // value shown per mille is not reported as a percentage.
            if (id == UnitTypeId.Percentage) return Obtevia.Units.UnitName.Percent;
            if (id == UnitTypeId.PerMille) return Obtevia.Units.UnitName.PartsPerThousand;
            if (id == UnitTypeId.Pi) return Obtevia.Units.UnitName.Pi;
            if (id == UnitTypeId.PoundForceFeet) return Obtevia.Units.UnitName.PoundForceFoot;
            if (id == UnitTypeId.PoundForceFeetPerFoot) return Obtevia.Units.UnitName.PoundForceFootPerFoot;
            if (id == UnitTypeId.PoundForceSecondsPerSquareFoot) return Obtevia.Units.UnitName.PoundForceSecondPerSquareFoot;
            if (id == UnitTypeId.PoundsForce) return Obtevia.Units.UnitName.PoundForce;
            if (id == UnitTypeId.PoundsForcePerCubicFoot) return Obtevia.Units.UnitName.PoundForcePerCubicFoot;
            if (id == UnitTypeId.PoundsForcePerFoot) return Obtevia.Units.UnitName.PoundForcePerFoot;
            if (id == UnitTypeId.PoundsForcePerSquareFoot) return Obtevia.Units.UnitName.PoundForcePerSquareFoot;
            if (id == UnitTypeId.PoundsForcePerSquareInch) return Obtevia.Units.UnitName.PoundForcePerSquareInch;
            if (id == UnitTypeId.PoundsMass) return Obtevia.Units.UnitName.PoundMass;
            // The pounds-mass density and flow ids map to names without Mass. PoundsMass,
            // PoundsMassPerSquareFoot and PoundsMassPerPoundDegreeFahrenheit keep it, and
            // BritishThermalUnitsPerPound gains it. Each line must therefore name the exact
            // library member.
            if (id == UnitTypeId.PoundsMassPerCubicFoot) return Obtevia.Units.UnitName.PoundPerCubicFoot;
            if (id == UnitTypeId.PoundsMassPerCubicInch) return Obtevia.Units.UnitName.PoundPerCubicInch;
            if (id == UnitTypeId.PoundsMassPerFoot) return Obtevia.Units.UnitName.PoundPerFoot;
            if (id == UnitTypeId.PoundsMassPerFootHour) return Obtevia.Units.UnitName.PoundPerFootHour;
            if (id == UnitTypeId.PoundsMassPerFootSecond) return Obtevia.Units.UnitName.PoundPerFootSecond;
            if (id == UnitTypeId.PoundsMassPerHour) return Obtevia.Units.UnitName.PoundPerHour;
            if (id == UnitTypeId.PoundsMassPerMinute) return Obtevia.Units.UnitName.PoundPerMinute;
            if (id == UnitTypeId.PoundsMassPerPoundDegreeFahrenheit) return Obtevia.Units.UnitName.PoundMassPerPoundMassDegreeFahrenheit;
            if (id == UnitTypeId.PoundsMassPerSecond) return Obtevia.Units.UnitName.PoundPerSecond;
            if (id == UnitTypeId.PoundsMassPerSquareFoot) return Obtevia.Units.UnitName.PoundMassPerSquareFoot;
            if (id == UnitTypeId.Radians) return Obtevia.Units.UnitName.Radian;
            if (id == UnitTypeId.RadiansPerSecond) return Obtevia.Units.UnitName.RadianPerSecond;
            if (id == UnitTypeId.Rankine) return Obtevia.Units.UnitName.DegreeRankine;
            if (id == UnitTypeId.RevolutionsPerMinute) return Obtevia.Units.UnitName.RevolutionPerMinute;
            if (id == UnitTypeId.RevolutionsPerSecond) return Obtevia.Units.UnitName.RevolutionPerSecond;
            if (id == UnitTypeId.Seconds) return Obtevia.Units.UnitName.Second;
            // SlopeDegrees gives Degree, the same name as an angle in degrees. A slope shown in
            // degrees is therefore not told apart from an angle.
            if (id == UnitTypeId.SlopeDegrees) return Obtevia.Units.UnitName.Degree;
            if (id == UnitTypeId.SquareCentimeters) return Obtevia.Units.UnitName.SquareCentimeter;
            if (id == UnitTypeId.SquareCentimetersPerMeter) return Obtevia.Units.UnitName.SquareCentimeterPerMeter;
            if (id == UnitTypeId.SquareFeet) return Obtevia.Units.UnitName.SquareFoot;
            // The Revit ids say Thousand or Per1000 where the library uses Kilo, here and for
            // ThousandBritishThermalUnitsPerHour below.
            if (id == UnitTypeId.SquareFeetPer1000BritishThermalUnitsPerHour) return Obtevia.Units.UnitName.SquareFootPerKiloBritishThermalUnitPerHour;
            if (id == UnitTypeId.SquareFeetPerFoot) return Obtevia.Units.UnitName.SquareFootPerFoot;
            if (id == UnitTypeId.SquareFeetPerKip) return Obtevia.Units.UnitName.SquareFootPerKip;
            if (id == UnitTypeId.SquareFeetPerSecond) return Obtevia.Units.UnitName.SquareFootPerSecond;
            if (id == UnitTypeId.SquareFeetPerTonOfRefrigeration) return Obtevia.Units.UnitName.SquareFootPerTonOfRefrigeration;
            if (id == UnitTypeId.SquareInches) return Obtevia.Units.UnitName.SquareInch;
            if (id == UnitTypeId.SquareInchesPerFoot) return Obtevia.Units.UnitName.SquareInchPerFoot;
            if (id == UnitTypeId.SquareMeterKelvinsPerWatt) return Obtevia.Units.UnitName.SquareMeterKelvinPerWatt;
            if (id == UnitTypeId.SquareMeters) return Obtevia.Units.UnitName.SquareMeter;
            if (id == UnitTypeId.SquareMetersPerKilonewton) return Obtevia.Units.UnitName.SquareMeterPerKilonewton;
            if (id == UnitTypeId.SquareMetersPerKilowatt) return Obtevia.Units.UnitName.SquareMeterPerKilowatt;
            if (id == UnitTypeId.SquareMetersPerMeter) return Obtevia.Units.UnitName.SquareMeterPerMeter;
            if (id == UnitTypeId.SquareMetersPerSecond) return Obtevia.Units.UnitName.SquareMeterPerSecond;
            if (id == UnitTypeId.SquareMillimeters) return Obtevia.Units.UnitName.SquareMillimeter;
            if (id == UnitTypeId.SquareMillimetersPerMeter) return Obtevia.Units.UnitName.SquareMillimeterPerMeter;
            // The stationing formats give plain lengths. Survey-foot stationing gives Foot, not
            // UsSurveyFoot, so any difference between the two foot definitions is not kept for
            // stationing.
            if (id == UnitTypeId.StationingFeet) return Obtevia.Units.UnitName.Foot;
            if (id == UnitTypeId.StationingMeters) return Obtevia.Units.UnitName.Meter;
            if (id == UnitTypeId.StationingSurveyFeet) return Obtevia.Units.UnitName.Foot;
            if (id == UnitTypeId.Therms) return Obtevia.Units.UnitName.Therm;
            if (id == UnitTypeId.ThousandBritishThermalUnitsPerHour) return Obtevia.Units.UnitName.KiloBritishThermalUnitPerHour;
            // The metric tonne-force ids map to TonForce names and the metric mass maps to Tonne.
            // The US ids map to the separately named UsTonForce and UsTon, so metric and US tons
            // stay distinct.
            if (id == UnitTypeId.TonneForceMeters) return Obtevia.Units.UnitName.TonForceMeter;
            if (id == UnitTypeId.TonneForceMetersPerMeter) return Obtevia.Units.UnitName.TonForceMeterPerMeter;
            if (id == UnitTypeId.Tonnes) return Obtevia.Units.UnitName.Tonne;
            if (id == UnitTypeId.TonnesForce) return Obtevia.Units.UnitName.TonForce;
            if (id == UnitTypeId.TonnesForcePerMeter) return Obtevia.Units.UnitName.TonForcePerMeter;
            if (id == UnitTypeId.TonnesForcePerSquareMeter) return Obtevia.Units.UnitName.TonForcePerSquareMeter;
            if (id == UnitTypeId.TonsOfRefrigeration) return Obtevia.Units.UnitName.TonOfRefrigeration;
            // US gallons keep a Us-prefixed name, as do survey feet and US tons, so they never
            // merge with the like-named imperial or metric units.
            if (id == UnitTypeId.UsGallons) return Obtevia.Units.UnitName.UsGallon;
            if (id == UnitTypeId.UsGallonsPerHour) return Obtevia.Units.UnitName.UsGallonPerHour;
            if (id == UnitTypeId.UsGallonsPerMinute) return Obtevia.Units.UnitName.UsGallonPerMinute;
            // Plain UsSurveyFoot keeps its own name, unlike StationingSurveyFeet above.
            if (id == UnitTypeId.UsSurveyFeet) return Obtevia.Units.UnitName.UsSurveyFoot;
            if (id == UnitTypeId.UsTonnesForce) return Obtevia.Units.UnitName.UsTonForce;
            if (id == UnitTypeId.UsTonnesMass) return Obtevia.Units.UnitName.UsTon;
            if (id == UnitTypeId.VoltAmperes) return Obtevia.Units.UnitName.VoltAmpere;
            if (id == UnitTypeId.VoltAmperesPerSquareFoot) return Obtevia.Units.UnitName.VoltAmperePerSquareFoot;
            if (id == UnitTypeId.VoltAmperesPerSquareMeter) return Obtevia.Units.UnitName.VoltAmperePerSquareMeter;
            if (id == UnitTypeId.Volts) return Obtevia.Units.UnitName.Volt;
            // Watts and its per-length, per-area and per-volume forms each have their own library
            // name, so a power density is never reported as plain Watt.
            if (id == UnitTypeId.Watts) return Obtevia.Units.UnitName.Watt;
            if (id == UnitTypeId.WattsPerCubicFoot) return Obtevia.Units.UnitName.WattPerCubicFoot;
            if (id == UnitTypeId.WattsPerCubicFootPerMinute) return Obtevia.Units.UnitName.WattPerCubicFootPerMinute;
            if (id == UnitTypeId.WattsPerCubicMeter) return Obtevia.Units.UnitName.WattPerCubicMeter;
            if (id == UnitTypeId.WattsPerCubicMeterPerSecond) return Obtevia.Units.UnitName.WattPerCubicMeterPerSecond;
            if (id == UnitTypeId.WattsPerFoot) return Obtevia.Units.UnitName.WattPerFoot;
            if (id == UnitTypeId.WattsPerMeter) return Obtevia.Units.UnitName.WattPerMeter;
            if (id == UnitTypeId.WattsPerMeterKelvin) return Obtevia.Units.UnitName.WattPerMeterKelvin;
            if (id == UnitTypeId.WattsPerSquareFoot) return Obtevia.Units.UnitName.WattPerSquareFoot;
            if (id == UnitTypeId.WattsPerSquareMeter) return Obtevia.Units.UnitName.WattPerSquareMeter;
            if (id == UnitTypeId.WattsPerSquareMeterKelvin) return Obtevia.Units.UnitName.WattPerSquareMeterKelvin;
            // Any id not listed falls through to UnitName.Null, the same result the four currency
            // ids get. Callers cannot tell an unlisted unit from a currency unit by the name
            // alone.
            return Obtevia.Units.UnitName.Null;
        }
    }
}
