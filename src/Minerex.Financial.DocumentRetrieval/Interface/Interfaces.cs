/*
 * Declares the contracts for serving documents: a provider returns a resource stream with a status
 * or a metadata record, a logger records each access from that record, and a watermarking provider
 * produces per-user mark text. ResourceInfo is the shared record, returned by GetResourceInfo and
 * accepted by LogAccess.
 */
namespace Minerex.Financial.DocumentRetrieval.Interfaces
{
    using System;
    using System.Collections.Specialized;
    using System.IO;

    /// <summary>
    /// Values are fixed at 0 to 3, so default(ResourceStatus) is Unavailable.
    /// </summary>
    public enum ResourceStatus
    {
        //
        // 摘要:
        //     不可取得
        Unavailable = 0,
        //
        // 摘要:
        //     可用
        Available = 1,
        //
        // 摘要:
        //     修改過後
        Modified = 2,
        //
        // 摘要:
        //     沒有權限
        Denied = 3
    }

    /// <summary>
    /// Callers read the status to learn the outcome, since C# requires implementations to assign
    /// the out stream even when they return something other than Available.
    /// </summary>
    public interface IResourceProvider : IDisposable
    {
        //
        // 摘要:
        //     取得Resource
        //
        // 參數:
        //   resourceId:
        //     資源識別碼
        //參數:
        //  parameters: 傳入查詢的參數
        //    resource:
        //     Resource回傳的串流
        ResourceStatus GetResource(string resourceId, StringDictionary parameters, out Stream resource);
        //
        // 摘要:
        //     取得Resource的資訊
        //
        // 參數:
        //   resourceId:
        //     資源識別碼
        //參數:
        //  parameters: 傳入查詢的參數
        //返回結果:
        //     回傳的Resource資訊
        ResourceInfo GetResourceInfo(string resourceId,DateTime cacheDate, StringDictionary parameters);
    }

    /// <summary>
    /// Public mutable fields; equality and hashing both use all seven fields.
    /// </summary>
    public class ResourceInfo
    {
        // 資源識別碼
        public string ResourceId;
        //
        // 摘要:
        //     取得或設定資源狀態
        public ResourceStatus Status;
        //
        // 摘要:
        //    取得或設定連結的MIME類型
        public string MimeType;
        //
        // 摘要:
        //     取得或設定連結的修改後的時間
        public DateTime ModifiedDate;
        //
        // 摘要:
        //     取得或設定連結的userId
        public string UserId;
        //
        // 摘要:
        //     取得或設定連結的 preferred檔名 for saving a resource
        public string PreferredFileName;
        //
        // 摘要:
        //     取得或設定是否需要浮水印
        public bool RequiresWatermark;

        /// <summary>
        /// XOR of the seven field hashes, so equal records hash alike; any null string field throws
        /// NullReferenceException here.
        /// </summary>
        public override int GetHashCode()
        {
            return (ResourceId.GetHashCode() ^ Status.GetHashCode() ^ MimeType.GetHashCode() ^ ModifiedDate.GetHashCode() ^ UserId.GetHashCode() ^ PreferredFileName.GetHashCode()) ^ RequiresWatermark.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            // String == compares by value and treats two nulls as equal; anything that is not a
            // ResourceInfo falls to reference equality, which returns false.
            if (obj is ResourceInfo)
                return ResourceId == ((ResourceInfo)obj).ResourceId && Status == ((ResourceInfo)obj).Status && MimeType == ((ResourceInfo)obj).MimeType && ModifiedDate == ((ResourceInfo)obj).ModifiedDate && UserId == ((ResourceInfo)obj).UserId && PreferredFileName == ((ResourceInfo)obj).PreferredFileName && RequiresWatermark == ((ResourceInfo)obj).RequiresWatermark;
            else
                return base.Equals(obj);
        }
    }

    public interface IAccessLoggingProvider
    {
        //
        // 摘要:
        //     初始化Log Provider
        //     Log 檔案路徑
        //     最大的Log檔案大小
        //     Log 連線的字串
        //     Log 使用的指令
        void Initialize(string logPath , long maxLogFileSize , string logConnection , string logCommand );
        //
        // 摘要:
        //     檢查log provider 初始化過了沒
        bool IsInitialized();
        /// <summary>
        /// Receives the same query parameters given to the provider, alongside the record.
        /// </summary>
        void LogAccess(ResourceInfo resourceInfo, StringDictionary parameters);
    }

    public interface IWatermarkingProvider
    {
        /// <summary>
        /// Read and set by callers to switch watermarking off.
        /// </summary>
        bool DisableWatermarking { get; set; }
        /// <summary>
        /// Visible and hidden mark text are both keyed only by userId.
        /// </summary>
        string VisibleWatermarkContent(string userId);
        string HiddenWatermarkContent(string userId);
    }
}
