/*
 * Defines serializable request models: a plain login payload and a set of app and device
 * properties that ToDictionary turns into a string-keyed dictionary. Every property is held as a
 * string, including the platform flags.
 */
using System;
using System.Collections.Generic;
using ValdaRix.AppMan.Models;
using UnityEngine;

namespace ValdaRix.Models {
    [Serializable]
    public class LoginRequestModel
    {
        public string userId;
        public string deviceId;
        public string deviceName;
        public string deviceModel;
        public string deviceType;
    }

    class ObvadorBaseEvents : AppManItemCollectionModel {

        /// <summary>
        ///  app's version
        /// </summary>
        public string version;
        public string platform;
        public string installMode;
        public string isMobilePlatform;
        public string isConsolePlatform;
        public string operatingSystem;
        public string deviceModel;
        public string deviceType;
        public string socialId;

        /// <summary>
        /// Adds all nine fields under keys equal to their field names. Null fields are kept as
        /// entries with null values rather than being left out.
        /// </summary>
        public override Dictionary<string, object> ToDictionary()
        {
            Dictionary<string, object> res = new Dictionary<string, object>();

            res.Add("version", version);
            res.Add("platform", platform);
            res.Add("installMode", installMode);
            res.Add("isMobilePlatform", isMobilePlatform);
            res.Add("isConsolePlatform", isConsolePlatform);
            res.Add("operatingSystem", operatingSystem);
            res.Add("deviceModel", deviceModel);
            res.Add("deviceType", deviceType);
            res.Add("socialId", socialId);

            return res;
        }
    }
}
