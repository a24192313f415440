/*
 * Models an open cross-section profile that adds fields to the profile type and name inherited
 * from IfcProfileDef: a widths flag, lists of widths and slopes, a list of tag references and an
 * offset point reference. Its life cycle matches the other entity classes: it is parsed from a
 * comma-split record, created by Spawn (which reuses an entity of equal content or takes the next
 * free id) or copied into another database with ids remapped. The CRC32 content hash mixes plain
 * values with raw ids. DeepHash and DeepEquals resolve ids through the database and include
 * registered add-ons. Plain values are compared and hashed directly, and only id-bearing fields
 * are remapped on copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using Obtevia;
namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// https://standards.buildingsmart.org/IFC/DEV/IFC4_3/ADD2/HTML/link/ifcopencrossprofiledef.htm
	/// </summary>
	public sealed class IfcOpenCrossProfileDef : IfcProfileDef
	{
		public override IfcClassId ClassId() { return IfcClassId.IfcOpenCrossProfileDef; }
		/// <summary>
		/// HorizontalWidths, Widths and Slopes hold plain values. Tags and OffsetPoint hold ids of
		/// other entities, so only they and ProfileName are remapped on copy and resolved in deep
		/// comparison.
		/// </summary>
		public readonly Entry<bool> HorizontalWidths;
		public readonly Entry<ReadOnlyCollection<double>> Widths;
		public readonly Entry<ReadOnlyCollection<double>> Slopes;
		public readonly Entry<ReadOnlyCollection<IfcId>> Tags;
		public readonly Entry<IfcId> OffsetPoint;
		/// <summary>
		/// Computes the content hash from all seven arguments and registers the entity in database
		/// under id.
		/// </summary>
		public IfcOpenCrossProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<bool> horizontalWidths_3, Entry<ReadOnlyCollection<double>> widths_4, Entry<ReadOnlyCollection<double>> slopes_5, Entry<ReadOnlyCollection<IfcId>> tags_6, Entry<IfcId> offsetPoint_7) : this(database, id, profileType_1, profileName_2, horizontalWidths_3, widths_4, slopes_5, tags_6, offsetPoint_7, ComputeContentHash(profileType_1, profileName_2, horizontalWidths_3, widths_4, slopes_5, tags_6, offsetPoint_7))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Stores the fields without registering, which lets Spawn build an unregistered probe with
		/// a null database and a null id.
		/// </summary>
		private IfcOpenCrossProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<bool> horizontalWidths_3, Entry<ReadOnlyCollection<double>> widths_4, Entry<ReadOnlyCollection<double>> slopes_5, Entry<ReadOnlyCollection<IfcId>> tags_6, Entry<IfcId> offsetPoint_7, uint contentHash) : base(database, id, profileType_1, profileName_2, contentHash)
		{
			HorizontalWidths = horizontalWidths_3;
			Widths = widths_4;
			Slopes = slopes_5;
			Tags = tags_6;
			OffsetPoint = offsetPoint_7;
		}
		/// <summary>
		/// Returns a stored entity of equal content if there is one, taking the lowest id among
		/// matches. Otherwise it creates one at MaxIfcId() + 1. Example: if the largest id is 250
		/// and nothing matches, the new profile gets id 251.
		/// </summary>
		public static IfcOpenCrossProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<bool> horizontalWidths_3, Entry<ReadOnlyCollection<double>> widths_4, Entry<ReadOnlyCollection<double>> slopes_5, Entry<ReadOnlyCollection<IfcId>> tags_6, Entry<IfcId> offsetPoint_7)
		{
			uint contentHash = ComputeContentHash(profileType_1, profileName_2, horizontalWidths_3, widths_4, slopes_5, tags_6, offsetPoint_7);
			// The probe is given the content hash a stored entity would carry and is never added
			// to the database.
			var existingItems = db.ExistingIfcId(new IfcOpenCrossProfileDef(null, IfcId.Null, profileType_1, profileName_2, horizontalWidths_3, widths_4, slopes_5, tags_6, offsetPoint_7, contentHash));
			if(existingItems != null)
				return (IfcOpenCrossProfileDef)db.GetObject(new IfcId(existingItems.Select(x => x.Id).Min()));
			IfcOpenCrossProfileDef item = new IfcOpenCrossProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, horizontalWidths_3, widths_4, slopes_5, tags_6, offsetPoint_7, contentHash);
			item.AddToDatabase();
			return item;
		}
		/// <summary>
		/// Creates IfcOpenCrossProfileDef from IfcString
		/// </summary>
		/// <param name="database">Database</param>
		/// <param name="id">Id from the file</param>
		/// <param name="guid">Guid from file</param>
		/// <param name="data">IfcString sepparated by the ','</param>
		/// <returns>Whether parsing succeeded, and entity</returns>
		public static (bool, IfcBase) TryOpenCrossProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			string input; bool errorDuringParsing = true;
			// Seven positions are read in order. For example, a record of five items reads "$" for
			// both the tags and the offset point. Any failure logs an error naming this id, clears
			// the returned flag and substitutes a null entry: NULL for the profile type, false for
			// the flag, and the shared empty collections for the lists.
			input = 0 < data.Count ? data[0] : "$"; if( !ImportIO.TryFromIfcString(input, out Entry<IfcProfileTypeEnum> entry_1_  )) { errorDuringParsing = false; Messages.Handle(Messages.Type.Error, "IfcOpenCrossProfileDef " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from " + input); entry_1_ = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL); };
			input = 1 < data.Count ? data[1] : "$"; if( !ImportIO.TryFromIfcString(input, out Entry<IfcId> entry_2_  )) { errorDuringParsing = false; Messages.Handle(Messages.Type.Error, "IfcOpenCrossProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input); entry_2_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			input = 2 < data.Count ? data[2] : "$"; if( !ImportIO.TryFromIfcString(input, out Entry<bool> entry_3_  )) { errorDuringParsing = false; Messages.Handle(Messages.Type.Error, "IfcOpenCrossProfileDef " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + input); entry_3_ = new Entry<bool>(DataEntry.Null, false); };
			input = 3 < data.Count ? data[3] : "$"; if( !ImportIO.TryFromIfcString(input, out Entry<ReadOnlyCollection<double>> entry_4_  )) { errorDuringParsing = false; Messages.Handle(Messages.Type.Error, "IfcOpenCrossProfileDef " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + input); entry_4_ = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection); };
			input = 4 < data.Count ? data[4] : "$"; if( !ImportIO.TryFromIfcString(input, out Entry<ReadOnlyCollection<double>> entry_5_  )) { errorDuringParsing = false; Messages.Handle(Messages.Type.Error, "IfcOpenCrossProfileDef " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + input); entry_5_ = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection); };
			input = 5 < data.Count ? data[5] : "$"; if( !ImportIO.TryFromIfcString(input, out Entry<ReadOnlyCollection<IfcId>> entry_6_  )) { errorDuringParsing = false; Messages.Handle(Messages.Type.Error, "IfcOpenCrossProfileDef " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + input); entry_6_ = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); };
			input = 6 < data.Count ? data[6] : "$"; if( !ImportIO.TryFromIfcString(input, out Entry<IfcId> entry_7_  )) { errorDuringParsing = false; Messages.Handle(Messages.Type.Error, "IfcOpenCrossProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input); entry_7_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			// Uses the public constructor, so the parsed profile is registered under the id from
			// the file even when some fields failed.
			return (errorDuringParsing, new IfcOpenCrossProfileDef(database, id, entry_1_, entry_2_, entry_3_, entry_4_, entry_5_, entry_6_, entry_7_));
		}
		public override string ToString()
		{
			string result;
			// ProfileName and Tags are written with SelectToIfcString and the database, while
			// OffsetPoint uses plain ToIfcString. The order matches the parser's positions.
			result = this.IfcId.ToIfcString() + "= IFCOPENCROSSPROFILEDEF" + "(";
			result = result + ProfileType.ToIfcString() + ",";
			result = result + ProfileName.SelectToIfcString(Database) + ",";
			result = result + HorizontalWidths.ToIfcString() + ",";
			result = result + Widths.ToIfcString() + ",";
			result = result + Slopes.ToIfcString() + ",";
			result = result + Tags.SelectToIfcString(Database) + ",";
			result = result + OffsetPoint.ToIfcString();
			result += ");";
			return result;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach(IfcId id in base.ReferencedIfcIds())
				yield return id;
			// Tag ids are yielded only when the entry holds a value and the list exists, skipping
			// null ids. The offset point is yielded only when set and not null.
			if(Tags.Data == DataEntry.Value && Tags.Value != null)
				foreach(var id in Tags.Value.Where(id => !id.IsNull))
					yield return id;
			if(OffsetPoint.Data == DataEntry.Value)
			{
				IfcId id = OffsetPoint.Value;
				if(!id.IsNull)
					yield return OffsetPoint.Value;
			}
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Only id-bearing fields go through map. ProfileType, HorizontalWidths, Widths and
			// Slopes are passed to the copy as they are, and the public constructor registers it
			// in other.
			IfcId ifcId = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> profileName_2 = ProfileName.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> tags_6 = Tags.IfcIdCopy(map);
			Entry<IfcId> offsetPoint_7 = OffsetPoint.IfcIdCopy(map);
			IfcOpenCrossProfileDef copied = new IfcOpenCrossProfileDef(other, ifcId, ProfileType, profileName_2, HorizontalWidths, Widths, Slopes, tags_6, offsetPoint_7);
		}
		public override bool SameData(IIfcBase item)
		{
			return this.SameContent(item);
		}
		/// <summary>
		/// Single values and references use the Entry != operator, while the three lists go through
		/// ContentEquals; SameData delegates here.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item == null)
				return false;
			if(!(item is IfcOpenCrossProfileDef other))
				return false;
			if(this.ProfileType != other.ProfileType)
				return false;
			if(this.ProfileName != other.ProfileName)
				return false;
			if(this.HorizontalWidths != other.HorizontalWidths)
				return false;
			if(!this.Widths.ContentEquals(other.Widths))
				return false;
			if(!this.Slopes.ContentEquals(other.Slopes))
				return false;
			if(!this.Tags.ContentEquals(other.Tags))
				return false;
			if(this.OffsetPoint != other.OffsetPoint)
				return false;
			return true;
		}
		private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<bool> horizontalWidths_3, Entry<ReadOnlyCollection<double>> widths_4, Entry<ReadOnlyCollection<double>> slopes_5, Entry<ReadOnlyCollection<IfcId>> tags_6, Entry<IfcId> offsetPoint_7)
		{
			Crc32 crc = new Crc32();
			// The enum contributes its Data byte, plus its value byte only when Data is Value, so
			// a null profile type hashes the same whatever value it stores. Example: Data Null
			// adds one byte, Data Value adds two.
			crc.Add((byte)profileType_1.Data);
			if(profileType_1.Data == DataEntry.Value)
				crc.Add((byte)profileType_1.Value);
			// The remaining entries are fed in positional order, so reordering them changes every
			// stored hash and what Spawn treats as a duplicate.
			crc.Add(profileName_2);
			crc.Add(horizontalWidths_3);
			crc.Add(widths_4);
			crc.Add(slopes_5);
			crc.Add(tags_6);
			crc.Add(offsetPoint_7);
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Hashes ProfileType exactly as ComputeContentHash does and adds the plain values
		/// directly. References are resolved through the database, and the add-ons registered for
		/// this id close the hash; a null addOns passes a null list.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			crc.Add((byte)ProfileType.Data);
			if(ProfileType.Data == DataEntry.Value)
				crc.Add((byte)ProfileType.Value);
			crc.AddDeepHash(Database, ProfileName, addOns);
			crc.Add(HorizontalWidths);
			crc.Add(Widths);
			crc.Add(Slopes);
			crc.AddDeepHash(Database, Tags, addOns);
			crc.AddDeepHash(Database, OffsetPoint, addOns);
			List<IfcId> ifcItemAddOns = null;
			if(addOns != null)
				addOns.TryGetValue(IfcId, out ifcItemAddOns);
			crc.Add(Database.DeepHashExpressSet(ifcItemAddOns, addOns, true));
			return crc.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null)
				return false;
			if(!(item is IfcOpenCrossProfileDef entity))
				return false;
			// ProfileType and the flag use the Entry != operator and the number lists use
			// ContentEquals, matching how DeepHash adds them directly. References are compared
			// through each side's own database.
			if(this.ProfileType != entity.ProfileType)
				return false;
			if(!Database.DeepEquals(ProfileName, thisAddOns, entity.Database, entity.ProfileName, itemAddOns))
				return false;
			if(this.HorizontalWidths != entity.HorizontalWidths)
				return false;
			if(!Widths.ContentEquals(entity.Widths))
				return false;
			if(!Slopes.ContentEquals(entity.Slopes))
				return false;
			if(!Database.DeepEquals(Tags, thisAddOns, entity.Database, entity.Tags, itemAddOns))
				return false;
			if(!Database.DeepEquals(OffsetPoint, thisAddOns, entity.Database, entity.OffsetPoint, itemAddOns))
				return false;
			// The add-on sets of both entities are looked up by their own ids and compared last. A
			// change to the fields checked here needs the matching change in DeepHash.
			List<IfcId> thisIfcItemAddOns = null;
			if(thisAddOns != null)
				thisAddOns.TryGetValue(IfcId, out thisIfcItemAddOns);
			List<IfcId> itemIfcItemAddOns = null;
			if(itemAddOns != null)
				itemAddOns.TryGetValue(entity.IfcId, out itemIfcItemAddOns);
			return Database.DeepEqualsExpressSet(thisIfcItemAddOns, thisAddOns, entity.Database, itemIfcItemAddOns, itemAddOns, true);
		}
	}
}
