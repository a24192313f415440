/*
 * Copies attribute values of individual Ifc2x3 entity types into a PropertyTableModifications
 * change set, with one Insert method per entity type and each value keyed by the object's GlobalId
 * and a property path. Every method first delegates to a more general insert routine
 * (InsertTypeProduct, InsertElement or InsertObject), so the inherited attributes are recorded
 * before the type-specific ones, and then casts basis to the concrete entity type. Optional
 * attributes are imported only when present: labels are resolved through the object's Database,
 * enumeration values become their member names, and measures are stored with the unit table's
 * default unit for their measure type. The stair flight routine instead targets
 * Pset_StairFlightCommon paths and yields to values already in the change set, so its outcome
 * depends on what earlier imports put there.
 */
using System;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia.Quantities;
using Obtevia.Units;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    ///  Copies Ifc2x3 objects into MicroIfc objects
    /// </summary>
    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Records the common type-product data through InsertTypeProduct, then adds the
        /// ElementType label under the entity path ElementType. The cast assumes basis is an
        /// IfcElementType; any other object makes it throw InvalidCastException after the
        /// InsertTypeProduct entries have already been imported.
        /// </summary>
        private static void InsertElementType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            // Type-product data is imported first, so the entries added below for the same
            // GlobalId come after it in the change set.
            InsertTypeProduct(diff, basis, typeObject, unitTable);
            IfcElementType elementType = ((IfcElementType)basis);

            // A label counts as absent when the optional attribute is null or its stored handle
            // reports IsNull; only otherwise is the text looked up in the owning Database. The
            // same two-step test recurs for every label attribute in this class.
            string elementTypeName = ((elementType.ElementType == null) || elementType.ElementType.Value.IsNull) ? null : elementType.Database.GetString(elementType.ElementType.Value);
            // Nothing is written for an absent label, so this method makes no call for that path
            // and leaves whatever an earlier import placed there.
            if (elementTypeName != null)
                diff.StringDiffs.Import(elementType.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ElementType),
                    new Obtevia.MicroIfc.PropertyTable.StringProperty(DefinedTypeEnum.IfcLabel, elementTypeName));
        }

        /// <summary>
        /// Adds reinforcing bar attributes on top of the generic element data from InsertElement:
        /// steel grade as a label, three measures as doubles and the surface kind as text.
        /// </summary>
        private static void InsertReinforcingBar(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            // InsertElement runs before the cast, so its entries are already in diff even if the
            // cast below then fails.
            InsertElement(diff, basis, typeObject, unitTable);
            IfcReinforcingBar reinforcingBar = ((IfcReinforcingBar)basis);

            string steelGrade = ((reinforcingBar.SteelGrade == null) || reinforcingBar.SteelGrade.Value.IsNull) ? null : reinforcingBar.Database.GetString(reinforcingBar.SteelGrade.Value);
            if (steelGrade != null)
                diff.StringDiffs.Import(reinforcingBar.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.SteelGrade),
                    new Obtevia.MicroIfc.PropertyTable.StringProperty(DefinedTypeEnum.IfcLabel, steelGrade));
            // Each measure is stored as its raw number together with unitTable.DefaultUnit for its
            // measure type; nothing is converted here, so a diameter of 0.012 read from the file
            // stays 0.012 and is tagged with the default length unit.
            if (reinforcingBar.NominalDiameter != null)
                diff.DoubleDiffs.Import(reinforcingBar.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.NominalDiameter),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, reinforcingBar.NominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            // Area measures take the default area unit rather than the length unit, so a cross
            // section of 0.000113 is tagged with whatever unit IfcAreaMeasure maps to in
            // unitTable.
            if (reinforcingBar.CrossSectionArea != null)
                diff.DoubleDiffs.Import(reinforcingBar.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CrossSectionArea),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, reinforcingBar.CrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
            if (reinforcingBar.BarLength != null)
                diff.DoubleDiffs.Import(reinforcingBar.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.BarLength),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, reinforcingBar.BarLength.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            // Unlike the pile, assembly and port handlers, this one filters only the NULL member;
            // any other member is written as the text its ToString returns.
            string barSurface = null;
            if (reinforcingBar.BarSurface != null && reinforcingBar.BarSurface.Value != IfcReinforcingBarSurfaceEnum.NULL)
            {
                var _barSurface = reinforcingBar.BarSurface.Value;
                barSurface = _barSurface.ToString();
            }

            if (barSurface != null)
                diff.StringDiffs.Import(reinforcingBar.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.BarSurface),
                    Obtevia.MicroIfc.PropertyTable.StringProperty.Create(DefinedTypeEnum.IfcLabel, barSurface));
        }

        /// <summary>
        /// Adds reinforcing mesh data after the generic element data: the steel grade as a label,
        /// then up to eight dimensions. Each dimension is imported independently, so a mesh with
        /// only MeshLength and MeshWidth set yields just those two doubles.
        /// </summary>
        private static void InsertReinforcingMesh(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
            IfcReinforcingMesh reinforcingMesh = ((IfcReinforcingMesh)basis);

            // Steel grade follows the same absent-label rule as in the other reinforcement
            // handlers and is written under the shared SteelGrade path.
            string steelGrade = ((reinforcingMesh.SteelGrade == null) || reinforcingMesh.SteelGrade.Value.IsNull) ? null : reinforcingMesh.Database.GetString(reinforcingMesh.SteelGrade.Value);
            if (steelGrade != null)
                diff.StringDiffs.Import(reinforcingMesh.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.SteelGrade),
                    new Obtevia.MicroIfc.PropertyTable.StringProperty(DefinedTypeEnum.IfcLabel, steelGrade));
            if (reinforcingMesh.MeshLength != null)
                diff.DoubleDiffs.Import(reinforcingMesh.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.MeshLength),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, reinforcingMesh.MeshLength.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            if (reinforcingMesh.MeshWidth != null)
                diff.DoubleDiffs.Import(reinforcingMesh.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.MeshWidth),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, reinforcingMesh.MeshWidth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            // Bar diameters and spacings are lengths and get the IfcPositiveLengthMeasure unit;
            // the two cross-section areas below get the IfcAreaMeasure unit instead.
            if (reinforcingMesh.LongitudinalBarNominalDiameter != null)
                diff.DoubleDiffs.Import(reinforcingMesh.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongitudinalBarNominalDiameter),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, reinforcingMesh.LongitudinalBarNominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            if (reinforcingMesh.TransverseBarNominalDiameter != null)
                diff.DoubleDiffs.Import(reinforcingMesh.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.TransverseBarNominalDiameter),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, reinforcingMesh.TransverseBarNominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            if (reinforcingMesh.LongitudinalBarCrossSectionArea != null)
                diff.DoubleDiffs.Import(reinforcingMesh.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongitudinalBarCrossSectionArea),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, reinforcingMesh.LongitudinalBarCrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
            if (reinforcingMesh.TransverseBarCrossSectionArea != null)
                diff.DoubleDiffs.Import(reinforcingMesh.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.TransverseBarCrossSectionArea),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, reinforcingMesh.TransverseBarCrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
            if (reinforcingMesh.LongitudinalBarSpacing != null)
                diff.DoubleDiffs.Import(reinforcingMesh.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongitudinalBarSpacing),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, reinforcingMesh.LongitudinalBarSpacing.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            if (reinforcingMesh.TransverseBarSpacing != null)
                diff.DoubleDiffs.Import(reinforcingMesh.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.TransverseBarSpacing),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, reinforcingMesh.TransverseBarSpacing.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));

        }

        /// <summary>
        /// Adds tendon data after the generic element data: the steel grade, the geometric measures
        /// and the prestressing values, each with the default unit of its own measure type.
        /// </summary>
        private static void InsertTendon(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
            IfcTendon tendonAnchor = ((IfcTendon)basis);

            // Tendon steel grade is read and written exactly as for bars and meshes, under the
            // same SteelGrade path.
            string steelGrade = ((tendonAnchor.SteelGrade == null) || tendonAnchor.SteelGrade.Value.IsNull) ? null : tendonAnchor.Database.GetString(tendonAnchor.SteelGrade.Value);
            if (steelGrade != null)
                diff.StringDiffs.Import(tendonAnchor.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.SteelGrade),
                    new Obtevia.MicroIfc.PropertyTable.StringProperty(DefinedTypeEnum.IfcLabel, steelGrade));
            if (tendonAnchor.NominalDiameter != null)
                diff.DoubleDiffs.Import(tendonAnchor.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.NominalDiameter),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, tendonAnchor.NominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            if (tendonAnchor.CrossSectionArea != null)
                diff.DoubleDiffs.Import(tendonAnchor.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CrossSectionArea),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, tendonAnchor.CrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
            // Each of these measure types is looked up in unitTable separately, so the stored unit
            // follows whatever default the table gives for force, pressure and normalised ratio
            // respectively.
            if (tendonAnchor.TensionForce != null)
                diff.DoubleDiffs.Import(tendonAnchor.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.TensionForce),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcForceMeasure, tendonAnchor.TensionForce.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcForceMeasure)));
            if (tendonAnchor.PreStress != null)
                diff.DoubleDiffs.Import(tendonAnchor.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.PreStress),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcPressureMeasure, tendonAnchor.PreStress.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPressureMeasure)));
            // A friction coefficient is a normalised ratio, so a value such as 0.2 is stored as it
            // stands with the ratio type's default unit.
            if (tendonAnchor.FrictionCoefficient != null)
                diff.DoubleDiffs.Import(tendonAnchor.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.FrictionCoefficient),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcNormalisedRatioMeasure, tendonAnchor.FrictionCoefficient.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNormalisedRatioMeasure)));
            // Anchorage slip and minimum curvature radius are both lengths and share the
            // IfcPositiveLengthMeasure default unit.
            if (tendonAnchor.AnchorageSlip != null)
                diff.DoubleDiffs.Import(tendonAnchor.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.AnchorageSlip),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, tendonAnchor.AnchorageSlip.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            if (tendonAnchor.MinCurvatureRadius != null)
                diff.DoubleDiffs.Import(tendonAnchor.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.MinCurvatureRadius),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, tendonAnchor.MinCurvatureRadius.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
        }

        /// <summary>
        /// Only the steel grade is added beyond the generic element data from InsertElement; a
        /// tendon anchor without one contributes nothing further.
        /// </summary>
        private static void InsertTendonAnchor(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
            IfcTendonAnchor tendonAnchor = ((IfcTendonAnchor)basis);

            string steelGrade = ((tendonAnchor.SteelGrade == null) || tendonAnchor.SteelGrade.Value.IsNull) ? null : tendonAnchor.Database.GetString(tendonAnchor.SteelGrade.Value);
            if (steelGrade != null)
                diff.StringDiffs.Import(tendonAnchor.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.SteelGrade),
                    new Obtevia.MicroIfc.PropertyTable.StringProperty(DefinedTypeEnum.IfcLabel, steelGrade));
        }

        /// <summary>
        /// Adds the door's overall height and width as length measures, each only when set, after
        /// the generic element data.
        /// </summary>
        private static void InsertDoor(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
            IfcDoor _door = ((IfcDoor)basis);

            // Door dimensions go under the entity paths OverallHeight and OverallWidth, the same
            // paths the window handler uses.
            if (_door.OverallHeight != null)
                diff.DoubleDiffs.Import(_door.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.OverallHeight),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, _door.OverallHeight.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            if (_door.OverallWidth != null)
                diff.DoubleDiffs.Import(_door.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.OverallWidth),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, _door.OverallWidth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
        }

        /// <summary>
        /// Adds the pile construction type as text. Both NULL and NOTDEFINED are treated as absent,
        /// so only a specific construction kind is written.
        /// </summary>
        private static void InsertPile(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
            IfcPile _pile = ((IfcPile)basis);

            string constructionType = null;
            // Both member checks sit behind the null test on ConstructionType, so an unset
            // attribute never reaches the Value comparisons.
            if (_pile.ConstructionType != null && _pile.ConstructionType.Value != IfcPileConstructionEnum.NULL &&
                _pile.ConstructionType.Value != IfcPileConstructionEnum.NOTDEFINED)
            {
                // ToString yields the member name, so the stored label is the enumeration
                // identifier itself.
                var _constructionType = _pile.ConstructionType.Value;
                constructionType = _constructionType.ToString();
            }

            if (constructionType != null)
                diff.StringDiffs.Import(_pile.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ConstructionType),
                    Obtevia.MicroIfc.PropertyTable.StringProperty.Create(DefinedTypeEnum.IfcLabel, constructionType));
        }

        /// <summary>
        /// Adds stair flight counts and dimensions under Pset_StairFlightCommon property paths
        /// rather than entity paths, so they share paths with that property set's properties. For
        /// each attribute present, a value already in the change set at that path wins. The
        /// attribute is imported only when the slot is empty or holds an entry without a value, so
        /// the outcome depends on whether the property set reached diff before this call.
        /// </summary>
        private static void InsertStairFlight(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
            IfcStairFlight _stairflight = ((IfcStairFlight)basis);

            // IFC2x3 4.2.1.8 and IFC4 4.2.1.8 use the attributes for these properties, not found psets

            if (_stairflight.NumberOfRiser != null)
            {
                // The path and the property are built before the lookup, so the same objects serve
                // both the comparison and the import.
                FullPropertyPathId FPRP_Pset_StairFlightCommon_NumberOfRiser =
                    new FullPropertyPathId(PsetPropertyPathEnum.Pset_StairFlightCommon_NumberOfRiser);
                Obtevia.MicroIfc.PropertyTable.IntegerProperty IP_NumberOfRiser =
                    new Obtevia.MicroIfc.PropertyTable.IntegerProperty(DefinedTypeEnum.IfcInteger, _stairflight.NumberOfRiser.Value,
                        unitTable.DefaultUnit(DefinedTypeEnum.IfcInteger));
                // TryGetValue is reached through the read-only bucket interface. A hit counts only
                // if the stored property HasValue, so a slot holding an entry without a value
                // falls to the else branch and receives the attribute through Import.
                if (((IReadOnlyDiffBucket<Obtevia.MicroIfc.PropertyTable.IntegerProperty>)diff.IntegerDiffs).TryGetValue(_stairflight.GlobalId, FPRP_Pset_StairFlightCommon_NumberOfRiser,
                        out ModificationEnum riserModification, out Obtevia.MicroIfc.PropertyTable.IntegerProperty existingNumberOfRiser) && existingNumberOfRiser.HasValue)
                {
                    // Equal values need no action. A differing value is kept, and only a warning
                    // naming the object's IfcGuid and the path is emitted, so the attribute is
                    // dropped in both cases.
                    if (!existingNumberOfRiser.Equals(IP_NumberOfRiser))
                        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,
                            $"Keeping pset property for {_stairflight.GlobalId.IfcGuid} {FPRP_Pset_StairFlightCommon_NumberOfRiser} and discarding attribute value.");
                }
                else
                    diff.IntegerDiffs.Import(_stairflight.GlobalId, FPRP_Pset_StairFlightCommon_NumberOfRiser,
                        IP_NumberOfRiser);
            }
            // The same precedence rule as for risers, applied to the tread count.
            if (_stairflight.NumberOfTreads != null)
            {
                FullPropertyPathId FPRP_Pset_StairFlightCommon_NumberOfTreads =
                    new FullPropertyPathId(PsetPropertyPathEnum.Pset_StairFlightCommon_NumberOfTreads);
                Obtevia.MicroIfc.PropertyTable.IntegerProperty IP_NumberOfTreads =
                    new Obtevia.MicroIfc.PropertyTable.IntegerProperty(DefinedTypeEnum.IfcInteger, _stairflight.NumberOfTreads.Value,
                        unitTable.DefaultUnit(DefinedTypeEnum.IfcInteger));
                // The lookup checks diff.IntegerDiffs, the same bucket the else branch imports
                // into, so an earlier tread count at this path decides the outcome.
                if (((IReadOnlyDiffBucket<Obtevia.MicroIfc.PropertyTable.IntegerProperty>)diff.IntegerDiffs).TryGetValue(_stairflight.GlobalId, FPRP_Pset_StairFlightCommon_NumberOfTreads,
                        out ModificationEnum treadsModification, out Obtevia.MicroIfc.PropertyTable.IntegerProperty existingNumberOfTreads) && existingNumberOfTreads.HasValue)
                {
                    if (!existingNumberOfTreads.Equals(IP_NumberOfTreads))
                        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,
                                $"Keeping pset property for {_stairflight.GlobalId.IfcGuid} {FPRP_Pset_StairFlightCommon_NumberOfTreads} and discarding attribute value.");
                }
                else
                    diff.IntegerDiffs.Import(_stairflight.GlobalId, FPRP_Pset_StairFlightCommon_NumberOfTreads,
                        IP_NumberOfTreads);
            }
            // Riser height follows the same rule with a DoubleProperty. When the stored property
            // and the one built here are not Equal, the existing value, say 0.18, is kept and the
            // attribute, say 0.59, is dropped with a warning.
            if (_stairflight.RiserHeight != null)
            {
                FullPropertyPathId FPRP_Pset_StairFlightCommon_RiserHeight =
                    new FullPropertyPathId(PsetPropertyPathEnum.Pset_StairFlightCommon_RiserHeight);
                Obtevia.MicroIfc.PropertyTable.DoubleProperty DP_RiserHeight =
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure,
                        _stairflight.RiserHeight.Value,
                        unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure));
                if (((IReadOnlyDiffBucket<Obtevia.MicroIfc.PropertyTable.DoubleProperty>)diff.DoubleDiffs).TryGetValue(_stairflight.GlobalId, FPRP_Pset_StairFlightCommon_RiserHeight,
                        out ModificationEnum riserHeightModification, out Obtevia.MicroIfc.PropertyTable.DoubleProperty existingRiserHeight) && existingRiserHeight.HasValue)
                {
                    // The warning text adds a note about feet for this length value; the value
                    // itself is not converted either way.
                    if (!existingRiserHeight.Equals(DP_RiserHeight))
                        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,
                            $"Keeping pset property for {_stairflight.GlobalId.IfcGuid} {FPRP_Pset_StairFlightCommon_RiserHeight} and discarding attribute value (the latter is often erroneously in ft).");
                }
                else
                    diff.DoubleDiffs.Import(_stairflight.GlobalId, FPRP_Pset_StairFlightCommon_RiserHeight,
                        DP_RiserHeight);
            }

            // Tread length uses the same precedence as the other three properties, with the same
            // warning wording as riser height.
            if (_stairflight.TreadLength != null)
            {
                FullPropertyPathId FPRP_Pset_StairFlightCommon_TreadLength =
                    new FullPropertyPathId(PsetPropertyPathEnum.Pset_StairFlightCommon_TreadLength);
                Obtevia.MicroIfc.PropertyTable.DoubleProperty DP_TreadLength =
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure,
                        _stairflight.TreadLength.Value,
                        unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure));
                if (((IReadOnlyDiffBucket<Obtevia.MicroIfc.PropertyTable.DoubleProperty>)diff.DoubleDiffs).TryGetValue(_stairflight.GlobalId, FPRP_Pset_StairFlightCommon_TreadLength,
                        out ModificationEnum treadLengthModification, out Obtevia.MicroIfc.PropertyTable.DoubleProperty existingTreadLength) && existingTreadLength.HasValue)
                {
                    if (!existingTreadLength.Equals(DP_TreadLength))
                    {
                        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,
                            $"Keeping pset property for {_stairflight.GlobalId.IfcGuid} {FPRP_Pset_StairFlightCommon_TreadLength} and discarding attribute value (the latter is often erroneously in ft).");
                        // Returning here ends the method without an import. Because tread length
                        // is the last property handled, this has the same outcome as the riser
                        // blocks' warning-only path.
                        return;
                    }
                }
                else
                    diff.DoubleDiffs.Import(_stairflight.GlobalId, FPRP_Pset_StairFlightCommon_TreadLength,
                        DP_TreadLength);
            }
        }

        /// <summary>
        /// Adds the window's overall height and width as length measures after the generic element
        /// data, in the same way as the door handler.
        /// </summary>
        private static void InsertWindow(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
            IfcWindow _window = ((IfcWindow)basis);

            if (_window.OverallHeight != null)
                diff.DoubleDiffs.Import(_window.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.OverallHeight),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, _window.OverallHeight.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            if (_window.OverallWidth != null)
                diff.DoubleDiffs.Import(_window.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.OverallWidth),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, _window.OverallWidth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
        }

        /// <summary>
        /// Adds the control element identifier, stored as an IfcIdentifier string rather than the
        /// IfcLabel used for the other text attributes here.
        /// </summary>
        private static void InsertDistributionControlElement(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
            IfcDistributionControlElement distributionControlElement = ((IfcDistributionControlElement)basis);

            // The same null-or-IsNull test as for the label attributes; the identifier text comes
            // from the object's Database.
            string controlElementId = ((distributionControlElement.ControlElementId == null) || distributionControlElement.ControlElementId.Value.IsNull) ? null : distributionControlElement.Database.GetString(distributionControlElement.ControlElementId.Value);
            if (controlElementId != null)
                diff.StringDiffs.Import(distributionControlElement.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ControlElementId),
                    new Obtevia.MicroIfc.PropertyTable.StringProperty(DefinedTypeEnum.IfcIdentifier, controlElementId));
        }

        /// <summary>
        /// Adds the assembly place as text after the generic element data; NULL and NOTDEFINED are
        /// both treated as not set.
        /// </summary>
        private static void InsertElementAssembly(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
            IfcElementAssembly elementAssembly = ((IfcElementAssembly)basis);

            string assemblyPlace = null;
            if (elementAssembly.AssemblyPlace != null && elementAssembly.AssemblyPlace.Value != IfcAssemblyPlaceEnum.NULL &&
                elementAssembly.AssemblyPlace.Value != IfcAssemblyPlaceEnum.NOTDEFINED)
            {
                var _assemblyPlace = elementAssembly.AssemblyPlace.Value;
                assemblyPlace = _assemblyPlace.ToString();
            }

            if (assemblyPlace != null)
                diff.StringDiffs.Import(elementAssembly.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.AssemblyPlace),
                    Obtevia.MicroIfc.PropertyTable.StringProperty.Create(DefinedTypeEnum.IfcLabel, assemblyPlace));
        }

        /// <summary>
        /// Adds the nominal diameter and nominal length of a mechanical fastener as length
        /// measures, each written only when set.
        /// </summary>
        private static void InsertMechanicalFastener(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
            IfcMechanicalFastener mechanicalFastener = ((IfcMechanicalFastener)basis);

            // Diameter and length are separate optional attributes, so a fastener with only
            // NominalLength set yields a single entry.
            if (mechanicalFastener.NominalDiameter != null)
                diff.DoubleDiffs.Import(mechanicalFastener.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.NominalDiameter),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, mechanicalFastener.NominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            if (mechanicalFastener.NominalLength != null)
                diff.DoubleDiffs.Import(mechanicalFastener.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.NominalLength),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, mechanicalFastener.NominalLength.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
        }

        /// <summary>
        /// Adds transport capacity: the weight as a double in the default mass unit and the number
        /// of items as an integer.
        /// </summary>
        private static void InsertTransportElement(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
            IfcTransportElement transportElement = ((IfcTransportElement)basis);

            // Mass capacity is stored as it stands, with whatever default IfcMassMeasure unit
            // unitTable provides.
            if (transportElement.CapacityByWeight != null)
                diff.DoubleDiffs.Import(transportElement.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CapacityByWeight),
                    new Obtevia.MicroIfc.PropertyTable.DoubleProperty(DefinedTypeEnum.IfcMassMeasure, transportElement.CapacityByWeight.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcMassMeasure)));
            // The count is narrowed to int by an explicit cast; if the source is a floating-point
            // value, the fractional part is dropped, so 12.7 becomes 12.
            if (transportElement.CapacityByNumber != null)
                diff.IntegerDiffs.Import(transportElement.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CapacityByNumber),
                    new Obtevia.MicroIfc.PropertyTable.IntegerProperty(DefinedTypeEnum.IfcInteger, (int)transportElement.CapacityByNumber.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcInteger)));
        }

        /// <summary>
        /// Starts from InsertObject rather than InsertElement, so a port receives only the
        /// object-level data. It then adds its flow direction as text when that is neither NULL nor
        /// NOTDEFINED.
        /// </summary>
        private static void InsertDistributionPort(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertObject(diff, basis, typeObject, unitTable);
            IfcDistributionPort distributionPort = ((IfcDistributionPort)basis);

            string flowDirection = null;
            // The null test guards the Value reads that follow, and the two enum checks drop the
            // NULL and NOTDEFINED members.
            if (distributionPort.FlowDirection != null && distributionPort.FlowDirection.Value != IfcFlowDirectionEnum.NULL &&
                distributionPort.FlowDirection.Value != IfcFlowDirectionEnum.NOTDEFINED)
            {
                var _flowDirection = distributionPort.FlowDirection.Value;
                // The text is the enum member's name from ToString, so the stored label is exactly
                // the member's identifier.
                flowDirection = _flowDirection.ToString();
            }

            if (flowDirection != null)
                diff.StringDiffs.Import(distributionPort.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.FlowDirection),
                    Obtevia.MicroIfc.PropertyTable.StringProperty.Create(DefinedTypeEnum.IfcLabel, flowDirection));
        }
    }
}
