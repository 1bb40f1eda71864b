/*
 * Backs the copy window. Parameter names are gathered once from the elements it is given and
 * filtered by two search boxes. Copy hands the ids and the chosen names to CopyParameterHandler
 * and raises the external event. Revit then runs the handler, which calls ShowResult on this same
 * instance to update the status line. The element list is fixed when the window is built, so the
 * names and counts stay the same while it is open.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Language;
using TaldaTix.Language.Tool_Form;
using TaldaTix.Models.MVVM;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace TaldaTix.Tools.CopyParameter
{
    public class CopyParameterViewModel : BaseViewModel
    {
        private readonly List<Element> _elements;
        private readonly List<string> _sourceNames;
        private readonly List<string> _targetNames;
        private readonly CopyParameterHandler _handler;
        private readonly ExternalEvent _externalEvent;
        private string _searchSource = string.Empty;
        private string _searchTarget = string.Empty;
        private string _statusText;

        public CopyParameterFormModel Strings => LanguageModel.Instance.ToolForm.CopyParameterForm;

        /// <summary>
        /// Counts the elements given at construction, e.g. 5 gives "5 " followed by the localized
        /// summary text.
        /// </summary>
        public string ElementSummary => $"{_elements.Count} {Strings.ElementSummary}";

        public string SearchSource
        {
            get => _searchSource;
            // Null becomes an empty string, which keeps every name, because IndexOf with an empty
            // string returns 0. SourceParameters is raised as well so that the bound list filters
            // again.
            set { _searchSource = value ?? string.Empty; OnPropertyChanged(nameof(SearchSource)); OnPropertyChanged(nameof(SourceParameters)); }
        }

        public string SearchTarget
        {
            get => _searchTarget;
            set { _searchTarget = value ?? string.Empty; OnPropertyChanged(nameof(SearchTarget)); OnPropertyChanged(nameof(TargetParameters)); }
        }

        /// <summary>
        /// Rebuilt on each read as a case-insensitive substring match, e.g. the search "len" keeps
        /// both "Length" and "Cut Length".
        /// </summary>
        public List<string> SourceParameters => _sourceNames.Where(x => x.IndexOf(SearchSource, System.StringComparison.OrdinalIgnoreCase) >= 0).ToList();

        public List<string> TargetParameters => _targetNames.Where(x => x.IndexOf(SearchTarget, System.StringComparison.OrdinalIgnoreCase) >= 0).ToList();

        public string SelectedSource { get; set; }

        public string SelectedTarget { get; set; }

        public string StatusText
        {
            get => _statusText;
            set { _statusText = value; OnPropertyChanged(nameof(StatusText)); }
        }

        public ICommand CopyCommand { get; set; }

        public CopyParameterViewModel(List<Element> elements, CopyParameterHandler handler, ExternalEvent externalEvent)
        {
            _elements = elements;
            _handler = handler;
            _externalEvent = externalEvent;
            // Takes every parameter of every element, so a name that only one element has still
            // appears.
            var parameters = elements.SelectMany(x => x.Parameters.Cast<Parameter>()).ToList();
            // Distinct merges the same name across elements before the names are sorted.
            _sourceNames = parameters.Select(x => x.Definition.Name).Distinct().OrderBy(x => x).ToList();
            // Only writable parameters give target names. A name that is writable on one element
            // but read-only on another still shows, and the handler counts those elements as
            // read-only.
            _targetNames = parameters.Where(x => !x.IsReadOnly).Select(x => x.Definition.Name).Distinct().OrderBy(x => x).ToList();
            StatusText = Strings.Modeless;
            CopyCommand = new RelayCommand<object>(Copy);
        }

        private void Copy(object obj)
        {
            // Does nothing unless both names are chosen and they differ, so the event is never
            // raised for a copy onto itself.
            if (string.IsNullOrEmpty(SelectedSource) || string.IsNullOrEmpty(SelectedTarget) || SelectedSource == SelectedTarget) return;
            // Hands over ids rather than elements; the handler looks each one up again in the
            // active document.
            _handler.SetData(_elements.Select(x => x.Id).ToList(), SelectedSource, SelectedTarget, this);
            // Raise only queues the request. The copy runs when Revit calls the handler, so the
            // status line changes later.
            _externalEvent.Raise();
        }

        public void ShowResult(int copied, int readOnly)
        {
            // E.g. 7 copied out of 10 with 2 read-only gives "{Progress} 7/10 - {ReadOnly} 2". The
            // read-only part is left out when the count is zero, and skipped elements only lower
            // the first number.
            StatusText = $"{Strings.Progress} {copied}/{_elements.Count}" + (readOnly > 0 ? $" - {Strings.ReadOnly} {readOnly}" : string.Empty);
        }
    }
}
