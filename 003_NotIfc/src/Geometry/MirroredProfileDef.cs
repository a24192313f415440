/*
 * Reads a stored mirrored profile record from either the 4 or the 4x3 schema into a
 * MirroredProfileDef that does not depend on the version. String ids are turned into text through
 * the record's own database, and absent references become IfcId.Null. The data is held by
 * DerivedProfileDef; this class adds only its kind tag and the conversions.
 */
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;
using Ifc = Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public sealed partial class MirroredProfileDef : DerivedProfileDef
    {
        /// <summary>
        /// Callers can use this tag to tell a mirrored profile apart from other derived profiles.
        /// </summary>
        public override ProfileDefId ProfileDefId => ProfileDefId.MirroredProfileDef;

        /// <summary>
        /// An absent name or label becomes a null string, and an absent parent or operator becomes
        /// IfcId.Null, which matches how Spawn is given missing values.
        /// </summary>
        public MirroredProfileDef(Ifc4.IfcMirroredProfileDef item)
        : this(
            Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, 
            item.IfcId, 
            item.ProfileType.Convert(), 
            item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, 
            item.ParentProfile.HasValue ? item.ParentProfile.Value : IfcId.Null, 
            item.Operator.HasValue ? item.Operator.Value : IfcId.Null, 
            item.Label.HasValue ? item.Database.GetString(item.Label.Value) : null
            ) { }

        public MirroredProfileDef(Ifc4x3Add2.IfcMirroredProfileDef item)
        : this(
            Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
            item.IfcId, 
            item.ProfileType.Convert(), 
            item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, 
            item.ParentProfile.HasValue ? item.ParentProfile.Value : IfcId.Null, 
            item.Operator.HasValue ? item.Operator.Value : IfcId.Null, 
            item.Label.HasValue ? item.Database.GetString(item.Label.Value) : null
            ) { }

        /// <summary>
        /// Both public constructors and Spawn end here, and every value is handed unchanged to
        /// DerivedProfileDef.
        /// </summary>
        private MirroredProfileDef(Obtevia.MicroIfc.IfcVersion ifcVersion, IfcId ifcId, IfcCommon.IfcProfileTypeEnum profileType, string? profileName, IfcId parentProfile, IfcId operator_, string? label)
        : base(ifcVersion, ifcId, profileType, profileName, parentProfile, operator_, label) { }
    }
}
