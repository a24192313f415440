/*
 * Converts enumeration entries from the Ifc2x3 schema into entries of the Ifc4 enumerations with
 * the same names, using one private static method per enumeration. Each method first checks the
 * entry's Data marker. If the marker is anything but DataEntry.Value, the method keeps that marker
 * and puts the Ifc4 NULL member in as the value. Otherwise a switch picks the Ifc4 member with the
 * matching name and tags it as Value. The methods share no state, depend only on their argument,
 * and can be called in any order.
 */
using System;

namespace NotIfc.Ifc2x3
{
    public static partial class Conversion
    {
        #region Value Type Conversions

        /// <summary>
        /// Converts one evaporative cooler type entry into a new Ifc4 entry. For example, an entry
        /// tagged Value that holds INDIRECTEVAPORATIVEWETCOIL comes back tagged Value and holding
        /// Ifc4 INDIRECTEVAPORATIVEWETCOIL.
        /// </summary>
        private static Entry<Ifc4.IfcEvaporativeCoolerTypeEnum> ConvertEvaporativeCoolerTypeEnum
            (Entry<IfcEvaporativeCoolerTypeEnum> original)
        {
            // An entry whose Data is not Value has no member to translate, so the switch is
            // skipped. The original marker is copied into the result, so it survives the
            // conversion, while the value slot holds Ifc4 NULL.
            if (original.Data != DataEntry.Value)
                return new Entry<Ifc4.IfcEvaporativeCoolerTypeEnum>(original.Data, Ifc4.IfcEvaporativeCoolerTypeEnum.NULL);

            // Members are matched by name in explicit cases instead of being cast from one enum
            // type to the other. This way the result does not depend on the numbers that either
            // enum gives its members.
            switch (original.Value)
            {
                case IfcEvaporativeCoolerTypeEnum.DIRECTEVAPORATIVERANDOMMEDIAAIRCOOLER: return new Entry<Ifc4.IfcEvaporativeCoolerTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporativeCoolerTypeEnum.DIRECTEVAPORATIVERANDOMMEDIAAIRCOOLER);
                case IfcEvaporativeCoolerTypeEnum.DIRECTEVAPORATIVERIGIDMEDIAAIRCOOLER: return new Entry<Ifc4.IfcEvaporativeCoolerTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporativeCoolerTypeEnum.DIRECTEVAPORATIVERIGIDMEDIAAIRCOOLER);
                case IfcEvaporativeCoolerTypeEnum.DIRECTEVAPORATIVESLINGERSPACKAGEDAIRCOOLER: return new Entry<Ifc4.IfcEvaporativeCoolerTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporativeCoolerTypeEnum.DIRECTEVAPORATIVESLINGERSPACKAGEDAIRCOOLER);
                case IfcEvaporativeCoolerTypeEnum.DIRECTEVAPORATIVEPACKAGEDROTARYAIRCOOLER: return new Entry<Ifc4.IfcEvaporativeCoolerTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporativeCoolerTypeEnum.DIRECTEVAPORATIVEPACKAGEDROTARYAIRCOOLER);
                case IfcEvaporativeCoolerTypeEnum.DIRECTEVAPORATIVEAIRWASHER: return new Entry<Ifc4.IfcEvaporativeCoolerTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporativeCoolerTypeEnum.DIRECTEVAPORATIVEAIRWASHER);
                case IfcEvaporativeCoolerTypeEnum.INDIRECTEVAPORATIVEPACKAGEAIRCOOLER: return new Entry<Ifc4.IfcEvaporativeCoolerTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporativeCoolerTypeEnum.INDIRECTEVAPORATIVEPACKAGEAIRCOOLER);
                case IfcEvaporativeCoolerTypeEnum.INDIRECTEVAPORATIVEWETCOIL: return new Entry<Ifc4.IfcEvaporativeCoolerTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporativeCoolerTypeEnum.INDIRECTEVAPORATIVEWETCOIL);
                case IfcEvaporativeCoolerTypeEnum.INDIRECTEVAPORATIVECOOLINGTOWERORCOILCOOLER: return new Entry<Ifc4.IfcEvaporativeCoolerTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporativeCoolerTypeEnum.INDIRECTEVAPORATIVECOOLINGTOWERORCOILCOOLER);
                case IfcEvaporativeCoolerTypeEnum.INDIRECTDIRECTCOMBINATION: return new Entry<Ifc4.IfcEvaporativeCoolerTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporativeCoolerTypeEnum.INDIRECTDIRECTCOMBINATION);
                case IfcEvaporativeCoolerTypeEnum.USERDEFINED: return new Entry<Ifc4.IfcEvaporativeCoolerTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporativeCoolerTypeEnum.USERDEFINED);
                case IfcEvaporativeCoolerTypeEnum.NOTDEFINED: return new Entry<Ifc4.IfcEvaporativeCoolerTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporativeCoolerTypeEnum.NOTDEFINED);
                // The source NULL member shares the default branch with any value that has no
                // case, such as an integer cast into the enum. Both produce Ifc4 NULL, but this
                // NULL is tagged DataEntry.Value, unlike the result of the guard above.
                case IfcEvaporativeCoolerTypeEnum.NULL:
                default: return new Entry<Ifc4.IfcEvaporativeCoolerTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporativeCoolerTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Converts evaporator type entries with the same pattern: five named kinds plus
        /// USERDEFINED and NOTDEFINED. For example, Value with SHELLANDCOIL becomes Value with Ifc4
        /// SHELLANDCOIL.
        /// </summary>
        private static Entry<Ifc4.IfcEvaporatorTypeEnum> ConvertEvaporatorTypeEnum
            (Entry<IfcEvaporatorTypeEnum> original)
        {
            // If the marker is anything but Value, the method returns here with that marker copied
            // and Ifc4 NULL as the value, and the switch below is never reached.
            if (original.Data != DataEntry.Value)
                return new Entry<Ifc4.IfcEvaporatorTypeEnum>(original.Data, Ifc4.IfcEvaporatorTypeEnum.NULL);

            switch (original.Value)
            {
                case IfcEvaporatorTypeEnum.DIRECTEXPANSIONSHELLANDTUBE: return new Entry<Ifc4.IfcEvaporatorTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporatorTypeEnum.DIRECTEXPANSIONSHELLANDTUBE);
                case IfcEvaporatorTypeEnum.DIRECTEXPANSIONTUBEINTUBE: return new Entry<Ifc4.IfcEvaporatorTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporatorTypeEnum.DIRECTEXPANSIONTUBEINTUBE);
                case IfcEvaporatorTypeEnum.DIRECTEXPANSIONBRAZEDPLATE: return new Entry<Ifc4.IfcEvaporatorTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporatorTypeEnum.DIRECTEXPANSIONBRAZEDPLATE);
                case IfcEvaporatorTypeEnum.FLOODEDSHELLANDTUBE: return new Entry<Ifc4.IfcEvaporatorTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporatorTypeEnum.FLOODEDSHELLANDTUBE);
                case IfcEvaporatorTypeEnum.SHELLANDCOIL: return new Entry<Ifc4.IfcEvaporatorTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporatorTypeEnum.SHELLANDCOIL);
                case IfcEvaporatorTypeEnum.USERDEFINED: return new Entry<Ifc4.IfcEvaporatorTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporatorTypeEnum.USERDEFINED);
                case IfcEvaporatorTypeEnum.NOTDEFINED: return new Entry<Ifc4.IfcEvaporatorTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporatorTypeEnum.NOTDEFINED);
                // A source member with no case of its own ends here and becomes Ifc4 NULL. Each
                // member that must keep its meaning through conversion therefore needs its own
                // case above.
                case IfcEvaporatorTypeEnum.NULL:
                default: return new Entry<Ifc4.IfcEvaporatorTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporatorTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Converts fan type entries. The spelling PROPELLORAXIAL is the same in both enums, so a
        /// Value entry holding it maps directly to the Ifc4 member with that name.
        /// </summary>
        private static Entry<Ifc4.IfcFanTypeEnum> ConvertFanTypeEnum
            (Entry<IfcFanTypeEnum> original)
        {
            // The Data check comes before the switch, so a non-Value entry never has its value
            // read. Whatever member it holds, the result is the copied marker with Ifc4 NULL.
            if (original.Data != DataEntry.Value)
                return new Entry<Ifc4.IfcFanTypeEnum>(original.Data, Ifc4.IfcFanTypeEnum.NULL);

            switch (original.Value)
            {
                case IfcFanTypeEnum.CENTRIFUGALFORWARDCURVED: return new Entry<Ifc4.IfcFanTypeEnum>(DataEntry.Value, Ifc4.IfcFanTypeEnum.CENTRIFUGALFORWARDCURVED);
                case IfcFanTypeEnum.CENTRIFUGALRADIAL: return new Entry<Ifc4.IfcFanTypeEnum>(DataEntry.Value, Ifc4.IfcFanTypeEnum.CENTRIFUGALRADIAL);
                case IfcFanTypeEnum.CENTRIFUGALBACKWARDINCLINEDCURVED: return new Entry<Ifc4.IfcFanTypeEnum>(DataEntry.Value, Ifc4.IfcFanTypeEnum.CENTRIFUGALBACKWARDINCLINEDCURVED);
                case IfcFanTypeEnum.CENTRIFUGALAIRFOIL: return new Entry<Ifc4.IfcFanTypeEnum>(DataEntry.Value, Ifc4.IfcFanTypeEnum.CENTRIFUGALAIRFOIL);
                case IfcFanTypeEnum.TUBEAXIAL: return new Entry<Ifc4.IfcFanTypeEnum>(DataEntry.Value, Ifc4.IfcFanTypeEnum.TUBEAXIAL);
                case IfcFanTypeEnum.VANEAXIAL: return new Entry<Ifc4.IfcFanTypeEnum>(DataEntry.Value, Ifc4.IfcFanTypeEnum.VANEAXIAL);
                case IfcFanTypeEnum.PROPELLORAXIAL: return new Entry<Ifc4.IfcFanTypeEnum>(DataEntry.Value, Ifc4.IfcFanTypeEnum.PROPELLORAXIAL);
                case IfcFanTypeEnum.USERDEFINED: return new Entry<Ifc4.IfcFanTypeEnum>(DataEntry.Value, Ifc4.IfcFanTypeEnum.USERDEFINED);
                case IfcFanTypeEnum.NOTDEFINED: return new Entry<Ifc4.IfcFanTypeEnum>(DataEntry.Value, Ifc4.IfcFanTypeEnum.NOTDEFINED);
                // NULL and any unlisted fan type both end up as a Value-tagged Ifc4 NULL. After
                // conversion, a caller cannot tell these two cases apart.
                case IfcFanTypeEnum.NULL:
                default: return new Entry<Ifc4.IfcFanTypeEnum>(DataEntry.Value, Ifc4.IfcFanTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Converts filter type entries: five named kinds plus USERDEFINED and NOTDEFINED. For
        /// example, Value with STRAINER becomes Value with Ifc4 STRAINER.
        /// </summary>
        private static Entry<Ifc4.IfcFilterTypeEnum> ConvertFilterTypeEnum
            (Entry<IfcFilterTypeEnum> original)
        {
            if (original.Data != DataEntry.Value)
                return new Entry<Ifc4.IfcFilterTypeEnum>(original.Data, Ifc4.IfcFilterTypeEnum.NULL);

            // USERDEFINED and NOTDEFINED are mapped like every other member, so they stay distinct
            // from NULL in the result. Only NULL itself and unlisted values collapse to Ifc4 NULL.
            switch (original.Value)
            {
                case IfcFilterTypeEnum.AIRPARTICLEFILTER: return new Entry<Ifc4.IfcFilterTypeEnum>(DataEntry.Value, Ifc4.IfcFilterTypeEnum.AIRPARTICLEFILTER);
                case IfcFilterTypeEnum.ODORFILTER: return new Entry<Ifc4.IfcFilterTypeEnum>(DataEntry.Value, Ifc4.IfcFilterTypeEnum.ODORFILTER);
                case IfcFilterTypeEnum.OILFILTER: return new Entry<Ifc4.IfcFilterTypeEnum>(DataEntry.Value, Ifc4.IfcFilterTypeEnum.OILFILTER);
                case IfcFilterTypeEnum.STRAINER: return new Entry<Ifc4.IfcFilterTypeEnum>(DataEntry.Value, Ifc4.IfcFilterTypeEnum.STRAINER);
                case IfcFilterTypeEnum.WATERFILTER: return new Entry<Ifc4.IfcFilterTypeEnum>(DataEntry.Value, Ifc4.IfcFilterTypeEnum.WATERFILTER);
                case IfcFilterTypeEnum.USERDEFINED: return new Entry<Ifc4.IfcFilterTypeEnum>(DataEntry.Value, Ifc4.IfcFilterTypeEnum.USERDEFINED);
                case IfcFilterTypeEnum.NOTDEFINED: return new Entry<Ifc4.IfcFilterTypeEnum>(DataEntry.Value, Ifc4.IfcFilterTypeEnum.NOTDEFINED);
                case IfcFilterTypeEnum.NULL:
                default: return new Entry<Ifc4.IfcFilterTypeEnum>(DataEntry.Value, Ifc4.IfcFilterTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Converts fire suppression terminal type entries. SPRINKLER and SPRINKLERDEFLECTOR each
        /// have their own case, so the two are kept apart. For example, Value with
        /// SPRINKLERDEFLECTOR becomes Value with Ifc4 SPRINKLERDEFLECTOR.
        /// </summary>
        private static Entry<Ifc4.IfcFireSuppressionTerminalTypeEnum> ConvertFireSuppressionTerminalTypeEnum
            (Entry<IfcFireSuppressionTerminalTypeEnum> original)
        {
            // The marker check is the same as in the other methods: non-Value input keeps its
            // marker and receives Ifc4 NULL without going through the switch.
            if (original.Data != DataEntry.Value)
                return new Entry<Ifc4.IfcFireSuppressionTerminalTypeEnum>(original.Data, Ifc4.IfcFireSuppressionTerminalTypeEnum.NULL);

            switch (original.Value)
            {
                case IfcFireSuppressionTerminalTypeEnum.BREECHINGINLET: return new Entry<Ifc4.IfcFireSuppressionTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcFireSuppressionTerminalTypeEnum.BREECHINGINLET);
                case IfcFireSuppressionTerminalTypeEnum.FIREHYDRANT: return new Entry<Ifc4.IfcFireSuppressionTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcFireSuppressionTerminalTypeEnum.FIREHYDRANT);
                case IfcFireSuppressionTerminalTypeEnum.HOSEREEL: return new Entry<Ifc4.IfcFireSuppressionTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcFireSuppressionTerminalTypeEnum.HOSEREEL);
                case IfcFireSuppressionTerminalTypeEnum.SPRINKLER: return new Entry<Ifc4.IfcFireSuppressionTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcFireSuppressionTerminalTypeEnum.SPRINKLER);
                case IfcFireSuppressionTerminalTypeEnum.SPRINKLERDEFLECTOR: return new Entry<Ifc4.IfcFireSuppressionTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcFireSuppressionTerminalTypeEnum.SPRINKLERDEFLECTOR);
                case IfcFireSuppressionTerminalTypeEnum.USERDEFINED: return new Entry<Ifc4.IfcFireSuppressionTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcFireSuppressionTerminalTypeEnum.USERDEFINED);
                case IfcFireSuppressionTerminalTypeEnum.NOTDEFINED: return new Entry<Ifc4.IfcFireSuppressionTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcFireSuppressionTerminalTypeEnum.NOTDEFINED);
                case IfcFireSuppressionTerminalTypeEnum.NULL:
                default: return new Entry<Ifc4.IfcFireSuppressionTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcFireSuppressionTerminalTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Converts flow direction entries. This enum has no USERDEFINED case: only SOURCE, SINK,
        /// SOURCEANDSINK and NOTDEFINED are mapped by name. So a Value entry holding NOTDEFINED
        /// stays NOTDEFINED, and anything unlisted becomes Ifc4 NULL.
        /// </summary>
        private static Entry<Ifc4.IfcFlowDirectionEnum> ConvertFlowDirectionEnum
            (Entry<IfcFlowDirectionEnum> original)
        {
            if (original.Data != DataEntry.Value)
                return new Entry<Ifc4.IfcFlowDirectionEnum>(original.Data, Ifc4.IfcFlowDirectionEnum.NULL);

            switch (original.Value)
            {
                // SOURCEANDSINK is a separate member with its own case, not a combination of
                // SOURCE and SINK. Each of the three maps on its own to the Ifc4 member with the
                // same name.
                case IfcFlowDirectionEnum.SOURCE: return new Entry<Ifc4.IfcFlowDirectionEnum>(DataEntry.Value, Ifc4.IfcFlowDirectionEnum.SOURCE);
                case IfcFlowDirectionEnum.SINK: return new Entry<Ifc4.IfcFlowDirectionEnum>(DataEntry.Value, Ifc4.IfcFlowDirectionEnum.SINK);
                case IfcFlowDirectionEnum.SOURCEANDSINK: return new Entry<Ifc4.IfcFlowDirectionEnum>(DataEntry.Value, Ifc4.IfcFlowDirectionEnum.SOURCEANDSINK);
                case IfcFlowDirectionEnum.NOTDEFINED: return new Entry<Ifc4.IfcFlowDirectionEnum>(DataEntry.Value, Ifc4.IfcFlowDirectionEnum.NOTDEFINED);
                case IfcFlowDirectionEnum.NULL:
                default: return new Entry<Ifc4.IfcFlowDirectionEnum>(DataEntry.Value, Ifc4.IfcFlowDirectionEnum.NULL);
            }
        }


        /// <summary>
        /// Converts flow instrument type entries, eight named kinds plus USERDEFINED and
        /// NOTDEFINED. Members written with underscores, such as VOLTMETER_PEAK and VOLTMETER_RMS,
        /// map to Ifc4 members spelled exactly the same way.
        /// </summary>
        private static Entry<Ifc4.IfcFlowInstrumentTypeEnum> ConvertFlowInstrumentTypeEnum
            (Entry<IfcFlowInstrumentTypeEnum> original)
        {
            if (original.Data != DataEntry.Value)
                return new Entry<Ifc4.IfcFlowInstrumentTypeEnum>(original.Data, Ifc4.IfcFlowInstrumentTypeEnum.NULL);

            // For example, Value with VOLTMETER_RMS matches its own case and returns Value with
            // Ifc4 VOLTMETER_RMS. It does not fall back to VOLTMETER_PEAK or to NULL.
            switch (original.Value)
            {
                case IfcFlowInstrumentTypeEnum.PRESSUREGAUGE: return new Entry<Ifc4.IfcFlowInstrumentTypeEnum>(DataEntry.Value, Ifc4.IfcFlowInstrumentTypeEnum.PRESSUREGAUGE);
                case IfcFlowInstrumentTypeEnum.THERMOMETER: return new Entry<Ifc4.IfcFlowInstrumentTypeEnum>(DataEntry.Value, Ifc4.IfcFlowInstrumentTypeEnum.THERMOMETER);
                case IfcFlowInstrumentTypeEnum.AMMETER: return new Entry<Ifc4.IfcFlowInstrumentTypeEnum>(DataEntry.Value, Ifc4.IfcFlowInstrumentTypeEnum.AMMETER);
                case IfcFlowInstrumentTypeEnum.FREQUENCYMETER: return new Entry<Ifc4.IfcFlowInstrumentTypeEnum>(DataEntry.Value, Ifc4.IfcFlowInstrumentTypeEnum.FREQUENCYMETER);
                case IfcFlowInstrumentTypeEnum.POWERFACTORMETER: return new Entry<Ifc4.IfcFlowInstrumentTypeEnum>(DataEntry.Value, Ifc4.IfcFlowInstrumentTypeEnum.POWERFACTORMETER);
                case IfcFlowInstrumentTypeEnum.PHASEANGLEMETER: return new Entry<Ifc4.IfcFlowInstrumentTypeEnum>(DataEntry.Value, Ifc4.IfcFlowInstrumentTypeEnum.PHASEANGLEMETER);
                case IfcFlowInstrumentTypeEnum.VOLTMETER_PEAK: return new Entry<Ifc4.IfcFlowInstrumentTypeEnum>(DataEntry.Value, Ifc4.IfcFlowInstrumentTypeEnum.VOLTMETER_PEAK);
                case IfcFlowInstrumentTypeEnum.VOLTMETER_RMS: return new Entry<Ifc4.IfcFlowInstrumentTypeEnum>(DataEntry.Value, Ifc4.IfcFlowInstrumentTypeEnum.VOLTMETER_RMS);
                case IfcFlowInstrumentTypeEnum.USERDEFINED: return new Entry<Ifc4.IfcFlowInstrumentTypeEnum>(DataEntry.Value, Ifc4.IfcFlowInstrumentTypeEnum.USERDEFINED);
                case IfcFlowInstrumentTypeEnum.NOTDEFINED: return new Entry<Ifc4.IfcFlowInstrumentTypeEnum>(DataEntry.Value, Ifc4.IfcFlowInstrumentTypeEnum.NOTDEFINED);
                case IfcFlowInstrumentTypeEnum.NULL:
                default: return new Entry<Ifc4.IfcFlowInstrumentTypeEnum>(DataEntry.Value, Ifc4.IfcFlowInstrumentTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Converts footing type entries: FOOTING_BEAM, PAD_FOOTING, PILE_CAP and STRIP_FOOTING,
        /// plus USERDEFINED and NOTDEFINED. Each goes to the Ifc4 member with the same name.
        /// </summary>
        private static Entry<Ifc4.IfcFootingTypeEnum> ConvertFootingTypeEnum
            (Entry<IfcFootingTypeEnum> original)
        {
            if (original.Data != DataEntry.Value)
                return new Entry<Ifc4.IfcFootingTypeEnum>(original.Data, Ifc4.IfcFootingTypeEnum.NULL);

            // For example, Value with PILE_CAP returns Value with Ifc4 PILE_CAP. An entry whose
            // marker is not Value never gets here, whatever member it holds.
            switch (original.Value)
            {
                case IfcFootingTypeEnum.FOOTING_BEAM: return new Entry<Ifc4.IfcFootingTypeEnum>(DataEntry.Value, Ifc4.IfcFootingTypeEnum.FOOTING_BEAM);
                case IfcFootingTypeEnum.PAD_FOOTING: return new Entry<Ifc4.IfcFootingTypeEnum>(DataEntry.Value, Ifc4.IfcFootingTypeEnum.PAD_FOOTING);
                case IfcFootingTypeEnum.PILE_CAP: return new Entry<Ifc4.IfcFootingTypeEnum>(DataEntry.Value, Ifc4.IfcFootingTypeEnum.PILE_CAP);
                case IfcFootingTypeEnum.STRIP_FOOTING: return new Entry<Ifc4.IfcFootingTypeEnum>(DataEntry.Value, Ifc4.IfcFootingTypeEnum.STRIP_FOOTING);
                case IfcFootingTypeEnum.USERDEFINED: return new Entry<Ifc4.IfcFootingTypeEnum>(DataEntry.Value, Ifc4.IfcFootingTypeEnum.USERDEFINED);
                case IfcFootingTypeEnum.NOTDEFINED: return new Entry<Ifc4.IfcFootingTypeEnum>(DataEntry.Value, Ifc4.IfcFootingTypeEnum.NOTDEFINED);
                case IfcFootingTypeEnum.NULL:
                default: return new Entry<Ifc4.IfcFootingTypeEnum>(DataEntry.Value, Ifc4.IfcFootingTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Converts geometric projection entries covering seven view kinds plus USERDEFINED and
        /// NOTDEFINED. For example, Value with REFLECTED_PLAN_VIEW becomes Value with Ifc4
        /// REFLECTED_PLAN_VIEW, not PLAN_VIEW.
        /// </summary>
        private static Entry<Ifc4.IfcGeometricProjectionEnum> ConvertGeometricProjectionEnum
            (Entry<IfcGeometricProjectionEnum> original)
        {
            if (original.Data != DataEntry.Value)
                return new Entry<Ifc4.IfcGeometricProjectionEnum>(original.Data, Ifc4.IfcGeometricProjectionEnum.NULL);

            switch (original.Value)
            {
                case IfcGeometricProjectionEnum.GRAPH_VIEW: return new Entry<Ifc4.IfcGeometricProjectionEnum>(DataEntry.Value, Ifc4.IfcGeometricProjectionEnum.GRAPH_VIEW);
                case IfcGeometricProjectionEnum.SKETCH_VIEW: return new Entry<Ifc4.IfcGeometricProjectionEnum>(DataEntry.Value, Ifc4.IfcGeometricProjectionEnum.SKETCH_VIEW);
                case IfcGeometricProjectionEnum.MODEL_VIEW: return new Entry<Ifc4.IfcGeometricProjectionEnum>(DataEntry.Value, Ifc4.IfcGeometricProjectionEnum.MODEL_VIEW);
                case IfcGeometricProjectionEnum.PLAN_VIEW: return new Entry<Ifc4.IfcGeometricProjectionEnum>(DataEntry.Value, Ifc4.IfcGeometricProjectionEnum.PLAN_VIEW);
                case IfcGeometricProjectionEnum.REFLECTED_PLAN_VIEW: return new Entry<Ifc4.IfcGeometricProjectionEnum>(DataEntry.Value, Ifc4.IfcGeometricProjectionEnum.REFLECTED_PLAN_VIEW);
                case IfcGeometricProjectionEnum.SECTION_VIEW: return new Entry<Ifc4.IfcGeometricProjectionEnum>(DataEntry.Value, Ifc4.IfcGeometricProjectionEnum.SECTION_VIEW);
                case IfcGeometricProjectionEnum.ELEVATION_VIEW: return new Entry<Ifc4.IfcGeometricProjectionEnum>(DataEntry.Value, Ifc4.IfcGeometricProjectionEnum.ELEVATION_VIEW);
                case IfcGeometricProjectionEnum.USERDEFINED: return new Entry<Ifc4.IfcGeometricProjectionEnum>(DataEntry.Value, Ifc4.IfcGeometricProjectionEnum.USERDEFINED);
                case IfcGeometricProjectionEnum.NOTDEFINED: return new Entry<Ifc4.IfcGeometricProjectionEnum>(DataEntry.Value, Ifc4.IfcGeometricProjectionEnum.NOTDEFINED);
                // A NULL projection, or any value with no case, comes out as Ifc4 NULL tagged
                // Value. The marker only changes in the earlier guard, never in this switch.
                case IfcGeometricProjectionEnum.NULL:
                default: return new Entry<Ifc4.IfcGeometricProjectionEnum>(DataEntry.Value, Ifc4.IfcGeometricProjectionEnum.NULL);
            }
        }
        /// <summary>
        /// Converts global-or-local entries. Only GLOBAL_COORDS and LOCAL_COORDS have cases, and
        /// there are no USERDEFINED or NOTDEFINED cases. For example, Value with LOCAL_COORDS
        /// becomes Value with Ifc4 LOCAL_COORDS, and every other value under a Value marker becomes
        /// Value with NULL.
        /// </summary>
        private static Entry<Ifc4.IfcGlobalOrLocalEnum> ConvertGlobalOrLocalEnum
            (Entry<IfcGlobalOrLocalEnum> original)
        {
            // A non-Value marker is copied through with Ifc4 NULL before the two-case switch is
            // considered.
            if (original.Data != DataEntry.Value)
                return new Entry<Ifc4.IfcGlobalOrLocalEnum>(original.Data, Ifc4.IfcGlobalOrLocalEnum.NULL);

            switch (original.Value)
            {
                case IfcGlobalOrLocalEnum.GLOBAL_COORDS: return new Entry<Ifc4.IfcGlobalOrLocalEnum>(DataEntry.Value, Ifc4.IfcGlobalOrLocalEnum.GLOBAL_COORDS);
                case IfcGlobalOrLocalEnum.LOCAL_COORDS: return new Entry<Ifc4.IfcGlobalOrLocalEnum>(DataEntry.Value, Ifc4.IfcGlobalOrLocalEnum.LOCAL_COORDS);
                case IfcGlobalOrLocalEnum.NULL:
                default: return new Entry<Ifc4.IfcGlobalOrLocalEnum>(DataEntry.Value, Ifc4.IfcGlobalOrLocalEnum.NULL);
            }
        }

        /// <summary>
        /// Converts heat exchanger type entries. PLATE and SHELLANDTUBE are the named kinds, and
        /// USERDEFINED and NOTDEFINED are mapped as well. For example, Value with SHELLANDTUBE
        /// becomes Value with Ifc4 SHELLANDTUBE.
        /// </summary>
        private static Entry<Ifc4.IfcHeatExchangerTypeEnum> ConvertHeatExchangerTypeEnum
            (Entry<IfcHeatExchangerTypeEnum> original)
        {
            // As in every method here, the early return keeps the source marker and pairs it with
            // Ifc4 NULL, so the Value-only switch below never sees a non-Value entry.
            if (original.Data != DataEntry.Value)
                return new Entry<Ifc4.IfcHeatExchangerTypeEnum>(original.Data, Ifc4.IfcHeatExchangerTypeEnum.NULL);

            switch (original.Value)
            {
                case IfcHeatExchangerTypeEnum.PLATE: return new Entry<Ifc4.IfcHeatExchangerTypeEnum>(DataEntry.Value, Ifc4.IfcHeatExchangerTypeEnum.PLATE);
                case IfcHeatExchangerTypeEnum.SHELLANDTUBE: return new Entry<Ifc4.IfcHeatExchangerTypeEnum>(DataEntry.Value, Ifc4.IfcHeatExchangerTypeEnum.SHELLANDTUBE);
                case IfcHeatExchangerTypeEnum.USERDEFINED: return new Entry<Ifc4.IfcHeatExchangerTypeEnum>(DataEntry.Value, Ifc4.IfcHeatExchangerTypeEnum.USERDEFINED);
                case IfcHeatExchangerTypeEnum.NOTDEFINED: return new Entry<Ifc4.IfcHeatExchangerTypeEnum>(DataEntry.Value, Ifc4.IfcHeatExchangerTypeEnum.NOTDEFINED);
                case IfcHeatExchangerTypeEnum.NULL:
                // NULL and any heat exchanger value without a case both return a Value-tagged Ifc4
                // NULL.
                default: return new Entry<Ifc4.IfcHeatExchangerTypeEnum>(DataEntry.Value, Ifc4.IfcHeatExchangerTypeEnum.NULL);
            }
        }

        #endregion
    }
}
