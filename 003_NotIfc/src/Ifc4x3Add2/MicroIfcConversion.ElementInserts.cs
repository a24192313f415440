/*
 * These methods copy extra attributes of particular entity kinds into the string, double and
 * integer diff tables, keyed by the entity's GlobalId and a property path. Each one first runs the
 * generic InsertObject or InsertElement step for the entity, then casts basis to its concrete kind
 * and reads optional attributes. Enum attributes are stored as their member name as an IfcLabel
 * string, and values that are missing or unset are skipped. Several attributes fall back to the
 * type object when the occurrence has no value. Length and area values carry the unit table's
 * default unit for their measure type.
 */
using System;
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia.Units;
using Messages = Obtevia.Messages;

namespace NotIfc.Ifc4x3Add2
{
    public static partial class MicroIfcConversion
    {
        #region extra properties
        /// <summary>
        /// Writes the circuit's LongName after the generic object step. The string handle is
        /// resolved through the entity's own Database, and an absent or null handle writes nothing.
        /// </summary>
        private static void InsertDistributionCircuit(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertObject(diff, basis, typeObject, unitTable);
            // The cast throws if basis is some other entity kind, so the caller must pick this
            // method to match the entity.
            var arg = (IfcDistributionCircuit)basis;
            var stringLongName = arg.LongName.HasValue && !arg.LongName.Value.IsNull ? arg.Database.GetString(arg.LongName.Value) : null;
            if(stringLongName != null) diff.StringDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, stringLongName));
        }

        /// <summary>
        /// Same LongName handling as for a distribution circuit. Like that method it builds on
        /// InsertObject, not InsertElement.
        /// </summary>
        private static void InsertZone(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertObject(diff, basis, typeObject, unitTable);
            var arg = (IfcZone)basis;
            var stringLongName = arg.LongName.HasValue && !arg.LongName.Value.IsNull ? arg.Database.GetString(arg.LongName.Value) : null;
            if(stringLongName != null) diff.StringDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, stringLongName));
        }
        #endregion

        #region elements
        /// <summary>
        /// Adds the pile's ConstructionType as a label after the generic element step. There is no
        /// fallback to a type object.
        /// </summary>
        private static void InsertPile(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
            var arg = (IfcPile)basis;
            // ConstructionType
            {
                string str = null;
                // Both the enum's zero value and NOTDEFINED count as unset, so neither writes a
                // row; any other member is stored by its ToString name.
                if(arg.ConstructionType.HasValue && arg.ConstructionType.Value != default && arg.ConstructionType.Value != IfcPileConstructionEnum.NOTDEFINED) str = arg.ConstructionType.Value.ToString();
                if(str != null) diff.StringDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ConstructionType), StringProperty.Create(DefinedTypeEnum.IfcLabel, str));
            }
        }

        /// <summary>
        /// Adds the door's overall size and its operation type. The occurrence's own OperationType
        /// takes precedence over the one on the type object.
        /// </summary>
        private static void InsertDoor(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
            var arg = (IfcDoor)basis;
            // The as cast gives null when there is no type object or it is not a door type, and
            // that turns off every fallback below.
            var typearg = typeObject as IfcDoorType;

            // OverallHeight
            if (arg.OverallHeight.HasValue)
                diff.DoubleDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.OverallHeight), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, (arg.OverallHeight.Value), unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
            // OverallWidth
            if (arg.OverallWidth.HasValue)
                diff.DoubleDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.OverallWidth), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, (arg.OverallWidth.Value), unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));

            // These two locals collect the label values from either source before anything is
            // imported, so each path is written at most once.
            string type_operationtype = null;
            string type_userdefinedoperationtype = null;
            if (arg.OperationType.HasValue && arg.OperationType.Value != default && arg.OperationType.Value != IfcDoorTypeOperationEnum.NOTDEFINED)
            {
                // OperationType
                type_operationtype = arg.OperationType.Value.ToString();
            }
            else if (typearg != null)
            {
                // Used only when the occurrence's OperationType is absent, zero or NOTDEFINED. The
                // type value goes through the same unset test.
                if (typearg.OperationType.HasValue && typearg.OperationType.Value != default && typearg.OperationType.Value != IfcDoorTypeOperationEnum.NOTDEFINED)
                {
                    type_operationtype = typearg.OperationType.Value.ToString();
                    // The user-defined text is taken from the type only when the type's operation
                    // is USERDEFINED. Example: occurrence unset, type USERDEFINED with text
                    // present gives both rows from the type.
                    if (typearg.OperationType.Value == IfcDoorTypeOperationEnum.USERDEFINED)
                    {
                        type_userdefinedoperationtype = typearg.UserDefinedOperationType.HasValue && !typearg.UserDefinedOperationType.Value.IsNull ? arg.Database.GetString(typearg.UserDefinedOperationType.Value) : null;
                    }
                }
            }
            if(type_operationtype != null) diff.StringDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.OperationType), StringProperty.Create(DefinedTypeEnum.IfcLabel, type_operationtype));
            // If the type supplied no user-defined text, the occurrence's own
            // UserDefinedOperationType is used. This happens whatever OperationType was chosen, so
            // an occurrence with a concrete operation and user text gets both rows.
            if(type_userdefinedoperationtype == null) type_userdefinedoperationtype = arg.UserDefinedOperationType.HasValue && !arg.UserDefinedOperationType.Value.IsNull ? arg.Database.GetString(arg.UserDefinedOperationType.Value) : null;
            if(type_userdefinedoperationtype != null) diff.StringDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.UserDefinedOperationType), new StringProperty(DefinedTypeEnum.IfcLabel, type_userdefinedoperationtype));
        }

        /// <summary>
        /// Maps the stair flight's counts and dimensions onto Pset_StairFlightCommon paths rather
        /// than entity attribute paths. Values from the property set and from the attributes
        /// therefore compete for the same slot.
        /// </summary>
        private static void InsertStairFlight(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
            var arg = (IfcStairFlight)basis;
            // NumberOfRisers
            if (arg.NumberOfRisers.HasValue)
            {
                // This path is shared with values imported from the property set, so an existing
                // entry is checked first.
                var propertyPathId = new FullPropertyPathId(PsetPropertyPathEnum.Pset_StairFlightCommon_NumberOfRiser);
                var prop = new IntegerProperty(DefinedTypeEnum.IfcInteger, (arg.NumberOfRisers.Value), unitTable.DefaultUnit(DefinedTypeEnum.IfcInteger));
                // The attribute is dropped whenever a pset value with HasValue is already in the
                // diff. Only pset values present when this runs take precedence.
                if (diff.IntegerDiffs.TryGetValue(arg.GlobalId, propertyPathId, out var _, out var existing) && existing.HasValue)
                {
                    // A warning is raised only when the two values differ. Example: pset says 7
                    // risers and the attribute says 8, so a warning is given and 7 is kept; if
                    // both say 7, nothing happens.
                    if (!existing.Equals(prop))
                        Messages.Handle(Messages.Type.Warning, $"Keeping pset property for {arg.GlobalId.IfcGuid} {propertyPathId} and discarding attribute value.");
                }
                else
                {
                    // Nothing usable is stored yet, so the attribute value fills the slot.
                    diff.IntegerDiffs.Import(arg.GlobalId, propertyPathId, prop);
                }
            }
            // NumberOfTreads
            if (arg.NumberOfTreads.HasValue)
            {
                // Treads follow the same rule as risers: an existing pset value is kept and a
                // differing attribute triggers a warning.
                var propertyPathId = new FullPropertyPathId(PsetPropertyPathEnum.Pset_StairFlightCommon_NumberOfTreads);
                var prop = new IntegerProperty(DefinedTypeEnum.IfcInteger, (arg.NumberOfTreads.Value), unitTable.DefaultUnit(DefinedTypeEnum.IfcInteger));
                if (diff.IntegerDiffs.TryGetValue(arg.GlobalId, propertyPathId, out var _, out var existing) && existing.HasValue)
                {
                    if (!existing.Equals(prop))
                        Messages.Handle(Messages.Type.Warning, $"Keeping pset property for {arg.GlobalId.IfcGuid} {propertyPathId} and discarding attribute value.");
                }
                else
                {
                    diff.IntegerDiffs.Import(arg.GlobalId, propertyPathId, prop);
                }
            }
            // RiserHeight
            if (arg.RiserHeight.HasValue)
            {
                // The riser height is a length with the default length unit. On a conflict the
                // pset value wins and the warning mentions feet.
                var propertyPathId = new FullPropertyPathId(PsetPropertyPathEnum.Pset_StairFlightCommon_RiserHeight);
                var prop = new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, (arg.RiserHeight.Value), unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure));
                if (diff.DoubleDiffs.TryGetValue(arg.GlobalId, propertyPathId, out var _, out var existing) && existing.HasValue)
                {
                    if (!existing.Equals(prop))
                        Messages.Handle(Messages.Type.Warning, $"Keeping pset property for {arg.GlobalId.IfcGuid} {propertyPathId} and discarding attribute value (the latter is often erroneously in ft).");
                }
                else
                {
                    diff.DoubleDiffs.Import(arg.GlobalId, propertyPathId, prop);
                }
            }
            // TreadLength
            if (arg.TreadLength.HasValue)
            {
                // Tread length follows the same keep-pset, warn-on-difference rule as riser
                // height.
                var propertyPathId = new FullPropertyPathId(PsetPropertyPathEnum.Pset_StairFlightCommon_TreadLength);
                var prop = new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, (arg.TreadLength.Value), unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure));
                if (diff.DoubleDiffs.TryGetValue(arg.GlobalId, propertyPathId, out var _, out var existing) && existing.HasValue)
                {
                    if (!existing.Equals(prop))
                        Messages.Handle(Messages.Type.Warning, $"Keeping pset property for {arg.GlobalId.IfcGuid} {propertyPathId} and discarding attribute value (the latter is often erroneously in ft).");
                }
                else
                {
                    diff.DoubleDiffs.Import(arg.GlobalId, propertyPathId, prop);
                }
            }
        }

        /// <summary>
        /// Adds the window's overall size and partitioning type, with the same precedence as the
        /// door's operation type. Overall height and width come only from the occurrence.
        /// </summary>
        private static void InsertWindow(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
            var arg = (IfcWindow)basis;
            // The result is null when there is no window type, and then only occurrence values are
            // used.
            var typearg = typeObject as IfcWindowType;

            // OverallHeight
            if (arg.OverallHeight.HasValue)
                diff.DoubleDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.OverallHeight), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, (arg.OverallHeight.Value), unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
            // OverallWidth
            if (arg.OverallWidth.HasValue)
                diff.DoubleDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.OverallWidth), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, (arg.OverallWidth.Value), unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
            
            string type_partitioningtype = null;
            string type_userdefinedpartitioningtype = null;
            // The occurrence's partitioning type wins when it is set and is neither zero nor
            // NOTDEFINED.
            if (arg.PartitioningType.HasValue && arg.PartitioningType.Value != default && arg.PartitioningType.Value != IfcWindowTypePartitioningEnum.NOTDEFINED)
            {
                // PartitioningType
                type_partitioningtype = arg.PartitioningType.Value.ToString();
            }
            else if (typearg != null)
            {
                // Used only when the occurrence has no usable partitioning type. The type's value
                // passes the same unset test.
                if (typearg.PartitioningType.HasValue && typearg.PartitioningType.Value != default && typearg.PartitioningType.Value != IfcWindowTypePartitioningEnum.NOTDEFINED)
                {
                    type_partitioningtype = typearg.PartitioningType.Value.ToString();
                    // Only a USERDEFINED type value pulls the user-defined text from the type
                    // object.
                    if (typearg.PartitioningType.Value == IfcWindowTypePartitioningEnum.USERDEFINED)
                    {
                        type_userdefinedpartitioningtype = typearg.UserDefinedPartitioningType.HasValue && !typearg.UserDefinedPartitioningType.Value.IsNull ? arg.Database.GetString(typearg.UserDefinedPartitioningType.Value) : null;
                    }
                }
            }
            if(type_partitioningtype != null) diff.StringDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.PartitioningType), StringProperty.Create(DefinedTypeEnum.IfcLabel, type_partitioningtype));
            // Without text from the type, the occurrence's own UserDefinedPartitioningType is
            // tried. This is independent of which partitioning type was chosen.
            if(type_userdefinedpartitioningtype == null) type_userdefinedpartitioningtype = arg.UserDefinedPartitioningType.HasValue && !arg.UserDefinedPartitioningType.Value.IsNull ? arg.Database.GetString(arg.UserDefinedPartitioningType.Value) : null;
            if(type_userdefinedpartitioningtype != null) diff.StringDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.UserDefinedPartitioningType), new StringProperty(DefinedTypeEnum.IfcLabel, type_userdefinedpartitioningtype));
        }

        /// <summary>
        /// Adds the assembly's AssemblyPlace as a label after the generic element step, skipping
        /// zero and NOTDEFINED. There is no type fallback.
        /// </summary>
        private static void InsertElementAssembly(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
            var arg = (IfcElementAssembly)basis;
            // AssemblyPlace
            {
                string str = null;
                if(arg.AssemblyPlace.HasValue && arg.AssemblyPlace.Value != default && arg.AssemblyPlace.Value != IfcAssemblyPlaceEnum.NOTDEFINED) str = arg.AssemblyPlace.Value.ToString();
                if(str != null) diff.StringDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.AssemblyPlace), StringProperty.Create(DefinedTypeEnum.IfcLabel, str));
            }
        }

        /// <summary>
        /// Adds nominal diameter and length as lengths. Each value comes from the occurrence if it
        /// is present, and otherwise from the fastener type if it has one.
        /// </summary>
        private static void InsertMechanicalFastener(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
            var arg = (IfcMechanicalFastener)basis;
            // A null result leaves only the occurrence values, so attributes missing there write
            // nothing.
            var typearg = typeObject as IfcMechanicalFastenerType;

            // NominalDiameter
            if (arg.NominalDiameter.HasValue)
                diff.DoubleDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.NominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, (arg.NominalDiameter.Value), unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
            else if (typearg != null) if (typearg.NominalDiameter.HasValue) diff.DoubleDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.NominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, (typearg.NominalDiameter.Value), unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
            // NominalLength
            if (arg.NominalLength.HasValue)
                diff.DoubleDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.NominalLength), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, (arg.NominalLength.Value), unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
            else if (typearg != null) if (typearg.NominalLength.HasValue) diff.DoubleDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.NominalLength), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, (typearg.NominalLength.Value), unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
        }

        /// <summary>
        /// Adds steel grade, diameter, cross-section area, bar length and surface. Every numeric
        /// and surface value falls back to the reinforcing bar type, but the steel grade does not.
        /// </summary>
        private static void InsertReinforcingBar(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
            var arg = (IfcReinforcingBar)basis;
            var typearg = typeObject as IfcReinforcingBarType;
            // SteelGrade
            {
                // Steel grade is read only from the occurrence. A missing or null handle writes
                // nothing.
                var str = arg.SteelGrade.HasValue && !arg.SteelGrade.Value.IsNull ? arg.Database.GetString(arg.SteelGrade.Value) : null;
                if(str != null) diff.StringDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.SteelGrade), new StringProperty(DefinedTypeEnum.IfcLabel, str));
            }

            // NominalDiameter
            if (arg.NominalDiameter.HasValue)
                diff.DoubleDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.NominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, (arg.NominalDiameter.Value), unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
            else if (typearg != null) if (typearg.NominalDiameter.HasValue) diff.DoubleDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.NominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, (typearg.NominalDiameter.Value), unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
            // CrossSectionArea
            if (arg.CrossSectionArea.HasValue)
                diff.DoubleDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, (arg.CrossSectionArea.Value), unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
            else if (typearg != null) if (typearg.CrossSectionArea.HasValue) diff.DoubleDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, (typearg.CrossSectionArea.Value), unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
            // BarLength
            if (arg.BarLength.HasValue)
                diff.DoubleDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.BarLength), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, (arg.BarLength.Value), unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
            else if (typearg != null) if (typearg.BarLength.HasValue) diff.DoubleDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.BarLength), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, (typearg.BarLength.Value), unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
            // BarSurface
            {
                // Bar surface is chosen from the occurrence first and then from the type. The type
                // branch runs only when the occurrence value is absent or zero.
                string str = null;
                // Here only the enum's zero value counts as unset. Unlike the other enum
                // attributes in these methods, there is no NOTDEFINED test.
                if(arg.BarSurface.HasValue && arg.BarSurface.Value != default) str = arg.BarSurface.Value.ToString();
                else if (typearg != null) 
                if(typearg.BarSurface.HasValue && typearg.BarSurface.Value != default) str = typearg.BarSurface.Value.ToString();
                // The chosen surface is stored by its enum member name as an IfcLabel. When
                // neither source gave a value, no row is written.
                if(str != null) diff.StringDiffs.Import(arg.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.BarSurface), StringProperty.Create(DefinedTypeEnum.IfcLabel, str));
            }
        }

        #endregion
    }
}
