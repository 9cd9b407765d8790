namespace GameSynth.Properties
{
    internal partial class Resources
    {
        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Load_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Load_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Load_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Load_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Minus_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Minus_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Minus_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Minus_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Minus_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Minus_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Minus_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Minus_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Plus_Disable
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Plus_Disable", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Plus_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Plus_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Plus_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Plus_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Plus_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Plus_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Random_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Random_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Random_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Random_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Random_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Random_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Random_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Random_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Right_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Right_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Right_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Right_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Right_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Right_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Right_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Right_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Save_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Save_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Save_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Save_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Save_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Save_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Save_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Save_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Up_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Up_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Up_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Up_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Up_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Up_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvelopeModule_Up_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvelopeModule_Up_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_ExponetialAttackRelease_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_ExponetialAttackRelease_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_ExponetialAttackRelease_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_ExponetialAttackRelease_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_ExponetialAttackRelease_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_ExponetialAttackRelease_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_ExponetialAttackRelease_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_ExponetialAttackRelease_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_FadeOut_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_FadeOut_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_FadeOut_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_FadeOut_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_FadeOut_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_FadeOut_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_FadeOut_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_FadeOut_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_HalfSineRelease_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_HalfSineRelease_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_HalfSineRelease_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_HalfSineRelease_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_HalfSineRelease_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_HalfSineRelease_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_HalfSineRelease_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_HalfSineRelease_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_HardExponentialRelease_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_HardExponentialRelease_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_HardExponentialRelease_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_HardExponentialRelease_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_HardExponentialRelease_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_HardExponentialRelease_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_HardExponentialRelease_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_HardExponentialRelease_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_ModulatedSine_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_ModulatedSine_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_ModulatedSine_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_ModulatedSine_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_ModulatedSine_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_ModulatedSine_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_ModulatedSine_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_ModulatedSine_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_SoftExponentialRelease_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_SoftExponentialRelease_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_SoftExponentialRelease_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_SoftExponentialRelease_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_SoftExponentialRelease_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_SoftExponentialRelease_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_EnvShape_SoftExponentialRelease_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_EnvShape_SoftExponentialRelease_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Exit_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Exit_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Exit_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Exit_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Exit_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Exit_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Exit_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Exit_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Export_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Export_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Export_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Export_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Export_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Export_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Export_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Export_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Footsteps_ColorBox_Hover
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Footsteps_ColorBox_Hover", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Footsteps_ColorBox_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Footsteps_ColorBox_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Footsteps_ColorBox_Selected
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Footsteps_ColorBox_Selected", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Footsteps_MapGeneration_Hover
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Footsteps_MapGeneration_Hover", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Footsteps_MapGeneration_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Footsteps_MapGeneration_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Footsteps_MapGeneration_Selected
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Footsteps_MapGeneration_Selected", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Footsteps_Surface_Generate_Hover
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Footsteps_Surface_Generate_Hover", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Footsteps_Surface_Generate_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Footsteps_Surface_Generate_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Footsteps_Surface_Generate_Selected
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Footsteps_Surface_Generate_Selected", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Footsteps_Surface_Load_Hover
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Footsteps_Surface_Load_Hover", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Footsteps_Surface_Load_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Footsteps_Surface_Load_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Footsteps_Surface_Load_Selected
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Footsteps_Surface_Load_Selected", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_GetFromArp_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_GetFromArp_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_GetFromArp_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_GetFromArp_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_GetFromArp_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_GetFromArp_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_GetFromArp_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_GetFromArp_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_LauncherBrowse_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_LauncherBrowse_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_LauncherBrowse_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_LauncherBrowse_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_LauncherBrowse_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_LauncherBrowse_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_LauncherBrowse_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_LauncherBrowse_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_LauncherNew_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_LauncherNew_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_LauncherNew_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_LauncherNew_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_LauncherNew_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_LauncherNew_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_LauncherNew_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_LauncherNew_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_LauncherOpen_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_LauncherOpen_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_LauncherOpen_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_LauncherOpen_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_LauncherOpen_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_LauncherOpen_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_LauncherOpen_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_LauncherOpen_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Learn_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Learn_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Learn_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Learn_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Learn_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Learn_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Learn_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Learn_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Load_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Load_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Load_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Load_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Load_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Load_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Load_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Load_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_LoadText_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_LoadText_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_LoadText_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_LoadText_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_LoadText_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_LoadText_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_LoadText_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_LoadText_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_MetaParameter_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_MetaParameter_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_MetaParameter_Edited_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_MetaParameter_Edited_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_MetaParameter_Edited_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_MetaParameter_Edited_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_MetaParameter_Edited_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_MetaParameter_Edited_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_MetaParameter_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_MetaParameter_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_MetaParameter_M_Dark
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_MetaParameter_M_Dark", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_MetaParameter_M_Light
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_MetaParameter_M_Light", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_MetaParameter_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_MetaParameter_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_MetaParameter_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_MetaParameter_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_New_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_New_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_New_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_New_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_New_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_New_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_New_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_New_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_No_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_No_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_No_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_No_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_No_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_No_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_No_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_No_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Ok_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Ok_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Ok_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Ok_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Ok_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Ok_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Ok_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Ok_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Open_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Open_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Open_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Open_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Open_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Open_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Open_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Open_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Play_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Play_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Play_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Play_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Play_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Play_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Play_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Play_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Playback16x16_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Playback16x16_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Playback16x16_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Playback16x16_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Playback16x16_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Playback16x16_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Playback16x16_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Playback16x16_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Presets_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Presets_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Presets_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Presets_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Presets_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Presets_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Presets_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Presets_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Remove_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Remove_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Remove_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Remove_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Remove_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Remove_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Remove_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Remove_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Render_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Render_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Render_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Render_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Render_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Render_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Render_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Render_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_SampleListClear_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_SampleListClear_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_SampleListClear_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_SampleListClear_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_SampleListClear_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_SampleListClear_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_SampleListClear_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_SampleListClear_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_SampleListDefault_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_SampleListDefault_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_SampleListDefault_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_SampleListDefault_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_SampleListDefault_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_SampleListDefault_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_SampleListDefault_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_SampleListDefault_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Save_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Save_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Save_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Save_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Save_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Save_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Save_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Save_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_SaveText_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_SaveText_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_SaveText_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_SaveText_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_SaveText_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_SaveText_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_SaveText_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_SaveText_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_SELGridView_ZoomIn_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_SELGridView_ZoomIn_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_SELGridView_ZoomIn_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_SELGridView_ZoomIn_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_SELGridView_ZoomIn_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_SELGridView_ZoomIn_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_SELGridView_ZoomIn_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_SELGridView_ZoomIn_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_SELGridView_ZoomOut_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_SELGridView_ZoomOut_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_SELGridView_ZoomOut_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_SELGridView_ZoomOut_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_SELGridView_ZoomOut_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_SELGridView_ZoomOut_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_SELGridView_ZoomOut_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_SELGridView_ZoomOut_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Settings_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Settings_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Settings_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Settings_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Settings_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Settings_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Settings_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Settings_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_ShifPaddle_Up_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_ShifPaddle_Up_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_ShifPaddle_Up_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_ShifPaddle_Up_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_ShifPaddle_Up_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_ShifPaddle_Up_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_ShiftPaddle_Down_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_ShiftPaddle_Down_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_ShiftPaddle_Down_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_ShiftPaddle_Down_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_ShiftPaddle_Down_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_ShiftPaddle_Down_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Stop_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Stop_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Stop_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Stop_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Stop_Infinite_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Stop_Infinite_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Stop_Infinite_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Stop_Infinite_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Stop_Infinite_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Stop_Infinite_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Stop_Infinite_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Stop_Infinite_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Stop_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Stop_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Stop_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Stop_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Stop16x16_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Stop16x16_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Stop16x16_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Stop16x16_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Stop16x16_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Stop16x16_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Stop16x16_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Stop16x16_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Test_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Test_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Test_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Test_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Test_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Test_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_Test_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_Test_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_TestDefault_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_TestDefault_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_TestDefault_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_TestDefault_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_TestDefault_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_TestDefault_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_TestDefault_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_TestDefault_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_TestPlay_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_TestPlay_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_TestPlay_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_TestPlay_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_TestPlay_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_TestPlay_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_TestPlay_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_TestPlay_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_TestRandom_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_TestRandom_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_TestRandom_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_TestRandom_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_TestRandom_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_TestRandom_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_TestRandom_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_TestRandom_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_TestReset_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_TestReset_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_TestReset_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_TestReset_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_TestReset_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_TestReset_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_TestReset_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_TestReset_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_TestSpread_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_TestSpread_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_TestSpread_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_TestSpread_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_TestSpread_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_TestSpread_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_TestSpread_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_TestSpread_Pressed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_VoiceFX_Input_Modulation_Settings_Disabled
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_VoiceFX_Input_Modulation_Settings_Disabled", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_VoiceFX_Input_Modulation_Settings_Hot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_VoiceFX_Input_Modulation_Settings_Hot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_VoiceFX_Input_Modulation_Settings_Normal
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_VoiceFX_Input_Modulation_Settings_Normal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap GSBTN_VoiceFX_Input_Modulation_Settings_Pressed
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("GSBTN_VoiceFX_Input_Modulation_Settings_Pressed", resourceCulture);
            }
        }
    }
}
