namespace Mivolix.Imaging.IO
{
	/// <summary>
	/// Gives a page writer, or its option holder, for a MIME type, and tells whether that format
	/// can be used on this machine.
	/// </summary>
	public interface IFileEncoderFactory2
	{
		IFileEncoder CreateEncoder(string mimeType);

		IFileEncoderUI CreateEncoderUI(string mimeType);

		bool ValidateEncoder(string mimeType, System.IntPtr parenWindowHandle);
	}
}
