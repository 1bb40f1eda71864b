/*
 * Declares three format choices: Json is 0, Xml 1, None 2.
 */
namespace TaldaTix.HTTPServices.Http;

public enum DataFormat
{
    Json,
    Xml,
    None
}
