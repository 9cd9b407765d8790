namespace DSP_Motion.Properties {
    internal partial class Resources {
        internal static System.Drawing.Bitmap MO_PRESETS_CURVE6 {
            get {
                object obj = ResourceManager.GetObject("MO_PRESETS_CURVE6", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_PRESETS_CURVE7 {
            get {
                object obj = ResourceManager.GetObject("MO_PRESETS_CURVE7", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_PRESETS_CURVE8 {
            get {
                object obj = ResourceManager.GetObject("MO_PRESETS_CURVE8", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_PRESETS_CURVE9 {
            get {
                object obj = ResourceManager.GetObject("MO_PRESETS_CURVE9", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_PRESETS_DRAWINGPAD_BKGND_1 {
            get {
                object obj = ResourceManager.GetObject("MO_PRESETS_DRAWINGPAD_BKGND_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_PRESETS_DRAWINGPAD_BKGND_2 {
            get {
                object obj = ResourceManager.GetObject("MO_PRESETS_DRAWINGPAD_BKGND_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_PRESETS_DRAWINGPAD_BKGND_3 {
            get {
                object obj = ResourceManager.GetObject("MO_PRESETS_DRAWINGPAD_BKGND_3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_PRESETS_DRAWINGPAD_BKGND_4 {
            get {
                object obj = ResourceManager.GetObject("MO_PRESETS_DRAWINGPAD_BKGND_4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_PRESETS_DRAWINGPAD_BKGND_5 {
            get {
                object obj = ResourceManager.GetObject("MO_PRESETS_DRAWINGPAD_BKGND_5", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_QUESTION_ICON_PICT {
            get {
                object obj = ResourceManager.GetObject("MO_QUESTION_ICON_PICT", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RANDOMPLAY_BTN_DISABLED {
            get {
                object obj = ResourceManager.GetObject("MO_RANDOMPLAY_BTN_DISABLED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RANDOMPLAY_BTN_HOVER {
            get {
                object obj = ResourceManager.GetObject("MO_RANDOMPLAY_BTN_HOVER", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RANDOMPLAY_BTN_NORMAL {
            get {
                object obj = ResourceManager.GetObject("MO_RANDOMPLAY_BTN_NORMAL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RANDOMPLAY_BTN_SELECTED {
            get {
                object obj = ResourceManager.GetObject("MO_RANDOMPLAY_BTN_SELECTED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RANDOMSTOP_BTN_DISABLED {
            get {
                object obj = ResourceManager.GetObject("MO_RANDOMSTOP_BTN_DISABLED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RANDOMSTOP_BTN_HOVER {
            get {
                object obj = ResourceManager.GetObject("MO_RANDOMSTOP_BTN_HOVER", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RANDOMSTOP_BTN_NORMAL {
            get {
                object obj = ResourceManager.GetObject("MO_RANDOMSTOP_BTN_NORMAL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RANDOMSTOP_BTN_SELECTED {
            get {
                object obj = ResourceManager.GetObject("MO_RANDOMSTOP_BTN_SELECTED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_REDO_BTN_DISABLED {
            get {
                object obj = ResourceManager.GetObject("MO_REDO_BTN_DISABLED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_REDO_BTN_HOVER {
            get {
                object obj = ResourceManager.GetObject("MO_REDO_BTN_HOVER", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_REDO_BTN_NORMAL {
            get {
                object obj = ResourceManager.GetObject("MO_REDO_BTN_NORMAL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_REDO_BTN_SELECTED {
            get {
                object obj = ResourceManager.GetObject("MO_REDO_BTN_SELECTED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RENDER_BTN_DISABLED {
            get {
                object obj = ResourceManager.GetObject("MO_RENDER_BTN_DISABLED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RENDER_BTN_HOVER {
            get {
                object obj = ResourceManager.GetObject("MO_RENDER_BTN_HOVER", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RENDER_BTN_NORMAL {
            get {
                object obj = ResourceManager.GetObject("MO_RENDER_BTN_NORMAL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RENDER_BTN_SELECTED {
            get {
                object obj = ResourceManager.GetObject("MO_RENDER_BTN_SELECTED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RENDER_ICON_PICT {
            get {
                object obj = ResourceManager.GetObject("MO_RENDER_ICON_PICT", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RENDERDOWN_BTN_HOVER {
            get {
                object obj = ResourceManager.GetObject("MO_RENDERDOWN_BTN_HOVER", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RENDERDOWN_BTN_NORMAL {
            get {
                object obj = ResourceManager.GetObject("MO_RENDERDOWN_BTN_NORMAL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RENDERDOWN_BTN_SELECTED {
            get {
                object obj = ResourceManager.GetObject("MO_RENDERDOWN_BTN_SELECTED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RENDERUP_BTN_HOVER {
            get {
                object obj = ResourceManager.GetObject("MO_RENDERUP_BTN_HOVER", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RENDERUP_BTN_NORMAL {
            get {
                object obj = ResourceManager.GetObject("MO_RENDERUP_BTN_NORMAL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RENDERUP_BTN_SELECTED {
            get {
                object obj = ResourceManager.GetObject("MO_RENDERUP_BTN_SELECTED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RESET_BTN_DISABLED {
            get {
                object obj = ResourceManager.GetObject("MO_RESET_BTN_DISABLED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RESET_BTN_HOVER {
            get {
                object obj = ResourceManager.GetObject("MO_RESET_BTN_HOVER", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RESET_BTN_NORMAL {
            get {
                object obj = ResourceManager.GetObject("MO_RESET_BTN_NORMAL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RESET_BTN_SELECTED {
            get {
                object obj = ResourceManager.GetObject("MO_RESET_BTN_SELECTED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RETRY_BTN_HOVER {
            get {
                object obj = ResourceManager.GetObject("MO_RETRY_BTN_HOVER", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RETRY_BTN_NORMAL {
            get {
                object obj = ResourceManager.GetObject("MO_RETRY_BTN_NORMAL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_RETRY_BTN_SELECTED {
            get {
                object obj = ResourceManager.GetObject("MO_RETRY_BTN_SELECTED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static byte[] MO_Rotate_Air {
            get {
                object obj = ResourceManager.GetObject("MO_Rotate_Air", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Rotate_Animal {
            get {
                object obj = ResourceManager.GetObject("MO_Rotate_Animal", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_ROTATE_BTN_DISABLED {
            get {
                object obj = ResourceManager.GetObject("MO_ROTATE_BTN_DISABLED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_ROTATE_BTN_HOVER {
            get {
                object obj = ResourceManager.GetObject("MO_ROTATE_BTN_HOVER", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_ROTATE_BTN_NORMAL {
            get {
                object obj = ResourceManager.GetObject("MO_ROTATE_BTN_NORMAL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_ROTATE_BTN_SELECTED {
            get {
                object obj = ResourceManager.GetObject("MO_ROTATE_BTN_SELECTED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_ROTATE_CURSOR {
            get {
                object obj = ResourceManager.GetObject("MO_ROTATE_CURSOR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static byte[] MO_Rotate_Electric {
            get {
                object obj = ResourceManager.GetObject("MO_Rotate_Electric", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Rotate_Fire {
            get {
                object obj = ResourceManager.GetObject("MO_Rotate_Fire", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Rotate_Granular {
            get {
                object obj = ResourceManager.GetObject("MO_Rotate_Granular", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Rotate_Machine {
            get {
                object obj = ResourceManager.GetObject("MO_Rotate_Machine", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Rotate_Metal {
            get {
                object obj = ResourceManager.GetObject("MO_Rotate_Metal", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Rotate_Mineral {
            get {
                object obj = ResourceManager.GetObject("MO_Rotate_Mineral", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Rotate_Musical {
            get {
                object obj = ResourceManager.GetObject("MO_Rotate_Musical", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Rotate_Organic {
            get {
                object obj = ResourceManager.GetObject("MO_Rotate_Organic", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Rotate_Paper {
            get {
                object obj = ResourceManager.GetObject("MO_Rotate_Paper", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Rotate_Rubber {
            get {
                object obj = ResourceManager.GetObject("MO_Rotate_Rubber", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Rotate_Synthetic {
            get {
                object obj = ResourceManager.GetObject("MO_Rotate_Synthetic", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Rotate_Vegetal {
            get {
                object obj = ResourceManager.GetObject("MO_Rotate_Vegetal", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Rotate_Water {
            get {
                object obj = ResourceManager.GetObject("MO_Rotate_Water", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Rotate_Wood {
            get {
                object obj = ResourceManager.GetObject("MO_Rotate_Wood", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_Balloon_01 {
            get {
                return ResourceManager.GetStream("MO_Rubber_Balloon_01", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_HighCreak_01 {
            get {
                return ResourceManager.GetStream("MO_Rubber_HighCreak_01", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_HighCreak_02 {
            get {
                return ResourceManager.GetStream("MO_Rubber_HighCreak_02", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_HighCreak_03 {
            get {
                return ResourceManager.GetStream("MO_Rubber_HighCreak_03", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_HighCreak_04 {
            get {
                return ResourceManager.GetStream("MO_Rubber_HighCreak_04", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_HighCreak_05 {
            get {
                return ResourceManager.GetStream("MO_Rubber_HighCreak_05", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_LowCreak_01 {
            get {
                return ResourceManager.GetStream("MO_Rubber_LowCreak_01", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_LowCreak_02 {
            get {
                return ResourceManager.GetStream("MO_Rubber_LowCreak_02", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_LowCreak_03 {
            get {
                return ResourceManager.GetStream("MO_Rubber_LowCreak_03", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_LowCreak_04 {
            get {
                return ResourceManager.GetStream("MO_Rubber_LowCreak_04", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_LowCreak_05 {
            get {
                return ResourceManager.GetStream("MO_Rubber_LowCreak_05", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_LowStretch_01 {
            get {
                return ResourceManager.GetStream("MO_Rubber_LowStretch_01", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_LowStretch_02 {
            get {
                return ResourceManager.GetStream("MO_Rubber_LowStretch_02", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_LowStretch_03 {
            get {
                return ResourceManager.GetStream("MO_Rubber_LowStretch_03", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_LowStretch_04 {
            get {
                return ResourceManager.GetStream("MO_Rubber_LowStretch_04", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_LowStretch_05 {
            get {
                return ResourceManager.GetStream("MO_Rubber_LowStretch_05", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_LowStretch_06 {
            get {
                return ResourceManager.GetStream("MO_Rubber_LowStretch_06", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_LowStretch_07 {
            get {
                return ResourceManager.GetStream("MO_Rubber_LowStretch_07", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_LowStretch_08 {
            get {
                return ResourceManager.GetStream("MO_Rubber_LowStretch_08", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_Move_01 {
            get {
                return ResourceManager.GetStream("MO_Rubber_Move_01", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_Move_02 {
            get {
                return ResourceManager.GetStream("MO_Rubber_Move_02", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_Move_03 {
            get {
                return ResourceManager.GetStream("MO_Rubber_Move_03", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_Move_04 {
            get {
                return ResourceManager.GetStream("MO_Rubber_Move_04", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_Move_05 {
            get {
                return ResourceManager.GetStream("MO_Rubber_Move_05", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_Move_06 {
            get {
                return ResourceManager.GetStream("MO_Rubber_Move_06", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_Stretch_01 {
            get {
                return ResourceManager.GetStream("MO_Rubber_Stretch_01", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_Stretch_02 {
            get {
                return ResourceManager.GetStream("MO_Rubber_Stretch_02", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_Stretch_03 {
            get {
                return ResourceManager.GetStream("MO_Rubber_Stretch_03", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_Stretch_04 {
            get {
                return ResourceManager.GetStream("MO_Rubber_Stretch_04", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_Stretch_05 {
            get {
                return ResourceManager.GetStream("MO_Rubber_Stretch_05", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_Stretch_06 {
            get {
                return ResourceManager.GetStream("MO_Rubber_Stretch_06", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_Stretch_07 {
            get {
                return ResourceManager.GetStream("MO_Rubber_Stretch_07", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_Stretch_08 {
            get {
                return ResourceManager.GetStream("MO_Rubber_Stretch_08", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_Stretch_09 {
            get {
                return ResourceManager.GetStream("MO_Rubber_Stretch_09", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_Stretch_10 {
            get {
                return ResourceManager.GetStream("MO_Rubber_Stretch_10", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_Stretch_11 {
            get {
                return ResourceManager.GetStream("MO_Rubber_Stretch_11", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_Stretch_12 {
            get {
                return ResourceManager.GetStream("MO_Rubber_Stretch_12", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_Stretch_13 {
            get {
                return ResourceManager.GetStream("MO_Rubber_Stretch_13", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_StringShot_01 {
            get {
                return ResourceManager.GetStream("MO_Rubber_StringShot_01", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_StringShot_02 {
            get {
                return ResourceManager.GetStream("MO_Rubber_StringShot_02", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_StringShot_03 {
            get {
                return ResourceManager.GetStream("MO_Rubber_StringShot_03", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_StringShot_04 {
            get {
                return ResourceManager.GetStream("MO_Rubber_StringShot_04", resourceCulture);
            }
        }
        internal static System.IO.UnmanagedMemoryStream MO_Rubber_StringShot_05 {
            get {
                return ResourceManager.GetStream("MO_Rubber_StringShot_05", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap MO_SAVE_BTN_DISABLED {
            get {
                object obj = ResourceManager.GetObject("MO_SAVE_BTN_DISABLED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SAVE_BTN_HOVER {
            get {
                object obj = ResourceManager.GetObject("MO_SAVE_BTN_HOVER", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SAVE_BTN_NORMAL {
            get {
                object obj = ResourceManager.GetObject("MO_SAVE_BTN_NORMAL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SAVE_BTN_SELECTED {
            get {
                object obj = ResourceManager.GetObject("MO_SAVE_BTN_SELECTED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static byte[] MO_Scale_Air {
            get {
                object obj = ResourceManager.GetObject("MO_Scale_Air", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Scale_Animal {
            get {
                object obj = ResourceManager.GetObject("MO_Scale_Animal", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Scale_Electric {
            get {
                object obj = ResourceManager.GetObject("MO_Scale_Electric", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Scale_Fire {
            get {
                object obj = ResourceManager.GetObject("MO_Scale_Fire", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Scale_Granular {
            get {
                object obj = ResourceManager.GetObject("MO_Scale_Granular", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Scale_Machine {
            get {
                object obj = ResourceManager.GetObject("MO_Scale_Machine", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Scale_Metal {
            get {
                object obj = ResourceManager.GetObject("MO_Scale_Metal", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Scale_Mineral {
            get {
                object obj = ResourceManager.GetObject("MO_Scale_Mineral", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Scale_Musical {
            get {
                object obj = ResourceManager.GetObject("MO_Scale_Musical", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Scale_Organic {
            get {
                object obj = ResourceManager.GetObject("MO_Scale_Organic", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Scale_Paper {
            get {
                object obj = ResourceManager.GetObject("MO_Scale_Paper", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Scale_Rubber {
            get {
                object obj = ResourceManager.GetObject("MO_Scale_Rubber", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Scale_Synthetic {
            get {
                object obj = ResourceManager.GetObject("MO_Scale_Synthetic", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Scale_Vegetal {
            get {
                object obj = ResourceManager.GetObject("MO_Scale_Vegetal", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Scale_Water {
            get {
                object obj = ResourceManager.GetObject("MO_Scale_Water", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static byte[] MO_Scale_Wood {
            get {
                object obj = ResourceManager.GetObject("MO_Scale_Wood", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SETTINGS_BTN_DISABLED {
            get {
                object obj = ResourceManager.GetObject("MO_SETTINGS_BTN_DISABLED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SETTINGS_BTN_HOVER {
            get {
                object obj = ResourceManager.GetObject("MO_SETTINGS_BTN_HOVER", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SETTINGS_BTN_NORMAL {
            get {
                object obj = ResourceManager.GetObject("MO_SETTINGS_BTN_NORMAL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SETTINGS_BTN_SELECTED {
            get {
                object obj = ResourceManager.GetObject("MO_SETTINGS_BTN_SELECTED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SETTINGS_ICON_PICT {
            get {
                object obj = ResourceManager.GetObject("MO_SETTINGS_ICON_PICT", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SNAP_BTN_DISABLED {
            get {
                object obj = ResourceManager.GetObject("MO_SNAP_BTN_DISABLED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SNAP_BTN_HOVER {
            get {
                object obj = ResourceManager.GetObject("MO_SNAP_BTN_HOVER", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SNAP_BTN_NORMAL {
            get {
                object obj = ResourceManager.GetObject("MO_SNAP_BTN_NORMAL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SNAP_BTN_SELECTED {
            get {
                object obj = ResourceManager.GetObject("MO_SNAP_BTN_SELECTED", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SOUND_AIR_BTN_HOVER_EN {
            get {
                object obj = ResourceManager.GetObject("MO_SOUND_AIR_BTN_HOVER_EN", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SOUND_AIR_BTN_HOVER_JP {
            get {
                object obj = ResourceManager.GetObject("MO_SOUND_AIR_BTN_HOVER_JP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SOUND_AIR_BTN_NORMAL_EN {
            get {
                object obj = ResourceManager.GetObject("MO_SOUND_AIR_BTN_NORMAL_EN", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SOUND_AIR_BTN_NORMAL_JP {
            get {
                object obj = ResourceManager.GetObject("MO_SOUND_AIR_BTN_NORMAL_JP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SOUND_AIR_BTN_PRESSED_EN {
            get {
                object obj = ResourceManager.GetObject("MO_SOUND_AIR_BTN_PRESSED_EN", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SOUND_AIR_BTN_PRESSED_JP {
            get {
                object obj = ResourceManager.GetObject("MO_SOUND_AIR_BTN_PRESSED_JP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SOUND_ANIMAL_BTN_HOVER_EN {
            get {
                object obj = ResourceManager.GetObject("MO_SOUND_ANIMAL_BTN_HOVER_EN", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SOUND_ANIMAL_BTN_HOVER_JP {
            get {
                object obj = ResourceManager.GetObject("MO_SOUND_ANIMAL_BTN_HOVER_JP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SOUND_ANIMAL_BTN_NORMAL_EN {
            get {
                object obj = ResourceManager.GetObject("MO_SOUND_ANIMAL_BTN_NORMAL_EN", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SOUND_ANIMAL_BTN_NORMAL_JP {
            get {
                object obj = ResourceManager.GetObject("MO_SOUND_ANIMAL_BTN_NORMAL_JP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SOUND_ANIMAL_BTN_PRESSED_EN {
            get {
                object obj = ResourceManager.GetObject("MO_SOUND_ANIMAL_BTN_PRESSED_EN", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SPLASH_CYLEREL_LOGO {
            get {
                object obj = ResourceManager.GetObject("MO_SPLASH_CYLEREL_LOGO", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SPLASH_DSPMOTION_ANIM {
            get {
                object obj = ResourceManager.GetObject("MO_SPLASH_DSPMOTION_ANIM", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SPLASH_DSPMOTION_LOGO {
            get {
                object obj = ResourceManager.GetObject("MO_SPLASH_DSPMOTION_LOGO", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap MO_SPLASH_QUOTE {
            get {
                object obj = ResourceManager.GetObject("MO_SPLASH_QUOTE", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
