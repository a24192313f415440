/*
 * Converts several IFC2x3 entity kinds into IFC4 entities in db4. For the three profile-properties
 * kinds, each attribute that holds a value is wrapped in an IFC4 measure entity and passed to
 * SpawnPropertySingleValue, which takes the shared properties list and returns the id counter to
 * use next. The finished list then goes to SpawnProfileProperties. Converted entities keep their
 * IFC2x3 ids (entity2x3.IfcId is passed through), so the id counter for new properties starts
 * above the larger maximum of both databases. Transport elements are rebuilt with their capacities
 * moved into a property set. Boundary conditions wrap each stiffness in a measure while keeping
 * its original Data state, and structural actions drop CausedBy with a warning.
 */
using System;
using System.Collections.Generic;
using NotIfc.Ifc4;
using NotIfc.Ifc2x3;
using Obtevia;

namespace NotIfc.Ifc2x3;
public static partial class Conversion
{
	/// <summary>
	/// Walks the five general profile attributes in a fixed order. For each one whose Data is
	/// DataEntry.Value, it spawns the matching IFC4 measure and passes that measure's id, the
	/// shared list and the counter to SpawnPropertySingleValue. The counter is reassigned after
	/// every call and then returned, so callers must continue from the returned value; reusing the
	/// value they passed in would hand out ids that are already taken. With no attribute set,
	/// nothing is appended and nextIfcId comes back unchanged, for example 501 in and 501 out.
	/// </summary>
	private static int AppendGeneralProfileProperties(List<IfcId> properties, NotIfc.Ifc4.IfcDatabase db4, IfcGeneralProfileProperties entity2x3, int nextIfcId)
	{
		// Each attribute gets the IFC4 measure type of its quantity: mass per length for the
		// weight, positive lengths for the perimeter and both plate thicknesses, and an area for
		// the cross section.
		if (entity2x3.PhysicalWeight.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "PhysicalWeight", NotIfc.Ifc4.IfcMassPerLengthMeasure.Spawn(db4, entity2x3.PhysicalWeight.Value).IfcId, nextIfcId);

		if (entity2x3.Perimeter.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "Perimeter", NotIfc.Ifc4.IfcPositiveLengthMeasure.Spawn(db4, entity2x3.Perimeter.Value).IfcId, nextIfcId);

		if (entity2x3.MinimumPlateThickness.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "MinimumPlateThickness", NotIfc.Ifc4.IfcPositiveLengthMeasure.Spawn(db4, entity2x3.MinimumPlateThickness.Value).IfcId, nextIfcId);

		if (entity2x3.MaximumPlateThickness.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "MaximumPlateThickness", NotIfc.Ifc4.IfcPositiveLengthMeasure.Spawn(db4, entity2x3.MaximumPlateThickness.Value).IfcId, nextIfcId);

		if (entity2x3.CrossSectionArea.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "CrossSectionArea", NotIfc.Ifc4.IfcAreaMeasure.Spawn(db4, entity2x3.CrossSectionArea.Value).IfcId, nextIfcId);

		return nextIfcId;
	}

