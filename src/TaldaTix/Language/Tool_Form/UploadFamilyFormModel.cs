/*
 * Texts of the upload-success message: a highlighted part and a description.
 */
namespace TaldaTix.Language.Tool_Form
{
    public class UploadFamilyFormModel
    {
        public string UploadFamilySuccessHeaderHighlight { get; set; }
        public string UploadFamilySuccessHeaderDesc { get; set; }
    }
}
