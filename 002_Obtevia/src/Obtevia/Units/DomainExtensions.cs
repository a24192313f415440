/*
 * Translates unit and measure identifiers between the enumerations of Obtevia.MicroIfc and the
 * domain's Unit and MeasureType, in both directions, using plain switch statements with no shared
 * state. The methods come in pairs: SI unit names to and from Unit, base unit kinds to and from
 * MeasureType, derived unit kinds to and from MeasureType, and defined measure types to and from
 * MeasureType. The SI, base and derived pairs mirror each other case for case. The defined-type
 * pair does not, because several defined types collapse onto one MeasureType and the reverse picks
 * one of them. Inputs that match no case fall to a NULL or Null member, to a Unit built from
 * UnitName.Null, or to a null MeasureType, depending on the direction.
 */
using Obtevia.MicroIfc;

namespace Obtevia.Units
{
    /// <summary>
    /// The class holds no fields, so each result depends only on the argument, and the methods can
    /// be called in any order. The three overloads named ToMeasureType are chosen by the
    /// compile-time type of the receiver (IfcUnitEnum, IfcDerivedUnitEnum or DefinedTypeEnum), so
    /// the same call text can land in different tables.
    /// </summary>
    public static class DomainExtensions
    {

        /// <summary>
        /// Builds a Unit from the UnitName that pairs with the given IFC SI name, using 30 explicit
        /// cases. A new Unit is constructed on each call rather than looked up. Only the name is an
        /// input, so any scale a caller keeps beside the IFC name does not reach the result. For
        /// example, a mass unit named GRAM comes out as Unit(UnitName.Gram) whatever prefix the
        /// caller holds.
        /// </summary>
        public static Unit ToUnit(this IfcSIUnitName siUnitName)
        {
            switch (siUnitName)
            {
                case IfcSIUnitName.AMPERE: return new Unit(UnitName.Ampere);
                case IfcSIUnitName.BECQUEREL: return new Unit(UnitName.Becquerel);
                case IfcSIUnitName.CANDELA: return new Unit(UnitName.Candela);
                case IfcSIUnitName.COULOMB: return new Unit(UnitName.Coulomb);
                // The IFC member is spelled METRE and the domain member Meter. Matching is by enum
                // member, not by text, so the spelling difference has no effect. The same holds
                // for SQUARE_METRE and METRE further down.
                case IfcSIUnitName.CUBIC_METRE: return new Unit(UnitName.CubicMeter);
                // DEGREE_CELSIUS and KELVIN map to two separate UnitNames. Nothing here converts
                // between them, so a temperature keeps whichever scale the IFC name carried.
                case IfcSIUnitName.DEGREE_CELSIUS: return new Unit(UnitName.DegreeCelsius);
                case IfcSIUnitName.FARAD: return new Unit(UnitName.Farad);
                case IfcSIUnitName.GRAM: return new Unit(UnitName.Gram);
                case IfcSIUnitName.GRAY: return new Unit(UnitName.Gray);
                case IfcSIUnitName.HENRY: return new Unit(UnitName.Henry);
                case IfcSIUnitName.HERTZ: return new Unit(UnitName.Hertz);
                case IfcSIUnitName.JOULE: return new Unit(UnitName.Joule);
                case IfcSIUnitName.KELVIN: return new Unit(UnitName.Kelvin);
                case IfcSIUnitName.LUMEN: return new Unit(UnitName.Lumen);
                case IfcSIUnitName.LUX: return new Unit(UnitName.Lux);
                case IfcSIUnitName.METRE: return new Unit(UnitName.Meter);
                case IfcSIUnitName.MOLE: return new Unit(UnitName.Mole);
                case IfcSIUnitName.NEWTON: return new Unit(UnitName.Newton);
                case IfcSIUnitName.OHM: return new Unit(UnitName.Ohm);
                case IfcSIUnitName.PASCAL: return new Unit(UnitName.Pascal);
                case IfcSIUnitName.RADIAN: return new Unit(UnitName.Radian);
                case IfcSIUnitName.SECOND: return new Unit(UnitName.Second);
                case IfcSIUnitName.SIEMENS: return new Unit(UnitName.Siemens);
                case IfcSIUnitName.SIEVERT: return new Unit(UnitName.Sievert);
                case IfcSIUnitName.SQUARE_METRE: return new Unit(UnitName.SquareMeter);
                case IfcSIUnitName.STERADIAN: return new Unit(UnitName.Steradian);
                case IfcSIUnitName.TESLA: return new Unit(UnitName.Tesla);
                case IfcSIUnitName.VOLT: return new Unit(UnitName.Volt);
                case IfcSIUnitName.WATT: return new Unit(UnitName.Watt);
                case IfcSIUnitName.WEBER: return new Unit(UnitName.Weber);
                // Any IFC name outside the 30 listed, including IfcSIUnitName.NULL, gives a Unit
                // built from UnitName.Null instead of throwing. A caller that needs to tell a real
                // unit from no match has to check for that Null name itself. The result is never
                // missing, so a plain null check will not catch the no-match case.
                default: return new Unit(UnitName.Null);
            }
        }

        /// <summary>
        /// Inverse of ToUnit, reading the Unit through its AsUnitName property. The 30 cases pair
        /// the same members as ToUnit, so a name passed through ToUnit comes back unchanged
        /// whenever AsUnitName reports the name the Unit was built from. For example, METRE becomes
        /// Unit(UnitName.Meter), which gives METRE again.
        /// </summary>
        public static IfcSIUnitName ToIfcSIUnit(this Unit unit)
        {
            // Only AsUnitName is consulted. Two Units that report the same name give the same IFC
            // name, whatever else they hold.
            switch (unit.AsUnitName)
            {
                case UnitName.Ampere: return IfcSIUnitName.AMPERE;
                case UnitName.Becquerel: return IfcSIUnitName.BECQUEREL;
                case UnitName.Candela: return IfcSIUnitName.CANDELA;
                case UnitName.Coulomb: return IfcSIUnitName.COULOMB;
                case UnitName.CubicMeter: return IfcSIUnitName.CUBIC_METRE;
                case UnitName.DegreeCelsius: return IfcSIUnitName.DEGREE_CELSIUS;
                case UnitName.Farad: return IfcSIUnitName.FARAD;
                case UnitName.Gram: return IfcSIUnitName.GRAM;
                case UnitName.Gray: return IfcSIUnitName.GRAY;
                case UnitName.Henry: return IfcSIUnitName.HENRY;
                case UnitName.Hertz: return IfcSIUnitName.HERTZ;
                case UnitName.Joule: return IfcSIUnitName.JOULE;
                case UnitName.Kelvin: return IfcSIUnitName.KELVIN;
                case UnitName.Lumen: return IfcSIUnitName.LUMEN;
                case UnitName.Lux: return IfcSIUnitName.LUX;
                // Meter maps back to METRE, completing the pair that ToUnit forms in the other
                // direction. Adding a UnitName case here without the matching case in ToUnit would
                // break that round trip.
                case UnitName.Meter: return IfcSIUnitName.METRE;
                case UnitName.Mole: return IfcSIUnitName.MOLE;
                case UnitName.Newton: return IfcSIUnitName.NEWTON;
                case UnitName.Ohm: return IfcSIUnitName.OHM;
                case UnitName.Pascal: return IfcSIUnitName.PASCAL;
                case UnitName.Radian: return IfcSIUnitName.RADIAN;
                case UnitName.Second: return IfcSIUnitName.SECOND;
                case UnitName.Siemens: return IfcSIUnitName.SIEMENS;
                case UnitName.Sievert: return IfcSIUnitName.SIEVERT;
                case UnitName.SquareMeter: return IfcSIUnitName.SQUARE_METRE;
                case UnitName.Steradian: return IfcSIUnitName.STERADIAN;
                case UnitName.Tesla: return IfcSIUnitName.TESLA;
                case UnitName.Volt: return IfcSIUnitName.VOLT;
                case UnitName.Watt: return IfcSIUnitName.WATT;
                case UnitName.Weber: return IfcSIUnitName.WEBER;
                // Any UnitName without a case lands here, and UnitName.Null does too. The no-match
                // Unit from ToUnit therefore comes back as IfcSIUnitName.NULL, so the sentinel
                // survives a round trip in both directions.
                default: return IfcSIUnitName.NULL;
            }
        }

