/*
 * Builds one slab record in the exporter's tables: a fresh id is declared and named, its
 * predefined type is written, then the floor's shape is attached either as parts or as whole
 * geometry, and last its Revit property sets.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using NotIfc.Ifc4;
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;

namespace RevitExportPlugin
{
    /// <summary>
    /// Exports a floor as an IfcSlab of predefined type FLOOR with its geometry and properties.
    /// </summary>
    static class FloorExporter
    {
        public static QGuid ConvertCeilingAndFloor(CeilingAndFloor floor, IxnoMex exporter)
        {
            string name = NamingUtil.CreateIFCObjectName(floor);

            QGuid slabGuid = exporter.SpawnUnusedQGuid();
            exporter.Declare(slabGuid, IfcObjectDefinitionEnum.IfcSlab);
            exporter.SetName(slabGuid, name);

            FullPropertyPathId ifcPredefPath = new FullPropertyPathId(EntityPropertyPathEnum.IfcSlab_PredefinedType);
            // The enum value is stored as its name, the label "FLOOR".
            StringProperty ifcPredefVal = StringProperty.Create(DefinedTypeEnum.IfcLabel, IfcSlabTypeEnum.FLOOR.ToString());
            exporter.Properties.StringDiffs.Import(slabGuid, ifcPredefPath, ifcPredefVal);

            // A floor of several layers is exported as its parts, aggregated under the slab.
            List<string> floorLayers = MaterialUtil.CollectMaterialLayerSet(floor);
            // ConvertHostPart runs only for two or more layers; with one layer, none, or a false
            // result, the whole floor's geometry is used instead.
            bool hostPart = floorLayers.Count > 1 && PartExporter.ConvertHostPart(floor, slabGuid, exporter);

            if (!hostPart)
            {
                GeometryData? geomData = GeometryExporter.ConvertElementGeometry(floor, exporter, false, false);
                // Without geometry the slab gets no shape mapping, but still gets its properties
                // and is returned.
                if (geomData is not null)
                {
                    exporter.ProductMapper.Add(slabGuid, geomData.GeometryId);
                }
            }

            PropertyUtil.CreateInternalRevitPropertySets(floor, slabGuid, exporter);

            return slabGuid;
        }
    }
}