	/// <summary>
	/// Follows the same pattern as AppendGeneralProfileProperties for the sixteen structural
	/// attributes, appending after whatever properties already holds. It adds only the structural
	/// part. Callers run the general part first themselves, which works because the structural
	/// entity is also accepted where IfcGeneralProfileProperties is expected.
	/// </summary>
	private static int AppendStructuralProfileProperties(List<IfcId> properties, NotIfc.Ifc4.IfcDatabase db4, IfcStructuralProfileProperties entity2x3, int nextIfcId)
	{
		if (entity2x3.TorsionalConstantX.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "TorsionalConstantX", NotIfc.Ifc4.IfcMomentOfInertiaMeasure.Spawn(db4, entity2x3.TorsionalConstantX.Value).IfcId, nextIfcId);

		if (entity2x3.MomentOfInertiaYZ.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "MomentOfInertiaYZ", NotIfc.Ifc4.IfcMomentOfInertiaMeasure.Spawn(db4, entity2x3.MomentOfInertiaYZ.Value).IfcId, nextIfcId);

		if (entity2x3.MomentOfInertiaY.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "MomentOfInertiaY", NotIfc.Ifc4.IfcMomentOfInertiaMeasure.Spawn(db4, entity2x3.MomentOfInertiaY.Value).IfcId, nextIfcId);

		if (entity2x3.MomentOfInertiaZ.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "MomentOfInertiaZ", NotIfc.Ifc4.IfcMomentOfInertiaMeasure.Spawn(db4, entity2x3.MomentOfInertiaZ.Value).IfcId, nextIfcId);

		if (entity2x3.WarpingConstant.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "WarpingConstant", NotIfc.Ifc4.IfcWarpingConstantMeasure.Spawn(db4, entity2x3.WarpingConstant.Value).IfcId, nextIfcId);

		// Shear centre and centre of gravity coordinates use IfcLengthMeasure, which, unlike the
		// IfcPositiveLengthMeasure used for thicknesses, admits zero and negative offsets.
		if (entity2x3.ShearCentreZ.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "ShearCentreZ", NotIfc.Ifc4.IfcLengthMeasure.Spawn(db4, entity2x3.ShearCentreZ.Value).IfcId, nextIfcId);

		if (entity2x3.ShearCentreY.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "ShearCentreY", NotIfc.Ifc4.IfcLengthMeasure.Spawn(db4, entity2x3.ShearCentreY.Value).IfcId, nextIfcId);

		if (entity2x3.ShearDeformationAreaZ.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "ShearDeformationAreaZ", NotIfc.Ifc4.IfcAreaMeasure.Spawn(db4, entity2x3.ShearDeformationAreaZ.Value).IfcId, nextIfcId);

		if (entity2x3.ShearDeformationAreaY.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "ShearDeformationAreaY", NotIfc.Ifc4.IfcAreaMeasure.Spawn(db4, entity2x3.ShearDeformationAreaY.Value).IfcId, nextIfcId);

		// The four section moduli (minimum and maximum about Y and about Z) and the torsional
		// modulus further down all become IfcSectionModulusMeasure.
		if (entity2x3.MaximumSectionModulusY.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "MaximumSectionModulusY", NotIfc.Ifc4.IfcSectionModulusMeasure.Spawn(db4, entity2x3.MaximumSectionModulusY.Value).IfcId, nextIfcId);

		if (entity2x3.MinimumSectionModulusY.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "MinimumSectionModulusY", NotIfc.Ifc4.IfcSectionModulusMeasure.Spawn(db4, entity2x3.MinimumSectionModulusY.Value).IfcId, nextIfcId);

		if (entity2x3.MaximumSectionModulusZ.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "MaximumSectionModulusZ", NotIfc.Ifc4.IfcSectionModulusMeasure.Spawn(db4, entity2x3.MaximumSectionModulusZ.Value).IfcId, nextIfcId);

		if (entity2x3.MinimumSectionModulusZ.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "MinimumSectionModulusZ", NotIfc.Ifc4.IfcSectionModulusMeasure.Spawn(db4, entity2x3.MinimumSectionModulusZ.Value).IfcId, nextIfcId);

		if (entity2x3.TorsionalSectionModulus.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "TorsionalSectionModulus", NotIfc.Ifc4.IfcSectionModulusMeasure.Spawn(db4, entity2x3.TorsionalSectionModulus.Value).IfcId, nextIfcId);

		if (entity2x3.CentreOfGravityInX.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "CentreOfGravityInX", NotIfc.Ifc4.IfcLengthMeasure.Spawn(db4, entity2x3.CentreOfGravityInX.Value).IfcId, nextIfcId);

		if (entity2x3.CentreOfGravityInY.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "CentreOfGravityInY", NotIfc.Ifc4.IfcLengthMeasure.Spawn(db4, entity2x3.CentreOfGravityInY.Value).IfcId, nextIfcId);

		return nextIfcId;
	}

