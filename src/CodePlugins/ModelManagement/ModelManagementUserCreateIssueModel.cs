/*
 * Holds one user's membership and permission flags for a model, copied from a
 * ModelManagementUserResponseModel. Only isSelected raises PropertyChanged. Setting any other
 * property after construction notifies no bindings.
 */
using TaldaTix.Models.MVVM;
using TaldaTix.Tools.ModelManagement.Localization;
using System;
using System.ComponentModel;
namespace TaldaTix.Tools.ModelManagement;

public class ModelManagementUserCreateIssueModel : INotifyPropertyChanged
{
    public string id { get; set; }
    public string userName { get; set; }
    public string userId { get; set; }
    public string modelId { get; set; }
    /// <summary>
    /// The only constructor overwrites this default with the source's creationDate, so DateTime.Now
    /// never survives construction.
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
    /// The notification carries Language.role_ as its property name, so only listeners keyed to
    /// that string react to a selection change.
    /// </summary>
    public bool isSelected { get => _isSelected; set { _isSelected = value; this.NotifyPropertyChanged(TaldaTix.Tools.ModelManagement.Localization.Language.role_); } }

    /// <summary>
    /// Copies every field except isSelected, which starts false. Passing null throws on the first
    /// dereference.
    /// </summary>
    public ModelManagementUserCreateIssueModel(
        ModelManagementUserResponseModel model)
    {
        this.id = model.id;
        this.userName = model.userName;
        this.userId = model.userId;
        this.modelId = model.modelId;
        this.creationDate = model.creationDate;
        this.isKeyPerson = model.isKeyPerson;
        this.isAdmin = model.isAdmin;
        this.allowCreateIssue = model.allowCreateIssue;
        this.allowCheckedIssue = model.allowCheckedIssue;
        this.allowAddUser = model.allowAddUser;
        this.allowRemoveUser = model.allowRemoveUser;
    }


    public event PropertyChangedEventHandler PropertyChanged;

    public void NotifyPropertyChanged(string name)
    {
        // Skips the raise when nothing has subscribed, so setting isSelected on an unbound
        // instance is harmless.
        if (PropertyChanged != null)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
