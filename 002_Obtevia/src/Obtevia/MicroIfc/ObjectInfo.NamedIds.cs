/*
 * Names the attribute paths and entity types that the hand-written proxy, chimney, column and
 * course entries refer to. Each is an expression-bodied property that builds a new id from an enum
 * member on every read, so nothing is cached and no state is shared.
 */
namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        // Named ids that the hand-written entries of ObjectInfo.ProxiesChimneysColumns.cs use; each
        // stands for the numbered attribute path or entity its line's comment gives.

        /// <summary>EntityPropertyPathEnum 79 (Name).</summary>
        private static FullPropertyPathId ID_PropertyPath_IfcRoot_Name => new FullPropertyPathId(EntityPropertyPathEnum.Name);
        /// <summary>EntityPropertyPathEnum 33 (Description).</summary>
        private static FullPropertyPathId ID_PropertyPath_IfcRoot_Description => new FullPropertyPathId(EntityPropertyPathEnum.Description);
        /// <summary>EntityPropertyPathEnum 85 (ObjectType).</summary>
        private static FullPropertyPathId ID_PropertyPath_IfcObject_ObjectType => new FullPropertyPathId(EntityPropertyPathEnum.ObjectType);
        /// <summary>EntityPropertyPathEnum 230 (Tag).</summary>
        private static FullPropertyPathId ID_PropertyPath_IfcElement_Tag => new FullPropertyPathId(EntityPropertyPathEnum.Tag);
        /// <summary>EntityPropertyPathEnum 104 (the building element proxy's predefined type).</summary>
        private static FullPropertyPathId ID_PropertyPath_IfcBuildingElementProxy_PredefinedType => new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_BuildingElementProxyType);
        /// <summary>EntityPropertyPathEnum 276.</summary>
        private static FullPropertyPathId ID_PropertyPath_IfcChimney_PredefinedType => new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_ChimneyType);
        /// <summary>EntityPropertyPathEnum 110.</summary>
        private static FullPropertyPathId ID_PropertyPath_IfcColumn_PredefinedType => new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_ColumnType);
        /// <summary>EntityPropertyPathEnum 339.</summary>
        private static FullPropertyPathId ID_PropertyPath_IfcCourse_PredefinedType => new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_CourseType);

        /// <summary>
        /// This is the entity id of the building element proxy, whose predefined-type path is
        /// ID_PropertyPath_IfcBuildingElementProxy_PredefinedType above.
        /// </summary>
        private static ObjectId ID_EntityType_IfcBuildingElementProxy => new ObjectId(IfcObjectDefinitionEnum.IfcBuildingElementProxy);
        /// <summary>
        /// The chimney, column and course ids are each paired by name with their PredefinedType
        /// path above.
        /// </summary>
        private static ObjectId ID_EntityType_IfcChimney => new ObjectId(IfcObjectDefinitionEnum.IfcChimney);
        private static ObjectId ID_EntityType_IfcColumn => new ObjectId(IfcObjectDefinitionEnum.IfcColumn);
        private static ObjectId ID_EntityType_IfcCourse => new ObjectId(IfcObjectDefinitionEnum.IfcCourse);
    }
}