	/// <summary>
	/// Turns an IFC2x3 general profile-properties entity into IFC4 single-value properties handed
	/// to SpawnProfileProperties, but only when ProfileDefinition holds a reference. Every other
	/// outcome ends at the single warning at the bottom. The early return after spawning is what
	/// stops that warning from also firing on success.
	/// </summary>
	private static void CustomConvertGeneralProfileProperties(NotIfc.Ifc4.IfcDatabase db4, IfcGeneralProfileProperties entity2x3)
	{
		// Both tests must pass: Data must be Value, and the value must also report IsReference,
		// before it is treated as pointing at a profile.
		if (entity2x3.ProfileDefinition.Data == DataEntry.Value && entity2x3.ProfileDefinition.Value.IsReference)
		{
			var properties = new List<IfcId>(5);
			// With db4 at a maximum id of 500 and the source database at 480, the counter starts
			// at 501.
			var nextIfcId = Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;

			// The message treats ProfileName as deprecated. Its string is read only for the
			// warning text and nothing is appended, so a name alone never makes the list
			// non-empty.
			if (entity2x3.ProfileName.Data == DataEntry.Value)
			{
				var profileName = entity2x3.Database.GetString(entity2x3.ProfileName.Value);
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcGeneralProfileProperties " + ImportIO.ToIfcString(entity2x3.IfcId) + $" attribute ProfileName = {profileName} deprecated : skipping attribute conversion.");
			}

			nextIfcId = AppendGeneralProfileProperties(properties, db4, entity2x3, nextIfcId);

			// An empty list means none of the five attributes carried a value. That case falls
			// through to the same warning as a missing profile reference.
			if (properties.Count != 0)
			{
				SpawnProfileProperties(entity2x3, db4, "Ifc2x3.IfcGeneralProfileProperties", properties);
				return;
			}
		}

		// Reached in two cases, a missing profile reference or a reference with no convertible
		// attributes; the message text is the same for both.
		Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcGeneralProfileProperties " + ImportIO.ToIfcString(entity2x3.IfcId) + " does not connect properties to a profile definition : skipping conversion.");
	}

	/// <summary>
	/// Follows the same flow as CustomConvertGeneralProfileProperties, with the structural
	/// attributes appended after the general ones.
	/// </summary>
	private static void CustomConvertStructuralProfileProperties(NotIfc.Ifc4.IfcDatabase db4, IfcStructuralProfileProperties entity2x3)
	{
		if (entity2x3.ProfileDefinition.Data == DataEntry.Value && entity2x3.ProfileDefinition.Value.IsReference)
		{
			// 21 is the five general attributes plus the sixteen structural ones, the most this
			// method can append.
			var properties = new List<IfcId>(21);
			var nextIfcId = Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;

			if (entity2x3.ProfileName.Data == DataEntry.Value)
			{
				var profileName = entity2x3.Database.GetString(entity2x3.ProfileName.Value);
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcStructuralProfileProperties " + ImportIO.ToIfcString(entity2x3.IfcId) + $" attribute ProfileName = {profileName} deprecated : skipping attribute conversion.");
			}

			// Order matters here. General properties come first in the list and take the lower
			// counter values, and the structural call must start from the counter that the general
			// call returned.
			nextIfcId = AppendGeneralProfileProperties(properties, db4, entity2x3, nextIfcId);
			nextIfcId = AppendStructuralProfileProperties(properties, db4, entity2x3, nextIfcId);

			if (properties.Count != 0)
			{
				SpawnProfileProperties(entity2x3, db4, "Ifc2x3.IfcStructuralProfileProperties", properties);
				return;
			}
		}

		// As in the general conversion, this is skipped only through the return after
		// SpawnProfileProperties.
		Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcStructuralProfileProperties " + ImportIO.ToIfcString(entity2x3.IfcId) + " does not connect properties to a profile definition : skipping conversion.");
	}

