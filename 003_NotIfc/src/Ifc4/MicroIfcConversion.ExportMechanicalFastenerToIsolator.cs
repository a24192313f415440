/*
 * Builds IFC4 entities for fasteners, reinforcement, tendons, signs and vibration-related elements
 * from the properties stored for one object, identified by guid. Each method reads a
 * predefined-type string and maps it to an enum with a switch. Unknown, missing and NOTDEFINED
 * values become the enum's NULL member, which is written as a null entry. Values with no
 * counterpart become USERDEFINED, and when no ObjectType is stored, a label made of a fixed prefix
 * and the original value keeps the subtype. Common attributes and numeric values come from
 * ExportContext helpers and are passed positionally to each entity constructor.
 */
using System;
using System.Linq;
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
namespace NotIfc.Ifc4
{
    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Reads the fastener's predefined type, ObjectType, nominal diameter and nominal length
        /// for guid from ctx, and passes them with the common attributes to the
        /// IfcMechanicalFastener constructor.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1MechanicalFastener(QGuid guid, ExportContext ctx)
        {
            // Yields null both when no string is stored for guid under this path and when the
            // stored entry has no value; null then reaches the discard arm of the switch below.
            String? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4EntityAdd2Tc1MechanicalFastenerPredefinedType), out var predefinedTypeValue) && predefinedTypeValue.HasValue ? predefinedTypeValue.Value : null;
            // Matching is exact and case-sensitive: "BOLT" maps to BOLT, but "bolt", an empty
            // string or null reach the discard arm and give NULL. NOTDEFINED also maps to NULL, so
            // it is written as a null entry. CHAIN, COUPLER, RAILFASTENING, RAILJOINT and ROPE
            // have no member of their own and fall back to USERDEFINED.
            IfcMechanicalFastenerTypeEnum predefinedType2 = predefinedType switch 
            {
                "NOTDEFINED" => IfcMechanicalFastenerTypeEnum.NULL,
                "ANCHORBOLT" => IfcMechanicalFastenerTypeEnum.ANCHORBOLT,
                "BOLT" => IfcMechanicalFastenerTypeEnum.BOLT,
                "DOWEL" => IfcMechanicalFastenerTypeEnum.DOWEL,
                "NAIL" => IfcMechanicalFastenerTypeEnum.NAIL,
                "NAILPLATE" => IfcMechanicalFastenerTypeEnum.NAILPLATE,
                "RIVET" => IfcMechanicalFastenerTypeEnum.RIVET,
                "SCREW" => IfcMechanicalFastenerTypeEnum.SCREW,
                "SHEARCONNECTOR" => IfcMechanicalFastenerTypeEnum.SHEARCONNECTOR,
                "STAPLE" => IfcMechanicalFastenerTypeEnum.STAPLE,
                "STUDSHEARCONNECTOR" => IfcMechanicalFastenerTypeEnum.STUDSHEARCONNECTOR,
                "USERDEFINED" => IfcMechanicalFastenerTypeEnum.USERDEFINED,
                "CHAIN" => IfcMechanicalFastenerTypeEnum.USERDEFINED,
                "COUPLER" => IfcMechanicalFastenerTypeEnum.USERDEFINED,
                "RAILFASTENING" => IfcMechanicalFastenerTypeEnum.USERDEFINED,
                "RAILJOINT" => IfcMechanicalFastenerTypeEnum.USERDEFINED,
                "ROPE" => IfcMechanicalFastenerTypeEnum.USERDEFINED,
                _ => IfcMechanicalFastenerTypeEnum.NULL
            };
            // ObjectType is read as a raw string rather than through the context's string helpers,
            // because the next step may replace a missing value with a generated label before it
            // becomes an entity.
            String? objectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_ObjectType), out var objectTypeValue) && objectTypeValue.HasValue ? objectTypeValue.Value : null;
            // Only a fallback value such as CHAIN gets a generated label, and only when no
            // ObjectType is stored; an explicit USERDEFINED or a stored ObjectType leaves
            // objectType unchanged. Example: "ROPE" with no ObjectType gives USERDEFINED and
            // objectType "Ifc4x3.IfcMechanicalFastener.ROPE".
            if (  predefinedType2 == IfcMechanicalFastenerTypeEnum.USERDEFINED 
                  && predefinedType != "USERDEFINED" 
                  && objectType == null
              ) objectType = String.Concat("Ifc4x3.IfcMechanicalFastener.", predefinedType);
            // Arguments are positional, so their order must follow the IfcMechanicalFastener
            // constructor. A non-null objectType is spawned as a string in ctx.Database and
            // referenced by its IfcId; otherwise a null entry with IfcId.Null is passed. The
            // predefined type is flagged DataEntry.Null when it is the NULL member, so unknown and
            // NOTDEFINED values come out as absent.
            return new IfcMechanicalFastener(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), objectType != null ? new Entry<IfcId>(DataEntry.Value, (ObteviaString.Spawn(ctx.Database, objectType)).IfcId) : new(DataEntry.Null, IfcId.Null), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_NominalDiameter)), ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_NominalLength)), new Entry<IfcMechanicalFastenerTypeEnum>(predefinedType2 == IfcMechanicalFastenerTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedType2));
        }
        /// <summary>
        /// Builds an IfcReinforcingBar for guid from two enumerations, the bar's predefined type
        /// and its surface configuration, each with its own NULL fallback.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1ReinforcingBar(QGuid guid, ExportContext ctx)
        {
            // A missing entry, or an entry without a value, gives null, which the switch maps to
            // NULL.
            String? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4EntityAdd2Tc1ReinforcingBarPredefinedType), out var predefinedTypeValue) && predefinedTypeValue.HasValue ? predefinedTypeValue.Value : null;
            // ANCHORING has its own member, but SPACEBAR does not and becomes USERDEFINED, which
            // triggers the generated ObjectType below. Unknown strings, null and NOTDEFINED give
            // NULL.
            IfcReinforcingBarTypeEnum predefinedType2 = predefinedType switch 
            {
                "MAIN" => IfcReinforcingBarTypeEnum.MAIN,
                "SHEAR" => IfcReinforcingBarTypeEnum.SHEAR,
                "LIGATURE" => IfcReinforcingBarTypeEnum.LIGATURE,
                "STUD" => IfcReinforcingBarTypeEnum.STUD,
                "PUNCHING" => IfcReinforcingBarTypeEnum.PUNCHING,
                "EDGE" => IfcReinforcingBarTypeEnum.EDGE,
                "RING" => IfcReinforcingBarTypeEnum.RING,
                "USERDEFINED" => IfcReinforcingBarTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcReinforcingBarTypeEnum.NULL,
                "ANCHORING" => IfcReinforcingBarTypeEnum.ANCHORING,
                "SPACEBAR" => IfcReinforcingBarTypeEnum.USERDEFINED,
                _ => IfcReinforcingBarTypeEnum.NULL
            };
            String? objectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_ObjectType), out var objectTypeValue) && objectTypeValue.HasValue ? objectTypeValue.Value : null;
            // Example: "SPACEBAR" with no stored ObjectType yields objectType
            // "Ifc4x3.IfcReinforcingBar.SPACEBAR". A "USERDEFINED" type or an existing ObjectType
            // suppresses the label.
            if (  predefinedType2 == IfcReinforcingBarTypeEnum.USERDEFINED 
                  && predefinedType != "USERDEFINED" 
                  && objectType == null
              ) objectType = String.Concat("Ifc4x3.IfcReinforcingBar.", predefinedType);
            // The surface comes from the BarSurface property rather than from a predefined-type
            // path; a missing value again yields null.
            String? surfaceConfiguration = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.BarSurface), out var surfaceConfigurationValue) && surfaceConfigurationValue.HasValue ? surfaceConfigurationValue.Value : null;
            // Only PLAIN and TEXTURED are recognised; any other value, including null, becomes
            // NULL and is written as a null entry in the constructor call below.
            IfcReinforcingBarSurfaceEnum surfaceConfiguration2 = surfaceConfiguration switch 
            {
                "PLAIN" => IfcReinforcingBarSurfaceEnum.PLAIN,
                "TEXTURED" => IfcReinforcingBarSurfaceEnum.TEXTURED,
                _ => IfcReinforcingBarSurfaceEnum.NULL
            };
            // Steel grade, nominal diameter, cross-section area and bar length are read for guid
            // through the context helpers. The predefined-type and surface entries are each
            // flagged null when their mapped value is the NULL member. Order must match the
            // IfcReinforcingBar constructor.
            return new IfcReinforcingBar(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), objectType != null ? new Entry<IfcId>(DataEntry.Value, (ObteviaString.Spawn(ctx.Database, objectType)).IfcId) : new(DataEntry.Null, IfcId.Null), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_SteelGrade)), ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_NominalDiameter)), ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_CrossSectionArea)), ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_BarLength)), new Entry<IfcReinforcingBarTypeEnum>(predefinedType2 == IfcReinforcingBarTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedType2), new Entry<IfcReinforcingBarSurfaceEnum>(surfaceConfiguration2 == IfcReinforcingBarSurfaceEnum.NULL ? DataEntry.Null : DataEntry.Value, surfaceConfiguration2));
        }
        /// <summary>
        /// Builds an IfcReinforcingMesh for guid with mesh length and width, plus bar diameters,
        /// cross-section areas and spacings in both directions.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1ReinforcingMesh(QGuid guid, ExportContext ctx)
        {
            String? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4EntityAdd2Tc1ReinforcingMeshPredefinedType), out var predefinedTypeValue) && predefinedTypeValue.HasValue ? predefinedTypeValue.Value : null;
            // Only USERDEFINED survives as a value; every other string, including NOTDEFINED and
            // null, gives NULL and so a null predefined-type entry.
            IfcReinforcingMeshTypeEnum predefinedType2 = predefinedType switch 
            {
                "NOTDEFINED" => IfcReinforcingMeshTypeEnum.NULL,
                "USERDEFINED" => IfcReinforcingMeshTypeEnum.USERDEFINED,
                _ => IfcReinforcingMeshTypeEnum.NULL
            };
            // Unlike the fastener and bar, ObjectType is taken through
            // StringPropertyToObteviaString on the ObjectType path, so no label is generated even
            // for USERDEFINED. Longitudinal and transverse values alternate pairwise, and all come
            // from the same helper, so swapping two adjacent arguments would still compile.
            return new IfcReinforcingMesh(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_SteelGrade)), ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_MeshLength)), ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_MeshWidth)), ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_LongitudinalBarNominalDiameter)), ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_TransverseBarNominalDiameter)), ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_LongitudinalBarCrossSectionArea)), ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_TransverseBarCrossSectionArea)), ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_LongitudinalBarSpacing)), ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_TransverseBarSpacing)), new Entry<IfcReinforcingMeshTypeEnum>(predefinedType2 == IfcReinforcingMeshTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedType2));
        }
        /// <summary>
        /// Builds an IfcTendon for guid, including tension force, prestress, friction coefficient,
        /// anchorage slip and minimum curvature radius.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1Tendon(QGuid guid, ExportContext ctx)
        {
            String? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4EntityAdd2Tc1TendonPredefinedType), out var predefinedTypeValue) && predefinedTypeValue.HasValue ? predefinedTypeValue.Value : null;
            // Any string outside STRAND, WIRE, BAR, COATED and USERDEFINED, as well as NOTDEFINED
            // and null, gives NULL.
            IfcTendonTypeEnum predefinedType2 = predefinedType switch 
            {
                "STRAND" => IfcTendonTypeEnum.STRAND,
                "WIRE" => IfcTendonTypeEnum.WIRE,
                "BAR" => IfcTendonTypeEnum.BAR,
                "COATED" => IfcTendonTypeEnum.COATED,
                "USERDEFINED" => IfcTendonTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcTendonTypeEnum.NULL,
                _ => IfcTendonTypeEnum.NULL
            };
            // Here the predefined-type entry comes right after steel grade and before the numeric
            // values, whereas IfcReinforcingBar takes it after them; each constructor fixes its
            // own order. ObjectType is read through the context helper, so no label is generated.
            return new IfcTendon(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_SteelGrade)), new Entry<IfcTendonTypeEnum>(predefinedType2 == IfcTendonTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedType2), ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_NominalDiameter)), ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_CrossSectionArea)), ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4EntityAdd2Tc1TendonTensionForce)), ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4EntityAdd2Tc1TendonPreStress)), ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4EntityAdd2Tc1TendonFrictionCoefficient)), ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4EntityAdd2Tc1TendonAnchorageSlip)), ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4EntityAdd2Tc1TendonMinCurvatureRadius)));
        }
        /// <summary>
        /// Builds an IfcTendonAnchor for guid whose only specific attributes are steel grade and
        /// predefined type.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1TendonAnchor(QGuid guid, ExportContext ctx)
        {
            String? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4EntityAdd2Tc1TendonAnchorPredefinedType), out var predefinedTypeValue) && predefinedTypeValue.HasValue ? predefinedTypeValue.Value : null;
            // COUPLER, FIXED_END and TENSIONING_END map to members of the same name; NOTDEFINED,
            // unknown strings and null give NULL.
            IfcTendonAnchorTypeEnum predefinedType2 = predefinedType switch 
            {
                "NOTDEFINED" => IfcTendonAnchorTypeEnum.NULL,
                "COUPLER" => IfcTendonAnchorTypeEnum.COUPLER,
                "FIXED_END" => IfcTendonAnchorTypeEnum.FIXED_END,
                "TENSIONING_END" => IfcTendonAnchorTypeEnum.TENSIONING_END,
                "USERDEFINED" => IfcTendonAnchorTypeEnum.USERDEFINED,
                _ => IfcTendonAnchorTypeEnum.NULL
            };
            // ObjectType passes straight through the context helper, so a USERDEFINED anchor gets
            // no generated label.
            return new IfcTendonAnchor(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_SteelGrade)), new Entry<IfcTendonAnchorTypeEnum>(predefinedType2 == IfcTendonAnchorTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedType2));
        }
        /// <summary>
        /// Writes the tendon conduit as an IfcBuildingElementProxy, so the conduit's subtype is
        /// carried only by the ObjectType label.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1TendonConduit(QGuid guid, ExportContext ctx)
        {
            String? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4EntityAdd2Tc1TendonConduitPredefinedType), out var predefinedTypeValue) && predefinedTypeValue.HasValue ? predefinedTypeValue.Value : null;
            // Every recognised conduit kind collapses to USERDEFINED on the proxy enum, so the
            // original value survives only through the label built below. NOTDEFINED, unknown
            // strings and null give NULL and no label.
            IfcBuildingElementProxyTypeEnum predefinedType2 = predefinedType switch 
            {
                "COUPLER" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "DIABOLO" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "DUCT" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "GROUTING_DUCT" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "TRUMPET" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcBuildingElementProxyTypeEnum.NULL,
                _ => IfcBuildingElementProxyTypeEnum.NULL
            };
            // Read as a raw string so that the label below can take its place when it is missing.
            String? objectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_ObjectType), out var objectTypeValue) && objectTypeValue.HasValue ? objectTypeValue.Value : null;
            // Example: "GROUTING_DUCT" with no stored ObjectType gives objectType
            // "Ifc4x3.IfcTendonConduit.GROUTING_DUCT" and a USERDEFINED proxy.
            if (  predefinedType2 == IfcBuildingElementProxyTypeEnum.USERDEFINED 
                  && predefinedType != "USERDEFINED" 
                  && objectType == null
              ) objectType = String.Concat("Ifc4x3.IfcTendonConduit.", predefinedType);
            // The proxy receives only the common attributes and the predefined type; no
            // conduit-specific values are read.
            return new IfcBuildingElementProxy(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), objectType != null ? new Entry<IfcId>(DataEntry.Value, (ObteviaString.Spawn(ctx.Database, objectType)).IfcId) : new(DataEntry.Null, IfcId.Null), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcBuildingElementProxyTypeEnum>(predefinedType2 == IfcBuildingElementProxyTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedType2));
        }
        /// <summary>
        /// Writes a sign as an IfcBuildingElementProxy, using the same label scheme as the tendon
        /// conduit.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1Sign(QGuid guid, ExportContext ctx)
        {
            String? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4EntityAdd2Tc1SignPredefinedType), out var predefinedTypeValue) && predefinedTypeValue.HasValue ? predefinedTypeValue.Value : null;
            // MARKER, MIRROR and PICTORAL become USERDEFINED; matching requires the exact spelling
            // used in the arms.
            IfcBuildingElementProxyTypeEnum predefinedType2 = predefinedType switch 
            {
                "MARKER" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "MIRROR" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "PICTORAL" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcBuildingElementProxyTypeEnum.NULL,
                _ => IfcBuildingElementProxyTypeEnum.NULL
            };
            String? objectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_ObjectType), out var objectTypeValue) && objectTypeValue.HasValue ? objectTypeValue.Value : null;
            // Example: "MIRROR" with no ObjectType gives "Ifc4x3.IfcSign.MIRROR"; a stored
            // ObjectType is kept as it is.
            if (  predefinedType2 == IfcBuildingElementProxyTypeEnum.USERDEFINED 
                  && predefinedType != "USERDEFINED" 
                  && objectType == null
              ) objectType = String.Concat("Ifc4x3.IfcSign.", predefinedType);
            return new IfcBuildingElementProxy(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), objectType != null ? new Entry<IfcId>(DataEntry.Value, (ObteviaString.Spawn(ctx.Database, objectType)).IfcId) : new(DataEntry.Null, IfcId.Null), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcBuildingElementProxyTypeEnum>(predefinedType2 == IfcBuildingElementProxyTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedType2));
        }
        /// <summary>
        /// Writes a vibration damper as an IfcBuildingElementProxy with the same label scheme.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1VibrationDamper(QGuid guid, ExportContext ctx)
        {
            String? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4EntityAdd2Tc1VibrationDamperPredefinedType), out var predefinedTypeValue) && predefinedTypeValue.HasValue ? predefinedTypeValue.Value : null;
            // All six damper kinds map to USERDEFINED, so only the generated label tells
            // AXIAL_YIELD from VISCOUS in the output.
            IfcBuildingElementProxyTypeEnum predefinedType2 = predefinedType switch 
            {
                "AXIAL_YIELD" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "BENDING_YIELD" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "FRICTION" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "RUBBER" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "SHEAR_YIELD" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "VISCOUS" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcBuildingElementProxyTypeEnum.NULL,
                _ => IfcBuildingElementProxyTypeEnum.NULL
            };
            String? objectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_ObjectType), out var objectTypeValue) && objectTypeValue.HasValue ? objectTypeValue.Value : null;
            // Example: "RUBBER" with no stored ObjectType gives
            // "Ifc4x3.IfcVibrationDamper.RUBBER".
            if (  predefinedType2 == IfcBuildingElementProxyTypeEnum.USERDEFINED 
                  && predefinedType != "USERDEFINED" 
                  && objectType == null
              ) objectType = String.Concat("Ifc4x3.IfcVibrationDamper.", predefinedType);
            return new IfcBuildingElementProxy(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), objectType != null ? new Entry<IfcId>(DataEntry.Value, (ObteviaString.Spawn(ctx.Database, objectType)).IfcId) : new(DataEntry.Null, IfcId.Null), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcBuildingElementProxyTypeEnum>(predefinedType2 == IfcBuildingElementProxyTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedType2));
        }
        /// <summary>
        /// Builds an IfcVibrationIsolator for guid; only the predefined type is specific to it.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1VibrationIsolator(QGuid guid, ExportContext ctx)
        {
            String? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4EntityAdd2Tc1VibrationIsolatorPredefinedType), out var predefinedTypeValue) && predefinedTypeValue.HasValue ? predefinedTypeValue.Value : null;
            // COMPRESSION and SPRING have their own members, while BASE falls back to USERDEFINED
            // and so receives a generated label below.
            IfcVibrationIsolatorTypeEnum predefinedType2 = predefinedType switch 
            {
                "COMPRESSION" => IfcVibrationIsolatorTypeEnum.COMPRESSION,
                "SPRING" => IfcVibrationIsolatorTypeEnum.SPRING,
                "USERDEFINED" => IfcVibrationIsolatorTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcVibrationIsolatorTypeEnum.NULL,
                "BASE" => IfcVibrationIsolatorTypeEnum.USERDEFINED,
                _ => IfcVibrationIsolatorTypeEnum.NULL
            };
            String? objectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Ifc4HasProperty_ObjectType), out var objectTypeValue) && objectTypeValue.HasValue ? objectTypeValue.Value : null;
            // Example: "BASE" with no stored ObjectType gives "Ifc4x3.IfcVibrationIsolator.BASE";
            // "SPRING" gets no label because it is not USERDEFINED.
            if (  predefinedType2 == IfcVibrationIsolatorTypeEnum.USERDEFINED 
                  && predefinedType != "USERDEFINED" 
                  && objectType == null
              ) objectType = String.Concat("Ifc4x3.IfcVibrationIsolator.", predefinedType);
            // Same argument layout as the proxy constructors above, but with the isolator's own
            // enum; the NULL member is written as a null entry.
            return new IfcVibrationIsolator(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), objectType != null ? new Entry<IfcId>(DataEntry.Value, (ObteviaString.Spawn(ctx.Database, objectType)).IfcId) : new(DataEntry.Null, IfcId.Null), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcVibrationIsolatorTypeEnum>(predefinedType2 == IfcVibrationIsolatorTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedType2));
        }
    }
}
