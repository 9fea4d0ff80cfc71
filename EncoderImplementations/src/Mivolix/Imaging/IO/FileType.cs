namespace Mivolix.Imaging.IO
{
	/// <summary>
	/// The formats that FileEncoderFactory knows.
	/// </summary>
	public enum FileType
	{
		BMP,
		JPEG,
		TIFF,
		MultipageTIFF,
		PDF
	}
}
