using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace TaldaTix.Tools.ManageIssues
{
    public class ModelManagementIssueModel
    {
        /// <summary>
        /// เลขที่ออกแบบ
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// id
        /// </summary>
        public string issueId { get; set; }

        /// <summary>
        ///  ผู้สร้าง
        /// </summary>
        public string createByUserName { get; set; }

        /// <summary>
        /// id ผู้สร้าง
        /// </summary>
        public string createByUserId { get; set; }

        /// <summary>
        /// id issueModel
        /// </summary>
        public string modelId { get; set; }

        /// <summary>
        /// วันที่สร้าง
        /// </summary>
        public DateTime creationDate { get; set; } = DateTime.Now;

        public DateTime lastChecked { get; set; }

        /// <summary>
        /// ชื่อ issue
        /// </summary>
        public string title { get; set; }

        /// <summary>
        /// รายละเอียด issue
        /// </summary>
        public string description { get; set; }

        /// <summary>
        /// ​status issue
        /// </summary>
        public ModelManagementStatusModel status { get; set; }

        /// <summary>
        /// id userผู้รับผิดชอบ issue
        /// </summary>
        public string personInChargeUserId { get; set; }

        /// <summary>
        /// viewport
        /// </summary>
        public ModelManagementCameraModel viewport { get; set; }

        /// <summary>
        /// หน้าตา issue ในรูปแบบ  3d ที่จะแสดง 
        /// </summary>
        public List<int> isolateElementIds { get; set; }
    }
}
