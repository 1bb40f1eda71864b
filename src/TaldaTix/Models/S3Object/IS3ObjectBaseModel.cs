/*
 * Describes a stored bucket object: key, version, ETag, size and modification time, plus original
 * and alternative names, folder, extension and file names, most of them nullable.
 */
using System;

namespace TaldaTix.Models.S3Object
{
    public interface IS3ObjectBaseModel
    {
        public string? ObjectKey { get; set; }
        public string? VersionId { get; set; }
        public string? Etag { get; set; }
        public double Size { get; set; }
        public string? FolderName { get; set; }
        public string? OriginalName { get; set; }
        public string? AlternativeName { get; set; }
        public string? Extension { get; set; }
        public string? OriginalFileName { get; set; }
        public string? AlternativeFileName { get; set; }
        public DateTime LastModified { get; set; }
    }
}
