/*
 * Supplies the static support for a module that mixes native and managed code. It starts and stops
 * the module across app domains, keeps GCHandle slots inside native structures so they can hold
 * managed objects, keeps a reference-counted lock and exit-callback lists, and reads and writes
 * fields of native encoder and stream structures at fixed byte offsets. Initialize increments the
 * shared counter Module1.cd inside a constrained region, and it stores a failure message in a
 * GCHandle before each step so a failure can be reported with that message. DomainUnload and
 * Cleanup decrement the same counter. Every structure accessor assumes 32-bit pointers, which are
 * stored and read as int fields.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Mivolix.Imaging.IO;

internal partial class Module1
{
  /// <summary>
  /// Every static here carries FixedAddressValueType, so each keeps one fixed address for its
  /// lifetime and pointers to it stay valid. unloadStarted is a 0/1 gate that DomainUnload flips
  /// with Interlocked.Exchange, so the unload body runs at most once even when several unload
  /// notifications arrive.
  /// </summary>
  [FixedAddressValueType]
  internal static int unloadStarted;
  /// <summary>
  /// ResetProgressState1 through ResetProgressState4 each return one of these four fields to
  /// Progress.State.Uninitialized.
  /// </summary>
  [FixedAddressValueType]
  internal static Progress.State progressState1;
  [FixedAddressValueType]
  internal static bool defaultDomainFlag;
  /// <summary>
  /// ResetDefaultDomainFlag clears this flag back to false.
  /// </summary>
  [FixedAddressValueType]
  internal static Progress.State progressState2;
  /// <summary>
  /// DomainUnload returns at once while this stays 0, so a module that was never entered skips all
  /// unload work; ResetModuleEntered puts it back to 0.
  /// </summary>
  [FixedAddressValueType]
  internal static int moduleEntered;
  [FixedAddressValueType]
  internal static Progress.State progressState3;
  [FixedAddressValueType]
  internal static Progress.State progressState4;
  /// <summary>
  /// _initatexit_app_domain sets this to 32, and it sets both the begin and end pointers below to
  /// the same encoded pointer to a new 128-byte block, which gives an empty list with 32 slots.
  /// </summary>
  [FixedAddressValueType]
  internal static uint __exit_list_size_app_domain;
  [FixedAddressValueType]
  internal static unsafe delegate*<void>* __onexitbegin_app_domain;
  [FixedAddressValueType]
  internal static unsafe delegate*<void>* __onexitend_app_domain;
  /// <summary>
  /// lockHandle is read by GetLockObject as a GCHandle value, and null means no handle is stored.
  /// lockCount counts AddLockReference calls that ReleaseLockReference has not yet matched.
  /// </summary>
  [FixedAddressValueType]
  internal static unsafe void* lockHandle;
  [FixedAddressValueType]
  internal static int lockCount;
  [FixedAddressValueType]
  internal static ae sharedState1;
  [FixedAddressValueType]
  internal static ae sharedState2;
  [FixedAddressValueType]
  internal static ae sharedState3;
  [FixedAddressValueType]
  internal static ae sharedState4;
  [FixedAddressValueType]
  internal static ae sharedState5;
  [FixedAddressValueType]
  internal static ae sharedState6;
  [FixedAddressValueType]
  internal static ae sharedState7;

  /// <summary>
  /// The extern declarations from here on bind runtime, C library and Win32 entry points.
  /// SuppressUnmanagedCodeSecurity lets managed callers reach them without the stack walk for
  /// unmanaged-code permission.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* _getFiberPtrId();

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void _amsg_exit(int p0);

  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  public static extern void __security_init_cookie();

  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  public static extern void Sleep(uint p0);

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void ThrowModuleLoadException(string p0, Exception p1);

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void ThrowModuleLoadException(string p0);

  [MethodImpl(MethodImplOptions.Unmanaged)]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void AbortNativeRuntime();

  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  public static extern void ThrowNestedModuleLoadException(Exception p0, Exception p1);

  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  public static extern void RegisterModuleUninitializer(EventHandler p0);

  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  public static extern void _cexit();

  [SuppressUnmanagedCodeSecurity]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void terminate();

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* @new(uint p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe void delete(void* p0);

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void DeleteArray(void* p0);

  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  public static extern unsafe void* _encode_pointer(void* p0);

  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  public static extern unsafe void* _decode_pointer(void* p0);

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* _encoded_null();

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

  /// <summary>
  /// LoadLibraryW returns a module handle that must be released with FreeLibrary, declared further
  /// down.
  /// </summary>
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe HINSTANCE__* LoadLibraryW(char* p0);

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int wcscpy_s(char* p0, uint p1, char* p2);

  /// <summary>
  /// These ThisCall entries take the string object they act on as their first pointer. The object
  /// must be set up with StringConstruct before use and finished with StringDestroy.
  /// </summary>
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe std.aa* StringAssign(std.aa* p0, std.aa* p1);

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.aa* StringAssign(std.aa* p0, char* p1);

  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  public static extern unsafe std.aa* StringAppend(std.aa* p0, char* p1);

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern int _purecall();

  [SuppressUnmanagedCodeSecurity]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int strcpy_s(sbyte* p0, uint p1, sbyte* p2);

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int wcscat_s(char* p0, uint p1, char* p2);

  /// <summary>
  /// Each output buffer passed to _wsplitpath_s is followed by its capacity in characters, and the
  /// secure C functions here take the same buffer-then-size pairing.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int _wsplitpath_s(char* p0, char* p1, uint p2, char* p3, uint p4, char* p5, uint p6, char* p7, uint p8);

  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  public static extern unsafe int vswprintf_s(char* p0, uint p1, char* p2, sbyte* p3);

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int FreeLibrary(HINSTANCE__* p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

  [MethodImpl(MethodImplOptions.Unmanaged)]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void OutputDebugStringW(char* p0);

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int GetDiskFreeSpaceExW(char* p0, _ULARGE_INTEGER* p1, _ULARGE_INTEGER* p2, _ULARGE_INTEGER* p3);

  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  public static extern unsafe int RemoveDirectoryW(char* p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int FindClose(void* p0);

  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  public static extern unsafe int DeleteFileW(char* p0);

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int FindNextFileW(void* p0, _WIN32_FIND_DATAW* p1);

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe void* FindFirstFileW(char* p0, _WIN32_FIND_DATAW* p1);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int RegCloseKey(HKEY__* p0);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe std.aa* StringConstruct(std.aa* p0);

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int PathFileExistsW(char* p0);

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe std.aa* StringConcat(std.aa* p0, std.aa* p1, char* p2);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe char* StringCStr(std.aa* p0);

  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  public static extern unsafe int CreateDirectoryW(char* p0, _SECURITY_ATTRIBUTES* p1);

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe std.aa* StringConstruct(std.aa* p0, char* p1);

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe uint GetTempPathW(uint p0, char* p1);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* NewArray(uint p0);

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void StringDestroy(std.aa* p0);

  [MethodImpl(MethodImplOptions.Unmanaged)]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe uint StringLength(std.aa* p0);

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
  [SuppressUnmanagedCodeSecurity]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe std.aa* StringConstruct(std.aa* p0, std.aa* p1);

  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int RegOpenKeyExW(HKEY__* p0, char* p1, uint p2, uint p3, HKEY__** p4);

  [SuppressUnmanagedCodeSecurity]
  [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int RegCreateKeyExW(HKEY__* p0, char* p1, uint p2, char* p3, uint p4, uint p5, _SECURITY_ATTRIBUTES* p6, HKEY__** p7, uint* p8);

  /// <summary>
  /// Trace: a __native_dllmain_reason of uint.MaxValue returns true at once. Otherwise a
  /// __native_vcclrit_reason other than uint.MaxValue returns true. Otherwise the result is true
  /// only when the dllmain reason is neither 1 nor 0, so a reason of 1 gives false and a reason of
  /// 2 gives true.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool CheckNativeLoadReason()
  {
    if (Module1.__native_dllmain_reason == uint.MaxValue)
      return true;
    if (Module1.__native_vcclrit_reason != uint.MaxValue)
      return true;
    return Module1.__native_dllmain_reason != 1U && Module1.__native_dllmain_reason != 0U;
  }

  /// <summary>
  /// Ignores cookie and always returns 0. The KeepAlive on a boxed constant has no effect on the
  /// result.
  /// </summary>
  internal static unsafe int NoOpCallback(void* cookie)
  {
    GC.KeepAlive((object) int.MaxValue);
    return 0;
  }

  /// <summary>
  /// &amp;&amp; binds tighter than ||, so this is true when kt() holds and ca is false, or when
  /// ku() holds, cc is false and the native startup state is still __uninitialized.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool NeedsInitialization()
  {
    return Module1.kt() && !Module1.ca || Module1.ku() && !Module1.cc && Module1.__native_startup_state == __enative_startup_state.__uninitialized;
  }

  /// <summary>
  /// Each Reset method below writes one static back to its starting value and touches no other
  /// state.
  /// </summary>
  internal static void ResetModuleEntered()
  {
    Module1.moduleEntered = 0;
  }

  internal static void ResetUnloadStarted()
  {
    Module1.unloadStarted = 0;
  }

  internal static void ResetDefaultDomainFlag()
  {
    Module1.defaultDomainFlag = false;
  }

  internal static void ResetProgressState3()
  {
    Module1.progressState3 = Progress.State.Uninitialized;
  }

  internal static void ResetProgressState2()
  {
    Module1.progressState2 = Progress.State.Uninitialized;
  }

  internal static void ResetProgressState4()
  {
    Module1.progressState4 = Progress.State.Uninitialized;
  }

  internal static void ResetProgressState1()
  {
    Module1.progressState1 = Progress.State.Uninitialized;
  }

  /// <summary>
  /// Stores the failure message in the handle slot first, so that if kw() throws, the caller's
  /// error path can report which step failed.
  /// </summary>
  internal static unsafe void InitializeDefaultAppDomain(LanguageSupport* LanguageSupport)
  {
    Module1.SetHandleTarget((d*) LanguageSupport, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
    Module1.kw();
  }

  /// <summary>
  /// Records the message for this step, then hooks DomainUnload so the module runs its unload logic
  /// when the domain unloads.
  /// </summary>
  [DebuggerStepThrough]
  internal static unsafe void InitializeUninitializer(LanguageSupport* LanguageSupport)
  {
    Module1.SetHandleTarget((d*) LanguageSupport, "The C++ module failed to load during registration for the unload events.\n");
    Module1.RegisterModuleUninitializer(new EventHandler(Module1.DomainUnload));
  }

  internal static void UninitializeAppDomain()
  {
    Module1._app_exit_callback();
  }

  /// <summary>
  /// Runs _exit_callback and clears ca and cc. _cexit runs, and the native startup state is reset,
  /// only while cg is set; cg is then cleared, so a second call skips that branch. The cookie is
  /// ignored and the return value is always 0.
  /// </summary>
  internal static unsafe int UninitializeDefaultDomain(void* cookie)
  {
    Module1._exit_callback();
    Module1.ca = false;
    if (Module1.cg)
    {
      Module1._cexit();
      Module1.__native_startup_state = __enative_startup_state.__uninitialized;
      Module1.cg = false;
    }
    Module1.cc = false;
    return 0;
  }

  /// <summary>
  /// The method is prepared ahead of time with a reliability contract, so it can run during domain
  /// unload without further JIT compilation. The two early returns make it do nothing for a module
  /// never entered and nothing on any call after the first.
  /// </summary>
  [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
  [PrePrepareMethod]
  internal static void DomainUnload(object source, EventArgs arguments)
  {
    if (Module1.moduleEntered == 0)
      return;
    if (Interlocked.Exchange(ref Module1.unloadStarted, 1) != 0)
      return;
    // The counter is decremented before the app-domain exit callbacks run, and ln() runs only when
    // this decrement reaches zero. Example: with cd at 2 it becomes 1, the callbacks still run,
    // and ln() is skipped.
    bool flag = Interlocked.Decrement(ref Module1.cd) == 0;
    Module1._app_exit_callback();
    if (!flag)
      return;
    Module1.ln();
  }

  /// <summary>
  /// Undoes the increment Initialize made when loading fails. The decrement and the ln() call
  /// follow the same rule as DomainUnload. Any exception raised here is reported together with the
  /// original load failure through ThrowNestedModuleLoadException.
  /// </summary>
  [DebuggerStepThrough]
  [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
  internal static unsafe void Cleanup(LanguageSupport* LanguageSupport, Exception innerException)
  {
    try
    {
      int num2 = Interlocked.Decrement(ref Module1.cd);
      Module1.UninitializeAppDomain();
      if (num2 != 0)
        return;
      Module1.ln();
    }
    catch (Exception ex1)
    {
      // The plain catch below handles thrown objects that are not Exception, so the nested report
      // gets null as its second argument.
      Module1.ThrowNestedModuleLoadException(innerException, ex1);
    }
    catch
    {
      Module1.ThrowNestedModuleLoadException(innerException, (Exception) null);
    }
  }

  /// <summary>
  /// Brackets module loading. A generic failure message is stored, the shared counter is
  /// incremented, and lk runs. On any failure the increment is undone and a load exception is
  /// thrown that carries the message of the last step that set one.
  /// </summary>
  [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
  [DebuggerStepThrough]
  internal static unsafe void Initialize(LanguageSupport* LanguageSupport)
  {
    bool flag = false;
    RuntimeHelpers.PrepareConstrainedRegions();
    try
    {
      Module1.SetHandleTarget((d*) LanguageSupport, "The C++ module failed to load.\n");
      RuntimeHelpers.PrepareConstrainedRegions();
      // The empty try with the increment in finally, inside a prepared constrained region, means
      // the increment and flag = true cannot be split by a thread abort, so flag always tells
      // whether Cleanup has an increment to undo.
      try
      {
      }
      finally
      {
        Interlocked.Increment(ref Module1.cd);
        flag = true;
      }
      Module1.lk(LanguageSupport);
    }
    catch (Exception ex1)
    {
      // Cleanup runs only when the increment happened. Calling it otherwise would decrement a
      // counter this call never raised.
      if (flag)
        Module1.Cleanup(LanguageSupport, ex1);
      // GetHandleTarget returns the message most recently stored by SetHandleTarget. If lk changed
      // it through its own SetHandleTarget calls, the exception carries that later text.
      Module1.ThrowModuleLoadException(Module1.GetHandleTarget((d*) LanguageSupport), ex1);
    }
    catch
    {
      if (flag)
        Module1.Cleanup(LanguageSupport, (Exception) null);
      Module1.ThrowModuleLoadException(Module1.GetHandleTarget((d*) LanguageSupport), (Exception) null);
    }
  }

  /// <summary>
  /// This must run before any SetHandleTarget or GetHandleTarget on the same structure, because
  /// those read the handle that AllocateHandle writes into the first int.
  /// </summary>
  internal static unsafe LanguageSupport* ConstructLanguageSupport(LanguageSupport* LanguageSupport)
  {
    Module1.AllocateHandle((d*) LanguageSupport);
    return LanguageSupport;
  }

  /// <summary>
  /// Frees the handle slot and zeroes it. Pair it with one ConstructLanguageSupport call.
  /// </summary>
  internal static unsafe void DestructLanguageSupport(LanguageSupport* LanguageSupport)
  {
    Module1.FreeHandle((d*) LanguageSupport);
  }

  /// <summary>
  /// Allocates a normal GCHandle with a null target and stores its value, cut to 32 bits, in the
  /// first int of the structure. That slot is the only place the handle is kept, so it stays
  /// allocated until FreeHandle.
  /// </summary>
  [DebuggerStepThrough]
  internal static unsafe d* AllocateHandle(d* d)
  {
    IntPtr gcHandle = (IntPtr) GCHandle.Alloc((object) null);
    *(int*) d = (int) (uint) gcHandle.ToPointer();
    return d;
  }

  /// <summary>
  /// Rebuilds the GCHandle from the first int, frees it, and writes zero, so the slot no longer
  /// holds a freed handle value.
  /// </summary>
  [DebuggerStepThrough]
  internal static unsafe void FreeHandle(d* d)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) d);
    gcHandle.Free();
    *(int*) d = 0;
  }

  /// <summary>
  /// Points the stored handle at message. The string stays reachable through the handle until it is
  /// replaced or the handle is freed, and the same pointer is returned for chaining.
  /// </summary>
  [DebuggerStepThrough]
  internal static unsafe d* SetHandleTarget(d* d, string message)
  {
    IntPtr gcHandle = new IntPtr(*(int*) d);
    GCHandle target = (GCHandle) gcHandle;
    string str = message;
    target.Target = (object) str;
    return d;
  }

  /// <summary>
  /// Returns the handle's target cast to string. This is null before any SetHandleTarget, and a
  /// non-string target would throw InvalidCastException.
  /// </summary>
  internal static unsafe string GetHandleTarget(d* d)
  {
    IntPtr gcHandle = new IntPtr(*(int*) d);
    GCHandle target = (GCHandle) gcHandle;
    return (string) target.Target;
  }

  /// <summary>
  /// Returns the GCHandle kept in lockHandle, boxed, or null when lockHandle is null.
  /// </summary>
  [DebuggerStepThrough]
  internal static unsafe ValueType GetLockObject()
  {
    void* pvObject = Module1.lockHandle;
    if (pvObject != null)
    {
      IntPtr intPtrToPv = new IntPtr(pvObject);
      return (ValueType) GCHandle.FromIntPtr(intPtrToPv);
    }
    return (ValueType) null;
  }

  [DebuggerStepThrough]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool IsLockInitialized()
  {
    return Module1.ma() != null;
  }

  /// <summary>
  /// When IsLockInitialized reports false, a new object is handed to lz, lockHandle is cleared
  /// beforehand, and the count restarts at 0. Every call then adds one, so the first call leaves
  /// lockCount at 1.
  /// </summary>
  [DebuggerStepThrough]
  internal static unsafe void AddLockReference()
  {
    if (!Module1.IsLockInitialized())
    {
      object obj = new object();
      Module1.lockHandle = (void*) 0;
      Module1.lz(obj);
      Module1.lockCount = 0;
    }
    Module1.lockCount = Module1.lockCount + 1;
  }

  /// <summary>
  /// Adds a reference first and then reports whether the lock exists. Callers that get true have
  /// taken a reference, which ReleaseLockReference must later drop.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  [DebuggerStepThrough]
  internal static bool EnsureLock()
  {
    Module1.AddLockReference();
    return Module1.IsLockInitialized();
  }

  /// <summary>
  /// Drops one reference, and only when the count reaches exactly 0 does it call mb(). An extra
  /// release with the count already at 0 takes it to -1 and skips mb().
  /// </summary>
  [DebuggerStepThrough]
  internal static void ReleaseLockReference()
  {
    Module1.lockCount = Module1.lockCount - 1;
    if (Module1.lockCount != 0)
      return;
    Module1.mb();
  }

  /// <summary>
  /// Returns 0 without allocating when EnsureLock fails, and 1 after allocating the list. 128 bytes
  /// hold 32 slots of 4 bytes, which matches the 32-bit pointer width used throughout this file.
  /// </summary>
  [DebuggerStepThrough]
  internal static unsafe int _initatexit_m()
  {
    int num1 = 0;
    if (Module1.EnsureLock())
    {
      IntPtr num2 = Marshal.AllocHGlobal(128);
      // co and cp both start at the same encoded pointer to the block, which marks the list as
      // empty. cn records the capacity of 32 slots.
      Module1.co = (delegate*<void>*) Module1._encode_pointer(num2.ToPointer());
      Module1.cp = Module1.co;
      Module1.cn = 32U;
      num1 = 1;
    }
    return num1;
  }

  /// <summary>
  /// Returns 1 even when EnsureLock fails and nothing is allocated, so callers cannot tell from the
  /// result whether the list exists.
  /// </summary>
  [DebuggerStepThrough]
  internal static unsafe int _initatexit_app_domain()
  {
    if (Module1.EnsureLock())
    {
      IntPtr num = Marshal.AllocHGlobal(128);
      Module1.__onexitbegin_app_domain = (delegate*<void>*) Module1._encode_pointer(num.ToPointer());
      Module1.__onexitend_app_domain = Module1.__onexitbegin_app_domain;
      Module1.__exit_list_size_app_domain = 32U;
    }
    return 1;
  }

  /// <summary>
  /// Uses the ThisModule type only to reach the module it lives in.
  /// </summary>
  [DebuggerStepThrough]
  internal static ModuleHandle GetModuleHandle()
  {
    return typeof (ThisModule).Module.ModuleHandle;
  }

  /// <summary>
  /// The pointer value itself is treated as a metadata method token. It is resolved in this module
  /// to a runtime method handle, and that method's native entry point is returned as a callable
  /// pointer.
  /// </summary>
  [DebuggerStepThrough]
  internal static unsafe delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
  {
    ModuleHandle moduleHandle = Module1.GetModuleHandle();
    RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int) (void*) methodToken);
    IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
    return (delegate*<void*>) functionPointer.ToPointer();
  }

  /// <summary>
  /// The source pointer is the int at byte offset 4 and the target pointer is the int at offset 8.
  /// ImageStreamSetSource writes offset 4, so a set followed by a get returns the same pointer.
  /// </summary>
  internal static unsafe IImageStream* ImageStreamGetSource(CImageStream* pImageStream)
  {
    return (IImageStream*) *(int*) ((IntPtr) pImageStream + 4);
  }

  internal static unsafe IImageStream* ImageStreamGetTarget(CImageStream* pImageStream)
  {
    return (IImageStream*) *(int*) ((IntPtr) pImageStream + 8);
  }

  internal static unsafe void ImageStreamSetSource(CImageStream* pImageStream, IImageStream* pSource)
  {
    *(int*) ((IntPtr) pImageStream + 4) = (int) (uint) (void*) pSource;
  }

  /// <summary>
  /// The BMP encoder hooks report a single page and ignore format data and properties, so setting
  /// any BMP property has no effect.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool BmpEncoderIsMultiPage(CBmpEncoder* pBmpEncoder)
  {
    return false;
  }

  internal static unsafe void BmpEncoderSetFormatData(CBmpEncoder* pBmpEncoder, int inFmtId, void* pData)
  {
  }

  internal static unsafe void BmpEncoderGetFormatData(CBmpEncoder* pBmpEncoder, int inFmtId, void* pData)
  {
  }

  internal static unsafe void BmpEncoderSetProperty(CBmpEncoder* pBmpEncoder, string key, object data)
  {
  }

  /// <summary>
  /// Writes a zero byte at offset 24 of the file encoder structure and touches nothing else.
  /// </summary>
  internal static unsafe void FileEncoderClearFlag(CFileEncoder* pFileEncoder)
  {
    *(sbyte*) ((IntPtr) pFileEncoder + 24) = (sbyte) 0;
  }

  internal static unsafe void EncoderStreamSetFormatData(CEncoderStream* pStream, int inFmtId, void* pData)
  {
  }

  internal static unsafe void EncoderStreamGetFormatData(CEncoderStream* pStream, int inFmtId, void* pData)
  {
  }

  internal static unsafe void EncoderStreamSetProperty(CEncoderStream* pStream, string key, object data)
  {
  }

  /// <summary>
  /// Maps a short error code to a result. For example, -5 gives IENC_ERR_CANCELED, 221 gives
  /// IENC_ERR_WRITE, and any other value, including 0, gives IENC_ERR_FAILED.
  /// </summary>
  internal static unsafe IENC_RESULT EncoderStreamTranslateError(CEncoderStream* pStream, short err)
  {
    int num = (int) err;
    if (num != -5)
    {
      IENC_RESULT enumValue;
      if (num == 221)
        enumValue = IENC_RESULT.IENC_ERR_WRITE;
      else
        enumValue = IENC_RESULT.IENC_ERR_FAILED;
      return enumValue;
    }
    return IENC_RESULT.IENC_ERR_CANCELED;
  }

  /// <summary>
  /// The stream hooks below ignore the stream. Status is always 0, start and finish do nothing, and
  /// the stream always reports ready and valid.
  /// </summary>
  internal static unsafe int EncoderStreamGetStatus(CEncoderStream* pStream)
  {
    return 0;
  }

  internal static unsafe void EncoderStreamOnStart(CEncoderStream* pStream)
  {
  }

  internal static unsafe void EncoderStreamOnFinish(CEncoderStream* pStream)
  {
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool EncoderStreamIsReady(CEncoderStream* pStream)
  {
    return true;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool EncoderStreamIsValid(CEncoderStream* pStream)
  {
    return true;
  }

  /// <summary>
  /// Ignores both the rate and the context pointer and always returns 1.
  /// </summary>
  internal static unsafe int ProgressCallback(byte rate, void* prv)
  {
    return 1;
  }

  /// <summary>
  /// Reads the GCHandle stored at offset 4 of the storage structure and casts its target to
  /// IFileNameStore; a target of another type throws InvalidCastException. The native
  /// null-terminated wide string is copied into a managed string before it is passed on.
  /// </summary>
  internal static unsafe void FileNameStorageAddFileName(CFileNameStorage* pStorage, char* fileName)
  {
    IntPtr gcHandle = new IntPtr(*(int*) ((IntPtr) pStorage + 4));
    GCHandle target = (GCHandle) gcHandle;
    string fileName1 = new string(fileName);
    ((IFileNameStore) target.Target).AddFileName(fileName1);
  }

  /// <summary>
  /// The generator keeps its handle at offset 8 and the storage keeps its handle at offset 4. Each
  /// free method releases the handle and zeroes its slot.
  /// </summary>
  internal static unsafe void FileNameGeneratorFreeHandle(CFileNameGenerator* pGenerator)
  {
    av* avPtr = (av*) ((IntPtr) pGenerator + 8);
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) avPtr);
    gcHandle.Free();
    *(int*) avPtr = 0;
  }

  internal static unsafe void FileNameStorageFreeHandle(CFileNameStorage* pStorage)
  {
    aw* awPtr = (aw*) ((IntPtr) pStorage + 4);
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) awPtr);
    gcHandle.Free();
    *(int*) awPtr = 0;
  }

  /// <summary>
  /// FreeGeneratorHandle and FreeStoreHandle do the same work on a slot pointer the caller
  /// supplies: free the handle whose value is the first int, then zero that int.
  /// </summary>
  [DebuggerStepThrough]
  internal static unsafe void FreeGeneratorHandle(av* h)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) h);
    gcHandle.Free();
    *(int*) h = 0;
  }

  /// <summary>
  /// The handle's target is cast to IFileNameGenerator, so a slot pointing at any other object
  /// throws InvalidCastException.
  /// </summary>
  internal static unsafe IFileNameGenerator GetGenerator(av* h)
  {
    IntPtr gcHandle = new IntPtr(*(int*) h);
    GCHandle target = (GCHandle) gcHandle;
    return (IFileNameGenerator) target.Target;
  }

  [DebuggerStepThrough]
  internal static unsafe void FreeStoreHandle(aw* h)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) h);
    gcHandle.Free();
    *(int*) h = 0;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool JpegEncoderIsMultiPage(EncoderImplementations.CJpegEncoder* pJpegEncoder)
  {
    return false;
  }

  /// <summary>
  /// Keys are compared with string ==, which is ordinal and case-sensitive. Unknown keys change
  /// nothing. data must box exactly the type each key expects: bool for the two flags and int for
  /// Quality. A boxed long, for example, throws InvalidCastException, and null throws
  /// NullReferenceException.
  /// </summary>
  internal static unsafe void JpegEncoderSetProperty(EncoderImplementations.CJpegEncoder* pJpegEncoder, string key, object data)
  {
    // HasEmbedICCProfile is a byte at offset 2573, IsProgressive a byte at offset 2572, and
    // Quality an int at offset 2576.
    if ("HasEmbedICCProfile" == key)
      *(bool*) ((IntPtr) pJpegEncoder + 2573) = (bool) data;
    if ("IsProgressive" == key)
      *(bool*) ((IntPtr) pJpegEncoder + 2572) = (bool) data;
    if ("Quality" != key)
      return;
    *(int*) ((IntPtr) pJpegEncoder + 2576) = (int) data;
  }

  /// <summary>
  /// Multi-page streams always report multi-page, unlike the BMP, JPEG and single TIFF encoders,
  /// which return false.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool MultiPageStreamIsMultiPage(CMultiplePageFileStream* pResultFS)
  {
    return true;
  }

  /// <summary>
  /// Writes the static ie into offset 12 only when qg accepts the stream. The byte at 2568 and the
  /// int at 2564 are then set to 1 in every case.
  /// </summary>
  internal static unsafe void MultiPageStreamInitialize(CMultiplePageFileStream* pResultFS)
  {
    if (Module1.qg(pResultFS))
      *(int*) ((IntPtr) pResultFS + 12) = (int) Module1.ie;
    *(sbyte*) ((IntPtr) pResultFS + 2568) = (sbyte) 1;
    *(int*) ((IntPtr) pResultFS + 2564) = 1;
  }

  /// <summary>
  /// The values go into the statics ia and hz, which are shared by every stream and are not stored
  /// per stream, so the last call wins for all later MultiPageStreamApplyDefaults calls.
  /// </summary>
  internal static void SetMultiPageDefaults([MarshalAs(UnmanagedType.U1)] bool in_bCreateAll, uint in_dwPageNumber)
  {
    Module1.ia = in_bCreateAll;
    Module1.hz = in_dwPageNumber;
  }

  /// <summary>
  /// Copies the shared defaults into the same two slots MultiPageStreamInitialize sets to 1, and
  /// only when qg accepts the stream. Calling it after Initialize replaces those 1s, while calling
  /// it before lets Initialize overwrite the defaults.
  /// </summary>
  internal static unsafe void MultiPageStreamApplyDefaults(CMultiplePageFileStream* pResultFS)
  {
    if (Module1.qg(pResultFS))
    {
      *(bool*) ((IntPtr) pResultFS + 2568) = Module1.ia;
      *(int*) ((IntPtr) pResultFS + 2564) = (int) Module1.hz;
    }
  }

  /// <summary>
  /// Returns the raw int at offset 2560 with no range check.
  /// </summary>
  internal static unsafe int MultiPageStreamGetPageCount(CMultiplePageFileStream* pResultFS)
  {
    return *(int*) ((IntPtr) pResultFS + 2560);
  }

  /// <summary>
  /// Same keys as TiffEncoderSetProperty, but every offset is 16 bytes higher. For example,
  /// HasEmbedICCProfile is at 2588 here and at 2572 there. The same ordinal key matching and exact
  /// unboxing rules apply.
  /// </summary>
  internal static unsafe void MultiTiffEncoderSetProperty(EncoderImplementations.CMultiTIFFEncoder* pTiffEncoder, string key, object data)
  {
    if ("HasEmbedICCProfile" == key)
      *(bool*) ((IntPtr) pTiffEncoder + 2588) = (bool) data;
    if ("BWCompression" == key)
      *(int*) ((IntPtr) pTiffEncoder + 2592) = (int) data;
    if ("ColorCompression" == key)
      *(int*) ((IntPtr) pTiffEncoder + 2596) = (int) data;
    if ("ByteOrder" == key)
      *(int*) ((IntPtr) pTiffEncoder + 2600) = (int) data;
    if ("Quality" != key)
      return;
    *(int*) ((IntPtr) pTiffEncoder + 2604) = (int) data;
  }

  /// <summary>
  /// A null settings object leaves the encoder untouched. Booleans are written as bytes of 0 or 1,
  /// so the checked casts never overflow. Integers go to their slots, and each string goes to a
  /// fixed buffer with the size given beside it.
  /// </summary>
  internal static unsafe void PdfEncoderApplySettings(EncoderImplementations.CPDFEncoder* pPdfEncoder, EncoderImplementations.PDFEncoderSettings settings)
  {
    if (settings == null)
      return;
    *(sbyte*) ((IntPtr) pPdfEncoder + 2580) = checked (settings.AutoRotate ? (sbyte) 1 : (sbyte) 0);
    *(sbyte*) ((IntPtr) pPdfEncoder + 2581) = checked (settings.CreateAll ? (sbyte) 1 : (sbyte) 0);
    *(int*) ((IntPtr) pPdfEncoder + 2616) = settings.MaxPageNumber;
    *(sbyte*) ((IntPtr) pPdfEncoder + 2582) = checked (settings.IsPdfA ? (sbyte) 1 : (sbyte) 0);
    *(sbyte*) ((IntPtr) pPdfEncoder + 2584) = checked (settings.IsDenyPrint ? (sbyte) 1 : (sbyte) 0);
    *(sbyte*) ((IntPtr) pPdfEncoder + 2583) = checked (settings.IsDenyEdit ? (sbyte) 1 : (sbyte) 0);
    *(sbyte*) ((IntPtr) pPdfEncoder + 2585) = checked (settings.HasSearchText ? (sbyte) 1 : (sbyte) 0);
    *(int*) ((IntPtr) pPdfEncoder + 2600) = settings.PaperOrientation;
    *(int*) ((IntPtr) pPdfEncoder + 2608) = settings.MarginUnit;
    *(int*) ((IntPtr) pPdfEncoder + 2612) = settings.CompressionLevel;
    *(int*) ((IntPtr) pPdfEncoder + 2620) = settings.PaperSizeID;
    // Each size equals the distance to the next buffer. For example, 2884 - 2628 = 256, 3204 -
    // 3140 = 64 and 3429 - 3396 = 33, so the buffers sit back to back from 2628 to 3462.
    Module1.qw((sbyte*) ((IntPtr) pPdfEncoder + 2628), 256U, settings.CompressionName);
    Module1.qw((sbyte*) ((IntPtr) pPdfEncoder + 2884), 256U, settings.LanguageName);
    Module1.qw((sbyte*) ((IntPtr) pPdfEncoder + 3140), 64U, settings.MarginH);
    Module1.qw((sbyte*) ((IntPtr) pPdfEncoder + 3204), 64U, settings.MarginV);
    Module1.qw((sbyte*) ((IntPtr) pPdfEncoder + 3268), 64U, settings.PaperWidth);
    Module1.qw((sbyte*) ((IntPtr) pPdfEncoder + 3332), 64U, settings.PaperHeight);
    Module1.qw((sbyte*) ((IntPtr) pPdfEncoder + 3396), 33U, settings.OpenEncryptPassword);
    Module1.qw((sbyte*) ((IntPtr) pPdfEncoder + 3429), 33U, settings.PrivilegesEncryptPassword);
    *(sbyte*) ((IntPtr) pPdfEncoder + 2576) = (sbyte) 1;
  }

  /// <summary>
  /// Reads back the same offsets that PdfEncoderApplySettings writes. Any nonzero byte counts as
  /// true, and a null settings object is ignored.
  /// </summary>
  internal static unsafe void PdfEncoderReadSettings(EncoderImplementations.CPDFEncoder* pPdfEncoder, EncoderImplementations.PDFEncoderSettings settings)
  {
    if (settings == null)
      return;
    settings.AutoRotate = *(sbyte*) ((IntPtr) pPdfEncoder + 2580) != (sbyte) 0;
    settings.CreateAll = *(sbyte*) ((IntPtr) pPdfEncoder + 2581) != (sbyte) 0;
    settings.MaxPageNumber = *(int*) ((IntPtr) pPdfEncoder + 2616);
    settings.IsPdfA = *(sbyte*) ((IntPtr) pPdfEncoder + 2582) != (sbyte) 0;
    settings.IsDenyPrint = *(sbyte*) ((IntPtr) pPdfEncoder + 2584) != (sbyte) 0;
    settings.IsDenyEdit = *(sbyte*) ((IntPtr) pPdfEncoder + 2583) != (sbyte) 0;
    settings.HasSearchText = *(sbyte*) ((IntPtr) pPdfEncoder + 2585) != (sbyte) 0;
    settings.PaperOrientation = *(int*) ((IntPtr) pPdfEncoder + 2600);
    settings.MarginUnit = *(int*) ((IntPtr) pPdfEncoder + 2608);
    settings.CompressionLevel = *(int*) ((IntPtr) pPdfEncoder + 2612);
    settings.PaperSizeID = *(int*) ((IntPtr) pPdfEncoder + 2620);
    // Each buffer is read up to its first zero byte as 8-bit text, so the field keeps only what
    // sits before that terminator.
    settings.CompressionName = new string((sbyte*) ((IntPtr) pPdfEncoder + 2628));
    settings.LanguageName = new string((sbyte*) ((IntPtr) pPdfEncoder + 2884));
    settings.MarginH = new string((sbyte*) ((IntPtr) pPdfEncoder + 3140));
    settings.MarginV = new string((sbyte*) ((IntPtr) pPdfEncoder + 3204));
    settings.PaperWidth = new string((sbyte*) ((IntPtr) pPdfEncoder + 3268));
    settings.PaperHeight = new string((sbyte*) ((IntPtr) pPdfEncoder + 3332));
    settings.OpenEncryptPassword = new string((sbyte*) ((IntPtr) pPdfEncoder + 3396));
    settings.PrivilegesEncryptPassword = new string((sbyte*) ((IntPtr) pPdfEncoder + 3429));
  }

  /// <summary>
  /// Updates one field at a time through the offsets PdfEncoderApplySettings uses, without setting
  /// the byte at 2576. Keys are matched by ordinal string ==. A key that does not match leaves the
  /// encoder as it was, and a value of the wrong boxed type throws InvalidCastException.
  /// </summary>
  internal static unsafe void PdfEncoderSetProperty(EncoderImplementations.CPDFEncoder* pPdfEncoder, string key, object data)
  {
    if ("AutoRotate" == key)
      *(bool*) ((IntPtr) pPdfEncoder + 2580) = (bool) data;
    if ("CreateAll" == key)
      *(bool*) ((IntPtr) pPdfEncoder + 2581) = (bool) data;
    if ("MaxPageNumber" == key)
      *(int*) ((IntPtr) pPdfEncoder + 2616) = (int) data;
    if ("IsPdfA" == key)
      *(bool*) ((IntPtr) pPdfEncoder + 2582) = (bool) data;
    if ("IsDenyEdit" == key)
      *(bool*) ((IntPtr) pPdfEncoder + 2583) = (bool) data;
    if ("IsDenyPrint" == key)
      *(bool*) ((IntPtr) pPdfEncoder + 2584) = (bool) data;
    if ("HasSearchText" == key)
      *(bool*) ((IntPtr) pPdfEncoder + 2585) = (bool) data;
    if ("PaperOrientation" == key)
      *(int*) ((IntPtr) pPdfEncoder + 2600) = (int) data;
    if ("MarginUnit" == key)
      *(int*) ((IntPtr) pPdfEncoder + 2608) = (int) data;
    if ("CompressionLevel" == key)
      *(int*) ((IntPtr) pPdfEncoder + 2612) = (int) data;
    if ("PaperSizeID" == key)
      *(int*) ((IntPtr) pPdfEncoder + 2620) = (int) data;
    // String values go through qw with the same buffer sizes as PdfEncoderApplySettings: 256 for
    // the two names, 64 for margins and paper size, and 33 for each password.
    if ("CompressionName" == key)
      Module1.qw((sbyte*) ((IntPtr) pPdfEncoder + 2628), 256U, (string) data);
    if ("LanguageName" == key)
      Module1.qw((sbyte*) ((IntPtr) pPdfEncoder + 2884), 256U, (string) data);
    if ("MarginH" == key)
      Module1.qw((sbyte*) ((IntPtr) pPdfEncoder + 3140), 64U, (string) data);
    if ("MarginV" == key)
      Module1.qw((sbyte*) ((IntPtr) pPdfEncoder + 3204), 64U, (string) data);
    if ("PaperWidth" == key)
      Module1.qw((sbyte*) ((IntPtr) pPdfEncoder + 3268), 64U, (string) data);
    if ("PaperHeight" == key)
      Module1.qw((sbyte*) ((IntPtr) pPdfEncoder + 3332), 64U, (string) data);
    if ("OpenEncryptPassword" == key)
      Module1.qw((sbyte*) ((IntPtr) pPdfEncoder + 3396), 33U, (string) data);
    if ("PrivilegesEncryptPassword" != key)
      return;
    Module1.qw((sbyte*) ((IntPtr) pPdfEncoder + 3429), 33U, (string) data);
  }

  /// <summary>
  /// Writes the six image values as consecutive ints from offset 24 to 44, 4 bytes apart, and then
  /// clears the byte at offset 20. The getters below read those same offsets back unchanged.
  /// </summary>
  internal static unsafe void FileImageStreamSetInfo(CFileImageStream* pStream, int width, int height, int pixelType, int pixelBitDepth, int xResolution, int yResolution)
  {
    *(int*) ((IntPtr) pStream + 24) = width;
    *(int*) ((IntPtr) pStream + 28) = height;
    *(int*) ((IntPtr) pStream + 32) = pixelType;
    *(int*) ((IntPtr) pStream + 36) = pixelBitDepth;
    *(int*) ((IntPtr) pStream + 40) = xResolution;
    *(int*) ((IntPtr) pStream + 44) = yResolution;
    *(sbyte*) ((IntPtr) pStream + 20) = (sbyte) 0;
  }

  internal static unsafe int FileImageStreamGetWidth(CFileImageStream* pStream)
  {
    return *(int*) ((IntPtr) pStream + 24);
  }

  internal static unsafe int FileImageStreamGetHeight(CFileImageStream* pStream)
  {
    return *(int*) ((IntPtr) pStream + 28);
  }

  internal static unsafe int FileImageStreamGetPixelType(CFileImageStream* pStream)
  {
    return *(int*) ((IntPtr) pStream + 32);
  }

  internal static unsafe int FileImageStreamGetPixelBitDepth(CFileImageStream* pStream)
  {
    return *(int*) ((IntPtr) pStream + 36);
  }

  internal static unsafe int FileImageStreamGetXResolution(CFileImageStream* pStream)
  {
    return *(int*) ((IntPtr) pStream + 40);
  }

  internal static unsafe int FileImageStreamGetYResolution(CFileImageStream* pStream)
  {
    return *(int*) ((IntPtr) pStream + 44);
  }

  /// <summary>
  /// The file image stream keeps its source pointer at offset 4 and its target pointer at offset 8,
  /// the same layout the CImageStream helpers use.
  /// </summary>
  internal static unsafe IImageStream* FileImageStreamGetSource(CFileImageStream* pImageStream)
  {
    return (IImageStream*) *(int*) ((IntPtr) pImageStream + 4);
  }

  internal static unsafe IImageStream* FileImageStreamGetTarget(CFileImageStream* pImageStream)
  {
    return (IImageStream*) *(int*) ((IntPtr) pImageStream + 8);
  }

  internal static unsafe void FileImageStreamSetSource(CFileImageStream* pImageStream, IImageStream* pSource)
  {
    *(int*) ((IntPtr) pImageStream + 4) = (int) (uint) (void*) pSource;
  }

  /// <summary>
  /// Single-page TIFF reports false, while the multi-page TIFF variant is driven through the
  /// multi-page stream helpers.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool TiffEncoderIsMultiPage(EncoderImplementations.CTiffEncoder* pTiffEncoder)
  {
    return false;
  }

  /// <summary>
  /// The same key set and exact unboxing rules as the multi-page TIFF setter. Here
  /// HasEmbedICCProfile is a byte at 2572, and BWCompression, ColorCompression, ByteOrder and
  /// Quality are ints at 2576, 2580, 2584 and 2588.
  /// </summary>
  internal static unsafe void TiffEncoderSetProperty(EncoderImplementations.CTiffEncoder* pTiffEncoder, string key, object data)
  {
    if ("HasEmbedICCProfile" == key)
      *(bool*) ((IntPtr) pTiffEncoder + 2572) = (bool) data;
    if ("BWCompression" == key)
      *(int*) ((IntPtr) pTiffEncoder + 2576) = (int) data;
    if ("ColorCompression" == key)
      *(int*) ((IntPtr) pTiffEncoder + 2580) = (int) data;
    if ("ByteOrder" == key)
      *(int*) ((IntPtr) pTiffEncoder + 2584) = (int) data;
    if ("Quality" != key)
      return;
    *(int*) ((IntPtr) pTiffEncoder + 2588) = (int) data;
  }
}
