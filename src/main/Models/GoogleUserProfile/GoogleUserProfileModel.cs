namespace TaldaTix.Models.GoogleUserProfile
{
    /// <summary>
    /// The Google account linked to a user profile (the server's profile answer carries it).
    /// </summary>
    public class GoogleUserProfileModel
    {
    }
}
