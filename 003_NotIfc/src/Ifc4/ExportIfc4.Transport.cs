/*
 * Builds IFC4 type objects for ten kinds of element type from one entity's stored properties,
 * keyed by its QGuid. Each method reads the entity's predefined-type string and maps it onto a
 * target enum with a switch. It then constructs the object in ctx.Database, pulling name,
 * description, applicable occurrence, tag, property sets and representation maps from the same
 * ExportContext. Strings with no counterpart in the target enum become USERDEFINED. In seven of
 * the methods, the lost text is kept in ElementType as "Ifc4x3.<type>.<value>" unless an
 * ElementType is already stored. The ramp flight, ramp and roof methods pass ElementType through
 * unchanged.
 */
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;

namespace NotIfc.Ifc4
{

    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Produces an IfcMemberType. The fourteen names that exist in IfcMemberTypeEnum map one to
        /// one. Seven further names, ARCH_SEGMENT through TIEBAR, map to USERDEFINED, so their text
        /// reaches the output only through the ElementType fallback below.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1MemberType(QGuid guid, ExportContext ctx)
        {
            // The lookup yields null in two cases: when there is no entry for this guid and path,
            // and when the entry exists but HasValue is false. Callers cannot tell these apart
            // afterwards, since both reach the switch as null.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.MemberTypePredefinedType), out var predefinedTypeEntry) && predefinedTypeEntry.HasValue ? predefinedTypeEntry.Value : null;
            // A null string matches none of the constant patterns, so a missing value falls to the
            // discard arm. String patterns compare exactly and are case-sensitive, so "brace" or "
            // BRACE" also ends up NOTDEFINED rather than BRACE.
            IfcMemberTypeEnum typeOut = predefinedType switch
            {
                "BRACE" => IfcMemberTypeEnum.BRACE,
                "CHORD" => IfcMemberTypeEnum.CHORD,
                "COLLAR" => IfcMemberTypeEnum.COLLAR,
                "MEMBER" => IfcMemberTypeEnum.MEMBER,
                "MULLION" => IfcMemberTypeEnum.MULLION,
                "PLATE" => IfcMemberTypeEnum.PLATE,
                "POST" => IfcMemberTypeEnum.POST,
                "PURLIN" => IfcMemberTypeEnum.PURLIN,
                "RAFTER" => IfcMemberTypeEnum.RAFTER,
                "STRINGER" => IfcMemberTypeEnum.STRINGER,
                "STRUT" => IfcMemberTypeEnum.STRUT,
                "STUD" => IfcMemberTypeEnum.STUD,
                "USERDEFINED" => IfcMemberTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcMemberTypeEnum.NOTDEFINED,
                "ARCH_SEGMENT" => IfcMemberTypeEnum.USERDEFINED,
                "STAY_CABLE" => IfcMemberTypeEnum.USERDEFINED,
                "STIFFENING_RIB" => IfcMemberTypeEnum.USERDEFINED,
                "STRUCTURALCABLE" => IfcMemberTypeEnum.USERDEFINED,
                "SUSPENDER" => IfcMemberTypeEnum.USERDEFINED,
                "SUSPENSION_CABLE" => IfcMemberTypeEnum.USERDEFINED,
                "TIEBAR" => IfcMemberTypeEnum.USERDEFINED,
                _ => IfcMemberTypeEnum.NOTDEFINED,
            };
            // ElementType is read before the fallback is considered, so an explicitly stored
            // element type always takes precedence over the synthesized "Ifc4x3..." string.
            string? typeString = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var typeStringEntry) && typeStringEntry.HasValue ? typeStringEntry.Value : null;
            // The fallback fires only for names rerouted to USERDEFINED. A stored "USERDEFINED"
            // keeps whatever ElementType exists, possibly none, and NOTDEFINED or an unknown name
            // never triggers it. Example: "TIEBAR" with no ElementType gives typeOut USERDEFINED
            // and typeString "Ifc4x3.IfcMemberType.TIEBAR".
            if (typeOut == IfcMemberTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && typeString == null)
            {
                // The stored predefined string is appended verbatim, with no case change or
                // validation.
                typeString = "Ifc4x3.IfcMemberType." + predefinedType;
            }
            // A non-null typeString is spawned as a new ObteviaString in ctx.Database and
            // referenced by its IfcId under DataEntry.Value; null gives DataEntry.Null with
            // IfcId.Null. The predefined type is flagged DataEntry.Null when its underlying byte
            // is zero. Arguments run left to right, so NextMaxIfcId is read before the other
            // context helpers and Spawn are called.
            return new IfcMemberType(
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
                typeString != null
                    ? new(DataEntry.Value, ObteviaString.Spawn(ctx.Database, typeString).IfcId)
                    : new(DataEntry.Null, IfcId.Null),
                new((byte)typeOut > 0 ? DataEntry.Value : DataEntry.Null, typeOut));
        }

        /// <summary>
        /// Mooring device types are written as IfcBuildingElementProxyType. Every arm of the
        /// switch, the discard included, yields USERDEFINED, so the predefined attribute is always
        /// USERDEFINED and the specific kind survives only through ElementType.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1MooringDeviceType(QGuid guid, ExportContext ctx)
        {
            // The predefined type comes from the mooring-device path, while ElementType and the
            // shared attributes below use the same generic paths as every other method here.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.MooringDeviceTypePredefinedType), out var predefinedTypeEntry) && predefinedTypeEntry.HasValue ? predefinedTypeEntry.Value : null;
            // All arms agree, so the listed names matter only as documentation of accepted input.
            // Mapping one of them to a different enum member would also take that name out of the
            // ElementType fallback, since the fallback tests typeOut.
            IfcBuildingElementProxyTypeEnum typeOut = predefinedType switch
            {
                "BOLLARD" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "LINETENSIONER" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "MAGNETICDEVICE" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "MOORINGHOOKS" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "VACUUMDEVICE" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                _ => IfcBuildingElementProxyTypeEnum.USERDEFINED,
            };
            // A stored ElementType again overrides the synthesized text.
            string? typeString = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var typeStringEntry) && typeStringEntry.HasValue ? typeStringEntry.Value : null;
            // Because typeOut is always USERDEFINED here, only the stored string decides the
            // outcome. Example: "BOLLARD" gives "Ifc4x3.IfcMooringDeviceType.BOLLARD", and
            // "NOTDEFINED" gives "Ifc4x3.IfcMooringDeviceType.NOTDEFINED". A stored "USERDEFINED"
            // leaves ElementType as stored or null.
            if (typeOut == IfcBuildingElementProxyTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && typeString == null)
            {
                typeString = "Ifc4x3.IfcMooringDeviceType." + predefinedType;
            }
            // Built with the same argument order as the other proxy exports. Only the source path
            // of the predefined type and the type-name prefix differ between the four proxy
            // methods.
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
                typeString != null
                    ? new(DataEntry.Value, ObteviaString.Spawn(ctx.Database, typeString).IfcId)
                    : new(DataEntry.Null, IfcId.Null),
                new((byte)typeOut > 0 ? DataEntry.Value : DataEntry.Null, typeOut));
        }

        /// <summary>
        /// Navigation element types are also written as IfcBuildingElementProxyType with a
        /// USERDEFINED predefined type. BEACON and BUOY are carried only in ElementType.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1NavigationElementType(QGuid guid, ExportContext ctx)
        {
            // Reads the navigation-element path. A missing or valueless entry becomes null, which
            // the discard arm still maps to USERDEFINED.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.NavigationElementTypePredefinedType), out var predefinedTypeEntry) && predefinedTypeEntry.HasValue ? predefinedTypeEntry.Value : null;
            // Every arm yields the same proxy enum member. The listed names change nothing in the
            // output beyond what the discard arm already gives.
            IfcBuildingElementProxyTypeEnum typeOut = predefinedType switch
            {
                "BEACON" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "BUOY" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                _ => IfcBuildingElementProxyTypeEnum.USERDEFINED,
            };
            // Checked after the switch so that a stored ElementType suppresses the fallback.
            string? typeString = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var typeStringEntry) && typeStringEntry.HasValue ? typeStringEntry.Value : null;
            // Example: "BUOY" with no stored ElementType becomes
            // "Ifc4x3.IfcNavigationElementType.BUOY". A stored "USERDEFINED" is excluded by the
            // second condition and gets no synthesized text.
            if (typeOut == IfcBuildingElementProxyTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && typeString == null)
            {
                // The prefix differs from the mooring method, so the same value written under two
                // paths stays distinguishable in ElementType.
                typeString = "Ifc4x3.IfcNavigationElementType." + predefinedType;
            }
            // Same proxy construction as the mooring export; the predefined attribute is
            // USERDEFINED for every input.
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
                typeString != null
                    ? new(DataEntry.Value, ObteviaString.Spawn(ctx.Database, typeString).IfcId)
                    : new(DataEntry.Null, IfcId.Null),
                new((byte)typeOut > 0 ? DataEntry.Value : DataEntry.Null, typeOut));
        }

        /// <summary>
        /// Pavement types follow the proxy pattern. FLEXIBLE and RIGID are listed, but like any
        /// other input they become USERDEFINED, with the name kept in ElementType.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1PavementType(QGuid guid, ExportContext ctx)
        {
            // Reads the pavement predefined-type path for this guid.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PavementTypePredefinedType), out var predefinedTypeEntry) && predefinedTypeEntry.HasValue ? predefinedTypeEntry.Value : null;
            // The discard arm gives the same result as the named arms, so unknown spellings are
            // handled identically to known ones.
            IfcBuildingElementProxyTypeEnum typeOut = predefinedType switch
            {
                "FLEXIBLE" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "RIGID" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                _ => IfcBuildingElementProxyTypeEnum.USERDEFINED,
            };
            // An existing ElementType is taken as is and never combined with the predefined name.
            string? typeString = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var typeStringEntry) && typeStringEntry.HasValue ? typeStringEntry.Value : null;
            // Example: "RIGID" without ElementType becomes "Ifc4x3.IfcPavementType.RIGID".
            if (typeOut == IfcBuildingElementProxyTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && typeString == null)
            {
                // Appends the predefined string unchanged after the pavement prefix.
                typeString = "Ifc4x3.IfcPavementType." + predefinedType;
            }
            // Proxy construction shared with the other three proxy exports.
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
                typeString != null
                    ? new(DataEntry.Value, ObteviaString.Spawn(ctx.Database, typeString).IfcId)
                    : new(DataEntry.Null, IfcId.Null),
                new((byte)typeOut > 0 ? DataEntry.Value : DataEntry.Null, typeOut));
        }

        /// <summary>
        /// Produces an IfcPlateType. CURTAIN_PANEL, SHEET, USERDEFINED and NOTDEFINED map directly.
        /// Seven further plate names, BASE_PLATE through WEB_PLATE, map to USERDEFINED and are
        /// preserved through ElementType.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1PlateType(QGuid guid, ExportContext ctx)
        {
            // A missing entry or one without a value yields null and, through the discard arm,
            // NOTDEFINED.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PlateTypePredefinedType), out var predefinedTypeEntry) && predefinedTypeEntry.HasValue ? predefinedTypeEntry.Value : null;
            // Unlike the proxy methods, the discard arm gives NOTDEFINED here. An unrecognised
            // name is therefore dropped rather than kept in ElementType.
            IfcPlateTypeEnum typeOut = predefinedType switch
            {
                "CURTAIN_PANEL" => IfcPlateTypeEnum.CURTAIN_PANEL,
                "SHEET" => IfcPlateTypeEnum.SHEET,
                "USERDEFINED" => IfcPlateTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcPlateTypeEnum.NOTDEFINED,
                "BASE_PLATE" => IfcPlateTypeEnum.USERDEFINED,
                "COVER_PLATE" => IfcPlateTypeEnum.USERDEFINED,
                "FLANGE_PLATE" => IfcPlateTypeEnum.USERDEFINED,
                "GUSSET_PLATE" => IfcPlateTypeEnum.USERDEFINED,
                "SPLICE_PLATE" => IfcPlateTypeEnum.USERDEFINED,
                "STIFFENER_PLATE" => IfcPlateTypeEnum.USERDEFINED,
                "WEB_PLATE" => IfcPlateTypeEnum.USERDEFINED,
                _ => IfcPlateTypeEnum.NOTDEFINED,
            };
            // A stored ElementType wins over the synthesized string for the seven rerouted plate
            // names.
            string? typeString = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var typeStringEntry) && typeStringEntry.HasValue ? typeStringEntry.Value : null;
            // Example: "GUSSET_PLATE" gives typeOut USERDEFINED and, with no stored ElementType,
            // "Ifc4x3.IfcPlateType.GUSSET_PLATE". "SHEET" maps natively and never reaches this
            // branch.
            if (typeOut == IfcPlateTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && typeString == null)
            {
                // Builds the ElementType text from the plate prefix and the stored name.
                typeString = "Ifc4x3.IfcPlateType." + predefinedType;
            }
            // The native plate enum is written with the same zero-byte null rule as the other
            // methods.
            return new IfcPlateType(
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
                typeString != null
                    ? new(DataEntry.Value, ObteviaString.Spawn(ctx.Database, typeString).IfcId)
                    : new(DataEntry.Null, IfcId.Null),
                new((byte)typeOut > 0 ? DataEntry.Value : DataEntry.Null, typeOut));
        }

        /// <summary>
        /// Produces an IfcRailingType. HANDRAIL, GUARDRAIL and BALUSTRADE map directly, and FENCE
        /// is the only name rerouted to USERDEFINED.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1RailingType(QGuid guid, ExportContext ctx)
        {
            // Reads the railing predefined-type path.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.RailingTypePredefinedType), out var predefinedTypeEntry) && predefinedTypeEntry.HasValue ? predefinedTypeEntry.Value : null;
            // Unlisted names and null fall to NOTDEFINED, so only FENCE can trigger the
            // ElementType fallback.
            IfcRailingTypeEnum typeOut = predefinedType switch
            {
                "HANDRAIL" => IfcRailingTypeEnum.HANDRAIL,
                "GUARDRAIL" => IfcRailingTypeEnum.GUARDRAIL,
                "BALUSTRADE" => IfcRailingTypeEnum.BALUSTRADE,
                "USERDEFINED" => IfcRailingTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcRailingTypeEnum.NOTDEFINED,
                "FENCE" => IfcRailingTypeEnum.USERDEFINED,
                _ => IfcRailingTypeEnum.NOTDEFINED,
            };
            // ElementType is read before the fallback check so that a stored value suppresses it.
            string? typeString = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var typeStringEntry) && typeStringEntry.HasValue ? typeStringEntry.Value : null;
            // Example: "FENCE" with no ElementType becomes "Ifc4x3.IfcRailingType.FENCE", and
            // "HANDRAIL" keeps ElementType as stored.
            if (typeOut == IfcRailingTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && typeString == null)
            {
                // The string is built only when ElementType was null, so no stored text is
                // overwritten.
                typeString = "Ifc4x3.IfcRailingType." + predefinedType;
            }
            // Same attribute order as the other native type exports.
            return new IfcRailingType(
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
                typeString != null
                    ? new(DataEntry.Value, ObteviaString.Spawn(ctx.Database, typeString).IfcId)
                    : new(DataEntry.Null, IfcId.Null),
                new((byte)typeOut > 0 ? DataEntry.Value : DataEntry.Null, typeOut));
        }

        /// <summary>
        /// Rail types are written as IfcBuildingElementProxyType. GUARDRAIL under the rail path
        /// therefore becomes USERDEFINED with "Ifc4x3.IfcRailType.GUARDRAIL". The railing method
        /// instead maps GUARDRAIL to a native value.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1RailType(QGuid guid, ExportContext ctx)
        {
            // The rail path is separate from the railing path, which is how the two GUARDRAIL
            // meanings are kept apart.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.RailTypePredefinedType), out var predefinedTypeEntry) && predefinedTypeEntry.HasValue ? predefinedTypeEntry.Value : null;
            // Six rail names are listed, but every input, unknown or null included, yields
            // USERDEFINED.
            IfcBuildingElementProxyTypeEnum typeOut = predefinedType switch
            {
                "BLADE" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "CHECKRAIL" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "GUARDRAIL" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "RACKRAIL" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "RAIL" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "STOCKRAIL" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                _ => IfcBuildingElementProxyTypeEnum.USERDEFINED,
            };
            // A stored ElementType again overrides the fallback.
            string? typeString = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var typeStringEntry) && typeStringEntry.HasValue ? typeStringEntry.Value : null;
            // Example: "CHECKRAIL" with no ElementType gives "Ifc4x3.IfcRailType.CHECKRAIL".
            // "NOTDEFINED" gives "Ifc4x3.IfcRailType.NOTDEFINED" because it is not excluded.
            if (typeOut == IfcBuildingElementProxyTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && typeString == null)
            {
                // The rail prefix is joined to the stored predefined string unchanged.
                typeString = "Ifc4x3.IfcRailType." + predefinedType;
            }
            // Proxy construction identical to the mooring, navigation and pavement exports.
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
                typeString != null
                    ? new(DataEntry.Value, ObteviaString.Spawn(ctx.Database, typeString).IfcId)
                    : new(DataEntry.Null, IfcId.Null),
                new((byte)typeOut > 0 ? DataEntry.Value : DataEntry.Null, typeOut));
        }

        /// <summary>
        /// Produces an IfcRampFlightType. All four names map one to one, and there is no
        /// ElementType fallback, so USERDEFINED carries no synthesized text.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1RampFlightType(QGuid guid, ExportContext ctx)
        {
            // Reads the ramp-flight path; a missing value ends as NOTDEFINED via the discard arm.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.RampFlightTypePredefinedType), out var predefinedTypeEntry) && predefinedTypeEntry.HasValue ? predefinedTypeEntry.Value : null;
            // Any spelling other than the four listed becomes NOTDEFINED, and the original string
            // is not kept anywhere.
            IfcRampFlightTypeEnum typeOut = predefinedType switch
            {
                "STRAIGHT" => IfcRampFlightTypeEnum.STRAIGHT,
                "SPIRAL" => IfcRampFlightTypeEnum.SPIRAL,
                "USERDEFINED" => IfcRampFlightTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcRampFlightTypeEnum.NOTDEFINED,
                _ => IfcRampFlightTypeEnum.NOTDEFINED,
            };
            // ElementType goes through ctx.StringPropertyToObteviaString rather than
            // ObteviaString.Spawn, so its presence and null handling come from that helper alone.
            return new IfcRampFlightType(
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
                new((byte)typeOut > 0 ? DataEntry.Value : DataEntry.Null, typeOut));
        }

        /// <summary>
        /// Produces an IfcRampType from eight names that map one to one, with ElementType passed
        /// through and no rerouting.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1RampType(QGuid guid, ExportContext ctx)
        {
            // Reads the ramp predefined-type path; null and valueless entries are treated alike.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.RampTypePredefinedType), out var predefinedTypeEntry) && predefinedTypeEntry.HasValue ? predefinedTypeEntry.Value : null;
            // Unknown names and null both become NOTDEFINED, and the input text is discarded.
            IfcRampTypeEnum typeOut = predefinedType switch
            {
                "STRAIGHT_RUN_RAMP" => IfcRampTypeEnum.STRAIGHT_RUN_RAMP,
                "TWO_STRAIGHT_RUN_RAMP" => IfcRampTypeEnum.TWO_STRAIGHT_RUN_RAMP,
                "QUARTER_TURN_RAMP" => IfcRampTypeEnum.QUARTER_TURN_RAMP,
                "TWO_QUARTER_TURN_RAMP" => IfcRampTypeEnum.TWO_QUARTER_TURN_RAMP,
                "HALF_TURN_RAMP" => IfcRampTypeEnum.HALF_TURN_RAMP,
                "SPIRAL_RAMP" => IfcRampTypeEnum.SPIRAL_RAMP,
                "USERDEFINED" => IfcRampTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcRampTypeEnum.NOTDEFINED,
                _ => IfcRampTypeEnum.NOTDEFINED,
            };
            // ElementType is taken straight from the stored property, the same as in the ramp
            // flight export.
            return new IfcRampType(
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
                new((byte)typeOut > 0 ? DataEntry.Value : DataEntry.Null, typeOut));
        }

        /// <summary>
        /// Produces an IfcRoofType. Fifteen names map one to one, nothing is rerouted, and
        /// ElementType is passed through.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1RoofType(QGuid guid, ExportContext ctx)
        {
            // Reads the roof predefined-type path for this guid.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.RoofTypePredefinedType), out var predefinedTypeEntry) && predefinedTypeEntry.HasValue ? predefinedTypeEntry.Value : null;
            // Any unlisted roof name, or a missing value, falls to NOTDEFINED.
            IfcRoofTypeEnum typeOut = predefinedType switch
            {
                "FLAT_ROOF" => IfcRoofTypeEnum.FLAT_ROOF,
                "SHED_ROOF" => IfcRoofTypeEnum.SHED_ROOF,
                "GABLE_ROOF" => IfcRoofTypeEnum.GABLE_ROOF,
                "HIP_ROOF" => IfcRoofTypeEnum.HIP_ROOF,
                "HIPPED_GABLE_ROOF" => IfcRoofTypeEnum.HIPPED_GABLE_ROOF,
                "GAMBREL_ROOF" => IfcRoofTypeEnum.GAMBREL_ROOF,
                "MANSARD_ROOF" => IfcRoofTypeEnum.MANSARD_ROOF,
                "BARREL_ROOF" => IfcRoofTypeEnum.BARREL_ROOF,
                "RAINBOW_ROOF" => IfcRoofTypeEnum.RAINBOW_ROOF,
                "BUTTERFLY_ROOF" => IfcRoofTypeEnum.BUTTERFLY_ROOF,
                "PAVILION_ROOF" => IfcRoofTypeEnum.PAVILION_ROOF,
                "DOME_ROOF" => IfcRoofTypeEnum.DOME_ROOF,
                "FREEFORM" => IfcRoofTypeEnum.FREEFORM,
                "USERDEFINED" => IfcRoofTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcRoofTypeEnum.NOTDEFINED,
                _ => IfcRoofTypeEnum.NOTDEFINED,
            };
            // The predefined-type entry is flagged Null only when the enum's underlying byte is
            // zero; every other member is written as a value.
            return new IfcRoofType(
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
                new((byte)typeOut > 0 ? DataEntry.Value : DataEntry.Null, typeOut));
        }
    }
}
