/*
 * Gives each unit kind a byte code, numbered from 1 in alphabetical order, except USERDEFINED,
 * which comes last.
 */
namespace NotIfc.Ifc2x3 {
    /// <summary>
    /// Quantity a named unit measures; the schema has no NOTDEFINED here. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcUnitEnum : byte {
        /// <summary>
        /// Since the value is 0, a default or zero-initialised IfcUnitEnum field reads as NULL.
        /// </summary>
        NULL = 0,
        ABSORBEDDOSEUNIT = 1,
        AMOUNTOFSUBSTANCEUNIT = 2,
        AREAUNIT = 3,
        DOSEEQUIVALENTUNIT = 4,
        ELECTRICCAPACITANCEUNIT = 5,
        ELECTRICCHARGEUNIT = 6,
        ELECTRICCONDUCTANCEUNIT = 7,
        ELECTRICCURRENTUNIT = 8,
        ELECTRICRESISTANCEUNIT = 9,
        ELECTRICVOLTAGEUNIT = 10,
        ENERGYUNIT = 11,
        FORCEUNIT = 12,
        FREQUENCYUNIT = 13,
        ILLUMINANCEUNIT = 14,
        INDUCTANCEUNIT = 15,
        LENGTHUNIT = 16,
        LUMINOUSFLUXUNIT = 17,
        LUMINOUSINTENSITYUNIT = 18,
        MAGNETICFLUXDENSITYUNIT = 19,
        MAGNETICFLUXUNIT = 20,
        MASSUNIT = 21,
        PLANEANGLEUNIT = 22,
        POWERUNIT = 23,
        PRESSUREUNIT = 24,
        RADIOACTIVITYUNIT = 25,
        SOLIDANGLEUNIT = 26,
        THERMODYNAMICTEMPERATUREUNIT = 27,
        TIMEUNIT = 28,
        VOLUMEUNIT = 29,
        /// <summary>
        /// USERDEFINED has the highest code, 30, so any byte above 30 cast to this type matches no
        /// named member.
        /// </summary>
        USERDEFINED = 30
    }
}
