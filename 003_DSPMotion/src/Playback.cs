/*
 * Drives a stereo PortAudio output stream and fills it on the audio thread from a source chosen by
 * the engine mode: silence, an in-memory AudioFile, or a live synth patch whose meta parameters
 * follow a drawn curve. PlaySignal, PlaySynth, StopSignal and StopSynth only set fields and change
 * the mode. myPaStreamCallback reads those fields under m_callbackLock on each buffer. It may
 * itself switch to Idle when a file ends, a fade finishes or a release runs out. Start must
 * succeed before anything is heard, and the play methods call Stop and Start themselves when the
 * open stream's rate or buffer size differs from the settings. The control methods do not take the
 * lock.
 */
using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Timers;
using PortAudioSharp;
using GameSynth;
using GameSynth.Data;
using GameSynth.DSP;
using GameSynth.Export;
using GameSynth.Export.DSPSeriesExporter;

namespace DSP_Motion
{

    public class Playback
    {
        #region Constants
        /// <summary>
        /// Every output buffer is built for this many interleaved channels, whatever the source
        /// holds.
        /// </summary>
        public static readonly uint m_deviceChannels = 2;
        #endregion

        #region Types
        public enum Mode
        {
            Idle,
            PlayBack,
            Synth,
            SynthFadeOut,
        }

        public enum StoppingMode
        {
            Immediate,
            FadeOut,
            Release
        }

        public delegate void PlaybackFinishedCallback();
        public delegate void DisposeHandler();
        #endregion

        #region Private variables
        /// <summary>
        /// Scratch buffer filled as interleaved left and right, then copied to the device. It is
        /// sized for 2048 frames up front and grown by the callback if a larger buffer is
        /// requested.
        /// </summary>
        float[] callbackBuffer = new float[2048 * m_deviceChannels];
        private PortAudioSharp.Audio m_audio;
        private Mode m_mode;
        /// <summary>
        /// m_signalOffset and m_signalEnd count frames of m_audioFile, not samples.
        /// </summary>
        private uint m_signalOffset;
        private uint m_signalEnd;
        private AudioFile m_audioFile;
        private bool m_bLoop;

        //Settings
        private float m_curSampleRate = 44100.0f;
        private uint m_curFramesPerBuffer = 2048;
        private bool m_bDeviceStarted = false;
        PlaybackFinishedCallback m_playbackFinishedCallback = null;
        private object m_userData = null;

        private GameSynth.Data.Patch m_patch = null;
        private uint m_fadeOutIndex = 0;
        /// <summary>
        /// Fade length in frames; at 44100 Hz, 2000 frames last about 45 ms.
        /// </summary>
        private readonly uint m_fadeOutLength = 2000;

        /// <summary>
        /// Frames left in the release, set from the patch by StopSynth and counted down by the
        /// callback.
        /// </summary>
        private uint m_releaseLength = 0;
        private bool m_bIsInRelease = false;

        private bool m_bDrawing = false;
        private DSPDrawingPad m_drawingPad = null;
        /// <summary>
        /// Frame indices at which each curve point is applied, filled by
        /// ConvertCurveTicksToSamples; entry i belongs to the pad's curve point i.
        /// </summary>
        private long[] m_curvePointIndex = new long[0];

        /// <summary>
        /// m_nextPoint is the next curve point not yet applied, and m_index counts the synth frames
        /// generated since PlaySynth.
        /// </summary>
        private int m_nextPoint = 0;
        private uint m_index = 0;

        object m_callbackLock = new object();
        #endregion

        #region Properties
        public Mode EngineMode
        {
            get { return m_mode; }
        }

        public bool Loop
        {
            get { return m_bLoop; }
            set { m_bLoop = value; }
        }
        public bool IsInRelease
        {
            get { return m_bIsInRelease; }
        }

        public bool DeviceStarted
        {
            get
            {
                return m_bDeviceStarted;
            }
        }

        public object UserData
        {
            get { return m_userData; }
        }
        #endregion

