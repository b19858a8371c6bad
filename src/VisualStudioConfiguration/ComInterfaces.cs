/*
 * Declares managed views of COM interfaces from the Visual Studio setup configuration API, so that
 * setup instances, package references and property stores can be read through runtime-callable
 * wrappers. Each interface is IUnknown-based, so its methods map to vtable slots in declaration
 * order, and each Guid must match the native interface ID.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Setup.Configuration;

#pragma warning disable CS1591

namespace VisualStudioConfiguration
{
    [ComImport]
    [Guid("6380BCFF-41D3-4B2E-8B2E-BF8A6810C848")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumSetupInstances
    {
        /// <summary>
        /// Follows the COM enumerator pattern: it asks for up to celt instances, fills rgelt, and
        /// reports how many arrived in pceltFetched, where fewer than requested means the end was
        /// reached.
        /// </summary>
        void Next(
            [In] [MarshalAs(UnmanagedType.U4)] int celt,
            [Out]
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.Interface)]
            ISetupInstance[] rgelt,
            [Out] [MarshalAs(UnmanagedType.U4)] out int pceltFetched);

        void Skip([In] [MarshalAs(UnmanagedType.U4)] int celt);

        void Reset();

        [return: MarshalAs(UnmanagedType.Interface)]
        IEnumSetupInstances Clone();
    }

    [ComImport]
    [Guid("DA8D8A16-B2B6-4487-A2F1-594CCCCD6BF5")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISetupPackageReference
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetId();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetVersion();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetChip();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetLanguage();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetBranch();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetType();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetUniqueId();

        /// <summary>
        /// VariantBool marshals the native VARIANT_BOOL, where true is -1, to a managed bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsExtension();
    }

    [ComImport]
    [Guid("c601c175-a3be-44bc-91f6-4568d230fc83")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISetupPropertyStore
    {
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        string[] GetNames();

        object GetValue([In] [MarshalAs(UnmanagedType.LPWStr)] string pwszName);
    }

    [Flags]
    public enum InstanceState : uint
    {
        None = 0,
        Local = 1,
        Registered = 2,
        NoRebootRequired = 4,
        NoErrors = 8,
        /// <summary>
        /// Complete is uint.MaxValue, with every bit set, so a state such as Local|Registered (3),
        /// or even all four named flags together (15), does not equal it.
        /// </summary>
        Complete = uint.MaxValue
    }
}
