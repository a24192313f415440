/*
 * Turns stored entity type definitions, keyed by QGuid, into IFC4 object-definition entities in
 * the export database. ExportObjectDefinition is the entry point: it looks up the entity's
 * declared kind in ctx.Declarations, picks an exporter from the _exportObjectDefinitions table
 * indexed by that kind, and calls it. Each exporter shown reads the entity's string properties
 * from ctx.Properties, maps its predefined-type text onto the target IFC4 enum, and builds the
 * entity using the shared context helpers. Predefined-type names with no counterpart in the target
 * enum become USERDEFINED, and the original name is kept in ElementType when no ElementType is
 * already set.
 */
using Obtevia;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
    public static partial class MicroIfcConversion
    {
        #region ObjectDefinition Exports
        /// <summary>
        /// Builds an IfcGeographicElementType from the entity's stored properties, converting the
        /// predefined-type string to IfcGeographicElementTypeEnum and filling ElementType when the
        /// conversion lost the original name.
        /// </summary>
        private static IfcObjectDefinition? ExportIfc4Add2Tc1GeographicElementType(QGuid guid, ExportContext ctx)
        {
            // The predefined type is null both when the property is missing and when it exists
            // without a value; null falls through to the default arm of the switch below and
            // becomes NOTDEFINED.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.PredefinedType_GeographicElementType), out Obtevia.MicroIfc.PropertyTable.StringProperty r0) && r0.HasValue ? r0.Value : null;
            // The match is exact and case-sensitive, so "terrain" or an unlisted name lands in the
            // default arm as NOTDEFINED, while SOIL_BORING_POINT and VEGETATION become USERDEFINED
            // so that their name can be kept in ElementType.
            var predefinedTypeEnum = predefinedType switch
            {
                "TERRAIN" => IfcGeographicElementTypeEnum.TERRAIN,
                "USERDEFINED" => IfcGeographicElementTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcGeographicElementTypeEnum.NOTDEFINED,
                "SOIL_BORING_POINT" => IfcGeographicElementTypeEnum.USERDEFINED, //Mapped from unsupported predefined type
                "VEGETATION" => IfcGeographicElementTypeEnum.USERDEFINED, //Mapped from unsupported predefined type
                _ => IfcGeographicElementTypeEnum.NOTDEFINED,
            };
            
            // An ElementType that is already stored takes priority, and the predefined-type name
            // is only written into it when this lookup comes back null.
            string? elementType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.ElementType), out Obtevia.MicroIfc.PropertyTable.StringProperty r1) && r1.HasValue ? r1.Value : null;
            // The name is kept only for remapped values: a literal "USERDEFINED" has nothing to
            // keep, and null cannot reach here because it maps to NOTDEFINED. For example,
            // "VEGETATION" with no stored ElementType produces
            // "Ifc4x3.IfcGeographicElementType.VEGETATION".
            if (predefinedTypeEnum == IfcGeographicElementTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && elementType == null)
                elementType = "Ifc4x3.IfcGeographicElementType." + predefinedType; //When user-defined type has no elementtype, add the predefinedType

            // Name and Tag go through the compact string conversion, and Description and
            // ApplicableOccurrence through the full one. A non-null ElementType is spawned as a
            // string in ctx.Database and referenced by its IfcId. An enum value of 0 is written as
            // a null entry rather than a value.
            return new IfcGeographicElementType(
                    ctx.Database, //database
                    ctx.NextMaxIfcId,
                    guid, //guid
                    ctx.OwnerHistory(guid), //ownerhistory
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), //name
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), //description
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), //applicableOccurrence
                    ctx.HasPropertySets(guid), //hasPropertySets
                    ctx.RepresentationMaps(guid), //hasRepresentationMaps
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), //tag
                    elementType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, elementType).IfcId) // elementType
                                        : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    new Entry<IfcGeographicElementTypeEnum>((predefinedTypeEnum == 0 /*NOTDEFINED*/ ? DataEntry.Null : DataEntry.Value), predefinedTypeEnum))  /*predefinedType*/;
        }
        
        /// <summary>
        /// Builds an IfcTransportElementType using the same property reads and ElementType fallback
        /// as the geographic exporter, with its own predefined-type table.
        /// </summary>
        private static IfcObjectDefinition? ExportIfc4Add2Tc1TransportElementType(QGuid guid, ExportContext ctx)
        {
            // This reads the TransportElementType-specific predefined-type path; the ElementType
            // path read further down is shared by every exporter in this group.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.PredefinedType_TransportElementType), out Obtevia.MicroIfc.PropertyTable.StringProperty r0) && r0.HasValue ? r0.Value : null;
            // Seven names map one-to-one. HAULINGGEAR has no IfcTransportElementTypeEnum member
            // and becomes USERDEFINED; null and unknown names become NOTDEFINED.
            var predefinedTypeEnum = predefinedType switch
            {
                "ELEVATOR" => IfcTransportElementTypeEnum.ELEVATOR,
                "ESCALATOR" => IfcTransportElementTypeEnum.ESCALATOR,
                "MOVINGWALKWAY" => IfcTransportElementTypeEnum.MOVINGWALKWAY,
                "USERDEFINED" => IfcTransportElementTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcTransportElementTypeEnum.NOTDEFINED,
                "CRANEWAY" => IfcTransportElementTypeEnum.CRANEWAY,
                "LIFTINGGEAR" => IfcTransportElementTypeEnum.LIFTINGGEAR,
                "HAULINGGEAR" => IfcTransportElementTypeEnum.USERDEFINED, //Mapped from unsupported predefined type
                _ => IfcTransportElementTypeEnum.NOTDEFINED,
            };
            
            // A stored ElementType here also suppresses the HAULINGGEAR fallback below, so that
            // name is then not kept anywhere in the output.
            string? elementType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.ElementType), out Obtevia.MicroIfc.PropertyTable.StringProperty r1) && r1.HasValue ? r1.Value : null;
            // For example, "HAULINGGEAR" with no ElementType yields
            // "Ifc4x3.IfcTransportElementType.HAULINGGEAR", while "CRANEWAY" keeps its own enum
            // value and leaves ElementType untouched.
            if (predefinedTypeEnum == IfcTransportElementTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && elementType == null)
                elementType = "Ifc4x3.IfcTransportElementType." + predefinedType; //When user-defined type has no elementtype, add the predefinedType

            // The arguments follow the same order as in the geographic exporter. The predefined
            // type is emitted as a null entry when the mapped enum is 0.
            return new IfcTransportElementType(
                    ctx.Database, //database
                    ctx.NextMaxIfcId,
                    guid, //guid
                    ctx.OwnerHistory(guid), //ownerhistory
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), //name
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), //description
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), //applicableOccurrence
                    ctx.HasPropertySets(guid), //hasPropertySets
                    ctx.RepresentationMaps(guid), //hasRepresentationMaps
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), //tag
                    elementType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, elementType).IfcId) // elementType
                                        : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    new Entry<IfcTransportElementTypeEnum>((predefinedTypeEnum == 0 /*NOTDEFINED*/ ? DataEntry.Null : DataEntry.Value), predefinedTypeEnum))  /*predefinedType*/;
        }
        
        /// <summary>
        /// Exports a vehicle type as an IfcTransportElementType. Every vehicle predefined type,
        /// including NOTDEFINED and a missing value, is forced to USERDEFINED, so the specific kind
        /// survives only through ElementType.
        /// </summary>
        private static IfcObjectDefinition? ExportIfc4Add2Tc1VehicleType(QGuid guid, ExportContext ctx)
        {
            // Unlike the other exporters, a null here does not end up as NOTDEFINED, because the
            // default arm of the switch below also returns USERDEFINED.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.PredefinedType_VehicleType), out Obtevia.MicroIfc.PropertyTable.StringProperty r0) && r0.HasValue ? r0.Value : null;
            // All arms give the same result. The listed names matter only because the ElementType
            // text below is built from the raw string.
            var predefinedTypeEnum = predefinedType switch
            {
                "CARGO" => IfcTransportElementTypeEnum.USERDEFINED, //Mapped from unsupported predefined type
                "ROLLINGSTOCK" => IfcTransportElementTypeEnum.USERDEFINED, //Mapped from unsupported predefined type
                "VEHICLE" => IfcTransportElementTypeEnum.USERDEFINED, //Mapped from unsupported predefined type
                "VEHICLEAIR" => IfcTransportElementTypeEnum.USERDEFINED, //Mapped from unsupported predefined type
                "VEHICLEMARINE" => IfcTransportElementTypeEnum.USERDEFINED, //Mapped from unsupported predefined type
                "VEHICLETRACKED" => IfcTransportElementTypeEnum.USERDEFINED, //Mapped from unsupported predefined type
                "VEHICLEWHEELED" => IfcTransportElementTypeEnum.USERDEFINED, //Mapped from unsupported predefined type
                "USERDEFINED" => IfcTransportElementTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcTransportElementTypeEnum.USERDEFINED, //Mapped from unsupported predefined type
                _ => IfcTransportElementTypeEnum.USERDEFINED,
            };
            
            // An existing ElementType wins over the vehicle name in every case, because the
            // predefined enum carries no vehicle-specific information.
            string? elementType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.ElementType), out Obtevia.MicroIfc.PropertyTable.StringProperty r1) && r1.HasValue ? r1.Value : null;
            // The condition holds for every input except a literal "USERDEFINED" or an existing
            // ElementType. "VEHICLEAIR" gives "Ifc4x3.IfcVehicleType.VEHICLEAIR", "NOTDEFINED"
            // gives "Ifc4x3.IfcVehicleType.NOTDEFINED", and a null predefined type concatenates as
            // empty, giving "Ifc4x3.IfcVehicleType.".
            if (predefinedTypeEnum == IfcTransportElementTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && elementType == null)
                elementType = "Ifc4x3.IfcVehicleType." + predefinedType; //When user-defined type has no elementtype, add the predefinedType

            // The entity class is IfcTransportElementType, matching the enum used above. The zero
            // test on the predefined enum is the same as in the other exporters.
            return new IfcTransportElementType(
                    ctx.Database, //database
                    ctx.NextMaxIfcId,
                    guid, //guid
                    ctx.OwnerHistory(guid), //ownerhistory
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), //name
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), //description
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), //applicableOccurrence
                    ctx.HasPropertySets(guid), //hasPropertySets
                    ctx.RepresentationMaps(guid), //hasRepresentationMaps
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), //tag
                    elementType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, elementType).IfcId) // elementType
                                        : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    new Entry<IfcTransportElementTypeEnum>((predefinedTypeEnum == 0 /*NOTDEFINED*/ ? DataEntry.Null : DataEntry.Value), predefinedTypeEnum))  /*predefinedType*/;
        }
        
        /// <summary>
        /// Builds an IfcSpaceType. Besides the shared type attributes, it passes the entity's
        /// LongName as the final argument.
        /// </summary>
        private static IfcObjectDefinition? ExportIfc4Add2Tc1SpaceType(QGuid guid, ExportContext ctx)
        {
            // A missing or valueless SpaceType predefined type gives null here and then NOTDEFINED
            // in the mapping below.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.PredefinedType_SpaceType), out Obtevia.MicroIfc.PropertyTable.StringProperty r0) && r0.HasValue ? r0.Value : null;
            // SPACE, PARKING, GFA, INTERNAL and EXTERNAL map directly. BERTH becomes USERDEFINED,
            // and unknown names become NOTDEFINED.
            var predefinedTypeEnum = predefinedType switch
            {
                "USERDEFINED" => IfcSpaceTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcSpaceTypeEnum.NOTDEFINED,
                "SPACE" => IfcSpaceTypeEnum.SPACE,
                "PARKING" => IfcSpaceTypeEnum.PARKING,
                "GFA" => IfcSpaceTypeEnum.GFA,
                "INTERNAL" => IfcSpaceTypeEnum.INTERNAL,
                "EXTERNAL" => IfcSpaceTypeEnum.EXTERNAL,
                "BERTH" => IfcSpaceTypeEnum.USERDEFINED, //Mapped from unsupported predefined type
                _ => IfcSpaceTypeEnum.NOTDEFINED,
            };
            
            // The ElementType is read before the fallback check so that an explicit value is never
            // overwritten.
            string? elementType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.ElementType), out Obtevia.MicroIfc.PropertyTable.StringProperty r1) && r1.HasValue ? r1.Value : null;
            // For example, "BERTH" with no ElementType becomes "Ifc4x3.IfcSpaceType.BERTH", while
            // "GFA" leaves ElementType as read.
            if (predefinedTypeEnum == IfcSpaceTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && elementType == null)
                elementType = "Ifc4x3.IfcSpaceType." + predefinedType; //When user-defined type has no elementtype, add the predefinedType

            // The predefined type comes second to last here, followed by LongName, which is read
            // with the full string conversion, like Description.
            return new IfcSpaceType(
                    ctx.Database, //database
                    ctx.NextMaxIfcId,
                    guid, //guid
                    ctx.OwnerHistory(guid), //ownerhistory
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), //name
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), //description
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), //applicableOccurrence
                    ctx.HasPropertySets(guid), //hasPropertySets
                    ctx.RepresentationMaps(guid), //hasRepresentationMaps
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), //tag
                    elementType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, elementType).IfcId) // elementType
                                        : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    new Entry<IfcSpaceTypeEnum>((predefinedTypeEnum == 0 /*NOTDEFINED*/ ? DataEntry.Null : DataEntry.Value), predefinedTypeEnum), //predefinedType
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.LongName)))  /*longName*/;
        }
        
        /// <summary>
        /// Builds an IfcSpatialZoneType. It follows the same steps as the space type exporter,
        /// including the trailing LongName, with a spatial-zone predefined-type table.
        /// </summary>
        private static IfcObjectDefinition? ExportIfc4Add2Tc1SpatialZoneType(QGuid guid, ExportContext ctx)
        {
            // The SpatialZoneType predefined-type path is read. Null leads to NOTDEFINED below.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.PredefinedType_SpatialZoneType), out Obtevia.MicroIfc.PropertyTable.StringProperty r0) && r0.HasValue ? r0.Value : null;
            // Eight zone kinds map directly. INTERFERENCE and RESERVATION have no
            // IfcSpatialZoneTypeEnum member and become USERDEFINED, and anything else becomes
            // NOTDEFINED.
            var predefinedTypeEnum = predefinedType switch
            {
                "CONSTRUCTION" => IfcSpatialZoneTypeEnum.CONSTRUCTION,
                "FIRESAFETY" => IfcSpatialZoneTypeEnum.FIRESAFETY,
                "LIGHTING" => IfcSpatialZoneTypeEnum.LIGHTING,
                "OCCUPANCY" => IfcSpatialZoneTypeEnum.OCCUPANCY,
                "SECURITY" => IfcSpatialZoneTypeEnum.SECURITY,
                "THERMAL" => IfcSpatialZoneTypeEnum.THERMAL,
                "TRANSPORT" => IfcSpatialZoneTypeEnum.TRANSPORT,
                "VENTILATION" => IfcSpatialZoneTypeEnum.VENTILATION,
                "USERDEFINED" => IfcSpatialZoneTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcSpatialZoneTypeEnum.NOTDEFINED,
                "INTERFERENCE" => IfcSpatialZoneTypeEnum.USERDEFINED, //Mapped from unsupported predefined type
                "RESERVATION" => IfcSpatialZoneTypeEnum.USERDEFINED, //Mapped from unsupported predefined type
                _ => IfcSpatialZoneTypeEnum.NOTDEFINED,
            };
            
            // If an ElementType is stored, it is kept and the INTERFERENCE or RESERVATION name is
            // not written.
            string? elementType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.ElementType), out Obtevia.MicroIfc.PropertyTable.StringProperty r1) && r1.HasValue ? r1.Value : null;
            // For example, "RESERVATION" with no ElementType produces
            // "Ifc4x3.IfcSpatialZoneType.RESERVATION".
            if (predefinedTypeEnum == IfcSpatialZoneTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && elementType == null)
                elementType = "Ifc4x3.IfcSpatialZoneType." + predefinedType; //When user-defined type has no elementtype, add the predefinedType

            // The trailing LongName argument is passed after the predefined-type entry, as in the
            // space type exporter.
            return new IfcSpatialZoneType(
                    ctx.Database, //database
                    ctx.NextMaxIfcId,
                    guid, //guid
                    ctx.OwnerHistory(guid), //ownerhistory
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), //name
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), //description
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), //applicableOccurrence
                    ctx.HasPropertySets(guid), //hasPropertySets
                    ctx.RepresentationMaps(guid), //hasRepresentationMaps
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), //tag
                    elementType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, elementType).IfcId) // elementType
                                        : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    new Entry<IfcSpatialZoneTypeEnum>((predefinedTypeEnum == 0 /*NOTDEFINED*/ ? DataEntry.Null : DataEntry.Value), predefinedTypeEnum), //predefinedType
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.LongName)))  /*longName*/;
        }
        
        /// <summary>
        /// Dispatches one entity to the exporter registered for its declared object-definition
        /// kind. It returns null when the GUID has no declaration or when no exporter is registered
        /// for that kind.
        /// </summary>
        public static IfcObjectDefinition? ExportObjectDefinition(QGuid guid, ExportContext ctx)
        {
            // The declaration supplies the ObjectId whose kind selects the exporter; without it,
            // there is nothing to dispatch on.
            if (!ctx.Declarations.TryGet(guid, out Obtevia.MicroIfc.ObjectId microIfcEntity))
                return null; // Entity was not found, should not happen

            // The kind is cast to uint and used directly as an index into the exporter table, so
            // every table entry must sit at the position of its enum value.
            var f = _exportObjectDefinitions[(uint)microIfcEntity.AsIfcObjectDefinitionEnum];
            // A null slot means the kind has no exporter, and the entity is skipped by returning
            // null rather than by throwing.
            if (f == null)
                return null; //not supported entity type

            // The same guid and ctx are passed through unchanged, so each exporter reads its
            // properties from the same context the lookup used.
            return f(guid, ctx);
        }

        #endregion
    }
}
