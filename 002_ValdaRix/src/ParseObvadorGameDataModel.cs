/*
 * Specializes the generic game data model for Obvador users and user data.
 */
using ValdaRix.Models;

public class ParseObvadorGameDataModel : GameDataModel<ParseObvadorUser, ParseObvadorUserData>
{

}
