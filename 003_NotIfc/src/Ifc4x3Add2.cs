/*
 * Declares byte-backed enumerations whose first member, NULL, takes the implicit value 0, so a
 * field, array element or default(T) of any of these types reads as NULL until assigned. Members
 * after NULL are numbered from 1 in declaration order, so a member's number comes only from its
 * position, and the same name can have different numbers in different enums. Most enums end with
 * USERDEFINED and NOTDEFINED, but several have only one of these markers or neither. No enum here
 * sets explicit values or carries attributes, so Enum.Parse and ToString work on the upper-case
 * member names exactly as written.
 */
namespace NotIfc
{
namespace Ifc4x3Add2
{
	/// <summary>
	/// The values run from NULL = 0 through STEAMINJECTION = 13, then USERDEFINED = 14 and
	/// NOTDEFINED = 15. Adding a member anywhere but the end shifts every later number, so a byte
	/// already stored from this type would then name a different member.
	/// </summary>
	public enum IfcHumidifierTypeEnum : byte
	{
		NULL,
		ADIABATICAIRWASHER,
		ADIABATICATOMIZING,
		ADIABATICCOMPRESSEDAIRNOZZLE,
		ADIABATICPAN,
		ADIABATICRIGIDMEDIA,
		ADIABATICULTRASONIC,
		ADIABATICWETTEDELEMENT,
		ASSISTEDBUTANE,
		ASSISTEDELECTRIC,
		ASSISTEDNATURALGAS,
		ASSISTEDPROPANE,
		ASSISTEDSTEAM,
		STEAMINJECTION,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcImpactProtectionDeviceTypeEnum : byte
	{
		NULL,
		BUMPER,
		CRASHCUSHION,
		DAMPINGSYSTEM,
		FENDER,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcInterceptorTypeEnum : byte
	{
		NULL,
		CYCLONIC,
		GREASE,
		OIL,
		PETROL,
		USERDEFINED,
		NOTDEFINED,
	}
	/// <summary>
	/// EXTERNAL = 1 and INTERNAL = 5 here, while the space type enum has EXTERNAL = 2 and INTERNAL
	/// = 4, so a cast between the two types mislabels values. This enum has NOTDEFINED but no
	/// USERDEFINED.
	/// </summary>
	public enum IfcInternalOrExternalEnum : byte
	{
		NULL,
		EXTERNAL,
		EXTERNAL_EARTH,
		EXTERNAL_FIRE,
		EXTERNAL_WATER,
		INTERNAL,
		NOTDEFINED,
	}
	public enum IfcInventoryTypeEnum : byte
	{
		NULL,
		ASSETINVENTORY,
		FURNITUREINVENTORY,
		SPACEINVENTORY,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcJunctionBoxTypeEnum : byte
	{
		NULL,
		DATA,
		POWER,
		USERDEFINED,
		NOTDEFINED,
	}
	/// <summary>
	/// Holds only the three markers, NULL = 0, USERDEFINED = 1 and NOTDEFINED = 2. The performance
	/// history, railway, reinforcing mesh and road type enums have the same shape, with the same
	/// numbers.
	/// </summary>
	public enum IfcKerbTypeEnum : byte
	{
		NULL,
		USERDEFINED,
		NOTDEFINED,
	}
	/// <summary>
	/// Has neither USERDEFINED nor NOTDEFINED; UNSPECIFIED = 4 comes last. Code that looks for a
	/// NOTDEFINED member by name finds none in this type.
	/// </summary>
	public enum IfcKnotType : byte
	{
		NULL,
		PIECEWISE_BEZIER_KNOTS,
		QUASI_UNIFORM_KNOTS,
		UNIFORM_KNOTS,
		UNSPECIFIED,
	}
	/// <summary>
	/// FLUORESCENT is 2 both here and in the light emission enum. HIGHPRESSUREMERCURY, however, is
	/// 4 here and 3 there, because HALOGEN comes before it only in this enum. A numeric cast
	/// between the two types therefore gives wrong names, while matching on the member name keeps
	/// them aligned.
	/// </summary>
	public enum IfcLampTypeEnum : byte
	{
		NULL,
		COMPACTFLUORESCENT,
		FLUORESCENT,
		HALOGEN,
		HIGHPRESSUREMERCURY,
		HIGHPRESSURESODIUM,
		LED,
		METALHALIDE,
		OLED,
		TUNGSTENFILAMENT,
		USERDEFINED,
		NOTDEFINED,
	}
	/// <summary>
	/// Has only four members, NULL = 0 and AXIS1 to AXIS3 = 1 to 3, so each number after NULL
	/// equals the digit in its name. There is no USERDEFINED or NOTDEFINED marker.
	/// </summary>
	public enum IfcLayerSetDirectionEnum : byte
	{
		NULL,
		AXIS1,
		AXIS2,
		AXIS3,
	}
	/// <summary>
	/// NOTDEFINED = 4 follows TYPE_A to TYPE_C = 1 to 3. There is no USERDEFINED member.
	/// </summary>
	public enum IfcLightDistributionCurveEnum : byte
	{
		NULL,
		TYPE_A,
		TYPE_B,
		TYPE_C,
		NOTDEFINED,
	}
	public enum IfcLightEmissionSourceEnum : byte
	{
		NULL,
		COMPACTFLUORESCENT,
		FLUORESCENT,
		HIGHPRESSUREMERCURY,
		HIGHPRESSURESODIUM,
		LIGHTEMITTINGDIODE,
		LOWPRESSURESODIUM,
		LOWVOLTAGEHALOGEN,
		MAINVOLTAGEHALOGEN,
		METALHALIDE,
		TUNGSTENFILAMENT,
		NOTDEFINED,
	}
	public enum IfcLightFixtureTypeEnum : byte
	{
		NULL,
		DIRECTIONSOURCE,
		POINTSOURCE,
		SECURITYLIGHTING,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcLiquidTerminalTypeEnum : byte
	{
		NULL,
		HOSEREEL,
		LOADINGARM,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcLoadGroupTypeEnum : byte
	{
		NULL,
		LOAD_CASE,
		LOAD_COMBINATION,
		LOAD_GROUP,
		USERDEFINED,
		NOTDEFINED,
	}
	/// <summary>
	/// Lacks USERDEFINED and NOTDEFINED, so NULL = 0 is the only member that names no operator. The
	/// operators run from LOGICALAND = 1 to LOGICALXOR = 5.
	/// </summary>
	public enum IfcLogicalOperatorEnum : byte
	{
		NULL,
		LOGICALAND,
		LOGICALNOTAND,
		LOGICALNOTOR,
		LOGICALOR,
		LOGICALXOR,
	}
	public enum IfcMarineFacilityTypeEnum : byte
	{
		NULL,
		BARRIERBEACH,
		BREAKWATER,
		CANAL,
		DRYDOCK,
		FLOATINGDOCK,
		HYDROLIFT,
		JETTY,
		LAUNCHRECOVERY,
		MARINEDEFENCE,
		NAVIGATIONALCHANNEL,
		PORT,
		QUAY,
		REVETMENT,
		SHIPLIFT,
		SHIPLOCK,
		SHIPYARD,
		SLIPWAY,
		WATERWAY,
		WATERWAYSHIPLIFT,
		USERDEFINED,
		NOTDEFINED,
	}
	/// <summary>
	/// Has 27 members, from NULL = 0 to NOTDEFINED = 26, which is well within the 0 to 255 range
	/// that the byte base type allows.
	/// </summary>
	public enum IfcMarinePartTypeEnum : byte
	{
		NULL,
		ABOVEWATERLINE,
		ANCHORAGE,
		APPROACHCHANNEL,
		BELOWWATERLINE,
		BERTHINGSTRUCTURE,
		CHAMBER,
		CILL_LEVEL,
		COPELEVEL,
		CORE,
		CREST,
		GATEHEAD,
		GUDINGSTRUCTURE,
		HIGHWATERLINE,
		LANDFIELD,
		LEEWARDSIDE,
		LOWWATERLINE,
		MANUFACTURING,
		NAVIGATIONALAREA,
		PROTECTION,
		SHIPTRANSFER,
		STORAGEAREA,
		VEHICLESERVICING,
		WATERFIELD,
		WEATHERSIDE,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcMechanicalFastenerTypeEnum : byte
	{
		NULL,
		ANCHORBOLT,
		BOLT,
		CHAIN,
		COUPLER,
		DOWEL,
		NAIL,
		NAILPLATE,
		RAILFASTENING,
		RAILJOINT,
		RIVET,
		ROPE,
		SCREW,
		SHEARCONNECTOR,
		STAPLE,
		STUDSHEARCONNECTOR,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcMedicalDeviceTypeEnum : byte
	{
		NULL,
		AIRSTATION,
		FEEDAIRUNIT,
		OXYGENGENERATOR,
		OXYGENPLANT,
		VACUUMSTATION,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcMemberTypeEnum : byte
	{
		NULL,
		ARCH_SEGMENT,
		BRACE,
		CHORD,
		COLLAR,
		MEMBER,
		MULLION,
		PLATE,
		POST,
		PURLIN,
		RAFTER,
		STAY_CABLE,
		STIFFENING_RIB,
		STRINGER,
		STRUCTURALCABLE,
		STRUT,
		STUD,
		SUSPENDER,
		SUSPENSION_CABLE,
		TIEBAR,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcMobileTelecommunicationsApplianceTypeEnum : byte
	{
		NULL,
		ACCESSPOINT,
		BASEBANDUNIT,
		BASETRANSCEIVERSTATION,
		E_UTRAN_NODE_B,
		GATEWAY_GPRS_SUPPORT_NODE,
		MASTERUNIT,
		MOBILESWITCHINGCENTER,
		MSCSERVER,
		PACKETCONTROLUNIT,
		REMOTERADIOUNIT,
		REMOTEUNIT,
		SERVICE_GPRS_SUPPORT_NODE,
		SUBSCRIBERSERVER,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcMooringDeviceTypeEnum : byte
	{
		NULL,
		BOLLARD,
		LINETENSIONER,
		MAGNETICDEVICE,
		MOORINGHOOKS,
		VACUUMDEVICE,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcMotorConnectionTypeEnum : byte
	{
		NULL,
		BELTDRIVE,
		COUPLING,
		DIRECTDRIVE,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcNavigationElementTypeEnum : byte
	{
		NULL,
		BEACON,
		BUOY,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcObjectiveEnum : byte
	{
		NULL,
		CODECOMPLIANCE,
		CODEWAIVER,
		DESIGNINTENT,
		EXTERNAL,
		HEALTHANDSAFETY,
		MERGECONFLICT,
		MODELVIEW,
		PARAMETER,
		REQUIREMENT,
		SPECIFICATION,
		TRIGGERCONDITION,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcOccupantTypeEnum : byte
	{
		NULL,
		ASSIGNEE,
		ASSIGNOR,
		LESSEE,
		LESSOR,
		LETTINGAGENT,
		OWNER,
		TENANT,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcOpeningElementTypeEnum : byte
	{
		NULL,
		OPENING,
		RECESS,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcOutletTypeEnum : byte
	{
		NULL,
		AUDIOVISUALOUTLET,
		COMMUNICATIONSOUTLET,
		DATAOUTLET,
		POWEROUTLET,
		TELEPHONEOUTLET,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcPavementTypeEnum : byte
	{
		NULL,
		FLEXIBLE,
		RIGID,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcPerformanceHistoryTypeEnum : byte
	{
		NULL,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcPermeableCoveringOperationEnum : byte
	{
		NULL,
		GRILL,
		LOUVER,
		SCREEN,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcPermitTypeEnum : byte
	{
		NULL,
		ACCESS,
		BUILDING,
		WORK,
		USERDEFINED,
		NOTDEFINED,
	}
	/// <summary>
	/// PHYSICAL = 1, VIRTUAL = 2 and NOTDEFINED = 3, with no USERDEFINED member.
	/// </summary>
	public enum IfcPhysicalOrVirtualEnum : byte
	{
		NULL,
		PHYSICAL,
		VIRTUAL,
		NOTDEFINED,
	}
	public enum IfcPileConstructionEnum : byte
	{
		NULL,
		CAST_IN_PLACE,
		COMPOSITE,
		PRECAST_CONCRETE,
		PREFAB_STEEL,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcPileTypeEnum : byte
	{
		NULL,
		BORED,
		COHESION,
		DRIVEN,
		FRICTION,
		JETGROUTING,
		SUPPORT,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcPipeFittingTypeEnum : byte
	{
		NULL,
		BEND,
		CONNECTOR,
		ENTRY,
		EXIT,
		JUNCTION,
		OBSTRUCTION,
		TRANSITION,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcPipeSegmentTypeEnum : byte
	{
		NULL,
		CULVERT,
		FLEXIBLESEGMENT,
		GUTTER,
		RIGIDSEGMENT,
		SPOOL,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcPlateTypeEnum : byte
	{
		NULL,
		BASE_PLATE,
		COVER_PLATE,
		CURTAIN_PANEL,
		FLANGE_PLATE,
		GUSSET_PLATE,
		SHEET,
		SPLICE_PLATE,
		STIFFENER_PLATE,
		WEB_PLATE,
		USERDEFINED,
		NOTDEFINED,
	}
	/// <summary>
	/// Has three named values, CURVE3D = 1, PCURVE_S1 = 2 and PCURVE_S2 = 3, and no USERDEFINED or
	/// NOTDEFINED. The profile, projected length, section and bar surface enums below have the same
	/// marker-free shape, with two values each.
	/// </summary>
	public enum IfcPreferredSurfaceCurveRepresentation : byte
	{
		NULL,
		CURVE3D,
		PCURVE_S1,
		PCURVE_S2,
	}
	public enum IfcProcedureTypeEnum : byte
	{
		NULL,
		ADVICE_CAUTION,
		ADVICE_NOTE,
		ADVICE_WARNING,
		CALIBRATION,
		DIAGNOSTIC,
		SHUTDOWN,
		STARTUP,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcProfileTypeEnum : byte
	{
		NULL,
		AREA,
		CURVE,
	}
	public enum IfcProjectOrderTypeEnum : byte
	{
		NULL,
		CHANGEORDER,
		MAINTENANCEWORKORDER,
		MOVEORDER,
		PURCHASEORDER,
		WORKORDER,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcProjectedOrTrueLengthEnum : byte
	{
		NULL,
		PROJECTED_LENGTH,
		TRUE_LENGTH,
	}
	public enum IfcProjectionElementTypeEnum : byte
	{
		NULL,
		BLISTER,
		DEVIATOR,
		USERDEFINED,
		NOTDEFINED,
	}
	/// <summary>
	/// The PSET_ names take 1 to 6, the QTO_ names 7 to 9, and NOTDEFINED is 10. There is no
	/// USERDEFINED member.
	/// </summary>
	public enum IfcPropertySetTemplateTypeEnum : byte
	{
		NULL,
		PSET_MATERIALDRIVEN,
		PSET_OCCURRENCEDRIVEN,
		PSET_PERFORMANCEDRIVEN,
		PSET_PROFILEDRIVEN,
		PSET_TYPEDRIVENONLY,
		PSET_TYPEDRIVENOVERRIDE,
		QTO_OCCURRENCEDRIVEN,
		QTO_TYPEDRIVENONLY,
		QTO_TYPEDRIVENOVERRIDE,
		NOTDEFINED,
	}
	public enum IfcProtectiveDeviceTrippingUnitTypeEnum : byte
	{
		NULL,
		ELECTROMAGNETIC,
		ELECTRONIC,
		RESIDUALCURRENT,
		THERMAL,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcProtectiveDeviceTypeEnum : byte
	{
		NULL,
		ANTI_ARCING_DEVICE,
		CIRCUITBREAKER,
		EARTHINGSWITCH,
		EARTHLEAKAGECIRCUITBREAKER,
		FUSEDISCONNECTOR,
		RESIDUALCURRENTCIRCUITBREAKER,
		RESIDUALCURRENTSWITCH,
		SPARKGAP,
		VARISTOR,
		VOLTAGELIMITER,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcPumpTypeEnum : byte
	{
		NULL,
		CIRCULATOR,
		ENDSUCTION,
		SPLITCASE,
		SUBMERSIBLEPUMP,
		SUMPPUMP,
		VERTICALINLINE,
		VERTICALTURBINE,
		USERDEFINED,
		NOTDEFINED,
	}
	/// <summary>
	/// GUARDRAIL is 3 both here and in the railing enum below, but only because each enum has two
	/// members ahead of it. Inserting a member before GUARDRAIL in either enum would end that
	/// match.
	/// </summary>
	public enum IfcRailTypeEnum : byte
	{
		NULL,
		BLADE,
		CHECKRAIL,
		GUARDRAIL,
		RACKRAIL,
		RAIL,
		STOCKRAIL,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcRailingTypeEnum : byte
	{
		NULL,
		BALUSTRADE,
		FENCE,
		GUARDRAIL,
		HANDRAIL,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcRailwayPartTypeEnum : byte
	{
		NULL,
		ABOVETRACK,
		DILATIONTRACK,
		LINESIDE,
		LINESIDEPART,
		PLAINTRACK,
		SUBSTRUCTURE,
		TRACK,
		TRACKPART,
		TURNOUTTRACK,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcRailwayTypeEnum : byte
	{
		NULL,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcRampFlightTypeEnum : byte
	{
		NULL,
		SPIRAL,
		STRAIGHT,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcRampTypeEnum : byte
	{
		NULL,
		HALF_TURN_RAMP,
		QUARTER_TURN_RAMP,
		SPIRAL_RAMP,
		STRAIGHT_RUN_RAMP,
		TWO_QUARTER_TURN_RAMP,
		TWO_STRAIGHT_RUN_RAMP,
		USERDEFINED,
		NOTDEFINED,
	}
	/// <summary>
	/// Has no USERDEFINED or NOTDEFINED member. The values run from BY_DAY_COUNT = 1 to
	/// YEARLY_BY_POSITION = 8.
	/// </summary>
	public enum IfcRecurrenceTypeEnum : byte
	{
		NULL,
		BY_DAY_COUNT,
		BY_WEEKDAY_COUNT,
		DAILY,
		MONTHLY_BY_DAY_OF_MONTH,
		MONTHLY_BY_POSITION,
		WEEKLY,
		YEARLY_BY_DAY_OF_MONTH,
		YEARLY_BY_POSITION,
	}
	public enum IfcReferentTypeEnum : byte
	{
		NULL,
		BOUNDARY,
		INTERSECTION,
		KILOPOINT,
		LANDMARK,
		MILEPOINT,
		POSITION,
		REFERENCEMARKER,
		STATION,
		SUPERELEVATIONEVENT,
		WIDTHEVENT,
		USERDEFINED,
		NOTDEFINED,
	}
	/// <summary>
	/// Runs from BLINN = 1 to STRAUSS = 10, then NOTDEFINED = 11. There is no USERDEFINED member.
	/// </summary>
	public enum IfcReflectanceMethodEnum : byte
	{
		NULL,
		BLINN,
		FLAT,
		GLASS,
		MATT,
		METAL,
		MIRROR,
		PHONG,
		PHYSICAL,
		PLASTIC,
		STRAUSS,
		NOTDEFINED,
	}
	public enum IfcReinforcedSoilTypeEnum : byte
	{
		NULL,
		DYNAMICALLYCOMPACTED,
		GROUTED,
		REPLACED,
		ROLLERCOMPACTED,
		SURCHARGEPRELOADED,
		VERTICALLYDRAINED,
		USERDEFINED,
		NOTDEFINED,
	}
	/// <summary>
	/// Shares its first nine names with the reinforcing bar type enum below, but that enum adds
	/// SPACEBAR before STUD. As a result, STUD is 8 here and 9 there, and USERDEFINED is 9 here and
	/// 10 there.
	/// </summary>
	public enum IfcReinforcingBarRoleEnum : byte
	{
		NULL,
		ANCHORING,
		EDGE,
		LIGATURE,
		MAIN,
		PUNCHING,
		RING,
		SHEAR,
		STUD,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcReinforcingBarSurfaceEnum : byte
	{
		NULL,
		PLAIN,
		TEXTURED,
	}
	public enum IfcReinforcingBarTypeEnum : byte
	{
		NULL,
		ANCHORING,
		EDGE,
		LIGATURE,
		MAIN,
		PUNCHING,
		RING,
		SHEAR,
		SPACEBAR,
		STUD,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcReinforcingMeshTypeEnum : byte
	{
		NULL,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcRoadPartTypeEnum : byte
	{
		NULL,
		BICYCLECROSSING,
		BUS_STOP,
		CARRIAGEWAY,
		CENTRALISLAND,
		CENTRALRESERVE,
		HARDSHOULDER,
		INTERSECTION,
		LAYBY,
		PARKINGBAY,
		PASSINGBAY,
		PEDESTRIAN_CROSSING,
		RAILWAYCROSSING,
		REFUGEISLAND,
		ROADSEGMENT,
		ROADSIDE,
		ROADSIDEPART,
		ROADWAYPLATEAU,
		ROUNDABOUT,
		SHOULDER,
		SIDEWALK,
		SOFTSHOULDER,
		TOLLPLAZA,
		TRAFFICISLAND,
		TRAFFICLANE,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcRoadTypeEnum : byte
	{
		NULL,
		USERDEFINED,
		NOTDEFINED,
	}
	/// <summary>
	/// Ends with USERDEFINED = 22 and has no NOTDEFINED member.
	/// </summary>
	public enum IfcRoleEnum : byte
	{
		NULL,
		ARCHITECT,
		BUILDINGOPERATOR,
		BUILDINGOWNER,
		CIVILENGINEER,
		CLIENT,
		COMMISSIONINGENGINEER,
		CONSTRUCTIONMANAGER,
		CONSULTANT,
		CONTRACTOR,
		COSTENGINEER,
		ELECTRICALENGINEER,
		ENGINEER,
		FACILITIESMANAGER,
		FIELDCONSTRUCTIONMANAGER,
		MANUFACTURER,
		MECHANICALENGINEER,
		OWNER,
		PROJECTMANAGER,
		RESELLER,
		STRUCTURALENGINEER,
		SUBCONTRACTOR,
		SUPPLIER,
		USERDEFINED,
	}
	public enum IfcRoofTypeEnum : byte
	{
		NULL,
		BARREL_ROOF,
		BUTTERFLY_ROOF,
		DOME_ROOF,
		FLAT_ROOF,
		FREEFORM,
		GABLE_ROOF,
		GAMBREL_ROOF,
		HIPPED_GABLE_ROOF,
		HIP_ROOF,
		MANSARD_ROOF,
		PAVILION_ROOF,
		RAINBOW_ROOF,
		SHED_ROOF,
		USERDEFINED,
		NOTDEFINED,
	}
	/// <summary>
	/// Members are sorted by name, not by size, giving KILO = 9, MEGA = 10 and MILLI = 12.
	/// Comparing or ordering these numbers therefore says nothing about the size of the prefix.
	/// With no USERDEFINED or NOTDEFINED, NULL = 0 is the only unset state.
	/// </summary>
	public enum IfcSIPrefix : byte
	{
		NULL,
		ATTO,
		CENTI,
		DECA,
		DECI,
		EXA,
		FEMTO,
		GIGA,
		HECTO,
		KILO,
		MEGA,
		MICRO,
		MILLI,
		NANO,
		PETA,
		PICO,
		TERA,
	}
	/// <summary>
	/// Also sorted by name, with 31 members from NULL = 0 to WEBER = 30. For example, METRE is 16
	/// because sixteen names come before it after NULL.
	/// </summary>
	public enum IfcSIUnitName : byte
	{
		NULL,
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
		WEBER,
	}
	public enum IfcSanitaryTerminalTypeEnum : byte
	{
		NULL,
		BATH,
		BIDET,
		CISTERN,
		SANITARYFOUNTAIN,
		SHOWER,
		SINK,
		TOILETPAN,
		URINAL,
		WASHHANDBASIN,
		WCSEAT,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcSectionTypeEnum : byte
	{
		NULL,
		TAPERED,
		UNIFORM,
	}
	/// <summary>
	/// The largest enum here, with 35 members: NULL = 0, the sensor kinds 1 to 32, USERDEFINED = 33
	/// and NOTDEFINED = 34. Casting a byte above 34 to this type raises no error and gives an
	/// unnamed value, for which Enum.IsDefined returns false.
	/// </summary>
	public enum IfcSensorTypeEnum : byte
	{
		NULL,
		CO2SENSOR,
		CONDUCTANCESENSOR,
		CONTACTSENSOR,
		COSENSOR,
		EARTHQUAKESENSOR,
		FIRESENSOR,
		FLOWSENSOR,
		FOREIGNOBJECTDETECTIONSENSOR,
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
		OBSTACLESENSOR,
		PHSENSOR,
		PRESSURESENSOR,
		RADIATIONSENSOR,
		RADIOACTIVITYSENSOR,
		RAINSENSOR,
		SMOKESENSOR,
		SNOWDEPTHSENSOR,
		SOUNDSENSOR,
		TEMPERATURESENSOR,
		TRAINSENSOR,
		TURNOUTCLOSURESENSOR,
		WHEELSENSOR,
		WINDSENSOR,
		USERDEFINED,
		NOTDEFINED,
	}
	/// <summary>
	/// The four named orderings take 1 to 4, followed by USERDEFINED = 5 and NOTDEFINED = 6.
	/// </summary>
	public enum IfcSequenceEnum : byte
	{
		NULL,
		FINISH_FINISH,
		FINISH_START,
		START_FINISH,
		START_START,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcShadingDeviceTypeEnum : byte
	{
		NULL,
		AWNING,
		JALOUSIE,
		SHUTTER,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcSignTypeEnum : byte
	{
		NULL,
		MARKER,
		MIRROR,
		PICTORAL,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcSignalTypeEnum : byte
	{
		NULL,
		AUDIO,
		MIXED,
		VISUAL,
		USERDEFINED,
		NOTDEFINED,
	}
	/// <summary>
	/// Has neither USERDEFINED nor NOTDEFINED. The P_ names take 1 to 6 and the Q_ names 7 to 13,
	/// so each prefix covers one contiguous range of numbers.
	/// </summary>
	public enum IfcSimplePropertyTemplateTypeEnum : byte
	{
		NULL,
		P_BOUNDEDVALUE,
		P_ENUMERATEDVALUE,
		P_LISTVALUE,
		P_REFERENCEVALUE,
		P_SINGLEVALUE,
		P_TABLEVALUE,
		Q_AREA,
		Q_COUNT,
		Q_LENGTH,
		Q_NUMBER,
		Q_TIME,
		Q_VOLUME,
		Q_WEIGHT,
	}
	public enum IfcSlabTypeEnum : byte
	{
		NULL,
		APPROACH_SLAB,
		BASESLAB,
		FLOOR,
		LANDING,
		PAVING,
		ROOF,
		SIDEWALK,
		TRACKSLAB,
		WEARING,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcSolarDeviceTypeEnum : byte
	{
		NULL,
		SOLARCOLLECTOR,
		SOLARPANEL,
		USERDEFINED,
		NOTDEFINED,
	}
	public enum IfcSpaceHeaterTypeEnum : byte
	{
		NULL,
		CONVECTOR,
		RADIATOR,
		USERDEFINED,
		NOTDEFINED,
	}
	/// <summary>
	/// USERDEFINED = 7 and NOTDEFINED = 8 here. These marker numbers differ from enum to enum, so
	/// they should be tested by member name rather than by a fixed byte.
	/// </summary>
	public enum IfcSpaceTypeEnum : byte
	{
		NULL,
		BERTH,
		EXTERNAL,
		GFA,
		INTERNAL,
		PARKING,
		SPACE,
		USERDEFINED,
		NOTDEFINED,
	}
	/// <summary>
	/// Runs from CONSTRUCTION = 1 to VENTILATION = 10, then USERDEFINED = 11 and NOTDEFINED = 12.
	/// </summary>
	public enum IfcSpatialZoneTypeEnum : byte
	{
		NULL,
		CONSTRUCTION,
		FIRESAFETY,
		INTERFERENCE,
		LIGHTING,
		OCCUPANCY,
		RESERVATION,
		SECURITY,
		THERMAL,
		TRANSPORT,
		VENTILATION,
		USERDEFINED,
		NOTDEFINED,
	}
} // namespace Ifc4x3Add2
} // namespace NotIfc
