/*
 * Translates enumeration attribute values from the Ifc2x3 schema types into their Ifc4
 * counterparts, with one private method per enum, each taking and returning an Entry that pairs a
 * DataEntry state with a value. Every method follows the same two steps. An entry whose Data is
 * not DataEntry.Value passes its state through, with the target NULL member as filler. An entry
 * that holds a value is matched case by case to the Ifc4 member of the same name, and anything
 * without a listed case comes out as NULL while still tagged DataEntry.Value. The methods share no
 * state, so call order does not matter.
 */
using NotIfc.Ifc2x3;

namespace NotIfc.Ifc2x3
{
    public static partial class Conversion
    {
        /// <summary>
        /// Maps pump types. For example, an entry (DataEntry.Value, CIRCULATOR) comes out as
        /// (DataEntry.Value, Ifc4 CIRCULATOR). An entry in any other state comes out in that same
        /// state, with Ifc4 NULL as its value.
        /// </summary>
        private static Entry<Ifc4.IfcPumpTypeEnum> ConvertPumpTypeEnum(Entry<IfcPumpTypeEnum> original)
        {
            // Value is only read when Data is DataEntry.Value. For any other state, whatever Value
            // holds has no effect on the result, so this check has to run before the switch.
            if (original.Data != DataEntry.Value)
            {
                // The original Data state is carried over unchanged and the target NULL member
                // fills the value slot. An attribute that was not a value before conversion
                // therefore stays a non-value after it.
                return new Entry<Ifc4.IfcPumpTypeEnum>(original.Data, Ifc4.IfcPumpTypeEnum.NULL);
            }

            // Matching by member name rather than casting keeps the result independent of the
            // numeric values behind the two enums.
            switch (original.Value)
            {
                case IfcPumpTypeEnum.CIRCULATOR:
                    return new Entry<Ifc4.IfcPumpTypeEnum>(DataEntry.Value, Ifc4.IfcPumpTypeEnum.CIRCULATOR);
                case IfcPumpTypeEnum.ENDSUCTION:
                    return new Entry<Ifc4.IfcPumpTypeEnum>(DataEntry.Value, Ifc4.IfcPumpTypeEnum.ENDSUCTION);
                case IfcPumpTypeEnum.SPLITCASE:
                    return new Entry<Ifc4.IfcPumpTypeEnum>(DataEntry.Value, Ifc4.IfcPumpTypeEnum.SPLITCASE);
                case IfcPumpTypeEnum.VERTICALINLINE:
                    return new Entry<Ifc4.IfcPumpTypeEnum>(DataEntry.Value, Ifc4.IfcPumpTypeEnum.VERTICALINLINE);
                case IfcPumpTypeEnum.VERTICALTURBINE:
                    return new Entry<Ifc4.IfcPumpTypeEnum>(DataEntry.Value, Ifc4.IfcPumpTypeEnum.VERTICALTURBINE);
                // Only the enum member is carried across. Nothing beyond original.Value is looked
                // at, so USERDEFINED maps to USERDEFINED and nothing else.
                case IfcPumpTypeEnum.USERDEFINED:
                    return new Entry<Ifc4.IfcPumpTypeEnum>(DataEntry.Value, Ifc4.IfcPumpTypeEnum.USERDEFINED);
                case IfcPumpTypeEnum.NOTDEFINED:
                    return new Entry<Ifc4.IfcPumpTypeEnum>(DataEntry.Value, Ifc4.IfcPumpTypeEnum.NOTDEFINED);
                // The NULL case and any value without a listed case share this branch. The result
                // is tagged DataEntry.Value rather than keeping a special state, so an
                // unrecognised value becomes a present NULL and not an absent entry.
                case IfcPumpTypeEnum.NULL:
                default:
                    return new Entry<Ifc4.IfcPumpTypeEnum>(DataEntry.Value, Ifc4.IfcPumpTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Maps railing types with the same pass-through-then-switch shape. The five listed members
        /// HANDRAIL, GUARDRAIL, BALUSTRADE, USERDEFINED and NOTDEFINED each map to their namesake.
        /// </summary>
        private static Entry<Ifc4.IfcRailingTypeEnum> ConvertRailingTypeEnum(Entry<IfcRailingTypeEnum> original)
        {
            // As in every method here, the state test comes first, so a non-value entry never
            // reaches the name matching.
            if (original.Data != DataEntry.Value)
            {
                // The state is preserved while the value becomes Ifc4 NULL. Callers therefore tell
                // absent from present by Data, not by the enum value.
                return new Entry<Ifc4.IfcRailingTypeEnum>(original.Data, Ifc4.IfcRailingTypeEnum.NULL);
            }

            switch (original.Value)
            {
                case IfcRailingTypeEnum.HANDRAIL:
                    return new Entry<Ifc4.IfcRailingTypeEnum>(DataEntry.Value, Ifc4.IfcRailingTypeEnum.HANDRAIL);
                case IfcRailingTypeEnum.GUARDRAIL:
                    return new Entry<Ifc4.IfcRailingTypeEnum>(DataEntry.Value, Ifc4.IfcRailingTypeEnum.GUARDRAIL);
                case IfcRailingTypeEnum.BALUSTRADE:
                    return new Entry<Ifc4.IfcRailingTypeEnum>(DataEntry.Value, Ifc4.IfcRailingTypeEnum.BALUSTRADE);
                case IfcRailingTypeEnum.USERDEFINED:
                    return new Entry<Ifc4.IfcRailingTypeEnum>(DataEntry.Value, Ifc4.IfcRailingTypeEnum.USERDEFINED);
                case IfcRailingTypeEnum.NOTDEFINED:
                    return new Entry<Ifc4.IfcRailingTypeEnum>(DataEntry.Value, Ifc4.IfcRailingTypeEnum.NOTDEFINED);
                // Reached by NULL and by any member not listed above. Either way the output is
                // (DataEntry.Value, Ifc4 NULL).
                case IfcRailingTypeEnum.NULL:
                default:
                    return new Entry<Ifc4.IfcRailingTypeEnum>(DataEntry.Value, Ifc4.IfcRailingTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Maps ramp flight types. The switch lists four members: STRAIGHT, SPIRAL, USERDEFINED and
        /// NOTDEFINED.
        /// </summary>
        private static Entry<Ifc4.IfcRampFlightTypeEnum> ConvertRampFlightTypeEnum(Entry<IfcRampFlightTypeEnum> original)
        {
            if (original.Data != DataEntry.Value)
            {
                return new Entry<Ifc4.IfcRampFlightTypeEnum>(original.Data, Ifc4.IfcRampFlightTypeEnum.NULL);
            }

            switch (original.Value)
            {
                // Traced: an input of (DataEntry.Value, STRAIGHT) falls into this case and returns
                // (DataEntry.Value, Ifc4 STRAIGHT).
                case IfcRampFlightTypeEnum.STRAIGHT:
                    return new Entry<Ifc4.IfcRampFlightTypeEnum>(DataEntry.Value, Ifc4.IfcRampFlightTypeEnum.STRAIGHT);
                case IfcRampFlightTypeEnum.SPIRAL:
                    return new Entry<Ifc4.IfcRampFlightTypeEnum>(DataEntry.Value, Ifc4.IfcRampFlightTypeEnum.SPIRAL);
                case IfcRampFlightTypeEnum.USERDEFINED:
                    return new Entry<Ifc4.IfcRampFlightTypeEnum>(DataEntry.Value, Ifc4.IfcRampFlightTypeEnum.USERDEFINED);
                case IfcRampFlightTypeEnum.NOTDEFINED:
                    return new Entry<Ifc4.IfcRampFlightTypeEnum>(DataEntry.Value, Ifc4.IfcRampFlightTypeEnum.NOTDEFINED);
                // A value outside the four listed members ends here as a present NULL rather than
                // raising an error.
                case IfcRampFlightTypeEnum.NULL:
                default:
                    return new Entry<Ifc4.IfcRampFlightTypeEnum>(DataEntry.Value, Ifc4.IfcRampFlightTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Maps ramp types. Each of the six ramp shapes plus USERDEFINED and NOTDEFINED keeps its
        /// exact member name in Ifc4.
        /// </summary>
        private static Entry<Ifc4.IfcRampTypeEnum> ConvertRampTypeEnum(Entry<IfcRampTypeEnum> original)
        {
            // A non-value state short-circuits before original.Value is examined.
            if (original.Data != DataEntry.Value)
            {
                return new Entry<Ifc4.IfcRampTypeEnum>(original.Data, Ifc4.IfcRampTypeEnum.NULL);
            }

            switch (original.Value)
            {
                // Every ramp shape from STRAIGHT_RUN_RAMP to SPIRAL_RAMP is matched by its full
                // underscore name, so renaming a member on either side breaks compilation here
                // instead of silently shifting values.
                case IfcRampTypeEnum.STRAIGHT_RUN_RAMP:
                    return new Entry<Ifc4.IfcRampTypeEnum>(DataEntry.Value, Ifc4.IfcRampTypeEnum.STRAIGHT_RUN_RAMP);
                case IfcRampTypeEnum.TWO_STRAIGHT_RUN_RAMP:
                    return new Entry<Ifc4.IfcRampTypeEnum>(DataEntry.Value, Ifc4.IfcRampTypeEnum.TWO_STRAIGHT_RUN_RAMP);
                case IfcRampTypeEnum.QUARTER_TURN_RAMP:
                    return new Entry<Ifc4.IfcRampTypeEnum>(DataEntry.Value, Ifc4.IfcRampTypeEnum.QUARTER_TURN_RAMP);
                case IfcRampTypeEnum.TWO_QUARTER_TURN_RAMP:
                    return new Entry<Ifc4.IfcRampTypeEnum>(DataEntry.Value, Ifc4.IfcRampTypeEnum.TWO_QUARTER_TURN_RAMP);
                case IfcRampTypeEnum.HALF_TURN_RAMP:
                    return new Entry<Ifc4.IfcRampTypeEnum>(DataEntry.Value, Ifc4.IfcRampTypeEnum.HALF_TURN_RAMP);
                case IfcRampTypeEnum.SPIRAL_RAMP:
                    return new Entry<Ifc4.IfcRampTypeEnum>(DataEntry.Value, Ifc4.IfcRampTypeEnum.SPIRAL_RAMP);
                case IfcRampTypeEnum.USERDEFINED:
                    return new Entry<Ifc4.IfcRampTypeEnum>(DataEntry.Value, Ifc4.IfcRampTypeEnum.USERDEFINED);
                case IfcRampTypeEnum.NOTDEFINED:
                    return new Entry<Ifc4.IfcRampTypeEnum>(DataEntry.Value, Ifc4.IfcRampTypeEnum.NOTDEFINED);
                // Shared fallback for NULL and any unmatched value, tagged as a value entry.
                case IfcRampTypeEnum.NULL:
                default:
                    return new Entry<Ifc4.IfcRampTypeEnum>(DataEntry.Value, Ifc4.IfcRampTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Maps reflectance methods. Nine named methods plus NOTDEFINED have cases, and the switch
        /// has no USERDEFINED branch.
        /// </summary>
        private static Entry<Ifc4.IfcReflectanceMethodEnum> ConvertReflectanceMethodEnum(Entry<IfcReflectanceMethodEnum> original)
        {
            // Entries that carry no value keep their state and take Ifc4 NULL as filler.
            if (original.Data != DataEntry.Value)
            {
                return new Entry<Ifc4.IfcReflectanceMethodEnum>(original.Data, Ifc4.IfcReflectanceMethodEnum.NULL);
            }

            switch (original.Value)
            {
                // The nine named cases, BLINN through STRAUSS, each return the Ifc4 member of the
                // same name.
                case IfcReflectanceMethodEnum.BLINN:
                    return new Entry<Ifc4.IfcReflectanceMethodEnum>(DataEntry.Value, Ifc4.IfcReflectanceMethodEnum.BLINN);
                case IfcReflectanceMethodEnum.FLAT:
                    return new Entry<Ifc4.IfcReflectanceMethodEnum>(DataEntry.Value, Ifc4.IfcReflectanceMethodEnum.FLAT);
                case IfcReflectanceMethodEnum.GLASS:
                    return new Entry<Ifc4.IfcReflectanceMethodEnum>(DataEntry.Value, Ifc4.IfcReflectanceMethodEnum.GLASS);
                case IfcReflectanceMethodEnum.MATT:
                    return new Entry<Ifc4.IfcReflectanceMethodEnum>(DataEntry.Value, Ifc4.IfcReflectanceMethodEnum.MATT);
                case IfcReflectanceMethodEnum.METAL:
                    return new Entry<Ifc4.IfcReflectanceMethodEnum>(DataEntry.Value, Ifc4.IfcReflectanceMethodEnum.METAL);
                case IfcReflectanceMethodEnum.MIRROR:
                    return new Entry<Ifc4.IfcReflectanceMethodEnum>(DataEntry.Value, Ifc4.IfcReflectanceMethodEnum.MIRROR);
                case IfcReflectanceMethodEnum.PHONG:
                    return new Entry<Ifc4.IfcReflectanceMethodEnum>(DataEntry.Value, Ifc4.IfcReflectanceMethodEnum.PHONG);
                case IfcReflectanceMethodEnum.PLASTIC:
                    return new Entry<Ifc4.IfcReflectanceMethodEnum>(DataEntry.Value, Ifc4.IfcReflectanceMethodEnum.PLASTIC);
                case IfcReflectanceMethodEnum.STRAUSS:
                    return new Entry<Ifc4.IfcReflectanceMethodEnum>(DataEntry.Value, Ifc4.IfcReflectanceMethodEnum.STRAUSS);
                // NOTDEFINED keeps its own member instead of collapsing into NULL, so the two stay
                // distinguishable after conversion.
                case IfcReflectanceMethodEnum.NOTDEFINED:
                    return new Entry<Ifc4.IfcReflectanceMethodEnum>(DataEntry.Value, Ifc4.IfcReflectanceMethodEnum.NOTDEFINED);
                // Any input without a case above, including NULL, lands here and returns
                // (DataEntry.Value, Ifc4 NULL).
                case IfcReflectanceMethodEnum.NULL:
                default:
                    return new Entry<Ifc4.IfcReflectanceMethodEnum>(DataEntry.Value, Ifc4.IfcReflectanceMethodEnum.NULL);
            }
        }

        /// <summary>
        /// Maps reinforcing bar roles to the Ifc4 role enum. Nine members have cases: MAIN, SHEAR,
        /// LIGATURE, STUD, PUNCHING, EDGE, RING, USERDEFINED and NOTDEFINED.
        /// </summary>
        private static Entry<Ifc4.IfcReinforcingBarRoleEnum> ConvertReinforcingBarRoleEnum(Entry<IfcReinforcingBarRoleEnum> original)
        {
            // The state check precedes the switch, so a non-value entry's Value is never examined.
            if (original.Data != DataEntry.Value)
            {
                return new Entry<Ifc4.IfcReinforcingBarRoleEnum>(original.Data, Ifc4.IfcReinforcingBarRoleEnum.NULL);
            }

            switch (original.Value)
            {
                case IfcReinforcingBarRoleEnum.MAIN:
                    return new Entry<Ifc4.IfcReinforcingBarRoleEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarRoleEnum.MAIN);
                case IfcReinforcingBarRoleEnum.SHEAR:
                    return new Entry<Ifc4.IfcReinforcingBarRoleEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarRoleEnum.SHEAR);
                case IfcReinforcingBarRoleEnum.LIGATURE:
                    return new Entry<Ifc4.IfcReinforcingBarRoleEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarRoleEnum.LIGATURE);
                case IfcReinforcingBarRoleEnum.STUD:
                    return new Entry<Ifc4.IfcReinforcingBarRoleEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarRoleEnum.STUD);
                case IfcReinforcingBarRoleEnum.PUNCHING:
                    return new Entry<Ifc4.IfcReinforcingBarRoleEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarRoleEnum.PUNCHING);
                case IfcReinforcingBarRoleEnum.EDGE:
                    return new Entry<Ifc4.IfcReinforcingBarRoleEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarRoleEnum.EDGE);
                case IfcReinforcingBarRoleEnum.RING:
                    return new Entry<Ifc4.IfcReinforcingBarRoleEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarRoleEnum.RING);
                case IfcReinforcingBarRoleEnum.USERDEFINED:
                    return new Entry<Ifc4.IfcReinforcingBarRoleEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarRoleEnum.USERDEFINED);
                case IfcReinforcingBarRoleEnum.NOTDEFINED:
                    return new Entry<Ifc4.IfcReinforcingBarRoleEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarRoleEnum.NOTDEFINED);
                // NULL and unmatched values both produce a value-tagged Ifc4 NULL.
                case IfcReinforcingBarRoleEnum.NULL:
                default:
                    return new Entry<Ifc4.IfcReinforcingBarRoleEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarRoleEnum.NULL);
            }
        }

        /// <summary>
        /// Maps reinforcing bar surfaces. Only PLAIN and TEXTURED have cases, and there is no
        /// NOTDEFINED or USERDEFINED branch.
        /// </summary>
        private static Entry<Ifc4.IfcReinforcingBarSurfaceEnum> ConvertReinforcingBarSurfaceEnum(Entry<IfcReinforcingBarSurfaceEnum> original)
        {
            // A non-value state is passed straight through with Ifc4 NULL as its value.
            if (original.Data != DataEntry.Value)
            {
                return new Entry<Ifc4.IfcReinforcingBarSurfaceEnum>(original.Data, Ifc4.IfcReinforcingBarSurfaceEnum.NULL);
            }

            switch (original.Value)
            {
                // Traced: (DataEntry.Value, PLAIN) returns (DataEntry.Value, Ifc4 PLAIN), and
                // TEXTURED follows the same path on the next case.
                case IfcReinforcingBarSurfaceEnum.PLAIN:
                    return new Entry<Ifc4.IfcReinforcingBarSurfaceEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarSurfaceEnum.PLAIN);
                case IfcReinforcingBarSurfaceEnum.TEXTURED:
                    return new Entry<Ifc4.IfcReinforcingBarSurfaceEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarSurfaceEnum.TEXTURED);
                // Every input other than PLAIN or TEXTURED reaches this branch and returns
                // (DataEntry.Value, Ifc4 NULL).
                case IfcReinforcingBarSurfaceEnum.NULL:
                default:
                    return new Entry<Ifc4.IfcReinforcingBarSurfaceEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarSurfaceEnum.NULL);
            }
        }

