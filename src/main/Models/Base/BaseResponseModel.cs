namespace TaldaTix.Models.Base
{
    /// <summary>
    /// Base of the models the server answers with
    /// </summary>
    public class BaseResponseModel
    {
    }
}
