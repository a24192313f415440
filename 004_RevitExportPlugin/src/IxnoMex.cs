/*
 * Builds an Obtevia model from the open Revit document and uploads it. ExportRevitDB runs inside a
 * Revit transaction, creates units and a project, then sends each filtered element through
 * ConvertToObtevia to a type-specific exporter. Those exporters use Declare, SetName and
 * SpawnUnusedQGuid to fill the shared declaration, property and geometry tables and ProductMapper;
 * units are created from the same document. SaveMasterAndDerivedData must run afterwards: it reads
 * those same tables, stages them to storage under a new version id, generates derived data and
 * thumbnails, and notifies the API once all writes finish.
 */
using Autodesk.Revit.DB;
using Teltazo.SolidsSharp.Core;
using NotIfc.Ifc4;
using Obtevia;
using Obtevia.Library;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Telemetry;
using Obtevia.Units;
using RevitExportPlugin;
using Sentry;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using static Obtevia.GeometryTable;
using Part = Autodesk.Revit.DB.Part;

namespace RevitExportPlugin
{
    /// <summary>
    /// Collects the open document's elements into Obtevia declaration, relation, property, unit
    /// and geometry tables, then uploads them as a new version.
    /// </summary>
    class IxnoMex
    {
        private readonly Document _doc;

        public Options Options { get; set; }

        public DeclarationTableModifications Declarations { get; set; }

        public RelationTableModifications Relations { get; set; }

        public PropertyTableModifications Properties { get; set; }

        public MutableUnitTable Units { get; set; }

        public MutableGeometryTable GeometryTable { get; set; }

        /// <summary>
        /// Maps each exported product's QGuid to the id of its geometry in GeometryTable; exporters
        /// fill it and SaveMasterAndDerivedData walks it to register geometry references.
        /// Dictionary.Add throws on a repeated key, so a product can be added only once.
        /// </summary>
        public Dictionary<QGuid, uint> ProductMapper { get; set; }
        public Dictionary<int, List<BrepGeometry>> UniqueBrepGeometries { get; set; }
        public Dictionary<ElementId, uint> MappedItemMapper { get; set; }

        public IxnoMex(Document doc)
        {
            _doc = doc;
            Options = new Options()
            {
                ComputeReferences = false,
                View = doc.ActiveView,
            };

            // The scale given to the geometry table is the number of Revit internal length units
            // per meter: one internal unit (a foot) is 0.3048 m, so the value is about 3.2808.
            GeometryTable = new MutableGeometryTable(IwVector3d.Zero, 1 / UnitUtils.ConvertFromInternalUnits(1, UnitTypeId.Meters));
            Declarations = new DeclarationTableModifications();
            Relations = new RelationTableModifications();
            Properties = new PropertyTableModifications();
            Units = new MutableUnitTable();
            ProductMapper = new Dictionary<QGuid, uint>();
            UniqueBrepGeometries = new Dictionary<int, List<BrepGeometry>>();
            MappedItemMapper = new Dictionary<ElementId, uint>();

            // These options replace the ones set above: with an active view, geometry follows that
            // view; without one, the fine detail level is requested instead.
            Options = (doc.ActiveView is not null) ? new Options { ComputeReferences = false, View = doc.ActiveView } : new Options { ComputeReferences = false, DetailLevel = ViewDetailLevel.Fine };
        }

        /// <summary>
        /// Returns a new QGuid that is currently unused (very close to 100% chance)
        /// </summary>
        public QGuid SpawnUnusedQGuid()
        {
            QGuid qGuid;
            // Retries until the value is neither the empty QGuid, which exporters return for
            // "nothing exported", nor already declared. Only Declarations is checked, so a guid
            // counts as used once Declare has been called for it.
            do
            {
                qGuid = new QGuid(Guid.NewGuid());
            }
            while (qGuid == Obtevia.QGuid.Empty || Declarations.TryGetValue(qGuid, out _, out _));

            return qGuid;
        }

        public void Declare(QGuid guid, IfcObjectDefinitionEnum objDef)
        {
            // Only records an addition among the pending modifications; it reaches storage when
            // SaveMasterAndDerivedData applies Declarations to a fresh table state.
            Declarations.IncludeAddition(guid, new ObjectId(objDef));
        }

        public void Relate(GuidRelationEnum relation, QGuid first, QGuid second)
        {
            Relations.IncludeAddition(new RelationKey(relation, first, second));
        }

        public void SetName(QGuid guid, string? name)
        {
            // A null name is stored as an explicit "no value" rather than being skipped.
            Properties.CompactStringDiffs.Add(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_Name), ModificationEnum.Addition, name is null ? CompactStringProperty.NoValue : CompactStringProperty.Decompose(name));
        }

