/*
 * Translates IFC2x3 enumeration values, each wrapped in an Entry, into the matching IFC4
 * enumeration values for fourteen enumerations, from object type to project order type. Each
 * static method in this part of the partial Conversion class reads the Entry's Data state first.
 * Any state other than DataEntry.Value is passed on unchanged, paired with the IFC4 NULL member. A
 * Value state has its enum mapped to the IFC4 member of the same name and is rewrapped under
 * DataEntry.Value. The methods share no state and need no particular call order.
 */
namespace NotIfc.Ifc2x3;
public static partial class Conversion
{
    /// <summary>
    /// Maps an IFC2x3 object type Entry to an IFC4 one. For example, an input whose Data is Value
    /// and whose Value is GROUP returns an Entry of (DataEntry.Value, Ifc4 GROUP). The switch
    /// patterns name members without a prefix, so they resolve to the enum in this file's own
    /// namespace, the source type.
    /// </summary>
    static Entry<Ifc4.IfcObjectTypeEnum> ConvertObjectTypeEnum(Entry<Ifc2x3.IfcObjectTypeEnum> original)
    {
        // The Data state decides the path: the enum is read only when Data says a value is
        // actually held.
        var orginalData = original.Data;
        // Every non-Value state, whatever it is, takes this early return, so the input's enum
        // member is never inspected for those entries.
        if (orginalData != DataEntry.Value)
        {
            // The original state is carried over unchanged and the enum slot gets NULL as a
            // placeholder, so the caller can still tell why no value is present.
            return new Entry<Ifc4.IfcObjectTypeEnum>(orginalData, Ifc4.IfcObjectTypeEnum.NULL);
        }
        var orginalValue = original.Value;
        // Arms are tested top to bottom and each named member maps to the same name. The discard
        // arm catches integers cast to the enum that match no named member, and turns them into
        // NULL. Without it, such an input would make the switch expression throw at runtime.
        var convertedValue = orginalValue switch
        {
            (IfcObjectTypeEnum.PRODUCT) => Ifc4.IfcObjectTypeEnum.PRODUCT,
            (IfcObjectTypeEnum.PROCESS) => Ifc4.IfcObjectTypeEnum.PROCESS,
            (IfcObjectTypeEnum.CONTROL) => Ifc4.IfcObjectTypeEnum.CONTROL,
            (IfcObjectTypeEnum.RESOURCE) => Ifc4.IfcObjectTypeEnum.RESOURCE,
            (IfcObjectTypeEnum.ACTOR) => Ifc4.IfcObjectTypeEnum.ACTOR,
            (IfcObjectTypeEnum.GROUP) => Ifc4.IfcObjectTypeEnum.GROUP,
            (IfcObjectTypeEnum.PROJECT) => Ifc4.IfcObjectTypeEnum.PROJECT,
            (IfcObjectTypeEnum.NOTDEFINED) => Ifc4.IfcObjectTypeEnum.NOTDEFINED,
            (IfcObjectTypeEnum.NULL) => Ifc4.IfcObjectTypeEnum.NULL,
            _ => Ifc4.IfcObjectTypeEnum.NULL,
        };
        // The result is always tagged Value on this path. This holds even when the mapped member
        // is NULL, as it is for an input NULL or an unnamed number.
        return new Entry<Ifc4.IfcObjectTypeEnum>(DataEntry.Value, convertedValue);
    }

