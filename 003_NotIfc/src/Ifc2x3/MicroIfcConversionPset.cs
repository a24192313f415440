/*
 * Converts IFC 2x3 property set definitions, addresses and entity attributes into one
 * PropertyTableModifications diff, keyed by object GUID. The two enumerators turn relationships
 * and type objects into (GUID, Pset name, definition) tuples, and drop anything whose GUID is
 * absent from categoryMap. GetList fills a dictionary of per-GUID lists of these tuples with a
 * direct flag, AddTypePsetsToInstance extends it, and Regroup consumes it. Regroup merges
 * duplicates into shared property groups and predefined groups, and each predefined group's
 * (definition, GUIDs) pair matches what HandlePredefinedPset writes.
 * GeneratePropertyTableModifications runs the definition, predefined type and attribute passes
 * into a single diff.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Obtevia;
using Obtevia.Units;

using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using QMessages = Obtevia.Messages;


namespace NotIfc.Ifc2x3
{
	public static partial class MicroIfcConversion
	{

		/// <summary>
		/// Writes the four permeable covering values for every GUID in guids in one call. Unlike
		/// InsertPostalAddress, each path always gets an entry, and NoValue is written when the
		/// source value is unset.
		/// </summary>
		private static void InsertPermeableCoveringProperties(PropertyTableModifications diff, IList<QGuid> guids, IfcPermeableCoveringProperties source, UnitTable unitTable)
		{
			FullPropertyPathId operationTypePath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_PermeableCoveringProperties_OperationType);
			// An unset attribute falls back to the NULL member. Whichever member has code 0 is
			// written as NoValue, and any other member is written as its enum name in an IfcLabel.
			IfcPermeableCoveringOperationEnum operationType = (source.OperationType.HasValue ? source.OperationType.Value : IfcPermeableCoveringOperationEnum.NULL);
			ulong operationTypeCode = (ulong)operationType;
			string operationTypeStr = operationType.ToString();
			diff.StringDiffs.Import(guids, operationTypePath, operationTypeCode == 0 ? StringProperty.NoValue : StringProperty.Create(DefinedTypeEnum.IfcLabel, operationTypeStr));

			FullPropertyPathId panelPositionPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_PermeableCoveringProperties_PanelPosition);
			// Same scheme as OperationType, applied to the window panel position enum.
			IfcWindowPanelPositionEnum panelPosition = (source.PanelPosition.HasValue ? source.PanelPosition.Value : IfcWindowPanelPositionEnum.NULL);
			ulong panelPositionCode = (ulong)panelPosition;
			string panelPositionStr = panelPosition.ToString();
			diff.StringDiffs.Import(guids, panelPositionPath, panelPositionCode == 0 ? StringProperty.NoValue : StringProperty.Create(DefinedTypeEnum.IfcLabel, panelPositionStr));

			FullPropertyPathId frameDepthPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_PermeableCoveringProperties_FrameDepth);
			// Both frame values are stored as positive lengths in the default unit for that
			// measure. An unset value is written as NoValue.
			diff.DoubleDiffs.Import(guids, frameDepthPath, source.FrameDepth.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.FrameDepth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);

			FullPropertyPathId frameThicknessPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_PermeableCoveringProperties_FrameThickness);
			diff.DoubleDiffs.Import(guids, frameThicknessPath, source.FrameThickness.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.FrameThickness.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);
		}


		/// <summary>
		/// Writes the address attributes for a single GUID. Only attributes that are present are
		/// imported; a missing value leaves its path out of the diff instead of writing NoValue.
		/// </summary>
		private static void InsertPostalAddress(PropertyTableModifications diff, QGuid guid, IfcPostalAddress source, UnitTable unitTable)
		{
			FullPropertyPathId purposePath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_Purpose);
			// Purpose is written only when its code is non-zero, and an unset Purpose falls back
			// to NULL.
			IfcAddressTypeEnum purpose = (source.Purpose.HasValue ? source.Purpose.Value : IfcAddressTypeEnum.NULL);
			ulong purposeCode = (ulong)purpose;
			if (purposeCode != 0)
			{
				string purposeStr = purpose.ToString();
				diff.StringDiffs.Import(guid, purposePath, StringProperty.Create(DefinedTypeEnum.IfcLabel, purposeStr));
			}

			FullPropertyPathId descriptionPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_Description);
			// Each text attribute is read from the database's string store only when its entry has
			// a value and its id is not null. A null result from GetString is skipped as well.
			// Description is the only one typed IfcText; the others are IfcLabel.
			string descriptionStr = source.Description.HasValue && !source.Description.Value.IsNull ? source.Database.GetString(source.Description.Value) : null;
			if (descriptionStr != null) diff.StringDiffs.Import(guid, descriptionPath, new StringProperty(DefinedTypeEnum.IfcText, descriptionStr));

			FullPropertyPathId userDefinedPurposePath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_UserDefinedPurpose);
			string userDefinedPurposeStr = source.UserDefinedPurpose.HasValue && !source.UserDefinedPurpose.Value.IsNull ? source.Database.GetString(source.UserDefinedPurpose.Value) : null;
			if (userDefinedPurposeStr != null) diff.StringDiffs.Import(guid, userDefinedPurposePath, new StringProperty(DefinedTypeEnum.IfcLabel, userDefinedPurposeStr));

			FullPropertyPathId internalLocationPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_InternalLocation);
			string internalLocationStr = source.InternalLocation.HasValue && !source.InternalLocation.Value.IsNull ? source.Database.GetString(source.InternalLocation.Value) : null;
			if (internalLocationStr != null) diff.StringDiffs.Import(guid, internalLocationPath, new StringProperty(DefinedTypeEnum.IfcLabel, internalLocationStr));

			FullPropertyPathId addressLinesPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_AddressLines);
			// AddressLines become one list property. Line ids are resolved in order, and a line
			// that resolves to null becomes a NoValue element rather than being dropped, so
			// positions match the source: ids resolving to "A", null, "B" give [A, NoValue, B].
			if (source.AddressLines.HasValue && source.AddressLines.Value !=null)
			{
				diff.StringListDiffs.Import(guid, addressLinesPath, 
					new PropertyList<StringProperty>(
						new System.Collections.ObjectModel.ReadOnlyCollection<StringProperty>(
							source.AddressLines.Value.Select(id => source.Database.GetString(id)).Select(str => str==null ? StringProperty.NoValue : new StringProperty(DefinedTypeEnum.IfcLabel, str)).ToArray())));
			}

			FullPropertyPathId postalBoxPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_PostalBox);
			string postalBoxStr = source.PostalBox.HasValue && !source.PostalBox.Value.IsNull ? source.Database.GetString(source.PostalBox.Value) : null;
			if (postalBoxStr != null) diff.StringDiffs.Import(guid, postalBoxPath, new StringProperty(DefinedTypeEnum.IfcLabel, postalBoxStr));

			FullPropertyPathId townPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_Town);
			string townStr = source.Town.HasValue && !source.Town.Value.IsNull ? source.Database.GetString(source.Town.Value) : null;
			if (townStr != null) diff.StringDiffs.Import(guid, townPath, new StringProperty(DefinedTypeEnum.IfcLabel, townStr));

			FullPropertyPathId regionPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_Region);
			string regionStr = source.Region.HasValue && !source.Region.Value.IsNull ? source.Database.GetString(source.Region.Value) : null;
			if (regionStr != null) diff.StringDiffs.Import(guid, regionPath, new StringProperty(DefinedTypeEnum.IfcLabel, regionStr));

			FullPropertyPathId postalCodePath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_PostalCode);
			string postalCodeStr = source.PostalCode.HasValue && !source.PostalCode.Value.IsNull ? source.Database.GetString(source.PostalCode.Value) : null;
			if (postalCodeStr != null) diff.StringDiffs.Import(guid, postalCodePath, new StringProperty(DefinedTypeEnum.IfcLabel, postalCodeStr));

			FullPropertyPathId countryPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_Country);
			string countryStr = source.Country.HasValue && !source.Country.Value.IsNull ? source.Database.GetString(source.Country.Value) : null;
			if (countryStr != null) diff.StringDiffs.Import(guid, countryPath, new StringProperty(DefinedTypeEnum.IfcLabel, countryStr));
		}

		/// <summary>
		/// Get-or-create: returns the list stored for guid, adding an empty list first when none
		/// exists, so callers can append without checking. Repeated calls with the same guid return
		/// the same list instance.
		/// </summary>
		private static List<(string psetName, IfcPropertySetDefinition psetDef, bool direct)> GetList(this Dictionary<QGuid, List<(string psetName, IfcPropertySetDefinition psetDef, bool direct)>> dict, QGuid guid)
		{
			List<(string psetName, IfcPropertySetDefinition psetDef, bool direct)> psetList;
			if (!dict.TryGetValue(guid, out psetList))
			{
				psetList = new List<(string psetName, IfcPropertySetDefinition psetDef, bool direct)>();
				dict.Add(guid, psetList);
			}
			return psetList;
		}

		// Return null if psetDef is neither a IfcPropertySet nor a predefined Pset (eg : IfcElementQuantity).
		private static string GetPsetName(IfcPropertySetDefinition pset)
		{
			// A plain property set is named by its Name attribute, or null when Name is unset. The
			// five door, window and permeable covering classes take their class id string as the
			// name. Quantities return null silently, and the other listed classes and any unknown
			// class return null with a warning.
			switch (pset)
			{
				case IfcPropertySet propSet:
					return !propSet.Name.HasValue ? null : propSet.Database.GetString(propSet.Name.Value);
				case IfcDoorLiningProperties _:
				case IfcDoorPanelProperties _:
				case IfcPermeableCoveringProperties _:
				case IfcWindowLiningProperties _:
				case IfcWindowPanelProperties _:
					return pset.ClassId().ToString();
				case IfcElementQuantity _:
					return null;
				case IfcEnergyProperties _:
				case IfcFluidFlowProperties _:
				case IfcReinforcementDefinitionProperties _:
				case IfcSoundProperties _:
				case IfcSpaceThermalLoadProperties _:
				case IfcSoundValue _:
				case IfcServiceLifeFactor _:
					QMessages.Handle(QMessages.Type.Warning, "Not implemented : " + pset.ToIfcString());
					return null;
				default:
					QMessages.Handle(QMessages.Type.Warning, "Unknown IfcPropertySetDefinition type : " + pset.ClassId().ToString());
					return null;
			}
		}

		private static IEnumerable<(QGuid guid, string psetName, IfcPropertySetDefinition psetDef)> GetAllRelDefinesByProperties(IfcDatabase db, Dictionary<QGuid, MicroIfcTools.FullCategoryInfo> categoryMap)
		{
			// Each IfcRelDefinesByProperties links one definition to several objects and is
			// expanded into one tuple per related object.
			foreach (var rel in db.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByProperties).Select(x=>(IfcRelDefinesByProperties)x))
			{
				Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjectEntry = rel.RelatedObjects;
				Entry<IfcId> definingTypeEntry = rel.RelatingPropertyDefinition;
				// Relationships with no definition value, a null definition id, or no related
				// objects are skipped.
				if (definingTypeEntry.Data != DataEntry.Value) continue;
				IfcId definingTypeId = definingTypeEntry.Value;
				if (definingTypeId.IsNull) continue;
				if (relatedObjectEntry.Data != DataEntry.Value || relatedObjectEntry.Value == null || relatedObjectEntry.Value.Count==0) continue;

				// Ids that don't resolve to an IfcObjectDefinition, or whose GlobalId is not in
				// categoryMap, are dropped. The query is lazy and only runs in the loop below,
				// after the definition has passed its checks.
				var relatedGuids = relatedObjectEntry.Value.Select(objId => db.GetObject(objId) as IfcObjectDefinition)
					.Where(objDef => objDef!=null)
					.Select(objDef => objDef.GlobalId)
					.Where(guid => categoryMap.ContainsKey(guid));
				var psetDef = db.GetObject(definingTypeEntry.Value) as IfcPropertySetDefinition;
				if (psetDef == null) continue;
				var psetName = GetPsetName(psetDef);
				// A null or empty name (quantities, unsupported classes, unnamed sets) skips the
				// whole relationship.
				if (psetName == null || psetName.Length==0) continue;
				foreach (var guid in relatedGuids)
				{
					// Example: a relationship linking one Pset_DoorCommon to three categorised
					// doors yields three tuples that share the same psetDef.
					yield return (guid, psetName, psetDef);
				}
			}
		}
	
		private static IEnumerable<(QGuid guid, string psetName, IfcPropertySetDefinition psetDef)> GetAllTypeProperties(IfcDatabase db, Dictionary<QGuid, MicroIfcTools.FullCategoryInfo> categoryMap)
		{
			// Produces the same tuples as GetAllRelDefinesByProperties, but from each type
			// object's HasPropertySets list, and tags them with the type's GlobalId.
			foreach (var type in db.GetAllEntitiesOfType(IfcClassId.IfcTypeObject).Select(x=>(IfcTypeObject)x))
			{
				// A type object whose Guid is not in categoryMap is skipped with all of its sets.
				if (!categoryMap.ContainsKey(type.Guid)) continue;
				var propSetDefs = type.HasPropertySets;
				if (propSetDefs.Data != DataEntry.Value || propSetDefs.Value == null || propSetDefs.Value.Count==0) continue;
				
				foreach (var propSetDefId in propSetDefs.Value)
				{
					// A null id, a non-definition object or an unnamed set skips only that entry;
					// the rest of the type's list is still processed.
					if (propSetDefId.IsNull) continue;
					var psetDef = db.GetObject(propSetDefId) as IfcPropertySetDefinition;
					if (psetDef == null) continue;
					var psetName = GetPsetName(psetDef);
					if (psetName == null || psetName.Length==0) continue;
					yield return (type.GlobalId, psetName, psetDef);
				}
			}
		}

		// TypePsets are Psets defined in Type objects and shared with instances.
		// When a type has properties defined in several Psets, Obtevia (i.e SolredexEngine CDB classes) and IFC (i.e IfcOccurrence) disagree.
		// CDB classes define a TypePset for each type Pset. The TypePsets delcare the properties classes in the standard order : they use the first declaration dans ignore the following ones.
		// IFC instances delcare all properties that are not their own standard properties / attributes.
		// The IFC standard order of properties is not standardized at all : the order depends on the way the BIM software developers designed their object data. 
		// As an IFC exporter generates properties declaration from IFC data model, the order is like a random.
		//
		// To address this, we leave the Psets as they are and create TypePsets for the instances that reference the type and don't override the parameters with instance parameters.
		static private void AddTypePsetsToInstance(Dictionary<QGuid, QGuid> instanceToType, Dictionary<QGuid, List<(string psetName, IfcPropertySetDefinition psetDef, bool direct)>> psets)
		{
			// Add the type Psets to the instances.
			foreach (var instToType in instanceToType)
			{
				var instanceId = instToType.Key;
				var typeId = instToType.Value;
				// A type with no collected Psets adds nothing to its instances.
				if (!psets.TryGetValue(typeId, out List<(string psetName, IfcPropertySetDefinition psetDef, bool direct)> typePsets)) continue;
				// An instance without Psets of its own gets a new list, so it can still receive
				// its type's Psets.
				if (!psets.TryGetValue(instanceId, out List<(string psetName, IfcPropertySetDefinition psetDef, bool direct)> instancePsets))
				{
					instancePsets = new List<(string psetName, IfcPropertySetDefinition psetDef, bool direct)>();
					psets.Add(instanceId, instancePsets);
				}

				// The copies are flagged direct = false, which lets Regroup prefer the instance's
				// own Psets over them. They are appended after the instance's entries, and the
				// type's own list is not changed.
				instancePsets.AddRange(typePsets.Select(t=>(t.psetName, t.psetDef, false)));
			}
		}

		/// <summary>
		/// Builds two groupings from the per-GUID lists. properties maps each (Pset name, property
		/// name, property entity) to the GUIDs that use that property, and predefined maps each
		/// kept predefined definition entity to its name, definition and GUIDs. Within one GUID,
		/// entries with the same name and class are merged, so each GUID keeps at most one property
		/// per Pset and property name.
		/// </summary>
		static private void Regroup(IfcDatabase db, Dictionary<QGuid, List<(string psetName, IfcPropertySetDefinition psetDef, bool direct)>> psets, out Dictionary<(string psetName, string propertyName, IfcId ifcId), (IfcProperty property, List<QGuid> guids)> properties, out Dictionary<IfcId, (string psetName, IfcPropertySetDefinition psetDef, List<QGuid> guids)> predefined)
		{
			// Regroup psets repeted like this :
			//	#123 = IFCPROPERTYSET('24A$', $, 'Pset_DoorCommon', $, (#124, #125));
			//	#124 = IFCPROPERTYSINGLEVALUE('Fire Exit', $, IFCBOOLEAN(.F.), $);
			//	#125 = IFCPROPERTYSINGLEVALUE('Status', $, IFCLABEL('OK'), $);
			//  #129 = IFCPROPERTYSET('3Wz', #96, 'Pset_DoorCommon', $, (#124, #128));
			//	#128 = IFCPROPERTYSINGLEVALUE('Status', $, IFCLABEL('New'), $);
			//  #137 = IFCPROPERTYSET('30$', #96, 'Pset_DoorCommon', $, (#124, #136));
			//	#136 = IFCPROPERTYSINGLEVALUE('Status', $, IFCLABEL('Overridden'), $);
			// Into a single property list with single value : FireExit = false, Status = [Unknow, New, Override]
			properties = new Dictionary<(string psetName, string propertyName, IfcId ifcId), (IfcProperty property, List<QGuid> guids)>();
			predefined = new Dictionary<IfcId, (string psetName, IfcPropertySetDefinition psetDef, List<QGuid> guids)>();
			foreach (var instPsets in psets)
			{
				var guid = instPsets.Key;
				// Grouping by both name and class keeps a plain IfcPropertySet apart from a
				// predefined definition that has the same name.
				foreach (var psetsPerPsetName in instPsets.Value.GroupBy(x => (x.psetName, x.psetDef.ClassId())))
				{
					var psetNameAndClassId = psetsPerPsetName.Key;
					var psetName = psetNameAndClassId.psetName;
					if (psetNameAndClassId.Item2 == IfcClassId.IfcPropertySet)
					{
						// Regroup Psets defined several times into a unique Pset.
						var tuples = new Dictionary<(string psetName, string propertyName), (IfcProperty property, Boolean direct)>();
						// Direct entries are sorted first, and OrderBy is stable, so properties
						// from the instance's own sets are met before those copied from its type.
						foreach (var pset in psetsPerPsetName.Select(x => (psetDef: (IfcPropertySet)x.psetDef, direct: x.direct)).OrderBy(x => x.direct ? 0 : 1))
						{
							Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasProperties = pset.psetDef.HasProperties;
							if (hasProperties.HasValue && pset.psetDef.HasProperties.Value != null)
							{
								foreach (var propId in pset.psetDef.HasProperties.Value)
								{
									if (propId.IsNull) continue;
									var prop = db.GetObject(propId) as IfcProperty;
									if (prop == null) continue;
									var propertyName = prop.PropertyName;
									// A property without a name can't be keyed and is dropped.
									if (propertyName == null || propertyName.Length == 0) continue;
									var key = (psetName, propertyName);
									if (tuples.TryGetValue(key, out var item))
									{
										// When the flags differ, a direct property replaces an
										// indirect one, and an indirect one never replaces a
										// direct one.
										if (item.direct == pset.direct)
										{
											// The same entity reached through two sets is not a
											// conflict and is left as it is.
											if (item.property.IfcId != prop.IfcId)
											{
												// Found a duplicate with the same direct/indirect context.
												// For the microIfc conversion we select the first duplicate item but sometimes they may differ but not too much.
												// For instance : #541459 = IFCPROPERTYSINGLEVALUE('ISREFRACTORY', $, IFCBOOLEAN(.F.), $) and #541465 = IFCPROPERTYSINGLEVALUE('ISREFRACTORY', $, IFCBOOLEAN(.F.), $);
												(IfcProperty first, IfcProperty second) minMax;
												// Between two distinct entities in the same context,
												// the one with the lower entity id is kept whatever
												// the order they were met in: #541465 seen before
												// #541459 still keeps #541459. A warning is logged
												// only when their contents differ.
												if (item.property.IfcId.Id < prop.IfcId.Id)
													minMax = (item.property, prop);
												else
													minMax = (prop, item.property);
												tuples[key] = (minMax.first, pset.direct);
												if (!minMax.first.ContentEquals(minMax.second))
												{
													var direct = pset.direct ? "directly" : "indirectly";
													QMessages.Handle(QMessages.Type.Warning, $"Multiple properties {psetName}, {propertyName} {direct} associated with {guid.IfcGuid}");
													QMessages.Handle(QMessages.Type.Info, $"        Keeping {minMax.first.ToIfcString()}");
													QMessages.Handle(QMessages.Type.Info, $"        Discarding {minMax.second.ToIfcString()}");
												}
											}
										}
										else if (pset.direct)
											tuples[key] = (prop, pset.direct);
									}
									else
										tuples.Add(key, (prop, pset.direct));
								}
							}
						}
						// Each kept property adds this GUID to the group for its (Pset name,
						// property name, entity). In the example above, #124 forms one group
						// holding all three GUIDs, while #125, #128 and #136 form one group each.
						foreach (var propertyNameComplexRef in tuples)
						{
							var propertyIdent = (propertyNameComplexRef.Key.psetName, propertyNameComplexRef.Key.propertyName, propertyNameComplexRef.Value.property.IfcId);
							if (!properties.TryGetValue(propertyIdent, out var LocalNewIfc2MicroIfc))
							{
								LocalNewIfc2MicroIfc = (propertyNameComplexRef.Value.property, new List<QGuid>());
								properties.Add(propertyIdent, LocalNewIfc2MicroIfc);
							}
							// The tuple taken from the dictionary is a value copy, but its guids
							// field refers to the stored list, so this Add updates the dictionary
							// entry.
							LocalNewIfc2MicroIfc.guids.Add(guid);
						}
						continue;
					}
					else
					{
						// Predefined definitions are not merged property by property; one whole
						// definition is kept per GUID. The lowest entity id among the direct
						// entries wins, or the lowest among all entries when none is direct. An
						// info message is logged when other entries are dropped.
						var directCount = psetsPerPsetName.Where(x => x.direct).Count();
						IfcPropertySetDefinition pset;
						if (directCount>0)
						{
							pset = psetsPerPsetName.Where(x => x.direct).OrderBy(x => x.psetDef.IfcId.Id).Select(x => x.psetDef).First();
							if (directCount>1) QMessages.Handle(QMessages.Type.Info, $"Multiple {psetsPerPsetName.Key.Item2} directly associated with {guid.IfcGuid} : keeping {pset.IfcId}.");
						}
						else
						{
							pset = psetsPerPsetName.OrderBy(x => x.psetDef.IfcId.Id).Select(x => x.psetDef).First();
							if (psetsPerPsetName.Count()>1) QMessages.Handle(QMessages.Type.Info, $"Multiple {psetsPerPsetName.Key.Item2} indirectly associated with {guid.IfcGuid} : keeping {pset.IfcId}.");
						}
			
						if (!predefined.TryGetValue(pset.IfcId, out var parentAndPsetDefAndGuids))
						{
							predefined.Add(pset.IfcId, (psetName, pset, new List<QGuid> { guid }));
						}
						else
						{
							parentAndPsetDefAndGuids.guids.Add(guid);
						}
					}
				}
			}
		}

		/// <summary>
		/// Dispatches a predefined definition to the writer for its class, passing the shared GUID
		/// list and the context's unit table. Any other class only logs a warning and writes
		/// nothing.
		/// </summary>
		private static void HandlePredefinedPset(PropertyTableModifications diff, IfcPropertySetDefinition psetDef, List<QGuid> guids, Obtevia.Units.UnitContext ctx)
		{
			if (psetDef is IfcDoorLiningProperties doorLiningProperties) InsertDoorLiningProperties(diff, guids, doorLiningProperties, ctx.UnitTable);
			else if (psetDef is IfcDoorPanelProperties doorPanelProperties) InsertDoorPanelProperties(diff, guids, doorPanelProperties, ctx.UnitTable);
			else if (psetDef is IfcPermeableCoveringProperties permeableCoveringProperties) InsertPermeableCoveringProperties(diff, guids, permeableCoveringProperties, ctx.UnitTable);
			else if (psetDef is IfcWindowLiningProperties windowLiningProperties) InsertWindowLiningProperties(diff, guids, windowLiningProperties, ctx.UnitTable);
			else if (psetDef is IfcWindowPanelProperties windowPanelProperties) InsertWindowPanelProperties(diff, guids, windowPanelProperties, ctx.UnitTable);
			else QMessages.Handle(QMessages.Type.Warning, "Not implemented : " + psetDef.ToIfcString());
		}

		private static PropertyTableModifications GeneratePropertyTableModifications(IfcDatabase db, Dictionary<QGuid, QGuid> instanceToType, Dictionary<QGuid, MicroIfcTools.FullCategoryInfo> categoryMap, Obtevia.Units.UnitContext ctx)
		{
			var resultDiff = new PropertyTableModifications();

			// Three passes fill the same diff in this order: property set definitions, then
			// predefined types of the categorised objects, then entity attributes.
			RunPropertySetDefinitions(resultDiff, db, instanceToType, categoryMap, ctx);
			resultDiff.ImportPredefinedTypes(categoryMap);
			RunEntityAttributes(resultDiff, db, instanceToType, categoryMap, ctx);

			return resultDiff;
		}

		/// <summary>
		/// Imports the entity attributes of every object definition that has a category through the
		/// converter of its class (InsertAttributes), passing the object's type object when
		/// instanceToType has one. Uncategorised definitions (controls, processes, resources, ...) are
		/// skipped, as they are by the property sets.
		/// </summary>
		static void RunEntityAttributes(PropertyTableModifications diff, IfcDatabase db, Dictionary<QGuid, QGuid> instanceToType, Dictionary<QGuid, MicroIfcTools.FullCategoryInfo> categoryMap, Obtevia.Units.UnitContext ctx)
		{
			foreach (IfcObjectDefinition item in db.GetAllEntitiesOfType(IfcClassId.IfcObjectDefinition).Select(x => (IfcObjectDefinition)x))
			{
				if (!categoryMap.ContainsKey(item.GlobalId))
					continue;
				// The type is looked up through the GUID mapped in instanceToType. An object with
				// no mapping, or whose mapped object is not an IfcTypeObject, is passed a null
				// type.
				IfcTypeObject type = instanceToType.TryGetValue(item.GlobalId, out QGuid typeGuid) ? db.GetObject(typeGuid) as IfcTypeObject : null;
				InsertAttributes(diff, item, type, ctx.UnitTable);
			}
		}


	}
}
