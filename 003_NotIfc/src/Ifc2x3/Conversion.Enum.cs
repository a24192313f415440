/*
 * Translates enumeration values held in Entry wrappers from the Ifc2x3 types to their counterparts
 * in NotIfc.Ifc4, with one private static method per enumeration. Every method takes the same two
 * steps. When the wrapper's Data is anything other than DataEntry.Value, that state is carried
 * across unchanged with NULL in the value slot. Otherwise a switch picks the target member of the
 * same name, and source values without a case of their own fall to a default that yields NULL
 * while still marking the result as holding a value. The methods share no state and can run in any
 * order, since each builds a fresh Entry from its argument alone.
 */
namespace NotIfc.Ifc2x3
{
    public static partial class Conversion
    {
        /// <summary>
        /// Maps a state entry member by member. For example, an entry whose Data is DataEntry.Value
        /// and whose Value is READWRITELOCKED comes back as a new entry with DataEntry.Value and
        /// the Ifc4 READWRITELOCKED.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcStateEnum> ConvertStateEnum(Entry<IfcStateEnum> original)
        {
            // Data is checked before Value is read, so an entry that carries no real value never
            // reaches the switch, whatever its Value field happens to hold.
            if (original.Data != DataEntry.Value)
            {
                // The incoming Data is passed through as it stands, so whatever non-value state
                // the source had is kept in the result. NULL only fills the value slot the
                // constructor requires, so callers must look at Data before trusting Value.
                return new Entry<NotIfc.Ifc4.IfcStateEnum>(original.Data, NotIfc.Ifc4.IfcStateEnum.NULL);
            }
            // Matching each member by an explicit case, rather than casting the number, keeps the
            // result right even if the two enumerations order or number their members differently.
            switch (original.Value)
            {
            case IfcStateEnum.READWRITE : return new Entry<NotIfc.Ifc4.IfcStateEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStateEnum.READWRITE);
            case IfcStateEnum.READONLY : return new Entry<NotIfc.Ifc4.IfcStateEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStateEnum.READONLY);
            case IfcStateEnum.LOCKED : return new Entry<NotIfc.Ifc4.IfcStateEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStateEnum.LOCKED);
            case IfcStateEnum.READWRITELOCKED : return new Entry<NotIfc.Ifc4.IfcStateEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStateEnum.READWRITELOCKED);
            case IfcStateEnum.READONLYLOCKED : return new Entry<NotIfc.Ifc4.IfcStateEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStateEnum.READONLYLOCKED);
            // Reached only when Data is DataEntry.Value but the value matched none of the five
            // cases above. The result still reports DataEntry.Value while holding NULL, so the
            // Data field alone does not tell this case apart from a real match.
            default: return new Entry<NotIfc.Ifc4.IfcStateEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStateEnum.NULL);
            }
        }

        /// <summary>
        /// The input and output types have different names, IfcStructuralCurveTypeEnum in and
        /// IfcStructuralCurveMemberTypeEnum out. Each case still pairs members of identical name;
        /// for example, CABLE with Data equal to DataEntry.Value becomes the Ifc4 CABLE.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcStructuralCurveMemberTypeEnum> ConvertStructuralCurveMemberTypeEnum(Entry<IfcStructuralCurveTypeEnum> original)
        {
            // This is the same guard as in every converter here: a non-value Data skips the switch
            // entirely and returns that Data with NULL.
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcStructuralCurveMemberTypeEnum>(original.Data, NotIfc.Ifc4.IfcStructuralCurveMemberTypeEnum.NULL);
            }
            // Seven named cases, including USERDEFINED and NOTDEFINED, are each copied to the
            // same-named member of the target type.
            switch (original.Value)
            {
            case IfcStructuralCurveTypeEnum.RIGID_JOINED_MEMBER : return new Entry<NotIfc.Ifc4.IfcStructuralCurveMemberTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStructuralCurveMemberTypeEnum.RIGID_JOINED_MEMBER);
            case IfcStructuralCurveTypeEnum.PIN_JOINED_MEMBER : return new Entry<NotIfc.Ifc4.IfcStructuralCurveMemberTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStructuralCurveMemberTypeEnum.PIN_JOINED_MEMBER);
            case IfcStructuralCurveTypeEnum.CABLE : return new Entry<NotIfc.Ifc4.IfcStructuralCurveMemberTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStructuralCurveMemberTypeEnum.CABLE);
            case IfcStructuralCurveTypeEnum.TENSION_MEMBER : return new Entry<NotIfc.Ifc4.IfcStructuralCurveMemberTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStructuralCurveMemberTypeEnum.TENSION_MEMBER);
            case IfcStructuralCurveTypeEnum.COMPRESSION_MEMBER : return new Entry<NotIfc.Ifc4.IfcStructuralCurveMemberTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStructuralCurveMemberTypeEnum.COMPRESSION_MEMBER);
            case IfcStructuralCurveTypeEnum.USERDEFINED : return new Entry<NotIfc.Ifc4.IfcStructuralCurveMemberTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStructuralCurveMemberTypeEnum.USERDEFINED);
            case IfcStructuralCurveTypeEnum.NOTDEFINED : return new Entry<NotIfc.Ifc4.IfcStructuralCurveMemberTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStructuralCurveMemberTypeEnum.NOTDEFINED);
            // Any source value not listed above becomes NULL, yet Data is set to DataEntry.Value,
            // not copied from a non-value state.
            default: return new Entry<NotIfc.Ifc4.IfcStructuralCurveMemberTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStructuralCurveMemberTypeEnum.NULL);
            }
        }

        /// <summary>
        /// As with the curve converter, the input type name differs from the output type name, and
        /// members are paired by identical name; SHELL in gives SHELL out.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcStructuralSurfaceMemberTypeEnum> ConvertStructuralSurfaceMemberTypeEnum(Entry<IfcStructuralSurfaceTypeEnum> original)
        {
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcStructuralSurfaceMemberTypeEnum>(original.Data, NotIfc.Ifc4.IfcStructuralSurfaceMemberTypeEnum.NULL);
            }
            // Five cases are matched. Their order has no effect on the result because each one
            // returns at once.
            switch (original.Value)
            {
            case IfcStructuralSurfaceTypeEnum.BENDING_ELEMENT : return new Entry<NotIfc.Ifc4.IfcStructuralSurfaceMemberTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStructuralSurfaceMemberTypeEnum.BENDING_ELEMENT);
            case IfcStructuralSurfaceTypeEnum.MEMBRANE_ELEMENT : return new Entry<NotIfc.Ifc4.IfcStructuralSurfaceMemberTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStructuralSurfaceMemberTypeEnum.MEMBRANE_ELEMENT);
            case IfcStructuralSurfaceTypeEnum.SHELL : return new Entry<NotIfc.Ifc4.IfcStructuralSurfaceMemberTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStructuralSurfaceMemberTypeEnum.SHELL);
            case IfcStructuralSurfaceTypeEnum.USERDEFINED : return new Entry<NotIfc.Ifc4.IfcStructuralSurfaceMemberTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStructuralSurfaceMemberTypeEnum.USERDEFINED);
            case IfcStructuralSurfaceTypeEnum.NOTDEFINED : return new Entry<NotIfc.Ifc4.IfcStructuralSurfaceMemberTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStructuralSurfaceMemberTypeEnum.NOTDEFINED);
            // Unmatched values default to NULL, flagged as a present value in the same way as the
            // other converters.
            default: return new Entry<NotIfc.Ifc4.IfcStructuralSurfaceMemberTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStructuralSurfaceMemberTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Converts a three-way side choice. POSITIVE, NEGATIVE and BOTH pass through by name, and
        /// anything else becomes NULL.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcSurfaceSide> ConvertSurfaceSide(Entry<IfcSurfaceSide> original)
        {
            // A non-value entry keeps its Data and gets NULL, so the switch below only ever sees
            // entries that claim a real value.
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcSurfaceSide>(original.Data, NotIfc.Ifc4.IfcSurfaceSide.NULL);
            }
            switch (original.Value)
            {
            case IfcSurfaceSide.POSITIVE : return new Entry<NotIfc.Ifc4.IfcSurfaceSide>(DataEntry.Value, NotIfc.Ifc4.IfcSurfaceSide.POSITIVE);
            case IfcSurfaceSide.NEGATIVE : return new Entry<NotIfc.Ifc4.IfcSurfaceSide>(DataEntry.Value, NotIfc.Ifc4.IfcSurfaceSide.NEGATIVE);
            case IfcSurfaceSide.BOTH : return new Entry<NotIfc.Ifc4.IfcSurfaceSide>(DataEntry.Value, NotIfc.Ifc4.IfcSurfaceSide.BOTH);
            // Reached for a value-bearing entry whose side matched none of the three cases; the
            // output then pairs DataEntry.Value with NULL.
            default: return new Entry<NotIfc.Ifc4.IfcSurfaceSide>(DataEntry.Value, NotIfc.Ifc4.IfcSurfaceSide.NULL);
            }
        }

        /// <summary>
        /// Switching device types map one to one over seven named members. For example,
        /// EMERGENCYSTOP with Data equal to DataEntry.Value yields a new entry holding the Ifc4
        /// EMERGENCYSTOP.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcSwitchingDeviceTypeEnum> ConvertSwitchingDeviceTypeEnum(Entry<IfcSwitchingDeviceTypeEnum> original)
        {
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcSwitchingDeviceTypeEnum>(original.Data, NotIfc.Ifc4.IfcSwitchingDeviceTypeEnum.NULL);
            }
            switch (original.Value)
            {
            case IfcSwitchingDeviceTypeEnum.CONTACTOR : return new Entry<NotIfc.Ifc4.IfcSwitchingDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSwitchingDeviceTypeEnum.CONTACTOR);
            case IfcSwitchingDeviceTypeEnum.EMERGENCYSTOP : return new Entry<NotIfc.Ifc4.IfcSwitchingDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSwitchingDeviceTypeEnum.EMERGENCYSTOP);
            case IfcSwitchingDeviceTypeEnum.STARTER : return new Entry<NotIfc.Ifc4.IfcSwitchingDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSwitchingDeviceTypeEnum.STARTER);
            case IfcSwitchingDeviceTypeEnum.SWITCHDISCONNECTOR : return new Entry<NotIfc.Ifc4.IfcSwitchingDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSwitchingDeviceTypeEnum.SWITCHDISCONNECTOR);
            case IfcSwitchingDeviceTypeEnum.TOGGLESWITCH : return new Entry<NotIfc.Ifc4.IfcSwitchingDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSwitchingDeviceTypeEnum.TOGGLESWITCH);
            case IfcSwitchingDeviceTypeEnum.USERDEFINED : return new Entry<NotIfc.Ifc4.IfcSwitchingDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSwitchingDeviceTypeEnum.USERDEFINED);
            case IfcSwitchingDeviceTypeEnum.NOTDEFINED : return new Entry<NotIfc.Ifc4.IfcSwitchingDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSwitchingDeviceTypeEnum.NOTDEFINED);
            // The fallback for any device type without a case above, returned as a present NULL.
            default: return new Entry<NotIfc.Ifc4.IfcSwitchingDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSwitchingDeviceTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Tendon types are carried across by name: STRAND, WIRE, BAR and COATED, plus USERDEFINED
        /// and NOTDEFINED.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcTendonTypeEnum> ConvertTendonTypeEnum(Entry<IfcTendonTypeEnum> original)
        {
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcTendonTypeEnum>(original.Data, NotIfc.Ifc4.IfcTendonTypeEnum.NULL);
            }
            switch (original.Value)
            {
            case IfcTendonTypeEnum.STRAND : return new Entry<NotIfc.Ifc4.IfcTendonTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTendonTypeEnum.STRAND);
            case IfcTendonTypeEnum.WIRE : return new Entry<NotIfc.Ifc4.IfcTendonTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTendonTypeEnum.WIRE);
            case IfcTendonTypeEnum.BAR : return new Entry<NotIfc.Ifc4.IfcTendonTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTendonTypeEnum.BAR);
            case IfcTendonTypeEnum.COATED : return new Entry<NotIfc.Ifc4.IfcTendonTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTendonTypeEnum.COATED);
            case IfcTendonTypeEnum.USERDEFINED : return new Entry<NotIfc.Ifc4.IfcTendonTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTendonTypeEnum.USERDEFINED);
            case IfcTendonTypeEnum.NOTDEFINED : return new Entry<NotIfc.Ifc4.IfcTendonTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTendonTypeEnum.NOTDEFINED);
            // Values outside the six cases land here and come out as NULL marked with
            // DataEntry.Value.
            default: return new Entry<NotIfc.Ifc4.IfcTendonTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTendonTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Converts a text direction, keeping each of the four directions by name. The target type
        /// shares its short name with the source type, which is why every reference to the target
        /// spells out the NotIfc.Ifc4 namespace.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcTextPath> ConvertTextPath(Entry<IfcTextPath> original)
        {
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcTextPath>(original.Data, NotIfc.Ifc4.IfcTextPath.NULL);
            }
            switch (original.Value)
            {
            case IfcTextPath.LEFT : return new Entry<NotIfc.Ifc4.IfcTextPath>(DataEntry.Value, NotIfc.Ifc4.IfcTextPath.LEFT);
            case IfcTextPath.RIGHT : return new Entry<NotIfc.Ifc4.IfcTextPath>(DataEntry.Value, NotIfc.Ifc4.IfcTextPath.RIGHT);
            case IfcTextPath.UP : return new Entry<NotIfc.Ifc4.IfcTextPath>(DataEntry.Value, NotIfc.Ifc4.IfcTextPath.UP);
            case IfcTextPath.DOWN : return new Entry<NotIfc.Ifc4.IfcTextPath>(DataEntry.Value, NotIfc.Ifc4.IfcTextPath.DOWN);
            // Any direction other than LEFT, RIGHT, UP or DOWN becomes NULL while still flagged as
            // a value.
            default: return new Entry<NotIfc.Ifc4.IfcTextPath>(DataEntry.Value, NotIfc.Ifc4.IfcTextPath.NULL);
            }
        }

        /// <summary>
        /// Only the seven listed members are matched: six named kinds and NOTDEFINED. Any other
        /// source member goes to the default below. DISCRETEBINARY with DataEntry.Value, for
        /// example, yields the Ifc4 DISCRETEBINARY.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcTimeSeriesDataTypeEnum> ConvertTimeSeriesDataTypeEnum(Entry<IfcTimeSeriesDataTypeEnum> original)
        {
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcTimeSeriesDataTypeEnum>(original.Data, NotIfc.Ifc4.IfcTimeSeriesDataTypeEnum.NULL);
            }
            switch (original.Value)
            {
            case IfcTimeSeriesDataTypeEnum.CONTINUOUS : return new Entry<NotIfc.Ifc4.IfcTimeSeriesDataTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTimeSeriesDataTypeEnum.CONTINUOUS);
            case IfcTimeSeriesDataTypeEnum.DISCRETE : return new Entry<NotIfc.Ifc4.IfcTimeSeriesDataTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTimeSeriesDataTypeEnum.DISCRETE);
            case IfcTimeSeriesDataTypeEnum.DISCRETEBINARY : return new Entry<NotIfc.Ifc4.IfcTimeSeriesDataTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTimeSeriesDataTypeEnum.DISCRETEBINARY);
            case IfcTimeSeriesDataTypeEnum.PIECEWISEBINARY : return new Entry<NotIfc.Ifc4.IfcTimeSeriesDataTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTimeSeriesDataTypeEnum.PIECEWISEBINARY);
            case IfcTimeSeriesDataTypeEnum.PIECEWISECONSTANT : return new Entry<NotIfc.Ifc4.IfcTimeSeriesDataTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTimeSeriesDataTypeEnum.PIECEWISECONSTANT);
            case IfcTimeSeriesDataTypeEnum.PIECEWISECONTINUOUS : return new Entry<NotIfc.Ifc4.IfcTimeSeriesDataTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTimeSeriesDataTypeEnum.PIECEWISECONTINUOUS);
            case IfcTimeSeriesDataTypeEnum.NOTDEFINED : return new Entry<NotIfc.Ifc4.IfcTimeSeriesDataTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTimeSeriesDataTypeEnum.NOTDEFINED);
            // This catches every time series kind not listed above and returns it as a present
            // NULL.
            default: return new Entry<NotIfc.Ifc4.IfcTimeSeriesDataTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTimeSeriesDataTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Transformer types map by name across three named kinds plus USERDEFINED and NOTDEFINED;
        /// VOLTAGE stays VOLTAGE.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcTransformerTypeEnum> ConvertTransformerTypeEnum(Entry<IfcTransformerTypeEnum> original)
        {
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcTransformerTypeEnum>(original.Data, NotIfc.Ifc4.IfcTransformerTypeEnum.NULL);
            }
            switch (original.Value)
            {
            case IfcTransformerTypeEnum.CURRENT : return new Entry<NotIfc.Ifc4.IfcTransformerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTransformerTypeEnum.CURRENT);
            case IfcTransformerTypeEnum.FREQUENCY : return new Entry<NotIfc.Ifc4.IfcTransformerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTransformerTypeEnum.FREQUENCY);
            case IfcTransformerTypeEnum.VOLTAGE : return new Entry<NotIfc.Ifc4.IfcTransformerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTransformerTypeEnum.VOLTAGE);
            case IfcTransformerTypeEnum.USERDEFINED : return new Entry<NotIfc.Ifc4.IfcTransformerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTransformerTypeEnum.USERDEFINED);
            case IfcTransformerTypeEnum.NOTDEFINED : return new Entry<NotIfc.Ifc4.IfcTransformerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTransformerTypeEnum.NOTDEFINED);
            // An unmatched transformer type yields DataEntry.Value with NULL.
            default: return new Entry<NotIfc.Ifc4.IfcTransformerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTransformerTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Converts a curve segment transition code over its four named members. The two
        /// continuity-with-gradient variants are separate cases, so CONTSAMEGRADIENT never turns
        /// into CONTSAMEGRADIENTSAMECURVATURE.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcTransitionCode> ConvertTransitionCode(Entry<IfcTransitionCode> original)
        {
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcTransitionCode>(original.Data, NotIfc.Ifc4.IfcTransitionCode.NULL);
            }
            switch (original.Value)
            {
            case IfcTransitionCode.DISCONTINUOUS : return new Entry<NotIfc.Ifc4.IfcTransitionCode>(DataEntry.Value, NotIfc.Ifc4.IfcTransitionCode.DISCONTINUOUS);
            case IfcTransitionCode.CONTINUOUS : return new Entry<NotIfc.Ifc4.IfcTransitionCode>(DataEntry.Value, NotIfc.Ifc4.IfcTransitionCode.CONTINUOUS);
            case IfcTransitionCode.CONTSAMEGRADIENT : return new Entry<NotIfc.Ifc4.IfcTransitionCode>(DataEntry.Value, NotIfc.Ifc4.IfcTransitionCode.CONTSAMEGRADIENT);
            case IfcTransitionCode.CONTSAMEGRADIENTSAMECURVATURE : return new Entry<NotIfc.Ifc4.IfcTransitionCode>(DataEntry.Value, NotIfc.Ifc4.IfcTransitionCode.CONTSAMEGRADIENTSAMECURVATURE);
            // Any code outside the four cases becomes NULL, marked as a present value.
            default: return new Entry<NotIfc.Ifc4.IfcTransitionCode>(DataEntry.Value, NotIfc.Ifc4.IfcTransitionCode.NULL);
            }
        }

        /// <summary>
        /// Transport element types map by name; ELEVATOR, ESCALATOR and MOVINGWALKWAY keep their
        /// identity, as do USERDEFINED and NOTDEFINED.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcTransportElementTypeEnum> ConvertTransportElementTypeEnum(Entry<IfcTransportElementTypeEnum> original)
        {
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcTransportElementTypeEnum>(original.Data, NotIfc.Ifc4.IfcTransportElementTypeEnum.NULL);
            }
            switch (original.Value)
            {
            case IfcTransportElementTypeEnum.ELEVATOR : return new Entry<NotIfc.Ifc4.IfcTransportElementTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTransportElementTypeEnum.ELEVATOR);
            case IfcTransportElementTypeEnum.ESCALATOR : return new Entry<NotIfc.Ifc4.IfcTransportElementTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTransportElementTypeEnum.ESCALATOR);
            case IfcTransportElementTypeEnum.MOVINGWALKWAY : return new Entry<NotIfc.Ifc4.IfcTransportElementTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTransportElementTypeEnum.MOVINGWALKWAY);
            case IfcTransportElementTypeEnum.USERDEFINED : return new Entry<NotIfc.Ifc4.IfcTransportElementTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTransportElementTypeEnum.USERDEFINED);
            case IfcTransportElementTypeEnum.NOTDEFINED : return new Entry<NotIfc.Ifc4.IfcTransportElementTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTransportElementTypeEnum.NOTDEFINED);
            // Unmatched transport types fall through to a present NULL.
            default: return new Entry<NotIfc.Ifc4.IfcTransportElementTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTransportElementTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Converts a trimming preference. CARTESIAN, PARAMETER and UNSPECIFIED are copied by name,
        /// and UNSPECIFIED stays a real member rather than collapsing to NULL.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcTrimmingPreference> ConvertTrimmingPreference(Entry<IfcTrimmingPreference> original)
        {
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcTrimmingPreference>(original.Data, NotIfc.Ifc4.IfcTrimmingPreference.NULL);
            }
            switch (original.Value)
            {
            case IfcTrimmingPreference.CARTESIAN : return new Entry<NotIfc.Ifc4.IfcTrimmingPreference>(DataEntry.Value, NotIfc.Ifc4.IfcTrimmingPreference.CARTESIAN);
            case IfcTrimmingPreference.PARAMETER : return new Entry<NotIfc.Ifc4.IfcTrimmingPreference>(DataEntry.Value, NotIfc.Ifc4.IfcTrimmingPreference.PARAMETER);
            case IfcTrimmingPreference.UNSPECIFIED : return new Entry<NotIfc.Ifc4.IfcTrimmingPreference>(DataEntry.Value, NotIfc.Ifc4.IfcTrimmingPreference.UNSPECIFIED);
            // Only values outside the three cases reach this default and become NULL with
            // DataEntry.Value.
            default: return new Entry<NotIfc.Ifc4.IfcTrimmingPreference>(DataEntry.Value, NotIfc.Ifc4.IfcTrimmingPreference.NULL);
            }
        }

        /// <summary>
        /// Tube bundle types have just three cases, FINNED, USERDEFINED and NOTDEFINED, so any
        /// other source member takes the default.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcTubeBundleTypeEnum> ConvertTubeBundleTypeEnum(Entry<IfcTubeBundleTypeEnum> original)
        {
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcTubeBundleTypeEnum>(original.Data, NotIfc.Ifc4.IfcTubeBundleTypeEnum.NULL);
            }
            switch (original.Value)
            {
            case IfcTubeBundleTypeEnum.FINNED : return new Entry<NotIfc.Ifc4.IfcTubeBundleTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTubeBundleTypeEnum.FINNED);
            case IfcTubeBundleTypeEnum.USERDEFINED : return new Entry<NotIfc.Ifc4.IfcTubeBundleTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTubeBundleTypeEnum.USERDEFINED);
            case IfcTubeBundleTypeEnum.NOTDEFINED : return new Entry<NotIfc.Ifc4.IfcTubeBundleTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTubeBundleTypeEnum.NOTDEFINED);
            // The result here is a present NULL, distinct from the non-value path above, which
            // keeps the source Data.
            default: return new Entry<NotIfc.Ifc4.IfcTubeBundleTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcTubeBundleTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Unitary equipment types map by name over four named kinds plus USERDEFINED and
        /// NOTDEFINED. For example, ROOFTOPUNIT with DataEntry.Value yields the Ifc4 ROOFTOPUNIT.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcUnitaryEquipmentTypeEnum> ConvertUnitaryEquipmentTypeEnum(Entry<IfcUnitaryEquipmentTypeEnum> original)
        {
            if (original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcUnitaryEquipmentTypeEnum>(original.Data, NotIfc.Ifc4.IfcUnitaryEquipmentTypeEnum.NULL);
            }
            switch (original.Value)
            {
            case IfcUnitaryEquipmentTypeEnum.AIRHANDLER : return new Entry<NotIfc.Ifc4.IfcUnitaryEquipmentTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitaryEquipmentTypeEnum.AIRHANDLER);
            case IfcUnitaryEquipmentTypeEnum.AIRCONDITIONINGUNIT : return new Entry<NotIfc.Ifc4.IfcUnitaryEquipmentTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitaryEquipmentTypeEnum.AIRCONDITIONINGUNIT);
            case IfcUnitaryEquipmentTypeEnum.SPLITSYSTEM : return new Entry<NotIfc.Ifc4.IfcUnitaryEquipmentTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitaryEquipmentTypeEnum.SPLITSYSTEM);
            case IfcUnitaryEquipmentTypeEnum.ROOFTOPUNIT : return new Entry<NotIfc.Ifc4.IfcUnitaryEquipmentTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitaryEquipmentTypeEnum.ROOFTOPUNIT);
            case IfcUnitaryEquipmentTypeEnum.USERDEFINED : return new Entry<NotIfc.Ifc4.IfcUnitaryEquipmentTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitaryEquipmentTypeEnum.USERDEFINED);
            case IfcUnitaryEquipmentTypeEnum.NOTDEFINED : return new Entry<NotIfc.Ifc4.IfcUnitaryEquipmentTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitaryEquipmentTypeEnum.NOTDEFINED);
            // Like every converter in this class, an unmatched but value-bearing input ends as
            // NULL flagged with DataEntry.Value.
            default: return new Entry<NotIfc.Ifc4.IfcUnitaryEquipmentTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitaryEquipmentTypeEnum.NULL);
            }
        }
    }
}
