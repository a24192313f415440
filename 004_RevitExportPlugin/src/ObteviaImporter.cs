/*
 * Reads a stored Obtevia version back into the Revit document as DirectShape elements.
 * ReadFromDisk must run first: for every product with geometry it records that geometry and its
 * placement transform, and it caches the geometry's breps once per geometry object. ImportRevitDB
 * then creates one generic-model DirectShape for each recorded product inside a single
 * transaction. Each shape is built from transformed copies of the cached breps, turned into Revit
 * solids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using NotIfc.Ifc4;
using Obtevia;
using Obtevia.Library;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Telemetry;
using Obtevia.Units;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using static Obtevia.GeometryTable;
using static Obtevia.MutableGeometryTable;
using OblaVio.Transformations;

namespace RevitExportPlugin
{
    class ObteviaImporter
    {
        private readonly Document _doc;

        /// <summary>
        /// The table containing all geometry.
        /// </summary>
        public GeometryTable GeometryTable { get; set; }

        /// <summary>
        /// Filled by ReadFromDisk and read by ImportRevitDB; keyed by product, so a product listed
        /// twice would make Add throw.
        /// </summary>
        private Dictionary<QGuid, TransformSRT> _productToTransformMap;
        private Dictionary<QGuid, Geometry> _productToGeometryMap;
        /// <summary>
        /// Keyed by geometry object, so products sharing one geometry reuse a single list of breps
        /// instead of decomposing it again.
        /// </summary>
        private Dictionary<Geometry, List<Brep>> _uniqueGeometries;

        public ObteviaImporter(Document doc)
        {
            _doc = doc;

            // Replaced by the loaded model's geometry in ReadFromDisk.
            GeometryTable = new GeometryTable(IwVector3d.Zero, 1);
            _productToGeometryMap = new Dictionary<QGuid, Geometry>();
            _productToTransformMap = new Dictionary<QGuid, TransformSRT>();

            _uniqueGeometries = new Dictionary<Geometry, List<Brep>>();
        }

        public async Task ReadFromDisk(string storagePath, string versionId)
        {
            Model model = await ModelSerialization.Load(storagePath, versionId);
            DeclarationTableState declarations = await model.GetDeclarationTable();
            PropertyTableState table = await model.GetPropertyTable();
            GeometryTable = await model.GetGeometry();
            // Only ids returned for IfcProduct are considered, and one with no geometry in the
            // table is skipped.
            IEnumerable<QGuid> ids = declarations.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcProduct, new ScopeFilter());

            foreach (QGuid id in ids)
            {
                Geometry? g = GeometryTable.GetGeometry(id);
                if (g is null)
                    continue;

                TransformSRT gw = await ToGeometry(g);
                _productToTransformMap.Add(id, gw);
                _productToGeometryMap.Add(id, g);
            }
        }


        /// <summary>
        /// Returns the product's placement and, as a side effect, fills the brep cache; a geometry
        /// of any other type gets the identity and no cache entry.
        /// </summary>
        private async Task<TransformSRT> ToGeometry(Geometry geometry)
        {
            if (geometry is BrepGeometry bG)
            {
                return await ToGeometryBrep(bG);
            }
            else if (geometry is TransformedGeometry tG)
            {
                return await ToGeometryTransf(tG);
            }
            else if (geometry is CompositeGeometry cG)
            {
                return await ToGeometryComp(cG);
            }

            return TransformSRT.Identity();
        }
        private async Task<TransformSRT> ToGeometryComp(CompositeGeometry compGeometry)
        {
            // Composite geometry has no placement of its own here, so the identity is returned
            // whether or not it was already cached.
            if (_uniqueGeometries.ContainsKey(compGeometry))
            {
                return TransformSRT.Identity();
            }

            List<Brep> breps = new List<Brep>(await compGeometry.GetInstancedBreps());
            _uniqueGeometries.TryAdd(compGeometry, breps);

            return TransformSRT.Identity();
        }

        private async Task<TransformSRT> ToGeometryTransf(TransformedGeometry transfGeometry)
        {
            // The cached breps come from the inner geometry, untransformed; the transformation is
            // returned separately and applied only when each product is placed.
            if (_uniqueGeometries.ContainsKey(transfGeometry))
            {
                return transfGeometry.Transformation;
            }

            List<Brep> breps = new List<Brep>(await transfGeometry.Geometry.GetInstancedBreps());
            _uniqueGeometries.TryAdd(transfGeometry, breps);

            return transfGeometry.Transformation;
        }

        private async Task<TransformSRT> ToGeometryBrep(BrepGeometry brepGeometry)
        {
            if (_uniqueGeometries.ContainsKey(brepGeometry))
            {
                return TransformSRT.Identity();
            }
            // Cloned so that nothing done during import changes the loaded model's geometry.
            Brep brep = (await brepGeometry.GetBrep()).Clone();

            List<Brep> breps = new List<Brep>();
            // For example, a polygon brep with two shells is cached as two separate solids, while
            // a single-shell one stays whole.
            if(CanRequireSeparation(brep))
            {
                breps.AddRange(brep.BreakIntoSeparateSolids());
            }
            else
            {
                breps.Add(brep);
            }

            _uniqueGeometries.TryAdd(brepGeometry, breps);
            return TransformSRT.Identity();
        }

        /// <summary>
        /// An IwBrep counts as possibly holding several solids when it has more than two regions,
        /// and an IwPolyBrep when it has more than one shell; any other representation is never
        /// split.
        /// </summary>
        private static bool CanRequireSeparation(Brep brep)
        {
            if (brep.Get() is IwBrep iwBrep)
            {
                return iwBrep.EnumerateRegions().Count() > 2;
            }
            else if (brep.Get() is IwPolyBrep iwPolyBrep)
            {
                return iwPolyBrep.EnumerateShells().Count() > 1;
            }

            return false;
        }

        public void ImportRevitDB()
        {
            using Transaction trans = new(_doc);
            if (trans.Start("Exporting") == TransactionStatus.Started)
            {
                foreach ((QGuid guid, Geometry geometry) in _productToGeometryMap)
                {
                    DirectShape ds = null;
                    try
                    {
                        // A product whose conversion throws is skipped: its DirectShape is deleted,
                        // the error is logged, and the loop goes on with the next one.
                        ElementId catId = new ElementId(BuiltInCategory.OST_GenericModel);
                        // Each product becomes a generic model DirectShape whose name is the
                        // product's QGuid text.
                        ds = DirectShape.CreateElement(_doc, catId);
                        ds.Name = guid.ToString();

                        // The transform is applied to a copy of each brep, since the breps may be
                        // shared by products on one geometry.
                        _productToTransformMap.TryGetValue(guid, out TransformSRT transform);
                        _uniqueGeometries.TryGetValue(geometry, out List<Brep> breps);

                        List<GeometryObject> revitBreps = new List<GeometryObject>();

                        foreach (Brep brep in breps)
                        {
                            Brep placed = brep.Clone();
                            placed.Transform(transform);
                            Solid solid = RevitGeometryTranslation.ObteviaToRevit.BrepToRevit.TranslateToRevit(placed);
                            // One brep that cannot be translated fails the whole product, so no
                            // partial shape is kept.
                            if (solid == null)
                            {
                                throw new Exception("Could not convert Brep to Solid");
                            }
                            revitBreps.Add(solid);
                        }

                        // All solids of the product are set together as the shape.
                        ds.SetShape(revitBreps);
                    }
                    catch (Exception e)
                    {
                        if (ds != null)
                        {
                            _doc.Delete(ds.Id);
                        }
                        QLog.LogError()?.Message($"Cannot import product {guid}: {e}");
                    }
                }
            }
            trans.Commit();
        }
    }
}