	/// <summary>
	/// Extends the structural flow with four steel-only attributes appended last: two shear areas
	/// as IfcAreaMeasure and two plastic shape factors as IfcPositiveRatioMeasure.
	/// </summary>
	private static void CustomConvertStructuralSteelProfileProperties(NotIfc.Ifc4.IfcDatabase db4, IfcStructuralSteelProfileProperties entity2x3)
	{
		if (entity2x3.ProfileDefinition.Data == DataEntry.Value && entity2x3.ProfileDefinition.Value.IsReference)
		{
			// This is only the initial capacity; when all 25 possible attributes are set, the list
			// simply grows.
			var properties = new List<IfcId>(21);
			var nextIfcId = Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;

			if (entity2x3.ProfileName.Data == DataEntry.Value)
			{
				var profileName = entity2x3.Database.GetString(entity2x3.ProfileName.Value);
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcStructuralSteelProfileProperties " + ImportIO.ToIfcString(entity2x3.IfcId) + $" attribute ProfileName = {profileName} deprecated : skipping attribute conversion.");
			}

			nextIfcId = AppendGeneralProfileProperties(properties, db4, entity2x3, nextIfcId);
			nextIfcId = AppendStructuralProfileProperties(properties, db4, entity2x3, nextIfcId);

			// These inline calls keep the helpers' rule: only values whose Data equals Value are
			// converted, and the counter is reassigned after each call.
			if (entity2x3.ShearAreaZ.Data == DataEntry.Value)
				nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "ShearAreaZ", NotIfc.Ifc4.IfcAreaMeasure.Spawn(db4, entity2x3.ShearAreaZ.Value).IfcId, nextIfcId);

			if (entity2x3.ShearAreaY.Data == DataEntry.Value)
				nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "ShearAreaY", NotIfc.Ifc4.IfcAreaMeasure.Spawn(db4, entity2x3.ShearAreaY.Value).IfcId, nextIfcId);

