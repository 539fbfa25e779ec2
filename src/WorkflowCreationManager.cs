using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// Creates a workflow from the user's choices: verifies them, fills the step parameters,
    /// writes the workflow file and lets each manager act through its hooks.
    /// </summary>
    public abstract class WorkflowCreationManager
    {
        protected IWorkflowInputParameters WFInputParams { get; private set; }

        protected WorkflowStepParams WFStepParams { get; private set; }

        /// <summary>The message for the user when a step fails.</summary>
        public string ErrMsg { get; protected set; }

        /// <summary>The path of the workflow file written by the last CreateWorkflow.</summary>
        public string WorkflowFile { get; private set; }

        /// <summary>
        /// Runs the steps in order; returns true only when every step did.
        /// </summary>
        public bool CreateWorkflow(IWorkflowInputParameters inputParams)
        {
            WFInputParams = inputParams;
            ErrMsg = string.Empty;
            if (!OnVerification())
                return false;

            var shortName = Path.GetFileNameWithoutExtension(inputParams.WorkflowScript);
            var workflowFolder = Path.Combine(inputParams.OutputFolder, shortName);
            WFStepParams = new WorkflowStepParams
            {
                WorkflowShortName = shortName,
                WorkflowScriptName = Path.GetFileName(inputParams.WorkflowScript),
                WorkflowFolder = workflowFolder,
                OutputFolder = workflowFolder,
                LogPath = Path.Combine(workflowFolder, "Logs"),
                LibraryPath = inputParams.LibraryPath
            };
            if (!OnSetWorkflowParameters() || !OnRunPreWorkflowJobs(new List<JobItem>()))
                return false;

            Directory.CreateDirectory(WFStepParams.WorkflowFolder);
            Directory.CreateDirectory(WFStepParams.LogPath);
            Directory.CreateDirectory(WFStepParams.OutputFolder);
            WorkflowFile = Path.Combine(WFStepParams.WorkflowFolder, shortName + ".workflow.xml");
            new XElement("Workflow",
                new XAttribute("Script", inputParams.WorkflowScript),
                new XAttribute("OutputFolder", WFStepParams.OutputFolder),
                ParamsElement("WorkflowParams", WFStepParams.WorkflowParams),
                ParamsElement("AptAnalysisParams", WFStepParams.AptAnalysisParams)).Save(WorkflowFile);
            return OnPostCreateWorkflow();
        }

        /// <summary>The log file path: LogPath/short name + suffix + ".log".</summary>
        protected string FormatATPLogFileName(string suffix)
        {
            return Path.Combine(WFStepParams.LogPath, WFStepParams.WorkflowShortName + suffix + ".log");
        }

        protected abstract bool OnVerification();

        protected abstract bool OnSetWorkflowParameters();

        protected abstract bool OnRunPreWorkflowJobs(List<JobItem> preWorkflowJobs);

        protected abstract bool OnPostCreateWorkflow();

        private static XElement ParamsElement(string name, Dictionary<string, string> values)
        {
            return new XElement(name, values.Select(p => new XElement("Param", new XAttribute("Name", p.Key), new XAttribute("Value", p.Value))));
        }
    }
}
