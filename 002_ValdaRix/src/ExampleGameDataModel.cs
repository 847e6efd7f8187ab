/*
 * Example game data holding a selected item and an item array of single-integer models.
 */
using ValdaRix.Models;

public class ExampleGameDataModel : GameDataModel<ExampleObvadorUser, ExampleObvadorUserData>
{
    public ExampleModel SelectedExampleItem;
    public ExampleModel[] ExampleGameItems;
}

public class ExampleModel
{
    public int ExampleItemInt;
}
