/*
 * Holds one user's membership and role flags for a model in a form views can bind to, built from a
 * ModelManagementUserResponseModel. The role flags, icon, tooltip and background raise
 * PropertyChanged when set, so bound views refresh. The identity fields, creationDate and
 * isKeyPerson are plain properties and raise nothing. The constructor copies the response fields,
 * then picks an icon and tooltip from the key-person and admin flags.
 * ModelManagementUserUpdateRoleModel reads the flags back out.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace TaldaTix.Tools.ModelManagement {
	public class ModelManagementUserUIModel : INotifyPropertyChanged {
		public string id { get; set; }
		public string userName { get; set; }
		public string userId { get; set; }
		public string modelId { get; set; }
		/// <summary>
		/// The constructor always replaces this default with the response's date.
		/// </summary>
		public DateTime creationDate { get; set; } = DateTime.Now;
		public bool isKeyPerson { get; set; }

		/// <summary>
		/// Initial values come from k.zv calls and stay in place until the constructor or a setter
		/// replaces them.
		/// </summary>
		private string _userIcon { get; set; } = k.zv.lyb();
		public string userIcon {
			get { return _userIcon; }
			set { _userIcon = value; NotifyPropertyChanged(nameof(userIcon)); }
		}

		private string _toolTip { get; set; } = k.zv.lyc();
		public string toolTip {
			get { return _toolTip; }
			set { _toolTip = value; NotifyPropertyChanged(nameof(toolTip)); }
		}

		private bool _isAdmin { get; set; }
		public bool isAdmin {
			get { return _isAdmin; }
			set { _isAdmin = value; NotifyPropertyChanged(nameof(isAdmin)); }
		}

		private bool _allowCreateIssue { get; set; }
		public bool allowCreateIssue {
			get { return _allowCreateIssue; }
			set { _allowCreateIssue = value; NotifyPropertyChanged(nameof(allowCreateIssue)); }
		}

		private bool _allowCheckedIssue { get; set; }
		public bool allowCheckedIssue {
			get { return _allowCheckedIssue; }
			set { _allowCheckedIssue = value; NotifyPropertyChanged(nameof(allowCheckedIssue)); }
		}

		private bool _allowAddUser { get; set; }
		public bool allowAddUser {
			get { return _allowAddUser; }
			set { _allowAddUser = value; NotifyPropertyChanged(nameof(allowAddUser)); }
		}

		private bool _allowRemoveUser { get; set; }
		public bool allowRemoveUser {
			get { return _allowRemoveUser; }
			set { _allowRemoveUser = value; NotifyPropertyChanged(nameof(allowRemoveUser)); }
		}

		private string _backgroundColor { get; set; } = k.zv.lyd();
		public string backgroundColor {
			get { return _backgroundColor; }
			set { _backgroundColor = value; NotifyPropertyChanged(nameof(backgroundColor)); }
		}

		/// <summary>
		/// The flags go through their notifying setters, but nothing can have subscribed yet, so no
		/// event is raised here.
		/// </summary>
		public ModelManagementUserUIModel(ModelManagementUserResponseModel model) {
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

			// Key person wins over admin: with both flags true, the key-person icon and tooltip
			// are used. With both false, the initializer defaults stay.
			if (model.isKeyPerson) {
				this.userIcon = k.zv.lye();
				this.toolTip = k.zv.lyf();
			}
			else if (model.isAdmin) {
				this.userIcon = k.zv.lyg();
				this.toolTip = k.zv.lyh();
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The null check skips raising when there are no subscribers, as during construction.
		/// </summary>
		public void NotifyPropertyChanged(string name) {
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}
	}
}
