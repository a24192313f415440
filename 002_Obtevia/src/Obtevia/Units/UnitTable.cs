/*
 * Keeps per-measure-type overrides of a standard unit on top of a fixed metric fallback table, and
 * stores those overrides in a versioned binary format. Every lookup goes through DefaultUnit,
 * which checks the override dictionary first and only then falls back to DefaultMetricUnit; Units
 * and EssentialUnits give the candidate units for a measure type. Overrides change through
 * AssignDefaultUnit and UnregisterDefaultUnit, or in batches through ApplyModification, which
 * records the prior assignments before changing anything and returns them. Serialize writes a
 * version, a count and measure-type/unit pairs, and ReadAndFill reads that same sequence back;
 * Load and StageSave connect this format to ModelDataProvider and IDataStorage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Obtevia.Utils;

namespace Obtevia.Units
{
    /// <summary>
    /// Stores the assignment of a standard value unit to a measure type.
    /// </summary>
    public class UnitTable : MasterData.UnitTable.UnitTableBase, IBinarySerializable, IAsyncBinarySerializable
    {
        /// <summary>
        /// File name for the persisted table; the version error message in ReadAndFill names the
        /// same file.
        /// </summary>
        public const string FILE_NAME = "UnitTable.bin";
        /// <summary>
        /// Serialize writes this as the first two bytes, and ReadAndFill accepts only this value.
        /// Any other value read back raises NotImplementedException, so changing this constant
        /// makes files written with 0 unreadable unless ReadAndFill is taught to handle them.
        /// </summary>
        public const ushort CURRENT_FILE_VERSION = 0;

        /// <summary>
        /// Holds overrides only: a measure type with no entry here resolves to DefaultMetricUnit.
        /// Every lookup and edit in the class goes through this one dictionary, and its entries are
        /// exactly what Serialize writes. So HasOverride, AllUnits' custom part and the file
        /// contents all reflect what is stored here, not what the effective unit happens to be.
        /// </summary>
        private readonly Dictionary<MeasureType, Unit> _unitAssignment = new Dictionary<MeasureType, Unit>();

        /// <summary>
        /// Applies a batch of unit-assignment changes in place and returns a modification that
        /// holds the state those changes replaced. The method awaits nothing, so all changes are
        /// done before the returned task is handed back. The result is built as the inverse of the
        /// input: the earlier assignments of the affected types plus the change set's Invert()
        /// result.
        /// </summary>
        public override async Task<UnitTableModifications> ApplyModification(UnitTableModifications modifications)
        {
            // Holds the assignments as they were before this call. It must be filled before the
            // loops below overwrite or remove entries; otherwise the returned object would capture
            // the new values instead of the old ones.
            var invertedModification = new MutableUnitTable();
            // Copies this table's current state for every type the change set lists as removed or
            // changed. The third argument is passed as false.
            invertedModification.ImportAssignmentFrom(this, modifications.UnitAssignmentModifications.RemovedOrChanged, false);

            // Added or changed: in-place modifications
            foreach (var newMeasureType in modifications.UnitAssignmentModifications.AddedOrChanged)
            {
                // A type listed as added or changed is written only when the incoming data holds
                // an override for it. If it does not, the loop leaves any existing entry for that
                // type untouched rather than removing it.
                if (modifications.ModificationData.HasOverride(newMeasureType))
                {
                    // Takes the unit the incoming data reports for this type and stores it
                    // directly. This skips the equality check in AssignDefaultUnit, so the entry
                    // is written even if it matches the metric fallback.
                    _unitAssignment[newMeasureType] = modifications.ModificationData.DefaultUnit(newMeasureType);
                }
            }

            // Removed: remove the assignment, falling back to the default
            foreach (var removedMeasureType in modifications.UnitAssignmentModifications.Removed)
            {
                // Deleting the entry is enough to fall back: DefaultUnit then resolves through
                // DefaultMetricUnit. Removing a type that has no entry does nothing, since
                // Dictionary.Remove just returns false.
                _unitAssignment.Remove(removedMeasureType);
            }

            // Pairs the assignments captured before the changes with the change set's Invert()
            // result. This keeps the old values of every touched type in the returned object.
            return new UnitTableModifications(invertedModification,
                modifications.UnitAssignmentModifications.Invert());
        }

        /// <summary>
        /// Fixed fallback unit for each measure type, used whenever the table has no override. Each
        /// call builds a new Unit from a named UnitName member. Several types share a fallback:
        /// Pressure and SoundPressure both give Pascal, Numeric and Ratio both give Unitless, and
        /// Volume and SectionModulus both give CubicMeter.
        /// </summary>
        public static Unit DefaultMetricUnit(MeasureType measureType)
        {
            // Every case returns at once, so there is no fall-through. A MeasureType member
            // without a case here throws for any table that has no override for it, because
            // DefaultUnit reaches this method on a miss.
            switch (measureType)
            {
                case MeasureType.AbsorbedDose: return new Unit(UnitName.Gray);
                case MeasureType.Acceleration: return new Unit(UnitName.MeterPerSquareSecond);
                case MeasureType.AmountOfSubstance: return new Unit(UnitName.Mole);
                case MeasureType.Angle: return new Unit(UnitName.Radian);
                case MeasureType.AngularVelocity: return new Unit(UnitName.RadianPerSecond);
                case MeasureType.Area: return new Unit(UnitName.SquareMeter);
                case MeasureType.AreaDensity: return new Unit(UnitName.KilogramPerSquareMeter);
                case MeasureType.Count: return new Unit(UnitName.Number);
                case MeasureType.CountRate: return new Unit(UnitName.ReciprocalSecond);
                // Currency is the one case whose fallback is not a physical unit; its fallback is
                // the EUR unit.
                case MeasureType.Currency: return new Unit(UnitName.EUR);
                case MeasureType.Curvature: return new Unit(UnitName.RadianPerMeter);
                case MeasureType.DoseEquivalent: return new Unit(UnitName.Sievert);
                case MeasureType.DynamicViscosity: return new Unit(UnitName.PascalSecond);
                case MeasureType.ElectricCapacitance: return new Unit(UnitName.Farad);
                case MeasureType.ElectricCharge: return new Unit(UnitName.Coulomb);
                case MeasureType.ElectricConductance: return new Unit(UnitName.Siemens);
                case MeasureType.ElectricCurrent: return new Unit(UnitName.Ampere);
                case MeasureType.ElectricResistance: return new Unit(UnitName.Ohm);
                case MeasureType.ElectricVoltage: return new Unit(UnitName.Volt);
                case MeasureType.Energy: return new Unit(UnitName.Joule);
                case MeasureType.Force: return new Unit(UnitName.Newton);
                case MeasureType.Frequency: return new Unit(UnitName.Hertz);
                case MeasureType.FrictionLoss: return new Unit(UnitName.KilogramPerSquareMeterSquareSecond);
                case MeasureType.HeatFluxDensity: return new Unit(UnitName.WattPerSquareMeter);
                case MeasureType.HeatingValue: return new Unit(UnitName.JoulePerKilogram);
                case MeasureType.Illuminance: return new Unit(UnitName.Lux);
                case MeasureType.Inductance: return new Unit(UnitName.Henry);
                case MeasureType.IonConcentration: return new Unit(UnitName.GramPerLiter);
                case MeasureType.IsothermalMoistureCapacity: return new Unit(UnitName.CubicMeterPerKilogram);
                case MeasureType.KinematicViscosity: return new Unit(UnitName.SquareMeterPerSecond);
                case MeasureType.Length: return new Unit(UnitName.Meter);
                case MeasureType.LinearForce: return new Unit(UnitName.NewtonPerMeter);
                case MeasureType.LinearMoment: return new Unit(UnitName.NewtonMeterPerMeter);
                // LinearStiffness and LinearForce share the NewtonPerMeter fallback, and the Units
                // switch below also gives them identical candidate lists.
                case MeasureType.LinearStiffness: return new Unit(UnitName.NewtonPerMeter);
                case MeasureType.LinearVelocity: return new Unit(UnitName.MeterPerSecond);
                case MeasureType.LuminousEfficacy: return new Unit(UnitName.LumenPerWatt);
                case MeasureType.LuminousFlux: return new Unit(UnitName.Lumen);
                case MeasureType.LuminousIntensity: return new Unit(UnitName.Candela);
                case MeasureType.LuminousIntensityDistribution: return new Unit(UnitName.CandelaPerLumen);
                case MeasureType.MagneticFlux: return new Unit(UnitName.Weber);
                case MeasureType.MagneticFluxDensity: return new Unit(UnitName.Tesla);
                case MeasureType.Mass: return new Unit(UnitName.Kilogram);
                case MeasureType.MassDensity: return new Unit(UnitName.KilogramPerCubicMeter);
                case MeasureType.MassFlowRate: return new Unit(UnitName.KilogramPerSecond);
                case MeasureType.MassPerLength: return new Unit(UnitName.KilogramPerMeter);
                // ModulusOfElasticity, ModulusOfLinearSubgradeReaction, PlanarForce and
                // ShearModulus all fall back to NewtonPerSquareMeter, while Pressure uses Pascal.
                case MeasureType.ModulusOfElasticity: return new Unit(UnitName.NewtonPerSquareMeter);
                case MeasureType.ModulusOfLinearSubgradeReaction: return new Unit(UnitName.NewtonPerSquareMeter);
                case MeasureType.ModulusOfRotationalSubgradeReaction: return new Unit(UnitName.NewtonMeterPerMeterRadian);
                case MeasureType.ModulusOfSubgradeReaction: return new Unit(UnitName.NewtonPerCubicMeter);
                case MeasureType.MoistureDiffusivity: return new Unit(UnitName.CubicMeterPerSecond);
                case MeasureType.MolecularWeight: return new Unit(UnitName.GramPerMole);
                case MeasureType.MomentOfInertia: return new Unit(UnitName.QuarticMeter);
                // Numeric and Ratio share the Unitless fallback, but Units gives them different
                // candidate lists: Ratio's list has five more entries.
                case MeasureType.Numeric: return new Unit(UnitName.Unitless);
                case MeasureType.PH: return new Unit(UnitName.Acidity);
                case MeasureType.PlanarForce: return new Unit(UnitName.NewtonPerSquareMeter);
                case MeasureType.Power: return new Unit(UnitName.Watt);
                case MeasureType.Pressure: return new Unit(UnitName.Pascal);
                case MeasureType.RadioActivity: return new Unit(UnitName.Becquerel);
                case MeasureType.Ratio: return new Unit(UnitName.Unitless);
                case MeasureType.RotationalFrequency: return new Unit(UnitName.CyclePerSecond);
                case MeasureType.RotationalMass: return new Unit(UnitName.KilogramSquareMeter);
                case MeasureType.RotationalStiffness: return new Unit(UnitName.NewtonMeterPerRadian);
                case MeasureType.SectionalAreaIntegral: return new Unit(UnitName.QuinticMeter);
                case MeasureType.SectionModulus: return new Unit(UnitName.CubicMeter);
                case MeasureType.ShearModulus: return new Unit(UnitName.NewtonPerSquareMeter);
                case MeasureType.SolidAngle: return new Unit(UnitName.Steradian);
                case MeasureType.SoundPower: return new Unit(UnitName.Watt);
                case MeasureType.SoundPowerLevel: return new Unit(UnitName.Decibel);
                case MeasureType.SoundPressure: return new Unit(UnitName.Pascal);
                case MeasureType.SoundPressureLevel: return new Unit(UnitName.Decibel);
                case MeasureType.SpecificHeatCapacity: return new Unit(UnitName.JoulePerKilogramKelvin);
                case MeasureType.TemperatureGradient: return new Unit(UnitName.KelvinPerMeter);
                case MeasureType.TemperatureRateOfChange: return new Unit(UnitName.KelvinPerSecond);
                case MeasureType.ThermalAdmittance: return new Unit(UnitName.WattPerSquareMeterKelvin);
                case MeasureType.ThermalConductivity: return new Unit(UnitName.WattPerMeterKelvin);
                case MeasureType.ThermalExpansionCoefficient: return new Unit(UnitName.ReciprocalKelvin);
                case MeasureType.ThermalResistance: return new Unit(UnitName.SquareMeterKelvinPerWatt);
                case MeasureType.ThermalTransmittance: return new Unit(UnitName.WattPerSquareMeterKelvin);
                // Temperature falls back to DegreeCelsius rather than the SI base unit Kelvin,
                // while the gradient, rate and thermal types below use Kelvin-based units.
                case MeasureType.ThermodynamicTemperature: return new Unit(UnitName.DegreeCelsius);
                case MeasureType.Time: return new Unit(UnitName.Second);
                case MeasureType.Torque: return new Unit(UnitName.NewtonMeter);
                case MeasureType.VaporPermeability: return new Unit(UnitName.KilogramPerSquareMeterPascalSecond);
                case MeasureType.Volume: return new Unit(UnitName.CubicMeter);
                case MeasureType.VolumetricFlowRate: return new Unit(UnitName.CubicMeterPerSecond);
                case MeasureType.WarpingConstant: return new Unit(UnitName.SexticMeter);
                case MeasureType.WarpingMoment: return new Unit(UnitName.NewtonSquareMeter);
                // The exception carries both the parameter name and the offending value, so a cast
                // integer that names no member is reported as its number.
                default: throw new ArgumentOutOfRangeException(nameof(measureType), measureType, null);
            }
        }

        /// <summary>
        /// Returns the selectable units for a measure type as a new array on each call, so callers
        /// may change the result without affecting later calls. Entries are built by casting raw
        /// integers to UnitName rather than by member name. These lists therefore depend on the
        /// enum's numeric values staying fixed: renumbering UnitName would change what each list
        /// contains without a compile error. EssentialUnits filters these lists by trait.
        /// </summary>
        public static Unit[] Units(MeasureType measureType)
        {
            // As in DefaultMetricUnit, an unlisted MeasureType reaches the default branch and
            // throws ArgumentOutOfRangeException. The two switches need to stay in step when
            // measure types are added.
            switch (measureType)
            {
                // List lengths range from a single entry to dozens. The order within each array is
                // kept as written, and EssentialUnits preserves it when filtering.
                case MeasureType.AbsorbedDose: return
                    new[]
                    {
                        new Unit((UnitName)423), new Unit((UnitName)808), new Unit((UnitName)910), new Unit((UnitName)958), new Unit((UnitName)1256)
                    };
                case MeasureType.Acceleration: return
                    new[]
                    {
                        new Unit((UnitName)122), new Unit((UnitName)355), new Unit((UnitName)369), new Unit((UnitName)422), new Unit((UnitName)469), new Unit((UnitName)645), new Unit((UnitName)683), new Unit((UnitName)778), new Unit((UnitName)807), new Unit((UnitName)909)
                    };
                case MeasureType.AmountOfSubstance: return
                    new[]
                    {
                        new Unit((UnitName)126), new Unit((UnitName)338), new Unit((UnitName)470), new Unit((UnitName)621), new Unit((UnitName)823), new Unit((UnitName)940), new Unit((UnitName)981), new Unit((UnitName)1028), new Unit((UnitName)1168), new Unit((UnitName)1224)
                    };
                case MeasureType.Angle: return
                    new[]
                    {
                        new Unit((UnitName)29), new Unit((UnitName)139), new Unit((UnitName)229), new Unit((UnitName)259), new Unit((UnitName)390), new Unit((UnitName)391), new Unit((UnitName)843), new Unit((UnitName)856), new Unit((UnitName)869), new Unit((UnitName)959), new Unit((UnitName)980), new Unit((UnitName)1257), new Unit((UnitName)1328)
                    };
                case MeasureType.AngularVelocity: return
                    new[]
                    {
                        new Unit((UnitName)279), new Unit((UnitName)281), new Unit((UnitName)282), new Unit((UnitName)1258), new Unit((UnitName)1260), new Unit((UnitName)1261), new Unit((UnitName)1329), new Unit((UnitName)1330), new Unit((UnitName)1331)
                    };
                case MeasureType.Area: return
                    new[]
                    {
                        new Unit((UnitName)10), new Unit((UnitName)30), new Unit((UnitName)46), new Unit((UnitName)136), new Unit((UnitName)244), new Unit((UnitName)428), new Unit((UnitName)1185), new Unit((UnitName)1370), new Unit((UnitName)1378), new Unit((UnitName)1381), new Unit((UnitName)1393), new Unit((UnitName)1399), new Unit((UnitName)1429), new Unit((UnitName)1431), new Unit((UnitName)1432), new Unit((UnitName)1435), new Unit((UnitName)1440)
                    };
                case MeasureType.AreaDensity: return
                    new[]
                    {
                        new Unit((UnitName)418), new Unit((UnitName)420), new Unit((UnitName)458), new Unit((UnitName)459), new Unit((UnitName)576), new Unit((UnitName)592), new Unit((UnitName)593), new Unit((UnitName)594), new Unit((UnitName)595), new Unit((UnitName)727), new Unit((UnitName)804), new Unit((UnitName)896), new Unit((UnitName)904), new Unit((UnitName)905), new Unit((UnitName)1018), new Unit((UnitName)1221), new Unit((UnitName)1239), new Unit((UnitName)1368), new Unit((UnitName)1481)
                    };
                // Count offers exactly two entries, and Numeric below returns the same two values.
                case MeasureType.Count: return
                    new[]
                    {
                        new Unit((UnitName)1084), new Unit((UnitName)1624)
                    };
                case MeasureType.CountRate: return
                    new[]
                    {
                        new Unit((UnitName)156), new Unit((UnitName)380), new Unit((UnitName)444), new Unit((UnitName)606), new Unit((UnitName)728), new Unit((UnitName)1090), new Unit((UnitName)1101), new Unit((UnitName)1145), new Unit((UnitName)1146), new Unit((UnitName)1148), new Unit((UnitName)1275), new Unit((UnitName)1280), new Unit((UnitName)1298), new Unit((UnitName)1299), new Unit((UnitName)1301), new Unit((UnitName)1307), new Unit((UnitName)1322), new Unit((UnitName)1323), new Unit((UnitName)1459)
                    };
                case MeasureType.Currency: return
                    new[]
                    {
                        new Unit((UnitName)40), new Unit((UnitName)96), new Unit((UnitName)135), new Unit((UnitName)137), new Unit((UnitName)290), new Unit((UnitName)315), new Unit((UnitName)371), new Unit((UnitName)504), new Unit((UnitName)1083), new Unit((UnitName)1335), new Unit((UnitName)1340), new Unit((UnitName)1530)
                    };
                case MeasureType.Curvature: return
                    new[]
                    {
                        new Unit((UnitName)280), new Unit((UnitName)1259)
                    };
                case MeasureType.DoseEquivalent: return
                    new[]
                    {
                        new Unit((UnitName)848), new Unit((UnitName)966), new Unit((UnitName)1327), new Unit((UnitName)1359)
                    };
                case MeasureType.DynamicViscosity: return
                    new[]
                    {
                        new Unit((UnitName)131), new Unit((UnitName)584), new Unit((UnitName)585), new Unit((UnitName)842), new Unit((UnitName)956), new Unit((UnitName)1138), new Unit((UnitName)1198), new Unit((UnitName)1216), new Unit((UnitName)1217), new Unit((UnitName)1232), new Unit((UnitName)1233), new Unit((UnitName)1364)
                    };
                case MeasureType.ElectricCapacitance: return
                    new[]
                    {
                        new Unit((UnitName)37), new Unit((UnitName)326), new Unit((UnitName)792), new Unit((UnitName)887), new Unit((UnitName)1007), new Unit((UnitName)1158)
                    };
                case MeasureType.ElectricCharge: return
                    new[]
                    {
                        new Unit((UnitName)4), new Unit((UnitName)13), new Unit((UnitName)25), new Unit((UnitName)36), new Unit((UnitName)113), new Unit((UnitName)142), new Unit((UnitName)234), new Unit((UnitName)248), new Unit((UnitName)305), new Unit((UnitName)323), new Unit((UnitName)327), new Unit((UnitName)331), new Unit((UnitName)366), new Unit((UnitName)377), new Unit((UnitName)430), new Unit((UnitName)527), new Unit((UnitName)550), new Unit((UnitName)719), new Unit((UnitName)788), new Unit((UnitName)865), new Unit((UnitName)880), new Unit((UnitName)1006), new Unit((UnitName)1150), new Unit((UnitName)1157), new Unit((UnitName)1186), new Unit((UnitName)1442), new Unit((UnitName)1458), new Unit((UnitName)1620), new Unit((UnitName)1621), new Unit((UnitName)1622), new Unit((UnitName)1623)
                    };
                case MeasureType.ElectricConductance: return
                    new[]
                    {
                        new Unit((UnitName)256), new Unit((UnitName)654), new Unit((UnitName)753), new Unit((UnitName)781), new Unit((UnitName)822), new Unit((UnitName)845), new Unit((UnitName)963), new Unit((UnitName)1040), new Unit((UnitName)1180), new Unit((UnitName)1355)
                    };
                case MeasureType.ElectricCurrent: return
                    new[]
                    {
                        new Unit((UnitName)1), new Unit((UnitName)12), new Unit((UnitName)57), new Unit((UnitName)526), new Unit((UnitName)713), new Unit((UnitName)782), new Unit((UnitName)864), new Unit((UnitName)1003), new Unit((UnitName)1155)
                    };
                case MeasureType.ElectricResistance: return
                    new[]
                    {
                        new Unit((UnitName)385), new Unit((UnitName)639), new Unit((UnitName)745), new Unit((UnitName)840), new Unit((UnitName)953), new Unit((UnitName)1105), new Unit((UnitName)1461)
                    };
                case MeasureType.ElectricVoltage: return
                    new[]
                    {
                        new Unit((UnitName)6), new Unit((UnitName)658), new Unit((UnitName)756), new Unit((UnitName)852), new Unit((UnitName)969), new Unit((UnitName)1195), new Unit((UnitName)1445), new Unit((UnitName)1564)
                    };
                case MeasureType.Energy: return
                    new[]
                    {
                        new Unit((UnitName)38), new Unit((UnitName)62), new Unit((UnitName)97), new Unit((UnitName)299), new Unit((UnitName)306), new Unit((UnitName)324), new Unit((UnitName)335), new Unit((UnitName)356), new Unit((UnitName)357), new Unit((UnitName)379), new Unit((UnitName)382), new Unit((UnitName)388), new Unit((UnitName)427), new Unit((UnitName)475), new Unit((UnitName)534), new Unit((UnitName)539), new Unit((UnitName)554), new Unit((UnitName)608), new Unit((UnitName)660), new Unit((UnitName)662), new Unit((UnitName)665), new Unit((UnitName)722), new Unit((UnitName)732), new Unit((UnitName)755), new Unit((UnitName)758), new Unit((UnitName)760), new Unit((UnitName)763), new Unit((UnitName)815), new Unit((UnitName)915), new Unit((UnitName)1151), new Unit((UnitName)1187), new Unit((UnitName)1249), new Unit((UnitName)1460), new Unit((UnitName)1463), new Unit((UnitName)1468), new Unit((UnitName)1469), new Unit((UnitName)1472), new Unit((UnitName)1487), new Unit((UnitName)1566), new Unit((UnitName)1570), new Unit((UnitName)1582), new Unit((UnitName)1608)
                    };
                case MeasureType.Force: return
                    new[]
                    {
                        new Unit((UnitName)129), new Unit((UnitName)253), new Unit((UnitName)292), new Unit((UnitName)398), new Unit((UnitName)460), new Unit((UnitName)559), new Unit((UnitName)627), new Unit((UnitName)646), new Unit((UnitName)647), new Unit((UnitName)670), new Unit((UnitName)740), new Unit((UnitName)751), new Unit((UnitName)838), new Unit((UnitName)950), new Unit((UnitName)1050), new Unit((UnitName)1188), new Unit((UnitName)1200), new Unit((UnitName)1204), new Unit((UnitName)1562)
                    };
                // Frequency returns the same nineteen values, in the same order, as CountRate
                // above, but as a separate array.
                case MeasureType.Frequency: return
                    new[]
                    {
                        new Unit((UnitName)156), new Unit((UnitName)380), new Unit((UnitName)444), new Unit((UnitName)606), new Unit((UnitName)728), new Unit((UnitName)1090), new Unit((UnitName)1101), new Unit((UnitName)1145), new Unit((UnitName)1146), new Unit((UnitName)1148), new Unit((UnitName)1275), new Unit((UnitName)1280), new Unit((UnitName)1298), new Unit((UnitName)1299), new Unit((UnitName)1301), new Unit((UnitName)1307), new Unit((UnitName)1322), new Unit((UnitName)1323), new Unit((UnitName)1459)
                    };
                case MeasureType.FrictionLoss: return
                    new[]
                    {
                        new Unit((UnitName)598)
                    };
                case MeasureType.HeatFluxDensity: return
                    new[]
                    {
                        new Unit((UnitName)77), new Unit((UnitName)89), new Unit((UnitName)312), new Unit((UnitName)361), new Unit((UnitName)501), new Unit((UnitName)548), new Unit((UnitName)549), new Unit((UnitName)855), new Unit((UnitName)975), new Unit((UnitName)1184), new Unit((UnitName)1595), new Unit((UnitName)1596), new Unit((UnitName)1597), new Unit((UnitName)1598)
                    };
                case MeasureType.HeatingValue: return
                    new[]
                    {
                        new Unit((UnitName)83), new Unit((UnitName)99), new Unit((UnitName)309), new Unit((UnitName)479), new Unit((UnitName)484), new Unit((UnitName)541), new Unit((UnitName)610), new Unit((UnitName)649), new Unit((UnitName)736), new Unit((UnitName)916), new Unit((UnitName)1056)
                    };
                case MeasureType.Illuminance: return
                    new[]
                    {
                        new Unit((UnitName)708), new Unit((UnitName)1152)
                    };
                case MeasureType.Inductance: return
                    new[]
                    {
                        new Unit((UnitName)440), new Unit((UnitName)809), new Unit((UnitName)911), new Unit((UnitName)1021), new Unit((UnitName)1165)
                    };
                case MeasureType.IonConcentration: return
                    new[]
                    {
                        new Unit((UnitName)334), new Unit((UnitName)393), new Unit((UnitName)395), new Unit((UnitName)396), new Unit((UnitName)401), new Unit((UnitName)402), new Unit((UnitName)403), new Unit((UnitName)405), new Unit((UnitName)411), new Unit((UnitName)413), new Unit((UnitName)456), new Unit((UnitName)457), new Unit((UnitName)569), new Unit((UnitName)570), new Unit((UnitName)571), new Unit((UnitName)582), new Unit((UnitName)701), new Unit((UnitName)702), new Unit((UnitName)726), new Unit((UnitName)796), new Unit((UnitName)798), new Unit((UnitName)801), new Unit((UnitName)803), new Unit((UnitName)889), new Unit((UnitName)894), new Unit((UnitName)899), new Unit((UnitName)901), new Unit((UnitName)1010), new Unit((UnitName)1012), new Unit((UnitName)1014), new Unit((UnitName)1015), new Unit((UnitName)1016), new Unit((UnitName)1111), new Unit((UnitName)1116), new Unit((UnitName)1117), new Unit((UnitName)1163), new Unit((UnitName)1164), new Unit((UnitName)1226), new Unit((UnitName)1227), new Unit((UnitName)1228), new Unit((UnitName)1229), new Unit((UnitName)1234), new Unit((UnitName)1240), new Unit((UnitName)1241), new Unit((UnitName)1351), new Unit((UnitName)1353), new Unit((UnitName)1361), new Unit((UnitName)1479)
                    };
                case MeasureType.IsothermalMoistureCapacity: return
                    new[]
                    {
                        new Unit((UnitName)296), new Unit((UnitName)404), new Unit((UnitName)408), new Unit((UnitName)415), new Unit((UnitName)417), new Unit((UnitName)574), new Unit((UnitName)577), new Unit((UnitName)588), new Unit((UnitName)590), new Unit((UnitName)600), new Unit((UnitName)657), new Unit((UnitName)703), new Unit((UnitName)893), new Unit((UnitName)897), new Unit((UnitName)902), new Unit((UnitName)903), new Unit((UnitName)1112), new Unit((UnitName)1113), new Unit((UnitName)1114), new Unit((UnitName)1115), new Unit((UnitName)1230), new Unit((UnitName)1235), new Unit((UnitName)1237), new Unit((UnitName)1238), new Unit((UnitName)1352), new Unit((UnitName)1354), new Unit((UnitName)1362), new Unit((UnitName)1365), new Unit((UnitName)1366), new Unit((UnitName)1367), new Unit((UnitName)1480), new Unit((UnitName)1483), new Unit((UnitName)1484), new Unit((UnitName)1485), new Unit((UnitName)1486), new Unit((UnitName)1563)
                    };
                case MeasureType.KinematicViscosity: return
                    new[]
                    {
                        new Unit((UnitName)133), new Unit((UnitName)1376), new Unit((UnitName)1387), new Unit((UnitName)1390), new Unit((UnitName)1395), new Unit((UnitName)1410), new Unit((UnitName)1419), new Unit((UnitName)1434), new Unit((UnitName)1451)
                    };
                case MeasureType.Length: return
                    new[]
                    {
                        new Unit((UnitName)28), new Unit((UnitName)32), new Unit((UnitName)86), new Unit((UnitName)116), new Unit((UnitName)134), new Unit((UnitName)237), new Unit((UnitName)252), new Unit((UnitName)330), new Unit((UnitName)337), new Unit((UnitName)341), new Unit((UnitName)343), new Unit((UnitName)367), new Unit((UnitName)368), new Unit((UnitName)433), new Unit((UnitName)462), new Unit((UnitName)616), new Unit((UnitName)685), new Unit((UnitName)765), new Unit((UnitName)813), new Unit((UnitName)818), new Unit((UnitName)857), new Unit((UnitName)862), new Unit((UnitName)863), new Unit((UnitName)914), new Unit((UnitName)930), new Unit((UnitName)1024), new Unit((UnitName)1047), new Unit((UnitName)1119), new Unit((UnitName)1154), new Unit((UnitName)1167), new Unit((UnitName)1189), new Unit((UnitName)1197), new Unit((UnitName)1333), new Unit((UnitName)1560), new Unit((UnitName)1617)
                    };
                case MeasureType.LinearForce: return
                    new[]
                    {
                        new Unit((UnitName)294), new Unit((UnitName)562), new Unit((UnitName)650), new Unit((UnitName)952), new Unit((UnitName)1060), new Unit((UnitName)1066), new Unit((UnitName)1070), new Unit((UnitName)1071), new Unit((UnitName)1209), new Unit((UnitName)1210)
                    };
                case MeasureType.LinearMoment: return
                    new[]
                    {
                        new Unit((UnitName)1057)
                    };
                // LinearStiffness repeats LinearForce's ten values, matching their shared
                // NewtonPerMeter fallback.
                case MeasureType.LinearStiffness: return
                    new[]
                    {
                        new Unit((UnitName)294), new Unit((UnitName)562), new Unit((UnitName)650), new Unit((UnitName)952), new Unit((UnitName)1060), new Unit((UnitName)1066), new Unit((UnitName)1070), new Unit((UnitName)1071), new Unit((UnitName)1209), new Unit((UnitName)1210)
                    };
                case MeasureType.LinearVelocity: return
                    new[]
                    {
                        new Unit((UnitName)118), new Unit((UnitName)121), new Unit((UnitName)124), new Unit((UnitName)125), new Unit((UnitName)349), new Unit((UnitName)351), new Unit((UnitName)353), new Unit((UnitName)354), new Unit((UnitName)381), new Unit((UnitName)467), new Unit((UnitName)468), new Unit((UnitName)617), new Unit((UnitName)618), new Unit((UnitName)620), new Unit((UnitName)682), new Unit((UnitName)773), new Unit((UnitName)776), new Unit((UnitName)777), new Unit((UnitName)779), new Unit((UnitName)858), new Unit((UnitName)859), new Unit((UnitName)860), new Unit((UnitName)934), new Unit((UnitName)936), new Unit((UnitName)937), new Unit((UnitName)938), new Unit((UnitName)939), new Unit((UnitName)1048), new Unit((UnitName)1049)
                    };
                case MeasureType.LuminousEfficacy: return
                    new[]
                    {
                        new Unit((UnitName)705)
                    };
                case MeasureType.LuminousFlux: return
                    new[]
                    {
                        new Unit((UnitName)704)
                    };
                case MeasureType.LuminousIntensity: return
                    new[]
                    {
                        new Unit((UnitName)106)
                    };
                case MeasureType.LuminousIntensityDistribution: return
                    new[]
                    {
                        new Unit((UnitName)107)
                    };
                case MeasureType.MagneticFlux: return
                    new[]
                    {
                        new Unit((UnitName)8), new Unit((UnitName)648), new Unit((UnitName)667), new Unit((UnitName)710), new Unit((UnitName)978), new Unit((UnitName)1053), new Unit((UnitName)1612)
                    };
                case MeasureType.MagneticFluxDensity: return
                    new[]
                    {
                        new Unit((UnitName)370), new Unit((UnitName)556), new Unit((UnitName)850), new Unit((UnitName)967), new Unit((UnitName)1043), new Unit((UnitName)1464)
                    };
                case MeasureType.Mass: return
                    new[]
                    {
                        new Unit((UnitName)31), new Unit((UnitName)35), new Unit((UnitName)111), new Unit((UnitName)114), new Unit((UnitName)235), new Unit((UnitName)249), new Unit((UnitName)258), new Unit((UnitName)298), new Unit((UnitName)332), new Unit((UnitName)392), new Unit((UnitName)397), new Unit((UnitName)431), new Unit((UnitName)557), new Unit((UnitName)656), new Unit((UnitName)699), new Unit((UnitName)700), new Unit((UnitName)707), new Unit((UnitName)725), new Unit((UnitName)795), new Unit((UnitName)888), new Unit((UnitName)1009), new Unit((UnitName)1110), new Unit((UnitName)1118), new Unit((UnitName)1143), new Unit((UnitName)1160), new Unit((UnitName)1190), new Unit((UnitName)1218), new Unit((UnitName)1242), new Unit((UnitName)1349), new Unit((UnitName)1350), new Unit((UnitName)1360), new Unit((UnitName)1369), new Unit((UnitName)1478), new Unit((UnitName)1492), new Unit((UnitName)1518), new Unit((UnitName)1523), new Unit((UnitName)1524), new Unit((UnitName)1525), new Unit((UnitName)1531), new Unit((UnitName)1561)
                    };
                case MeasureType.MassDensity: return
                    new[]
                    {
                        new Unit((UnitName)334), new Unit((UnitName)393), new Unit((UnitName)395), new Unit((UnitName)396), new Unit((UnitName)401), new Unit((UnitName)402), new Unit((UnitName)403), new Unit((UnitName)405), new Unit((UnitName)411), new Unit((UnitName)413), new Unit((UnitName)456), new Unit((UnitName)457), new Unit((UnitName)569), new Unit((UnitName)570), new Unit((UnitName)571), new Unit((UnitName)582), new Unit((UnitName)701), new Unit((UnitName)702), new Unit((UnitName)726), new Unit((UnitName)796), new Unit((UnitName)798), new Unit((UnitName)801), new Unit((UnitName)803), new Unit((UnitName)889), new Unit((UnitName)894), new Unit((UnitName)899), new Unit((UnitName)901), new Unit((UnitName)1010), new Unit((UnitName)1012), new Unit((UnitName)1014), new Unit((UnitName)1015), new Unit((UnitName)1016), new Unit((UnitName)1111), new Unit((UnitName)1116), new Unit((UnitName)1117), new Unit((UnitName)1163), new Unit((UnitName)1164), new Unit((UnitName)1226), new Unit((UnitName)1227), new Unit((UnitName)1228), new Unit((UnitName)1229), new Unit((UnitName)1234), new Unit((UnitName)1240), new Unit((UnitName)1241), new Unit((UnitName)1351), new Unit((UnitName)1353), new Unit((UnitName)1361), new Unit((UnitName)1479)
                    };
                case MeasureType.MassFlowRate: return
                    new[]
                    {
                        new Unit((UnitName)296), new Unit((UnitName)404), new Unit((UnitName)408), new Unit((UnitName)415), new Unit((UnitName)417), new Unit((UnitName)574), new Unit((UnitName)577), new Unit((UnitName)588), new Unit((UnitName)590), new Unit((UnitName)600), new Unit((UnitName)657), new Unit((UnitName)703), new Unit((UnitName)893), new Unit((UnitName)897), new Unit((UnitName)902), new Unit((UnitName)903), new Unit((UnitName)1112), new Unit((UnitName)1113), new Unit((UnitName)1114), new Unit((UnitName)1115), new Unit((UnitName)1230), new Unit((UnitName)1235), new Unit((UnitName)1237), new Unit((UnitName)1238), new Unit((UnitName)1352), new Unit((UnitName)1354), new Unit((UnitName)1362), new Unit((UnitName)1365), new Unit((UnitName)1366), new Unit((UnitName)1367), new Unit((UnitName)1480), new Unit((UnitName)1483), new Unit((UnitName)1484), new Unit((UnitName)1485), new Unit((UnitName)1486), new Unit((UnitName)1563)
                    };
                case MeasureType.MassPerLength: return
                    new[]
                    {
                        new Unit((UnitName)288), new Unit((UnitName)410), new Unit((UnitName)412), new Unit((UnitName)414), new Unit((UnitName)583), new Unit((UnitName)587), new Unit((UnitName)900), new Unit((UnitName)1231), new Unit((UnitName)1236), new Unit((UnitName)1363), new Unit((UnitName)1467)
                    };
                case MeasureType.ModulusOfElasticity: return
                    new[]
                    {
                        new Unit((UnitName)243), new Unit((UnitName)386), new Unit((UnitName)434), new Unit((UnitName)640), new Unit((UnitName)651), new Unit((UnitName)681), new Unit((UnitName)746), new Unit((UnitName)752), new Unit((UnitName)841), new Unit((UnitName)955), new Unit((UnitName)1126), new Unit((UnitName)1177), new Unit((UnitName)1213), new Unit((UnitName)1243)
                    };
                case MeasureType.ModulusOfLinearSubgradeReaction: return
                    new[]
                    {
                        new Unit((UnitName)1074)
                    };
                case MeasureType.ModulusOfRotationalSubgradeReaction: return
                    new[]
                    {
                        new Unit((UnitName)630), new Unit((UnitName)1055), new Unit((UnitName)1058)
                    };
                case MeasureType.ModulusOfSubgradeReaction: return
                    new[]
                    {
                        new Unit((UnitName)1068)
                    };
                case MeasureType.MoistureDiffusivity: return
                    new[]
                    {
                        new Unit((UnitName)161), new Unit((UnitName)162), new Unit((UnitName)164), new Unit((UnitName)167), new Unit((UnitName)173), new Unit((UnitName)174), new Unit((UnitName)175), new Unit((UnitName)177), new Unit((UnitName)179), new Unit((UnitName)181), new Unit((UnitName)183), new Unit((UnitName)189), new Unit((UnitName)191), new Unit((UnitName)192), new Unit((UnitName)193), new Unit((UnitName)198), new Unit((UnitName)200), new Unit((UnitName)207), new Unit((UnitName)210), new Unit((UnitName)223), new Unit((UnitName)225), new Unit((UnitName)226), new Unit((UnitName)227), new Unit((UnitName)615), new Unit((UnitName)687), new Unit((UnitName)688), new Unit((UnitName)692), new Unit((UnitName)694), new Unit((UnitName)919), new Unit((UnitName)921), new Unit((UnitName)925), new Unit((UnitName)926), new Unit((UnitName)1493), new Unit((UnitName)1494), new Unit((UnitName)1495), new Unit((UnitName)1496), new Unit((UnitName)1498), new Unit((UnitName)1499), new Unit((UnitName)1500), new Unit((UnitName)1501), new Unit((UnitName)1503), new Unit((UnitName)1504), new Unit((UnitName)1505), new Unit((UnitName)1506), new Unit((UnitName)1508), new Unit((UnitName)1509), new Unit((UnitName)1510), new Unit((UnitName)1511), new Unit((UnitName)1513), new Unit((UnitName)1514), new Unit((UnitName)1515), new Unit((UnitName)1516), new Unit((UnitName)1519), new Unit((UnitName)1520), new Unit((UnitName)1521), new Unit((UnitName)1522), new Unit((UnitName)1527), new Unit((UnitName)1528), new Unit((UnitName)1532), new Unit((UnitName)1533), new Unit((UnitName)1534), new Unit((UnitName)1535), new Unit((UnitName)1537), new Unit((UnitName)1538), new Unit((UnitName)1539), new Unit((UnitName)1540), new Unit((UnitName)1542), new Unit((UnitName)1543), new Unit((UnitName)1544), new Unit((UnitName)1545), new Unit((UnitName)1547), new Unit((UnitName)1548), new Unit((UnitName)1550), new Unit((UnitName)1551), new Unit((UnitName)1552), new Unit((UnitName)1553), new Unit((UnitName)1555), new Unit((UnitName)1556), new Unit((UnitName)1557), new Unit((UnitName)1558)
                    };
                case MeasureType.MolecularWeight: return
                    new[]
                    {
                        new Unit((UnitName)416), new Unit((UnitName)581), new Unit((UnitName)589)
                    };
                case MeasureType.MomentOfInertia: return
                    new[]
                    {
                        new Unit((UnitName)601), new Unit((UnitName)602), new Unit((UnitName)604), new Unit((UnitName)1222), new Unit((UnitName)1223)
                    };
                // Numeric returns the same two values as Count.
                case MeasureType.Numeric: return
                    new[]
                    {
                        new Unit((UnitName)1084), new Unit((UnitName)1624)
                    };
                case MeasureType.PH: return
                    new[]
                    {
                        new Unit((UnitName)9)
                    };
                case MeasureType.PlanarForce: return
                    new[]
                    {
                        new Unit((UnitName)33), new Unit((UnitName)42), new Unit((UnitName)43), new Unit((UnitName)49), new Unit((UnitName)112), new Unit((UnitName)117), new Unit((UnitName)140), new Unit((UnitName)243), new Unit((UnitName)245), new Unit((UnitName)295), new Unit((UnitName)346), new Unit((UnitName)347), new Unit((UnitName)386), new Unit((UnitName)399), new Unit((UnitName)429), new Unit((UnitName)434), new Unit((UnitName)463), new Unit((UnitName)464), new Unit((UnitName)530), new Unit((UnitName)564), new Unit((UnitName)565), new Unit((UnitName)566), new Unit((UnitName)586), new Unit((UnitName)640), new Unit((UnitName)641), new Unit((UnitName)651), new Unit((UnitName)681), new Unit((UnitName)715), new Unit((UnitName)746), new Unit((UnitName)752), new Unit((UnitName)783), new Unit((UnitName)784), new Unit((UnitName)841), new Unit((UnitName)851), new Unit((UnitName)870), new Unit((UnitName)931), new Unit((UnitName)932), new Unit((UnitName)955), new Unit((UnitName)968), new Unit((UnitName)1073), new Unit((UnitName)1074), new Unit((UnitName)1075), new Unit((UnitName)1126), new Unit((UnitName)1177), new Unit((UnitName)1192), new Unit((UnitName)1201), new Unit((UnitName)1212), new Unit((UnitName)1213), new Unit((UnitName)1243), new Unit((UnitName)1456), new Unit((UnitName)1490)
                    };
                case MeasureType.Power: return
                    new[]
                    {
                        new Unit((UnitName)44), new Unit((UnitName)45), new Unit((UnitName)61), new Unit((UnitName)73), new Unit((UnitName)87), new Unit((UnitName)311), new Unit((UnitName)358), new Unit((UnitName)359), new Unit((UnitName)360), new Unit((UnitName)383), new Unit((UnitName)387), new Unit((UnitName)435), new Unit((UnitName)436), new Unit((UnitName)449), new Unit((UnitName)450), new Unit((UnitName)451), new Unit((UnitName)452), new Unit((UnitName)482), new Unit((UnitName)493), new Unit((UnitName)535), new Unit((UnitName)543), new Unit((UnitName)546), new Unit((UnitName)664), new Unit((UnitName)717), new Unit((UnitName)734), new Unit((UnitName)737), new Unit((UnitName)747), new Unit((UnitName)748), new Unit((UnitName)762), new Unit((UnitName)854), new Unit((UnitName)871), new Unit((UnitName)872), new Unit((UnitName)972), new Unit((UnitName)1044), new Unit((UnitName)1127), new Unit((UnitName)1128), new Unit((UnitName)1182), new Unit((UnitName)1191), new Unit((UnitName)1244), new Unit((UnitName)1245), new Unit((UnitName)1246), new Unit((UnitName)1247), new Unit((UnitName)1462), new Unit((UnitName)1470), new Unit((UnitName)1488), new Unit((UnitName)1581)
                    };
                // Pressure returns exactly the list PlanarForce has above, and SoundPressure below
                // repeats it a third time.
                case MeasureType.Pressure: return
                    new[]
                    {
                        new Unit((UnitName)33), new Unit((UnitName)42), new Unit((UnitName)43), new Unit((UnitName)49), new Unit((UnitName)112), new Unit((UnitName)117), new Unit((UnitName)140), new Unit((UnitName)243), new Unit((UnitName)245), new Unit((UnitName)295), new Unit((UnitName)346), new Unit((UnitName)347), new Unit((UnitName)386), new Unit((UnitName)399), new Unit((UnitName)429), new Unit((UnitName)434), new Unit((UnitName)463), new Unit((UnitName)464), new Unit((UnitName)530), new Unit((UnitName)564), new Unit((UnitName)565), new Unit((UnitName)566), new Unit((UnitName)586), new Unit((UnitName)640), new Unit((UnitName)641), new Unit((UnitName)651), new Unit((UnitName)681), new Unit((UnitName)715), new Unit((UnitName)746), new Unit((UnitName)752), new Unit((UnitName)783), new Unit((UnitName)784), new Unit((UnitName)841), new Unit((UnitName)851), new Unit((UnitName)870), new Unit((UnitName)931), new Unit((UnitName)932), new Unit((UnitName)955), new Unit((UnitName)968), new Unit((UnitName)1073), new Unit((UnitName)1074), new Unit((UnitName)1075), new Unit((UnitName)1126), new Unit((UnitName)1177), new Unit((UnitName)1192), new Unit((UnitName)1201), new Unit((UnitName)1212), new Unit((UnitName)1213), new Unit((UnitName)1243), new Unit((UnitName)1456), new Unit((UnitName)1490)
                    };
                case MeasureType.RadioActivity: return
                    new[]
                    {
                        new Unit((UnitName)50), new Unit((UnitName)228), new Unit((UnitName)373), new Unit((UnitName)531), new Unit((UnitName)553), new Unit((UnitName)716), new Unit((UnitName)785), new Unit((UnitName)791), new Unit((UnitName)875), new Unit((UnitName)884), new Unit((UnitName)1004)
                    };
                // Ratio contains Count's two values plus five more whose numbers fall between
                // them.
                case MeasureType.Ratio: return
                    new[]
                    {
                        new Unit((UnitName)1084), new Unit((UnitName)1120), new Unit((UnitName)1121), new Unit((UnitName)1123), new Unit((UnitName)1125), new Unit((UnitName)1144), new Unit((UnitName)1624)
                    };
                // RotationalFrequency is AngularVelocity's nine values with one extra entry placed
                // in front.
                case MeasureType.RotationalFrequency: return
                    new[]
                    {
                        new Unit((UnitName)230), new Unit((UnitName)279), new Unit((UnitName)281), new Unit((UnitName)282), new Unit((UnitName)1258), new Unit((UnitName)1260), new Unit((UnitName)1261), new Unit((UnitName)1329), new Unit((UnitName)1330), new Unit((UnitName)1331)
                    };
                // RotationalMass repeats MomentOfInertia's five values.
                case MeasureType.RotationalMass: return
                    new[]
                    {
                        new Unit((UnitName)601), new Unit((UnitName)602), new Unit((UnitName)604), new Unit((UnitName)1222), new Unit((UnitName)1223)
                    };
                case MeasureType.RotationalStiffness: return
                    new[]
                    {
                        new Unit((UnitName)629), new Unit((UnitName)1054), new Unit((UnitName)1059)
                    };
                case MeasureType.SectionalAreaIntegral: return
                    new[]
                    {
                        new Unit((UnitName)1255)
                    };
                case MeasureType.SectionModulus: return
                    new[]
                    {
                        new Unit((UnitName)195)
                    };
                // ShearModulus repeats ModulusOfElasticity's fourteen values.
                case MeasureType.ShearModulus: return
                    new[]
                    {
                        new Unit((UnitName)243), new Unit((UnitName)386), new Unit((UnitName)434), new Unit((UnitName)640), new Unit((UnitName)651), new Unit((UnitName)681), new Unit((UnitName)746), new Unit((UnitName)752), new Unit((UnitName)841), new Unit((UnitName)955), new Unit((UnitName)1126), new Unit((UnitName)1177), new Unit((UnitName)1213), new Unit((UnitName)1243)
                    };
                case MeasureType.SolidAngle: return
                    new[]
                    {
                        new Unit((UnitName)365), new Unit((UnitName)1379), new Unit((UnitName)1448)
                    };
                // SoundPower repeats Power's list, matching their shared Watt fallback.
                case MeasureType.SoundPower: return
                    new[]
                    {
                        new Unit((UnitName)44), new Unit((UnitName)45), new Unit((UnitName)61), new Unit((UnitName)73), new Unit((UnitName)87), new Unit((UnitName)311), new Unit((UnitName)358), new Unit((UnitName)359), new Unit((UnitName)360), new Unit((UnitName)383), new Unit((UnitName)387), new Unit((UnitName)435), new Unit((UnitName)436), new Unit((UnitName)449), new Unit((UnitName)450), new Unit((UnitName)451), new Unit((UnitName)452), new Unit((UnitName)482), new Unit((UnitName)493), new Unit((UnitName)535), new Unit((UnitName)543), new Unit((UnitName)546), new Unit((UnitName)664), new Unit((UnitName)717), new Unit((UnitName)734), new Unit((UnitName)737), new Unit((UnitName)747), new Unit((UnitName)748), new Unit((UnitName)762), new Unit((UnitName)854), new Unit((UnitName)871), new Unit((UnitName)872), new Unit((UnitName)972), new Unit((UnitName)1044), new Unit((UnitName)1127), new Unit((UnitName)1128), new Unit((UnitName)1182), new Unit((UnitName)1191), new Unit((UnitName)1244), new Unit((UnitName)1245), new Unit((UnitName)1246), new Unit((UnitName)1247), new Unit((UnitName)1462), new Unit((UnitName)1470), new Unit((UnitName)1488), new Unit((UnitName)1581)
                    };
                case MeasureType.SoundPowerLevel: return
                    new[]
                    {
                        new Unit((UnitName)56), new Unit((UnitName)247)
                    };
                case MeasureType.SoundPressure: return
                    new[]
                    {
                        new Unit((UnitName)33), new Unit((UnitName)42), new Unit((UnitName)43), new Unit((UnitName)49), new Unit((UnitName)112), new Unit((UnitName)117), new Unit((UnitName)140), new Unit((UnitName)243), new Unit((UnitName)245), new Unit((UnitName)295), new Unit((UnitName)346), new Unit((UnitName)347), new Unit((UnitName)386), new Unit((UnitName)399), new Unit((UnitName)429), new Unit((UnitName)434), new Unit((UnitName)463), new Unit((UnitName)464), new Unit((UnitName)530), new Unit((UnitName)564), new Unit((UnitName)565), new Unit((UnitName)566), new Unit((UnitName)586), new Unit((UnitName)640), new Unit((UnitName)641), new Unit((UnitName)651), new Unit((UnitName)681), new Unit((UnitName)715), new Unit((UnitName)746), new Unit((UnitName)752), new Unit((UnitName)783), new Unit((UnitName)784), new Unit((UnitName)841), new Unit((UnitName)851), new Unit((UnitName)870), new Unit((UnitName)931), new Unit((UnitName)932), new Unit((UnitName)955), new Unit((UnitName)968), new Unit((UnitName)1073), new Unit((UnitName)1074), new Unit((UnitName)1075), new Unit((UnitName)1126), new Unit((UnitName)1177), new Unit((UnitName)1192), new Unit((UnitName)1201), new Unit((UnitName)1212), new Unit((UnitName)1213), new Unit((UnitName)1243), new Unit((UnitName)1456), new Unit((UnitName)1490)
                    };
                // SoundPressureLevel repeats SoundPowerLevel's two values, and both fall back to
                // Decibel.
                case MeasureType.SoundPressureLevel: return
                    new[]
                    {
                        new Unit((UnitName)56), new Unit((UnitName)247)
                    };
                case MeasureType.SpecificHeatCapacity: return
                    new[]
                    {
                        new Unit((UnitName)81), new Unit((UnitName)82), new Unit((UnitName)100), new Unit((UnitName)101), new Unit((UnitName)481), new Unit((UnitName)486), new Unit((UnitName)542), new Unit((UnitName)1412)
                    };
                case MeasureType.TemperatureGradient: return
                    new[]
                    {
                        new Unit((UnitName)265), new Unit((UnitName)517)
                    };
                case MeasureType.TemperatureRateOfChange: return
                    new[]
                    {
                        new Unit((UnitName)263), new Unit((UnitName)266), new Unit((UnitName)267), new Unit((UnitName)268), new Unit((UnitName)274), new Unit((UnitName)276), new Unit((UnitName)277), new Unit((UnitName)285), new Unit((UnitName)286), new Unit((UnitName)287), new Unit((UnitName)515), new Unit((UnitName)518), new Unit((UnitName)519)
                    };
                case MeasureType.ThermalAdmittance: return
                    new[]
                    {
                        new Unit((UnitName)79), new Unit((UnitName)90), new Unit((UnitName)93), new Unit((UnitName)94), new Unit((UnitName)105), new Unit((UnitName)573), new Unit((UnitName)1599)
                    };
                case MeasureType.ThermalConductivity: return
                    new[]
                    {
                        new Unit((UnitName)65), new Unit((UnitName)67), new Unit((UnitName)68), new Unit((UnitName)69), new Unit((UnitName)88), new Unit((UnitName)98), new Unit((UnitName)104), new Unit((UnitName)540), new Unit((UnitName)1594)
                    };
                case MeasureType.ThermalExpansionCoefficient: return
                    new[]
                    {
                        new Unit((UnitName)1122), new Unit((UnitName)1276), new Unit((UnitName)1277), new Unit((UnitName)1282)
                    };
                case MeasureType.ThermalResistance: return
                    new[]
                    {
                        new Unit((UnitName)272), new Unit((UnitName)273), new Unit((UnitName)1384), new Unit((UnitName)1401)
                    };
                // ThermalTransmittance repeats ThermalAdmittance's list, and both fall back to
                // WattPerSquareMeterKelvin.
                case MeasureType.ThermalTransmittance: return
                    new[]
                    {
                        new Unit((UnitName)79), new Unit((UnitName)90), new Unit((UnitName)93), new Unit((UnitName)94), new Unit((UnitName)105), new Unit((UnitName)573), new Unit((UnitName)1599)
                    };
                case MeasureType.ThermodynamicTemperature: return
                    new[]
                    {
                        new Unit((UnitName)260), new Unit((UnitName)270), new Unit((UnitName)284), new Unit((UnitName)509), new Unit((UnitName)886), new Unit((UnitName)1193)
                    };
                case MeasureType.Time: return
                    new[]
                    {
                        new Unit((UnitName)138), new Unit((UnitName)233), new Unit((UnitName)255), new Unit((UnitName)441), new Unit((UnitName)443), new Unit((UnitName)453), new Unit((UnitName)653), new Unit((UnitName)669), new Unit((UnitName)711), new Unit((UnitName)810), new Unit((UnitName)812), new Unit((UnitName)844), new Unit((UnitName)912), new Unit((UnitName)913), new Unit((UnitName)954), new Unit((UnitName)957), new Unit((UnitName)962), new Unit((UnitName)979), new Unit((UnitName)1002), new Unit((UnitName)1039), new Unit((UnitName)1139), new Unit((UnitName)1179), new Unit((UnitName)1194), new Unit((UnitName)1199), new Unit((UnitName)1336), new Unit((UnitName)1346), new Unit((UnitName)1452), new Unit((UnitName)1491), new Unit((UnitName)1616), new Unit((UnitName)1619)
                    };
                case MeasureType.Torque: return
                    new[]
                    {
                        new Unit((UnitName)130), new Unit((UnitName)254), new Unit((UnitName)293), new Unit((UnitName)461), new Unit((UnitName)628), new Unit((UnitName)741), new Unit((UnitName)839), new Unit((UnitName)951), new Unit((UnitName)1051), new Unit((UnitName)1052), new Unit((UnitName)1205), new Unit((UnitName)1207)
                    };
                case MeasureType.VaporPermeability: return
                    new[]
                    {
                        new Unit((UnitName)596), new Unit((UnitName)1020)
                    };
                case MeasureType.Volume: return
                    new[]
                    {
                        new Unit((UnitName)11), new Unit((UnitName)60), new Unit((UnitName)157), new Unit((UnitName)158), new Unit((UnitName)170), new Unit((UnitName)171), new Unit((UnitName)178), new Unit((UnitName)190), new Unit((UnitName)195), new Unit((UnitName)214), new Unit((UnitName)217), new Unit((UnitName)218), new Unit((UnitName)222), new Unit((UnitName)236), new Unit((UnitName)250), new Unit((UnitName)336), new Unit((UnitName)342), new Unit((UnitName)432), new Unit((UnitName)614), new Unit((UnitName)686), new Unit((UnitName)739), new Unit((UnitName)816), new Unit((UnitName)917), new Unit((UnitName)1023), new Unit((UnitName)1166), new Unit((UnitName)1196), new Unit((UnitName)1324), new Unit((UnitName)1441), new Unit((UnitName)1449), new Unit((UnitName)1453), new Unit((UnitName)1454), new Unit((UnitName)1471), new Unit((UnitName)1502), new Unit((UnitName)1507), new Unit((UnitName)1512), new Unit((UnitName)1517), new Unit((UnitName)1526), new Unit((UnitName)1541), new Unit((UnitName)1554), new Unit((UnitName)1559)
                    };
                // VolumetricFlowRate repeats MoistureDiffusivity's list, and both fall back to
                // CubicMeterPerSecond.
                case MeasureType.VolumetricFlowRate: return
                    new[]
                    {
                        new Unit((UnitName)161), new Unit((UnitName)162), new Unit((UnitName)164), new Unit((UnitName)167), new Unit((UnitName)173), new Unit((UnitName)174), new Unit((UnitName)175), new Unit((UnitName)177), new Unit((UnitName)179), new Unit((UnitName)181), new Unit((UnitName)183), new Unit((UnitName)189), new Unit((UnitName)191), new Unit((UnitName)192), new Unit((UnitName)193), new Unit((UnitName)198), new Unit((UnitName)200), new Unit((UnitName)207), new Unit((UnitName)210), new Unit((UnitName)223), new Unit((UnitName)225), new Unit((UnitName)226), new Unit((UnitName)227), new Unit((UnitName)615), new Unit((UnitName)687), new Unit((UnitName)688), new Unit((UnitName)692), new Unit((UnitName)694), new Unit((UnitName)919), new Unit((UnitName)921), new Unit((UnitName)925), new Unit((UnitName)926), new Unit((UnitName)1493), new Unit((UnitName)1494), new Unit((UnitName)1495), new Unit((UnitName)1496), new Unit((UnitName)1498), new Unit((UnitName)1499), new Unit((UnitName)1500), new Unit((UnitName)1501), new Unit((UnitName)1503), new Unit((UnitName)1504), new Unit((UnitName)1505), new Unit((UnitName)1506), new Unit((UnitName)1508), new Unit((UnitName)1509), new Unit((UnitName)1510), new Unit((UnitName)1511), new Unit((UnitName)1513), new Unit((UnitName)1514), new Unit((UnitName)1515), new Unit((UnitName)1516), new Unit((UnitName)1519), new Unit((UnitName)1520), new Unit((UnitName)1521), new Unit((UnitName)1522), new Unit((UnitName)1527), new Unit((UnitName)1528), new Unit((UnitName)1532), new Unit((UnitName)1533), new Unit((UnitName)1534), new Unit((UnitName)1535), new Unit((UnitName)1537), new Unit((UnitName)1538), new Unit((UnitName)1539), new Unit((UnitName)1540), new Unit((UnitName)1542), new Unit((UnitName)1543), new Unit((UnitName)1544), new Unit((UnitName)1545), new Unit((UnitName)1547), new Unit((UnitName)1548), new Unit((UnitName)1550), new Unit((UnitName)1551), new Unit((UnitName)1552), new Unit((UnitName)1553), new Unit((UnitName)1555), new Unit((UnitName)1556), new Unit((UnitName)1557), new Unit((UnitName)1558)
                    };
                case MeasureType.WarpingConstant: return
                    new[]
                    {
                        new Unit((UnitName)1341), new Unit((UnitName)1342), new Unit((UnitName)1343), new Unit((UnitName)1344), new Unit((UnitName)1345)
                    };
                case MeasureType.WarpingMoment: return
                    new[]
                    {
                        new Unit((UnitName)638), new Unit((UnitName)1081)
                    };
                // Each repeated list is its own literal, so editing one measure type's list does
                // not update its twin; a change meant for both has to be made in both places.
                default: throw new ArgumentOutOfRangeException(nameof(measureType), measureType, null);
            }
        }

        /// <summary>
        /// Effective unit for a measure type: the stored override if one exists, otherwise the
        /// metric fallback. Example: with no entry for Length this returns Meter. After
        /// AssignDefaultUnit(Length, u), with u different from Meter, it returns u. After
        /// UnregisterDefaultUnit(Length) it returns Meter again.
        /// </summary>
        public Unit DefaultUnit(MeasureType measureType)
        {
            // TryGetValue does a single lookup, and DefaultMetricUnit runs only on a miss. A type
            // that has an override therefore never reaches the throwing default branch there.
            return !_unitAssignment.TryGetValue(measureType, out var unit) ? DefaultMetricUnit(measureType) : unit;
        }

        /// <summary>
        /// Converts a MicroIfc defined type to its measure type first. Defined types with no
        /// measure type yield Unit.Null instead of throwing, so callers must be ready for that
        /// value.
        /// </summary>
        public Unit DefaultUnit(MicroIfc.DefinedTypeEnum definedType)
        {
            var measureType = definedType.ToMeasureType();
            // A null from ToMeasureType stops here; otherwise the lookup is the same as in the
            // MeasureType overload, overrides included.
            return measureType == null ? Unit.Null : DefaultUnit(measureType.Value);
        }

        /// <summary>
        /// True whenever an entry is stored, whether or not that entry differs from the metric
        /// fallback. An entry holding the fallback itself still counts. That can happen through
        /// ApplyModification, or by assigning the fallback over an existing override.
        /// </summary>
        public bool HasOverride(MeasureType measureType)
        {
            return _unitAssignment.ContainsKey(measureType);
        }

        /// <summary>
        /// Lists every built-in unit, followed by the custom units currently used as overrides. The
        /// sequence is lazy: the dictionary part is read when the caller enumerates, so it reflects
        /// the table at that moment. Changing the table during enumeration makes the dictionary
        /// enumerator throw InvalidOperationException. A custom unit assigned to two measure types
        /// appears twice.
        /// </summary>
        public IEnumerable<Unit> AllUnits()
        {
            // Takes every UnitName member except the one whose numeric value is 0 and wraps each
            // in a new Unit. Enum.GetValues returns members sorted by value, so the built-in part
            // comes out in ascending numeric order.
            var ucUnits = ((UnitName[])Enum.GetValues(typeof(UnitName))).Where(u => (ushort)u is not 0).Select(
                name => new Unit(name));
            // Appends only overrides whose Source reports IsCustom; built-in overrides are already
            // covered by the enum part and are not listed a second time.
            return ucUnits.Concat(_unitAssignment.Values.Where(u => u.Source.IsCustom()));
        }

        /// <summary>
        /// Resets the measure type to its metric standard unit
        /// </summary>
        protected void UnregisterDefaultUnit(MeasureType measureType)
        {
            // Protected, so only this class and its subclasses can clear an entry; removing a type
            // that has no entry does nothing.
            _unitAssignment.Remove(measureType);
        }

        /// <summary>
        /// Stores unit as the override for measureType unless it already is the effective unit.
        /// Trace: with no entry for Length, assigning Meter makes DefaultUnit return Meter, which
        /// is equal, so nothing is stored and HasOverride stays false. With an entry Length→u,
        /// assigning Meter makes DefaultUnit return u, which differs, so Meter is stored as an
        /// explicit entry; the entry is not removed.
        /// </summary>
        public void AssignDefaultUnit(MeasureType measureType, Unit unit)
        {
            // Going through DefaultUnit means a measure type with no entry and no metric fallback
            // throws here before anything is stored. Whether two units count as equal is decided
            // by Unit's == operator.
            if (DefaultUnit(measureType) == unit)
                return; // Nothing to do

            // Indexer assignment adds a new entry or replaces an existing one.
            _unitAssignment[measureType] = unit;
        }

        /// <summary>
        /// Layout: a UInt16 version, an Int32 entry count, then for each entry a 2-byte measure
        /// type followed by the unit's own encoding, all written little-endian by BinaryWriter.
        /// Example: a table with one override starts with bytes 00 00, then 01 00 00 00, then the
        /// measure type's two bytes, then the unit. ReadAndFill must read exactly the same
        /// sequence.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            // CURRENT_FILE_VERSION is a ushort, so this uses the 2-byte overload that
            // ReadAndFill's ReadUInt16 matches.
            writer.Write(CURRENT_FILE_VERSION);
            // The count is written as a 4-byte int before the entries so the reader knows how many
            // pairs follow.
            writer.Write(_unitAssignment.Count);
            // Deconstructs each KeyValuePair. Entries are written in the dictionary's enumeration
            // order; the reader does not depend on that order because it keys each pair by measure
            // type.
            foreach (var (measureType, unit) in _unitAssignment)
            {
                // Casting through ushort to Int16 keeps the same 16 bits, so the reader's
                // ReadUInt16 gets back the original value. In the default unchecked context, a
                // value of 40000 is written as the Int16 -25536 and read back as 40000.
                writer.Write((Int16)(ushort)measureType);
                // Unit writes its own bytes. Unit.Read in ReadAndFill must consume exactly what
                // this writes, or every later entry is misread.
                unit.Serialize(writer);
            }
        }

        /// <summary>
        /// Builds a new table from a stream positioned at the start of the layout Serialize writes.
        /// Because it starts empty, the result contains only the entries in the stream.
        /// </summary>
        public static UnitTable Deserialize(BinaryReader reader)
        {
            var unitTable = new UnitTable();
            ReadAndFill(unitTable, reader);
            return unitTable;
        }

        /// <summary>
        /// Reads the layout written by Serialize into an existing table. Entries are added to
        /// whatever the table already holds and nothing is cleared first. Calling this on a
        /// populated table therefore merges, with stream entries winning for matching measure
        /// types. A failure part-way through, such as a short stream or bad unit data, leaves the
        /// entries read so far in place.
        /// </summary>
        protected static void ReadAndFill(UnitTable table, BinaryReader reader)
        {
            // The version comes first, and reading it as UInt16 matches the ushort the writer
            // emits. A stream shorter than two bytes makes BinaryReader throw
            // EndOfStreamException.
            var fileVersion = reader.ReadUInt16();
            // Any version other than the current one is rejected at once, without reading the rest
            // of the stream.
            if (fileVersion != CURRENT_FILE_VERSION)
            {
                throw new NotImplementedException("UnitTable.bin has no valid file version.");
            }

            // A zero or negative count makes the loop run zero times and leaves the table as it
            // was. A count larger than the entries actually present ends in EndOfStreamException
            // in the middle of the loop.
            int numberOfMeasureTypes = reader.ReadInt32();
            for (int i = 0; i < numberOfMeasureTypes; i++)
            {
                // The 16-bit value is cast without checking that it names a MeasureType member, so
                // an unknown value is still stored as an entry. DefaultUnit returns the stored
                // unit for it, because the override is found before DefaultMetricUnit is reached.
                var measureType = (MeasureType)reader.ReadUInt16();
                // Each unit is read right after its measure type, matching the order in which
                // Serialize writes each pair.
                var unit = Unit.Read(reader);

                // Uses the indexer, so a measure type that appears twice in the stream keeps the
                // later unit instead of throwing as Add would.
                table._unitAssignment[measureType] = unit;
            }
        }

        /// <summary>
        /// Builds the short list of units for a measure type: the units from Units that carry both
        /// the Metric and Essence traits, plus the effective default when it is a custom unit. A
        /// built-in override that lacks those traits is not added. A new list is returned on each
        /// call. The method throws for measure types without a case in Units.
        /// </summary>
        public List<Unit> EssentialUnits(MeasureType measureType)
        {
            // HasFlag is checked for each trait separately, so a unit carrying only one of Metric
            // and Essence is dropped.
            var list = Units(measureType).Where(unit => unit.Traits.HasFlag(UnitTraits.Metric) &&
                                                        unit.Traits.HasFlag(UnitTraits.Essence)).ToList();
            var defaultUnit = DefaultUnit(measureType);
            // Only a custom source is appended, so this is the one path by which a unit outside
            // the Units list can appear in the result.
            if (defaultUnit.Source.IsCustom())
            {
                list.Add(defaultUnit);
            }

            return list;
        }

        /// <summary>
        /// Returns every declared MeasureType value as a new list, in the ascending numeric order
        /// that Enum.GetValues uses.
        /// </summary>
        public static List<MeasureType> AllMeasureTypes()
        {
            return ((MeasureType[])Enum.GetValues(typeof(MeasureType))).ToList();
        }

        //Async variants
        public async Task SerializeAsync(BinaryWriter writer)
        {
            // Delegates to the synchronous Serialize and awaits nothing. All bytes are written
            // before the returned task is produced, and the task only fulfils
            // IAsyncBinarySerializable.
            Serialize(writer);
        }

        /// <summary>
        /// Deserializes the table from the units stream that the model data provider returns, so
        /// that stream must begin with the layout Serialize writes.
        /// </summary>
        public static async Task<UnitTable> Load(ModelDataProvider modelDataProvider)
        {
            // using var disposes the stream when the method exits, including when Deserialize
            // throws.
            using var stream = await modelDataProvider.Units();
            // The reader is declared after the stream, so it is disposed first. By default,
            // disposing a BinaryReader also closes its stream, and the later disposal of the
            // stream is then harmless.
            using var reader = new BinaryReader(stream);
            return Deserialize(reader);
        }

        /// <summary>
        /// Serializes the whole table to bytes and hands them to the storage under the units path
        /// derived from versionId. The bytes are produced during this call, so changes made to the
        /// table afterwards are not in what was staged.
        /// </summary>
        public void StageSave(IDataStorage storage, string versionId)
        {
            storage.StageDataForWrite(StoragePaths.Units(versionId), SerializationUtils.ToByteArray(this));
        }
    }
}
