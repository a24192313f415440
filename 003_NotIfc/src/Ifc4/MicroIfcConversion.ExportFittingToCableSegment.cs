/*
 * Builds IFC entities for distribution elements such as cable and duct fittings, pipe fittings,
 * junction boxes, compressors, fans, pumps and segments, working from the string properties stored
 * for one object guid. Each method reads what it needs through the ExportContext and hands the
 * finished entity to its constructor together with ctx.Database and ctx.NextMaxIfcId. Where an
 * element has a predefined type, its stored text goes through a case-sensitive switch onto the
 * matching enum. Four cable methods also accept extra names that this enum lacks: they store them
 * as USERDEFINED and write the original name into the object type, unless an object type is
 * already stored. Every other attribute comes from the same context helpers in every method.
 */
using Obtevia;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
    public static partial class MicroIfcConversion
    {

        /// <summary>
        /// Produces an IfcCableCarrierFitting. The predefined-type text is read first, because both
        /// the enum value and the object-type fallback depend on it.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1CableCarrierFitting(
            QGuid guid,
            ExportContext ctx)
        {
            // The string counts only when the entry exists and HasValue is true. A missing entry
            // and a stored entry without a value both give null, and null then falls to the
            // switch's default arm.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)105), out var predefinedType_) && predefinedType_.HasValue ? predefinedType_.Value : null;
            // Matching is exact and case-sensitive, so "bend" or "Bend " gets the default NULL and
            // not BEND. CONNECTOR, JUNCTION and TRANSITION have no member in this enum and become
            // USERDEFINED. NOTDEFINED and unknown names both end up as NULL.
            IfcCableCarrierFittingTypeEnum predefinedTypeEnum = predefinedType switch
            {
                "BEND" => IfcCableCarrierFittingTypeEnum.BEND,
                "CROSS" => IfcCableCarrierFittingTypeEnum.CROSS,
                "REDUCER" => IfcCableCarrierFittingTypeEnum.REDUCER,
                "TEE" => IfcCableCarrierFittingTypeEnum.TEE,
                "USERDEFINED" => IfcCableCarrierFittingTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcCableCarrierFittingTypeEnum.NULL,
                "CONNECTOR" => IfcCableCarrierFittingTypeEnum.USERDEFINED,
                "JUNCTION" => IfcCableCarrierFittingTypeEnum.USERDEFINED,
                "TRANSITION" => IfcCableCarrierFittingTypeEnum.USERDEFINED,
                _ => IfcCableCarrierFittingTypeEnum.NULL,
            };
            // The object type comes from the numeric path 85 and is read as a raw string, not
            // through StringPropertyToObteviaString, so the fallback below can test it for null
            // and change it.
            string? objectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)85), out var objectType_) && objectType_.HasValue ? objectType_.Value : null;
            // The name is kept only for values that were mapped onto USERDEFINED. An explicit
            // "USERDEFINED" leaves objectType unchanged, and a stored object type is never
            // overwritten. For example, "JUNCTION" with no object type gives
            // "Ifc4x3.IfcCableCarrierFitting.JUNCTION", while "JUNCTION" with object type "X"
            // keeps "X".
            if (predefinedTypeEnum == IfcCableCarrierFittingTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && objectType == null)
            {
                // predefinedType cannot be null here, because null reaches NULL in the switch and
                // never passes the USERDEFINED test.
                objectType = "Ifc4x3.IfcCableCarrierFitting." + predefinedType;
            }
            // Name and Tag go through the compact conversion, and Description through the plain
            // one. The object type is written as a null entry when objectType is null. Otherwise
            // it is spawned as a new string in ctx.Database and referenced by its IfcId. The
            // predefined type is written as a null entry when its numeric value is 0.
            return new IfcCableCarrierFitting(
                ctx.Database, ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                objectType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, objectType).IfcId),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcCableCarrierFittingTypeEnum>((predefinedTypeEnum == 0) ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum)
            );
        }


        /// <summary>
        /// Produces an IfcCableFitting. It follows the same read, map, fallback and construct order
        /// as the cable carrier fitting, using a different property path and enum.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1CableFitting(
            QGuid guid,
            ExportContext ctx)
        {
            // The predefined type is read from path 275. A missing entry, or one with no value,
            // gives null.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)275), out var predefinedType_) && predefinedType_.HasValue ? predefinedType_.Value : null;
            // Only FANOUT is outside this enum, and it becomes USERDEFINED. CONNECTOR, ENTRY,
            // EXIT, JUNCTION and TRANSITION map to their own members here, whereas the carrier
            // fitting sends some of the same names to USERDEFINED. The match is exact, so any
            // other spelling, and null, gets NULL.
            IfcCableFittingTypeEnum predefinedTypeEnum = predefinedType switch
            {
                "CONNECTOR" => IfcCableFittingTypeEnum.CONNECTOR,
                "ENTRY" => IfcCableFittingTypeEnum.ENTRY,
                "EXIT" => IfcCableFittingTypeEnum.EXIT,
                "JUNCTION" => IfcCableFittingTypeEnum.JUNCTION,
                "TRANSITION" => IfcCableFittingTypeEnum.TRANSITION,
                "USERDEFINED" => IfcCableFittingTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcCableFittingTypeEnum.NULL,
                "FANOUT" => IfcCableFittingTypeEnum.USERDEFINED,
                _ => IfcCableFittingTypeEnum.NULL
            };
            // The object type is read raw from path 85, as in the other cable methods, so that the
            // fallback can fill it in.
            string? objectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)85), out var objectType_) && objectType_.HasValue ? objectType_.Value : null;
            // The fallback fires only for FANOUT with no stored object type: "FANOUT" becomes
            // "Ifc4x3.IfcCableFitting.FANOUT". An explicit USERDEFINED with no object type stays
            // without one.
            if (predefinedTypeEnum == IfcCableFittingTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && objectType == null)
            {
                objectType = "Ifc4x3.IfcCableFitting." + predefinedType;
            }
            // A non-null objectType becomes a new string in ctx.Database and is referenced by
            // IfcId. A null one, and a predefined type with value 0, are both written as null
            // entries.
            return new IfcCableFitting(
                ctx.Database, ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                objectType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, objectType).IfcId),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcCableFittingTypeEnum>((predefinedTypeEnum == 0) ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum)
                );
        }


        /// <summary>
        /// Produces an IfcDuctFitting. Every name in its switch has its own enum member, so no
        /// object type is derived and ObjectType is taken straight from the stored property.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1DuctFitting(
            QGuid guid,
            ExportContext ctx)
        {
            // The predefined type is read from path 121. Both a missing entry and a valueless
            // entry give null, which the switch turns into NULL.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)121), out var predefinedType_) && predefinedType_.HasValue ? predefinedType_.Value : null;
            // The match is exact and case-sensitive. NOTDEFINED, null and unknown names all come
            // out as NULL, so an exported entity cannot tell them apart.
            IfcDuctFittingTypeEnum predefinedTypeEnum = predefinedType switch
            {
                "BEND" => IfcDuctFittingTypeEnum.BEND,
                "CONNECTOR" => IfcDuctFittingTypeEnum.CONNECTOR,
                "ENTRY" => IfcDuctFittingTypeEnum.ENTRY,
                "EXIT" => IfcDuctFittingTypeEnum.EXIT,
                "JUNCTION" => IfcDuctFittingTypeEnum.JUNCTION,
                "OBSTRUCTION" => IfcDuctFittingTypeEnum.OBSTRUCTION,
                "TRANSITION" => IfcDuctFittingTypeEnum.TRANSITION,
                "USERDEFINED" => IfcDuctFittingTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcDuctFittingTypeEnum.NULL,
                _ => IfcDuctFittingTypeEnum.NULL
            };
            // ObjectType is passed through StringPropertyToObteviaString on the named ObjectType
            // path, not on the raw path 85 that the cable methods use. The predefined type becomes
            // a null entry when its numeric value is 0.
            return new IfcDuctFitting(
              ctx.Database, ctx.NextMaxIfcId,
              guid,
              ctx.OwnerHistory(guid),
              ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
              ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
              ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
              ctx.ObjectPlacement(guid),
              ctx.Representation(guid),
              ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
              new Entry<IfcDuctFittingTypeEnum>((predefinedTypeEnum == 0) ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum)
              );
        }


        /// <summary>
        /// Produces an IfcJunctionBox with a two-value predefined type, DATA or POWER, besides
        /// USERDEFINED and NULL.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1JunctionBox(
            QGuid guid,
            ExportContext ctx)
        {
            // The predefined type is read from path 143. Null results when the property is absent
            // or holds no value.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)143), out var predefinedType_) && predefinedType_.HasValue ? predefinedType_.Value : null;
            // Only the exact upper-case names are recognised. Any other text falls to NULL, as
            // NOTDEFINED does.
            IfcJunctionBoxTypeEnum predefinedTypeEnum = predefinedType switch
            {
                "DATA" => IfcJunctionBoxTypeEnum.DATA,
                "POWER" => IfcJunctionBoxTypeEnum.POWER,
                "USERDEFINED" => IfcJunctionBoxTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcJunctionBoxTypeEnum.NULL,
                _ => IfcJunctionBoxTypeEnum.NULL
            };
            // All attributes except the predefined type come straight from the context helpers. No
            // object type is derived for USERDEFINED.
            return new IfcJunctionBox(
              ctx.Database, ctx.NextMaxIfcId,
              guid,
              ctx.OwnerHistory(guid),
              ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
              ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
              ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
              ctx.ObjectPlacement(guid),
              ctx.Representation(guid),
              ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
              new Entry<IfcJunctionBoxTypeEnum>((predefinedTypeEnum == 0) ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum)
              );
        }


        /// <summary>
        /// Produces an IfcPipeFitting. Its switch has the same names as the duct fitting's, mapped
        /// onto the pipe fitting enum.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1PipeFitting(
            QGuid guid,
            ExportContext ctx)
        {
            // The predefined type is read from path 152. A missing or valueless entry becomes null
            // and then NULL.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)152), out var predefinedType_) && predefinedType_.HasValue ? predefinedType_.Value : null;
            // The match is exact. NOTDEFINED, null and unrecognised names all become NULL, which
            // is later written as a null entry if its value is 0.
            IfcPipeFittingTypeEnum predefinedTypeEnum = predefinedType switch
            {
                "BEND" => IfcPipeFittingTypeEnum.BEND,
                "CONNECTOR" => IfcPipeFittingTypeEnum.CONNECTOR,
                "ENTRY" => IfcPipeFittingTypeEnum.ENTRY,
                "EXIT" => IfcPipeFittingTypeEnum.EXIT,
                "JUNCTION" => IfcPipeFittingTypeEnum.JUNCTION,
                "OBSTRUCTION" => IfcPipeFittingTypeEnum.OBSTRUCTION,
                "TRANSITION" => IfcPipeFittingTypeEnum.TRANSITION,
                "USERDEFINED" => IfcPipeFittingTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcPipeFittingTypeEnum.NULL,
                _ => IfcPipeFittingTypeEnum.NULL
            };
            // ObjectType is converted directly from the stored property, with no fallback, and the
            // enum is wrapped as a null entry when it is 0.
            return new IfcPipeFitting(
              ctx.Database, ctx.NextMaxIfcId,
              guid,
              ctx.OwnerHistory(guid),
              ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
              ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
              ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
              ctx.ObjectPlacement(guid),
              ctx.Representation(guid),
              ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
              new Entry<IfcPipeFittingTypeEnum>((predefinedTypeEnum == 0) ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum)
            );
        }


        /// <summary>
        /// Produces an IfcFlowMovingDevice. It reads no predefined type, so only the shared
        /// attributes are filled in.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1FlowMovingDevice(
            QGuid guid,
            ExportContext ctx)
        {
            // The constructor takes no predefined-type argument. Name and Tag use the compact
            // conversion; Description and ObjectType use the plain one.
            return new IfcFlowMovingDevice(
              ctx.Database, ctx.NextMaxIfcId,
              guid,
              ctx.OwnerHistory(guid),
              ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
              ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
              ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
              ctx.ObjectPlacement(guid),
              ctx.Representation(guid),
              ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag))
            );
        }


        /// <summary>
        /// Produces an IfcCompressor. The predefined-type text selects one of fifteen named kinds,
        /// or USERDEFINED or NULL.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1Compressor(
            QGuid guid,
            ExportContext ctx)
        {
            // The predefined type is read from path 111. A missing or valueless entry gives null.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)111), out var predefinedType_) && predefinedType_.HasValue ? predefinedType_.Value : null;
            // Each listed name maps onto the member of the same name, and the match is
            // case-sensitive. NOTDEFINED and any unlisted text end up as NULL.
            IfcCompressorTypeEnum predefinedTypeEnum = predefinedType switch
            {
                "DYNAMIC" => IfcCompressorTypeEnum.DYNAMIC,
                "RECIPROCATING" => IfcCompressorTypeEnum.RECIPROCATING,
                "ROTARY" => IfcCompressorTypeEnum.ROTARY,
                "SCROLL" => IfcCompressorTypeEnum.SCROLL,
                "TROCHOIDAL" => IfcCompressorTypeEnum.TROCHOIDAL,
                "SINGLESTAGE" => IfcCompressorTypeEnum.SINGLESTAGE,
                "BOOSTER" => IfcCompressorTypeEnum.BOOSTER,
                "OPENTYPE" => IfcCompressorTypeEnum.OPENTYPE,
                "HERMETIC" => IfcCompressorTypeEnum.HERMETIC,
                "SEMIHERMETIC" => IfcCompressorTypeEnum.SEMIHERMETIC,
                "WELDEDSHELLHERMETIC" => IfcCompressorTypeEnum.WELDEDSHELLHERMETIC,
                "ROLLINGPISTON" => IfcCompressorTypeEnum.ROLLINGPISTON,
                "ROTARYVANE" => IfcCompressorTypeEnum.ROTARYVANE,
                "SINGLESCREW" => IfcCompressorTypeEnum.SINGLESCREW,
                "TWINSCREW" => IfcCompressorTypeEnum.TWINSCREW,
                "USERDEFINED" => IfcCompressorTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcCompressorTypeEnum.NULL,
                _ => IfcCompressorTypeEnum.NULL
            };
            // No object type is derived for USERDEFINED. ObjectType is whatever the stored
            // property converts to.
            return new IfcCompressor(
              ctx.Database, ctx.NextMaxIfcId,
              guid,
              ctx.OwnerHistory(guid),
              ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
              ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
              ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
              ctx.ObjectPlacement(guid),
              ctx.Representation(guid),
              ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
              new Entry<IfcCompressorTypeEnum>((predefinedTypeEnum == 0) ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum)
              );
        }


        /// <summary>
        /// Produces an IfcFan, mapping seven named fan kinds plus USERDEFINED. Anything else
        /// becomes NULL.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1Fan(
            QGuid guid,
            ExportContext ctx)
        {
            // The predefined type is read from path 133. Null results when the entry is missing or
            // has no value.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)133), out var predefinedType_) && predefinedType_.HasValue ? predefinedType_.Value : null;
            // The names must match exactly, so PROPELLORAXIAL has to be spelt as written here to
            // map onto its member. Any other spelling gets NULL.
            IfcFanTypeEnum predefinedTypeEnum = predefinedType switch
            {
                "CENTRIFUGALFORWARDCURVED" => IfcFanTypeEnum.CENTRIFUGALFORWARDCURVED,
                "CENTRIFUGALRADIAL" => IfcFanTypeEnum.CENTRIFUGALRADIAL,
                "CENTRIFUGALBACKWARDINCLINEDCURVED" => IfcFanTypeEnum.CENTRIFUGALBACKWARDINCLINEDCURVED,
                "CENTRIFUGALAIRFOIL" => IfcFanTypeEnum.CENTRIFUGALAIRFOIL,
                "TUBEAXIAL" => IfcFanTypeEnum.TUBEAXIAL,
                "VANEAXIAL" => IfcFanTypeEnum.VANEAXIAL,
                "PROPELLORAXIAL" => IfcFanTypeEnum.PROPELLORAXIAL,
                "USERDEFINED" => IfcFanTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcFanTypeEnum.NULL,
                _ => IfcFanTypeEnum.NULL
            };
            // The shared attributes come from the context helpers. The fan type is a null entry
            // when its numeric value is 0.
            return new IfcFan(
              ctx.Database, ctx.NextMaxIfcId,
              guid,
              ctx.OwnerHistory(guid),
              ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
              ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
              ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
              ctx.ObjectPlacement(guid),
              ctx.Representation(guid),
              ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
              new Entry<IfcFanTypeEnum>((predefinedTypeEnum == 0) ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum)
              );
        }


        /// <summary>
        /// Produces an IfcPump. Seven named pump kinds map onto members of the same name.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1Pump(
            QGuid guid,
            ExportContext ctx)
        {
            // The predefined type is read from path 159. A missing or valueless entry gives null.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)159), out var predefinedType_) && predefinedType_.HasValue ? predefinedType_.Value : null;
            // The match is case-sensitive. NOTDEFINED, null and unknown names all map to NULL.
            IfcPumpTypeEnum predefinedTypeEnum = predefinedType switch
            {
                "CIRCULATOR" => IfcPumpTypeEnum.CIRCULATOR,
                "ENDSUCTION" => IfcPumpTypeEnum.ENDSUCTION,
                "SPLITCASE" => IfcPumpTypeEnum.SPLITCASE,
                "SUBMERSIBLEPUMP" => IfcPumpTypeEnum.SUBMERSIBLEPUMP,
                "SUMPPUMP" => IfcPumpTypeEnum.SUMPPUMP,
                "VERTICALINLINE" => IfcPumpTypeEnum.VERTICALINLINE,
                "VERTICALTURBINE" => IfcPumpTypeEnum.VERTICALTURBINE,
                "USERDEFINED" => IfcPumpTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcPumpTypeEnum.NULL,
                _ => IfcPumpTypeEnum.NULL
            };
            // ObjectType is read directly from the stored property, and the pump type is a null
            // entry when its numeric value is 0.
            return new IfcPump(
              ctx.Database, ctx.NextMaxIfcId,
              guid,
              ctx.OwnerHistory(guid),
              ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
              ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
              ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
              ctx.ObjectPlacement(guid),
              ctx.Representation(guid),
              ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
              new Entry<IfcPumpTypeEnum>((predefinedTypeEnum == 0) ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum)
              );
        }


        /// <summary>
        /// Produces an IfcFlowSegment. Like IfcFlowMovingDevice it carries no predefined type, only
        /// the shared attributes.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1FlowSegment(
            QGuid guid,
            ExportContext ctx)
        {
            // The same helpers fill Name, Description, ObjectType, placement, representation and
            // Tag as in the other methods.
            return new IfcFlowSegment(
              ctx.Database, ctx.NextMaxIfcId,
              guid,
              ctx.OwnerHistory(guid),
              ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
              ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
              ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
              ctx.ObjectPlacement(guid),
              ctx.Representation(guid),
              ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag))
            );
        }


        /// <summary>
        /// Produces an IfcCableCarrierSegment. Like the other cable methods, it folds names that
        /// this enum lacks into USERDEFINED and keeps them in the object type.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1CableCarrierSegment(
            QGuid guid,
            ExportContext ctx)
        {
            // The predefined type is read from path 106. Null results when the entry is absent or
            // has no value.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)106), out var predefinedType_) && predefinedType_.HasValue ? predefinedType_.Value : null;
            // CABLEBRACKET, CATENARYWIRE and DROPPER have no member here and become USERDEFINED.
            // The four segment kinds map directly. Case-sensitive matching sends any other
            // spelling to NULL.
            IfcCableCarrierSegmentTypeEnum predefinedTypeEnum = predefinedType switch
            {
                "CABLELADDERSEGMENT" => IfcCableCarrierSegmentTypeEnum.CABLELADDERSEGMENT,
                "CABLETRAYSEGMENT" => IfcCableCarrierSegmentTypeEnum.CABLETRAYSEGMENT,
                "CABLETRUNKINGSEGMENT" => IfcCableCarrierSegmentTypeEnum.CABLETRUNKINGSEGMENT,
                "CONDUITSEGMENT" => IfcCableCarrierSegmentTypeEnum.CONDUITSEGMENT,
                "USERDEFINED" => IfcCableCarrierSegmentTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcCableCarrierSegmentTypeEnum.NULL,
                "CABLEBRACKET" => IfcCableCarrierSegmentTypeEnum.USERDEFINED,
                "CATENARYWIRE" => IfcCableCarrierSegmentTypeEnum.USERDEFINED,
                "DROPPER" => IfcCableCarrierSegmentTypeEnum.USERDEFINED,
                _ => IfcCableCarrierSegmentTypeEnum.NULL
            };
            // The object type is read raw from path 85 so that the fallback can test it and fill
            // it in.
            string? objectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)85), out var objectType_) && objectType_.HasValue ? objectType_.Value : null;
            // For example, "DROPPER" with no object type gives
            // "Ifc4x3.IfcCableCarrierSegment.DROPPER". A stored object type, or an explicit
            // "USERDEFINED", leaves objectType as it was.
            if (predefinedTypeEnum == IfcCableCarrierSegmentTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && objectType == null)
            {
                objectType = "Ifc4x3.IfcCableCarrierSegment." + predefinedType;
            }
            // A non-null objectType is spawned as a string in ctx.Database and referenced by
            // IfcId. Otherwise the object type is a null entry, and so is the predefined type when
            // it is 0.
            return new IfcCableCarrierSegment(
              ctx.Database, ctx.NextMaxIfcId,
              guid,
              ctx.OwnerHistory(guid),
              ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
              ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
              objectType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, objectType).IfcId),
              ctx.ObjectPlacement(guid),
              ctx.Representation(guid),
              ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
              new Entry<IfcCableCarrierSegmentTypeEnum>((predefinedTypeEnum == 0) ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum)
              );
        }


        /// <summary>
        /// Produces an IfcCableSegment. This method has the largest set of extra names, six, that
        /// are folded into USERDEFINED.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1CableSegment(
            QGuid guid,
            ExportContext ctx)
        {
            // The predefined type is read from path 107. A missing or valueless entry becomes
            // null.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)107), out var predefinedType_) && predefinedType_.HasValue ? predefinedType_.Value : null;
            // CONTACTWIRESEGMENT, FIBERSEGMENT, FIBERTUBE, OPTICALCABLESEGMENT, STITCHWIRE and
            // WIREPAIRSEGMENT all become USERDEFINED, so only the object-type fallback below keeps
            // them apart. The four named segment kinds map directly, and anything else gets NULL.
            IfcCableSegmentTypeEnum predefinedTypeEnum = predefinedType switch
            {
                "BUSBARSEGMENT" => IfcCableSegmentTypeEnum.BUSBARSEGMENT,
                "CABLESEGMENT" => IfcCableSegmentTypeEnum.CABLESEGMENT,
                "CONDUCTORSEGMENT" => IfcCableSegmentTypeEnum.CONDUCTORSEGMENT,
                "CORESEGMENT" => IfcCableSegmentTypeEnum.CORESEGMENT,
                "USERDEFINED" => IfcCableSegmentTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcCableSegmentTypeEnum.NULL,
                "CONTACTWIRESEGMENT" => IfcCableSegmentTypeEnum.USERDEFINED,
                "FIBERSEGMENT" => IfcCableSegmentTypeEnum.USERDEFINED,
                "FIBERTUBE" => IfcCableSegmentTypeEnum.USERDEFINED,
                "OPTICALCABLESEGMENT" => IfcCableSegmentTypeEnum.USERDEFINED,
                "STITCHWIRE" => IfcCableSegmentTypeEnum.USERDEFINED,
                "WIREPAIRSEGMENT" => IfcCableSegmentTypeEnum.USERDEFINED,
                _ => IfcCableSegmentTypeEnum.NULL
            };
            // The object type is read raw from path 85. It decides whether the fallback name is
            // used.
            string? objectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)85), out var objectType_) && objectType_.HasValue ? objectType_.Value : null;
            // For example, "FIBERTUBE" with no object type gives
            // "Ifc4x3.IfcCableSegment.FIBERTUBE". If an object type is already stored, it wins.
            if (predefinedTypeEnum == IfcCableSegmentTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && objectType == null)
            {
                objectType = "Ifc4x3.IfcCableSegment." + predefinedType;
            }
            // The object type is either a null entry or the IfcId of a string newly spawned in
            // ctx.Database. The predefined type is a null entry when its numeric value is 0.
            return new IfcCableSegment(
              ctx.Database, ctx.NextMaxIfcId,
              guid,
              ctx.OwnerHistory(guid),
              ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
              ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
              objectType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, objectType).IfcId),
              ctx.ObjectPlacement(guid),
              ctx.Representation(guid),
              ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
              new Entry<IfcCableSegmentTypeEnum>((predefinedTypeEnum == 0) ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum)
              );
        }

    }
}
