/*
 * Turns IFC property sets, predefined property sets and entity attributes into one
 * PropertyTableModifications diff keyed by object GlobalIds. GetAllRelDefinesByProperties and
 * GetAllTypeProperties walk the database and yield (guid, pset name, pset) triples, but only for
 * GlobalIds present in categoryMap. AddTypePsetsToInstance copies a type's entries onto its
 * instances and marks them as not directly linked. Regroup resolves duplicates per object and
 * inverts the result, so each property or predefined pset maps to every guid it applies to.
 * GeneratePropertyTableModifications fills a fresh diff in a fixed order of passes, and
 * HandlePredefinedPset and the Insert methods write the individual values.
 */
using System;
using System.Collections.Generic;
using Obtevia;
using Obtevia.Units;
using System.Linq;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4x3Add2
{
    public static partial class MicroIfcConversion
    {

        /// <summary>
        /// Writes the four values of a predefined permeable-covering pset to every guid in the list
        /// at once. Unlike the postal address import, an absent value is still imported, as
        /// NoValue, so each of the four paths always receives an entry for these guids.
        /// </summary>
        private static void InsertPermeableCoveringProperties(PropertyTableModifications diff, IList<QGuid> guids, IfcPermeableCoveringProperties source, UnitTable unitTable)
        {
            const PsetPropertyPathEnum fieldEnum_operationType = PsetPropertyPathEnum.Pset_PermeableCoveringProperties_OperationType;
            const PsetPropertyPathEnum fieldEnum_panelPosition = PsetPropertyPathEnum.Pset_PermeableCoveringProperties_PanelPosition;
            const PsetPropertyPathEnum fieldEnum_frameDepth = PsetPropertyPathEnum.Pset_PermeableCoveringProperties_FrameDepth;
            const PsetPropertyPathEnum fieldEnum_frameThickness = PsetPropertyPathEnum.Pset_PermeableCoveringProperties_FrameThickness;
            const DefinedTypeEnum t_operationType = DefinedTypeEnum.IfcLabel;
            const DefinedTypeEnum t_panelPosition = DefinedTypeEnum.IfcLabel;
            const DefinedTypeEnum t_frame = DefinedTypeEnum.IfcPositiveLengthMeasure;

            // An enum set to NULL counts as absent; otherwise the enum member's name, as given by
            // ToString, becomes the label text.
            diff.StringDiffs.Import(guids, new FullPropertyPathId(fieldEnum_operationType), source.OperationType.HasValue && source.OperationType.Value != IfcPermeableCoveringOperationEnum.NULL ? StringProperty.Create(t_operationType, source.OperationType.Value.ToString()) : StringProperty.NoValue);
            diff.StringDiffs.Import(guids, new FullPropertyPathId(fieldEnum_panelPosition), source.PanelPosition.HasValue && source.PanelPosition.Value != IfcWindowPanelPositionEnum.NULL ? StringProperty.Create(t_panelPosition, source.PanelPosition.Value.ToString()) : StringProperty.NoValue);
            // Depth and thickness share the PositiveLengthMeasure type and the table's default unit for
            // it. The raw number is passed on without conversion.
            diff.DoubleDiffs.Import(guids, new FullPropertyPathId(fieldEnum_frameDepth), source.FrameDepth.HasValue ? new DoubleProperty(t_frame, source.FrameDepth.Value, unitTable.DefaultUnit(t_frame)) : DoubleProperty.NoValue);
            diff.DoubleDiffs.Import(guids, new FullPropertyPathId(fieldEnum_frameThickness), source.FrameThickness.HasValue ? new DoubleProperty(t_frame, source.FrameThickness.Value, unitTable.DefaultUnit(t_frame)) : DoubleProperty.NoValue);
        }




        /// <summary>
        /// Imports the fields of one postal address for a single guid. Each field is written only
        /// when it holds a value: an absent entry, a null id or a null string from the database
        /// skips that path entirely and leaves no NoValue behind.
        /// </summary>
        private static void InsertPostalAddress(PropertyTableModifications diff, QGuid guid, IfcPostalAddress source, UnitTable unitTable)
        {
            const PsetPropertyPathEnum fieldEnum_purpose = PsetPropertyPathEnum.Pset_Address_Purpose;
            const DefinedTypeEnum t_purpose = DefinedTypeEnum.IfcLabel;
            const PsetPropertyPathEnum fieldEnum_description = PsetPropertyPathEnum.Pset_Address_Description;
            const DefinedTypeEnum t_description = DefinedTypeEnum.IfcText;
            const PsetPropertyPathEnum fieldEnum_userDefinedPurpose = PsetPropertyPathEnum.Pset_Address_UserDefinedPurpose;
            const PsetPropertyPathEnum fieldEnum_internalLocation = PsetPropertyPathEnum.Pset_Address_InternalLocation;
            const PsetPropertyPathEnum fieldEnum_addressLines = PsetPropertyPathEnum.Pset_Address_AddressLines;
            const DefinedTypeEnum t_lines = DefinedTypeEnum.IfcLabel;
            const PsetPropertyPathEnum fieldEnum_postalBox = PsetPropertyPathEnum.Pset_Address_PostalBox;
            const PsetPropertyPathEnum fieldEnum_town = PsetPropertyPathEnum.Pset_Address_Town;
            const PsetPropertyPathEnum fieldEnum_region = PsetPropertyPathEnum.Pset_Address_Region;
            const PsetPropertyPathEnum fieldEnum_postalCode = PsetPropertyPathEnum.Pset_Address_PostalCode;
            const PsetPropertyPathEnum fieldEnum_country = PsetPropertyPathEnum.Pset_Address_Country;

            const DefinedTypeEnum t_normal = DefinedTypeEnum.IfcLabel;

            // Purpose stores the enum member's name as a label; an absent Purpose or one set to
            // NULL writes nothing.
            if (source.Purpose.HasValue && source.Purpose.Value != IfcAddressTypeEnum.NULL) diff.StringDiffs.Import(guid, new FullPropertyPathId(fieldEnum_purpose), StringProperty.Create(t_purpose, source.Purpose.Value.ToString()));
            {
                // The nested conditional yields null both when the attribute is absent and when it
                // holds a null id; GetString returning null likewise leads to no import.
                string val = source.Description.HasValue ? source.Description.Value.IsNull ? null : source.Database.GetString(source.Description.Value) : null;
                if (val != null) diff.StringDiffs.Import(guid, new FullPropertyPathId(fieldEnum_description), new StringProperty(t_description, val));
            }
            {
                string val = source.UserDefinedPurpose.HasValue ? source.UserDefinedPurpose.Value.IsNull ? null : source.Database.GetString(source.UserDefinedPurpose.Value) : null;
                // UserDefinedPurpose reuses the purpose type, IfcLabel, whereas Description above
                // is typed as IfcText.
                if (val != null) diff.StringDiffs.Import(guid, new FullPropertyPathId(fieldEnum_userDefinedPurpose), new StringProperty(t_purpose, val));
            }
            {
                string val = source.InternalLocation.HasValue ? source.InternalLocation.Value.IsNull ? null : source.Database.GetString(source.InternalLocation.Value) : null;
                if (val != null) diff.StringDiffs.Import(guid, new FullPropertyPathId(fieldEnum_internalLocation), new StringProperty(t_normal, val));
            }
            {
                // Each address line becomes one list element; a line whose string is null is kept
                // as a NoValue element, so positions stay aligned with the source. A present but
                // empty collection still yields an empty list, and that list is imported.
                StringProperty[] vals = source.AddressLines.HasValue && source.AddressLines.Value != null ? source.AddressLines.Value.Select(id => source.Database.GetString(id)).Select(str => str == null ? StringProperty.NoValue : new StringProperty(t_lines, str)).ToArray() : null;
                if (vals != null) diff.StringListDiffs.Import(guid, new FullPropertyPathId(fieldEnum_addressLines), new PropertyList<StringProperty>(new ReadOnlyCollection<StringProperty>(vals)));
            }
            {
                string val = source.PostalBox.HasValue ? source.PostalBox.Value.IsNull ? null : source.Database.GetString(source.PostalBox.Value) : null;
                if (val != null) diff.StringDiffs.Import(guid, new FullPropertyPathId(fieldEnum_postalBox), new StringProperty(t_normal, val));
            }
            {
                string val = source.Town.HasValue ? source.Town.Value.IsNull ? null : source.Database.GetString(source.Town.Value) : null;
                if (val != null) diff.StringDiffs.Import(guid, new FullPropertyPathId(fieldEnum_town), new StringProperty(t_normal, val));
            }
            {
                string val = source.Region.HasValue ? source.Region.Value.IsNull ? null : source.Database.GetString(source.Region.Value) : null;
                if (val != null) diff.StringDiffs.Import(guid, new FullPropertyPathId(fieldEnum_region), new StringProperty(t_normal, val));
            }
            {
                string val = source.PostalCode.HasValue ? source.PostalCode.Value.IsNull ? null : source.Database.GetString(source.PostalCode.Value) : null;
                if (val != null) diff.StringDiffs.Import(guid, new FullPropertyPathId(fieldEnum_postalCode), new StringProperty(t_normal, val));
            }
            {
                string val = source.Country.HasValue ? source.Country.Value.IsNull ? null : source.Database.GetString(source.Country.Value) : null;
                if (val != null) diff.StringDiffs.Import(guid, new FullPropertyPathId(fieldEnum_country), new StringProperty(t_normal, val));
            }
        }

        /// <summary>
        /// Get-or-create helper: returns the list stored for guid, first adding an empty one to the
        /// dictionary when none exists, so callers can append without checking.
        /// </summary>
        private static List<(string name, IfcPropertySetDefinition pset, bool directlyLinked)> GetList(this Dictionary<QGuid, List<(string name, IfcPropertySetDefinition pset, bool directlyLinked)>> dict, QGuid guid)
        {
            if (!dict.TryGetValue(guid, out var list))
            {
                list = new List<(string name, IfcPropertySetDefinition pset, bool directlyLinked)>();
                dict.Add(guid, list);
            }
            return list;
        }

        /// <summary>
        /// Names a pset for grouping. A plain property set uses its Name string, or null when it is
        /// unset. A predefined set uses the text of its class id, so all sets of one predefined
        /// class share a name. Quantity sets return null and are therefore dropped by callers that
        /// filter on a null name. Any other subtype logs an error and returns null.
        /// </summary>
        private static string GetPsetName(IfcPropertySetDefinition pset)
        {
            if (pset is IfcPropertySet iPset)
            {
                if (!iPset.Name.HasValue) return null;
                return iPset.Database.GetString(iPset.Name.Value);
            }
            else if (pset is IfcPreDefinedPropertySet iPredef)
            {
                return iPredef.ClassId().ToString();
            }
            else if (pset is IfcQuantitySet)
            {
                return null;
            }
            else
            {
                Messages.Handle(Messages.Type.Error, "Unknown IfcPropertySetDefinition type : " + pset.ClassId().ToString());
                return null;
            }
        }

        /// <summary>
        /// Yields one (guid, pset name, pset) triple for each pairing of a categorised related
        /// object with the property set definition of an IfcRelDefinesByProperties relation. A
        /// relation that points at an IfcPropertySetDefinitionSet is expanded into its member sets,
        /// and each member is paired with the same objects.
        /// </summary>
        private static IEnumerable<(QGuid guid, string psetName, IfcPropertySetDefinition psetDef)> GetAllRelDefinesByProperties(IfcDatabase db, Dictionary<QGuid, MicroIfcTools.FullCategoryInfo> categoryMap)
        {
            foreach (IfcRelDefinesByProperties relDef in db.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByProperties).Select(x => (IfcRelDefinesByProperties)x))
            {
                Entry<ReadOnlyCollection<IfcId>> relObjects = relDef.RelatedObjects;
                Entry<IfcId> relPsetDef = relDef.RelatingPropertyDefinition;


                // Only relations whose definition entry holds a value are considered; entries in
                // any other data state are skipped.
                if (relPsetDef.Data == DataEntry.Value)
                {
                    IfcId psetId = relPsetDef.Value;
                    // Relations with a null definition id, or with no related objects, produce
                    // nothing.
                    if (!psetId.IsNull && relObjects.Data == DataEntry.Value && relObjects.Value is ReadOnlyCollection<IfcId> objIds && objIds.Count > 0)
                    {
                        // This is a lazy query: only related objects that resolve to
                        // IfcObjectDefinition and whose GlobalId is in categoryMap survive it. It
                        // is enumerated anew for each pset yielded below, so a definition set of
                        // three psets related to two objects runs it three times and yields six
                        // triples.
                        IEnumerable<QGuid> elems = objIds.Select(objId => db.GetObject(objId)).Where(obj => obj is IfcObjectDefinition).Select(obj => (IfcObjectDefinition)obj).Where(objDef => objDef != null).Select(objDef => objDef.GlobalId).Where(guid => categoryMap.ContainsKey(guid));
                        IfcBase psetBase = db.GetObject(relPsetDef.Value);

                        if (psetBase is IfcPropertySetDefinition psetDef)
                        {
                            if (psetDef is IfcPropertySetDefinition)
                            {
                                string psetName = GetPsetName(psetDef);
                                // Unnamed sets, which include every quantity set, are skipped
                                // here.
                                if (psetName != null && psetName.Length > 0)
                                {
                                    foreach (QGuid guid in elems)
                                    {
                                        yield return (guid, psetName, psetDef);
                                    }
                                }
                            }
                        }
                        else if (psetBase is IfcPropertySetDefinitionSet definitonSets)
                        {
                            if (definitonSets != null && definitonSets.Value is ReadOnlyCollection<IfcId> psetIds)
                            {
                                foreach (IfcId innerId in psetIds)
                                {
                                    if (db.GetObject(innerId) is IfcPropertySetDefinition innerPsetDef)
                                    {
                                        string psetName = GetPsetName(innerPsetDef);
                                        if (psetName != null)
                                        {
                                            foreach (QGuid guid in elems)
                                            {
                                                yield return (guid, psetName, innerPsetDef);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Yields the psets attached directly to categorised type objects, keyed by the type's own
        /// GlobalId. Null ids, objects that are not property set definitions and sets without a
        /// name are skipped.
        /// </summary>
        private static IEnumerable<(QGuid guid, string psetName, IfcPropertySetDefinition psetDef)> GetAllTypeProperties(IfcDatabase db, Dictionary<QGuid, MicroIfcTools.FullCategoryInfo> categoryMap)
        {
            IfcTypeObject[] types = db.GetAllEntitiesOfType(IfcClassId.IfcTypeObject).Select(x => (IfcTypeObject)x).ToArray();
            foreach (var type in types)
            {
                if (!categoryMap.ContainsKey(type.GlobalId)) continue;
                Entry<ReadOnlyCollection<IfcId>> typePsets = type.HasPropertySets;
                if (typePsets.Data == DataEntry.Value && typePsets.Value is ReadOnlyCollection<IfcId> typePsetIds && typePsetIds.Count > 0)
                {
                    foreach (IfcId innerId in typePsetIds)
                    {
                        if (!innerId.IsNull && db.GetObject(innerId) is IfcPropertySetDefinition innerPsetDef)
                        {
                            string psetName = GetPsetName(innerPsetDef);
                            if (psetName != null && psetName.Length > 0)
                            {
                                yield return (type.GlobalId, psetName, innerPsetDef);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// For every instance mapped to a type that has psets, appends copies of the type's entries
        /// to the instance's list with directlyLinked set to false. A type without entries adds
        /// nothing, and an instance without a list gets one created. Regroup ranks these inherited
        /// entries below the instance's own.
        /// </summary>
        private static void AddTypePsetsToInstance(Dictionary<QGuid, QGuid> instanceToType, Dictionary<QGuid, List<(string name, IfcPropertySetDefinition pset, bool directlyLinked)>> psets)
        {
            foreach (var kvp in instanceToType)
            {
                QGuid instanceGuid = kvp.Key;
                QGuid typeGuid = kvp.Value;

                if (psets.TryGetValue(typeGuid, out var typePsets))
                {
                    var newPsets = psets.GetList(instanceGuid);
                    // This appends rather than replaces, so an instance ends up with its direct
                    // entries plus the inherited ones, and both kinds can carry the same pset
                    // name.
                    newPsets.AddRange(typePsets.Select(t => (t.name, t.pset, false)));
                }
            }
        }
        /// <summary>
        /// Resolves each object's pset entries and inverts them. properties maps (pset name,
        /// property name, property IfcId) to that property and to every guid it ends up on;
        /// predefined maps the IfcId of a chosen predefined pset to its name and guids. Two walls
        /// that both resolve to property #40 in the same pset share one key, whose guid list holds
        /// both walls.
        /// </summary>
        private static void Regroup(IfcDatabase db, Dictionary<QGuid, List<(string name, IfcPropertySetDefinition pset, bool directlyLinked)>> psets,
            out Dictionary<(string psetName, string propName, IfcId ifcId), (IfcProperty prop, List<QGuid> guids)> properties,
            out Dictionary<IfcId, (string psetName, IfcPropertySetDefinition pset, List<QGuid> guids)> predefined)
        {

            properties = new Dictionary<(string psetName, string propName, IfcId ifcId), (IfcProperty prop, List<QGuid> guids)>();
            predefined = new Dictionary<IfcId, (string psetName, IfcPropertySetDefinition pset, List<QGuid> guids)>();

            foreach (var kvp in psets)
            {
                QGuid guid = kvp.Key;
                var list = kvp.Value;
                // Entries are grouped per object by name and by class, so a plain property set and
                // a predefined set never merge, even when their names match.
                foreach (var groups in list.GroupBy(x => (x.name, x.pset.ClassId()))) 
                {
                    string psetName = groups.Key.name;
                    if (groups.Key.Item2 == IfcClassId.IfcPropertySet)
                    {
                        var grouped = new Dictionary<(string psetName, string propName), (IfcProperty prop, bool directlyLinked)>();
                        // Direct entries are sorted before inherited ones, so for a given property
                        // name the first stored value comes from the instance's own pset whenever
                        // it has one.
                        foreach (var v in groups.Select(x => (pset: (IfcPropertySet)x.pset, x.directlyLinked)).OrderBy(x => x.directlyLinked ? 0 : 1))
                        {
                            if (v.pset.HasProperties.HasValue && v.pset.HasProperties.Value != null)
                            {
                                foreach (var propId in v.pset.HasProperties.Value)
                                {
                                    if (!propId.IsNull && db.GetObject(propId) is IfcProperty propInstance)
                                    {
                                        string propName = propInstance.PropertyName;
                                        if (propName != null && propName.Length > 0)
                                        {
                                            // We combine per propName
                                            var comboPropName = (psetName, propName);
                                            if (grouped.TryGetValue(comboPropName, out var existing))
                                            {
                                                // With the same link kind, a second occurrence of
                                                // the same IfcProperty is ignored, and a different
                                                // property triggers the tie-break below.
                                                if (existing.directlyLinked == v.directlyLinked)
                                                {
                                                    if (existing.prop.IfcId != propInstance.IfcId)
                                                    {
                                                        // Between two distinct properties with the same name
                                                        // and link kind, the one with the larger IfcId is
                                                        // kept: existing #12 against new #30 keeps #30 and
                                                        // discards #12.
                                                        var (kept, discarded) = existing.prop.IfcId.Id < propInstance.IfcId.Id ? (propInstance, existing.prop) : (existing.prop, propInstance);
                                                        grouped[comboPropName] = (kept, v.directlyLinked);

                                                        // An error is logged only when the two properties
                                                        // differ in content; identical duplicates are merged
                                                        // without a message.
                                                        if (!kept.ContentEquals(discarded))
                                                        {
                                                            string linkType = v.directlyLinked ? "directly" : "indirectly"; 
                                                            Messages.Handle(Messages.Type.Error, "Multiple properties " + psetName + ", " + propName + " " + linkType + " associated with " + guid.IfcGuid);
                                                            Messages.Handle(Obtevia.Messages.Type.Debug, "        Keeping " + kept.ToIfcString());
                                                            Messages.Handle(Obtevia.Messages.Type.Debug, "        Discarding " + discarded.ToIfcString());
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // the first one found is the directly linked one due to sorting order; prefer it
                                                    if (v.directlyLinked) grouped[comboPropName] = (propInstance, v.directlyLinked);
                                                }
                                            }
                                            else grouped.Add(comboPropName, (propInstance, v.directlyLinked));
                                        }
                                    }
                                }
                            }
                        }
                        foreach (var kvpGrp in grouped)
                        {
                            // The key includes the property's IfcId, so objects share an entry
                            // only when they resolved to the very same property instance.
                            var key = (kvpGrp.Key.psetName, kvpGrp.Key.propName, kvpGrp.Value.prop.IfcId);
                            if (!properties.TryGetValue(key, out var entry))
                            {
                                entry = (kvpGrp.Value.prop, new List<QGuid>());
                                properties.Add(key, entry);
                            }
                            // entry is a copy of the stored tuple, but its list is the same
                            // reference, so this Add also updates the list held in the dictionary.
                            entry.guids.Add(guid);
                        }
                    }
                    else
                    {
                        // For predefined sets, only one pset per class and name is kept for each
                        // object, and direct sets are preferred.
                        int countDirect = groups.Count(x => x.directlyLinked);
                        IfcPropertySetDefinition propDef;
                        if (countDirect > 0)
                        {
                            // Among direct sets the lowest IfcId wins: direct #55 and #21 keep #21
                            // and log a debug message.
                            propDef = groups.Where(x => x.directlyLinked).OrderBy(x => x.pset.IfcId.Id).Select(x => x.pset).First();
                            if (countDirect > 1) Messages.Handle(Messages.Type.Debug, $"Multiple {groups.Key.Item2} directly associated with {guid.IfcGuid} : keeping {propDef.IfcId}.");
                        }
                        else
                        {
                            // With no direct set, the lowest IfcId among the inherited sets is
                            // kept in the same way.
                            propDef = groups.OrderBy(x => x.pset.IfcId.Id).Select(x => x.pset).First();
                            if (groups.Count() > 1) Messages.Handle(Messages.Type.Debug, $"Multiple {groups.Key.Item2} indirectly associated with {guid.IfcGuid} : keeping {propDef.IfcId}.");
                        }
                        // Objects that chose the same predefined pset instance collect under one
                        // key, so its values are written once for all of them.
                        if (!predefined.TryGetValue(propDef.IfcId, out var entry))
                        {
                            entry = (psetName, propDef, new List<QGuid>());
                            predefined.Add(propDef.IfcId, entry);
                        }
                        entry.guids.Add(guid);
                    }
                }
            }
        }


        /// <summary>
        /// Dispatches a predefined pset to the Insert method for its runtime type and passes the
        /// whole guid list. Any other predefined class only logs a Not implemented error and writes
        /// nothing.
        /// </summary>
        private static void HandlePredefinedPset(PropertyTableModifications diff, IfcPropertySetDefinition psetDef, List<QGuid> guids, UnitContext ctx)
        {
            if (psetDef is IfcDoorLiningProperties iDoorLiningProperties) InsertDoorLiningProperties(diff, guids, iDoorLiningProperties, ctx.UnitTable);
            else if (psetDef is IfcDoorPanelProperties iDoorPanelProperties) InsertDoorPanelProperties(diff, guids, iDoorPanelProperties, ctx.UnitTable);
            else if (psetDef is IfcPermeableCoveringProperties iPermeableCoveringProperties) InsertPermeableCoveringProperties(diff, guids, iPermeableCoveringProperties, ctx.UnitTable);
            else if (psetDef is IfcWindowLiningProperties iWindowLiningProperties) InsertWindowLiningProperties(diff, guids, iWindowLiningProperties, ctx.UnitTable);
            else if (psetDef is IfcWindowPanelProperties iWindowPanelProperties) InsertWindowPanelProperties(diff, guids, iWindowPanelProperties, ctx.UnitTable);
            else Messages.Handle(Messages.Type.Error, "Not implemented : " + psetDef.ToIfcString());
        }


        /// <summary>
        /// Builds one diff in three passes: property set definitions first, then the predefined
        /// types from categoryMap, then entity attributes. Each pass receives the same diff and the
        /// same categoryMap.
        /// </summary>
        private static PropertyTableModifications GeneratePropertyTableModifications(IfcDatabase db, Dictionary<QGuid, QGuid> instanceToType, Dictionary<QGuid, MicroIfcTools.FullCategoryInfo> categoryMap, UnitContext ctx)
        {
            PropertyTableModifications diff = new PropertyTableModifications();
            RunPropertySetDefinitions(diff, db, instanceToType, categoryMap, ctx);
            diff.ImportPredefinedTypes(categoryMap);
            RunEntityAttributes(diff, db ,instanceToType, categoryMap, ctx);
            return diff;
        }

        /// <summary>
        /// Imports the entity attributes of every object definition that has a category through the
        /// converter of its class (InsertAttributes), passing the object's type object when
        /// instanceToType has one. Uncategorised definitions (controls, processes, resources, ...) are
        /// skipped, as they are by the property sets.
        /// </summary>
        static void RunEntityAttributes(PropertyTableModifications diff, IfcDatabase db, Dictionary<QGuid, QGuid> instanceToType, Dictionary<QGuid, MicroIfcTools.FullCategoryInfo> categoryMap, UnitContext ctx)
        {
            foreach (IfcObjectDefinition item in db.GetAllEntitiesOfType(IfcClassId.IfcObjectDefinition).Select(x => (IfcObjectDefinition)x))
            {
                if (!categoryMap.ContainsKey(item.GlobalId))
                    continue;
                // The type is looked up by GlobalId; when the mapped object is not an
                // IfcTypeObject, the as cast yields null, the same result as having no mapping.
                IfcTypeObject type = instanceToType.TryGetValue(item.GlobalId, out QGuid typeGuid) ? db.GetObject(typeGuid) as IfcTypeObject : null;
                InsertAttributes(diff, item, type, ctx.UnitTable);
            }
        }
    }
}
