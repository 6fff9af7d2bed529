/*
 * Declares a URL-encoding service that returns the encoded form of a string.
 */
namespace RenraTec.Http
{
    public interface ICRHttp
    {
        string UrlEncode(string str);
    }
}
