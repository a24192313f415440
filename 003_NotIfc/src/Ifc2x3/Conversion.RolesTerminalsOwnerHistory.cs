/*
 * Converts Ifc2x3 actor roles, air-terminal types, waste-terminal types, protective-device types
 * and owner histories into their Ifc4 counterparts inside db4. Each CustomConvert method builds
 * one Ifc4 entity with the same IfcId as its source. It passes most attributes through unchanged
 * and runs the role, change action or predefined type through a matching Convert*Enum helper. The
 * helpers share one pattern. An entry holding no value keeps its Data kind with the NULL member,
 * and a member with a same-named Ifc4 member maps one to one. A member that Ifc4 folds into
 * another is mapped to that member after an Info message naming the source id. The waste-terminal
 * helper returns a pair instead, because three of its 2x3 members become a different Ifc4 entity
 * type.
 */
using System;

namespace NotIfc.Ifc2x3
{
  public static partial class Conversion
  {
    /// <summary>
    /// Maps a 2x3 role entry to the Ifc4 role enumeration. Each listed member has an Ifc4
    /// counterpart, so no message is raised here.
    /// </summary>
    private static Entry<NotIfc.Ifc4.IfcRoleEnum> ConvertRoleEnum(IfcId ifcId, Entry<IfcRoleEnum> original)
    {
      // Entries whose Data is not Value (for example Null) are passed on with the same Data and
      // the Ifc4 NULL member, so an absent role stays absent instead of becoming a value.
      if (original.Data != DataEntry.Value)
        return new Entry<NotIfc.Ifc4.IfcRoleEnum>(original.Data, NotIfc.Ifc4.IfcRoleEnum.NULL);
      switch (original.Value)
      {
        case IfcRoleEnum.SUPPLIER: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.SUPPLIER);
        case IfcRoleEnum.MANUFACTURER: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.MANUFACTURER);
        case IfcRoleEnum.CONTRACTOR: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.CONTRACTOR);
        case IfcRoleEnum.SUBCONTRACTOR: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.SUBCONTRACTOR);
        case IfcRoleEnum.ARCHITECT: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.ARCHITECT);
        case IfcRoleEnum.STRUCTURALENGINEER: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.STRUCTURALENGINEER);
        case IfcRoleEnum.COSTENGINEER: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.COSTENGINEER);
        case IfcRoleEnum.CLIENT: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.CLIENT);
        case IfcRoleEnum.BUILDINGOWNER: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.BUILDINGOWNER);
        case IfcRoleEnum.BUILDINGOPERATOR: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.BUILDINGOPERATOR);
        case IfcRoleEnum.MECHANICALENGINEER: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.MECHANICALENGINEER);
        case IfcRoleEnum.ELECTRICALENGINEER: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.ELECTRICALENGINEER);
        case IfcRoleEnum.PROJECTMANAGER: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.PROJECTMANAGER);
        case IfcRoleEnum.FACILITIESMANAGER: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.FACILITIESMANAGER);
        case IfcRoleEnum.CIVILENGINEER: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.CIVILENGINEER);
        // The 2x3 member spelled with one M maps to the Ifc4 member spelled COMMISSIONINGENGINEER,
        // so matching the two enumerations by name alone would miss this pair.
        case IfcRoleEnum.COMISSIONINGENGINEER: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.COMMISSIONINGENGINEER);
        case IfcRoleEnum.ENGINEER: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.ENGINEER);
        case IfcRoleEnum.OWNER: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.OWNER);
        case IfcRoleEnum.CONSULTANT: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.CONSULTANT);
        case IfcRoleEnum.CONSTRUCTIONMANAGER: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.CONSTRUCTIONMANAGER);
        case IfcRoleEnum.FIELDCONSTRUCTIONMANAGER: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.FIELDCONSTRUCTIONMANAGER);
        case IfcRoleEnum.RESELLER: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.RESELLER);
        case IfcRoleEnum.USERDEFINED: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.USERDEFINED);
        // A NULL member, or any member not listed, returns Data Value with the Ifc4 NULL member.
        // This differs from the early return above, which keeps the source Data.
        case IfcRoleEnum.NULL:
        default: return new Entry<NotIfc.Ifc4.IfcRoleEnum>(DataEntry.Value, NotIfc.Ifc4.IfcRoleEnum.NULL);
      }
    }

    private static void CustomConvertActorRole(NotIfc.Ifc4.IfcDatabase db4, IfcActorRole entity2x3)
    {
      // Builds the Ifc4 actor role under db4 with the source IfcId. UserDefinedRole and
      // Description are passed as they are, and only Role is converted, so a USERDEFINED role
      // stays USERDEFINED next to its unchanged text.
      NotIfc.Ifc4.IfcActorRole entity4 = new NotIfc.Ifc4.IfcActorRole(db4, entity2x3.IfcId,
        ConvertRoleEnum(entity2x3.IfcId, entity2x3.Role),
        entity2x3.UserDefinedRole,
        entity2x3.Description);
    }

    /// <summary>
    /// Maps 2x3 air-terminal predefined types. Four 2x3 members have no same-named Ifc4 member and
    /// are folded into GRILLE or DIFFUSER, each with an Info message carrying ifcId so the loss can
    /// be traced to its entity.
    /// </summary>
    private static Entry<NotIfc.Ifc4.IfcAirTerminalTypeEnum> ConvertAirTerminalTypeEnum(IfcId ifcId, Entry<IfcAirTerminalTypeEnum> original)
    {
      if (original.Data != DataEntry.Value)
        return new Entry<NotIfc.Ifc4.IfcAirTerminalTypeEnum>(original.Data, NotIfc.Ifc4.IfcAirTerminalTypeEnum.NULL);
      switch (original.Value)
      {
        case IfcAirTerminalTypeEnum.GRILLE: return new Entry<NotIfc.Ifc4.IfcAirTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirTerminalTypeEnum.GRILLE);
        // LINEARGRILLE becomes GRILLE. The linear distinction is not kept in the converted value
        // and survives only in the message.
        case IfcAirTerminalTypeEnum.LINEARGRILLE:
          Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, $"Ifc2x3.IfcAirTerminalType {ifcId.ToIfcString()} : Converting Ifc2x3.IfcAirTerminalTypeEnum.LINEARGRILLE to Ifc4.IfcAirTerminalTypeEnum.GRILLE.");
          return new Entry<NotIfc.Ifc4.IfcAirTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirTerminalTypeEnum.GRILLE);
        case IfcAirTerminalTypeEnum.REGISTER: return new Entry<NotIfc.Ifc4.IfcAirTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirTerminalTypeEnum.REGISTER);
        case IfcAirTerminalTypeEnum.DIFFUSER: return new Entry<NotIfc.Ifc4.IfcAirTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirTerminalTypeEnum.DIFFUSER);
        // EYEBALL, IRIS and LINEARDIFFUSER all collapse to DIFFUSER, so after conversion these
        // three cannot be told apart by predefined type. Each case logs its own source member
        // name.
        case IfcAirTerminalTypeEnum.EYEBALL:
          Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, $"Ifc2x3.IfcAirTerminalType {ifcId.ToIfcString()} : Converting Ifc2x3.IfcAirTerminalTypeEnum.EYEBALL to Ifc4.IfcAirTerminalTypeEnum.DIFFUSER.");
          return new Entry<NotIfc.Ifc4.IfcAirTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirTerminalTypeEnum.DIFFUSER);
        case IfcAirTerminalTypeEnum.IRIS:
          Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, $"Ifc2x3.IfcAirTerminalType {ifcId.ToIfcString()} : Converting Ifc2x3.IfcAirTerminalTypeEnum.IRIS to Ifc4.IfcAirTerminalTypeEnum.DIFFUSER.");
          return new Entry<NotIfc.Ifc4.IfcAirTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirTerminalTypeEnum.DIFFUSER);
        case IfcAirTerminalTypeEnum.LINEARDIFFUSER:
          Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, $"Ifc2x3.IfcAirTerminalType {ifcId.ToIfcString()} : Converting Ifc2x3.IfcAirTerminalTypeEnum.LINEARDIFFUSER to Ifc4.IfcAirTerminalTypeEnum.DIFFUSER.");
          return new Entry<NotIfc.Ifc4.IfcAirTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirTerminalTypeEnum.DIFFUSER);
        case IfcAirTerminalTypeEnum.USERDEFINED: return new Entry<NotIfc.Ifc4.IfcAirTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirTerminalTypeEnum.USERDEFINED);
        case IfcAirTerminalTypeEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcAirTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirTerminalTypeEnum.NOTDEFINED);
        case IfcAirTerminalTypeEnum.NULL:
        // As with roles, NULL or an unlisted member yields Data Value with the Ifc4 NULL member.
        default: return new Entry<NotIfc.Ifc4.IfcAirTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcAirTerminalTypeEnum.NULL);
      }
    }

    private static void CustomConvertAirTerminalType(NotIfc.Ifc4.IfcDatabase db4, IfcAirTerminalType entity2x3)
    {
      // Every attribute except PredefinedType is handed through from the 2x3 entity. IfcId serves
      // both as the new entity's id and as the id quoted in the enum helper's messages.
      NotIfc.Ifc4.IfcAirTerminalType entity4 = new NotIfc.Ifc4.IfcAirTerminalType(
        db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description,
        entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag,
        entity2x3.ElementType,
        ConvertAirTerminalTypeEnum(entity2x3.IfcId, entity2x3.PredefinedType));
    }

    /// <summary>
    /// Splits one 2x3 waste-terminal type into a pair: the first item is the Ifc4 waste-terminal
    /// type and the second is the Ifc4 interceptor type. At most one item ends with Data Value, and
    /// the other keeps the Null defaults prepared below. The method takes no id, so none of its
    /// remappings are reported.
    /// </summary>
    private static (Entry<NotIfc.Ifc4.IfcWasteTerminalTypeEnum>, Entry<NotIfc.Ifc4.IfcInterceptorTypeEnum>) ConvertWasteTerminalTypeEnum(Entry<IfcWasteTerminalTypeEnum> original)
    {
      // Both defaults start as Null with the NULL member, and each return reuses whichever of them
      // it does not replace.
      Entry<NotIfc.Ifc4.IfcWasteTerminalTypeEnum> terminalType = new Entry<NotIfc.Ifc4.IfcWasteTerminalTypeEnum>(DataEntry.Null, NotIfc.Ifc4.IfcWasteTerminalTypeEnum.NULL);
      Entry<NotIfc.Ifc4.IfcInterceptorTypeEnum> interceptorType = new Entry<NotIfc.Ifc4.IfcInterceptorTypeEnum>(DataEntry.Null, NotIfc.Ifc4.IfcInterceptorTypeEnum.NULL);

      // An unset source keeps its Data kind on the waste-terminal side. The interceptor side stays
      // Null, which leads the caller to build a waste-terminal type.
      if (original.Data != DataEntry.Value)
        return (new Entry<NotIfc.Ifc4.IfcWasteTerminalTypeEnum>(original.Data, NotIfc.Ifc4.IfcWasteTerminalTypeEnum.NULL), interceptorType);
      switch (original.Value)
      {
        case IfcWasteTerminalTypeEnum.FLOORTRAP: return (new Entry<NotIfc.Ifc4.IfcWasteTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWasteTerminalTypeEnum.FLOORTRAP), interceptorType);
        case IfcWasteTerminalTypeEnum.FLOORWASTE: return (new Entry<NotIfc.Ifc4.IfcWasteTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWasteTerminalTypeEnum.FLOORWASTE), interceptorType);
        case IfcWasteTerminalTypeEnum.GULLYSUMP: return (new Entry<NotIfc.Ifc4.IfcWasteTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWasteTerminalTypeEnum.GULLYSUMP), interceptorType);
        case IfcWasteTerminalTypeEnum.GULLYTRAP: return (new Entry<NotIfc.Ifc4.IfcWasteTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWasteTerminalTypeEnum.GULLYTRAP), interceptorType);
        // The three interceptor members move to the interceptor side. For example,
        // GREASEINTERCEPTOR gives (Null NULL, Value GREASE), OILINTERCEPTOR gives OIL and
        // PETROLINTERCEPTOR gives PETROL.
        case IfcWasteTerminalTypeEnum.GREASEINTERCEPTOR: return (terminalType, new Entry<NotIfc.Ifc4.IfcInterceptorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcInterceptorTypeEnum.GREASE));
        case IfcWasteTerminalTypeEnum.OILINTERCEPTOR: return (terminalType, new Entry<NotIfc.Ifc4.IfcInterceptorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcInterceptorTypeEnum.OIL));
        case IfcWasteTerminalTypeEnum.PETROLINTERCEPTOR: return (terminalType, new Entry<NotIfc.Ifc4.IfcInterceptorTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcInterceptorTypeEnum.PETROL));
        case IfcWasteTerminalTypeEnum.ROOFDRAIN: return (new Entry<NotIfc.Ifc4.IfcWasteTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWasteTerminalTypeEnum.ROOFDRAIN), interceptorType);
        case IfcWasteTerminalTypeEnum.WASTEDISPOSALUNIT: return (new Entry<NotIfc.Ifc4.IfcWasteTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWasteTerminalTypeEnum.WASTEDISPOSALUNIT), interceptorType);
        case IfcWasteTerminalTypeEnum.WASTETRAP: return (new Entry<NotIfc.Ifc4.IfcWasteTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWasteTerminalTypeEnum.WASTETRAP), interceptorType);
        case IfcWasteTerminalTypeEnum.USERDEFINED: return (new Entry<NotIfc.Ifc4.IfcWasteTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWasteTerminalTypeEnum.USERDEFINED), interceptorType);
        case IfcWasteTerminalTypeEnum.NOTDEFINED: return (new Entry<NotIfc.Ifc4.IfcWasteTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWasteTerminalTypeEnum.NOTDEFINED), interceptorType);
        // NULL or an unlisted member gives a waste-terminal entry with Data Value and the NULL
        // member, so the caller still builds an IfcWasteTerminalType.
        case IfcWasteTerminalTypeEnum.NULL:
        default: return (new Entry<NotIfc.Ifc4.IfcWasteTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcWasteTerminalTypeEnum.NULL), interceptorType);
      }
    }

    /// <summary>
    /// Builds exactly one Ifc4 entity for the 2x3 waste-terminal type, either an interceptor type
    /// or a waste-terminal type, chosen from the pair returned by ConvertWasteTerminalTypeEnum.
    /// Both branches use the same IfcId and shared attributes; only the entity class and predefined
    /// type differ.
    /// </summary>
    private static void CustomConvertWasteTerminalType(NotIfc.Ifc4.IfcDatabase db4, IfcWasteTerminalType entity2x3)
    {
      var (predefinedType4w, predefinedType4i) = ConvertWasteTerminalTypeEnum(entity2x3.PredefinedType);
      // The interceptor entry has Data Value only for the three interceptor members, so testing it
      // alone decides the branch. For example, OILINTERCEPTOR builds an IfcInterceptorType with
      // OIL, while FLOORTRAP or an unset type falls to the else branch.
      if (predefinedType4i.Data == DataEntry.Value)
      {
        NotIfc.Ifc4.IfcInterceptorType entity4i = new NotIfc.Ifc4.IfcInterceptorType(
          db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description,
          entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag,
          entity2x3.ElementType, predefinedType4i);
      }
      else
      {
        // Reached for every other case, including an unset source, whose waste-terminal entry
        // carries the source Data with the NULL member.
        NotIfc.Ifc4.IfcWasteTerminalType entity4w = new NotIfc.Ifc4.IfcWasteTerminalType(
          db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description,
          entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag,
          entity2x3.ElementType, predefinedType4w);
      }
    }

    /// <summary>
    /// Maps 2x3 protective-device types. Only EARTHFAILUREDEVICE lacks a same-named Ifc4 member and
    /// is remapped with an Info message; the rest map one to one.
    /// </summary>
    private static Entry<NotIfc.Ifc4.IfcProtectiveDeviceTypeEnum> ConvertProtectiveDeviceTypeEnum(IfcId ifcId, Entry<IfcProtectiveDeviceTypeEnum> original)
    {
      if (original.Data != DataEntry.Value)
        return new Entry<NotIfc.Ifc4.IfcProtectiveDeviceTypeEnum>(original.Data, NotIfc.Ifc4.IfcProtectiveDeviceTypeEnum.NULL);
      switch (original.Value)
      {
        case IfcProtectiveDeviceTypeEnum.FUSEDISCONNECTOR: return new Entry<NotIfc.Ifc4.IfcProtectiveDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcProtectiveDeviceTypeEnum.FUSEDISCONNECTOR);
        case IfcProtectiveDeviceTypeEnum.CIRCUITBREAKER: return new Entry<NotIfc.Ifc4.IfcProtectiveDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcProtectiveDeviceTypeEnum.CIRCUITBREAKER);
        // EARTHFAILUREDEVICE becomes EARTHLEAKAGECIRCUITBREAKER, and the message quotes the source
        // id so the changed entity can be found.
        case IfcProtectiveDeviceTypeEnum.EARTHFAILUREDEVICE:
          Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, $"Ifc2x3.ProtectiveDeviceType {ifcId.ToIfcString()} : Converting Ifc2x3.IfcProtectiveDeviceTypeEnum.EARTHFAILUREDEVICE to Ifc4.IfcProtectiveDeviceTypeEnum.EARTHLEAKAGECIRCUITBREAKER.");
          return new Entry<NotIfc.Ifc4.IfcProtectiveDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcProtectiveDeviceTypeEnum.EARTHLEAKAGECIRCUITBREAKER);
        case IfcProtectiveDeviceTypeEnum.RESIDUALCURRENTCIRCUITBREAKER: return new Entry<NotIfc.Ifc4.IfcProtectiveDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcProtectiveDeviceTypeEnum.RESIDUALCURRENTCIRCUITBREAKER);
        case IfcProtectiveDeviceTypeEnum.RESIDUALCURRENTSWITCH: return new Entry<NotIfc.Ifc4.IfcProtectiveDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcProtectiveDeviceTypeEnum.RESIDUALCURRENTSWITCH);
        case IfcProtectiveDeviceTypeEnum.VARISTOR: return new Entry<NotIfc.Ifc4.IfcProtectiveDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcProtectiveDeviceTypeEnum.VARISTOR);
        case IfcProtectiveDeviceTypeEnum.USERDEFINED: return new Entry<NotIfc.Ifc4.IfcProtectiveDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcProtectiveDeviceTypeEnum.USERDEFINED);
        case IfcProtectiveDeviceTypeEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcProtectiveDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcProtectiveDeviceTypeEnum.NOTDEFINED);
        // NULL or an unlisted member again yields Data Value with the NULL member rather than the
        // source Data.
        case IfcProtectiveDeviceTypeEnum.NULL:
        default: return new Entry<NotIfc.Ifc4.IfcProtectiveDeviceTypeEnum>(DataEntry.Value, NotIfc.Ifc4.IfcProtectiveDeviceTypeEnum.NULL);
      }
    }

    private static void CustomConvertProtectiveDeviceType(NotIfc.Ifc4.IfcDatabase db4, IfcProtectiveDeviceType entity2x3)
    {
      // As with the other type conversions, the attributes are copied through and only the
      // predefined type is converted, using the entity's IfcId for any message.
      NotIfc.Ifc4.IfcProtectiveDeviceType entity4 = new NotIfc.Ifc4.IfcProtectiveDeviceType(
        db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description,
        entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag,
        entity2x3.ElementType,
        ConvertProtectiveDeviceTypeEnum(entity2x3.IfcId, entity2x3.PredefinedType));
    }

    /// <summary>
    /// Maps 2x3 change actions for owner histories. The two combined 2x3 members are each reduced
    /// to a single Ifc4 action, with an Info message carrying the owner-history id.
    /// </summary>
    private static Entry<NotIfc.Ifc4.IfcChangeActionEnum> ConvertChangeActionEnum(IfcId ifcId, Entry<IfcChangeActionEnum> original)
    {
      if (original.Data != DataEntry.Value)
        return new Entry<NotIfc.Ifc4.IfcChangeActionEnum>(original.Data, NotIfc.Ifc4.IfcChangeActionEnum.NULL);
      switch (original.Value)
      {
        case IfcChangeActionEnum.NOCHANGE: return new Entry<NotIfc.Ifc4.IfcChangeActionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcChangeActionEnum.NOCHANGE);
        case IfcChangeActionEnum.MODIFIED: return new Entry<NotIfc.Ifc4.IfcChangeActionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcChangeActionEnum.MODIFIED);
        case IfcChangeActionEnum.ADDED: return new Entry<NotIfc.Ifc4.IfcChangeActionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcChangeActionEnum.ADDED);
        case IfcChangeActionEnum.DELETED: return new Entry<NotIfc.Ifc4.IfcChangeActionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcChangeActionEnum.DELETED);
        // MODIFIEDADDED keeps only its ADDED part, and MODIFIEDDELETED below keeps only its
        // DELETED part. The modification half is dropped from the value and remains only in the
        // message.
        case IfcChangeActionEnum.MODIFIEDADDED:
          Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, $"Ifc2x3.IfcOwnerHistory {ifcId.ToIfcString()} : Converting Ifc2x3.IfcChangeActionEnum.MODIFIEDADDED to Ifc4.IfcChangeActionEnum.ADDED.");
          return new Entry<NotIfc.Ifc4.IfcChangeActionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcChangeActionEnum.ADDED);
        case IfcChangeActionEnum.MODIFIEDDELETED:
          Obtevia.Messages.Handle(Obtevia.Messages.Type.Info, $"Ifc2x3.IfcOwnerHistory {ifcId.ToIfcString()} : Converting Ifc2x3.IfcChangeActionEnum.MODIFIEDDELETED to Ifc4.IfcChangeActionEnum.DELETED.");
          return new Entry<NotIfc.Ifc4.IfcChangeActionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcChangeActionEnum.DELETED);
        // An unset ChangeAction was already returned above with its own Data, so only a NULL or
        // unlisted member with Data Value reaches this line.
        case IfcChangeActionEnum.NULL:
        default: return new Entry<NotIfc.Ifc4.IfcChangeActionEnum>(DataEntry.Value, NotIfc.Ifc4.IfcChangeActionEnum.NULL);
      }
    }

    private static void CustomConvertOwnerHistory(NotIfc.Ifc4.IfcDatabase db4, IfcOwnerHistory entity2x3)
    {
      // Builds the Ifc4 owner history with the same IfcId. Users, applications and both dates pass
      // through unchanged. State goes through ConvertStateEnum, which receives no id, and
      // ChangeAction goes through ConvertChangeActionEnum, which receives the id for its messages.
      NotIfc.Ifc4.IfcOwnerHistory entity4 = new NotIfc.Ifc4.IfcOwnerHistory(
        db4, entity2x3.IfcId, entity2x3.OwningUser, entity2x3.OwningApplication,
        ConvertStateEnum(entity2x3.State),
        ConvertChangeActionEnum(entity2x3.IfcId, entity2x3.ChangeAction),
        entity2x3.LastModifiedDate, entity2x3.LastModifyingUser, entity2x3.LastModifyingApplication, entity2x3.CreationDate);
    }
  }
}
