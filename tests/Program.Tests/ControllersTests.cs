using System;
using System.Reflection;
using GameSynth;
using GameSynth.Data;
using GameSynth.Input;
using Sanford.Multimedia.Midi;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// Input controllers: a MIDI controller message reaches the meta-parameter that the patch maps
	/// to that controller of the device.
	/// </summary>
	public class ControllersTests
	{
		[Fact]
		public void MidiControllerMessageMovesMappedMetaParameter()
		{
			Patch savedPatch = Globals.Patch;
			Settings savedSettings = Globals.Settings;
			Random savedRandom = Globals.Random;
			try
			{
				Globals.Settings = savedSettings ?? new Settings();
				Globals.Random = savedRandom ?? new Random(1);
				WhooshPatch patch = new WhooshPatch();
				patch.MetaParameter_Add(new MetaParameter { Name = "Speed" });
				// The row the controller configuration form hands to the patch: device, controller, meta-parameter.
				patch.InputControl_Add(new InputControl("Keyboard", MidiManager.Controllers[7], "Speed"));
				Globals.Patch = patch;

				MidiManager midi = new MidiManager();
				// Initialize is not run here, so the opened device's name is set as Initialize would have read it.
				typeof(MidiManager).GetField("m_deviceName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(midi, "Keyboard");
				// The handler Initialize subscribes to the device's ChannelMessageReceived, called as the device calls it.
				EventHandler<ChannelMessageEventArgs> received = (EventHandler<ChannelMessageEventArgs>)Delegate.CreateDelegate(
					typeof(EventHandler<ChannelMessageEventArgs>), midi, "HandleChannelMessageReceived");

				received(null, new ChannelMessageEventArgs(new ChannelMessage(ChannelCommand.Controller, 0, 7, 127)));
				Assert.Equal(1f, patch.MetaParameter_GetValue("Speed"));
				received(null, new ChannelMessageEventArgs(new ChannelMessage(ChannelCommand.Controller, 0, 7, 0)));
				Assert.Equal(0f, patch.MetaParameter_GetValue("Speed"));
				// Another controller, or a note, leaves it alone.
				received(null, new ChannelMessageEventArgs(new ChannelMessage(ChannelCommand.Controller, 0, 1, 127)));
				received(null, new ChannelMessageEventArgs(new ChannelMessage(ChannelCommand.NoteOn, 0, 7, 127)));
				Assert.Equal(0f, patch.MetaParameter_GetValue("Speed"));
			}
			finally
			{
				Globals.Patch = savedPatch;
				Globals.Settings = savedSettings;
				Globals.Random = savedRandom;
			}
		}
	}
}
