using System.Text.Json.Serialization;

namespace TaldaTix.Models.Licensing
{
    /// <summary>
    /// How many of a plan can be sold in all; Plan.Remaining says how many are left.
    /// </summary>
    public class PlanLimit
    {
        [JsonPropertyName("total")]
        public int? Total { get; set; }
    }
}
