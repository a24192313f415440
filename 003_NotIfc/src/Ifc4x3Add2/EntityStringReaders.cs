/*
 * Picks a reader from a table indexed by class id and returns its result, or reports an error and
 * returns (false, null) for ids without a slot.
 */
using System;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	public static partial class EntityStringReaders
	{
		public static (bool ok, IfcBase entity) Read(IfcClassId classId, IfcDatabase db, IfcId ifcId, QGuid qGuid, List<string> data)
		{
			// For example, id 380 selects slot 2, while ids below 378 give a negative index and
			// fail the range check.
			int index = (int)classId - 378;
			if (index >= 0 && index < _ifcEntityReaders.Length)
				return _ifcEntityReaders[index](db, ifcId, qGuid, data);

			Messages.Handle(Messages.Type.Error, $"Ifc4x3Add2.{classId} is not an ENTITY.");
			return (false, null);
		}
	}
}
