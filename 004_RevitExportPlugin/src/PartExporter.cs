/*
 * Exports a host element together with its parts. Inside a sub-transaction it creates Revit parts
 * for the host and converts each associated part into an IfcBuildingElementPart product. Each part
 * is related to the host by aggregation, and the sub-transaction is then rolled back, so the
 * created parts do not stay in the document. SubTransaction needs an enclosing open transaction on
 * the document. ConvertPart names a part after its first object's material when that resolves to a
 * Material, and otherwise uses a generated object name.
 */
using Autodesk.Revit.DB;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia;
using System.Linq;
using System.Collections.Generic;
using Part = Autodesk.Revit.DB.Part;

namespace RevitExportPlugin
{
    static class PartExporter
    {
        /// <summary>
        /// Returns false only when the host is null or cannot have parts; otherwise it returns
        /// true, even if the sub-transaction does not start or no part converts.
        /// </summary>
        public static bool ConvertHostPart(Element hostElement, QGuid hostId, IxnoMex exporter)
        {
            if (hostElement == null)
            {
                return false;
            }

            ICollection<ElementId> hostElements = new List<ElementId>() { hostElement.Id };
            if(!PartUtils.AreElementsValidForCreateParts(hostElement.Document, hostElements))
            {
                return false;
            }

            using (SubTransaction t = new SubTransaction(hostElement.Document))
            {
                if (t.Start() == TransactionStatus.Started)
                {
                    PartUtils.CreateParts(hostElement.Document, hostElements);
                    // Regenerating makes the new parts available before they are queried.
                    hostElement.Document.Regenerate(); 
                    List<ElementId> associatedPartIds = PartUtils.GetAssociatedParts(hostElement.Document, hostElement.Id, false, true).ToList();
                    if (associatedPartIds.Count > 0)
                    {
                        foreach(ElementId associatedPartId in associatedPartIds)
                        {
                            if (hostElement.Document.GetElement(associatedPartId) is Part part)
                            {
                                QGuid partId = ConvertPart(part, exporter);
                                if(partId != QGuid.Empty)
                                {
                                    // Aggregation records the part as a component of the host
                                    // product.
                                    exporter.Relate(GuidRelationEnum.AggregatesWholeToPart, hostId, partId);
                                }
                            }
                        }
                    }
                    // Rolling back removes the created parts from the model; the exported products
                    // have already been recorded in the exporter.
                    t.RollBack();
                }
            }
            return true;
        }

        public static QGuid ConvertPart(Part part, IxnoMex exporter)
        {           
            if (part == null)
            {
                return QGuid.Empty;
            }

            // The default arguments drop meshes and skip the visibility filter.
            GeometryData data = GeometryExporter.ConvertElementGeometry(part, exporter);
            if (data == null)
            {
                return QGuid.Empty;
            }
            
            string name;
            // A non-null result has at least one material entry, so this takes the first object's
            // material.
            ElementId materialId = data.MaterialIds.FirstOrDefault();
            if (part.Document.GetElement(materialId) is Material material)
            {
                name = NamingUtil.GetMaterialName(material); 
            }
            else
            {
                name = NamingUtil.CreateIFCObjectName(part);
            }

#pragma warning disable CS0612 // Type or member is obsolete
            QGuid partId = exporter.SpawnUnusedQGuid();            
            exporter.Declare(partId, IfcObjectDefinitionEnum.IfcBuildingElementPart);
            exporter.SetName(partId, name);
            exporter.ProductMapper.Add(partId, data.GeometryId);
            PropertyUtil.CreateInternalRevitPropertySets(part, partId, exporter);
            return partId; 
#pragma warning restore CS0612 // Type or member is obsolete
        }
    }
}