    /// <summary>
    /// Converts an occupant type, such as TENANT or LETTINGAGENT, with the same two paths. A
    /// non-Value input returns early with NULL, and a Value input is mapped by name. USERDEFINED
    /// and NOTDEFINED are carried across as ordinary members, not folded into NULL.
    /// </summary>
    static Entry<Ifc4.IfcOccupantTypeEnum> ConvertOccupantTypeEnum(Entry<Ifc2x3.IfcOccupantTypeEnum> original)
    {
        var orginalData = original.Data;
        if (orginalData != DataEntry.Value)
        {
            return new Entry<Ifc4.IfcOccupantTypeEnum>(orginalData, Ifc4.IfcOccupantTypeEnum.NULL);
        }
        var orginalValue = original.Value;
        var convertedValue = orginalValue switch
        {
            (IfcOccupantTypeEnum.ASSIGNEE) => Ifc4.IfcOccupantTypeEnum.ASSIGNEE,
            (IfcOccupantTypeEnum.ASSIGNOR) => Ifc4.IfcOccupantTypeEnum.ASSIGNOR,
            (IfcOccupantTypeEnum.LESSEE) => Ifc4.IfcOccupantTypeEnum.LESSEE,
            (IfcOccupantTypeEnum.LESSOR) => Ifc4.IfcOccupantTypeEnum.LESSOR,
            (IfcOccupantTypeEnum.LETTINGAGENT) => Ifc4.IfcOccupantTypeEnum.LETTINGAGENT,
            (IfcOccupantTypeEnum.OWNER) => Ifc4.IfcOccupantTypeEnum.OWNER,
            (IfcOccupantTypeEnum.TENANT) => Ifc4.IfcOccupantTypeEnum.TENANT,
            (IfcOccupantTypeEnum.USERDEFINED) => Ifc4.IfcOccupantTypeEnum.USERDEFINED,
            (IfcOccupantTypeEnum.NOTDEFINED) => Ifc4.IfcOccupantTypeEnum.NOTDEFINED,
            (IfcOccupantTypeEnum.NULL) => Ifc4.IfcOccupantTypeEnum.NULL,
            _ => Ifc4.IfcOccupantTypeEnum.NULL,
        };
        // The mapped member is wrapped fresh with DataEntry.Value rather than reusing the input's
        // state.
        return new Entry<Ifc4.IfcOccupantTypeEnum>(DataEntry.Value, convertedValue);
    }

    /// <summary>
    /// Converts the three outlet kinds and the two placeholder members by name. Any state other
    /// than Value keeps its state and gets NULL.
    /// </summary>
    static Entry<Ifc4.IfcOutletTypeEnum> ConvertOutletTypeEnum(Entry<Ifc2x3.IfcOutletTypeEnum> original)
    {
        var orginalData = original.Data;
        if (orginalData != DataEntry.Value)
        {
            return new Entry<Ifc4.IfcOutletTypeEnum>(orginalData, Ifc4.IfcOutletTypeEnum.NULL);
        }
        var orginalValue = original.Value;
        // Six named arms plus the discard arm. Any value without a named arm, for example a stray
        // integer, leaves here as NULL.
        var convertedValue = orginalValue switch
        {
            (IfcOutletTypeEnum.AUDIOVISUALOUTLET) => Ifc4.IfcOutletTypeEnum.AUDIOVISUALOUTLET,
            (IfcOutletTypeEnum.COMMUNICATIONSOUTLET) => Ifc4.IfcOutletTypeEnum.COMMUNICATIONSOUTLET,
            (IfcOutletTypeEnum.POWEROUTLET) => Ifc4.IfcOutletTypeEnum.POWEROUTLET,
            (IfcOutletTypeEnum.USERDEFINED) => Ifc4.IfcOutletTypeEnum.USERDEFINED,
            (IfcOutletTypeEnum.NOTDEFINED) => Ifc4.IfcOutletTypeEnum.NOTDEFINED,
            (IfcOutletTypeEnum.NULL) => Ifc4.IfcOutletTypeEnum.NULL,
            _ => Ifc4.IfcOutletTypeEnum.NULL,
        };
        return new Entry<Ifc4.IfcOutletTypeEnum>(DataEntry.Value, convertedValue);
    }

