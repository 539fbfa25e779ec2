using System.Collections.Generic;

namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// The folders, names and parameters of one workflow that the analysis template reads.
    /// </summary>
    public class WorkflowStepParams
    {
        public string WorkflowShortName { get; set; }

        public string WorkflowScriptName { get; set; }

        public string WorkflowFolder { get; set; }

        public string OutputFolder { get; set; }

        public string LogPath { get; set; }

        public string LibraryPath { get; set; }

        public Dictionary<string, string> WorkflowParams { get; } = new Dictionary<string, string>();

        public Dictionary<string, string> AptAnalysisParams { get; } = new Dictionary<string, string>();
    }
}
