/*
 * Classifies IFC objects by type for calculation rules. Each check is an extension on ObjectId,
 * paired with an overload on DeclarationTableState that looks the guid up with Get and applies the
 * same check to the result. Most checks reject a null ObjectId first and then test allow-lists or
 * exclusion lists of IfcObjectDefinitionEnum values through IsOfType. TopNonPartObj also walks the
 * relation table to climb out of building element parts.
 */
namespace Obtevia.CalculationBasis
{
    using static Obtevia.MicroIfc.DeclarationTable;
    using static Obtevia.MicroIfc.RelationTable;
    using Obtevia.MicroIfc;
    using System.Collections.Generic;
    using System.Linq;

    public static class TypesUtilities
    {
        public static bool IsVisible(this DeclarationTableState declarations, QGuid guid)
        {
            return declarations.Get(guid).IsVisible();
        }

        public static bool IsInvisibleSpatialElement(this DeclarationTableState declarations, QGuid guid)
        {
            return declarations.Get(guid).IsInvisibleSpatialElement();
        }

        public static bool IsVisible(this ObjectId objId)
        {
            // Opening, virtual, building, site and project objects are hidden, and so is a null
            // id.
            return !objId.IsNull
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcOpeningElement)
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcVirtualElement)
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcBuilding)
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcSite)
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcProject);
        }

        /// <summary>
        /// Decide if an object is a spatial element that we consider not visible.
        /// "Not visible" spatial elements are considered for enabling portions in visualization,
        /// but are not visible for construction rules and children in scene graph.
        /// </summary>
        public static bool IsInvisibleSpatialElement(this ObjectId objId)
        {
            // Every type accepted here is also rejected by IsVisible, so a true result means
            // IsVisible is false. An opening element is neither visible nor an invisible spatial
            // element.
            return !objId.IsNull
                && (objId.IsOfType(IfcObjectDefinitionEnum.IfcVirtualElement)
                    || objId.IsOfType(IfcObjectDefinitionEnum.IfcBuilding)
                    || objId.IsOfType(IfcObjectDefinitionEnum.IfcSite)
                    || objId.IsOfType(IfcObjectDefinitionEnum.IfcProject));
        }

        public static bool IsConstructionElement(this DeclarationTableState declarations, QGuid guid)
        {
            return declarations.Get(guid).IsConstructionElement();
        }

        public static bool IsConstructionElement(this ObjectId objId)
        {
            // This is an exclusion list: any non-null type not named below counts as a
            // construction element, so types not listed are included by default.
            return !objId.IsNull
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcPlate)
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcCovering)
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcDoor)
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcCurtainWall)
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcRamp)
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcRailing)
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcMember)
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcFlowSegment)
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcFlowFitting)
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcDiscreteAccessory)
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcElementAssembly)
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcFlowTerminal)
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcWallStandardCase)
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcOpeningElement)
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcVirtualElement)
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcSite)
                && !objId.IsOfType(IfcObjectDefinitionEnum.IfcProject);
        }

        public static bool IsNotConstructionElement(this DeclarationTableState declarations, QGuid guid)
        {
            return declarations.Get(guid).IsNotConstructionElement();
        }

        public static bool IsNotConstructionElement(this ObjectId objId)
        {
            // This is also true for a null id, because IsConstructionElement returns false for it.
            return !objId.IsConstructionElement();
        }

        public static bool IsWindowOrDoor(this DeclarationTableState declarations, QGuid guid)
        {
            return declarations.Get(guid).IsWindowOrDoor();
        }

        public static bool IsWindowOrDoor(this ObjectId objId)
        {
            // Curtain walls count as windows or doors here.
            return !objId.IsNull
                && (objId.IsOfType(IfcObjectDefinitionEnum.IfcWindow)
                    || objId.IsOfType(IfcObjectDefinitionEnum.IfcDoor)
                    || objId.IsOfType(IfcObjectDefinitionEnum.IfcCurtainWall));
        }

        public static bool IsWallSlabRoof(this DeclarationTableState declarations, QGuid guid)
        {
            return declarations.Get(guid).IsWallSlabRoof();
        }

        public static bool IsWallSlabRoof(this ObjectId objId)
        {
            return !objId.IsNull
                && (objId.IsOfType(IfcObjectDefinitionEnum.IfcWall)
                 || objId.IsOfType(IfcObjectDefinitionEnum.IfcSlab)
                 || objId.IsOfType(IfcObjectDefinitionEnum.IfcRoof));
        }

        public static bool IsSlabOrRoof(this DeclarationTableState declarations, QGuid guid)
        {
            return declarations.Get(guid).IsSlabOrRoof();
        }

        public static bool IsSlabOrRoof(this ObjectId objId)
        {
            return !objId.IsNull
                && (objId.IsOfType(IfcObjectDefinitionEnum.IfcSlab)
                 || objId.IsOfType(IfcObjectDefinitionEnum.IfcRoof));
        }

        public static bool IsBoundingElement(this DeclarationTableState declarations, QGuid guid)
        {
            return declarations.Get(guid).IsBoundingElement();
        }

        public static bool IsBoundingElement(this ObjectId objId)
        {
            if (objId.IsNull)
            {
                return false;
            }

            // Doors and curtain walls are excluded from construction elements, so they are added
            // back here; plates, coverings and the other excluded types stay non-bounding.
            return objId.IsOfType(IfcObjectDefinitionEnum.IfcDoor) ||
                   objId.IsOfType(IfcObjectDefinitionEnum.IfcCurtainWall) ||
                   objId.IsConstructionElement();
        }

        public static bool IsNotBoundingElement(this ObjectId objId)
        {
            // This is true for a null id.
            return !objId.IsBoundingElement();
        }

        public static bool IsPreferredHostType(this DeclarationTableState declarations, QGuid guid)
        {
            return declarations.Get(guid).IsPreferredHostType();
        }

        public static bool IsPreferredHostType(this ObjectId objId)
        {
            return objId.IsOfType(IfcObjectDefinitionEnum.IfcWall)
                || objId.IsOfType(IfcObjectDefinitionEnum.IfcSlab)
                || objId.IsOfType(IfcObjectDefinitionEnum.IfcRoof);
        }

        public static bool IsBuildingFrameElement(this DeclarationTableState declarations, QGuid guid)
        {
            return declarations.Get(guid).IsBuildingFrameElement();
        }

        public static bool IsBuildingFrameElement(this ObjectId objId)
        {
            // BuildingFrameElements is enumerated afresh on each call, and Any stops at the first
            // type that matches.
            return BuildingFrameElements().Any((type) => objId.IsOfType(type));
        }

        /// <summary>
        /// Yields the four frame types lazily, in the listed order.
        /// </summary>
        public static IEnumerable<IfcObjectDefinitionEnum> BuildingFrameElements()
        {
            yield return IfcObjectDefinitionEnum.IfcWall;
            yield return IfcObjectDefinitionEnum.IfcSlab;
            yield return IfcObjectDefinitionEnum.IfcColumn;
            yield return IfcObjectDefinitionEnum.IfcBeam;
        }

        /// <summary>
        /// Climbs from a building element part to its first ancestor that is not a part, and
        /// returns a guid that is not a part unchanged. For example, part P1 inside part P2 inside
        /// wall W returns W. If the climb reaches an invalid guid, the loop stops and that guid is
        /// returned.
        /// </summary>
        public static QGuid TopNonPartObj(this QGuid guid, DeclarationTableState declarations, RelationTableState relations, ScopeFilter scopeFilter)
        {
            QGuid obj = guid;
            while (obj.IsValid && declarations.IsOfType(obj, IfcObjectDefinitionEnum.IfcBuildingElementPart))
            {
                obj = relations.GetParent(obj, scopeFilter);
            }
            return obj;
        }
    }
}
