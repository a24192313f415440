/*
 * Holds one structural steel profile property record with 27 positional attributes: two id
 * references (ProfileName, ProfileDefinition) and 25 doubles, of which the base class keeps the
 * first 23 and this class the last four. Records arrive from text through
 * TryStructuralSteelProfilePropertiesFromIfcString, from code through the public constructor, or
 * through Spawn, which reuses a matching record before it allocates a new id. Every constructor
 * path computes a CRC-32 content hash from all 27 entries before the object exists. ToString
 * writes the record back out in the same positional order the parser reads. SameContent, DeepHash
 * and DeepEquals compare records, and the deep pair treats ProfileDefinition as the entity this
 * record attaches to, as reported by AddOnTo.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3 {
	/// <summary>
	/// Sealed subclass that adds attributes 24 to 27. Attributes 1 to 23 are read through the
	/// inherited ProfileName, Perimeter, CentreOfGravityInY and related members.
	/// </summary>
	public sealed class IfcStructuralSteelProfileProperties : IfcStructuralProfileProperties {
		/// <summary>
		/// The four fields are set only in the private constructor. Their order matters: shear area
		/// lists Z before Y, while plastic shape factor lists Y before Z. The parser indices,
		/// ToString, ComputeContentHash and DeepHash all follow this same sequence, so reordering
		/// any one of them breaks round-tripping or hash agreement.
		/// </summary>
		public readonly Entry<double> ShearAreaZ;
		public readonly Entry<double> ShearAreaY;
		public readonly Entry<double> PlasticShapeFactorY;
		public readonly Entry<double> PlasticShapeFactorZ;


		/// <summary>
		/// Type tag reported to the rest of the database code. It differs from the base class
		/// value, so a record is identified as this subclass and not as generic structural profile
		/// properties.
		/// </summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcStructuralSteelProfileProperties; }

		/// <summary>
		/// Public entry point for code that already has an id. It computes the content hash from
		/// the same 27 arguments, delegates field assignment to the private constructor, and then
		/// registers the object. Unlike Spawn, it does not look for an existing identical record,
		/// so calling it twice with equal data yields two records.
		/// </summary>
		public IfcStructuralSteelProfileProperties(IfcDatabase database, IfcId id, Entry<IfcId> profileName_1, Entry<IfcId> profileDefinition_2, Entry<double> physicalWeight_3, Entry<double> perimeter_4, Entry<double> minimumPlateThickness_5, Entry<double> maximumPlateThickness_6, Entry<double> crossSectionArea_7, Entry<double> torsionalConstantX_8, Entry<double> momentOfInertiaYZ_9, Entry<double> momentOfInertiaY_10, Entry<double> momentOfInertiaZ_11, Entry<double> warpingConstant_12, Entry<double> shearCentreZ_13, Entry<double> shearCentreY_14, Entry<double> shearDeformationAreaZ_15, Entry<double> shearDeformationAreaY_16, Entry<double> maximumSectionModulusY_17, Entry<double> minimumSectionModulusY_18, Entry<double> maximumSectionModulusZ_19, Entry<double> minimumSectionModulusZ_20, Entry<double> torsionalSectionModulus_21, Entry<double> centreOfGravityInX_22, Entry<double> centreOfGravityInY_23, Entry<double> shearAreaZ_24, Entry<double> shearAreaY_25, Entry<double> plasticShapeFactorY_26, Entry<double> plasticShapeFactorZ_27) : this(database, id, profileName_1, profileDefinition_2, physicalWeight_3, perimeter_4, minimumPlateThickness_5, maximumPlateThickness_6, crossSectionArea_7, torsionalConstantX_8, momentOfInertiaYZ_9, momentOfInertiaY_10, momentOfInertiaZ_11, warpingConstant_12, shearCentreZ_13, shearCentreY_14, shearDeformationAreaZ_15, shearDeformationAreaY_16, maximumSectionModulusY_17, minimumSectionModulusY_18, maximumSectionModulusZ_19, minimumSectionModulusZ_20, torsionalSectionModulus_21, centreOfGravityInX_22, centreOfGravityInY_23, shearAreaZ_24, shearAreaY_25, plasticShapeFactorY_26, plasticShapeFactorZ_27, ComputeContentHash(profileName_1, profileDefinition_2, physicalWeight_3, perimeter_4, minimumPlateThickness_5, maximumPlateThickness_6, crossSectionArea_7, torsionalConstantX_8, momentOfInertiaYZ_9, momentOfInertiaY_10, momentOfInertiaZ_11, warpingConstant_12, shearCentreZ_13, shearCentreY_14, shearDeformationAreaZ_15, shearDeformationAreaY_16, maximumSectionModulusY_17, minimumSectionModulusY_18, maximumSectionModulusZ_19, minimumSectionModulusZ_20, torsionalSectionModulus_21, centreOfGravityInX_22, centreOfGravityInY_23, shearAreaZ_24, shearAreaY_25, plasticShapeFactorY_26, plasticShapeFactorZ_27)) {
			// The chained constructor has finished by this point, so all four fields of this class
			// are assigned before the object is handed to the database.
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not register the object. Spawn relies on this twice:
		/// to build a detached probe with no database, and to build the real instance, which it
		/// registers itself.
		/// </summary>
		IfcStructuralSteelProfileProperties(IfcDatabase database, IfcId id, Entry<IfcId> profileName_1, Entry<IfcId> profileDefinition_2, Entry<double> physicalWeight_3, Entry<double> perimeter_4, Entry<double> minimumPlateThickness_5, Entry<double> maximumPlateThickness_6, Entry<double> crossSectionArea_7, Entry<double> torsionalConstantX_8, Entry<double> momentOfInertiaYZ_9, Entry<double> momentOfInertiaY_10, Entry<double> momentOfInertiaZ_11, Entry<double> warpingConstant_12, Entry<double> shearCentreZ_13, Entry<double> shearCentreY_14, Entry<double> shearDeformationAreaZ_15, Entry<double> shearDeformationAreaY_16, Entry<double> maximumSectionModulusY_17, Entry<double> minimumSectionModulusY_18, Entry<double> maximumSectionModulusZ_19, Entry<double> minimumSectionModulusZ_20, Entry<double> torsionalSectionModulus_21, Entry<double> centreOfGravityInX_22, Entry<double> centreOfGravityInY_23, Entry<double> shearAreaZ_24, Entry<double> shearAreaY_25, Entry<double> plasticShapeFactorY_26, Entry<double> plasticShapeFactorZ_27, uint contentHash) : base(database, id, profileName_1, profileDefinition_2, physicalWeight_3, perimeter_4, minimumPlateThickness_5, maximumPlateThickness_6, crossSectionArea_7, torsionalConstantX_8, momentOfInertiaYZ_9, momentOfInertiaY_10, momentOfInertiaZ_11, warpingConstant_12, shearCentreZ_13, shearCentreY_14, shearDeformationAreaZ_15, shearDeformationAreaY_16, maximumSectionModulusY_17, minimumSectionModulusY_18, maximumSectionModulusZ_19, minimumSectionModulusZ_20, torsionalSectionModulus_21, centreOfGravityInX_22, centreOfGravityInY_23, contentHash) {
			ShearAreaZ = shearAreaZ_24;
			ShearAreaY = shearAreaY_25;
			PlasticShapeFactorY = plasticShapeFactorY_26;
			PlasticShapeFactorZ = plasticShapeFactorZ_27;
		}


		/// <summary>
		/// Factory that avoids duplicates. It returns the existing record with the smallest id
		/// whose content matches, and only otherwise creates and registers a new one. Example: if
		/// records 12 and 7 match, record 7 is returned; if none match and the highest id in use is
		/// 40, the new record gets id 41.
		/// </summary>
		public static IfcStructuralSteelProfileProperties Spawn(IfcDatabase db, Entry<IfcId> profileName_1, Entry<IfcId> profileDefinition_2, Entry<double> physicalWeight_3, Entry<double> perimeter_4, Entry<double> minimumPlateThickness_5, Entry<double> maximumPlateThickness_6, Entry<double> crossSectionArea_7, Entry<double> torsionalConstantX_8, Entry<double> momentOfInertiaYZ_9, Entry<double> momentOfInertiaY_10, Entry<double> momentOfInertiaZ_11, Entry<double> warpingConstant_12, Entry<double> shearCentreZ_13, Entry<double> shearCentreY_14, Entry<double> shearDeformationAreaZ_15, Entry<double> shearDeformationAreaY_16, Entry<double> maximumSectionModulusY_17, Entry<double> minimumSectionModulusY_18, Entry<double> maximumSectionModulusZ_19, Entry<double> minimumSectionModulusZ_20, Entry<double> torsionalSectionModulus_21, Entry<double> centreOfGravityInX_22, Entry<double> centreOfGravityInY_23, Entry<double> shearAreaZ_24, Entry<double> shearAreaY_25, Entry<double> plasticShapeFactorY_26, Entry<double> plasticShapeFactorZ_27) {
			// The hash is computed once here and passed to both the probe and the final instance,
			// so it is not recomputed.
			uint contentHash = ComputeContentHash(profileName_1, profileDefinition_2, physicalWeight_3, perimeter_4, minimumPlateThickness_5, maximumPlateThickness_6, crossSectionArea_7, torsionalConstantX_8, momentOfInertiaYZ_9, momentOfInertiaY_10, momentOfInertiaZ_11, warpingConstant_12, shearCentreZ_13, shearCentreY_14, shearDeformationAreaZ_15, shearDeformationAreaY_16, maximumSectionModulusY_17, minimumSectionModulusY_18, maximumSectionModulusZ_19, minimumSectionModulusZ_20, torsionalSectionModulus_21, centreOfGravityInX_22, centreOfGravityInY_23, shearAreaZ_24, shearAreaY_25, plasticShapeFactorY_26, plasticShapeFactorZ_27);
			// The probe has a null database and IfcId.Null and is never added anywhere. It exists
			// only as the content to look up.
			IEnumerable<IfcId> existing = db.ExistingIfcId(
				new IfcStructuralSteelProfileProperties(null, IfcId.Null, profileName_1, profileDefinition_2, physicalWeight_3, perimeter_4, minimumPlateThickness_5, maximumPlateThickness_6, crossSectionArea_7, torsionalConstantX_8, momentOfInertiaYZ_9, momentOfInertiaY_10, momentOfInertiaZ_11, warpingConstant_12, shearCentreZ_13, shearCentreY_14, shearDeformationAreaZ_15, shearDeformationAreaY_16, maximumSectionModulusY_17, minimumSectionModulusY_18, maximumSectionModulusZ_19, minimumSectionModulusZ_20, torsionalSectionModulus_21, centreOfGravityInX_22, centreOfGravityInY_23, shearAreaZ_24, shearAreaY_25, plasticShapeFactorY_26, plasticShapeFactorZ_27, contentHash));
			// A null result means no match. A non-null result goes straight into Min, which throws
			// on an empty sequence, so this branch requires ExistingIfcId to return null rather
			// than an empty sequence when nothing matches.
			if (existing != null) {
				// The cast assumes the stored object under the smallest matching id is of this
				// class. GetObject returns the base type.
				return (IfcStructuralSteelProfileProperties)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			}
			// The id is one above the database's current maximum. Two Spawn calls interleaved
			// between this read and the registration below could compute the same id.
			IfcStructuralSteelProfileProperties instance = new IfcStructuralSteelProfileProperties(db, new IfcId(db.MaxIfcId() + 1), profileName_1, profileDefinition_2, physicalWeight_3, perimeter_4, minimumPlateThickness_5, maximumPlateThickness_6, crossSectionArea_7, torsionalConstantX_8, momentOfInertiaYZ_9, momentOfInertiaY_10, momentOfInertiaZ_11, warpingConstant_12, shearCentreZ_13, shearCentreY_14, shearDeformationAreaZ_15, shearDeformationAreaY_16, maximumSectionModulusY_17, minimumSectionModulusY_18, maximumSectionModulusZ_19, minimumSectionModulusZ_20, torsionalSectionModulus_21, centreOfGravityInX_22, centreOfGravityInY_23, shearAreaZ_24, shearAreaY_25, plasticShapeFactorY_26, plasticShapeFactorZ_27, contentHash);
			// This step is needed because the private constructor does not register the object.
			// Without it, the returned instance would have an id but be absent from the database.
			instance.AddToDatabase();
			return instance;
		}

		/// <summary>
		/// Builds a record from the attribute strings of one parsed entity, where data[k] holds
		/// attribute k+1. Parsing never stops early: each failed attribute is logged as an error,
		/// marks the result false and is replaced by a null entry, so a record is always produced.
		/// The public constructor is used, so that record is registered under the given id even
		/// when the flag is false.
		/// </summary>
		public static (bool, IfcBase) TryStructuralSteelProfilePropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data) {
			bool ret = true;
			string read;
			// A list shorter than 27 items is padded with "$", the STEP unset marker. Missing
			// trailing attributes therefore go through the same parser as explicit ones instead of
			// indexing past the end.
			read = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<IfcId> profileName_1)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + read);
				// A failed reference falls back to a null entry holding IfcId.Null, so later code
				// sees "no value" rather than a dangling id.
				profileName_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// Index 1 is attribute 2. The same pattern repeats for every later attribute, and only
			// the index, the target type and the fallback change.
			read = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<IfcId> profileDefinition_2)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + read);
				profileDefinition_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			read = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> physicalWeight_3)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				// For doubles the fallback pairs DataEntry.Null with 0d. The number is only a
				// placeholder beside the null flag and does not mean an actual zero weight.
				physicalWeight_3 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> perimeter_4)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				perimeter_4 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> minimumPlateThickness_5)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				minimumPlateThickness_5 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> maximumPlateThickness_6)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				maximumPlateThickness_6 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> crossSectionArea_7)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				crossSectionArea_7 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> torsionalConstantX_8)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				torsionalConstantX_8 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> momentOfInertiaYZ_9)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				momentOfInertiaYZ_9 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> momentOfInertiaY_10)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				momentOfInertiaY_10 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 10 < data.Count ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> momentOfInertiaZ_11)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				momentOfInertiaZ_11 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 11 < data.Count ? data[11] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> warpingConstant_12)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				warpingConstant_12 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 12 < data.Count ? data[12] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> shearCentreZ_13)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				shearCentreZ_13 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 13 < data.Count ? data[13] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> shearCentreY_14)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				shearCentreY_14 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 14 < data.Count ? data[14] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> shearDeformationAreaZ_15)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				shearDeformationAreaZ_15 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 15 < data.Count ? data[15] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> shearDeformationAreaY_16)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				shearDeformationAreaY_16 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 16 < data.Count ? data[16] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> maximumSectionModulusY_17)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				maximumSectionModulusY_17 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 17 < data.Count ? data[17] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> minimumSectionModulusY_18)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				minimumSectionModulusY_18 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 18 < data.Count ? data[18] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> maximumSectionModulusZ_19)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				maximumSectionModulusZ_19 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 19 < data.Count ? data[19] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> minimumSectionModulusZ_20)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				minimumSectionModulusZ_20 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 20 < data.Count ? data[20] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> torsionalSectionModulus_21)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				torsionalSectionModulus_21 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 21 < data.Count ? data[21] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> centreOfGravityInX_22)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				centreOfGravityInX_22 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 22 < data.Count ? data[22] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> centreOfGravityInY_23)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				centreOfGravityInY_23 = new Entry<double>(DataEntry.Null, 0d);
			}
			// From here on, indices 23 to 26 fill this class's own four fields, in the same order
			// as the field declarations.
			read = 23 < data.Count ? data[23] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> shearAreaZ_24)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				shearAreaZ_24 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 24 < data.Count ? data[24] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> shearAreaY_25)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				shearAreaY_25 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 25 < data.Count ? data[25] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> plasticShapeFactorY_26)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				plasticShapeFactorY_26 = new Entry<double>(DataEntry.Null, 0d);
			}
			read = 26 < data.Count ? data[26] : "$";
			if (!ImportIO.TryFromIfcString(read, out Entry<double> plasticShapeFactorZ_27)) {
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralSteelProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + read);
				plasticShapeFactorZ_27 = new Entry<double>(DataEntry.Null, 0d);
			}
			// Hands all 27 entries, including any fallbacks, to the registering public
			// constructor. The bool reports whether every attribute parsed.
			return (ret, new IfcStructuralSteelProfileProperties(database, id, profileName_1, profileDefinition_2, physicalWeight_3, perimeter_4, minimumPlateThickness_5, maximumPlateThickness_6, crossSectionArea_7, torsionalConstantX_8, momentOfInertiaYZ_9, momentOfInertiaY_10, momentOfInertiaZ_11, warpingConstant_12, shearCentreZ_13, shearCentreY_14, shearDeformationAreaZ_15, shearDeformationAreaY_16, maximumSectionModulusY_17, minimumSectionModulusY_18, maximumSectionModulusZ_19, minimumSectionModulusZ_20, torsionalSectionModulus_21, centreOfGravityInX_22, centreOfGravityInY_23, shearAreaZ_24, shearAreaY_25, plasticShapeFactorY_26, plasticShapeFactorZ_27));
		}

		/// <summary>
		/// Emits one STEP instance line in the constructor's positional order, which keeps it
		/// readable by the parser above. Only ProfileName is written through SelectToIfcString with
		/// the database; every other entry formats itself. A record built with a null Database,
		/// such as Spawn's probe, therefore depends on how that call handles null.
		/// </summary>
		public override string ToString() { return IfcId.ToIfcString() + "= IFCSTRUCTURALSTEELPROFILEPROPERTIES(" + ProfileName.SelectToIfcString(Database) + "," + ProfileDefinition.ToIfcString() + "," + PhysicalWeight.ToIfcString() + "," + Perimeter.ToIfcString() + "," + MinimumPlateThickness.ToIfcString() + "," + MaximumPlateThickness.ToIfcString() + "," + CrossSectionArea.ToIfcString() + "," + TorsionalConstantX.ToIfcString() + "," + MomentOfInertiaYZ.ToIfcString() + "," + MomentOfInertiaY.ToIfcString() + "," + MomentOfInertiaZ.ToIfcString() + "," + WarpingConstant.ToIfcString() + "," + ShearCentreZ.ToIfcString() + "," + ShearCentreY.ToIfcString() + "," + ShearDeformationAreaZ.ToIfcString() + "," + ShearDeformationAreaY.ToIfcString() + "," + MaximumSectionModulusY.ToIfcString() + "," + MinimumSectionModulusY.ToIfcString() + "," + MaximumSectionModulusZ.ToIfcString() + "," + MinimumSectionModulusZ.ToIfcString() + "," + TorsionalSectionModulus.ToIfcString() + "," + CentreOfGravityInX.ToIfcString() + "," + CentreOfGravityInY.ToIfcString() + "," + ShearAreaZ.ToIfcString() + "," + ShearAreaY.ToIfcString() + "," + PlasticShapeFactorY.ToIfcString() + "," + PlasticShapeFactorZ.ToIfcString() + ");"; }

		/// <summary>
		/// This class adds no references of its own, because its four attributes are plain doubles,
		/// so it passes through the base sequence unchanged.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			foreach (IfcId id in base.ReferencedIfcIds()) {
				yield return id;
			}
		}

		/// <summary>
		/// Copies this record into another database. The record's own id and its two id references
		/// are translated through the map, while the 25 doubles are reused as they are. The public
		/// constructor registers the copy in other, and nothing here adds this record's id to the
		/// map.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> profileName_1 = ProfileName.IfcIdCopy(map);
			Entry<IfcId> profileDefinition_2 = ProfileDefinition.IfcIdCopy(map);
			new IfcStructuralSteelProfileProperties(other, id, profileName_1, profileDefinition_2, PhysicalWeight, Perimeter, MinimumPlateThickness, MaximumPlateThickness, CrossSectionArea, TorsionalConstantX, MomentOfInertiaYZ, MomentOfInertiaY, MomentOfInertiaZ, WarpingConstant, ShearCentreZ, ShearCentreY, ShearDeformationAreaZ, ShearDeformationAreaY, MaximumSectionModulusY, MinimumSectionModulusY, MaximumSectionModulusZ, MinimumSectionModulusZ, TorsionalSectionModulus, CentreOfGravityInX, CentreOfGravityInY, ShearAreaZ, ShearAreaY, PlasticShapeFactorY, PlasticShapeFactorZ);
		}

		/// <summary>
		/// Data equality and content equality are the same test for this class.
		/// </summary>
		public override bool SameData(IIfcBase item) { return SameContent(item); }
		/// <summary>
		/// Shallow comparison of all 27 entries: the type must match and each entry must equal its
		/// counterpart. Id references are compared as ids and are not followed into the records
		/// they point at. That is the difference from DeepEquals, where referenced content decides.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item is IfcStructuralSteelProfileProperties i
				&& ProfileName == i.ProfileName
				&& ProfileDefinition == i.ProfileDefinition
				&& PhysicalWeight == i.PhysicalWeight
				&& Perimeter == i.Perimeter
				&& MinimumPlateThickness == i.MinimumPlateThickness
				&& MaximumPlateThickness == i.MaximumPlateThickness
				&& CrossSectionArea == i.CrossSectionArea
				&& TorsionalConstantX == i.TorsionalConstantX
				&& MomentOfInertiaYZ == i.MomentOfInertiaYZ
				&& MomentOfInertiaY == i.MomentOfInertiaY
				&& MomentOfInertiaZ == i.MomentOfInertiaZ
				&& WarpingConstant == i.WarpingConstant
				&& ShearCentreZ == i.ShearCentreZ
				&& ShearCentreY == i.ShearCentreY
				&& ShearDeformationAreaZ == i.ShearDeformationAreaZ
				&& ShearDeformationAreaY == i.ShearDeformationAreaY
				&& MaximumSectionModulusY == i.MaximumSectionModulusY
				&& MinimumSectionModulusY == i.MinimumSectionModulusY
				&& MaximumSectionModulusZ == i.MaximumSectionModulusZ
				&& MinimumSectionModulusZ == i.MinimumSectionModulusZ
				&& TorsionalSectionModulus == i.TorsionalSectionModulus
				&& CentreOfGravityInX == i.CentreOfGravityInX
				&& CentreOfGravityInY == i.CentreOfGravityInY
				&& ShearAreaZ == i.ShearAreaZ
				&& ShearAreaY == i.ShearAreaY
				&& PlasticShapeFactorY == i.PlasticShapeFactorY
				&& PlasticShapeFactorZ == i.PlasticShapeFactorZ
			) return true;
			// Reached on a type mismatch, a null item, or the first unequal entry.
			return false;
		}

		/// <summary>
		/// Feeds the 27 entries into one CRC-32 in positional order, so swapping two equal-typed
		/// attributes changes the hash. It is static because the public constructor needs the hash
		/// inside its this(...) call, before any instance exists. The value returned is the
		/// checksum's Inverse.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> profileName_1, Entry<IfcId> profileDefinition_2, Entry<double> physicalWeight_3, Entry<double> perimeter_4, Entry<double> minimumPlateThickness_5, Entry<double> maximumPlateThickness_6, Entry<double> crossSectionArea_7, Entry<double> torsionalConstantX_8, Entry<double> momentOfInertiaYZ_9, Entry<double> momentOfInertiaY_10, Entry<double> momentOfInertiaZ_11, Entry<double> warpingConstant_12, Entry<double> shearCentreZ_13, Entry<double> shearCentreY_14, Entry<double> shearDeformationAreaZ_15, Entry<double> shearDeformationAreaY_16, Entry<double> maximumSectionModulusY_17, Entry<double> minimumSectionModulusY_18, Entry<double> maximumSectionModulusZ_19, Entry<double> minimumSectionModulusZ_20, Entry<double> torsionalSectionModulus_21, Entry<double> centreOfGravityInX_22, Entry<double> centreOfGravityInY_23, Entry<double> shearAreaZ_24, Entry<double> shearAreaY_25, Entry<double> plasticShapeFactorY_26, Entry<double> plasticShapeFactorZ_27) {
			Crc32 crc32 = new Crc32();
			ImportIO.Add(crc32, profileName_1);
			ImportIO.Add(crc32, profileDefinition_2);
			ImportIO.Add(crc32, physicalWeight_3);
			ImportIO.Add(crc32, perimeter_4);
			ImportIO.Add(crc32, minimumPlateThickness_5);
			ImportIO.Add(crc32, maximumPlateThickness_6);
			ImportIO.Add(crc32, crossSectionArea_7);
			ImportIO.Add(crc32, torsionalConstantX_8);
			ImportIO.Add(crc32, momentOfInertiaYZ_9);
			ImportIO.Add(crc32, momentOfInertiaY_10);
			ImportIO.Add(crc32, momentOfInertiaZ_11);
			ImportIO.Add(crc32, warpingConstant_12);
			ImportIO.Add(crc32, shearCentreZ_13);
			ImportIO.Add(crc32, shearCentreY_14);
			ImportIO.Add(crc32, shearDeformationAreaZ_15);
			ImportIO.Add(crc32, shearDeformationAreaY_16);
			ImportIO.Add(crc32, maximumSectionModulusY_17);
			ImportIO.Add(crc32, minimumSectionModulusY_18);
			ImportIO.Add(crc32, maximumSectionModulusZ_19);
			ImportIO.Add(crc32, minimumSectionModulusZ_20);
			ImportIO.Add(crc32, torsionalSectionModulus_21);
			ImportIO.Add(crc32, centreOfGravityInX_22);
			ImportIO.Add(crc32, centreOfGravityInY_23);
			ImportIO.Add(crc32, shearAreaZ_24);
			ImportIO.Add(crc32, shearAreaY_25);
			ImportIO.Add(crc32, plasticShapeFactorY_26);
			ImportIO.Add(crc32, plasticShapeFactorZ_27);
			return crc32.Inverse;
		}

		/// <summary>
		/// Yields at most one id: ProfileDefinition, when it holds an actual value that is not the
		/// null id. An unset, null or otherwise non-value ProfileDefinition yields nothing.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			if (ProfileDefinition.Data == DataEntry.Value) {
				IfcId id = ProfileDefinition.Value;
				if (!id.IsNull) {
					yield return ProfileDefinition.Value;
				}
				yield break;
			}
			yield break;
		}

		/// <summary>
		/// Content hash that follows references instead of hashing raw ids. ProfileName is hashed
		/// through the record it points at, ProfileDefinition likewise unless callAsAddOn is set,
		/// the 25 doubles are hashed directly, and finally the add-ons listed for this record are
		/// combined as a set. The optional reference is skipped under the same condition as in
		/// DeepEquals, so records that DeepEquals accepts produce equal hashes.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 crc32 = new Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, ProfileName, addOns);
			// In the add-on role, ProfileDefinition is the entity this record hangs from, as
			// reported by AddOnTo. It is left out here and in DeepEquals under the same flag.
			if (!callAsAddOn) {
				ImportDeepComparison.AddDeepHash(crc32, Database, ProfileDefinition, addOns);
			}
			ImportIO.Add(crc32, PhysicalWeight);
			ImportIO.Add(crc32, Perimeter);
			ImportIO.Add(crc32, MinimumPlateThickness);
			ImportIO.Add(crc32, MaximumPlateThickness);
			ImportIO.Add(crc32, CrossSectionArea);
			ImportIO.Add(crc32, TorsionalConstantX);
			ImportIO.Add(crc32, MomentOfInertiaYZ);
			ImportIO.Add(crc32, MomentOfInertiaY);
			ImportIO.Add(crc32, MomentOfInertiaZ);
			ImportIO.Add(crc32, WarpingConstant);
			ImportIO.Add(crc32, ShearCentreZ);
			ImportIO.Add(crc32, ShearCentreY);
			ImportIO.Add(crc32, ShearDeformationAreaZ);
			ImportIO.Add(crc32, ShearDeformationAreaY);
			ImportIO.Add(crc32, MaximumSectionModulusY);
			ImportIO.Add(crc32, MinimumSectionModulusY);
			ImportIO.Add(crc32, MaximumSectionModulusZ);
			ImportIO.Add(crc32, MinimumSectionModulusZ);
			ImportIO.Add(crc32, TorsionalSectionModulus);
			ImportIO.Add(crc32, CentreOfGravityInX);
			ImportIO.Add(crc32, CentreOfGravityInY);
			ImportIO.Add(crc32, ShearAreaZ);
			ImportIO.Add(crc32, ShearAreaY);
			ImportIO.Add(crc32, PlasticShapeFactorY);
			ImportIO.Add(crc32, PlasticShapeFactorZ);
			// The add-on list is looked up under this record's own id. It is null when no
			// dictionary is given or it has no entry, and that null is passed on as "no add-ons".
			List<IfcId> addOn = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> a)) ? a : null;
			// The set hash is mixed in as one value after the attributes, so add-ons attached to
			// this record change its deep hash.
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
			return crc32.Inverse;
		}
		/// <summary>
		/// Deep counterpart of SameContent. It returns false on null or a different type, compares
		/// ProfileName by referenced content across the two databases and ProfileDefinition the
		/// same way unless callAsAddOn is set, compares the doubles entry by entry, and finally
		/// compares the two records' add-on sets. Each side is resolved against its own database
		/// and dictionary, so records from different databases with different ids can still compare
		/// equal.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (!(item is IfcStructuralSteelProfileProperties i)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, i.Database, i.ProfileName, itemAddOns)) return false;
			if (!callAsAddOn) {
				if (!ImportDeepComparison.DeepEquals(Database, ProfileDefinition, thisAddOns, i.Database, i.ProfileDefinition, itemAddOns)) return false;
			}
			// From here the checks are cheap value comparisons that stop at the first difference.
			// They run before the add-on set comparison, which may follow further records.
			if (PhysicalWeight != i.PhysicalWeight) return false;
			if (Perimeter != i.Perimeter) return false;
			if (MinimumPlateThickness != i.MinimumPlateThickness) return false;
			if (MaximumPlateThickness != i.MaximumPlateThickness) return false;
			if (CrossSectionArea != i.CrossSectionArea) return false;
			if (TorsionalConstantX != i.TorsionalConstantX) return false;
			if (MomentOfInertiaYZ != i.MomentOfInertiaYZ) return false;
			if (MomentOfInertiaY != i.MomentOfInertiaY) return false;
			if (MomentOfInertiaZ != i.MomentOfInertiaZ) return false;
			if (WarpingConstant != i.WarpingConstant) return false;
			if (ShearCentreZ != i.ShearCentreZ) return false;
			if (ShearCentreY != i.ShearCentreY) return false;
			if (ShearDeformationAreaZ != i.ShearDeformationAreaZ) return false;
			if (ShearDeformationAreaY != i.ShearDeformationAreaY) return false;
			if (MaximumSectionModulusY != i.MaximumSectionModulusY) return false;
			if (MinimumSectionModulusY != i.MinimumSectionModulusY) return false;
			if (MaximumSectionModulusZ != i.MaximumSectionModulusZ) return false;
			if (MinimumSectionModulusZ != i.MinimumSectionModulusZ) return false;
			if (TorsionalSectionModulus != i.TorsionalSectionModulus) return false;
			if (CentreOfGravityInX != i.CentreOfGravityInX) return false;
			if (CentreOfGravityInY != i.CentreOfGravityInY) return false;
			if (ShearAreaZ != i.ShearAreaZ) return false;
			if (ShearAreaY != i.ShearAreaY) return false;
			if (PlasticShapeFactorY != i.PlasticShapeFactorY) return false;
			if (PlasticShapeFactorZ != i.PlasticShapeFactorZ) return false;
			// Each side's add-ons are found in its own dictionary under its own id. An absent
			// dictionary or entry becomes null for that side only.
			List<IfcId> addOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> a)) ? a : null;
			List<IfcId> itemAddOn = (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> b)) ? b : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, i.Database, itemAddOn, itemAddOns, true);
		}
	}
}
