/*
 * Lets the user pick or drop an impulse-response audio file for a convolver effect, shows its
 * waveform, and offers Gain and Quality sliders. A chosen path goes through the FileName setter,
 * which checks the file's header and length. AssignFilePath then pushes the path to the selector,
 * the effect's Sample parameter and the waveform panel, marks the patch modified and raises the
 * file-path event. ResetFilePath does the same, starting from the convolver's file manager. A lock
 * flag keeps selector updates made here from looping back, and a static folder location is shared
 * by all instances.
 */
using GameSynth.Data.Patches.VoiceFX;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters
{
	[VoiceFXEffectPanel(typeof(VoiceFXConvolver))]
	public class VoiceFXConvolverPanel : VoiceFXEffectPanelBase, IVoiceFXFilePathResettable
	{
		/// <summary>
		/// Last folder a file was chosen from, shared by every instance. It starts at the audio
		/// assets path.
		/// </summary>
		private static string m_s_folderLocation;

		/// <summary>
		/// Counter shared by all instances; each constructor takes its current value as the
		/// instance id and then increments it.
		/// </summary>
		private static uint m_s_count;

		private WhooshEditorWaveFileSelector m_waveFileSelector;

		private VoiceFXWaveformPanel m_pnlWaveform;

		private readonly uint m_id;

		/// <summary>
		/// True while this class sets the selector's path itself, so the WaveFileChanged handler
		/// does not treat the change as a user choice.
		/// </summary>
		private bool m_waveFileSelectorLock;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// A path is checked before it is assigned. A rejected file becomes an empty string, and
		/// that empty string is still assigned, which clears the selection.
		/// </summary>
		public string FileName
		{
			set
			{
				this.AssignFilePath(this.CheckAudioHeaderAndLength(value));
			}
		}

		static VoiceFXConvolverPanel()
		{
			VoiceFXConvolverPanel.m_s_folderLocation = string.Empty;
			VoiceFXConvolverPanel.m_s_count = 0u;
			VoiceFXConvolverPanel.m_s_folderLocation = Globals.Settings.AudioAssetsPath;
		}

		public VoiceFXConvolverPanel(VoiceFXEffectInstance effectInstance) : base(effectInstance)
		{
			this.InitializeComponent();
			this.m_id = VoiceFXConvolverPanel.m_s_count++;
		}

		protected override Image GetIcon()
		{
			return Properties.Resources.GS_VoiceFX_EP_Icon_Convolver;
		}

		protected override Control[] GetSpecificContentControls()
		{
			this.m_waveFileSelector = base.GetWaveFileSelector();
			this.m_waveFileSelector.Location = base.TitleLabelLeftBottom;
			this.m_waveFileSelector.Width = 400;
			this.m_waveFileSelector.WaveFileChanged += new WhooshEditorWaveFileSelector.WhooshEditorWaveFileSelectorEventHandler(this.m_waveFileSelector_WaveFileChanged);
			this.m_pnlWaveform = new VoiceFXWaveformPanel();
			this.m_pnlWaveform.Top = this.m_waveFileSelector.Bottom + 6;
			this.m_pnlWaveform.Left = this.m_waveFileSelector.Left;
			this.m_pnlWaveform.AllowDrop = true;
			this.m_pnlWaveform.BackColor = VoiceFXEffectPanelBase.BACKGROUND_DARK;
			this.m_pnlWaveform.TypeOfEffectPanel = base.GetType();
			this.m_pnlWaveform.DragEnter += this.m_pnlWaveform_DragEnter;
			this.m_pnlWaveform.DragDrop += this.m_pnlWaveform_DragDrop;
			this.m_pnlWaveform.Paint += this.m_pnlWaveform_Paint;
			GameSynthVoiceFXSliderPanel gainSliderPanel = base.GetRandomRangeSlider("Gain");
			GameSynthVoiceFXSliderPanel qualitySliderPanel = base.GetRandomRangeSlider("Quality");
			// Gain and Quality stack in a 203-pixel column at the right edge. The waveform panel
			// fills the width to their left with a 6-pixel gap and matches their combined height.
			gainSliderPanel.Left = (qualitySliderPanel.Left = base.ContentsPanelWidth - 203);
			gainSliderPanel.Top = this.m_pnlWaveform.Top;
			qualitySliderPanel.Top = gainSliderPanel.Bottom + 6;
			this.m_pnlWaveform.Height = qualitySliderPanel.Bottom - gainSliderPanel.Top;
			this.m_pnlWaveform.Width = gainSliderPanel.Left - 6 - base.TitleLabelLeftBottom.X;
			// Loads the file manager's current path into the new controls, so the selector and
			// waveform panel above must already exist.
			this.ResetFilePath();
			return new Control[]
			{
				this.m_waveFileSelector,
				this.m_pnlWaveform,
				gainSliderPanel,
				qualitySliderPanel
			};
		}

		public override VoiceFXParameter GetWaveformReadParameter()
		{
			// The Sample parameter holds the file path; the cast goes through object to reach
			// VoiceFXParameter.
			return (VoiceFXParameter)(object)base.EffectInstance.Effect.Parameters["Sample"];
		}

		private void AssignFilePath(string path)
		{
			// The lock is held only while the selector is updated; the Sample parameter and
			// waveform panel are then updated directly.
			this.m_waveFileSelectorLock = true;
			this.m_waveFileSelector.WaveFilePath = path;
			this.m_waveFileSelectorLock = false;
			base.EffectInstance.Effect.Parameters["Sample"].Value = path;
			this.m_pnlWaveform.FileName = path;
			VoiceFXConvolver voiceFXConvolver = base.EffectInstance.Effect as VoiceFXConvolver;
			this.m_pnlWaveform.RefreshWaveform(voiceFXConvolver.WAVFileManager.GetCurrentAudioFile(path));
			Globals.Patch.IsModified = true;
			base.RaiseFilePathChanged();
		}

		public void ResetFilePath()
		{
			VoiceFXConvolver voiceFXConvolver = base.EffectInstance.Effect as VoiceFXConvolver;
			string currentPath = voiceFXConvolver.WAVFileManager.CurrentPath;
			this.m_waveFileSelectorLock = true;
			this.m_waveFileSelector.WaveFilePath = currentPath;
			// The selector is asked to check the restored path while the lock is still held.
			this.m_waveFileSelector.CheckWaveFilePath();
			this.m_waveFileSelectorLock = false;
            voiceFXConvolver.Parameters["Sample"].Value = currentPath;
			this.m_pnlWaveform.FileName = currentPath;
			this.m_pnlWaveform.RefreshWaveform(voiceFXConvolver.WAVFileManager.WaveFile);
			// Even a reset marks the patch as modified.
			Globals.Patch.IsModified = true;
			base.RaiseFilePathChanged();
		}

		protected override void OnLoad(EventArgs e)
		{
			GUIUtils.SetUpLabels(base.Controls, null);
			base.OnLoad(e);
		}

		protected override string GetSamplePlaybackUserData()
		{
			return "VoiceFXConvolverSamplePlayback";
		}

		/// <summary>
		/// Empty input is returned unchanged. A true result from the impulse-response header check
		/// counts as a failure: an error box is shown and the path is dropped. A file over 65536
		/// samples only gets a warning and is still accepted; a 100000-sample file keeps its path.
		/// </summary>
		private string CheckAudioHeaderAndLength(string path)
		{
			if (path == string.Empty)
			{
				return string.Empty;
			}
			string text;
			string title;
			uint fileLength;
			if (AudioUtils.WAVFileManager.CheckAudioHeaderForImpulseResponse(path, out text, out title, out fileLength))
			{
				GameSynthMessageBox.Show(this, text, title, GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
				return string.Empty;
			}
			if (fileLength > 65536u)
			{
				GameSynthMessageBox.Show(this, "This WAV file is too long. Only the first 65536 samples will be used for convolution.", "WAV file is too long", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Warning);
			}
			return path;
		}

		private string CheckAudioHeader(string path)
		{
			if (path == string.Empty)
			{
				return string.Empty;
			}
			string text;
			string title;
			if (AudioUtils.WAVFileManager.CheckAudioHeader(path, out text, out title))
			{
				GameSynthMessageBox.Show(this, text, title, GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
				return string.Empty;
			}
			return path;
		}

		private void m_waveFileSelector_WaveFileChanged(WhooshEditorWaveFileSelector sender)
		{
			if (!this.m_waveFileSelectorLock)
			{
				this.FileName = sender.WaveFilePath;
			}
			// The shared folder follows any non-empty selection, including selections set while
			// locked.
			if (sender.WaveFilePath != string.Empty)
			{
				VoiceFXConvolverPanel.m_s_folderLocation = Path.GetDirectoryName(sender.WaveFilePath);
			}
		}

		private void m_pnlWaveform_DragEnter(object sender, DragEventArgs e)
		{
			// Accepts only a single dropped file with one of the listed extensions. The extension
			// is compared in lower case, so Impulse.WAV passes. The effect becomes Copy only when
			// the source allows copying.
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				string[] fileNames = (string[])e.Data.GetData(DataFormats.FileDrop);
				if (fileNames.Length == 1)
				{
					List<string> supportedExtensions = new List<string>
					{
						".aif",
						".aiff",
						".flac",
						".mp3",
						".ogg",
						".wav"
					};
					if (supportedExtensions.Contains(Path.GetExtension(fileNames[0]).ToLower()))
					{
						e.Effect = (e.AllowedEffect & DragDropEffects.Copy);
					}
				}
			}
		}

		private void m_pnlWaveform_DragDrop(object sender, DragEventArgs e)
		{
			// Acts only when DragEnter granted Copy, then sends the file through FileName so it is
			// checked.
			if (e.Effect == DragDropEffects.Copy)
			{
				string[] fileNames = (string[])e.Data.GetData(DataFormats.FileDrop);
				if (fileNames.Length == 1)
				{
					this.FileName = fileNames[0];
				}
			}
		}

		private void m_pnlWaveform_Paint(object sender, PaintEventArgs e)
		{
			// This handler adds only the disabled overlay.
			base.DrawCurveGraphDisabled(this.m_pnlWaveform, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			base.SuspendLayout();
			base.AutoScaleDimensions = new SizeF(96f, 96f);
			base.AutoScaleMode = AutoScaleMode.Dpi;
			base.Name = "VoiceFXConvolverPanel";
			base.ResumeLayout(false);
		}
	}
}
