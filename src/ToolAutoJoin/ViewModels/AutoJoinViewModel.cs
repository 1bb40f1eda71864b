/*
 * Holds the editable, ordered list of join rules behind the auto-join dialog and turns toolbar and
 * row commands into changes to that list. Every rule is built from the category list given to the
 * constructor, and the constructor also loads any rules saved earlier to the settings JSON file.
 * Reordering, duplicating, removing and bulk toggling of IsUnJoin all work on PriorityList in
 * place; after structural changes the property is reassigned to itself. Confirming checks pairs of
 * rules for differing actions and asks whether to continue, then writes the list back to the
 * settings file and closes the window with a true result.
 */
using TaldaTix.Models.MVVM;
using TaldaTix.Language;
using TaldaTix.Tools.AutoJoin.Models;
using TaldaTix.Extensions;
using TaldaTix.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json;
using System.Windows.Input;

namespace TaldaTix.Tools.AutoJoin
{
    public class AutoJoinViewModel : BaseViewModel
    {

        #region ICommand
        /// <summary>
        /// Each command is created once in the constructor, and the parameter it expects is the
        /// RelayCommand type argument used there.
        /// </summary>
        private ICommand createCommand;
        private ICommand addNewRule;
        private ICommand removeRule;
        private ICommand checkAllCommand;
        private ICommand checkMultipleCommand;
        /// <summary>
        /// Backs CheckAll; CheckRuleAll copies whatever value this holds when the command runs into
        /// every rule.
        /// </summary>
        private bool checkAll = false;

        // 移动命令
        private ICommand moveUpCommand;
        private ICommand moveDownCommand;
        private ICommand duplicateRuleCommand;

        // 保存和加载命令（JSON格式）
        private ICommand saveRulesCommand;
        private ICommand loadRulesCommand;
        private ICommand clearAllRulesCommand;
        public ICommand CreateCommand { get => createCommand; set => createCommand = value; }
        public ICommand AddNewRule { get => addNewRule; set => addNewRule = value; }

        public ICommand RemoveRule { get => removeRule; set => removeRule = value; }
        public ICommand CheckAllCommand { get => checkAllCommand; set => checkAllCommand = value; }
        public ICommand CheckMultipleCommand { get => checkMultipleCommand; set => checkMultipleCommand = value; }
        public ICommand MoveUpCommand { get => moveUpCommand; set => moveUpCommand = value; }
        public ICommand MoveDownCommand { get => moveDownCommand; set => moveDownCommand = value; }
        public ICommand DuplicateRuleCommand { get => duplicateRuleCommand; set => duplicateRuleCommand = value; }
        public ICommand SaveRulesCommand { get => saveRulesCommand; set => saveRulesCommand = value; }
        public ICommand LoadRulesCommand { get => loadRulesCommand; set => loadRulesCommand = value; }
        public ICommand ClearAllRulesCommand { get => clearAllRulesCommand; set => clearAllRulesCommand = value; }
        #endregion
        #region 字段属性
        public bool CheckAll
        {
            get => checkAll;
            set
            {
                checkAll = value; OnPropertyChanged(nameof(CheckAll));
            }
        }
        /// <summary>
        /// List order is priority order, with index 0 highest; MoveRuleUp and MoveRuleDown change a
        /// rule's position one step at a time.
        /// </summary>
        private ObservableCollection<AutoJoinRuleModel> priorityList = new ObservableCollection<AutoJoinRuleModel>();

        public ObservableCollection<AutoJoinRuleModel> PriorityList
        {
            get => priorityList;
            set { priorityList = value; OnPropertyChanged(nameof(PriorityList)); }
        }

        /// <summary>
        /// Passed as-is to every AutoJoinRuleModel constructor call here, for both new and loaded
        /// rules.
        /// </summary>
        private List<AutoJoinCategoryModel> originalCategories;
        public List<AutoJoinCategoryModel> OriginalCategories
        {
            get => originalCategories;
            set => originalCategories = value;
        }

        #region 本地化属性

