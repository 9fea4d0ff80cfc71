namespace Mivolix.Imaging.IO
{
	/// <summary>
	/// Options of one format, read and written by key; GetKey(0..Count-1) lists the keys.
	/// </summary>
	public interface IFileEncoderSettings
	{
		object GetValue(string key);

		void SetValue(string key, object value);

		string GetKey(int index);

		int Count { get; }
	}
}
