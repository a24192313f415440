/*
 * Holds one six-attribute reinforcement entity as Entry values and ties it to an IfcDatabase; each
 * Entry pairs a DataEntry flag with a value. Instances come from three paths: Spawn, which reuses
 * a matching item, the parser, and AddCopyTo. The parser and AddCopyTo register through the public
 * constructor's AddToDatabase. A content hash over all six attributes is computed before
 * construction and handed to the base class. SameContent, DeepHash and DeepEquals cover the same
 * attributes in the same order; DeepHash and DeepEquals follow SectionDefinition and the list ids
 * into the database and also take in any add-ons keyed by this IfcId.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using NotIfc;

#pragma warning disable IDE1006 // disable name ==> Name
#pragma warning disable CS1591 // Disable missing comment for exported items
#pragma warning disable CS1573 // Disable missing param corresponding tag

/*
 * Void IfcSectionReinforcementProperties (LongitudinalStartPosition : Option<Double>, LongitudinalEndPosition : Option<Double>, TransversePosition : Option<Double>, ReinforcementRole : Ifc2x3.IfcReinforcingBarRoleEnum, SectionDefinition : Ifc2x3.IfcSectionProperties, CrossSectionReinforcementDefinitions : (IfcReinforcementBarProperties)List0..)
 */

namespace NotIfc.Ifc2x3 {
	/// <summary>
	/// Representation of IfcSectionReinforcementProperties.
	/// </summary>
	public sealed class IfcSectionReinforcementProperties : IfcBase {
		/// <summary>
		/// Each field pairs a DataEntry flag with a value, and the value is only meaningful when
		/// the flag is DataEntry.Value; ReferencedIfcIds tests that flag before using an id, and
		/// the hash adds the enum value only under it.
		/// </summary>
		public readonly Entry<double> LongitudinalStartPosition;
		public readonly Entry<double> LongitudinalEndPosition;
		public readonly Entry<double> TransversePosition;
		public readonly Entry<IfcReinforcingBarRoleEnum> ReinforcementRole;
		/// <summary>
		/// SectionDefinition and the list below hold ids of other items, not the items themselves;
		/// they are the only fields remapped by AddCopyTo and followed into the database by
		/// DeepHash and DeepEquals.
		/// </summary>
		public readonly Entry<IfcId> SectionDefinition;
		public readonly Entry<ReadOnlyCollection<IfcId>> CrossSectionReinforcementDefinitions;

		public override IfcClassId ClassId() { return IfcClassId.IfcSectionReinforcementProperties; }


		/// <summary>
		/// Computes the content hash from the six arguments, passes it to the private constructor,
		/// then registers the instance with AddToDatabase; the parser and AddCopyTo both create
		/// instances this way, so every such call adds an item to database.
		/// </summary>
		public IfcSectionReinforcementProperties(IfcDatabase database, IfcId id, Entry<double> longitudinalStartPosition_1, Entry<double> longitudinalEndPosition_2, Entry<double> transversePosition_3, Entry<IfcReinforcingBarRoleEnum> reinforcementRole_4, Entry<IfcId> sectionDefinition_5, Entry<ReadOnlyCollection<IfcId>> crossSectionReinforcementDefinitions_6) :
			this(database, id, longitudinalStartPosition_1, longitudinalEndPosition_2, transversePosition_3, reinforcementRole_4, sectionDefinition_5, crossSectionReinforcementDefinitions_6, ComputeContentHash(longitudinalStartPosition_1, longitudinalEndPosition_2, transversePosition_3, reinforcementRole_4, sectionDefinition_5, crossSectionReinforcementDefinitions_6)) {
			AddToDatabase();
		}


