/*
 * Shows a chain of tutorial balloon popups and remembers which ones the user has already seen. The
 * popup texts come from a CSV embedded in the assembly, with a culture-specific copy preferred
 * over the neutral one. Each row becomes a TutorialData entry keyed by TutorialID and holding its
 * title, text, arrow direction and the next tutorial's ID. ShowTutorial follows those Next links,
 * showing each unseen popup in turn. The seen flags and a global opt-out are loaded from the
 * registry in the constructor and saved again by Write.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Microsoft.VisualBasic.FileIO;
using Microsoft.Win32;
using System.Diagnostics;

namespace GameSynth
{
    /// <summary>
    /// The constructor must build the dictionary before Read runs, because Read only restores flags
    /// for IDs that the dictionary already contains.
    /// </summary>
    public class TutorialManager
    {
        /// <summary>
        /// Names here must exactly match the ID and next-ID text in the CSV, because rows are
        /// parsed with case-sensitive Enum.Parse. The names also serve as registry value names.
        /// </summary>
        public enum TutorialID
        {
            None,
            Start1,
            Start2,
            SketchPad1,
            SketchPad2,
            MetaParameters1,
            MetaParameters2,
            AutomationCurves1,
            AutomationCurves2,
            Events,
            Presets,
            ModelSettings,
            Retro1,
            Retro2,
            Impact1,
            Impact2,
            Impact3,
            Impact4,
            Impact5,
            Modular1,
            Modular2,
            Modular3,
            Whoosh1,
            Whoosh2,
            Whoosh3,
            Whoosh4,
            Particles1,
            Particles2,
            Particles3,
            Particles4,
            Particles5,
            VoiceFX1,
            VoiceFX2,
            VoiceFX3,
            VoiceFX4,
            RandomRange1,
            RandomRange2,
            Banks,
            Render,
            Export,
            Engines1,
            Engines2,
            Engines3,
            Engines4,
            Engines5,
            Footsteps1,
            Footsteps2,
            Footsteps3,
            Footsteps4,
            Footsteps5,
            Footsteps6,
            Weather1,
            Weather2,
            Weather3,
            Weather4,
            Weather5
        }

        /// <summary>
        /// Undefined means the direction is chosen at show time through callbacks. None means no
        /// arrow: the balloon is centered over a control or placed by the form's default position.
        /// </summary>
        public enum Direction
        {
            Undefined,
            None,
            Left,
            Right,
            Up,
            Down
        }

        /// <summary>
        /// Column order expected in each CSV row: id, next id, direction, title, text.
        /// </summary>
        const int CSV_COLUMN_INDEX_OF_TUTORIAL_ID = 0;
        const int CSV_COLUMN_INDEX_OF_NEXT_TUTORIAL_ID = 1;
        const int CSV_COLUMN_INDEX_OF_DIRECTION = 2;
        const int CSV_COLUMN_INDEX_OF_TITLE = 3;
        const int CSV_COLUMN_INDEX_OF_TEXT = 4;

        /// <summary>
        /// Title, text, direction and link are fixed at load; only Displayed changes at run time.
        /// </summary>
        class TutorialData
        {
            public readonly string Title = "";
            public readonly string Text = "";
            public readonly Direction Pointing = Direction.None;
            public readonly TutorialID Next;
            public bool Displayed { get;set; }

            public TutorialData(string title, string text, Direction pointing, TutorialID next)
            {
                Title = title;
                Text = text;
                Pointing = pointing;
                Next = next;
                Displayed = false;
            }
        };

        /// <summary>
        /// Stored under HKEY_CURRENT_USER, with one "True"/"False" string per tutorial ID plus the
        /// opt-out flag.
        /// </summary>
        const string REGISTRY_KEY_OF_TUTORIAL = @"SOFTWARE\Cylerel\GameSynth\Tutorial";
        /// <summary>
        /// Manifest resource prefix; a "_" plus the culture name may be appended, and ".csv" is
        /// always appended.
        /// </summary>
        const string PATH_OF_TUTORIAL_DATA = "GameSynth.TutorialData.TutorialPopups";
        /// <summary>
        /// Once true, ShowTutorial returns at once and no popup is shown.
        /// </summary>
        public bool DoNotDisplayAnymore { get; private set; }
        readonly Dictionary<TutorialID, TutorialData> m_dicTutorialData = new Dictionary<TutorialID, TutorialData>();

        public TutorialManager()
        {
            ConstructTutorialDataDictionary();
            Read();
        }

        /// <summary>
        /// Saves the opt-out flag and each tutorial's Displayed flag, using the enum name as the
        /// value name so Read can find them.
        /// </summary>
        public void Write()
        {
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Updating read tutorials.");

			RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(REGISTRY_KEY_OF_TUTORIAL);
            if (key != null)
            {
                key.SetValue("DoNotDisplayAnymore", DoNotDisplayAnymore.ToString());

                foreach (var tutorial in m_dicTutorialData)
                {
                    key.SetValue(tutorial.Key.ToString(), tutorial.Value.Displayed.ToString());
                }
            }
        }

        /// <summary>
        /// Shows the tutorial for id, then follows its Next chain. The callbacks let the caller
        /// supply the arrow tip, the control to center over for None, and the target control and
        /// direction for Undefined.
        /// </summary>
        public void ShowTutorial(TutorialID id, Func<TutorialID, Point?> funcOfGetTipOfArrow,
                                                Func<TutorialID, Control> funcOfGetPrentOfFormForNoneDirection,
                                                Func<TutorialID, Control> funcOfGetUndefinedTargetControl,
                                                Func<TutorialID,Direction> funcOfGetDirectionForUndefined = null)
        {
            if (DoNotDisplayAnymore)
                return;

            // A single balloon form is reused for every popup in the chain and disposed when the
            // chain ends.
            using (TutorialBalloonForm popUp = new TutorialBalloonForm())
            {
                // The chain ends when an ID has no CSV row, for example a Next value such as None
                // that has no entry.
                while (m_dicTutorialData.ContainsKey(id))
                {
                    TutorialData data = m_dicTutorialData[id];

                    // Reaching a tutorial that has already been seen stops the rest of the chain
                    // as well.
                    if (data.Displayed)
                        return;

                    var tipOfArrow = funcOfGetTipOfArrow(id);
                    popUp.SetTitleAndText(data.Title, data.Text);
                    // Shapes the balloon from the caller's tip point first; the None and Undefined
                    // branches below may then reposition or reshape it.
                    popUp.SetupFormShape(tipOfArrow, data.Pointing);

                    if (data.Pointing == Direction.None)
                    {
						var control = funcOfGetPrentOfFormForNoneDirection(id);
                        // When the target is the main form itself, the balloon keeps the form's
                        // default start position.
                        if (control != null && !control.Equals(Globals.MainForm))
                        {
							popUp.StartPosition = FormStartPosition.Manual;
                    
                            // Finds the control's center in its parent's coordinates and converts
                            // it to screen coordinates. The popup is then shifted by half its own
                            // size so it is centered there: a control at (200,100) sized 100x40
                            // gives a center of (250,120) in the parent.
                            var loc = control.Location;
							loc.X += control.Width / 2;
							loc.Y += control.Height / 2;
                            popUp.Location = control.Parent.PointToScreen(loc);

                    
							popUp.Left -= popUp.Width / 2;
							popUp.Top -= popUp.Height / 2;
                        }
                    }
                    else if (data.Pointing == Direction.Undefined)
                    {
                        var control = funcOfGetUndefinedTargetControl(id);
                        if (control != null)
                        {
                            // Left is used when no direction callback is supplied.
                            Direction newDirection = Direction.Left;
                            if (funcOfGetDirectionForUndefined != null)
                            {
                                newDirection = funcOfGetDirectionForUndefined(id);
                            }

                            var newLocation = control.Location;

                            // For RandomRange1 the caller's direction is overridden: Left if the
                            // control's left edge lies in the left half of the main form,
                            // otherwise Right.
                            if (id == TutorialID.RandomRange1)
                            {
                                var locOnForm = control.Parent.PointToScreen(newLocation);
                                locOnForm = Globals.MainForm.PointToClient(locOnForm);
                                if (locOnForm.X <= Globals.MainForm.Width / 2)
                                {
                                    newDirection = Direction.Left;
                                }
                                else
                                {
                                    newDirection = Direction.Right;
                                }

                            }

                            // Picks the control edge the arrow tip touches: Left uses the
                            // right-edge midpoint, Right the left-edge midpoint, Up the bottom
                            // center and Down the top center. A control at (100,50) sized 80x20
                            // with Left gives (180,60) in parent coordinates.
                            switch (newDirection)
                            {
                                case Direction.Left:
                                    newLocation.X += control.Width;
                                    newLocation.Y += control.Height / 2;
                                    break;
                                case Direction.Right:
                                    newLocation.Y += control.Height / 2;
                                    break;
                                case Direction.Up:
                                    newLocation.X += control.Width / 2;
                                    newLocation.Y += control.Height;
                                    break;
                                case Direction.Down:
                                    newLocation.X += control.Width / 2;
                                    break;
                            }

                            // A callback returning None or Undefined leaves the shape that was set
                            // from the tip-of-arrow callback.
                            if (newDirection != Direction.None && newDirection != Direction.Undefined) 
                            {

                                popUp.SetupFormShape(control.Parent.PointToScreen(newLocation), newDirection);
                            }
                        }
                    }

                    // The checkbox is cleared before each popup so a tick from the previous popup
                    // does not carry over.
                    popUp.Checked = false;
                    popUp.ShowDialog(Globals.MainForm);

                    // Ticking the box sets the global opt-out and ends the chain at once; the
                    // popup just shown is not marked as displayed.
                    if (!DoNotDisplayAnymore && popUp.Checked)
                    {
                        DoNotDisplayAnymore = true;
                        break;
                    }

                    // Moves to the next ID before marking the current one as seen; both changes
                    // stay in memory until Write is called.
                    id = data.Next;
                    data.Displayed = true;
                }
            }
        }

        /// <summary>
        /// Sets the opt-out flag and every Displayed flag to the same state; passing false makes
        /// every tutorial eligible to show again.
        /// </summary>
        public void MarkAllTutorialsAsRead(bool state)
        {
            DoNotDisplayAnymore = state;
            foreach (var tutorial in m_dicTutorialData)
            {
                tutorial.Value.Displayed = state;
            }
        }

        /// <summary>
        /// Resets everything to unseen first, so IDs with no registry value, and all IDs on a first
        /// run, count as not yet displayed.
        /// </summary>
        void Read()
        {
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Checking read tutorials.");

            // Default state
            MarkAllTutorialsAsRead(false);

            RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(REGISTRY_KEY_OF_TUTORIAL);
            if (key != null)
            {
                // The GetValue fallbacks are the string "False", so a missing value parses as
                // false.
                DoNotDisplayAnymore = Convert.ToBoolean((key.GetValue("DoNotDisplayAnymore", "False")).ToString());
                foreach (var tutorial in m_dicTutorialData)
                {
                    tutorial.Value.Displayed = Convert.ToBoolean((key.GetValue(tutorial.Key.ToString(), "False")).ToString());
                }
            }
        }
        
        /// <summary>
        /// Loads the embedded CSV into the dictionary. A duplicate ID or an unknown enum name makes
        /// Dictionary.Add or Enum.Parse throw, so the whole CSV must be valid.
        /// </summary>
        void ConstructTutorialDataDictionary()
        {
            var assembly = Assembly.GetExecutingAssembly();

            // With a culture such as fr-FR, this looks for
            // "GameSynth.TutorialData.TutorialPopups_fr-FR".
            var csvFileName = PATH_OF_TUTORIAL_DATA + "_" + System.Globalization.CultureInfo.CurrentCulture.Name;
            // The match is a substring test on resource names; if no name contains the
            // culture-specific prefix, the neutral file is used instead.
            if (!assembly.GetManifestResourceNames().ToList().Exists(
                    (string rscName) =>
                    {
                        return rscName.Contains(csvFileName);
                    }))
            {
                csvFileName = PATH_OF_TUTORIAL_DATA;
            }

            // ".csv" is appended to whichever name was chosen, and the stream is decoded as UTF-8.
            using (StreamReader sr = new StreamReader(assembly.GetManifestResourceStream(csvFileName + ".csv"), Encoding.UTF8))
            {
                using (TextFieldParser parser = new TextFieldParser(sr))
                {
                    parser.TextFieldType = FieldType.Delimited;
                    // TextFieldParser handles quoted fields, so commas inside quoted title or text
                    // fields do not split a column.
                    parser.SetDelimiters(",");
                    while (!parser.EndOfData)
                    {
                        //Process row
                        string[] fields = parser.ReadFields();
                        // A literal backslash-n in the text column becomes a real line break, so
                        // multi-line popup text fits on one CSV row.
                        m_dicTutorialData.Add((TutorialID)Enum.Parse(typeof(TutorialID),fields[CSV_COLUMN_INDEX_OF_TUTORIAL_ID]),
                                              new TutorialData(fields[CSV_COLUMN_INDEX_OF_TITLE],
                                                               fields[CSV_COLUMN_INDEX_OF_TEXT].Replace("\\n",Environment.NewLine),
                                                               (Direction)Enum.Parse(typeof(Direction),fields[CSV_COLUMN_INDEX_OF_DIRECTION]),
                                                               (TutorialID)Enum.Parse(typeof(TutorialID), fields[CSV_COLUMN_INDEX_OF_NEXT_TUTORIAL_ID])));
                    }
                }
            }
        }
    }
}
