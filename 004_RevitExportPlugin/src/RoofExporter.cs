/*
 * Converts a roof into an IfcRoof product with its geometry, name, a NOTDEFINED predefined type
 * and Revit property sets. Roofs that are curtain systems are passed to the curtain-system
 * exporter instead. Missing geometry gives QGuid.Empty.
 */
using Autodesk.Revit.DB;
using NotIfc.Ifc4;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia;
using System.Windows;

namespace RevitExportPlugin
{
    static class RoofExporter
    {
        public static QGuid ConvertRoof(RoofBase roof, IxnoMex exporter)
        {
            if (CurtainSystemExporter.IsCurtainSystem(roof))
            {
                return CurtainSystemExporter.ConvertWallCurtainSystem(roof, exporter); 
            }
            // The default arguments drop meshes and skip the visibility filter.
            GeometryData data = GeometryExporter.ConvertElementGeometry(roof, exporter);
            if (data == null)
            {
                return QGuid.Empty;
            }

            string name = NamingUtil.CreateIFCObjectName(roof);

            QGuid roofId = exporter.SpawnUnusedQGuid(); 
            exporter.Declare(roofId, IfcObjectDefinitionEnum.IfcRoof);
            exporter.SetName(roofId, name); 
            
            FullPropertyPathId predefinedTypePropertyPath = new FullPropertyPathId(EntityPropertyPathEnum.IfcRoof_PredefinedType);
            // The roof's shape is not known here, so the predefined type is set to NOTDEFINED as a string value.
            StringProperty typeAttrProp = StringProperty.Create(DefinedTypeEnum.IfcLabel, IfcRoofTypeEnum.NOTDEFINED.ToString());
            // The value is stored as a string property diff on the roof id, under the IfcRoof
            // predefined-type path.
            exporter.Properties.StringDiffs.Import(roofId, predefinedTypePropertyPath, typeAttrProp);

            // Links the product to its converted geometry.
            exporter.ProductMapper.Add(roofId, data.GeometryId);
            PropertyUtil.CreateInternalRevitPropertySets(roof, roofId, exporter); 
            return roofId;
        }
    }
}