		/// <summary>
		/// Only assigns fields and hands database, id and hash to the base, without registering;
		/// this lets Spawn build a probe with a null database and IfcId.Null to look for duplicates
		/// without adding anything.
		/// </summary>
		private IfcSectionReinforcementProperties(IfcDatabase database, IfcId id, Entry<double> longitudinalStartPosition_1, Entry<double> longitudinalEndPosition_2, Entry<double> transversePosition_3, Entry<IfcReinforcingBarRoleEnum> reinforcementRole_4, Entry<IfcId> sectionDefinition_5, Entry<ReadOnlyCollection<IfcId>> crossSectionReinforcementDefinitions_6, uint contentHash) : base(database, id, contentHash) {
			LongitudinalStartPosition = longitudinalStartPosition_1;
			LongitudinalEndPosition = longitudinalEndPosition_2;
			TransversePosition = transversePosition_3;
			ReinforcementRole = reinforcementRole_4;
			SectionDefinition = sectionDefinition_5;
			CrossSectionReinforcementDefinitions = crossSectionReinforcementDefinitions_6;
		}

		/// <summary>
		/// Creates a new instance of IfcSectionReinforcementProperties if the database does not already contain it.
		/// If the database does contain it, the existing item is returned.
		/// </summary>
		public static IfcSectionReinforcementProperties Spawn(IfcDatabase db, Entry<double> longitudinalStartPosition_1, Entry<double> longitudinalEndPosition_2, Entry<double> transversePosition_3, Entry<IfcReinforcingBarRoleEnum> reinforcementRole_4, Entry<IfcId> sectionDefinition_5, Entry<ReadOnlyCollection<IfcId>> crossSectionReinforcementDefinitions_6) {
			// The hash is computed once and reused for both the probe and the instance that is
			// kept, so both carry the same value.
			var contentHash = ComputeContentHash(longitudinalStartPosition_1, longitudinalEndPosition_2, transversePosition_3, reinforcementRole_4, sectionDefinition_5, crossSectionReinforcementDefinitions_6);
			// ExistingIfcId receives the unregistered probe and returns the matching items, or
			// null when none match.
			var facade = db.ExistingIfcId(new IfcSectionReinforcementProperties(null,  IfcId.Null, longitudinalStartPosition_1, longitudinalEndPosition_2, transversePosition_3, reinforcementRole_4, sectionDefinition_5, crossSectionReinforcementDefinitions_6, contentHash));
			if (facade != null) {
				// With several matches the lowest id wins; for matches with ids 12 and 40 this
				// returns the item with id 12.
				return (IfcSectionReinforcementProperties)db.GetObject(new IfcId(facade.Select(x => x.Id).Min()));
			}

			// A new item takes the id one above the database's current maximum, e.g. 41 when the
			// highest is 40; registration is a separate step because the private constructor does
			// not add the item.
			var IfcSectionReinforcementProperties = new IfcSectionReinforcementProperties(db, new IfcId(db.MaxIfcId() + 1), longitudinalStartPosition_1, longitudinalEndPosition_2, transversePosition_3, reinforcementRole_4, sectionDefinition_5, crossSectionReinforcementDefinitions_6, contentHash);
		    IfcSectionReinforcementProperties.AddToDatabase();
			return IfcSectionReinforcementProperties;
		}

