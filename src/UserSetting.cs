using System;
using System.Collections.Generic;

namespace Zensaro.Common.Data.Configurations
{
    /// <summary>
    /// The file choices of one run, kept for an array type, workflow script and analysis type.
    /// </summary>
    public class UserSetting
    {
        public string ArrayType { get; set; }

        public string WorkflowScript { get; set; }

        public string AnalysisType { get; set; }

        public DateTime SubmitTime { get; set; }

        public List<KeyValuePair<string, string>> Settings { get; set; }
    }
}
