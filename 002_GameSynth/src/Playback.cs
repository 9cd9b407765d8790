/*
 * Drives a PortAudio stereo output stream whose callback fills each buffer according to the
 * current mode: silence when idle, frames copied from an AudioFile in PlayBack, or samples from a
 * Patch in Synth and SynthFadeOut. PlaySignal and PlaySynth restart the device when the needed
 * sample rate or buffer size differs from the running one, then set the mode and source.
 * StopSignal and StopSynth move to idle, to a linear fade-out, or to the patch's release. The
 * callback runs under m_callbackLock and feeds every output frame to the VU meters, raising
 * UpdateVuMeter when they change.
 */
using System;
using System.Windows.Forms;
using PortAudioSharp;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using GameSynth.DSP;
using GameSynth.Data;

namespace GameSynth {
	public class Playback {
        /// <summary>
        /// Output is interleaved stereo: frame i occupies indices 2*i and 2*i+1 of callbackBuffer.
        /// </summary>
        public static readonly uint m_deviceChannels = 2;

        public enum Mode { Idle, PlayBack, Synth, SynthFadeOut };
        public enum StoppingMode { Immediate, FadeOut, Release}
        public delegate void PlaybackFinishedCallback();
        public delegate void PlaybackEventHandler(Playback sender);

        public event PlaybackEventHandler UpdateVuMeter;
        public event PlaybackEventHandler ResetVuMeter;
        public delegate void DisposeHandler();


        private PortAudioSharp.Audio m_audio;

        private Playback.Mode m_mode;
        /// <summary>
        /// Offset and end are frame indices into m_audioFile; playback loops or stops when the
        /// offset reaches the end.
        /// </summary>
        private uint m_signalOffset;
        private uint m_signalEnd;
        private AudioFile m_audioFile;
        private bool m_bLoop;
        private bool m_bDeviceStarted;

        private PlaybackFinishedCallback m_playbackFinishedCallback;
        private object m_userData;

        private Patch m_patch;
        /// <summary>
        /// Frames elapsed since the fade-out began, compared with m_fadeOutLength, which is also in
        /// frames (2000 frames is about 45 ms at 44100 Hz).
        /// </summary>
        private uint m_fadeOutIndex;
        /// <summary>
        /// Sized for 2048 stereo frames; the callback resizes it to the frames the device asks
        /// for.
        /// </summary>
        private float[] callbackBuffer = new float[2048 * (int)m_deviceChannels];
        private float m_curSampleRate = 44100.0f;
        private uint m_curFramesPerBuffer = 2048;
        private uint m_fadeOutLength = 2000;
        /// <summary>
        /// Held for the whole callback, so each buffer is rendered in one piece.
        /// </summary>
        private object m_callbackLock = new object();

        private Meters m_vuMeters = new Meters(Meters.Type.K14);
        private Meters.MeterValue m_vuMeterValues = new Meters.MeterValue();
        /// <summary>
        /// Frames of release still to render, loaded from the patch by StopSynth with
        /// StoppingMode.Release.
        /// </summary>
        private uint m_releaseLength;
        private bool m_bIsInRelease;
        /// <summary>
        /// Latched true when the meters report a peak and stays true until IsVuMeterPeak is
        /// assigned.
        /// </summary>
        private bool m_bIsVuMeterPeak;

        public Mode EngineMode { get { return m_mode; } }
        public bool Loop { get { return m_bLoop; } set { m_bLoop = value; } }
        public bool IsInRelease { get { return m_bIsInRelease;  } }
        public bool DeviceStarted { get { return m_bDeviceStarted; } }
        public object UserData { get { return m_userData; } }

        public Meters.Type VuMeterType { get { return m_vuMeters.MeterType; } }
        public float VuMeterValue { get { return m_vuMeterValues.InnerValue; } set { m_vuMeterValues.InnerValue = value; } }

        public bool IsVuMeterPeak { 
            get { 
                return m_bIsVuMeterPeak; 
            } 
            // Any assignment, whatever the value, clears the latch and raises UpdateVuMeter so
            // listeners redraw.
            set { 
                m_bIsVuMeterPeak = false; 
                if (UpdateVuMeter != null) UpdateVuMeter(this);
            } 
        }