    /// <summary>
    /// Converts the permeable covering operation (GRILL, LOUVER, SCREEN and the placeholders). The
    /// same early return for non-Value states applies.
    /// </summary>
    static Entry<Ifc4.IfcPermeableCoveringOperationEnum> ConvertPermeableCoveringOperationEnum(Entry<Ifc2x3.IfcPermeableCoveringOperationEnum> original)
    {
        var orginalData = original.Data;
        if (orginalData != DataEntry.Value)
        {
            return new Entry<Ifc4.IfcPermeableCoveringOperationEnum>(orginalData, Ifc4.IfcPermeableCoveringOperationEnum.NULL);
        }
        var orginalValue = original.Value;
        var convertedValue = orginalValue switch
        {
            (IfcPermeableCoveringOperationEnum.GRILL) => Ifc4.IfcPermeableCoveringOperationEnum.GRILL,
            (IfcPermeableCoveringOperationEnum.LOUVER) => Ifc4.IfcPermeableCoveringOperationEnum.LOUVER,
            (IfcPermeableCoveringOperationEnum.SCREEN) => Ifc4.IfcPermeableCoveringOperationEnum.SCREEN,
            (IfcPermeableCoveringOperationEnum.USERDEFINED) => Ifc4.IfcPermeableCoveringOperationEnum.USERDEFINED,
            (IfcPermeableCoveringOperationEnum.NOTDEFINED) => Ifc4.IfcPermeableCoveringOperationEnum.NOTDEFINED,
            (IfcPermeableCoveringOperationEnum.NULL) => Ifc4.IfcPermeableCoveringOperationEnum.NULL,
            _ => Ifc4.IfcPermeableCoveringOperationEnum.NULL,
        };
        return new Entry<Ifc4.IfcPermeableCoveringOperationEnum>(DataEntry.Value, convertedValue);
    }

    /// <summary>
    /// Converts the two-way physical-or-virtual choice. Besides NULL, NOTDEFINED is the only
    /// placeholder; this enum has no USERDEFINED arm to map.
    /// </summary>
    static Entry<Ifc4.IfcPhysicalOrVirtualEnum> ConvertPhysicalOrVirtualEnum(Entry<Ifc2x3.IfcPhysicalOrVirtualEnum> original)
    {
        var orginalData = original.Data;
        if (orginalData != DataEntry.Value)
        {
            return new Entry<Ifc4.IfcPhysicalOrVirtualEnum>(orginalData, Ifc4.IfcPhysicalOrVirtualEnum.NULL);
        }
        var orginalValue = original.Value;
        // Tracing an example: VIRTUAL with Data Value matches the second arm and returns (Value,
        // Ifc4 VIRTUAL).
        var convertedValue = orginalValue switch
        {
            (IfcPhysicalOrVirtualEnum.PHYSICAL) => Ifc4.IfcPhysicalOrVirtualEnum.PHYSICAL,
            (IfcPhysicalOrVirtualEnum.VIRTUAL) => Ifc4.IfcPhysicalOrVirtualEnum.VIRTUAL,
            (IfcPhysicalOrVirtualEnum.NOTDEFINED) => Ifc4.IfcPhysicalOrVirtualEnum.NOTDEFINED,
            (IfcPhysicalOrVirtualEnum.NULL) => Ifc4.IfcPhysicalOrVirtualEnum.NULL,
            _ => Ifc4.IfcPhysicalOrVirtualEnum.NULL,
        };
        return new Entry<Ifc4.IfcPhysicalOrVirtualEnum>(DataEntry.Value, convertedValue);
    }

