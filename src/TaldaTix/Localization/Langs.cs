/*
 * All of these are const, so their values are copied into each assembly that reads them at compile
 * time; an edit here reaches a caller only once that caller is rebuilt.
 */
namespace TaldaTix.Localization;

/// <summary>
///     模板工具的固定文本：共享参数的 GUID 与参数前缀的默认值
/// </summary>
public static class Langs
{
    /// <summary>
    ///     参数前缀的默认值
    /// </summary>
    public const string s_formwork = "TaldaTix";

    /// <summary>
    /// Each of these is a GUID in text form that Guid.Parse reads as it stands.
    /// </summary>
    public const string i6a = "3f0c52a1-7a4e-4c36-9d51-0b5a6f1e2c01";
    public const string i6b = "3f0c52a1-7a4e-4c36-9d51-0b5a6f1e2c02";
    public const string i6c = "3f0c52a1-7a4e-4c36-9d51-0b5a6f1e2c03";
    public const string i6d = "3f0c52a1-7a4e-4c36-9d51-0b5a6f1e2c04";
    public const string i6e = "3f0c52a1-7a4e-4c36-9d51-0b5a6f1e2c05";
    public const string i6f = "3f0c52a1-7a4e-4c36-9d51-0b5a6f1e2c06";
    public const string i6g = "3f0c52a1-7a4e-4c36-9d51-0b5a6f1e2c07";
    public const string i6h = "3f0c52a1-7a4e-4c36-9d51-0b5a6f1e2c08";
    public const string i6i = "3f0c52a1-7a4e-4c36-9d51-0b5a6f1e2c09";
}
