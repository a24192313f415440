/*
 * Models an applied-value entity that adds an impact-type label, an environmental impact category
 * enum and a user-defined category to the six inherited applied-value attributes. It has no global
 * id and is identified by content alone: Spawn hashes all nine attributes and reuses an equal
 * entity already in the database before it creates one, and SameData falls back to SameContent.
 * Instances come from the STEP-style parser, from Spawn or from AddCopyTo, which remaps every id
 * attribute into another database. DeepHash and DeepEquals extend the comparison through
 * referenced entities and add-on sets, and ToString writes the instance back in parser slot order.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
	/// IfcEnvironmentalImpactValue
	/// </summary>
	/// <remarks>
	/// An IfcAppliedValue that represents a given environmental impact value used within the Environmental Product Declaration of the construction product (type) decribed by an IfcCostValues that is attached to that type.
	/// NOTE: Impact types used to define the environemtal impact values are described by the <code><a href="http://ifc-wiki.org/index.php/IfcEnvironmentalImpactCategoryEnum">IfcEnvironmentalImpactCategoryEnum</a></code> following the ISO 21930 Building construction - Sustainability in building construction - Environmental declaration of building products standard
	/// </remarks>
    public sealed class IfcEnvironmentalImpactValue : IfcAppliedValue
   {
		/// <summary>
		/// Fixed class tag; the class is sealed, so the comparisons below test only the runtime
		/// type.
		/// </summary>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcEnvironmentalImpactValue;
		}	
		

		/// <summary>
		/// Id attribute that ReferencedIfcIds yields and AddCopyTo remaps; ToString writes it
		/// through SelectToIfcString like the other label attributes.
		/// </summary>
		readonly public Entry<IfcId> ImpactType;
		/// <summary>
		/// Enum held inline: copied unchanged, compared by plain entry equality, and hashed as a
		/// flag byte plus a value byte.
		/// </summary>
		readonly public Entry<IfcEnvironmentalImpactCategoryEnum> Category;
		/// <summary>
		/// Id attribute handled like ImpactType: yielded as a reference, remapped on copy and
		/// written as a select.
		/// </summary>
		readonly public Entry<IfcId> UserDefinedCategory;

		/// <summary>
		/// The content hash covers all nine attributes because this type has no global id;
		/// AddToDatabase runs only after the private constructor has filled every field.
		/// </summary>
		public IfcEnvironmentalImpactValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> appliedValue_3, Entry<IfcId> unitBasis_4, Entry<IfcId> applicableDate_5, Entry<IfcId> fixedUntilDate_6, Entry<IfcId> impactType_7, Entry<IfcEnvironmentalImpactCategoryEnum> category_8, Entry<IfcId> userDefinedCategory_9) : this(database, id, name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, impactType_7, category_8, userDefinedCategory_9, ComputeContentHash(name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, impactType_7, category_8, userDefinedCategory_9))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Leaves the entity unregistered, which lets Spawn build a throwaway probe with a null
		/// database that is simply dropped when an equal entity already exists.
		/// </summary>
		IfcEnvironmentalImpactValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> appliedValue_3, Entry<IfcId> unitBasis_4, Entry<IfcId> applicableDate_5, Entry<IfcId> fixedUntilDate_6, Entry<IfcId> impactType_7, Entry<IfcEnvironmentalImpactCategoryEnum> category_8, Entry<IfcId> userDefinedCategory_9, uint contentHash) : base(database, id, name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, contentHash) 
		{
			ImpactType = impactType_7;
			Category = category_8;
			UserDefinedCategory = userDefinedCategory_9;
		}

		
		/// <summary>
		/// Creates IfcEnvironmentalImpactValue and swaps the IfcEnvironmentalImpactValue from the database, if there is an IfcEnvironmentalImpactValue with all equal properties.
		/// </summary>
		public static IfcEnvironmentalImpactValue Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> appliedValue_3, Entry<IfcId> unitBasis_4, Entry<IfcId> applicableDate_5, Entry<IfcId> fixedUntilDate_6, Entry<IfcId> impactType_7, Entry<IfcEnvironmentalImpactCategoryEnum> category_8, Entry<IfcId> userDefinedCategory_9)
		{
			// Computed once and reused by both the probe and the entity that may be created.
			var contentHash = ComputeContentHash(name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, impactType_7, category_8, userDefinedCategory_9);
			// The probe carries IfcId.Null and no database and serves only as the content to look
			// up; a null result means no match was found.
			var existing = db.ExistingIfcId(new IfcEnvironmentalImpactValue(null, IfcId.Null, name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, impactType_7, category_8, userDefinedCategory_9, contentHash));
			if (existing != null)
				return (IfcEnvironmentalImpactValue)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			// Built through the private constructor so it is not registered twice; with a highest
			// id of 41 the new entity is #42.
			var spawn = new IfcEnvironmentalImpactValue(db, new IfcId(db.MaxIfcId()+1), name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, impactType_7, category_8, userDefinedCategory_9, contentHash);
			// Registration happens only after construction, once the new id and content hash are
			// set.
			spawn.AddToDatabase();
			return spawn;
		}
		
		/// <summary>
		/// Reads nine attribute strings from data slots 0 to 8; the global-id parameter is
		/// discarded because this entity has none. A failed slot is logged, set to a Null entry and
		/// clears the returned flag, while the entity is still built and registered through the
		/// public constructor.
		/// </summary>
		public static (bool, IfcBase) TryEnvironmentalImpactValueFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data)
		{
			string _IfcString;
			bool parsed = true;
			
			
			// Absent slots read as "$", e.g. data.Count == 7 leaves the Category and
			// UserDefinedCategory slots at "$".
			_IfcString = 0 < data.Count ? data[0] : "$";
			Entry<IfcId> name_1; //IfcLabel
			if (!ImportIO.TryFromIfcString(_IfcString, out name_1))
			{
				parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcEnvironmentalImpactValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + _IfcString);
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			
			_IfcString = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> description_2; //IfcText
			if (!ImportIO.TryFromIfcString(_IfcString, out description_2))
			{
				parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcEnvironmentalImpactValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + _IfcString);
				description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			
			_IfcString = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> appliedValue_3; //IfcValue
			// AppliedValue is a select attribute, so it is parsed with the database at hand,
			// unlike plain id attributes; ApplicableDate and FixedUntilDate below are read the
			// same way.
			if (!ImportIO.TrySelectFromIfcString(_IfcString, database, out appliedValue_3))
			{
				parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcEnvironmentalImpactValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + _IfcString);
				appliedValue_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			
			_IfcString = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> unitBasis_4; //IfcUnitAssignment
			// UnitBasis is read as a plain id and written back with ToIfcString, not as a select.
			if (!ImportIO.TryFromIfcString(_IfcString, out unitBasis_4))
			{
				parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcEnvironmentalImpactValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + _IfcString);
				unitBasis_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			
			_IfcString = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> applicableDate_5; //IfcDateTime
			// Same select parsing as AppliedValue; a failure reports the SELECT form in the
			// message.
			if (!ImportIO.TrySelectFromIfcString(_IfcString, database, out applicableDate_5))
			{
				parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcEnvironmentalImpactValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + _IfcString);
				applicableDate_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			
			_IfcString = 5 < data.Count ? data[5] : "$";
			Entry<IfcId> fixedUntilDate_6; //IfcDateTime
			if (!ImportIO.TrySelectFromIfcString(_IfcString, database, out fixedUntilDate_6))
			{
				parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcEnvironmentalImpactValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + _IfcString);
				fixedUntilDate_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			
			_IfcString = 6 < data.Count ? data[6] : "$";
			Entry<IfcId> impactType_7; //IfcLabel
			// ImpactType is read as a plain id here even though ToString writes it back through
			// SelectToIfcString.
			if (!ImportIO.TryFromIfcString(_IfcString, out impactType_7))
			{
				parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcEnvironmentalImpactValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + _IfcString);
				impactType_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			
			_IfcString = 7 < data.Count ? data[7] : "$";
			Entry<IfcEnvironmentalImpactCategoryEnum> category_8; //IfcEnvironmentalImpactCategoryEnum
			if (!ImportIO.TryFromIfcString(_IfcString, out category_8))
			{
				parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcEnvironmentalImpactValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcEnvironmentalImpactCategoryEnum> from " + _IfcString);
				// A failed enum falls back to the enum's NULL member inside a Null entry, so
				// hashing adds only the flag byte for it.
				category_8 = new Entry<IfcEnvironmentalImpactCategoryEnum>(DataEntry.Null, IfcEnvironmentalImpactCategoryEnum.NULL);
			}
			
			
			_IfcString = 8 < data.Count ? data[8] : "$";
			Entry<IfcId> userDefinedCategory_9; //IfcLabel
			if (!ImportIO.TryFromIfcString(_IfcString, out userDefinedCategory_9))
			{
				parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcEnvironmentalImpactValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + _IfcString);
				userDefinedCategory_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			// Built with the public constructor, so the parsed entity is registered in database
			// under the given id whether or not every slot parsed.
			return (parsed, new IfcEnvironmentalImpactValue(database, id, name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, impactType_7, category_8, userDefinedCategory_9));
		}
		
		
		/// <summary>
		/// Writes the nine attributes in parser slot order; only UnitBasis and Category use
		/// ToIfcString, and every other attribute goes through SelectToIfcString with the database.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCENVIRONMENTALIMPACTVALUE"
				+ "("
				+ ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(Description, Database) + ","
				+ ImportIO.SelectToIfcString(AppliedValue, Database) + ","
				+ ImportIO.ToIfcString(UnitBasis) + ","
				+ ImportIO.SelectToIfcString(ApplicableDate, Database) + ","
				+ ImportIO.SelectToIfcString(FixedUntilDate, Database) + ","
				+ ImportIO.SelectToIfcString(ImpactType, Database) + ","
				+ ImportIO.ToIfcString(Category) + ","
				+ ImportIO.SelectToIfcString(UserDefinedCategory, Database) + ");";	
		}
		
        //==============================================================

		/// <summary>
		/// Yields the ids of entities, that this entity references.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Inherited references come first, then ImpactType and UserDefinedCategory, each only
			// when it holds a value other than the null id; Category never appears because it is
			// an enum.
			foreach (var id in base.ReferencedIfcIds())
				yield return id;
				
			if (ImpactType.Data == DataEntry.Value && !ImpactType.Value.IsNull)
				yield return ImpactType.Value;
				
			if (UserDefinedCategory.Data == DataEntry.Value && !UserDefinedCategory.Value.IsNull)
				yield return UserDefinedCategory.Value;
		}

		/// <summary>
		/// Creates a copy of this entity and stores it in the other database.
		/// </summary>
		/// <param name="map">The map from ids in this database to ids in the other database.</param>
		/// <param name="other">The target database.</param>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// All eight id attributes and the entity's own id are translated through map.
			var id = SharedExtensions.IfcIdCopy(this.IfcId, map);
			var name_1_2 = ImportExtensions.IfcIdCopy(this.Name, map);
			var description_2_2 = ImportExtensions.IfcIdCopy(this.Description, map);
			var appliedValue_3_2 = ImportExtensions.IfcIdCopy(this.AppliedValue, map);
			var unitBasis_4_2 = ImportExtensions.IfcIdCopy(this.UnitBasis, map);
			var applicableDate_5_2 = ImportExtensions.IfcIdCopy(this.ApplicableDate, map);
			var fixedUntilDate_6_2 = ImportExtensions.IfcIdCopy(this.FixedUntilDate, map);
			var impactType_7_2 = ImportExtensions.IfcIdCopy(this.ImpactType, map);
			var userDefinedCategory_9_2 = ImportExtensions.IfcIdCopy(this.UserDefinedCategory, map);
			// Category is passed unchanged, and the public constructor registers the copy in
			// other.
			new IfcEnvironmentalImpactValue(other, id, name_1_2, description_2_2, appliedValue_3_2, unitBasis_4_2, applicableDate_5_2, fixedUntilDate_6_2, impactType_7_2, this.Category, userDefinedCategory_9_2);
		}
		
	    /// <summary>
	    /// With no global id or owner history, equal data is the same as equal content.
	    /// </summary>
	    public override bool SameData(IIfcBase item)
	    {
		    return SameContent(item);
	    }	
	
	    /// <summary>
	    /// Compares all nine attributes as entries, without following the referenced entities as
	    /// DeepEquals does; no class-tag check is needed for a sealed type.
	    /// </summary>
	    public override bool SameContent(IIfcBase item)
	    {
		    if (item != null)
			    if (item is IfcEnvironmentalImpactValue x)
				    if (Name == x.Name)
					    if (Description == x.Description)
						    if (AppliedValue == x.AppliedValue)
							    if (UnitBasis == x.UnitBasis)
								    if (ApplicableDate == x.ApplicableDate)
									    if (FixedUntilDate == x.FixedUntilDate)
										    if (ImpactType == x.ImpactType)
											    if (Category == x.Category)
												    if (UserDefinedCategory == x.UserDefinedCategory)
													    return true;
			return false;
		}

		/// <summary>
		/// The call order defines the hash, so reordering these calls changes the hash of every
		/// entity and the matches Spawn can find; the enum adds its Data byte and, only when Data
		/// is Value, its value byte.
		/// </summary>
		static private uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> appliedValue_3, Entry<IfcId> unitBasis_4, Entry<IfcId> applicableDate_5, Entry<IfcId> fixedUntilDate_6, Entry<IfcId> impactType_7, Entry<IfcEnvironmentalImpactCategoryEnum> category_8, Entry<IfcId> userDefinedCategory_9)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_1);
			ImportIO.Add(crc, description_2);
			ImportIO.Add(crc, appliedValue_3);
			ImportIO.Add(crc, unitBasis_4);
			ImportIO.Add(crc, applicableDate_5);
			ImportIO.Add(crc, fixedUntilDate_6);
			ImportIO.Add(crc, impactType_7);
			crc.Add((byte)category_8.Data);
			if (category_8.Data == DataEntry.Value)
				crc.Add((byte)category_8.Value);
			ImportIO.Add(crc, userDefinedCategory_9);
			return crc.Inverse;
		}

		/// <summary>
		/// Yields the ids of entities, that reference this entity as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			// This entity is never attached to another one as an add-on.
			return Enumerable.Empty<IfcId>();
		}
		
		/// <summary>
		/// Computes a hash value for this entity including add-on comparison.
		/// </summary>
		/// <param name="addOns">The add-ons for entities in the database.</param>
		/// <param name="callAsAddOn">Do not call this from outside!</param>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// Hashes the nine attributes in content-hash order, following references into the
			// entities they point at.
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, AppliedValue, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, UnitBasis, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ApplicableDate, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, FixedUntilDate, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ImpactType, addOns);
			crc.Add((byte)Category.Data);
			if (Category.Data == DataEntry.Value)
				crc.Add((byte)Category.Value);
			ImportDeepComparison.AddDeepHash(crc, Database, UserDefinedCategory, addOns);
			// A null addOns map or no entry for this id leaves the add-on list null.
			var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var _thisAddOns)) ? _thisAddOns : null;
			// Mixes in the add-on set registered under this entity's id, so equal attributes with
			// different add-ons give different hashes.
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Type test, then one attribute at a time with early return; each side resolves references
		/// in its own database with its own add-on map.
		/// </summary>
		public override bool DeepEquals
		(
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IIfcBase item,
			Dictionary<IfcId, List<IfcId>> itemAddOns,
			bool callAsAddOn
		)
		{
			if (!(item is IfcEnvironmentalImpactValue i))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, AppliedValue, thisAddOns, i.Database, i.AppliedValue, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, UnitBasis, thisAddOns, i.Database, i.UnitBasis, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableDate, thisAddOns, i.Database, i.ApplicableDate, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, FixedUntilDate, thisAddOns, i.Database, i.FixedUntilDate, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ImpactType, thisAddOns, i.Database, i.ImpactType, itemAddOns))
				return false;
			// The enum references nothing, so it is compared directly.
			if (Category != i.Category)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, UserDefinedCategory, thisAddOns, i.Database, i.UserDefinedCategory, itemAddOns))
				return false;
			// Each entity's add-on list is taken under its own id from its own map, and a missing
			// map or entry yields null.
			var ii_thisAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var _thisAddOns)) ? _thisAddOns : null;
			var ii_itemAddOns = (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out var __itemAddOns)) ? __itemAddOns : null;
			// The final step compares the add-on sets of the two entities, so equal attributes
			// alone are not enough.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, ii_thisAddOns, thisAddOns, i.Database, ii_itemAddOns, itemAddOns, true);
		}
	}
}
