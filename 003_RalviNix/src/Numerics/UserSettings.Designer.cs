using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Numerics
{
    [CompilerGenerated]
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed class UserSettings : ApplicationSettingsBase
    {
        private static UserSettings defaultInstance = (UserSettings)Synchronized(new UserSettings());

        public static UserSettings Default => defaultInstance;

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("False")]
        public bool EULA
        {
            get => (bool)this[ea.CoordinateFormat.ay()];
            set => this[ea.CoordinateFormat.ay()] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string ActivatedParamaters
        {
            get => (string)this[ea.CoordinateFormat.aZ()];
            set => this[ea.CoordinateFormat.aZ()] = value;
        }
    }
}
