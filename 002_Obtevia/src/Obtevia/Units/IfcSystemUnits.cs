/*
 * Defines compact numeric codes for units and measures: byte-backed enums for derived unit kinds,
 * SI prefixes and SI unit names, and a ushort-backed list of measure types. Every member carries
 * an explicit number, so a value stored as an integer or cast from one keeps its meaning only
 * while these numbers stay fixed. The three byte enums reserve 0 for NULL, which default values
 * and zeroed memory yield; MeasureType has no such placeholder.
 */
namespace Obtevia.Units
{
    /// <summary>
    /// Values 1 to 52 are named unit kinds. The list is not alphabetical across its whole range:
    /// ROTATIONALFREQUENCYUNIT at 21 follows VOLUMETRICFLOWRATEUNIT at 20, so members should be
    /// looked up by name rather than by position.
    /// </summary>
    public enum IfcDerivedUnitEnum:byte
    {
        NULL = 0,
        ANGULARVELOCITYUNIT = 1,
        AREADENSITYUNIT = 2,
        COMPOUNDPLANEANGLEUNIT = 3,
        DYNAMICVISCOSITYUNIT = 4,
        HEATFLUXDENSITYUNIT = 5,
        INTEGERCOUNTRATEUNIT = 6,
        ISOTHERMALMOISTURECAPACITYUNIT = 7,
        KINEMATICVISCOSITYUNIT = 8,
        LINEARVELOCITYUNIT = 9,
        MASSDENSITYUNIT = 10,
        MASSFLOWRATEUNIT = 11,
        MOISTUREDIFFUSIVITYUNIT = 12,
        MOLECULARWEIGHTUNIT = 13,
        SPECIFICHEATCAPACITYUNIT = 14,
        THERMALADMITTANCEUNIT = 15,
        THERMALCONDUCTANCEUNIT = 16,
        THERMALRESISTANCEUNIT = 17,
        THERMALTRANSMITTANCEUNIT = 18,
        VAPORPERMEABILITYUNIT = 19,
        VOLUMETRICFLOWRATEUNIT = 20,
        ROTATIONALFREQUENCYUNIT = 21,
        TORQUEUNIT = 22,
        MOMENTOFINERTIAUNIT = 23,
        LINEARMOMENTUNIT = 24,
        LINEARFORCEUNIT = 25,
        PLANARFORCEUNIT = 26,
        MODULUSOFELASTICITYUNIT = 27,
        SHEARMODULUSUNIT = 28,
        LINEARSTIFFNESSUNIT = 29,
        ROTATIONALSTIFFNESSUNIT = 30,
        MODULUSOFSUBGRADEREACTIONUNIT = 31,
        ACCELERATIONUNIT = 32,
        CURVATUREUNIT = 33,
        HEATINGVALUEUNIT = 34,
        IONCONCENTRATIONUNIT = 35,
        LUMINOUSINTENSITYDISTRIBUTIONUNIT = 36,
        MASSPERLENGTHUNIT = 37,
        MODULUSOFLINEARSUBGRADEREACTIONUNIT = 38,
        MODULUSOFROTATIONALSUBGRADEREACTIONUNIT = 39,
        PHUNIT = 40,
        ROTATIONALMASSUNIT = 41,
        SECTIONAREAINTEGRALUNIT = 42,
        SECTIONMODULUSUNIT = 43,
        SOUNDPOWERLEVELUNIT = 44,
        SOUNDPOWERUNIT = 45,
        SOUNDPRESSURELEVELUNIT = 46,
        SOUNDPRESSUREUNIT = 47,
        TEMPERATUREGRADIENTUNIT = 48,
        TEMPERATURERATEOFCHANGEUNIT = 49,
        THERMALEXPANSIONCOEFFICIENTUNIT = 50,
        WARPINGCONSTANTUNIT = 51,
        WARPINGMOMENTUNIT = 52,
        /// <summary>
        /// USERDEFINED at 53 is the highest value, so any number above 53 cast to this type names
        /// no member.
        /// </summary>
        USERDEFINED = 53
    }

    /// <summary>
    /// Prefixes run from the largest factor to the smallest, and the numbers are positions rather
    /// than exponents: KILO is 6 while its SI factor is 10^3, and DECA at 8 is followed by DECI at
    /// 9 as the order passes from 10^1 to 10^-1.
    /// </summary>
    public enum IfcSIPrefix:byte
    {
        NULL = 0,
        EXA = 1,
        PETA = 2,
        TERA = 3,
        GIGA = 4,
        MEGA = 5,
        KILO = 6,
        HECTO = 7,
        DECA = 8,
        DECI = 9,
        CENTI = 10,
        MILLI = 11,
        MICRO = 12,
        NANO = 13,
        PICO = 14,
        FEMTO = 15,
        ATTO = 16
    }

