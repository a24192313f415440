/*
 * Exports a Revit wall as an IfcWall entity, after filtering out stacked walls and handing curtain
 * walls to the curtain system exporter. The wall gets a fresh QGuid, its name, a STANDARD
 * predefined type and its Revit property sets. Its geometry comes from its parts when it has
 * several material layers and part export succeeds, and from the wall itself otherwise.
 */
#region Namespaces
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Teltazo.SolidsSharp.Core;
using NotIfc.Ifc4;
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using static System.FormattableString;

#endregion

namespace RevitExportPlugin
{
    static class WallExporter
    {
        public static QGuid ConvertWall(Wall wall, IxnoMex exporter)
        {
            // Stacked walls return the empty QGuid and produce no entity.
            if (wall.WallType.Kind == WallKind.Stacked)
            {
                return QGuid.Empty;
            }

            bool isCurtainSystem = CurtainSystemExporter.IsCurtainSystem(wall);
            if (isCurtainSystem)
            {
                return CurtainSystemExporter.ConvertWallCurtainSystem(wall, exporter);
            }

            string name = NamingUtil.CreateIFCObjectName(wall);

            // Create the wall as an IfcWall
            QGuid wallGuid = exporter.SpawnUnusedQGuid();
            exporter.Declare(wallGuid, IfcObjectDefinitionEnum.IfcWall);
            exporter.SetName(wallGuid, name);

            FullPropertyPathId ifcPredefPath = new FullPropertyPathId(EntityPropertyPathEnum.IfcWall_PredefinedType);
            StringProperty ifcPredefVal = StringProperty.Create(DefinedTypeEnum.IfcLabel, NotIfc.Ifc4.IfcWallTypeEnum.STANDARD.ToString());
            exporter.Properties.StringDiffs.Import(wallGuid, ifcPredefPath, ifcPredefVal);
            List<string> wallLayers = MaterialUtil.CollectMaterialLayerSet(wall);

            bool hostPart = false;

            // If the wall has multiple layers, export the host elements part
            if (wallLayers.Count > 1)
            {
                hostPart = PartExporter.ConvertHostPart(wall, wallGuid, exporter);
            }

            if (!hostPart)
            {
                // If neither the parts nor the wall's own geometry yield anything, the wall is
                // still declared and named, but it gets no ProductMapper entry.
                GeometryData? geomData = GeometryExporter.ConvertElementGeometry(wall, exporter, false, false);
                if (geomData is not null)
                {
                    exporter.ProductMapper.Add(wallGuid, geomData.GeometryId);
                }
            }

            PropertyUtil.CreateInternalRevitPropertySets(wall, wallGuid, exporter);

            return wallGuid;
        }
    }
}
