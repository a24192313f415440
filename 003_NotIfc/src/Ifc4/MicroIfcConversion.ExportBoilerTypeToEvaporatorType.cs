/*
 * Builds IFC type objects for twelve kinds of equipment. The data comes from properties stored per
 * GUID in an export context, with one private static method per kind, and every method follows the
 * same three steps. First it reads the stored predefined-type string for that kind. Next it maps
 * the string through a switch to the kind's enum, and absent or unrecognised text becomes
 * NOTDEFINED. Last it passes that enum to the entity's constructor, together with names, texts,
 * owner history, property sets and representation maps taken from the same context. The methods
 * keep no state of their own. The database, the new entity's id and every property read all go
 * through the ExportContext.
 */
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4 {
    public static partial class MicroIfcConversion {
        /// <summary>
        /// Returns the boiler type as its IfcObjectDefinition base, so a caller can handle every
        /// kind through one return type. The guid selects the stored properties, and it is also the
        /// argument the owner history and other context lookups are keyed on.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1BoilerType(Obtevia.QGuid guid, ExportContext ctx) {
            // The lookup yields a string only when an entry exists for this guid and its HasValue
            // is true. A missing entry or an empty one leaves predefinedType null. The key pairs
            // the guid with a path id reserved for boiler types, so a predefined type stored under
            // another kind's path is never picked up here.
            string predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_BoilerType), out var property) && property.HasValue ? property.Value : null;
            // String constants in a switch compare exactly and case-sensitively. "STEAM" gives
            // STEAM, but "steam", " STEAM" or "GAS" reach the discard and give NOTDEFINED. Null
            // also lands on the discard. The explicit NOTDEFINED arm and the discard produce the
            // same value.
            IfcBoilerTypeEnum predefinedTypeEnum = predefinedType switch {
                "WATER" => IfcBoilerTypeEnum.WATER,
                "STEAM" => IfcBoilerTypeEnum.STEAM,
                "USERDEFINED" => IfcBoilerTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcBoilerTypeEnum.NOTDEFINED,
                _ => IfcBoilerTypeEnum.NOTDEFINED,
            };
            // The arguments are positional and must follow the constructor's order: name,
            // description, applicable occurrence, property sets, representation maps, tag, element
            // type, then the predefined kind. Swapping two string arguments still compiles, because
            // they have the same type. Name and tag go through the compact conversion, as the import
            // stores them; description, applicable occurrence and element type through the plain one.
            return new IfcBoilerType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), new Entry<IfcBoilerTypeEnum>(predefinedTypeEnum == IfcBoilerTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum));
        }

        /// <summary>
        /// Has the same shape as the boiler export, but the burner mapping names only the two
        /// generic members, so its output is narrower.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1BurnerType(Obtevia.QGuid guid, ExportContext ctx) {
            // Reads the text under the burner-specific path. A value stored under
            // PredefinedType_BoilerType for the same guid would not be seen here.
            string predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_BurnerType), out var property) && property.HasValue ? property.Value : null;
            // Only USERDEFINED passes through as itself, and every other input ends as NOTDEFINED.
            // For example, a stored "GAS" or an empty string exports NOTDEFINED. An enum member
            // added later with no arm here would also be unreachable from stored text.
            IfcBurnerTypeEnum predefinedTypeEnum = predefinedType switch {
                "USERDEFINED" => IfcBurnerTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcBurnerTypeEnum.NOTDEFINED,
                _ => IfcBurnerTypeEnum.NOTDEFINED,
            };
            // The switch above yields only named members and never NULL, so this comparison picks
            // DataEntry.Value. When nothing was stored, the Entry therefore still carries
            // NOTDEFINED as a value rather than a null marker.
            return new IfcBurnerType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), new Entry<IfcBurnerTypeEnum>(predefinedTypeEnum == IfcBurnerTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum));
        }

        /// <summary>
        /// Creates a chiller type. The guid, owner history and property lookups work as in the
        /// boiler export, and only the path id and enum differ.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1ChillerType(Obtevia.QGuid guid, ExportContext ctx) {
            // Uses the chiller-specific path id. Each method must name its own PredefinedType_
            // path, or it would read another kind's stored text.
            string predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_ChillerType), out var property) && property.HasValue ? property.Value : null;
            // Matching is exact. "AIRCOOLED" gives AIRCOOLED, but "AIR_COOLED" or "AirCooled" fall
            // through to NOTDEFINED, so stored text has to match the enum spelling character for
            // character.
            IfcChillerTypeEnum predefinedTypeEnum = predefinedType switch {
                "AIRCOOLED" => IfcChillerTypeEnum.AIRCOOLED,
                "WATERCOOLED" => IfcChillerTypeEnum.WATERCOOLED,
                "HEATRECOVERY" => IfcChillerTypeEnum.HEATRECOVERY,
                "USERDEFINED" => IfcChillerTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcChillerTypeEnum.NOTDEFINED,
                _ => IfcChillerTypeEnum.NOTDEFINED,
            };
            // Argument expressions are evaluated left to right, so ctx.Database and
            // ctx.NextMaxIfcId are read before any of the property lookups that follow in the
            // call.
            return new IfcChillerType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), new Entry<IfcChillerTypeEnum>(predefinedTypeEnum == IfcChillerTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum));
        }

        /// <summary>
        /// Creates a coil type. It has the largest set of named coil kinds among the short mappings
        /// in this group.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1CoilType(Obtevia.QGuid guid, ExportContext ctx) {
            // If the coil path has no entry for this guid, or the entry has no value,
            // predefinedType is null and the coil is exported as NOTDEFINED.
            string predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_CoilType), out var property) && property.HasValue ? property.Value : null;
            // HYDRONICCOIL comes after NOTDEFINED, which is fine, because distinct constant arms
            // can appear in any order. Only the discard must stay last. An arm placed after it is
            // reported by the compiler as already handled.
            IfcCoilTypeEnum predefinedTypeEnum = predefinedType switch {
                "DXCOOLINGCOIL" => IfcCoilTypeEnum.DXCOOLINGCOIL,
                "WATERCOOLINGCOIL" => IfcCoilTypeEnum.WATERCOOLINGCOIL,
                "STEAMHEATINGCOIL" => IfcCoilTypeEnum.STEAMHEATINGCOIL,
                "WATERHEATINGCOIL" => IfcCoilTypeEnum.WATERHEATINGCOIL,
                "ELECTRICHEATINGCOIL" => IfcCoilTypeEnum.ELECTRICHEATINGCOIL,
                "GASHEATINGCOIL" => IfcCoilTypeEnum.GASHEATINGCOIL,
                "USERDEFINED" => IfcCoilTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcCoilTypeEnum.NOTDEFINED,
                "HYDRONICCOIL" => IfcCoilTypeEnum.HYDRONICCOIL,
                _ => IfcCoilTypeEnum.NOTDEFINED,
            };
            // Passes the mapped coil kind with the same Null-or-Value flag logic as the other
            // kinds. Name and tag again use the compact conversion.
            return new IfcCoilType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), new Entry<IfcCoilTypeEnum>(predefinedTypeEnum == IfcCoilTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum));
        }

        /// <summary>
        /// Creates a condenser type. Several of its enum names share prefixes, which matters for
        /// the mapping below.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1CondenserType(Obtevia.QGuid guid, ExportContext ctx) {
            // Reads the condenser path. Values stored for chillers or coolers on the same guid are
            // ignored here.
            string predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_CondenserType), out var property) && property.HasValue ? property.Value : null;
            // Matching does not work on prefixes. "WATERCOOLED" maps only to WATERCOOLED, and
            // "WATERCOOLEDSHELLTUBE" only to its own member. A partial string such as
            // "WATERCOOLEDSHELL" matches neither and becomes NOTDEFINED.
            IfcCondenserTypeEnum predefinedTypeEnum = predefinedType switch {
                "WATERCOOLEDSHELLTUBE" => IfcCondenserTypeEnum.WATERCOOLEDSHELLTUBE,
                "WATERCOOLEDSHELLCOIL" => IfcCondenserTypeEnum.WATERCOOLEDSHELLCOIL,
                "WATERCOOLEDTUBEINTUBE" => IfcCondenserTypeEnum.WATERCOOLEDTUBEINTUBE,
                "WATERCOOLEDBRAZEDPLATE" => IfcCondenserTypeEnum.WATERCOOLEDBRAZEDPLATE,
                "AIRCOOLED" => IfcCondenserTypeEnum.AIRCOOLED,
                "EVAPORATIVECOOLED" => IfcCondenserTypeEnum.EVAPORATIVECOOLED,
                "USERDEFINED" => IfcCondenserTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcCondenserTypeEnum.NOTDEFINED,
                "WATERCOOLED" => IfcCondenserTypeEnum.WATERCOOLED,
                _ => IfcCondenserTypeEnum.NOTDEFINED,
            };
            // Builds the condenser entity. The predefined kind is the last constructor argument,
            // after the element type string.
            return new IfcCondenserType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), new Entry<IfcCondenserTypeEnum>(predefinedTypeEnum == IfcCondenserTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum));
        }

        /// <summary>
        /// Creates a cooled beam type using the same lookup, mapping and construction steps as the
        /// other kinds.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1CooledBeamType(Obtevia.QGuid guid, ExportContext ctx) {
            // Uses the cooled-beam-specific path. A missing or valueless entry yields null and
            // then NOTDEFINED.
            string predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_CooledBeamType), out var property) && property.HasValue ? property.Value : null;
            // Only the exact texts "ACTIVE" and "PASSIVE" select a physical kind. "Active" or
            // "ACTIVE " with a trailing space fall back to NOTDEFINED.
            IfcCooledBeamTypeEnum predefinedTypeEnum = predefinedType switch {
                "ACTIVE" => IfcCooledBeamTypeEnum.ACTIVE,
                "PASSIVE" => IfcCooledBeamTypeEnum.PASSIVE,
                "USERDEFINED" => IfcCooledBeamTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcCooledBeamTypeEnum.NOTDEFINED,
                _ => IfcCooledBeamTypeEnum.NOTDEFINED,
            };
            // Entry flag and value follow the mapped enum. With no stored text, the result is a
            // Value entry holding NOTDEFINED.
            return new IfcCooledBeamType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), new Entry<IfcCooledBeamTypeEnum>(predefinedTypeEnum == IfcCooledBeamTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum));
        }

        /// <summary>
        /// Creates a cooling tower type. Like every method here, it returns the new entity without
        /// registering it anywhere itself.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1CoolingTowerType(Obtevia.QGuid guid, ExportContext ctx) {
            // Reads the cooling tower path, keyed by this guid.
            string predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_CoolingTowerType), out var property) && property.HasValue ? property.Value : null;
            // Both mechanical draft kinds need their full names. "MECHANICAL" alone matches no arm
            // and exports NOTDEFINED.
            IfcCoolingTowerTypeEnum predefinedTypeEnum = predefinedType switch {
                "NATURALDRAFT" => IfcCoolingTowerTypeEnum.NATURALDRAFT,
                "MECHANICALINDUCEDDRAFT" => IfcCoolingTowerTypeEnum.MECHANICALINDUCEDDRAFT,
                "MECHANICALFORCEDDRAFT" => IfcCoolingTowerTypeEnum.MECHANICALFORCEDDRAFT,
                "USERDEFINED" => IfcCoolingTowerTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcCoolingTowerTypeEnum.NOTDEFINED,
                _ => IfcCoolingTowerTypeEnum.NOTDEFINED,
            };
            // Hands the mapped tower kind to the constructor together with the shared context
            // values for this guid.
            return new IfcCoolingTowerType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), new Entry<IfcCoolingTowerTypeEnum>(predefinedTypeEnum == IfcCoolingTowerTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum));
        }

        /// <summary>
        /// Creates an electric generator type. Its enum lists the generic members first and the
        /// specific kinds after them.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1ElectricGeneratorType(Obtevia.QGuid guid, ExportContext ctx) {
            // Reads the generator-specific path. Null or absent text leads to NOTDEFINED.
            string predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_ElectricGeneratorType), out var property) && property.HasValue ? property.Value : null;
            // CHP, ENGINEGENERATOR and STANDALONE come after the generic arms, and order makes no
            // difference among constant patterns. "chp" in lower case still exports NOTDEFINED.
            IfcElectricGeneratorTypeEnum predefinedTypeEnum = predefinedType switch {
                "USERDEFINED" => IfcElectricGeneratorTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcElectricGeneratorTypeEnum.NOTDEFINED,
                "CHP" => IfcElectricGeneratorTypeEnum.CHP,
                "ENGINEGENERATOR" => IfcElectricGeneratorTypeEnum.ENGINEGENERATOR,
                "STANDALONE" => IfcElectricGeneratorTypeEnum.STANDALONE,
                _ => IfcElectricGeneratorTypeEnum.NOTDEFINED,
            };
            // Builds the generator entity with the same argument order as every sibling. The enum
            // type in Entry must match the entity's own enum type.
            return new IfcElectricGeneratorType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), new Entry<IfcElectricGeneratorTypeEnum>(predefinedTypeEnum == IfcElectricGeneratorTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum));
        }

        /// <summary>
        /// Creates an electric motor type.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1ElectricMotorType(Obtevia.QGuid guid, ExportContext ctx) {
            // Uses the motor-specific path id for the lookup.
            string predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_ElectricMotorType), out var property) && property.HasValue ? property.Value : null;
            // Short codes match only as written. "DC" gives DC, while "D.C." or "dc" give
            // NOTDEFINED. "SYNCHRONOUS" and "RELUCTANCESYNCHRONOUS" are separate arms, and neither
            // string matches the other.
            IfcElectricMotorTypeEnum predefinedTypeEnum = predefinedType switch {
                "DC" => IfcElectricMotorTypeEnum.DC,
                "INDUCTION" => IfcElectricMotorTypeEnum.INDUCTION,
                "POLYPHASE" => IfcElectricMotorTypeEnum.POLYPHASE,
                "RELUCTANCESYNCHRONOUS" => IfcElectricMotorTypeEnum.RELUCTANCESYNCHRONOUS,
                "SYNCHRONOUS" => IfcElectricMotorTypeEnum.SYNCHRONOUS,
                "USERDEFINED" => IfcElectricMotorTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcElectricMotorTypeEnum.NOTDEFINED,
                _ => IfcElectricMotorTypeEnum.NOTDEFINED,
            };
            // Passes the motor kind as the final argument with a Value flag, because the mapping
            // cannot produce NULL.
            return new IfcElectricMotorType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), new Entry<IfcElectricMotorTypeEnum>(predefinedTypeEnum == IfcElectricMotorTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum));
        }

        /// <summary>
        /// Creates an engine type, following the same three steps as the other exports.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1EngineType(Obtevia.QGuid guid, ExportContext ctx) {
            // Reads the engine path. A value stored under the generator path for the same guid is
            // not consulted.
            string predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_EngineType), out var property) && property.HasValue ? property.Value : null;
            // Either combustion kind needs its exact name. "COMBUSTION" or "INTERNAL" reach the
            // discard and export NOTDEFINED.
            IfcEngineTypeEnum predefinedTypeEnum = predefinedType switch {
                "EXTERNALCOMBUSTION" => IfcEngineTypeEnum.EXTERNALCOMBUSTION,
                "INTERNALCOMBUSTION" => IfcEngineTypeEnum.INTERNALCOMBUSTION,
                "USERDEFINED" => IfcEngineTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcEngineTypeEnum.NOTDEFINED,
                _ => IfcEngineTypeEnum.NOTDEFINED,
            };
            // Builds the engine entity from the mapped kind and the shared per-guid context
            // values.
            return new IfcEngineType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), new Entry<IfcEngineTypeEnum>(predefinedTypeEnum == IfcEngineTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum));
        }

        /// <summary>
        /// Creates an evaporative cooler type. It has the longest enum names in this group.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1EvaporativeCoolerType(Obtevia.QGuid guid, ExportContext ctx) {
            // Uses the evaporative cooler path, which is distinct from the evaporator path used by
            // the next method.
            string predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_EvaporativeCoolerType), out var property) && property.HasValue ? property.Value : null;
            // Every name must be spelled out in full. A shortened or reworded string, such as
            // "DIRECTEVAPORATIVEAIRCOOLER", matches no arm and exports NOTDEFINED.
            // "INDIRECTDIRECTCOMBINATION" is its own member and does not imply either the direct
            // or the indirect kinds.
            IfcEvaporativeCoolerTypeEnum predefinedTypeEnum = predefinedType switch {
                "DIRECTEVAPORATIVERANDOMMEDIAAIRCOOLER" => IfcEvaporativeCoolerTypeEnum.DIRECTEVAPORATIVERANDOMMEDIAAIRCOOLER,
                "DIRECTEVAPORATIVERIGIDMEDIAAIRCOOLER" => IfcEvaporativeCoolerTypeEnum.DIRECTEVAPORATIVERIGIDMEDIAAIRCOOLER,
                "DIRECTEVAPORATIVESLINGERSPACKAGEDAIRCOOLER" => IfcEvaporativeCoolerTypeEnum.DIRECTEVAPORATIVESLINGERSPACKAGEDAIRCOOLER,
                "DIRECTEVAPORATIVEPACKAGEDROTARYAIRCOOLER" => IfcEvaporativeCoolerTypeEnum.DIRECTEVAPORATIVEPACKAGEDROTARYAIRCOOLER,
                "DIRECTEVAPORATIVEAIRWASHER" => IfcEvaporativeCoolerTypeEnum.DIRECTEVAPORATIVEAIRWASHER,
                "INDIRECTEVAPORATIVEPACKAGEAIRCOOLER" => IfcEvaporativeCoolerTypeEnum.INDIRECTEVAPORATIVEPACKAGEAIRCOOLER,
                "INDIRECTEVAPORATIVEWETCOIL" => IfcEvaporativeCoolerTypeEnum.INDIRECTEVAPORATIVEWETCOIL,
                "INDIRECTEVAPORATIVECOOLINGTOWERORCOILCOOLER" => IfcEvaporativeCoolerTypeEnum.INDIRECTEVAPORATIVECOOLINGTOWERORCOILCOOLER,
                "INDIRECTDIRECTCOMBINATION" => IfcEvaporativeCoolerTypeEnum.INDIRECTDIRECTCOMBINATION,
                "USERDEFINED" => IfcEvaporativeCoolerTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcEvaporativeCoolerTypeEnum.NOTDEFINED,
                _ => IfcEvaporativeCoolerTypeEnum.NOTDEFINED,
            };
            // Builds the cooler entity. Like the siblings, it relies on the constructor's
            // positional order described in the boiler export.
            return new IfcEvaporativeCoolerType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), new Entry<IfcEvaporativeCoolerTypeEnum>(predefinedTypeEnum == IfcEvaporativeCoolerTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum));
        }

        /// <summary>
        /// Creates an evaporator type. Despite the similar name, it is a different kind from the
        /// evaporative cooler.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1EvaporatorType(Obtevia.QGuid guid, ExportContext ctx) {
            // Reads the evaporator-specific path. Text stored under the evaporative cooler path
            // has no effect here.
            string predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_EvaporatorType), out var property) && property.HasValue ? property.Value : null;
            // DIRECTEXPANSION is the only string that gives DIRECTEXPANSION. It sits after
            // NOTDEFINED without changing the result. Longer names such as
            // "DIRECTEXPANSIONTUBEINTUBE" map only to their own members, because matching uses
            // whole strings.
            IfcEvaporatorTypeEnum predefinedTypeEnum = predefinedType switch {
                "DIRECTEXPANSIONSHELLANDTUBE" => IfcEvaporatorTypeEnum.DIRECTEXPANSIONSHELLANDTUBE,
                "DIRECTEXPANSIONTUBEINTUBE" => IfcEvaporatorTypeEnum.DIRECTEXPANSIONTUBEINTUBE,
                "DIRECTEXPANSIONBRAZEDPLATE" => IfcEvaporatorTypeEnum.DIRECTEXPANSIONBRAZEDPLATE,
                "FLOODEDSHELLANDTUBE" => IfcEvaporatorTypeEnum.FLOODEDSHELLANDTUBE,
                "SHELLANDCOIL" => IfcEvaporatorTypeEnum.SHELLANDCOIL,
                "USERDEFINED" => IfcEvaporatorTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcEvaporatorTypeEnum.NOTDEFINED,
                "DIRECTEXPANSION" => IfcEvaporatorTypeEnum.DIRECTEXPANSION,
                _ => IfcEvaporatorTypeEnum.NOTDEFINED,
            };
            // Builds the evaporator entity as the last of this group's exports, in the same way as
            // the others.
            return new IfcEvaporatorType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), new Entry<IfcEvaporatorTypeEnum>(predefinedTypeEnum == IfcEvaporatorTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum));
        }
    }
}
