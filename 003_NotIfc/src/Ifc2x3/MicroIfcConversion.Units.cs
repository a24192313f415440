/*
 * Translates the schema's derived unit kinds into the units library's enumeration, which is
 * brought in under the alias DerivedUnitEnum so the two same-named types stay apart. The single
 * extension method is a flat switch: each case returns the library member with the matching name,
 * and everything without a case falls to NULL. No state is held, so calls can come in any order.
 */
namespace NotIfc.Ifc2x3
{
    using DerivedUnitEnum = global::Obtevia.Units.IfcDerivedUnitEnum;

    /// <summary>
    /// The schema's derived unit enumeration converted onto the units library's, which IfcDerivedUnit
    /// uses without the MicroIfc tables.
    /// </summary>
    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// As an extension method, a schema value converts with derivedUnitType.Convert(). Members
        /// are matched by name in the switch, not cast by number, so the result does not rest on
        /// the two enums numbering their members alike.
        /// </summary>
        public static DerivedUnitEnum Convert(this IfcDerivedUnitEnum derivedUnitType) {
            switch (derivedUnitType) {
                // NULL, the unset value, maps to the library's NULL. The default branch returns
                // the same, so an unset input and an unrecognised one give identical results.
                case IfcDerivedUnitEnum.NULL:
                    return DerivedUnitEnum.NULL;
                // From here on, each case returns the library member of the same name. A member
                // added to the schema enum needs its own case here; otherwise it falls to the
                // default and comes back as NULL.
                case IfcDerivedUnitEnum.ANGULARVELOCITYUNIT:
                    return DerivedUnitEnum.ANGULARVELOCITYUNIT;
                case IfcDerivedUnitEnum.COMPOUNDPLANEANGLEUNIT:
                    return DerivedUnitEnum.COMPOUNDPLANEANGLEUNIT;
                case IfcDerivedUnitEnum.DYNAMICVISCOSITYUNIT:
                    return DerivedUnitEnum.DYNAMICVISCOSITYUNIT;
                case IfcDerivedUnitEnum.HEATFLUXDENSITYUNIT:
                    return DerivedUnitEnum.HEATFLUXDENSITYUNIT;
                case IfcDerivedUnitEnum.INTEGERCOUNTRATEUNIT:
                    return DerivedUnitEnum.INTEGERCOUNTRATEUNIT;
                case IfcDerivedUnitEnum.ISOTHERMALMOISTURECAPACITYUNIT:
                    return DerivedUnitEnum.ISOTHERMALMOISTURECAPACITYUNIT;
                case IfcDerivedUnitEnum.KINEMATICVISCOSITYUNIT:
                    return DerivedUnitEnum.KINEMATICVISCOSITYUNIT;
                case IfcDerivedUnitEnum.LINEARVELOCITYUNIT:
                    return DerivedUnitEnum.LINEARVELOCITYUNIT;
                case IfcDerivedUnitEnum.MASSDENSITYUNIT:
                    return DerivedUnitEnum.MASSDENSITYUNIT;
                case IfcDerivedUnitEnum.MASSFLOWRATEUNIT:
                    return DerivedUnitEnum.MASSFLOWRATEUNIT;
                case IfcDerivedUnitEnum.MOISTUREDIFFUSIVITYUNIT:
                    return DerivedUnitEnum.MOISTUREDIFFUSIVITYUNIT;
                case IfcDerivedUnitEnum.MOLECULARWEIGHTUNIT:
                    return DerivedUnitEnum.MOLECULARWEIGHTUNIT;
                case IfcDerivedUnitEnum.SPECIFICHEATCAPACITYUNIT:
                    return DerivedUnitEnum.SPECIFICHEATCAPACITYUNIT;
                case IfcDerivedUnitEnum.THERMALADMITTANCEUNIT:
                    return DerivedUnitEnum.THERMALADMITTANCEUNIT;
                case IfcDerivedUnitEnum.THERMALCONDUCTANCEUNIT:
                    return DerivedUnitEnum.THERMALCONDUCTANCEUNIT;
                case IfcDerivedUnitEnum.THERMALRESISTANCEUNIT:
                    return DerivedUnitEnum.THERMALRESISTANCEUNIT;
                case IfcDerivedUnitEnum.THERMALTRANSMITTANCEUNIT:
                    return DerivedUnitEnum.THERMALTRANSMITTANCEUNIT;
                case IfcDerivedUnitEnum.VAPORPERMEABILITYUNIT:
                    return DerivedUnitEnum.VAPORPERMEABILITYUNIT;
                case IfcDerivedUnitEnum.VOLUMETRICFLOWRATEUNIT:
                    return DerivedUnitEnum.VOLUMETRICFLOWRATEUNIT;
                // Case order carries no meaning, because a switch on an enum jumps to the matching
                // label wherever it sits, so new cases can go anywhere in the list.
                case IfcDerivedUnitEnum.ROTATIONALFREQUENCYUNIT:
                    return DerivedUnitEnum.ROTATIONALFREQUENCYUNIT;
                case IfcDerivedUnitEnum.TORQUEUNIT:
                    return DerivedUnitEnum.TORQUEUNIT;
                case IfcDerivedUnitEnum.MOMENTOFINERTIAUNIT:
                    return DerivedUnitEnum.MOMENTOFINERTIAUNIT;
                case IfcDerivedUnitEnum.LINEARMOMENTUNIT:
                    return DerivedUnitEnum.LINEARMOMENTUNIT;
                case IfcDerivedUnitEnum.LINEARFORCEUNIT:
                    return DerivedUnitEnum.LINEARFORCEUNIT;
                case IfcDerivedUnitEnum.PLANARFORCEUNIT:
                    return DerivedUnitEnum.PLANARFORCEUNIT;
                case IfcDerivedUnitEnum.MODULUSOFELASTICITYUNIT:
                    return DerivedUnitEnum.MODULUSOFELASTICITYUNIT;
                case IfcDerivedUnitEnum.SHEARMODULUSUNIT:
                    return DerivedUnitEnum.SHEARMODULUSUNIT;
                case IfcDerivedUnitEnum.LINEARSTIFFNESSUNIT:
                    return DerivedUnitEnum.LINEARSTIFFNESSUNIT;
                case IfcDerivedUnitEnum.ROTATIONALSTIFFNESSUNIT:
                    return DerivedUnitEnum.ROTATIONALSTIFFNESSUNIT;
                case IfcDerivedUnitEnum.MODULUSOFSUBGRADEREACTIONUNIT:
                    return DerivedUnitEnum.MODULUSOFSUBGRADEREACTIONUNIT;
                // A repeated case label is a compile error, so each schema member can appear in at
                // most one case.
                case IfcDerivedUnitEnum.ACCELERATIONUNIT:
                    return DerivedUnitEnum.ACCELERATIONUNIT;
                case IfcDerivedUnitEnum.CURVATUREUNIT:
                    return DerivedUnitEnum.CURVATUREUNIT;
                case IfcDerivedUnitEnum.HEATINGVALUEUNIT:
                    return DerivedUnitEnum.HEATINGVALUEUNIT;
                case IfcDerivedUnitEnum.IONCONCENTRATIONUNIT:
                    return DerivedUnitEnum.IONCONCENTRATIONUNIT;
                case IfcDerivedUnitEnum.LUMINOUSINTENSITYDISTRIBUTIONUNIT:
                    return DerivedUnitEnum.LUMINOUSINTENSITYDISTRIBUTIONUNIT;
                case IfcDerivedUnitEnum.MASSPERLENGTHUNIT:
                    return DerivedUnitEnum.MASSPERLENGTHUNIT;
                case IfcDerivedUnitEnum.MODULUSOFLINEARSUBGRADEREACTIONUNIT:
                    return DerivedUnitEnum.MODULUSOFLINEARSUBGRADEREACTIONUNIT;
                case IfcDerivedUnitEnum.MODULUSOFROTATIONALSUBGRADEREACTIONUNIT:
                    return DerivedUnitEnum.MODULUSOFROTATIONALSUBGRADEREACTIONUNIT;
                case IfcDerivedUnitEnum.PHUNIT:
                    return DerivedUnitEnum.PHUNIT;
                case IfcDerivedUnitEnum.ROTATIONALMASSUNIT:
                    return DerivedUnitEnum.ROTATIONALMASSUNIT;
                case IfcDerivedUnitEnum.SECTIONAREAINTEGRALUNIT:
                    return DerivedUnitEnum.SECTIONAREAINTEGRALUNIT;
                case IfcDerivedUnitEnum.SECTIONMODULUSUNIT:
                    return DerivedUnitEnum.SECTIONMODULUSUNIT;
                case IfcDerivedUnitEnum.SOUNDPOWERUNIT:
                    return DerivedUnitEnum.SOUNDPOWERUNIT;
                case IfcDerivedUnitEnum.SOUNDPRESSUREUNIT:
                    return DerivedUnitEnum.SOUNDPRESSUREUNIT;
                case IfcDerivedUnitEnum.TEMPERATUREGRADIENTUNIT:
                    return DerivedUnitEnum.TEMPERATUREGRADIENTUNIT;
                case IfcDerivedUnitEnum.THERMALEXPANSIONCOEFFICIENTUNIT:
                    return DerivedUnitEnum.THERMALEXPANSIONCOEFFICIENTUNIT;
                case IfcDerivedUnitEnum.WARPINGCONSTANTUNIT:
                    return DerivedUnitEnum.WARPINGCONSTANTUNIT;
                case IfcDerivedUnitEnum.WARPINGMOMENTUNIT:
                    return DerivedUnitEnum.WARPINGMOMENTUNIT;
                // USERDEFINED passes through as the library's USERDEFINED. Only the enum value is
                // mapped; nothing else about a user-defined unit goes through this method.
                case IfcDerivedUnitEnum.USERDEFINED:
                    return DerivedUnitEnum.USERDEFINED;
                // Catches every value without a case, such as a number cast to the enum that names
                // no member. It returns NULL instead of throwing, so such a value reads as unset
                // to whatever uses the result.
                default:
                    return DerivedUnitEnum.NULL;
            }
        }
    }
}
