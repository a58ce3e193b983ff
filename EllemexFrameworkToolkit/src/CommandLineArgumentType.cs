namespace Ellemex.Framework.Toolkit
{
	public enum CommandLineArgumentType
	{
		Flag,
		Property
	}
}
