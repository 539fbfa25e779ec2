/*
 * Runs three workflow managers end to end and checks the files they write. Each test builds
 * OncoScanInputParameters under a per-instance temp folder, calls CreateWorkflow, then reads back
 * the workflow XML and the user settings XML. Params turns one parameter group of the workflow
 * file into a Name-to-Value dictionary. SavedSettings maps each settings entry to its Key=Value
 * lines in file order. xUnit makes a new instance for each test, so each test gets its own _dir,
 * which Dispose then removes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Zensaro.WorkflowFramework.Tests
{
    /// <summary>
    /// Creates workflows through the three managers and reads the files they write.
    /// </summary>
    public class WorkflowManagerTests : IDisposable
    {
        /// <summary>
        /// A GUID folder per instance keeps tests apart. Nothing here creates it, so it exists only
        /// once a run writes something, and the failure test relies on that.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        private string SettingsFile => Path.Combine(_dir, "settings.xml");

        /// <summary>
        /// The check is needed because a test whose runs all fail leaves no folder to delete.
        /// </summary>
        public void Dispose()
        {
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }

        /// <summary>
        /// The script name is also the analysis type and the workflow's short name. For example,
        /// "CNV" gives /scripts/CNV.xml, the folder out/CNV and the file CNV.workflow.xml.
        /// </summary>
        private OncoScanInputParameters Input(string script, string refModelFile)
        {
            return new OncoScanInputParameters
            {
                ArrayType = "OncoScan",
                WorkflowScript = "/scripts/" + script + ".xml",
                AnalysisType = script,
                OutputFolder = Path.Combine(_dir, "out"),
                LibraryPath = Path.Combine(_dir, "lib"),
                RefModelFile = refModelFile,
                UserSettingsFile = SettingsFile
            };
        }

        /// <summary>
        /// It changes and returns the same object so it can wrap Input in one expression. A null
        /// threshold leaves that choice missing.
        /// </summary>
        private static OncoScanInputParameters WithSomaticFiles(OncoScanInputParameters input, string thresholdFile)
        {
            input.SomaticMutationRefModelFile = "/lib/SOM.model";
            input.SomaticMutationThresholdFile = thresholdFile;
            return input;
        }

        /// <summary>
        /// ToDictionary throws on a repeated Name, so a duplicate parameter in one group fails the
        /// test.
        /// </summary>
        private static Dictionary<string, string> Params(WorkflowCreationManager manager, string group)
        {
            return XDocument.Load(manager.WorkflowFile).Root.Element(group).Elements("Param")
                .ToDictionary(p => (string)p.Attribute("Name"), p => (string)p.Attribute("Value"));
        }

        /// <summary>
        /// Keys are the stored WorkflowScript values, which the tests expect to be bare file names
        /// such as "CNV.xml". Two entries for one script would throw here.
        /// </summary>
        private Dictionary<string, List<string>> SavedSettings()
        {
            return XDocument.Load(SettingsFile).Root.Elements("UserSetting").ToDictionary(e => (string)e.Attribute("WorkflowScript"),
                e => e.Elements("Setting").Select(s => s.Attribute("Key").Value + "=" + s.Attribute("Value").Value).ToList());
        }

        /// <summary>
        /// The tests expect recenter, tuscanValue and customValue to come out under l2r-adjustment
        /// names, and "unused" to be dropped.
        /// </summary>
        private static void AddAdjustments(OncoScanInputParameters input)
        {
            input.ParamValues["analysis"] = "cn";
            input.ParamValues["recenter"] = "0.1";
            input.ParamValues["tuscanValue"] = "0.2";
            input.ParamValues["customValue"] = "0.3";
            input.ParamValues["unused"] = "x";
        }

        [Fact]
        public void CopyNumberRunPassesModelAndAdjustmentsToAnalysisParams()
        {
            var input = Input("CNV", "/lib/CN.model");
            AddAdjustments(input);
            var manager = new WCMOncoCNVSingleSample();

            Assert.True(manager.CreateWorkflow(input));

            var folder = Path.Combine(_dir, "out", "CNV");
            Assert.Equal(Path.Combine(folder, "CNV.workflow.xml"), manager.WorkflowFile);
            // Here the adjustments are expected in AptAnalysisParams: 0.1 as custom, 0.2 as tuscan
            // and 0.3 as new-custom, next to the model path.
            Assert.Equal(new Dictionary<string, string>
            {
                ["reference-file"] = "/lib/CN.model",
                ["custom-l2r-adjustment"] = "0.1",
                ["tuscan-l2r-adjustment"] = "0.2",
                ["new-custom-l2r-adjustment"] = "0.3"
            }, Params(manager, "AptAnalysisParams"));
            // LogFile matches FormatATPLogFileName with an empty suffix, which gives Logs/CNV.log.
            Assert.Equal(new Dictionary<string, string>
            {
                ["LogFile"] = Path.Combine(folder, "Logs", "CNV.log"),
                ["sig-snp-report-filename"] = Path.Combine(folder, "CNV.SignatureSNPReport.txt"),
                ["analysis"] = "cn"
            }, Params(manager, "WorkflowParams"));
            // Only the model's file name is saved; the /lib/ folder is not.
            Assert.Equal(new[] { "ReferenceModelFile=CN.model" }, SavedSettings()["CNV.xml"]);
        }

        [Fact]
        public void SingleSampleRunPassesAdjustmentsToWorkflowParams()
        {
            var input = WithSomaticFiles(Input("SOM", "/lib/CN.model"), "/lib/threshold.txt");
            AddAdjustments(input);
            var manager = new WCMOncoSingleSample();

            Assert.True(manager.CreateWorkflow(input));

            var logs = Path.Combine(_dir, "out", "SOM", "Logs");
            var workflowParams = Params(manager, "WorkflowParams");
            Assert.Equal("/lib/CN.model", workflowParams["CNRefModelFile"]);
            Assert.Equal("/lib/SOM.model", workflowParams["SMRefModelFile"]);
            Assert.Equal("/lib/threshold.txt", workflowParams["SomaticMutationThreshold"]);
            // The suffixes "_CN" and "_SOM" give SOM_CN.log and SOM_SOM.log in the same Logs
            // folder.
            Assert.Equal(Path.Combine(logs, "SOM_CN.log"), workflowParams["CNLogFile"]);
            Assert.Equal(Path.Combine(logs, "SOM_SOM.log"), workflowParams["SMLogFile"]);
            Assert.Equal("0.1", workflowParams["custom-l2r-adjustment"]);
            Assert.Equal("0.3", workflowParams["new-custom-l2r-adjustment"]);
            // In this manager the adjustments go to WorkflowParams instead, and AptAnalysisParams
            // stays empty.
            Assert.False(workflowParams.ContainsKey("unused"));
            Assert.Empty(Params(manager, "AptAnalysisParams"));
            Assert.Equal(new[] { "ReferenceModelFile=CN.model", "SomaticMutationRefModelFile=SOM.model", "SomaticMutationThresholdFile=threshold.txt" },
                SavedSettings()["SOM.xml"]);
        }

        [Fact]
        public void ReferenceModelGenerationWritesToLibraryAndJoinsBareModelNames()
        {
            var input = Input("RefGen", "new.CN.model");
            input.SomaticMutationRefModelFile = "/models/new.SOM.model";
            var manager = new WCMOncoRefModelGeneration();

            Assert.True(manager.CreateWorkflow(input));

            var folder = Path.Combine(_dir, "out", "RefGen");
            // The output folder is expected to be the library path rather than out/RefGen.
            // CreateWorkflow creates that folder, which is why it exists afterwards.
            Assert.Equal(input.LibraryPath, (string)XDocument.Load(manager.WorkflowFile).Root.Attribute("OutputFolder"));
            Assert.True(Directory.Exists(input.LibraryPath));
            var workflowParams = Params(manager, "WorkflowParams");
            Assert.Equal(Path.Combine(folder, "new.CN.model"), workflowParams["CNRefModelFile"]);
            Assert.Equal(Path.Combine(folder, "new.CN.model"), workflowParams["validateFile"]);
            Assert.Equal("/models/new.SOM.model", workflowParams["SMRefModelFile"]);
            Assert.False(File.Exists(SettingsFile));
        }

        [Fact]
        public void MissingFileChoicesFailVerificationAndWriteNothing()
        {
            var cnv = new WCMOncoCNVSingleSample();
            // An empty string counts as a missing choice.
            Assert.False(cnv.CreateWorkflow(Input("CNV", "")));
            Assert.Equal("Please select the reference model file for this analysis.", cnv.ErrMsg);

            var single = new WCMOncoSingleSample();
            Assert.False(single.CreateWorkflow(WithSomaticFiles(Input("SOM", null), null)));
            // Each missing file is listed after "\n\r". The somatic reference model was given, so
            // it is left out of the list.
            Assert.Equal("Selections must be included for the file(s) listed below for the analysis to be run:"
                + "\n\rCopy number reference model file\n\rSomatic Mutation Threshold file", single.ErrMsg);

            // Verification fails before any folder is made, so _dir never appears.
            Assert.False(Directory.Exists(_dir));
        }

        [Fact]
        public void LaterRunReplacesOnlyItsOwnSettingsEntry()
        {
            Assert.True(new WCMOncoCNVSingleSample().CreateWorkflow(Input("CNV", "/lib/old.model")));
            Assert.True(new WCMOncoSingleSample().CreateWorkflow(WithSomaticFiles(Input("SOM", "/lib/CN.model"), " ")));
            Assert.True(new WCMOncoCNVSingleSample().CreateWorkflow(Input("CNV", "/lib/new.model")));

            var saved = SavedSettings();
            // There are two entries because the second CNV run replaced the first: its array type,
            // script and analysis type all match.
            Assert.Equal(2, saved.Count);
            Assert.Equal(new[] { "ReferenceModelFile=new.model" }, saved["CNV.xml"]);
            Assert.Equal(new[] { "ReferenceModelFile=CN.model", "SomaticMutationRefModelFile=SOM.model" }, saved["SOM.xml"]);
        }
    }
}
