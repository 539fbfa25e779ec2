/*
 * Builds the parameters for a single-sample copy-number workflow from OncoScan input. The
 * reference model path and any chosen log-ratio adjustment options go to the analysis template
 * parameters, while the log file, report path and "analysis" value go to the workflow parameters.
 * Verification fails with a message when no reference model file is chosen. After the workflow is
 * created, the reference model's file name is written to the user settings file.
 */
using System.Collections.Generic;
using System.IO;
using Zensaro.Common.Data.Configurations;

namespace Zensaro.WorkflowFramework
{
    public class WCMOncoCNVSingleSample : WorkflowCreationManager
    {
        protected override bool OnSetWorkflowParameters()
        {
            // adding values in WorkflowStepParams to be pass to Analysis Process Template
            WFStepParams.AptAnalysisParams.Add("reference-file", ((OncoScanInputParameters) WFInputParams).RefModelFile);
            // The log file name is built with an empty string, whereas the oncology workflows in
            // this document pass "_CN" and "_SOM" for their two logs.
            WFStepParams.WorkflowParams.Add("LogFile", FormatATPLogFileName(string.Empty));
            // The report sits in the workflow folder and is named after the short name, e.g. short
            // name "run1" gives "<WorkflowFolder>/run1.SignatureSNPReport.txt".
            WFStepParams.WorkflowParams.Add("sig-snp-report-filename", Path.Combine(WFStepParams.WorkflowFolder, WFStepParams.WorkflowShortName + ".SignatureSNPReport.txt"));
            
            // Only "analysis" keeps its own name and goes to WorkflowParams. The three adjustment
            // keys are renamed and go to AptAnalysisParams. Any other key is dropped.
            foreach (var key in ((OncoScanInputParameters)WFInputParams).ParamValues.Keys)
            {
                if (key == "analysis")
                    WFStepParams.WorkflowParams.Add(key, ((OncoScanInputParameters)WFInputParams).ParamValues[key]);
                else
                {
                    // Maps user option names to template names: "recenter" becomes
                    // "custom-l2r-adjustment", "tuscanValue" becomes "tuscan-l2r-adjustment" and
                    // "customValue" becomes "new-custom-l2r-adjustment".
                    switch (key)
                    {
                        case "recenter":
                            WFStepParams.AptAnalysisParams.Add("custom-l2r-adjustment", ((OncoScanInputParameters)WFInputParams).ParamValues[key]);
                            break;
                        case "tuscanValue":
                            WFStepParams.AptAnalysisParams.Add("tuscan-l2r-adjustment", ((OncoScanInputParameters)WFInputParams).ParamValues[key]);
                            break;
                        case "customValue":
                            WFStepParams.AptAnalysisParams.Add("new-custom-l2r-adjustment", ((OncoScanInputParameters)WFInputParams).ParamValues[key]);
                            break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// No pre-workflow jobs are added; the list is left as passed in.
        /// </summary>
        protected override bool OnRunPreWorkflowJobs(List<JobItem> preWorkflowJobs)
        {
            return true;
        }

        protected override bool OnVerification()
        {
            // A null or empty path fails here, so OnSetWorkflowParameters' reference-file entry
            // cannot be blank once this check has passed.
            if (string.IsNullOrEmpty(((OncoScanInputParameters)WFInputParams).RefModelFile))
            {
                ErrMsg = "Please select the reference model file for this analysis.";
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
            var ip = (OncoScanInputParameters) inputParams;
            // The using block disposes the supporter even if SetParameters throws.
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
                // Only the file name is kept and the directory is dropped, e.g.
                // "C:\models\ref.txt" becomes "ref.txt". With no reference file, Settings is an
                // empty list.
                if (!string.IsNullOrEmpty(ip.RefModelFile))
                    settings.Add(new KeyValuePair<string, string>(Utilities.IxmelorResource.UserSettingReferenceModelFileKey, Path.GetFileName(ip.RefModelFile)));
                us.Settings = settings;
                // The target file is set before SetParameters so the settings are written to the
                // user's file.
                supporter.ConfigurationFile = ip.UserSettingsFile;
                supporter.SetParameters(us);
            }
        }
    }

}
