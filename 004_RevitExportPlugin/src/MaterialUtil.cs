using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitExportPlugin
{
    static class MaterialUtil
    {
        /// <summary>
        /// The material name of each layer of the host's compound structure, outside to inside;
        /// empty when its type has no compound structure. A layer without a material gives "".
        /// </summary>
        public static List<string> CollectMaterialLayerSet(HostObject host)
        {
            List<string> layers = new List<string>();
            HostObjAttributes type = host.Document.GetElement(host.GetTypeId()) as HostObjAttributes;
            CompoundStructure structure = type?.GetCompoundStructure();
            if (structure == null)
            {
                return layers;
            }

            foreach (CompoundStructureLayer layer in structure.GetLayers())
            {
                layers.Add(host.Document.GetElement(layer.MaterialId) is Material material ? NamingUtil.GetMaterialName(material) : "");
            }
            return layers;
        }
    }
}
