namespace Mivolix.Imaging.IO
{
	/// <summary>
	/// Holds the option holder of one format.
	/// </summary>
	public interface IFileEncoderUI
	{
		IFileEncoderSettings Settings { get; set; }
	}
}
