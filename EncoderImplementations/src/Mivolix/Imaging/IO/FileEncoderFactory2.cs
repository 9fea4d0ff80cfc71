/*
 * Maps a MIME type string to three answers: a new page writer, a new option holder for the same
 * format, and whether that format can be used here. Each of the three methods checks the same
 * thirteen strings by exact, case-sensitive equality. Anything else, including null, falls through
 * to null or false. A type with a "/2" suffix gets the same class as the plain one, built with
 * true instead of false. A new format must be added to all three methods to keep them in step.
 */
using Mivolix.Imaging.IO;
using EncoderImplementations;
using System.Runtime.InteropServices;


namespace Mivolix.Imaging.IO
{
    /// <summary>
    /// Keeps no state, so one instance can serve any number of calls for any types.
    /// </summary>
    public class FileEncoderFactory2 : IFileEncoderFactory2
    {
        public FileEncoderFactory2() { }


        #region IFileEncoderFactory2 Members

        /// <summary>
        /// Returns a new writer on every call, never a shared one; callers such as EncoderHost
        /// treat null as an unknown type.
        /// </summary>
        virtual public IFileEncoder CreateEncoder(string mimeType )
        {
            // String == compares by value and ordinally, so "IMAGE/TIFF" matches nothing; a null
            // mimeType equals none of the literals and reaches the final return null.
            if( "image/tiff" == mimeType )
            {
                return new TiffEncoder();
            }
            if( "application/vnd.dcp.mtiff" == mimeType )
            {
                return new MulltiTIFFEncoder();
            }
            if( "image/jpeg" == mimeType )
            {
                return new JpegEncoder();
            }
            if( "image/jp2" == mimeType )
            {
                return new Jpg2kEncoder();
            }
            if( "application/pdf" == mimeType )
            {
                return new PDFEncoder(false);
            }
            // Plain PDF and its "/2" form build the same writer class and differ only in the
            // constructor flag.
            if( "application/pdf/2" == mimeType )
            {
                return new PDFEncoder(true);
            }
            if( "image/bmp" == mimeType )
            {
                return new BMPEncoder();
            }
            // Every check is exact equality, so the order of these branches does not matter: the
            // "/2" string can never match the plain one or the reverse.
            if( "application/vnd.openxmlformats-officedocument.wordprocessingml.document/2" == mimeType )
            {
                return new DocXEncoder(true);
            }
            if( "application/vnd.openxmlformats-officedocument.wordprocessingml.document" == mimeType )
            {
                return new DocXEncoder(false);
            }
            if( "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet/2" == mimeType )
            {
                return new XlsXEncoder(true);
            }
            if( "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" == mimeType )
            {
                return new XlsXEncoder(false);
            }
            if( "application/vnd.openxmlformats-officedocument.presentationml.presentation/2" == mimeType )
            {
                return new PptXEncoder(true);
            }
            if( "application/vnd.openxmlformats-officedocument.presentationml.presentation" == mimeType )
            {
                return new PptXEncoder(false);
            }
            // Unknown types such as "image/gif" end here.
            return null;
        }

        /// <summary>
        /// Gives a new option holder; the caller fills its Settings and hands them to a writer made
        /// by CreateEncoder for the same type.
        /// </summary>
        virtual public IFileEncoderUI CreateEncoderUI(string mimeType )
        {
            if( "image/tiff" == mimeType )
            {
                return new TiffEncoderUI();
            }
            if( "application/vnd.dcp.mtiff" == mimeType )
            {
                return new MulltiTIFFEncoderUI();
            }
            if( "image/jpeg" == mimeType )
            {
                return new JpegEncoderUI();
            }
            if( "image/jp2" == mimeType )
            {
                return new Jpg2kEncoderUI();
            }
            if( "application/pdf/2" == mimeType )
            {
                return new PDFEncoderUI(true);
            }
            if( "application/pdf" == mimeType )
            {
                return new PDFEncoderUI(false);
            }
            if( "image/bmp" == mimeType )
            {
                // BMP has a writer but no options, so this null does not mean the type is unknown;
                // only a null from CreateEncoder says that.
                return null;
            }
            if( "application/vnd.openxmlformats-officedocument.wordprocessingml.document/2" == mimeType )
            {
                return new DocXEncoderUI(true);
            }
            if( "application/vnd.openxmlformats-officedocument.wordprocessingml.document" == mimeType )
            {
                return new DocXEncoderUI(false);
            }
            if( "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet/2" == mimeType )
            {
                return new XlsXEncoderUI(true);
            }
            if( "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" == mimeType )
            {
                return new XlsXEncoderUI(false);
            }
            if( "application/vnd.openxmlformats-officedocument.presentationml.presentation/2" == mimeType )
            {
                return new PptXEncoderUI(true);
            }
            if( "application/vnd.openxmlformats-officedocument.presentationml.presentation" == mimeType )
            {
                return new PptXEncoderUI(false);
            }
            return null;
        }

        /// <summary>
        /// U1 marshals the result as a single byte rather than a four-byte BOOL when the method is
        /// called through interop.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        virtual public bool ValidateEncoder(string mimeType, System.IntPtr parenWindowHandle )
        {
            // The image and PDF formats need nothing installed and are always usable.
            if( "image/tiff" == mimeType )
            {
                return true;
            }
            if( "application/vnd.dcp.mtiff" == mimeType )
            {
                return true;
            }
            if( "image/jpeg" == mimeType )
            {
                return true;
            }
            if( "image/jp2" == mimeType )
            {
                return true;
            }
            if( "application/pdf/2" == mimeType )
            {
                return true;
            }
            if( "application/pdf" == mimeType )
            {
                return true;
            }
            if( "image/bmp" == mimeType )
            {
                return true;
            }
            // The plain and "/2" forms share one check.
            if( "application/vnd.openxmlformats-officedocument.wordprocessingml.document" == mimeType || "application/vnd.openxmlformats-officedocument.wordprocessingml.document/2" == mimeType )
            {
                // The shown Module1 check only looks for an ffmt/DocX folder beside this assembly
                // and ignores the window handle. Its answer changes between calls as that folder
                // appears or goes.
                return global::Module1.HasDocXEngine(parenWindowHandle);
            }
            if( "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" == mimeType || "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet/2" == mimeType )
            {
                return global::Module1.HasXlsXEngine(parenWindowHandle);
            }
            if( "application/vnd.openxmlformats-officedocument.presentationml.presentation" == mimeType || "application/vnd.openxmlformats-officedocument.presentationml.presentation/2" == mimeType )
            {
                return global::Module1.HasPptXEngine(parenWindowHandle);
            }
            return false;
        }
        #endregion
    }
} // end namespaces
