using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.RelationTable;

namespace RevitExportPlugin
{
    /// <summary>
    /// Exports curtain walls, curtain-system roofs and curtain systems as an IfcCurtainWall that
    /// aggregates its panels and mullions.
    /// </summary>
    static class CurtainSystemExporter
    {
        /// <summary>
        /// True for a curtain wall, a roof laid out as a curtain system, and a curtain system;
        /// false for anything else, null included.
        /// </summary>
        public static bool IsCurtainSystem(Element element)
        {
            return element switch
            {
                Wall wall => wall.WallType.Kind == WallKind.Curtain || wall.CurtainGrid != null,
                RoofBase roof => roof.CurtainGrids != null && roof.CurtainGrids.Size > 0,
                CurtainSystem => true,
                _ => false,
            };
        }

        /// <summary>
        /// The element is a curtain wall or a curtain-system roof.
        /// </summary>
        public static QGuid ConvertWallCurtainSystem(Element element, IxnoMex exporter)
        {
            IEnumerable<CurtainGrid> grids = element switch
            {
                Wall wall => wall.CurtainGrid != null ? new[] { wall.CurtainGrid } : Enumerable.Empty<CurtainGrid>(),
                RoofBase roof => roof.CurtainGrids?.Cast<CurtainGrid>() ?? Enumerable.Empty<CurtainGrid>(),
                _ => Enumerable.Empty<CurtainGrid>(),
            };
            return ConvertCurtainGrids(element, grids, exporter);
        }

        public static QGuid ConvertCurtainSystem(CurtainSystem curtainSystem, IxnoMex exporter)
        {
            return ConvertCurtainGrids(curtainSystem, curtainSystem.CurtainGrids.Cast<CurtainGrid>(), exporter);
        }

        static QGuid ConvertCurtainGrids(Element host, IEnumerable<CurtainGrid> grids, IxnoMex exporter)
        {
            QGuid curtainWallId = exporter.SpawnUnusedQGuid();
            exporter.Declare(curtainWallId, IfcObjectDefinitionEnum.IfcCurtainWall);
            exporter.SetName(curtainWallId, NamingUtil.CreateIFCObjectName(host));

            foreach (CurtainGrid grid in grids)
            {
                foreach (ElementId id in grid.GetPanelIds().Concat(grid.GetMullionIds()))
                {
                    if (host.Document.GetElement(id) is FamilyInstance member)
                    {
                        QGuid memberId = FamilyInstanceExporter.ConvertFamilyInstanceFromCurtainWall(member, exporter);
                        if (memberId != QGuid.Empty)
                        {
                            exporter.Relate(GuidRelationEnum.AggregatesWholeToPart, curtainWallId, memberId);
                        }
                    }
                }
            }

            PropertyUtil.CreateInternalRevitPropertySets(host, curtainWallId, exporter);
            return curtainWallId;
        }
    }
}
