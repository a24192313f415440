/*
 * Moves postal addresses in both directions between IFC entities and the Pset_Address entries of
 * the property table. InsertPostalAddress reads each field of an IfcPostalAddress, resolves string
 * ids through the source database, and imports the fields that are present under one guid.
 * PostalAddressFromPset does the reverse: it reads the same property paths for a guid through the
 * export context and spawns a new IfcPostalAddress in ctx.Database, or none when nothing is set.
 * Both methods use the same property paths, so a field written by one is read back by the other.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia.Units;

namespace NotIfc.Ifc4
{
    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Unlike the permeable-covering import, only fields that carry a value are imported; a
        /// missing or null field makes no Import call for its path.
        /// </summary>
        private static void InsertPostalAddress(PropertyTableModifications diff, QGuid guid, IfcPostalAddress source, UnitTable unitTable)
        {
            // Purpose is stored as the enum member name, for example OFFICE, which is the exact
            // text PostalAddressFromPset matches on when reading it back.
            IfcAddressTypeEnum purpose = (source.Purpose.HasValue ? source.Purpose.Value : IfcAddressTypeEnum.NULL);
            if (purpose != IfcAddressTypeEnum.NULL)
            {
                diff.StringDiffs.Import(guid, new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_Purpose), StringProperty.Create(DefinedTypeEnum.IfcLabel, purpose.ToString()));
            }
            // A string field counts as present only when the optional is set and its id is not
            // null; the text itself comes from source.Database. Description alone is typed
            // IfcText, and the other strings are IfcLabel.
            string description = (source.Description.HasValue && !source.Description.Value.IsNull) ? source.Database.GetString(source.Description.Value) : null;
            if (description != null)
            {
                diff.StringDiffs.Import(guid, new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_Description), new StringProperty(DefinedTypeEnum.IfcText, description));
            }
            string userDefinedPurpose = (source.UserDefinedPurpose.HasValue && !source.UserDefinedPurpose.Value.IsNull) ? source.Database.GetString(source.UserDefinedPurpose.Value) : null;
            if (userDefinedPurpose != null)
            {
                diff.StringDiffs.Import(guid, new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_UserDefinedPurpose), new StringProperty(DefinedTypeEnum.IfcLabel, userDefinedPurpose));
            }
            string internalLocation = (source.InternalLocation.HasValue && !source.InternalLocation.Value.IsNull) ? source.Database.GetString(source.InternalLocation.Value) : null;
            if (internalLocation != null)
            {
                diff.StringDiffs.Import(guid, new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_InternalLocation), new StringProperty(DefinedTypeEnum.IfcLabel, internalLocation));
            }
            // Address lines are imported as one ordered list; a line whose id resolves to a null
            // string becomes a NoValue element, so later lines keep their positions.
            if (source.AddressLines.HasValue && source.AddressLines.Value != null)
            {
                diff.StringListDiffs.Import(guid, new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_AddressLines), new PropertyList<StringProperty>(new ReadOnlyCollection<StringProperty>(source.AddressLines.Value.Select(id => source.Database.GetString(id)).Select(str => str == null ? StringProperty.NoValue : new StringProperty(DefinedTypeEnum.IfcLabel, str)).ToArray())));
            }
            string postalBox = (source.PostalBox.HasValue && !source.PostalBox.Value.IsNull) ? source.Database.GetString(source.PostalBox.Value) : null;
            if (postalBox != null)
            {
                diff.StringDiffs.Import(guid, new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_PostalBox), new StringProperty(DefinedTypeEnum.IfcLabel, postalBox));
            }
            string town = (source.Town.HasValue && !source.Town.Value.IsNull) ? source.Database.GetString(source.Town.Value) : null;
            if (town != null)
            {
                diff.StringDiffs.Import(guid, new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_Town), new StringProperty(DefinedTypeEnum.IfcLabel, town));
            }
            string region = (source.Region.HasValue && !source.Region.Value.IsNull) ? source.Database.GetString(source.Region.Value) : null;
            if (region != null)
            {
                diff.StringDiffs.Import(guid, new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_Region), new StringProperty(DefinedTypeEnum.IfcLabel, region));
            }
            string postalCode = (source.PostalCode.HasValue && !source.PostalCode.Value.IsNull) ? source.Database.GetString(source.PostalCode.Value) : null;
            if (postalCode != null)
            {
                diff.StringDiffs.Import(guid, new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_PostalCode), new StringProperty(DefinedTypeEnum.IfcLabel, postalCode));
            }
            string country = (source.Country.HasValue && !source.Country.Value.IsNull) ? source.Database.GetString(source.Country.Value) : null;
            if (country != null)
            {
                diff.StringDiffs.Import(guid, new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_Country), new StringProperty(DefinedTypeEnum.IfcLabel, country));
            }
        }
        /// <summary>
        /// Rebuilds an address for the given guid from the property table. Returns a Value entry
        /// holding the new entity's id, or a Null entry with IfcId.Null when no address property is
        /// set.
        /// </summary>
        public static Entry<IfcId> PostalAddressFromPset(QGuid guid, ExportContext ctx)
        {
            Entry<IfcAddressTypeEnum> purpose;
            // A missing property and a property without a value both switch on null and fall to
            // the default case.
            switch (ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_Purpose), out StringProperty str) && str.HasValue ? str.Value : null)
            {
                case "OFFICE":
                    purpose = new Entry<IfcAddressTypeEnum>(DataEntry.Value, IfcAddressTypeEnum.OFFICE);
                    break;
                case "SITE":
                    purpose = new Entry<IfcAddressTypeEnum>(DataEntry.Value, IfcAddressTypeEnum.SITE);
                    break;
                case "HOME":
                    purpose = new Entry<IfcAddressTypeEnum>(DataEntry.Value, IfcAddressTypeEnum.HOME);
                    break;
                case "DISTRIBUTIONPOINT":
                    purpose = new Entry<IfcAddressTypeEnum>(DataEntry.Value, IfcAddressTypeEnum.DISTRIBUTIONPOINT);
                    break;
                case "USERDEFINED":
                    purpose = new Entry<IfcAddressTypeEnum>(DataEntry.Value, IfcAddressTypeEnum.USERDEFINED);
                    break;
                // Matching is exact and case-sensitive: a stored text such as Office, or any
                // unknown label, gives a Null purpose instead of an error.
                default:
                    purpose = new Entry<IfcAddressTypeEnum>(DataEntry.Null, IfcAddressTypeEnum.NULL);
                    break;
            }
            // Each scalar text field is resolved through ctx.StringPropertyToObteviaString; its
            // HasValue result feeds the emptiness check below.
            Entry<IfcId> description = ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_Description));
            Entry<IfcId> userDefinedPurpose = ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_UserDefinedPurpose));
            Entry<IfcId> internalLocation = ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_InternalLocation));
            // Each list element with a value is spawned as a new string in ctx.Database; elements
            // without a value become IfcId.Null, which keeps the list length. A missing list, or
            // one without a value, gives a Null entry.
            Entry<ReadOnlyCollection<IfcId>> addressLines = ctx.Properties.StringListProperties.TryGetValue(guid, new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_AddressLines), out PropertyList<StringProperty> strings) && strings.HasValue ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(strings.Values.Select(x => x.HasValue ? x.Value : null).Select(x => x != null ? ObteviaString.Spawn(ctx.Database, x).IfcId : IfcId.Null).ToArray())) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null);
            Entry<IfcId> postalBox = ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_PostalBox));
            Entry<IfcId> town = ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_Town));
            Entry<IfcId> region = ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_Region));
            Entry<IfcId> postalCode = ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_PostalCode));
            Entry<IfcId> country = ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(PsetPropertyPathEnum.Pset_Address_Country));
            // An entity is spawned only when at least one of the ten fields has a value, so an
            // object with no address properties adds nothing to the database.
            if (purpose.HasValue || description.HasValue || userDefinedPurpose.HasValue || internalLocation.HasValue || addressLines.HasValue || postalBox.HasValue || town.HasValue || region.HasValue || postalCode.HasValue || country.HasValue)
            {
                IfcPostalAddress address = IfcPostalAddress.Spawn(ctx.Database, purpose, description, userDefinedPurpose, internalLocation, addressLines, postalBox, town, region, postalCode, country);
                return new Entry<IfcId>(DataEntry.Value, address.IfcId);
            }
            else
            {
                return new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
        }
    }
}
