/*
 * Defines a three-stage Revit command contract, with pre, main and post steps each returning an
 * outcome, a message and an error code.
 */
using Autodesk.Revit.UI;

namespace TaldaTix.Models.RevitCommand
{
    public enum RevitBaseCommandResponseResult
    {
        /// <summary>
        /// SUCCESS is the first member, so it is this enum's default value.
        /// </summary>
        SUCCESS,
        FAILURE,
        CANCELLED
    }
    public interface IRevitBaseCommandResult
    {
        public RevitBaseCommandResponseResult Result { get; set; }
        public string Message { get; set; }
        public RevitCommandErrorCode.RevitCommandErrorCode ErrorCode { get; set; }
    }

    public interface IRevitCommand
    {
        IRevitBaseCommandResult PreExecute();
        IRevitBaseCommandResult Execute();
        IRevitBaseCommandResult PostExecute();
    }
}
