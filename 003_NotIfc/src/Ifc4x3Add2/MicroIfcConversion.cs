/*
 * Turns entities of an IFC database into property-table modifications keyed by global id. Each
 * insert method reads optional attributes from one entity, resolves string ids through that
 * entity's database, and imports the results into the string, compact-string or double diff
 * collections of the shared `diff`. The more specific inserts first call a more general one and
 * then add their own attributes, so an element type passes through type object, type product and
 * element type in that order. The property-set inserts write one value per path to a whole list of
 * guids. `BuildPrecursors` builds the category map and the occurrence-to-type map from the same
 * database.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using Obtevia.Units;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using static NotIfc.MicroIfcTools;

namespace NotIfc.Ifc4x3Add2
{
	public static partial class MicroIfcConversion
	{
		/// <summary>
		/// Calls `InsertElement`, so the board gets the object name, description, object type and
		/// tag; `typeObject` and `unitTable` are only passed on.
		/// </summary>
		private static void CustomElectricDistributionBoard(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			InsertElement(diff, basis, typeObject, unitTable);
		}

		/// <summary>
		/// Calls `InsertElementType`, which runs the type-object, type-product and element-type
		/// steps in turn for the board type.
		/// </summary>
		private static void CustomElectricDistributionBoardType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			InsertElementType(diff, basis, typeObject, unitTable);
		}

		/// <summary>
		/// Imports twelve door lining measures for every guid in `guids`. Unlike the entity
		/// inserts, an absent value is not skipped: it is imported as `DoubleProperty.NoValue`, so
		/// each of the twelve paths gets an import call for the list whatever the source holds.
		/// Each present value is tagged with its measure type and with the unit table's default
		/// unit for that type. This code passes the number on without converting it.
		/// </summary>
		private static void InsertDoorLiningProperties(PropertyTableModifications diff, IList<QGuid> guids, IfcDoorLiningProperties source, UnitTable unitTable)
		{
			// The same variable is reassigned before each import, so each path must be set
			// directly above the call that uses it.
			FullPropertyPathId path;
			path = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_LiningDepth);
			// For example, a `LiningDepth` of 0.05 becomes a positive-length `DoubleProperty`
			// holding 0.05 in the default positive-length unit. A missing depth becomes `NoValue`.
			diff.DoubleDiffs.Import(guids, path, (source.LiningDepth.HasValue) ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.LiningDepth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);
			path = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_LiningThickness);
			// Thicknesses use the non-negative length type, depths use the positive type, and
			// offsets use the plain length type.
			diff.DoubleDiffs.Import(guids, path, (source.LiningThickness.HasValue) ? new DoubleProperty(DefinedTypeEnum.IfcNonNegativeLengthMeasure, source.LiningThickness.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNonNegativeLengthMeasure)) : DoubleProperty.NoValue);
			path = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_ThresholdDepth);
			diff.DoubleDiffs.Import(guids, path, (source.ThresholdDepth.HasValue) ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.ThresholdDepth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);
			path = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_ThresholdThickness);
			diff.DoubleDiffs.Import(guids, path, (source.ThresholdThickness.HasValue) ? new DoubleProperty(DefinedTypeEnum.IfcNonNegativeLengthMeasure, source.ThresholdThickness.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNonNegativeLengthMeasure)) : DoubleProperty.NoValue);
			path = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_TransomThickness);
			diff.DoubleDiffs.Import(guids, path, (source.TransomThickness.HasValue) ? new DoubleProperty(DefinedTypeEnum.IfcNonNegativeLengthMeasure, source.TransomThickness.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNonNegativeLengthMeasure)) : DoubleProperty.NoValue);
			path = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_TransomOffset);
			// Offsets are typed as `IfcLengthMeasure`, which is not restricted in sign like the
			// depth and thickness types used above.
			diff.DoubleDiffs.Import(guids, path, (source.TransomOffset.HasValue) ? new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, source.TransomOffset.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)) : DoubleProperty.NoValue);
			path = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_LiningOffset);
			diff.DoubleDiffs.Import(guids, path, (source.LiningOffset.HasValue) ? new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, source.LiningOffset.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)) : DoubleProperty.NoValue);
			path = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_ThresholdOffset);
			diff.DoubleDiffs.Import(guids, path, (source.ThresholdOffset.HasValue) ? new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, source.ThresholdOffset.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)) : DoubleProperty.NoValue);
			path = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_CasingThickness);
			diff.DoubleDiffs.Import(guids, path, (source.CasingThickness.HasValue) ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.CasingThickness.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);
			path = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_CasingDepth);
			diff.DoubleDiffs.Import(guids, path, (source.CasingDepth.HasValue) ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.CasingDepth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);
			path = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_LiningToPanelOffsetX);
			diff.DoubleDiffs.Import(guids, path, (source.LiningToPanelOffsetX.HasValue) ? new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, source.LiningToPanelOffsetX.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)) : DoubleProperty.NoValue);
			path = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_LiningToPanelOffsetY);
			diff.DoubleDiffs.Import(guids, path, (source.LiningToPanelOffsetY.HasValue) ? new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, source.LiningToPanelOffsetY.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)) : DoubleProperty.NoValue);
		}

		/// <summary>
		/// Imports panel depth and width as doubles and the operation and position enums as label
		/// strings for every guid. As with the lining properties, absent values are imported as
		/// `NoValue` rather than skipped.
		/// </summary>
		private static void InsertDoorPanelProperties(PropertyTableModifications diff, IList<QGuid> guids, IfcDoorPanelProperties source, UnitTable unitTable)
		{
			FullPropertyPathId path;
			path = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorPanelProperties_PanelDepth);
			diff.DoubleDiffs.Import(guids, path, (source.PanelDepth.HasValue) ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.PanelDepth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);
			path = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorPanelProperties_PanelOperation);
			// Mapping an absent value to the `NULL` member lets one comparison below cover both an
			// unset attribute and an explicit `NULL`.
			IfcDoorPanelOperationEnum operation = (source.PanelOperation.HasValue) ? source.PanelOperation.Value : IfcDoorPanelOperationEnum.NULL;
			// `ToString` on the enum gives the member's identifier, so the label holds that name
			// as text. `StringProperty.Create` is used here, whereas the entity inserts call the
			// constructor.
			diff.StringDiffs.Import(guids, path, (operation != IfcDoorPanelOperationEnum.NULL) ? StringProperty.Create(DefinedTypeEnum.IfcLabel, operation.ToString()) : StringProperty.NoValue);
			path = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorPanelProperties_PanelWidth);
			// Panel width is stored as a normalised ratio rather than a length, so it takes the
			// ratio measure's default unit.
			diff.DoubleDiffs.Import(guids, path, (source.PanelWidth.HasValue) ? new DoubleProperty(DefinedTypeEnum.IfcNormalisedRatioMeasure, source.PanelWidth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNormalisedRatioMeasure)) : DoubleProperty.NoValue);
			path = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorPanelProperties_PanelPosition);
			// The same `NULL` folding as the operation enum applies to the panel position.
			IfcDoorPanelPositionEnum position = (source.PanelPosition.HasValue) ? source.PanelPosition.Value : IfcDoorPanelPositionEnum.NULL;
			diff.StringDiffs.Import(guids, path, (position != IfcDoorPanelPositionEnum.NULL) ? StringProperty.Create(DefinedTypeEnum.IfcLabel, position.ToString()) : StringProperty.NoValue);
		}

		/// <summary>
		/// The category map must be built first, because `BuildInstanceToType` keeps only objects
		/// and types that have an entry in it. `CleanUpCategoryMap` runs last because it takes the
		/// finished occurrence-to-type map. The tuple holds the occurrence-to-type map first and
		/// the category map second.
		/// </summary>
		public static (Dictionary<QGuid, QGuid>, Dictionary<QGuid, FullCategoryInfo>) BuildPrecursors(IfcDatabase db)
		{
			Dictionary<QGuid, FullCategoryInfo> categoryMap = BuildCategoryMap(db);
			Dictionary<QGuid, QGuid> result = BuildInstanceToType(db, categoryMap);
			CleanUpCategoryMap(result, categoryMap);
			return (result, categoryMap);
		}

		/// <summary>
		/// Visits every object definition in the database and records its full category info under
		/// its global id. Definitions whose info `IsNull` get no entry, so later lookups treat them
		/// as absent.
		/// </summary>
		private static Dictionary<QGuid, FullCategoryInfo> BuildCategoryMap(IfcDatabase db)
		{
			Dictionary<QGuid, FullCategoryInfo> categoryMap = new Dictionary<QGuid, FullCategoryInfo>();
			// The cast assumes that the query for `IfcObjectDefinition` returns only instances of
			// that class.
			foreach (IfcObjectDefinition definition in db.GetAllEntitiesOfType(IfcClassId.IfcObjectDefinition).Select((IfcBase x) => (IfcObjectDefinition)x))
			{
				QGuid globalId = definition.GlobalId;
				FullCategoryInfo fullCategoryInfo = GetFullCategoryInfo(definition);
				if (!fullCategoryInfo.IsNull)
				{
					// `Dictionary.Add` throws `ArgumentException` if two definitions share a
					// global id.
					categoryMap.Add(globalId, fullCategoryInfo);
				}
			}
			return categoryMap;
		}

		/// <summary>
		/// Maps each occurrence's global id to the global id of the type assigned to it by an
		/// `IfcRelDefinesByType`. Only occurrences and types that both appear in the category map
		/// are kept.
		/// </summary>
		private static Dictionary<QGuid, QGuid> BuildInstanceToType(IfcDatabase db, Dictionary<QGuid, FullCategoryInfo> categoryMap)
		{
			Dictionary<QGuid, QGuid> instanceToType = new Dictionary<QGuid, QGuid>();
			foreach (IfcRelDefinesByType relation in db.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByType).Select((IfcBase x) => (IfcRelDefinesByType)x))
			{
				var (relatingType, relatedObjects) = (relation.RelatingType, relation.RelatedObjects);
				// Skips the whole relation in any of these cases: the relating type is unset or
				// null, the related list is unset, null or empty, the referenced object is not an
				// `IfcTypeObject`, or the type has no category entry.
				if (relatingType.Data != DataEntry.Value || relatingType.Value.IsNull || relatedObjects.Data != DataEntry.Value || relatedObjects.Value == null || relatedObjects.Value.Count == 0 || !(db.GetObject(relatingType.Value) is IfcTypeObject ifcTypeObject) || !categoryMap.ContainsKey(ifcTypeObject.GlobalId))
				{
					continue;
				}
				foreach (IfcId relatedId in relatedObjects.Value)
				{
					// Each related id must be non-null, resolve to an `IfcObject`, and have a
					// category entry; any other id is passed over silently.
					if (!relatedId.IsNull && db.GetObject(relatedId) is IfcObject ifcObject && categoryMap.ContainsKey(ifcObject.GlobalId))
					{
						// The first type seen for an occurrence wins. For example, if occurrence O
						// appears in one relation with type T1 and later in another with T2, the
						// map keeps O→T1 and an error naming T1, T2 and O is reported.
						if (!instanceToType.TryGetValue(ifcObject.GlobalId, out var existingType))
						{
							instanceToType.Add(ifcObject.GlobalId, ifcTypeObject.GlobalId);
						}
						else
						{
							// The error is reported through `Messages.Handle`, and the loop goes
							// on with the next related id without changing the map.
							Messages.Handle(Messages.Type.Error, "Multiple IfcTypeObject " + existingType.IfcGuid + " and " + ifcTypeObject.GlobalId.IfcGuid + " associated with " + ifcObject.GlobalId.IfcGuid + ".");
						}
					}
				}
			}
			return instanceToType;
		}

		/// <summary>
		/// Does nothing. It has the same parameters as the insert methods.
		/// </summary>
		private static void Void(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
		}

		/// <summary>
		/// Casts `basis` to `IfcObject`, so any other kind of definition throws
		/// `InvalidCastException`. The name goes to the compact-string diffs through
		/// `CompactStringProperty.Decompose`. The description goes in as `IfcText` and the object
		/// type as `IfcLabel`. An attribute that is unset is simply not imported.
		/// </summary>
		private static void InsertObject(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			IfcObject ifcObject = (IfcObject)basis;
			// Both checks are needed, because an attribute can be missing or can hold a null
			// string id. Either case yields null and no import.
			string name = ((!ifcObject.Name.HasValue || ifcObject.Name.Value.IsNull) ? null : ifcObject.Database.GetString(ifcObject.Name.Value));
			if (name != null)
			{
				diff.CompactStringDiffs.Import(ifcObject.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Object_Name), CompactStringProperty.Decompose(name));
			}
			string description = ((!ifcObject.Description.HasValue || ifcObject.Description.Value.IsNull) ? null : ifcObject.Database.GetString(ifcObject.Description.Value));
			if (description != null)
			{
				diff.StringDiffs.Import(ifcObject.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Object_Description), new StringProperty(DefinedTypeEnum.IfcText, description));
			}
			string objectType = ((!ifcObject.ObjectType.HasValue || ifcObject.ObjectType.Value.IsNull) ? null : ifcObject.Database.GetString(ifcObject.ObjectType.Value));
			if (objectType != null)
			{
				diff.StringDiffs.Import(ifcObject.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Object_ObjectType), new StringProperty(DefinedTypeEnum.IfcLabel, objectType));
			}
		}

		/// <summary>
		/// Runs the `IfcObject` imports first, then adds the tag. This requires `basis` to be an
		/// `IfcElement`, or the cast throws.
		/// </summary>
		private static void InsertElement(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			InsertObject(diff, basis, typeObject, unitTable);
			IfcElement ifcElement = (IfcElement)basis;
			string tag = ((!ifcElement.Tag.HasValue || ifcElement.Tag.Value.IsNull) ? null : ifcElement.Database.GetString(ifcElement.Tag.Value));
			if (tag != null)
			{
				// The tag goes through `Decompose` into the compact-string diffs, like the name,
				// rather than into the plain string diffs.
				diff.CompactStringDiffs.Import(ifcElement.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Element_Tag), CompactStringProperty.Decompose(tag));
			}
		}

		/// <summary>
		/// Writes name and description to the same paths that `InsertObject` uses.
		/// `ApplicableOccurrence` is added as `IfcIdentifier` under its own path. `basis` must be
		/// an `IfcTypeObject`.
		/// </summary>
		private static void InsertTypeObject(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			IfcTypeObject ifcTypeObject = (IfcTypeObject)basis;
			string name = ((!ifcTypeObject.Name.HasValue || ifcTypeObject.Name.Value.IsNull) ? null : ifcTypeObject.Database.GetString(ifcTypeObject.Name.Value));
			if (name != null)
			{
				diff.CompactStringDiffs.Import(ifcTypeObject.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Object_Name), CompactStringProperty.Decompose(name));
			}
			string description = ((!ifcTypeObject.Description.HasValue || ifcTypeObject.Description.Value.IsNull) ? null : ifcTypeObject.Database.GetString(ifcTypeObject.Description.Value));
			if (description != null)
			{
				diff.StringDiffs.Import(ifcTypeObject.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Object_Description), new StringProperty(DefinedTypeEnum.IfcText, description));
			}
			string applicableOccurrence = ((!ifcTypeObject.ApplicableOccurrence.HasValue || ifcTypeObject.ApplicableOccurrence.Value.IsNull) ? null : ifcTypeObject.Database.GetString(ifcTypeObject.ApplicableOccurrence.Value));
			if (applicableOccurrence != null)
			{
				diff.StringDiffs.Import(ifcTypeObject.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Object_ApplicableOccurrence), new StringProperty(DefinedTypeEnum.IfcIdentifier, applicableOccurrence));
			}
		}

		/// <summary>
		/// Adds the type's tag after the type-object attributes. It uses the same `Element_Tag`
		/// path that occurrences use.
		/// </summary>
		private static void InsertTypeProduct(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			InsertTypeObject(diff, basis, typeObject, unitTable);
			IfcTypeProduct ifcTypeProduct = (IfcTypeProduct)basis;
			string tag = ((!ifcTypeProduct.Tag.HasValue || ifcTypeProduct.Tag.Value.IsNull) ? null : ifcTypeProduct.Database.GetString(ifcTypeProduct.Tag.Value));
			if (tag != null)
			{
				diff.CompactStringDiffs.Import(ifcTypeProduct.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Element_Tag), CompactStringProperty.Decompose(tag));
			}
		}

		/// <summary>
		/// Runs the full type chain and then adds the `ElementType` string as an `IfcLabel`.
		/// `basis` must be an `IfcElementType`.
		/// </summary>
		private static void InsertElementType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			InsertTypeProduct(diff, basis, typeObject, unitTable);
			IfcElementType ifcElementType = (IfcElementType)basis;
			string elementType = ((!ifcElementType.ElementType.HasValue || ifcElementType.ElementType.Value.IsNull) ? null : ifcElementType.Database.GetString(ifcElementType.ElementType.Value));
			if (elementType != null)
			{
				diff.StringDiffs.Import(ifcElementType.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ElementType_ElementType), new StringProperty(DefinedTypeEnum.IfcLabel, elementType));
			}
		}

		/// <summary>
		/// Writes name, description and object type here itself, with the same property types as
		/// `InsertObject`. It then adds `LongName` and `Phase` as labels under the context paths.
		/// </summary>
		private static void InsertProject(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			IfcProject ifcProject = (IfcProject)basis;
			string name = ((!ifcProject.Name.HasValue || ifcProject.Name.Value.IsNull) ? null : ifcProject.Database.GetString(ifcProject.Name.Value));
			if (name != null)
			{
				diff.CompactStringDiffs.Import(ifcProject.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Object_Name), CompactStringProperty.Decompose(name));
			}
			string description = ((!ifcProject.Description.HasValue || ifcProject.Description.Value.IsNull) ? null : ifcProject.Database.GetString(ifcProject.Description.Value));
			if (description != null)
			{
				diff.StringDiffs.Import(ifcProject.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Object_Description), new StringProperty(DefinedTypeEnum.IfcText, description));
			}
			string objectType = ((!ifcProject.ObjectType.HasValue || ifcProject.ObjectType.Value.IsNull) ? null : ifcProject.Database.GetString(ifcProject.ObjectType.Value));
			if (objectType != null)
			{
				diff.StringDiffs.Import(ifcProject.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Object_ObjectType), new StringProperty(DefinedTypeEnum.IfcLabel, objectType));
			}
			// `LongName` and `Phase` use `Context_` paths, which `InsertProjectLibrary` also
			// fills.
			string longName = ((!ifcProject.LongName.HasValue || ifcProject.LongName.Value.IsNull) ? null : ifcProject.Database.GetString(ifcProject.LongName.Value));
			if (longName != null)
			{
				diff.StringDiffs.Import(ifcProject.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Context_LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
			}
			string phase = ((!ifcProject.Phase.HasValue || ifcProject.Phase.Value.IsNull) ? null : ifcProject.Database.GetString(ifcProject.Phase.Value));
			if (phase != null)
			{
				diff.StringDiffs.Import(ifcProject.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Context_Phase), new StringProperty(DefinedTypeEnum.IfcLabel, phase));
			}
		}

		/// <summary>
		/// Has the same five attributes and target paths as `InsertProject`, but casts to
		/// `IfcProjectLibrary`.
		/// </summary>
		private static void InsertProjectLibrary(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			IfcProjectLibrary ifcProjectLibrary = (IfcProjectLibrary)basis;
			string name = ((!ifcProjectLibrary.Name.HasValue || ifcProjectLibrary.Name.Value.IsNull) ? null : ifcProjectLibrary.Database.GetString(ifcProjectLibrary.Name.Value));
			if (name != null)
			{
				diff.CompactStringDiffs.Import(ifcProjectLibrary.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Object_Name), CompactStringProperty.Decompose(name));
			}
			string description = ((!ifcProjectLibrary.Description.HasValue || ifcProjectLibrary.Description.Value.IsNull) ? null : ifcProjectLibrary.Database.GetString(ifcProjectLibrary.Description.Value));
			if (description != null)
			{
				diff.StringDiffs.Import(ifcProjectLibrary.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Object_Description), new StringProperty(DefinedTypeEnum.IfcText, description));
			}
			string objectType = ((!ifcProjectLibrary.ObjectType.HasValue || ifcProjectLibrary.ObjectType.Value.IsNull) ? null : ifcProjectLibrary.Database.GetString(ifcProjectLibrary.ObjectType.Value));
			if (objectType != null)
			{
				diff.StringDiffs.Import(ifcProjectLibrary.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Object_ObjectType), new StringProperty(DefinedTypeEnum.IfcLabel, objectType));
			}
			string longName = ((!ifcProjectLibrary.LongName.HasValue || ifcProjectLibrary.LongName.Value.IsNull) ? null : ifcProjectLibrary.Database.GetString(ifcProjectLibrary.LongName.Value));
			if (longName != null)
			{
				diff.StringDiffs.Import(ifcProjectLibrary.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Context_LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
			}
			string phase = ((!ifcProjectLibrary.Phase.HasValue || ifcProjectLibrary.Phase.Value.IsNull) ? null : ifcProjectLibrary.Database.GetString(ifcProjectLibrary.Phase.Value));
			if (phase != null)
			{
				diff.StringDiffs.Import(ifcProjectLibrary.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Context_Phase), new StringProperty(DefinedTypeEnum.IfcLabel, phase));
			}
		}

		/// <summary>
		/// Runs the `IfcObject` imports, then adds `LongName` as a label under `Context_LongName`.
		/// The built-system and distribution-system inserts below do the same.
		/// </summary>
		private static void InsertBuildingSystem(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			InsertObject(diff, basis, typeObject, unitTable);
			IfcBuildingSystem ifcBuildingSystem = (IfcBuildingSystem)basis;
			string longName = ((!ifcBuildingSystem.LongName.HasValue || ifcBuildingSystem.LongName.Value.IsNull) ? null : ifcBuildingSystem.Database.GetString(ifcBuildingSystem.LongName.Value));
			if (longName != null)
			{
				diff.StringDiffs.Import(ifcBuildingSystem.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Context_LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
			}
		}

		/// <summary>
		/// Same steps as the building system, with a cast to `IfcBuiltSystem`.
		/// </summary>
		private static void InsertBuiltSystem(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			InsertObject(diff, basis, typeObject, unitTable);
			IfcBuiltSystem ifcBuiltSystem = (IfcBuiltSystem)basis;
			string longName = ((!ifcBuiltSystem.LongName.HasValue || ifcBuiltSystem.LongName.Value.IsNull) ? null : ifcBuiltSystem.Database.GetString(ifcBuiltSystem.LongName.Value));
			if (longName != null)
			{
				diff.StringDiffs.Import(ifcBuiltSystem.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Context_LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
			}
		}

		/// <summary>
		/// Same steps again, with a cast to `IfcDistributionSystem`. An unset long name leaves only
		/// the object attributes written.
		/// </summary>
		private static void InsertDistributionSystem(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			InsertObject(diff, basis, typeObject, unitTable);
			IfcDistributionSystem ifcDistributionSystem = (IfcDistributionSystem)basis;
			string longName = ((!ifcDistributionSystem.LongName.HasValue || ifcDistributionSystem.LongName.Value.IsNull) ? null : ifcDistributionSystem.Database.GetString(ifcDistributionSystem.LongName.Value));
			if (longName != null)
			{
				diff.StringDiffs.Import(ifcDistributionSystem.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Context_LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
			}
		}
	}
}
