/*
 * Dispatches entity parsing by class id to a reader table, reporting an error and returning
 * (false, null) for ids outside it.
 */
using Obtevia;
using System.Collections.Generic;

namespace NotIfc.Ifc4
{
    public static partial class EntityStringReaders
    {
        public static (bool, IfcBase) Read(IfcClassId classId, IfcDatabase db, IfcId ifcId, QGuid qGuid, List<string> data)
        {
            // Table slot 0 holds class id 340, so id 345 maps to slot 5.
            var i = ((ushort)classId) - 340;
            if (i < 0 || i >= _ifcEntityReaders.Length) { Messages.Handle(Messages.Type.Error, $"Ifc4.{classId} is not an ENTITY."); return (false, null); }
            var reader = _ifcEntityReaders[i];
            return reader(db, ifcId, qGuid, data);
        }
    }
}
