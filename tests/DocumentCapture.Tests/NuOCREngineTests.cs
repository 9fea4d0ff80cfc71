/*
 * Runs the NuOCREngine filter against one 360 x 180 test page and checks the recognized text, its
 * box, progress reports, zone and language settings, disposal and failed creation. TestPage loads
 * the page from the data folder, and Read executes a filter on it and returns the text of its
 * single property. Each test sets the engine up with properties, calls Read, and then checks the
 * result and the property list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mivolix.DocumentCapture.Engine;
using Mivolix.DocumentCaptureCore.ImagingCore;
using Mivolix.Imaging.Filter;
using Xunit;

/// <summary>
/// A page of tests/data: "Hello" at the top left, "Größe" at the bottom left, "World" at the
/// bottom right, 360 x 180 pixels.
/// </summary>
class TestPage : IBitmapImage
{
    public TestPage(string name)
    {
        // The pixels are taken from the end of the file, so the header length never has to be
        // parsed. For page.pgm that is the last 360 * 180 = 64800 bytes.
        byte[] data = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", name));
        // Both files have a plain header: "P4\n360 180\n" or "P5\n360 180\n255\n".
        bool bitonal = name.EndsWith(".pbm");
        PixelFormat = bitonal ? DcPixelFormats.Bitonal1 : DcPixelFormats.Grayscale8;
        // A bitonal row packs 8 pixels per byte, so 360 / 8 = 45 bytes.
        Stride = bitonal ? 45 : 360;
        Bits = new byte[Stride * Height];
        Array.Copy(data, data.Length - Bits.Length, Bits, 0, Bits.Length);
        // PBM stores black as a set bit, so every byte is inverted to make black pixels 0. The
        // bitonal test in the condition makes this loop do nothing for the grayscale page.
        for (int i = 0; bitonal && i < Bits.Length; i++)
        {
            Bits[i] = (byte)~Bits[i];
        }
    }

    public DcPixelFormats PixelFormat { get; }
    public int Width { get { return 360; } }
    public int Height { get { return 180; } }
    public int Stride { get; }
    public byte[] Bits { get; }
}

public class NuOCREngineTests
{
    /// <summary>
    /// The assertions treat a zone as percentages of the page. Here 50, 60, 50, 40 covers pixels
    /// 180..360 by 108..180, so "World" must begin at or right of x 180.
    /// </summary>
    static readonly DcRectangleF BottomRight = new DcRectangleF(50, 60, 50, 40);
    static readonly DcRectangleF BottomLeft = new DcRectangleF(0, 60, 50, 40);

    /// <summary>
    /// Returns null both for no result and for more than one property, so a test can't tell those
    /// two cases apart.
    /// </summary>
    static string Read(IImageFilter filter, string page = "page.pgm")
    {
        filter.Execute(new TestPage(page));
        return filter.PropertyCount == 1 ? filter.GetProperty(0).Text : null;
    }

    [Theory]
    [InlineData("page.pbm")]
    [InlineData("page.pgm")]
    public void ReadsTheWordsInTheDefaultZoneAndBoxesThem(string page)
    {
        using (var filter = new NuOCREngine())
        {
            var progress = new List<int>();
            filter.ProgressChanged += (sender, e) => progress.Add(e.ProgressPercentage);

            Assert.Equal("Hello", Read(filter, page));
            Assert.Equal("Hello", filter.GetData("Text"));
            // The engine reports exactly 0 and then 100 for one Execute.
            Assert.Equal(new[] { 0, 100 }, progress);
            DcRectangle box = filter.GetProperty(0).Rectangle;
            // "Hello" is drawn from x 8 with its baseline at y 34, 26 pixels high.
            Assert.InRange(box.X, 5, 15);
            Assert.InRange(box.Y, 8, 18);
            Assert.InRange(box.X + box.Width, 60, 85);
            Assert.InRange(box.Y + box.Height, 30, 40);
        }
    }

    [Fact]
    public void ReadsOnlyTheWordsOfTheTargetArea()
    {
        using (var filter = new NuOCREngine())
        {
            filter.TargetArea = BottomRight;
            Assert.Equal("World", Read(filter));
            Assert.InRange(filter.GetProperty(0).Rectangle.X, 180, 250);
            Assert.InRange(filter.GetProperty(0).Rectangle.Y, 120, 150);

            filter.TargetArea = new DcRectangleF(0, 0, 100, 50);
            Assert.Equal("Hello", Read(filter));

            filter.TargetArea = new DcRectangleF(0, 0, 100, 100);
            string all = Read(filter);
            Assert.Contains("Hello", all);
            Assert.Contains("World", all);
        }
    }

    [Fact]
    public void AZoneWithoutTextGivesNoProperty()
    {
        using (var filter = new NuOCREngine())
        {
            // This zone covers pixels 144..216 by 9..63. That lies right of the "Hello" box, which
            // ends by x 85, and above "World".
            filter.TargetArea = new DcRectangleF(40, 5, 20, 30);
            Assert.Null(Read(filter));
            Assert.Equal(0, filter.PropertyCount);
        }
    }

    [Fact]
    public void TheLanguageReachesTheEngineAndAWrongTypeIsIgnored()
    {
        using (var filter = new NuOCREngine())
        {
            filter.TargetArea = BottomLeft;
            filter.SetFilterProperty(NuOCREngine.Prop_Language, 0x400);
            Assert.Equal("Größe", Read(filter));

            // Only an int value is applied. The long and string values here are ignored, so 0x400
            // stays in effect for the next read.
            filter.SetFilterProperty(NuOCREngine.Prop_Language, 0x100L);
            filter.SetFilterProperty(NuOCREngine.Prop_Language, "0x100");
            Assert.Equal("Größe", Read(filter, "page.pbm"));

            filter.SetFilterProperty(NuOCREngine.Prop_Language, 0x100);
            Assert.NotEqual("Größe", Read(filter));
        }
    }

    [Fact]
    public void TargetAreaIsSetByKeyAndAWrongTypeIsIgnored()
    {
        using (var filter = new NuOCREngine())
        {
            filter.SetFilterProperty(NuOCREngine.Prop_TargetArea, BottomRight);
            // A DcRectangle isn't the expected DcRectangleF, so BottomRight is kept.
            filter.SetFilterProperty(NuOCREngine.Prop_TargetArea, new DcRectangle(0, 0, 30, 30));
            Assert.Equal("World", Read(filter));
        }
    }

    [Fact]
    public void EnginesShareTheWrapperAndDisposeTwiceIsHarmless()
    {
        var first = new NuOCREngine();
        var second = new NuOCREngine();
        Assert.Equal("Hello", Read(first));
        Assert.Equal("Hello", Read(second));
        // Disposing one engine, even twice, must leave the other usable. A fresh engine still
        // works after every earlier one is gone.
        first.Dispose();
        first.Dispose();
        Assert.Equal("Hello", Read(second));
        second.Dispose();
        new NuOCREngine().Dispose();

        using (var third = new NuOCREngine())
        {
            Assert.Equal("Hello", Read(third));
        }
    }

    [Fact]
    public void CreationFailsWithoutTheSdkFolder()
    {
        string sdk = Path.Combine(AppContext.BaseDirectory, "ffmt", "NuOCR");
        // The finally block restores the folder so the later tests can create engines again. xUnit
        // runs the tests of one class one at a time.
        Directory.Move(sdk, sdk + ".away");
        try
        {
            Assert.Throws<NotSupportedException>(() => new NuOCREngine());
        }
        finally
        {
            Directory.Move(sdk + ".away", sdk);
        }
    }
}
