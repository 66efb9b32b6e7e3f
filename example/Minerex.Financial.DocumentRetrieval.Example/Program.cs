/*
 * Serves files from a folder as resources and runs one lookup from the command line. Main asks
 * FileResourceProvider for metadata first, then opens the stream itself, prints watermark text
 * when the metadata asks for it and watermarking is on, and appends an access line through
 * FileAccessLoggingProvider, which needs Initialize before LogAccess. The userId entry of the
 * parameter dictionary ends up in the metadata, the watermark text and the log line.
 */
namespace Minerex.Financial.DocumentRetrieval.Example
{
    using System;
    using System.Collections.Specialized;
    using System.IO;
    using Minerex.Financial.DocumentRetrieval.Interfaces;

    public class FileResourceProvider : IResourceProvider
    {
        public string Folder;

        public ResourceStatus GetResource(string resourceId, StringDictionary parameters, out Stream resource)
        {
            // The caller owns the returned stream and must dispose it; a missing file yields a
            // null stream and Unavailable.
            var path = Path.Combine(Folder, resourceId);
            resource = File.Exists(path) ? File.OpenRead(path) : null;
            return resource == null ? ResourceStatus.Unavailable : ResourceStatus.Available;
        }

        public ResourceInfo GetResourceInfo(string resourceId, DateTime cacheDate, StringDictionary parameters)
        {
            var file = new FileInfo(Path.Combine(Folder, resourceId));
            // A missing file is Unavailable whatever the date; otherwise a last write later than
            // cacheDate gives Modified, else Available, e.g. Main's default cacheDate of now gives
            // Available for an earlier-written file. The .pdf match is case-sensitive, so .PDF
            // gets application/octet-stream, and UserId is null when parameters has no userId key.
            return new ResourceInfo
            {
                ResourceId = resourceId,
                Status = !file.Exists ? ResourceStatus.Unavailable : file.LastWriteTime > cacheDate ? ResourceStatus.Modified : ResourceStatus.Available,
                MimeType = file.Extension == ".pdf" ? "application/pdf" : "application/octet-stream",
                ModifiedDate = file.LastWriteTime,
                UserId = parameters["userId"],
                PreferredFileName = file.Name,
                RequiresWatermark = file.Exists
            };
        }

        public void Dispose()
        {
        }
    }

    public class FileAccessLoggingProvider : IAccessLoggingProvider
    {
        private string logPath;

        /// <summary>
        /// Only the path is kept; size limit, connection and command are ignored, and IsInitialized
        /// turns true once a non-null path is given.
        /// </summary>
        public void Initialize(string logPath, long maxLogFileSize, string logConnection, string logCommand)
        {
            this.logPath = logPath;
        }

        public bool IsInitialized()
        {
            return logPath != null;
        }

        /// <summary>
        /// Appends one line of user id, resource id and status per call, so Initialize must run
        /// first to set logPath.
        /// </summary>
        public void LogAccess(ResourceInfo resourceInfo, StringDictionary parameters)
        {
            File.AppendAllText(logPath, resourceInfo.UserId + " " + resourceInfo.ResourceId + " " + resourceInfo.Status + Environment.NewLine);
        }
    }

    public class UserWatermarkingProvider : IWatermarkingProvider
    {
        public bool DisableWatermarking { get; set; }

        public string VisibleWatermarkContent(string userId)
        {
            return "Issued to " + userId;
        }

        public string HiddenWatermarkContent(string userId)
        {
            return "user:" + userId;
        }
    }

    public class Program
    {
        public static void Main(string[] args)
        {
            // Arguments are folder, resource id, user id and an optional cache date read by
            // DateTime.Parse.
            var parameters = new StringDictionary { { "userId", args[2] } };
            var cacheDate = args.Length > 3 ? DateTime.Parse(args[3]) : DateTime.Now;
            var provider = new FileResourceProvider { Folder = args[0] };
            var info = provider.GetResourceInfo(args[1], cacheDate, parameters);
            Console.WriteLine(info.Status + " " + info.MimeType + " " + info.PreferredFileName);
            // The stream is copied into memory only to report its length, then disposed here
            // because the caller owns it.
            if (provider.GetResource(args[1], parameters, out var resource) == ResourceStatus.Available)
            {
                var bytes = new MemoryStream();
                resource.CopyTo(bytes);
                resource.Dispose();
                Console.WriteLine(bytes.Length + " bytes");
            }
            var watermarking = new UserWatermarkingProvider();
            if (info.RequiresWatermark && !watermarking.DisableWatermarking)
            {
                Console.WriteLine(watermarking.VisibleWatermarkContent(info.UserId));
                Console.WriteLine(watermarking.HiddenWatermarkContent(info.UserId));
            }
            var logging = new FileAccessLoggingProvider();
            // Zero and nulls fill parameters this logger ignores; the log lands beside the served
            // files.
            logging.Initialize(Path.Combine(args[0], "access.log"), 0, null, null);
            logging.LogAccess(info, parameters);
            // A second lookup with the same inputs compares equal only when no value, such as the
            // write time, changed in between.
            Console.WriteLine("unchanged: " + info.Equals(provider.GetResourceInfo(args[1], cacheDate, parameters)));
            provider.Dispose();
        }
    }
}
