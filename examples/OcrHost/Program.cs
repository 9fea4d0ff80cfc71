/*
 * Does the capture program's part for the OCR filter plug-in, and no more:
 *   dotnet run --project examples/OcrHost -- <page.pbm|page.pgm> [language code, e.g. 0x100] [x,y,width,height in percent]
 * reads the page, runs NuOCREngine on it and prints what the filter gives back.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Mivolix.DocumentCapture.Engine;
using Mivolix.DocumentCaptureCore.ImagingCore;

/// <summary>
/// A page read from a binary PBM (Bitonal1) or PGM (Grayscale8) file.
/// </summary>
class PnmPage : IBitmapImage
{
    /// <summary>
    /// Reads the whole file, parses the header tokens, then copies the raster that follows; a
    /// truncated file makes NextToken or the copy throw.
    /// </summary>
    public PnmPage(string path)
    {
        byte[] data = File.ReadAllBytes(path);
        int pos = 0;
        string magic = NextToken(data, ref pos);
        if (magic != "P4" && magic != "P5")
        {
            throw new InvalidDataException(path + " is not a binary PBM or PGM file.");
        }
        Width = int.Parse(NextToken(data, ref pos));
        Height = int.Parse(NextToken(data, ref pos));
        if (magic == "P4")
        {
            PixelFormat = DcPixelFormats.Bitonal1;
            // PBM rows are padded to whole bytes: a 10-pixel row takes (10 + 7) / 8 = 2 bytes, the
            // same row length NuOCREngine.Execute copies for a 1-bit page.
            Stride = (Width + 7) / 8;
        }
        else
        {
            NextToken(data, ref pos);   // maxval, 255
            PixelFormat = DcPixelFormats.Grayscale8;
            Stride = Width;
        }
        Bits = new byte[Stride * Height];
        // NextToken leaves pos on the single whitespace byte after the last header token, so the
        // raster starts one byte later.
        Array.Copy(data, pos + 1, Bits, 0, Bits.Length);
        if (PixelFormat == DcPixelFormats.Bitonal1)
        {
            // PBM marks black with 1; the page's palette has 1 for white.
            for (int i = 0; i < Bits.Length; i++)
            {
                Bits[i] = (byte)~Bits[i];
            }
        }
    }

    public DcPixelFormats PixelFormat { get; }
    public int Width { get; }
    public int Height { get; }
    public int Stride { get; }
    public byte[] Bits { get; }

    /// <summary>
    /// Skips whitespace and '#' comments up to the newline, then gathers characters until the next
    /// whitespace. pos stays on that whitespace byte, and the raster offset in the constructor
    /// depends on this.
    /// </summary>
    static string NextToken(byte[] data, ref int pos)
    {
        var token = new StringBuilder();
        while (true)
        {
            char c = (char)data[pos];
            if (c == '#')
            {
                while (data[pos] != '\n') pos++;
            }
            else if (char.IsWhiteSpace(c))
            {
                if (token.Length > 0) return token.ToString();
                pos++;
            }
            else
            {
                token.Append(c);
                pos++;
            }
        }
    }
}

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: OcrHost <page.pbm|page.pgm> [language code, e.g. 0x100] [x,y,width,height in percent]");
            return 2;
        }
        var page = new PnmPage(args[0]);
        using (var filter = new NuOCREngine())
        {
            if (args.Length > 1)
            {
                // int.Parse with HexNumber takes no "0x" prefix, so it is stripped first: "0x100"
                // parses as hex 100, which is 256.
                string code = args[1].StartsWith("0x") ? args[1].Substring(2) : args[1];
                filter.SetFilterProperty(NuOCREngine.Prop_Language, int.Parse(code, args[1].StartsWith("0x") ? NumberStyles.HexNumber : NumberStyles.Integer));
            }
            if (args.Length > 2)
            {
                string[] zone = args[2].Split(',');
                // The invariant culture makes "12.5" read the same under any locale; the four
                // numbers are percent of the page, which Execute turns into pixels.
                filter.TargetArea = new DcRectangleF(double.Parse(zone[0], CultureInfo.InvariantCulture), double.Parse(zone[1], CultureInfo.InvariantCulture),
                    double.Parse(zone[2], CultureInfo.InvariantCulture), double.Parse(zone[3], CultureInfo.InvariantCulture));
            }
            // Execute also loads and opens the native engine on first use; GetData and the
            // properties are read only after it returns.
            filter.Execute(page);

            Console.WriteLine("Text: " + filter.GetData("Text"));
            Console.WriteLine("PropertyCount: " + filter.PropertyCount);
            // Each property carries a text and its box in page pixels.
            for (int i = 0; i < filter.PropertyCount; i++)
            {
                var property = filter.GetProperty(i);
                var rc = property.Rectangle;
                Console.WriteLine($"Property {i}: \"{property.Text}\" at x={rc.X} y={rc.Y} width={rc.Width} height={rc.Height}");
            }
        }
        return 0;
    }
}
