using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;

namespace Obtevia.MicroIfc
{
    public static partial class InstanceTypeCompatibility
    {
        /// <summary>
        /// Checks if the object instance of `instanceGuid` is related to a type via an `IfcRelDefinesByType` relationship.
        /// For such a relationship, checks if the class of the objects and the type are compatible.
        /// </summary>
        /// <param name="instanceGuid"></param>
        /// <param name="declarationState">The declaration state, typically from `model`.</param>
        /// <param name="declarationDiff">The declaration diff. Can be Null.</param>
        /// <param name="relationState">The relation state, typically from `model`.</param>
        /// <param name="relationDiff">The relation diff. Can be Null.</param>
        /// <param name="propertyState">The property state, typically from `model`.</param>
        /// <param name="propertyDiff">The property diff. Can be Null.</param>
        /// <returns>
        /// A <c>ValueTuple</c>.
        /// If the first item is not Null, then it contains the `RelationKey` that uniquely identifies the `IfcRelDefinesByType` relationship.
        /// The second item will only be true if an `IfcRelDefinesByType` relationship is found that is compatible.
        /// If no such relationship is found, the value is (null, false).
        /// </returns>
        public static (RelationTable.RelationKey? relDefinesByType, bool isCompatible)
          FindAndCheckRelDefinesByType(
          QGuid instanceGuid,
          DeclarationTable.DeclarationTableState declarationState,
          DeclarationTable.DeclarationTableModifications declarationDiff,
          RelationTable.RelationTableState relationState,
          RelationTable.RelationTableModifications relationDiff,
          PropertyTable.PropertyTableState propertyState,
          PropertyTable.PropertyTableModifications propertyDiff)
        {
            // Only the first matching relation is checked. A guid with several type links has only
            // one of them examined.
            var result = FindRelDefinesByTypeAsUpdated(instanceGuid, relationState, relationDiff);
            if (result is null) return (null, false);
            var relDefByType = result.Value;

            var isCompatible =  CheckRelDefinesByType(
              relDefByType,
              declarationState,
              declarationDiff,
              relationState,
              relationDiff,
              propertyState,
              propertyDiff);

            return (relDefByType, isCompatible);
        }

        /// <summary>
        /// Finds the first `RelationKey` of the guid's relations that is
        /// DefinesObjectToType or DefinesTypeToObject.
        /// </summary>
        /// <param name="guid">Guid of the first item in the relation.</param>
        /// <param name="thisState">The relation state.</param>
        /// <param name="thisDiff">Is retrieved only. Can be Null.</param>
        /// <returns></returns>
        private static RelationTable.RelationKey? FindRelDefinesByTypeAsUpdated(
          QGuid guid,
          RelationTable.RelationTableState thisState,
          RelationTable.RelationTableModifications? thisDiff)
        {
            // Reads relations with the diff applied, so pending additions and removals count.
            // Either direction of the type link is accepted, and the key keeps the queried guid as
            // First.
            var items = thisState
              .GetEnumeratorAsUpdated(thisDiff, guid)
              .Where(pair => (pair.Relation == RelationTable.GuidRelationEnum.DefinesObjectToType
                || pair.Relation == RelationTable.GuidRelationEnum.DefinesTypeToObject))
              .Select(pair => (RelationTable.RelationKey?)(new RelationTable.RelationKey(pair.Relation, guid, pair.Second)));

            return items.FirstOrDefault();
        }

       
        /// <summary>
        /// Both guids must exist after the diff and map to a non-zero object definition, and the
        /// type's class must equal the one associated with the instance's class. On failure the
        /// classes found so far are still returned for logging.
        /// </summary>
        private static (bool success, IfcObjectDefinitionEnum instance, IfcObjectDefinitionEnum type) 
          CheckObjectDefinitionRelDefinesByType(
          QGuid instanceGuid,
          QGuid typeGuid,
          DeclarationTable.DeclarationTableState declarationState,
          DeclarationTable.DeclarationTableModifications? declarationDiff)
        {
            if (!declarationState.TryGetValueAsUpdated(declarationDiff, instanceGuid, out var instance))
            {
                Messages.Handle(Messages.Type.WARNING,
                  $"CheckObjectDefinitionRelDefinesByType: Could not find {instanceGuid.IfcGuid} in declaration table.");
                return (false, default, default);
            }

            if (!declarationState.TryGetValueAsUpdated(declarationDiff, typeGuid, out var type))
            {
                Messages.Handle(Messages.Type.WARNING,
                  $"CheckObjectDefinitionRelDefinesByType: Could not find {typeGuid.IfcGuid} in declaration table.");
                return (false, default, default);
            }

            var instanceObjectDef = instance.AsIfcObjectDefinitionEnum;
            var typeObjectDef = type.AsIfcObjectDefinitionEnum;

            // IfcObjectDefinitionEnum(0) : is Invalid
            if (instanceObjectDef == default || typeObjectDef == default)
            {
                Messages.Handle(Messages.Type.WARNING,
                    $"CheckObjectDefinitionRelDefinesByType : {instanceGuid.IfcGuid} : {instance} <-> {typeGuid.IfcGuid} : {type}...");
                return (false, instanceObjectDef, typeObjectDef);
            }

            var expectedType = ObjectInfo.AssociatedTypeObject(instanceObjectDef);

            if (typeObjectDef != expectedType)
            {
                Messages.Handle(Messages.Type.WARNING,
                    $"CheckObjectDefinitionRelDefinesByType : {instanceGuid.IfcGuid} : {instanceObjectDef} <-> {typeGuid.IfcGuid} : {typeObjectDef} (expected: {expectedType})...");
                return (false, instanceObjectDef, typeObjectDef);
            }

            return (true, instanceObjectDef, typeObjectDef);
        }

