// Stands in for the Boo runtime (Boo.Lang.dll) that UnityScript-compiled scripts call: Hash and RuntimeServices.
using System.Collections;

namespace Boo.Lang
{
	public class Hash : Hashtable { }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// UnityScript's "+" with a string operand: concatenation of the operands' text.
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
	}
}
