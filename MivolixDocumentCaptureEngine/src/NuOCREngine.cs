/*
 * Wraps a native OCR engine as an image filter. Construction only succeeds when the SDK folder
 * sits beside the executing assembly. Callers then set the language and target area through
 * SetFilterProperty or TargetArea, and read results back through GetData, PropertyCount and
 * GetProperty. SetFilterProperty translates the caller's language code into an engine mode number
 * held in m_langMode. CreatePalette fills a bitmap header's color table with a linear gray ramp
 * for bitonal, 8-bit and 32-bit grayscale images. Disposal and ReleaseResources both end in
 * DestroyEngine.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Mivolix.Imaging.Filter;
using Mivolix.DocumentCaptureCore.ImagingCore;

namespace Mivolix.DocumentCapture.Engine
{
    public partial class NuOCREngine : IDisposable, IImageFilter
    {
        static private object m_lockObject = new object();
        static int m_refCount = 0;

        static bool g_initialized = false;
        /// <summary>
        /// These are the keys SetFilterProperty accepts. It compares keys by reference, so callers
        /// should pass these fields themselves rather than their own copy of the text.
        /// </summary>
        static public string Prop_TargetArea = "TargetArea";
        static public string Prop_Language = "Language";

        System.ComponentModel.ProgressChangedEventHandler ProgressChangedDelegate;
        private bool m_hasText = false;
        private List<NuOCRProperty> m_propertyList = null;
        private ValueType m_hEngine = IntPtr.Zero;
        private string m_text = null;
        private DcRectangle m_rcDetect;
        private bool m_isInitialized = false;
        private int m_langMode = 0;
        /// <summary>
        /// This is the area used until TargetArea or the TargetArea key replaces it.
        /// </summary>
        private DcRectangleF m_targetRectangle = new DcRectangleF(0.0, 0.0, 30.0, 30.0);
        private IntPtr m_engineHandle;
        /// <summary>
        /// Constructor
        /// </summary>
        public NuOCREngine()
        {
            m_propertyList = new List<NuOCRProperty>();

            // The SDK folder is resolved next to the executing assembly. When it is absent, the
            // object cannot be created at all.
            if(!Directory.Exists(GetSDKPath()))
            {
                throw new NotSupportedException();
            }
        }
        
        public object GetData(string keyword)
        {
            // Only the "Text" keyword is recognized, and it returns the current recognized text,
            // which may be null. Any other keyword yields null.
            if (keyword == "Text")
                return m_text;
            return null;
        }

        public virtual Guid Id
        {
            get
            {
                // A fixed GUID is built on each call, so every instance reports the same filter
                // identity.
                return new Guid("3890AD1C-9967-49a8-AFE8-FA3D4B0834B5");
            }
        }

        public virtual void Cancel()
        {
        }

        public virtual event System.ComponentModel.ProgressChangedEventHandler ProgressChanged
        {
            // Synchronized takes a lock on the instance, so concurrent subscribe and unsubscribe
            // calls cannot lose a handler while the delegate is being combined.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                ProgressChangedDelegate += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                ProgressChangedDelegate -= value;
            }
        }

        protected virtual void OnProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot turn the invocation into a null call.
            ProgressChangedEventHandler localProgressChanged = ProgressChangedDelegate;
            if ((localProgressChanged != null))
            {
                localProgressChanged(sender, e);
            }
        }

        public virtual IImageProperty GetProperty(int index)
        {
            // Each call builds a fresh property object from the current text and detected
            // rectangle.
            return new NuOCRProperty(m_text, m_rcDetect);
        }

        public virtual int PropertyCount
        {
            get
            {
                // The count is 1 only when text is flagged as present and is non-empty. Otherwise
                // it is 0.
                if (m_hasText)
                {
                    if(m_text.Length > 0)
                        return 1;
                    else
                        return 0;
                }
                else
                    return 0;
            }
        }

        public virtual void SetFilterProperty(string key, object value)
        {
            try
            {
                // The value is unboxed as an int. A boxed value of another type throws
                // InvalidCastException, which the catch below swallows, leaving the previous mode
                // in place.
                if (ReferenceEquals(key, Prop_Language))
                {
                    // A code not listed here matches no case, so m_langMode keeps its earlier
                    // value (0 on a new instance).
                    switch ((int)value)
                    {
                        // Two codes share mode 0, and 0x1 and 0x10 likewise share mode 24 further
                        // down. The mapping is therefore not reversible.
                        case 0x2:
                        case 0x100:
                            m_langMode = 0;
                            break;
                        case 0x400:
                            m_langMode = 1;
                            break;
                        case 0x200:
                            m_langMode = 2;
                            break;
                        case 0x700:
                            m_langMode = 3;
                            break;
                        case 0x1100:
                            m_langMode = 4;
                            break;
                        case 0x1000:
                            m_langMode = 5;
                            break;
                        case 0xf00:
                            m_langMode = 6;
                            break;
                        case 0x1200:
                            m_langMode = 7;
                            break;
                        case 0x600:
                            m_langMode = 8;
                            break;
                        case 0x500:
                            m_langMode = 9;
                            break;
                        case 0x300:
                            m_langMode = 10;
                            break;
                        case 0x1400:
                            m_langMode = 11;
                            break;
                        case 0xa00:
                            m_langMode = 12;
                            break;
                        case 0xb00:
                            m_langMode = 13;
                            break;
                        case 0xc00:
                            m_langMode = 14;
                            break;
                        case 0xe00:
                            m_langMode = 15;
                            break;
                        case 0xd00:
                            m_langMode = 16;
                            break;
                        case 0x1300:
                            m_langMode = 17;
                            break;
                        case 0x900:
                            m_langMode = 18;
                            break;
                        case 0x800:
                            m_langMode = 19;
                            break;
                        case 0x1900:
                            m_langMode = 22;
                            break;
                        case 0x1:
                        case 0x10:
                            m_langMode = 24;
                            break;
                        case 0x30:
                            m_langMode = 25;
                            break;
                        case 0x20:
                            m_langMode = 26;
                            break;
                        case 0x40:
                            m_langMode = 27;
                            break;
                        case 0x1700:
                            m_langMode = 28;
                            break;
                        case 0x1500:
                            m_langMode = 29;
                            break;
                        case 0x1600:
                            m_langMode = 30;
                            break;
                        case 0x1800:
                            m_langMode = 31;
                            break;
                    }
                }
                
                else if (ReferenceEquals(key, Prop_TargetArea))
                {
                    // A value that is not a DcRectangleF throws InvalidCastException, which is
                    // caught below, so the old target area stays.
                    m_targetRectangle = (DcRectangleF)value;
                }
            }
            catch (InvalidCastException)
            {
            }
        }

        public DcRectangleF TargetArea
        {
            get
            {
                return m_targetRectangle;
            }
            set
            {
                m_targetRectangle = value;
            }
        }

        private string GetWrapperPath()
        {
            // The wrapper DLL is expected in the same directory as the executing assembly.
            return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "NuZonalOCRWrapper.dll"); //リリース用
        }

        private string GetSDKPath()
        {
            return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ffmt", "NuOCR"); //リリース用
        }

        /// <summary>
        /// ビットマップのヘッダをグレースケール用に調整する
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="bmHeader"></param>
        /// <param name="pPalette"></param>
        unsafe private void CreatePalette(IBitmapImage bitmap, tagBITMAPINFOHEADER* bmHeader,
            tagRGBQUAD* pPalette)
        {
            // The palette pointer must have room for up to 256 entries, since every branch except
            // bitonal writes 256 of them. The 32-bit grayscale branch gives entry i the gray value
            // i, from 0 to 255.
            if (DcPixelFormats.Grayscale32 == bitmap.PixelFormat)
            {    //32bitグレースケールの場合
                bmHeader->biClrUsed = 256;

                // ツールのビットマップ構造体のpalette領域にコピーする
                for (uint cTable = 0; cTable < bmHeader->biClrUsed; cTable++)
                {
                    pPalette[cTable].rgbRed = (byte)cTable;
                    pPalette[cTable].rgbGreen = (byte)cTable;
                    pPalette[cTable].rgbBlue = (byte)cTable;
                    pPalette[cTable].rgbReserved = 0;
                }
            }
            else
            {
                bmHeader->biClrUsed = 256;   //8bit

                if (bitmap.PixelFormat == DcPixelFormats.Bitonal1) // 1bit
                {
                    bmHeader->biClrUsed = 2;//1bit
                }

                // biClrUsed was just set to 256 or 2, so this test always passes.
                if (0 < bmHeader->biClrUsed)
                {
                    // cUint steps by 255, and dividing by biClrUsed - 1 spreads the ramp evenly.
                    // For bitonal, entries 0 and 1 get 0/1=0 and 255/1=255, giving black and
                    // white. For 8-bit, entry i gets 255i/255=i.
                    for (uint cTable = 0, cUint = 0; cTable < bmHeader->biClrUsed; cTable++, cUint += 255)
                    {
                        pPalette[cTable].rgbRed = (byte)(cUint / (bmHeader->biClrUsed - 1));
                        pPalette[cTable].rgbGreen = (byte)(cUint / (bmHeader->biClrUsed - 1));
                        pPalette[cTable].rgbBlue = (byte)(cUint / (bmHeader->biClrUsed - 1));
                        pPalette[cTable].rgbReserved = 0;
                    }
                }
            }
        }

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            //終了処理
            if (disposing)
            {

                // Native engine teardown runs only on an explicit Dispose. A call with disposing
                // false does nothing.
                DestroyEngine();
            }

        }

        public void Dispose()
        {
            Dispose(true);
            // The engine has already been destroyed, so finalization is suppressed.
            System.GC.SuppressFinalize(this);
        }

        private void ReleaseResources()
        {
            // This shares the same teardown path as Dispose(true).
            DestroyEngine();
        }
    }
}
