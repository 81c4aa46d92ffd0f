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

	public static class Extensions {
		// The `length` extension property of built-in arrays.
		public static int get_length(System.Array a) {
			return a.Length;
		}
	}

	public static class UnityBuiltins {
		public static int parseInt(int value) {
			return value;
		}

		public static float parseFloat(float value) {
			return value;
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
		// Boo's ==: null-safe, numbers compared by value.
		public static bool EqualityOperator(object lhs, object rhs) {
			if (ReferenceEquals(lhs, rhs)) return true;
			if (lhs == null || rhs == null) return false;
			if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		// Arrays compare by content.
		public static bool op_Equality(System.Array lhs, System.Array rhs) {
			if (ReferenceEquals(lhs, rhs)) return true;
			if (lhs == null || rhs == null) return false;
			if (lhs.Length != rhs.Length) return false;
			for (int i = 0; i < lhs.Length; i++) {
				if (!EqualityOperator(lhs.GetValue(i), rhs.GetValue(i))) return false;
			}
			return true;
		}

		public static string op_Addition(string lhs, object rhs) {
			return lhs + Convert.ToString(rhs, CultureInfo.InvariantCulture);
		}

		public static float UnboxSingle(object value) {
			return Convert.ToSingle(value, CultureInfo.InvariantCulture);
		}

		static bool IsNumber(object o) {
			return o is int || o is float || o is double || o is long || o is short || o is byte || o is uint || o is ulong || o is ushort || o is sbyte || o is decimal;
		}
	}
}

namespace Boo.Lang {

	// Nothing here is used; the type only lets `using Boo.Lang;` compile.
	internal static class Placeholder {
	}
}
