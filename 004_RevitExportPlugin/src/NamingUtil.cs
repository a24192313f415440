using Autodesk.Revit.DB;

namespace RevitExportPlugin
{
    static class NamingUtil
    {
        /// <summary>
        /// "Family:Type:Id" for an element with a type, e.g. "Basic Wall:Generic - 200mm:1234";
        /// "Name:Id" for one without.
        /// </summary>
        public static string CreateIFCObjectName(Element element)
        {
            if (element.Document.GetElement(element.GetTypeId()) is ElementType type)
            {
                return type.FamilyName + ":" + type.Name + ":" + element.Id.IntegerValue;
            }
            return element.Name + ":" + element.Id.IntegerValue;
        }

        public static string GetMaterialName(Material material)
        {
            return material.Name;
        }
    }
}