        /// <summary>
        /// Takes the Ifc2x3 role enum, not a type enum, and produces the Ifc4 type enum. The same
        /// source entry can therefore feed both this method and ConvertReinforcingBarRoleEnum, and
        /// the results differ only in target type. The nine cases match the role enum's members by
        /// name one to one.
        /// </summary>
        private static Entry<Ifc4.IfcReinforcingBarTypeEnum> ConvertReinforcingBarTypeEnum(Entry<IfcReinforcingBarRoleEnum> original)
        {
            // Non-value entries keep their state and receive Ifc4 type NULL.
            if (original.Data != DataEntry.Value)
            {
                return new Entry<Ifc4.IfcReinforcingBarTypeEnum>(original.Data, Ifc4.IfcReinforcingBarTypeEnum.NULL);
            }

            switch (original.Value)
            {
                // Traced: (DataEntry.Value, role MAIN) returns (DataEntry.Value, Ifc4 type MAIN).
                // The source member chooses the case and the result is built from the target
                // type's namesake.
                case IfcReinforcingBarRoleEnum.MAIN:
                    return new Entry<Ifc4.IfcReinforcingBarTypeEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarTypeEnum.MAIN);
                case IfcReinforcingBarRoleEnum.SHEAR:
                    return new Entry<Ifc4.IfcReinforcingBarTypeEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarTypeEnum.SHEAR);
                case IfcReinforcingBarRoleEnum.LIGATURE:
                    return new Entry<Ifc4.IfcReinforcingBarTypeEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarTypeEnum.LIGATURE);
                case IfcReinforcingBarRoleEnum.STUD:
                    return new Entry<Ifc4.IfcReinforcingBarTypeEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarTypeEnum.STUD);
                case IfcReinforcingBarRoleEnum.PUNCHING:
                    return new Entry<Ifc4.IfcReinforcingBarTypeEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarTypeEnum.PUNCHING);
                case IfcReinforcingBarRoleEnum.EDGE:
                    return new Entry<Ifc4.IfcReinforcingBarTypeEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarTypeEnum.EDGE);
                case IfcReinforcingBarRoleEnum.RING:
                    return new Entry<Ifc4.IfcReinforcingBarTypeEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarTypeEnum.RING);
                case IfcReinforcingBarRoleEnum.USERDEFINED:
                    return new Entry<Ifc4.IfcReinforcingBarTypeEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarTypeEnum.USERDEFINED);
                case IfcReinforcingBarRoleEnum.NOTDEFINED:
                    return new Entry<Ifc4.IfcReinforcingBarTypeEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarTypeEnum.NOTDEFINED);
                // Role NULL and any role member without a case give a value-tagged type NULL.
                case IfcReinforcingBarRoleEnum.NULL:
                default:
                    return new Entry<Ifc4.IfcReinforcingBarTypeEnum>(DataEntry.Value, Ifc4.IfcReinforcingBarTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Maps roof types. Twelve named shapes, FREEFORM and NOTDEFINED have cases, and the switch
        /// has no USERDEFINED branch.
        /// </summary>
        private static Entry<Ifc4.IfcRoofTypeEnum> ConvertRoofTypeEnum(Entry<IfcRoofTypeEnum> original)
        {
            // The state check runs first, so a non-value entry comes back with its state intact
            // and Ifc4 NULL as its value.
            if (original.Data != DataEntry.Value)
            {
                return new Entry<Ifc4.IfcRoofTypeEnum>(original.Data, Ifc4.IfcRoofTypeEnum.NULL);
            }

            switch (original.Value)
            {
                case IfcRoofTypeEnum.FLAT_ROOF:
                    return new Entry<Ifc4.IfcRoofTypeEnum>(DataEntry.Value, Ifc4.IfcRoofTypeEnum.FLAT_ROOF);
                case IfcRoofTypeEnum.SHED_ROOF:
                    return new Entry<Ifc4.IfcRoofTypeEnum>(DataEntry.Value, Ifc4.IfcRoofTypeEnum.SHED_ROOF);
                case IfcRoofTypeEnum.GABLE_ROOF:
                    return new Entry<Ifc4.IfcRoofTypeEnum>(DataEntry.Value, Ifc4.IfcRoofTypeEnum.GABLE_ROOF);
                case IfcRoofTypeEnum.HIP_ROOF:
                    return new Entry<Ifc4.IfcRoofTypeEnum>(DataEntry.Value, Ifc4.IfcRoofTypeEnum.HIP_ROOF);
                case IfcRoofTypeEnum.HIPPED_GABLE_ROOF:
                    return new Entry<Ifc4.IfcRoofTypeEnum>(DataEntry.Value, Ifc4.IfcRoofTypeEnum.HIPPED_GABLE_ROOF);
                case IfcRoofTypeEnum.GAMBREL_ROOF:
                    return new Entry<Ifc4.IfcRoofTypeEnum>(DataEntry.Value, Ifc4.IfcRoofTypeEnum.GAMBREL_ROOF);
                case IfcRoofTypeEnum.MANSARD_ROOF:
                    return new Entry<Ifc4.IfcRoofTypeEnum>(DataEntry.Value, Ifc4.IfcRoofTypeEnum.MANSARD_ROOF);
                case IfcRoofTypeEnum.BARREL_ROOF:
                    return new Entry<Ifc4.IfcRoofTypeEnum>(DataEntry.Value, Ifc4.IfcRoofTypeEnum.BARREL_ROOF);
                case IfcRoofTypeEnum.RAINBOW_ROOF:
                    return new Entry<Ifc4.IfcRoofTypeEnum>(DataEntry.Value, Ifc4.IfcRoofTypeEnum.RAINBOW_ROOF);
                case IfcRoofTypeEnum.BUTTERFLY_ROOF:
                    return new Entry<Ifc4.IfcRoofTypeEnum>(DataEntry.Value, Ifc4.IfcRoofTypeEnum.BUTTERFLY_ROOF);
                case IfcRoofTypeEnum.PAVILION_ROOF:
                    return new Entry<Ifc4.IfcRoofTypeEnum>(DataEntry.Value, Ifc4.IfcRoofTypeEnum.PAVILION_ROOF);
                case IfcRoofTypeEnum.DOME_ROOF:
                    return new Entry<Ifc4.IfcRoofTypeEnum>(DataEntry.Value, Ifc4.IfcRoofTypeEnum.DOME_ROOF);
                // FREEFORM has its own case and maps to Ifc4 FREEFORM rather than falling through
                // to NULL.
                case IfcRoofTypeEnum.FREEFORM:
                    return new Entry<Ifc4.IfcRoofTypeEnum>(DataEntry.Value, Ifc4.IfcRoofTypeEnum.FREEFORM);
                case IfcRoofTypeEnum.NOTDEFINED:
                    return new Entry<Ifc4.IfcRoofTypeEnum>(DataEntry.Value, Ifc4.IfcRoofTypeEnum.NOTDEFINED);
                // Roof members without a case, together with NULL, come out as (DataEntry.Value,
                // Ifc4 NULL).
                case IfcRoofTypeEnum.NULL:
                default:
                    return new Entry<Ifc4.IfcRoofTypeEnum>(DataEntry.Value, Ifc4.IfcRoofTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Maps sanitary terminal types. Ten fixture kinds plus USERDEFINED and NOTDEFINED have
        /// cases, each keeping its name in Ifc4.
        /// </summary>
        private static Entry<Ifc4.IfcSanitaryTerminalTypeEnum> ConvertSanitaryTerminalTypeEnum(Entry<IfcSanitaryTerminalTypeEnum> original)
        {
            // Non-value entries are returned with their state and Ifc4 NULL, and Value is not
            // consulted.
            if (original.Data != DataEntry.Value)
            {
                return new Entry<Ifc4.IfcSanitaryTerminalTypeEnum>(original.Data, Ifc4.IfcSanitaryTerminalTypeEnum.NULL);
            }

            switch (original.Value)
            {
                case IfcSanitaryTerminalTypeEnum.BATH:
                    return new Entry<Ifc4.IfcSanitaryTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcSanitaryTerminalTypeEnum.BATH);
                case IfcSanitaryTerminalTypeEnum.BIDET:
                    return new Entry<Ifc4.IfcSanitaryTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcSanitaryTerminalTypeEnum.BIDET);
                case IfcSanitaryTerminalTypeEnum.CISTERN:
                    return new Entry<Ifc4.IfcSanitaryTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcSanitaryTerminalTypeEnum.CISTERN);
                case IfcSanitaryTerminalTypeEnum.SHOWER:
                    return new Entry<Ifc4.IfcSanitaryTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcSanitaryTerminalTypeEnum.SHOWER);
                case IfcSanitaryTerminalTypeEnum.SINK:
                    return new Entry<Ifc4.IfcSanitaryTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcSanitaryTerminalTypeEnum.SINK);
                // Traced: (DataEntry.Value, SANITARYFOUNTAIN) returns (DataEntry.Value, Ifc4
                // SANITARYFOUNTAIN).
                case IfcSanitaryTerminalTypeEnum.SANITARYFOUNTAIN:
                    return new Entry<Ifc4.IfcSanitaryTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcSanitaryTerminalTypeEnum.SANITARYFOUNTAIN);
                case IfcSanitaryTerminalTypeEnum.TOILETPAN:
                    return new Entry<Ifc4.IfcSanitaryTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcSanitaryTerminalTypeEnum.TOILETPAN);
                case IfcSanitaryTerminalTypeEnum.URINAL:
                    return new Entry<Ifc4.IfcSanitaryTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcSanitaryTerminalTypeEnum.URINAL);
                case IfcSanitaryTerminalTypeEnum.WASHHANDBASIN:
                    return new Entry<Ifc4.IfcSanitaryTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcSanitaryTerminalTypeEnum.WASHHANDBASIN);
                case IfcSanitaryTerminalTypeEnum.WCSEAT:
                    return new Entry<Ifc4.IfcSanitaryTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcSanitaryTerminalTypeEnum.WCSEAT);
                case IfcSanitaryTerminalTypeEnum.USERDEFINED:
                    return new Entry<Ifc4.IfcSanitaryTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcSanitaryTerminalTypeEnum.USERDEFINED);
                case IfcSanitaryTerminalTypeEnum.NOTDEFINED:
                    return new Entry<Ifc4.IfcSanitaryTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcSanitaryTerminalTypeEnum.NOTDEFINED);
                // NULL and unmatched values share this branch, which yields a value-tagged NULL.
                case IfcSanitaryTerminalTypeEnum.NULL:
                default:
                    return new Entry<Ifc4.IfcSanitaryTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcSanitaryTerminalTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Maps section types. Only UNIFORM and TAPERED have cases, so the result is one of those
        /// two or NULL.
        /// </summary>
        private static Entry<Ifc4.IfcSectionTypeEnum> ConvertSectionTypeEnum(Entry<IfcSectionTypeEnum> original)
        {
            // A non-value state passes through with Ifc4 NULL as its value.
            if (original.Data != DataEntry.Value)
            {
                return new Entry<Ifc4.IfcSectionTypeEnum>(original.Data, Ifc4.IfcSectionTypeEnum.NULL);
            }

            switch (original.Value)
            {
                // Traced: (DataEntry.Value, TAPERED) skips this case, matches the next one and
                // returns (DataEntry.Value, Ifc4 TAPERED).
                case IfcSectionTypeEnum.UNIFORM:
                    return new Entry<Ifc4.IfcSectionTypeEnum>(DataEntry.Value, Ifc4.IfcSectionTypeEnum.UNIFORM);
                case IfcSectionTypeEnum.TAPERED:
                    return new Entry<Ifc4.IfcSectionTypeEnum>(DataEntry.Value, Ifc4.IfcSectionTypeEnum.TAPERED);
                // Anything other than UNIFORM or TAPERED, NULL included, returns (DataEntry.Value,
                // Ifc4 NULL).
                case IfcSectionTypeEnum.NULL:
                default:
                    return new Entry<Ifc4.IfcSectionTypeEnum>(DataEntry.Value, Ifc4.IfcSectionTypeEnum.NULL);
            }
        }
    }
}
