namespace TaldaTix.Tools.Licensing.ViewModel
{
    /// <summary>
    /// One line of the checkout's summary: what is paid for, and how much.
    /// </summary>
    public class SummaryLine
    {
        public string Name { get; set; }

        public string Amount { get; set; }
    }
}
