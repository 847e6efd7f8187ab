using ValdaRix.Models;

/// <summary>
/// Binds the user model to its data type.
/// </summary>
public class ExampleObvadorUser : ObvadorUser<ExampleObvadorUserData>
{
}

/// <summary>
/// Per-user data that is stored on top of ObvadorUserData.
/// </summary>
public class ExampleObvadorUserData : ObvadorUserData
{
    public string ExampleStringField;
    public int[] ExampleIntArray;
    public ExampleModel ExampleUserItem; 
}
