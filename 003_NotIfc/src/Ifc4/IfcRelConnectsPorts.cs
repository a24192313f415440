/*
 * Holds a relationship that links a relating port to a related port, with an optional realizing
 * element, as an object stored in an IfcDatabase under an IfcId. Instances arise in three ways:
 * Spawn creates a new one under the next free id, TryRelConnectsPortsFromIfcString builds one from
 * the parsed fields of a STEP record, and AddCopyTo or SpawnDeepCopyTo copy one into another
 * database. When an equal object already exists in the target, SpawnDeepCopyTo reuses it instead
 * of copying. A CRC content hash over the five content attributes (not GlobalId or OwnerHistory)
 * is computed at construction and handed to the base class. RespawnRelationship reacts to retired
 * ids by deleting or rebuilding the object, and ToString writes the attributes in the same
 * positional order the parser reads them.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcRelConnectsPorts : IfcRelConnects
	{
		/// <summary>
		/// Each Entry pairs a DataEntry state with an IfcId; RespawnRelationship treats both ports
		/// as required, removing the relationship if either is unset, null or retired.
		/// </summary>
		public readonly Entry<IfcId> RelatingPort;
		public readonly Entry<IfcId> RelatedPort;
		/// <summary>
		/// Optional: when it is retired, only this reference is cleared and the relationship is
		/// kept.
		/// </summary>
		public readonly Entry<IfcId> RealizingElement;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcRelConnectsPorts;
		}

		/// <summary>
		/// Computes the content hash from the five content attributes and then registers the object
		/// through AddToDatabase, so every object made with this constructor lands in the given
		/// database.
		/// </summary>
		public IfcRelConnectsPorts(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingPort_5, Entry<IfcId> relatedPort_6, Entry<IfcId> realizingElement_7) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingPort_5, relatedPort_6, realizingElement_7, ComputeContentHash(name_3, description_4, relatingPort_5, relatedPort_6, realizingElement_7))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the object; SpawnDeepCopyTo uses it both for an unregistered probe and
		/// for a copy it registers explicitly afterwards.
		/// </summary>
		private IfcRelConnectsPorts(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingPort_5, Entry<IfcId> relatedPort_6, Entry<IfcId> realizingElement_7, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			RelatingPort = relatingPort_5;
			RelatedPort = relatedPort_6;
			RealizingElement = realizingElement_7;
		}

		public static IfcRelConnectsPorts Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingPort_5, Entry<IfcId> relatedPort_6, Entry<IfcId> realizingElement_7)
		{
			// A guid already in the database causes a throw rather than reuse of the existing
			// object.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcRelConnectsPorts.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// The new id is one past the current maximum, e.g. a maximum of 41 gives 42.
			return new IfcRelConnectsPorts(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingPort_5, relatedPort_6, realizingElement_7);
		}

		/// <summary>
		/// Index 0 of data is not read here because the global id arrives as globalId_1. Each
		/// failed field logs an error, sets result to false, substitutes a Null entry and parsing
		/// continues, so an object is returned and registered even when result is false.
		/// </summary>
		public static (bool, IfcBase) TryRelConnectsPortsFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool result = true;
			// A missing trailing field reads as "$", the STEP unset marker; e.g. with five items,
			// data[5] and data[6] both become "$".
			string text = ((1 < data.Count) ? data[1] : "$");
			if(!ImportIO.TryFromIfcString(text, out Entry<IfcId> ownerHistory_))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsPorts " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				ownerHistory_ = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = ((2 < data.Count) ? data[2] : "$");
			if(!ImportIO.TryFromIfcString(text, out Entry<IfcId> name_))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsPorts " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				name_ = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = ((3 < data.Count) ? data[3] : "$");
			if(!ImportIO.TryFromIfcString(text, out Entry<IfcId> description_))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsPorts " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				description_ = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = ((4 < data.Count) ? data[4] : "$");
			if(!ImportIO.TryFromIfcString(text, out Entry<IfcId> relatingPort_))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsPorts " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				relatingPort_ = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = ((5 < data.Count) ? data[5] : "$");
			if(!ImportIO.TryFromIfcString(text, out Entry<IfcId> relatedPort_))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsPorts " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				relatedPort_ = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = ((6 < data.Count) ? data[6] : "$");
			if(!ImportIO.TryFromIfcString(text, out Entry<IfcId> realizingElement_))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcRelConnectsPorts " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				realizingElement_ = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			return (result, new IfcRelConnectsPorts(database, id, globalId_1, ownerHistory_, name_, description_, relatingPort_, relatedPort_, realizingElement_));
		}

		public override string ToString()
		{
			// Name and Description go through SelectToIfcString, which takes the database, while
			// the three references use plain ToIfcString; the field order matches the indices read
			// by the parser.
			return string.Concat(string.Concat(string.Concat(string.Concat(string.Concat(string.Concat(string.Concat(ImportIO.ToIfcString(IfcId) + "= IFCRELCONNECTSPORTS(", global::ImportIO.ToIfcString(GlobalId), ","), ImportIO.ToIfcString(OwnerHistory), ","), ImportIO.SelectToIfcString(Name, Database), ","), ImportIO.SelectToIfcString(Description, Database), ","), ImportIO.ToIfcString(RelatingPort), ","), ImportIO.ToIfcString(RelatedPort), ","), ImportIO.ToIfcString(RealizingElement), ");");
		}

		public override IfcId GetRelatingObjectId()
		{
			return RelatingPort.Value;
		}

		/// <summary>
		/// Yields at most one id, and only when RelatedPort holds a non-null value.
		/// </summary>
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			if (RelatedPort.Data == DataEntry.Value)
			{
				IfcId value = RelatedPort.Value;
				if (!value.IsNull)
				{
					yield return RelatedPort.Value;
				}
			}
		}

		/// <summary>
		/// Base references come first, then up to three more; duplicates are not removed, so the
		/// same id used for both ports is yielded twice.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId item in base.ReferencedIfcIds())
			{
				yield return item;
			}
			if (RelatingPort.Data == DataEntry.Value)
			{
				IfcId value = RelatingPort.Value;
				if (!value.IsNull)
				{
					yield return RelatingPort.Value;
				}
			}
			if (RelatedPort.Data == DataEntry.Value)
			{
				IfcId value = RelatedPort.Value;
				if (!value.IsNull)
				{
					yield return RelatedPort.Value;
				}
			}
			if (RealizingElement.Data == DataEntry.Value)
			{
				IfcId value = RealizingElement.Value;
				if (!value.IsNull)
				{
					yield return RealizingElement.Value;
				}
			}
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every reference, including this object's own id, is translated through map, while
			// GlobalId is kept as is; the public constructor registers the copy in other.
			IfcId id = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_ = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_ = Name.IfcIdCopy(map);
			Entry<IfcId> description_ = Description.IfcIdCopy(map);
			Entry<IfcId> relatingPort_ = RelatingPort.IfcIdCopy(map);
			Entry<IfcId> relatedPort_ = RelatedPort.IfcIdCopy(map);
			Entry<IfcId> realizingElement_ = RealizingElement.IfcIdCopy(map);
			new IfcRelConnectsPorts(other, id, GlobalId, ownerHistory_, name_, description_, relatingPort_, relatedPort_, realizingElement_);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// map doubles as the visited set, so an object that is already copied is skipped on
			// later visits.
			if (!map.ContainsKey(IfcId))
			{
				// Referenced objects are spawned first so the translated ids exist before the hash
				// and the lookup use them.
				Entry<IfcId> ownerHistory_ = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> name_ = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description_ = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> relatingPort_ = RelatingPort.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> relatedPort_ = RelatedPort.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> realizingElement_ = RealizingElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// The source guid is kept unless the target already uses it, in which case a fresh
				// one is spawned.
				QGuid qGuid = ((!target.GetIfcIdForGuid(GlobalId).HasValue) ? GlobalId : target.SpawnGuid());
				uint num = ComputeContentHash(name_, description_, relatingPort_, relatedPort_, realizingElement_);
				// The probe has a null database and a Null id and is never registered; it only
				// lets the target return candidates matching its content. Candidates are tried in
				// ascending Id order, so the lowest deep-equal id is mapped and nothing new is
				// created.
				IEnumerable<IfcId> enumerable = target.ExistingIfcId(new IfcRelConnectsPorts(null, NotIfc.IfcId.Null, qGuid, ownerHistory_, name_, description_, relatingPort_, relatedPort_, realizingElement_, num));
				if (enumerable != null)
				{
					foreach (IfcId item in enumerable.OrderBy((IfcId x) => x.Id))
					{
						IfcRelConnectsPorts ifcRelConnectsPorts = (IfcRelConnectsPorts)target.GetObject(item);
						if (!DeepEquals(thisAddOns, ifcRelConnectsPorts, targetAddOns, callAsAddOn: false))
						{
							continue;
						}
						map.Add(IfcId, item);
						return;
					}
				}
				// No match was found, so the object is created under the next id and registered
				// explicitly, because the private constructor does not register.
				IfcRelConnectsPorts ifcRelConnectsPorts2 = new IfcRelConnectsPorts(target, new IfcId(target.MaxIfcId() + 1), qGuid, ownerHistory_, name_, description_, relatingPort_, relatedPort_, realizingElement_, num);
				ifcRelConnectsPorts2.AddToDatabase();
				map.Add(IfcId, ifcRelConnectsPorts2.IfcId);
				// Add-ons are copied only after this object's mapping exists, and each is hooked
				// to the new id.
				if (!thisAddOns.TryGetValue(IfcId, out var value) || value == null)
				{
					return;
				}
				foreach (IfcBase item2 in from x in value.Select((IfcId id) => Database.GetObject(id))
					where x != null
					select x)
				{
					item2.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcRelConnectsPorts2.IfcId);
				}
			}
		}

		/// <summary>
		/// Empty, matching AddOnTo returning no ids: this relationship is never copied as an add-on
		/// of another object.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Returns the Null id when the object is removed, null when nothing changed, and the new
		/// id when it was rebuilt.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			bool flag = false;
			if (RelatingPort.Data != DataEntry.Value || RelatingPort.Value.IsNull || deprecations.Contains(RelatingPort.Value))
			{
				Database.RemoveObject(IfcId);
				return NotIfc.IfcId.Null;
			}
			if (RelatedPort.Data != DataEntry.Value || RelatedPort.Value.IsNull || deprecations.Contains(RelatedPort.Value))
			{
				Database.RemoveObject(IfcId);
				return NotIfc.IfcId.Null;
			}
			// Entry fields are readonly, so a cleared realizing element requires a replacement
			// object.
			Entry<IfcId> realizingElement_ = RealizingElement;
			// A retired realizing element is optional, so only that reference is cleared (set to a
			// Null entry) and the relationship survives with both ports intact.
			if (RealizingElement.Data == DataEntry.Value && deprecations.Contains(RealizingElement.Value))
			{
				flag = true;
				realizingElement_ = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			if (!flag)
			{
				return null;
			}
			// The old object is removed, then a replacement keeping GlobalId, owner history, name,
			// description and both ports is built under the next id, which is returned.
			Database.RemoveObject(IfcId);
			return new IfcRelConnectsPorts(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingPort, RelatedPort, realizingElement_).IfcId;
		}

		public override bool SameData(IIfcBase item)
		{
			// Adds the identity fields GlobalId and OwnerHistory on top of the content comparison.
			if (item is IfcRelConnectsPorts ifcRelConnectsPorts && GlobalId == ifcRelConnectsPorts.GlobalId && OwnerHistory == ifcRelConnectsPorts.OwnerHistory)
			{
				return SameContent(ifcRelConnectsPorts);
			}
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			// Compares with == exactly the five attributes that the content hash covers.
			if (item is IfcRelConnectsPorts ifcRelConnectsPorts && Name == ifcRelConnectsPorts.Name && Description == ifcRelConnectsPorts.Description && RelatingPort == ifcRelConnectsPorts.RelatingPort && RelatedPort == ifcRelConnectsPorts.RelatedPort)
			{
				return RealizingElement == ifcRelConnectsPorts.RealizingElement;
			}
			return false;
		}

		/// <summary>
		/// CRC depends on input order, so the attributes must stay in this order to produce the
		/// same hash as objects built earlier.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingPort_5, Entry<IfcId> relatedPort_6, Entry<IfcId> realizingElement_7)
		{
			Crc32 crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(relatingPort_5);
			crc.Add(relatedPort_6);
			crc.Add(realizingElement_7);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Each reference is hashed through the database and the add-ons rather than by raw id, so
		/// equal copies in databases with different ids can hash alike. The add-on list is then
		/// folded in as a set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, RelatingPort, addOns);
			crc.AddDeepHash(Database, RelatedPort, addOns);
			crc.AddDeepHash(Database, RealizingElement, addOns);
			List<IfcId> list = ((addOns != null && addOns.TryGetValue(IfcId, out var value)) ? value : null);
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, callAsAddOn: true));
			return crc.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash: it checks the same five attributes in the same order across the two
		/// databases, stops at the first mismatch, and then compares the add-on lists.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcRelConnectsPorts ifcRelConnectsPorts))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifcRelConnectsPorts.Database, ifcRelConnectsPorts.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, ifcRelConnectsPorts.Database, ifcRelConnectsPorts.Description, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, RelatingPort, thisAddOns, ifcRelConnectsPorts.Database, ifcRelConnectsPorts.RelatingPort, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, RelatedPort, thisAddOns, ifcRelConnectsPorts.Database, ifcRelConnectsPorts.RelatedPort, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, RealizingElement, thisAddOns, ifcRelConnectsPorts.Database, ifcRelConnectsPorts.RealizingElement, itemAddOns))
			{
				return false;
			}
			// A missing dictionary or a missing entry gives a null list, which is passed on
			// unchanged.
			List<IfcId> list = ((thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var value)) ? value : null);
			List<IfcId> list2 = ((itemAddOns != null && itemAddOns.TryGetValue(ifcRelConnectsPorts.IfcId, out var value2)) ? value2 : null);
			return SharedDeepComparison.DeepEqualsExpressSet(Database, list, thisAddOns, ifcRelConnectsPorts.Database, list2, itemAddOns, callAsAddOn: true);
		}
	}
}
