/*
 * Builds a MicroIfc property table and relation table from an IFC database, covering only objects
 * whose GUID is in categoryMap. For properties, the code collects each object's property set
 * definitions and passes them with instanceToType to AddTypePsetsToInstance. Regroup then keeps
 * one property per object for each pset and property name, and one predefined definition per
 * object for each pset name and class. The survivors, the predefined types and the entity
 * attributes are all written into one PropertyTableModifications. For relations, the code scans
 * each supported IFC relationship class and imports a RelationKey when both ends are categorised.
 * Each public Generate...State method builds its modifications first, then applies them to a new
 * state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc;
using NotIfc.Ifc4;
using NotIfc2.NotIfc.IfcCommon;
using Obtevia;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Units;

namespace NotIfc.Ifc4 {
	public static partial class MicroIfcConversion {
		// Regroup by property name, and extract one per pset type
		static void Regroup(
			IfcDatabase db,
			Dictionary<QGuid, List<(string, IfcPropertySetDefinition, bool)>> psets,
			out Dictionary<(string, string, IfcId), (IfcProperty, List<QGuid>)> properties,
			out Dictionary<IfcId, (string, IfcPropertySetDefinition, List<QGuid>)> predefined) {
			// Keyed by pset name, property name and the property's own IfcId, so objects that end
			// up with the same property instance share one entry and one GUID list.
			properties = new Dictionary<(string, string, IfcId), (IfcProperty, List<QGuid>)>();
			// Keyed by the IfcId of the chosen definition, so objects that keep the same
			// predefined definition collect into one GUID list.
			predefined = new Dictionary<IfcId, (string, IfcPropertySetDefinition, List<QGuid>)>();
			foreach (KeyValuePair<QGuid, List<(string, IfcPropertySetDefinition, bool)>> kvp in psets) {
				QGuid guid = kvp.Key;
				// A group is every definition this object has under one pset name with one
				// concrete class. IfcPropertySet groups are merged property by property, while
				// other classes reduce to a single kept definition.
				foreach (var psetGroup in kvp.Value.GroupBy(x => (x.Item1, x.Item2.ClassId()))) {
					var (psetName, classId) = psetGroup.Key;
					if (classId == IfcClassId.IfcPropertySet) {
						Dictionary<(string, string), (IfcProperty, bool)> keep = new Dictionary<(string, string), (IfcProperty, bool)>();
						// The OrderBy is stable and sorts direct entries (Item3 true) ahead of
						// indirect ones, so for each key a direct property is seen before any
						// indirect one.
						foreach ((IfcPropertySet pset, bool direct) in psetGroup.Select(x => ((IfcPropertySet)x.Item2, x.Item3)).OrderBy(x => x.Item2 ? 0 : 1)) {
							// A property set whose HasProperties is absent or null adds nothing.
							if (pset.HasProperties.HasValue && pset.HasProperties.Value != null) {
								foreach (IfcId propId in pset.HasProperties.Value) {
									// Null ids and ids that do not resolve to an IfcProperty are
									// skipped. Properties with a null or empty name are skipped
									// just below.
									if (!propId.IsNull && db.GetObject(propId) is IfcProperty prop) {
										string propName = prop.PropertyName;
										if (!string.IsNullOrEmpty(propName)) {
											(string, string) key = (psetName, propName);
											if (keep.TryGetValue(key, out var o)) {
												if (o.Item2 == direct) {
													// Both are direct or indirect
													if (o.Item1.IfcId != prop.IfcId) {
														// Pick id that comes first in IFC file order
														IfcProperty p1, p2;
														// The lower Id wins. For example, if #120 is kept
														// and #85 arrives with the same direct flag, #85
														// replaces it. If the two differ in content, the
														// warning lists #85 as kept and #120 as discarded.
														if (o.Item1.IfcId.Id < prop.IfcId.Id) {
															p1 = o.Item1;
															p2 = prop;
														} else {
															p1 = prop;
															p2 = o.Item1;
														}
														keep[key] = (p1, direct);
														// Duplicates with equal content are collapsed
														// silently, with no message.
														if (!p1.ContentEquals(p2)) {
															string directStr = direct ? "directly" : "indirectly";
															Messages.Handle(Messages.Type.Warning, $"Multiple properties {psetName}, {propName} {directStr} associated with {guid.IfcGuid}");
															Messages.Handle(Messages.Type.Info, "        Keeping " + p1.ToIfcString());
															Messages.Handle(Messages.Type.Info, "        Discarding " + p2.ToIfcString());
														}
													}
												} else if (direct) {
													// Prefer directly associated property
													keep[key] = (prop, direct);
												}
											} else {
												keep.Add(key, (prop, direct));
											}
										}
									}
								}
							}
						}
						// Each surviving property gets this object's GUID added under its (pset,
						// name, id) key, creating the entry on first use.
						foreach (var kvp2 in keep) {
							var key = (kvp2.Key.Item1, kvp2.Key.Item2, kvp2.Value.Item1.IfcId);
							if (!properties.TryGetValue(key, out var tup)) {
								tup = (kvp2.Value.Item1, new List<QGuid>());
								properties.Add(key, tup);
							}
							tup.Item2.Add(guid);
						}
					} else {
						// Non-IfcPropertySet definitions prefer direct ones, and among the
						// candidates the lowest IfcId.Id is kept. For example, direct #40 and #12
						// plus indirect #5 keeps #12 and logs an info message, because directCount
						// is 2.
						int directCount = psetGroup.Count(x => x.Item3);
						IfcPropertySetDefinition propDef;
						if (directCount > 0) {
							propDef = psetGroup.Where(x => x.Item3).OrderBy(x => x.Item2.IfcId.Id).Select(x => x.Item2).First();
							if (directCount > 1) {
								Messages.Handle(Messages.Type.Info, $"Multiple {psetGroup.Key.Item2} directly associated with {guid.IfcGuid} : keeping {propDef.IfcId}.");
							}
						} else {
							// With no direct entry, all indirect candidates compete. A message is
							// logged only when the group holds more than one.
							propDef = psetGroup.OrderBy(x => x.Item2.IfcId.Id).Select(x => x.Item2).First();
							if (psetGroup.Count() > 1) {
								Messages.Handle(Messages.Type.Info, $"Multiple {psetGroup.Key.Item2} indirectly associated with {guid.IfcGuid} : keeping {propDef.IfcId}.");

							}
						}
						// The pset name stored for a shared definition comes from the first object
						// that added it.
						if (!predefined.TryGetValue(propDef.IfcId, out var tup)) {
							tup = (psetName, propDef, new List<QGuid>());
							predefined.Add(propDef.IfcId, tup);
						}
						tup.Item3.Add(guid);
					}
				}
			}
		}

		static void HandlePredefinedPset(
			PropertyTableModifications diff,
			IfcPropertySetDefinition psetDef,
			List<QGuid> guids,
			UnitContext ctx)
		{
			// Dispatches on the runtime class of the definition. Any class other than these five
			// only logs a warning and inserts nothing.
			switch (psetDef) {
			case IfcDoorLiningProperties doorLining:
				InsertDoorLiningProperties(diff, guids, doorLining, ctx.UnitTable);
				break;
			case IfcDoorPanelProperties doorPanel:
				InsertDoorPanelProperties(diff, guids, doorPanel, ctx.UnitTable);
				break;
			case IfcPermeableCoveringProperties permeable:
				InsertPermeableCoveringProperties(diff, guids, permeable, ctx.UnitTable);
				break;
			case IfcWindowLiningProperties winLining:
				InsertWindowLiningProperties(diff, guids, winLining, ctx.UnitTable);
				break;
			case IfcWindowPanelProperties winPanel:
				InsertWindowPanelProperties(diff, guids, winPanel, ctx.UnitTable);
				break;
			default:
				Messages.Handle(Messages.Type.Warning, "Not implemented : " + psetDef.ToIfcString());
				break;
			}
		}

		static PropertyTableModifications GeneratePropertyTableModifications(
			IfcDatabase db,
			Dictionary<QGuid, QGuid> instanceToType,
			Dictionary<QGuid, MicroIfcTools.FullCategoryInfo> categoryMap,
			UnitContext ctx)
		{
			// All three stages write into the same modifications object: pset definitions, then
			// predefined types from categoryMap, then entity attributes.
			PropertyTableModifications diff = new PropertyTableModifications();
			RunPropertySetDefinitions(diff, db, instanceToType, categoryMap, ctx);
			diff.ImportPredefinedTypes(categoryMap);
			RunEntityAttributes(diff, db, instanceToType, categoryMap, ctx);
			return diff;
		}

		/// <summary>
		/// Imports the entity attributes of every object definition that has a category through the
		/// converter of its class (InsertAttributes), passing the object's type object when
		/// instanceToType has one. Uncategorised definitions (controls, processes, resources, ...) are
		/// skipped, as they are by the property sets.
		/// </summary>
		static void RunEntityAttributes(PropertyTableModifications diff, IfcDatabase db, Dictionary<QGuid, QGuid> instanceToType, Dictionary<QGuid, MicroIfcTools.FullCategoryInfo> categoryMap, UnitContext ctx)
		{
			foreach (IfcObjectDefinition item in db.GetAllEntitiesOfType(IfcClassId.IfcObjectDefinition).Select(x => (IfcObjectDefinition)x))
			{
				if (!categoryMap.ContainsKey(item.GlobalId))
					continue;
				// The type is null when the object has no instanceToType entry or when that GUID
				// does not resolve to an IfcTypeObject.
				IfcTypeObject type = instanceToType.TryGetValue(item.GlobalId, out QGuid typeGuid) ? db.GetObject(typeGuid) as IfcTypeObject : null;
				InsertAttributes(diff, item, type, ctx.UnitTable);
			}
		}

		static void RunPropertySetDefinitions(
			PropertyTableModifications diff,
			IfcDatabase db,
			Dictionary<QGuid, QGuid> instanceToType,
			Dictionary<QGuid, MicroIfcTools.FullCategoryInfo> categoryMap,
			UnitContext ctx)
		{
			// List of (psetName, psetDef)
			Dictionary<QGuid, List<(string, IfcPropertySetDefinition, bool)>> psets = new Dictionary<QGuid, List<(string, IfcPropertySetDefinition, bool)>>();
			// Direct psets
			foreach ((QGuid guid, string psetName, IfcPropertySetDefinition psetDef) in GetAllRelDefinesByProperties(db, categoryMap)) {
				// Entries from these relations are flagged true, meaning direct.
				GetList(psets, guid).Add((psetName, psetDef, true));
			}
			// Fix case where pset Def was only on type object
			foreach ((QGuid guid, string psetName, IfcPropertySetDefinition psetDef) in GetAllTypeProperties(db, categoryMap)) {
				// Type-object property sets found here are also flagged direct.
				GetList(psets, guid).Add((psetName, psetDef, true));
			}
			// Called only after both direct sources are in psets, so it works on the complete
			// direct lists before Regroup reads them.
			AddTypePsetsToInstance(instanceToType, psets);
			Regroup(db, psets, out var properties, out var predefined);
			// Each regrouped property is inserted once, together with every GUID that kept it.
			foreach (var kvp in properties) {
				MicroIfcTools.InsertPropertySetProperty(diff, kvp.Value.Item2, kvp.Value.Item1, kvp.Key.Item1, kvp.Key.Item2, ctx);
			}
			// Each kept predefined definition is converted once for all objects sharing it.
			foreach (var kvp in predefined) {
				HandlePredefinedPset(diff, kvp.Value.Item2, kvp.Value.Item3, ctx);
			}
		}

		public static PropertyTableState GeneratePropertyTableState(
			IfcDatabase db,
			Dictionary<QGuid, QGuid> instanceToType,
			Dictionary<QGuid, MicroIfcTools.FullCategoryInfo> categoryMap,
			UnitContext ctx)
		{
			PropertyTableModifications diff = GeneratePropertyTableModifications(db, instanceToType, categoryMap, ctx);
			PropertyTableState state = new PropertyTableState();
			// The state starts empty, so it ends up holding exactly what the generated
			// modifications contain.
			state.ApplyModifications(diff, false);
			return state;
		}

		static RelationTableModifications GenerateRelationTableModifications(
			IfcDatabase db,
			Dictionary<QGuid, QGuid> instanceToType,
			Dictionary<QGuid, MicroIfcTools.FullCategoryInfo> categoryMap)
		{
			// The importer accumulates every imported key, and its Diff is returned once all
			// relationship classes have been scanned.
			RelationTableImporter importer = new RelationTableImporter();
			foreach (IfcRelAssignsToGroup rel in db.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToGroup).Select(x => (IfcRelAssignsToGroup)x)) {
				var grp = rel.RelatingGroup;
				var objs = rel.RelatedObjects;
				// A relation is used only when both attributes carry an actual value
				// (DataEntry.Value) and the related list is non-null. The same guard pattern
				// repeats for every relationship class below.
				if (grp.Data == DataEntry.Value && objs.Data == DataEntry.Value && objs.Value != null) {
					IfcGroup group = db.GetObject(grp.Value) as IfcGroup;
					if (group != null && categoryMap.ContainsKey(group.GlobalId)) {
						foreach (IfcId obj in objs.Value) {
							IfcObjectDefinition elem = db.GetObject(obj) as IfcObjectDefinition;
							if (elem != null && categoryMap.ContainsKey(elem.GlobalId)) {
								// Keys run from the group to each member object. Members that are
								// unresolved or uncategorised are dropped one by one, without
								// dropping the rest.
								importer.Import(new RelationKey(GuidRelationEnum.GroupToObjectDef, group.GlobalId, elem.GlobalId));
							}
						}
					}
				}
			}
			foreach (IfcRelConnectsPortToElement rel in db.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsPortToElement).Select(x => (IfcRelConnectsPortToElement)x)) {
				var objA = rel.RelatingPort;
				var objB = rel.RelatedElement;
				if (objA.Data == DataEntry.Value && objB.Data == DataEntry.Value) {
					IfcPort port = db.GetObject(objA.Value) as IfcPort;
					IfcElement elem = db.GetObject(objB.Value) as IfcElement;
					if (port != null && elem != null && categoryMap.ContainsKey(port.GlobalId) && categoryMap.ContainsKey(elem.GlobalId)) {
						// The element is stored first and the port second, which is the reverse of
						// the attribute order in the IFC relation.
						importer.Import(new RelationKey(GuidRelationEnum.ElementToPort, elem.GlobalId, port.GlobalId));
					}
				}
			}
			foreach (IfcRelNests rel in db.GetAllEntitiesOfType(IfcClassId.IfcRelNests).Select(x => (IfcRelNests)x)) {
				Entry<IfcId> objA = rel.RelatingObject;
				Entry<ReadOnlyCollection<IfcId>> objBs = rel.RelatedObjects;
				if (objA.Data == DataEntry.Value && objBs.Data == DataEntry.Value && objBs.Value != null) {
					IfcObjectDefinition elemA = db.GetObject(objA.Value) as IfcObjectDefinition;
					if (elemA != null && categoryMap.ContainsKey(elemA.GlobalId)) {
						foreach (IfcId objB in objBs.Value) {
							IfcObjectDefinition elemB = db.GetObject(objB) as IfcObjectDefinition;
							if (elemB != null && categoryMap.ContainsKey(elemB.GlobalId)) {
								// Nested ports use ElementToPort, the same kind as
								// IfcRelConnectsPortToElement, with the nesting object as the
								// element. Any other nested object is recorded as
								// NestsWholeToPart.
								var k = elemB is IfcPort ? GuidRelationEnum.ElementToPort : GuidRelationEnum.NestsWholeToPart;
								importer.Import(new RelationKey(k, elemA.GlobalId, elemB.GlobalId));
							}
						}
					}
				}
			}
			foreach (IfcRelContainedInSpatialStructure rel in db.GetAllEntitiesOfType(IfcClassId.IfcRelContainedInSpatialStructure).Select(x => (IfcRelContainedInSpatialStructure)x)) {
				var space = rel.RelatingStructure;
				var objs = rel.RelatedElements;
				if (space.Data == DataEntry.Value && objs.Data == DataEntry.Value && objs.Value != null) {
					IfcSpatialElement spatialElement = db.GetObject(space.Value) as IfcSpatialElement;
					if (spatialElement != null && categoryMap.ContainsKey(spatialElement.GlobalId)) {
						foreach (IfcId obj in objs.Value) {
							IfcProduct product = db.GetObject(obj) as IfcProduct;
							if (product != null && categoryMap.ContainsKey(product.GlobalId)) {
								// Elements contained in a categorised spatial element are recorded
								// as SpatialStructureToProduct, from structure to product.
								importer.Import(new RelationKey(GuidRelationEnum.SpatialStructureToProduct, spatialElement.GlobalId, product.GlobalId));
							}
						}
					}
				}
			}
			foreach (IfcRelFillsElement rel in db.GetAllEntitiesOfType(IfcClassId.IfcRelFillsElement).Select(x => (IfcRelFillsElement)x)) {
				var open = rel.RelatingOpeningElement;
				var fill = rel.RelatedBuildingElement;
				if (open.Data == DataEntry.Value && fill.Data == DataEntry.Value) {
					IfcOpeningElement openingElement = db.GetObject(open.Value) as IfcOpeningElement;
					IfcElement fillElement = db.GetObject(fill.Value) as IfcElement;
					if (openingElement != null && fillElement != null && categoryMap.ContainsKey(openingElement.GlobalId) && categoryMap.ContainsKey(fillElement.GlobalId)) {
						// The opening comes first and the filling element second.
						importer.Import(new RelationKey(GuidRelationEnum.FillsOpeningToElement, openingElement.GlobalId, fillElement.GlobalId));
					}
				}
			}
			foreach (IfcRelVoidsElement rel in db.GetAllEntitiesOfType(IfcClassId.IfcRelVoidsElement).Select(x => (IfcRelVoidsElement)x)) {
				var parent = rel.RelatingBuildingElement;
				var open = rel.RelatedOpeningElement;
				if (parent.Data == DataEntry.Value && open.Data == DataEntry.Value) {
					IfcElement parentElement = db.GetObject(parent.Value) as IfcElement;
					// The voiding side is cast to IfcFeatureElementSubtraction, which accepts a
					// wider set of classes than the IfcOpeningElement cast used for fillings
					// above.
					IfcFeatureElementSubtraction openingElement = db.GetObject(open.Value) as IfcFeatureElementSubtraction;
					if (parentElement != null && openingElement != null && categoryMap.ContainsKey(parentElement.GlobalId) && categoryMap.ContainsKey(openingElement.GlobalId)) {
						importer.Import(new RelationKey(GuidRelationEnum.VoidsElementToSubtraction, parentElement.GlobalId, openingElement.GlobalId));
					}
				}
			}
			foreach (IfcRelAggregates rel in db.GetAllEntitiesOfType(IfcClassId.IfcRelAggregates).Select(x => (IfcRelAggregates)x)) {
				var objA  = rel.RelatingObject;
				var objBs = rel.RelatedObjects;
				if (objA.Data == DataEntry.Value && objBs.Data == DataEntry.Value && objBs.Value != null) {
					IfcObjectDefinition elemA = db.GetObject(objA.Value) as IfcObjectDefinition;
					if (elemA != null && categoryMap.ContainsKey(elemA.GlobalId)) {
						foreach (IfcId objB in objBs.Value) {
							IfcObjectDefinition elemB = db.GetObject(objB) as IfcObjectDefinition;
							if (elemB != null && categoryMap.ContainsKey(elemB.GlobalId)) {
								importer.Import(new RelationKey(GuidRelationEnum.AggregatesWholeToPart, elemA.GlobalId, elemB.GlobalId));
							}
						}
					}
				}
			}
			// Every instance-to-type pair is imported with the type first, and no categoryMap
			// check is made here.
			foreach (var kvp in instanceToType) {
				importer.Import(new RelationKey(GuidRelationEnum.DefinesTypeToObject, kvp.Value, kvp.Key));
			}
			foreach (IfcRelCoversBldgElements ifc in db.GetAllEntitiesOfType(IfcClassId.IfcRelCoversBldgElements).Select(x => (IfcRelCoversBldgElements)x)) {
				Entry<IfcId> elem = ifc.RelatingBuildingElement;
				Entry<ReadOnlyCollection<IfcId>> coverings = ifc.RelatedCoverings;
				if (elem.Data == DataEntry.Value && coverings.Data == DataEntry.Value && coverings.Value != null) {
					IfcElement bldgElement = db.GetObject(elem.Value) as IfcElement;
					if (bldgElement != null && categoryMap.ContainsKey(bldgElement.GlobalId)) {
						foreach (IfcId coveringId in coverings.Value) {
							IfcCovering covering = db.GetObject(coveringId) as IfcCovering;
							if (covering != null && categoryMap.ContainsKey(covering.GlobalId)) {
								// Coverings of a building element reuse AggregatesWholeToPart,
								// with the element as the whole.
								importer.Import(new RelationKey(GuidRelationEnum.AggregatesWholeToPart, bldgElement.GlobalId, covering.GlobalId));
							}
						}
					}
				}
			}
			foreach (IfcRelCoversSpaces ifc in db.GetAllEntitiesOfType(IfcClassId.IfcRelCoversSpaces).Select(x => (IfcRelCoversSpaces)x)) {
				Entry<IfcId> space = ifc.RelatingSpace;
				Entry<ReadOnlyCollection<IfcId>> coverings = ifc.RelatedCoverings;
				if (space.Data == DataEntry.Value && coverings.Data == DataEntry.Value && coverings.Value != null) {
					IfcSpace sp = db.GetObject(space.Value) as IfcSpace;
					if (sp != null && categoryMap.ContainsKey(sp.GlobalId)) {
						foreach (IfcId coveringId in coverings.Value) {
							IfcCovering covering = db.GetObject(coveringId) as IfcCovering;
							if (covering != null && categoryMap.ContainsKey(covering.GlobalId)) {
								// Coverings of a space reuse SpatialStructureToProduct, the same
								// kind as spatial containment.
								importer.Import(new RelationKey(GuidRelationEnum.SpatialStructureToProduct, sp.GlobalId, covering.GlobalId));
							}
						}
					}
				}
			}
			return importer.Diff;
		}

		public static RelationTableState GenerateRelationTableState(
			IfcDatabase db,
			Dictionary<QGuid, QGuid> instanceToType,
			Dictionary<QGuid, MicroIfcTools.FullCategoryInfo> categoryMap)
		{
			RelationTableModifications diff = GenerateRelationTableModifications(db, instanceToType, categoryMap);
			RelationTableState state = new RelationTableState();
			state.ApplyModifications(diff, false);
			return state;
		}

		static PropertyList<SelectProperty> GetSelectList(
			IfcDatabase db,
			IList<IfcId> ifcIds,
			UnitTable unitTable,
			Unit? unit)
		{
			// A null id list yields NoValue, which is distinct from an empty list.
			if (ifcIds == null) {
				return PropertyList<SelectProperty>.NoValue;
			}
			// Ids that do not resolve to an IIfcValue become null entries, so the positions in the
			// array still match the input ids.
			return MicroIfcTools.GetSelectList(ifcIds.Select(id => db.GetObject(id) as IIfcValue).ToArray(), unitTable, unit);
		}
	}
}
