/*
 * Extends GeometryTable with write operations: reading a table from a stream, changing the global
 * translation, and registering or removing geometries under external reference guids. ImportFrom
 * copies selected geometries from another table by adding an equivalent geometry to this table and
 * registering it under the same guid.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;

namespace Obtevia
{
    public partial class MutableGeometryTable: GeometryTable
    {
        public MutableGeometryTable(IwVector3d globalTranslation, double oneMeter) : base(globalTranslation, oneMeter)
        {
        }

        /// <summary>
        /// Used by Read, which creates an empty table and lets ReadAndFill populate it from the
        /// stream.
        /// </summary>
        private MutableGeometryTable()
        {
        }

        public static MutableGeometryTable Read(BinaryReader reader, IDataProvider brepDataProvider)
        {
            MutableGeometryTable mutableGeometryTable = new MutableGeometryTable();
            ReadAndFill(mutableGeometryTable, reader, brepDataProvider);
            return mutableGeometryTable;
        }

        /// <summary>
        /// Hides the base member of the same name and calls the internal setter.
        /// </summary>
        public new void SetGlobalTranslation(IwVector3d globalTranslation)
        {
            SetGlobalTranslationInternal(globalTranslation);
        }

        /// <summary>
        /// A null geometry is ignored. Extents are computed and stored only when preComputeExtents
        /// is set; otherwise null is passed.
        /// </summary>
        public async Task RegisterExternalReference(Geometry geometry, QGuid externalReferenceGuid, bool preComputeExtents=false)
        {
            if (geometry == null)
                return;
            RegisterExternalReference(geometry.Id, externalReferenceGuid, preComputeExtents? await geometry.ComputeExtents(): null);
        }

        public bool UnregisterExternalReference(QGuid externalReferenceGuid)
        {
            return TryRemoveExternalReference(externalReferenceGuid);
        }

        /// <summary>
        /// Guids already present in this table are left alone unless overrideIfPresent is set, and
        /// guids missing from other are skipped. Geometries are added and registered one after
        /// another.
        /// </summary>
        public async Task ImportFrom(GeometryTable other, IEnumerable<QGuid> filter, bool overrideIfPresent=false)
        {
            foreach (var guid in filter)
            {
                if (overrideIfPresent || GetGeometry(guid) == null)
                {
                    var geom = other.GetGeometry(guid);
                    if (geom != null)
                    {
                        var geomReferenceInThisTable = await geom.AddEquivalentTo(this);
                        await RegisterExternalReference(geomReferenceInThisTable, guid);
                    }
                }
            }
        }
    }
}
