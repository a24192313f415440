/*
 * Declares a flat set of byte-backed enumerations, each a closed list of upper-case labels with no
 * methods, attributes or shared state. Every enumeration pins NULL to 0 and lets the other members
 * take 1, 2, 3 and onward in declaration order, so a zero-initialised field, a new array slot or
 * default(T) reads as NULL rather than as a real label. Most lists end with USERDEFINED then
 * NOTDEFINED, but several end otherwise or have neither. Because every value is positional, member
 * order is part of the meaning wherever the number is stored, sent or compared.
 */
namespace NotIfc.Ifc4
{
    /// <summary>
    /// Values follow position: ANCHORBOLT is 1, BOLT 2, up to STUDSHEARCONNECTOR 10, USERDEFINED 11
    /// and NOTDEFINED 12. Inserting a label between existing ones renumbers every later member, so
    /// a byte saved under the old numbering comes back as a different label; even adding one just
    /// before USERDEFINED moves the two catch-all members up by one.
    /// </summary>
    public enum IfcMechanicalFastenerTypeEnum : byte
    {
        /// <summary>
        /// NULL at 0 keeps "no value given" apart from NOTDEFINED at 12, which is a label someone
        /// picked; the same split holds in every enumeration below that has both.
        /// </summary>
        NULL = 0,
        ANCHORBOLT,
        BOLT,
        DOWEL,
        NAIL,
        NAILPLATE,
        RIVET,
        SCREW,
        SHEARCONNECTOR,
        STAPLE,
        STUDSHEARCONNECTOR,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcMedicalDeviceTypeEnum : byte
    {
        NULL = 0,
        AIRSTATION,
        FEEDAIRUNIT,
        OXYGENGENERATOR,
        OXYGENPLANT,
        VACUUMSTATION,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// STUD here is 12, while STUD in IfcReinforcingBarRoleEnum is 4: equal names in different
    /// enumerations share no number, so casting one type to another through its byte yields
    /// whatever label sits at that position, not the same name.
    /// </summary>
    public enum IfcMemberTypeEnum : byte
    {
        NULL = 0,
        BRACE,
        CHORD,
        COLLAR,
        MEMBER,
        MULLION,
        PLATE,
        POST,
        PURLIN,
        RAFTER,
        STRINGER,
        STRUT,
        STUD,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcMotorConnectionTypeEnum : byte
    {
        NULL = 0,
        BELTDRIVE,
        COUPLING,
        DIRECTDRIVE,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// NULL is the only member, so every defined value of this type equals its default and carries
    /// nothing beyond the type itself; any other byte cast into it is an undefined value.
    /// </summary>
    public enum IfcNullStyle : byte
    {
        NULL = 0
    }

    /// <summary>
    /// Has NOTDEFINED (8) but no USERDEFINED, unlike most lists here, so a check that expects both
    /// catch-all labels finds only one in this type.
    /// </summary>
    public enum IfcObjectTypeEnum : byte
    {
        NULL = 0,
        PRODUCT,
        PROCESS,
        CONTROL,
        RESOURCE,
        ACTOR,
        GROUP,
        PROJECT,
        NOTDEFINED
    }

    public enum IfcOpeningElementTypeEnum : byte
    {
        NULL = 0,
        OPENING,
        RECESS,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcOutletTypeEnum : byte
    {
        NULL = 0,
        AUDIOVISUALOUTLET,
        COMMUNICATIONSOUTLET,
        POWEROUTLET,
        DATAOUTLET,
        TELEPHONEOUTLET,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// Only the two catch-all labels exist besides NULL, with USERDEFINED at 1 and NOTDEFINED at 2;
    /// IfcProjectionElementTypeEnum and IfcReinforcingMeshTypeEnum below have the same shape and
    /// numbers.
    /// </summary>
    public enum IfcPerformanceHistoryTypeEnum : byte
    {
        NULL = 0,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcPermeableCoveringOperationEnum : byte
    {
        NULL = 0,
        GRILL,
        LOUVER,
        SCREEN,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcPermitTypeEnum : byte
    {
        NULL = 0,
        ACCESS,
        BUILDING,
        WORK,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// Ends at NOTDEFINED 3 after PHYSICAL 1 and VIRTUAL 2, with no USERDEFINED member.
    /// </summary>
    public enum IfcPhysicalOrVirtualEnum : byte
    {
        NULL = 0,
        PHYSICAL,
        VIRTUAL,
        NOTDEFINED
    }

    public enum IfcPileConstructionEnum : byte
    {
        NULL = 0,
        CAST_IN_PLACE,
        COMPOSITE,
        PRECAST_CONCRETE,
        PREFAB_STEEL,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcPileTypeEnum : byte
    {
        NULL = 0,
        BORED,
        DRIVEN,
        JETGROUTING,
        COHESION,
        FRICTION,
        SUPPORT,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcPipeFittingTypeEnum : byte
    {
        NULL = 0,
        BEND,
        CONNECTOR,
        ENTRY,
        EXIT,
        JUNCTION,
        OBSTRUCTION,
        TRANSITION,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcPipeSegmentTypeEnum : byte
    {
        NULL = 0,
        CULVERT,
        FLEXIBLESEGMENT,
        RIGIDSEGMENT,
        GUTTER,
        SPOOL,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcPlateTypeEnum : byte
    {
        NULL = 0,
        CURTAIN_PANEL,
        SHEET,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// Has no catch-all members: CURVE3D is 1, PCURVE_S1 2 and PCURVE_S2 3, so NULL is the only
    /// value outside the three real choices; the same holds for the profile, length, bar-surface
    /// and section enumerations below.
    /// </summary>
    public enum IfcPreferredSurfaceCurveRepresentation : byte
    {
        NULL = 0,
        CURVE3D,
        PCURVE_S1,
        PCURVE_S2
    }

    public enum IfcProcedureTypeEnum : byte
    {
        NULL = 0,
        ADVICE_CAUTION,
        ADVICE_NOTE,
        ADVICE_WARNING,
        CALIBRATION,
        DIAGNOSTIC,
        SHUTDOWN,
        STARTUP,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcProfileTypeEnum : byte
    {
        NULL = 0,
        CURVE,
        AREA
    }

    public enum IfcProjectOrderTypeEnum : byte
    {
        NULL = 0,
        CHANGEORDER,
        MAINTENANCEWORKORDER,
        MOVEORDER,
        PURCHASEORDER,
        WORKORDER,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcProjectedOrTrueLengthEnum : byte
    {
        NULL = 0,
        PROJECTED_LENGTH,
        TRUE_LENGTH
    }

    public enum IfcProjectionElementTypeEnum : byte
    {
        NULL = 0,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// THERMAL is 4 here but 6 in IfcSpatialZoneTypeEnum, another case where a shared name does not
    /// mean a shared number.
    /// </summary>
    public enum IfcProtectiveDeviceTrippingUnitTypeEnum : byte
    {
        NULL = 0,
        ELECTRONIC,
        ELECTROMAGNETIC,
        RESIDUALCURRENT,
        THERMAL,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// The byte base type allows at most 256 values, and C# lets any byte be cast in, so
    /// (IfcPumpTypeEnum)200 is accepted without error even though no member has that value;
    /// Enum.IsDefined is the way to tell such a value from a real label.
    /// </summary>
    public enum IfcPumpTypeEnum : byte
    {
        NULL = 0,
        CIRCULATOR,
        ENDSUCTION,
        SPLITCASE,
        SUBMERSIBLEPUMP,
        SUMPPUMP,
        VERTICALINLINE,
        VERTICALTURBINE,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcRailingTypeEnum : byte
    {
        NULL = 0,
        HANDRAIL,
        GUARDRAIL,
        BALUSTRADE,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// STRAIGHT is 1 here and in IfcStairFlightTypeEnum, but SPIRAL is 2 here and 3 there because
    /// WINDER sits between them in that list.
    /// </summary>
    public enum IfcRampFlightTypeEnum : byte
    {
        NULL = 0,
        STRAIGHT,
        SPIRAL,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcRampTypeEnum : byte
    {
        NULL = 0,
        STRAIGHT_RUN_RAMP,
        TWO_STRAIGHT_RUN_RAMP,
        QUARTER_TURN_RAMP,
        TWO_QUARTER_TURN_RAMP,
        HALF_TURN_RAMP,
        SPIRAL_RAMP,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// Ends with NOTDEFINED at 10 after STRAUSS 9 and has no USERDEFINED; PLASTIC here is 8, while
    /// in IfcWindowStyleConstructionEnum it is 6.
    /// </summary>
    public enum IfcReflectanceMethodEnum : byte
    {
        NULL = 0,
        BLINN,
        FLAT,
        GLASS,
        MATT,
        METAL,
        MIRROR,
        PHONG,
        PLASTIC,
        STRAUSS,
        NOTDEFINED
    }

    public enum IfcReinforcingBarRoleEnum : byte
    {
        NULL = 0,
        MAIN,
        SHEAR,
        LIGATURE,
        STUD,
        PUNCHING,
        EDGE,
        RING,
        ANCHORING,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcReinforcingBarSurfaceEnum : byte
    {
        NULL = 0,
        PLAIN,
        TEXTURED
    }

    public enum IfcReinforcingMeshTypeEnum : byte
    {
        NULL = 0,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// The longest list ending at USERDEFINED with no NOTDEFINED: SUPPLIER is 1, OWNER 18, RESELLER
    /// 22 and USERDEFINED 23, so only NULL stands for an unset role.
    /// </summary>
    public enum IfcRoleEnum : byte
    {
        NULL = 0,
        SUPPLIER,
        MANUFACTURER,
        CONTRACTOR,
        SUBCONTRACTOR,
        ARCHITECT,
        STRUCTURALENGINEER,
        COSTENGINEER,
        CLIENT,
        BUILDINGOWNER,
        BUILDINGOPERATOR,
        MECHANICALENGINEER,
        ELECTRICALENGINEER,
        PROJECTMANAGER,
        FACILITIESMANAGER,
        CIVILENGINEER,
        COMMISSIONINGENGINEER,
        ENGINEER,
        OWNER,        
        CONSULTANT,
        CONSTRUCTIONMANAGER,
        FIELDCONSTRUCTIONMANAGER,
        RESELLER,
        USERDEFINED
    }

    public enum IfcRoofTypeEnum : byte
    {
        NULL = 0,
        FLAT_ROOF,
        SHED_ROOF,
        GABLE_ROOF,
        HIP_ROOF,
        HIPPED_GABLE_ROOF,
        GAMBREL_ROOF,
        MANSARD_ROOF,
        BARREL_ROOF,
        RAINBOW_ROOF,
        BUTTERFLY_ROOF,
        PAVILION_ROOF,
        DOME_ROOF,
        FREEFORM,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// Members run from the largest prefix to the smallest, EXA 1 down to ATTO 16, so the stored
    /// number is a list position, not a power of ten: KILO is 6 and MILLI is 11. Turning a prefix
    /// into a scale factor needs an explicit mapping from each member.
    /// </summary>
    public enum IfcSIPrefix : byte
    {
        NULL = 0,
        EXA,
        PETA,
        TERA,
        GIGA,
        MEGA,
        KILO,
        HECTO,
        DECA,
        DECI,
        CENTI,
        MILLI,
        MICRO,
        NANO,
        PICO,
        FEMTO,
        ATTO
    }

    /// <summary>
    /// Units are listed alphabetically from AMPERE 1 to WEBER 30, with METRE 16 and SECOND 22;
    /// adding a unit in its alphabetical place would shift the numbers of every unit after it.
    /// </summary>
    public enum IfcSIUnitName : byte
    {
        NULL = 0,
        AMPERE,
        BECQUEREL,
        CANDELA,
        COULOMB,
        CUBIC_METRE,
        DEGREE_CELSIUS,
        FARAD,
        GRAM,
        GRAY,
        HENRY,
        HERTZ,
        JOULE,
        KELVIN,
        LUMEN,
        LUX,
        METRE,
        MOLE,
        NEWTON,
        OHM,
        PASCAL,
        RADIAN,
        SECOND,
        SIEMENS,
        SIEVERT,
        SQUARE_METRE,
        STERADIAN,
        TESLA,
        VOLT,
        WATT,
        WEBER
    }

    public enum IfcSanitaryTerminalTypeEnum : byte
    {
        NULL = 0,
        BATH,
        BIDET,
        CISTERN,
        SHOWER,
        SINK,
        SANITARYFOUNTAIN,
        TOILETPAN,
        URINAL,
        WASHHANDBASIN,
        WCSEAT,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcSectionTypeEnum : byte
    {
        NULL = 0,
        UNIFORM,
        TAPERED
    }

    /// <summary>
    /// Holds 26 members after NULL, from COSENSOR 1 to WINDSENSOR 24, then USERDEFINED 25 and
    /// NOTDEFINED 26, still far below the byte limit.
    /// </summary>
    public enum IfcSensorTypeEnum : byte
    {
        NULL = 0,
        COSENSOR,
        CO2SENSOR,
        CONDUCTANCESENSOR,
        CONTACTSENSOR,
        FIRESENSOR,
        FLOWSENSOR,
        FROSTSENSOR,
        GASSENSOR,
        HEATSENSOR,
        HUMIDITYSENSOR,
        IDENTIFIERSENSOR,
        IONCONCENTRATIONSENSOR,
        LEVELSENSOR,
        LIGHTSENSOR,
        MOISTURESENSOR,
        MOVEMENTSENSOR,
        PHSENSOR,
        PRESSURESENSOR,
        RADIATIONSENSOR,
        RADIOACTIVITYSENSOR,
        SMOKESENSOR,
        SOUNDSENSOR,
        TEMPERATURESENSOR,
        WINDSENSOR,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcSequenceEnum : byte
    {
        NULL = 0,
        START_START,
        START_FINISH,
        FINISH_START,
        FINISH_FINISH,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcShadingDeviceTypeEnum : byte
    {
        NULL = 0,
        JALOUSIE,
        SHUTTER,
        AWNING,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcSlabTypeEnum : byte
    {
        NULL = 0,
        FLOOR,
        ROOF,
        LANDING,
        BASESLAB,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcSolarDeviceTypeEnum : byte
    {
        NULL = 0,
        SOLARCOLLECTOR,
        SOLARPANEL,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcSpaceHeaterTypeEnum : byte
    {
        NULL = 0,
        CONVECTOR,
        RADIATOR,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcSpaceTypeEnum : byte
    {
        NULL = 0,
        SPACE,
        PARKING,
        GFA,
        INTERNAL,
        EXTERNAL,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcSpatialZoneTypeEnum : byte
    {
        NULL = 0,
        CONSTRUCTION,
        FIRESAFETY,
        LIGHTING,
        OCCUPANCY,
        SECURITY,
        THERMAL,
        TRANSPORT,
        VENTILATION,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcStackTerminalTypeEnum : byte
    {
        NULL = 0,
        BIRDCAGE,
        COWL,
        RAINWATERHOPPER,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// Shares STRAIGHT and SPIRAL with IfcRampFlightTypeEnum, but SPIRAL is 3 here because WINDER
    /// takes 2.
    /// </summary>
    public enum IfcStairFlightTypeEnum : byte
    {
        NULL = 0,
        STRAIGHT,
        WINDER,
        SPIRAL,
        CURVED,
        FREEFORM,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// Runs to TWO_CURVED_RUN_STAIR 14, USERDEFINED 15 and NOTDEFINED 16.
    /// </summary>
    public enum IfcStairTypeEnum : byte
    {
        NULL = 0,
        STRAIGHT_RUN_STAIR,
        TWO_STRAIGHT_RUN_STAIR,
        QUARTER_WINDING_STAIR,
        QUARTER_TURN_STAIR,
        HALF_WINDING_STAIR,
        HALF_TURN_STAIR,
        TWO_QUARTER_WINDING_STAIR,
        TWO_QUARTER_TURN_STAIR,
        THREE_QUARTER_WINDING_STAIR,
        THREE_QUARTER_TURN_STAIR,
        SPIRAL_STAIR,
        DOUBLE_RETURN_STAIR,
        CURVED_RUN_STAIR,
        TWO_CURVED_RUN_STAIR,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// Values are plain positions, not bit flags: READWRITELOCKED is 4 and READONLYLOCKED 5,
    /// whereas READWRITE | LOCKED is 1 | 3 = 3, which is LOCKED itself. Combining members with
    /// bitwise operators therefore gives a different label, not a mix of states.
    /// </summary>
    public enum IfcStateEnum : byte
    {
        NULL = 0,
        READWRITE,
        READONLY,
        LOCKED,
        READWRITELOCKED,
        READONLYLOCKED
    }

    public enum IfcStructuralCurveMemberTypeEnum : byte
    {
        NULL = 0,
        RIGID_JOINED_MEMBER,
        PIN_JOINED_MEMBER,
        CABLE,
        TENSION_MEMBER,
        COMPRESSION_MEMBER,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// DISCRETE is 3 here but 2 in IfcTimeSeriesDataTypeEnum.
    /// </summary>
    public enum IfcStructuralSurfaceActivityTypeEnum : byte
    {
        NULL = 0,
        CONST,
        BILINEAR,
        DISCRETE,
        ISOCONTOUR,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcStructuralSurfaceMemberTypeEnum : byte
    {
        NULL = 0,
        BENDING_ELEMENT,
        MEMBRANE_ELEMENT,
        SHELL,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcSubContractResourceTypeEnum : byte
    {
        NULL = 0,
        PURCHASE,
        WORK,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcSurfaceFeatureTypeEnum : byte
    {
        NULL = 0,
        MARK,
        TAG,
        TREATMENT,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcSurfaceSide : byte
    {
        NULL = 0,
        POSITIVE,
        NEGATIVE,
        BOTH
    }

    public enum IfcSwitchingDeviceTypeEnum : byte
    {
        NULL = 0,
        CONTACTOR,
        DIMMERSWITCH,
        EMERGENCYSTOP,
        KEYPAD,
        MOMENTARYSWITCH,
        SELECTORSWITCH,
        STARTER,
        SWITCHDISCONNECTOR,
        TOGGLESWITCH,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcSystemFurnitureElementTypeEnum : byte
    {
        NULL = 0,
        PANEL,
        WORKSURFACE,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcTankTypeEnum : byte
    {
        NULL = 0,
        BASIN,
        BREAKPRESSURE,
        EXPANSION,
        FEEDANDEXPANSION,
        PRESSUREVESSEL,
        STORAGE,
        VESSEL,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// Ends at NOTDEFINED 3 after ELAPSEDTIME 1 and WORKTIME 2, with no USERDEFINED.
    /// </summary>
    public enum IfcTaskDurationEnum : byte
    {
        NULL = 0,
        ELAPSEDTIME,
        WORKTIME,
        NOTDEFINED
    }

    public enum IfcTendonAnchorTypeEnum : byte
    {
        NULL = 0,
        COUPLER,
        FIXED_END,
        TENSIONING_END,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcTendonTypeEnum : byte
    {
        NULL = 0,
        BAR,
        COATED,
        STRAND,
        WIRE,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// RIGHT is 2 here but 3 in IfcWindowPanelPositionEnum, where MIDDLE takes 2.
    /// </summary>
    public enum IfcTextPath : byte
    {
        NULL = 0,
        LEFT,
        RIGHT,
        UP,
        DOWN
    }

    /// <summary>
    /// Ends at NOTDEFINED 7 with no USERDEFINED; CONTINUOUS here is 1, while in IfcTransitionCode
    /// it is 2.
    /// </summary>
    public enum IfcTimeSeriesDataTypeEnum : byte
    {
        NULL = 0,
        CONTINUOUS,
        DISCRETE,
        DISCRETEBINARY,
        PIECEWISEBINARY,
        PIECEWISECONSTANT,
        PIECEWISECONTINUOUS,
        NOTDEFINED
    }

    public enum IfcTransformerTypeEnum : byte
    {
        NULL = 0,
        CURRENT,
        FREQUENCY,
        INVERTER,
        RECTIFIER,
        VOLTAGE,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// No catch-all members: DISCONTINUOUS is 1 up to CONTSAMEGRADIENTSAMECURVATURE 4, so NULL is
    /// the only value outside the four codes.
    /// </summary>
    public enum IfcTransitionCode : byte
    {
        NULL = 0,
        DISCONTINUOUS,
        CONTINUOUS,
        CONTSAMEGRADIENT,
        CONTSAMEGRADIENTSAMECURVATURE
    }

    public enum IfcTransportElementTypeEnum : byte
    {
        NULL = 0,
        ELEVATOR,
        ESCALATOR,
        MOVINGWALKWAY,
        CRANEWAY,
        LIFTINGGEAR,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// UNSPECIFIED at 3 is a real member and differs from NULL at 0, so an unset field and an
    /// explicit "unspecified" choice stay distinct.
    /// </summary>
    public enum IfcTrimmingPreference : byte
    {
        NULL = 0,
        CARTESIAN,
        PARAMETER,
        UNSPECIFIED
    }

    public enum IfcTubeBundleTypeEnum : byte
    {
        NULL = 0,
        FINNED,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcUnitaryControlElementTypeEnum : byte
    {
        NULL = 0,
        ALARMPANEL,
        CONTROLPANEL,
        GASDETECTIONPANEL,
        INDICATORPANEL,
        MIMICPANEL,
        HUMIDISTAT,
        THERMOSTAT,
        WEATHERSTATION,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcUnitaryEquipmentTypeEnum : byte
    {
        NULL = 0,
        AIRHANDLER,
        AIRCONDITIONINGUNIT,
        DEHUMIDIFIER,
        SPLITSYSTEM,
        ROOFTOPUNIT,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// The longest list of the catch-all kind here: AIRRELEASE is 1, STOPCOCK 21, USERDEFINED 22
    /// and NOTDEFINED 23.
    /// </summary>
    public enum IfcValveTypeEnum : byte
    {
        NULL = 0,
        AIRRELEASE,
        ANTIVACUUM,
        CHANGEOVER,
        CHECK,
        COMMISSIONING,
        DIVERTING,
        DRAWOFFCOCK,
        DOUBLECHECK,
        DOUBLEREGULATING,
        FAUCET,
        FLUSHING,
        GASCOCK,
        GASTAP,
        ISOLATING,
        MIXING,
        PRESSUREREDUCING,
        PRESSURERELIEF,
        REGULATING,
        SAFETYCUTOFF,
        STEAMTRAP,
        STOPCOCK,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcVibrationIsolatorTypeEnum : byte
    {
        NULL = 0,
        COMPRESSION,
        SPRING,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcVoidingFeatureTypeEnum : byte
    {
        NULL = 0,
        CUTOUT,
        NOTCH,
        HOLE,
        MITER,
        CHAMFER,
        EDGE,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// SHEAR here is 5, while in IfcReinforcingBarRoleEnum it is 2.
    /// </summary>
    public enum IfcWallTypeEnum : byte
    {
        NULL = 0,
        MOVABLE,
        PARAPET,
        PARTITIONING,
        PLUMBINGWALL,
        SHEAR,
        SOLIDWALL,
        STANDARD,
        POLYGONAL,
        ELEMENTEDWALL,
        USERDEFINED,
        NOTDEFINED
    }

    public enum IfcWasteTerminalTypeEnum : byte
    {
        NULL = 0,
        FLOORTRAP,
        FLOORWASTE,
        GULLYSUMP,
        GULLYTRAP,
        ROOFDRAIN,
        WASTEDISPOSALUNIT,
        WASTETRAP,
        USERDEFINED,
        NOTDEFINED
    }

    /// <summary>
    /// OTHEROPERATION at 13 takes the place USERDEFINED holds in other lists, and NOTDEFINED
    /// follows at 14.
    /// </summary>
    public enum IfcWindowPanelOperationEnum : byte
    {
        NULL = 0,
        SIDEHUNGRIGHTHAND,
        SIDEHUNGLEFTHAND,
        TILTANDTURNRIGHTHAND,
        TILTANDTURNLEFTHAND,
        TOPHUNG,
        BOTTOMHUNG,
        PIVOTHORIZONTAL,
        PIVOTVERTICAL,
        SLIDINGHORIZONTAL,
        SLIDINGVERTICAL,
        REMOVABLECASEMENT,
        FIXEDCASEMENT,
        OTHEROPERATION,
        NOTDEFINED
    }

    public enum IfcWindowPanelPositionEnum : byte
    {
        NULL = 0,
        LEFT,
        MIDDLE,
        RIGHT,
        BOTTOM,
        TOP,
        NOTDEFINED
    }

    /// <summary>
    /// OTHER_CONSTRUCTION at 7 plays the role USERDEFINED plays elsewhere, and NOTDEFINED follows
    /// at 8.
    /// </summary>
    public enum IfcWindowStyleConstructionEnum : byte
    {
        NULL = 0,
        ALUMINIUM,
        HIGH_GRADE_STEEL,
        STEEL,
        WOOD,
        ALUMINIUM_WOOD,
        PLASTIC,
        OTHER_CONSTRUCTION,
        NOTDEFINED
    }
}
