using System.Collections.Generic;

namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// Input for the copy-number and somatic-mutation workflows: the chosen reference files, the
    /// user settings file and the other values from the console.
    /// </summary>
    public class OncoScanInputParameters : IWorkflowInputParameters
    {
        public string ArrayType { get; set; }

        public string WorkflowScript { get; set; }

        public string AnalysisType { get; set; }

        public string OutputFolder { get; set; }

        public string LibraryPath { get; set; }

        public string RefModelFile { get; set; }

        public string SomaticMutationRefModelFile { get; set; }

        public string SomaticMutationThresholdFile { get; set; }

        public string UserSettingsFile { get; set; }

        public Dictionary<string, string> ParamValues { get; set; } = new Dictionary<string, string>();
    }
}