        /// <summary>
        /// Maps the 29 IFC base unit kinds onto MeasureType. The return type is nullable, so no
        /// match is reported as null rather than through a sentinel member. Callers must test for a
        /// value before using it. IfcUnitEnum.NULL, which ToIfcUnitEnum uses as its own sentinel,
        /// has no case and so also yields null.
        /// </summary>
        public static MeasureType? ToMeasureType(this IfcUnitEnum unit)
        {
            switch (unit)
            {
                case IfcUnitEnum.ABSORBEDDOSEUNIT: return MeasureType.AbsorbedDose;
                case IfcUnitEnum.AMOUNTOFSUBSTANCEUNIT: return MeasureType.AmountOfSubstance;
                case IfcUnitEnum.AREAUNIT: return MeasureType.Area;
                case IfcUnitEnum.DOSEEQUIVALENTUNIT: return MeasureType.DoseEquivalent;
                case IfcUnitEnum.ELECTRICCAPACITANCEUNIT: return MeasureType.ElectricCapacitance;
                case IfcUnitEnum.ELECTRICCHARGEUNIT: return MeasureType.ElectricCharge;
                case IfcUnitEnum.ELECTRICCONDUCTANCEUNIT: return MeasureType.ElectricConductance;
                case IfcUnitEnum.ELECTRICCURRENTUNIT: return MeasureType.ElectricCurrent;
                case IfcUnitEnum.ELECTRICRESISTANCEUNIT: return MeasureType.ElectricResistance;
                case IfcUnitEnum.ELECTRICVOLTAGEUNIT: return MeasureType.ElectricVoltage;
                case IfcUnitEnum.ENERGYUNIT: return MeasureType.Energy;
                case IfcUnitEnum.FORCEUNIT: return MeasureType.Force;
                case IfcUnitEnum.FREQUENCYUNIT: return MeasureType.Frequency;
                case IfcUnitEnum.ILLUMINANCEUNIT: return MeasureType.Illuminance;
                case IfcUnitEnum.INDUCTANCEUNIT: return MeasureType.Inductance;
                case IfcUnitEnum.LENGTHUNIT: return MeasureType.Length;
                case IfcUnitEnum.LUMINOUSFLUXUNIT: return MeasureType.LuminousFlux;
                case IfcUnitEnum.LUMINOUSINTENSITYUNIT: return MeasureType.LuminousIntensity;
                case IfcUnitEnum.MAGNETICFLUXDENSITYUNIT: return MeasureType.MagneticFluxDensity;
                case IfcUnitEnum.MAGNETICFLUXUNIT: return MeasureType.MagneticFlux;
                case IfcUnitEnum.MASSUNIT: return MeasureType.Mass;
                // The IFC plane-angle unit kind becomes the general Angle kind. The same Angle
                // also comes from COMPOUNDPLANEANGLEUNIT in the derived mapping and from three
                // defined types. Once converted, the plane-versus-compound distinction is gone.
                case IfcUnitEnum.PLANEANGLEUNIT: return MeasureType.Angle;
                case IfcUnitEnum.POWERUNIT: return MeasureType.Power;
                case IfcUnitEnum.PRESSUREUNIT: return MeasureType.Pressure;
                case IfcUnitEnum.RADIOACTIVITYUNIT: return MeasureType.RadioActivity;
                case IfcUnitEnum.SOLIDANGLEUNIT: return MeasureType.SolidAngle;
                case IfcUnitEnum.THERMODYNAMICTEMPERATUREUNIT: return MeasureType.ThermodynamicTemperature;
                case IfcUnitEnum.TIMEUNIT: return MeasureType.Time;
                case IfcUnitEnum.VOLUMEUNIT: return MeasureType.Volume;
                // Unlisted unit kinds give null. A caller can fall back to the derived-unit
                // overload, because none of the 29 kinds above appears there except through Angle.
                default: return null;
            }
        }

