/*
 * Keeps a complex property template: a GUID-identified entity with owner history, name,
 * description, usage name, a template type enum and a list of nested template ids. Spawn works by
 * GlobalId and throws on a GUID the database already holds, rather than reusing an object with
 * equal content. The content hash and SameContent cover name, description, usage name, template
 * type and nested templates, but not GlobalId or OwnerHistory; SameData adds those two on top.
 * Parsing, STEP output, reference listing, copying and deep comparison go attribute by attribute.
 * The enum is handled by value rather than as a reference.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
	using static SharedExtensions;
	using static ImportIO;
	public sealed class IfcComplexPropertyTemplate : IfcPropertyTemplate
	{
		public override IfcClassId ClassId() 
		{
			return IfcClassId.IfcComplexPropertyTemplate;
		}
		public readonly Entry<NotIfc.IfcId> UsageName;
		/// <summary>
		/// An enum value, not an id, so it is never remapped, never listed as a reference and
		/// compared directly in DeepEquals.
		/// </summary>
		public readonly Entry<IfcComplexPropertyTemplateTypeEnum> TemplateType;
		/// <summary>
		/// Ids of the nested templates; null ids are skipped when references are listed.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<NotIfc.IfcId>> HasPropertyTemplates;
		/// <summary>
		/// Hashes the five content attributes, leaving out GlobalId and OwnerHistory, then
		/// registers the object with database.
		/// </summary>
		public IfcComplexPropertyTemplate(IfcDatabase database, NotIfc.IfcId id, 
			Obtevia.QGuid globalId_1, Entry<NotIfc.IfcId> ownerHistory_2, Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> usageName_5, Entry<IfcComplexPropertyTemplateTypeEnum> templateType_6, Entry<ReadOnlyCollection<NotIfc.IfcId>> hasPropertyTemplates_7) : 
				this(database, id, globalId_1, ownerHistory_2, name_3, description_4, usageName_5, templateType_6, hasPropertyTemplates_7, ComputeContentHash(name_3, description_4, usageName_5, templateType_6, hasPropertyTemplates_7))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Stores the fields only and does not register; GlobalId and OwnerHistory go to the base.
		/// </summary>
		IfcComplexPropertyTemplate(IfcDatabase database, NotIfc.IfcId id, 
			Obtevia.QGuid globalId_1, Entry<NotIfc.IfcId> ownerHistory_2, Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> usageName_5, Entry<IfcComplexPropertyTemplateTypeEnum> templateType_6, Entry<ReadOnlyCollection<NotIfc.IfcId>> hasPropertyTemplates_7, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			UsageName = usageName_5;
			TemplateType = templateType_6;
			HasPropertyTemplates = hasPropertyTemplates_7;
		}
		public static IfcComplexPropertyTemplate Spawn(IfcDatabase db, 
			Obtevia.QGuid globalId_1, Entry<NotIfc.IfcId> ownerHistory_2, Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> usageName_5, Entry<IfcComplexPropertyTemplateTypeEnum> templateType_6, Entry<ReadOnlyCollection<NotIfc.IfcId>> hasPropertyTemplates_7)
		{
			// A duplicate GUID is rejected with an exception rather than resolved, so no
			// content-based lookup happens for this type.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) { throw new System.Exception("IfcComplexPropertyTemplate.Spawn : database already contains guid " + globalId_1.IfcGuid); }

			// The next free id is MaxIfcId()+1, and the public constructor both hashes and
			// registers the new template.
			return new IfcComplexPropertyTemplate(db, new NotIfc.IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, usageName_5, templateType_6, hasPropertyTemplates_7);
		}
		public static (bool, IfcBase) TryComplexPropertyTemplateFromIfcString (IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string item;
			
			// Parsing starts at index 1 because the GlobalId arrives already parsed as globalId_1;
			// index 0 is not read here, and missing parameters read as "$".
			item = 1 < data.Count ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(item, out Entry<NotIfc.IfcId> ownerHistory))
			{
				// Each failure logs an error, clears the flag and substitutes an unset entry, so
				// the template is still built and registered.
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcComplexPropertyTemplate {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item}");
				ownerHistory = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 2 < data.Count ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(item, out Entry<NotIfc.IfcId> name))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcComplexPropertyTemplate {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item}");
				name = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 3 < data.Count ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(item, out Entry<NotIfc.IfcId> description))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcComplexPropertyTemplate {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item}");
				description = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 4 < data.Count ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(item, out Entry<NotIfc.IfcId> usageName))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcComplexPropertyTemplate {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item}");
				usageName = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 5 < data.Count ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(item, out Entry<IfcComplexPropertyTemplateTypeEnum> templateType))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcComplexPropertyTemplate {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcComplexPropertyTemplateTypeEnum> from {item}");
				// An enum that cannot be parsed falls back to the NULL member, marked unset.
				templateType = new Entry<IfcComplexPropertyTemplateTypeEnum>(DataEntry.Null, IfcComplexPropertyTemplateTypeEnum.NULL);
			}
			item = 6 < data.Count ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<NotIfc.IfcId>> hasPropertyTemplates))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcComplexPropertyTemplate {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {item}");
				// A failed list falls back to the shared empty id collection, marked unset.
				hasPropertyTemplates = new Entry<ReadOnlyCollection<NotIfc.IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// Registration happens here under id whatever success holds.
			return (success, new IfcComplexPropertyTemplate(database, id, globalId_1, ownerHistory, name, description, usageName, templateType, hasPropertyTemplates));
			
		}
		public override string ToString()
		{ 
			// GlobalId and OwnerHistory are written without the database lookup that Name,
			// Description and UsageName go through.
			return $"{ImportIO.ToIfcString(IfcId)}= IFCCOMPLEXPROPERTYTEMPLATE({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(UsageName, Database)},{ImportIO.ToIfcString(TemplateType)},{ImportIO.ToIfcString(HasPropertyTemplates)});"; 
		}
		/// <summary>
		/// Yields base references, then UsageName when set and not null, then each non-null nested
		/// template id; TemplateType adds nothing.
		/// </summary>
		public override IEnumerable<NotIfc.IfcId> ReferencedIfcIds() 
		{
			foreach(NotIfc.IfcId item in base.ReferencedIfcIds())
			{
				yield return (item);
			}
			if(UsageName.Data == DataEntry.Value)
			{
				NotIfc.IfcId id = UsageName.Value;
				if(!id.IsNull)
				{
					yield return UsageName.Value;
				}
			}
			if(HasPropertyTemplates.Data == DataEntry.Value && HasPropertyTemplates.Value != null)
			{
				foreach(NotIfc.IfcId?item in HasPropertyTemplates.Value.Where(id => !id.IsNull))
				{
					yield return item.Value;
				}
			}
			yield break;
		}
		public override void AddCopyTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, IfcDatabase other)
		{
			NotIfc.IfcId newId = IfcId.IfcIdCopy(map);
			Entry<NotIfc.IfcId> newOwnerHistory = OwnerHistory.IfcIdCopy(map);
			Entry<NotIfc.IfcId> newName = Name.IfcIdCopy(map);
			Entry<NotIfc.IfcId> newDescription = Description.IfcIdCopy(map);
			Entry<NotIfc.IfcId> newUsageName = UsageName.IfcIdCopy(map);
			Entry<ReadOnlyCollection<NotIfc.IfcId>> newHasPropertyTemplates = HasPropertyTemplates.IfcIdCopy(map);
			// Only id-valued entries are remapped. GlobalId and TemplateType are carried over
			// unchanged, and the constructor registers the copy in other.
			IfcComplexPropertyTemplate newItem = new IfcComplexPropertyTemplate(other, newId, GlobalId, newOwnerHistory, newName, newDescription, newUsageName, TemplateType, newHasPropertyTemplates);
		}
		/// <summary>
		/// Data equality also requires the same GlobalId and OwnerHistory, then defers to content
		/// equality.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if(item == null) return false;
			if(!(item is IfcComplexPropertyTemplate aItem)) return false;
			if(GlobalId != aItem.GlobalId || OwnerHistory != aItem.OwnerHistory ) return false;
			return SameContent(aItem);
		}
		public override bool SameContent(IIfcBase item)
		{
			if(item == null) return false;
			if(!(item is IfcComplexPropertyTemplate aItem)) return false;
			// HasPropertyTemplates uses the set comparison, in step with AddExpressSet in the
			// hash; the other fields use !=.
			if( (Name != aItem.Name) || (Description != aItem.Description) || (UsageName != aItem.UsageName) || (TemplateType != aItem.TemplateType) || (!HasPropertyTemplates.ContentEqualsExpressSet(aItem.HasPropertyTemplates))) return false;
			return true;
		}
		static uint ComputeContentHash(Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> usageName_5, Entry<IfcComplexPropertyTemplateTypeEnum> templateType_6, Entry<ReadOnlyCollection<NotIfc.IfcId>> hasPropertyTemplates_7)
		{
			var result = new Obtevia.Crc32();
			result.Add(name_3);
			result.Add(description_4);
			result.Add(usageName_5);
			// The Data byte is hashed first so set and unset entries differ. The enum byte follows
			// only when the entry is set, so an unset entry's stored enum value never changes the
			// hash.
			result.Add((byte)templateType_6.Data);
			if(templateType_6.Data == DataEntry.Value)
			{
				result.Add((byte)templateType_6.Value);
			}
			result.AddExpressSet(hasPropertyTemplates_7);
			return result.Inverse;
		}

		/// <summary>
		/// This entity attaches to no other entity.
		/// </summary>
		public override IEnumerable<NotIfc.IfcId> AddOnTo() { return Enumerable.Empty<NotIfc.IfcId>(); }

		/// <summary>
		/// References are hashed through their structure. TemplateType is hashed in the same two
		/// steps as in ComputeContentHash because it has no structure to follow. The add-ons under
		/// this id are hashed last as a set.
		/// </summary>
		public override uint DeepHash(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> addOns, bool callAsAddOn)
		{
			var result = new Obtevia.Crc32();
			result.AddDeepHash(Database, Name, addOns);
			result.AddDeepHash(Database, Description, addOns);
			result.AddDeepHash(Database, UsageName, addOns);
			result.Add((byte)TemplateType.Data);
			if(TemplateType.Data == DataEntry.Value)
			{
				result.Add((byte)TemplateType.Value);
			}
			result.AddDeepHashExpressSet(Database, HasPropertyTemplates, addOns);
			var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<NotIfc.IfcId> value)) ? value : null;
			result.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return result.Inverse;
		}

		/// <summary>
		/// Compares referenced content across the two databases attribute by attribute and the enum
		/// by direct equality, then the add-on lists found under each object's own id. GlobalId and
		/// OwnerHistory take no part.
		/// </summary>
		public override bool DeepEquals(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> thisAddOns, NotIfc.IIfcBase item, Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcComplexPropertyTemplate aItem))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, aItem.Database, aItem.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, aItem.Database, aItem.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, UsageName, thisAddOns, aItem.Database, aItem.UsageName, itemAddOns)) return false;
			if (TemplateType != aItem.TemplateType) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertyTemplates, thisAddOns, aItem.Database, aItem.HasPropertyTemplates, itemAddOns)) return false;
			var thisAddOnsX = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<NotIfc.IfcId> valueX)) ? valueX : null;
			var itemAddOnsX = (itemAddOns != null && itemAddOns.TryGetValue(aItem.IfcId, out List<NotIfc.IfcId> value)) ? value : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsX, thisAddOns, aItem.Database, itemAddOnsX, itemAddOns, true)) return false;
			return true;
		}

	}
}
