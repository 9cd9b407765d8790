#pragma warning disable 1591

namespace GameSynth.Properties {
    
    
    internal partial class Resources {
        
        internal static System.Drawing.Bitmap GSBTN_Weather_Random_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSBTN_Weather_Random_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Yes_Disabled {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSBTN_Yes_Disabled", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Yes_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSBTN_Yes_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Yes_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSBTN_Yes_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSBTN_Yes_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSBTN_Yes_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_AC_Loop_Checked_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_AC_Loop_Checked_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_AC_Loop_Unchecked_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_AC_Loop_Unchecked_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_Default_Disabled {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_Default_Disabled", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_Default_Hot_Checked {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_Default_Hot_Checked", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_Default_Hot_Unchecked {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_Default_Hot_Unchecked", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_Default_Normal_Checked {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_Default_Normal_Checked", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_Default_Normal_Unchecked {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_Default_Normal_Unchecked", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_Default_Pressed_Checked {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_Default_Pressed_Checked", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_Default_Pressed_Unchecked {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_Default_Pressed_Unchecked", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineParkingBrake_Checked_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineParkingBrake_Checked_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineParkingBrake_Checked_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineParkingBrake_Checked_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineParkingBrake_Checked_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineParkingBrake_Checked_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineParkingBrake_Disabled {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineParkingBrake_Disabled", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineParkingBrake_Unchecked_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineParkingBrake_Unchecked_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineParkingBrake_Unchecked_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineParkingBrake_Unchecked_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineParkingBrake_Unchecked_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineParkingBrake_Unchecked_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineRecorded_Checked_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineRecorded_Checked_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineRecorded_Checked_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineRecorded_Checked_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineRecorded_Checked_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineRecorded_Checked_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineRecorded_Unchecked_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineRecorded_Unchecked_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineRecorded_Unchecked_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineRecorded_Unchecked_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineRecorded_Unchecked_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineRecorded_Unchecked_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineRecordingEnabled_Checked_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineRecordingEnabled_Checked_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineRecordingEnabled_Checked_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineRecordingEnabled_Checked_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineRecordingEnabled_Checked_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineRecordingEnabled_Checked_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineRecordingEnabled_Unchecked_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineRecordingEnabled_Unchecked_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineRecordingEnabled_Unchecked_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineRecordingEnabled_Unchecked_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineRecordingEnabled_Unchecked_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineRecordingEnabled_Unchecked_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EnginesKmMiSwitch_Disabled {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EnginesKmMiSwitch_Disabled", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EnginesKmMiSwitch_Km_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EnginesKmMiSwitch_Km_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EnginesKmMiSwitch_Km_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EnginesKmMiSwitch_Km_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EnginesKmMiSwitch_Km_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EnginesKmMiSwitch_Km_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EnginesKmMiSwitch_Mi_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EnginesKmMiSwitch_Mi_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EnginesKmMiSwitch_Mi_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EnginesKmMiSwitch_Mi_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EnginesKmMiSwitch_Mi_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EnginesKmMiSwitch_Mi_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineStarter_Checked_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineStarter_Checked_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineStarter_Checked_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineStarter_Checked_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineStarter_Checked_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineStarter_Checked_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineStarter_Unchecked_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineStarter_Unchecked_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineStarter_Unchecked_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineStarter_Unchecked_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_EngineStarter_Unchecked_Presseed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_EngineStarter_Unchecked_Presseed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_ModularDurationInfinite_Checked_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_ModularDurationInfinite_Checked_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_ModularDurationInfinite_Checked_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_ModularDurationInfinite_Checked_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_ModularDurationInfinite_Checked_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_ModularDurationInfinite_Checked_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_ModularDurationInfinite_Disabled {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_ModularDurationInfinite_Disabled", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_ModularDurationInfinite_Unchecked_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_ModularDurationInfinite_Unchecked_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_ModularDurationInfinite_Unchecked_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_ModularDurationInfinite_Unchecked_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_ModularDurationInfinite_Unchecked_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_ModularDurationInfinite_Unchecked_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_MPU_Analyzer_Checked__Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_MPU_Analyzer_Checked__Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_MPU_Analyzer_Checked__Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_MPU_Analyzer_Checked__Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_MPU_Analyzer_Checked_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_MPU_Analyzer_Checked_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_MPU_Analyzer_Disabled {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_MPU_Analyzer_Disabled", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_MPU_Analyzer_Unchecked_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_MPU_Analyzer_Unchecked_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_MPU_Analyzer_Unchecked_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_MPU_Analyzer_Unchecked_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_MPU_Analyzer_Unchecked_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_MPU_Analyzer_Unchecked_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_RetroRandomApply_Disabled {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_RetroRandomApply_Disabled", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_RetroRandomApply_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_RetroRandomApply_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_RetroRandomApply_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_RetroRandomApply_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_RetroRandomApply_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_RetroRandomApply_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_SEL_Value1_Checked_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_SEL_Value1_Checked_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_SEL_Value1_Checked_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_SEL_Value1_Checked_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_SEL_Value1_Checked_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_SEL_Value1_Checked_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_SEL_Value1_Disabled {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_SEL_Value1_Disabled", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_SEL_Value1_Unchecked_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_SEL_Value1_Unchecked_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_SEL_Value1_Unchecked_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_SEL_Value1_Unchecked_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_SEL_Value1_Unchecked_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_SEL_Value1_Unchecked_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_SEL_Value2_Checked_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_SEL_Value2_Checked_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_SEL_Value2_Checked_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_SEL_Value2_Checked_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_SEL_Value2_Checked_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_SEL_Value2_Checked_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_SEL_Value2_Disabled {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_SEL_Value2_Disabled", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_SEL_Value2_Unchecked_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_SEL_Value2_Unchecked_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_SEL_Value2_Unchecked_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_SEL_Value2_Unchecked_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_SEL_Value2_Unchecked_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_SEL_Value2_Unchecked_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_SEL_Value3_Checked_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_SEL_Value3_Checked_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_SEL_Value3_Checked_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_SEL_Value3_Checked_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_SEL_Value3_Checked_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_SEL_Value3_Checked_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_SEL_Value3_Disabled {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_SEL_Value3_Disabled", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_SEL_Value3_Unchecked_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_SEL_Value3_Unchecked_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_SEL_Value3_Unchecked_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_SEL_Value3_Unchecked_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_SEL_Value3_Unchecked_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_SEL_Value3_Unchecked_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_VoiceFX_Default_Hot_Checked {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_VoiceFX_Default_Hot_Checked", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_VoiceFX_Default_Normal_Checked {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_VoiceFX_Default_Normal_Checked", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_VoiceFX_Default_Pressed_Checked {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_VoiceFX_Default_Pressed_Checked", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_VoiceFX_Power_Checked_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_VoiceFX_Power_Checked_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_VoiceFX_Power_Checked_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_VoiceFX_Power_Checked_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_VoiceFX_Power_Checked_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_VoiceFX_Power_Checked_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_VoiceFX_Power_Disabled {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_VoiceFX_Power_Disabled", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_VoiceFX_Power_Unchecked_Hot {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_VoiceFX_Power_Unchecked_Hot", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_VoiceFX_Power_Unchecked_Normal {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_VoiceFX_Power_Unchecked_Normal", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSCHK_VoiceFX_Power_Unchecked_Pressed {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSCHK_VoiceFX_Power_Unchecked_Pressed", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_CPS_Background {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_CPS_Background", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_CPS_Background_Recorded {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_CPS_Background_Recorded", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_CPS_BackgroundBottom {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_CPS_BackgroundBottom", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_CPS_BackgroundBottom_Recorded {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_CPS_BackgroundBottom_Recorded", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_CPS_BackgroundTop {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_CPS_BackgroundTop", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_CPS_BackgroundTop_Recorded {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_CPS_BackgroundTop_Recorded", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_CPS_LeftThumb {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_CPS_LeftThumb", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_CPS_LeftThumb_Recorded {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_CPS_LeftThumb_Recorded", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_CPS_RightThumb {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_CPS_RightThumb", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_DriveMode_NonRecord {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_DriveMode_NonRecord", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_DriveMode_Recorded {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_DriveMode_Recorded", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_GearNumber1 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_GearNumber1", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_GearNumber10 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_GearNumber10", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_GearNumber11 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_GearNumber11", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_GearNumber12 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_GearNumber12", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_GearNumber13 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_GearNumber13", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_GearNumber14 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_GearNumber14", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_GearNumber2 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_GearNumber2", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_GearNumber3 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_GearNumber3", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_GearNumber4 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_GearNumber4", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_GearNumber5 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_GearNumber5", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_GearNumber6 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_GearNumber6", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_GearNumber7 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_GearNumber7", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_GearNumber8 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_GearNumber8", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_GearNumber9 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_GearNumber9", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_GearNumberNeutral {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_GearNumberNeutral", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_GearRecorded {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_GearRecorded", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap GSE_Engine_GearReverse {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GSE_Engine_GearReverse", resourceCulture)));
            }
        }
    }
}
#pragma warning restore 1591
