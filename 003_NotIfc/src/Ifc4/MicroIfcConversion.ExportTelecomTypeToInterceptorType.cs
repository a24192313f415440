/*
 * Builds IFC4 type objects from the property data stored for one entity guid, one method per
 * source type, each returning the new object as an IfcObjectDefinition. Most methods read a
 * predefined-type string from ctx.Properties and map it to a target enum with an exact-match
 * switch. They then pass that enum and the shared attributes to the target constructor, together
 * with ctx.Database and ctx.NextMaxIfcId. Two source types are written as a different target class
 * and keep their subtype text as a generated element type string. One is written as a plain
 * distribution element type with no enum.
 */
using System;
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;

namespace NotIfc.Ifc4 {
  public static partial class MicroIfcConversion {
    //Type: IfcMobileTelecommunicationsApplianceType
    private static IfcObjectDefinition ExportIfc4Add2Tc1MobileTelecommunicationsApplianceType(QGuid guid, ExportContext ctx) {
      // Stays null when the guid has no stored predefined type, or when the stored property has no
      // value. A null then falls to the default branch of the switch below and also feeds the
      // generated string further down.
      string              predefinedType        = null;
      StringProperty      predefinedTypePropertyValue;
      // Both tests are needed. TryGetValue succeeding only shows that an entry exists, and
      // HasValue skips entries that hold no text.
      if (ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcMobileTelecommunicationsApplianceType_PredefinedType), out predefinedTypePropertyValue) && predefinedTypePropertyValue.HasValue) {
        predefinedType = predefinedTypePropertyValue.Value;
      }
      // Every branch, including NOTDEFINED and the default for null or unknown text, assigns
      // USERDEFINED. The distinguishing subtype therefore survives only in the element type string
      // built below.
      IfcCommunicationsApplianceTypeEnum predefinedTypeValue;      switch (predefinedType) {
        // Case labels match the whole string exactly and case-sensitively, so "accesspoint"
        // reaches the default branch; here that gives the same enum result.
        case "ACCESSPOINT": { predefinedTypeValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED; } break;
        case "BASEBANDUNIT": { predefinedTypeValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED; } break;
        case "BASETRANSCEIVERSTATION": { predefinedTypeValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED; } break;
        case "E_UTRAN_NODE_B": { predefinedTypeValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED; } break;
        case "GATEWAY_GPRS_SUPPORT_NODE": { predefinedTypeValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED; } break;
        case "MASTERUNIT": { predefinedTypeValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED; } break;
        case "MOBILESWITCHINGCENTER": { predefinedTypeValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED; } break;
        case "MSCSERVER": { predefinedTypeValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED; } break;
        case "PACKETCONTROLUNIT": { predefinedTypeValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED; } break;
        case "REMOTERADIOUNIT": { predefinedTypeValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED; } break;
        case "REMOTEUNIT": { predefinedTypeValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED; } break;
        case "SERVICE_GPRS_SUPPORT_NODE": { predefinedTypeValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED; } break;
        case "SUBSCRIBERSERVER": { predefinedTypeValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED; } break;
        case "USERDEFINED": { predefinedTypeValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED; } break;
        case "NOTDEFINED": { predefinedTypeValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED; } break;
        // Reached for null, for an empty string, and for any text not listed above.
        default: {
          predefinedTypeValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
        } break;
      }
      // Becomes the user-defined type attribute of the result. An explicitly stored value takes
      // priority over the generated fallback.
      string              predefinedTypePropertyUserDefinedTypeValue = null;
      StringProperty      predefinedTypePropertyUserDefinedTypePropertyValue;
      // Reads the IfcElementType_ElementType path, not the ElementType path used by the methods in
      // this class that call StringPropertyToObteviaString.
      if (ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), out predefinedTypePropertyUserDefinedTypePropertyValue) && predefinedTypePropertyUserDefinedTypePropertyValue.HasValue) {
        predefinedTypePropertyUserDefinedTypeValue = predefinedTypePropertyUserDefinedTypePropertyValue.Value;
      }
      // Every branch of the switch sets USERDEFINED, so the first test holds for each input. The
      // fallback is generated only when no element type was stored and the source text was not
      // literally USERDEFINED. Example: "MSCSERVER" with nothing stored gives
      // "Ifc4x3.IfcMobileTelecommunicationsApplianceType.MSCSERVER". "USERDEFINED" leaves the
      // value null.
      if (predefinedTypeValue == IfcCommunicationsApplianceTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && predefinedTypePropertyUserDefinedTypeValue == null) {
        // C# concatenation treats a null string as empty. An entity with no stored predefined type
        // therefore gets the prefix ending in a dot with nothing after it, and "NOTDEFINED" gives
        // a suffix of NOTDEFINED.
        predefinedTypePropertyUserDefinedTypeValue = ("Ifc4x3.IfcMobileTelecommunicationsApplianceType." + predefinedType);
      }
      // The user-defined type, when not null, is created as a database string through
      // ObteviaString.Spawn and referenced by its IfcId; otherwise a null entry with IfcId.Null is
      // written. The enum entry is marked null whenever the value equals the enum's default (zero)
      // value. Whether USERDEFINED is written therefore depends on its position in that enum.
      return new IfcCommunicationsApplianceType(ctx.Database, ctx.NextMaxIfcId, guid,
        ctx.OwnerHistory(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
        ctx.HasPropertySets(guid),
        ctx.RepresentationMaps(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
        predefinedTypePropertyUserDefinedTypeValue != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, predefinedTypePropertyUserDefinedTypeValue).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
        new Entry<IfcCommunicationsApplianceTypeEnum>(predefinedTypeValue == default ? DataEntry.Null : DataEntry.Value, predefinedTypeValue)
      );
    }
    //Type: IfcOutletType
    private static IfcObjectDefinition ExportIfc4Add2Tc1OutletType(QGuid guid, ExportContext ctx) {
      // Null unless a stored predefined-type property with a value exists for this guid.
      string              predefinedType        = null;
      StringProperty      predefinedTypePropertyValue;
      if (ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcOutletType_PredefinedType), out predefinedTypePropertyValue) && predefinedTypePropertyValue.HasValue) {
        predefinedType = predefinedTypePropertyValue.Value;
      }
      // Each known text maps to the enum member of the same name. Null and unrecognised text go to
      // NOTDEFINED without any exception, and the original text is not kept anywhere in the
      // result.
      IfcOutletTypeEnum predefinedTypeValue;      switch (predefinedType) {
        case "AUDIOVISUALOUTLET": { predefinedTypeValue = IfcOutletTypeEnum.AUDIOVISUALOUTLET; } break;
        case "COMMUNICATIONSOUTLET": { predefinedTypeValue = IfcOutletTypeEnum.COMMUNICATIONSOUTLET; } break;
        case "POWEROUTLET": { predefinedTypeValue = IfcOutletTypeEnum.POWEROUTLET; } break;
        case "USERDEFINED": { predefinedTypeValue = IfcOutletTypeEnum.USERDEFINED; } break;
        case "NOTDEFINED": { predefinedTypeValue = IfcOutletTypeEnum.NOTDEFINED; } break;
        // DATAOUTLET and TELEPHONEOUTLET follow USERDEFINED and NOTDEFINED. Case order in a switch
        // on constant strings has no effect on which branch runs.
        case "DATAOUTLET": { predefinedTypeValue = IfcOutletTypeEnum.DATAOUTLET; } break;
        case "TELEPHONEOUTLET": { predefinedTypeValue = IfcOutletTypeEnum.TELEPHONEOUTLET; } break;
        default: {
          // Example: a stored value of "Poweroutlet" differs in case from every label and ends up
          // here as NOTDEFINED.
          predefinedTypeValue = IfcOutletTypeEnum.NOTDEFINED;
        } break;
      }
      // The element type is taken directly from the ElementType path, with no generated fallback.
      // A missing value is left to StringPropertyToObteviaString. The enum entry is written as
      // null when the value equals the enum's zero value, so the outcome for NOTDEFINED depends on
      // where it sits in that enum.
      return new IfcOutletType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
        ctx.HasPropertySets(guid),
        ctx.RepresentationMaps(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
        new Entry<IfcOutletTypeEnum>(predefinedTypeValue == default ? DataEntry.Null : DataEntry.Value, predefinedTypeValue)
      );
    }
    //Type: IfcSanitaryTerminalType
    private static IfcObjectDefinition ExportIfc4Add2Tc1SanitaryTerminalType(QGuid guid, ExportContext ctx) {
      // Filled only from a present property that has a value; otherwise the switch below sees
      // null.
      string              predefinedType        = null;
      StringProperty      predefinedTypePropertyValue;
      if (ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcSanitaryTerminalType_PredefinedType), out predefinedTypePropertyValue) && predefinedTypePropertyValue.HasValue) {
        predefinedType = predefinedTypePropertyValue.Value;
      }
      // A one-to-one text-to-member table covering ten concrete terminal kinds plus USERDEFINED
      // and NOTDEFINED. Adding a new kind means adding both a case here and the matching enum
      // member.
      IfcSanitaryTerminalTypeEnum predefinedTypeValue;      switch (predefinedType) {
        case "BATH": { predefinedTypeValue = IfcSanitaryTerminalTypeEnum.BATH; } break;
        case "BIDET": { predefinedTypeValue = IfcSanitaryTerminalTypeEnum.BIDET; } break;
        case "CISTERN": { predefinedTypeValue = IfcSanitaryTerminalTypeEnum.CISTERN; } break;
        case "SHOWER": { predefinedTypeValue = IfcSanitaryTerminalTypeEnum.SHOWER; } break;
        case "SINK": { predefinedTypeValue = IfcSanitaryTerminalTypeEnum.SINK; } break;
        case "SANITARYFOUNTAIN": { predefinedTypeValue = IfcSanitaryTerminalTypeEnum.SANITARYFOUNTAIN; } break;
        case "TOILETPAN": { predefinedTypeValue = IfcSanitaryTerminalTypeEnum.TOILETPAN; } break;
        case "URINAL": { predefinedTypeValue = IfcSanitaryTerminalTypeEnum.URINAL; } break;
        case "WASHHANDBASIN": { predefinedTypeValue = IfcSanitaryTerminalTypeEnum.WASHHANDBASIN; } break;
        case "WCSEAT": { predefinedTypeValue = IfcSanitaryTerminalTypeEnum.WCSEAT; } break;
        case "USERDEFINED": { predefinedTypeValue = IfcSanitaryTerminalTypeEnum.USERDEFINED; } break;
        case "NOTDEFINED": { predefinedTypeValue = IfcSanitaryTerminalTypeEnum.NOTDEFINED; } break;
        // Covers null, empty and unknown text alike, for example "BASIN", which is not a label.
        default: {
          predefinedTypeValue = IfcSanitaryTerminalTypeEnum.NOTDEFINED;
        } break;
      }
      // Uses the same constructor argument order as the outlet method: the common attributes, then
      // the element type string, then the enum entry. That entry is null when the value equals the
      // enum's zero value.
      return new IfcSanitaryTerminalType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
        ctx.HasPropertySets(guid),
        ctx.RepresentationMaps(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
        new Entry<IfcSanitaryTerminalTypeEnum>(predefinedTypeValue == default ? DataEntry.Null : DataEntry.Value, predefinedTypeValue)
      );
    }
    //Type: IfcSignalType
    private static IfcObjectDefinition ExportIfc4Add2Tc1SignalType(QGuid guid, ExportContext ctx) {
      // Stays null when nothing usable is stored. A null then produces the bare prefix in the
      // generated element type below.
      string              predefinedType        = null;
      StringProperty      predefinedTypePropertyValue;
      if (ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcSignalType_PredefinedType), out predefinedTypePropertyValue) && predefinedTypePropertyValue.HasValue) {
        predefinedType = predefinedTypePropertyValue.Value;
      }
      // AUDIO, MIXED, VISUAL, USERDEFINED, NOTDEFINED and any other text all give USERDEFINED in
      // the audio-visual appliance enum. The subtype is carried only by the element type string.
      IfcAudioVisualApplianceTypeEnum predefinedTypeValue;      switch (predefinedType) {
        case "AUDIO": { predefinedTypeValue = IfcAudioVisualApplianceTypeEnum.USERDEFINED; } break;
        case "MIXED": { predefinedTypeValue = IfcAudioVisualApplianceTypeEnum.USERDEFINED; } break;
        case "VISUAL": { predefinedTypeValue = IfcAudioVisualApplianceTypeEnum.USERDEFINED; } break;
        case "USERDEFINED": { predefinedTypeValue = IfcAudioVisualApplianceTypeEnum.USERDEFINED; } break;
        case "NOTDEFINED": { predefinedTypeValue = IfcAudioVisualApplianceTypeEnum.USERDEFINED; } break;
        default: {
          predefinedTypeValue = IfcAudioVisualApplianceTypeEnum.USERDEFINED;
        } break;
      }
      // Holds the explicit element type if one is stored, else possibly the generated value from
      // the test below.
      string              predefinedTypePropertyUserDefinedTypeValue = null;
      StringProperty      predefinedTypePropertyUserDefinedTypePropertyValue;
      // Like the mobile telecommunications method, this reads the IfcElementType_ElementType path
      // rather than ElementType.
      if (ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), out predefinedTypePropertyUserDefinedTypePropertyValue) && predefinedTypePropertyUserDefinedTypePropertyValue.HasValue) {
        predefinedTypePropertyUserDefinedTypeValue = predefinedTypePropertyUserDefinedTypePropertyValue.Value;
      }
      // The first test is true for every input because each switch branch sets USERDEFINED. A
      // fallback is built only when no element type was stored and the source text was not
      // "USERDEFINED".
      if (predefinedTypeValue == IfcAudioVisualApplianceTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && predefinedTypePropertyUserDefinedTypeValue == null) {
        // Example: "VISUAL" with nothing stored gives "Ifc4x3.IfcSignalType.VISUAL". A missing
        // predefined type gives "Ifc4x3.IfcSignalType." because null concatenates as empty.
        predefinedTypePropertyUserDefinedTypeValue = ("Ifc4x3.IfcSignalType." + predefinedType);
      }
      // The result is an audio-visual appliance type, not a signal type. A non-null element type
      // string is spawned into ctx.Database and referenced by IfcId, and a null one becomes a null
      // entry. The enum entry is null when the value equals the enum's zero value.
      return new IfcAudioVisualApplianceType(ctx.Database, ctx.NextMaxIfcId, guid,
        ctx.OwnerHistory(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
        ctx.HasPropertySets(guid),
        ctx.RepresentationMaps(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
        predefinedTypePropertyUserDefinedTypeValue != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, predefinedTypePropertyUserDefinedTypeValue).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
        new Entry<IfcAudioVisualApplianceTypeEnum>(predefinedTypeValue == default ? DataEntry.Null : DataEntry.Value, predefinedTypeValue)
      );
    }
    //Type: IfcSpaceHeaterType
    private static IfcObjectDefinition ExportIfc4Add2Tc1SpaceHeaterType(QGuid guid, ExportContext ctx) {
      // Null when no predefined-type property with a value is stored for the guid.
      string              predefinedType        = null;
      StringProperty      predefinedTypePropertyValue;
      if (ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcSpaceHeaterType_PredefinedType), out predefinedTypePropertyValue) && predefinedTypePropertyValue.HasValue) {
        predefinedType = predefinedTypePropertyValue.Value;
      }
      // Only two concrete kinds are recognised, RADIATOR and CONVECTOR. Every other text, and
      // null, becomes NOTDEFINED unless it is exactly "USERDEFINED".
      IfcSpaceHeaterTypeEnum predefinedTypeValue;      switch (predefinedType) {
        case "RADIATOR": { predefinedTypeValue = IfcSpaceHeaterTypeEnum.RADIATOR; } break;
        case "CONVECTOR": { predefinedTypeValue = IfcSpaceHeaterTypeEnum.CONVECTOR; } break;
        case "USERDEFINED": { predefinedTypeValue = IfcSpaceHeaterTypeEnum.USERDEFINED; } break;
        case "NOTDEFINED": { predefinedTypeValue = IfcSpaceHeaterTypeEnum.NOTDEFINED; } break;
        // Example: "BASEBOARD" matches no label and lands here as NOTDEFINED.
        default: {
          predefinedTypeValue = IfcSpaceHeaterTypeEnum.NOTDEFINED;
        } break;
      }
      // Element type comes from the ElementType path unchanged. The enum entry is null when the
      // value equals the enum's zero value.
      return new IfcSpaceHeaterType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
        ctx.HasPropertySets(guid),
        ctx.RepresentationMaps(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
        new Entry<IfcSpaceHeaterTypeEnum>(predefinedTypeValue == default ? DataEntry.Null : DataEntry.Value, predefinedTypeValue)
      );
    }
    //Type: IfcStackTerminalType
    private static IfcObjectDefinition ExportIfc4Add2Tc1StackTerminalType(QGuid guid, ExportContext ctx) {
      // Null unless the property exists and has a value.
      string              predefinedType        = null;
      StringProperty      predefinedTypePropertyValue;
      if (ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcStackTerminalType_PredefinedType), out predefinedTypePropertyValue) && predefinedTypePropertyValue.HasValue) {
        predefinedType = predefinedTypePropertyValue.Value;
      }
      // Exact, case-sensitive matching against three concrete kinds plus USERDEFINED and
      // NOTDEFINED.
      IfcStackTerminalTypeEnum predefinedTypeValue;      switch (predefinedType) {
        case "BIRDCAGE": { predefinedTypeValue = IfcStackTerminalTypeEnum.BIRDCAGE; } break;
        case "COWL": { predefinedTypeValue = IfcStackTerminalTypeEnum.COWL; } break;
        case "RAINWATERHOPPER": { predefinedTypeValue = IfcStackTerminalTypeEnum.RAINWATERHOPPER; } break;
        case "USERDEFINED": { predefinedTypeValue = IfcStackTerminalTypeEnum.USERDEFINED; } break;
        case "NOTDEFINED": { predefinedTypeValue = IfcStackTerminalTypeEnum.NOTDEFINED; } break;
        // Null, empty or unknown text such as "Cowl" ends here as NOTDEFINED.
        default: {
          predefinedTypeValue = IfcStackTerminalTypeEnum.NOTDEFINED;
        } break;
      }
      // Same argument layout as the other direct-mapping methods. No element type is generated;
      // the stored ElementType value is passed through.
      return new IfcStackTerminalType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
        ctx.HasPropertySets(guid),
        ctx.RepresentationMaps(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
        new Entry<IfcStackTerminalTypeEnum>(predefinedTypeValue == default ? DataEntry.Null : DataEntry.Value, predefinedTypeValue)
      );
    }
    //Type: IfcWasteTerminalType
    private static IfcObjectDefinition ExportIfc4Add2Tc1WasteTerminalType(QGuid guid, ExportContext ctx) {
      // Null unless a stored property with a value exists; null selects the default branch.
      string              predefinedType        = null;
      StringProperty      predefinedTypePropertyValue;
      if (ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcWasteTerminalType_PredefinedType), out predefinedTypePropertyValue) && predefinedTypePropertyValue.HasValue) {
        predefinedType = predefinedTypePropertyValue.Value;
      }
      // Seven concrete kinds each map to the member of the same name.
      IfcWasteTerminalTypeEnum predefinedTypeValue;      switch (predefinedType) {
        case "FLOORTRAP": { predefinedTypeValue = IfcWasteTerminalTypeEnum.FLOORTRAP; } break;
        case "FLOORWASTE": { predefinedTypeValue = IfcWasteTerminalTypeEnum.FLOORWASTE; } break;
        case "GULLYSUMP": { predefinedTypeValue = IfcWasteTerminalTypeEnum.GULLYSUMP; } break;
        case "GULLYTRAP": { predefinedTypeValue = IfcWasteTerminalTypeEnum.GULLYTRAP; } break;
        case "ROOFDRAIN": { predefinedTypeValue = IfcWasteTerminalTypeEnum.ROOFDRAIN; } break;
        case "WASTEDISPOSALUNIT": { predefinedTypeValue = IfcWasteTerminalTypeEnum.WASTEDISPOSALUNIT; } break;
        case "WASTETRAP": { predefinedTypeValue = IfcWasteTerminalTypeEnum.WASTETRAP; } break;
        case "USERDEFINED": { predefinedTypeValue = IfcWasteTerminalTypeEnum.USERDEFINED; } break;
        case "NOTDEFINED": { predefinedTypeValue = IfcWasteTerminalTypeEnum.NOTDEFINED; } break;
        // Any text outside the listed labels, for example "FLOORDRAIN", becomes NOTDEFINED.
        default: {
          predefinedTypeValue = IfcWasteTerminalTypeEnum.NOTDEFINED;
        } break;
      }
      // Passes the stored ElementType string and the mapped enum. The enum entry becomes null when
      // the value equals the enum's zero value.
      return new IfcWasteTerminalType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
        ctx.HasPropertySets(guid),
        ctx.RepresentationMaps(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
        new Entry<IfcWasteTerminalTypeEnum>(predefinedTypeValue == default ? DataEntry.Null : DataEntry.Value, predefinedTypeValue)
      );
    }
    //Type: IfcDuctSilencerType
    private static IfcObjectDefinition ExportIfc4Add2Tc1DuctSilencerType(QGuid guid, ExportContext ctx) {
      // Stays null when the guid has no usable predefined-type value.
      string              predefinedType        = null;
      StringProperty      predefinedTypePropertyValue;
      if (ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcDuctSilencerType_PredefinedType), out predefinedTypePropertyValue) && predefinedTypePropertyValue.HasValue) {
        predefinedType = predefinedTypePropertyValue.Value;
      }
      // Three shapes map to members of the same name. USERDEFINED and NOTDEFINED map to
      // themselves.
      IfcDuctSilencerTypeEnum predefinedTypeValue;      switch (predefinedType) {
        case "FLATOVAL": { predefinedTypeValue = IfcDuctSilencerTypeEnum.FLATOVAL; } break;
        case "RECTANGULAR": { predefinedTypeValue = IfcDuctSilencerTypeEnum.RECTANGULAR; } break;
        case "ROUND": { predefinedTypeValue = IfcDuctSilencerTypeEnum.ROUND; } break;
        case "USERDEFINED": { predefinedTypeValue = IfcDuctSilencerTypeEnum.USERDEFINED; } break;
        case "NOTDEFINED": { predefinedTypeValue = IfcDuctSilencerTypeEnum.NOTDEFINED; } break;
        // Example: "OVAL" differs from "FLATOVAL" and falls through to NOTDEFINED.
        default: {
          predefinedTypeValue = IfcDuctSilencerTypeEnum.NOTDEFINED;
        } break;
      }
      // Builds the duct silencer type with the stored ElementType string and the enum entry, which
      // is null when the value equals the enum's zero value.
      return new IfcDuctSilencerType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
        ctx.HasPropertySets(guid),
        ctx.RepresentationMaps(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
        new Entry<IfcDuctSilencerTypeEnum>(predefinedTypeValue == default ? DataEntry.Null : DataEntry.Value, predefinedTypeValue)
      );
    }
    //Type: IfcElectricFlowTreatmentDeviceType
    private static IfcObjectDefinition ExportIfc4Add2Tc1ElectricFlowTreatmentDeviceType(QGuid guid, ExportContext ctx) {
      // No predefined-type property is read and no enum is passed. The result is a plain
      // distribution element type carrying only the common attributes and the stored ElementType
      // string.
      return new IfcDistributionElementType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
        ctx.HasPropertySets(guid),
        ctx.RepresentationMaps(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType))
      );
    }
    //Type: IfcFilterType
    private static IfcObjectDefinition ExportIfc4Add2Tc1FilterType(QGuid guid, ExportContext ctx) {
      // Null unless the filter's predefined-type property is stored with a value.
      string              predefinedType        = null;
      StringProperty      predefinedTypePropertyValue;
      if (ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcFilterType_PredefinedType), out predefinedTypePropertyValue) && predefinedTypePropertyValue.HasValue) {
        predefinedType = predefinedTypePropertyValue.Value;
      }
      // Six concrete kinds map by identical name, with exact, case-sensitive matching.
      IfcFilterTypeEnum predefinedTypeValue;      switch (predefinedType) {
        case "AIRPARTICLEFILTER": { predefinedTypeValue = IfcFilterTypeEnum.AIRPARTICLEFILTER; } break;
        case "ODORFILTER": { predefinedTypeValue = IfcFilterTypeEnum.ODORFILTER; } break;
        case "OILFILTER": { predefinedTypeValue = IfcFilterTypeEnum.OILFILTER; } break;
        case "STRAINER": { predefinedTypeValue = IfcFilterTypeEnum.STRAINER; } break;
        case "WATERFILTER": { predefinedTypeValue = IfcFilterTypeEnum.WATERFILTER; } break;
        case "USERDEFINED": { predefinedTypeValue = IfcFilterTypeEnum.USERDEFINED; } break;
        case "NOTDEFINED": { predefinedTypeValue = IfcFilterTypeEnum.NOTDEFINED; } break;
        // COMPRESSEDAIRFILTER is listed after NOTDEFINED; label order does not affect matching.
        case "COMPRESSEDAIRFILTER": { predefinedTypeValue = IfcFilterTypeEnum.COMPRESSEDAIRFILTER; } break;
        default: {
          // Covers null and any unlisted text, for example "AIRFILTER", which becomes NOTDEFINED.
          predefinedTypeValue = IfcFilterTypeEnum.NOTDEFINED;
        } break;
      }
      // Passes the stored ElementType string with no fallback. The enum entry is null when the
      // value equals the enum's zero value.
      return new IfcFilterType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
        ctx.HasPropertySets(guid),
        ctx.RepresentationMaps(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
        new Entry<IfcFilterTypeEnum>(predefinedTypeValue == default ? DataEntry.Null : DataEntry.Value, predefinedTypeValue)
      );
    }
    //Type: IfcInterceptorType
    private static IfcObjectDefinition ExportIfc4Add2Tc1InterceptorType(QGuid guid, ExportContext ctx) {
      // Null when no interceptor predefined-type value is stored for the guid.
      string              predefinedType        = null;
      StringProperty      predefinedTypePropertyValue;
      if (ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcInterceptorType_PredefinedType), out predefinedTypePropertyValue) && predefinedTypePropertyValue.HasValue) {
        predefinedType = predefinedTypePropertyValue.Value;
      }
      // Four concrete kinds, plus USERDEFINED and NOTDEFINED, map to members of the same name.
      IfcInterceptorTypeEnum predefinedTypeValue;      switch (predefinedType) {
        case "GREASE": { predefinedTypeValue = IfcInterceptorTypeEnum.GREASE; } break;
        case "OIL": { predefinedTypeValue = IfcInterceptorTypeEnum.OIL; } break;
        case "PETROL": { predefinedTypeValue = IfcInterceptorTypeEnum.PETROL; } break;
        // CYCLONIC is matched like the others; only the exact upper-case text selects it.
        case "CYCLONIC": { predefinedTypeValue = IfcInterceptorTypeEnum.CYCLONIC; } break;
        case "USERDEFINED": { predefinedTypeValue = IfcInterceptorTypeEnum.USERDEFINED; } break;
        case "NOTDEFINED": { predefinedTypeValue = IfcInterceptorTypeEnum.NOTDEFINED; } break;
        default: {
          // Example: "Grease" differs in case from "GREASE" and becomes NOTDEFINED.
          predefinedTypeValue = IfcInterceptorTypeEnum.NOTDEFINED;
        } break;
      }
      // Final constructor call with the common attributes, the stored ElementType string and the
      // enum entry. That entry is null when the value equals the enum's zero value.
      return new IfcInterceptorType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
        ctx.HasPropertySets(guid),
        ctx.RepresentationMaps(guid),
        ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
        ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
        new Entry<IfcInterceptorTypeEnum>(predefinedTypeValue == default ? DataEntry.Null : DataEntry.Value, predefinedTypeValue)
      );
    }
  }
}
