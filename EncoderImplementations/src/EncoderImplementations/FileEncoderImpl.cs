/*
 * Defines the writers for each image format and the key/value option holders that configure them.
 * A holder exposes its options both as typed properties and through string keys.
 * GetKey(0..Count-1) lists the keys, GetValue reads by key, and SetValue writes by key after
 * unboxing to the field's type. Each writer inherits a page list and a registry base string from
 * FileEncoderImpl. Pages arrive through AddFile, while SetEncoderProperty takes the registry base
 * and the matching holder under "FormatSettings". Progress listeners attach through
 * ProgressChanged and are called by raise_ProgressChanged.
 */
using System;
using System.Collections.Generic;
using Mivolix.Imaging.IO;

namespace EncoderImplementations
{
	/// <summary>
	/// Option holder for the JPEG writer, with three options: ICC profile embedding, progressive
	/// mode and quality.
	/// </summary>
	class JpegEncoderSettings : Mivolix.Imaging.IO.IFileEncoderSettings
	{
		#region	Public Properties

		public bool HasEmbedICCProfile
		{
			// MarshalAs U1 makes the bool cross to unmanaged callers as a single byte instead of
			// the default four-byte Win32 BOOL. The same pairing is repeated on every bool
			// property in these holders.
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return hasEmbedICCProfile;
			}
			[param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				hasEmbedICCProfile = value;
			}
		}

