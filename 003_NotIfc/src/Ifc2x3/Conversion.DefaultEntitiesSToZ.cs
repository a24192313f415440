/*
 * Builds IFC4 entities from their IFC2x3 counterparts, with one private static method per entity
 * type that takes the target database db4 and the source entity. Each method passes db4 and the
 * source IfcId to an Ifc4 constructor, so the new entity keeps the id that other entities use to
 * refer to it. Most attributes are copied in order, enumerations go through Convert...Enum
 * helpers, and attributes the source does not supply are filled with entries marked
 * DataEntry.Null. The custom methods handle entities whose shape changed: edge features become
 * voiding features typed EDGE after lost measurements are reported, texture types become strings
 * inserted into db4, and a monetary unit without a usable currency is skipped with a notice.
 */
namespace NotIfc.Ifc2x3 {
    using System.Collections.ObjectModel;

    using Obtevia;

    public static partial class Conversion {
        #region defaults

        /// <summary>
        /// Copies the swept curve, position, direction and depth unchanged. The constructed object
        /// is neither stored nor returned, so whatever this method achieves happens through the
        /// constructor receiving db4. The same holds for every converter in this file.
        /// </summary>
        private static void DefaultConvertSurfaceOfLinearExtrusion(
            Ifc4.IfcDatabase db4,
            IfcSurfaceOfLinearExtrusion entity2x3
        ) => new Ifc4.IfcSurfaceOfLinearExtrusion(
                db4,
                entity2x3.IfcId,
                entity2x3.SweptCurve,
                entity2x3.Position,
                entity2x3.ExtrudedDirection,
                entity2x3.Depth
            );
        /// <summary>
        /// Works like the linear extrusion converter, with AxisPosition in place of the direction
        /// and depth pair.
        /// </summary>
        private static void DefaultConvertSurfaceOfRevolution(
            Ifc4.IfcDatabase db4,
            IfcSurfaceOfRevolution entity2x3
        ) => new Ifc4.IfcSurfaceOfRevolution(
                db4,
                entity2x3.IfcId,
                entity2x3.SweptCurve,
                entity2x3.Position,
                entity2x3.AxisPosition
            );
        /// <summary>
        /// Only Side is transformed, through ConvertSurfaceSide. Name and the Styles list are
        /// handed over as they stand.
        /// </summary>
        private static void DefaultConvertSurfaceStyle(
            Ifc4.IfcDatabase db4,
            IfcSurfaceStyle entity2x3
        ) => new Ifc4.IfcSurfaceStyle(
                db4,
                entity2x3.IfcId,
                entity2x3.Name,
                ConvertSurfaceSide(entity2x3.Side),
                entity2x3.Styles
            );
        /// <summary>
        /// The four colour references are positional arguments, so reordering them here would
        /// change which colour lands in which Ifc4 attribute without any compile error if their
        /// types agree.
        /// </summary>
        private static void DefaultConvertSurfaceStyleLighting(
            Ifc4.IfcDatabase db4,
            IfcSurfaceStyleLighting entity2x3
        ) => new Ifc4.IfcSurfaceStyleLighting(
                db4,
                entity2x3.IfcId,
                entity2x3.DiffuseTransmissionColour,
                entity2x3.DiffuseReflectionColour,
                entity2x3.TransmissionColour,
                entity2x3.ReflectanceColour
            );
        /// <summary>
        /// Both values are passed as the source entries, so a Null in the 2x3 entity stays Null in
        /// the Ifc4 one.
        /// </summary>
        private static void DefaultConvertSurfaceStyleRefraction(
            Ifc4.IfcDatabase db4,
            IfcSurfaceStyleRefraction entity2x3
        ) => new Ifc4.IfcSurfaceStyleRefraction(
                db4,
                entity2x3.IfcId,
                entity2x3.RefractionIndex,
                entity2x3.DispersionFactor
            );
        /// <summary>
        /// Of the nine attributes, only ReflectanceMethod is mapped, through
        /// ConvertReflectanceMethodEnum. The eight colour and numeric attributes before it are
        /// copied in source order.
        /// </summary>
        private static void DefaultConvertSurfaceStyleRendering(
            Ifc4.IfcDatabase db4,
            IfcSurfaceStyleRendering entity2x3
        ) => new Ifc4.IfcSurfaceStyleRendering(
                db4,
                entity2x3.IfcId,
                entity2x3.SurfaceColour,
                entity2x3.Transparency,
                entity2x3.DiffuseColour,
                entity2x3.TransmissionColour,
                entity2x3.DiffuseTransmissionColour,
                entity2x3.ReflectionColour,
                entity2x3.SpecularColour,
                entity2x3.SpecularHighlight,
                ConvertReflectanceMethodEnum(entity2x3.ReflectanceMethod)
            );
        /// <summary>
        /// The Ifc4 constructor takes a second, numeric attribute that is not read from the source
        /// here. It is written as DataEntry.Null, and the 0 is only the value carried alongside
        /// that Null marker.
        /// </summary>
        private static void DefaultConvertSurfaceStyleShading(
            Ifc4.IfcDatabase db4,
            IfcSurfaceStyleShading entity2x3
        ) => new Ifc4.IfcSurfaceStyleShading(
                db4,
                entity2x3.IfcId,
                entity2x3.SurfaceColour,
                new Entry<double>(DataEntry.Null, 0)
            );
        /// <summary>
        /// The Textures list passes through unchanged.
        /// </summary>
        private static void DefaultConvertSurfaceStyleWithTextures(
            Ifc4.IfcDatabase db4,
            IfcSurfaceStyleWithTextures entity2x3
        ) => new Ifc4.IfcSurfaceStyleWithTextures(
                db4,
                entity2x3.IfcId,
                entity2x3.Textures
            );
        /// <summary>
        /// All five sweep attributes, from Directrix to EndParam, are copied directly.
        /// </summary>
        private static void DefaultConvertSweptDiskSolid(
            Ifc4.IfcDatabase db4,
            IfcSweptDiskSolid entity2x3
        ) => new Ifc4.IfcSweptDiskSolid(
                db4,
                entity2x3.IfcId,
                entity2x3.Directrix,
                entity2x3.Radius,
                entity2x3.InnerRadius,
                entity2x3.StartParam,
                entity2x3.EndParam
            );
        /// <summary>
        /// Shows the pattern shared by the transformer, transport, tube bundle, unitary equipment,
        /// valve, vibration isolator and wall type converters below. The ten attributes from
        /// GlobalId through ElementType are copied in order, and PredefinedType is mapped by that
        /// type's own enum helper.
        /// </summary>
        private static void DefaultConvertSwitchingDeviceType(
            Ifc4.IfcDatabase db4,
            IfcSwitchingDeviceType entity2x3
        ) => new Ifc4.IfcSwitchingDeviceType(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ApplicableOccurrence,
                entity2x3.HasPropertySets,
                entity2x3.RepresentationMaps,
                entity2x3.Tag,
                entity2x3.ElementType,
                ConvertSwitchingDeviceTypeEnum(entity2x3.PredefinedType)
            );
        /// <summary>
        /// Copies the six object attributes ending with ObjectType. No attribute needs mapping.
        /// </summary>
        private static void DefaultConvertSystem(
            Ifc4.IfcDatabase db4,
            IfcSystem entity2x3
        ) => new Ifc4.IfcSystem(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ObjectType
            );
        /// <summary>
        /// Unlike the other element types, PredefinedType is not read from the source. It is
        /// written as Null with the NULL enum member, so every converted furniture type arrives
        /// without a predefined type.
        /// </summary>
        private static void DefaultConvertSystemFurnitureElementType(
            Ifc4.IfcDatabase db4,
            IfcSystemFurnitureElementType entity2x3
        ) => new Ifc4.IfcSystemFurnitureElementType(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ApplicableOccurrence,
                entity2x3.HasPropertySets,
                entity2x3.RepresentationMaps,
                entity2x3.Tag,
                entity2x3.ElementType,
                new Entry<Ifc4.IfcSystemFurnitureElementTypeEnum>(
                    DataEntry.Null,
                    Ifc4.IfcSystemFurnitureElementTypeEnum.NULL
                )
            );
        /// <summary>
        /// Rows is copied. The third attribute is written as Null, with
        /// ImportIO.EmptyIfcIdCollection as its value rather than a null reference.
        /// </summary>
        private static void DefaultConvertTable(
            Ifc4.IfcDatabase db4,
            IfcTable entity2x3
        ) => new Ifc4.IfcTable(
                db4,
                entity2x3.IfcId,
                entity2x3.Name,
                entity2x3.Rows,
                new Entry<ReadOnlyCollection<IfcId>>(
                    DataEntry.Null,
                    ImportIO.EmptyIfcIdCollection
                )
            );
        /// <summary>
        /// RowCells and IsHeading are copied unchanged.
        /// </summary>
        private static void DefaultConvertTableRow(
            Ifc4.IfcDatabase db4,
            IfcTableRow entity2x3
        ) => new Ifc4.IfcTableRow(
                db4,
                entity2x3.IfcId,
                entity2x3.RowCells,
                entity2x3.IsHeading
            );
        /// <summary>
        /// Purpose is mapped through ConvertAddressTypeEnum. The contact lists are copied, and the
        /// trailing collection attribute is written as Null in the same way as for IfcTable.
        /// </summary>
        private static void DefaultConvertTelecomAddress(
            Ifc4.IfcDatabase db4,
            IfcTelecomAddress entity2x3
        ) => new Ifc4.IfcTelecomAddress(
                db4,
                entity2x3.IfcId,
                ConvertAddressTypeEnum(entity2x3.Purpose),
                entity2x3.Description,
                entity2x3.UserDefinedPurpose,
                entity2x3.TelephoneNumbers,
                entity2x3.FacsimileNumbers,
                entity2x3.PagerNumber,
                entity2x3.ElectronicMailAddresses,
                entity2x3.WWWHomePageURL,
                new Entry<ReadOnlyCollection<IfcId>>(
                    DataEntry.Null,
                    ImportIO.EmptyIfcIdCollection
                )
            );
        /// <summary>
        /// PredefinedType sits in the middle of the argument list, between SteelGrade and the seven
        /// numeric tendon properties. Those seven are positional, so their order must match the
        /// Ifc4 constructor.
        /// </summary>
        private static void DefaultConvertTendon(
            Ifc4.IfcDatabase db4,
            IfcTendon entity2x3
        ) => new Ifc4.IfcTendon(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ObjectType,
                entity2x3.ObjectPlacement,
                entity2x3.Representation,
                entity2x3.Tag,
                entity2x3.SteelGrade,
                ConvertTendonTypeEnum(entity2x3.PredefinedType),
                entity2x3.NominalDiameter,
                entity2x3.CrossSectionArea,
                entity2x3.TensionForce,
                entity2x3.PreStress,
                entity2x3.FrictionCoefficient,
                entity2x3.AnchorageSlip,
                entity2x3.MinCurvatureRadius
            );
        /// <summary>
        /// Copies the occurrence attributes and SteelGrade. The Ifc4 type enum is written as Null
        /// with its NULL member instead of being derived from the source.
        /// </summary>
        private static void DefaultConvertTendonAnchor(
            Ifc4.IfcDatabase db4,
            IfcTendonAnchor entity2x3
        ) => new Ifc4.IfcTendonAnchor(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ObjectType,
                entity2x3.ObjectPlacement,
                entity2x3.Representation,
                entity2x3.Tag,
                entity2x3.SteelGrade,
                new Entry<Ifc4.IfcTendonAnchorTypeEnum>(
                    DataEntry.Null,
                    Ifc4.IfcTendonAnchorTypeEnum.NULL
                )
            );
        /// <summary>
        /// Path is the only mapped attribute, through ConvertTextPath. Literal and Placement are
        /// copied.
        /// </summary>
        private static void DefaultConvertTextLiteral(
            Ifc4.IfcDatabase db4,
            IfcTextLiteral entity2x3
        ) => new Ifc4.IfcTextLiteral(
                db4,
                entity2x3.IfcId,
                entity2x3.Literal,
                entity2x3.Placement,
                ConvertTextPath(entity2x3.Path)
            );
        /// <summary>
        /// Takes the same arguments as the plain text literal converter, including ConvertTextPath
        /// for Path, and adds Extent and BoxAlignment.
        /// </summary>
        private static void DefaultConvertTextLiteralWithExtent(
            Ifc4.IfcDatabase db4,
            IfcTextLiteralWithExtent entity2x3
        ) => new Ifc4.IfcTextLiteralWithExtent(
                db4,
                entity2x3.IfcId,
                entity2x3.Literal,
                entity2x3.Placement,
                ConvertTextPath(entity2x3.Path),
                entity2x3.Extent,
                entity2x3.BoxAlignment
            );
        /// <summary>
        /// Reports a missing font family and then converts the entity regardless.
        /// </summary>
        private static void DefaultConvertTextStyleFontModel(
            Ifc4.IfcDatabase db4,
            IfcTextStyleFontModel entity2x3
        ) {
            // The check only produces an Info message. It neither changes FontFamily nor stops the
            // conversion, so the Null entry still reaches the Ifc4 constructor, and the message is
            // the only record of the gap.
            if (entity2x3.FontFamily.Data == DataEntry.Null) {
                Messages.Handle(Messages.Type.Info,
                    "Ifc4.IfcTextStyleFontModel.FontFamily is NOT optional, while Ifc2x3.IfcTextStyleFontModel "
                    + ImportIO.ToIfcString(entity2x3.IfcId) + " FontFamily is NIL."
                );
            }
            // All six font attributes are copied as they are, including a Null FontFamily.
            new Ifc4.IfcTextStyleFontModel(
                db4,
                entity2x3.IfcId,
                entity2x3.Name,
                entity2x3.FontFamily,
                entity2x3.FontStyle,
                entity2x3.FontVariant,
                entity2x3.FontWeight,
                entity2x3.FontSize
            );
        }
        /// <summary>
        /// Colour and BackgroundColour are copied unchanged.
        /// </summary>
        private static void DefaultConvertTextStyleForDefinedFont(
            Ifc4.IfcDatabase db4,
            IfcTextStyleForDefinedFont entity2x3
        ) => new Ifc4.IfcTextStyleForDefinedFont(
                db4,
                entity2x3.IfcId,
                entity2x3.Colour,
                entity2x3.BackgroundColour
            );
        /// <summary>
        /// The seven text layout attributes are copied in source order, with no mapping.
        /// </summary>
        private static void DefaultConvertTextStyleTextModel(
            Ifc4.IfcDatabase db4,
            IfcTextStyleTextModel entity2x3
        ) => new Ifc4.IfcTextStyleTextModel(
                db4,
                entity2x3.IfcId,
                entity2x3.TextIndent,
                entity2x3.TextAlign,
                entity2x3.TextDecoration,
                entity2x3.LetterSpacing,
                entity2x3.WordSpacing,
                entity2x3.TextTransform,
                entity2x3.LineHeight
            );
        /// <summary>
        /// The Coordinates list passes through unchanged.
        /// </summary>
        private static void DefaultConvertTextureVertex(
            Ifc4.IfcDatabase db4,
            IfcTextureVertex entity2x3
        ) => new Ifc4.IfcTextureVertex(
                db4,
                entity2x3.IfcId,
                entity2x3.Coordinates
            );
        /// <summary>
        /// ListValues passes through unchanged.
        /// </summary>
        private static void DefaultConvertTimeSeriesValue(
            Ifc4.IfcDatabase db4,
            IfcTimeSeriesValue entity2x3
        ) => new Ifc4.IfcTimeSeriesValue(
                db4,
                entity2x3.IfcId,
                entity2x3.ListValues
            );
        /// <summary>
        /// The context, identifier, type and Items list are copied as they are.
        /// </summary>
        private static void DefaultConvertTopologyRepresentation(
            Ifc4.IfcDatabase db4,
            IfcTopologyRepresentation entity2x3
        ) => new Ifc4.IfcTopologyRepresentation(
                db4,
                entity2x3.IfcId,
                entity2x3.ContextOfItems,
                entity2x3.RepresentationIdentifier,
                entity2x3.RepresentationType,
                entity2x3.Items
            );
        /// <summary>
        /// Follows the type-object pattern. ConvertTransformerTypeEnum is the only mapped
        /// attribute.
        /// </summary>
        private static void DefaultConvertTransformerType(
            Ifc4.IfcDatabase db4,
            IfcTransformerType entity2x3
        ) => new Ifc4.IfcTransformerType(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ApplicableOccurrence,
                entity2x3.HasPropertySets,
                entity2x3.RepresentationMaps,
                entity2x3.Tag,
                entity2x3.ElementType,
                ConvertTransformerTypeEnum(entity2x3.PredefinedType)
            );
        /// <summary>
        /// Follows the type-object pattern, with ConvertTransportElementTypeEnum for
        /// PredefinedType.
        /// </summary>
        private static void DefaultConvertTransportElementType(
            Ifc4.IfcDatabase db4,
            IfcTransportElementType entity2x3
        ) => new Ifc4.IfcTransportElementType(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ApplicableOccurrence,
                entity2x3.HasPropertySets,
                entity2x3.RepresentationMaps,
                entity2x3.Tag,
                entity2x3.ElementType,
                ConvertTransportElementTypeEnum(entity2x3.PredefinedType)
            );
        /// <summary>
        /// ProfileType goes through ConvertProfileTypeEnum, the same helper the Z-shape profile
        /// uses. The four dimensions follow in source order.
        /// </summary>
        private static void DefaultConvertTrapeziumProfileDef(
            Ifc4.IfcDatabase db4,
            IfcTrapeziumProfileDef entity2x3
        ) => new Ifc4.IfcTrapeziumProfileDef(
                db4,
                entity2x3.IfcId,
                ConvertProfileTypeEnum(entity2x3.ProfileType),
                entity2x3.ProfileName,
                entity2x3.Position,
                entity2x3.BottomXDim,
                entity2x3.TopXDim,
                entity2x3.YDim,
                entity2x3.TopXOffset
            );
        /// <summary>
        /// The basis curve, both trims and SenseAgreement are copied. MasterRepresentation is
        /// mapped through ConvertTrimmingPreference.
        /// </summary>
        private static void DefaultConvertTrimmedCurve(
            Ifc4.IfcDatabase db4,
            IfcTrimmedCurve entity2x3
        ) => new Ifc4.IfcTrimmedCurve(
                db4,
                entity2x3.IfcId,
                entity2x3.BasisCurve,
                entity2x3.Trim1,
                entity2x3.Trim2,
                entity2x3.SenseAgreement,
                ConvertTrimmingPreference(entity2x3.MasterRepresentation)
            );
        /// <summary>
        /// Follows the type-object pattern, with ConvertTubeBundleTypeEnum.
        /// </summary>
        private static void DefaultConvertTubeBundleType(
            Ifc4.IfcDatabase db4,
            IfcTubeBundleType entity2x3
        ) => new Ifc4.IfcTubeBundleType(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ApplicableOccurrence,
                entity2x3.HasPropertySets,
                entity2x3.RepresentationMaps,
                entity2x3.Tag,
                entity2x3.ElementType,
                ConvertTubeBundleTypeEnum(entity2x3.PredefinedType)
            );
        /// <summary>
        /// Passes the seven attributes up to HasPropertySets. It has no RepresentationMaps, Tag or
        /// ElementType, unlike the product and element types.
        /// </summary>
        private static void DefaultConvertTypeObject(
            Ifc4.IfcDatabase db4,
            IfcTypeObject entity2x3
        ) => new Ifc4.IfcTypeObject(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ApplicableOccurrence,
                entity2x3.HasPropertySets
            );
        /// <summary>
        /// Adds RepresentationMaps and Tag to the type object's attributes, but has no ElementType
        /// or PredefinedType.
        /// </summary>
        private static void DefaultConvertTypeProduct(
            Ifc4.IfcDatabase db4,
            IfcTypeProduct entity2x3
        ) => new Ifc4.IfcTypeProduct(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ApplicableOccurrence,
                entity2x3.HasPropertySets,
                entity2x3.RepresentationMaps,
                entity2x3.Tag
            );
        /// <summary>
        /// Follows the type-object pattern, with ConvertUnitaryEquipmentTypeEnum.
        /// </summary>
        private static void DefaultConvertUnitaryEquipmentType(
            Ifc4.IfcDatabase db4,
            IfcUnitaryEquipmentType entity2x3
        ) => new Ifc4.IfcUnitaryEquipmentType(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ApplicableOccurrence,
                entity2x3.HasPropertySets,
                entity2x3.RepresentationMaps,
                entity2x3.Tag,
                entity2x3.ElementType,
                ConvertUnitaryEquipmentTypeEnum(entity2x3.PredefinedType)
            );
        /// <summary>
        /// The Units list passes through unchanged.
        /// </summary>
        private static void DefaultConvertUnitAssignment(
            Ifc4.IfcDatabase db4,
            IfcUnitAssignment entity2x3
        ) => new Ifc4.IfcUnitAssignment(
                db4,
                entity2x3.IfcId,
                entity2x3.Units
            );
        /// <summary>
        /// Follows the type-object pattern, with ConvertValveTypeEnum.
        /// </summary>
        private static void DefaultConvertValveType(
            Ifc4.IfcDatabase db4,
            IfcValveType entity2x3
        ) => new Ifc4.IfcValveType(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ApplicableOccurrence,
                entity2x3.HasPropertySets,
                entity2x3.RepresentationMaps,
                entity2x3.Tag,
                entity2x3.ElementType,
                ConvertValveTypeEnum(entity2x3.PredefinedType)
            );
        /// <summary>
        /// Orientation and Magnitude are copied unchanged.
        /// </summary>
        private static void DefaultConvertVector(
            Ifc4.IfcDatabase db4,
            IfcVector entity2x3
        ) => new Ifc4.IfcVector(
                db4,
                entity2x3.IfcId,
                entity2x3.Orientation,
                entity2x3.Magnitude
            );
        /// <summary>
        /// A vertex carries only its identity, so the id is the sole attribute passed.
        /// </summary>
        private static void DefaultConvertVertex(
            Ifc4.IfcDatabase db4,
            IfcVertex entity2x3
        ) => new Ifc4.IfcVertex(db4, entity2x3.IfcId);
        /// <summary>
        /// LoopVertex passes through unchanged.
        /// </summary>
        private static void DefaultConvertVertexLoop(
            Ifc4.IfcDatabase db4,
            IfcVertexLoop entity2x3
        ) => new Ifc4.IfcVertexLoop(
                db4,
                entity2x3.IfcId,
                entity2x3.LoopVertex
            );
        /// <summary>
        /// VertexGeometry passes through unchanged.
        /// </summary>
        private static void DefaultConvertVertexPoint(
            Ifc4.IfcDatabase db4,
            IfcVertexPoint entity2x3
        ) => new Ifc4.IfcVertexPoint(
                db4,
                entity2x3.IfcId,
                entity2x3.VertexGeometry
            );
        /// <summary>
        /// Follows the type-object pattern, with ConvertVibrationIsolatorTypeEnum.
        /// </summary>
        private static void DefaultConvertVibrationIsolatorType(
            Ifc4.IfcDatabase db4,
            IfcVibrationIsolatorType entity2x3
        ) => new Ifc4.IfcVibrationIsolatorType(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ApplicableOccurrence,
                entity2x3.HasPropertySets,
                entity2x3.RepresentationMaps,
                entity2x3.Tag,
                entity2x3.ElementType,
                ConvertVibrationIsolatorTypeEnum(entity2x3.PredefinedType)
            );
        /// <summary>
        /// Copies the nine occurrence attributes ending with Tag. No predefined type is supplied.
        /// </summary>
        private static void DefaultConvertVirtualElement(
            Ifc4.IfcDatabase db4,
            IfcVirtualElement entity2x3
        ) => new Ifc4.IfcVirtualElement(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ObjectType,
                entity2x3.ObjectPlacement,
                entity2x3.Representation,
                entity2x3.Tag
            );
        /// <summary>
        /// IntersectingAxes and OffsetDistances are copied unchanged.
        /// </summary>
        private static void DefaultConvertVirtualGridIntersection(
            Ifc4.IfcDatabase db4,
            IfcVirtualGridIntersection entity2x3
        ) => new Ifc4.IfcVirtualGridIntersection(
                db4,
                entity2x3.IfcId,
                entity2x3.IntersectingAxes,
                entity2x3.OffsetDistances
            );
        /// <summary>
        /// Copies the occurrence attributes. PredefinedType is written as Null with the NULL member
        /// rather than being derived from the source.
        /// </summary>
        private static void DefaultConvertWall(
            Ifc4.IfcDatabase db4,
            IfcWall entity2x3
        ) => new Ifc4.IfcWall(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ObjectType,
                entity2x3.ObjectPlacement,
                entity2x3.Representation,
                entity2x3.Tag,
                new Entry<Ifc4.IfcWallTypeEnum>(
                    DataEntry.Null,
                    Ifc4.IfcWallTypeEnum.NULL
                )
            );
        /// <summary>
        /// Handled exactly like IfcWall, with a Null PredefinedType.
        /// </summary>
        private static void DefaultConvertWallStandardCase(
            Ifc4.IfcDatabase db4,
            IfcWallStandardCase entity2x3
        ) => new Ifc4.IfcWallStandardCase(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ObjectType,
                entity2x3.ObjectPlacement,
                entity2x3.Representation,
                entity2x3.Tag,
                new Entry<Ifc4.IfcWallTypeEnum>(
                    DataEntry.Null,
                    Ifc4.IfcWallTypeEnum.NULL
                )
            );
        /// <summary>
        /// Follows the type-object pattern, with ConvertWallTypeEnum for PredefinedType.
        /// </summary>
        private static void DefaultConvertWallType(
            Ifc4.IfcDatabase db4,
            IfcWallType entity2x3
        ) => new Ifc4.IfcWallType(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ApplicableOccurrence,
                entity2x3.HasPropertySets,
                entity2x3.RepresentationMaps,
                entity2x3.Tag,
                entity2x3.ElementType,
                ConvertWallTypeEnum(entity2x3.PredefinedType)
            );
        /// <summary>
        /// OverallHeight and OverallWidth are copied. The three attributes after them are not read
        /// from the source and are written as Null: two enums with their NULL members, and a
        /// reference with IfcId.Null.
        /// </summary>
        private static void DefaultConvertWindow(
            Ifc4.IfcDatabase db4,
            IfcWindow entity2x3
        ) => new Ifc4.IfcWindow(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ObjectType,
                entity2x3.ObjectPlacement,
                entity2x3.Representation,
                entity2x3.Tag,
                entity2x3.OverallHeight,
                entity2x3.OverallWidth,
                new Entry<Ifc4.IfcWindowTypeEnum>(
                    DataEntry.Null,
                    Ifc4.IfcWindowTypeEnum.NULL
                ),
                new Entry<Ifc4.IfcWindowTypePartitioningEnum>(
                    DataEntry.Null,
                    Ifc4.IfcWindowTypePartitioningEnum.NULL
                ),
                new Entry<IfcId>(DataEntry.Null, IfcId.Null)
            );
        /// <summary>
        /// The eight lining dimensions and ShapeAspectStyle are copied in order. The three trailing
        /// numeric attributes are written as Null, with 0 as the value carried alongside the
        /// marker.
        /// </summary>
        private static void DefaultConvertWindowLiningProperties(
            Ifc4.IfcDatabase db4,
            IfcWindowLiningProperties entity2x3
        ) => new Ifc4.IfcWindowLiningProperties(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.LiningDepth,
                entity2x3.LiningThickness,
                entity2x3.TransomThickness,
                entity2x3.MullionThickness,
                entity2x3.FirstTransomOffset,
                entity2x3.SecondTransomOffset,
                entity2x3.FirstMullionOffset,
                entity2x3.SecondMullionOffset,
                entity2x3.ShapeAspectStyle,
                new Entry<double>(DataEntry.Null, 0),
                new Entry<double>(DataEntry.Null, 0),
                new Entry<double>(DataEntry.Null, 0)
            );
        /// <summary>
        /// OperationType and PanelPosition are mapped through their own helpers. The frame sizes
        /// and ShapeAspectStyle are copied.
        /// </summary>
        private static void DefaultConvertWindowPanelProperties(
            Ifc4.IfcDatabase db4,
            IfcWindowPanelProperties entity2x3
        ) => new Ifc4.IfcWindowPanelProperties(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                ConvertWindowPanelOperationEnum(entity2x3.OperationType),
                ConvertWindowPanelPositionEnum(entity2x3.PanelPosition),
                entity2x3.FrameDepth,
                entity2x3.FrameThickness,
                entity2x3.ShapeAspectStyle
            );
        /// <summary>
        /// ConstructionType and OperationType are each mapped. ParameterTakesPrecedence and
        /// Sizeable follow them unchanged.
        /// </summary>
        private static void DefaultConvertWindowStyle(
            Ifc4.IfcDatabase db4,
            IfcWindowStyle entity2x3
        ) => new Ifc4.IfcWindowStyle(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ApplicableOccurrence,
                entity2x3.HasPropertySets,
                entity2x3.RepresentationMaps,
                entity2x3.Tag,
                ConvertWindowStyleConstructionEnum(entity2x3.ConstructionType),
                ConvertWindowStyleOperationEnum(entity2x3.OperationType),
                entity2x3.ParameterTakesPrecedence,
                entity2x3.Sizeable
            );
        /// <summary>
        /// Copies the six object attributes. The trailing reference attribute is written as Null
        /// with IfcId.Null.
        /// </summary>
        private static void DefaultConvertZone(
            Ifc4.IfcDatabase db4,
            IfcZone entity2x3
        ) => new Ifc4.IfcZone(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ObjectType,
                new Entry<IfcId>(DataEntry.Null, IfcId.Null)
            );
        /// <summary>
        /// Mapped like the trapezium profile through ConvertProfileTypeEnum. The six section
        /// dimensions are copied in source order.
        /// </summary>
        private static void DefaultConvertZShapeProfileDef(
            Ifc4.IfcDatabase db4,
            IfcZShapeProfileDef entity2x3
        ) => new Ifc4.IfcZShapeProfileDef(
                db4,
                entity2x3.IfcId,
                ConvertProfileTypeEnum(entity2x3.ProfileType),
                entity2x3.ProfileName,
                entity2x3.Position,
                entity2x3.Depth,
                entity2x3.FlangeWidth,
                entity2x3.WebThickness,
                entity2x3.FlangeThickness,
                entity2x3.FilletRadius,
                entity2x3.EdgeRadius
            );
        #endregion || defaults ||