        /// <summary>
        /// These localized texts are read once from LanguageModel.Instance when the view model is
        /// built. Their setters raise no change notification, so a later assignment is not pushed
        /// to bound controls.
        /// </summary>
        private string commandButton = LanguageModel.Instance.ToolForm.AutoJoinForm.CommandButton;
        private string addRuleTooltip = LanguageModel.Instance.ToolForm.AutoJoinForm.Toolbar.AddRule;
        private string loadRulesTooltip = LanguageModel.Instance.ToolForm.AutoJoinForm.Toolbar.LoadRules;
        private string saveRulesTooltip = LanguageModel.Instance.ToolForm.AutoJoinForm.Toolbar.SaveRules;
        private string clearAllTooltip = LanguageModel.Instance.ToolForm.AutoJoinForm.Toolbar.ClearAll;
        private string totalRulesLabel = LanguageModel.Instance.ToolForm.AutoJoinForm.Toolbar.TotalRules;
        private string noRulesText = LanguageModel.Instance.ToolForm.AutoJoinForm.EmptyState.NoRules;
        private string addRuleHintText = LanguageModel.Instance.ToolForm.AutoJoinForm.EmptyState.AddRuleHint;
        private string infoTipText = LanguageModel.Instance.ToolForm.AutoJoinForm.InfoPanel.Tip;

        public string CommandButton
        {
            get => commandButton;
            set => commandButton = value;
        }

        public string AddRuleTooltip
        {
            get => addRuleTooltip;
            set => addRuleTooltip = value;
        }

        public string LoadRulesTooltip
        {
            get => loadRulesTooltip;
            set => loadRulesTooltip = value;
        }

        public string SaveRulesTooltip
        {
            get => saveRulesTooltip;
            set => saveRulesTooltip = value;
        }

        public string ClearAllTooltip
        {
            get => clearAllTooltip;
            set => clearAllTooltip = value;
        }

        public string TotalRulesLabel
        {
            get => totalRulesLabel;
            set => totalRulesLabel = value;
        }

        public string NoRulesText
        {
            get => noRulesText;
            set => noRulesText = value;
        }

        public string AddRuleHintText
        {
            get => addRuleHintText;
            set => addRuleHintText = value;
        }

        public string InfoTipText
        {
            get => infoTipText;
            set => infoTipText = value;
        }

        #endregion

        #endregion

        #region 构造函数
        /// <summary>
        /// 自动连接界面模型
        /// </summary>
        /// <param name="listCate">可选类别列表</param>
        public AutoJoinViewModel(List<AutoJoinCategoryModel> listCate)
        {
            // Assigned before LoadAutoSavedRules runs at the end of the constructor, because
            // rebuilding the loaded rules needs this list.
            OriginalCategories = listCate;

            //初始化命令
            this.CreateCommand = new RelayCommand<frmAutoJoin>(Create);
            this.AddNewRule = new RelayCommand<frmAutoJoin>(NewRule);
            this.RemoveRule = new RelayCommand<AutoJoinRuleModel>(RemoveRuleFromList);
            this.CheckAllCommand = new RelayCommand<frmAutoJoin>(CheckRuleAll);
            this.CheckMultipleCommand = new RelayCommand<object>(CheckRules);
            // CanMoveRuleUp and CanMoveRuleDown are passed as the can-execute predicates of the
            // two move commands.
            this.MoveUpCommand = new RelayCommand<AutoJoinRuleModel>(MoveRuleUp, (Predicate<AutoJoinRuleModel>)CanMoveRuleUp);
            this.MoveDownCommand = new RelayCommand<AutoJoinRuleModel>(MoveRuleDown, (Predicate<AutoJoinRuleModel>)CanMoveRuleDown);
            this.DuplicateRuleCommand = new RelayCommand<AutoJoinRuleModel>(DuplicateRuleAction);
            this.SaveRulesCommand = new RelayCommand<object>(SaveRules);
            this.LoadRulesCommand = new RelayCommand<object>(LoadRules);
            this.ClearAllRulesCommand = new RelayCommand<object>(ClearAllRules);

            //启动时加载规则（尝试加载自动保存的规则）
            LoadAutoSavedRules();
        }

