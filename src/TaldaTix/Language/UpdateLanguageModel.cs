/*
 * Holds a set of string properties, each given a default by a call on k.zv when the object is
 * constructed, so a fresh instance has all of them filled and any setter can overwrite one
 * afterward.
 */
namespace TaldaTix.Language
{
    public class UpdateLanguageModel
    {
        /// <summary>
        /// Property initializers run in declaration order during construction, so these calls
        /// happen again for each new instance, from Title down to Close.
        /// </summary>
        public string Title { get; set; } = k.zv.nnc();
        public string ButtonName { get; set; } = k.zv.nnd();
        public string ButtonInstruct { get; set; } = k.zv.nne();
        public string Ready { get; set; } = k.zv.nnf();
        public string ReadyMandatory { get; set; } = k.zv.nng();
        public string Deferred { get; set; } = k.zv.nnh();
        public string Installed { get; set; } = k.zv.nni();
        public string UpToDate { get; set; } = k.zv.nnj();
        public string Checking { get; set; } = k.zv.nnk();
        public string CheckFailed { get; set; } = k.zv.nnl();
        public string ChecksOff { get; set; } = k.zv.nnm();
        public string CurrentVersion { get; set; } = k.zv.nnn();
        public string InstallOnClose { get; set; } = k.zv.nno();
        public string Later { get; set; } = k.zv.nnp();
        public string CheckNow { get; set; } = k.zv.nnq();
        public string TurnOffChecks { get; set; } = k.zv.nnr();
        public string TurnOnChecks { get; set; } = k.zv.nns();
        public string Close { get; set; } = k.zv.nnt();
    }
}
