/*
 * Holds one tool bundle as read from JSON, where the "bundle" field maps to Id. It can format
 * itself as plain text or as HTML with the Id in bold.
 */
using Newtonsoft.Json;

namespace InstallApp.CoreNew.Services.ToolBundles
{
    public class ToolBundle
    {
        [JsonProperty("bundle")]
        public string Id { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        [JsonProperty("freeTextAvailable")]
        public bool CanHaveFreeText { get; set; }

        public override string ToString()
        {
            // Id "A1", Description "Drill" and Comment "spare" give "A1 Drill (spare)". A null or
            // empty Comment drops the bracketed part.
            return Id + " " + Description + (!string.IsNullOrEmpty(Comment) ? " (" + Comment + ")" : string.Empty);
        }

        public string ToHtmlString()
        {
            return "<b>" + Id + "</b> " + Description + (!string.IsNullOrEmpty(Comment) ? " (" + Comment + ")" : string.Empty);
        }

        /// <summary>
        /// The copy takes Id, Description and CanHaveFreeText, while Comment stays null.
        /// </summary>
        public ToolBundle Clone()
        {
            return new ToolBundle
            {
                Id = Id,
                Description = Description,
                CanHaveFreeText = CanHaveFreeText
            };
        }
    }
}
