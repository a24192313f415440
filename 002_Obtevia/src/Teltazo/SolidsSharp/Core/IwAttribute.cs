using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;

namespace Teltazo.SolidsSharp.Core
{
	/// <summary>
	/// Base Attribute class.
	/// </summary>
	public abstract class IwAttribute : IwObject
	{
		public IwAttribute() { }
		public IwAttribute(IwAttribute other) { }
		/// <summary>
		/// Unless overridden, an attribute matches any attribute that is not null, whatever its
		/// type.
		/// </summary>
		public virtual bool SameData(IwAttribute attribute)
		{
			//unless overriden, any 2 attributes are the same data item
			return attribute != null;
		}

		/// <summary>
		/// Notification when an object splits
		/// </summary>
		/// <param name="objectToSplit"></param>
		/// <param name="newObject1"></param>
		/// <param name="newObject2"></param>
		internal virtual void Split(IwAObject objectToSplit, IwAObject newObject1, IwAObject newObject2)
		{
			//default behavior is to basically copied attribute to both split objects
			if (newObject1 != objectToSplit)
				Copy(objectToSplit, newObject1);
			// Each part is compared on its own, so when one part is the original object only the
			// other part gets a clone.
			if (newObject2 != objectToSplit)
				Copy(objectToSplit, newObject2);
		}

		/// <summary>
		/// Copy Notification
		/// </summary>
		internal virtual void Copy(IwAObject original, IwAObject copy)
		{
			// A null copy target is skipped rather than raising an error.
			if (copy == null)
				return;

			// A clone is added, not this instance, so the original and the copy never share one
			// attribute object.
			var attr = CloneUtils.CloneT(this);
			copy.AddAttribute(attr);
		}
		internal virtual void Merge(IwAObject part, IwAObject mergeResult)
		{
			// By default merging copies the part's attribute onto the result, so merging two parts
			// that both carry it leaves two clones on the result.
			Copy(part, mergeResult);
		}

		/// <summary>
		/// An object is about to be edited.  Do any work to make sure this is valid for Edit.
		/// </summary>
		/// <param name="editObject">The object to be edited</param>
		internal virtual void Edit(IwAObject editObject)
		{
			//no-op
		}

		internal virtual void OnAdd(IwAObject obj)
		{
			//no-op by default
		}
	}
	/// <summary>
	/// Attribute that holds one value of a value type under a tag; SameData needs the same tag
	/// check from the base and equal values.
	/// </summary>
	public abstract class IwTaggedDataAttribute<T> : IwTaggedAttribute where T : struct
    {
        protected T data;

		new public T Data
		{
			get { return data; }
			set { data = value; }
		}

		public IwTaggedDataAttribute(T data, string tag)
			: base(tag)
		{
            this.data = data;
        }

		public override bool SameData(IwAttribute attribute)
		{ 
			// Only the same closed generic type matches: an int attribute never equals a long
			// attribute, even with the same tag.
			if (!(attribute is IwTaggedDataAttribute<T> other))
				return false;
			
			if (base.SameData(attribute))
				return other.Data.Equals(data);
			else
				return false;
		}

		protected IwTaggedDataAttribute() { }
	}

    public abstract class IwTaggedDataListAttribute<T> : IwTaggedAttribute where T : struct
    {
		new public List<T> Data { get { return data; } }
        /// <summary>
        /// The list is owned here; constructors copy the values in, so the caller's list can change
        /// later without affecting this attribute.
        /// </summary>
        protected readonly List<T> data = new List<T>(); 

		public IwTaggedDataListAttribute(List<T> data, string tag)
			: base(tag)
		{
            // A null list passed in makes AddRange throw.
            this.data.AddRange(data);
        }

		public override bool SameData(IwAttribute attribute)
		{ 
			if (!(attribute is IwTaggedDataListAttribute<T> other))
				return false;

			if (base.SameData(attribute))
				return System.Linq.Enumerable.SequenceEqual(other.Data, data);
			else
				return false;
		}

		protected IwTaggedDataListAttribute() { }
	}

	/// <summary>
	/// Attribute that use to tag IwObjects and have a tag string.
	/// </summary>
	public class IwTaggedPointerAttribute : IwTaggedAttribute
	{
		IwObject _data;

