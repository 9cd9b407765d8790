namespace GameSynth.Properties {
    internal partial class Resources {
        
        internal static System.Drawing.Bitmap GS_WI_Import {
            get {
                object obj = ResourceManager.GetObject("GS_WI_Import", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GS_WI_Licensing {
            get {
                object obj = ResourceManager.GetObject("GS_WI_Licensing", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GS_WI_Mixer {
            get {
                object obj = ResourceManager.GetObject("GS_WI_Mixer", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GS_WI_Render {
            get {
                object obj = ResourceManager.GetObject("GS_WI_Render", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GS_WI_Repository {
            get {
                object obj = ResourceManager.GetObject("GS_WI_Repository", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GS_WI_ScriptError {
            get {
                object obj = ResourceManager.GetObject("GS_WI_ScriptError", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GS_WI_Settings {
            get {
                object obj = ResourceManager.GetObject("GS_WI_Settings", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSACLV_A_Mark {
            get {
                object obj = ResourceManager.GetObject("GSACLV_A_Mark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Add_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Add_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Add_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Add_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Add_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Add_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Add_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Add_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AddCurrent_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AddCurrent_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AddCurrent_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AddCurrent_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AddCurrent_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AddCurrent_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AddCurrent_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AddCurrent_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AddFiles_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AddFiles_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AddFiles_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AddFiles_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AddFiles_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AddFiles_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AddFiles_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AddFiles_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_All_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_All_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_All_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_All_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_All_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_All_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_All_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_All_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Analysis_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Analysis_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Analysis_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Analysis_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Analysis_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Analysis_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Analysis_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Analysis_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AnalysisPlay_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AnalysisPlay_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AnalysisPlay_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AnalysisPlay_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AnalysisPlay_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AnalysisPlay_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AnalysisPlay_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AnalysisPlay_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Apply_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Apply_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Apply_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Apply_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Apply_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Apply_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Apply_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Apply_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AudioAnalysis_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AudioAnalysis_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AudioAnalysis_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AudioAnalysis_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AudioAnalysis_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AudioAnalysis_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AudioAnalysis_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AudioAnalysis_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AutomationCurve_A_Dark {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AutomationCurve_A_Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AutomationCurve_A_Light {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AutomationCurve_A_Light", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AutomationCurve_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AutomationCurve_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AutomationCurve_Edited_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AutomationCurve_Edited_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AutomationCurve_Edited_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AutomationCurve_Edited_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AutomationCurve_Edited_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AutomationCurve_Edited_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AutomationCurve_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AutomationCurve_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AutomationCurve_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AutomationCurve_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_AutomationCurve_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_AutomationCurve_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Cancel_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Cancel_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Cancel_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Cancel_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Cancel_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Cancel_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Cancel_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Cancel_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Clear_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Clear_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Clear_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Clear_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Clear_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Clear_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Clear_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Clear_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Close_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Close_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Close_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Close_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Close_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Close_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Close_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Close_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_ComboBox_Disable {
            get {
                object obj = ResourceManager.GetObject("GSBTN_ComboBox_Disable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_ComboBox_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_ComboBox_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_ComboBox_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_ComboBox_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_ComboBox_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_ComboBox_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Controllers_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Controllers_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Controllers_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Controllers_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Controllers_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Controllers_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Controllers_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Controllers_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Flexible_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Flexible_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Flexible_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Flexible_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Flexible_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Flexible_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Flexible_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Flexible_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Invincible_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Invincible_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Invincible_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Invincible_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Invincible_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Invincible_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Invincible_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Invincible_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Powerful_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Powerful_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Powerful_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Powerful_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Powerful_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Powerful_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Powerful_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Powerful_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Strong_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Strong_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Strong_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Strong_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Strong_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Strong_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Strong_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Strong_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Stronger_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Stronger_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Stronger_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Stronger_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Stronger_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Stronger_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Stronger_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Stronger_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Thin_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Thin_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Thin_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Thin_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Thin_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Thin_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_DeflPlacement_Thin_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_DeflPlacement_Thin_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Engines_CarList_Down_Disable {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Engines_CarList_Down_Disable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Engines_CarList_Down_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Engines_CarList_Down_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Engines_CarList_Down_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Engines_CarList_Down_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Engines_CarList_Down_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Engines_CarList_Down_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Engines_CarList_Up_Disable {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Engines_CarList_Up_Disable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Engines_CarList_Up_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Engines_CarList_Up_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Engines_CarList_Up_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Engines_CarList_Up_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Engines_CarList_Up_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Engines_CarList_Up_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Engines_ClearRecordData_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Engines_ClearRecordData_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Engines_ClearRecordData_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Engines_ClearRecordData_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Engines_ClearRecordData_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_Engines_ClearRecordData_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Align_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_Align_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Align_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_Align_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Align_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_Align_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Align_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_Align_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Band_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_Band_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Band_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_Band_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Band_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_Band_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Band_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_Band_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Down_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_Down_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Down_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_Down_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Down_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_Down_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Down_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_Down_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_FlipX_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_FlipX_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_FlipX_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_FlipX_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_FlipX_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_FlipX_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_FlipX_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_FlipX_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_FlipY_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_FlipY_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_FlipY_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_FlipY_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_FlipY_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_FlipY_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_FlipY_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_FlipY_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Left_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_Left_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Left_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_Left_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Left_Normal {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_Left_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Left_Pressed {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_Left_Pressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Load_Disabled {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_Load_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Load_Hot {
            get {
                object obj = ResourceManager.GetObject("GSBTN_EnvelopeModule_Load_Hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