        /// <summary>
        /// Reverse of the base unit kind mapping, with the same 29 pairs. The no-match result is
        /// the IfcUnitEnum.NULL member, not null. Among the kinds named in this file, Angle is the
        /// only MeasureType that gives a non-NULL answer both here and in ToIfcDerivedUnitEnum. Any
        /// other kind succeeds in at most one of the two.
        /// </summary>
        public static IfcUnitEnum ToIfcUnitEnum(this MeasureType measureType)
        {
            switch (measureType)
            {
                case MeasureType.AbsorbedDose: return IfcUnitEnum.ABSORBEDDOSEUNIT;
                case MeasureType.AmountOfSubstance: return IfcUnitEnum.AMOUNTOFSUBSTANCEUNIT;
                // Angle is written as PLANEANGLEUNIT here, but as COMPOUNDPLANEANGLEUNIT by
                // ToIfcDerivedUnitEnum. Which of the two methods the caller uses therefore decides
                // how an angle unit is expressed in IFC.
                case MeasureType.Angle: return IfcUnitEnum.PLANEANGLEUNIT;
                case MeasureType.Area: return IfcUnitEnum.AREAUNIT;
                case MeasureType.DoseEquivalent: return IfcUnitEnum.DOSEEQUIVALENTUNIT;
                case MeasureType.ElectricCapacitance: return IfcUnitEnum.ELECTRICCAPACITANCEUNIT;
                case MeasureType.ElectricCharge: return IfcUnitEnum.ELECTRICCHARGEUNIT;
                case MeasureType.ElectricConductance: return IfcUnitEnum.ELECTRICCONDUCTANCEUNIT;
                case MeasureType.ElectricCurrent: return IfcUnitEnum.ELECTRICCURRENTUNIT;
                case MeasureType.ElectricResistance: return IfcUnitEnum.ELECTRICRESISTANCEUNIT;
                case MeasureType.ElectricVoltage: return IfcUnitEnum.ELECTRICVOLTAGEUNIT;
                case MeasureType.Energy: return IfcUnitEnum.ENERGYUNIT;
                case MeasureType.Force: return IfcUnitEnum.FORCEUNIT;
                case MeasureType.Frequency: return IfcUnitEnum.FREQUENCYUNIT;
                case MeasureType.Illuminance: return IfcUnitEnum.ILLUMINANCEUNIT;
                case MeasureType.Inductance: return IfcUnitEnum.INDUCTANCEUNIT;
                case MeasureType.Length: return IfcUnitEnum.LENGTHUNIT;
                case MeasureType.LuminousFlux: return IfcUnitEnum.LUMINOUSFLUXUNIT;
                case MeasureType.LuminousIntensity: return IfcUnitEnum.LUMINOUSINTENSITYUNIT;
                case MeasureType.MagneticFlux: return IfcUnitEnum.MAGNETICFLUXUNIT;
                case MeasureType.MagneticFluxDensity: return IfcUnitEnum.MAGNETICFLUXDENSITYUNIT;
                case MeasureType.Mass: return IfcUnitEnum.MASSUNIT;
                case MeasureType.Power: return IfcUnitEnum.POWERUNIT;
                case MeasureType.Pressure: return IfcUnitEnum.PRESSUREUNIT;
                case MeasureType.RadioActivity: return IfcUnitEnum.RADIOACTIVITYUNIT;
                case MeasureType.SolidAngle: return IfcUnitEnum.SOLIDANGLEUNIT;
                case MeasureType.ThermodynamicTemperature: return IfcUnitEnum.THERMODYNAMICTEMPERATUREUNIT;
                case MeasureType.Time: return IfcUnitEnum.TIMEUNIT;
                case MeasureType.Volume: return IfcUnitEnum.VOLUMEUNIT;

                // Derived kinds such as Acceleration or Torque land here. So do Count, Currency,
                // Numeric and Ratio, which have no unit kind in either unit mapping. For example,
                // MeasureType.Ratio gives IfcUnitEnum.NULL here and IfcDerivedUnitEnum.NULL from
                // the derived method.
                default: return IfcUnitEnum.NULL;
                }
        }

        /// <summary>
        /// Maps the 52 IFC derived unit kinds onto MeasureType, returning null for no match in the
        /// same way as the base unit overload. The only MeasureType this shares with the base unit
        /// mapping is Angle. Every other result names a kind that ToIfcUnitEnum would send to NULL.
        /// </summary>
        public static MeasureType? ToMeasureType(this IfcDerivedUnitEnum derivedUnit)
        {
            switch (derivedUnit)
            {
                case IfcDerivedUnitEnum.ACCELERATIONUNIT: return MeasureType.Acceleration;
                case IfcDerivedUnitEnum.ANGULARVELOCITYUNIT: return MeasureType.AngularVelocity;
                case IfcDerivedUnitEnum.AREADENSITYUNIT: return MeasureType.AreaDensity;
                // The compound plane angle kind collapses into the same Angle as PLANEANGLEUNIT.
                // ToIfcDerivedUnitEnum maps Angle back to this member, so the derived-unit round
                // trip for it is exact.
                case IfcDerivedUnitEnum.COMPOUNDPLANEANGLEUNIT: return MeasureType.Angle;
                case IfcDerivedUnitEnum.CURVATUREUNIT: return MeasureType.Curvature;
                case IfcDerivedUnitEnum.DYNAMICVISCOSITYUNIT: return MeasureType.DynamicViscosity;
                case IfcDerivedUnitEnum.HEATFLUXDENSITYUNIT: return MeasureType.HeatFluxDensity;
                case IfcDerivedUnitEnum.HEATINGVALUEUNIT: return MeasureType.HeatingValue;
                // The IFC integer count rate kind becomes CountRate. This is a separate kind from
                // Count, which only the defined-type mapping produces, from IfcCountMeasure.
                case IfcDerivedUnitEnum.INTEGERCOUNTRATEUNIT: return MeasureType.CountRate;
                case IfcDerivedUnitEnum.IONCONCENTRATIONUNIT: return MeasureType.IonConcentration;
                case IfcDerivedUnitEnum.ISOTHERMALMOISTURECAPACITYUNIT: return MeasureType.IsothermalMoistureCapacity;
                case IfcDerivedUnitEnum.KINEMATICVISCOSITYUNIT: return MeasureType.KinematicViscosity;
                case IfcDerivedUnitEnum.LINEARFORCEUNIT: return MeasureType.LinearForce;
                case IfcDerivedUnitEnum.LINEARMOMENTUNIT: return MeasureType.LinearMoment;
                case IfcDerivedUnitEnum.LINEARSTIFFNESSUNIT: return MeasureType.LinearStiffness;
                case IfcDerivedUnitEnum.LINEARVELOCITYUNIT: return MeasureType.LinearVelocity;
                case IfcDerivedUnitEnum.LUMINOUSINTENSITYDISTRIBUTIONUNIT: return MeasureType.LuminousIntensityDistribution;
                case IfcDerivedUnitEnum.MASSDENSITYUNIT: return MeasureType.MassDensity;
                case IfcDerivedUnitEnum.MASSFLOWRATEUNIT: return MeasureType.MassFlowRate;
                case IfcDerivedUnitEnum.MASSPERLENGTHUNIT: return MeasureType.MassPerLength;
                case IfcDerivedUnitEnum.MODULUSOFELASTICITYUNIT: return MeasureType.ModulusOfElasticity;
                case IfcDerivedUnitEnum.MODULUSOFLINEARSUBGRADEREACTIONUNIT: return MeasureType.ModulusOfLinearSubgradeReaction;
                case IfcDerivedUnitEnum.MODULUSOFROTATIONALSUBGRADEREACTIONUNIT: return MeasureType.ModulusOfRotationalSubgradeReaction;
                case IfcDerivedUnitEnum.MODULUSOFSUBGRADEREACTIONUNIT: return MeasureType.ModulusOfSubgradeReaction;
                case IfcDerivedUnitEnum.MOISTUREDIFFUSIVITYUNIT: return MeasureType.MoistureDiffusivity;
                case IfcDerivedUnitEnum.MOLECULARWEIGHTUNIT: return MeasureType.MolecularWeight;
                case IfcDerivedUnitEnum.MOMENTOFINERTIAUNIT: return MeasureType.MomentOfInertia;
                case IfcDerivedUnitEnum.PHUNIT: return MeasureType.PH;
                case IfcDerivedUnitEnum.PLANARFORCEUNIT: return MeasureType.PlanarForce;
                case IfcDerivedUnitEnum.ROTATIONALFREQUENCYUNIT: return MeasureType.RotationalFrequency;
                case IfcDerivedUnitEnum.ROTATIONALMASSUNIT: return MeasureType.RotationalMass;
                case IfcDerivedUnitEnum.ROTATIONALSTIFFNESSUNIT: return MeasureType.RotationalStiffness;
                // The IFC member reads SECTIONAREA while the domain member reads Sectional. The
                // pairing is kept in both directions, because the reverse method maps
                // SectionalAreaIntegral back to this member.
                case IfcDerivedUnitEnum.SECTIONAREAINTEGRALUNIT: return MeasureType.SectionalAreaIntegral;
                case IfcDerivedUnitEnum.SECTIONMODULUSUNIT: return MeasureType.SectionModulus;
                case IfcDerivedUnitEnum.SHEARMODULUSUNIT: return MeasureType.ShearModulus;
                case IfcDerivedUnitEnum.SOUNDPOWERLEVELUNIT: return MeasureType.SoundPowerLevel;
                case IfcDerivedUnitEnum.SOUNDPOWERUNIT: return MeasureType.SoundPower;
                case IfcDerivedUnitEnum.SOUNDPRESSURELEVELUNIT: return MeasureType.SoundPressureLevel;
                case IfcDerivedUnitEnum.SOUNDPRESSUREUNIT: return MeasureType.SoundPressure;
                case IfcDerivedUnitEnum.SPECIFICHEATCAPACITYUNIT: return MeasureType.SpecificHeatCapacity;
                case IfcDerivedUnitEnum.TEMPERATUREGRADIENTUNIT: return MeasureType.TemperatureGradient;
                case IfcDerivedUnitEnum.TEMPERATURERATEOFCHANGEUNIT: return MeasureType.TemperatureRateOfChange;
                case IfcDerivedUnitEnum.THERMALADMITTANCEUNIT: return MeasureType.ThermalAdmittance;
                // The IFC unit kind is named for conductance while the MeasureType is
                // ThermalConductivity. The reverse method pairs them the same way, and the
                // defined-type mapping reaches the same kind from IfcThermalConductivityMeasure.
                case IfcDerivedUnitEnum.THERMALCONDUCTANCEUNIT: return MeasureType.ThermalConductivity;
                case IfcDerivedUnitEnum.THERMALEXPANSIONCOEFFICIENTUNIT: return MeasureType.ThermalExpansionCoefficient;
                case IfcDerivedUnitEnum.THERMALRESISTANCEUNIT: return MeasureType.ThermalResistance;
                case IfcDerivedUnitEnum.THERMALTRANSMITTANCEUNIT: return MeasureType.ThermalTransmittance;
                case IfcDerivedUnitEnum.TORQUEUNIT: return MeasureType.Torque;
                case IfcDerivedUnitEnum.VAPORPERMEABILITYUNIT: return MeasureType.VaporPermeability;
                case IfcDerivedUnitEnum.VOLUMETRICFLOWRATEUNIT: return MeasureType.VolumetricFlowRate;
                case IfcDerivedUnitEnum.WARPINGCONSTANTUNIT: return MeasureType.WarpingConstant;
                case IfcDerivedUnitEnum.WARPINGMOMENTUNIT: return MeasureType.WarpingMoment;
                // Unmatched derived kinds, including IfcDerivedUnitEnum.NULL, give null.
                default: return null;
            }
        }

