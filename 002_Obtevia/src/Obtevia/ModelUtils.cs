/*
 * Saves, reloads and reads geometry from models kept in a directory on disk. SaveModel wipes that
 * directory and writes the model under a single fresh version id. GetModel loads a model only when
 * exactly one version directory exists, and GetModelBreps gathers the instanced breps of a loaded
 * model.
 */
using Obtevia.MicroIfc;
using Obtevia.Procedures;
using OblaVio.BrepVariants;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Obtevia
{
    public static class ModelUtils
    {
        public static async Task SaveModel(Model model, string modelUri)
        {
            // A null model returns at once and leaves the directory on disk untouched.
            if (model == null)
            {
                return;
            }

            // Removes the folder and all its contents, so no earlier version survives next to the
            // new one.
            if (Directory.Exists(modelUri))
            {
                Directory.Delete(modelUri, true);
            }

            var dataStorage = await DataStorage.For(modelUri, false);
            var dataProvider = DataProvider.For(modelUri);

            string version = VersionId.New();

            await ModelSerialization.Save(model, dataStorage, dataProvider, version, null);
        }

        public static async Task<Model> GetModel(string modelUri)
        {
            var versionDirs = Directory.GetDirectories(Path.Combine(modelUri, "Versions"));
            // Zero or several version folders give null; a missing Versions folder makes
            // GetDirectories throw.
            if (versionDirs.Length != 1)
            {
                return null;
            }
            var version = new DirectoryInfo(versionDirs[0]).Name;

            return await ModelSerialization.Load(modelUri, version);
        }

        public static async Task<List<Brep>> GetModelBreps(Model model)
        {
            if (model == null)
            {
                return null;
            }

            var geomTable = await model.GetGeometry();

            List<Brep> breps = new List<Brep>();
            // Guids with no geometry entry are skipped rather than failing.
            foreach (var g in geomTable.GetExternalReferenceGuids())
            {
                var geometry = geomTable.GetGeometry(g);
                if (geometry != null)
                {
                    var geomBreps = await geometry.GetInstancedBreps();
                    breps.AddRange(geomBreps);
                }
            }

            return breps;
        }
    }
}
