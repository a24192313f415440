/*
 * Reclassifies products to a new object id in one batch. Classify reads the declaration, relation
 * and property states once. For each known product whose id differs, it records the id change,
 * removes links to type objects of the old id's associated type, and removes other predefined-type
 * string properties. It then sets the new predefined type where the new class has one and a value
 * is given. All edits go into three fresh modification sets, which a single ApplyModification call
 * applies together at the end.
 */
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Obtevia.MicroIfc.DeclarationTable.DeclarationTableState;

namespace Obtevia.Procedures
{
	public static class ReclassifyHelper
	{
		/// <summary>
		/// Classifies the given products as newObjectId (predefinedType is optional)
		/// </summary>
		public static async Task Classify(IEnumerable<QGuid> products, ObjectId newObjectId, StringProperty newPredefinedType, Model model)
		{
			DeclarationTableState declarationTable = await model.GetDeclarationTable();
			RelationTableState relations = await model.GetRelationTable();
			PropertyTableState propertyTable = await model.GetPropertyTable();

			DeclarationTableModifications declarationTableModifications = new();
			PropertyTableModifications propertyTableModifications = new();
			RelationTableModifications relationTableModifications = new();

			// Derived from the new class, so it is IsNull when that class has no predefined-type
			// property. It is also the one path that RemovePredefinedType keeps.
			FullPropertyPathId predefinedTypePropertyId = ObjectInfo.PredefinedTypePropertyId(newObjectId.AsIfcObjectDefinitionEnum);

			ScopeFilter scopeFilter = new();

			foreach (var product in products)
			{
				// Products with no declaration are skipped without error.
				if (declarationTable.TryGet(product, out var id))
				{
					if (id != newObjectId)
					{
						declarationTableModifications.IncludeChange(product, newObjectId);

						// Remove Ifc{Product}Type relationship
						RemoveTypeRelations(declarationTable, relations, product, id, scopeFilter, relationTableModifications);
						// Remove string properties starting with Ifc{Product}TypeEnum as the new type may have or not have a predefined type.
						RemovePredefinedType(propertyTable, propertyTableModifications, product, predefinedTypePropertyId);

					}
					// This also runs when the id is unchanged, so reclassifying to the same class
					// still updates the predefined type.
					if (!predefinedTypePropertyId.IsNull && newPredefinedType.HasValue)
					{
						// Add or replace property ...TypeEnum.
						SetPredefinedType(propertyTable, product, propertyTableModifications, predefinedTypePropertyId, newPredefinedType);
					}
				}
			}
			// The three sets are applied only here, after the loop has read nothing but the
			// original table states.
			await model.ApplyModification(null, null, null, null, declarationTableModifications, relationTableModifications, propertyTableModifications);
		}
		/// <summary>
		/// Removes type relations of the product's id. e.g.: IfcDuctSegmentType
		/// </summary>
		private static void RemoveTypeRelations(DeclarationTableState declarationTable, RelationTableState relations, QGuid product, ObjectId id, ScopeFilter scopeFilter, RelationTableModifications relationTableModifications)
		{
			IfcObjectDefinitionEnum associatedType = ObjectInfo.AssociatedTypeObject(id.AsIfcObjectDefinitionEnum);
			// Only DefinesObjectToType links whose target is declared as the old class's
			// associated type are removed; other related types stay.
			var associatedTypeObjects = relations.GetRelatedToType(product, scopeFilter).Where(typeGuid => declarationTable.IsOfType(typeGuid, associatedType));
			foreach (var associatedTypeObject in associatedTypeObjects)
			{
				relationTableModifications.IncludeRemoval(new RelationKey(GuidRelationEnum.DefinesObjectToType, product, associatedTypeObject));
			}
		}
		/// <summary>
		/// Removes properties where the entity path starts with IfcProduct*TypeEnum.
		/// </summary>
		private static void RemovePredefinedType(PropertyTableState propertyTable, PropertyTableModifications propertyModifications, QGuid product, FullPropertyPathId predefinedTypePropertyId)
		{
			// The new class's path is excluded so that an existing value there is later changed
			// instead of being removed and then re-added.
			var paths = propertyTable.StringProperties.GetAllPaths(product).Where(fppId => fppId.AsEntityPropertyPathEnum.IsPredefinedTypeProperty() && predefinedTypePropertyId != fppId);
			foreach (FullPropertyPathId path in paths)
			{
				propertyModifications.StringDiffs.Add(product, path, ModificationEnum.Removal, StringProperty.NoValue);
			}
		}
		private static void SetPredefinedType(PropertyTableState propertyTable, QGuid product, PropertyTableModifications propertyModifications, FullPropertyPathId predefinedTypePropertyId, StringProperty predefinedType)
		{
			// replace or add
			if (propertyTable.StringProperties.TryGetValue(product, predefinedTypePropertyId, out var current))
			{
				// Equal values record no diff, so an unchanged predefined type leaves the property
				// table untouched.
				if (!current.Equals(predefinedType))
				{
					propertyModifications.StringDiffs.Add(product, predefinedTypePropertyId, ModificationEnum.Change, predefinedType);
				}
			}
			else
			{
				propertyModifications.StringDiffs.Add(product, predefinedTypePropertyId, ModificationEnum.Addition, predefinedType);
			}
		}
		/// <summary>
		/// Returns true if the property is in the range of {product}_TypeEnum. e.g.: IfcDuctSegmentTypeEnum or IfcStairTypeEnum.
		/// </summary>
		private static bool IsPredefinedTypeProperty(this EntityPropertyPathEnum prop)
		{
			// Relies on enum order: every member strictly between IfcAnnotationTypeEnum and
			// IfcZoneTypeEnum counts, and the two bounds themselves do not.
			return (EntityPropertyPathEnum.IfcAnnotationTypeEnum < prop && prop < EntityPropertyPathEnum.IfcZoneTypeEnum);
		}
	}
}
