/// <summary>
/// Response body shape for the example POST; only isSuccess and ExampleResultModel are read.
/// </summary>
public class ExampleRequestResponseModel
{
    public bool isSuccess;
    public string ExampleResultData;
    public ExampleModel ExampleResultModel;
}