        /// <summary>
        /// Reverse of the derived unit mapping, with the same 52 pairs. It returns the
        /// IfcDerivedUnitEnum.NULL member when the kind has no derived unit. For example, Length
        /// and Mass, which belong to the base unit kinds, land in the default here.
        /// </summary>
        public static IfcDerivedUnitEnum ToIfcDerivedUnitEnum(this MeasureType measureType)
        {
            switch (measureType)
            {
                case MeasureType.Acceleration: return IfcDerivedUnitEnum.ACCELERATIONUNIT;
                // Angle maps to the compound plane angle member. The base unit method instead maps
                // it to PLANEANGLEUNIT, so an angle can be expressed either way depending on which
                // method is called.
                case MeasureType.Angle: return IfcDerivedUnitEnum.COMPOUNDPLANEANGLEUNIT;
                case MeasureType.AngularVelocity: return IfcDerivedUnitEnum.ANGULARVELOCITYUNIT;
                case MeasureType.AreaDensity: return IfcDerivedUnitEnum.AREADENSITYUNIT;
                case MeasureType.CountRate: return IfcDerivedUnitEnum.INTEGERCOUNTRATEUNIT;
                case MeasureType.Curvature: return IfcDerivedUnitEnum.CURVATUREUNIT;
                case MeasureType.DynamicViscosity: return IfcDerivedUnitEnum.DYNAMICVISCOSITYUNIT;
                case MeasureType.HeatFluxDensity: return IfcDerivedUnitEnum.HEATFLUXDENSITYUNIT;
                case MeasureType.HeatingValue: return IfcDerivedUnitEnum.HEATINGVALUEUNIT;
                case MeasureType.IonConcentration: return IfcDerivedUnitEnum.IONCONCENTRATIONUNIT;
                case MeasureType.IsothermalMoistureCapacity: return IfcDerivedUnitEnum.ISOTHERMALMOISTURECAPACITYUNIT;
                case MeasureType.KinematicViscosity: return IfcDerivedUnitEnum.KINEMATICVISCOSITYUNIT;
                case MeasureType.LinearForce: return IfcDerivedUnitEnum.LINEARFORCEUNIT;
                case MeasureType.LinearMoment: return IfcDerivedUnitEnum.LINEARMOMENTUNIT;
                case MeasureType.LinearStiffness: return IfcDerivedUnitEnum.LINEARSTIFFNESSUNIT;
                case MeasureType.LinearVelocity: return IfcDerivedUnitEnum.LINEARVELOCITYUNIT;
                case MeasureType.LuminousIntensityDistribution: return IfcDerivedUnitEnum.LUMINOUSINTENSITYDISTRIBUTIONUNIT;
                case MeasureType.MassDensity: return IfcDerivedUnitEnum.MASSDENSITYUNIT;
                case MeasureType.MassFlowRate: return IfcDerivedUnitEnum.MASSFLOWRATEUNIT;
                case MeasureType.MassPerLength: return IfcDerivedUnitEnum.MASSPERLENGTHUNIT;
                case MeasureType.ModulusOfElasticity: return IfcDerivedUnitEnum.MODULUSOFELASTICITYUNIT;
                case MeasureType.ModulusOfLinearSubgradeReaction: return IfcDerivedUnitEnum.MODULUSOFLINEARSUBGRADEREACTIONUNIT;
                case MeasureType.ModulusOfRotationalSubgradeReaction: return IfcDerivedUnitEnum.MODULUSOFROTATIONALSUBGRADEREACTIONUNIT;
                case MeasureType.ModulusOfSubgradeReaction: return IfcDerivedUnitEnum.MODULUSOFSUBGRADEREACTIONUNIT;
                case MeasureType.MoistureDiffusivity: return IfcDerivedUnitEnum.MOISTUREDIFFUSIVITYUNIT;
                case MeasureType.MolecularWeight: return IfcDerivedUnitEnum.MOLECULARWEIGHTUNIT;
                case MeasureType.MomentOfInertia: return IfcDerivedUnitEnum.MOMENTOFINERTIAUNIT;
                case MeasureType.PH: return IfcDerivedUnitEnum.PHUNIT;
                case MeasureType.PlanarForce: return IfcDerivedUnitEnum.PLANARFORCEUNIT;
                case MeasureType.RotationalFrequency: return IfcDerivedUnitEnum.ROTATIONALFREQUENCYUNIT;
                case MeasureType.RotationalMass: return IfcDerivedUnitEnum.ROTATIONALMASSUNIT;
                case MeasureType.RotationalStiffness: return IfcDerivedUnitEnum.ROTATIONALSTIFFNESSUNIT;
                case MeasureType.SectionalAreaIntegral: return IfcDerivedUnitEnum.SECTIONAREAINTEGRALUNIT;
                case MeasureType.SectionModulus: return IfcDerivedUnitEnum.SECTIONMODULUSUNIT;
                case MeasureType.ShearModulus: return IfcDerivedUnitEnum.SHEARMODULUSUNIT;
                case MeasureType.SoundPower: return IfcDerivedUnitEnum.SOUNDPOWERUNIT;
                case MeasureType.SoundPowerLevel: return IfcDerivedUnitEnum.SOUNDPOWERLEVELUNIT;
                case MeasureType.SoundPressure: return IfcDerivedUnitEnum.SOUNDPRESSUREUNIT;
                case MeasureType.SoundPressureLevel: return IfcDerivedUnitEnum.SOUNDPRESSURELEVELUNIT;
                case MeasureType.SpecificHeatCapacity: return IfcDerivedUnitEnum.SPECIFICHEATCAPACITYUNIT;
                case MeasureType.TemperatureGradient: return IfcDerivedUnitEnum.TEMPERATUREGRADIENTUNIT;
                case MeasureType.TemperatureRateOfChange: return IfcDerivedUnitEnum.TEMPERATURERATEOFCHANGEUNIT;
                case MeasureType.ThermalAdmittance: return IfcDerivedUnitEnum.THERMALADMITTANCEUNIT;
                case MeasureType.ThermalConductivity: return IfcDerivedUnitEnum.THERMALCONDUCTANCEUNIT;
                case MeasureType.ThermalExpansionCoefficient: return IfcDerivedUnitEnum.THERMALEXPANSIONCOEFFICIENTUNIT;
                case MeasureType.ThermalResistance: return IfcDerivedUnitEnum.THERMALRESISTANCEUNIT;
                case MeasureType.ThermalTransmittance: return IfcDerivedUnitEnum.THERMALTRANSMITTANCEUNIT;
                case MeasureType.Torque: return IfcDerivedUnitEnum.TORQUEUNIT;
                case MeasureType.VaporPermeability: return IfcDerivedUnitEnum.VAPORPERMEABILITYUNIT;
                case MeasureType.VolumetricFlowRate: return IfcDerivedUnitEnum.VOLUMETRICFLOWRATEUNIT;
                case MeasureType.WarpingConstant: return IfcDerivedUnitEnum.WARPINGCONSTANTUNIT;
                case MeasureType.WarpingMoment: return IfcDerivedUnitEnum.WARPINGMOMENTUNIT;

                // Base kinds, and also Count, Currency, Numeric, Ratio, FrictionLoss and
                // LuminousEfficacy, fall here. Those last six have no IFC unit kind in either unit
                // mapping.
                default: return IfcDerivedUnitEnum.NULL;
            }
        }

