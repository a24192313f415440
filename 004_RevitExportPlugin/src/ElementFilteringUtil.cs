using Autodesk.Revit.DB;

namespace RevitExportPlugin
{
    static class ElementFilteringUtil
    {
        /// <summary>
        /// Every element that is not an element type; IxnoMex picks the exported ones by class.
        /// </summary>
        public static ElementFilter GetExportFilter()
        {
            return new ElementIsElementTypeFilter(true);
        }

        /// <summary>
        /// With no view every category counts as visible.
        /// </summary>
        public static bool IsCategoryVisible(Category category, View view)
        {
            return view == null || !view.GetCategoryHidden(category.Id);
        }
    }
}
