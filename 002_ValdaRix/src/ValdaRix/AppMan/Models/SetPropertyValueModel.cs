/*
 * Property value wrapper used by both SetProperty and OverwriteProperty.
 */
namespace ValdaRix.AppMan.Models
{
    using Newtonsoft.Json;

    internal class SetPropertyValueModel
    {
        public string @value;

        public SetPropertyValueModel(string value)
        {
            this.@value = value;
        }
    }
}
