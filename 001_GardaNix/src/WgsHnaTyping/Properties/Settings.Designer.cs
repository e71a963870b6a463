namespace WgsHnaTyping.Properties
{
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("GGCAGTGTAGAGCCTGCTCCTCTCCCTGTCCTCACCCCACATTATCTTGGCTCCTCAGAAGATCTCCCAAAGGCTGTGG" +
            "TGTTCCTGGAGCCTCAATGGT")]
        public string H1Seq
        {
            get
            {
                return ((string)(this["H1Seq"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string H2Seq
        {
            get
            {
                return ((string)(this["H2Seq"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CTCACGTACCTGAATGCTCGCAGCTCCCGGGACTTTGAGTACTATAAGCAGTTCTGTGTTCCTGGCTTCAAGAACAATAA" +
            "AGGAGTGGCTGAGGTGCTTC")]
        public string H3Seq
        {
            get
            {
                return ((string)(this["H3Seq"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("GACACTGAAAACGCAATGACCTTCCAAGAGAACGCAAGGGGCTTCGGGCAGAGCGTGGTCCAGCTTCAGGGATCCAGGGT" +
            "GGTGGTTGGAGCCCCCCAGG")]
        public string H4Seq
        {
            get
            {
                return ((string)(this["H4Seq"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TTGATTTATTTCTTTCTGGCCCACCAGATCCCTCAGTTCTGATATTCCCCACCCTGATCCTCCCTCCTCCATCTTTCCCTG" +
            "ATCATCCCCCACAGATCCA")]
        public string H5Seq
        {
            get
            {
                return ((string)(this["H5Seq"]));
            }
        }
    }
}
