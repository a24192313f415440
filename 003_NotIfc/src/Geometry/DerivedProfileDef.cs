/*
 * Wraps a derived profile entity, which refers by id to a parent profile and an operator entity,
 * and can create one in any of three schema versions. The public constructors read an entity,
 * resolve the name and label strings through the entity's database, and replace absent references
 * with IfcId.Null. The protected constructor stores the result and is also open to subclasses.
 * Spawn takes the parent profile and operator as ids, so it creates neither of them. It writes
 * only the new derived entity, plus one string entity for each non-null name or label, into the
 * sub-database for the database's version.
 */
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;
using System;
using System.Linq;
using System.Text;

namespace NotIfc.Geometry
{
    /// <summary>
    /// A DerivedProfileDef profile is defined as the operation between a single profile definition and the parent profile.
    /// </summary>
    public class DerivedProfileDef : ProfileDef
    {
        /// <summary>
        /// IfcId.Null when the read entity lacks the reference. Spawn writes such a value back as a
        /// Null entry, so the null state round-trips.
        /// </summary>
        public readonly IfcId ParentProfile, Operator;
        /// <summary>
        /// Resolved text, or null when the entity has no label.
        /// </summary>
        public readonly String Label;

        /// <inheritdoc/>
        public override ProfileDefId ProfileDefId { get; } = ProfileDefId.DerivedProfileDef;

        /// <summary>
        /// Create a new profile from a 2x3 IFC database entity.
        /// </summary>
        /// <param name="item">An IFC entity.</param>
        public DerivedProfileDef(Ifc2x3.IfcDerivedProfileDef item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
                  item.IfcId,
                  item.ProfileType.Convert(),
                  item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null,
                  item.ParentProfile.HasValue ? item.ParentProfile.Value : IfcId.Null,
                  item.Operator.HasValue ? item.Operator.Value : IfcId.Null,
                  item.Label.HasValue ? item.Database.GetString(item.Label.Value) : null)
        {

        }

        /// <summary>
        /// Create a new profile from a 4 IFC database entity.
        /// </summary>
        /// <param name="item">An IFC entity.</param>
        public DerivedProfileDef(Ifc4.IfcDerivedProfileDef item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
                  item.IfcId,
                  item.ProfileType.Convert(),
                  item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null,
                  item.ParentProfile.HasValue ? item.ParentProfile.Value : IfcId.Null,
                  item.Operator.HasValue ? item.Operator.Value : IfcId.Null,
                  item.Label.HasValue ? item.Database.GetString(item.Label.Value) : null)
        {

        }

        /// <summary>
        /// Create a new profile from a 4x3Add2 IFC database entity.
        /// </summary>
        /// <param name="item">An IFC entity.</param>
        public DerivedProfileDef(Ifc4x3Add2.IfcDerivedProfileDef item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
                  item.IfcId,
                  item.ProfileType.Convert(),
                  item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null,
                  item.ParentProfile.HasValue ? item.ParentProfile.Value : IfcId.Null,
                  item.Operator.HasValue ? item.Operator.Value : IfcId.Null,
                  item.Label.HasValue ? item.Database.GetString(item.Label.Value) : null)
        {

        }

        /// <summary>
        /// Protected so a subclass can pass its own values. The parent profile and operator are
        /// kept as ids only, and the entities they point to are not loaded here.
        /// </summary>
        protected DerivedProfileDef(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcProfileTypeEnum profileType, String profileName, IfcId parentProfile, IfcId operator_, String label)
            : base(version, ifcId, profileType, profileName)
        {
            this.ParentProfile = parentProfile;
            this.Operator = operator_;
            this.Label = label;
        }


        /// <summary>
        /// Create a derived profile in the given database.
        /// </summary>
        /// <param name="db">The target database.</param>
        /// <param name="profileType">The target profile type.</param>
        /// <param name="profileName">The target profile name.</param>
        /// <param name="parentProfile">A parent profile to inherit from.</param>
        /// <param name="operator_">An operation.</param>
        /// <param name="label">A label.</param>
        /// <returns>A new derived profile.</returns>
        public static DerivedProfileDef Spawn(Database db, IfcProfileTypeEnum profileType, String profileName, IfcId parentProfile, IfcId operator_, String label)
        {
            // Dispatches on the database's schema version. Each branch uses its own sub-database,
            // generated entity type, string type and profile-type conversion.
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        // The version is fixed per branch, so the wrapper reports the schema the
                        // entity was actually written to.
                        var version = Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1;
                        var db2x3 = db.Database2x3;

                        // Each optional attribute is tested separately: a null string, or an IfcId
                        // with IsNull set, becomes a Null entry. Name and label are each spawned
                        // as their own string entity before the profile itself. A call with both
                        // strings therefore adds three entities, and a call with neither adds one.
                        var item = Ifc2x3.IfcDerivedProfileDef.Spawn(db2x3,
                            profileType.ConvertTo2x3(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, profileName).IfcId),
                            parentProfile.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, parentProfile),
                            operator_.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, operator_),
                            label == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, label).IfcId));

                        // Only the IfcId comes from the stored entity; the rest echoes the
                        // arguments. For example, a parent passed as IfcId.Null stays IfcId.Null
                        // on the wrapper and is written as a Null entry.
                        return new DerivedProfileDef(version, item.IfcId, profileType, profileName, parentProfile, operator_, label);
                        
                    }

                // Same steps as the 2x3 branch, against the IFC4 sub-database and its string type.
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var version = Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1;
                        var db4 = db.Database4;

                        var item = Ifc4.IfcDerivedProfileDef.Spawn(db4,
                            profileType.ConvertTo4(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, profileName).IfcId),
                            parentProfile.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, parentProfile),
                            operator_.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, operator_),
                            label == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, label).IfcId));

                        return new DerivedProfileDef(version, item.IfcId, profileType, profileName, parentProfile, operator_, label);

                    }

                // Same steps again, against the 4x3Add2 sub-database and its string type.
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var version = Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2;
                        var db4x3add2 = db.Database4x3Add2;

                        var item = Ifc4x3Add2.IfcDerivedProfileDef.Spawn(db4x3add2,
                            profileType.ConvertTo4x3Add2(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3add2, profileName).IfcId),
                            parentProfile.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, parentProfile),
                            operator_.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, operator_),
                            label == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3add2, label).IfcId));

                        return new DerivedProfileDef(version, item.IfcId, profileType, profileName, parentProfile, operator_, label);
                    }

                // Any unlisted version throws with the version name as the message, before any
                // entity is created.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
