/*
 * Binds the generic app install informer to the Obvador types.
 */
using ValdaRix;

public class ParseAppInstallInformer : AppInstallInformer<ParseObvador, ParseObvadorUser, ParseObvadorGameDataModel, ParseObvadorUserData>
{
    
}
