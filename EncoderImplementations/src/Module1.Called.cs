/*
 * The members of Module1 that the option holders and FileEncoderFactory2 call. The rest of the
 * start-up glue in Module1.cs belongs to another version and is kept out of the build.
 */
using System;
using System.Globalization;
using System.IO;

internal partial class Module1
{
	/// <summary>
	/// The user's language id (LANGID), taken from the current culture.
	/// </summary>
	internal static ushort GetUserDefaultLangID()
	{
		return (ushort)(CultureInfo.CurrentCulture.LCID & 0xffff);
	}

	/// <summary>
	/// Whether the Word conversion engine is installed.
	/// </summary>
	internal static bool HasDocXEngine(IntPtr parentWindow)
	{
		return HasEngine("DocX");
	}

	/// <summary>
	/// Whether the Excel conversion engine is installed.
	/// </summary>
	internal static bool HasXlsXEngine(IntPtr parentWindow)
	{
		return HasEngine("XlsX");
	}

	/// <summary>
	/// Whether the PowerPoint conversion engine is installed.
	/// </summary>
	internal static bool HasPptXEngine(IntPtr parentWindow)
	{
		return HasEngine("PptX");
	}

	private static bool HasEngine(string name)
	{
		string dir = Path.GetDirectoryName(typeof(Module1).Assembly.Location);
		return Directory.Exists(Path.Combine(dir, "ffmt", name));
	}
}
