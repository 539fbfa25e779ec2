/*
 * Sets up a workflow that generates reference models. The copy-number and somatic-mutation model
 * paths are resolved under the workflow folder, output is redirected to the library path, and the
 * script, model, log and report paths are registered as workflow parameters. Verification,
 * pre-workflow jobs and post-creation steps do nothing and always succeed.
 */
using System.Collections.Generic;
using System.IO;

namespace Zensaro.WorkflowFramework
{
    public  class WCMOncoRefModelGeneration : WorkflowCreationManager
    {
        protected override bool OnSetWorkflowParameters()
        {
            // Path.Combine throws on a null file name. If the file name is rooted, it replaces the
            // folder; otherwise "cn.model" under folder "W" gives "W/cn.model".
            var parasCN = Path.Combine(WFStepParams.WorkflowFolder, ((OncoScanInputParameters)WFInputParams).RefModelFile);
            var parasSOM = Path.Combine(WFStepParams.WorkflowFolder, ((OncoScanInputParameters)WFInputParams).SomaticMutationRefModelFile);

            // Results go to the library path rather than the workflow folder.
            WFStepParams.OutputFolder = WFStepParams.LibraryPath;

            WFStepParams.WorkflowParams.Add("workflowScript", Path.Combine(WFStepParams.LogPath, WFStepParams.WorkflowScriptName));
            // "validateFile" and "CNRefModelFile" get the same copy-number model path.
            WFStepParams.WorkflowParams.Add("validateFile", parasCN);
            WFStepParams.WorkflowParams.Add("CNRefModelFile", parasCN);
            WFStepParams.WorkflowParams.Add("SMRefModelFile", parasSOM);
            WFStepParams.WorkflowParams.Add("CNLogFile", FormatATPLogFileName("_CN"));
            WFStepParams.WorkflowParams.Add("SMLogFile", FormatATPLogFileName("_SOM"));
            WFStepParams.WorkflowParams.Add("sig-snp-report-filename", Path.Combine(WFStepParams.WorkflowFolder, WFStepParams.WorkflowShortName + ".SignatureSNPReport.txt"));
            return true;
        }

        protected override bool OnRunPreWorkflowJobs(List<JobItem> preWorkflowJobs)
        {
            return true;
        }

        protected override bool OnVerification()
        {
            return true;
        }

        protected override bool OnPostCreateWorkflow()
        {
            return true;
        }

    }
}
