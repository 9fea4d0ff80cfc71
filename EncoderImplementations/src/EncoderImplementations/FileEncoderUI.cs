/*
 * Option holders handed to callers, one per format except BMP. Each creates a default settings
 * object when constructed and exposes it through Settings. The setter replaces the holder only
 * with a non-null object of exactly the expected settings type; a wrong type, a subclass or null
 * is ignored and the current holder is kept.
 */
using Mivolix.Imaging.IO;

namespace EncoderImplementations
{
	class PDFEncoderUI : IFileEncoderUI
	{
		private bool m_useNuanceEngine;
		private PDFEncoderSettings settings;

		#region IFileEncoderUI Members

		public PDFEncoderUI()
		{
			this.settings = new PDFEncoderSettings();
		}

		public PDFEncoderUI([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool useNuanceEngine)
		{
			this.settings = new PDFEncoderSettings();
			this.m_useNuanceEngine = useNuanceEngine;
		}

		public virtual IFileEncoderSettings Settings
		{
			get
			{
				return settings;
			}
			set
			{
				// Comparing GetType for equality, rather than using 'is', rejects derived settings
				// classes as well as other formats.
				if (value != null && value.GetType() == typeof(PDFEncoderSettings))
				{
					this.settings = (PDFEncoderSettings)value;
				}
			}
		}

		#endregion
	}

	class JpegEncoderUI : IFileEncoderUI
	{
		private JpegEncoderSettings settings;

		#region IFileEncoderUI Members

		public JpegEncoderUI()
		{
			this.settings = new JpegEncoderSettings();
		}

		public virtual IFileEncoderSettings Settings
		{
			get
			{
				return settings;
			}
			set
			{
				if (value != null && value.GetType() == typeof(JpegEncoderSettings))
				{
					this.settings = (JpegEncoderSettings)value;
				}
			}
		}

		#endregion
	}

	class TiffEncoderUI : IFileEncoderUI
	{
		private TIFFEncoderSettings settings;

		#region IFileEncoderUI Members

		public TiffEncoderUI()
		{
			this.settings = new TIFFEncoderSettings();
		}

		public virtual IFileEncoderSettings Settings
		{
			get
			{
				return settings;
			}
			set
			{
				if (value != null && value.GetType() == typeof(TIFFEncoderSettings))
				{
					this.settings = (TIFFEncoderSettings)value;
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// Uses the same TIFFEncoderSettings type as TiffEncoderUI, so a holder taken from one can be
	/// given to the other.
	/// </summary>
	class MulltiTIFFEncoderUI : IFileEncoderUI
	{
		private TIFFEncoderSettings settings;

		#region IFileEncoderUI Members

		public MulltiTIFFEncoderUI()
		{
			this.settings = new TIFFEncoderSettings();
		}

		public virtual IFileEncoderSettings Settings
		{
			get
			{
				return settings;
			}
			set
			{
				if (value != null && value.GetType() == typeof(TIFFEncoderSettings))
				{
					this.settings = (TIFFEncoderSettings)value;
				}
			}
		}

		#endregion
	}
}
