/*
 * Builds the parameters for a single-sample oncology workflow that needs a copy-number reference
 * model, a somatic-mutation reference model and a threshold file. The three paths, two log names,
 * report path and user options all go into WorkflowParams; the copy-number variant instead routes
 * the adjustment options to AptAnalysisParams. Verification collects every missing file into one
 * message before failing. After creation, the file name of each selected file is stored in the
 * user settings file.
 */
using System.Collections.Generic;
using System.IO;
using Zensaro.Common.Data.Configurations;

namespace Zensaro.WorkflowFramework
{
    public class WCMOncoSingleSample : WorkflowCreationManager
    {
        protected override bool OnSetWorkflowParameters()
        {
            // adding values in WorkflowStepParams to be pass to ECHO Analysis Process Template
            WFStepParams.WorkflowParams.Add("CNRefModelFile", ((OncoScanInputParameters)WFInputParams).RefModelFile);
            // Paths are passed as given, unlike reference model generation, which joins them to
            // the workflow folder.
            WFStepParams.WorkflowParams.Add("SMRefModelFile", ((OncoScanInputParameters)WFInputParams).SomaticMutationRefModelFile);
            WFStepParams.WorkflowParams.Add("SomaticMutationThreshold", ((OncoScanInputParameters)WFInputParams).SomaticMutationThresholdFile);
            // The "_CN" and "_SOM" arguments give the copy-number and somatic-mutation steps
            // separate log names.
            WFStepParams.WorkflowParams.Add("CNLogFile", FormatATPLogFileName("_CN"));
            WFStepParams.WorkflowParams.Add("SMLogFile", FormatATPLogFileName("_SOM"));
            WFStepParams.WorkflowParams.Add("sig-snp-report-filename", Path.Combine(WFStepParams.WorkflowFolder, WFStepParams.WorkflowShortName + ".SignatureSNPReport.txt"));

            // "analysis" keeps its own name. The three adjustment keys are renamed to template
            // names, and any other key is dropped.
            foreach (var key in ((OncoScanInputParameters)WFInputParams).ParamValues.Keys)
            {
                if(key=="analysis")
                    WFStepParams.WorkflowParams.Add(key, ((OncoScanInputParameters)WFInputParams).ParamValues[key]);
                else
                {
                    switch (key)
                    {
                        case "recenter":
                            WFStepParams.WorkflowParams.Add("custom-l2r-adjustment", ((OncoScanInputParameters)WFInputParams).ParamValues[key]);
                            break;
                        case "tuscanValue":
                            WFStepParams.WorkflowParams.Add("tuscan-l2r-adjustment", ((OncoScanInputParameters)WFInputParams).ParamValues[key]);
                            break;
                        case "customValue":
                            WFStepParams.WorkflowParams.Add("new-custom-l2r-adjustment", ((OncoScanInputParameters)WFInputParams).ParamValues[key]);
                            break;
                    }
                }
            }
            return true;
        }

        protected override bool OnRunPreWorkflowJobs(List<JobItem> preWorkflowJobs)
        {
            return true;
        }

        protected override bool OnVerification()
        {
            // Every missing file is listed, so the user sees all omissions at once rather than one
            // per attempt.
            var errMsgs = new List<string>();
            if (string.IsNullOrEmpty(((OncoScanInputParameters)WFInputParams).RefModelFile))
                errMsgs.Add("Copy number reference model file");
            if (string.IsNullOrEmpty(((OncoScanInputParameters)WFInputParams).SomaticMutationRefModelFile))
                errMsgs.Add("Somatic mutation reference model file");
            if (string.IsNullOrEmpty(((OncoScanInputParameters)WFInputParams).SomaticMutationThresholdFile))
                errMsgs.Add("Somatic Mutation Threshold file");
            // Example: if both somatic files are missing, ErrMsg is the header line followed by
            // "\n\r" plus "Somatic mutation reference model file", then "\n\r" plus "Somatic
            // Mutation Threshold file".
            if (errMsgs.Count > 0)
            {
                ErrMsg = "Selections must be included for the file(s) listed below for the analysis to be run:";
                foreach (var err in errMsgs)
                    ErrMsg = ErrMsg + "\n\r" + err;
                return false;
            }
            return true;
        }

        protected override bool OnPostCreateWorkflow()
        {
            SetUserSettings(WFInputParams);
            return true;
        }

        // add settings to user settings file
        private void SetUserSettings(IWorkflowInputParameters inputParams)
        {
            // The cast throws InvalidCastException if the input is not OncoScanInputParameters.
            var ip = (OncoScanInputParameters)inputParams;
            // The using block disposes the supporter even if writing fails.
            using (IUserSettingSupport supporter = new UserSettingSupportXML())
            {
                var us = new UserSetting
                {
                    ArrayType = inputParams.ArrayType,
                    WorkflowScript = Path.GetFileName(inputParams.WorkflowScript),
                    AnalysisType = inputParams.AnalysisType,
                    SubmitTime = System.DateTime.Now
                };
                var settings = new List<KeyValuePair<string, string>>();
                // This check uses IsNullOrEmpty, so a whitespace-only path still adds an entry.
                // The two somatic checks below use IsNullOrWhiteSpace and skip such paths.
                if (!string.IsNullOrEmpty(ip.RefModelFile))
                    settings.Add(new KeyValuePair<string, string>(Utilities.IxmelorResource.UserSettingReferenceModelFileKey, Path.GetFileName(ip.RefModelFile)));
                // Only file names are stored, e.g. "D:\ref\som.model" becomes "som.model". An
                // unselected file adds no entry.
                if (!string.IsNullOrWhiteSpace(ip.SomaticMutationRefModelFile))
                    settings.Add(new KeyValuePair<string, string>(Utilities.IxmelorResource.UserSettingSomaticMutationRefModelFileKey,
                        Path.GetFileName(ip.SomaticMutationRefModelFile)));
                if (!string.IsNullOrWhiteSpace(ip.SomaticMutationThresholdFile))
                    settings.Add(new KeyValuePair<string, string>(Utilities.IxmelorResource.UserSettingSomaticMutationThresholdFileKey,
                        Path.GetFileName(ip.SomaticMutationThresholdFile)));
                us.Settings = settings;
                // The target file is set before SetParameters so the entries are written to the
                // user's settings file.
                supporter.ConfigurationFile = ip.UserSettingsFile;
                supporter.SetParameters(us);
            }
        }
    }
}
