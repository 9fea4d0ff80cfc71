/*
 * Holds four integer options for DOCX output and exposes them two ways: as typed properties and
 * through the string-keyed IFileEncoderSettings members, which read and write the same fields.
 * Count and GetKey list the keys in a fixed order, so a caller can walk them and pass each key to
 * GetValue or SetValue. The constructor takes its language and line-break defaults from the ID
 * returned by Module1.GetUserDefaultLangID, so those two depend on the locale at construction
 * time. The image and save options start from fixed constants.
 */
using Mivolix.Imaging.IO;

namespace EncoderImplementations
{
    class DocXEncoderSettings : IFileEncoderSettings
    {
        /// <summary>
        /// None of these fields is range-checked anywhere in this class; any int given through a
        /// property or SetValue is stored as it is.
        /// </summary>
        private int imageSetting;
        private int languageSetting;
        private int lineBreakType;
        private int saveType;

        /// <summary>
        /// SetValue, GetValue and GetKey compare against these strings with ordinal, case-sensitive
        /// string equality, so "imagesetting" is not recognized.
        /// </summary>
        public const string ImageSettingKey = "ImageSetting";
        public const string LanguageSettingKey = "LanguageSetting";
        public const string LineBreakTypeKey = "LineBreakType";
        public const string SaveTypeKey = "SaveType";

        /// <summary>
        /// The order of these four steps does not matter, because each one writes a different field
        /// and neither Init helper reads the others.
        /// </summary>
        public DocXEncoderSettings()
        {
            InitLanguage();
            imageSetting = 2;
            InitLineBreakType();
            saveType = 0;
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

        #region IFileEncoderSettings メンバ
        /// <summary>
        /// Each key is tested on its own, so an unknown key changes nothing. The value must be a
        /// boxed int. A null throws NullReferenceException, and any other boxed type, even a short
        /// or long, throws InvalidCastException, leaving the field unchanged.
        /// </summary>
        virtual public void SetValue(string key, object value)
        {
            if (DocXEncoderSettings.ImageSettingKey == key)
            {
                imageSetting = (int)value;
            }
            if (DocXEncoderSettings.LanguageSettingKey == key)
            {
                languageSetting = (int)value;
            }
            if (DocXEncoderSettings.LineBreakTypeKey == key)
            {
                lineBreakType = (int)value;
            }
            if (DocXEncoderSettings.SaveTypeKey == key)
            {
                saveType = (int)value;
            }
        }

        /// <summary>
        /// Returns the matching field boxed as an object, or null for an unknown key, so callers
        /// must check for null before unboxing.
        /// </summary>
        virtual public object GetValue(string key)
        {
            if (DocXEncoderSettings.ImageSettingKey == key)
            {
                return imageSetting;
            }
            if (DocXEncoderSettings.LanguageSettingKey == key)
            {
                return languageSetting;
            }
            if (DocXEncoderSettings.LineBreakTypeKey == key)
            {
                return lineBreakType;
            }
            if (DocXEncoderSettings.SaveTypeKey == key)
            {
                return saveType;
            }
            return null;
        }

        /// <summary>
        /// Index order matches the order in which GetValue tests the keys. Any index outside 0 to
        /// 3, including negative ones, returns null.
        /// </summary>
        virtual public string GetKey(int index)
        {
            switch (index)
            {
                case 0:
                    return DocXEncoderSettings.ImageSettingKey;
                case 1:
                    return DocXEncoderSettings.LanguageSettingKey;
                case 2:
                    return DocXEncoderSettings.LineBreakTypeKey;
                case 3:
                    return DocXEncoderSettings.SaveTypeKey;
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
                return 4;
            }
        }
        #endregion

        private void InitLineBreakType()
        {
            // Masking with 0x3ff keeps the low ten bits of a Windows LANGID, the primary language,
            // and drops the sublanguage bits. For example, 0x0804 becomes 0x04 and 0x0412 becomes
            // 0x12.
            int primaryLang = Module1.GetUserDefaultLangID() & 0x3ff;    // PRIMARYLANGID(LANGIDFROMLCID(GetUserDefaultLCID()))

            // Languages with no spaces between words:
            // LANG_JAPANESE(0x11)
            // LANG_KOREAN(0x12)
            // LANG_CHINESE(0x04)
            if ((0x11 == primaryLang) || (0x04 == primaryLang) 
                || (0x12 == primaryLang) || (0x04 == primaryLang))
            {
                // Example: an ID of 0x0411 masks to 0x11, so lineBreakType is 0.
                lineBreakType = 0;
            }
            else
            {
                // Every other primary language ends here; for example, 0x0409 masks to 0x09, which
                // is not listed, and gets 1.
                lineBreakType = 1;
            }
        }

        private void InitLanguage()
        {
            // The full ID is kept because the Chinese case below compares the whole value,
            // including the sublanguage bits that the switch masks away.
            ushort wLang = Module1.GetUserDefaultLangID();

            // The switch chooses on the primary language only, and each case stores a fixed code
            // in languageSetting.
            switch (wLang & 0x3ff)
            {
                case 0x04:		// Chinese
                    languageSetting = 48;
                    // Only the exact IDs 0x0404 and 0x0c04 change the value to 32. Another Chinese
                    // ID such as 0x0804 still masks to 0x04 but matches neither, so it keeps 48.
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
                // Every primary language not listed above lands here, not only English. For
                // example, 0x0407 masks to 0x07 and is handled earlier, but 0x0409 masks to 0x09
                // and takes this branch with 256.
                default:        // English
                    languageSetting = 256;
                    break;
            }
        }
    }
}