    /// <summary>
    /// Converts the pile construction method, member for member, including the underscore-named
    /// ones such as CAST_IN_PLACE and PREFAB_STEEL.
    /// </summary>
    static Entry<Ifc4.IfcPileConstructionEnum> ConvertPileConstructionEnum(Entry<Ifc2x3.IfcPileConstructionEnum> original)
    {
        var orginalData = original.Data;
        if (orginalData != DataEntry.Value)
        {
            return new Entry<Ifc4.IfcPileConstructionEnum>(orginalData, Ifc4.IfcPileConstructionEnum.NULL);
        }
        var orginalValue = original.Value;
        var convertedValue = orginalValue switch
        {
            (IfcPileConstructionEnum.CAST_IN_PLACE) => Ifc4.IfcPileConstructionEnum.CAST_IN_PLACE,
            (IfcPileConstructionEnum.COMPOSITE) => Ifc4.IfcPileConstructionEnum.COMPOSITE,
            (IfcPileConstructionEnum.PRECAST_CONCRETE) => Ifc4.IfcPileConstructionEnum.PRECAST_CONCRETE,
            (IfcPileConstructionEnum.PREFAB_STEEL) => Ifc4.IfcPileConstructionEnum.PREFAB_STEEL,
            (IfcPileConstructionEnum.USERDEFINED) => Ifc4.IfcPileConstructionEnum.USERDEFINED,
            (IfcPileConstructionEnum.NOTDEFINED) => Ifc4.IfcPileConstructionEnum.NOTDEFINED,
            (IfcPileConstructionEnum.NULL) => Ifc4.IfcPileConstructionEnum.NULL,
            _ => Ifc4.IfcPileConstructionEnum.NULL,
        };
        return new Entry<Ifc4.IfcPileConstructionEnum>(DataEntry.Value, convertedValue);
    }

    /// <summary>
    /// Converts the pile type (COHESION, FRICTION, SUPPORT and placeholders). Non-Value states keep
    /// their state with NULL as the value.
    /// </summary>
    static Entry<Ifc4.IfcPileTypeEnum> ConvertPileTypeEnum(Entry<Ifc2x3.IfcPileTypeEnum> original)
    {
        var orginalData = original.Data;
        if (orginalData != DataEntry.Value)
        {
            return new Entry<Ifc4.IfcPileTypeEnum>(orginalData, Ifc4.IfcPileTypeEnum.NULL);
        }
        var orginalValue = original.Value;
        var convertedValue = orginalValue switch
        {
            (IfcPileTypeEnum.COHESION) => Ifc4.IfcPileTypeEnum.COHESION,
            (IfcPileTypeEnum.FRICTION) => Ifc4.IfcPileTypeEnum.FRICTION,
            (IfcPileTypeEnum.SUPPORT) => Ifc4.IfcPileTypeEnum.SUPPORT,
            (IfcPileTypeEnum.USERDEFINED) => Ifc4.IfcPileTypeEnum.USERDEFINED,
            (IfcPileTypeEnum.NOTDEFINED) => Ifc4.IfcPileTypeEnum.NOTDEFINED,
            (IfcPileTypeEnum.NULL) => Ifc4.IfcPileTypeEnum.NULL,
            _ => Ifc4.IfcPileTypeEnum.NULL,
        };
        return new Entry<Ifc4.IfcPileTypeEnum>(DataEntry.Value, convertedValue);
    }

    /// <summary>
    /// Converts the pipe fitting type. This switch has the most arms among the fitting and segment
    /// methods: seven kinds plus USERDEFINED, NOTDEFINED and NULL.
    /// </summary>
    static Entry<Ifc4.IfcPipeFittingTypeEnum> ConvertPipeFittingTypeEnum(Entry<Ifc2x3.IfcPipeFittingTypeEnum> original)
    {
        var orginalData = original.Data;
        if (orginalData != DataEntry.Value)
        {
            return new Entry<Ifc4.IfcPipeFittingTypeEnum>(orginalData, Ifc4.IfcPipeFittingTypeEnum.NULL);
        }
        var orginalValue = original.Value;
        var convertedValue = orginalValue switch
        {
            (IfcPipeFittingTypeEnum.BEND) => Ifc4.IfcPipeFittingTypeEnum.BEND,
            (IfcPipeFittingTypeEnum.CONNECTOR) => Ifc4.IfcPipeFittingTypeEnum.CONNECTOR,
            (IfcPipeFittingTypeEnum.ENTRY) => Ifc4.IfcPipeFittingTypeEnum.ENTRY,
            (IfcPipeFittingTypeEnum.EXIT) => Ifc4.IfcPipeFittingTypeEnum.EXIT,
            (IfcPipeFittingTypeEnum.JUNCTION) => Ifc4.IfcPipeFittingTypeEnum.JUNCTION,
            (IfcPipeFittingTypeEnum.OBSTRUCTION) => Ifc4.IfcPipeFittingTypeEnum.OBSTRUCTION,
            (IfcPipeFittingTypeEnum.TRANSITION) => Ifc4.IfcPipeFittingTypeEnum.TRANSITION,
            (IfcPipeFittingTypeEnum.USERDEFINED) => Ifc4.IfcPipeFittingTypeEnum.USERDEFINED,
            (IfcPipeFittingTypeEnum.NOTDEFINED) => Ifc4.IfcPipeFittingTypeEnum.NOTDEFINED,
            (IfcPipeFittingTypeEnum.NULL) => Ifc4.IfcPipeFittingTypeEnum.NULL,
            _ => Ifc4.IfcPipeFittingTypeEnum.NULL,
        };
        return new Entry<Ifc4.IfcPipeFittingTypeEnum>(DataEntry.Value, convertedValue);
    }

