namespace DSP_Motion.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal partial class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DSP_Motion.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap BANNER {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BANNER", resourceCulture)));
            }
        }
        
        internal static byte[] LexendGiga_Regular {
            get {
                
                return ((byte[])(ResourceManager.GetObject("LexendGiga_Regular", resourceCulture)));
            }
        }
        
        internal static byte[] logotypejp_mp_m_1_1 {
            get {
                
                return ((byte[])(ResourceManager.GetObject("logotypejp_mp_m_1_1", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_ABOUT_DSPMOTION_LOGO {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_ABOUT_DSPMOTION_LOGO", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_DRAWINGPAD_BKGND_4 {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_DRAWINGPAD_BKGND_4", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_DRAWINGPAD_BKGND_5 {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_DRAWINGPAD_BKGND_5", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_DURATION_PERCENT {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_DURATION_PERCENT", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_DURATION_PICT_EN {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_DURATION_PICT_EN", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_DURATION_PICT_JP {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_DURATION_PICT_JP", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_DURATION_POINT {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_DURATION_POINT", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_DURATION_SECOND {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_DURATION_SECOND", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_DURATIONKNOB_BTN_HOVER {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_DURATIONKNOB_BTN_HOVER", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_DURATIONKNOB_BTN_NORMAL {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_DURATIONKNOB_BTN_NORMAL", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_DURATIONKNOB_BTN_SELECTED {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_DURATIONKNOB_BTN_SELECTED", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_DURATIONNUM0_NUM {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_DURATIONNUM0_NUM", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_DURATIONNUM1_NUM {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_DURATIONNUM1_NUM", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_DURATIONNUM2_NUM {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_DURATIONNUM2_NUM", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_DURATIONNUM3_NUM {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_DURATIONNUM3_NUM", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_DURATIONNUM4_NUM {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_DURATIONNUM4_NUM", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_DURATIONNUM5_NUM {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_DURATIONNUM5_NUM", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_DURATIONNUM6_NUM {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_DURATIONNUM6_NUM", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_DURATIONNUM7_NUM {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_DURATIONNUM7_NUM", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_DURATIONNUM8_NUM {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_DURATIONNUM8_NUM", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_DURATIONNUM9_NUM {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_DURATIONNUM9_NUM", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_KNOB_BTN_HOVER {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_KNOB_BTN_HOVER", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_KNOB_BTN_NORMAL {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_KNOB_BTN_NORMAL", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_KNOB_BTN_SELECTED {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_KNOB_BTN_SELECTED", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_RANDOMIZE_BTN_NORMAL {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_RANDOMIZE_BTN_NORMAL", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_RANDOMIZE_BTN_SELECTED {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_RANDOMIZE_BTN_SELECTED", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_RENDERNUM0_NUM {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_RENDERNUM0_NUM", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_RENDERNUM1_NUM {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_RENDERNUM1_NUM", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_RENDERNUM2_NUM {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_RENDERNUM2_NUM", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_RENDERNUM3_NUM {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_RENDERNUM3_NUM", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_RENDERNUM4_NUM {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_RENDERNUM4_NUM", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_RENDERNUM5_NUM {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_RENDERNUM5_NUM", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_RENDERNUM6_NUM {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_RENDERNUM6_NUM", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_RENDERNUM7_NUM {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_RENDERNUM7_NUM", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_RENDERNUM8_NUM {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_RENDERNUM8_NUM", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_RENDERNUM9_NUM {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_RENDERNUM9_NUM", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_SHADOW_BKGND {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_SHADOW_BKGND", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_SOUND_BTN_HOVER {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_SOUND_BTN_HOVER", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_SOUND_BTN_NOCONTENT {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_SOUND_BTN_NOCONTENT", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_SOUND_BTN_NORMAL {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_SOUND_BTN_NORMAL", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_SOUND_BTN_SELECTED {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_SOUND_BTN_SELECTED", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_TABARROW_PICT {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_TABARROW_PICT", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_TUTORIAL_PICT_EN {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_TUTORIAL_PICT_EN", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MAIN_TUTORIAL_PICT_JP {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MAIN_TUTORIAL_PICT_JP", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MANUAL_BTN_HOVER {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MANUAL_BTN_HOVER", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MANUAL_BTN_NORMAL {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MANUAL_BTN_NORMAL", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MANUAL_BTN_SELECTED {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MANUAL_BTN_SELECTED", resourceCulture)));
            }
        }
        
        internal static byte[] MO_Merge_Air {
            get {
                
                return ((byte[])(ResourceManager.GetObject("MO_Merge_Air", resourceCulture)));
            }
        }
        
        internal static byte[] MO_Merge_Animal {
            get {
                
                return ((byte[])(ResourceManager.GetObject("MO_Merge_Animal", resourceCulture)));
            }
        }
        
        internal static byte[] MO_Merge_Electric {
            get {
                
                return ((byte[])(ResourceManager.GetObject("MO_Merge_Electric", resourceCulture)));
            }
        }
        
        internal static byte[] MO_Merge_Fire {
            get {
                
                return ((byte[])(ResourceManager.GetObject("MO_Merge_Fire", resourceCulture)));
            }
        }
        
        internal static byte[] MO_Merge_Granular {
            get {
                
                return ((byte[])(ResourceManager.GetObject("MO_Merge_Granular", resourceCulture)));
            }
        }
        
        internal static byte[] MO_Merge_Machine {
            get {
                
                return ((byte[])(ResourceManager.GetObject("MO_Merge_Machine", resourceCulture)));
            }
        }
        
        internal static byte[] MO_Merge_Metal {
            get {
                
                return ((byte[])(ResourceManager.GetObject("MO_Merge_Metal", resourceCulture)));
            }
        }
        
        internal static byte[] MO_Merge_Mineral {
            get {
                
                return ((byte[])(ResourceManager.GetObject("MO_Merge_Mineral", resourceCulture)));
            }
        }
        
        internal static byte[] MO_Merge_Musical {
            get {
                
                return ((byte[])(ResourceManager.GetObject("MO_Merge_Musical", resourceCulture)));
            }
        }
        
        internal static byte[] MO_Merge_Organic {
            get {
                
                return ((byte[])(ResourceManager.GetObject("MO_Merge_Organic", resourceCulture)));
            }
        }
        
        internal static byte[] MO_Merge_Paper {
            get {
                
                return ((byte[])(ResourceManager.GetObject("MO_Merge_Paper", resourceCulture)));
            }
        }
        
        internal static byte[] MO_Merge_Rubber {
            get {
                
                return ((byte[])(ResourceManager.GetObject("MO_Merge_Rubber", resourceCulture)));
            }
        }
        
        internal static byte[] MO_Merge_Synthetic {
            get {
                
                return ((byte[])(ResourceManager.GetObject("MO_Merge_Synthetic", resourceCulture)));
            }
        }
        
        internal static byte[] MO_Merge_Vegetal {
            get {
                
                return ((byte[])(ResourceManager.GetObject("MO_Merge_Vegetal", resourceCulture)));
            }
        }
        
        internal static byte[] MO_Merge_Water {
            get {
                
                return ((byte[])(ResourceManager.GetObject("MO_Merge_Water", resourceCulture)));
            }
        }
        
        internal static byte[] MO_Merge_Wood {
            get {
                
                return ((byte[])(ResourceManager.GetObject("MO_Merge_Wood", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MESSAGE_ICON_PICT {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MESSAGE_ICON_PICT", resourceCulture)));
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Metal_BigImpact_01 {
            get {
                
                return ResourceManager.GetStream("MO_Metal_BigImpact_01", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Metal_BigImpact_02 {
            get {
                
                return ResourceManager.GetStream("MO_Metal_BigImpact_02", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Metal_BigImpact_03 {
            get {
                
                return ResourceManager.GetStream("MO_Metal_BigImpact_03", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Metal_BigImpact_04 {
            get {
                
                return ResourceManager.GetStream("MO_Metal_BigImpact_04", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Metal_BigImpact_05 {
            get {
                
                return ResourceManager.GetStream("MO_Metal_BigImpact_05", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Metal_Impact_01 {
            get {
                
                return ResourceManager.GetStream("MO_Metal_Impact_01", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Metal_Impact_02 {
            get {
                
                return ResourceManager.GetStream("MO_Metal_Impact_02", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Metal_Impact_03 {
            get {
                
                return ResourceManager.GetStream("MO_Metal_Impact_03", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Metal_Impact_04 {
            get {
                
                return ResourceManager.GetStream("MO_Metal_Impact_04", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Metal_Impact_05 {
            get {
                
                return ResourceManager.GetStream("MO_Metal_Impact_05", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Metal_Impact_06 {
            get {
                
                return ResourceManager.GetStream("MO_Metal_Impact_06", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Metal_Impact_07 {
            get {
                
                return ResourceManager.GetStream("MO_Metal_Impact_07", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Metal_Squeak_01 {
            get {
                
                return ResourceManager.GetStream("MO_Metal_Squeak_01", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_MetalGritty_01 {
            get {
                
                return ResourceManager.GetStream("MO_MetalGritty_01", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_MetalGritty_02 {
            get {
                
                return ResourceManager.GetStream("MO_MetalGritty_02", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_MetalGritty_03 {
            get {
                
                return ResourceManager.GetStream("MO_MetalGritty_03", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_MetalGritty_04 {
            get {
                
                return ResourceManager.GetStream("MO_MetalGritty_04", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_MetalReso_01 {
            get {
                
                return ResourceManager.GetStream("MO_MetalReso_01", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_BgRockRev_01 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_BgRockRev_01", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_BgRockRev_02 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_BgRockRev_02", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_BgRockRev_03 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_BgRockRev_03", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_BgRockRev_04 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_BgRockRev_04", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_BgRockRev_05 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_BgRockRev_05", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_Coin_01 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_Coin_01", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_Coin_02 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_Coin_02", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_Coin_03 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_Coin_03", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_Coin_04 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_Coin_04", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_Coin_05 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_Coin_05", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_Coin_Shake_01 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_Coin_Shake_01", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_Coin_Shake_02 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_Coin_Shake_02", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_Coin_Shake_03 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_Coin_Shake_03", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_Coin_Shake_04 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_Coin_Shake_04", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_Coin_Shake_05 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_Coin_Shake_05", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_CoinRev_01 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_CoinRev_01", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_CoinRev_02 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_CoinRev_02", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_CoinRev_03 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_CoinRev_03", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_CoinRev_04 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_CoinRev_04", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_CoinRev_05 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_CoinRev_05", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_Gems_01 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_Gems_01", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_Gems_02 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_Gems_02", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_Gems_03 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_Gems_03", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_Gems_04 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_Gems_04", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_Gems_05 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_Gems_05", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_Gems_Small_01 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_Gems_Small_01", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_LargeRock_01 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_LargeRock_01", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_LargeRock_02 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_LargeRock_02", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_LargeRock_03 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_LargeRock_03", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_LargeRock_04 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_LargeRock_04", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_LargeRock_05 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_LargeRock_05", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_LargeRock_06 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_LargeRock_06", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_RockSlide_01 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_RockSlide_01", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_RockSlide_02 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_RockSlide_02", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_RockSlide_03 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_RockSlide_03", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_RockSlide_04 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_RockSlide_04", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_RockSlide_05 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_RockSlide_05", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_SmlRockRev_01 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_SmlRockRev_01", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_SmlRockRev_02 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_SmlRockRev_02", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_SmlRockRev_03 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_SmlRockRev_03", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_SmlRockRev_04 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_SmlRockRev_04", resourceCulture);
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Mineral_SmlRockRev_05 {
            get {
                
                return ResourceManager.GetStream("MO_Mineral_SmlRockRev_05", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap MO_MINIMIZE_BTN_HOVER {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MINIMIZE_BTN_HOVER", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MINIMIZE_BTN_NORMAL {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MINIMIZE_BTN_NORMAL", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MINIMIZE_BTN_SELECTED {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MINIMIZE_BTN_SELECTED", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MOTION_APPEAR_BTN_HOVER_EN {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MOTION_APPEAR_BTN_HOVER_EN", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MOTION_APPEAR_BTN_HOVER_JP {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MOTION_APPEAR_BTN_HOVER_JP", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MOTION_APPEAR_BTN_NORMAL_EN {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MOTION_APPEAR_BTN_NORMAL_EN", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MOTION_APPEAR_BTN_NORMAL_JP {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MOTION_APPEAR_BTN_NORMAL_JP", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MOTION_APPEAR_BTN_PRESSED_EN {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MOTION_APPEAR_BTN_PRESSED_EN", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MOTION_APPEAR_BTN_PRESSED_JP {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MOTION_APPEAR_BTN_PRESSED_JP", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MOTION_MERGE_BTN_HOVER_EN {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MOTION_MERGE_BTN_HOVER_EN", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MOTION_MERGE_BTN_HOVER_JP {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MOTION_MERGE_BTN_HOVER_JP", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MOTION_MERGE_BTN_NORMAL_EN {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MOTION_MERGE_BTN_NORMAL_EN", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MOTION_MERGE_BTN_NORMAL_JP {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MOTION_MERGE_BTN_NORMAL_JP", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MOTION_MERGE_BTN_PRESSED_EN {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MOTION_MERGE_BTN_PRESSED_EN", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MOTION_MERGE_BTN_PRESSED_JP {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MOTION_MERGE_BTN_PRESSED_JP", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MO_MOTION_MOVE_BTN_HOVER_EN {
            get {
                
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MO_MOTION_MOVE_BTN_HOVER_EN", resourceCulture)));
            }
        }
    }
}
