using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
	/// <summary>IfcProcess</summary>
	public abstract class IfcProcess : IfcObject, IIfcProcessSelect {
		#region Attributes
		public readonly Entry<IfcId> Identification;
		public readonly Entry<IfcId> LongDescription;
		#endregion Attributes

		#region Constructor
		/// <summary>
		/// Subclasses compute the content hash themselves and pass it in, since only they know
		/// every field, including PredefinedType.
		/// </summary>
		protected IfcProcess(IfcDatabase database, IfcId id
		, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash) {
			Identification = identification_6;
			LongDescription = longDescription_7;
		}
		#endregion Constructor

		#region Export
		/// <summary>Returns the IfcId's of IfcBase objects referenced by this object (not including null referencces)</summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
			foreach (var r in base.ReferencedIfcIds())
				yield return r;
			// Null references and fields whose Data is not Value are skipped, so every id yielded
			// points at a real object.
			if (Identification.Data == DataEntry.Value) { var id = Identification.Value; if (!id.IsNull) { yield return Identification.Value; } }
			if (LongDescription.Data == DataEntry.Value) { var id = LongDescription.Value; if (!id.IsNull) { yield return LongDescription.Value; } }
		}
		#endregion Export

		#region Queries
		/// <summary>Inverse Attribute: The IfcRelSequence feedback Entities referencing the current IfcProcess via the IfcRelSequence.RelatingProcess attribute.</summary>
		public System.Collections.Generic.IEnumerable<IfcRelSequence> IsPredecessorTo => Database.GetAllEntitiesOfType(IfcClassId.IfcRelSequence).Select(x => (IfcRelSequence)x).Where(x => x.RelatingProcess.Data == DataEntry.Value ? x.RelatingProcess.Value == IfcId : false);
		/// <summary>Inverse Attribute: The IfcRelSequence feedback Entities referencing the current IfcProcess via the IfcRelSequence.RelatedProcess attribute.</summary>
		public System.Collections.Generic.IEnumerable<IfcRelSequence> IsSuccessorFrom => Database.GetAllEntitiesOfType(IfcClassId.IfcRelSequence).Select(x => (IfcRelSequence)x).Where(x => x.RelatedProcess.Data == DataEntry.Value ? x.RelatedProcess.Value == IfcId : false);
		/// <summary>Inverse Attribute: The IfcRelAssignsToProcess feedback Entities referencing the current IfcProcess via the IfcRelAssignsToProcess.RelatingProcess attribute.</summary>
		public System.Collections.Generic.IEnumerable<IfcRelAssignsToProcess> OperatesOn => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToProcess).Select(x => (IfcRelAssignsToProcess)x).Where(x => x.RelatingProcess.Data == DataEntry.Value ? x.RelatingProcess.Value == IfcId : false);
		#endregion Queries
	}
}