    /// <summary>
    /// Converts the pipe segment type, including GUTTER and SPOOL, by name. Unknown numbers fall to
    /// NULL through the discard arm.
    /// </summary>
    static Entry<Ifc4.IfcPipeSegmentTypeEnum> ConvertPipeSegmentTypeEnum(Entry<Ifc2x3.IfcPipeSegmentTypeEnum> original)
    {
        var orginalData = original.Data;
        if (orginalData != DataEntry.Value)
        {
            return new Entry<Ifc4.IfcPipeSegmentTypeEnum>(orginalData, Ifc4.IfcPipeSegmentTypeEnum.NULL);
        }
        var orginalValue = original.Value;
        var convertedValue = orginalValue switch
        {
            (IfcPipeSegmentTypeEnum.FLEXIBLESEGMENT) => Ifc4.IfcPipeSegmentTypeEnum.FLEXIBLESEGMENT,
            (IfcPipeSegmentTypeEnum.RIGIDSEGMENT) => Ifc4.IfcPipeSegmentTypeEnum.RIGIDSEGMENT,
            (IfcPipeSegmentTypeEnum.GUTTER) => Ifc4.IfcPipeSegmentTypeEnum.GUTTER,
            (IfcPipeSegmentTypeEnum.SPOOL) => Ifc4.IfcPipeSegmentTypeEnum.SPOOL,
            (IfcPipeSegmentTypeEnum.USERDEFINED) => Ifc4.IfcPipeSegmentTypeEnum.USERDEFINED,
            (IfcPipeSegmentTypeEnum.NOTDEFINED) => Ifc4.IfcPipeSegmentTypeEnum.NOTDEFINED,
            (IfcPipeSegmentTypeEnum.NULL) => Ifc4.IfcPipeSegmentTypeEnum.NULL,
            _ => Ifc4.IfcPipeSegmentTypeEnum.NULL,
        };
        return new Entry<Ifc4.IfcPipeSegmentTypeEnum>(DataEntry.Value, convertedValue);
    }

    /// <summary>
    /// Converts the plate type; only CURTAIN_PANEL and SHEET are concrete kinds here, besides the
    /// placeholders.
    /// </summary>
    static Entry<Ifc4.IfcPlateTypeEnum> ConvertPlateTypeEnum(Entry<Ifc2x3.IfcPlateTypeEnum> original)
    {
        var orginalData = original.Data;
        if (orginalData != DataEntry.Value)
        {
            return new Entry<Ifc4.IfcPlateTypeEnum>(orginalData, Ifc4.IfcPlateTypeEnum.NULL);
        }
        var orginalValue = original.Value;
        var convertedValue = orginalValue switch
        {
            (IfcPlateTypeEnum.CURTAIN_PANEL) => Ifc4.IfcPlateTypeEnum.CURTAIN_PANEL,
            (IfcPlateTypeEnum.SHEET) => Ifc4.IfcPlateTypeEnum.SHEET,
            (IfcPlateTypeEnum.USERDEFINED) => Ifc4.IfcPlateTypeEnum.USERDEFINED,
            (IfcPlateTypeEnum.NOTDEFINED) => Ifc4.IfcPlateTypeEnum.NOTDEFINED,
            (IfcPlateTypeEnum.NULL) => Ifc4.IfcPlateTypeEnum.NULL,
            _ => Ifc4.IfcPlateTypeEnum.NULL,
        };
        return new Entry<Ifc4.IfcPlateTypeEnum>(DataEntry.Value, convertedValue);
    }

