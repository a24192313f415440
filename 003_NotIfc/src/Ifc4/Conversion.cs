/*
 * Rewrites an IfcDatabase in place so that objects of the classes in NeedsConversion take the
 * forms the rest of this namespace works with. Run walks class ids in numeric order, snapshots
 * each listed class's bucket and hands every object to a per-class converter. A converter may
 * rebuild an object under its own IfcId, clear attributes with a logged message, move attribute
 * values into newly spawned property sets, or replace a relationship with one of another class.
 * One counter, started above the highest existing IfcId, passes through every converter that
 * creates objects. Deletions are only queued during the walk and carried out after it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Has no instance state. Its only static state is the read-only class set and the shared null
    /// entries below, so every call acts on the database passed in and on the id counter it
    /// returns.
    /// </summary>
    public static class Conversion
    {
        /// <summary>
        /// Class ids that Run acts on; any id not in this set is skipped before the switch. Being
        /// in the set is not enough for a class to be visited: Run only looks at numeric class ids
        /// from 340 up to 1115, so an entry whose value lies outside that range is never reached. A
        /// class added here without a matching case in Run falls to the default branch, which only
        /// logs a warning.
        /// </summary>
        private static readonly HashSet<IfcClassId> NeedsConversion = new HashSet<IfcClassId> {
            IfcClassId.IfcBeamStandardCase,
            IfcClassId.IfcColumnStandardCase,
            IfcClassId.IfcDistributionElement,
            IfcClassId.IfcDistributionElementType,
            IfcClassId.IfcDoorLiningProperties,
            IfcClassId.IfcDoorPanelProperties,
            IfcClassId.IfcDoorStandardCase,
            IfcClassId.IfcDoorStyle,
            IfcClassId.IfcFaceBasedSurfaceModel,
            IfcClassId.IfcFurnishingElement,
            IfcClassId.IfcFurnishingElementType,
            IfcClassId.IfcMaterialClassificationRelationship,
            IfcClassId.IfcMaterialList,
            IfcClassId.IfcMechanicalFastener,
            IfcClassId.IfcMechanicalFastenerType,
            IfcClassId.IfcMemberStandardCase,
            IfcClassId.IfcOpeningStandardCase,
            IfcClassId.IfcPile,
            IfcClassId.IfcPlateStandardCase,
            IfcClassId.IfcPresentationStyleAssignment,
            IfcClassId.IfcProxy,
            IfcClassId.IfcReinforcingBar,
            IfcClassId.IfcReinforcingBarType,
            IfcClassId.IfcReinforcingMesh,
            IfcClassId.IfcReinforcingMeshType,
            IfcClassId.IfcRelAssignsToActor,
            IfcClassId.IfcRelAssignsToControl,
            IfcClassId.IfcRelAssignsToGroup,
            IfcClassId.IfcRelAssignsToGroupByFactor,
            IfcClassId.IfcRelAssignsToProcess,
            IfcClassId.IfcRelAssignsToProduct,
            IfcClassId.IfcRelAssignsToResource,
            IfcClassId.IfcRelCoversBldgElements,
            IfcClassId.IfcRelCoversSpaces,
            IfcClassId.IfcSlabElementedCase,
            IfcClassId.IfcSlabStandardCase,
            IfcClassId.IfcStairFlight,
            IfcClassId.IfcStyledItem,
            IfcClassId.IfcTendon,
            IfcClassId.IfcTendonAnchor,
            IfcClassId.IfcTendonType,
            IfcClassId.IfcWallElementedCase,
            IfcClassId.IfcWallStandardCase,
            IfcClassId.IfcWindowLiningProperties,
            IfcClassId.IfcWindowPanelProperties,
            IfcClassId.IfcWindowStandardCase,
            IfcClassId.IfcWindowStyle
        };
        /// <summary>
        /// Shared entries marked DataEntry.Null, passed wherever a converter clears an attribute.
        /// The payload beside the marker (IfcId.Null, 0, 0.0, NULL) only fills the generic Entry's
        /// value slot. The converters in this class always test Data before they read Value, so the
        /// filler is never taken as real data here.
        /// </summary>
        private static readonly Entry<IfcId> NullIfcId = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        private static readonly Entry<int> NullInteger = new Entry<int>(DataEntry.Null, 0);
        private static readonly Entry<double> NullDouble = new Entry<double>(DataEntry.Null, 0.0);
        /// <summary>
        /// Used by all seven IfcRelAssignsTo* converters to clear RelatedObjectsType.
        /// </summary>
        private static readonly Entry<IfcObjectTypeEnum> NullObjectTypeEnum = new Entry<IfcObjectTypeEnum>(DataEntry.Null, IfcObjectTypeEnum.NULL);

        /// <summary>
        /// Creates one IfcPropertySingleValue named name whose value slot holds inlinedIfcId,
        /// appends its id to properties and returns the advanced counter. It takes exactly one id
        /// from nextIfcId: with nextIfcId = 600 the property gets #600 and 601 is returned. The
        /// name goes into the database through InsertString, whose returned IfcId becomes the Name
        /// entry. Callers gather several properties in one list and then pass it to
        /// SpawnPropertySet, so the order of the calls is the order of the properties in the set.
        /// </summary>
        internal static int SpawnPropertySingleValue(IfcDatabase database, List<IfcId> properties, string name, IfcId inlinedIfcId, int nextIfcId)
        {
            // nextIfcId++ gives the current value to the new object and bumps the local copy,
            // which is then returned. Every caller must store the return value, or the next spawn
            // reuses the same id.
            var propertySingleValue = new IfcPropertySingleValue(database, new IfcId(nextIfcId++), new Entry<IfcId>(DataEntry.Value, database.InsertString(name)), NullIfcId, new Entry<IfcId>(DataEntry.Value, inlinedIfcId), NullIfcId);
            properties.Add(propertySingleValue.IfcId);
            return nextIfcId;
        }

        /// <summary>
        /// Same pattern as SpawnPropertySingleValue, but the whole listValues entry, including its
        /// DataEntry marker, is passed through unchanged as the property's list. The callers only
        /// use it when that marker is Value. It consumes one id.
        /// </summary>
        internal static int SpawnPropertyListValue(IfcDatabase database, List<IfcId> properties, string name, Entry<ReadOnlyCollection<IfcId>> listValues, int nextIfcId)
        {
            var propertyListValue = new IfcPropertyListValue(database, new IfcId(nextIfcId++), new Entry<IfcId>(DataEntry.Value, database.InsertString(name)), NullIfcId, listValues, NullIfcId);
            properties.Add(propertyListValue.IfcId);
            return nextIfcId;
        }

        /// <summary>
        /// Wraps the collected property ids in a new IfcPropertySet named psetName and links it to
        /// target through a new IfcRelDefinesByProperties, taking two ids in that order. With
        /// nextIfcId = 700 the set gets #700, the relationship #701, and 702 is returned. Both new
        /// objects get a fresh GlobalId from SpawnGuid and reuse target's OwnerHistory. properties
        /// is copied into an array at this point, so later changes to the caller's list do not
        /// reach the set.
        /// </summary>
        internal static int SpawnPropertySet(IfcRoot target, string psetName, List<IfcId> properties, int nextIfcId)
        {
            var psetNameIfcId = target.Database.InsertString(psetName);
            var definedProperty = new IfcPropertySet(target.Database, new IfcId(nextIfcId++), target.Database.SpawnGuid(), target.OwnerHistory, new Entry<IfcId>(DataEntry.Value, psetNameIfcId), NullIfcId, new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(properties.ToArray())));
            // The relationship's related-objects list holds only target, and its last argument is
            // definedProperty.IfcId. That is why the set has to be constructed first.
            new IfcRelDefinesByProperties(target.Database, new IfcId(nextIfcId++), target.Database.SpawnGuid(), target.OwnerHistory, NullIfcId, NullIfcId, new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new IfcId[] { target.IfcId })), new Entry<IfcId>(DataEntry.Value, definedProperty.IfcId));
            return nextIfcId;
        }

        /// <summary>
        /// Rebuilds a standard-case beam as a plain IfcBeam under the same database and IfcId. It
        /// copies each attribute the IfcBeam constructor takes, from GlobalId through
        /// PredefinedType. Run passes an IfcBeamStandardCase here, which the compiler accepts as an
        /// IfcBeam. The new object is not returned, so the conversion's effect comes entirely from
        /// calling the constructor with the existing IfcId.
        /// </summary>
        private static void ConvertBeamStandardCase(IfcBeam x)
        {
            x = new IfcBeam(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ObjectType, x.ObjectPlacement, x.Representation, x.Tag, x.PredefinedType);
        }

        /// <summary>
        /// Same rebuild for columns: a plain IfcColumn with the standard-case object's IfcId and
        /// its occurrence attributes, including Tag and PredefinedType.
        /// </summary>
        private static void ConvertColumnStandardCase(IfcColumn x)
        {
            x = new IfcColumn(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ObjectType, x.ObjectPlacement, x.Representation, x.Tag, x.PredefinedType);
        }

        /// <summary>
        /// Door variant of the standard-case rebuild. Besides the common occurrence attributes it
        /// carries OverallHeight, OverallWidth, PredefinedType, OperationType and
        /// UserDefinedOperationType into the plain IfcDoor.
        /// </summary>
        private static void ConvertDoorStandardCase(IfcDoor x)
        {
            x = new IfcDoor(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ObjectType, x.ObjectPlacement, x.Representation, x.Tag, x.OverallHeight, x.OverallWidth, x.PredefinedType, x.OperationType, x.UserDefinedOperationType);
        }

        /// <summary>
        /// Rebuilds a standard-case member as a plain IfcMember with the same id and attributes.
        /// </summary>
        private static void ConvertMemberStandardCase(IfcMember x)
        {
            x = new IfcMember(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ObjectType, x.ObjectPlacement, x.Representation, x.Tag, x.PredefinedType);
        }

        /// <summary>
        /// Rebuilds a standard-case opening as a plain IfcOpeningElement, keeping PredefinedType.
        /// </summary>
        private static void ConvertOpeningStandardCase(IfcOpeningElement x)
        {
            x = new IfcOpeningElement(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ObjectType, x.ObjectPlacement, x.Representation, x.Tag, x.PredefinedType);
        }

        /// <summary>
        /// Rebuilds a standard-case plate as a plain IfcPlate under the same IfcId.
        /// </summary>
        private static void ConvertPlateStandardCase(IfcPlate x)
        {
            x = new IfcPlate(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ObjectType, x.ObjectPlacement, x.Representation, x.Tag, x.PredefinedType);
        }

        /// <summary>
        /// Serves both slab subclasses: Run routes elemented and standard-case slabs here alike,
        /// and each becomes a plain IfcSlab with the same attributes.
        /// </summary>
        private static void ConvertSlabAnyCase(IfcSlab x)
        {
            x = new IfcSlab(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ObjectType, x.ObjectPlacement, x.Representation, x.Tag, x.PredefinedType);
        }

        /// <summary>
        /// Serves both wall subclasses in the same way as ConvertSlabAnyCase, producing a plain
        /// IfcWall under the original IfcId.
        /// </summary>
        private static void ConvertWallAnyCase(IfcWall x)
        {
            x = new IfcWall(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ObjectType, x.ObjectPlacement, x.Representation, x.Tag, x.PredefinedType);
        }

        /// <summary>
        /// Window variant of the standard-case rebuild. Besides the common attributes it carries
        /// OverallHeight, OverallWidth, PredefinedType, PartitioningType and
        /// UserDefinedPartitioningType.
        /// </summary>
        private static void ConvertWindowStandardCase(IfcWindow x)
        {
            x = new IfcWindow(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ObjectType, x.ObjectPlacement, x.Representation, x.Tag, x.OverallHeight, x.OverallWidth, x.PredefinedType, x.PartitioningType, x.UserDefinedPartitioningType);
        }

        /// <summary>
        /// Acts only when RelatedObjectsType holds anything other than Null. It then logs the old
        /// value at Info level and rebuilds the relationship with the same IfcId and all other
        /// attributes, setting RelatedObjectsType to NullObjectTypeEnum. A relationship whose
        /// RelatedObjectsType is already Null is left untouched and produces no message. Here
        /// RelatingActor and ActingRole are carried over unchanged.
        /// </summary>
        private static void ConvertRelAssignsToActor(IfcRelAssignsToActor x)
        {
            if (x.RelatedObjectsType.Data != DataEntry.Null)
            {
                // The message is built from x before x is reassigned, so it reports the original
                // value. The same order holds in every converter that logs a removed value.
                Messages.Handle(Messages.Type.Info, "Conversion4 : IfcRelAssignsToActor " + ImportIO.ToIfcString(x.IfcId) + " attribute RelatedObjectsType changed from " + ImportIO.ToIfcString(x.RelatedObjectsType) + " to NIL.");
                x = new IfcRelAssignsToActor(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.RelatedObjects, NullObjectTypeEnum, x.RelatingActor, x.ActingRole);
            }
        }

        /// <summary>
        /// Same check, message and rebuild as ConvertRelAssignsToActor; the control variant carries
        /// only RelatingControl after the cleared type.
        /// </summary>
        private static void ConvertRelAssignsToControl(IfcRelAssignsToControl x)
        {
            if (x.RelatedObjectsType.Data != DataEntry.Null)
            {
                Messages.Handle(Messages.Type.Info, "Conversion4 : IfcRelAssignsToControl " + ImportIO.ToIfcString(x.IfcId) + " attribute RelatedObjectsType changed from " + ImportIO.ToIfcString(x.RelatedObjectsType) + " to NIL.");
                x = new IfcRelAssignsToControl(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.RelatedObjects, NullObjectTypeEnum, x.RelatingControl);
            }
        }

        /// <summary>
        /// Group variant of the same pattern, keeping RelatingGroup.
        /// </summary>
        private static void ConvertRelAssignsToGroup(IfcRelAssignsToGroup x)
        {
            if (x.RelatedObjectsType.Data != DataEntry.Null)
            {
                Messages.Handle(Messages.Type.Info, "Conversion4 : IfcRelAssignsToGroup " + ImportIO.ToIfcString(x.IfcId) + " attribute RelatedObjectsType changed from " + ImportIO.ToIfcString(x.RelatedObjectsType) + " to NIL.");
                x = new IfcRelAssignsToGroup(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.RelatedObjects, NullObjectTypeEnum, x.RelatingGroup);
            }
        }

        /// <summary>
        /// By-factor group variant; both RelatingGroup and Factor are passed through unchanged
        /// after the cleared type.
        /// </summary>
        private static void ConvertRelAssignsToGroupByFactor(IfcRelAssignsToGroupByFactor x)
        {
            if (x.RelatedObjectsType.Data != DataEntry.Null)
            {
                Messages.Handle(Messages.Type.Info, "Conversion4 : IfcRelAssignsToGroupByFactor " + ImportIO.ToIfcString(x.IfcId) + " attribute RelatedObjectsType changed from " + ImportIO.ToIfcString(x.RelatedObjectsType) + " to NIL.");
                x = new IfcRelAssignsToGroupByFactor(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.RelatedObjects, NullObjectTypeEnum, x.RelatingGroup, x.Factor);
            }
        }

        /// <summary>
        /// Process variant; RelatingProcess and QuantityInProcess are kept.
        /// </summary>
        private static void ConvertRelAssignsToProcess(IfcRelAssignsToProcess x)
        {
            if (x.RelatedObjectsType.Data != DataEntry.Null)
            {
                Messages.Handle(Messages.Type.Info, "Conversion4 : IfcRelAssignsToProcess " + ImportIO.ToIfcString(x.IfcId) + " attribute RelatedObjectsType changed from " + ImportIO.ToIfcString(x.RelatedObjectsType) + " to NIL.");
                x = new IfcRelAssignsToProcess(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.RelatedObjects, NullObjectTypeEnum, x.RelatingProcess, x.QuantityInProcess);
            }
        }

        /// <summary>
        /// Product variant; RelatingProduct is kept.
        /// </summary>
        private static void ConvertRelAssignsToProduct(IfcRelAssignsToProduct x)
        {
            if (x.RelatedObjectsType.Data != DataEntry.Null)
            {
                Messages.Handle(Messages.Type.Info, "Conversion4 : IfcRelAssignsToProduct " + ImportIO.ToIfcString(x.IfcId) + " attribute RelatedObjectsType changed from " + ImportIO.ToIfcString(x.RelatedObjectsType) + " to NIL.");
                x = new IfcRelAssignsToProduct(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.RelatedObjects, NullObjectTypeEnum, x.RelatingProduct);
            }
        }

        /// <summary>
        /// Resource variant; RelatingResource is kept.
        /// </summary>
        private static void ConvertRelAssignsToResource(IfcRelAssignsToResource x)
        {
            if (x.RelatedObjectsType.Data != DataEntry.Null)
            {
                Messages.Handle(Messages.Type.Info, "Conversion4 : IfcRelAssignsToResource " + ImportIO.ToIfcString(x.IfcId) + " attribute RelatedObjectsType changed from " + ImportIO.ToIfcString(x.RelatedObjectsType) + " to NIL.");
                x = new IfcRelAssignsToResource(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.RelatedObjects, NullObjectTypeEnum, x.RelatingResource);
            }
        }

        /// <summary>
        /// Replaces the covering relationship with an IfcRelAggregates under the same IfcId,
        /// GlobalId, owner history, name and description. RelatingBuildingElement and then
        /// RelatedCoverings are passed, in that order, as the relationship's two ends. No message
        /// is logged and nothing is queued for removal, so the whole change is the constructor call
        /// with the existing id.
        /// </summary>
        private static void ConvertRelCoversBldgElements(IfcRelCoversBldgElements x)
        {
            new IfcRelAggregates(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.RelatingBuildingElement, x.RelatedCoverings);
        }

        /// <summary>
        /// Space coverings become an IfcRelContainedInSpatialStructure under the same IfcId. Here
        /// RelatedCoverings is passed before RelatingSpace, the reverse of the building-element
        /// case above.
        /// </summary>
        private static void ConvertRelCoversSpaces(IfcRelCoversSpaces x)
        {
            new IfcRelContainedInSpatialStructure(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.RelatedCoverings, x.RelatingSpace);
        }

        /// <summary>
        /// Clears ShapeAspectStyle when it holds anything but Null, logging at Warning level rather
        /// than the Info level used for the IfcRelAssignsTo* converters. The lining, threshold,
        /// transom and casing dimensions and the panel offsets pass through unchanged. The door
        /// panel, window lining and window panel converters below repeat this check, log and
        /// rebuild, each passing NullIfcId in the ShapeAspectStyle position of its own constructor.
        /// </summary>
        private static void ConvertDoorLiningProperties(IfcDoorLiningProperties x)
        {
            if (x.ShapeAspectStyle.Data != DataEntry.Null)
            {
                Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcDoorLiningProperties " + ImportIO.ToIfcString(x.IfcId) + " attribute ShapeAspectStyle changed from " + ImportIO.ToIfcString(x.ShapeAspectStyle) + " to NIL.");
                x = new IfcDoorLiningProperties(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.LiningDepth, x.LiningThickness, x.ThresholdDepth, x.ThresholdThickness, x.TransomThickness, x.TransomOffset, x.LiningOffset, x.ThresholdOffset, x.CasingThickness, x.CasingDepth, NullIfcId, x.LiningToPanelOffsetX, x.LiningToPanelOffsetY);
            }
        }

        /// <summary>
        /// Door panel properties: PanelDepth, PanelOperation, PanelWidth and PanelPosition are
        /// kept, and only ShapeAspectStyle is cleared.
        /// </summary>
        private static void ConvertDoorPanelProperties(IfcDoorPanelProperties x)
        {
            if (x.ShapeAspectStyle.Data != DataEntry.Null)
            {
                Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcDoorPanelProperties " + ImportIO.ToIfcString(x.IfcId) + " attribute ShapeAspectStyle changed from " + ImportIO.ToIfcString(x.ShapeAspectStyle) + " to NIL.");
                x = new IfcDoorPanelProperties(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.PanelDepth, x.PanelOperation, x.PanelWidth, x.PanelPosition, NullIfcId);
            }
        }

        /// <summary>
        /// Window lining properties: every lining, transom and mullion dimension and offset is
        /// kept; ShapeAspectStyle is cleared between the mullion offsets and LiningOffset in the
        /// constructor's argument order.
        /// </summary>
        private static void ConvertWindowLiningProperties(IfcWindowLiningProperties x)
        {
            if (x.ShapeAspectStyle.Data != DataEntry.Null)
            {
                Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcWindowLiningProperties " + ImportIO.ToIfcString(x.IfcId) + " attribute ShapeAspectStyle changed from " + ImportIO.ToIfcString(x.ShapeAspectStyle) + " to NIL.");
                x = new IfcWindowLiningProperties(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.LiningDepth, x.LiningThickness, x.TransomThickness, x.MullionThickness, x.FirstTransomOffset, x.SecondTransomOffset, x.FirstMullionOffset, x.SecondMullionOffset, NullIfcId, x.LiningOffset, x.LiningToPanelOffsetX, x.LiningToPanelOffsetY);
            }
        }

        /// <summary>
        /// Window panel properties: OperationType, PanelPosition, FrameDepth and FrameThickness are
        /// kept, and ShapeAspectStyle is cleared.
        /// </summary>
        private static void ConvertWindowPanelProperties(IfcWindowPanelProperties x)
        {
            if (x.ShapeAspectStyle.Data != DataEntry.Null)
            {
                Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcWindowPanelProperties " + ImportIO.ToIfcString(x.IfcId) + " attribute ShapeAspectStyle changed from " + ImportIO.ToIfcString(x.ShapeAspectStyle) + " to NIL.");
                x = new IfcWindowPanelProperties(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.OperationType, x.PanelPosition, x.FrameDepth, x.FrameThickness, NullIfcId);
            }
        }

        /// <summary>
        /// Clears ConstructionType when it is not Null, using a Null-marked entry with the NULL
        /// enum member. PredefinedType and the placement and representation attributes are kept.
        /// </summary>
        private static void ConvertPile(IfcPile x)
        {
            if (x.ConstructionType.Data != DataEntry.Null)
            {
                Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcPile " + ImportIO.ToIfcString(x.IfcId) + " attribute ConstructionType changed from " + ImportIO.ToIfcString(x.ConstructionType) + " to NIL.");
                x = new IfcPile(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ObjectType, x.ObjectPlacement, x.Representation, x.Tag, x.PredefinedType, new Entry<IfcPileConstructionEnum>(DataEntry.Null, IfcPileConstructionEnum.NULL));
            }
        }

        /// <summary>
        /// SteelGrade is printed with SelectToIfcString and the database, unlike the enum
        /// attributes above, because it is an id-valued entry; it is replaced by NullIfcId. The
        /// rest of the anchor is copied, including PredefinedType after the cleared slot.
        /// </summary>
        private static void ConvertTendonAnchor(IfcTendonAnchor x)
        {
            if (x.SteelGrade.Data != DataEntry.Null)
            {
                Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcTendonAnchor " + ImportIO.ToIfcString(x.IfcId) + " attribute SteelGrade changed from " + ImportIO.SelectToIfcString(x.SteelGrade, x.Database) + " to NIL.");
                x = new IfcTendonAnchor(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ObjectType, x.ObjectPlacement, x.Representation, x.Tag, NullIfcId, x.PredefinedType);
            }
        }

        /// <summary>
        /// Maps each IfcDoorStyleOperationEnum member to the IfcDoorTypeOperationEnum member of the
        /// same name, one case per member.
        /// </summary>
        private static Entry<IfcDoorTypeOperationEnum> ConvertDoorStyleOperationEnum(Entry<IfcDoorStyleOperationEnum> original)
        {
            // A non-Value entry keeps its own DataEntry marker with the NULL payload, so a Null
            // input stays Null rather than becoming a Value.
            if (original.Data != DataEntry.Value) return new Entry<IfcDoorTypeOperationEnum>(original.Data, IfcDoorTypeOperationEnum.NULL);
            switch (original.Value)
            {
                case IfcDoorStyleOperationEnum.SINGLE_SWING_LEFT: return new Entry<IfcDoorTypeOperationEnum>(DataEntry.Value, IfcDoorTypeOperationEnum.SINGLE_SWING_LEFT);
                case IfcDoorStyleOperationEnum.SINGLE_SWING_RIGHT: return new Entry<IfcDoorTypeOperationEnum>(DataEntry.Value, IfcDoorTypeOperationEnum.SINGLE_SWING_RIGHT);
                case IfcDoorStyleOperationEnum.DOUBLE_DOOR_SINGLE_SWING: return new Entry<IfcDoorTypeOperationEnum>(DataEntry.Value, IfcDoorTypeOperationEnum.DOUBLE_DOOR_SINGLE_SWING);
                case IfcDoorStyleOperationEnum.DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_LEFT: return new Entry<IfcDoorTypeOperationEnum>(DataEntry.Value, IfcDoorTypeOperationEnum.DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_LEFT);
                case IfcDoorStyleOperationEnum.DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_RIGHT: return new Entry<IfcDoorTypeOperationEnum>(DataEntry.Value, IfcDoorTypeOperationEnum.DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_RIGHT);
                case IfcDoorStyleOperationEnum.DOUBLE_SWING_LEFT: return new Entry<IfcDoorTypeOperationEnum>(DataEntry.Value, IfcDoorTypeOperationEnum.DOUBLE_SWING_LEFT);
                case IfcDoorStyleOperationEnum.DOUBLE_SWING_RIGHT: return new Entry<IfcDoorTypeOperationEnum>(DataEntry.Value, IfcDoorTypeOperationEnum.DOUBLE_SWING_RIGHT);
                case IfcDoorStyleOperationEnum.DOUBLE_DOOR_DOUBLE_SWING: return new Entry<IfcDoorTypeOperationEnum>(DataEntry.Value, IfcDoorTypeOperationEnum.DOUBLE_DOOR_DOUBLE_SWING);
                case IfcDoorStyleOperationEnum.SLIDING_TO_LEFT: return new Entry<IfcDoorTypeOperationEnum>(DataEntry.Value, IfcDoorTypeOperationEnum.SLIDING_TO_LEFT);
                case IfcDoorStyleOperationEnum.SLIDING_TO_RIGHT: return new Entry<IfcDoorTypeOperationEnum>(DataEntry.Value, IfcDoorTypeOperationEnum.SLIDING_TO_RIGHT);
                case IfcDoorStyleOperationEnum.DOUBLE_DOOR_SLIDING: return new Entry<IfcDoorTypeOperationEnum>(DataEntry.Value, IfcDoorTypeOperationEnum.DOUBLE_DOOR_SLIDING);
                case IfcDoorStyleOperationEnum.FOLDING_TO_LEFT: return new Entry<IfcDoorTypeOperationEnum>(DataEntry.Value, IfcDoorTypeOperationEnum.FOLDING_TO_LEFT);
                case IfcDoorStyleOperationEnum.FOLDING_TO_RIGHT: return new Entry<IfcDoorTypeOperationEnum>(DataEntry.Value, IfcDoorTypeOperationEnum.FOLDING_TO_RIGHT);
                case IfcDoorStyleOperationEnum.DOUBLE_DOOR_FOLDING: return new Entry<IfcDoorTypeOperationEnum>(DataEntry.Value, IfcDoorTypeOperationEnum.DOUBLE_DOOR_FOLDING);
                case IfcDoorStyleOperationEnum.REVOLVING: return new Entry<IfcDoorTypeOperationEnum>(DataEntry.Value, IfcDoorTypeOperationEnum.REVOLVING);
                case IfcDoorStyleOperationEnum.ROLLINGUP: return new Entry<IfcDoorTypeOperationEnum>(DataEntry.Value, IfcDoorTypeOperationEnum.ROLLINGUP);
                case IfcDoorStyleOperationEnum.USERDEFINED: return new Entry<IfcDoorTypeOperationEnum>(DataEntry.Value, IfcDoorTypeOperationEnum.USERDEFINED);
                case IfcDoorStyleOperationEnum.NOTDEFINED: return new Entry<IfcDoorTypeOperationEnum>(DataEntry.Value, IfcDoorTypeOperationEnum.NOTDEFINED);
                // A Value entry whose member has no case above comes out as Value with NULL, not
                // as a Null entry.
                default: return new Entry<IfcDoorTypeOperationEnum>(DataEntry.Value, IfcDoorTypeOperationEnum.NULL);
            }
        }

        /// <summary>
        /// Turns a door style into an IfcDoorType with the same IfcId. ConstructionType and
        /// Sizeable have no slot in the new object. A warning is logged only when they carry
        /// information (ConstructionType other than NOTDEFINED, or Sizeable true); otherwise they
        /// are dropped without a message. ApplicableOccurrence, HasPropertySets,
        /// RepresentationMaps, Tag and ParameterTakesPrecedence are carried over as they are.
        /// </summary>
        private static void ConvertDoorStyle(IfcDoorStyle x)
        {
            if (x.ConstructionType.Data == DataEntry.Value && x.ConstructionType.Value != IfcDoorStyleConstructionEnum.NOTDEFINED)
            {
                Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcDoorStyle " + ImportIO.ToIfcString(x.IfcId) + " attribute ConstructionType " + ImportIO.ToIfcString(x.ConstructionType) + " cannot be converted to IfcDoorType attribute. Attribute is discarded.");
            }
            if (x.Sizeable.Data == DataEntry.Value && x.Sizeable.Value == true)
            {
                Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcDoorStyle " + ImportIO.ToIfcString(x.IfcId) + " attribute Sizeable " + ImportIO.ToIfcString(x.Sizeable) + " cannot be converted to IfcDoorType attribute. Attribute is discarded.");
            }
            // The door type's predefined type is always NOTDEFINED, OperationType goes through
            // ConvertDoorStyleOperationEnum, and the two remaining id-valued slots are set to
            // NullIfcId.
            new IfcDoorType(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ApplicableOccurrence,
            x.HasPropertySets, x.RepresentationMaps, x.Tag, NullIfcId, new Entry<IfcDoorTypeEnum>(DataEntry.Value, IfcDoorTypeEnum.NOTDEFINED),
            ConvertDoorStyleOperationEnum(x.OperationType), x.ParameterTakesPrecedence, NullIfcId);
        }

        /// <summary>
        /// Window counterpart of ConvertDoorStyleOperationEnum. Each style operation member maps to
        /// the partitioning member of the same name, non-Value markers are kept with NULL, and an
        /// unmatched Value member yields Value with NULL.
        /// </summary>
        private static Entry<IfcWindowTypePartitioningEnum> ConvertWindowStyleOperationEnum(Entry<IfcWindowStyleOperationEnum> original)
        {
            if (original.Data != DataEntry.Value) return new Entry<IfcWindowTypePartitioningEnum>(original.Data, IfcWindowTypePartitioningEnum.NULL);
            switch (original.Value)
            {
                case IfcWindowStyleOperationEnum.SINGLE_PANEL: return new Entry<IfcWindowTypePartitioningEnum>(DataEntry.Value, IfcWindowTypePartitioningEnum.SINGLE_PANEL);
                case IfcWindowStyleOperationEnum.DOUBLE_PANEL_VERTICAL: return new Entry<IfcWindowTypePartitioningEnum>(DataEntry.Value, IfcWindowTypePartitioningEnum.DOUBLE_PANEL_VERTICAL);
                case IfcWindowStyleOperationEnum.DOUBLE_PANEL_HORIZONTAL: return new Entry<IfcWindowTypePartitioningEnum>(DataEntry.Value, IfcWindowTypePartitioningEnum.DOUBLE_PANEL_HORIZONTAL);
                case IfcWindowStyleOperationEnum.TRIPLE_PANEL_VERTICAL: return new Entry<IfcWindowTypePartitioningEnum>(DataEntry.Value, IfcWindowTypePartitioningEnum.TRIPLE_PANEL_VERTICAL);
                case IfcWindowStyleOperationEnum.TRIPLE_PANEL_BOTTOM: return new Entry<IfcWindowTypePartitioningEnum>(DataEntry.Value, IfcWindowTypePartitioningEnum.TRIPLE_PANEL_BOTTOM);
                case IfcWindowStyleOperationEnum.TRIPLE_PANEL_TOP: return new Entry<IfcWindowTypePartitioningEnum>(DataEntry.Value, IfcWindowTypePartitioningEnum.TRIPLE_PANEL_TOP);
                case IfcWindowStyleOperationEnum.TRIPLE_PANEL_LEFT: return new Entry<IfcWindowTypePartitioningEnum>(DataEntry.Value, IfcWindowTypePartitioningEnum.TRIPLE_PANEL_LEFT);
                case IfcWindowStyleOperationEnum.TRIPLE_PANEL_RIGHT: return new Entry<IfcWindowTypePartitioningEnum>(DataEntry.Value, IfcWindowTypePartitioningEnum.TRIPLE_PANEL_RIGHT);
                case IfcWindowStyleOperationEnum.TRIPLE_PANEL_HORIZONTAL: return new Entry<IfcWindowTypePartitioningEnum>(DataEntry.Value, IfcWindowTypePartitioningEnum.TRIPLE_PANEL_HORIZONTAL);
                case IfcWindowStyleOperationEnum.USERDEFINED: return new Entry<IfcWindowTypePartitioningEnum>(DataEntry.Value, IfcWindowTypePartitioningEnum.USERDEFINED);
                case IfcWindowStyleOperationEnum.NOTDEFINED: return new Entry<IfcWindowTypePartitioningEnum>(DataEntry.Value, IfcWindowTypePartitioningEnum.NOTDEFINED);
                default: return new Entry<IfcWindowTypePartitioningEnum>(DataEntry.Value, IfcWindowTypePartitioningEnum.NULL);
            }
        }

        /// <summary>
        /// Turns a window style into an IfcWindowType with the same IfcId, following
        /// ConvertDoorStyle step for step. ConstructionType other than NOTDEFINED and Sizeable true
        /// are each logged and discarded. The predefined type is NOTDEFINED, and the style's
        /// OperationType becomes the type's partitioning value through
        /// ConvertWindowStyleOperationEnum.
        /// </summary>
        private static void ConvertWindowStyle(IfcWindowStyle x)
        {
            if (x.ConstructionType.Data == DataEntry.Value && x.ConstructionType.Value != IfcWindowStyleConstructionEnum.NOTDEFINED)
            {
                Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcWindowStyle " + ImportIO.ToIfcString(x.IfcId) + " attribute ConstructionType " + ImportIO.ToIfcString(x.ConstructionType) + " cannot be converted to IfcWindowType attribute. Attribute is discarded.");
            }
            if (x.Sizeable.Data == DataEntry.Value && x.Sizeable.Value == true)
            {
                Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcWindowStyle " + ImportIO.ToIfcString(x.IfcId) + " attribute Sizeable " + ImportIO.ToIfcString(x.Sizeable) + " cannot be converted to IfcWindowType attribute. Attribute is discarded.");
            }
            new IfcWindowType(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ApplicableOccurrence,
            x.HasPropertySets, x.RepresentationMaps, x.Tag, NullIfcId, new Entry<IfcWindowTypeEnum>(DataEntry.Value, IfcWindowTypeEnum.NOTDEFINED),
            ConvertWindowStyleOperationEnum(x.OperationType), x.ParameterTakesPrecedence, NullIfcId);
        }

        /// <summary>
        /// Re-expresses one material-to-classifications relationship as one
        /// IfcExternalReferenceRelationship per classification, each pointing at a classification
        /// reference and relating the material. The outcome depends on DataEntry state: if either
        /// attribute is Null the relationship is only queued for removal; if either is in another
        /// non-Value state it is left as is with a warning. Only when both are Value is anything
        /// created. materialClassificationMap lives for the whole run, so an IfcClassification
        /// named by several relationships gets a single spawned reference.
        /// </summary>
        private static int ConvertMaterialClassificationRelationship(IfcMaterialClassificationRelationship x, Dictionary<IfcId, IfcId> materialClassificationMap, List<IfcId> eraseWhenDone, int nextIfcId)
        {
            if (x.ClassifiedMaterial.Data == DataEntry.Null || x.MaterialClassifications.Data == DataEntry.Null)
            {
                Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcMaterialClassificationRelationship " + ImportIO.ToIfcString(x.IfcId) + " does not connect a material with a classification and will be removed.");
                eraseWhenDone.Add(x.IfcId);
            }
            else if (x.ClassifiedMaterial.Data != DataEntry.Value || x.MaterialClassifications.Data != DataEntry.Value)
            {
                Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcMaterialClassificationRelationship " + ImportIO.ToIfcString(x.IfcId) + " has DataEntry(ClassifiedMaterial) = " + x.ClassifiedMaterial.Data.ToString() + " and DataEntry(MaterialClassifications) = " + x.MaterialClassifications.Data.ToString() + ", and will not be converted.");
            }
            else
            {
                // Built once and shared by every relationship spawned for this material, since
                // each of them relates the same single material.
                var target = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new IfcId[] { x.ClassifiedMaterial.Value }));
                foreach (var id in x.MaterialClassifications.Value)
                {
                    var currentClassId = x.Database.GetClassId(id);
                    IfcId referenceIfcId;
                    // An IfcClassificationReference id is used directly. An IfcClassification
                    // first needs a reference object to point at, which is created the first time
                    // it is seen and cached in materialClassificationMap.
                    if (IfcClassId.IfcClassificationReference == currentClassId)
                    {
                        referenceIfcId = id;
                    }
                    else if (IfcClassId.IfcClassification == currentClassId)
                    {
                        if (!materialClassificationMap.TryGetValue(id, out referenceIfcId))
                        {
                            // Example with nextIfcId = 800 and classifications (#50
                            // IfcClassification, #51 IfcClassificationReference), #50 not yet
                            // mapped: #50 gets reference #800 and relationship #801, #51 is used
                            // directly with relationship #802, and 803 is returned. A later
                            // relationship that also names #50 reuses #800 and spends one id.
                            referenceIfcId = new IfcId(nextIfcId++);
                            // The new reference has only one slot set, holding the
                            // classification's id; all other slots are NullIfcId.
                            new IfcClassificationReference(x.Database, referenceIfcId, NullIfcId, NullIfcId, NullIfcId, new Entry<IfcId>(DataEntry.Value, id), NullIfcId, NullIfcId);
                            materialClassificationMap[id] = referenceIfcId;
                        }
                    }
                    else
                    {
                        Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcMaterialClassificationRelationship " + ImportIO.ToIfcString(x.IfcId) + " attribute MaterialClassifications refers to " + currentClassId.ToString() + " " + ImportIO.ToIfcString(id) + " (other than IfcClassification or IfcClassificationReference), which is removed.");
                        // continue skips the relationship creation below, so an entry of any other
                        // class adds nothing besides the warning.
                        continue;
                    }
                    var relatedIfcId = new IfcId(nextIfcId++);
                    new IfcExternalReferenceRelationship(x.Database, relatedIfcId, NullIfcId, NullIfcId, new Entry<IfcId>(DataEntry.Value, referenceIfcId), target);
                    // x is queued inside the loop, once for each classification that produced a
                    // relationship, so its id can appear in eraseWhenDone several times. If every
                    // entry was skipped, x is never queued and stays in the database unchanged.
                    eraseWhenDone.Add(x.IfcId);
                }
            }
            return nextIfcId;
        }

        /// <summary>
        /// Replaces a material list with an IfcMaterialConstituentSet under the same IfcId. Each
        /// member of the set is a new IfcMaterialConstituent wrapping one IfcMaterial, and entries
        /// of any other class are logged and dropped. If Materials is not Value, the set is still
        /// created, but with a Null entry and ImportIO's empty collection. The counter advances
        /// once per distinct material in the list.
        /// </summary>
        private static int ConvertMaterialList(IfcMaterialList x, Dictionary<IfcId, IfcId> materialMap, int nextIfcId)
        {
            // Because the map starts empty on every call, a material used in two different lists
            // gets a separate constituent in each.
            materialMap.Clear();
            Entry<ReadOnlyCollection<IfcId>> materialsEntry;
            if (x.Materials.Data == DataEntry.Value)
            {
                // Copied into a List so entries can be overwritten in place with their constituent
                // ids or with IfcId.Null, keeping positions aligned with the original order.
                var materialsList = x.Materials.Value.ToList();
                for (int i = 0; i < materialsList.Count; i++)
                {
                    var materialIfcId = materialsList[i];
                    var currentClass = x.Database.GetClassId(materialIfcId);
                    if (currentClass == IfcClassId.IfcMaterial)
                    {
                        IfcId materialConstituentIfcId;
                        // materialMap is cleared for each list, so a material repeated within one
                        // list gets a single constituent.
                        if (!materialMap.TryGetValue(materialIfcId, out materialConstituentIfcId))
                        {
                            materialConstituentIfcId = new IfcId(nextIfcId++);
                            // Only the material reference is set on the constituent; its
                            // double-valued slot is Null and its other id slots are NullIfcId.
                            new IfcMaterialConstituent(x.Database, materialConstituentIfcId, NullIfcId, NullIfcId, new Entry<IfcId>(DataEntry.Value, materialIfcId), new Entry<double>(DataEntry.Null, 0), NullIfcId);
                            materialMap[materialIfcId] = materialConstituentIfcId;
                        }
                        materialsList[i] = materialConstituentIfcId;
                    }
                    else
                    {
                        Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcMaterialList " + ImportIO.ToIfcString(x.IfcId) + " attribute Materials refers to " + currentClass.ToString() + " " + ImportIO.ToIfcString(materialIfcId) + " (other than IfcMaterial), which is removed.");
                        materialsList[i] = IfcId.Null;
                    }
                }
                // Nulls from dropped entries are filtered out, and Distinct removes the repeats
                // the map leaves behind. Example with nextIfcId = 900 and Materials (#10, #12,
                // #10, #11), where #12 is not an IfcMaterial: the list becomes (#900, Null, #900,
                // #901), the entry becomes (#900, #901), and 902 is returned. A list with no
                // IfcMaterial at all yields an empty Value collection, not a Null entry.
                materialsEntry = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(materialsList.Where(id => !id.IsNull).Distinct().ToArray()));
            }
            else
            {
                materialsEntry = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            new IfcMaterialConstituentSet(x.Database, x.IfcId, NullIfcId, NullIfcId, materialsEntry);
            return nextIfcId;
        }

        /// <summary>
        /// Flattens Styles so that it lists style objects directly. Each
        /// IfcPresentationStyleAssignment entry is replaced by the styles it contains, and entries
        /// of classes outside the accepted style classes are logged and dropped. Only references
        /// pass the first filter, so non-reference entries disappear without a message. When Styles
        /// is not Value the item is left unchanged. Run removes the assignment objects only after
        /// the whole walk, so they can still be read here.
        /// </summary>
        private static void ConvertStyledItem(IfcStyledItem x)
        {
            if (x.Styles.Data == DataEntry.Value)
            {
                var styleList = x.Styles.Value.Where(id => id.IsReference).ToList();
                // The loop re-reads styleList.Count on every pass, so styles appended from an
                // assignment are checked too, and an assignment found inside an assignment is
                // expanded in turn.
                for (int i = 0; i < styleList.Count; i++)
                {
                    var classId = x.Database.GetClassId(styleList[i]);
                    // Entries of these five classes are kept in place by the empty branch.
                    if (classId == IfcClassId.IfcPresentationStyle || classId == IfcClassId.IfcCurveStyle || classId == IfcClassId.IfcFillAreaStyle || classId == IfcClassId.IfcTextStyle || classId == IfcClassId.IfcSurfaceStyle)
                    {
                    }
                    else if (classId == IfcClassId.IfcPresentationStyleAssignment)
                    {
                        var presentationStyleAssignment = (IfcPresentationStyleAssignment)x.Database.GetObject(styleList[i]);
                        if (presentationStyleAssignment.Styles.Data == DataEntry.Value)
                        {
                            // Example: Styles (#20, #40), where #20 is an assignment holding (#30,
                            // #31) and #40 is a surface style. Pass 0 appends #30 and #31 and
                            // nulls #20, giving (Null, #40, #30, #31); the later passes keep the
                            // rest. The rebuilt item gets (#40, #30, #31): direct styles first,
                            // expanded ones after them in order of appearance.
                            styleList.AddRange(presentationStyleAssignment.Styles.Value.Where(id => id.IsReference));
                        }
                        styleList[i] = IfcId.Null;
                    }
                    else
                    {
                        Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcStyledItem " + ImportIO.ToIfcString(x.IfcId) + " attribute Styles refers to " + classId.ToString() + " " + ImportIO.ToIfcString(styleList[i]) + " (other than IfcPresentationStyleAssignment, IfcNullStyle, or IfcPresentationStyle), which is removed.");
                        styleList[i] = IfcId.Null;
                    }
                }
                // The item is rebuilt under its own IfcId with Item and Name carried over. The
                // filtered list is stored as a Value entry even when nothing survived and it is
                // empty.
                var filteredStyleList = styleList.Where(id => !id.IsNull).ToArray();
                new IfcStyledItem(x.Database, x.IfcId, x.Item, new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(filteredStyleList)), x.Name);
            }
        }

        /// <summary>
        /// Moves the riser and tread attributes out of the stair flight into a
        /// Pset_StairFlightCommon property set attached to it. The rebuild happens when any of the
        /// four is not Null, but a property is spawned only for entries that are Value. An entry in
        /// any other state is cleared without being moved. The old entries are saved into locals
        /// first because x is then reassigned to the rebuilt object, whose four attributes are
        /// Null.
        /// </summary>
        private static int ConvertStairFlight(IfcStairFlight x, int nextIfcId)
        {
            if (x.NumberOfRisers.Data != DataEntry.Null || x.NumberOfTreads.Data != DataEntry.Null || x.RiserHeight.Data != DataEntry.Null || x.TreadLength.Data != DataEntry.Null)
            {
                var oldNumberOfRisers = x.NumberOfRisers;
                var oldNumberOfTreads = x.NumberOfTreads;
                var oldRiserHeight = x.RiserHeight;
                var oldTreadLength = x.TreadLength;
                // From here on x refers to the rebuilt flight. Later calls use its Database and,
                // in SpawnPropertySet, its IfcId and OwnerHistory, which are the original's.
                x = new IfcStairFlight(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ObjectType, x.ObjectPlacement, x.Representation, x.Tag, NullInteger, NullInteger, NullDouble, NullDouble, x.PredefinedType);
                // The capacity of 4 matches the four attributes that can become properties. With
                // all four as Value and nextIfcId = 600, the properties take #600 to #603, the set
                // #604 and its relationship #605, and 606 is returned. The measure wrappers come
                // from the Spawn helpers, which are not given this counter.
                var properties = new List<IfcId>(4);
                if (oldNumberOfRisers.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "NumberOfRisers", IfcCountMeasure.Spawn(x.Database, oldNumberOfRisers.Value).IfcId, nextIfcId);
                }
                if (oldNumberOfTreads.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "NumberOfTreads", IfcCountMeasure.Spawn(x.Database, oldNumberOfTreads.Value).IfcId, nextIfcId);
                }
                if (oldRiserHeight.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "RiserHeight", IfcPositiveLengthMeasure.Spawn(x.Database, oldRiserHeight.Value).IfcId, nextIfcId);
                }
                if (oldTreadLength.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "TreadLength", IfcPositiveLengthMeasure.Spawn(x.Database, oldTreadLength.Value).IfcId, nextIfcId);
                }
                // No set is created when nothing was Value, so a flight whose attributes were all
                // in some non-Value, non-Null state ends up rebuilt and cleared with no property
                // set.
                if (properties.Count != 0)
                {
                    nextIfcId = SpawnPropertySet(x, "Pset_StairFlightCommon", properties, nextIfcId);
                }
            }
            return nextIfcId;
        }

        /// <summary>
        /// Moves NominalDiameter and NominalLength into Pset_MechanicalFastenerCommon as positive
        /// length measures, in the same save, rebuild and spawn order as ConvertStairFlight. Both
        /// attributes are cleared on the rebuilt fastener, while PredefinedType, placement and
        /// representation are kept. With both as Value the fastener consumes four ids: two
        /// properties, the set and the relationship.
        /// </summary>
        private static int ConvertMechanicalFastener(IfcMechanicalFastener x, int nextIfcId)
        {
            if (x.NominalDiameter.Data != DataEntry.Null || x.NominalLength.Data != DataEntry.Null)
            {
                var oldNominalDiameter = x.NominalDiameter;
                var oldNominalLength = x.NominalLength;
                x = new IfcMechanicalFastener(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ObjectType, x.ObjectPlacement, x.Representation, x.Tag, NullDouble, NullDouble, x.PredefinedType);
                var properties = new List<IfcId>(2);
                if (oldNominalDiameter.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "NominalDiameter", IfcPositiveLengthMeasure.Spawn(x.Database, oldNominalDiameter.Value).IfcId, nextIfcId);
                }
                if (oldNominalLength.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "NominalLength", IfcPositiveLengthMeasure.Spawn(x.Database, oldNominalLength.Value).IfcId, nextIfcId);
                }
                if (properties.Count != 0)
                {
                    nextIfcId = SpawnPropertySet(x, "Pset_MechanicalFastenerCommon", properties, nextIfcId);
                }
            }
            return nextIfcId;
        }

        /// <summary>
        /// Type-object counterpart: the same two values go into a set with the same name, and
        /// ApplicableOccurrence, HasPropertySets, RepresentationMaps, ElementType and
        /// PredefinedType are carried over. The new set is linked to the type through the
        /// relationship SpawnPropertySet creates; the HasPropertySets value passed to the rebuild
        /// is the old one unchanged.
        /// </summary>
        private static int ConvertMechanicalFastenerType(IfcMechanicalFastenerType x, int nextIfcId)
        {
            if (x.NominalDiameter.Data != DataEntry.Null || x.NominalLength.Data != DataEntry.Null)
            {
                var oldNominalDiameter = x.NominalDiameter;
                var oldNominalLength = x.NominalLength;
                x = new IfcMechanicalFastenerType(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ApplicableOccurrence, x.HasPropertySets, x.RepresentationMaps, x.Tag, x.ElementType, x.PredefinedType, NullDouble, NullDouble);
                var properties = new List<IfcId>(2);
                if (oldNominalDiameter.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "NominalDiameter", IfcPositiveLengthMeasure.Spawn(x.Database, oldNominalDiameter.Value).IfcId, nextIfcId);
                }
                if (oldNominalLength.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "NominalLength", IfcPositiveLengthMeasure.Spawn(x.Database, oldNominalLength.Value).IfcId, nextIfcId);
                }
                if (properties.Count != 0)
                {
                    nextIfcId = SpawnPropertySet(x, "Pset_MechanicalFastenerCommon", properties, nextIfcId);
                }
            }
            return nextIfcId;
        }

        /// <summary>
        /// Of the five bar attributes, three move into Pset_ReinforcingBarCommon and two are only
        /// dropped: SteelGrade and CrossSectionArea are each cleared with a warning. The warnings
        /// come after the rebuild but read the saved locals, so they show the original values. The
        /// list capacity of 3 matches the three attributes that can become properties.
        /// </summary>
        private static int ConvertReinforcingBar(IfcReinforcingBar x, int nextIfcId)
        {
            if (x.SteelGrade.Data != DataEntry.Null || x.NominalDiameter.Data != DataEntry.Null || x.CrossSectionArea.Data != DataEntry.Null || x.BarLength.Data != DataEntry.Null || x.BarSurface.Data != DataEntry.Null)
            {
                var oldSteelGrade = x.SteelGrade;
                var oldNominalDiameter = x.NominalDiameter;
                var oldCrossSectionArea = x.CrossSectionArea;
                var oldBarLength = x.BarLength;
                var oldBarSurface = x.BarSurface;
                x = new IfcReinforcingBar(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ObjectType, x.ObjectPlacement, x.Representation, x.Tag, NullIfcId, NullDouble, NullDouble, NullDouble, x.PredefinedType, new Entry<IfcReinforcingBarSurfaceEnum>(DataEntry.Null, IfcReinforcingBarSurfaceEnum.NULL));
                if (oldSteelGrade.Data == DataEntry.Value)
                {
                    Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcReinforcingBar " + ImportIO.ToIfcString(x.IfcId) + " attribute SteelGrade changed from " + ImportIO.SelectToIfcString(oldSteelGrade, x.Database) + " to NIL.");
                }
                if (oldCrossSectionArea.Data == DataEntry.Value)
                {
                    Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcReinforcingBar " + ImportIO.ToIfcString(x.IfcId) + " attribute CrossSectionArea changed from " + ImportIO.ToIfcString(oldCrossSectionArea) + " to NIL.");
                }
                var properties = new List<IfcId>(3);
                if (oldNominalDiameter.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "NominalDiameter", IfcPositiveLengthMeasure.Spawn(x.Database, oldNominalDiameter.Value).IfcId, nextIfcId);
                }
                if (oldBarLength.Data == DataEntry.Value)
                {
                    // BarLength's value is stored under the property name NominalLength.
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "NominalLength", IfcPositiveLengthMeasure.Spawn(x.Database, oldBarLength.Value).IfcId, nextIfcId);
                }
                if (oldBarSurface.Data == DataEntry.Value)
                {
                    // BarSurface is written as the enum member's name in a label, with the NULL
                    // member written as NOTDEFINED instead. The string is spawned first, and its
                    // id is wrapped by IfcLabel.Spawn before it becomes the property's value.
                    var barSurfaceIfcId = ObteviaString.Spawn(x.Database, ((oldBarSurface.Value != IfcReinforcingBarSurfaceEnum.NULL) ? oldBarSurface.Value.ToString() : "NOTDEFINED")).IfcId;
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "BarSurface", IfcLabel.Spawn(x.Database, barSurfaceIfcId).IfcId, nextIfcId);
                }
                if (properties.Count != 0)
                {
                    nextIfcId = SpawnPropertySet(x, "Pset_ReinforcingBarCommon", properties, nextIfcId);
                }
            }
            return nextIfcId;
        }

        /// <summary>
        /// Like ConvertReinforcingBar, but for the type object, which has no SteelGrade here and
        /// adds BendingShapeCode and BendingParameters. Five attributes can become properties,
        /// matching the list capacity. CrossSectionArea is the only one dropped with a warning. The
        /// rebuilt type keeps ElementType and PredefinedType and has every moved attribute cleared,
        /// with BendingParameters set to a Null entry holding the empty collection.
        /// </summary>
        private static int ConvertReinforcingBarType(IfcReinforcingBarType x, int nextIfcId)
        {
            if (x.NominalDiameter.Data != DataEntry.Null || x.CrossSectionArea.Data != DataEntry.Null || x.BarLength.Data != DataEntry.Null || x.BarSurface.Data != DataEntry.Null || x.BendingShapeCode.Data != DataEntry.Null || x.BendingParameters.Data != DataEntry.Null)
            {
                var oldNominalDiameter = x.NominalDiameter;
                var oldCrossSectionArea = x.CrossSectionArea;
                var oldBarLength = x.BarLength;
                var oldBarSurface = x.BarSurface;
                var oldBendingShapeCode = x.BendingShapeCode;
                var oldBendingParameters = x.BendingParameters;
                x = new IfcReinforcingBarType(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ApplicableOccurrence, x.HasPropertySets, x.RepresentationMaps, x.Tag, x.ElementType, x.PredefinedType, NullDouble, NullDouble, NullDouble, new Entry<IfcReinforcingBarSurfaceEnum>(DataEntry.Null, IfcReinforcingBarSurfaceEnum.NULL), NullIfcId, new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection));
                if (oldCrossSectionArea.Data == DataEntry.Value)
                {
                    Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcReinforcingBarType " + ImportIO.ToIfcString(x.IfcId) + " attribute CrossSectionArea changed from " + ImportIO.ToIfcString(oldCrossSectionArea) + " to NIL.");
                }
                var properties = new List<IfcId>(5);
                if (oldNominalDiameter.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "NominalDiameter", IfcPositiveLengthMeasure.Spawn(x.Database, oldNominalDiameter.Value).IfcId, nextIfcId);
                }
                if (oldBarLength.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "NominalLength", IfcPositiveLengthMeasure.Spawn(x.Database, oldBarLength.Value).IfcId, nextIfcId);
                }
                if (oldBarSurface.Data == DataEntry.Value)
                {
                    var barSurfaceIfcId = ObteviaString.Spawn(x.Database, ((oldBarSurface.Value != IfcReinforcingBarSurfaceEnum.NULL) ? oldBarSurface.Value.ToString() : "NOTDEFINED")).IfcId;
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "BarSurface", IfcLabel.Spawn(x.Database, barSurfaceIfcId).IfcId, nextIfcId);
                }
                if (oldBendingShapeCode.Data == DataEntry.Value)
                {
                    // BendingShapeCode's value goes through IfcIdentifier.Spawn, so it is stored
                    // as an identifier, not as a label as BarSurface is.
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "BendingShapeCode", IfcIdentifier.Spawn(x.Database, oldBendingShapeCode.Value).IfcId, nextIfcId);
                }
                if (oldBendingParameters.Data == DataEntry.Value)
                {
                    // BendingParameters keeps its list form: the saved entry, marker and all,
                    // becomes an IfcPropertyListValue rather than a single value.
                    nextIfcId = SpawnPropertyListValue(x.Database, properties, "BendingParameters", oldBendingParameters, nextIfcId);
                }
                if (properties.Count != 0)
                {
                    nextIfcId = SpawnPropertySet(x, "Pset_ReinforcingBarCommon", properties, nextIfcId);
                }
            }
            return nextIfcId;
        }

        /// <summary>
        /// Nine mesh attributes are checked. SteelGrade and both bar cross-section areas are
        /// dropped with warnings, and the other six become positive length measures in
        /// Pset_ReinforcingMeshCommon, in the order listed below. With all six as Value and
        /// nextIfcId = 1000, the properties take #1000 to #1005, the set #1006 and the relationship
        /// #1007, and 1008 is returned.
        /// </summary>
        private static int ConvertReinforcingMesh(IfcReinforcingMesh x, int nextIfcId)
        {
            if (x.SteelGrade.Data != DataEntry.Null
                || x.MeshLength.Data != DataEntry.Null
                || x.MeshWidth.Data != DataEntry.Null
                || x.LongitudinalBarNominalDiameter.Data != DataEntry.Null
                || x.TransverseBarNominalDiameter.Data != DataEntry.Null
                || x.LongitudinalBarCrossSectionArea.Data != DataEntry.Null
                || x.TransverseBarCrossSectionArea.Data != DataEntry.Null
                || x.LongitudinalBarSpacing.Data != DataEntry.Null
                || x.TransverseBarSpacing.Data != DataEntry.Null)
            {
                var oldSteelGrade = x.SteelGrade;
                var oldMeshLength = x.MeshLength;
                var oldMeshWidth = x.MeshWidth;
                var oldLongitudinalBarNominalDiameter = x.LongitudinalBarNominalDiameter;
                var oldTransverseBarNominalDiameter = x.TransverseBarNominalDiameter;
                var oldLongitudinalBarCrossSectionArea = x.LongitudinalBarCrossSectionArea;
                var oldTransverseBarCrossSectionArea = x.TransverseBarCrossSectionArea;
                var oldLongitudinalBarSpacing = x.LongitudinalBarSpacing;
                var oldTransverseBarSpacing = x.TransverseBarSpacing;
                x = new IfcReinforcingMesh(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ObjectType, x.ObjectPlacement, x.Representation, x.Tag, NullIfcId, NullDouble, NullDouble, NullDouble, NullDouble, NullDouble, NullDouble, NullDouble, NullDouble, x.PredefinedType);
                if (oldSteelGrade.Data == DataEntry.Value)
                {
                    Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcReinforcingMesh " + ImportIO.ToIfcString(x.IfcId) + " attribute SteelGrade changed from " + ImportIO.SelectToIfcString(oldSteelGrade, x.Database) + " to NIL.");
                }
                if (oldLongitudinalBarCrossSectionArea.Data == DataEntry.Value)
                {
                    Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcReinforcingMesh " + ImportIO.ToIfcString(x.IfcId) + " attribute LongitudinalBarCrossSectionArea changed from " + ImportIO.ToIfcString(oldLongitudinalBarCrossSectionArea) + " to NIL.");
                }
                if (oldTransverseBarCrossSectionArea.Data == DataEntry.Value)
                {
                    Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcReinforcingMesh " + ImportIO.ToIfcString(x.IfcId) + " attribute TransverseBarCrossSectionArea changed from " + ImportIO.ToIfcString(oldTransverseBarCrossSectionArea) + " to NIL.");
                }
                var properties = new List<IfcId>(6);
                if (oldMeshLength.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "MeshLength", IfcPositiveLengthMeasure.Spawn(x.Database, oldMeshLength.Value).IfcId, nextIfcId);
                }
                if (oldMeshWidth.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "MeshWidth", IfcPositiveLengthMeasure.Spawn(x.Database, oldMeshWidth.Value).IfcId, nextIfcId);
                }
                if (oldLongitudinalBarNominalDiameter.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "LongitudinalBarNominalDiameter", IfcPositiveLengthMeasure.Spawn(x.Database, oldLongitudinalBarNominalDiameter.Value).IfcId, nextIfcId);
                }
                if (oldTransverseBarNominalDiameter.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "TransverseBarNominalDiameter", IfcPositiveLengthMeasure.Spawn(x.Database, oldTransverseBarNominalDiameter.Value).IfcId, nextIfcId);
                }
                if (oldLongitudinalBarSpacing.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "LongitudinalBarSpacing", IfcPositiveLengthMeasure.Spawn(x.Database, oldLongitudinalBarSpacing.Value).IfcId, nextIfcId);
                }
                if (oldTransverseBarSpacing.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "TransverseBarSpacing", IfcPositiveLengthMeasure.Spawn(x.Database, oldTransverseBarSpacing.Value).IfcId, nextIfcId);
                }
                if (properties.Count != 0)
                {
                    nextIfcId = SpawnPropertySet(x, "Pset_ReinforcingMeshCommon", properties, nextIfcId);
                }
            }
            return nextIfcId;
        }

        /// <summary>
        /// Type counterpart of ConvertReinforcingMesh, without SteelGrade but with BendingShapeCode
        /// and BendingParameters, giving up to eight properties to match the list capacity. The two
        /// cross-section areas are the only attributes dropped with a warning. The shape code and
        /// parameter list are handled as in ConvertReinforcingBarType.
        /// </summary>
        private static int ConvertReinforcingMeshType(IfcReinforcingMeshType x, int nextIfcId)
        {
            if (x.MeshLength.Data != DataEntry.Null
                || x.MeshWidth.Data != DataEntry.Null
                || x.LongitudinalBarNominalDiameter.Data != DataEntry.Null
                || x.TransverseBarNominalDiameter.Data != DataEntry.Null
                || x.LongitudinalBarCrossSectionArea.Data != DataEntry.Null
                || x.TransverseBarCrossSectionArea.Data != DataEntry.Null
                || x.LongitudinalBarSpacing.Data != DataEntry.Null
                || x.TransverseBarSpacing.Data != DataEntry.Null
                || x.BendingShapeCode.Data != DataEntry.Null
                || x.BendingParameters.Data != DataEntry.Null)
            {
                var oldMeshLength = x.MeshLength;
                var oldMeshWidth = x.MeshWidth;
                var oldLongitudinalBarNominalDiameter = x.LongitudinalBarNominalDiameter;
                var oldTransverseBarNominalDiameter = x.TransverseBarNominalDiameter;
                var oldLongitudinalBarCrossSectionArea = x.LongitudinalBarCrossSectionArea;
                var oldTransverseBarCrossSectionArea = x.TransverseBarCrossSectionArea;
                var oldLongitudinalBarSpacing = x.LongitudinalBarSpacing;
                var oldTransverseBarSpacing = x.TransverseBarSpacing;
                var oldBendingShapeCode = x.BendingShapeCode;
                var oldBendingParameters = x.BendingParameters;
                x = new IfcReinforcingMeshType(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ApplicableOccurrence, x.HasPropertySets, x.RepresentationMaps, x.Tag, x.ElementType, x.PredefinedType, NullDouble, NullDouble, NullDouble, NullDouble, NullDouble, NullDouble, NullDouble, NullDouble, NullIfcId, new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection));
                if (oldLongitudinalBarCrossSectionArea.Data == DataEntry.Value)
                {
                    Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcReinforcingMeshType " + ImportIO.ToIfcString(x.IfcId) + " attribute LongitudinalBarCrossSectionArea changed from " + ImportIO.ToIfcString(oldLongitudinalBarCrossSectionArea) + " to NIL.");
                }
                if (oldTransverseBarCrossSectionArea.Data == DataEntry.Value)
                {
                    Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcReinforcingMeshType " + ImportIO.ToIfcString(x.IfcId) + " attribute TransverseBarCrossSectionArea changed from " + ImportIO.ToIfcString(oldTransverseBarCrossSectionArea) + " to NIL.");
                }
                var properties = new List<IfcId>(8);
                if (oldMeshLength.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "MeshLength", IfcPositiveLengthMeasure.Spawn(x.Database, oldMeshLength.Value).IfcId, nextIfcId);
                }
                if (oldMeshWidth.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "MeshWidth", IfcPositiveLengthMeasure.Spawn(x.Database, oldMeshWidth.Value).IfcId, nextIfcId);
                }
                if (oldLongitudinalBarNominalDiameter.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "LongitudinalBarNominalDiameter", IfcPositiveLengthMeasure.Spawn(x.Database, oldLongitudinalBarNominalDiameter.Value).IfcId, nextIfcId);
                }
                if (oldTransverseBarNominalDiameter.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "TransverseBarNominalDiameter", IfcPositiveLengthMeasure.Spawn(x.Database, oldTransverseBarNominalDiameter.Value).IfcId, nextIfcId);
                }
                if (oldLongitudinalBarSpacing.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "LongitudinalBarSpacing", IfcPositiveLengthMeasure.Spawn(x.Database, oldLongitudinalBarSpacing.Value).IfcId, nextIfcId);
                }
                if (oldTransverseBarSpacing.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "TransverseBarSpacing", IfcPositiveLengthMeasure.Spawn(x.Database, oldTransverseBarSpacing.Value).IfcId, nextIfcId);
                }
                if (oldBendingShapeCode.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "BendingShapeCode", IfcIdentifier.Spawn(x.Database, oldBendingShapeCode.Value).IfcId, nextIfcId);
                }
                if (oldBendingParameters.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertyListValue(x.Database, properties, "BendingParameters", oldBendingParameters, nextIfcId);
                }
                if (properties.Count != 0)
                {
                    nextIfcId = SpawnPropertySet(x, "Pset_ReinforcingMeshCommon", properties, nextIfcId);
                }
            }
            return nextIfcId;
        }

        /// <summary>
        /// Clears eight tendon attributes but carries only NominalDiameter into Pset_TendonCommon.
        /// The other seven are dropped, each with its own warning and only when it held a Value. A
        /// tendon whose NominalDiameter is not Value therefore ends with every one of these
        /// attributes cleared and no property set.
        /// </summary>
        private static int ConvertTendon(IfcTendon x, int nextIfcId)
        {
            if (x.SteelGrade.Data != DataEntry.Null
                || x.NominalDiameter.Data != DataEntry.Null
                || x.CrossSectionArea.Data != DataEntry.Null
                || x.TensionForce.Data != DataEntry.Null
                || x.PreStress.Data != DataEntry.Null
                || x.FrictionCoefficient.Data != DataEntry.Null
                || x.AnchorageSlip.Data != DataEntry.Null
                || x.MinCurvatureRadius.Data != DataEntry.Null)
            {
                var oldSteelGrade = x.SteelGrade;
                var oldNominalDiameter = x.NominalDiameter;
                var oldCrossSectionArea = x.CrossSectionArea;
                var oldTensionForce = x.TensionForce;
                var oldPreStress = x.PreStress;
                var oldFrictionCoefficient = x.FrictionCoefficient;
                var oldAnchorageSlip = x.AnchorageSlip;
                var oldMinCurvatureRadius = x.MinCurvatureRadius;
                x = new IfcTendon(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ObjectType, x.ObjectPlacement, x.Representation, x.Tag, NullIfcId, x.PredefinedType, NullDouble, NullDouble, NullDouble, NullDouble, NullDouble, NullDouble, NullDouble);
                if (oldSteelGrade.Data == DataEntry.Value)
                {
                    Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcTendon " + ImportIO.ToIfcString(x.IfcId) + " attribute SteelGrade changed from " + ImportIO.SelectToIfcString(oldSteelGrade, x.Database) + " to NIL.");
                }
                if (oldCrossSectionArea.Data == DataEntry.Value)
                {
                    Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcTendon " + ImportIO.ToIfcString(x.IfcId) + " attribute CrossSectionArea changed from " + ImportIO.ToIfcString(oldCrossSectionArea) + " to NIL.");
                }
                if (oldTensionForce.Data == DataEntry.Value)
                {
                    Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcTendon " + ImportIO.ToIfcString(x.IfcId) + " attribute TensionForce changed from " + ImportIO.ToIfcString(oldTensionForce) + " to NIL.");
                }
                if (oldPreStress.Data == DataEntry.Value)
                {
                    Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcTendon " + ImportIO.ToIfcString(x.IfcId) + " attribute PreStress changed from " + ImportIO.ToIfcString(oldPreStress) + " to NIL.");
                }
                if (oldFrictionCoefficient.Data == DataEntry.Value)
                {
                    Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcTendon " + ImportIO.ToIfcString(x.IfcId) + " attribute FrictionCoefficient changed from " + ImportIO.ToIfcString(oldFrictionCoefficient) + " to NIL.");
                }
                if (oldAnchorageSlip.Data == DataEntry.Value)
                {
                    Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcTendon " + ImportIO.ToIfcString(x.IfcId) + " attribute AnchorageSlip changed from " + ImportIO.ToIfcString(oldAnchorageSlip) + " to NIL.");
                }
                if (oldMinCurvatureRadius.Data == DataEntry.Value)
                {
                    Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcTendon " + ImportIO.ToIfcString(x.IfcId) + " attribute MinCurvatureRadius changed from " + ImportIO.ToIfcString(oldMinCurvatureRadius) + " to NIL.");
                }
                var properties = new List<IfcId>(1);
                if (oldNominalDiameter.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "NominalDiameter", IfcPositiveLengthMeasure.Spawn(x.Database, oldNominalDiameter.Value).IfcId, nextIfcId);
                }
                if (properties.Count != 0)
                {
                    nextIfcId = SpawnPropertySet(x, "Pset_TendonCommon", properties, nextIfcId);
                }
            }
            return nextIfcId;
        }

        /// <summary>
        /// NominalDiameter and SheathDiameter move into Pset_TendonCommon, the same set name used
        /// for tendon occurrences; CrossSectionArea is dropped with a warning. With both moved
        /// values present the type consumes four ids.
        /// </summary>
        private static int ConvertTendonType(IfcTendonType x, int nextIfcId)
        {
            if (x.NominalDiameter.Data != DataEntry.Null || x.CrossSectionArea.Data != DataEntry.Null || x.SheathDiameter.Data != DataEntry.Null)
            {
                var oldNominalDiameter = x.NominalDiameter;
                var oldCrossSectionArea = x.CrossSectionArea;
                var oldSheathDiameter = x.SheathDiameter;
                x = new IfcTendonType(x.Database, x.IfcId, x.GlobalId, x.OwnerHistory, x.Name, x.Description, x.ApplicableOccurrence, x.HasPropertySets, x.RepresentationMaps, x.Tag, x.ElementType, x.PredefinedType, NullDouble, NullDouble, NullDouble);
                if (oldCrossSectionArea.Data == DataEntry.Value)
                {
                    Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcTendonType " + ImportIO.ToIfcString(x.IfcId) + " attribute CrossSectionArea changed from " + ImportIO.ToIfcString(oldCrossSectionArea) + " to NIL.");
                }
                var properties = new List<IfcId>(2);
                if (oldNominalDiameter.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "NominalDiameter", IfcPositiveLengthMeasure.Spawn(x.Database, oldNominalDiameter.Value).IfcId, nextIfcId);
                }
                if (oldSheathDiameter.Data == DataEntry.Value)
                {
                    nextIfcId = SpawnPropertySingleValue(x.Database, properties, "SheathDiameter", IfcPositiveLengthMeasure.Spawn(x.Database, oldSheathDiameter.Value).IfcId, nextIfcId);
                }
                if (properties.Count != 0)
                {
                    nextIfcId = SpawnPropertySet(x, "Pset_TendonCommon", properties, nextIfcId);
                }
            }
            return nextIfcId;
        }

        /// <summary>
        /// Entry point: runs every conversion over database once, then removes the queued objects.
        /// The id counter starts one above MaxIfcId and passes through every converter that creates
        /// objects. Converters that only rebuild under existing ids leave it alone. Both maps live
        /// for the whole run, but ConvertMaterialList empties its map on each call, while the
        /// classification map keeps growing.
        /// </summary>
        public static void Run(IfcDatabase database)
        {
            var maxIfcId = database.MaxIfcId();
            // Example: if MaxIfcId returns 500, the first object spawned by any converter gets
            // #501.
            ++maxIfcId;
            var eraseWhenDone = new List<IfcId>();
            var materialMap = new Dictionary<IfcId, IfcId>();
            var materialClassificationMap = new Dictionary<IfcId, IfcId>();
            // Values 340 through 1115 are cast to IfcClassId and filtered through NeedsConversion.
            // Classes are visited in the numeric order of their enum values, not in the order the
            // set lists them.
            for (ushort i = 340; i < 1116; ++i)
            {
                var classId = (IfcClassId)i;
                if (!NeedsConversion.Contains(classId)) continue;
                switch (classId)
                {
                    case IfcClassId.IfcBeamStandardCase:
                        // ToList fixes the objects to convert before any converter constructs
                        // objects in the database, so the pass works only on the objects present
                        // when it starts.
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertBeamStandardCase((IfcBeamStandardCase)obj);
                        }
                        // Inside the switch, continue moves on to the next class id of the for
                        // loop. Every case ends this way, so no code runs after the switch.
                        continue;
                    case IfcClassId.IfcColumnStandardCase:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertColumnStandardCase((IfcColumnStandardCase)obj);
                        }
                        continue;
                    case IfcClassId.IfcDistributionElement:
                        // Report-only classes: one message per class if its bucket holds any
                        // object, and the objects themselves are left as they are.
                        if (database.GetSingleBucket(classId).Any()) Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcDistributionElement will become ABSTRACT in future versions.");
                        continue;
                    case IfcClassId.IfcDistributionElementType:
                        if (database.GetSingleBucket(classId).Any()) Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcDistributionElementType will become ABSTRACT in future versions.");
                        continue;
                    case IfcClassId.IfcDoorLiningProperties:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertDoorLiningProperties((IfcDoorLiningProperties)obj);
                        }
                        continue;
                    case IfcClassId.IfcDoorPanelProperties:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertDoorPanelProperties((IfcDoorPanelProperties)obj);
                        }
                        continue;
                    case IfcClassId.IfcDoorStandardCase:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertDoorStandardCase((IfcDoorStandardCase)obj);
                        }
                        continue;
                    case IfcClassId.IfcDoorStyle:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertDoorStyle((IfcDoorStyle)obj);
                        }
                        continue;
                    case IfcClassId.IfcFaceBasedSurfaceModel:
                        // Logged at Info level, not Warning; the message points to geometry
                        // export, and nothing here changes these objects.
                        if (database.GetSingleBucket(classId).Any()) Messages.Handle(Messages.Type.Info, "Conversion4 : IfcFaceBasedSurfaceModel is DEPRECATED in ifc4.add2.tc1. Conversion to IfcShellBasedSurfaceModel (open shells) and IfcFacetedBrep (closed shells) is handled during geometry export.");
                        continue;
                    case IfcClassId.IfcFurnishingElement:
                        if (database.GetSingleBucket(classId).Any()) Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcFurnishingElement will become ABSTRACT in future versions.");
                        continue;
                    case IfcClassId.IfcFurnishingElementType:
                        if (database.GetSingleBucket(classId).Any()) Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcFurnishingElementType will become ABSTRACT in future versions.");
                        continue;
                    case IfcClassId.IfcMaterialClassificationRelationship:
                        // Each converter that can create objects returns the advanced counter. The
                        // result is stored back into maxIfcId so the next object, even of another
                        // class, gets an unused id.
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            maxIfcId = ConvertMaterialClassificationRelationship((IfcMaterialClassificationRelationship)obj, materialClassificationMap, eraseWhenDone, maxIfcId);
                        }
                        continue;
                    case IfcClassId.IfcMaterialList:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            maxIfcId = ConvertMaterialList((IfcMaterialList)obj, materialMap, maxIfcId);
                        }
                        continue;
                    case IfcClassId.IfcMechanicalFastener:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            maxIfcId = ConvertMechanicalFastener((IfcMechanicalFastener)obj, maxIfcId);
                        }
                        continue;
                    case IfcClassId.IfcMechanicalFastenerType:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            maxIfcId = ConvertMechanicalFastenerType((IfcMechanicalFastenerType)obj, maxIfcId);
                        }
                        continue;
                    case IfcClassId.IfcMemberStandardCase:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertMemberStandardCase((IfcMemberStandardCase)obj);
                        }
                        continue;
                    case IfcClassId.IfcOpeningStandardCase:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertOpeningStandardCase((IfcOpeningStandardCase)obj);
                        }
                        continue;
                    case IfcClassId.IfcPile:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertPile((IfcPile)obj);
                        }
                        continue;
                    case IfcClassId.IfcPlateStandardCase:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertPlateStandardCase((IfcPlateStandardCase)obj);
                        }
                        continue;
                    case IfcClassId.IfcPresentationStyleAssignment:
                        // The assignment objects are only queued here. They stay readable until
                        // the final loop, which ConvertStyledItem depends on, whichever of the two
                        // classes comes first in the walk.
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            eraseWhenDone.Add(obj.IfcId);
                        }
                        continue;
                    case IfcClassId.IfcProxy:
                        // Proxies get a warning asking for manual adjustment; they are neither
                        // rebuilt nor removed.
                        if (database.GetSingleBucket(classId).Any()) Messages.Handle(Messages.Type.Warning, "Conversion4 : IfcProxy is DEPRECATED in ifc4.add2.tc1. Automatic conversion of is not possible. Adjust MANUALLY!");
                        continue;
                    case IfcClassId.IfcReinforcingBar:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            maxIfcId = ConvertReinforcingBar((IfcReinforcingBar)obj, maxIfcId);
                        }
                        continue;
                    case IfcClassId.IfcReinforcingBarType:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            maxIfcId = ConvertReinforcingBarType((IfcReinforcingBarType)obj, maxIfcId);
                        }
                        continue;
                    case IfcClassId.IfcReinforcingMesh:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            maxIfcId = ConvertReinforcingMesh((IfcReinforcingMesh)obj, maxIfcId);
                        }
                        continue;
                    case IfcClassId.IfcReinforcingMeshType:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            maxIfcId = ConvertReinforcingMeshType((IfcReinforcingMeshType)obj, maxIfcId);
                        }
                        continue;
                    case IfcClassId.IfcRelAssignsToActor:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertRelAssignsToActor((IfcRelAssignsToActor)obj);
                        }
                        continue;
                    case IfcClassId.IfcRelAssignsToControl:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertRelAssignsToControl((IfcRelAssignsToControl)obj);
                        }
                        continue;
                    case IfcClassId.IfcRelAssignsToGroup:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertRelAssignsToGroup((IfcRelAssignsToGroup)obj);
                        }
                        continue;
                    case IfcClassId.IfcRelAssignsToGroupByFactor:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertRelAssignsToGroupByFactor((IfcRelAssignsToGroupByFactor)obj);
                        }
                        continue;
                    case IfcClassId.IfcRelAssignsToProcess:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertRelAssignsToProcess((IfcRelAssignsToProcess)obj);
                        }
                        continue;
                    case IfcClassId.IfcRelAssignsToProduct:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertRelAssignsToProduct((IfcRelAssignsToProduct)obj);
                        }
                        continue;
                    case IfcClassId.IfcRelAssignsToResource:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertRelAssignsToResource((IfcRelAssignsToResource)obj);
                        }
                        continue;
                    case IfcClassId.IfcRelCoversBldgElements:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertRelCoversBldgElements((IfcRelCoversBldgElements)obj);
                        }
                        continue;
                    case IfcClassId.IfcRelCoversSpaces:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertRelCoversSpaces((IfcRelCoversSpaces)obj);
                        }
                        continue;
                    case IfcClassId.IfcSlabElementedCase:
                        // Both slab subclasses share ConvertSlabAnyCase, and below both wall
                        // subclasses share ConvertWallAnyCase; each case still reads only its own
                        // class's bucket.
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertSlabAnyCase((IfcSlabElementedCase)obj);
                        }
                        continue;
                    case IfcClassId.IfcSlabStandardCase:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertSlabAnyCase((IfcSlabStandardCase)obj);
                        }
                        continue;
                    case IfcClassId.IfcStairFlight:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            maxIfcId = ConvertStairFlight((IfcStairFlight)obj, maxIfcId);
                        }
                        continue;
                    case IfcClassId.IfcStyledItem:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertStyledItem((IfcStyledItem)obj);
                        }
                        continue;
                    case IfcClassId.IfcTendon:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            maxIfcId = ConvertTendon((IfcTendon)obj, maxIfcId);
                        }
                        continue;
                    case IfcClassId.IfcTendonAnchor:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertTendonAnchor((IfcTendonAnchor)obj);
                        }
                        continue;
                    case IfcClassId.IfcTendonType:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            maxIfcId = ConvertTendonType((IfcTendonType)obj, maxIfcId);
                        }
                        continue;
                    case IfcClassId.IfcWallElementedCase:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertWallAnyCase((IfcWallElementedCase)obj);
                        }
                        continue;
                    case IfcClassId.IfcWallStandardCase:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertWallAnyCase((IfcWallStandardCase)obj);
                        }
                        continue;
                    case IfcClassId.IfcWindowLiningProperties:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertWindowLiningProperties((IfcWindowLiningProperties)obj);
                        }
                        continue;
                    case IfcClassId.IfcWindowPanelProperties:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertWindowPanelProperties((IfcWindowPanelProperties)obj);
                        }
                        continue;
                    case IfcClassId.IfcWindowStandardCase:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertWindowStandardCase((IfcWindowStandardCase)obj);
                        }
                        continue;
                    case IfcClassId.IfcWindowStyle:
                        foreach (var obj in database.GetSingleBucket(classId).ToList())
                        {
                            ConvertWindowStyle((IfcWindowStyle)obj);
                        }
                        continue;
                    // Every class in NeedsConversion has a case above, so this is reached only if
                    // the set gains a class without a matching case.
                    default:
                        Messages.Handle(Messages.Type.Warning, "Conversion4 : " + classId.ToString() + " is marked for conversion, but no conversion is implemented. Skipping conversion...");
                        continue;
                }
            }
            // Removal runs after every class has been converted, so converters can still read
            // queued objects during the walk. eraseWhenDone can hold the same id more than once,
            // because ConvertMaterialClassificationRelationship queues its relationship once per
            // converted classification. RemoveObject is then called once for each occurrence.
            foreach (var removeId in eraseWhenDone)
            {
                database.RemoveObject(removeId);
            }
        }
    }
}
