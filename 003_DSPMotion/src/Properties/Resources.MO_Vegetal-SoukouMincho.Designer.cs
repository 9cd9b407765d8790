namespace DSP_Motion.Properties {
    using System;
    
    
    internal partial class Resources {
        
        internal static System.IO.UnmanagedMemoryStream MO_Vegetal_BigLeaves_03 {
            get {
                return ResourceManager.GetStream("MO_Vegetal_BigLeaves_03", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Vegetal_BigLeaves_04 {
            get {
                return ResourceManager.GetStream("MO_Vegetal_BigLeaves_04", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Vegetal_BigLeaves_05 {
            get {
                return ResourceManager.GetStream("MO_Vegetal_BigLeaves_05", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Vegetal_SmallLeves_01 {
            get {
                return ResourceManager.GetStream("MO_Vegetal_SmallLeves_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Vegetal_SmallLeves_02 {
            get {
                return ResourceManager.GetStream("MO_Vegetal_SmallLeves_02", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Vegetal_SmallLeves_03 {
            get {
                return ResourceManager.GetStream("MO_Vegetal_SmallLeves_03", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Vegetal_SmallLeves_04 {
            get {
                return ResourceManager.GetStream("MO_Vegetal_SmallLeves_04", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Vegetal_SmallLeves_05 {
            get {
                return ResourceManager.GetStream("MO_Vegetal_SmallLeves_05", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Vegetal_SmallLeves_06 {
            get {
                return ResourceManager.GetStream("MO_Vegetal_SmallLeves_06", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Vegetal_SmallLeves_07 {
            get {
                return ResourceManager.GetStream("MO_Vegetal_SmallLeves_07", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap MO_WARNING_ICON_PICT {
            get {
                object obj = ResourceManager.GetObject("MO_WARNING_ICON_PICT", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.IO.UnmanagedMemoryStream MO_Water_Bubble_01 {
            get {
                return ResourceManager.GetStream("MO_Water_Bubble_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Bubble_02 {
            get {
                return ResourceManager.GetStream("MO_Water_Bubble_02", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Bubble_03 {
            get {
                return ResourceManager.GetStream("MO_Water_Bubble_03", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Bubble_04 {
            get {
                return ResourceManager.GetStream("MO_Water_Bubble_04", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Bubble_05 {
            get {
                return ResourceManager.GetStream("MO_Water_Bubble_05", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Bubble_06 {
            get {
                return ResourceManager.GetStream("MO_Water_Bubble_06", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Bubble_07 {
            get {
                return ResourceManager.GetStream("MO_Water_Bubble_07", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Bubble_08 {
            get {
                return ResourceManager.GetStream("MO_Water_Bubble_08", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Bubble_09 {
            get {
                return ResourceManager.GetStream("MO_Water_Bubble_09", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Bubble_10 {
            get {
                return ResourceManager.GetStream("MO_Water_Bubble_10", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Bubble_11 {
            get {
                return ResourceManager.GetStream("MO_Water_Bubble_11", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Bubble_12 {
            get {
                return ResourceManager.GetStream("MO_Water_Bubble_12", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Light_01 {
            get {
                return ResourceManager.GetStream("MO_Water_Light_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Light_02 {
            get {
                return ResourceManager.GetStream("MO_Water_Light_02", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Light_03 {
            get {
                return ResourceManager.GetStream("MO_Water_Light_03", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Light_04 {
            get {
                return ResourceManager.GetStream("MO_Water_Light_04", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Light_05 {
            get {
                return ResourceManager.GetStream("MO_Water_Light_05", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Light_06 {
            get {
                return ResourceManager.GetStream("MO_Water_Light_06", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Light_07 {
            get {
                return ResourceManager.GetStream("MO_Water_Light_07", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Light_08 {
            get {
                return ResourceManager.GetStream("MO_Water_Light_08", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Light_09 {
            get {
                return ResourceManager.GetStream("MO_Water_Light_09", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Splash_01 {
            get {
                return ResourceManager.GetStream("MO_Water_Splash_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Splash_02 {
            get {
                return ResourceManager.GetStream("MO_Water_Splash_02", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Splash_03 {
            get {
                return ResourceManager.GetStream("MO_Water_Splash_03", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Splash_04 {
            get {
                return ResourceManager.GetStream("MO_Water_Splash_04", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Splash_05 {
            get {
                return ResourceManager.GetStream("MO_Water_Splash_05", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Splash_06 {
            get {
                return ResourceManager.GetStream("MO_Water_Splash_06", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Splash_07 {
            get {
                return ResourceManager.GetStream("MO_Water_Splash_07", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Splash_08 {
            get {
                return ResourceManager.GetStream("MO_Water_Splash_08", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Strong_01 {
            get {
                return ResourceManager.GetStream("MO_Water_Strong_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Strong_02 {
            get {
                return ResourceManager.GetStream("MO_Water_Strong_02", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Strong_03 {
            get {
                return ResourceManager.GetStream("MO_Water_Strong_03", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Strong_04 {
            get {
                return ResourceManager.GetStream("MO_Water_Strong_04", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Strong_05 {
            get {
                return ResourceManager.GetStream("MO_Water_Strong_05", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Strong_06 {
            get {
                return ResourceManager.GetStream("MO_Water_Strong_06", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Water_Strong_07 {
            get {
                return ResourceManager.GetStream("MO_Water_Strong_07", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_WaterWhoosh_Wave_01 {
            get {
                return ResourceManager.GetStream("MO_WaterWhoosh_Wave_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_DoorSqueak {
            get {
                return ResourceManager.GetStream("MO_Wood_DoorSqueak", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_HighCreak_01 {
            get {
                return ResourceManager.GetStream("MO_Wood_HighCreak_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_HighCreak_02 {
            get {
                return ResourceManager.GetStream("MO_Wood_HighCreak_02", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_HighCreak_03 {
            get {
                return ResourceManager.GetStream("MO_Wood_HighCreak_03", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_HighCreak_04 {
            get {
                return ResourceManager.GetStream("MO_Wood_HighCreak_04", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_HighCreak_05 {
            get {
                return ResourceManager.GetStream("MO_Wood_HighCreak_05", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Impact_01 {
            get {
                return ResourceManager.GetStream("MO_Wood_Impact_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Impact_02 {
            get {
                return ResourceManager.GetStream("MO_Wood_Impact_02", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Impact_03 {
            get {
                return ResourceManager.GetStream("MO_Wood_Impact_03", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Impact_04 {
            get {
                return ResourceManager.GetStream("MO_Wood_Impact_04", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Impact_05 {
            get {
                return ResourceManager.GetStream("MO_Wood_Impact_05", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Impact_06 {
            get {
                return ResourceManager.GetStream("MO_Wood_Impact_06", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Impact_07 {
            get {
                return ResourceManager.GetStream("MO_Wood_Impact_07", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_LowCreak_01 {
            get {
                return ResourceManager.GetStream("MO_Wood_LowCreak_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_LowCreak_02 {
            get {
                return ResourceManager.GetStream("MO_Wood_LowCreak_02", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_LowCreak_03 {
            get {
                return ResourceManager.GetStream("MO_Wood_LowCreak_03", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_LowCreak_04 {
            get {
                return ResourceManager.GetStream("MO_Wood_LowCreak_04", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_LowCreak_05 {
            get {
                return ResourceManager.GetStream("MO_Wood_LowCreak_05", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_LowCreak_06 {
            get {
                return ResourceManager.GetStream("MO_Wood_LowCreak_06", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_LowCreak_07 {
            get {
                return ResourceManager.GetStream("MO_Wood_LowCreak_07", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_LowCreak_08 {
            get {
                return ResourceManager.GetStream("MO_Wood_LowCreak_08", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_LowSlide_01 {
            get {
                return ResourceManager.GetStream("MO_Wood_LowSlide_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_LowSlide_02 {
            get {
                return ResourceManager.GetStream("MO_Wood_LowSlide_02", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_LowSlide_03 {
            get {
                return ResourceManager.GetStream("MO_Wood_LowSlide_03", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_LowSlide_04 {
            get {
                return ResourceManager.GetStream("MO_Wood_LowSlide_04", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_LowSlide_05 {
            get {
                return ResourceManager.GetStream("MO_Wood_LowSlide_05", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Ratchet_01 {
            get {
                return ResourceManager.GetStream("MO_Wood_Ratchet_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Ratchet_02 {
            get {
                return ResourceManager.GetStream("MO_Wood_Ratchet_02", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Ratchet_03 {
            get {
                return ResourceManager.GetStream("MO_Wood_Ratchet_03", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Ratchet_04 {
            get {
                return ResourceManager.GetStream("MO_Wood_Ratchet_04", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Ratchet_05 {
            get {
                return ResourceManager.GetStream("MO_Wood_Ratchet_05", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Ratchet_06 {
            get {
                return ResourceManager.GetStream("MO_Wood_Ratchet_06", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_RattleLow_01 {
            get {
                return ResourceManager.GetStream("MO_Wood_RattleLow_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_RattleLow_02 {
            get {
                return ResourceManager.GetStream("MO_Wood_RattleLow_02", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_RattleLow_03 {
            get {
                return ResourceManager.GetStream("MO_Wood_RattleLow_03", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_RattleLow_04 {
            get {
                return ResourceManager.GetStream("MO_Wood_RattleLow_04", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_RattleLow_05 {
            get {
                return ResourceManager.GetStream("MO_Wood_RattleLow_05", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_RattleLow_06 {
            get {
                return ResourceManager.GetStream("MO_Wood_RattleLow_06", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Scrape_01 {
            get {
                return ResourceManager.GetStream("MO_Wood_Scrape_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Scrape_02 {
            get {
                return ResourceManager.GetStream("MO_Wood_Scrape_02", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Scrape_03 {
            get {
                return ResourceManager.GetStream("MO_Wood_Scrape_03", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Scrape_04 {
            get {
                return ResourceManager.GetStream("MO_Wood_Scrape_04", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Scrape_05 {
            get {
                return ResourceManager.GetStream("MO_Wood_Scrape_05", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Scrape_06 {
            get {
                return ResourceManager.GetStream("MO_Wood_Scrape_06", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Scrape_07 {
            get {
                return ResourceManager.GetStream("MO_Wood_Scrape_07", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Scrape_08 {
            get {
                return ResourceManager.GetStream("MO_Wood_Scrape_08", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Wood_Slide_01 {
            get {
                return ResourceManager.GetStream("MO_Wood_Slide_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_WoodFriction_01 {
            get {
                return ResourceManager.GetStream("MO_WoodFriction_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_WoodReso_01 {
            get {
                return ResourceManager.GetStream("MO_WoodReso_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_FeltPen_01 {
            get {
                return ResourceManager.GetStream("MO_Writing_FeltPen_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_FeltPen_Accent_01 {
            get {
                return ResourceManager.GetStream("MO_Writing_FeltPen_Accent_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_FeltPen_Accent_02 {
            get {
                return ResourceManager.GetStream("MO_Writing_FeltPen_Accent_02", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_FeltPen_Accent_03 {
            get {
                return ResourceManager.GetStream("MO_Writing_FeltPen_Accent_03", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_FeltPen_Accent_04 {
            get {
                return ResourceManager.GetStream("MO_Writing_FeltPen_Accent_04", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_FeltPen_Accent_05 {
            get {
                return ResourceManager.GetStream("MO_Writing_FeltPen_Accent_05", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_FeltPen_Accent_06 {
            get {
                return ResourceManager.GetStream("MO_Writing_FeltPen_Accent_06", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_Pen_01 {
            get {
                return ResourceManager.GetStream("MO_Writing_Pen_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_Pen_Accent_01 {
            get {
                return ResourceManager.GetStream("MO_Writing_Pen_Accent_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_Pen_Accent_02 {
            get {
                return ResourceManager.GetStream("MO_Writing_Pen_Accent_02", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_Pen_Accent_03 {
            get {
                return ResourceManager.GetStream("MO_Writing_Pen_Accent_03", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_Pen_Accent_04 {
            get {
                return ResourceManager.GetStream("MO_Writing_Pen_Accent_04", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_Pen_Accent_05 {
            get {
                return ResourceManager.GetStream("MO_Writing_Pen_Accent_05", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_Pen_Accent_06 {
            get {
                return ResourceManager.GetStream("MO_Writing_Pen_Accent_06", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_Pen_Accent_07 {
            get {
                return ResourceManager.GetStream("MO_Writing_Pen_Accent_07", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_Pencil_01 {
            get {
                return ResourceManager.GetStream("MO_Writing_Pencil_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_Pencil_Accent_01 {
            get {
                return ResourceManager.GetStream("MO_Writing_Pencil_Accent_01", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_Pencil_Accent_02 {
            get {
                return ResourceManager.GetStream("MO_Writing_Pencil_Accent_02", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_Pencil_Accent_03 {
            get {
                return ResourceManager.GetStream("MO_Writing_Pencil_Accent_03", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_Pencil_Accent_04 {
            get {
                return ResourceManager.GetStream("MO_Writing_Pencil_Accent_04", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_Pencil_Accent_05 {
            get {
                return ResourceManager.GetStream("MO_Writing_Pencil_Accent_05", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_Pencil_Accent_06 {
            get {
                return ResourceManager.GetStream("MO_Writing_Pencil_Accent_06", resourceCulture);
            }
        }

        internal static System.IO.UnmanagedMemoryStream MO_Writing_Pencil_Accent_07 {
            get {
                return ResourceManager.GetStream("MO_Writing_Pencil_Accent_07", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        internal static byte[] Oswald_Regular {
            get {
                object obj = ResourceManager.GetObject("Oswald_Regular", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        internal static byte[] Oswald_SemiBold {
            get {
                object obj = ResourceManager.GetObject("Oswald_SemiBold", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        internal static byte[] SoukouMincho {
            get {
                object obj = ResourceManager.GetObject("SoukouMincho", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
