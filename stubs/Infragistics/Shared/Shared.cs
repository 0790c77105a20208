// Stand-in for the component library's shared layer (Infragistics.Shared): change notification between
// sub-objects, sub-object collections, enumerators, event managers, the selectable-item contract, strings,
// and the licensing and localized designer attributes as the project's code uses them.
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Infragistics.Shared
{
	/// <summary>Tells which property of which object changed, and the change that caused it.</summary>
	public class PropChangeInfo
	{
		public PropChangeInfo(object source, Enum propId, PropChangeInfo trigger)
		{
			Source = source; PropId = propId; Trigger = trigger;
		}

		public object Source { get; private set; }
		public Enum PropId { get; private set; }
		public PropChangeInfo Trigger { get; private set; }

		/// <summary>This change or the first one down its trigger chain that has the id, else null.</summary>
		public PropChangeInfo FindPropId(Enum propId)
		{
			for (PropChangeInfo p = this; p != null; p = p.Trigger)
				if (p.PropId != null && p.PropId.Equals(propId)) return p;
			return null;
		}

		/// <summary>This change or the first one down its trigger chain whose source is the object, else null;
		/// for null, the change at the end of the chain (the one that started it all).</summary>
		public PropChangeInfo FindTrigger(object source)
		{
			PropChangeInfo p = this;
			if (source == null)
			{
				while (p.Trigger != null) p = p.Trigger;
				return p;
			}
			for (; p != null; p = p.Trigger)
				if (p.Source == source) return p;
			return null;
		}
	}

	public delegate void PropChangeEventHandler(PropChangeInfo propChange);

	/// <summary>An object that tells its listeners of its changes and of those of the sub-objects it listens to.</summary>
	public abstract class SubObjectBase : IDisposable
	{
		/// <summary>The value of Tag.</summary>
		protected object tagValue;
		bool disposed;
		PropChangeEventHandler handler;

		public event PropChangeEventHandler SubObjectPropChanged;

		/// <summary>The handler to hook on a sub-object: its changes come to OnSubObjectPropChanged.</summary>
		protected PropChangeEventHandler SubObjectPropChangeHandler
		{
			get { return handler ?? (handler = new PropChangeEventHandler(OnSubObjectPropChanged)); }
		}

		/// <summary>By default a sub-object's change is passed on as a change of this object.</summary>
		protected virtual void OnSubObjectPropChanged(PropChangeInfo propChange)
		{
			NotifyPropChange(propChange.PropId, propChange);
		}

		public void NotifyPropChange(Enum propId) { NotifyPropChange(propId, null); }

		public virtual void NotifyPropChange(Enum propId, PropChangeInfo trigger)
		{
			PropChangeEventHandler h = SubObjectPropChanged;
			if (h != null) h(new PropChangeInfo(this, propId, trigger));
		}

		public object Tag
		{
			get { return tagValue; }
			set { tagValue = value; }
		}

		protected bool ShouldSerializeTag() { return tagValue != null && tagValue.GetType().IsSerializable; }
		public void ResetTag() { tagValue = null; }

		protected void SerializeTag(SerializationInfo info)
		{
			if (ShouldSerializeTag()) info.AddValue("Tag", tagValue);
		}

		protected void DeserializeTag(SerializationEntry entry)
		{
			if (entry.Name == "Tag") tagValue = entry.Value;
		}

		public bool Disposed { get { return disposed; } }

		public void Dispose()
		{
			if (disposed) return;
			disposed = true;
			OnDispose();
			SubObjectPropChanged = null;
		}

		protected virtual void OnDispose() { }
	}

	/// <summary>A collection of sub-objects, kept in a list, that tells of its changes as a sub-object does.</summary>
	public abstract class SubObjectsCollectionBase : SubObjectBase, ICollection
	{
		ArrayList list;

		protected virtual int InitialCapacity { get { return 10; } }
		public abstract bool IsReadOnly { get; }

		protected ArrayList List { get { return list ?? (list = new ArrayList(InitialCapacity)); } }

		public virtual int Count { get { return list == null ? 0 : list.Count; } }

		protected virtual object GetItem(int index) { return List[index]; }

		protected int InternalAdd(object item) { return List.Add(item); }
		protected void InternalInsert(int index, object item) { List.Insert(index, item); }
		protected void InternalRemove(object item) { List.Remove(item); }
		protected void InternalClear() { if (list != null) list.Clear(); }

		public bool Contains(object item) { return IndexOf(item) >= 0; }
		public virtual int IndexOf(object item) { return List.IndexOf(item); }

		protected virtual object[] CreateArray() { return new object[Count]; }

		/// <summary>The items, in an array of the collection's own item type.</summary>
		public virtual object[] All
		{
			get { object[] a = CreateArray(); CopyTo(a, 0); return a; }
			set { throw new NotSupportedException(); }
		}

		public virtual void CopyTo(Array array, int index) { List.CopyTo(array, index); }

		public bool IsSynchronized { get { return false; } }
		public object SyncRoot { get { return List; } }
		IEnumerator IEnumerable.GetEnumerator() { return List.GetEnumerator(); }

		public override string ToString() { return "(Collection) " + Count; }
	}

	/// <summary>Enumerates the items of a collection, through its All array.</summary>
	public abstract class DisposableObjectEnumeratorBase : IEnumerator
	{
		readonly IEnumerable items;
		IEnumerator inner;

		protected DisposableObjectEnumeratorBase(IEnumerable items)
		{
			this.items = items;
			Reset();
		}

		public object Current { get { return inner.Current; } }
		public bool MoveNext() { return inner.MoveNext(); }

		public void Reset()
		{
			SubObjectsCollectionBase c = items as SubObjectsCollectionBase;
			inner = c != null ? c.All.GetEnumerator() : items.GetEnumerator();
		}
	}

	/// <summary>Helpers for objects shared between the library's components.</summary>
	public class DisposableObject
	{
		/// <summary>A deep copy made by serializing the object and reading it back through the binder.</summary>
		public static object CloneSerializableObject(object source, SerializationBinder binder)
		{
			var f = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			f.Binder = binder;
			using (var s = new System.IO.MemoryStream())
			{
				f.Serialize(s, source);
				s.Position = 0;
				return f.Deserialize(s);
			}
		}

		/// <summary>True when the type's assembly is signed with the same public key as this library.</summary>
		public static bool HasSamePublicKey(Type type)
		{
			byte[] mine = typeof(DisposableObject).Assembly.GetName().GetPublicKey();
			byte[] theirs = type.Assembly.GetName().GetPublicKey();
			return mine != null && mine.Length > 0 && theirs != null && Convert.ToBase64String(mine) == Convert.ToBase64String(theirs);
		}
	}

	/// <summary>Which events are enabled, and which are being raised now (so that one does not re-enter itself).</summary>
	public abstract class EventManagerBase
	{
		readonly bool[] disabled;
		readonly int[] inProgress;
		bool allDisabled;

		protected EventManagerBase(int numberOfEvents)
		{
			disabled = new bool[numberOfEvents];
			inProgress = new int[numberOfEvents];
		}

		public bool AllEventsEnabled
		{
			get { return !allDisabled; }
			set { allDisabled = !value; }
		}

		public bool IsEnabled(int eventId) { return !allDisabled && !disabled[eventId]; }
		public void SetEnabled(int eventId, bool enabled) { disabled[eventId] = !enabled; }
		/// <summary>Whether all the events are enabled.</summary>
		public bool IsEnabled(int[] eventIds)
		{
			foreach (int id in eventIds) if (!IsEnabled(id)) return false;
			return true;
		}

		public void SetEnabled(int[] eventIds, bool enabled) { foreach (int id in eventIds) SetEnabled(id, enabled); }
		public bool InProgress(int eventId) { return inProgress[eventId] > 0; }
		public void IncrementInProgress(int eventId) { inProgress[eventId]++; }
		public void DecrementInProgress(int eventId) { if (inProgress[eventId] > 0) inProgress[eventId]--; }
	}

	/// <summary>An item a selection strategy can select, drag and tab to.</summary>
	public interface ISelectableItem
	{
		bool IsSelected { get; }
		bool IsSelectable { get; }
		bool IsDraggable { get; }
		bool IsTabStop { get; }
	}

	/// <summary>The library's strings. Three reach the user and have text; the others are message keys, returned as they are.</summary>
	public sealed class SR
	{
		SR() { }

		static readonly Hashtable texts = new Hashtable
		{
			{ "DefaultAppointmentSubject", "New Appointment" },
			{ "DeleteSelectedDay", "Delete the {0} selected appointment(s)?" },
			{ "LDR_UltraDayView_DeleteAppointmentsCaption", "Delete Appointments" },
		};

		public static string GetString(string name, params object[] args)
		{
			string s = (string)texts[name] ?? name;
			return args != null && args.Length > 0 ? string.Format(s, args) : s;
		}
	}

	/// <summary>Lets an application replace the library's strings; the project replaces none.</summary>
	public class ResourceCustomizer
	{
	}

	[AttributeUsage(AttributeTargets.All)]
	public class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		public LocalizedDescriptionAttribute(string key) : base(key) { }
	}

	[AttributeUsage(AttributeTargets.All)]
	public class LocalizedCategoryAttribute : CategoryAttribute
	{
		public LocalizedCategoryAttribute(string key) : base(key) { }
	}

	/// <summary>The designer's About box editor, named only by attributes.</summary>
	public class AboutDialogEditor : System.Drawing.Design.UITypeEditor
	{
	}

	/// <summary>A component that keeps the licence it was validated with.</summary>
	public interface IUltraLicensedComponent
	{
		UltraLicense License { get; }
	}

	/// <summary>A licence granted by a licence provider. No provider in this build grants one.</summary>
	public abstract class UltraLicense : License
	{
	}
}

namespace Infragistics.Shared.Serialization
{
	/// <summary>Reading and writing properties in a SerializationInfo.</summary>
	public class Utils
	{
		public static void SerializeProperty(SerializationInfo info, string name, object value)
		{
			info.AddValue(name, value);
		}

		/// <summary>The entry's value as the type, or the default when it can't be had.</summary>
		public static object DeserializeProperty(SerializationEntry entry, Type type, object defaultValue)
		{
			object v = entry.Value;
			if (v == null) return defaultValue;
			if (type.IsInstanceOfType(v)) return v;
			try
			{
				if (type.IsEnum) return v is string ? Enum.Parse(type, (string)v) : Enum.ToObject(type, v);
				return Convert.ChangeType(v, type, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (Exception) { return defaultValue; }
		}

		public static object DeserializeObjectProperty(SerializationEntry entry)
		{
			return entry.Value;
		}

		public static string GetAssemblyName(object obj)
		{
			return obj.GetType().Assembly.FullName;
		}
	}
}
