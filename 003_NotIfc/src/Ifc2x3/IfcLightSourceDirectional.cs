/*
 * Defines the directional light-source entity: the four attributes common to light sources go to
 * the base class, and an Orientation reference is held here as the fifth. Entities enter a
 * database by parsing a STEP record, by AddCopyTo from another database, or through Spawn, which
 * reuses an existing entity of identical content before creating one with a fresh id. The CRC32
 * content hash, SameContent, ToString, the parser and the deep comparison all treat the five
 * attributes in the same order, and Orientation is handled everywhere the two other references
 * are. DeepHash and DeepEquals follow references and the per-entity add-on lists rather than
 * comparing raw ids.
 */
namespace NotIfc.Ifc2x3
{
	public sealed class IfcLightSourceDirectional : IfcLightSource
	{
		/// <summary>
		/// Fifth attribute, a reference to another entity by id; the Entry wrapper lets it carry no
		/// value, which ReferencedIfcIds checks.
		/// </summary>
		public readonly Entry<IfcId> Orientation;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcLightSourceDirectional;
		}

		/// <summary>
		/// Adds itself to the database after construction; the caller picks the id, as parsing and
		/// AddCopyTo do.
		/// </summary>
		public IfcLightSourceDirectional(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> orientation_5) : this(database, id, name_1, lightColour_2, ambientIntensity_3, intensity_4, orientation_5, ComputeContentHash(name_1, lightColour_2, ambientIntensity_3, intensity_4, orientation_5))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Does not touch the database, so Spawn can build an unattached probe here and add its
		/// real entity afterwards.
		/// </summary>
		private IfcLightSourceDirectional(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> orientation_5, uint contentHash) : base(database, id, name_1, lightColour_2, ambientIntensity_3, intensity_4, contentHash)
		{
			Orientation = orientation_5;
		}

