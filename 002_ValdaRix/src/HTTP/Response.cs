namespace HTTP
{
    /// <summary>
    /// What the server answered: the HTTP status code and the body as text.
    /// </summary>
    public class Response
    {
        public int status;
        public string Text;

        public Response(int status, string text)
        {
            this.status = status;
            Text = text;
        }
    }
}
