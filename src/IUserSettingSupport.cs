using System;

namespace Zensaro.Common.Data.Configurations
{
    /// <summary>
    /// Saves user settings into the configuration file.
    /// </summary>
    public interface IUserSettingSupport : IDisposable
    {
        string ConfigurationFile { get; set; }

        void SetParameters(UserSetting setting);
    }
}