    /// <summary>
    /// The 30 unit names after NULL run alphabetically from AMPERE at 1 to WEBER at 30. Mass
    /// appears only as GRAM, and there is no kilogram member.
    /// </summary>
    public enum IfcSIUnitName:byte
    {
        NULL = 0,
        AMPERE = 1,
        BECQUEREL = 2,
        CANDELA = 3,
        COULOMB = 4,
        CUBIC_METRE = 5,
        DEGREE_CELSIUS = 6,
        FARAD = 7,
        GRAM = 8,
        GRAY = 9,
        HENRY = 10,
        HERTZ = 11,
        JOULE = 12,
        KELVIN = 13,
        LUMEN = 14,
        LUX = 15,
        METRE = 16,
        MOLE = 17,
        NEWTON = 18,
        OHM = 19,
        PASCAL = 20,
        RADIAN = 21,
        SECOND = 22,
        SIEMENS = 23,
        SIEVERT = 24,
        SQUARE_METRE = 25,
        STERADIAN = 26,
        TESLA = 27,
        VOLT = 28,
        WATT = 29,
        WEBER = 30
    }

    /// <summary>
    /// The 86 measure kinds are numbered 0 to 85 in alphabetical order with no gaps. With no
    /// placeholder member, default(MeasureType) and any zeroed value read as AbsorbedDose, so by
    /// value alone an unset field cannot be told apart from a real absorbed dose.
    /// </summary>
    public enum MeasureType:ushort
    {
        AbsorbedDose = 0,
		Acceleration = 1,
		AmountOfSubstance = 2,
		Angle = 3,
		AngularVelocity = 4,
		Area = 5,
		AreaDensity = 6,
		Count = 7,
		CountRate = 8,
		Currency = 9,
		Curvature = 10,
		DoseEquivalent = 11,
		DynamicViscosity = 12,
		ElectricCapacitance = 13,
		ElectricCharge = 14,
		ElectricConductance = 15,
		ElectricCurrent = 16,
		ElectricResistance = 17,
		ElectricVoltage = 18,
		Energy = 19,
		Force = 20,
		Frequency = 21,
		FrictionLoss = 22,
		HeatFluxDensity = 23,
		HeatingValue = 24,
		Illuminance = 25,
		Inductance = 26,
		IonConcentration = 27,
		IsothermalMoistureCapacity = 28,
		KinematicViscosity = 29,
		Length = 30,
		LinearForce = 31,
		LinearMoment = 32,
		LinearStiffness = 33,
		LinearVelocity = 34,
		LuminousEfficacy = 35,
		LuminousFlux = 36,
		LuminousIntensity = 37,
		LuminousIntensityDistribution = 38,
		MagneticFlux = 39,
		MagneticFluxDensity = 40,
		Mass = 41,
		MassDensity = 42,
		MassFlowRate = 43,
		MassPerLength = 44,
		ModulusOfElasticity = 45,
		ModulusOfLinearSubgradeReaction = 46,
		ModulusOfRotationalSubgradeReaction = 47,
		ModulusOfSubgradeReaction = 48,
		MoistureDiffusivity = 49,
		MolecularWeight = 50,
		MomentOfInertia = 51,
		Numeric = 52,
		PH = 53,
		PlanarForce = 54,
		Power = 55,
		Pressure = 56,
		RadioActivity = 57,
		Ratio = 58,
		RotationalFrequency = 59,
		RotationalMass = 60,
		RotationalStiffness = 61,
		SectionalAreaIntegral = 62,
		SectionModulus = 63,
		ShearModulus = 64,
		SolidAngle = 65,
		SoundPower = 66,
		SoundPowerLevel = 67,
		SoundPressure = 68,
		SoundPressureLevel = 69,
		SpecificHeatCapacity = 70,
		TemperatureGradient = 71,
		TemperatureRateOfChange = 72,
		ThermalAdmittance = 73,
		ThermalConductivity = 74,
		ThermalExpansionCoefficient = 75,
		ThermalResistance = 76,
		ThermalTransmittance = 77,
		ThermodynamicTemperature = 78,
		Time = 79,
		Torque = 80,
		VaporPermeability = 81,
		Volume = 82,
		VolumetricFlowRate = 83,
		WarpingConstant = 84,
		WarpingMoment = 85 
    }
}