        /// <summary>
        /// Maps the IFC defined measure types onto MeasureType through 95 cases. Several inputs
        /// share one output, so this is many-to-one. Four inputs give Numeric, three give Length,
        /// three give Angle and three give Ratio. Range or sign limits carried by the defined type
        /// are dropped in the process, and no match returns null.
        /// </summary>
        public static MeasureType? ToMeasureType(this DefinedTypeEnum definedType)
        {
            switch (definedType)
            {
                case DefinedTypeEnum.IfcAbsorbedDoseMeasure: return MeasureType.AbsorbedDose;
                case DefinedTypeEnum.IfcAccelerationMeasure: return MeasureType.Acceleration;
                case DefinedTypeEnum.IfcAmountOfSubstanceMeasure: return MeasureType.AmountOfSubstance;
                case DefinedTypeEnum.IfcAngularVelocityMeasure: return MeasureType.AngularVelocity;
                case DefinedTypeEnum.IfcAreaDensityMeasure: return MeasureType.AreaDensity;
                case DefinedTypeEnum.IfcAreaMeasure: return MeasureType.Area;
                // Compound plane angles join plane and positive plane angles as Angle. The reverse
                // mapping writes Angle back as IfcPlaneAngleMeasure, so a compound angle does not
                // keep its defined type through a round trip.
                case DefinedTypeEnum.IfcCompoundPlaneAngleMeasure: return MeasureType.Angle;
                // IfcCountMeasure is the only source of MeasureType.Count in these mappings.
                // Neither unit mapping produces or accepts Count.
                case DefinedTypeEnum.IfcCountMeasure: return MeasureType.Count;
                case DefinedTypeEnum.IfcCurvatureMeasure: return MeasureType.Curvature;
                case DefinedTypeEnum.IfcDoseEquivalentMeasure: return MeasureType.DoseEquivalent;
                case DefinedTypeEnum.IfcDynamicViscosityMeasure: return MeasureType.DynamicViscosity;
                case DefinedTypeEnum.IfcElectricCapacitanceMeasure: return MeasureType.ElectricCapacitance;
                case DefinedTypeEnum.IfcElectricChargeMeasure: return MeasureType.ElectricCharge;
                case DefinedTypeEnum.IfcElectricConductanceMeasure: return MeasureType.ElectricConductance;
                case DefinedTypeEnum.IfcElectricCurrentMeasure: return MeasureType.ElectricCurrent;
                case DefinedTypeEnum.IfcElectricResistanceMeasure: return MeasureType.ElectricResistance;
                case DefinedTypeEnum.IfcElectricVoltageMeasure: return MeasureType.ElectricVoltage;
                case DefinedTypeEnum.IfcEnergyMeasure: return MeasureType.Energy;
                case DefinedTypeEnum.IfcForceMeasure: return MeasureType.Force;
                case DefinedTypeEnum.IfcFrequencyMeasure: return MeasureType.Frequency;
                case DefinedTypeEnum.IfcHeatFluxDensityMeasure: return MeasureType.HeatFluxDensity;
                case DefinedTypeEnum.IfcHeatingValueMeasure: return MeasureType.HeatingValue;
                case DefinedTypeEnum.IfcIlluminanceMeasure: return MeasureType.Illuminance;
                case DefinedTypeEnum.IfcInductanceMeasure: return MeasureType.Inductance;
                // An IFC integer is treated as a general number. For example, IfcInteger gives
                // Numeric, which ToDefinedTypeEnum turns into IfcNumericMeasure, so the integer
                // type is not restored.
                case DefinedTypeEnum.IfcInteger: return MeasureType.Numeric;
                case DefinedTypeEnum.IfcIntegerCountRateMeasure: return MeasureType.CountRate;
                case DefinedTypeEnum.IfcIonConcentrationMeasure: return MeasureType.IonConcentration;
                case DefinedTypeEnum.IfcIsothermalMoistureCapacityMeasure: return MeasureType.IsothermalMoistureCapacity;
                case DefinedTypeEnum.IfcKinematicViscosityMeasure: return MeasureType.KinematicViscosity;
                case DefinedTypeEnum.IfcLengthMeasure: return MeasureType.Length;
                case DefinedTypeEnum.IfcLinearForceMeasure: return MeasureType.LinearForce;
                case DefinedTypeEnum.IfcLinearMomentMeasure: return MeasureType.LinearMoment;
                case DefinedTypeEnum.IfcLinearStiffnessMeasure: return MeasureType.LinearStiffness;
                case DefinedTypeEnum.IfcLinearVelocityMeasure: return MeasureType.LinearVelocity;
                case DefinedTypeEnum.IfcLuminousFluxMeasure: return MeasureType.LuminousFlux;
                case DefinedTypeEnum.IfcLuminousIntensityDistributionMeasure: return MeasureType.LuminousIntensityDistribution;
                case DefinedTypeEnum.IfcLuminousIntensityMeasure: return MeasureType.LuminousIntensity;
                case DefinedTypeEnum.IfcMagneticFluxDensityMeasure: return MeasureType.MagneticFluxDensity;
                case DefinedTypeEnum.IfcMagneticFluxMeasure: return MeasureType.MagneticFlux;
                case DefinedTypeEnum.IfcMassDensityMeasure: return MeasureType.MassDensity;
                case DefinedTypeEnum.IfcMassFlowRateMeasure: return MeasureType.MassFlowRate;
                case DefinedTypeEnum.IfcMassMeasure: return MeasureType.Mass;
                case DefinedTypeEnum.IfcMassPerLengthMeasure: return MeasureType.MassPerLength;
                case DefinedTypeEnum.IfcModulusOfElasticityMeasure: return MeasureType.ModulusOfElasticity;
                case DefinedTypeEnum.IfcModulusOfLinearSubgradeReactionMeasure: return MeasureType.ModulusOfLinearSubgradeReaction;
                case DefinedTypeEnum.IfcModulusOfRotationalSubgradeReactionMeasure: return MeasureType.ModulusOfRotationalSubgradeReaction;
                case DefinedTypeEnum.IfcModulusOfSubgradeReactionMeasure: return MeasureType.ModulusOfSubgradeReaction;
                case DefinedTypeEnum.IfcMoistureDiffusivityMeasure: return MeasureType.MoistureDiffusivity;
                case DefinedTypeEnum.IfcMolecularWeightMeasure: return MeasureType.MolecularWeight;
                case DefinedTypeEnum.IfcMomentOfInertiaMeasure: return MeasureType.MomentOfInertia;
                // Monetary values become Currency. This is the only route to that kind here, and
                // the unit kind methods have no case for it.
                case DefinedTypeEnum.IfcMonetaryMeasure: return MeasureType.Currency;
                // Non-negative lengths lose their lower bound and become plain Length. On the way
                // back they are written as IfcLengthMeasure, so any check that depends on the
                // non-negative defined type has to happen before this conversion.
                case DefinedTypeEnum.IfcNonNegativeLengthMeasure: return MeasureType.Length;
                // Normalised, positive and plain ratio types all become Ratio. ToDefinedTypeEnum
                // returns only IfcRatioMeasure, so the normalised range is not restored.
                case DefinedTypeEnum.IfcNormalisedRatioMeasure: return MeasureType.Ratio;
                case DefinedTypeEnum.IfcNumericMeasure: return MeasureType.Numeric;
                // Parameter values share Numeric with IfcInteger, IfcNumericMeasure and IfcReal.
                // Any of the four returns as IfcNumericMeasure.
                case DefinedTypeEnum.IfcParameterValue: return MeasureType.Numeric;
                case DefinedTypeEnum.IfcPHMeasure: return MeasureType.PH;
                case DefinedTypeEnum.IfcPlanarForceMeasure: return MeasureType.PlanarForce;
                case DefinedTypeEnum.IfcPlaneAngleMeasure: return MeasureType.Angle;
                // Positive lengths collapse into Length as well. Together with IfcLengthMeasure
                // and IfcNonNegativeLengthMeasure, they make three defined types behind one kind.
                case DefinedTypeEnum.IfcPositiveLengthMeasure: return MeasureType.Length;
                // A positive plane angle drops its sign limit. For example, it goes to Angle and
                // then back to IfcPlaneAngleMeasure.
                case DefinedTypeEnum.IfcPositivePlaneAngleMeasure: return MeasureType.Angle;
                case DefinedTypeEnum.IfcPositiveRatioMeasure: return MeasureType.Ratio;
                case DefinedTypeEnum.IfcPowerMeasure: return MeasureType.Power;
                case DefinedTypeEnum.IfcPressureMeasure: return MeasureType.Pressure;
                case DefinedTypeEnum.IfcRadioActivityMeasure: return MeasureType.RadioActivity;
                case DefinedTypeEnum.IfcRatioMeasure: return MeasureType.Ratio;
                // IfcReal is one of four defined types that map to Numeric.
                case DefinedTypeEnum.IfcReal: return MeasureType.Numeric;
                case DefinedTypeEnum.IfcRotationalFrequencyMeasure: return MeasureType.RotationalFrequency;
                case DefinedTypeEnum.IfcRotationalMassMeasure: return MeasureType.RotationalMass;
                case DefinedTypeEnum.IfcRotationalStiffnessMeasure: return MeasureType.RotationalStiffness;
                case DefinedTypeEnum.IfcSectionalAreaIntegralMeasure: return MeasureType.SectionalAreaIntegral;
                case DefinedTypeEnum.IfcSectionModulusMeasure: return MeasureType.SectionModulus;
                case DefinedTypeEnum.IfcShearModulusMeasure: return MeasureType.ShearModulus;
                case DefinedTypeEnum.IfcSolidAngleMeasure: return MeasureType.SolidAngle;
                case DefinedTypeEnum.IfcSoundPowerLevelMeasure: return MeasureType.SoundPowerLevel;
                case DefinedTypeEnum.IfcSoundPowerMeasure: return MeasureType.SoundPower;
                case DefinedTypeEnum.IfcSoundPressureLevelMeasure: return MeasureType.SoundPressureLevel;
                case DefinedTypeEnum.IfcSoundPressureMeasure: return MeasureType.SoundPressure;
                case DefinedTypeEnum.IfcSpecificHeatCapacityMeasure: return MeasureType.SpecificHeatCapacity;
                case DefinedTypeEnum.IfcTemperatureGradientMeasure: return MeasureType.TemperatureGradient;
                case DefinedTypeEnum.IfcTemperatureRateOfChangeMeasure: return MeasureType.TemperatureRateOfChange;
                case DefinedTypeEnum.IfcThermalAdmittanceMeasure: return MeasureType.ThermalAdmittance;
                case DefinedTypeEnum.IfcThermalConductivityMeasure: return MeasureType.ThermalConductivity;
                case DefinedTypeEnum.IfcThermalExpansionCoefficientMeasure: return MeasureType.ThermalExpansionCoefficient;
                case DefinedTypeEnum.IfcThermalResistanceMeasure: return MeasureType.ThermalResistance;
                case DefinedTypeEnum.IfcThermalTransmittanceMeasure: return MeasureType.ThermalTransmittance;
                case DefinedTypeEnum.IfcThermodynamicTemperatureMeasure: return MeasureType.ThermodynamicTemperature;
                case DefinedTypeEnum.IfcTimeMeasure: return MeasureType.Time;
                case DefinedTypeEnum.IfcTorqueMeasure: return MeasureType.Torque;
                case DefinedTypeEnum.IfcVaporPermeabilityMeasure: return MeasureType.VaporPermeability;
                case DefinedTypeEnum.IfcVolumeMeasure: return MeasureType.Volume;
                case DefinedTypeEnum.IfcVolumetricFlowRateMeasure: return MeasureType.VolumetricFlowRate;
                case DefinedTypeEnum.IfcWarpingConstantMeasure: return MeasureType.WarpingConstant;
                case DefinedTypeEnum.IfcWarpingMomentMeasure: return MeasureType.WarpingMoment;
                // These two defined types carry the Obtevia prefix and not the Ifc one. They are
                // the only way the FrictionLoss and LuminousEfficacy kinds enter from this
                // mapping, and neither unit enum mapping handles them.
                case DefinedTypeEnum.ObteviaFrictionLossMeasure: return MeasureType.FrictionLoss;
                case DefinedTypeEnum.ObteviaLuminousEfficacyMeasure: return MeasureType.LuminousEfficacy;
                // Defined types without a case, DefinedTypeEnum.Null among them, give null.
                default: return null;
            }
        }
            /// <summary>
            /// Reverse of the defined-type mapping, with 86 cases. For each collapsed kind it picks
            /// one defined type: IfcPlaneAngleMeasure for Angle, IfcLengthMeasure for Length,
            /// IfcNumericMeasure for Numeric and IfcRatioMeasure for Ratio. The no-match result is
            /// the DefinedTypeEnum.Null member, spelled Null rather than NULL as in the other IFC
            /// enums.
            /// </summary>
            public static DefinedTypeEnum ToDefinedTypeEnum(this MeasureType measureType)
        {
            switch (measureType)
            {
                case MeasureType.AbsorbedDose: return DefinedTypeEnum.IfcAbsorbedDoseMeasure;
                case MeasureType.Acceleration: return DefinedTypeEnum.IfcAccelerationMeasure;
                case MeasureType.AmountOfSubstance: return DefinedTypeEnum.IfcAmountOfSubstanceMeasure;
                // Angle is written as the plain plane angle type. This holds even when it came
                // from IfcCompoundPlaneAngleMeasure or IfcPositivePlaneAngleMeasure.
                case MeasureType.Angle: return DefinedTypeEnum.IfcPlaneAngleMeasure;
                case MeasureType.AngularVelocity: return DefinedTypeEnum.IfcAngularVelocityMeasure;
                case MeasureType.Area: return DefinedTypeEnum.IfcAreaMeasure;
                case MeasureType.AreaDensity: return DefinedTypeEnum.IfcAreaDensityMeasure;
                // Count goes back to IfcCountMeasure, its only source in the forward mapping, so
                // this pair round-trips exactly.
                case MeasureType.Count: return DefinedTypeEnum.IfcCountMeasure;
                case MeasureType.CountRate: return DefinedTypeEnum.IfcIntegerCountRateMeasure;
                case MeasureType.Currency: return DefinedTypeEnum.IfcMonetaryMeasure;
                case MeasureType.Curvature: return DefinedTypeEnum.IfcCurvatureMeasure;
                case MeasureType.DoseEquivalent: return DefinedTypeEnum.IfcDoseEquivalentMeasure;
                case MeasureType.DynamicViscosity: return DefinedTypeEnum.IfcDynamicViscosityMeasure;
                case MeasureType.ElectricCapacitance: return DefinedTypeEnum.IfcElectricCapacitanceMeasure;
                case MeasureType.ElectricCharge: return DefinedTypeEnum.IfcElectricChargeMeasure;
                case MeasureType.ElectricConductance: return DefinedTypeEnum.IfcElectricConductanceMeasure;
                case MeasureType.ElectricCurrent: return DefinedTypeEnum.IfcElectricCurrentMeasure;
                case MeasureType.ElectricResistance: return DefinedTypeEnum.IfcElectricResistanceMeasure;
                case MeasureType.ElectricVoltage: return DefinedTypeEnum.IfcElectricVoltageMeasure;
                case MeasureType.Energy: return DefinedTypeEnum.IfcEnergyMeasure;
                case MeasureType.Force: return DefinedTypeEnum.IfcForceMeasure;
                case MeasureType.Frequency: return DefinedTypeEnum.IfcFrequencyMeasure;
                // This is the only reverse method in the file with a case for FrictionLoss. Both
                // unit kind methods send it to their NULL member.
                case MeasureType.FrictionLoss: return DefinedTypeEnum.ObteviaFrictionLossMeasure;
                case MeasureType.HeatFluxDensity: return DefinedTypeEnum.IfcHeatFluxDensityMeasure;
                case MeasureType.HeatingValue: return DefinedTypeEnum.IfcHeatingValueMeasure;
                case MeasureType.Illuminance: return DefinedTypeEnum.IfcIlluminanceMeasure;
                case MeasureType.Inductance: return DefinedTypeEnum.IfcInductanceMeasure;
                case MeasureType.IonConcentration: return DefinedTypeEnum.IfcIonConcentrationMeasure;
                case MeasureType.IsothermalMoistureCapacity: return DefinedTypeEnum.IfcIsothermalMoistureCapacityMeasure;
                case MeasureType.KinematicViscosity: return DefinedTypeEnum.IfcKinematicViscosityMeasure;
                // Length goes back to the unconstrained length type. The positive and non-negative
                // variants cannot be reproduced from MeasureType.
                case MeasureType.Length: return DefinedTypeEnum.IfcLengthMeasure;
                case MeasureType.LinearForce: return DefinedTypeEnum.IfcLinearForceMeasure;
                case MeasureType.LinearMoment: return DefinedTypeEnum.IfcLinearMomentMeasure;
                case MeasureType.LinearStiffness: return DefinedTypeEnum.IfcLinearStiffnessMeasure;
                case MeasureType.LinearVelocity: return DefinedTypeEnum.IfcLinearVelocityMeasure;
                // LuminousEfficacy, like FrictionLoss, is reachable in reverse only here. It maps
                // back to its Obtevia-prefixed defined type.
                case MeasureType.LuminousEfficacy: return DefinedTypeEnum.ObteviaLuminousEfficacyMeasure;
                case MeasureType.LuminousFlux: return DefinedTypeEnum.IfcLuminousFluxMeasure;
                case MeasureType.LuminousIntensity: return DefinedTypeEnum.IfcLuminousIntensityMeasure;
                case MeasureType.LuminousIntensityDistribution: return DefinedTypeEnum.IfcLuminousIntensityDistributionMeasure;
                case MeasureType.MagneticFlux: return DefinedTypeEnum.IfcMagneticFluxMeasure;
                case MeasureType.MagneticFluxDensity: return DefinedTypeEnum.IfcMagneticFluxDensityMeasure;
                case MeasureType.Mass: return DefinedTypeEnum.IfcMassMeasure;
                case MeasureType.MassDensity: return DefinedTypeEnum.IfcMassDensityMeasure;
                case MeasureType.MassFlowRate: return DefinedTypeEnum.IfcMassFlowRateMeasure;
                case MeasureType.MassPerLength: return DefinedTypeEnum.IfcMassPerLengthMeasure;
                case MeasureType.ModulusOfElasticity: return DefinedTypeEnum.IfcModulusOfElasticityMeasure;
                case MeasureType.ModulusOfLinearSubgradeReaction: return DefinedTypeEnum.IfcModulusOfLinearSubgradeReactionMeasure;
                case MeasureType.ModulusOfRotationalSubgradeReaction: return DefinedTypeEnum.IfcModulusOfRotationalSubgradeReactionMeasure;
                case MeasureType.ModulusOfSubgradeReaction: return DefinedTypeEnum.IfcModulusOfSubgradeReactionMeasure;
                case MeasureType.MoistureDiffusivity: return DefinedTypeEnum.IfcMoistureDiffusivityMeasure;
                case MeasureType.MolecularWeight: return DefinedTypeEnum.IfcMolecularWeightMeasure;
                case MeasureType.MomentOfInertia: return DefinedTypeEnum.IfcMomentOfInertiaMeasure;
                // Numeric goes back to IfcNumericMeasure. IfcInteger, IfcReal and
                // IfcParameterValue inputs therefore all return as this one type.
                case MeasureType.Numeric: return DefinedTypeEnum.IfcNumericMeasure;
                case MeasureType.PH: return DefinedTypeEnum.IfcPHMeasure;
                case MeasureType.PlanarForce: return DefinedTypeEnum.IfcPlanarForceMeasure;
                case MeasureType.Power: return DefinedTypeEnum.IfcPowerMeasure;
                case MeasureType.Pressure: return DefinedTypeEnum.IfcPressureMeasure;
                case MeasureType.RadioActivity: return DefinedTypeEnum.IfcRadioActivityMeasure;
                // Ratio is written as the unconstrained ratio type, whether it came from a
                // normalised, positive or plain ratio.
                case MeasureType.Ratio: return DefinedTypeEnum.IfcRatioMeasure;
                case MeasureType.RotationalFrequency: return DefinedTypeEnum.IfcRotationalFrequencyMeasure;
                case MeasureType.RotationalMass: return DefinedTypeEnum.IfcRotationalMassMeasure;
                case MeasureType.RotationalStiffness: return DefinedTypeEnum.IfcRotationalStiffnessMeasure;
                case MeasureType.SectionalAreaIntegral: return DefinedTypeEnum.IfcSectionalAreaIntegralMeasure;
                case MeasureType.SectionModulus: return DefinedTypeEnum.IfcSectionModulusMeasure;
                case MeasureType.ShearModulus: return DefinedTypeEnum.IfcShearModulusMeasure;
                case MeasureType.SolidAngle: return DefinedTypeEnum.IfcSolidAngleMeasure;
                case MeasureType.SoundPower: return DefinedTypeEnum.IfcSoundPowerMeasure;
                case MeasureType.SoundPowerLevel: return DefinedTypeEnum.IfcSoundPowerLevelMeasure;
                case MeasureType.SoundPressure: return DefinedTypeEnum.IfcSoundPressureMeasure;
                case MeasureType.SoundPressureLevel: return DefinedTypeEnum.IfcSoundPressureLevelMeasure;
                case MeasureType.SpecificHeatCapacity: return DefinedTypeEnum.IfcSpecificHeatCapacityMeasure;
                case MeasureType.TemperatureGradient: return DefinedTypeEnum.IfcTemperatureGradientMeasure;
                case MeasureType.TemperatureRateOfChange: return DefinedTypeEnum.IfcTemperatureRateOfChangeMeasure;
                case MeasureType.ThermalAdmittance: return DefinedTypeEnum.IfcThermalAdmittanceMeasure;
                case MeasureType.ThermalConductivity: return DefinedTypeEnum.IfcThermalConductivityMeasure;
                case MeasureType.ThermalExpansionCoefficient: return DefinedTypeEnum.IfcThermalExpansionCoefficientMeasure;
                case MeasureType.ThermalResistance: return DefinedTypeEnum.IfcThermalResistanceMeasure;
                case MeasureType.ThermalTransmittance: return DefinedTypeEnum.IfcThermalTransmittanceMeasure;
                case MeasureType.ThermodynamicTemperature: return DefinedTypeEnum.IfcThermodynamicTemperatureMeasure;
                case MeasureType.Time: return DefinedTypeEnum.IfcTimeMeasure;
                case MeasureType.Torque: return DefinedTypeEnum.IfcTorqueMeasure;
                case MeasureType.VaporPermeability: return DefinedTypeEnum.IfcVaporPermeabilityMeasure;
                case MeasureType.Volume: return DefinedTypeEnum.IfcVolumeMeasure;
                case MeasureType.VolumetricFlowRate: return DefinedTypeEnum.IfcVolumetricFlowRateMeasure;
                case MeasureType.WarpingConstant: return DefinedTypeEnum.IfcWarpingConstantMeasure;
                case MeasureType.WarpingMoment: return DefinedTypeEnum.IfcWarpingMomentMeasure;
                // Kinds with no defined type, including any MeasureType value added later without
                // a case here, return the Null member rather than throwing.
                default: return DefinedTypeEnum.Null;
            }
        }
    }
}
