/*
 * Checks the writer plug-in through its two factories and its option holders, using xUnit. Both
 * factories are checked for the expected writer and holder class names, and for null on unknown
 * input. Holder tests walk the keys by index and expect SetValue to reject a wrongly typed value.
 * They also expect null for unknown keys and indexes, and a Settings setter that ignores null and
 * foreign holders. Writers must refuse another format's holder, office defaults must follow the
 * culture, and office validity follows the engine folder.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using Mivolix.Imaging.IO;
using Xunit;

public class EncoderTests
{
    const string Docx = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
    const string Xlsx = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
    const string Pptx = "application/vnd.openxmlformats-officedocument.presentationml.presentation";

    /// <summary>
    /// Throws NullReferenceException for image/bmp, whose UI is null, so only formats with a holder
    /// are passed in.
    /// </summary>
    static IFileEncoderSettings Holder(string mimeType)
    {
        return new FileEncoderFactory2().CreateEncoderUI(mimeType).Settings;
    }

    [Theory]
    [InlineData(FileType.BMP, "BMPEncoder", null)]
    [InlineData(FileType.JPEG, "JpegEncoder", "JpegEncoderSettings")]
    [InlineData(FileType.TIFF, "TiffEncoder", "TIFFEncoderSettings")]
    [InlineData(FileType.MultipageTIFF, "MulltiTIFFEncoder", "TIFFEncoderSettings")]
    [InlineData(FileType.PDF, "PDFEncoder", "PDFEncoderSettings")]
    public void FileTypeGivesItsWriterAndHolder(FileType type, string writer, string holder)
    {
        var factory = new FileEncoderFactory();
        Assert.Equal(writer, factory.CreateEncoder(type).GetType().Name);
        // The ?. is needed because BMP gives no UI, and the expected name is then null.
        Assert.Equal(holder, factory.CreateEncoderUI(type)?.Settings.GetType().Name);
        // A cast of 99 lies outside the enum and must give null from both methods.
        Assert.Null(factory.CreateEncoder((FileType)99));
        Assert.Null(factory.CreateEncoderUI((FileType)99));
    }

    [Fact]
    public void WriterRaisesProgressWithOrWithoutAListener()
    {
        var factory = new FileEncoderFactory();
        foreach (FileType type in Enum.GetValues<FileType>())
        {
            IFileEncoder encoder = factory.CreateEncoder(type);
            object[] args = { encoder, new ProgressChangedEventArgs(50, null) };
            // Finds a public method of this name by reflection. The first call has no listener and
            // must not throw; the second must reach the handler with 50.
            var raise = encoder.GetType().GetMethod("raise_ProgressChanged");
            raise.Invoke(encoder, args);
            int heard = 0;
            encoder.ProgressChanged += (sender, e) => heard = e.ProgressPercentage;
            raise.Invoke(encoder, args);
            Assert.Equal(50, heard);
        }
    }

    [Theory]
    [InlineData("image/tiff", "TiffEncoder", "TIFFEncoderSettings")]
    [InlineData("application/vnd.dcp.mtiff", "MulltiTIFFEncoder", "TIFFEncoderSettings")]
    [InlineData("image/jpeg", "JpegEncoder", "JpegEncoderSettings")]
    [InlineData("image/jp2", "Jpg2kEncoder", "Jpg2kEncoderSettings")]
    [InlineData("application/pdf", "PDFEncoder", "PDFEncoderSettings")]
    [InlineData("application/pdf/2", "PDFEncoder", "PDFEncoderSettings")]
    [InlineData("image/bmp", "BMPEncoder", null)]
    [InlineData(Docx, "DocXEncoder", "DocXEncoderSettings")]
    [InlineData(Docx + "/2", "DocXEncoder", "DocXEncoderSettings")]
    [InlineData(Xlsx, "XlsXEncoder", "XlsXEncoderSettings")]
    [InlineData(Xlsx + "/2", "XlsXEncoder", "XlsXEncoderSettings")]
    [InlineData(Pptx, "PptXEncoder", "PptXEncoderSettings")]
    [InlineData(Pptx + "/2", "PptXEncoder", "PptXEncoderSettings")]
    [InlineData("image/gif", null, null)]
    public void MimeTypeGivesItsWriterAndHolder(string mimeType, string writer, string holder)
    {
        var factory = new FileEncoderFactory2();
        Assert.Equal(writer, factory.CreateEncoder(mimeType)?.GetType().Name);
        Assert.Equal(holder, factory.CreateEncoderUI(mimeType)?.Settings.GetType().Name);
    }

    [Theory]
    [InlineData("image/tiff")]
    [InlineData("image/jpeg")]
    [InlineData("image/jp2")]
    [InlineData("application/pdf")]
    [InlineData(Docx)]
    [InlineData(Xlsx)]
    [InlineData(Pptx)]
    public void HolderKeysCountAndValueTypesAgree(string mimeType)
    {
        IFileEncoderSettings settings = Holder(mimeType);
        for (int i = 0; i < settings.Count; i++)
        {
            string key = settings.GetKey(i);
            object value = settings.GetValue(key);
            Assert.NotNull(value);
            settings.SetValue(key, value);
            // A value boxed as another type than the option's own is refused.
            object wrong = (value is string) ? (object)1 : (object)1L;
            // The refusal must leave the stored value as it was, which the next line checks.
            Assert.Throws<InvalidCastException>(() => settings.SetValue(key, wrong));
            Assert.Equal(value, settings.GetValue(key));
        }
        // Index Count and index -1 are both out of range and give null rather than an exception.
        Assert.Null(settings.GetKey(settings.Count));
        Assert.Null(settings.GetKey(-1));
        Assert.Null(settings.GetValue("NoSuchKey"));
        // No assertion: the test passes only if SetValue ignores an unknown key without throwing.
        settings.SetValue("NoSuchKey", 5);
    }

    [Fact]
    public void SetValueWritesTheOptionByKey()
    {
        IFileEncoderSettings pdf = Holder("application/pdf");
        pdf.SetValue("MaxPageNumber", 7);
        pdf.SetValue("OpenEncryptPassword", "secret");
        pdf.SetValue("IsPdfA", true);
        Assert.Equal(7, pdf.GetValue("MaxPageNumber"));
        Assert.Equal("secret", pdf.GetValue("OpenEncryptPassword"));
        Assert.Equal(true, pdf.GetValue("IsPdfA"));
        // An option never set keeps its default, here an empty string.
        Assert.Equal("", pdf.GetValue("PrivilegesEncryptPassword"));
    }

    [Fact]
    public void SettingsSetterKeepsItsHolderForAWrongTypeOrNull()
    {
        var factory = new FileEncoderFactory2();
        IFileEncoderUI ui = factory.CreateEncoderUI("image/jpeg");
        IFileEncoderSettings own = ui.Settings;
        // Null and a TIFF holder are both ignored and the UI keeps its own holder; only another
        // JPEG holder replaces it.
        ui.Settings = null;
        Assert.Same(own, ui.Settings);
        ui.Settings = Holder("image/tiff");
        Assert.Same(own, ui.Settings);
        IFileEncoderSettings other = Holder("image/jpeg");
        ui.Settings = other;
        Assert.Same(other, ui.Settings);

        // Both TIFF writers share one holder type.
        IFileEncoderUI multi = factory.CreateEncoderUI("application/vnd.dcp.mtiff");
        IFileEncoderSettings tiff = Holder("image/tiff");
        multi.Settings = tiff;
        Assert.Same(tiff, multi.Settings);
    }

    [Theory]
    [InlineData("image/jpeg", "image/tiff")]
    [InlineData("image/tiff", "application/pdf")]
    [InlineData("application/pdf", "image/jpeg")]
    [InlineData("image/jp2", "image/jpeg")]
    [InlineData(Docx, Xlsx)]
    [InlineData(Xlsx, Pptx)]
    [InlineData(Pptx, Docx)]
    public void WriterRefusesAnotherFormatsHolder(string mimeType, string otherMimeType)
    {
        var factory = new FileEncoderFactory2();
        IFileEncoder encoder = factory.CreateEncoder(mimeType);
        encoder.SetEncoderProperty("FormatSettings", Holder(mimeType));
        encoder.SetEncoderProperty("RegistryBase", @"Software\Test");
        // A null page after correct setup must not throw.
        encoder.AddFile(null);
        Assert.Throws<InvalidCastException>(() => encoder.SetEncoderProperty("FormatSettings", Holder(otherMimeType)));
        // The BMP writer has no holder type of its own and accepts any holder without throwing.
        factory.CreateEncoder("image/bmp").SetEncoderProperty("FormatSettings", Holder(otherMimeType));
    }

    /// <summary>
    /// For each culture, all three office holders must start with the same LanguageSetting and
    /// LineBreakType.
    /// </summary>
    [Theory]
    [InlineData("ja-JP", 16, 0)]
    [InlineData("it-IT", 768, 1)]
    [InlineData("zh-TW", 32, 0)]
    [InlineData("en-US", 256, 1)]
    public void OfficeDefaultsFollowTheUsersLanguage(string culture, int languageSetting, int lineBreakType)
    {
        // CurrentCulture is restored in finally, so a failure here does not change the culture
        // seen by later tests on the same thread.
        CultureInfo saved = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            foreach (string mimeType in new[] { Docx, Xlsx, Pptx })
            {
                IFileEncoderSettings settings = Holder(mimeType);
                Assert.Equal(languageSetting, settings.GetValue("LanguageSetting"));
                Assert.Equal(lineBreakType, settings.GetValue("LineBreakType"));
            }
        }
        finally
        {
            CultureInfo.CurrentCulture = saved;
        }
    }

    [Theory]
    [InlineData(Docx, "DocX")]
    [InlineData(Xlsx, "XlsX")]
    [InlineData(Pptx, "PptX")]
    public void OfficeFormatIsValidOnlyWithItsEngineInstalled(string mimeType, string engine)
    {
        var factory = new FileEncoderFactory2();
        // Builds the same ffmt/<engine> folder beside the assembly that Module1.HasEngine looks
        // for.
        string folder = Path.Combine(Path.GetDirectoryName(typeof(FileEncoderFactory2).Assembly.Location), "ffmt", engine);
        Directory.CreateDirectory(folder);
        try
        {
            Assert.True(factory.ValidateEncoder(mimeType, IntPtr.Zero));
            Assert.True(factory.ValidateEncoder(mimeType + "/2", IntPtr.Zero));
        }
        finally
        {
            // Directory.Delete without recursion needs an empty folder, and this one is empty
            // because the test puts nothing in it.
            Directory.Delete(folder);
        }
        // With the folder gone, both forms turn false at once, while PDF stays true and an unknown
        // type stays false.
        Assert.False(factory.ValidateEncoder(mimeType, IntPtr.Zero));
        Assert.False(factory.ValidateEncoder(mimeType + "/2", IntPtr.Zero));
        Assert.True(factory.ValidateEncoder("application/pdf", IntPtr.Zero));
        Assert.False(factory.ValidateEncoder("image/gif", IntPtr.Zero));
    }
}
