/*
 * Builds IFC4 type-object entities for export, one static method per type, each taking an
 * element's QGuid and the shared ExportContext. Eight of the nine methods look up a stored
 * predefined-type string and map it by exact string match onto the matching IFC4 enum. A missing
 * or unrecognised value becomes NOTDEFINED. Each then passes that enum, together with the common
 * object-definition and type-object attributes read through ctx, to the entity constructor. For
 * the cable carrier segment, cable segment, electric flow storage device and tank types, names
 * with no IFC4 member are folded into USERDEFINED and kept in a derived element type string; the
 * conveyor segment type is written as a plain distribution element type. The property tables, the
 * database and NextMaxIfcId all come from ctx.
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
        /// Every listed compressor name maps to the IFC4 member of the same name, so nothing is
        /// folded into USERDEFINED and the stored ElementType is passed straight through
        /// StringPropertyToObteviaString.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1CompressorType (QGuid guid, ExportContext ctx)
        {
            // The result is null both when no entry exists for this guid and path and when the
            // entry exists but holds no value, so the switch below treats the two cases alike.
            var tempvar1 = !(ctx.Properties.StringProperties.TryGetValue (guid,  new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_CompressorType), out var temp1) && temp1.HasValue) ? null : temp1.Value;
            // The switch compares exact, case-sensitive strings: "ROTARY" gives ROTARY, while
            // "rotary", an empty string, any unlisted name and null all end in NOTDEFINED.
            var predefinedType = tempvar1; var tempvar2 = predefinedType switch  {
            null => IfcCompressorTypeEnum.NOTDEFINED,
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
            _ => IfcCompressorTypeEnum.NOTDEFINED,
        }; var ifcCompressorTypeEnum = tempvar2; { return new IfcCompressorType (ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory (guid), /*  Table: IfcObjectDefinition:   */ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets (guid), ctx.RepresentationMaps (guid),   /*  Table: IfcTypeObject:    */ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),   /*  Table: IfcCompressorType:   */new Entry <IfcCompressorTypeEnum> ((byte) ifcCompressorTypeEnum == 0 ? DataEntry.Null :  DataEntry.Value,  ifcCompressorTypeEnum)); }; }

        /// <summary>
        /// Fan types follow the compressor flow. The last constructor argument casts the enum to
        /// byte: a zero byte value is stored with DataEntry.Null and any other with
        /// DataEntry.Value, and the enum itself is passed in both cases.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1FanType (QGuid guid, ExportContext ctx)
        {
            // A missing property or an entry without a value yields null, which the first switch
            // arm turns into NOTDEFINED.
            var tempvar3 = !(ctx.Properties.StringProperties.TryGetValue (guid,  new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_FanType), out var temp2) && temp2.HasValue) ? null : temp2.Value;
            // An unlisted fan name, such as a misspelt value, ends in NOTDEFINED rather than
            // USERDEFINED, and this method does not carry the stored string into the entity.
            var predefinedType = tempvar3; var tempvar4 = predefinedType switch  {
            null => IfcFanTypeEnum.NOTDEFINED,
            "CENTRIFUGALFORWARDCURVED" => IfcFanTypeEnum.CENTRIFUGALFORWARDCURVED,
            "CENTRIFUGALRADIAL" => IfcFanTypeEnum.CENTRIFUGALRADIAL,
            "CENTRIFUGALBACKWARDINCLINEDCURVED" => IfcFanTypeEnum.CENTRIFUGALBACKWARDINCLINEDCURVED,
            "CENTRIFUGALAIRFOIL" => IfcFanTypeEnum.CENTRIFUGALAIRFOIL,
            "TUBEAXIAL" => IfcFanTypeEnum.TUBEAXIAL,
            "VANEAXIAL" => IfcFanTypeEnum.VANEAXIAL,
            "PROPELLORAXIAL" => IfcFanTypeEnum.PROPELLORAXIAL,
            "USERDEFINED" => IfcFanTypeEnum.USERDEFINED,
            _ => IfcFanTypeEnum.NOTDEFINED,
        }; var ifcFanTypeEnum = tempvar4; { return new IfcFanType (ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory (guid), /*  Table: IfcObjectDefinition:   */ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets (guid), ctx.RepresentationMaps (guid),   /*  Table: IfcTypeObject:    */ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),   /*  Table: IfcFanType:   */new Entry <IfcFanTypeEnum> ((byte) ifcFanTypeEnum == 0 ? DataEntry.Null :  DataEntry.Value,  ifcFanTypeEnum)); }; }

        /// <summary>
        /// Each recognised pump name, including the two listed after USERDEFINED, maps to its
        /// same-named member, and ElementType is passed through from the stored property.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1PumpType (QGuid guid, ExportContext ctx)
        {
            // Uses the same guarded lookup, keyed by PredefinedType_PumpType.
            var tempvar5 = !(ctx.Properties.StringProperties.TryGetValue (guid,  new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_PumpType), out var temp3) && temp3.HasValue) ? null : temp3.Value;
            // Example: "SUMPPUMP" gives SUMPPUMP, while "NOTDEFINED" is not listed and reaches
            // NOTDEFINED only through the discard arm.
            var predefinedType = tempvar5; var tempvar6 = predefinedType switch  {
            null => IfcPumpTypeEnum.NOTDEFINED,
            "CIRCULATOR" => IfcPumpTypeEnum.CIRCULATOR,
            "ENDSUCTION" => IfcPumpTypeEnum.ENDSUCTION,
            "SPLITCASE" => IfcPumpTypeEnum.SPLITCASE,
            "VERTICALINLINE" => IfcPumpTypeEnum.VERTICALINLINE,
            "VERTICALTURBINE" => IfcPumpTypeEnum.VERTICALTURBINE,
            "USERDEFINED" => IfcPumpTypeEnum.USERDEFINED,
            "SUBMERSIBLEPUMP" => IfcPumpTypeEnum.SUBMERSIBLEPUMP,
            "SUMPPUMP" => IfcPumpTypeEnum.SUMPPUMP,
            _ => IfcPumpTypeEnum.NOTDEFINED,
        }; var ifcPumpTypeEnum = tempvar6; { return new IfcPumpType (ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory (guid), /*  Table: IfcObjectDefinition:   */ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets (guid), ctx.RepresentationMaps (guid),   /*  Table: IfcTypeObject:    */ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),   /*  Table: IfcPumpType:   */new Entry <IfcPumpTypeEnum> ((byte) ifcPumpTypeEnum == 0 ? DataEntry.Null :  DataEntry.Value,  ifcPumpTypeEnum)); }; }

        /// <summary>
        /// Here the element type is computed instead of passed through. The IfcTypeObject arguments
        /// therefore end at Tag, and the computed element type entry comes next, before the
        /// predefined type entry.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1CableCarrierSegmentType (QGuid guid, ExportContext ctx)
        {
            // A null here means no usable predefined type. The value is also used below, where it
            // is compared with "USERDEFINED" and concatenated into a fallback name.
            var tempvar7 = !(ctx.Properties.StringProperties.TryGetValue (guid,  new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_CableCarrierSegmentType), out var temp4) && temp4.HasValue) ? null : temp4.Value;
            // CABLEBRACKET, CATENARYWIRE and DROPPER have no IFC4 member and are folded into
            // USERDEFINED, so their original string survives only through the element type
            // computed next. The stored ElementType is read right after the switch.
            var predefinedType = tempvar7; var tempvar8 = predefinedType switch  {
            null => IfcCableCarrierSegmentTypeEnum.NOTDEFINED,
            "CABLELADDERSEGMENT" => IfcCableCarrierSegmentTypeEnum.CABLELADDERSEGMENT,
            "CABLETRAYSEGMENT" => IfcCableCarrierSegmentTypeEnum.CABLETRAYSEGMENT,
            "CABLETRUNKINGSEGMENT" => IfcCableCarrierSegmentTypeEnum.CABLETRUNKINGSEGMENT,
            "CONDUITSEGMENT" => IfcCableCarrierSegmentTypeEnum.CONDUITSEGMENT,
            "USERDEFINED" => IfcCableCarrierSegmentTypeEnum.USERDEFINED,
            "CABLEBRACKET" => IfcCableCarrierSegmentTypeEnum.USERDEFINED,
            "CATENARYWIRE" => IfcCableCarrierSegmentTypeEnum.USERDEFINED,
            "DROPPER" => IfcCableCarrierSegmentTypeEnum.USERDEFINED,
            _ => IfcCableCarrierSegmentTypeEnum.NOTDEFINED,
        }; var ifcCableCarrierSegmentTypeEnum = tempvar8; var tempvar9 = !(ctx.Properties.StringProperties.TryGetValue (guid,  new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var temp5) && temp5.HasValue) ? null : temp5.Value;
            // The fallback name is used only when the enum is USERDEFINED but the input was not
            // literally "USERDEFINED", which means one of the folded names. Example: "DROPPER"
            // with no stored ElementType gives "Ifc4x3.IfcCableCarrierSegmentType.DROPPER", but a
            // stored ElementType "Hanger" wins through ??. For "CABLETRAYSEGMENT" or
            // "USERDEFINED", the stored ElementType, possibly null, is used as it is.
            var tempvar10 = ifcCableCarrierSegmentTypeEnum != IfcCableCarrierSegmentTypeEnum.USERDEFINED || predefinedType == "USERDEFINED" ? tempvar9 : tempvar9 ?? "Ifc4x3.IfcCableCarrierSegmentType." + predefinedType;
            // The element type comes from the stored ElementType (or the IFC 4.3 type name kept
            // above). A null element type is written as a null entry with IfcId.Null, and no string
            // is spawned in the database.
            var elementType = tempvar10; { return new IfcCableCarrierSegmentType (ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory (guid), /*  Table: IfcObjectDefinition:   */ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets (guid), ctx.RepresentationMaps (guid),   /*  Table: IfcTypeObject:    */ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),   /*  Table: IfcCableCarrierSegmentType:   */elementType != null ? new Entry <IfcId> (DataEntry.Value,  ObteviaString.Spawn (ctx.Database, elementType).IfcId) : new Entry <IfcId> (DataEntry.Null,  IfcId.Null), new Entry <IfcCableCarrierSegmentTypeEnum> ((byte) ifcCableCarrierSegmentTypeEnum == 0 ? DataEntry.Null :  DataEntry.Value,  ifcCableCarrierSegmentTypeEnum)); }; }

        /// <summary>
        /// Follows the same element-type computation as the cable carrier segment method, with its
        /// own list of folded names.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1CableSegmentType (QGuid guid, ExportContext ctx)
        {
            // Reads PredefinedType_CableSegmentType. An absent or valueless entry gives null and
            // later NOTDEFINED.
            var tempvar11 = !(ctx.Properties.StringProperties.TryGetValue (guid,  new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_CableSegmentType), out var temp6) && temp6.HasValue) ? null : temp6.Value;
            // The six names from CONTACTWIRESEGMENT to WIREPAIRSEGMENT collapse to USERDEFINED,
            // while BUSBARSEGMENT and CORESEGMENT map to their own members. Any other string,
            // including a lower-case spelling, gives NOTDEFINED and gets no fallback name.
            var predefinedType = tempvar11; var tempvar12 = predefinedType switch  {
            null => IfcCableSegmentTypeEnum.NOTDEFINED,
            "CABLESEGMENT" => IfcCableSegmentTypeEnum.CABLESEGMENT,
            "CONDUCTORSEGMENT" => IfcCableSegmentTypeEnum.CONDUCTORSEGMENT,
            "USERDEFINED" => IfcCableSegmentTypeEnum.USERDEFINED,
            "BUSBARSEGMENT" => IfcCableSegmentTypeEnum.BUSBARSEGMENT,
            "CORESEGMENT" => IfcCableSegmentTypeEnum.CORESEGMENT,
            "CONTACTWIRESEGMENT" => IfcCableSegmentTypeEnum.USERDEFINED,
            "FIBERSEGMENT" => IfcCableSegmentTypeEnum.USERDEFINED,
            "FIBERTUBE" => IfcCableSegmentTypeEnum.USERDEFINED,
            "OPTICALCABLESEGMENT" => IfcCableSegmentTypeEnum.USERDEFINED,
            "STITCHWIRE" => IfcCableSegmentTypeEnum.USERDEFINED,
            "WIREPAIRSEGMENT" => IfcCableSegmentTypeEnum.USERDEFINED,
            _ => IfcCableSegmentTypeEnum.NOTDEFINED,
        }; var ifcCableSegmentTypeEnum = tempvar12; var tempvar13 = !(ctx.Properties.StringProperties.TryGetValue (guid,  new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var temp7) && temp7.HasValue) ? null : temp7.Value;
            // Example: "FIBERTUBE" with no ElementType yields
            // "Ifc4x3.IfcCableSegmentType.FIBERTUBE". A null predefinedType gives NOTDEFINED, so
            // the first condition holds, the stored ElementType is used, and the concatenation
            // never sees null.
            var tempvar14 = ifcCableSegmentTypeEnum != IfcCableSegmentTypeEnum.USERDEFINED || predefinedType == "USERDEFINED" ? tempvar13 : tempvar13 ?? "Ifc4x3.IfcCableSegmentType." + predefinedType;
            // A non-null element type is passed with ctx.Database to ObteviaString.Spawn and
            // referenced by the IfcId of the result. The enum entry is the last argument, so the
            // argument order must match the IfcCableSegmentType constructor.
            var elementType = tempvar14; { return new IfcCableSegmentType (ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory (guid), /*  Table: IfcObjectDefinition:   */ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets (guid), ctx.RepresentationMaps (guid),   /*  Table: IfcTypeObject:    */ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),   /*  Table: IfcCableSegmentType:   */elementType != null ? new Entry <IfcId> (DataEntry.Value,  ObteviaString.Spawn (ctx.Database, elementType).IfcId) : new Entry <IfcId> (DataEntry.Null,  IfcId.Null), new Entry <IfcCableSegmentTypeEnum> ((byte) ifcCableSegmentTypeEnum == 0 ? DataEntry.Null :  DataEntry.Value,  ifcCableSegmentTypeEnum)); }; }

        /// <summary>
        /// Conveyor segment types are written as a generic IfcDistributionElementType, with only
        /// the object-definition and type-object attributes and ElementType passed through.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1ConveyorSegmentType (QGuid guid, ExportContext ctx)
        {
            // No predefined type is read here, so the specific kind of conveyor segment reaches
            // the output only if it is already in the stored ElementType string.
            return new IfcDistributionElementType (ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory (guid), /*  Table: IfcObjectDefinition:   */ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets (guid), ctx.RepresentationMaps (guid),   /*  Table: IfcTypeObject:    */ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType))); }

        /// <summary>
        /// Duct segment types recognise only three names, and ElementType is passed through
        /// unchanged.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1DuctSegmentType (QGuid guid, ExportContext ctx)
        {
            // Uses the same guarded lookup, keyed by PredefinedType_DuctSegmentType.
            var tempvar15 = !(ctx.Properties.StringProperties.TryGetValue (guid,  new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_DuctSegmentType), out var temp8) && temp8.HasValue) ? null : temp8.Value;
            // "RIGIDSEGMENT", "FLEXIBLESEGMENT" and "USERDEFINED" map to their members. Everything
            // else, null included, becomes NOTDEFINED, which is then written as a null or a value
            // entry according to its byte value.
            var predefinedType = tempvar15; var tempvar16 = predefinedType switch  {
            null => IfcDuctSegmentTypeEnum.NOTDEFINED,
            "RIGIDSEGMENT" => IfcDuctSegmentTypeEnum.RIGIDSEGMENT,
            "FLEXIBLESEGMENT" => IfcDuctSegmentTypeEnum.FLEXIBLESEGMENT,
            "USERDEFINED" => IfcDuctSegmentTypeEnum.USERDEFINED,
            _ => IfcDuctSegmentTypeEnum.NOTDEFINED,
        }; var ifcDuctSegmentTypeEnum = tempvar16; { return new IfcDuctSegmentType (ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory (guid), /*  Table: IfcObjectDefinition:   */ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets (guid), ctx.RepresentationMaps (guid),   /*  Table: IfcTypeObject:    */ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),   /*  Table: IfcDuctSegmentType:   */new Entry <IfcDuctSegmentTypeEnum> ((byte) ifcDuctSegmentTypeEnum == 0 ? DataEntry.Null :  DataEntry.Value,  ifcDuctSegmentTypeEnum)); }; }

        /// <summary>
        /// Pipe segment types work like duct segment types, but GUTTER, SPOOL and CULVERT are also
        /// recognised.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1PipeSegmentType (QGuid guid, ExportContext ctx)
        {
            // Reads PredefinedType_PipeSegmentType for the guid, giving null when the entry is
            // missing or has no value.
            var tempvar17 = !(ctx.Properties.StringProperties.TryGetValue (guid,  new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_PipeSegmentType), out var temp9) && temp9.HasValue) ? null : temp9.Value;
            // "CULVERT" maps directly to CULVERT rather than to USERDEFINED, so no element type
            // name is derived for it and the stored ElementType is used as it is.
            var predefinedType = tempvar17; var tempvar18 = predefinedType switch  {
            null => IfcPipeSegmentTypeEnum.NOTDEFINED,
            "FLEXIBLESEGMENT" => IfcPipeSegmentTypeEnum.FLEXIBLESEGMENT,
            "RIGIDSEGMENT" => IfcPipeSegmentTypeEnum.RIGIDSEGMENT,
            "GUTTER" => IfcPipeSegmentTypeEnum.GUTTER,
            "SPOOL" => IfcPipeSegmentTypeEnum.SPOOL,
            "USERDEFINED" => IfcPipeSegmentTypeEnum.USERDEFINED,
            "CULVERT" => IfcPipeSegmentTypeEnum.CULVERT,
            _ => IfcPipeSegmentTypeEnum.NOTDEFINED,
        }; var ifcPipeSegmentTypeEnum = tempvar18; { return new IfcPipeSegmentType (ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory (guid), /*  Table: IfcObjectDefinition:   */ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets (guid), ctx.RepresentationMaps (guid),   /*  Table: IfcTypeObject:    */ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),   /*  Table: IfcPipeSegmentType:   */new Entry <IfcPipeSegmentTypeEnum> ((byte) ifcPipeSegmentTypeEnum == 0 ? DataEntry.Null :  DataEntry.Value,  ifcPipeSegmentTypeEnum)); }; }

        /// <summary>
        /// Electric flow storage device types use the computed element type, like the two cable
        /// methods.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1ElectricFlowStorageDeviceType (QGuid guid, ExportContext ctx)
        {
            // Reads PredefinedType_ElectricFlowStorageDeviceType, giving null when the entry is
            // missing or has no value.
            var tempvar19 = !(ctx.Properties.StringProperties.TryGetValue (guid,  new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_ElectricFlowStorageDeviceType), out var temp10) && temp10.HasValue) ? null : temp10.Value;
            // CAPACITOR, COMPENSATOR, INDUCTOR and RECHARGER fold into USERDEFINED, while the
            // similar CAPACITORBANK and INDUCTORBANK keep their own members, so the exact string
            // decides which path is taken.
            var predefinedType = tempvar19; var tempvar20 = predefinedType switch  {
            null => IfcElectricFlowStorageDeviceTypeEnum.NOTDEFINED,
            "BATTERY" => IfcElectricFlowStorageDeviceTypeEnum.BATTERY,
            "CAPACITORBANK" => IfcElectricFlowStorageDeviceTypeEnum.CAPACITORBANK,
            "HARMONICFILTER" => IfcElectricFlowStorageDeviceTypeEnum.HARMONICFILTER,
            "INDUCTORBANK" => IfcElectricFlowStorageDeviceTypeEnum.INDUCTORBANK,
            "UPS" => IfcElectricFlowStorageDeviceTypeEnum.UPS,
            "USERDEFINED" => IfcElectricFlowStorageDeviceTypeEnum.USERDEFINED,
            "CAPACITOR" => IfcElectricFlowStorageDeviceTypeEnum.USERDEFINED,
            "COMPENSATOR" => IfcElectricFlowStorageDeviceTypeEnum.USERDEFINED,
            "INDUCTOR" => IfcElectricFlowStorageDeviceTypeEnum.USERDEFINED,
            "RECHARGER" => IfcElectricFlowStorageDeviceTypeEnum.USERDEFINED,
            _ => IfcElectricFlowStorageDeviceTypeEnum.NOTDEFINED,
        }; var ifcElectricFlowStorageDeviceTypeEnum = tempvar20; var tempvar21 = !(ctx.Properties.StringProperties.TryGetValue (guid,  new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var temp11) && temp11.HasValue) ? null : temp11.Value;
            // Example: "RECHARGER" with no stored ElementType gives
            // "Ifc4x3.IfcElectricFlowStorageDeviceType.RECHARGER", while "UPS" keeps the stored
            // ElementType or null.
            var tempvar22 = ifcElectricFlowStorageDeviceTypeEnum != IfcElectricFlowStorageDeviceTypeEnum.USERDEFINED || predefinedType == "USERDEFINED" ? tempvar21 : tempvar21 ?? "Ifc4x3.IfcElectricFlowStorageDeviceType." + predefinedType;
            // As in the other computed cases, the element type entry comes before the enum entry,
            // and ElementType is not also passed through StringPropertyToObteviaString.
            var elementType = tempvar22; { return new IfcElectricFlowStorageDeviceType (ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory (guid), /*  Table: IfcObjectDefinition:   */ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets (guid), ctx.RepresentationMaps (guid),   /*  Table: IfcTypeObject:    */ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),   /*  Table: IfcElectricFlowStorageDeviceType:   */elementType != null ? new Entry <IfcId> (DataEntry.Value,  ObteviaString.Spawn (ctx.Database, elementType).IfcId) : new Entry <IfcId> (DataEntry.Null,  IfcId.Null), new Entry <IfcElectricFlowStorageDeviceTypeEnum> ((byte) ifcElectricFlowStorageDeviceTypeEnum == 0 ? DataEntry.Null :  DataEntry.Value,  ifcElectricFlowStorageDeviceTypeEnum)); }; }

        /// <summary>
        /// Tank types use the computed element type, with OILRETENTIONTRAY as the only folded name.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1TankType (QGuid guid, ExportContext ctx)
        {
            // Reads PredefinedType_TankType for the guid, giving null when the entry is missing or
            // has no value.
            var tempvar23 = !(ctx.Properties.StringProperties.TryGetValue (guid,  new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_TankType), out var temp12) && temp12.HasValue) ? null : temp12.Value;
            // Unlike the other switches, this one matches "NOTDEFINED" explicitly, which gives the
            // same result the discard arm would. BASIN, BREAKPRESSURE, FEEDANDEXPANSION, STORAGE
            // and VESSEL map to their own members.
            var predefinedType = tempvar23; var tempvar24 = predefinedType switch  {
            null => IfcTankTypeEnum.NOTDEFINED,
            "USERDEFINED" => IfcTankTypeEnum.USERDEFINED,
            "EXPANSION" => IfcTankTypeEnum.EXPANSION,
            "PRESSUREVESSEL" => IfcTankTypeEnum.PRESSUREVESSEL,
            "NOTDEFINED" => IfcTankTypeEnum.NOTDEFINED,
            "BASIN" => IfcTankTypeEnum.BASIN,
            "BREAKPRESSURE" => IfcTankTypeEnum.BREAKPRESSURE,
            "FEEDANDEXPANSION" => IfcTankTypeEnum.FEEDANDEXPANSION,
            "STORAGE" => IfcTankTypeEnum.STORAGE,
            "VESSEL" => IfcTankTypeEnum.VESSEL,
            "OILRETENTIONTRAY" => IfcTankTypeEnum.USERDEFINED,
            _ => IfcTankTypeEnum.NOTDEFINED,
        }; var ifcTankTypeEnum = tempvar24; var tempvar25 = !(ctx.Properties.StringProperties.TryGetValue (guid,  new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var temp13) && temp13.HasValue) ? null : temp13.Value;
            // Example: "OILRETENTIONTRAY" with no ElementType gives
            // "Ifc4x3.IfcTankType.OILRETENTIONTRAY". "NOTDEFINED", "EXPANSION" or an unknown
            // string keeps the stored ElementType, possibly null, without any fallback name.
            var tempvar26 = ifcTankTypeEnum != IfcTankTypeEnum.USERDEFINED || predefinedType == "USERDEFINED" ? tempvar25 : tempvar25 ?? "Ifc4x3.IfcTankType." + predefinedType;
            // As elsewhere, the enum entry is null or value according to its byte value, and the
            // element type entry is built from elementType rather than from the raw stored
            // property.
            var elementType = tempvar26; { return new IfcTankType (ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory (guid), /*  Table: IfcObjectDefinition:   */ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), ctx.HasPropertySets (guid), ctx.RepresentationMaps (guid),   /*  Table: IfcTypeObject:    */ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),   /*  Table: IfcTankType:   */elementType != null ? new Entry <IfcId> (DataEntry.Value,  ObteviaString.Spawn (ctx.Database, elementType).IfcId) : new Entry <IfcId> (DataEntry.Null,  IfcId.Null), new Entry <IfcTankTypeEnum> ((byte) ifcTankTypeEnum == 0 ? DataEntry.Null :  DataEntry.Value,  ifcTankTypeEnum)); }; }

    }
}
