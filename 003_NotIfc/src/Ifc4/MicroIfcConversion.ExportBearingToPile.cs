/*
 * Builds IFC4 entity objects in ctx.Database from the string properties stored for one guid, with
 * one export method per source entity kind. Each method reads the entity's predefined-type string,
 * maps it through a switch onto the IFC4 enumeration, and then calls the target constructor with
 * the shared IfcRoot, IfcObject, IfcProduct and IfcElement attributes: owner history, name,
 * description, object type, placement, representation and tag, all taken from ctx. Kinds with no
 * IFC4 counterpart (bearing, course, deep and caisson foundations) are written as
 * IfcBuildingElementProxy. Predefined-type values that IFC4 lacks become USERDEFINED, and the
 * original kind is then kept as a synthesized "Ifc4x3.<Entity>.<Value>" object type when none is
 * stored. Every enum attribute is written as a null entry when its numeric value is zero, and as a
 * value entry otherwise.
 */
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;

namespace NotIfc.Ifc4 {
    public static partial class MicroIfcConversion {
        /// <summary>
        /// Exports a bearing as an IfcBuildingElementProxy, because this enum set has no bearing
        /// entity; the bearing kind survives only through the object type string built below.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1Bearing(QGuid guid, ExportContext ctx) {
            // The lookup must both succeed and carry a value. A missing property or a valueless
            // one yields null, and the switch's default arm then turns null into NULL.
            string? _PPredeterminedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcBearing_PredefinedType), out var ptProperty) && ptProperty.HasValue ? ptProperty.Value : null;
            // Every known bearing kind maps to USERDEFINED, since the proxy enum has no bearing
            // kinds. NOTDEFINED and any unlisted or misspelled string become NULL, so they are
            // written as a null entry.
            IfcBuildingElementProxyTypeEnum _PPtVc = _PPredeterminedType switch {
                "CYLINDRICAL" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "DISK" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "ELASTOMERIC" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "GUIDE" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "POT" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "ROCKER" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "ROLLER" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "SPHERICAL" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcBuildingElementProxyTypeEnum.NULL,
                _ => IfcBuildingElementProxyTypeEnum.NULL
            };
            // The explicitly stored object type is read under the IfcObject_ObjectType path. When
            // present, it takes precedence over the synthesized one.
            string? _PObjectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), out var otProperty) && otProperty.HasValue ? otProperty.Value : null;
            // A name is synthesized only when all three hold: the kind mapped to USERDEFINED, the
            // source value was a specific kind rather than USERDEFINED itself, and no object type
            // was stored. For example, "POT" with no stored object type gives
            // "Ifc4x3.IfcBearing.POT", while "USERDEFINED" leaves the object type as stored,
            // possibly null.
            if (_PPtVc == IfcBuildingElementProxyTypeEnum.USERDEFINED && _PPredeterminedType != "USERDEFINED" && _PObjectType == null) {
                _PObjectType = $"Ifc4x3.IfcBearing.{_PPredeterminedType}";
            }
            // Argument order follows the inheritance chain marked by the inline comments. A
            // non-null object type is spawned as a new string in ctx.Database and referenced by
            // its IfcId; otherwise a null entry with IfcId.Null is passed.
            return new IfcBuildingElementProxy(
                ctx.Database,
                ctx.NextMaxIfcId,
                // IfcRoot
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                // IfcObject
                _PObjectType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, _PObjectType).IfcId),
                // IfcProduct
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                // IfcElement
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                // IfcBuildingElementProxy
                new Entry<IfcBuildingElementProxyTypeEnum>((byte)_PPtVc == 0 ? DataEntry.Null : DataEntry.Value, _PPtVc)
                );
        }

        /// <summary>
        /// The source kind already exists in IFC4, so every listed predefined type except
        /// NOTDEFINED maps to its own enum member. Unknown strings still fall to NULL.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1BuildingElementProxy(QGuid guid, ExportContext ctx) {
            string? _PPredeterminedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcBuildingElementProxy_PredefinedType), out var ptProperty) && ptProperty.HasValue ? ptProperty.Value : null;
            IfcBuildingElementProxyTypeEnum _PPtVc = _PPredeterminedType switch {
                "COMPLEX" => IfcBuildingElementProxyTypeEnum.COMPLEX,
                "ELEMENT" => IfcBuildingElementProxyTypeEnum.ELEMENT,
                "PARTIAL" => IfcBuildingElementProxyTypeEnum.PARTIAL,
                "USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "PROVISIONFORVOID" => IfcBuildingElementProxyTypeEnum.PROVISIONFORVOID,
                "PROVISIONFORSPACE" => IfcBuildingElementProxyTypeEnum.PROVISIONFORSPACE,
                "NOTDEFINED" => IfcBuildingElementProxyTypeEnum.NULL,
                _ => IfcBuildingElementProxyTypeEnum.NULL
            };
            // Object type is not synthesized here. It is passed through
            // ctx.StringPropertyToObteviaString using the ObjectType path id, not the
            // IfcObject_ObjectType path read by the synthesizing methods.
            return new IfcBuildingElementProxy(
                ctx.Database,
                ctx.NextMaxIfcId,
                // IfcRoot
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                // IfcObject
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                // IfcProduct
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                // IfcElement
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                // IfcBuildingElementProxy
                new Entry<IfcBuildingElementProxyTypeEnum>((byte)_PPtVc == 0 ? DataEntry.Null : DataEntry.Value, _PPtVc)
                );
        }

        /// <summary>
        /// Chimney predefined types reduce to USERDEFINED or NULL. Any string other than
        /// "USERDEFINED" ends up as a null predefined-type entry.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1Chimney(QGuid guid, ExportContext ctx) {
            string? _PPredeterminedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcChimney_PredefinedType), out var ptProperty) && ptProperty.HasValue ? ptProperty.Value : null;
            IfcChimneyTypeEnum _PPtVc = _PPredeterminedType switch {
                "USERDEFINED" => IfcChimneyTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcChimneyTypeEnum.NULL,
                _ => IfcChimneyTypeEnum.NULL
            };
            // Written as a native IfcChimney. Its object type comes straight from the stored
            // ObjectType property, with no synthesis.
            return new IfcChimney(
                ctx.Database,
                ctx.NextMaxIfcId,
                // IfcRoot
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                // IfcObject
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                // IfcProduct
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                // IfcElement
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                // IfcChimney
                new Entry<IfcChimneyTypeEnum>((byte)_PPtVc == 0 ? DataEntry.Null : DataEntry.Value, _PPtVc)
                );
        }

        /// <summary>
        /// Exports a column and keeps the IfcColumn entity, unlike the proxy-based exports. The
        /// newer kinds PIERSTEM, PIERSTEM_SEGMENT and STANDCOLUMN have no IFC4 member, so they
        /// collapse to USERDEFINED.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1Column(QGuid guid, ExportContext ctx) {
            string? _PPredeterminedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcColumn_PredefinedType), out var ptProperty) && ptProperty.HasValue ? ptProperty.Value : null;
            IfcColumnTypeEnum _PPtVc = _PPredeterminedType switch {
                "NOTDEFINED" => IfcColumnTypeEnum.NULL,
                "COLUMN" => IfcColumnTypeEnum.COLUMN,
                "PILASTER" => IfcColumnTypeEnum.PILASTER,
                "USERDEFINED" => IfcColumnTypeEnum.USERDEFINED,
                "PIERSTEM" => IfcColumnTypeEnum.USERDEFINED,
                "PIERSTEM_SEGMENT" => IfcColumnTypeEnum.USERDEFINED,
                "STANDCOLUMN" => IfcColumnTypeEnum.USERDEFINED,
                _ => IfcColumnTypeEnum.NULL
            };
            // The stored object type is read first, so an explicit value is never overwritten by
            // the synthesized name.
            string? _PObjectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), out var otProperty) && otProperty.HasValue ? otProperty.Value : null;
            // For example, "PIERSTEM_SEGMENT" with no stored object type yields
            // "Ifc4x3.IfcColumn.PIERSTEM_SEGMENT". "COLUMN" keeps a null object type because it
            // maps to a real member rather than USERDEFINED.
            if (_PPtVc == IfcColumnTypeEnum.USERDEFINED && _PPredeterminedType != "USERDEFINED" && _PObjectType == null) {
                _PObjectType = $"Ifc4x3.IfcColumn.{_PPredeterminedType}";
            }
            // The column's predefined-type entry is null only for NULL, reached by NOTDEFINED, a
            // missing property or an unlisted string. All other cases carry the mapped member.
            return new IfcColumn(
                ctx.Database,
                ctx.NextMaxIfcId,
                // IfcRoot
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                // IfcObject
                _PObjectType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, _PObjectType).IfcId),
                // IfcProduct
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                // IfcElement
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                // IfcColumn
                new Entry<IfcColumnTypeEnum>((byte)_PPtVc == 0 ? DataEntry.Null : DataEntry.Value, _PPtVc)
                );
        }

        /// <summary>
        /// Exports a course as a proxy, following the same pattern as bearings. Each listed course
        /// kind maps to USERDEFINED, and anything else maps to NULL.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1Course(QGuid guid, ExportContext ctx) {
            string? _PPredeterminedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcCourse_PredefinedType), out var ptProperty) && ptProperty.HasValue ? ptProperty.Value : null;
            IfcBuildingElementProxyTypeEnum _PPtVc = _PPredeterminedType switch {
                "ARMOUR" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "BALLASTBED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "CORE" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "FILTER" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "PAVEMENT" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "PROTECTION" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcBuildingElementProxyTypeEnum.NULL,
                _ => IfcBuildingElementProxyTypeEnum.NULL
            };
            // An explicitly stored object type wins over the synthesized course name built in the
            // next step.
            string? _PObjectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), out var otProperty) && otProperty.HasValue ? otProperty.Value : null;
            // For example, "BALLASTBED" with no stored object type produces
            // "Ifc4x3.IfcCourse.BALLASTBED". A NOTDEFINED course gets neither a predefined type
            // nor a synthesized object type.
            if (_PPtVc == IfcBuildingElementProxyTypeEnum.USERDEFINED && _PPredeterminedType != "USERDEFINED" && _PObjectType == null) {
                _PObjectType = $"Ifc4x3.IfcCourse.{_PPredeterminedType}";
            }
            // The result is an IfcBuildingElementProxy carrying USERDEFINED or a null predefined
            // type. The course identity remains only in the object type string.
            return new IfcBuildingElementProxy(
                ctx.Database,
                ctx.NextMaxIfcId,
                // IfcRoot
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                // IfcObject
                _PObjectType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, _PObjectType).IfcId),
                // IfcProduct
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                // IfcElement
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                // IfcBuildingElementProxy
                new Entry<IfcBuildingElementProxyTypeEnum>((byte)_PPtVc == 0 ? DataEntry.Null : DataEntry.Value, _PPtVc)
                );
        }

        /// <summary>
        /// Most covering kinds have direct IFC4 members. Only COPING and TOPPING lack one and are
        /// downgraded to USERDEFINED.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1Covering(QGuid guid, ExportContext ctx) {
            string? _PPredeterminedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcCovering_PredefinedType), out var ptProperty) && ptProperty.HasValue ? ptProperty.Value : null;
            IfcCoveringTypeEnum _PPtVc = _PPredeterminedType switch {
                "CEILING" => IfcCoveringTypeEnum.CEILING,
                "FLOORING" => IfcCoveringTypeEnum.FLOORING,
                "CLADDING" => IfcCoveringTypeEnum.CLADDING,
                "ROOFING" => IfcCoveringTypeEnum.ROOFING,
                "INSULATION" => IfcCoveringTypeEnum.INSULATION,
                "MEMBRANE" => IfcCoveringTypeEnum.MEMBRANE,
                "SLEEVING" => IfcCoveringTypeEnum.SLEEVING,
                "WRAPPING" => IfcCoveringTypeEnum.WRAPPING,
                "USERDEFINED" => IfcCoveringTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcCoveringTypeEnum.NULL,
                "MOLDING" => IfcCoveringTypeEnum.MOLDING,
                "SKIRTINGBOARD" => IfcCoveringTypeEnum.SKIRTINGBOARD,
                "COPING" => IfcCoveringTypeEnum.USERDEFINED,
                "TOPPING" => IfcCoveringTypeEnum.USERDEFINED,
                _ => IfcCoveringTypeEnum.NULL
            };
            // The stored object type is read under IfcObject_ObjectType. A non-null value
            // suppresses synthesis in the next step.
            string? _PObjectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), out var otProperty) && otProperty.HasValue ? otProperty.Value : null;
            // Synthesis triggers only for the downgraded kinds. "COPING" gives
            // "Ifc4x3.IfcCovering.COPING", while "CEILING" maps to CEILING and keeps whatever
            // object type was stored.
            if (_PPtVc == IfcCoveringTypeEnum.USERDEFINED && _PPredeterminedType != "USERDEFINED" && _PObjectType == null) {
                _PObjectType = $"Ifc4x3.IfcCovering.{_PPredeterminedType}";
            }
            // Written as a native IfcCovering. The object type is either the spawned string or a
            // null entry with IfcId.Null.
            return new IfcCovering(
                ctx.Database,
                ctx.NextMaxIfcId,
                // IfcRoot
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                // IfcObject
                _PObjectType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, _PObjectType).IfcId),
                // IfcProduct
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                // IfcElement
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                // IfcCovering
                new Entry<IfcCoveringTypeEnum>((byte)_PPtVc == 0 ? DataEntry.Null : DataEntry.Value, _PPtVc)
                );
        }

        /// <summary>
        /// Like chimneys, curtain walls keep only USERDEFINED; NOTDEFINED, missing and unknown
        /// values all become a null entry.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1CurtainWall(QGuid guid, ExportContext ctx) {
            string? _PPredeterminedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcCurtainWall_PredefinedType), out var ptProperty) && ptProperty.HasValue ? ptProperty.Value : null;
            IfcCurtainWallTypeEnum _PPtVc = _PPredeterminedType switch {
                "NOTDEFINED" => IfcCurtainWallTypeEnum.NULL,
                "USERDEFINED" => IfcCurtainWallTypeEnum.USERDEFINED,
                _ => IfcCurtainWallTypeEnum.NULL
            };
            // The object type is passed through from the stored ObjectType property unchanged,
            // with no synthesis.
            return new IfcCurtainWall(
                ctx.Database,
                ctx.NextMaxIfcId,
                // IfcRoot
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                // IfcObject
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                // IfcProduct
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                // IfcElement
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                // IfcCurtainWall
                new Entry<IfcCurtainWallTypeEnum>((byte)_PPtVc == 0 ? DataEntry.Null : DataEntry.Value, _PPtVc)
                );
        }

        /// <summary>
        /// Exports a deep foundation as a proxy without reading any predefined-type property. The
        /// entity kind is carried only by the object type.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1DeepFoundation(QGuid guid, ExportContext ctx) {
            // A stored object type is kept as is. Without one, the fixed name below is used, so
            // _PObjectType is never null at construction and the null branch there is not taken.
            string? _PObjectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), out var otProperty) && otProperty.HasValue ? otProperty.Value : null;
            if (_PObjectType == null) {
                _PObjectType = "Ifc4x3.IfcDeepFoundation";
            }
            // The predefined type is hard-coded as a value entry of USERDEFINED, so it is written
            // regardless of any stored property.
            return new IfcBuildingElementProxy(
                ctx.Database,
                ctx.NextMaxIfcId,
                // IfcRoot
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                // IfcObject
                _PObjectType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, _PObjectType).IfcId),
                // IfcProduct
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                // IfcElement
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                // IfcBuildingElementProxy
                new Entry<IfcBuildingElementProxyTypeEnum>(DataEntry.Value, IfcBuildingElementProxyTypeEnum.USERDEFINED)
                );
        }

        /// <summary>
        /// Exports a caisson foundation as a proxy. CAISSON and WELL become USERDEFINED so that the
        /// specific kind can move into the object type.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1CaissonFoundation(QGuid guid, ExportContext ctx) {
            string? _PPredeterminedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcCaissonFoundation_PredefinedType), out var ptProperty) && ptProperty.HasValue ? ptProperty.Value : null;
            IfcBuildingElementProxyTypeEnum _PPtVc = _PPredeterminedType switch {
                "CAISSON" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "WELL" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcBuildingElementProxyTypeEnum.NULL,
                _ => IfcBuildingElementProxyTypeEnum.NULL
            };
            // An explicit object type stored for the guid takes precedence over the synthesized
            // caisson name.
            string? _PObjectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), out var otProperty) && otProperty.HasValue ? otProperty.Value : null;
            // For example, "WELL" with no stored object type yields
            // "Ifc4x3.IfcCaissonFoundation.WELL". "USERDEFINED" and "NOTDEFINED" never trigger
            // synthesis.
            if (_PPtVc == IfcBuildingElementProxyTypeEnum.USERDEFINED && _PPredeterminedType != "USERDEFINED" && _PObjectType == null) {
                _PObjectType = $"Ifc4x3.IfcCaissonFoundation.{_PPredeterminedType}";
            }
            // Construction matches the other proxy exports. Only the object type string
            // distinguishes a caisson from a bearing or course proxy.
            return new IfcBuildingElementProxy(
                ctx.Database,
                ctx.NextMaxIfcId,
                // IfcRoot
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                // IfcObject
                _PObjectType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, _PObjectType).IfcId),
                // IfcProduct
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                // IfcElement
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                // IfcBuildingElementProxy
                new Entry<IfcBuildingElementProxyTypeEnum>((byte)_PPtVc == 0 ? DataEntry.Null : DataEntry.Value, _PPtVc)
                );
        }

        /// <summary>
        /// Exports a pile with two independent enum attributes, predefined type and construction
        /// type. Each is read, mapped and null-checked separately.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1Pile(QGuid guid, ExportContext ctx) {
            string? _PPredeterminedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcPile_PredefinedType), out var ptProperty) && ptProperty.HasValue ? ptProperty.Value : null;
            // Every listed pile kind has an IFC4 member, including BORED, DRIVEN and JETGROUTING,
            // so no kind collapses to USERDEFINED and no object type is synthesized.
            IfcPileTypeEnum _PPtVc = _PPredeterminedType switch {
                "COHESION" => IfcPileTypeEnum.COHESION,
                "FRICTION" => IfcPileTypeEnum.FRICTION,
                "SUPPORT" => IfcPileTypeEnum.SUPPORT,
                "USERDEFINED" => IfcPileTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcPileTypeEnum.NULL,
                "BORED" => IfcPileTypeEnum.BORED,
                "DRIVEN" => IfcPileTypeEnum.DRIVEN,
                "JETGROUTING" => IfcPileTypeEnum.JETGROUTING,
                _ => IfcPileTypeEnum.NULL
            };
            // Construction type is read from the ConstructionType path. A missing or valueless
            // property leaves null, which the default arm maps to NULL.
            string? _PConstructionType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ConstructionType), out var ctProperty) && ctProperty.HasValue ? ctProperty.Value : null;
            // Listed construction methods map one-to-one, and NOTDEFINED or unlisted strings give
            // NULL. For example, "PREFAB_STEEL" gives PREFAB_STEEL, while an empty string falls to
            // the default arm.
            IfcPileConstructionEnum _PCotvsc = _PConstructionType switch {
                "CAST_IN_PLACE" => IfcPileConstructionEnum.CAST_IN_PLACE,
                "COMPOSITE" => IfcPileConstructionEnum.COMPOSITE,
                "PRECAST_CONCRETE" => IfcPileConstructionEnum.PRECAST_CONCRETE,
                "PREFAB_STEEL" => IfcPileConstructionEnum.PREFAB_STEEL,
                "USERDEFINED" => IfcPileConstructionEnum.USERDEFINED,
                "NOTDEFINED" => IfcPileConstructionEnum.NULL,
                _ => IfcPileConstructionEnum.NULL
            };
            // The two trailing entries are null-checked independently. For example, a pile with
            // "DRIVEN" but no construction type gets a value entry for the predefined type and a
            // null entry for the construction type.
            return new IfcPile(
                ctx.Database,
                ctx.NextMaxIfcId,
                // IfcRoot
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                // IfcObject
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                // IfcProduct
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                // IfcElement
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                // IfcPile
                new Entry<IfcPileTypeEnum>((byte)_PPtVc == 0 ? DataEntry.Null : DataEntry.Value, _PPtVc),
                new Entry<IfcPileConstructionEnum>((byte)_PCotvsc == 0 ? DataEntry.Null : DataEntry.Value, _PCotvsc)
                );
        }
    }
}
