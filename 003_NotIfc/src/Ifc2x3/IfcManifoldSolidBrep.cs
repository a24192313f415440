using System;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc2x3 {
	/// This entity provides a container for defining topologically closed 3D shapes.<para/>
	/// The IfcManifoldSolidBrep is defined by a closed shell that bounds a connected region of 3 dimensional space.
	/// 
	/// Ifc definition: IfcManifoldSolidBrep
	/// <para>Attributes:</para><list type="number">
	///  <item><term>Outer</term><description>Entry&lt;<see cref="IfcClosedShell"/>&gt;</description></item>
	/// </list>
	public abstract class IfcManifoldSolidBrep : IfcSolidModel {
		/// <summary>
		/// Attribute <b>Outer</b> of type Entry&lt;<see cref="IfcClosedShell"/>&gt;.
		/// </summary>
		public readonly Entry<IfcId> Outer;
		/// <summary>
		/// Constructor.
		///
		/// <para>Attributes:</para><list type="number">
		///  <item><term>outer_1</term><description><see cref="Outer"/>: Entry&lt;<see cref="IfcClosedShell"/>&gt;</description></item>
		/// </list>
		/// </summary>
		protected IfcManifoldSolidBrep(IfcDatabase database, IfcId id, Entry<IfcId> outer_1, uint contentHash) : base(database, id, contentHash) {
			// Outer holds the id of the closed shell; a Null entry or null id is allowed and is
			// then left out of the references.
			Outer = outer_1;
		}
		/// <summary>
		/// This instance must be executed at the end.<para/>
		/// Returns all Entities which are directly referenced by THIS.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// Only set, non-null references are yielded, so an unset Outer adds nothing to
			// dependency walks.
			if (Outer.Data == DataEntry.Value && Outer.Value is IfcId refIfcId0 && !refIfcId0.IsNull) yield return Outer.Value;
		}
	}
}
