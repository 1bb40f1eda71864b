/*
 * Holds one announcement. Its lower-case property names are what the default System.Text.Json
 * deserializer matches, case-sensitively, against the JSON keys.
 */
using TaldaTix.HTTP_Services.Announcement;

namespace TaldaTix.Models.Announcement
{
    public class RevitAddinAnnouncementModel
    {
        public enum Status
        {
            /// <summary>
            /// The enum members take their numbers from these constants, which must be compile-time
            /// integers. Changing those constants changes which numbers mean Active and Cancel.
            /// </summary>
            Active = RevitAddinAnnouncementStatusModel.PUBLISH,
            Cancel = RevitAddinAnnouncementStatusModel.CANCEL
        }

        private string _id;
        private string _title;
        private string _content;
        private Status _status;

        public string id { get => _id; set { _id = value; } }
        public string title { get => _title; set { _title = value; } }
        public string content { get => _content; set { _content = value; } }
        public Status status { get => _status; set { _status = value; } }
    }
}
