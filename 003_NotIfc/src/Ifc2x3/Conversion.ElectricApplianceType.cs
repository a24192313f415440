/*
 * Converts IFC 2x3 predefined-type enums for electric appliance types and controller types into
 * their IFC 4 counterparts, as part of the static partial Conversion class. In IFC 4 some electric
 * appliance kinds belong to other entity classes. ConvertElectricApplianceTypeEnum therefore
 * returns a four-slot tuple with one slot per possible IFC 4 enum.
 * CustomConvertElectricApplianceType reads that tuple to decide which IFC 4 entity to build and
 * copies the 2x3 attributes across unchanged. Each mapping that renames a value or moves it to
 * another enum is reported through Messages.Handle as a warning; the controller enum maps onto a
 * single IFC 4 enum, merging some values.
 */
using System;
using NotIfc.Ifc4;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public static partial class Conversion
    {
        #region Ifc2x3.IfcAudioVisualApplianceTypeEnum => Ifc4.IfcAudioVisualApplianceTypeEnum,Ifc4.IfcCommunicationsApplianceTypeEnum,Ifc4.IfcElectricApplianceTypeEnum,Ifc4.IfcSpaceHeaterTypeEnum
        /// <summary>
        /// Maps one 2x3 electric appliance value onto the IFC 4 enum that now holds it. When the
        /// input Data is Value, exactly one slot of the result has Data set to Value and the other
        /// three are the shared null entries. CustomConvertElectricApplianceType relies on this to
        /// choose a single entity class. When the input is not Value, no slot is Value, and the
        /// input's Data state rides in the electric slot.
        /// </summary>
        static (Entry<Ifc4.IfcAudioVisualApplianceTypeEnum> AudioVisual,
                Entry<Ifc4.IfcCommunicationsApplianceTypeEnum> Communications,
                Entry<Ifc4.IfcElectricApplianceTypeEnum> Electric,
                Entry<Ifc4.IfcSpaceHeaterTypeEnum> Heater) ConvertElectricApplianceTypeEnum(IfcId ifcId, Entry<IfcElectricApplianceTypeEnum> original)
        {
            // These four placeholders carry DataEntry.Null together with each enum's NULL member.
            // The caller's "Data == DataEntry.Value" tests therefore skip every slot that was not
            // chosen.
            Entry<Ifc4.IfcAudioVisualApplianceTypeEnum> nullAudio = new Entry<Ifc4.IfcAudioVisualApplianceTypeEnum>(DataEntry.Null, NotIfc.Ifc4.IfcAudioVisualApplianceTypeEnum.NULL);
            Entry<Ifc4.IfcCommunicationsApplianceTypeEnum> nullComm = new Entry<Ifc4.IfcCommunicationsApplianceTypeEnum>(DataEntry.Null, NotIfc.Ifc4.IfcCommunicationsApplianceTypeEnum.NULL);
            Entry<Ifc4.IfcElectricApplianceTypeEnum> nullElec = new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Null, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.NULL);
            Entry<Ifc4.IfcSpaceHeaterTypeEnum> nullHeater = new Entry<Ifc4.IfcSpaceHeaterTypeEnum>(DataEntry.Null, NotIfc.Ifc4.IfcSpaceHeaterTypeEnum.NULL);
            // An input that is not Value keeps its own Data state in the electric slot, with NULL
            // as the enum placeholder. The caller then falls through to IfcElectricApplianceType
            // and keeps that state. For example, a Null input gives (Null, Null, Null, Null), all
            // with NULL enum values.
            if (original.Data != DataEntry.Value) return (nullAudio, nullComm, new Entry<Ifc4.IfcElectricApplianceTypeEnum>(original.Data, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.NULL), nullHeater);
            switch (original.Value)
            {
                // COMPUTER fills the communications slot instead of the electric one, so the
                // caller builds an IfcCommunicationsApplianceType. The warning records that the
                // value changes enum.
                case IfcElectricApplianceTypeEnum.COMPUTER:
                {
                    Messages.Handle(Messages.Type.Warning, $"Ifc2x3.IfcElectricApplianceType {ImportIO.ToIfcString(ifcId)} : Converting Ifc2x3.IfcElectricApplianceTypeEnum.COMPUTER to Ifc4.IfcCommunicationsApplianceTypeEnum.COMPUTER.");
                    return (nullAudio, new  Entry<Ifc4.IfcCommunicationsApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCommunicationsApplianceTypeEnum.COMPUTER), nullElec, nullHeater);
                }
                // DIRECTWATERHEATER, INDIRECTWATERHEATER and WATERHEATER all become
                // FREESTANDINGWATERHEATER. After conversion the three 2x3 values can no longer be
                // told apart, which is why each one warns.
                case IfcElectricApplianceTypeEnum.DIRECTWATERHEATER:
                {
                    Messages.Handle(Messages.Type.Warning, $"Ifc2x3.IfcElectricApplianceType {ImportIO.ToIfcString(ifcId)} : Converting Ifc2x3.IfcElectricApplianceTypeEnum.DIRECTWATERHEATER to Ifc4.IfcElectricApplianceTypeEnum.FREESTANDINGWATERHEATER.");
                    return (nullAudio, nullComm, new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.FREESTANDINGWATERHEATER), nullHeater);
                }
                // Values whose name is the same in both schemas pass straight through into the
                // electric slot, with no warning.
                case IfcElectricApplianceTypeEnum.DISHWASHER:
                    return (nullAudio, nullComm, new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.DISHWASHER), nullHeater);
                case IfcElectricApplianceTypeEnum.ELECTRICCOOKER:
                    return (nullAudio, nullComm, new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.ELECTRICCOOKER), nullHeater);
                // ELECTRICHEATER stays an electric appliance but is renamed to
                // FREESTANDINGELECTRICHEATER, so it warns. RADIANTHEATER, by contrast, moves to
                // the space heater enum.
                case IfcElectricApplianceTypeEnum.ELECTRICHEATER:
                {
                    Messages.Handle(Messages.Type.Warning, $"Ifc2x3.IfcElectricApplianceType {ImportIO.ToIfcString(ifcId)} : Converting Ifc2x3.IfcElectricApplianceTypeEnum.ELECTRICHEATER to Ifc4.IfcElectricApplianceTypeEnum.FREESTANDINGELECTRICHEATER.");
                    return (nullAudio, nullComm, new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.FREESTANDINGELECTRICHEATER), nullHeater);
                }
                // FACSIMILE moves to the communications enum under the different name FAX.
                case IfcElectricApplianceTypeEnum.FACSIMILE:
                {
                    Messages.Handle(Messages.Type.Warning, $"Ifc2x3.IfcElectricApplianceType {ImportIO.ToIfcString(ifcId)} : Converting Ifc2x3.IfcElectricApplianceTypeEnum.FACSIMILE to Ifc4.IfcCommunicationsApplianceTypeEnum.FAX.");
                    return (nullAudio, new Entry<Ifc4.IfcCommunicationsApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCommunicationsApplianceTypeEnum.FAX), nullElec, nullHeater);
                }
                case IfcElectricApplianceTypeEnum.FREESTANDINGFAN:
                    return (nullAudio, nullComm, new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.FREESTANDINGFAN), nullHeater);
                case IfcElectricApplianceTypeEnum.FREEZER:
                    return (nullAudio, nullComm, new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.FREEZER), nullHeater);
                case IfcElectricApplianceTypeEnum.FRIDGE_FREEZER:
                    return (nullAudio, nullComm, new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.FRIDGE_FREEZER), nullHeater);
                case IfcElectricApplianceTypeEnum.HANDDRYER:
                    return (nullAudio, nullComm, new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.HANDDRYER), nullHeater);
                case IfcElectricApplianceTypeEnum.INDIRECTWATERHEATER:
                {
                    Messages.Handle(Messages.Type.Warning, $"Ifc2x3.IfcElectricApplianceType {ImportIO.ToIfcString(ifcId)} : Converting Ifc2x3.IfcElectricApplianceTypeEnum.INDIRECTWATERHEATER to Ifc4.IfcElectricApplianceTypeEnum.FREESTANDINGWATERHEATER.");
                    return (nullAudio, nullComm, new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.FREESTANDINGWATERHEATER), nullHeater);
                }
                case IfcElectricApplianceTypeEnum.MICROWAVE:
                    return (nullAudio, nullComm, new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.MICROWAVE), nullHeater);
                case IfcElectricApplianceTypeEnum.PHOTOCOPIER:
                    return (nullAudio, nullComm, new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.PHOTOCOPIER), nullHeater);
                // PRINTER keeps its name but changes enum, from electric to communications, so it
                // still warns.
                case IfcElectricApplianceTypeEnum.PRINTER:
                {
                    Messages.Handle(Messages.Type.Warning, $"Ifc2x3.IfcElectricApplianceType {ImportIO.ToIfcString(ifcId)} : Converting Ifc2x3.IfcElectricApplianceTypeEnum.PRINTER to Ifc4.IfcCommunicationsApplianceTypeEnum.PRINTER.");
                    return (nullAudio, new Entry<Ifc4.IfcCommunicationsApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCommunicationsApplianceTypeEnum.PRINTER), nullElec, nullHeater);
                }
                case IfcElectricApplianceTypeEnum.REFRIGERATOR:
                    return (nullAudio, nullComm, new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.REFRIGERATOR), nullHeater);
                // RADIANTHEATER is the only case that fills the space heater slot, which makes the
                // caller build an IfcSpaceHeaterType with RADIATOR.
                case IfcElectricApplianceTypeEnum.RADIANTHEATER:
                {
                    Messages.Handle(Messages.Type.Warning, $"Ifc2x3.IfcElectricApplianceType {ImportIO.ToIfcString(ifcId)} : Converting Ifc2x3.IfcElectricApplianceTypeEnum.RADIANTHEATER to Ifc4.IfcSpaceHeaterTypeEnum.RADIATOR.");
                    return (nullAudio, nullComm, nullElec, new Entry<Ifc4.IfcSpaceHeaterTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcSpaceHeaterTypeEnum.RADIATOR));
                }
                // SCANNER keeps its name and moves to the communications enum, like PRINTER and
                // COMPUTER.
                case IfcElectricApplianceTypeEnum.SCANNER:
                {
                    Messages.Handle(Messages.Type.Warning, $"Ifc2x3.IfcElectricApplianceType {ImportIO.ToIfcString(ifcId)} : Converting Ifc2x3.IfcElectricApplianceTypeEnum.SCANNER to Ifc4.IfcCommunicationsApplianceTypeEnum.SCANNER.");
                    return (nullAudio, new Entry<Ifc4.IfcCommunicationsApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcCommunicationsApplianceTypeEnum.SCANNER), nullElec, nullHeater);
                }
                // TELEPHONE goes to the audio-visual enum, not the communications enum. It is one
                // of only two cases that lead to an IfcAudioVisualApplianceType.
                case IfcElectricApplianceTypeEnum.TELEPHONE:
                {
                    Messages.Handle(Messages.Type.Warning, $"Ifc2x3.IfcElectricApplianceType {ImportIO.ToIfcString(ifcId)} : Converting Ifc2x3.IfcElectricApplianceTypeEnum.TELEPHONE to Ifc4.IfcAudioVisualApplianceTypeEnum.TELEPHONE.");
                    return (new Entry<Ifc4.IfcAudioVisualApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAudioVisualApplianceTypeEnum.TELEPHONE), nullComm, nullElec, nullHeater);
                }
                case IfcElectricApplianceTypeEnum.TUMBLEDRYER:
                    return (nullAudio, nullComm, new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.TUMBLEDRYER), nullHeater);
                // TV is renamed to DISPLAY in the audio-visual enum, the second case that fills
                // the audio slot.
                case IfcElectricApplianceTypeEnum.TV:
                {
                    Messages.Handle(Messages.Type.Warning, $"Ifc2x3.IfcElectricApplianceType {ImportIO.ToIfcString(ifcId)} : Converting Ifc2x3.IfcElectricApplianceTypeEnum.TV to Ifc4.IfcAudioVisualApplianceTypeEnum.DISPLAY.");
                    return (new Entry<Ifc4.IfcAudioVisualApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAudioVisualApplianceTypeEnum.DISPLAY), nullComm, nullElec, nullHeater);
                }
                case IfcElectricApplianceTypeEnum.VENDINGMACHINE:
                    return (nullAudio, nullComm, new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.VENDINGMACHINE), nullHeater);
                case IfcElectricApplianceTypeEnum.WASHINGMACHINE:
                    return (nullAudio, nullComm, new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.WASHINGMACHINE), nullHeater);
                case IfcElectricApplianceTypeEnum.WATERHEATER:
                {
                    Messages.Handle(Messages.Type.Warning, $"Ifc2x3.IfcElectricApplianceType {ImportIO.ToIfcString(ifcId)} : Converting Ifc2x3.IfcElectricApplianceTypeEnum.WATERHEATER to Ifc4.IfcElectricApplianceTypeEnum.FREESTANDINGWATERHEATER.");
                    return (nullAudio, nullComm, new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.FREESTANDINGWATERHEATER), nullHeater);
                }
                // WATERCOOLER becomes FREESTANDINGWATERCOOLER in the electric enum, a rename that
                // warns.
                case IfcElectricApplianceTypeEnum.WATERCOOLER:
                {
                    Messages.Handle(Messages.Type.Warning, $"Ifc2x3.IfcElectricApplianceType {ImportIO.ToIfcString(ifcId)} : Converting Ifc2x3.IfcElectricApplianceTypeEnum.WATERCOOLER to Ifc4.IfcElectricApplianceTypeEnum.FREESTANDINGWATERCOOLER.");
                    return (nullAudio, nullComm, new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.FREESTANDINGWATERCOOLER), nullHeater);
                }
                // USERDEFINED and NOTDEFINED carry over by the same name in the electric enum.
                case IfcElectricApplianceTypeEnum.USERDEFINED:
                    return (nullAudio, nullComm, new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.USERDEFINED), nullHeater);
                case IfcElectricApplianceTypeEnum.NOTDEFINED:
                    return (nullAudio, nullComm, new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.NOTDEFINED), nullHeater);
                // NULL, and any value not listed above, produce a Value-tagged NULL in the
                // electric slot. This differs from the early return, where the Data state is
                // copied from the input instead of being set to Value.
                case IfcElectricApplianceTypeEnum.NULL:
                default:
                    return (nullAudio, nullComm, new Entry<Ifc4.IfcElectricApplianceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcElectricApplianceTypeEnum.NULL), nullHeater);
            }
        }
        /// <summary>
        /// Builds the IFC 4 replacement for one 2x3 IfcElectricApplianceType in db4. The
        /// constructed entity reuses the 2x3 IfcId and GlobalId and the other attributes, so only
        /// the entity class and the predefined type change. Only one entity is created per call.
        /// </summary>
        static void CustomConvertElectricApplianceType(Ifc4.IfcDatabase db4, Ifc2x3.IfcElectricApplianceType entity2x3)
        {
            // The enum conversion runs first and may log a value-level warning. The entity-level
            // warnings below add a second message when the class changes.
            var (audioType, commType, elecType, heaterType) = ConvertElectricApplianceTypeEnum(entity2x3.IfcId, entity2x3.PredefinedType);
            // The slots are checked in the order audio, communications, heater. Because at most
            // one slot is Value, the first match is the only match and the order does not change
            // the result.
            if (audioType.Data == DataEntry.Value)
            {
                Messages.Handle(Messages.Type.Warning, $"Converting Ifc2x3.IfcElectricApplianceType {ImportIO.ToIfcString(entity2x3.IfcId)} to Ifc4.IfcAudioVisualApplianceType.");
                // The new object is not assigned. The call is made for what the constructor does
                // with db4, the database and IfcId it receives.
                new NotIfc.Ifc4.IfcAudioVisualApplianceType(db4,
                    entity2x3.IfcId,
                    entity2x3.GlobalId,
                    entity2x3.OwnerHistory,
                    entity2x3.Name,
                    entity2x3.Description,
                    entity2x3.ApplicableOccurrence,
                    entity2x3.HasPropertySets,
                    entity2x3.RepresentationMaps,
                    entity2x3.Tag,
                    entity2x3.ElementType,
                    audioType);
                // Returning here stops the method from also reaching the IfcElectricApplianceType
                // fallback, which would otherwise create a second entity for the same IfcId.
                return;
            }
            // Reached for COMPUTER, FACSIMILE, PRINTER and SCANNER, the cases that fill the
            // communications slot.
            if (commType.Data == DataEntry.Value)
            {
                Messages.Handle(Messages.Type.Warning, $"Converting Ifc2x3.IfcElectricApplianceType {ImportIO.ToIfcString(entity2x3.IfcId)} to Ifc4.IfcCommunicationsApplianceType.");
                new NotIfc.Ifc4.IfcCommunicationsApplianceType(db4,
                    entity2x3.IfcId,
                    entity2x3.GlobalId,
                    entity2x3.OwnerHistory,
                    entity2x3.Name,
                    entity2x3.Description,
                    entity2x3.ApplicableOccurrence,
                    entity2x3.HasPropertySets,
                    entity2x3.RepresentationMaps,
                    entity2x3.Tag,
                    entity2x3.ElementType,
                    commType);
                return;
            }
            // Reached only for RADIANTHEATER. The attribute list passed on is the same as in the
            // other branches, only the entity class and the enum differ.
            if (heaterType.Data == DataEntry.Value)
            {
                Messages.Handle(Messages.Type.Warning, $"Converting Ifc2x3.IfcElectricApplianceType {ImportIO.ToIfcString(entity2x3.IfcId)} to Ifc4.IfcSpaceHeaterType.");
                new NotIfc.Ifc4.IfcSpaceHeaterType(db4,
                    entity2x3.IfcId,
                    entity2x3.GlobalId,
                    entity2x3.OwnerHistory,
                    entity2x3.Name,
                    entity2x3.Description,
                    entity2x3.ApplicableOccurrence,
                    entity2x3.HasPropertySets,
                    entity2x3.RepresentationMaps,
                    entity2x3.Tag,
                    entity2x3.ElementType,
                    heaterType);
                return;
            }
            // This fallback handles every other case: values kept in the electric enum,
            // USERDEFINED, NOTDEFINED and NULL, and inputs whose PredefinedType is not Value. In
            // that last case elecType carries the original Data state. No entity-level warning is
            // issued because the class stays the same.
            new NotIfc.Ifc4.IfcElectricApplianceType(db4,
                entity2x3.IfcId,
                entity2x3.GlobalId,
                entity2x3.OwnerHistory,
                entity2x3.Name,
                entity2x3.Description,
                entity2x3.ApplicableOccurrence,
                entity2x3.HasPropertySets,
                entity2x3.RepresentationMaps,
                entity2x3.Tag,
                entity2x3.ElementType,
                elecType);
        }
        #endregion
        #region Ifc2x3.IfcControllerTypeEnum => Ifc4.IfcControllerTypeEnum
        /// <summary>
        /// Maps a 2x3 controller predefined type onto the single IFC 4 controller enum. Values with
        /// no IFC 4 equivalent are merged into a nearby value and a warning is logged. The entity
        /// class is never changed, so one Entry is returned.
        /// </summary>
        static Entry<Ifc4.IfcControllerTypeEnum> ConvertControllerTypeEnum(IfcId ifcId, Entry<IfcControllerTypeEnum> original)
        {
            // A missing or non-Value input keeps its Data state, with NULL as the placeholder enum
            // value, like the electric appliance conversion.
            if (original.Data != DataEntry.Value) return new Entry<Ifc4.IfcControllerTypeEnum>(original.Data, NotIfc.Ifc4.IfcControllerTypeEnum.NULL);
            switch (original.Value)
            {
                // FLOATING and PROPORTIONAL exist in both schemas and pass through silently.
                case IfcControllerTypeEnum.FLOATING:
                    return new Entry<Ifc4.IfcControllerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcControllerTypeEnum.FLOATING);
                case IfcControllerTypeEnum.PROPORTIONAL:
                    return new Entry<Ifc4.IfcControllerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcControllerTypeEnum.PROPORTIONAL);
                // PROPORTIONALINTEGRAL and PROPORTIONALINTEGRALDERIVATIVE both collapse to
                // PROPORTIONAL. After conversion, a PI or PID controller cannot be told apart from
                // a plain proportional one, hence the warnings.
                case IfcControllerTypeEnum.PROPORTIONALINTEGRAL:
                {
                    Messages.Handle(Messages.Type.Warning, $"Ifc2x3.IfcControllerType {ImportIO.ToIfcString(ifcId)} : Converting Ifc2x3.IfcControllerTypeEnum.PROPORTIONALINTEGRAL to Ifc4.IfcControllerTypeEnum.PROPORTIONAL.");
                    return new Entry<Ifc4.IfcControllerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcControllerTypeEnum.PROPORTIONAL);
                }
                case IfcControllerTypeEnum.PROPORTIONALINTEGRALDERIVATIVE:
                {
                    Messages.Handle(Messages.Type.Warning, $"Ifc2x3.IfcControllerType {ImportIO.ToIfcString(ifcId)} : Converting Ifc2x3.IfcControllerTypeEnum.PROPORTIONALINTEGRALDERIVATIVE to Ifc4.IfcControllerTypeEnum.PROPORTIONAL.");
                    return new Entry<Ifc4.IfcControllerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcControllerTypeEnum.PROPORTIONAL);
                }
                // TIMEDTWOPOSITION merges into TWOPOSITION, so the timing distinction is dropped.
                case IfcControllerTypeEnum.TIMEDTWOPOSITION:
                {
                    Messages.Handle(Messages.Type.Warning, $"Ifc2x3.IfcControllerType {ImportIO.ToIfcString(ifcId)} : Converting Ifc2x3.IfcControllerTypeEnum.TIMEDTWOPOSITION to Ifc4.IfcControllerTypeEnum.TWOPOSITION.");
                    return new Entry<Ifc4.IfcControllerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcControllerTypeEnum.TWOPOSITION);
                }
                // TWOPOSITION, USERDEFINED and NOTDEFINED map by the same name without a warning.
                case IfcControllerTypeEnum.TWOPOSITION:
                    return new Entry<Ifc4.IfcControllerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcControllerTypeEnum.TWOPOSITION);
                case IfcControllerTypeEnum.USERDEFINED:
                    return new Entry<Ifc4.IfcControllerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcControllerTypeEnum.USERDEFINED);
                case IfcControllerTypeEnum.NOTDEFINED:
                    return new Entry<Ifc4.IfcControllerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcControllerTypeEnum.NOTDEFINED);
                // NULL and any unlisted value give a Value-tagged NULL, as in the electric
                // appliance mapping, rather than copying the input's Data state.
                case IfcControllerTypeEnum.NULL:
                default:
                    return new Entry<Ifc4.IfcControllerTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcControllerTypeEnum.NULL);
            }
        }
        #endregion
    }
}
