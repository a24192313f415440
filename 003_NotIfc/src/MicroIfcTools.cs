/*
 * Maps non-standard property entries onto standard paths and builds a tree of every object under
 * the single project. TryPatchSingleValue picks a patch by property and set name. For the tree,
 * FindPlacementParent chooses one parent per object from its relations, BuildPlacementDictionary
 * gathers those choices for all object definitions and falls back to the project where none is
 * usable, and BuildSpatialStructureTree walks the result breadth first from the project. The tree
 * is marked invalid when the walk reaches a different number of objects than the dictionary holds.
 */
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Units;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc
{
	public static partial class MicroIfcTools
	{
		/// <summary>
		/// A path is returned only when a patch applies; null sends FindPath on to a custom path.
		/// LoadBearing and IsExternal are tried for any set, the other patches only for the named
		/// sets.
		/// </summary>
		public static FullPropertyPathId? TryPatchSingleValue(string psetName, string propName, IValue value, ref IProperty property)
		{
			if (propName == "LoadBearing")
			{
				return Patching.TryPatchLoadBearing(psetName, propName, value, ref property);
			}
			if (propName == "IsExternal")
			{
				return Patching.TryPatchIsExternal(psetName, propName, value, ref property);
			}
			if (psetName == "Pset_StairCommon" && propName == "NumberOfTreads")
			{
				return Patching.TryPatchInteger(PsetPropertyPathEnum.Pset_StairCommon_NumberOfTreads, propName, value, ref property);
			}
			if (psetName == "Pset_Draughting")
			{
				// These entries keep the property as it is: a null or integer value claims the
				// standard path, any other kind returns null.
				return propName switch
				{
					"Blue" => (value != null && !(value is IInteger)) ? null : new FullPropertyPathId(PsetPropertyPathEnum.Pset_Draughting_Blue), 
					"Green" => (value != null && !(value is IInteger)) ? null : new FullPropertyPathId(PsetPropertyPathEnum.Pset_Draughting_Green), 
					"Red" => (value != null && !(value is IInteger)) ? null : new FullPropertyPathId(PsetPropertyPathEnum.Pset_Draughting_Red), 
					_ => null, 
				};
			}
			if (psetName == "Pset_ConcreteElementQuantityGeneral")
			{
				// Same rule for text values; a null value also claims the path.
				return propName switch
				{
					"AccessoryDescription" => (value != null && !(value is IString)) ? null : new FullPropertyPathId(PsetPropertyPathEnum.Pset_ConcreteElementQuantityGeneral_AccessoryDescription), 
					"AccessoryGroupCode" => (value != null && !(value is IString)) ? null : new FullPropertyPathId(PsetPropertyPathEnum.Pset_ConcreteElementQuantityGeneral_AccessoryGroupCode), 
					"AccessoryMaterial" => (value != null && !(value is IString)) ? null : new FullPropertyPathId(PsetPropertyPathEnum.Pset_ConcreteElementQuantityGeneral_AccessoryMaterial), 
					"AccessorySize" => (value != null && !(value is IString)) ? null : new FullPropertyPathId(PsetPropertyPathEnum.Pset_ConcreteElementQuantityGeneral_AccessorySize), 
					"AccessoryType" => (value != null && !(value is IString)) ? null : new FullPropertyPathId(PsetPropertyPathEnum.Pset_ConcreteElementQuantityGeneral_AccessoryType), 
					"RebarSteelGrade" => (value != null && !(value is IString)) ? null : new FullPropertyPathId(PsetPropertyPathEnum.Pset_ConcreteElementQuantityGeneral_RebarSteelGrade), 
					_ => null, 
				};
			}
			if (psetName == "Pset_ProvisionForVoid" && propName == "Shape" && (value == null || value is IString))
			{
				return new FullPropertyPathId(PsetPropertyPathEnum.Pset_ProvisionForVoid_Shape);
			}
			if (psetName == "Pset_PipeFittingTypeCommon")
			{
				// Pressure and temperature ranges become bounded properties and the diameters and
				// end style become lists, so the property kind changes here.
				return propName switch
				{
					"PressureRange" => Patching.TryPatchSingleToBounded(PsetPropertyPathEnum.Pset_PipeFittingTypeCommon_PressureRange, propName, value, ref property), 
					"TemperatureRange" => Patching.TryPatchSingleToBounded(PsetPropertyPathEnum.Pset_PipeFittingTypeCommon_TemperatureRange, propName, value, ref property), 
					"NominalDiameter" => Patching.TryPatchSingleToList(PsetPropertyPathEnum.Pset_PipeFittingTypeCommon_NominalDiameter, propName, value, ref property), 
					"InnerDiameter" => Patching.TryPatchSingleToList(PsetPropertyPathEnum.Pset_PipeFittingTypeCommon_InnerDiameter, propName, value, ref property), 
					"OuterDiameter" => Patching.TryPatchSingleToList(PsetPropertyPathEnum.Pset_PipeFittingTypeCommon_OuterDiameter, propName, value, ref property), 
					"EndStyleTreatment" => Patching.TryPatchSingleToList(PsetPropertyPathEnum.Pset_PipeFittingTypeCommon_EndStyleTreatment, propName, value, ref property), 
					_ => null, 
				};
			}
			return null;
		}

		/// <summary>
		/// Returns how many relations of the given kind start at guid and sets friend to the first
		/// one's target, or to the default guid when there is none.
		/// </summary>
		private static int FindFriends(QGuid guid, GuidRelationEnum relation, RelationTableState relations, out QGuid friend)
		{
			QGuid[] array = (from pair in relations.GetEnumerator(guid)
							 where pair.Item2 == relation
							 select pair.Item1).ToArray();
			if (array.Length == 0)
			{
				friend = default(QGuid);
			}
			else
			{
				friend = array[0];
			}
			return array.Length;
		}

		private static (GuidRelationEnum, QGuid)? FindPlacementParent(QGuid guid, ObjectId objectId, RelationTableState relations)
		{
			// Candidate relations are tried in a fixed order and the first kind found wins; if
			// that kind occurs more than once, a warning is logged and the first target is used.
			if (objectId.IsOfType(IfcObjectDefinitionEnum.IfcElement))
			{
				if (objectId.IsOfType(IfcObjectDefinitionEnum.IfcFeatureElement))
				{
					if (objectId.AsIfcObjectDefinitionEnum == IfcObjectDefinitionEnum.IfcVoidingFeature || objectId.IsOfType(IfcObjectDefinitionEnum.IfcOpeningElement))
					{
						int num = FindFriends(guid, GuidRelationEnum.VoidsSubtractionToElement, relations, out var friend);
						if (num > 1)
						{
							Messages.Handle(Messages.Type.Warning, $"{objectId.AsIfcObjectDefinitionEnum} {guid.IfcGuid} voids {num} elements.");
						}
						if (num >= 1)
						{
							return (GuidRelationEnum.VoidsSubtractionToElement, friend);
						}
						return null;
					}
					// Among feature elements only voiding features and openings are handled; any other feature
					// element stops the import with an exception.
					throw new NotImplementedException($"{objectId.AsIfcObjectDefinitionEnum} {guid.IfcGuid} is not supported.");
				}
				// For other elements the order is filling an opening, containment in a spatial
				// structure, aggregation, then nesting, so an element that fills an opening is
				// placed under the opening even when it also has a container.
				int num2 = FindFriends(guid, GuidRelationEnum.FillsElementToOpening, relations, out var friend2);
				if (num2 > 1)
				{
					Messages.Handle(Messages.Type.Warning, $"{objectId.AsIfcObjectDefinitionEnum} {guid.IfcGuid} fills {num2} openings.");
				}
				if (num2 >= 1)
				{
					return (GuidRelationEnum.FillsElementToOpening, friend2);
				}
				num2 = FindFriends(guid, GuidRelationEnum.ProductToSpatialStructure, relations, out var friend3);
				if (num2 > 1)
				{
					Messages.Handle(Messages.Type.Warning, $"{objectId.AsIfcObjectDefinitionEnum} {guid.IfcGuid} is contained in {num2} spatial structures.");
				}
				if (num2 >= 1)
				{
					return (GuidRelationEnum.ProductToSpatialStructure, friend3);
				}
				num2 = FindFriends(guid, GuidRelationEnum.AggregatesPartToWhole, relations, out var friend4);
				if (num2 > 1)
				{
					Messages.Handle(Messages.Type.Warning, $"{objectId.AsIfcObjectDefinitionEnum} {guid.IfcGuid} is aggregated in {num2} parents.");
				}
				if (num2 >= 1)
				{
					return (GuidRelationEnum.AggregatesPartToWhole, friend4);
				}
				num2 = FindFriends(guid, GuidRelationEnum.NestsPartToWhole, relations, out var friend5);
				if (num2 > 1)
				{
					Messages.Handle(Messages.Type.Warning, $"{objectId.AsIfcObjectDefinitionEnum} {guid.IfcGuid} is nested in {num2} parents.");
				}
				if (num2 >= 1)
				{
					return (GuidRelationEnum.NestsPartToWhole, friend5);
				}
				return null;
			}
			// Groups use a group relation first, then nesting.
			if (objectId.IsOfType(IfcObjectDefinitionEnum.IfcGroup))
			{
				int num3 = FindFriends(guid, GuidRelationEnum.GroupToObjectDef, relations, out var friend6);
				if (num3 > 1)
				{
					Messages.Handle(Messages.Type.Warning, $"{objectId.AsIfcObjectDefinitionEnum} {guid.IfcGuid} is connected to {num3} elements.");
				}
				if (num3 >= 1)
				{
					return (GuidRelationEnum.GroupToObjectDef, friend6);
				}
				num3 = FindFriends(guid, GuidRelationEnum.NestsPartToWhole, relations, out var friend7);
				if (num3 > 1)
				{
					Messages.Handle(Messages.Type.Warning, $"{objectId.AsIfcObjectDefinitionEnum} {guid.IfcGuid} is nested in {num3} elements.");
				}
				if (num3 >= 1)
				{
					return (GuidRelationEnum.NestsPartToWhole, friend7);
				}
				return null;
			}
			// Spatial elements are placed only through aggregation.
			if (objectId.IsOfType(IfcObjectDefinitionEnum.IfcSpatialElement))
			{
				int num4 = FindFriends(guid, GuidRelationEnum.AggregatesPartToWhole, relations, out var friend8);
				if (num4 > 1)
				{
					Messages.Handle(Messages.Type.Warning, $"{objectId.AsIfcObjectDefinitionEnum} {guid.IfcGuid} is aggregated in {num4} parents.");
				}
				if (num4 >= 1)
				{
					return (GuidRelationEnum.AggregatesPartToWhole, friend8);
				}
				return null;
			}
			// Any object that is not an element, group or spatial element throws, which ends the
			// whole placement build.
			throw new NotImplementedException(objectId.AsIfcObjectDefinitionEnum.ToString());
		}

		private static (QGuid, Dictionary<QGuid, (GuidRelationEnum relation, QGuid parent)>, int) BuildPlacementDictionary(DeclarationTableState declarations, RelationTableState relations)
		{
			Dictionary<QGuid, (GuidRelationEnum, QGuid)> dictionary = new Dictionary<QGuid, (GuidRelationEnum, QGuid)>();
			// Exactly one project is required; zero or several give a default guid and a null
			// dictionary, which BuildSpatialStructureTree turns into an empty tree.
			QGuid[] array = declarations.Get(new ObjectId(IfcObjectDefinitionEnum.IfcProject)).ToArray();
			if (array.Length != 1)
			{
				Messages.Handle(Messages.Type.Warning, "Formal Propositions: There shall be at most one project within the exchange context. This is enforced by the global rule IfcSingleProjectInstance.");
				return (default(QGuid), null, 0);
			}
			QGuid item = array[0];
			int num = 0;
			ObjectId objectId = default(ObjectId);
			ObjectId objectId2 = default(ObjectId);
			// Every object definition gets one entry: its chosen parent, or the project with a
			// Null relation when no parent is found or the parent is not an object definition. num
			// counts the entries for the check at the end of the tree build.
			foreach (QGuid item2 in declarations.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcObjectDefinition, null))
			{
				declarations.TryGet(item2, out objectId);
				(GuidRelationEnum, QGuid)? tuple = FindPlacementParent(item2, objectId, relations);
				if (tuple.HasValue)
				{
					declarations.TryGet(tuple.Value.Item2, out objectId2);
					if (objectId2 != new ObjectId(IfcObjectDefinitionEnum.IfcProject) && !objectId2.IsOfType(IfcObjectDefinitionEnum.IfcObjectDefinition))
					{
						Messages.Handle(Messages.Type.Error, $"Parent {objectId2.AsIfcObjectDefinitionEnum} {tuple.Value.Item2.IfcGuid} of {objectId.AsIfcObjectDefinitionEnum} {item2.IfcGuid} is not an IfcProject of IfcProduct : placing it directly under IfcProject {item}.");
						dictionary.Add(item2, (GuidRelationEnum.Null, item));
					}
					else
					{
						dictionary.Add(item2, tuple.Value);
					}
				}
				else
				{
					Messages.Handle(Messages.Type.Error, $"Could not find parent for {objectId.AsIfcObjectDefinitionEnum} {item2} : placing it directly under IfcProject {item}.");
					dictionary.Add(item2, (GuidRelationEnum.Null, item));
				}
				num++;
			}
			return (item, dictionary, num);
		}

		public static SpatialStructureTree BuildSpatialStructureTree(DeclarationTableState declarations, RelationTableState relations)
		{
			var (guid, dictionary, num) = BuildPlacementDictionary(declarations, relations);
			if (!guid.IsValid)
			{
				return new SpatialStructureTree(null);
			}
			SpatialStructureNode spatialStructureNode = new SpatialStructureNode(guid, new ObjectId(IfcObjectDefinitionEnum.IfcProject));
			SpatialStructureTree spatialStructureTree = new SpatialStructureTree(spatialStructureNode);
			// Groups the entries by parent; each relation is converted with GetMatching, while
			// Null stays Null.
			Dictionary<QGuid, (QGuid, GuidRelationEnum)[]> dictionary2 = (from kvp in dictionary
																		  select (kvp.Key, kvp.Value.parent, kvp.Value.relation) into tuple
																		  group tuple by tuple.parent).ToDictionary((IGrouping<QGuid, (QGuid, QGuid, GuidRelationEnum)> grp) => grp.Key, delegate (IGrouping<QGuid, (QGuid, QGuid, GuidRelationEnum)> grp)
																		  {
																			  return grp.Select(((QGuid child, QGuid parent, GuidRelationEnum relation) tuple) => (tuple.child, (tuple.relation == GuidRelationEnum.Null) ? GuidRelationEnum.Null : tuple.relation.GetMatching())).ToArray();
																		  });
			// list is both queue and visit record: the loop runs while children are appended, so
			// each level is handled after the one above. Objects whose parents are never reached,
			// as in a cycle, are left out.
			List<QGuid> list = new List<QGuid>(dictionary.Count + 1) { spatialStructureNode.Guid };
			for (int i = 0; i < list.Count; i++)
			{
				QGuid key = list[i];
				if (!dictionary2.TryGetValue(key, out var value))
				{
					continue;
				}
				(QGuid, GuidRelationEnum)[] array = value;
				for (int j = 0; j < array.Length; j++)
				{
					var (guid2, relation) = array[j];
					declarations.TryGet(guid2, out var objectId);
					spatialStructureTree.Insert(key, relation, new SpatialStructureNode(guid2, objectId));
					list.Add(guid2);
				}
			}
			// The project plus every entry should be in the tree, so 10 entries need 11 nodes; a
			// mismatch logs a warning and marks the tree invalid without removing any node.
			if (num + 1 != spatialStructureTree.GuidToNode.Count)
			{
				Messages.Handle(Messages.Type.Warning, $"Tree contains {spatialStructureTree.GuidToNode.Count - 1} products but {num} are expected...");
				spatialStructureTree.Valid = false;
			}
			return spatialStructureTree;
		}

		public struct UserInfo
		{
			public readonly string FamilyName;
			public readonly string GivenName;
			public readonly string EmailAddress;
			public readonly string Organization;
			public readonly int CreationDate;

			/// <summary>
			/// The constructor takes organization before email address, unlike the field order.
			/// </summary>
			public UserInfo(string familyName, string givenName, string organization, string emailAddress, int creationDate)
			{
				FamilyName = familyName;
				GivenName = givenName;
				Organization = organization;
				EmailAddress = emailAddress;
				CreationDate = creationDate;
			}
		}
	}
}