    /// <summary>
    /// Converts the procedure type. Each of the three ADVICE_ members maps to its own IFC4
    /// namesake, so they stay distinct after conversion.
    /// </summary>
    static Entry<Ifc4.IfcProcedureTypeEnum> ConvertProcedureTypeEnum(Entry<Ifc2x3.IfcProcedureTypeEnum> original)
    {
        var orginalData = original.Data;
        if (orginalData != DataEntry.Value)
        {
            return new Entry<Ifc4.IfcProcedureTypeEnum>(orginalData, Ifc4.IfcProcedureTypeEnum.NULL);
        }
        var orginalValue = original.Value;
        var convertedValue = orginalValue switch
        {
            (IfcProcedureTypeEnum.ADVICE_CAUTION) => Ifc4.IfcProcedureTypeEnum.ADVICE_CAUTION,
            (IfcProcedureTypeEnum.ADVICE_NOTE) => Ifc4.IfcProcedureTypeEnum.ADVICE_NOTE,
            (IfcProcedureTypeEnum.ADVICE_WARNING) => Ifc4.IfcProcedureTypeEnum.ADVICE_WARNING,
            (IfcProcedureTypeEnum.CALIBRATION) => Ifc4.IfcProcedureTypeEnum.CALIBRATION,
            (IfcProcedureTypeEnum.DIAGNOSTIC) => Ifc4.IfcProcedureTypeEnum.DIAGNOSTIC,
            (IfcProcedureTypeEnum.SHUTDOWN) => Ifc4.IfcProcedureTypeEnum.SHUTDOWN,
            (IfcProcedureTypeEnum.STARTUP) => Ifc4.IfcProcedureTypeEnum.STARTUP,
            (IfcProcedureTypeEnum.USERDEFINED) => Ifc4.IfcProcedureTypeEnum.USERDEFINED,
            (IfcProcedureTypeEnum.NOTDEFINED) => Ifc4.IfcProcedureTypeEnum.NOTDEFINED,
            (IfcProcedureTypeEnum.NULL) => Ifc4.IfcProcedureTypeEnum.NULL,
            _ => Ifc4.IfcProcedureTypeEnum.NULL,
        };
        return new Entry<Ifc4.IfcProcedureTypeEnum>(DataEntry.Value, convertedValue);
    }

    /// <summary>
    /// Converts the profile type, which has only CURVE and AREA. There is no NOTDEFINED or
    /// USERDEFINED arm, so apart from those two members everything becomes NULL.
    /// </summary>
    static Entry<Ifc4.IfcProfileTypeEnum> ConvertProfileTypeEnum(Entry<Ifc2x3.IfcProfileTypeEnum> original)
    {
        var orginalData = original.Data;
        if (orginalData != DataEntry.Value)
        {
            return new Entry<Ifc4.IfcProfileTypeEnum>(orginalData, Ifc4.IfcProfileTypeEnum.NULL);
        }
        var orginalValue = original.Value;
        // Explicit arms exist only for CURVE, AREA and NULL; any other underlying value goes
        // through the discard arm to NULL.
        var convertedValue = orginalValue switch
        {
            (IfcProfileTypeEnum.CURVE) => Ifc4.IfcProfileTypeEnum.CURVE,
            (IfcProfileTypeEnum.AREA) => Ifc4.IfcProfileTypeEnum.AREA,
            (IfcProfileTypeEnum.NULL) => Ifc4.IfcProfileTypeEnum.NULL,
            _ => Ifc4.IfcProfileTypeEnum.NULL,
        };
        return new Entry<Ifc4.IfcProfileTypeEnum>(DataEntry.Value, convertedValue);
    }

