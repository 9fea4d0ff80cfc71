namespace Mivolix.Imaging.IO
{
	/// <summary>
	/// A page that the capture program hands to a writer.
	/// </summary>
	public interface IImageFile
	{
	}
}
