/*
 * Declares an abstract master-data segment carrying UnitTableModifications.
 */
using Obtevia.Units;
using Obtevia.MasterData.UnitTable;
using System.Diagnostics.CodeAnalysis;

namespace Obtevia.MasterData.UnitTable {
	public abstract class UnitTableBase : MasterDataSegment<UnitTableModifications> {
	}
}
