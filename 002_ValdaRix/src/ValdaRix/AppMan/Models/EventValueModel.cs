/*
 * Event value wrapper; the @ prefix keeps the field named plain value.
 */
namespace ValdaRix.AppMan.Models
{
    using Newtonsoft.Json;

    internal class EventValueModel
    {
        public string @value;

        public EventValueModel(string value)
        {
            this.@value = value;
        }
    }
}
