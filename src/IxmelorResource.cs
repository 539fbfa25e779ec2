namespace Zensaro.WorkflowFramework.Utilities
{
    /// <summary>
    /// The keys under which the chosen files are saved in the user settings file.
    /// </summary>
    public static class IxmelorResource
    {
        public const string UserSettingReferenceModelFileKey = "ReferenceModelFile";

        public const string UserSettingSomaticMutationRefModelFileKey = "SomaticMutationRefModelFile";

        public const string UserSettingSomaticMutationThresholdFileKey = "SomaticMutationThresholdFile";
    }
}
