/*
 * Turns enumeration values from the Ifc2x3 model into the same-named members of the Ifc4 model,
 * with one private static method per enumeration. Each method takes and returns an Entry that
 * pairs a DataEntry tag with an enum value. Each follows the same two steps: an entry tagged with
 * anything but DataEntry.Value keeps its tag and gets the target NULL member, and a tagged value
 * is matched member by member in a switch. The methods use no fields, so they can be called in any
 * order from other parts of the partial Conversion class.
 */
namespace NotIfc.Ifc2x3
{
	public static partial class Conversion
	{
		/// <summary>
		/// Maps a door style operation entry to its Ifc4 counterpart by name; for example, an entry
		/// tagged Value holding SLIDING_TO_LEFT comes back tagged Value holding the Ifc4
		/// SLIDING_TO_LEFT, while an entry with any other tag comes back with that tag and the Ifc4
		/// NULL member.
		/// </summary>
		static Entry<NotIfc.Ifc4.IfcDoorStyleOperationEnum> ConvertDoorStyleOperationEnum(Entry<IfcDoorStyleOperationEnum> original)
		{
			// An entry whose tag is not Value is copied through with the same tag, and NULL fills
			// its value slot because the Ifc2x3 value is not read on this path.
			if (original.Data != DataEntry.Value) return new Entry<NotIfc.Ifc4.IfcDoorStyleOperationEnum>(original.Data, NotIfc.Ifc4.IfcDoorStyleOperationEnum.NULL);
			// Each case names a source member and returns the target member with the same name, so
			// the result does not depend on the numeric values behind the two enums.
			switch (original.Value)
			{
				case IfcDoorStyleOperationEnum.DOUBLE_DOOR_DOUBLE_SWING:
					return new Entry<NotIfc.Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleOperationEnum.DOUBLE_DOOR_DOUBLE_SWING);
				case IfcDoorStyleOperationEnum.DOUBLE_DOOR_FOLDING:
					return new Entry<NotIfc.Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleOperationEnum.DOUBLE_DOOR_FOLDING);
				case IfcDoorStyleOperationEnum.DOUBLE_DOOR_SINGLE_SWING:
					return new Entry<NotIfc.Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleOperationEnum.DOUBLE_DOOR_SINGLE_SWING);
				case IfcDoorStyleOperationEnum.DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_LEFT:
					return new Entry<NotIfc.Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleOperationEnum.DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_LEFT);
				case IfcDoorStyleOperationEnum.DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_RIGHT:
					return new Entry<NotIfc.Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleOperationEnum.DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_RIGHT);
				case IfcDoorStyleOperationEnum.DOUBLE_DOOR_SLIDING:
					return new Entry<NotIfc.Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleOperationEnum.DOUBLE_DOOR_SLIDING);
				case IfcDoorStyleOperationEnum.DOUBLE_SWING_LEFT:
					return new Entry<NotIfc.Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleOperationEnum.DOUBLE_SWING_LEFT);
				case IfcDoorStyleOperationEnum.DOUBLE_SWING_RIGHT:
					return new Entry<NotIfc.Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleOperationEnum.DOUBLE_SWING_RIGHT);
				case IfcDoorStyleOperationEnum.FOLDING_TO_LEFT:
					return new Entry<NotIfc.Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleOperationEnum.FOLDING_TO_LEFT);
				case IfcDoorStyleOperationEnum.FOLDING_TO_RIGHT:
					return new Entry<NotIfc.Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleOperationEnum.FOLDING_TO_RIGHT);
				case IfcDoorStyleOperationEnum.NOTDEFINED:
					return new Entry<NotIfc.Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleOperationEnum.NOTDEFINED);
				case IfcDoorStyleOperationEnum.REVOLVING:
					return new Entry<NotIfc.Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleOperationEnum.REVOLVING);
				case IfcDoorStyleOperationEnum.ROLLINGUP:
					return new Entry<NotIfc.Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleOperationEnum.ROLLINGUP);
				case IfcDoorStyleOperationEnum.SINGLE_SWING_LEFT:
					return new Entry<NotIfc.Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleOperationEnum.SINGLE_SWING_LEFT);
				case IfcDoorStyleOperationEnum.SINGLE_SWING_RIGHT:
					return new Entry<NotIfc.Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleOperationEnum.SINGLE_SWING_RIGHT);
				case IfcDoorStyleOperationEnum.SLIDING_TO_LEFT:
					return new Entry<NotIfc.Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleOperationEnum.SLIDING_TO_LEFT);
				case IfcDoorStyleOperationEnum.SLIDING_TO_RIGHT:
					return new Entry<NotIfc.Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleOperationEnum.SLIDING_TO_RIGHT);
				case IfcDoorStyleOperationEnum.USERDEFINED:
					return new Entry<NotIfc.Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleOperationEnum.USERDEFINED);
				// The source NULL member and any value with no case above, such as an integer cast
				// to the enum, fall through to the target NULL member; unlike the early return,
				// the result keeps the Value tag.
				case IfcDoorStyleOperationEnum.NULL:
				default:
					return new Entry<NotIfc.Ifc4.IfcDoorStyleOperationEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleOperationEnum.NULL);
			}
		}

		/// <summary>
		/// Converts a duct fitting type entry; each named member maps to the Ifc4 member of the
		/// same name, including USERDEFINED and NOTDEFINED.
		/// </summary>
		static Entry<NotIfc.Ifc4.IfcDuctFittingTypeEnum> ConvertDuctFittingTypeEnum(Entry<IfcDuctFittingTypeEnum> original)
		{
			// A non-Value tag short-circuits the switch: the caller gets the original tag back
			// paired with the Ifc4 NULL member.
			if (original.Data != DataEntry.Value) return new Entry<NotIfc.Ifc4.IfcDuctFittingTypeEnum>(original.Data, NotIfc.Ifc4.IfcDuctFittingTypeEnum.NULL);
			switch (original.Value)
			{
				case IfcDuctFittingTypeEnum.BEND:
					return new Entry<NotIfc.Ifc4.IfcDuctFittingTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDuctFittingTypeEnum.BEND);
				case IfcDuctFittingTypeEnum.CONNECTOR:
					return new Entry<NotIfc.Ifc4.IfcDuctFittingTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDuctFittingTypeEnum.CONNECTOR);
				case IfcDuctFittingTypeEnum.ENTRY:
					return new Entry<NotIfc.Ifc4.IfcDuctFittingTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDuctFittingTypeEnum.ENTRY);
				case IfcDuctFittingTypeEnum.EXIT:
					return new Entry<NotIfc.Ifc4.IfcDuctFittingTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDuctFittingTypeEnum.EXIT);
				case IfcDuctFittingTypeEnum.JUNCTION:
					return new Entry<NotIfc.Ifc4.IfcDuctFittingTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDuctFittingTypeEnum.JUNCTION);
				case IfcDuctFittingTypeEnum.OBSTRUCTION:
					return new Entry<NotIfc.Ifc4.IfcDuctFittingTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDuctFittingTypeEnum.OBSTRUCTION);
				case IfcDuctFittingTypeEnum.TRANSITION:
					return new Entry<NotIfc.Ifc4.IfcDuctFittingTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDuctFittingTypeEnum.TRANSITION);
				case IfcDuctFittingTypeEnum.USERDEFINED:
					return new Entry<NotIfc.Ifc4.IfcDuctFittingTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDuctFittingTypeEnum.USERDEFINED);
				case IfcDuctFittingTypeEnum.NOTDEFINED:
					return new Entry<NotIfc.Ifc4.IfcDuctFittingTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDuctFittingTypeEnum.NOTDEFINED);
				// Unlisted or NULL source values become a Value-tagged Ifc4 NULL, so this method
				// never throws on an out-of-range enum.
				case IfcDuctFittingTypeEnum.NULL:
				default:
					return new Entry<NotIfc.Ifc4.IfcDuctFittingTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDuctFittingTypeEnum.NULL);
			}
		}

		/// <summary>
		/// Converts a duct segment type entry; RIGIDSEGMENT, FLEXIBLESEGMENT, USERDEFINED and
		/// NOTDEFINED each map to the same-named Ifc4 member.
		/// </summary>
		static Entry<NotIfc.Ifc4.IfcDuctSegmentTypeEnum> ConvertDuctSegmentTypeEnum(Entry<IfcDuctSegmentTypeEnum> original)
		{
			// The tag check comes first so the switch only sees entries that carry an actual enum
			// value.
			if (original.Data != DataEntry.Value) return new Entry<NotIfc.Ifc4.IfcDuctSegmentTypeEnum>(original.Data, NotIfc.Ifc4.IfcDuctSegmentTypeEnum.NULL);
			switch (original.Value)
			{
				case IfcDuctSegmentTypeEnum.RIGIDSEGMENT:
					return new Entry<NotIfc.Ifc4.IfcDuctSegmentTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDuctSegmentTypeEnum.RIGIDSEGMENT);
				case IfcDuctSegmentTypeEnum.FLEXIBLESEGMENT:
					return new Entry<NotIfc.Ifc4.IfcDuctSegmentTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDuctSegmentTypeEnum.FLEXIBLESEGMENT);
				case IfcDuctSegmentTypeEnum.USERDEFINED:
					return new Entry<NotIfc.Ifc4.IfcDuctSegmentTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDuctSegmentTypeEnum.USERDEFINED);
				case IfcDuctSegmentTypeEnum.NOTDEFINED:
					return new Entry<NotIfc.Ifc4.IfcDuctSegmentTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDuctSegmentTypeEnum.NOTDEFINED);
				// NULL and any value with no case here both yield the Ifc4 NULL member under a
				// Value tag.
				case IfcDuctSegmentTypeEnum.NULL:
				default:
					return new Entry<NotIfc.Ifc4.IfcDuctSegmentTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDuctSegmentTypeEnum.NULL);
			}
		}

		/// <summary>
		/// Converts a duct silencer type entry by matching each shape member to the Ifc4 member
		/// with the same name.
		/// </summary>
		static Entry<NotIfc.Ifc4.IfcDuctSilencerTypeEnum> ConvertDuctSilencerTypeEnum(Entry<IfcDuctSilencerTypeEnum> original)
		{
			// Entries not tagged Value keep their tag, and the value slot is set to NULL.
			if (original.Data != DataEntry.Value) return new Entry<NotIfc.Ifc4.IfcDuctSilencerTypeEnum>(original.Data, NotIfc.Ifc4.IfcDuctSilencerTypeEnum.NULL);
			switch (original.Value)
			{
				case IfcDuctSilencerTypeEnum.FLATOVAL:
					return new Entry<NotIfc.Ifc4.IfcDuctSilencerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDuctSilencerTypeEnum.FLATOVAL);
				case IfcDuctSilencerTypeEnum.RECTANGULAR:
					return new Entry<NotIfc.Ifc4.IfcDuctSilencerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDuctSilencerTypeEnum.RECTANGULAR);
				case IfcDuctSilencerTypeEnum.ROUND:
					return new Entry<NotIfc.Ifc4.IfcDuctSilencerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDuctSilencerTypeEnum.ROUND);
				case IfcDuctSilencerTypeEnum.USERDEFINED:
					return new Entry<NotIfc.Ifc4.IfcDuctSilencerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDuctSilencerTypeEnum.USERDEFINED);
				case IfcDuctSilencerTypeEnum.NOTDEFINED:
					return new Entry<NotIfc.Ifc4.IfcDuctSilencerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDuctSilencerTypeEnum.NOTDEFINED);
				// A source value not named in the cases above ends here as a Value-tagged Ifc4
				// NULL.
				case IfcDuctSilencerTypeEnum.NULL:
				default:
					return new Entry<NotIfc.Ifc4.IfcDuctSilencerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDuctSilencerTypeEnum.NULL);
			}
		}

		/// <summary>
		/// Converts an electric flow storage device type entry; for example, a Value-tagged UPS
		/// becomes a Value-tagged Ifc4 UPS.
		/// </summary>
		static Entry<NotIfc.Ifc4.IfcElectricFlowStorageDeviceTypeEnum> ConvertElectricFlowStorageDeviceTypeEnum(Entry<IfcElectricFlowStorageDeviceTypeEnum> original)
		{
			// An entry that carries no value keeps its tag, and NULL is used as the value.
			if (original.Data != DataEntry.Value) return new Entry<NotIfc.Ifc4.IfcElectricFlowStorageDeviceTypeEnum>(original.Data, NotIfc.Ifc4.IfcElectricFlowStorageDeviceTypeEnum.NULL);
			switch (original.Value)
			{
				case IfcElectricFlowStorageDeviceTypeEnum.BATTERY:
					return new Entry<NotIfc.Ifc4.IfcElectricFlowStorageDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricFlowStorageDeviceTypeEnum.BATTERY);
				case IfcElectricFlowStorageDeviceTypeEnum.CAPACITORBANK:
					return new Entry<NotIfc.Ifc4.IfcElectricFlowStorageDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricFlowStorageDeviceTypeEnum.CAPACITORBANK);
				case IfcElectricFlowStorageDeviceTypeEnum.HARMONICFILTER:
					return new Entry<NotIfc.Ifc4.IfcElectricFlowStorageDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricFlowStorageDeviceTypeEnum.HARMONICFILTER);
				case IfcElectricFlowStorageDeviceTypeEnum.INDUCTORBANK:
					return new Entry<NotIfc.Ifc4.IfcElectricFlowStorageDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricFlowStorageDeviceTypeEnum.INDUCTORBANK);
				case IfcElectricFlowStorageDeviceTypeEnum.UPS:
					return new Entry<NotIfc.Ifc4.IfcElectricFlowStorageDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricFlowStorageDeviceTypeEnum.UPS);
				case IfcElectricFlowStorageDeviceTypeEnum.USERDEFINED:
					return new Entry<NotIfc.Ifc4.IfcElectricFlowStorageDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricFlowStorageDeviceTypeEnum.USERDEFINED);
				case IfcElectricFlowStorageDeviceTypeEnum.NOTDEFINED:
					return new Entry<NotIfc.Ifc4.IfcElectricFlowStorageDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricFlowStorageDeviceTypeEnum.NOTDEFINED);
				// Unknown or NULL source members collapse to the Ifc4 NULL member while the Value
				// tag is kept.
				case IfcElectricFlowStorageDeviceTypeEnum.NULL:
				default:
					return new Entry<NotIfc.Ifc4.IfcElectricFlowStorageDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricFlowStorageDeviceTypeEnum.NULL);
			}
		}

		/// <summary>
		/// Converts an electric generator type entry, where the switch names only USERDEFINED,
		/// NOTDEFINED and NULL; every other source member reaches the default branch and becomes a
		/// Value-tagged Ifc4 NULL.
		/// </summary>
		static Entry<NotIfc.Ifc4.IfcElectricGeneratorTypeEnum> ConvertElectricGeneratorTypeEnum(Entry<IfcElectricGeneratorTypeEnum> original)
		{
			// The tag check precedes the switch so that entries without a value skip the name
			// matching entirely.
			if (original.Data != DataEntry.Value) return new Entry<NotIfc.Ifc4.IfcElectricGeneratorTypeEnum>(original.Data, NotIfc.Ifc4.IfcElectricGeneratorTypeEnum.NULL);
			switch (original.Value)
			{
				case IfcElectricGeneratorTypeEnum.USERDEFINED:
					return new Entry<NotIfc.Ifc4.IfcElectricGeneratorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricGeneratorTypeEnum.USERDEFINED);
				case IfcElectricGeneratorTypeEnum.NOTDEFINED:
					return new Entry<NotIfc.Ifc4.IfcElectricGeneratorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricGeneratorTypeEnum.NOTDEFINED);
				// With only two named cases above, this branch also takes any generator kind the
				// source enum may hold beyond them.
				case IfcElectricGeneratorTypeEnum.NULL:
				default:
					return new Entry<NotIfc.Ifc4.IfcElectricGeneratorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricGeneratorTypeEnum.NULL);
			}
		}

		/// <summary>
		/// Converts an electric motor type entry; for example, a Value-tagged INDUCTION maps to the
		/// Ifc4 INDUCTION with the Value tag unchanged.
		/// </summary>
		static Entry<NotIfc.Ifc4.IfcElectricMotorTypeEnum> ConvertElectricMotorTypeEnum(Entry<IfcElectricMotorTypeEnum> original)
		{
			// The source tag passes through untouched for entries not tagged Value, with NULL
			// placed in the value slot.
			if (original.Data != DataEntry.Value) return new Entry<NotIfc.Ifc4.IfcElectricMotorTypeEnum>(original.Data, NotIfc.Ifc4.IfcElectricMotorTypeEnum.NULL);
			switch (original.Value)
			{
				case IfcElectricMotorTypeEnum.DC:
					return new Entry<NotIfc.Ifc4.IfcElectricMotorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricMotorTypeEnum.DC);
				case IfcElectricMotorTypeEnum.INDUCTION:
					return new Entry<NotIfc.Ifc4.IfcElectricMotorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricMotorTypeEnum.INDUCTION);
				case IfcElectricMotorTypeEnum.POLYPHASE:
					return new Entry<NotIfc.Ifc4.IfcElectricMotorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricMotorTypeEnum.POLYPHASE);
				case IfcElectricMotorTypeEnum.RELUCTANCESYNCHRONOUS:
					return new Entry<NotIfc.Ifc4.IfcElectricMotorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricMotorTypeEnum.RELUCTANCESYNCHRONOUS);
				case IfcElectricMotorTypeEnum.SYNCHRONOUS:
					return new Entry<NotIfc.Ifc4.IfcElectricMotorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricMotorTypeEnum.SYNCHRONOUS);
				case IfcElectricMotorTypeEnum.USERDEFINED:
					return new Entry<NotIfc.Ifc4.IfcElectricMotorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricMotorTypeEnum.USERDEFINED);
				case IfcElectricMotorTypeEnum.NOTDEFINED:
					return new Entry<NotIfc.Ifc4.IfcElectricMotorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricMotorTypeEnum.NOTDEFINED);
				// Source values with no matching case, including NULL itself, map to the Ifc4 NULL
				// member under a Value tag.
				case IfcElectricMotorTypeEnum.NULL:
				default:
					return new Entry<NotIfc.Ifc4.IfcElectricMotorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricMotorTypeEnum.NULL);
			}
		}

		/// <summary>
		/// Converts an electric time control type entry, mapping TIMECLOCK, TIMEDELAY, RELAY,
		/// USERDEFINED and NOTDEFINED to the same-named Ifc4 members.
		/// </summary>
		static Entry<NotIfc.Ifc4.IfcElectricTimeControlTypeEnum> ConvertElectricTimeControlTypeEnum(Entry<IfcElectricTimeControlTypeEnum> original)
		{
			// A non-Value tag returns at once with that tag and the Ifc4 NULL member.
			if (original.Data != DataEntry.Value) return new Entry<NotIfc.Ifc4.IfcElectricTimeControlTypeEnum>(original.Data, NotIfc.Ifc4.IfcElectricTimeControlTypeEnum.NULL);
			switch (original.Value)
			{
				case IfcElectricTimeControlTypeEnum.TIMECLOCK:
					return new Entry<NotIfc.Ifc4.IfcElectricTimeControlTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricTimeControlTypeEnum.TIMECLOCK);
				case IfcElectricTimeControlTypeEnum.TIMEDELAY:
					return new Entry<NotIfc.Ifc4.IfcElectricTimeControlTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricTimeControlTypeEnum.TIMEDELAY);
				case IfcElectricTimeControlTypeEnum.RELAY:
					return new Entry<NotIfc.Ifc4.IfcElectricTimeControlTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricTimeControlTypeEnum.RELAY);
				case IfcElectricTimeControlTypeEnum.USERDEFINED:
					return new Entry<NotIfc.Ifc4.IfcElectricTimeControlTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricTimeControlTypeEnum.USERDEFINED);
				case IfcElectricTimeControlTypeEnum.NOTDEFINED:
					return new Entry<NotIfc.Ifc4.IfcElectricTimeControlTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricTimeControlTypeEnum.NOTDEFINED);
				// NULL and any unlisted value end as a Value-tagged Ifc4 NULL rather than raising
				// an error.
				case IfcElectricTimeControlTypeEnum.NULL:
				default:
					return new Entry<NotIfc.Ifc4.IfcElectricTimeControlTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricTimeControlTypeEnum.NULL);
			}
		}

		/// <summary>
		/// Converts an element assembly type entry; each structural assembly kind, such as TRUSS or
		/// RIGID_FRAME, maps to the Ifc4 member with the same name.
		/// </summary>
		static Entry<NotIfc.Ifc4.IfcElementAssemblyTypeEnum> ConvertElementAssemblyTypeEnum(Entry<IfcElementAssemblyTypeEnum> original)
		{
			// Entries without a value keep their tag and get NULL, so the switch below never sees
			// them.
			if (original.Data != DataEntry.Value) return new Entry<NotIfc.Ifc4.IfcElementAssemblyTypeEnum>(original.Data, NotIfc.Ifc4.IfcElementAssemblyTypeEnum.NULL);
			switch (original.Value)
			{
				case IfcElementAssemblyTypeEnum.ACCESSORY_ASSEMBLY:
					return new Entry<NotIfc.Ifc4.IfcElementAssemblyTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElementAssemblyTypeEnum.ACCESSORY_ASSEMBLY);
				case IfcElementAssemblyTypeEnum.ARCH:
					return new Entry<NotIfc.Ifc4.IfcElementAssemblyTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElementAssemblyTypeEnum.ARCH);
				case IfcElementAssemblyTypeEnum.BEAM_GRID:
					return new Entry<NotIfc.Ifc4.IfcElementAssemblyTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElementAssemblyTypeEnum.BEAM_GRID);
				case IfcElementAssemblyTypeEnum.BRACED_FRAME:
					return new Entry<NotIfc.Ifc4.IfcElementAssemblyTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElementAssemblyTypeEnum.BRACED_FRAME);
				case IfcElementAssemblyTypeEnum.GIRDER:
					return new Entry<NotIfc.Ifc4.IfcElementAssemblyTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElementAssemblyTypeEnum.GIRDER);
				case IfcElementAssemblyTypeEnum.REINFORCEMENT_UNIT:
					return new Entry<NotIfc.Ifc4.IfcElementAssemblyTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElementAssemblyTypeEnum.REINFORCEMENT_UNIT);
				case IfcElementAssemblyTypeEnum.RIGID_FRAME:
					return new Entry<NotIfc.Ifc4.IfcElementAssemblyTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElementAssemblyTypeEnum.RIGID_FRAME);
				case IfcElementAssemblyTypeEnum.SLAB_FIELD:
					return new Entry<NotIfc.Ifc4.IfcElementAssemblyTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElementAssemblyTypeEnum.SLAB_FIELD);
				case IfcElementAssemblyTypeEnum.TRUSS:
					return new Entry<NotIfc.Ifc4.IfcElementAssemblyTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElementAssemblyTypeEnum.TRUSS);
				case IfcElementAssemblyTypeEnum.USERDEFINED:
					return new Entry<NotIfc.Ifc4.IfcElementAssemblyTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElementAssemblyTypeEnum.USERDEFINED);
				case IfcElementAssemblyTypeEnum.NOTDEFINED:
					return new Entry<NotIfc.Ifc4.IfcElementAssemblyTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElementAssemblyTypeEnum.NOTDEFINED);
				// Any source member not matched above, along with NULL, becomes the Ifc4 NULL
				// member under the Value tag.
				case IfcElementAssemblyTypeEnum.NULL:
				default:
					return new Entry<NotIfc.Ifc4.IfcElementAssemblyTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElementAssemblyTypeEnum.NULL);
			}
		}

		/// <summary>
		/// Converts an element composition entry; unlike the other enumerations here, the switch
		/// names no USERDEFINED or NOTDEFINED member, only COMPLEX, ELEMENT, PARTIAL and NULL.
		/// </summary>
		static Entry<NotIfc.Ifc4.IfcElementCompositionEnum> ConvertElementCompositionEnum(Entry<IfcElementCompositionEnum> original)
		{
			// As in the other converters, a non-Value tag is kept and paired with the Ifc4 NULL
			// member.
			if (original.Data != DataEntry.Value) return new Entry<NotIfc.Ifc4.IfcElementCompositionEnum>(original.Data, NotIfc.Ifc4.IfcElementCompositionEnum.NULL);
			switch (original.Value)
			{
				case IfcElementCompositionEnum.COMPLEX:
					return new Entry<NotIfc.Ifc4.IfcElementCompositionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElementCompositionEnum.COMPLEX);
				case IfcElementCompositionEnum.ELEMENT:
					return new Entry<NotIfc.Ifc4.IfcElementCompositionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElementCompositionEnum.ELEMENT);
				case IfcElementCompositionEnum.PARTIAL:
					return new Entry<NotIfc.Ifc4.IfcElementCompositionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElementCompositionEnum.PARTIAL);
				// NULL and any value outside the three named members map to a Value-tagged Ifc4
				// NULL.
				case IfcElementCompositionEnum.NULL:
				default:
					return new Entry<NotIfc.Ifc4.IfcElementCompositionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElementCompositionEnum.NULL);
			}
		}
	}
}
