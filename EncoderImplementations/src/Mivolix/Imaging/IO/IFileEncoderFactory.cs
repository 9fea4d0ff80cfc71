namespace Mivolix.Imaging.IO
{
	/// <summary>
	/// Gives a page writer, or its option holder, for a FileType.
	/// </summary>
	public interface IFileEncoderFactory
	{
		IFileEncoder CreateEncoder(FileType type);

		IFileEncoderUI CreateEncoderUI(FileType type);
	}
}
