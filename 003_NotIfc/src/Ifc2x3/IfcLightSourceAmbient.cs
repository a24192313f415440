/*
 * Defines the ambient light-source entity, whose four attributes (a name reference, a colour
 * reference and two intensities) are all passed to the base class. An entity reaches a database by
 * parsing a STEP record, by AddCopyTo from another database, or through Spawn, which first asks
 * the database for an entity with the same content and reuses it. A CRC32 content hash over
 * exactly the attributes SameContent compares is handed to the base at construction. ToString
 * writes the attributes back in parse order, while DeepHash and DeepEquals compare structurally by
 * following references and per-entity add-on lists.
 */
namespace NotIfc.Ifc2x3
{
	public sealed class IfcLightSourceAmbient : IfcLightSource
	{
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcLightSourceAmbient;
		}

		/// <summary>
		/// Computes the content hash and then adds itself to the given database, so the caller
		/// supplies the id; parsing and AddCopyTo rely on this.
		/// </summary>
		public IfcLightSourceAmbient(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4) : this(database, id, name_1, lightColour_2, ambientIntensity_3, intensity_4, ComputeContentHash(name_1, lightColour_2, ambientIntensity_3, intensity_4))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and adds nothing to any database; Spawn uses it both for a
		/// probe object and for the new entity it then adds explicitly.
		/// </summary>
		private IfcLightSourceAmbient(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, uint contentHash) : base(database, id, name_1, lightColour_2, ambientIntensity_3, intensity_4, contentHash)
		{
		}

