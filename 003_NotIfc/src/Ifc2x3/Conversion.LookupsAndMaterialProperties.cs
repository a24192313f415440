/*
 * Converts Ifc2x3 data into an Ifc4 database. It maps Ifc2x3 enum entries to their Ifc4
 * equivalents, looks up per-class conversion delegates by class id, and rebuilds the Ifc2x3
 * material-property entities as one Ifc4 IfcMaterialProperties holding a list of named
 * single-value properties. Each CustomConvert method first checks that the entity refers to a
 * material. It then picks a starting id one above the largest id in either database and threads
 * that counter through every property it spawns, each spawn returning the next free id. Finally it
 * creates the IfcMaterialProperties under the Ifc2x3 entity's own id. When there is no material
 * reference or no attribute holds a value, a warning is logged and nothing is created.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public static partial class Conversion
	{
		/// <summary>
		/// Any Data state other than Value is passed through unchanged with NULL as payload, so an
		/// absent or derived attribute stays absent after conversion. Each listed Ifc2x3 member
		/// maps to the Ifc4 member of the same name. A value not listed still reports Data Value
		/// but carries NULL.
		/// </summary>
		static Entry<Ifc4.IfcWindowStyleOperationEnum> ConvertWindowStyleOperationEnum(Entry<IfcWindowStyleOperationEnum> original)
		{
			if (original.Data != DataEntry.Value)
				return new Entry<Ifc4.IfcWindowStyleOperationEnum>(original.Data, Ifc4.IfcWindowStyleOperationEnum.NULL);
			switch (original.Value)
			{
				case IfcWindowStyleOperationEnum.SINGLE_PANEL: return new Entry<Ifc4.IfcWindowStyleOperationEnum>(DataEntry.Value, Ifc4.IfcWindowStyleOperationEnum.SINGLE_PANEL);
				case IfcWindowStyleOperationEnum.DOUBLE_PANEL_VERTICAL: return new Entry<Ifc4.IfcWindowStyleOperationEnum>(DataEntry.Value, Ifc4.IfcWindowStyleOperationEnum.DOUBLE_PANEL_VERTICAL);
				case IfcWindowStyleOperationEnum.DOUBLE_PANEL_HORIZONTAL: return new Entry<Ifc4.IfcWindowStyleOperationEnum>(DataEntry.Value, Ifc4.IfcWindowStyleOperationEnum.DOUBLE_PANEL_HORIZONTAL);
				case IfcWindowStyleOperationEnum.TRIPLE_PANEL_VERTICAL: return new Entry<Ifc4.IfcWindowStyleOperationEnum>(DataEntry.Value, Ifc4.IfcWindowStyleOperationEnum.TRIPLE_PANEL_VERTICAL);
				case IfcWindowStyleOperationEnum.TRIPLE_PANEL_BOTTOM: return new Entry<Ifc4.IfcWindowStyleOperationEnum>(DataEntry.Value, Ifc4.IfcWindowStyleOperationEnum.TRIPLE_PANEL_BOTTOM);
				case IfcWindowStyleOperationEnum.TRIPLE_PANEL_TOP: return new Entry<Ifc4.IfcWindowStyleOperationEnum>(DataEntry.Value, Ifc4.IfcWindowStyleOperationEnum.TRIPLE_PANEL_TOP);
				case IfcWindowStyleOperationEnum.TRIPLE_PANEL_LEFT: return new Entry<Ifc4.IfcWindowStyleOperationEnum>(DataEntry.Value, Ifc4.IfcWindowStyleOperationEnum.TRIPLE_PANEL_LEFT);
				case IfcWindowStyleOperationEnum.TRIPLE_PANEL_RIGHT: return new Entry<Ifc4.IfcWindowStyleOperationEnum>(DataEntry.Value, Ifc4.IfcWindowStyleOperationEnum.TRIPLE_PANEL_RIGHT);
				case IfcWindowStyleOperationEnum.TRIPLE_PANEL_HORIZONTAL: return new Entry<Ifc4.IfcWindowStyleOperationEnum>(DataEntry.Value, Ifc4.IfcWindowStyleOperationEnum.TRIPLE_PANEL_HORIZONTAL);
				case IfcWindowStyleOperationEnum.USERDEFINED: return new Entry<Ifc4.IfcWindowStyleOperationEnum>(DataEntry.Value, Ifc4.IfcWindowStyleOperationEnum.USERDEFINED);
				case IfcWindowStyleOperationEnum.NOTDEFINED: return new Entry<Ifc4.IfcWindowStyleOperationEnum>(DataEntry.Value, Ifc4.IfcWindowStyleOperationEnum.NOTDEFINED);
				// Reached by any enum value outside the listed cases, for example one cast from an
				// out-of-range integer; the entry is marked Value yet holds NULL.
				default: return new Entry<Ifc4.IfcWindowStyleOperationEnum>(DataEntry.Value, Ifc4.IfcWindowStyleOperationEnum.NULL);
			}
		}
		/// <summary>
		/// The single Ifc2x3 IfcWorkControlTypeEnum feeds two Ifc4 enums. This overload targets
		/// IfcWorkPlanTypeEnum, with the same null handling and same-name mapping as the window
		/// style conversion above.
		/// </summary>
		static Entry<Ifc4.IfcWorkPlanTypeEnum> ConvertWorkPlanTypeEnum(Entry<IfcWorkControlTypeEnum> original)
		{
			if (original.Data != DataEntry.Value)
				return new Entry<Ifc4.IfcWorkPlanTypeEnum>(original.Data, Ifc4.IfcWorkPlanTypeEnum.NULL);
			switch (original.Value)
			{
				case IfcWorkControlTypeEnum.ACTUAL: return new Entry<Ifc4.IfcWorkPlanTypeEnum>(DataEntry.Value, Ifc4.IfcWorkPlanTypeEnum.ACTUAL);
				case IfcWorkControlTypeEnum.BASELINE: return new Entry<Ifc4.IfcWorkPlanTypeEnum>(DataEntry.Value, Ifc4.IfcWorkPlanTypeEnum.BASELINE);
				case IfcWorkControlTypeEnum.PLANNED: return new Entry<Ifc4.IfcWorkPlanTypeEnum>(DataEntry.Value, Ifc4.IfcWorkPlanTypeEnum.PLANNED);
				case IfcWorkControlTypeEnum.USERDEFINED: return new Entry<Ifc4.IfcWorkPlanTypeEnum>(DataEntry.Value, Ifc4.IfcWorkPlanTypeEnum.USERDEFINED);
				case IfcWorkControlTypeEnum.NOTDEFINED: return new Entry<Ifc4.IfcWorkPlanTypeEnum>(DataEntry.Value, Ifc4.IfcWorkPlanTypeEnum.NOTDEFINED);
				default: return new Entry<Ifc4.IfcWorkPlanTypeEnum>(DataEntry.Value, Ifc4.IfcWorkPlanTypeEnum.NULL);
			}
		}
		/// <summary>
		/// Same source enum and same case list as ConvertWorkPlanTypeEnum, but producing
		/// IfcWorkScheduleTypeEnum; a member added to one mapping needs adding to the other.
		/// </summary>
		static Entry<Ifc4.IfcWorkScheduleTypeEnum> ConvertWorkScheduleTypeEnum(Entry<IfcWorkControlTypeEnum> original)
		{
			if (original.Data != DataEntry.Value)
				return new Entry<Ifc4.IfcWorkScheduleTypeEnum>(original.Data, Ifc4.IfcWorkScheduleTypeEnum.NULL);
			switch (original.Value)
			{
				case IfcWorkControlTypeEnum.ACTUAL: return new Entry<Ifc4.IfcWorkScheduleTypeEnum>(DataEntry.Value, Ifc4.IfcWorkScheduleTypeEnum.ACTUAL);
				case IfcWorkControlTypeEnum.BASELINE: return new Entry<Ifc4.IfcWorkScheduleTypeEnum>(DataEntry.Value, Ifc4.IfcWorkScheduleTypeEnum.BASELINE);
				case IfcWorkControlTypeEnum.PLANNED: return new Entry<Ifc4.IfcWorkScheduleTypeEnum>(DataEntry.Value, Ifc4.IfcWorkScheduleTypeEnum.PLANNED);
				case IfcWorkControlTypeEnum.USERDEFINED: return new Entry<Ifc4.IfcWorkScheduleTypeEnum>(DataEntry.Value, Ifc4.IfcWorkScheduleTypeEnum.USERDEFINED);
				case IfcWorkControlTypeEnum.NOTDEFINED: return new Entry<Ifc4.IfcWorkScheduleTypeEnum>(DataEntry.Value, Ifc4.IfcWorkScheduleTypeEnum.NOTDEFINED);
				default: return new Entry<Ifc4.IfcWorkScheduleTypeEnum>(DataEntry.Value, Ifc4.IfcWorkScheduleTypeEnum.NULL);
			}
		}
		/// <summary>
		/// Returns the delegate that copies a value-like Ifc2x3 item into db4. Two class ids get
		/// lambdas built here; every other id is looked up in _inlineConversions after subtracting
		/// 167. An id outside the table yields null, so callers must check for null before
		/// invoking.
		/// </summary>
		public static Action<IfcBase, Ifc4.IfcDatabase> GetInlineConversion(IfcClassId classId)
		{
			switch (classId)
			{
				// The string keeps its IfcId and Value, so references to it from other converted
				// entities still resolve in db4.
				case IfcClassId.ObteviaString: return (item, db4) => new Ifc4.ObteviaString(db4, item.IfcId, ((ObteviaString)item).Value);
				case IfcClassId.IfcNullStyle: return (item, db4) => new Ifc4.IfcNullStyleClass(db4, item.IfcId);
			}
			// Example: a class id with numeric value 170 gives index 3, the fourth table slot; any
			// id below 167 gives a negative index and returns null.
			int index = (int)classId - 167;
			if (index < 0 || index >= _inlineConversions.Length)
				return null;
			return _inlineConversions[index];
		}
		/// <summary>
		/// Uses an offset of 284 into _entityConversions. Unlike GetInlineConversion, an unmapped
		/// id returns a delegate that does nothing rather than null, so callers can invoke the
		/// result unconditionally and such entities produce nothing in db4.
		/// </summary>
		public static Action<IfcBase, Ifc4.IfcDatabase> GetEntityConversion(IfcClassId classId)
		{
			int index = (int)classId - 284;
			if (index < 0 || index >= _entityConversions.Length)
				return (_, __) => { };
			return _entityConversions[index];
		}

		/// <summary>
		/// Creates the Ifc4 IfcMaterialProperties under the same IfcId as the Ifc2x3 entity it
		/// replaces. The name string is inserted into db4 and referenced by id, and the description
		/// is left null. The id list is copied with ToArray, so later changes to the caller's list
		/// do not affect it. The Material entry is carried over unchanged.
		/// </summary>
		static void SpawnMaterialProperties(IfcMaterialProperties entity2x3, Ifc4.IfcDatabase db4, string name, List<IfcId> properties)
		{
			new Ifc4.IfcMaterialProperties(db4, entity2x3.IfcId,
				new Entry<IfcId>(DataEntry.Value, db4.InsertString(name)),
				new Entry<IfcId>(DataEntry.Null, IfcId.Null),
				new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(properties.ToArray())),
				entity2x3.Material);
		}
		/// <summary>
		/// Shared by the three mechanical converters for the five attributes common to them. Each
		/// attribute in the Value state becomes one single-value property, wrapped in the matching
		/// Ifc4 measure type and appended to properties. The caller must keep the returned counter,
		/// or later spawns would reuse ids already handed out here.
		/// </summary>
		static int AppendMechanicalMaterialProperties(List<IfcId> properties, Ifc4.IfcDatabase db4, IfcMechanicalMaterialProperties entity2x3, int nextIfcId)
		{
			if (entity2x3.DynamicViscosity.Data == DataEntry.Value)
			{
				nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "DynamicViscosity", Ifc4.IfcDynamicViscosityMeasure.Spawn(db4, entity2x3.DynamicViscosity.Value).IfcId, nextIfcId);
			}
			if (entity2x3.YoungModulus.Data == DataEntry.Value)
			{
				nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "YoungModulus", Ifc4.IfcModulusOfElasticityMeasure.Spawn(db4, entity2x3.YoungModulus.Value).IfcId, nextIfcId);
			}
			if (entity2x3.ShearModulus.Data == DataEntry.Value)
			{
				nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "ShearModulus", Ifc4.IfcModulusOfElasticityMeasure.Spawn(db4, entity2x3.ShearModulus.Value).IfcId, nextIfcId);
			}
			if (entity2x3.PoissonRatio.Data == DataEntry.Value)
			{
				nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "PoissonRatio", Ifc4.IfcPositiveRatioMeasure.Spawn(db4, entity2x3.PoissonRatio.Value).IfcId, nextIfcId);
			}
			if (entity2x3.ThermalExpansionCoefficient.Data == DataEntry.Value)
			{
				nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "ThermalExpansionCoefficient", Ifc4.IfcThermalExpansionCoefficientMeasure.Spawn(db4, entity2x3.ThermalExpansionCoefficient.Value).IfcId, nextIfcId);
			}
			return nextIfcId;
		}
		/// <summary>
		/// Needs Material to hold a value that is a reference; a list capacity of 5 covers the five
		/// shared mechanical attributes.
		/// </summary>
		static void CustomConvertMechanicalMaterialProperties(Ifc4.IfcDatabase db4, IfcMechanicalMaterialProperties entity2x3)
		{
			if (entity2x3.Material.Data == DataEntry.Value && entity2x3.Material.Value.IsReference)
			{
				var properties = new List<IfcId>(5);
				// Ids spawned here must not collide with entities already in db4, nor with Ifc2x3
				// ids that other conversions carry over unchanged. Example: db4 max 500 and Ifc2x3
				// max 800 give a start of 801.
				int nextIfcId = Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;
				nextIfcId = AppendMechanicalMaterialProperties(properties, db4, entity2x3, nextIfcId);
				// An entity with a material but no set attribute falls through to the same warning
				// as one without a material.
				if (properties.Count > 0)
				{
					SpawnMaterialProperties(entity2x3, db4, "Ifc2x3.IfcMechanicalMaterialProperties", properties);
					return;
				}
			}
			// Skipped entities get no Ifc4 counterpart; the warning names the Ifc2x3 id so the
			// dropped entity can be located in the source data.
			Messages.Handle(Messages.Type.Warning, "Ifc2x3.IfcMechanicalMaterialProperties " + ImportIO.ToIfcString(entity2x3.IfcId) + " does not connect properties to a material : skipping conversion.");
		}
		/// <summary>
		/// Capacity 11 is the five shared attributes plus the six concrete ones. The free-text
		/// attributes become IfcText values and the numeric ones become pressure, length or ratio
		/// measures.
		/// </summary>
		static void CustomConvertMechanicalConcreteMaterialProperties(Ifc4.IfcDatabase db4, IfcMechanicalConcreteMaterialProperties entity2x3)
		{
			if (entity2x3.Material.Data == DataEntry.Value && entity2x3.Material.Value.IsReference)
			{
				var properties = new List<IfcId>(11);
				int nextIfcId = Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;
				nextIfcId = AppendMechanicalMaterialProperties(properties, db4, entity2x3, nextIfcId);
				// These checks run after the shared attributes, so concrete-specific properties
				// follow them in the list order.
				if (entity2x3.CompressiveStrength.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "CompressiveStrength", Ifc4.IfcPressureMeasure.Spawn(db4, entity2x3.CompressiveStrength.Value).IfcId, nextIfcId);
				}
				if (entity2x3.MaxAggregateSize.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "MaxAggregateSize", Ifc4.IfcPositiveLengthMeasure.Spawn(db4, entity2x3.MaxAggregateSize.Value).IfcId, nextIfcId);
				}
				if (entity2x3.AdmixturesDescription.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "AdmixturesDescription", Ifc4.IfcText.Spawn(db4, entity2x3.AdmixturesDescription.Value).IfcId, nextIfcId);
				}
				if (entity2x3.Workability.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "Workability", Ifc4.IfcText.Spawn(db4, entity2x3.Workability.Value).IfcId, nextIfcId);
				}
				if (entity2x3.ProtectivePoreRatio.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "ProtectivePoreRatio", Ifc4.IfcNormalisedRatioMeasure.Spawn(db4, entity2x3.ProtectivePoreRatio.Value).IfcId, nextIfcId);
				}
				if (entity2x3.WaterImpermeability.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "WaterImpermeability", Ifc4.IfcText.Spawn(db4, entity2x3.WaterImpermeability.Value).IfcId, nextIfcId);
				}
				if (properties.Count > 0)
				{
					SpawnMaterialProperties(entity2x3, db4, "Ifc2x3.IfcMechanicalConcreteMaterialProperties", properties);
					return;
				}
			}
			Messages.Handle(Messages.Type.Warning, "Ifc2x3.IfcMechanicalConcreteMaterialProperties " + ImportIO.ToIfcString(entity2x3.IfcId) + " does not connect properties to a material : skipping conversion.");
		}
		/// <summary>
		/// Capacity 12 is the five shared attributes, six steel scalars and one relaxation table.
		/// The relaxation table is added only when every entry can be converted.
		/// </summary>
		static void CustomConvertMechanicalSteelMaterialProperties(Ifc4.IfcDatabase db4, IfcMechanicalSteelMaterialProperties entity2x3)
		{
			if (entity2x3.Material.Data == DataEntry.Value && entity2x3.Material.Value.IsReference)
			{
				var properties = new List<IfcId>(12);
				int nextIfcId = Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;
				nextIfcId = AppendMechanicalMaterialProperties(properties, db4, entity2x3, nextIfcId);
				if (entity2x3.YieldStress.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "YieldStress", Ifc4.IfcPressureMeasure.Spawn(db4, entity2x3.YieldStress.Value).IfcId, nextIfcId);
				}
				if (entity2x3.UltimateStress.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "UltimateStress", Ifc4.IfcPressureMeasure.Spawn(db4, entity2x3.UltimateStress.Value).IfcId, nextIfcId);
				}
				if (entity2x3.UltimateStrain.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "UltimateStrain", Ifc4.IfcPositiveRatioMeasure.Spawn(db4, entity2x3.UltimateStrain.Value).IfcId, nextIfcId);
				}
				if (entity2x3.HardeningModule.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "HardeningModule", Ifc4.IfcModulusOfElasticityMeasure.Spawn(db4, entity2x3.HardeningModule.Value).IfcId, nextIfcId);
				}
				if (entity2x3.ProportionalStress.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "ProportionalStress", Ifc4.IfcPressureMeasure.Spawn(db4, entity2x3.ProportionalStress.Value).IfcId, nextIfcId);
				}
				if (entity2x3.PlasticStrain.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "PlasticStrain", Ifc4.IfcPositiveRatioMeasure.Spawn(db4, entity2x3.PlasticStrain.Value).IfcId, nextIfcId);
				}
				// An empty Relaxations list is treated like an absent one and adds no table.
				if (entity2x3.Relaxations.Data == DataEntry.Value && entity2x3.Relaxations.Value.Count > 0)
				{
					// Ids whose class is not IfcRelaxation are dropped, so this array can be
					// shorter than the original list; the length check below then rejects the
					// table.
					var relaxations = entity2x3.Relaxations.Value.Where(ifcId => IfcClassId.IfcRelaxation == entity2x3.Database.GetClassId(ifcId)).Select(ifcId => (IfcRelaxation)entity2x3.Database.GetObject(ifcId)).ToArray();
					// ToArray forces the measure spawns into db4 immediately. Entries whose
					// RelaxationValue or InitialStress is not in the Value state are filtered out,
					// which also shortens the arrays.
					var relaxationValues = relaxations.Select(item => item.RelaxationValue).Where(value => value.Data == DataEntry.Value).Select(value => Ifc4.IfcNormalisedRatioMeasure.Spawn(db4, value.Value).IfcId).ToArray();
					var initialStresses = relaxations.Select(item => item.InitialStress).Where(value => value.Data == DataEntry.Value).Select(value => Ifc4.IfcNormalisedRatioMeasure.Spawn(db4, value.Value).IfcId).ToArray();

					// If we don't have a relaxation value for every table entry,
					// then we can't convert the value to a IfcPropertyTableValue.
					if (relaxationValues.Length == entity2x3.Relaxations.Value.Count && initialStresses.Length == entity2x3.Relaxations.Value.Count)
					{
						// The table takes the next free id, and the postfix increment moves the
						// counter past it. Relaxation values become the defining column and
						// initial stresses the defined column at matching positions; expression,
						// both units and curve interpolation are left null.
						var propTableValue = new Ifc4.IfcPropertyTableValue(db4, new IfcId(nextIfcId++),
							new Entry<IfcId>(DataEntry.Value, db4.InsertString("Relaxations")),
							new Entry<IfcId>(DataEntry.Null, IfcId.Null),
							new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(relaxationValues)),
							new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(initialStresses)),
							new Entry<IfcId>(DataEntry.Null, IfcId.Null),
							new Entry<IfcId>(DataEntry.Null, IfcId.Null),
							new Entry<IfcId>(DataEntry.Null, IfcId.Null),
							new Entry<Ifc4.IfcCurveInterpolationEnum>(DataEntry.Null, Ifc4.IfcCurveInterpolationEnum.NULL));
						// The table is appended after all single-value properties, so it is the
						// last entry in the material property list.
						properties.Add(propTableValue.IfcId);
					}
					else
					{
						// Only the table is skipped; the scalar steel properties gathered so far
						// are still written out below.
						Messages.Handle(Messages.Type.Warning, "Ifc2x3.IfcMechanicalStressMaterialProperties " + ImportIO.ToIfcString(entity2x3.IfcId) + " has corrupted attribute Relaxations : skipping attribute conversion.");
					}
				}
				if (properties.Count > 0)
				{
					SpawnMaterialProperties(entity2x3, db4, "Ifc2x3.IfcMechanicalSteelMaterialProperties", properties);
					return;
				}
			}
			Messages.Handle(Messages.Type.Warning, "Ifc2x3.IfcMechanicalSteelMaterialProperties " + ImportIO.ToIfcString(entity2x3.IfcId) + " does not connect properties to a material : skipping conversion.");
		}
		/// <summary>
		/// Thermal properties have no shared mechanical part, so the four attributes are checked
		/// directly and the capacity matches that count.
		/// </summary>
		static void CustomConvertThermalMaterialProperties(Ifc4.IfcDatabase db4, IfcThermalMaterialProperties entity2x3)
		{
			if (entity2x3.Material.Data == DataEntry.Value && entity2x3.Material.Value.IsReference)
			{
				var properties = new List<IfcId>(4);
				int nextIfcId = Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;
				if (entity2x3.SpecificHeatCapacity.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "SpecificHeatCapacity", Ifc4.IfcSpecificHeatCapacityMeasure.Spawn(db4, entity2x3.SpecificHeatCapacity.Value).IfcId, nextIfcId);
				}
				if (entity2x3.BoilingPoint.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "BoilingPoint", Ifc4.IfcThermodynamicTemperatureMeasure.Spawn(db4, entity2x3.BoilingPoint.Value).IfcId, nextIfcId);
				}
				if (entity2x3.FreezingPoint.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "FreezingPoint", Ifc4.IfcThermodynamicTemperatureMeasure.Spawn(db4, entity2x3.FreezingPoint.Value).IfcId, nextIfcId);
				}
				if (entity2x3.ThermalConductivity.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "ThermalConductivity", Ifc4.IfcThermalConductivityMeasure.Spawn(db4, entity2x3.ThermalConductivity.Value).IfcId, nextIfcId);
				}
				if (properties.Count > 0)
				{
					SpawnMaterialProperties(entity2x3, db4, "Ifc2x3.IfcThermalMaterialProperties", properties);
					return;
				}
			}
			Messages.Handle(Messages.Type.Warning, "Ifc2x3.IfcThermalMaterialProperties " + ImportIO.ToIfcString(entity2x3.IfcId) + " does not connect properties to a material : skipping conversion.");
		}
		/// <summary>
		/// Five hygroscopic attributes, each converted to its own Ifc4 measure type; capacity 5
		/// matches them.
		/// </summary>
		static void CustomConvertHygroscopicMaterialProperties(Ifc4.IfcDatabase db4, IfcHygroscopicMaterialProperties entity2x3)
		{
			if (entity2x3.Material.Data == DataEntry.Value && entity2x3.Material.Value.IsReference)
			{
				var properties = new List<IfcId>(5);
				int nextIfcId = Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;
				if (entity2x3.UpperVaporResistanceFactor.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "UpperVaporResistanceFactor", Ifc4.IfcPositiveRatioMeasure.Spawn(db4, entity2x3.UpperVaporResistanceFactor.Value).IfcId, nextIfcId);
				}
				if (entity2x3.LowerVaporResistanceFactor.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "LowerVaporResistanceFactor", Ifc4.IfcPositiveRatioMeasure.Spawn(db4, entity2x3.LowerVaporResistanceFactor.Value).IfcId, nextIfcId);
				}
				if (entity2x3.IsothermalMoistureCapacity.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "IsothermalMoistureCapacity", Ifc4.IfcIsothermalMoistureCapacityMeasure.Spawn(db4, entity2x3.IsothermalMoistureCapacity.Value).IfcId, nextIfcId);
				}
				if (entity2x3.VaporPermeability.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "VaporPermeability", Ifc4.IfcVaporPermeabilityMeasure.Spawn(db4, entity2x3.VaporPermeability.Value).IfcId, nextIfcId);
				}
				if (entity2x3.MoistureDiffusivity.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "MoistureDiffusivity", Ifc4.IfcMoistureDiffusivityMeasure.Spawn(db4, entity2x3.MoistureDiffusivity.Value).IfcId, nextIfcId);
				}
				if (properties.Count > 0)
				{
					SpawnMaterialProperties(entity2x3, db4, "Ifc2x3.IfcHygroscopicMaterialProperties", properties);
					return;
				}
			}
			Messages.Handle(Messages.Type.Warning, "Ifc2x3.IfcHygroscopicMaterialProperties " + ImportIO.ToIfcString(entity2x3.IfcId) + " does not connect properties to a material : skipping conversion.");
		}
		/// <summary>
		/// Three general attributes. Porosity becomes a normalised ratio, while molecular weight
		/// and mass density keep their dedicated measure types.
		/// </summary>
		static void CustomConvertGeneralMaterialProperties(Ifc4.IfcDatabase db4, IfcGeneralMaterialProperties entity2x3)
		{
			if (entity2x3.Material.Data == DataEntry.Value && entity2x3.Material.Value.IsReference)
			{
				var properties = new List<IfcId>(3);
				int nextIfcId = Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;
				if (entity2x3.MolecularWeight.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "MolecularWeight", Ifc4.IfcMolecularWeightMeasure.Spawn(db4, entity2x3.MolecularWeight.Value).IfcId, nextIfcId);
				}
				if (entity2x3.Porosity.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "Porosity", Ifc4.IfcNormalisedRatioMeasure.Spawn(db4, entity2x3.Porosity.Value).IfcId, nextIfcId);
				}
				if (entity2x3.MassDensity.Data == DataEntry.Value)
				{
					nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "MassDensity", Ifc4.IfcMassDensityMeasure.Spawn(db4, entity2x3.MassDensity.Value).IfcId, nextIfcId);
				}
				if (properties.Count > 0)
				{
					SpawnMaterialProperties(entity2x3, db4, "Ifc2x3.IfcGeneralMaterialProperties", properties);
					return;
				}
			}
			Messages.Handle(Messages.Type.Warning, "Ifc2x3.IfcGeneralMaterialProperties " + ImportIO.ToIfcString(entity2x3.IfcId) + " does not connect properties to a material : skipping conversion.");
		}
	}
}
