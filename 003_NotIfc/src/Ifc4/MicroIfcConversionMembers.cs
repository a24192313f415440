/*
 * Moves IFC4 object data in both directions between IFC entities and a guid-keyed property table.
 * On import, InsertSpatialZoneType first lets InsertTypeProduct write the inherited type-product
 * attributes. It then adds the zone type's own ElementType and LongName to the diff as IfcLabel
 * strings. InsertAttributes picks the insert routine for any object definition from the
 * _attributes table by class id. On export, each ExportIfc4Add2Tc1 method reads stored properties
 * for one guid from an ExportContext and builds one IFC4 entity. Predefined-type names that IFC4
 * has no member for become USERDEFINED, and the name is kept in ObjectType unless ObjectType is
 * already set.
 */
using Obtevia.MicroIfc;
#pragma warning disable IDE0060
#pragma warning disable IDE0090

namespace NotIfc.Ifc4
{
	public static partial class MicroIfcConversion
	{
		/// <summary>
		/// Imports an IfcSpatialZoneType into the diff, adding its own attributes on top of the
		/// ones InsertTypeProduct writes for every type product; typeObject is only passed through
		/// to that call.
		/// </summary>
		private static void InsertSpatialZoneType(Obtevia.MicroIfc.PropertyTable.PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, Obtevia.Units.UnitTable unitTable)
		{
			// Runs first so the inherited type-product attributes are in the diff before the
			// zone-specific ones; skipping it would leave Name, Description and the other base
			// attributes unimported.
			InsertTypeProduct(diff, basis, typeObject, unitTable);
			// The cast requires basis to really be an IfcSpatialZoneType; any other runtime class
			// throws InvalidCastException here, after the base attributes were already written to
			// the diff.
			var theBasis = (IfcSpatialZoneType)basis;
			// Both tests are needed: HasValue catches an absent attribute and IsNull one stored as
			// an explicit null, and either way elementType stays null so nothing is written rather
			// than an empty label.
			var elementType = theBasis.ElementType.HasValue && !theBasis.ElementType.Value.IsNull ? theBasis.Database.GetString(theBasis.ElementType.Value) : null;
			if (elementType != null)
			{
				// Keyed by the entity's GlobalId, so the property lands on the same object the
				// base attributes were filed under.
				diff.StringDiffs.Import(theBasis.GlobalId, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcSpatialZoneType_ElementType), new Obtevia.MicroIfc.PropertyTable.StringProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcLabel, elementType));
			}
			// Same absent-or-null guard as ElementType, so a zone type without a long name leaves
			// no LongName entry in the diff.
			var longName = theBasis.LongName.HasValue && !theBasis.LongName.Value.IsNull ? theBasis.Database.GetString(theBasis.LongName.Value) : null;
			if (longName != null)
			{
				diff.StringDiffs.Import(theBasis.GlobalId, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcSpatialZoneType_LongName), new Obtevia.MicroIfc.PropertyTable.StringProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcLabel, longName));
			}
		}
	}
}
namespace NotIfc.Ifc4
{
	public static partial class MicroIfcConversion
	{
		/// <summary>
		/// The attribute table is indexed by class id minus IfcObjectDefinition's, so every object
		/// definition has a slot in _attributes; any other class gives an index outside the table
		/// and throws instead of silently skipping.
		/// </summary>
		public static void InsertAttributes(Obtevia.MicroIfc.PropertyTable.PropertyTableModifications diff, IfcObjectDefinition item, IfcTypeObject type, Obtevia.Units.UnitTable unitTable) => _attributes[(int)item.ClassId() - (int)IfcClassId.IfcObjectDefinition].Invoke(diff, item, type, unitTable);
		/// <summary>
		/// Builds an IfcProject from the guid's stored properties. Name goes through the compact
		/// string conversion and the other texts through the plain one. Phase is read from the
		/// IfcProject_Phase path, and the representation contexts and units come from the context
		/// for the same guid.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1Project(Obtevia.QGuid guid, ExportContext ctx) => new IfcProject(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.LongName)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcProject_Phase)), (ctx.RepresentationContexts(guid)), ctx.UnitsInContext(guid));
		/// <summary>
		/// Reads exactly the same property paths as the project export, IfcProject_Phase included,
		/// and differs only in creating an IfcProjectLibrary.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1ProjectLibrary(Obtevia.QGuid guid, ExportContext ctx) => new IfcProjectLibrary(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.LongName)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcProject_Phase)), (ctx.RepresentationContexts(guid)), ctx.UnitsInContext(guid));
		/// <summary>
		/// A group carries only Name, Description and ObjectType, so no placement, representation
		/// or predefined type is looked up.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1Group(Obtevia.QGuid guid, ExportContext ctx) => new IfcGroup(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)));
		/// <summary>
		/// Same three attributes as the group export, written to an IfcSystem instead.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1System(Obtevia.QGuid guid, ExportContext ctx) => new IfcSystem(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)));
		/// <summary>
		/// Exports the stored built system as an IFC4 IfcBuildingSystem. Its predefined-type name
		/// is mapped to IfcBuildingSystemTypeEnum, and any name the enum lacks is preserved through
		/// ObjectType.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1BuiltSystem(Obtevia.QGuid guid, ExportContext ctx)
		{
			// A missing property and a present-but-empty one both yield null, which the switch
			// below sends to its default arm.
			var predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcBuiltSystem_PredefinedType), out var present ) && present.HasValue ? present.Value : null;
			// IFC4 names map to their own members; NOTDEFINED, null and unknown names map to NULL;
			// newer names with no IFC4 member, such as MOORING or RAILWAYLINE, map to USERDEFINED.
			var convertedPredefinedType = predefinedType switch
				{
					"FENESTRATION" => IfcBuildingSystemTypeEnum.FENESTRATION,
					"FOUNDATION" => IfcBuildingSystemTypeEnum.FOUNDATION,
					"LOADBEARING" => IfcBuildingSystemTypeEnum.LOADBEARING,
					"OUTERSHELL" => IfcBuildingSystemTypeEnum.OUTERSHELL,
					"SHADING" => IfcBuildingSystemTypeEnum.SHADING,
					"TRANSPORT" => IfcBuildingSystemTypeEnum.TRANSPORT,
					"USERDEFINED" => IfcBuildingSystemTypeEnum.USERDEFINED,
					"NOTDEFINED" => IfcBuildingSystemTypeEnum.NULL,
					"EROSIONPREVENTION" => IfcBuildingSystemTypeEnum.USERDEFINED,
					"MOORING" => IfcBuildingSystemTypeEnum.USERDEFINED,
					"PRESTRESSING" => IfcBuildingSystemTypeEnum.USERDEFINED,
					"RAILWAYLINE" => IfcBuildingSystemTypeEnum.USERDEFINED,
					"RAILWAYTRACK" => IfcBuildingSystemTypeEnum.USERDEFINED,
					"REINFORCING" => IfcBuildingSystemTypeEnum.USERDEFINED,
					"TRACKCIRCUIT" => IfcBuildingSystemTypeEnum.USERDEFINED,
					_ => IfcBuildingSystemTypeEnum.NULL
				};
			// An ObjectType already stored for the guid is read first so it always wins over a
			// synthesized one.
			var elementType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcObject_ObjectType), out var __presentCode ) && __presentCode.HasValue ? __presentCode.Value : null;
			// Keeps the lost name. With PredefinedType "MOORING" and no stored ObjectType, the
			// enum becomes USERDEFINED and ObjectType becomes "Ifc4x3.IfcBuiltSystem.MOORING". A
			// stored "USERDEFINED" is excluded because it has a real IFC4 member and nothing was
			// lost.
			if (convertedPredefinedType == IfcBuildingSystemTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && elementType == null) elementType = $"Ifc4x3.IfcBuiltSystem.{predefinedType}";
			// Argument order is ObjectType, PredefinedType, LongName. ObjectType is spawned as a
			// database string and otherwise written as a null entry. An enum whose byte value is 0
			// is written as a null entry, and any other as a value.
			return new IfcBuildingSystem(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), (elementType != null ? new Entry<IfcId>(DataEntry.Value, NotIfc.Ifc4.ObteviaString.Spawn(ctx.Database, elementType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null)), (new Entry<IfcBuildingSystemTypeEnum>((byte)convertedPredefinedType == 0 ? DataEntry.Null : DataEntry.Value, convertedPredefinedType)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.LongName)));
		}
		/// <summary>
		/// Exports a distribution system, mapping its stored predefined-type name to
		/// IfcDistributionSystemEnum with the same USERDEFINED fallback as the built system.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1DistributionSystem(Obtevia.QGuid guid, ExportContext ctx)
		{
			// Null when the property is missing or has no value; null then falls to the switch
			// default.
			var classification = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcDistributionSystem_PredefinedType), out var presentCode ) && presentCode.HasValue ? presentCode.Value : null;
			// All IFC4 member names map one to one; NOTDEFINED and unknown names give NULL; names
			// with no IFC4 member, such as RETURN_CIRCUIT or MOBILENETWORK, give USERDEFINED.
			var convertedClassification = classification switch
				{
					"AIRCONDITIONING" => IfcDistributionSystemEnum.AIRCONDITIONING,
					"AUDIOVISUAL" => IfcDistributionSystemEnum.AUDIOVISUAL,
					"CHEMICAL" => IfcDistributionSystemEnum.CHEMICAL,
					"CHILLEDWATER" => IfcDistributionSystemEnum.CHILLEDWATER,
					"COMMUNICATION" => IfcDistributionSystemEnum.COMMUNICATION,
					"COMPRESSEDAIR" => IfcDistributionSystemEnum.COMPRESSEDAIR,
					"CONDENSERWATER" => IfcDistributionSystemEnum.CONDENSERWATER,
					"CONTROL" => IfcDistributionSystemEnum.CONTROL,
					"CONVEYING" => IfcDistributionSystemEnum.CONVEYING,
					"DATA" => IfcDistributionSystemEnum.DATA,
					"DISPOSAL" => IfcDistributionSystemEnum.DISPOSAL,
					"DOMESTICCOLDWATER" => IfcDistributionSystemEnum.DOMESTICCOLDWATER,
					"DOMESTICHOTWATER" => IfcDistributionSystemEnum.DOMESTICHOTWATER,
					"DRAINAGE" => IfcDistributionSystemEnum.DRAINAGE,
					"EARTHING" => IfcDistributionSystemEnum.EARTHING,
					"ELECTRICAL" => IfcDistributionSystemEnum.ELECTRICAL,
					"ELECTROACOUSTIC" => IfcDistributionSystemEnum.ELECTROACOUSTIC,
					"EXHAUST" => IfcDistributionSystemEnum.EXHAUST,
					"FIREPROTECTION" => IfcDistributionSystemEnum.FIREPROTECTION,
					"FUEL" => IfcDistributionSystemEnum.FUEL,
					"GAS" => IfcDistributionSystemEnum.GAS,
					"HAZARDOUS" => IfcDistributionSystemEnum.HAZARDOUS,
					"HEATING" => IfcDistributionSystemEnum.HEATING,
					"LIGHTING" => IfcDistributionSystemEnum.LIGHTING,
					"LIGHTNINGPROTECTION" => IfcDistributionSystemEnum.LIGHTNINGPROTECTION,
					"MUNICIPALSOLIDWASTE" => IfcDistributionSystemEnum.MUNICIPALSOLIDWASTE,
					"OIL" => IfcDistributionSystemEnum.OIL,
					"OPERATIONAL" => IfcDistributionSystemEnum.OPERATIONAL,
					"POWERGENERATION" => IfcDistributionSystemEnum.POWERGENERATION,
					"RAINWATER" => IfcDistributionSystemEnum.RAINWATER,
					"REFRIGERATION" => IfcDistributionSystemEnum.REFRIGERATION,
					"SECURITY" => IfcDistributionSystemEnum.SECURITY,
					"SEWAGE" => IfcDistributionSystemEnum.SEWAGE,
					"SIGNAL" => IfcDistributionSystemEnum.SIGNAL,
					"STORMWATER" => IfcDistributionSystemEnum.STORMWATER,
					"TELEPHONE" => IfcDistributionSystemEnum.TELEPHONE,
					"TV" => IfcDistributionSystemEnum.TV,
					"VACUUM" => IfcDistributionSystemEnum.VACUUM,
					"VENT" => IfcDistributionSystemEnum.VENT,
					"VENTILATION" => IfcDistributionSystemEnum.VENTILATION,
					"WASTEWATER" => IfcDistributionSystemEnum.WASTEWATER,
					"WATERSUPPLY" => IfcDistributionSystemEnum.WATERSUPPLY,
					"USERDEFINED" => IfcDistributionSystemEnum.USERDEFINED,
					"NOTDEFINED" => IfcDistributionSystemEnum.NULL,
					"CATENARY_SYSTEM" => IfcDistributionSystemEnum.USERDEFINED,
					"FIXEDTRANSMISSIONNETWORK" => IfcDistributionSystemEnum.USERDEFINED,
					"MOBILENETWORK" => IfcDistributionSystemEnum.USERDEFINED,
					"MONITORINGSYSTEM" => IfcDistributionSystemEnum.USERDEFINED,
					"OPERATIONALTELEPHONYSYSTEM" => IfcDistributionSystemEnum.USERDEFINED,
					"OVERHEAD_CONTACTLINE_SYSTEM" => IfcDistributionSystemEnum.USERDEFINED,
					"RETURN_CIRCUIT" => IfcDistributionSystemEnum.USERDEFINED,
					_ => IfcDistributionSystemEnum.NULL
				};
			var elementType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcObject_ObjectType), out var __presentCode ) && __presentCode.HasValue ? __presentCode.Value : null;
			// For "CATENARY_SYSTEM" with no stored ObjectType this yields ObjectType
			// "Ifc4x3.IfcDistributionSystem.CATENARY_SYSTEM", so the original name survives the
			// downgrade to USERDEFINED.
			if (convertedClassification == IfcDistributionSystemEnum.USERDEFINED && classification != "USERDEFINED" && elementType == null) elementType = $"Ifc4x3.IfcDistributionSystem.{classification}";
			// Unlike the building system, this constructor takes LongName before the predefined
			// type. The enum goes last, as a null entry when its byte value is 0.
			return new IfcDistributionSystem(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), (elementType != null ? new Entry<IfcId>(DataEntry.Value, NotIfc.Ifc4.ObteviaString.Spawn(ctx.Database, elementType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.LongName)), (new Entry<IfcDistributionSystemEnum>((byte)convertedClassification == 0 ? DataEntry.Null : DataEntry.Value, convertedClassification)));
		}
		/// <summary>
		/// Exports a distribution circuit. It reads the IfcDistributionSystem_PredefinedType path
		/// and uses the same enum as the distribution system export, so both share one stored
		/// property.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1DistributionCircuit(Obtevia.QGuid guid, ExportContext ctx)
		{
			// Missing or empty values give null, which reaches the default NULL arm.
			var classification = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcDistributionSystem_PredefinedType), out var presentCode ) && presentCode.HasValue ? presentCode.Value : null;
			// Same mapping as the distribution system switch; only the arm order differs, which
			// does not change the result because every pattern is a distinct constant.
			var convertedClassification = classification switch
				{
					"ELECTRICAL" => IfcDistributionSystemEnum.ELECTRICAL,
					"AIRCONDITIONING" => IfcDistributionSystemEnum.AIRCONDITIONING,
					"AUDIOVISUAL" => IfcDistributionSystemEnum.AUDIOVISUAL,
					"CHEMICAL" => IfcDistributionSystemEnum.CHEMICAL,
					"CHILLEDWATER" => IfcDistributionSystemEnum.CHILLEDWATER,
					"COMMUNICATION" => IfcDistributionSystemEnum.COMMUNICATION,
					"COMPRESSEDAIR" => IfcDistributionSystemEnum.COMPRESSEDAIR,
					"CONDENSERWATER" => IfcDistributionSystemEnum.CONDENSERWATER,
					"CONTROL" => IfcDistributionSystemEnum.CONTROL,
					"CONVEYING" => IfcDistributionSystemEnum.CONVEYING,
					"DATA" => IfcDistributionSystemEnum.DATA,
					"DISPOSAL" => IfcDistributionSystemEnum.DISPOSAL,
					"DOMESTICCOLDWATER" => IfcDistributionSystemEnum.DOMESTICCOLDWATER,
					"DOMESTICHOTWATER" => IfcDistributionSystemEnum.DOMESTICHOTWATER,
					"DRAINAGE" => IfcDistributionSystemEnum.DRAINAGE,
					"EARTHING" => IfcDistributionSystemEnum.EARTHING,
					"ELECTROACOUSTIC" => IfcDistributionSystemEnum.ELECTROACOUSTIC,
					"EXHAUST" => IfcDistributionSystemEnum.EXHAUST,
					"FIREPROTECTION" => IfcDistributionSystemEnum.FIREPROTECTION,
					"FUEL" => IfcDistributionSystemEnum.FUEL,
					"GAS" => IfcDistributionSystemEnum.GAS,
					"HAZARDOUS" => IfcDistributionSystemEnum.HAZARDOUS,
					"HEATING" => IfcDistributionSystemEnum.HEATING,
					"LIGHTING" => IfcDistributionSystemEnum.LIGHTING,
					"LIGHTNINGPROTECTION" => IfcDistributionSystemEnum.LIGHTNINGPROTECTION,
					"MUNICIPALSOLIDWASTE" => IfcDistributionSystemEnum.MUNICIPALSOLIDWASTE,
					"OIL" => IfcDistributionSystemEnum.OIL,
					"OPERATIONAL" => IfcDistributionSystemEnum.OPERATIONAL,
					"POWERGENERATION" => IfcDistributionSystemEnum.POWERGENERATION,
					"RAINWATER" => IfcDistributionSystemEnum.RAINWATER,
					"REFRIGERATION" => IfcDistributionSystemEnum.REFRIGERATION,
					"SECURITY" => IfcDistributionSystemEnum.SECURITY,
					"SEWAGE" => IfcDistributionSystemEnum.SEWAGE,
					"SIGNAL" => IfcDistributionSystemEnum.SIGNAL,
					"STORMWATER" => IfcDistributionSystemEnum.STORMWATER,
					"TELEPHONE" => IfcDistributionSystemEnum.TELEPHONE,
					"TV" => IfcDistributionSystemEnum.TV,
					"VACUUM" => IfcDistributionSystemEnum.VACUUM,
					"VENT" => IfcDistributionSystemEnum.VENT,
					"VENTILATION" => IfcDistributionSystemEnum.VENTILATION,
					"WASTEWATER" => IfcDistributionSystemEnum.WASTEWATER,
					"WATERSUPPLY" => IfcDistributionSystemEnum.WATERSUPPLY,
					"USERDEFINED" => IfcDistributionSystemEnum.USERDEFINED,
					"NOTDEFINED" => IfcDistributionSystemEnum.NULL,
					"CATENARY_SYSTEM" => IfcDistributionSystemEnum.USERDEFINED,
					"FIXEDTRANSMISSIONNETWORK" => IfcDistributionSystemEnum.USERDEFINED,
					"MOBILENETWORK" => IfcDistributionSystemEnum.USERDEFINED,
					"MONITORINGSYSTEM" => IfcDistributionSystemEnum.USERDEFINED,
					"OPERATIONALTELEPHONYSYSTEM" => IfcDistributionSystemEnum.USERDEFINED,
					"OVERHEAD_CONTACTLINE_SYSTEM" => IfcDistributionSystemEnum.USERDEFINED,
					"RETURN_CIRCUIT" => IfcDistributionSystemEnum.USERDEFINED,
					_ => IfcDistributionSystemEnum.NULL
				};
			var elementType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcObject_ObjectType), out var __presentCode ) && __presentCode.HasValue ? __presentCode.Value : null;
			// The synthesized ObjectType names the circuit class, so "RETURN_CIRCUIT" becomes
			// "Ifc4x3.IfcDistributionCircuit.RETURN_CIRCUIT", distinguishing it from a system with
			// the same type.
			if (convertedClassification == IfcDistributionSystemEnum.USERDEFINED && classification != "USERDEFINED" && elementType == null) elementType = $"Ifc4x3.IfcDistributionCircuit.{classification}";
			// Argument order matches the distribution system: ObjectType, LongName, then the enum
			// as a null entry when its byte value is 0.
			return new IfcDistributionCircuit(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), (elementType != null ? new Entry<IfcId>(DataEntry.Value, NotIfc.Ifc4.ObteviaString.Spawn(ctx.Database, elementType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.LongName)), (new Entry<IfcDistributionSystemEnum>((byte)convertedClassification == 0 ? DataEntry.Null : DataEntry.Value, convertedClassification)));
		}
		/// <summary>
		/// A zone carries Name, Description, ObjectType and LongName only; it takes no placement or
		/// predefined type.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1Zone(Obtevia.QGuid guid, ExportContext ctx) => new IfcZone(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.LongName)));
		/// <summary>
		/// Exports a built element as an IfcBuildingElementProxy with placement, representation and
		/// tag, and with its predefined type always set to USERDEFINED.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1BuiltElement(Obtevia.QGuid guid, ExportContext ctx)
		{
			// A stored ObjectType is kept as is; only when there is none does the line below
			// supply one.
			var elementType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcObject_ObjectType), out var presentCode ) && presentCode.HasValue ? presentCode.Value : null;
			// Because the proxy's PredefinedType is always USERDEFINED, this default keeps
			// ObjectType filled with the source class name "Ifc4x3.IfcBuiltElement".
			if (elementType == null) elementType = $"Ifc4x3.IfcBuiltElement";
			// Placement, representation and Tag come from the context for the same guid. Tag uses
			// the compact string conversion, like Name.
			return new IfcBuildingElementProxy(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), (elementType != null ? new Entry<IfcId>(DataEntry.Value, NotIfc.Ifc4.ObteviaString.Spawn(ctx.Database, elementType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), (new Entry<IfcBuildingElementProxyTypeEnum>(DataEntry.Value, IfcBuildingElementProxyTypeEnum.USERDEFINED)));
		}
		/// <summary>
		/// Exports a beam, mapping its stored predefined type to IfcBeamTypeEnum and keeping names
		/// the enum lacks in ObjectType.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1Beam(Obtevia.QGuid guid, ExportContext ctx)
		{
			// Read from the IfcBeam_PredefinedType path; missing or empty gives null and therefore
			// NULL below.
			var predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcBeam_PredefinedType), out var presentCode ) && presentCode.HasValue ? presentCode.Value : null;
			// NOTDEFINED and unknown names give NULL; IFC4 names keep their member. CORNICE,
			// DIAPHRAGM, EDGEBEAM, GIRDER_SEGMENT, HATSTONE and PIERCAP have no IFC4 member and
			// give USERDEFINED.
			var convertedPredefinedType = predefinedType switch
				{
					"NOTDEFINED" => IfcBeamTypeEnum.NULL,
					"BEAM" => IfcBeamTypeEnum.BEAM,
					"JOIST" => IfcBeamTypeEnum.JOIST,
					"HOLLOWCORE" => IfcBeamTypeEnum.HOLLOWCORE,
					"LINTEL" => IfcBeamTypeEnum.LINTEL,
					"SPANDREL" => IfcBeamTypeEnum.SPANDREL,
					"T_BEAM" => IfcBeamTypeEnum.T_BEAM,
					"USERDEFINED" => IfcBeamTypeEnum.USERDEFINED,
					"CORNICE" => IfcBeamTypeEnum.USERDEFINED,
					"DIAPHRAGM" => IfcBeamTypeEnum.USERDEFINED,
					"EDGEBEAM" => IfcBeamTypeEnum.USERDEFINED,
					"GIRDER_SEGMENT" => IfcBeamTypeEnum.USERDEFINED,
					"HATSTONE" => IfcBeamTypeEnum.USERDEFINED,
					"PIERCAP" => IfcBeamTypeEnum.USERDEFINED,
					_ => IfcBeamTypeEnum.NULL
				};
			var elementType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcObject_ObjectType), out var __presentCode ) && __presentCode.HasValue ? __presentCode.Value : null;
			// With "PIERCAP" and no stored ObjectType, the beam is written as USERDEFINED with
			// ObjectType "Ifc4x3.IfcBeam.PIERCAP"; a stored ObjectType is never overwritten.
			if (convertedPredefinedType == IfcBeamTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && elementType == null) elementType = $"Ifc4x3.IfcBeam.{predefinedType}";
			// Besides ObjectType and the predefined type, the beam takes placement, representation
			// and Tag from the context. The enum is a null entry when its byte value is 0.
			return new IfcBeam(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), (elementType != null ? new Entry<IfcId>(DataEntry.Value, NotIfc.Ifc4.ObteviaString.Spawn(ctx.Database, elementType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), (new Entry<IfcBeamTypeEnum>((byte)convertedPredefinedType == 0 ? DataEntry.Null : DataEntry.Value, convertedPredefinedType)));
		}
	}
}
