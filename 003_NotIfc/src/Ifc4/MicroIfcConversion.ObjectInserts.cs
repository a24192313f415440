/*
 * Turns entities of an IfcDatabase into property-table modifications. BuildCategoryMap collects
 * category info for each object definition, keyed by GlobalId. BuildInstanceToType then uses
 * IfcRelDefinesByType to link occurrences to their type objects, keeping only pairs where both
 * sides are in that category map. The Insert* methods all share one signature, with Void as the
 * empty one. Each casts basis to its IFC class and imports the attributes that are present into
 * diff, keyed by GlobalId and property path; the more specific ones call a more general one first.
 * InsertStairFlight is the exception: it lets values already in diff win, so what diff holds
 * before it runs changes its result.
 */
namespace NotIfc.Ifc4 {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia;
    using Obtevia.MicroIfc;
    using static Obtevia.MicroIfc.PropertyTable;
    using Obtevia.Units;

    public static partial class MicroIfcConversion {
        /// <summary>
        /// Only objects whose category info is not IsNull are added, so being in this map works as
        /// a filter for BuildInstanceToType. Dictionary.Add throws ArgumentException if two
        /// definitions share a GlobalId.
        /// </summary>
        private static Dictionary<QGuid, MicroIfcTools.FullCategoryInfo> BuildCategoryMap(IfcDatabase db) {
            // The cast in the select throws InvalidCastException during enumeration if an entity
            // returned for this class id is not an IfcObjectDefinition.
            var wrapped = from x in db.GetAllEntitiesOfType(IfcClassId.IfcObjectDefinition)
                          select (IfcObjectDefinition)x;

            var map = new Dictionary<QGuid, MicroIfcTools.FullCategoryInfo>();
            foreach (var obj in wrapped) {
                var key = obj.GlobalId;
                var info = GetFullCategoryInfo(obj);
                if (!info.IsNull) {
                    map.Add(key, info);
                }
            }

            return map;
        }

        /// <summary>
        /// Builds an occurrence GlobalId to type GlobalId map from IfcRelDefinesByType relations. A
        /// pair is recorded only when both the type and the occurrence have an entry in
        /// categoryMap. The first relation found for an occurrence wins, and later ones only report
        /// an error.
        /// </summary>
        private static Dictionary<QGuid, QGuid> BuildInstanceToType(IfcDatabase db, Dictionary<QGuid, MicroIfcTools.FullCategoryInfo> categoryMap) {
            // Relations are taken in the order GetAllEntitiesOfType returns them, and that order
            // decides which type is kept when an occurrence has more than one.
            var wrapped = from x in db.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByType)
                          select (IfcRelDefinesByType)x;

            var map = new Dictionary<QGuid, QGuid>();
            foreach (var rel in wrapped) {
                var t = rel.RelatingType;
                var objects = rel.RelatedObjects;

                // RelatingType must be in the Value state; any other DataEntry state skips the
                // whole relation.
                if (t.Data != DataEntry.Value) continue;
                
                var typeId = t.Value;
                if (typeId.IsNull) continue;
                
                // These three checks skip relations whose related-object list is unset, null or
                // empty, since there is nothing to map.
                if (objects.Data != DataEntry.Value) continue;
                if (objects.Value == null) continue;
                if (objects.Value.Count == 0) continue;
                // The reference must resolve to an IfcTypeObject; an unresolved reference or
                // another entity class drops the relation.
                if (!(db.GetObject(t.Value) is IfcTypeObject typeObject)) continue;

                // A type without category info drops all of its occurrences, even ones that have
                // category info themselves.
                if (!categoryMap.ContainsKey(typeObject.GlobalId)) continue;

                foreach (var objId in objects.Value) {
                    // Null or non-IfcObject entries are skipped one at a time; the rest of the
                    // list is still processed.
                    if (objId.IsNull) continue;

                    if (!(db.GetObject(objId) is IfcObject obj)) continue;
                    if (!categoryMap.ContainsKey(obj.GlobalId)) continue;

                    // For example, occurrence O linked by relation R1 to type A and by R2 to type
                    // B keeps O to A if R1 comes first. An error naming A and B is reported, and
                    // processing goes on without throwing.
                    if (!map.TryGetValue(obj.GlobalId, out QGuid existingType)) {
                        map.Add(obj.GlobalId, typeObject.GlobalId);
                    } else {
                        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "Multiple IfcTypeObject " + existingType.IfcGuid + " and " + typeObject.GlobalId.IfcGuid + " associated with " + obj.GlobalId.IfcGuid + ".");
                    }
                }
            }