		new public IwObject Data { get { return _data; } }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="data">Data to be referenced.</param>
		/// <param name="tag">Tag to be associated.</param>
		public IwTaggedPointerAttribute(IwObject data, string tag)
			: base(tag)
		{
			_data = data;
		}

		/// <summary>
		/// Test to see if these contain the same data.
		/// </summary>
		/// <param name="attribute">Attribute to test against.</param>
		/// <returns></returns>
		public override bool SameData(IwAttribute attribute)
		{ 
			if (!(attribute is IwTaggedPointerAttribute other))
				return false;

			if (base.SameData(attribute))
				return other.Data == _data;
			else
				return false;
		}

		protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null)
		{
			// The clone points to the same object; it is never copied.
			return new IwTaggedPointerAttribute(Data, Tag);
		}

		public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
		{
			base.WriteFields(writer, opts);
			// Written as a soft reference, so this attribute does not own the object it points to.
			writer.WriteReference(_data, ERefType.eSoft);
		}

		static Action<IwObject, IwObject> _setObj = (attr, obj) => ((IwTaggedPointerAttribute)attr)._data = obj;
		public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
		{
			base.ReadFields(reader, in opts);
			// The reference may be set later by the reader through _setObj, so _data can be null
			// just after ReadFields returns.
			reader.ReadReference(this, _setObj);
		}

		public override SerializationType ObjectType()
		{
			return SerializationType.eTaggedPointerAttribute;
		}

		public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
		{
			var taggedPtr = new IwTaggedPointerAttribute();
			return taggedPtr.Init(reader, in opts);
		}

		private IwTaggedPointerAttribute() { }
	}

	/// <summary>
	/// Attribute that used to tag IwObjects and have a tag string and Int Data
	/// </summary>
	public class IwTaggedIntAttribute : IwTaggedDataAttribute<int>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="data">Data to associate with object.</param>
		/// <param name="tag">Tag to associate with object.</param>
		public IwTaggedIntAttribute(int data, string tag)
			: base(data, tag)
		{
		}
		
		/// <summary>
		/// Find the the data associated with a tag from the attributes of the given object.
		/// </summary>
		public static int? FindValue(IwAObject user, string tag)
		{
			var attrData = IwTaggedAttribute.FindFirstAttribute<IwTaggedIntAttribute>(user, tag);
			// Null when no matching int attribute exists; this cannot be confused with a stored
			// zero.
			return attrData?.Data;
		}

		protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null)
		{
			return new IwTaggedIntAttribute(Data, Tag);
		}
		public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
		{
			base.WriteFields(writer, in opts);
			writer.Write(data);
		}
		public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
		{
			base.ReadFields(reader, in opts);
			data = reader.ReadInt32();
		}
		public override SerializationType ObjectType()
		{
			return SerializationType.eTaggedIntAttribute;
		}
		public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
		{
			var taggedData = new IwTaggedIntAttribute();
			return taggedData.Init(reader, in opts);
		}
		private IwTaggedIntAttribute() { }
	}

    /// <summary>
    /// Attribute that used to tag IwObjects and have a tag string and a list of Int Data
    /// </summary>
    public class IwTaggedIntListAttribute : IwTaggedDataListAttribute<int>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="data">Data to associate with object.</param>
        /// <param name="tag">Tag to associate with object.</param>
        public IwTaggedIntListAttribute(List<int> data, string tag) : base(data, tag) { }

        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null)
        {
            // The constructor copies the values, so the clone's list is separate from this one.
            return new IwTaggedIntListAttribute(Data, Tag);
        }
        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, in opts);
            // The count comes before the values; ReadFields reads them back in that order.
            writer.Write(data.Count);
            foreach(var val in data)
            {
                writer.Write(val);
            }
        }
        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, in opts);
            var size = reader.ReadInt32();
            // A negative count is rejected; a large positive count is not checked here and will
            // only fail when the stream runs out.
            if (size < 0)
                throw new IwInvalidDataException("Invalid list size");
            for (int i = 0; i < size; ++i)
            {
                // Appends to the current list, so values already present are kept.
                data.Add(reader.ReadInt32());
            }
        }

        public override SerializationType ObjectType()
        {
            return SerializationType.eTaggedIntListAttribute;
        }
        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            var taggedData = new IwTaggedIntListAttribute();
            return taggedData.Init(reader, in opts);
        }
        protected IwTaggedIntListAttribute() { }
    }
}
