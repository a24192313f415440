/*
 * Builds IFC model objects for one entity, identified by its guid, from string properties held in
 * the ExportContext: opening, furnishing, furniture, system furniture, geographic, transport,
 * vehicle, virtual, distribution port and external spatial elements. Each builder reads the
 * entity's stored texts, turns enumeration codes into enum values with switch expressions, and
 * passes everything to the entity constructor. The database, the next IFC id, owner history,
 * placement and representation also come from ctx. Codes that have no direct enum member become
 * USERDEFINED, with a generated ObjectType text that keeps the original code unless an ObjectType
 * text is already stored.
 */
namespace NotIfc.Ifc4
{
    using System.Collections.Concurrent;
    using System.Collections.Immutable;
    using Obtevia;
    using Obtevia.MicroIfc;

    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// IfcOpeningElement
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1OpeningElement(QGuid guid, ExportContext ctx)
        {
            // The text is null in two cases: the guid has no entry under this property path, or
            // the entry holds no value. Both cases fall to the discard arm below, so a missing
            // property ends up as a Null type entry rather than an error.
            var userDefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)(299)), out var userDefinedType__) && userDefinedType__.HasValue
                ? userDefinedType__.Value
                : null;

            // String constant patterns compare exactly and are case-sensitive, so "recess" or a
            // null text hits the discard arm. NOTDEFINED deliberately maps to NULL as well, so it
            // is written the same as an absent value.
            var userDefinedTypeEnum = userDefinedType switch
            {
                "NOTDEFINED" => IfcOpeningElementTypeEnum.NULL,
                "OPENING" => IfcOpeningElementTypeEnum.OPENING,
                "RECESS" => IfcOpeningElementTypeEnum.RECESS,
                "USERDEFINED" => IfcOpeningElementTypeEnum.USERDEFINED,
                _ => IfcOpeningElementTypeEnum.NULL

            };

            // The arguments are positional and must follow the constructor's attribute order. Name
            // and Tag use the compact string conversion, while Description and ObjectType use the
            // plain one. The final entry is marked Null whenever the enum is NULL, so for example
            // a stored "OPENING" writes a value, but "NOTDEFINED" or unknown text writes none.
            return new IfcOpeningElement(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcOpeningElementTypeEnum>(userDefinedTypeEnum == IfcOpeningElementTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, userDefinedTypeEnum)
            );
        }
        /// <summary>
        /// IfcFurnishingElement
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1FurnishingElement(QGuid guid, ExportContext ctx)
        {
            // This element has no type code, so every attribute comes straight from the context
            // helpers and no switch is needed. The argument list matches the opening element's
            // list without its final enum entry.
            return new IfcFurnishingElement(
                ctx.Database,
                ctx.NextMaxIfcId,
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
        /// IfcFurniture
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1Furniture(QGuid guid, ExportContext ctx)
        {
            // The type code is read with the same TryGetValue-and-HasValue pattern as the other
            // builders. Only the property path differs, and a null result flows to the NULL arm of
            // the switch.
            var predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)(292)), out var predefinedType__) && predefinedType__.HasValue
                ? predefinedType__.Value
                : null;

            // Two codes have no member of their own and are folded into USERDEFINED:
            // TECHNICALCABINET here and the plain USERDEFINED text. The ObjectType step below
            // tells them apart by comparing the raw text, so TECHNICALCABINET is kept rather than
            // lost.
            var predefinedTypeEnum = predefinedType switch
            {
                "CHAIR" => IfcFurnitureTypeEnum.CHAIR,
                "TABLE" => IfcFurnitureTypeEnum.TABLE,
                "DESK" => IfcFurnitureTypeEnum.DESK,
                "BED" => IfcFurnitureTypeEnum.BED,
                "FILECABINET" => IfcFurnitureTypeEnum.FILECABINET,
                "SHELF" => IfcFurnitureTypeEnum.SHELF,
                "SOFA" => IfcFurnitureTypeEnum.SOFA,
                "USERDEFINED" => IfcFurnitureTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcFurnitureTypeEnum.NULL,
                "TECHNICALCABINET" => IfcFurnitureTypeEnum.USERDEFINED,
                _ => IfcFurnitureTypeEnum.NULL

            };

            // A second stored string property, read the same way, supplies the ObjectType text.
            // When it is present it takes precedence, because the generated text below is only
            // produced while this value is still null.
            var originalObjectType = ctx.Properties.StringProperties.TryGetValue(guid,
                new FullPropertyPathId((EntityPropertyPathEnum)(85)),
                out var originalObjectType__) && originalObjectType__.HasValue ? originalObjectType__.Value : null;

            // All three conditions are needed. Only a folded code, meaning an enum of USERDEFINED
            // whose text is not literally "USERDEFINED", gets a generated text, and only when
            // nothing is stored. A stored "USERDEFINED" with no ObjectType therefore keeps a Null
            // ObjectType.
            if (predefinedTypeEnum == IfcFurnitureTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" &&
                originalObjectType == null)
            {
                // For example, the code TECHNICALCABINET with no stored text gives
                // "Ifc4x3.IfcFurniture.TECHNICALCABINET". predefinedType cannot be null here,
                // because null maps to NULL and never reaches this branch.
                originalObjectType = $"Ifc4x3.IfcFurniture.{predefinedType}";
            }

            // ObjectType is built here rather than through StringPropertyToObteviaString because
            // the text may be the generated one, not a stored property. A null string becomes a
            // Null entry, so no empty string is spawned.
            var objectType = originalObjectType != null
                ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, originalObjectType).IfcId)
                : new Entry<IfcId>(DataEntry.Null, IfcId.Null);

            // The locally built objectType replaces the StringPropertyToObteviaString call that
            // the opening and furnishing builders use in the same position. The predefined type
            // entry is Null only when the enum is NULL, so TECHNICALCABINET is written as
            // USERDEFINED together with its generated ObjectType.
            return new IfcFurniture(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                objectType,
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcFurnitureTypeEnum>(predefinedTypeEnum == IfcFurnitureTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum)
            );
        }
        /// <summary>
        /// IfcSystemFurnitureElement
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1SystemFurnitureElement(QGuid guid, ExportContext ctx)
        {
            // This reads the system furniture type code, and a missing or valueless entry gives
            // null, exactly as in the furniture builder.
            var predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)(312)), out var predefinedType__) && predefinedType__.HasValue
                ? predefinedType__.Value
                : null;

            // SUBRACK is the only code folded into USERDEFINED. PANEL and WORKSURFACE map to their
            // own members, and they never trigger a generated ObjectType.
            var predefinedTypeEnum = predefinedType switch
            {
                "PANEL" => IfcSystemFurnitureElementTypeEnum.PANEL,
                "WORKSURFACE" => IfcSystemFurnitureElementTypeEnum.WORKSURFACE,
                "USERDEFINED" => IfcSystemFurnitureElementTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcSystemFurnitureElementTypeEnum.NULL,
                "SUBRACK" => IfcSystemFurnitureElementTypeEnum.USERDEFINED,
                _ => IfcSystemFurnitureElementTypeEnum.NULL

            };

            // This reads the stored ObjectType text. If it exists, it wins over any generated text
            // for this element.
            var originalObjectType = ctx.Properties.StringProperties.TryGetValue(guid,
                new FullPropertyPathId((EntityPropertyPathEnum)(85)),
                out var originalObjectType__) && originalObjectType__.HasValue ? originalObjectType__.Value : null;

            // This uses the same three-part test as furniture. A stored "SUBRACK" with no
            // ObjectType text passes it, while "USERDEFINED" or "PANEL" does not.
            if (predefinedTypeEnum == IfcSystemFurnitureElementTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" &&
                originalObjectType == null)
            {
                // For example, SUBRACK becomes "Ifc4x3.IfcSystemFurnitureElement.SUBRACK", so the
                // otherwise unrepresentable code survives as ObjectType text.
                originalObjectType = $"Ifc4x3.IfcSystemFurnitureElement.{predefinedType}";
            }

            // A Value entry is produced only when some text exists, either stored or generated.
            // Otherwise the entry is Null with IfcId.Null and no string object is spawned in the
            // database.
            var objectType = originalObjectType != null
                ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, originalObjectType).IfcId)
                : new Entry<IfcId>(DataEntry.Null, IfcId.Null);

            // The constructor takes the same argument layout as IfcFurniture. The last entry
            // becomes Null for NOTDEFINED, for unknown codes or for a missing code.
            return new IfcSystemFurnitureElement(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                objectType,
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcSystemFurnitureElementTypeEnum>(predefinedTypeEnum == IfcSystemFurnitureElementTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum)
            );
        }
        /// <summary>
        /// IfcGeographicElement
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1GeographicElement(QGuid guid, ExportContext ctx)
        {
            // This reads the geographic element type code in the same way, and null when the
            // property is absent.
            var predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)(293)), out var predefinedType__) && predefinedType__.HasValue
                ? predefinedType__.Value
                : null;

            // Only TERRAIN has its own member. SOIL_BORING_POINT and VEGETATION are both folded
            // into USERDEFINED, and they are told apart afterwards only through the generated
            // ObjectType text.
            var predefinedTypeEnum = predefinedType switch
            {
                "TERRAIN" => IfcGeographicElementTypeEnum.TERRAIN,
                "USERDEFINED" => IfcGeographicElementTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcGeographicElementTypeEnum.NULL,
                "SOIL_BORING_POINT" => IfcGeographicElementTypeEnum.USERDEFINED,
                "VEGETATION" => IfcGeographicElementTypeEnum.USERDEFINED,
                _ => IfcGeographicElementTypeEnum.NULL

            };

            // This reads the stored ObjectType text. When it is present, a folded code such as
            // VEGETATION gets no generated text, and the stored text is written instead.
            var originalObjectType = ctx.Properties.StringProperties.TryGetValue(guid,
                new FullPropertyPathId((EntityPropertyPathEnum)(85)),
                out var originalObjectType__) && originalObjectType__.HasValue ? originalObjectType__.Value : null;

            // This is the same guard as in the other builders. The literal comparison keeps a
            // genuine USERDEFINED code from receiving a generated name.
            if (predefinedTypeEnum == IfcGeographicElementTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" &&
                originalObjectType == null)
            {
                // For example, VEGETATION with no stored text yields
                // "Ifc4x3.IfcGeographicElement.VEGETATION", and SOIL_BORING_POINT yields
                // "Ifc4x3.IfcGeographicElement.SOIL_BORING_POINT".
                originalObjectType = $"Ifc4x3.IfcGeographicElement.{predefinedType}";
            }

            // A null text gives a Null entry. Otherwise the text is spawned as a string object and
            // only its IfcId is stored in the entry.
            var objectType = originalObjectType != null
                ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, originalObjectType).IfcId)
                : new Entry<IfcId>(DataEntry.Null, IfcId.Null);

            // The arguments follow the same pattern as the other element builders. A folded code
            // is written as USERDEFINED with a Value entry, alongside its ObjectType text.
            return new IfcGeographicElement(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                objectType,
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcGeographicElementTypeEnum>(predefinedTypeEnum == IfcGeographicElementTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum)
            );
        }
        /// <summary>
        /// IfcTransportElement
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1TransportElement(QGuid guid, ExportContext ctx)
        {
            // This reads the transport element type code, with null when no value is stored.
            var predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)(179)), out var predefinedType__) && predefinedType__.HasValue
                ? predefinedType__.Value
                : null;

            // CRANEWAY and LIFTINGGEAR map to members of their own, so only HAULINGGEAR is folded
            // into USERDEFINED and can receive a generated text.
            var predefinedTypeEnum = predefinedType switch
            {
                "ELEVATOR" => IfcTransportElementTypeEnum.ELEVATOR,
                "ESCALATOR" => IfcTransportElementTypeEnum.ESCALATOR,
                "MOVINGWALKWAY" => IfcTransportElementTypeEnum.MOVINGWALKWAY,
                "USERDEFINED" => IfcTransportElementTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcTransportElementTypeEnum.NULL,
                "CRANEWAY" => IfcTransportElementTypeEnum.CRANEWAY,
                "LIFTINGGEAR" => IfcTransportElementTypeEnum.LIFTINGGEAR,
                "HAULINGGEAR" => IfcTransportElementTypeEnum.USERDEFINED,
                _ => IfcTransportElementTypeEnum.NULL

            };

            // This reads the stored ObjectType text, which takes priority over the generated one.
            var originalObjectType = ctx.Properties.StringProperties.TryGetValue(guid,
                new FullPropertyPathId((EntityPropertyPathEnum)(85)),
                out var originalObjectType__) && originalObjectType__.HasValue ? originalObjectType__.Value : null;

            // The generated text applies only to HAULINGGEAR, or to any other future folded code,
            // when no text is stored.
            if (predefinedTypeEnum == IfcTransportElementTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" &&
                originalObjectType == null)
            {
                // For example, HAULINGGEAR with no stored text gives
                // "Ifc4x3.IfcTransportElement.HAULINGGEAR".
                originalObjectType = $"Ifc4x3.IfcTransportElement.{predefinedType}";
            }

            // The objectType entry is built as in the other builders, with a Null entry when no
            // text exists.
            var objectType = originalObjectType != null
                ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, originalObjectType).IfcId)
                : new Entry<IfcId>(DataEntry.Null, IfcId.Null);

            // The last entry is Null only for a NULL enum. An unrecognised code therefore writes
            // neither a type value nor a generated ObjectType.
            return new IfcTransportElement(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                objectType,
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcTransportElementTypeEnum>(predefinedTypeEnum == IfcTransportElementTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum)
            );
        }
        /// <summary>
        /// IfcVehicle
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1Vehicle(QGuid guid, ExportContext ctx)
        {
            // This reads the vehicle's type code from its own property path. The result is mapped
            // onto the transport element enum, not onto a vehicle-specific one.
            var predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)(366)), out var predefinedType__) && predefinedType__.HasValue
                ? predefinedType__.Value
                : null;

            // Every recognised vehicle code, including USERDEFINED, becomes USERDEFINED. Only
            // NOTDEFINED, unknown text and null give NULL, so the specific vehicle kind is carried
            // solely by the ObjectType text.
            var predefinedTypeEnum = predefinedType switch
            {
                "CARGO" => IfcTransportElementTypeEnum.USERDEFINED,
                "ROLLINGSTOCK" => IfcTransportElementTypeEnum.USERDEFINED,
                "VEHICLE" => IfcTransportElementTypeEnum.USERDEFINED,
                "VEHICLEAIR" => IfcTransportElementTypeEnum.USERDEFINED,
                "VEHICLEMARINE" => IfcTransportElementTypeEnum.USERDEFINED,
                "VEHICLETRACKED" => IfcTransportElementTypeEnum.USERDEFINED,
                "VEHICLEWHEELED" => IfcTransportElementTypeEnum.USERDEFINED,
                "USERDEFINED" => IfcTransportElementTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcTransportElementTypeEnum.NULL,
                _ => IfcTransportElementTypeEnum.NULL

            };

            // This reads the stored ObjectType text. If it exists, it is written as is and the
            // vehicle code is not added to it.
            var originalObjectType = ctx.Properties.StringProperties.TryGetValue(guid,
                new FullPropertyPathId((EntityPropertyPathEnum)(85)),
                out var originalObjectType__) && originalObjectType__.HasValue ? originalObjectType__.Value : null;

            // Any recognised code other than the literal USERDEFINED passes this test when nothing
            // is stored. For example, CARGO, ROLLINGSTOCK and VEHICLEAIR all pass.
            if (predefinedTypeEnum == IfcTransportElementTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" &&
                originalObjectType == null)
            {
                // The prefix names IfcVehicle even though the object created is an
                // IfcTransportElement. For example, VEHICLEMARINE gives
                // "Ifc4x3.IfcVehicle.VEHICLEMARINE".
                originalObjectType = $"Ifc4x3.IfcVehicle.{predefinedType}";
            }

            // A Value entry is created only when a stored or generated text exists. A vehicle with
            // the code "USERDEFINED" and no stored text gets a Null ObjectType.
            var objectType = originalObjectType != null
                ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, originalObjectType).IfcId)
                : new Entry<IfcId>(DataEntry.Null, IfcId.Null);

            // A vehicle is written as an IfcTransportElement with the same arguments as the
            // transport builder. Its predefined type is either USERDEFINED or a Null entry.
            return new IfcTransportElement(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                objectType,
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcTransportElementTypeEnum>(predefinedTypeEnum == IfcTransportElementTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum)
            );
        }
        /// <summary>
        /// IfcVirtualElement
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1VirtualElement(QGuid guid, ExportContext ctx)
        {
            // The virtual element has no type code. It takes the same attribute set as the
            // furnishing element, plus ObjectType from the plain string helper.
            return new IfcVirtualElement(
                ctx.Database,
                ctx.NextMaxIfcId,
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
        /// IfcDistributionPort
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1DistributionPort(QGuid guid, ExportContext ctx)
        {
            // Flow direction is read first as its own string property, and null when absent. It is
            // independent of the port type and the system read below.
            var flowDirection = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)(47)), out var flowDirection__) && flowDirection__.HasValue
                ? flowDirection__.Value
                : null;

            // SOURCE, SINK and SOURCEANDSINK map directly to their members. NOTDEFINED, unknown
            // text and null all give NULL, which is later written as a Null entry.
            var flowDirectionEnum = flowDirection switch
            {
                "SOURCE" => IfcFlowDirectionEnum.SOURCE,
                "SINK" => IfcFlowDirectionEnum.SINK,
                "SOURCEANDSINK" => IfcFlowDirectionEnum.SOURCEANDSINK,
                "NOTDEFINED" => IfcFlowDirectionEnum.NULL,
                _ => IfcFlowDirectionEnum.NULL

            };

            // The port type code comes from a separate property path and is read in the same way.
            var predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)(284)), out var predefinedType__) && predefinedType__.HasValue
                ? predefinedType__.Value
                : null;

            // WIRELESS is the only code folded into USERDEFINED. CABLE, CABLECARRIER, DUCT and
            // PIPE keep their own members.
            var predefinedTypeEnum = predefinedType switch
            {
                "NOTDEFINED" => IfcDistributionPortTypeEnum.NULL,
                "CABLE" => IfcDistributionPortTypeEnum.CABLE,
                "CABLECARRIER" => IfcDistributionPortTypeEnum.CABLECARRIER,
                "DUCT" => IfcDistributionPortTypeEnum.DUCT,
                "PIPE" => IfcDistributionPortTypeEnum.PIPE,
                "USERDEFINED" => IfcDistributionPortTypeEnum.USERDEFINED,
                "WIRELESS" => IfcDistributionPortTypeEnum.USERDEFINED,
                _ => IfcDistributionPortTypeEnum.NULL

            };

            // This reads the stored ObjectType text. It also takes priority over a generated
            // WIRELESS name.
            var originalObjectType = ctx.Properties.StringProperties.TryGetValue(guid,
                new FullPropertyPathId((EntityPropertyPathEnum)(85)),
                out var originalObjectType__) && originalObjectType__.HasValue ? originalObjectType__.Value : null;

            // The test depends only on the port type code. Flow direction and the distribution
            // system never produce ObjectType text.
            if (predefinedTypeEnum == IfcDistributionPortTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" &&
                originalObjectType == null)
            {
                // For example, WIRELESS with no stored text gives
                // "Ifc4x3.IfcDistributionPort.WIRELESS".
                originalObjectType = $"Ifc4x3.IfcDistributionPort.{predefinedType}";
            }

            // This builds the ObjectType entry the same way as the element builders: a spawned
            // string when text exists, a Null entry otherwise.
            var objectType = originalObjectType != null
                ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, originalObjectType).IfcId)
                : new Entry<IfcId>(DataEntry.Null, IfcId.Null);

            // The distribution system code is read last, as a third independent string property.
            var distributionSystem = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)(324)), out var distributionSystem__) && distributionSystem__.HasValue
                ? distributionSystem__.Value
                : null;

            // Every listed system code maps to the member of the same name, and none is folded
            // into USERDEFINED. Only NOTDEFINED, text outside the list and null give NULL.
            var distributionSystemEnum = distributionSystem switch
            {
                "AIRCONDITIONING" => IfcDistributionSystemEnum.AIRCONDITIONING,
                "AUDIOVISUAL" => IfcDistributionSystemEnum.AUDIOVISUAL,
                "CHEMICAL" => IfcDistributionSystemEnum.CHEMICAL,
                "CHILLEDWATER" => IfcDistributionSystemEnum.CHILLEDWATER,
                "COMMUNICATION" => IfcDistributionSystemEnum.COMMUNICATION,
                "COMPRESSEDAIR" => IfcDistributionSystemEnum.COMPRESSEDAIR,
                "CONDENSERWATER" => IfcDistributionSystemEnum.CONDENSERWATER,
                "CONTROL" => IfcDistributionSystemEnum.CONTROL,
                "CONVEYING" => IfcDistributionSystemEnum.CONVEYING,
                "DATA" => IfcDistributionSystemEnum.DATA,
                "DISPOSAL" => IfcDistributionSystemEnum.DISPOSAL,
                "DOMESTICCOLDWATER" => IfcDistributionSystemEnum.DOMESTICCOLDWATER,
                "DOMESTICHOTWATER" => IfcDistributionSystemEnum.DOMESTICHOTWATER,
                "DRAINAGE" => IfcDistributionSystemEnum.DRAINAGE,
                "EARTHING" => IfcDistributionSystemEnum.EARTHING,
                "ELECTRICAL" => IfcDistributionSystemEnum.ELECTRICAL,
                "ELECTROACOUSTIC" => IfcDistributionSystemEnum.ELECTROACOUSTIC,
                "EXHAUST" => IfcDistributionSystemEnum.EXHAUST,
                "FIREPROTECTION" => IfcDistributionSystemEnum.FIREPROTECTION,
                "FUEL" => IfcDistributionSystemEnum.FUEL,
                "GAS" => IfcDistributionSystemEnum.GAS,
                "HAZARDOUS" => IfcDistributionSystemEnum.HAZARDOUS,
                "HEATING" => IfcDistributionSystemEnum.HEATING,
                "LIGHTING" => IfcDistributionSystemEnum.LIGHTING,
                "LIGHTNINGPROTECTION" => IfcDistributionSystemEnum.LIGHTNINGPROTECTION,
                "MUNICIPALSOLIDWASTE" => IfcDistributionSystemEnum.MUNICIPALSOLIDWASTE,
                "OIL" => IfcDistributionSystemEnum.OIL,
                "OPERATIONAL" => IfcDistributionSystemEnum.OPERATIONAL,
                "POWERGENERATION" => IfcDistributionSystemEnum.POWERGENERATION,
                "RAINWATER" => IfcDistributionSystemEnum.RAINWATER,
                "REFRIGERATION" => IfcDistributionSystemEnum.REFRIGERATION,
                "SECURITY" => IfcDistributionSystemEnum.SECURITY,
                "SEWAGE" => IfcDistributionSystemEnum.SEWAGE,
                "SIGNAL" => IfcDistributionSystemEnum.SIGNAL,
                "STORMWATER" => IfcDistributionSystemEnum.STORMWATER,
                "TELEPHONE" => IfcDistributionSystemEnum.TELEPHONE,
                "TV" => IfcDistributionSystemEnum.TV,
                "VACUUM" => IfcDistributionSystemEnum.VACUUM,
                "VENT" => IfcDistributionSystemEnum.VENT,
                "VENTILATION" => IfcDistributionSystemEnum.VENTILATION,
                "WASTEWATER" => IfcDistributionSystemEnum.WASTEWATER,
                "WATERSUPPLY" => IfcDistributionSystemEnum.WATERSUPPLY,
                "USERDEFINED" => IfcDistributionSystemEnum.USERDEFINED,
                "NOTDEFINED" => IfcDistributionSystemEnum.NULL,
                _ => IfcDistributionSystemEnum.NULL

            };

            // Unlike the element builders, no Tag is passed. The three enum entries follow
            // Representation in the order flow direction, port type, distribution system, and each
            // becomes a Null entry on its own NULL value.
            return new IfcDistributionPort(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                objectType,
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                new Entry<IfcFlowDirectionEnum>(flowDirectionEnum == IfcFlowDirectionEnum.NULL ? DataEntry.Null : DataEntry.Value, flowDirectionEnum),
                new Entry<IfcDistributionPortTypeEnum>(predefinedTypeEnum == IfcDistributionPortTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, predefinedTypeEnum),
                new Entry<IfcDistributionSystemEnum>(distributionSystemEnum == IfcDistributionSystemEnum.NULL ? DataEntry.Null : DataEntry.Value, distributionSystemEnum)
            );
        }
        /// <summary>
        /// IfcExternalSpatialElement
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1ExternalSpatialElement(QGuid guid, ExportContext ctx)
        {
            // The intended-use code is read from its own property path, with null when absent or
            // valueless.
            var intendedUse = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId((EntityPropertyPathEnum)(290)), out var intendedUse__) && intendedUse__.HasValue
                ? intendedUse__.Value
                : null;

            // Each listed code except NOTDEFINED maps to its own member, so nothing is folded and
            // no generated ObjectType is needed.
            var intendedUseEnum = intendedUse switch
            {
                "EXTERNAL" => IfcExternalSpatialElementTypeEnum.EXTERNAL,
                "EXTERNAL_EARTH" => IfcExternalSpatialElementTypeEnum.EXTERNAL_EARTH,
                "EXTERNAL_WATER" => IfcExternalSpatialElementTypeEnum.EXTERNAL_WATER,
                "EXTERNAL_FIRE" => IfcExternalSpatialElementTypeEnum.EXTERNAL_FIRE,
                "USERDEFINED" => IfcExternalSpatialElementTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcExternalSpatialElementTypeEnum.NULL,
                _ => IfcExternalSpatialElementTypeEnum.NULL

            };

            // ObjectType comes straight from the stored property through the plain helper.
            // LongName takes the position that Tag holds in the element builders. The final entry
            // is Null for NOTDEFINED, for unknown text or for a missing code.
            return new IfcExternalSpatialElement(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.LongName)),
                new Entry<IfcExternalSpatialElementTypeEnum>(intendedUseEnum == IfcExternalSpatialElementTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, intendedUseEnum)
            );
        }
    }
}