        #region Vu Meters
        private Meters m_vuMeters = new Meters(GameSynth.DSP.Meters.Type.RMS);
        private Meters.MeterValue m_vuMeterValues = new Meters.MeterValue();

        public GameSynth.DSP.Meters.Type VuMeterType
        {
            get { return m_vuMeters.MeterType; }
        }

        public float VuMeterValue
        {
            // Reads and writes only the inner meter value, not the displayed one.
            get { return m_vuMeterValues.InnerValue; }
            set { m_vuMeterValues.InnerValue = value; }
        }

        private bool m_bIsVuMeterPeak = false;
        public bool IsVuMeterPeak
        {
            get { return m_bIsVuMeterPeak; }
            set 
            {
                // Raises UpdateVisualizer on every assignment, even when the value does not
                // change.
                m_bIsVuMeterPeak = value;
                if (UpdateVisualizer != null)
                {
                    UpdateVisualizer(this);
                }
            }
        }
        #endregion

        #region Event handlers
        //This event is sent periodically from the worker thread to update the sonogram visualization
        public delegate void PlaybackEventHandler(Playback sender);
        public event PlaybackEventHandler UpdateVisualizer = null;
        public event PlaybackEventHandler ResetVisualizer = null;
        #endregion

        #region Constructor & Destructor
        public Playback()
        {
        }

