/*
 * Translates enum values from the Ifc2x3 types into the same-named members of the NotIfc.Ifc4
 * enums. There is one private static method per enum, and each takes and returns an Entry wrapper
 * that pairs a DataEntry state with a value. Every method follows the same two steps. If the
 * incoming Data is anything other than DataEntry.Value, that state is copied to the result and the
 * value is set to the target's NULL member. Otherwise a switch maps each source member to the
 * target member of the same name, and both an explicit NULL and any value with no matching case
 * come out as NULL with Data set to DataEntry.Value. The methods keep no state and need no call
 * order, so repeated calls with the same input give equal results.
 */
using System.Collections.Concurrent;

namespace NotIfc.Ifc2x3
{
	public static partial class Conversion
	{
        //Actual conversion functions
        private static Entry<NotIfc.Ifc4.IfcUnitEnum> ConvertUnitEnum(Entry<IfcUnitEnum> original) { if(original.Data != DataEntry.Value) return new Entry<NotIfc.Ifc4.IfcUnitEnum>(original.Data, NotIfc.Ifc4.IfcUnitEnum.NULL); else switch (original.Value) { 
			// Each case builds a new Entry with DataEntry.Value written in directly rather than
			// copying original.Data. This still matches the input because the guard above has
			// already established that Data equals Value on this path.
			case IfcUnitEnum.ABSORBEDDOSEUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.ABSORBEDDOSEUNIT);
			case IfcUnitEnum.AMOUNTOFSUBSTANCEUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.AMOUNTOFSUBSTANCEUNIT);
			case IfcUnitEnum.AREAUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.AREAUNIT);
			case IfcUnitEnum.DOSEEQUIVALENTUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.DOSEEQUIVALENTUNIT);
			case IfcUnitEnum.ELECTRICCAPACITANCEUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.ELECTRICCAPACITANCEUNIT);
			case IfcUnitEnum.ELECTRICCHARGEUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.ELECTRICCHARGEUNIT);
			case IfcUnitEnum.ELECTRICCONDUCTANCEUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.ELECTRICCONDUCTANCEUNIT);
			case IfcUnitEnum.ELECTRICCURRENTUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.ELECTRICCURRENTUNIT);
			case IfcUnitEnum.ELECTRICRESISTANCEUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.ELECTRICRESISTANCEUNIT);
			case IfcUnitEnum.ELECTRICVOLTAGEUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.ELECTRICVOLTAGEUNIT);
			case IfcUnitEnum.ENERGYUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.ENERGYUNIT);
			case IfcUnitEnum.FORCEUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.FORCEUNIT);
			case IfcUnitEnum.FREQUENCYUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.FREQUENCYUNIT);
			case IfcUnitEnum.ILLUMINANCEUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.ILLUMINANCEUNIT);
			case IfcUnitEnum.INDUCTANCEUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.INDUCTANCEUNIT);
			case IfcUnitEnum.LENGTHUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.LENGTHUNIT);
			case IfcUnitEnum.LUMINOUSFLUXUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.LUMINOUSFLUXUNIT);
			case IfcUnitEnum.LUMINOUSINTENSITYUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.LUMINOUSINTENSITYUNIT);
			case IfcUnitEnum.MAGNETICFLUXDENSITYUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.MAGNETICFLUXDENSITYUNIT);
			case IfcUnitEnum.MAGNETICFLUXUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.MAGNETICFLUXUNIT);
			case IfcUnitEnum.MASSUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.MASSUNIT);
			case IfcUnitEnum.PLANEANGLEUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.PLANEANGLEUNIT);
			case IfcUnitEnum.POWERUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.POWERUNIT);
			case IfcUnitEnum.PRESSUREUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.PRESSUREUNIT);
			case IfcUnitEnum.RADIOACTIVITYUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.RADIOACTIVITYUNIT);
			case IfcUnitEnum.SOLIDANGLEUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.SOLIDANGLEUNIT);
			case IfcUnitEnum.THERMODYNAMICTEMPERATUREUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.THERMODYNAMICTEMPERATUREUNIT);
			case IfcUnitEnum.TIMEUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.TIMEUNIT);
			case IfcUnitEnum.VOLUMEUNIT: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.VOLUMEUNIT);
			// USERDEFINED is mapped like any other member; the method has no special handling for
			// it and passes only the enum member across.
			case IfcUnitEnum.USERDEFINED: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.USERDEFINED);
			// An explicit NULL whose Data is Value stays that way: the result reports a value as
			// present while holding NULL. This differs from the guard branch, where Data is copied
			// through unchanged alongside NULL.
			case IfcUnitEnum.NULL: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.NULL);
			// Any source value without a case lands here and becomes NULL with Data set to Value.
			// That includes a member added to the source enum later, or an integer cast into it.
			// Afterwards it cannot be told apart from an explicit NULL, so a new source member
			// needs its own case to survive conversion.
			default: return new Entry<NotIfc.Ifc4.IfcUnitEnum>(DataEntry.Value, NotIfc.Ifc4.IfcUnitEnum.NULL);
		} }
		/// <summary>
		/// Valve types use the same guard-then-switch shape. NOTDEFINED is kept distinct from NULL:
		/// (Value, NOTDEFINED) becomes (Value, Ifc4 NOTDEFINED), while (Value, NULL) becomes
		/// (Value, Ifc4 NULL). A caller can therefore still tell an unspecified type from an absent
		/// one after conversion.
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcValveTypeEnum> ConvertValveTypeEnum(Entry<IfcValveTypeEnum> original) { if(original.Data != DataEntry.Value) return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(original.Data, NotIfc.Ifc4.IfcValveTypeEnum.NULL); else switch (original.Value) { 
			case IfcValveTypeEnum.AIRRELEASE: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.AIRRELEASE);
			case IfcValveTypeEnum.ANTIVACUUM: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.ANTIVACUUM);
			case IfcValveTypeEnum.CHANGEOVER: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.CHANGEOVER);
			case IfcValveTypeEnum.CHECK: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.CHECK);
			case IfcValveTypeEnum.COMMISSIONING: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.COMMISSIONING);
			case IfcValveTypeEnum.DIVERTING: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.DIVERTING);
			case IfcValveTypeEnum.DRAWOFFCOCK: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.DRAWOFFCOCK);
			// Case order has no effect on the result, because each label matches exactly one
			// member. DOUBLECHECK following DRAWOFFCOCK changes nothing about which branch runs.
			case IfcValveTypeEnum.DOUBLECHECK: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.DOUBLECHECK);
			case IfcValveTypeEnum.DOUBLEREGULATING: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.DOUBLEREGULATING);
			case IfcValveTypeEnum.FAUCET: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.FAUCET);
			case IfcValveTypeEnum.FLUSHING: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.FLUSHING);
			case IfcValveTypeEnum.GASCOCK: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.GASCOCK);
			case IfcValveTypeEnum.GASTAP: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.GASTAP);
			case IfcValveTypeEnum.ISOLATING: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.ISOLATING);
			case IfcValveTypeEnum.MIXING: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.MIXING);
			case IfcValveTypeEnum.PRESSUREREDUCING: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.PRESSUREREDUCING);
			case IfcValveTypeEnum.PRESSURERELIEF: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.PRESSURERELIEF);
			case IfcValveTypeEnum.REGULATING: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.REGULATING);
			case IfcValveTypeEnum.SAFETYCUTOFF: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.SAFETYCUTOFF);
			case IfcValveTypeEnum.STEAMTRAP: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.STEAMTRAP);
			case IfcValveTypeEnum.STOPCOCK: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.STOPCOCK);
			// USERDEFINED passes through as its own member, separate from NOTDEFINED, so the two
			// remain distinguishable in the Ifc4 result.
			case IfcValveTypeEnum.USERDEFINED: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.USERDEFINED);
			case IfcValveTypeEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.NOTDEFINED);
			case IfcValveTypeEnum.NULL: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.NULL);
			// Unmatched valve values fall to NULL with Data set to Value. That is the same outcome
			// as the explicit NULL case just above, so the two inputs become indistinguishable
			// once converted.
			default: return new Entry<NotIfc.Ifc4.IfcValveTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcValveTypeEnum.NULL);
		} }
		/// <summary>
		/// Vibration isolator conversion has the smallest mapping here: two concrete kinds plus
		/// USERDEFINED, NOTDEFINED and NULL. It keeps the same guard, so a non-Value Data is
		/// carried across with NULL as the value and the switch is never reached.
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcVibrationIsolatorTypeEnum> ConvertVibrationIsolatorTypeEnum(Entry<IfcVibrationIsolatorTypeEnum> original) { if(original.Data != DataEntry.Value) return new Entry<NotIfc.Ifc4.IfcVibrationIsolatorTypeEnum>(original.Data, NotIfc.Ifc4.IfcVibrationIsolatorTypeEnum.NULL); else switch (original.Value) { 
			case IfcVibrationIsolatorTypeEnum.COMPRESSION: return new Entry<NotIfc.Ifc4.IfcVibrationIsolatorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcVibrationIsolatorTypeEnum.COMPRESSION);
			case IfcVibrationIsolatorTypeEnum.SPRING: return new Entry<NotIfc.Ifc4.IfcVibrationIsolatorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcVibrationIsolatorTypeEnum.SPRING);
			case IfcVibrationIsolatorTypeEnum.USERDEFINED: return new Entry<NotIfc.Ifc4.IfcVibrationIsolatorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcVibrationIsolatorTypeEnum.USERDEFINED);
			case IfcVibrationIsolatorTypeEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcVibrationIsolatorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcVibrationIsolatorTypeEnum.NOTDEFINED);
			case IfcVibrationIsolatorTypeEnum.NULL: return new Entry<NotIfc.Ifc4.IfcVibrationIsolatorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcVibrationIsolatorTypeEnum.NULL);
			// A source value outside the five listed cases ends up here as NULL marked with
			// DataEntry.Value.
			default: return new Entry<NotIfc.Ifc4.IfcVibrationIsolatorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcVibrationIsolatorTypeEnum.NULL);
		} }
		/// <summary>
		/// Wall type conversion maps each of the five concrete kinds by name after the usual Data
		/// guard. A member added on the Ifc2x3 side without a matching case here goes to the
		/// default branch and turns into NULL, with no error raised.
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcWallTypeEnum> ConvertWallTypeEnum(Entry<IfcWallTypeEnum> original) { if(original.Data != DataEntry.Value) return new Entry<NotIfc.Ifc4.IfcWallTypeEnum>(original.Data, NotIfc.Ifc4.IfcWallTypeEnum.NULL); else switch (original.Value) { 
			case IfcWallTypeEnum.STANDARD: return new Entry<NotIfc.Ifc4.IfcWallTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWallTypeEnum.STANDARD);
			case IfcWallTypeEnum.POLYGONAL: return new Entry<NotIfc.Ifc4.IfcWallTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWallTypeEnum.POLYGONAL);
			case IfcWallTypeEnum.SHEAR: return new Entry<NotIfc.Ifc4.IfcWallTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWallTypeEnum.SHEAR);
			case IfcWallTypeEnum.ELEMENTEDWALL: return new Entry<NotIfc.Ifc4.IfcWallTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWallTypeEnum.ELEMENTEDWALL);
			case IfcWallTypeEnum.PLUMBINGWALL: return new Entry<NotIfc.Ifc4.IfcWallTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWallTypeEnum.PLUMBINGWALL);
			case IfcWallTypeEnum.USERDEFINED: return new Entry<NotIfc.Ifc4.IfcWallTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWallTypeEnum.USERDEFINED);
			// NOTDEFINED keeps its identity rather than collapsing into NULL, which only the
			// explicit NULL case and the default produce.
			case IfcWallTypeEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcWallTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWallTypeEnum.NOTDEFINED);
			case IfcWallTypeEnum.NULL: return new Entry<NotIfc.Ifc4.IfcWallTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWallTypeEnum.NULL);
			// Default for walls: unknown values become (Value, NULL), the same as an explicit NULL
			// input.
			default: return new Entry<NotIfc.Ifc4.IfcWallTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWallTypeEnum.NULL);
		} }
		/// <summary>
		/// Window panel operation conversion. Each target member named in a case must exist in the
		/// Ifc4 enum under that exact name for this to compile, so renaming a member in either enum
		/// means editing the matching case too. For example, (Value, TILTANDTURNLEFTHAND) comes out
		/// as (Value, Ifc4 TILTANDTURNLEFTHAND). An input whose Data is not Value comes out with
		/// that same Data and NULL.
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcWindowPanelOperationEnum> ConvertWindowPanelOperationEnum(Entry<IfcWindowPanelOperationEnum> original) { if(original.Data != DataEntry.Value) return new Entry<NotIfc.Ifc4.IfcWindowPanelOperationEnum>(original.Data, NotIfc.Ifc4.IfcWindowPanelOperationEnum.NULL); else switch (original.Value) { 
			case IfcWindowPanelOperationEnum.SIDEHUNGRIGHTHAND: return new Entry<NotIfc.Ifc4.IfcWindowPanelOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelOperationEnum.SIDEHUNGRIGHTHAND);
			case IfcWindowPanelOperationEnum.SIDEHUNGLEFTHAND: return new Entry<NotIfc.Ifc4.IfcWindowPanelOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelOperationEnum.SIDEHUNGLEFTHAND);
			// The right-hand and left-hand variants are separate members on both sides and map one
			// to one, so handedness is preserved through conversion.
			case IfcWindowPanelOperationEnum.TILTANDTURNRIGHTHAND: return new Entry<NotIfc.Ifc4.IfcWindowPanelOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelOperationEnum.TILTANDTURNRIGHTHAND);
			case IfcWindowPanelOperationEnum.TILTANDTURNLEFTHAND: return new Entry<NotIfc.Ifc4.IfcWindowPanelOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelOperationEnum.TILTANDTURNLEFTHAND);
			case IfcWindowPanelOperationEnum.TOPHUNG: return new Entry<NotIfc.Ifc4.IfcWindowPanelOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelOperationEnum.TOPHUNG);
			case IfcWindowPanelOperationEnum.BOTTOMHUNG: return new Entry<NotIfc.Ifc4.IfcWindowPanelOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelOperationEnum.BOTTOMHUNG);
			case IfcWindowPanelOperationEnum.PIVOTHORIZONTAL: return new Entry<NotIfc.Ifc4.IfcWindowPanelOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelOperationEnum.PIVOTHORIZONTAL);
			case IfcWindowPanelOperationEnum.PIVOTVERTICAL: return new Entry<NotIfc.Ifc4.IfcWindowPanelOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelOperationEnum.PIVOTVERTICAL);
			case IfcWindowPanelOperationEnum.SLIDINGHORIZONTAL: return new Entry<NotIfc.Ifc4.IfcWindowPanelOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelOperationEnum.SLIDINGHORIZONTAL);
			case IfcWindowPanelOperationEnum.SLIDINGVERTICAL: return new Entry<NotIfc.Ifc4.IfcWindowPanelOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelOperationEnum.SLIDINGVERTICAL);
			case IfcWindowPanelOperationEnum.REMOVABLECASEMENT: return new Entry<NotIfc.Ifc4.IfcWindowPanelOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelOperationEnum.REMOVABLECASEMENT);
			case IfcWindowPanelOperationEnum.FIXEDCASEMENT: return new Entry<NotIfc.Ifc4.IfcWindowPanelOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelOperationEnum.FIXEDCASEMENT);
			// OTHEROPERATION passes through as its own member rather than being folded into
			// NOTDEFINED or NULL.
			case IfcWindowPanelOperationEnum.OTHEROPERATION: return new Entry<NotIfc.Ifc4.IfcWindowPanelOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelOperationEnum.OTHEROPERATION);
			case IfcWindowPanelOperationEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcWindowPanelOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelOperationEnum.NOTDEFINED);
			case IfcWindowPanelOperationEnum.NULL: return new Entry<NotIfc.Ifc4.IfcWindowPanelOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelOperationEnum.NULL);
			// Any panel operation without a case becomes NULL with Data set to Value, matching the
			// explicit NULL case above.
			default: return new Entry<NotIfc.Ifc4.IfcWindowPanelOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelOperationEnum.NULL);
		} }
		/// <summary>
		/// Window panel position conversion: five positions, NOTDEFINED and NULL, each mapped to
		/// its same-named Ifc4 member after the usual Data guard. For example, (Value, MIDDLE)
		/// becomes (Value, Ifc4 MIDDLE). A non-Value Data with any position yields that Data and
		/// NULL, so the incoming position is discarded.
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcWindowPanelPositionEnum> ConvertWindowPanelPositionEnum(Entry<IfcWindowPanelPositionEnum> original) { if(original.Data != DataEntry.Value) return new Entry<NotIfc.Ifc4.IfcWindowPanelPositionEnum>(original.Data, NotIfc.Ifc4.IfcWindowPanelPositionEnum.NULL); else switch (original.Value) { 
			case IfcWindowPanelPositionEnum.LEFT: return new Entry<NotIfc.Ifc4.IfcWindowPanelPositionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelPositionEnum.LEFT);
			case IfcWindowPanelPositionEnum.MIDDLE: return new Entry<NotIfc.Ifc4.IfcWindowPanelPositionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelPositionEnum.MIDDLE);
			case IfcWindowPanelPositionEnum.RIGHT: return new Entry<NotIfc.Ifc4.IfcWindowPanelPositionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelPositionEnum.RIGHT);
			case IfcWindowPanelPositionEnum.BOTTOM: return new Entry<NotIfc.Ifc4.IfcWindowPanelPositionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelPositionEnum.BOTTOM);
			case IfcWindowPanelPositionEnum.TOP: return new Entry<NotIfc.Ifc4.IfcWindowPanelPositionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelPositionEnum.TOP);
			case IfcWindowPanelPositionEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcWindowPanelPositionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelPositionEnum.NOTDEFINED);
			case IfcWindowPanelPositionEnum.NULL: return new Entry<NotIfc.Ifc4.IfcWindowPanelPositionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelPositionEnum.NULL);
			// Unlisted position values collapse to NULL with Data set to Value.
			default: return new Entry<NotIfc.Ifc4.IfcWindowPanelPositionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowPanelPositionEnum.NULL);
		} }
		/// <summary>
		/// Window style construction conversion. Member names containing underscores, such as
		/// HIGH_GRADE_STEEL and ALUMINIUM_WOOD, are matched exactly as written on both sides. A
		/// rename in either enum therefore has to be mirrored in the matching case here.
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcWindowStyleConstructionEnum> ConvertWindowStyleConstructionEnum(Entry<IfcWindowStyleConstructionEnum> original) { if(original.Data != DataEntry.Value) return new Entry<NotIfc.Ifc4.IfcWindowStyleConstructionEnum>(original.Data, NotIfc.Ifc4.IfcWindowStyleConstructionEnum.NULL); else switch (original.Value) { 
			case IfcWindowStyleConstructionEnum.ALUMINIUM: return new Entry<NotIfc.Ifc4.IfcWindowStyleConstructionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowStyleConstructionEnum.ALUMINIUM);
			case IfcWindowStyleConstructionEnum.HIGH_GRADE_STEEL: return new Entry<NotIfc.Ifc4.IfcWindowStyleConstructionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowStyleConstructionEnum.HIGH_GRADE_STEEL);
			case IfcWindowStyleConstructionEnum.STEEL: return new Entry<NotIfc.Ifc4.IfcWindowStyleConstructionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowStyleConstructionEnum.STEEL);
			case IfcWindowStyleConstructionEnum.WOOD: return new Entry<NotIfc.Ifc4.IfcWindowStyleConstructionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowStyleConstructionEnum.WOOD);
			case IfcWindowStyleConstructionEnum.ALUMINIUM_WOOD: return new Entry<NotIfc.Ifc4.IfcWindowStyleConstructionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowStyleConstructionEnum.ALUMINIUM_WOOD);
			case IfcWindowStyleConstructionEnum.PLASTIC: return new Entry<NotIfc.Ifc4.IfcWindowStyleConstructionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowStyleConstructionEnum.PLASTIC);
			// OTHER_CONSTRUCTION maps to its own Ifc4 member, distinct from NOTDEFINED.
			case IfcWindowStyleConstructionEnum.OTHER_CONSTRUCTION: return new Entry<NotIfc.Ifc4.IfcWindowStyleConstructionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowStyleConstructionEnum.OTHER_CONSTRUCTION);
			case IfcWindowStyleConstructionEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcWindowStyleConstructionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowStyleConstructionEnum.NOTDEFINED);
			case IfcWindowStyleConstructionEnum.NULL: return new Entry<NotIfc.Ifc4.IfcWindowStyleConstructionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowStyleConstructionEnum.NULL);
			// The final default behaves like every other one here: an unmatched construction value
			// becomes (Value, NULL), the same as an explicit NULL input.
			default: return new Entry<NotIfc.Ifc4.IfcWindowStyleConstructionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWindowStyleConstructionEnum.NULL);
		} }
    }
}
