/*
 * Converts a Revit family instance into an exported product. It gets or builds a geometry id,
 * places that geometry with the instance transform when type geometry is shared, and links the
 * product to the geometry. It then declares the IFC class for a fixed set of classes and attaches
 * Revit property sets. Type geometry is cached per original symbol in MappedItemMapper, so
 * instances of one type convert that geometry only once. The general entry point skips instances
 * hosted on curtain systems, and the curtain-wall entry point converts without meshes. QGuid.Empty
 * means nothing was exported.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;
using static Obtevia.GeometryTable;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia;
using RevitGeometryTranslation.RevitToObtevia;

namespace RevitExportPlugin
{
    static class FamilyInstanceExporter
    {
        public static QGuid ConvertFamilyInstanceFromCurtainWall(FamilyInstance familyInstance, IxnoMex exporter)
        {
            return ConvertFamilyInstanceBase(familyInstance, exporter, false);
        }

        public static QGuid ConvertFamilyInstance(FamilyInstance familyInstance, IxnoMex exporter)
        {
            // Instances hosted by a curtain system return Empty here, so only the curtain-wall
            // entry point converts them.
            if (CurtainSystemExporter.IsCurtainSystem(familyInstance.Host))
            {
                return QGuid.Empty; 
            }
            return ConvertFamilyInstanceBase(familyInstance, exporter, true); 
        }

        static QGuid ConvertFamilyInstanceBase(FamilyInstance familyInstance, IxnoMex exporter, bool convertMeshes)
        {
            // An instance with no geometry under the exporter's options produces no product.
            if (familyInstance.get_Geometry(exporter.Options) == null)
            {
                return QGuid.Empty;
            }

            // The original symbol is the cache key for shared type geometry below; if either
            // symbol is missing, the conversion stops.
            FamilySymbol instanceType = ExporterIFCUtils.GetOriginalSymbol(familyInstance);
            FamilySymbol symbol = familyInstance.Symbol; 
            if(instanceType == null || symbol == null)
            {
                return QGuid.Empty; 
            }

            // Instance-specific geometry is converted from the instance with no extra transform;
            // otherwise the type's geometry is converted from the symbol and then placed with the
            // instance transform.
            Transform trsf = familyInstance.UsesInstanceGeometry(exporter.Options) ? Transform.Identity : familyInstance.GetTransform();
            Element currElement = familyInstance.UsesInstanceGeometry(exporter.Options) ? (Element)familyInstance : (Element)instanceType;

            uint geomId;
            if (familyInstance.UsesInstanceGeometry(exporter.Options))
            {
                // Passing true drops objects whose category is hidden in the active view.
                GeometryData data = GeometryExporter.ConvertElementGeometry(currElement, exporter, true, convertMeshes);
                if (data == null)
                {
                    return QGuid.Empty;
                }
                geomId = data.GeometryId; 
            }
            else
            {
                // On a cache hit, a second instance of the same type reuses the geometry id
                // converted for the first and skips conversion.
                if (exporter.MappedItemMapper.TryGetValue(instanceType.Id, out uint mappedGeomID))
                {
                    geomId = mappedGeomID;
                }
                else
                {
                    GeometryData data = GeometryExporter.ConvertElementGeometry(currElement, exporter, true, convertMeshes);
                    if (data == null)
                    {
                        return QGuid.Empty;
                    }
                    geomId = data.GeometryId;
                    // The cache stores the untransformed type geometry, so the id stays usable for
                    // every later instance whatever its placement.
                    exporter.MappedItemMapper[instanceType.Id] = geomId;
                }
            }

            // Two instances of one type share the cached base geometry, but each gets its own
            // transformed geometry id here.
            if (!trsf.IsIdentity)
            {
                Geometry geometry = exporter.GeometryTable.GetGeometry(geomId);
                geomId = exporter.GeometryTable.TransformGeometry(geometry, BasicTranslation.ToTransform(trsf)).Id;
            }

            string objName = NamingUtil.CreateIFCObjectName(familyInstance);
            // The product is mapped to its geometry before classification, so the mapping exists
            // even when the switch below declares nothing.
            QGuid productId = exporter.SpawnUnusedQGuid();
            exporter.ProductMapper.Add(productId, geomId);
            IfcObjectDefinitionEnum ifcEnum = familyInstance.GetIfcExportClass();
            
            // Quick fix for making elements with generic classifications (and so obtaining generic types) to export correctly. Long term, should classify the elements to known and sharable IFC types indivudually 
            switch (ifcEnum)
            {
                case IfcObjectDefinitionEnum.IfcBuildingElementProxy:
                case IfcObjectDefinitionEnum.IfcMechanicalFastener:
                case IfcObjectDefinitionEnum.IfcOpeningElement:
                case IfcObjectDefinitionEnum.IfcProjectionElement:
                case IfcObjectDefinitionEnum.IfcReinforcingBar:
                case IfcObjectDefinitionEnum.IfcElement:
                case IfcObjectDefinitionEnum.IfcRoof:
                case IfcObjectDefinitionEnum.IfcReinforcingElement:
                case IfcObjectDefinitionEnum.IfcStair:
                case IfcObjectDefinitionEnum.IfcStairFlight:
                case IfcObjectDefinitionEnum.IfcRamp:
                case IfcObjectDefinitionEnum.IfcRampFlight:
                    // Only these classes are declared and named here; any other class still gets
                    // the geometry mapping and property sets.
                    exporter.Declare(productId, ifcEnum);
                    exporter.SetName(productId, objName);
                    break; 
            }
            // Property sets come from the element that supplied the geometry: the instance itself,
            // or its original type symbol when geometry is shared.
            PropertyUtil.CreateInternalRevitPropertySets(currElement, productId, exporter); 

            return productId;
        }
    }
}
