using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace TaldaTix.Tools.Updates;

/// <summary>Authenticode verification via WinVerifyTrust (WINTRUST_ACTION_GENERIC_VERIFY_V2).
/// .NET does not verify Authenticode signatures on its own; without this the client would
/// trust whatever arrives at the install path.</summary>
internal static class Authenticode
{
    private const int TRUST_E_NOSIGNATURE = unchecked((int)0x800B0100);
    private const int TRUST_E_SUBJECT_FORM_UNKNOWN = unchecked((int)0x800B0003);
    private const int TRUST_E_PROVIDER_UNKNOWN = unchecked((int)0x800B0001);

    public enum Result
    {
        /// <summary>Signed by the expected publisher and the chain validates.</summary>
        Trusted,
        /// <summary>No Authenticode signature at all.</summary>
        Unsigned,
        /// <summary>Signed but the chain/timestamp failed or it was tampered with.</summary>
        Invalid,
        /// <summary>Validly signed, but by someone other than the expected publisher.</summary>
        WrongPublisher
    }

    /// <summary>
    /// Returns Trusted only when WinVerifyTrust returns 0 and the signer matches expectedPublisher.
    /// </summary>
    public static Result Check(string path, string expectedPublisher)
    {
        int result = Verify(path);

        // No signature / unknown subject form / unknown provider — all mean "no valid
        // signature here".
        if (result is TRUST_E_NOSIGNATURE or TRUST_E_SUBJECT_FORM_UNKNOWN or TRUST_E_PROVIDER_UNKNOWN)
            return Result.Unsigned;
        // Every other nonzero status, such as a chain, timestamp or hash failure, counts as a
        // broken signature rather than a missing one.
        if (result != 0)
            return Result.Invalid;

        try
        {
            // This runs only after WinVerifyTrust returned 0, so the signer certificate read here
            // is already chain-validated. Any exception maps to Invalid.
            X509Certificate cert = X509Certificate.CreateFromSignedFile(path);
            using X509Certificate2 cert2 = new X509Certificate2(cert);
            // Either the full subject (e.g. "CN=Foo Ltd, O=Foo Ltd, C=GB") or the simple name
            // alone ("Foo Ltd") may match, ignoring case.
            return string.Equals(cert.Subject, expectedPublisher, StringComparison.OrdinalIgnoreCase)
                   || string.Equals(cert2.GetNameInfo(X509NameType.SimpleName, false), expectedPublisher, StringComparison.OrdinalIgnoreCase)
                ? Result.Trusted
                : Result.WrongPublisher;
        }
        catch
        {
            return Result.Invalid;
        }
    }

    private static int Verify(string path)
    {
        WINTRUST_FILE_INFO fileInfo = new WINTRUST_FILE_INFO
        {
            cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)),
            pcwszFilePath = path
        };
        IntPtr filePtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)));
        try
        {
            // Passing false is required because the freshly allocated block holds garbage, and
            // true would try to free it as an old structure.
            Marshal.StructureToPtr(fileInfo, filePtr, false);

            WINTRUST_DATA data = new WINTRUST_DATA
            {
                cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA)),
                dwUIChoice = 2, // WTD_UI_NONE
                fdwRevocationChecks = 0, // no online revocation — works offline
                dwUnionChoice = 1, // WTD_CHOOSE_FILE
                pFile = filePtr,
                dwStateAction = 0, // WTD_STATEACTION_IGNORE: verify once, release everything
                dwProvFlags = 0x1000 // WTD_REVOCATION_CHECK_NONE
            };

            Guid action = GenericVerifyV2;
            return WinVerifyTrust(IntPtr.Zero, ref action, ref data);
        }
        finally
        {
            // DestroyStructure must run before FreeHGlobal: it frees the native copy of the path
            // string that StructureToPtr allocated, which would otherwise leak.
            Marshal.DestroyStructure(filePtr, typeof(WINTRUST_FILE_INFO));
            Marshal.FreeHGlobal(filePtr);
        }
    }

    // {00AAC56B-CD44-11d0-8CC2-00C04FC295EE} WINTRUST_ACTION_GENERIC_VERIFY_V2
    private static readonly Guid GenericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

    [DllImport("wintrust.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
    private static extern int WinVerifyTrust(IntPtr hwnd, ref Guid pgActionID, ref WINTRUST_DATA pWVTData);

    /// <summary>
    /// Field order and types must mirror the native WINTRUST_DATA exactly. cbStruct carries the
    /// size that wintrust.dll checks.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct WINTRUST_DATA
    {
        public uint cbStruct;
        public IntPtr pPolicyCallbackData;
        public IntPtr pSIPClientData;
        public uint dwUIChoice;
        public uint fdwRevocationChecks;
        public uint dwUnionChoice;
        public IntPtr pFile;
        public uint dwStateAction;
        public IntPtr hWVTStateData;
        public IntPtr pwszURLReference;
        public uint dwProvFlags;
        public uint dwUIContext;
        public IntPtr pSignatureSettings;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct WINTRUST_FILE_INFO
    {
        public uint cbStruct;
        [MarshalAs(UnmanagedType.LPWStr)] public string pcwszFilePath;
        public IntPtr hFile;
        public IntPtr pgKnownSubject;
    }
}
