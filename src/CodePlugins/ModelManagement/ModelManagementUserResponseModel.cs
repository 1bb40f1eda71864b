/*
 * Holds a user's membership record for a model: ids, name, creation date, role flags and four
 * permission flags. The record can be selected, and that flag notifies through BaseViewModel's
 * OnPropertyChanged.
 */
using System;
using TaldaTix.Models.MVVM;
using TaldaTix.Tools.ModelManagement.Localization;

namespace TaldaTix.Tools.ModelManagement;

public class ModelManagementUserResponseModel : BaseViewModel
{
    public string id { get; set; }
    public string userName { get; set; }
    public string userId { get; set; }
    public string modelId { get; set; }
    /// <summary>
    /// Keeps the moment of construction unless a caller assigns a value.
    /// </summary>
    public DateTime creationDate { get; set; } = DateTime.Now;
    public bool isKeyPerson { get; set; }
    public bool isAdmin { get; set; }
    public bool allowCreateIssue { get; set; }
    public bool allowCheckedIssue { get; set; }
    public bool allowAddUser { get; set; }
    public bool allowRemoveUser { get; set; }

    private bool _isSelected;
    /// <summary>
    /// Passes Language.role_ as the changed-property name, the same string the create-issue model
    /// uses.
    /// </summary>
    public bool isSelected { get => _isSelected; set { _isSelected = value; this.OnPropertyChanged(TaldaTix.Tools.ModelManagement.Localization.Language.role_); } }
}
