/*
 * Holds a delta for a material catalog and the catalog table that applies it. A
 * MaterialLibraryModifications carries a MaterialLibraryTable of materials and libraries to add or
 * overwrite, plus lists of deleted library and material Guids. MaterialLibraryTable stores
 * materials and libraries in dictionaries keyed by their Guid. ApplyModification merges a delta by
 * copying its materials, then its libraries, then removing deleted libraries together with their
 * materials, and finally removing deleted materials. Both classes serialize in binary, and each
 * reader consumes fields in exactly the order its writer produced them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obtevia.MeshModel;
using Obtevia.Utils;

#nullable disable
namespace Obtevia.Library
{
    public class MaterialLibraryModifications : IBinarySerializable
    {
        /// <summary>
        /// Materials and libraries to copy into the target table; an entry whose Guid already
        /// exists replaces the current one.
        /// </summary>
        public readonly MaterialLibraryTable Data = new();
        public readonly List<Guid> DeletedLibraries = new();
        public readonly List<Guid> DeletedItems = new();


        public MaterialLibraryModifications()
        {
        }

        /// <summary>
        /// Used by Deserialize; the instance keeps the given table and lists rather than copying
        /// them.
        /// </summary>
        protected MaterialLibraryModifications(MaterialLibraryTable materialLibraryTable,
            List<Guid> deletedLibraries, List<Guid> deletedItems)
        {
            Data = materialLibraryTable;
            DeletedLibraries = deletedLibraries;
            DeletedItems = deletedItems;
        }

        /// <summary>
        /// ApplyModification tests this to skip all work when nothing was added or deleted.
        /// </summary>
        public bool Any =>
            Data.Libraries.Any() || Data.Materials.Any() || DeletedLibraries.Any() || DeletedItems.Any();


        /// <summary>
        /// Reads the table, then the deleted libraries, then the deleted items, which is the order
        /// Serialize writes them in.
        /// </summary>
        public static MaterialLibraryModifications Deserialize(BinaryReader reader)
        {
            return new MaterialLibraryModifications(MaterialLibraryTable.Read(reader),
                SerializationUtils.ReadSystemGuidList(reader), SerializationUtils.ReadSystemGuidList(reader));
        }

        public void Serialize(BinaryWriter writer)
        {
            Data.Serialize(writer);
            SerializationUtils.WriteGuidList(DeletedLibraries, writer);
            SerializationUtils.WriteGuidList(DeletedItems, writer);
        }
    }

    public class MaterialLibraryTable : IMaterialHolder
    {
        readonly Dictionary<Guid, MaterialTable.Material> _materials = new();
        readonly Dictionary<Guid, MaterialTable.MaterialLibrary> _libraries = new();
        /// <summary>
        /// Set on every ApplyModification call, even when the delta turns out to be empty.
        /// </summary>
        public DateTime LastUpdated { get; private set; }


        public MaterialTable.Material GetMaterial(LibraryDataId id)
        {
            return GetMaterial(id.Guid);
        }

        /// <summary>
        /// When the Guid is unknown, GetValueOrDefault returns the type's default value.
        /// </summary>
        public MaterialTable.Material GetMaterial(Guid guid)
        {
            return _materials.GetValueOrDefault(guid);
        }

        public IEnumerable<MaterialTable.Material> Materials => _materials.Values;
        public IEnumerable<MaterialTable.MaterialLibrary> Libraries => _libraries.Values;

        /// <summary>
        /// Rejects a null id. The material is stored under id.Guid, replacing any existing entry,
        /// and is constructed with this table as its holder.
        /// </summary>
        public MaterialTable.Material CreateMaterial(LibraryDataId id, string name, string description,
            string category, Color color, string function, LibraryDataId classificationId, LibraryDataId libraryId)
        {
            if (id.IsNull)
            {
                throw new ArgumentNullException(nameof(id));
            }

            MaterialTable.Material material =
                new(this, id, name, description, category, color, function, classificationId, libraryId);
            _materials[material.Id.Guid] = material;
            return material;
        }

        /// <summary>
        /// Has no null check on id, unlike CreateMaterial, and replaces any library stored under
        /// the same Guid.
        /// </summary>
        public MaterialTable.MaterialLibrary
            CreateMaterialLibrary(LibraryDataId id, string name, string source, string edition, string editionDate,
                string description, string location)
        {
            MaterialTable.MaterialLibrary library =
                new MaterialTable.MaterialLibrary(id, name, source, edition, editionDate, description, location, this);
            _libraries[library.Id.Guid] = library;
            return library;
        }

        /// <summary>
        /// Additions run before deletions, so an entry that is both added and deleted ends up
        /// removed. Removing a library also drops materials added in this same delta whose
        /// LibraryId points at it.
        /// </summary>
        public void ApplyModification(MaterialLibraryModifications libraryModifications, DateTime timeStamp)
        {
            LastUpdated = timeStamp;

            if (!libraryModifications.Any)
                return;

            // Each material is rebuilt through CreateMaterial so the copy is owned by this table
            // rather than by the delta's table.
            foreach (var material in libraryModifications.Data.Materials) AddCopy(material);

            foreach (var library in libraryModifications.Data.Libraries) AddCopy(library);

            foreach (var guidLibrary in libraryModifications.DeletedLibraries) RemoveLibrary(guidLibrary);

            foreach (var guidItem in libraryModifications.DeletedItems) _materials.Remove(guidItem);
        }

        MaterialTable.Material AddCopy(MaterialTable.Material material)
        {
            return CreateMaterial(material.Id, material.Name, material.Description, material.Category,
                material.Color, material.Function, material.ClassificationId, material.LibraryId);
        }

        MaterialTable.MaterialLibrary AddCopy(MaterialTable.MaterialLibrary library)
        {
            return CreateMaterialLibrary(library.Id, library.Name, library.Source, library.Edition,
                library.EditionDate, library.Description, library.Location);
        }

        #region Serialization

        /// <summary>
        /// Reads a count and the materials, then a count and the libraries; each entry is built
        /// with the new catalog as its owner and keyed by Id.Guid.
        /// </summary>
        public static MaterialLibraryTable Read(BinaryReader reader)
        {
            var catalog = new MaterialLibraryTable();
            int count;

            //--READ MATERIALS
            count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var material = MaterialTable.Material.CreateBinary(catalog, reader);
                catalog._materials[material.Id.Guid] = material;
            }

            //--READ LIBRARIES
            count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var library = MaterialTable.MaterialLibrary.Deserialize(reader, catalog);
                catalog._libraries[library.Id.Guid] = library;
            }


            return catalog;
        }

        /// <summary>
        /// Writes materials before libraries, matching the order Read expects.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            //--WRITE MATERIALS
            writer.Write(_materials.Values.Count);
            foreach (var material in _materials.Values)
            {
                material.Serialize(writer);
            }

            //--WRITE LIBRARIES
            writer.Write(_libraries.Values.Count);
            foreach (var library in _libraries.Values)
            {
                library.Serialize(writer);
            }
        }

        #endregion

        /// <summary>
        /// The materials are snapshotted with ToList so that entries can be removed from _materials
        /// while the filter still enumerates the snapshot.
        /// </summary>
        void RemoveLibrary(Guid id)
        {
            _libraries.Remove(id);
            foreach (var item in _materials.Values.ToList().Where(item => item.LibraryId.Guid == id))
                _materials.Remove(item.Id.Guid);
        }
    }
}
