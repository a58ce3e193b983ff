namespace Ellemex.Framework.Toolkit
{
	public interface IColorTransformation
	{
		System.Drawing.Color Transform(System.Drawing.Color input);
	}
}
