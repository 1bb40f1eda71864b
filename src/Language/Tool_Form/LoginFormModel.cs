/*
 * Groups fourteen strings, each exposed by a property that reads and writes one private field
 * directly. Nothing is validated, trimmed or defaulted, so an entry never assigned reads back as
 * null and an empty string is kept as given.
 */
namespace TaldaTix.Language.Tool_Form
{
    public class LoginFormModel
    {
        private string name;
        private string username;
        private string password;
        private string checkBox;
        private string loginButton;
        private string logoutButton;
        private string welcome;
        private string subtitle;
        private string loginWithGoogle;
        private string whyLogin;
        private string loginBenefits;
        private string privacyText;
        private string welcomeBack;
        private string loggedInStatus;

        public string Name { get => name; set => name = value; }
        public string Username { get => username; set => username = value; }
        /// <summary>
        /// Like the others, Password only stores the assigned string unchanged. This class does no
        /// hashing, masking or comparison of it.
        /// </summary>
        public string Password { get => password; set => password = value; }
        public string CheckBox { get => checkBox; set => checkBox = value; }
        public string LoginButton { get => loginButton; set => loginButton = value; }
        public string LogoutButton { get => logoutButton; set => logoutButton = value; }
        public string Welcome { get => welcome; set => welcome = value; }
        public string Subtitle { get => subtitle; set => subtitle = value; }
        public string LoginWithGoogle { get => loginWithGoogle; set => loginWithGoogle = value; }
        public string WhyLogin { get => whyLogin; set => whyLogin = value; }
        public string LoginBenefits { get => loginBenefits; set => loginBenefits = value; }
        public string PrivacyText { get => privacyText; set => privacyText = value; }
        public string WelcomeBack { get => welcomeBack; set => welcomeBack = value; }
        /// <summary>
        /// Each property pairs with the field of the same name. Renaming a property changes the
        /// public member that callers bind to, while the private field name stays hidden.
        /// </summary>
        public string LoggedInStatus { get => loggedInStatus; set => loggedInStatus = value; }
    }
}
