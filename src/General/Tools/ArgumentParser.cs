using System;
using System.Collections;
using System.Linq;

namespace torneTec.EIF.Tools
{
	public static class ArgumentParser
	{
		// Index of the first parameter set that the arguments match (as many as its types, each null or of its type), else -1
		public static int CheckArgumentSchema(IList args, Type[][] parameterSets)
		{
			// The length test comes first, so args[i] is never read past the end of args.
			return Array.FindIndex(parameterSets, set => set.Length == args.Count
				&& set.Select((type, i) => args[i] == null || type.IsInstanceOfType(args[i])).All(match => match));
		}
	}
}
