/*
 * Converts several Ifc2x3 entity kinds into Ifc4 entities in db4, and each new entity keeps its
 * source IfcId. For material property entities, each attribute that holds a value becomes a
 * single-value property, and the collected ids go to SpawnMaterialProperties; an entity without a
 * referenced material, or with no set attribute, is skipped with a warning. Presentation style and
 * layer assignments are rebuilt after dropping null ids and ids whose source class has no place in
 * the Ifc4 list. Work plans, schedules and procedures fold user-defined type strings into
 * ObjectType. Schedule time controls become IfcTaskTime, with dates and durations routed through
 * ConvertDateTimeSelect and ConvertTimeMeasure.
 */
namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Conversion of databases from Ifc2x3 to Ifc4.
	/// </summary>
	public static partial class Conversion
	{
		/// <summary>
		/// Custom handling of IfcOpticalMaterialProperties
		/// </summary>
		private static void CustomConvertOpticalMaterialProperties(Ifc4.IfcDatabase db4, IfcOpticalMaterialProperties entity2x3)
		{
			// Conversion goes ahead only when Material holds a value that is a reference. An unset
			// or non-reference Material skips the block and falls through to the warning at the
			// end, the same path taken when none of the optical attributes is set.
			if ((entity2x3.Material.Data == DataEntry.Value) && (entity2x3.Material.Value.IsReference))
			{
				// The capacity of 9 matches the nine optional attributes checked below, so the
				// list never has to grow.
				System.Collections.Generic.List<IfcId> propertyIfcIds = new System.Collections.Generic.List<IfcId>(9);
				// New property entities need ids that clash with nothing in either database, so
				// numbering starts one past the larger maximum. For example, a db4 maximum of 120
				// and a source maximum of 150 give 151. The source maximum matters because
				// converted entities reuse their source IfcId, as every constructor call in this
				// class does.
				int nextAvailableId = System.Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;
				if (entity2x3.VisibleTransmittance.Data == DataEntry.Value)
				{
					// SpawnPropertySingleValue receives the id of the freshly spawned measure
					// entity and the running id, and returns the next free id. Feeding that return
					// value into the next call gives successive properties distinct ids. The list
					// it is handed collects the property ids, and the Count test below relies on
					// that list.
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "VisibleTransmittance", Ifc4.IfcPositiveRatioMeasure.Spawn(db4, entity2x3.VisibleTransmittance.Value).IfcId, nextAvailableId);
				}
				if (entity2x3.SolarTransmittance.Data == DataEntry.Value)
				{
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "SolarTransmittance", Ifc4.IfcPositiveRatioMeasure.Spawn(db4, entity2x3.SolarTransmittance.Value).IfcId, nextAvailableId);
				}
				if (entity2x3.ThermalIrTransmittance.Data == DataEntry.Value)
				{
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "ThermalIrTransmittance", Ifc4.IfcPositiveRatioMeasure.Spawn(db4, entity2x3.ThermalIrTransmittance.Value).IfcId, nextAvailableId);
				}
				if (entity2x3.ThermalIrEmissivityBack.Data == DataEntry.Value)
				{
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "ThermalIrEmissivityBack", Ifc4.IfcPositiveRatioMeasure.Spawn(db4, entity2x3.ThermalIrEmissivityBack.Value).IfcId, nextAvailableId);
				}
				if (entity2x3.ThermalIrEmissivityFront.Data == DataEntry.Value)
				{
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "ThermalIrEmissivityFront", Ifc4.IfcPositiveRatioMeasure.Spawn(db4, entity2x3.ThermalIrEmissivityFront.Value).IfcId, nextAvailableId);
				}
				if (entity2x3.VisibleReflectanceBack.Data == DataEntry.Value)
				{
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "VisibleReflectanceBack", Ifc4.IfcPositiveRatioMeasure.Spawn(db4, entity2x3.VisibleReflectanceBack.Value).IfcId, nextAvailableId);
				}
				if (entity2x3.VisibleReflectanceFront.Data == DataEntry.Value)
				{
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "VisibleReflectanceFront", Ifc4.IfcPositiveRatioMeasure.Spawn(db4, entity2x3.VisibleReflectanceFront.Value).IfcId, nextAvailableId);
				}
				if (entity2x3.SolarReflectanceFront.Data == DataEntry.Value)
				{
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "SolarReflectanceFront", Ifc4.IfcPositiveRatioMeasure.Spawn(db4, entity2x3.SolarReflectanceFront.Value).IfcId, nextAvailableId);
				}
				if (entity2x3.SolarReflectanceBack.Data == DataEntry.Value)
				{
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "SolarReflectanceBack", Ifc4.IfcPositiveRatioMeasure.Spawn(db4, entity2x3.SolarReflectanceBack.Value).IfcId, nextAvailableId);
				}
				// An empty list means no attribute held a value, so no properties entity is made.
				// The return keeps the warning below from firing after a successful conversion.
				if (propertyIfcIds.Count > 0)
				{
					// Hands over the source entity, the source class name and the collected
					// property ids, so the material-properties entity is built from them.
					SpawnMaterialProperties(entity2x3, db4, "Ifc2x3.IfcOpticalMaterialProperties", propertyIfcIds);
					return;
				}
			}
			// Reached in two cases, an unusable Material or no set attribute, and the same message
			// is issued for both.
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, ("Ifc2x3.IfcOpticalMaterialProperties " + entity2x3.IfcId.ToIfcString() + " does not connect properties to a material : skipping conversion."));
		}
		/// <summary>
		/// Custom handling of IfcWaterProperties
		/// </summary>
		private static void CustomConvertWaterProperties(Ifc4.IfcDatabase db4, IfcWaterProperties entity2x3)
		{
			// Uses the same gate as the optical case: a referenced Material is required, and at
			// least one set attribute must yield a property.
			if ((entity2x3.Material.Data == DataEntry.Value) && (entity2x3.Material.Value.IsReference))
			{
				// The capacity of 7 matches the seven water attributes below.
				System.Collections.Generic.List<IfcId> propertyIfcIds = new System.Collections.Generic.List<IfcId>(7);
				// Starts numbering one past the larger of the two database maxima, as in the
				// optical conversion.
				int nextAvailableId = System.Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;
				if (entity2x3.IsPotable.Data == DataEntry.Value)
				{
					// IsPotable is the only attribute here that becomes an IfcBoolean. The others
					// map to ion concentration, normalised ratio or pH measures, matching each
					// attribute's kind.
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "IsPotable", Ifc4.IfcBoolean.Spawn(db4, entity2x3.IsPotable.Value).IfcId, nextAvailableId);
				}
				if (entity2x3.Hardness.Data == DataEntry.Value)
				{
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "Hardness", Ifc4.IfcIonConcentrationMeasure.Spawn(db4, entity2x3.Hardness.Value).IfcId, nextAvailableId);
				}
				if (entity2x3.AlkalinityConcentration.Data == DataEntry.Value)
				{
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "AlkalinityConcentration", Ifc4.IfcIonConcentrationMeasure.Spawn(db4, entity2x3.AlkalinityConcentration.Value).IfcId, nextAvailableId);
				}
				if (entity2x3.AcidityConcentration.Data == DataEntry.Value)
				{
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "AcidityConcentration", Ifc4.IfcIonConcentrationMeasure.Spawn(db4, entity2x3.AcidityConcentration.Value).IfcId, nextAvailableId);
				}
				if (entity2x3.ImpuritiesContent.Data == DataEntry.Value)
				{
					// ImpuritiesContent and DissolvedSolidsContent both become normalised ratio
					// measures, unlike the positive ratio measures used for optical values.
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "ImpuritiesContent", Ifc4.IfcNormalisedRatioMeasure.Spawn(db4, entity2x3.ImpuritiesContent.Value).IfcId, nextAvailableId);
				}
				if (entity2x3.PHLevel.Data == DataEntry.Value)
				{
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "PHLevel", Ifc4.IfcPHMeasure.Spawn(db4, entity2x3.PHLevel.Value).IfcId, nextAvailableId);
				}
				if (entity2x3.DissolvedSolidsContent.Data == DataEntry.Value)
				{
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "DissolvedSolidsContent", Ifc4.IfcNormalisedRatioMeasure.Spawn(db4, entity2x3.DissolvedSolidsContent.Value).IfcId, nextAvailableId);
				}
				// With no set attribute, nothing is spawned and the warning below explains the
				// skip.
				if (propertyIfcIds.Count > 0)
				{
					SpawnMaterialProperties(entity2x3, db4, "Ifc2x3.IfcWaterProperties", propertyIfcIds);
					return;
				}
			}
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, ("Ifc2x3.IfcWaterProperties " + entity2x3.IfcId.ToIfcString() + " does not connect properties to a material : skipping conversion."));
		}
		/// <summary>
		/// Custom handling of IfcFuelProperties
		/// </summary>
		private static void CustomConvertFuelProperties(Ifc4.IfcDatabase db4, IfcFuelProperties entity2x3)
		{
			// The fuel conversion follows the same pattern: it needs a referenced Material and
			// produces one property per set attribute.
			if ((entity2x3.Material.Data == DataEntry.Value) && (entity2x3.Material.Value.IsReference))
			{
				// The capacity of 4 matches the four fuel attributes.
				System.Collections.Generic.List<IfcId> propertyIfcIds = new System.Collections.Generic.List<IfcId>(4);
				int nextAvailableId = System.Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;
				if (entity2x3.CombustionTemperature.Data == DataEntry.Value)
				{
					// CombustionTemperature becomes a thermodynamic temperature measure. Both
					// heating values below use the heating value measure, and CarbonContent uses a
					// positive ratio measure.
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "CombustionTemperature", Ifc4.IfcThermodynamicTemperatureMeasure.Spawn(db4, entity2x3.CombustionTemperature.Value).IfcId, nextAvailableId);
				}
				if (entity2x3.CarbonContent.Data == DataEntry.Value)
				{
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "CarbonContent", Ifc4.IfcPositiveRatioMeasure.Spawn(db4, entity2x3.CarbonContent.Value).IfcId, nextAvailableId);
				}
				if (entity2x3.LowerHeatingValue.Data == DataEntry.Value)
				{
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "LowerHeatingValue", Ifc4.IfcHeatingValueMeasure.Spawn(db4, entity2x3.LowerHeatingValue.Value).IfcId, nextAvailableId);
				}
				if (entity2x3.HigherHeatingValue.Data == DataEntry.Value)
				{
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "HigherHeatingValue", Ifc4.IfcHeatingValueMeasure.Spawn(db4, entity2x3.HigherHeatingValue.Value).IfcId, nextAvailableId);
				}
				// An empty property list leads to the warning rather than an empty properties
				// entity.
				if (propertyIfcIds.Count > 0)
				{
					SpawnMaterialProperties(entity2x3, db4, "Ifc2x3.IfcFuelProperties", propertyIfcIds);
					return;
				}
			}
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, ("Ifc2x3.IfcFuelProperties " + entity2x3.IfcId.ToIfcString() + " does not connect properties to a material : skipping conversion."));
		}
		/// <summary>
		/// Custom handling of IfcProductsOfCombustionProperties
		/// </summary>
		private static void CustomConvertProductsOfCombustionProperties(Ifc4.IfcDatabase db4, IfcProductsOfCombustionProperties entity2x3)
		{
			// Products of combustion are gated the same way: a referenced Material plus at least
			// one set attribute.
			if ((entity2x3.Material.Data == DataEntry.Value) && (entity2x3.Material.Value.IsReference))
			{
				// The capacity of 4 covers the specific heat capacity and the three content
				// ratios.
				System.Collections.Generic.List<IfcId> propertyIfcIds = new System.Collections.Generic.List<IfcId>(4);
				int nextAvailableId = System.Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;
				if (entity2x3.SpecificHeatCapacity.Data == DataEntry.Value)
				{
					// Specific heat capacity keeps its own measure type. The three gas contents
					// below become positive ratio measures.
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "SpecificHeatCapacity", Ifc4.IfcSpecificHeatCapacityMeasure.Spawn(db4, entity2x3.SpecificHeatCapacity.Value).IfcId, nextAvailableId);
				}
				if (entity2x3.N20Content.Data == DataEntry.Value)
				{
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "N2OContent", Ifc4.IfcPositiveRatioMeasure.Spawn(db4, entity2x3.N20Content.Value).IfcId, nextAvailableId);
				}
				if (entity2x3.COContent.Data == DataEntry.Value)
				{
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "COContent", Ifc4.IfcPositiveRatioMeasure.Spawn(db4, entity2x3.COContent.Value).IfcId, nextAvailableId);
				}
				if (entity2x3.CO2Content.Data == DataEntry.Value)
				{
					nextAvailableId = Ifc4.Conversion.SpawnPropertySingleValue(db4, propertyIfcIds, "CO2Content", Ifc4.IfcPositiveRatioMeasure.Spawn(db4, entity2x3.CO2Content.Value).IfcId, nextAvailableId);
				}
				if (propertyIfcIds.Count > 0)
				{
					// Passes the source class name so the resulting properties carry their origin.
					SpawnMaterialProperties(entity2x3, db4, "Ifc2x3.IfcProductsOfCombustionProperties", propertyIfcIds);
					return;
				}
			}
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, ("Ifc2x3.IfcProductsOfCombustionProperties " + entity2x3.IfcId.ToIfcString() + " does not connect properties to a material : skipping conversion."));
		}
		/// <summary>
		/// Custom handling of IfcExtendedMaterialProperties
		/// </summary>
		private static void CustomConvertExtendedMaterialProperties(Ifc4.IfcDatabase db4, IfcExtendedMaterialProperties entity2x3)
		{
			// The extended properties already exist as property entities. No new ids are spawned
			// here; the existing collection is passed straight to Ifc4.IfcMaterialProperties under
			// the source IfcId. A missing or empty ExtendedProperties collection counts as having
			// nothing to connect.
			if ((entity2x3.Material.Data == DataEntry.Value) && (entity2x3.Material.Value.IsReference) && (entity2x3.ExtendedProperties.Data == DataEntry.Value) && (entity2x3.ExtendedProperties.Value.Count > 0))
			{
				new Ifc4.IfcMaterialProperties(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.ExtendedProperties, entity2x3.Material);
			}
			else
			{
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, ("Ifc2x3.IfcExtendedMaterialProperties " + entity2x3.IfcId.ToIfcString() + " does not connect properties to a material : skipping conversion."));
			}
		}
		/// <summary>
		/// Custom handling of IfcPresentationStyleAssignment
		/// </summary>
		private static void CustomConvertPresentationStyleAssignment(Ifc4.IfcDatabase db4, IfcPresentationStyleAssignment entity2x3)
		{
			// Starts from the source Styles entry. If it is unset, it reaches the constructor
			// unchanged.
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> styles = entity2x3.Styles;
			if (styles.Data == DataEntry.Value)
			{
				System.Collections.Generic.List<IfcId> newStyles = new System.Collections.Generic.List<IfcId>();
				foreach (IfcId styleId in styles.Value)
				{
					// The class is looked up in the source database because these ids still refer
					// to source entities. Each null id or IfcSymbolStyle entry is dropped with its
					// own warning; every other style is kept in its original order.
					if (styleId.IsNull || (entity2x3.Database.GetClassId(styleId) == IfcClassId.IfcSymbolStyle))
					{
						Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Removing " + styleId.ToIfcString() + " from Ifc2x3.PresentationStyleAssignment " + entity2x3.IfcId.ToIfcString() + " attribute Styles.");
					}
					else
					{
						newStyles.Add(styleId);
					}
				}
				// When every style was removed, the attribute stays a Value holding the shared
				// empty collection rather than becoming Null.
				if (newStyles.Count == 0)
				{
					styles = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, ImportIO.EmptyIfcIdCollection);
				}
				else
				{
					styles = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, new System.Collections.ObjectModel.ReadOnlyCollection<IfcId>(newStyles.ToArray()));
				}
			}
			// Builds the Ifc4 assignment under the same IfcId, using the filtered or original
			// styles.
			new Ifc4.IfcPresentationStyleAssignment(db4, entity2x3.IfcId, styles);
		}
		/// <summary>
		/// Custom handling of IfcPresentationLayerAssignment
		/// </summary>
		private static void CustomConvertPresentationLayerAssignment(Ifc4.IfcDatabase db4, IfcPresentationLayerAssignment entity2x3)
		{
			// Items are filtered like styles, but against _ditchedLayeredItems, the set of source
			// class ids whose items are dropped from layer assignments.
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> assignedItems = entity2x3.AssignedItems;
			if (assignedItems.Data == DataEntry.Value)
			{
				System.Collections.Generic.List<IfcId> newAssignedItems = new System.Collections.Generic.List<IfcId>();
				foreach (IfcId itemId in assignedItems.Value)
				{
					// The class lookup uses the source database, because these item ids have not
					// been remapped.
					if (itemId.IsNull || (_ditchedLayeredItems.Contains(entity2x3.Database.GetClassId(itemId))))
					{
						Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Removing " + itemId.ToIfcString() + " from Ifc2x3.PresentationLayerAssignment " + entity2x3.IfcId.ToIfcString() + " attribute AssignedItems.");
					}
					else
					{
						newAssignedItems.Add(itemId);
					}
				}
				// An assignment left with no items still carries a Value with an empty collection,
				// not Null.
				if (newAssignedItems.Count == 0)
				{
					assignedItems = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, ImportIO.EmptyIfcIdCollection);
				}
				else
				{
					assignedItems = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, new System.Collections.ObjectModel.ReadOnlyCollection<IfcId>(newAssignedItems.ToArray()));
				}
			}
			// Name, Description and Identifier pass through unchanged; only AssignedItems may
			// differ.
			new Ifc4.IfcPresentationLayerAssignment(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, assignedItems, entity2x3.Identifier);
		}
		/// <summary>
		/// Custom handling of IfcPresentationLayerWithStyle
		/// </summary>
		private static void CustomConvertPresentationLayerWithStyle(Ifc4.IfcDatabase db4, IfcPresentationLayerWithStyle entity2x3)
		{
			// AssignedItems is filtered exactly as in CustomConvertPresentationLayerAssignment,
			// with warnings naming this class instead.
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> assignedItems = entity2x3.AssignedItems;
			if (assignedItems.Data == DataEntry.Value)
			{
				System.Collections.Generic.List<IfcId> newAssignedItems = new System.Collections.Generic.List<IfcId>();
				foreach (IfcId itemId in assignedItems.Value)
				{
					if (itemId.IsNull || (_ditchedLayeredItems.Contains(entity2x3.Database.GetClassId(itemId))))
					{
						Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Removing " + itemId.ToIfcString() + " from Ifc2x3.PresentationLayerWithStyle " + entity2x3.IfcId.ToIfcString() + " attribute AssignedItems.");
					}
					else
					{
						newAssignedItems.Add(itemId);
					}
				}
				if (newAssignedItems.Count == 0)
				{
					assignedItems = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, ImportIO.EmptyIfcIdCollection);
				}
				else
				{
					assignedItems = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, new System.Collections.ObjectModel.ReadOnlyCollection<IfcId>(newAssignedItems.ToArray()));
				}
			}
			// LayerStyles gets its own filter, which drops null ids, IfcNullStyle and
			// IfcSymbolStyle entries.
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> layerStyles = entity2x3.LayerStyles;
			if (layerStyles.Data == DataEntry.Value)
			{
				System.Collections.Generic.List<IfcId> newLayerStyles = new System.Collections.Generic.List<IfcId>();
				foreach (IfcId styleId in layerStyles.Value)
				{
					// For a non-null id, GetClassId on the source database may be called twice,
					// once for each style class compared.
					if (styleId.IsNull || (entity2x3.Database.GetClassId(styleId) == IfcClassId.IfcNullStyle) || (entity2x3.Database.GetClassId(styleId) == IfcClassId.IfcSymbolStyle))
					{
						Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Removing " + styleId.ToIfcString() + " from Ifc2x3.PresentationLayerWithStyle " + entity2x3.IfcId.ToIfcString() + " attribute LayerStyles.");
					}
					else
					{
						newLayerStyles.Add(styleId);
					}
				}
				// An all-removed style list becomes an empty Value, matching the handling of
				// AssignedItems.
				if (newLayerStyles.Count == 0)
				{
					layerStyles = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, ImportIO.EmptyIfcIdCollection);
				}
				else
				{
					layerStyles = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, new System.Collections.ObjectModel.ReadOnlyCollection<IfcId>(newLayerStyles.ToArray()));
				}
			}
			// LayerOn, LayerFrozen and LayerBlocked pass through unchanged alongside the two
			// filtered lists.
			new Ifc4.IfcPresentationLayerWithStyle(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, assignedItems, entity2x3.Identifier, entity2x3.LayerOn, entity2x3.LayerFrozen, entity2x3.LayerBlocked, layerStyles);
		}
		/// <summary>
		/// Builds an Ifc4 IfcTask from an Ifc2x3 task. taskTime is an optional, already-converted
		/// entry, and a call without it leaves TaskTime Null.
		/// </summary>
		private static void CustomConvertTask(Ifc4.IfcDatabase db4, IfcTask entity2x3, Entry<IfcId>? taskTime = null)
		{
			// Without taskTime, nothing is done if db4 already holds an IfcTask at this id, so an
			// earlier conversion is not repeated. With taskTime, the task is always constructed,
			// so the time entry can be attached. For example, a plain call after a call that
			// supplied a task time leaves the earlier task in place.
			if (taskTime.HasValue || (db4.GetClassId(entity2x3.IfcId) != Ifc4.IfcClassId.IfcTask))
			{
				// The argument after TaskId and the final task-type enum are always Null. The task
				// time slot takes the supplied taskTime, or Null when none was given.
				new Ifc4.IfcTask(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.TaskId, new Entry<IfcId>(DataEntry.Null, IfcId.Null), entity2x3.Status, entity2x3.WorkMethod, entity2x3.IsMilestone, entity2x3.Priority, taskTime.HasValue ? taskTime.Value : new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<Ifc4.IfcTaskTypeEnum>(DataEntry.Null, Ifc4.IfcTaskTypeEnum.NULL));
			}
		}
		/// <summary>
		/// Custom handling of IfcWorkPlan
		/// </summary>
		private static void CustomConvertWorkPlan(Ifc4.IfcDatabase db4, IfcWorkPlan entity2x3)
		{
			// Dates are converted from the source database into IfcDateTime entries, and durations
			// and float go through ConvertTimeMeasure into IfcDuration entries, all before the
			// Ifc4 constructor runs.
			Entry<IfcId> creationDate = ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.CreationDate, Ifc4.IfcClassId.IfcDateTime);
			Entry<IfcId> startTime = ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.StartTime, Ifc4.IfcClassId.IfcDateTime);
			Entry<IfcId> finishTime = ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.FinishTime, Ifc4.IfcClassId.IfcDateTime);
			Entry<IfcId> duration = ConvertTimeMeasure(db4, entity2x3.Duration, Ifc4.IfcClassId.IfcDuration);
			Entry<IfcId> totalFloat = ConvertTimeMeasure(db4, entity2x3.TotalFloat, Ifc4.IfcClassId.IfcDuration);
			Entry<IfcId> objectType = entity2x3.ObjectType;
			// The Ifc4 constructor receives no UserDefinedControlType, so the text is folded into
			// ObjectType. For example, ObjectType "A" with UserDefinedControlType "B" yields "A;
			// UserDefinedControlType = B"; with ObjectType unset, it yields
			// "UserDefinedControlType = B".
			if (entity2x3.UserDefinedControlType.Data == DataEntry.Value)
			{
				string objectTypeValue = (objectType.Data == DataEntry.Value) ? (entity2x3.Database.GetString(objectType.Value) + "; ") : "";
				objectTypeValue = objectTypeValue + "UserDefinedControlType = " + entity2x3.Database.GetString(entity2x3.UserDefinedControlType.Value);
				// The combined text is inserted into db4 as a new string, so the entry now refers
				// to db4 and is printed against db4 in the message below.
				objectType = new Entry<IfcId>(DataEntry.Value, db4.InsertString(objectTypeValue));
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, "IfcWorkPlan " + entity2x3.IfcId.ToIfcString() + " : Placing UserDefinedControlType " + ImportIO.SelectToIfcString(entity2x3.UserDefinedControlType, entity2x3.Database) + " in ObjectType " + ImportIO.SelectToIfcString(objectType, db4));
			}
			// WorkControlType is translated by ConvertWorkPlanTypeEnum; every other argument
			// passes through unchanged or comes from the conversions above.
			new Ifc4.IfcWorkPlan(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, objectType, entity2x3.Identifier, creationDate, entity2x3.Creators, entity2x3.Purpose, duration, totalFloat, startTime, finishTime, ConvertWorkPlanTypeEnum(entity2x3.WorkControlType));
		}
		/// <summary>
		/// Custom handling of IfcWorkSchedule
		/// </summary>
		private static void CustomConvertWorkSchedule(Ifc4.IfcDatabase db4, IfcWorkSchedule entity2x3)
		{
			// Mirrors CustomConvertWorkPlan, except that the final constructor uses
			// ConvertWorkScheduleTypeEnum.
			Entry<IfcId> creationDate = ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.CreationDate, Ifc4.IfcClassId.IfcDateTime);
			Entry<IfcId> startTime = ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.StartTime, Ifc4.IfcClassId.IfcDateTime);
			Entry<IfcId> finishTime = ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.FinishTime, Ifc4.IfcClassId.IfcDateTime);
			Entry<IfcId> duration = ConvertTimeMeasure(db4, entity2x3.Duration, Ifc4.IfcClassId.IfcDuration);
			Entry<IfcId> totalFloat = ConvertTimeMeasure(db4, entity2x3.TotalFloat, Ifc4.IfcClassId.IfcDuration);
			Entry<IfcId> objectType = entity2x3.ObjectType;
			// Folds the user-defined control type into ObjectType, using the same "; " joining as
			// the work plan conversion.
			if (entity2x3.UserDefinedControlType.Data == DataEntry.Value)
			{
				string objectTypeValue = (objectType.Data == DataEntry.Value) ? (entity2x3.Database.GetString(objectType.Value) + "; ") : "";
				objectTypeValue = objectTypeValue + "UserDefinedControlType = " + entity2x3.Database.GetString(entity2x3.UserDefinedControlType.Value);
				objectType = new Entry<IfcId>(DataEntry.Value, db4.InsertString(objectTypeValue));
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, "IfcWorkSchedule " + entity2x3.IfcId.ToIfcString() + " : Placing UserDefinedControlType " + ImportIO.SelectToIfcString(entity2x3.UserDefinedControlType, entity2x3.Database) + " in ObjectType " + ImportIO.SelectToIfcString(objectType, db4));
			}
			new Ifc4.IfcWorkSchedule(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, objectType, entity2x3.Identifier, creationDate, entity2x3.Creators, entity2x3.Purpose, duration, totalFloat, startTime, finishTime, ConvertWorkScheduleTypeEnum(entity2x3.WorkControlType));
		}
		/// <summary>
		/// Custom handling of IfcProcedure
		/// </summary>
		private static void CustomConvertProcedure(Ifc4.IfcDatabase db4, IfcProcedure entity2x3)
		{
			Entry<IfcId> objectType = entity2x3.ObjectType;
			// Only a non-empty UserDefinedProcedureType is carried over; an empty string leaves
			// ObjectType untouched.
			if (entity2x3.UserDefinedProcedureType.Data == DataEntry.Value)
			{
				string procedureType = entity2x3.Database.GetString(entity2x3.UserDefinedProcedureType.Value);
				if (procedureType.Length > 0)
				{
					// An unset or empty ObjectType counts as absent. For example, ObjectType ""
					// with procedure type "X" gives "UserDefinedProcedureType = X", while
					// ObjectType "A" gives "A; UserDefinedProcedureType = X".
					if ((objectType.Data != DataEntry.Value) || (entity2x3.Database.GetString(objectType.Value).Length == 0))
					{
						objectType = new Entry<IfcId>(DataEntry.Value, db4.InsertString("UserDefinedProcedureType = " + procedureType));
					}
					else
					{
						objectType = new Entry<IfcId>(DataEntry.Value, db4.InsertString(entity2x3.Database.GetString(objectType.Value) + "; UserDefinedProcedureType = " + procedureType));
					}
				}
			}
			// The argument after ProcedureID is always Null, and ProcedureType is mapped by
			// ConvertProcedureTypeEnum.
			new Ifc4.IfcProcedure(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, objectType, entity2x3.ProcedureID, new Entry<IfcId>(DataEntry.Null, IfcId.Null), ConvertProcedureTypeEnum(entity2x3.ProcedureType));
		}
		/// <summary>
		/// Custom handling of IfcScheduleTimeControl
		/// </summary>
		private static void CustomConvertScheduleTimeControl(Ifc4.IfcDatabase db4, IfcScheduleTimeControl entity2x3)
		{
			// The GlobalId warning is unconditional, since every schedule time control carries a
			// GlobalId that IfcTaskTime has no place for. The attributes below are reported only
			// when they hold a value.
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcScheduleTimeControl " + entity2x3.IfcId.ToIfcString() + " attribute GlobalId = " + entity2x3.GlobalId.ToIfcString() + " cannot be converted to Ifc4.IfcTaskTime : attribute is skipped.");
			if (entity2x3.OwnerHistory.Data == DataEntry.Value)
			{
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcScheduleTimeControl " + entity2x3.IfcId.ToIfcString() + " attribute OwnerHistory = " + entity2x3.OwnerHistory.ToIfcString() + " cannot be converted to Ifc4.IfcTaskTime : attribute is skipped.");
			}
			if (entity2x3.Description.Data == DataEntry.Value)
			{
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcScheduleTimeControl " + entity2x3.IfcId.ToIfcString() + " attribute Description = " + ImportIO.SelectToIfcString(entity2x3.Description, entity2x3.Database) + " cannot be converted to Ifc4.IfcTaskTime : attribute is skipped.");
			}
			if (entity2x3.ObjectType.Data == DataEntry.Value)
			{
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcScheduleTimeControl " + entity2x3.IfcId.ToIfcString() + " attribute ObjectType = " + ImportIO.SelectToIfcString(entity2x3.ObjectType, entity2x3.Database) + " cannot be converted to Ifc4.IfcTaskTime : attribute is skipped.");
			}
			if (entity2x3.StartFloat.Data == DataEntry.Value)
			{
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcScheduleTimeControl " + entity2x3.IfcId.ToIfcString() + " attribute StartFloat = " + entity2x3.StartFloat.ToIfcString() + " cannot be converted to Ifc4.IfcTaskTime : attribute is skipped.");
			}
			if (entity2x3.FinishFloat.Data == DataEntry.Value)
			{
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcScheduleTimeControl " + entity2x3.IfcId.ToIfcString() + " attribute FinishFloat = " + entity2x3.FinishFloat.ToIfcString() + " cannot be converted to Ifc4.IfcTaskTime : attribute is skipped.");
			}
			// Only Name carries over directly. The three arguments after it are Null, and each
			// date or duration is converted from the source database in constructor order.
			// IsCritical and Completion pass through unchanged.
			new Ifc4.IfcTaskTime(db4, entity2x3.IfcId, entity2x3.Name, new Entry<Ifc4.IfcDataOriginEnum>(DataEntry.Null, Ifc4.IfcDataOriginEnum.NULL), new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<Ifc4.IfcTaskDurationEnum>(DataEntry.Null, Ifc4.IfcTaskDurationEnum.NULL), ConvertTimeMeasure(db4, entity2x3.ScheduleDuration, Ifc4.IfcClassId.IfcDuration), ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.ScheduleStart, Ifc4.IfcClassId.IfcDateTime), ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.ScheduleFinish, Ifc4.IfcClassId.IfcDateTime), ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.EarlyStart, Ifc4.IfcClassId.IfcDateTime), ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.EarlyFinish, Ifc4.IfcClassId.IfcDateTime), ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.LateStart, Ifc4.IfcClassId.IfcDateTime), ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.LateFinish, Ifc4.IfcClassId.IfcDateTime), ConvertTimeMeasure(db4, entity2x3.FreeFloat, Ifc4.IfcClassId.IfcDuration), ConvertTimeMeasure(db4, entity2x3.TotalFloat, Ifc4.IfcClassId.IfcDuration), entity2x3.IsCritical, ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.StatusTime, Ifc4.IfcClassId.IfcDateTime), ConvertTimeMeasure(db4, entity2x3.ActualDuration, Ifc4.IfcClassId.IfcDuration), ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.ActualStart, Ifc4.IfcClassId.IfcDateTime), ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.ActualFinish, Ifc4.IfcClassId.IfcDateTime), ConvertTimeMeasure(db4, entity2x3.RemainingTime, Ifc4.IfcClassId.IfcDuration), entity2x3.Completion);
		}
	}
}