        public bool ExportRevitDB(Func<int, bool> updateProgress)
        {
            QLog.NamedScope(QLogArea.ObteviaExport, "IxnoMex.ExportRevitDB");
            try
            {
                using Transaction trans = new Transaction(_doc);
                // Every conversion happens inside this transaction; if it does not start, no
                // element is converted and the method still returns true.
                if (trans.Start("Exporting") == TransactionStatus.Started)
                {
                    // create an IfcUnitAssignment
                    UnitUtil.CreateDefaultUnits(_doc, this);

                    // create the project
                    QGuid projectGuid = SpawnUnusedQGuid();
                    Declare(projectGuid, IfcObjectDefinitionEnum.IfcProject);

                    FilteredElementCollector collector = new FilteredElementCollector(_doc);
                    ElementFilter exportLimiter = ElementFilteringUtil.GetExportFilter();
                    collector.WherePasses(exportLimiter);

                    // Copied into a list so the element count is known up front for the progress
                    // steps.
                    var elements = new List<Element>(collector);

                    // inc is the number of elements per percent, e.g. 250 elements give 2.5; with
                    // no elements it is 0, but the loop then never runs.
                    double inc = elements.Count / 100.0;
                    int progress = 0;
                    int reportedProgress = 0;
                    foreach (Element element in elements)
                    {
                        ConvertToObtevia(element);

                        // Percentage after this element, rounded by Convert.ToInt32: with inc 2.5,
                        // the 5th element gives 5 / 2.5 = 2. The callback runs only when this
                        // value rises.
                        int progressOfThisElement = Convert.ToInt32(++progress / inc);
                        if (progressOfThisElement > reportedProgress)
                        {
                            reportedProgress = progressOfThisElement;
                            if (!updateProgress(reportedProgress))
                            {
                                // A false answer from the callback cancels the export: the
                                // transaction is rolled back and false returned, while the
                                // in-memory tables keep whatever was already added.
                                trans.RollBack();
                                return false;
                            }
                        }
                    }

                    trans.Commit();
                }

                return true;
            }
            catch (Exception e)
            {
                QTelemetry.TrackException(QLogLevel.Critical, e);
                Sentry.SentrySdk.CaptureException(e);
                return false;
            }
        }

        /// <summary>
        /// Uploads what ExportRevitDB collected as one new version. It throws
        /// InvalidOperationException when storage cannot be initialized.
        /// </summary>
        public async Task SaveMasterAndDerivedData(ModelView modelView, Func<int, bool> updateProgress)
        {
            IDataProvider dataProvider = DataProvider.For(modelView.StorageUrl);
            S3Storage storage = new S3Storage(new StorageUri(modelView.StorageUrl));

            if (!await storage.Initialize(true))
            {
                throw new InvalidOperationException("DataStorage for " + storage.BasePath + " is not available.");
            }

            // Every staged table shares this id, which also identifies the version in the final
            // notification.
            string versionId = VersionId.New();

            GeometryMetaDataTable geometryMetaData = new GeometryMetaDataTable();

            // Each product's geometry is registered as an external reference to that product
            // before the geometry table is staged.
            foreach ((QGuid productId, uint geometryId) in ProductMapper)
            {
                Geometry? geometry = GeometryTable.GetGeometry(geometryId);
                await GeometryTable.RegisterExternalReference(geometry, productId);
            }

            ClassificationTable classificationTable = new ClassificationTable();
            classificationTable.StageSave(storage, versionId);

            MaterialTable materialTable = new MaterialTable();
            materialTable.StageSave(storage, versionId);

            await GeometryTable.StageSave(storage, versionId, storage);
            geometryMetaData.StageSave(storage, versionId);

            // Declarations, relations and properties exist only as modifications; each is applied
            // to an empty state, so the saved tables hold exactly what this export added.
            DeclarationTableState declarations = new DeclarationTableState();
            declarations.ApplyModifications(Declarations);
            declarations.StageSave(storage, versionId);

            RelationTableState relations = new RelationTableState();
            relations.ApplyModifications(Relations);
            relations.StageSave(storage, versionId);

            PropertyTableState properties = new PropertyTableState();
            properties.ApplyModifications(Properties);
            properties.StageSave(storage, versionId);

            Units.StageSave(storage, versionId);

            UserLaunchDataView user = await ApiClient.GetUserLaunchData();
            RelativePaths relativePaths = new RelativePaths(versionId);
            relativePaths.StageSave(storage, versionId);

            OnlineDbInfo dbInfo = DbInfo.InitializeForDbModels(modelView.ProjectId, modelView.Id);
            dbInfo.StageSave(storage);

            Model model = new Model(declarations, relations, properties, GeometryTable, geometryMetaData, classificationTable, materialTable, Units, highEffortUpdate: true);

            // Runs on the thread pool while storage writes go on; its exceptions surface at the
            // await below.
            Task derivedData = Task.Run(async () =>
            {
                await ModelSerialization.SaveDerivedData(storage, dataProvider, model, versionId, relativePaths);
                await CPURendering.GenerateThumbnails(storage, model, versionId);
            });

            int percent = 0;
            // Maps finished writes onto 0 to 99, keeping 100 for the end: 50 of 200 writes gives
            // floor(24.75) = 24. Only rising values are reported, and a false answer cancels the
            // storage.
            storage.WriteProgress += (sender, args) =>
            {
                int newPercent = Convert.ToInt32(Math.Floor(((double)args.FinishedWrites / args.TotalWrites) * 99));
                if (newPercent <= percent)
                    return;
                percent = newPercent;

                if (!updateProgress(percent))
                {
                    storage.Cancel();
                }
            };

            // The derived-data task is given the same storage, so waiting for it first lets
            // AwaitAllStagedWrites cover anything it stages.
            await derivedData;
            await storage.AwaitAllStagedWrites();

            // Reporting 100 is the last point to cancel: on false the data stays stored, but the
            // API is never told about the version.
            if (!updateProgress(100))
            {
                return;
            }

            // Announces the version as public and full, owned by the launching user and stamped
            // with the current UTC time.
            await ApiClient.NotifyRevitExport(dbInfo, new VersionInfo(versionId, title: "Revit Export", visibility: VersionVisibility.ePublic, state: VersionState.Full, null, null, user.Id, DateTime.UtcNow, null));
        }

