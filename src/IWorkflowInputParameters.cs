namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// The user's choices for a workflow, as the host console hands them in.
    /// </summary>
    public interface IWorkflowInputParameters
    {
        string ArrayType { get; }

        /// <summary>The workflow script's path.</summary>
        string WorkflowScript { get; }

        string AnalysisType { get; }

        string OutputFolder { get; }

        string LibraryPath { get; }
    }
}
