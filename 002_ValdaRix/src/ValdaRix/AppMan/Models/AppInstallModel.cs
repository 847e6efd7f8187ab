/*
 * Body of the install report: the API key under appToken and the device id.
 */
namespace ValdaRix.AppMan.Models
{
    public class AppInstallModel
    {
        public string appToken;
        public string device;

        public AppInstallModel(string appManApiKey, string deviceId)
        {
            appToken = appManApiKey;
            device = deviceId;
        }
    }
}
