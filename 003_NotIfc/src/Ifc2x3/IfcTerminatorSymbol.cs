/*
 * Defines the terminator symbol, an annotation symbol occurrence that adds an AnnotatedCurve
 * reference to the Item, Styles and Name it inherits. Spawn is content-deduplicating: it asks the
 * database for an object with the same content and returns the one with the lowest id before it
 * creates anything. The object has no global id, so SameData is the same as SameContent. AddOnTo
 * marks the symbol as an add-on of its Item. Deep hashing and deep equality leave Item out when
 * called in that add-on role.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// EXAMPLE
	///========
	///   EXAMPLE in EXPRESS:
	///               #5237 = IFCTERMINATORSYMBOL(#7781,#5234,$,#5238);
	/// 
	///   ARGUMENTS:
	///     AnnotationSymbol corresponds to Item.
	/// 
	///   NOTE: Graphic presentation attributes
	///              The AnnotationSymbol being either a composite curve, geometric curve set or annotation fill area can be assigned graphic presentation attributes, e.g. by the use of the IfcStyledItem.
	/// </summary>
	public class IfcTerminatorSymbol : IfcAnnotationSymbolOccurrence
	{
		/// <summary>
		/// Reference to the annotated curve. It is included in ReferencedIfcIds, the content hash
		/// and both comparisons.
		/// </summary>
		public readonly Entry<IfcId> AnnotatedCurve;

		public override IfcClassId ClassId() => IfcClassId.IfcTerminatorSymbol;
		#region Constructors

		/// <summary>
		/// The content hash covers all four attributes. AddToDatabase registers the new object, so
		/// import and AddCopyTo both produce registered objects.
		/// </summary>
		public IfcTerminatorSymbol(IfcDatabase database, IfcId id, Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3, Entry<IfcId> annotatedCurve_4)
			: this(database, id, item_1, styles_2, name_3, annotatedCurve_4, ComputeContentHash(item_1, styles_2, name_3, annotatedCurve_4))
		{
			AddToDatabase();
		}
		/// <summary>
		/// This constructor does not register the object. Spawn uses it to build an unregistered
		/// probe and then registers the object explicitly.
		/// </summary>
		protected IfcTerminatorSymbol(IfcDatabase database, IfcId id, Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3, Entry<IfcId> annotatedCurve_4, uint contentHash) : base(database, id, item_1, styles_2, name_3, contentHash)
		{
			AnnotatedCurve = annotatedCurve_4;
		}
		public static IfcTerminatorSymbol Spawn(IfcDatabase db, Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3, Entry<IfcId> annotatedCurve_4)
		{
			uint contentHash = ComputeContentHash(item_1, styles_2, name_3, annotatedCurve_4);
			// The probe has a null database and IfcId.Null. It is built only so the database can
			// search by content, and it is never added.
			IEnumerable<IfcId> ids = db.ExistingIfcId(new IfcTerminatorSymbol(null, IfcId.Null, item_1, styles_2, name_3, annotatedCurve_4, contentHash));
			if (ids != null)
				return (IfcTerminatorSymbol)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
			IfcTerminatorSymbol IfcTerminatorSymbol = new IfcTerminatorSymbol(db, new IfcId(db.MaxIfcId() + 1), item_1, styles_2, name_3, annotatedCurve_4, contentHash);
			// The protected constructor skips registration, so it is done here.
			IfcTerminatorSymbol.AddToDatabase();
			return IfcTerminatorSymbol;
		}

		#endregion Constructors
		#region Import

		/// <summary>
		/// The symbol has no global id, so globalId_1 is unused and parsing starts at data[0].
		/// </summary>
		public static (bool Parsed, IfcBase value) TryTerminatorSymbolFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool Parsed = true;
			string str = 0 < data.Count ? data[0] : "$";
			Entry<IfcId> item_1;
			if (!ImportIO.TryFromIfcString(str, out item_1))
			{
				Parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcTerminatorSymbol " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				item_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 1 < data.Count ? data[1] : "$";
			Entry<ReadOnlyCollection<IfcId>> styles_2;
			if (!ImportIO.TryFromIfcString(str, out styles_2))
			{
				Parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcTerminatorSymbol " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				// A failed Styles parse falls back to a Null entry holding the shared empty id
				// collection rather than a null list.
				styles_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			str = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(str, out name_3))
			{
				Parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcTerminatorSymbol " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> annotatedCurve_4;
			if (!ImportIO.TryFromIfcString(str, out annotatedCurve_4))
			{
				Parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcTerminatorSymbol " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				annotatedCurve_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (Parsed, new IfcTerminatorSymbol(database, id, item_1, styles_2, name_3, annotatedCurve_4));
		}

		#endregion Import
		#region Export

		public override string ToString() => $"{IfcId.ToIfcString()}= IFCTERMINATORSYMBOL({ImportIO.ToIfcString(Item)},{ImportIO.ToIfcString(Styles)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.ToIfcString(AnnotatedCurve)});";
		#endregion Export
		#region Properties
		/// <summary>
		/// Base references come first. AnnotatedCurve is added only when it holds a value that is
		/// not IfcId.Null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId id in base.ReferencedIfcIds())
				yield return id;
			if (AnnotatedCurve.Data == DataEntry.Value)
			{
				IfcId _ifcId = AnnotatedCurve.Value;
				if (!_ifcId.IsNull)
				yield return AnnotatedCurve.Value;
			}
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId new_ifcId = IfcId.IfcIdCopy(map);
			Entry<IfcId> new_item_1 = Item.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> new_styles_2 = Styles.IfcIdCopy(map);
			Entry<IfcId> new_name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> new_annotatedCurve_4 = AnnotatedCurve.IfcIdCopy(map);
			new IfcTerminatorSymbol(other, new_ifcId, new_item_1, new_styles_2, new_name_3, new_annotatedCurve_4);
		}

		#endregion Properties
		#region Compare
		/// <summary>
		/// Determines if this instance and another specified Class object have the same local ID, GlobalId and content.
		/// </summary>
		/// <param name="item">The Class object to compare to this instance.</param>
		/// <returns>true if the 2 instances have the same GlobalId and local ID and content ; otherwise, false.</returns>
		public override bool SameData(IIfcBase item) => this.SameContent(item);

		/// <summary>
		/// Determines if this instance and another specified Class object have the same content.
		/// </summary>
		/// <param name="item">The Class object to compare to this instance.</param>
		/// <returns>true if the 2 instances have the same content ; otherwise, false.</returns>
		public override bool SameContent(IIfcBase item)
		{
			// The ClassId check rejects derived classes that report a different ClassId, even
			// though they pass the type test. Styles is compared with the EXPRESS set comparison
			// rather than ==.
			if (item is IfcTerminatorSymbol entity)
				if (IfcClassId.IfcTerminatorSymbol == entity.ClassId())
					if (Item == entity.Item)
						if (Styles.ContentEqualsExpressSet(entity.Styles))
							if (Name == entity.Name)
								return AnnotatedCurve == entity.AnnotatedCurve;
			return false;
		}
		#endregion Compare
		#region Internals
		private static uint ComputeContentHash(Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3, Entry<IfcId> annotatedCurve_4)
		{
			Crc32 contentHash = new Crc32();
			contentHash.Add(item_1);
			// Styles is hashed as an EXPRESS set, in line with the set comparison in SameContent.
			contentHash.AddExpressSet(styles_2);
			contentHash.Add(name_3);
			contentHash.Add(annotatedCurve_4);
			return contentHash.Inverse;
		}
		/// <summary>
		/// The symbol counts as an add-on of the object in Item, but only when Item holds a value
		/// that is not IfcId.Null. Otherwise it attaches to nothing.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			if (Item.Data == DataEntry.Value)
			{
				IfcId _ifcId = Item.Value;
				if (!_ifcId.IsNull)
				return new[] { Item.Value };
			}
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 DSC = new Crc32();
			// When the symbol is hashed as an add-on of its Item, Item itself is left out of the
			// hash.
			if (!callAsAddOn)
			DSC.AddDeepHash(Database, Item, addOns);
			DSC.AddDeepHashExpressSet(Database, Styles, addOns);
			DSC.AddDeepHash(Database, Name, addOns);
			DSC.AddDeepHash(Database, AnnotatedCurve, addOns);
			List<IfcId> thisAddOn = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> _value) ? _value : null;
			// Hashing ends with the add-ons recorded under this object's own IfcId.
			DSC.Add(Database.DeepHashExpressSet(thisAddOn, addOns, true));
			return DSC.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcTerminatorSymbol itemObject)) return false;
			// The ClassId check matches SameContent, so derived classes that report another
			// ClassId never compare as deep-equal.
			if (IfcClassId.IfcTerminatorSymbol != itemObject.ClassId()) return false;
			// Item is skipped in the add-on role, as in DeepHash, so hash and equality stay
			// consistent.
			if (!callAsAddOn)
			if (!Database.DeepEquals(Item, thisAddOns, itemObject.Database, itemObject.Item, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(Styles, thisAddOns, itemObject.Database, itemObject.Styles, itemAddOns)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, itemObject.Database, itemObject.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(AnnotatedCurve, thisAddOns, itemObject.Database, itemObject.AnnotatedCurve, itemAddOns)) return false;
			List<IfcId> thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> _value) ? _value : null;
			List<IfcId> itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(itemObject.IfcId, out List<IfcId> _value2) ? _value2 : null;
			if (!Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, itemObject.Database, itemAddOn, itemAddOns, true)) return false;
			return true;
		}


		#endregion
	}
}
