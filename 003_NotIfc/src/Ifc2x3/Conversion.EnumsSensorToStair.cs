/*
 * Converts Ifc2x3 enumeration entries into the matching Ifc4 enumeration entries for sensor,
 * sequence, SI prefix, SI unit name, slab, space, stack terminal, stair flight and stair types.
 * Every converter takes the same two steps. It first checks whether the input Entry holds an
 * actual value, and if not it passes that Data state through with a NULL filler. Otherwise it
 * switches on the value and builds a new Ifc4 Entry holding the member of the same name. The
 * methods share no state, so they can be called in any order; one overload also folds an
 * internal/external enum into the space type enum.
 */
namespace NotIfc.Ifc2x3
{
    public static partial class Conversion
    {
        /// <summary>
        /// Returns a new Ifc4 sensor type Entry built from the input's Data and Value. Fifteen
        /// named members, USERDEFINED and NOTDEFINED among them, each map one to one. Being private
        /// and static, it can only be reached from inside the Conversion class, whose declarations
        /// may be split across partial files.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcSensorTypeEnum> ConvertSensorTypeEnum(Entry<IfcSensorTypeEnum> original)
        {
            // The guard runs before the switch, so the Value of an entry that is not in the Value
            // state is never read. Whatever non-Value state the input carries is copied to the
            // result unchanged.
            if (original.Data != DataEntry.Value)
            {
                // NULL here is only a filler. A caller has to read Data, not the enum, to tell
                // this case apart from a NULL that arrives through the switch below, which keeps
                // Data as Value.
                return new Entry<NotIfc.Ifc4.IfcSensorTypeEnum>(original.Data, NotIfc.Ifc4.IfcSensorTypeEnum.NULL);
            }
            // Members are paired by name in the case labels, not by casting the underlying
            // integer, so the numbering of the two enums does not have to match. For example,
            // (Value, SMOKESENSOR) becomes (Value, Ifc4 SMOKESENSOR).
            switch (original.Value)
            {
                case IfcSensorTypeEnum.CO2SENSOR:
                    return new Entry<NotIfc.Ifc4.IfcSensorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSensorTypeEnum.CO2SENSOR);
                case IfcSensorTypeEnum.FIRESENSOR:
                    return new Entry<NotIfc.Ifc4.IfcSensorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSensorTypeEnum.FIRESENSOR);
                case IfcSensorTypeEnum.FLOWSENSOR:
                    return new Entry<NotIfc.Ifc4.IfcSensorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSensorTypeEnum.FLOWSENSOR);
                case IfcSensorTypeEnum.GASSENSOR:
                    return new Entry<NotIfc.Ifc4.IfcSensorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSensorTypeEnum.GASSENSOR);
                case IfcSensorTypeEnum.HEATSENSOR:
                    return new Entry<NotIfc.Ifc4.IfcSensorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSensorTypeEnum.HEATSENSOR);
                case IfcSensorTypeEnum.HUMIDITYSENSOR:
                    return new Entry<NotIfc.Ifc4.IfcSensorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSensorTypeEnum.HUMIDITYSENSOR);
                case IfcSensorTypeEnum.LIGHTSENSOR:
                    return new Entry<NotIfc.Ifc4.IfcSensorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSensorTypeEnum.LIGHTSENSOR);
                case IfcSensorTypeEnum.MOISTURESENSOR:
                    return new Entry<NotIfc.Ifc4.IfcSensorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSensorTypeEnum.MOISTURESENSOR);
                case IfcSensorTypeEnum.MOVEMENTSENSOR:
                    return new Entry<NotIfc.Ifc4.IfcSensorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSensorTypeEnum.MOVEMENTSENSOR);
                case IfcSensorTypeEnum.PRESSURESENSOR:
                    return new Entry<NotIfc.Ifc4.IfcSensorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSensorTypeEnum.PRESSURESENSOR);
                case IfcSensorTypeEnum.SMOKESENSOR:
                    return new Entry<NotIfc.Ifc4.IfcSensorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSensorTypeEnum.SMOKESENSOR);
                case IfcSensorTypeEnum.SOUNDSENSOR:
                    return new Entry<NotIfc.Ifc4.IfcSensorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSensorTypeEnum.SOUNDSENSOR);
                case IfcSensorTypeEnum.TEMPERATURESENSOR:
                    return new Entry<NotIfc.Ifc4.IfcSensorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSensorTypeEnum.TEMPERATURESENSOR);
                case IfcSensorTypeEnum.USERDEFINED:
                    return new Entry<NotIfc.Ifc4.IfcSensorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSensorTypeEnum.USERDEFINED);
                case IfcSensorTypeEnum.NOTDEFINED:
                    return new Entry<NotIfc.Ifc4.IfcSensorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSensorTypeEnum.NOTDEFINED);
                // NULL, and any value not listed above, lands here. That includes an integer cast
                // to the enum that names no declared member. The result holds NULL but keeps Data
                // as Value, unlike the guard branch, which copies the input's Data.
                case IfcSensorTypeEnum.NULL:
                default:
                    return new Entry<NotIfc.Ifc4.IfcSensorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSensorTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Converts a task sequence relation entry. Only the four start/finish pairings and
        /// NOTDEFINED are named; this enum has no USERDEFINED case.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcSequenceEnum> ConvertSequenceEnum(Entry<IfcSequenceEnum> original)
        {
            // An entry with no value keeps its Data state and gets NULL, the same rule every
            // converter in this class follows.
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcSequenceEnum>(original.Data, NotIfc.Ifc4.IfcSequenceEnum.NULL);
            }
            // Each pairing keeps both of its ends in the same order. For example, START_FINISH
            // maps to Ifc4 START_FINISH, never to FINISH_START, because the labels are matched
            // name for name.
            switch (original.Value)
            {
                case IfcSequenceEnum.START_START:
                    return new Entry<NotIfc.Ifc4.IfcSequenceEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSequenceEnum.START_START);
                case IfcSequenceEnum.START_FINISH:
                    return new Entry<NotIfc.Ifc4.IfcSequenceEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSequenceEnum.START_FINISH);
                case IfcSequenceEnum.FINISH_START:
                    return new Entry<NotIfc.Ifc4.IfcSequenceEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSequenceEnum.FINISH_START);
                case IfcSequenceEnum.FINISH_FINISH:
                    return new Entry<NotIfc.Ifc4.IfcSequenceEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSequenceEnum.FINISH_FINISH);
                case IfcSequenceEnum.NOTDEFINED:
                    return new Entry<NotIfc.Ifc4.IfcSequenceEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSequenceEnum.NOTDEFINED);
                // An unmatched or NULL sequence value still yields an entry in the Value state
                // whose enum is NULL.
                case IfcSequenceEnum.NULL:
                default:
                    return new Entry<NotIfc.Ifc4.IfcSequenceEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSequenceEnum.NULL);
            }
        }

        /// <summary>
        /// Converts an SI prefix entry. The sixteen named prefixes run from EXA down to ATTO, and
        /// each maps to the Ifc4 prefix of the same name.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcSIPrefix> ConvertSIPrefix(Entry<IfcSIPrefix> original)
        {
            // The prefix Value is read only after this check confirms the entry is in the Value
            // state; any other state comes back unchanged with NULL.
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcSIPrefix>(original.Data, NotIfc.Ifc4.IfcSIPrefix.NULL);
            }
            // The switch maps names only; no scale factor is computed here. For example, (Value,
            // MILLI) yields (Value, Ifc4 MILLI) and nothing more. Adding a prefix means adding a
            // matching case, or it falls into the NULL branch below.
            switch (original.Value)
            {
                case IfcSIPrefix.EXA:
                    return new Entry<NotIfc.Ifc4.IfcSIPrefix>(DataEntry.Value, NotIfc.Ifc4.IfcSIPrefix.EXA);
                case IfcSIPrefix.PETA:
                    return new Entry<NotIfc.Ifc4.IfcSIPrefix>(DataEntry.Value, NotIfc.Ifc4.IfcSIPrefix.PETA);
                case IfcSIPrefix.TERA:
                    return new Entry<NotIfc.Ifc4.IfcSIPrefix>(DataEntry.Value, NotIfc.Ifc4.IfcSIPrefix.TERA);
                case IfcSIPrefix.GIGA:
                    return new Entry<NotIfc.Ifc4.IfcSIPrefix>(DataEntry.Value, NotIfc.Ifc4.IfcSIPrefix.GIGA);
                case IfcSIPrefix.MEGA:
                    return new Entry<NotIfc.Ifc4.IfcSIPrefix>(DataEntry.Value, NotIfc.Ifc4.IfcSIPrefix.MEGA);
                case IfcSIPrefix.KILO:
                    return new Entry<NotIfc.Ifc4.IfcSIPrefix>(DataEntry.Value, NotIfc.Ifc4.IfcSIPrefix.KILO);
                case IfcSIPrefix.HECTO:
                    return new Entry<NotIfc.Ifc4.IfcSIPrefix>(DataEntry.Value, NotIfc.Ifc4.IfcSIPrefix.HECTO);
                case IfcSIPrefix.DECA:
                    return new Entry<NotIfc.Ifc4.IfcSIPrefix>(DataEntry.Value, NotIfc.Ifc4.IfcSIPrefix.DECA);
                case IfcSIPrefix.DECI:
                    return new Entry<NotIfc.Ifc4.IfcSIPrefix>(DataEntry.Value, NotIfc.Ifc4.IfcSIPrefix.DECI);
                case IfcSIPrefix.CENTI:
                    return new Entry<NotIfc.Ifc4.IfcSIPrefix>(DataEntry.Value, NotIfc.Ifc4.IfcSIPrefix.CENTI);
                case IfcSIPrefix.MILLI:
                    return new Entry<NotIfc.Ifc4.IfcSIPrefix>(DataEntry.Value, NotIfc.Ifc4.IfcSIPrefix.MILLI);
                case IfcSIPrefix.MICRO:
                    return new Entry<NotIfc.Ifc4.IfcSIPrefix>(DataEntry.Value, NotIfc.Ifc4.IfcSIPrefix.MICRO);
                case IfcSIPrefix.NANO:
                    return new Entry<NotIfc.Ifc4.IfcSIPrefix>(DataEntry.Value, NotIfc.Ifc4.IfcSIPrefix.NANO);
                case IfcSIPrefix.PICO:
                    return new Entry<NotIfc.Ifc4.IfcSIPrefix>(DataEntry.Value, NotIfc.Ifc4.IfcSIPrefix.PICO);
                case IfcSIPrefix.FEMTO:
                    return new Entry<NotIfc.Ifc4.IfcSIPrefix>(DataEntry.Value, NotIfc.Ifc4.IfcSIPrefix.FEMTO);
                case IfcSIPrefix.ATTO:
                    return new Entry<NotIfc.Ifc4.IfcSIPrefix>(DataEntry.Value, NotIfc.Ifc4.IfcSIPrefix.ATTO);
                // Unlike the guard's result, an entry reaching this branch stays in the Value
                // state while carrying NULL.
                case IfcSIPrefix.NULL:
                default:
                    return new Entry<NotIfc.Ifc4.IfcSIPrefix>(DataEntry.Value, NotIfc.Ifc4.IfcSIPrefix.NULL);
            }
        }

        /// <summary>
        /// Converts an SI unit name entry by matching each of thirty unit names, from AMPERE to
        /// WEBER, to the Ifc4 member with the same spelling.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcSIUnitName> ConvertSIUnitName(Entry<IfcSIUnitName> original)
        {
            // A missing unit name is not replaced by a default unit. The non-Value Data state is
            // carried through, and the enum is set to NULL.
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcSIUnitName>(original.Data, NotIfc.Ifc4.IfcSIUnitName.NULL);
            }
            // Each case is a one-to-one copy, so the unit's meaning is unchanged; for example,
            // (Value, DEGREE_CELSIUS) yields (Value, Ifc4 DEGREE_CELSIUS). No unit conversion
            // takes place. A value left out of this list would come back as NULL in the Value
            // state, not as an error.
            switch (original.Value)
            {
                case IfcSIUnitName.AMPERE:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.AMPERE);
                case IfcSIUnitName.BECQUEREL:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.BECQUEREL);
                case IfcSIUnitName.CANDELA:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.CANDELA);
                case IfcSIUnitName.COULOMB:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.COULOMB);
                case IfcSIUnitName.CUBIC_METRE:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.CUBIC_METRE);
                case IfcSIUnitName.DEGREE_CELSIUS:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.DEGREE_CELSIUS);
                case IfcSIUnitName.FARAD:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.FARAD);
                case IfcSIUnitName.GRAM:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.GRAM);
                case IfcSIUnitName.GRAY:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.GRAY);
                case IfcSIUnitName.HENRY:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.HENRY);
                case IfcSIUnitName.HERTZ:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.HERTZ);
                case IfcSIUnitName.JOULE:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.JOULE);
                case IfcSIUnitName.KELVIN:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.KELVIN);
                case IfcSIUnitName.LUMEN:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.LUMEN);
                case IfcSIUnitName.LUX:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.LUX);
                case IfcSIUnitName.METRE:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.METRE);
                case IfcSIUnitName.MOLE:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.MOLE);
                case IfcSIUnitName.NEWTON:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.NEWTON);
                case IfcSIUnitName.OHM:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.OHM);
                case IfcSIUnitName.PASCAL:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.PASCAL);
                case IfcSIUnitName.RADIAN:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.RADIAN);
                case IfcSIUnitName.SECOND:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.SECOND);
                case IfcSIUnitName.SIEMENS:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.SIEMENS);
                case IfcSIUnitName.SIEVERT:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.SIEVERT);
                case IfcSIUnitName.SQUARE_METRE:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.SQUARE_METRE);
                case IfcSIUnitName.STERADIAN:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.STERADIAN);
                case IfcSIUnitName.TESLA:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.TESLA);
                case IfcSIUnitName.VOLT:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.VOLT);
                case IfcSIUnitName.WATT:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.WATT);
                case IfcSIUnitName.WEBER:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.WEBER);
                // Falling through yields NULL in the Value state; no exception is raised for an
                // unknown unit.
                case IfcSIUnitName.NULL:
                default:
                    return new Entry<NotIfc.Ifc4.IfcSIUnitName>(DataEntry.Value, NotIfc.Ifc4.IfcSIUnitName.NULL);
            }
        }

        /// <summary>
        /// Converts a slab type entry. The four named slab kinds plus USERDEFINED and NOTDEFINED
        /// pass across by name.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcSlabTypeEnum> ConvertSlabTypeEnum(Entry<IfcSlabTypeEnum> original)
        {
            // The same absent-value rule applies: the input's Data is copied and the enum is NULL.
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcSlabTypeEnum>(original.Data, NotIfc.Ifc4.IfcSlabTypeEnum.NULL);
            }
            // For example, (Value, BASESLAB) becomes (Value, Ifc4 BASESLAB). No case reads any
            // data beyond the enum itself.
            switch (original.Value)
            {
                case IfcSlabTypeEnum.FLOOR:
                    return new Entry<NotIfc.Ifc4.IfcSlabTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSlabTypeEnum.FLOOR);
                case IfcSlabTypeEnum.ROOF:
                    return new Entry<NotIfc.Ifc4.IfcSlabTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSlabTypeEnum.ROOF);
                case IfcSlabTypeEnum.LANDING:
                    return new Entry<NotIfc.Ifc4.IfcSlabTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSlabTypeEnum.LANDING);
                case IfcSlabTypeEnum.BASESLAB:
                    return new Entry<NotIfc.Ifc4.IfcSlabTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSlabTypeEnum.BASESLAB);
                case IfcSlabTypeEnum.USERDEFINED:
                    return new Entry<NotIfc.Ifc4.IfcSlabTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSlabTypeEnum.USERDEFINED);
                case IfcSlabTypeEnum.NOTDEFINED:
                    return new Entry<NotIfc.Ifc4.IfcSlabTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSlabTypeEnum.NOTDEFINED);
                // Any slab value not listed above comes back as NULL in the Value state.
                case IfcSlabTypeEnum.NULL:
                default:
                    return new Entry<NotIfc.Ifc4.IfcSlabTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSlabTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Converts a space type entry. Only USERDEFINED, NOTDEFINED and NULL are matched, so any
        /// other value this enum may hold ends up in the default branch.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcSpaceTypeEnum> ConvertSpaceTypeEnum(Entry<IfcSpaceTypeEnum> original)
        {
            // An entry in a non-Value state returns that same state with a NULL space type.
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcSpaceTypeEnum>(original.Data, NotIfc.Ifc4.IfcSpaceTypeEnum.NULL);
            }
            // With just two named cases, (Value, USERDEFINED) maps to (Value, Ifc4 USERDEFINED)
            // and (Value, NOTDEFINED) to (Value, Ifc4 NOTDEFINED); everything else reaches the
            // NULL branch.
            switch (original.Value)
            {
                case IfcSpaceTypeEnum.USERDEFINED:
                    return new Entry<NotIfc.Ifc4.IfcSpaceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSpaceTypeEnum.USERDEFINED);
                case IfcSpaceTypeEnum.NOTDEFINED:
                    return new Entry<NotIfc.Ifc4.IfcSpaceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSpaceTypeEnum.NOTDEFINED);
                // The result is NULL in the Value state, not a copy of the input's Data.
                case IfcSpaceTypeEnum.NULL:
                default:
                    return new Entry<NotIfc.Ifc4.IfcSpaceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSpaceTypeEnum.NULL);
            }
        }

        /// <summary>
        /// An overload that differs only by parameter type, so C# picks it when the argument is an
        /// Entry of IfcInternalOrExternalEnum. It turns an internal/external flag into an Ifc4
        /// space type.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcSpaceTypeEnum> ConvertSpaceTypeEnum(Entry<IfcInternalOrExternalEnum> original)
        {
            // As in the other converters, an entry without a value returns its Data state with
            // NULL, here in the space type enum.
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcSpaceTypeEnum>(original.Data, NotIfc.Ifc4.IfcSpaceTypeEnum.NULL);
            }
            // INTERNAL and EXTERNAL map to the space type members of the same name. For example,
            // (Value, EXTERNAL) yields (Value, Ifc4 IfcSpaceTypeEnum.EXTERNAL). USERDEFINED is
            // never produced by this overload.
            switch (original.Value)
            {
                case IfcInternalOrExternalEnum.INTERNAL:
                    return new Entry<NotIfc.Ifc4.IfcSpaceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSpaceTypeEnum.INTERNAL);
                case IfcInternalOrExternalEnum.EXTERNAL:
                    return new Entry<NotIfc.Ifc4.IfcSpaceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSpaceTypeEnum.EXTERNAL);
                case IfcInternalOrExternalEnum.NOTDEFINED:
                    return new Entry<NotIfc.Ifc4.IfcSpaceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSpaceTypeEnum.NOTDEFINED);
                // NULL, or any value outside the three names above, gives a NULL space type in the
                // Value state.
                case IfcInternalOrExternalEnum.NULL:
                default:
                    return new Entry<NotIfc.Ifc4.IfcSpaceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSpaceTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Converts a stack terminal type entry. Three terminal kinds, plus USERDEFINED and
        /// NOTDEFINED, are matched to the Ifc4 members of the same name.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcStackTerminalTypeEnum> ConvertStackTerminalTypeEnum(Entry<IfcStackTerminalTypeEnum> original)
        {
            // The Value is read only after this check; otherwise the Data state is returned with
            // NULL.
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcStackTerminalTypeEnum>(original.Data, NotIfc.Ifc4.IfcStackTerminalTypeEnum.NULL);
            }
            // For example, (Value, RAINWATERHOPPER) yields (Value, Ifc4 RAINWATERHOPPER).
            switch (original.Value)
            {
                case IfcStackTerminalTypeEnum.BIRDCAGE:
                    return new Entry<NotIfc.Ifc4.IfcStackTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStackTerminalTypeEnum.BIRDCAGE);
                case IfcStackTerminalTypeEnum.COWL:
                    return new Entry<NotIfc.Ifc4.IfcStackTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStackTerminalTypeEnum.COWL);
                case IfcStackTerminalTypeEnum.RAINWATERHOPPER:
                    return new Entry<NotIfc.Ifc4.IfcStackTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStackTerminalTypeEnum.RAINWATERHOPPER);
                case IfcStackTerminalTypeEnum.USERDEFINED:
                    return new Entry<NotIfc.Ifc4.IfcStackTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStackTerminalTypeEnum.USERDEFINED);
                case IfcStackTerminalTypeEnum.NOTDEFINED:
                    return new Entry<NotIfc.Ifc4.IfcStackTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStackTerminalTypeEnum.NOTDEFINED);
                // An unlisted or NULL terminal type comes back as NULL while still in the Value
                // state.
                case IfcStackTerminalTypeEnum.NULL:
                default:
                    return new Entry<NotIfc.Ifc4.IfcStackTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStackTerminalTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Converts a stair flight type entry. Five flight shapes, plus USERDEFINED and NOTDEFINED,
        /// map across by name.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcStairFlightTypeEnum> ConvertStairFlightTypeEnum(Entry<IfcStairFlightTypeEnum> original)
        {
            // A stair flight entry without a value keeps its state and gets the NULL filler.
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcStairFlightTypeEnum>(original.Data, NotIfc.Ifc4.IfcStairFlightTypeEnum.NULL);
            }
            // For example, (Value, WINDER) becomes (Value, Ifc4 WINDER). Each case builds a fresh
            // Entry and returns at once, so no case falls through to another.
            switch (original.Value)
            {
                case IfcStairFlightTypeEnum.STRAIGHT:
                    return new Entry<NotIfc.Ifc4.IfcStairFlightTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairFlightTypeEnum.STRAIGHT);
                case IfcStairFlightTypeEnum.WINDER:
                    return new Entry<NotIfc.Ifc4.IfcStairFlightTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairFlightTypeEnum.WINDER);
                case IfcStairFlightTypeEnum.SPIRAL:
                    return new Entry<NotIfc.Ifc4.IfcStairFlightTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairFlightTypeEnum.SPIRAL);
                case IfcStairFlightTypeEnum.CURVED:
                    return new Entry<NotIfc.Ifc4.IfcStairFlightTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairFlightTypeEnum.CURVED);
                case IfcStairFlightTypeEnum.FREEFORM:
                    return new Entry<NotIfc.Ifc4.IfcStairFlightTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairFlightTypeEnum.FREEFORM);
                case IfcStairFlightTypeEnum.USERDEFINED:
                    return new Entry<NotIfc.Ifc4.IfcStairFlightTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairFlightTypeEnum.USERDEFINED);
                case IfcStairFlightTypeEnum.NOTDEFINED:
                    return new Entry<NotIfc.Ifc4.IfcStairFlightTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairFlightTypeEnum.NOTDEFINED);
                // NULL and unlisted flight types both produce NULL with Data still set to Value.
                case IfcStairFlightTypeEnum.NULL:
                default:
                    return new Entry<NotIfc.Ifc4.IfcStairFlightTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairFlightTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Converts a stair type entry. Fourteen stair layouts, plus USERDEFINED and NOTDEFINED,
        /// map one to one by name.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcStairTypeEnum> ConvertStairTypeEnum(Entry<IfcStairTypeEnum> original)
        {
            // As in the other converters, a non-Value input keeps its Data state and the stair
            // type becomes NULL.
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcStairTypeEnum>(original.Data, NotIfc.Ifc4.IfcStairTypeEnum.NULL);
            }
            // Similar names such as QUARTER_WINDING_STAIR and QUARTER_TURN_STAIR are separate
            // cases, each mapped only to its own Ifc4 twin. For example, (Value,
            // TWO_QUARTER_TURN_STAIR) yields (Value, Ifc4 TWO_QUARTER_TURN_STAIR).
            switch (original.Value)
            {
                case IfcStairTypeEnum.STRAIGHT_RUN_STAIR:
                    return new Entry<NotIfc.Ifc4.IfcStairTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairTypeEnum.STRAIGHT_RUN_STAIR);
                case IfcStairTypeEnum.TWO_STRAIGHT_RUN_STAIR:
                    return new Entry<NotIfc.Ifc4.IfcStairTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairTypeEnum.TWO_STRAIGHT_RUN_STAIR);
                case IfcStairTypeEnum.QUARTER_WINDING_STAIR:
                    return new Entry<NotIfc.Ifc4.IfcStairTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairTypeEnum.QUARTER_WINDING_STAIR);
                case IfcStairTypeEnum.QUARTER_TURN_STAIR:
                    return new Entry<NotIfc.Ifc4.IfcStairTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairTypeEnum.QUARTER_TURN_STAIR);
                case IfcStairTypeEnum.HALF_WINDING_STAIR:
                    return new Entry<NotIfc.Ifc4.IfcStairTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairTypeEnum.HALF_WINDING_STAIR);
                case IfcStairTypeEnum.HALF_TURN_STAIR:
                    return new Entry<NotIfc.Ifc4.IfcStairTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairTypeEnum.HALF_TURN_STAIR);
                case IfcStairTypeEnum.TWO_QUARTER_WINDING_STAIR:
                    return new Entry<NotIfc.Ifc4.IfcStairTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairTypeEnum.TWO_QUARTER_WINDING_STAIR);
                case IfcStairTypeEnum.TWO_QUARTER_TURN_STAIR:
                    return new Entry<NotIfc.Ifc4.IfcStairTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairTypeEnum.TWO_QUARTER_TURN_STAIR);
                case IfcStairTypeEnum.THREE_QUARTER_WINDING_STAIR:
                    return new Entry<NotIfc.Ifc4.IfcStairTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairTypeEnum.THREE_QUARTER_WINDING_STAIR);
                case IfcStairTypeEnum.THREE_QUARTER_TURN_STAIR:
                    return new Entry<NotIfc.Ifc4.IfcStairTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairTypeEnum.THREE_QUARTER_TURN_STAIR);
                case IfcStairTypeEnum.SPIRAL_STAIR:
                    return new Entry<NotIfc.Ifc4.IfcStairTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairTypeEnum.SPIRAL_STAIR);
                case IfcStairTypeEnum.DOUBLE_RETURN_STAIR:
                    return new Entry<NotIfc.Ifc4.IfcStairTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairTypeEnum.DOUBLE_RETURN_STAIR);
                case IfcStairTypeEnum.CURVED_RUN_STAIR:
                    return new Entry<NotIfc.Ifc4.IfcStairTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairTypeEnum.CURVED_RUN_STAIR);
                case IfcStairTypeEnum.TWO_CURVED_RUN_STAIR:
                    return new Entry<NotIfc.Ifc4.IfcStairTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairTypeEnum.TWO_CURVED_RUN_STAIR);
                case IfcStairTypeEnum.USERDEFINED:
                    return new Entry<NotIfc.Ifc4.IfcStairTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairTypeEnum.USERDEFINED);
                case IfcStairTypeEnum.NOTDEFINED:
                    return new Entry<NotIfc.Ifc4.IfcStairTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairTypeEnum.NOTDEFINED);
                // Any stair type not named above returns NULL in the Value state, the same
                // fallback every converter in this class uses.
                case IfcStairTypeEnum.NULL:
                default:
                    return new Entry<NotIfc.Ifc4.IfcStairTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStairTypeEnum.NULL);
            }
        }
    }
}
