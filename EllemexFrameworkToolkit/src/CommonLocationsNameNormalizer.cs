namespace Ellemex.Framework.Toolkit
{
	internal static class CommonLocationsNameNormalizer
	{
		/// <summary>
		/// Normalizes the name into a valid identifier: every character that is no letter, digit or '_' is replaced by '_'.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <returns></returns>
		public static string Normalize(string source)
		{
			char[] sourceChars = source.ToCharArray();

			for (int i = 0; i < sourceChars.Length; ++i)
			{
				char currentChar = sourceChars[i];

				if ((currentChar >= 'a' && currentChar <= 'z') ||
					(currentChar >= 'A' && currentChar <= 'Z') ||
					(currentChar == '_') ||
					(currentChar >= '0' && currentChar <= '9'))
					continue;

				sourceChars[i] = '_';
			}

			// if the identifier starts with a digit use '_' instead
			if (sourceChars.Length != 0
				&& (sourceChars[0] >= '0' && sourceChars[0] <= '9'))
			{
				sourceChars[0] = '_';
			}

			return new string(sourceChars);
		}
	}
}
