using System.Net;

/// <summary>
/// Holds one web request, its response and error text; all start null.
/// </summary>
public class LootsieRequestState {
	// Maintain the state of a request.
    public WebRequest webRequest;
    public WebResponse webResponse;
	public string errorMessage;
	
	public LootsieRequestState() {
        webRequest = null;
		webResponse = null;
        errorMessage = null;
    }

}