        /// <summary>
        /// The finalizer releases the device only while the started flag is set; after Stop clears
        /// it, releasing is left to StopAndDispose or the next Start.
        /// </summary>
        ~Playback()
        {
            if (m_bDeviceStarted && m_audio != null)
            {
                m_audio.Dispose();
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// PortAudio calls this on its audio thread for each buffer of frameCount frames. It always
        /// returns paContinue, so the stream keeps asking for buffers while the engine is Idle, and
        /// the Idle branch supplies silence. An exception inside the lock is printed to the
        /// console. The copy to the device is then skipped for that buffer.
        /// </summary>
        public PortAudio.PaStreamCallbackResult myPaStreamCallback(
           IntPtr input,
           IntPtr output,
           uint frameCount,
           ref PortAudio.PaStreamCallbackTimeInfo timeInfo,
           PortAudio.PaStreamCallbackFlags statusFlags,
           IntPtr userData)
        {
            // if we have more frames per buffer than the defined max, increase the buffer size
            // this should only happen once
            if (callbackBuffer.Length < frameCount * m_deviceChannels)
            {
                // Growing allocates on the audio thread, once for each larger size requested.
                callbackBuffer = new float[frameCount * m_deviceChannels];
            }

            // lock the buffer so no buffer overrun accidents happen
            lock (m_callbackLock)
            {
                try
                {
                    if (m_mode == Mode.Idle)
                    {
                        // Zeros the whole scratch buffer, not only frameCount frames, before the
                        // copy.
                        for (int j = 0; j < callbackBuffer.Length / m_deviceChannels; j++)
                        {
                            for (int k = 0; k < m_deviceChannels; k++)
                            {
                                callbackBuffer[m_deviceChannels * j + k] = 0.0f;
                            }
                        }
                    }
                    else if (m_mode == Mode.SynthFadeOut)
                    {
                        if (m_patch != null)
                        {
                            for (int j = 0; j < frameCount; j++)
                            {
                                float
                                    outputLeft = 0.0f,
                                    outputRight = 0.0f;

                                if (m_patch != null)
                                {
                                    m_patch.Tick(out outputLeft, out outputRight);
                                }

                                for (int k = 0; k < m_deviceChannels; k++)
                                {
                                    float outputSample = 0.0f;
                                    if (k == 0)
                                    {
                                        outputSample = outputLeft;
                                    }
                                    else if (k == 1)
                                    {
                                        outputSample = outputRight;
                                    }

                                    // Gain falls linearly per frame from 1 toward 0. At fade index
                                    // 500 of 2000, both channels are scaled by 0.75; from index
                                    // 2000 on, output is silent.
                                    if (m_fadeOutIndex >= m_fadeOutLength)
                                    {
                                        outputSample = 0.0f;
                                    }
                                    else
                                    {
                                        outputSample *= (float)(m_fadeOutLength - m_fadeOutIndex) / (float)(m_fadeOutLength);
                                    }

                                    // assign to buffer
                                    callbackBuffer[m_deviceChannels * j + k] = outputSample;
                                }
                                
                                m_fadeOutIndex++;
                                UpdateVisualization(outputLeft, outputRight);
                            }
                            // Checked after the whole buffer, so the switch to Idle happens at the
                            // end of the buffer in which the fade completes; the rest of that
                            // buffer is silent.
                            if (m_fadeOutIndex >= m_fadeOutLength)
                            {
                                m_mode = Mode.Idle;

                                // The globally shared patch is stopped here, not the m_patch
                                // field.
                                GameSynth.Globals.Patch.IsPlaying = false;
                                GameSynth.Globals.Patch.Terminate();
                            }
                        }
                        else
                        {
                            m_mode = Mode.Idle;
                        }
                    }
                    else if (m_mode == Mode.Synth)
                    {
                        // process synthesizer callback
                        for (int j = 0; j < frameCount; j++)
                        {
                            float
                                outputLeft = 0.0f,
                                outputRight = 0.0f;

                            // only process values when not drawing
                            if (!m_bDrawing)
                            {
                                // apply curve automation params - no interpolation
                                while (m_curvePointIndex != null && m_nextPoint < m_curvePointIndex.Length && m_index == m_curvePointIndex[m_nextPoint])
                                {
                                    // The last point is flagged with 1.0 so the pad is told the
                                    // curve has ended.
                                    float EOC = (m_nextPoint == m_curvePointIndex.Length - 1) ? 1.0f : 0.0f;
                                    // Curve points are stored relative to the pad's size. For
                                    // example, Position.X 10, Point.X 0.5 and Width 200 give x =
                                    // 110.
                                    int
                                        x = m_drawingPad.Position.X + (int)(m_drawingPad.Curve[m_nextPoint].Point.X * m_drawingPad.Size.Width),
                                        y = m_drawingPad.Position.Y + (int)(m_drawingPad.Curve[m_nextPoint].Point.Y * m_drawingPad.Size.Height);

                                    m_drawingPad.Process(new Point(x, y), EOC, m_drawingPad.Curve[m_nextPoint].Samples, true);

                                    m_nextPoint++;
                                }
                            }

                            // get the next sample
                            // This is only called in this thread
                            if (m_mode != Mode.Idle)
                            {
                                // Skips ticking once the release check below has set Idle earlier
                                // in this same buffer, so the remaining frames stay at 0.0.
                                m_patch.Tick(out outputLeft, out outputRight);
                            }

                            for (int k = 0; k < m_deviceChannels; k++)
                            {
                                float outputSample = 0.0f;
                                if (k == 0)
                                {
                                    outputSample = outputLeft;
                                }
                                else if (k == 1)
                                {
                                    outputSample = outputRight;
                                }

                                // assign to buffer
                                callbackBuffer[m_deviceChannels * j + k] = outputSample;
                            }
                            UpdateVisualization(outputLeft, outputRight);

                            // With a release length of N, N + 1 more frames are ticked after
                            // StopSynth, and the last of them ends the patch.
                            if (m_bIsInRelease && m_releaseLength == 0)
                            {
                                m_mode = Mode.Idle;

                                GameSynth.Globals.Patch.IsPlaying = false;
                                GameSynth.Globals.Patch.Terminate();
                            }

                            // Counts only within a release, so StopSynth's reload of the length
                            // cannot be lost to a decrement of this thread.
                            if (m_bIsInRelease)
                            {
                                m_releaseLength--;
                            }
                            m_index++;
                        }
                    }
                    else
                    {
                        /* playback from audioFile */

                        // process playback callback
                        for (int j = 0; j < frameCount; j++)
                        {
                            // Reaching the end index triggers looping or the finished callback
                            // before any sample is read for this frame.
                            if (m_signalOffset == m_signalEnd)
                            {
                                if (m_bLoop)
                                {
                                    // Looping restarts at frame 0, not at the offset playback
                                    // began from.
                                    m_signalOffset = 0;
                                }
                                else
                                {
                                    if (m_playbackFinishedCallback != null)
                                    {
                                        m_playbackFinishedCallback();
                                        // Cleared after the call so the callback fires only once
                                        // for this playback.
                                        m_playbackFinishedCallback = null;
                                    }
                                }
                            }

                            if (m_signalOffset < m_signalEnd)
                            {
                                try
                                {
                                    // Copied to a local so that a StopSignal setting m_audioFile
                                    // to null during this buffer cannot null it between the check
                                    // and the read.
                                    AudioFile audioFile = m_audioFile;
                                    if (audioFile != null)
                                    {
                                        // Write values into callback buffer
                                        for (int k = 0; k < m_deviceChannels; k++)
                                        {
                                            // Takes the first two channels of each frame; for a
                                            // stereo file, frame 10 reads Data[20] and Data[21].
                                            callbackBuffer[m_deviceChannels * j + k] =
                                                audioFile.Data[audioFile.Channels * m_signalOffset + k];
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }

                                // play back a step
                                m_signalOffset++;
                            }
                            else
                            {
                                // stop playing back
                                for (int k = 0; k < m_deviceChannels; k++)
                                {
                                    callbackBuffer[m_deviceChannels * j + k] = 0.0f;
                                }

                                // end playing back
                                m_mode = Mode.Idle;
                            }
                        }
                    }

                    // Copies exactly frameCount stereo frames into PortAudio's output memory, even
                    // when the scratch buffer holds more.
                    Marshal.Copy(callbackBuffer, 0, output, (int)(frameCount * m_deviceChannels));
                }
                catch (System.Exception e)
                {
                    System.Console.WriteLine(e.ToString());
                }

            }

            return PortAudio.PaStreamCallbackResult.paContinue;

        }

        /// <summary>
        /// Reopens the device when the file's rate or the configured buffer size differs from the
        /// open stream, then points playback at the file from the given frame. StopSignal invokes
        /// the old finished callback only on that reopen path; otherwise the callback is replaced
        /// without being called.
        /// </summary>
        private void PlaySignalImpl(
            AudioFile audioFile,
            uint offset,
            PlaybackFinishedCallback callback,
            object userData)
        {
            // if the sample rate of the file is different, check if the device was opened for that rate.
            // if not, close the device and then reopen using the new sample rate.
            if (audioFile.SampleRate != (uint)m_curSampleRate || GameSynth.Globals.Settings.FramesPerBuffer != m_curFramesPerBuffer)
            {
                StopSignal();
                Stop();

                Start(audioFile.SampleRate, GameSynth.Globals.Settings.FramesPerBuffer);
            }

            m_audioFile = audioFile;
            m_mode = Mode.PlayBack;

            m_signalOffset = offset;
            m_signalEnd = audioFile.Frames - 1;

            m_playbackFinishedCallback = callback;
            m_userData = userData;
        }
        #endregion

        #region Public methods
        [HandleProcessCorruptedStateExceptions]
        public bool Start(float sampleRate, uint framesPerBuffer)
        {
            PortAudio.PaStreamCallbackDelegate streamCallback = new PortAudio.PaStreamCallbackDelegate(myPaStreamCallback);

            try
            {
                PortAudioSharp.Audio audio = new PortAudioSharp.Audio(0, (int)m_deviceChannels, (int)sampleRate, framesPerBuffer, streamCallback);
                SafeDispose();
                m_audio = audio;
            }
            catch (System.Exception)
            {
                return false;
            }

            m_curFramesPerBuffer = framesPerBuffer;
            m_curSampleRate = sampleRate;

            m_audio.Start();
            m_bDeviceStarted = true;

            return true;
        }

        /// <summary>
        /// Stops the stream but keeps the device object for StopAndDispose or the next Start to
        /// release. It resets the stored rate to 44100 and drops the finished callback without
        /// invoking it.
        /// </summary>
        public void Stop()
        {
            if (m_bDeviceStarted)
            {
                m_bDeviceStarted = false;

                m_audio.Stop();

                m_curSampleRate = 44100;
                m_playbackFinishedCallback = null;
            }
        }

        /// <summary>
        /// Stops playing back and disposes of the audio device.
        /// </summary>
        public void StopAndDispose()
        {
            Stop();
            DisposeHandler callback = SafeDispose;
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Sets the field to null after disposing, so a second call does nothing.
        /// </summary>
        private void SafeDispose()
        {
            if (m_audio != null)
            {
                m_audio.Dispose();
            }
            m_audio = null;
        }

        public void PlaySignal(AudioFile audioFile, PlaybackFinishedCallback callback, object userData)
        {
            if (audioFile == null) return;
            PlaySignalImpl(audioFile, 0, callback, userData);
        }

        /// <summary>
        /// The callback is taken and the field cleared before it is invoked, so a callback that
        /// calls StopSignal again does not run twice.
        /// </summary>
        public void StopSignal()
        {
            if (m_playbackFinishedCallback != null)
            {
                PlaybackFinishedCallback swap = m_playbackFinishedCallback;
                m_playbackFinishedCallback = null;
                swap();
            }
            m_mode = Mode.Idle;
            m_audioFile = null;
        }

        /// <summary>
        /// Sets up the callback to synthesize from the sound's patch. When not drawing, the curve
        /// is ended and converted to frame indices so the callback can replay it. When drawing, the
        /// pad's meta parameter values are saved for StopSynth to restore. m_nextPoint and m_index
        /// restart at 0 so automation replays from the start of the curve.
        /// </summary>
        public void PlaySynth(Sound sound, bool bDrawing)
        {
            m_bDrawing = bDrawing;

            if (!m_bDrawing)
            {
                // end the drawing instead, so we can extract proper values from it
                sound.Patch.DrawingPad.EndDrawing();
                // The conversion uses Globals.Settings.SampleRate, the same rate the device is
                // reopened with below, so the indices line up with output frames.
                ConvertCurveTicksToSamples(sound.Patch.DrawingPad.Curve, ref m_curvePointIndex);
            }

            m_bIsInRelease = false;

            // if the sample rate is different, check if the device was opened for that rate.
            // if not, close the device and then reopen using the new sample rate.
            if (Globals.Settings.SampleRate != (uint)m_curSampleRate || GameSynth.Globals.Settings.FramesPerBuffer != m_curFramesPerBuffer)
            {
                StopSignal();
                Stop();

                Start(Globals.Settings.SampleRate, GameSynth.Globals.Settings.FramesPerBuffer);
            }

            // visualizer
            ResetVizualization();

            // Reset for sample accurate playback
            m_nextPoint = 0;
            m_index = 0;

            m_mode = Mode.Synth;
            m_patch = sound.GameSynthPatch;
            m_drawingPad = sound.Patch.DrawingPad;

            m_audioFile = null;

            if (bDrawing)
            {
                m_drawingPad.SaveMetaParameterValues();
            }

            // reset the meta params to their original value
            // but don't save it!
            m_patch.MetaParameter_Dump();
        }

        /// <summary>
        /// Ends any file playback, running its finished callback once, then stops the synth as
        /// chosen. Immediate goes Idle and terminates the global patch at once. FadeOut hands off
        /// to the callback's 2000-frame fade. Release, also used for any other value, lets the
        /// callback count down the patch's release length. Without a global patch, Release leaves
        /// the mode unchanged. Finally the pad's meta parameters are restored and the drawing flag
        /// is cleared.
        /// </summary>
        public void StopSynth(StoppingMode stoppingMode)
        {
            if (m_mode == Mode.PlayBack)
            {
                if (m_playbackFinishedCallback != null)
                {
                    PlaybackFinishedCallback swap = m_playbackFinishedCallback;
                    m_playbackFinishedCallback = null;
                    swap();
                }
                m_audioFile = null;
            }

            // Cleared first, so only a Release stop with a freshly read length leaves the callback
            // counting down.
            m_bIsInRelease = false;

            switch (stoppingMode)
            {
                case StoppingMode.Immediate:

                    m_mode = Mode.Idle;

                    if (GameSynth.Globals.Patch != null)
                    {
                        GameSynth.Globals.Patch.Terminate();
                    }
                    break;

                case StoppingMode.FadeOut:

                    m_mode = Mode.SynthFadeOut;
                    m_fadeOutIndex = 0;
                    break;

                case StoppingMode.Release:
                default:

                    if (GameSynth.Globals.Patch != null)
                    {
                        // The callback uses this value up at one per synth frame.
                        m_releaseLength = GameSynth.Globals.Patch.GetReleaseLength();
                        m_bIsInRelease = true;
                    }
                    break;
            }

            // if we stop playback, check if we are drawing
            // if so, end the drawing
            if (!m_bDrawing && m_drawingPad != null)
            {
                m_drawingPad.EndDrawing();
            }

            if (m_drawingPad != null)
            {
                // Puts back the meta parameter values, which PlaySynth saves when drawing.
                m_drawingPad.RestoreMetaParametersValues();
            }

            m_bDrawing = false;
        }
        #endregion

        private void UpdateVisualization(float left, float right)
        {
            // Called on the audio thread once per frame; in the fade-out branch it receives the
            // patch output before the fade gain is applied.
            Globals.Visualizer.Tick(left, right);
        }

        private void ResetVizualization()
        {
            m_vuMeters.Reset();
            m_vuMeterValues.DisplayValue = float.NegativeInfinity;
            m_vuMeterValues.InnerValue = float.NegativeInfinity;
            m_vuMeterValues.IsPeak = false;
            // Going through the property also raises UpdateVisualizer, before ResetVisualizer
            // below.
            IsVuMeterPeak = false;

            if (ResetVisualizer != null)
            {
                ResetVisualizer(this);
            }
        }

        /// <summary>
        /// Turns each curve point's time into the output frame at which Playback and Renderer apply
        /// it.
        /// </summary>
        public static void ConvertCurveTicksToSamples(System.Collections.Generic.List<GameSynth.Export.DSPSeriesExporter.DSPDrawingPad.CurvePoint> curve, ref long[] curvePointIndex)
        {
            // check for null and exit
            if (curve == null)
            {
                // A null curve gives a null index array, which the synth callback treats as having
                // no automation.
                curvePointIndex = null;
                return;
            }

            // create a temp array of longs
            // convert from ticks to samples
            curvePointIndex = new long[curve.Count];
            // Curve times count 10,000 units per millisecond, and 0.001 * rate gives frames per
            // millisecond. At 44100 Hz the ratio is 0.00441, so a point at 5,000,000 maps to frame
            // 22050, which is 500 ms.
            float ratio = (0.001f * (float)(Globals.Settings.SampleRate)) / 10000.0f;
            for (int i = 0; i < curve.Count; i++)
            {
                // The cast truncates toward zero, so a point lands on the frame at or before its
                // exact time.
                curvePointIndex[i] = (long)(curve[i].Samples * ratio);
            }
        }

        /// <summary>
        /// Reads the main form's current patch and returns the time of its last curve point in
        /// milliseconds, or 0 for a null or empty curve; for example, 5,000,000 gives 500.
        /// </summary>
        public static long GetCurveDurationInMs()
        {
            System.Collections.Generic.List<GameSynth.Export.DSPSeriesExporter.DSPDrawingPad.CurvePoint> curve = Globals.MainForm.GetDSPPatch().DrawingPad.Curve;
            if (curve == null || curve.Count == 0)
            {
                return 0;
            }
            return (long)((float)(curve[curve.Count - 1].Samples) / 10000.0f);
        }
    }
}
