/*
 * Gives each kind of structural action source a fixed byte value from 1 to 27, leaving zero free
 * for an unset field.
 */
namespace NotIfc.Ifc4 {
    /// <summary>
    /// Origin of a structural action. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcActionSourceTypeEnum : byte {
        NULL = 0,
        BRAKES = 1,
        BUOYANCY = 2,
        COMPLETION_G1 = 3,
        CREEP = 4,
        CURRENT = 5,
        DEAD_LOAD_G = 6,
        EARTHQUAKE_E = 7,
        ERECTION = 8,
        FIRE = 9,
        ICE = 10,
        IMPACT = 11,
        IMPULSE = 12,
        LACK_OF_FIT = 13,
        LIVE_LOAD_Q = 14,
        PRESTRESSING_P = 15,
        PROPPING = 16,
        RAIN = 17,
        SETTLEMENT_U = 18,
        SHRINKAGE = 19,
        SNOW_S = 20,
        SYSTEM_IMPERFECTION = 21,
        TEMPERATURE_T = 22,
        TRANSPORT = 23,
        WAVE = 24,
        WIND_W = 25,
        /// <summary>
        /// Each number is written out, so a new source needs its own free value; reusing one would
        /// give two names the same byte.
        /// </summary>
        USERDEFINED = 26,
        NOTDEFINED = 27
    }
}
