/*
 * Lists the IFC unit kinds as byte-sized values.
 */
namespace Obtevia.Units
{
    /// <summary>
    /// The IFC unit kinds (IfcUnitEnum of the schema), beside IfcSIUnitName and IfcDerivedUnitEnum.
    /// </summary>
    public enum IfcUnitEnum : byte
    {
        /// <summary>
        /// Zero is the enum's default. The values of the other members follow declaration order, so
        /// inserting or reordering members changes their numbers.
        /// </summary>
        NULL = 0,
        ABSORBEDDOSEUNIT,
        AMOUNTOFSUBSTANCEUNIT,
        AREAUNIT,
        DOSEEQUIVALENTUNIT,
        ELECTRICCAPACITANCEUNIT,
        ELECTRICCHARGEUNIT,
        ELECTRICCONDUCTANCEUNIT,
        ELECTRICCURRENTUNIT,
        ELECTRICRESISTANCEUNIT,
        ELECTRICVOLTAGEUNIT,
        ENERGYUNIT,
        FORCEUNIT,
        FREQUENCYUNIT,
        ILLUMINANCEUNIT,
        INDUCTANCEUNIT,
        LENGTHUNIT,
        LUMINOUSFLUXUNIT,
        LUMINOUSINTENSITYUNIT,
        MAGNETICFLUXDENSITYUNIT,
        MAGNETICFLUXUNIT,
        MASSUNIT,
        PLANEANGLEUNIT,
        POWERUNIT,
        PRESSUREUNIT,
        RADIOACTIVITYUNIT,
        SOLIDANGLEUNIT,
        THERMODYNAMICTEMPERATUREUNIT,
        TIMEUNIT,
        VOLUMEUNIT,
        USERDEFINED,
    }
}
