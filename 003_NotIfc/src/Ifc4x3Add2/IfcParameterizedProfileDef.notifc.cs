namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Abstract base for profiles that carry an optional local placement on top of the profile type
    /// and name held by the base class.
    /// </summary>
    public abstract class IfcParameterizedProfileDef : global::NotIfc.Ifc4x3Add2.IfcProfileDef
    {
        /// <summary>
        /// Parameterized profiles may have a local placement in the x-y plane. If omitted the local placement is the same
        /// as the position coordinate system defined for the swept area solid.
        /// </summary>
        public readonly global::NotIfc.Entry<global::NotIfc.IfcId> Position;

        protected IfcParameterizedProfileDef(global::NotIfc.Ifc4x3Add2.IfcDatabase database, global::NotIfc.IfcId id, global::NotIfc.Entry<global::NotIfc.Ifc4x3Add2.IfcProfileTypeEnum> profileType_1, global::NotIfc.Entry<global::NotIfc.IfcId> profileName_2, global::NotIfc.Entry<global::NotIfc.IfcId> position_3, uint contentHash)
        : base(database, id, profileType_1, profileName_2, contentHash)
        {
            Position = position_3;
        }

        /// <summary>
        /// Yields the base class references first, then Position only when it holds a value whose
        /// id is not null, so an unset or null placement adds nothing.
        /// </summary>
        public override global::System.Collections.Generic.IEnumerable<global::NotIfc.IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds())
                yield return item;
            if (Position.Data == global::NotIfc.DataEntry.Value)
            {
                var tmp = Position.Value;
                if (!tmp.IsNull)
                    yield return Position.Value;
            }
        }
    }
}
