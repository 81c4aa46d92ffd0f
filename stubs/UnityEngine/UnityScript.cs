// Stand-in for the UnityScript/Boo runtime: only the members the converted scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityScript.Lang {

	// UnityScript's growable untyped array.
	public class Array : IEnumerable {
		internal List<object> items = new List<object>();

		public Array() {
		}

		public void Add(object value) {
			items.Add(value);
		}

		// Setting a shorter length drops the tail; a longer one pads with null.
		public int length {
			get { return items.Count; }
			set {
				if (value < items.Count) items.RemoveRange(value, items.Count - value);
				while (items.Count < value) items.Add(null);
			}
		}

		public IEnumerator GetEnumerator() {
			return items.GetEnumerator();
		}
	}

	public static class UnityRuntimeServices {
		// A UnityScript foreach; over an Array the loop variable can be written back with Update.
		public static IEnumerator GetEnumerator(object obj) {
			Array a = obj as Array;
			if (a != null) return new ArrayEnumerator(a.items);
			IEnumerable e = obj as IEnumerable;
			if (e != null) return e.GetEnumerator();
			return new object[] { obj }.GetEnumerator();
		}

		public static void Update(IEnumerator enumerator, object value) {
			ArrayEnumerator e = enumerator as ArrayEnumerator;
			if (e != null) e.Set(value);
		}

		class ArrayEnumerator : IEnumerator {
			List<object> list;
			int index = -1;

			public ArrayEnumerator(List<object> list) {
				this.list = list;
			}

			public object Current { get { return list[index]; } }

			public bool MoveNext() {
				index++;
				return index < list.Count;
			}

			public void Reset() {
				index = -1;
			}

			public void Set(object value) {
				if (index >= 0 && index < list.Count) list[index] = value;
			}
		}
	}
}

namespace Boo.Lang.Runtime {

	public static class RuntimeServices {
		public static string op_Addition(string lhs, object rhs) {
			return lhs + Convert.ToString(rhs, CultureInfo.InvariantCulture);
		}

		public static float UnboxSingle(object value) {
			return Convert.ToSingle(value, CultureInfo.InvariantCulture);
		}
	}
}