        /// <summary>
        /// Expects the dialog itself as the command parameter. If GetConflictRules finds any rules
        /// and the user declines, it returns with the window still open and nothing saved.
        /// Otherwise the list is written to the settings file before DialogResult is set.
        /// </summary>
        private void Create(frmAutoJoin window)
        {
            //校验连接规则
            List<AutoJoinRuleModel> conflictRules = GetConflictRules();
            if (conflictRules.Any())
            {
                //发现潜在冲突类别
                if (!BsDialog.Confirm($"发现 {conflictRules.Count}个规则存在可能存在冲突。\r\n是否继续?", "连接冲突", null, null, false))
                {
                    return;
                }
            }

            AutoSaveRules();
            window.DialogResult = true;
            window.Close();
        }

        /// <summary>
        /// 新建规则
        /// </summary>
        /// <param name="window"></param>
        private void NewRule(frmAutoJoin window)
        {
            // Each new rule gets the full category list; its first selections are whatever the
            // AutoJoinRuleModel constructor sets.
            PriorityList.Add(new AutoJoinRuleModel(OriginalCategories));
            // 通知UI PriorityList已更改，确保其他绑定（如Statistics）能接收到更新通知
            PriorityList = PriorityList;
        }

        /// <summary>
        /// 从列表中移出规则
        /// </summary>
        /// <param name="rule"></param>
        private void RemoveRuleFromList(AutoJoinRuleModel rule)
        {
            // A null parameter is ignored. A rule that is not in the list leaves it unchanged,
            // because Remove then only returns false.
            if (rule != null)
            {
                PriorityList.Remove(rule);
                // 通知UI PriorityList已更改
                PriorityList = PriorityList;
            }
        }

        /// <summary>
        /// 全选排除
        /// </summary>
        /// <param name="window"></param>
        private void CheckRuleAll(frmAutoJoin window)
        {
            foreach (AutoJoinRuleModel rule in PriorityList)
            {
                rule.IsUnJoin = CheckAll;
            }
        }

        /// <summary>
        /// 批量操作
        /// </summary>
        /// <param name="obj"></param>
        private void CheckRules(object obj)
        {
            // The parameter must be a two-element object array: element 0 an IList whose items are
            // all AutoJoinRuleModel, and element 1 a boxed bool. Any other shape throws an invalid
            // cast. Each listed rule's IsUnJoin is set to that bool.
            object[] value = (object[])obj;
            List<AutoJoinRuleModel> rules = ((System.Collections.IList)value[0]).Cast<AutoJoinRuleModel>().ToList();
            bool check = (bool)value[1];
            foreach (AutoJoinRuleModel rule in rules)
            {
                if (check)
                {
                    rule.IsUnJoin = true;
                }
                else
                {
                    rule.IsUnJoin = false;
                }
            }

        }
        #endregion

        #region 规则移动命令
        /// <summary>
        /// 上移规则（提高优先级）
        /// </summary>
        /// <param name="rule">要上移的规则</param>
        private void MoveRuleUp(AutoJoinRuleModel rule)
        {
            if (rule == null) return;
            
            // IndexOf gives -1 for a rule not in the list and 0 for the first rule; both fail the
            // check, so nothing moves.
            int index = PriorityList.IndexOf(rule);
            if (index > 0)
            {
                PriorityList.Move(index, index - 1);
            }
        }

        /// <summary>
        /// 判断规则是否可以上移
        /// </summary>
        private bool CanMoveRuleUp(AutoJoinRuleModel rule)
        {
            if (rule == null) return false;
            // With three rules, the rule at index 2 gives true. The rule at index 0 gives false,
            // as does a rule missing from the list (-1).
            return PriorityList.IndexOf(rule) > 0;
        }

        /// <summary>
        /// 下移规则（降低优先级）
        /// </summary>
        /// <param name="rule">要下移的规则</param>
        private void MoveRuleDown(AutoJoinRuleModel rule)
        {
            if (rule == null) return;
            
            int index = PriorityList.IndexOf(rule);
            if (index < PriorityList.Count - 1)
            {
                PriorityList.Move(index, index + 1);
            }
        }

