// Stands in for UnityScript.Lang.dll (UnityScript's runtime): Array, Extensions, UnityRuntimeServices, UnityBuiltins.
using System.Collections;

namespace UnityScript.Lang
{
	// UnityScript's dynamic Array: a growable list of objects.
	public class Array
	{
		readonly ArrayList items = new ArrayList();
		public Array() { }
		public Array(int size) { for (int i = 0; i < size; i++) items.Add(null); }
		public int length { get { return items.Count; } }
		public object this[int index] { get { return items[index]; } set { items[index] = value; } }
		public void Add(object value) { items.Add(value); }
		public object Pop()
		{
			object last = items[items.Count - 1];
			items.RemoveAt(items.Count - 1);
			return last;
		}
	}

	public static class Extensions
	{
		public static int get_length(System.Array a) { return a.Length; }
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value) { return int.Parse(value); }
	}

	// UnityScript's compiled for-in loops: GetEnumerator walks any enumerable (a Transform gives its children);
	// Update writes a loop variable back into the collection, which only value-type lists need: nothing to do for these.
	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj) { return ((IEnumerable)obj).GetEnumerator(); }
		public static void Update(IEnumerator e, object newValue) { }
	}
}