            return map;
        }


        #region Object

        /// <summary>
        /// Does nothing; it has the shared Insert* signature for entities that have no attributes
        /// to import.
        /// </summary>
        private static void Void(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) { }

        /// <summary>
        /// Imports Name, Description and ObjectType of an IfcObject. Each one is imported only if
        /// the attribute is set and its string reference is not null, so absent attributes leave
        /// diff untouched. typeObject and unitTable are not read here.
        /// </summary>
        private static void InsertObject(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            var obj = (IfcObject)basis;
            // Name goes into CompactStringDiffs through CompactStringProperty.Decompose. The other
            // strings are whole StringProperty values in StringDiffs.
            var name = obj.Name.HasValue && !obj.Name.Value.IsNull ? obj.Database.GetString(obj.Name.Value) : null;
            if (name != null) {
                diff.CompactStringDiffs.Import(obj.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.Name), CompactStringProperty.Decompose(name));
            }
            var description = obj.Description.HasValue && !obj.Description.Value.IsNull ? obj.Database.GetString(obj.Description.Value) : null;
            if (description != null) {
                // Description is typed IfcText, while ObjectType below is IfcLabel.
                diff.StringDiffs.Import(obj.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.Description), new StringProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcText, description));
            }
            var objectType = obj.ObjectType.HasValue && !obj.ObjectType.Value.IsNull ? obj.Database.GetString(obj.ObjectType.Value) : null;
            if (objectType != null) {
                diff.StringDiffs.Import(obj.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.ObjectType), new StringProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcLabel, objectType));
            }
        }
        
        /// <summary>
        /// Adds the IfcElement Tag as a compact string after the three object attributes.
        /// </summary>
        private static void InsertElement(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            InsertObject(diff, basis, typeObject, unitTable);
            var elem = (IfcElement)basis;
            var tag = elem.Tag.HasValue && !elem.Tag.Value.IsNull ? elem.Database.GetString(elem.Tag.Value) : null;
            if (tag != null) {
                diff.CompactStringDiffs.Import(elem.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.Tag), CompactStringProperty.Decompose(tag));
            }
        }
        
        /// <summary>
        /// Does the same as InsertObject for type objects, but imports ApplicableOccurrence, typed
        /// IfcIdentifier, in place of ObjectType.
        /// </summary>
        private static void InsertTypeObject(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            var type = (IfcTypeObject)basis;
            var name = type.Name.HasValue && !type.Name.Value.IsNull ? type.Database.GetString(type.Name.Value) : null;
            if (name != null) {
                diff.CompactStringDiffs.Import(type.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.Name), CompactStringProperty.Decompose(name));
            }
            var description = type.Description.HasValue && !type.Description.Value.IsNull ? type.Database.GetString(type.Description.Value) : null;
            if (description != null) {
                diff.StringDiffs.Import(type.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.Description), new StringProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcText, description));
            }
            var applicableOccurrence = type.ApplicableOccurrence.HasValue && !type.ApplicableOccurrence.Value.IsNull ? type.Database.GetString(type.ApplicableOccurrence.Value) : null;
            if (applicableOccurrence != null) {
                diff.StringDiffs.Import(type.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.ApplicableOccurrence), new StringProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcIdentifier, applicableOccurrence));
            }
        }

        /// <summary>
        /// Calls InsertTypeObject, then adds Tag as a compact string, in the same way InsertElement
        /// does for occurrences.
        /// </summary>
        private static void InsertTypeProduct(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            InsertTypeObject(diff, basis, typeObject, unitTable);
            var elem = (IfcTypeProduct)basis;
            var tag = elem.Tag.HasValue && !elem.Tag.Value.IsNull ? elem.Database.GetString(elem.Tag.Value) : null;
            if (tag != null) {
                diff.CompactStringDiffs.Import(elem.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.Tag), CompactStringProperty.Decompose(tag));
            }
        }

        /// <summary>
        /// Calls InsertTypeProduct, which calls InsertTypeObject, so an element type gets Name,
        /// Description, ApplicableOccurrence, Tag and then ElementType as an IfcLabel.
        /// </summary>
        private static void InsertElementType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            InsertTypeProduct(diff, basis, typeObject, unitTable);
            var elem = (IfcElementType)basis;
            var elementType = elem.ElementType.HasValue && !elem.ElementType.Value.IsNull ? elem.Database.GetString(elem.ElementType.Value) : null;
            if (elementType != null) {
                diff.StringDiffs.Import(elem.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.ElementType), new StringProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcLabel, elementType));
            }
        }

        /// <summary>
        /// Does not call InsertObject; it repeats the same three attributes inline, then adds
        /// LongName and Phase, both as IfcLabel strings.
        /// </summary>
        private static void InsertProject(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            var proj = (IfcProject)basis;
            var name = proj.Name.HasValue && !proj.Name.Value.IsNull ? proj.Database.GetString(proj.Name.Value) : null;
            if (name != null) {
                diff.CompactStringDiffs.Import(proj.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.Name), CompactStringProperty.Decompose(name));
            }
            var description = proj.Description.HasValue && !proj.Description.Value.IsNull ? proj.Database.GetString(proj.Description.Value) : null;
            if (description != null) {
                diff.StringDiffs.Import(proj.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.Description), new StringProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcText, description));
            }
            var objectType = proj.ObjectType.HasValue && !proj.ObjectType.Value.IsNull ? proj.Database.GetString(proj.ObjectType.Value) : null;
            if (objectType != null) {
                diff.StringDiffs.Import(proj.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.ObjectType), new StringProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcLabel, objectType));
            }
            var longName = proj.LongName.HasValue && !proj.LongName.Value.IsNull ? proj.Database.GetString(proj.LongName.Value) : null;
            if (longName != null) {
                diff.StringDiffs.Import(proj.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.LongName), new StringProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcLabel, longName));
            }
            // The IFC attribute Phase is stored under the Phase path.
            var phaseName = proj.Phase.HasValue && !proj.Phase.Value.IsNull ? proj.Database.GetString(proj.Phase.Value) : null;
            if (phaseName != null) {
                diff.StringDiffs.Import(proj.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.Phase), new StringProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcLabel, phaseName));
            }
        }

        /// <summary>
        /// Imports the same five attributes as InsertProject, read from an IfcProjectLibrary.
        /// </summary>
        private static void InsertProjectLibrary(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            var lib = (IfcProjectLibrary)basis;
            var name = lib.Name.HasValue && !lib.Name.Value.IsNull ? lib.Database.GetString(lib.Name.Value) : null;
            if (name != null) {
                diff.CompactStringDiffs.Import(lib.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.Name), CompactStringProperty.Decompose(name));
            }
            var description = lib.Description.HasValue && !lib.Description.Value.IsNull ? lib.Database.GetString(lib.Description.Value) : null;
            if (description != null) {
                diff.StringDiffs.Import(lib.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.Description), new StringProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcText, description));
            }
            var objectType = lib.ObjectType.HasValue && !lib.ObjectType.Value.IsNull ? lib.Database.GetString(lib.ObjectType.Value) : null;
            if (objectType != null) {
                diff.StringDiffs.Import(lib.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.ObjectType), new StringProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcLabel, objectType));
            }
            var longName = lib.LongName.HasValue && !lib.LongName.Value.IsNull ? lib.Database.GetString(lib.LongName.Value) : null;
            if (longName != null) {
                diff.StringDiffs.Import(lib.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.LongName), new StringProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcLabel, longName));
            }
            var phaseName = lib.Phase.HasValue && !lib.Phase.Value.IsNull ? lib.Database.GetString(lib.Phase.Value) : null;
            if (phaseName != null) {
                diff.StringDiffs.Import(lib.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.Phase), new StringProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcLabel, phaseName));
            }
        }

        /// <summary>
        /// Imports the object attributes, then LongName as an IfcLabel.
        /// </summary>
        private static void InsertBuildingSystem(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            InsertObject(diff, basis, typeObject, unitTable);
            var sys = (IfcBuildingSystem)basis;
            var longName = sys.LongName.HasValue && !sys.LongName.Value.IsNull ? sys.Database.GetString(sys.LongName.Value) : null;
            if (longName != null) {
                diff.StringDiffs.Import(sys.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.LongName), new StringProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcLabel, longName));
            }
        }

        /// <summary>
        /// Same pattern as InsertBuildingSystem: object attributes, then LongName.
        /// </summary>
        private static void InsertDistributionSystem(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            InsertObject(diff, basis, typeObject, unitTable);
            var sys = (IfcDistributionSystem)basis;
            var longName = sys.LongName.HasValue && !sys.LongName.Value.IsNull ? sys.Database.GetString(sys.LongName.Value) : null;
            if (longName != null) {
                diff.StringDiffs.Import(sys.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.LongName), new StringProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcLabel, longName));
            }
        }

        /// <summary>
        /// Same pattern again, for IfcDistributionCircuit.
        /// </summary>
        private static void InsertDistributionCircuit(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            InsertObject(diff, basis, typeObject, unitTable);
            var circ = (IfcDistributionCircuit)basis;
            var longName = circ.LongName.HasValue && !circ.LongName.Value.IsNull ? circ.Database.GetString(circ.LongName.Value) : null;
            if (longName != null) {
                diff.StringDiffs.Import(circ.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.LongName), new StringProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcLabel, longName));
            }
        }

        /// <summary>
        /// Same pattern again, for IfcZone.
        /// </summary>
        private static void InsertZone(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            InsertObject(diff, basis, typeObject, unitTable);
            var zone = (IfcZone)basis;
            var longName = zone.LongName.HasValue && !zone.LongName.Value.IsNull ? zone.Database.GetString(zone.LongName.Value) : null;
            if (longName != null) {
                diff.StringDiffs.Import(zone.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.LongName), new StringProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcLabel, longName));
            }
        }

        #endregion

        #region Elements
        
        /// <summary>
        /// Imports the element attributes, then the overall dimensions, then the operation type.
        /// The operation type comes from the door if the door sets one, and otherwise from its
        /// IfcDoorType.
        /// </summary>
        private static void InsertDoor(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            InsertElement(diff, basis, typeObject, unitTable);
            var door = (IfcDoor)basis;
            // doorType is null when there is no type object or it is another type class; then only
            // values on the occurrence are used.
            var doorType = typeObject as IfcDoorType;
                        
            // Dimensions
            if (door.OverallHeight.HasValue) {
                // The value is stored as read, together with the table's default length unit; no
                // unit conversion happens here.
                diff.DoubleDiffs.Import(door.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.OverallHeight), new Obtevia.MicroIfc.PropertyTable.DoubleProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcLengthMeasure, door.OverallHeight.Value, unitTable.DefaultUnit(Obtevia.MicroIfc.DefinedTypeEnum.IfcLengthMeasure)));
            }
            if (door.OverallWidth.HasValue) {
                diff.DoubleDiffs.Import(door.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.OverallWidth), new Obtevia.MicroIfc.PropertyTable.DoubleProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcLengthMeasure, door.OverallWidth.Value, unitTable.DefaultUnit(Obtevia.MicroIfc.DefinedTypeEnum.IfcLengthMeasure)));
            }

            string operationType = null, userDefined = null;
            // A door value equal to the enum default or NOTDEFINED counts as unset and falls
            // through to the type. For example, a door with NOTDEFINED and a type with USERDEFINED
            // produces "USERDEFINED".
            if (door.OperationType.HasValue && door.OperationType.Value != default(IfcDoorTypeOperationEnum) && door.OperationType.Value != IfcDoorTypeOperationEnum.NOTDEFINED) {
                operationType = door.OperationType.Value.ToString();
            } else if (doorType != null) {
                if (doorType.OperationType.HasValue && doorType.OperationType.Value != default(IfcDoorTypeOperationEnum) && doorType.OperationType.Value != IfcDoorTypeOperationEnum.NOTDEFINED) {
                    operationType = doorType.OperationType.Value.ToString();
                    // The type's user-defined text is read only when the operation type came from
                    // the type. A door that sets USERDEFINED itself gets its text from the
                    // fallback below.
                    if (doorType.OperationType.Value == IfcDoorTypeOperationEnum.USERDEFINED) {
                        userDefined = doorType.UserDefinedOperationType.HasValue && !doorType.UserDefinedOperationType.Value.IsNull ? door.Database.GetString(doorType.UserDefinedOperationType.Value) : null;
                    }
                }
            }
            if (operationType != null) {
                // The enum member name from ToString is stored as an IfcLabel string.
                diff.StringDiffs.Import(door.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.OperationType), StringProperty.Create(Obtevia.MicroIfc.DefinedTypeEnum.IfcLabel, operationType));
            }
            // If the type gave no text, the occurrence's own UserDefinedOperationType is used.
            // This also happens when operationType is null, so the text can be stored with no
            // OperationType beside it.
            if (userDefined == null) {
                userDefined = door.UserDefinedOperationType.HasValue && !door.UserDefinedOperationType.Value.IsNull ? door.Database.GetString(door.UserDefinedOperationType.Value) : null;

            }
            if (userDefined != null) {
                diff.StringDiffs.Import(door.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.UserDefinedOperationType), new StringProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcLabel, userDefined));
            }
        }
        
        /// <summary>
        /// Imports the element attributes, then ConstructionType as the enum member name. The value
        /// is skipped when it equals the enum default or NOTDEFINED. Unlike InsertDoor, there is no
        /// fallback to the type object.
        /// </summary>
        private static void InsertPile(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            InsertElement(diff, basis, typeObject, unitTable);
            var pile = (IfcPile)basis;

            string constructionType = pile.ConstructionType.HasValue && pile.ConstructionType.Value != default(IfcPileConstructionEnum) && pile.ConstructionType.Value != IfcPileConstructionEnum.NOTDEFINED ? pile.ConstructionType.Value.ToString() : null;
            if (constructionType != null) {
                diff.StringDiffs.Import(pile.GlobalId, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.ConstructionType), StringProperty.Create(Obtevia.MicroIfc.DefinedTypeEnum.IfcLabel, constructionType));
            }
        }

        /// <summary>
        /// Writes the four stair-flight attributes to Pset_StairFlightCommon property paths, not to
        /// entity attribute paths. If diff already has a valued entry for the same object and path,
        /// that entry is kept. A differing attribute value is only reported as Info; otherwise the
        /// attribute is imported.
        /// </summary>
        private static void InsertStairFlight(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            InsertElement(diff, basis, typeObject, unitTable);
            var stairflight = (IfcStairFlight)basis;

            if (stairflight.NumberOfRisers.HasValue) {
                var key = new FullPropertyPathId(Obtevia.MicroIfc.PsetPropertyPathEnum.Pset_StairFlightCommon_NumberOfRiser);
                // The riser count is stored as an IfcInteger with the table's default unit for
                // that type.
                var found = new IntegerProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcInteger, stairflight.NumberOfRisers.Value, unitTable.DefaultUnit(Obtevia.MicroIfc.DefinedTypeEnum.IfcInteger));
                // An entry that exists without a value counts as absent, so the attribute is
                // imported. An equal existing value is kept with no message.
                if (diff.IntegerDiffs.TryGetValue(stairflight.GlobalId, key, out var _, out var existing) && existing.HasValue) {
                    if (!existing.Equals(found)) {
                        Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, $"Keeping pset property for {stairflight.GlobalId.IfcGuid} {key} and discarding attribute value.");
                    }
                } else {
                    diff.IntegerDiffs.Import(stairflight.GlobalId, key, found);
                }
            }
            // Same keep-existing rule as NumberOfRisers, applied to the treads count.
            if (stairflight.NumberOfTreads.HasValue) {
                var key = new FullPropertyPathId(Obtevia.MicroIfc.PsetPropertyPathEnum.Pset_StairFlightCommon_NumberOfTreads);
                var found = new IntegerProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcInteger, stairflight.NumberOfTreads.Value, unitTable.DefaultUnit(Obtevia.MicroIfc.DefinedTypeEnum.IfcInteger));
                if (diff.IntegerDiffs.TryGetValue(stairflight.GlobalId, key, out var _, out var existing) && existing.HasValue) {
                    if (!existing.Equals(found)) {
                        Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, $"Keeping pset property for {stairflight.GlobalId.IfcGuid} {key} and discarding attribute value.");
                    }
                } else {
                    diff.IntegerDiffs.Import(stairflight.GlobalId, key, found);
                }
            }
            // Same rule for riser height, stored as a length in the default length unit. Both
            // values are compared as stored, with no conversion, so a unit mismatch only shows up
            // as the Info message.
            if (stairflight.RiserHeight.HasValue) {
                var key = new FullPropertyPathId(Obtevia.MicroIfc.PsetPropertyPathEnum.Pset_StairFlightCommon_RiserHeight);
                var found = new DoubleProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcLengthMeasure, stairflight.RiserHeight.Value, unitTable.DefaultUnit(Obtevia.MicroIfc.DefinedTypeEnum.IfcLengthMeasure));
                if (diff.DoubleDiffs.TryGetValue(stairflight.GlobalId, key, out var _, out var existing) && existing.HasValue) {
                    if (!existing.Equals(found)) {
                        Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, $"Keeping pset property for {stairflight.GlobalId.IfcGuid} {key} and discarding attribute value (the latter is often erroneously in ft).");
                    }
                } else {
                    diff.DoubleDiffs.Import(stairflight.GlobalId, key, found);
                }
            }
            // Same rule for tread length, again as a length in the default unit.
            if (stairflight.TreadLength.HasValue) {
                var key = new FullPropertyPathId(Obtevia.MicroIfc.PsetPropertyPathEnum.Pset_StairFlightCommon_TreadLength);
                var found = new DoubleProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcLengthMeasure, stairflight.TreadLength.Value, unitTable.DefaultUnit(Obtevia.MicroIfc.DefinedTypeEnum.IfcLengthMeasure));
                if (diff.DoubleDiffs.TryGetValue(stairflight.GlobalId, key, out var _, out var existing) && existing.HasValue) {
                    if (!existing.Equals(found)) {
                        Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, $"Keeping pset property for {stairflight.GlobalId.IfcGuid} {key} and discarding attribute value (the latter is often erroneously in ft).");
                    }
                } else {
                    // Reached only when diff had no valued TreadLength entry for this flight, so a
                    // pset value is never overwritten.
                    diff.DoubleDiffs.Import(stairflight.GlobalId, key, found);
                }
            }
        }
        #endregion
    }
}
