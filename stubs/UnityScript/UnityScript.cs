// Stands in for UnityScript.Lang.dll (UnityScript's runtime): its dynamic Array.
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
}
