using System;
using System.Globalization;

namespace Ellemex.Framework.Toolkit
{
	public interface IApplicationPolicy
	{
		event EventHandler Changed;

		string GetGeneration();

		string GetProductLine();

		string GetApplicationId();

		CultureInfo FindAvailableCulture(string cultureName);

		object GetUnderlyingObject(string name);
	}
}