		/// <summary>
		/// Tries to parse a list of strings containing data from an IFC file, and if successful returns an instance of this class.
		/// The boolean will be true when parsing is successful and false if there are any errors.
		/// When there are errors, missing or null parameters will have DataEntry.Null;
		/// </summary>
		public static (bool, IfcBase) TrySectionReinforcementPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
			string k;
			var isValid = true;
			// Attributes are read by position 0 to 5; a list shorter than six yields "$" for the
			// missing positions instead of indexing past its end.
			k = (0 < data.Count) ? data[0] : "$";
			// On a parse failure the warning is logged, isValid becomes false and the attribute is
			// set to DataEntry.Null with a default value, so parsing continues with the next
			// attribute and still builds an instance.
			if (!k.TryFromIfcString(out Entry<double> longitudinalStartPosition_1)) {
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"{nameof( IfcSectionReinforcementProperties )} {id.ToIfcString()} : Cannot parse Entry<double> from {k}");
				longitudinalStartPosition_1 = new Entry<double>( DataEntry.Null, 0);
			}
			k = (1 < data.Count) ? data[1] : "$";
			if (!k.TryFromIfcString(out Entry<double> longitudinalEndPosition_2)) {
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"{nameof( IfcSectionReinforcementProperties )} {id.ToIfcString()} : Cannot parse Entry<double> from {k}");
				longitudinalEndPosition_2 = new Entry<double>( DataEntry.Null, 0);
			}
			k = (2 < data.Count) ? data[2] : "$";
			if (!k.TryFromIfcString(out Entry<double> transversePosition_3)) {
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"{nameof( IfcSectionReinforcementProperties )} {id.ToIfcString()} : Cannot parse Entry<double> from {k}");
				transversePosition_3 = new Entry<double>( DataEntry.Null, 0);
			}
			k = (3 < data.Count) ? data[3] : "$";
			if (!k.TryFromIfcString(out Entry<IfcReinforcingBarRoleEnum> reinforcementRole_4)) {
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"{nameof( IfcSectionReinforcementProperties )} {id.ToIfcString()} : Cannot parse Entry<Ifc2x3.IfcReinforcingBarRoleEnum> from {k}");
				reinforcementRole_4 = new Entry<IfcReinforcingBarRoleEnum>( DataEntry.Null, IfcReinforcingBarRoleEnum.NULL);
			}
			k = (4 < data.Count) ? data[4] : "$";
			if (!k.TryFromIfcString(out Entry<IfcId> sectionDefinition_5)) {
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"{nameof( IfcSectionReinforcementProperties )} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {k}");
				sectionDefinition_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			k = (5 < data.Count) ? data[5] : "$";
			if (!k.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> crossSectionReinforcementDefinitions_6)) {
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"{nameof( IfcSectionReinforcementProperties )} {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {k}");
				// A failed list falls back to ImportIO.EmptyIfcIdCollection rather than null, so
				// its Value is a collection even when the flag is Null.
				crossSectionReinforcementDefinitions_6 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// The instance is built and added to database even when isValid is false; the caller
			// receives both the flag and the item.
			return (isValid, new IfcSectionReinforcementProperties(database, id, longitudinalStartPosition_1, longitudinalEndPosition_2, transversePosition_3, reinforcementRole_4, sectionDefinition_5, crossSectionReinforcementDefinitions_6));
		}

		/// <summary>
		/// Writes the id, the entity keyword and the six attributes in parentheses, in the same
		/// order as the parser's indices 0 to 5, so the output can be read back position for
		/// position.
		/// </summary>
		public override string ToString()
			=> $"{this.IfcId.ToIfcString()}= IFCSECTIONREINFORCEMENTPROPERTIES"
				+ $"({LongitudinalStartPosition.ToIfcString()},{LongitudinalEndPosition.ToIfcString()},{TransversePosition.ToIfcString()},{ReinforcementRole.ToIfcString()},{SectionDefinition.ToIfcString()},{CrossSectionReinforcementDefinitions.ToIfcString()});";

		/// <summary>
		/// Yields SectionDefinition only when its flag is Value and the id is not null, then each
		/// non-null id of the list; ids are not deduplicated, so a list holding the same id twice
		/// yields it twice.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			if (SectionDefinition.Data == DataEntry.Value) {
				var value = SectionDefinition.Value;
				if (!value.IsNull) yield return SectionDefinition.Value;
			}
			if (CrossSectionReinforcementDefinitions.Data == DataEntry.Value && CrossSectionReinforcementDefinitions.Value != null) {
				foreach (var id in CrossSectionReinforcementDefinitions.Value.Where(id => !id.IsNull)) yield return id;
			}
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// Ids are translated through map with IfcIdCopy, while the three positions and the
			// role are copied unchanged; the public constructor then registers the copy in other.
			var ifcId = this.IfcId.IfcIdCopy(map);
			var sectionDefinition_5 = SectionDefinition.IfcIdCopy(map);
			var crossSectionReinforcementDefinitions_6 = CrossSectionReinforcementDefinitions.IfcIdCopy(map);
			new IfcSectionReinforcementProperties(other, ifcId, LongitudinalStartPosition, LongitudinalEndPosition, TransversePosition, ReinforcementRole, sectionDefinition_5, crossSectionReinforcementDefinitions_6);
		}
		
		/// <summary>
		/// The entity has no GlobalId or owner history, so data equality and content equality are
		/// the same test.
		/// </summary>
		public override bool SameData(IIfcBase item) => SameContent(item);

		public override bool SameContent(IIfcBase item) {
			// Scalar and id attributes are compared with !=, while the list goes through
			// ContentEqualsExpressSet, the comparison that pairs with AddExpressSet in
			// ComputeContentHash.
			if (item != null && item is IfcSectionReinforcementProperties _t) {
				if (LongitudinalStartPosition != _t.LongitudinalStartPosition) return false;
				if (LongitudinalEndPosition != _t.LongitudinalEndPosition) return false;
				if (TransversePosition != _t.TransversePosition) return false;
				if (ReinforcementRole != _t.ReinforcementRole) return false;
				if (SectionDefinition != _t.SectionDefinition) return false;
				return CrossSectionReinforcementDefinitions.ContentEqualsExpressSet(_t.CrossSectionReinforcementDefinitions);
			}
			return false;
		}

		static uint ComputeContentHash(Entry<double> longitudinalStartPosition_1, Entry<double> longitudinalEndPosition_2, Entry<double> transversePosition_3, Entry<IfcReinforcingBarRoleEnum> reinforcementRole_4, Entry<IfcId> sectionDefinition_5, Entry<ReadOnlyCollection<IfcId>> crossSectionReinforcementDefinitions_6) {
			var crc = new Crc32();
			crc.Add(longitudinalStartPosition_1);
			crc.Add(longitudinalEndPosition_2);
			crc.Add(transversePosition_3);
			// The enum adds its flag byte, and its value byte only when the flag is Value; an
			// unset role therefore hashes the same whatever default it carries.
			crc.Add((byte) reinforcementRole_4.Data);
			if( reinforcementRole_4.Data == DataEntry.Value ) crc.Add((byte)reinforcementRole_4.Value);
			crc.Add(sectionDefinition_5);
			crc.AddExpressSet(crossSectionReinforcementDefinitions_6);
			return crc.Inverse;
		}


		/// <summary>
		/// ifc Ids of the items this item will add to.
		/// Will return an empty enumerable for all but Add-Ons.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Hashes the scalars directly but hashes the referenced items through the database, so
		/// items pointing to different ids with equal content can hash alike. Add-ons listed for
		/// this IfcId are hashed last, and a null dictionary or a missing key hashes a null list.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Crc32();
			crc.Add(LongitudinalStartPosition);
			crc.Add(LongitudinalEndPosition);
			crc.Add(TransversePosition);
			crc.Add((byte) ReinforcementRole.Data);
			if (ReinforcementRole.Data == DataEntry.Value) crc.Add((byte)ReinforcementRole.Value);
			crc.AddDeepHash(Database, SectionDefinition, addOns);
			crc.AddDeepHashExpressSet(Database, CrossSectionReinforcementDefinitions, addOns);
			List<IfcId> addOn = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> found) ? found : null;
			crc.Add(Database.DeepHashExpressSet(addOn, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Checks for null and for the type, then compares each attribute in the order DeepHash
		/// hashes them, resolving references in each item's own database, and ends by comparing the
		/// add-on lists found for each item's IfcId.
		/// </summary>
		public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn ) {
			if (item == null) return false;
			if( !( item is IfcSectionReinforcementProperties _that ) ) return false;
			if (LongitudinalStartPosition != _that.LongitudinalStartPosition) return false;
			if (LongitudinalEndPosition != _that.LongitudinalEndPosition) return false;
			if (TransversePosition != _that.TransversePosition) return false;
			if (ReinforcementRole != _that.ReinforcementRole) return false;
			if (!Database.DeepEquals(SectionDefinition, thisAddOns, _that.Database, _that.SectionDefinition, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(CrossSectionReinforcementDefinitions, thisAddOns, _that.Database, _that.CrossSectionReinforcementDefinitions, itemAddOns)) return false;
			List<IfcId> thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisFound) ? thisFound : null;
			List<IfcId> thatAddOn = itemAddOns != null && itemAddOns.TryGetValue(_that.IfcId, out List<IfcId> thatFound) ? thatFound : null;
			return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, _that.Database, thatAddOn, itemAddOns, true );
		}
	}
}
