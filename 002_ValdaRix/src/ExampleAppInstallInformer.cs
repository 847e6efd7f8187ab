/*
 * Closes the install informer over the example Obvador, user and data types.
 */
using ValdaRix;

public class ExampleAppInstallInformer : AppInstallInformer<ExampleObvador, ExampleObvadorUser, ExampleGameDataModel, ExampleObvadorUserData>
{}
