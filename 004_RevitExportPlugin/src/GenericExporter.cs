/*
 * Turns a Revit element with no dedicated exporter into a generic building element proxy. It
 * returns the empty QGuid for a null element or one whose geometry conversion yields nothing.
 * Otherwise it declares a fresh entity, names it, links it to its geometry id and attaches the
 * element's Revit property sets.
 */
using Autodesk.Revit.DB;
using Teltazo.SolidsSharp.Core;
using Obtevia;
using Obtevia.MicroIfc;
using Obtevia.Telemetry;
using static System.FormattableString;

namespace RevitExportPlugin
{
    static class GenericExporter
    {
        public static QGuid ConvertGeneric(Element element, IxnoMex exporter)
        {
            if (element is null)
            {
                return QGuid.Empty;
            }

            GeometryData? geomData = GeometryExporter.ConvertElementGeometry(element, exporter, false, true);
            if (geomData is null)
                return QGuid.Empty;

            // Create the object
            string name = NamingUtil.CreateIFCObjectName(element);
            QGuid guid = exporter.SpawnUnusedQGuid();
            exporter.Declare(guid, IfcObjectDefinitionEnum.IfcBuildingElementProxy);
            exporter.SetName(guid, name);
            exporter.ProductMapper.Add(guid, geomData.GeometryId);

            PropertyUtil.CreateInternalRevitPropertySets(element, guid, exporter);
            return guid;
        }
    }
}
