/*
 * Translates enumeration entries from the Ifc2x3 types to their NotIfc.Ifc4 counterparts, with one
 * private static method per enum in the static partial Conversion class. Every method takes the
 * same two steps. An entry whose Data is anything other than DataEntry.Value keeps that Data and
 * gets the Ifc4 NULL member. An entry holding a value is matched by member name to the Ifc4 member
 * of the same name, and NULL or any value without a case falls to default and comes back as Ifc4
 * NULL marked DataEntry.Value. The methods share no state and can be called in any order, but a
 * member added to an Ifc2x3 enum without a new case here will map to NULL.
 */
using NotIfc;

namespace NotIfc.Ifc2x3
{
    public static partial class Conversion
    {
        /// <summary>
        /// Maps a condenser type entry to the Ifc4 condenser type. For example, an entry of
        /// DataEntry.Value holding AIRCOOLED comes back as a new entry of DataEntry.Value holding
        /// Ifc4 AIRCOOLED. The input entry is only read, never assigned, and a new Entry is built
        /// for every result.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcCondenserTypeEnum> ConvertCondenserTypeEnum(Entry<IfcCondenserTypeEnum> original) 
        {
            // The guard runs before the switch so that an entry with no usable value keeps its own
            // Data state instead of being marked DataEntry.Value. Its Value is not looked at, and
            // the result carries the Ifc4 NULL member.
            if(original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcCondenserTypeEnum>(original.Data, NotIfc.Ifc4.IfcCondenserTypeEnum.NULL);
            }

            // Each case names the Ifc4 member of the same name explicitly rather than casting the
            // underlying number. The result therefore does not depend on the two enums giving
            // their members the same numeric values or the same order.
            switch(original.Value)
            {
                case IfcCondenserTypeEnum.WATERCOOLEDSHELLTUBE: return new Entry<NotIfc.Ifc4.IfcCondenserTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCondenserTypeEnum.WATERCOOLEDSHELLTUBE);
                case IfcCondenserTypeEnum.WATERCOOLEDSHELLCOIL: return new Entry<NotIfc.Ifc4.IfcCondenserTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCondenserTypeEnum.WATERCOOLEDSHELLCOIL);
                case IfcCondenserTypeEnum.WATERCOOLEDTUBEINTUBE: return new Entry<NotIfc.Ifc4.IfcCondenserTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCondenserTypeEnum.WATERCOOLEDTUBEINTUBE);
                case IfcCondenserTypeEnum.WATERCOOLEDBRAZEDPLATE: return new Entry<NotIfc.Ifc4.IfcCondenserTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCondenserTypeEnum.WATERCOOLEDBRAZEDPLATE);
                case IfcCondenserTypeEnum.AIRCOOLED: return new Entry<NotIfc.Ifc4.IfcCondenserTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCondenserTypeEnum.AIRCOOLED);
                case IfcCondenserTypeEnum.EVAPORATIVECOOLED: return new Entry<NotIfc.Ifc4.IfcCondenserTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCondenserTypeEnum.EVAPORATIVECOOLED);
                case IfcCondenserTypeEnum.USERDEFINED: return new Entry<NotIfc.Ifc4.IfcCondenserTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCondenserTypeEnum.USERDEFINED);
                case IfcCondenserTypeEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcCondenserTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCondenserTypeEnum.NOTDEFINED);
                // NULL shares the default branch with any value that matches no case, such as an
                // integer cast to the enum. Both return Ifc4 NULL with Data set to
                // DataEntry.Value, unlike the guard above, which keeps the incoming Data.
                case IfcCondenserTypeEnum.NULL:
                default:
                  return new Entry<NotIfc.Ifc4.IfcCondenserTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCondenserTypeEnum.NULL);
            }
        }
        
        /// <summary>
        /// Converts connection types. The three position members and NOTDEFINED each map to their
        /// Ifc4 namesakes. This enum has no USERDEFINED case, so only NULL and unlisted values
        /// reach the default.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcConnectionTypeEnum> ConvertConnectionTypeEnum(Entry<IfcConnectionTypeEnum> original) 
        {
            // Same early return as the other conversions here: the incoming Data passes through
            // unchanged and the switch is skipped.
            if(original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcConnectionTypeEnum>(original.Data, NotIfc.Ifc4.IfcConnectionTypeEnum.NULL);
            }

            switch(original.Value)
            {
                case IfcConnectionTypeEnum.ATPATH: return new Entry<NotIfc.Ifc4.IfcConnectionTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcConnectionTypeEnum.ATPATH);
                case IfcConnectionTypeEnum.ATSTART: return new Entry<NotIfc.Ifc4.IfcConnectionTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcConnectionTypeEnum.ATSTART);
                case IfcConnectionTypeEnum.ATEND: return new Entry<NotIfc.Ifc4.IfcConnectionTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcConnectionTypeEnum.ATEND);
                case IfcConnectionTypeEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcConnectionTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcConnectionTypeEnum.NOTDEFINED);
                // A NULL value inside an entry marked DataEntry.Value stays marked as holding a
                // value after conversion, so a caller that tests only Data will treat it as
                // present.
                case IfcConnectionTypeEnum.NULL:
                default:
                  return new Entry<NotIfc.Ifc4.IfcConnectionTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcConnectionTypeEnum.NULL);
            }
        }
        
        /// <summary>
        /// Converts constraint kinds. HARD, SOFT and ADVISORY keep their names. USERDEFINED and
        /// NOTDEFINED are carried across as separate members rather than folded into NULL.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcConstraintEnum> ConvertConstraintEnum(Entry<IfcConstraintEnum> original) 
        {
            if(original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcConstraintEnum>(original.Data, NotIfc.Ifc4.IfcConstraintEnum.NULL);
            }

            switch(original.Value)
            {
                case IfcConstraintEnum.HARD: return new Entry<NotIfc.Ifc4.IfcConstraintEnum>(DataEntry.Value, NotIfc.Ifc4.IfcConstraintEnum.HARD);
                case IfcConstraintEnum.SOFT: return new Entry<NotIfc.Ifc4.IfcConstraintEnum>(DataEntry.Value, NotIfc.Ifc4.IfcConstraintEnum.SOFT);
                case IfcConstraintEnum.ADVISORY: return new Entry<NotIfc.Ifc4.IfcConstraintEnum>(DataEntry.Value, NotIfc.Ifc4.IfcConstraintEnum.ADVISORY);
                case IfcConstraintEnum.USERDEFINED: return new Entry<NotIfc.Ifc4.IfcConstraintEnum>(DataEntry.Value, NotIfc.Ifc4.IfcConstraintEnum.USERDEFINED);
                case IfcConstraintEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcConstraintEnum>(DataEntry.Value, NotIfc.Ifc4.IfcConstraintEnum.NOTDEFINED);
                // Only NULL and values with no case arrive here, because each listed member
                // returns from its own case.
                case IfcConstraintEnum.NULL:
                default:
                  return new Entry<NotIfc.Ifc4.IfcConstraintEnum>(DataEntry.Value, NotIfc.Ifc4.IfcConstraintEnum.NULL);
            }
        }
        
        /// <summary>
        /// Converts cooled beam types. There are two specific members, ACTIVE and PASSIVE, plus
        /// USERDEFINED and NOTDEFINED, and each maps one to one by name.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcCooledBeamTypeEnum> ConvertCooledBeamTypeEnum(Entry<IfcCooledBeamTypeEnum> original) 
        {
            if(original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcCooledBeamTypeEnum>(original.Data, NotIfc.Ifc4.IfcCooledBeamTypeEnum.NULL);
            }

            switch(original.Value)
            {
                case IfcCooledBeamTypeEnum.ACTIVE: return new Entry<NotIfc.Ifc4.IfcCooledBeamTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCooledBeamTypeEnum.ACTIVE);
                case IfcCooledBeamTypeEnum.PASSIVE: return new Entry<NotIfc.Ifc4.IfcCooledBeamTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCooledBeamTypeEnum.PASSIVE);
                case IfcCooledBeamTypeEnum.USERDEFINED: return new Entry<NotIfc.Ifc4.IfcCooledBeamTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCooledBeamTypeEnum.USERDEFINED);
                case IfcCooledBeamTypeEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcCooledBeamTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCooledBeamTypeEnum.NOTDEFINED);
                case IfcCooledBeamTypeEnum.NULL:
                default:
                  return new Entry<NotIfc.Ifc4.IfcCooledBeamTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCooledBeamTypeEnum.NULL);
            }
        }
        
        /// <summary>
        /// Converts cooling tower types, whose three draft kinds map one to one. Trace: an entry of
        /// DataEntry.Value holding MECHANICALFORCEDDRAFT passes the guard, hits its own case, and
        /// returns a new entry of DataEntry.Value holding the Ifc4 MECHANICALFORCEDDRAFT.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcCoolingTowerTypeEnum> ConvertCoolingTowerTypeEnum(Entry<IfcCoolingTowerTypeEnum> original) 
        {
            if(original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcCoolingTowerTypeEnum>(original.Data, NotIfc.Ifc4.IfcCoolingTowerTypeEnum.NULL);
            }

            switch(original.Value)
            {
                case IfcCoolingTowerTypeEnum.NATURALDRAFT: return new Entry<NotIfc.Ifc4.IfcCoolingTowerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCoolingTowerTypeEnum.NATURALDRAFT);
                case IfcCoolingTowerTypeEnum.MECHANICALINDUCEDDRAFT: return new Entry<NotIfc.Ifc4.IfcCoolingTowerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCoolingTowerTypeEnum.MECHANICALINDUCEDDRAFT);
                case IfcCoolingTowerTypeEnum.MECHANICALFORCEDDRAFT: return new Entry<NotIfc.Ifc4.IfcCoolingTowerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCoolingTowerTypeEnum.MECHANICALFORCEDDRAFT);
                case IfcCoolingTowerTypeEnum.USERDEFINED: return new Entry<NotIfc.Ifc4.IfcCoolingTowerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCoolingTowerTypeEnum.USERDEFINED);
                case IfcCoolingTowerTypeEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcCoolingTowerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCoolingTowerTypeEnum.NOTDEFINED);
                case IfcCoolingTowerTypeEnum.NULL:
                default:
                  return new Entry<NotIfc.Ifc4.IfcCoolingTowerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCoolingTowerTypeEnum.NULL);
            }
        }
        
        /// <summary>
        /// Converts cost schedule types, with seven specific members from BUDGET to
        /// SCHEDULEOFRATES. Each maps to the Ifc4 member of the same name, so within the switch no
        /// two inputs share an output except NULL and values with no case.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcCostScheduleTypeEnum> ConvertCostScheduleTypeEnum(Entry<IfcCostScheduleTypeEnum> original) 
        {
            if(original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcCostScheduleTypeEnum>(original.Data, NotIfc.Ifc4.IfcCostScheduleTypeEnum.NULL);
            }

            switch(original.Value)
            {
                case IfcCostScheduleTypeEnum.BUDGET: return new Entry<NotIfc.Ifc4.IfcCostScheduleTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCostScheduleTypeEnum.BUDGET);
                case IfcCostScheduleTypeEnum.COSTPLAN: return new Entry<NotIfc.Ifc4.IfcCostScheduleTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCostScheduleTypeEnum.COSTPLAN);
                case IfcCostScheduleTypeEnum.ESTIMATE: return new Entry<NotIfc.Ifc4.IfcCostScheduleTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCostScheduleTypeEnum.ESTIMATE);
                case IfcCostScheduleTypeEnum.TENDER: return new Entry<NotIfc.Ifc4.IfcCostScheduleTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCostScheduleTypeEnum.TENDER);
                // PRICEDBILLOFQUANTITIES and UNPRICEDBILLOFQUANTITIES are distinct members with
                // distinct cases. Changing one of these lines does not affect the other.
                case IfcCostScheduleTypeEnum.PRICEDBILLOFQUANTITIES: return new Entry<NotIfc.Ifc4.IfcCostScheduleTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCostScheduleTypeEnum.PRICEDBILLOFQUANTITIES);
                case IfcCostScheduleTypeEnum.UNPRICEDBILLOFQUANTITIES: return new Entry<NotIfc.Ifc4.IfcCostScheduleTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCostScheduleTypeEnum.UNPRICEDBILLOFQUANTITIES);
                case IfcCostScheduleTypeEnum.SCHEDULEOFRATES: return new Entry<NotIfc.Ifc4.IfcCostScheduleTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCostScheduleTypeEnum.SCHEDULEOFRATES);
                case IfcCostScheduleTypeEnum.USERDEFINED: return new Entry<NotIfc.Ifc4.IfcCostScheduleTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCostScheduleTypeEnum.USERDEFINED);
                case IfcCostScheduleTypeEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcCostScheduleTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCostScheduleTypeEnum.NOTDEFINED);
                // An Ifc2x3 member added later without its own case would land in this default too
                // and become Ifc4 NULL marked DataEntry.Value.
                case IfcCostScheduleTypeEnum.NULL:
                default:
                  return new Entry<NotIfc.Ifc4.IfcCostScheduleTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCostScheduleTypeEnum.NULL);
            }
        }
        
        /// <summary>
        /// Converts covering types. The eight specific coverings, from CEILING to WRAPPING, map to
        /// their Ifc4 namesakes, followed by USERDEFINED and NOTDEFINED.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcCoveringTypeEnum> ConvertCoveringTypeEnum(Entry<IfcCoveringTypeEnum> original) 
        {
            // The guard again decides the Data of the result: anything but DataEntry.Value is
            // copied from the input, and the Value is ignored.
            if(original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcCoveringTypeEnum>(original.Data, NotIfc.Ifc4.IfcCoveringTypeEnum.NULL);
            }

            switch(original.Value)
            {
                case IfcCoveringTypeEnum.CEILING: return new Entry<NotIfc.Ifc4.IfcCoveringTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCoveringTypeEnum.CEILING);
                case IfcCoveringTypeEnum.FLOORING: return new Entry<NotIfc.Ifc4.IfcCoveringTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCoveringTypeEnum.FLOORING);
                case IfcCoveringTypeEnum.CLADDING: return new Entry<NotIfc.Ifc4.IfcCoveringTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCoveringTypeEnum.CLADDING);
                case IfcCoveringTypeEnum.ROOFING: return new Entry<NotIfc.Ifc4.IfcCoveringTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCoveringTypeEnum.ROOFING);
                case IfcCoveringTypeEnum.INSULATION: return new Entry<NotIfc.Ifc4.IfcCoveringTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCoveringTypeEnum.INSULATION);
                case IfcCoveringTypeEnum.MEMBRANE: return new Entry<NotIfc.Ifc4.IfcCoveringTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCoveringTypeEnum.MEMBRANE);
                case IfcCoveringTypeEnum.SLEEVING: return new Entry<NotIfc.Ifc4.IfcCoveringTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCoveringTypeEnum.SLEEVING);
                case IfcCoveringTypeEnum.WRAPPING: return new Entry<NotIfc.Ifc4.IfcCoveringTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCoveringTypeEnum.WRAPPING);
                case IfcCoveringTypeEnum.USERDEFINED: return new Entry<NotIfc.Ifc4.IfcCoveringTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCoveringTypeEnum.USERDEFINED);
                case IfcCoveringTypeEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcCoveringTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCoveringTypeEnum.NOTDEFINED);
                case IfcCoveringTypeEnum.NULL:
                default:
                  return new Entry<NotIfc.Ifc4.IfcCoveringTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCoveringTypeEnum.NULL);
            }
        }
        
        /// <summary>
        /// Converts curtain wall types, which list no specific kinds. Only USERDEFINED and
        /// NOTDEFINED have cases, so every other value, NULL included, becomes Ifc4 NULL marked
        /// DataEntry.Value.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcCurtainWallTypeEnum> ConvertCurtainWallTypeEnum(Entry<IfcCurtainWallTypeEnum> original) 
        {
            if(original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcCurtainWallTypeEnum>(original.Data, NotIfc.Ifc4.IfcCurtainWallTypeEnum.NULL);
            }

            switch(original.Value)
            {
                case IfcCurtainWallTypeEnum.USERDEFINED: return new Entry<NotIfc.Ifc4.IfcCurtainWallTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCurtainWallTypeEnum.USERDEFINED);
                case IfcCurtainWallTypeEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcCurtainWallTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCurtainWallTypeEnum.NOTDEFINED);
                case IfcCurtainWallTypeEnum.NULL:
                default:
                  return new Entry<NotIfc.Ifc4.IfcCurtainWallTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCurtainWallTypeEnum.NULL);
            }
        }
        
        /// <summary>
        /// Converts damper types. Its eleven specific members, FUMEHOODEXHAUST included, are all
        /// matched by name. Example: DataEntry.Value with GRAVITYRELIEFDAMPER returns
        /// DataEntry.Value with the Ifc4 GRAVITYRELIEFDAMPER. An entry whose Data is not
        /// DataEntry.Value returns before the switch, whatever its Value holds.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcDamperTypeEnum> ConvertDamperTypeEnum(Entry<IfcDamperTypeEnum> original) 
        {
            if(original.Data != DataEntry.Value)
            {
                return new Entry<NotIfc.Ifc4.IfcDamperTypeEnum>(original.Data, NotIfc.Ifc4.IfcDamperTypeEnum.NULL);
            }

            switch(original.Value)
            {
                case IfcDamperTypeEnum.CONTROLDAMPER: return new Entry<NotIfc.Ifc4.IfcDamperTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDamperTypeEnum.CONTROLDAMPER);
                case IfcDamperTypeEnum.FIREDAMPER: return new Entry<NotIfc.Ifc4.IfcDamperTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDamperTypeEnum.FIREDAMPER);
                case IfcDamperTypeEnum.SMOKEDAMPER: return new Entry<NotIfc.Ifc4.IfcDamperTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDamperTypeEnum.SMOKEDAMPER);
                // FIRESMOKEDAMPER has its own case separate from FIREDAMPER and SMOKEDAMPER, so
                // the combined kind is not split into either of them.
                case IfcDamperTypeEnum.FIRESMOKEDAMPER: return new Entry<NotIfc.Ifc4.IfcDamperTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDamperTypeEnum.FIRESMOKEDAMPER);
                case IfcDamperTypeEnum.BACKDRAFTDAMPER: return new Entry<NotIfc.Ifc4.IfcDamperTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDamperTypeEnum.BACKDRAFTDAMPER);
                case IfcDamperTypeEnum.RELIEFDAMPER: return new Entry<NotIfc.Ifc4.IfcDamperTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDamperTypeEnum.RELIEFDAMPER);
                case IfcDamperTypeEnum.BLASTDAMPER: return new Entry<NotIfc.Ifc4.IfcDamperTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDamperTypeEnum.BLASTDAMPER);
                case IfcDamperTypeEnum.GRAVITYDAMPER: return new Entry<NotIfc.Ifc4.IfcDamperTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDamperTypeEnum.GRAVITYDAMPER);
                case IfcDamperTypeEnum.GRAVITYRELIEFDAMPER: return new Entry<NotIfc.Ifc4.IfcDamperTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDamperTypeEnum.GRAVITYRELIEFDAMPER);
                case IfcDamperTypeEnum.BALANCINGDAMPER: return new Entry<NotIfc.Ifc4.IfcDamperTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDamperTypeEnum.BALANCINGDAMPER);
                case IfcDamperTypeEnum.FUMEHOODEXHAUST: return new Entry<NotIfc.Ifc4.IfcDamperTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDamperTypeEnum.FUMEHOODEXHAUST);
                case IfcDamperTypeEnum.USERDEFINED: return new Entry<NotIfc.Ifc4.IfcDamperTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDamperTypeEnum.USERDEFINED);
                case IfcDamperTypeEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcDamperTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDamperTypeEnum.NOTDEFINED);
                case IfcDamperTypeEnum.NULL:
                default:
                  return new Entry<NotIfc.Ifc4.IfcDamperTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDamperTypeEnum.NULL);
            }
        }
        
        /// <summary>
        /// Converts data origin values. MEASURED, PREDICTED and SIMULATED map by name, alongside
        /// USERDEFINED and NOTDEFINED. Example: an integer cast to IfcDataOriginEnum that names no
        /// member, inside an entry marked DataEntry.Value, matches no case and returns Ifc4 NULL
        /// still marked DataEntry.Value.
        /// </summary>
        private static Entry<NotIfc.Ifc4.IfcDataOriginEnum> ConvertDataOriginEnum(Entry<IfcDataOriginEnum> original) 
        {
            if(original.Data != DataEntry.Value)
            {
                // Reusing original.Data keeps whatever absence state the source entry recorded, so
                // a missing origin stays distinguishable from an explicit NULL value, which the
                // default below marks DataEntry.Value.
                return new Entry<NotIfc.Ifc4.IfcDataOriginEnum>(original.Data, NotIfc.Ifc4.IfcDataOriginEnum.NULL);
            }

            switch(original.Value)
            {
                case IfcDataOriginEnum.MEASURED: return new Entry<NotIfc.Ifc4.IfcDataOriginEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDataOriginEnum.MEASURED);
                case IfcDataOriginEnum.PREDICTED: return new Entry<NotIfc.Ifc4.IfcDataOriginEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDataOriginEnum.PREDICTED);
                case IfcDataOriginEnum.SIMULATED: return new Entry<NotIfc.Ifc4.IfcDataOriginEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDataOriginEnum.SIMULATED);
                case IfcDataOriginEnum.USERDEFINED: return new Entry<NotIfc.Ifc4.IfcDataOriginEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDataOriginEnum.USERDEFINED);
                case IfcDataOriginEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcDataOriginEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDataOriginEnum.NOTDEFINED);
                // NULL is listed beside default only to make its handling visible; removing this
                // label would not change the result, since default already catches it.
                case IfcDataOriginEnum.NULL:
                default:
                  return new Entry<NotIfc.Ifc4.IfcDataOriginEnum>(DataEntry.Value, NotIfc.Ifc4.IfcDataOriginEnum.NULL);
            }
        }
    }
}
