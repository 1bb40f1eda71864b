/*
 * Declares two status values: PUBLISH is 0 and CANCEL is 1.
 */
namespace TaldaTix.HTTP_Services.Announcement;

public enum RevitAddinAnnouncementStatusModel
{
    PUBLISH,
    CANCEL
}
