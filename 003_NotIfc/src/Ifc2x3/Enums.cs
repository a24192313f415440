/*
 * Declares enumerations, each backed by a byte with explicit member values. Every enum reserves 0
 * for a NULL member and numbers the rest consecutively from 1. A field of any of these types that
 * is never assigned, or is read from zeroed storage, therefore comes out as NULL rather than as
 * one of the real choices. The byte backing keeps each stored value to one byte and limits an enum
 * to 256 members.
 */
namespace NotIfc.Ifc2x3
{
    public enum IfcActionTypeEnum : byte
    {
        /// <summary>
        /// NULL is the type's default value, so callers can compare against it to tell an unset
        /// value from an explicit choice.
        /// </summary>
        NULL = 0,
        PERMANENT_G = 1,
        VARIABLE_Q = 2,
        EXTRAORDINARY_A = 3,
        /// <summary>
        /// USERDEFINED and NOTDEFINED come after the specific members, so inserting a new specific
        /// member before them renumbers both and changes the meaning of any bytes already stored.
        /// </summary>
        USERDEFINED = 4,
        NOTDEFINED = 5,
    }
    public enum IfcActuatorTypeEnum : byte
    {
        NULL = 0,
        ELECTRICACTUATOR = 1,
        HANDOPERATEDACTUATOR = 2,
        HYDRAULICACTUATOR = 3,
        PNEUMATICACTUATOR = 4,
        THERMOSTATICACTUATOR = 5,
        USERDEFINED = 6,
        NOTDEFINED = 7,
    }
    public enum IfcAddressTypeEnum : byte
    {
        NULL = 0,
        OFFICE = 1,
        SITE = 2,
        HOME = 3,
        DISTRIBUTIONPOINT = 4,
        /// <summary>
        /// This enum has USERDEFINED but no NOTDEFINED member, so USERDEFINED is its last value.
        /// </summary>
        USERDEFINED = 5,
    }
    public enum IfcAheadOrBehind : byte
    {
        NULL = 0,
        AHEAD = 1,
        BEHIND = 2,
    }
    public enum IfcAirTerminalBoxTypeEnum : byte
    {
        NULL = 0,
        CONSTANTFLOW = 1,
        VARIABLEFLOWPRESSUREDEPENDANT = 2,
        VARIABLEFLOWPRESSUREINDEPENDANT = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5,
    }
    public enum IfcAirTerminalTypeEnum : byte
    {
        NULL = 0,
        GRILLE = 1,
        REGISTER = 2,
        DIFFUSER = 3,
        EYEBALL = 4,
        IRIS = 5,
        LINEARGRILLE = 6,
        LINEARDIFFUSER = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9,
    }
    public enum IfcAlarmTypeEnum : byte
    {
        NULL = 0,
        BELL = 1,
        BREAKGLASSBUTTON = 2,
        LIGHT = 3,
        MANUALPULLBOX = 4,
        SIREN = 5,
        WHISTLE = 6,
        USERDEFINED = 7,
        NOTDEFINED = 8,
    }
    public enum IfcAnalysisModelTypeEnum : byte
    {
        NULL = 0,
        IN_PLANE_LOADING_2D = 1,
        OUT_PLANE_LOADING_2D = 2,
        LOADING_3D = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5,
    }
    public enum IfcAnalysisTheoryTypeEnum : byte
    {
        NULL = 0,
        FIRST_ORDER_THEORY = 1,
        SECOND_ORDER_THEORY = 2,
        THIRD_ORDER_THEORY = 3,
        FULL_NONLINEAR_THEORY = 4,
        USERDEFINED = 5,
        NOTDEFINED = 6,
    }
    public enum IfcArithmeticOperatorEnum : byte
    {
        NULL = 0,
        ADD = 1,
        DIVIDE = 2,
        MULTIPLY = 3,
        SUBTRACT = 4,
    }
    public enum IfcAssemblyPlaceEnum : byte
    {
        NULL = 0,
        SITE = 1,
        FACTORY = 2,
        /// <summary>
        /// This enum has NOTDEFINED with no USERDEFINED, so NOTDEFINED takes value 3.
        /// </summary>
        NOTDEFINED = 3,
    }
    public enum IfcBSplineCurveForm : byte
    {
        NULL = 0,
        POLYLINE_FORM = 1,
        CIRCULAR_ARC = 2,
        ELLIPTIC_ARC = 3,
        PARABOLIC_ARC = 4,
        HYPERBOLIC_ARC = 5,
        /// <summary>
        /// UNSPECIFIED is the last member, and this enum has neither USERDEFINED nor NOTDEFINED.
        /// </summary>
        UNSPECIFIED = 6,
    }
    public enum IfcBeamTypeEnum : byte
    {
        NULL = 0,
        BEAM = 1,
        JOIST = 2,
        LINTEL = 3,
        T_BEAM = 4,
        USERDEFINED = 5,
        NOTDEFINED = 6,
    }
    public enum IfcBenchmarkEnum : byte
    {
        NULL = 0,
        GREATERTHAN = 1,
        GREATERTHANOREQUALTO = 2,
        LESSTHAN = 3,
        LESSTHANOREQUALTO = 4,
        EQUALTO = 5,
        NOTEQUALTO = 6,
    }
    public enum IfcBoilerTypeEnum : byte
    {
        NULL = 0,
        WATER = 1,
        STEAM = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4,
    }
    public enum IfcBooleanOperator : byte
    {
        NULL = 0,
        UNION = 1,
        INTERSECTION = 2,
        DIFFERENCE = 3,
    }
    public enum IfcBuildingElementProxyTypeEnum : byte
    {
        NULL = 0,
        /// <summary>
        /// With no specific members, USERDEFINED and NOTDEFINED take 1 and 2 here, while
        /// USERDEFINED is 4 in IfcActionTypeEnum. Convert between enums by name, not by casting the
        /// byte.
        /// </summary>
        USERDEFINED = 1,
        NOTDEFINED = 2,
    }
    public enum IfcCableCarrierFittingTypeEnum : byte
    {
        NULL = 0,
        BEND = 1,
        CROSS = 2,
        REDUCER = 3,
        TEE = 4,
        USERDEFINED = 5,
        NOTDEFINED = 6,
    }
    public enum IfcCableCarrierSegmentTypeEnum : byte
    {
        NULL = 0,
        CABLELADDERSEGMENT = 1,
        CABLETRAYSEGMENT = 2,
        CABLETRUNKINGSEGMENT = 3,
        CONDUITSEGMENT = 4,
        USERDEFINED = 5,
        NOTDEFINED = 6,
    }
    public enum IfcCableSegmentTypeEnum : byte
    {
        NULL = 0,
        CABLESEGMENT = 1,
        CONDUCTORSEGMENT = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4,
    }
    public enum IfcChangeActionEnum : byte
    {
        NULL = 0,
        NOCHANGE = 1,
        MODIFIED = 2,
        ADDED = 3,
        DELETED = 4,
        MODIFIEDADDED = 5,
        /// <summary>
        /// Casting a byte to one of these types is not range-checked: (IfcChangeActionEnum)7 runs
        /// but matches no member, so check stored bytes with Enum.IsDefined.
        /// </summary>
        MODIFIEDDELETED = 6,
    }
    public enum IfcChillerTypeEnum : byte
    {
        NULL = 0,
        AIRCOOLED = 1,
        WATERCOOLED = 2,
        HEATRECOVERY = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5,
    }
}
