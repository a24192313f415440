/*
 * Models a presentation style made of a name and a style-of-symbol reference, and keeps each
 * instance registered in an IfcDatabase. Instances come from Spawn, which reuses an existing
 * instance with equal content, or from the import parser, which builds one from positional tokens.
 * A CRC32 content hash of both attributes is computed before construction and stored with the
 * instance, so it has to follow exactly the attributes that SameContent compares. Copying, text
 * output, reference listing and deep hashing or comparison across databases all walk the same two
 * attributes in the same order.
 */
namespace NotIfc.Ifc2x3
{
	// ReSharper disable once RedundantNameQualifier

	using System;
	using System.Collections.Generic;
	using System.Linq;

	public sealed class IfcSymbolStyle : IfcPresentationStyle, IIfcPresentationStyleSelect, IIfcBase, IEquatable<IIfcBase>
	{
		#region virtual implementations of IIfcBase related functionality
		public readonly Entry<IfcId /*IfcCartographicTable*/> StyleOfSymbol;

		/// <inheritdoc />
		public override IfcClassId ClassId() => IfcClassId.IfcSymbolStyle;
		#endregion

		#region Constructors
		/// <summary>
		/// The public path computes the content hash from the two attributes and then registers the
		/// instance through AddToDatabase, so constructing one also adds it to the given database.
		/// </summary>
		public IfcSymbolStyle(
			IfcDatabase /*!*/ database,
			IfcId /**/ id,
			Entry<IfcId /*IfcLabel*/> name_1,
			Entry<IfcId /*IfcCartographicTable*/> styleOfSymbol_2)
			: this(database, id, name_1, styleOfSymbol_2, ComputeContentHash(name_1, styleOfSymbol_2))
		{
			AddToDatabase();
			// Creation invariant comes here:
		}

		/// <summary>
		/// Constructor that takes a precomputed content hash (to boost performance).
		/// </summary>
		private IfcSymbolStyle(
			IfcDatabase /*!*/ database,
			IfcId /**/ id,
			Entry<IfcId /*IfcLabel*/> name_1,
			Entry<IfcId /*IfcCartographicTable*/> styleOfSymbol_2,
			uint contentHash)
			: base(database, id, name_1, contentHash)
		{
			// This private constructor does not register the instance; each caller decides whether
			// to call AddToDatabase.
			StyleOfSymbol = styleOfSymbol_2;
		}

		#endregion

		public static IfcSymbolStyle Spawn(
			IfcDatabase /*!*/ db,
			Entry<IfcId /*IfcLabel*/> name_1,
			Entry<IfcId /*IfcCartographicTable*/> styleOfSymbol_2)
		{
			var c = ComputeContentHash(name_1, styleOfSymbol_2);

			// This is a probe with no database and a null id. It exists only so the database can
			// look up instances whose content matches, and it is never registered.
			var es = db.ExistingIfcId(new IfcSymbolStyle(null, IfcId.Null, name_1, styleOfSymbol_2, c));
			if (es != null)
			{
				// When several instances match, the one with the smallest id wins, so the result
				// does not depend on the order the lookup yields them. For example, matches with
				// ids 12 and 7 return the instance with id 7.
				return (IfcSymbolStyle)db.GetObject(new IfcId(es.Select(x => x.Id).Min()));
			}

			// ID valid for *new* IfcRoots is MaxID() + 1
			var s = new IfcSymbolStyle(db, new IfcId(db.MaxIfcId() + 1), name_1, styleOfSymbol_2, c);
			// This call is needed because the private constructor just used does not register the
			// instance. The new id is one past the current maximum, so it is 41 when the largest
			// id is 40.
			s.AddToDatabase();
			return s;
		}

