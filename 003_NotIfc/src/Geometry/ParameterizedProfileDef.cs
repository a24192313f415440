/*
 * Abstract base for profile wrappers placed by an optional position reference, adding Position on
 * top of ProfileDef's shared fields. Its constructors only chain from subclasses. Its Spawn throws
 * for every version, so new entities come only from concrete subclasses.
 */
using System;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public abstract class ParameterizedProfileDef : ProfileDef
    {
        /// <summary>
        /// IfcId.Null when the entity has no position. Subclass Spawn methods write a Null entry in
        /// that case instead of a reference.
        /// </summary>
        public readonly IfcId Position;

        public override ProfileDefId ProfileDefId => ProfileDefId.ParameterizedProfileDef;

        /// <summary>
        /// Public, but because the class is abstract these run only as chained base constructors,
        /// mapping an unset name to null and an unset position to IfcId.Null.
        /// </summary>
        public ParameterizedProfileDef(Ifc2x3.IfcParameterizedProfileDef item)
            : this
                (Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
                item.IfcId,
                item.ProfileType.Convert(),
                item.ProfileName.HasValue ?
                    item.Database.GetString(item.ProfileName.Value) : null,
                item.Position.HasValue ? item.Position.Value : IfcId.Null)
        { }

        public ParameterizedProfileDef(Ifc4.IfcParameterizedProfileDef item)
            : this
                (Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
                item.IfcId,
                item.ProfileType.Convert(),
                item.ProfileName.HasValue ?
                    item.Database.GetString(item.ProfileName.Value) : null,
                item.Position.HasValue ? item.Position.Value : IfcId.Null)
        { }

        public ParameterizedProfileDef(Ifc4x3Add2.IfcParameterizedProfileDef item)
            : this
                (Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
                item.IfcId,
                item.ProfileType.Convert(),
                item.ProfileName.HasValue ?
                    item.Database.GetString(item.ProfileName.Value) : null,
                item.Position.HasValue ? item.Position.Value : IfcId.Null)
        { }

        /// <summary>
        /// Protected so that only subclasses chain here. It passes the shared fields to ProfileDef
        /// and adds Position.
        /// </summary>
        protected ParameterizedProfileDef
            (Obtevia.MicroIfc.IfcVersion version,
            IfcId ifcId,
            IfcProfileTypeEnum profileType,
            string? profileName,
            IfcId position)
            : base(version, ifcId, profileType, profileName)
        {
            Position = position;
        }

        /// <summary>
        /// Each known version throws because the schema entity is abstract. Callers must use a
        /// concrete subclass's Spawn, which hides this one through new.
        /// </summary>
        public new static ParameterizedProfileDef Spawn
            (Database db,
            IfcProfileTypeEnum profileType, string? profileName, IfcId position)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    throw new Exception("Ifc2x3Tc1.IfcParameterizedProfileDef is abstract.");

                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    throw new Exception("Ifc4Add2Tc1.IfcParameterizedProfileDef is abstract.");

                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    throw new Exception("Ifc4x3Add2.IfcParameterizedProfileDef is abstract.");

                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
