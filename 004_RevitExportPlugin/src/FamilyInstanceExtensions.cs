using System;
using System.Linq;
using Autodesk.Revit.DB;
using Obtevia.MicroIfc;

namespace RevitExportPlugin
{
    static class FamilyInstanceExtensions
    {
        /// <summary>
        /// True when the instance's geometry is its own (cut, joined or otherwise changed), so it is
        /// already placed; false when it is the symbol's geometry inside a GeometryInstance.
        /// </summary>
        public static bool UsesInstanceGeometry(this FamilyInstance familyInstance, Options options)
        {
            GeometryElement geometry = familyInstance.get_Geometry(options);
            return geometry != null && !geometry.Any(obj => obj is GeometryInstance);
        }

        /// <summary>
        /// The class named by the "Export to IFC As" parameter (e.g. "IfcDoor" or "IfcDoor.DOOR"),
        /// else the class of the instance's category; IfcBuildingElementProxy when neither says.
        /// </summary>
        public static IfcObjectDefinitionEnum GetIfcExportClass(this FamilyInstance familyInstance)
        {
            string exportAs = familyInstance.get_Parameter(BuiltInParameter.IFC_EXPORT_ELEMENT_AS)?.AsString();
            if (!string.IsNullOrWhiteSpace(exportAs)
                && Enum.TryParse(exportAs.Split('.')[0].Trim(), true, out IfcObjectDefinitionEnum named)
                && named != IfcObjectDefinitionEnum.Null)
            {
                return named;
            }

            return familyInstance.Category?.Id.IntegerValue switch
            {
                (int)BuiltInCategory.OST_Doors => IfcObjectDefinitionEnum.IfcDoor,
                (int)BuiltInCategory.OST_Windows => IfcObjectDefinitionEnum.IfcWindow,
                (int)BuiltInCategory.OST_Columns or (int)BuiltInCategory.OST_StructuralColumns => IfcObjectDefinitionEnum.IfcColumn,
                (int)BuiltInCategory.OST_StructuralFraming => IfcObjectDefinitionEnum.IfcBeam,
                (int)BuiltInCategory.OST_Furniture => IfcObjectDefinitionEnum.IfcFurnishingElement,
                (int)BuiltInCategory.OST_CurtainWallPanels => IfcObjectDefinitionEnum.IfcPlate,
                (int)BuiltInCategory.OST_CurtainWallMullions => IfcObjectDefinitionEnum.IfcMember,
                (int)BuiltInCategory.OST_Stairs => IfcObjectDefinitionEnum.IfcStair,
                (int)BuiltInCategory.OST_Ramps => IfcObjectDefinitionEnum.IfcRamp,
                (int)BuiltInCategory.OST_Roofs => IfcObjectDefinitionEnum.IfcRoof,
                _ => IfcObjectDefinitionEnum.IfcBuildingElementProxy,
            };
        }
    }
}
