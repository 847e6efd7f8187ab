/*
 * Fixes AppInstallInformer's four type parameters to this game's concrete types.
 */
using ValdaRix;

public class ThisAppInstallInformer : AppInstallInformer<ThisObvador, ThisObvadorUser, ThisGameDataModel,ThisObvadorUserData> {

}
