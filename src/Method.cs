/*
 * Declares seven request methods, from Get as 0 to Patch as 6.
 */
namespace TaldaTix.HTTPServices.Http;

public enum Method
{
    Get,
    Post,
    Put,
    Delete,
    Head,
    Options,
    Patch
}