        /// <summary>
        /// Dispatches by runtime type, and the first matching case wins, so Floor is caught before
        /// its base type CeilingAndFloor. Cases that return or break without a call export nothing,
        /// and the QGuids that exporters return are discarded here.
        /// </summary>
        private void ConvertToObtevia(Element element)
        {
            switch (element)
            {
                case AreaScheme _:
                    return;
                case AssemblyInstance:
                    GenericExporter.ConvertGeneric(element, this);
                    break;
                case BeamSystem:
                    GenericExporter.ConvertGeneric(element, this);
                    break;
                case Ceiling:
                    GenericExporter.ConvertGeneric(element, this);
                    break;
                case Floor floor:
                    FloorExporter.ConvertCeilingAndFloor(floor, this);
                    break;
                case CeilingAndFloor ceilingOrFloor:
                    FloorExporter.ConvertCeilingAndFloor(ceilingOrFloor, this);
                    break;
                case WallFoundation:
                    GenericExporter.ConvertGeneric(element, this);
                    break;
                case CurveElement:
                    break;
                case CurtainSystem curtainSystem:
                    CurtainSystemExporter.ConvertCurtainSystem(curtainSystem, this);
                    break;
                case DirectShape:
                    GenericExporter.ConvertGeneric(element, this);
                    break;
                case Autodesk.Revit.DB.Mechanical.DuctInsulation:
                    return;
                case Autodesk.Revit.DB.Mechanical.DuctLining:
                    return;
                case Autodesk.Revit.DB.Electrical.ElectricalSystem:
                    return;
                case Autodesk.Revit.DB.Structure.FabricArea:
                    return;
                case Autodesk.Revit.DB.Structure.FabricSheet:
                    return;
                case FaceWall:
                    return;
                case FamilyInstance famInst:
                    FamilyInstanceExporter.ConvertFamilyInstance(famInst, this);
                    break;
                case FilledRegion:
                    return;
                case Grid:
                    return;
                case HostedSweep:
                    GenericExporter.ConvertGeneric(element, this);
                    break;
                case Part:
                    PartExporter.ConvertPart(element as Part, this);
                    break;
                case Autodesk.Revit.DB.Plumbing.PipeInsulation:
                    return;
                case Autodesk.Revit.DB.Architecture.Railing:
                    GenericExporter.ConvertGeneric(element, this);
                    break;
                case Autodesk.Revit.DB.Structure.RebarCoupler:
                    return;
                case RoofBase:
                    RoofExporter.ConvertRoof(element as RoofBase, this);
                    break;
                case SpatialElement:
                    return;
                case TextNote:
                    return;
                case Autodesk.Revit.DB.Architecture.TopographySurface:
                    GenericExporter.ConvertGeneric(element, this);
                    break;
                case Autodesk.Revit.DB.Structure.Truss:
                    GenericExporter.ConvertGeneric(element, this);
                    break;
                case Wall wall:
                    WallExporter.ConvertWall(wall, this);
                    break;
                case WallSweep:
                    return;
                case Autodesk.Revit.DB.Mechanical.Zone:
                    return;
                case Autodesk.Revit.DB.Structure.StructuralConnectionHandler structuralConnectionHandler:
                    GenericExporter.ConvertGeneric(structuralConnectionHandler, this);
                    break;
                case Autodesk.Revit.DB.Structure.AreaReinforcement or Autodesk.Revit.DB.Structure.PathReinforcement or Autodesk.Revit.DB.Structure.Rebar or Autodesk.Revit.DB.Structure.RebarContainer:
                    return;
                // Elements of no listed type are exported as generic proxies only when their
                // category marks them as stairs, ramps or MEP; anything else is skipped.
                default:
                    if (CategoryUtil.IsStairs(element))
                    {
                        GenericExporter.ConvertGeneric(element, this);
                        break;
                    }
                    if (CategoryUtil.IsRamp(element))
                    {
                        GenericExporter.ConvertGeneric(element, this);
                        break;
                    }
                    if (CategoryUtil.IsMEPType(element))
                    {
                        GenericExporter.ConvertGeneric(element, this);
                        break;
                    }
                    break;
            }
        }
    }
}
