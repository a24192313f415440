/*
 * Keeps a lazily created list of IwAttribute objects on a geometric object and tells those
 * attributes when the object is cloned, split, merged or edited, so each attribute decides how it
 * follows the object. Clone, CopyNotification, SplitNotification and MergeNotification route
 * through the attributes' own Copy, Split and Merge hooks. Attributes are serialized with the
 * object as a hard-referenced list, but only when the serialization options allow attributes for
 * this object type. Typed struct enumerators walk the live list and skip entries that aren't of
 * the requested type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using Obtevia;
using System.Runtime.CompilerServices;

namespace Teltazo.SolidsSharp.Core
{
	public abstract partial class IwAObject : IwObject
	{
		/// <summary>
		/// Null until the first attribute is added, so every member checks for null; Initialize
		/// sets it back to null, while PooledInit empties it but keeps the list.
		/// </summary>
		List<IwAttribute> _attributes;

		/// <summary>
		/// Draw this object in wirefame form to the graphics renderer.
		/// </summary>
		public abstract void Draw();
		public AttributesEnumerator<T> GetAttributesEnumerator<T>() where T : IwAttribute
		{
			return new AttributesEnumerator<T>(this);
		}
		public AttributesEnumerable<T> EnumerateAttributes<T>() where T : IwAttribute
		{
			return new AttributesEnumerable<T>(this);
		}

		/// <summary>
		/// Scans in list order and returns the first attribute of TYPE that passes the predicate; a
		/// null predicate accepts any match, and null is returned when nothing matches.
		/// </summary>
		public TYPE GetFirstAttributeOfType<TYPE>(Predicate<TYPE> predicate = null) where TYPE : IwAttribute
		{
			if (_attributes != null)
			{
				for (var i = 0; i < _attributes.Count; ++i)
				{
					if (_attributes[i] is TYPE attr && (predicate == null || predicate(attr)))
					{
						return attr;
					}
				}
			}
			return null;
		}

		public virtual void Initialize()
		{
			CleanupAttributes();
		}
		/// <summary>
		/// Sealed so every clone passes through here: CloneImpl builds the copy, then each
		/// attribute copies itself onto it unless SkipNotification is set.
		/// </summary>
		public sealed override IwObject Clone(CloneUtils.CloneOpts? opts = null)
		{
			var skipNotification = opts != null && opts.Value.SkipNotification;
			var obj = CloneImpl(opts);
			if (!skipNotification)
				CopyNotification(obj as IwAObject);
			return obj;
		}

		public void DrawObject()
		{
			Gfx.DrawObject(this);
		}
		/// <summary>
		/// Draws this object and then shows the graphics output in one call.
		/// </summary>
		public void D()
		{
			Gfx.DrawObject(this);
			Gfx.Show();
		}
		/// <summary>
		/// Skipping copy == this keeps attributes from cloning themselves into the very list being
		/// iterated.
		/// </summary>
		public virtual void CopyNotification(IwAObject copy)
		{
			if (copy == this || _attributes == null)
				return;
			//Copy all attributes from "this" (the original object) to the copy.
			for (int i = 0; i < _attributes.Count; i++)
				_attributes[i].Copy(this, copy);
		}
		public virtual void SplitNotification(IwAObject part1, IwAObject part2)
		{
			_attributes?.ForEach((attr) => attr.Split(this, part1, part2));
		}

		protected virtual void PreEditNotification()
		{
			if (_attributes == null)
				return;
			foreach (var attribute in _attributes)
				attribute.Edit(this);
		}
		protected virtual void PostEditNotification()
		{
			//no-op
		}

		/// <summary>
		/// Called on the merge result, each part pushes its attributes onto this object; when both
		/// parts are the same object it is notified only once.
		/// </summary>
		public void MergeNotification(IwAObject part1, IwAObject part2)
		{
			part1.MergeNotification(this);
			if (part2 != part1)
				part2.MergeNotification(this);
		}
		public virtual void MergeNotification(IwAObject mergeResult)
		{
			if (this == mergeResult)
				return;
			_attributes?.ForEach((attr) => attr.Merge(this, mergeResult));
		}

		/// <summary>
		/// Null attributes and attributes the list already holds (by List.Contains) are ignored;
		/// OnAdd runs before the attribute is in the list.
		/// </summary>
		public void AddAttribute(IwAttribute attribute)
		{
			if (attribute == null)
				return;
			if (_attributes == null)
				_attributes = new List<IwAttribute>();
			else if (_attributes.Contains(attribute))
				return;
			attribute.OnAdd(this);
			_attributes.Add(attribute);
		}
		public void RemoveAttribute(IwAttribute attribute)
		{
			_attributes?.Remove(attribute);
		}
		public void RemoveAttributes(Predicate<IwAttribute> predicate)
		{
			_attributes?.RemoveAll(predicate);
		}
		public void RemoveAttributes()
		{
			_attributes?.Clear();
		}
		public void RemoveAttributes<Type>(Predicate<Type> predicate = null) where Type : IwAttribute
		{
			if (predicate == null)
				RemoveAttributes((attr) => attr is Type);
			else RemoveAttributes((attr) => attr is Type forAttr && predicate(forAttr));
		}
		/// <summary>
		/// Moved attributes go straight into the target list, bypassing AddAttribute, so OnAdd
		/// isn't called and duplicates aren't filtered out.
		/// </summary>
		public void MoveAttributes(IwAObject to, Predicate<IwAttribute> predicate = null)
		{
			if (_attributes == null || _attributes.Count == 0)
				return;
			if (to._attributes == null)
				to._attributes = new List<IwAttribute>();
			// With no predicate every attribute moves. With one, those failing it stay on this
			// object.
			if (predicate == null)
			{
				to._attributes.AddRange(_attributes);
				_attributes.Clear();
			}
			else 
			{
				//if there are any attributes to move, capacity will be enough to hold all of them
				var capacity = _attributes.Count + to._attributes.Count;
				if (to._attributes.Capacity < capacity)
					to._attributes.Capacity = capacity;
				// RemoveAll drops each matching attribute from this list and appends it to the
				// target in its original order.
				_attributes.RemoveAll(attr =>
				{
					if (!predicate(attr))
						return false;
					to._attributes.Add(attr);
					return true;
				});
			}
		}
		public void MoveAttributes<Type>(IwAObject to, Predicate<Type> predicate = null) where Type : IwAttribute
		{
			if (predicate == null)
				MoveAttributes(to, (attr) => attr is Type);
			else MoveAttributes(to, (attr) => attr is Type forAttr && predicate(forAttr));
		}
		/// <summary>
		/// Returns the live list itself, or an empty sequence when no list exists yet.
		/// </summary>
		public IEnumerable<IwAttribute> EnumerateAttributes()
		{
			return _attributes ?? Enumerable.Empty<IwAttribute>();
		}
		public bool HasAttributes()
		{
			return _attributes != null && _attributes.Count > 0;
		}
		public int AttributesCount()
		{
			return _attributes?.Count ?? 0;
		}
		public T FindAttribute<T>() where T : IwAttribute
		{
			if (_attributes != null)
			{
				foreach (var attribute in _attributes)
				{
					if (attribute is T forAttribute)
						return forAttribute;
				}
			}
			return null;
		}
		public bool ContainsAttribute(IwAttribute attrToFind)
		{
			if (_attributes == null)
				return false;
			return _attributes.Contains(attrToFind);
		}
		/// <summary>
		/// Compares position by position, so order matters: [A, B] against [B, A] fails unless
		/// SameData matches across the pair.
		/// </summary>
		public bool HasEqualAttributes(IwAObject attribObject)
		{
			//convert to enumarable once instead of twice in null / empty check
			var attrList = attribObject.EnumerateAttributes().ToList();

			if (_attributes.IsNullOrEmpty() != attrList.IsNullOrEmpty())
				return false;

			// Reaching here with a null list means the other side is empty too.
			if (_attributes == null)
			{
				return true;
			}

			if (_attributes.Count != attrList.Count)
				return false;

			foreach (var (thisAttr, otherAttr) in _attributes.Zip(attrList, (thisAttr, otherAttr) => (thisAttr, otherAttr)))
			{
				if (!thisAttr.SameData(otherAttr))
					return false;
			}
			return true;
		}

		/// <summary>
		/// A null list is still written as an empty list, so ReadFields, gated by the same
		/// CanHaveAttributes check, always finds a list to read.
		/// </summary>
		public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
		{
			base.WriteFields(writer, opts);
			if (!opts.CanHaveAttributes(ObjectType()))
				return;
			if (_attributes == null)
				writer.WriteList(new List<IwObject>(), ERefType.eHard);
			else writer.WriteList(_attributes.Select(attr => (IwObject)attr).ToList(), ERefType.eHard);
		}
		private static Action<IwObject, IwObject> _addAttribute = (forObj, obj) =>
		{
			var self = (IwAObject)forObj;
			if (self._attributes == null)
				self._attributes = new List<IwAttribute>();
			self._attributes.Add(obj as IwAttribute);
		};

		public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
		{
			base.ReadFields(reader, in opts);
			if (!opts.CanHaveAttributes(ObjectType()))
				return;
			reader.ReadList(this, _addAttribute, ERefType.eHard);
		}

		private void CleanupAttributes()
		{
			_attributes = null;
		}
		protected virtual void PooledInit()
		{
			_attributes?.Clear();
		}

		protected IwAObject() { }

		/// <summary>
		/// Starts at -1 and reads the live list on every step; for [A:T, B, C:T] MoveNext stops at
		/// 0, then at 2, then returns false at 3.
		/// </summary>
		public struct AttributesEnumerator<T> : IEnumerator<T> where T : IwAttribute
		{
			IwAObject _object;
			int _currentInd;

			public AttributesEnumerator(IwAObject obj)
			{
				_object = obj;
				_currentInd = -1;
			}
			//T
			public T Current => (T)_object._attributes[_currentInd];
			//object
			object System.Collections.IEnumerator.Current => _object._attributes[_currentInd];
			public void Dispose() { /* Not used */ }
			public bool MoveNext()
			{
				if (_object == null || _object._attributes == null)
					return false;
				//MoveNext till something satisfies the filter      
				while (++_currentInd < _object._attributes.Count)
				{
					if (_object._attributes[_currentInd] is T)
						break;
				}
				return _currentInd < _object._attributes.Count;
			}
			public void Reset() { _currentInd = -1; }
		}
		/// <summary>
		/// The public GetEnumerator returns the struct type, so foreach over this needs no boxing;
		/// the interface versions box it.
		/// </summary>
		public struct AttributesEnumerable<T> : IEnumerable<T> where T : IwAttribute
		{
			IwAObject _object;

			public AttributesEnumerable(IwAObject obj)
			{
				_object = obj;
			}
			public AttributesEnumerator<T> GetEnumerator()
			{
				return _object.GetAttributesEnumerator<T>();
			}
			IEnumerator<T> IEnumerable<T>.GetEnumerator()
			{
				return _object.GetAttributesEnumerator<T>();
			}
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return _object.GetAttributesEnumerator<T>();
			}
		}
		/// <summary>
		/// PreEditNotification runs in the constructor and PostEditNotification in Dispose unless
		/// skipPostEdit is set; a null object makes both steps do nothing.
		/// </summary>
		public readonly ref struct EditScoper
		{
			readonly IwAObject _obj;
			readonly bool _skipPostEdit;
			public EditScoper(IwAObject obj, bool skipPostEdit = false)
			{
				_obj = obj;
				_skipPostEdit = skipPostEdit;
				_obj?.PreEditNotification();
			}
			public void Dispose()
			{
				if (!_skipPostEdit)
					_obj?.PostEditNotification();
			}
		}
	}
}
