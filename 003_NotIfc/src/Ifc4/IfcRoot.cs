/*
 * Base for database objects that carry a global id, an owner history, a name and a description.
 * The constructor stores these and hands the id and content hash on to IfcBase.
 */
namespace NotIfc.Ifc4
{
    public abstract class IfcRoot : IfcBase, IRoot
    {
        public readonly Obtevia.QGuid GlobalId;
        public readonly Entry<IfcId> OwnerHistory;
        public readonly Entry<IfcId> Name;
        public readonly Entry<IfcId> Description;

        public Obtevia.QGuid Guid { get => GlobalId; }

		protected IfcRoot(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash) : base(database, id, contentHash)
		{
            GlobalId = globalId_1;
            OwnerHistory = ownerHistory_2;
            Name = name_3;
            Description = description_4;
		}

        /// <summary>
        /// Yields the ids that OwnerHistory, Name and Description point to, skipping entries that
        /// are not set and values equal to the null id. GlobalId is a guid rather than an IfcId, so
        /// it is not yielded.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            IfcId id;
            if (OwnerHistory.Data == DataEntry.Value)
            {
                id = OwnerHistory.Value;
                if (!id.IsNull)
                {
                    yield return OwnerHistory.Value;
                }
            }
            if (Name.Data == DataEntry.Value)
            {
                id = Name.Value;
                if (!id.IsNull)
                {
                    yield return Name.Value;
                }
            }
            if (Description.Data == DataEntry.Value)
            {
                id = Description.Value;
                if (!id.IsNull)
                {
                    yield return Description.Value;
                }
            }
        }
    }
}