    /// <summary>
    /// Converts the projected-or-true-length choice. Like the profile type, this enum has no
    /// placeholder arms other than NULL.
    /// </summary>
    static Entry<Ifc4.IfcProjectedOrTrueLengthEnum> ConvertProjectedOrTrueLengthEnum(Entry<Ifc2x3.IfcProjectedOrTrueLengthEnum> original)
    {
        var orginalData = original.Data;
        if (orginalData != DataEntry.Value)
        {
            return new Entry<Ifc4.IfcProjectedOrTrueLengthEnum>(orginalData, Ifc4.IfcProjectedOrTrueLengthEnum.NULL);
        }
        var orginalValue = original.Value;
        // Example: TRUE_LENGTH with Data Value gives (Value, Ifc4 TRUE_LENGTH); an unnamed integer
        // gives (Value, Ifc4 NULL).
        var convertedValue = orginalValue switch
        {
            (IfcProjectedOrTrueLengthEnum.PROJECTED_LENGTH) => Ifc4.IfcProjectedOrTrueLengthEnum.PROJECTED_LENGTH,
            (IfcProjectedOrTrueLengthEnum.TRUE_LENGTH) => Ifc4.IfcProjectedOrTrueLengthEnum.TRUE_LENGTH,
            (IfcProjectedOrTrueLengthEnum.NULL) => Ifc4.IfcProjectedOrTrueLengthEnum.NULL,
            _ => Ifc4.IfcProjectedOrTrueLengthEnum.NULL,
        };
        return new Entry<Ifc4.IfcProjectedOrTrueLengthEnum>(DataEntry.Value, convertedValue);
    }

    /// <summary>
    /// Converts the project order type, such as CHANGEORDER or WORKORDER, plus the placeholders. It
    /// follows the same early return and name-for-name mapping as the other methods.
    /// </summary>
    static Entry<Ifc4.IfcProjectOrderTypeEnum> ConvertProjectOrderTypeEnum(Entry<Ifc2x3.IfcProjectOrderTypeEnum> original)
    {
        var orginalData = original.Data;
        if (orginalData != DataEntry.Value)
        {
            return new Entry<Ifc4.IfcProjectOrderTypeEnum>(orginalData, Ifc4.IfcProjectOrderTypeEnum.NULL);
        }
        var orginalValue = original.Value;
        var convertedValue = orginalValue switch
        {
            (IfcProjectOrderTypeEnum.CHANGEORDER) => Ifc4.IfcProjectOrderTypeEnum.CHANGEORDER,
            (IfcProjectOrderTypeEnum.MAINTENANCEWORKORDER) => Ifc4.IfcProjectOrderTypeEnum.MAINTENANCEWORKORDER,
            (IfcProjectOrderTypeEnum.MOVEORDER) => Ifc4.IfcProjectOrderTypeEnum.MOVEORDER,
            (IfcProjectOrderTypeEnum.PURCHASEORDER) => Ifc4.IfcProjectOrderTypeEnum.PURCHASEORDER,
            (IfcProjectOrderTypeEnum.WORKORDER) => Ifc4.IfcProjectOrderTypeEnum.WORKORDER,
            (IfcProjectOrderTypeEnum.USERDEFINED) => Ifc4.IfcProjectOrderTypeEnum.USERDEFINED,
            (IfcProjectOrderTypeEnum.NOTDEFINED) => Ifc4.IfcProjectOrderTypeEnum.NOTDEFINED,
            (IfcProjectOrderTypeEnum.NULL) => Ifc4.IfcProjectOrderTypeEnum.NULL,
            _ => Ifc4.IfcProjectOrderTypeEnum.NULL,
        };
        // As in every method here, a Value input always comes back tagged Value; only the enum
        // member may turn into NULL.
        return new Entry<Ifc4.IfcProjectOrderTypeEnum>(DataEntry.Value, convertedValue);
    }

}
