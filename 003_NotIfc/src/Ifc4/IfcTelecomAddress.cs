/*
 * Models a telecom address that adds telephone, fax, pager, e-mail, home page and messaging fields
 * to the inherited purpose and description fields, each held as an Entry wrapping one IfcId or a
 * read-only list of them. Objects come from parsed text attributes, are written back as an
 * IFCTELECOMADDRESS line, and are matched against existing database objects through a CRC32
 * content hash. The public constructor registers the new object in its database at once; the
 * private one only assigns fields, so Spawn and SpawnDeepCopyTo can build unregistered probes for
 * ExistingIfcId. DeepHash and DeepEquals extend matching to referenced objects and attached
 * add-ons.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// Purpose, Description and UserDefinedPurpose are held by IfcAddress; the six fields below
	/// take positions 4 to 9 after them in constructor, import and output order.
	/// </summary>
	public sealed class IfcTelecomAddress : IfcAddress
	{
		// Properties,
		public readonly Entry<ReadOnlyCollection<IfcId>> TelephoneNumbers;
		public readonly Entry<ReadOnlyCollection<IfcId>> FacsimileNumbers;
		/// <summary>
		/// PagerNumber and WWWHomePageURL hold a single IfcId and are compared with ==, while the
		/// four list fields are compared with ContentEquals.
		/// </summary>
		public readonly Entry<IfcId> PagerNumber;
		public readonly Entry<ReadOnlyCollection<IfcId>> ElectronicMailAddresses;
		public readonly Entry<IfcId> WWWHomePageURL;
		public readonly Entry<ReadOnlyCollection<IfcId>> MessagingIDs;

		public override IfcClassId ClassId() => IfcClassId.IfcTelecomAddress;

		/// <summary>
		/// Computes the content hash from the same arguments, chains to the private constructor and
		/// then registers the object under the id it was given, with no check for an equal object
		/// already in the database.
		/// </summary>
		public IfcTelecomAddress(IfcDatabase database, IfcId id, Entry<IfcAddressTypeEnum> purpose_1, Entry<IfcId> description_2, Entry<IfcId> userDefinedPurpose_3, Entry<ReadOnlyCollection<IfcId>> telephoneNumbers_4, Entry<ReadOnlyCollection<IfcId>> facsimileNumbers_5, Entry<IfcId> pagerNumber_6, Entry<ReadOnlyCollection<IfcId>> electronicMailAddresses_7, Entry<IfcId> wWWHomePageURL_8, Entry<ReadOnlyCollection<IfcId>> messagingIDs_9) : this(database, id, purpose_1, description_2, userDefinedPurpose_3, telephoneNumbers_4, facsimileNumbers_5, pagerNumber_6, electronicMailAddresses_7, wWWHomePageURL_8, messagingIDs_9, ComputeContentHash( purpose_1, description_2, userDefinedPurpose_3, telephoneNumbers_4, facsimileNumbers_5, pagerNumber_6, electronicMailAddresses_7, wWWHomePageURL_8, messagingIDs_9))
		{ 
			// Runs after the chained constructor has assigned every field, so the object is
			// complete when the database receives it.
			AddToDatabase();
		}

		// Constructor
		private IfcTelecomAddress(IfcDatabase database, IfcId id, Entry<IfcAddressTypeEnum> purpose_1, Entry<IfcId> description_2, Entry<IfcId> userDefinedPurpose_3, Entry<ReadOnlyCollection<IfcId>> telephoneNumbers_4, Entry<ReadOnlyCollection<IfcId>> facsimileNumbers_5, Entry<IfcId> pagerNumber_6, Entry<ReadOnlyCollection<IfcId>> electronicMailAddresses_7, Entry<IfcId> wWWHomePageURL_8, Entry<ReadOnlyCollection<IfcId>> messagingIDs_9, uint contentHash)
			: base(database, id, purpose_1, description_2, userDefinedPurpose_3, contentHash)
		{
			// Only assigns fields and never registers, which is what allows probes with a null
			// database and IfcId.Null.
			TelephoneNumbers = telephoneNumbers_4;
			FacsimileNumbers = facsimileNumbers_5;
			PagerNumber = pagerNumber_6;
			ElectronicMailAddresses = electronicMailAddresses_7;
			WWWHomePageURL = wWWHomePageURL_8;
			MessagingIDs = messagingIDs_9;
		}

		/// <summary>
		/// Returns the object already in db when ExistingIfcId reports a match, otherwise creates
		/// and registers a new one under the next free id.
		/// </summary>
		public static IfcTelecomAddress Spawn(IfcDatabase db, Entry<IfcAddressTypeEnum> purpose_1, Entry<IfcId> description_2, Entry<IfcId> userDefinedPurpose_3, Entry<ReadOnlyCollection<IfcId>> telephoneNumbers_4, Entry<ReadOnlyCollection<IfcId>> facsimileNumbers_5, Entry<IfcId> pagerNumber_6, Entry<ReadOnlyCollection<IfcId>> electronicMailAddresses_7, Entry<IfcId> wWWHomePageURL_8, Entry<ReadOnlyCollection<IfcId>> messagingIDs_9)
		{
			// The hash is computed once and shared by the lookup probe and any new object.
			uint c = ComputeContentHash(purpose_1, description_2, userDefinedPurpose_3, telephoneNumbers_4, facsimileNumbers_5, pagerNumber_6, electronicMailAddresses_7, wWWHomePageURL_8, messagingIDs_9);

			// The probe has no database and a null id and is never registered; a null result from
			// ExistingIfcId means no candidate.
			IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcTelecomAddress(null, IfcId.Null, purpose_1, description_2, userDefinedPurpose_3, telephoneNumbers_4, facsimileNumbers_5, pagerNumber_6, electronicMailAddresses_7, wWWHomePageURL_8, messagingIDs_9, c));
			// When several ids match, the lowest number wins: matches #12 and #7 return #7. Unlike
			// SpawnDeepCopyTo, no DeepEquals check is made on the candidates.
			if (existing != null)
				return (IfcTelecomAddress)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));

			// The new id is one past the current maximum, so a database whose highest id is 41
			// gets #42; AddToDatabase is called explicitly because the private constructor does
			// not register.
			var result = new IfcTelecomAddress(db, new IfcId(db.MaxIfcId() + 1), purpose_1, description_2, userDefinedPurpose_3, telephoneNumbers_4, facsimileNumbers_5, pagerNumber_6, electronicMailAddresses_7, wWWHomePageURL_8, messagingIDs_9, c);
			result.AddToDatabase();
			return result;
		}

		/// <summary>
		/// Reads nine positional attributes in declaration order. Each parse failure logs an error,
		/// puts a null entry in place and moves on, so every bad field is reported; the object is
		/// built and registered even when success ends up false.
		/// </summary>
		public static (bool success, IfcBase item) TryTelecomAddressFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
		{
			// Missing trailing attributes read as "$": with only three items in data, data3
			// through data8 all become "$".
			string data0 = 0 < data.Count ? data[0] : "$";
			bool success = true;
			if (!ImportIO.TryFromIfcString(data0, out Entry<IfcAddressTypeEnum> l00))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcTelecomAddress)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcAddressTypeEnum> from {data0}");
				// Fallback marks the entry as DataEntry.Null with the enum set to NULL.
				l00 = new Entry<IfcAddressTypeEnum>(DataEntry.Null, IfcAddressTypeEnum.NULL);
			}

			string data1 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(data1, out Entry<IfcId> l01))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcTelecomAddress)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data1}");
				l01 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string data2 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(data2, out Entry<IfcId> l02))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcTelecomAddress)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data2}");
				l02 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string data3 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(data3, out Entry<ReadOnlyCollection<IfcId>> l03))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcTelecomAddress)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {data3}");
				// List fallbacks use EmptyIfcIdCollection, so Value holds an empty list rather
				// than null.
				l03 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			string data4 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(data4, out Entry<ReadOnlyCollection<IfcId>> l04))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcTelecomAddress)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {data4}");
				l04 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			string data5 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(data5, out Entry<IfcId> l05))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcTelecomAddress)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data5}");
				l05 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string data6 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(data6, out Entry<ReadOnlyCollection<IfcId>> l06))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcTelecomAddress)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {data6}");
				l06 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			string data7 = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(data7, out Entry<IfcId> l07))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcTelecomAddress)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data7}");
				l07 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string data8 = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(data8, out Entry<ReadOnlyCollection<IfcId>> l08))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcTelecomAddress)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {data8}");
				l08 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			// Attribute indices are shifted by one against the constructor names: l03 becomes
			// telephoneNumbers_4 and l08 becomes messagingIDs_9.
			return (success, new IfcTelecomAddress(database, id, l00, l01, l02, l03, l04, l05, l06, l07, l08));
		}

		/// <summary>
		/// Fields are written in the same order the parser reads them. Purpose is an enum and is
		/// written directly, while the other fields hold IfcIds and go through SelectToIfcString
		/// with the Database.
		/// </summary>
		public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCTELECOMADDRESS(" + ImportIO.ToIfcString(Purpose) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(UserDefinedPurpose, Database) + "," + ImportIO.SelectToIfcString(TelephoneNumbers, Database) + "," + ImportIO.SelectToIfcString(FacsimileNumbers, Database) + "," + ImportIO.SelectToIfcString(PagerNumber, Database) + "," + ImportIO.SelectToIfcString(ElectronicMailAddresses, Database) + "," + ImportIO.SelectToIfcString(WWWHomePageURL, Database) + "," + ImportIO.SelectToIfcString(MessagingIDs, Database) + ");";

		/// <summary>
		/// Yields the base ids first and then this type's ids in field order. Only entries whose
		/// Data is Value count, with null lists and null ids skipped; duplicates are kept, so an id
		/// used as both telephone and fax number is yielded twice.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var id in base.ReferencedIfcIds())
				yield return id;
			if (TelephoneNumbers.Data == DataEntry.Value)
				if (TelephoneNumbers.Value != null)
					foreach (var id in TelephoneNumbers.Value.Where(id => !id.IsNull))
						yield return id;
			if (FacsimileNumbers.Data == DataEntry.Value)
				if (FacsimileNumbers.Value != null)
					foreach (var id in FacsimileNumbers.Value.Where(id => !id.IsNull))
						yield return id;
			if (PagerNumber.Data == DataEntry.Value)
				if (!PagerNumber.Value.IsNull)
					yield return PagerNumber.Value;
			if (ElectronicMailAddresses.Data == DataEntry.Value)
				if (ElectronicMailAddresses.Value != null)
					foreach (var id in ElectronicMailAddresses.Value.Where(id => !id.IsNull))
						yield return id;
			if (WWWHomePageURL.Data == DataEntry.Value)
				if (!WWWHomePageURL.Value.IsNull)
					yield return WWWHomePageURL.Value;
			if (MessagingIDs.Data == DataEntry.Value)
				if (MessagingIDs.Value != null)
					foreach (var id in MessagingIDs.Value.Where(id => !id.IsNull))
						yield return id;
		}

		/// <summary>
		/// Rewrites every id through map and builds the copy in other through the public
		/// constructor, which registers it under the mapped id. Purpose passes unchanged because it
		/// holds no IfcId.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var ifcId = this.IfcId.IfcIdCopy(map);
			var description_2 = Description.IfcIdCopy(map);
			var userDefinedPurpose_3 = UserDefinedPurpose.IfcIdCopy(map);
			var telephoneNumbers_4 = TelephoneNumbers.IfcIdCopy(map);
			var facsimileNumbers_5 = FacsimileNumbers.IfcIdCopy(map);
			var pagerNumber_6 = PagerNumber.IfcIdCopy(map);
			var electronicMailAddresses_7 = ElectronicMailAddresses.IfcIdCopy(map);
			var wWWHomePageURL_8 = WWWHomePageURL.IfcIdCopy(map);
			var messagingIDs_9 = MessagingIDs.IfcIdCopy(map);

			var result = new IfcTelecomAddress(other, ifcId, Purpose, description_2, userDefinedPurpose_3, telephoneNumbers_4, facsimileNumbers_5, pagerNumber_6, electronicMailAddresses_7, wWWHomePageURL_8, messagingIDs_9);
		}

		/// <summary>
		/// An id already present in map was copied or matched earlier, so it returns at once; this
		/// also stops a second visit through another reference.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (map.ContainsKey(this.IfcId))
				return;

			// Referenced objects are spawned into target first, so the hash and the probe below
			// use their target ids.
			var description_2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var userDefinedPurpose_3 = UserDefinedPurpose.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var telephoneNumbers_4 = TelephoneNumbers.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var facsimileNumbers_5 = FacsimileNumbers.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var pagerNumber_6 = PagerNumber.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var electronicMailAddresses_7 = ElectronicMailAddresses.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var wWWHomePageURL_8 = WWWHomePageURL.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var messagingIDs_9 = MessagingIDs.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

			uint c = ComputeContentHash(Purpose, description_2, userDefinedPurpose_3, telephoneNumbers_4, facsimileNumbers_5, pagerNumber_6, electronicMailAddresses_7, wWWHomePageURL_8, messagingIDs_9);
			
			// ExistingIfcId only narrows the candidates; each candidate is then confirmed with
			// DeepEquals.
			var existing = target.ExistingIfcId(new IfcTelecomAddress(null, IfcId.Null, Purpose, description_2, userDefinedPurpose_3, telephoneNumbers_4, facsimileNumbers_5, pagerNumber_6, electronicMailAddresses_7, wWWHomePageURL_8, messagingIDs_9, c));
			if (existing != null)
			{
				// Candidates are tried in ascending id order, so the lowest deeply equal id is
				// reused, matching the choice Spawn makes.
				foreach (var id in existing.OrderBy(x => x.Id))
				{
					var item = (IfcTelecomAddress)target.GetObject(id);
					// DeepEquals compares this source object with the target candidate, each side
					// using its own add-on table.
					if (DeepEquals(thisAddOns, item, targetAddOns, false))
					{
						// On a match the add-ons of this object are not copied, because the target
						// object already carries equal ones.
						map.Add(this.IfcId, id);
						return;
					}
				}
			}

			// A new target object gets the next free id, for example #42 when target's highest id
			// is 41.
			var result = new IfcTelecomAddress(target, new IfcId(target.MaxIfcId() + 1), Purpose, description_2, userDefinedPurpose_3, telephoneNumbers_4, facsimileNumbers_5, pagerNumber_6, electronicMailAddresses_7, wWWHomePageURL_8, messagingIDs_9, c);
			result.AddToDatabase();

			// The mapping is recorded before the add-ons are spawned, so it exists while they run.
			map.Add(this.IfcId, result.IfcId);
			// Add-ons are listed in thisAddOns under the source id and fetched from the source
			// Database; ids with no object are skipped, and each is hooked to the new result id.
			if (thisAddOns.TryGetValue(this.IfcId, out var addOns))
			{
				if (addOns != null)
				{
					foreach (var item in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
						item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
				}
			}
		}

		/// <summary>
		/// This type takes no action when asked to attach itself as an add-on.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

		/// <summary>
		/// SameData and SameContent give the same answer for this type.
		/// </summary>
		public override bool SameData(IIfcBase item) => SameContent(item);

		/// <summary>
		/// Returns false for null or for any other type.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null && item is IfcTelecomAddress x)
			{
				// All nine fields must match: Purpose and the single-id fields with ==, the list
				// fields with ContentEquals.
				if (Purpose == x.Purpose)
				if (Description == x.Description)
				if (UserDefinedPurpose == x.UserDefinedPurpose)
				if (TelephoneNumbers.ContentEquals(x.TelephoneNumbers))
				if (FacsimileNumbers.ContentEquals(x.FacsimileNumbers))
				if (PagerNumber == x.PagerNumber)
				if (ElectronicMailAddresses.ContentEquals(x.ElectronicMailAddresses))
				if (WWWHomePageURL == x.WWWHomePageURL)
				if (MessagingIDs.ContentEquals(x.MessagingIDs))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Feeds the fields in a fixed order into a CRC32; changing that order changes every stored
		/// hash and breaks matching against existing objects.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcAddressTypeEnum> purpose_1, Entry<IfcId> description_2, Entry<IfcId> userDefinedPurpose_3, Entry<ReadOnlyCollection<IfcId>> telephoneNumbers_4, Entry<ReadOnlyCollection<IfcId>> facsimileNumbers_5, Entry<IfcId> pagerNumber_6, Entry<ReadOnlyCollection<IfcId>> electronicMailAddresses_7, Entry<IfcId> wWWHomePageURL_8, Entry<ReadOnlyCollection<IfcId>> messagingIDs_9)
		{
			var crc = new Obtevia.Crc32();
			// The presence flag always goes in, while the enum byte goes in only when a value is
			// set, so every unset Purpose hashes alike whatever enum it holds.
			crc.Add((byte)purpose_1.Data);
			if (purpose_1.Data == DataEntry.Value)
				crc.Add((byte)purpose_1.Value);
			// The IfcId fields are hashed by their ids, not by the objects they point to; DeepHash
			// covers the referenced content.
			crc.Add(description_2);
			crc.Add(userDefinedPurpose_3);
			crc.Add(telephoneNumbers_4);
			crc.Add(facsimileNumbers_5);
			crc.Add(pagerNumber_6);
			crc.Add(electronicMailAddresses_7);
			crc.Add(wWWHomePageURL_8);
			crc.Add(messagingIDs_9);

			return crc.Inverse;
		}

		/// <summary>
		/// Returns an empty sequence because this type is never an add-on to another object.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Works like ComputeContentHash but hashes referenced objects through AddDeepHash, so two
		/// addresses with different ids yet equivalent references can share a hash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Obtevia.Crc32();
			// Purpose is encoded the same way as in ComputeContentHash.
			crc.Add((byte)this.Purpose.Data);
			if (this.Purpose.Data == DataEntry.Value)
				crc.Add((byte)this.Purpose.Value);
			crc.AddDeepHash(this.Database, this.Description, addOns);
			crc.AddDeepHash(this.Database, this.UserDefinedPurpose, addOns);
			crc.AddDeepHash(this.Database, this.TelephoneNumbers, addOns);
			crc.AddDeepHash(this.Database, this.FacsimileNumbers, addOns);
			crc.AddDeepHash(this.Database, this.PagerNumber, addOns);
			crc.AddDeepHash(this.Database, this.ElectronicMailAddresses, addOns);
			crc.AddDeepHash(this.Database, this.WWWHomePageURL, addOns);
			crc.AddDeepHash(this.Database, this.MessagingIDs, addOns);

			// With no add-on table, or no entry for this id, null is passed on as the add-on set.
			var addOnIds = addOns != null && addOns.TryGetValue(this.IfcId, out var addOnIs) ? addOnIs : null;
			// The hash of the attached add-on set is folded in last, so equal fields with
			// different add-ons give different hashes.
			crc.Add(this.Database.DeepHashExpressSet(addOnIds, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Checks fields in the same order DeepHash hashes them, so two objects that are deeply
		/// equal also hash the same.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcTelecomAddress x))
				return false;

			// Purpose holds no reference, so it is compared directly rather than through
			// ImportDeepComparison.
			if (this.Purpose != x.Purpose)
				return false;
			// Each reference is resolved in the database of its own object, which allows comparing
			// objects across two databases.
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, x.Database, x.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.UserDefinedPurpose, thisAddOns, x.Database, x.UserDefinedPurpose, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.TelephoneNumbers, thisAddOns, x.Database, x.TelephoneNumbers, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.FacsimileNumbers, thisAddOns, x.Database, x.FacsimileNumbers, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.PagerNumber, thisAddOns, x.Database, x.PagerNumber, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.ElectronicMailAddresses, thisAddOns, x.Database, x.ElectronicMailAddresses, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.WWWHomePageURL, thisAddOns, x.Database, x.WWWHomePageURL, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.MessagingIDs, thisAddOns, x.Database, x.MessagingIDs, itemAddOns))
				return false;

			// Each object's add-on ids come from its own table, or null when the table or the
			// entry is missing.
			var addOnIds = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var addOnIs) ? addOnIs : null;
			var otherAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var otherAddOnIs) ? otherAddOnIs : null;
			// After all fields match, the result depends only on whether the two add-on sets are
			// deeply equal.
			return this.Database.DeepEqualsExpressSet(addOnIds, thisAddOns, x.Database, otherAddOnIds, itemAddOns, true);
		}

	}
}
