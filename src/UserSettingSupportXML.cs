using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Zensaro.Common.Data.Configurations
{
    /// <summary>
    /// Keeps user settings in an XML file, one entry for each array type, workflow script and
    /// analysis type together.
    /// </summary>
    public class UserSettingSupportXML : IUserSettingSupport
    {
        public string ConfigurationFile { get; set; }

        /// <summary>
        /// Writes the setting, replacing the entry with the same array type, workflow script and
        /// analysis type; the file is created when it is missing.
        /// </summary>
        public void SetParameters(UserSetting setting)
        {
            var doc = File.Exists(ConfigurationFile) ? XDocument.Load(ConfigurationFile) : new XDocument(new XElement("UserSettings"));
            doc.Root.Elements("UserSetting").Where(e => (string)e.Attribute("ArrayType") == setting.ArrayType
                && (string)e.Attribute("WorkflowScript") == setting.WorkflowScript
                && (string)e.Attribute("AnalysisType") == setting.AnalysisType).Remove();

            var entry = new XElement("UserSetting");
            // A missing value leaves its attribute out, and so still matches the same run later.
            entry.SetAttributeValue("ArrayType", setting.ArrayType);
            entry.SetAttributeValue("WorkflowScript", setting.WorkflowScript);
            entry.SetAttributeValue("AnalysisType", setting.AnalysisType);
            entry.SetAttributeValue("SubmitTime", setting.SubmitTime);
            foreach (var pair in setting.Settings)
                entry.Add(new XElement("Setting", new XAttribute("Key", pair.Key), new XAttribute("Value", pair.Value)));
            doc.Root.Add(entry);
            doc.Save(ConfigurationFile);
        }

        public void Dispose()
        {
        }
    }
}
