/*
 * Turns a Revit element's geometry into one geometry id in the exporter's geometry table. It
 * gathers non-empty solids and meshes by walking nested instances and geometry elements. Meshes
 * are dropped unless requested, and objects in categories hidden in the active view are dropped
 * when requested. Each remaining object is translated to breps and colored with the material
 * covering the most face area. Breps are deduplicated across the export by hash and then by
 * serialized bytes, and several breps are composed into one geometry. A null result means nothing
 * usable was produced; the per-object material ids are returned alongside.
 */
using Autodesk.Revit.DB;
using RevitGeometryTranslation.RevitToObtevia;
using static Obtevia.GeometryTable;
using Obtevia;
using OblaVio.BrepVariants;
using OblaVio.BrepTranslation;
using OblaVio.MathUtilities;
using OblaVio.QColor;
using OblaVio.ReadWrite;
using OblaVio;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using Obtevia.MicroIfc;
using Face = Autodesk.Revit.DB.Face;

namespace RevitExportPlugin
{
    static class GeometryExporter
    {
        public static GeometryData ConvertElementGeometry(
            Element element,
            IxnoMex exporter,
            bool removeInvisibleGeometries = false,
            bool convertMeshes = false)
        {
            // Exceptions during geometry retrieval are swallowed there, so a failure only yields
            // fewer or no objects here.
            List<GeometryObject> geometries = GetElementGeometries(element, exporter);

            if (!convertMeshes)
            {
                geometries.RemoveAll(obj => obj is Mesh);
            }

            // The visibility filter runs only when requested and there is something to filter; an
            // empty list falls through to the null return below.
            IList<GeometryObject> geomsToProcess = (geometries.Count > 0 && removeInvisibleGeometries) ? RemoveInvisibleGeometries(geometries, element.Document) : geometries;
            if (geomsToProcess.Count == 0)
            {
                return null;
            }

            GeometryData data = new GeometryData();
            IList<Geometry> geoms = new List<Geometry>();
            foreach (GeometryObject gObj in geomsToProcess)
            {
                var(brepList, error) = GeometryDispatcher.Translate(gObj);
                // One object that yields no brep makes the whole element return null, although
                // breps from earlier objects may already be recorded in UniqueBrepGeometries.
                if (brepList.IsNullOrEmpty())
                {
                    return null;
                }

                // A reported translation error does not discard the breps that were produced.
                if (error != null)
                {
                    WriteError(error.Value, element);
                }

                ElementId currentGeometryMaterialId = GetBestMaterialIdForGeometry(gObj);
                // MaterialIds gets one entry per processed object in order, so the first entry
                // belongs to the first object.
                data.MaterialIds.Add(currentGeometryMaterialId);
                foreach (Brep brep in brepList)
                {
                    // Every brep from one object gets that object's dominant material color; an id
                    // that resolves to no Material gives color 0.
                    brep.AddColor(GetMaterialColor(currentGeometryMaterialId, element.Document));
                    geoms.Add(AddBrepUniquely(brep, exporter));
                }
            }

            // A single geometry is used directly; several are composed, so the element always maps
            // to exactly one id.
            Geometry composedGeometry = geoms.Count == 1 ? geoms[0] : exporter.GeometryTable.ComposeGeometry(geoms);
            data.GeometryId = composedGeometry.Id;
            return data;
        }

        static void WriteError(TranslationError error, Element element)
        {
            foreach (string msg in error.Messages)
            {

            }
        }

