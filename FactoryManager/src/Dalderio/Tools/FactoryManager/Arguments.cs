using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace Dalderio.Tools.FactoryManager
{
	class Arguments
	{
		// Variable to store the list of Parameters.
		private StringDictionary Parameters;

		// Constructor, that prepares the class to run
		public Arguments(string[] Args)
		{
			Parameters = new StringDictionary();
			// The pattern splits off a leading "-", "--" or "/" and then the first "=" or ":" of that
			// switch, so "/a:b" gives ["", "a", "b"] and a bare value such as "C:\x" gives one part.
			Regex Splitter = new Regex(@"^-{1,2}|^/|(?<=^(?:-{1,2}|/)[^=:]*)[=:]",RegexOptions.IgnoreCase | RegexOptions.Compiled);

			// The lazy group with optional quotes on both ends strips one quote from each end, so
			// "'x'" becomes x, and a lone opening quote is dropped as well.
			Regex Remover = new Regex(@"^['""]?(.*?)['""]?$",RegexOptions.IgnoreCase | RegexOptions.Compiled);

			string Parameter = null;
			string[] Parts;

			// Valid parameters forms:
			// {-,/,--}param{ ,=,:}((",')value(",'))
			// Examples: 
			// -param1 value1 --param2 /param3:"Test-:-work" 
			//   /param4=happy -param5 '--=nice=--'
			foreach(string p in Args)
			{
				// Look for new parameters (-,/ or --) and a
				// possible enclosed value (=,:)
				Parts = Splitter.Split(p,3);
				
				// With a split limit of 3 a value may still hold "=" or ":", as in
				// /param3:"Test-:-work".
				switch(Parts.Length){
					// Found a value (for the last parameter 
					// found (space separator))
					case 1:
						if (Parameter != null)
						{
							// The first occurrence of a key wins, and later duplicates are
							// ignored.
							if (!Parameters.ContainsKey(Parameter)) 
							{
								Parts[0] = 
									Remover.Replace(Parts[0], "$1");
								Parameters.Add(Parameter, Parts[0]);
							}
							Parameter=null;
						}
						// else Error: no parameter waiting for a value (skipped)
						break;

						// Found just a parameter
					case 2:
						// The last parameter is still waiting. 
						// With no value, set it to true.
						if (Parameter != null)
						{
							if (!Parameters.ContainsKey(Parameter)) 
								Parameters.Add(Parameter, "true");
						}
						// A switch with no value is held until the next token shows whether it
						// takes a separate value or is a flag.
						Parameter=Parts[1];
						break;

						// Parameter with enclosed value
					case 3:
						// The last parameter is still waiting. 
						// With no value, set it to true.
						if (Parameter != null)
						{
							if (!Parameters.ContainsKey(Parameter)) 
								Parameters.Add(Parameter, "true");
						}

						Parameter = Parts[1];

						// Remove possible enclosing characters (",')
						if (!Parameters.ContainsKey(Parameter))
						{
							Parts[2] = Remover.Replace(Parts[2], "$1");
							Parameters.Add(Parameter, Parts[2]);
						}

						Parameter=null;
						break;
				}
			}
			// In case a parameter is still waiting
			if(Parameter != null)
			{
				// A trailing switch with no value becomes "true".
				if (!Parameters.ContainsKey(Parameter)) 
					Parameters.Add(Parameter, "true");
			}
		}

		// Retrieve a parameter value if it exists 
		public string this [string Param]
		{
			get 
			{
				// StringDictionary keys are case-insensitive, and a missing key returns null.
				return(Parameters[Param]);
			}
		}
	}
}
