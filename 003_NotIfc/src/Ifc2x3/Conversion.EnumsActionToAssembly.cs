/*
 * Translates enum-valued entries from the source-side enum types into their NotIfc.Ifc4
 * counterparts, with one private static method per enum in the partial Conversion class. Each
 * method reads an Entry, which pairs a DataEntry flag with an enum value, and returns a new Entry
 * of the target enum type without changing its argument. A flag other than DataEntry.Value is
 * copied across unchanged, and the target NULL member fills the value slot. A Value flag is
 * translated through a switch whose cases pair members of the same name, and source NULL or any
 * member no case names becomes a Value-flagged entry holding the target NULL. The methods share no
 * state, do not call one another, and can be used in any order.
 */
namespace NotIfc.Ifc2x3
{
	public static partial class Conversion
	{
		#region Enums
		
		/// <summary>
		/// Maps one action-source entry to the target enum. For example, an entry flagged Value
		/// holding WIND_W returns a new entry flagged Value holding NotIfc.Ifc4 WIND_W, and an
		/// entry with any other flag returns that same flag with NULL.
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum> ConvertActionSourceTypeEnum(Entry<IfcActionSourceTypeEnum> original)
		{
			// Only the Value flag means the enum field carries information, so this guard runs
			// before the switch. Without it, a stale or default enum value under a non-Value flag
			// would be translated as if it were real data.
			if (original.Data != DataEntry.Value)
			{
				// The original flag is preserved so the caller still sees the same flag. NULL is
				// only filler for the value slot here, so callers should test Data before reading
				// Value.
				return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(original.Data, NotIfc.Ifc4.IfcActionSourceTypeEnum.NULL);
			}
			// Matching case by case by name, rather than casting the underlying number, keeps the
			// result correct even if the two enums number their members differently or one gains
			// members the other lacks.
			switch (original.Value)
			{
				case IfcActionSourceTypeEnum.DEAD_LOAD_G:               return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.DEAD_LOAD_G);
				case IfcActionSourceTypeEnum.COMPLETION_G1:             return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.COMPLETION_G1);
				case IfcActionSourceTypeEnum.LIVE_LOAD_Q:               return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.LIVE_LOAD_Q);
				case IfcActionSourceTypeEnum.SNOW_S:                    return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.SNOW_S);
				case IfcActionSourceTypeEnum.WIND_W:                    return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.WIND_W);
				case IfcActionSourceTypeEnum.PRESTRESSING_P:            return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.PRESTRESSING_P);
				case IfcActionSourceTypeEnum.SETTLEMENT_U:              return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.SETTLEMENT_U);
				case IfcActionSourceTypeEnum.TEMPERATURE_T:             return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.TEMPERATURE_T);
				case IfcActionSourceTypeEnum.EARTHQUAKE_E:              return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.EARTHQUAKE_E);
				case IfcActionSourceTypeEnum.FIRE:                      return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.FIRE);
				case IfcActionSourceTypeEnum.IMPULSE:                   return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.IMPULSE);
				case IfcActionSourceTypeEnum.IMPACT:                    return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.IMPACT);
				case IfcActionSourceTypeEnum.TRANSPORT:                 return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.TRANSPORT);
				case IfcActionSourceTypeEnum.ERECTION:                  return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.ERECTION);
				case IfcActionSourceTypeEnum.PROPPING:                  return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.PROPPING);
				case IfcActionSourceTypeEnum.SYSTEM_IMPERFECTION:       return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.SYSTEM_IMPERFECTION);
				case IfcActionSourceTypeEnum.SHRINKAGE:                 return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.SHRINKAGE);
				case IfcActionSourceTypeEnum.CREEP:                     return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.CREEP);
				case IfcActionSourceTypeEnum.LACK_OF_FIT:               return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.LACK_OF_FIT);
				case IfcActionSourceTypeEnum.BUOYANCY:                  return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.BUOYANCY);
				case IfcActionSourceTypeEnum.ICE:                       return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.ICE);
				case IfcActionSourceTypeEnum.CURRENT:                   return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.CURRENT);
				case IfcActionSourceTypeEnum.WAVE:                      return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.WAVE);
				case IfcActionSourceTypeEnum.RAIN:                      return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.RAIN);
				case IfcActionSourceTypeEnum.BRAKES:                    return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.BRAKES);
				// USERDEFINED and NOTDEFINED are kept as distinct members rather than folded into
				// NULL, so an explicit choice of either one survives the translation.
				case IfcActionSourceTypeEnum.USERDEFINED:               return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.USERDEFINED);
				case IfcActionSourceTypeEnum.NOTDEFINED:                return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.NOTDEFINED);
				
				// NULL shares its branch with default, so a source NULL and any value with no case
				// here, for example an integer cast to the enum, both return the Value flag with
				// the target NULL. The flag is not downgraded, so a caller cannot tell these two
				// inputs apart.
				case IfcActionSourceTypeEnum.NULL:
				default:                                                return new Entry<NotIfc.Ifc4.IfcActionSourceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionSourceTypeEnum.NULL);
			}
		}
		
		/// <summary>
		/// Follows the same guard-then-switch pattern as the action-source method for the smaller
		/// action-type enum, which has three named categories plus USERDEFINED and NOTDEFINED. For
		/// example, an entry flagged Value holding VARIABLE_Q returns Value with NotIfc.Ifc4
		/// VARIABLE_Q.
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcActionTypeEnum> ConvertActionTypeEnum(Entry<IfcActionTypeEnum> original)
		{
			if (original.Data != DataEntry.Value)
			{
				// A non-Value flag is carried across with NULL as filler, which matches every
				// other method in this region.
				return new Entry<NotIfc.Ifc4.IfcActionTypeEnum>(original.Data, NotIfc.Ifc4.IfcActionTypeEnum.NULL);
			}
			switch (original.Value)
			{
				case IfcActionTypeEnum.PERMANENT_G:                     return new Entry<NotIfc.Ifc4.IfcActionTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionTypeEnum.PERMANENT_G);
				case IfcActionTypeEnum.VARIABLE_Q:                      return new Entry<NotIfc.Ifc4.IfcActionTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionTypeEnum.VARIABLE_Q);
				case IfcActionTypeEnum.EXTRAORDINARY_A:                 return new Entry<NotIfc.Ifc4.IfcActionTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionTypeEnum.EXTRAORDINARY_A);
				case IfcActionTypeEnum.USERDEFINED:                     return new Entry<NotIfc.Ifc4.IfcActionTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionTypeEnum.USERDEFINED);
				case IfcActionTypeEnum.NOTDEFINED:                      return new Entry<NotIfc.Ifc4.IfcActionTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionTypeEnum.NOTDEFINED);
				
				case IfcActionTypeEnum.NULL:
				// A source NULL or a value with no case lands here and keeps the Value flag while
				// holding NULL.
				default:                                                return new Entry<NotIfc.Ifc4.IfcActionTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActionTypeEnum.NULL);
			}
		}
		
		/// <summary>
		/// Translates actuator kinds. Five named actuator types plus USERDEFINED and NOTDEFINED
		/// each map to the target member of the same name.
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcActuatorTypeEnum> ConvertActuatorTypeEnum(Entry<IfcActuatorTypeEnum> original)
		{
			if (original.Data != DataEntry.Value)
			{
				// The original flag passes through unchanged, so an absent actuator type stays
				// absent in the result.
				return new Entry<NotIfc.Ifc4.IfcActuatorTypeEnum>(original.Data, NotIfc.Ifc4.IfcActuatorTypeEnum.NULL);
			}
			switch (original.Value)
			{
				case IfcActuatorTypeEnum.ELECTRICACTUATOR:              return new Entry<NotIfc.Ifc4.IfcActuatorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActuatorTypeEnum.ELECTRICACTUATOR);
				case IfcActuatorTypeEnum.HANDOPERATEDACTUATOR:          return new Entry<NotIfc.Ifc4.IfcActuatorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActuatorTypeEnum.HANDOPERATEDACTUATOR);
				case IfcActuatorTypeEnum.HYDRAULICACTUATOR:             return new Entry<NotIfc.Ifc4.IfcActuatorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActuatorTypeEnum.HYDRAULICACTUATOR);
				case IfcActuatorTypeEnum.PNEUMATICACTUATOR:             return new Entry<NotIfc.Ifc4.IfcActuatorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActuatorTypeEnum.PNEUMATICACTUATOR);
				case IfcActuatorTypeEnum.THERMOSTATICACTUATOR:          return new Entry<NotIfc.Ifc4.IfcActuatorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActuatorTypeEnum.THERMOSTATICACTUATOR);
				case IfcActuatorTypeEnum.USERDEFINED:                   return new Entry<NotIfc.Ifc4.IfcActuatorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActuatorTypeEnum.USERDEFINED);
				case IfcActuatorTypeEnum.NOTDEFINED:                    return new Entry<NotIfc.Ifc4.IfcActuatorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActuatorTypeEnum.NOTDEFINED);
				
				case IfcActuatorTypeEnum.NULL:
				// Any actuator value without a case, along with NULL itself, comes back as Value
				// with NULL and is not reported as an error.
				default:                                                return new Entry<NotIfc.Ifc4.IfcActuatorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcActuatorTypeEnum.NULL);
			}
		}
		
		/// <summary>
		/// Translates address kinds. Unlike most methods here, the switch lists no NOTDEFINED case,
		/// only OFFICE, SITE, HOME, DISTRIBUTIONPOINT and USERDEFINED, so any other Value-flagged
		/// input returns NULL.
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcAddressTypeEnum> ConvertAddressTypeEnum(Entry<IfcAddressTypeEnum> original)
		{
			if (original.Data != DataEntry.Value)
			{
				// Non-Value flags pass straight through with NULL as filler, before the switch is
				// consulted.
				return new Entry<NotIfc.Ifc4.IfcAddressTypeEnum>(original.Data, NotIfc.Ifc4.IfcAddressTypeEnum.NULL);
			}
			switch (original.Value)
			{
				case IfcAddressTypeEnum.OFFICE:                         return new Entry<NotIfc.Ifc4.IfcAddressTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAddressTypeEnum.OFFICE);
				case IfcAddressTypeEnum.SITE:                           return new Entry<NotIfc.Ifc4.IfcAddressTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAddressTypeEnum.SITE);
				case IfcAddressTypeEnum.HOME:                           return new Entry<NotIfc.Ifc4.IfcAddressTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAddressTypeEnum.HOME);
				case IfcAddressTypeEnum.DISTRIBUTIONPOINT:              return new Entry<NotIfc.Ifc4.IfcAddressTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAddressTypeEnum.DISTRIBUTIONPOINT);
				case IfcAddressTypeEnum.USERDEFINED:                    return new Entry<NotIfc.Ifc4.IfcAddressTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAddressTypeEnum.USERDEFINED);
				// With no blank separator and no NOTDEFINED case, this branch catches NULL and
				// every member not listed above. If a case is added for a new member, it must go
				// above this branch or it will never be reached by name.
				case IfcAddressTypeEnum.NULL:
				default:                                                return new Entry<NotIfc.Ifc4.IfcAddressTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAddressTypeEnum.NULL);
			}
		}
		
		/// <summary>
		/// Translates air terminal box kinds. The three flow variants, USERDEFINED and NOTDEFINED
		/// each map to the member of the same name in the target enum.
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcAirTerminalBoxTypeEnum> ConvertAirTerminalBoxTypeEnum(Entry<IfcAirTerminalBoxTypeEnum> original)
		{
			if (original.Data != DataEntry.Value)
			{
				// The flag is copied over and the value is set to NULL whenever the source holds
				// no actual value.
				return new Entry<NotIfc.Ifc4.IfcAirTerminalBoxTypeEnum>(original.Data, NotIfc.Ifc4.IfcAirTerminalBoxTypeEnum.NULL);
			}
			switch (original.Value)
			{
				case IfcAirTerminalBoxTypeEnum.CONSTANTFLOW:            return new Entry<NotIfc.Ifc4.IfcAirTerminalBoxTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirTerminalBoxTypeEnum.CONSTANTFLOW);
				// Long member names break the column alignment of the other cases. The mapping is
				// still name to identical name.
				case IfcAirTerminalBoxTypeEnum.VARIABLEFLOWPRESSUREDEPENDANT: return new Entry<NotIfc.Ifc4.IfcAirTerminalBoxTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirTerminalBoxTypeEnum.VARIABLEFLOWPRESSUREDEPENDANT);
				case IfcAirTerminalBoxTypeEnum.VARIABLEFLOWPRESSUREINDEPENDANT: return new Entry<NotIfc.Ifc4.IfcAirTerminalBoxTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirTerminalBoxTypeEnum.VARIABLEFLOWPRESSUREINDEPENDANT);
				case IfcAirTerminalBoxTypeEnum.USERDEFINED:             return new Entry<NotIfc.Ifc4.IfcAirTerminalBoxTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirTerminalBoxTypeEnum.USERDEFINED);
				case IfcAirTerminalBoxTypeEnum.NOTDEFINED:              return new Entry<NotIfc.Ifc4.IfcAirTerminalBoxTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirTerminalBoxTypeEnum.NOTDEFINED);
				
				case IfcAirTerminalBoxTypeEnum.NULL:
				// NULL and unlisted values yield a Value-flagged NULL, the same as in the other
				// methods.
				default:                                                return new Entry<NotIfc.Ifc4.IfcAirTerminalBoxTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirTerminalBoxTypeEnum.NULL);
			}
		}
		
		/// <summary>
		/// Translates heat-recovery kinds. This is the second-largest switch in the region, with
		/// nine named exchanger types plus USERDEFINED and NOTDEFINED, each paired with the same
		/// name in NotIfc.Ifc4.
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum> ConvertAirToAirHeatRecoveryTypeEnum(Entry<IfcAirToAirHeatRecoveryTypeEnum> original)
		{
			if (original.Data != DataEntry.Value)
			{
				// Flag pass-through with a NULL filler, applied before any member is examined.
				return new Entry<NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum>(original.Data, NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum.NULL);
			}
			switch (original.Value)
			{
				case IfcAirToAirHeatRecoveryTypeEnum.FIXEDPLATECOUNTERFLOWEXCHANGER: return new Entry<NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum.FIXEDPLATECOUNTERFLOWEXCHANGER);
				case IfcAirToAirHeatRecoveryTypeEnum.FIXEDPLATECROSSFLOWEXCHANGER: return new Entry<NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum.FIXEDPLATECROSSFLOWEXCHANGER);
				case IfcAirToAirHeatRecoveryTypeEnum.FIXEDPLATEPARALLELFLOWEXCHANGER: return new Entry<NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum.FIXEDPLATEPARALLELFLOWEXCHANGER);
				case IfcAirToAirHeatRecoveryTypeEnum.ROTARYWHEEL:                   return new Entry<NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum.ROTARYWHEEL);
				case IfcAirToAirHeatRecoveryTypeEnum.RUNAROUNDCOILLOOP:            return new Entry<NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum.RUNAROUNDCOILLOOP);
				case IfcAirToAirHeatRecoveryTypeEnum.HEATPIPE:                     return new Entry<NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum.HEATPIPE);
				case IfcAirToAirHeatRecoveryTypeEnum.TWINTOWERENTHALPYRECOVERYLOOPS: return new Entry<NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum.TWINTOWERENTHALPYRECOVERYLOOPS);
				case IfcAirToAirHeatRecoveryTypeEnum.THERMOSIPHONSEALEDTUBEHEATEXCHANGERS: return new Entry<NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum.THERMOSIPHONSEALEDTUBEHEATEXCHANGERS);
				case IfcAirToAirHeatRecoveryTypeEnum.THERMOSIPHONCOILTYPEHEATEXCHANGERS: return new Entry<NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum.THERMOSIPHONCOILTYPEHEATEXCHANGERS);
				case IfcAirToAirHeatRecoveryTypeEnum.USERDEFINED:                  return new Entry<NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum.USERDEFINED);
				case IfcAirToAirHeatRecoveryTypeEnum.NOTDEFINED:                   return new Entry<NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum.NOTDEFINED);
				
				case IfcAirToAirHeatRecoveryTypeEnum.NULL:
				// Reached for NULL or for any value the eleven cases above do not list, and
				// returns the Value flag with NULL.
				default:                                                return new Entry<NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirToAirHeatRecoveryTypeEnum.NULL);
			}
		}
		
		/// <summary>
		/// Translates alarm device kinds. Six named devices plus USERDEFINED and NOTDEFINED map by
		/// identical name. For example, SIREN flagged Value returns Value with NotIfc.Ifc4 SIREN.
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcAlarmTypeEnum> ConvertAlarmTypeEnum(Entry<IfcAlarmTypeEnum> original)
		{
			if (original.Data != DataEntry.Value)
			{
				// A non-Value flag is preserved and the value slot holds NULL.
				return new Entry<NotIfc.Ifc4.IfcAlarmTypeEnum>(original.Data, NotIfc.Ifc4.IfcAlarmTypeEnum.NULL);
			}
			switch (original.Value)
			{
				case IfcAlarmTypeEnum.BELL:                             return new Entry<NotIfc.Ifc4.IfcAlarmTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAlarmTypeEnum.BELL);
				case IfcAlarmTypeEnum.BREAKGLASSBUTTON:                 return new Entry<NotIfc.Ifc4.IfcAlarmTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAlarmTypeEnum.BREAKGLASSBUTTON);
				case IfcAlarmTypeEnum.LIGHT:                            return new Entry<NotIfc.Ifc4.IfcAlarmTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAlarmTypeEnum.LIGHT);
				case IfcAlarmTypeEnum.MANUALPULLBOX:                    return new Entry<NotIfc.Ifc4.IfcAlarmTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAlarmTypeEnum.MANUALPULLBOX);
				case IfcAlarmTypeEnum.SIREN:                            return new Entry<NotIfc.Ifc4.IfcAlarmTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAlarmTypeEnum.SIREN);
				case IfcAlarmTypeEnum.WHISTLE:                          return new Entry<NotIfc.Ifc4.IfcAlarmTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAlarmTypeEnum.WHISTLE);
				case IfcAlarmTypeEnum.USERDEFINED:                      return new Entry<NotIfc.Ifc4.IfcAlarmTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAlarmTypeEnum.USERDEFINED);
				case IfcAlarmTypeEnum.NOTDEFINED:                       return new Entry<NotIfc.Ifc4.IfcAlarmTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAlarmTypeEnum.NOTDEFINED);
				
				case IfcAlarmTypeEnum.NULL:
				// NULL and unlisted alarm values produce a Value-flagged NULL rather than keeping
				// the source flag.
				default:                                                return new Entry<NotIfc.Ifc4.IfcAlarmTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAlarmTypeEnum.NULL);
			}
		}
		
		/// <summary>
		/// Translates analysis model kinds. The two planar loading variants, LOADING_3D,
		/// USERDEFINED and NOTDEFINED each map to the same-named target member.
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcAnalysisModelTypeEnum> ConvertAnalysisModelTypeEnum(Entry<IfcAnalysisModelTypeEnum> original)
		{
			if (original.Data != DataEntry.Value)
			{
				// The flag is carried across and NULL fills the value when no real value is
				// present.
				return new Entry<NotIfc.Ifc4.IfcAnalysisModelTypeEnum>(original.Data, NotIfc.Ifc4.IfcAnalysisModelTypeEnum.NULL);
			}
			switch (original.Value)
			{
				case IfcAnalysisModelTypeEnum.IN_PLANE_LOADING_2D:      return new Entry<NotIfc.Ifc4.IfcAnalysisModelTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAnalysisModelTypeEnum.IN_PLANE_LOADING_2D);
				case IfcAnalysisModelTypeEnum.OUT_PLANE_LOADING_2D:     return new Entry<NotIfc.Ifc4.IfcAnalysisModelTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAnalysisModelTypeEnum.OUT_PLANE_LOADING_2D);
				case IfcAnalysisModelTypeEnum.LOADING_3D:               return new Entry<NotIfc.Ifc4.IfcAnalysisModelTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAnalysisModelTypeEnum.LOADING_3D);
				case IfcAnalysisModelTypeEnum.USERDEFINED:              return new Entry<NotIfc.Ifc4.IfcAnalysisModelTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAnalysisModelTypeEnum.USERDEFINED);
				case IfcAnalysisModelTypeEnum.NOTDEFINED:               return new Entry<NotIfc.Ifc4.IfcAnalysisModelTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAnalysisModelTypeEnum.NOTDEFINED);
				
				case IfcAnalysisModelTypeEnum.NULL:
				// The fallback keeps the Value flag with NULL, as in every method of this region.
				default:                                                return new Entry<NotIfc.Ifc4.IfcAnalysisModelTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAnalysisModelTypeEnum.NULL);
			}
		}
		
		/// <summary>
		/// Translates analysis theory kinds. The first-order, second-order and third-order
		/// theories, the full nonlinear theory, USERDEFINED and NOTDEFINED map name for name.
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum> ConvertAnalysisTheoryTypeEnum(Entry<IfcAnalysisTheoryTypeEnum> original)
		{
			if (original.Data != DataEntry.Value)
			{
				// Non-Value flags are returned unchanged with NULL as filler.
				return new Entry<NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum>(original.Data, NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum.NULL);
			}
			switch (original.Value)
			{
				case IfcAnalysisTheoryTypeEnum.FIRST_ORDER_THEORY:      return new Entry<NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum.FIRST_ORDER_THEORY);
				case IfcAnalysisTheoryTypeEnum.SECOND_ORDER_THEORY:     return new Entry<NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum.SECOND_ORDER_THEORY);
				case IfcAnalysisTheoryTypeEnum.THIRD_ORDER_THEORY:      return new Entry<NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum.THIRD_ORDER_THEORY);
				case IfcAnalysisTheoryTypeEnum.FULL_NONLINEAR_THEORY:   return new Entry<NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum.FULL_NONLINEAR_THEORY);
				case IfcAnalysisTheoryTypeEnum.USERDEFINED:             return new Entry<NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum.USERDEFINED);
				case IfcAnalysisTheoryTypeEnum.NOTDEFINED:              return new Entry<NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum.NOTDEFINED);
				
				case IfcAnalysisTheoryTypeEnum.NULL:
				// NULL or a theory value with no case returns the Value flag with NULL.
				default:                                                return new Entry<NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAnalysisTheoryTypeEnum.NULL);
			}
		}
		
		/// <summary>
		/// Translates the four arithmetic operators. The switch has no USERDEFINED or NOTDEFINED
		/// cases, so only ADD, DIVIDE, MULTIPLY and SUBTRACT survive as themselves.
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcArithmeticOperatorEnum> ConvertArithmeticOperatorEnum(Entry<IfcArithmeticOperatorEnum> original)
		{
			if (original.Data != DataEntry.Value)
			{
				// The flag pass-through applies here as in the methods above.
				return new Entry<NotIfc.Ifc4.IfcArithmeticOperatorEnum>(original.Data, NotIfc.Ifc4.IfcArithmeticOperatorEnum.NULL);
			}
			switch (original.Value)
			{
				case IfcArithmeticOperatorEnum.ADD:                     return new Entry<NotIfc.Ifc4.IfcArithmeticOperatorEnum>(DataEntry.Value, NotIfc.Ifc4.IfcArithmeticOperatorEnum.ADD);
				case IfcArithmeticOperatorEnum.DIVIDE:                  return new Entry<NotIfc.Ifc4.IfcArithmeticOperatorEnum>(DataEntry.Value, NotIfc.Ifc4.IfcArithmeticOperatorEnum.DIVIDE);
				case IfcArithmeticOperatorEnum.MULTIPLY:                return new Entry<NotIfc.Ifc4.IfcArithmeticOperatorEnum>(DataEntry.Value, NotIfc.Ifc4.IfcArithmeticOperatorEnum.MULTIPLY);
				case IfcArithmeticOperatorEnum.SUBTRACT:                return new Entry<NotIfc.Ifc4.IfcArithmeticOperatorEnum>(DataEntry.Value, NotIfc.Ifc4.IfcArithmeticOperatorEnum.SUBTRACT);
				
				case IfcArithmeticOperatorEnum.NULL:
				// Anything other than the four listed operators, including NULL, comes back as the
				// Value flag with NULL.
				default:                                                return new Entry<NotIfc.Ifc4.IfcArithmeticOperatorEnum>(DataEntry.Value, NotIfc.Ifc4.IfcArithmeticOperatorEnum.NULL);
			}
		}
		
		/// <summary>
		/// Translates assembly places. Only SITE, FACTORY and NOTDEFINED have cases, and no
		/// USERDEFINED case is listed, so any other Value-flagged input resolves to NULL. For
		/// example, FACTORY flagged Value returns Value with NotIfc.Ifc4 FACTORY.
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcAssemblyPlaceEnum> ConvertAssemblyPlaceEnum(Entry<IfcAssemblyPlaceEnum> original)
		{
			if (original.Data != DataEntry.Value)
			{
				// A source entry that holds no actual value keeps its flag and receives NULL as
				// the target value.
				return new Entry<NotIfc.Ifc4.IfcAssemblyPlaceEnum>(original.Data, NotIfc.Ifc4.IfcAssemblyPlaceEnum.NULL);
			}
			switch (original.Value)
			{
				case IfcAssemblyPlaceEnum.SITE:                         return new Entry<NotIfc.Ifc4.IfcAssemblyPlaceEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAssemblyPlaceEnum.SITE);
				case IfcAssemblyPlaceEnum.FACTORY:                      return new Entry<NotIfc.Ifc4.IfcAssemblyPlaceEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAssemblyPlaceEnum.FACTORY);
				case IfcAssemblyPlaceEnum.NOTDEFINED:                   return new Entry<NotIfc.Ifc4.IfcAssemblyPlaceEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAssemblyPlaceEnum.NOTDEFINED);
				
				case IfcAssemblyPlaceEnum.NULL:
				// The last fallback of the region treats NULL and unlisted places alike and
				// returns the Value flag with NULL.
				default:                                                return new Entry<NotIfc.Ifc4.IfcAssemblyPlaceEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAssemblyPlaceEnum.NULL);
			}
		}
		
		#endregion
	}
}
