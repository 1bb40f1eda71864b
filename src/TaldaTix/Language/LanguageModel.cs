/*
 * Holds the loaded texts as one shared Instance, with one group model per area of the add-in;
 * Instance is null until it is set, which is why readers reach it with null-conditional access.
 */
namespace TaldaTix.Language
{
    public partial class LanguageModel
    {
        public static LanguageModel Instance { get; set; }

        public RibbonPanelModel RibbonPanel { get; set; }
        public ToolFormModel ToolForm { get; set; }
        public UpdateLanguageModel Update { get; set; }
        public TaskLogModel TaskLog { get; set; }
        public MeshEntityModel MeshEntity { get; set; }
        public MessageModel Message { get; set; }
        public RevitCommandErrorCodeModel RevitCommandErrorCode { get; set; }
        public GeneralModel General { get; set; }
        public CommonLogModel CommonLog { get; set; }
        public CommonModel Common { get; set; }
    }
}