        #region const.
        /// <summary>
        /// Turns a chamfer edge feature into an Ifc4 IfcVoidingFeature. Each measurement that
        /// cannot be carried over is reported before the entity is built.
        /// </summary>
        private static void CustomConvertChamferEdgeFeature(
            Ifc4.IfcDatabase db4,
            IfcChamferEdgeFeature entity2x3
        ) {
            // Each measurement is tested on its own. A feature with all three set produces three
            // Info messages, and one with no values produces none. Any Data state other than Value
            // is dropped without a message.
            if (entity2x3.FeatureLength.Data == DataEntry.Value) {
                Messages.Handle(Messages.Type.Info, "Ifc2x3.IfcChamferEdgeFeature "
                    + ImportIO.ToIfcString(entity2x3.IfcId) + " : FeatureLength = "
                    + ImportIO.ToIfcString(entity2x3.FeatureLength)
                    + " not converted to Ifc4.IfcVoidingFeature attribute."
                );
            }
            // Width is reported the same way, and its value is printed through
            // ImportIO.ToIfcString.
            if (entity2x3.Width.Data == DataEntry.Value) {
                Messages.Handle(Messages.Type.Info, "Ifc2x3.IfcChamferEdgeFeature "
                    + ImportIO.ToIfcString(entity2x3.IfcId) + " : Width = "
                    + ImportIO.ToIfcString(entity2x3.Width)
                    + " not converted to Ifc4.IfcVoidingFeature attribute."
                );
            }
            // Height is the last measurement checked. After these checks nothing from the three
            // measurements reaches the Ifc4 entity.
            if (entity2x3.Height.Data == DataEntry.Value) {
                Messages.Handle(Messages.Type.Info, "Ifc2x3.IfcChamferEdgeFeature "
                    + ImportIO.ToIfcString(entity2x3.IfcId) + " : Height = "
                    + ImportIO.ToIfcString(entity2x3.Height)
                    + " not converted to Ifc4.IfcVoidingFeature attribute."
                );
            }
            // fallback to Ifc4.IfcVoidingFeatureTypeEnum.EDGE
            new Ifc4.IfcVoidingFeature(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ObjectType,
                entity2x3.ObjectPlacement,
                entity2x3.Representation,
                entity2x3.Tag,
                new Entry<Ifc4.IfcVoidingFeatureTypeEnum>(
                    DataEntry.Value,
                    Ifc4.IfcVoidingFeatureTypeEnum.EDGE
                )
            );
        }
        /// <summary>
        /// Converts a rounded edge feature into an IfcVoidingFeature typed EDGE, in the same way as
        /// the chamfer converter, but with two measurements instead of three.
        /// </summary>
        private static void CustomConvertRoundedEdgeFeature(
            Ifc4.IfcDatabase db4,
            IfcRoundedEdgeFeature entity2x3
        ) {
            // Reported only when FeatureLength holds a value, and the value is quoted in the
            // message.
            if (entity2x3.FeatureLength.Data == DataEntry.Value) {
                Messages.Handle(Messages.Type.Info, "Ifc2x3.IfcRoundedEdgeFeature "
                    + ImportIO.ToIfcString(entity2x3.IfcId) + " : FeatureLength = "
                    + ImportIO.ToIfcString(entity2x3.FeatureLength)
                    + " not converted to Ifc4.IfcVoidingFeature attribute."
                );
            }
            // Radius is handled like FeatureLength. In either case the number is lost and only the
            // message records it.
            if (entity2x3.Radius.Data == DataEntry.Value) {
                Messages.Handle(Messages.Type.Info, "Ifc2x3.IfcRoundedEdgeFeature "
                    + ImportIO.ToIfcString(entity2x3.IfcId) + " : Radius = "
                    + ImportIO.ToIfcString(entity2x3.Radius)
                    + " not converted to Ifc4.IfcVoidingFeature attribute."
                );
            }
            // fallback to Ifc4.IfcVoidingFeatureTypeEnum.EDGE
            new Ifc4.IfcVoidingFeature(
                db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ObjectType,
                entity2x3.ObjectPlacement,
                entity2x3.Representation,
                entity2x3.Tag,
                new Entry<Ifc4.IfcVoidingFeatureTypeEnum>(
                    DataEntry.Value,
                    Ifc4.IfcVoidingFeatureTypeEnum.EDGE
                )
            );
        }
        /// <summary>
        /// Turns a 2x3 texture type into an id of a string stored in db4, for the Ifc4 texture's
        /// Mode attribute. The three texture converters below call it.
        /// </summary>
        private static Entry<IfcId> ConvertSurfaceTextureEnum(
            Ifc4.IfcDatabase db4,
            IfcSurfaceTexture entity2x3
        ) {
            // For any state other than Value, the same Data state is returned with IfcId.Null. A
            // Null entry therefore stays Null, and nothing is inserted or reported.
            if (entity2x3.TextureType.Data != DataEntry.Value) {
                return new Entry<IfcId>(entity2x3.TextureType.Data, IfcId.Null);
            }
            // For an enum member named X, the text becomes "Ifc2x3.IfcSurfaceTextureEnum.X", so
            // the stored mode records which old enumeration it came from.
            string enumString = "Ifc2x3.IfcSurfaceTextureEnum."
                + entity2x3.TextureType.Value;
            // Uses the Warning level, unlike the Info notices elsewhere in this file, and names
            // both the source value and the resulting text.
            Messages.Handle(
                Messages.Type.Warning,
                "Ifc2x3." + entity2x3.ClassId().ToString() + " "
                + ImportIO.ToIfcString(entity2x3.IfcId)
                + " : Converting TextureType "
                + ImportIO.ToIfcString(entity2x3.TextureType)
                + " to Mode " + enumString
            );
            // The id returned by InsertString is what the texture entity stores. The mode text
            // lives in db4, not in the entity.
            IfcId enumId = db4.InsertString(enumString);
            return new Entry<IfcId>(DataEntry.Value, enumId);
        }
        /// <summary>
        /// C# evaluates arguments left to right, so ConvertSurfaceTextureEnum runs, inserts its
        /// string and issues its warning before the IfcBlobTexture constructor is called. The
        /// collection after TextureTransform is written as Null.
        /// </summary>
        private static void CustomConvertBlobTexture(
            Ifc4.IfcDatabase db4,
            IfcBlobTexture entity2x3
        ) => new Ifc4.IfcBlobTexture(
                db4,
                entity2x3.IfcId,
                entity2x3.RepeatS,
                entity2x3.RepeatT,
                ConvertSurfaceTextureEnum(db4, entity2x3),
                entity2x3.TextureTransform,
                new Entry<ReadOnlyCollection<IfcId>>(
                    DataEntry.Null,
                    ImportIO.EmptyIfcIdCollection
                ),
                entity2x3.RasterFormat,
                entity2x3.RasterCode
            );
        /// <summary>
        /// Follows the blob texture layout. Width, Height, ColourComponents and Pixel replace the
        /// raster format and code.
        /// </summary>
        private static void CustomConvertPixelTexture(
            Ifc4.IfcDatabase db4,
            IfcPixelTexture entity2x3
        ) => new Ifc4.IfcPixelTexture(
                db4,
                entity2x3.IfcId,
                entity2x3.RepeatS,
                entity2x3.RepeatT,
                ConvertSurfaceTextureEnum(db4, entity2x3),
                entity2x3.TextureTransform,
                new Entry<ReadOnlyCollection<IfcId>>(
                    DataEntry.Null,
                    ImportIO.EmptyIfcIdCollection
                ),
                entity2x3.Width,
                entity2x3.Height,
                entity2x3.ColourComponents,
                entity2x3.Pixel
            );
        /// <summary>
        /// Shares the texture prefix with the blob and pixel converters and ends with UrlReference.
        /// </summary>
        private static void CustomConvertImageTexture(
            Ifc4.IfcDatabase db4,
            IfcImageTexture entity2x3
        ) => new Ifc4.IfcImageTexture(
                db4,
                entity2x3.IfcId,
                entity2x3.RepeatS,
                entity2x3.RepeatT,
                ConvertSurfaceTextureEnum(db4, entity2x3),
                entity2x3.TextureTransform,
                new Entry<ReadOnlyCollection<IfcId>>(
                    DataEntry.Null,
                    ImportIO.EmptyIfcIdCollection
                ),
                entity2x3.UrlReference
            );
        /// <summary>
        /// Currency turns from an enumeration into a string id in db4. A unit with no usable
        /// currency is not converted.
        /// </summary>
        private static void CustomConvertMonetaryUnit(
            Ifc4.IfcDatabase db4,
            IfcMonetaryUnit entity2x3
        ) {
            // The || stops early, so Currency.Value is read only when Data is Value. A value whose
            // byte cast is 0 is handled the same as a missing currency.
            if ((entity2x3.Currency.Data != DataEntry.Value)
                    || ((byte)entity2x3.Currency.Value == 0)) {
                // USER FALLBACK
                Messages.Handle(
                    Messages.Type.Info,
                    "Skipping conversion of Ifc2x3.IfcMonetaryUnit "
                    + ImportIO.ToIfcString(entity2x3.IfcId)
                    + " with Currency = "
                    + ImportIO.ToIfcString(entity2x3.Currency)
                );
                // Returning here means no Ifc4 IfcMonetaryUnit is created under this IfcId, and
                // the Info message is the only trace of it.
                return;
            }
            // Currency becomes text in the new schema. The enumeration's ToString output, for
            // example "EUR" for the member EUR, is inserted into db4 as a string value, as the
            // other conversions write their labels.
            new Ifc4.IfcMonetaryUnit(
                db4,
                entity2x3.IfcId,
                new Entry<IfcId>(
                    DataEntry.Value,
                    db4.InsertString(entity2x3.Currency.Value.ToString())
                )
            );
        }
        #endregion || const. ||
    }
}