		/// <summary>
		/// Parses the attribute tokens of one entity in order. An attribute that fails to parse is
		/// reported as an error, replaced by a null entry and makes the returned flag false, but an
		/// instance is still built and registered under the given id.
		/// </summary>
		public static (bool, IfcBase) TrySymbolStyleFromIfcString(
			IfcDatabase /*???*/ database,
			IfcId /**/ id,
			Obtevia.QGuid c,
			List<string> data)
		{
			var result = true;

			string token;
			
			Entry<IfcId /*IfcLabel*/> name_1;
			// A missing token is read as '$', the null token, so a short token list yields null
			// attributes instead of an index error.
			token = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(token, out name_1))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcSymbolStyle)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<{nameof(IfcId)}> from {token}");
				name_1 = new Entry<IfcId /*IfcLabel*/>(DataEntry.Null, IfcId.Null); 
			}
			Entry<IfcId /*IfcCartographicTable*/> styleOfSymbol_2;
			token = 1 < data.Count ? data[1] : "$";
			// Unlike the name, the second attribute is parsed as a select, which needs the
			// database.
			if (!ImportIO.TrySelectFromIfcString(token, database, out styleOfSymbol_2))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcSymbolStyle)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT ({nameof(IfcId)})> from {token}");
				styleOfSymbol_2 = new Entry<IfcId /*IfcCartographicTable*/>(DataEntry.Null, IfcId.Null); 
			}
			
			return (result, new IfcSymbolStyle(
				database,
				id,
				name_1, 
				styleOfSymbol_2));
		}

		#region Output
		/// <inheritdoc />
		public override string ToString()
		{
			// Writes the entity line: its id, then both attributes in declaration order, which is
			// the order the parser reads them back.
			return $"{ImportIO.ToIfcString(IfcId)}= IFCSYMBOLSTYLE("
				+ImportIO.SelectToIfcString(Name, Database)+","
				+ImportIO.SelectToIfcString(StyleOfSymbol, Database)+
				");";
		}
		#endregion

		#region Content Management and Copy Operation

		/// <summary>
		/// Returns a sequence that enumerates all IDs of <see cref="IfcRoot"/> instances referenced by a given instance.
		/// (Non-recursive; no duplicates).
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var id in base.ReferencedIfcIds())
			{
				yield return id;
			}
			
			
			// The style reference is reported only when it holds a value and that value is not the
			// null id.
			if (StyleOfSymbol.Data == DataEntry.Value)
			{
				var id = StyleOfSymbol.Value; if(!id.IsNull) yield return StyleOfSymbol.Value;
			}
		}

		/// <inheritdoc />
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id, the instance's own included, is translated through map before the copy is
			// built. The public constructor then registers the copy in the other database.
			var ifcId = IfcId.IfcIdCopy(map);
			var name_1 = Name.IfcIdCopy(map);
			var styleOfSymbol_2 = StyleOfSymbol.IfcIdCopy(map);

			new IfcSymbolStyle(
				other,
				ifcId,
				name_1, 
				styleOfSymbol_2);
		}

		/// <summary>
		/// Here data equality is the same as content equality.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return (SameContent(item));
		}

		/// <inheritdoc />
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcSymbolStyle fi)
			{
				return Name == fi.Name
				       && StyleOfSymbol == fi.StyleOfSymbol;
			}

			return false;
		}

		#endregion

		#region Private Implementation


		/// <summary>
		/// The order of the Add calls changes a CRC32 result. Keep this method in step with
		/// SameContent so that equal content always gives equal hashes.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId /*IfcLabel*/> name_1,
			Entry<IfcId /*IfcCartographicTable*/> styleOfSymbol_2)
		{
			var h = new Obtevia.Crc32();

			h.Add(name_1);
			h.Add(styleOfSymbol_2);

			return h.Inverse;
		}
		#endregion

		/// <inheritdoc />
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <inheritdoc />
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Obtevia.Crc32();


			hash.AddDeepHash(Database, Name, addOns);	
			hash.AddDeepHash(Database, StyleOfSymbol, addOns);
			// The add-on ids recorded for this instance also feed the hash. They are null when no
			// map is given or the map has no entry for this id.
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, 
				addOns != null && addOns.TryGetValue(this.IfcId, out var ifcIdsToMatch) ? ifcIdsToMatch : null, 
				addOns, true));
			return hash.Inverse;
		}

		/// <inheritdoc />
		public override bool DeepEquals(
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IIfcBase item,
			Dictionary<IfcId, List<IfcId>> itemAddOns,
			bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcSymbolStyle input)) return false;

			

			// Each attribute is resolved in its own database and compared. The add-on sets are
			// compared last, looked up by the same rule DeepHash uses.
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, input.Database, input.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, StyleOfSymbol, thisAddOns, input.Database, input.StyleOfSymbol, itemAddOns)) return false;
			return SharedDeepComparison.DeepEqualsExpressSet(
				Database,
				thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisIds) ? thisIds : null,
				thisAddOns,
				input.Database,
				itemAddOns != null && itemAddOns.TryGetValue(input.IfcId, out var itemIds) ? itemIds : null,
				itemAddOns, true);
		}
	}
}
