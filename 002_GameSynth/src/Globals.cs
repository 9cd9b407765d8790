/*
 * Holds process-wide state as public static fields, each starting null or empty until start-up
 * code fills it. Program.Main creates the logger, settings, playback and MIDI objects, and
 * GameSynthApplication sets MainForm. Nothing here guards access, so code that reads these fields
 * must allow for one still being null.
 */
using System;
using System.Collections.Generic;
using GameSynth.Data;
using GameSynth.Controls;
using System.IO;

namespace GameSynth
{
    public class Globals
    {
        public Globals() 
        {
        }

        public static Playback	Playback		        = null;
		public static MainForm	    MainForm			= null;   
        public static Settings	    Settings			= null;
        public static AudioFile	    AudioFile			= null;
        public static Random        Random              = null;
        public static List<ModelInformation> ModelsInfo = null;
        public static Logger        Logger              = null;
        public static Version       GameSynthVersion    = null;
        public static Patch         Patch               = null;
        public static string        CurrentReadPatchPath= string.Empty;
        public static TutorialManager TutorialManager   = null;
        public static PlatformsManager PlatformsManager = null;
        public static Input.MidiManager MidiManager     = null;

        /// <summary>
        /// A handler returns the stream for the given asset path through its out parameter.
        /// </summary>
        public delegate void AssetStreamHandler(string path, out Stream stream);
        public static AssetStreamHandler AssetStreamRequested = null;

        public static bool InDSPTestWindow = false;
    }
}