        /// <summary>
        /// 判断规则是否可以下移
        /// </summary>
        private bool CanMoveRuleDown(AutoJoinRuleModel rule)
        {
            if (rule == null) return false;
            int index = PriorityList.IndexOf(rule);
            // The index >= 0 test stops a rule that is missing from the list from counting as
            // movable; with three rules only indexes 0 and 1 return true.
            return index >= 0 && index < PriorityList.Count - 1;
        }

        /// <summary>
        /// 复制规则
        /// </summary>
        /// <param name="rule">要复制的规则</param>
        private void DuplicateRuleAction(AutoJoinRuleModel rule)
        {
            if (rule == null) return;
            
            // 创建副本
            AutoJoinRuleModel newRule = rule.Clone();
            
            // 将副本插入到原规则之后
            int index = PriorityList.IndexOf(rule);
            // The copy goes directly after its source, so duplicating B in [A, B, C] gives [A, B,
            // B', C].
            PriorityList.Insert(index + 1, newRule);
            // 通知UI PriorityList已更改，确保其他绑定（如Statistics）能接收到更新通知
            PriorityList = PriorityList;
        }
        #endregion

        #region 文件保存/加载方法
        /// <summary>
        /// 保存规则到文件（弹出文件对话框）
        /// </summary>
        private void SaveRules(object obj)
        {
            // 弹出保存文件对话框
            try
            {
                // Any exception from the dialog or from writing the file is caught and shown with
                // its message and full details. Cancelling the dialog does nothing.
                var dialog = new Microsoft.Win32.SaveFileDialog
                {
                    Filter = "JSON 文件 (*.json)|*.json|所有文件 (*.*)|*.*",
                    DefaultExt = ".json",
                    FileName = "AutoJoinRules"
                };

                // ShowDialog returns a nullable bool, so only an explicit true goes on to the
                // save.
                if (dialog.ShowDialog() == true)
                {
                    AutoSaveRules(dialog.FileName);
                    BsDialog.Show("规则已保存到文件！", "保存成功", tone: BsTone.Ok);
                }
            }
            catch (System.Exception ex)
            {
                BsDialog.Error($"保存规则失败：{ex.Message}", ex.ToString());
            }
        }

        /// <summary>
        /// 从文件加载规则（弹出文件对话框）
        /// </summary>
        private void LoadRules(object obj)
        {
            try
            {
                // A successful load replaces the current list entirely. Errors such as unreadable
                // JSON or an unknown enum name are caught and reported here.
                var dialog = new Microsoft.Win32.OpenFileDialog
                {
                    Filter = "JSON 文件 (*.json)|*.json|所有文件 (*.*)|*.*",
                    DefaultExt = ".json"
                };

                if (dialog.ShowDialog() == true)
                {
                    LoadRulesFromFile(dialog.FileName);
                    BsDialog.Show("规则已加载成功！", "提示", tone: BsTone.Ok);
                }
            }
            catch (System.Exception ex)
            {
                BsDialog.Error($"加载规则失败：{ex.Message}", ex.ToString());
            }
        }

        /// <summary>
        /// 清空所有规则
        /// </summary>
        private void ClearAllRules(object obj)
        {
            // Only a confirmed prompt clears the list; the settings file stays as it is until the
            // next save or confirm.
            if (BsDialog.Confirm("确定要清空所有规则吗？此操作不可撤销。", "确认清空", null, null, true))
            {
                PriorityList.Clear();
                PriorityList = PriorityList;
            }
        }