        /// <summary>
        /// Both classes must share the same predefined-type property id, or both have none. A type
        /// whose value is missing, empty, "NULL" or "NOTDEFINED" accepts any instance value.
        /// Otherwise the instance must hold the same defined value.
        /// </summary>
        private static bool CheckPredefinedTypeRelDefinesByType(
          QGuid instanceGuid,
          IfcObjectDefinitionEnum instanceObjDef,
          QGuid typeGuid,
          IfcObjectDefinitionEnum typeObjDef,
          PropertyTable.PropertyTableState propertyState,
          PropertyTable.PropertyTableModifications? propertyDiff)
        {
            var predefTypeFppId = ObjectInfo.PredefinedTypePropertyId(instanceObjDef);
            var predefTypeTypeFppId = ObjectInfo.PredefinedTypePropertyId(typeObjDef);

            if(predefTypeFppId.IsNull && predefTypeTypeFppId.IsNull)
            {
                // neither have predefinded type, they are very likely compatible
                return true;
            }

            if (predefTypeFppId != predefTypeTypeFppId)
            {
                // one has predifined type and the other not, they are not compatible
                Messages.Handle(Messages.Type.WARNING,
                    $"CheckPredefinedTypeRelDefinesByType : {instanceObjDef} {instanceGuid.IfcGuid} : {predefTypeFppId} <-> {typeObjDef} {typeGuid.IfcGuid} : {predefTypeTypeFppId}...");
                return false;
            }

            // These sentinel strings are treated as no predefined type on the type side.
            if (!propertyState.TryGetValueAsUpdated(propertyDiff, typeGuid, predefTypeFppId, out PropertyTable.StringProperty typeValue)
                || !typeValue.HasValue || typeValue.Value == "NULL" || typeValue.Value == "NOTDEFINED")
            {
                // if the type pre def type is not defined or not present at all then the instance may or may not have a value and we can accept it
                return true;
            }

            // if we get here, then the instance has to have the same predef type value
            if (!propertyState.TryGetValueAsUpdated(propertyDiff, instanceGuid, predefTypeFppId, out PropertyTable.StringProperty instanceValue)
                || !instanceValue.HasValue || instanceValue.Value == "NULL" || instanceValue.Value == "NOTDEFINED")
            {
                return false;
            }

            return typeValue.Value == instanceValue.Value;
        }

        /// <summary>
        /// Only properties from these sources take part in the type-to-instance presence check.
        /// Others are skipped.
        /// </summary>
        private static bool IsPresenceCheckedSource(FullPropertyPathId fppId)
        {
            switch (fppId.Source)
            {
                case Source.IfcPsetMerged:
                case Source.Import:
                case Source.ObteviaDatabase:
                case Source.ObteviaLibrary:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Normalises the key into instance and type guids from its direction, then checks the
        /// class, the predefined type, and that the instance carries the type's properties from the
        /// listed sources. Any failure returns false.
        /// </summary>
        public static bool CheckRelDefinesByType(
          RelationTable.RelationKey key,
          DeclarationTable.DeclarationTableState declarationState,
          DeclarationTable.DeclarationTableModifications? declarationDiff,
          RelationTable.RelationTableState relationState,
          RelationTable.RelationTableModifications? relationDiff,
          PropertyTable.PropertyTableState propertyState,
          PropertyTable.PropertyTableModifications? propertyDiff)
        {
            // Make assignments which represent instance - type
            // return false if the key is not of either DefinesObjectToType nor DefinesTypeToObject
            QGuid instanceGuid;
            QGuid typeGuid;

            if (key.Relation == RelationTable.GuidRelationEnum.DefinesObjectToType)
            {
                instanceGuid = key.First;
                typeGuid = key.Second;
            }
            else if (key.Relation == RelationTable.GuidRelationEnum.DefinesTypeToObject)
            {
                instanceGuid = key.Second;
                typeGuid = key.First;
            }
            else
            {
                Messages.Handle(Messages.Type.WARNING,
                    $"CheckRelDefinesByType : key.Relation = {key.Relation}...");
                return false;
            }

            // read and check class
            var (success, instanceClasses, typeClasses) = CheckObjectDefinitionRelDefinesByType(
                instanceGuid,
                typeGuid,
                declarationState,
                declarationDiff);

            if(!success)
            {
                return false;
            }

            success = CheckPredefinedTypeRelDefinesByType(
                instanceGuid,
                instanceClasses,
                typeGuid,
                typeClasses,
                propertyState,
                propertyDiff);

            if(!success)
            {
                return false;
            }

            // every pset of the type should be present on the instance
            var typeProperties = propertyState.GetAllFppIdForGuidAsUpdated(propertyDiff, typeGuid);

            foreach (var typeFppId in typeProperties)
            {
                if(!IsPresenceCheckedSource(typeFppId))
                {
                    continue;
                }

                // Only presence is checked here, not equality of the values.
                if(!propertyState.ContainsDataAsUpdated(propertyDiff, instanceGuid, typeFppId))
                {
                    return false;
                }
            }

            return true;
        }

    }
}
