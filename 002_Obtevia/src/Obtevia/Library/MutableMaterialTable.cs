/*
 * Extends the material table with find-or-create methods and imports from another table. The
 * find-or-create methods return an existing material or layer set when one matches by content and
 * add a new one otherwise. The import methods copy materials or layer sets into this table and
 * assign them to the same external reference Guids they had in the source table. Read builds this
 * subclass from a stream through the inherited ReadAndFill.
 */
using System.IO;
using System.Linq;
using Obtevia.MeshModel;

namespace Obtevia.Library
{
    public class MutableMaterialTable : MaterialTable
    {
        /// <summary>
        /// Hides the base Read so a stream yields a MutableMaterialTable instead of a plain
        /// MaterialTable.
        /// </summary>
        public static new MutableMaterialTable Read(BinaryReader reader)
        {
            var table = new MutableMaterialTable();
            table.ReadAndFill(reader);
            return table;
        }

        /// <summary>
        /// Create a material if a material with the given name, description, category, color, function and classification doesn't already exist.
        /// </summary>
        /// <returns>Returns the found or created material.</returns>
        public MaterialTable.Material GetOrCreateMaterial(LibraryDataId id, string name, string description, string category, Color color, string function, LibraryDataId classificationId = default, LibraryDataId libraryId = default)
        {
            // Null arguments compare as empty strings. Id and libraryId are not part of the match,
            // so a content match returns the existing material with its own id, and the id passed
            // in is used only when a new material is added.
            return Materials.FirstOrDefault(m => m.Name == (name ?? string.Empty)
                                                 && m.Description == (description ?? string.Empty)
                                                 && m.Category == (category ?? string.Empty)
                                                 && m.Color.Equals(color)
                                                 && m.ClassificationId.Equals(classificationId)
                                                 && m.Function == (function ?? ""))
                   ?? AddMaterial(id, name, description, category, color, function, classificationId, libraryId);
        }

        /// <summary>
        /// Create a material layer set if one with the given name, description, classification and layers doesn't already exist.
        /// </summary>
        /// <returns>Returns the found or created material layer set.</returns>
        public MaterialTable.MaterialLayerSet GetOrCreateMaterialLayerSet(LibraryDataId id, string name, string description, LibraryDataId classificationId, System.Collections.Generic.List<MaterialTable.MaterialLayer> materialLayers, MaterialLayerSet replaced = null)
        {
            // Layers are compared in order with SequenceEqual, so the same layers in another order
            // make a new set. The replaced argument is passed on to AddMaterialLayerSet.
            return MaterialLayerSets.FirstOrDefault(m => m.Name == (name ?? string.Empty)
                                                             && m.Description == (description ?? string.Empty)
                                                             && m.ClassificationId.Equals(classificationId)
                                                             && m.MaterialLayers.SequenceEqual(materialLayers))
                   ?? AddMaterialLayerSet(id, name, description, classificationId, materialLayers, replaced);
        }

        /// <summary>
        /// Forwards to the base method unchanged, as do the three wrappers below.
        /// </summary>
        public new void AssignMaterial(MaterialTable.Material material, QGuid externalReferenceGuid)
        {
            base.AssignMaterial(material, externalReferenceGuid);
        }

        public new void AssignMaterialLayerSet(MaterialTable.MaterialLayerSet materialLayerSet, QGuid externalReferenceGuid)
        {
            base.AssignMaterialLayerSet(materialLayerSet, externalReferenceGuid);
        }

        public new void DetachMaterial(QGuid externalReferenceGuid)
        {
            base.DetachMaterial(externalReferenceGuid);
        }

        public new void DetachMaterialLayerSet(QGuid externalReferenceGuid)
        {
            base.DetachMaterialLayerSet(externalReferenceGuid);
        }

        /// <summary>
        /// For each Guid a layer set in the other table takes precedence. A material is looked up
        /// only when the other table has no layer set for that Guid. Without overrideIfPresent, a
        /// Guid that already has an entry of the same kind here is skipped. For example, a Guid
        /// with both a layer set and a material in the source imports only the layer set.
        /// </summary>
        public void ImportFrom(MaterialTable other, System.Collections.Generic.IEnumerable<QGuid> filter, bool overrideIfPresent = false)
        {
            foreach (var guid in filter)
            {
                var layerSet = other.GetMaterialLayerSet(guid);
                if (layerSet != null)
                {
                    if (overrideIfPresent || GetMaterialLayerSet(guid) == null)
                    {
                        AssignMaterialLayerSet(layerSet.AddCopyTo(this), guid);
                    }
                }
                else
                {
                    var material = other.GetMaterial(guid);
                    if (material != null)
                    {
                        if (overrideIfPresent || GetMaterial(guid) == null)
                        {
                            AssignMaterial(material.AddCopyTo(this), guid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like ImportFrom, but only layer sets are copied; Guids that have only a material in the
        /// source are ignored.
        /// </summary>
        public void ImportLayerSetFrom(MaterialTable other, System.Collections.Generic.IEnumerable<QGuid> filter, bool overrideIfPresent = false)
        {
            foreach (var guid in filter)
            {
                var layerSet = other.GetMaterialLayerSet(guid);
                if (layerSet != null)
                {
                    if (overrideIfPresent || GetMaterialLayerSet(guid) == null)
                    {
                        AssignMaterialLayerSet(layerSet.AddCopyTo(this), guid);
                    }
                }
            }
        }

        /// <summary>
        /// Like ImportFrom, but only materials are copied, whether or not the source also has a
        /// layer set for the Guid.
        /// </summary>
        public void ImportAssignMaterialFrom(MaterialTable other, System.Collections.Generic.IEnumerable<QGuid> filter, bool overrideIfPresent = false)
        {
            foreach (var guid in filter)
            {
                var material = other.GetMaterial(guid);
                if (material != null)
                {
                    if (overrideIfPresent || GetMaterial(guid) == null)
                    {
                        AssignMaterial(material.AddCopyTo(this), guid);
                    }
                }
            }
        }
    }
}
