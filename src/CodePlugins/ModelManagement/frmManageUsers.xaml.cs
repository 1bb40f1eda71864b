/*
 * Manages a model's member list for the signed-in user held in mainUser. Each server record is
 * wrapped in a ModelManagementUserUIModel. Adding, removing and role changes go through
 * ModelManagementService, and a call's result is acted on only when CheckConnect(true) passes.
 * Both add and remove replace listUser with a new collection instead of mutating it, so the
 * property setter's notification rebinds the list. The same mainUser flags gate adding and
 * removing users and decide whether the role panel can be edited.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TaldaTix.Controls;
using TaldaTix.Extensions;
using TaldaTix.HTTP_Services.Extensions;
using TaldaTix.Services.Login;
using TaldaTix.Services.Model_Management;
using TaldaTix.Tools.ModelManagement.Localization;
using Resources = TaldaTix.Properties.Resources;

namespace TaldaTix.Tools.ModelManagement;

/// <summary>
/// Interaction logic for frmManageUsers.xaml
/// </summary>
public partial class frmManageUsers : BsWindow, INotifyPropertyChanged
{
    private ObservableCollection<ModelManagementUserUIModel> _listUser;

    public ObservableCollection<ModelManagementUserUIModel> listUser
    {
        get => _listUser;
        set
        {
            _listUser = value;
            NotifyPropertyChanged("listUser");
        }
    }

    private ModelManagementUserUIModel _currentUser;

    public ModelManagementUserUIModel currentUser
    {
        get => _currentUser;
        set
        {
            _currentUser = value;
            NotifyPropertyChanged("currentUser");
        }
    }

    public ModelManagementUserResponseModel mainUser { get; set; }
    public string userNameField { get; set; }
    public string modelId { get; set; }

    /// <summary>
    /// A null list is treated as empty. mainUser is not checked here, but every handler
    /// dereferences it.
    /// </summary>
    public frmManageUsers(List<ModelManagementUserResponseModel> _listUser, string _modelId,
        ModelManagementUserResponseModel _mainUser)
    {
        listUser = new ObservableCollection<ModelManagementUserUIModel>(
            (_listUser ?? new List<ModelManagementUserResponseModel>())
            .Select(x => new ModelManagementUserUIModel(x))
            .ToList());
        modelId = _modelId;
        mainUser = _mainUser;
        InitializeComponent();
        // Setting the DataContext last means the first bindings already see the filled list and
        // the model id.
        DataContext = this;
    }


    private void AddUser_Clicked(object sender, RoutedEventArgs e)
    {
        if (!mainUser.allowAddUser)
        {
            BsDialog.Warn("You don't have permission to add users to this model.");
            return;
        }

        if (!userNameField.IsNotNull())
        {
            BsDialog.Warn("Username can not be empty.");
            return;
        }

        // The name is verified as an account before the add request. Either failure stops before
        // the list changes.
        if (!LoginToTaldaTixService.checkIfUserName(userNameField).CheckConnect(true)) return;
        if (!ModelManagementService.addUserToProject(modelId, userNameField).CheckConnect(true)) return;

        // After a successful add, the whole member list is reloaded from the server rather than
        // appending locally.
        var reRepspone = ModelManagementService.getAllUserInProject(modelId);
        if (!reRepspone.CheckConnect(true)) return;
        var reUsers = reRepspone.result;
        listUser = new ObservableCollection<ModelManagementUserUIModel>(
            reUsers.Select(x => new ModelManagementUserUIModel(x)).ToList());
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public void NotifyPropertyChanged(string name)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    private void userList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var selectedUser = userList.SelectedItem as ModelManagementUserUIModel;

        // A cleared selection yields null and is ignored, leaving currentUser unchanged.
        if (selectedUser != null)
        {
            onSelectedUser(selectedUser.userName);
        }
    }

    /// <summary>
    ///     Lấy data của user được select
    /// </summary>
    /// <param name="userName"></param>
    private void onSelectedUser(string userName)
    {
        // Matching is by userName, so each item with that name is highlighted, and currentUser
        // ends on the last match.
        foreach (var item in listUser)
        {
            if (item.userName == userName)
            {
                currentUser = item;
                item.backgroundColor = BsColor.BsBlue180;
                // Role rules: a key person may edit anyone. A non-admin may edit no one. An admin
                // may edit only users who are neither admin nor key person. For example, an admin
                // selecting another admin gets a disabled panel.
                if (mainUser.isKeyPerson)
                    stpRole.IsEnabled = true;
                else if (!mainUser.isAdmin)
                    stpRole.IsEnabled = false;
                else if (item.isAdmin || item.isKeyPerson)
                    stpRole.IsEnabled = false;
                else
                    stpRole.IsEnabled = true;
            }
            else
            {
                item.backgroundColor = BsColor.BsBase150;
            }
        }
    }

    private void deleteUser_Clicked(object sender, RoutedEventArgs e)
    {
        if (!mainUser.allowRemoveUser)
        {
            BsDialog.Warn("You don't have permission to remove users to this model.");
            return;
        }

        if (BsDialog.Confirm("Do you want remove this user to this project ?", $"{Localization.Language.display_confirm}", "No", null, true))
        {
            // The target comes from the clicked button's row item, not from the list selection, so
            // deleting does not depend on currentUser.
            var userName = (sender as Button)?.DataContext
                is ModelManagementUserUIModel
            { userName: not null } user
                ? user.userName
                : null;
            var userModel = listUser.Where(x => x.userName == userName).FirstOrDefault();
            if (userModel.IsNotNull() && userModel != null)
            {
                // Key persons cannot be removed by anyone, admins included.
                if (userModel.isKeyPerson)
                {
                    BsDialog.Warn("Can not remove this user.");
                    return;
                }

                // Admins may remove any non-key user. Non-admins are additionally blocked from
                // removing admins.
                if (mainUser.isAdmin)
                {
                    // On success the entry is filtered out locally rather than reloaded from the
                    // server.
                    if (ModelManagementService.removeUserFromProject(modelId, userModel.userId).CheckConnect(true))
                        listUser = new ObservableCollection<ModelManagementUserUIModel>(
                            listUser.Where(x => x.userName != userName).ToList());
                }
                else
                {
                    if (userModel.isAdmin)
                    {
                        BsDialog.Warn("You don't have permissions to remove another admin user");
                        return;
                    }

                    if (ModelManagementService.removeUserFromProject(modelId, userModel.userId).CheckConnect(true))
                        listUser = new ObservableCollection<ModelManagementUserUIModel>(listUser.Where(x => x.userName != userName)
                            .ToList());
                }
            }
        }
    }

    private void updateUserRole_Clicked(object sender, RoutedEventArgs e)
    {
        // Sends currentUser's current flags as an update model. The success dialog appears only
        // when the call passes CheckConnect.
        if (currentUser is not null && ModelManagementService
                .updateUserRole(new ModelManagementUserUpdateRoleModel(currentUser)).CheckConnect(true))
            BsDialog.Show("Update success", $"{Localization.Language.display_confirm}", BsTone.Ok, null);
    }

    /// <summary>
    /// Grants all four permissions locally only. Nothing reaches the server until the update button
    /// is pressed.
    /// </summary>
    private void AddAll_Clicked(object sender, RoutedEventArgs e)
    {
        if (currentUser == null) return;
        currentUser.allowAddUser = true;
        currentUser.allowCheckedIssue = true;
        currentUser.allowCreateIssue = true;
        currentUser.allowRemoveUser = true;
    }
}