        public Playback()
        {            
        }

        ~Playback()
        {
            // The stream is disposed only while the device is marked started; after Stop the
            // finalizer leaves m_audio alone.
            if (m_bDeviceStarted)
                if(m_audio != null)
                    m_audio.Dispose();
        }


		/// <summary>
		/// PortAudio calls this for every output buffer; it renders frameCount frames into
		/// callbackBuffer and copies them to output. It returns paContinue even after an exception,
		/// so the stream keeps running and a failed buffer is simply not copied.
		/// </summary>
		public PortAudio.PaStreamCallbackResult myPaStreamCallback(

			IntPtr input,
			IntPtr output,
			uint frameCount,
			ref PortAudio.PaStreamCallbackTimeInfo timeInfo,
			PortAudio.PaStreamCallbackFlags statusFlags,
			IntPtr userData )
		{           
          
            lock(m_callbackLock){
                try
                {
                    
                    // The buffer holds exactly frameCount frames, so a block-processing patch
                    // renders only the frames that go to the device.
                    if (callbackBuffer.Length != frameCount * m_deviceChannels)
                    {                       
                    	callbackBuffer = new float[frameCount * m_deviceChannels];
                    }

                    // Idle writes zeros across the buffer so the device plays silence.
                    if (m_mode == Mode.Idle)
                    {
                        //Mute:

                        for (int i = 0; i < callbackBuffer.Length / m_deviceChannels; i++)
                        {                              
                            for (int chan = 0; chan < m_deviceChannels; chan++)
                                callbackBuffer[m_deviceChannels * i + chan] = 0.0f;
                        }
                    }

                    else if (m_mode == Mode.SynthFadeOut)
                    {
                        if (m_patch != null)
                        {
                            // Per-frame patches are pulled with Tick; block patches fill the
                            // buffer themselves through Process.
                            if (m_patch.HasBlockProcess == false)
                            {
                                for (int i = 0; i < frameCount; i++)
                                {
                                    float left = 0.0f;
                                    float right = 0.0f;
                                    if (m_patch != null)
                                        m_patch.Tick(out left, out right);
                                    for (int chan = 0; chan < m_deviceChannels; chan++)
                                    {
                                        float sample = 0;
                                        if (chan == 0)
                                            sample = left;
                                        else if (chan == 1)
                                            sample = right;

                                        // Linear gain (length - index) / length: with length 2000
                                        // and index 500, samples are scaled by 0.75, and from
                                        // index 2000 on they are zero.
                                        if (m_fadeOutIndex >= m_fadeOutLength)
                                            sample = 0.0f;
                                        else
                                            sample *= (float)(m_fadeOutLength - m_fadeOutIndex) / (float)m_fadeOutLength;


                                        callbackBuffer[m_deviceChannels * i + chan] = sample;
                                    }

                                    // The index advances once per frame, after both channels have
                                    // used the same gain.
                                    ++m_fadeOutIndex;
                                    UpdateVuMeters(left, right);
                                }

                                // Checked after the whole buffer: once the fade has run its full
                                // length the engine goes idle and the global patch is marked
                                // stopped and terminated.
                                if (m_fadeOutIndex >= m_fadeOutLength)
                                {
                                    m_mode = Mode.Idle;
                                    Globals.Patch.IsPlaying = false;
                                    Globals.Patch.Terminate();
                                }
                            }
                            else
                            {
                                int numFramesWritten = 0;
                                if (m_patch != null)
                                    m_patch.Process(callbackBuffer, (int)m_deviceChannels, out numFramesWritten);                              

                                // This loop treats numFramesWritten as a count of interleaved
                                // floats, stepping one frame (two floats) at a time and applying
                                // the same gain as the per-frame branch.
                                for (int i = 0; i < numFramesWritten; )
                                {
                                    if (m_fadeOutIndex >= m_fadeOutLength)
                                    {
                                        callbackBuffer[i] = callbackBuffer[i + 1] = 0.0f;
                                    }
                                    else
                                    {
                                        float fadeOut = (float)(m_fadeOutLength - m_fadeOutIndex) / (float)m_fadeOutLength;
                                        callbackBuffer[i] *= fadeOut;
                                        callbackBuffer[i + 1] *= fadeOut;
                                    }

                                    ++m_fadeOutIndex;
                                    UpdateVuMeters(callbackBuffer[i], callbackBuffer[i + 1]);
                                    i += (int)m_deviceChannels;
                                }

                                // A patch that wrote nothing ends the fade at once, as does
                                // reaching the fade length.
                                if (numFramesWritten == 0 || m_fadeOutIndex >= m_fadeOutLength)
                                {
                                    m_mode = Mode.Idle;
                                    Globals.Patch.IsPlaying = false;
                                    Globals.Patch.Terminate();
                                }
                            }
                        }
                        else
                            m_mode = Mode.Idle;

                    }

                    else if (m_mode == Mode.Synth)
                    {
                        // Synth mode dereferences m_patch directly, so it relies on PlaySynth
                        // having been given a patch.
                        if (m_patch.HasBlockProcess == false)
                        {
                            for (int i = 0; i < frameCount; i++)
                            {
                                float left = 0.0f;
                                float right = 0.0f;
                                // Once the release ends and the mode turns Idle mid-buffer, Tick
                                // is no longer called and the remaining frames of this buffer are
                                // zero.
                                if (m_mode != Mode.Idle)
                                    m_patch.Tick(out left, out right);
                                for (int chan = 0; chan < m_deviceChannels; chan++)
                                {
                                    float sample = 0;
                                    if (chan == 0)
                                        sample = left;
                                    else if (chan == 1)
                                        sample = right;

                                    callbackBuffer[m_deviceChannels * i + chan] = sample;
                                }

                                UpdateVuMeters(left, right);

                                if (m_bIsInRelease)
                                {
                                    // The engine goes idle on the frame where the remaining
                                    // release length is zero.
                                    if (m_releaseLength == 0)
                                    {
                                        m_mode = Mode.Idle;
                                        Globals.Patch.IsPlaying = false;
                                        Globals.Patch.Terminate();
                                    }
                                    // Counts only within a release, so StopSynth's reload of the
                                    // length cannot be lost to a decrement of this thread.
                                    --m_releaseLength;
                                }
                            }
                        }
                        else
                        {
                            int numFramesWritten = 0;
                            m_patch.Process(callbackBuffer, (int)m_deviceChannels, out numFramesWritten);

                            // Floats beyond what Process wrote are zeroed, so a short block ends
                            // in silence rather than in stale samples.
                            for (int i = numFramesWritten; i < callbackBuffer.Length; i++)
                                callbackBuffer[i] = 0.0f;

                            for (int i = 0; i < callbackBuffer.Length; i += (int)m_deviceChannels)
                            {
                                UpdateVuMeters(callbackBuffer[i], callbackBuffer[i + 1]);
                            }

                            if (m_bIsInRelease)
                            {
                                // Release is counted in frames: with 5000 frames left and fully
                                // written 2048-frame buffers, the remaining length goes to 2952,
                                // then 904, and the third buffer ends the sound.
                                if (numFramesWritten / m_deviceChannels >= m_releaseLength)
                                {
                                    m_mode = Mode.Idle;
                                    Globals.Patch.IsPlaying = false;
                                    Globals.Patch.Terminate();
                                }
                                else
                                    m_releaseLength -= (uint)(numFramesWritten / m_deviceChannels);
                            }


                        }
                    }
                    else
                    {
                        for (int i = 0; i < frameCount; i++)
                        {
                            // At the end frame, a looping signal restarts at frame 0; otherwise
                            // the finish callback runs once and is cleared, so later frames do not
                            // call it again.
                            if (m_signalOffset == m_signalEnd)
                            {
                                if (m_bLoop)
                                    m_signalOffset = 0;
                                else if (m_playbackFinishedCallback != null)
                                {
                                    m_playbackFinishedCallback();
                                    m_playbackFinishedCallback = null;
                                }
                            }

                            if (m_signalOffset < m_signalEnd)
                            {
                                try
                                {
                                    // Reading the field once into a local keeps the whole frame on
                                    // one file reference; source frame m_signalOffset starts at
                                    // index Channels * offset in the file's interleaved data.
                                    AudioFile audioFile = m_audioFile;

                                    if (audioFile != null)
                                    {
                                        for (int chan = 0; chan < m_deviceChannels; chan++)
                                            callbackBuffer[m_deviceChannels * i + chan] = audioFile.Data[audioFile.Channels * m_signalOffset + chan];
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                // The offset advances even when reading threw, so a bad frame is
                                // skipped rather than retried.
                                ++m_signalOffset;
                            }
                            else
                            {
                                for (int chan = 0; chan < m_deviceChannels; chan++)
                                    callbackBuffer[m_deviceChannels * i + chan] = 0.0f;

                                // Past the end with no loop, the frame is silent and the engine
                                // drops to Idle, so later buffers are zeros.
                                m_mode = Mode.Idle;
                            }
                        }
                    }

                    // The frameCount frames of the buffer go to the device.
                    Marshal.Copy(callbackBuffer, 0, output, (int)(frameCount * m_deviceChannels));
                    return PortAudio.PaStreamCallbackResult.paContinue;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.ToString());
                }
            }
			return PortAudio.PaStreamCallbackResult.paContinue;
		}

        private void PlaySignalImpl(AudioFile audioFile, uint offset, PlaybackFinishedCallback callback, object userData)
        {
            // The device is reopened only when the file's rate or the configured buffer size
            // differs from the running stream; StopSignal first ends any previous signal and fires
            // its pending finish callback.
            if (audioFile.SampleRate != (uint)m_curSampleRate || Globals.Settings.FramesPerBuffer != m_curFramesPerBuffer)
            {
                this.StopSignal();
                this.Stop();
                
                this.Start(audioFile.SampleRate, Globals.Settings.FramesPerBuffer);
            }

            m_audioFile = audioFile;

            m_mode = Mode.PlayBack;
            m_signalOffset = offset;
            m_signalEnd = audioFile.Frames - 1;
            m_playbackFinishedCallback = callback;
            m_userData = userData;
        }
        
        
        /// <summary>
        /// This attribute lets the catch below receive corrupted-state exceptions, such as access
        /// violations from the native layer, which .NET Framework otherwise does not deliver to
        /// managed handlers.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool Start(float sampleRate, uint framesPerBuffer)
		{
			PortAudio.PaStreamCallbackDelegate d = new PortAudio.PaStreamCallbackDelegate(myPaStreamCallback);
            try
            {
                // The new stream is built before the old one is disposed, so if construction
                // throws, the previous stream and its recorded rate and buffer size stay as they
                // were.
                Audio audio = new Audio(0, (int)m_deviceChannels, (int)sampleRate, framesPerBuffer, d);
                SafeDispose();
                m_audio = audio;
            }
            catch (Exception)
            {
                return false;
            }
            m_curFramesPerBuffer = framesPerBuffer;
            m_curSampleRate = sampleRate;
            
            m_audio.Start();
            
            m_bDeviceStarted = true;

            return true;
        }

        public void Stop()
        {            
            if (m_bDeviceStarted)
            {
                m_bDeviceStarted = false;
                // Stop leaves m_audio allocated and, unlike StopSignal, drops a pending finish
                // callback without calling it; resetting m_curSampleRate makes the next Play call
                // compare against 44100.
                m_audio.Stop();
                m_curSampleRate = 44100.0f;
                m_playbackFinishedCallback = null;                
            }
        }

        public void StopAndDispose()
        {
            Stop();

            DisposeHandler dispose = new DisposeHandler(SafeDispose);
            if (dispose != null)
                dispose();               
            
        }

        private void SafeDispose()
        {
            if (m_audio != null)
                m_audio.Dispose();         

            m_audio = null;
        }

        public void PlaySignal(AudioFile audioFile, PlaybackFinishedCallback callback, object userData)
        {
            if(audioFile != null)
                PlaySignalImpl(audioFile, 0, callback, userData);
        }

        public void StopSignal()
        {
            if (m_playbackFinishedCallback != null)
            {                
                // The callback is cleared before it is invoked, so a callback that calls
                // StopSignal again does not run twice.
                PlaybackFinishedCallback callback = m_playbackFinishedCallback;                
                m_playbackFinishedCallback = null;
                callback();
            }

            m_mode = Mode.Idle;
            m_audioFile = null;
        }

        public void PlaySynth(Patch patch)
        {
            // Clears any release left over from a previous StopSynth before the new patch starts.
            m_bIsInRelease = false;

            if (Globals.Settings.SampleRate != (uint)m_curSampleRate || Globals.Settings.FramesPerBuffer != m_curFramesPerBuffer)
            {
                this.StopSignal();
                this.Stop();
                
                this.Start(Globals.Settings.SampleRate, Globals.Settings.FramesPerBuffer);
            }
            
            // Meters restart from negative infinity so the new sound is not shown with the
            // previous peak.
            ResetVuMeters();
            m_mode = Mode.Synth;
            m_patch = patch;
            m_audioFile = null;
        }

        public void StopSynth(StoppingMode stoppingMode)
        {

            // A file playing at this moment is ended first, with its finish callback run once.
            if (m_mode == Mode.PlayBack)
            {
                if (m_playbackFinishedCallback != null)
                {
                    PlaybackFinishedCallback callback = m_playbackFinishedCallback;
                    m_playbackFinishedCallback = null;
                    callback();
                }
                m_audioFile = null;
            }

            m_bIsInRelease = false;

            if (stoppingMode == StoppingMode.Immediate)
            {
                // Immediate stop silences the next buffer and terminates Globals.Patch when there
                // is one.
                m_mode = Mode.Idle;
                if(Globals.Patch != null)
                    Globals.Patch.Terminate();
            }

            else if (stoppingMode == StoppingMode.FadeOut)
            {
                // The callback now scales the patch output down to zero over m_fadeOutLength
                // frames and then terminates it.
                m_mode = Mode.SynthFadeOut;
                m_fadeOutIndex = 0;

            }
            else
            {
                //Processing release phase till it ends

                if (Globals.Patch != null)
                {
                    // With no global patch the release is not started and the mode stays as it
                    // was.
                    m_releaseLength = Globals.Patch.GetReleaseLength();
                    m_bIsInRelease = true;
                }

            }
        }

        public void ChangeMeterType()
        {

            // Each call moves to the next type in the cycle K12, K14, K20, RMS and back to K12;
            // the meters start at K14.
            switch (m_vuMeters.MeterType)
            {

                case Meters.Type.K12:
                    m_vuMeters.ChangeMeterType(Meters.Type.K14);
                    break;
                case Meters.Type.K14:
                    m_vuMeters.ChangeMeterType(Meters.Type.K20);
                    break;
                case Meters.Type.K20:
                    m_vuMeters.ChangeMeterType(Meters.Type.RMS);
                    break;
                case Meters.Type.RMS:
                    m_vuMeters.ChangeMeterType(Meters.Type.K12);
                    break;

            }

            if(UpdateVuMeter != null)
                UpdateVuMeter(this);
        }

        protected virtual void UpdateVuMeters(float left, float right)
        {

            // Tick returns true when the displayed value should change; when called from the audio
            // callback the event fires on that thread inside the lock, so handlers that touch
            // controls must marshal to the UI thread.
            if (m_vuMeters.Tick(left, right, ref m_vuMeterValues))
            {
                if (UpdateVuMeter != null)
                    UpdateVuMeter(this);

            }

            // The peak flag only latches on here; clearing it is left to the IsVuMeterPeak setter.
            if (m_bIsVuMeterPeak == false && m_vuMeterValues.IsPeak == true)
            {
                m_bIsVuMeterPeak = m_vuMeterValues.IsPeak;
            }
        }

        private void ResetVuMeters()
        {

            m_vuMeters.Reset();
            m_vuMeterValues.DisplayValue = float.NegativeInfinity;
            m_vuMeterValues.InnerValue = float.NegativeInfinity;
            m_vuMeterValues.IsPeak = false;

            // The setter clears the peak latch and raises UpdateVuMeter before ResetVuMeter fires.
            this.IsVuMeterPeak = false;

            if (ResetVuMeter != null)
                ResetVuMeter(this);

        }


        
    }
}
