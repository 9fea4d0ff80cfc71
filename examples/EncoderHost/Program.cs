/*
 * Does the capture program's part for the file-writer plug-in, and no more:
 *   dotnet run --project examples/EncoderHost -- <MIME type or FileType name> [Key=Value ...] [page file ...]
 * takes the option holder, sets the options, creates the writer, hands it the holder and the
 * pages, and prints what it got.
 */
using System;
using System.Collections.Generic;
using Mivolix.Imaging.IO;

/// <summary>
/// A page file handed to the writer.
/// </summary>
class PageFile : IImageFile
{
    public PageFile(string path)
    {
        Path = path;
    }

    public string Path { get; }
}

static class Program
{
    static int Main(string[] args)
    {
        // Exit code 2 marks a usage error, 1 marks bad input found below, and 0 success.
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: EncoderHost <MIME type or FileType name> [Key=Value ...] [page file ...]");
            return 2;
        }

        IFileEncoder encoder;
        IFileEncoderUI ui;
        // TryParse also accepts numbers, so "2" parses to TIFF and "7" to an undefined value;
        // IsDefined sends the latter, like any MIME string, to FileEncoderFactory2.
        if (Enum.TryParse(args[0], out FileType fileType) && Enum.IsDefined(fileType))
        {
            var factory = new FileEncoderFactory();
            encoder = factory.CreateEncoder(fileType);
            ui = factory.CreateEncoderUI(fileType);
        }
        else
        {
            var factory = new FileEncoderFactory2();
            // The result is only printed and does not stop the run; the shown engine checks ignore
            // the zero window handle.
            Console.WriteLine("ValidateEncoder: " + factory.ValidateEncoder(args[0], IntPtr.Zero));
            encoder = factory.CreateEncoder(args[0]);
            ui = factory.CreateEncoderUI(args[0]);
        }
        if (encoder == null)
        {
            Console.Error.WriteLine("Unknown type: " + args[0]);
            return 1;
        }
        // BMP has no holder, so settings stays null and any Key=Value argument is then refused as
        // an unknown key.
        IFileEncoderSettings settings = (ui == null) ? null : ui.Settings;

        var pages = new List<string>();
        for (int i = 1; i < args.Length; i++)
        {
            // Arguments with '=' are options, split at the first '=' so "Key=a=b" sets "a=b"; all
            // other arguments are page paths.
            int eq = args[i].IndexOf('=');
            if (eq < 0)
            {
                pages.Add(args[i]);
                continue;
            }
            string key = args[i].Substring(0, eq);
            string text = args[i].Substring(eq + 1);
            object current = (settings == null) ? null : settings.GetValue(key);
            if (current == null)
            {
                Console.Error.WriteLine("Unknown key: " + key);
                return 1;
            }
            try
            {
                object value = text;
                // The option's current value picks the parse: bool and int options are parsed from
                // the text, and anything else is stored as the raw string.
                if (current is bool)
                {
                    value = bool.Parse(text);
                }
                else if (current is int)
                {
                    value = int.Parse(text);
                }
                settings.SetValue(key, value);
            }
            catch (FormatException)
            {
                Console.Error.WriteLine("Bad value for " + key + ": " + text);
                return 1;
            }
        }

        // The holder, possibly null, and the registry base are set before any page is added.
        encoder.SetEncoderProperty("FormatSettings", settings);
        encoder.SetEncoderProperty("RegistryBase", @"Software\DocumentCapture\Encoders");
        foreach (string page in pages)
        {
            encoder.AddFile(new PageFile(page));
        }

        Console.WriteLine("Writer: " + encoder.GetType().Name);
        Console.WriteLine("Holder: " + ((settings == null) ? "(none)" : settings.GetType().Name));
        // Lists every option after the edits, so the printed values show what SetValue kept.
        for (int i = 0; settings != null && i < settings.Count; i++)
        {
            string key = settings.GetKey(i);
            Console.WriteLine("  " + key + "=" + settings.GetValue(key));
        }
        Console.WriteLine("Pages: " + pages.Count);
        return 0;
    }
}
