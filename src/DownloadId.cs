/*
 * Declares nine request ids, from None as 0 to ScanDocumentFamilies as 8.
 */
namespace TaldaTix.Models.ModelessDialog;

public enum RequestId
{
    None,
    UploadFamily,
    DownloadFamily,
    Cloud,
    Cloud2,
    Screenshot,
    MigrateFamily3DPreview,
    BatchUploadFamilies,
    ScanDocumentFamilies
}
