namespace TaldaTix.Tools.ModelManagement.Localization;

/// <summary>
/// Texts of model management and the name of the storage that keeps the model id in the project.
/// </summary>
public static class Language
{
    public const string model_id = "modelId";
    public const string Vietnam = "vi";
    public const string start_creating_new_model_English = "Model management on this project was not created. Do you want to create?";
    public const string start_creating_new_model_Vietnam = "Quản lý mô hình cho dự án này chưa được tạo. Bạn có muốn tạo không?";
    public const string display_confirm = "Confirm";
    public const string _touch_in_revit = "Create model id";
    public const string BIMS_display_information = "Model information of TaldaTix model management";
    public const string model_existed = "This model is already in model management.";
    public const string role_ = "isSelected";
}