			if (entity2x3.PlasticShapeFactorY.Data == DataEntry.Value)
			{
				nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "PlasticShapeFactorY", NotIfc.Ifc4.IfcPositiveRatioMeasure.Spawn(db4, entity2x3.PlasticShapeFactorY.Value).IfcId, nextIfcId);
			}

			if (entity2x3.PlasticShapeFactorZ.Data == DataEntry.Value)
				nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "PlasticShapeFactorZ", NotIfc.Ifc4.IfcPositiveRatioMeasure.Spawn(db4, entity2x3.PlasticShapeFactorZ.Value).IfcId, nextIfcId);

			if (properties.Count != 0)
			{
				SpawnProfileProperties(entity2x3, db4, "Ifc2x3.IfcStructuralSteelProfileProperties", properties);
				return;
			}
		}

		// The same warning text is used whether the reference is missing or all 25 attributes were
		// unset.
		Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcStructuralSteelProfileProperties " + ImportIO.ToIfcString(entity2x3.IfcId) + " does not connect properties to a profile definition : skipping conversion.");
	}

	/// <summary>
	/// Rebuilds the element as an IFC4 IfcTransportElement with the same id and inherited
	/// attributes, mapping OperationType through ConvertTransportElementTypeEnum into the last
	/// constructor argument. The constructor takes no capacities, so each capacity that holds a
	/// value becomes a single-value property in a Pset_TransportElementCommon set attached to
	/// type4.
	/// </summary>
	private static void CustomConvertTransportElement(NotIfc.Ifc4.IfcDatabase db4, IfcTransportElement entity2x3)
	{
		var type4 = new NotIfc.Ifc4.IfcTransportElement(
			db4,
			entity2x3.IfcId,
			entity2x3.GlobalId,
			entity2x3.OwnerHistory,
			entity2x3.Name,
			entity2x3.Description,
			entity2x3.ObjectType,
			entity2x3.ObjectPlacement,
			entity2x3.Representation,
			entity2x3.Tag,
			ConvertTransportElementTypeEnum(entity2x3.OperationType));

		var properties = new List<IfcId>(4);
		// Uses the same counter seeding as the profile conversions: one past the larger maximum id
		// of the two databases.
		var nextIfcId = Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;

		// Property names differ from the source attributes: CapacityByWeight becomes
		// CapacityWeight as a mass, and CapacityByNumber becomes CapacityPeople as a count.
		if (entity2x3.CapacityByWeight.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "CapacityWeight", NotIfc.Ifc4.IfcMassMeasure.Spawn(db4, entity2x3.CapacityByWeight.Value).IfcId, nextIfcId);

		if (entity2x3.CapacityByNumber.Data == DataEntry.Value)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySingleValue(db4, properties, "CapacityPeople", NotIfc.Ifc4.IfcCountMeasure.Spawn(db4, entity2x3.CapacityByNumber.Value).IfcId, nextIfcId);

		// No property set is created when neither capacity is set, so an element without
		// capacities gains no empty set.
		if (properties.Count != 0)
			nextIfcId = NotIfc.Ifc4.Conversion.SpawnPropertySet(type4, "Pset_TransportElementCommon", properties, nextIfcId);
	}

	/// <summary>
	/// Each stiffness is rebuilt as an Entry&lt;IfcId&gt; that keeps the source Data state. Only
	/// when that state is Value is an IFC4 measure spawned and its id stored. For any other state,
	/// IfcId.Null fills the value and the state is copied as it is, so an unset source stays unset
	/// rather than becoming a measure. Linear stiffnesses use the linear subgrade-reaction modulus
	/// and rotational ones the rotational subgrade-reaction modulus.
	/// </summary>
	private static void CustomConvertBoundaryEdgeCondition(NotIfc.Ifc4.IfcDatabase db4, IfcBoundaryEdgeCondition entity2x3)
	{
		var linearStiffnessByLengthX = new Entry<IfcId>(entity2x3.LinearStiffnessByLengthX.Data, entity2x3.LinearStiffnessByLengthX.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcModulusOfLinearSubgradeReactionMeasure.Spawn(db4, entity2x3.LinearStiffnessByLengthX.Value).IfcId);
		var linearStiffnessByLengthY = new Entry<IfcId>(entity2x3.LinearStiffnessByLengthY.Data, entity2x3.LinearStiffnessByLengthY.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcModulusOfLinearSubgradeReactionMeasure.Spawn(db4, entity2x3.LinearStiffnessByLengthY.Value).IfcId);
		var linearStiffnessByLengthZ = new Entry<IfcId>(entity2x3.LinearStiffnessByLengthZ.Data, entity2x3.LinearStiffnessByLengthZ.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcModulusOfLinearSubgradeReactionMeasure.Spawn(db4, entity2x3.LinearStiffnessByLengthZ.Value).IfcId);
		var rotationalStiffnessByLengthX = new Entry<IfcId>(entity2x3.RotationalStiffnessByLengthX.Data, entity2x3.RotationalStiffnessByLengthX.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcModulusOfRotationalSubgradeReactionMeasure.Spawn(db4, entity2x3.RotationalStiffnessByLengthX.Value).IfcId);
		var rotationalStiffnessByLengthY = new Entry<IfcId>(entity2x3.RotationalStiffnessByLengthY.Data, entity2x3.RotationalStiffnessByLengthY.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcModulusOfRotationalSubgradeReactionMeasure.Spawn(db4, entity2x3.RotationalStiffnessByLengthY.Value).IfcId);
		var rotationalStiffnessByLengthZ = new Entry<IfcId>(entity2x3.RotationalStiffnessByLengthZ.Data, entity2x3.RotationalStiffnessByLengthZ.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcModulusOfRotationalSubgradeReactionMeasure.Spawn(db4, entity2x3.RotationalStiffnessByLengthZ.Value).IfcId);

		// Name and IfcId pass through unchanged, and the six Entry values go in X, Y, Z order,
		// linear before rotational.
		new NotIfc.Ifc4.IfcBoundaryEdgeCondition(db4, entity2x3.IfcId, entity2x3.Name, linearStiffnessByLengthX, linearStiffnessByLengthY, linearStiffnessByLengthZ, rotationalStiffnessByLengthX, rotationalStiffnessByLengthY, rotationalStiffnessByLengthZ);
	}

	/// <summary>
	/// Applies the same Entry pattern to the three area-based stiffnesses, each spawned as
	/// IfcModulusOfSubgradeReactionMeasure when it holds a value.
	/// </summary>
	private static void CustomConvertBoundaryFaceCondition(NotIfc.Ifc4.IfcDatabase db4, IfcBoundaryFaceCondition entity2x3)
	{
		var linearStiffnessByAreaX = new Entry<IfcId>(entity2x3.LinearStiffnessByAreaX.Data, entity2x3.LinearStiffnessByAreaX.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcModulusOfSubgradeReactionMeasure.Spawn(db4, entity2x3.LinearStiffnessByAreaX.Value).IfcId);
		var linearStiffnessByAreaY = new Entry<IfcId>(entity2x3.LinearStiffnessByAreaY.Data, entity2x3.LinearStiffnessByAreaY.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcModulusOfSubgradeReactionMeasure.Spawn(db4, entity2x3.LinearStiffnessByAreaY.Value).IfcId);
		var linearStiffnessByAreaZ = new Entry<IfcId>(entity2x3.LinearStiffnessByAreaZ.Data, entity2x3.LinearStiffnessByAreaZ.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcModulusOfSubgradeReactionMeasure.Spawn(db4, entity2x3.LinearStiffnessByAreaZ.Value).IfcId);

		new NotIfc.Ifc4.IfcBoundaryFaceCondition(db4, entity2x3.IfcId, entity2x3.Name, linearStiffnessByAreaX, linearStiffnessByAreaY, linearStiffnessByAreaZ);
	}

	/// <summary>
	/// Applies the same Entry pattern to node stiffnesses: linear ones as IfcLinearStiffnessMeasure
	/// and rotational ones as IfcRotationalStiffnessMeasure, with non-Value states kept and
	/// IfcId.Null as the placeholder.
	/// </summary>
	private static void CustomConvertBoundaryNodeCondition(NotIfc.Ifc4.IfcDatabase db4, IfcBoundaryNodeCondition entity2x3)
	{
		var linearStiffnessX = new Entry<IfcId>(entity2x3.LinearStiffnessX.Data, entity2x3.LinearStiffnessX.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcLinearStiffnessMeasure.Spawn(db4, entity2x3.LinearStiffnessX.Value).IfcId);
		var linearStiffnessY = new Entry<IfcId>(entity2x3.LinearStiffnessY.Data, entity2x3.LinearStiffnessY.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcLinearStiffnessMeasure.Spawn(db4, entity2x3.LinearStiffnessY.Value).IfcId);
		var linearStiffnessZ = new Entry<IfcId>(entity2x3.LinearStiffnessZ.Data, entity2x3.LinearStiffnessZ.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcLinearStiffnessMeasure.Spawn(db4, entity2x3.LinearStiffnessZ.Value).IfcId);
		var rotationalStiffnessX = new Entry<IfcId>(entity2x3.RotationalStiffnessX.Data, entity2x3.RotationalStiffnessX.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcRotationalStiffnessMeasure.Spawn(db4, entity2x3.RotationalStiffnessX.Value).IfcId);
		var rotationalStiffnessY = new Entry<IfcId>(entity2x3.RotationalStiffnessY.Data, entity2x3.RotationalStiffnessY.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcRotationalStiffnessMeasure.Spawn(db4, entity2x3.RotationalStiffnessY.Value).IfcId);
		var rotationalStiffnessZ = new Entry<IfcId>(entity2x3.RotationalStiffnessZ.Data, entity2x3.RotationalStiffnessZ.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcRotationalStiffnessMeasure.Spawn(db4, entity2x3.RotationalStiffnessZ.Value).IfcId);

		new NotIfc.Ifc4.IfcBoundaryNodeCondition(db4, entity2x3.IfcId, entity2x3.Name, linearStiffnessX, linearStiffnessY, linearStiffnessZ, rotationalStiffnessX, rotationalStiffnessY, rotationalStiffnessZ);
	}

	/// <summary>
	/// Matches the node conversion, plus a seventh Entry, WarpingStiffness, spawned as
	/// IfcWarpingMomentMeasure and passed last to the constructor.
	/// </summary>
	private static void CustomConvertBoundaryNodeConditionWarping(NotIfc.Ifc4.IfcDatabase db4, IfcBoundaryNodeConditionWarping entity2x3)
	{
		var linearStiffnessX = new Entry<IfcId>(entity2x3.LinearStiffnessX.Data, entity2x3.LinearStiffnessX.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcLinearStiffnessMeasure.Spawn(db4, entity2x3.LinearStiffnessX.Value).IfcId);
		var linearStiffnessY = new Entry<IfcId>(entity2x3.LinearStiffnessY.Data, entity2x3.LinearStiffnessY.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcLinearStiffnessMeasure.Spawn(db4, entity2x3.LinearStiffnessY.Value).IfcId);
		var linearStiffnessZ = new Entry<IfcId>(entity2x3.LinearStiffnessZ.Data, entity2x3.LinearStiffnessZ.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcLinearStiffnessMeasure.Spawn(db4, entity2x3.LinearStiffnessZ.Value).IfcId);
		var rotationalStiffnessX = new Entry<IfcId>(entity2x3.RotationalStiffnessX.Data, entity2x3.RotationalStiffnessX.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcRotationalStiffnessMeasure.Spawn(db4, entity2x3.RotationalStiffnessX.Value).IfcId);
		var rotationalStiffnessY = new Entry<IfcId>(entity2x3.RotationalStiffnessY.Data, entity2x3.RotationalStiffnessY.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcRotationalStiffnessMeasure.Spawn(db4, entity2x3.RotationalStiffnessY.Value).IfcId);
		var rotationalStiffnessZ = new Entry<IfcId>(entity2x3.RotationalStiffnessZ.Data, entity2x3.RotationalStiffnessZ.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcRotationalStiffnessMeasure.Spawn(db4, entity2x3.RotationalStiffnessZ.Value).IfcId);
		var warpingStiffness = new Entry<IfcId>(entity2x3.WarpingStiffness.Data, entity2x3.WarpingStiffness.Data != DataEntry.Value ? IfcId.Null : NotIfc.Ifc4.IfcWarpingMomentMeasure.Spawn(db4, entity2x3.WarpingStiffness.Value).IfcId);

		new NotIfc.Ifc4.IfcBoundaryNodeConditionWarping(db4, entity2x3.IfcId, entity2x3.Name, linearStiffnessX, linearStiffnessY, linearStiffnessZ, rotationalStiffnessX, rotationalStiffnessY, rotationalStiffnessZ, warpingStiffness);
	}

	/// <summary>
	/// Copies the action into IFC4 with its inherited attributes, AppliedLoad and DestabilizingLoad
	/// as they are, converting GlobalOrLocal through ConvertGlobalOrLocalEnum. CausedBy is never
	/// carried over.
	/// </summary>
	private static void CustomConvertStructuralPointAction(NotIfc.Ifc4.IfcDatabase db4, IfcStructuralPointAction entity2x3)
	{
		// The test is against Null, not Value, so any state other than Null triggers the warning;
		// the attribute is dropped either way.
		if (entity2x3.CausedBy.Data != DataEntry.Null)
		{
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcStructuralPointAction " + ImportIO.ToIfcString(entity2x3.IfcId) + " : Skipping conversion of attribute (Ifc2x3.IfcStructuralReaction) CausedBy " + ImportIO.ToIfcString(entity2x3.CausedBy));
		}

		new NotIfc.Ifc4.IfcStructuralPointAction(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.AppliedLoad, ConvertGlobalOrLocalEnum(entity2x3.GlobalOrLocal), entity2x3.DestabilizingLoad);
	}

	/// <summary>
	/// Matches the point action conversion, with ProjectedOrTrue also converted through
	/// ConvertProjectedOrTrueLengthEnum and the same warning-and-drop handling of CausedBy.
	/// </summary>
	private static void CustomConvertStructuralLinearAction(NotIfc.Ifc4.IfcDatabase db4, IfcStructuralLinearAction entity2x3)
	{
		if (entity2x3.CausedBy.Data != DataEntry.Null)
		{
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcStructuralLinearAction " + ImportIO.ToIfcString(entity2x3.IfcId) + " : Skipping conversion of attribute (Ifc2x3.IfcStructuralReaction) CausedBy " + ImportIO.ToIfcString(entity2x3.CausedBy));
		}

		// The final argument is not read from the source: every converted linear action gets an
		// explicit NOTDEFINED curve activity type with state Value.
		new NotIfc.Ifc4.IfcStructuralLinearAction(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.AppliedLoad, ConvertGlobalOrLocalEnum(entity2x3.GlobalOrLocal), entity2x3.DestabilizingLoad, ConvertProjectedOrTrueLengthEnum(entity2x3.ProjectedOrTrue), new Entry<NotIfc.Ifc4.IfcStructuralCurveActivityTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcStructuralCurveActivityTypeEnum.NOTDEFINED));
	}
}
