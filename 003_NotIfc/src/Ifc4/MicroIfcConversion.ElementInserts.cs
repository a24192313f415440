/*
 * Translates the entity-specific attributes of several IFC4 entity kinds into entries of a
 * PropertyTableModifications diff. Each of the nine static methods first calls InsertElement or
 * InsertObject with its own four arguments to record the shared base properties. It then casts
 * basis to its concrete entity and imports that entity's attributes under its GlobalId. Lengths,
 * areas, forces, pressures and ratios go into DoubleDiffs, tagged with the unit table's default
 * unit for their measure type; labels and enumeration names go into StringDiffs as IfcLabel. For
 * many attributes an unset instance value falls back to the same attribute on the matching type
 * object, so instance data takes precedence over type data.
 */
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia.Units;

namespace NotIfc.Ifc4
{
    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Records a window's size and partitioning. Height and width come from the instance only.
        /// The partitioning label and its user-defined text may come from the window type when the
        /// instance leaves the partitioning unset.
        /// </summary>
        static void InsertWindow(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            // Base element properties are recorded before the window-specific ones, using the same
            // diff and unit table.
            InsertElement(diff, basis, typeObject, unitTable);

            // The direct cast throws InvalidCastException if basis is not an IfcWindow, so the
            // caller must dispatch to this method by entity type.
            var target = ((IfcWindow)basis);
            // The as-cast yields null both when no type object is given and when it is some other
            // type. Every later fallback to the type checks for that null.
            var typeRoleTyped = typeObject as IfcWindowType;
            // There is no type fallback here: a window whose instance height is null gets no
            // height entry, even if its type carries one.
            if (target.OverallHeight != null)
            {
                // The stored number is passed through unchanged and labelled with the default
                // length unit. No unit conversion happens in this code.
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P90_Window_OverallHeight), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, target.OverallHeight.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            }

