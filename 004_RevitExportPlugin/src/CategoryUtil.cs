using System.Linq;
using Autodesk.Revit.DB;

namespace RevitExportPlugin
{
    static class CategoryUtil
    {
        /// <summary>
        /// The categories of MEP elements that are not family instances (fittings and equipment
        /// are family instances and go through FamilyInstanceExporter).
        /// </summary>
        static readonly BuiltInCategory[] MEPCategories =
        {
            BuiltInCategory.OST_DuctCurves,
            BuiltInCategory.OST_FlexDuctCurves,
            BuiltInCategory.OST_PipeCurves,
            BuiltInCategory.OST_FlexPipeCurves,
            BuiltInCategory.OST_CableTray,
            BuiltInCategory.OST_Conduit,
        };

        public static bool IsStairs(Element element) => IsInCategory(element, BuiltInCategory.OST_Stairs);

        public static bool IsRamp(Element element) => IsInCategory(element, BuiltInCategory.OST_Ramps);

        public static bool IsMEPType(Element element) => MEPCategories.Any(category => IsInCategory(element, category));

        /// <summary>
        /// Built-in elements (materials, categories, parameters) have negative ids.
        /// </summary>
        public static bool IsElementIdBuiltInOrInvalid(ElementId id)
        {
            return id == ElementId.InvalidElementId || id.IntegerValue < 0;
        }

        public static bool IsInCategory(Element element, BuiltInCategory category)
        {
            return element.Category != null && element.Category.Id == new ElementId(category);
        }
    }
}
