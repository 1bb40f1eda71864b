namespace TaldaTix.Models.FacebookUserProfile
{
    /// <summary>
    /// The Facebook account linked to a user profile (the server's profile answer carries it).
    /// </summary>
    public class FacebookUserProfileModel
    {
    }
}
