using System.Collections.Generic;

namespace K.Service.Dtos.Ai
{
    /// <summary>
    /// What one AI engine is and which operations it supports; the client checks the Support flags
    /// before forwarding a call.
    /// </summary>
    public class AiType
    {
        /// <summary>
        /// Type is the session's device type string, such as "2" or "3", and is also copied into
        /// DeviceInfoDto.DeviceType.
        /// </summary>
        public string Type { get; set; }
        public string Name { get; set; }
        public string BindMessage { get; set; }
        public bool IsMustBind { get; set; }
        public string ScaleType { get; set; }
        public bool SupportTrial { get; set; }
        /// <summary>
        /// Filled only by sessions with SupportTrial true; the others leave it null.
        /// </summary>
        public List<string> TrialMessage { get; set; }
        public bool IsShare { get; set; }
        public bool SupportCondiction { get; set; }
        public bool SupportDownload { get; set; }
        public bool SupportUpload { get; set; }
        public bool SupportClear { get; set; }
        public bool SupportDelete { get; set; }
        public bool SupportExport { get; set; }
        public bool SupportImport { get; set; }
        public bool SupportManage { get; set; }
        public bool SupportAiPic { get; set; }
        public bool SupportScaleSetting { get; set; }
        /// <summary>
        /// These tell the client where exports are written, where matched images go, and which file
        /// extension its learning data uses.
        /// </summary>
        public string ExportPath { get; set; }
        public string MatchPath { get; set; }
        public string Extension { get; set; }
    }
}
