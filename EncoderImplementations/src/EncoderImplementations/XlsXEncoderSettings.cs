/*
 * Holds six integer options for XLSX output and exposes them both as typed properties and through
 * the string-keyed IFileEncoderSettings members, which read and write the same fields. Count and
 * GetKey list the keys in a fixed order for callers that walk them and pass each key to GetValue
 * or SetValue. The image, save, layout and string options start from fixed constants. Language and
 * line-break are taken from the ID returned by Module1.GetUserDefaultLangID, so they depend on the
 * locale when the object is created.
 */
using Mivolix.Imaging.IO;
namespace EncoderImplementations
{
    class XlsXEncoderSettings : IFileEncoderSettings
    {
        /// <summary>
        /// No field is range-checked in this class; any int given through a property or SetValue is
        /// stored unchanged.
        /// </summary>
        private int imageSetting;
        private int languageSetting;
        private int lineBreakType;
        private int saveType;
        /// <summary>
        /// Backs both the LayoutType property and the "LayoutType" key; xlsxStringType below is
        /// shared by StringType and "StringType" in the same way.
        /// </summary>
        private int xlsxLayoutType;
        private int xlsxStringType;

        /// <summary>
        /// The keyed members compare against these strings with ordinal, case-sensitive equality,
        /// so a key with different casing is ignored.
        /// </summary>
        public const string ImageSettingKey = "ImageSetting";
        public const string LanguageSettingKey = "LanguageSetting";
        public const string LineBreakTypeKey = "LineBreakType";
        public const string SaveTypeKey = "SaveType";
        public const string LayoutTypeKey = "LayoutType";
        public const string StringTypeKey = "StringType";
        /// <summary>
        /// The fixed defaults come first and the Init helpers after them. The order does not
        /// matter, because each step writes a separate field and reads none of the others.
        /// </summary>
        public XlsXEncoderSettings()
        {
            imageSetting = 2;
            saveType = 0;

            xlsxLayoutType = 0;
            xlsxStringType = 0; 

            InitLanguage();
            InitLineBreakType(); 
        }

        public int ImageSetting
        {
            get
            {
                return imageSetting;
            }
            set
            {
                imageSetting = value;
            }
        }

        public int LanguageSetting
        {
            get
            {
                return languageSetting;
            }
            set
            {
                languageSetting = value;
            }
        }

        public int LineBreakType
        {
            get
            {
                return lineBreakType;
            }
            set
            {
                lineBreakType = value;
            }
        }

        public int SaveType
        {
            get
            {
                return saveType;
            }
            set
            {
                saveType = value;
            }
        }

        /// <summary>
        /// Uses the field xlsxLayoutType under a different name; SetValue and GetValue use the same
        /// field for "LayoutType".
        /// </summary>
        public int LayoutType
        {
            get
            {
                return xlsxLayoutType;
            }
            set
            {
                xlsxLayoutType = value;
            }
        }

        public int StringType
        {
            get
            {
                return xlsxStringType;
            }
            set
            {
                xlsxStringType = value;
            }
        }
        #region IFileEncoderSettings メンバ
        /// <summary>
        /// Each key is tested on its own, so an unknown key changes nothing. The value must be a
        /// boxed int. A null throws NullReferenceException and any other boxed type throws
        /// InvalidCastException, leaving the field unchanged.
        /// </summary>
        virtual public void SetValue(string key, object value)
        {
            if (XlsXEncoderSettings.ImageSettingKey == key)
            {
                imageSetting = (int)value;
            }
            if (XlsXEncoderSettings.LanguageSettingKey == key)
            {
                languageSetting = (int)value;
            }
            if (XlsXEncoderSettings.LineBreakTypeKey == key)
            {
                lineBreakType = (int)value;
            }
            if (XlsXEncoderSettings.SaveTypeKey == key)
            {
                this.saveType = (int)value;
            }
            if (XlsXEncoderSettings.LayoutTypeKey == key)
            {
                xlsxLayoutType = (int)value;
            }
            if (XlsXEncoderSettings.StringTypeKey == key)
            {
                xlsxStringType = (int)value;
            }
        }

        /// <summary>
        /// Returns the matching field boxed as an object, or null for an unknown key, so callers
        /// must check for null before unboxing.
        /// </summary>
        virtual public object GetValue(string key)
        {
            if (XlsXEncoderSettings.ImageSettingKey == key)
            {
                return imageSetting;
            }
            if (XlsXEncoderSettings.LanguageSettingKey == key)
            {
                return languageSetting;
            }
            if (XlsXEncoderSettings.LineBreakTypeKey == key)
            {
                return lineBreakType;
            }
            if (XlsXEncoderSettings.SaveTypeKey == key)
            {
                return saveType;
            }
            if (XlsXEncoderSettings.LayoutTypeKey == key)
            {
                return xlsxLayoutType;
            }
            if (XlsXEncoderSettings.StringTypeKey == key)
            {
                return xlsxStringType;
            }
            return null;
        }