		/// <summary>
		/// Content hash and probe cover all five attributes, so two directional lights differing
		/// only in Orientation are not merged.
		/// </summary>
		public static IfcLightSourceDirectional Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> orientation_5)
		{
			uint contentHash = ComputeContentHash(name_1, lightColour_2, ambientIntensity_3, intensity_4, orientation_5);
			System.Collections.Generic.IEnumerable<IfcId> existingIfcId = db.ExistingIfcId(new IfcLightSourceDirectional(null, IfcId.Null, name_1, lightColour_2, ambientIntensity_3, intensity_4, orientation_5, contentHash));
			if (existingIfcId != null)
			{
				// Among several matching ids the smallest is returned, keeping the choice stable
				// across calls.
				return (IfcLightSourceDirectional)db.GetObject(new IfcId(System.Linq.Enumerable.Min(System.Linq.Enumerable.Select(existingIfcId, (IfcId x) => x.Id))));
			}
			else
			{
				// A fresh id one past the database maximum, e.g. 42 when the maximum is 41.
				IfcLightSourceDirectional ifcLightSourceDirectional = new IfcLightSourceDirectional(db, new IfcId(db.MaxIfcId() + 1), name_1, lightColour_2, ambientIntensity_3, intensity_4, orientation_5, contentHash);
				ifcLightSourceDirectional.AddToDatabase();
				return ifcLightSourceDirectional;
			}
		}

		/// <summary>
		/// Reads five positional fields. Absent fields default to "$", the STEP unset marker; each
		/// failed field is logged, replaced by a Null entry, and clears the success flag, but
		/// parsing continues and an entity is always returned.
		/// </summary>
		public static (bool, IfcBase) TryLightSourceDirectionalFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid qGuid, System.Collections.Generic.List<string> data)
		{
			string text;
			bool isCompleteSuccessfulParsing = true;
			text = ((0 < data.Count) ? data[0] : "$");
			Entry<IfcId> name_;
			if (!ImportIO.TryFromIfcString(text, out name_))
			{
				isCompleteSuccessfulParsing = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightSourceDirectional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				name_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			text = ((1 < data.Count) ? data[1] : "$");
			Entry<IfcId> lightColour_;
			if (!ImportIO.TryFromIfcString(text, out lightColour_))
			{
				isCompleteSuccessfulParsing = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightSourceDirectional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				lightColour_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			text = ((2 < data.Count) ? data[2] : "$");
			Entry<double> ambientIntensity_;
			if (!ImportIO.TryFromIfcString(text, out ambientIntensity_))
			{
				isCompleteSuccessfulParsing = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightSourceDirectional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + text);
				ambientIntensity_ = new Entry<double>(DataEntry.Null, 0.0);
			}
			text = ((3 < data.Count) ? data[3] : "$");
			Entry<double> intensity_;
			if (!ImportIO.TryFromIfcString(text, out intensity_))
			{
				isCompleteSuccessfulParsing = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightSourceDirectional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + text);
				intensity_ = new Entry<double>(DataEntry.Null, 0.0);
			}
			// Orientation is the last field; a four-field record reads it from "$".
			text = ((4 < data.Count) ? data[4] : "$");
			Entry<IfcId> orientation_;
			if (!ImportIO.TryFromIfcString(text, out orientation_))
			{
				isCompleteSuccessfulParsing = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightSourceDirectional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				orientation_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// Built through the public constructor, so even a partly failed parse leaves the
			// entity in the database.
			return (isCompleteSuccessfulParsing, new IfcLightSourceDirectional(database, id, name_, lightColour_, ambientIntensity_, intensity_, orientation_));
		}

		/// <summary>
		/// Field order matches the parser so that output can be read back; only Name needs the
		/// database to be written.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCLIGHTSOURCEDIRECTIONAL(" + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.ToIfcString(LightColour) + "," + ImportIO.ToIfcString(AmbientIntensity) + "," + ImportIO.ToIfcString(Intensity) + "," + ImportIO.ToIfcString(Orientation) + ");";
		}

		/// <summary>
		/// Yields the base class references first, then Orientation only when it holds a value
		/// whose id is not null.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId r in base.ReferencedIfcIds())
			{
				yield return r;
			}
			if (Orientation.Data == DataEntry.Value)
			{
				IfcId value = Orientation.Value;
				if (!value.IsNull)
				{
					yield return Orientation.Value;
				}
			}
		}

		/// <summary>
		/// Rebuilds the entity in other with its id and all three references remapped through map;
		/// the intensities are copied as they are.
		/// </summary>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id_ = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> name_ = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> lightColour_ = ImportExtensions.IfcIdCopy(LightColour, map);
			Entry<IfcId> orientation_ = ImportExtensions.IfcIdCopy(Orientation, map);
			// The constructor adds the copy to other, so the returned object is discarded.
			_ = new IfcLightSourceDirectional(other, id_, name_, lightColour_, AmbientIntensity, Intensity, orientation_);
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		/// <summary>
		/// Requires the same sealed type and all five attributes equal, with references compared as
		/// ids; null gives false.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcLightSourceDirectional ifcLightSourceDirectional && Name == ifcLightSourceDirectional.Name && LightColour == ifcLightSourceDirectional.LightColour && AmbientIntensity == ifcLightSourceDirectional.AmbientIntensity && Intensity == ifcLightSourceDirectional.Intensity)
				{
					return Orientation == ifcLightSourceDirectional.Orientation;
				}

				return false;
			}

			return false;
		}

		/// <summary>
		/// Hashes the five attributes in the order SameContent compares them; reordering these
		/// calls changes every hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> orientation_5)
		{
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			ImportIO.Add(crc, name_1);
			ImportIO.Add(crc, lightColour_2);
			ImportIO.Add(crc, ambientIntensity_3);
			ImportIO.Add(crc, intensity_4);
			ImportIO.Add(crc, orientation_5);
			return crc.Inverse;
		}

		/// <summary>
		/// Not an add-on to any other entity, so the sequence is always empty.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
		{
			return System.Linq.Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// References, Orientation included, are hashed by following them through the database; the
		/// doubles are hashed by value.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, LightColour, addOns);
			ImportIO.Add(crc, AmbientIntensity);
			ImportIO.Add(crc, Intensity);
			ImportDeepComparison.AddDeepHash(crc, Database, Orientation, addOns);
			System.Collections.Generic.List<IfcId> value;
			// No add-on list when addOns is null or holds no entry under this id.
			System.Collections.Generic.List<IfcId> selectedAddOns = (addOns != null && addOns.TryGetValue(IfcId, out value)) ? value : null;
			// The add-on list is hashed last, in the same position DeepEquals compares it.
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, selectedAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Checks in the same order as DeepHash and returns false at the first mismatch, so
		/// entities that hash differently cannot compare equal here.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcLightSourceDirectional ifcLightSourceDirectional))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifcLightSourceDirectional.Database, ifcLightSourceDirectional.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, LightColour, thisAddOns, ifcLightSourceDirectional.Database, ifcLightSourceDirectional.LightColour, itemAddOns))
			{
				return false;
			}
			if (AmbientIntensity != ifcLightSourceDirectional.AmbientIntensity)
			{
				return false;
			}
			if (Intensity != ifcLightSourceDirectional.Intensity)
			{
				return false;
			}
			// Orientation is compared structurally across both databases, like Name and
			// LightColour.
			if (!ImportDeepComparison.DeepEquals(Database, Orientation, thisAddOns, ifcLightSourceDirectional.Database, ifcLightSourceDirectional.Orientation, itemAddOns))
			{
				return false;
			}
			System.Collections.Generic.List<IfcId> value;
			System.Collections.Generic.List<IfcId> value2;
			// Each side looks up its add-on list under its own id in its own dictionary.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out value)) ? value : null, thisAddOns, ifcLightSourceDirectional.Database, (itemAddOns != null && itemAddOns.TryGetValue(ifcLightSourceDirectional.IfcId, out value2)) ? value2 : null, itemAddOns, true);
		}
	}
}