        /// <summary>
        /// Exceptions from Revit geometry access are caught and the objects gathered so far are
        /// returned, so a failure mid-walk gives a partial list instead of throwing.
        /// </summary>
        static List<GeometryObject> GetElementGeometries(Element element, IxnoMex exporter)
        {
            List<GeometryObject> solids = new List<GeometryObject>();
            GeometryElement geometryElement = null;
            try
            {
                geometryElement = element.get_Geometry(exporter.Options);
                if (geometryElement == null)
                {
                    return solids;
                }

                using (var geomEnumerator = geometryElement.GetEnumerator())
                {
                    geomEnumerator.Reset();
                    while (geomEnumerator.MoveNext())
                    {
                        solids.AddRange(GetSolidGeometries(geomEnumerator.Current));
                    }
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message;
            }
            return solids;
        }

        /// <summary>
        /// Recursively flattens geometry: solids without faces and meshes without triangles are
        /// dropped, and instances and nested geometry elements are expanded; curves and other kinds
        /// are ignored.
        /// </summary>
        static List<GeometryObject> GetSolidGeometries(GeometryObject gObj)
        {
            List<GeometryObject> solids = new List<GeometryObject>();
            if (gObj is Solid solid)
            {
                if (solid.Faces.Size > 0)
                {
                    solids.Add(solid);
                }
            }
            else if (gObj is Mesh mesh)
            {
                if (mesh.NumTriangles > 0)
                {
                    solids.Add(mesh);
                }
            }
            else if (gObj is GeometryInstance instance)
            {
                // Uses the instance's placed geometry rather than its symbol's own coordinates.
                using (var enumerator = instance.GetInstanceGeometry().GetEnumerator())
                {
                    enumerator.Reset();
                    while (enumerator.MoveNext())
                    {
                        solids.AddRange(GetSolidGeometries(enumerator.Current));
                    }
                }
            }
            else if (gObj is GeometryElement geomElement)
            {
                using (var enumerator = geomElement.GetEnumerator())
                {
                    enumerator.Reset();
                    while (enumerator.MoveNext())
                    {
                        solids.AddRange(GetSolidGeometries(enumerator.Current));
                    }
                }
            }
            return solids;
        }

        /// <summary>
        /// Packs RGB plus an opacity byte derived from transparency on a 0 to 100 scale:
        /// transparency 0 gives 255, and 40 gives (60/100)*255 = 153.
        /// </summary>
        static int GetMaterialColor(ElementId materialId, Document doc)
        {
            if (!(doc.GetElement(materialId) is Material material))
            {
                return 0;
            }

            byte r = material.Color.Red;
            byte g = material.Color.Green;
            byte b = material.Color.Blue;
            byte t = (byte)(((100.0 - material.Transparency) / 100.0) * 255);
            return new Obtevia.MeshModel.Color(ref r, ref g, ref b, ref t).AsInt;
        }

        /// <summary>
        /// The hash picks a bucket, and breps in it are compared by serialized bytes, so two
        /// different breps with the same hash still become separate geometries.
        /// </summary>
        static BrepGeometry AddBrepUniquely(in Brep brep, IxnoMex exporter)
        {
            int hash = GeometryTableUtilities.PlatFormIndependentHash(brep);

            if (!exporter.UniqueBrepGeometries.TryGetValue(hash, out List<BrepGeometry> geometries))
            {
                // The first brep with this hash creates the bucket and skips comparison.
                geometries = exporter.UniqueBrepGeometries[hash] = new List<BrepGeometry>();
            }
            else
            {
                byte[] serializedBrep = BrepSerialization.BrepToBytes(brep);
                foreach (BrepGeometry existingBrepGeom in geometries)
                {
                    // Result waits for the stored serialized bytes of the existing geometry.
                    if (ImmutableByteArrayStorage.AreEqual(serializedBrep, existingBrepGeom.GetSerializedBrep().Result))
                    {
                        return existingBrepGeom;
                    }
                }
            }

            // The new brep is added to its bucket, so later identical breps return this same
            // geometry object.
            BrepValueGeometry brepGeom = new BrepValueGeometry(exporter.GeometryTable, brep, hash);
            geometries.Add(brepGeom);
            return brepGeom;
        }

        static ElementId GetBestMaterialIdFromGeometryOrParameter(Solid solid, Element element)
        {
            return GetBestMaterialIdForGeometry(solid);
        }

        /// <summary>
        /// Only solids and meshes carry a material here; any other object gives InvalidElementId.
        /// </summary>
        static ElementId GetBestMaterialIdForGeometry(GeometryObject obj)
        {
            if (obj is Solid solid)
            {
                return GetBestMaterialIdForGeometry(solid);
            }
            else if (obj is Mesh mesh)
            {
                return mesh.MaterialElementId;
            }
            return ElementId.InvalidElementId;
        }

        /// <summary>
        /// Picks the material with the largest accumulated face area, skipping faces with no
        /// material or whose area throws. For faces A=2, B=3, A=2: A leads with 2, B takes over
        /// with 3, then A's total of 4 beats 3, so A wins.
        /// </summary>
        static ElementId GetBestMaterialIdForGeometry(Solid solid)
        {
            IDictionary<ElementId, double> areas = new Dictionary<ElementId, double>();
            ElementId bestMatId = ElementId.InvalidElementId;
            double area = 0;
            foreach (Face face in solid.Faces)
            {
                if (face == null)
                {
                    continue;
                }

                ElementId matId = face.MaterialElementId;
                if (matId == ElementId.InvalidElementId)
                {
                    continue;
                }

                double currentArea = 0;
                try
                {
                    currentArea = face.Area;
                }
                catch
                {
                    continue;
                }

                if (areas.ContainsKey(matId))
                {
                    areas[matId] += currentArea;
                    currentArea = areas[matId];
                }
                else
                {
                    areas[matId] = currentArea;
                }

                // When the running total equals the best area, the smaller integer id is kept and
                // area stays unchanged.
                if (DoubleCompare.Equal(currentArea, area, 1e-10))
                {
                    bestMatId = new ElementId(Math.Min(matId.IntegerValue, bestMatId.IntegerValue));
                    continue;
                }

                if (currentArea > area)
                {
                    bestMatId = matId;
                    area = currentArea;
                }
            }

            // Built-in or invalid ids are reported as no material.
            if (CategoryUtil.IsElementIdBuiltInOrInvalid(bestMatId))
            {
                bestMatId = ElementId.InvalidElementId;
            }
            return bestMatId;
        }

        static Autodesk.Revit.DB.Color GetSafeColor(Autodesk.Revit.DB.Color originalColor)
        {
            // An invalid color is replaced by mid gray (127, 127, 127).
            if (originalColor.IsValid)
            {
                return originalColor;
            }
            else
            {
                byte dimmedGray = 127;
                return new Autodesk.Revit.DB.Color(dimmedGray, dimmedGray, dimmedGray);
            }
        }

        /// <summary>
        /// Keeps objects whose graphics style is missing or has no category; only objects whose
        /// category is hidden in the active view are dropped.
        /// </summary>
        static List<GeometryObject> RemoveInvisibleGeometries(IList<GeometryObject> solids, Document doc)
        {
            List<GeometryObject> toRemove = new List<GeometryObject>();
            List<GeometryObject> toReturn = new List<GeometryObject>();
            toRemove.AddRange(solids);
            foreach (GeometryObject obj in toRemove)
            {
                if (doc.GetElement(obj.GraphicsStyleId) is GraphicsStyle graphicsStyle)
                {
                    Category cat = graphicsStyle.GraphicsStyleCategory;
                    if (cat != null && !ElementFilteringUtil.IsCategoryVisible(cat, doc.ActiveView))
                    {
                        continue;
                    }
                }
                toReturn.Add(obj);
            }
            return toReturn;
        }
    }
}