        /// <summary>
        /// Indexes 0 to 5 follow the same order as the tests in GetValue and SetValue. Any other
        /// index, including a negative one, returns null.
        /// </summary>
        virtual public string GetKey(int index)
        {
            switch (index)
            {
                case 0:
                    return XlsXEncoderSettings.ImageSettingKey;
                case 1:
                    return XlsXEncoderSettings.LanguageSettingKey;
                case 2:
                    return XlsXEncoderSettings.LineBreakTypeKey;
                case 3:
                    return XlsXEncoderSettings.SaveTypeKey;
                case 4:
                    return XlsXEncoderSettings.LayoutTypeKey;
                case 5:
                    return XlsXEncoderSettings.StringTypeKey;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Must equal the number of valid GetKey indexes; adding a key means changing GetKey,
        /// GetValue, SetValue and this count together.
        /// </summary>
        virtual public int Count
        {
            get
            {
                return 6;
            }
        }
        #endregion

        private void InitLineBreakType()
        {
            // The value is widened to uint before masking, and the comparisons below still hold
            // because the constants are small non-negative ints. Masking with 0x3ff keeps the
            // primary-language bits, so 0x0412 becomes 0x12.
            uint primaryLang = ((uint)Module1.GetUserDefaultLangID() & 0x3ff);    // PRIMARYLANGID(LANGIDFROMLCID(GetUserDefaultLCID()))

            // Languages with no spaces between words:
            // LANG_JAPANESE(0x11)
            // LANG_KOREAN(0x12)
            // LANG_CHINESE(0x04)
            if ((0x11 == primaryLang) || (0x04 == primaryLang)
                || (0x12 == primaryLang) || (0x04 == primaryLang))
            {
                // Example: 0x0404 masks to 0x04, so lineBreakType is 0.
                lineBreakType = 0;
            }
            else
            {
                // Any other primary language ends here; for example, 0x0407 masks to 0x07, which
                // is not listed, and gets 1.
                lineBreakType = 1;
            }
        }

        private void InitLanguage()
        {
            // The full ID is kept because the Chinese case compares the whole value, sublanguage
            // included.
            ushort wLang = Module1.GetUserDefaultLangID();

            // The switch chooses on the primary language alone, and each case stores a fixed code
            // in languageSetting.
            switch (wLang & 0x3ff)
            {
                case 0x04:		// Chinese
                    languageSetting = 48;
                    // Only the exact IDs 0x0404 and 0x0c04 change the value to 32. Other Chinese
                    // IDs such as 0x0804 mask to 0x04 but match neither, so they keep 48.
                    if ((wLang == 0x0c04) || (wLang == 0x0404))   // Chinese Traditional
                    {
                        languageSetting = 32;
                    }
                    break;
                case 0x05:      // Czech
                    languageSetting = 2816;
                    break;
                case 0x06:      // Danish
                    languageSetting = 4608;
                    break;
                case 0x07:      // German
                    languageSetting = 1024;
                    break;
                case 0x08:      // Greek
                    languageSetting = 5120;
                    break;
                case 0x0a:      // Spanish
                    languageSetting = 1280;
                    break;
                case 0x0b:      // Finnish
                    languageSetting = 3840;
                    break;
                case 0x0c:      // French
                    languageSetting = 512;
                    break;
                case 0x0e:      // Hungarian
                    languageSetting = 3584;
                    break;
                case 0x10:      // Italian
                    languageSetting = 768;
                    break;
                case 0x11:      // Japanese
                    languageSetting = 16;
                    break;
                case 0x12:      // Korean
                    languageSetting = 64;
                    break;
                case 0x13:      // Dutch
                    languageSetting = 1792;
                    break;
                case 0x14:      // Norwegian
                    languageSetting = 4352;
                    break;
                case 0x15:      // Polish
                    languageSetting = 2560;
                    break;
                case 0x16:      // Portuguese
                    languageSetting = 1536;
                    break;
                case 0x18:      // Romanian
                    languageSetting = 3328;
                    break;
                case 0x19:      // Russian
                    languageSetting = 2048;
                    break;
                case 0x1a:      // Croatian
                    languageSetting = 3072;
                    break;
                case 0x1d:      // Swedish
                    languageSetting = 4096;
                    break;
                case 0x1f:      // Turkish
                    languageSetting = 4864;
                    break;
                case 0x22:      // Ukrainian
                    languageSetting = 2304;
                    break;
                // Every primary language not listed lands here, not only English. For example,
                // 0x0409 masks to 0x09 and gets 256.
                default:        // English
                    languageSetting = 256;
                    break;
            }
        }
    }
}
