/*
 * Gives the constraint lists of the ObjectInfo tables readable names. Each property is a getter
 * that returns one of the class's hex-named members, so several names can read the same list. Each
 * list holds pairs of a metadata string and an IfcVersionTag. Nothing is computed here, and every
 * getter reads its member anew on each call. A change to a member therefore reaches every name
 * that reads it, while pointing one name at another member changes that name alone. Names are
 * listed in alphabetical order, not grouped by the member they read.
 */
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        internal static partial class ObjectDefConstraints
        {
            // Descriptive names the ObjectInfo tables use for the constraint lists: each stands for
            // the list that the other tables pair with the same property sets.
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> AdministrationConstraint => X6e8050bf;
            /// <summary>
            /// BimObject reads the same member as AdministrationConstraint.
            /// ConstraintMaskObjectPerson, ConstructionAdministration, NoChecks,
            /// Pset_BoundedCourseCommon_132213398 and TextWithUnit read it too, seven names in all.
            /// </summary>
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> BimObject => X6e8050bf;
            /// <summary>
            /// CargoCommon and CheckRail each read a member that no other name in this file reads,
            /// so editing either member affects no other name here.
            /// </summary>
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> CargoCommon => Xbce1a21a;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> CheckRail => X72ac52e9;
            /// <summary>
            /// Condition, ConditionConstraint and ConstraintMaskObjectDef read one member.
            /// NameAndPredefinedType_DESOpt_TagOpt, NumericWithDocuments and
            /// Pset_Condition_673550638 read it as well.
            /// </summary>
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> Condition => Xb49a920b;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> ConditionConstraint => Xb49a920b;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> ConstraintMaskObjectDef => Xb49a920b;
            /// <summary>
            /// ConstraintMaskObjectDefPset reads the same member as Draughting, Element,
            /// NumericUserDefined, OccurrenceConstraint, PredefinedType_DES_TAG_OPT and
            /// Pset_BeamTypeCommon_863028290.
            /// </summary>
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> ConstraintMaskObjectDefPset => X3d587489;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> ConstraintMaskObjectPerson => X6e8050bf;
            /// <summary>
            /// ConstraintMaskObjectRisk shares its member with
            /// PredefinedType_PredefinedTypeUserDefined_DES_TAG_OPT,
            /// Pset_BoundedCourseTypeMembrane_1829771917, Risk and RiskConstraint.
            /// </summary>
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> ConstraintMaskObjectRisk => X596486ad;
            /// <summary>
            /// ConstraintMaskObjectType shares its member with Manufacturer,
            /// NameAndTagAndPredefinedTypeOptional_DesOpt, ObjectDocument, Product,
            /// Pset_BoundedCourseTypeMembrane_1796114340 and TypeConstraint.
            /// </summary>
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> ConstraintMaskObjectType => X4eebe940;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> ConstructionAdministration => X6e8050bf;
            /// <summary>
            /// Each of the five controller names reads a member of its own, and so do
            /// CooledBeamActiveConstraint and CurrentInstrumentTransformer.
            /// </summary>
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> ControllerFloating => X1d52b4dc;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> ControllerMultiPosition => X9520312c;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> ControllerProgrammable => Xff87f272;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> ControllerProportional => Xf842b8c6;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> ControllerTwoPosition => Xa8c867db;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> CooledBeamActiveConstraint => X0142e156;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> CurrentInstrumentTransformer => Xa01b1df9;
            /// <summary>
            /// The eleven discrete accessory names, from the column shoe to the tensioning
            /// equipment, read eleven distinct members, none of them shared with another name in
            /// this file.
            /// </summary>
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> DiscreteAccessoryColumnShoe => X86cb1de7;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> DiscreteAccessoryTypeBracket => X6652d37f;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> DiscreteAccessoryTypeCableArranger => X9672f000;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> DiscreteAccessoryTypeInsulator => Xa29d96b5;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> DiscreteAccessoryTypeLock => X7cf36798;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> DiscreteAccessoryTypeRailBrace => X9200e9c9;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> DiscreteAccessoryTypeRailLubrication => Xd551c47b;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> DiscreteAccessoryTypeRailPad => X57bbef73;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> DiscreteAccessoryTypeSlidingChair => Xe7f8f647;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> DiscreteAccessoryTypeSoundAbsorption => Xeff42cca;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> DiscreteAccessoryTypeTensioningEquipment => X1cee64ba;
            /// <summary>
            /// Draughting and Element read the same member as ConstraintMaskObjectDefPset, even
            /// though their names suggest no link.
            /// </summary>
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> Draughting => X3d587489;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> Element => X3d587489;
            /// <summary>
            /// From FastenerRailWeld to MechanicalFastenerTypeRailJoint, every name reads its own
            /// member. The one exception is Manufacturer, which reads the ConstraintMaskObjectType
            /// one.
            /// </summary>
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> FastenerRailWeld => X62be221c;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> FastenerWeld => X2074f0e6;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> FenderCommon => X849c7d22;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> HydraulicActuator => X006321de;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> ImpactProtectionDeviceBumper => X78167bfc;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> Manufacturer => X4eebe940;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> MarineVehicleCommon => X52923815;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> MechanicalFastenerAnchorBolt => Xbdd46c7b;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> MechanicalFastenerBolt => X8e9e53f1;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> MechanicalFastenerCommon => Xef5ebae3;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> MechanicalFastenerOCSFitting => Xd86269cd;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> MechanicalFastenerTypeRailFastening => X25a4b204;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> MechanicalFastenerTypeRailJoint => Xd7d385b4;
            /// <summary>
            /// This name, NameAndTagAndPredefinedTypeOptional_PredefinedTypeDefaultPointMachine and
            /// NamePredefinedTypeUserDefinedAndTag_DesOpt each read their own member. The two names
            /// between them read shared ones.
            /// </summary>
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> NameAndPredefinedTypeUserDefined_DesOpt_TagOpt => X995aa4a6;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> NameAndPredefinedType_DESOpt_TagOpt => Xb49a920b;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> NameAndTagAndPredefinedTypeOptional_DesOpt => X4eebe940;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> NameAndTagAndPredefinedTypeOptional_PredefinedTypeDefaultPointMachine => X8777b2d1;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> NamePredefinedTypeUserDefinedAndTag_DesOpt => X874a2534;
            /// <summary>
            /// Despite its name, NoChecks is only another name for AdministrationConstraint's
            /// member, and whatever that list holds applies here too.
            /// </summary>
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> NoChecks => X6e8050bf;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> NumericUserDefined => X3d587489;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> NumericWithDocuments => Xb49a920b;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> ObjectDocument => X4eebe940;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> OccurrenceConstraint => X3d587489;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> PredefinedType_DES_TAG_OPT => X3d587489;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> PredefinedType_PredefinedTypeUserDefined_DES_TAG_OPT => X596486ad;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> PressureGauge => X1b765549;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> Product => X4eebe940;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> Pset_BeamTypeCommon_863028290 => X3d587489;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> Pset_BoundedCourseCommon_132213398 => X6e8050bf;
            /// <summary>
            /// The two Pset_BoundedCourseTypeMembrane names differ only in their number suffix, yet
            /// they read different members. The suffix, not the Pset name, picks the list.
            /// </summary>
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> Pset_BoundedCourseTypeMembrane_1796114340 => X4eebe940;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> Pset_BoundedCourseTypeMembrane_1829771917 => X596486ad;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> Pset_Condition_673550638 => Xb49a920b;
            /// <summary>
            /// The three covering names read three members of their own.
            /// </summary>
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> Pset_CoveringCeiling_421623524 => X012d344e;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> Pset_CoveringFlooring_723174584 => Xc0962645;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> Pset_CoveringTypeMembrane_539463716 => Xddbc1af4;
            /// <summary>
            /// Rail, CheckRail and StockRail each read a distinct member, so the rail names share
            /// no list.
            /// </summary>
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> Rail => X9025f45c;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> Risk => X596486ad;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> RiskConstraint => X596486ad;
            /// <summary>
            /// SolidStratum and WaterStratum read different members.
            /// </summary>
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> SolidStratum => X5f2b17ad;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> StockRail => Xf410e84d;
            /// <summary>
            /// TextWithDocuments and TextWithUnitLocation each read their own member, but
            /// TextWithUnit reads the AdministrationConstraint one. The three Text names therefore
            /// read three different members.
            /// </summary>
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> TextWithDocuments => X547ead75;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> TextWithUnit => X6e8050bf;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> TextWithUnitLocation => X1a47692c;
            /// <summary>
            /// From Thermometer to WaterStratum, each name reads a member that no other name here
            /// reads. The one exception is TypeConstraint, which reads the ConstraintMaskObjectType
            /// one.
            /// </summary>
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> Thermometer => Xe6271f0f;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> TransportElementElevator => Xd9300379;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> TypeConstraint => X4eebe940;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> VehicleAvailability => Xce7e269e;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> VesselLineCommon => Xd8220cbf;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> VoltageInstrumentTransformer => Xf1349238;
            public static ReadOnlyCollection<(string metadata, IfcVersionTag)> WaterStratum => X422eb387;
        }
    }
}
