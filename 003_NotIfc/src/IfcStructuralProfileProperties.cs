/*
 * Holds one structural profile-properties record of an IFC2x3 model. It adds sixteen numeric Entry
 * values to the seven passed to IfcGeneralProfileProperties, and the record is tied to an
 * IfcDatabase. Records come from Spawn, which reuses an equal record already in the database, from
 * the text parser TryStructuralProfilePropertiesFromIfcString, or from AddCopyTo into another
 * database. Every path passes the same twenty-three values in one fixed order to
 * ComputeContentHash and the constructors. ToString writes that order back as text, SameContent
 * compares it field by field, and DeepHash with DeepEquals compare records by following
 * ProfileName, ProfileDefinition and the record's add-ons.
 */
using System.Linq;
using System.Collections.Generic;
using System;


namespace NotIfc
{
    namespace Ifc2x3
    {
        /// <summary>
        /// Adds sixteen numeric entries to the base record. The first seven values (profile name,
        /// profile definition, weight, perimeter, the two plate thicknesses and section area) go to
        /// the base constructor, together with the content hash handed up by the protected
        /// constructor.
        /// </summary>
        public class IfcStructuralProfileProperties : IfcGeneralProfileProperties
        {
            /// <summary>
            /// The fields are readonly and are assigned only in the protected constructor, so none
            /// can be reassigned after construction. Each Entry pairs a DataEntry state with a
            /// value; a position that fails to parse is stored with state DataEntry.Null and value
            /// 0.
            /// </summary>
            public readonly Entry<double> TorsionalConstantX;
            /// <summary>
            /// Field order here matches parameters 8 to 23 of every constructor,
            /// ComputeContentHash, ToString, SameContent, DeepHash and DeepEquals. A new field must
            /// take the same position in all of them, or written text, parsing and hashes stop
            /// lining up.
            /// </summary>
            public readonly Entry<double> MomentOfInertiaYZ;
            public readonly Entry<double> MomentOfInertiaY;
            public readonly Entry<double> MomentOfInertiaZ;
            public readonly Entry<double> WarpingConstant;
            /// <summary>
            /// ShearCentreZ comes before ShearCentreY here and in every list below, so the Z-then-Y
            /// order is part of the written format and of the content hash.
            /// </summary>
            public readonly Entry<double> ShearCentreZ;
            public readonly Entry<double> ShearCentreY;
            /// <summary>
            /// The shear deformation areas follow the same Z-then-Y order as the shear centre
            /// values just above.
            /// </summary>
            public readonly Entry<double> ShearDeformationAreaZ;
            public readonly Entry<double> ShearDeformationAreaY;
            /// <summary>
            /// The section moduli come as maximum/minimum pairs, with the Y pair before the Z pair,
            /// and that sequence is kept in every parameter list.
            /// </summary>
            public readonly Entry<double> MaximumSectionModulusY;
            public readonly Entry<double> MinimumSectionModulusY;
            public readonly Entry<double> MaximumSectionModulusZ;
            public readonly Entry<double> MinimumSectionModulusZ;
            public readonly Entry<double> TorsionalSectionModulus;
            /// <summary>
            /// The two centre-of-gravity fields close the argument list. They are positions 22 and
            /// 23 in constructor numbering and data[21] and data[22] in the parser.
            /// </summary>
            public readonly Entry<double> CentreOfGravityInX;
            public readonly Entry<double> CentreOfGravityInY;
            /// <summary>
            /// SameContent and DeepEquals both require the other record to report exactly this id.
            /// A subclass that overrides ClassId therefore never compares equal to a plain record,
            /// even when every value matches.
            /// </summary>
            public override IfcClassId ClassId() => IfcClassId.IfcStructuralProfileProperties;
            /// <summary>
            /// Builds and registers a record. The arguments are forwarded unchanged to the
            /// protected constructor along with a hash computed from the same twenty-three values,
            /// and AddToDatabase runs only after all fields are set. The parser and AddCopyTo use
            /// this constructor; Spawn uses the protected one so it can search for a duplicate
            /// before anything is registered.
            /// </summary>
            public IfcStructuralProfileProperties(IfcDatabase database,
                                                  IfcId id,
                                                  Entry<IfcId> profileName_1,
                                                  Entry<IfcId> profileDefinition_2,
                                                  Entry<double> physicalWeight_3,
                                                  Entry<double> perimeter_4,
                                                  Entry<double> minimumPlateThickness_5,
                                                  Entry<double> maximumPlateThickness_6,
                                                  Entry<double> crossSectionArea_7,
                                                  Entry<double> torsionalConstantX_8,
                                                  Entry<double> momentOfInertiaYZ_9,
                                                  Entry<double> momentOfInertiaY_10,
                                                  Entry<double> momentOfInertiaZ_11,
                                                  Entry<double> warpingConstant_12,
                                                  Entry<double> shearCentreZ_13,
                                                  Entry<double> shearCentreY_14,
                                                  Entry<double> shearDeformationAreaZ_15,
                                                  Entry<double> shearDeformationAreaY_16,
                                                  Entry<double> maximumSectionModulusY_17,
                                                  Entry<double> minimumSectionModulusY_18,
                                                  Entry<double> maximumSectionModulusZ_19,
                                                  Entry<double> minimumSectionModulusZ_20,
                                                  Entry<double> torsionalSectionModulus_21,
                                                  Entry<double> centreOfGravityInX_22,
                                                  Entry<double> centreOfGravityInY_23)
                : this(database,
                      id,
                      profileName_1,
                      profileDefinition_2,
                      physicalWeight_3,
                      perimeter_4,
                      minimumPlateThickness_5,
                      maximumPlateThickness_6,
                      crossSectionArea_7,
                      torsionalConstantX_8,
                      momentOfInertiaYZ_9,
                      momentOfInertiaY_10,
                      momentOfInertiaZ_11,
                      warpingConstant_12,
                      shearCentreZ_13,
                      shearCentreY_14,
                      shearDeformationAreaZ_15,
                      shearDeformationAreaY_16,
                      maximumSectionModulusY_17,
                      minimumSectionModulusY_18,
                      maximumSectionModulusZ_19,
                      minimumSectionModulusZ_20,
                      torsionalSectionModulus_21,
                      centreOfGravityInX_22,
                      centreOfGravityInY_23,
                      ComputeContentHash(profileName_1,
                      profileDefinition_2,
                      physicalWeight_3,
                      perimeter_4,
                      minimumPlateThickness_5,
                      maximumPlateThickness_6,
                      crossSectionArea_7,
                      torsionalConstantX_8,
                      momentOfInertiaYZ_9,
                      momentOfInertiaY_10,
                      momentOfInertiaZ_11,
                      warpingConstant_12,
                      shearCentreZ_13,
                      shearCentreY_14,
                      shearDeformationAreaZ_15,
                      shearDeformationAreaY_16,
                      maximumSectionModulusY_17,
                      minimumSectionModulusY_18,
                      maximumSectionModulusZ_19,
                      minimumSectionModulusZ_20,
                      torsionalSectionModulus_21,
                      centreOfGravityInX_22,
                      centreOfGravityInY_23))
            {
                // Registration comes last, so the database receives a record whose sixteen fields
                // are already assigned. The protected constructor on its own registers nothing.
                AddToDatabase();
            }
            /// <summary>
            /// Takes a ready content hash instead of computing it and never adds the record to a
            /// database. Spawn relies on both points: it builds a probe record with a null database
            /// and IfcId.Null, then builds the real record and registers it itself.
            /// </summary>
            protected IfcStructuralProfileProperties(IfcDatabase database,
                                                     IfcId id,
                                                     Entry<IfcId> profileName_1,
                                                     Entry<IfcId> profileDefinition_2,
                                                     Entry<double> physicalWeight_3,
                                                     Entry<double> perimeter_4,
                                                     Entry<double> minimumPlateThickness_5,
                                                     Entry<double> maximumPlateThickness_6,
                                                     Entry<double> crossSectionArea_7,
                                                     Entry<double> torsionalConstantX_8,
                                                     Entry<double> momentOfInertiaYZ_9,
                                                     Entry<double> momentOfInertiaY_10,
                                                     Entry<double> momentOfInertiaZ_11,
                                                     Entry<double> warpingConstant_12,
                                                     Entry<double> shearCentreZ_13,
                                                     Entry<double> shearCentreY_14,
                                                     Entry<double> shearDeformationAreaZ_15,
                                                     Entry<double> shearDeformationAreaY_16,
                                                     Entry<double> maximumSectionModulusY_17,
                                                     Entry<double> minimumSectionModulusY_18,
                                                     Entry<double> maximumSectionModulusZ_19,
                                                     Entry<double> minimumSectionModulusZ_20,
                                                     Entry<double> torsionalSectionModulus_21,
                                                     Entry<double> centreOfGravityInX_22,
                                                     Entry<double> centreOfGravityInY_23,
                                                     uint contentHash)
                : base(database,
                      id,
                      profileName_1,
                      profileDefinition_2,
                      physicalWeight_3,
                      perimeter_4,
                      minimumPlateThickness_5,
                      maximumPlateThickness_6,
                      crossSectionArea_7,
                      contentHash)
            {
                // Only the sixteen values added by this class are stored here; the first seven and
                // the hash were already handed to the base constructor above.
                TorsionalConstantX = torsionalConstantX_8;
                MomentOfInertiaYZ = momentOfInertiaYZ_9;
                MomentOfInertiaY = momentOfInertiaY_10;
                MomentOfInertiaZ = momentOfInertiaZ_11;
                WarpingConstant = warpingConstant_12;
                ShearCentreZ = shearCentreZ_13;
                ShearCentreY = shearCentreY_14;
                ShearDeformationAreaZ = shearDeformationAreaZ_15;
                ShearDeformationAreaY = shearDeformationAreaY_16;
                MaximumSectionModulusY = maximumSectionModulusY_17;
                MinimumSectionModulusY = minimumSectionModulusY_18;
                MaximumSectionModulusZ = maximumSectionModulusZ_19;
                MinimumSectionModulusZ = minimumSectionModulusZ_20;
                TorsionalSectionModulus = torsionalSectionModulus_21;
                CentreOfGravityInX = centreOfGravityInX_22;
                CentreOfGravityInY = centreOfGravityInY_23;
            }
            /// <summary>
            /// Returns a record with the given values, reusing an existing one when the database
            /// already holds an equal record. For example, if the lookup reports matching ids 12, 7
            /// and 30, the record with id 7 is returned and nothing is added. If it reports none
            /// and MaxIfcId returns 41, a new record gets id 42 and is registered before being
            /// returned.
            /// </summary>
            public static IfcStructuralProfileProperties Spawn(IfcDatabase db,
                                                               Entry<IfcId> profileName_1,
                                                               Entry<IfcId> profileDefinition_2,
                                                               Entry<double> physicalWeight_3,
                                                               Entry<double> perimeter_4,
                                                               Entry<double> minimumPlateThickness_5,
                                                               Entry<double> maximumPlateThickness_6,
                                                               Entry<double> crossSectionArea_7,
                                                               Entry<double> torsionalConstantX_8,
                                                               Entry<double> momentOfInertiaYZ_9,
                                                               Entry<double> momentOfInertiaY_10,
                                                               Entry<double> momentOfInertiaZ_11,
                                                               Entry<double> warpingConstant_12,
                                                               Entry<double> shearCentreZ_13,
                                                               Entry<double> shearCentreY_14,
                                                               Entry<double> shearDeformationAreaZ_15,
                                                               Entry<double> shearDeformationAreaY_16,
                                                               Entry<double> maximumSectionModulusY_17,
                                                               Entry<double> minimumSectionModulusY_18,
                                                               Entry<double> maximumSectionModulusZ_19,
                                                               Entry<double> minimumSectionModulusZ_20,
                                                               Entry<double> torsionalSectionModulus_21,
                                                               Entry<double> centreOfGravityInX_22,
                                                               Entry<double> centreOfGravityInY_23)
            {
                // The hash is computed once, before either record is built, so the probe and the
                // final record carry the identical value without hashing twice.
                var contentHash = ComputeContentHash(profileName_1,
                      profileDefinition_2,
                      physicalWeight_3,
                      perimeter_4,
                      minimumPlateThickness_5,
                      maximumPlateThickness_6,
                      crossSectionArea_7,
                      torsionalConstantX_8,
                      momentOfInertiaYZ_9,
                      momentOfInertiaY_10,
                      momentOfInertiaZ_11,
                      warpingConstant_12,
                      shearCentreZ_13,
                      shearCentreY_14,
                      shearDeformationAreaZ_15,
                      shearDeformationAreaY_16,
                      maximumSectionModulusY_17,
                      minimumSectionModulusY_18,
                      maximumSectionModulusZ_19,
                      minimumSectionModulusZ_20,
                      torsionalSectionModulus_21,
                      centreOfGravityInX_22,
                      centreOfGravityInY_23);

                // The probe is built through the protected constructor with a null database and
                // IfcId.Null, so it is never registered. It only serves as the key that
                // ExistingIfcId matches against.
                var existingIds = db.ExistingIfcId(new IfcStructuralProfileProperties(
                      null,
                      IfcId.Null,
                      profileName_1,
                      profileDefinition_2,
                      physicalWeight_3,
                      perimeter_4,
                      minimumPlateThickness_5,
                      maximumPlateThickness_6,
                      crossSectionArea_7,
                      torsionalConstantX_8,
                      momentOfInertiaYZ_9,
                      momentOfInertiaY_10,
                      momentOfInertiaZ_11,
                      warpingConstant_12,
                      shearCentreZ_13,
                      shearCentreY_14,
                      shearDeformationAreaZ_15,
                      shearDeformationAreaY_16,
                      maximumSectionModulusY_17,
                      minimumSectionModulusY_18,
                      maximumSectionModulusZ_19,
                      minimumSectionModulusZ_20,
                      torsionalSectionModulus_21,
                      centreOfGravityInX_22,
                      centreOfGravityInY_23,
                      contentHash));
                // A null result means no equal record was found. Otherwise the lowest id among the
                // matches is chosen, so repeated calls with the same values keep returning the
                // same record.
                if (null != existingIds)
                {
                    // The explicit cast throws at run time if the object stored under the chosen
                    // id is not an IfcStructuralProfileProperties.
                    return (IfcStructuralProfileProperties)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
                }

                // A new record takes the id one above the current maximum, so ids stay unique as
                // long as MaxIfcId reports the highest id in use.
                var ifc = new IfcStructuralProfileProperties(db,
                      new IfcId(db.MaxIfcId() + 1),
                      profileName_1,
                      profileDefinition_2,
                      physicalWeight_3,
                      perimeter_4,
                      minimumPlateThickness_5,
                      maximumPlateThickness_6,
                      crossSectionArea_7,
                      torsionalConstantX_8,
                      momentOfInertiaYZ_9,
                      momentOfInertiaY_10,
                      momentOfInertiaZ_11,
                      warpingConstant_12,
                      shearCentreZ_13,
                      shearCentreY_14,
                      shearDeformationAreaZ_15,
                      shearDeformationAreaY_16,
                      maximumSectionModulusY_17,
                      minimumSectionModulusY_18,
                      maximumSectionModulusZ_19,
                      minimumSectionModulusZ_20,
                      torsionalSectionModulus_21,
                      centreOfGravityInX_22,
                      centreOfGravityInY_23,
                      contentHash);
                // Registration happens here rather than in the constructor because the protected
                // constructor was used. Without this call, Spawn would return a record the
                // database does not hold.
                ifc.AddToDatabase();
                return ifc;
            }
            /// <summary>
            /// Rebuilds a record from the split argument texts of one entity line, read in the
            /// order ToString writes them. Parsing never stops early: a position that fails is
            /// logged as a warning and replaced with a null entry, and the flag returned first is
            /// false if any position failed. The record is built and registered through the public
            /// constructor in every case, so callers get an object even when the flag is false.
            /// </summary>
            public static (bool, IfcBase) TryStructuralProfilePropertiesFromIfcString(IfcDatabase database,
                                                                                      IfcId id,
                                                                                      Obtevia.QGuid entityGuid,
                                                                                      List<string> data)
            {
                // Starts true and is set to false by any failed position; once false, later
                // successes do not reset it.
                bool state = true;
                // Positions past the end of data are read as "$", so a short or empty list still
                // yields a full record. For example, with five items, positions 5 to 22 all
                // receive "$".
                string s = 0 < data.Count ? data[0] : "$";
                // ProfileName is read here as a plain id entry, while ToString writes it through
                // SelectToIfcString with the database.
                if (false == ImportIO.TryFromIfcString(s, out Entry<IfcId> profileName_1))
                {
                    state = false;
                    // The warning names the record id and the raw text that failed, which is the
                    // only trace left once the value is replaced.
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                    // A failed reference becomes a null entry holding IfcId.Null, and parsing
                    // continues with the next position.
                    profileName_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                // Every later position repeats the same steps with the next index: use "$" when
                // the position is missing, try to parse, and on failure clear the flag, log a
                // warning and substitute a null entry.
                s = 1 < data.Count ? data[1] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<IfcId> profileDefinition_2))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                    // A null entry here also makes AddOnTo return nothing for this record, because
                    // AddOnTo requires DataEntry.Value.
                    profileDefinition_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                s = 2 < data.Count ? data[2] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<double> physicalWeight_3))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                    // A failed numeric position becomes a null entry with value 0; every double
                    // position below uses the same default.
                    physicalWeight_3 = new Entry<double>(DataEntry.Null, 0d);
                }
                s = 3 < data.Count ? data[3] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<double> perimeter_4))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                    perimeter_4 = new Entry<double>(DataEntry.Null, 0d);
                }
                s = 4 < data.Count ? data[4] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<double> minimumPlateThickness_5))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                    minimumPlateThickness_5 = new Entry<double>(DataEntry.Null, 0d);
                }
                s = 5 < data.Count ? data[5] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<double> maximumPlateThickness_6))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                    maximumPlateThickness_6 = new Entry<double>(DataEntry.Null, 0d);
                }
                s = 6 < data.Count ? data[6] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<double> crossSectionArea_7))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                    crossSectionArea_7 = new Entry<double>(DataEntry.Null, 0d);
                }
                s = 7 < data.Count ? data[7] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<double> torsionalConstantX_8))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                    torsionalConstantX_8 = new Entry<double>(DataEntry.Null, 0d);
                }
                s = 8 < data.Count ? data[8] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<double> momentOfInertiaYZ_9))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                    momentOfInertiaYZ_9 = new Entry<double>(DataEntry.Null, 0d);
                }
                s = 9 < data.Count ? data[9] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<double> momentOfInertiaY_10))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                    momentOfInertiaY_10 = new Entry<double>(DataEntry.Null, 0d);
                }
                s = 10 < data.Count ? data[10] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<double> momentOfInertiaZ_11))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                    momentOfInertiaZ_11 = new Entry<double>(DataEntry.Null, 0d);
                }
                s = 11 < data.Count ? data[11] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<double> warpingConstant_12))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                    warpingConstant_12 = new Entry<double>(DataEntry.Null, 0d);
                }
                s = 12 < data.Count ? data[12] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<double> shearCentreZ_13))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                    shearCentreZ_13 = new Entry<double>(DataEntry.Null, 0d);
                }
                s = 13 < data.Count ? data[13] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<double> shearCentreY_14))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                    shearCentreY_14 = new Entry<double>(DataEntry.Null, 0d);
                }
                s = 14 < data.Count ? data[14] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<double> shearDeformationAreaZ_15))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                    shearDeformationAreaZ_15 = new Entry<double>(DataEntry.Null, 0d);
                }
                s = 15 < data.Count ? data[15] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<double> shearDeformationAreaY_16))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                    shearDeformationAreaY_16 = new Entry<double>(DataEntry.Null, 0d);
                }
                s = 16 < data.Count ? data[16] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<double> maximumSectionModulusY_17))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                    maximumSectionModulusY_17 = new Entry<double>(DataEntry.Null, 0d);
                }
                s = 17 < data.Count ? data[17] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<double> minimumSectionModulusY_18))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                    minimumSectionModulusY_18 = new Entry<double>(DataEntry.Null, 0d);
                }
                s = 18 < data.Count ? data[18] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<double> maximumSectionModulusZ_19))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                    maximumSectionModulusZ_19 = new Entry<double>(DataEntry.Null, 0d);
                }
                s = 19 < data.Count ? data[19] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<double> minimumSectionModulusZ_20))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                    minimumSectionModulusZ_20 = new Entry<double>(DataEntry.Null, 0d);
                }
                s = 20 < data.Count ? data[20] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<double> torsionalSectionModulus_21))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                    torsionalSectionModulus_21 = new Entry<double>(DataEntry.Null, 0d);
                }
                s = 21 < data.Count ? data[21] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<double> centreOfGravityInX_22))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                    centreOfGravityInX_22 = new Entry<double>(DataEntry.Null, 0d);
                }
                s = 22 < data.Count ? data[22] : "$";
                if (false == ImportIO.TryFromIfcString(s, out Entry<double> centreOfGravityInY_23))
                {
                    state = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                    centreOfGravityInY_23 = new Entry<double>(DataEntry.Null, 0d);
                }
                // Keeps the id passed in from the input instead of allocating a new one, and
                // performs no duplicate lookup, so two equal entities in the input remain two
                // records.
                return (state,
                        new IfcStructuralProfileProperties(database,
                                                           id,
                                                           profileName_1,
                                                           profileDefinition_2,
                                                           physicalWeight_3,
                                                           perimeter_4,
                                                           minimumPlateThickness_5,
                                                           maximumPlateThickness_6,
                                                           crossSectionArea_7,
                                                           torsionalConstantX_8,
                                                           momentOfInertiaYZ_9,
                                                           momentOfInertiaY_10,
                                                           momentOfInertiaZ_11,
                                                           warpingConstant_12,
                                                           shearCentreZ_13,
                                                           shearCentreY_14,
                                                           shearDeformationAreaZ_15,
                                                           shearDeformationAreaY_16,
                                                           maximumSectionModulusY_17,
                                                           minimumSectionModulusY_18,
                                                           maximumSectionModulusZ_19,
                                                           minimumSectionModulusZ_20,
                                                           torsionalSectionModulus_21,
                                                           centreOfGravityInX_22,
                                                           centreOfGravityInY_23));
            }
            /// <summary>
            /// Writes the record as one entity line: the id, "= IFCSTRUCTURALPROFILEPROPERTIES(",
            /// the twenty-three values separated by commas in constructor order, and a closing
            /// ");". Only ProfileName is written through SelectToIfcString and needs Database;
            /// every other value uses ToIfcString alone. The parser reads data[0] as ProfileName
            /// through data[22] as CentreOfGravityInY, so both sides must keep this order.
            /// </summary>
            public override string ToString()
                => ImportIO.ToIfcString(this.IfcId)
                   + "= IFCSTRUCTURALPROFILEPROPERTIES("
                   + ImportIO.SelectToIfcString(ProfileName, Database)
                   + ","
                   + ImportIO.ToIfcString(ProfileDefinition)
                   + ","
                   + ImportIO.ToIfcString(PhysicalWeight)
                   + ","
                   + ImportIO.ToIfcString(Perimeter)
                   + ","
                   + ImportIO.ToIfcString(MinimumPlateThickness)
                   + ","
                   + ImportIO.ToIfcString(MaximumPlateThickness)
                   + ","
                   + ImportIO.ToIfcString(CrossSectionArea)
                   + ","
                   + ImportIO.ToIfcString(TorsionalConstantX)
                   + ","
                   + ImportIO.ToIfcString(MomentOfInertiaYZ)
                   + ","
                   + ImportIO.ToIfcString(MomentOfInertiaY)
                   + ","
                   + ImportIO.ToIfcString(MomentOfInertiaZ)
                   + ","
                   + ImportIO.ToIfcString(WarpingConstant)
                   + ","
                   + ImportIO.ToIfcString(ShearCentreZ)
                   + ","
                   + ImportIO.ToIfcString(ShearCentreY)
                   + ","
                   + ImportIO.ToIfcString(ShearDeformationAreaZ)
                   + ","
                   + ImportIO.ToIfcString(ShearDeformationAreaY)
                   + ","
                   + ImportIO.ToIfcString(MaximumSectionModulusY)
                   + ","
                   + ImportIO.ToIfcString(MinimumSectionModulusY)
                   + ","
                   + ImportIO.ToIfcString(MaximumSectionModulusZ)
                   + ","
                   + ImportIO.ToIfcString(MinimumSectionModulusZ)
                   + ","
                   + ImportIO.ToIfcString(TorsionalSectionModulus)
                   + ","
                   + ImportIO.ToIfcString(CentreOfGravityInX)
                   + ","
                   + ImportIO.ToIfcString(CentreOfGravityInY)
                   + ");";
            /// <summary>
            /// Adds no ids of its own. The sixteen fields added by this class are all numbers, so
            /// the result is exactly what the base reports.
            /// </summary>
            public override IEnumerable<IfcId> ReferencedIfcIds()
                => base.ReferencedIfcIds();
            /// <summary>
            /// Creates this record again in another database, translating ids through map. The
            /// record's own id, ProfileName and ProfileDefinition are remapped with IfcIdCopy, and
            /// the numeric entries are passed over as they are. The public constructor computes the
            /// hash again and registers the copy in other, so no further call is needed.
            /// </summary>
            public override void AddCopyTo(Dictionary<IfcId, IfcId> map,
                                           IfcDatabase other)
            {
                var id = IfcId.IfcIdCopy(map);
                // Both references go through the same map as the record id, so they follow
                // whatever mapping the caller built for the records they point to.
                var n1 = ProfileName.IfcIdCopy(map);
                var d2 = ProfileDefinition.IfcIdCopy(map);
                var copy = new IfcStructuralProfileProperties(other,
                          id,
                          n1,
                          d2,
                          PhysicalWeight,
                          Perimeter,
                          MinimumPlateThickness,
                          MaximumPlateThickness,
                          CrossSectionArea,
                          TorsionalConstantX,
                          MomentOfInertiaYZ,
                          MomentOfInertiaY,
                          MomentOfInertiaZ,
                          WarpingConstant,
                          ShearCentreZ,
                          ShearCentreY,
                          ShearDeformationAreaZ,
                          ShearDeformationAreaY,
                          MaximumSectionModulusY,
                          MinimumSectionModulusY,
                          MaximumSectionModulusZ,
                          MinimumSectionModulusZ,
                          TorsionalSectionModulus,
                          CentreOfGravityInX,
                          CentreOfGravityInY);
            }
            /// <summary>
            /// Both comparison names lead to the same field-by-field check.
            /// </summary>
            public override bool SameData(IIfcBase item)
                => SameContent(item);
            /// <summary>
            /// Compares all twenty-three values with ==, including both references by their stored
            /// ids. Two records pointing at different but equal objects therefore differ here;
            /// DeepEquals is the comparison that follows references through the database.
            /// </summary>
            public override bool SameContent(IIfcBase item)
            {
                // The pattern match rejects null and other types. The ClassId check also rejects
                // subclasses that report a different id. Neither the database nor the record's own
                // id takes part in the comparison.
                if (null != item
                   && item is IfcStructuralProfileProperties ifc
                   && IfcClassId.IfcStructuralProfileProperties == ifc.ClassId()
                   && ProfileName == ifc.ProfileName
                   && ProfileDefinition == ifc.ProfileDefinition
                   && PhysicalWeight == ifc.PhysicalWeight
                   && Perimeter == ifc.Perimeter
                   && MinimumPlateThickness == ifc.MinimumPlateThickness
                   && MaximumPlateThickness == ifc.MaximumPlateThickness
                   && CrossSectionArea == ifc.CrossSectionArea
                   && TorsionalConstantX == ifc.TorsionalConstantX
                   && MomentOfInertiaYZ == ifc.MomentOfInertiaYZ
                   && MomentOfInertiaY == ifc.MomentOfInertiaY
                   && MomentOfInertiaZ == ifc.MomentOfInertiaZ
                   && WarpingConstant == ifc.WarpingConstant
                   && ShearCentreZ == ifc.ShearCentreZ
                   && ShearCentreY == ifc.ShearCentreY
                   && ShearDeformationAreaZ == ifc.ShearDeformationAreaZ
                   && ShearDeformationAreaY == ifc.ShearDeformationAreaY
                   && MaximumSectionModulusY == ifc.MaximumSectionModulusY
                   && MinimumSectionModulusY == ifc.MinimumSectionModulusY
                   && MaximumSectionModulusZ == ifc.MaximumSectionModulusZ
                   && MinimumSectionModulusZ == ifc.MinimumSectionModulusZ
                   && TorsionalSectionModulus == ifc.TorsionalSectionModulus
                   && CentreOfGravityInX == ifc.CentreOfGravityInX
                   && CentreOfGravityInY == ifc.CentreOfGravityInY)
                {
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Adds all twenty-three values to one CRC-32 in constructor order and returns the
            /// result read through Inverse. Equal values always give equal hashes, but different
            /// values can collide, so a matching hash alone does not prove equal content.
            /// Reordering these lines changes every hash.
            /// </summary>
            static uint ComputeContentHash(Entry<IfcId> profileName_1,
                                           Entry<IfcId> profileDefinition_2,
                                           Entry<double> physicalWeight_3,
                                           Entry<double> perimeter_4,
                                           Entry<double> minimumPlateThickness_5,
                                           Entry<double> maximumPlateThickness_6,
                                           Entry<double> crossSectionArea_7,
                                           Entry<double> torsionalConstantX_8,
                                           Entry<double> momentOfInertiaYZ_9,
                                           Entry<double> momentOfInertiaY_10,
                                           Entry<double> momentOfInertiaZ_11,
                                           Entry<double> warpingConstant_12,
                                           Entry<double> shearCentreZ_13,
                                           Entry<double> shearCentreY_14,
                                           Entry<double> shearDeformationAreaZ_15,
                                           Entry<double> shearDeformationAreaY_16,
                                           Entry<double> maximumSectionModulusY_17,
                                           Entry<double> minimumSectionModulusY_18,
                                           Entry<double> maximumSectionModulusZ_19,
                                           Entry<double> minimumSectionModulusZ_20,
                                           Entry<double> torsionalSectionModulus_21,
                                           Entry<double> centreOfGravityInX_22,
                                           Entry<double> centreOfGravityInY_23)
            {
                // A new checksum object is created for each call, so no state is shared between
                // records or calls.
                Obtevia.Crc32 crc = new Obtevia.Crc32();
                ImportIO.Add(crc, profileName_1);
                ImportIO.Add(crc, profileDefinition_2);
                ImportIO.Add(crc, physicalWeight_3);
                ImportIO.Add(crc, perimeter_4);
                ImportIO.Add(crc, minimumPlateThickness_5);
                ImportIO.Add(crc, maximumPlateThickness_6);
                ImportIO.Add(crc, crossSectionArea_7);
                ImportIO.Add(crc, torsionalConstantX_8);
                ImportIO.Add(crc, momentOfInertiaYZ_9);
                ImportIO.Add(crc, momentOfInertiaY_10);
                ImportIO.Add(crc, momentOfInertiaZ_11);
                ImportIO.Add(crc, warpingConstant_12);
                ImportIO.Add(crc, shearCentreZ_13);
                ImportIO.Add(crc, shearCentreY_14);
                ImportIO.Add(crc, shearDeformationAreaZ_15);
                ImportIO.Add(crc, shearDeformationAreaY_16);
                ImportIO.Add(crc, maximumSectionModulusY_17);
                ImportIO.Add(crc, minimumSectionModulusY_18);
                ImportIO.Add(crc, maximumSectionModulusZ_19);
                ImportIO.Add(crc, minimumSectionModulusZ_20);
                ImportIO.Add(crc, torsionalSectionModulus_21);
                ImportIO.Add(crc, centreOfGravityInX_22);
                ImportIO.Add(crc, centreOfGravityInY_23);
                // The result is read through Inverse only after the last value is added, the same
                // way DeepHash finishes.
                return crc.Inverse;
            }
            /// <summary>
            /// Reports ProfileDefinition as the one record this record attaches to, but only when
            /// that entry holds a value that is not a null id. An absent or unparsed entry, such as
            /// one replaced during parsing, yields an empty sequence.
            /// </summary>
            public override IEnumerable<IfcId> AddOnTo()
                => (DataEntry.Value == ProfileDefinition.Data
                   && !ProfileDefinition.Value.IsNull)
                   ? new IfcId[] { ProfileDefinition.Value }
                   : Enumerable.Empty<IfcId>();
            /// <summary>
            /// Builds a hash that follows references. ProfileName is hashed through the database
            /// with the add-on map, the numbers are added directly, and the add-ons listed under
            /// this record's id are hashed as a set at the end. When callAsAddOn is true,
            /// ProfileDefinition is left out. DeepEquals checks the same parts in the same order
            /// and under the same flag, so a change to one needs the same change in the other.
            /// </summary>
            public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns,
                                                   bool callAsAddOn)
            {
                var crc = new Obtevia.Crc32();
                // ProfileName is passed with Database and addOns instead of being added as a plain
                // entry, so the hash is taken through the database rather than from the stored id
                // alone.
                crc.AddDeepHash(Database,
                                ProfileName,
                                addOns);
                // ProfileDefinition is skipped when this record is hashed as an add-on. It is the
                // entry AddOnTo reports as the record this one attaches to.
                if (!callAsAddOn)
                {
                    crc.AddDeepHash(Database,
                                ProfileDefinition,
                                addOns);
                }
                // The twenty-one numeric entries, five inherited and sixteen added here, go in as
                // plain values in constructor order. Only ProfileName and ProfileDefinition are
                // hashed through the database.
                ImportIO.Add(crc, PhysicalWeight);
                ImportIO.Add(crc, Perimeter);
                ImportIO.Add(crc, MinimumPlateThickness);
                ImportIO.Add(crc, MaximumPlateThickness);
                ImportIO.Add(crc, CrossSectionArea);
                ImportIO.Add(crc, TorsionalConstantX);
                ImportIO.Add(crc, MomentOfInertiaYZ);
                ImportIO.Add(crc, MomentOfInertiaY);
                ImportIO.Add(crc, MomentOfInertiaZ);
                ImportIO.Add(crc, WarpingConstant);
                ImportIO.Add(crc, ShearCentreZ);
                ImportIO.Add(crc, ShearCentreY);
                ImportIO.Add(crc, ShearDeformationAreaZ);
                ImportIO.Add(crc, ShearDeformationAreaY);
                ImportIO.Add(crc, MaximumSectionModulusY);
                ImportIO.Add(crc, MinimumSectionModulusY);
                ImportIO.Add(crc, MaximumSectionModulusZ);
                ImportIO.Add(crc, MinimumSectionModulusZ);
                ImportIO.Add(crc, TorsionalSectionModulus);
                ImportIO.Add(crc, CentreOfGravityInX);
                ImportIO.Add(crc, CentreOfGravityInY);
                List<IfcId> rel;
                // A null dictionary and a record with no entry in it both give a null list, which
                // DeepHashExpressSet receives as it is.
                rel = 
                  null != addOns
                  && addOns.TryGetValue(
                    this.IfcId,
                    out var ids)
                  ? ids
                  : null;
                // The add-on list is hashed through the database with true as the last argument,
                // and that result is added as one more value before the checksum is read.
                crc.Add(Database.DeepHashExpressSet(rel, 
                                           addOns,
                                           true));
                return crc.Inverse;
            }
            /// <summary>
            /// Returns true only when the other record has the same class id, ProfileName compares
            /// equal through both databases, ProfileDefinition does too unless callAsAddOn is set,
            /// all twenty-one numbers are equal, and both records' add-on sets compare equal. The
            /// checks follow the order of DeepHash, and the first difference returns false.
            /// </summary>
            public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
                                            IIfcBase item,
                                            Dictionary<IfcId, List<IfcId>> itemAddOns,
                                            bool callAsAddOn)
            {
                if (null == item)
                {
                    return false;
                }
                // The as cast yields null for any other type, and the check below then returns
                // false.
                var ifc = item as IfcStructuralProfileProperties;
                if (null == ifc)
                {
                    return false;
                }
                // A subclass with its own ClassId is rejected here even though the cast above
                // succeeded.
                if (IfcClassId.IfcStructuralProfileProperties != ifc.ClassId())
                {
                    return false;
                }
                // Each side resolves its own reference in its own database with its own add-on
                // map, so the two records may come from different databases with different id
                // numbering.
                if (!Database.DeepEquals(ProfileName,
                                         thisAddOns,
                                         ifc.Database,
                                         ifc.ProfileName,
                                         itemAddOns))
                {
                    return false;
                }
                // Skipped when called as an add-on, matching DeepHash, which leaves
                // ProfileDefinition out in the same case.
                if (!callAsAddOn
                    && !Database.DeepEquals(ProfileDefinition,
                                         thisAddOns,
                                         ifc.Database,
                                         ifc.ProfileDefinition,
                                         itemAddOns))
                {
                    return false;
                }
                // The numeric entries are compared with !=, so each Entry's own equality decides.
                // A null entry and a value of 0 are told apart only if that equality also looks at
                // the DataEntry state.
                if (PhysicalWeight != ifc.PhysicalWeight)
                {
                    return false;
                }
                if (Perimeter != ifc.Perimeter)
                {
                    return false;
                }
                if (MinimumPlateThickness != ifc.MinimumPlateThickness)
                {
                    return false;
                }
                if (MaximumPlateThickness != ifc.MaximumPlateThickness)
                {
                    return false;
                }
                if (CrossSectionArea != ifc.CrossSectionArea)
                {
                    return false;
                }
                if (TorsionalConstantX != ifc.TorsionalConstantX)
                {
                    return false;
                }
                if (MomentOfInertiaYZ != ifc.MomentOfInertiaYZ)
                {
                    return false;
                }
                if (MomentOfInertiaY != ifc.MomentOfInertiaY)
                {
                    return false;
                }
                if (MomentOfInertiaZ != ifc.MomentOfInertiaZ)
                {
                    return false;
                }
                if (WarpingConstant != ifc.WarpingConstant)
                {
                    return false;
                }
                if (ShearCentreZ != ifc.ShearCentreZ)
                {
                    return false;
                }
                if (ShearCentreY != ifc.ShearCentreY)
                {
                    return false;
                }
                if (ShearDeformationAreaZ != ifc.ShearDeformationAreaZ)
                {
                    return false;
                }
                if (ShearDeformationAreaY != ifc.ShearDeformationAreaY)
                {
                    return false;
                }
                if (MaximumSectionModulusY != ifc.MaximumSectionModulusY)
                {
                    return false;
                }
                if (MinimumSectionModulusY != ifc.MinimumSectionModulusY)
                {
                    return false;
                }
                if (MaximumSectionModulusZ != ifc.MaximumSectionModulusZ)
                {
                    return false;
                }
                if (MinimumSectionModulusZ != ifc.MinimumSectionModulusZ)
                {
                    return false;
                }
                if (TorsionalSectionModulus != ifc.TorsionalSectionModulus)
                {
                    return false;
                }
                if (CentreOfGravityInX != ifc.CentreOfGravityInX)
                {
                    return false;
                }
                if (CentreOfGravityInY != ifc.CentreOfGravityInY)
                {
                    return false;
                }
                // A missing dictionary and a missing key both give null, exactly as in DeepHash.
                List<IfcId> thisRel;
                thisRel = 
                  null != thisAddOns
                  && thisAddOns.TryGetValue(
                    this.IfcId,
                    out var thisIds)
                  ? thisIds
                  : null;
                // The other record's add-ons are looked up under its own id in its own map, so the
                // two records need not share an id.
                List<IfcId> itemRel;
                itemRel = 
                  null != itemAddOns
                  && itemAddOns.TryGetValue(
                    ifc.IfcId,
                    out var itemIds)
                  ? itemIds
                  : null;
                // Compares both add-on lists as sets through this record's Database, with true as
                // the add-on flag. The result is the final answer once every field above has
                // matched.
                return Database.DeepEqualsExpressSet(thisRel,
                                        thisAddOns,
                                        ifc.Database,
                                        itemRel,
                                        itemAddOns,
                                        true);
            }
        }
    }
}
