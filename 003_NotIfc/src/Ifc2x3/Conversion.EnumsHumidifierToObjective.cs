/*
 * Translates enumeration-valued entries from the Ifc2x3 model into their counterparts in
 * NotIfc.Ifc4, with one private static converter per enumeration type inside the partial
 * Conversion class. Every converter follows the same two-step path. An entry whose Data tag is
 * anything other than DataEntry.Value keeps that tag and gets the target enum's NULL member. A
 * present value is matched by member name to the Ifc4 member of the same name. Values without a
 * matching case fall to a default that still reports DataEntry.Value but carries NULL, and the
 * methods share no state, so they can be called in any order.
 */
namespace NotIfc.Ifc2x3 {
    public static partial class Conversion {
        /// <summary>
        /// Maps a humidifier type entry case by case. For example, an entry tagged DataEntry.Value
        /// holding ADIABATICPAN comes back tagged DataEntry.Value holding the Ifc4 ADIABATICPAN.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcHumidifierTypeEnum> ConvertHumidifierTypeEnum(Entry<IfcHumidifierTypeEnum> original) {
            // Guard first, so the switch only ever sees entries that claim to hold a value; the
            // incoming Data tag is passed through unchanged, and NULL fills the value slot because
            // there is nothing to translate.
            if (original.Data != DataEntry.Value) return new(original.Data, NotIfc.Ifc4.IfcHumidifierTypeEnum.NULL);
            // Cases name members rather than numbers, so the result depends only on matching names
            // and not on the two enums sharing underlying integer values; adding a member to one
            // schema needs a matching case here or it falls to default.
            switch (original.Value) {
                case IfcHumidifierTypeEnum.STEAMINJECTION: return new(DataEntry.Value, NotIfc.Ifc4.IfcHumidifierTypeEnum.STEAMINJECTION);
                case IfcHumidifierTypeEnum.ADIABATICAIRWASHER: return new(DataEntry.Value, NotIfc.Ifc4.IfcHumidifierTypeEnum.ADIABATICAIRWASHER);
                case IfcHumidifierTypeEnum.ADIABATICPAN: return new(DataEntry.Value, NotIfc.Ifc4.IfcHumidifierTypeEnum.ADIABATICPAN);
                case IfcHumidifierTypeEnum.ADIABATICWETTEDELEMENT: return new(DataEntry.Value, NotIfc.Ifc4.IfcHumidifierTypeEnum.ADIABATICWETTEDELEMENT);
                case IfcHumidifierTypeEnum.ADIABATICATOMIZING: return new(DataEntry.Value, NotIfc.Ifc4.IfcHumidifierTypeEnum.ADIABATICATOMIZING);
                case IfcHumidifierTypeEnum.ADIABATICULTRASONIC: return new(DataEntry.Value, NotIfc.Ifc4.IfcHumidifierTypeEnum.ADIABATICULTRASONIC);
                case IfcHumidifierTypeEnum.ADIABATICRIGIDMEDIA: return new(DataEntry.Value, NotIfc.Ifc4.IfcHumidifierTypeEnum.ADIABATICRIGIDMEDIA);
                case IfcHumidifierTypeEnum.ADIABATICCOMPRESSEDAIRNOZZLE: return new(DataEntry.Value, NotIfc.Ifc4.IfcHumidifierTypeEnum.ADIABATICCOMPRESSEDAIRNOZZLE);
                case IfcHumidifierTypeEnum.ASSISTEDELECTRIC: return new(DataEntry.Value, NotIfc.Ifc4.IfcHumidifierTypeEnum.ASSISTEDELECTRIC);
                case IfcHumidifierTypeEnum.ASSISTEDNATURALGAS: return new(DataEntry.Value, NotIfc.Ifc4.IfcHumidifierTypeEnum.ASSISTEDNATURALGAS);
                case IfcHumidifierTypeEnum.ASSISTEDPROPANE: return new(DataEntry.Value, NotIfc.Ifc4.IfcHumidifierTypeEnum.ASSISTEDPROPANE);
                case IfcHumidifierTypeEnum.ASSISTEDBUTANE: return new(DataEntry.Value, NotIfc.Ifc4.IfcHumidifierTypeEnum.ASSISTEDBUTANE);
                case IfcHumidifierTypeEnum.ASSISTEDSTEAM: return new(DataEntry.Value, NotIfc.Ifc4.IfcHumidifierTypeEnum.ASSISTEDSTEAM);
                case IfcHumidifierTypeEnum.USERDEFINED: return new(DataEntry.Value, NotIfc.Ifc4.IfcHumidifierTypeEnum.USERDEFINED);
                case IfcHumidifierTypeEnum.NOTDEFINED: return new(DataEntry.Value, NotIfc.Ifc4.IfcHumidifierTypeEnum.NOTDEFINED);
                // Reached for any value not listed above, such as an integer cast into the enum.
                // The tag stays DataEntry.Value while the value is NULL, so callers checking only
                // Data would treat this as present.
                default: return new(DataEntry.Value, NotIfc.Ifc4.IfcHumidifierTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Three-way mapping of internal, external and not defined; anything else yields a present
        /// entry holding NULL.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcInternalOrExternalEnum> ConvertInternalOrExternalEnum(Entry<IfcInternalOrExternalEnum> original) {
            // Same guard pattern as every converter here: a non-value tag survives, paired with
            // NULL.
            if (original.Data != DataEntry.Value) return new(original.Data, NotIfc.Ifc4.IfcInternalOrExternalEnum.NULL);
            switch (original.Value) {
                case IfcInternalOrExternalEnum.INTERNAL: return new(DataEntry.Value, NotIfc.Ifc4.IfcInternalOrExternalEnum.INTERNAL);
                case IfcInternalOrExternalEnum.EXTERNAL: return new(DataEntry.Value, NotIfc.Ifc4.IfcInternalOrExternalEnum.EXTERNAL);
                case IfcInternalOrExternalEnum.NOTDEFINED: return new(DataEntry.Value, NotIfc.Ifc4.IfcInternalOrExternalEnum.NOTDEFINED);
                default: return new(DataEntry.Value, NotIfc.Ifc4.IfcInternalOrExternalEnum.NULL);
            }
        }

        /// <summary>
        /// Inventory types map one to one for the three named inventories plus USERDEFINED and
        /// NOTDEFINED.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcInventoryTypeEnum> ConvertInventoryTypeEnum(Entry<IfcInventoryTypeEnum> original) {
            if (original.Data != DataEntry.Value) return new(original.Data, NotIfc.Ifc4.IfcInventoryTypeEnum.NULL);
            switch (original.Value) {
                case IfcInventoryTypeEnum.ASSETINVENTORY: return new(DataEntry.Value, NotIfc.Ifc4.IfcInventoryTypeEnum.ASSETINVENTORY);
                case IfcInventoryTypeEnum.SPACEINVENTORY: return new(DataEntry.Value, NotIfc.Ifc4.IfcInventoryTypeEnum.SPACEINVENTORY);
                case IfcInventoryTypeEnum.FURNITUREINVENTORY: return new(DataEntry.Value, NotIfc.Ifc4.IfcInventoryTypeEnum.FURNITUREINVENTORY);
                case IfcInventoryTypeEnum.USERDEFINED: return new(DataEntry.Value, NotIfc.Ifc4.IfcInventoryTypeEnum.USERDEFINED);
                case IfcInventoryTypeEnum.NOTDEFINED: return new(DataEntry.Value, NotIfc.Ifc4.IfcInventoryTypeEnum.NOTDEFINED);
                default: return new(DataEntry.Value, NotIfc.Ifc4.IfcInventoryTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Only USERDEFINED and NOTDEFINED have cases, so any other stored value, whatever its
        /// name, comes back as DataEntry.Value with the Ifc4 NULL member.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcJunctionBoxTypeEnum> ConvertJunctionBoxTypeEnum(Entry<IfcJunctionBoxTypeEnum> original) {
            if (original.Data != DataEntry.Value) return new(original.Data, NotIfc.Ifc4.IfcJunctionBoxTypeEnum.NULL);
            switch (original.Value) {
                // With no specific junction box kinds matched, a value set to USERDEFINED in the
                // source remains USERDEFINED here and any accompanying detail lives outside this
                // entry.
                case IfcJunctionBoxTypeEnum.USERDEFINED: return new(DataEntry.Value, NotIfc.Ifc4.IfcJunctionBoxTypeEnum.USERDEFINED);
                case IfcJunctionBoxTypeEnum.NOTDEFINED: return new(DataEntry.Value, NotIfc.Ifc4.IfcJunctionBoxTypeEnum.NOTDEFINED);
                default: return new(DataEntry.Value, NotIfc.Ifc4.IfcJunctionBoxTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Lamp kinds are mapped by identical names; a source value outside these eight cases
        /// becomes a present NULL.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcLampTypeEnum> ConvertLampTypeEnum(Entry<IfcLampTypeEnum> original) {
            if (original.Data != DataEntry.Value) return new(original.Data, NotIfc.Ifc4.IfcLampTypeEnum.NULL);
            switch (original.Value) {
                case IfcLampTypeEnum.COMPACTFLUORESCENT: return new(DataEntry.Value, NotIfc.Ifc4.IfcLampTypeEnum.COMPACTFLUORESCENT);
                case IfcLampTypeEnum.FLUORESCENT: return new(DataEntry.Value, NotIfc.Ifc4.IfcLampTypeEnum.FLUORESCENT);
                case IfcLampTypeEnum.HIGHPRESSUREMERCURY: return new(DataEntry.Value, NotIfc.Ifc4.IfcLampTypeEnum.HIGHPRESSUREMERCURY);
                case IfcLampTypeEnum.HIGHPRESSURESODIUM: return new(DataEntry.Value, NotIfc.Ifc4.IfcLampTypeEnum.HIGHPRESSURESODIUM);
                case IfcLampTypeEnum.METALHALIDE: return new(DataEntry.Value, NotIfc.Ifc4.IfcLampTypeEnum.METALHALIDE);
                case IfcLampTypeEnum.TUNGSTENFILAMENT: return new(DataEntry.Value, NotIfc.Ifc4.IfcLampTypeEnum.TUNGSTENFILAMENT);
                case IfcLampTypeEnum.USERDEFINED: return new(DataEntry.Value, NotIfc.Ifc4.IfcLampTypeEnum.USERDEFINED);
                case IfcLampTypeEnum.NOTDEFINED: return new(DataEntry.Value, NotIfc.Ifc4.IfcLampTypeEnum.NOTDEFINED);
                default: return new(DataEntry.Value, NotIfc.Ifc4.IfcLampTypeEnum.NULL);
            }
        }

        /// <summary>
        /// The switch has only the three axis members and no USERDEFINED or NOTDEFINED case, so
        /// AXIS2 maps to AXIS2 and anything outside AXIS1 to AXIS3 becomes NULL while still tagged
        /// as a value.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcLayerSetDirectionEnum> ConvertLayerSetDirectionEnum(Entry<IfcLayerSetDirectionEnum> original) {
            if (original.Data != DataEntry.Value) return new(original.Data, NotIfc.Ifc4.IfcLayerSetDirectionEnum.NULL);
            switch (original.Value) {
                case IfcLayerSetDirectionEnum.AXIS1: return new(DataEntry.Value, NotIfc.Ifc4.IfcLayerSetDirectionEnum.AXIS1);
                case IfcLayerSetDirectionEnum.AXIS2: return new(DataEntry.Value, NotIfc.Ifc4.IfcLayerSetDirectionEnum.AXIS2);
                case IfcLayerSetDirectionEnum.AXIS3: return new(DataEntry.Value, NotIfc.Ifc4.IfcLayerSetDirectionEnum.AXIS3);
                default: return new(DataEntry.Value, NotIfc.Ifc4.IfcLayerSetDirectionEnum.NULL);
            }
        }

        /// <summary>
        /// The switch lists the three curve types and NOTDEFINED but no USERDEFINED case, so any
        /// value outside those four falls to the default NULL.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcLightDistributionCurveEnum> ConvertLightDistributionCurveEnum(Entry<IfcLightDistributionCurveEnum> original) {
            if (original.Data != DataEntry.Value) return new(original.Data, NotIfc.Ifc4.IfcLightDistributionCurveEnum.NULL);
            switch (original.Value) {
                // Underscored names such as TYPE_A are carried across exactly; a name mismatch
                // between the schemas would break compilation here rather than silently remapping.
                case IfcLightDistributionCurveEnum.TYPE_A: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightDistributionCurveEnum.TYPE_A);
                case IfcLightDistributionCurveEnum.TYPE_B: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightDistributionCurveEnum.TYPE_B);
                case IfcLightDistributionCurveEnum.TYPE_C: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightDistributionCurveEnum.TYPE_C);
                case IfcLightDistributionCurveEnum.NOTDEFINED: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightDistributionCurveEnum.NOTDEFINED);
                default: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightDistributionCurveEnum.NULL);
            }
        }

        /// <summary>
        /// Eleven explicit cases cover the named light sources and NOTDEFINED; like the curve
        /// converter there is no USERDEFINED case, so anything outside the list falls to the
        /// default NULL.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcLightEmissionSourceEnum> ConvertLightEmissionSourceEnum(Entry<IfcLightEmissionSourceEnum> original) {
            if (original.Data != DataEntry.Value) return new(original.Data, NotIfc.Ifc4.IfcLightEmissionSourceEnum.NULL);
            switch (original.Value) {
                case IfcLightEmissionSourceEnum.COMPACTFLUORESCENT: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.COMPACTFLUORESCENT);
                case IfcLightEmissionSourceEnum.FLUORESCENT: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.FLUORESCENT);
                case IfcLightEmissionSourceEnum.HIGHPRESSUREMERCURY: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.HIGHPRESSUREMERCURY);
                case IfcLightEmissionSourceEnum.HIGHPRESSURESODIUM: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.HIGHPRESSURESODIUM);
                // LIGHTEMITTINGDIODE is matched by name like the rest; a source that lacks a
                // member cannot reach that case, and only values actually stored in the input are
                // translated.
                case IfcLightEmissionSourceEnum.LIGHTEMITTINGDIODE: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.LIGHTEMITTINGDIODE);
                case IfcLightEmissionSourceEnum.LOWPRESSURESODIUM: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.LOWPRESSURESODIUM);
                case IfcLightEmissionSourceEnum.LOWVOLTAGEHALOGEN: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.LOWVOLTAGEHALOGEN);
                case IfcLightEmissionSourceEnum.MAINVOLTAGEHALOGEN: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.MAINVOLTAGEHALOGEN);
                case IfcLightEmissionSourceEnum.METALHALIDE: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.METALHALIDE);
                case IfcLightEmissionSourceEnum.TUNGSTENFILAMENT: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.TUNGSTENFILAMENT);
                case IfcLightEmissionSourceEnum.NOTDEFINED: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.NOTDEFINED);
                default: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightEmissionSourceEnum.NULL);
            }
        }

        /// <summary>
        /// Point and direction sources map straight across together with USERDEFINED and
        /// NOTDEFINED.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcLightFixtureTypeEnum> ConvertLightFixtureTypeEnum(Entry<IfcLightFixtureTypeEnum> original) {
            if (original.Data != DataEntry.Value) return new(original.Data, NotIfc.Ifc4.IfcLightFixtureTypeEnum.NULL);
            switch (original.Value) {
                case IfcLightFixtureTypeEnum.POINTSOURCE: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightFixtureTypeEnum.POINTSOURCE);
                case IfcLightFixtureTypeEnum.DIRECTIONSOURCE: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightFixtureTypeEnum.DIRECTIONSOURCE);
                case IfcLightFixtureTypeEnum.USERDEFINED: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightFixtureTypeEnum.USERDEFINED);
                case IfcLightFixtureTypeEnum.NOTDEFINED: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightFixtureTypeEnum.NOTDEFINED);
                default: return new(DataEntry.Value, NotIfc.Ifc4.IfcLightFixtureTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Only the two logical operators are matched. A present LOGICALOR maps to the Ifc4
        /// LOGICALOR, and any other value yields DataEntry.Value with NULL, since there is no
        /// NOTDEFINED fallback case in this switch.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcLogicalOperatorEnum> ConvertLogicalOperatorEnum(Entry<IfcLogicalOperatorEnum> original) {
            if (original.Data != DataEntry.Value) return new(original.Data, NotIfc.Ifc4.IfcLogicalOperatorEnum.NULL);
            switch (original.Value) {
                case IfcLogicalOperatorEnum.LOGICALAND: return new(DataEntry.Value, NotIfc.Ifc4.IfcLogicalOperatorEnum.LOGICALAND);
                case IfcLogicalOperatorEnum.LOGICALOR: return new(DataEntry.Value, NotIfc.Ifc4.IfcLogicalOperatorEnum.LOGICALOR);
                default: return new(DataEntry.Value, NotIfc.Ifc4.IfcLogicalOperatorEnum.NULL);
            }
        }

        /// <summary>
        /// Structural member kinds map by name over twelve specific members plus USERDEFINED and
        /// NOTDEFINED; for example, an entry holding PURLIN returns PURLIN, still tagged as a
        /// value.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcMemberTypeEnum> ConvertMemberTypeEnum(Entry<IfcMemberTypeEnum> original) {
            if (original.Data != DataEntry.Value) return new(original.Data, NotIfc.Ifc4.IfcMemberTypeEnum.NULL);
            switch (original.Value) {
                case IfcMemberTypeEnum.BRACE: return new(DataEntry.Value, NotIfc.Ifc4.IfcMemberTypeEnum.BRACE);
                case IfcMemberTypeEnum.CHORD: return new(DataEntry.Value, NotIfc.Ifc4.IfcMemberTypeEnum.CHORD);
                case IfcMemberTypeEnum.COLLAR: return new(DataEntry.Value, NotIfc.Ifc4.IfcMemberTypeEnum.COLLAR);
                case IfcMemberTypeEnum.MEMBER: return new(DataEntry.Value, NotIfc.Ifc4.IfcMemberTypeEnum.MEMBER);
                case IfcMemberTypeEnum.MULLION: return new(DataEntry.Value, NotIfc.Ifc4.IfcMemberTypeEnum.MULLION);
                case IfcMemberTypeEnum.PLATE: return new(DataEntry.Value, NotIfc.Ifc4.IfcMemberTypeEnum.PLATE);
                case IfcMemberTypeEnum.POST: return new(DataEntry.Value, NotIfc.Ifc4.IfcMemberTypeEnum.POST);
                case IfcMemberTypeEnum.PURLIN: return new(DataEntry.Value, NotIfc.Ifc4.IfcMemberTypeEnum.PURLIN);
                case IfcMemberTypeEnum.RAFTER: return new(DataEntry.Value, NotIfc.Ifc4.IfcMemberTypeEnum.RAFTER);
                case IfcMemberTypeEnum.STRINGER: return new(DataEntry.Value, NotIfc.Ifc4.IfcMemberTypeEnum.STRINGER);
                case IfcMemberTypeEnum.STRUT: return new(DataEntry.Value, NotIfc.Ifc4.IfcMemberTypeEnum.STRUT);
                case IfcMemberTypeEnum.STUD: return new(DataEntry.Value, NotIfc.Ifc4.IfcMemberTypeEnum.STUD);
                case IfcMemberTypeEnum.USERDEFINED: return new(DataEntry.Value, NotIfc.Ifc4.IfcMemberTypeEnum.USERDEFINED);
                case IfcMemberTypeEnum.NOTDEFINED: return new(DataEntry.Value, NotIfc.Ifc4.IfcMemberTypeEnum.NOTDEFINED);
                // Default here covers values beyond the fourteen listed cases, producing the same
                // present-but-NULL result as the other converters.
                default: return new(DataEntry.Value, NotIfc.Ifc4.IfcMemberTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Motor connection types keep their member name: BELTDRIVE, COUPLING and DIRECTDRIVE pass
        /// through alongside USERDEFINED and NOTDEFINED.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcMotorConnectionTypeEnum> ConvertMotorConnectionTypeEnum(Entry<IfcMotorConnectionTypeEnum> original) {
            if (original.Data != DataEntry.Value) return new(original.Data, NotIfc.Ifc4.IfcMotorConnectionTypeEnum.NULL);
            switch (original.Value) {
                case IfcMotorConnectionTypeEnum.BELTDRIVE: return new(DataEntry.Value, NotIfc.Ifc4.IfcMotorConnectionTypeEnum.BELTDRIVE);
                case IfcMotorConnectionTypeEnum.COUPLING: return new(DataEntry.Value, NotIfc.Ifc4.IfcMotorConnectionTypeEnum.COUPLING);
                case IfcMotorConnectionTypeEnum.DIRECTDRIVE: return new(DataEntry.Value, NotIfc.Ifc4.IfcMotorConnectionTypeEnum.DIRECTDRIVE);
                case IfcMotorConnectionTypeEnum.USERDEFINED: return new(DataEntry.Value, NotIfc.Ifc4.IfcMotorConnectionTypeEnum.USERDEFINED);
                case IfcMotorConnectionTypeEnum.NOTDEFINED: return new(DataEntry.Value, NotIfc.Ifc4.IfcMotorConnectionTypeEnum.NOTDEFINED);
                default: return new(DataEntry.Value, NotIfc.Ifc4.IfcMotorConnectionTypeEnum.NULL);
            }
        }

        /// <summary>
        /// Has no switch because the result value is NULL on both paths, whatever the input holds;
        /// only the Data tag carries information, copied from the input when it is not
        /// DataEntry.Value and set to DataEntry.Value otherwise.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcNullStyle> ConvertNullStyle(Entry<IfcNullStyle> original) {
            if (original.Data != DataEntry.Value) return new(original.Data, NotIfc.Ifc4.IfcNullStyle.NULL);
            // An input tagged DataEntry.Value therefore stays tagged that way; the tag, not the
            // NULL member, is what tells a present null style from an absent one.
            return new(DataEntry.Value, NotIfc.Ifc4.IfcNullStyle.NULL);
        }

        /// <summary>
        /// Objective kinds map one to one across six named objectives plus USERDEFINED and
        /// NOTDEFINED, following the same guard-then-switch path as the converters above.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcObjectiveEnum> ConvertObjectiveEnum(Entry<IfcObjectiveEnum> original) {
            if (original.Data != DataEntry.Value) return new(original.Data, NotIfc.Ifc4.IfcObjectiveEnum.NULL);
            switch (original.Value) {
                case IfcObjectiveEnum.CODECOMPLIANCE: return new(DataEntry.Value, NotIfc.Ifc4.IfcObjectiveEnum.CODECOMPLIANCE);
                case IfcObjectiveEnum.DESIGNINTENT: return new(DataEntry.Value, NotIfc.Ifc4.IfcObjectiveEnum.DESIGNINTENT);
                case IfcObjectiveEnum.HEALTHANDSAFETY: return new(DataEntry.Value, NotIfc.Ifc4.IfcObjectiveEnum.HEALTHANDSAFETY);
                case IfcObjectiveEnum.REQUIREMENT: return new(DataEntry.Value, NotIfc.Ifc4.IfcObjectiveEnum.REQUIREMENT);
                case IfcObjectiveEnum.SPECIFICATION: return new(DataEntry.Value, NotIfc.Ifc4.IfcObjectiveEnum.SPECIFICATION);
                case IfcObjectiveEnum.TRIGGERCONDITION: return new(DataEntry.Value, NotIfc.Ifc4.IfcObjectiveEnum.TRIGGERCONDITION);
                case IfcObjectiveEnum.USERDEFINED: return new(DataEntry.Value, NotIfc.Ifc4.IfcObjectiveEnum.USERDEFINED);
                case IfcObjectiveEnum.NOTDEFINED: return new(DataEntry.Value, NotIfc.Ifc4.IfcObjectiveEnum.NOTDEFINED);
                // Final fallback: keeps the value tag and supplies NULL, so callers that need a
                // real objective must test the value for NULL rather than rely on Data.
                default: return new(DataEntry.Value, NotIfc.Ifc4.IfcObjectiveEnum.NULL);
            }
        }
    }
}
