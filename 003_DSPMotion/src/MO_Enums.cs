/*
 * Defines MOText, an int-backed enum that gives each text in the translation table a fixed value.
 * The values run without gaps or repeats from 0 (ERROR) to 96 (DRAWING_MAX_DURATION), making 97
 * members in labelled groups.
 */
using System;

namespace DSP_Motion
{
    //== TRANSLATION TABLE

    public enum MOText
    {
        //-- Main app texts
        ERROR = 0,
        /// <summary>
        /// Each member goes up by one from ERROR = 0, so a member's value equals its position in
        /// the list: ERROR_NOAUDIO is the second member and has value 1.
        /// </summary>
        ERROR_NOAUDIO = 1,
        CONFIRM_CLOSE = 2,
        CONFIRM_CLOSE_TITLE = 3,
        ERROR_PDF = 4,
        ERROR_PDF_TITLE = 5,
        ERROR_NOCURVE = 6,
        LOAD_PARAM_TITLE = 7,
        LOAD_PARAM_FILTER = 8,
        LOAD_PARAM_ERROR = 9,
        SAVE_PARAM_TITLE = 10,
        SAVE_PARAM_FILTER = 11,
        SAVE_PARAM_ERROR = 12,
        SAVE_WAVE_TITLE = 13,
        SAVE_WAVE_FILTER = 14,
        EDITOR_MISSING = 15,
        EDITOR_NOTFOUND = 16,
        EDITOR_ERROR = 17,
        /// <summary>
        /// Every value is written out, so moving lines around leaves each member's value unchanged,
        /// and a new member needs a value that is not yet used.
        /// </summary>
        LICENSE_INVALID = 18,
        LICENSE_NOKEY = 19,
        LICENSE_TAMPERED = 20,
        LICENSE_FORMAT = 21,
        LICENSE_PRODUCT = 22,
        LICENSE_VERSION = 23,
        LICENSE_TYPEKEY = 24,
        LICENSE_ENTERKEY = 25,
        LICENSE_ENTERKEY_TITLE = 26,
        LICENSE_NOCONNECTION = 27,
        LICENSE_NOKILLSWITCH = 28,

        //-- Settings texts
        SETTINGS_PARAM_FOLDER_TITLE = 29,
        /// <summary>
        /// Group breaks do not restart the numbering: the settings group begins at 29, right after
        /// LICENSE_NOKILLSWITCH = 28.
        /// </summary>
        SETTINGS_RENDER_FOLDER_TITLE = 30,
        SETTINGS_SNAP_FOLDER_TITLE = 31,
        SETTINGS_EDITOR_PATH_TITLE = 32,
        SETTINGS_EDITOR_PATH_FILTER = 33,
        SETTINGS_LABEL_SOUNDFOLDER = 34,
        SETTINGS_LABEL_RENDERINGFOLDER = 35,
        SETTINGS_LABEL_SNAPPINGFOLDER = 36,
        SETTINGS_LABEL_EDITORPATH = 37,
        SETTINGS_LABEL_UNITYFOLDER = 38,
        SETTINGS_LABEL_LANGUAGE = 39,
        SETTINGS_LABEL_SAMPLERATE = 40,
        SETTINGS_LABEL_BITDEPTH = 41,
        SETTINGS_LABEL_DEFAULTMOTION = 42,
        SETTINGS_LABEL_MOTIONSELECTION = 43,
        SETTINGS_LABEL_VISUALIZER = 44,
        /// <summary>
        /// C# allows two members to share a value, but they would then compare equal and ToString
        /// could return either name. Each value here is distinct.
        /// </summary>
        SETTINGS_COMBO_BIT = 45,
        SETTINGS_COMBO_KEEPSOUND = 46,
        SETTINGS_COMBO_JUMPLASTSOUND = 47,
        SETTINGS_COMBO_NONE = 48,
        SETTINGS_COMBO_WAVEFORM = 49,
        SETTINGS_COMBO_WAVEFORMELLIPSES = 50,
        SETTINGS_COMBO_WAVEFORMPLANES = 51,
        SETTINGS_COMBO_WAVEFORMTRIANGLES = 52,
        SETTINGS_COMBO_SPECTRALBARS = 53,
        SETTINGS_COMBO_SPECTRALLINES = 54,
        SETTINGS_COMBO_SPECTRALTRIANGLES = 55,
        SETTINGS_COMBO_FULLSPECTRUM = 56,
        SETTINGS_COMBO_HARMONICS = 57,
        SETTINGS_COMBO_DIAMONDS = 58,
        SETTINGS_COMBO_HEXAGONS = 59,
        SETTINGS_COMBO_CIRCLES = 60,
        SETTINGS_COMBO_ENGLISH = 61,
        SETTINGS_COMBO_JAPANESE = 62,

        //-- Snapping texts
        SNAP_FOLDER_NOTFOUND = 63,
        SNAP_SUBFOLDER_CANTCREATE = 64,

        //-- Rendering texts
        RENDER_DURATION_MESSAGE = 65,
        RENDER_DURATION_TEXT = 66,
        RENDER_DURATION_UNIT = 67,
        RENDER_DURATION_INVALID = 68,
        RENDER_DURATION_RANGE = 69,
        /// <summary>
        /// Casting an int outside 0..96 to MOText still compiles and runs, but it names no member,
        /// and Enum.IsDefined returns false for it.
        /// </summary>
        RENDER_RENDERING = 70,

        //-- Messages box
        RANDOM_NONE = 71,
        RANDOM_NORENDER = 72,
        QUOTES_ALLREAD = 73,

        //-- Integration texts
        UNITY_LABEL_ASSETSFOLDER = 74,
        /// <summary>
        /// Enum.GetValues on this type yields all 97 values in ascending order, from 0 through 96.
        /// </summary>
        UNITY_LABEL_BASENAME = 75,
        UNITY_LABEL_STARTINGINDEX = 76,
        UNITY_LABEL_NUMSOUNDS = 77,
        UNITY_LABEL_FORCETOMONO = 78,
        UNITY_LABEL_NORMALIZE = 79,
        UNITY_LABEL_LOADBKGND = 80,
        UNITY_LABEL_LOADTYPE = 81,
        UNITY_LABEL_PRELOAD = 82,
        UNITY_LABEL_FORMAT = 83,
        UNITY_LABEL_QUALITY = 84,
        UNITY_LABEL_SRATESETTING = 85,
        UNITY_LABEL_NEWSRATE = 86,
        UNITY_LABEL_GENERATESCRIPT = 87,
        UNITY_LABEL_LANGUAGE = 88,
        UNITY_LABEL_SCRIPTPATH = 89,
        UNITY_ERROR_CANTFINDASSETSFOLDER = 90,
        UNITY_ERROR_NOASSETSINPATH = 91,
        UNITY_ERROR_NOSCRIPTPATH = 92,
        UNITY_ASSETSFOLDER_TITLE = 93,
        UNITY_SCRIPTPATH_TITLE = 94,
        /// <summary>
        /// This is the last integration text, at 95. The drawing group continues at 96, so 97 is
        /// the next unused value.
        /// </summary>
        UNITY_SCRIPTPATH_FILTER = 95,

        //-- Drawing texts
        DRAWING_MAX_DURATION = 96,


    }
}
