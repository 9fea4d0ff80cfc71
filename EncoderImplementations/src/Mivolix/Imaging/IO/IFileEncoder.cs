namespace Mivolix.Imaging.IO
{
	/// <summary>
	/// A page writer: takes its options and registry base by key, then the pages.
	/// </summary>
	public interface IFileEncoder
	{
		void SetEncoderProperty(string key, object value);

		void AddFile(IImageFile imageFile);

		void Cancel();

		event System.ComponentModel.ProgressChangedEventHandler ProgressChanged;
	}
}