		public bool IsProgressive
		{
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return isProgressive;
			}
			[param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				isProgressive = value;
			}
		}

		/// <summary>
		/// Neither this setter nor SetValue checks the range, so any int is stored as given.
		/// </summary>
		public int Quality
		{
			get
			{
				return quality;
			}
			set
			{
				this.quality = value;
			}
		}

		#endregion	Public Properties
		#region Constructor

		/// <summary>
		/// Only quality gets a start value, 84; both bool options start false.
		/// </summary>
		public JpegEncoderSettings()
		{
			// Default value
			quality = 84;
		}

		#endregion Constructor

		#region Const Definition

		/// <summary>
		/// These strings are what GetKey returns and what GetValue and SetValue compare against
		/// with exact, case-sensitive equality, so renaming one changes what callers must pass.
		/// </summary>
		public const String HasEmbedICCProfileKey  = "HasEmbedICCProfile";
		public const String IsProgressiveKey		= "IsProgressive";
		public const String QualityKey				= "Quality";

		#endregion

		#region IFileEncoderSettings Members

		/// <summary>
		/// Tests the key against each constant in turn. The bool and int fields come back boxed,
		/// and any other key, null included, gives null.
		/// </summary>
		public virtual object GetValue(string key)
		{
			if (JpegEncoderSettings.HasEmbedICCProfileKey == key)
			{
				return hasEmbedICCProfile;
			}
			else if (JpegEncoderSettings.IsProgressiveKey == key)
			{
				return isProgressive;
			}
			else if (JpegEncoderSettings.QualityKey == key)
			{
				return quality;
			}

			return null;
		}

		/// <summary>
		/// Unknown keys change nothing. The value must be boxed as exactly the field's type: a
		/// boxed long or a string throws InvalidCastException, and null throws
		/// NullReferenceException, leaving the field as it was.
		/// </summary>
		public virtual void SetValue(string key, object value)
		{
			if (JpegEncoderSettings.HasEmbedICCProfileKey == key)
			{
				hasEmbedICCProfile = (bool)value;
			}
			else if (JpegEncoderSettings.IsProgressiveKey == key)
			{
				isProgressive = (bool)value;
			}
			else if (JpegEncoderSettings.QualityKey == key)
			{
				quality = (int)value;
			}
		}

		/// <summary>
		/// Indexes 0 to 2 give the three keys for a loop bounded by Count; any other index,
		/// negative included, gives null.
		/// </summary>
		public virtual String GetKey(int index)
		{
			switch (index)
			{
				case 0:	return JpegEncoderSettings.HasEmbedICCProfileKey;
				case 1:	return JpegEncoderSettings.IsProgressiveKey;
				case 2:	return JpegEncoderSettings.QualityKey;
				default:	return null;
			}
		}

		/// <summary>
		/// Must match the number of cases in GetKey, so adding an option means updating both.
		/// </summary>
		public virtual int Count
		{
			get
			{
				return 3;
			}
		}

		#endregion

		#region private Member

		private bool	hasEmbedICCProfile;
		private	bool	isProgressive;
		private int	quality;

		#endregion
	}

	/// <summary>
	/// Option holder for the PDF writer, with nineteen options covering rotation, page grouping,
	/// PDF/A, edit and print permissions, searchable text, paper, margins, compression, language
	/// and two passwords. Margins and paper dimensions are kept as strings and are not parsed here.
	/// </summary>
	class PDFEncoderSettings : IFileEncoderSettings
	{
		#region	Public Properties

		public bool AutoRotate
		{
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return autoRotate;
			}
			[param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				autoRotate = value;
			}
		}

		public bool CreateAll
		{
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return createAll;
			}
			[param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				createAll = value;
			}
		}

		public int MaxPageNumber
		{
			get
			{
				return maxPageNumber;
			}
			set
			{
				maxPageNumber = value;
			}
		}

		public bool IsPdfA
		{
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return isPdfA;
			}
			[param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				isPdfA = value;
			}
		}

		public bool IsDenyEdit
		{
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return isDenyEdit;
			}
			[param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				isDenyEdit = value;
			}
		}

		public bool IsDenyPrint
		{
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return isDenyPrint;
			}
			[param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				isDenyPrint = value;
			}
		}

		public bool HasSearchText
		{
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return hasSearchText;
			}
			[param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				hasSearchText = value;
			}
		}

		public int PaperOrientation
		{
			get
			{
				return paperOrientation;
			}
			set
			{
				paperOrientation = value;
			}
		}

		public int MarginUnit
		{
			get
			{
				return marginUnit;
			}
			set
			{
				marginUnit = value;
			}
		}

		public int CompressionLevel
		{
			get
			{
				return compressionLevel;
			}
			set
			{
				compressionLevel = value;
			}
		}

		/// <summary>
		/// The property name differs from its field, paperSizeIndex, but this property and the
		/// PaperSizeID key both reach that same field.
		/// </summary>
		public int PaperSizeID
		{
			get
			{
				return paperSizeIndex;
			}
			set
			{
				paperSizeIndex = value;
			}
		}

		public string CompressionName
		{
			get
			{
				return compressionName;
			}
			set
			{
				compressionName = value;
			}
		}

		public string LanguageName
		{
			get
			{
				return languageName;
			}
			set
			{
				languageName = value;
			}
		}

		public string MarginH
		{
			get
			{
				return marginH;
			}
			set
			{
				marginH = value;
			}
		}

		public string MarginV
		{
			get
			{
				return marginV;
			}
			set
			{
				marginV = value;
			}
		}

		public string PaperWidth
		{
			get
			{
				return paperWidth;
			}
			set
			{
				paperWidth = value;
			}
		}

		public string PaperHeight
		{
			get
			{
				return paperHeight;
			}
			set
			{
				paperHeight = value;
			}
		}

		public string OpenEncryptPassword
		{
			get
			{
				return openPassword;
			}
			set
			{
				openPassword = value;
			}
		}

		public string PrivilegesEncryptPassword
		{
			get
			{
				return privatePassword;
			}
			set
			{
				privatePassword = value;
			}
		}

		#endregion	Public Properties
		#region Constructor

		/// <summary>
		/// Starts with paper size 9, compression level 1, a maximum of one page and CreateAll on.
		/// Every string starts empty rather than null, so readers need no null check until SetValue
		/// stores a null.
		/// </summary>
		public PDFEncoderSettings()
		{
			paperSizeIndex = 9;
			compressionLevel = 1;
			maxPageNumber = 1;
			createAll = true;

			compressionName = string.Empty;
			languageName = string.Empty;
			marginH = string.Empty;
			marginV = string.Empty;
			paperWidth = string.Empty;
			paperHeight = string.Empty;
			openPassword = string.Empty;
			privatePassword = string.Empty;
		}

		#endregion Constructor

		#region Const Definition

		/// <summary>
		/// Each key equals its property name; GetKey hands these out and the lookups compare
		/// against them exactly.
		/// </summary>
		public const string AutoRotateKey	= "AutoRotate";
		public const string CreateAllKey	= "CreateAll";
		public const string MaxPageNumberKey	= "MaxPageNumber";
		public const string IsPdfAKey			= "IsPdfA";
		public const string IsDenyEditKey		= "IsDenyEdit";
		public const string IsDenyPrintKey		= "IsDenyPrint";
		public const string HasSearchTextKey	= "HasSearchText";
		public const string PaperOrientationKey	= "PaperOrientation";
		public const string MarginUnitKey		= "MarginUnit";
		public const string CompressionLevelKey	= "CompressionLevel";
		public const string PaperSizeIDKey		= "PaperSizeID";
		public const string CompressionNameKey	= "CompressionName";
		public const string LanguageNameKey	= "LanguageName";
		public const string MarginHKey			= "MarginH";
		public const string MarginVKey			= "MarginV";
		public const string PaperWidthKey		= "PaperWidth";
		public const string PaperHeightKey		= "PaperHeight";
		public const string OpenEncryptPasswordKey		= "OpenEncryptPassword";
		public const string PrivilegesEncryptPasswordKey		= "PrivilegesEncryptPassword";

		#endregion

		#region IFileEncoderSettings Members

		/// <summary>
		/// Each branch unboxes to its field's type. String keys accept null and store it, while
		/// bool and int keys throw on null or on a value of another type. Unknown keys change
		/// nothing.
		/// </summary>
		public virtual void SetValue(string key, object value)
		{
			if (PDFEncoderSettings.AutoRotateKey == key)
			{
				this.autoRotate = (bool)value;
			}
			else if (PDFEncoderSettings.CreateAllKey == key)
			{
				this.createAll = (bool)value;
			}
			else if (PDFEncoderSettings.MaxPageNumberKey == key)
			{
				this.maxPageNumber = (int)value;
			}
			else if (PDFEncoderSettings.IsPdfAKey == key)
			{
				this.isPdfA = (bool)value;
			}
			else if (PDFEncoderSettings.IsDenyEditKey == key)
			{
				this.isDenyEdit = (bool)value;
			}
			else if (PDFEncoderSettings.IsDenyPrintKey == key)
			{
				this.isDenyPrint = (bool)value;
			}
			else if (PDFEncoderSettings.HasSearchTextKey == key)
			{
				this.hasSearchText = (bool)value;
			}
			else if (PDFEncoderSettings.PaperOrientationKey == key)
			{
				this.paperOrientation = (int)value;
			}
			else if (PDFEncoderSettings.MarginUnitKey == key)
			{
				this.marginUnit = (int)value;
			}
			else if (PDFEncoderSettings.CompressionLevelKey == key)
			{
				this.compressionLevel = (int)value;
			}
			else if (PDFEncoderSettings.PaperSizeIDKey == key)
			{
				this.paperSizeIndex = (int)value;
			}
			else if (PDFEncoderSettings.CompressionNameKey == key)
			{
				this.compressionName = (string)value;
			}
			else if (PDFEncoderSettings.LanguageNameKey == key)
			{
				this.languageName = (string)value;
			}
			else if (PDFEncoderSettings.MarginHKey == key)
			{
				this.marginH = (string)value;
			}
			else if (PDFEncoderSettings.MarginVKey == key)
			{
				this.marginV = (string)value;
			}
			else if (PDFEncoderSettings.PaperWidthKey == key)
			{
				this.paperWidth = (string)value;
			}
			else if (PDFEncoderSettings.PaperHeightKey == key)
			{
				this.paperHeight = (string)value;
			}
			else if (PDFEncoderSettings.OpenEncryptPasswordKey == key)
			{
				this.openPassword = (string)value;
			}
			else if (PDFEncoderSettings.PrivilegesEncryptPasswordKey == key)
			{
				this.privatePassword = (string)value;
			}
		}

		/// <summary>
		/// Returns bool and int fields boxed, string fields as their reference, and null for an
		/// unknown key. Once a string option has been set to null, a null result no longer tells
		/// the two cases apart.
		/// </summary>
		public virtual object GetValue(string key)
		{
			if (PDFEncoderSettings.AutoRotateKey == key)
			{
				return this.autoRotate;
			}
			else if (PDFEncoderSettings.CreateAllKey == key)
			{
				return this.createAll;
			}
			else if (PDFEncoderSettings.MaxPageNumberKey == key)
			{
				return this.maxPageNumber;
			}
			else if (PDFEncoderSettings.IsPdfAKey == key)
			{
				return this.isPdfA;
			}
			else if (PDFEncoderSettings.IsDenyEditKey == key)
			{
				return this.isDenyEdit;
			}
			else if (PDFEncoderSettings.IsDenyPrintKey == key)
			{
				return this.isDenyPrint;
			}
			else if (PDFEncoderSettings.HasSearchTextKey == key)
			{
				return this.hasSearchText;
			}
			else if (PDFEncoderSettings.PaperOrientationKey == key)
			{
				return this.paperOrientation;
			}
			else if (PDFEncoderSettings.MarginUnitKey == key)
			{
				return this.marginUnit;
			}
			else if (PDFEncoderSettings.CompressionLevelKey == key)
			{
				return this.compressionLevel;
			}
			else if (PDFEncoderSettings.PaperSizeIDKey == key)
			{
				return this.paperSizeIndex;
			}
			else if (PDFEncoderSettings.CompressionNameKey == key)
			{
				return this.compressionName;
			}
			else if (PDFEncoderSettings.LanguageNameKey == key)
			{
				return this.languageName;
			}
			else if (PDFEncoderSettings.MarginHKey == key)
			{
				return this.marginH;
			}
			else if (PDFEncoderSettings.MarginVKey == key)
			{
				return this.marginV;
			}
			else if (PDFEncoderSettings.PaperWidthKey == key)
			{
				return this.paperWidth;
			}
			else if (PDFEncoderSettings.PaperHeightKey == key)
			{
				return this.paperHeight;
			}
			else if (PDFEncoderSettings.OpenEncryptPasswordKey == key)
			{
				return this.openPassword;
			}
			else if (PDFEncoderSettings.PrivilegesEncryptPasswordKey == key)
			{
				return this.privatePassword;
			}

			return null;
		}

		/// <summary>
		/// Enumeration order differs from declaration order. MaxPageNumber is the third property
		/// but sits last at index 18, so code walking the indexes sees it after the passwords.
		/// </summary>
		public virtual string GetKey(int index)
		{
			switch (index)
			{
				case 0:		return PDFEncoderSettings.AutoRotateKey;
				case 1:		return PDFEncoderSettings.CreateAllKey;
				case 2:		return PDFEncoderSettings.IsPdfAKey;
				case 3:		return PDFEncoderSettings.IsDenyEditKey;
				case 4:		return PDFEncoderSettings.IsDenyPrintKey;
				case 5:		return PDFEncoderSettings.HasSearchTextKey;
				case 6:		return PDFEncoderSettings.PaperOrientationKey;
				case 7:		return PDFEncoderSettings.MarginUnitKey;
				case 8:		return PDFEncoderSettings.CompressionLevelKey;
				case 9:		return PDFEncoderSettings.PaperSizeIDKey;
				case 10:		return PDFEncoderSettings.CompressionNameKey;
				case 11:		return PDFEncoderSettings.LanguageNameKey;
				case 12:		return PDFEncoderSettings.MarginHKey;
				case 13:		return PDFEncoderSettings.MarginVKey;
				case 14:		return PDFEncoderSettings.PaperWidthKey;
				case 15:		return PDFEncoderSettings.PaperHeightKey;
				case 16:		return PDFEncoderSettings.OpenEncryptPasswordKey;
				case 17:		return PDFEncoderSettings.PrivilegesEncryptPasswordKey;
				case 18:		return PDFEncoderSettings.MaxPageNumberKey;
				default:	return null;
			}
		}

		/// <summary>
		/// Must equal the highest GetKey index plus one: 18 + 1 = 19.
		/// </summary>
		public virtual int Count
		{
			get
			{
				return 19;
			}
		}

		#endregion

		#region private Member

		private bool	autoRotate;
		private bool	createAll;
		private int		maxPageNumber;
		private bool	isPdfA;
		private bool	isDenyEdit;
		private bool	isDenyPrint;
		private bool	hasSearchText;
		private int		paperOrientation;
		private int		marginUnit;
		private int		compressionLevel;
		private int		paperSizeIndex;
		private string	compressionName;
		private string	languageName;
		private string	marginH;
		private string	marginV;
		private string	paperWidth;
		private string	paperHeight;
		private string	openPassword;
		private string	privatePassword;

		#endregion
	}

	/// <summary>
	/// Option holder shared by the single-page and multi-page TIFF writers. It keeps ICC embedding,
	/// separate compression codes for black-and-white and colour pages, the byte order and a
	/// quality value.
	/// </summary>
	class TIFFEncoderSettings : Mivolix.Imaging.IO.IFileEncoderSettings
	{
		#region Constructor

		/// <summary>
		/// Both compression codes start at 1, and quality starts at 84, the same as the JPEG
		/// default.
		/// </summary>
		public TIFFEncoderSettings()
		{
			// Default value
			quality = 84;
			bwCompression = 1;
			colorCompression = 1;
			// 0x4949 is the two ASCII 'I' bytes that TIFF uses as its byte-order mark, and 0x4D4D
			// is the other order. SetValue stores any int unchecked.
			byteOrder = 0x4949; // Little Endian
		}

		#endregion Constructor
		#region	Public Properties

		public bool HasEmbedICCProfile
		{
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get {
				return hasEmbedICCProfile;
			}
			[param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			set {
				hasEmbedICCProfile = value;
			}
		}

		public int BWCompression
		{
			get	{
				return bwCompression;
			}
			set	{
				bwCompression = value;
			}
		}

		public int ColorCompression
		{
			get	{
				return colorCompression;
			}
			set	{
				colorCompression = value;
			}
		}
		public int ByteOrder
		{
			get	{
				return byteOrder;
			}
			set {
				byteOrder = value;
			}
		}

		public int Quality
		{
			get {
				return quality;
			}
			set	{
				quality = value;
			}
		}

		#endregion	Public Properties

		#region Const Definition

		public const String HasEmbedICCProfileKey	= "HasEmbedICCProfile";
		public const String BWCompressionKey		= "BWCompression";
		public const String ColorCompressionKey	= "ColorCompression";
		public const String QualityKey				= "Quality";
		public const String ByteOrderKey			= "ByteOrder";

		#endregion

		#region IFileEncoderSettings Members

		/// <summary>
		/// Follows the same rule as the other holders: unknown keys are ignored, and a value not
		/// boxed as exactly bool or int throws.
		/// </summary>
		public virtual void SetValue(string key, object value)
		{
			if( TIFFEncoderSettings.HasEmbedICCProfileKey==key)
			{
				hasEmbedICCProfile = (bool)value;
			}else if( TIFFEncoderSettings.BWCompressionKey==key)
			{
				bwCompression = (int)value;
			}else if( TIFFEncoderSettings.ColorCompressionKey==key)
			{
				colorCompression = (int)value;
			}else if( TIFFEncoderSettings.ByteOrderKey==key)
			{
				byteOrder = (int)value;
			}else if( TIFFEncoderSettings.QualityKey==key)
			{
				quality = (int)value;
			}
		}

		public virtual  object GetValue(string key)
		{
			if( TIFFEncoderSettings.HasEmbedICCProfileKey==key)
			{
				return hasEmbedICCProfile;
			}else if( TIFFEncoderSettings.BWCompressionKey==key)
			{
				return bwCompression;
			}else if( TIFFEncoderSettings.ColorCompressionKey==key)
			{
				return colorCompression;
			}else if( TIFFEncoderSettings.ByteOrderKey==key)
			{
				return byteOrder;
			}else if( TIFFEncoderSettings.QualityKey==key)
			{
				return quality;
			}

			return null;
		}

		/// <summary>
		/// The order here is ICC, BW compression, colour compression, byte order, quality. That is
		/// not the constant declaration order, where Quality comes before ByteOrder.
		/// </summary>
		public virtual  String GetKey(int index)
		{
			switch( index)
			{
				case 0:	return TIFFEncoderSettings.HasEmbedICCProfileKey;
				case 1:	return TIFFEncoderSettings.BWCompressionKey;
				case 2:	return TIFFEncoderSettings.ColorCompressionKey;
				case 3:	return TIFFEncoderSettings.ByteOrderKey;
				case 4:	return TIFFEncoderSettings.QualityKey;
				default:		return null;
			}
		}

		/// <summary>
		/// Must match the five cases in GetKey.
		/// </summary>
		public virtual  int Count
		{
			get	{
				return 5;
			}
		}

		#endregion

		#region private Member

		private bool	hasEmbedICCProfile;
		private	int		bwCompression;
		private	int		colorCompression;
		private int	byteOrder;
		private int	quality;

		#endregion
	}

	/// <summary>
	/// Common base of every writer. It owns the list of pages passed to AddFile and the registry
	/// base string that each writer's SetEncoderProperty fills. The constructor is protected, so
	/// only derived writers create it.
	/// </summary>
	class FileEncoderImpl
	{
		#region Members

		protected FileEncoderImpl()
		{
			this.files = new List<IImageFile>();
			// Stays null until SetEncoderProperty receives "RegistryBase" or SetRegistryBase is
			// called.
			this.m_registryBase = null;
		}

		protected string m_registryBase;

		/// <summary>
		/// Keeps pages in the order AddFile receives them, with duplicates and null entries stored
		/// as given.
		/// </summary>
		private List<IImageFile> files;

		#endregion

		#region Implementation Member

		/// <summary>
		/// 画像の色種別を取得する。
		/// </summary>
		protected int GetPixelType(System.Drawing.Imaging.PixelFormat format) 
		{
			// Maps the three handled formats to 0 (1-bit), 1 (8-bit indexed) and 2 (24-bit RGB).
			// Every other format, for example Format32bppArgb, also falls to 0, so a 0 alone does
			// not prove the page is 1-bit; pair the result with GetBitDepth.
			switch (format) 
			{
				case System.Drawing.Imaging.PixelFormat.Format24bppRgb:
					return 2;

				case System.Drawing.Imaging.PixelFormat.Format1bppIndexed:
					return 0;

				default :
					return (System.Drawing.Imaging.PixelFormat.Format8bppIndexed == format) ? 1 : 0;
			}
		}




		/// <summary>
		/// 画像セルのビット数を取得する。
		/// </summary>
		protected int GetBitDepth(System.Drawing.Imaging.PixelFormat format) 
		{
			// Returns bits per pixel for the same three formats. For Format32bppArgb, the switch
			// misses both cases and the default's test fails, giving 0, which lets callers tell an
			// unhandled format from 1-bit.
			switch (format) 
			{
				case System.Drawing.Imaging.PixelFormat.Format24bppRgb:
					return 24;

				case System.Drawing.Imaging.PixelFormat.Format1bppIndexed:
					return 1;

				default :
					return (format == System.Drawing.Imaging.PixelFormat.Format8bppIndexed) ? 8 : 0;
			}
		}



		/// <summary>
		/// RegistrtyBaseの設定
		/// </summary>
		/// <param name="baseKey"></param>
		protected void SetRegistryBase(String baseKey)
		{
			// Writes the same field that the writers' SetEncoderProperty assigns directly, so
			// whichever path runs last wins.
			this.m_registryBase = baseKey;
		}

		public virtual void AddFile(Mivolix.Imaging.IO.IImageFile imageFile)
		{
			// Appends without checks. The list is private, so derived writers reach it only
			// through this method.
			this.files.Add(imageFile);
		}

		#endregion
	}

	/// <summary>
	/// Writer for JPEG pages, configured with a JpegEncoderSettings holder.
	/// </summary>
	class JpegEncoder : FileEncoderImpl, Mivolix.Imaging.IO.IFileEncoder
	{
		#region implements

		public JpegEncoder()
		{
			// The holder stays null until SetEncoderProperty receives "FormatSettings".
			this.formatSettings = null;
		}

		#endregion

		#region IFileEncoder Members

		/// <summary>
		/// Recognises two keys by exact, case-sensitive comparison and ignores any other.
		/// "RegistryBase" needs a string or null. "FormatSettings" needs a JpegEncoderSettings or
		/// null, so passing the TIFF or PDF holder throws InvalidCastException.
		/// </summary>
		public virtual void SetEncoderProperty(String key, object value)
		{
			if(key == "RegistryBase")
			{
				this.m_registryBase = (String)value;
			} 
			else if(key == "FormatSettings")
			{
				this.formatSettings = (JpegEncoderSettings) value;
			}
		}

		public override void AddFile(Mivolix.Imaging.IO.IImageFile imageFile)
		{
			// Adds nothing of its own; the page goes straight into the shared list.
			base.AddFile(imageFile);
		}

		public virtual void Cancel()
		{
		}

		#endregion

		private JpegEncoderSettings formatSettings;

		/// <summary>
		/// Backing delegate for ProgressChanged, null while no one is subscribed.
		/// </summary>
		System.ComponentModel.ProgressChangedEventHandler m_ProgressChanged;

		public virtual event System.ComponentModel.ProgressChangedEventHandler ProgressChanged
		{
			add
			{
				// Delegate combining keeps every subscription, so adding the same handler twice
				// makes it run twice per report. Removing a handler that is not present changes
				// nothing.
				m_ProgressChanged += value;
			}
			remove
			{
				m_ProgressChanged -= value;
			}
		}

		#region イベント通知
		/// <summary>
		/// イベントを発生させる。
		/// </summary>
		/// <param name="sender">このイベントを送信するクラス</param>
		/// <param name="e">イベントの内容</param>
		[System.Runtime.CompilerServices.SpecialName]
		public virtual void raise_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			// Calls the subscribed handlers in the order they were added, passing sender and e
			// through unchanged.
			if (m_ProgressChanged != null)
			{
				m_ProgressChanged(sender, e);
			}
		}
		#endregion
	}

	/// <summary>
	/// Single-page TIFF writer. It takes the same TIFFEncoderSettings holder as the multi-page
	/// writer.
	/// </summary>
	class TiffEncoder : FileEncoderImpl, Mivolix.Imaging.IO.IFileEncoder
	{
		private TIFFEncoderSettings formatSettings;

		#region implements

		public TiffEncoder()
		{
			this.formatSettings = null;
		}

		#endregion

		#region IFileEncoder Members

		public override void	AddFile(IImageFile imageFile)
		{
			base.AddFile(imageFile);
		}

		public virtual void	Cancel()
		{
		}

		// プロパティの設定
		public virtual void SetEncoderProperty(String key, object value)
		{
			// Uses the same two keys as the JPEG writer, but here "FormatSettings" must be a
			// TIFFEncoderSettings or null.
			if(key == "RegistryBase")
			{
				this.m_registryBase = (String)value;
			} 
			else if(key == "FormatSettings")
			{
				this.formatSettings = (TIFFEncoderSettings) value;
			}
		}

		#region Events

		System.ComponentModel.ProgressChangedEventHandler m_ProgressChanged;

		public virtual event System.ComponentModel.ProgressChangedEventHandler ProgressChanged
		{
			add
			{
				// Same combining rules as the JPEG writer: a repeated handler runs once per time
				// it was added.
				m_ProgressChanged += value;
			}
			remove
			{
				m_ProgressChanged -= value;
			}
		}

		#region イベント通知
		/// <summary>
		/// イベントを発生させる。
		/// </summary>
		/// <param name="sender">このイベントを送信するクラス</param>
		/// <param name="e">イベントの内容</param>
		[System.Runtime.CompilerServices.SpecialName]
		public virtual void raise_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			// Calls the handlers in the order added, passing sender and e through unchanged.
			if (m_ProgressChanged != null)
			{
				m_ProgressChanged(sender, e);
			}
		}
		#endregion

		#endregion

		#endregion
	}

	/// <summary>
	/// PDF writer configured with a PDFEncoderSettings holder; pages and the registry base go into
	/// the shared base class.
	/// </summary>
	class PDFEncoder : FileEncoderImpl, Mivolix.Imaging.IO.IFileEncoder
	{
		private PDFEncoderSettings formatSettings;
		private bool m_useNuanceEngine;

		#region implements

		public PDFEncoder()
		{
			this.formatSettings = null;
		}

		public PDFEncoder([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool useNuanceEngine)
		{
			this.formatSettings = null;
			this.m_useNuanceEngine = useNuanceEngine;
		}

		#endregion

		#region IFileEncoder Members

		public override void	AddFile(IImageFile imageFile)
		{
			base.AddFile(imageFile);
		}

		public virtual void	Cancel()
		{
		}

		// プロパティの設定
		public virtual void SetEncoderProperty(String key, object value)
		{
			if(key == "RegistryBase")
			{
				this.m_registryBase = (String)value;
			} 
			else if(key == "FormatSettings")
			{
				// A holder of any other type throws InvalidCastException, while null is accepted
				// and clears the holder.
				this.formatSettings = (PDFEncoderSettings) value;
			}
		}

		#region Events

		System.ComponentModel.ProgressChangedEventHandler m_ProgressChanged;

		public virtual event System.ComponentModel.ProgressChangedEventHandler ProgressChanged
		{
			add
			{
				m_ProgressChanged += value;
			}
			remove
			{
				m_ProgressChanged -= value;
			}
		}

		#region イベント通知
		/// <summary>
		/// イベントを発生させる。
		/// </summary>
		/// <param name="sender">このイベントを送信するクラス</param>
		/// <param name="e">イベントの内容</param>
		[System.Runtime.CompilerServices.SpecialName]
		public virtual void raise_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			if (m_ProgressChanged != null)
			{
				m_ProgressChanged(sender, e);
			}
		}
		#endregion
		#endregion

		#endregion
	}

	/// <summary>
	/// Multi-page TIFF writer whose members match TiffEncoder, including the settings type it
	/// accepts.
	/// </summary>
	class MulltiTIFFEncoder : FileEncoderImpl, IFileEncoder
	{
		private TIFFEncoderSettings formatSettings;

		#region implements

		public MulltiTIFFEncoder()
		{
			this.formatSettings = null;
		}

		#endregion

		#region IFileEncoder Members

		public override void	AddFile(IImageFile imageFile)
		{
			base.AddFile(imageFile);
		}

		public virtual void SetEncoderProperty(String key, object value)
		{
			if(key == "RegistryBase")
			{
				this.m_registryBase = (String)value;
			} 
			else if(key == "FormatSettings")
			{
				// Accepts the same TIFFEncoderSettings type as TiffEncoder, so one holder instance
				// can configure either TIFF writer.
				this.formatSettings = (TIFFEncoderSettings) value;
			}
		}


		public virtual void	Cancel()
		{
		}

		#region Events


		System.ComponentModel.ProgressChangedEventHandler m_ProgressChanged;

		public virtual event System.ComponentModel.ProgressChangedEventHandler ProgressChanged
		{
			add
			{
				m_ProgressChanged += value;
			}
			remove
			{
				m_ProgressChanged -= value;
			}
		}

		#region イベント通知
		/// <summary>
		/// イベントを発生させる。
		/// </summary>
		/// <param name="sender">このイベントを送信するクラス</param>
		/// <param name="e">イベントの内容</param>
		[System.Runtime.CompilerServices.SpecialName]
		public virtual void raise_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			if (m_ProgressChanged != null)
			{
				m_ProgressChanged(sender, e);
			}
		}

		#endregion


		#endregion

		#endregion
	}

	/// <summary>
	/// Bitmap writer with no format options, in line with the null option holder that the factory
	/// gives for BMP.
	/// </summary>
	class BMPEncoder : FileEncoderImpl, IFileEncoder
	{
		#region IFileEncoder Members

		public virtual void SetEncoderProperty(String key, object value)
		{
			// Only the registry base is recognised; a "FormatSettings" value is ignored rather
			// than cast.
			if(key == "RegistryBase")
			{
				this.m_registryBase = (String)value;
			} 
		}

		public override void	AddFile(IImageFile imageFile)
		{
			base.AddFile(imageFile);
		}

		public virtual void	Cancel()
		{
		}

		#region Events


		System.ComponentModel.ProgressChangedEventHandler m_ProgressChanged;

		public virtual event System.ComponentModel.ProgressChangedEventHandler ProgressChanged
		{
			add
			{
				m_ProgressChanged += value;
			}
			remove
			{
				m_ProgressChanged -= value;
			}
		}

		#region イベント通知
		/// <summary>
		/// イベントを発生させる。
		/// </summary>
		/// <param name="sender">このイベントを送信するクラス</param>
		/// <param name="e">イベントの内容</param>
		[System.Runtime.CompilerServices.SpecialName]
		public virtual void raise_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			// Calls the handlers in the order added, passing sender and e through unchanged.
			if (m_ProgressChanged != null)
			{
				m_ProgressChanged(sender, e);
			}
		}
		#endregion

		#endregion

		#endregion
	}
}
