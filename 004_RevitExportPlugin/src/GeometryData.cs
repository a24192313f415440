using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitExportPlugin
{
    /// <summary>
    /// What GeometryExporter made of an element's geometry: the id of the geometry in the
    /// exporter's table, and the material of each translated geometry object, in order.
    /// </summary>
    class GeometryData
    {
        public uint GeometryId { get; set; }

        public List<ElementId> MaterialIds { get; } = new List<ElementId>();
    }
}
