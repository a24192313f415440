/*
 * Builds an IFC4 export database from declaration, relation, property and unit tables. The
 * ExportContext constructor first decides the export scope: projects, objects the filter accepts,
 * and the types their instances are validly linked to. Run then writes the owner history, unit
 * assignment and representation context, caching their ids for the per-object accessors, before
 * the pset, object-definition and relationship steps run in a fixed order. Each accessor turns a
 * stored property into an Entry, either Value with converted data or Null with a filler. The
 * static helpers group property ids per object by pset and complex-property name, and merge
 * identical complex properties into one shared entity.
 */
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Units;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static NotIfc.MicroIfcTools;

namespace NotIfc.Ifc4
{
    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Key for deduplicating complex properties: a name plus its set of member property ids.
        /// Two groups with the same name and the same members are equal, whatever order the HashSet
        /// held them in.
        /// </summary>
        private readonly struct PropGroup : IEquatable<PropGroup>
        {
            public readonly string Name;
            public readonly IfcId[] Properties;

            /// <summary>
            /// An empty set throws. AppendComplexProperties only builds a group when the set is
            /// non-empty. Sorting by Id gives one fixed order, so Equals can compare the arrays
            /// element by element.
            /// </summary>
            public PropGroup(string name, HashSet<IfcId> properties)
            {
                Name = name;
                if (properties.Count == 0)
                {
                    throw new Exception();
                }
                Properties = properties.OrderBy(x => x.Id).ToArray();
            }

            /// <summary>
            /// XOR of the name hash, the length and every id, so the hash ignores member order.
            /// Example: name "A" with ids {5, 3} hashes to "A".GetHashCode() ^ 2 ^ 3 ^ 5, the same
            /// for any insertion order.
            /// </summary>
            public override int GetHashCode()
            {
                int result = Name.GetHashCode() ^ Properties.Length;
                foreach (var prop in Properties)
                {
                    result ^= prop.Id;
                }
                return result;
            }

            public override bool Equals(object obj)
            {
                if (obj is PropGroup that)
                {
                    return this.Equals(that);
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// The lengths are compared before the loop, so the loop reads only valid indices of
            /// both arrays. Element-wise comparison is sound because both arrays were sorted in the
            /// constructor.
            /// </summary>
            public bool Equals(PropGroup that)
            {
                if (this.Name != that.Name)
                {
                    return false;
                }
                if (this.Properties.Length != that.Properties.Length)
                {
                    return false;
                }
                for (int i = 0; i < this.Properties.Length; i++)
                {
                    if (this.Properties[i] != that.Properties[i])
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public sealed partial class ExportContext
        {
            /// <summary>
            /// The three tables, Units and UserInfo are the read-side input; Database is the IFC
            /// output that every exporter and accessor writes into.
            /// </summary>
            public readonly DeclarationTableState Declarations;
            public readonly RelationTableState Relations;
            public readonly PropertyTableState Properties;
            public readonly UnitTable Units;
            public readonly UserInfo UserInfo;
            public readonly IfcDatabase Database;
            /// <summary>
            /// Random source handed to Declarations.SpawnQGuid when GetUnusedQGuid creates new
            /// guids; it may be null when the caller passes none.
            /// </summary>
            readonly MT19937 _twister;
            /// <summary>
            /// Guids chosen for export by FillExportScopeCaches: projects, in-scope objects, and
            /// the types linked to in-scope instances.
            /// </summary>
            readonly HashSet<QGuid> _exportScope;
            /// <summary>
            /// Instance guid to type guid, one type per instance; the first valid link wins.
            /// </summary>
            readonly Dictionary<QGuid, QGuid> _instanceToTypeCache;
            /// <summary>
            /// These three start as Null entries in the constructor and are set to Value entries by
            /// Run, before any per-object export step reads them through the accessors.
            /// </summary>
            Entry<IfcId> _unitAssignmentCache;
            Entry<IfcId> _ownerHistoryCache;
            Entry<ReadOnlyCollection<IfcId>> _representationContextsCache;
            /// <summary>
            /// Passed to ExportUnitAssignment together with the Database and Units.
            /// </summary>
            readonly Dictionary<Unit, IfcId> _unitCache;
            readonly Dictionary<QGuid, List<IfcId>> _psetCache; // Keep track of Psets and their properties to be able to link them later on
            readonly Dictionary<QGuid, (IfcId id, IfcClassId classId)> _objDefCache;
            /// <summary>
            /// Read afresh on every access, so each new entity takes the id one above the current
            /// maximum. For example, a maximum of 41 yields 42.
            /// </summary>
            public IfcId NextMaxIfcId => new IfcId(Database.MaxIfcId() + 1);

            /// <summary>
            /// The guid is ignored. Every object gets the single owner history written by
            /// ExportOwnerHistory, or a Null entry if Run has not reached that step yet.
            /// </summary>
            public Entry<IfcId> OwnerHistory(QGuid _)
            {
                return _ownerHistoryCache;
            }

            /// <summary>
            /// No geometry is written here: representation and placement are Null entries for every
            /// guid.
            /// </summary>
            public Entry<IfcId> Representation(QGuid _)
            {
                return new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            public Entry<IfcId> ObjectPlacement(QGuid _)
            {
                return new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            /// <summary>
            /// Returns the pset ids recorded for the guid as a read-only copy sorted by Id, so the
            /// output order does not depend on insertion order. A missing guid and an empty list
            /// both give a Null entry.
            /// </summary>
            public Entry<ReadOnlyCollection<IfcId>> HasPropertySets(QGuid guid)
            {
                if (_psetCache.TryGetValue(guid, out var lst)
                    && lst.Count != 0)
                {
                    return new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, Array.AsReadOnly(lst.OrderBy(x => x.Id).ToArray()));
                }
                else
                {
                    return new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null);
                }
            }
            /// <summary>
            /// Like Representation, this is a Null entry for every guid.
            /// </summary>
            public Entry<ReadOnlyCollection<IfcId>> RepresentationMaps(QGuid _) { return new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null); }
            /// <summary>
            /// One shared list holding just the context built in Run; the guid is ignored.
            /// </summary>
            public Entry<ReadOnlyCollection<IfcId>> RepresentationContexts(QGuid _)
            {
                return _representationContextsCache;
            }

            public Entry<IfcId> UnitsInContext(QGuid _)
            {
                return _unitAssignmentCache;
            }

            /// <summary>
            /// Draws guids until one has no object in Database, so the result never clashes with an
            /// already exported object. The sequence follows the state of _twister.
            /// </summary>
            public QGuid GetUnusedQGuid()
            {
                QGuid result;
                do
                {
                    result = Declarations.SpawnQGuid(null, _twister);
                } while (Database.GetObject(result) != null);

                return result;
            }

            /// <summary>
            /// Only a present property with a value produces a string entity in Database. Otherwise
            /// the result is a Null entry and nothing is written.
            /// </summary>
            public Entry<IfcId> StringPropertyToObteviaString(QGuid guid, FullPropertyPathId fppId)
            {
                if (Properties.StringProperties.TryGetValue(guid, fppId, out var prop) && prop.HasValue)
                {
                    return new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(Database, prop.Value).IfcId);
                }
                else
                {
                    return new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }

            public Entry<IfcId> CompactStringPropertyToObteviaString(QGuid guid, FullPropertyPathId fppId)
            {
                if (Properties.CompactStringProperties.TryGetValue(guid, fppId, out var prop) && prop.HasValue)
                {
                    return new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(Database, prop.Value).IfcId);
                }
                else
                {
                    return new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }

            /// <summary>
            /// The value is converted from its stored unit to the UnitTable default for the
            /// property's data type (Item1 of DataType). If the conversion fails, an error message
            /// is logged and the property falls through to the Null entry, whose 0 is only a
            /// filler.
            /// </summary>
            public Entry<double> DoublePropertyToDefaultUnits(QGuid guid, FullPropertyPathId fppId)
            {
                if (Properties.DoubleProperties.TryGetValue(guid, fppId, out var property) && property.HasValue)
                {
                    var srcUnit = property.Unit;
                    var dstUnit = Units.DefaultUnit(fppId.Info.DataType.Item1);
                    if (property.Value.TryConvert(srcUnit, dstUnit, out var result))
                    {
                        return new Entry<double>(DataEntry.Value, result);
                    }
                    else
                    {
                        Messages.Handle(Messages.Type.Error, $"{guid.IfcGuid} : {fppId} : Cannot convert {srcUnit} to {dstUnit}.");
                    }
                }
                return new Entry<double>(DataEntry.Null, 0);
            }

            /// <summary>
            /// ptr is null when the property is absent or has no value, and the entry kind is then
            /// derived from that null check.
            /// </summary>
            public Entry<ReadOnlyCollection<int>> CompoundPlaneAngleMeasureToArray(QGuid guid, FullPropertyPathId fppId)
            {
                ReadOnlyCollection<int> ptr = Properties.CompoundPlaneAngleProperties.TryGetValue(guid, fppId, out var prop) && prop.HasValue
                    ? prop.AsReadOnlyCollection() : null;

                return new Entry<ReadOnlyCollection<int>>(ptr is null ? DataEntry.Null : DataEntry.Value, ptr);
            }

            public Entry<bool> BooleanToValue(QGuid guid, FullPropertyPathId fppId)
            {
                var value = Properties.BooleanProperties.TryGetValue(guid, fppId, out var prop) && prop.HasValue
                    ? prop.Value : BooleanEnum.Null;

                switch (value)
                {
                    case BooleanEnum.True:
                        return new Entry<bool>(DataEntry.Value, true);
                    case BooleanEnum.False:
                        return new Entry<bool>(DataEntry.Value, false);
                    case BooleanEnum.Null:
                    default:
                        // BooleanEnum.Null, and any missing or empty property, becomes a null
                        // entry; the false here is only a filler.
                        return new Entry<bool>(DataEntry.Null, false);
                }
            }

            /// <summary>
            /// Each element of the select list is exported separately into Database, and the
            /// resulting ids keep the list's order.
            /// </summary>
            public Entry<ReadOnlyCollection<IfcId>> SelectListToArray(QGuid guid, FullPropertyPathId fppId)
            {
                if (Properties.SelectListProperties.TryGetValue(guid, fppId, out var prop) && prop.HasValue)
                {
                    var lst = prop.Values.Select(p => ExportIfcValue(Database, p, true, Units)).ToArray();
                    return new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, Array.AsReadOnly(lst));
                }
                else
                {
                    return new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null);
                }
            }

            /// <summary>
            /// FillExportScopeCaches needs only the tables and the two scope collections, so it
            /// runs before the other caches and Database are created. A null scopeFilter puts every
            /// object in scope.
            /// </summary>
            public ExportContext(DeclarationTableState declarations, RelationTableState relations, PropertyTableState properties, UnitTable units, UserInfo userInfo, ScopeFilter scopeFilter = null, MT19937 twister = null)
            {
                Declarations = declarations;
                Relations = relations;
                Properties = properties;
                Units = units;
                UserInfo = userInfo;
                _twister = twister;
                _exportScope = new HashSet<QGuid>();
                _instanceToTypeCache = new Dictionary<QGuid, QGuid>();
                FillExportScopeCaches(scopeFilter);

                _unitAssignmentCache = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                _ownerHistoryCache = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                _representationContextsCache = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null);
                _unitCache = new Dictionary<Unit, IfcId>();
                _psetCache = new Dictionary<QGuid, List<IfcId>>();
                _objDefCache = new Dictionary<QGuid, (IfcId id, IfcClassId classId)>();
                Database = new IfcDatabase(BucketVersion.ServerCompressable);
            }

            /// <summary>
            /// The order matters. Owner history, unit assignment and representation context are
            /// cached before ExportPsets and the later steps, so accessors called during those
            /// steps return Value entries rather than the constructor's Null ones. The callback
            /// receives Database, and the id it returns becomes the only representation context.
            /// </summary>
            public void Run(Func<IfcDatabase, IfcId> createModelGeometricRepresentationContext)
            {
                ExportOwnerHistory();
                var UnitAssignment = ExportUnitAssignment(Database, Units, _unitCache);
                _unitAssignmentCache = new Entry<IfcId>(DataEntry.Value, UnitAssignment);
                var ModelGeometricRepresentationContext = createModelGeometricRepresentationContext(Database);
                _representationContextsCache = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, Array.AsReadOnly(new[] { ModelGeometricRepresentationContext }));

                ExportPsets();
                ExportObjectDefinitions();
                ExportIfcRelDefinesByType();
                ExportIfcRelDefinesByProperties();
                ExportIfcRelAssignsToGroup();
                ExportIfcRelConnectsPortToElement();
                ExportIfcRelNests();
                ExportIfcRelAggregates();
                ExportIfcRelFillsElement();
                ExportIfcRelVoidsElement();
                ExportIfcRelContainedInSpatialStructure();
            }

            /// <summary>
            /// Builds the owner-history chain bottom-up: each entity is created before the entity
            /// that references its IfcId, and the final id is cached for OwnerHistory.
            /// </summary>
            void ExportOwnerHistory()
            {
                var clientVersion = QEnvironment.ClientVersion;
                // The application's full name is the product name followed by the client version,
                // for example "Obtevia 24.1" when the version is 24.1.
                var applicationFullName = "Obtevia " + clientVersion;
                var organization = new IfcOrganization(Database, NextMaxIfcId,
                    new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(Database, "Obtevia").IfcId),
                    new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null),
                    new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null)
                );
                // The application entity points to the fixed organization above and records the
                // client version, the full name and an identifier string.
                var apooo = new IfcApplication(Database, NextMaxIfcId,
                    new Entry<IfcId>(DataEntry.Value, organization.IfcId),
                    new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(Database, clientVersion).IfcId),
                    new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(Database, applicationFullName).IfcId),
                    new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(Database, "Obtevia").IfcId)
                );
                // The telecom address is created only when the email is non-empty, and the email
                // is its only filled field. Otherwise the person's address list is a Null entry.
                var telecomAddress = UserInfo.EmailAddress != null && UserInfo.EmailAddress.Length != 0
                    ? new IfcTelecomAddress(Database, NextMaxIfcId,
                        new Entry<IfcAddressTypeEnum>(DataEntry.Null, IfcAddressTypeEnum.NULL),
                        new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                        new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                        new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null),
                        new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null),
                        new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                        new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, Array.AsReadOnly(new[] { ObteviaString.Spawn(Database, UserInfo.EmailAddress).IfcId })),
                        new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                        new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null)
                    )
                    : null;

                // An empty or null name creates no string entity and leaves the matching person
                // field as a Null entry.
                var familyName = UserInfo.FamilyName != null && UserInfo.FamilyName.Length != 0 ? ObteviaString.Spawn(Database, UserInfo.FamilyName) : null;
                var givenName = UserInfo.GivenName != null && UserInfo.GivenName.Length != 0 ? ObteviaString.Spawn(Database, UserInfo.GivenName) : null;

                var person = new IfcPerson(Database, NextMaxIfcId,
                    new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    familyName != null ? new Entry<IfcId>(DataEntry.Value, familyName.IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    givenName != null ? new Entry<IfcId>(DataEntry.Value, givenName.IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null),
                    new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null),
                    new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null),
                    new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null),
                    telecomAddress != null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, Array.AsReadOnly(new[] { telecomAddress.IfcId })) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null));

                // Unlike the person's names, the user's organization entity is always written. An
                // empty or missing organization name still produces a Value entry, using an empty
                // string.
                var organizationWithName = UserInfo.Organization != null && UserInfo.Organization.Length != 0
                    ? ObteviaString.Spawn(Database, UserInfo.Organization)
                    : ObteviaString.Spawn(Database, string.Empty);

                var organizationName = new IfcOrganization(Database, NextMaxIfcId,
                    new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    new Entry<IfcId>(DataEntry.Value, organizationWithName.IfcId),
                    new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null),
                    new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null));

                var personAndOrganization = new IfcPersonAndOrganization(Database, NextMaxIfcId,
                    new Entry<IfcId>(DataEntry.Value, person.IfcId),
                    new Entry<IfcId>(DataEntry.Value, organizationName.IfcId),
                    new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null));


                // The creation date is written exactly as UserInfo holds it, as an int, into the
                // last owner-history field.
                var creationDate = UserInfo.CreationDate;
                var ownerHistory = new IfcOwnerHistory(Database, NextMaxIfcId,
                    new Entry<IfcId>(DataEntry.Value, personAndOrganization.IfcId),
                    new Entry<IfcId>(DataEntry.Value, apooo.IfcId),
                    new Entry<IfcStateEnum>(DataEntry.Null, IfcStateEnum.NULL),
                    new Entry<IfcChangeActionEnum>(DataEntry.Value, IfcChangeActionEnum.NOCHANGE), // Indicates that no relevant change was made in the SW application to the Ifc model
                    new Entry<int>(DataEntry.Null, 0),
                    new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    new Entry<int>(DataEntry.Value, creationDate));

                _ownerHistoryCache = new Entry<IfcId>(DataEntry.Value, ownerHistory.IfcId);
            }

            /// <summary>
            /// Fills _exportScope and _instanceToTypeCache in two passes: first over declarations,
            /// then over type-to-instance relations.
            /// </summary>
            void FillExportScopeCaches(ScopeFilter scopeFilter)
            {
                foreach ((QGuid guid, ObjectId oId) in Declarations.GetEnumerator())
                {
                    // Projects are always in scope; the filter does not apply to them. IsOfType only
                    // answers for descendants, so the project itself is matched by its own value.
                    if (oId.AsIfcObjectDefinitionEnum == IfcObjectDefinitionEnum.IfcProject || oId.IsOfType(IfcObjectDefinitionEnum.IfcProject))
                    {
                        _exportScope.Add(guid);
                    }
                    else if (oId.IsOfType(IfcObjectDefinitionEnum.IfcObject))
                    {
                        if (scopeFilter is null || scopeFilter.IsInScope(guid))
                        {
                            _exportScope.Add(guid);
                        }
                    }
                }
                // A type enters scope through its instances: the scope test is on the instance
                // guid. The type is added only when the link passes CheckRelDefinesByType.
                foreach ((QGuid typeGuid, QGuid guid) in Relations.GetEnumerator(GuidRelationEnum.DefinesTypeToObject))
                {
                    if (scopeFilter is null || scopeFilter.IsInScope(guid))
                    {
                        // A repeated link to the same type is silently skipped. A link to a
                        // different type logs an error and keeps the first type.
                        if (_instanceToTypeCache.TryGetValue(guid, out QGuid existingType))
                        {
                            if (existingType != typeGuid)
                            {
                                Messages.Handle(Messages.Type.Error, $"Instance {guid.IfcGuid} is linked to multiple types {typeGuid.IfcGuid} and {existingType.IfcGuid}.");
                            }
                        }
                        else
                        {
                            if (InstanceTypeCompatibility.CheckRelDefinesByType(
                                new RelationKey(GuidRelationEnum.DefinesTypeToObject, typeGuid, guid),
                                Declarations, null, Relations, null, Properties, null))
                            {
                                _exportScope.Add(typeGuid);
                                _instanceToTypeCache.Add(guid, typeGuid);
                            }
                            else
                            {
                                Messages.Handle(Messages.Type.Warning, $"RelDefinesByType for {guid.IfcGuid} and {typeGuid.IfcGuid} is not valid, and hence not exported.");
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Get-or-create lookup for the two-level guid → pset name → property-id set map. The
            /// returned set lives inside the dictionary, so adding to it updates the map.
            /// </summary>
            static HashSet<IfcId> GetSet(Dictionary<QGuid, Dictionary<string, HashSet<IfcId>>> pathLength2, QGuid guid, string psetName)
            {
                if (!pathLength2.TryGetValue(guid, out var item2))
                {
                    item2 = new Dictionary<string, HashSet<IfcId>>();
                    pathLength2.Add(guid, item2);
                }
                if (!item2.TryGetValue(psetName, out var itemSet2))
                {
                    itemSet2 = new HashSet<IfcId>();
                    item2.Add(psetName, itemSet2);
                }
                return itemSet2;
            }

            /// <summary>
            /// The same get-or-create lookup for the three-level map, guid → pset name →
            /// complex-property name → property-id set.
            /// </summary>
            static HashSet<IfcId> GetSet(Dictionary<QGuid, Dictionary<string, Dictionary<string, HashSet<IfcId>>>> pathLength3, QGuid guid, string psetName, string complexPropertyName)
            {
                if (!pathLength3.TryGetValue(guid, out var item2))
                {
                    item2 = new Dictionary<string, Dictionary<string, HashSet<IfcId>>>();
                    pathLength3.Add(guid, item2);
                }
                if (!item2.TryGetValue(psetName, out var itemSet2))
                {
                    itemSet2 = new Dictionary<string, HashSet<IfcId>>();
                    item2.Add(psetName, itemSet2);
                }
                if (!itemSet2.TryGetValue(complexPropertyName, out var itemSet3))
                {
                    itemSet3 = new HashSet<IfcId>();
                    itemSet2.Add(complexPropertyName, itemSet3);
                }
                return itemSet3;
            }

            /// <summary>
            /// Chooses which property definitions are exported. A null result skips the property.
            /// Standard property sets are exported (all but Pset_Address, which the address entity
            /// carries), as are post-IFC4 entries and imported properties; express attributes are
            /// written by the entity exporters as attributes, not as psets, and Obtevia's own and
            /// Revit-link data are not exported. A null source throws.
            /// </summary>
            private static FullPropertyPathId? ExportToIfc4Pset(FullPropertyPathId fppId)
            {
                switch (fppId.Source)
                {
                    case Source.IfcPsetMerged:
                        // Only path[0] is read, so this assumes the path holds at least one
                        // element for a standard property set.
                        if (fppId.Info.Path[0] == "Pset_Address")
                        {
                            return null;
                        }
                        else
                        {
                            return fppId;
                        }
                    case Source.Post4X:
                    case Source.Import:
                        return fppId;
                    case Source.IfcExpressMerged:
                    case Source.ObteviaStatic:
                    case Source.ObteviaDatabase:
                    case Source.ObteviaLibrary:
                    case Source.Revit:
                        return null;
                    case Source.Null:
                    default:
                        throw new NotSupportedException();
                }
            }

            /// <summary>
            /// Splits a property path into a pset name, an optional complex-property name and a
            /// string entity for the property name. For example, a two-element path ["P", "N"]
            /// gives ("P", null, Value), while ["P", "C", "N"] gives ("P", "C", Value). A null pset
            /// name with a Null entry marks a property that is skipped.
            /// </summary>
            private static (string, string, Entry<IfcId>) ConvertPath(FullPropertyPathId fppId, PropertyInfo info, IfcDatabase target)
            {
                var path = info.Path;
                if (path is null)
                {
                    Messages.Handle(Messages.Type.Warning, $"{fppId} not exported : Only pset properties with path lengths 2 or 3 are exported.");
                    return (null, null, new Entry<IfcId>(DataEntry.Null, IfcId.Null));
                }
                else
                {
                    switch (path.Count)
                    {
                        case 2:
                            // The property-name string is written into target only for the two
                            // accepted path lengths. Rejected paths add nothing to the database.
                            return (path[0], null, new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(target, path[1]).IfcId));
                        case 3:
                            return (path[0], path[1], new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(target, path[2]).IfcId));
                        default:
                            Messages.Handle(Messages.Type.Warning, $"{fppId} not exported: Only pset properties with path lengths 2 or 3 are exported.");
                            return (null, null, new Entry<IfcId>(DataEntry.Null, IfcId.Null));
                    }
                }
            }

            /// <summary>
            /// One property entity, propId, is shared by every object in the group, since all of
            /// them carry the same property path. A null complexPropName files it directly under
            /// the pset; otherwise it goes under the complex property inside that pset.
            /// </summary>
            static void Insert(Dictionary<QGuid, Dictionary<string, HashSet<IfcId>>> pathLength2, Dictionary<QGuid, Dictionary<string, Dictionary<string, HashSet<IfcId>>>> pathLength3, string psetName, string complexPropName, IfcId propId, IGrouping<FullPropertyPathId, (QGuid, FullPropertyPathId)> group)
            {
                if (complexPropName is null)
                {
                    foreach (var guid in group.Select(pair => pair.Item1))
                    {
                        GetSet(pathLength2, guid, psetName).Add(propId);
                    }
                }
                else
                {
                    foreach (var guid in group.Select(pair => pair.Item1))
                    {
                        GetSet(pathLength3, guid, psetName, complexPropName).Add(propId);
                    }
                }
            }

            /// <summary>
            /// Turns each three-level bucket into a complex-property entity and files its id among
            /// the object's direct pset members. This makes complex properties sit in pathLength2
            /// beside the simple ones, so pathLength2 is complete only after this runs.
            /// </summary>
            private static void AppendComplexProperties(Dictionary<QGuid, Dictionary<string, HashSet<IfcId>>> pathLength2, Dictionary<QGuid, Dictionary<string, Dictionary<string, HashSet<IfcId>>>> pathLength3, IfcDatabase target)
            {
                // The cache is keyed by name and member set only, not by guid or pset. Objects
                // whose complex properties have the same name and members therefore share one
                // entity, even across different psets.
                var complexPropertyCache = new Dictionary<PropGroup, IfcId>();
                foreach ((var guid, var value) in pathLength3)
                {
                    foreach ((var psetName, var complexPropertyData) in value)
                    {
                        foreach ((var complexPropertyName, var properties) in complexPropertyData)
                        {
                            // The empty check comes first because the PropGroup constructor throws
                            // on an empty set.
                            if (properties.Count != 0)
                            {
                                var propGroup = new PropGroup(complexPropertyName, properties);
                                if (!complexPropertyCache.TryGetValue(propGroup, out var complexPropertyId))
                                {
                                    // The members use the sorted order from PropGroup, so equal
                                    // groups always list their properties in the same order.
                                    ReadOnlyCollection<IfcId> lst = Array.AsReadOnly(propGroup.Properties);

                                    // create complex property
                                    complexPropertyId = new IfcComplexProperty(target, new IfcId(target.MaxIfcId() + 1),
                                        new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(target, complexPropertyName).IfcId),
                                        new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                                        new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                                        new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, lst)
                                        ).IfcId;
                                    complexPropertyCache.Add(propGroup, complexPropertyId);
                                }

                                // Both a newly created entity and a cached one are added. The set
                                // ignores the duplicate when the same complex property is filed
                                // twice for one object and pset.
                                GetSet(pathLength2, guid, psetName).Add(complexPropertyId);
                            }
                        }
                    }
                }
            }
        }
    }
}
