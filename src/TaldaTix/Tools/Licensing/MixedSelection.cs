using System.Collections.Generic;
using System.Linq;
using TaldaTix.Tools.Licensing.ViewModel;

namespace TaldaTix.Tools.Licensing
{
    /// <summary>
    /// The question a command asks when part of the selection needs a product the
    /// command does not cover: cancel, keep the rest, or unlock the product for all.
    /// </summary>
    public partial class MixedSelection
    {
        /// <summary>The command asking.</summary>
        public string Command { get; set; }

        /// <summary>The product that covers the rest, its key when the caller names it, and what it does.</summary>
        public string Product { get; set; }
        public string ProductKey { get; set; }
        public string ProductLead { get; set; }

        /// <summary>What the uncovered items are: columns, piles...</summary>
        public string ItemsName { get; set; }

        /// <summary>The uncovered items are parts of the selected elements.</summary>
        public bool Parts { get; set; }

        /// <summary>Some selected elements hold covered and uncovered parts.</summary>
        public bool Mixed { get; set; }

        /// <summary>How many elements were selected, and one line per uncovered item.</summary>
        public int Total { get; set; }
        public List<string> Items { get; set; } = new List<string>();

        /// <summary>Something is left to do when the uncovered items are left out.</summary>
        public bool HasRest => Parts || Total > Items.Count;

        public static string CommandName(string ribbonName) => ribbonName?.Replace("\r", " ").Replace("\n", " ").Trim();

        /// <summary>
        /// Whole elements the command does not cover, each with the reason.
        /// </summary>
        public static MixedSelection ForElements(string command, string productKey, string itemsName, int total, List<string> reasons)
            => new MixedSelection
            {
                Command = command,
                Product = LicensingText.Name(productKey),
                ProductKey = productKey,
                ProductLead = LicensingText.Tool(productKey)?.Lead,
                ItemsName = itemsName,
                Total = total,
                Items = reasons.ToList()
            };

        /// <summary>
        /// Parts of the selected elements that belong to another product, one type name per part.
        /// </summary>
        public static MixedSelection ForParts(string command, string keyPrefix, string productKey, string partsName, bool mixed, List<string> names)
            => new MixedSelection
            {
                Command = command,
                Product = LicensingText.Name(productKey),
                ProductKey = productKey,
                ProductLead = LicensingText.Tool(productKey)?.Lead,
                ItemsName = partsName,
                Parts = true,
                Mixed = mixed,
                Total = names.Count,
                Items = names.GroupBy(a => a).Select(a => $"{keyPrefix}{a.Key}{k.zv.ltc()}{a.Count()}").ToList()
            };

        /// <summary>
        /// The choice as it stands: the rest only when there is one, and all only while the
        /// licensing server says the product is active.
        /// </summary>
        public MixedChoice Decide(MixedChoice picked)
        {
            if (picked == MixedChoice.Rest && HasRest)
                return MixedChoice.Rest;

            if (picked == MixedChoice.Unlock && LicenseGate.IsActive(ProductKey))
                return MixedChoice.Unlock;

            return MixedChoice.Cancel;
        }
    }
}
