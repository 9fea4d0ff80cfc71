/*
 * The running half of NuOCREngine. The first Execute of an instance loads the native wrapper,
 * initializes it once for the process with the SDK folder and opens the instance's own engine.
 * Execute packs the page into a bitmap (header, gray palette, rows bottom-up), has the engine read
 * the target area, and keeps the text and the box around it for GetData and GetProperty.
 * DestroyEngine closes the engine; the last instance also uninitializes the wrapper.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using Mivolix.DocumentCaptureCore.ImagingCore;

namespace Mivolix.DocumentCapture.Engine
{
    public partial class NuOCREngine
    {
        /// <summary>
        /// Reads the text inside TargetArea of the page.
        /// </summary>
        public unsafe virtual void Execute(IBitmapImage image)
        {
            OnProgressChanged(this, new ProgressChangedEventArgs(0, null));
            InitEngine();

            int bitCount = 32;
            if (DcPixelFormats.Bitonal1 == image.PixelFormat)
            {
                bitCount = 1;
            }
            else if (DcPixelFormats.Grayscale8 == image.PixelFormat)
            {
                bitCount = 8;
            }
            int rowBytes = (image.Width * bitCount + 7) / 8;
            int dibStride = (image.Width * bitCount + 31) / 32 * 4;
            int headerSize = sizeof(tagBITMAPINFOHEADER);
            byte[] dib = new byte[headerSize + 256 * sizeof(tagRGBQUAD) + dibStride * image.Height];
            byte[] bits = image.Bits;

            // The target area is in percent of the page's width and height.
            int left = (int)(image.Width * m_targetRectangle.X / 100.0);
            int top = (int)(image.Height * m_targetRectangle.Y / 100.0);
            int width = (int)(image.Width * m_targetRectangle.Width / 100.0);
            int height = (int)(image.Height * m_targetRectangle.Height / 100.0);

            int result;
            IntPtr text;
            DcRectangle rcDetect;
            fixed (byte* pDib = dib)
            {
                tagBITMAPINFOHEADER* bmHeader = (tagBITMAPINFOHEADER*)pDib;
                bmHeader->biSize = (uint)headerSize;
                bmHeader->biWidth = image.Width;
                bmHeader->biHeight = image.Height;
                bmHeader->biPlanes = 1;
                bmHeader->biBitCount = (ushort)bitCount;
                bmHeader->biSizeImage = (uint)(dibStride * image.Height);
                CreatePalette(image, bmHeader, (tagRGBQUAD*)(pDib + headerSize));

                byte* pBits = pDib + headerSize + bmHeader->biClrUsed * sizeof(tagRGBQUAD);
                for (int y = 0; y < image.Height; y++)
                {
                    Marshal.Copy(bits, y * image.Stride, (IntPtr)(pBits + (image.Height - 1 - y) * dibStride), rowBytes);
                }

                result = ((delegate* unmanaged<IntPtr, byte*, int, int, int, int, int, IntPtr*, DcRectangle*, int>)GetExport("NuRecognizeZone"))(
                    m_engineHandle, pDib, left, top, width, height, m_langMode, &text, &rcDetect);
            }
            if (result < 0)
            {
                throw new InvalidOperationException("The OCR engine failed (" + result + ").");
            }

            m_text = Marshal.PtrToStringUTF8(text);
            m_rcDetect = rcDetect;
            m_hasText = (result > 0);
            OnProgressChanged(this, new ProgressChangedEventArgs(100, null));
        }

        private unsafe void InitEngine()
        {
            lock (m_lockObject)
            {
                if (m_isInitialized)
                {
                    return;
                }

                m_hEngine = NativeLibrary.Load(GetWrapperPath());
                if (!g_initialized)
                {
                    fixed (byte* sdkPath = Encoding.UTF8.GetBytes(GetSDKPath() + "\0"))
                    {
                        ((delegate* unmanaged<byte*, int>)GetExport("NuInitialize"))(sdkPath);
                    }
                    g_initialized = true;
                }
                m_refCount++;

                IntPtr engineHandle;
                ((delegate* unmanaged<IntPtr*, int>)GetExport("NuOpenEngine"))(&engineHandle);
                m_engineHandle = engineHandle;
                m_isInitialized = true;
            }
        }

        private unsafe void DestroyEngine()
        {
            lock (m_lockObject)
            {
                if (!m_isInitialized)
                {
                    return;
                }

                ((delegate* unmanaged<IntPtr, int>)GetExport("NuCloseEngine"))(m_engineHandle);
                m_engineHandle = IntPtr.Zero;
                m_refCount--;
                if (0 == m_refCount)
                {
                    ((delegate* unmanaged<int>)GetExport("NuUninitialize"))();
                    g_initialized = false;
                }

                NativeLibrary.Free((IntPtr)m_hEngine);
                m_hEngine = IntPtr.Zero;
                m_isInitialized = false;
            }
        }

        private IntPtr GetExport(string name)
        {
            return NativeLibrary.GetExport((IntPtr)m_hEngine, name);
        }
    }
}
