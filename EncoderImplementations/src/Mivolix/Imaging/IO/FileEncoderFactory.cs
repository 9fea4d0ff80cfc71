/*
 * Maps a FileType to a new page writer, or to a new option holder for the same format. Every call
 * builds a fresh object, so no caller shares one. Both methods are virtual, so a derived factory
 * can add or replace formats.
 */
using EncoderImplementations;

namespace Mivolix.Imaging.IO
{
	public class FileEncoderFactory : IFileEncoderFactory
	{
		#region IFileEncoderFactory メンバ

		public virtual IFileEncoder CreateEncoder(FileType type)
		{
			switch (type)
			{
				case FileType.BMP:
					return new BMPEncoder();

				case FileType.JPEG:
					return new JpegEncoder();

				case FileType.MultipageTIFF:
					return new MulltiTIFFEncoder();

				case FileType.TIFF:
					return new TiffEncoder();

				case FileType.PDF:
					return new PDFEncoder();

				default:
					break;
			}

			// Any FileType not listed falls through to here, so callers must handle a null writer.
			return null;
		}

		public virtual IFileEncoderUI CreateEncoderUI(FileType type)
		{
			switch (type)
			{
				case FileType.BMP:
					// BMP has a writer but no option holder, so this returns null even though
					// CreateEncoder(FileType.BMP) succeeds.
					return null;

				case FileType.JPEG:
					return new JpegEncoderUI();

				case FileType.MultipageTIFF:
					return new MulltiTIFFEncoderUI();

				case FileType.TIFF:
					return new TiffEncoderUI();

				case FileType.PDF:
					return new PDFEncoderUI();

				default:
					break;
			}

			return null;
		}

		#endregion
	}
}