            if (target.OverallWidth != null)
            {
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P91_Window_OverallWidth), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, target.OverallWidth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            }

            // Holds the partitioning enum name to emit. Null means no partitioning entry is
            // written.
            string value = null;
            // Holds the user-defined partitioning text. It can be filled from the type here or
            // from the instance further down.
            string userValue = null;

            // The property pattern accepts only an entry that actually holds a value, and rejects
            // the zero value and NOTDEFINED. An absent or undefined partitioning therefore falls
            // through to the type.
            if (target.PartitioningType is { Data: DataEntry.Value, Value: not 0 and not IfcWindowTypePartitioningEnum.NOTDEFINED })
            {
                // ToString on the enum gives the member name, so for example USERDEFINED is stored
                // as the label "USERDEFINED".
                value = target.PartitioningType.Value.ToString();
            }
            else if (typeRoleTyped != null)
            {
                // The type is consulted only when the instance gave no usable partitioning, and
                // the same filter applies to the type's value.
                if (typeRoleTyped.PartitioningType is { Data: DataEntry.Value, Value: not 0 and not IfcWindowTypePartitioningEnum.NOTDEFINED })
                {
                    value = typeRoleTyped.PartitioningType.Value.ToString();
                    // The type's user-defined text is read only together with the type's
                    // USERDEFINED partitioning, so the label and its text come from the same
                    // source.
                    if (typeRoleTyped.PartitioningType.Value == IfcWindowTypePartitioningEnum.USERDEFINED)
                    {
                        // A present but null string reference is treated like an absent one.
                        // Otherwise the text is resolved through the instance's database.
                        userValue = typeRoleTyped.UserDefinedPartitioningType.HasValue && !typeRoleTyped.UserDefinedPartitioningType.Value.IsNull ? target.Database.GetString(typeRoleTyped.UserDefinedPartitioningType.Value) : null;
                    }
                }
            }
            // No label is written when neither the instance nor the type supplied a usable
            // partitioning.
            if (value is not null)
            {
                diff.StringDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P269_Window_PartitioningType), StringProperty.Create(DefinedTypeEnum.IfcLabel, value));
            }

            // This runs whenever the type supplied no text, including every case where the
            // instance's own partitioning was used. Example: the instance partitioning is unset,
            // the type says USERDEFINED without text, and the instance has text. The result is the
            // label "USERDEFINED" taken from the type and the text taken from the instance.
            if (userValue == null)
            {
                userValue = target.UserDefinedPartitioningType.HasValue && !target.UserDefinedPartitioningType.Value.IsNull ? target.Database.GetString(target.UserDefinedPartitioningType.Value) : null;
            }

            if (userValue is not null)
            {
                // The text goes under its own path, separate from the partitioning label written
                // above.
                diff.StringDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P329_Window_UserDefinedPartitioningType), new StringProperty(DefinedTypeEnum.IfcLabel, userValue));
            }
        }

        /// <summary>
        /// Records where an element assembly is put together, as an enum member name taken from the
        /// instance alone. The type object is passed on to InsertElement but not read here.
        /// </summary>
        static void InsertElementAssembly(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);

            var target = ((IfcElementAssembly)basis);
            string value = null;
            // Uses the same filter as the window partitioning: the entry must hold a value that is
            // neither zero nor NOTDEFINED.
            if (target.AssemblyPlace is { Data: DataEntry.Value, Value: not 0 and not IfcAssemblyPlaceEnum.NOTDEFINED })
            {
                value = target.AssemblyPlace.Value.ToString();
            }

            if (value is not null)
            {
                // The enum name, for example "NOTDEFINED" excluded, is written as an IfcLabel
                // under the assembly-place path.
                diff.StringDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P12_ElementAssembly_AssemblyPlace), StringProperty.Create(DefinedTypeEnum.IfcLabel, value));
            }
        }

        /// <summary>
        /// Records a mechanical fastener's nominal diameter and nominal length. Each is taken from
        /// the instance when set and otherwise from the fastener type.
        /// </summary>
        static void InsertMechanicalFastener(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);

            var target = ((IfcMechanicalFastener)basis);
            var typeRoleTyped = typeObject as IfcMechanicalFastenerType;
            // Example: the instance diameter is null and the type diameter is 12.0. The else
            // branch imports 12.0 under the diameter path with the default length unit. If both
            // are null, no entry is made.
            if (target.NominalDiameter != null)
            {
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P80_MechanicalFastener_NominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, target.NominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            }
            else if (typeRoleTyped != null)
            {
                if (typeRoleTyped.NominalDiameter != null)
                {
                    diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P80_MechanicalFastener_NominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, typeRoleTyped.NominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                }
            }

            // Length is resolved independently of diameter, so one may come from the instance and
            // the other from the type.
            if (target.NominalLength != null)
            {
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P81_MechanicalFastener_NominalLength), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, target.NominalLength.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            }
            else if (typeRoleTyped != null)
            {
                if (typeRoleTyped.NominalLength != null)
                {
                    diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P81_MechanicalFastener_NominalLength), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, typeRoleTyped.NominalLength.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                }
            }
        }

        /// <summary>
        /// Records a reinforcing bar's steel grade, diameter, cross-section area, length and
        /// surface. The grade comes from the instance only; the other four fall back to the bar
        /// type.
        /// </summary>
        static void InsertReinforcingBar(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);

            var target = ((IfcReinforcingBar)basis);
            var typeRoleTyped = typeObject as IfcReinforcingBarType;
            // The grade is read only when the optional reference is present and not null, and is
            // then resolved to text through the instance's database.
            var steelGrade = target.SteelGrade.HasValue && !target.SteelGrade.Value.IsNull ? target.Database.GetString(target.SteelGrade.Value) : null;

            if (steelGrade is not null)
            {
                // This grade path is shared with meshes, tendons and tendon anchors, so every
                // reinforcement kind here reports its grade under one property id.
                diff.StringDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P223_Reinforcement_SteelGrade), new StringProperty(DefinedTypeEnum.IfcLabel, steelGrade));
            }

            // The diameter reuses the mechanical fastener's diameter path, so bars, tendons and
            // fasteners report diameter under the same property id.
            if (target.NominalDiameter != null)
            {
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P80_MechanicalFastener_NominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, target.NominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            }
            else if (typeRoleTyped != null)
            {
                if (typeRoleTyped.NominalDiameter != null)
                {
                    diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P80_MechanicalFastener_NominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, typeRoleTyped.NominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                }
            }

            // Area values are tagged with the default area unit, not the length unit used for the
            // other measures.
            if (target.CrossSectionArea != null)
            {
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, target.CrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
            }
            else if (typeRoleTyped != null)
            {
                if (typeRoleTyped.CrossSectionArea != null)
                {
                    diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, typeRoleTyped.CrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
                }
            }

            // Bar length follows the same instance-then-type rule and is tagged as a positive
            // length.
            if (target.BarLength != null)
            {
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P13_Bar_BarLength), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, target.BarLength.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            }
            else if (typeRoleTyped != null)
            {
                if (typeRoleTyped.BarLength != null)
                {
                    diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P13_Bar_BarLength), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, typeRoleTyped.BarLength.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                }
            }

            string barSurface = null;
            // This filter rejects only an entry without a value and the zero value. Any other
            // member of the surface enum is emitted by name.
            if (target.BarSurface is { Data: DataEntry.Value, Value: not 0 })
            {
                barSurface = target.BarSurface.Value.ToString();
            }
            else if (typeRoleTyped != null)
            {
                // The type's surface is consulted only when the instance gave none, with the same
                // filter.
                if (typeRoleTyped.BarSurface is { Data: DataEntry.Value, Value: not 0 })
                {
                    barSurface = typeRoleTyped.BarSurface.Value.ToString();
                }
            }
            if (barSurface is not null)
            {
                diff.StringDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P14_Bar_BarSurface), StringProperty.Create(DefinedTypeEnum.IfcLabel, barSurface));
            }
        }

        /// <summary>
        /// Records a reinforcing mesh's steel grade from the instance and eight dimensions: length,
        /// width, and the bar diameters, bar areas and bar spacings in both directions. Each
        /// dimension falls back to the mesh type when the instance leaves it null.
        /// </summary>
        static void InsertReinforcingMesh(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);

            var target = ((IfcReinforcingMesh)basis);
            var typeRoleTyped = typeObject as IfcReinforcingMeshType;
            // The grade has no type fallback; a mesh whose instance grade is absent gets no grade
            // entry.
            var steelGrade = target.SteelGrade.HasValue && !target.SteelGrade.Value.IsNull ? target.Database.GetString(target.SteelGrade.Value) : null;

            if (steelGrade is not null)
            {
                diff.StringDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P223_Reinforcement_SteelGrade), new StringProperty(DefinedTypeEnum.IfcLabel, steelGrade));
            }

            // Each dimension is resolved on its own, so one mesh may mix instance and type values
            // across the eight.
            if (target.MeshLength != null)
            {
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P73_ReinforcingMesh_MeshLength), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, target.MeshLength.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            }
            else if (typeRoleTyped != null)
            {
                if (typeRoleTyped.MeshLength != null)
                {
                    diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P73_ReinforcingMesh_MeshLength), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, typeRoleTyped.MeshLength.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                }
            }

            if (target.MeshWidth != null)
            {
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P74_ReinforcingMesh_MeshWidth), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, target.MeshWidth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            }
            else if (typeRoleTyped != null)
            {
                if (typeRoleTyped.MeshWidth != null)
                {
                    diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P74_ReinforcingMesh_MeshWidth), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, typeRoleTyped.MeshWidth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                }
            }

            // Longitudinal and transverse bar diameters have separate paths of their own, unlike
            // the shared diameter path used by bars and fasteners.
            if (target.LongitudinalBarNominalDiameter != null)
            {
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P69_ReinforcingMesh_LongitudinalBarNominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, target.LongitudinalBarNominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            }
            else if (typeRoleTyped != null)
            {
                if (typeRoleTyped.LongitudinalBarNominalDiameter != null)
                {
                    diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P69_ReinforcingMesh_LongitudinalBarNominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, typeRoleTyped.LongitudinalBarNominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                }
            }

            if (target.TransverseBarNominalDiameter != null)
            {
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P241_ReinforcingMesh_TransverseBarNominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, target.TransverseBarNominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            }
            else if (typeRoleTyped != null)
            {
                if (typeRoleTyped.TransverseBarNominalDiameter != null)
                {
                    diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P241_ReinforcingMesh_TransverseBarNominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, typeRoleTyped.TransverseBarNominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                }
            }

            // Both cross-section areas carry the default area unit. All the other mesh dimensions
            // carry the default length unit.
            if (target.LongitudinalBarCrossSectionArea != null)
            {
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P68_ReinforcingMesh_LongitudinalBarCrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, target.LongitudinalBarCrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
            }
            else if (typeRoleTyped != null)
            {
                if (typeRoleTyped.LongitudinalBarCrossSectionArea != null)
                {
                    diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P68_ReinforcingMesh_LongitudinalBarCrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, typeRoleTyped.LongitudinalBarCrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
                }
            }

            if (target.TransverseBarCrossSectionArea != null)
            {
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P240_ReinforcingMesh_TransverseBarCrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, target.TransverseBarCrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
            }
            else if (typeRoleTyped != null)
            {
                if (typeRoleTyped.TransverseBarCrossSectionArea != null)
                {
                    diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P240_ReinforcingMesh_TransverseBarCrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, typeRoleTyped.TransverseBarCrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
                }
            }

            // Spacings are stored as positive lengths in the default length unit, with the same
            // instance-then-type fallback.
            if (target.LongitudinalBarSpacing != null)
            {
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P70_ReinforcingMesh_LongitudinalBarSpacing), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, target.LongitudinalBarSpacing.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            }
            else if (typeRoleTyped != null)
            {
                if (typeRoleTyped.LongitudinalBarSpacing != null)
                {
                    diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P70_ReinforcingMesh_LongitudinalBarSpacing), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, typeRoleTyped.LongitudinalBarSpacing.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                }
            }

            if (target.TransverseBarSpacing != null)
            {
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P242_ReinforcingMesh_TransverseBarSpacing), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, target.TransverseBarSpacing.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            }
            else if (typeRoleTyped != null)
            {
                if (typeRoleTyped.TransverseBarSpacing != null)
                {
                    diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P242_ReinforcingMesh_TransverseBarSpacing), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, typeRoleTyped.TransverseBarSpacing.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                }
            }
        }

        /// <summary>
        /// Records a tendon's steel grade, diameter, cross-section area and prestressing values.
        /// Only diameter and area fall back to the tendon type. Tension force, prestress, friction
        /// coefficient, anchorage slip and minimum curvature radius come from the instance alone.
        /// </summary>
        static void InsertTendon(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);

            var target = ((IfcTendon)basis);
            var typeRoleTyped = typeObject as IfcTendonType;
            var steelGrade = target.SteelGrade.HasValue && !target.SteelGrade.Value.IsNull ? target.Database.GetString(target.SteelGrade.Value) : null;

            if (steelGrade is not null)
            {
                diff.StringDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P223_Reinforcement_SteelGrade), new StringProperty(DefinedTypeEnum.IfcLabel, steelGrade));
            }

            // Shares the diameter path with fasteners and bars.
            if (target.NominalDiameter != null)
            {
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P80_MechanicalFastener_NominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, target.NominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            }
            else if (typeRoleTyped != null)
            {
                if (typeRoleTyped.NominalDiameter != null)
                {
                    diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P80_MechanicalFastener_NominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, typeRoleTyped.NominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                }
            }

            // Shares the cross-section area path with reinforcing bars.
            if (target.CrossSectionArea != null)
            {
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, target.CrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
            }
            else if (typeRoleTyped != null)
            {
                if (typeRoleTyped.CrossSectionArea != null)
                {
                    diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, typeRoleTyped.CrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
                }
            }

            // There is no type fallback from here on; each value is written only when the instance
            // has it. Force uses the default force unit.
            if (target.TensionForce != null)
            {
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P232_Tendon_TensionForce), new DoubleProperty(DefinedTypeEnum.IfcForceMeasure, target.TensionForce.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcForceMeasure)));
            }

            // Prestress is tagged as a pressure and gets the default pressure unit.
            if (target.PreStress != null)
            {
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P189_Tendon_PreStress), new DoubleProperty(DefinedTypeEnum.IfcPressureMeasure, target.PreStress.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPressureMeasure)));
            }

            // The friction coefficient is tagged as a normalised ratio and gets whatever default
            // unit the table holds for that measure type.
            if (target.FrictionCoefficient != null)
            {
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P49_Tendon_FrictionCoefficient), new DoubleProperty(DefinedTypeEnum.IfcNormalisedRatioMeasure, target.FrictionCoefficient.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNormalisedRatioMeasure)));
            }

            // Anchorage slip and minimum curvature radius are both lengths in the default length
            // unit.
            if (target.AnchorageSlip != null)
            {
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P7_Tendon_AnchorageSlip), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, target.AnchorageSlip.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            }

            if (target.MinCurvatureRadius != null)
            {
                diff.DoubleDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P75_Tendon_MinCurvatureRadius), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, target.MinCurvatureRadius.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            }
        }

        /// <summary>
        /// Records only the anchor's steel grade, taken from the instance. The type object goes to
        /// InsertElement but is not inspected here.
        /// </summary>
        static void InsertTendonAnchor(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);

            var target = ((IfcTendonAnchor)basis);
            var steelGrade = target.SteelGrade.HasValue && !target.SteelGrade.Value.IsNull ? target.Database.GetString(target.SteelGrade.Value) : null;

            if (steelGrade is not null)
            {
                diff.StringDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P223_Reinforcement_SteelGrade), new StringProperty(DefinedTypeEnum.IfcLabel, steelGrade));
            }
        }

        /// <summary>
        /// Records a distribution port's flow direction and system type as enum names taken from
        /// the instance. Base properties come from InsertObject rather than InsertElement.
        /// </summary>
        static void InsertDistributionPort(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertObject(diff, basis, typeObject, unitTable);

            var target = ((IfcDistributionPort)basis);
            string flowDirection = null;
            // Each enum passes the same filter independently, so a port with one attribute set and
            // the other unset gets only one entry.
            if (target.FlowDirection is { Data: DataEntry.Value, Value: not 0 and not IfcFlowDirectionEnum.NOTDEFINED })
            {
                flowDirection = target.FlowDirection.Value.ToString();
            }
            if (flowDirection is not null)
            {
                diff.StringDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P47_DistributionPort_FlowDirection), StringProperty.Create(DefinedTypeEnum.IfcLabel, flowDirection));
            }
            
            string systemType = null;
            // The system type is excluded when it is zero or NOTDEFINED, just as the flow
            // direction is.
            if (target.SystemType is { Data: DataEntry.Value, Value: not 0 and not IfcDistributionSystemEnum.NOTDEFINED })
            {
                systemType = target.SystemType.Value.ToString();
            }
            if (systemType is not null)
            {
                diff.StringDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P324_DistributionPort_SystemType), StringProperty.Create(DefinedTypeEnum.IfcLabel, systemType));
            }
        }

        /// <summary>
        /// Records the long name of an external spatial element, after InsertObject has recorded
        /// the base object properties.
        /// </summary>
        static void InsertExternalSpatialElement(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertObject(diff, basis, typeObject, unitTable);

            var target = ((IfcExternalSpatialElement)basis);
            // A present but null reference yields no text and therefore no entry.
            var longName = target.LongName.HasValue && !target.LongName.Value.IsNull ? target.Database.GetString(target.LongName.Value) : null;
            if (longName is not null)
            {
                // The long name is stored under the facility long-name path rather than under a
                // path specific to this entity.
                diff.StringDiffs.Import(target.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.P71_Facility_LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
            }
        }
    }
}
