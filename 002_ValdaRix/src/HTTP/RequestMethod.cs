/*
 * Names the three HTTP verbs a request can use.
 */
namespace HTTP
{
    public enum RequestMethod
    {
        GET,
        POST,
        PUT
    }
}
