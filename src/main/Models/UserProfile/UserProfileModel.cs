/*
 * Gathers a user's id, username and role, with an optional Google profile and an optional Facebook
 * profile attached.
 */
using TaldaTix.Models.FacebookUserProfile;
using TaldaTix.Models.GoogleUserProfile;

namespace TaldaTix.Models.UserProfile
{
    public class UserProfileModel
    {
        private string _id;
        private string _username;
        private string _role;
        /// <summary>
        /// Both linked profiles start as null and stay null until set, so readers must check before
        /// using either one.
        /// </summary>
        private GoogleUserProfileModel _googleUserProfile;
        private FacebookUserProfileModel _facebookUserProfile;

        public string id { get => _id; set { _id = value; } }
        public string username { get => _username; set { _username = value; } }
        public string role { get => _role; set { _role = value; } }
        public GoogleUserProfileModel googleUserProfile { get => _googleUserProfile; set { _googleUserProfile = value; } }
        public FacebookUserProfileModel facebookUserProfile { get => _facebookUserProfile; set { _facebookUserProfile = value; } }
    }
}