		/// <summary>
		/// Returns an existing entity with identical content when the database reports any,
		/// otherwise creates and adds a new one.
		/// </summary>
		public static IfcLightSourceAmbient Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4)
		{
			uint contentHash = ComputeContentHash(name_1, lightColour_2, ambientIntensity_3, intensity_4);
			// The probe has a null database and IfcId.Null; it exists only so its content and hash
			// can be matched, and is never added.
			System.Collections.Generic.IEnumerable<IfcId> existingIfcId = db.ExistingIfcId(new IfcLightSourceAmbient(null, IfcId.Null, name_1, lightColour_2, ambientIntensity_3, intensity_4, contentHash));
			if (existingIfcId != null)
			{
				// With several matches the lowest id wins, so repeated calls return the same
				// entity; matches 12 and 7 give entity 7.
				return (IfcLightSourceAmbient)db.GetObject(new IfcId(System.Linq.Enumerable.Min(System.Linq.Enumerable.Select(existingIfcId, (IfcId x) => x.Id))));
			}
			else
			{
				// The new id is one above the current maximum: a maximum of 41 gives 42.
				IfcLightSourceAmbient ifcLightSourceAmbient = new IfcLightSourceAmbient(db, new IfcId(db.MaxIfcId() + 1), name_1, lightColour_2, ambientIntensity_3, intensity_4, contentHash);
				ifcLightSourceAmbient.AddToDatabase();
				return ifcLightSourceAmbient;
			}
		}

		/// <summary>
		/// Parses the four positional attributes. A missing position is read as "$", the STEP
		/// marker for an unset value; a field that fails to parse is logged as an error and
		/// replaced by a Null entry so the entity is still built, with the returned flag set to
		/// false.
		/// </summary>
		public static (bool, IfcBase) TryLightSourceAmbientFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid qGuid, System.Collections.Generic.List<string> data)
		{
			string text;
			bool isCompleteSuccessfulParsing = true;
			// A record with only two fields, for example, reads both intensities from "$".
			text = ((0 < data.Count) ? data[0] : "$");
			Entry<IfcId> name_;
			if (!ImportIO.TryFromIfcString(text, out name_))
			{
				isCompleteSuccessfulParsing = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightSourceAmbient " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				name_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			text = ((1 < data.Count) ? data[1] : "$");
			Entry<IfcId> lightColour_;
			if (!ImportIO.TryFromIfcString(text, out lightColour_))
			{
				isCompleteSuccessfulParsing = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightSourceAmbient " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				lightColour_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			text = ((2 < data.Count) ? data[2] : "$");
			Entry<double> ambientIntensity_;
			if (!ImportIO.TryFromIfcString(text, out ambientIntensity_))
			{
				isCompleteSuccessfulParsing = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightSourceAmbient " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + text);
				ambientIntensity_ = new Entry<double>(DataEntry.Null, 0.0);
			}
			text = ((3 < data.Count) ? data[3] : "$");
			Entry<double> intensity_;
			if (!ImportIO.TryFromIfcString(text, out intensity_))
			{
				isCompleteSuccessfulParsing = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightSourceAmbient " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + text);
				intensity_ = new Entry<double>(DataEntry.Null, 0.0);
			}
			// The public constructor adds the entity to the database even when parsing was
			// incomplete.
			return (isCompleteSuccessfulParsing, new IfcLightSourceAmbient(database, id, name_, lightColour_, ambientIntensity_, intensity_));
		}

		/// <summary>
		/// Same attribute order as parsing; Name is written through SelectToIfcString with the
		/// database, the others directly.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCLIGHTSOURCEAMBIENT(" + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.ToIfcString(LightColour) + "," + ImportIO.ToIfcString(AmbientIntensity) + "," + ImportIO.ToIfcString(Intensity) + ");";
		}

		/// <summary>
		/// Adds no references beyond those the base class reports.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Remaps this entity's own id and both references through map; the doubles hold no ids and
		/// are copied unchanged. The public constructor adds the copy to other, so the object
		/// itself is discarded.
		/// </summary>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id_ = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> name_ = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> lightColour_ = ImportExtensions.IfcIdCopy(LightColour, map);
			_ = new IfcLightSourceAmbient(other, id_, name_, lightColour_, AmbientIntensity, Intensity);
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		/// <summary>
		/// True only for another IfcLightSourceAmbient with all four attributes equal; references
		/// are compared as ids, not followed. Null or any other type gives false.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcLightSourceAmbient ifcLightSourceAmbient && Name == ifcLightSourceAmbient.Name && LightColour == ifcLightSourceAmbient.LightColour && AmbientIntensity == ifcLightSourceAmbient.AmbientIntensity)
				{
					return Intensity == ifcLightSourceAmbient.Intensity;
				}

				return false;
			}

			return false;
		}

		/// <summary>
		/// CRC32 over the four attributes in fixed order, the same ones SameContent compares, so
		/// equal content yields an equal hash; changing the order changes every hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4)
		{
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			ImportIO.Add(crc, name_1);
			ImportIO.Add(crc, lightColour_2);
			ImportIO.Add(crc, ambientIntensity_3);
			ImportIO.Add(crc, intensity_4);
			return crc.Inverse;
		}

		/// <summary>
		/// This entity is an add-on to no other entity.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
		{
			return System.Linq.Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Unlike ComputeContentHash, follows Name and LightColour through the database, so
		/// entities with different ids but equivalent referenced content can hash alike.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, LightColour, addOns);
			ImportIO.Add(crc, AmbientIntensity);
			ImportIO.Add(crc, Intensity);
			System.Collections.Generic.List<IfcId> value;
			// Null when addOns is null or has no entry for this id.
			System.Collections.Generic.List<IfcId> selectedAddOns = (addOns != null && addOns.TryGetValue(IfcId, out value)) ? value : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, selectedAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash attribute by attribute and stops at the first difference: references
		/// compared across the two databases, doubles by value, then each entity's add-on list
		/// looked up under its own id.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcLightSourceAmbient ifcLightSourceAmbient))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifcLightSourceAmbient.Database, ifcLightSourceAmbient.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, LightColour, thisAddOns, ifcLightSourceAmbient.Database, ifcLightSourceAmbient.LightColour, itemAddOns))
			{
				return false;
			}
			if (AmbientIntensity != ifcLightSourceAmbient.AmbientIntensity)
			{
				return false;
			}
			if (Intensity != ifcLightSourceAmbient.Intensity)
			{
				return false;
			}
			System.Collections.Generic.List<IfcId> value;
			System.Collections.Generic.List<IfcId> value2;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out value)) ? value : null, thisAddOns, ifcLightSourceAmbient.Database, (itemAddOns != null && itemAddOns.TryGetValue(ifcLightSourceAmbient.IfcId, out value2)) ? value2 : null, itemAddOns, true);
		}
	}
}
