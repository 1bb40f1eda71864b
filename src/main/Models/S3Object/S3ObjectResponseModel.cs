/*
 * Describes one stored object as returned in a response: its key, version id, ETag, size, folder,
 * original and alternative names, extension and last-modified time. Versions holds further
 * instances of this same type, so one object can list its other versions as a tree of the same
 * shape.
 */
using TaldaTix.Models.Base;
using System;
using System.Collections.Generic;

namespace TaldaTix.Models.S3Object
{
    public class S3ObjectResponseModel : BaseResponseModel
    {
        private string _objectKey;
        private string _versionId;
        private string _etag;
        private double _size;
        private string _folderName;
        private string _originalName;
        private string _originalFileName;
        private string _alternativeName;
        private string _extension;
        private string _alternativeFileName;
        /// <summary>
        /// Starts as an empty list, so a fresh instance can be enumerated without a null check
        /// unless the setter replaces it with null.
        /// </summary>
        private List<S3ObjectResponseModel> _versions = new List<S3ObjectResponseModel>();
        private DateTime _lastModified;


        public string ObjectKey { get => _objectKey; set { _objectKey = value; } }
        public string VersionId { get => _versionId; set { _versionId = value; } }
        public string Etag { get => _etag; set { _etag = value; } }
        /// <summary>
        /// Size is held as a double, so fractional values are kept.
        /// </summary>
        public double Size { get => _size; set { _size = value; } }
        public string FolderName { get => _folderName; set { _folderName = value; } }
        public string OriginalName { get => _originalName; set { _originalName = value; } }
        public string OriginalFileName { get => _originalFileName; set { _originalFileName = value; } }
        public string AlternativeName { get => _alternativeName; set { _alternativeName = value; } }
        public string Extension { get => _extension; set { _extension = value; } }
        public string AlternativeFileName { get => _alternativeFileName; set { _alternativeFileName = value; } }
        public List<S3ObjectResponseModel> Versions { get => _versions; set { _versions = value; } }
        public DateTime LastModified { get => _lastModified; set { _lastModified = value; } }
    }
}
