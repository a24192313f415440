/*
 * Converts stored type objects, identified by a QGuid and read through an ExportContext, into IFC4
 * type entities. It covers element assemblies, building element parts, discrete accessories,
 * fasteners, impact protection devices, mechanical fasteners and reinforcing bars. Each method
 * reads a predefined-type string from ctx.Properties.StringProperties and maps it onto an IFC4
 * enum through a chain of exact string comparisons. Names the enum lacks fall back to USERDEFINED
 * or NOTDEFINED. Every method except the fastener one writes a generated "Ifc4x3.<Entity>.<name>"
 * label into ElementType when the result is USERDEFINED, the stored string was not literally
 * "USERDEFINED" and no ElementType is stored. All methods then build the entity in ctx.Database,
 * filling the shared attributes from the same context helpers in the same positional order.
 */
using NotIfc;
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;

namespace NotIfc.Ifc4

{
    public static partial class MicroIfcConversion
    {

        /// <summary>
        /// Builds an element assembly type from its stored predefined type. Names
        /// that IFC4 lacks but the later schema has are exported as USERDEFINED, and their original
        /// name is kept in the ElementType label.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1ElementAssemblyType(QGuid guid, ExportContext ctx)
        {
            // Despite its name, classificationNotation holds the stored predefined-type string. It
            // is null when the property is absent or stored without a value, and null matches none
            // of the comparisons below, so it ends at NOTDEFINED.
            var classificationNotation = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_ElementAssemblyType), out var _classificationNotation1) && _classificationNotation1.HasValue ? _classificationNotation1.Value : null;
            // String == is ordinal and case-sensitive, so "arch" falls through to NOTDEFINED. The
            // first eleven names map to themselves, and the nineteen from ABUTMENT to TURNOUTPANEL
            // collapse to USERDEFINED. For example, "PIER" becomes USERDEFINED and later yields a
            // label. Any unlisted string becomes NOTDEFINED and gets no label.
            var elementAssemblyType =
                classificationNotation == "ACCESSORY_ASSEMBLY" ? IfcElementAssemblyTypeEnum.ACCESSORY_ASSEMBLY :
                classificationNotation == "ARCH" ? IfcElementAssemblyTypeEnum.ARCH :
                classificationNotation == "BEAM_GRID" ? IfcElementAssemblyTypeEnum.BEAM_GRID :
                classificationNotation == "BRACED_FRAME" ? IfcElementAssemblyTypeEnum.BRACED_FRAME :
                classificationNotation == "GIRDER" ? IfcElementAssemblyTypeEnum.GIRDER :
                classificationNotation == "REINFORCEMENT_UNIT" ? IfcElementAssemblyTypeEnum.REINFORCEMENT_UNIT :
                classificationNotation == "RIGID_FRAME" ? IfcElementAssemblyTypeEnum.RIGID_FRAME :
                classificationNotation == "SLAB_FIELD" ? IfcElementAssemblyTypeEnum.SLAB_FIELD :
                classificationNotation == "TRUSS" ? IfcElementAssemblyTypeEnum.TRUSS :
                classificationNotation == "USERDEFINED" ? IfcElementAssemblyTypeEnum.USERDEFINED :
                classificationNotation == "NOTDEFINED" ? IfcElementAssemblyTypeEnum.NOTDEFINED :
                classificationNotation == "ABUTMENT" ? IfcElementAssemblyTypeEnum.USERDEFINED :
                classificationNotation == "CROSS_BRACING" ? IfcElementAssemblyTypeEnum.USERDEFINED :
                classificationNotation == "DECK" ? IfcElementAssemblyTypeEnum.USERDEFINED :
                classificationNotation == "DILATATIONPANEL" ? IfcElementAssemblyTypeEnum.USERDEFINED :
                classificationNotation == "ENTRANCEWORKS" ? IfcElementAssemblyTypeEnum.USERDEFINED :
                classificationNotation == "GRID" ? IfcElementAssemblyTypeEnum.USERDEFINED :
                classificationNotation == "MAST" ? IfcElementAssemblyTypeEnum.USERDEFINED :
                classificationNotation == "PIER" ? IfcElementAssemblyTypeEnum.USERDEFINED :
                classificationNotation == "PYLON" ? IfcElementAssemblyTypeEnum.USERDEFINED :
                classificationNotation == "RAIL_MECHANICAL_EQUIPMENT_ASSEMBLY" ? IfcElementAssemblyTypeEnum.USERDEFINED :
                classificationNotation == "SHELTER" ? IfcElementAssemblyTypeEnum.USERDEFINED :
                classificationNotation == "SIGNALASSEMBLY" ? IfcElementAssemblyTypeEnum.USERDEFINED :
                classificationNotation == "SUMPBUSTER" ? IfcElementAssemblyTypeEnum.USERDEFINED :
                classificationNotation == "SUPPORTINGASSEMBLY" ? IfcElementAssemblyTypeEnum.USERDEFINED :
                classificationNotation == "SUSPENSIONASSEMBLY" ? IfcElementAssemblyTypeEnum.USERDEFINED :
                classificationNotation == "TRACKPANEL" ? IfcElementAssemblyTypeEnum.USERDEFINED :
                classificationNotation == "TRACTION_SWITCHING_ASSEMBLY" ? IfcElementAssemblyTypeEnum.USERDEFINED :
                classificationNotation == "TRAFFIC_CALMING_DEVICE" ? IfcElementAssemblyTypeEnum.USERDEFINED :
                classificationNotation == "TURNOUTPANEL" ? IfcElementAssemblyTypeEnum.USERDEFINED :
                IfcElementAssemblyTypeEnum.NOTDEFINED;
            // Despite its name, predefinedType is the stored ElementType text, not the enum. It is
            // what the entity's ElementType attribute receives, and it is null if the property is
            // absent or valueless.
            var predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var _predefinedType) && _predefinedType.HasValue ? _predefinedType.Value : null;
            // The label is generated only for collapsed names. A literal "USERDEFINED" keeps
            // whatever ElementType is stored, even none. An ElementType that is already stored
            // takes priority over the generated one and is never overwritten.
            if (elementAssemblyType == IfcElementAssemblyTypeEnum.USERDEFINED && classificationNotation != "USERDEFINED" && predefinedType == null)
            {
                // For "DECK" this gives "Ifc4x3.IfcElementAssemblyType.DECK".
                // classificationNotation cannot be null here, because null maps to NOTDEFINED and
                // fails the first test.
                predefinedType = $"Ifc4x3.IfcElementAssemblyType.{classificationNotation}";
            }

            // The arguments are positional: database, id, guid, owner history, Name, Description,
            // ApplicableOccurrence, property sets, representation maps, Tag, ElementType,
            // predefined type. Name and Tag go through the compact string helper, while
            // Description and ApplicableOccurrence use the plain one. A non-null label is spawned
            // as a new ObteviaString in ctx.Database and referenced by its IfcId. Otherwise
            // ElementType is a Null entry holding IfcId.Null. The enum is written as a Null entry
            // whenever its numeric value is zero.
            return new IfcElementAssemblyType(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                predefinedType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, predefinedType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                new Entry<IfcElementAssemblyTypeEnum>(((byte)elementAssemblyType == (byte)0) ? DataEntry.Null : DataEntry.Value, elementAssemblyType)
                );
        }
        
        /// <summary>
        /// Builds a building element part type from its stored predefined type.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1BuildingElementPartType(QGuid guid, ExportContext ctx)
        {
            // This is the same lookup as above, keyed on PredefinedType_BuildingElementPartType.
            // An absent or valueless property leaves null, which ends at NOTDEFINED.
            var classificationNotation = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_BuildingElementPartType), out var _classificationNotation1) && _classificationNotation1.HasValue ? _classificationNotation1.Value : null;
            // INSULATION, PRECASTPANEL, USERDEFINED and NOTDEFINED map to themselves. APRON,
            // ARMOURUNIT and SAFETYCAGE collapse to USERDEFINED. Anything else, including null or
            // a lower-case spelling, gives NOTDEFINED with no label.
            var buildingElementPartType =
                classificationNotation == "INSULATION" ? IfcBuildingElementPartTypeEnum.INSULATION :
                classificationNotation == "PRECASTPANEL" ? IfcBuildingElementPartTypeEnum.PRECASTPANEL :
                classificationNotation == "USERDEFINED" ? IfcBuildingElementPartTypeEnum.USERDEFINED :
                classificationNotation == "NOTDEFINED" ? IfcBuildingElementPartTypeEnum.NOTDEFINED :
                classificationNotation == "APRON" ? IfcBuildingElementPartTypeEnum.USERDEFINED :
                classificationNotation == "ARMOURUNIT" ? IfcBuildingElementPartTypeEnum.USERDEFINED :
                classificationNotation == "SAFETYCAGE" ? IfcBuildingElementPartTypeEnum.USERDEFINED :
                IfcBuildingElementPartTypeEnum.NOTDEFINED;
            // Holds the stored ElementType text, which takes priority over any generated label
            // below.
            var predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var _predefinedType) && _predefinedType.HasValue ? _predefinedType.Value : null;
            // Only the three collapsed names reach the body, and only when no ElementType is
            // stored for this guid.
            if (buildingElementPartType == IfcBuildingElementPartTypeEnum.USERDEFINED && classificationNotation != "USERDEFINED" && predefinedType == null)
            {
                // For "APRON" this gives "Ifc4x3.IfcBuildingElementPartType.APRON", so the
                // later-schema name survives in the exported ElementType.
                predefinedType = $"Ifc4x3.IfcBuildingElementPartType.{classificationNotation}";
            }

            // Uses the same positional sequence as the element assembly type. The label, when
            // present, becomes a new string in ctx.Database. The enum entry is null only when its
            // numeric value is zero.
            return new IfcBuildingElementPartType(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                predefinedType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, predefinedType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                new Entry<IfcBuildingElementPartTypeEnum>(((byte)buildingElementPartType == (byte)0) ? DataEntry.Null : DataEntry.Value, buildingElementPartType)
                );
        }
        
        /// <summary>
        /// Builds a discrete accessory type from its stored predefined type.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1DiscreteAccessoryType(QGuid guid, ExportContext ctx)
        {
            // The lookup is keyed on PredefinedType_DiscreteAccessoryType. A missing or valueless
            // property leaves null, which falls to NOTDEFINED.
            var classificationNotation = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_DiscreteAccessoryType), out var _classificationNotation1) && _classificationNotation1.HasValue ? _classificationNotation1.Value : null;
            // NOTDEFINED, ANCHORPLATE, BRACKET, SHOE and USERDEFINED map to themselves. The
            // eighteen names from BIRDPROTECTION to TENSIONINGEQUIPMENT all collapse to
            // USERDEFINED. Any other string becomes NOTDEFINED.
            var discreteAccessoryType =
                classificationNotation == "NOTDEFINED" ? IfcDiscreteAccessoryTypeEnum.NOTDEFINED :
                classificationNotation == "ANCHORPLATE" ? IfcDiscreteAccessoryTypeEnum.ANCHORPLATE :
                classificationNotation == "BRACKET" ? IfcDiscreteAccessoryTypeEnum.BRACKET :
                classificationNotation == "SHOE" ? IfcDiscreteAccessoryTypeEnum.SHOE :
                classificationNotation == "USERDEFINED" ? IfcDiscreteAccessoryTypeEnum.USERDEFINED :
                classificationNotation == "BIRDPROTECTION" ? IfcDiscreteAccessoryTypeEnum.USERDEFINED :
                classificationNotation == "CABLEARRANGER" ? IfcDiscreteAccessoryTypeEnum.USERDEFINED :
                classificationNotation == "ELASTIC_CUSHION" ? IfcDiscreteAccessoryTypeEnum.USERDEFINED :
                classificationNotation == "EXPANSION_JOINT_DEVICE" ? IfcDiscreteAccessoryTypeEnum.USERDEFINED :
                classificationNotation == "FILLER" ? IfcDiscreteAccessoryTypeEnum.USERDEFINED :
                classificationNotation == "FLASHING" ? IfcDiscreteAccessoryTypeEnum.USERDEFINED :
                classificationNotation == "INSULATOR" ? IfcDiscreteAccessoryTypeEnum.USERDEFINED :
                classificationNotation == "LOCK" ? IfcDiscreteAccessoryTypeEnum.USERDEFINED :
                classificationNotation == "PANEL_STRENGTHENING" ? IfcDiscreteAccessoryTypeEnum.USERDEFINED :
                classificationNotation == "POINTMACHINEMOUNTINGDEVICE" ? IfcDiscreteAccessoryTypeEnum.USERDEFINED :
                classificationNotation == "POINT_MACHINE_LOCKING_DEVICE" ? IfcDiscreteAccessoryTypeEnum.USERDEFINED :
                classificationNotation == "RAILBRACE" ? IfcDiscreteAccessoryTypeEnum.USERDEFINED :
                classificationNotation == "RAILPAD" ? IfcDiscreteAccessoryTypeEnum.USERDEFINED :
                classificationNotation == "RAIL_LUBRICATION" ? IfcDiscreteAccessoryTypeEnum.USERDEFINED :
                classificationNotation == "RAIL_MECHANICAL_EQUIPMENT" ? IfcDiscreteAccessoryTypeEnum.USERDEFINED :
                classificationNotation == "SLIDINGCHAIR" ? IfcDiscreteAccessoryTypeEnum.USERDEFINED :
                classificationNotation == "SOUNDABSORPTION" ? IfcDiscreteAccessoryTypeEnum.USERDEFINED :
                classificationNotation == "TENSIONINGEQUIPMENT" ? IfcDiscreteAccessoryTypeEnum.USERDEFINED :
                IfcDiscreteAccessoryTypeEnum.NOTDEFINED;
            // Holds the stored ElementType text. When present, it is exported unchanged and
            // suppresses the generated label.
            var predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var _predefinedType) && _predefinedType.HasValue ? _predefinedType.Value : null;
            // The body runs only when a collapsed name was read and no ElementType exists. A
            // literal "USERDEFINED" leaves predefinedType as stored.
            if (discreteAccessoryType == IfcDiscreteAccessoryTypeEnum.USERDEFINED && classificationNotation != "USERDEFINED" && predefinedType == null)
            {
                // For "RAILPAD" this gives "Ifc4x3.IfcDiscreteAccessoryType.RAILPAD".
                predefinedType = $"Ifc4x3.IfcDiscreteAccessoryType.{classificationNotation}";
            }

            // Uses the same attribute sequence as the other types. A null predefinedType becomes a
            // Null entry with IfcId.Null rather than an empty string.
            return new IfcDiscreteAccessoryType(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                predefinedType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, predefinedType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                new Entry<IfcDiscreteAccessoryTypeEnum>(((byte)discreteAccessoryType == (byte)0) ? DataEntry.Null : DataEntry.Value, discreteAccessoryType)
                );
        }
        
        /// <summary>
        /// Builds a fastener type from its stored predefined type. Unlike its neighbours,
        /// it has no later-schema names and generates no label.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1FastenerType(QGuid guid, ExportContext ctx)
        {
            // The lookup is keyed on PredefinedType_FastenerType. Absent or valueless gives null,
            // which ends at NOTDEFINED.
            var classificationNotation = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_FastenerType), out var _classificationNotation1) && _classificationNotation1.HasValue ? _classificationNotation1.Value : null;
            // Five names map directly and nothing collapses. USERDEFINED therefore arises only
            // from the literal string, and any other text, such as a later-schema name, becomes
            // NOTDEFINED with its text dropped.
            var fastenerType =
                classificationNotation == "NOTDEFINED" ? IfcFastenerTypeEnum.NOTDEFINED :
                classificationNotation == "GLUE" ? IfcFastenerTypeEnum.GLUE :
                classificationNotation == "MORTAR" ? IfcFastenerTypeEnum.MORTAR :
                classificationNotation == "WELD" ? IfcFastenerTypeEnum.WELD :
                classificationNotation == "USERDEFINED" ? IfcFastenerTypeEnum.USERDEFINED :
                IfcFastenerTypeEnum.NOTDEFINED;

            // No label is generated here, so ElementType is taken straight from the stored
            // property through StringPropertyToObteviaString instead of the Spawn path. The enum
            // is still written as null when its numeric value is zero.
            return new IfcFastenerType(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
                new Entry<IfcFastenerTypeEnum>(((byte)fastenerType == (byte)0) ? DataEntry.Null : DataEntry.Value, fastenerType)
                );
        }
        
        /// <summary>
        /// Exports an impact protection device as a building element proxy type, because the target
        /// schema has no dedicated entity for it. The kind is read from its stored predefined type.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1ImpactProtectionDeviceType(QGuid guid, ExportContext ctx)
        {
            // The lookup is keyed on PredefinedType_ImpactProtectionDeviceType. A missing or
            // valueless property leaves null.
            var classificationNotation = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_ImpactProtectionDeviceType), out var _classificationNotation1) && _classificationNotation1.HasValue ? _classificationNotation1.Value : null;
            // Every branch, including the fallback, yields USERDEFINED. The proxy type's enum is
            // therefore USERDEFINED for any stored value, and the stored kind survives only
            // through the generated label.
            var buildingElementProxyType =
                classificationNotation == "BUMPER" ? IfcBuildingElementProxyTypeEnum.USERDEFINED :
                classificationNotation == "CRASHCUSHION" ? IfcBuildingElementProxyTypeEnum.USERDEFINED :
                classificationNotation == "DAMPINGSYSTEM" ? IfcBuildingElementProxyTypeEnum.USERDEFINED :
                classificationNotation == "FENDER" ? IfcBuildingElementProxyTypeEnum.USERDEFINED :
                classificationNotation == "USERDEFINED" ? IfcBuildingElementProxyTypeEnum.USERDEFINED :
                classificationNotation == "NOTDEFINED" ? IfcBuildingElementProxyTypeEnum.USERDEFINED :
                IfcBuildingElementProxyTypeEnum.USERDEFINED;
            // Holds the stored ElementType text. If present, it is used as is and no label is
            // generated.
            var predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var _predefinedType) && _predefinedType.HasValue ? _predefinedType.Value : null;
            // Because the enum is always USERDEFINED, this test reduces to two conditions: the
            // stored string is not "USERDEFINED" and no ElementType is stored. "NOTDEFINED" and a
            // missing predefined type also pass.
            if (buildingElementProxyType == IfcBuildingElementProxyTypeEnum.USERDEFINED && classificationNotation != "USERDEFINED" && predefinedType == null)
            {
                // For "FENDER" this gives "Ifc4x3.IfcImpactProtectionDeviceType.FENDER", which
                // names the later-schema entity rather than the proxy type. A null
                // classificationNotation interpolates as empty text, so the label then ends with
                // the dot.
                predefinedType = $"Ifc4x3.IfcImpactProtectionDeviceType.{classificationNotation}";
            }

            // Built as an IfcBuildingElementProxyType with the same positional attribute sequence
            // as the other types. The zero-value check on the enum still decides whether
            // USERDEFINED is written as a value.
            return new IfcBuildingElementProxyType(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                predefinedType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, predefinedType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                new Entry<IfcBuildingElementProxyTypeEnum>(((byte)buildingElementProxyType == (byte)0) ? DataEntry.Null : DataEntry.Value, buildingElementProxyType)
                );
        }
        
        /// <summary>
        /// Builds a mechanical fastener type from its stored predefined type; nominal diameter and
        /// length are exported as well.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1MechanicalFastenerType(QGuid guid, ExportContext ctx)
        {
            // The lookup is keyed on PredefinedType_MechanicalFastenerType. A missing or valueless
            // property leaves null, which maps to NOTDEFINED.
            var classificationNotation = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_MechanicalFastenerType), out var _classificationNotation1) && _classificationNotation1.HasValue ? _classificationNotation1.Value : null;
            // Twelve IFC4 names from NOTDEFINED to USERDEFINED map to themselves. CHAIN, COUPLER,
            // RAILFASTENING, RAILJOINT and ROPE collapse to USERDEFINED. Unlisted or differently
            // cased strings become NOTDEFINED.
            var mechanicalFastenerType =
                classificationNotation == "NOTDEFINED" ? IfcMechanicalFastenerTypeEnum.NOTDEFINED :
                classificationNotation == "ANCHORBOLT" ? IfcMechanicalFastenerTypeEnum.ANCHORBOLT :
                classificationNotation == "BOLT" ? IfcMechanicalFastenerTypeEnum.BOLT :
                classificationNotation == "DOWEL" ? IfcMechanicalFastenerTypeEnum.DOWEL :
                classificationNotation == "NAIL" ? IfcMechanicalFastenerTypeEnum.NAIL :
                classificationNotation == "NAILPLATE" ? IfcMechanicalFastenerTypeEnum.NAILPLATE :
                classificationNotation == "RIVET" ? IfcMechanicalFastenerTypeEnum.RIVET :
                classificationNotation == "SCREW" ? IfcMechanicalFastenerTypeEnum.SCREW :
                classificationNotation == "SHEARCONNECTOR" ? IfcMechanicalFastenerTypeEnum.SHEARCONNECTOR :
                classificationNotation == "STAPLE" ? IfcMechanicalFastenerTypeEnum.STAPLE :
                classificationNotation == "STUDSHEARCONNECTOR" ? IfcMechanicalFastenerTypeEnum.STUDSHEARCONNECTOR :
                classificationNotation == "USERDEFINED" ? IfcMechanicalFastenerTypeEnum.USERDEFINED :
                classificationNotation == "CHAIN" ? IfcMechanicalFastenerTypeEnum.USERDEFINED :
                classificationNotation == "COUPLER" ? IfcMechanicalFastenerTypeEnum.USERDEFINED :
                classificationNotation == "RAILFASTENING" ? IfcMechanicalFastenerTypeEnum.USERDEFINED :
                classificationNotation == "RAILJOINT" ? IfcMechanicalFastenerTypeEnum.USERDEFINED :
                classificationNotation == "ROPE" ? IfcMechanicalFastenerTypeEnum.USERDEFINED :
                IfcMechanicalFastenerTypeEnum.NOTDEFINED;
            // Holds the stored ElementType text, which is kept in preference to any generated
            // label.
            var predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var _predefinedType) && _predefinedType.HasValue ? _predefinedType.Value : null;
            // Only the five collapsed names with no stored ElementType reach the label step.
            if (mechanicalFastenerType == IfcMechanicalFastenerTypeEnum.USERDEFINED && classificationNotation != "USERDEFINED" && predefinedType == null)
            {
                // For "ROPE" this gives "Ifc4x3.IfcMechanicalFastenerType.ROPE".
                predefinedType = $"Ifc4x3.IfcMechanicalFastenerType.{classificationNotation}";
            }

            // Same leading arguments as the other types. After the predefined type,
            // NominalDiameter and NominalLength are appended as doubles converted by
            // DoublePropertyToDefaultUnits.
            return new IfcMechanicalFastenerType(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                predefinedType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, predefinedType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                new Entry<IfcMechanicalFastenerTypeEnum>(((byte)mechanicalFastenerType == (byte)0) ? DataEntry.Null : DataEntry.Value, mechanicalFastenerType),
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.NominalDiameter)),
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.NominalLength))
                );
        }
        
        /// <summary>
        /// Builds a reinforcing bar type. After the shared attributes, ElementType and predefined
        /// type, it appends nominal diameter, cross-section area and bar length through the
        /// unit-converting double helper. It then adds the bar surface enum, the bending shape code
        /// as a string and the bending parameters list.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1ReinforcingBarType(QGuid guid, ExportContext ctx)
        {
            // The bar role comes from the stored predefined type. Only "SPACEBAR" is a later-schema name
            // that collapses to USERDEFINED.
            var classificationNotation = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_ReinforcingBarType), out var _classificationNotation1) && _classificationNotation1.HasValue ? _classificationNotation1.Value : null;
            // ANCHORING through NOTDEFINED, ten names in all, map to themselves. Any unlisted
            // string, including null, becomes NOTDEFINED with no label.
            var reinforcingBarType =
                classificationNotation == "ANCHORING" ? IfcReinforcingBarTypeEnum.ANCHORING :
                classificationNotation == "EDGE" ? IfcReinforcingBarTypeEnum.EDGE :
                classificationNotation == "LIGATURE" ? IfcReinforcingBarTypeEnum.LIGATURE :
                classificationNotation == "MAIN" ? IfcReinforcingBarTypeEnum.MAIN :
                classificationNotation == "PUNCHING" ? IfcReinforcingBarTypeEnum.PUNCHING :
                classificationNotation == "RING" ? IfcReinforcingBarTypeEnum.RING :
                classificationNotation == "SHEAR" ? IfcReinforcingBarTypeEnum.SHEAR :
                classificationNotation == "STUD" ? IfcReinforcingBarTypeEnum.STUD :
                classificationNotation == "USERDEFINED" ? IfcReinforcingBarTypeEnum.USERDEFINED :
                classificationNotation == "NOTDEFINED" ? IfcReinforcingBarTypeEnum.NOTDEFINED :
                classificationNotation == "SPACEBAR" ? IfcReinforcingBarTypeEnum.USERDEFINED :
                IfcReinforcingBarTypeEnum.NOTDEFINED;
            // Holds the stored ElementType text. A stored value blocks the generated label and is
            // exported as is.
            var predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var _predefinedType) && _predefinedType.HasValue ? _predefinedType.Value : null;
            // In practice only "SPACEBAR" with no stored ElementType satisfies all three
            // conditions.
            if (reinforcingBarType == IfcReinforcingBarTypeEnum.USERDEFINED && classificationNotation != "USERDEFINED" && predefinedType == null)
            {
                // For "SPACEBAR" this gives "Ifc4x3.IfcReinforcingBarType.SPACEBAR".
                predefinedType = $"Ifc4x3.IfcReinforcingBarType.{classificationNotation}";
            }
            // The surface finish is read from the stored BarSurface.
            var surfaceConfiguration = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.BarSurface), out var _surfaceConfiguration1) && _surfaceConfiguration1.HasValue ? _surfaceConfiguration1.Value : null;
            // Only the exact strings "PLAIN" and "TEXTURED" give a surface value. Anything else,
            // including a missing property, maps to the member named NULL, which is written as a
            // Null entry provided its numeric value is zero.
            var reinforcingBarSurface =
                surfaceConfiguration == "PLAIN" ? IfcReinforcingBarSurfaceEnum.PLAIN :
                surfaceConfiguration == "TEXTURED" ? IfcReinforcingBarSurfaceEnum.TEXTURED :
                IfcReinforcingBarSurfaceEnum.NULL;

            // The arguments are positional, so the six trailing ones must stay in this order:
            // diameter, area, length, surface, bending shape code, then bending parameters. The
            // parameters are read as a select list and converted by SelectListToArray.
            return new IfcReinforcingBarType(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                predefinedType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, predefinedType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                new Entry<IfcReinforcingBarTypeEnum>(((byte)reinforcingBarType == (byte)0) ? DataEntry.Null : DataEntry.Value, reinforcingBarType),
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.NominalDiameter)),
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.CrossSectionArea)),
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.BarLength)),
                new Entry<IfcReinforcingBarSurfaceEnum>(((byte)reinforcingBarSurface == (byte)0) ? DataEntry.Null : DataEntry.Value, reinforcingBarSurface),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.BendingShapeCode)),
                ctx.SelectListToArray(guid, new FullPropertyPathId(EntityPropertyPathEnum.BendingParameters))
                );
        }
    }
}
