/*
 * Translates three schema enumerations (SI prefix, direction sense and derived unit type) into the
 * matching enumerations of the units library and the common namespace, each through an extension
 * method named Convert. Each method is a switch that matches members by name, so the result does
 * not depend on the numeric values behind either enumeration. The methods share no state and can
 * be called in any order. C# picks the overload from the receiver's type, so `x.Convert()`
 * resolves to the right mapping. The two mappings differ on unknown input: the prefix and
 * direction-sense mappings throw, while the derived-unit mapping quietly returns NULL.
 */
using System;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// The schema enumerations' conversions onto the common unit and direction enumerations, which the
    /// unit and material classes use without the MicroIfc tables.
    /// </summary>
    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Maps each prefix one to one. NULL, meaning no prefix, maps to NULL. Any value not listed
        /// throws ArgumentOutOfRangeException, so a new enum member must be added here.
        /// </summary>
        public static Obtevia.Units.IfcSIPrefix Convert(this IfcSIPrefix prefix)
        {
            // Matching by name rather than casting keeps the mapping correct even if the two
            // enumerations number their members differently; a plain cast would silently pair
            // members by position.
            switch (prefix)
            {
                // NULL passes through as NULL, so callers can tell "no prefix" apart from any real
                // prefix after conversion.
                case IfcSIPrefix.NULL: return Obtevia.Units.IfcSIPrefix.NULL;
                case IfcSIPrefix.ATTO: return Obtevia.Units.IfcSIPrefix.ATTO;
                case IfcSIPrefix.CENTI: return Obtevia.Units.IfcSIPrefix.CENTI;
                case IfcSIPrefix.DECA: return Obtevia.Units.IfcSIPrefix.DECA;
                case IfcSIPrefix.DECI: return Obtevia.Units.IfcSIPrefix.DECI;
                case IfcSIPrefix.EXA: return Obtevia.Units.IfcSIPrefix.EXA;
                case IfcSIPrefix.FEMTO: return Obtevia.Units.IfcSIPrefix.FEMTO;
                case IfcSIPrefix.GIGA: return Obtevia.Units.IfcSIPrefix.GIGA;
                case IfcSIPrefix.HECTO: return Obtevia.Units.IfcSIPrefix.HECTO;
                // For example, a length unit stored with KILO converts to the units library's
                // KILO, and the units library then applies the factor itself; this method only
                // relabels the member.
                case IfcSIPrefix.KILO: return Obtevia.Units.IfcSIPrefix.KILO;
                case IfcSIPrefix.MEGA: return Obtevia.Units.IfcSIPrefix.MEGA;
                case IfcSIPrefix.MICRO: return Obtevia.Units.IfcSIPrefix.MICRO;
                case IfcSIPrefix.MILLI: return Obtevia.Units.IfcSIPrefix.MILLI;
                case IfcSIPrefix.NANO: return Obtevia.Units.IfcSIPrefix.NANO;
                case IfcSIPrefix.PETA: return Obtevia.Units.IfcSIPrefix.PETA;
                case IfcSIPrefix.PICO: return Obtevia.Units.IfcSIPrefix.PICO;
                case IfcSIPrefix.TERA: return Obtevia.Units.IfcSIPrefix.TERA;
                // Reached by any value outside the listed cases, including a number cast into the
                // enum such as (IfcSIPrefix)99.
                default:
                    // The exception carries the parameter name and the offending value; passing
                    // null as the message makes the framework supply its default text.
                    throw new ArgumentOutOfRangeException(nameof(prefix), prefix, null);
            }
        }

        /// <summary>
        /// Maps the schema's direction sense onto the common namespace's enumeration member of the
        /// same name; NULL stays NULL, and any other value throws ArgumentOutOfRangeException, so
        /// callers must pass one of the three listed members.
        /// </summary>
        public static NotIfc.IfcCommon.IfcDirectionSenseEnum Convert(this NotIfc.Ifc4x3Add2.IfcDirectionSenseEnum directionSense)
        {
            // Three cases cover the members this method accepts; adding a member to the schema
            // enumeration without a case here makes conversion of that member fail at run time,
            // not at compile time.
            switch (directionSense)
            {
                // NULL stands for an unset sense and is kept distinct from NEGATIVE and POSITIVE
                // rather than being folded into either.
                case NotIfc.Ifc4x3Add2.IfcDirectionSenseEnum.NULL: return NotIfc.IfcCommon.IfcDirectionSenseEnum.NULL;
                case NotIfc.Ifc4x3Add2.IfcDirectionSenseEnum.NEGATIVE: return NotIfc.IfcCommon.IfcDirectionSenseEnum.NEGATIVE;
                case NotIfc.Ifc4x3Add2.IfcDirectionSenseEnum.POSITIVE: return NotIfc.IfcCommon.IfcDirectionSenseEnum.POSITIVE;
                default:
                    // Same failure path as the prefix mapping: the value that could not be mapped
                    // is attached to the exception, which makes a bad input easy to spot.
                    throw new ArgumentOutOfRangeException(nameof(directionSense), directionSense, null);
            }
        }

        /// <summary>
        /// Maps the schema's derived unit type onto the units library's member of the same name (the
        /// two enumerations list the same names in different orders). Any value not listed falls back
        /// to NULL, as the Ifc2x3 conversion does.
        /// </summary>
        public static Obtevia.Units.IfcDerivedUnitEnum Convert(this IfcDerivedUnitEnum derivedUnitType)
        {
            // Each case pairs members by name; the two enumerations list them in different orders,
            // so a cast between them would pick wrong members.
            switch (derivedUnitType)
            {
                // NULL maps to NULL, which is also what the default branch returns, so after
                // conversion a caller cannot tell an unset type from one this switch does not
                // list.
                case IfcDerivedUnitEnum.NULL: return Obtevia.Units.IfcDerivedUnitEnum.NULL;
                case IfcDerivedUnitEnum.ACCELERATIONUNIT: return Obtevia.Units.IfcDerivedUnitEnum.ACCELERATIONUNIT;
                case IfcDerivedUnitEnum.ANGULARVELOCITYUNIT: return Obtevia.Units.IfcDerivedUnitEnum.ANGULARVELOCITYUNIT;
                case IfcDerivedUnitEnum.AREADENSITYUNIT: return Obtevia.Units.IfcDerivedUnitEnum.AREADENSITYUNIT;
                case IfcDerivedUnitEnum.COMPOUNDPLANEANGLEUNIT: return Obtevia.Units.IfcDerivedUnitEnum.COMPOUNDPLANEANGLEUNIT;
                case IfcDerivedUnitEnum.CURVATUREUNIT: return Obtevia.Units.IfcDerivedUnitEnum.CURVATUREUNIT;
                case IfcDerivedUnitEnum.DYNAMICVISCOSITYUNIT: return Obtevia.Units.IfcDerivedUnitEnum.DYNAMICVISCOSITYUNIT;
                case IfcDerivedUnitEnum.HEATFLUXDENSITYUNIT: return Obtevia.Units.IfcDerivedUnitEnum.HEATFLUXDENSITYUNIT;
                case IfcDerivedUnitEnum.HEATINGVALUEUNIT: return Obtevia.Units.IfcDerivedUnitEnum.HEATINGVALUEUNIT;
                case IfcDerivedUnitEnum.INTEGERCOUNTRATEUNIT: return Obtevia.Units.IfcDerivedUnitEnum.INTEGERCOUNTRATEUNIT;
                case IfcDerivedUnitEnum.IONCONCENTRATIONUNIT: return Obtevia.Units.IfcDerivedUnitEnum.IONCONCENTRATIONUNIT;
                case IfcDerivedUnitEnum.ISOTHERMALMOISTURECAPACITYUNIT: return Obtevia.Units.IfcDerivedUnitEnum.ISOTHERMALMOISTURECAPACITYUNIT;
                case IfcDerivedUnitEnum.KINEMATICVISCOSITYUNIT: return Obtevia.Units.IfcDerivedUnitEnum.KINEMATICVISCOSITYUNIT;
                case IfcDerivedUnitEnum.LINEARFORCEUNIT: return Obtevia.Units.IfcDerivedUnitEnum.LINEARFORCEUNIT;
                case IfcDerivedUnitEnum.LINEARMOMENTUNIT: return Obtevia.Units.IfcDerivedUnitEnum.LINEARMOMENTUNIT;
                case IfcDerivedUnitEnum.LINEARSTIFFNESSUNIT: return Obtevia.Units.IfcDerivedUnitEnum.LINEARSTIFFNESSUNIT;
                case IfcDerivedUnitEnum.LINEARVELOCITYUNIT: return Obtevia.Units.IfcDerivedUnitEnum.LINEARVELOCITYUNIT;
                case IfcDerivedUnitEnum.LUMINOUSINTENSITYDISTRIBUTIONUNIT: return Obtevia.Units.IfcDerivedUnitEnum.LUMINOUSINTENSITYDISTRIBUTIONUNIT;
                case IfcDerivedUnitEnum.MASSDENSITYUNIT: return Obtevia.Units.IfcDerivedUnitEnum.MASSDENSITYUNIT;
                case IfcDerivedUnitEnum.MASSFLOWRATEUNIT: return Obtevia.Units.IfcDerivedUnitEnum.MASSFLOWRATEUNIT;
                case IfcDerivedUnitEnum.MASSPERLENGTHUNIT: return Obtevia.Units.IfcDerivedUnitEnum.MASSPERLENGTHUNIT;
                case IfcDerivedUnitEnum.MODULUSOFELASTICITYUNIT: return Obtevia.Units.IfcDerivedUnitEnum.MODULUSOFELASTICITYUNIT;
                case IfcDerivedUnitEnum.MODULUSOFLINEARSUBGRADEREACTIONUNIT: return Obtevia.Units.IfcDerivedUnitEnum.MODULUSOFLINEARSUBGRADEREACTIONUNIT;
                case IfcDerivedUnitEnum.MODULUSOFROTATIONALSUBGRADEREACTIONUNIT: return Obtevia.Units.IfcDerivedUnitEnum.MODULUSOFROTATIONALSUBGRADEREACTIONUNIT;
                case IfcDerivedUnitEnum.MODULUSOFSUBGRADEREACTIONUNIT: return Obtevia.Units.IfcDerivedUnitEnum.MODULUSOFSUBGRADEREACTIONUNIT;
                case IfcDerivedUnitEnum.MOISTUREDIFFUSIVITYUNIT: return Obtevia.Units.IfcDerivedUnitEnum.MOISTUREDIFFUSIVITYUNIT;
                case IfcDerivedUnitEnum.MOLECULARWEIGHTUNIT: return Obtevia.Units.IfcDerivedUnitEnum.MOLECULARWEIGHTUNIT;
                case IfcDerivedUnitEnum.MOMENTOFINERTIAUNIT: return Obtevia.Units.IfcDerivedUnitEnum.MOMENTOFINERTIAUNIT;
                case IfcDerivedUnitEnum.PHUNIT: return Obtevia.Units.IfcDerivedUnitEnum.PHUNIT;
                case IfcDerivedUnitEnum.PLANARFORCEUNIT: return Obtevia.Units.IfcDerivedUnitEnum.PLANARFORCEUNIT;
                case IfcDerivedUnitEnum.ROTATIONALFREQUENCYUNIT: return Obtevia.Units.IfcDerivedUnitEnum.ROTATIONALFREQUENCYUNIT;
                case IfcDerivedUnitEnum.ROTATIONALMASSUNIT: return Obtevia.Units.IfcDerivedUnitEnum.ROTATIONALMASSUNIT;
                case IfcDerivedUnitEnum.ROTATIONALSTIFFNESSUNIT: return Obtevia.Units.IfcDerivedUnitEnum.ROTATIONALSTIFFNESSUNIT;
                case IfcDerivedUnitEnum.SECTIONAREAINTEGRALUNIT: return Obtevia.Units.IfcDerivedUnitEnum.SECTIONAREAINTEGRALUNIT;
                case IfcDerivedUnitEnum.SECTIONMODULUSUNIT: return Obtevia.Units.IfcDerivedUnitEnum.SECTIONMODULUSUNIT;
                case IfcDerivedUnitEnum.SHEARMODULUSUNIT: return Obtevia.Units.IfcDerivedUnitEnum.SHEARMODULUSUNIT;
                case IfcDerivedUnitEnum.SOUNDPOWERLEVELUNIT: return Obtevia.Units.IfcDerivedUnitEnum.SOUNDPOWERLEVELUNIT;
                case IfcDerivedUnitEnum.SOUNDPOWERUNIT: return Obtevia.Units.IfcDerivedUnitEnum.SOUNDPOWERUNIT;
                case IfcDerivedUnitEnum.SOUNDPRESSURELEVELUNIT: return Obtevia.Units.IfcDerivedUnitEnum.SOUNDPRESSURELEVELUNIT;
                case IfcDerivedUnitEnum.SOUNDPRESSUREUNIT: return Obtevia.Units.IfcDerivedUnitEnum.SOUNDPRESSUREUNIT;
                case IfcDerivedUnitEnum.SPECIFICHEATCAPACITYUNIT: return Obtevia.Units.IfcDerivedUnitEnum.SPECIFICHEATCAPACITYUNIT;
                case IfcDerivedUnitEnum.TEMPERATUREGRADIENTUNIT: return Obtevia.Units.IfcDerivedUnitEnum.TEMPERATUREGRADIENTUNIT;
                case IfcDerivedUnitEnum.TEMPERATURERATEOFCHANGEUNIT: return Obtevia.Units.IfcDerivedUnitEnum.TEMPERATURERATEOFCHANGEUNIT;
                case IfcDerivedUnitEnum.THERMALADMITTANCEUNIT: return Obtevia.Units.IfcDerivedUnitEnum.THERMALADMITTANCEUNIT;
                case IfcDerivedUnitEnum.THERMALCONDUCTANCEUNIT: return Obtevia.Units.IfcDerivedUnitEnum.THERMALCONDUCTANCEUNIT;
                case IfcDerivedUnitEnum.THERMALEXPANSIONCOEFFICIENTUNIT: return Obtevia.Units.IfcDerivedUnitEnum.THERMALEXPANSIONCOEFFICIENTUNIT;
                case IfcDerivedUnitEnum.THERMALRESISTANCEUNIT: return Obtevia.Units.IfcDerivedUnitEnum.THERMALRESISTANCEUNIT;
                case IfcDerivedUnitEnum.THERMALTRANSMITTANCEUNIT: return Obtevia.Units.IfcDerivedUnitEnum.THERMALTRANSMITTANCEUNIT;
                case IfcDerivedUnitEnum.TORQUEUNIT: return Obtevia.Units.IfcDerivedUnitEnum.TORQUEUNIT;
                case IfcDerivedUnitEnum.VAPORPERMEABILITYUNIT: return Obtevia.Units.IfcDerivedUnitEnum.VAPORPERMEABILITYUNIT;
                case IfcDerivedUnitEnum.VOLUMETRICFLOWRATEUNIT: return Obtevia.Units.IfcDerivedUnitEnum.VOLUMETRICFLOWRATEUNIT;
                case IfcDerivedUnitEnum.WARPINGCONSTANTUNIT: return Obtevia.Units.IfcDerivedUnitEnum.WARPINGCONSTANTUNIT;
                case IfcDerivedUnitEnum.WARPINGMOMENTUNIT: return Obtevia.Units.IfcDerivedUnitEnum.WARPINGMOMENTUNIT;
                // USERDEFINED maps to its namesake, leaving the interpretation of a user-defined
                // derived unit to the units library.
                case IfcDerivedUnitEnum.USERDEFINED: return Obtevia.Units.IfcDerivedUnitEnum.USERDEFINED;
                // Any schema member without a case here, or a value cast into the enum, comes back
                // as NULL instead of throwing, so a missing case shows up only as a unit of
                // unknown type later on.
                default: return Obtevia.Units.IfcDerivedUnitEnum.NULL;
            }
        }
    }
}
