/*
 * Holds one auto-join rule as a bindable model: a join or unjoin action, a priority, and two
 * indexes that pick categories from two collections built from the same source list. Each setter
 * also raises change notifications for the values computed from it, so labels and the rule summary
 * stay current. RuleSummary and IsValid apply the same bounds test to both indexes. Clone rebuilds
 * a rule from the first list and copies the selections, while IsSameCategoryPair compares only the
 * two index positions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TaldaTix.Models.MVVM;

namespace TaldaTix.Tools.AutoJoin.Models;

public class AutoJoinRuleModel : BaseViewModel
{
    /// <summary>
    /// Each instance, clones included, gets its own new GUID string, so no two rule objects share
    /// this value.
    /// </summary>
    private readonly string _rowGroupName = Guid.NewGuid().ToString();

    public string RowGroupName => _rowGroupName;

    private JoinAction _action;

    public JoinAction Action
    {
        get => _action;
        set
        {
            // IsJoin, IsUnJoin and ActionDisplay are all computed from Action, so each is notified
            // here along with Action.
            _action = value;
            OnPropertyChanged(nameof(Action));
            OnPropertyChanged(nameof(IsJoin));
            OnPropertyChanged(nameof(IsUnJoin));
            OnPropertyChanged(nameof(ActionDisplay));
        }
    }

    public string ActionDisplay => Action == JoinAction.Join ? "Join" : "Unjoin";

    private bool _isUnjoin;

    private bool isUnjoin
    {
        get => _isUnjoin;
        set => _isUnjoin = value;
    }

    public bool IsUnJoin
    {
        get => Action == JoinAction.Unjoin;
        set
        {
            // True maps to Unjoin and false to Join, so the two flags can never both be true; the
            // Action setter already notifies IsJoin and IsUnJoin.
            Action = value ? JoinAction.Unjoin : JoinAction.Join;
            OnPropertyChanged(nameof(IsUnJoin));
        }
    }

    public bool IsJoin
    {
        get => Action == JoinAction.Join;
        set
        {
            // Setting IsJoin to false selects Unjoin, mirroring the IsUnJoin setter.
            Action = value ? JoinAction.Join : JoinAction.Unjoin;
            OnPropertyChanged(nameof(IsJoin));
        }
    }

    private JoinPriority _priority;

    public JoinPriority Priority
    {
        get => _priority;
        set
        {
            _priority = value;
            OnPropertyChanged(nameof(Priority));
            OnPropertyChanged(nameof(PriorityDisplay));
        }
    }

    /// <summary>
    /// Any value not listed falls back to the same text as FromCutsTo.
    /// </summary>
    public string PriorityDisplay => Priority switch
    {
        JoinPriority.FromCutsTo => "From cuts To",
        JoinPriority.ToCutsFrom => "To cuts From",
        JoinPriority.Auto => "Auto",
        _ => "From cuts To"
    };

    private int _category1SeletedIndex;

    public int Category1SeletedIndex
    {
        get => _category1SeletedIndex;
        set
        {
            _category1SeletedIndex = value;
            OnPropertyChanged(nameof(Category1SeletedIndex));
            // RuleSummary reads this index, so it is notified too.
            OnPropertyChanged(nameof(RuleSummary));
        }
    }

    /// <summary>
    /// Writing this public field directly raises no notification; only the property setter below
    /// does.
    /// </summary>
    public int category2SeletedIndex;

    public int Category2SeletedIndex
    {
        get => category2SeletedIndex;
        set
        {
            category2SeletedIndex = value;
            OnPropertyChanged(nameof(Category2SeletedIndex));
            OnPropertyChanged(nameof(RuleSummary));
        }
    }

    private ObservableCollection<AutoJoinCategoryModel> _listCategoryType1;

    public ObservableCollection<AutoJoinCategoryModel> ListCategoryType1
    {
        get => _listCategoryType1;
        set
        {
            _listCategoryType1 = value;
            OnPropertyChanged(nameof(ListCategoryType1));
        }
    }

    private ObservableCollection<AutoJoinCategoryModel> _listCategoryType2;

    public ObservableCollection<AutoJoinCategoryModel> ListCategoryType2
    {
        get => _listCategoryType2;
        set
        {
            _listCategoryType2 = value;
            OnPropertyChanged(nameof(ListCategoryType2));
        }
    }

    /// <summary>
    /// Returns a summary string describing this rule, e.g. "Join: Wall & Pipe"
    /// </summary>
    public string RuleSummary
    {
        get
        {
            // Both lists must be non-null and both indexes within range; with 5 categories, an
            // index of 5 or -1 gives "Invalid rule".
            if (ListCategoryType1 != null && ListCategoryType2 != null &&
                Category1SeletedIndex >= 0 && Category1SeletedIndex < ListCategoryType1.Count &&
                Category2SeletedIndex >= 0 && Category2SeletedIndex < ListCategoryType2.Count)
            {
                var cat1 = ListCategoryType1[Category1SeletedIndex];
                var cat2 = ListCategoryType2[Category2SeletedIndex];
                return $"{ActionDisplay}: {cat1.DisplayName} & {cat2.DisplayName}";
            }
            return "Invalid rule";
        }
    }

    public AutoJoinRuleModel(List<AutoJoinCategoryModel> OriginalCategories)
    {
        // Two separate collections are built, so changes to one collection's membership don't
        // affect the other, but both hold the same category objects.
        ListCategoryType1 = new ObservableCollection<AutoJoinCategoryModel>(OriginalCategories);
        ListCategoryType2 = new ObservableCollection<AutoJoinCategoryModel>(OriginalCategories);
    }

    public AutoJoinRuleModel Clone()
    {
        // Both lists of the clone come from ListCategoryType1, and the category objects are shared
        // rather than copied; the initializer sets the indexes after the lists exist.
        var clone = new AutoJoinRuleModel(ListCategoryType1.ToList())
        {
            Category1SeletedIndex = Category1SeletedIndex,
            Category2SeletedIndex = Category2SeletedIndex,
            Action = Action,
            Priority = Priority
        };
        return clone;
    }

    public bool IsValid()
    {
        // The && chain stops before reading Count when a list is null; the conditions match the
        // RuleSummary test.
        return Category1SeletedIndex >= 0 &&
               Category2SeletedIndex >= 0 &&
               ListCategoryType1 != null &&
               ListCategoryType2 != null &&
               Category1SeletedIndex < ListCategoryType1.Count &&
               Category2SeletedIndex < ListCategoryType2.Count;
    }

    public bool IsSameCategoryPair(AutoJoinRuleModel other)
    {
        // Action and priority are ignored, and order matters: indexes (1, 2) do not match (2, 1).
        // A null other throws NullReferenceException.
        return Category1SeletedIndex == other.Category1SeletedIndex &&
               Category2SeletedIndex == other.Category2SeletedIndex;
    }
}