        /// <summary>
        /// 保存规则到JSON文件（未指定路径时保存到配置文件）
        /// </summary>
        private void AutoSaveRules(string filePath = null)
        {
            // Null or empty selects the default settings file, which is the same path
            // LoadAutoSavedRules reads at startup, so rules from a confirmed dialog come back the
            // next time.
            if (string.IsNullOrEmpty(filePath))
            {
                filePath = "联动工具.json".SaveSettingJsonPath();
            }
            // Each rule is reduced to its two selection indexes and the names of its Action and
            // Priority values. LoadRulesFromFile reverses this by building fresh rules from
            // OriginalCategories and reapplying those indexes, so the indexes are read against
            // whatever category list is current at load time.
            string json = JsonSerializer.Serialize(
                PriorityList.Select(r => new AutoJoinSaveModel
                {
                    Category1Index = r.Category1SeletedIndex,
                    Category2Index = r.Category2SeletedIndex,
                    Action = r.Action.ToString(),
                    Priority = r.Priority.ToString()
                }).ToList(),
                new JsonSerializerOptions { WriteIndented = true }
            );
            // WriteAllText overwrites any existing file at that path.
            System.IO.File.WriteAllText(filePath, json);
        }

        /// <summary>
        /// 从JSON文件加载规则
        /// </summary>
        private void LoadRulesFromFile(string filePath)
        {
            // A missing file leaves the current list untouched.
            if (System.IO.File.Exists(filePath))
            {
                string json = System.IO.File.ReadAllText(filePath);
                List<AutoJoinSaveModel> saveData = JsonSerializer.Deserialize<List<AutoJoinSaveModel>>(json);

                // The list is cleared before the entries are parsed. If Enum.Parse throws on an
                // unknown name partway through, only the rules already added remain.
                PriorityList.Clear();
                foreach (var item in saveData)
                {
                    AutoJoinRuleModel rule = new AutoJoinRuleModel(OriginalCategories);
                    rule.Category1SeletedIndex = item.Category1Index;
                    rule.Category2SeletedIndex = item.Category2Index;

                    // A null or empty Action or Priority keeps whatever value the new rule's
                    // constructor set.
                    if (!string.IsNullOrEmpty(item.Action))
                    {
                        rule.Action = (JoinAction)System.Enum.Parse(typeof(JoinAction), item.Action);
                    }

                    if (!string.IsNullOrEmpty(item.Priority))
                    {
                        rule.Priority = (JoinPriority)System.Enum.Parse(typeof(JoinPriority), item.Priority);
                    }

                    PriorityList.Add(rule);
                }
                // 通知UI PriorityList已更改
                PriorityList = PriorityList;
            }
        }

        /// <summary>
        /// 启动时自动加载保存的规则
        /// </summary>
        private void LoadAutoSavedRules()
        {
            try
            {
                // Any failure here, such as malformed JSON, is swallowed, and the dialog opens
                // with whatever the list holds at that point.
                string filePath = "联动工具.json".SaveSettingJsonPath();
                if (System.IO.File.Exists(filePath))
                {
                    LoadRulesFromFile(filePath);
                }
            }
            catch
            {
                // 加载失败时不影响程序正常启动
            }
        }
        #endregion

        #region 类别冲突检测
        /// <summary>
        /// 获取冲突的规则
        /// </summary>
        private List<AutoJoinRuleModel> GetConflictRules()
        {
            // Every pair is compared once (j starts after i), so n rules take n(n-1)/2 checks. For
            // example, take rules A, B and C for which IsSameCategoryPair holds, where A and C use
            // Join and B uses another action. A-B adds A and B, A-C adds nothing, and B-C adds C,
            // giving [A, B, C]. The Contains checks list each rule once, so the count shown in
            // Create is the number of distinct rules involved.
            List<AutoJoinRuleModel> conflictRules = new List<AutoJoinRuleModel>();
            
            for (int i = 0; i < PriorityList.Count; i++)
            {
                for (int j = i + 1; j < PriorityList.Count; j++)
                {
                    AutoJoinRuleModel rule1 = PriorityList[i];
                    AutoJoinRuleModel rule2 = PriorityList[j];
                    
                    // 相同的类别对但Action不同，算冲突
                    if (rule1.IsSameCategoryPair(rule2) && rule1.Action != rule2.Action)
                    {
                        if (!conflictRules.Contains(rule1))
                            conflictRules.Add(rule1);
                        if (!conflictRules.Contains(rule2))
                            conflictRules.Add(rule2);
                    }
                }
            }
            
            return conflictRules;
        }
        #endregion
    }
}
